/// <summary>
/// Plain data holder pairing a game name string with an availability flag.
/// </summary>
public class TicketGameInfo 
{
    public string m_strGameNm;
    public bool m_bAvailable;
}
