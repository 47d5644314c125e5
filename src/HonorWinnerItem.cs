/*
 * Holds one ranked player's data and shows it in a single winner slot: the name, the flag, and a
 * picture loaded through SetUserPic. The stored user ID lets a click open the player-info UI.
 * SetWinnerItemActive hides a slot that has no winner and turns off its click collider.
 */
using UnityEngine;

public class HonorWinnerData
{
    public string m_sUserID;
    public string m_sUserName;
    public string m_sCountryName;
    public string m_sFBID;
}

public class HonorWinnerItem : UICommonUserListItem 
{
    private string m_sUsetID;
    private string m_sFBID;

    public UILabelPlus m_UserNameLabel;

    public UILabelPlus m_UserNameEndLabel;

    public UISprite m_FlagSprite;

    public GameObject m_FlagObj;

    public GameObject m_FaceObj;

    public GameObject m_NameObj;
    
    /// <summary>
    /// Null input leaves the slot's previous contents unchanged.
    /// </summary>
    public void SetWinnerData(HonorWinnerData WinnerDate)
    {
        if (WinnerDate == null)
        {
            return;
        }
        m_sUsetID = WinnerDate.m_sUserID;
        m_sFBID = WinnerDate.m_sFBID;

        m_UserNameLabel.text = WinnerDate.m_sUserName;

        if (HonorRollSizeCtrl.Instance != null)
        {
            // The text is set before resizing, so the label width is fitted while it already holds
            // the new name.
            HonorRollSizeCtrl.Instance.SetWinnerNameSize(ref m_UserNameLabel);
        }

        if (FlagCtrl.Instance != null)
        {
            m_FlagSprite.spriteName = FlagCtrl.Instance.GetFlagNameByCode(WinnerDate.m_sCountryName);
        }

        this.SetUserPic(m_sFBID, false, true);
    }

    public void ShowPlayerInfo()
    {
        // A slot that was never filled has no ID, so nothing opens.
        if (string.IsNullOrEmpty(m_sUsetID)) return;

        GameObject goTopUI;
        // In the lobby, the info UI is parented to the lobby's top message panel; elsewhere it is
        // shown with a null parent.
        LobbyHost lobbyHost = GameObject.FindObjectOfType(typeof(LobbyHost)) as LobbyHost;
        if (lobbyHost != null)
        {
            goTopUI = SystemMessageControl.ShowPlayerInfoUI(lobbyHost.UniformTopMsgPanel.gameObject);
        }
        else
        {
            goTopUI = SystemMessageControl.ShowPlayerInfoUI(null);
        }

        if (goTopUI != null)
        {
            SocialPlayerInfoUI infoUI = goTopUI.GetComponent<SocialPlayerInfoUI>();
            infoUI.SetPlayerAutoID(m_sUsetID);            
        }
    }

    public void SetWinnerItemActive(bool Active)
    {        
        // The collider is toggled with the visuals so hidden slots cannot be clicked.
        gameObject.GetComponent<BoxCollider>().enabled = Active;

        m_FaceObj.SetActive(Active);
        m_FlagObj.SetActive(Active);
        m_NameObj.SetActive(Active);
    }

    private void OnDestroy()
    {
        // Destroys the assigned picture texture along with the item.
        if (m_UserPicture != null && m_UserPicture.mainTexture != null)
        {
            DestroyImmediate(m_UserPicture.mainTexture);
            m_UserPicture.mainTexture = null;
        }
    }


}
