/// <summary>One row of a tournament's prize table: the rank and its coin and gem (ticket) prize.</summary>
public class TourPrizeData
{
    public int m_iRanking;
    public int m_iMoney;
    public int m_iGem;
}
