/*
 * One row of the send-gift list that shows a friend and lets the player send that friend a gift.
 * Init fills the row from a FriendData and, only when the friend can still receive a gift, wires
 * the send button to giftEventHandler. A click hides the button, shows the loading object and asks
 * the GiftSendUI singleton to send. GiftSendUI's reply handler later calls SetResult, which only
 * sets flags; the next Update hides the loading object and switches the row to its final "Sent"
 * look.
 */
using UnityEngine;

public class GiftSendListItem : UICommonUserListItem 
{
	/// <summary>
	/// Replaces the send button's caption, but only in APPLE_VIEW mode.
	/// </summary>
	private const string AppReviewShow = "SEND FREE SPIN";
	public UIButton m_SendButton;
	public GameObject m_LoadingObj;
	public UISlicedSprite m_DarkScreen;
	public UILabel m_StatusLabel;

	public SocialDecoratePlayerDecoUI m_playerDecoUI = null;

	private UISlicedSprite ButtonBase;		//for ReView 
	private UILabel ButtonWord;

	//===============================================
	//IF_Variable
	private string m_sUserID;
	/// <summary>
	/// Cached in Awake from GiftSendUI.Instance; it can be null when no GiftSendUI exists, so
	/// giftEventHandler checks it before sending.
	/// </summary>
	private GiftSendUI m_SendUI;

	/// <summary>
	/// Set by SetHandling and cleared by SetResult, but Update then calls SetHandling(false), so a
	/// finished row reports IsHandling true again; GiftSendUI's IsAllHandling and SendAll therefore
	/// treat finished rows as already handled.
	/// </summary>
	private bool m_bIsHandling;
	/// <summary>
	/// Raised by SetResult and consumed once by Update, so the visual switch happens on the next
	/// frame rather than inside the network callback.
	/// </summary>
	private bool m_bIsDoAction;
	private bool m_bSuccess;

	//===============================================
	//Property
	public string UserID
	{
		get
		{
			return m_sUserID;
		}
	}

	//===============================================
	//IF_Function
	//currently call only one time
	public void Init(FriendData friendData)
	{
		// load user picallocation profile
		SetUserPic(friendData.m_sFBID, false, true);

		// set user name
		string userName = friendData.m_sName;
		// Long names are cut to LobbyHost.iMaxShowNameInSoCial characters plus "..."; with a limit
		// of 10, "ABCDEFGHIJKLMNO" becomes "ABCDEFGHIJ...".
		if( userName.Length > LobbyHost.iMaxShowNameInSoCial )
		{
			userName = userName.Substring(0, LobbyHost.iMaxShowNameInSoCial) + "...";
		}

		SetUserName( userName );

		m_sUserID = friendData.m_sID;

		// set message
		SetMessage( MultLang.GetText( Txt.Send_A_Gift_To_Your_Friends ) );

		// A friend who cannot receive a gift gets a disabled button with no handler attached, so
		// only sendable rows can reach giftEventHandler.
		if ( friendData.m_bSendGiftStatus == false )
		{
			m_SendButton.isEnabled = false;
		}
		else
		{
			m_SendButton.isEnabled = true;
			UIButtonEventSender ues = m_SendButton.GetComponent<UIButtonEventSender>();
			if( ues != null )
			{
				ues = m_SendButton.GetComponent<UIButtonEventSender>();
				// The handler is added on each Init call, so a second Init on the same row would
				// send twice per click.
				ues.OnTriggerEvent += giftEventHandler;
			}
		}

		// APPLE_VIEW layout: the button moves 40 units left, its background's x scale grows by 90,
		// and the caption and message are replaced with fixed English text.
		if (GameData.Instance.m_APP_MODE == GameData.APP_MODE.APPLE_VIEW)
		{
			//=====Review===================================
			m_SendButton.transform.localPosition = new Vector3(m_SendButton.transform.localPosition.x - 40f, m_SendButton.transform.localPosition.y, m_SendButton.transform.localPosition.z);
			
			ButtonBase = m_SendButton.transform.FindChild("Background").GetComponent<UISlicedSprite>();
			ButtonBase.transform.localScale = new Vector3(ButtonBase.transform.localScale.x + 90 , ButtonBase.transform.localScale.y, ButtonBase.transform.localScale.z);
			
			ButtonWord = m_SendButton.transform.FindChild("Label").GetComponent<UILabel>();
			ButtonWord.text = AppReviewShow;
			
			SetMessage("Send Free Spin To Your Frineds");
		}


		//----------------------------------------------
		m_StatusLabel.gameObject.SetActive(false);
		// Status, loading and dark overlay start hidden; SetHandling and SetStatusDone turn them
		// on later.
		m_LoadingObj.SetActive(false);
		m_DarkScreen.gameObject.SetActive(false);

		if (m_playerDecoUI != null)
		{
			m_playerDecoUI.SetPlayerDecorateInfo(friendData.m_iDecorateAmount, false);
		}
	}

