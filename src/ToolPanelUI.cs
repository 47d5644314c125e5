/*
 * Runs a settings panel with a community tab for social and DALVEREX logins and a switches tab for
 * sound, notification and chat flags. Start chooses which tabs and web-account widgets to show
 * from the game state, and the first Update then preselects the tab and runs Init. The switch
 * handlers write straight into the audio manager, PlayerData and the network layer. The social
 * buttons toggle commuSiteLogins and start logins or logouts through SocialFriend, and each Update
 * re-syncs that array with PlayerData. Closing the panel saves the notification flag and destroys
 * the panel's GameObject.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Text;
using P31RestKit;
/// <summary>
/// Sits on the panel's root object, and destroyMe destroys that whole object, so none of this state
/// carries over to the next time the panel opens.
/// </summary>
public class ToolPanelUI : UnityEngine.MonoBehaviour {

	/// <summary>
	/// Shows PlayerData's chat flag; its handler flips that flag instead of taking the drag target.
	/// </summary>
	public UIDragSwitch m_ChatMsgSwitch;
	
		//Tab select ID
	public int m_iTabNo = 0;


	/// <summary>
	/// Init never changes this option object; only the ALREADY and NOTYET markers below it switch.
	/// </summary>
	public UnityEngine.GameObject m_IGSIDOption;
	/// <summary>
	/// Shown only in Init's DALVEREX-logged-in branch.
	/// </summary>
	public UnityEngine.GameObject m_IGSIDALREADY;
	/// <summary>
	/// Shown in every Init branch except the DALVEREX-logged-in one.
	/// </summary>
	public UnityEngine.GameObject m_IGSIDNOTYET;
	/// <summary>
	/// Gets m_sAutoID as raw text, while m_AutoID gets the same value through MultLang.SetLabel.
	/// </summary>
	public UILabelPlus m_FriendCode;
	public UILabelPlus m_AutoID;
	/// <summary>
	/// Filled with the DALVEREX email and shown only when the DALVEREX login is active; hidden in
	/// every other Init branch.
	/// </summary>
	public UILabelPlus m_DALVEREXAccount;

	/// <summary>
	/// In the logged-out branch Init shows and enables it; after a social login it stays visible
	/// but disabled.
	/// </summary>
	public UIMultiStateButton m_DALVEREXRegister;
	public UIMultiStateButton m_DALVEREXLogin;
	/// <summary>
	/// reloadCommunityLoginStatus gives it the same state as m_DALVEREXLogin: 1 when logged in, 0
	/// when not.
	/// </summary>
	public UIMultiStateButton m_DALVEREXLogout;
	/// <summary>
	/// Filled once in Init from GameManager.st_sPublicShowVersion.
	/// </summary>
	public UILabel VersionLabel;

		// #### Tab Define Start ####
	public UIRadioTabGroup m_TabGroup;

	// #### Switches Panel Start ####
	public UIPanel m_SwitchesPanel;
	/// <summary>
	/// Shows MainGameAudioManager.SoundSwitch; dragging it saves the sound setting at once.
	/// </summary>
	public UIDragSwitch m_MusicSwitch;
	public UIDragSwitch m_NotifySwitch;
	/// <summary>
	/// Its handler only redraws the switch and stores nothing.
	/// </summary>
	public UIDragSwitch m_LeftAimSwitch;
	/// <summary>
	/// Hidden by OffFeedBackButton when that runs.
	/// </summary>
	public GameObject m_FeedBack;
	public UIButton   m_FeedBackBtn;

	// #### Switches Panel End ####

	// #### Community Panel Start ####
	public UIPanel m_CommunityPanel;
	public UIMultiStateButton m_FacebookButton;
	public UIMultiStateButton m_TwitterButton;
	public UIMultiStateButton m_WeChatButton;
	/// <summary>
	/// Start shows it only in the lobby states and hides it everywhere else.
	/// </summary>
	public GameObject NotificationObj;
	// #### Community Panel End ####
    public UILabelPlus AccountForWebLbl;
    /// <summary>
    /// Start shows it outside the lobby states, where AccountForWebLbl gets the auto ID.
    /// </summary>
    public GameObject AccountForWeb;
    public GameObject TabForWeb;
    /// <summary>
    /// Indexed by tab id: ShowTabSelectItem activates only the entry whose index matches the
    /// selected tab.
    /// </summary>
    public GameObject[] TapShowList;

	/// <summary>
	/// Init shows it only when LobbyHost.s_strWebCouponAdress is not string.Empty.
	/// </summary>
	public GameObject m_ECoupon;
	public UIButton m_ECouponBtn;

	/// <summary>
	/// Hidden in Start and toggled by OnLanguageBtnClick.
	/// </summary>
	public GameObject m_LangSelectPanel;
	/// <summary>
	/// UpdateLangSelecBtnState disables the button for the current device language, so that
	/// language cannot be picked again.
	/// </summary>
	public UIButton m_ENSelectBtns;
	public UIButton m_JPSelectBtns;
	public UIButton m_CHTSelectBtns;
	public UIButton m_ESSelectBtns;
	public UIButton m_CHSSelectBtns;


	/// <summary>
	/// Found in Init with FindObjectOfType. When the scene has no LobbyHost it stays null, and the
	/// loading circles fall back to LoginMsg.
	/// </summary>
	private LobbyHost m_lobbyHost = null;

	/// <summary>
	/// Captured when the component is created, while some handlers read PlayerData.Instance
	/// directly; both sides assume the same singleton.
	/// </summary>
	private PlayerData userData = PlayerData.Instance;


	/// <summary>
	/// Makes the first OnTabSelect call silent, because Update makes that call itself rather than
	/// the user.
	/// </summary>
	private bool bFirstSoundIsDone = false;
	/// <summary>
	/// Set by ReceiveLogin and consumed in Update, which then reloads the lobby once.
	/// </summary>
	private bool bReLoginSuccess = false;
	/// <summary>
	/// Set at the end of Start so that tab preselection and Init run on the first Update.
	/// </summary>
	private bool bFirstUpdate = false;
    /// <summary>
    /// Index map: 0 Facebook, 1 Twitter, 2 DALVEREX, 3 Game Center (always starts false), 4 WeChat.
    /// Update only re-syncs 0, 1 and 4 against PlayerData.
    /// </summary>
    private bool[] commuSiteLogins;//true是登入、false是登出

	private void OnMusicSwitchMove(UIDragSwitch.EventArguments sw)
	{
		sw.dragSwitch.UpdateVisual(sw.toState);

		Debug.Log("Set Sound Manager Is:[" + sw.toState + "]", Debug.PrintLevel.all);
        // Sets and saves the flag before any playback, so the saved setting matches what the
        // player chose even in scenes with no music.
        MainGameAudioManager.Instance.SoundSwitch = sw.toState;
        MainGameAudioManager.Instance.SaveSoundSetting();

        if (sw.toState)
        {
            // Music restarts only in Lobby or VIPLobby; in any other state, switching on plays
            // nothing here.
            if (GameManager.Instance.Status == GameManager.State.Lobby || GameManager.Instance.Status == GameManager.State.VIPLobby)
            {
                MainGameAudioManager.Instance.PlayLobbyBGM(1f);
            }
        }
        else
        {
            MainGameAudioManager.Instance.StopAllSound();
        }
	}
	
	private void OnNotifySwitchMove(UIDragSwitch.EventArguments sw)
	{
		sw.dragSwitch.UpdateVisual(sw.toState);
		// Only the in-memory flag changes here; saveSettingValue writes it to local storage when
		// the panel closes.
		userData.m_bIsNotificationOn = sw.toState;
		Debug.Log("ToolPanel NotificationOn Is:[" + (userData.m_bIsNotificationOn ? "true" : "false") + "]", Debug.PrintLevel.all);
	}
	
	private void OnLeftArmSwitchMove(UIDragSwitch.EventArguments sw)
	{
		sw.dragSwitch.UpdateVisual(sw.toState);
	}

	private void OnChatMsgSwitchMove(UIDragSwitch.EventArguments sw)
	{
        // Ignores sw.toState and flips the stored flag. For example, a stored true sends false to
        // the server, stores false and draws the switch off. The server call comes before the
        // local update.
        bool bTemp = PlayerData.Instance.m_bIsChatMsgEnable;
        bTemp = !bTemp;
        NetworkConnt.Instance.sendSetMessage(bTemp);
        PlayerData.Instance.m_bIsChatMsgEnable = bTemp;
        sw.dragSwitch.UpdateVisual(bTemp);
	}

	private void OnFanPageButtonClick()
	{
		PlayBtnSound();

		Application.OpenURL(SocialFriend.getFacebookFansWebSite());
	}

	private void OnECouponButtonClick()
	{
		// Returns with no log and without setting m_bIsOpenCouponSite when no coupon site is
		// configured.
		if(string.IsNullOrEmpty(AnnounceCtrl.Instance.m_sCouponWebSite))
		{
			return;
		}

		
		// Only the two Chinese variants get their own code; es, ja and any other language fall
		// back to "en".
		string lan = "en";
		switch(MultLang.GetUsingLangType())
		{
			case MultLang.LangType.zh_Hant ://繁體中文
				lan = "zh_Hant";
				break;
			case MultLang.LangType.zh_Hans : //簡體中文
				lan = "zh_Hans";
				break;
			case MultLang.LangType.es: //西班牙文
				lan = "en";
				break;
			case MultLang.LangType.ja: //日文
				lan = "en";
				break;
			default://英文
				lan = "en";
				break;
		}
		
		// Serializes the ark id and token to JSON, then UTF-8 encodes and Base64 encodes it. For
		// example, base site + Base64 + "?lang=zh_Hant" is the address opened for a Traditional
		// Chinese client.
		JSON json = new JSON();
		
		json ["ark_id"] = userData.m_sArkID ;
		json ["ark_token"] = userData.m_sArkToken ;
		string tempBase64String = Convert.ToBase64String (System.Text.Encoding.UTF8.GetBytes (json.serialized));
		
		var url = AnnounceCtrl.Instance.m_sCouponWebSite + tempBase64String + "?lang="+lan;
		Debug.Log("[ToolPanelUI]ECouponBtnClick url = " + AnnounceCtrl.Instance.m_sCouponWebSite, Debug.PrintLevel.all);
		try
		{
			this.ShowWebMsg(url);
		}
		catch(Exception e)
		{
			Debug.LogError(" News Open Url External call error");
		}
		
		// Set whether or not the window opened, because ShowWebMsg catches its own exceptions and
		// this line is always reached.
		NetworkConnt.Instance.m_bIsOpenCouponSite = true;
	}

	/// <summary>
	/// 3寫Coupon
	/// </summary>
	private void OnThirdPartyButtonClick()
	{
		// The format fills three placeholders: "autologin/" plus the player hash (or empty when
		// the hash is empty), the device language, and the fixed "googleplay".
		var strAddress = LobbyHost.s_strWebCouponAdress;
		var strHash = PlayerData.Instance.GetPlayerDataHashString();
		strAddress = string.Format(LobbyHost.s_strWebCouponAdress, 
		                                       strHash == string.Empty ? string.Empty : "autologin/" + strHash,
		                                       DeviceInformation.Languages(),
		                                       "googleplay");
		Debug.LogError("[OpenThirdPartyPay] strAddress = " + LobbyHost.s_strWebCouponAdress);
		try
		{
			this.ShowWebMsg(strAddress);
		}
		catch(Exception e)
		{
			Debug.LogError(" News Open Url External call error");
		}
	}

    /// <summary>
    /// Catches and logs every exception from the web window, so the try blocks around its callers
    /// never receive one from here.
    /// </summary>
    public void ShowWebMsg(string strAddress)
    {
        Debug.Log("ShowWebMsg");
        try
        {
            SystemMessageControl.WebWindowMsgShow(null, true, strAddress);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
    }

	private void OnDALVEREXLogoutButtonClick()
	{
		Debug.Log("OnDALVEREXLogouButtonClick");
		PlayBtnSound();

		// Logging out clears the DALVEREX data first, then reconnects and reloads the lobby, so
		// the new session starts without the old account.
		userData.ResetDALVEREXData();
        NetworkConnt.Instance.Connect();
		GameManager.Instance.LoadPassSceneToLobby();
	}

	/// <summary>
	/// Unlike the Twitter and WeChat handlers, this one also sets the button state at once.
	/// </summary>
	private void OnFacebookButtonClick()
	{
        // Only one social login may be active at a time. Facebook is ignored while DALVEREX,
        // Twitter or WeChat is logged in.
        if (PlayerData.Instance != null && PlayerData.Instance.IsIGSorTwitterorWeChatLogin)
        {
            return;
        }
        Debug.Log("OnFacebookButtonClick");
        PlayBtnSound();

        // Toggles before SocialFriend is checked. If no login follows, Update puts the flag back
        // from m_bIsFBLogin on the next frame, because the two then differ.
        commuSiteLogins[0] = !commuSiteLogins[0];
        m_FacebookButton.SetState(commuSiteLogins[0] ? 1 : 0);

        if (SocialFriend.Instance != null)
        {
        Debug.Log("commuSiteLogins[0]: " + commuSiteLogins[0]);
            if (commuSiteLogins[0])
            {
                // Loading circle lengths are 70 through LobbyHost and 30 through LoginMsg for
                // Facebook. The Twitter and WeChat logins use 60 * 60 = 3600 instead.
                if (m_lobbyHost != null)
                    m_lobbyHost.ShowLoadingCircle(true, 70);
                else if (LoginMsg.Instance != null)
                    LoginMsg.Instance.ShowLoadingCircle(true, 30f);

                SocialFriend.Instance.LoginFB();
            }
            else
            {
                if (m_lobbyHost != null)
                {
                    // Hides the large user picture before logout so the logged-out account's image
                    // is not left showing.
                    m_lobbyHost.m_userTextureBig.gameObject.SetActive(false);
                    m_lobbyHost.ShowLoadingCircle(true, 70);
                }
                else if (LoginMsg.Instance != null)
                    LoginMsg.Instance.ShowLoadingCircle(true, 30f);

                SocialFriend.Instance.LogoutFB();
                // Reconnects after logout so the server session is reopened without the Facebook
                // account.
                NetworkConnt.Instance.Connect();
            }
        }
	}
	
	private void OnTwitterButtonClick()
	{
        // Blocked while any other login is active, and also when AnnounceCtrl has Twitter turned
        // off.
        if (PlayerData.Instance != null && PlayerData.Instance.IsIGSorFBorWeChatLogin)
        {
            return;
        }

        if (!AnnounceCtrl.Instance.m_bIsTwitterEnable)
            return;

        Debug.Log("OnTwitterButtonClick");
        PlayBtnSound();

        // The button state is not set here; reloadCommunityLoginStatus sets it from Update once
        // PlayerData's Twitter flag changes.
        commuSiteLogins[1] = !commuSiteLogins[1];

        if (SocialFriend.Instance != null)
        {
            Debug.Log("commuSiteLogins[1]: " + commuSiteLogins[1]);
            if (commuSiteLogins[1])
            {
                if (m_lobbyHost != null)
                    m_lobbyHost.ShowLoadingCircle(true, 60.0f * 60.0f);
                else if (LoginMsg.Instance != null)
                    LoginMsg.Instance.ShowLoadingCircle(true, 60.0f * 60.0f);

                SocialFriend.Instance.LoginTWITTER();
            }
            else
            {
                if (m_lobbyHost != null)
                {
                    m_lobbyHost.m_userTextureBig.gameObject.SetActive(false);
                    m_lobbyHost.ShowLoadingCircle(true, 70);
                }
                else if (LoginMsg.Instance != null)
                    LoginMsg.Instance.ShowLoadingCircle(true, 30f);

                SocialFriend.Instance.LogoutTWITTER();
                NetworkConnt.Instance.Connect();
            }
        }
	}

    private void OnWeChatButtonClick()
    {
        // Blocked while DALVEREX, Facebook or Twitter is logged in.
        if (PlayerData.Instance != null && PlayerData.Instance.IsIGSorFBorTwitterLogin)
        {
            return;
        }
        Debug.Log("OnWeChatButtonClick");
        PlayBtnSound();

        commuSiteLogins[4] = !commuSiteLogins[4];

        if (SocialFriend.Instance != null)
        {
            Debug.Log("commuSiteLogins[4]: " + commuSiteLogins[4]);
            if (commuSiteLogins[4])
            {
                if (m_lobbyHost != null)
                    m_lobbyHost.ShowLoadingCircle(true, 60.0f * 60.0f);
                else if (LoginMsg.Instance != null)
                    LoginMsg.Instance.ShowLoadingCircle(true, 60.0f * 60.0f);

                SocialFriend.Instance.LoginWECHAT();
            }
            else
            {
                if (m_lobbyHost != null)
                {
                    m_lobbyHost.m_userTextureBig.gameObject.SetActive(false);
                    m_lobbyHost.ShowLoadingCircle(true, 70);
                }
                else if (LoginMsg.Instance != null)
                    LoginMsg.Instance.ShowLoadingCircle(true, 30f);

                SocialFriend.Instance.LogoutWECHAT();
                NetworkConnt.Instance.Connect();
            }
        }
    }
	
	private void OnSinaButtonClick()
	{
		PlayBtnSound();
		
		// Only flips index 2 of the local array, with no login call. Update does not re-sync index
		// 2.
		commuSiteLogins[2] = !commuSiteLogins[2];
	}
	
	private void OnGameCenterButtonClick()
	{
		PlayBtnSound();
		
		// Only flips the local Game Center slot, index 3, which setDefault always starts at false.
		commuSiteLogins[3] = !commuSiteLogins[3];
	}

	private void DismissFriendUI()
	{
		// Closing is ignored while the lobby loading circle is up, so the panel stays open while a
		// login or reload is in progress.
		if (LobbyHost.Instance != null && LobbyHost.Instance.getIsLoadingCircleShow())
			return;
		
		PlayClosedUISound();
		// destroyMe is referenced only by this string, so renaming that method means changing this
		// argument too.
		SocialUIStarter.TweenOutAndDismiss (this.gameObject, "destroyMe");
	}
	
	//Common function to destroy itself
	private void destroyMe()
	{
		// Saves before the destroy so the notification flag is written before the panel and its
		// data are gone.
		saveSettingValue();
		// Clears GameManager's open flag along with the panel's removal.
		GameManager.Instance.bOpenTool = false;
		GameObject.Destroy(this.gameObject);

        if(LobbyHostAgent.Instance != null)
            LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
	}

	private void saveSettingValue()
	{
		//Notifcation Record
		string m_sNotifyRecordString = userData.m_bIsNotificationOn ? "T" : "F";
		// Stores "T" or "F" under the key at RecordString[3].
		LoginData.Instance.SaveLocalFlag(LoginData.Instance.RecordString[3], m_sNotifyRecordString);
	}

	/// <summary>
	/// Only redraws the switches from the stored values and raises no handlers. OnEnable and tab 1
	/// call it.
	/// </summary>
	private void reloadSwitchesValues()
	{
        Debug.Log("A.R.S  ==  Now Reload Sound Setting");
        
        //Music
		if (m_MusicSwitch != null)
		{
            if (MainGameAudioManager.Instance != null)
            {
                Debug.Log("A.R.S  ==  MainGameAudioManager value is:[" + MainGameAudioManager.Instance.SoundSwitch + "]");
                // Skipped when MainGameAudioManager is missing, which leaves the music switch at
                // its prefab state.
                m_MusicSwitch.UpdateVisual(MainGameAudioManager.Instance.SoundSwitch);
            }
		}
		
		//Notify
		if (m_NotifySwitch != null)
		{
			m_NotifySwitch.UpdateVisual(userData.m_bIsNotificationOn);
		}

		if(m_ChatMsgSwitch != null)
		{
			// Reads PlayerData.Instance directly, unlike the notify switch, which goes through
			// userData.
			m_ChatMsgSwitch.UpdateVisual(PlayerData.Instance.m_bIsChatMsgEnable);
		}
	}

	/// <summary>
	/// State 1 means logged in and 0 logged out. Both DALVEREX buttons follow the same flag, and
	/// only Init changes their visibility.
	/// </summary>
	private void reloadCommunityLoginStatus()
	{
        if (m_FacebookButton != null)
        {
            m_FacebookButton.SetState(userData.m_bIsFBLogin ? 1 : 0);
        }

        if (m_TwitterButton != null)
        {
            m_TwitterButton.SetState(userData.m_bIsTwitterLogin ? 1 : 0);
        }

        if (m_WeChatButton != null)
        {
            m_WeChatButton.SetState(userData.m_bIsWeChatLogin ? 1 : 0);
        }

        if (m_DALVEREXLogin != null)
        {
            m_DALVEREXLogin.SetState(userData.m_bIsDALVEREXLogin ? 1 : 0);
        }

        if (m_DALVEREXLogout != null)
        {
            m_DALVEREXLogout.SetState(userData.m_bIsDALVEREXLogin ? 1 : 0);
        }
	}

	private void OnTabSelect(int id)
	{
		// The first call, made from Update, plays no click sound; every later tab change does.
		if(!bFirstSoundIsDone)
		{
			bFirstSoundIsDone = true;
		}
		else
		{
			PlayBtnSound();
		}

		// Only ids 0 and 1 switch panels; any other id still reaches ShowTabSelectItem.
		switch(id)
		{
		case 0:
			if (m_CommunityPanel != null)
				m_CommunityPanel.gameObject.SetActive(true);
			reloadCommunityLoginStatus();
			if (m_SwitchesPanel != null)
				m_SwitchesPanel.gameObject.SetActive(false);
			break;
		
		case 1:
			if (m_SwitchesPanel != null)
				m_SwitchesPanel.gameObject.SetActive(true);
			reloadSwitchesValues();
			if (m_CommunityPanel != null)
				m_CommunityPanel.gameObject.SetActive(false);
			break;
	
		}

        // Runs after the panel switch so the per-tab objects match the selected tab.
        ShowTabSelectItem(id);
	}

    private void setDefault()
    {
        Debug.Log("ToolPanelUI setDefault FBLogin: " + userData.m_bIsFBLogin);
        // commuSiteLogins is null until this runs, so Update's checks and the click handlers rely
        // on Init having run on the first Update.
        commuSiteLogins = new bool[5];
        commuSiteLogins[0] = userData.m_bIsFBLogin;
        commuSiteLogins[1] = userData.m_bIsTwitterLogin;
        commuSiteLogins[2] = userData.m_bIsDALVEREXLogin;
        // Game Center's slot always starts at false because no PlayerData flag is read for it.
        commuSiteLogins[3] = false;
        commuSiteLogins[4] = userData.m_bIsWeChatLogin;
    }

	/// <summary>
	/// Runs once, from the first Update, after the tab has been preselected.
	/// </summary>
	private void Init()
	{
        Debug.Log("Init");

		if (m_AutoID != null) MultLang.SetLabel( m_AutoID, userData.m_sAutoID);
		if (m_FriendCode != null)  m_FriendCode.text = userData.m_sAutoID;

		// Button states come from PlayerData here, before setDefault builds the local array from
		// the same flags.
		reloadCommunityLoginStatus();

        setDefault();

		m_lobbyHost = FindObjectOfType(typeof(LobbyHost)) as LobbyHost;
		if( VersionLabel != null)
		{
			VersionLabel.text = GameManager.st_sPublicShowVersion;
		}

        // The branches are exclusive in this order: Facebook, Twitter, DALVEREX, WeChat, none.
        // Only the logged-in platform's button stays enabled, and the DALVEREX register and login
        // buttons are disabled whenever a social login is active.
        if (userData.m_bIsFBLogin)
        {
            if (m_FacebookButton != null)
                BaseFunc.SetButtonEnble(m_FacebookButton, true);
            if (m_TwitterButton != null)
                BaseFunc.SetButtonEnble(m_TwitterButton, false);
            if (m_WeChatButton != null)
                BaseFunc.SetButtonEnble(m_WeChatButton, false);
            if (m_DALVEREXAccount != null)
	            m_DALVEREXAccount.gameObject.SetActive(false);
			if(m_DALVEREXLogout != null)
				m_DALVEREXLogout.gameObject.SetActive(false);
			if (m_IGSIDALREADY != null)
				m_IGSIDALREADY.gameObject.SetActive(false);
			if (m_IGSIDNOTYET != null)	
				m_IGSIDNOTYET.gameObject.SetActive(true);
			if (m_DALVEREXRegister != null)
				BaseFunc.SetButtonEnble(m_DALVEREXRegister, false);
			if (m_DALVEREXLogin != null)
                BaseFunc.SetButtonEnble(m_DALVEREXLogin, false);
        }
        else if (userData.m_bIsTwitterLogin)
        {
			if (m_FacebookButton != null)
				BaseFunc.SetButtonEnble(m_FacebookButton, false);
			if (m_TwitterButton != null)
				BaseFunc.SetButtonEnble(m_TwitterButton, true && AnnounceCtrl.Instance.m_bIsTwitterEnable);
			if (m_WeChatButton != null)
				BaseFunc.SetButtonEnble(m_WeChatButton, false);
			if (m_DALVEREXAccount != null)
				m_DALVEREXAccount.gameObject.SetActive(false);
			if (m_DALVEREXLogout != null)
				m_DALVEREXLogout.gameObject.SetActive(false);
			if (m_IGSIDALREADY != null)
				m_IGSIDALREADY.gameObject.SetActive(false);
			if (m_IGSIDNOTYET != null)	
				m_IGSIDNOTYET.gameObject.SetActive(true);
			if (m_DALVEREXRegister != null)
				BaseFunc.SetButtonEnble(m_DALVEREXRegister, false);
			if (m_DALVEREXLogin != null)
				BaseFunc.SetButtonEnble(m_DALVEREXLogin, false);
        }
        else if (userData.m_bIsDALVEREXLogin)
        {
            // With DALVEREX logged in, the register and login buttons are hidden rather than
            // disabled, and the email label and logout button are shown.
            if (m_FacebookButton != null)
	            BaseFunc.SetButtonEnble(m_FacebookButton, false);
            if (m_TwitterButton != null)
	            BaseFunc.SetButtonEnble(m_TwitterButton, false);
            if ( m_WeChatButton != null)
	            BaseFunc.SetButtonEnble(m_WeChatButton, false);
			if ( m_DALVEREXAccount != null )
			{
				MultLang.SetLabel(m_DALVEREXAccount, userData.m_sDALVEREXEmail);
				m_DALVEREXAccount.gameObject.SetActive(true);
			}
			if (m_DALVEREXLogout != null)
				m_DALVEREXLogout.gameObject.SetActive(true);
			if (m_DALVEREXRegister != null)
				m_DALVEREXRegister.gameObject.SetActive(false);
			if (m_DALVEREXLogin != null)
				m_DALVEREXLogin.gameObject.SetActive(false);
			if (m_IGSIDALREADY != null)
				m_IGSIDALREADY.gameObject.SetActive(true);
			if (m_IGSIDNOTYET != null)	
				m_IGSIDNOTYET.gameObject.SetActive(false);
        }
        else if (userData.m_bIsWeChatLogin)
        {
            if (m_FacebookButton != null)
                BaseFunc.SetButtonEnble(m_FacebookButton, false);
            if (m_TwitterButton != null)
                BaseFunc.SetButtonEnble(m_TwitterButton, false);
            if (m_WeChatButton != null)
                BaseFunc.SetButtonEnble(m_WeChatButton, true);
            if (m_DALVEREXAccount != null)
                m_DALVEREXAccount.gameObject.SetActive(false);
            if (m_DALVEREXLogout != null)
                m_DALVEREXLogout.gameObject.SetActive(false);
            if (m_IGSIDALREADY != null)
                m_IGSIDALREADY.gameObject.SetActive(false);
            if (m_IGSIDNOTYET != null)
                m_IGSIDNOTYET.gameObject.SetActive(true);
            if (m_DALVEREXRegister != null)
                BaseFunc.SetButtonEnble(m_DALVEREXRegister, false);
            if (m_DALVEREXLogin != null)
                BaseFunc.SetButtonEnble(m_DALVEREXLogin, false);
        }
        else
        {
			// Logged out everywhere: all three social buttons are enabled (Twitter still subject
			// to AnnounceCtrl), and both DALVEREX entry buttons are shown and enabled.
			if (m_FacebookButton != null)
				BaseFunc.SetButtonEnble(m_FacebookButton, true);
			if (m_TwitterButton != null)
				BaseFunc.SetButtonEnble(m_TwitterButton, true && AnnounceCtrl.Instance.m_bIsTwitterEnable);
			if (m_WeChatButton != null)
				BaseFunc.SetButtonEnble(m_WeChatButton, true);
			if (m_DALVEREXAccount != null)
				m_DALVEREXAccount.gameObject.SetActive(false);
			if (m_DALVEREXLogout != null)
				m_DALVEREXLogout.gameObject.SetActive(false);
			if (m_DALVEREXRegister != null)
				m_DALVEREXRegister.gameObject.SetActive(true);
			if (m_DALVEREXLogin != null)
				m_DALVEREXLogin.gameObject.SetActive(true);
			if (m_IGSIDALREADY != null)
				m_IGSIDALREADY.gameObject.SetActive(false);
			if (m_IGSIDNOTYET != null)	
				m_IGSIDNOTYET.gameObject.SetActive(true);
			if (m_DALVEREXRegister != null)
                BaseFunc.SetButtonEnble(m_DALVEREXRegister, true);
			if (m_DALVEREXLogin != null)
                BaseFunc.SetButtonEnble(m_DALVEREXLogin, true);
        }

        // The e-coupon entry follows only whether a coupon address is configured, not the login
        // state.
        if (m_ECoupon != null)
        {
            Debug.Log("LobbyHost.s_strWebCouponAdress :: " + LobbyHost.s_strWebCouponAdress);

            if (LobbyHost.s_strWebCouponAdress != string.Empty)
            {
                Debug.Log("m_ECoupon == true");
                m_ECoupon.SetActive(true);
            }
            else
            {
                Debug.Log("m_ECoupon == false");
                m_ECoupon.SetActive(false);
            }
        }
	}


	/// <summary>
	/// Matches hyphenated codes such as "zh-Hant"; any code not listed enables all five buttons.
	/// The coupon URL uses underscored codes instead.
	/// </summary>
	private void UpdateLangSelecBtnState()
	{
		switch(DeviceInformation.Languages())
		{
		case "en":
			m_ENSelectBtns.isEnabled=false;
			m_JPSelectBtns.isEnabled=true;
			m_CHTSelectBtns.isEnabled=true;
			m_ESSelectBtns.isEnabled=true;
			m_CHSSelectBtns.isEnabled=true;
			break;
		case "zh-Hant":
			m_ENSelectBtns.isEnabled=true;
			m_JPSelectBtns.isEnabled=true;
			m_CHTSelectBtns.isEnabled=false;
			m_ESSelectBtns.isEnabled=true;
			m_CHSSelectBtns.isEnabled=true;
			break;
		case "ja":
			m_ENSelectBtns.isEnabled=true;
			m_JPSelectBtns.isEnabled=false;
			m_CHTSelectBtns.isEnabled=true;
			m_ESSelectBtns.isEnabled=true;
			m_CHSSelectBtns.isEnabled=true;
			break;
		case "es":
			m_ENSelectBtns.isEnabled=true;
			m_JPSelectBtns.isEnabled=true;
			m_CHTSelectBtns.isEnabled=true;
			m_ESSelectBtns.isEnabled=false;
			m_CHSSelectBtns.isEnabled=true;
			break;
		case "zh-Hans":
			m_ENSelectBtns.isEnabled=true;
			m_JPSelectBtns.isEnabled=true;
			m_CHTSelectBtns.isEnabled=true;
			m_ESSelectBtns.isEnabled=true;
			m_CHSSelectBtns.isEnabled=false;
			break;
		default:
			m_ENSelectBtns.isEnabled=true;
			m_JPSelectBtns.isEnabled=true;
			m_CHTSelectBtns.isEnabled=true;
			m_ESSelectBtns.isEnabled=true;
			m_CHSSelectBtns.isEnabled=true;
			break;
		}
	}

	void Start()
	{
        Debug.Log("ToolPanelUI Start");
        // In the four lobby states the web tab and web account are hidden and the notification
        // object is shown. Every other state shows the web account and starts on tab 1.
        if (GameManager.Instance != null
            && (GameManager.Instance.Status == GameManager.State.Lobby
            || GameManager.Instance.Status == GameManager.State.TicketCenterLobby
            || GameManager.Instance.Status == GameManager.State.TournamentLobby
            || GameManager.Instance.Status == GameManager.State.VIPLobby))
        {
            // The tab group is hidden in both branches; tab switching still goes through
            // OnTabSelect.
            if (m_TabGroup != null)
                m_TabGroup.gameObject.SetActive(false);

            if (TabForWeb != null)
                TabForWeb.SetActive(false);
            if (NotificationObj != null)
                NotificationObj.SetActive(true);

            if (AccountForWeb != null)
                AccountForWeb.SetActive(false);
        }
        else
        {
            if (m_TabGroup != null)
                m_TabGroup.gameObject.SetActive(false);
            if (TabForWeb != null)
                TabForWeb.SetActive(true);
            if (NotificationObj != null)
                NotificationObj.SetActive(false);
            if (AccountForWeb != null)
                AccountForWeb.SetActive(true);
            if (AccountForWebLbl != null)
                MultLang.SetLabel(AccountForWebLbl, userData.m_sAutoID);

            // Overrides any m_iTabNo set in the inspector, so non-lobby scenes always open on the
            // switches tab.
            m_iTabNo = 1;
        }
		
		UpdateLangSelecBtnState();
		// Language buttons are set before the panel is hidden, so they are already correct when
		// OnLanguageBtnClick opens it.
		m_LangSelectPanel.SetActive(false);

		bFirstUpdate = true;
	}
	
	void Update()
	{
		if (bFirstUpdate)
		{
			bFirstUpdate = false;
			// preSelect must be set before doPreSelect. OnTabSelect is still called directly so
			// the panels and TapShowList follow the preselected tab.
			m_TabGroup.preSelect = m_iTabNo;
			m_TabGroup.doPreSelect();
            OnTabSelect(m_iTabNo);
			Init();
		}

        // Each mismatch with PlayerData updates the cached flag and redraws the buttons. This is
        // how login results from SocialFriend reach the panel, and how toggles without a login are
        // undone.
        if (commuSiteLogins[0] != userData.m_bIsFBLogin)
        {
            commuSiteLogins[0] = userData.m_bIsFBLogin;
            reloadCommunityLoginStatus();
        }

        if (commuSiteLogins[1] != userData.m_bIsTwitterLogin)
        {
            commuSiteLogins[1] = userData.m_bIsTwitterLogin;
            reloadCommunityLoginStatus();
        }

        if (commuSiteLogins[4] != userData.m_bIsWeChatLogin)
        {
            commuSiteLogins[4] = userData.m_bIsWeChatLogin;
            reloadCommunityLoginStatus();
        }

		// The reload runs from Update rather than inside the event handler, and runs only once per
		// received login.
		if(bReLoginSuccess)
		{
			bReLoginSuccess = false;
			GameManager.Instance.LoadPassSceneToLobby();
		}
	}

#region EventHandler

	private void ReceiveLogin(object sender, EventArgs e)
	{
		// Only sets the flag; Update does the scene change.
		Debug.Log("ToolPanelUI ReceiveLogin", Debug.PrintLevel.all);
		bReLoginSuccess = true;
	}

#endregion
	private void OnEnable()
	{
        // Subscribes on every enable and unsubscribes in OnDisable, so one subscription is active
        // at a time.
        NetworkConnt.Instance.ReceiveLoginEvent += ReceiveLogin;

		// OnEnable runs before Start, so the buttons and switches show PlayerData values before
		// the tab is preselected.
		reloadCommunityLoginStatus();
		reloadSwitchesValues();
	}
	
	private void OnDisable()
	{
			NetworkConnt.Instance.ReceiveLoginEvent -= ReceiveLogin;
	}
	
	private void OffFeedBackButton()
	{
		if( m_FeedBack != null)
		{
			m_FeedBack.SetActive(false);
		}
	}
	
	// 當為Multi36時，就不將左手持槍功能開啟
	private void OffSetLeftAin()
	{
		((UILabelPlus) gameObject.transform.FindChild("Panel_Switch").FindChild("LeftHandAim").GetComponent("UILabelPlus")).enabled = false;
		((UISprite) gameObject.transform.FindChild("Panel_Switch").FindChild("SW_LeftHand").FindChild("Background").GetComponent("UISprite")).enabled = false;
		((UISprite) gameObject.transform.FindChild("Panel_Switch").FindChild("SW_LeftHand").FindChild("Button").GetComponent("UISprite")).enabled = false;
		((UIDragSwitch) gameObject.transform.FindChild("Panel_Switch").FindChild("SW_LeftHand").GetComponent("UIDragSwitch")).enabled = false;
	}
	
	protected void PlayBtnSound ()
	{
		// Each sound helper does nothing when the audio manager is missing.
		if (MainGameAudioManager.Instance != null)
			MainGameAudioManager.Instance.PlayDoUISound (true);			
	}
	
	protected void PlayClosedUISound ()
	{
		if (MainGameAudioManager.Instance != null)
			MainGameAudioManager.Instance.PlayCloseUISound ();	
	}

    public void ShowLoginPanel()
    {
        // Does nothing while any social third-party login is active, which keeps the login panel
        // from opening over an existing social session.
        if (PlayerData.Instance != null && PlayerData.Instance.IsSocialThirdPartyLogin)
        {
            return;
        }
        PlayBtnSound();
        if (LoginMsg.Instance != null)
            LoginMsg.Instance.ShowLoginPanel();
        else
            Debug.LogError("LoginMsg.Instance == null");
    }

    private void ShowTabSelectItem(int iTapID)
    {
        if (TapShowList != null && TapShowList.Length > 0 && TapShowList.Length < iTapID)
        {
            return;
        }
        // Entries that are null are skipped. For example, tab 1 with three entries activates index
        // 1 and deactivates indexes 0 and 2.
        for (int j = 0; j < TapShowList.Length; j++)
        {
            if (TapShowList[j] != null)
            {
                if (j == iTapID)
                {
                    TapShowList[j].SetActive(true);
                }
                else
                {
                    TapShowList[j].SetActive(false);
                }
            }
        }
    }

	private void OnSelectCHTClick()
	{
		// Each language handler stores the choice in PlayerData and then calls DoSelectLanguage.
		PlayerData.Instance.m_selectLangType = MultLang.LangType.zh_Hant;
		DoSelectLanguage();
	}

	private void OnSelectCHSClick()
	{
		PlayerData.Instance.m_selectLangType = MultLang.LangType.zh_Hans;
		DoSelectLanguage();
	}

	private void OnSelectJAClick()
	{
		PlayerData.Instance.m_selectLangType = MultLang.LangType.ja;
		DoSelectLanguage();
	}

	private void OnSelectENClick()
	{
		PlayerData.Instance.m_selectLangType = MultLang.LangType.en;
		DoSelectLanguage();
	}

	private void OnSelectESClick()
	{
		PlayerData.Instance.m_selectLangType = MultLang.LangType.es;
		DoSelectLanguage();
	}


	private void DoSelectLanguage ()
	{
		// Saves the chosen language, shows a loading circle, hides the big user picture when a
		// LobbyHost exists, and reloads the last scene through GameManager.
		LoginData.Instance.SaveSelectLangType();
		
		if (m_lobbyHost != null)
		{
			m_lobbyHost.m_userTextureBig.gameObject.SetActive(false);
			m_lobbyHost.ShowLoadingCircle(true, 70);
		}
		else if (LoginMsg.Instance != null)
			LoginMsg.Instance.ShowLoadingCircle(true, 30f);
		
		GameManager.Instance.LoadLastScene();
	}

	private void OnLanguageBtnClick()
	{
		// Flips the language panel's current active state, so a second click closes it.
		m_LangSelectPanel.SetActive(!m_LangSelectPanel.activeSelf);
	}

}
