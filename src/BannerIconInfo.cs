using UnityEngine;

/// <summary>
/// One lobby banner (GET_BANNER_INFO): its picture, kept under the document folder once loaded,
/// and what a tap on it opens.
/// </summary>
public class BannerIconInfo
{
    /// <summary>What a tap on the banner opens (the reply's btn_link).</summary>
    public enum BtnLinkType
    {
        buy_coin,
        buy_gem,
        web_link,
        web_view,
        web_embeded,
        week_card,
        game,
        invite_friend,
        rank,
        special_rank,
        third_party,
        treasure_box,
        vip_info,
        banner_sale,
    }

    public string m_sBannerID = string.Empty;
    public BtnLinkType m_BtnLinkType = BtnLinkType.buy_coin;
    public string m_sBtnLink = string.Empty;
    public int m_iGameID;
    public Texture2D m_texture = null;
    /// <summary>Shown unless its picture fails to load (NetworkForPromo clears it then).</summary>
    public bool m_bIsShow = true;
    public string m_sFileName = string.Empty;
    public string m_sFolderPath = GameManager.st_sDocumentFolder + "/Banner";

    string m_sInPicURL = string.Empty;
    /// <summary>Setting the picture's address also names its local file.</summary>
    public string m_sPicURL
    {
        get { return m_sInPicURL; }
        set
        {
            m_sFileName = BaseFunc.getFileNameFromeWebSite(value);
            m_sInPicURL = value;
        }
    }

    /// <summary>The picture's local file, null when not named yet.</summary>
    public string m_sFilePath
    {
        get
        {
            if (!string.IsNullOrEmpty(m_sFileName) && !string.IsNullOrEmpty(m_sFolderPath))
            {
                return m_sFolderPath + "/" + m_sFileName;
            }
            return null;
        }
    }
}
