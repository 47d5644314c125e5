/*
 * Plays a slot result's win display: every paid line and the scatter frames together for
 * showSeconds, then each paid line alone for showSeconds, repeating while looping is on and there
 * are lines. Start and Stop calls go through StartSequence and StopSequence, which keep one
 * coroutine at a time and hold the playing and idle flags. ShowLine draws a bet line, its cell
 * frames and its line effect together. UpdateWinNumbers sets the win counter from GameData and
 * raises a static event so other code can follow the same win.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Shows the wins of a result: the paid lines (AwardLineIDAry) all together, then one after the
/// other (looping while loopShowAward), with the frames of their paying cells; scatter frames
/// (ScatterFrameID); the bet lines while the bet is chosen; and the win number.
/// </summary>
public class AwardDisplayControl : MonoBehaviour
{
    /// <summary>
    /// One pay line of the machine: its drawn line and the frames over its cells.
    /// </summary>
    [Serializable]
    public class AwardLine
    {
        public UISpriteLine line;
        public UILineFrameSegControl_Grid frames;
    }

    public class UpdateWinNumberEventArgs : EventArgs
    {
        public double m_dWin;
        public bool m_bUseAnimation;
    }

    public static event EventHandler UpdateWinNumberEvent;

    public NumberAnimation WinNumber;
    public AwardLine[] Lines = new AwardLine[0];
    /// <summary>
    /// Frames by frame id (reel * visible rows + row), used for scatter wins.
    /// </summary>
    public UISpriteLineFrame[] SymbolFrames = new UISpriteLineFrame[0];
    public GameObject[] ReelPrewinFrames = new GameObject[0];
    public LineEffectManager m_LineEffectManager;

    public float showSeconds = 2f;
    public bool loopShowAward = true;
    public bool showLineAwardFrames = true;
    public bool showScatterFrames = false;

    public int[] AwardLineIDAry;
    public int[] AwardLineSymbolAry;
    public int[] ScatterFrameID;

    public Action<int[]> Event_ShowAllLines;
    public Action<int> Event_ShowSingleLine;
    public Action<int> Event_StopShowSingleLine;
    public Action Event_ShowBingoFinished;
    public Action Event_StopShowAllLines;
    public Action Event_StopAwardShowLines;

    private bool m_bIsAwardPlaying;
    private bool m_bIdle = true;
    private bool[][] m_MatchLists;
    private Coroutine m_Sequence;

    public bool IsAwardPlaying
    {
        get { return m_bIsAwardPlaying; }
    }

    /// <summary>
    /// True when no line or scatter is being shown.
    /// </summary>
    public bool idle
    {
        get { return m_bIdle; }
    }

    void Awake()
    {
        // Holds one fallback match list per line, with one flag per reel column, for lines whose
        // frames have no list of their own. GameData.Instance must already be set up when Awake
        // runs.
        m_MatchLists = new bool[Lines.Length][];
        for (int i = 0; i < Lines.Length; i++)
        {
            m_MatchLists[i] = new bool[GameData.Instance.wheelColumns];
        }
    }

    void Start()
    {
        // The effect manager gets a slot for every line, so any line id that ShowLine accepts also
        // has an effect.
        m_LineEffectManager.SetUp(Lines.Length);
    }

    /// <summary>
    /// Which cells of line i pay; callers fill it before the display starts.
    /// </summary>
    public bool[] GetAwardFrameMatchList(int i)
    {
        // Out-of-range ids give null rather than throwing. Otherwise the frames' own list comes
        // first, and the list from Awake is used only when the frames or their list are missing.
        if (i < 0 || i >= Lines.Length)
        {
            return null;
        }
        if (Lines[i].frames != null && Lines[i].frames.awardMatchShowList != null)
        {
            return Lines[i].frames.awardMatchShowList;
        }
        return m_MatchLists[i];
    }

    public void ShowBetLine(int i, bool bShow)
    {
        if (i < 0 || i >= Lines.Length)
        {
            return;
        }
        // Turns only the drawn line on or off. The frames and effect of a win are handled in
        // ShowLine.
        Lines[i].line.gameObject.SetActive(bShow);
    }

    public void ShowAll(bool bShow)
    {
        for (int i = 0; i < Lines.Length; i++)
        {
            ShowBetLine(i, bShow);
        }
        // Besides every drawn line, all line effects are switched at once.
        m_LineEffectManager.ShowAll(bShow);
    }

    /// <summary>
    /// Shows GameData.WinNum: counting up when it rose and bUseAnimation, else at once.
    /// </summary>
    public void UpdateWinNumbers(bool bUseAnimation = true, bool bForceUpdate = false)
    {
        GameData gameData = GameData.Instance;
        // Counts up only when the win grew. For example, with 100 shown and WinNum at 250, the
        // counter runs up to 250. A drop, such as back to 0 for a new spin, or a call with
        // animation off, sets the value at once.
        if (gameData.WinNum > WinNumber.targetNumber && bUseAnimation)
        {
            WinNumber.SetTargetNumberAnimation(gameData.WinNum, bForceUpdate);
        }
        else
        {
            WinNumber.SetTargetNumber(gameData.WinNum, 0f, bForceUpdate);
        }
        // The event is raised on every call, whichever way the counter was set, and it carries the
        // same animation flag.
        if (UpdateWinNumberEvent != null)
        {
            UpdateWinNumberEventArgs args = new UpdateWinNumberEventArgs();
            args.m_dWin = gameData.WinNum;
            args.m_bUseAnimation = bUseAnimation;
            UpdateWinNumberEvent(this, args);
        }
    }

    public void ShowReelPrewinFrames(int iReel, bool bShow)
    {
        // Reels with no prewin frame, or out of range, are skipped silently.
        if (iReel >= 0 && iReel < ReelPrewinFrames.Length && ReelPrewinFrames[iReel] != null)
        {
            ReelPrewinFrames[iReel].SetActive(bShow);
        }
    }

    public void StartAwardDisplaySequence()
    {
        StartSequence(loopShowAward);
    }

    public void StopAwardDisplaySequence()
    {
        StopSequence();
        // Raised on every stop, even when no sequence was running.
        if (Event_StopAwardShowLines != null)
        {
            Event_StopAwardShowLines();
        }
    }

    /// <summary>
    /// The fever's display: shown once, never looped.
    /// </summary>
    public void StartFeverDisplaySequence()
    {
        StartSequence(false);
    }

    public void StopFeverDisplaySequence()
    {
        // Same as the award stop, so it also raises Event_StopAwardShowLines.
        StopAwardDisplaySequence();
    }

    public void StartScatterDisplaySequence()
    {
        ShowScatterFrames(true);
    }

    public void StopScatterDisplaySequence()
    {
        ShowScatterFrames(false);
    }

    public void ShowScatterFrames(bool bShow)
    {
        // ScatterFrameID must be set before this runs. Ids outside SymbolFrames, and null frames,
        // are skipped.
        for (int i = 0; i < ScatterFrameID.Length; i++)
        {
            int id = ScatterFrameID[i];
            if (id >= 0 && id < SymbolFrames.Length && SymbolFrames[id] != null)
            {
                SymbolFrames[id].gameObject.SetActive(bShow);
            }
        }
    }

    private void StartSequence(bool bLoop)
    {
        // Any sequence still running is stopped and its lines hidden first, so two coroutines
        // never drive the same lines.
        StopSequence();
        m_bIsAwardPlaying = true;
        m_bIdle = false;
        m_Sequence = StartCoroutine(DisplaySequence(bLoop));
    }

    private void StopSequence()
    {
        // Stopping the coroutine partway can leave lines on, so they are hidden below while the
        // display is not idle.
        if (m_Sequence != null)
        {
            StopCoroutine(m_Sequence);
            m_Sequence = null;
        }
        if (!m_bIdle)
        {
            ShowLines(false);
            ShowScatterFrames(false);
        }
        m_bIsAwardPlaying = false;
        m_bIdle = true;
    }

    private IEnumerator DisplaySequence(bool bLoop)
    {
        // The lines of this display: a fever taking over the reels may clear the list meanwhile.
        int[] lineIDs = AwardLineIDAry;
        // With no paid lines, only the scatter frames (if enabled) show. The sequence then waits
        // showSeconds once, raises the finished event and ends without looping.
        bool bHaveLines = lineIDs != null && lineIDs.Length > 0;
        if (bHaveLines)
        {
            // All bet lines are hidden first, so only the paid ones show in the first phase.
            ShowAll(false);
            ShowLines(true);
            if (Event_ShowAllLines != null)
            {
                Event_ShowAllLines(AwardLineIDAry);
            }
        }
        if (showScatterFrames)
        {
            ShowScatterFrames(true);
        }
        // Timing example: with 3 paid lines and showSeconds 2, one pass takes 2 s for all lines
        // together plus 3 × 2 s one after another, which is 8 s in all. Only the one-by-one part
        // repeats while looping.
        yield return new WaitForSeconds(showSeconds);
        ShowLines(false);
        ShowScatterFrames(false);
        if (Event_StopShowAllLines != null)
        {
            Event_StopShowAllLines();
        }

        do
        {
            // bHaveLines in the condition keeps the loop from reading lineIDs when it is null.
            for (int i = 0; bHaveLines && i < lineIDs.Length; i++)
            {
                int lineID = lineIDs[i];
                ShowLine(lineID, true);
                if (Event_ShowSingleLine != null)
                {
                    Event_ShowSingleLine(lineID);
                }
                yield return new WaitForSeconds(showSeconds);
                ShowLine(lineID, false);
                if (Event_StopShowSingleLine != null)
                {
                    Event_StopShowSingleLine(lineID);
                }
            }
            if (Event_ShowBingoFinished != null)
            {
                Event_ShowBingoFinished();
            }
            // Idle becomes true after the first full pass, even while the loop goes on.
            m_bIdle = true;
        }
        while (bLoop && bHaveLines);

        // Reached only when the sequence doesn't loop or has no lines. A looping display runs
        // until StopSequence ends it.
        m_bIsAwardPlaying = false;
        m_Sequence = null;
    }

    private void ShowLines(bool bShow)
    {
        // A null list means nothing to show or hide.
        if (AwardLineIDAry == null)
        {
            return;
        }
        for (int i = 0; i < AwardLineIDAry.Length; i++)
        {
            ShowLine(AwardLineIDAry[i], bShow);
        }
    }

    private void ShowLine(int lineID, bool bShow)
    {
        // Ids outside Lines are ignored, so the bet line, frames and effect are never out of step
        // for a bad id.
        if (lineID < 0 || lineID >= Lines.Length)
        {
            return;
        }
        ShowBetLine(lineID, bShow);
        // Frames are switched only when the line has them and showLineAwardFrames is on. The drawn
        // line and its effect are always switched.
        if (Lines[lineID].frames != null && showLineAwardFrames)
        {
            Lines[lineID].frames.ShowBonusFrame(bShow);
            Lines[lineID].frames.ShowFrameSymbols(bShow);
        }
        m_LineEffectManager.ShowLineEffect(lineID, bShow);
    }
}
