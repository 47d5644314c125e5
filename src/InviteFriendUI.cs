/*
 * Lets the player invite friends by typed ID, email, SMS or Facebook, and manages an invite-code
 * popup. An ID invite goes out through NetworkConnt and raises a loading flag. The reply handler,
 * subscribed in OnEnable, only records the outcome in fields; Update later mirrors the loading
 * circle and shows one result message. A login event is deferred to Update the same way, and
 * Update reloads the lobby. Update also polls PlayerData every frame to hide, lock or mark the
 * invite-reward button, and OpenInviteCodeUI builds the popup whose close button calls back into
 * OnCloseInviteCodeWindow.
 */
using UnityEngine;
using System;

public class InviteFriendUI : MonoBehaviour
{
	public UIInput m_InputIDField;
	public UILabel m_MyIDLabel;
	public UIButton m_InviteButton;
	public UIButton m_EmailButton;
	public UIButton m_SMSButton;
	public UIButton m_FBButton;
	public GameObject m_SubPanel2;

	/// <summary>
	/// Taken from the singleton when the component is created; ID invites are sent through it,
	/// while event subscription goes through NetworkConnt.Instance directly.
	/// </summary>
	private NetworkConnt m_pNetwork = NetworkConnt.Instance;
	/// <summary>
	/// Wanted loading-circle state: raised by OnInviteClick and cleared by the reply handler;
	/// Update pushes it to LobbyHost only when the two differ.
	/// </summary>
	bool m_bIsLoadingShow = false;
	/// <summary>
	/// Set by the reply handler and reset by Update when it shows the result, so one reply yields
	/// one message.
	/// </summary>
	bool m_bIsDoAction = false;
	private LobbyHost m_lobbyHost;
	/// <summary>
	/// Copied from LobbyFriendUIMgr in Start; when true, Update skips the loading circle and the
	/// result messages.
	/// </summary>
	bool m_NoNetworkTest = false;

	/// <summary>
	/// Text picked by the reply handler for a failed invite; read only when m_bAddFriendFailShowMsg
	/// is true.
	/// </summary>
	Txt m_eMsgID = Txt.NON;

	bool m_bAddFriendFailShowMsg = false;

	bool bHasBeenFriend = false;
	public bool bOpenInviteCodeUI = false;

	/// <summary>
	/// Set by ReceiveLogin and cleared by Update before it starts the lobby reload.
	/// </summary>
	bool m_bReLoginSuccess = false;

	private void ReceiveLogin(object sender, EventArgs e)
	{
		Debug.Log("ToolPanelUI ReceiveLogin", Debug.PrintLevel.all);
		m_bReLoginSuccess = true;
	}

	/// <summary>
	/// Maps the reply code to an outcome: 0 is success, 104, 106, 100 and 101 each pick their own
	/// text, and any other nonzero code falls back to Unidentified_ID. It only writes fields;
	/// Update shows the result.
	/// </summary>
	private void ReceiveCodeEventFun(NetworkConnt.ReceiveCodeArgs CodeArgs, NetworkConnt.ReceiveDataArgs DataArgs)
	{
		Debug.Log("FriendListUI Lobby.ReceiveAddFriendCodeEventFun " + CodeArgs.m_iCode, Debug.PrintLevel.all);

		if (CodeArgs.m_iCode == 0)
		{
			m_bAddFriendFailShowMsg = false;
		}
		else
		{
			m_bAddFriendFailShowMsg = true;
			if (CodeArgs.m_iCode == 104)
			{
				m_eMsgID = Txt.Friend_Already;
			}
			else if (CodeArgs.m_iCode == 106)
			{
				m_eMsgID = Txt.Friend_Already_Invited;
			}
			else if (CodeArgs.m_iCode == 100)
			{
				m_eMsgID = Txt.Your_number_of_friends_has_gotten_the_maximum;
			}
			else if (CodeArgs.m_iCode == 101)
			{
				m_eMsgID = Txt.Other_number_of_friends_has_gotten_the_maximum;
			}
			else
			{
				m_eMsgID = Txt.Unidentified_ID;
			}
		}

		// Both flags change together so Update's test, loading off and action pending, passes on
		// its next frame.
		m_bIsDoAction = true;
		m_bIsLoadingShow = false;
		Debug.Log("Lobby.ReceiveCodeEventFun - end", Debug.PrintLevel.all);
	}

	private void OnInviteClick()
	{
		MainGameAudioManager.Instance.PlayDoUISound(true);

		Debug.Log("Invite friend", Debug.PrintLevel.all);
		Debug.Log("m_InputIDField: " + m_InputIDField.value, Debug.PrintLevel.all);

		m_pNetwork.sendAddFriend(m_InputIDField.value);

		// Update shows the loading circle until the reply handler lowers this flag.
		m_bIsLoadingShow = true;
	}

