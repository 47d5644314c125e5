/// <summary>A tournament winner shown in the winner list.</summary>
public class TournamentChampionData
{
    public string m_strUserID = string.Empty;
    public string m_strNickName = string.Empty;
    public string m_strFB_ID = string.Empty;
    public int m_iDecoratecount;
}
