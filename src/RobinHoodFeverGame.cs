using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// G22 fever game: Robin Hood's arrows. The rows shown are laid on a disk a reel
/// (RobinHoodWheelControl: down, center, up); each step the arrows on them (cross, X and box
/// symbols) play their effect and spread wilds over their pattern, the lines pay, the paid symbols
/// burn and fade, and new ones fall from above into the gaps, until a step pays nothing. Each step
/// is asked of the server (ENTER_FEVER_NEXT_LEVEL). The reel parts report back here: the symbols
/// have fallen (FallEnd), a faded symbol is gone (FadeOutSymbolEnd), a cell's wild effect is over
/// (WhildEffectEnd); each report is counted until the round reads it.
/// </summary>
public class RobinHoodFeverGame : FeverGameBase
{
    private enum FeverState
    {
        NONE,
        EFFECT,
        HORN,
        WILD,
        SHOWLINE,
        FADE,
        FALL,
        END,
        DELAY = 100,
        SUSPEND = 200,
    }

    private enum FeverDataKind
    {
        LEVEL = 2,
        RECOVER = 3,
        RESULT = 4,
        INIT = 5,
    }

    private enum FeverDataKey
    {
        CELLS = 1,      // the codes on the disks, reel * 3 + row from the bottom
        EFFECTS = 2,    // the arrows that fire: [cell, RobinHoodEffectType.EffectType]
        WILDS = 3,      // the cells their patterns turn wild
        BINGOLINE = 4,
        WINS = 5,
        TOTALWIN = 6,
        FADE = 7,       // the paid cells that burn and fade
        PREPARE = 8,    // a reel: the three codes that fall into its gaps, lowest first
        IS_OVER = 9,
    }

    private const int m_iRows = 3;

    public static RobinHoodFeverGame Instance { get; private set; }

    public MainGameHostPlus m_MainGameHost;
    public RobinHoodWheelControl[] m_WheelControls;
    /// <summary>
    /// The effect holder and the fire of each cell, reel * 3 + row from the bottom.
    /// </summary>
    public RobinHoodFeature[] m_Features;
    public RobinHoodFire[] m_Fires;
    public float m_fHornDelay = 1.5f;
    public float m_fShowLineTime = 2f;

    public int m_iFallEndCount = 0;
    public int m_iFadeOutEndCount = 0;
    public int m_iWildEffectEndCount = 0;

    private FeverState m_State = FeverState.NONE;
    private FeverState m_NextState;
    private float m_fDelay;
    private Timer m_Timer = new Timer();
    private bool m_bIsEnding = true;
    private bool m_bIsOver;

    private int[] m_Cells;
    private List<RobinHoodEffectType> m_Effects = new List<RobinHoodEffectType>();
    private int[] m_Wilds = new int[0];
    private int[] m_Fades = new int[0];
    private int[] m_Prepare;
    private Dictionary<int, object> m_BingoLine;
    private double m_dTotalWin;

