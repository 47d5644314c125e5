/*
 * Holds one flash-sale event's data as event arguments: whether it is enabled, its remaining time
 * and counts, the ad picture address, its products, and an event kind set by the constructor.
 */
using System;

public class FlashSaleInfo : EventArgs
{
    public bool m_isGetData = false;
    public bool enable = false;
    public float left_time = 0;
    public int left_number = 0;
    public int total_number = 0;

    public string ad_pic_url = "https://www.slotgame.example/img/init1.png"; // 廣告圖片 (廣告顆比例固定 407x610)

    public bool hasSaw = false;

    public ProductInfo[] product_content = null;
    public ProductInfo.EventKind m_EventType = ProductInfo.EventKind.Flash_Sale;
    public FlashSaleInfo(ProductInfo.EventKind eventType)
    {
        m_EventType = eventType;
    }
    ~FlashSaleInfo() { }
    public enum Type
    {
        Default = 0,
        Coin,
        Gem
    }
}
