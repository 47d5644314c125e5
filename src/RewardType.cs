/// <summary>What a reward gives (the index of a reward value list).</summary>
public enum RewardType
{
    NONE = -1,
    GET_COIN = 0,
    GET_TICKET,
    GET_MONEY,
    GET_CASH,
    GET_VIP_POINT,
    GET_PKTICKET,
    GET_PKPASS,
}
