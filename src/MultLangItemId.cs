/// <summary>
/// Ids of the items in the language text sets (MultLangSet) that code names, one class per set.
/// </summary>
public static class MultLangItemId
{
    public static class _Lobby
    {
        public const int _Send_A_Gift_To_You_ = 1001;
        public const int _Collected = 1002;
        public const int _Send = 1003;
    }
}
