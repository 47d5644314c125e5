/*
 * Runs a coin-purchase window that shows one of seven panel objects at a time and records which
 * payment path the user is on. Start stores the static Instance, fills a panel array indexed by
 * BuyCoinPage and picks a host from GameManager.Status: the lobby host in the lobby states, the
 * main-game host in MainGame. Update compares the flag set by SetBuyCoinLoading with the circle
 * that is currently shown and calls ShowLoadingCircle when they differ. In the lobby that circle
 * belongs to the lobby host; in the main game it is this window's own LoadingCircle. The back
 * button tweens the window out and destroys it through destroyMe.
 */
using UnityEngine;
using System.Linq;
using DarkTonic.MasterAudio;

public class BuyCoinUIAllStore : MonoBehaviour
{
    /// <summary>
    /// The numeric values index m_PanelList, so the order here must match the slots filled in
    /// Start; Default (-1) matches no slot, and Max (7) sizes the array.
    /// </summary>
    public enum BuyCoinPage
    {
        Default = -1,

        SelectPanel,
        CreditPanel,
        SMSPanel,
        Telecom01_Select_Panel,
        Telecom02_Note_Panel,
        Telecom03_Agree_Panel,
        Telecom04_Result_Panel,

        Max
    };
    /// <summary>
    /// Of these values, only Telecom is ever tested, by IsBuyingTelecom and
    /// GotoSelectPanel_TelecomSelectPanel.
    /// </summary>
    public enum BuyCoinType
    {
        Default = -1,

        CreditCard,
        SMS,
        Telecom,

        Max
    };

    #region ref------------------------
    /// <summary>
    /// Set in Start and cleared in OnDestroy and destroyMe, so it is null before the first Start
    /// and after the window is gone.
    /// </summary>
    public static BuyCoinUIAllStore Instance = null;
    #endregion

    #region Objects
    public GameObject LoadingCircle;

    public GameObject m_SelectPanel;
    public GameObject m_CreditPanel;
    public GameObject m_SMSPanel;
    public GameObject m_Telecom01_Select_Panel;
    public GameObject m_Telecom02_Note_Panel;
    public GameObject m_Telecom03_Agree_Panel;
    public GameObject m_Telecom04_Result_Panel;
    #endregion

    /// <summary>
    /// Field initializers read the singletons once, when the component is created, and the fields
    /// are not refreshed afterwards.
    /// </summary>
    private GameManager gameManager = GameManager.Instance;
    private NetworkConnt m_pNetwork = NetworkConnt.Instance;

    public BuyCoinType m_BuyCoinType = BuyCoinType.Default;
    public Store m_Store = Store.Default;

    /// <summary>
    /// Start sets at most one of these two hosts; in any other game state both stay null, loading
    /// calls do nothing and ShowMessage shows nothing.
    /// </summary>
    private LobbyHost m_lobbyHost;
    private IMainGameHost m_maingameHost;
    private bool m_bIsLoadingShow = false;
    /// <summary>
    /// While this is true, OnBackClicked only updates the lobby page and leaves the window open.
    /// </summary>
    private bool m_bIsBuying = false;
    private bool m_bShouldUpdateMoney = false;

    private GameObject[] m_PanelList = new GameObject[(int)(BuyCoinPage.Max)];

    /// <summary>
    /// Releases the lobby agent's front-most flag; this also runs after destroyMe, so Instance is
    /// cleared twice on that path.
    /// </summary>
    void OnDestroy()
    {
        Debug.Log("BuyCoinUIAllStore OnDestroy");
        if (LobbyHostAgent.Instance != null)
        {
            LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        }
        Instance = null;
    }
    /// <summary>
    /// Passed by name as the callback of TweenOutAndDismiss, so it runs after the tween-out.
    /// </summary>
    void destroyMe()
    {
        Instance = null;
        Destroy(gameObject);
    }
    public void OnBackClicked()
    {
	    // The lobby page is reset before the buying check, so it changes even when the window
	    // stays open.
	    if ((gameManager.Status == GameManager.State.Lobby || gameManager.Status == GameManager.State.VIPLobby) && m_lobbyHost != null)
	    {
		    LobbyHost.st_LobbyPage = LobbyPage.Lobby;
	    }
	    else
	    {
		    LobbyHost.st_LobbyPage = LobbyPage.Default;
	    }
	    Debug.Log("LobbyHost.st_LobbyPage: " + LobbyHost.st_LobbyPage);
	    if (m_bIsBuying == false)
        {
            gameManager.bOpenBuyCoin = false;

            if (MainGameAudioManager.Instance != null)
            {
                MainGameAudioManager.Instance.PlayCloseUISound();
            }
            // The window is destroyed only when destroyMe is called back, not at this point.
            SocialUIStarter.TweenOutAndDismiss(gameObject, "destroyMe");
        }
    }

