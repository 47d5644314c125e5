/*
 * Runs the main game's round for the grid reel framework, where every cell is its own wheel. The
 * host passes spin, stop and symbol changes to WheelController_Grid. The result array holds
 * SymbolAmount codes per cell, laid out cell after cell. Line wins, the result grid and line
 * symbols are all read from the middle code of each cell, so a feature symbol change is also
 * written back into m_ResultAry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Main-game host of the grid reel framework (WheelController_Grid, one Wheel_Grid a cell). The
/// round is MainGameHost's; each cell gets SymbolAmount codes of the result and shows the middle
/// one, and the lines are read from those visible cells (GameData.GetBingoLineData_Grid).
/// </summary>
public class MainGameHostPlus_Grid : MainGameHost
{
    public WheelController_Grid WheelController;
    public SlotGame.GamePlayMode NowPlayMode = SlotGame.GamePlayMode.Normal;

    public Action Event_StopAllWheel;
    public event FreeGameEffectDelegate Event_ChangeBackground;

    protected override void Start()
    {
        // The wheels are set up and the background hook added before the base start runs, so both
        // are in place for it.
        WheelController.Init();
        FreeGameEffectCtrl += ChangeBackground;
        base.Start();
    }

    private void ChangeBackground(FreeGameFeatures.BGName bgName)
    {
        if (Event_ChangeBackground != null)
        {
            Event_ChangeBackground(bgName);
        }
    }

    /// <summary>
    /// The cells spin and stop as free spins do while the free game runs.
    /// </summary>
    protected override void SetPlayMode(NewAwardProcessCtrl.PlayMode mode)
    {
        base.SetPlayMode(mode);
        // The free game spins and stops the cells in free-spin mode. Every other mode uses normal
        // play.
        NowPlayMode = mode == NewAwardProcessCtrl.PlayMode.FreeGame ? SlotGame.GamePlayMode.FreeGame : SlotGame.GamePlayMode.Normal;
    }

    protected override IDictionary GetStartGameData()
    {
        // Gives no start data outside network mode. Tournament play reads the tournament grid
        // args.
        if (!GameManager.m_bIsNetworkMode)
        {
            return null;
        }
        NetworkConnt.ReceiveGridStartGameArgs args = gameData.IsTournament ? NetworkConnt.Instance.getTourGridStartGameArgs() : NetworkConnt.Instance.getGridStartGameArgs();
        return args.m_Data;
    }

    protected override void SetupReels()
    {
        WheelController.ChangeWheelSymbol(m_ResultAry, WheelController.Wheels.Length, WheelController.SYMBOL_AMOUNT);
    }

    protected override WheelNew GetWheel(int iWheelIndex)
    {
        // The grid has no WheelNew wheels, so base code that asks for one gets null.
        return null;
    }

    public override void ShowSymbolByWheelIndex(int iWheelIndex, int iSymbolIndex)
    {
        // Shows or hides the cell's static symbol as a whole. The symbol index isn't used.
        WheelController.ShowWheelStaticSymbol(iWheelIndex, true);
    }

    public override void HideSymbolByWheelIndex(int iWheelIndex, int iSymbolIndex)
    {
        WheelController.ShowWheelStaticSymbol(iWheelIndex, false);
    }

    public override void FeatureGameChangeSymbolByIndex(int iWheelIndex, int iSymbolIndex, int iSymbolID)
    {
        WheelController.ChangeWheelSymbol(iWheelIndex, iSymbolIndex, iSymbolID);
        // The index follows the cell-after-cell layout. For example, with SYMBOL_AMOUNT 3, wheel 2
        // and symbol 1 give 2 × 3 + 1 = 7. Changes outside the array update only the wheel.
        int index = iWheelIndex * WheelController.SYMBOL_AMOUNT + iSymbolIndex;
        if (m_ResultAry != null && index < m_ResultAry.Length)
        {
            m_ResultAry[index] = iSymbolID;
        }
    }

    protected override void SpinWheels()
    {
        WheelController.SpinAll(Wheel_Grid.RotateDirection.Down, NowPlayMode);
    }

    protected override void StopWheels(int[] resultAry)
    {
        // Prewin data is cleared before every stop. Stop-on-time goes straight to a quick stop.
        // Otherwise all cells stop in play mode and the controller waits on the result.
        WheelController.ResetPreWinData();
        if (m_bStopOnTime)
        {
            WheelController.QuickStop(resultAry);
            return;
        }
        WheelController.StopAll(resultAry, NowPlayMode);
        WheelController.WaitingForStop(resultAry);
    }

    protected override void StopWheelsNow(int[] resultAry)
    {
        WheelController.QuickStop(resultAry);
    }

    protected override bool IsAllWheelStopped()
    {
        return WheelController.IsAllStop();
    }

    protected override void OnAllWheelStopped()
    {
        if (Event_StopAllWheel != null)
        {
            Event_StopAllWheel();
        }
        base.OnAllWheelStopped();
    }

    protected override int[] DrawLocalResult()
    {
        // The clone lets the host write into its result array without touching the array that
        // gameData returned.
        return (int[])gameData.getStopReelSymbol_Grid(gameData.wheelRows, gameData.wheelColumns, gameData.SymbolAmount).Clone();
    }

    /// <summary>
    /// The code each cell shows: the middle of its SymbolAmount codes.
    /// </summary>
    public int[] GetVisibleResult(int[] resultAry)
    {
        int cells = gameData.wheelRows * gameData.wheelColumns;
        int perCell = gameData.SymbolAmount;
        int[] visible = new int[cells];
        for (int i = 0; i < cells; i++)
        {
            // Picks the middle code of each cell. For example, with 3 codes per cell, cell 2 uses
            // index 2 × 3 + 1 = 7. With 4 codes it takes the third one, since 4 / 2 = 2.
            visible[i] = resultAry[i * perCell + perCell / 2];
        }
        return visible;
    }

    protected override Dictionary<int, object> GetBingoLines(int[] resultAry)
    {
        return gameData.GetBingoLineData_Grid(GetVisibleResult(resultAry), -1, gameData.wheelRows, gameData.wheelColumns, gameData.SymbolAmount);
    }

    protected override int[,] GetResultGrid(int[] resultAry)
    {
        int[] visible = GetVisibleResult(resultAry);
        int[,] grid = new int[gameData.wheelRows, gameData.wheelColumns];
        for (int i = 0; i < visible.Length; i++)
        {
            // Cells run down a column first. For example, with 3 rows, cell 7 lands at row 7 % 3 =
            // 1 and column 7 / 3 = 2.
            grid[i % gameData.wheelRows, i / gameData.wheelRows] = visible[i];
        }
        return grid;
    }

    protected override int[] GetLineSymbols(int[] lineIDs, int[] resultAry, int[,] showBingo)
    {
        // The grid is built again from the visible codes, so symbols written by
        // FeatureGameChangeSymbolByIndex are included.
        return gameData.GetSymbolIDWithBingoLineID_Grid(lineIDs, GetResultGrid(resultAry), showBingo, null, null);
    }
}
