/// <summary>
/// Eagerly created shared instance holding the current bet for each of four ticket games, all
/// starting at zero.
/// </summary>
public class TicketGameBetData
{
	public int m_iTicketJackBeanBet = 0;
	public int m_iTicketSpinRichBet = 0;
	public int m_iTicketSuperSevenBet = 0;
	public int m_iTicketGodWildBet = 0;

	private static TicketGameBetData _instance = new TicketGameBetData ();
	public static TicketGameBetData Instance { 
		get { return _instance; } 
	}
}
