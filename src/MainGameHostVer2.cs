/*
 * Runs the main-game round on the Ver2 reel stack. Start reads the start-game reply, passes it to
 * the state controller and raises OnReceivedStartGameFinish, and SetupReels builds the reel strips
 * from that reply's fake_reels list and draws the current result on the wheels. Each spin clears
 * the stop-effect flag and the listener counter before SpinAll, and StopWheels passes the result,
 * the pre-win states and a fast or normal mode. IsAllWheelStopped is polled. Once every wheel has
 * stopped it raises the stop-effect event a single time and reports the stop only after each
 * listener has called EventCounterMinus. Results are a flat array in wheel-major order, indexed as
 * wheel * rows + row.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Main-game host of the Ver2 reel framework (WheelStateController, WheelManager, WheelNew). The
/// round is MainGameHost's; the reels spin and stop through the state controller, with pre-win,
/// and the scene's stop effects (OnShowStopWheelEffectEvent) finish before the win is shown.
/// </summary>
public class MainGameHostVer2 : MainGameHost
{
    public delegate void ShowStopWheelEffectDelegate(IDictionary dataDic);
    public delegate void ReceivedStartGameFinishDelegate(NetworkConnt.ReceiveTourVer2StartGameArgs tourArgs, NetworkConnt.ReceiveMGHostVer2StartGameArgs mainGameArgs);
    public delegate void SpecialFakeWheelDelegate(Int16[][] fakeWheelData);

    /// <summary>
    /// Owns the WheelManager that the Manager property returns; every reel call in this class, from
    /// setup to stop, goes through this controller.
    /// </summary>
    public WheelStateController m_WheelStateController;

    public event ShowStopWheelEffectDelegate OnShowStopWheelEffectEvent;
    public event ReceivedStartGameFinishDelegate OnReceivedStartGameFinish;
    public event SpecialFakeWheelDelegate SpecialFakeWheelCtrl;

    /// <summary>
    /// Number of stop-effect listeners that have not yet reported back. It is set from the event's
    /// invocation list length and counted down by EventCounterMinus, which never takes it below 0.
    /// </summary>
    private int m_iEventCounter;
    /// <summary>
    /// Makes sure the stop effect and the special fake wheel go out only once per spin, even though
    /// IsAllWheelStopped is polled many times; SpinWheels clears it.
    /// </summary>
    private bool m_bStopEffectSent;

    private WheelManager Manager
    {
        get { return m_WheelStateController.m_WheelManager; }
    }

    protected override void Start()
    {
        base.Start();
        // Outside network mode nothing is sent and OnReceivedStartGameFinish is never raised.
        if (GameManager.m_bIsNetworkMode)
        {
            NetworkConnt.ReceiveMGHostVer2StartGameArgs args = NetworkConnt.Instance.getMGHostVer2StartGameArgs();
            m_WheelStateController.SendStartGameSetUp(GetStartGameData());
            if (OnReceivedStartGameFinish != null)
            {
                // The tournament args are fetched only when gameData.IsTournament is set;
                // otherwise listeners get null as their first argument.
                OnReceivedStartGameFinish(gameData.IsTournament ? NetworkConnt.Instance.getTourVer2StartGameArgs() : null, args);
            }
        }
    }

    protected override IDictionary GetStartGameData()
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            return null;
        }
        // Tournament rounds read the start data from the tournament reply instead of the main-game
        // reply; either way only its m_Data dictionary is returned.
        NetworkConnt.ReceiveMGHostVer2StartGameArgs args = gameData.IsTournament ? NetworkConnt.Instance.getTourVer2StartGameArgs() : NetworkConnt.Instance.getMGHostVer2StartGameArgs();
        return args.m_Data;
    }

    protected override void SetupReels()
    {
        IDictionary data = GetStartGameData();
        // fake_reels is a list of strips, and each strip is a list of symbol ids that are
        // converted to short below.
        IList fake = data.Contains("fake_reels") ? data["fake_reels"] as IList : null;
        if (fake.Count > 0)
        {
            short[][] fakeReels = new short[fake.Count][];
            for (int i = 0; i < fake.Count; i++)
            {
                IList strip = (IList)fake[i];
                fakeReels[i] = new short[strip.Count];
                for (int j = 0; j < strip.Count; j++)
                {
                    fakeReels[i][j] = Convert.ToInt16(strip[j]);
                }
            }
            // The strip length passed is that of the first strip, so every strip is taken to be
            // that long; this call passes true as its last argument, while SetFakeWheel passes
            // false.
            Manager.SetFakeWheel(fakeReels, fakeReels.Length, fakeReels[0].Length, true);
        }
        else
        {
            // With an empty fake_reels list the manager builds its own client reels instead.
            Manager.SetupClientFakeReel();
        }
        // The current m_ResultAry is then laid onto the wheels, so the first screen shows the
        // stored result.
        Manager.ResetSymbolByResult(Manager.Wheels, m_ResultAry);
    }

    /// <summary>
    /// Called by each listener of OnShowStopWheelEffectEvent when it has taken the stop data.
    /// </summary>
    public void EventCounterMinus()
    {
        if (m_iEventCounter > 0)
        {
            m_iEventCounter--;
        }
    }

    protected override WheelNew GetWheel(int iWheelIndex)
    {
        WheelNew[] wheels = Manager.Wheels;
        return iWheelIndex >= 0 && iWheelIndex < wheels.Length ? wheels[iWheelIndex] : null;
    }

    public override void FeatureGameChangeSymbolByIndex(int iWheelIndex, int iSymbolIndex, int iSymbolID)
    {
        // The server symbol id is split by gameData into a symbol type and an index, and both
        // manager calls below get the same info.
        Symbol.Infomation info = new Symbol.Infomation(gameData.GetSymbolType(iSymbolID), gameData.convertToSymbolIndex(iSymbolID));
        Manager.ChangeSymbolForSingle(info, iSymbolIndex, iWheelIndex);
        Manager.ChangeOneSymbol(info, iSymbolIndex, iWheelIndex);
        // The flat index uses the row count of the wheel being changed. With 3 rows, wheel 2
        // symbol 1 writes m_ResultAry[7]; an index past the array changes only the display and
        // leaves the stored result as it was.
        int symbols = Manager.Wheels[iWheelIndex].Symbols.Length;
        if (iWheelIndex * symbols + iSymbolIndex < m_ResultAry.Length)
        {
            m_ResultAry[iWheelIndex * symbols + iSymbolIndex] = iSymbolID;
        }
    }

    public override void SetFakeWheel(short[][] fakeWheelData)
    {
        // Null or empty data is ignored, and the strip length is again taken from the first strip.
        if (fakeWheelData != null && fakeWheelData.Length > 0)
        {
            Manager.SetFakeWheel(fakeWheelData, fakeWheelData.Length, fakeWheelData[0].Length, false);
        }
    }

    protected override void SpinWheels()
    {
        // Both are reset before the reels spin so that the coming stop sends its effects again and
        // a count left from the last spin cannot hold this one.
        m_bStopEffectSent = false;
        m_iEventCounter = 0;
        m_WheelStateController.SpinAll();
    }

    protected override void StopWheels(int[] resultAry)
    {
        // m_bStopOnTime selects the fast stop; the pre-win states come from the current spin data.
        WheelManager.StopMode mode = m_bStopOnTime ? WheelManager.StopMode.Fast : WheelManager.StopMode.Normal;
        m_WheelStateController.StopAll(resultAry, m_WheelStateController.GetPrewinStates(m_SpinData), mode);
    }

    protected override bool IsAllWheelStopped()
    {
        if (!m_WheelStateController.IsAllStop())
        {
            return false;
        }
        if (!m_bStopEffectSent)
        {
            m_bStopEffectSent = true;
            if (OnShowStopWheelEffectEvent != null)
            {
                // The count is set before the event is raised, so listeners that call
                // EventCounterMinus during the call are counted down. With 3 listeners that all
                // reply at once, it returns to 0 and this same call returns true.
                m_iEventCounter = OnShowStopWheelEffectEvent.GetInvocationList().Length;
                OnShowStopWheelEffectEvent(m_SpinData);
            }
            // Runs even when the stop-effect event has no listeners.
            SendSpecialFakeWheel();
        }
        // With no listeners the counter stays at the 0 set in SpinWheels, so the stop is reported
        // on the first poll after the reels halt.
        return m_iEventCounter <= 0;
    }

    private void SendSpecialFakeWheel()
    {
        IList fake = m_SpinData.Contains("fake_reels") ? m_SpinData["fake_reels"] as IList : null;
        // With no subscriber the method returns before any strip is converted.
        if (SpecialFakeWheelCtrl == null)
        {
            return;
        }
        Int16[][] data = new Int16[fake.Count][];
        for (int i = 0; i < fake.Count; i++)
        {
            IList strip = (IList)fake[i];
            data[i] = new Int16[strip.Count];
            for (int j = 0; j < strip.Count; j++)
            {
                data[i][j] = Convert.ToInt16(strip[j]);
            }
        }
        SpecialFakeWheelCtrl(data);
    }

    protected override Dictionary<int, object> GetBingoLines(int[] resultAry)
    {
        // The grid size passed is the wheel count and the row count of the first wheel.
        return gameData.GetBingoLineData(resultAry, -1, Manager.Wheels.Length, Manager.Wheels[0].Symbols.Length);
    }

    protected override int[,] GetResultGrid(int[] resultAry)
    {
        // The grid is [row, wheel], the transpose of the wheel-major array. With 3 rows,
        // resultAry[5] is wheel 1 row 2 (1 * 3 + 2) and lands in grid[2, 1].
        int rows = Manager.Wheels[0].Symbols.Length;
        int wheels = Manager.Wheels.Length;
        int[,] grid = new int[rows, wheels];
        for (int i = 0; i < wheels; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                grid[j, i] = resultAry[i * rows + j];
            }
        }
        return grid;
    }

    protected override int[] GetLineSymbols(int[] lineIDs, int[] resultAry, int[,] showBingo)
    {
        // Line symbols are looked up on the [row, wheel] grid that GetResultGrid builds, with the
        // wheel count as the column count.
        return gameData.GetSymbolIDWithBingoLineID(lineIDs, GetResultGrid(resultAry), showBingo, null, null, Manager.Wheels.Length);
    }
}
