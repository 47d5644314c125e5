/*
 * Drives a lamp-and-smoke feature over the main reels, which can run twice in a row.
 * PlayShowTimeByResult reads the feature map into queues of reel cells and starts the lamp on one
 * cell. Update then steps a state machine, and callbacks from the lamp symbols push it forward.
 * When a lamp finishes, smoke plays on the other queued cells, and a second later those main-wheel
 * symbols are replaced and hidden. If the map has rows after the first three, an alpha tween calls
 * SecondFeatureSetAndShow by name, which swaps the second feature into the shared fields and
 * repeats the chain before End sets IsEnding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AladdinFeatureCore : FeatureRemote {
    #region // Variables.
    /// <summary>
    /// Update acts only in Wait, WaitForResult, MainWheelSymbolChange and End; in SymbolShow and
    /// Idle it waits for a callback or a new round.
    /// </summary>
    private enum Status
    {
        Idle,       
        SymbolShow,     
        MainWheelSymbolChange,
        WaitForResult,
        Wait,
        End,
    }
    public MainGameHostPlus m_MainGameHost;
    public List<AladdinFeatureLampSymbol> m_LampSymAniList = new List<AladdinFeatureLampSymbol>();
    public List<GameObject> FeatureSmokeList = new List<GameObject>();
    /// <summary>
    /// Cells of the feature now playing, each stored as row + column * 3. The smoke, hide, change
    /// and show steps read it, and SecondFeatureSetAndShow replaces its contents.
    /// </summary>
    private Queue<int> m_LampShowQueue = new Queue<int>();
    /// <summary>
    /// Cells of the second feature, taken from map rows 3 onward with the row counted from 3.
    /// </summary>
    private Queue<int> m_LampShowSecondTimesQueue = new Queue<int>();
    /// <summary>
    /// Holds the cells of both features once the second one starts, so HideFeatureObj can show
    /// again every main-wheel symbol that either feature hid.
    /// </summary>
    private Queue<int> m_TwiceFeatureQueue = new Queue<int>();
    public int iOriginIndex;
    public int iConvertSymbol;
    /// <summary>
    /// Starts at -1; SecondFeatureSetAndShow plays the second lamp only when the symbol is not -1.
    /// </summary>
    public int iSecondFeatureOriginIndex = -1;
    public int iSecondFeatureConvertSymbol = -1;
    public int m_LampSymIndex;
    public int m_SecondFeatureLampSymIndex;
    /// <summary>
    /// Set to row + 6, the queue index of the lamp's column-2 cell, so TheRestOfSmokeAnim can skip
    /// that cell.
    /// </summary>
    public int m_iSmokeShowIndex;
    public int m_iSecondFeatureSmokeShowIndex;
    private bool m_bIsHaveNextFeature = false;
    private bool m_bIsHaveSecondFeatureQueue = false;
    public bool m_bIsEnding;

    private AladdinFeatureCore.Status m_State;
    private Timer m_Timer = new Timer();

    #endregion

    #region // Override from FeatureRemote
    public override bool IsEnding
    {
        get { return m_bIsEnding; }
    }

    public override bool NeedChangeResult
    {
        get { return false; }
    }

    public override bool NeedCheckResult
    {
        get { return true; }
    }

    public override bool IsHaveBGMusic
    {
        get { return false; }
    }

    public override void StartFeature()
    {
        m_bIsEnding = false;
    }

    public override void PlayPrepare()
    {
    }

    public override void PlayShowTimeByResult(int[,] iFeatureDataAry, int[] iResultAry)
    {
        #region
        // Hides every lamp, frame and smoke sprite left from the previous round before the queues
        // are rebuilt.
        FeatureInit();

        m_LampShowQueue.Clear();
        m_LampShowSecondTimesQueue.Clear();
        m_TwiceFeatureQueue.Clear();

        // More than three rows means a second feature follows; rows 3 onward use the same layout
        // as rows 0 to 2.
        if (iFeatureDataAry.GetLength(0) > 3)
        {
            m_bIsHaveNextFeature = true;

            int iBaseOnWheelIndex = 0;
            int iSymbolIndex = 0;
            int iIndex = 0;
            for (iSymbolIndex = 3; iSymbolIndex < iFeatureDataAry.GetLength(0); iSymbolIndex++)
            {
                for (iBaseOnWheelIndex = 0; iBaseOnWheelIndex < iFeatureDataAry.GetLength(1); iBaseOnWheelIndex++)
                {
                    if (iFeatureDataAry[iSymbolIndex, iBaseOnWheelIndex] != -1)
                    {
                        // Each non -1 cell overwrites these, so the last cell scanned supplies the
                        // symbol and origin value for the whole second feature.
                        iSecondFeatureConvertSymbol = GameData.Instance.convertToSymbolIndex(iFeatureDataAry[iSymbolIndex, iBaseOnWheelIndex]);
                        iSecondFeatureOriginIndex = iFeatureDataAry[iSymbolIndex, iBaseOnWheelIndex] + 10;
                        iIndex = iSymbolIndex - 3;
                        // Example: map row 4 (row 1 of the second block), column 3 gives 1 + 3 * 3
                        // = 10, which decodes later to wheel 10 / 3 = 3 and symbol 10 % 3 + 1 = 2.
                        int itempIndex = iIndex + iBaseOnWheelIndex * 3;
                        m_LampShowSecondTimesQueue.Enqueue(itempIndex);
                    }
                }
            }

            int wheelIndex = 0;
            for (iSymbolIndex = 3; iSymbolIndex < iFeatureDataAry.GetLength(0); iSymbolIndex++)
            {
                wheelIndex = iSymbolIndex - 3;
                // The lamp row is one whose column-2 cell is set and whose result entry at row +
                // 11 equals 4; if several rows qualify, the last one wins.
                if (iFeatureDataAry[iSymbolIndex, 2] != -1 && iResultAry[wheelIndex + 11] == 4)
                {
                    m_iSecondFeatureSmokeShowIndex = wheelIndex + 6;
                    m_SecondFeatureLampSymIndex = wheelIndex;
                }
            }
        }

        int iWheelIndex = 0;
        int iSymbolPos = 0;
        int iOrder = 0;
        // The first index is a row and the second a reel. Cell [1, 4] becomes 1 + 4 * 3 = 13,
        // which HideMainWheelSymbol decodes as wheel 4, symbol 2.
        for (iWheelIndex = 0; iWheelIndex < 3; iWheelIndex++)
        {
            for (iSymbolPos = 0; iSymbolPos < iFeatureDataAry.GetLength(1); iSymbolPos++)
            {
                if (iFeatureDataAry[iWheelIndex, iSymbolPos] != -1)
                {
                    iConvertSymbol = GameData.Instance.convertToSymbolIndex(iFeatureDataAry[iWheelIndex, iSymbolPos]);
                    // As above, the last non -1 cell sets both values; the origin value is the map
                    // value plus 10, so 4 becomes 14.
                    iOriginIndex = iFeatureDataAry[iWheelIndex, iSymbolPos] + 10;
                    int idx = iWheelIndex + iSymbolPos * 3;
                    m_LampShowQueue.Enqueue(idx);
                }
            }
        }

        for (iWheelIndex = 0; iWheelIndex < 3; iWheelIndex++)
        {
            if (iFeatureDataAry[iWheelIndex, 2] != -1 && iResultAry[iWheelIndex + 11] == 4)
            {
                m_iSmokeShowIndex = iWheelIndex + 6;
                m_LampSymIndex = iWheelIndex;
                // Starts the lamp animation; when it finishes, the lamp's PlayFinished leads to
                // OnLampSymbolFinished.
                m_LampSymAniList[m_LampSymIndex].Play(iConvertSymbol);
            }
        }

        // Wait makes the next Update hide the main-wheel symbol under the lamp.
        m_State = Status.Wait;

        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.SetMusicState(4);
            AudioManager.Instance.PlayMusic();
        }
        #endregion
    }

    public override void PlayEnding()
    {
    }

    public override void HideFeatureObj()
    {
        // Runs before FeatureInit and relies on the queues still holding this round's cells.
        this.ShowAllMainWheelSymbol();
        this.FeatureInit();
    }

    public override int[,] getClientFeatureMap()
    {
        // Fixed 3 x 5 map in which only the third row holds values, 14 in each column.
        int[,] iFeatureDataAry = new int[3, 5] { 
                                                {-1,-1,-1,-1,-1}, 
                                                {-1,-1,-1,-1,-1},
                                                {14, 14, 14, 14, 14},
                                                };
        return iFeatureDataAry;
    }

    public override int[] getClientAssignFeatureData()
    {
        // Fixed 25-value array; the 4 sits at position 13, one of positions 11 to 13 that
        // PlayShowTimeByResult compares with 4.
        int[] iTestData = new int[25]{ 10,11,12, 13,14, 
                                       10,11,12, 13,14, 
                                       10,11,12, 4,14,
                                       10,11,12, 13,14,
                                       10,11,12, 13,14
                                      };
        return iTestData;
    }

    public override bool IsClientCheckFeature
    {
        get
        {
            return true;
        }
    }

    public override bool IsPlaying
    {
        get
        {
            return false;
        }
    }

    public override bool checkClientHaveFeature(int[] iResultAry)
    {
        return false;
    }
    #endregion

    #region // overrideUnityFunction.

    void Start()
    {
        for (int i = 0; i < m_LampSymAniList.Count; i++)
        {
            // Assignment replaces any handler already on each lamp's PlayFinished, so each lamp
            // reports only to this object.
            this.m_LampSymAniList[i].PlayFinished = new AladdinFeatureLampSymbol.LampSymbolAnimationFinished(OnLampSymbolFinished);
        }
        this.m_State = Status.Idle;
    }
    void OnDestroy()
    {
        for (int i = 0; i < m_LampSymAniList.Count; i++)
        {
            // Removal works because a new delegate on the same target and method compares equal to
            // the one added in Start.
            this.m_LampSymAniList[i].PlayFinished -= new AladdinFeatureLampSymbol.LampSymbolAnimationFinished(OnLampSymbolFinished);
        }
    }
    void OnLampSymbolFinished()
    {
        // Smoke on the other cells and the delayed swap start together; the coroutine's one-second
        // wait lets the smoke run first.
        this.TheRestOfSmokeAnim();
        StartCoroutine(HideMainWheelSymbol());
    }

    void Update()
    {
        switch (this.m_State)
        {
            case Status.SymbolShow:
                break;

            case Status.Wait:
                // The lamp cell row + 6 decodes to wheel 2, symbol row + 1, which is the cell
                // hidden here. Moving to SymbolShow makes this run only once.
                this.m_MainGameHost.HideSymbolByWheelIndex(2, m_LampSymIndex + 1);
                this.m_State = Status.SymbolShow;
                break;

            case Status.WaitForResult:
                // Moves on once the timer, reset at the end of HideMainWheelSymbol, reports more
                // than 0.5 seconds.
                if (m_Timer.IsAbove(0.5f, true))
                {
                    this.m_State = Status.MainWheelSymbolChange;
                }
                break;

            case Status.MainWheelSymbolChange:
                if (!m_bIsHaveNextFeature)
                {
                    this.m_State = Status.End;
                }
                else
                {
                    if (m_Timer.IsAbove(1.0f, true))
                    {
                        // Clearing the flag first sends the second pass through this state to End.
                        // The state stays SymbolShow until the lamp tween's finish calls
                        // SecondFeatureSetAndShow.
                        this.m_bIsHaveNextFeature = false;
                        this.m_LampSymAniList[m_SecondFeatureLampSymIndex].GetComponent<AladdinFeatureLampSymbol>().TweenForSecondFeatureSmoke();
                        this.m_State = Status.SymbolShow;
                    }
                }
                break;

            case Status.End:
                // A feature with one cell ends after 1 second and one with more cells after 3
                // seconds; IsEnding then reports true.
                if (this.m_LampShowQueue.Count <= 1)
                {
                    if (m_Timer.IsAbove(1.0f, true))
                    {
                        AudioManager.Instance.StopMusic();
                        m_bIsEnding = true;
                        this.m_State = Status.Idle;
                    }
                }
                else
                {
                    if (m_Timer.IsAbove(3.0f, true))
                    {
                        AudioManager.Instance.StopMusic();
                        m_bIsEnding = true;
                        this.m_State = Status.Idle;
                    }
                }
                break;

            case Status.Idle:
                break;
        }
    }
    #endregion

    #region // Specific function.
    private void PlayGeneralWinSoundEventDelegate(object sender, System.EventArgs e)
    {
    }

    private void TheRestOfSmokeAnim()
    {        
        // Skips the lamp cell, whose smoke has already played. Each other index picks the smoke
        // object at the same position in FeatureSmokeList.
        foreach (int i in m_LampShowQueue)
        {
            if (m_iSmokeShowIndex != i)
            {
                this.FeatureSmokeList[i].GetComponent<AladdinFeatureLampSymbol>().PlayFeatureSmoke(iConvertSymbol);
            }
        }      
    }

    IEnumerator HideMainWheelSymbol()
    {
        // After one second, swaps the symbol under each queued cell and then hides those cells.
        yield return new WaitForSeconds(1);
        this.ChangeMainWheelSymbolToFeatureSymbol();
        foreach (int index in m_LampShowQueue)
        {
            int iWheel = index / 3;
            int iSymbol = (index % 3) + 1;
            this.m_MainGameHost.HideSymbolByWheelIndex(iWheel, iSymbol);
        }
        m_Timer.Reset();
        this.m_State = Status.WaitForResult;
    }

    private void ChangeMainWheelSymbolToFeatureSymbol()
    {
        foreach (int i in m_LampShowQueue)
        {
            int iWheel = i / 3;
            int iSymbol = (i % 3) + 1;             
            // Each cell gets the same iOriginIndex, taken from the last cell scanned for the
            // current feature.
            this.m_MainGameHost.FeatureGameChangeSymbolByIndex(iWheel, iSymbol, iOriginIndex);
        }
    }

    private void ShowAllMainWheelSymbol()
    {
        // After a second feature the twice queue holds both features' cells. Clearing the flag
        // makes the next round fall back to m_LampShowQueue.
        if (m_bIsHaveSecondFeatureQueue)
        {
            foreach (int i in m_TwiceFeatureQueue)
            {
                int iWheel = i / 3;
                int iSymbol = (i % 3) + 1;
                this.m_MainGameHost.ShowSymbolByWheelIndex(iWheel, iSymbol);
            }
            m_bIsHaveSecondFeatureQueue = false;
        }
        else
        {
            foreach (int i in m_LampShowQueue)
            {
                int iWheel = i / 3;
                int iSymbol = (i % 3) + 1;
                this.m_MainGameHost.ShowSymbolByWheelIndex(iWheel, iSymbol);
            }
        }
    }

    private void FeatureInit()
    {
        for (int i = 0; i < m_LampSymAniList.Count; i++)
        {
            this.m_LampSymAniList[i].ResetAllSymbolState();
        }

        for (int i = 0; i < FeatureSmokeList.Count; i++)
        {
            this.FeatureSmokeList[i].GetComponent<AladdinFeatureLampSymbol>().ResetAllSymbolState();
        }
        
    }

    private void SecondFeatureSetAndShow()
    {
        // Runs by name as the finish callback of the alpha tween in TweenForSecondFeatureSmoke.
        m_bIsHaveSecondFeatureQueue = true;

        if (m_LampShowSecondTimesQueue != null)
        {
            // The first feature's cells are copied before the lamp queue is emptied, so
            // HideFeatureObj can still restore them.
            foreach (int tempInt in m_LampShowQueue)
            {
                m_TwiceFeatureQueue.Enqueue(tempInt);
            }

            m_LampShowQueue.Clear();
            foreach (int a in m_LampShowSecondTimesQueue)
            {
                m_LampShowQueue.Enqueue(a);
                m_TwiceFeatureQueue.Enqueue(a);
            }
            m_LampShowSecondTimesQueue.Clear();
        }


        // With these fields overwritten, TheRestOfSmokeAnim, ChangeMainWheelSymbolToFeatureSymbol
        // and the End timing use the second feature's values once the lamp below finishes.
        this.iOriginIndex = iSecondFeatureOriginIndex;
        this.iConvertSymbol = iSecondFeatureConvertSymbol;
        this.m_LampSymIndex = m_SecondFeatureLampSymIndex;
        this.m_iSmokeShowIndex = m_iSecondFeatureSmokeShowIndex;
        if (iSecondFeatureConvertSymbol != -1)
        {
            this.m_LampSymAniList[m_SecondFeatureLampSymIndex].Play(iSecondFeatureConvertSymbol);
        }        
    }
    #endregion
}