	private void OnEmailClick()
	{
		MainGameAudioManager.Instance.PlayDoUISound(true);

		Debug.Log("Send Email", Debug.PrintLevel.all);
		// Link
		string strLink = string.Empty;
		string strImgSrc = string.Empty;
		strLink = "<br><a href=\"https://invite.example/game\">http://invite.example/game</a>";

		strImgSrc = "<img src=\"https://cdn.example/email/email_ad.jpg\"></img>";

		string strToAdress = string.Empty;
		string strSubject = MultLang.GetText(Txt.InviteTitle_Email);
		// The localized template receives the player's auto ID, the link markup and the image
		// markup as arguments 0, 1 and 2.
		string strBody = string.Format(MultLang.GetText(Txt.InviteContent_Email), PlayerData.Instance.m_sAutoID, strLink, strImgSrc);
		bool isHtml = true;
		// The recipient is left empty, and the body is sent as HTML so the anchor and image tags
		// render.
		EtceteraAgent.SendEmail(strToAdress, strSubject, strBody, isHtml);
	}

	private void OnSMSClick()
	{
		MainGameAudioManager.Instance.PlayDoUISound(true);

		Debug.Log("Send SMS message to invite", Debug.PrintLevel.all);

		// Link
		string strLink = string.Empty;

		strLink = "https://invite.example/game";
		// The SMS template gets the auto ID as argument 0 and the plain link as argument 1.
		string strBody = string.Format(MultLang.GetText(Txt.InviteContent_SMS), PlayerData.Instance.m_sAutoID, strLink);

		Debug.Log("SMS strBody.Content: " + strBody, Debug.PrintLevel.all);
		Debug.Log("SMS strBody.Length: " + strBody.Length, Debug.PrintLevel.all);

		// The checks only log: above 160 characters gives one error, 141 to 160 the other (150
		// logs the 140 error), and the message is sent either way.
		if (strBody.Length > 160)
		{
			Debug.LogError("SMS content length is over then 160");
		}
		else if (strBody.Length > 140)
		{
			Debug.LogError("SMS content length is over then 140");
		}

		EtceteraAgent.SendSMS(strBody);
	}

	private void OnFBClick()
	{
		MainGameAudioManager.Instance.PlayDoUISound(true);

		Debug.Log("Use FB to invite", Debug.PrintLevel.all);

		// Facebook-logged-in players invite through SocialFriend; others get a prompt to log in
		// with Facebook, shown on the lobby's disconnect panel.
		if (PlayerData.Instance.m_bIsFBLogin)
		{
			SocialFriend.Instance.inviteFriend();
		}
		else
		{
			SystemMessageControl.SystemLoginFBMsgShow(m_lobbyHost.DisconnectPanel.gameObject,
			                              Txt.Please_Login_Facebook_Account_FirstLogin,
			                              Txt.Login_FB_FirstLogin);
		}
	}

	private void OnInviteCodeSubmitted(string result)
	{
		Debug.Log("OnInviteCodeSubmitted( " + result + ")", Debug.PrintLevel.all);
	}

	public void UpdateUserData()
	{
		PlayerData m_UserData = PlayerData.Instance;

		// Shows the player's own auto ID so it can be shared; called from Start.
		m_MyIDLabel.text = m_UserData.m_sAutoID;
	}

	public void SetButtonEnble( UIButton pButton, bool pEnable )
	{
		BaseFunc.SetUIButtonEnbleWithColor( pButton, pEnable );
	}

	// Use this for initialization
	private void Awake()
	{
	}

	void Start()
	{
		m_NoNetworkTest = LobbyFriendUIMgr.Instance.noNetworkTest;
		m_lobbyHost = GameObject.FindObjectOfType(typeof(LobbyHost)) as LobbyHost;

		UpdateUserData();

		// Every typed character passes through ToUpperCase before it enters the field.
		m_InputIDField.onValidate += ToUpperCase;

		// Players signed in through a third party but without a Facebook ID get the Facebook
		// button disabled through BaseFunc, with 0.15 as its extra argument.
		if (string.IsNullOrEmpty(PlayerData.Instance.m_sFBID) && PlayerData.Instance.IsThirdPartyLogin)
		{
			BaseFunc.SetButtonEnble(m_FBButton, false, 0.15f);
		}

		LobbyFriendUIMgr.bReActionFinish = true;
	}

