using System.Collections.Generic;

/// <summary>One player of the rank notice the LOGIN reply carries (rank_data).</summary>
public class NotifyRankData
{
    public string m_sAutoID = string.Empty;
    public string m_sNickName = string.Empty;
    public string m_sFBID = string.Empty;
    public int m_iSingleRankPositionAfter;
    public int m_iTotalRankPositionAfter;
    public string m_strSerialNo = string.Empty;
    public float m_fDisplayTime;
    public float m_fNotifyPlayerRankRequestGap;
}

/// <summary>The rank notice of the last login: the player's own place and the leaders.</summary>
public class NotifyPlayerRankData
{
    private static NotifyPlayerRankData _instance = new NotifyPlayerRankData();
    public static NotifyPlayerRankData Instance
    {
        get { return _instance; }
    }

    /// <summary>Set when a login brought rank data to show in the lobby.</summary>
    public static bool m_bIsLoginAndShowGlobalRank;

    public NotifyRankData m_MyNotifyRankData = new NotifyRankData();
    public List<NotifyRankData> m_NotifyRankDataList = new List<NotifyRankData>();
}
