/// <summary>A player's place in a tournament's live rank.</summary>
public class TourRankData
{
    public int m_iTourRanking;
    public double m_dTourScore;
    public string m_sTourScoreStr = string.Empty;
    public string m_strPlayerName = string.Empty;
    public string m_strFBID = string.Empty;
    public string m_strAutoID = string.Empty;
}
