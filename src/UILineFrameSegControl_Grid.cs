/*
 * Drives which parts of a pay line are visible: the line segments outside award frames, the frames
 * themselves, the segments lying inside each frame, and the award symbols and wheel symbols tied
 * to those frames. Start pairs each pay frame with the in-frame segments whose midpoints fall
 * inside it, then applies the initial flags. Public isShow* flags hold requested states and
 * private isLast* flags record what was last applied. Update compares each pair every frame and
 * calls the matching Show method on a change. awardMatchShowList, indexed like payFrames, decides
 * which regions are drawn as frames and which as plain line.
 */
using UnityEngine;

/// <summary>
/// A class for organizing the frame segments of a pay line, and its interaction.
/// </summary>
[AddComponentMenu("NGUI/Tools/Helper/UI LineFrame SegControl")]
public class UILineFrameSegControl_Grid : MonoBehaviour
{
    /// <summary>
    /// For grouping the pairs of paying frame and the segments that
    /// shaped into a region of frame.
    /// </summary>
    [System.Serializable]
    public class FrameSegmentSet
    {
        public UISpriteLineFrame_Grid    payFrame;           // the UISpriteLineFrame class of the paying frame
        public UISpriteLineSegment[] inFrameSegments;   // the line segments that placed in the region shape by the payFrame
        /// <summary>
        /// Last mode written by ShowFrames or ShowScatterFrames: ShowFrame for awarded entries,
        /// ShowLine for the rest while shown, None while hidden.
        /// </summary>
        public ShowState state;
    }

    /// <summary>
    /// Display mode of one frame region; GenerateBonusMatchPairSet starts every entry at None.
    /// </summary>
    public enum ShowState
    {
        None = 0,
        ShowFrame,
        ShowLine,
    }

    public UISpriteLine payLine;
    public UISpriteLineFrame_Grid[] payFrames;
    /// <summary>
    /// One entry per pay frame, in payFrames order; Start rebuilds it only when it is null or
    /// shorter than payFrames.
    /// </summary>
    public FrameSegmentSet[] awardMatchSet;
    /// <summary>
    /// Parallel to awardMatchSet: true marks a region drawn as a frame with its award symbol
    /// animated, rather than as line segments. Regeneration replaces it with an all-false array.
    /// </summary>
    public bool[] awardMatchShowList;
    /// <summary>
    /// Segments switched as a group by ShowOutFrameLineSegments; inFrameSegments below is the pool
    /// that GenerateBonusMatchPairSet splits among the frames.
    /// </summary>
    public UISpriteLineSegment[] outFrameSegments;
    public UISpriteLineSegment[] inFrameSegments;
    /// <summary>
    /// Requested states; changing them from the inspector or from code takes effect on the next
    /// Update.
    /// </summary>
    public bool isShowSegments = false;
    public bool isShowFrames = false;
    public bool isShowFrameSymbols = false;

    /// <summary>
    /// Applied states that Update compares with the requested ones; each Show method sets both
    /// sides after it runs.
    /// </summary>
    private bool isLastShowSegments = false;
    private bool isLastShowFrames = false;
    private bool isLastShowFrameSymbols = false;

    /// <summary>
    /// Requested and applied state for hiding wheel symbols behind awarded frames; Update
    /// overwrites the requested value whenever the frame-symbol state is stable.
    /// </summary>
    public bool m_bIsHideStaticSymbol = false;
    public bool m_bIsLastHideStaticSymbol = false;

    void Start()
    {
        // Without a pay line, Update is switched off, but the rest of Start still runs.
        if (payLine == null)
        {
            enabled = false;
        }

        // initiate payframe set from in-frame segments
        if (payFrames != null)
        {
            // Serialized pairs are reused when there is at least one per frame; otherwise they are
            // rebuilt from segment positions.
            if ( (awardMatchSet == null) || (awardMatchSet.Length < payFrames.Length) )
            {
                GenerateBonusMatchPairSet();
            }
        }

        // Hides the whole line object, which also forces both segment flags to false before the
        // initial states are applied.
        ShowWholeLine(false);

        // Each return value records what was applied; when payFrames or outFrameSegments is null,
        // the method changes nothing and returns the current flag.
        isLastShowFrames = ShowFrames(isShowFrames);
        isLastShowSegments = ShowOutFrameLineSegments(isShowSegments);
        isLastShowFrameSymbols = ShowFrameSymbols(isShowFrameSymbols);
    }

