/*
 * Collects and sends the game's analytics through one shared LogCtrl singleton. For session
 * tracking it keeps a JSON record in local storage: Init picks up a finished record from the
 * previous run, SetActive sends that record's length and starts a new one, and SaveEndData stamps
 * the end so the next run can report it. Player click events and error codes are queued as
 * dictionaries and sent in batches by the Poling methods. The server can change each batch size
 * and send interval through the reply callbacks, and command durations are summed and sent the
 * same way. Purchase failures and asset downloads are sent at once, and partner events go to the
 * Facebook SDK when it is initialized and to DeviceInformation.
 */
using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;

public class LogCtrl
{
	/// <summary>
	/// The static initializer builds this instance, so the fields below read NetworkConnt.Instance
	/// and PlayerData.Instance the first time LogCtrl is touched. m_ArkClient keeps the client
	/// reference that was returned at that moment.
	/// </summary>
	private static LogCtrl m_instance = new LogCtrl ();
	public static LogCtrl Instance
	{
		get
		{
			return m_instance;
		}
	}

	//enum--------------------
	public enum RESOURCE_EVENT
	{
		START_DOWNLOAD,
		COMPELETE_DOWNLOAD,
		START_UNZIP,
		COMPELETE_UNZIP
	}

	/// <summary>
	/// LogPlayerGameEvent adds ordinals 0 to 3 to a per-machine start id, so the order of these
	/// members decides which EVENT_ID each action maps to.
	/// </summary>
	public enum GAME_EVENT
	{
		TAP,
		DOWNLOAD,
		OPEN_BET_PANEL,
		ENTER
	}

	/// <summary>
	/// The first six members index FBAppEventName by ordinal (AchievedLevel 0 through
	/// PurchasedCancel 5), so they must stay first and in the same order as that array. The full
	/// enum value is also passed to DeviceInformation.SendEventWithParams.
	/// </summary>
	public enum PARTNER_EVENT_ID
	{
		AchievedLevel	,
		ActivatedApp	,
		CompletedRegistration,
		InitiatedCheckout	,
		Purchased			,
		PurchasedCancel		,
		Description,
		EnterLobby	,		//	進入Lobby
		ServerConfigDownloadComplete	, // Server config 讀取完成
		AssetConfigDownloadComplete	,	// Asset config 讀取完成
		StatusConfigDownloadComplete	,// Status config 讀取完成
		ArgsConfigDownloadComplete	,	// Args config 讀取完成
		ResourceDownloadComplete	,	// 每Asset下載花多久
		EnterGame	,	// 進入標準遊戲
		AppLaunchToPurchased,	// 開啟APP至購買花費時間
		enter_rich_lobby, //進入 richman 的 lobby
		display_error_log, // 顯示 error log
		connect_fail_site, // 連線失敗site	
	}

	/// <summary>
	/// Sent as an integer in click_event_id. ACTIVATED_APP is 1 and each later member counts up by
	/// one, so inserting or reordering members renumbers every event after that point.
	/// </summary>
	public enum EVENT_ID
	{
		//Login Stages
		ACTIVATED_APP = 1,					//啟動APP
		CHOOSE_FB_LOGIN,					//選擇FB登入
		CHOOSE_GUEST_LOGIN,					//選擇訪客登入
		FACEBOOK_LOGIN_FINISH,				//Facebook OPEN
		GUEST_LOGIN_FINISH,					//Guest Open
		CONFIG_DOWNLOADED,					//下載Config Finish
		LOBBY_CONTENT_INIT,					//顯示LobbyUI Loading
		LOBBY_CONTENT_SHOW,					//顯示Lobby UI完成		
	
		//Bind Facebook Reward
		COLLECT_BIND_FB_REWARD,				//綁定FB取得獎勵
		GET_BIND_FB_REWARD,					//確認領取獎勵(刪除資料)

		//Guest Login Reward
		COLLECT_GUEST_REWARD,				//檢查是否符合獎勵條件
		GET_GUEST_REWARD,					//確認領取獎勵(記錄領取時間)

		//Bonus Stages
		CLICK_NORMAL_BONUS,					//點選Normal Bonus
		GET_NORMAL_BONUS,					//領取Normal Bonus
		CLICK_SPECIAL_BONUS,				//點選Special Bonus
		SHOW_SUPER_BONUS,					//顯示Super Bonus
		START_SPECIAL_BONUS,				//開始下載Special圖片
		COLLECT_SPECIAL_BONUS,				//和Server交換Bonus
		GET_SPECIAL_BONUS,					//獲得Special Bonus

		//Slot Stages
		ENTER_SLOT_LOADING_SCENE,			//進入Slot Loading Scene
		SHOW_NOTWIFI_DOWNLOAD_SLOT,			//顯示網路下載確認視窗
		CONFIRM_NOTWIFI_DOWNLOAD_SLOT,		//確認網路下載
		CLICK_SLOT_ICON,					//下載Slot之前顯示的UI
		DOWNLOAD_SLOT_START,				//開始Slot檔案下載
		DOWNLOAD_SLOT_FINISH,				//結束Slot檔案下載
		ENTER_SLOT,							//進入Slot
		START_SPIN,							//開始Spin
		FINISH_SPIN,						//結束Spin
		CHANGE_BET_UPPER,					//暫時未使用
		CHANGE_BET_LOWER,					//暫時未使用
		CLICK_INFO_PAGE,					//點擊Slot上圖示
		CLICK_JACKPOT_BTN,					//點擊圖示
		SHOW_POPUP_WINDOW,					//顯示提示視窗
		CHOOSE_POPUP_NOTSHOWTODAY,			//提示視窗今日不再出現
		SHOW_RANK_TOTALWIN_REWARD,			//顯示Rank Total Win Rewards
		SHOW_RANK_SINGLEWIN_REWARD,			//顯示Rank Single Win Rewards
		CLICK_BACKTOLOBBY_BTN,				//點擊Back to Lobby按鈕
		ENTER_LOBBY_LOADING_SCENE,			//進入Lobby Loading Scene

		//TicketGame Stages
		CLICK_TICKETGAME_BTN,				//點擊TicketGame按鈕
		ENTER_TICKETLOBBY_LOADING_SCENE,	//進入TicketGame LoadingScene
		SHOW_TICKETLOBBY,					//顯示Ticket LobbyUI
		CLICK_TICKETGAME_ICON,				//點擊TicketGmae Icon
		DOWNLOAD_TICKETGAME_START,			//開始TicketGame下載
		DOWNLOAD_TICKETGAME_FINISH,			//結束TicketGame下載
		ENTER_TICKETGAME,					//進入TicketGame
		CLICK_TICKETGAME_COLLECT,			//Collect
		CLICK_TICKETGAME_DOUBLEUP,			//Sangut
		DOUBLEUP_CHOOSE,					//顯示十三隻松鼠

