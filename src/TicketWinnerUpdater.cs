/*
 * Listens for the winner reply only while enabled, so a reply that arrives while disabled is
 * missed. RefreshWinner only forwards the request. A reply is parsed into m_Winners first and then
 * written to the label rows by position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The ticket game's latest winners: RefreshWinner asks the server (GET_TICKET_GAME_WINNER through
/// TicketGameManager), and the reply fills the winner rows.
/// </summary>
public class TicketWinnerUpdater : MonoBehaviour
{
    public UILabel[] m_NameLabels = new UILabel[0];
    public UILabel[] m_WinLabels = new UILabel[0];
    public List<TicketWinnerData> m_Winners = new List<TicketWinnerData>();

    void OnEnable()
    {
        NetworkConnt.Instance.ReceiveTicketGameWinnerEvent += ReceiveTicketGameWinner;
    }

    void OnDisable()
    {
        NetworkConnt.Instance.ReceiveTicketGameWinnerEvent -= ReceiveTicketGameWinner;
    }

    public void RefreshWinner()
    {
        TicketGameManager.Instance.RefreshWinner();
    }

    void ReceiveTicketGameWinner(object sender, System.EventArgs e)
    {
        NetworkConnt.ReceiveDataArgs args = (NetworkConnt.ReceiveDataArgs)e;
        // A positive code, or a reply without winners, leaves the previous list and labels as they
        // are.
        if (args.m_iCode > 0 || !args.m_Data.Contains("winners"))
            return;
        m_Winners.Clear();
        foreach (object o in (IList)args.m_Data["winners"])
        {
            IDictionary w = (IDictionary)o;
            TicketWinnerData data = new TicketWinnerData();
            // A missing key gives empty text or zero, so an incomplete entry still makes a row.
            data.m_strUserName = w.Contains("nickname") ? System.Convert.ToString(w["nickname"]) : string.Empty;
            data.m_strUserID = w.Contains("user_id") ? System.Convert.ToString(w["user_id"]) : string.Empty;
            data.m_strFBID = w.Contains("fb_id") ? System.Convert.ToString(w["fb_id"]) : string.Empty;
            data.m_dWinCoin = w.Contains("balance") ? System.Convert.ToDouble(w["balance"]) : 0;
            data.m_iWinTicket = w.Contains("ticket") ? System.Convert.ToInt32(w["ticket"]) : 0;
            m_Winners.Add(data);
        }
        // Rows past the winner count are blanked, e.g. 3 winners and 5 rows clears rows 3 and 4.
        for (int i = 0; i < m_NameLabels.Length; i++)
        {
            bool has = i < m_Winners.Count;
            if (m_NameLabels[i] != null) m_NameLabels[i].text = has ? m_Winners[i].m_strUserName : string.Empty;
            // Tickets come first: a winner with any tickets shows the ticket count, otherwise the
            // coin win.
            if (i < m_WinLabels.Length && m_WinLabels[i] != null)
                m_WinLabels[i].text = !has ? string.Empty : m_Winners[i].m_iWinTicket > 0 ? m_Winners[i].m_iWinTicket.ToString("N0") : m_Winners[i].m_dWinCoin.ToString("N0");
        }
    }
}
