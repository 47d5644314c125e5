/*
 * Runs a bonus round of a five-reel slot game as a delayed state machine that is driven by server
 * replies. EnterFeverGame either parses recovery data or asks the server for the first level, then
 * polls until the round data and the fever wheel are both ready. Each spin sends a next-level
 * request, polls for the reply, stops the reels on the board the server sent, and then steps
 * through the sword display, the winning lines, any re-trigger and the next spin until the lives
 * run out. Replies are key/value lists that fill shared fields, which later states read. The round
 * ends with a share-award panel, and END then unsubscribes the events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Reads the inherited m_WheelControl and m_AwardControl for reel and award display, and overrides
/// the base hooks for entering the round, finishing the coupon share and reporting the end.
/// </summary>
public class GladitorFeverMain : FeverGameBase
{
    //符號盤面長度
    private const int WHEEL_MAX_COUNT = 30;

    // 伺服器發到 JS的字串
    public GladitorResolveServerData m_ResolveServerData;

    /// <summary>
    /// Values of the "key" field in each server data entry; each resolver switches on these and
    /// skips any key it has no case for.
    /// </summary>
    private enum FeverDataKey
    {
        None = -1,
        FEVER_LIFE = 0,      
        FEVER_SPIN_TIME = 1,                       //20140229加入
        TOTAL_WIN = 2,                            
        SET_MAP = 3,
        SET_CHANGE_MAP = 4,
        BIN_GOLINE = 5,        
        RE_SET_CHANGE_MAP = 6,
        RE_BET_VALUE = 7,
        RE_BETLINE = 8,
        FAKE_WHEEL = 9,
        IS_FEVER_AGAIN = 10,
        FEVER_WHEEL = 11
    } ;
    /// <summary>
    /// Values of the "fever_id" field that ResolveServerDataByKind dispatches on; any other id,
    /// NONE included, is ignored.
    /// </summary>
    private enum FeverDataKind
    {
        NONE = -1,
        LEVEL = 2,
        RECOVER = 3,
        RESULT = 4,
        INIT = 5
    } ;

    /// <summary>
    /// Steps of the round, each entered through ChangeGameState after a delay; the switch in
    /// ChangeGameState() decides what each step does and which one follows.
    /// </summary>
    public enum GameState
    {
        NONE,
        ENTER,
        INIT,
        RECOVERY,
        READTTOSPIN,
        SPIN,
        STOP,
        PLAYALARM,
        SHOWFEVER,
        SHOWBIGSWORD,
        SHOWSTARTBTN,
        WAITSTARTBTNPRESS,
        SHOWLINE,
        STOPSHOWLINE,
        RESULT,
        READYTOEND,
        END
    } ;

    GameState m_GameState;

    /// <summary>
    /// Target of the most recent ChangeGameState call; a pending delay coroutine reads it only when
    /// its wait ends, so a later call retargets an earlier one that is still waiting.
    /// </summary>
    GameState m_NextGameStage;

    /// <summary>
    /// Set true by ResolveLevelData and ResolveResultData once a reply is parsed, cleared by
    /// ReceiveFeverNextLevelDelegate before parsing, and consumed by CheckNextLevelAPIIsGet.
    /// </summary>
    bool m_isNextLevelAPIGet;

    /// <summary>
    /// Set by the init and recover resolvers; together with m_isFeverWheelSetOK it releases
    /// CheckEnterAPI.
    /// </summary>
    bool m_isEnterFeverAPIGet;

    /// <summary>
    /// Chooses RECOVERY over READTTOSPIN in CheckEnterAPI; in RECOVERY it also triggers restoring
    /// the stored total win on screen.
    /// </summary>
    bool m_isRecovery;

    bool m_isEnding;

    /// <summary>
    /// Set only by ResolveResultData; when a spin shows no lines, SHOWBIGSWORD uses it to go
    /// straight to RESULT.
    /// </summary>
    bool m_isFeverEND;

    /// <summary>
    /// Set when a reply carries IS_FEVER_AGAIN with value 1; SHOWFEVER plays the re-trigger once
    /// and clears it.
    /// </summary>
    bool m_isFeverAgain;

    public AudioManager m_AudioManager;

    int m_iTotalSpinTime;                               //20140229加入

    bool m_isSpinStart;

    /// <summary>
    /// Running total win taken from TOTAL_WIN; SetWinNum turns it into the amount won since the
    /// last update.
    /// </summary>
    double m_iWinNumber;

    float m_fBetValue;

    int m_iBetLine;

    /// <summary>
    /// Flat board of five-entry blocks, one block per reel, from SET_MAP or RE_SET_CHANGE_MAP;
    /// StopWheel stops the reels on it and STOPSHOWLINE clears it.
    /// </summary>
    int[] m_iWheelMapAry;

    /// <summary>
    /// Board checked by ResolveChangeMap for the big sword pattern; needs at least 24 entries.
    /// </summary>
    int[] m_iWheelChangeMap;

    int[] m_ShowLineIDArray;

    int[,] m_ShowBingoArray;

    public int FeverSymbolID = 2;

    /// <summary>
    /// Five reel strips of WHEEL_MAX_COUNT symbols as received; ResolveFeverWheel copies it, so it
    /// must be filled first.
    /// </summary>
    short[][] m_iFakeWheelAry;

    /// <summary>
    /// Copy of the fake wheel with the reels named by FEVER_WHEEL overwritten; this is what
    /// SetFakeWheel shows.
    /// </summary>
    short[][] m_iFeverWheelAry;

    public MainGameHostPlus m_MainGameHostPlus;

    /// <summary>
    /// Stays -1 until the server sends FEVER_LIFE; SpinWheel refuses to spin at zero or below, and
    /// STOPSHOWLINE spins again only while it is above zero.
    /// </summary>
    int m_iSpinLife = -1;

    bool m_isFeverWheelSetOK = false;

    bool m_isLocalMode;

    /// <summary>
    /// One flag per reel, rebuilt by ResolveChangeMap on each reply and read by ShowSword and by
    /// the reel stop sound.
    /// </summary>
    bool[] m_isBigSwordMap = new bool[5];

    /// <summary>
    /// Key 0 holds the winning line IDs and key 1 the hit matrix, as SHOWLINE reads them; null
    /// means the spin has no lines.
    /// </summary>
    Dictionary<int, object> m_BingoLin = new Dictionary<int, object>();

    public SymbolAnimCover[] m_SymbolAnimCover = new SymbolAnimCover[5];

    /// <summary>
    /// Board indices of up to three fever symbols, filled by GetFeverIsWhere and animated in
    /// SHOWFEVER.
    /// </summary>
    int[] m_iFeverSymbolAry = new int[3];

    public GameObject m_ObjResult;

    // Result 腳本
    public ResultMsg m_ResultMsg;

    public GameObject m_ObjBlackScreen;

    public GladitorSwordControl m_SwordControl;

    public GladitorFeverSymbol m_FerverSymbol;

    private bool m_bIsClientCheckFever = true;          // Client 有無集滿條件，得由 Client 主動進入 Fever,部分關卡沒有集成條件，由 Server 觸發集成訊號

    public override bool IsClientCheckFever
    {
        get
        {
            return m_bIsClientCheckFever;
        }
    }

    /// <summary>
    /// Coroutines and invokes are stopped by the same string names that started them, so a renamed
    /// method must be renamed here too; the three handlers removed match those EnterFeverGame adds.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();

        // Event
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
        MainGameAudioManager.PlayNormalStopSoundEvent -= ReceiveCheckAppearWheelSoundDelegate;
        EffectManager.FinishPlayEffectEvent -= onFinishShareCoupon;
        CancelInvoke("CheckAllWheelStop");
        CancelInvoke("CheckEnterAPI");
        CancelInvoke("CheckNextLevelAPIIsGet");
    }

    /// <summary>
    /// Every state change goes through here, even with zero delay, so the new state always runs
    /// from a coroutine and never inside the caller's stack.
    /// </summary>
    private void ChangeGameState(GameState _state, float _fDelayTime)
    {
        m_NextGameStage = _state;
        StartCoroutine("ChangeGameStateDelay", _fDelayTime);
    }

    /// <summary>
    /// Applies m_NextGameStage only after the wait, then runs the state's action; with a delay of
    /// 0, WaitForSeconds still defers the step to a later frame.
    /// </summary>
    IEnumerator ChangeGameStateDelay(float _fDelayTime)
    {
        yield return new WaitForSeconds(_fDelayTime);
        m_GameState = m_NextGameStage;
        ChangeGameState();
    }

    Timer m_stateTimer = new Timer();

    private void ChangeGameState()
    {
        Debug.Log("ChangeGameState :::::::::: " + m_GameState);

        switch (m_GameState)
        {
            // Clears the ending flag so IsEnding reports false while the round is running.
            case GameState.ENTER:
                m_isEnding = false;
                break;
            case GameState.INIT:
                // Local mode gives five lives without the server; otherwise the lives come from
                // FEVER_LIFE.
                if (m_isLocalMode)
                {
                    m_iSpinLife = 5;
                }
                else
                {
                    //資料讀取選結束了
                }
                break;
            case GameState.RECOVERY:
                if (GameData.Instance.IsTournament)
                {
                    OpenTourSubWinObj(true);
                }
                else
                {
                    OpenTourSubWinObj(false);
                }
                // The total win from the recover data is pushed to the display before spinning
                // resumes, without animation.
                if (m_isRecovery)
                {
                    SetWinNum(m_iWinNumber, false);
                    m_AwardControl.UpdateWinNumbers(false, false);
                }
                ChangeGameState(GameState.READTTOSPIN, 0.0f);
                break;
            case GameState.READTTOSPIN:
                if (GameData.Instance.IsTournament)
                {
                    OpenTourSubWinObj(true);
                }
                else
                {
                    OpenTourSubWinObj(false);
                }
                //======================設定假盤======================
                SetFakeWheel(m_iFeverWheelAry);
                //====================================================
                m_MainGameHostPlus.showFreeGameBar(true, m_iSpinLife, m_iTotalSpinTime);
                // The one-second delay lets the fever wheel and the free-game bar show before the
                // first spin.
                ChangeGameState(GameState.SPIN, 1.0f);
                break;
            case GameState.SPIN:
                {
                    // Clearing m_isFeverWheelSetOK here lets the next FEVER_WHEEL in the reply set
                    // it again; local mode does not spin at all.
                    if (m_isLocalMode)
                    {
                    }
                    else
                    {
                        m_isSpinStart = true;
                        m_isFeverWheelSetOK = false;
                        m_SwordControl.MoveOut();
                        SpinWheel();
                    }
                }
                break;
            case GameState.STOP:
                StopWheel();
                break;
            case GameState.PLAYALARM:
                // With a re-trigger, the wait before SHOWBIGSWORD is whatever PlayAlarm returns,
                // so the alarm finishes before the swords appear.
                if (m_isFeverAgain)
                {
                    ChangeGameState(GameState.SHOWBIGSWORD,PlayAlarm(true));
                }
                else
                {
                    ChangeGameState(GameState.SHOWBIGSWORD, 0.0f);
                }
                break;
            case GameState.SHOWFEVER:
                // Animates the three stored fever cells with one sound each, then waits 2.5
                // seconds for the start button; without a re-trigger it goes to STOPSHOWLINE.
                if(m_isFeverAgain)
                {
                    for(int j = 0 ; j < 3 ; j++)
                    {
                        m_FerverSymbol.FeverSymbol(m_iFeverSymbolAry[j]);
                        m_AudioManager.PlaySound(2);
                    }
                    m_isFeverAgain = false;
                    ChangeGameState(GameState.SHOWSTARTBTN, 2.5f);
                }
                else
                {
                    ChangeGameState(GameState.STOPSHOWLINE, 0.8f);
                }
                break;
            case GameState.SHOWBIGSWORD:
                // With no bingo lines, the round goes to RESULT after the last spin or to
                // SHOWFEVER otherwise; with lines, the swords play for two seconds before
                // SHOWLINE.
                if (m_BingoLin == null)
                {
                    if (m_isFeverEND == true)
                    {
                        ChangeGameState(GameState.RESULT, 1);
                    }
                    else
                    {
                        ChangeGameState(GameState.SHOWFEVER, 0.5f);
                    }
                }
                else
                {
                    m_SwordControl.ShowSword(m_isBigSwordMap);
                    m_AudioManager.PlaySound(4);
                    ChangeGameState(GameState.SHOWLINE, 2.0f);
                }

                break;
            case GameState.SHOWSTARTBTN:
                // The timer is reset here so that WAITSTARTBTNPRESS measures the wait from the
                // moment the button appears.
                ShowStartSpGameBtn(true);
                ChangeGameState(GameState.WAITSTARTBTNPRESS, 0.0f);
                m_stateTimer.Reset();
                break;
            case GameState.WAITSTARTBTNPRESS:
                // Re-schedules itself with zero delay, so the check repeats on later frames until
                // the start is forced or the timer passes StartSpGameWaitTimeMax.
                if (GetIsForceStartSpGame() || m_stateTimer.IsAbove(StartSpGameWaitTimeMax, true))
                {
                    ChangeGameState(GameState.STOPSHOWLINE, 0.0f);
                    ShowStartSpGameBtn(false);
                }
                else
                {
                    ChangeGameState(GameState.WAITSTARTBTNPRESS, 0.0f);
                }
                break;
            case GameState.SHOWLINE:
                {
                    // Both casts use 'as', so a missing or mistyped entry gives null here and
                    // fails on first use below.
                    m_ShowLineIDArray = m_BingoLin[0] as int[];
                    m_ShowBingoArray = m_BingoLin[1] as int[,];

                    //----------------------------

                    int j = 0;
                    int k = 0;
                    int l = 0;
                    int[,] m = new int[40, 5];

                    // Builds a 40-by-5 matrix with the hit cells of each winning line and -1
                    // elsewhere; for example, IDs {3, 7} copy rows 3 and 7 and fill all other rows
                    // with -1. The IDs must be in ascending order, because the loop only ever
                    // compares with the next unused ID.
                    for (j = 0; j < 40; j++)
                    {
                        if (l < m_ShowLineIDArray.Length && m_ShowLineIDArray[l] == j)
                        {
                            for (k = 0; k < 5; k++)
                            {
                                m[j, k] = m_ShowBingoArray[j, k];
                            }
                            l++;
                        }
                        else
                        {
                            for (k = 0; k < 5; k++)
                            {
                                m[j, k] = -1;
                            }
                        }
                    }

                    //----------------------------

                    int iCount = m_ShowLineIDArray.Length;
                    // Marks the per-frame match flags for each winning line before
                    // SetBingoLineArray assigns the line IDs again.
                    GetLineShowArray(iCount, m);

                    //判斷連線支數  或是全部  並回傳連線的震單和金額
                    SetBingoLineArray(m_ShowLineIDArray, m_ShowBingoArray);
                    SetWinNum(m_iWinNumber, true);
                    //顯示飾品和加錢
                    ShowBingoAndWinNum(m_iWinNumber);
                    // When this is true, nothing is scheduled here, and the flow continues through
                    // FinishShareCoupon, which moves to SHOWFEVER.
                    if (CheckIsNormalWinAbove() == false)
                    {
                        ChangeGameState(GameState.SHOWFEVER, 2.0f);
                    }
                }
                break;
            case GameState.STOPSHOWLINE:
                // After a spin, the round spins again while lives remain and shows the result
                // otherwise; the fever wheel is redrawn in both cases.
                StopShowBingo();
                m_iWheelMapAry = null;
                m_iWheelChangeMap = null;

                if (m_iSpinLife > 0)
                {
                    ChangeGameState(GameState.SPIN, 0.0f);
                }
                else
                {
                    ChangeGameState(GameState.RESULT,1.0f);
                }

                SetFakeWheel(m_iFeverWheelAry);
                break;
            case GameState.RESULT:
                // Stops the background music before opening the share panel; ClickMsgButton leads
                // on to END.
                m_MainGameHostPlus.m_AudioController.StopFeverGameBGMusic();
                ShowResult();
                break;
            case GameState.END:
                m_MainGameHostPlus.m_AudioController.StopFeverGameBGMusic();
                EndFever();
                break;
        }
    }

    /// <summary>
    /// Resumes the round at SHOWFEVER after the big-win coupon flow that SHOWLINE left waiting.
    /// </summary>
    public override void FinishShareCoupon()
    {
        base.FinishShareCoupon();
        ChangeGameState(GameState.SHOWFEVER, 0.0f);
    }

    /// <summary>
    /// Clears the pollers, the base-game symbol animations and the award arrays left from the
    /// normal game before starting, so that a stale poll cannot advance the new round.
    /// </summary>
    public override void EnterFeverGame(IDictionary dataDic)
    {
        CancelInvoke("CheckAllWheelStop");
        CancelInvoke("CheckEnterAPI");
        CancelInvoke("CheckNextLevelAPIIsGet");

        // BaseGame
        for (int i = 0; i < 5; i++)
        {
            m_WheelControl.m_SymbolAnimAry[i].ResetSymbolInfo();
        }
        m_AwardControl.AwardLineSymbolAry = null;
        m_AwardControl.AwardLineIDAry = null;

        // FeverGame
        m_isFeverEND = false;
        m_isEnding = false;
        m_isFeverWheelSetOK = false;
        ChangeGameState(GameState.ENTER, 0.0f);

        // Each call adds the handlers again, so every entry must be paired with EndFever or
        // OnDestroy, or replies would be handled twice.
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += ReceiveFeverNextLevelDelegate;
        MainGameAudioManager.PlayNormalStopSoundEvent += ReceiveCheckAppearWheelSoundDelegate;
        EffectManager.FinishPlayEffectEvent += onFinishShareCoupon;

        Debug.Log("||F_E_V_E_R  T_I_M_E||");

        // Recovery data is parsed directly; when fever_map is missing or empty, the method returns
        // before the CheckEnterAPI poll starts, and the round stays in ENTER.
        if (dataDic != null && dataDic.Count > 0)
        {
            IList levelData = (IList)dataDic["fever_map"];
            if ((levelData == null) || (levelData.Count <= 0))
            {
                Debug.LogError(" ===== No define recovery data can use!!!! ");
                return;
            }
            ResolveRecoverData(levelData);
        }
        else
        {
            SetFakeWheel(m_iFeverWheelAry);
            Debug.Log("FeverSendNextLevel(-1);  FeverSendNextLevel(-1);  FeverSendNextLevel(-1);  FeverSendNextLevel(-1);  FeverSendNextLevel(-1);  ");
            // With no recovery data, the server is asked for the round data with -1, and the reply
            // arrives through ReceiveFeverNextLevelDelegate.
            FeverSendNextLevel(-1);
        }

        // Polls every 0.1 seconds until the data and the fever wheel are both ready.
        InvokeRepeating("CheckEnterAPI", 0.0f, 0.1f);
    }
    /// <summary>
    /// The FEVER_WHEEL entry is needed as well as the data, since only ResolveFeverWheel sets
    /// m_isFeverWheelSetOK; without it, this poll never ends.
    /// </summary>
    private void CheckEnterAPI()
    {
        if (!m_isEnterFeverAPIGet || !m_isFeverWheelSetOK)
        {
            return;
        }
        CancelInvoke("CheckEnterAPI");

        if (m_isRecovery)
        {
            ChangeGameState(GameState.RECOVERY, 0.0f);
            SetFakeWheel(m_iFeverWheelAry);
        }
        else
        {
            ChangeGameState(GameState.READTTOSPIN, 0.0f);
            SetFakeWheel(m_iFeverWheelAry);
        }
    }

    /// <summary>
    /// Turns true only in EndFever and back to false at ENTER, which tells the caller that the
    /// round has closed.
    /// </summary>
    public override bool IsEnding
    {
        get
        {
            return m_isEnding;
        }
    }

    private void ClearAll()
    {
    }

    /// <summary>
    /// Resets the win, the swords, the bar and the tournament sub-win, then removes the event
    /// handlers so that replies arriving after the round are ignored.
    /// </summary>
    private void EndFever()
    {
        Debug.Log("========================EndFever||EndFever||EndFever||EndFever============================");
        if (GameData.Instance.IsTournament)
        {
            SetTourSubWinScoreToZero();
            OpenTourSubWinObj(false);
        }
        m_iWinNumber = 0;
        m_SwordControl.CloseAllSword();
        m_MainGameHostPlus.showFreeGameBar(false, 0, -1);
        m_isEnding = true;
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
        MainGameAudioManager.PlayNormalStopSoundEvent -= ReceiveCheckAppearWheelSoundDelegate;
        EffectManager.FinishPlayEffectEvent -= onFinishShareCoupon;
    }

    /// <summary>
    /// Sends the next-level request with 1 while the reels spin, then polls until the reply has
    /// been parsed.
    /// </summary>
    private void SpinWheel()
    {
        Debug.Log("=====Spin Wheel====");
        Debug.Log("m_iSpinLife :: " + m_iSpinLife + " ||||" + "  m_isSpinStart :: " + m_isSpinStart + "  ||||" + "  m_isNextLevelAPIGet :: " + m_isNextLevelAPIGet);

        // Refuses to spin without lives, or when a reply has already arrived outside an active
        // spin; from the SPIN state m_isSpinStart is true, so only the lives count applies there.
        if (m_iSpinLife <= 0 || (m_isSpinStart == false && m_isNextLevelAPIGet == true))
        {
            return;
        }
        else
        {
            m_WheelControl.SpinAll(WheelController.SpinSpeed.Fast, Wheel.RotateDirection.Down);
            FeverSendNextLevel(1);
            m_MainGameHostPlus.showFreeGameBar(true, m_iSpinLife, m_iTotalSpinTime);
            InvokeRepeating("CheckNextLevelAPIIsGet", 0.1f, 0.1f);
        }
    }

    /// <summary>
    /// Stops the reels on the board from the latest reply, then polls every 0.1 seconds, starting
    /// after 0.3 seconds, until every reel has stopped.
    /// </summary>
    private void StopWheel()
    {
        Debug.Log(":[:[:[:[:[Stop Wheel]:]:]:]:]:");
        Debug.Log("m_isFeverEND  ||  m_isFeverEND  :::::::::    " + m_isFeverEND);
        m_WheelControl.StopAll(m_iWheelMapAry, WheelController.StopMode.Faster);
        InvokeRepeating("CheckAllWheelStop", 0.3f, 0.1f);
    }

    /// <summary>
    /// The panel shows the total win, and its button calls ClickMsgButton.
    /// </summary>
    private void ShowResult()
    {
        NewAwardProcessData.ShareAwardArgs shareArgs = new NewAwardProcessData.ShareAwardArgs();
        shareArgs.dWinNum = m_iWinNumber;
        shareArgs.callback = ClickMsgButton;
        MainGameAgent.Instance.getMainGameHostInstance().OpenShareAwardPanel(shareArgs);
    }

    /// <summary>
    /// Moves to PLAYALARM 0.2 seconds after the last reel stops, and stops its own repeating call.
    /// </summary>
    private void CheckAllWheelStop()
    {
        if (!m_WheelControl.IsAllStop())
        {
            return;
        }
        Debug.Log("END  CheckAllWheelStop  REPEATING. m_isFeverEND ==  " + m_isFeverEND);
        ChangeGameState(GameState.PLAYALARM, 0.2f);
        CancelInvoke("CheckAllWheelStop");
    }

    /// <summary>
    /// Polled during a spin until the reply has been parsed, then schedules STOP half a second
    /// later.
    /// </summary>
    private void CheckNextLevelAPIIsGet()
    {
        Debug.Log("CheckNextLevelAPIIsGet   CheckNextLevelAPIIsGet   CheckNextLevelAPIIsGet   CheckNextLevelAPIIsGet");
        Debug.Log("m_isNextLevelAPIGet    ------   " + m_isNextLevelAPIGet);

        if (!m_isNextLevelAPIGet)
        {
            return;
        }
        // Consuming the flag makes the next spin wait for a fresh reply instead of reusing this
        // one.
        m_isNextLevelAPIGet = false;
        CancelInvoke("CheckNextLevelAPIIsGet");
        Debug.Log("\\\\DO GAMESTATE STOP////");
        ChangeGameState(GameState.STOP, 0.5f);
    }

    /// <summary>
    /// Turns the flat board into a 5-by-5 grid and asks GameData for the symbol of each winning
    /// line, which the award display uses.
    /// </summary>
    private void SetBingoLineArray(int[] nShowLineAry, int[,] nCheckAry)
    {
        Debug.Log("\\\\\\\\\\\\\\\\\\Show Line/////////////////////");
        m_AwardControl.AwardLineIDAry = nShowLineAry;

        int[,] realAry = new int[5, 5];
        // Entry i goes to realAry[i % 5, i / 5]; for example, i = 7 lands at [2, 1]. The board
        // must have at most 25 entries.
        for (int i = 0; i < m_iWheelMapAry.Length; i++)
        {
            int j = i / 5;
            int k = i % 5;
            realAry[k, j] = m_iWheelMapAry[i];
        }

        //20140318
        m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID(
                nShowLineAry,       //ref int[] nShowLineAry, 
                realAry,            //ref int[,] nMapAry,
                nCheckAry,          //ref int[,] nHitSymbolAry, 
                null,               //ref bool[] isHitWild, 
                null,               //ref int[]maxCounts, 
                5);                 //int maxCol)
    }

    private void StopShowBingo()
    {
        // Writes the final total once more before the line display stops, so the shown win matches
        // m_iWinNumber.
        SetWinNum(m_iWinNumber, true);
        m_AwardControl.StopAwardDisplaySequence();
        m_MainGameHostPlus.EffectController.activeGarbageWin(false);
    }

    /// <summary>
    /// Outside tournaments, ThisWinNum becomes the rise since the last call; for example, WinNum
    /// 120 and dMoney 200 give ThisWinNum 80 and WinNum 200. In tournaments only the sub-win score
    /// is set.
    /// </summary>
    private void SetWinNum(double dMoney, bool _isAnimation)
    {
        if (GameData.Instance.IsTournament)
        {
            SetTourSubWinScore(dMoney);
        }
        else
        {
            GameData.Instance.ThisWinNum = dMoney - GameData.Instance.WinNum;
            GameData.Instance.WinNum = dMoney;
        }
        SetWinType(GameData.Instance.ThisWinNum);
    }

    private void ShowBingoAndWinNum(double dWinNum)
    {
        // A negative total skips the win effect.
        if (dWinNum < 0)
        {
            return;
        }
        StartCoroutine(SendShowWinEffectEvent(true, false, false));
    }

    private void SetFakeWheel(short[][] _wheelData)
    {
        Debug.Log("*******************SetFakeWheel*******************");
        m_MainGameHostPlus.SetFakeWheel(_wheelData);
    }

    /// <summary>
    /// Music stops half a second later in StopMusic, while END runs at once and closes the round.
    /// </summary>
    public void ClickMsgButton()
    {
        StartCoroutine("StopMusic");
        m_ObjBlackScreen.SetActive(false);
        m_ObjResult.SetActive(false);
        ChangeGameState(GameState.END, 0.0f);
    }

    IEnumerator StopMusic()
    {
        yield return new WaitForSeconds(0.5f);
        m_AudioManager.StopMusic();
        // Clearing the clip keeps the stopped source from replaying this round's music.
        m_AudioManager.GetComponent<AudioSource>().clip = null;
        m_MainGameHostPlus.m_AudioController.StopFeverGameBGMusic();
    }

    /// <summary>
    /// 取得符號出現在那個格子上
    /// </summary>
    private void GetFeverIsWhere()
    {
        int j = 0;

        // Counts only cells holding 2 that are neither the first nor the last of their five-entry
        // block; for example, i = 7 is checked and i = 9 is skipped. Only the first three hits are
        // stored, and when there are fewer, the remaining slots keep their earlier indices.
        for (int i = 0; i < m_iWheelMapAry.Length; i++)
        {
            if (m_iWheelMapAry[i] == 2 &&
                i != 0 && i != 5 && i != 10 && i != 15 && i != 20 &&
                i != 4 && i != 9 && i != 14 && i != 19 && i != 24)
            {
                if (j < 3)
                {
                    m_iFeverSymbolAry[j] = i;
                }

                j++;
            }
        }
    }

    /// <summary>
    /// The reel index must be 0 to 4, since it indexes m_isBigSwordMap directly.
    /// </summary>
    private void PlayBigSwordStopSound(int _iWheelStopNum)
    {
        //假如是大刀圖案播放 Sword_coming 音效
        if (m_isBigSwordMap[_iWheelStopNum])
        {
            m_AudioManager.PlaySound(1);
        }
        //非大刀圖案則播放 Sword_down 音效
        else
        {
            m_AudioManager.PlaySound(3);
        }
    }

    /// <summary>
    /// Fires once per reel stop and picks the sound from that reel's big sword flag.
    /// </summary>
    private void ReceiveCheckAppearWheelSoundDelegate(object sender, System.EventArgs e)
    {
        MainGameAudioManager.NumberArgs thisE = e as MainGameAudioManager.NumberArgs;

        int _iWheelNum = thisE.m_iNumber;

        PlayBigSwordStopSound(_iWheelNum);
    }

    private void SetLevelData(IList lData)
    {
        foreach (IDictionary transferInfoData in lData)
        {
            int iKey = Convert.ToInt32(transferInfoData["key"]);
        }
    }

    private void ReceiveFeverNextLevelDelegate(object sender, System.EventArgs e)
    {
        // Cleared before parsing, so a poll running alongside cannot act on a half-parsed reply;
        // the level and result resolvers set it again at their end.
        m_isNextLevelAPIGet = false;

        NetworkConnt.ReceiveFeverNextLevelArgs thisE = e as NetworkConnt.ReceiveFeverNextLevelArgs;

        IList lData = (IList)thisE.m_FeverData["fever_map"];

        if (lData != null)
        {
            // fever_id picks the resolver; when fever_map is null, the whole reply is ignored.
            int _iKind = Convert.ToInt16(thisE.m_FeverData["fever_id"]);

            ResolveServerDataByKind(_iKind, lData);
        }
    }

    private void ResolveServerDataByKind(int _iKind, IList _lData)
    {
        switch ((FeverDataKind)_iKind)
        {
            case FeverDataKind.INIT:
                Debug.Log("\\\\SEVER_SEND_INIT_DATA////");
                ResolveInitData(_lData);
                break;
            case FeverDataKind.LEVEL:
                Debug.Log("\\\\SEVER_SEND_NEXTLEVEL_DATA////");
                ResolveLevelData(_lData);
                break;
            case FeverDataKind.RECOVER:
                Debug.Log("\\\\SEVER_SEND_RECOVER_DATA////");
                ResolveRecoverData(_lData);
                break;
            case FeverDataKind.RESULT:
                Debug.Log("\\\\SEVER_SEND_RESULT_DATA////");
                ResolveResultData(_lData);
                break;
        }
    }

    /// <summary>
    /// Entries are applied in list order, and FAKE_WHEEL must come before FEVER_WHEEL because
    /// ResolveFeverWheel copies the fake wheel.
    /// </summary>
    private void ResolveInitData(IList _lData)
    {
        Debug.Log(":::::::::::::::::::::");
        foreach (IDictionary transferInfoData in _lData)
        {
            int iKey = Convert.ToInt32(transferInfoData["key"]);

            switch ((FeverDataKey)iKey)
            {
                case FeverDataKey.FEVER_LIFE:                            //20140224調整
                    m_iSpinLife = Convert.ToInt32(transferInfoData["value"]);
                    Debug.Log("m_iSpinLife ======= " + m_iSpinLife);
                    break;
                case FeverDataKey.FEVER_SPIN_TIME:                         //20140229加入
                    m_iTotalSpinTime = Convert.ToInt32(transferInfoData["value"]);
                    break;
                case FeverDataKey.FAKE_WHEEL:
                    m_iFakeWheelAry = new short[5][];
                    m_iFakeWheelAry[0] = new short[WHEEL_MAX_COUNT];
                    m_iFakeWheelAry[1] = new short[WHEEL_MAX_COUNT];
                    m_iFakeWheelAry[2] = new short[WHEEL_MAX_COUNT];
                    m_iFakeWheelAry[3] = new short[WHEEL_MAX_COUNT];
                    m_iFakeWheelAry[4] = new short[WHEEL_MAX_COUNT];
                    m_iFakeWheelAry = ResolveFakeWheel((IList)transferInfoData["value"]);
                    break;
                case FeverDataKey.FEVER_WHEEL:
                    //------------------20140221------------------
                    Debug.Log("Fever WHeel ======= ");
                    ResolveFeverWheel((IList)transferInfoData["value"]);
                    break;
            }
        }
        Debug.Log("::::::::::::::::::::::::::::::::::  " + m_iSpinLife);
        // Marks a fresh start, so CheckEnterAPI goes to READTTOSPIN instead of RECOVERY.
        m_isRecovery = false;
        m_isEnterFeverAPIGet = true;
    }

    /// <summary>
    /// Fills the spin's board, change map, lines, lives and total win; SET_MAP must come before
    /// IS_FEVER_AGAIN in the list, since GetFeverIsWhere scans m_iWheelMapAry.
    /// </summary>
    private void ResolveLevelData(IList _lData)
    {
        foreach (IDictionary transferInfoData in _lData)
        {
            int iKey = Convert.ToInt32(transferInfoData["key"]);

            switch ((FeverDataKey)iKey)
            {
                case FeverDataKey.FEVER_LIFE:                             //20140224調整
                    m_iSpinLife = Convert.ToInt32(transferInfoData["value"]);
                    break;
                case FeverDataKey.FEVER_SPIN_TIME:                          //20140229加入
                    m_iTotalSpinTime = Convert.ToInt32(transferInfoData["value"]);
                    break;
                case FeverDataKey.TOTAL_WIN:
                    m_iWinNumber = Convert.ToDouble(transferInfoData["value"]);
                    break;
                case FeverDataKey.SET_MAP:
                    m_iWheelMapAry = null;
                    m_iWheelMapAry = FeverData.Instance.GetWheelDataToArray((IList)transferInfoData["value"]);
                    break;
                case FeverDataKey.SET_CHANGE_MAP:
                    m_iWheelChangeMap = null;
                    m_iWheelChangeMap = FeverData.Instance.GetWheelDataToArray((IList)transferInfoData["value"]);
                    break;
                case FeverDataKey.BIN_GOLINE:
                    m_BingoLin = null;
                    m_BingoLin = new Dictionary<int, object>();
                    m_BingoLin = FeverData.Instance.GetBingoLineArray((IList)transferInfoData["value"]);
                    break;
                case FeverDataKey.IS_FEVER_AGAIN:

                    if (Convert.ToInt32(transferInfoData["value"]) == 1)
                    {
                        GetFeverIsWhere();

                        m_isFeverAgain = true;
                    }

                    break;
                case FeverDataKey.FEVER_WHEEL:
                    //------------------20140221------------------
                    ResolveFeverWheel((IList)transferInfoData["value"]);
                    break;
            }
        }
        // The big sword flags are rebuilt from the change map, so every level reply needs
        // SET_CHANGE_MAP; the flag set last releases CheckNextLevelAPIIsGet.
        ResolveChangeMap(m_iWheelChangeMap);
        m_isNextLevelAPIGet = true;
    }

    /// <summary>
    /// Restores an interrupted round: the board is drawn at once through ChangeWheelSymbol, and the
    /// lives, total win and wheels are stored for the RECOVERY state.
    /// </summary>
    private void ResolveRecoverData(IList _lData)
    {
        foreach (IDictionary transferInfoData in _lData)
        {
            int iKey = Convert.ToInt32(transferInfoData["key"]);

            switch ((FeverDataKey)iKey)
            {
                case FeverDataKey.FEVER_LIFE:                               //20140224調整
                    m_iSpinLife = Convert.ToInt32(transferInfoData["value"]);
                    break;
                case FeverDataKey.FEVER_SPIN_TIME:                          //20140229加入
                    m_iTotalSpinTime = Convert.ToInt32(transferInfoData["value"]);
                    break;
                case FeverDataKey.TOTAL_WIN:
                    m_iWinNumber = Convert.ToDouble(transferInfoData["value"]);
                    break;
                case FeverDataKey.RE_SET_CHANGE_MAP:
                    m_iWheelMapAry = FeverData.Instance.GetWheelDataToArray((IList)transferInfoData["value"]);
                    m_WheelControl.ChangeWheelSymbol(m_iWheelMapAry, 5, 5);
                    break;
                case FeverDataKey.RE_BET_VALUE:
                    m_fBetValue = Convert.ToInt32(transferInfoData["value"]);
                    break;
                case FeverDataKey.RE_BETLINE:
                    m_iBetLine = Convert.ToInt32(transferInfoData["value"]);
                    break;
                case FeverDataKey.FAKE_WHEEL:
                    m_iFakeWheelAry = new short[5][];
                    m_iFakeWheelAry[0] = new short[WHEEL_MAX_COUNT];
                    m_iFakeWheelAry[1] = new short[WHEEL_MAX_COUNT];
                    m_iFakeWheelAry[2] = new short[WHEEL_MAX_COUNT];
                    m_iFakeWheelAry[3] = new short[WHEEL_MAX_COUNT];
                    m_iFakeWheelAry[4] = new short[WHEEL_MAX_COUNT];
                    m_iFakeWheelAry = ResolveFakeWheel((IList)transferInfoData["value"]);
                    break;
                case FeverDataKey.FEVER_WHEEL:
                    //------------------20140221------------------
                    ResolveFeverWheel((IList)transferInfoData["value"]);
                    break;
            }
        }
        m_isRecovery = true;
        m_isEnterFeverAPIGet = true;
    }

    /// <summary>
    /// Same parsing as a level reply for the last spin, without FEVER_WHEEL, plus m_isFeverEND,
    /// which routes SHOWBIGSWORD or STOPSHOWLINE to RESULT.
    /// </summary>
    private void ResolveResultData(IList _lData)
    {
        foreach (IDictionary transferInfoData in _lData)
        {
            int iKey = Convert.ToInt32(transferInfoData["key"]);

            switch ((FeverDataKey)iKey)
            {
                case FeverDataKey.FEVER_LIFE:                               //20140224調整
                    m_iSpinLife = Convert.ToInt32(transferInfoData["value"]);
                    break;
                case FeverDataKey.FEVER_SPIN_TIME:                          //20140229加入
                    m_iTotalSpinTime = Convert.ToInt32(transferInfoData["value"]);
                    break;
                case FeverDataKey.TOTAL_WIN:
                    m_iWinNumber = Convert.ToDouble(transferInfoData["value"]);
                    break;
                case FeverDataKey.SET_MAP:
                    m_iWheelMapAry = null;
                    m_iWheelMapAry = FeverData.Instance.GetWheelDataToArray((IList)transferInfoData["value"]);
                    break;
                case FeverDataKey.SET_CHANGE_MAP:
                    m_iWheelChangeMap = null;
                    m_iWheelChangeMap = FeverData.Instance.GetWheelDataToArray((IList)transferInfoData["value"]);
                    break;
                case FeverDataKey.BIN_GOLINE:
                    m_BingoLin = null;
                    m_BingoLin = new Dictionary<int, object>();
                    m_BingoLin = FeverData.Instance.GetBingoLineArray((IList)transferInfoData["value"]);
                    break;
                case FeverDataKey.IS_FEVER_AGAIN:
                    if (Convert.ToInt32(transferInfoData["value"]) == 1)
                    {
                        GetFeverIsWhere();

                        m_isFeverAgain = true;
                    }

                    break;
            }
        }

        ResolveChangeMap(m_iWheelChangeMap);
        m_isNextLevelAPIGet = true;
        m_isFeverEND = true;
    }

    /// <summary>
    /// A reel gets the big sword when the middle three entries of its five-entry block read 24, 23,
    /// 22 in that order.
    /// </summary>
    private void ResolveChangeMap(int[] _BigSwordMap)
    {
        //20140501 改動
        for (int i = 0; i < 5; i++)
        {
            m_isBigSwordMap[i] = false;
        }

        // Block 0 covers entries 0 to 4, so entries 1, 2 and 3 are checked; block 1 checks entries
        // 6, 7 and 8, and so on up to block 4.
        if (_BigSwordMap[1] == 24 &&
            _BigSwordMap[2] == 23 &&
            _BigSwordMap[3] == 22)
        {
            m_isBigSwordMap[0] = true;
        }

        if (_BigSwordMap[6] == 24 &&
            _BigSwordMap[7] == 23 &&
            _BigSwordMap[8] == 22)
        {
            m_isBigSwordMap[1] = true;
        }

        if (_BigSwordMap[11] == 24 &&
            _BigSwordMap[12] == 23 &&
            _BigSwordMap[13] == 22)
        {
            m_isBigSwordMap[2] = true;
        }

        if (_BigSwordMap[16] == 24 &&
            _BigSwordMap[17] == 23 &&
            _BigSwordMap[18] == 22)
        {
            m_isBigSwordMap[3] = true;
        }

        if (_BigSwordMap[21] == 24 &&
            _BigSwordMap[22] == 23 &&
            _BigSwordMap[23] == 22)
        {
            m_isBigSwordMap[4] = true;
        }
    }
    #region 20140221 fake wheel
    /// <summary>
    /// Builds five strips of WHEEL_MAX_COUNT shorts from the first list element, a dictionary keyed
    /// "0" to "4"; a missing key leaves that reel all zeros.
    /// </summary>
    private short[][] ResolveFakeWheel(IList lWheelData)
    {
        short[][] rtAry = new short[5][];
        rtAry[0] = new short[WHEEL_MAX_COUNT];
        rtAry[1] = new short[WHEEL_MAX_COUNT];
        rtAry[2] = new short[WHEEL_MAX_COUNT];
        rtAry[3] = new short[WHEEL_MAX_COUNT];
        rtAry[4] = new short[WHEEL_MAX_COUNT];

        int i = 0;
        int j = 0;

        // Only element 0 is read, and each value must fit in a short, or Convert.ToInt16 throws
        // OverflowException.
        IDictionary indexDic = (IDictionary)lWheelData[0];
        if (indexDic.Contains("0"))
        {
            IList valueList = (IList)indexDic["0"];
            for (i = 0; i < WHEEL_MAX_COUNT; i++)
            {
                rtAry[0][i] = Convert.ToInt16(valueList[i]);
            }
        }
        if (indexDic.Contains("1"))
        {
            IList valueList = (IList)indexDic["1"];
            for (i = 0; i < WHEEL_MAX_COUNT; i++)
            {
                rtAry[1][i] = Convert.ToInt16(valueList[i]);
            }
        }
        if (indexDic.Contains("2"))
        {
            IList valueList = (IList)indexDic["2"];
            for (i = 0; i < WHEEL_MAX_COUNT; i++)
            {
                rtAry[2][i] = Convert.ToInt16(valueList[i]);
            }
        }
        if (indexDic.Contains("3"))
        {
            IList valueList = (IList)indexDic["3"];
            for (i = 0; i < WHEEL_MAX_COUNT; i++)
            {
                rtAry[3][i] = Convert.ToInt16(valueList[i]);
            }
        }
        if (indexDic.Contains("4"))
        {
            IList valueList = (IList)indexDic["4"];
            for (i = 0; i < WHEEL_MAX_COUNT; i++)
            {
                rtAry[4][i] = Convert.ToInt16(valueList[i]);
            }
        }
        return rtAry;
    }

    /// <summary>
    /// Reads two reel indices, copies the fake wheel and fills every position of each named reel
    /// with 1, then marks the wheel ready for CheckEnterAPI.
    /// </summary>
    private void ResolveFeverWheel(IList lWheelData)
    {
        int[] wheelAry = new int[2];
        for (int k = 0; k < 2; k++)
        {
            wheelAry[k] = Convert.ToInt16(lWheelData[k]);
        }
        m_iFeverWheelAry = null;
        m_iFeverWheelAry = new short[5][];
        m_iFeverWheelAry[0] = new short[WHEEL_MAX_COUNT];
        m_iFeverWheelAry[1] = new short[WHEEL_MAX_COUNT];
        m_iFeverWheelAry[2] = new short[WHEEL_MAX_COUNT];
        m_iFeverWheelAry[3] = new short[WHEEL_MAX_COUNT];
        m_iFeverWheelAry[4] = new short[WHEEL_MAX_COUNT];

        // Copied element by element, so overwriting reels below leaves m_iFakeWheelAry unchanged
        // for the next reply.
        for (int f = 0; f < 5; f++) { for (int g = 0; g < WHEEL_MAX_COUNT; g++) { m_iFeverWheelAry[f][g] = m_iFakeWheelAry[f][g]; } }
        // For example, [1, 3] turns reels 1 and 3 into all 1s; an index outside 0 to 4 matches no
        // case, and that reel keeps its copied strip.
        for (int i = 0; i < 2; i++)
        {
            switch (wheelAry[i])
            {
                case 0:
                    for (int j = 0; j < WHEEL_MAX_COUNT; j++)
                    {
                        m_iFeverWheelAry[0][j] = 1;
                    }
                    Debug.Log("0");
                    break;
                case 1:
                    for (int j = 0; j < WHEEL_MAX_COUNT; j++)
                    {
                        m_iFeverWheelAry[1][j] = 1;
                    }
                    Debug.Log("1");

                    break;
                case 2:
                    for (int j = 0; j < WHEEL_MAX_COUNT; j++)
                    {
                        m_iFeverWheelAry[2][j] = 1;
                    }
                    Debug.Log("2");

                    break;
                case 3:
                    for (int j = 0; j < WHEEL_MAX_COUNT; j++)
                    {
                        m_iFeverWheelAry[3][j] = 1;
                    }
                    Debug.Log("3");
                    break;
                case 4:
                    for (int j = 0; j < WHEEL_MAX_COUNT; j++)
                    {
                        m_iFeverWheelAry[4][j] = 1;
                    }
                    Debug.Log("4");
                    break;
            }
        }
        // Set even when neither index matched a reel.
        m_isFeverWheelSetOK = true;
    }
    #region Tournament Mode
    //--------SubWin
    private void OpenTourSubWinObj(bool bEnable)
    {
        // Each tournament helper does nothing when no TourSceneManager instance exists, so it can
        // be called outside tournaments.
        if (TourSceneManager.Instance != null)
        {
            TourSceneManager.Instance.OpenTourSubWinObj(bEnable);
        }
    }
    private void SetTourSubWinScore(double dScore)
    {
        if (TourSceneManager.Instance != null)
        {
            TourSceneManager.Instance.SetTourSubWinScore(dScore);
        }
    }
    private void SetTourSubWinScoreToZero()
    {
        if (TourSceneManager.Instance != null)
        {
            TourSceneManager.Instance.SetTourSubWinScoreToZero();
        }
    }
    #endregion
    #endregion
    /// <summary>
    /// Collects up to showCount line indices whose first cell is not -1, marks the frame match
    /// flags of each, and stores the indices in AwardLineIDAry.
    /// </summary>
    private int[] GetLineShowArray(int showCount, int[,] checkArray)
    {
        int[] rtAry = new int[showCount];

        int tempCount = 0;
        // Scans m_AwardControl.Lines.Length rows of checkArray, so Lines must not have more than
        // the 40 rows built in SHOWLINE.
        for (int i = 0; i < m_AwardControl.Lines.Length; i++)
        {
            if (checkArray[i, 0] != -1 && tempCount < showCount)
            {
                rtAry[tempCount] = i;
                tempCount++;

                // Writes into the array that GetAwardFrameMatchList returns: true where the line
                // hit that column and false where it holds -1; it must not be longer than 5.
                bool[] tempMatchAry = m_AwardControl.GetAwardFrameMatchList(i);
                if (tempMatchAry != null)
                {
                    for (int j = 0; j < tempMatchAry.Length; j++)
                    {
                        if (checkArray[i, j] != -1)
                        {
                            tempMatchAry[j] = true;
                        }
                        else
                        {
                            tempMatchAry[j] = false;
                        }
                    }
                }
            }
        }

        m_AwardControl.AwardLineIDAry = rtAry;
        return null;
    }
}