    // this function generate the matching pair of payframe and its
    // corresponding segments that formed a region of frame.
    public void GenerateBonusMatchPairSet()
    {
        // Both arrays are needed; otherwise the existing pairs and show list are left untouched.
        if ((inFrameSegments != null) && (payFrames != null))
        {
            awardMatchSet = new FrameSegmentSet[payFrames.Length];
            awardMatchShowList = new bool[payFrames.Length];

            for (int i = 0; i < payFrames.Length; ++i)
            {
                UISpriteLineFrame_Grid currFrame = payFrames[i];
                awardMatchSet[i] = new FrameSegmentSet { payFrame = currFrame, inFrameSegments = null ,state = ShowState.None };

                // find in-frame segments for the current payFrame
                System.Collections.Generic.List<UISpriteLineSegment> inFrameList =
                    new System.Collections.Generic.List<UISpriteLineSegment>(5);

                // Every frame scans the full pool, so a segment can land in several frames when
                // their regions overlap, or in none.
                for (int j = 0; j < inFrameSegments.Length; ++j)
                {
                    UISpriteLineSegment seg = inFrameSegments[j];

                    // A node with no next node has no drawn span, so it is skipped.
                    if ((seg != null) && (seg.nextSeg != null))
                    {
                        // Midpoint of the span: nodes at (0,0,0) and (10,4,0) give (5,2,0).
                        // IsInFrameRegion2D receives it as a Vector2, so z is ignored, and tests
                        // it inclusively against the frame's min/max corners, which are inset by
                        // half the frame width.
                        Vector3 segCenter = (seg.GetPosition() + seg.nextSeg.GetPosition()) * 0.5f;

                        if (currFrame.IsInFrameRegion2D(segCenter))
                        {
                            inFrameList.Add(seg);
                        }

                    }
                }

                if (inFrameList.Count > 0)
                {
                    awardMatchSet[i].inFrameSegments = inFrameList.ToArray();
                }
                else
                {
                    // On an empty match, inFrameSegments is set to an empty array, so ShowFrames
                    // loops over nothing for this frame.
                    awardMatchSet[i].inFrameSegments = new UISpriteLineSegment[0];
                    // Logs the frame index but keeps going, so every entry of the set is still
                    // filled.
                    Debug.LogError("In Frame Segment List should not be null! ID-" + i);
                }
            }
        }


    }

    /// <summary>
    /// This function controls whether the whole pay line shown or not.
    /// </summary>
    /// <param name="bShow"></param>
    public void ShowWholeLine( bool bShow )
    {
        // Acts only when the line object's own active flag actually changes, so the segment flags
        // are reset only on a real switch.
        if ((payLine != null) && (payLine.gameObject.activeSelf != bShow))
        {
            payLine.gameObject.SetActiveRecursively( bShow );

            isLastShowSegments = bShow;
            isShowSegments = bShow;
        }
    }

    /// <summary>
    /// Each half runs only when its applied state differs from bShow, so repeated calls with the
    /// same value do nothing.
    /// </summary>
    public void ShowBonusFrame( bool bShow )
    {
        if ((payFrames != null) && (isLastShowFrames != bShow))
        {
            isLastShowFrames = ShowFrames( bShow );
        }

        if ((outFrameSegments != null) && (isLastShowSegments != bShow))
        {
            isLastShowSegments = ShowOutFrameLineSegments( bShow );
        }
    }

    public void ShowScatterFrame(bool bShow, bool showline)
    {
        // With showline, the scatter variants run; they keep non-awarded in-frame and out-of-frame
        // segments as real objects even when the frame effect is in use. Otherwise the plain bonus
        // path is used.
        if (showline)
        {
            if ((payFrames != null) && (isLastShowFrames != bShow))
            {
                isLastShowFrames = ShowScatterFrames(bShow, showline);
            }

            if ((outFrameSegments != null) && (isLastShowSegments != bShow))
            {
                isLastShowSegments = ShowScatterOutFrameLineSegments(bShow, showline);
            }
        }
        else
        {
            ShowBonusFrame(bShow);
        }
    }