    // Use this for initialization
    void Start()
    {
        Instance = this;

        // Slots are filled in enum order; inspector fields left empty stay null and ShowPage skips
        // them.
        m_PanelList[(int)(BuyCoinPage.SelectPanel)] = m_SelectPanel;
        m_PanelList[(int)(BuyCoinPage.CreditPanel)] = m_CreditPanel;
        m_PanelList[(int)(BuyCoinPage.SMSPanel)] = m_SMSPanel;
        m_PanelList[(int)(BuyCoinPage.Telecom01_Select_Panel)] = m_Telecom01_Select_Panel;
        m_PanelList[(int)(BuyCoinPage.Telecom02_Note_Panel)] = m_Telecom02_Note_Panel;
        m_PanelList[(int)(BuyCoinPage.Telecom03_Agree_Panel)] = m_Telecom03_Agree_Panel;
        m_PanelList[(int)(BuyCoinPage.Telecom04_Result_Panel)] = m_Telecom04_Result_Panel;

        if (gameManager.Status == GameManager.State.Lobby || gameManager.Status == GameManager.State.VIPLobby)
        {	
		    m_lobbyHost = LobbyHost.Instance;
	    }
	    else if (gameManager.Status == GameManager.State.MainGame)
	    {
		    // The main-game host is fetched only when MainGameAgent exists, so in MainGame
		    // m_maingameHost can still be null.
		    m_maingameHost = (MainGameAgent.Instance != null) ? MainGameAgent.Instance.getMainGameHostInstance() : null;
            Debug.Log("m_maingameHost: " + m_maingameHost);
	    }

        // Shows the select page first, then forces the own circle off and asks for the loading
        // circle on; Update takes it off again on the next frame unless SetBuyCoinLoading(true).
        ShowPage(BuyCoinPage.SelectPanel);
        ShowSelfLoadingCircle(false);
        ShowLoadingCircle(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame; ShowLoadingCircle compares against the host's state again, so a call
        // here changes nothing when the states already agree.
        if (m_bIsLoadingShow != IsLoadingCircle())
        {
            ShowLoadingCircle(m_bIsLoadingShow);
        }
    }

    /// <summary>
    /// Toggles this window's own circle together with the disconnect loading watch, which gets the
    /// same 70 that is passed to the lobby host's circle.
    /// </summary>
    private void ShowSelfLoadingCircle(bool bShow)
    {
        LoadingCircle.SetActiveRecursively(bShow);
        if (bShow == true)
        {
            NetworkForDisconnect.setLoading(70);
        }
        else
        {
            NetworkForDisconnect.cancelLoading();
        }
    }

    /// <summary>
    /// In MainGame this reads the window's own circle but only when m_maingameHost is set; in any
    /// other case it returns false.
    /// </summary>
    private bool IsLoadingCircle()
    {
        if(gameManager.Status == GameManager.State.Lobby || gameManager.Status == GameManager.State.VIPLobby)
        {
            if (m_lobbyHost != null)
            {
                return m_lobbyHost.getIsLoadingCircleShow();
            }
        }
        else if (gameManager.Status == GameManager.State.MainGame && m_maingameHost != null)
        {
            // Example: in MainGame with no host, this returns false and ShowLoadingCircle does
            // nothing, so Update keeps calling it each frame while the flag is true.
            return LoadingCircle.activeSelf;
        }
        return false;
    }
    private void ShowLoadingCircle(bool bIsLoading)
    {
        if (gameManager.Status == GameManager.State.Lobby || gameManager.Status == GameManager.State.VIPLobby)
        {
            if (m_lobbyHost != null)
            {
                if (bIsLoading != m_lobbyHost.getIsLoadingCircleShow())
                {
                    Debug.Log("ShowLoadingCircle(" + bIsLoading + ")");
                    m_lobbyHost.ShowLoadingCircle(bIsLoading, 70f);
                }
            }
            // The lobby branch returns even when m_lobbyHost is null, so the window's own circle
            // is never used in the lobby states.
            return;
        }
        if (gameManager.Status == GameManager.State.MainGame && m_maingameHost != null)
        {
            if (bIsLoading != LoadingCircle.activeSelf)
            {
                Debug.Log("ShowSelfLoadingCircle(" + bIsLoading + ")");
                ShowSelfLoadingCircle(bIsLoading);
            }
        }
    }

    /// <summary>
    /// Prefers the lobby host's disconnect panel over the main-game message panel as the parent of
    /// the message.
    /// </summary>
    private void ShowMessage(string sMsgWords)
    {
        GameObject goPrentObj = null;
        if (m_lobbyHost != null)
        {
            goPrentObj = m_lobbyHost.DisconnectPanel.gameObject;
        }
        else if (m_maingameHost != null)
        {
            goPrentObj = m_maingameHost.getMsgShowPanel();
        }
        if (goPrentObj != null)
        {
            SystemMessageControl.SystemMsgShow(goPrentObj, SystemMessageControl.MsgKind.StringMsg, sMsgWords, PushBtnEventType.NONE, string.Empty, string.Empty, true, false);
        }
    }

    /// <summary>
    /// Only records the request; the next Update applies it through ShowLoadingCircle.
    /// </summary>
    public void SetBuyCoinLoading(bool bIsShow)
    {
        m_bIsLoadingShow = bIsShow;
        Debug.Log("m_bIsLoadingShow " + m_bIsLoadingShow);
    }

    public bool IsBuyingTelecom()
    {
        if(m_BuyCoinType == BuyCoinType.Telecom)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns on the one panel whose index matches and turns off every other one; passing Default
    /// (-1) hides them all.
    /// </summary>
    private void ShowPage(BuyCoinPage vBuyCoinPage)
    {
        int i = 0;

        for (i = 0; i < (int)(BuyCoinPage.Max); i++)
        {
            if (m_PanelList[i] != null)
            {
                m_PanelList[i].SetActive(i == (int)vBuyCoinPage);
            }
        }
    }
    #region enter Panel

    /// <summary>
    /// A Telecom type means the user came from a carrier item list, so going back returns to the
    /// carrier choice rather than the first page.
    /// </summary>
    private void GotoSelectPanel_TelecomSelectPanel()
    {
        if (m_BuyCoinType == BuyCoinType.Telecom)
        {
            GotoTelecom01_Select_Panel();
        }
        else
        {
            GotoSelectPanel();
        }
    }
    private void GotoSelectPanel()
    {
        m_BuyCoinType = BuyCoinType.Default;
        ShowPage(BuyCoinPage.SelectPanel);
    }
    private void GotoCreditPanel()
    {
        m_BuyCoinType = BuyCoinType.CreditCard;
        ShowPage(BuyCoinPage.CreditPanel);
    }
    private void GotoSMSPanel()
    {
        m_BuyCoinType = BuyCoinType.SMS;
        ShowPage(BuyCoinPage.SMSPanel);
    }
    /// <summary>
    /// The Telecom step pages clear the type, so a later back step from them leads to the first
    /// select page.
    /// </summary>
    private void GotoTelecom01_Select_Panel()
    {
        m_BuyCoinType = BuyCoinType.Default;
        ShowPage(BuyCoinPage.Telecom01_Select_Panel);
    }
    private void GotoTelecom02_Note_Panel()
    {
        m_BuyCoinType = BuyCoinType.Default;
        ShowPage(BuyCoinPage.Telecom02_Note_Panel);
    }
    private void GotoTelecom03_Agree_Panel()
    {
        m_BuyCoinType = BuyCoinType.Default;
        ShowPage(BuyCoinPage.Telecom03_Agree_Panel);
    }
    /// <summary>
    /// Leaves m_BuyCoinType unchanged, unlike the other Telecom steps.
    /// </summary>
    private void GotoTelecom04_Result_Panel()
    {
        ShowPage(BuyCoinPage.Telecom04_Result_Panel);
    }
    /// <summary>
    /// All four carrier methods do the same thing: set the Telecom type and reuse the credit panel
    /// as the item list, without storing which carrier was chosen.
    /// </summary>
    private void GotoTelecom_ChungHwa_Items_Panel()
    {
        m_BuyCoinType = BuyCoinType.Telecom;
        ShowPage(BuyCoinPage.CreditPanel);
    }
    private void GotoTelecom_Taiwan_Items_Panel()
    {
        m_BuyCoinType = BuyCoinType.Telecom;
        ShowPage(BuyCoinPage.CreditPanel);
    }
    private void GotoTelecom_FarEastone_Items_Panel()
    {
        m_BuyCoinType = BuyCoinType.Telecom;
        ShowPage(BuyCoinPage.CreditPanel);
    }
    private void GotoTelecom_AsiaPacific_Items_Panel()
    {
        m_BuyCoinType = BuyCoinType.Telecom;
        ShowPage(BuyCoinPage.CreditPanel);
    }
    #endregion

    #region OnEnableDisable----------------
    void OnEnable()
    {

    }
    void OnDisable()
    {

    }
    #endregion
}
