/// <summary>An item of the old coin shop (GET_ITEM_INFO item_list).</summary>
public class CommodityInfo
{
    public bool m_bAvailable;
    public double m_dBaseValue;
    public double m_dFreeRate;
    public int m_iTicketNum;
    public double m_dServerPrice;
    public string m_sServerCurrency = string.Empty;
    public int m_iVPNum;
}
