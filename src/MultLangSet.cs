/// <summary>
/// The text sets of MultLang: the lobby's, then one per machine (machine number + 1).
/// </summary>
public enum MultLangSet
{
    Default = -1,
    _Lobby = 0,
    _Meet_Alice = 10,
    _Candy_Shop = 19,
}
