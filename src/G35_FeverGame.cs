/*
 * Runs the fever bonus round on a grid of 15 wheels as a state machine driven from Update.
 * SwitchState does the one-time entry work for a state, GameProcess polls the few states that wait
 * (INIT, STOP, DELAY), and Delay parks the machine in DELAY until a timer passes and then enters
 * the queued state. EnterFeverGame subscribes to wheel and network events, resets round data and
 * then starts in one of two ways: offline from a fixed client grid, or in network mode by
 * recovering from supplied data or by requesting a level and suspending until
 * ReceiveFeverNextLevelDelegate fills the shared fields. Each spin turns only unlocked wheels, and
 * any wheel that stops on the trigger symbol joins the lock list. The spins repeat while new locks
 * appear; then the round shows line wins or an overall total before END unsubscribes from events.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using SlotGame;
using Book;

public class G35_FeverGame : FeverGameBase
{
    #region // 寫死   
    private const int cons_wheelAmount = 15;
    private const int cons_symbolAmount = 3;
    private const int cons_wheelRows = 3;
    private const int cons_wheelColumns = 5;
    /// <summary>
    /// Positions that CheckClientHaveFever requires to hold the symbol at position 0, matched in
    /// ascending order; every other position must hold a different symbol.
    /// </summary>
    private int[] m_nFeverLockID = { 0, 2, 12, 14 };
    #endregion

    #region //　公版
    /// <summary>
    /// Values of the "key" field in each server fever map entry; SetFeverData copies the value of
    /// each key it recognises into a field.
    /// </summary>
    private enum FeverDataKey
    {
        NONE = -1,
        WHEEL = 1,
        LCOKED = 2,
        TIP = 3,
        BINGOLINE = 4,
        TOTALWIN = 5,
        SYMBOL = 6,
        ISOVERALL = 7,//是否結算 bool true or false
        PERLINEBET = 8,//後端資料 每線金額 
    }
    /// <summary>
    /// Values of the server's "fever_id". GetServerDataByKind stores data the same way for LEVEL,
    /// RECOVERY, RESULT and INIT, while ReceiveFeverNextLevelDelegate restarts at INIT for an INIT
    /// reply and goes to STOP for any other kind.
    /// </summary>
    private enum FeverDataKind
    {
        NONE = -1,
        LEVEL = 2,
        RECOVERY = 3,
        RESULT = 4,
        INIT = 5,
    }
    /// <summary>
    /// States of the round. The entry work for each is in SwitchState, and GameProcess acts each
    /// frame only in INIT, STOP and DELAY. Other states either queue a Delay on entry or sit until
    /// an outside call, as SUSPEND does until network data arrives.
    /// </summary>
    private enum FeverState
    {
        NONE = -1,
        INIT = 0,
        RECOVERY = 1,
        COMMENT = 2,
        BEGINANIM = 3,
        SPIN = 4,
        STOP = 5,
        FLASH = 6,
        SHOWFEVER = 7,
        SHOWLINE = 8,
        OVERALL = 9,
        RESULT = 10,
        END = 11,
        DELAY = 100,
        SUSPEND = 200,
    }
    /// <summary>
    /// Used as integer keys into the bingo line dictionary: key 0 holds the line count or line
    /// list, key 1 the hit matrix and key 2 the total win for offline results.
    /// </summary>
    private enum ResultDataKey
    {
        NONE = -1,
        TOTAL_WIN = 1,
        BET = 2,
    }

    #endregion

    #region - Sbject -

    [Header("Objects")]
    public WheelController_Grid _WheelControl;
    
    public List<G35_FeverSymbol> _FeverSymbols = new List<G35_FeverSymbol>();
    public List<G35_MG_FeverTip> _FeverTips = new List<G35_MG_FeverTip>();
    public List<UISprite> _FeverFrames = new List<UISprite>();
    public G35_MG_FeverReel _FeverReelObj;
    public G35_MG_OverallNumber _OverNumberObj;

    private bool m_bIsClientCheckFever = true;/* TRUE>= clientCheck that could fever FALSE>=Server_Check_Fever*/
    public override bool IsClientCheckFever { get { return m_bIsClientCheckFever; } }
    private bool _bIsEnding = false;
    public override bool IsEnding { get { return _bIsEnding; } }
    private bool _bIsStarted = false;

    /// <summary>
    /// m_State is what GameProcess polls each frame; m_NextState is only the target queued by
    /// Delay.
    /// </summary>
    private FeverState m_State = FeverState.NONE;
    private FeverState m_NextState = FeverState.NONE;

    /// <summary>
    /// Measures time spent in DELAY; Delay resets it and GameProcess compares it with m_fDelay.
    /// </summary>
    private Timer m_timer = new Timer();
    private bool m_bIsNetMode = false;
    /// <summary>
    /// Set by GetFeverLockIndex when a new wheel locks and cleared on each SPIN entry, so in
    /// SHOWFEVER it means the last stop added at least one lock.
    /// </summary>
    private bool m_bIsRespin = false;
    /// <summary>
    /// Computed offline as all 15 wheels locked; in network mode it comes from the ISOVERALL key.
    /// </summary>
    private bool m_bIsOverAll = false;
    private float m_fDelay;

    /// <summary>
    /// Wheel indices locked on the trigger symbol; during a round entries are only appended, in the
    /// order they are found.
    /// </summary>
    private List<int> m_nFeverIndexList = new List<int>();
    /// <summary>
    /// Locked indices already shown; its count marks where ShowFeverSymbolAnim starts reading
    /// m_nFeverIndexList.
    /// </summary>
    private List<int> m_nLastSymbolIndexList = new List<int>();
    /// <summary>
    /// Wheel indices still spinning; Spin and Stop act only on these.
    /// </summary>
    private List<int> m_nNotFeverIndexList = new List<int>();
    /// <summary>
    /// Bingo line data keyed by the ResultDataKey values; filled from the server BINGOLINE key or
    /// computed offline in SHOWLINE.
    /// </summary>
    private Dictionary<int, object> m_nBingoLin = new Dictionary<int, object>();

    private double m_dWin;
    private double m_dTotalWin;
    private int m_nRespinTimes;
    private int[] m_nFeverLockAry;
    private int[] m_nTipIndexAry;
    /// <summary>
    /// Full result grid with three entries per wheel for 15 wheels, of which GetReelResultAry reads
    /// the middle one.
    /// </summary>
    private int[] m_nResultAry;
    private int[] m_nShowLineIDAry;
    private int[,] m_nShowBingoAry;
    /// <summary>
    /// Symbol that locks a wheel; set by CheckClientHaveFever or the server SYMBOL key and compared
    /// in GetFeverLockIndex.
    /// </summary>
    private int m_nTriggerID;
    #endregion

    #region - Unity API -

    /// <summary>
    /// Reads the network mode once here, so the rest of the round uses that value; also hides the
    /// tournament sub-win display.
    /// </summary>
    void Awake()
    {
        m_bIsNetMode = GameManager.m_bIsNetworkMode;
        OpenTourSubWinObj(false);
    }

    /// <summary>
    /// Drives the state machine once per frame.
    /// </summary>
    void Update()
    {
        GameProcess(m_State);
    }

    /// <summary>
    /// Removes the same handlers that EnterFeverGame adds; a new delegate for the same method on
    /// the same instance compares equal, so -= removes the existing subscription.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < _WheelControl.Wheels.Length; i++)
        {
            _WheelControl.Wheels[i].Event_PlaySymbolBingo -= new System.Action<int>(PlayAllSameBingoEff);
        }
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= new System.EventHandler(ReceiveFeverNextLevelDelegate);
    }

    #endregion

    #region - Wheel Event -

    /// <summary>
    /// Handler for a wheel's bingo event: shows that wheel's fever symbol, frame and tip and plays
    /// the markup sound. The wheel number indexes all three lists directly, so each must hold one
    /// entry per wheel.
    /// </summary>
    private void PlayAllSameBingoEff(int WheelNo)
    {
        _FeverSymbols[WheelNo].Display(true);
        _FeverFrames[WheelNo].enabled = true;
        _FeverTips[WheelNo].Play();
        MonoSingleton<BgmManager>.Instance.PlayBgm("feverMarkup");
    }

    #endregion

    #region - Game Process -

    /// <summary>
    /// Per-frame polling. STOP waits until every wheel reports stopped and then queues SHOWFEVER
    /// for 2 seconds later; DELAY switches to the queued state once the timer passes m_fDelay.
    /// </summary>
    private void GameProcess(FeverState nState)
    {
        switch (nState)
        {
            case FeverState.INIT:
                _bIsEnding = false;
                SwitchState(FeverState.COMMENT);
                break;
            case FeverState.STOP:
                if (!_WheelControl.IsAllStop())
                {
                    return;
                }
                else
                {
                    Delay(2.0f, FeverState.SHOWFEVER);
                }
                break;
            case FeverState.SUSPEND:
                break;
            case FeverState.DELAY:
                if (m_timer.IsAbove(m_fDelay, true))
                {
                    SwitchState(m_NextState);
                    m_timer.Reset();
                }
                break;
        }
    }

    /// <summary>
    /// Sets the state and runs its one-time entry work. Most branches end by calling Delay, which
    /// calls this method again with DELAY, so the state becomes DELAY while the target waits in
    /// m_NextState.
    /// </summary>
    private void SwitchState(FeverState nState)
    {
                SetFeverState(nState);
                switch (nState)
                {
                    case FeverState.COMMENT:
                        Delay(0.5f, FeverState.BEGINANIM);
                        break;
                    case FeverState.BEGINANIM:
                        _FeverReelObj.PlayAnim();
                        // Also rebuilds the locked and still-spinning lists from
                        // m_nFeverIndexList.
                        BeginFeverSymbolAnim();
                        Delay(4.5f, FeverState.SPIN);
                        break;
                    case FeverState.SPIN:
                        Spin();
                        // Cleared after Spin so that only locks found at the coming stop count as
                        // new.
                        m_bIsRespin = false;
                        if (m_bIsNetMode)
                        {
                            // Network mode waits in SUSPEND for the server's next result, and
                            // ReceiveFeverNextLevelDelegate then moves on to STOP.
                            FeverSendNextLevel(0);
                            SetFeverState(FeverState.SUSPEND);
                        }
                        else
                        {
                            // Offline, the spin count picks one of the fixed next-level grids.
                            // m_nRespinTimes is only increased here, so the cap of 5 in SHOWFEVER
                            // applies only offline.
                            m_nRespinTimes += 1;
                            AssignFeverSymbolNextLevel(m_nRespinTimes);
                            Delay(1.0f, FeverState.STOP);
                        }
                        break;
                    case FeverState.STOP:
                        // Locks are added first while the newly locked wheels are still in the
                        // spinning list, so Stop also halts those wheels on their result.
                        GetFeverLockIndex(GetReelResultAry(m_nResultAry));
                        Stop();
                        break;

                    case FeverState.SHOWFEVER:
                        ShowFeverSymbolAnim();
                        if (!m_bIsNetMode)
                        {
                            m_bIsOverAll = m_nFeverIndexList.Count == 15 ? true : false;
                        }
                        // Spins again only when the last stop added a lock and the round is not
                        // overall; offline, the 5th spin goes to SHOWLINE even if it added locks.
                        if (m_bIsRespin && !m_bIsOverAll && m_nRespinTimes != 5)
                        {
                            Delay(2.0f, FeverState.SPIN);
                        }
                        else
                        {
                            Delay(2.0f, FeverState.SHOWLINE);
                        }
                        break;
                    case FeverState.SHOWLINE:
                        MonoSingleton<BgmManager>.Instance.StopBgm("FeverGameBgm");
                        DisappearFeverTips();
                        if (m_bIsOverAll)
                        {
                            // The overall total is cast to int for display, so any fractional part
                            // is dropped.
                            _OverNumberObj.SetWinNumber((int)m_dTotalWin);
                            MonoSingleton<BgmManager>.Instance.PlayBgm("FeverResultBgm");
                            Delay(1.0f, FeverState.OVERALL);
                        }
                        else
                        {
                            // Without bingo data the round goes straight to RESULT; return here
                            // has the same effect as break.
                            if (m_nBingoLin == null) { Delay(0.5f, FeverState.RESULT); return; }
                            if (m_bIsNetMode)
                            {
                                // From the server, key 0 already holds the list of line indices to
                                // show.
                                m_nShowLineIDAry = m_nBingoLin[0] as int[];
                                m_nShowBingoAry = m_nBingoLin[(int)ResultDataKey.TOTAL_WIN] as int[,];
                            }
                            else
                            {
                                // Offline, lines are computed from the middle entries of the grid.
                                // Key 0 is then a count that GetLineShowArray turns into line
                                // indices, and key 2 is the total win.
                                m_nBingoLin = GetBingoAndWinNum(GetReelResultAry(m_nResultAry));
                                m_nShowBingoAry = m_nBingoLin[(int)ResultDataKey.TOTAL_WIN] as int[,];
                                m_nShowLineIDAry = GetLineShowArray((int)m_nBingoLin[0], m_nShowBingoAry);
                                m_dTotalWin = (double)m_nBingoLin[(int)ResultDataKey.BET];
                            }
                            SetBingoLineArray(m_nShowLineIDAry, m_nShowBingoAry);
                            SetWinNum(m_dTotalWin);
                            ShowBingoAndWinNum(m_dTotalWin);
                            Delay(3.0f, FeverState.RESULT);
                        }
                        break;
                    case FeverState.OVERALL:
                        _OverNumberObj.Display(true);
                        _OverNumberObj.PlayCalculateScore(5.0f);
                        // Waits 8 seconds, longer than the 5-second count, before RESULT.
                        Delay(8.0f, FeverState.RESULT);
                        break;
                    case FeverState.RESULT:
                        StopShowBingo();
                        StopFeverSymbolAnim();
                        // Cleared so that a later round starts from a grid supplied by the client
                        // data, the server or recovery.
                        m_nResultAry = null;
                        if (m_bIsOverAll)
                        {
                            _OverNumberObj.Display(false);
                            MonoSingleton<BgmManager>.Instance.StopBgm("FeverResultBgm");
                        }
                        // END is entered directly, not through Delay.
                        SwitchState(FeverState.END);
                        break;
                    case FeverState.END:
                        // Nothing polls END, so the machine stays idle here until EnterFeverGame
                        // runs again; IsEnding exposes this flag.
                        _bIsEnding = true;
                        for (int i = 0; i < _WheelControl.Wheels.Length; i++)
                        {
                            _WheelControl.Wheels[i].Event_PlaySymbolBingo -= new System.Action<int>(PlayAllSameBingoEff);
                        }
                        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= new System.EventHandler(ReceiveFeverNextLevelDelegate);
                        break;
                    case FeverState.RECOVERY:
                        // Locks wheels from the server's LCOKED array, which GetFeverLockIndex
                        // reads as 15 values compared with m_nTriggerID.
                        m_nResultAry = null;
                        GetFeverLockIndex(m_nFeverLockAry);
                        MonoSingleton<BgmManager>.Instance.PlayBgm("FeverGameBgm");
                        Delay(0.1f, FeverState.BEGINANIM);
                        break;
                }
    }

    private void SetFeverState(FeverState nState)
    {
        m_State = nState;
    }

    /// <summary>
    /// Queues nNextState after fTime seconds and switches to DELAY at once; code after the call
    /// still runs, but in the DELAY state.
    /// </summary>
    private void Delay(float fTime, FeverState nNextState)
    {
        m_NextState = nNextState;
        m_fDelay = fTime;
        m_timer.Reset();
        SwitchState(FeverState.DELAY);
    }
    #endregion

    /// <summary>
    /// Clears all per-round data. EnterFeverGame calls it before any locks are computed, so lists
    /// from an earlier round do not carry over.
    /// </summary>
    private void GameReset()
    {
        m_nRespinTimes = 0;
        m_dWin = 0;
        m_dTotalWin = 0;
        m_bIsOverAll = false;
        if (m_nFeverIndexList != null) { m_nFeverIndexList.Clear(); }
        if (m_nLastSymbolIndexList != null) { m_nLastSymbolIndexList.Clear(); }
        if (m_nNotFeverIndexList != null) { m_nNotFeverIndexList.Clear(); }
        if (m_nBingoLin != null) { m_nBingoLin.Clear(); }
        m_nShowBingoAry = null;
        m_nShowLineIDAry = null;
    }

    #region - Spin & Stop -

    /// <summary>
    /// Spins only unlocked wheels and hides all tips; locked wheels stay in place.
    /// </summary>
    private void Spin()
    {
        for (int i = 0; i < m_nNotFeverIndexList.Count; i++)
        {
            _WheelControl.SpinSingle(m_nNotFeverIndexList[i], WheelSpeed.Slow, Wheel_Grid.RotateDirection.Down, GamePlayMode.Normal);
        }
        DisappearFeverTips();
    }

    /// <summary>
    /// Stops the spinning wheels on m_nResultAry and passes the locked indices as well.
    /// </summary>
    private void Stop()
    {
        _WheelControl.StopRotatingWheels(m_nNotFeverIndexList, m_nResultAry, GamePlayMode.FeverGame, m_nFeverIndexList);
    }

    #endregion 

    #region - Data -

    /// <summary>
    /// Computes line data for the 15 middle-entry values using the inherited fever ID.
    /// </summary>
    private Dictionary<int, object> GetBingoAndWinNum(int[] nResultAry)
    {
        return GameData.Instance.GetBingoLineData_Grid(nResultAry, iFeverID, 3, 5, 3);
    }

    /// <summary>
    /// Returns the first showCount line indices whose row in checkArray does not start with -1. For
    /// each of them it sets the award frame match flags per column, true where that cell is not -1.
    /// With showCount 2 and rows 3 and 7 hit, the result is {3, 7}; if fewer rows hit than
    /// showCount, the remaining entries stay 0.
    /// </summary>
    private int[] GetLineShowArray(int showCount, int[,] checkArray)
    {
        int[] _showLine = new int[showCount];
        int _lineIndex = 0;
        for (int i = 0; i < m_AwardControl.Lines.Length; i++)
        {
            if (checkArray[i, 0] != -1)
            {
                if (_lineIndex < showCount)
                {
                    _showLine[_lineIndex] = i;
                    _lineIndex++;
                    // 賦予-AwardFrame符合項
                    bool[] _matchArray = m_AwardControl.GetAwardFrameMatchList(i);
                    if (_matchArray != null)
                    {
                        for (int p = 0; p < _matchArray.Length; p++)
                        {
                            if (checkArray[i, p] != -1)
                            {
                                _matchArray[p] = true;
                            }
                            else
                            {
                                _matchArray[p] = false;
                            }
                        }
                    }
                }
            }
        }
        return _showLine;
    }

    /// <summary>
    /// Hands the line list to the award control and builds a 3 by 5 grid of the middle entries so
    /// symbol IDs along each line can be looked up.
    /// </summary>
    private void SetBingoLineArray(int[] nShowLineAry, int[,] nCheckAry)
    {
        m_AwardControl.AwardLineIDAry = nShowLineAry;

        int[,] _nAllreelArray = new int[3, 5];
        int[] _nResultReelArray = GetReelResultAry(m_nResultAry);
        for (int i = 0; i < _nResultReelArray.Length; i++)
        {
            // This maps the flat index to [row, column] for display. For example, i = 7 gives
            // column 2 and row 1.
            int _columnIndex = i / 3;
            int _rowIndex = i % 3;
            _nAllreelArray[_rowIndex, _columnIndex] = _nResultReelArray[i];
        }
        //設定 m_AwardControl.AwardLineSymbolAry 參數值
        m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID_Grid(nShowLineAry, _nAllreelArray, nCheckAry, null, null);
    }

    /// <summary>
    /// Writes the final total back before stopping the award sequence.
    /// </summary>
    private void StopShowBingo()
    {
        SetWinNum(m_dTotalWin);
        m_AwardControl.StopAwardDisplaySequence();
    }

    /// <summary>
    /// In a tournament the global win number is left as it is; the award numbers are refreshed in
    /// both cases.
    /// </summary>
    private void SetWinNum(double dMoney)
    {
        if (GameData.Instance.IsTournament)
        {
        }
        else
        {
            GameData.Instance.WinNum = dMoney;
        }
        m_AwardControl.UpdateWinNumbers(true, false);
    }

    /// <summary>
    /// A negative win skips the display; otherwise the award sequence runs one pass, without
    /// looping and without scatter or line frames.
    /// </summary>
    private void ShowBingoAndWinNum(double dWinNum)
    {
        if (dWinNum < 0)
        {
            return;
        }
        m_AwardControl.loopShowAward = false;
        m_AwardControl.showScatterFrames = false;
        m_AwardControl.showLineAwardFrames = false;
        m_AwardControl.StartAwardDisplaySequence();
    }

    /// <summary>
    /// Takes entry i*3+1, the middle one of each wheel's three entries; for example, wheel 4 reads
    /// index 13. The input needs at least 44 entries.
    /// </summary>
    private int[] GetReelResultAry(int[] AllReelArray)
    {
        int[] _reelResultArray = new int[15];
        for (int i = 0; i < 15; i++)
        {
            _reelResultArray[i] = AllReelArray[i * 3 + 1];
        }
        return _reelResultArray;
    }

    /// <summary>
    /// Appends each index whose value equals m_nTriggerID and is not already locked, and sets
    /// m_bIsRespin when it adds any. Calling it again on the same grid adds nothing.
    /// </summary>
    private void GetFeverLockIndex(int[] nWheelAry)
    {
        for (int i = 0; i < 15; i++)
        {
            if (nWheelAry[i] == m_nTriggerID && !m_nFeverIndexList.Contains(i))
            {
                m_nFeverIndexList.Add(i);
                m_bIsRespin = true;
            }
        }
    }
    #endregion 

    #region - SymbolAnim -

    /// <summary>
    /// Starts every cell's symbol animation with the trigger ID, then shows locked cells and hides
    /// the rest, appending each index to the shown or still-spinning list.
    /// </summary>
    private void BeginFeverSymbolAnim()
    {
        for (int i = 0; i < 15; i++)
        {
            _FeverSymbols[i].PlayStartAnimation(m_nTriggerID);
            if (m_nFeverIndexList.Contains(i))
            {
                _FeverSymbols[i].Display(true);
                _FeverFrames[i].enabled = true;
                _FeverTips[i].Play();
                m_nLastSymbolIndexList.Add(i);
            }
            else
            {
                _FeverSymbols[i].Display(false);
                _FeverFrames[i].enabled = false;
                m_nNotFeverIndexList.Add(i);
            }
        }
    }

    /// <summary>
    /// Flashes only locks added since the last call: with 4 already shown and 6 locked, list
    /// positions 4 and 5 flash, join the shown list and leave the spinning list.
    /// </summary>
    private void ShowFeverSymbolAnim()
    {
        for (int i = m_nLastSymbolIndexList.Count; i < m_nFeverIndexList.Count; i++)
        {
            int _nIndex = m_nFeverIndexList[i];
            _FeverTips[_nIndex].Flash(0.2f);
            m_nLastSymbolIndexList.Add(_nIndex);
            m_nNotFeverIndexList.Remove(_nIndex);
        }
    }

    /// <summary>
    /// Indexes _FeverFrames in step with _FeverSymbols, so the frame list must be at least as long.
    /// </summary>
    private void StopFeverSymbolAnim()
    {
        int i = 0;
        foreach (G35_FeverSymbol _Symbol in _FeverSymbols)
        {
            _Symbol.StopAnimation();
            _FeverFrames[i].enabled = false;
            i++;
        }
    }

    private void DisappearFeverTips()
    {
        foreach (G35_MG_FeverTip obj in _FeverTips)
        {
            obj.End();
        }
    }

    #endregion

    #region - Tournament -

    /// <summary>
    /// The tournament helpers act only when the scene manager instance exists.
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

    #region - Fever Cheat Code -

    private void FakeServerSendNextLevel()
    {
        m_nResultAry = GameData.Instance.getStopReelSymbol_Grid(3, 5, 3);
        ChangeResultByFeverData(m_nResultAry);
    }

    /// <summary>
    /// Writes the trigger ID into the middle entry of each locked wheel, changing the passed array
    /// in place, and returns that same array.
    /// </summary>
    private int[] ChangeResultByFeverData(int[] nReusltAry)
    {
        int[] _nArray = nReusltAry;
        foreach (int index in m_nFeverIndexList)//選定鎖定的軸
        {
            _nArray[index * 3 + 1] = m_nTriggerID;
        }
        return _nArray;
    }

    /// <summary>
    /// Replaces m_nResultAry with a fixed grid for spins 1 to 5; a count of 0 or any other value
    /// leaves it unchanged. Each grid has three entries per wheel, and GetReelResultAry reads the
    /// middle one.
    /// </summary>
    private void AssignFeverSymbolNextLevel(int spinTimes)
    {
        switch (spinTimes)
        {
            case 0:
                break;
            case 1:
                int[] nextLevel1 = 
                { 18, 14, 11, 
                  18, 14, 11, 
                  18, 14, 11, 
                  18, 11, 11, 
                  18, 14, 11, 
                  18, 11, 11, 
                  18, 10, 11, 
                  18, 10, 11, 
                  18, 14, 11, 
                  18, 16, 11, 
                  18, 15, 11, 
                  18, 13, 11, 
                  18, 14, 11, 
                  18, 10, 11, 
                  18, 14, 11 };
                m_nResultAry = nextLevel1;
                break;
            case 2:
                int[] nextLevel2 = 
                { 18, 14, 11, 
                  18, 14, 11, 
                  18, 14, 11, 
                  18, 11, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 10, 11,
                  18, 14, 11,
                  18, 16, 11,
                  18, 15, 11,
                  18, 13, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11 };
                m_nResultAry = nextLevel2;
                break;
            case 3:
                int[] nextLevel3 = 
                { 18, 14, 11, 
                  18, 14, 11, 
                  18, 14, 11,
                  18, 11, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 10, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 15, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11 };
                m_nResultAry = nextLevel3;
                break;
            case 4:
                int[] nextLevel4 = 
                { 18, 14, 11, 
                  18, 14, 11, 
                  18, 14, 11,
                  18, 11, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 15, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11 };
                m_nResultAry = nextLevel4;
                break;
            case 5:
                int[] nextLevel5 = 
                { 18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11,
                  18, 14, 11 };
                m_nResultAry = nextLevel5;
                break;
        }
    }

    #endregion

    #region - Public Function –

    /// <summary>
    /// Takes the symbol at position 0 and returns true only when positions 0, 2, 12 and 14 all hold
    /// it and no other position does; it then stores that symbol as the trigger. i moves to the
    /// next entry of m_nFeverLockID each time an expected position matches.
    /// </summary>
    public override bool CheckClientHaveFever(int[] nResultAry)
    {
        int iSymbolID = nResultAry[0];
        int i = 0;
        for (int _wheelIndex = 0; _wheelIndex < nResultAry.Length; _wheelIndex++)
        {
            if (m_nFeverLockID[i] == _wheelIndex)
            {
                if (nResultAry[_wheelIndex] != iSymbolID)
                {
                    return false;
                }
                else
                {
                    i++;
                }
            }
            else
            {
                if (nResultAry[_wheelIndex] == iSymbolID)
                {
                    return false;
                }
            }
        }
        m_nTriggerID = iSymbolID;
        return true;
    }

    /// <summary>
    /// Fixed starting grid for offline play, three entries per wheel, returned as a new array on
    /// each call.
    /// </summary>
    public override int[] GetClientAssignFeverData()
    {
        int[] _clientDataArray = new int[] 
          { 18, 14, 11, 
            18, 11, 11,  

            18, 14, 11,   
            11, 10, 12,
            
            18, 13, 13,  
            18, 15, 13,
            
            11, 11, 12,  
            18, 15, 13,  
            
            18, 13, 13, 
            11, 11, 12,  
            
            18, 15, 13,  
            18, 15, 13,  
            
            18, 14, 11, 
            18, 16, 11, 
            18, 14, 11 };
        return _clientDataArray;
    }

    /// <summary>
    /// Starts a round. Network mode recovers when dataDic has entries and otherwise requests the
    /// first level and waits in SUSPEND; offline, it locks wheels from the client grid and starts
    /// at INIT.
    /// </summary>
    public override void EnterFeverGame(IDictionary dataDic)
    {
        _bIsEnding = false;
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += new System.EventHandler(ReceiveFeverNextLevelDelegate);
        for (int i = 0; i < _WheelControl.Wheels.Length; i++)
        {
            _WheelControl.Wheels[i].Event_PlaySymbolBingo += new System.Action<int>(PlayAllSameBingoEff);
        }
        GameReset();

        MonoSingleton<BgmManager>.Instance.PlayBgm("FeverGameBgm");
        MonoSingleton<BgmManager>.Instance.PlayBgm("feverBingo");
        if (m_bIsNetMode)
        {
            if (dataDic != null && dataDic.Count > 0)
            {
                RecoverGame(dataDic);
                SwitchState(FeverState.RECOVERY);
            }
            else
            {
                FeverSendNextLevel((int)FeverDataKind.NONE);
                SwitchState(FeverState.SUSPEND);
            }
        }
        else
        {
            m_nResultAry = GetClientAssignFeverData();
            GetFeverLockIndex(GetReelResultAry(m_nResultAry));
            SwitchState(FeverState.INIT);
        }
    }

    /// <summary>
    /// Handles a server level reply by storing the fever_map entries through GetServerDataByKind.
    /// An INIT reply restarts at INIT after 0.5 seconds and computes locks from the new grid, and
    /// any other kind stops the wheels after 1 second. A missing map only logs an error and leaves
    /// the state unchanged.
    /// </summary>
    private void ReceiveFeverNextLevelDelegate(object sender, System.EventArgs e)
    {
        NetworkConnt.ReceiveFeverNextLevelArgs _ReceiveFeverNextLevelArgs =
            e as NetworkConnt.ReceiveFeverNextLevelArgs;
        IList feverMapIList = (IList)_ReceiveFeverNextLevelArgs.m_FeverData["fever_map"];

        if (feverMapIList != null)
        {
            int iServerDataKind = System.Convert.ToInt16(_ReceiveFeverNextLevelArgs.m_FeverData["fever_id"]);
            GetServerDataByKind(iServerDataKind, feverMapIList);
            Debug.Log("iFeverID == " + iFeverID, Debug.PrintLevel.all);
            if (iServerDataKind == (int)FeverDataKind.INIT)
            {
                Delay(0.5f, FeverState.INIT);
                GetFeverLockIndex(GetReelResultAry(m_nResultAry));
            }
            else
            {
                Delay(1.0f, FeverState.STOP);
            }
        }
        else
        {
            Debug.LogError("Fever Data Error");
        }
    }

    /// <summary>
    /// Recovery data goes through the same SetFeverData path; an empty list is logged and still
    /// passed on.
    /// </summary>
    private void RecoverGame(IDictionary dicData)
    {
        IList _lAry = (IList)dicData["fever_map"];

        if (_lAry == null || _lAry.Count <= 0)
        {
            Debug.Log(" ===== No define recovery data can use!!!!", Debug.PrintLevel.all);
        }

        SetFeverData(_lAry);
    }

    /// <summary>
    /// Every known kind stores data the same way; an unknown kind is only logged.
    /// </summary>
    private void GetServerDataByKind(int nDataKind, IList lData)
    {
        switch ((FeverDataKind)nDataKind)
        {
            case FeverDataKind.LEVEL:
                SetFeverData(lData); 
                break;
            case FeverDataKind.RECOVERY:
                SetFeverData(lData);
                break;
            case FeverDataKind.RESULT:
                SetFeverData(lData); 
                break;
            case FeverDataKind.INIT:
                SetFeverData(lData); 
                break;
            default:
                Debug.LogError("===[ This FeverDataKind type not define!!! ]===");
                break;
        }
    }

    /// <summary>
    /// Each entry is a dictionary with "key" and "value". Only keys with a case here are stored, so
    /// others such as PERLINEBET are ignored, and a repeated key overwrites the earlier value.
    /// </summary>
    private void SetFeverData(IList lData)
    {
        foreach (IDictionary dicKeyValue in lData)
        {
            int iKey = System.Convert.ToInt32(dicKeyValue["key"]);
            switch ((FeverDataKey)iKey)
            {
                case FeverDataKey.WHEEL:
                    m_nResultAry = FeverData_Grid.Instance.GetWheelDataToArray((IList)dicKeyValue["value"]);
                    break;
                case FeverDataKey.LCOKED:
                    m_nFeverLockAry = GetDataToArray((IList)dicKeyValue["value"]);
                    break;
                case FeverDataKey.TIP:
                    m_nTipIndexAry = GetDataToArray((IList)dicKeyValue["value"]);
                    break;
                case FeverDataKey.BINGOLINE:
                    m_nBingoLin = FeverData_Grid.Instance.GetBingoLineArray((IList)dicKeyValue["value"]);
                    break;
                case FeverDataKey.TOTALWIN:
                    m_dTotalWin = System.Convert.ToDouble(dicKeyValue["value"]);
                    break;
                case FeverDataKey.SYMBOL:
                    m_nTriggerID = System.Convert.ToInt16(dicKeyValue["value"]);
                    break;
                case FeverDataKey.ISOVERALL:
                    m_bIsOverAll = System.Convert.ToBoolean(dicKeyValue["value"]);
                    break;
            }
        }
    }

    /// <summary>
    /// Converts the first 15 entries with ToInt16; a null or empty list logs an error and returns
    /// null.
    /// </summary>
    private int[] GetDataToArray(IList lWheelData)
    {
        if (lWheelData == null || lWheelData.Count <= 0)
        {
            Debug.LogError("========= No Lock Data !!!!! =========");
            return null;
        }
        int[] _wheelStop = new int[15];
        for (int _wheelIndex = 0; _wheelIndex < 15; _wheelIndex++)
        {
            _wheelStop[_wheelIndex] = System.Convert.ToInt16(lWheelData[_wheelIndex]);
        }
        return _wheelStop;
    }

    #endregion
}
