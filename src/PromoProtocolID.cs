/// <summary>The kinds of promotion picture NetworkForPromo downloads.</summary>
public enum PromoProtocolID
{
    NONE,
    POPUP,
    BUY_COIN_STYLE,
    NEWS,
}
