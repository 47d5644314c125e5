/// <summary>
/// Plain record of one winner's name, IDs, coin win, ticket count and decorate count.
/// </summary>
public class TicketWinnerData
{
    public string m_strUserName;
    public string m_strUserID;
    public string m_strFBID;
    public double m_dWinCoin;
    public int m_iWinTicket;
    public int m_iDecorateCount;
}
