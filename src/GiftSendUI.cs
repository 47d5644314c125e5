/*
 * Lists friends who can still be sent a gift and sends gifts to one friend or to every idle row at
 * once. Start requests the friend list; Update waits until NetworkConnt stops fetching, then
 * UpdateAllData rebuilds up to 20 rows. Each send records its row in m_NowSendItemDic and calls
 * sendSendGift. ReceiveSendGiftEventFun, subscribed only while enabled, matches reply entries to
 * rows, calls SetResult, counts finished rows and raises m_bIsDoAction. Update then starts
 * DoReload once enough rows are done; after one second it fetches the list again if the Gift_Send
 * page is still open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class GiftSendUI : CommonGridListView<GiftSendListItem, FriendData>
{
	public GameObject m_GiftSendListItem;

	/// <summary>
	/// SendGiftTo stores SEND_EVENT in m_iDeelEvent and SendAll stores SEND_ALL_EVENT.
	/// </summary>
	public enum DEAL_EVENT
	{
		DEFAULT_EVENT = 0,
		SEND_EVENT,
		SEND_ALL_EVENT
	}

	/// <summary>
	/// Shown as the empty-list message at Start in APPLE_VIEW mode.
	/// </summary>
	private string m_HaveSentFreeSpin = "You Have Sent \nFree Spin To All Friends Today.";
	/// <summary>
	/// Maximum number of rows one UpdateAllData pass builds, and one of the two done-count
	/// thresholds that trigger a reload.
	/// </summary>
	private const int con_iShowInOneTime = 20;
	public const int con_iOnceShowItemNum = 100;

	//static
	private static GiftSendUI _instance = null;
	/// <summary>
	/// Found lazily in the scene; OnDestroy clears the cache only when it holds this object.
	/// </summary>
	public static GiftSendUI Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = GameObject.FindObjectOfType(typeof(GiftSendUI)) as GiftSendUI;				
			}
			return _instance;
		}
	}

	/// <summary>
	/// Taken from the network and player singletons when the component is created.
	/// </summary>
	private NetworkConnt m_pNetwork = NetworkConnt.Instance;
	private PlayerData userData = PlayerData.Instance;

	/// <summary>
	/// Counts appended rows; reset to 0 in Awake, Start and DoReload.
	/// </summary>
	private int m_SerialNum = 0;
	private LobbyGiftUIMgr giftUIMgr;
	private LobbyHost m_lobbyHost;

	/// <summary>
	/// Desired state of the lobby loading circle; Update copies it to LobbyHost while on the
	/// Gift_Send page.
	/// </summary>
	private bool m_bIsLoadingShow = false;

	/// <summary>
	/// Raised by the send-gift reply callback and consumed by the next Update.
	/// </summary>
	private bool m_bIsDoAction = false;
	public UIButton m_SendAllButton;

	//deal with callback
	private bool m_bIsUpdatedData = false;

	private string m_sDealID = string.Empty;
	private GiftSendListItem m_iDealItem = null;
	private DEAL_EVENT m_iDeelEvent = DEAL_EVENT.DEFAULT_EVENT;

	/// <summary>
	/// Index in m_FriendsList where the next UpdateAllData starts; getRefreshFriends resets it to
	/// 0.
	/// </summary>
	private int m_iRecordLoadNO;

	/// <summary>
	/// Reply entries matched to rows since the last reset; compared with con_iShowInOneTime and the
	/// row count in Update.
	/// </summary>
	private int m_iNumDoneItem;

	/// <summary>
	/// Maps a friend ID to the row awaiting a reply. A repeated send to the same ID replaces the
	/// earlier row. Start creates this map, so OnDestroy
	/// throws if Start never ran.
	/// </summary>
	private Dictionary<string, GiftSendListItem> m_NowSendItemDic = null;
	/// <summary>
	/// Rows appended during the current UpdateAllData pass; the loop stops at con_iShowInOneTime.
	/// </summary>
	private int m_iNowShowDataCnt = 0;

    public UIButton m_LinkButton;
	//----------------------------------------------
	void OnDestroy()
	{
		// Stops any pending DoReload and resets the player's friend load counter before the rows
		// are removed.
		StopAllCoroutines();
		m_NowSendItemDic.Clear();

		userData.m_iFriendCurrentLoadNum = 0;
		
		RemoveAllListItems();
		m_ManagedItemsList = null;

		if( _instance == this )
		{
			_instance = null;
		}
	}
	
	private void checkSendAllButton()
	{
		// Send All is enabled only when rows exist, then disabled again if every row is already
		// handling; an empty list stays disabled either way.
		if( m_ManagedItemsList.Count <= 0 )
		{
			BaseFunc.SetButtonEnble( m_SendAllButton, false, 0.15f );
		}
		else
		{
			BaseFunc.SetButtonEnble( m_SendAllButton, true, 0.15f );
		}

		if( IsAllHandling() )
		{
			BaseFunc.SetButtonEnble( m_SendAllButton, false, 0.15f );
		}

	}

	public void UpdateColor( GameObject tweenTarget, bool shouldBeEnabled )
	{
		Color grey = Color.grey;
		Color white = Color.white;
		Color color = (!shouldBeEnabled ? grey : white);
		TweenColor.Begin(tweenTarget, 0.15f, color); 
	}
	
	//----------------------------------------
	protected override GiftSendListItem InitData( GameObject newObj, FriendData data )
	{
		// Returns null when the prefab has no GiftSendListItem; otherwise the row is initialised
		// from the friend data.
		GiftSendListItem item = newObj.GetComponent< GiftSendListItem >();
		
		if( item != null )
		{
			item.Init( data );

			return item;
		}

		return null;
	}

	//----------------------------------------
	private GiftSendListItem createGiftSendToItem( FriendData data )
	{
		// Builds a row directly: it alternates the row sprite by m_SerialNum % 2 and names it with
		// three digits, so serial 7 becomes "SendGift_007".
		GameObject itemObj = (GameObject) Instantiate( m_GiftSendListItem, m_ItemPlace.transform.position, Quaternion.identity );

		GiftSendListItem item = itemObj.GetComponent<GiftSendListItem>();

		if( item )
		{
			item.m_LabSpriteChange.ChangeSprite( m_SerialNum % 2 );
			item.Init( data );


			itemObj.transform.parent = m_ItemPlace.transform;
			itemObj.transform.localScale = Vector3.one;

			itemObj.name = string.Format ("SendGift_{0:000}", m_SerialNum);

			m_SerialNum++;
		}
		else
		{
			Destroy( itemObj );
			return null;
		}

		return item;
	}

	private void AppendGiftSentTo( FriendData data )
	{
		// Friends who cannot receive a gift, or who have the NotInFB status, get no row.
		if( data.m_bSendGiftStatus == false )
		{
			return;
		}

		if( data.m_iStatus == FriendData.Status.NotInFB )
		{
			return;
		}

		// create card
		AppendListItem( data, m_SerialNum++ );

		// This count is how UpdateAllData knows when 20 rows have been added.
		m_iNowShowDataCnt++;
	}

	public void RemoveSendListItem( GiftSendListItem menuItem )
	{
		// After a removal, the Send All state and the empty-list message are recomputed.
		RemoveListItem( menuItem );

		checkSendAllButton();

		CheckNoItemMessage( MultLang.GetText( Txt.More_Friends_More_FREE_Coins ) );
		SortShowBg();
	}

	/// <summary>
	/// Returns true for an empty list, because no row is found idle.
	/// </summary>
	private bool IsAllHandling()
	{
		int i = 0;
		
		for( i = 0; i < m_ManagedItemsList.Count; i++ )
		{
			if( m_ManagedItemsList[i].IsHandling == false )
			{
				return false;
			}
		}

		return true;
	}

	public void SendGiftTo( string playerID, GiftSendListItem menuItem )
	{
		try
		{
			m_iDealItem = menuItem;
			m_sDealID = playerID;
			m_iDeelEvent = DEAL_EVENT.SEND_EVENT;


			List<string> friendIdList = new List<string>();
			friendIdList.Add( playerID );


			// Keyed by friend ID, so a repeat send to the same ID replaces the earlier row.
			m_NowSendItemDic[ playerID ] = menuItem;

			m_pNetwork.sendSendGift( friendIdList );

			// The clicked row has already called SetHandling(true), so if it was the last idle
			// row, Send All is disabled here.
			if( IsAllHandling() )
			{
				BaseFunc.SetButtonEnble( m_SendAllButton, false, 0.15f );
			}
		}
		catch( Exception e )
		{
			// Failures are logged and not rethrown; a send before Start has created
			// m_NowSendItemDic ends here.
			Debug.LogError("Error: " + e.StackTrace + ", " + e.Message );
		}
	}

	private void removeAllListItems()
	{
		// Always removes the first row; the loop ends only because RemoveSendListItem shrinks
		// m_ManagedItemsList.
		while( m_ManagedItemsList.Count > 0 )
		{
			RemoveSendListItem( m_ManagedItemsList[0] );
		}
	}

	public void SendAll()
	{
		try
		{
			int i = 0;
			//---------------------------------
			//Mainaudio
			if( MainGameAudioManager.Instance != null )
			{
				MainGameAudioManager.Instance.PlayDoUISound( true );
			}
			//---------------------------------

			m_iDeelEvent = DEAL_EVENT.SEND_ALL_EVENT;
			
			List<string> friendIdList = new List<string>();
			
			for( i = 0; i < m_ManagedItemsList.Count; i++ )
			{
				// A row is included only if it is idle and the player's stored friend data still
				// allows a gift; each included row enters the loading state at once.
				if( m_ManagedItemsList[i].IsHandling == false && userData.getFriendData( m_ManagedItemsList[i].UserID ).m_bSendGiftStatus == true )
				{
					m_ManagedItemsList[i].SetHandling(true);
					
					friendIdList.Add( m_ManagedItemsList[i].UserID );

					m_NowSendItemDic[ m_ManagedItemsList[i].UserID ] = m_ManagedItemsList[i];
				}
			}
			
			// When no row qualifies, no request is sent and Send All keeps its state.
			if( friendIdList.Count > 0 )
			{
				m_pNetwork.sendSendGift( friendIdList );
				
				BaseFunc.SetButtonEnble( m_SendAllButton, false, 0.15f );
			}
			
		}
		catch( Exception e )
		{
			Debug.LogError("Error: " + e.StackTrace + ", " + e.Message);
		}	
	}
	
	//------------------------------------------------------
	//Call Back
	private void ReceiveSendGiftEventFun( object sender, EventArgs e )
	{	
		Debug.Log("GiftCollectUI ReceiveSendGiftEventFun", Debug.PrintLevel.all);

		int i = 0;

		// The reply handler runs on NetworkConnt's ReceiveSendGiftEvent and only records results;
		// Update does the follow-up work.
		NetworkConnt.ReceiveFriendGiftArgs receiveSendGiftArgs = e as NetworkConnt.ReceiveFriendGiftArgs;

		// Code 0 means the entries are applied; any other code still raises m_bIsDoAction, but no
		// row receives SetResult, so those rows keep their loading state.
		if( receiveSendGiftArgs.m_iCode == 0 )
		{
			for( i = 0; i < receiveSendGiftArgs.m_FriendGiftList.Count; i++ )
			{
				// For each reply entry, every stored key is checked; keys equal the rows' UserIDs,
				// so each entry matches at most one row. For example, a reply with 3 entries for
				// sent IDs adds 3 to m_iNumDoneItem.
				ArrayList keyL = new ArrayList(m_NowSendItemDic.Keys);

				foreach( string key in keyL )
				{
					Debug.Log("key: " + key, Debug.PrintLevel.all);

					if( true == m_NowSendItemDic.ContainsKey( key ) && m_NowSendItemDic[key].UserID == receiveSendGiftArgs.m_FriendGiftList[i].m_sFrinedID )
					{
						m_NowSendItemDic[key].SetResult( receiveSendGiftArgs.m_FriendGiftList[i].m_bSuccess );

						m_iNumDoneItem++;
					}
				}
			}
			
			m_bIsDoAction = true;
		}
		else
		{
			m_bIsDoAction = true;
		}
		
		Debug.Log("GiftCollectUI ReceiveSendGiftEventFun - end", Debug.PrintLevel.all);
	}
	//------------------------------------------------------

	private void getNextFriends()
	{
		m_bIsLoadingShow = true;
		// Shows the lobby loading circle while the friend request runs.
		m_lobbyHost.ShowLoadingCircle( m_bIsLoadingShow , 70);
		
		m_pNetwork.sendGetFriends( 2 );

		// Clearing this makes Update rebuild the rows once NetworkConnt reports that friend
		// fetching has ended.
		m_bIsUpdatedData = false;
	}

	private void getRefreshFriends()
	{
		// Restarts both the local index and the player's load counter so the next build begins at
		// the first friend.
		m_iRecordLoadNO = 0;

		userData.m_iFriendCurrentLoadNum = 0;

		getNextFriends();
	}
	
	//---------------------------------------
	
	//-------------------------------------------------------------------
	void Awake()
	{
		m_SerialNum = 0;

		// Created in Awake so list operations work before Start runs.
		m_ManagedItemsList = new List<GiftSendListItem>();

		giftUIMgr = GameObject.FindObjectOfType(typeof(LobbyGiftUIMgr)) as LobbyGiftUIMgr;
	}

	IEnumerator DoReload(float fSec)
	{
		Debug.Log("GiftSendUI DoReload - begin " + fSec, Debug.PrintLevel.all);

		yield return new WaitForSeconds( fSec );

		Debug.Log("LobbyHost.st_LobbyPage: " + LobbyHost.st_LobbyPage, Debug.PrintLevel.all);
	
		// The reload happens only if the player is still on the Gift_Send page after the wait;
		// otherwise the current rows remain.
		if( LobbyHost.st_LobbyPage == LobbyPage.Gift_Send )
		{
			m_SerialNum = 0;
			
			m_iNumDoneItem = 0;
			
			m_iNowShowDataCnt = 0;
			
			getRefreshFriends();
			
			m_bIsUpdatedData = false;

			Debug.Log("GiftSendUI DoReload - Do " + fSec, Debug.PrintLevel.all);
		}
		
		Debug.Log("GiftSendUI DoReload - end " + fSec, Debug.PrintLevel.all);
	}
	
	// Use this for initialization
	void Start () 
	{
		SetShowItemNum( con_iOnceShowItemNum );

		m_SerialNum = 0;
		
		m_iNumDoneItem = 0;
		
		m_iNowShowDataCnt = 0;
		
		// Must exist before any send, because SendGiftTo and SendAll store rows in it.
		m_NowSendItemDic = new Dictionary<string, GiftSendListItem>();
		
		SetMaskPanel();
		
		// getRefreshFriends calls ShowLoadingCircle on m_lobbyHost, so it is looked up first; a
		// missing host is only logged.
		m_lobbyHost = GameObject.FindObjectOfType(typeof(LobbyHost)) as LobbyHost;
		if( m_lobbyHost == null )
		{
			Debug.Log("Error: m_lobbyHost == null", Debug.PrintLevel.all );
		}
		
		getRefreshFriends();

		SetEmptyItemShow( false );
		
		SetLinkButton( false );

		if (GameData.Instance.m_APP_MODE == GameData.APP_MODE.APPLE_VIEW)
		{
			CheckNoItemMessage( m_HaveSentFreeSpin );
		}
		else
		{
			CheckNoItemMessage( MultLang.GetText( Txt.More_Friends_More_FREE_Coins ) );
		}

	}
	
	// Update is called once per frame
	void Update () 
	{
		//got Data
		if( !m_bIsUpdatedData && !NetworkConnt.Instance.getIsGetingFriends() )
		{
			// Runs once per load, on the first frame where the rows have not been rebuilt and
			// NetworkConnt is not fetching friends.
			Debug.Log("m_bIsUpdatedData: " + m_bIsUpdatedData + ", NetworkConnt.Instance.getIsGetingFriends(): " + NetworkConnt.Instance.getIsGetingFriends(), Debug.PrintLevel.all);

			UpdateAllData();

			m_bIsUpdatedData = true;
			m_bIsLoadingShow = false;

			checkSendAllButton();
		}

		//callback
		if( m_bIsDoAction )
		{
			m_bIsDoAction = false;
			
			Debug.Log("m_iNumDoneItem: " + m_iNumDoneItem, Debug.PrintLevel.all);
			Debug.Log("con_iShowInOneTime: " + con_iShowInOneTime, Debug.PrintLevel.all);
			Debug.Log("m_ManagedItemsList.Count: " + m_ManagedItemsList.Count, Debug.PrintLevel.all);
			
			// Reloads when the done count reaches 20 or covers every row; for example, with 5
			// rows, 5 matched replies trigger it, and with 30 rows, 20 do.
			if( m_iNumDoneItem >= con_iShowInOneTime || m_iNumDoneItem >= m_ManagedItemsList.Count )
			{
				Debug.Log("m_ManagedItemsList.Count: " + m_ManagedItemsList.Count, Debug.PrintLevel.all);
				Debug.Log("m_iNumDoneItem: " + m_iNumDoneItem, Debug.PrintLevel.all);

				StartCoroutine(DoReload(1.0f));
			}
		}
		
		if( LobbyHost.st_LobbyPage == LobbyPage.Gift_Send )
		{
			// Updates the lobby circle only when its state differs from m_bIsLoadingShow, and only
			// on this page.
			if( m_bIsLoadingShow != m_lobbyHost.getIsLoadingCircleShow() )
			{
				m_lobbyHost.ShowLoadingCircle( m_bIsLoadingShow, 70 );
			}
		}
	}

	public void UpdateAllData()
	{
		bool bIsHasSendStatus = false;
		
		m_iNowShowDataCnt = 0;
		
		//clear the last time's items
		RemoveAllListItems();
		
		// Scans from m_iRecordLoadNO and stops once 20 sendable rows are added; for example, with
		// 50 friends the pass may stop early, yet m_iRecordLoadNO then becomes 50.
		for( int i = m_iRecordLoadNO; i < userData.m_FriendsList.Count; i++ )
		{	
			Debug.Log("userData.m_FriendsList[i].m_sID: " + userData.m_FriendsList[i].m_sID, Debug.PrintLevel.all);
			
			AppendGiftSentTo( userData.m_FriendsList[i] );

			// True once any scanned friend lacks the NotInFB status, even if no row was created
			// for that friend.
			if( !bIsHasSendStatus && userData.m_FriendsList[i].m_iStatus != FriendData.Status.NotInFB )
			{
				bIsHasSendStatus = true;
			}
			
			if( m_iNowShowDataCnt >= con_iShowInOneTime )
			{
				break;
			}
		}

		if( m_SerialNum <= 0 && !bIsHasSendStatus )
		{
			CheckNoItemMessage( MultLang.GetText ( Txt.More_Friends_More_FREE_Coins ) );
		}

		CheckNoItemMessage( MultLang.GetText ( Txt.More_Friends_More_FREE_Coins ) );

		m_iRecordLoadNO = userData.m_FriendsList.Count;
		
		// Scrolls the list back to the top after a rebuild.
		if( m_DragPanel != null )
		{
			m_DragPanel.ResetPosition();
		}
	}
	
	//----------------------------------------
	
	private void SetMaskPanel()
	{
		if( m_MaskPanel == null )
		{
			Debug.LogError( "Mask Panel is Null" );
		}
		
		if( m_ClipArea != null )
		{
			// On pad-scaled screens the clip area is given a fixed height of 520 and a y position
			// of -95.
			if( BaseFunc.IsPadScale )
			{
				m_ClipArea.localScale = new Vector3( m_ClipArea.localScale.x, 520, m_ClipArea.localScale.z );
				m_ClipArea.localPosition = new Vector3( m_ClipArea.localPosition.x, -95, m_ClipArea.localPosition.z );
			}
			
			// The clip range is x, y, width and height, taken from the clip area's position and
			// scale.
			m_MaskPanel.clipRange = new Vector4( m_ClipArea.localPosition.x, m_ClipArea.localPosition.y, m_ClipArea.localScale.x, m_ClipArea.localScale.y );
		}
	}

	private void test()
	{
		FriendData friendData1, friendData2, friendData3, friendData4;
		
		FriendData test = new FriendData();
		
		test.m_sID = "TESTUSR0";
		test.m_sName = "Test User";
		test.m_iLevel = 128;
		test.m_bSendGiftStatus = false;
		test.m_Money = 1048576.125;
		test.m_Rank = 2;
		test.m_iStatus = FriendData.Status.AlreadyConfirm;
		friendData1 = test;

		AppendGiftSentTo( friendData1 );
		
		friendData1.m_sID = "WOODYPIX";
		friendData1.m_sName = "Woody Pix";
		
		friendData1.m_bSendGiftStatus = true;

		AppendGiftSentTo( friendData1 );
		
		test = new FriendData();
		test.m_sID = "BENZOWNR";
		test.m_sName =  "Benz Owner";
		test.m_iLevel = 182;
		test.m_bSendGiftStatus = false;
		test.m_Money = 987654321.98;
		test.m_Rank = 1;
		test.m_iStatus = FriendData.Status.NotYetConfirm;
		friendData2 = test;

		AppendGiftSentTo( friendData2 );
		
		friendData2.m_sID = "PLEASURE";
		friendData2.m_sName = "Pleasure Maker";
		AppendGiftSentTo( friendData2 );
		
		test = new FriendData();
		test.m_sID = "POORGUY2";
		test.m_sName = "Poor Guy";
		test.m_iLevel = 17;
		test.m_bSendGiftStatus = false;
		test.m_Money = 192;
		test.m_Rank = 99;
		test.m_iStatus = FriendData.Status.NotYetAccept;
		friendData3 = test;
		
		AppendGiftSentTo( friendData3 );
		
		friendData3.m_sID = "MKSYKMGK";
		friendData3.m_sName = "Miki Sayaka";
		AppendGiftSentTo( friendData3 );
		
		test = new FriendData();
		test.m_sID = "ZETAMANA12";
		test.m_sName = "Zeta Man No.12";
		test.m_iLevel = 15;
		test.m_bSendGiftStatus = false;
		test.m_Money = 168;
		test.m_Rank = 99;
		test.m_iStatus = FriendData.Status.NotYetAccept;
		friendData4 = test;
		
		AppendGiftSentTo( friendData4 );
		
		friendData4.m_sID = "HOMUFTW21";
		friendData4.m_sName = "JASDF HomuCobra";
		AppendGiftSentTo( friendData4 );

		m_ItemPlace.Reposition();
	}
	
	public void CheckNoItemMessage( string sShowWords )
	{
		if( m_NoItemMessage != null )
		{
			// An empty list shows the message, the empty view and the invite link button;
			// otherwise all three are hidden.
			if( isListEmpty() )
			{
				MultLang.SetLabel( m_NoItemMessage, sShowWords );
				m_NoItemMessage.gameObject.SetActiveRecursively( true );

				SetEmptyItemShow( true );
				SetLinkButton( true );
			}
			else
			{
				m_NoItemMessage.gameObject.SetActiveRecursively( false );

				SetEmptyItemShow( false );
				SetLinkButton( false );
			}
		}
	}

	private void SetLinkButton( bool bEnable )
	{
		if( m_LinkButton != null )
		{
			m_LinkButton.gameObject.SetActive( bEnable );
			if( bEnable )
			{
				UILabel linkLabel = m_LinkButton.GetComponentInChildren< UILabel >();
				if( linkLabel != null )
				{
					MultLang.SetLabel(linkLabel, Txt.INVITE);
				}
				else
				{
					Debug.LogError("LinkLabel == null");
				}

				// The link button sends "LinkToInviteFriend" to the LobbyGiftUIMgr object found in
				// Awake.
				UIButtonMessage comMsg = m_LinkButton.GetComponent< UIButtonMessage >();
				if( comMsg != null )
				{
					comMsg.functionName = "LinkToInviteFriend";
					comMsg.target = giftUIMgr.gameObject;
				}
				else
				{
					Debug.LogError("comMsg == null");
				}
			}
		}
	}

	private void OnEnable()
	{
		// Subscribed only while enabled, so replies that arrive while disabled are not applied to
		// rows.
		NetworkConnt.Instance.ReceiveSendGiftEvent += this.ReceiveSendGiftEventFun;
	}
	
	private void OnDisable()
	{
		NetworkConnt.Instance.ReceiveSendGiftEvent -= this.ReceiveSendGiftEventFun;
	}

    public void OpenFriendInfo(string strAutoID)
	{
		// Ignored while a send reply is waiting for Update or while the friend list is loading.
		if(m_bIsDoAction || m_bIsLoadingShow)
		{
			return;
		}

		if(!string.IsNullOrEmpty(strAutoID))
		{
			// The info panel is created under the lobby's top message panel and given the friend's
			// ID.
			GameObject playerinfo = SystemMessageControl.ShowPlayerInfoUI(m_lobbyHost.UniformTopMsgPanel.gameObject);
			if(playerinfo != null)
			{
				SocialPlayerInfoUI infoUI = playerinfo.GetComponent<SocialPlayerInfoUI>();
				infoUI.SetPlayerAutoID(strAutoID);
			}
		}
	}
}
