using System;
using UnityEngine;

/// <summary>
/// Base of the user rows in the lobby's lists (gifts, friends, winners, coupons, contests): the
/// player's picture, name and message, and the row's buttons.
/// </summary>
public class UICommonUserListItem : UIListItemCommon
{
    public UITexture m_UserPicture;
    public UILabel m_NameField;
    public UILabel m_Message;

    private WWW m_PicWWW;

    /// <summary>
    /// Shows the picture of that social id: the saved file when there is one, else it is fetched
    /// (when bIsDownload) and shown by UpdatePic once it arrives.
    /// </summary>
    public void SetUserPic(string sFBID, bool bIsShowDefault, bool bIsDownload)
    {
        if (string.IsNullOrEmpty(sFBID))
        {
            SetUserPictureVisible(bIsShowDefault);
            return;
        }

        string sPath = PlayerData.getFBPicPath(sFBID);
        if (System.IO.File.Exists(sPath))
        {
            ChangeUserPicture("file://" + sPath, true);
        }
        else if (bIsDownload)
        {
            ChangeUserPicture(PlayerData.getFBPicWeb(sFBID), true);
        }
    }

    /// <summary>
    /// Starts loading the picture at that address; UpdatePic shows it.
    /// </summary>
    public void ChangeUserPicture(string sURL, bool bIsVisible)
    {
        SetUserPictureVisible(bIsVisible);
        m_PicWWW = string.IsNullOrEmpty(sURL) ? null : new WWW(sURL);
    }

    /// <summary>
    /// Called from the rows' Update: puts the loaded picture on the row.
    /// </summary>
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

    public void SetUserPictureVisible(bool bIsVisible)
    {
        m_UserPicture.gameObject.SetActive(bIsVisible);
    }

    public void SetUserName(string sName)
    {
        m_NameField.text = sName;
    }

    public void SetMessage(string sMessage)
    {
        m_Message.text = sMessage;
    }

    /// <summary>
    /// The button's event sender calls the handler when the button is clicked, with the sender's
    /// trigger ID in the arguments (the rows tell their buttons apart by it).
    /// </summary>
    public void AddHandlerToEventButton(GameObject button, EventHandler handler)
    {
        UIButtonEventSender.AddTo(button, handler);
    }
}