		//Shop Stages
		CLICK_BUYCOIN_BTN,					//點擊BuyCoin按鈕
		SELECT_AND_BUY_THE_ITEM,			//點選和購買商品
		CLICK_BUYGEM_BTN,					//點擊BuyGem按鈕
		CANCLE_BILLING_UI,					//關閉Billing Google購買畫面
		BUY_FAILD,							//Payment Failed
		BUY_SUCCESS,						//Payment Success
		CLICK_SMS_PAYMENT,					//點擊SMS支付
		SHOW_SMS_PAYMENY_UI,				//Show SMS支付畫面
		CLOSE_SMS_PAYMENT_UI,				//關閉SMS支付畫面
		CLICK_SPECIALDEAL_BTN,				//點擊SpecialDeal按鈕
		SHOW_SPECIALDEAL_UI,				//顯示SpecialDeal UI
		CLICK_SPECIALDEAL_BUY_BTN,			//點擊SpecialDeal購買
		SHOW_TACO_UI,						//顯示Slot UI After Payment

        //VIP Stages
        LOBBY_CLICK_VIPINFO_BTN,            //點擊Lobby中的VIP按鈕
		LOBBY_SHOW_VIPINFO_UI,				//顯示Lobby中的UI

		//Setting Stages
		LOBBY_CLICK_PROFILE_BTN,			//點Lobby中的Profile按鈕
		LOBBY_SHOW_PROFILE_UI,				//顯示Lobby中的UI
		CLICK_PROFILE_EDIT_BTN,				//點擊Profile修改按鈕
		CLICK_PROFILE_FLAG_BTN,				//點擊圖示修改
		CLICK_PROFILE_RENAME_BTN,			//點擊修改Name按鈕
		CLICK_PROFILE_CONFIRM_BTN,			//點擊修改Profile確認按鈕

		LOBBY_CLICK_SOCIAL_BTN,				//點Lobby中的Social按鈕
		LOBBY_SHOW_SOCIAL_UI,				//顯示Social UI
		SOCIAL_SWITCH_SHARE,				//點擊Social Page Post按鈕
		SOCIAL_SHOW_SHARE_UI,				//顯示Social的Share頁面
		SOCIAL_COLLECT_REWARD,				//點擊Post

		SOCIAL_SWITCH_FRIENDLIST,			//點擊Social Page的FriendList按鈕
		SOCIAL_SHOW_FRIENDLIST_UI,			//顯示FriendList的UI

		FRIEND_HOLD_FRIEND_BTN,				//按住好友按鈕
		FRIEND_SHOW_DELETE_FRIEND_BTN,		//顯示刪除好友的按鈕
		FRIEND_CLICK_DELETE_FRIEND_BTN,		//點擊刪除好友(刪除好友)
		FRIEND_CANCLE_DELETE_FRIEND,		//取消刪除好友

		FRIEND_ENTER_INVITE_CODE,			//輸入好友邀請碼
		FRIEND_CLICK_INVITE_BTN,			//點擊確認輸入好友邀請碼(新增好友)
		FRIEND_SHOW_ERROR_INVITE_CODE,		//顯示輸入邀請碼錯誤
		FRIEND_SHOW_MAX_FRIEND_PLAYER,		//顯示輸入的好友已是最大好友數
		FRIEND_SHOW_MAX_FRIEND_SELF,		//顯示自己已到最大好友數

		SOCIAL_SWITCH_FBINVITE,				//點擊Social Page的FB Invite按鈕
		SOCIAL_SHOW_FBINVITE_UI,			//顯示Social FB Invite的UI

		FBINVITE_CLICK_SELECTALL_BTN,		//點擊SelectAll按鈕
		FBINVITE_CLICK_INVITE_BTN,			//點擊Invite按鈕
		FBINVITE_CHOOSE_FRIEND,				//選擇好友

		FBINBITE_COLLECT_REWARD_1,			//取得邀請好友獎勵1
		FBINBITE_COLLECT_REWARD_2,			//取得邀請好友獎勵2
		FBINBITE_COLLECT_REWARD_3,			//取得邀請好友獎勵3

		LOBBY_CLICK_RANK_BTN,				//點Lobby中的Rank按鈕
		LOBBY_SHOW_RANK_UI,					//顯示Lobby中的Rank UI
		RANK_CLICK_TOTALWIN_BTN,			//點擊Total Win Rank按鈕
		RANK_CLICK_SINGLEWIN_BTN,			//點擊Single Win按鈕
		RANK_CLICK_EXP_BTN,					//點擊Exp Rank按鈕
		RANK_SWITCH_TODAY,					//切換至今天結果
		RANK_SWITCH_YESTERDAY,				//切換至昨天的結果
		RANK_SWITCH_TOTAL,					//切換至總結果
		RANK_SHOW_TODAY_UI,					//Today UI
		RANK_SHOW_YESTERDAY_UI,				//Yesterday UI
		RANK_SHOW_TOTAL_UI,					//Total UI
		RANK_CLICK_PLAYER_INFO,				//點擊其他玩家的排名資料
		RANK_SHOW_PLAYER_INFO,				//顯示其他玩家資訊
		RANK_CLICK_INVITE_BTN,				//點擊邀請好友
		RANK_WAIT_INVITE_CONFIRM,			//等待確認回應
		RANK_CLICK_MESSAGE_BTN,				//點擊需要花Coins的好友訊息
		RANK_SHOW_MESSAGE_UI,				//顯示需要花Coins的好友訊息
		MESSAGE_CLICK_CONFIRM,				//點擊確認
		LOBBY_CLICK_SETTING_BTN,			//點Lobby中的Setting按鈕
		LOBBY_SHOW_SETTING_LIST,			//顯示Setting選項
		SETTING_CLICK_SETTING_BTN,			//點擊Setting按鈕
		SETTING_CLICK_FEEDBACK_BTN,			//點擊Leave Message按鈕
		SETTING_CLICK_RATE_BTN,				//點擊Rate按鈕
		SETTING_CLICK_FB_BTN,				//點擊Facebook按鈕
		SETTING_SHOW_SETTING_UI,			//顯示Setting UI
		SETTING_CLICK_NOTIFICATION_BTN,		//點擊Notification設定
		SETTING_CLICK_SOUND_BTN,			//點擊SoundP
		SETTING_SWITCH_LANGUAGE_BTN,		//切換語言設定
		LOBBY_CLICK_JACKPOT_BTN,			//點擊Lobby Jackpot按鈕
		LOBBY_SHOW_JACKPOT_WINNER_LIST,		//點擊顯示Lobby Jackpot名單

		PLAYER_LEVEL_UP,					//玩家升等
		LOBBY_SHOW_EXIT_APP_MSG,			//按下後退鍵顯示Log Out 訊息
		LOBBY_CONFIRM_EXIT_APP_MSG,			//點選Log Out 代表結束遊戲
		LOBBY_CANCEL_EXIT_APP_MSG,			//點選取消

		ENTER_TABLE_GAME_LOBBY,				// 進入王者遊戲 Lobby
		ENTER_TABLE_GAME,					// 進入王者遊戲
		LOADING_PAGE_TIMEOUT,				// loading page timeout (for PTS only)
		ERRORCODE,							// JSON Error (for PTS only)

		// Login 
		KEYCHAIN_ERROR,						//Keychain Error (for Ark Id)
		CLOUD_SITE,							//Id Site(Server) Error

		// Update
		PATCH_TIMEOUT,						// Patch Game 計時

		// WeeklyPass
		SAW_WEEKLYPASS,						// 首次進入看到 會出現什麼，並不押確定鍵
		BUY_WEEKLYPASS,						// 購買成為 WeeklyPass

		CLICK_FISHHUNTER,					// 點擊釣魚機遊戲
		ENTER_FISHHUNTER,					// 進入釣魚機遊戲
	}

