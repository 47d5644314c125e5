/*
 * Plain data holders for promotion and reward messages: reward entries, leaderboard entries,
 * buy-coin banner styles, and popup or news messages. The message classes extend PromoMsg and set
 * its message kind in their constructors. The banner and news classes share one pattern: setting
 * m_sWebURL derives m_sFileName from the URL, and m_sFilePath joins a default Promo folder under
 * the document folder with that name. AccessPicData pairs a file path with a protocol id and an
 * index, plus a done flag.
 */
using UnityEngine;

using System.Collections.Generic;


public class RewardInfo
{
    public RewardType m_RewardType = RewardType.NONE;
    public double m_dRewardValue = 0;	
}

public class RankLeaderInfo
{    
    public string sAutoId		= string.Empty;
    public string sFBID			= string.Empty;
    public string sCountry		= string.Empty;
    public string sName         = string.Empty;
}

public class PromoBuyCoinStyle
{
    public PromoBuyCoinStyleKind m_Kind = PromoBuyCoinStyleKind.NONE;

    public Texture2D m_Texture = null;
    public string m_sPromoID = string.Empty;
    public string m_sFileName = string.Empty;
    public string m_sFolderPath = string.Empty;
    public bool m_bIsShow = false;   


    string m_sInWebURL = string.Empty;
    /// <summary>
    /// Setting the URL overwrites m_sFileName with the name taken from it, so a custom file name
    /// has to be assigned after the URL, not before.
    /// </summary>
    public string m_sWebURL
    {
        get
        {
            return m_sInWebURL;
        }
        set
        {
            m_sFileName = BaseFunc.getFileNameFromeWebSite(value);

            m_sInWebURL = value;
        }
    }

    /// <summary>
    /// Returns null, not an empty string, unless both folder and name are non-empty. For example,
    /// folder "docs/Promo" and name "a.png" give "docs/Promo/a.png".
    /// </summary>
    public string m_sFilePath
    {
        get
        {
            if (m_sFileName != null &&
                m_sFolderPath != null &&
                m_sFileName != string.Empty &&
                m_sFolderPath != string.Empty)
            {
                return m_sFolderPath + "/" + m_sFileName;
            }

            return null;
        }
    }


    /// <summary>
    /// The folder is taken from GameManager.st_sDocumentFolder when the object is constructed;
    /// later changes to that value are not picked up.
    /// </summary>
    public PromoBuyCoinStyle()
    {
        m_sFolderPath = GameManager.st_sDocumentFolder + "/Promo";
    }


}

public class PromoMsg
{
    public SystemMessageControl.MsgKind m_MsgType = SystemMessageControl.MsgKind.NON;
    public string m_sPromoID = string.Empty;
    public string m_sOKBtnText = string.Empty;

}

public class RewardMsg : PromoMsg
{    
    public int m_iBoardType		= 0;
    public int m_iVIPLevel		= 0;
    public int m_iBoardStyle	= 0;
    public int m_iLisaType      = 0;
	public int	m_iDecorateDecoPic	= 0;
	
	public string m_sTopic		= string.Empty;
	public string m_sContent	= string.Empty;
	public string m_sReward		= string.Empty;
	public string m_sDecorateGiverID = string.Empty;
	public string m_sDecorateGiverNickName = string.Empty;
	public string m_sDecorateGiverFBID	= string.Empty;
	public string m_sDecorateDecoName	= string.Empty;
	public string m_sDecorateMessage	= string.Empty;
	
	public List<RewardInfo> m_RewardContent = new List<RewardInfo>();
	public List<RankLeaderInfo> m_LeaderContent = new List<RankLeaderInfo>();

    /// <summary>
    /// Gives every reward message the string message kind; callers may still change m_MsgType
    /// afterwards.
    /// </summary>
    public RewardMsg()
    {
        m_MsgType = SystemMessageControl.MsgKind.StringMsg;
    }

}

public class NewsMsg : PromoMsg
{
    public enum type
    {
        POPUP,
        ADV,
        NEWS,
    }

    public NewsMsg.type m_type;
    public PushOKType m_PushOKType;

    // Local
    public Texture2D m_texture = null;
    public string m_sFileName = string.Empty;
    public string m_sFolderPath = string.Empty;

    // PopUp Msg
    public Vector2 m_OKBtnPos = new Vector2(38, -7);
    public Vector2 m_ReciprocalPos = new Vector2(-158, -57);
    public bool m_bIsReciprocalShow = false;
    public bool m_bIsOKBtnShow = false;
    
    public string m_sOutLink = string.Empty;
    public string m_sProductID = string.Empty;
    public float m_fBuyPrice = 0.0f;
    public double m_dBuyMoneyAmount = 0;
    public int m_iBuyTicketAmount = 0;
    public bool m_bIsTodayBtnShow = true;
    public bool m_bIsShow = false;

    // News
    public string m_sTitle = string.Empty; //News Title
    public string m_sContent = string.Empty; //News Content

    string m_sInWebURL = string.Empty;
    /// <summary>
    /// Same as the banner style: assigning the URL replaces m_sFileName with the name taken from
    /// it.
    /// </summary>
    public string m_sWebURL
    {
        get
        {
            return m_sInWebURL;
        }
        set
        {
            m_sFileName = BaseFunc.getFileNameFromeWebSite(value);

            m_sInWebURL = value;
        }
    }

    /// <summary>
    /// Null unless both folder and file name are non-empty.
    /// </summary>
    public string m_sFilePath
    {
        get
        {
            if (m_sFileName     != null      && 
                m_sFolderPath   != null         &&
                m_sFileName     != string.Empty &&
                m_sFolderPath   != string.Empty )
            {
                return m_sFolderPath + "/" + m_sFileName;
            }

            return null;
        }
    }


    /// <summary>
    /// Sets the news message kind and the same default Promo folder as PromoBuyCoinStyle.
    /// </summary>
    public NewsMsg()
    {
        m_MsgType = SystemMessageControl.MsgKind.NewsMsg;
        m_sFolderPath = GameManager.st_sDocumentFolder + "/Promo";
    }
}

/// <summary>
/// Links a file path to the protocol id and index it was requested for; m_bISDone starts false.
/// </summary>
class AccessPicData
{
    public PromoProtocolID	m_protocolID = PromoProtocolID.NONE;
    public int				m_iIndex = -1;
    public string			m_sFilePath = string.Empty;
    public bool				m_bISDone = false;

    public AccessPicData( string sFilePath, PromoProtocolID protocolID, int iIndex )
    {
        m_sFilePath = sFilePath;
        m_protocolID	= protocolID;
        m_iIndex		= iIndex;
    }
}
