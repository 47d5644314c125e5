/*
 * Manages the lobby's friend window, a tabbed screen where only one content panel exists at a
 * time. Selecting a tab destroys whatever panel is open, instantiates the prefab for that tab as a
 * child of this object, records the page in LobbyHost.st_LobbyPage and toggles the matching
 * TapShowList highlight. The static bReActionFinish flag gates tab selection across instances:
 * OnTabSelect and DismissFriendUI set it false, and Start sets it true. Start picks the first page
 * from GameData and a queued st_initFriendTapGroup, and DismissFriendUI animates the window out
 * before it is destroyed.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class LobbyFriendUIMgr : MonoBehaviour
{
    public GameObject friendListPrefab;
    public GameObject inviteFriendPrefab;
    public GameObject facebookListPrefab;
    public GameObject activityPanelPrefab;
    public GameObject decorateListPrefab;
    public UIRadioTabGroup TabGroup;
    /// <summary>
    /// Highlight objects indexed by FriendTapGroup value; ShowTabSelectItem activates only the
    /// entry whose index matches the selected tab.
    /// </summary>
    public GameObject[] TapShowList;
    /// <summary>
    /// Enum order matters: values 0 to 3 serve as tab indices for TabGroup, TapShowList and
    /// GameData.FriendUIFirstPage, and None (4) means no page is queued.
    /// </summary>
    public enum FriendTapGroup
    {
        FriendList,
        InviteFriend,
        ActivityUI,
        DecorateRec,
        None,
    }

    public bool noNetworkTest = false;
    public bool bHasGetFriends = false;

    GameObject frieldListPanel;
    GameObject inviteFriendPanel;
    GameObject facebookListPabel;
    GameObject activityPanel;
    GameObject decorateListPanel;
    /// <summary>
    /// Lets the first tab selection, made by Start, open silently; later selections play the UI
    /// click sound.
    /// </summary>
    private bool bFirstSoundIsDone = false;

	public static bool bReActionFinish = true;
    /// <summary>
    /// Page to open on the next Start; Start consumes it and resets it to None, so a request
    /// applies only once.
    /// </summary>
    public static FriendTapGroup st_initFriendTapGroup= FriendTapGroup.None;

    private bool bFirstBuild = true;
    #region SINGLETON SETUP
    private static LobbyFriendUIMgr _instance;
    /// <summary>
    /// The LobbyFriendUIMgr.
    /// </summary>
    public static LobbyFriendUIMgr Instance
    {
        // Lazily looks the manager up in the scene and caches it; returns null when none exists.
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(LobbyFriendUIMgr)) as LobbyFriendUIMgr;
            }
            return _instance;
        }
    }

    void OnDestroy()
    {
        // Clears the cache only when this object is the cached one, so the next Instance call
        // searches the scene again.
        if (this == _instance)
        {
            _instance = null;
        }
    }

    #endregion

    /// <summary>
    /// Destroys every open panel, including one for the tab being selected, so OnTabSelect always
    /// builds a fresh panel.
    /// </summary>
    private void removeOtherPanels(FriendTapGroup id)
    {
        if (frieldListPanel != null)
        {
            Destroy(frieldListPanel);
            frieldListPanel = null;
        }
        if (facebookListPabel != null)
        {
            Destroy(facebookListPabel);
            facebookListPabel = null;
        }
        if (inviteFriendPanel != null)
        {
            Destroy(inviteFriendPanel);
            inviteFriendPanel = null;
        }
        if (activityPanel != null)
        {
            Destroy(activityPanel);
            activityPanel = null;
        }
        if (decorateListPanel != null)
        {
            Destroy(decorateListPanel);
            decorateListPanel = null;
        }
    }

    public void OnTabSelect(FriendTapGroup id)
    {
        // While the static flag is false, selections are ignored; it is set false here and by
        // DismissFriendUI, and Start sets it back to true.
        if (!(LobbyFriendUIMgr.bReActionFinish))
        {
            return;
        }
        LobbyFriendUIMgr.bReActionFinish = false;
        
        if (!bFirstSoundIsDone)
        {
            bFirstSoundIsDone = true;
        }
        else if (MainGameAudioManager.Instance != null)
        {
            MainGameAudioManager.Instance.PlayDoUISound(true);
        }

        removeOtherPanels(id);

        Debug.Log("OnTabSelect:" + id);
        switch (id)
        {
            case (FriendTapGroup.FriendList):
                LobbyHost.st_LobbyPage = LobbyPage.Frined_FriendList;
                // Parenting keeps the world position, so scale and local position are reset
                // afterwards to place the panel at unit scale on this object's origin; the other
                // cases do the same. None matches no case, so no panel is built and the page is
                // left unchanged.
                frieldListPanel = (GameObject)Instantiate(friendListPrefab, transform.position, Quaternion.identity);
                frieldListPanel.transform.parent = transform;
                frieldListPanel.transform.localScale = Vector3.one;
                frieldListPanel.transform.localPosition = Vector3.zero;
               break;
            case (FriendTapGroup.InviteFriend):
                LobbyHost.st_LobbyPage = LobbyPage.Frined_Invite;
                inviteFriendPanel = (GameObject)Instantiate(inviteFriendPrefab, transform.position, Quaternion.identity);
                inviteFriendPanel.transform.parent = transform;
                inviteFriendPanel.transform.localScale = Vector3.one;
                inviteFriendPanel.transform.localPosition = Vector3.zero;
                break;
            case (FriendTapGroup.ActivityUI):
                LobbyHost.st_LobbyPage = LobbyPage.Frined_ShareLuck;
                activityPanel = (GameObject)Instantiate(activityPanelPrefab, transform.position, Quaternion.identity);
                activityPanel.transform.parent = transform;
                activityPanel.transform.localScale = Vector3.one;
                activityPanel.transform.localPosition = Vector3.zero;
                break;
            case (FriendTapGroup.DecorateRec):
                LobbyHost.st_LobbyPage = LobbyPage.Decorate_REC;
                decorateListPanel = (GameObject)Instantiate(decorateListPrefab, transform.position, Quaternion.identity);
                decorateListPanel.transform.parent = transform;
                decorateListPanel.transform.localScale = Vector3.one;
                decorateListPanel.transform.localPosition = Vector3.zero;
                break; 
        }
        Debug.Log("LobbyHost.st_LobbyPage: " + LobbyHost.st_LobbyPage);
        ShowTabSelectItem(id);
    }

    /// <summary>
    /// Moves the tab group's selection to TapID through doPreSelect so the buttons match, then
    /// opens that page.
    /// </summary>
    private void LinkToOtherPage(FriendTapGroup TapID)
    {
        if (TabGroup != null)
        {
            TabGroup.preSelect = (int)TapID;
            TabGroup.doPreSelect();
        }
    
        OnTabSelect(TapID);
    }

    /// <summary>
    /// Example: DecorateRec (3) with four entries activates entry 3 and deactivates 0 to 2; with
    /// two entries the guard returns, while an index equal to the length deactivates every entry.
    /// </summary>
    private void ShowTabSelectItem(FriendTapGroup TapID)
    {
        if (TapShowList != null && TapShowList.Length > 0 && (TapShowList.Length <  (int)TapID))
        {
            return;
        }

        for (int i = 0; i < TapShowList.Length; i++)
        {
            if (TapShowList[i] != null)
            {
                if (i == (int)TapID)
                {
                    TapShowList[i].SetActive(true);
                }
                else
                {
                    TapShowList[i].SetActive(false);
                }
            }
            
        }
    }

    private void LinkToInviteFriend()
    {
        LinkToOtherPage(FriendTapGroup.InviteFriend);
    }

    private void DismissFriendUI()
    {
        // The page is reset to Lobby before the loading-circle check, so it stays Lobby even when
        // the close is refused while the circle shows.
        LobbyHost.st_LobbyPage = LobbyPage.Lobby;
        Debug.Log("LobbyHost.st_LobbyPage: " + LobbyHost.st_LobbyPage);

        if (LobbyHost.Instance.getIsLoadingCircleShow())
        {
            return;
        }

        if (LobbyHostAgent.Instance != null)
        {
            LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        }
        // Blocks tab selection while the window animates out.
        bReActionFinish = false;

        if (MainGameAudioManager.Instance != null)
        {
            MainGameAudioManager.Instance.PlayCloseUISound();
        }

        // destroyMe names the method below, which destroys this whole window.
        SocialUIStarter.TweenOutAndDismiss(gameObject, "destroyMe");
    }
    
    void destroyMe()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Example: with st_initFriendTapGroup set to InviteFriend, tapIndex is 1 and InviteFriend
    /// opens now; with nothing queued and preSelect -1, tapIndex is 0, the page already stored in
    /// FriendUIFirstPage opens, and 0 is then stored for the next Start.
    /// </summary>
    void Start()
    {
        bHasGetFriends = false;
        frieldListPanel = null;
        inviteFriendPanel = null;
        facebookListPabel = null;
        activityPanel = null;

        int tapIndex;
        if (LobbyFriendUIMgr.st_initFriendTapGroup != FriendTapGroup.None)
        {
            tapIndex = (int)LobbyFriendUIMgr.st_initFriendTapGroup;
            TabGroup.preSelect = tapIndex;
            GameData.Instance.FriendUIFirstPage = LobbyFriendUIMgr.st_initFriendTapGroup;   // a queued page opens at once
            LobbyFriendUIMgr.st_initFriendTapGroup = FriendTapGroup.None;
        }else{
            if (TabGroup != null)
            {
                tapIndex = TabGroup.preSelect;
                if (tapIndex < 0)
                {
                    tapIndex = 0;
                }
            }
            else
            {
                // Index 2 is ActivityUI in enum order.
                tapIndex = 2;
            }
        }

		// Reset so a false value left by an earlier dismiss or selection does not block the first
		// tab.
		LobbyFriendUIMgr.bReActionFinish = true;
        
        TabGroup.OnSelectButtonExternal((int)GameData.Instance.FriendUIFirstPage);
        OnTabSelect(GameData.Instance.FriendUIFirstPage);
		// Stores the chosen index as the page for the next opening, after the current page has
		// already been shown.
		GameData.Instance.FriendUIFirstPage = (FriendTapGroup)tapIndex;
    }

    void Update()
    {
        // Runs once, on the first frame: tab button 3, DecorateRec in enum order, is hidden when
        // AnnounceCtrl has the decoration button disabled.
        if (bFirstBuild)
        {
            bFirstBuild = false;
            if (!AnnounceCtrl.Instance.m_bIsDecoBtnEnable)
            {
                TabGroup.HideTabButton(3);
            }
        }
    }
}
