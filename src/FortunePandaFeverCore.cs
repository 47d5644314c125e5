/*
 * Runs the Fortune Panda fever round as a state machine driven once per frame. Update passes
 * m_GameState to GameProcess, which polls the waiting states, while SwitchState does the one-time
 * work on entering a state and often chains straight into the next one. Server packets reach
 * ReceiveFeverNextLevelDelegate, are parsed into fields by SetLevelData, SetRecoverData or
 * SetLevelDataInit, and raise flags that the SUSPEND state consumes on a later frame. The fake
 * wheel from the server is kept both as a dictionary and as short arrays; each plus-wild step
 * inserts one symbol into reels 1 to 4 and pushes the rebuilt reels to the WheelManager.
 * EnterFeverGame must run first, because it subscribes the handlers that End removes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FortunePandaFeverCore : FeverGameBasePlus
{
    /// <summary>
    /// Values found in the "key" field of each server entry. Each Set*Data parser switches on them
    /// and skips any key it has no case for; for example, PRE_WIN is read only by SetLevelData, and
    /// RECOVER_WHEEL only by SetRecoverData.
    /// </summary>
    private enum FeverDataKey
    {
        None = -1,
        SPIN_LEFT_TIMES = 0,
        TOTAL_SPIN_TIMES = 1,
        LINEWIN_INFO = 2,
        RECOVER_WHEEL = 3,
        RESULT_WHEEL = 4,
        CURRENT_LEVEL_WIN = 5,
        TOTALWIN = 6,
        LINE_BET = 7,
        BET_LINE_COUNT = 8, //1~50
        PRE_WIN = 9,
        IS_HIT_FEVER = 10,
        PLUS_WILD_COUNT = 15,
        FAKE_WHEEL = 99,
    }

    /// <summary>
    /// Values of the packet's "fever_id". GetServerDataByKind uses them to choose the parser and
    /// the flag to raise, and ReceiveFeverNextLevelDelegate uses INIT_FEVER to choose its delay
    /// target.
    /// </summary>
    private enum FeverDataKind
    {
        NONE = -1,
        LEVEL = 2,
        RECOVER = 3,
        RESULT = 4,
        INIT_FEVER = 5,
    }

    /// <summary>
    /// DELAY and SUSPEND are the waiting states that GameProcess polls every frame, and STOP is
    /// polled there as well. Most other states do all their work once, inside SwitchState, at the
    /// moment they are entered.
    /// </summary>
    private enum GameState
    {
        NONE = -1,
        INIT_STATE = 0,
        RECOVERY,
        READY_TO_START_FEVER,
        CHECK_RECOVER_AND_ADD_WILD_TO_FAKEWHEEL,
        READY_TO_START_FREE_SPIN,
        START_FREE_SPIN,
        CHANGE_ORIGIN_WHEEL,
        CHANGE_NEW_FAKE_WHEEL,
        STOP,
        FEVER_AGAIN,
        ADD_FEVER_TIMES,
        SHOWLINE,
        RESULT,
        READY_TO_END,
        END,
        /// <summary>
        /// DELAY waits m_fDelay seconds and then enters m_NextGameState. SUSPEND idles until one of
        /// the ready or receive flags is set.
        /// </summary>
        DELAY = 100,
        SUSPEND = 200,
        SHOW_PANDA_EFFECT,
    }

    [Header("Panda Object")]
    public MainGameHostVer2 m_MainGameHostVer2;
    public WheelManager m_WheelManager;
    public AudioManager m_FeverAudioManager;
    public FortunePandaBGCtrl m_FortunePandaBGCtrl;
    public G33_PandaWild m_PandaWild;
    public FortunePandaPlusWildCtrl m_FortunePandaPlusWildCtrl;
    public FortunePandaPandaCtrl m_FortunePandaPandaCtrl;
    public GameObject m_DarkScreenObj;

    /// <summary>
    /// Cached singleton, used for converting symbol IDs to sprite indices and for the fake symbol
    /// count passed to WheelManager.SetFakeWheel.
    /// </summary>
    GameData gameData = GameData.Instance;

    /// <summary>
    /// Maps reel index strings "0" to "4" to that reel's symbol list. ResolveFakeWheel assigns it,
    /// AddWildToFeverFakeWheel grows its lists and replaces it, and GameParamReset clears it.
    /// </summary>
    System.Collections.IDictionary m_FakeWheelDic;
    //Fever Panda專用
    short[][] m_PandaFakeWheelAry;
    /// <summary>
    /// Holds the first SymbolMax symbols of each fake reel. SetPandaFakeWheel refreshes it, and it
    /// is the source that READY_TO_START_FREE_SPIN flattens.
    /// </summary>
    short[][] m_PandaInitWheelAry;
    /// <summary>
    /// Flattened copy of m_PandaInitWheelAry, laid out reel by reel, so reel i slot j sits at index
    /// i * SymbolMax + j (30 entries for 5 reels of 6).
    /// </summary>
    int[] m_PandaAddWildInitWheelAry;

    //Summary
    private int m_iSubGameState = 0;
    private GameState m_GameState = GameState.NONE;
    private GameState m_NextGameState = GameState.NONE;
    float m_fDelay;
    bool m_bIsTestMode = false;
    /// <summary>
    /// Measures the DELAY state. Delay resets it before each wait.
    /// </summary>
    private Timer m_Timer = new Timer();

    //非同步接收
    int m_iFreeSpinTimesLeft;
    int m_iTotalSpinTimes = 10;
    double m_fTotalWin = 0;
    int[] m_RecoverWheelAry = null;
    /// <summary>
    /// Index 0 holds the int[] of winning line IDs and index 1 holds the int[,] of cells, as
    /// ShowLine reads them. ShowLine sets the field to null afterwards, so SHOWLINE takes a
    /// non-null value to mean that new line data has arrived since the last display.
    /// </summary>
    Dictionary<int, object> m_WinLineAry = new Dictionary<int, object>();
    float m_fLineBet = 0;
    int m_iBetLineCount = 10;
    int m_iHitFever = 0;
    int m_iPlusWildCount = 0;

    //Fake盤面管控
    private short[][] m_iFakeWheelMap = new short[5][];
    /// <summary>
    /// Set by ResolveFakeWheel and cleared once CheckFakeWheelSetFinish has applied the map, so
    /// each parsed fake wheel is applied at most once.
    /// </summary>
    bool m_isFakeWheelGetFinish = false;
    /// <summary>
    /// Turns true only in the END state, and End uses it to decide whether to tear down the
    /// visuals.
    /// </summary>
    public override bool IsEnding { get { return n_bIsEnding; } }           //是否已結束 給外面使用
    private bool n_bIsEnding = false;

    /// <summary>
    /// The ready and receive flags below are raised by the network parsers or by states, and
    /// SUSPEND clears each one as it acts on it.
    /// </summary>
    bool m_bIsReadyToFever = false;
    bool m_bIsReadyToFreeSpin = false;
    bool m_bIsReceiveNextLevel = false;
    bool m_bIsReceiveResult = false;

    /// <summary>
    /// Public, unlike the other flags. When SUSPEND finds it set, it clears it and enters
    /// CHANGE_NEW_FAKE_WHEEL, the step that adds one more wild to the fake wheel.
    /// </summary>
    public bool m_bIsChangeNewFakeWheel = false;
    /// <summary>
    /// Set on entering CHANGE_ORIGIN_WHEEL. After that state's 1 second delay, SUSPEND consumes it
    /// to end the panda animation and to schedule START_FREE_SPIN 1 second later.
    /// </summary>
    bool m_bIsShowChangeFakeWheelFeverEnd = false;
    /// <summary>
    /// Set by RecoverGame so that CHECK_RECOVER_AND_ADD_WILD_TO_FAKEWHEEL replays the plus wilds
    /// recovered from the server.
    /// </summary>
    bool m_bIsRecoveryAddWildToFakeWheel = false;

    /* 把水果盤的資訊都轉成int表示 */
    int m_iVisibleSymbol = 4;
    int m_iTotalSymbolCount = 30;
    #region FeverGameBasePlus Overriding...
    /// <summary>
    /// Exposed through IsClientCheckFever. Note that CheckClientHaveFever returns true whatever it
    /// is given.
    /// </summary>
    bool m_bIsClientCheckFever = true;
    public override bool IsClientCheckFever { get { return m_bIsClientCheckFever; }  }

    /// <summary>
    /// Sets WheelCount and SymbolMax before any other code reads them. Then it subscribes three
    /// handlers, resets the symbol covers, and either resumes from dataDic or asks the server for
    /// the opening level. In test mode it skips the network entirely and parks in INIT_STATE.
    /// </summary>
    public override void EnterFeverGame(System.Collections.IDictionary dataDic)
    {
        Debug.Log("FortunePanda ENTER_FEVER_GAME", Debug.PrintLevel.all);

        // wheel setting...
        WheelCount = 5;
        SymbolMax = 6;

        n_bIsEnding = false;

        gameObject.SetActive(true);

        // network
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += new System.EventHandler(ReceiveFeverNextLevelDelegate);
        EffectManager.FinishPlayEffectEvent += new System.EventHandler(onFinishShareCoupon);
        m_WheelManager.OnReadyToShowEachWheelPreWinEvent += new WheelManager.ReadyToShowEachWheelPreWinDelegate(ReadyToShowPreWin);

        /* Check SS && Music state */
        MainGameAudioManager.Instance.StopFreeSpinMusic(); // InGame

        /* 因為有時候會莫名其妙的EnterFever兩次，於是這邊把Music state reset一下，確保程式的穩定性 */
        m_FeverAudioManager.ResetMusicState();

        GameReset();

        // Recovery TEST
        if (!m_bIsTestMode)
        {
            // A non-empty dataDic means a round is being resumed. The dictionary is parsed first
            // and then RECOVERY takes over; otherwise FeverSendNextLevel requests the first level
            // and ReceiveFeverNextLevelDelegate continues the flow.
            if (dataDic != null && dataDic.Count > 0)
            {
                RecoverGame(dataDic);
                SwitchState(GameState.RECOVERY);
            }
            else
            {
                Debug.Log("FeverSendNextLevel", Debug.PrintLevel.all);
                FeverSendNextLevel(-1);
            }
        }
        else
        {
            m_GameState = GameState.INIT_STATE;
        }
    }  
  
    /// <summary>
    /// Returns a new 30-entry array on each call, the same length as m_iTotalSymbolCount.
    /// </summary>
    public override int[] GetClientAssignFeverData()
    {
        int[] tmpWheel = new int[] { 1, 10, 11, 12, 13, 1, 1, 10, 11, 12, 13, 1, 1, 10, 2, 12, 13, 1, 1, 10, 2, 12, 13, 1, 1, 10, 2, 12, 13, 1 };
        return tmpWheel;
    }

    public override bool CheckClientHaveFever(int[] nResultAry)
    {
        /* 此function return true表client檢查結果自由夢回來的盤面，有中Fever */
        return true;
    }

    void SetGameState(GameState n)
    {
        m_GameState = n;
    }

    /// <summary>
    /// Stores the target state and the wait time, restarts the timer, and enters DELAY. SwitchState
    /// has no entry case for DELAY, so nothing else runs until GameProcess sees the time pass. A
    /// later Delay overwrites a pending one: if SUSPEND sees m_bIsReadyToFreeSpin and
    /// m_bIsShowChangeFakeWheelFeverEnd in the same frame, the second call (1.0 s to
    /// START_FREE_SPIN) replaces the 1.5 s wait.
    /// </summary>
    void Delay(float fTime, GameState n_NextState)
    {
        m_NextGameState = n_NextState;
        m_fDelay = fTime;
        m_Timer.Reset();
        SwitchState(GameState.DELAY, false);
    }

    void FakeServerSendDataBack()
    {
        Debug.Log("FakeServerSendDataBack", Debug.PrintLevel.all);
    }
    #endregion

    /// <summary>
    /// Runs from READY_TO_END. m_FakeWheelDic is cleared with no null check, so a fake wheel must
    /// have been resolved earlier in the round.
    /// </summary>
    void GameParamReset()
    {
        m_FakeWheelDic.Clear();
        m_PandaFakeWheelAry = null;
        m_PandaInitWheelAry = null;
        m_PandaAddWildInitWheelAry = null;

        m_RecoverWheelAry = null;
        m_ResultArray = null;
    }

    /// <summary>
    /// Walks a fixed five covers, so SymbolAnimCovers must hold at least five entries. The award
    /// arrays are also cleared, so no line or scatter frame left from the main game shows during
    /// the fever.
    /// </summary>
    public void GameReset()
    {
        //reset Symbol Shows
        for (int i = 0; i < 5; i++)
        {
            m_WheelManager.SymbolAnimCovers[i].ResetSymbolInfo();
        }

        m_AwardControl.AwardLineSymbolAry = null;
        m_AwardControl.AwardLineIDAry = null;
    }

    /// <summary>
    /// Reads the "fever_map" list. If it is missing or empty, this logs and returns without setting
    /// the recovery flag, but EnterFeverGame still enters RECOVERY afterwards.
    /// </summary>
    private void RecoverGame(System.Collections.IDictionary dicData)
    {
        Debug.LogError("Go To RecoverGame");
        System.Collections.IList lRecover = dicData["fever_map"] as System.Collections.IList;
        if (lRecover == null || lRecover.Count <= 0)
        {
            Debug.LogError(" ===== No define recovery data can use!!!! ");
            return;
        }

        // Raised before parsing so that the recovered plus-wild count is replayed onto the fake
        // wheel once READY_TO_START_FEVER runs.
        m_bIsRecoveryAddWildToFakeWheel = true;
        SetRecoverData(lRecover);
    }

    //遊戲結束
    private void End()
    {
        // Unsubscribing happens on every call. The audio, dark screen, wild and background
        // teardown happens only after END has set the ending flag, so OnDestroy in the middle of a
        // round only detaches the handlers.
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= new System.EventHandler(ReceiveFeverNextLevelDelegate);
        EffectManager.FinishPlayEffectEvent -= new System.EventHandler(onFinishShareCoupon);
        m_WheelManager.OnReadyToShowEachWheelPreWinEvent -= new WheelManager.ReadyToShowEachWheelPreWinDelegate(ReadyToShowPreWin);
        if (IsEnding)
        {
            m_FeverAudioManager.StopMusic();
            m_FeverAudioManager.GetComponent<AudioSource>().clip = null;

            if (m_DarkScreenObj != null)
            {
                m_DarkScreenObj.SetActive(false);
            }

            m_PandaWild.SetActive(false);
            m_FortunePandaBGCtrl.TweenAlphaBackgroundDisappear();
        }
    }

    /// <summary>
    /// Hides the dark screen at start-up. READY_TO_END shows it again at the end of the round.
    /// </summary>
    void Start()
    {
        if (m_DarkScreenObj != null)
        {
            m_DarkScreenObj.SetActive(false);
        }
    }

    /// <summary>
    /// Unhooks the events and stops any coroutine or pending StopShowBingo invoke, so none of them
    /// run against a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        End();
        StopAllCoroutines();
        CancelInvoke("StopShowBingo");

        gameObject.SetActive(false);
    }

    #region Core (GameProcess)
    /// <summary>
    /// Advances the state machine once per frame.
    /// </summary>
    void Update()
    {
        GameProcess(m_GameState);
    }

    void GameProcess(GameState mState)
    {
        switch (mState)
        {
            #region NONE
            case GameState.NONE:
                break;
            #endregion

            #region INIT
            case GameState.INIT_STATE:
                // Shows the total win and then parks in SUSPEND. The fever actually starts when
                // the INIT_FEVER parse has set m_bIsReadyToFever.
                SetWinNum(m_fTotalWin, true);
                m_AwardControl.UpdateWinNumbers(false, false);
                SwitchState(GameState.SUSPEND);
                break;
            #endregion

            #region STOP
            case GameState.STOP:
                // Returns each frame until every reel has stopped. Once they have, it waits 0.5 s
                // before going to SHOWLINE.
                if (!m_WheelManager.IsAllStop())
                {
                    return;
                }

                Delay(0.5f, GameState.SHOWLINE);
                break;
            #endregion

            #region END
            // 可結束遊戲
            case GameState.END:
                break;
            #endregion

            #region Deley
            case GameState.DELAY:
                // Because of the second argument, the timer restarts once the wait has passed. It
                // is also reset here after the switch, and Delay resets it, so each wait starts from zero.
                if (m_Timer.IsAbove(m_fDelay, true))
                {
                    SwitchState(m_NextGameState);
                    m_Timer.Reset();
                }
                break;
            #endregion

            #region SUSPEND
            case GameState.SUSPEND:
                // The flags are tested in a fixed order, and more than one can fire in the same
                // frame. Whichever SwitchState or Delay runs last decides the next state.
                if (m_bIsReadyToFever)
                {
                    m_bIsReadyToFever = false;
                    SwitchState(GameState.READY_TO_START_FEVER);
                }

                if (m_bIsReadyToFreeSpin)
                {
                    m_bIsReadyToFreeSpin = false;
                    Delay(1.5f, GameState.READY_TO_START_FREE_SPIN);
                }

                if (m_bIsChangeNewFakeWheel)
                {
                    m_bIsChangeNewFakeWheel = false;
                    SwitchState(GameState.CHANGE_NEW_FAKE_WHEEL);
                }

                if (m_bIsShowChangeFakeWheelFeverEnd)
                {
                    m_bIsShowChangeFakeWheelFeverEnd = false;
                    m_FortunePandaPandaCtrl.PandaPaPaAnimPlayEnd();
                    m_FortunePandaPlusWildCtrl.DisableSpriteChangeShow();
                    Delay(1.0f, GameState.START_FREE_SPIN);
                }

                // LEVEL and RESULT packets both end the current spin the same way, through STOP.
                if (m_bIsReceiveNextLevel)
                {
                    m_bIsReceiveNextLevel = false;
                    SwitchState(GameState.STOP);
                }

                if (m_bIsReceiveResult)
                {
                    m_bIsReceiveResult = false;
                    SwitchState(GameState.STOP);
                }
                break;
                #endregion
        }
    }

    /// <summary>
    /// Shorthand that passes true for bSyncMusic.
    /// </summary>
    void SwitchState(GameState mState)
    {
        SwitchState(mState, true);
    }

    void SwitchState(GameState mState, bool bSyncMusic)
    {
        #region
        if (bSyncMusic)
        {
        }
        #endregion

        // The state is set before the switch, so a nested SwitchState inside a case overrides it.
        // This is how READY_TO_START_FEVER, CHECK_RECOVER_AND_ADD_WILD_TO_FAKEWHEEL and SUSPEND
        // are all entered within one call.
        SetGameState(mState);
        m_iSubGameState = 0;

        switch (mState)
        {
            #region READY_TO_START_FEVER
            case GameState.READY_TO_START_FEVER:
                Debug.Log("READY_TO_START_FEVER", Debug.PrintLevel.all);
                MainGameAudioManager.Instance.PlayFeverGameBGMusic(1.0f);

                // Applies the server fake wheel to the reels only if ResolveFakeWheel has produced
                // one that has not been applied yet.
                CheckFakeWheelSetFinish();
                m_PandaWild.SetActive(true);
                m_PandaWild.SetTotalPlusWildCount(m_iPlusWildCount);
                SetFreeGameBarShow(true);

                // In tournaments the extra sub-win display is opened; otherwise it is closed, so
                // nothing left over from an earlier state stays on screen.
                if (GameData.Instance.IsTournament)
                {
                    OpenTourSubWinObj(true);
                }
                else
                {
                    OpenTourSubWinObj(false);
                }

                m_FortunePandaBGCtrl.m_FeverBGObj.SetActive(true);
                m_FortunePandaBGCtrl.TweenAlphaBackgroundReset();
                m_FeverAudioManager.PlaySound(0);

                SwitchState(GameState.CHECK_RECOVER_AND_ADD_WILD_TO_FAKEWHEEL);
                break;
            #endregion

            #region CHECK_RECOVER_AND_ADD_WILD_TO_FAKEWHEEL
            case GameState.CHECK_RECOVER_AND_ADD_WILD_TO_FAKEWHEEL:
                // Runs only when resuming. AddWildToFeverFakeWheel is called once per recovered
                // plus wild, and each call inserts one symbol into reels 1 to 4. With
                // m_iPlusWildCount 2, those reels grow by two entries and reel 0 stays the same.
                // The reels are then redrawn from the recovered wheel.
                if (m_bIsRecoveryAddWildToFakeWheel)
                {
                    m_bIsRecoveryAddWildToFakeWheel = false;

                    for (int i = 0; i < m_iPlusWildCount; i++)
                    {
                        m_PandaFakeWheelAry = AddWildToFeverFakeWheel();
                    }

                    CheckPandaFakeWheelSetFinish();

                    m_WheelManager.ResetSymbolByResult(m_WheelManager.Wheels, m_RecoverWheelAry);
                }

                // SUSPEND picks this flag up on the next frame and waits 1.5 s before
                // READY_TO_START_FREE_SPIN.
                m_bIsReadyToFreeSpin = true;
                SwitchState(GameState.SUSPEND);
                break;
            #endregion

            #region READY_TO_START_FREE_SPIN
            // Flattens the current fake-wheel view and hands it to the plus-wild controller,
            // together with the middle symbol of reels 1 to 4. It then idles in SUSPEND until
            // m_bIsChangeNewFakeWheel is raised.
            case GameState.READY_TO_START_FREE_SPIN:
                Debug.Log("READY_TO_START_FREE_SPIN", Debug.PrintLevel.all);

                SetWinNum(m_fTotalWin, true);

                m_PandaAddWildInitWheelAry = null;
                // m_PandaInitWheelAry must already exist, which means ResolveFakeWheel has run. A
                // missing reel there throws while flattening.
                m_PandaAddWildInitWheelAry = GetFeverInitWheelForAddingWild(m_PandaInitWheelAry);
                m_FortunePandaPlusWildCtrl.SetStopWheelInfo(m_PandaAddWildInitWheelAry);
                m_FortunePandaPlusWildCtrl.ReceiveSpriteData(GetCertainPositionSpriteIndex());


                m_FortunePandaPlusWildCtrl.ChangeState(FortunePandaPlusWildCtrl.State.INIT);

                SwitchState(GameState.SUSPEND);
                break;
            #endregion

            #region CHANGE_NEW_FAKE_WHEEL
            // Adds one more wild to reels 1 to 4 and refreshes m_PandaInitWheelAry through
            // SetPandaFakeWheel. The reels are redrawn from m_PandaAddWildInitWheelAry, which was
            // flattened in READY_TO_START_FREE_SPIN, before this insertion.
            case GameState.CHANGE_NEW_FAKE_WHEEL:
                Debug.Log("CHANGE_NEW_FAKE_WHEEL", Debug.PrintLevel.all);

                m_PandaFakeWheelAry = AddWildToFeverFakeWheel();

                CheckPandaFakeWheelSetFinish();      //有新的假盤要更新
                m_WheelManager.ResetSymbolByResult(m_WheelManager.Wheels, m_PandaAddWildInitWheelAry);

                SwitchState(GameState.CHANGE_ORIGIN_WHEEL);
                break;
            #endregion

            #region CHANGE_ORIGIN_WHEEL
            // Rewrites reel 0 from the best available result source and sets the middle rows of
            // reels 1 to 4. Counting the two 1 second delays that follow, START_FREE_SPIN begins
            // about 2 s after this state.
            case GameState.CHANGE_ORIGIN_WHEEL:
                Debug.Log("CHANGE_ORIGIN_WHEEL", Debug.PrintLevel.all);

                SetBackCertainWheelSymbolInfo();
                ChangeMainWheelCertainSpriteAndShow();

                m_bIsShowChangeFakeWheelFeverEnd = true;

                Delay(1.0f, GameState.SUSPEND);
                break;
            #endregion

            #region START_FREE_SPIN
            // Spins every reel and asks the server for the next level in the same step. The reels
            // keep spinning until a LEVEL or RESULT packet raises a flag that SUSPEND turns into
            // STOP.
            case GameState.START_FREE_SPIN:
                Debug.Log("START_FREE_SPIN", Debug.PrintLevel.all);

                m_PandaWild.MatchPlusWildCountLabelToServerData(m_iPlusWildCount);
                SetFreeGameBarShow(true);

                m_FeverAudioManager.PlaySound(12);
                m_WheelManager.SpinAll(WheelManager.SpinSpeed.Fast, WheelNew.RotateDirection.Down);

                FeverSendNextLevel(-1);

                SwitchState(GameState.SUSPEND);
                break;
            #endregion

            #region STOP
            // Entry work for STOP runs once and issues the stop. GameProcess then polls until the
            // reels have halted.
            case GameState.STOP:
                Debug.Log("STOP", Debug.PrintLevel.all);

                WheelStop();
                break;
            #endregion

            #region FEVER_AGAIN
            case GameState.FEVER_AGAIN:
                StopShowBingo();

                // m_iHitFever comes from IS_HIT_FEVER. A value of 1 plays the retrigger display,
                // is reset to 0 so the same packet cannot trigger it twice, and waits 5 s before
                // ADD_FEVER_TIMES. Any other value goes straight to RESULT.
                if (m_iHitFever == 1)
                {
                    Debug.Log("FEVER_AGAIN", Debug.PrintLevel.all);
                    HitFeverAgain();
                    m_FeverAudioManager.PlaySound(4);
                    MainGameAudioManager.Instance.PlayFeverGameBGMusic(0.5f);
                    m_FeverAudioManager.SetMusicVolum(0.3f);
                    m_iHitFever = 0;
                    Delay(5f, GameState.ADD_FEVER_TIMES);
                }
                else
                {
                    SwitchState(GameState.RESULT);
                }
                break;
            #endregion

            #region ADD_FEVER_TIMES
            // Ends the retrigger display and refreshes the spin bar, which shows counts the server
            // may have raised, then moves on to RESULT.
            case GameState.ADD_FEVER_TIMES:
                m_AwardControl.StopFeverDisplaySequence();
                SetFreeGameBarShow(true);
                SwitchState(GameState.RESULT);
                break;
            #endregion

            #region SHOWLINE
            case GameState.SHOWLINE:
                Debug.Log("SHOWLINE", Debug.PrintLevel.all);

                // m_CurrentWin comes from CURRENT_LEVEL_WIN in the last level packet.
                SetWinType(m_CurrentWin);

                if (m_WinLineAry != null)
                {
                    ShowLine();

                    // Relies on the declared order of WIN_TYPE. For types up to MegaWin,
                    // FinishToShowWin(2.5f) stops the line display at 2.5 s and enters FEVER_AGAIN
                    // at 3.0 s. For higher types this case schedules nothing, and FinishToShowWin,
                    // a public override, is what moves on.
                    if (GameData.Instance.m_WinType <= GameData.WIN_TYPE.MegaWin)
                    {
                        FinishToShowWin(2.5f);
                    }

                    MainGameAudioManager.Instance.PlayFeverGameBGMusic(0.5f);
                }
                else
                {
                    // With no new line data the round goes to FEVER_AGAIN after 0.5 s, with no
                    // line display.
                    Delay(0.5f, GameState.FEVER_AGAIN);
                }
                break;
            #endregion

            #region RESULT
            // With total 10, a left count from 1 to 10 (say 3) starts the next spin, and a left
            // count of 11 hides the wild and ends the round.
            case GameState.RESULT:
                m_MainGameHostVer2.EffectController.activeGarbageWin(false);

                /* 2014/10/21 恢復成QA測試前的背景音樂 */
                MainGameAudioManager.Instance.PlayFeverGameBGMusic(1f);
                m_FeverAudioManager.SetMusicVolum(1.0f);

                if (m_iFreeSpinTimesLeft > m_iTotalSpinTimes)
                {
                    m_PandaWild.SetActive(false);
                    SwitchState(GameState.READY_TO_END);
                }

                if (m_iFreeSpinTimesLeft > 0 && m_iFreeSpinTimesLeft <= m_iTotalSpinTimes)
                {
                    SwitchState(GameState.READY_TO_START_FREE_SPIN);
                }
                break;
            #endregion

            #region READY_TO_END
            case GameState.READY_TO_END:
                if (m_DarkScreenObj != null)
                {
                    m_DarkScreenObj.SetActive(true);
                }

                SetFreeGameBarShow(false);

                // Clears the fake-wheel and result data before END, so a later EnterFeverGame
                // starts from a fresh server packet.
                GameParamReset();

                SwitchState(GameState.END);
                break;
            #endregion

            #region RECOVERY
            // Restores the wild count, spin bar and win display from the recovered fields, then
            // enters READY_TO_START_FEVER, which for a resumed round also replays the wilds.
            case GameState.RECOVERY:
                Debug.Log("RECOVERY", Debug.PrintLevel.all);

                m_PandaWild.ResetPlusWildLabel();
                m_PandaWild.SetTotalPlusWildCount(m_iPlusWildCount);
                SetFreeGameBarShow(true);

                SetWinNum(m_fTotalWin, true);
                m_AwardControl.UpdateWinNumbers(false, false);

                if (GameData.Instance.IsTournament)
                {
                    OpenTourSubWinObj(true);
                }
                else
                {
                    OpenTourSubWinObj(false);
                }

                SwitchState(GameState.READY_TO_START_FEVER);
                break;
            #endregion

            #region END
            case GameState.END:
                Debug.Log("END", Debug.PrintLevel.all);

                // The pending StopShowBingo invoke is cancelled and the ending flag is set before
                // End, so End runs its full visual teardown.
                CancelInvoke("StopShowBingo");

                MainGameAudioManager.Instance.StopFeverGameBGMusic();
                n_bIsEnding = true;

                End();
                break;
            #endregion
        }
    }
    #endregion

    #region ReceiveFeverNextLevel
    /// <summary>
    /// 若新的Level資料解析完時，呼叫此function
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReceiveFeverNextLevelDelegate(object sender, System.EventArgs e)
    {
        // Parses the packet whose kind is given by "fever_id", using ToInt16. An INIT_FEVER packet
        // waits 1.5 s and then goes to INIT_STATE, which parks in SUSPEND where the flag raised
        // during parsing starts the fever; every other kind waits 1 s before SUSPEND. Because
        // Delay takes over the current state, a packet that arrives during another DELAY cancels
        // that delay's pending target.
        NetworkConnt.ReceiveFeverNextLevelArgs eventArgs = e as NetworkConnt.ReceiveFeverNextLevelArgs;

        System.Collections.IList datas = eventArgs.m_FeverData["fever_map"] as System.Collections.IList;
        if (datas != null)
        {
            int iFeverID = System.Convert.ToInt16(eventArgs.m_FeverData["fever_id"]);

            GetServerDataByKind(iFeverID, datas);

            Debug.Log("iFeverID == " + iFeverID, Debug.PrintLevel.all);
            if (iFeverID == (int)FeverDataKind.INIT_FEVER)
            {
                Delay(1.5f, GameState.INIT_STATE);
            }
            else
            {
                Delay(1.0f, GameState.SUSPEND);
            }
        }
        else
        {
            Debug.LogError("FeverData error");
        }
    }

    /// <summary>
    /// 依照辨識KEY，將server回傳的data轉換成可用參數
    /// </summary>
    /// <param name="nDataKind">Data類別，由此值判斷要拆那個區塊的參數</param>
    /// <param name="lData">小包的fever是，會傳整包Fever賽程</param>
    private void GetServerDataByKind(int nDataKind, System.Collections.IList lData)
    {
        // A RECOVER packet only updates the fields and raises no flag. Kinds that are not listed
        // are ignored.
        switch ((FeverDataKind)nDataKind)
        {
            case FeverDataKind.LEVEL:
                SetLevelData(lData);
                m_bIsReceiveNextLevel = true;
                break;
            case FeverDataKind.RECOVER:
                SetRecoverData(lData);
                break;
            case FeverDataKind.RESULT:
                SetLevelData(lData);
                m_bIsReceiveResult = true;
                break;
            case FeverDataKind.INIT_FEVER:
                SetLevelDataInit(lData);
                m_bIsReadyToFever = true;
                break;
            default:
                break;
        }
    }

    #region GameData
    /// <summary>
    /// Each entry is a dictionary holding "key" and "value". Entries are applied in order, so when
    /// a key repeats, the last one wins, and keys with no case are skipped.
    /// </summary>
    private void SetLevelData(System.Collections.IList lData)
    {
        foreach (System.Collections.IDictionary dicData in lData)
        {
            int iKey = System.Convert.ToInt32(dicData["key"]);

            switch ((FeverDataKey)iKey)
            {
                case FeverDataKey.SPIN_LEFT_TIMES:
                    // Count values pass through Convert.ToInt16, so a value outside the short
                    // range throws, and nothing here catches it.
                    m_iFreeSpinTimesLeft = System.Convert.ToInt16(dicData["value"]);
                    break;
                case FeverDataKey.TOTAL_SPIN_TIMES:
                    m_iTotalSpinTimes = System.Convert.ToInt16(dicData["value"]);
                    break;
                case FeverDataKey.TOTALWIN:
                    m_fTotalWin = System.Convert.ToDouble(dicData["value"]);
                    break;
                case FeverDataKey.CURRENT_LEVEL_WIN:
                    m_CurrentWin = System.Convert.ToDouble(dicData["value"]);
                    break;
                case FeverDataKey.RESULT_WHEEL:
                    //ResultArray
                    m_ResultArray = FortunePandaFeverData.Instance.GetWheelDataToArray(dicData["value"] as System.Collections.IList);
                    break;
                case FeverDataKey.LINEWIN_INFO:
                    m_WinLineAry = FortunePandaFeverData.Instance.GetBingoLineArray(dicData["value"] as System.Collections.IList);
                    break;
                case FeverDataKey.BET_LINE_COUNT:
                    m_iBetLineCount = System.Convert.ToInt16(dicData["value"]);
                    break;
                case FeverDataKey.LINE_BET:
                    m_fLineBet = (float)System.Convert.ToDouble(dicData["value"]);
                    break;

                //fortuneX
                case FeverDataKey.IS_HIT_FEVER:
                    m_iHitFever = System.Convert.ToInt16(dicData["value"]);
                    break;
                case FeverDataKey.PLUS_WILD_COUNT:
                    m_iPlusWildCount = System.Convert.ToInt16(dicData["value"]);
                    break;

                //Pre win
                case FeverDataKey.PRE_WIN:
                    m_PreWinIDArray = GetPreWinArray(dicData["value"] as System.Collections.IList);
                    break;

                /* Fake Wheel */
                case FeverDataKey.FAKE_WHEEL:
                    Debug.LogWarning("== Get_Fake_Wheel_Data ==");
                    try
                    {
                        // If parsing fails, the error is logged and the loop carries on.
                        // m_iFakeWheelMap keeps its old value, but any fields ResolveFakeWheel had
                        // already assigned before the failure stay changed.
                        m_iFakeWheelMap = ResolveFakeWheel(dicData["value"] as System.Collections.IList);
                    }
                    catch
                    {
                        Debug.LogError("..ResolveFakeWheel_Fail..");
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Reads a smaller set of keys than SetLevelData: it skips CURRENT_LEVEL_WIN, PRE_WIN and
    /// IS_HIT_FEVER, and it is the only parser that reads RECOVER_WHEEL.
    /// </summary>
    private void SetRecoverData(System.Collections.IList lData)
    {
        foreach (System.Collections.IDictionary dicData in lData)
        {
            int iKey = System.Convert.ToInt32(dicData["key"]);
            switch ((FeverDataKey)iKey)
            {
                case FeverDataKey.SPIN_LEFT_TIMES:
                    m_iFreeSpinTimesLeft = System.Convert.ToInt16(dicData["value"]);
                    break;
                case FeverDataKey.TOTAL_SPIN_TIMES:
                    m_iTotalSpinTimes = System.Convert.ToInt16(dicData["value"]);
                    break;
                case FeverDataKey.RESULT_WHEEL:
                    //ResultArray
                    m_ResultArray = FortunePandaFeverData.Instance.GetWheelDataToArray(dicData["value"] as System.Collections.IList);
                    break;
                case FeverDataKey.LINEWIN_INFO:
                    m_WinLineAry = FortunePandaFeverData.Instance.GetBingoLineArray(dicData["value"] as System.Collections.IList);
                    break;
                case FeverDataKey.TOTALWIN:
                    m_fTotalWin = System.Convert.ToDouble(dicData["value"]);
                    break;
                case FeverDataKey.BET_LINE_COUNT:
                    m_iBetLineCount = System.Convert.ToInt16(dicData["value"]);
                    break;
                case FeverDataKey.LINE_BET:
                    m_fLineBet = (float)System.Convert.ToDouble(dicData["value"]);
                    break;
                case FeverDataKey.RECOVER_WHEEL:
                    m_RecoverWheelAry = FortunePandaFeverData.Instance.GetWheelDataToArray(dicData["value"] as System.Collections.IList);
                    break;

                /* FortunePanda */
                case FeverDataKey.PLUS_WILD_COUNT:
                    m_iPlusWildCount = System.Convert.ToInt16(dicData["value"]);
                    break;

                /* Fake Wheel */
                case FeverDataKey.FAKE_WHEEL:
                    Debug.LogWarning("== Get_Fake_Wheel_Data ==");
                    try
                    {
                        m_iFakeWheelMap = ResolveFakeWheel(dicData["value"] as System.Collections.IList);
                    }
                    catch
                    {
                        Debug.LogError("..ResolveFakeWheel_Fail..");
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The opening packet sets only counts, the total win, the result wheel, the plus-wild count
    /// and the fake wheel. Line, bet and pre-win entries are ignored here.
    /// </summary>
    private void SetLevelDataInit(System.Collections.IList lData)
    {
        foreach (System.Collections.IDictionary dicData in lData)
        {
            int iKey = System.Convert.ToInt32(dicData["key"]);
            switch ((FeverDataKey)iKey)
            {
                case FeverDataKey.SPIN_LEFT_TIMES:
                    m_iFreeSpinTimesLeft = System.Convert.ToInt16(dicData["value"]);
                    break;
                case FeverDataKey.TOTAL_SPIN_TIMES:
                    m_iTotalSpinTimes = System.Convert.ToInt16(dicData["value"]);
                    break;
                case FeverDataKey.TOTALWIN:
                    m_fTotalWin = System.Convert.ToDouble(dicData["value"]);
                    break;
                case FeverDataKey.RESULT_WHEEL:
                    m_ResultArray = FortunePandaFeverData.Instance.GetWheelDataToArray(dicData["value"] as System.Collections.IList);
                    break;
                case FeverDataKey.PLUS_WILD_COUNT:
                    m_iPlusWildCount = System.Convert.ToInt16(dicData["value"]);
                    break;

                /* Fake Wheel */
                case FeverDataKey.FAKE_WHEEL:
                    Debug.LogWarning("== Get_Fake_Wheel_Data ==");
                    try
                    {
                        m_iFakeWheelMap = ResolveFakeWheel(dicData["value"] as System.Collections.IList);
                    }
                    catch
                    {
                        Debug.LogError("..ResolveFakeWheel_Fail..");
                    }
                    break;
            }
        }
    }
    #endregion
    #endregion

    #region Deal with Wheel...
    /// <summary>
    /// With no pre-win IDs, all reels stop at once on m_ResultArray. Otherwise the pre-win
    /// controller is configured and the staggered stop is handed to the base ShowPreWin coroutine,
    /// using the gap time for stop index 1.
    /// </summary>
    void WheelStop()
    {
        if (m_PreWinIDArray == null)
        {
            m_WheelManager.StopAll(m_ResultArray, WheelManager.StopMode.Normal, false);
        }
        else
        {
            m_MainGameHostVer2.m_WheelStateController.m_PreWinController.SetPreWinControlInfo(GetPreWinCheckFlagWithState(), new int[0, 0], true);
            StartCoroutine(ShowPreWin(m_WheelManager.GetStopGapTime(1, WheelManager.StopMode.Normal)));
        }
    }

    private void ReadyToShowPreWin(System.Collections.IDictionary dicData)
    {
        // Both values default to 0 when the event dictionary lacks the key, so a missing index
        // acts on reel 0.
        int iCurrentWheelID = 0;
        int iStopMode = 0;
        if (dicData.Contains("current_wheel_index"))
        {
            iCurrentWheelID = System.Convert.ToInt32(dicData["current_wheel_index"]);
        }
        if (dicData.Contains("stop_mode"))
        {
            iStopMode = System.Convert.ToInt32(dicData["stop_mode"]);
        }

        /*
         * parameter 假、快、上。
         * 因為這邊進來的ID是等SR -> 要的ID -1
         */
        m_WheelManager.Wheels[iCurrentWheelID].Spin(2000f, WheelNew.RotateDirection.Down);
        m_MainGameHostVer2.m_WheelStateController.m_PreWinController.ShowPreWinWheelObjAry(iCurrentWheelID);

        StartCoroutine(WaitForPrewinWheelStop(iCurrentWheelID));
    }

    protected override void StopSingleWithPreWin(int WheelIndex)
    {
        // Both single-reel stops take their symbols from m_ResultArray.
        m_WheelManager.StopSingleWithPreWinInfo(m_ResultArray, 0, WheelIndex);
    }

    protected override void StopSingleWithoutPreWin(int WheelIndex)
    {
        m_WheelManager.StopSingleWithoutPreWinInfo(m_ResultArray, 0, WheelIndex, WheelStateController.WheelPrewinState.NoPrewin);
    }

    /// <summary>
    /// Polls at the end of every frame until this reel reports Stop. It then clears that reel's
    /// pre-win wheel and symbol effects and reports the stop to the base class through
    /// StoppedSingleWithPreWin.
    /// </summary>
    private IEnumerator WaitForPrewinWheelStop(int WheelIndex)
    {
        while (m_WheelManager.Wheels[WheelIndex].Status != WheelNew.State.Stop)
        {
            yield return new WaitForEndOfFrame();
        }

        m_MainGameHostVer2.m_WheelStateController.m_PreWinController.StopPreviousWheelPreWin(WheelIndex);
        m_MainGameHostVer2.m_WheelStateController.m_PreWinController.StopPreviousSymbolPreWin(WheelIndex);

        StoppedSingleWithPreWin(WheelIndex);
    }
    #endregion

    #region Deal with Wheel Background...
    private void SetFreeGameBarShow(bool IsShow)
    {
        // Current spin = total − left + 1. With total 10, left 10 shows 1 of 10, and left 1 shows
        // 10 of 10.
        int iFreeSpinTimes = m_iTotalSpinTimes - m_iFreeSpinTimesLeft + 1;
        m_MainGameHostVer2.showFreeGameBar(IsShow, iFreeSpinTimes, m_iTotalSpinTimes);
    }

    #region Set Main Wheel Symbol Info
    /* === FS盤面轉換WF比倍 === */
    /*Main Reels 資訊比fake wheel 子盤面多一個
     * 第一捲stop後，fever盤面會被還原成fake wheel盤面上的資訊 所以要還原幾個圖成原本的資訊*/
    void SetBackCertainWheelSymbolInfo()
    {
        // Rewrites slots 0 to SymbolMax−1 of reel 0 from the first SymbolMax flattened entries,
        // which are reel 0's at index 0 * SymbolMax + i. The three tests exclude each other: the
        // result wheel is used first, then the recovered wheel, and the host's data buffer only
        // when both are null.
        for (int i = 0; i < SymbolMax; i++)
        {
            //ResultArray 可能為NULL OR 結果
            if (m_ResultArray != null)
            {
                int iSymbolID = m_ResultArray[i];
                Symbol.Types symbolType = m_WheelManager.Wheels[0].GetSymbolType(iSymbolID);
                Symbol.Infomation InfoTmp = new Symbol.Infomation(symbolType, gameData.convertToSymbolIndex(iSymbolID));

                m_WheelManager.Wheels[0].ChangeSymbolForSingle(InfoTmp, i);
            }

            if (m_ResultArray == null && m_RecoverWheelAry != null)
            {
                int iSymbolID = m_RecoverWheelAry[i];
                Symbol.Types symbolType = m_WheelManager.Wheels[0].GetSymbolType(iSymbolID);
                Symbol.Infomation InfoTmp = new Symbol.Infomation(symbolType, gameData.convertToSymbolIndex(iSymbolID));

                m_WheelManager.Wheels[0].ChangeSymbolForSingle(InfoTmp, i);
            }
            //Stop後...回復轉動中的圖示(盤面最右轉輪 - Symbol 數量(4) -1)
            if (m_ResultArray == null && m_RecoverWheelAry == null)
            {
                // The buffer is fetched again on every iteration and must hold at least SymbolMax
                // entries.
                int[] tmpAryBuffer = m_MainGameHostVer2.GetDataBufferAry();
                int iSymbolID = tmpAryBuffer[i];
                Symbol.Types symbolType = m_WheelManager.Wheels[0].GetSymbolType(iSymbolID);
                Symbol.Infomation InfoTmp = new Symbol.Infomation(symbolType, gameData.convertToSymbolIndex(iSymbolID));

                m_WheelManager.Wheels[0].ChangeSymbolForSingle(InfoTmp, i);
            }
        }
    }
    void ChangeMainWheelCertainSpriteAndShow()
    {
        int i, j;
        int m_CertainSpriteCount = 4;
        int[] TmpAryBuffer = new int[m_CertainSpriteCount];

        // For each of reels 1 to 4, slot 2 is set to symbol ID 1, the same value
        // AddWildToFeverFakeWheel inserts, and slot 1 is set to m_PandaAddWildInitWheelAry[i *
        // SymbolMax + 2]. For reel 3 that is index 20.
        for (i = 1; i < WheelCount; i++)
        {
            Symbol.Types symbolType = m_WheelManager.Wheels[0].GetSymbolType(1);
            Symbol.Infomation InfoTmp = new Symbol.Infomation(symbolType, gameData.convertToSymbolIndex(1));
            m_WheelManager.Wheels[i].ChangeSymbolForSingle(InfoTmp, 2);

            for (j = 0; j < SymbolMax; j++)
            {
                /*如果是中間結果的圖 m_PandaAddWildInitWheelAry是+1後的結果*/
                if (j == 2)
                {
                    int iSymbolID = m_PandaAddWildInitWheelAry[i * SymbolMax + j];
                    symbolType = m_WheelManager.Wheels[0].GetSymbolType(iSymbolID);
                    InfoTmp = new Symbol.Infomation(symbolType, gameData.convertToSymbolIndex(iSymbolID));

                    m_WheelManager.Wheels[i].ChangeSymbolForSingle(InfoTmp, 1);
                }
            }
        }
    }
    #endregion

    #region Fake Wheel Stuff
    /// <summary>
    /// Collects m_PandaAddWildInitWheelAry at indices 8, 14, 20 and 26 (reels 1 to 4, slot 2), in
    /// that order, into a 4-entry array. READY_TO_START_FREE_SPIN passes it to the plus-wild
    /// controller.
    /// </summary>
    int[] GetCertainPositionSpriteIndex()
    {
        int i, j;
        int m_CertainSpriteCount = 4;
        int k = 0;
        int[] TmpAryBuffer = new int[m_CertainSpriteCount];

        for (i = 1; i < WheelCount; i++)
        {
            for (j = 0; j < SymbolMax; j++)
            {
                /*如果是中間結果的圖 m_PandaAddWildInitWheelAry是+1後的結果*/
                if (j == 2)
                {
                    int iSymbolID = m_PandaAddWildInitWheelAry[i * SymbolMax + j];
                    Symbol.Types symbolType = m_WheelManager.Wheels[0].GetSymbolType(iSymbolID);
                    Symbol.Infomation InfoTmp = new Symbol.Infomation(symbolType, gameData.convertToSymbolIndex(iSymbolID));

                    TmpAryBuffer[k] = iSymbolID;
                    ++k;
                }
            }
        }
        return TmpAryBuffer;
    }

    /* 輪到FeverPanda重組的盤面資訊 */
    short[] GetFeverInitWheelForAddingWildShort(short[][] _wheelData)
    {
        // Flattens the reels in order, reel 0 slots 0 to 5 first. Each reel must hold at least
        // SymbolMax entries, and a null reel throws.
        short[] tmpAry = new short[m_iTotalSymbolCount];
        int iFinalSymbolNum = 0;

        for (int i = 0; i < WheelCount; i++) //5
        {
            for (int j = 0; j < SymbolMax; j++) //6
            {
                tmpAry[iFinalSymbolNum] = _wheelData[i][j];
                ++iFinalSymbolNum;
            }
        }

        Debug.Log("GetFeverInitWheelForAddingWildShort finish", Debug.PrintLevel.all);
        return tmpAry;
    }

    /* FortunePanda Wild 盤面 */
    int[] GetFeverInitWheelForAddingWild(short[][] _wheelData)
    {
        // Same flattening as the short version, with int entries. READY_TO_START_FREE_SPIN uses it
        // to build m_PandaAddWildInitWheelAry.
        int[] tmpAry = new int[m_iTotalSymbolCount];
        int iFinalSymbolNum = 0;

        for (int i = 0; i < WheelCount; i++) //5
        {
            for (int j = 0; j < SymbolMax; j++) //6
            {
                tmpAry[iFinalSymbolNum] = _wheelData[i][j];
                ++iFinalSymbolNum;
            }
        }

        Debug.Log("GetFeverInitWheelForAddingWild finish", Debug.PrintLevel.all);
        return tmpAry;
    }

    // RF 版 fake wheel 結構...
    short[][] AddWildToFeverFakeWheel()
    {
        // For every reel key found, reels 1 to 4 get the value 1 inserted at index 3 of their list
        // in m_FakeWheelDic, and reel 0 is left alone. The list objects change in place, so
        // insertions pile up across calls: a 20-entry reel becomes 21 entries, then 22. A reel
        // with no key stays null in the result, and a list must hold at least 3 entries to take
        // the insert.
        int wheelCount = WheelCount;
        int symbolCount = 0;

        short[][] fakeWheelAry = new short[wheelCount][];

        System.Collections.Generic.Dictionary<string, object> tempFakeWheelDic = new System.Collections.Generic.Dictionary<string, object>();
        tempFakeWheelDic.Clear();

        for (int i = 0; i < wheelCount; i++)
        {
            if (m_FakeWheelDic.Contains(i.ToString()))
            {
                System.Collections.IList _wheelList = (System.Collections.IList)m_FakeWheelDic[i.ToString()];

                if (i != 0) //跳過第一軸
                {
                    _wheelList.Insert(3, 1);
                }

                fakeWheelAry[i] = new short[_wheelList.Count];

                for (int j = 0; j < _wheelList.Count; j++)
                {
                    fakeWheelAry[i][j] = System.Convert.ToInt16(_wheelList[j]);
                }

                tempFakeWheelDic.Add(i.ToString(), _wheelList);
            }
        }

        // The old dictionary object is emptied, and a rebuilt one holding the same list objects
        // takes its place.
        m_FakeWheelDic.Clear();
        m_FakeWheelDic = tempFakeWheelDic;

        return fakeWheelAry;
    }
    #endregion

    #region Fake Wheel
    void CheckPandaFakeWheelSetFinish()
    {
        SetPandaFakeWheel(m_PandaFakeWheelAry);
    }

    /// <summary>
    /// Copies the first SymbolMax symbols of each reel into m_PandaInitWheelAry, whose rows
    /// ResolveFakeWheel must already have allocated. After one insert, reel [a,b,c,d,e,f,…] yields
    /// [a,b,c,1,d,e]. The full reels then go to the WheelManager with no current symbol IDs.
    /// </summary>
    void SetPandaFakeWheel(short[][] _wheelData)
    {
        // reset m_PandaInitWheelAry...
        for (int wheelIndex = 0; wheelIndex < WheelCount; wheelIndex++)
        {
            for (int symbolIndex = 0; symbolIndex < SymbolMax; symbolIndex++)
            {
                m_PandaInitWheelAry[wheelIndex][symbolIndex] = _wheelData[wheelIndex][symbolIndex];
            }
        }

        Debug.Log("*******************SetPandaFakeWheel*******************", Debug.PrintLevel.all);
        m_WheelManager.SetFakeWheel(_wheelData, WheelCount, gameData.m_iFakeSymNum, true, null);
    }

    /* 讀取Fever Stage用的Fake Wheel */
    private short[][] ResolveFakeWheel(System.Collections.IList lWheelData)
    {
        //現在client盤面知道有五盤
        int wheelCount = WheelCount;
        int symbolCount = 0;

        short[][] fakeWheelAry = new short[wheelCount][];

        // Only the first element of the list is read. It must be a dictionary of reel index
        // strings to symbol lists, and a reel whose key is missing stays null.
        System.Collections.IDictionary dicWheelData = lWheelData[0] as System.Collections.IDictionary;

        for (int i = 0; i < wheelCount; i++)
        {
            if (dicWheelData.Contains(i.ToString()))
            {
                System.Collections.IList _wheelList = dicWheelData[i.ToString()] as System.Collections.IList;
                fakeWheelAry[i] = new short[_wheelList.Count];

                for (int j = 0; j < _wheelList.Count; j++)
                {
                    fakeWheelAry[i][j] = System.Convert.ToInt16(_wheelList[j]);
                }
            }
        }
        // The parsed dictionary becomes m_FakeWheelDic itself, so later wild insertions act on
        // these same lists.
        m_FakeWheelDic = lWheelData[0] as System.Collections.IDictionary;

        // Builds two views: m_PandaInitWheelAry takes the first SymbolMax symbols of each reel,
        // and m_PandaFakeWheelAry takes the whole reel. Each reel list must hold at least
        // SymbolMax entries.
        m_PandaInitWheelAry = new short[wheelCount][];
        m_PandaFakeWheelAry = new short[wheelCount][];
        for (int i = 0; i < wheelCount; i++)
        {
            if (m_FakeWheelDic.Contains(i.ToString()))
            {
                System.Collections.IList _wheelList = m_FakeWheelDic[i.ToString()] as System.Collections.IList;
                m_PandaInitWheelAry[i] = new short[SymbolMax];
                m_PandaFakeWheelAry[i] = new short[_wheelList.Count];

                int iVisibleSymbolCount = 0;
                for (int j = 0; j < SymbolMax; j++)
                {
                    m_PandaInitWheelAry[i][iVisibleSymbolCount] = System.Convert.ToInt16(_wheelList[j]);
                    iVisibleSymbolCount++;
                }
                for (int j = 0; j < _wheelList.Count; j++)
                {
                    m_PandaFakeWheelAry[i][j] = System.Convert.ToInt16(_wheelList[j]);
                }
            }
        }

        // Marks the map as ready to apply. CheckFakeWheelSetFinish clears the flag once it has
        // used the map.
        m_isFakeWheelGetFinish = true;
        Debug.LogWarning("m_isFakeWheelGetFinish ::" + m_isFakeWheelGetFinish);

        return fakeWheelAry;
    }

    /// <summary>
    /// Chooses the current symbol IDs for the WheelManager. The recovered wheel is used when
    /// present. Otherwise the host buffer is used, unless every entry in it is 0, in which case
    /// m_ResultArray is used and must not be null. An empty buffer also takes that branch, because
    /// a count of 0 equals a length of 0. For example, 30 zeros give iTmpCounter 30, so the result
    /// array is chosen.
    /// </summary>
    void SetFakeWheel(short[][] _wheelData)
    {
        short[] tmpCurrentSymbolIDAry = null;

        // reset symbolID...
        if (m_RecoverWheelAry != null)
        {
            tmpCurrentSymbolIDAry = new short[m_RecoverWheelAry.Length];
            for (int i = 0; i < m_RecoverWheelAry.Length; i++)
            {
                tmpCurrentSymbolIDAry[i] = (short)m_RecoverWheelAry[i];
            }
        }
        else
        {
            int[] tmpDataAry = m_MainGameHostVer2.GetDataBufferAry();
            int iTmpCounter = 0;

            for (int i = 0; i < tmpDataAry.Length; i++)
            {
                if (tmpDataAry[i] == 0)
                {
                    ++iTmpCounter;
                }
            }

            if (iTmpCounter == tmpDataAry.Length)
            {
                tmpCurrentSymbolIDAry = new short[m_ResultArray.Length];
                for (int i = 0; i < m_ResultArray.Length; i++)
                {
                    tmpCurrentSymbolIDAry[i] = (short)m_ResultArray[i];
                }
            }
            else
            {
                tmpCurrentSymbolIDAry = new short[tmpDataAry.Length];
                for (int i = 0; i < tmpDataAry.Length; i++)
                {
                    tmpCurrentSymbolIDAry[i] = (short)tmpDataAry[i];
                }
            }
        }

        Debug.LogWarning("*******************SetFakeWheel*******************");
        m_WheelManager.SetFakeWheel(_wheelData, WheelCount, gameData.m_iFakeSymNum, true, tmpCurrentSymbolIDAry);
    }

    // Note: server fake wheel結構...
    void CheckFakeWheelSetFinish()
    {
        if (!m_isFakeWheelGetFinish)                              //如果Server還沒把fake wheel送出來 就會reject
        {
            return;
        }

        SetFakeWheel(m_iFakeWheelMap);
        // Clearing the flag means a second call does nothing until another fake wheel has been
        // resolved.
        m_isFakeWheelGetFinish = false;
    }
    #endregion
    #endregion

    #region LinesWin
    #region SHOWLINE
    /// <summary>
    /// Unpacks the line IDs and cells into the base fields for the base ShowLine overload. It then
    /// empties and nulls m_WinLineAry, so SHOWLINE needs fresh line data before it shows lines
    /// again.
    /// </summary>
    void ShowLine()
    {
        Debug.Log("FeverShowLine", Debug.PrintLevel.all);

        m_WinLineIDs = m_WinLineAry[0] as int[];
        m_WinLineCells = m_WinLineAry[1] as int[,];

        ShowLine(50, m_WinLineIDs, m_WinLineCells);
        SetWinNum(m_fTotalWin, true);

        m_WinLineAry.Clear();
        m_WinLineAry = null;
    }

    /// <summary>
    /// Removes the line display after Timer seconds and enters FEVER_AGAIN 0.5 s later.
    /// </summary>
    public override void FinishToShowWin(float Timer)
    {
        Invoke("StopShowBingo", Timer);
        Delay(Timer + 0.5f, GameState.FEVER_AGAIN);
    }

    /// <summary>
    /// Does nothing when no tournament scene manager exists. Otherwise it opens or closes the
    /// sub-win object at a fixed scale and position.
    /// </summary>
    private void OpenTourSubWinObj(bool bEnable)
    {
        if (TourSceneManager.Instance != null)
        {
            Vector3 scaleV = new Vector3(1f, 1f, 1f);
            Vector3 posV = new Vector3(80, 210, 1); //站位修改 2015/09/21
            TourSceneManager.Instance.OpenTourSubWinObjWithParam(bEnable, scaleV, posV);
        }
    }

    /// <summary>
    /// Both score helpers do nothing when no tournament scene manager exists.
    /// </summary>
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

    #region FEVER_AGAIN
    /// <summary>
    /// Reverses each reel's six entries in m_ResultArray: reel i's output slots i*6 to i*6+5 take
    /// inputs i*6+5 down to i*6. For example, iFixedResultAry[6] = m_ResultArray[11].
    /// </summary>
    void HitFeverAgain()
    {
        //2014/09/23: 執行Server Note要求...
        int[] iFixedResultAry = new int[m_ResultArray.Length];

        int iTotalIndex = 0;
        for (int i = 0; i < WheelCount; i++)
        {
            for (int j = SymbolMax - 1; j >= 0; j--)
            {
                iFixedResultAry[iTotalIndex] = m_ResultArray[i * SymbolMax + j];
                ++iTotalIndex;
            }
        }

        // The current fever ID is used as the symbol value to search for. At least 3 matches are
        // needed before scatter frames are set.
        int iFeverID = FeverGameAgent.Instance.FeverGame.iFeverID;
        int[] frameAry = GetAwardIDByTypeNotOnLine(iFixedResultAry, iFeverID, 3);

        if (frameAry != null)
        {
            int[] tempAry = new int[1] { iFeverID };
            m_AwardControl.AwardLineSymbolAry = null;
            m_AwardControl.AwardLineSymbolAry = tempAry;
            m_AwardControl.ScatterFrameID = frameAry;
        }

        // Line frames are cleared and only scatter frames are shown, for one pass with no loop.
        m_AwardControl.AwardLineIDAry = null;
        m_AwardControl.loopShowAward = false;
        m_AwardControl.showScatterFrames = true;
        m_AwardControl.showLineAwardFrames = false;
        m_AwardControl.StartFeverDisplaySequence();
    }

    // 取得客戶端盤面的Scatter數量 & 位置
    private int[] GetAwardIDByTypeNotOnLine(int[] pDataBuffer, int iType, int iCountMatch)
    {
        // Returns null when the buffer is null or shorter than SymbolMax × WheelCount. Slot 0 of
        // every reel is skipped, and slot i of reel j maps to cell j * m_iVisibleSymbol + i − 1;
        // reel 2 slot 3 gives 10. Every match is returned, but only when the number found reaches
        // iCountMatch; otherwise the result is null.
        Debug.Log("Check GetAwardIDByTypeNotOnLine, iType:" + iType + ",m_iVisibleSymbol:" + m_iVisibleSymbol, Debug.PrintLevel.all);

        if (pDataBuffer == null || pDataBuffer.Length < SymbolMax * WheelCount)
            return null;

        /* 等於FS拉bet盤面的pDataBuffer */
        int j, i;
        int iFound = 0;

        System.Collections.ArrayList pIndexAry = new System.Collections.ArrayList();
        for (j = 0; j < WheelCount; j++)
        {
            for (i = 0; i < SymbolMax; i++)
            {
                if (i >= 1 && i < SymbolMax)
                {
                    if (pDataBuffer[j * SymbolMax + i] == iType)
                    {
                        iFound++;
                        pIndexAry.Add(j * m_iVisibleSymbol + i - 1);
                        Debug.Log("Check GetAwardIDByTypeNotOnLine :===== iIDAry Add:(" + (j * m_iVisibleSymbol + i - 1) + ")", Debug.PrintLevel.all);

                    }
                    else
                    {
                        //do nothing...
                    }
                }
            }
        }

        int[] iIDAry = null;
        if (iFound >= iCountMatch)
        {
            iIDAry = new int[pIndexAry.Count];
            for (var k = 0; k < pIndexAry.Count; k++)
                iIDAry[k] = (int)pIndexAry[k];
        }
        else
        {
            iIDAry = null;
            Debug.Log("Check GetAwardIDByTypeNotOnLine :===== iIDAry = null", Debug.PrintLevel.all);
        }

        return iIDAry;
    }
    #endregion

    #region RESULT
    protected override void ShowBingoAndWinNum(double WinNum)
    {
        // A negative win shows nothing. Otherwise the music is lowered and the base win-effect
        // coroutine starts.
        if (WinNum < 0)
        {
            return;
        }

        MainGameAudioManager.Instance.PlayFeverGameBGMusic(0.5f);
        StartCoroutine(SendShowWinEffectEvent(true, false, false));
    }
    #endregion
    #endregion
}
