using UnityEngine;
using System.Collections;

/// <summary>
/// The message boards: the bet explanation before a round (what the bet costs and paid in what), and the collect
/// board at the end (what was won, in coins or tickets).
/// </summary>
public class TicketJBMessageBoardShowInfo : MonoBehaviour
{
    public UILabel m_BetLabel;
    public UISprite m_BetTypeIcon;
    public UILabel m_TopAwardLabel;
    public UILabel m_CollectLabel;
    public UISprite m_CollectIcon;

    public void ExplainBoardUpdate(IList itemList, int iBetValue, int iBetType)
    {
        m_BetLabel.text = iBetValue.ToString("N0");
        m_BetTypeIcon.spriteName = Icon(iBetType);
        if (itemList != null && itemList.Count > 0)
        {
            IDictionary top = (IDictionary)itemList[itemList.Count - 1];
            foreach (string key in new[] { "ticket", "balance" })
            {
                if (!top.Contains(key)) continue;
                m_TopAwardLabel.text = (System.Convert.ToDouble(top[key]) * iBetValue).ToString("N0");
                break;
            }
        }
    }

    public void CollectBoardUpdate(int iAwardItem, int iAwardOdd)
    {
        m_CollectLabel.text = iAwardOdd.ToString("N0");
        m_CollectIcon.spriteName = Icon(iAwardItem);
    }

    /// <summary>The award has been collected: the board shows nothing left.</summary>
    public void ScoreTOZero()
    {
        m_CollectLabel.text = "0";
    }

    static string Icon(int iType)
    {
        return iType == (int)BET_TYPE.TICKET ? "icon_ticket" : "icon_coin";
    }
}
