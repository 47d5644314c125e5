/*
 * Runs the VIP window, which shows one of several panels: VIP status, coin purchase, ticket
 * purchase or SMS. The static st_State is read once in Start to pick the opening panel. The panel
 * methods then switch between panels by turning one on and the rest off. A loading circle is
 * turned on at start, and Update re-applies its stored flag every frame. ShowLoadingCircle reacts
 * only to changes, and it starts or cancels a NetworkForDisconnect timeout. Dismissal is refused
 * while BuyCoinUI or BuyTicketUI is mid-purchase; otherwise the window sets the lobby page to
 * return to, tweens out and destroys itself through the destroyMe callback.
 */
using UnityEngine;

public class VIPWindow : MonoBehaviour 
{ 
	public enum StatePanel
	{
		VIPStatus = 0,
		BuyCoin = 1,
		BuyTicket = 2,
		SMS = 3,
		BuyWeeklyPass = 4
	}
	/// <summary>
	/// Set before the window starts, because Start reads it only once; BuyWeeklyPass has no case in
	/// that switch, so it opens the VIP status panel.
	/// </summary>
	public static StatePanel st_State;

	/// <summary>
	/// Default number of seconds handed to NetworkForDisconnect.setLoading when the loading circle
	/// turns on.
	/// </summary>
	public const float con_fMaxWaitTime = 70;
	public GameObject m_LoadingCircle;
	public GameObject m_BuyingMsg;

	public GameObject m_MsgPanel;

	public GameObject m_VIPStatusPanel;
	public GameObject m_BuyCoinPanel;
	public GameObject m_BuyTicketPanel;

	public GameObject m_SMSPanel;

	public GameObject m_BuyCoinTAB;
	public GameObject m_BuyCoinTAB_SMS;
	public GameObject m_BuyTicketTAB;
	public GameObject m_BuyTicketTAB_SMS;
	
	/// <summary>
	/// This initializer reads GameManager.Instance once, when the component is constructed, not
	/// each time the field is used.
	/// </summary>
	private GameManager gameManager = GameManager.Instance;
	
	private bool m_bIsLoadingCircleShow;
	
	public const int con_iLV_toSee_SMS = 10;
	public const int con_iVIPType_toSee_SMS = 1;
	private bool m_bIsCanSMSPay = false;
	/// <summary>
	/// Has to be set before Start runs, because Start derives m_bIsCanSMSPay from it only once.
	/// </summary>
	private bool m_bIsCanSMSPayFromServer = false;
	public bool IsCanSMSPay{ get{ return m_bIsCanSMSPay; } set{ m_bIsCanSMSPay = value; } }
	public bool IsCanSMSPayFromServer{ get{ return m_bIsCanSMSPayFromServer; } set{ m_bIsCanSMSPayFromServer = value; } }
	private bool m_bIsCanThirdPartyPay = false;
	public bool IsCanThirdPartyPay{ get{ return m_bIsCanThirdPartyPay; } set{ m_bIsCanThirdPartyPay = value; } }
	public int getVIPType_toSee_SMS
	{
		get {
			return con_iVIPType_toSee_SMS;
		}
	}
	public int getLV_toSee_SMS
	{
		get{
			return con_iLV_toSee_SMS;
		}
	}
	/// <summary>
	/// True when either BuyCoinUI or BuyTicketUI reports a purchase in progress; if both do, an
	/// error is logged and the result is still true.
	/// </summary>
	public bool IsBuying
	{
		get{
			if (BuyCoinUI.Instance != null && BuyCoinUI.Instance.IsBuying && 
			    BuyTicketUI.Instance != null && BuyTicketUI.Instance.IsBuying)
				Debug.LogError("Both Buying == Impossible");

			if (BuyCoinUI.Instance != null && BuyCoinUI.Instance.IsBuying)
				return true;
			
			if (BuyTicketUI.Instance != null && BuyTicketUI.Instance.IsBuying)
				return true;
			
			return false;
		}
	}
	/// <summary>
	/// Cancels whichever purchase is running; a null UI instance is skipped.
	/// </summary>
	public void CancelBuying()
	{
		Debug.Log("VIPWindow CancelBuying", Debug.PrintLevel.all);
		
		if (BuyCoinUI.Instance != null && BuyCoinUI.Instance.IsBuying && 
		    BuyTicketUI.Instance != null && BuyTicketUI.Instance.IsBuying)
			Debug.LogError("Both Buying == Impossible");
		
		if (BuyCoinUI.Instance != null && BuyCoinUI.Instance.IsBuying)
		{
			BuyCoinUI.Instance.CancelBuying();
		}
		
		if (BuyTicketUI.Instance != null && BuyTicketUI.Instance.IsBuying)
		{
			BuyTicketUI.Instance.CancelBuying();
		}
	}

