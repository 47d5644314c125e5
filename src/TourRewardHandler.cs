/*
 * Adds up the reward items by type: type 0 goes to coins, type 1 to tickets, and other types are
 * ignored. The place is shown as "place / players", e.g. 3 of 120 gives "3 / 120". A null reward
 * leaves every label unchanged, and missing labels are skipped.
 */
using UnityEngine;

/// <summary>The tournament-result message: the place and the prizes won.</summary>
public class TourRewardHandler : MsgButtonHandler
{
    public UILabel m_RankLabel;
    public UILabel m_CoinLabel;
    public UILabel m_TicketLabel;

    public void SetTourRewardData(TourRewardData data)
    {
        if (data == null)
            return;
        double dCoin = 0;
        double dTicket = 0;
        foreach (TourRewardItemData item in data.m_itemList)
        {
            if (item.m_iType == 0)
                dCoin += item.m_dValue;
            else if (item.m_iType == 1)
                dTicket += item.m_dValue;
        }
        if (m_RankLabel != null)
            m_RankLabel.text = data.m_iPlayerNO + " / " + data.m_iPlayerMax;
        if (m_CoinLabel != null)
            m_CoinLabel.text = dCoin.ToString("N0");
        if (m_TicketLabel != null)
            m_TicketLabel.text = dTicket.ToString("N0");
    }
}