    public override bool IsEnding
    {
        get { return m_bIsEnding; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
        ListenFeverNextLevel(false);
    }

    public void FallEnd()
    {
        m_iFallEndCount++;
    }

    public void FadeOutSymbolEnd()
    {
        m_iFadeOutEndCount++;
    }

    public void WhildEffectEnd()
    {
        m_iWildEffectEndCount++;
    }

    public override void EnterFeverGame(IDictionary dataDic)
    {
        m_bIsEnding = false;
        m_bIsOver = false;
        m_dTotalWin = 0;
        ListenFeverNextLevel(true);
        // The disks take the place of the rows shown.
        for (int i = 0; i < m_WheelControls.Length; i++)
        {
            for (int row = 1; row <= m_iRows; row++)
            {
                m_MainGameHost.HideSymbolByWheelIndex(i, row);
            }
        }
        if (dataDic != null && dataDic.Count > 0)
        {
            SetData((IList)dataDic["fever_map"]);
            SetDisks();
            SendNextLevel();
        }
        else
        {
            SendNextLevel(-1);
        }
    }

    void Update()
    {
        switch (m_State)
        {
            case FeverState.HORN:
                if (m_iWildEffectEndCount >= m_Effects.Count)
                    SwitchState(FeverState.WILD);
                break;
            case FeverState.FADE:
                if (m_iFadeOutEndCount >= m_Fades.Length)
                    SwitchState(FeverState.FALL);
                break;
            case FeverState.FALL:
                if (m_iFallEndCount >= m_WheelControls.Length)
                    SwitchState(m_bIsOver ? FeverState.END : FeverState.NONE);
                break;
            case FeverState.DELAY:
                if (m_Timer.IsAbove(m_fDelay, true))
                    SwitchState(m_NextState);
                break;
        }
    }

    private void Delay(float fTime, FeverState next)
    {
        m_NextState = next;
        m_fDelay = fTime;
        m_Timer.Reset();
        m_State = FeverState.DELAY;
    }

    private void SwitchState(FeverState state)
    {
        m_State = state;
        switch (state)
        {
            case FeverState.NONE:
                SendNextLevel();
                break;
            case FeverState.EFFECT:
                // The arrows fire; their horns follow, and each spreads its wilds when its effect ends.
                m_iWildEffectEndCount = 0;
                foreach (RobinHoodEffectType effect in m_Effects)
                {
                    m_Features[effect.pos].PlayEffect(ToFeatureEffect(effect.type));
                    m_WheelControls[effect.pos / m_iRows].HideSymbolFromIndex((RobinHoodWheelControl.SymbolPos)(effect.pos % m_iRows));
                }
                Delay(m_Effects.Count > 0 ? m_fHornDelay : 0f, FeverState.HORN);
                break;
            case FeverState.HORN:
                foreach (RobinHoodEffectType effect in m_Effects)
                {
                    m_Features[effect.pos].PlayHornEffect();
                }
                break;
            case FeverState.WILD:
                foreach (RobinHoodEffectType effect in m_Effects)
                {
                    m_Features[effect.pos].HideEffectElseWild();
                }
                foreach (int cell in m_Wilds)
                {
                    m_WheelControls[cell / m_iRows].ShowSymbolAndChangeWild((RobinHoodWheelControl.SymbolPos)(cell % m_iRows));
                }
                SwitchState(FeverState.SHOWLINE);
                break;
            case FeverState.SHOWLINE:
                ShowBingo();
                SetWinNum(m_dTotalWin);
                Delay(m_BingoLine != null ? m_fShowLineTime : 0.5f, FeverState.FADE);
                break;
            case FeverState.FADE:
                m_AwardControl.StopAwardDisplaySequence();
                m_iFadeOutEndCount = 0;
                foreach (int cell in m_Fades)
                {
                    m_Fires[cell].PlayFireAnimation();
                    m_WheelControls[cell / m_iRows].FadeOutSymbol((RobinHoodWheelControl.SymbolPos)(cell % m_iRows));
                }
                break;
            case FeverState.FALL:
                m_iFallEndCount = 0;
                for (int i = 0; i < m_WheelControls.Length; i++)
                {
                    m_WheelControls[i].SetPrepareDisk(m_Prepare[i * m_iRows], m_Prepare[i * m_iRows + 1], m_Prepare[i * m_iRows + 2]);
                    m_WheelControls[i].CheckPrepareAddSymbol();
                    m_WheelControls[i].FallAction();
                }
                break;
            case FeverState.END:
                // The reels show the last board again and the main game goes on with the fever's total.
                for (int i = 0; i < m_WheelControls.Length; i++)
                {
                    m_WheelControls[i].ClearDisk();
                    for (int row = 0; row < m_iRows; row++)
                    {
                        m_MainGameHost.FeatureGameChangeSymbolByIndex(i, m_iRows - row, m_Cells[i * m_iRows + row]);
                        m_MainGameHost.ShowSymbolByWheelIndex(i, m_iRows - row);
                    }
                }
                SetWinNum(m_dTotalWin);
                ListenFeverNextLevel(false);
                m_State = FeverState.SUSPEND;
                m_bIsEnding = true;
                break;
        }
    }

    private static RobinHoodFeature.EffectType ToFeatureEffect(RobinHoodEffectType.EffectType type)
    {
        switch (type)
        {
            case RobinHoodEffectType.EffectType.CROSS: return RobinHoodFeature.EffectType.CROSS_EFFECT;
            case RobinHoodEffectType.EffectType.X: return RobinHoodFeature.EffectType.X_EFFECT;
            case RobinHoodEffectType.EffectType.BOX: return RobinHoodFeature.EffectType.BOX_EFFECT;
            default: return RobinHoodFeature.EffectType.NONE;
        }
    }

    private void SetDisks()
    {
        for (int i = 0; i < m_WheelControls.Length; i++)
        {
            m_WheelControls[i].SetDisk(m_Cells[i * m_iRows], m_Cells[i * m_iRows + 1], m_Cells[i * m_iRows + 2]);
        }
    }

    private void SendNextLevel(int iChoose = 0)
    {
        m_State = FeverState.SUSPEND;
        FeverSendNextLevelOrTour(iChoose);
    }

    protected override void OnFeverNextLevel(IList data, int iFeverID)
    {
        SetData(data);
        switch ((FeverDataKind)iFeverID)
        {
            case FeverDataKind.INIT:
            case FeverDataKind.RECOVER:
                SetDisks();
                SetWinNum(m_dTotalWin);
                Delay(1f, FeverState.NONE);
                break;
            default:
                SwitchState(FeverState.EFFECT);
                break;
        }
    }

    private void SetData(IList data)
    {
        m_BingoLine = null;
        m_Effects.Clear();
        m_Wilds = m_Fades = new int[0];
        foreach (IDictionary field in data)
        {
            object value = field["value"];
            switch ((FeverDataKey)Convert.ToInt32(field["key"]))
            {
                case FeverDataKey.CELLS: m_Cells = FeverData.Instance.GetWheelDataToArray((IList)value); break;
                case FeverDataKey.EFFECTS:
                    foreach (IList effect in (IList)value)
                    {
                        m_Effects.Add(new RobinHoodEffectType(Convert.ToInt32(effect[0]), (RobinHoodEffectType.EffectType)Convert.ToInt32(effect[1])));
                    }
                    break;
                case FeverDataKey.WILDS: m_Wilds = FeverData.Instance.GetWheelDataToArray((IList)value) ?? new int[0]; break;
                case FeverDataKey.BINGOLINE: m_BingoLine = FeverData.Instance.GetBingoLineArray((IList)value); break;
                case FeverDataKey.TOTALWIN: m_dTotalWin = Convert.ToDouble(value); break;
                case FeverDataKey.FADE: m_Fades = FeverData.Instance.GetWheelDataToArray((IList)value) ?? new int[0]; break;
                case FeverDataKey.PREPARE: m_Prepare = FeverData.Instance.GetWheelDataToArray((IList)value); break;
                case FeverDataKey.IS_OVER: m_bIsOver = Convert.ToBoolean(value); break;
            }
        }
    }

    private void SetWinNum(double dMoney)
    {
        GameData.Instance.WinNum = dMoney;
        m_AwardControl.UpdateWinNumbers();
    }

    /// <summary>
    /// Lights the step's paid lines over the cells of the disks (rows 1 to 3 of the reels).
    /// </summary>
    private void ShowBingo()
    {
        if (m_BingoLine == null)
            return;
        int[,] grid = new int[5, m_WheelControls.Length];
        for (int i = 0; i < m_Cells.Length; i++)
        {
            grid[m_iRows - i % m_iRows, i / m_iRows] = m_Cells[i];
        }
        ShowFeverLines(m_BingoLine, grid);
    }
}
