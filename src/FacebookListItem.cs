/*
 * A list row for one social friend entry: Init fills the name, picture and button state from the
 * given data and keeps its own copy of that data. Selection works in two steps: OnSelectBtnClick
 * or the NowSelect setter changes only the requested flag, and Update later applies any change to
 * the tick and to FacebookFriendListUI's invite list. OnDestroy frees the loaded picture texture.
 */
using UnityEngine;

public class FacebookListItem : UICommonUserListItem
{
    public GameObject addButton;
    public GameObject inviteButton;
    public GameObject tickObject;
    public FacebookFriendListUI.FacebookListData m_Data;

    private int m_iItemID = -1;
    /// <summary>
    /// m_bIsSelect is the state last applied to the tick and invite list, m_bNowSelect the
    /// requested one; both start true, so Update makes no invite-list call until the request
    /// changes.
    /// </summary>
    private bool m_bIsSelect = true;
    private bool m_bNowSelect = true;
    public bool NowSelect 
	{ 
		get { return m_bNowSelect; } 
		set { m_bNowSelect = value; }
	}

    private void onFbInvitePressed( object sender, System.EventArgs e )
    {
        FacebookFriendListUI pComponent = FacebookFriendListUI.Instance;
        if ( pComponent )
            pComponent.OnToInvite( this );
    }
	
	public void Init(FacebookFriendListUI.FacebookListData data, int count)
	{
        m_iItemID = count;
		
		if (tickObject != null)
			tickObject.SetActive(m_bIsSelect);

        // With a limit of 10, a 14-character name shows its first 10 characters plus "...", and a
        // name of exactly 10 is shown whole.
        if (data.m_sFriendName.Length > LobbyHost.iMaxShowNameInSoCial)
            m_NameField.text = data.m_sFriendName.Substring(0, LobbyHost.iMaxShowNameInSoCial) + "...";
        else
	        m_NameField.text = data.m_sFriendName;
		
		ChangeUserPicture(data.m_sFriendIcon, true);

		// The add button shows only when both flags are true; otherwise the invite button shows
		// instead.
		if (data.m_bHasPlayerData && data.m_bIsInstalled) {
			if (addButton != null && inviteButton != null)
			{
				addButton.SetActiveRecursively(true);
				inviteButton.SetActiveRecursively(false);
			}
			
		}
		else
		{
			if (addButton != null && inviteButton != null)
			{
				addButton.SetActiveRecursively(false);
				inviteButton.SetActiveRecursively(true);
			}
		}
		
		// Update reads the friend name and ID for invite-list calls from this stored copy.
		m_Data = FacebookFriendListUI.FacebookListData.MakeCopyOf(data);

		
	}

    void OnSelectBtnClick()
    {
        m_bNowSelect = !m_bNowSelect;
        // Deselecting any single row turns off the list's select-all tick; selecting does not turn
        // it back on.
        if (!m_bNowSelect)
        {
            FacebookFriendListUI.Instance.ActiveSelectAllTick(false);
        }

    }

    void Start()
    {
        if (this.gameObject.GetComponent<UIPanel>() != null)
            Destroy(this.gameObject.GetComponent<UIPanel>());
    }
    // Update is called once per frame
    void Update()
    {
        // Comparing the two flags makes each toggle add or remove the friend exactly once, however
        // many frames pass.
        if (m_bNowSelect != m_bIsSelect)
        {
            m_bIsSelect = m_bNowSelect;
            tickObject.SetActive(m_bIsSelect);

            if (m_bIsSelect)
            {
                FacebookFriendListUI.Instance.AddInviteNameList(m_Data.m_sFriendName, m_Data.m_sFriendFBID);
            }
            else
            {
                FacebookFriendListUI.Instance.RemoveInviteNameList(m_Data.m_sFriendName, m_Data.m_sFriendFBID);
            }
            
        }
    }

    void OnDestroy()
    {
        if (m_UserPicture != null && m_UserPicture.mainTexture != null)
        {
            DestroyImmediate(m_UserPicture.mainTexture);
            m_UserPicture.mainTexture = null;
        }

    }
}
