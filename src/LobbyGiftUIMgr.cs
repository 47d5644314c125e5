/*
 * Runs the lobby's gift window, which has two tabs, collect (0) and send (1), each backed by one
 * instantiated panel parented under this object. OnTabSelect swaps the panels and updates
 * LobbyHost.st_LobbyPage, guarded by the static bReActionFinish flag that Start resets and
 * DismissGiftUI clears. Start opens the collect tab, and LinkToInviteFriend closes this window and
 * opens the friend window aimed at its invite tab.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class LobbyGiftUIMgr : MonoBehaviour
{
    public GameObject m_GiftSendPanelPrefab;
    public GameObject m_GiftCollectPanelPrefab;
    /// <summary>
    /// Highlight objects indexed by tab id, 0 for collect and 1 for send.
    /// </summary>
    public GameObject[] TapShowList;
    /// <summary>
    /// Found in Start; LinkToInviteFriend uses it to open the friend window.
    /// </summary>
    private SocialUIStarter m_SocialUIStarter = null;


    /// <summary>
    /// Keeps the first selection, made by Start, silent.
    /// </summary>
    private bool bFirstSoundIsDone = false;

    private GameObject m_GiftSendUI = null;
    private GameObject m_GiftCollectUI = null;
    

	public static bool bReActionFinish = true;

    // close the gift back to the lobby
    private void DismissGiftUI()
    {
        // As in the friend window, the page becomes Lobby even if the close is refused below.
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
		// Blocks tab selection while the window animates out; Start of a new instance sets it back
		// to true.
		LobbyGiftUIMgr.bReActionFinish = false;

        MainGameAudioManager.Instance.PlayCloseUISound();

        SocialUIStarter.TweenOutAndDismiss(gameObject, "destroyMe");
    }

    void OnDestroy()
    {
    }
    
    void destroyMe()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Tab 0 opens the collect panel and tab 1 the send panel; any other id changes no panel but
    /// still updates the highlights.
    /// </summary>
    void OnTabSelect(int id)
    {
        

        if (!(LobbyGiftUIMgr.bReActionFinish))
        {
            return;
        }

		LobbyGiftUIMgr.bReActionFinish = true;

        if (!bFirstSoundIsDone)
        {
            bFirstSoundIsDone = true;
        }
        else if (MainGameAudioManager.Instance != null)
        {
            MainGameAudioManager.Instance.PlayDoUISound(true);
        }

        switch (id)
        {
            case (0):
                // Each tab destroys only the other tab's panel before creating its own, unless its own is already open.
                if (m_GiftSendUI != null)
                {
                    Destroy(m_GiftSendUI);
                    m_GiftSendUI = null;
                }
                LobbyHost.st_LobbyPage = LobbyPage.Gift_Collect;
                // Selecting the open tab again keeps its panel and only refreshes the page value.
                if (m_GiftCollectUI != null) break;
                m_GiftCollectUI = (GameObject)Instantiate(m_GiftCollectPanelPrefab, transform.position, Quaternion.identity);
                
                m_GiftCollectUI.transform.parent = transform;
                m_GiftCollectUI.transform.localScale = Vector3.one;
                break;
            case (1):
                if (m_GiftCollectUI != null)
                {
                    Destroy(m_GiftCollectUI);
                    m_GiftCollectUI = null;
                }
                LobbyHost.st_LobbyPage = LobbyPage.Gift_Send;
                if (m_GiftSendUI != null) break;
                m_GiftSendUI = (GameObject)Instantiate(m_GiftSendPanelPrefab, transform.position, Quaternion.identity);
               
                m_GiftSendUI.transform.parent = transform;
                m_GiftSendUI.transform.localScale = Vector3.one;
                break;
        }

        ShowTabSelectItem(id);

        Debug.Log("LobbyHost.st_LobbyPage: " + LobbyHost.st_LobbyPage);
    }
    /// <summary>
    /// Example: id 1 with two entries activates entry 1 and deactivates entry 0; null entries are
    /// skipped.
    /// </summary>
    private void ShowTabSelectItem(int iTapID)
    {
        if (TapShowList != null && TapShowList.Length > 0 && TapShowList.Length < iTapID)
        {
            return;
        }

        for (int i = 0; i < TapShowList.Length; i++)
        {
            if (TapShowList[i] != null)
            {
                if (i == iTapID)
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

    /// <summary>
    /// the button response function of "collect all" 
    /// </summary>
    private void CollectAll() 
    {
        Debug.Log("Warning!! This function is not work now, please connect to GiftCollectUI!");
    }

    /// <summary>
    /// the button response function of "send all" 
    /// </summary>
    private void SendAll()
    {
        Debug.Log("Warning!! This function is not work now, please connect to GiftSendUI!");
    }

    /// <summary>
    /// Closes this window, asks SocialUIStarter to open the friend window, then sets that window's
    /// tab group preSelect to InviteFriend (1), which LobbyFriendUIMgr.Start reads when no page is
    /// queued; this needs LobbyFriendUIMgr.Instance to be found right after StartFriendUI.
    /// </summary>
    private void LinkToInviteFriend()
    {
        DismissGiftUI();
        m_SocialUIStarter.StartFriendUI();

        LobbyFriendUIMgr.FriendTapGroup TapID = LobbyFriendUIMgr.FriendTapGroup.InviteFriend;
        
        if (LobbyFriendUIMgr.Instance.TabGroup != null)
        {
            LobbyFriendUIMgr.Instance.TabGroup.preSelect = (int)TapID;
        }

    }
    
    void Start()
    {
        m_SocialUIStarter = FindObjectOfType(typeof(SocialUIStarter)) as SocialUIStarter;
        m_GiftSendUI = null;

		// Reset so a false flag left by DismissGiftUI does not block the first selection.
		LobbyGiftUIMgr.bReActionFinish = true;
        // Opens the collect tab with no click sound, since bFirstSoundIsDone is still false.
        OnTabSelect(0);

    }
}