	//---------------------------------------------------------------
	public bool IsHandling
	{
		get
		{
			return m_bIsHandling;
		}
	}
	//---------------------------------------------------------------

	public void SetResult(bool bIsSuccess)
	{
		// Only records the outcome; the visible change waits for Update.
		m_bIsDoAction = true;

		m_bIsHandling = false;
		m_bSuccess = bIsSuccess;
	}

	//---------------------------------------------------------------
	//and Set Other Things
	private void SetStatusDone()
	{
		// Final state: dark overlay on, button gone, and a localized "Sent" label sized to width
		// 171.
		m_DarkScreen.gameObject.SetActive(true);

		m_SendButton.gameObject.SetActive(false);
		m_StatusLabel.gameObject.SetActive(true);
		MultLang.SetLabel(m_StatusLabel, Txt.Sent);
		MultLang.SetWidgetSize(m_StatusLabel, MultLangSet._Lobby, MultLang.WidgetType.Label, 171);
	}

	public void SetHandling(bool bIsShow)
	{
		// The button is hidden whether the loading object is shown or hidden, so a row cannot be
		// sent twice.
		m_SendButton.gameObject.SetActive(false);

		m_bIsHandling = true;

		m_LoadingObj.SetActive(bIsShow);
	}
	//---------------------------------------------------------------
	
	void giftEventHandler(object sender, System.EventArgs e)
	{
		// Clicks are ignored until LobbyGiftUIMgr.bReActionFinish is true.
		if (LobbyGiftUIMgr.bReActionFinish == true)
		{
			MainGameAudioManager.Instance.PlayDoUISound(true);

			SetHandling(true);
			
			UIButtonEventSender.OnTriggerArgs ota = e as UIButtonEventSender.OnTriggerArgs;
			
			if( m_SendUI != null )
			{
				m_SendUI.SendGiftTo( m_sUserID, this );
			}

			Debug.Log("Send gift to user " + m_sUserID, Debug.PrintLevel.all);
		}
		
	}

	void Awake()
	{
		m_sUserID = string.Empty;
		m_SendUI = GiftSendUI.Instance;
	}

	void Update()
	{
		UpdatePic();

		if( m_bIsDoAction ) {

			m_bIsDoAction = false;

			// Order matters: the loading object is hidden first, then SetStatusDone shows the
			// finished look.
			SetHandling( false );

			SetStatusDone();
		}
	}

	void OnDestroy()
	{
		// The user picture's texture is destroyed with the row so it is not left behind in memory.
		if( null != m_UserPicture && null != m_UserPicture.mainTexture ) {

			GameObject.DestroyImmediate( m_UserPicture.mainTexture );
			m_UserPicture.mainTexture = null;
		}
	}

	//--------------------------------------
	void OpenFriendInfo()
	{
		// Forwards this row's friend ID to GiftSendUI; does nothing when no GiftSendUI exists.
		if(GiftSendUI.Instance != null)
		{
			GiftSendUI.Instance.OpenFriendInfo(m_sUserID);
		}
	}
	//===============================================
}