    public static VIPWindow Instance = null;
    private void OnDestroy()
    {
        Instance = null;
    }

	//top bar
	private TopBarControl m_TopBarCtrl;

	void Start () 
	{
		// SMS payment is switched on only when the player's IP country is "TW" and the server flag
		// is already set; in every other case it is forced off.
		if (PlayerData.Instance.m_sIPCountry == "TW" && m_bIsCanSMSPayFromServer)
		{
			m_bIsCanSMSPay = true;
		}
		else
		{
			m_bIsCanSMSPay = false;
		}
		
		Instance = this;
		// The circle stays on until ShowLoadingCircle(false) is called, because Update keeps
		// re-applying the stored flag.
		ShowLoadingCircle( true, con_fMaxWaitTime );
		
		switch (st_State)
		{
		case StatePanel.VIPStatus:		GoToVIPStatusPanel();	break;
		case StatePanel.BuyCoin:		GoToBuyCoinPanel();	break;
		case StatePanel.BuyTicket:		GoToBuyTicketPanel();	break;
		case StatePanel.SMS:		GoToSMSPanel();			break;

		default:		GoToVIPStatusPanel();				break;
		}
		
		if ( m_BuyingMsg != null )
			m_BuyingMsg.SetActive( false );

		GameObject temp = GameObject.FindGameObjectWithTag("TopBar");
		if(temp)m_TopBarCtrl = temp.GetComponent<TopBarControl>();


	}

	void Update () 
	{	
		// ShowLoadingCircle acts only when the flag differs from the circle's active state, so
		// this call restores the circle if its object was toggled from somewhere else.
		ShowLoadingCircle( m_bIsLoadingCircleShow, con_fMaxWaitTime );
	}
	
