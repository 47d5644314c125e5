using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Fever base of the Ver2 titles: the fever spins the WheelManager reels, stops them one at a
/// time when the server marks pre-win reels (ShowPreWin), and shows its win through the award
/// display.
/// </summary>
public class FeverGameBasePlus : FeverGameBase
{
    protected int WheelCount = 5;
    protected int SymbolMax = 5;
    protected int[] m_ResultArray;
    /// <summary>
    /// Per reel: non-zero when the reel stops on pre-win.
    /// </summary>
    protected int[] m_PreWinIDArray;
    protected double m_CurrentWin;
    protected double m_TotalWin;

    /// <summary>
    /// The fever's paid lines and, by [line, reel], the row of each paid cell (-1 off the line).
    /// </summary>
    protected int[] m_WinLineIDs;
    protected int[,] m_WinLineCells;

    private int m_iWaitingPreWinWheel = -1;

    /// <summary>
    /// Shows the fever's paid lines once on the award display, over the fever's reels (m_ResultArray,
    /// reel-major); only the first iLineCount lines of showBingo are read.
    /// </summary>
    protected void ShowLine(int iLineCount, int[] lineIDs, int[,] showBingo)
    {
        if (lineIDs == null)
        {
            return;
        }
        foreach (int line in lineIDs)
        {
            bool[] match = line < iLineCount ? m_AwardControl.GetAwardFrameMatchList(line) : null;
            for (int j = 0; j < match.Length && j < showBingo.GetLength(1); j++)
            {
                match[j] = showBingo[line, j] != -1;
            }
        }
        m_AwardControl.AwardLineIDAry = lineIDs;
        int rows = m_ResultArray.Length / WheelCount;
        int[,] grid = new int[rows, WheelCount];
        for (int i = 0; i < WheelCount; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                grid[j, i] = m_ResultArray[i * rows + j];
            }
        }
        m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID(lineIDs, grid, showBingo, null, null, WheelCount);
        m_AwardControl.StartFeverDisplaySequence();
        ShowBingoAndWinNum(m_TotalWin);
    }

    public virtual void FinishToShowWin(float Timer)
    {
        Invoke("StopShowBingo", Timer);
    }

    /// <summary>
    /// The win effect of the lines shown (ShowBingoAndWinNum) is over: the lines are shown to their end.
    /// </summary>
    public override void FinishShareCoupon()
    {
        FinishToShowWin(2.5f);
    }

    /// <summary>
    /// The fever won again: its start button is shown (invoked by name) until it is tapped or
    /// StartSpGameWaitTimeMax has passed, and then the fever goes on (WaitFeverStartBtnFinished).
    /// </summary>
    protected void ShowFeverStartBtn()
    {
        StartCoroutine(WaitFeverStartBtn());
    }

    private IEnumerator WaitFeverStartBtn()
    {
        ShowStartSpGameBtn(true);
        float fEnd = Time.time + StartSpGameWaitTimeMax;
        while (!GetIsForceStartSpGame() && Time.time < fEnd)
        {
            yield return null;
        }
        ShowStartSpGameBtn(false);
        WaitFeverStartBtnFinished();
    }

    protected virtual void ShowBingoAndWinNum(double WinNum)
    {
        SetWinNum(WinNum, true);
    }

    protected virtual void StopSingleWithPreWin(int WheelIndex)
    {
    }

    protected virtual void StopSingleWithoutPreWin(int WheelIndex)
    {
    }

    protected virtual void WaitFeverStartBtnFinished()
    {
    }

    public void SetWinNum(double dWin, bool bUseAnimation)
    {
        GameData.Instance.WinNum = dWin;
        m_AwardControl.UpdateWinNumbers(bUseAnimation, false);
    }

    public void StopShowBingo()
    {
        m_AwardControl.StopFeverDisplaySequence();
    }

    protected int[] GetPreWinArray(IList list)
    {
        if (list == null)
        {
            return null;
        }
        int[] result = new int[list.Count];
        bool bAny = false;
        for (int i = 0; i < list.Count; i++)
        {
            result[i] = Convert.ToInt32(list[i]);
            bAny |= result[i] != 0;
        }
        return bAny ? result : null;
    }

    protected bool[] GetPreWinCheckFlag()
    {
        bool[] flags = new bool[WheelCount];
        for (int i = 0; m_PreWinIDArray != null && i < flags.Length && i < m_PreWinIDArray.Length; i++)
        {
            flags[i] = m_PreWinIDArray[i] != 0;
        }
        return flags;
    }

    protected WheelStateController.WheelPrewinState[] GetPreWinCheckFlagWithState()
    {
        bool[] flags = GetPreWinCheckFlag();
        WheelStateController.WheelPrewinState[] states = new WheelStateController.WheelPrewinState[flags.Length];
        for (int i = 0; i < flags.Length; i++)
        {
            states[i] = flags[i] ? WheelStateController.WheelPrewinState.Prewin : WheelStateController.WheelPrewinState.NoPrewin;
        }
        return states;
    }

    /// <summary>
    /// Stops the reels left to right: a reel without pre-win every fGapTime seconds, a pre-win reel
    /// only after the previous ones, waiting until the subclass reports it stopped
    /// (StoppedSingleWithPreWin).
    /// </summary>
    protected IEnumerator ShowPreWin(float fGapTime)
    {
        bool[] flags = GetPreWinCheckFlag();
        for (int i = 0; i < flags.Length; i++)
        {
            if (flags[i])
            {
                m_iWaitingPreWinWheel = i;
                StopSingleWithPreWin(i);
                while (m_iWaitingPreWinWheel == i)
                {
                    yield return null;
                }
            }
            else
            {
                StopSingleWithoutPreWin(i);
                yield return new WaitForSeconds(fGapTime);
            }
        }
    }

    protected void StoppedSingleWithPreWin(int WheelIndex)
    {
        if (m_iWaitingPreWinWheel == WheelIndex)
        {
            m_iWaitingPreWinWheel = -1;
        }
    }
}