    /// <summary>
    /// Returns the applied state; when payFrames is null nothing happens and the current requested
    /// flag is returned.
    /// </summary>
    public bool ShowFrameSymbols( bool bShow )
    {
        if (payFrames != null)
        {
            for (int i = 0; i < awardMatchSet.Length; ++i)
            {
                FrameSegmentSet match = awardMatchSet[i];
                if (match.payFrame.awardSymbol != null)
                {
                    if (bShow)
                    {
                        // Awarded frames loop their symbol animation, which is started only if it
                        // is not already playing, so a running loop is not restarted.
                        if (awardMatchShowList[i])
                        {
                            match.payFrame.awardSymbol.AnimStyle = UITweener.Style.Loop;

                            if (!match.payFrame.awardSymbol.IsAnimPlaying)
                            {
                                match.payFrame.awardSymbol.PlayAnim();
                            }
                        }
                        else
                        {
                            // Non-awarded symbols are switched to single play and hidden.
                            match.payFrame.awardSymbol.AnimStyle = UITweener.Style.Once;
                            match.payFrame.awardSymbol.Hide();
                        }
                    }
                    else
                    {
                        match.payFrame.awardSymbol.AnimStyle = UITweener.Style.Once;
                        match.payFrame.awardSymbol.Hide();
                    }
                }
            }

            isShowFrameSymbols = bShow;
            isLastShowFrameSymbols = bShow;
        }

        return isShowFrameSymbols;
    }

    /// <summary>
    /// For awarded frames that have an award symbol, hides the matching wheel symbol; every other
    /// case shows it again. Frames without an award symbol are skipped entirely.
    /// </summary>
    public bool HideStaticSymbols(bool bHide)
    {
        if (payFrames != null)
        {
            for (int i = 0; i < awardMatchSet.Length; ++i)
            {
                FrameSegmentSet match = awardMatchSet[i];
                if (match.payFrame.awardSymbol != null)
                {
                    if (bHide)
                    {
                        if (awardMatchShowList[i])
                        {
                            match.payFrame.HideWheelSymbol();

                        }
                        else
                        {
                            match.payFrame.ShowWheelSymbol();
                            
                        }
                    }
                    else
                    {
                        match.payFrame.ShowWheelSymbol();
                        
                    }
                }
            }

            m_bIsHideStaticSymbol = bHide;
            m_bIsLastHideStaticSymbol = bHide;
        }

        return m_bIsHideStaticSymbol;
    }

    /// <summary>
    /// Switches every frame object directly, ignoring awardMatchShowList, the frame effect and
    /// in-frame segments, then marks that state as applied.
    /// </summary>
    public void ShowAllFrames( bool bShow )
    {
        if (payFrames != null)
        {
            foreach (UISpriteLineFrame_Grid frame in payFrames)
            {
            	frame.gameObject.SetActiveRecursively( bShow );
            }

            isShowFrames = bShow;
            isLastShowFrames = bShow;
        }
    }

