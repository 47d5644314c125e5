/// <summary>The game server's success status id.</summary>
public enum ServerErrorCode
{
    success = 0,
}

/// <summary>Status ids of the tournament replies that end or stop a tournament game.</summary>
public enum TourGameErrorCode
{
    TOURNAMENT_END = 402,
    ERROR_NO_CREDIT = 411,
    ERROR_NO_HISTORY = 412,
}
