using UnityEngine;

/// <summary>The message of a present received from a friend: who gave it and what it is.</summary>
public class SocialReceivedGiftMsg : MsgButtonHandler
{
    public UILabel m_GiverNameLabel;
    public UILabel m_CoinLabel;
    public UILabel m_TicketLabel;
    public UserFBPic m_GiverPic;

    public void SetMsgInfo(double dGiftCoin, string sGiverName, string sFBID, int iGiftTicket)
    {
        if (m_GiverNameLabel != null)
            m_GiverNameLabel.text = sGiverName;
        if (m_CoinLabel != null)
            m_CoinLabel.text = dGiftCoin.ToString("N0");
        if (m_TicketLabel != null)
            m_TicketLabel.text = iGiftTicket.ToString("N0");
        if (m_GiverPic != null)
            m_GiverPic.SetUserPic(sFBID, true, true);
    }
}
