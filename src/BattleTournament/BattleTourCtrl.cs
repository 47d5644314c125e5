/*
 * Runs the client side of a player-versus-player tournament round. Each public entry method
 * records m_EnterGameState and a room or battle id, sends a request through Send, and on a good
 * reply stores game_id and calls EnterGame to load the main game; ReqJoinRound later reads the
 * same state to build its payload and stores the battle id. After StartGame, UpdateGameData and
 * ReqGetBattleStatusCallback reschedule each other to poll status, and spin replies feed
 * SpinFinishHandler. Running out of spins or time requests the result once and shows it when the
 * main game is idle. Server error ids go through HandleErrorStatus.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Ark;
using FenvoVan.Config.MultLang;
using P31RestKit;

namespace BattleTournament
{    
    /// <summary>
    /// BattleTourCtrl
    /// </summary>
    public class BattleTourCtrl : BattleTourBase
    {        
        #region Variable
        
        private int m_iNextAskTime;                
        /// <summary>
        /// Room id given to JoinGame; it is sent in the ask-join request and again by ReqJoinRound,
        /// but only while the state is JOIN_NEW_GAME.
        /// </summary>
        private string m_strRoomID;
        /// <summary>
        /// Current battle id, set by NextRound, RetryRound, PlayAgainRound, ResumeRound and
        /// GetPrize, or by the join-round reply; status polling and result requests use it, and
        /// ReqNowBattleResult does nothing while it is null or empty.
        /// </summary>
        private string m_strBattleID;
        /// <summary>
        /// Holds -1 after ResetData and 0 after EnterGame, then the line bet read from pk_data in
        /// CheckStartGameData.
        /// </summary>
        private int m_iBattleBet;  //局的押注   
        /// <summary>
        /// Mapped to the "slots" or "table" string in join requests; any other value leaves
        /// battle_type out of the payload.
        /// </summary>
        private BattleType m_BattleType = BattleType.SLOTS;
        /// <summary>
        /// Tickets the join costs: a value above 0 makes the ask-join reply play the ticket
        /// animation before entering, and it is sent as pkticket for new and retry joins. ResetData
        /// sets it to -1.
        /// </summary>
        private int m_iNeedTicket;
        /// <summary>
        /// Server game_id, or -1 when none; EnterGame turns it into a machine number, and
        /// ReceiveDownloadProgress ignores notices for any other id.
        /// </summary>
        private int m_iGameID = -1;
        /// <summary>
        /// Starting round sent as begin_round; JoinGame overwrites it with its iExtendRound
        /// argument and ResetData puts it back to 1.
        /// </summary>
        private int m_iCurRound = 1; //第N局
        /// <summary>
        /// Which entry method was used last; ReqJoinRound picks its extra fields from it,
        /// ReceiveDownloadProgress picks between re-entering and joining, and NeedJoinRound reads
        /// it.
        /// </summary>
        private EnterGameState m_EnterGameState;

        /// <summary>
        /// Where the coin collection animation starts; kept only between GetPrize and its reply,
        /// then cleared so a later reply does not replay it.
        /// </summary>
        private Transform m_CollectCoinStartTrans;

        /// <summary>
        /// Top bar of the running round, handed in by StartGame; the status, spin and finish paths
        /// call into it, and ResetData drops it.
        /// </summary>
        private BattleTourContestTopBarCtrl m_ContestTopBarCtrl;
        /// <summary>
        /// Reset when WaitGameFinShowResult starts; once it passes m_fMaxWaitTime the result is
        /// shown even if the main game never goes idle.
        /// </summary>
        private Timer m_WaitResultTimer = new Timer();

        /// <summary>
        /// "LookingForPlayer" prefab instance, created on first need by OpenLookingForPlayer and
        /// then only shown or hidden.
        /// </summary>
        private GameObject m_loadingGO;

        /// <summary>
        /// Last enable state reported by InputHandler's spin-button event while ShowResult's
        /// subscription is active.
        /// </summary>
        private bool m_bIsMainGameSpinEnable = true;

        /// <summary>
        /// True once the local player's spins or time are used up; set by SetFinishRound and read
        /// through IsFinishRound and IsPlayerFinishRound.
        /// </summary>
        private bool m_bIsMyEnding = false;
        private bool IsFinishRound { get { return m_bIsMyEnding; } }

        /// <summary>
        /// True once the opponent is known to be done, either when SetFinishRound sees it or when a
        /// status reply first reports it.
        /// </summary>
        private bool m_bIsOppoEnding = false;
        /// <summary>
        /// Guard that lets ReqNowBattleResult send only one result request; it is cleared to allow
        /// a second request when the opponent finishes or when a not-ended error is retried.
        /// </summary>
        private bool m_bIsReqBattleResult = false; //要求過伺服器的戰鬥結果了

        /// <summary>
        /// Handle of the coroutine that hides the loading circle after StartGame, kept so a
        /// waiting-for-opponent reply can stop it.
        /// </summary>
        private Coroutine m_DelayCloseLoadingCoroutine;

        /// <summary>
        /// Handle of the pending status poll, kept so StartGame, ResetData and ToPKLobby can stop
        /// it before starting another.
        /// </summary>
        private Coroutine m_UpdateGameDataCoroutine;
        /// <summary>
        /// Handle of the result-display coroutine; ShowResult stops any earlier one so only one
        /// waits at a time.
        /// </summary>
        private Coroutine m_WaitGameFinShowResult;
        private float m_DelayCloseLoadingTime = 1.0f;

        /// <summary>
        /// Singleton set in Start and cleared in OnDestroy; other objects and HandleErrorStatus
        /// reach this controller through it.
        /// </summary>
        public static BattleTourCtrl Instance = null;


        /// <summary>
        /// Keeps the ids already announced, so the winner and battle list polls raise each pop-up
        /// only once.
        /// </summary>
        private BattleTourPopUpHUDCtrl m_PopUpCtrl;
        /// <summary>
        /// Set when the server reports the time alert; it lets WaitGameFinShowResult show the
        /// result at once, and keeps ShowResult from subscribing to spin-button events.
        /// </summary>
        private bool m_bIsSpinReturnFinish = false;
        /// <summary>
        /// Cached audio manager; filled by the first sound or music call and reused afterwards.
        /// </summary>
        private AudioManager m_audioMgr = null;
        /// <summary>
        /// GameManager and GameData singletons are read once, when this component is created.
        /// </summary>
        private GameManager gameManager = GameManager.Instance;
        private GameData gameData = GameData.Instance;


        /// <summary>
        /// Upper bound on not-ended retries: with one retry per second, the player waits about 20
        /// seconds before being told to go back to the lobby.
        /// </summary>
        private const int m_iWaitResultErrorMaxCnt = 20;
        /// <summary>
        /// Counts not-ended retries in HandleErrorStatus; ResetData sets it back to 0.
        /// </summary>
        private int m_iWaitResultErrorCnt = 0;
        private const int m_iSpinFinishCnt = 0;

        /// <summary>
        /// Caller's callback for ReqJoinRound, called once by ReqJoinRoundCallback on either
        /// outcome and then cleared.
        /// </summary>
        private Ark.ArkClient.ArkCallback m_JoinRoundCallbackDel;

        #endregion
        /// <summary>
        /// Upper limit used with m_WaitResultTimer while waiting for the main game to settle before
        /// the result is shown.
        /// </summary>
        private const float m_fMaxWaitTime = 20;

        /// <summary>
        /// Instance is assigned in Start, not Awake, so code that reads BattleTourCtrl.Instance
        /// from another Awake still sees null.
        /// </summary>
        private void Start()
        {
            Instance = this;         

            m_PopUpCtrl = new BattleTourPopUpHUDCtrl();                 
        }

        private void OnDestroy()
        {
            Instance = null;
            
        }
        #region PublicFunction
        /// <summary>
        /// Returns the controller to the idle state between battles: stops the three coroutines,
        /// clears the ending and request flags, forgets ids, the top bar and the looking-for-player
        /// object, and cancels a pending result retry. The notification polls are stopped
        /// separately by StopAllNotify.
        /// </summary>
        public void ResetData()
        {
            if (m_UpdateGameDataCoroutine != null)
            {
                StopCoroutine(m_UpdateGameDataCoroutine);
            }
            if (m_DelayCloseLoadingCoroutine != null)
            {
                StopCoroutine(m_DelayCloseLoadingCoroutine);
            }
            if (m_WaitGameFinShowResult != null)
            {
                StopCoroutine(m_WaitGameFinShowResult);
            }

            m_bIsMyEnding = false;
            m_bIsOppoEnding = false;
            m_bIsReqBattleResult = false;
            m_bIsMainGameSpinEnable = true;

            m_ContestTopBarCtrl = null;
            m_loadingGO = null;
            
            m_strRoomID = null;
            m_iGameID = -1;
            m_iCurRound = 1;
            m_strBattleID = null;
            m_iBattleBet = -1;
            m_BattleType = BattleType.SLOTS;
            m_iNeedTicket = -1;
            m_bIsSpinReturnFinish = false;
            m_iWaitResultErrorCnt = 0;
            // A not-ended error schedules ReqNowBattleResult with Invoke; cancelling here stops
            // that retry from reaching a new battle.
            CancelInvoke("ReqNowBattleResult");
        }

        public void SetBattleBet(int iValue)
        {
            m_iBattleBet = iValue;
        }

        public int GetBattleBet()
        {
            return m_iBattleBet;
        }

        public string GetBattleID()
        {
            return m_strBattleID;
        }
        #endregion

        #region PublicAPISound

        /// <summary>
        /// Returns the cached manager if there is one; otherwise takes the lobby's manager in the
        /// lobby state and the top bar's manager in any other state. Callers store the result in
        /// m_audioMgr, so the state at first use decides which one is used.
        /// </summary>
        public AudioManager GetAudioManager()
        {
            if (m_audioMgr != null)
            {
                return m_audioMgr;
            }
            else
            {
                AudioManager audioMgr;
                if (GameManager.Instance.Status == GameManager.State.BattleTourLobby)
                {
                    audioMgr = BattleTourLobby.Instance.m_AudioMgr;
                }
                else
                {
                    audioMgr = m_ContestTopBarCtrl.m_AudioMgr;
                }
                return audioMgr;
            }
        }

        /// <summary>
        /// Does nothing while sound is off; otherwise plays the sound id cast to int, looping when
        /// asked.
        /// </summary>
        public void PlaySound(BattleTourDefine.SOUND soundID, bool isLoop = false)
        {
            if (!gameManager.m_bIsSoundOn)
            {
                return;
            }
            if (m_audioMgr == null)
            {
                m_audioMgr = GetAudioManager();
            }
            if (m_audioMgr != null)
            {
                m_audioMgr.PlaySound((int)soundID, isLoop);
            }
        }

        /// <summary>
        /// Unlike PlaySound, stopping ignores the sound setting, so a looping sound can still be
        /// stopped after sound is turned off.
        /// </summary>
        public void StopSound(BattleTourDefine.SOUND soundID)
        {
            if (m_audioMgr == null)
            {
                m_audioMgr = GetAudioManager();
            }
            if (m_audioMgr != null)
            {
                m_audioMgr.StopSound((int)soundID);
            }
        }

        /// <summary>
        /// Sets the music state from the BGM id, then starts playing; skipped entirely while sound
        /// is off.
        /// </summary>
        public void PlayMusic(BattleTourDefine.BGM bgmID)
        {
            if (!gameManager.m_bIsSoundOn)
            {
                return;
            }
            if (m_audioMgr == null)
            {
                m_audioMgr = GetAudioManager();
            }
            if (m_audioMgr != null)
            {
                m_audioMgr.SetMusicState((int)bgmID);
                m_audioMgr.PlayMusic();
            }
        }

        public void StopMusic()
        {
            if (m_audioMgr == null)
            {
                m_audioMgr = GetAudioManager();
            }
            if (m_audioMgr != null)
            {
                m_audioMgr.StopMusic();
            }
        }

        #endregion


        #region  - REQ -

        /// <summary>
        /// 申請加入pk比賽
        /// </summary>
        /// <param name="battleType"></param>
        /// <param name="strRoomID"></param>
        /// <param name="iExtendRound"></param>
        /// <param name="iNeedTicket"></param>
        public void JoinGame(BattleType battleType, string strRoomID, int iExtendRound, int iNeedTicket)
        {
            // A null or empty room id only logs; no state changes and no request is sent.
            if (!string.IsNullOrEmpty(strRoomID))
            {
                // The loading circle stays up until the ask-join reply either fails or starts the
                // ticket animation.
                ShowLoadingCircle(true);
                m_EnterGameState = EnterGameState.JOIN_NEW_GAME;
                
                m_strRoomID = strRoomID;
                m_iCurRound = iExtendRound;
                m_iNeedTicket = iNeedTicket;
                m_BattleType = battleType;

                // Sends only the ask-join request; the PK_JOIN_ROUND request that returns the
                // battle id is sent later by ReqJoinRound.
                ReqAskJoinRound(m_BattleType, m_strRoomID, m_iCurRound);
            }
            else
            {
                Debug.LogError("資料錯誤");
            }
        }


        /// <summary>
        /// Builds the ask-join payload from the room id, the starting round and the battle type
        /// string.
        /// </summary>
        private void ReqAskJoinRound(BattleType battleType, string strRoomID, int iExtendRound)
        {
            // battle_type:"slots" or "table"
            // room_id:房號
            // begin_round:局號
            JSON jsonData = new JSON();
            jsonData["room_id"] = strRoomID;
            jsonData["begin_round"] = iExtendRound;
            if (battleType == BattleType.SLOTS)
            {
                jsonData["battle_type"] = "slots";
            }
            else if (battleType == BattleType.TABLE)
            {
                jsonData["battle_type"] = "table";
            }

            Send(CMD.PK_ASK_JOIN_ROUND, jsonData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(ReqAskJoinRoundCallback));
        }

        /// <summary>
        /// Replies carry status.id and status.msg plus a data object; a transport failure or null
        /// reply only logs and returns, so nothing below runs.
        /// </summary>
        private void ReqAskJoinRoundCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {            
            if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
            {
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
                return;
            }

            Debug.Log(arkData.serialized, Debug.PrintLevel.all);
            JSON statusJSON = arkData.ToJSON("status");
            int iErrorID = statusJSON.ToInt("id");
            string strMsg = statusJSON.ToString("msg");
            JSON dataJson = arkData.ToJSON("data");

            // A non-zero id or a missing data object counts as an error: the loading circle is
            // hidden, the ticket button is made pressable again, and HandleErrorStatus chooses the
            // message or action.
            if (iErrorID != 0 || dataJson == null)
            {
                // 錯誤訊息與state
                ShowLoadingCircle(false);
                if (BattleTourWindowHandler.Instance != null)
                {
                    BattleTourWindowHandler.Instance.ResetTicketCanPress();
                }
                HandleErrorStatus(iErrorID, strMsg);
                Debug.LogError("伺服器回傳異常,跳錯誤or返回大廳-" + strMsg);
                return;
            }
            //game_id:234
            m_iGameID = dataJson.ToInt("game_id");
            // When the join costs tickets and the window handler exists, the ticket animation
            // plays and entry waits 2 seconds; InvokeEnterGame then reads m_iGameID when it fires.
            if (BattleTourWindowHandler.Instance != null && m_iNeedTicket > 0)
            {
                ShowLoadingCircle(false);
                BattleTourWindowHandler.Instance.ShowTicketAnimation();
                Invoke("InvokeEnterGame", 2.0f);
            }
            else
            {
                EnterGame(m_iGameID);
            }
            
        }

        /// <summary>
        /// Invoke can only call a method by name with no arguments, so this wrapper passes the
        /// stored game id.
        /// </summary>
        private void InvokeEnterGame()
        {
            EnterGame(m_iGameID);
        }

        /// <summary>
        /// In the lobby, the lobby shows its own looking-for-player view; elsewhere a prefab is
        /// loaded once and then shown or hidden with the active flag.
        /// </summary>
        private void OpenLookingForPlayer(bool active)
        {             
            if (gameManager.Status == GameManager.State.BattleTourLobby && BattleTourLobby.Instance != null)
            {
                BattleTourLobby.Instance.SetLookingForActive(true);
            }
            else
            {
                if (m_loadingGO == null)
                {
                    m_loadingGO = Instantiate(Resources.Load("LookingForPlayer")) as GameObject;
                    if (BattleTourWindowHandler.Instance != null)
                    {
                        // Setting transform.parent keeps the world position, so the local position
                        // and scale are reset next to place the object at the parent's origin at
                        // its normal size.
                        m_loadingGO.transform.parent = BattleTourWindowHandler.Instance.m_MsgRoot;
                    }
                    else
                    {
                        // Without a window handler, the prefab is placed under the top bar's
                        // parent, which needs m_ContestTopBarCtrl to be set.
                        m_loadingGO.transform.parent = m_ContestTopBarCtrl.transform.parent;
                    }
                    m_loadingGO.transform.localPosition = Vector3.zero;
                    m_loadingGO.transform.localScale = Vector3.one;

                    m_loadingGO.SetActive(active);
                }
                else
                {
                    m_loadingGO.SetActive(active);
                }
            }
        }

        /// <summary>
        /// PK，申請下一局 battle_id
        /// </summary>
        /// <param name="_sBattleID"></param>
        public void NextRound(string _sBattleID)
        {
            // Records the NEXT_ROUND state and battle id before sending, because ReqJoinRound
            // later reads both to send next_battle_id.
            if (!string.IsNullOrEmpty(_sBattleID))
            {
                m_EnterGameState = EnterGameState.NEXT_ROUND;
                m_strBattleID = _sBattleID;

                ReqNextRound(m_strBattleID);
            }
            else
            {
                Debug.LogError("資料錯誤");
            }
        }
        
        private void ReqNextRound(string _sBattleID)
        {
            JSON jsonData = new JSON();
            jsonData["battle_id"] = _sBattleID;
            Send(CMD.PK_NEXT_ROUND, jsonData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(ReqNextRoundCallback));
        }

        /// <summary>
        /// Same reply handling as the other join paths: an error goes to HandleErrorStatus, and
        /// success stores game_id and enters the game.
        /// </summary>
        private void ReqNextRoundCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {            
            if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
            {
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
                return;
            }

            Debug.Log(arkData.serialized, Debug.PrintLevel.all);
            JSON statusJSON = arkData.ToJSON("status");
            int iErrorID = statusJSON.ToInt("id");
            string strMsg = statusJSON.ToString("msg");
            JSON dataJson = arkData.ToJSON("data");

            if (iErrorID != 0 || dataJson == null)
            {
                // 錯誤訊息與state
                Debug.LogError("伺服器回傳異常,跳錯誤or返回大廳-" + strMsg);
                HandleErrorStatus(iErrorID, strMsg);
                return;
            }
            //game_id:234
            m_iGameID = dataJson.ToInt("game_id");
            EnterGame(m_iGameID);
        }

        /// <summary>
        /// 申請再來一次，battle_id
        /// </summary>
        /// <param name="_sBattleID"></param>
        public void RetryRound(string _sBattleID, int _iNeedTicket)
        {
            // Also stores the ticket cost, which ReqJoinRound sends as pkticket for a retry.
            if (!string.IsNullOrEmpty(_sBattleID))
            {
                m_EnterGameState = EnterGameState.RETRY_ROUND;

                m_strBattleID = _sBattleID;
                m_iNeedTicket = _iNeedTicket;

                ReqRetryRound(m_strBattleID);
            }
            else
            {
                Debug.LogError("資料錯誤");
            }
        }

        private void ReqRetryRound(string _sBattleID)
        {
            JSON jsonData = new JSON();
            jsonData["battle_id"] = _sBattleID;
            Send(CMD.PK_RETRY, jsonData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(ReqRetryRoundCallback));
        }

        /// <summary>
        /// On success the returned game_id replaces the stored one and the main game loads.
        /// </summary>
        private void ReqRetryRoundCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {            
            if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
            {
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
                return;
            }

            Debug.Log(arkData.serialized, Debug.PrintLevel.all);
            JSON statusJSON = arkData.ToJSON("status");
            int iErrorID = statusJSON.ToInt("id");
            string strMsg = statusJSON.ToString("msg");
            JSON dataJson = arkData.ToJSON("data");

            if (iErrorID != 0 || dataJson == null)
            {
                // 錯誤訊息與state
                Debug.LogError("伺服器回傳異常,跳錯誤or返回大廳-" + strMsg);
                HandleErrorStatus(iErrorID, strMsg);
                return;
            }
            //game_id:234
            m_iGameID = dataJson.ToInt("game_id");
            EnterGame(m_iGameID);
        }


        /// <summary>
        /// 重新比賽 battle_id
        /// </summary>
        /// <param name="_sBattleID"></param>
        public void PlayAgainRound(string _sBattleID)
        {
            // Records the PLAY_AGAIN state, which makes ReqJoinRound send the id as
            // play_battle_id.
            if (!string.IsNullOrEmpty(_sBattleID))
            {
                m_EnterGameState = EnterGameState.PLAY_AGAIN;

                m_strBattleID = _sBattleID;

                ReqPlayAgainRound(m_strBattleID);
            }
            else
            {
                Debug.LogError("資料錯誤");
            }
        }

        private void ReqPlayAgainRound(string _sBattleID)
        {
            JSON jsonData = new JSON();
            jsonData["battle_id"] = _sBattleID;
            Send(CMD.PK_PLAY_AGAIN, jsonData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(ReqPlayAgainRoundCallback));
        }

        /// <summary>
        /// Success path matches the other join replies: store game_id, then EnterGame.
        /// </summary>
        private void ReqPlayAgainRoundCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {            
            if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
            {
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
                return;
            }

            Debug.Log(arkData.serialized, Debug.PrintLevel.all);
            JSON statusJSON = arkData.ToJSON("status");
            int iErrorID = statusJSON.ToInt("id");
            string strMsg = statusJSON.ToString("msg");
            JSON dataJson = arkData.ToJSON("data");

            if (iErrorID != 0 || dataJson == null)
            {
                // 錯誤訊息與state
                Debug.LogError("伺服器回傳異常,跳錯誤or返回大廳-" + strMsg);
                HandleErrorStatus(iErrorID, strMsg);
                return;
            }
            //game_id:234
            m_iGameID = dataJson.ToInt("game_id");
            EnterGame(m_iGameID);
        }

       /// <summary>
       /// 接續pk局
       /// </summary>
       /// <param name="_sBattleID"></param>
        /// <param name="_iGameID"></param>
        public void ResumeRound(string _sBattleID, int _iGameID)
        {
            // Resuming needs no server request, because the game id is already known; an empty
            // battle id makes the call do nothing, with no log.
            if (!string.IsNullOrEmpty(_sBattleID))
            {
                m_EnterGameState = EnterGameState.RESUME_ROUND;
                m_iGameID = _iGameID;
                m_strBattleID = _sBattleID;
                EnterGame(m_iGameID);                
            }
        }

        /// <summary>
        /// ReqGetPrize
        /// </summary>
        /// <param name="_sBattleID"></param>
        public void GetPrize(string _sBattleID, Transform _coinTrans)
        {
            // The END state and the coin transform are set before the request so that the reply
            // can start the coin animation from that transform.
            if (!string.IsNullOrEmpty(_sBattleID))
            {
                m_EnterGameState = EnterGameState.END;

                m_strBattleID = _sBattleID;
                m_CollectCoinStartTrans = _coinTrans;

                ReqGetPrize(m_strBattleID);
            }
            else
            {
                Debug.LogError("GetPrize() Battle ID is Null or Empty");
            }
        }

        private void ReqGetPrize(string _sBattleID)
        {
            JSON jsonData = new JSON();
            jsonData["battle_id"] = _sBattleID;
            Send(CMD.PK_GET_PRIZE, jsonData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(ReqGetPrizeCallback));
        }

        /// <summary>
        /// On a server error this path only logs; it does not call HandleErrorStatus and leaves the
        /// stored transform in place.
        /// </summary>
        private void ReqGetPrizeCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
            {
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
                return;
            }

            Debug.Log(arkData.serialized, Debug.PrintLevel.all);
            JSON statusJSON = arkData.ToJSON("status");
            int iErrorID = statusJSON.ToInt("id");
            string strMsg = statusJSON.ToString("msg");
            JSON dataJson = arkData.ToJSON("data");

            if (iErrorID != 0 || dataJson == null)
            {
                // 錯誤訊息與state
                Debug.LogError("伺服器回傳異常,跳錯誤返回大廳");
                return;
            }
            // The reward amount is read as a double and passed with the start transform to the
            // lobby, which must exist at this point.
            double getPrize = dataJson.ToDouble("get_reward");

            if (m_CollectCoinStartTrans != null)
            {
                BattleTourLobby.Instance.GetPrizeCallback(getPrize, m_CollectCoinStartTrans);
                m_CollectCoinStartTrans = null;
            }
        }

        /// <summary>
        /// Only acts in the lobby state; elsewhere the call is ignored.
        /// </summary>
        public void ReloadUserBattleList()
        {
            if (GameManager.Instance.Status == GameManager.State.BattleTourLobby)
            {
                BattleTourLobby.Instance.ReloadUserBattleList();
            }
        }

        /// <summary>
        /// Reacts only to a download-success notice for the current game id: a resumed battle
        /// re-enters the game, and every other state sends PK_JOIN_ROUND without a caller callback.
        /// </summary>
        private void ReceiveDownloadProgress(int nType, int gameID, object Args = null)
        {
            if (m_iGameID == gameID)
            {
                if (nType == (int)GameList.NotifyType.DownloadSuccess)
                {
                    if (m_EnterGameState == EnterGameState.RESUME_ROUND)
                    {
                        EnterGame(m_iGameID);
                    }
                    else
                    {
                        ReqJoinRound();
                    }

                }
            }
        }

        /// <summary>
        /// JoinRound，獲得 Battle 資訊 _sBattleID
        /// </summary>
        public void ReqJoinRound (Ark.ArkClient.ArkCallback reqJoinRoundCallback = null)
        {
             
             
            JSON jsonData = new JSON();
            jsonData["game_id"] = m_iGameID;


            if (m_EnterGameState == EnterGameState.JOIN_NEW_GAME)
            {
                // battle_type - 戰鬥類型
                // room_id - 房間號
                // begin_round - 要從第幾局開始
                if (m_BattleType == BattleType.SLOTS)
                {
                    jsonData["battle_type"] = "slots";
                }
                else if (m_BattleType == BattleType.TABLE)
                {
                    jsonData["battle_type"] = "table";
                }
                jsonData["room_id"] = m_strRoomID;
                jsonData["begin_round"] = m_iCurRound;
                jsonData["pkticket"] = m_iNeedTicket;
            }
            else if (m_EnterGameState == EnterGameState.NEXT_ROUND)
            {
                //ext參數
                // next_battle_id - 繼續下一局
                jsonData["next_battle_id"] = m_strBattleID;
                jsonData["pkticket"] = 0;
            }
            else if (m_EnterGameState == EnterGameState.RETRY_ROUND)
            {
                // retry_battle_id - 再玩一次
                jsonData["retry_battle_id"] = m_strBattleID;

                jsonData["pkticket"] = m_iNeedTicket;
            }
            else if (m_EnterGameState == EnterGameState.RESUME_ROUND)
            {
                // play_battle_id - 接續某個battle id / 不帶指持續最新battle id
                jsonData["play_battle_id"] = m_strBattleID;
                jsonData["pkticket"] = 0;
            }
            else if (m_EnterGameState == EnterGameState.PLAY_AGAIN)
            {
                // play_battle_id - 接續某個battle id / 不帶指持續最新battle id
                jsonData["play_battle_id"] = m_strBattleID;

                jsonData["pkticket"] = 0;
            }

            // A null argument leaves any earlier stored delegate in place, so a previous caller's
            // callback can still run on this reply.
            if (reqJoinRoundCallback != null)
            {
                m_JoinRoundCallbackDel = reqJoinRoundCallback;
            }
            Send(CMD.PK_JOIN_ROUND, jsonData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(ReqJoinRoundCallback));
        }

        /// <summary>
        /// On a server error or on success, the stored caller callback receives the raw reply and
        /// is then cleared; a transport failure returns before either, leaving the delegate stored.
        /// </summary>
        private void ReqJoinRoundCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {            
            if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
            {
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
                return;
            }

            Debug.Log(arkData.serialized, Debug.PrintLevel.all);
            JSON statusJSON = arkData.ToJSON("status");
            int iErrorID = statusJSON.ToInt("id");
            string strMsg = statusJSON.ToString("msg");
            JSON dataJson = arkData.ToJSON("data");
            if (iErrorID != 0 || dataJson == null)
            {
                // 錯誤訊息與state
                Debug.LogError("伺服器回傳異常,跳錯誤or返回大廳-" + strMsg);
                HandleErrorStatus(iErrorID, strMsg);
                if (m_JoinRoundCallbackDel != null)
                {
                    m_JoinRoundCallbackDel(arkType, status, arkData, sn, www, extraLocalData);
                }
                m_JoinRoundCallbackDel = null;
                return;
            }

            //battle_id - 戰鬥號碼
            string strBattleID = dataJson.ToString("battle_id");
            //game_id
            int iGameID = dataJson.ToInt("game_id");

            // From here on, status polling and result requests use this battle id.
            m_strBattleID = strBattleID;

            if (m_JoinRoundCallbackDel != null)
            {
                m_JoinRoundCallbackDel(arkType, status, arkData, sn, www, extraLocalData);
            }
            m_JoinRoundCallbackDel = null;
        }                
        #endregion
 
        #region - END -
        /// <summary>
        /// 回PK大廳
        /// </summary>
        public void ToPKLobby()
        {
            if (gameManager != null)
            {
                gameManager.LoadPassSceneToPKLobby();
            }
            
            if (m_UpdateGameDataCoroutine != null)
            {
                StopCoroutine(m_UpdateGameDataCoroutine);
            }
            if (m_WaitGameFinShowResult != null)
            {
                StopCoroutine(m_WaitGameFinShowResult);
            }
            CancelInvoke("ReqNowBattleResult");
        }

        #endregion

        /// <summary>
        /// Machine numbers start one below game ids, so game_id 234 selects MachineNO 233. The bet
        /// is set to 0 here and later replaced by the line bet from CheckStartGameData.
        /// </summary>
        public void EnterGame(int iGameID)
        {
            GameData.Instance.sceneData.MachineNO = iGameID - 1;
            GameData.Instance.IsPKTournament = true;
            GameManager.Instance.LoadPassSceneForLobbyToMain();
            m_iBattleBet = 0;
        }

        /// <summary>
        /// 遊戲開始
        /// </summary>
        public void StartGame(BattleTourContestTopBarCtrl _topBarCtrl)
        {
            m_bIsMyEnding = false;
            m_bIsOppoEnding = false;
            m_bIsReqBattleResult = false;

            m_ContestTopBarCtrl = _topBarCtrl;
            m_ContestTopBarCtrl.SetMyLeftTimesUpCallback(ReceiveTimesUp);

            if (m_UpdateGameDataCoroutine != null)
            {
                StopCoroutine(m_UpdateGameDataCoroutine);
            }
            m_UpdateGameDataCoroutine = StartCoroutine(UpdateGameData(0));

            if (NewAwardProcessCtrl.Instance != null && NewAwardProcessCtrl.Instance.m_InputController != null)
            {
                NewAwardProcessCtrl.Instance.m_InputController.EnableSpinBetButtons(false);
            }

            ShowLoadingCircle(true);
            m_DelayCloseLoadingCoroutine = StartCoroutine(DelayCloseLoading(m_DelayCloseLoadingTime));
        }

        #region SpinFinishHandler

        /// <summary>
        /// pk競賽館
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ReceivedSpinCallback(object sender, EventArgs e)
        {
            Debug.Log("[pk競賽館製作期log]偷聽到spin在說什麼了~~~", Debug.PrintLevel.all);
            NetworkConnt.ReceiveDataArgs args = (NetworkConnt.ReceiveDataArgs)e;
            if (args != null)
            {
                // With pk_data the nested dictionary is passed on; without it SpinFinishHandler
                // gets null and reconnects.
                if (args.m_Data != null && args.m_Data.Contains("pk_data"))
                {
                    SpinFinishHandler(args.m_iCode, (System.Collections.IDictionary)args.m_Data["pk_data"]);
                }
                else
                {
                    SpinFinishHandler(args.m_iCode, null);
                }                
            }
            else
            {
                Debug.LogError("[pk競賽館log]狀態有錯誤沒有pk data，或是資料有錯，請聯絡阿傑");
                NetworkForDisconnect.DoReconnt(LoginType.Default);
            }
        }


        /// <summary>
        /// pk競賽館
        /// Fever冒泡泡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ReceivedFeverNextLevelCallback(object sender, EventArgs e)
        {
            Debug.Log("[pk競賽館製作期log]偷聽到FeverNextLevel在說什麼了~~~", Debug.PrintLevel.all);
            NetworkConnt.ReceiveFeverNextLevelArgs args = (NetworkConnt.ReceiveFeverNextLevelArgs)e;
            if (args != null)
            {
                if (args.m_FeverData != null && args.m_FeverData.Contains("pk_data"))
                {
                    SpinFinishHandler(args.m_iCode, (System.Collections.IDictionary)args.m_FeverData["pk_data"]);
                }
                else
                {
                    SpinFinishHandler(args.m_iCode, null);
                }
            }
            else
            {
                Debug.LogError("[pk競賽館log]狀態有錯誤沒有pk data，或是資料有錯，請聯絡阿傑");
                NetworkForDisconnect.DoReconnt(LoginType.Default);
            }
        }
        #endregion

        /// <summary>
        /// A non-zero code goes to HandleErrorStatus with no message. Otherwise it reads score,
        /// spins left and time left, updates the top bar and ends the round on no spins or zero
        /// time; for example, 0 spins with 35 seconds left ends it, while a negative time with
        /// spins left does not.
        /// </summary>
        private void SpinFinishHandler(int iCode, System.Collections.IDictionary dataDic)
        {
            if (iCode != 0)
            {
                HandleErrorStatus(iCode, string.Empty);
                return;
            }
            if (dataDic != null)
            {
                int iScore = Convert.ToInt32(dataDic["pk_player_score"]);
                int iLeftSpin = Convert.ToInt32(dataDic["pk_player_left_spin"]);
                int iLeftTime = Convert.ToInt32(dataDic["pk_player_left_time"]);

                SetLeftTimeAndSpinTimes(iLeftTime, iLeftSpin);
                
                m_ContestTopBarCtrl.SyncMyScore(iScore);
                Debug.LogError("[pk競賽館製作期log]pk_data = iScore" + iScore.ToString() + ", iLeftSpin=" + iLeftSpin.ToString() + ", iLeftTime=" + iLeftTime.ToString());

                if (iLeftSpin <= 0 || iLeftTime == 0)
                {
                    Debug.LogError("[pk競賽館製作期log]比賽結束了，設定一個監看是不是在待機了，是就跳出結算視窗");                    
                    if (NewAwardProcessCtrl.Instance != null && NewAwardProcessCtrl.Instance.m_InputController != null)
                    {
                        NewAwardProcessCtrl.Instance.m_InputController.EnableSpinBetButtons(false);
                    }
                    // The result is requested before SetFinishRound, and SetFinishRound also stops
                    // auto play, so no further spins start.
                    ReqNowBattleResult();
                    SetFinishRound();
                }
            }
            else
            {
                Debug.LogError("[pk競賽館log]狀態有錯誤沒有pk data，或是資料有錯，請聯絡阿傑");
                NetworkForDisconnect.DoReconnt(LoginType.Default);
            }
        }

        /// <summary>
        /// In the main game, and unless the time alert already arrived, it tracks the spin button
        /// state during the wait; then it restarts the display coroutine with the new result.
        /// </summary>
        private void ShowResult(JSON dataJson)
        { 
            if (gameManager.Status == GameManager.State.MainGame && (!m_bIsSpinReturnFinish))
            {
                InputHandler.EnableSpinButtonEventHandler += EnableSpinButtonEventHandler;
            }

            if (m_WaitGameFinShowResult != null)
            {
                StopCoroutine(m_WaitGameFinShowResult);
            }
            m_WaitGameFinShowResult = StartCoroutine(WaitGameFinShowResult(dataJson));
        }

        /// <summary>
        /// Loops until the result has been shown or the state leaves both lobby and main game. In
        /// the lobby the result window opens at once. In the main game each check waits 1 second;
        /// when the game is idle or the timer passes m_fMaxWaitTime, it waits 1 second, finishes
        /// the top bar, waits 2 more, then opens the result.
        /// </summary>
        private IEnumerator WaitGameFinShowResult(JSON dataJson)
        {
            bool bCheckFinished = false;
            m_WaitResultTimer.Reset();
            while (!bCheckFinished)
            {
                if (gameManager.Status == GameManager.State.BattleTourLobby)
                {
                    bCheckFinished = true;
                    ShowLoadingCircle(false);
                    BattleTourWindowHandler.Instance.OpenMsg("BattleResult", dataJson);                    
                }
                else if (gameManager.Status == GameManager.State.MainGame)
                {
                    yield return new WaitForSeconds(1f);

                    if (IsWaitToShowResult() || m_WaitResultTimer.IsAbove(m_fMaxWaitTime))
                    {
                        yield return new WaitForSeconds(1f);
                        if (m_ContestTopBarCtrl != null)
                        {
                            m_ContestTopBarCtrl.FinishRound(dataJson);
                        }
                        yield return new WaitForSeconds(2f);
                        ShowLoadingCircle(false);
                        bCheckFinished = true;
                        if (BattleTourWindowHandler.Instance != null)
                        {
                            BattleTourWindowHandler.Instance.OpenMsg("BattleResult", dataJson);
                        }
                        InputHandler.EnableSpinButtonEventHandler -= EnableSpinButtonEventHandler;
                    }
                    else if (m_bIsSpinReturnFinish)
                    {
                        ShowLoadingCircle(false);
                        bCheckFinished = true;
                        if (m_ContestTopBarCtrl != null)
                        {
                            m_ContestTopBarCtrl.FinishRound(dataJson);
                        }
                        if (BattleTourWindowHandler.Instance != null)
                        {
                            BattleTourWindowHandler.Instance.OpenMsg("BattleResult", dataJson);
                        }
                    }
                    else
                    {
                        // Not ready yet: each failed check takes about 1.5 seconds plus a frame
                        // before the next try.
                        yield return new WaitForSeconds(0.5f);
                    } 
                }
                else
                {
                    // Any other game state ends the loop without showing the result.
                    bCheckFinished = true;
                }

                yield return null;
            }            
        }


        /// <summary>
        /// True when no award controller exists; otherwise only when the main game is idle, no win
        /// effect plays, the win number animation has finished and the top bar's score count has
        /// finished.
        /// </summary>
        public bool IsWaitToShowResult()
        {
            if (NewAwardProcessCtrl.Instance != null)
            {
                if (NewAwardProcessCtrl.Instance.IsMainGameIdle() && !NewAwardProcessCtrl.Instance.IsWinEffectPlaying() &&
                    NewAwardProcessCtrl.Instance.m_AwardController != null && NewAwardProcessCtrl.Instance.m_AwardController.WinNumber.IsFinishAnim &&
                    m_ContestTopBarCtrl != null && m_ContestTopBarCtrl.IsMyScoreCountFinish())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only records the enable flag from the event; the cast with as yields null for other
        /// argument types.
        /// </summary>
        private void EnableSpinButtonEventHandler(object sender, EventArgs e)
        {
            InputHandler.EnableSpinButtonEventArgs enableSpinButtonArgs = (e as InputHandler.EnableSpinButtonEventArgs);
            m_bIsMainGameSpinEnable = enableSpinButtonArgs.bEnable;
        }

        /// <summary>
        /// Waits the given seconds, then asks for the status of the current battle; the reply
        /// decides whether another poll is started.
        /// </summary>
        private IEnumerator UpdateGameData(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            ReqGetBattleStatus(m_strBattleID);
        }

        /// <summary>
        /// Marks the local round as ended, also marks the opponent as ended if the top bar reports
        /// they are done, and stops auto play; needs the top bar to be set.
        /// </summary>
        private void SetFinishRound()
        {
            m_bIsMyEnding = true;
            if (m_ContestTopBarCtrl.IsOpponentDoneSpining())
            {
                m_bIsOppoEnding = true;
            }
            if (AutoPlayHandler.Instance != null)
            {
                AutoPlayHandler.Instance.StopAutoPlay();
            }
        }

        public bool IsPlayerFinishRound()
        {
            return m_bIsMyEnding;
        }

        /// <summary>
        /// Ignored when no top bar is set, for example before StartGame.
        /// </summary>
        public void SetLeftTimeAndSpinTimes(float _leftTime, int _spinTimes)
        {
            if (m_ContestTopBarCtrl != null)
            {
                m_ContestTopBarCtrl.SetMyLeftTimeAndSpinTimes(_leftTime, _spinTimes);
            }
        }

        #region  Get Battle Data

        /// <summary>
        /// 取得戰鬥狀態
        /// </summary>
        /// <param name="strBattleID"></param>
        private void ReqGetBattleStatus(string strBattleID)
        {
            JSON jsonData = new JSON();
            jsonData["battle_id"] = strBattleID;

            Send(CMD.PK_GET_BATTLE_STATUS, jsonData, CmdData.LEVEL.IGNORE_BUT_RETRY, new Ark.ArkClient.ArkCallback(ReqGetBattleStatusCallback));
        }

        /// <summary>
        /// A transport failure or server error returns without starting another UpdateGameData, so
        /// the status polling ends with this reply.
        /// </summary>
        private void ReqGetBattleStatusCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {            
            if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
            {
                Debug.LogError("[ReqGetBattleStatusCallback] Server Response Error :　" + status);
                return;
            }

            JSON statusJSON = arkData.ToJSON("status");
            int iErrorID = statusJSON.ToInt("id");
            string strMsg = statusJSON.ToString("msg");
            JSON dataJson = arkData.ToJSON("data");

            // 錯誤訊息與state
            if (iErrorID != 0 || dataJson == null)
            {
                HandleErrorStatus(iErrorID, strMsg);
                Debug.LogError("伺服器回傳異常,跳錯誤or返回大廳-" + strMsg);
                Debug.LogError("[ReqGetBattleStatusCallback] Server Response Error :" + iErrorID + ", dataJson : " + dataJson);
                return;
            }

            // After the local round has ended, the loading circle stays up while the result is
            // awaited.
            if (!m_bIsMyEnding)
            {
                ShowLoadingCircle(false);
            }

            //battle_begin_left_time = 0 - 等待開局 0 秒後開始
            int battle_begin_left_time = dataJson.ToInt("battle_begin_left_time");
            // A non-zero wait means the opponent match has not begun: the looking-for-player view
            // is shown, the next poll is scheduled that many seconds later, and the delayed close
            // is stopped because the circle is already hidden above.
            if (battle_begin_left_time != 0)
            {
                OpenLookingForPlayer(true);
                m_UpdateGameDataCoroutine = StartCoroutine(UpdateGameData(battle_begin_left_time));

                if (m_DelayCloseLoadingCoroutine != null)
                {
                    StopCoroutine(m_DelayCloseLoadingCoroutine);
                    m_DelayCloseLoadingCoroutine = null;
                }
                return;
            }

            //update_frequency:幾秒後再提送問一次戰鬥狀態
            int update_frequency = dataJson.ToInt("update_frequency");

            // The rest of the reply updates the top bar and is skipped entirely when no top bar is
            // set.
            if (m_ContestTopBarCtrl != null)
            {
                bool hasOpponent = false;
                bool bIsOpponentEnd = false;

                //對手資訊
                //opponent_user_info
                JSON opponentUserInfoJson = dataJson.ToJSON("opponent_user_info");
                // An opponent counts as present only when opponent_user_info exists and has at
                // least one field.
                hasOpponent = opponentUserInfoJson != null && opponentUserInfoJson.fields.Count > 0 ? true : false;
                if (hasOpponent)
                {
                    string user_id = opponentUserInfoJson.ToString("user_id");
                    string nickname = opponentUserInfoJson.ToString("nickname");
                    string country = opponentUserInfoJson.ToString("country");
                    JSON third_party_info = opponentUserInfoJson.ToJSON("third_party_info");
                    string strOppFbId = string.Empty;
                    if (third_party_info != null)
                    {
                        strOppFbId = third_party_info.ToString("id");
                    }

                    float opponent_score = dataJson.ToFloat("opponent_score");
                    int opponent_left_spin = dataJson.ToInt("opponent_left_spin");
                    int opponent_left_time = dataJson.ToInt("opponent_left_time");

                    //目前遊戲狀態
                    //opponent_game_status
                    int opponent_game_status = dataJson.ToInt("opponent_game_status");

                    //run_status目前跑局輸贏狀態:
                    int opponent_win_status = dataJson.ToInt("opponent_win_status");

                    m_ContestTopBarCtrl.SetOpponentTopBarData(nickname, country, opponent_score, opponent_game_status, opponent_win_status, opponent_left_time, opponent_left_spin, strOppFbId);

                    // The opponent is done by the same rule as the local player: no spins left, or
                    // exactly zero time left.
                    bIsOpponentEnd = (opponent_left_spin <= 0 || opponent_left_time == 0) ? true : false;
                    // While the local player waits for the final result, each status reply updates
                    // the open result window.
                    if (m_bIsMyEnding)
                    {
                        BattleTourWindowHandler.Instance.UpdateResult(dataJson);
                    }
                }

                //我方資訊
                if (!m_ContestTopBarCtrl.IsInitPlayerData) 
                { 
                    int round_no = dataJson.ToInt("round_no");
                    m_ContestTopBarCtrl.SetRound(round_no);

                    //user_info
                    JSON userInfoJson = dataJson.ToJSON("user_info");
                    string nickname = userInfoJson.ToString("nickname");
                    string country = userInfoJson.ToString("country");
                    JSON third_party_info = userInfoJson.ToJSON("third_party_info");
                    string strFbId = string.Empty;
                    if (third_party_info != null)
                    { 
                        strFbId = third_party_info.ToString("id");
                    }

                    float player_score = dataJson.ToFloat("player_score");
                    int player_left_spin = dataJson.ToInt("player_left_spin");
                    int player_left_time = dataJson.ToInt("player_left_time");

                    m_ContestTopBarCtrl.SetMyTopBarData(nickname, country, player_score, player_left_time, player_left_spin, strFbId);
                    // Already out of spins or time when the round opens: request the result, end
                    // the round and return, so this reply schedules no further poll.
                    if (player_left_spin <= 0 || player_left_time == 0)
                    {
                        // battle end 
                        ReqNowBattleResult();
                        SetFinishRound();
                        return;
                    }
                    else
                    {
                        if (NewAwardProcessCtrl.Instance != null && NewAwardProcessCtrl.Instance.m_InputController != null)
                        {
                            NewAwardProcessCtrl.Instance.m_InputController.EnableSpinBetButtons(true);
                        }                        
                    }
                    // Own data is set and play is allowed, so the looking-for-player view is
                    // hidden.
                    OpenLookingForPlayer(false);
                }

                //戰鬥結束
                if (m_bIsMyEnding && !m_bIsOppoEnding && hasOpponent && bIsOpponentEnd)
                {
                    m_bIsOppoEnding = true;
                    m_bIsReqBattleResult = false;
                    ShowLoadingCircle(true);
                    BattleTourWindowHandler.Instance.CloseMsg("BattleResult");
                    ReqNowBattleResult();
                }
                else if (!m_bIsMyEnding || (hasOpponent && !bIsOpponentEnd))
                {                    
                    m_UpdateGameDataCoroutine = StartCoroutine(UpdateGameData(update_frequency));
                }

            }
        }


        private IEnumerator DelayCloseLoading(float fDelay)
        {
            yield return new WaitForSeconds(fDelay);
            ShowLoadingCircle(false);
        }

        /// <summary>
        /// Does nothing when no window handler exists.
        /// </summary>
        public void ShowLoadingCircle(bool bActive, bool bShowTips = false, string sTips = "")
        {
            if (BattleTourWindowHandler.Instance != null)
            {
                BattleTourWindowHandler.Instance.ShowLoadingCircle(bActive, bShowTips, sTips);
            }
        }

        /// <summary>
        /// Sends the result request at most once until m_bIsReqBattleResult is cleared, and only
        /// when a battle id is known. Invoke and CancelInvoke call it by its name string, so
        /// renaming it would break those calls.
        /// </summary>
        public void ReqNowBattleResult()
        {
            if (!m_bIsReqBattleResult)
            {
                if (!String.IsNullOrEmpty(m_strBattleID))
                {
                    ReqGetBattleResult(m_strBattleID);
                    m_bIsReqBattleResult = true;
                }
            }
        }
      
        /// <summary>
        /// 取得戰鬥結果
        /// </summary>
        /// <param name="strBattleID"></param>
        public void ReqGetBattleResult(string strBattleID)
        {
            JSON jsonData = new JSON();
            jsonData["battle_id"] = strBattleID;
            Send(CMD.PK_GET_BATTLE_RESULT, jsonData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(ReqGetBattleResultCallback));
        }

        /// <summary>
        /// A server error is passed on with an empty message, so a not-ended code reaches the retry
        /// logic in HandleErrorStatus.
        /// </summary>
        private void ReqGetBattleResultCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {            
            if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
            {
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
                return;
            }

            JSON statusJSON = arkData.ToJSON("status");
            int iErrorID = statusJSON.ToInt("id");
            string strMsg = statusJSON.ToString("msg");
            JSON dataJson = arkData.ToJSON("data");

            // 錯誤訊息與state
            if (iErrorID != 0 || dataJson == null)
            {
                HandleErrorStatus(iErrorID, string.Empty);
                return;
            }

            // Display does not happen here; ShowResult waits until the current game state allows
            // it.
            ShowResult(dataJson);
        }

        #endregion

        /// <summary>
        /// Called by the top bar when the local time runs out; it ends the round the same way as
        /// running out of spins.
        /// </summary>
        private void ReceiveTimesUp()
        {
            ReqNowBattleResult();
            if (NewAwardProcessCtrl.Instance != null && NewAwardProcessCtrl.Instance.m_InputController != null)
            {
                NewAwardProcessCtrl.Instance.m_InputController.EnableSpinBetButtons(false);
            }
            SetFinishRound();
        }

        /// <summary>
        /// Checks the start-of-game reply. A non-zero code or null dictionary goes to
        /// HandleErrorStatus; otherwise pk_data sets the line bet, and when the begin wait is 0 the
        /// remaining time and spins decide between ending at once and refreshing the spin count.
        /// </summary>
        public void CheckStartGameData(System.Collections.IDictionary dataDic, int iCode)
        {
            if (iCode != 0 || dataDic == null)
            {                
                HandleErrorStatus(iCode, string.Empty);
                return;
            }
            if (dataDic.Contains("pk_data"))
            {
                System.Collections.IDictionary pkData = (System.Collections.IDictionary)dataDic["pk_data"];
                int iLineBetValue = Convert.ToInt32(pkData["pk_battle_line_bet_value"]);
                // Goes through the static Instance rather than this object, so both must refer to
                // the same controller.
                Instance.SetBattleBet(iLineBetValue);

                int iLeftTime = Convert.ToInt32(pkData["pk_battle_begin_left_time"]);

                //遊戲就要開始的時候
                if (iLeftTime == 0)
                {
                    int iLeftPlayTime = Convert.ToInt32(pkData["pk_player_left_time"]);
                    int iLeftSpin = Convert.ToInt32(pkData["pk_player_left_spin"]);

                    if (iLeftPlayTime == 0 || iLeftSpin <= 0)
                    {
                        // 時間到或spin用完了，進行問一次PK_GET_BATTLE_RESULT
                        ReqNowBattleResult();
                        if (NewAwardProcessCtrl.Instance != null && NewAwardProcessCtrl.Instance.m_InputController != null)
                        {
                            NewAwardProcessCtrl.Instance.m_InputController.EnableSpinBetButtons(false);
                        }
                        SetFinishRound();
                    }
                    else
                    {
                        if (m_ContestTopBarCtrl != null)
                        {
                            m_ContestTopBarCtrl.ForceUpdateSpinTimes();
                        }
                    }
                }
                Debug.LogError("[pk競賽館製作期log]pk_data = iLineBetValue" + iLineBetValue);
            }
        }

        /// <summary>
        /// Asks the purchase controller for ticket products and subscribes to its static callback;
        /// the subscription is removed only at the end of a successful reply.
        /// </summary>
        public void GetPkProductList()
        {            
            BuyCtrl.Instance.GetPKTicketProductList();
            BuyCtrl.s_ProductListCallback += GetPkProductListCallback;
            ShowLoadingCircle(true);
        }

        private void GetPkProductListCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {            
            if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
            {
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
                return;
            }

            Debug.Log(arkData.serialized, Debug.PrintLevel.all);
            JSON statusJSON = arkData.ToJSON("status");
            int iErrorID = statusJSON.ToInt("id");
            string strMsg = statusJSON.ToString("msg");
            JSON dataJson = arkData.ToJSON("data");
            if (iErrorID != 0 || dataJson == null)
            {
                // 錯誤訊息與state
                Debug.LogError("伺服器回傳iErrorID:" + iErrorID.ToString() + "," + strMsg);
                HandleErrorStatus(iErrorID, strMsg);                
                return;
            }
            // The ticket shop opens only when the product list has at least one entry; the loading
            // circle is hidden either way.
            JSON productsJson = dataJson.ToJSON("products");
            if (productsJson != null && productsJson.fields.Count > 0)
            {
                BattleTourWindowHandler.Instance.OpenMsg("BuyTicket", productsJson);
            }
            ShowLoadingCircle(false);
            BuyCtrl.s_ProductListCallback -= GetPkProductListCallback;
        }

        /// <summary>
        /// Needs the top bar, so it only works during a running round.
        /// </summary>
        public void UpdateTopbarScore()
        {
            m_ContestTopBarCtrl.ForceUpdateWinNumberEvent();
        }

        
        #region Notify PK Winner List

        /// <summary>
        /// Sends both notification requests once; each reply then schedules the next request
        /// itself.
        /// </summary>
        public void ShowPopUpTest()
        {
            ReqGetPkWinnerList();
            ReqGetPkBattleList();
        }

        /// <summary>
        /// Cancels the pending winner-list and battle-list requests, which ends both polls.
        /// </summary>
        public void StopAllNotify()
        {
            CancelInvoke("ReqGetPkWinnerList");
            CancelInvoke("ReqGetPkBattleList");
        }

        static int WINNER_LIST_NOTIFY_UPPER_LIMIT = 5;
        static int FINISH_LIST_NOTIFY_UPPER_LIMIT = 50;
        /// <summary>
        /// False until the first winner list has been saved; that first reply records ids without
        /// pop-ups, so winners that already exist at start are not announced.
        /// </summary>
        bool m_isWinnerNotifySave = false;

        /// <summary>
        /// Sends an empty payload; the reply decides how often to poll again.
        /// </summary>
        public void ReqGetPkWinnerList()
        {
            JSON jsonData = new JSON();
            Send(CMD.GET_PK_WINNER_LIST, jsonData, CmdData.LEVEL.IGNORE_BUT_RETRY, new Ark.ArkClient.ArkCallback(ReqGetPkWinnerListCallback));
        }

        private void ReqGetPkWinnerListCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
            {
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
                return;
            }

            Debug.Log(arkData.serialized, Debug.PrintLevel.all);
            JSON statusJson = arkData.ToJSON("status");
            int iErrorID = statusJson.ToInt("id");
            string strMsg = statusJson.ToString("msg");
            JSON dataJson = arkData.ToJSON("data");

            if (iErrorID != 0 || dataJson == null)
            {
                // 錯誤訊息與state
                Debug.LogError("伺服器回傳異常,跳錯誤返回大廳");                
                return;
            }

            // A positive update_frequency schedules the next request, replacing any pending one;
            // zero or missing stops the poll.
            float fUpdateFrequency = dataJson.ToFloat("update_frequency");
            if (fUpdateFrequency > 0)
            {
                CancelInvoke("ReqGetPkWinnerList");
                Invoke("ReqGetPkWinnerList", fUpdateFrequency);
            }

            List<string> alreayShowList = m_PopUpCtrl.GetAlreadyShowWinnerList();
            List<string> listToSave = new List<string>();

            // Every id in the reply, null ones included, goes into the new saved list; after the
            // first save, ids not in the shown list each raise a winner pop-up.
            JSON[] listJson = dataJson.ToArray<JSON>("winner_list");
            bool bStartSave = false;
            for (int i = 0; i < listJson.Length; i++)
            {
                JSON winnerJson = listJson[i];

                string strID = winnerJson.ToString("battle_id");
                if (m_isWinnerNotifySave)
                {
                    if (strID != null && !alreayShowList.Contains(strID))
                    {
                        bStartSave = true;

                        m_PopUpCtrl.ShowPopUp(HUDManager.HUD_MSG_TYPE.PK_TOUR_WINNER, winnerJson);
                    }
                }
                else
                {
                    bStartSave = true;
                }
                listToSave.Add(strID);
            }
            // Keeps only the last five ids: with eight in the reply, the first three are removed.
            if (listToSave.Count > WINNER_LIST_NOTIFY_UPPER_LIMIT)
            {
                int iRemoveCnt =  listToSave.Count - WINNER_LIST_NOTIFY_UPPER_LIMIT;
                listToSave.RemoveRange(0, iRemoveCnt);
            }
            // The saved list is replaced only when there was something new, or on the first reply.
            if (bStartSave)
            {
                m_PopUpCtrl.SetAlreadyShowWinnerList(listToSave);
                m_isWinnerNotifySave = true;
            }
        }

        /// <summary>
        /// Polls the user's battle list on the interval the server returns, comparing each battle's
        /// status with the status saved last time.
        /// </summary>
        public void ReqGetPkBattleList()
        {
            JSON jsonData = new JSON();
            Send(CMD.GET_USER_PK_BATTLE_LIST, jsonData, CmdData.LEVEL.IGNORE_BUT_RETRY, new Ark.ArkClient.ArkCallback(ReqGetPkBattleListCallback));
        }

        private void ReqGetPkBattleListCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
            {
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
                return;
            }

            Debug.Log(arkData.serialized, Debug.PrintLevel.all);
            JSON statusJson = arkData.ToJSON("status");
            int iErrorID = statusJson.ToInt("id");
            string strMsg = statusJson.ToString("msg");
            JSON dataJson = arkData.ToJSON("data");

            if (iErrorID != 0 || dataJson == null)
            {
                // 錯誤訊息與state
                Debug.LogError("伺服器回傳異常,跳錯誤返回大廳");                
                return;
            }

            float fUpdateFrequency = dataJson.ToFloat("update_frequency");
            if (fUpdateFrequency > 0)
            {
                CancelInvoke("ReqGetPkBattleList");
                Invoke("ReqGetPkBattleList", fUpdateFrequency);
            }

            Dictionary<string, int> alreayShowList = m_PopUpCtrl.GetAlreadyShowFinishList();
            Dictionary<string, int> listToSave = new Dictionary<string, int>();

            JSON[] listJson = dataJson.ToArray<JSON>("user_battle_list");
            bool bStartSave = false;
            bool bShowPopup = false;
            for (int i = 0; i < listJson.Length; i++)
            {
                JSON battleJson = listJson[i];

                string strID = battleJson.ToString("battle_id");
                int iStatus = battleJson.ToInt("status");
                
                // Entries without a battle id are skipped completely.
                if (strID != null)
                {
                    // A known battle whose status changed triggers a save, and if the new status
                    // is FINISH or WIN, at most one finish pop-up is shown per reply.
                    if (alreayShowList.ContainsKey(strID))
                    {
                        int iLastStatus = alreayShowList[strID];
                        if (iLastStatus != iStatus)
                        {
                            bStartSave = true;

                            if (iStatus == (int)BattleTourMainUI.ListState.FINISH || iStatus == (int)BattleTourMainUI.ListState.WIN)
                            {                                
                                if (!bShowPopup)
                                {
                                    m_PopUpCtrl.ShowPopUp(HUDManager.HUD_MSG_TYPE.PK_TOUR_FINISH, new JSON());
                                    bShowPopup = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // An id not seen before triggers a save but no pop-up.
                        bStartSave = true;
                    }

                    // The count is checked before adding, so up to six entries are kept, and only
                    // PLAYING or RETRY battles are saved. A saved PLAYING battle that returns as
                    // FINISH raises the pop-up once; on the next reply it is not in the saved
                    // list, so it is treated as new and shows nothing.
                    if (listToSave.Count <= WINNER_LIST_NOTIFY_UPPER_LIMIT)
                    {
                        // A battle id appearing twice in one reply makes Dictionary.Add throw; the
                        // exception is logged and the first status kept.
                        try
                        {
                            if (iStatus == (int)BattleTourMainUI.ListState.PLAYING || iStatus == (int)BattleTourMainUI.ListState.RETRY)
                            {
                                listToSave.Add(strID, iStatus);
                            }    
                        }
                        catch
                        {
                            Debug.LogError("ArgumentException Dictionary Duplicate Key");
                        }
                        
                    }
                }
            }
            
            if (bStartSave)
            {
                m_PopUpCtrl.SetAlreadyShowFinishList(listToSave);
            }
        }
        #endregion
        
        #region Errcode

        /// <summary>
        /// Only a resumed battle skips the join-round request.
        /// </summary>
        public bool NeedJoinRound()
        {
            if (m_EnterGameState == EnterGameState.RESUME_ROUND)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Turns a server error id into an action. Without a window handler, any non-zero code
        /// disconnects. Known codes show a message, open the update window, open the ticket shop,
        /// end the round on the time alert, or retry a not-ended result. Other codes show the
        /// server message if there is one, and disconnect otherwise. A zero code with a message
        /// shows it; with neither, a disconnect message is shown.
        /// </summary>
        public void HandleErrorStatus(int iCode, string sErrorMsg)
        {
            string strMsg = string.Empty;
            if (iCode != 0)
            {
                
                if (BattleTourWindowHandler.Instance == null)
                {
                    NetworkConnt.Instance.SetDisconnect(ErrorType.GameSeverReturnErr, iCode);
                    return;
                }
                if (iCode == (int)BattleTourDefine.ERR_MSG_CODE.CODE_2_MAX_BATTLE_COUNT)
                {
                    strMsg = MultLang.GetText(Txt.PK_STATUS_CODE_ERR_MAX_BATTLE_COUNT);
                    BattleTourWindowHandler.Instance.ShowErrorMessage(strMsg, PushBtnEventType.NONE);
                }
                else if (iCode == (int)BattleTourDefine.ERR_MSG_CODE.CODE_2_NEED_UPDATE)
                {
                    JSON dataJson = new JSON();
                    dataJson["status"] = BattleTourUpdateMsg.Status.AppUpdate;
                    BattleTourWindowHandler.Instance.OpenMsg("UpdateMsg", dataJson);
                }
                else if (iCode == (int)BattleTourDefine.ERR_MSG_CODE.CODE_2_NO_PK_TICKET_OR_PKTICKET_NOT_ENOUGH)
                {
                    Instance.GetPkProductList();
                }
                else if (iCode == (int)BattleTourDefine.ERR_MSG_CODE.CODE_2_LEFT_TIME_ALERT)
                {
                    // The time alert ends the round only once: if the round is already finished,
                    // only the loading is cancelled.
                    NetworkForDisconnect.cancelLoading();
                    if (!IsFinishRound)
                    {
                        m_bIsSpinReturnFinish = true;
                        ReqNowBattleResult();
                        ShowLoadingCircle(true);
                        if (NewAwardProcessCtrl.Instance != null && NewAwardProcessCtrl.Instance.m_InputController != null)
                        {
                            NewAwardProcessCtrl.Instance.m_InputController.EnableSpinBetButtons(false);
                        }                        
                        SetFinishRound();
                    }                    
                }
                else if (iCode == (int)BattleTourDefine.ERR_MSG_CODE.CODE_2_PK_STATUS_NOTBEGIN_OR_PK_NOT_END)
                {
                    if (gameManager.Status == GameManager.State.BattleTourLobby)
                    {
                        strMsg = MultLang.GetText(Txt.PK_STATUS_CODE_ERR_GAME_STATUS_ERR);
                        if (string.IsNullOrEmpty(strMsg))
                        {
                            strMsg = "您的操作有誤，請再試一次";
                        }
                        BattleTourWindowHandler.Instance.ShowErrorMessageNoBtn(strMsg);
                    }
                    else
                    {
                        Debug.LogError("還沒結束，要再等一下再問，可能有誤差時間");
                        // Retries count from 0 to 19, one per second; when the error arrives again
                        // with the count at 20, the player is sent back to the lobby instead.
                        if (m_iWaitResultErrorCnt >= m_iWaitResultErrorMaxCnt)
                        {
                            strMsg = MultLang.GetText(Txt.PK_STATUS_CODE_ERR_PK_GET_RESULT_STATUS_ERR);
                            if (string.IsNullOrEmpty(strMsg))
                            {
                                strMsg = "系統還在結算...\n回大廳耐心等待";
                            }
                            BattleTourWindowHandler.Instance.ShowErrorMessage(strMsg, PushBtnEventType.BackToPKLobby);
                        }
                        else
                        {
                            // The guard is cleared so the delayed ReqNowBattleResult can send
                            // again.
                            m_bIsReqBattleResult = false;
                            Invoke("ReqNowBattleResult", 1f);
                            m_iWaitResultErrorCnt++;
                        }
                    }
                }
                else if (iCode == (int)BattleTourDefine.ERR_MSG_CODE.CODE_2_STATUS_CODE_ERR_GAME_STATUS_ERR)
                {
                    strMsg = MultLang.GetText(Txt.PK_STATUS_CODE_ERR_GAME_STATUS_ERR);
                    if (string.IsNullOrEmpty(strMsg))
                    {
                        strMsg = "您的操作有誤，請再試一次";
                    }
                    if (gameManager.Status == GameManager.State.BattleTourLobby)
                    {
                        BattleTourWindowHandler.Instance.ShowErrorMessageNoBtn(strMsg);
                    }
                    else
                    {
                        BattleTourWindowHandler.Instance.ShowErrorMessage(strMsg, PushBtnEventType.BackToPKLobby);
                    }
                }
                else if (!string.IsNullOrEmpty(sErrorMsg))
                {
                    strMsg = sErrorMsg;
                    BattleTourWindowHandler.Instance.ShowErrorMessage(strMsg, PushBtnEventType.BackToPKLobby);
                } 
                else
                {
                    // An unknown code without a message is treated as a disconnect carrying that
                    // code.
                    NetworkConnt.Instance.SetDisconnect(ErrorType.GameSeverReturnErr, iCode);
                }
            }
            else if (!string.IsNullOrEmpty(sErrorMsg) && BattleTourWindowHandler.Instance != null)
            {
                strMsg = sErrorMsg;
                BattleTourWindowHandler.Instance.ShowErrorMessage(strMsg, PushBtnEventType.BackToPKLobby);
            }
            else
            {
                // The error code string is set before the disconnect message is shown.
                NetworkConnt.Instance.m_sErrorCode = Convert.ToString(699);
                NetworkForDisconnect.ShowDisconnectMsg();
            }
        }

        /// <summary>
        /// Shows a message with no button action in the lobby and with a back-to-lobby action
        /// elsewhere; without a window handler it uses the given panel through
        /// SystemMessageControl, and with neither it shows the disconnect message.
        /// </summary>
        private void ShowMsg(int iCode, string strMsg, GameObject panel = null)
        {            
            if (BattleTourWindowHandler.Instance != null)
            {
                if (gameManager.Status == GameManager.State.BattleTourLobby)
                {
                    BattleTourWindowHandler.Instance.ShowErrorMessage(strMsg, PushBtnEventType.NONE);
                }
                else
                {
                    BattleTourWindowHandler.Instance.ShowErrorMessage(strMsg, PushBtnEventType.BackToPKLobby);
                }
            }
            else if (panel != null)
            {
                if (gameManager.Status == GameManager.State.BattleTourLobby)
                {
                    SystemMessageControl.SystemMsgShow(panel, SystemMessageControl.MsgKind.StringMsg, strMsg, PushBtnEventType.NONE);
                }
                else
                {
                    SystemMessageControl.SystemMsgShow(panel, SystemMessageControl.MsgKind.StringMsg, strMsg, PushBtnEventType.BackToPKLobby);
                    if (SystemMessageControl.MsgGameObject != null)
                    {
                        // Outside the lobby, the system message is moved to local z -10 after it
                        // is shown.
                        SystemMessageControl.MsgGameObject.transform.localPosition = new Vector3(0, 0, -10);
                    }
                }                
            }
            else
            {
                NetworkForDisconnect.ShowDisconnectMsg();
            }
        }     

        /// <summary>
        /// Returns the localised text for the known error codes, picking the text for the not-ended
        /// code by the game state; any other code gives an empty string.
        /// </summary>
        private string GetMsgContent(int iCode)
        {
            string strMsg = string.Empty;
            if (iCode == (int)BattleTourDefine.ERR_MSG_CODE.CODE_2_MAX_BATTLE_COUNT)
            {
                strMsg = MultLang.GetText(Txt.PK_STATUS_CODE_ERR_MAX_BATTLE_COUNT);
            }
            else if (iCode == (int)BattleTourDefine.ERR_MSG_CODE.CODE_2_LEFT_TIME_ALERT)
            {
                strMsg = MultLang.GetText(Txt.PK_STATUS_CODE_ERR_GAME_STATUS_ERR);
            }
            else if (iCode == (int)BattleTourDefine.ERR_MSG_CODE.CODE_2_PK_STATUS_NOTBEGIN_OR_PK_NOT_END)
            {
                if (gameManager.Status == GameManager.State.BattleTourLobby)
                {
                    strMsg = MultLang.GetText(Txt.PK_STATUS_CODE_ERR_GAME_STATUS_ERR);
                }
                else
                {
                    strMsg = MultLang.GetText(Txt.PK_STATUS_CODE_ERR_PK_GET_RESULT_STATUS_ERR);
                }
            }
            else if (iCode == (int)BattleTourDefine.ERR_MSG_CODE.CODE_2_STATUS_CODE_ERR_GAME_STATUS_ERR)
            {
                strMsg = MultLang.GetText(Txt.PK_STATUS_CODE_ERR_GAME_STATUS_ERR);
            }
            return strMsg;
        }
        #endregion
    }
}
