/*
 * Runs a respin bonus round as a state machine. Update passes m_nState to GameProcess, which polls
 * the states that wait on something. SwitchState does each state's one-time entry work and mostly
 * chains on through Delay, which parks in DELAY until the timer passes and then enters the stored
 * next state. In network mode results arrive through ReceiveFeverNextLevelDelegate while the
 * machine sits in SUSPEND; offline they come from GameData. Wheels showing FeverSymbolID in rows
 * 1-3 lock and keep those symbols on later spins, and three or more locked wheels lead to free
 * spins.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Easter_FeverGame : FeverGameBase {

    /// <summary>
    /// Cells per wheel in the flat 25-entry result arrays; a cell's index is wheel * 5 + row, so
    /// wheel 2 row 1 is index 11.
    /// </summary>
    private const int cons_nWheelLength = 5;
    /// <summary>
    /// Exclusive upper bound for the row scans that start at 1, so only rows 1 to 3 of each wheel
    /// are checked for FeverSymbolID.
    /// </summary>
    private const int cons_nSymbolLength = 4;
    /// <summary>
    /// Number of wheels in the round; INIT moves straight to PLAYALARM once m_nWheelLockNumber
    /// reaches it.
    /// </summary>
    private const int cons_nFeverWheel = 5;
    private const int cons_nScatterID = 2;
    /// <summary>
    /// Symbol value that locks a wheel when it lands in rows 1-3; it is also what GetBingoLineData
    /// receives.
    /// </summary>
    public int FeverSymbolID;
    /// <summary>
    /// One cover per wheel, indexed like the wheels; CHANGE locks the cover of each newly locked
    /// wheel and GameReset unlocks every cover still locked.
    /// </summary>
    public List<Easter_RainbowCover> _FeverCoverAry = new List<Easter_RainbowCover>();
    public MainGameHostPlus _Host;
    public IMainGameHost _IMainGameHost;
    public FeatureRemote _FeatureRemote;
    public FreeGameBase _FreeGameBase;
    public BgmManager _BgmManager;
    public Easter_RespinTip _RespinTip;
    /// <summary>
    /// Sub-state of the FEATURE fever state, advanced by FeatureProcess from Playing through
    /// Waiting and CheckResult to End.
    /// </summary>
    private FeatureState m_FeatureState;

    #region ---state---

    private enum FeatureState
    { 
        None = 0,
        Playing,
        Waiting,
        CheckResult,
        End,
    }

    /// <summary>
    /// Current fever state; Update hands it to GameProcess every frame.
    /// </summary>
    private FeverState m_nState = FeverState.NONE;
    /// <summary>
    /// State to enter once a DELAY has run out, set by Delay.
    /// </summary>
    private FeverState m_nNextFeverState = FeverState.NONE;
    private int m_nSubFeverState = 0;

    private enum FeverState
    {
        NONE    =   -1, //wait server data
        INIT    =   0,  //init
        RECOVERY,
        COMMENT,    //start
        CHANGE,     //substitute
        PROMPT,     //respin show
        SPIN,       //rollout wheel,
        STOP,       //wheel stop
        SHOWFEVER,  //fever lock 
        SHOWLINE,   //show bigo
        RESULT,     //update and show result
        FADEOUT,     //effect out & return
        END,
        FEATURE,
        PLAYALARM,
        SHOW_START_BTN,
        WAIT_START_BTN_PRESS,
        /// <summary>
        /// DELAY and SUSPEND are parking states: DELAY ends by timer in GameProcess, SUSPEND only
        /// ends when a server reply calls Delay.
        /// </summary>
        DELAY = 100,
        SUSPEND = 200,
    }

    /// <summary>
    /// Keys of the entries in the server's fever_map list, read by SetLevelData and SetRecoverData.
    /// </summary>
    private enum FeverDataKey
    {
        NONE = -1,
        WHEEL = 1,
        LOCKED = 2,
        BINGOLINE = 3,
        FEATURE = 4,
        WINS = 5,
        TOTALWIN = 6,
    }

    /// <summary>
    /// Values of fever_id in a server reply; an INIT reply leads to the INIT state, every other
    /// kind to STOP.
    /// </summary>
    private enum FeverDataKind
    {
        NONE = -1,
        LEVEL = 2,
        RECOVER = 3,
        RESULT = 4,
        INIT = 5,
    }

    private enum ResultDataKey
    {
        NONE = -1,
        TOTAL_WIN = 1,
        BET = 2,
    }

    /// <summary>
    /// A flat result index (wheel * 5 + row) and the symbol value found there when its wheel
    /// locked.
    /// </summary>
    private class WheelSymbol
    {
        public int Index;
        public int Type;
    }

    private float m_fLastTime = 0f;
    private float m_fDelay = 0f;
    #endregion

    #region --SyncMute---
    private float m_fLastSyncMute = 0f;
    #endregion
    #region ---Other---
    /// <summary>
    /// Result array with locked symbols written back in; SetLockWIldAry changes its argument in
    /// place, so this usually refers to the same array as m_nResultAry.
    /// </summary>
    private int[] m_nLockWheelSymbolAry;
    private int[] m_nFakeDataAry;
    /// <summary>
    /// Flat 25-cell result of the latest spin, wheel-major (index = wheel * 5 + row); set by server
    /// WHEEL data or offline from GameData, and set to null in END.
    /// </summary>
    private int[] m_nResultAry;
    private int[] m_nShowLineIDAry;
    /// <summary>
    /// Per-line cell marks for the winning lines; -1 marks a cell that is not part of the win.
    /// </summary>
    private int[,] m_nShowBingoAry;
    /// <summary>
    /// Feature map of 3 rows by 5 wheels from GetFeatureDataToArray or the feature remote; a cell
    /// other than -1 counts as a feature hit.
    /// </summary>
    private int[,] m_nFeatureResult2DAry;
    private int[,] m_iBingoLineAry;

    private double m_dSingleWin;
    private double m_dTotalWin;
    private float m_fLineBet = 0;
    /// <summary>
    /// Respins left: COMMENT and RECOVERY set it to 1, each SPIN takes one, and a stop that passes
    /// IsHaveRespin adds one; RESULT ends the loop when it is 0.
    /// </summary>
    private int m_nRespinNumber;
    /// <summary>
    /// Count of wheels locked by LockFeverWheel; only that method raises it and GameReset zeros it.
    /// </summary>
    private int m_nWheelLockNumber;
    /// <summary>
    /// True once a spin has run in this round; SHOWLINE skips line display until then, and END
    /// clears it.
    /// </summary>
    private bool m_bIsRespin;
    private bool m_bIsNetMode;
    /// <summary>
    /// Set when the feature animation starts; END then resets the host symbols and hides the
    /// feature.
    /// </summary>
    private bool m_bIsFeature;
    private float m_fStautsWaitTime;

    /// <summary>
    /// Win-line data: from the server, key 0 holds line ids and key 1 a 40 x 5 cell grid; offline,
    /// key 0 holds a line count, key 1 the grid and key 2 the win.
    /// </summary>
    private Dictionary<int, object> m_nBingoLine = new Dictionary<int, object>();
    /// <summary>
    /// Drives DELAY; Delay resets it and GameProcess compares it against m_fDelay.
    /// </summary>
    private Timer m_timer = new Timer();
    /// <summary>
    /// Measures how long the start button has been shown, against StartSpGameWaitTimeMax.
    /// </summary>
    private Timer m_startBtnTimer = new Timer();
    #endregion
    #region ---symbol and data---
    /// <summary>
    /// wheel and symbol defined， only show on this game
    /// </summary>
    private List<WheelSymbol> m_nFeverLockIndexAry = new List<WheelSymbol>();
     private List<Easter_FeverSymbol> m_FeverSymbols = new List<Easter_FeverSymbol>();
    /// <summary>
    /// Per-wheel lock flags; GameReset replaces the array, and server LOCKED data can replace it or
    /// set it to null.
    /// </summary>
    private bool[] m_bLockWheelAry = new bool[cons_nWheelLength];
    /// <summary>
    /// Source that GetFeatureResult copies before marking feature cells.
    /// </summary>
    private int[] m_dataBuffer = new int[25];
    private int[] m_FeatureDataBuffer = new int[25];
    /// <summary>
    /// 5 x 5 grid filled by checkServerResultRule as [row, wheel].
    /// </summary>
    private int[,] m_ResultAry = new int[5, 5];
    #endregion

    #region --Other--
    private bool m_bIsClientCheckFever = true;
    /// <summary>
    /// Update will use need-time by wheel
    /// </summary>
    private float m_fStopTimeNormal = 1.4f;
    /// <summary>
    /// Stop delays per stop mode: the first wheel waits the mode's base time and each later wheel
    /// adds a gap, as GetStopGapTime computes.
    /// </summary>
    private float m_fStopTimeFast = 1f;
    private float m_fStopTimeFaster = 1.8f;
    private float m_fStopGapTimeFast = 0.25f;
    private float m_fStopGapTimeNormal = 0.35f;

    /// <summary>
    /// Wheel breaking position value
    /// </summary>
    private float m_fEndPosNormalMode = -600f;
    /// <summary>
    /// Breaking positions and times per stop mode; SetStopAtribuite copies one pair onto a wheel
    /// before it is stopped.
    /// </summary>
    private float m_fEndNeedTimeNormalMode = 0.35f;
    private float m_fEndPosFastMode = -700f;
    private float m_fEndNeedTimeFastMode = 0.3f;
    private float m_fEndPosFasterMode = -750f;
    private float m_fEndNeedTimeFasterMode = 0.3f;
    /// <summary>
    /// Reported through IsEnding; EnterFeverGame clears it and END sets it.
    /// </summary>
    private bool _bIsEnding = false;
    public override bool IsEnding
    {
        get { return _bIsEnding; }
    }

    public override bool IsClientCheckFever
    {
        get { return m_bIsClientCheckFever; }
    }

    #endregion

    /// <summary>
    /// Reads the network flag once; every later network-mode branch in this class uses this copy
    /// except FeatureProcess, which reads GameManager directly.
    /// </summary>
    void Awake()
    {
        m_bIsNetMode = GameManager.m_bIsNetworkMode;
    }

    /// <summary>
    /// Removes the two handlers EnterFeverGame adds, in case the object is destroyed before END
    /// removes them; removing a handler that is not attached does nothing.
    /// </summary>
    void OnDestroy()
    {
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
        EffectManager.FinishPlayEffectEvent -= onFinishShareCoupon; 
    }
    void Update()
    {
        GameProcess(m_nState);
    }

    #region ---Game state process---
    /// <summary>
    /// Per-frame work for states that wait on something; states with no case here do their work in
    /// SwitchState and then sit until a Delay or callback moves them.
    /// </summary>
    private void GameProcess(FeverState _nState)
    {
        switch (_nState)
        {
            // Idle: whether the wheels are null, stopped or spinning, no state change happens
            // here.
            case FeverState.NONE:
                if (m_WheelControl.m_WheelAry == null)
                {
                    return;
                }
                if (m_WheelControl.m_WheelAry[cons_nFeverWheel - 1].Status == Wheel.State.Stop)
                {
                    return;
                }
                break;
            // With all five wheels already locked nothing is left to spin, so the round goes
            // straight to PLAYALARM.
            case FeverState.INIT:
                if (m_nWheelLockNumber < cons_nFeverWheel)
                {
                    SwitchState(FeverState.COMMENT);
                }
                else
                {
                    SwitchState(FeverState.PLAYALARM);
                }
                break;
            // IsHaveRespin runs here, before SHOWFEVER calls LockFeverWheel, so wheels hit on this
            // spin are still unlocked and count as new hits.
            case FeverState.STOP:
                if (!m_WheelControl.IsAllStop())
                {
                    return;
                }
                _BgmManager.StopBgm("FEVER_Spin");
                if (IsHaveRespin(m_nResultAry))
                    m_nRespinNumber++;
                // Feature wilds only play in network mode, where the server's FEATURE data filled
                // m_nFeatureResult2DAry.
                if (m_bIsNetMode && IsHaveFeatureWild(m_nFeatureResult2DAry))
                {
                    _FeatureRemote.StartFeature();
                    Delay(2f, FeverState.FEATURE);
                    
                }
                else
                {
                    Delay(2f, FeverState.SHOWFEVER);
                }
                break;
            case FeverState.FEATURE:
                FeatureProcess(m_FeatureState);
                break;
            case FeverState.DELAY:
                // m_timer.Reset runs after the switch, so it also restarts the timer for any Delay
                // issued during that switch.
                if (m_timer.IsAbove(m_fDelay))
                {
                    SwitchState(m_nNextFeverState);
                    m_timer.Reset();
                }
                break;
            // SUSPEND waits for ReceiveFeverNextLevelDelegate, which leaves it by calling Delay.
            case FeverState.SUSPEND:
                break;
        }
    }

    #region   State Switch




    private void SwitchState(FeverState nState)
    {
        SwitchState(nState,true);
    }
    /// <summary>
    /// Sets the new state first, so a nested SwitchState or Delay inside a case overrides it; the
    /// last call made decides where the machine ends up.
    /// </summary>
    private void SwitchState(FeverState nState, bool bSyncMusic)
    {
        SetFeverState(nState);
        m_nSubFeverState = 0;
        switch (nState)
        {
            #region  ---Comment---
            case FeverState.COMMENT:
                // A round starts with one respin.
                m_nRespinNumber = 1;
                // Offline, the lock flags set in EnterFeverGame are turned into recorded lock
                // cells and redrawn symbols here; in network mode these steps happen later in
                // SHOWFEVER.
                if (!m_bIsNetMode)
                {
                    m_nLockWheelSymbolAry = SetLockWIldAry(m_nResultAry);
                    LockFeverWheel(m_nLockWheelSymbolAry);
                    GetLockWheelData(m_nLockWheelSymbolAry);
                    ChangeSymbolToID();
                    
                }
                Delay(1f, FeverState.RESULT);
                break;
            #endregion
            #region ---Change---
            // Locks the cover of each wheel whose flag is set but whose cover is not yet locked,
            // so covers already down from earlier spins are left alone.
            case FeverState.CHANGE:
   
                for (int _nWheel = 0; _nWheel < m_WheelControl.m_WheelAry.Length; _nWheel++)
                {
                    if (m_bLockWheelAry[_nWheel] && !_FeverCoverAry[_nWheel].IsLocked)
                    {
                        // A delay of 0.5 is not above 1, so the cover locks at once without the
                        // looping cue.
                        _FeverCoverAry[_nWheel].LockFeverWheel(0.5f);
                        _BgmManager.PlayBgm("FEVER_LockWheel");
                    }
                }

                Delay(1f, FeverState.PROMPT);
                #endregion
                break;
            case FeverState.PROMPT:
                _BgmManager.PlayBgm("FEVER_RespinTip");
                _RespinTip.PlayRespinEffect();
                Delay(2.5f, FeverState.SPIN);
                break;
            #region ---Feature---
            // Enters the feature sub-machine at Playing; GameProcess then runs FeatureProcess
            // every frame.
            case FeverState.FEATURE:
                m_FeatureState = FeatureState.Playing;
                    if (!m_bIsNetMode)
                    {
                        m_nFeatureResult2DAry = null;
                        if (_FeatureRemote != null)
                        {
                            m_nFeatureResult2DAry = _FeatureRemote.getClientFeatureMap();
                        }
                    }

                break;
            #endregion
            // Writes the remembered locked symbols into the new result, locks wheels that now show
            // FeverSymbolID, records their cells and redraws them, in that order, because each
            // step reads what the previous one changed.
            case FeverState.SHOWFEVER:
                m_nLockWheelSymbolAry = SetLockWIldAry(m_nResultAry);
                LockFeverWheel(m_nLockWheelSymbolAry);
                GetLockWheelData(m_nLockWheelSymbolAry);
                ChangeSymbolToID();
                Delay(0.5f, FeverState.SHOWLINE);
                break;  
            case FeverState.SHOWLINE:
                // Without a spin yet or without line data there is nothing to show, so it goes
                // straight to RESULT.
                if (!m_bIsRespin || m_nBingoLine == null)
                {
                    SwitchState(FeverState.RESULT);
                    return;
                }
                if (m_bIsNetMode)
                {
                    // Server data: key 0 lists the winning line ids and key 1 holds the grid of
                    // cell marks.
                    m_nShowLineIDAry = m_nBingoLine[0] as int[];
                    m_nShowBingoAry = m_nBingoLine[1] as int[,];

                    int iLineIndex = 0;
                    int iCheckIndex = 0;
                    int id = 0;
                        // Builds a 40-line grid where listed lines keep their server marks and
                        // every other line is -1. The id pointer only moves on a match, so the
                        // list must be ascending: with ids {3, 7}, rows 3 and 7 are copied and
                        // rows 0-2, 4-6 and 8-39 become -1.
                        int[,] iTransferFeverShowAry = new int[ 40, 5];
                        for (iLineIndex = 0; iLineIndex < 40; iLineIndex++)
                        {
                            if (id < m_nShowLineIDAry.Length && m_nShowLineIDAry[id] == iLineIndex)
                            {
                                for (iCheckIndex = 0; iCheckIndex < 5; iCheckIndex++)
                                {
                                    iTransferFeverShowAry[iLineIndex, iCheckIndex] = m_nShowBingoAry[iLineIndex, iCheckIndex];
                                }
                                id++;
                            }
                            else
                            {
                                for (iCheckIndex = 0; iCheckIndex < 5; iCheckIndex++)
                                {
                                    iTransferFeverShowAry[iLineIndex, iCheckIndex] = -1;
                                }
                            }

                        }

                        // Called for its effect of setting each shown line's award-frame match
                        // list; the returned ids are dropped because m_nShowLineIDAry came from
                        // the server.
                        int iExpectIndex = m_nShowLineIDAry.Length;
                        GetLineShowArray(iExpectIndex, iTransferFeverShowAry);

                }
                else
                {
                    // Offline, the lines and win are computed locally from the result.
                    m_nBingoLine = GetBingoAndWinNum(m_nResultAry);

                    if (m_nBingoLine != null)
                    {
                        // Key 2 holds the win, with a null entry counting as 0; this single-spin
                        // win also becomes the total.
                        m_dSingleWin = m_nBingoLine[2] == null ? 0 : (double)m_nBingoLine[2];
                        m_dTotalWin = m_dSingleWin;
                        m_nShowBingoAry = m_nBingoLine[1] as int[,];
                        m_nShowLineIDAry = GetLineShowArray((int)m_nBingoLine[0], m_nShowBingoAry);

                    }

                }
                // Hands the line ids and their symbols to the award control, updates the win
                // figure and starts the win effect.
                SetBingoLineArray(m_nShowLineIDAry, m_nShowBingoAry);
                SetWinNum(m_dTotalWin);
                ShowBingoAndWinNum(m_dTotalWin);
                // When CheckIsNormalWinAbove is true no Delay is set here and the state stays at
                // SHOWLINE, which has no per-frame work; moving on is left to another call such as
                // FinishShareCoupon, which issues a Delay to RESULT.
                if (!CheckIsNormalWinAbove())
                    Delay(3f, FeverState.RESULT);
                break;
            case FeverState.SPIN:
                #region ---state will control wheel---
                if (_FeatureRemote != null)
                {
                    _FeatureRemote.HideFeatureObj();
                }
                // Only unlocked wheels spin; locked wheels keep their symbols under the covers.
                for (int _nCount = 0; _nCount < m_WheelControl.m_WheelAry.Length; _nCount++)
                {
                    if (!m_bLockWheelAry[_nCount])
                        m_WheelControl.SpinSingle(_nCount, WheelController.SpinSpeed.Fast, Wheel.RotateDirection.Up);
                }
                // Marks that a spin has happened and uses up one respin.
                m_bIsRespin = true;
                m_nRespinNumber--;
                #endregion
                // Network mode asks the server for the next result (id 0) and suspends until the
                // reply; offline the next result is read from GameData at once and STOP follows in
                // one second.
                if (m_bIsNetMode)
                {
                    SendCmdNextLevel(0);
                    SetFeverState(FeverState.SUSPEND);
                }
                else
                {
                    FakeServerSendNextLevel();
                    Delay(1f, FeverState.STOP);

                }
                _BgmManager.PlayBgm("FEVER_Spin");
                break;
            case FeverState.STOP:
                #region ---fever wheel stop---
                // Stops each unlocked wheel on its five cells from m_nResultAry (indexes wheel * 5
                // to wheel * 5 + 4), staggered by GetStopGapTime; locked wheels are only marked
                // stopped. GameProcess then waits in STOP until all wheels report stopped.
                for (int _nCount = 0; _nCount < m_WheelControl.m_WheelAry.Length; _nCount++)
                {
                    if (!m_bLockWheelAry[_nCount])
                    {
                        int[] _symbol = new int[5];
                        for (int i = 0; i < 5; i++)
                        {
                            _symbol[i] = m_nResultAry[5 * _nCount + i];
                        }

                        Symbol.Infomation[] _individualInfo = new Symbol.Infomation[5];

                        for (int i = 0; i < _individualInfo.Length; i++)
                        {
                            int number = _symbol[i];

                            Symbol.Types type = Symbol.Types.Normal;
                            type = GameData.Instance.GetSymbolType(number);
                            _individualInfo[i] = new Symbol.Infomation(type, GameData.Instance.convertToSymbolIndex(number));
                        }

                        float _stopGapTime = GetStopGapTime(_nCount, WheelController.StopMode.Fast);
                        SetStopAtribuite(_nCount, WheelController.StopMode.Fast);
                        StartCoroutine(StopWheelWithCoroutine(_stopGapTime, _nCount, _individualInfo));

                    }
                    else
                    { 
                        m_WheelControl.m_WheelAry[_nCount].SetStopStatus();
                    }
                }
                #endregion
                break;
            case FeverState.RESULT:
                #region ---update data, start checking line---
                // Clears the line display and sets the win figure before choosing the next step.
                StopShowBingo();
                // A respin left means another lock, prompt and spin cycle; none left ends the
                // round.
                if (m_nRespinNumber > 0)
                    SwitchState(FeverState.CHANGE);
                else
                {
                    SwitchState(FeverState.FADEOUT);
                }
                #endregion
                break;
            case FeverState.FADEOUT:
                // Three or more locked wheels lead to PLAYALARM, which resets on its own;
                // otherwise reset here and end.
                if (IsHaveFreeSpin())
                {
                    Delay(.5f, FeverState.PLAYALARM);
                }
                else
                {
                    GameReset();
                    Delay(.5f, FeverState.END);
                }
                break;
            case FeverState.PLAYALARM:
                // Offline, the free-spin count is written before GameReset, because GameReset
                // replaces the lock flags it counts.
                if (!m_bIsNetMode)
                    SetFreeSpinTimes();
                GameReset();

                // Waits for as long as PlayAlarm returns before showing the start button.
                Delay(PlayAlarm(false), FeverState.SHOW_START_BTN);
                break;
            case FeverState.SHOW_START_BTN:
                m_startBtnTimer.Reset();
                ShowStartSpGameBtn(true);
                Delay(0, FeverState.WAIT_START_BTN_PRESS);
                break;
            case FeverState.WAIT_START_BTN_PRESS:
                // Ends once the game is forced to start or the button has been shown longer than
                // StartSpGameWaitTimeMax; otherwise a zero Delay re-enters this state, so the
                // check repeats each frame through DELAY.
                if (GetIsForceStartSpGame() || m_startBtnTimer.IsAbove(StartSpGameWaitTimeMax))
                {
                    Delay(0, FeverState.END);
                    ShowStartSpGameBtn(false);
                }
                else
                {
                    Delay(0, FeverState.WAIT_START_BTN_PRESS);
                }
                break;
            case FeverState.END:

                #region ---fever game end to share, update data---
                // The share panel receives the total before it is zeroed below.
                NewAwardProcessData.ShareAwardArgs args = new NewAwardProcessData.ShareAwardArgs();
                args.dWinNum = m_dTotalWin;
                MainGameAgent.Instance.getMainGameHostInstance().OpenShareAwardPanel(args);
                if (!m_bIsNetMode)
                    SetFreeSpinTimes();
                m_bIsRespin = false;
                _bIsEnding = true;
                m_dTotalWin = 0;
                // After a feature, the host wheels are reset from the result before m_nResultAry
                // is set to null a few steps later.
                if (_FeatureRemote != null && m_bIsFeature)
                {
                    _Host.ResetSymbolByResult(_Host.Wheels, m_nResultAry);
                    _FeatureRemote.HideFeatureObj();
                }
                BarManager.Instance.UpdateMoneyNumbers();
                // NONE has no exit in GameProcess, so the round stays idle until EnterFeverGame.
                SwitchState(FeverState.NONE);
                m_nResultAry = null;

                NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
                #endregion update event
                EffectManager.FinishPlayEffectEvent -= onFinishShareCoupon;
                break;
            // Restores the saved result onto the wheels and resumes with one respin at CHANGE,
            // which relocks covers from the recovered lock flags.
            case FeverState.RECOVERY:
                //change fever to rainbow symbol 
                m_WheelControl.ChangeWheelSymbol(m_nResultAry, cons_nFeverWheel, cons_nSymbolLength);
                m_nRespinNumber = 1;
                SetWinNum(m_dTotalWin);
                Delay(2f, FeverState.CHANGE);


                break;
        }
    }

    #endregion

    /// <summary>
    /// Restarts the flow at RESULT one second after the base class finishes sharing.
    /// </summary>
    public override void FinishShareCoupon()
    {
        base.FinishShareCoupon();
          Delay(1f, FeverState.RESULT);
    }

    /// <summary>
    /// Feature sub-machine run once per frame while in FEATURE: start the animation, wait for the
    /// feature remote to finish, check its result, then lock wheels and show lines. Each step sets
    /// m_FeatureState, so the next frame runs the next case.
    /// </summary>
    private void  FeatureProcess(FeatureState _state)
    {
        switch (_state)
        {
            case FeatureState.Playing:
                m_bIsFeature = true;

                StartCoroutine(FeatureGameAnimationPlay(0.1f, m_nFeatureResult2DAry,m_nResultAry));
                // Moving to Waiting straight after starting the coroutine keeps the animation from
                // being started again next frame.
                m_FeatureState = FeatureState.Waiting;
                break;
            
            case FeatureState.Waiting:
                if (_FeatureRemote.IsEnding)
                {
                    _FeatureRemote.PlayEnding();
                    Debug.Log("=========( Feature test Step 1 : that feature Ending )=======", Debug.PrintLevel.all);
                    m_FeatureState = FeatureState.CheckResult;
                }
                break;
            // Moves to End only when _FeatureRemote exists; otherwise it stays in CheckResult.
            case FeatureState.CheckResult:
                if (_FeatureRemote != null)
                {
                    if (_FeatureRemote.NeedCheckResult)
                    {
                        if (GameManager.m_bIsNetworkMode)
                        {
                           
                            checkServerResultRule(m_FeatureDataBuffer);

                        }
                        else
                        {
                            CheckResultRule(m_FeatureDataBuffer);
                        }
                    }


                    m_FeatureState = FeatureState.End;
                }

                break;
            // Same lock steps as SHOWFEVER but without ChangeSymbolToID; Delay leaves the FEATURE
            // state, so End runs once.
            case FeatureState.End:
                m_nLockWheelSymbolAry = SetLockWIldAry(m_nResultAry);
                LockFeverWheel(m_nLockWheelSymbolAry);
                GetLockWheelData(m_nLockWheelSymbolAry);

                Delay(0.5f, FeverState.SHOWLINE);
                break;
        }
    }
    #endregion

    #region ---system---
    private void SetFeverState(FeverState nState)
    {
        m_nState = nState;
    }

    private void NextStep()
    {
        m_nSubFeverState++;
    }
    /// <summary>
    /// Stores the target and wait, restarts the timer and parks in DELAY; GameProcess enters the
    /// target once m_timer passes fTime.
    /// </summary>
    private void Delay(float fTime, FeverState nNextState)
    {
        m_nNextFeverState = nNextState;
        m_fDelay = fTime;
        m_timer.Reset();
        SwitchState(FeverState.DELAY,false);
    }

    #endregion

    #region ---logic---

    /// <summary>
    /// Waits the staggered gap, stops the wheel on its symbols, then plays the stop sound 0.25 s
    /// later.
    /// </summary>
    IEnumerator StopWheelWithCoroutine(float fWaitTime, int wheelIndex, Symbol.Infomation[] infos, Wheel.StopType type = Wheel.StopType.Normal)
    {
        yield return new WaitForSeconds(fWaitTime); 
        m_WheelControl.StopSingle(wheelIndex, infos, type);
        yield return new WaitForSeconds(0.25f);
        _Host.m_AudioController.PlayNormalStopSound(wheelIndex);
    }
    /// <summary>
    /// Sets the wheel's breaking position and time for the stop mode; Normal and unknown modes use
    /// the normal pair, Fast uses -700 over 0.3 s.
    /// </summary>
    private void SetStopAtribuite(int wheelIndex, WheelController.StopMode stopMode)
    {
        Vector3 _BreakingPosition = new Vector3(0f, m_fEndPosNormalMode, 0f);
        float _BreakingNeedTime = m_fEndNeedTimeNormalMode;

        switch (stopMode)
        {
            case WheelController.StopMode.Normal:
                break;
            case WheelController.StopMode.Fast:
                _BreakingPosition = new Vector3(0f, m_fEndPosFastMode, 0f);
                _BreakingNeedTime = m_fEndNeedTimeFastMode;
                break;
            case WheelController.StopMode.Faster:
                _BreakingPosition = new Vector3(0f, m_fEndPosFasterMode, 0f);
                _BreakingNeedTime = m_fEndNeedTimeFasterMode;
                break;
            default:
                break;
        }

        m_WheelControl.m_WheelAry[wheelIndex].BreakingPosition = _BreakingPosition;
        m_WheelControl.m_WheelAry[wheelIndex].BreakingNeedTime = _BreakingNeedTime;
    }

    /// <summary>
    /// Delay before a wheel stops: base time plus wheel index times the gap. Fast gives 1.0 s for
    /// wheel 0 and 1.0 + 4 * 0.25 = 2.0 s for wheel 4; Faster reuses the fast gap on a 1.8 s base.
    /// </summary>
    private float GetStopGapTime(int wheelIndex, WheelController.StopMode stopMode)
    {
        float _stopGapTime = m_fStopTimeNormal + wheelIndex * m_fStopGapTimeNormal;

        switch (stopMode)
        {
            case WheelController.StopMode.Normal:
                break;
            case WheelController.StopMode.Fast:
                _stopGapTime = m_fStopTimeFast + wheelIndex * m_fStopGapTimeFast;
                break;
            case WheelController.StopMode.Faster:
                _stopGapTime = m_fStopTimeFaster + wheelIndex * m_fStopGapTimeFast;
                break;
            default:
                Debug.LogError("Type Error");
                break;
        }

        return _stopGapTime;
    }

    /// <summary>
    /// Clears the round's lock state and line data and unlocks every cover still locked; it runs on
    /// entry and before the round ends.
    /// </summary>
    private void GameReset()
    {
        m_bLockWheelAry = new bool[cons_nFeverWheel];
        m_nWheelLockNumber = 0;
        if (m_nFeverLockIndexAry != null)
            m_nFeverLockIndexAry.Clear();
        if (m_nBingoLine != null)
            m_nBingoLine.Clear();
        foreach (Easter_RainbowCover _Cover in _FeverCoverAry)
        {
            if (_Cover.IsLocked)
            {
                _Cover.UnLockFeverWheel(0.6f);
                _BgmManager.PlayBgm("FEVER_UnLockWheel");
            }
        }

        m_nShowBingoAry = null;
        m_nShowLineIDAry = null;
    }

    /// <summary>
    /// Locks each unlocked wheel that shows FeverSymbolID in rows 1-3 and counts it; already locked
    /// wheels are skipped, so none is counted twice. Wheel 3, for example, is tested at indexes 16,
    /// 17 and 18. A null or empty flag array does nothing, and an index error is logged per cell
    /// without stopping the loop.
    /// </summary>
    private void LockFeverWheel(int[] nResultData)
    {
        if(m_bLockWheelAry ==null || m_bLockWheelAry.Length <=0)
            return;
        for (int _Wheel = 0; _Wheel < cons_nFeverWheel; _Wheel++)
        {
            if (!m_bLockWheelAry[_Wheel])
            {
                for (int _SymbolIndex = 1; _SymbolIndex < cons_nSymbolLength; _SymbolIndex++)
                {
                    try
                    {
                        int _index = _Wheel * cons_nWheelLength + _SymbolIndex;

                        if (nResultData[_index] == FeverSymbolID)
                        {
                            m_bLockWheelAry[_Wheel] = true;
                            m_nWheelLockNumber++;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message + " _Wheel: " + _Wheel + " , _SymbolIndex: " + _SymbolIndex);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends the line animation and sets the win figure to the running total.
    /// </summary>
    private void StopShowBingo()
    {
        SetWinNum(m_dTotalWin);
        m_AwardControl.StopAwardDisplaySequence();
        _Host.EffectController.activeGarbageWin(false);
       
    }

    /// <summary>
    /// Tournament games show the win in the tournament sub-score instead of GameData.WinNum.
    /// </summary>
    private void SetWinNum(double dMoney)
    {
        if (GameData.Instance.IsTournament)
        {
            SetTourSubWinScore(dMoney);
        }
        else
        {
            GameData.Instance.WinNum = dMoney;
        }
    }

    /// <summary>
    /// A negative win shows nothing; otherwise the win effect coroutine starts.
    /// </summary>
    private void ShowBingoAndWinNum(double dWinNum)
    {
        if (dWinNum < 0)
            return;

        StartCoroutine(SendShowWinEffectEvent(true, false, true));
    }

    /// <summary>
    /// Redraws each recorded lock cell from its flat index: index 12 gives wheel 12 / 5 = 2 and row
    /// 12 - 2 * 5 = 2. Nothing happens if the lock result array is null or empty.
    /// </summary>
    private void ChangeSymbolToID()
    {

        if (m_nLockWheelSymbolAry == null || m_nLockWheelSymbolAry.Length <= 0)
            return;
        foreach (WheelSymbol _Ary in m_nFeverLockIndexAry)
        {
            int _index = _Ary.Index / cons_nWheelLength;
            int _w = _Ary.Index - (_index * 5);

            m_WheelControl.ChangeWheelSymbol(_index, _w, _Ary.Type);
        }
    }

    /// <summary>
    /// Hands the feature map and the result to the feature remote after waitTime.
    /// </summary>
    IEnumerator FeatureGameAnimationPlay(float waitTime, int[,] iAry, int[] iResultAry)
    {
        
        yield return new WaitForSeconds(waitTime);
        Debug.Log("=========( No 5 machine test Step 6 : with ary=======", Debug.PrintLevel.all);
        if (_FeatureRemote != null)
        {
            _FeatureRemote.PlayShowTimeByResult(iAry, iResultAry);
        }
    }

    #region ---other logic---
    /// <summary>
    /// Rebuilds m_ResultAry as [row, wheel] from the wheel-major buffer: buffer index 7 (wheel 1,
    /// row 2) goes to m_ResultAry[2, 1]. The bingo line table is loaded on first use only.
    /// </summary>
    private void  checkServerResultRule(int[] pDataBuffer)
    {

        Debug.Log("checkServerResultRule - start", Debug.PrintLevel.all);

        #region convert 1D to 2D
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                m_ResultAry[j, i] = pDataBuffer[i * 5 + j];
            }
        }

        #endregion

        if (m_iBingoLineAry == null)
        {
            SetBingoLineAry();
        }

        Debug.Log("checkServerResultRule - end", Debug.PrintLevel.all);
    }

    private void CheckResultRule(int[] pDataBuffer)
    {
    }

    private void SetBingoLineAry()
    {
        m_iBingoLineAry = GameData.Instance.BingoLineTable;
    }

    #region get Feature result
    /// <summary>
    /// Copies m_dataBuffer and writes 1 at each cell where the 3 x 5 feature map is positive; map
    /// row x, wheel y goes to index y * 5 + x + 1, so feature rows 0-2 land on wheel rows 1-3, e.g.
    /// x = 0, y = 2 gives index 11. A null map leaves the buffer unchanged.
    /// </summary>
    private void GetFeatureResult(int[,] iFeatureResult)
    {
        if (iFeatureResult == null)
            return;

        m_FeatureDataBuffer = new int[m_dataBuffer.Length];
        for (int i = 0; i < m_dataBuffer.Length; i++)
        {
            m_FeatureDataBuffer[i] = m_dataBuffer[i];
        }

        for (int x = 0; x < iFeatureResult.GetLength(0); x++)
        {
            for (int y = 0; y < iFeatureResult.GetLength(1); y++)
            {
                if (iFeatureResult[x, y] != -1)
                {
                   if(iFeatureResult[x, y] > 0)
                        m_FeatureDataBuffer[y * 5 + (x  + 1)] = 1;
                }
            }
        }

    }

    /// <summary>
    /// True when any cell of the 3 x 5 map is not -1, so a 0 counts as a hit here; a null map means
    /// no feature.
    /// </summary>
    private bool IsHaveFeatureWild(int[,] iFeatureData)
    {
        if (iFeatureData == null)
            return false;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (iFeatureData[i, j] != -1)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Plays the free game's scene change when one exists and returns its play time, else 0.
    /// </summary>
    private float ChangeScenePicture(int[] resultAry)
    {
        float _fScenePlayTime = 0;
        
        if (FreeGameAgent.Instance != null && FreeGameAgent.Instance.FreeGame != null)
        {
            _fScenePlayTime = FreeGameAgent.Instance.FreeGame.PlayPerform(resultAry);
        }

        return _fScenePlayTime;
    }
    #endregion
    /// <summary>
    /// Counts wheels showing FeverSymbolID in rows 1-3, each wheel at most once, and reports a
    /// fever when at least two of the five wheels do.
    /// </summary>
    public override bool CheckClientHaveFever(int[] nResultAry)
    {
        int nCount = 0;
        for (int k = 0; k < cons_nFeverWheel; k++)
        {
            for (int l = 1; l < cons_nSymbolLength; l++)
            {
                int _index = k * cons_nWheelLength + l;
                if (nResultAry[_index] == FeverSymbolID)
                {
                    nCount++;
                    break;
                }
            }
        }
        if (nCount >= 2)
            return true;
        return false;
    }

    /// <summary>
    /// Fixed 25-cell result, wheel-major like m_nResultAry.
    /// </summary>
    public override int[] GetClientAssignFeverData()
    {
        int[] _testData = { 1, 12, 11, 10, 1, 11, 1, 1, 1, 10, 14, 12, 12, 17, 11, 18, 2, 14, 11, 12, 1, 18, 17, 15, 1 };

        return _testData;
    }
  
    /// <summary>
    /// Counts wheels already locked or newly showing FeverSymbolID in rows 1-3; true only when a
    /// new hit was found and the count stays below five. Wheels 0 and 1 locked plus a hit on wheel
    /// 3 gives 3, so true; wheels 0-3 locked plus a hit on wheel 4 gives 5, so false, as nothing
    /// would be left to spin.
    /// </summary>
    private bool IsHaveRespin(int[] nResultData)
    {
        bool bResult = false;
        int iRespinEnd = 0;
        for (int _Count = 0; _Count < cons_nFeverWheel; _Count++)
        {
            for (int _SymbolID = 1; _SymbolID < cons_nSymbolLength; _SymbolID++)
            {
                if (m_bLockWheelAry[_Count])
                {
                    iRespinEnd++;
                    break;
                }
                int _index = _Count * cons_nWheelLength + _SymbolID;
                if (nResultData[_index] == FeverSymbolID)
                {
                    bResult = true;
                    iRespinEnd++;
                    break;
                }
            }
        }
        if (iRespinEnd >= cons_nFeverWheel)
        {
            bResult = false;
        }
        return bResult;
    }

    /// <summary>
    /// Records the index and symbol of rows 1-3 of every locked wheel into m_nFeverLockIndexAry,
    /// for SetLockWIldAry and ChangeSymbolToID to reuse.
    /// </summary>
    private void GetLockWheelData(int[] nResultData)
    {
        for (int _Count = 0; _Count < cons_nFeverWheel; _Count++)
        {
            if (m_bLockWheelAry[_Count])
            {
                for (int _SymbolID = 1; _SymbolID < cons_nSymbolLength; _SymbolID++)
                {
                    int _index = _Count * cons_nWheelLength + _SymbolID;
                    WheelSymbol _nFeverData = new WheelSymbol();
                    _nFeverData.Index = _index;
                    _nFeverData.Type = nResultData[_index];
                    if (!m_nFeverLockIndexAry.Contains(_nFeverData))
                    {
                        m_nFeverLockIndexAry.Add(_nFeverData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes every recorded lock symbol back into nResultData in place and returns the same array,
    /// so locked wheels keep their symbols across spins.
    /// </summary>
    private int[] SetLockWIldAry(int[] nResultData)
    {
        if (m_nFeverLockIndexAry.Count == 0 || m_nFeverLockIndexAry == null)
            return nResultData;
        foreach (WheelSymbol _Ary in m_nFeverLockIndexAry)
        {
            nResultData[_Ary.Index] = _Ary.Type;
        }
        return nResultData;
    }

    /// <summary>
    /// Same in-place overwrite as SetLockWIldAry, used offline on freshly read stop symbols.
    /// </summary>
    private int[] ChangeResultByFeverData(int[] nResultData)
    {
        int[] _Results = nResultData;
        foreach (WheelSymbol _Ary in m_nFeverLockIndexAry)
        {
            _Results[_Ary.Index] = _Ary.Type;
        }
        return _Results;
    }

    /// <summary>
    /// Offline replacement for a server reply: reads the stop symbols from GameData and applies the
    /// locked symbols.
    /// </summary>
    private void FakeServerSendNextLevel()
    {
   
        m_nResultAry =  GameData.Instance.getStopReelSymbol();
        m_nResultAry = ChangeResultByFeverData(m_nResultAry);

    }

    private int[] GetLineShowArray(int showCount, int[,] checkArray)
    {
        int[] result = new int[showCount];

        int counter = 0;

        for (int i = 0; i < m_AwardControl.Lines.Length; ++i)
        {
            if (checkArray[i, 0] != -1 && counter < showCount)
            {
                result[counter] = i;
                ++counter;

                bool[] matchList = m_AwardControl.GetAwardFrameMatchList(i);

                if (matchList != null)
                {
                    for (int j = 0; j < matchList.Length; ++j)
                    {
                        if (checkArray[i, j] != -1)
                            matchList[j] = true;
                        else
                            matchList[j] = false;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Transposes the wheel-major result into a [row, wheel] grid, so index 7 goes to [2, 1], and
    /// resolves the symbols on each shown line from it.
    /// </summary>
    private void SetBingoLineArray(int[] nShowLineAry, int[,] nCheckAry)
    {
        m_AwardControl.AwardLineIDAry = nShowLineAry;

        int[,] _TempAry = new int[cons_nWheelLength, cons_nWheelLength];
        for (int i = 0; i < m_nResultAry.Length; i++)
        {
            int _row = i / cons_nWheelLength;
            int _col = i % cons_nWheelLength;
            _TempAry[_col, _row] = m_nResultAry[i];
        }

        m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID(nShowLineAry, _TempAry, nCheckAry, null,null,cons_nWheelLength);
    }

    /// <summary>
    /// Offline free-spin grant: 5 spins per locked wheel once at least three are locked, so four
    /// locked wheels give 20; fewer than three leaves FreeTotalTimes unchanged.
    /// </summary>
    private void SetFreeSpinTimes()
    {
        int _SpinTotalTimes = 0;
        foreach (bool _Count in m_bLockWheelAry)
        {
            if (_Count)
                _SpinTotalTimes++;
        }

        if (_SpinTotalTimes >= 3)
        {
            GameData.Instance.FreeTotalTimes = _SpinTotalTimes * 5;
        }
    }

    /// <summary>
    /// Same three-locked-wheel threshold as SetFreeSpinTimes, used by FADEOUT.
    /// </summary>
    private bool IsHaveFreeSpin()
    {
        int _SpinTotalTimes = 0;
        foreach (bool _Count in m_bLockWheelAry)
        {
            if (_Count)
                _SpinTotalTimes++;
        }
        if (_SpinTotalTimes >= 3)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private Dictionary<int, object> GetBingoAndWinNum(int[] nResultAry)
    {
        return GameData.Instance.GetBingoLineData(m_nResultAry, FeverSymbolID, cons_nWheelLength, cons_nWheelLength);
    }

    /// <summary>
    /// Starts a round: subscribes the reply and effect handlers (removed in END and OnDestroy) and
    /// clears old lock state. In network mode it then recovers or requests data; offline it reads
    /// the result and locks wheels before INIT.
    /// </summary>
    public override void EnterFeverGame(IDictionary dataDic)
    {
        _bIsEnding = false;

        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += new EventHandler(ReceiveFeverNextLevelDelegate);
        EffectManager.FinishPlayEffectEvent += new EventHandler(onFinishShareCoupon);
      
        GameReset();
        MainGameAudioManager.Instance.StopFreeSpinMusic();

        // When more free spins are owed than played and the free game is not running, the free
        // game is flagged started and its scene change time is kept.
        if (GameData.Instance.FreeTotalTimes > GameData.Instance.FreeSpinTimes && !FreeGameAgent.Instance.FreeGame.IsRunning)
        {
            FreeGameAgent.Instance.FreeGame.IsStarted = true;
            m_fStautsWaitTime = ChangeScenePicture(m_nResultAry);
        }

        if (m_bIsNetMode)
        {
            // Non-empty recovery data resumes a round in RECOVERY; otherwise the first level is
            // requested (id -1) and the machine suspends until the reply.
            if (dataDic != null && dataDic.Count > 0)
            {
                RecoverGame(dataDic);
                SwitchState(FeverState.RECOVERY);
            }
            else
            {
                SendCmdNextLevel(-1);
                SwitchState(FeverState.SUSPEND);
            }
        }
        else
        {
            // Offline the result comes from m_nFakeDataAry when set, else from GameData's buffer;
            // LockFeverWheel then sets the lock count INIT checks.
            if (m_nFakeDataAry == null)
            {
                m_nResultAry = GameData.Instance.getDataBuffer();
            }
            else
            {
                m_nResultAry = m_nFakeDataAry;
            }
            LockFeverWheel(m_nResultAry);
            SwitchState(FeverState.INIT);

        }
    }

    /// <summary>
    /// These tournament helpers do nothing when no TourSceneManager instance exists.
    /// </summary>
    private void OpenTourSubWinObj(bool bEnable)
    {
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

    #region ---network---
    /// <summary>
    /// Reads fever_map and fever_id, stores the data by kind, then goes to INIT after 1.5 s for an
    /// INIT reply or to STOP after 1 s for any other. A missing fever_map is only logged, and the
    /// state is left unchanged.
    /// </summary>
    void ReceiveFeverNextLevelDelegate(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveFeverNextLevelArgs args = e as NetworkConnt.ReceiveFeverNextLevelArgs;
        IList _DataList = (IList)args.m_FeverData["fever_map"];

        if (_DataList != null)
        {
            int _DataKind = Convert.ToInt16(args.m_FeverData["fever_id"]);
            GetServerDataByKind(_DataKind, _DataList);
            Debug.Log("This receiveData respin: " + m_nRespinNumber, Debug.PrintLevel.all);

            if (_DataKind == (int)FeverDataKind.INIT)
            {
                Delay(1.5f, FeverState.INIT);
            }
            else
            {
                Delay(1f, FeverState.STOP);
            }
        }
        else
        {
            Debug.LogError("FeverData error");
        }
    }

    /// <summary>
    /// Loads wheel, lock and total-win data from a saved fever_map; with none it logs and returns,
    /// leaving earlier values in place.
    /// </summary>
    private void RecoverGame(IDictionary dicData)
    {

        IList _DataList = (IList)dicData["fever_map"];
        if (_DataList == null || _DataList.Count <= 0)
        {
            Debug.Log(" ===== No define recovery data can use!!!! ", Debug.PrintLevel.all);
            return;
        }
        else
        {
            SetRecoverData(_DataList);
        }
    }

    /// <summary>
    /// Tournament games send the ticket serial with the request; feverID is -1 on entry and 0 for
    /// each respin.
    /// </summary>
    private void SendCmdNextLevel(int feverID)
    {
        if (GameData.Instance.IsTournament)
        {
            NetworkConnt.Instance.sendTourFeverGameNextLevel(feverID, PlayerData.Instance.m_iTicketSerialID);
        }
        else
        {
            NetworkConnt.Instance.sendFeverGameNextLevel(feverID);
        }
    }

    /// <summary>
    /// LEVEL, RESULT and INIT replies share SetLevelData; RECOVER loads only the recovery subset.
    /// </summary>
    private void GetServerDataByKind(int nDataKind, IList lData)
    {
        switch ((FeverDataKind)nDataKind)
        {
            case FeverDataKind.LEVEL:
                SetLevelData(lData);
                break;
            case FeverDataKind.RECOVER:
                SetRecoverData(lData);
                break;
            case FeverDataKind.RESULT:
                SetLevelData(lData);
                break;
            case FeverDataKind.INIT:
                SetLevelData(lData);
                break;
            default:
                Debug.LogError("* This FeverDataKind type not define!!!");
                break;
        }
    }

    /// <summary>
    /// Applies each key/value entry; unknown keys are skipped and absent keys keep their old
    /// values. SetWinType runs after the loop with m_dSingleWin, which still holds an earlier value
    /// if WINS was missing.
    /// </summary>
    private void SetLevelData(IList lData)
    {
        foreach (IDictionary _Dic in lData)
        {
            int _dFeverKeyValue = Convert.ToInt32(_Dic["key"]);
            switch ((FeverDataKey)_dFeverKeyValue)
            {
                case FeverDataKey.WHEEL:
                    m_nResultAry = FeverData.Instance.GetWheelDataToArray((IList)_Dic["value"]);
                    break;
                case FeverDataKey.LOCKED:
                    m_bLockWheelAry = GetLockDataToArray((IList)_Dic["value"]);
                    break;
                case FeverDataKey.BINGOLINE:
                    m_nBingoLine = FeverData.Instance.GetBingoLineArray((IList)_Dic["value"]);
                    break;
                case FeverDataKey.WINS:
                    m_dSingleWin = Convert.ToDouble(_Dic["value"]);
                    break;
                case FeverDataKey.TOTALWIN:
                    m_dTotalWin = Convert.ToDouble(_Dic["value"]);
                    break;
                case FeverDataKey.FEATURE:
                    m_nFeatureResult2DAry = GetFeatureDataToArray((IList)_Dic["value"]);
                    break;
            }
        }
        SetWinType(m_dSingleWin);

    }

    /// <summary>
    /// Recovery data only carries wheel symbols, lock flags and the total win.
    /// </summary>
    private void SetRecoverData(IList lData)
    {
        foreach (IDictionary _Dic in lData)
        {
            int _dRecoverKeyValue = Convert.ToInt32(_Dic["key"]);
            switch ((FeverDataKey)_dRecoverKeyValue)
            {
                case FeverDataKey.WHEEL:
                    m_nResultAry = FeverData.Instance.GetWheelDataToArray((IList)_Dic["value"]);
                    break;
                case FeverDataKey.LOCKED:
                    m_bLockWheelAry = GetLockDataToArray((IList)_Dic["value"]);
                    break;
                case FeverDataKey.TOTALWIN:
                    m_dTotalWin = Convert.ToDouble(_Dic["value"]);
                    break;
            }
        }
    }

    /// <summary>
    /// Reads the first five entries as per-wheel lock flags; null or empty input returns null.
    /// </summary>
    private bool[] GetLockDataToArray(IList lLockData)
    {
        if (lLockData == null || lLockData.Count <= 0)
        {
            Debug.Log(" ====== No Lock data !!!!", Debug.PrintLevel.all);
            return null;
        }

        bool[] bData = new bool[cons_nFeverWheel];
        for (int i = 0; i < cons_nFeverWheel; i++)
        {
            bData[i] = Convert.ToBoolean(lLockData[i]);
        }

        return bData;

    }

    /// <summary>
    /// Reads three rows of five values into a 3 x 5 map in reverse row order: the server's first
    /// row becomes row 2 and its last becomes row 0. Null or empty input returns null.
    /// </summary>
    private int[,] GetFeatureDataToArray(IList lFeatureData)
    {
        if (lFeatureData == null || lFeatureData.Count <= 0)
        {
            Debug.Log(" ====== No Feature data !!!!", Debug.PrintLevel.all);
            return null;
        }

        int[,] iFeatureAry = new int[3, 5];

        int _Row = 2;
        for (int i = 0; i < 3; i++)
        {
            IList _Data = (IList)lFeatureData[i];
            for (int j = 0; j < 5; j++)
            {
                iFeatureAry[_Row, j] = Convert.ToInt32(_Data[j]);
            }
            _Row--;
        }
        return iFeatureAry;
    }
    #endregion

}
