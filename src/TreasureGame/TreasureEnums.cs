namespace TreasureGame
{
    /// <summary>
    /// State of the player's treasure draw, as the server numbers it: a draw that may start comes before the draw
    /// under way (the controller and the top bar's chest compare them in this order).
    /// </summary>
    public enum EGameStatus
    {
        NONE,
        CAN_DRAW,
        GAMING,
        GAMING_WAIT_BUY,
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
