using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// G34 feature: each zombie animal (symbols 20-24) that the server's feature map marks gets a
/// knife; the animal is scared, the knife flies in, and the cell becomes a wild. The result with
/// the wilds is kept in ResultAry. In a fever round (IsFeverControl) the fever game reads ResultAry
/// and handles the reels itself; in the main game the host's reels are changed here.
/// </summary>
public class G34_FeatureRemote : FeatureRemote
{
    private enum FeatureState
    {
        Idle,
        Fear,
        Fly,
        Wild,
        End,
    }

    public const int FEATURE_SYMBOL_MIN = 20;
    public const int FEATURE_SYMBOL_MAX = 24;

    public MainGameHostPlus m_MainGameHost;
    /// <summary>One per visible cell, indexed wheel * 3 + row (rows 0 to 2 are result rows 1 to 3).</summary>
    public G34_FeatureSymbol[] m_FeatureSymbols;
    public G34_Knifes m_Knifes;
    public float m_fFearTime = 1.2f;
    public float m_fFlyTime = 1.5f;
    public float m_fWildTime = 1.0f;

    private bool m_bIsEnding = true;
    private bool m_bIsFeverControl = false;
    private int[] m_ResultAry;
    private List<int> m_HitCells = new List<int>();     // result index: wheel * 5 + row + 1
    private FeatureState m_State = FeatureState.Idle;
    private Timer m_Timer = new Timer();

    public int[] ResultAry
    {
        get { return m_ResultAry; }
    }

    public bool IsFeverControl
    {
        get { return m_bIsFeverControl; }
        set { m_bIsFeverControl = value; }
    }

    public override bool IsEnding
    {
        get { return m_bIsEnding; }
    }

    public override bool IsPlaying
    {
        get { return m_State != FeatureState.Idle; }
    }

    public override bool NeedChangeResult
    {
        get { return true; }
    }

    public override bool NeedCheckResult
    {
        get { return true; }
    }

    /// <summary>
    /// True when a feature animal stands on one of the three visible rows.
    /// </summary>
    public override bool checkClientHaveFeature(int[] iResultAry)
    {
        for (int i = 0; i < iResultAry.Length; i++)
        {
            int row = i % 5;
            if (row >= 1 && row <= 3 && IsFeatureSymbol(iResultAry[i]))
                return true;
        }
        return false;
    }

    public override void setServerResultData(int[,] iFeatureResultAry, int[] iResultAry)
    {
        m_ResultAry = (int[])iResultAry.Clone();
    }

    /// <summary>
    /// iFeatureResultAry is [row, wheel] over the 3 visible rows; a cell above 0 is knifed.
    /// </summary>
    public override void PlayShowTimeByResult(int[,] iFeatureResultAry, int[] iResultAry)
    {
        m_ResultAry = (int[])iResultAry.Clone();
        m_HitCells.Clear();
        if (m_ResultAry != null)
        {
            int wildID = GameData.Instance.WildID;
            for (int row = 0; row < iFeatureResultAry.GetLength(0) && row < 3; row++)
            {
                for (int wheel = 0; wheel < iFeatureResultAry.GetLength(1); wheel++)
                {
                    int cell = wheel * 5 + row + 1;
                    if (iFeatureResultAry[row, wheel] <= 0 || cell >= m_ResultAry.Length)
                        continue;
                    int type = IsFeatureSymbol(m_ResultAry[cell]) ? m_ResultAry[cell] : iFeatureResultAry[row, wheel];
                    G34_FeatureSymbol sym = GetFeatureSymbol(wheel, row);
                    sym.gameObject.SetActive(true);
                    sym.StartFeatureSymbol(type);
                    m_ResultAry[cell] = wildID;
                    m_HitCells.Add(cell);
                }
            }
        }
        m_bIsEnding = false;
        m_State = m_HitCells.Count > 0 ? FeatureState.Fear : FeatureState.End;
        m_Timer.Reset();
    }

    public override void HideFeatureObj()
    {
        for (int i = 0; i < m_FeatureSymbols.Length; i++)
        {
            m_FeatureSymbols[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        switch (m_State)
        {
            case FeatureState.Fear:
                if (m_Timer.IsAbove(m_fFearTime, true))
                {
                    foreach (int cell in m_HitCells)
                    {
                        GetFeatureSymbol(cell / 5, cell % 5 - 1).PlayKnifeFlyAnim();
                    }
                    m_Knifes.PlayFlyAnim();
                    m_State = FeatureState.Fly;
                }
                break;

            case FeatureState.Fly:
                if (m_Timer.IsAbove(m_fFlyTime, true))
                {
                    if (!m_bIsFeverControl)
                    {
                        foreach (int cell in m_HitCells)
                            m_MainGameHost.FeatureGameChangeSymbolToWild(cell / 5, cell % 5);
                    }
                    m_State = FeatureState.Wild;
                }
                break;

            case FeatureState.Wild:
                if (m_Timer.IsAbove(m_fWildTime, true))
                {
                    foreach (int cell in m_HitCells)
                    {
                        GetFeatureSymbol(cell / 5, cell % 5 - 1).EndFeatureSymbol();
                    }
                    HideFeatureObj();
                    m_HitCells.Clear();
                    m_State = FeatureState.End;
                }
                break;

            case FeatureState.End:
                m_bIsEnding = true;
                m_State = FeatureState.Idle;
                break;
        }
    }

    private G34_FeatureSymbol GetFeatureSymbol(int iWheel, int iRow)
    {
        int idx = iWheel * 3 + iRow;
        if (iRow < 0 || idx < 0 || idx >= m_FeatureSymbols.Length)
            return null;
        return m_FeatureSymbols[idx];
    }

    private static bool IsFeatureSymbol(int iSymbolID)
    {
        return iSymbolID >= FEATURE_SYMBOL_MIN && iSymbolID <= FEATURE_SYMBOL_MAX;
    }
}
