namespace TreasureGame
{
    /// <summary>
    /// State of the player's treasure draw, as the server numbers it.
    /// </summary>
    public enum EGameStatus
    {
        NONE,
        GAMING,
        GAMING_WAIT_BUY,
        CAN_DRAW,
        END,
        ERROR
    }

    /// <summary>
    /// What a treasure prize pays.
    /// </summary>
    public enum EPrize
    {
        Coin,
        Ticket
    }

    /// <summary>
    /// The size of a treasure prize (its background), as the server numbers it.
    /// </summary>
    public enum EPrizeRank
    {
        SMALL,
        MEGA,
        BEST
    }
}
