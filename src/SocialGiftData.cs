using System;
using System.Collections.Generic;

/// <summary>A present a friend gave the player (RECEIVE_PRESENT), shown once in the lobby.</summary>
public class SocialGift
{
    public string m_strGiverAutoID = string.Empty;
    public string m_strGiverNm = string.Empty;
    public string m_strGiverFBID = string.Empty;
    public double m_dGiftCoin;
    public int m_iGiftTicket;
    public SocialGiftData.GiftType m_ReceiveType = SocialGiftData.GiftType.Default;
}

/// <summary>The presents waiting to be shown in the lobby.</summary>
public class SocialGiftData
{
    /// <summary>The kinds of present (the reply's gift_type).</summary>
    public enum GiftType
    {
        Default,
        ticket_to_coin,
    }

    private static SocialGiftData _instance = new SocialGiftData();
    public static SocialGiftData Instance
    {
        get { return _instance; }
    }

    public List<SocialGift> m_GiftList = new List<SocialGift>();

    public bool HaveGift
    {
        get { return m_GiftList.Count > 0; }
    }

    public GiftType GetGiftType(string sGiftType)
    {
        foreach (GiftType eType in Enum.GetValues(typeof(GiftType)))
        {
            if (eType.ToString() == sGiftType)
            {
                return eType;
            }
        }
        return GiftType.Default;
    }
}
