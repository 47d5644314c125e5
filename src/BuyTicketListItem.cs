/*
 * Shows one ticket offer in a list. Public fields hold the ticket amounts, the bonus rate, the
 * cost and the currency formatting, and updateData writes them into whichever labels are assigned.
 * It runs once from Start, and again whenever it is called after the fields change.
 */
using UnityEngine;

public class BuyTicketListItem : MonoBehaviour
{
    public UILabel m_BaseTicketLabel;
    public UILabel m_FreeRateLabel;
    public UILabel m_SpecialFreeRateLabel;
    public UILabel m_TotalTicketsLabel;
    public UILabel m_TotalCostLabel;
    public UILabel m_CurrencyLabel;
    public GameObject m_ChooseHighlight;
    public double m_dFreeRate = 0.00;
    public double m_dTotalTickets = 0.00;
    public double m_dTicketToBuy = 2.00;
    public double m_dCost = 1.99;
    public string m_sCurrencyFormat = "N2";
    public string m_sCurrencySymbol = "US$";

    /// <summary>
    /// Only toggles the highlight object; the label contents stay as they are.
    /// </summary>
    public void SetSelected(bool isSel)
    {
        if (m_ChooseHighlight != null)
        {
            m_ChooseHighlight.SetActive(isSel);
        }
    }
    public void updateData()
    {
        if (m_BaseTicketLabel != null)
        {
            // N0 rounds to a whole number with group separators, for example 1234.6 shows as
            // "1,235" under an English culture.
            m_BaseTicketLabel.text = string.Format("{0:N0}", m_dTicketToBuy);
        }
        if (m_FreeRateLabel != null)
        {
            // The rate is stored as a fraction and shown as a whole percent, for example 0.25
            // becomes 25.0 and shows as "25%". Mathf.Round sends halves to the even neighbour, so
            // 0.125 shows as "12%".
            m_FreeRateLabel.text = string.Format("{0}%", (int)Mathf.Round((float)(m_dFreeRate * 100)));
        }
        if (m_SpecialFreeRateLabel != null)
        {
            m_SpecialFreeRateLabel.text = string.Format("{0}%", (int)Mathf.Round((float)(m_dFreeRate * 100)));
        }
        if (m_TotalTicketsLabel != null)
        {
            m_TotalTicketsLabel.text = string.Format("{0:N0}", m_dTotalTickets);
        }
        if (m_CurrencyLabel != null)
        {
            m_CurrencyLabel.text = m_sCurrencySymbol;
        }
        if (m_TotalCostLabel != null)
        {
            // The format string is built at run time, so "N2" gives "{0:N2}" and 1.99 shows as
            // "1.99".
            m_TotalCostLabel.text = string.Format("{0:" + m_sCurrencyFormat + "}", m_dCost);
        }
    }
    void Start()
    {
        updateData();
    }
}
