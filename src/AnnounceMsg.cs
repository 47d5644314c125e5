/// <summary>An announcement of announce_status.sc in the player's language.</summary>
public class AnnounceMsg
{
    public string sTopic = string.Empty;
    public string sContent = string.Empty;
    public string sBtnText = string.Empty;
}

/// <summary>The service state announce_status.sc gives (status 0..2; anything else is Unknown).</summary>
public enum AnnounceStatus
{
    Normal = 0,
    Announce = 1,
    Maintain = 2,
    Unknown = 3,
}
