/*
 * Runs a tournament game session as a scene-wide singleton. Network handlers record each server
 * reply in flags and an error code, and LateUpdate reads them every frame. LateUpdate closes the
 * game when the tournament time runs out or the tournament closes, and opens the result window
 * after a give-up. UpdateStatus works through the state set by RequestEnterTourGame or
 * CreditCleanAndResult_Yes. Every popup, spinner and window is parented under GetMsgTransform, so
 * nothing is shown when the game is in a state that has no message layer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TourGameManager : MonoSingleton<TourGameManager>
{
    /// <summary>
    /// Raised on every OpenGameFinishedWindow call, before its early returns, so listeners hear of
    /// the finish even when no window is built.
    /// </summary>
    public event EventHandler TourGameFinishedEventHandler;

    /// <summary>
    /// Set by CloseTourGameAction and CreditCleanAndResult_Yes and cleared only by GameReset;
    /// LateUpdate checks it so the time-out close runs once per game.
    /// </summary>
    private bool m_bIsGameFinished;
    public bool IsGameFinished
    {
        get { return m_bIsGameFinished; }
    }

    /// <summary>
    /// True from the moment TourFinishProccess schedules the result window until
    /// OpenGameFinishedWindow runs, so a second finish during the wait is ignored.
    /// </summary>
    private bool m_bIsWaitMsgShow;

    // 錦標賽是否關閉 
    private bool m_bIsTournamentClosed = false;

    /// <summary>
    /// Cached parent for popups, refreshed by ShowLoading and OpenGameFinishedWindow and reused by
    /// ClickImmediatelyResult when still set.
    /// </summary>
    private Transform m_MessageLayer;

    // 送返水&結算 操作
    private bool m_bIsCreditCleanAndResult;
    /// <summary>
    /// Set by the give-up reply handler; LateUpdate opens the result window only when this and
    /// m_bIsCreditCleanAndResult are both true, whichever arrives first.
    /// </summary>
    private bool m_bReceivedCreditCleanAndResult;
    /// <summary>
    /// Rank, score and time left from the give-up reply; keys missing from a reply leave the
    /// previous values in place.
    /// </summary>
    private int m_iRank;
    private double m_dScore;
    private float m_fTimeLeft;

    // Proccess
    private bool m_bIsRecivedTournamentEnterGame = false;
    /// <summary>
    /// Set together with m_bIsRecivedTournamentEnterGame on a successful reply, so when one is true
    /// the other is as well.
    /// </summary>
    private bool m_bServerAllowEnter = false;
    /// <summary>
    /// Nonzero only after a failed reply; RequestEnterTourGame and CreditCleanAndResult_Yes reset
    /// it to zero before sending.
    /// </summary>
    private int m_iServerErrorCode = 0;
    /// <summary>
    /// Chooses the error path in UpdateStatus: a new-game refusal shows a popup, and a resume
    /// refusal goes to HandleErrorMsg.
    /// </summary>
    private bool m_bIsRequestNewGame = false;

    public enum ProccessStatus : int
    {
        IDLE = 0,
        WAIT_ENTER_GAME = 1,
        ENTER_GAME = 2,
        GIVE_UP_CREDIT = 3,
    }
    /// <summary>
    /// new ProccessStatus() is the enum's zero value, so the manager starts in IDLE.
    /// </summary>
    ProccessStatus m_ProccessStatus = new ProccessStatus();


    private GameObject m_LoadingObj;

    void Start()
    {
    }

    void Awake()
    {
        // Subscribed in Awake so replies are caught even if they arrive before Start.
        NetworkConnt.Instance.TournamentGameErrorHandler += new EventHandler(TourGameServerReturnError);
        NetworkConnt.Instance.ReceiveTourGiveUpCredit += new EventHandler(RecivedCleanCreditAndResult);
        NetworkConnt.Instance.ReceiveTournamentEnterGameEvent += new EventHandler(RecivedTournamentEnterGame);
    }

    void OnDestroy()
    {
        // Removing a newly built delegate works because delegate equality compares the target and
        // the method, not the instance.
        NetworkConnt.Instance.TournamentGameErrorHandler -= new EventHandler(TourGameServerReturnError);
        NetworkConnt.Instance.ReceiveTourGiveUpCredit -= new EventHandler(RecivedCleanCreditAndResult);
        NetworkConnt.Instance.ReceiveTournamentEnterGameEvent -= new EventHandler(RecivedTournamentEnterGame);
    }

    void TourGameServerReturnError(object sender, EventArgs e)
    {
        // The handler assumes the event carries ReceiveCodeArgs; the cast result is used without a
        // check.
        NetworkConnt.ReceiveCodeArgs args = e as NetworkConnt.ReceiveCodeArgs;

        switch (args.m_iCode)
        {
            case (int)CodeStatus.E_TOURNAMENT_ID_NOT_EXIST:
            case (int)CodeStatus.E_TOURNAMENT_CLOSED:
                // LateUpdate picks this up on the next frame and closes the game. Nothing in this
                // class resets it, so it stays set for this component's lifetime.
                m_bIsTournamentClosed = true;
                break;

            default:
                // Codes of zero or below are ignored without logging.
                if (args.m_iCode > 0)
                {
                    Debug.LogError(" Tour Game Server Return Error ");
                }
                break;
        }
    }

    void LateUpdate()
    {
        // 是否時間到
        if (GameData.Instance.IsTournament)
        {
            // Once per frame in a tournament: when time is up or the server reported closure,
            // close the game a single time.
            if (IsTourTimeEnd() || m_bIsTournamentClosed)
            {
                if (!m_bIsGameFinished)
                {
                    // Schedules the result window two seconds later and marks the game finished,
                    // so the 109 guard stops this branch on later frames.
                    CloseTourGameAction();
                    NetworkForDisconnect.cancelLoading();
                    UpdateStatus();
                    // Returning here skips the give-up result check for this frame; UpdateStatus
                    // still runs first.
                    return;
                }
            }
        }

        // 送返水&結算 結果
        if (m_bIsCreditCleanAndResult && m_bReceivedCreditCleanAndResult)
        {
            m_bIsCreditCleanAndResult = false;
            m_bReceivedCreditCleanAndResult = false;
            // Uses the server's rank, score and time from the give-up reply, not the local
            // TourRankCtrl and TourTimeCtrl values that TourFinishProccess reads.
            OpenGameFinishedWindow(m_iRank, m_dScore, BaseFunc.getTimeString(m_fTimeLeft));
            ShowLoading(false);
        }

        UpdateStatus();
    }

    /// <summary>
    /// Polled every frame. It acts only while a request is waiting for its reply. Without a reply
    /// or an error code, the state stays unchanged and there is no timeout.
    /// </summary>
    void UpdateStatus()
    {
        switch (m_ProccessStatus)
        {
            case ProccessStatus.IDLE:
                // Do Nothing
                break;

            // 要求進 Tournament Game
            case ProccessStatus.WAIT_ENTER_GAME:
                // Success: load the main game scene and go idle. The else branch is taken while no
                // success has arrived, and it acts only once an error code is stored.
                if (m_bIsRecivedTournamentEnterGame)
                {
                    if (m_bServerAllowEnter)
                    {
                        EnterTourGame();
                        ChangeProccessStatus(ProccessStatus.IDLE);
                    }
                }
                else
                {
                    if (m_iServerErrorCode != 0)
                    {
                        if (m_bIsRequestNewGame)
                        {
                            // The refused entry is shown once: the wait ends, as a refused give-up's does.
                            ShowLoading(false);
                            ChangeProccessStatus(ProccessStatus.IDLE);
                            ShowErrorMsg(m_iServerErrorCode);
                        }
                        else
                        {
                            HandleErrorMsg();
                        }
                        // Clearing the code makes the error handled once; the next request sets
                        // the fields fresh.
                        m_iServerErrorCode = 0;
                        ChangeProccessStatus(ProccessStatus.IDLE);
                    }
                }
                break;

            case ProccessStatus.GIVE_UP_CREDIT:
                // Only failures reach this branch, because a successful give-up reply already sets
                // IDLE in RecivedCleanCreditAndResult. Going idle makes this run once even though
                // the error code is left set.
                if (m_iServerErrorCode != 0)
                {
                    ShowLoading(false);
                    ChangeProccessStatus(ProccessStatus.IDLE);

                    // 取消違法，因彈出表單關閉
                    if (m_iServerErrorCode != (int)CodeStatus.E_TOURNAMENT_DONT_ILLEGAL &&
                        m_iServerErrorCode != (int)CodeStatus.E_TOURNAMENT_ID_NOT_EXIST)
                    {
                        ShowErrorMsg(m_iServerErrorCode);
                    }
                }
                break;

            default:
                break;
        }
    }

    void ChangeProccessStatus(ProccessStatus pStatus)
    {
        m_ProccessStatus = pStatus;
    }

    /// <summary>
    /// Tour Game Action
    /// </summary>
    void CloseTourGameAction()
    {
        m_bIsGameFinished = true;

        // The two-second delay lets the time-out close finish the current frame before the window
        // appears.
        TourFinishProccess(2);
    }

    /// <summary>
    /// 開啟錦標賽遊戲
    /// </summary>
    public void GameReset()
    {
        // Makes sure the countdown widget exists, clears the finished flag, and removes any
        // previous result window. DestroyImmediate makes m_gameFinishedWin compare equal to null
        // at once, so TourFinishProccess can open a new window.
        CheckTourTimeLeftObject();

        m_bIsGameFinished = false;

        if (m_gameFinishedWin != null)
        {
            DestroyImmediate(m_gameFinishedWin.gameObject);
        }
    }


    /// <summary>
    /// 是否結束
    /// </summary>
    public bool IsTourTimeEnd()
    {
        if (!GameData.Instance.IsTournament)
        {
            return false;
        }

        // Zero or negative remaining time both count as finished.
        if (TourTimeCtrl.Instance.GetLeftTime() <= 0)
        {
            return true;
        }

        return false;
    }

    public bool IsNoCreditEnd()
    {
        if (!GameData.Instance.IsTournament)
        {
            return false;
        }

        if (GameManager.Instance.Status == GameManager.State.MainGame)
        {
            // The bet at index 3 of the scene's BetList is the threshold, so the list needs at
            // least four entries. The check runs only in MainGame and ends the game when
            // CompareDouble(base bet, tournament credit) returns 1.
            int iBaseBetIndex = 3;

            double dBaseBet = GameData.Instance.sceneData.BetList[iBaseBetIndex] * 1;
            if (BaseFunc.CompareDouble(dBaseBet, PlayerData.Instance.m_dTournamentCredit) == 1)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsTourFinish()
    {
        // Time-out is checked before running out of credit; either one ends the tournament.
        if (IsTourTimeEnd())
        {
            return true;
        }

        if (IsNoCreditEnd())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 返回錦標賽Lobby
    /// </summary>
    public void BackToTourLobby()
    {
        GameManager.Instance.LoadPassSceneToTournament();
    }

    /// <summary>
    /// 發送 [ 進入Tour Game ] 封包
    /// </summary>
    /// <param name="bNewGame"></param>
    public void RequestEnterTourGame(bool bNewGame = false, bool bShowLoading = true)
    {
        // A second request while one is pending is dropped, so only one reply is awaited at a
        // time.
        if (m_ProccessStatus == ProccessStatus.WAIT_ENTER_GAME)
        {
            return;
        }

        // Clearing every reply field stops the previous request's outcome from being read as this
        // one's.
        m_bIsRequestNewGame = bNewGame;
        m_iServerErrorCode = 0;
        m_bIsRecivedTournamentEnterGame = false;
        m_bServerAllowEnter = false;

        ShowLoading(bShowLoading);

        string sTourID = TourUserGameData.Instance.TourID;
        int iTicketSerID = TourUserGameData.Instance.TicketSerialID;

        // A new game sends only the tournament ID; resuming also sends the ticket serial ID from
        // TourUserGameData.
        if (bNewGame)
        {
            NetworkConnt.Instance.sendTournamentEnterGame(sTourID);
        }
        else
        {
            NetworkConnt.Instance.sendTournamentEnterMainGame(sTourID, iTicketSerID);
        }

        // The state is set after sending, and UpdateStatus reads the reply flags on the next
        // LateUpdate.
        ChangeProccessStatus(ProccessStatus.WAIT_ENTER_GAME);
    }

    void EnterTourGame()
    {
        GameManager.Instance.LoadPassSceneForLobbyToMain();
    }



    /// <summary>
    /// Message Action
    /// </summary>
    void HandleErrorMsg()
    {
        // Reached only for refused resumes. Closed, missing and full tournaments open the result
        // window at once with no delay; any other code produces no UI here.
        switch (m_iServerErrorCode)
        {
            case (int)CodeStatus.E_TOURNAMENT_ID_NOT_EXIST:
            case (int)CodeStatus.E_TOURNAMENT_CLOSED:
                TourFinishProccess();
                break;

            case (int)CodeStatus.E_TOURNAMENT_PEOPLE_FULL:
                TourFinishProccess();
                break;

            default:
                break;
        }
    }


    void ShowErrorMsg(int iErrorCode)
    {
        // Null outside MainGame, BonusGame and the tournament lobby, in which case no popup is shown.
        Transform parentTrans = GetMsgTransform();

        if (parentTrans == null)
        {
            return;
        }

        Txt sTxt = Txt.Default;
        Txt sBtnTxt = Txt.TOURNAMENT_ERROR_BTN_OK;
        PushBtnEventType pushEvenType = PushBtnEventType.NONE;

        // Maps a server code to message text, button text and button action. For example,
        // E_TOURNAMENT_PEOPLE_FULL gives the no-vacancy text, an OK button and ReloadTourRoom;
        // unlisted codes send the player back to the tournament lobby.
        switch (iErrorCode)
        {
            case (int)CodeStatus.E_TOURNAMENT_ROOM_ID_NOT_EXIST: // E_TOURNAMENT_ROOM_NOT_EXIST
            case (int)CodeStatus.E_TOURNAMENT_ID_NOT_EXIST:
                sTxt = Txt.TOURNAMENT_ERROR_NOT_EXIST;
                pushEvenType = PushBtnEventType.ReloadTourRoom;
                break;
            case (int)CodeStatus.E_TOURNAMENT_NOT_ENOUGH_ENTRY_FEE:
                sTxt = Txt.TOURNAMENT_ERROR_COIN_OR_GEM_NOT_ENOUGH;
                break;
            case (int)CodeStatus.E_TOURNAMENT_PEOPLE_FULL:
                sTxt = Txt.TOURNAMENT_ERROR_NO_VACANCY;
                pushEvenType = PushBtnEventType.ReloadTourRoom;
                break;
            case (int)CodeStatus.E_TOURNAMENT_CLOSED:
                sTxt = Txt.TOURNAMENT_ERROR_CLOSED;
                pushEvenType = PushBtnEventType.ReloadTourRoom;
                break;
            case (int)CodeStatus.E_TOURNAMENT_INIT_PLAYER_STATE_ERROR:
            case (int)CodeStatus.E_TOURNAMENT_GAME_IS_UNDER_CONSTRUCTION:
                sTxt = Txt.TOURNAMENT_ERROR_RETURN_LOBBY;
                sBtnTxt = Txt.TOURNAMENT_ERROR_BTN_RETURN_LOBBY;
                pushEvenType = PushBtnEventType.BackToTourLobby;
                break;
            default:
                sTxt = Txt.TOURNAMENT_ERROR_RETURN_LOBBY;
                sBtnTxt = Txt.TOURNAMENT_ERROR_BTN_RETURN_LOBBY;
                pushEvenType = PushBtnEventType.BackToTourLobby;
                break;

        }

        SystemMessageControl.SystemMsgShow(
            parentTrans.gameObject,
            SystemMessageControl.MsgKind.StringMsg,
            sTxt,
            pushEvenType,
            Txt.NON,
            sBtnTxt);
    }


    /// <summary>
    /// 檢查是否已經有時間顯示物件
    /// </summary>
    void CheckTourTimeLeftObject()
    {
        // Only one countdown widget is wanted, so creation is skipped when an active
        // TourRankTimeLeft already exists.
        UnityEngine.Object go = FindObjectOfType(typeof(TourRankTimeLeft));
        if (go != null)
        {
            return;
        }

        Transform parentTrans = GetMsgTransform();

        if (parentTrans == null)
        {
            return;
        }

        GameObject obj = (GameObject)Instantiate(Resources.Load("TimeLeft"));

        Vector3 vOriScale;
        vOriScale = obj.transform.localScale;

        Vector3 ori;
        ori = obj.transform.localPosition;

        // Setting transform.parent keeps the world transform and changes the local scale, so the
        // prefab's original local scale is restored afterwards.
        obj.transform.parent = parentTrans;
        obj.transform.localScale = vOriScale;
    }

    void RecivedTournamentEnterGame(object sender, EventArgs e)
    {
        if (e == null)
        {
            Debug.LogError(" RecivedTournamentEnterGame Error data is null");
            return;
        }

        // Success needs code 0 and a non-null payload. A failure leaves the received flag false,
        // and that is how UpdateStatus tells an error apart from a pending reply.
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;

        if (args.m_iCode == 0 &&
            args.m_Data != null)
        {
            m_bIsRecivedTournamentEnterGame = true;
            m_bServerAllowEnter = true;
            m_iServerErrorCode = 0;
        }
        else
        {
            m_iServerErrorCode = args.m_iCode;

            Debug.LogError(" RecivedTournamentEnterGame m_iServerErrorCode: " + m_iServerErrorCode);
        }

        Debug.Log(" ### RecivedTournamentEnterGame ###", Debug.PrintLevel.all);
    }


    void RecivedCleanCreditAndResult(object sender, EventArgs e)
    {
        if (e == null)
        {
            Debug.LogError(" RecivedCleanCreditAndResult Error data is null");
            return;
        }

        // Parses ranking_info.neighbor.yours from the give-up reply. Each missing level skips the
        // rest, leaving the earlier rank and score in place.
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;

        if (args.m_iCode == 0 &&
             args.m_Data != null)
        {
            if (args.m_Data.Contains("time_left"))
            {
                m_fTimeLeft = (float)Convert.ToDouble(args.m_Data["time_left"]);

                Debug.Log("args.m_Data[\"time_left\"]: " + m_fTimeLeft, Debug.PrintLevel.all);
            }

            if (args.m_Data.Contains("ranking_info"))
            {
                IDictionary tourDic = (IDictionary)args.m_Data["ranking_info"];
                if (tourDic != null && 
                    tourDic.Contains("neighbor"))
                {
                    IDictionary tourNeighborDic = (IDictionary)tourDic["neighbor"];
                    if (tourNeighborDic != null &&
                        tourNeighborDic.Contains("yours"))
                    {
                        IDictionary tourtourYoursDic = (IDictionary)tourNeighborDic["yours"];

                        if (tourtourYoursDic != null &&
                            tourtourYoursDic.Contains("rank_number"))
                        {
                            // Convert.ToUInt16 throws OverflowException for values outside 0 to
                            // 65535; the result is then widened to int.
                            m_iRank = Convert.ToUInt16(tourtourYoursDic["rank_number"]);
                        }

                        if (tourtourYoursDic != null &&
                            tourtourYoursDic.Contains("tournament_score"))
                        {
                            m_dScore = Convert.ToDouble(tourtourYoursDic["tournament_score"]);
                        }
                    }
                }
            }

            // Going idle on success keeps the GIVE_UP_CREDIT error branch from running. The
            // received flag then lets LateUpdate open the window.
            ChangeProccessStatus(ProccessStatus.IDLE);
            m_bReceivedCreditCleanAndResult = true;
        }
        else
        {
            // On failure, both give-up flags are cleared so no result window opens, and the code
            // is left for UpdateStatus to report.
            m_bIsCreditCleanAndResult = false;
            m_bReceivedCreditCleanAndResult = false;
            m_iServerErrorCode = args.m_iCode;

            Debug.LogError(" RecivedCleanCreditAndResult m_iServerErrorCode: " + m_iServerErrorCode);
        }

        Debug.Log(" ### RecivedCleanCreditAndResult ###", Debug.PrintLevel.all);
    }

    #region Show Loading

    /// <summary>
    /// Passing false destroys the current spinner. Passing true builds a new one under the message
    /// layer, or does nothing when the game is in a state without a layer.
    /// </summary>
    void ShowLoading(bool bEnable)
    {
        if (!bEnable)
        {
            if (m_LoadingObj != null)
            {
                DestroyImmediate(m_LoadingObj);
            }
            return;
        }

        m_MessageLayer = GetMsgTransform();
        if (m_MessageLayer == null)
        {
            return;
        }

        m_LoadingObj = (GameObject)Instantiate(Resources.Load("LoadingCircle"),
            m_MessageLayer.position,
            Quaternion.identity);


        UIPanel panel = m_LoadingObj.GetComponent<UIPanel>();
        if (panel == null)
        {
            // The spinner is given its own UIPanel when the prefab has none.
            m_LoadingObj.AddComponent<UIPanel>();
        }

        Vector3 vOriPanel;
        vOriPanel = m_LoadingObj.transform.localPosition;

        Vector3 vOriPanelScale;
        vOriPanelScale = m_LoadingObj.transform.localScale;

        m_LoadingObj.transform.parent = m_MessageLayer;
        // Reparenting keeps world values, so the prefab's local position is restored with z
        // lowered by 34, and its local scale is put back.
        m_LoadingObj.transform.localPosition = new Vector3(vOriPanel.x, vOriPanel.y, vOriPanel.z - 34);
        m_LoadingObj.transform.localScale = vOriPanelScale;
    }

    #endregion



    #region Game Finished Win

    GameObject m_CreditCleanAndResultMsgGO;
    TourGameFinishedWin m_gameFinishedWin;

    /// <summary>
    /// The wait flag is cleared before the early returns, so a later TourFinishProccess can try
    /// again if no layer was found. A window that is already open is never duplicated.
    /// </summary>
    public void OpenGameFinishedWindow(int iRank, double dScore, string sTimeStr)
    {
        if (TourGameFinishedEventHandler != null)
        {
            TourGameFinishedEventHandler(gameObject, new EventArgs());
        }

        m_bIsWaitMsgShow = false;
        m_MessageLayer = GetMsgTransform();

        if (m_MessageLayer == null)
        {
            return;
        }

        if (m_gameFinishedWin != null)
        {
            return;
        }

        var prefabAsset = Resources.Load("GameFinished");
        var prefab = Instantiate(prefabAsset, m_MessageLayer.position, Quaternion.identity) as GameObject;
        prefab.SetActive(true);

        m_gameFinishedWin = prefab.GetComponent<TourGameFinishedWin>();
        m_gameFinishedWin.ShowUI();
        m_gameFinishedWin.SetRank(iRank);
        m_gameFinishedWin.SetScore(dScore);
        m_gameFinishedWin.SetUpdateTime(sTimeStr);
        m_gameFinishedWin.Location(m_MessageLayer);
    }

    /// <summary>
    /// tour finish process 
    /// </summary>
    /// <param name="fWaitTime">time wait</param>
    public void TourFinishProccess(float fWaitTime = 0)
    {
        if (m_gameFinishedWin != null ||
            m_bIsWaitMsgShow)
        {
            return;
        }

        m_bIsWaitMsgShow = true;
        int iRank = 0;
        float fTimeLeft = 0;

        if (TourRankCtrl.Instance != null)
        {
            iRank = TourRankCtrl.Instance.GetUserRankNO();
        }

        if (TourTimeCtrl.Instance != null)
        {
            fTimeLeft = TourTimeCtrl.Instance.GetLeftTime();
        }

        if (fWaitTime > 0)
        {
            StartCoroutine(ShowFinishWindow(fWaitTime,
                                            iRank,
                                            PlayerData.Instance.m_dTournamentScore,
                                            BaseFunc.getTimeString(fTimeLeft)));
        }
        else
        {
            OpenGameFinishedWindow(iRank, PlayerData.Instance.m_dTournamentScore, BaseFunc.getTimeString(fTimeLeft));
        }

        NetworkForDisconnect.cancelLoading();
    }

    /// <summary>
    /// The values are captured when the window is scheduled, so it shows the rank and time from the
    /// moment the finish was detected, not from two seconds later.
    /// </summary>
    private IEnumerator ShowFinishWindow(float fWaitTime, int iRank, double dScore, string sTimeStr)
    {
        yield return new UnityEngine.WaitForSeconds(fWaitTime);

        OpenGameFinishedWindow(iRank, dScore, sTimeStr);
    }

    /// <summary>
    /// 送返水&結算
    /// </summary>
    public void CreditCleanAndResult_Yes()
    {
        // Marks a give-up as requested and the game as finished, which also stops LateUpdate from
        // scheduling a local time-out window. The ticket serial sent here comes from PlayerData,
        // unlike RequestEnterTourGame.
        m_bIsCreditCleanAndResult = true;
        m_iServerErrorCode = 0;

        m_bIsGameFinished = true;

        NetworkConnt.Instance.sendTourGiveUpCredit(TourUserGameData.Instance.TourID, PlayerData.Instance.m_iTicketSerialID);

        ChangeProccessStatus(ProccessStatus.GIVE_UP_CREDIT);

        if (m_CreditCleanAndResultMsgGO != null)
        {
            // Destroy is deferred to the end of the frame, so IsWindowShow still reports the popup
            // during this frame.
            Destroy(m_CreditCleanAndResultMsgGO);
        }
    }

    /// <summary>
    /// 不送返水&結算
    /// </summary>
    public void CreditCleanAndResult_No()
    {
        // Cancelling removes the confirm popup and the spinner that ClickImmediatelyResult showed.
        if (m_CreditCleanAndResultMsgGO != null)
        {
            Destroy(m_CreditCleanAndResultMsgGO);
        }

        ShowLoading(false);
    }

    public void ClickImmediatelyResult()
    {
        ShowLoading(true);

        var resourceObj = Resources.Load("GiveUpConfirmMsg");
        if (resourceObj == null)
        {
            return;
        }

        m_CreditCleanAndResultMsgGO = (GameObject)Instantiate(resourceObj, Vector3.zero, Quaternion.identity);

        if (m_CreditCleanAndResultMsgGO != null)
        {
            if (m_MessageLayer == null)
            {
                m_MessageLayer = GetMsgTransform();
            }

            if (m_MessageLayer == null)
            {
                return;
            }

            Vector3 vOriPanel;
            vOriPanel = m_CreditCleanAndResultMsgGO.transform.localPosition;

            m_CreditCleanAndResultMsgGO.transform.parent = m_MessageLayer;
            m_CreditCleanAndResultMsgGO.transform.localScale = Vector3.one;
            m_CreditCleanAndResultMsgGO.transform.localPosition = new Vector3(vOriPanel.x,
                                                                              vOriPanel.y,
                                                                              m_LoadingObj.transform.localPosition.z - 5);

            Msg2ButtonHandler msgBtnHandler;
            msgBtnHandler = m_CreditCleanAndResultMsgGO.GetComponent<Msg2ButtonHandler>();

            UIButtonMessage btnMsg;


            btnMsg = msgBtnHandler.m_OKButton.GetComponent<UIButtonMessage>();
            btnMsg.target = gameObject;


            // UIButtonMessage calls methods by name, so these strings must match
            // CreditCleanAndResult_Yes and CreditCleanAndResult_No exactly.
            btnMsg.functionName = "CreditCleanAndResult_Yes";

            btnMsg = msgBtnHandler.m_NOButton.GetComponent<UIButtonMessage>();
            btnMsg.target = gameObject;
            btnMsg.functionName = "CreditCleanAndResult_No";


        }
    }

    public Transform GetMsgTransform()
    {
        Transform parentTrans = null;

        // Returns null in any state other than MainGame, BonusGame and the tournament lobby. Callers
        // then skip their UI work.
        if (GameManager.Instance.Status == GameManager.State.MainGame)
        {
            // In MainGame the main game host's message panel is the parent; in BonusGame it is the
            // first UIAnchor found in the scene.
            var gObj = MainGameAgent.Instance.getMainGameHostInstance().getMsgShowPanel();
            parentTrans = gObj.transform;
        }
        else if (GameManager.Instance.Status == GameManager.State.BonusGame)
        {
            UIAnchor uiAnchor = FindObjectOfType(typeof(UIAnchor)) as UIAnchor;
            parentTrans = uiAnchor.transform;
        }
        else if (GameManager.Instance.Status == GameManager.State.TournamentLobby)
        {
            // The tournament lobby's message layer, where a refused entry is shown.
            parentTrans = TournamentLobbyHost.Instance.m_MsgLayerObj.transform;
        }

        return parentTrans;
    }

    public bool IsWindowShow()
    {
        // Unity's null comparison treats destroyed objects as null, so the answer becomes false
        // once the finish window or the confirm popup is destroyed.
        if (m_gameFinishedWin != null)
        {
            return true;
        }

        if (m_CreditCleanAndResultMsgGO != null)
        {
            return true;
        }

        return false;
    }

    public bool IsLoadingShow()
    {
        // True while the spinner from ShowLoading(true) has not been destroyed.
        if (m_LoadingObj != null)
        {
            return true;
        }

        return false;
    }
    #endregion
}
