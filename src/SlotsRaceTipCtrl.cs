using System;
using UnityEngine;

/// <summary>
/// The slots race notice: one board per BoardType (m_Boards in BoardType order), set and shown on
/// request. Clicks on a board's buttons and its closing are passed on with the board's type.
/// </summary>
public class SlotsRaceTipCtrl : MonoBehaviour
{
    public enum BoardType
    {
        ContestInfo = 0,
        ChooseGame = 1,
        WatchContestWinner = 2,
    }

    public Action<BoardType, int> Event_ClickBoard;
    public Action<BoardType> Event_CloseBoard;

    [SerializeField] private SlotsRaceTipBoard[] m_Boards;

    void Awake()
    {
        foreach (SlotsRaceTipBoard _Board in m_Boards)
        {
            _Board.Event_ClickButton += OnClickButton;
            _Board.Event_Close += OnCloseBoard;
        }
    }

    public void SetBoard(int Type, SlotsRaceData Data)
    {
        GetBoard(Type).Set(Data);
    }

    public void ShowBoard(int Type, SlotsRaceData Data, bool IsAnimation)
    {
        SlotsRaceTipBoard _Board = GetBoard(Type);
        if (_Board != null)
        {
            _Board.Set(Data);
            _Board.Show(IsAnimation);
        }
    }

    public void ShowBoard(int Type, int[] ListData, bool IsAnimation)
    {
        SlotsRaceTipBoard _Board = GetBoard(Type);
        if (_Board != null)
        {
            _Board.Set(ListData);
            _Board.Show(IsAnimation);
        }
    }

    public void ShowBoard(int Type, JSON Data, bool IsAnimation)
    {
        SlotsRaceTipBoard _Board = GetBoard(Type);
        _Board.Set(Data);
        _Board.Show(IsAnimation);
    }

    public bool CheckBoardIsShown(int Type)
    {
        return GetBoard(Type).IsShown;
    }

    /// <summary>
    /// Passes new race data to the boards that are shown.
    /// </summary>
    public void UpdateBoard(SlotsRaceData Data)
    {
        foreach (SlotsRaceTipBoard _Board in m_Boards)
        {
            if (_Board.IsShown)
            {
                _Board.Set(Data);
            }
        }
    }

    /// <summary>
    /// Shows the board with the race's data still missing: an empty race with no machines.
    /// </summary>
    public void FakeDataForGameList(BoardType Type)
    {
        ShowBoard((int)Type, new int[0], false);
    }

    private SlotsRaceTipBoard GetBoard(int Type)
    {
        return Type >= 0 && Type < m_Boards.Length ? m_Boards[Type] : null;
    }

    private void OnClickButton(SlotsRaceTipBoard Board, int Index)
    {
        Event_ClickBoard((BoardType)Array.IndexOf(m_Boards, Board), Index);
    }

    private void OnCloseBoard(SlotsRaceTipBoard Board)
    {
        if (Event_CloseBoard != null)
        {
            Event_CloseBoard((BoardType)Array.IndexOf(m_Boards, Board));
        }
    }
}
