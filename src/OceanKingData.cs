/// <summary>
/// Holds one JSON payload and a chosen bet value, starting empty and zero.
/// </summary>
public class OceanKingData
{
	public JSON jsonData;
	public int iChooseBet;
	
	public OceanKingData()
	{
		jsonData = new JSON();
		iChooseBet = 0;
	}
}