    /// <summary>
    /// Handles each pair in turn. While showing, awarded frames take the line color and show the
    /// frame in place of their inner segments, and the others show their inner segments instead.
    /// While hiding, the frame and its inner segments are all turned off. When LineEffectManager
    /// reports frame effects in use, the effect for indexFrame is switched instead of the frame
    /// object, and inner segments are left untouched while showing.
    /// </summary>
    public bool ShowFrames( bool bShow )
    {
        if (payFrames != null)
        {
            for (int i = 0; i < awardMatchSet.Length; ++i)
            {
                FrameSegmentSet match = awardMatchSet[i];

                if (bShow)
                {
                    if (awardMatchShowList[i])
                    {
                        UISlicedSprite scurrFrame = match.payFrame.GetComponent<UISlicedSprite>();
                        if (scurrFrame != null)
                        {
                            // Assigns only when the color differs, avoiding needless writes to the
                            // sprite.
                            if (!scurrFrame.color.Equals(payLine.lineColor))
                                scurrFrame.color = payLine.lineColor;
                        }

                        match.state = ShowState.ShowFrame;

                        if (LineEffectManager.Instance != null && LineEffectManager.Instance.IsFrameEffectUse)
                        {
                            LineEffectManager.Instance.ShowSymbolFrameEffect(match.payFrame.indexFrame, true);
                        }
                        else
                        {
                            match.payFrame.gameObject.SetActiveRecursively(true);
                            for (int j = 0; j < match.inFrameSegments.Length; ++j)
                            {
                                match.inFrameSegments[j].gameObject.SetActiveRecursively(false);
                            }
                        }
                    }
                    else
                    {
                        match.state = ShowState.ShowLine;

                        if (LineEffectManager.Instance != null && LineEffectManager.Instance.IsFrameEffectUse)
                        {
                            LineEffectManager.Instance.ShowSymbolFrameEffect(match.payFrame.indexFrame, false);
                        }
                        else
                        {
                            match.payFrame.gameObject.SetActiveRecursively(false);
                            for (int j = 0; j < match.inFrameSegments.Length; ++j)
                            {
                                match.inFrameSegments[j].gameObject.SetActiveRecursively(true);
                            }
                        }
                    }
                }
                else
                {
                    match.state = ShowState.None;

                    if (LineEffectManager.Instance != null && LineEffectManager.Instance.IsFrameEffectUse)
                    {
                        LineEffectManager.Instance.ShowSymbolFrameEffect(match.payFrame.indexFrame, false);
                    }
                    else
                    {
                        match.payFrame.gameObject.SetActiveRecursively(false);
                    }

                    // Inner segments are hidden in either mode, so nothing of the region remains.
                    for (int j = 0; j < match.inFrameSegments.Length; ++j)
                    {
                        match.inFrameSegments[j].gameObject.SetActiveRecursively(false);
                    }
                }
            }

            isShowFrames = bShow;
            isLastShowFrames = bShow;
        }

        return isShowFrames;
    }

    /// <summary>
    /// Works like ShowFrames except for non-awarded frames while showing. When bShowLine is true,
    /// their inner segments are always turned on as objects, even when frame effects are in use.
    /// </summary>
    public bool ShowScatterFrames(bool bShow, bool bShowLine)
    {
        if (payFrames != null)
        {
            for (int i = 0; i < awardMatchSet.Length; ++i)
            {
                FrameSegmentSet match = awardMatchSet[i];

                if (bShow)
                {
                    if (awardMatchShowList[i])
                    {
                        UISlicedSprite scurrFrame = match.payFrame.GetComponent<UISlicedSprite>();
                        if (scurrFrame != null)
                        {
                            if (!scurrFrame.color.Equals(payLine.lineColor))
                                scurrFrame.color = payLine.lineColor;
                        }

                        match.state = ShowState.ShowFrame;

                        if (LineEffectManager.Instance != null && LineEffectManager.Instance.IsFrameEffectUse)
                        {
                            LineEffectManager.Instance.ShowSymbolFrameEffect(match.payFrame.indexFrame, true);
                        }
                        else
                        {
                            match.payFrame.gameObject.SetActiveRecursively(true);
                            for (int j = 0; j < match.inFrameSegments.Length; ++j)
                            {
                                match.inFrameSegments[j].gameObject.SetActiveRecursively(false);
                            }
                        }
                    }
                    else
                    {
                        match.state = ShowState.ShowLine;
                        // The effect path is taken only when bShowLine is false.
                        if (!bShowLine && LineEffectManager.Instance != null && LineEffectManager.Instance.IsFrameEffectUse)
                        {
                            LineEffectManager.Instance.ShowSymbolFrameEffect(match.payFrame.indexFrame, false);
                        }
                        else
                        {
                            match.payFrame.gameObject.SetActiveRecursively(false);
                            for (int j = 0; j < match.inFrameSegments.Length; ++j)
                            {
                                match.inFrameSegments[j].gameObject.SetActiveRecursively(true);
                            }
                        }
                    }
                }
                else
                {
                    match.state = ShowState.None;

                    if (LineEffectManager.Instance != null && LineEffectManager.Instance.IsFrameEffectUse)
                    {
                        LineEffectManager.Instance.ShowSymbolFrameEffect(match.payFrame.indexFrame, false);
                    }
                    else
                    {
                        match.payFrame.gameObject.SetActiveRecursively(false);
                    }

                    for (int j = 0; j < match.inFrameSegments.Length; ++j)
                    {
                        match.inFrameSegments[j].gameObject.SetActiveRecursively(false);
                    }
                }
            }

            isShowFrames = bShow;
            isLastShowFrames = bShow;
        }

        return isShowFrames;
    }