	//property-------------------
	public bool IsSendSessionActiveLog { get { return m_bIsSendSessionActiveLog; } }
	#region filed data ---
	/// <summary>
	/// Player data is read each time a log is built, so the level, VIP type, channel, token and IP
	/// location in a record are the values at the moment of logging.
	/// </summary>
	private NetworkConnt m_net =  NetworkConnt.Instance;
	private PlayerData m_user = PlayerData.Instance;
	private Ark.ArkClient m_ArkClient = NetworkConnt.Instance.ArkClient;
	/// <summary>
	/// Every session and event time in this class is read from this stamper, which SetActive resets
	/// with the time stamp it is given.
	/// </summary>
	private TimeStamper m_TimeStamper = new TimeStamper();

	/// <summary>
	/// Set true by SaveStartData once a new session record is built and never cleared in this
	/// class, so IsSendSessionActiveLog reports whether a session start has been recorded since
	/// launch.
	/// </summary>
	private bool m_bIsSendSessionActiveLog = false;

	/// <summary>
	/// Holds the previous run's finished session JSON between Init (or a forced SetActive) and the
	/// send in SetActive. An empty value means nothing is waiting.
	/// </summary>
	private string m_sLastSessionData = string.Empty;
	#endregion

	#region CmdDuration filed data ---
	/// <summary>
	/// Per-command durations added by AddCmdDuration and emptied by CmdDurationData each time a
	/// batch is built.
	/// </summary>
	private List<float> m_fCmdDurationList = new List<float>();
	/// <summary>
	/// Callers read m_fDurationGapTime as the interval. CmdDurationCallback stores the server's
	/// value in m_fServerDurationGapTime, and it only takes effect when SetDurationGapTime copies
	/// it across.
	/// </summary>
	private float m_fDurationGapTime = 10.0f;
	private float m_fServerDurationGapTime = 10.0f;
	#endregion 

	#region Event filed data ---
	/// <summary>
	/// Same pairing as the duration gap: the active event interval and batch size start at 10 and
	/// 5, and EventCallback overwrites the server interval and the batch size from the reply.
	/// </summary>
	private float m_fEventGapTime = 10.0f;
	private float m_fServerEventGapTime = 10.0f;
	private int m_iOneTimeSendAmount = 5;
	/// <summary>
	/// Created on the first LogPlayerEvent and null until then; PolingSendPlayerEventLog checks for
	/// null before sending.
	/// </summary>
	private Queue<Dictionary<string, object>> m_EventLogQueue;
    #endregion

    #region FB Installs filed data ---
    /// <summary>
    /// Key names for Facebook app event parameters; SendEventToPartner uses AutoID, Model, Level,
    /// RegistrationMethod and Currency.
    /// </summary>
    public class FBAppEventParameterName
	{	/// <summary>
		/// Parameter 'fb_payment_info_available' indicates whether the user has payment info available.
		/// </summary>
		public const string PaymentInfoAvailable = "fb_payment_info_available";
		/// <summary>
		/// Parameter 'fb_num_items' indicates the number of items being processed in FB_MOBILE_PURCHASE,
		/// _ADDED_TO_CART, or _ADDED_TO_WISHLIST events.
		/// </summary>
		public const string NumItems = "fb_num_items";
		/// <summary>
		/// Parameter 'fb_registration_method' indicates the sign up or login method.
		/// <para>
		/// It is recommended that you use one of the <c>Facebook.Unity.LoginType</c> values.
		/// </para>
		/// </summary>
		public const string RegistrationMethod = "fb_registration_method";
		/// <summary>
		/// Parameter 'fb_success' indicates whether the achievement has been unlocked.
		/// The values are 0 and 1 corresponding to false and true.
		/// </summary>
		public const string Success = "fb_success";
		/// <summary>
		/// Parameter 'fb_search_string' indicates the string being searched in this event.
		/// </summary>
		public const string SearchString = "fb_search_string";
		/// <summary>
		/// Parameter 'fb_max_rating_value' indicates the maximum rating available for FB_MOBILE_RATE event.
		/// </summary>
		public const string MaxRatingValue = "fb_max_rating_value";
		/// <summary>
		/// Parameter 'fb_content_type' indicates the type for the content being operated on , and will be
		/// something like 'product' or 'music'.
		/// </summary>
		public const string ContentType = "fb_content_type";
		/// <summary>
		/// Parameter 'fb_content_id' indicates a product's id, or a piece of content's id. If the passed in
		/// contentID parameter was actually an array of ids, the platform SDKs will JSON-encode the array and
		/// pass in that value.
		/// </summary>
		public const string ContentID = "fb_content_id";
		/// <summary>
		/// Parameter 'fb_currency' indicates a currency being operated on for the events like _ADDED_TO_CART,
		/// _ADDED_TO_WISHLIST, _INITIATED_CHECKOUT, _PURCHASED. Currency should always be specificed via the
		/// ISO 4217 standard, e.g. "USD", "JPY", etc.
		/// </summary>
		public const string Currency = "fb_currency";
		/// <summary>
		/// Parameter 'fb_level' indicates a game level being operated on for the event FB_MOBILE_LEVEL_ACHIEVED.
		/// </summary>
		public const string Level = "fb_level";
		/// <summary>
		/// Parameter 'fb_description' indicates a description being operated on for the event FB_MOBILE_ACHIEVEMENT_UNLOCKED.
		/// </summary>
		public const string Description = "fb_description";
		// Event parameter name for device model string defined by outside manager
		public const string Model = "Device Model";
		// Event parameter name for player game id defined by outside manager
		public const string AutoID = "Auto ID";
	}
	/// <summary>
	/// Facebook event names indexed by (int)PARTNER_EVENT_ID. Only the first six enum members have
	/// an entry, so only those cases call LogAppEvent.
	/// </summary>
	public string[] FBAppEventName = { "fb_mobile_level_achieved",
                                   "fb_mobile_activate_app",
                                   "fb_mobile_complete_registration",
                                   "fb_mobile_initiated_checkout",
                                   "fb_mobile_purchase",
                                   "Purchased Cancelled"};


    #endregion


    #region ErrorLog filed data ---
    /// <summary>
    /// Error log batch size, active and server send intervals, and the error queue. They work like
    /// the event log fields, but both intervals start at 30.
    /// </summary>
    private int m_iErrorLogSendAmount = 5;
	private float m_fSendErrorGapTime = 30f;
	private float m_fServerSendErrorGapTime = 30f;
	private Queue<Dictionary<string, object>> m_ErrorLogQueue;
	#endregion

