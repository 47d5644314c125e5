using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slots race award window: shows the player's race results one after another (title,
/// message, rank and prize); each prize is paid into the balance the result carries. After the
/// last one it asks for the race points, which the points message then shows.
/// </summary>
public class SlotsRaceAwardCtrl : MonoBehaviour
{
    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_MsgLabel;
    [SerializeField] private UILabel m_RankLabel;
    [SerializeField] private UILabel m_PrizeLabel;

    private Queue<SlotsRaceResultData> m_AwardQueue = new Queue<SlotsRaceResultData>();

    public void SetAwardQueue(List<SlotsRaceResultData> ResultList)
    {
        foreach (SlotsRaceResultData _Result in ResultList)
        {
            m_AwardQueue.Enqueue(_Result);
        }
        ShowNext();
    }

    /// <summary>
    /// The window's button: on to the next result.
    /// </summary>
    public void OnClickCollect()
    {
        ShowNext();
    }

    private void ShowNext()
    {
        if (m_AwardQueue.Count == 0)
        {
            gameObject.SetActive(false);
            SlotsRaceParseData.Instance.SendGetContestScore();
            return;
        }

        SlotsRaceResultData _Result = m_AwardQueue.Dequeue();
        gameObject.SetActive(true);
        m_TitleLabel.text = _Result.m_sWindowTitle;
        m_MsgLabel.text = _Result.m_sWindowMsg;
        m_RankLabel.text = _Result.m_iRank.ToString();
        m_PrizeLabel.text = string.Format("{0:N0}", _Result.m_dCoinPrize);

        PlayerData.Instance.m_dMoneyNum = _Result.m_dBalance;
        BarManager.Instance.UpdateMoneyNumbers(true);
    }
}
