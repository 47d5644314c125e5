using System;
using UnityEngine;

/// <summary>
/// Base of the rows of the social lists (friends, gifts, winners, ranks): the player's picture,
/// name and message, and buttons that report to the list.
/// </summary>
public class UICommonUserListItem : MonoBehaviour
{
    public UITexture m_UserPicture;
    public UILabel m_NameField;
    public UILabel m_Message;

    private WWW m_PicWWW;

    /// <summary>Fetches the picture of that Facebook id (from the picture folder when saved there).</summary>
    public void SetUserPic(string sFBID, bool bIsForceDownload, bool bIsShowDefault)
    {
        if (string.IsNullOrEmpty(sFBID))
        {
            return;
        }
        string sPath = PlayerData.getFBPicPath(sFBID);
        m_PicWWW = new WWW(!bIsForceDownload && System.IO.File.Exists(sPath) ? "file://" + sPath : PlayerData.getFBPicWeb(sFBID));
    }

    /// <summary>Shows the picture once it has arrived (called every frame by the rows).</summary>
    public void UpdatePic()
    {
        if (m_PicWWW == null || !m_PicWWW.isDone)
        {
            return;
        }
        if (string.IsNullOrEmpty(m_PicWWW.error) && m_UserPicture != null)
        {
            m_UserPicture.mainTexture = m_PicWWW.texture;
        }
        m_PicWWW = null;
    }

    public void SetUserName(string sName)
    {
        if (m_NameField != null)
            m_NameField.text = sName;
    }

    public void SetMessage(string sMessage)
    {
        if (m_Message != null)
            m_Message.text = sMessage;
    }

    /// <summary>A click on the button is reported to the handler, with this row as the sender.</summary>
    public void AddHandlerToEventButton(GameObject button, EventHandler handler)
    {
        if (button == null || handler == null)
            return;
        UIEventListener.Get(button).onClick += delegate(GameObject go) { handler(this, EventArgs.Empty); };
    }
}