	// Update is called once per frame
	void Update()
	{
		// The flag is cleared before the reload so the scene load is started once, from the update
		// loop.
		if (m_bReLoginSuccess)
		{
			m_bReLoginSuccess = false;

			// ReDownload
			GameManager.Instance.LoadPassSceneToLobby();
		}

		if (!m_NoNetworkTest)
		{
			// LobbyHost is only told when its circle differs from the wanted state, and not while
			// a system message is open.
			if (m_bIsLoadingShow != m_lobbyHost.getIsLoadingCircleShow() && !SystemMessageControl.IsMsgShow)
			{
				m_lobbyHost.ShowLoadingCircle(m_bIsLoadingShow, 70);
			}
			// Runs once per reply: the reply lowered the loading flag and set m_bIsDoAction, which
			// is reset here.
			if (!m_bIsLoadingShow && m_bIsDoAction)
			{
				m_bIsDoAction = false;

				if (m_bAddFriendFailShowMsg)
				{
					SystemMessageControl.SystemMsgShow(m_lobbyHost.DisconnectPanel.gameObject,
					                                   SystemMessageControl.MsgKind.StringMsg,
					                                   m_eMsgID,
					                                   PushBtnEventType.NONE);
				}
				else
				{
					SystemMessageControl.SystemMsgShow(m_lobbyHost.DisconnectPanel.gameObject,
					                                   SystemMessageControl.MsgKind.StringMsg,
					                                   Txt.Invitation_Sent,
					                                   PushBtnEventType.NONE);

					// Only a successful invite clears the typed ID; after a failure it stays for
					// editing.
					m_InputIDField.value = string.Empty;
				}
			}
		}

		// InviteCode
		if (PlayerData.Instance.m_isInviteCodeVisible)
		{
			// The invite-reward button is rechecked every frame from PlayerData: hidden entirely
			// when not visible, otherwise shown locked or unlocked.
			transform.FindChild("SubPanel1/Btn_InviteReward").gameObject.SetActiveRecursively(true);
			// Unlocked: blocker removed, the new badge follows m_isHasInviteMark, the unlock hint
			// hides and the ADD label sits at y 5 with a 30 by 30 scale.
			if (PlayerData.Instance.m_isInviteCodeEnable)
			{
				transform.FindChild("SubPanel1/Btn_InviteReward/Blocker Panel").gameObject.SetActiveRecursively(false);
				if (PlayerData.Instance.m_isHasInviteMark)
				{
					transform.FindChild("SubPanel1/Btn_InviteReward/Btn_new").gameObject.SetActiveRecursively(true);
				}
				else
				{
					transform.FindChild("SubPanel1/Btn_InviteReward/Btn_new").gameObject.SetActiveRecursively(false);
				}
				transform.FindChild("SubPanel1/Btn_InviteReward/ADDLabel").localPosition = new Vector3(0, 5, -5);
				transform.FindChild("SubPanel1/Btn_InviteReward/ADDLabel").localScale = new Vector3(30, 30, 1);
				transform.FindChild("SubPanel1/Btn_InviteReward/UnlockLabel").gameObject.SetActiveRecursively(false);
			}
			else
			{
				// Locked: blocker shown, no badge, unlock hint visible, and the ADD label moves up
				// to y 15 with a 30 by 20 scale.
				transform.FindChild("SubPanel1/Btn_InviteReward/Blocker Panel").gameObject.SetActiveRecursively(true);
				transform.FindChild("SubPanel1/Btn_InviteReward/Btn_new").gameObject.SetActiveRecursively(false);
				transform.FindChild("SubPanel1/Btn_InviteReward/ADDLabel").localPosition = new Vector3(0, 15, -5);
				transform.FindChild("SubPanel1/Btn_InviteReward/ADDLabel").localScale = new Vector3(30, 20, 1);
				transform.FindChild("SubPanel1/Btn_InviteReward/UnlockLabel").gameObject.SetActiveRecursively(true);
			}
		}
		else
		{
			transform.FindChild("SubPanel1/Btn_InviteReward").gameObject.SetActiveRecursively(false);
		}
	}

	// Force input to uppercase
	char ToUpperCase(string currentText, int i, char nextChar)
	{
		// The returned character is stored in place of the typed one.
		return char.ToUpper(nextChar);
	}

	void OnEnable()
	{
		// Paired with the removals in OnDisable, so a disabled panel receives no invite replies or
		// login events.
		NetworkConnt.Instance.ReceiveInviteFriendCodeEvent += ReceiveCodeEventFun;

		NetworkConnt.Instance.ReceiveLoginEvent += ReceiveLogin;
	}

	void OnDisable()
	{
		NetworkConnt.Instance.ReceiveInviteFriendCodeEvent -= ReceiveCodeEventFun;

		NetworkConnt.Instance.ReceiveLoginEvent -= ReceiveLogin;
	}

	GameObject m_InviteCodeUIPrefab;
	GameObject m_InviteCodeUI;