	#region public function ---
	/// <summary>
	/// Must run before SetActive. It moves a valid record left by the last run out of local storage
	/// into m_sLastSessionData, so the record is not read twice and is not overwritten when
	/// SaveStartData writes the new session.
	/// </summary>
	public void Init()
	{// 清除舊的資料、需再有 Server Mills and timeZone
	 // 如果資料庫中尚有存在

		if( this.HasSessionData() )
		{
			m_sLastSessionData = Local.GetString( SaveType.SESSION_DATA );
			Local.DeleteKey( SaveType.SESSION_DATA );
		}
	}
	/// <summary>
	/// Order matters here. The stamper is reset first so SaveStartData stamps the new session from
	/// lTimeStamp. The old record is sent before SaveStartData overwrites SESSION_DATA, and
	/// m_sLastSessionData is cleared so a second call does not resend it.
	/// </summary>
	public void SetActive( long lTimeStamp, bool bSendLastSessionForce = false )
	{
		this.m_TimeStamper.Reset( lTimeStamp );

		// With bSendLastSessionForce, a record still in storage (for example one Init did not
		// take) is loaded here and replaces anything already held in m_sLastSessionData.
		if( bSendLastSessionForce 
			&& this.HasSessionData() )
		{// 拚死命去塞、不管回來的東西會怎樣(且會 delete session)
		 // 同 Init 的功能
		 // 假設 Init 沒塞成功，會在此再塞一次。
		 // 節省時間用
			m_sLastSessionData = Local.GetString( SaveType.SESSION_DATA );
			Local.DeleteKey( SaveType.SESSION_DATA );
		}

		if( !string.IsNullOrEmpty( m_sLastSessionData ) )
		{// !String.Empty( "" ) or !Empty( null )
			SendSessionLengthLog( m_sLastSessionData );
			m_sLastSessionData = string.Empty;
		}

		// The new record has no end_time, so HasSessionData treats it as unfinished until
		// SaveEndData runs.
		SaveStartData();	//NewSessionStart
	}

	/// <summary>
	/// Returns true only when the stored JSON has non-empty end_time, start_time and session_id. A
	/// record from a run that never reached SaveEndData lacks end_time, so it stays in storage
	/// unreported until SaveStartData overwrites it.
	/// </summary>
	private bool HasSessionData()	
	{// data struct always have three data
		if(  Local.HasKey( SaveType.SESSION_DATA ) )
		{
			string sData = Local.GetString( SaveType.SESSION_DATA );
			JSON logJson = new JSON();
			logJson.serialized = sData;

			// 標準 session json 中必含 end_time start_time session_id 三個項目
			// 必須要存在的資料 solo
			// 否則會轉型失敗或者被判斷存在 session 但實際上是空資料 throw exception
			if( !String.IsNullOrEmpty( logJson.ToString( "end_time" ) )
				&& !String.IsNullOrEmpty( logJson.ToString( "start_time" ) )
				&& !String.IsNullOrEmpty( logJson.ToString( "session_id" ) ) )
			{
				return true;
			}
		}
		return false;
	}

