/*
 * Runs a bonus round of locking wilds and respins as a state machine driven once per frame. Update
 * calls GameProcess, which polls the STOP, DELAY and NONE states and moves INIT on, while
 * SwitchState runs each state's entry work and chains onward through Delay. EnterFeverGame starts
 * a round. In network mode it restores from supplied data, or it requests a level and waits in
 * SUSPEND until ReceiveFeverNextLevelDelegate fills the shared result, lock, line and win fields.
 * Offline it uses a fixed grid and GameData. Each pass runs SPIN, STOP, SHOWFEVER, SHOWLINE and
 * RESULT until respins reach zero, then END cleans up.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GodOfWild_FeverGame : FeverGameBase
{
    /// <summary>
    /// Values from INIT to END run in order from 0. DELAY and SUSPEND have fixed values, so
    /// SwitchState's cast to int gives the audio manager a stable music state for each.
    /// </summary>
    private enum GameState
    {
        NONE    = -1,

        INIT    = 0,
        RECOVERY,
        COMMENT,
        SPIN,
        STOP,
        SHOWFEVER,
        SHOWLINE,
        RESULT,
        END,

        DELAY   = 100,
        SUSPEND = 200
    }

    /// <summary>
    /// Keys of the key/value entries inside the server's fever_map list, read by SetLevelData and
    /// SetRecoverData.
    /// </summary>
    private enum FeverDataKey
    {
        NONE        = -1,
        WHEEL       = 1,        //轉輪狀態
        FEVER       = 2,        //惡魔輪
        BINGOLINE   = 3,        //中線
        WINS        = 4,        //此局獲得金額
        TOTALWIN    = 5,        //這一回合progressive得到總共金額
        RESPINTIMES = 6,        //剩餘轉輪次數
        LINEBET     = 7,        //下注
    }

    private enum ResultDataKey
    {
        NONE            = -1,
        TOTAL_WIN       = 1,
        BET             = 2,
    }

    /// <summary>
    /// Values of the server's fever_id, which choose how GetServerDataByKind parses the map.
    /// </summary>
    private enum FeverDataKind
    {
        NONE    = -1,
        LEVEL   = 1,
        RECOVER = 3,
        RESULT  = 4,
    }
    

    /// <summary>
    /// The grid is 5 wheels by 5 rows, and cell index = wheel * 5 + row. With _nFeverWheel at 4,
    /// the loops in LockFeverWild and CheckClientHaveFever run from 5 - 4 = 1 up to but not
    /// including 4. That covers only the inner 3x3 block: wheels 1 to 3, rows 1 to 3.
    /// </summary>
    private const int
    _nWheelLength = 5,
    _nSymbolLength = 5,
    _nFeverWheel = 4,
    _nQualifica = 3;

    /// <summary>
    /// Timeline frame where the looping part of the animation starts. COMMENT jumps the main
    /// timeline here, and RECOVERY jumps each restored wild here.
    /// </summary>
    private const int _nLoopAnimBegin = 40;

    // 用來掛遊戲物件用
    public GameObject ____________;
    //Host
    public MainGameHostPlus _Host;
    public IMainGameHost _IMainGameHost;

    //背景遊戲物件
    public GameObject _BackgroundNormal, _BackgroundDark, _FrameNormal, _FrameDark;
    //tag = Feverbar
    public GodOfWild_FeverBar _FeverGameBar;
    //主要音效控制
    
    public AudioManager _FeverAudioManager;

    /// <summary>
    /// Current state, read by GameProcess every frame. It is written only through SetGameState,
    /// which SwitchState also uses.
    /// </summary>
    private GameState _nGameState = GameState.NONE;
    //轉輪狀態
    private int[]
	_nLockWheelAry, _nResultAry,
	_nShowLineIDArray = null;
    //Show Bingo Data
    private int[,] _nShowBingoArray;
    //Bing Data
    private Dictionary<int, object> _nBingoLin = new Dictionary<int, object>();

    /// <summary>
    /// _dWin is the win of one spin. _dTotalWin is the running total shown to the player: it is
    /// summed locally offline, set by the server in network mode, and zeroed at END.
    /// </summary>
    private double _dWin, _dTotalWin;

    //feverwild charater's symbol
    public int
    FeverSymbolID = 1;
    //bet
    private float _fLineBet;

    public List<GameObject> _FeverSymbolArray = new List<GameObject>();

    private int _nSubGameState;

    
    /// <summary>
    /// Target state and wait time used while parked in DELAY. Delay sets both and resets _timer.
    /// </summary>
    private GameState _nNextGameState;
    private float _fLastTime, _fDelay, _fLastSyncMute;

    private int _nSymbolID = -1;

    private bool _bIsNetMode;

    private bool _bIsEnding;
    private bool _bIsStarted;
    private bool _bIsClientCheckFever = true;
    private bool _bIsRespin;

    private UITimeLine _timeLine;
    private Timer _timer = new Timer();

    /// <summary>
    /// Cell indices that are locked as wilds, added in order and never duplicated by LockFeverWild.
    /// _nLastWildIndexAry is the prefix of this list whose objects are already shown.
    /// ShowFeverSymbol depends on the first list only growing by append.
    /// </summary>
    private List<int> _nFeverWildIndexAry = new List<int>();
    private List<int> _nLastWildIndexAry = new List<int>();

    private List<GodOfWild_FeatureSymbol> _feverSymbols = new List<GodOfWild_FeatureSymbol>();

    /// <summary>
    /// Remaining respins. It starts at -1 and is set to 3 in COMMENT offline, or by the server's
    /// RESPINTIMES. RESULT spins again while it is above 0.
    /// </summary>
    private int _nRespin = -1;

    private int nCommadCount;

    //給連線處理的
    public override bool IsEnding
    {
        get { return _bIsEnding; }
    }

    //要不要client判斷有Fever
    public override bool IsClientCheckFever
    {
        get { return _bIsClientCheckFever; }
    }

    //音效是否撥放過
    private bool[] _bPlayFeverSound = { true, false, false, false, true};

    // Use this for initialization
    void Awake()
    {
        // Collect the feature components of non-null entries. Size _nLockWheelAry to the full
        // list, nulls included, so cell indices line up with _FeverSymbolArray.
        _timeLine = gameObject.GetComponent<UITimeLine>();
        
        int s = 0;
        foreach (var Symbol in _FeverSymbolArray)
        {
            if (Symbol != null)
            {
                _feverSymbols.Add(Symbol.GetComponent<GodOfWild_FeatureSymbol>());
            }
            s++;
        }
        _nLockWheelAry = new int[s];

        //connt mode determine
        _bIsNetMode = GameManager.m_bIsNetworkMode;
        GameReset();
        OpenTourSubWinObj(false);
    }

    void Start()
    {
        
    }

    void Update()
    {
        // Keep the fever audio's mute in step with the global sound setting. The check runs at
        // most once per second rather than every frame.
        GameProcess(_nGameState);
        if (Time.time - _fLastSyncMute >= 1)
        {
            _FeverAudioManager.SyncMute(!GameManager.Instance.m_bIsSoundOn);
            _fLastSyncMute = Time.time;
        }
        
    }

    void OnDestroy()
    {
        // Undoes the subscription made in EnterFeverGame. END does the same when a round ends
        // normally.
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
    }

    private void GameProcess(GameState nState)
    {
        switch (nState)
        {
            // While idle, watch the wheels as they brake. Wait until wheel 4 is no longer braking.
            // For each of wheels 1 to 3 that is braking and has not yet been checked, check its
            // result once for fever symbols.
            case GameState.NONE:
                if(m_WheelControl.m_WheelAry == null)
                {
                    return;
                }
                if (m_WheelControl.m_WheelAry[4].Status == Wheel.State.Breaking)
                {
                    return;
                }
                for (int i = 1; i < (m_WheelControl.m_WheelAry.Length - 1); i++)
                {
                    if (m_WheelControl.m_WheelAry[i].Status == Wheel.State.Breaking && !_bPlayFeverSound[i])
                    {
                        _bPlayFeverSound[i] = true;
                        PlayFeverModeSound(m_WheelControl.m_WheelAry[i].GetWheelNowResult());
                    }
                }

                // Wheel 0 spinning again means a new spin, so re-arm the once-per-wheel checks.
                // Slots 0 and 4 stay true, so those wheels never trigger.
                if (m_WheelControl.m_WheelAry[0].Status == Wheel.State.Rotating)
                {
                    _bPlayFeverSound = new bool[] { true, false, false, false, true };
                }
                break;
            case GameState.INIT:
                _bIsEnding = false;
                GameReset();
                SwitchState(GameState.COMMENT);
                break;

            case GameState.STOP:
                //轉輪非自由旋轉狀態時結束
                if (!m_WheelControl.IsAllStop())
                {
                    return;
                }
                Delay(1, GameState.SHOWFEVER);
                break;

            case GameState.END:
                break;

            case GameState.DELAY:

                // Once the timer passes _fDelay, enter the stored next state. The timer is reset
                // after the switch.
                if (_timer.IsAbove(_fDelay, true))
                {
                    SwitchState(_nNextGameState);
                    _timer.Reset();
                }
                break;

            case GameState.SUSPEND:
                {
                }
                break;
            default:
                break;
        }

    }

    private void SwitchState(GameState nState)
    {
        SwitchState(nState, true);
    }
    /// <summary>
    /// Entry actions for each state. bSyncMusic is false only from Delay, so parking in DELAY
    /// leaves the current music state alone. SPIN also sets SUSPEND directly for the same effect.
    /// </summary>
    private void SwitchState(GameState nState, bool bSyncMusic)
    {
        if (bSyncMusic)
        {
            _FeverAudioManager.SetMusicState((int)nState);
        }
        
        SetGameState(nState);
        _nSubGameState = 0;

        switch (nState)
        {
            // Intro of a round, reached from INIT. It darkens the background, plays the intro
            // sound and shows the respin bar. It then goes to SHOWFEVER, not SPIN, so the wilds of
            // the entry grid lock before the first spin.
            case GameState.COMMENT:    //切換到暗底

                //bg channge
                ChangeBackground(0);

                _timeLine.GotoAndPlayFrame(_nLoopAnimBegin);
                
                _FeverAudioManager.PlaySound(0);

                // Offline rounds get a fixed 3 respins, since no server supplies RESPINTIMES.
                if (_bIsClientCheckFever && !_bIsNetMode)
                {
                    _nRespin = 3;
                }
                if (!_FeverGameBar.IsDisplay)
                {
                    _FeverGameBar.Display(true);

                    _FeverGameBar.SetContent(_nRespin.ToString());
                }
                Delay(1, GameState.SHOWFEVER);
                break;
                
            // Marks that real spins have started, which SHOWLINE checks. Network mode requests the
            // result and parks in SUSPEND until the reply handler moves on. Offline it spends a
            // respin, builds the result locally and stops after 1 second. In network mode the bar
            // shows the count from before the reply.
            case GameState.SPIN:
                m_WheelControl.SpinAll(WheelController.SpinSpeed.Fast, Wheel.RotateDirection.Down);
                _bIsRespin = true;
                if (_bIsNetMode)
                {
                    SendCmdNextLevel();
                    SetGameState(GameState.SUSPEND);
                }
                else
                {
                    _nRespin--;
                    FakeServerSendNextLevel();
                    Delay(1, GameState.STOP);
                }

                _FeverGameBar.SetContent(_nRespin.ToString());
                break;

            case GameState.STOP:
                // Land the wheels on _nResultAry. GameProcess then waits for IsAllStop before
                // moving to SHOWFEVER.
                m_WheelControl.StopAll(_nResultAry, WheelController.StopMode.Faster);
                break;

            case GameState.SHOWFEVER:
                //show fever wild
                if (!_bIsNetMode)
                {
                    //server無資料用
                    _nLockWheelAry = SetLockWildAry(_nResultAry);
                }
                LockFeverWild(_nLockWheelAry);
                ChangeSymbolToWild();
                // No new wilds since the last show means a 0.1 second pause. New wilds get their
                // objects shown and a 2 second pause for their animation.
                if (_nLastWildIndexAry.Count == _nFeverWildIndexAry.Count)
                {
                    Delay(0.1f, GameState.SHOWLINE);
                }
                else
                {
                    Delay(2, GameState.SHOWLINE);
                    ShowFeverSymbol();
                }
                
                break;
            case GameState.SHOWLINE:
                //show bingo to screen, will delay show bingo, set show bingo aray to show bingo
                if (!_bIsRespin || _nBingoLin == null)
                {
                    Delay(0.5f, GameState.RESULT);
                    return;
                }

                // Network data arrives ready: entry 0 holds the line IDs and entry 1 the per-line
                // cell check array. Offline, entry 0 is a line count that GetLineShowArray expands
                // into line IDs, and entry 2 is this spin's win, added to the total.
                if (_bIsNetMode) {
                    _nShowLineIDArray = _nBingoLin[0] as int[];
                    _nShowBingoArray = _nBingoLin[1] as int[,];
                }
                else {
                    //for test
                    _nBingoLin = GetBingoAndWinNum(_nResultAry);
                    _dWin = _nBingoLin[2] == null ? 0 : (double)_nBingoLin[2];
                    _dTotalWin += _dWin;
                    _nShowBingoArray = _nBingoLin[1] as int[,];
                    _nShowLineIDArray = GetLineShowArray((int)_nBingoLin[0], _nShowBingoArray);
                }
                //Set bingo line aray
                SetBingoLineArray(_nShowLineIDArray, _nShowBingoArray);
                
                SetWinNum(_dTotalWin);
                ShowBingoAndWinNum(_dTotalWin);
                
                Delay(3, GameState.RESULT);
                break;

            case GameState.RESULT:
                
                // Clears the line display and the result before deciding whether to spin again or
                // end.
                StopShowBingo();
                _nResultAry = null;

                //Check Repsin, if _nRespin <= 0 -> game state END or restart SPIN
                if (_nRespin <= 0) 
                {
                    _FeverGameBar.Display(false);
                }

                if (_nRespin > 0)
                {
                    SwitchState(GameState.SPIN);
                }
                else
                {
                    SwitchState(GameState.END);
                }
                break;

            // Hides the wilds and restores the normal background. It clears the audio clip, flags,
            // command count and total, and unsubscribes from server replies. Re-arming the sound
            // flags happens after the switch to NONE, which has no entry actions of its own.
            case GameState.END:
                HideFeverSymbol();

                //切換到亮底
                ChangeBackground(1);
                //AudioManager 的runtime不用換了 
                _FeverAudioManager.StopMusic();
                _FeverAudioManager.GetComponent<AudioSource>().clip = null;
                _bIsRespin = false;
                _bIsEnding = true;
                nCommadCount = 0;
                _dTotalWin = 0;
                //清除事件 重新取消事件訂閱
                NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
                SwitchState(GameState.NONE);
                _bPlayFeverSound = new bool[] { true, false, false, false, true };
                break;

            // Resumes an interrupted round from RecoverGame's data. It redraws the stored grid,
            // locks and shows its wilds already looping from frame 40, and restores the dark
            // background, bar and total, then spins after 2 seconds.
            case GameState.RECOVERY:     //重練

                m_WheelControl.ChangeWheelSymbol(_nResultAry, _nWheelLength, _nSymbolLength);
                LockFeverWild(_nLockWheelAry);
                ShowFeverSymbol(false, _nLoopAnimBegin);
                ChangeBackground(0);
                _timeLine.GotoAndPlayFrame(42);
                _FeverGameBar.Display(true);
                _FeverGameBar.SetContent(_nRespin.ToString());
                SetWinNum(_dTotalWin);
                Delay(2, GameState.SPIN);

                break;
        }
    }

    private void SetGameState(GameState n)
    {
        _nGameState = n;
    }

    private void NextStep()
    {
        _nSubGameState++;
    }
    //遊戲物件呼叫的delay寫這裡比較好
    private void Delay(float fTime, GameState nNextState)
    {
        _nNextGameState = nNextState;
        _fDelay = fTime;
        _timer.Reset();
        SwitchState(GameState.DELAY, false);
    }

    private void OpenTourSubWinObj(bool bEnable)
    {
        if (TourSceneManager.Instance != null) TourSceneManager.Instance.OpenTourSubWinObj(bEnable);
    }

    private void SetTourSubWinScore(double dScore)
    {
        if (TourSceneManager.Instance != null) TourSceneManager.Instance.SetTourSubWinScore(dScore);
    }

    private void SetTourSubWinScoreToZero()
    {
        if (TourSceneManager.Instance != null) TourSceneManager.Instance.SetTourSubWinScoreToZero();
    }

    //0 => to dark, 1 => to normal
    private void ChangeBackground(int nChangeMode)
    {
        switch (nChangeMode)
        {
            case 0:
                {
                    TweenAlpha tweenAlpha = _BackgroundNormal.GetComponent<TweenAlpha>();
                    tweenAlpha.from = 1;
                    tweenAlpha.to = 0;

                    tweenAlpha = _FrameNormal.GetComponent<TweenAlpha>();
                    tweenAlpha.from = 1;
                    tweenAlpha.to = 0;

                    tweenAlpha = _BackgroundDark.GetComponent<TweenAlpha>();
                    tweenAlpha.from = 0;
                    tweenAlpha.to = 1;

                    tweenAlpha = _FrameDark.GetComponent<TweenAlpha>();
                    tweenAlpha.from = 0;
                    tweenAlpha.to = 1;
                }
                break;
            case 1:
                {
                    TweenAlpha tweenAlpha = _BackgroundNormal.GetComponent<TweenAlpha>();
                    tweenAlpha.from = 0;
                    tweenAlpha.to = 1;

                    tweenAlpha = _FrameNormal.GetComponent<TweenAlpha>();
                    tweenAlpha.from = 0;
                    tweenAlpha.to = 1;

                    tweenAlpha = _BackgroundDark.GetComponent<TweenAlpha>();
                    tweenAlpha.from = 1;
                    tweenAlpha.to = 0;

                    tweenAlpha = _FrameDark.GetComponent<TweenAlpha>();
                    tweenAlpha.from = 1;
                    tweenAlpha.to = 0;

                    _timeLine.GotoAndPlayFrame(80);
                }
                break;

        }
    }

    private void ResetLockWildAry()
    {
        for(int i = 0; i < _nLockWheelAry.Length; i++)
        {
            _nLockWheelAry[i] = -1;
        }
    }

    //show an lock wild symbol
    private void ShowFeverSymbol()
    {
        ShowFeverSymbol(true, 0);
    }
    /// <summary>
    /// Activates the object of each wild added since the last call, from index
    /// _nLastWildIndexAry.Count onward, and records it as shown. If bIsBegin is false, each
    /// animation jumps to nBeginFrame instead of playing from the start. An index with no matching
    /// object is logged and skipped.
    /// </summary>
    private void ShowFeverSymbol(bool bIsBegin, int nBeginFrame)
    {
        if (_nLockWheelAry == null && _nLockWheelAry.Length <= 0) return;
        //check _nLastWildIndexAry i =? _nFeverWildIndexAry
        if (_nFeverWildIndexAry.Count == _nLastWildIndexAry.Count) return;

        for (int i = _nLastWildIndexAry.Count; i < _nFeverWildIndexAry.Count; i++)
        {
            try
            {
                _nSymbolID = _nFeverWildIndexAry[i];
                //play wild anime
                _FeverSymbolArray[_nSymbolID].SetActive(true);

                _nLastWildIndexAry.Add(_nFeverWildIndexAry[i]);
                if (!bIsBegin)
                {
                    _FeverSymbolArray[_nSymbolID].GetComponent<UITimeLine>().GotoAndPlayFrame(nBeginFrame);
                }
		    }
		    catch (Exception ex)
		    {
			    Debug.Log (ex.Message + "Fever wild index: " + _nSymbolID, Debug.PrintLevel.all);
		    }
        }
    }

    //hide all fever symbol
    private void HideFeverSymbol()
    {
        foreach (GameObject go in _FeverSymbolArray)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }
        SetTourSubWinScoreToZero();
        OpenTourSubWinObj(false);
    }

    /// <summary>
    /// Counts fever symbols in one wheel's result, skipping its first and last entries. For a
    /// 5-symbol wheel that means rows 1 to 3. Three of them, a full inner column, plays sound 2
    /// through the shared AudioManager rather than _FeverAudioManager.
    /// </summary>
    private void PlayFeverModeSound(int[] wheel)
    {
        int nFeverSymbolCount = 0;
        for(int i = 1;i < wheel.Length - 1; i++)
        {
            if(wheel[i] == FeverSymbolID)
            {
                nFeverSymbolCount ++;
            }
        }

        if(nFeverSymbolCount >= 3)
        {
            AudioManager.Instance.PlaySound(2);
        }
        
    }

    private void StopShowBingo()
    {
        SetWinNum(_dTotalWin);
        m_AwardControl.StopAwardDisplaySequence();
    }

    /// <summary>
    /// Tournament play writes the amount to the tournament sub-win display. Otherwise it goes to
    /// GameData.WinNum. The award display is refreshed in both cases.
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
        m_AwardControl.UpdateWinNumbers();
    }

    private void ShowBingoAndWinNum(double dWinNum)
    {
        // Negative amounts show nothing. Otherwise the award sequence runs once, without scatter
        // or line frames.
        if (dWinNum < 0) return;
        m_AwardControl.loopShowAward = false;
        m_AwardControl.showScatterFrames = false;
        m_AwardControl.showLineAwardFrames = false;
        m_AwardControl.StartAwardDisplaySequence();
    }

    //if client haven't recive feverdata, transform fever symbol to wild symbol    represent _nFeverWildIndexAry to lock symbols
    private void ChangeSymbolToWild()
    {
        if (_nLockWheelAry == null && _nLockWheelAry.Length <= 0) return;
        for (int i = 0; i < _nFeverWildIndexAry.Count; i++)
        {
            try
            {
                _nSymbolID = _nFeverWildIndexAry[i];
                if (_nLockWheelAry[_nSymbolID] == 1)
                {
                    int _wheel = _nSymbolID / 5;
                    int _symbolIndex = _nSymbolID - (_wheel * 5);
                    m_WheelControl.ChangeWheelSymbol(_wheel, _symbolIndex, FeverSymbolID);
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message + ": SymbolIndex " + _nFeverWildIndexAry[i], Debug.PrintLevel.all);
            }
        }
    }

    //狀態轉換時 server暫時無資料用
    //server fever data to client format.
    private int[] ChangeResultByFeverData(int[] nResultData)
    {
        int[]
        nFinalResult = nResultData;
        for (int i = 0; i < _nFeverWildIndexAry.Count; i++ )
        {
            nFinalResult[_nFeverWildIndexAry[i]] = GameData.Instance.WildID;
        }
        return nFinalResult;
    }

    //生一個數據來鎖wild symble
    private int[] SetLockWildAry(int[] nResultData)
    {
        int[]
        nFinalResult = new int[nResultData.Length];
        for(int i = 0; i < nResultData.Length; i ++)
        {
            nFinalResult[i] = (nResultData[i] == 1) ? 1 : -1;
        }

        return nFinalResult;
    }

    //find lock index and put into _nFeverWildIndexAry
    private void LockFeverWild(int[] nLockAry)
    {
        if (_nLockWheelAry == null && _nLockWheelAry.Length <= 0)
        {
            return;
        }
        for (int _wheel = _nSymbolLength - _nFeverWheel; _wheel < _nSymbolLength - 1; _wheel ++)
        {
            for (int _symbolIndex = _nWheelLength - _nFeverWheel; _symbolIndex < _nWheelLength - 1; _symbolIndex ++)
            {
                try
                {
                    _nSymbolID = _wheel * 5 + _symbolIndex;
                    if(nLockAry[_nSymbolID] == 1 && !_nFeverWildIndexAry.Contains(_nSymbolID))
                    {
                        _nFeverWildIndexAry.Add(_nSymbolID);
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.Message + " _Wheel: " + _wheel + " , _SymbolIndex: " + _symbolIndex, Debug.PrintLevel.all);
                }
            }
        }
        
    }

    /// <summary>
    /// Rounds f to acc decimal places with Mathf.Round. For example, 1.2345 with acc 2 becomes
    /// 123.45, rounds to 123, and gives 1.23.
    /// </summary>
    private float GetDecimal(float f, int acc)
    {
        float mul = f * Mathf.Pow(10, acc);
        return Mathf.Round(mul) / Mathf.Pow(10, acc);
    }

    /// <summary>
    /// Offline source of a spin result: the reel symbols from GameData, with every locked cell
    /// overwritten by WildID.
    /// </summary>
    private void FakeServerSendNextLevel()
    {
        _nResultAry = GameData.Instance.getStopReelSymbol();
        _nResultAry = ChangeResultByFeverData(_nResultAry);
    }

    /// <summary>
    /// Asks GameData for line data for the current _nResultAry with FeverSymbolID. SHOWLINE reads
    /// entries 0, 1 and 2 of the result.
    /// </summary>
    private Dictionary<int, object> GetBingoAndWinNum(int[] nResultAry)
    {
        return GameData.Instance.GetBingoLineData(_nResultAry, FeverSymbolID);
    }

    /// <summary>
    /// Clears wild, line and display state for a new round. It shows the tournament sub-win display
    /// only in tournament play.
    /// </summary>
    private void GameReset()
    {
        if (_nFeverWildIndexAry != null)
        {
            _nFeverWildIndexAry.Clear();
        }
        if (_nLastWildIndexAry != null)
        {
            _nLastWildIndexAry.Clear();
        }
        if (_nBingoLin != null)
        {
            _nBingoLin.Clear();
        }
        _nShowBingoArray = null;
        _nShowLineIDArray = null;
        _bPlayFeverSound = new bool[] { true, false, false, false, true };
        SetTourSubWinScoreToZero();
        if (GameData.Instance.IsTournament)
        {
            OpenTourSubWinObj(true);
        }
        else
        {
            OpenTourSubWinObj(false);
        }
    }

    //return can play fever wild or not
    public override bool CheckClientHaveFever(int[] nResultAry)
    {
        for (int _wheel = _nSymbolLength - _nFeverWheel; _wheel < _nSymbolLength - 1; _wheel++)
        {
            int nFeverCount = 0;
            for (int _symbolIndex = _nWheelLength - _nFeverWheel; _symbolIndex < _nWheelLength - 1; _symbolIndex++)
            {
                int nSymbolID = _wheel * 5 + _symbolIndex;
                if (nResultAry[nSymbolID] == FeverSymbolID)
                {
                    nFeverCount++;
                }
            }

            if (nFeverCount >= 3)
            {
                return true;
            }
        }
        return false;
    }

    //use this data to test fever speical picture
    public override int[] GetClientAssignFeverData()
    {
        
        int[] nResult = new int[]{ 1, 18, 11, 17, 1,
                                   11, 1 , 1 , 1 , 10,
	                               14, 12, 10, 17, 11,
	                               18, 13, 10, 11, 12,
	                               1 , 18, 17, 15, 1  };
        return nResult;
    }

    /// <summary>
    /// Picks up to showCount lines, in order, whose first check cell is not -1. For each picked
    /// line it marks which columns are part of the win in the award frame list. The returned array
    /// keeps unfilled slots at 0 when fewer lines qualify.
    /// </summary>
    private int[] GetLineShowArray(int showCount, int[,] checkArray) {
        int[] lineIndexArray = new int[showCount];
        int index = 0;
        for (int i = 0; i < m_AwardControl.Lines.Length; i++) {
            if (checkArray[i, 0] != -1 && index < showCount) {
                lineIndexArray[index] = i;
                index++;
                bool[] awardFrameMatchList = m_AwardControl.GetAwardFrameMatchList(i);
                if (awardFrameMatchList != null) {
                    for (int j = 0; j < awardFrameMatchList.Length; j++) {
                        if (checkArray[i, j] != -1) {
                            awardFrameMatchList[j] = true;
                        } else {
                            awardFrameMatchList[j] = false;
                        }
                    }
                }
            }
        }
        return lineIndexArray;
    }

    /// <summary>
    /// The result is stored by wheel, but the symbol table is indexed [row, wheel], so each cell is
    /// transposed. For example, index 7 (wheel 1, row 2) goes to symbolArray[2, 1].
    /// </summary>
    private void SetBingoLineArray(int[] nShowLineAry, int[,] nCheckAry) {
        m_AwardControl.AwardLineIDAry = nShowLineAry;
        int[,] symbolArray = new int[5, 5];
        for (int i = 0; i < _nResultAry.Length; i++) {
            int wheel = i / 5;
            int symbolIndex = i % 5;
            symbolArray[symbolIndex, wheel] = _nResultAry[i];
        }
        m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID(nShowLineAry, symbolArray, nCheckAry);
    }

    //enter feverGame UI
    public override void EnterFeverGame(IDictionary dataDic)
    {
        Debug.Log("ENTER_FEVER_GAME , command number: " + nCommadCount.ToString(), Debug.PrintLevel.all);
        nCommadCount++;
        _bIsEnding = false;
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += ReceiveFeverNextLevelDelegate;
        GameReset();

        if (_bIsNetMode)
        {
            if (dataDic != null && dataDic.Count > 0)
            {
                RecoverGame(dataDic);
                SwitchState(GameState.RECOVERY);
            }
            else
            {
                SendCmdNextLevel();
                SwitchState(GameState.SUSPEND);
            }
            
        }
        else
        {
            _nResultAry = GetClientAssignFeverData();
            LockFeverWild(_nResultAry);
            SwitchState(GameState.INIT);
        }
    }


    //Server Receive Data Delegate
    private void ReceiveFeverNextLevelDelegate(object sender, EventArgs e)
    {
        
        // Parses fever_map by its fever_id kind. A respin count of at least _nQualifica (3) goes
        // through INIT, which resets the wild lists and replays the intro. Lower counts go to STOP
        // to land the wheels on the received result.
        NetworkConnt.ReceiveFeverNextLevelArgs args = e as NetworkConnt.ReceiveFeverNextLevelArgs;
        IList fever_data = (IList)args.m_FeverData["fever_map"];
        if (fever_data != null)
        {
            int fever_id = Convert.ToInt16(args.m_FeverData["fever_id"]);
            GetServerDataByKind(fever_id, fever_data);

            Debug.Log("This receiveData respin: " + _nRespin, Debug.PrintLevel.all);

            if (_nRespin >= _nQualifica)
            {
                Delay(1.5f, GameState.INIT);
            }
            else
            {
                Delay(1, GameState.STOP);
            }
            
        }
        else {
            Debug.LogError("FeverData error");
            return;
        }
    }

    private void RecoverGame(IDictionary dicData)
    {
        IList recoverArray = (IList)dicData["fever_map"];
        if (recoverArray == null || recoverArray.Count <= 0)
        {
            Debug.Log(" ===== No define recovery data can use!!!! ", Debug.PrintLevel.all);
            return;
        }

        SetRecoverData(recoverArray);
    }

    private void SendCmdNextLevel()
    {
        if (GameData.Instance.IsTournament)
        {
            NetworkConnt.Instance.sendTourFeverGameNextLevel(0, PlayerData.Instance.m_iTicketSerialID);
        }
        else
        {
            NetworkConnt.Instance.sendFeverGameNextLevel(0/*Bet*/);
        }
    }

    /// <summary>
    /// LEVEL and RESULT share the full parser. RECOVER uses the reduced one, and other kinds are
    /// only logged.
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
            default:
                Debug.LogError("* This FeverDataKind type not define!!!");
                break;
        }
    }

    /// <summary>
    /// Each entry is a dictionary with key and value, and later entries with the same key overwrite
    /// earlier ones. Keys without a case, LINEBET included, are ignored.
    /// </summary>
    private void SetLevelData(IList lData)
    {
        foreach (IDictionary field in lData)
        {
            int key = Convert.ToInt32(field["key"]);
            switch ((FeverDataKey)key)
            {
                case FeverDataKey.WHEEL:
                    _nResultAry = FeverData.Instance.GetWheelDataToArray((IList)field["value"]);
                    break;
                case FeverDataKey.FEVER:
                    _nLockWheelAry = FeverData.Instance.GetWheelDataToArray((IList)field["value"]);
                    break;
                case FeverDataKey.BINGOLINE:
                    _nBingoLin = FeverData.Instance.GetBingoLineArray((IList)field["value"]);
                    break;
                case FeverDataKey.WINS:
                    _dWin = Convert.ToDouble(field["value"]);
                    break;
                case FeverDataKey.TOTALWIN:
                    _dTotalWin = Convert.ToDouble(field["value"]);
                    break;
                case FeverDataKey.RESPINTIMES:
                    _nRespin = Convert.ToInt16(field["value"]);
                    break;
            }
        }
    }

    /// <summary>
    /// Reads only the grid, locks, total win and respin count, which is all that RECOVERY redraws.
    /// Line and per-spin win entries are ignored.
    /// </summary>
    private void SetRecoverData(IList lData)
    {
        foreach (IDictionary field in lData)
        {
            int key = Convert.ToInt32(field["key"]);
            switch ((FeverDataKey)key)
            {
                case FeverDataKey.WHEEL:
                    _nResultAry = FeverData.Instance.GetWheelDataToArray((IList)field["value"]);
                    break;
                case FeverDataKey.FEVER:
                    _nLockWheelAry = FeverData.Instance.GetWheelDataToArray((IList)field["value"]);
                    break;
                case FeverDataKey.TOTALWIN:
                    _dTotalWin = Convert.ToDouble(field["value"]);
                    break;
                case FeverDataKey.RESPINTIMES:
                    _nRespin = Convert.ToInt16(field["value"]);
                    break;
            }
        }
    }

}
