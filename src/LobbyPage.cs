/// <summary>
/// The lobby page (or sub-page) that is open; LobbyHost.st_LobbyPage holds it.
/// </summary>
public enum LobbyPage
{
    Default,
    Lobby,
    BuyCoin,
    Gift_Collect,
    Gift_Send,
    Frined_FriendList,
    Frined_Invite,
    Frined_ShareLuck,
    Decorate_REC,
}
