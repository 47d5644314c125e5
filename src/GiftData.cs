/// <summary>One gift waiting to be collected (GET_GIFT_INFO).</summary>
public class GiftData
{
    public string m_sFriendName = string.Empty;
    public string m_sFBID = string.Empty;
    public string m_sFriendID = string.Empty;
    public string m_sGiftUID = string.Empty;
    public int m_iGiftTID;
    public int m_iGiftAmount;
    public int m_iDecorateAmount;
    /// <summary>False as parsed; collected gifts are removed from the list.</summary>
    public bool m_bIsCollected;
}
