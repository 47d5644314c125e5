namespace BattleTournament
{
    /// <summary>
    /// How the player comes into a PK battle's slot game.
    /// </summary>
    public enum EnterGameState
    {
        JOIN_NEW_GAME,
        NEXT_ROUND,
        RETRY_ROUND,
        PLAY_AGAIN,
        RESUME_ROUND,
        END
    }

    /// <summary>
    /// The sign the PK top bar shows for the last win.
    /// </summary>
    public enum FeatureSignType
    {
        NONE,
        BIG_WIN,
        MEGA_WIN,
        SUPER_WIN,
        FREE_GAME
    }

    /// <summary>
    /// What a PK battle is played on.
    /// </summary>
    public enum BattleType
    {
        SLOTS,
        TABLE
    }

    /// <summary>
    /// Called with a battle window's name when it closes.
    /// </summary>
    public delegate void MsgCallback(string windowName);
}
