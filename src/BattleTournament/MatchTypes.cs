namespace BattleTournament
{
    /// <summary>The stake level of a PK room.</summary>
    public enum MatchRoomType
    {
        Low,
        Middle,
        High,
    }

    /// <summary>The kind of game a PK match is played on.</summary>
    public enum MatchType
    {
        SLOTS,
        FISHING,
    }
}
