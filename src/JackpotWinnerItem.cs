/*
 * Shows one jackpot winner row. Init stores the winner's user and Facebook IDs, writes the name
 * and the rounded-down, comma-formatted reward, and marks the row inited. ReloadUserPic loads the
 * picture through the base class by Facebook ID, and OnEnable repeats that load once inited.
 * OpenInfo raises HeadBtnClickEvent with the user ID, which JackpotWinnerBase routes to
 * ShowPlayerInfo.
 */
using UnityEngine;
using System;

public class JackpotWinnerItem : UICommonUserListItem
{
    public delegate void HeadBtnClick(string strUserID);
    private string UserID;
    private string FBID;
    private bool _IsInited = false;

    public UILabelPlus NameLabel;
    public UILabelPlus RewardLabel;
    public UILabelPlus RewardShadowLabel;
    public HeadBtnClick HeadBtnClickEvent;

    #region Getter
    public bool IsInited
    {
        get
        {
            return _IsInited;
        }
    }
    #endregion

    #region Unity's Function
    void Awake()
    {
        _IsInited = false;
    }

    void OnEnable()
    {
        if (_IsInited)
        {
            ReloadUserPic();
        }
    }

    public void Init(JackpotWinnerData data)
    {
        if (data == null)
        {
            return;
        }

		// Drops the previous picture reference so an old face is not shown until the new picture
		// loads.
		m_UserPicture.mainTexture = null;
        UserID = data.UserID;
        FBID = data.FBID;
        NameLabel.text = data.UserName;
        RewardLabel.text = BaseFunc.RoundDownToPositiveIntStrWithComma(data.RewardAmount);
        if (RewardShadowLabel != null)
        {
            RewardShadowLabel.text = RewardLabel.text;
        }

        _IsInited = true;
    }

    /// <summary>
    /// Clears the row and unsets IsInited, so OnEnable skips the picture reload and
    /// HideLoadingCircle no longer reshows a gold box.
    /// </summary>
    public void UnInit()
    {
        UserID = string.Empty;
        FBID = string.Empty;
        NameLabel.text = string.Empty;
        RewardLabel.text = string.Empty;
        if (RewardShadowLabel != null)
        {
            RewardShadowLabel.text = string.Empty;
        }

        _IsInited = false;
    }

    public void ReloadUserPic()
    {
        Debug.Log("Set Winner Picture = " + UserID + " | FB ID = " + FBID, Debug.PrintLevel.all);
        SetUserPic(FBID, false, true);
    }

    public void OpenInfo()
    {
        // Raises the event only when there is a listener and a non-empty user ID, so an
        // uninitialized row does nothing.
        if (HeadBtnClickEvent != null && !string.IsNullOrEmpty(UserID))
        {
            HeadBtnClickEvent(UserID);
        }
    }

    /// <summary>
    /// Destroys the loaded picture texture with the row and clears the reference.
    /// </summary>
    void OnDestroy()
    {
        if (m_UserPicture != null && m_UserPicture.mainTexture != null)
        {
			UnityEngine.Object.DestroyImmediate(m_UserPicture.mainTexture);
			m_UserPicture.mainTexture = null;
		}
    }
    #endregion
}
