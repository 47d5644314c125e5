/*
 * Remembers the last id it was given and switches two objects: the loaded texture and a default
 * picture. A non-empty id shows the texture and, when bIsShowDefault is set, keeps the default
 * visible until a load succeeds. An empty id shows only the default.
 */
using UnityEngine;

/// <summary>A player's picture: the social picture when there is one, else the default one.</summary>
public class UserFBPic : MonoBehaviour
{
    public UITexture m_UserPicture;
    public GameObject m_DefaultPicture;

    private string m_sFBID = string.Empty;

    public string FBID
    {
        get { return m_sFBID; }
    }

    /// <summary>Shows the picture of that Facebook id, fetched (once) into the picture folder.</summary>
    public void SetUserPic(string sFBID, bool bIsShowDefault = true, bool bIsDownload = true)
    {
        m_sFBID = sFBID;
        bool bHasID = !string.IsNullOrEmpty(m_sFBID);
        SetUserPictureVisible(bHasID);
        SetDefaultPictureVisible(!bHasID || bIsShowDefault);
        // StartCoroutine cannot run on an inactive object, so in that case nothing is loaded and
        // the pictures stay as set above.
        if (bHasID && bIsDownload && isActiveAndEnabled)
        {
            StartCoroutine(LoadPicture());
        }
    }

    private System.Collections.IEnumerator LoadPicture()
    {
        string sPath = PlayerData.getFBPicPath(m_sFBID);
        // A copy already on disk is read through a file URL; otherwise the picture comes from the
        // address PlayerData.getFBPicWeb gives.
        string sURL = System.IO.File.Exists(sPath) ? "file://" + sPath : PlayerData.getFBPicWeb(m_sFBID);
        WWW www = new WWW(sURL);
        yield return www;
        // On any error the default picture stays as it was.
        if (string.IsNullOrEmpty(www.error) && m_UserPicture != null && www.texture != null)
        {
            m_UserPicture.mainTexture = www.texture;
            SetDefaultPictureVisible(false);
        }
    }

    public void SetDefaultPictureVisible(bool bIsVisible)
    {
        if (m_DefaultPicture != null)
            m_DefaultPicture.SetActive(bIsVisible);
    }

    public void SetUserPictureVisible(bool bIsVisible)
    {
        if (m_UserPicture != null)
            m_UserPicture.gameObject.SetActive(bIsVisible);
    }
}
