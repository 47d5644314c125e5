namespace OceanTreasure
{
    /// <summary>One row of the info page's odds list: the fish icon's id and its odds range.</summary>
    public class InfoFishOddsData
    {
        public string m_fishIconId;
        public int m_MinOdds;
        public int m_MaxOdds;

        public InfoFishOddsData(string fishIconId, int minOdds, int maxOdds)
        {
            m_fishIconId = fishIconId;
            m_MinOdds = minOdds;
            m_MaxOdds = maxOdds;
        }
    }
}
