/*
 * Runs the wedding wild feature for one spin: it finds rows where a woman wild (ID 4) and a man
 * wild (ID 5) both land, animates each such row, turns the cells between them into wilds, and
 * later restores them. checkClientHaveFeature or PlayShowTimeByResult fill m_featureWildDic, keyed
 * by row 1 to 3. GetFeatureWildAry turns those rows into flat result indices. Update then walks
 * the status from PERPARE through FEATURE_SYMBOL_ANIM and END to NONE. FinishAnimCombi counts the
 * animations down, IsMainControlBack releases the end state, and HideFeatureObj restores the
 * symbols and clears the per-spin state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Wedding_FeatureRemote : FeatureRemote
{
    #region STATUS
    public enum FeatureStatus
    {
        NONE,
        INIT,
        PERPARE,
        FEATURE_SYMBOL_ANIM,
        END
    }

    /// <summary>
    /// Update switches on this value every frame; PlayShowTimeByResult sets PERPARE to start a run.
    /// </summary>
    private FeatureStatus m_nowStatus;
    private FeatureStatus m_lastStatus;
    #endregion

    #region PARAMETER
    [Header("------------------")]
    public MainGameHostPlus _Host;
    public IMainGameHost _IMainGameHost;
    public NewAwardProcessCtrl _AwardProcessCtrl;

    private bool m_bIsHaveBGMusic = false;
    private bool m_bIsFullMainControl = false;
    private bool m_bIsClientCheckFeature = true;
    private bool m_bIsEnding = false;
    private bool m_bIsMainControlBack = false;
    private bool m_bIsPlaying = false;

    public Wedding_FeatureData m_featureData = null;

    /// <summary>
    /// Symbol IDs searched for in the result arrays. cons_FeautreWildID is counted only by the
    /// two-dimensional overload of CheckFeatureWild.
    /// </summary>
    const int cons_WomanWildID = 4;
    const int cons_ManWildID = 5;
    const int cons_FeautreWildID = 6;
    /// <summary>
    /// Slots per reel in the flat result array: cell (reel, row) sits at reel * 5 + row, and only
    /// rows 1 to 3 are read.
    /// </summary>
    const int cons_wheelLength = 5;

    const int cons_symbolInxe = 4;

    const int cons_featureWheel = 5;
    const int cons_featureIndex = 3;

    private int[] m_resultAry = null;
    /// <summary>
    /// Keeps the result array passed to GetFeatureWildAry so that ChangeSymbolToNormal can put the
    /// original symbols back.
    /// </summary>
    private int[] m_clientChangeAry = null;
    /// <summary>
    /// Rows detected in the current spin, keyed by row 1 to 3. Dictionary.Add throws on a repeated
    /// key, so GameReset must clear this before the next detection.
    /// </summary>
    private Dictionary<int, WeddingWildData> m_featureWildDic = new Dictionary<int, WeddingWildData>();

    /// <summary>
    /// This list is indexed by the row keys 1 to 3, so it needs at least four entries; entry 0 may
    /// be null, which Start skips.
    /// </summary>
    public List<Wedding_CombiAnim> _FeatureCombiAry = new List<Wedding_CombiAnim>();

    /// <summary>
    /// Flat indices (reel * 5 + row) of the cells to turn wild, built by GetFeatureWildAry.
    /// </summary>
    private List<int> m_changeToWildAry = new List<int>();

    //Timer
    private float m_fDelayTime = 0;
    private Timer m_statusTimer = new Timer();

    /// <summary>
    /// Number of combination animations still running; PlayFeatureCombi raises it and
    /// FinishAnimCombi lowers it.
    /// </summary>
    private int m_CombiAnimCount = 0;
    #endregion

    public override bool NeedChangeResult
    {
        get
        {
            return true;
        }
    }

    public override bool NeedCheckResult
    {
        get
        {
            return false;
        }
    }

    public override bool IsHaveBGMusic
    {
        get
        {
            return m_bIsHaveBGMusic;
        }
    }

    public override bool IsFullMainControl
    {
        get
        {
            return m_bIsFullMainControl;
        }
    }

    public override bool IsClientCheckFeature
    {
        get
        {
            return m_bIsClientCheckFeature;
        }
    }

    public override bool IsEnding
    {
        get
        {
            return m_bIsEnding;
        }
    }

    public override bool IsPlaying
    {
        get
        {
            return m_bIsPlaying;
        }
    }

    public override bool IsMainControlBack
    {
        get
        {
            return m_bIsMainControlBack;
        }
        set
        {
            m_bIsMainControlBack = value;
        }
    }

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < _FeatureCombiAry.Count; i++)
        {
            if (_FeatureCombiAry[i] != null)
            {
                var panel = _FeatureCombiAry[i].gameObject.GetComponent<UIPanel>();
                // Earlier entries get a higher depth: with four entries, entry 1 gets 8 and entry
                // 3 gets 6.
                panel.depth = _FeatureCombiAry.Count - i + 5;
            }
        }

        GameReset();
    }

    // Update is called once per frame
    void Update()
    {
        switch (m_nowStatus)
        {
            case FeatureStatus.INIT:

                break;
            case FeatureStatus.PERPARE:
                // From this point, the start of a special award hides the feature and restores the
                // symbols, even in the middle of the animation.
                _AwardProcessCtrl.OnSpecialAwardStart += HideFeatureObj;
                m_nowStatus = FeatureStatus.FEATURE_SYMBOL_ANIM;

                MainGameAudioManager.Instance.PauseFreeSpinMusic();

                PlayFeatureCombi();
                break;
            case FeatureStatus.FEATURE_SYMBOL_ANIM:
                // Wild replacement waits until every animation started in PERPARE has reported
                // back through FinishAnimCombi.
                if (m_CombiAnimCount == 0)
                {
                    ChangeSymbolToWild();
                    m_nowStatus = FeatureStatus.END;
                }
                break;
            case FeatureStatus.END:
                // The END state holds until the host sets IsMainControlBack; only then is the
                // feature reported as ending.
                if (IsMainControlBack)
                {
                    m_bIsEnding = true;
                    m_bIsPlaying = false;

                    // The free-spin music paused in PERPARE is resumed only in free-game mode.
                    if (_AwardProcessCtrl.GameMode == NewAwardProcessCtrl.PlayMode.FreeGame)
                    {
                        MainGameAudioManager.Instance.PlayFreeSpinMusic();
                    }
                    m_nowStatus = FeatureStatus.NONE;
                }
                break;
        }
    }

    void OnDestroy()
    {
        m_resultAry = null;
        m_clientChangeAry = null;
    }

    #region KEYWORD_FEAUTURE_GAME
    public override void PlayShowTimeByResult(int[,] nFeatureResultAry, int[] nResultAry)
    {
        m_resultAry = nResultAry;
        // In network mode, rows are detected from the server's feature grid. In the other branch,
        // m_featureWildDic must already be filled, as checkClientHaveFeature does.
        if (GameManager.m_bIsNetworkMode)
        {
            CheckFeatureWild(nFeatureResultAry);
            GetFeatureWildAry(nResultAry);
        }
        else
        {
            GetFeatureWildAry(nResultAry);
        }
        m_nowStatus = FeatureStatus.PERPARE;
    }

    public override bool checkClientHaveFeature(int[] nResultAry)
    {
        CheckFeatureWild(nResultAry);
        // Entries are added only when both wilds are found, so any entry makes this true. The
        // dictionary stays filled for the later PlayShowTimeByResult call.
        foreach(var data in m_featureWildDic)
        {
            if (data.Value.IsWedding)
            {
                return true;
            }
        }
        return false;
    }

    public override void StartFeature()
    {
        m_bIsPlaying = true;
        m_bIsEnding = false;
    }

    public override void setServerResultData(int[,] nFeatureResultAry, int[] nResultAry)
    {

    }

    public override void HideFeatureObj()
    {
        foreach (var data in m_featureWildDic)
        {
            _FeatureCombiAry[data.Key].HideCombiAnim();
        }
        // The symbols are restored before GameReset because the restore reads m_changeToWildAry,
        // which GameReset clears.
        ChangeSymbolToNormal(m_clientChangeAry);

        GameReset();
    }

    public override void PlayPrepare()
    {

    }

    public override void PlayEnding()
    {

    }

    public override int[] getClientAssignFeatureData()
    {
        // Traced through CheckFeatureWild: row 1 (indices 1, 6, 11, 16, 21) has the woman at reel
        // 2 and the man at reel 3, giving BigWildType 0. Row 3 (indices 3, 8, 13, 18, 23) has them
        // at reels 0 and 4, giving BigWildType 3. Row 2 has neither.
        int[] nAssignData = {   11, 16, 13, 4, 1,
                                14, 16, 16, 16, 5,
                                14, 4, 15, 16, 11,
                                13, 5, 16, 14, 12,
                                1, 11, 15, 5, 1};
        return nAssignData;
    }
    #endregion KEYWORD_FEAUTURE_GAME

    public void SpecialAwardFinishedEvent()
    {
        HideFeatureObj();
        _AwardProcessCtrl.OnSpecialAwardStart -= SpecialAwardFinishedEvent;
    }

    public void FinishAnimCombi()
    {
        // Keeps the counter from going negative if more finish calls arrive than animations were
        // started.
        if (m_CombiAnimCount <= 0)
        {
            return;
        }
        m_CombiAnimCount--;
    }

    private void CheckFeatureWild(int[,] nFeatureData)
    {
        //row
        for (int i = 0; i < 3; i++)
        {
            // Scans the three rows of the server grid. The first woman and the first man in each
            // row are kept, in either column order, and cells holding cons_FeautreWildID are
            // counted into BigWildType.
            WeddingWildData weddingWildData = new WeddingWildData();
            bool bIsFindWoman = false;
            bool bIsFindMan = false;
            int nBigWildNum = 0;
            //col
            for (int j = 0; j < 5; j++)
            {
                if (nFeatureData[i, j] == cons_WomanWildID && !bIsFindWoman)
                {
                    bIsFindWoman = true;
                    weddingWildData.WomanPos = j;
                }
                else if (nFeatureData[i, j] == cons_ManWildID && !bIsFindMan)
                {
                    bIsFindMan = true;
                    weddingWildData.ManPos = j;
                }
                else if (nFeatureData[i, j] == cons_FeautreWildID)
                {
                    nBigWildNum++;
                }
            }
            
            if (bIsFindWoman && bIsFindMan)
            {
                weddingWildData.IsWedding = true;
                weddingWildData.BigWildType = nBigWildNum;
                // The key is shifted to 1 to 3 so it matches the row numbers of the flat result
                // array.
                m_featureWildDic.Add((i+1), weddingWildData);
            }
        }
    }

    private void GetFeatureWildAry(int[] nResultData)
    {
        // A null result leaves m_clientChangeAry and m_changeToWildAry unchanged.
        if (nResultData == null)
        {
            return;
        }
        m_clientChangeAry = nResultData;
        foreach(var data in m_featureWildDic)
        {
            if (m_featureWildDic[data.Key].IsWedding)
            {
                // The range covers both wilds and every reel between them; if ManPos is below
                // WomanPos, nothing is added.
                for(int i = data.Value.WomanPos; i <= data.Value.ManPos; i++)
                {
                    // Example: woman at reel 1 and man at reel 3 on row 2 give indices 7, 12 and
                    // 17.
                    int nFeatureData = i * cons_wheelLength + data.Key;
                    m_changeToWildAry.Add(nFeatureData);
                }
            }
        }
    }

    private void CheckFeatureWild(int[] nResultData)
    {
        //row
        for (int i = 1; i < 4; i++)
        {
            WeddingWildData weddingWildData = new WeddingWildData();
            bool bIsFindWoman = false;
            bool bIsFindMan = false;
            //col
            for (int j = 0; j < 5; j++)
            {
                // Flat index of reel j at row i; for example, reel 3 at row 2 is 17.
                int nCheckIndex = j * cons_wheelLength + i;

                // The woman is looked for only on reels 0 to 2 and the man only on reels 3 and 4,
                // so here ManPos is always greater than WomanPos.
                if (j > -1 && j <= 2)
                {
                    if (nResultData[nCheckIndex] == cons_WomanWildID && !bIsFindWoman)
                    {
                        bIsFindWoman = true;
                        weddingWildData.WomanPos = j;
                    }
                }
                else if (j > 2 && j <= 4)
                {
                    if (nResultData[nCheckIndex] == cons_ManWildID && !bIsFindMan)
                    {
                        bIsFindMan = true;
                        weddingWildData.ManPos = j;
                    }
                }
            }
            if (bIsFindWoman && bIsFindMan)
            {
                weddingWildData.IsWedding = true;
                // Counts the reels strictly between the two wilds: woman at 0 and man at 4 give 3.
                weddingWildData.BigWildType = (weddingWildData.ManPos - weddingWildData.WomanPos - 1);
                m_featureWildDic.Add(i, weddingWildData);
            }
        }
    }

    private void ChangeSymbolToWild()
    {
        for (int j = 1; j < 4; j++)
        {
            for (int i = 0; i < cons_wheelLength; i++)
            {
                int nFeatureData = i * cons_wheelLength + j;
                // Cells are visited row by row, and only those listed by GetFeatureWildAry are
                // handed to the host as (reel, row).
                if (m_changeToWildAry.Contains(nFeatureData))
                {
                    _Host.FeatureGameChangeSymbolToWild(i, j);
                }
            }
        }
    }

    private void ChangeSymbolToNormal(int[] nResultData)
    {
        for (int j = 1; j < 4; j++)
        {
            for (int i = 0; i < cons_wheelLength; i++)
            {
                int nFeatureData = i * cons_wheelLength + j;
                if (m_changeToWildAry.Contains(nFeatureData))
                {
                    // Each listed cell gets back the symbol stored at the same flat index of the
                    // saved result array.
                    _Host.ChangeSymbolByIndex(i, j, nResultData[nFeatureData]);
                }
            }
        }
    }

    private void PlayFeatureCombi()
    {
        foreach(var data in m_featureWildDic)
        {
            // WomanPos and ManPos are reel columns 0 to 4 used to look up screen positions, so
            // SYMBOL_WHEEL_POS needs five entries.
            Vector3 vWoman = m_featureData.SYMBOL_WHEEL_POS[data.Value.WomanPos];
            Vector3 vMan = m_featureData.SYMBOL_WHEEL_POS[data.Value.ManPos];
            _FeatureCombiAry[data.Key].PlayCombiAnim(vWoman, vMan, data.Value.BigWildType);
            m_CombiAnimCount++;
        }
    }

    private void GameReset()
    {
        // Clears the per-spin state. Start calls this, and HideFeatureObj calls it after the
        // symbols are restored.
        if(m_featureWildDic != null)
        {
            m_featureWildDic.Clear();
        }
        if (m_changeToWildAry != null)
        {
            m_changeToWildAry.Clear();
        }
    }
}
