/*
 * Links the bet size to the special symbols. Each bet level decides which of four symbol pairs
 * show in their second form on the reel strips and which jackpot pools are unmasked. The
 * start-game reply (SetFakeWheelData) supplies the reels and the gold_sym table of baselines, bet
 * values and symbol pairs. Each total-bet change (OnChangeBet) picks a level from those baselines,
 * updates G47_JackpotDisplayCtrl and the symbol change bar, and remaps the reels through
 * SetFakeWheel. After each spin, AfterSpinFakeWheelSet remaps the new reels for the current level.
 * Reel arrays are rewritten in place and then handed to WheelManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class G47_SpecialBetLineCtrl : MonoBehaviour 
{
    private static G47_SpecialBetLineCtrl m_instance = null;
    public static G47_SpecialBetLineCtrl Instance
    {
        get
        {
            return m_instance;
        }
    }

    public MainGameHostVer2 m_MainGameHost;
    public WheelManager m_WheelManager;
    public G47_JackpotDisplayCtrl m_JackpotDisplayCtrl;
    public G47_SymbolChangeBarCtrl m_SymbolChangeBarCtrl;
    /// <summary>
    /// Ordered highest first. The int value is the index into m_LevelBaseline, and it is also the
    /// first row of m_sSymbolChangeTable that the level switches to its second symbol.
    /// </summary>
    public enum BetLevel
    {
        Level_5 = 0,
        Level_4 = 1,
        Level_3 = 2,
        Level_2 = 3,
        Level_1 = 4,
        NONE = -1,
    }
    [HideInInspector]
    public BetLevel m_NowBetLevel = BetLevel.NONE;
    private Int16[][] m_sFakeReel;
    private Int16[] m_sInitReel;
    private int m_iWheelAmount;
    private int m_iFakeSymAmount;
    /// <summary>
    /// Lowest bet index for each BetLevel int. gold_sym fills indexes 3 down to 0, so index 4
    /// (Level_1) stays 0 and always matches.
    /// </summary>
    private int[] m_LevelBaseline = new int[5];
    /// <summary>
    /// One row per pool index, holding the column 0 and column 1 forms of one symbol. Row 3 comes
    /// from the first gold_sym entry and row 0 from the fourth.
    /// </summary>
    private Int16[,] m_sSymbolChangeTable = new Int16[4, 2];
    private int[] m_BetValue = new int[4];
    /// <summary>
    /// Returns the internal array, so callers can change it.
    /// </summary>
    public int[] GetBetValue
    {
        get
        {
            return m_BetValue;
        }
    }
    /// <summary>
    /// Bet index last acted on. It is -1 until the first bet change, which also remaps the initial
    /// view reels.
    /// </summary>
    private int m_iPreBetID = -1;

    /// <summary>
    /// Count of m_sInitReel entries that ChangeInitReel remaps.
    /// </summary>
    private int m_InitReelAmount = 25;


    void Awake()
    {
        m_MainGameHost.OnReceivedStartGameFinish += SetFakeWheelData;
        m_MainGameHost.SpecialFakeWheelCtrl += AfterSpinFakeWheelSet;
        InputHandler.TotalBetUpdateCallBackEvent += OnChangeBet;
        m_instance = this;
    }
    void OnDestroy()
    {
        m_instance = null;
        m_MainGameHost.OnReceivedStartGameFinish -= SetFakeWheelData;
        InputHandler.TotalBetUpdateCallBackEvent -= OnChangeBet;
        m_MainGameHost.SpecialFakeWheelCtrl -= AfterSpinFakeWheelSet;
    }
    /// <summary>
    /// Every case follows one rule: row ti of m_sSymbolChangeTable is put in its column 1 form when
    /// ti &gt;= (int)_level, and in its column 0 form otherwise, matching the pools that
    /// G47_JackpotDisplayCtrl.CheckBetLevel unmasks. For example, Level_3 (2) turns rows 0–1 back
    /// to column 0 and rows 2–3 to column 1. Symbols not in the table are left untouched.
    /// </summary>
    void SetFakeWheel(BetLevel _level,bool _isStartGame = false)
    {
        switch (_level)
        {
            case BetLevel.Level_1:
                for (int mi = 0; mi < m_iWheelAmount; mi++)
                {
                    for (int si = 0; si < m_iFakeSymAmount; si++)
                    {
                        for (int ti = 0; ti < 4; ti++)
                        {
                            if (m_sFakeReel[mi][si] == m_sSymbolChangeTable[ti, 1])
                            {
                                m_sFakeReel[mi][si] = m_sSymbolChangeTable[ti, 0];
                            }
                        }

                    }
                }
                break;
            case BetLevel.Level_2:
                for (int mi = 0; mi < m_iWheelAmount; mi++)
                {
                    for (int si = 0; si < m_iFakeSymAmount; si++)
                    {
                        for (int ti = 0; ti < 3; ti++)
                        {
                            if (m_sFakeReel[mi][si] == m_sSymbolChangeTable[ti, 1])
                            {
                                m_sFakeReel[mi][si] = m_sSymbolChangeTable[ti, 0];
                            }
                        }
                        if (m_sFakeReel[mi][si] == m_sSymbolChangeTable[3, 0])
                        {
                            m_sFakeReel[mi][si] = m_sSymbolChangeTable[3, 1];
                        }

                    }
                }
                break;
            case BetLevel.Level_3:
                for (int mi = 0; mi < m_iWheelAmount; mi++)
                {
                    for (int si = 0; si < m_iFakeSymAmount; si++)
                    {
                        for (int ti = 0; ti < 2; ti++)
                        {
                            if (m_sFakeReel[mi][si] == m_sSymbolChangeTable[ti, 1])
                            {
                                m_sFakeReel[mi][si] = m_sSymbolChangeTable[ti, 0];
                            }
                        }
                        for (int ti = 2; ti < 4; ti++)
                        {
                            if (m_sFakeReel[mi][si] == m_sSymbolChangeTable[ti, 0])
                            {
                                m_sFakeReel[mi][si] = m_sSymbolChangeTable[ti, 1];
                            }
                        }

                    }
                }
                break;
            case BetLevel.Level_4:
                for (int mi = 0; mi < m_iWheelAmount; mi++)
                {
                    for (int si = 0; si < m_iFakeSymAmount; si++)
                    {
                        if (m_sFakeReel[mi][si] == m_sSymbolChangeTable[0, 1])
                        {
                            m_sFakeReel[mi][si] = m_sSymbolChangeTable[0, 0];
                        }

                        for (int ti = 1; ti < 4; ti++)
                        {
                            if (m_sFakeReel[mi][si] == m_sSymbolChangeTable[ti, 0])
                            {
                                m_sFakeReel[mi][si] = m_sSymbolChangeTable[ti, 1];
                            }
                        }
                    }
                }
                break;
            case BetLevel.Level_5:
                for (int mi = 0; mi < m_iWheelAmount; mi++)
                {
                    for (int si = 0; si < m_iFakeSymAmount; si++)
                    {
                        for (int ti = 0; ti < 4; ti++)
                        {
                            if (m_sFakeReel[mi][si] == m_sSymbolChangeTable[ti, 0])
                            {
                                m_sFakeReel[mi][si] = m_sSymbolChangeTable[ti, 1];
                            }
                        }
                    }
                }
                break;
            default:
                break;


        }
        // The start flag and the initial view reels are passed only on the first bet change, when
        // m_iPreBetID is -1.
        if (_isStartGame)
        {
            m_WheelManager.SetFakeWheel(m_sFakeReel, m_iWheelAmount, m_iFakeSymAmount, true, m_sInitReel);
        }
        else
        {
            m_WheelManager.SetFakeWheel(m_sFakeReel, m_iWheelAmount, m_iFakeSymAmount, false);
        }
    


    }
    /// <summary>
    /// Applies the same per-level rule as SetFakeWheel to the first m_InitReelAmount entries of the
    /// view reels.
    /// </summary>
    void ChangeInitReel(BetLevel _level)
    {
        switch (_level)
        {
            case BetLevel.Level_1:
                for (int si = 0; si < m_InitReelAmount; si++)
                {
                    for (int ti = 0; ti < 4; ti++)
                    {

                        if (m_sInitReel[si] == m_sSymbolChangeTable[ti, 1])
                        {
                            m_sInitReel[si] = m_sSymbolChangeTable[ti, 0];
                        }

                    }
                }
                break;
            case BetLevel.Level_2:
                for (int si = 0; si < m_InitReelAmount; si++)
                {
                    for (int ti = 0; ti < 3; ti++)
                    {
                        if (m_sInitReel[si] == m_sSymbolChangeTable[ti, 1])
                        {
                            m_sInitReel[si] = m_sSymbolChangeTable[ti, 0];
                        }
                    }
                    if (m_sInitReel[si] == m_sSymbolChangeTable[3, 0])
                    {
                        m_sInitReel[si] = m_sSymbolChangeTable[3, 1];
                    }

                }
                break;
            case BetLevel.Level_3:
                for (int si = 0; si < m_InitReelAmount; si++)
                {
                    for (int ti = 0; ti < 2; ti++)
                    {
                        if (m_sInitReel[si] == m_sSymbolChangeTable[ti, 1])
                        {
                            m_sInitReel[si] = m_sSymbolChangeTable[ti, 0];
                        }
                    }
                    for (int ti = 2; ti < 4; ti++)
                    {
                        if (m_sInitReel[si] == m_sSymbolChangeTable[ti, 0])
                        {
                            m_sInitReel[si] = m_sSymbolChangeTable[ti, 1];
                        }
                    }

                }
                break;
            case BetLevel.Level_4:
                for (int si = 0; si < m_InitReelAmount; si++)
                {
                    if (m_sInitReel[si] == m_sSymbolChangeTable[0, 1])
                    {
                        m_sInitReel[si] = m_sSymbolChangeTable[0, 0];
                    }

                    for (int ti = 1; ti < 4; ti++)
                    {
                        if (m_sInitReel[si] == m_sSymbolChangeTable[ti, 0])
                        {
                            m_sInitReel[si] = m_sSymbolChangeTable[ti, 1];
                        }
                    }
                }
                break;
            case BetLevel.Level_5:
                for (int si = 0; si < m_InitReelAmount; si++)
                {
                    for (int ti = 0; ti < 4; ti++)
                    {
                        if (m_sInitReel[si] == m_sSymbolChangeTable[ti, 0])
                        {
                            m_sInitReel[si] = m_sSymbolChangeTable[ti, 1];
                        }
                    }
                }
                break;
            default:
                break;


        }


    }
    void SetFakeWheelData(NetworkConnt.ReceiveTourVer2StartGameArgs _tourArgs, NetworkConnt.ReceiveMGHostVer2StartGameArgs _mainGameArgs)
    {
        IList _jsonData = null;
        // Tour arguments take priority; otherwise the main game arguments must be non-null. Only
        // the first fake reel set is kept.
        if (_tourArgs != null)
        {
            m_sFakeReel = _tourArgs.m_iFakeReels[0];
            m_iWheelAmount = _tourArgs.m_iWheelNum;
            m_iFakeSymAmount = _tourArgs.m_iFakeSymNum;
            _jsonData = (IList)_tourArgs.m_ExtraInfo["gold_sym"];
            m_sInitReel = _tourArgs.m_iViewReels;
 
        }
        else
        {
            m_sFakeReel = _mainGameArgs.m_iFakeReels[0];
            m_iWheelAmount = _mainGameArgs.m_iWheelNum;
            m_iFakeSymAmount = _mainGameArgs.m_iFakeSymNum;
            _jsonData = (IList)_mainGameArgs.m_ExtraInfo["gold_sym"];
            m_sInitReel = _mainGameArgs.m_iViewReels;
        }


        // gold_sym entries fill rows from 3 down, so at most four entries fit. Each sym list
        // supplies the two forms in its first two items. For example, entries with bet_id 2, 4, 6,
        // 8 give baselines {8,6,4,2,0}.
        int id = 3;

        foreach (IDictionary Data in _jsonData)
        {

            m_LevelBaseline[id] = Convert.ToInt32(Data["bet_id"]);
            m_BetValue[id] = Convert.ToInt32(Data["value"]);
            IList _jsonSym = (IList)Data["sym"];
            for (int i = 0; i < 2; i++)
            {
                m_sSymbolChangeTable[id, i] = Convert.ToInt16(_jsonSym[i]);
            }
            id -= 1;
        }

        // If a level is already chosen, the fresh reels are remapped now; otherwise the first
        // OnChangeBet does it.
        if (m_NowBetLevel != BetLevel.NONE)
        {
            SetFakeWheel(m_NowBetLevel);
        }
    }
    void AfterSpinFakeWheelSet(Int16[][] _data)
    {
        m_sFakeReel = _data;

        // The symbol count per wheel is taken from the first wheel, and all wheels are treated as
        // that length.
        m_iFakeSymAmount = _data[0].Length;

        if (m_NowBetLevel != BetLevel.NONE)
        {
            SetFakeWheel(m_NowBetLevel);
        }
        }
    public void  OnChangeBet(object  sender, EventArgs Args)
    {

        // Picks the first level index whose baseline the bet index reaches. With baselines
        // {8,6,4,2,0} and bet index 5, indexes 0 and 1 fail and index 2 matches, giving Level_3.
        // Index 4's baseline is 0, so any non-negative bet index ends at Level_1 at the latest.
        for (int i = 0; i < 5; i++)
        {
            if (GameData.Instance.sceneData.BetIndex >= m_LevelBaseline[i] && (int)m_NowBetLevel == i)
            {
                break;
            }
            else if (GameData.Instance.sceneData.BetIndex >= m_LevelBaseline[i] && (int)m_NowBetLevel != i)
            {
                m_NowBetLevel = (BetLevel)i;
                break;
            }
        }
        // A real bet change updates the pool masks and the reels. The first one also remaps the
        // initial view reels and sends them with the start flag; later ones update the symbol
        // change bar instead.
        if (m_iPreBetID != GameData.Instance.sceneData.BetIndex)
        {
            m_JackpotDisplayCtrl.CheckBetLevel(m_NowBetLevel);
            if (m_iPreBetID == -1)
            {
                ChangeInitReel(m_NowBetLevel);
                SetFakeWheel(m_NowBetLevel, true);
            }
            else
            {
                m_SymbolChangeBarCtrl.CheckBetLevel(m_NowBetLevel);
                SetFakeWheel(m_NowBetLevel);
            }
            m_iPreBetID = GameData.Instance.sceneData.BetIndex;
        }
        else
        {
            // For the same bet index, this closes the big bar if it is open and redraws the small
            // bar for the current level. Reels and masks are left as they are.
            if (m_SymbolChangeBarCtrl.IsBigBarShow)
            {
                m_SymbolChangeBarCtrl.CloseBigBarNow();
            }
            m_SymbolChangeBarCtrl.m_SmallBar.ChangeBarByLevel(m_NowBetLevel);
        }
    }
        
}