	private void SaveStartData()
	{
		try
		{
			// start_time and play_date come from the stamper's base after the SetActive reset. The
			// Ark id and token become user_id and session_id, which HasSessionData and SaveEndData
			// later rely on.
			JSON logJson = new JSON();
			logJson["user_id"] = m_ArkClient.ArkId;
			logJson["session_id"] = m_ArkClient.ArkToken;
			logJson["play_date"] = m_TimeStamper.GetBase_Date;
			logJson["start_time"] = m_TimeStamper.GetBase_16;
			logJson["lv"] = m_user.m_iLvNum;		//tutorial_log : member_log
			logJson["vip_lv"] = m_user.m_iVIPType;
			logJson["sys_type"] = Ark.ArkLog.GetSysType();
			logJson["channel"] = (int)m_user.m_Channel;
			logJson["publish_ver"] = DeviceInformation.GameRealVersion();
			logJson["udid"] = LogCtrl.GetUDID();

			m_bIsSendSessionActiveLog = true;
			Local.SetString( SaveType.SESSION_DATA, logJson.serialized );
			Debug.Log ("logJson[start_time]: " + logJson.ToString("start_time") + ", leng: " + logJson.ToString("start_time").Length, Debug.PrintLevel.all);
		}
		catch (System.Exception ex)
		{
			Debug.LogError (ex.ToString ());
		}
	}
	/// <summary>
	/// Call when the session ends or pauses. Each call rewrites end_time, end_lv and end_vip_lv on
	/// the stored record, so only the latest values are kept. A record without a session_id is left
	/// untouched and an error is logged.
	/// </summary>
	public void SaveEndData()
	{
		try
		{
			// The end time is the stamper's current time, while start_time used its base;
			// SendSessionLengthLog subtracts one from the other.
			long lTS = m_TimeStamper.GetNow_16;
			Debug.Log ("end_time: " + lTS, Debug.PrintLevel.all);
			string sData = Local.GetString( SaveType.SESSION_DATA );
			JSON logJson = new JSON();
			logJson.serialized = sData;
			string synctime = logJson.ToString("session_id");

			if(!string.IsNullOrEmpty(synctime))
			{
				logJson["end_time"] = lTS;
				logJson["end_lv"] = m_user.m_iLvNum;		//tutorial_log : member_log
				logJson["end_vip_lv"] = m_user.m_iVIPType;

				Debug.Log ("SaveEndData logJson.serialized: " + logJson.serialized, Debug.PrintLevel.all);
				Local.SetString( SaveType.SESSION_DATA, logJson.serialized );
			}
			else Debug.LogError ("SaveEndData Error logJson.serialized: " + logJson.serialized);
		}
		catch (System.Exception ex)
		{
			Debug.LogError (ex.ToString ());
		}
	}
	/// <summary>
	/// Adds device, OS, network and UDID fields to the caller's JSON and returns the same object.
	/// If a step throws, the fields set before it remain and the later ones are missing.
	/// </summary>
	public JSON AddSessionActiveData( JSON logJson )
	{
		try
		{
			logJson["sys_type"] = Ark.ArkLog.GetSysType();
			logJson["channel"] = (int)m_user.m_Channel;
			logJson["publish_ver"] = DeviceInformation.GameRealVersion();
			logJson["dev"] = Ark.ArkUtility.DeviceModel;	//用來識別硬體
			string sysVersion = SystemInfo.operatingSystem;	//用來識別軟體版本
			// Keeps at most the first 20 characters: a 35-character OS string is cut to its first
			// 20, and a 12-character one is kept whole.
			logJson["sys_ver"] = sysVersion.Substring(0, sysVersion.Length > 20 ? 20 : sysVersion.Length);
			logJson["resolution"] = Ark.ArkLog.GetResolution();
			logJson["network"] = Ark.ArkLog.GetNetwork();
			logJson["mac"] = Ark.ArkUtility.MacIDFV;
			logJson["languages"] = Ark.ArkUtility.Language;

			// udid and udid_type are left out when no identifier could be found.
			JSON udidJson = LogCtrl.GetUDIDJson();
			if(udidJson != null)
			{
				logJson["udid_type"] = udidJson.ToInt("udid_type");
				logJson["udid"] = udidJson.ToString("udid");
			}

		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
		return logJson;
	}


	/// <summary>
	/// Works like AddSessionActiveData but uses PascalCase keys, a fixed Distributor of 1, and only
	/// the UDID string, which is empty when no identifier was found.
	/// </summary>
	public JSON AddPayData(JSON logJson)
	{
		try
		{
			logJson["SysType"] = Ark.ArkLog.GetSysType();
			logJson["Channel"] = (int)m_user.m_Channel;
			logJson["Distributor"] = 1;			
			logJson["PublishVer"] = DeviceInformation.GameRealVersion();
			logJson["DEV"] = Ark.ArkUtility.DeviceModel;
			string sysVersion = SystemInfo.operatingSystem;
			logJson["SysVer"] = sysVersion.Substring(0, sysVersion.Length > 20 ? 20 : sysVersion.Length);

			logJson["Resolution"] = Ark.ArkLog.GetResolution();
			logJson["NetWork"] = Ark.ArkLog.GetNetwork();
			logJson["UDID"] = LogCtrl.GetUDID();
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
		return logJson;
	}
	/// <summary>
	/// Builds the device fields for the device_info part of SendBuyFailLog, using the same
	/// snake_case names as the session data.
	/// </summary>
	private JSON AddBuyFailData(JSON logJson)
	{
		try
		{
			string sysVersion = SystemInfo.operatingSystem;	
			logJson["sys_ver"] = sysVersion.Substring(0, sysVersion.Length > 20 ? 20 : sysVersion.Length);
			logJson["sys_type"] = Ark.ArkLog.GetSysType();
			logJson["publish_ver"] = DeviceInformation.GameRealVersion();
			logJson["dev"] = Ark.ArkUtility.DeviceModel;
			logJson["network"] = Ark.ArkLog.GetNetwork();

			JSON udidJson = LogCtrl.GetUDIDJson();	
			if(udidJson != null)
			{
				logJson["udid_type"] = udidJson.ToInt("udid_type");
				logJson["udid"] = udidJson.ToString("udid");
			}
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
		return logJson;
	}

	/// <summary>
	/// Sends the failure immediately as two nested objects, device_info and pay_info, instead of
	/// queuing it with the other logs.
	/// </summary>
	public void SendBuyFailLog(string sPurchaseID, string sStep, string sPayType, int iCode, string sMsg, string sReciptInfo)
	{
		JSON deviceinfoJson = new JSON();
		deviceinfoJson = AddBuyFailData(deviceinfoJson);
		JSON paylogJson = new JSON();
		paylogJson["purchase_id"] = sPurchaseID;	// 商品名稱識別碼, code
		paylogJson["step"] = sStep;								// trace
		paylogJson["pay_type"] = sPayType;								// trace
		paylogJson["code"] = iCode;											// error code
		paylogJson["msg"] = sMsg;										// error code
		paylogJson["receipt"] = sReciptInfo;				// order id

		JSON logJson = new JSON();
		logJson["device_info"] = deviceinfoJson;
		logJson["pay_info"] = paylogJson;

		m_net.sendCmd(CMD.BUY_FAIL, logJson, CmdData.LEVEL.IGNORE_BUT_RETRY, BuyFailLogCallback);
	}

	private void BuyFailLogCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok)
		{
			Debug.LogError("sendCmd callback: arkType=" + sArkType + " arkStatus=" + status +" error=" + www.error);
			return;
		}

		if(cmdData == null)
		{
			Debug.Log ("QQ", Debug.PrintLevel.all);
			return;
		}

		Debug.Log("BuyFailLogCallback: sArkType=" + sArkType + " arkStatus=" + status + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
	}
		
	/// <summary>
	/// intervals is the stored end_time minus the stored start_time, so the time the app was
	/// closed between runs is not counted.
	/// </summary>
	private void SendSessionLengthLog( string sSessionJson )
	{
		// Convert.ToInt64 throws if either time is missing or not numeric. The catch then drops
		// this record, which its callers have already removed from storage.
		try
		{
			JSON logJson = new JSON();
			logJson.serialized = sSessionJson;
			Int64 iStart = Convert.ToInt64( logJson.ToString( "start_time" ) );
			Int64 iEnd = Convert.ToInt64( logJson.ToString( "end_time" ) );	// 再算更精準些

			// Example: start_time 1000 and end_time 1600 give intervals 600, in the stamper's
			// units. The rest of the stored record, including end_lv and end_vip_lv, is sent along
			// with it.
			Int64 iIntervals = iEnd - iStart;
			logJson["intervals"] = iIntervals;

			Debug.Log("intervals: " + iIntervals + ", logJson: " + logJson.serialized, Debug.PrintLevel.all);
			m_net.sendCmd(CMD.SEND_SESSION_LENGTH, logJson, CmdData.LEVEL.IGNORE_BUT_RETRY, SessionLengthCallback);
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}

	private void SessionLengthCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok)
		{
			Debug.LogError("sendCmd callback: arkType=" + sArkType + " arkStatus=" + status +" error=" + www.error);
			return;
		}

		if(cmdData == null)
		{
			Debug.Log ("QQ", Debug.PrintLevel.all);
			return;
		}

		Debug.Log("SessionLengthCallback: sArkType=" + sArkType + " arkStatus=" + status + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
	}
	private void AccountCreateCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok)
		{
			Debug.LogError("sendCmd callback: arkType=" + sArkType + " arkStatus=" + status +" error=" + www.error);
			return;
		}

			if(cmdData == null)
			{
				Debug.Log("QQ", Debug.PrintLevel.all);
				return;
			}

		Debug.Log("LoginCallback: sArkType=" + sArkType + " arkStatus=" + status + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
	}

	/// <summary>
	/// Returns only the identifier string from GetUDIDJson, or an empty string when none was found.
	/// </summary>
	private static string GetUDID()
	{
		JSON udidJson = GetUDIDJson();
		if(udidJson != null)
		{
			return udidJson.ToString("udid");
		}
		return string.Empty;
	}

	/// <summary>
	/// Tries each source in order and stops at the first non-empty one: the IMEI from
	/// TelephonyManager, then the Settings.Secure android_id, then the advertising ID, then
	/// SystemInfo.deviceUniqueIdentifier. udid_type records which source was used.
	/// </summary>
	private static JSON GetUDIDJson()
	{
		string udid = string.Empty;
		UDID_TYPE udidType = UDID_TYPE.DEFAULT;

		try
		{
			AndroidJavaObject androidTM = new AndroidJavaObject ("android.telephony.TelephonyManager"); 
			udid = androidTM.Call<string> ("getDeviceId");
			udidType = UDID_TYPE.IMEI;
			androidTM.Dispose ();
			Debug.Log ("IMEI: " + udid, Debug.PrintLevel.all);

			if(string.IsNullOrEmpty(udid))
			{
				AndroidJavaClass androidJC = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject androidJO = androidJC.GetStatic<AndroidJavaObject>("currentActivity"); 
				AndroidJavaObject androidJO2 = androidJO.Call<AndroidJavaObject>("getContentResolver" ); 
				AndroidJavaClass androidJC2 = new AndroidJavaClass ("android.provider.Settings$Secure" ); 
				udid = androidJC2.CallStatic<string>("getString", androidJO2, "android_id"); 
				udidType = UDID_TYPE.ANDROID_ID;
				Debug.Log ("ANDROID_ID: " + udid, Debug.PrintLevel.all);
			}

			if(string.IsNullOrEmpty(udid))
			{
				AndroidJavaClass androidJC = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject androidJO = androidJC.GetStatic<AndroidJavaObject>("currentActivity");

				AndroidJavaClass androidJC2 = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
				AndroidJavaObject androidJC3 = androidJC2.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo",androidJO);
				// When limited ad tracking is on, the advertising ID is not used and udid stays
				// empty, so the next fallback runs.
				if (!androidJC3.Call<bool>("isLimitAdTrackingEnabled"))
				{
					udid = androidJC3.Call<string>("getId").ToString();
					udidType = UDID_TYPE.ADVERTISING_ID;
				}
				Debug.Log ("ADVERTISING_ID: " + udid, Debug.PrintLevel.all);
			}

			if(string.IsNullOrEmpty(udid))
			{
				udid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
				udidType = UDID_TYPE.DEFAULT;
				Debug.LogError ("Device Unique Identifier: " + udid);
			}
		}
		catch
		{
			// An exception at any step ends the whole chain, skipping the sources not yet tried
			// and discarding any value already found, so the method then returns null.
			udid = string.Empty;
			udidType = UDID_TYPE.DEFAULT;
		}

		// Returns null, not an empty object, when no identifier exists; every caller in this class
		// checks for null before reading it.
		JSON udidJson = null;
		if(!string.IsNullOrEmpty(udid) && udidType != UDID_TYPE.NONE)
		{
			udidJson = new JSON();
			udidJson["udid_type"] = (int)udidType;
			udidJson["udid"] = udid;
		}
		else 
		{
			Debug.LogError("ERROR no UDID");
		}

		return udidJson;
	}

	#endregion
	#region handle download cmd duration function  ---
	/// <summary>
	/// www must be a finished download, since its url and size are read. total_download_duration is
	/// added only when fTotalDuration is above 0, and the same call also reports the file to the
	/// partner.
	/// </summary>
	public void SendDownloadDuration(WWW www, string sAssetID, string sFilename, float fDuration, float fTotalDuration = 0)
	{
		JSON logJson = new JSON();
		logJson["asset_id"] = sAssetID;//only asset will has this key filed
		logJson["file_name"] = sFilename;
		logJson["download_duration"] = fDuration;
		logJson["ip_country"] = m_user.m_sIPCountry;
		logJson["ip_city"] = m_user.m_sIPCity;
		logJson["file_site"] = www.url;
		logJson["server_site"] = m_net.ServerUrl;
		logJson["network_mode"] = Ark.ArkUtility.Network;
		logJson["network"] = Ark.ArkLog.GetNetwork();
		logJson["size"] = www.size;
		if(fTotalDuration > 0f)
		{
			logJson["total_download_duration"] = fTotalDuration;
		}

		Debug.LogError("DOWNLOAD_DURATION: " + logJson.serialized);
		m_net.sendCmd(CMD.DOWNLOAD_DURATION, logJson, CmdData.LEVEL.IGNORE_BUT_RETRY, DownloadDurationCallback);
		// Goes through the string overload of SendEventToPartner, which sets the duration to zero,
		// so the partner receives only the event name built from the file name.
		SendResourceDownloadCompleteToParner( sFilename, fDuration );
	}
	private void DownloadDurationCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
	{
		if (status == Ark.ArkClient.ResultStatus.Ok)
		{
			Debug.Log( "DownloadDurationCallback OK", Debug.PrintLevel.all );
			return;
		}
			Debug.Log( "DownloadDurationCallback not OK", Debug.PrintLevel.all );
	}
	#endregion
	#region handle cmd duration function ---
	/// <summary>
	/// Durations accumulate until the next PolingSendCmdDuration; nothing limits the size of the
	/// list between polls.
	/// </summary>
	public void AddCmdDuration(float fDuration)
	{
		this.m_fCmdDurationList.Add( fDuration );
	}
	private JSON CmdDurationData()
	{
		// use new list instance to avoid polling callback fire 
		// before m_cmdLog.AddCmdDuration(www.downloadTime);
		List<float> list = new List<float>( m_fCmdDurationList );
		m_fCmdDurationList.Clear();

		float fTotalDur = 0;
		int iCount = list.Count;
		// Example: durations 0.2, 0.5 and 1.3 give cmd_total_duration 2.0 and cmd_times 3.
		for(int i = 0 ; i < iCount ; i++)
		{
			fTotalDur += list[i];
		}

		JSON logJson = new JSON();
		logJson["cmd_total_duration"] = fTotalDur;	/// 在此次 poling 中總共耗時多少 sec、成功與否一起算
		logJson["cmd_times"] = iCount;				/// 在此次 poling 中 cmd 數量
		logJson["ip_country"] = m_user.m_sIPCountry;
		logJson["ip_city"] = m_user.m_sIPCity;
		logJson["server_site"] = m_net.ServerUrl;
		logJson["network_mode"] = Ark.ArkUtility.Network;
		logJson["network"] = Ark.ArkLog.GetNetwork();
		Debug.Log( logJson.serialized, Debug.PrintLevel.all );
		return logJson;
	}
	/// <summary>
	/// Sends nothing when no duration was added since the last poll. Otherwise CmdDurationData
	/// takes and clears the list before sendCmd goes out.
	/// </summary>
	public void PolingSendCmdDuration()
	{
		if(m_fCmdDurationList.Count == 0) return;
		m_net.sendCmd(CMD.CMD_DURATION, CmdDurationData(), CmdData.LEVEL.IGNORE, CmdDurationCallback);
	}
	public float GetDurationGapTime()
	{
		return m_fDurationGapTime;
	}
	/// <summary>
	/// Copies the server interval into the active one and returns true only when the value changed,
	/// so the caller learns the polling interval is now different.
	/// </summary>
	public bool SetDurationGapTime()
	{
		if( m_fDurationGapTime != m_fServerDurationGapTime )
		{
			Debug.Log("GapTime From " + m_fDurationGapTime + " to "+m_fServerDurationGapTime, Debug.PrintLevel.all);
			m_fDurationGapTime = m_fServerDurationGapTime;
			return true;
		}
		return false;
	}

	private void CmdDurationCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
	{
		if(status == Ark.ArkClient.ResultStatus.Ok)
		{
			// Only a reply whose data object holds sent_time_gap changes the pending interval; any
			// other reply leaves it as it was.
			if(cmdData != null && cmdData.fields.ContainsKey("data") && cmdData["data"] != null)
			{
				JSON otherData = cmdData.ToJSON("data");
				if(otherData.fields.ContainsKey("sent_time_gap") && otherData["sent_time_gap"] != null)
				{
					m_fServerDurationGapTime = otherData.ToFloat("sent_time_gap");
				}
			}
		}
	}
	#endregion


	#region handle cmd error log  ---
	/// <summary>
	/// Queues one entry per call, holding the player's current state and the two free-text
	/// parameters, which default to empty strings. Nothing is sent until a poll.
	/// </summary>
	public void LogPlayerEvent(EVENT_ID eventID, string parm1 = "", string parm2 = "")
	{
		if(this.m_EventLogQueue == null)
		{
			this.m_EventLogQueue = new Queue<Dictionary<string, object>>();
		}

		try
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			
			data.Add ("click_event_id", (int)eventID);		//event_id
			data.Add("event_time", this.m_TimeStamper.GetNow_10);
			data.Add("token", this.m_user.m_sArkToken);
			data.Add ("user_id", this.m_user.m_sArkID);
			data.Add("channel", (int)this.m_user.m_Channel);
			data.Add("game_level", this.m_user.m_iLvNum);
			data.Add ("vip_level", this.m_user.m_iVIPType);
			data.Add("udid", DeviceInformation.GetDeviceID());
			data.Add ("click_event_data1", parm1);		//event_data1
			data.Add ("click_event_data2", parm2);		//event_data2
			
			this.m_EventLogQueue.Enqueue( data );
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}
	
	/// <summary>
	/// The queue must already exist; the poll guarantees this. Entries are dequeued before sendCmd
	/// is called, and this class does not put them back.
	/// </summary>
	private void SendPlayerEventLog( int amount )
	{
		try
		{
			JSON logJson = new JSON();


			// dequeue
			List<Dictionary<string, object>> queueDataList = new List<Dictionary<string, object>>();
			// Example: with 12 entries queued and amount 5, five are sent and seven remain. An
			// amount of 0 or less sends nothing.
			for(int i = 0; m_EventLogQueue.Count > 0 && i < amount; i++)
			{
				queueDataList.Add(m_EventLogQueue.Dequeue());
			}

			
			if(queueDataList != null && queueDataList.Count > 0)
			{
				
				logJson["click_log_list"] = queueDataList;
				
				m_net.sendCmd(CMD.SEND_CLICK_LOG, logJson, CmdData.LEVEL.IGNORE_BUT_RETRY, EventCallback);
			}
		}
		catch (System.Exception ex)
		{
			Debug.LogError (ex.ToString ());
		}
	}
	
	public float GetEventGapTime()
	{
		return m_fEventGapTime;
	}

	public bool SetEventGapTime()
	{
		if( m_fEventGapTime != m_fServerEventGapTime )
		{
			Debug.Log("GapTime From " + m_fEventGapTime + " to "+m_fServerEventGapTime, Debug.PrintLevel.all);
			m_fEventGapTime = m_fServerEventGapTime;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// sent_amount becomes the batch size at once, while sent_time_gap waits in
	/// m_fServerEventGapTime until SetEventGapTime applies it.
	/// </summary>
	public void EventCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
	{		
		if(status == Ark.ArkClient.ResultStatus.Ok)
		{
			if(cmdData != null && cmdData.fields.ContainsKey("data") && cmdData["data"] != null)
			{
				JSON otherData = cmdData.ToJSON("data");
				if(otherData.fields.ContainsKey("sent_time_gap") && otherData["sent_time_gap"] != null)
				{
					m_fServerEventGapTime = otherData.ToFloat("sent_time_gap");
				}
				
				if(otherData.fields.ContainsKey("sent_amount") && otherData["sent_amount"] != null)
				{
					m_iOneTimeSendAmount = otherData.ToInt("sent_amount");
				}
			}
		}
	}

	/// <summary>
	/// With all=true the whole queue is emptied in one command; otherwise the server-set batch size
	/// is used.
	/// </summary>
	public void PolingSendPlayerEventLog(bool all = false)
	{
		if(this.m_EventLogQueue == null || m_EventLogQueue.Count == 0) return;
		
		if(all)
		{
			this.SendPlayerEventLog( m_EventLogQueue.Count );
		}
		else
		{
			this.SendPlayerEventLog ( m_iOneTimeSendAmount );
		}
	}
	#endregion

	#region send Event to partner ---
	/// <summary>
	/// The Facebook event fires only when the SDK is initialized, and only for the first six
	/// members. Each call then goes to DeviceInformation, with paramData forced to 0 unless the
	/// event is Purchased.
	/// </summary>
	public void SendEventToPartner(PARTNER_EVENT_ID eventID, string paramKey = "", float paramData = 0)
	{
		try
		{
			if (Facebook.Unity.FB.IsInitialized)	//有登入FB才上報
			{
				Dictionary<string, object> eventParam = null;
				eventParam = new Dictionary<string, object>();
				eventParam.Add(FBAppEventParameterName.AutoID, m_user.m_sArkID);
				eventParam.Add(FBAppEventParameterName.Model, UnityEngine.SystemInfo.deviceModel);
				
				switch(eventID){
				case PARTNER_EVENT_ID.AchievedLevel:
					eventParam.Add(FBAppEventParameterName.Level, m_user.m_iLvNum);
					Facebook.Unity.FB.LogAppEvent(FBAppEventName[(int)eventID], 0, eventParam);
					break;

				case PARTNER_EVENT_ID.ActivatedApp:
					Facebook.Unity.FB.LogAppEvent(FBAppEventName[(int)eventID], 0, eventParam);
					break;

				case PARTNER_EVENT_ID.CompletedRegistration:
					// paramData carries an Ark.ArkClient.LoginType value as a float: 2.0 is cast
					// back to the LoginType whose value is 2 before it is stored.
					eventParam.Add(FBAppEventParameterName.RegistrationMethod, (Ark.ArkClient.LoginType)(int)paramData);
					Facebook.Unity.FB.LogAppEvent(FBAppEventName[(int)eventID], 0, eventParam);
					break;

				case PARTNER_EVENT_ID.InitiatedCheckout:
					// Checkout, purchase and cancel pass paramData to Facebook as the event value,
					// tagged with the currency US$.
					eventParam.Add(FBAppEventParameterName.Currency, "US$");
					Facebook.Unity.FB.LogAppEvent(FBAppEventName[(int)eventID], paramData, eventParam);
					break;

				case PARTNER_EVENT_ID.Purchased:
					eventParam.Add(FBAppEventParameterName.Currency, "US$");
					Facebook.Unity.FB.LogAppEvent(FBAppEventName[(int)eventID], paramData, eventParam);
					break;

				case PARTNER_EVENT_ID.PurchasedCancel:
					eventParam.Add(FBAppEventParameterName.Currency, "US$");
					Facebook.Unity.FB.LogAppEvent(FBAppEventName[(int)eventID], paramData, eventParam);
					break;
				case PARTNER_EVENT_ID.AppLaunchToPurchased:
					break;
				default:
					break;
				}
			}
			// Example: EnterLobby with a SpendTime of 12.5 reaches DeviceInformation as 0, while
			// Purchased with 4.99 keeps 4.99.
			if(eventID != PARTNER_EVENT_ID.Purchased) paramData = 0;
			DeviceInformation.SendEventWithParams(eventID, paramKey, paramData);
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}

	/// <summary>
	/// Used for event names built at run time. paramData is always replaced by 0, so only the name
	/// and paramKey carry information.
	/// </summary>
	public void SendEventToPartner(string strEvent, string paramKey = "", float paramData = 0)
	{
		try {
			paramData = 0f;	//決定不上傳duration
			DeviceInformation.SendEventStrWithParams(strEvent, paramKey, paramData);
			
		} catch (Exception ex) {
			Debug.LogError (ex.ToString ());
		}
	}



	#endregion

	#region Game Log
	public int GetGameDefineLogStartID( string machineName )
	{
		return -1;
	}
	
	/// <summary>
	/// Each machine owns a block of EVENT_IDs that begins at its start id. A start id of 200 with
	/// ENTER (3) logs event 203, and -1 means no block, so nothing is logged.
	/// </summary>
	public void LogPlayerGameEvent( string machineName, GAME_EVENT actionEvent )
	{
		int iStartEventID = GetGameDefineLogStartID( machineName );
		Debug.Log( "LogPlayerGameEvent start:" + iStartEventID, Debug.PrintLevel.all );
		if(iStartEventID == -1) return;
		iStartEventID += (int)actionEvent;
		LogPlayerEvent((EVENT_ID)iStartEventID);
	}
	#endregion

	#region handle error log cmd function ---
	/// <summary>
	/// Queues an error entry shaped like a click event, but keyed by error_event_id and without the
	/// free-text fields.
	/// </summary>
	public void AddErrorLog( int iErrorCode )
	{
		if(this.m_ErrorLogQueue == null)
		{
			this.m_ErrorLogQueue = new Queue<Dictionary<string, object>>();
		}

		try
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			
			data.Add ("error_event_id", iErrorCode);		//event_id
			data.Add("event_time", this.m_TimeStamper.GetNow_10);
			data.Add("token", this.m_user.m_sArkToken);
			data.Add ("user_id", this.m_user.m_sArkID);
			data.Add("channel", (int)this.m_user.m_Channel);
			data.Add("game_level", this.m_user.m_iLvNum);
			data.Add ("vip_level", this.m_user.m_iVIPType);
			data.Add ("udid", DeviceInformation.GetDeviceID());
			
			this.m_ErrorLogQueue.Enqueue( data );
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}

	/// <summary>
	/// Mirrors SendPlayerEventLog for the error queue: entries are dequeued up to amount and sent
	/// as error_log_list.
	/// </summary>
	private void SendErrorLog( int amount )
	{
		try
		{
			JSON logJson = new JSON();
			
			
			// dequeue
			List<Dictionary<string, object>> queueDataList = new List<Dictionary<string, object>>();
			for(int i = 0; m_ErrorLogQueue.Count > 0 && i < amount; i++)
			{
				queueDataList.Add(m_ErrorLogQueue.Dequeue());
			}
			
			
			if(queueDataList != null && queueDataList.Count > 0)
			{
				
				logJson["error_log_list"] = queueDataList;
				
				m_net.sendCmd(CMD.SEND_ERROR_LOG, logJson, CmdData.LEVEL.IGNORE_BUT_RETRY, SendErrorLogCallback);
			}
		}
		catch (System.Exception ex)
		{
			Debug.LogError (ex.ToString ());
		}
	}
	
	public float GetSendErrorGapTime()
	{
		return m_fSendErrorGapTime;
	}
	
	/// <summary>
	/// Follows the same copy-on-demand rule as SetEventGapTime, for the error send interval.
	/// </summary>
	public bool SetSendErrorGapTime()
	{
		if( m_fSendErrorGapTime != m_fServerSendErrorGapTime )
		{
			Debug.Log("SendErrorGap From " + m_fSendErrorGapTime + " to "+m_fServerSendErrorGapTime, Debug.PrintLevel.all);
			m_fSendErrorGapTime = m_fServerSendErrorGapTime;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Handles the reply the same way as EventCallback, but writes into the error send interval and
	/// error batch size.
	/// </summary>
	public void SendErrorLogCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
	{		
		if(status == Ark.ArkClient.ResultStatus.Ok)
		{
			if(cmdData != null && cmdData.fields.ContainsKey("data") && cmdData["data"] != null)
			{
				JSON otherData = cmdData.ToJSON("data");
				if(otherData.fields.ContainsKey("sent_time_gap") && otherData["sent_time_gap"] != null)
				{
					m_fServerSendErrorGapTime = otherData.ToFloat("sent_time_gap");
				}
				
				if(otherData.fields.ContainsKey("sent_amount") && otherData["sent_amount"] != null)
				{
					m_iErrorLogSendAmount = otherData.ToInt("sent_amount");
				}
			}
		}
	}
	
	/// <summary>
	/// Returns early until AddErrorLog has created the queue and added at least one entry.
	/// </summary>
	public void PolingSendErrorLog(bool all = false)
	{
		if(this.m_ErrorLogQueue == null || m_ErrorLogQueue.Count == 0) return;
		
		if(all)
		{
			this.SendErrorLog( m_ErrorLogQueue.Count );
		}
		else
		{
			this.SendErrorLog ( m_iErrorLogSendAmount );
		}
	}
	#endregion


	#region 提供 Statistics 互相通報的重要事件 
	/// <summary>
	/// Reports the active duration from AppActiveStatus as SpendTime, but the enum overload sets it
	/// to 0 because EnterLobby is not Purchased. EnterLobby has no Facebook case, so only
	/// DeviceInformation receives the event.
	/// </summary>
	public void SendEnterLobbyEventToParner()
	{
		try
		{
			LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.EnterLobby, "SpendTime", (float)AppActiveStatus.MonoRef.GetActiveDuration());
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}
	
	/// <summary>
	/// The wrappers from here on follow the same pattern with their own event. None of their events
	/// is among the six Facebook events, so each reaches only DeviceInformation, with a zero value.
	/// </summary>
	public void SendEnterGameEventToParner()
	{
		try
		{
			LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.EnterGame, "SpendTime", (float)AppActiveStatus.MonoRef.GetActiveDuration());
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}
	public void SendEnterRichLobbyEventToParner()
	{
		try
		{
			LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.enter_rich_lobby, "SpendTime", (float)AppActiveStatus.MonoRef.GetActiveDuration());
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}

	public void SendServerConfigDownloadCompleteEventToParner()
	{
		try
		{
			LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.ServerConfigDownloadComplete, "SpendTime", (float)AppActiveStatus.MonoRef.GetActiveDuration());
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}

	public void SendStatusConfigDownloadCompleteEventToParner()
	{
		try
		{
			LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.StatusConfigDownloadComplete, "SpendTime", (float)AppActiveStatus.MonoRef.GetActiveDuration());
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}

	public void SendAssetConfigDownloadCompleteEventToParner()
	{
		try
		{
			LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.AssetConfigDownloadComplete, "SpendTime", (float)AppActiveStatus.MonoRef.GetActiveDuration());
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}
	
	public void SendArgsConfigDownloadCompleteEventToParner()
	{
		try
		{
			LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.ArgsConfigDownloadComplete, "SpendTime", (float)AppActiveStatus.MonoRef.GetActiveDuration());
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}
	
	/// <summary>
	/// AppLaunchToPurchased has an explicit empty case in SendEventToPartner, so it too reaches
	/// only DeviceInformation.
	/// </summary>
	public void SendAppLaunchToPurchasedEventToParner()
	{
		try {
			LogCtrl.Instance.SendEventToPartner (LogCtrl.PARTNER_EVENT_ID.AppLaunchToPurchased, "SpendTime", (float)AppActiveStatus.MonoRef.GetActiveDuration ());
		} catch (System.Exception ex) {
			Debug.LogError (ex.ToString ());
		}
	}
	
	
	/// <summary>
	/// The event name is ResourceDownloadComplete_ plus the file name, so a file named a.bundle
	/// gives ResourceDownloadComplete_a.bundle. The string overload drops time.
	/// </summary>
	public void SendResourceDownloadCompleteToParner( string resourceNm, float time )
	{
		try
		{
			LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.ResourceDownloadComplete.ToString() + "_" + resourceNm, resourceNm, (float)time);
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}

	/// <summary>
	/// Example name: error id E1 gives display_error_log_E1, and the id is repeated as paramKey.
	/// </summary>
	public void SendDisplayErrorLogToParner( string errorID  )
	{
		try
		{
			LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.display_error_log.ToString() + "_" + errorID, errorID, (float)AppActiveStatus.MonoRef.GetActiveDuration());
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}

	/// <summary>
	/// Joins the file and site into one name, so a.zip on siteA gives connect_fail_site_a.zip_siteA
	/// and each file and site pair is reported as a separate event.
	/// </summary>
	public void SendConnectFailToParner( string fileNm, string failSite )
	{
		try
		{
			LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.connect_fail_site.ToString() + "_" + fileNm + "_" + failSite, failSite, (float)AppActiveStatus.MonoRef.GetActiveDuration());
		}
		catch (System.Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}



	#endregion
}