	/// <summary>
	/// The open sound plays on every call, but the guard returns before a second popup is built
	/// while one is open.
	/// </summary>
	void OpenInviteCodeUI()
	{
		Debug.Log("OpenInviteCodeUI", Debug.PrintLevel.all);
		MainGameAudioManager.Instance.PlayOpenUISound();

		if (bOpenInviteCodeUI)
		{
			return;
		}

		GameObject parentObj = GameUtils.FindGameObjectInParent(gameObject, "ScaleLayer");

		bOpenInviteCodeUI = true;
		m_InviteCodeUIPrefab = Resources.Load("Panel InviteCode") as GameObject;
		// Placed at local Z -4000 under the ScaleLayer ancestor.
		GameObject inviteCodeUIGo = StartInviteCodeUIPrefabAndScaleIn(m_InviteCodeUIPrefab, parentObj.transform, -4000.0f);

		// Invite Tutorial Step3
		if (LobbyHost.Instance.m_isInviteTutorialOn)
		{
			// During the invite tutorial, opening at step 3 advances to step 4 and destroys the
			// step-3 overlay under ScaleLayer; other steps are left alone.
			if (LobbyHost.Instance.m_InviteStepID == 3)
			{
				LobbyHost.Instance.m_InviteStepID = 4;

				GameObject lobbyscalelayer = GameUtils.FindGameObjectInParent(gameObject, "ScaleLayer");
				GameObject scaleLayerInstantPanel = lobbyscalelayer.transform.FindChild("Panel Invite Tutorial Step3").gameObject;
				Destroy(scaleLayerInstantPanel);
			}
		}
	}

	/// <summary>
	/// Builds the popup under attachTo at local (0, 0, Z) with unit scale; returns null and builds
	/// nothing when the prefab did not load.
	/// </summary>
	GameObject StartInviteCodeUIPrefabAndScaleIn(GameObject prefab, Transform attachTo, float Z)
	{
		if (prefab == null)
		{
			return null;
		}
		Vector3 pos = attachTo.position;
		m_InviteCodeUI = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		m_InviteCodeUI.transform.parent = attachTo;
		m_InviteCodeUI.transform.localScale = Vector3.one;
		m_InviteCodeUI.transform.localPosition = new Vector3(0, 0, Z);

		// The close button messages this component, while the add-inviter button messages the
		// popup itself.
		m_InviteCodeUI.transform.FindChild("FriendWindow/btn_X").GetComponent<UIButtonMessage>().target = gameObject;
		m_InviteCodeUI.transform.FindChild("FriendWindow/btn_X").GetComponent<UIButtonMessage>().functionName = "OnCloseInviteCodeWindow";

		m_InviteCodeUI.transform.FindChild("FriendWindow/BGItemPanel/UPmassage/Btn").GetComponent<UIButtonMessage>().target = m_InviteCodeUI;
		m_InviteCodeUI.transform.FindChild("FriendWindow/BGItemPanel/UPmassage/Btn").GetComponent<UIButtonMessage>().functionName = "ClickAddInviterButton";

		// The window starts at zero scale; the tween grows it from 0.1 to 1 over 0.5 s with
		// EaseInBack, then sends WhenScaleInFinish to the popup.
		m_InviteCodeUI.transform.FindChild("FriendWindow").localScale = Vector3.zero;
		TweenScale ts = TweenScale.Begin(m_InviteCodeUI.transform.FindChild("FriendWindow").gameObject, 0.5f, new Vector3(1, 1, 1));
		ts.from = new Vector3(0.1f, 0.1f, 0.1f);
		ts.method = UITweener.Method.EaseInBack;
		ts.eventReceiver = m_InviteCodeUI;
		ts.callWhenFinished = "WhenScaleInFinish";

		return m_InviteCodeUI;
	}

	// Click Close Btn
	public void OnCloseInviteCodeWindow()
	{
		Debug.Log("-----------", Debug.PrintLevel.all);
		// Shrinks the window to 0.1 over 0.2 s; when the tween ends the popup receives DestroyMe.
		TweenScale ts = TweenScale.Begin(m_InviteCodeUI.transform.FindChild("FriendWindow").gameObject, 0.2f, new Vector3(0.1f, 0.1f, 0.1f));
		ts.method = UITweener.Method.EaseOut;
		ts.eventReceiver = m_InviteCodeUI;
		ts.callWhenFinished = "DestroyMe";

		// Cleared at once rather than after the tween, so OpenInviteCodeUI can build a new popup
		// while the old one still shrinks.
		bOpenInviteCodeUI = false;

		NetworkConnt.Instance.sendSOCIAL_NETWORK_INVITE_TIP();
	}
}
