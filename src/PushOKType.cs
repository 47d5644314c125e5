/// <summary>What a promotion's OK button does (by position in the promo's button table).</summary>
public enum PushOKType
{
    NONE,
    WEB_LINK,
    BUY_COIN_NOW,
    POPUP,
    ADV,
    NEWS,
}
