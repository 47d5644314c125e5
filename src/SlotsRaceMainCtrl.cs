using System;
using UnityEngine;

/// <summary>
/// The slots race bar in a slot game: hands the race's rank replies (SlotsRaceParseData) and its
/// prize list, asked for when the panel opens its pool, to the rank panel; and tells the race
/// panels (MiniBarState) when the race enters its last-seconds count-down and when it leaves it.
/// </summary>
public class SlotsRaceMainCtrl : MonoBehaviour
{
    public enum TimeState
    {
        NORMAL,
        START_COUNT_DOWN,
    }

    public class MiniBarStateArgs : EventArgs
    {
        public TimeState m_uiState;
    }

    public static event EventHandler MiniBarState;

    /// <summary>Seconds left in a running race (status 2) at which the count-down starts.</summary>
    public int m_iCountDownSeconds = 10;

    public SlotsRaceParseData m_ParseData;
    public SlotsRaceRankTable m_RankTable;

    private TimeState m_State = TimeState.NORMAL;
    private SlotsRaceData m_Data;
    private float m_fEndTime;

    private void Start()
    {
        m_ParseData.Event_ReceiveGetRank += OnReceiveRank;
        m_RankTable.OnPrizePoolOpenEvent += NetworkConnt.Instance.SendGetContestPrizeList;
        NetworkConnt.Instance.ReceiveGetContestPrizeListEvent += OnReceivePrizeList;
    }

    private void OnDestroy()
    {
        NetworkConnt.Instance.ReceiveGetContestPrizeListEvent -= OnReceivePrizeList;
    }

    private void OnReceiveRank(SlotsRaceData Data)
    {
        m_RankTable.UpdateServerStatus(Data.m_iStatus);
        m_RankTable.UpdateSlotsRaceRankUI(Data);
    }

    private void OnReceivePrizeList(object sender, EventArgs e)
    {
        m_RankTable.UpdatePrizePoolList(m_ParseData.GetPrizeListServerData(((NetworkConnt.ReceiveDataArgs)e).m_Data));
    }

    private void Update()
    {
        SlotsRaceData Data = SlotsRaceParseData.Instance == null ? null : SlotsRaceParseData.Instance.getRaceData;
        if (Data == null)
        {
            return;
        }
        if (Data != m_Data)
        {
            m_Data = Data;
            m_fEndTime = Time.realtimeSinceStartup + Data.m_iLeftTime;
        }
        float fLeft = m_fEndTime - Time.realtimeSinceStartup;
        TimeState State = (Data.m_iStatus == 2 && fLeft > 0f && fLeft <= m_iCountDownSeconds) ? TimeState.START_COUNT_DOWN : TimeState.NORMAL;
        if (State != m_State)
        {
            m_State = State;
            if (MiniBarState != null)
            {
                MiniBarState(this, new MiniBarStateArgs { m_uiState = State });
            }
        }
    }
}