	/// <summary>
	/// Runs by name as the tween-out callback passed in ScaleOutAndDismiss, so renaming it stops
	/// dismissal from completing; it clears the front-UI flag and the static Instance before
	/// destroying the window.
	/// </summary>
	void destroyMe()
	{
        Debug.Log("destroyMe", Debug.PrintLevel.all);
		
		if ( LobbyHostAgent.Instance != null )
			LobbyHostAgent.Instance.SetIsSomethingShowInFront( false );


        // Point to null
        Instance = null;
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Returns early while a coin or ticket purchase is in progress, so the window cannot close
	/// during a purchase.
	/// </summary>
	public void ScaleOutAndDismiss()
	{
		if (BuyCoinUI.Instance != null && BuyCoinUI.Instance.IsBuying)
			return;
		
		if (BuyTicketUI.Instance != null && BuyTicketUI.Instance.IsBuying)
			return;

		gameManager.bOpenBuyCoin = false;
		Debug.Log ("ScaleOutAndDismiss", Debug.PrintLevel.all);

		// 紀錄LobbyPage
		if (gameManager.Status == GameManager.State.Lobby ||
		    gameManager.Status == GameManager.State.VIPLobby) 
		{
			// Chooses the lobby page to return to: the Lobby page from the Lobby or VIPLobby state,
			// otherwise the Default page.
			LobbyHost.st_LobbyPage = LobbyPage.Lobby;
		} 
		else 
		{
			LobbyHost.st_LobbyPage = LobbyPage.Default;
		} 
		Debug.Log("LobbyHost.st_LobbyPage: " + LobbyHost.st_LobbyPage, Debug.PrintLevel.all);

		if ( MainGameAudioManager.Instance != null )
			MainGameAudioManager.Instance.PlayCloseUISound();
		
		// The window is destroyed when the tween finishes and calls destroyMe, not here.
		SocialUIStarter.TweenScaleOutAndDismiss( gameObject, "destroyMe" );	
	}

	
	/// <summary>
	/// If any of the three core panels is unassigned, it logs and returns before the click sound or
	/// any panel change.
	/// </summary>
	public void GoToVIPStatusPanel()
	{
		if (m_VIPStatusPanel == null || m_BuyCoinPanel == null || m_BuyTicketPanel == null)
		{
			Debug.LogError ("VIPWindow GoToBuyCoinPanel m_VIPStatusPanel == null || m_BuyCoinPanel == null || m_BuyTicketPanel == null");
			return;
		}

		if ( MainGameAudioManager.Instance != null )
			MainGameAudioManager.Instance.PlayDoUISound(true);
		
		m_VIPStatusPanel.SetActive( true );
		m_BuyCoinPanel.SetActive( false );
		m_BuyTicketPanel.SetActive( false );

		if (m_SMSPanel != null)
			m_SMSPanel.SetActive( false );
	}
	
	public void GoToBuyCoinPanel()
	{
		if (m_VIPStatusPanel == null || m_BuyCoinPanel == null || m_BuyTicketPanel == null)
		{
			Debug.LogError ("VIPWindow GoToBuyCoinPanel m_VIPStatusPanel == null || m_BuyCoinPanel == null || m_BuyTicketPanel == null");
			return;
		}

		if ( MainGameAudioManager.Instance != null )
			MainGameAudioManager.Instance.PlayDoUISound(true);

		Debug.Log("m_bIsCanSMSPay: " + m_bIsCanSMSPay, Debug.PrintLevel.all);
		
		m_VIPStatusPanel.SetActive( false );
		m_BuyCoinPanel.SetActive( true );
		m_BuyTicketPanel.SetActive( false );
	
		if (m_SMSPanel != null)
			m_SMSPanel.SetActive( false );

		// Only one of the two tab objects is ever active: the _SMS variant when third-party or SMS
		// payment is allowed, and the plain one otherwise.
		if (m_BuyCoinTAB != null)
			m_BuyCoinTAB.SetActive (!(m_bIsCanThirdPartyPay || m_bIsCanSMSPay));
		if (m_BuyCoinTAB_SMS != null)
			m_BuyCoinTAB_SMS.SetActive (m_bIsCanThirdPartyPay || m_bIsCanSMSPay);
	}
	
	public void GoToBuyTicketPanel()
	{
		if (m_VIPStatusPanel == null || m_BuyCoinPanel == null || m_BuyTicketPanel == null)
		{
			Debug.LogError ("VIPWindow GoToBuyCoinPanel m_VIPStatusPanel == null || m_BuyCoinPanel == null || m_BuyTicketPanel == null");
			return;
		}

		if ( MainGameAudioManager.Instance != null )
			MainGameAudioManager.Instance.PlayDoUISound(true);
		
		Debug.Log("m_bIsCanSMSPay: " + m_bIsCanSMSPay, Debug.PrintLevel.all);
		
		m_VIPStatusPanel.SetActive( false );
		m_BuyCoinPanel.SetActive( false );
		m_BuyTicketPanel.SetActive( true );
	
		if (m_SMSPanel != null)
			m_SMSPanel.SetActive( false );

		if (m_BuyTicketTAB != null)
			m_BuyTicketTAB.SetActive (!(m_bIsCanThirdPartyPay || m_bIsCanSMSPay));
		if (m_BuyTicketTAB_SMS != null)
			m_BuyTicketTAB_SMS.SetActive (m_bIsCanThirdPartyPay || m_bIsCanSMSPay);
	}
	
	public void GoToSMSPanel()
	{
		// Unlike the other panel methods, this one also needs m_SMSPanel to be assigned.
		if (m_VIPStatusPanel == null || m_BuyCoinPanel == null || m_BuyTicketPanel == null || m_SMSPanel == null)
		{
			Debug.LogError ("VIPWindow GoToBuyCoinPanel m_VIPStatusPanel == null || m_BuyCoinPanel == null || m_BuyTicketPanel == null");
			return;
		}

		if ( MainGameAudioManager.Instance != null )
			MainGameAudioManager.Instance.PlayDoUISound(true);
		
		m_VIPStatusPanel.SetActive( false );
		m_BuyCoinPanel.SetActive( false );
		m_BuyTicketPanel.SetActive( false );

		if (m_SMSPanel != null)
			m_SMSPanel.SetActive( true );
	}

	public bool IsLoadingCircleShow()
	{
		return m_bIsLoadingCircleShow;
	}
	/// <summary>
	/// Stores the flag in every case, but does the rest only when the flag differs from the
	/// circle's active state: it toggles the circle and shows m_BuyingMsg only while loading during
	/// a purchase. It then starts a NetworkForDisconnect loading timeout of fWaitTime seconds, or
	/// cancels it.
	/// </summary>
	public void ShowLoadingCircle( bool bIsShow, float fWaitTime = con_fMaxWaitTime )
	{
		m_bIsLoadingCircleShow = bIsShow;

		// m_LoadingCircle is used with no null check, so it has to be assigned.
		if ( m_bIsLoadingCircleShow != m_LoadingCircle.gameObject.activeSelf )
		{
			Debug.Log("VIPWindow .ShowLoadingCircle: " + bIsShow, Debug.PrintLevel.all);

			m_LoadingCircle.SetActiveRecursively( bIsShow );

			if ( m_BuyingMsg != null)
				m_BuyingMsg.SetActive( bIsShow && IsBuying);
		
			if ( bIsShow )
				NetworkForDisconnect.setLoading( fWaitTime );
			else
				NetworkForDisconnect.cancelLoading();
		}
	}
}