    /// <summary>
    /// Also sets this component's own GameObject active or inactive; while it is inactive, Unity
    /// stops calling Update. The out-of-frame segments are switched one by one when hiding or when
    /// no frame effect is in use; showing with the effect active leaves them as they were.
    /// </summary>
    public bool ShowOutFrameLineSegments(bool bShow)
    {
        if (outFrameSegments != null)
        {
            gameObject.SetActive(bShow);

            if (!bShow || LineEffectManager.Instance == null || (LineEffectManager.Instance != null && !LineEffectManager.Instance.IsFrameEffectUse))
            {
                foreach (UISpriteLineSegment seg in outFrameSegments)
                {
                    seg.gameObject.SetActive(bShow);
                }
            }

            isShowSegments = bShow;
            isLastShowSegments = bShow;
        }

        return isShowSegments;
    }

    /// <summary>
    /// Like ShowOutFrameLineSegments, but the per-segment switch happens whenever bShowLine is true
    /// or no frame effect is in use. With bShowLine false and the effect active, the segments are
    /// left as they were, even when hiding.
    /// </summary>
    public bool ShowScatterOutFrameLineSegments(bool bShow, bool bShowLine)
    {
        if (outFrameSegments != null)
        {
            gameObject.SetActive(bShow);

            if (bShowLine || LineEffectManager.Instance == null || (LineEffectManager.Instance != null && !LineEffectManager.Instance.IsFrameEffectUse))
            {
                foreach (UISpriteLineSegment seg in outFrameSegments)
                {
                    seg.gameObject.SetActive(bShow);
                }
            }

            isShowSegments = bShow;
            isLastShowSegments = bShow;
        }

        return isShowSegments;
    }

    /// <summary>
    /// Applies requested changes in a fixed order: frames, frame symbols, static wheel symbols,
    /// then out-of-frame segments.
    /// </summary>
    void Update()
    {
        if (payFrames != null)
        {
            if (isLastShowFrames != isShowFrames)
            {
                isLastShowFrames = ShowFrames( isShowFrames );
            }

            if (isLastShowFrameSymbols != isShowFrameSymbols)
            {
                isLastShowFrameSymbols = ShowFrameSymbols( isShowFrameSymbols );
            }
            else
            {
                // While the symbol state is stable, wheel symbols are to be hidden exactly when
                // frame symbols are shown. After a symbol change, this copy happens on the
                // following frame, so the wheel symbols follow one frame later.
                m_bIsHideStaticSymbol = isLastShowFrameSymbols;
            }

            if (m_bIsHideStaticSymbol != m_bIsLastHideStaticSymbol)
            {
                m_bIsLastHideStaticSymbol = HideStaticSymbols(m_bIsHideStaticSymbol);
            }
        }

        if ((outFrameSegments != null) && (isLastShowSegments != isShowSegments))
        {
            isLastShowSegments = ShowOutFrameLineSegments( isShowSegments );
        }
    }

    // this function is for automatically count the number of auto-segmented lines in the control nodes. :)
    public int GetAutoSegmentedLines()
    {
        // Falls back to a UISpriteLine on the same GameObject and stores it in payLine.
        if (payLine == null)
        {
            payLine = GetComponent<UISpriteLine>();
        }

        if (payLine == null)
        {
            return 0;
        }

        int result = 0;

        if ((payLine.lineSegments != null) && (payLine.lineSegments.Count > 0))
        {
            // Counts only AutoSegNode entries; ControlNode entries are not counted, and the result
            // is 0 when there is no line or no segments.
            foreach (UISpriteLineSegment seg in payLine.lineSegments)
            {
                if (seg.typeNode == UISpriteLineSegment.NodeType.AutoSegNode)
                {
                    result++;
                }
            }
        }

        return result;
    }

}
