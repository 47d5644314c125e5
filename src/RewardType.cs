/// <summary>What a reward gives (the index of a reward value list).</summary>
public enum RewardType
{
    NONE = -1,
    GET_COIN = 0,
    GET_TICKET,
    GET_VIP_POINT = 4,
    GET_PKTICKET,
    GET_PKPASS,
    // the coin reward under the names its readers use (RankAwardCtrl, LobbyHostAgent)
    GET_MONEY = GET_COIN,
    GET_CASH = GET_COIN,
}
