using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Stops the Ver2 reels (WheelManager) on a result: all together when no reel is on pre-win, else
/// one after the other, each pre-win reel lit by the PreWinController while it slows down. It also
/// passes the START_GAME reply on to the scene's start-up extras.
/// </summary>
public class WheelStateController : MonoBehaviour
{
    public enum WheelPrewinState
    {
        NoPrewin,
        Prewin
    }

    public delegate void StartGameSetUpDelegate(IDictionary dataDic);

    public WheelManager m_WheelManager;
    public PreWinController m_PreWinController;

    public event StartGameSetUpDelegate OnStartGameSetUpEvent;

    private int[] m_ResultAry;
    private WheelPrewinState[] m_PrewinAry;
    private int m_iStopMode;
    private int m_iStoppingWheel = -1;

    void Start()
    {
        m_WheelManager.OnReadyToShowNextWheelEvent += StopNextWheel;
        m_WheelManager.OnEndEachWheelPreWinEvent += EndWheelPreWin;
        m_WheelManager.OnReadyToShowEachWheelPreWinEvent += ShowWheelPreWin;
    }

    void OnDestroy()
    {
        m_WheelManager.OnReadyToShowNextWheelEvent -= StopNextWheel;
        m_WheelManager.OnEndEachWheelPreWinEvent -= EndWheelPreWin;
        m_WheelManager.OnReadyToShowEachWheelPreWinEvent -= ShowWheelPreWin;
    }

    public void SendStartGameSetUp(IDictionary dataDic)
    {
        if (OnStartGameSetUpEvent != null)
        {
            OnStartGameSetUpEvent(dataDic);
        }
    }

    public void SpinAll()
    {
        // A spin the reels refuse (one still stopping) leaves their stop sequence running.
        if (!m_WheelManager.IsAllStop())
            return;
        m_iStoppingWheel = -1;
        m_PreWinController.StopAllWheelPreWin();
        m_PreWinController.StopAllWheelSymbolPreWin();
        m_WheelManager.SpinAll(WheelManager.SpinSpeed.Normal, WheelNew.RotateDirection.Down);
    }

    /// <summary>
    /// Pre-win states of the reels from the spin reply's "pre_win_wheel_ary" (non-zero = pre-win);
    /// none when the reply has none.
    /// </summary>
    public WheelPrewinState[] GetPrewinStates(IDictionary spinData)
    {
        WheelPrewinState[] states = new WheelPrewinState[m_WheelManager.Wheels.Length];
        IList list = spinData.Contains("pre_win_wheel_ary") ? spinData["pre_win_wheel_ary"] as IList : null;
        for (int i = 0; list != null && i < states.Length && i < list.Count; i++)
        {
            states[i] = Convert.ToInt32(list[i]) != 0 ? WheelPrewinState.Prewin : WheelPrewinState.NoPrewin;
        }
        return states;
    }

    public void StopAll(int[] resultAry, WheelPrewinState[] prewinAry, WheelManager.StopMode stopMode)
    {
        m_ResultAry = resultAry;
        m_PrewinAry = prewinAry;
        m_iStopMode = (int)stopMode;

        bool bHavePrewin = false;
        for (int i = 0; prewinAry != null && i < prewinAry.Length; i++)
        {
            bHavePrewin |= prewinAry[i] != WheelPrewinState.NoPrewin;
        }
        if (prewinAry != null)
        {
            // No single cell is lit, only whole reels.
            int symbols = m_WheelManager.Wheels[0].Symbols.Length;
            m_PreWinController.SetWheelAndSymbInfo(prewinAry.Length, symbols, GameData.Instance.symbolAmount, prewinAry.Length * symbols);
            m_PreWinController.SetPreWinControlInfo(prewinAry, new int[prewinAry.Length, symbols], bHavePrewin);
        }

        if (!bHavePrewin)
        {
            m_WheelManager.StopAll(resultAry, stopMode);
            return;
        }
        // With a pre-win the reels stop in turn: each stop asks for the next one.
        m_iStoppingWheel = 0;
        StopWheel(0);
    }

    public bool IsAllStop()
    {
        return m_WheelManager.IsAllStop();
    }

    private void StopWheel(int index)
    {
        if (m_PrewinAry[index] != WheelPrewinState.NoPrewin)
        {
            m_WheelManager.StopSingleWithPreWinInfo(m_ResultAry, m_iStopMode, index);
        }
        else
        {
            m_WheelManager.StopSingleWithoutPreWinInfo(m_ResultAry, m_iStopMode, index, m_PrewinAry[index]);
        }
    }

    private void StopNextWheel()
    {
        if (m_iStoppingWheel < 0)
        {
            return;
        }
        m_iStoppingWheel++;
        if (m_iStoppingWheel < m_WheelManager.Wheels.Length)
        {
            StopWheel(m_iStoppingWheel);
        }
        else
        {
            m_iStoppingWheel = -1;
        }
    }

    private void ShowWheelPreWin(IDictionary dataDic)
    {
        if (m_PreWinController != null)
        {
            m_PreWinController.PreWinPerWheel(Convert.ToDouble(dataDic["durationTime"]), Convert.ToInt32(dataDic["current_wheel_index"]), Convert.ToInt32(dataDic["stop_mode"]));
        }
    }

    private void EndWheelPreWin()
    {
        if (m_PreWinController != null && m_iStoppingWheel >= 0)
        {
            m_PreWinController.StopPreviousWheelPreWin(m_iStoppingWheel);
            m_PreWinController.StopPreviousSymbolPreWin(m_iStoppingWheel);
        }
        StopNextWheel();
    }
}
