using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slots race prize list: one row per rank range with its prize; the player's own rank row is
/// marked. Rows beyond the list are hidden.
/// </summary>
public class SlotsRaceAwardTable : MonoBehaviour
{
    public GameObject[] m_Rows;
    public UILabel[] m_RankLabels;
    public UILabel[] m_PrizeLabels;
    public GameObject[] m_MyRankMarks;

    public void ResetPrizePoolListData()
    {
        for (int i = 0; i < m_Rows.Length; i++)
        {
            m_RankLabels[i].text = string.Empty;
            m_PrizeLabels[i].text = string.Empty;
            m_MyRankMarks[i].SetActive(false);
            m_Rows[i].SetActive(false);
        }
    }

    public void SetPrizePoolListData(List<SlotsRacePrizeListData> DataList)
    {
        ResetPrizePoolListData();
        if (DataList == null)
        {
            return;
        }
        for (int i = 0; i < m_Rows.Length && i < DataList.Count; i++)
        {
            m_Rows[i].SetActive(true);
            m_RankLabels[i].text = DataList[i].m_sRank;
            m_PrizeLabels[i].text = BaseFunc.RoundDownToPositiveIntStrWithComma(DataList[i].m_dPrize);
            m_MyRankMarks[i].SetActive(DataList[i].m_bIsMyRank);
        }
    }
}
