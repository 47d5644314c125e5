using UnityEngine;
using System.Collections;

/// <summary>
/// The awards on the left of the board: one label per square with what landing there pays for the chosen bet (the
/// server's item_dict gives coins or tickets per bet unit, or an extra die). When the awards have been shown the
/// game moves on to its bet explanation (TicketJBMainControl.OutSideChangeGameState("COMMENT")).
/// </summary>
public class TicketJBMainAwards : MonoBehaviour
{
    public TicketJBMainControl m_MainControl;
    public GameObject m_AwardsPanel;
    public UILabel[] m_AwardLabels = new UILabel[21];
    public UISprite[] m_AwardIcons = new UISprite[21];
    public float m_fShowTime = 1f;

    public string[] m_sAwardText = new string[0];
    public int[] m_iAwardType = new int[0];              // BET_TYPE of each square's prize, -1 an extra die

    public void UpdateAwardsAryInfo(IList itemList, bool bIsRecovery, int iSelectIndex, int iBetValue)
    {
        UpdateAwardsAryInfoDependOnBetValue(itemList, iBetValue);
    }

    public void UpdateAwardsAryInfoDependOnBetValue(IList itemList, int iBetValue)
    {
        int count = itemList.Count;
        m_sAwardText = new string[count];
        m_iAwardType = new int[count];
        for (int i = 0; i < count; i++)
        {
            IDictionary item = (IDictionary)itemList[i];
            if (item.Contains("dice"))
            {
                m_iAwardType[i] = -1;
                m_sAwardText[i] = "+" + System.Convert.ToInt32(item["dice"]);
            }
            else if (item.Contains("ticket"))
            {
                m_iAwardType[i] = (int)BET_TYPE.TICKET;
                m_sAwardText[i] = (System.Convert.ToDouble(item["ticket"]) * iBetValue).ToString("N0");
            }
            else
            {
                m_iAwardType[i] = (int)BET_TYPE.BALANCE;
                double balance = item.Contains("balance") ? System.Convert.ToDouble(item["balance"]) : 0;
                m_sAwardText[i] = (balance * iBetValue).ToString("N0");
            }
        }
    }

    public void UpdateAwardsGUIInfo()
    {
        for (int i = 0; i < m_sAwardText.Length && i < m_AwardLabels.Length; i++)
        {
            m_AwardLabels[i].text = m_sAwardText[i];
            m_AwardIcons[i].spriteName = m_iAwardType[i] < 0 ? "icon_dice" : m_iAwardType[i] == (int)BET_TYPE.TICKET ? "icon_ticket" : "icon_coin";
        }
    }

    /// <summary>A new bet was chosen: the labels show the new amounts.</summary>
    public void BetChacge()
    {
        UpdateAwardsGUIInfo();
    }

    /// <summary>Shows (or hides) the awards; after the first showing of a round the bet explanation follows.</summary>
    public void ShowAwards(bool bIsShow, bool bIsResult)
    {
        m_AwardsPanel.SetActive(bIsShow);
        if (bIsShow && !bIsResult)
            StartCoroutine(ShowThenComment());
    }

    IEnumerator ShowThenComment()
    {
        yield return new WaitForSeconds(m_fShowTime);
        m_MainControl.OutSideChangeGameState("COMMENT");
    }

    /// <summary>Marks the award of the square the jack ended on.</summary>
    public void ResultMode(int iPosition)
    {
        for (int i = 0; i < m_AwardLabels.Length; i++)
            m_AwardLabels[i].color = i == iPosition ? Color.yellow : Color.white;
    }
}
