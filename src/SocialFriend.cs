/*
 * Signs the player in through Facebook, Twitter or WeChat, fills PlayerData with the returned
 * profile, then connects to the game server through NetworkConnt; it also loads the Facebook
 * friend list and downloads profile pictures. SDK callbacks mostly raise one-shot flag fields, and
 * Update polls and clears them each frame to show login failures, run deferred logouts, save the
 * login record and send the friend query. The Facebook path runs LoginFB, FBInitAndLogin,
 * FBLoginCallback, optionally GetArkDataCallback, then getUserNameFB, GetFBDataCallback and
 * AddFBData. Twitter runs LoginTWITTER, twloginSucceededEvent, getUserTwitterData and
 * twrequestDidFinishEvent, while WeChat runs LoginWECHAT, HandleWechatRequestFinished and
 * RetrieveToken. Start must run before a Twitter login, because it subscribes the Twitter events,
 * sets the initialized flag and publishes Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Security.Cryptography;
using DG.Tweening;
using System;
using UnityEngine.UI;
using Facebook.Unity;


/// <summary>
/// Singleton component: Start assigns Instance and OnDestroy clears it, so any caller that reads
/// Instance before Start or after destruction gets null.
/// </summary>
public class SocialFriend : MonoBehaviour
{
	/// <summary>
	/// Raised by InvitedFriendCallback with the "cancelled" value read from the app-request
	/// response.
	/// </summary>
	public delegate void GetFacebookSendInviteCallBack(bool _isCancelled);
	/// <summary>
	/// Assigned by outside code; InvitedFriendCallback checks it for null before invoking, so
	/// leaving it unset is allowed.
	/// </summary>
	public GetFacebookSendInviteCallBack OnGetFacebookSendInviteCallBack;

	#region Data & Facebook & Norchcoder
	/// <summary>
	/// Both singletons are read once, when the component is constructed, not on each use.
	/// </summary>
	private PlayerData userData = PlayerData.Instance;
	private NetworkConnt m_pNetwork = NetworkConnt.Instance;

	private const int con_iNumOfInviteFBFriendsOneTime = 30;

	/// <summary>
	/// Set true only after a successful Facebook login (FBLoginCallback, sessionOpenedEvent);
	/// getFriendsFB and CoroutineSendAddFriendByFBID do nothing or stop while it is false, and
	/// resetFBValue clears it.
	/// </summary>
	private bool m_bIsFBLogin = false;
	/// <summary>
	/// True from LoginFB until the login callback; the public fail flag below is one-shot and
	/// consumed by Update.
	/// </summary>
	public bool m_bIsLoggingFB = false;
	public bool m_bIsLoginFBFail = false;
	/// <summary>
	/// Set by getFriendsFB and setSendGetFriend, cleared by resetFBValue.
	/// </summary>
	private bool m_bSendGetFriend = false;
	private bool m_bGettingFriendPic = false;
	/// <summary>
	/// Written by AddFBData from the profile response and cleared by resetFBValue.
	/// </summary>
	private bool m_bIsLikeFBFansWeb = false;//checks whether a user liked Slots-Paradise-FB-Fans web page
	private const string con_sFacebookFansID = "YOUR_FACEBOOK_PAGE_ID";
	private const string con_sFacebookFansName = "SlotsParadise";
	/// <summary>
	/// File name handed to Application.CaptureScreenshot; postImageOnFB also joins it to the
	/// document folder to poll for the written file.
	/// </summary>
	private const string con_sScreenshot = "someScreenshot.png";
	/// <summary>
	/// Set in Start and cleared by the first Update.
	/// </summary>
	private bool m_bIsFirstBuild = false;
	/// <summary>
	/// One-shot request for Update to call LoginData.SaveRecord; raised after Facebook profile
	/// load, Twitter sign-in and Twitter account data.
	/// </summary>
	private bool m_bIsLoginSuccess_ShouldRecord = false;
	/// <summary>
	/// Raised by GetFriendCallback once the list is rebuilt; Update clears it and sends the friend
	/// query.
	/// </summary>
	private bool m_bIsGettedFBFriendList = false;
	private bool m_bIsReadyToAddFBFriend = false;
	/// <summary>
	/// Deferred logout request set by SetLogoutFB; Update clears it and calls LogoutFB on the next
	/// frame.
	/// </summary>
	private bool m_bIsSetFBLogout = false;
	/// <summary>
	/// Profile name stored by AddFBData; postVIPUpMessage formats it into the post text.
	/// </summary>
	private string m_sFBNickName = null;
	/// <summary>
	/// Keeps the LoginFB argument so FBLoginCallback can choose between fetching the profile
	/// directly and asking the server first.
	/// </summary>
	bool m_bIsLoginWithFBID = false;
	private bool m_isFacebookInviteCancelled = false;

	public static bool bIsFBInitForiOS;

	public static SocialFriend Instance = null;

	/// <summary>
	/// Write-only: callers can request a login-record save, which Update carries out on its next
	/// frame.
	/// </summary>
	public bool IsLoginSuccess_ShouldRecord
	{
		set{ m_bIsLoginSuccess_ShouldRecord = value;}
	}
	

	#region Get & Set
	/// <summary>
	/// Combines only the Facebook and Twitter in-progress flags.
	/// </summary>
	public bool getIsSocialLogining()   //Is social login ?
	{
		return m_bIsLoggingFB || m_bIsLoggingTWITTER;
	}
	
	public bool getIsLikeFBFansWeb()
	{
		return m_bIsLikeFBFansWeb;
	}
	
	public static string getFacebookFansWebSite()
	{
		return "https://fanpage.example/slots";
	}
	
	public void setSendGetFriend(bool bSendGetFriend)   //set SendGetFriend false
	{
		m_bSendGetFriend = bSendGetFriend;
	}
	#endregion
	
	/// <summary>
	/// Clears the Facebook session flags; the record, friend-list and logout request flags and the
	/// stored nickname are left as they are. FBLoginCallback calls it before setting m_bIsFBLogin,
	/// so the order there matters.
	/// </summary>
	public void resetFBValue()
	{
		m_bIsLoggingFB = false;
		m_bIsFBLogin = false;
		m_bIsLoginFBFail = false;
		
		m_bSendGetFriend = false;
		m_bGettingFriendPic = false;		
		m_bIsLikeFBFansWeb = false;
	}

	/// <summary>
	/// Removes the handlers Start added to the static TwitterManager events so they stop calling a
	/// destroyed component.
	/// </summary>
	void OnDestroy()
	{
		Instance = null;
		TwitterManager.twitterInitializedEvent -= twitterInitializedEvent;
		TwitterManager.loginSucceededEvent -= twloginSucceededEvent;
		TwitterManager.loginFailedEvent -= twloginFailedEvent;
		TwitterManager.requestDidFinishEvent -= twrequestDidFinishEvent;
		TwitterManager.requestDidFailEvent -= twrequestDidFailEvent;
	}
	
	// This is a simple example to show it's easy to get a Go style error return from a P31.Net call.  It simply logs
	// the error to the console.
	void completionHandler( string error, object result ){
		if( error != null )
		{
			Debug.LogError(error);
		} else {
			Prime31.Utils.logObject( result ); // just dump the object so you can see the data that was returned
		}
	}


	/// <summary>
	/// Builds a VIP level-up share: picture URL and caption come from VIPInfo for iType, and the
	/// localized content format takes the Facebook nickname as {0} and the VIP name as {1}. The
	/// formatted text held in link goes to postMessage's caption parameter.
	/// </summary>
	public void postVIPUpMessage(int iType)
	{
		Debug.Log("postVIPUpMessage", Debug.PrintLevel.all);
		VIPInfo vipInfo = new VIPInfo();
		string pictureWebSite 	= vipInfo.GetVIPIconWebsite(iType);
		string vipName       	= vipInfo.GetVIPTypeCaption(iType);
		string message 			= "";
		string linkName 		= MultLang.GetText (Txt.VIPUp_FBPostTitle) ;
		string link     		= "";
		string actionName 		= MultLang.GetText (Txt.VIPUp_FBAction); 
		string actionLink 		= "";
		// If AddFBData has not run yet m_sFBNickName is null, and string.Format writes a null
		// argument as an empty string.
		link = string.Format((MultLang.GetText (Txt.VIPUp_FBPostContent)), m_sFBNickName, vipName);
		actionLink = "https://app.example/slots/";
		postMessage(message, actionLink, linkName, pictureWebSite, link, actionName);
	}
	
	
	
	/// <summary>
	/// Builds a coupon share whose action link carries the coupon in its query string, e.g. limited
	/// 3, amount 50, type 2, id A1 gives
	/// "?limited_times=3&amp;amount=50&amp;type=2&amp;coupon_id=A1".
	/// </summary>
	public void postCouopnMessage(int iType, int iGameID, double dAwardMoney, CouponInfo vCoupon)
	{
		Debug.Log("postCouopnMessage", Debug.PrintLevel.all);
		string pictureWebSite 		= CouponIconData.Instance.getCouponIconWebSite(iType, iGameID);
		string vipName       		= CouponIconData.Instance.getCouponCaption(iType, iGameID);
		
		string message 				= "";
		string formerLink 			= CouponIconData.Instance.getShareLuckFormerWords();
		string latterLink 			= CouponIconData.Instance.getShareLuckLatterWords(iType, dAwardMoney);
		string actionName 			= MultLang.GetText (Txt.Reward_PostAction_FB); 
		string actionLink 			= ""; 
		actionLink = "https://app.example/slots/?limited_times="	+ vCoupon.iCouponLimited		+ "&amount="	 + vCoupon.dCouponAmount	
			+ "&type="		 + vCoupon.iType		+ "&coupon_id=" + vCoupon.strCouponID;
		postMessage(message, actionLink, formerLink, pictureWebSite, latterLink, actionName);
	}

	/// <summary>
	/// Joins the action name and link into a one-element JSON array by string concatenation, e.g.
	/// "Play" and "u" give [{"name":"Play", "link":"u"}], and logs it with the other fields.
	/// </summary>
	private void postMessage( string sMessage, string sLink, string sLinkName, string sLinkToImage, string sCaption, string sActionName )
	{
		string str_actions = "[{\"name\":\"" + sActionName + "\", \"link\":\"" + sLink + "\"}]";
		Debug.Log("sMessage: " + sMessage + "\nsLink: " + sLink+ "\nsLinkName: " + sLinkName+ "\nsLinkToImage: " + sLinkToImage+ "\nsCaption: " + sCaption+ "\nsActions: " + str_actions, Debug.PrintLevel.all);
	}
	#endregion
	#region Get Friends' Pictures
	
	/// <summary>
	/// Empty ids return at once. The cache check reads getFBPicPath while the download writes id +
	/// ".jpg" into FBPicFolder, so the two must name the same file for the skip to work; bForce
	/// downloads regardless.
	/// </summary>
	public void DownloadPic(string scID, bool bForce = false)
	{
		if (string.IsNullOrEmpty (scID))
		{

			return;

		}
		string				strSavePicPath	= null;
		string				strSaveFolder 	= null;
		string				strSaveFile 	= null;

		// 若圖片已存在，就不再重載

		if( !System.IO.File.Exists(PlayerData.getFBPicPath(scID)) || bForce)

		{
			Debug.Log("DownloadPic: " + scID, Debug.PrintLevel.all);
			strSaveFolder	= PlayerData.FBPicFolder();
			strSavePicPath	= PlayerData.getFBPicWeb(scID);
			strSaveFile		= scID + ".jpg";
			StartCoroutine(NetworkForDownload.FileDownload(strSavePicPath, strSaveFolder, strSaveFile ));
		}
	}

	/// <summary>
	/// Static coroutine that must be started with StartCoroutine; it fetches the URL with WWW and
	/// only logs the body, returning nothing to the caller.
	/// </summary>
	public static IEnumerator GetURL_Content(string sURL)
	{
		if (string.IsNullOrEmpty (sURL))
		{
			
			Debug.LogError("sURL: " + sURL);
			yield break;
			
		}

		WWW	hs_get = new WWW (sURL);
		
		yield return hs_get;
		Debug.LogError("hs_get: " + hs_get.text);
		hs_get = null;
	}


	#endregion

	
	/// <summary>
	/// Reply to getFriendsFB. An SDK error returns before the list is touched; otherwise m_FBList
	/// is rebuilt from the "data" array. An exception after the Clear is logged and leaves the list
	/// empty or partly filled without raising m_bIsGettedFBFriendList.
	/// </summary>
	private void GetFriendCallback(IResult result)
	{
		Debug.Log("result==null: " + (result == null), Debug.PrintLevel.all);
		Debug.Log("resut.Text: " + result.RawResult, Debug.PrintLevel.all);
		Debug.Log("result.Error: " + result.Error, Debug.PrintLevel.all);
		if (string.IsNullOrEmpty(result.Error) == false)
		{
			Debug.LogError("result.Error: " + result.Error);
			return;
		}

		JSON jsonData = new JSON();
		try
		{
			jsonData.serialized = result.RawResult;
		}
		catch(Exception ex)
		{
			Debug.LogError("Facebook parse login data error: " + ex.ToString());
			
			return;
		}
		try
		{
			// Cleared before the rebuild so repeated calls do not pile up duplicate entries.
			userData.m_FBList.Clear();
			// 取得好友清單
			JSON[] _jsonList = jsonData.ToArray<JSON>("data");
			for(int iIndex = 0; iIndex < _jsonList.Length; ++iIndex)
			{
				SocialData temp = new SocialData();
				temp.m_sSocialID		= _jsonList[iIndex].ToString("id");
				temp.m_sName			= _jsonList[iIndex].ToString("name");
				temp.m_bHasInstalled	= _jsonList[iIndex].ToBoolean("installed");
				Debug.Log("[FB]GetFriendCallback: [id]: " + temp.m_sSocialID + ", [name]: " + temp.m_sName + ", [installed]: " + temp.m_bHasInstalled, Debug.PrintLevel.all);
			
				userData.m_FBList.Add(temp);
			}
			// Installed players are sorted first; the flags then tell other code that pictures and
			// the list are new, and the last flag makes Update send the friend query.
			userData.sortFBListByInstallFore();
			userData.m_bIsFriendFBPicUpdate = true;
			userData.m_bIsFBFriendListNew = true;
			m_bIsGettedFBFriendList = true;
		}
		catch(Exception ex)
		{
			Debug.LogError( ex.ToString() );
		}
	}
	
	/// <summary>
	/// Logs a Prime31 result and, when it is a Hashtable, each key with its value.
	/// </summary>
	private void testCompletionHandler( string error, object result )
	{
		Debug.Log("testCompletionHandler: " + result.ToString(), Debug.PrintLevel.all);
		if( error != null )
		{
			Debug.LogError(error);
		} else {
			Prime31.Utils.logObject( result );
			Debug.Log("Result: " + result.ToString(), Debug.PrintLevel.all);
			Hashtable ht	= result as Hashtable;
			if (ht	!= null)
			{
				ArrayList		keys = new ArrayList(ht.Keys);
				if (keys	!= null)
				{

					foreach (string skey in keys)
					{
						Debug.Log("skey: " + skey, Debug.PrintLevel.all);
						Debug.Log("ht[skey]: " + ht[skey], Debug.PrintLevel.all);
					}
				}

			}

		}
	}

	/// <summary>
	/// Returns immediately in the Unity editor; elsewhere it builds a title and message dictionary
	/// from localized text.
	/// </summary>
	public void inviteFriend()
	{
		if(Application.isEditor)
		{
			return;
		}
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add ("title",	MultLang.GetText(Txt.InviteTitle_FB));
		dic.Add ("message", MultLang.GetText(Txt.InviteContent_FB));
	}
	
	/// <summary>
	/// 臨時使用，為了解決web API限制
	/// </summary>
	public void inviteFriend(List<string> sTarget)
	{
		// Copies the ids into an array in list order for FB.AppRequest; a null list throws at
		// sTarget.Count.
		string[] strTargetArr = new string[sTarget.Count];
		int i = 0;
		foreach(string sFriendID in sTarget)
		{
			strTargetArr[i] = sFriendID;
			++i;
		}

		// Sends an app request with a fixed message and title; the outcome arrives in
		// InvitedFriendCallback.
		FB.AppRequest(
			("Welcome to " + "Golden-Tiger-Slot"),
			strTargetArr,
			null,
			null,
			null,
			"Thank you",
			"Golden-Tiger-Slot",
			InvitedFriendCallback		
			);
	}	
	
	
	/// <summary>
	/// 臨時使用，解決web API限制
	/// </summary>
	public void inviteFriend(string sTarget,string sFriendListStr)
	{
		
		// Split keeps empty entries and whitespace, so "a,,b" gives three ids including an empty
		// one and "a, b" keeps " b" with its leading space.
		string[]  friendListArr = sFriendListStr.Split(new string[] { "," }, StringSplitOptions.None);

		FB.AppRequest(
			("Welcome to " + "Golden-Tiger-Slot"),
			friendListArr,
			null,
			null,
			null,
			"Thank you",
			"Golden-Tiger-Slot",
			InvitedFriendCallback		
			);
	}	
	
	
	
	/// <summary>
	/// The cancelled field is reset first; if parsing throws, the exception is only logged and
	/// subscribers are not called.
	/// </summary>
	private void InvitedFriendCallback(IResult result)
	{
		try
		{
			m_isFacebookInviteCancelled = false;
			JSON temp = new JSON();
			temp.serialized = result.RawResult;
			
			Debug.LogError("FacebookDelegateFunc: " + temp.serialized);
			m_isFacebookInviteCancelled = temp.ToBoolean("cancelled");
			
			if (OnGetFacebookSendInviteCallBack != null)
			{
				OnGetFacebookSendInviteCallBack(m_isFacebookInviteCancelled);
			}

		}
		catch(Exception ex)
		{	
			Debug.LogError( ex.ToString() );
		}	
	}
	

	#region Norchcoder
	
	/// <summary>
	/// Frame rate is fixed at 60; Twitter handlers are subscribed before init so no Twitter event
	/// is missed.
	/// </summary>
	void Start () {
		Application.targetFrameRate = 60;
		// The Twitter plug-in answers through its manager's events (the tw* handlers below).
		TwitterManager.twitterInitializedEvent += twitterInitializedEvent;
		TwitterManager.loginSucceededEvent += twloginSucceededEvent;
		TwitterManager.loginFailedEvent += twloginFailedEvent;
		TwitterManager.requestDidFinishEvent += twrequestDidFinishEvent;
		TwitterManager.requestDidFailEvent += twrequestDidFailEvent;
		// m_bIsTwitterInited is set right after init returns, without waiting for
		// twitterInitializedEvent.
		TwitterAndroid.init(con_sTWITTER_ConsumerKey, con_sTWITTER_ConsumerSecret);
		m_bIsTwitterInited = true;
		Instance = this;
		m_bIsFirstBuild = true;
		Debug.Log("[SocialFriend] Start finish!", Debug.PrintLevel.all);
	}
	
	/// <summary>
	/// Each one-shot flag is cleared before it is acted on, so one request runs once. The order per
	/// frame is failure messages, deferred logouts, record save, then the friend query.
	/// </summary>
	void Update ()
	{
		#region Login relative
		bool isGuestLogin = false;
		string sLastLoginPlayerName = null;
		if (m_bIsFirstBuild)
		{
			m_bIsFirstBuild = false;
		}
		// event functions
		if(m_bIsLoginFBFail)
		{
			m_bIsLoginFBFail = false;
			// A saved last Facebook id makes the failure message use the guest variant: "" or null
			// gives false, any id gives true. Twitter and WeChat failures always pass false.
			sLastLoginPlayerName = LoginData.Instance.GetLastFacebookID();
			if(sLastLoginPlayerName == null || sLastLoginPlayerName == string.Empty)
			{
				isGuestLogin = false;
			}
			else
			{
				isGuestLogin = true;
			}
			
			m_pNetwork.SetLoginFailMsg(isGuestLogin);
		}
		////twitter
		if (m_bIsLoginTWITTERFail) 
		{
			m_bIsLoginTWITTERFail = false;
			m_pNetwork.SetLoginFailMsg(false);
		}
		////////wechat
		if (m_bIsLoginWECHATFail) 
		{
			m_bIsLoginWECHATFail = false;
			m_pNetwork.SetLoginFailMsg(false);
		}
		
		if(m_bIsSetFBLogout)
		{
			m_bIsSetFBLogout = false;
			LogoutFB();
		}
		if(m_bIsSetTWLogout)
		{
			m_bIsSetTWLogout = false;
			LogoutTWITTER();
		}
		if(m_bIsSetWCLogout)
		{
			m_bIsSetWCLogout = false;
			LogoutWECHAT();
		}
		
		if(m_bIsLoginSuccess_ShouldRecord)
		{
			m_bIsLoginSuccess_ShouldRecord = false;
			if(LoginData.Instance != null)
			{
				LoginData.Instance.SaveRecord();
			}
		}
		#endregion
		
		#region Add Friends
		if(m_bIsGettedFBFriendList)
		{
			m_bIsGettedFBFriendList = false;
			// Room left below a cap of 100 friends; e.g. 97 friends gives 3 and the query is sent,
			// while 100 or more sends nothing. The query carries every installed id, whatever the
			// room.
			int iNumOfRemainSpaceToAddFriend = 100 - userData.m_FriendsList.Count;
			
			//直接對fblist送出查詢好友指令
			if(iNumOfRemainSpaceToAddFriend > 0)
			{
				List<string> li_FBIDList = new List<string>(userData.getFBIDInstalledListFromFBList());
				Debug.Log("FBIDList: " + li_FBIDList + ",  FBIDList.Count: " + li_FBIDList.Count, Debug.PrintLevel.all);
				if(li_FBIDList != null)
				{
					if (li_FBIDList.Count > 0)
					{
						m_pNetwork.sendQueryFriends(li_FBIDList);
					}
				}
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Sends one add-friend request per Facebook entry that has player data, no relationship and no
	/// existing friend with that id, waiting a second after each send. It stops when Facebook login
	/// drops or once the send count exceeds the room left.
	/// </summary>
	IEnumerator CoroutineSendAddFriendByFBID()
	{
		List<SocialData> FBList = new List<SocialData>(userData.m_FBList);
		int iNumOfRemainSpaceToAddFriend = 100 - userData.m_FriendsList.Count;
		int iNumOfAddFriend = 0;
		for (int i = 0; i < FBList.Count && iNumOfAddFriend <= iNumOfRemainSpaceToAddFriend; )
		{
			if(!this.m_bIsFBLogin)
			{
				break;
			}
			SocialData scData = userData.m_FBList[i];
			if(scData.m_bHasPlayerData && scData.IsNoRelationship() && userData.getFriendIndexByFBID(scData.m_sSocialID) < 0)
			{
				m_pNetwork.sendAddFriendByFBID(scData.m_sSocialID);
				++iNumOfAddFriend;	
				// The wait follows a send only, so skipped entries cost no time.
				yield return new WaitForSeconds (1f);
			}
			++i;
		}
	}
	
	
	#region Facebook
	/// <summary>
	/// Clears Facebook, Twitter and the player's platform data before starting, so values from a
	/// previous account are not carried into this login.
	/// </summary>
	public void LoginFB(bool isLoginWithFBID = false)
	{
		m_bIsLoginWithFBID = isLoginWithFBID;

		Debug.Log("userData.setNotFBLogin();", Debug.PrintLevel.all);
		userData.setNotFBLogin();
		userData.ResetDALVEREXData();
		userData.ResetTwitterData();
		Debug.Log("resetFBValue", Debug.PrintLevel.all);
		resetFBValue();
		resetTWITTERValue();

		m_bIsLoggingFB = true;
		
		FBInitAndLogin();
	}
	
	/// <summary>
	/// With an SDK session already present it asks NetworkConnt for the Facebook data and skips
	/// FBLoginCallback. Otherwise it ends any session on an initialized SDK and logs in with the
	/// friends, email and birthday read permissions.
	/// </summary>
	private void FBInitAndLogin()
	{
		Debug.Log(" [SocialFriend] FB.IsLoggedIn = " + FB.IsLoggedIn, Debug.PrintLevel.all);
		if (FB.IsLoggedIn)
		{
			NetworkConnt.Instance.GetFBData();
			Debug.Log(" [SocialFriend]------------------- NetworkConnt.Instance.GetFBData------------------", Debug.PrintLevel.all);
		}
		else
		{
            if (FB.IsInitialized)
            {
                Debug.Log(" [SocialFriend] FB.Logout", Debug.PrintLevel.all);
                FB.LogOut();
            }
            List<string> sPublishPermission = new List<string>();
            sPublishPermission.Add("user_friends");
            sPublishPermission.Add("email");
            sPublishPermission.Add("user_birthday");

            FB.LogInWithReadPermissions(sPublishPermission, FBLoginCallback);
        }
	}
	
	/// <summary>
	/// A non-empty Error or a missing "user_id" counts as failure: state is reset and the fail flag
	/// is left for Update. Any exception falls back to a guest reconnect.
	/// </summary>
	private void FBLoginCallback(IResult result = null)
	{
		try
		{
			Debug.Log(" [SocialFriend]result==null: " + (result == null), Debug.PrintLevel.all);
			Debug.Log("resut.Text length: " + (result.RawResult != null ? result.RawResult.Length : 0), Debug.PrintLevel.all);
			Debug.Log("result.Error: " + result.Error, Debug.PrintLevel.all);
			JSON temp = new JSON();
			temp.serialized = result.RawResult;

			Debug.Log("[FBLoginCallback] before IsNullOrEmpty  --> " + temp.ToString("user_id"), Debug.PrintLevel.all);
			Debug.Log("[FBLoginCallback] [ FB.UserId] before IsNullOrEmpty --> " + (AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.UserId : ""), Debug.PrintLevel.all);
            if (string.IsNullOrEmpty(result.Error) == false || string.IsNullOrEmpty(temp.ToString("user_id")))
            {
                Debug.LogError("[ FBLoginCallback] result.Error: " + result.Error);
                resetFBValue();
                m_bIsLoginFBFail = true;
                return;
            }

			Debug.Log(" [SocialFriend] IsNullOrEmpty end", Debug.PrintLevel.all);
			Debug.Log("A Successfully logged in to Facebook", Debug.PrintLevel.all);
			JSON jsonData = new JSON();

			// Identifies the Facebook account to the game server for the GET_ARK_USER_DATA lookup.
			jsonData["from_type"] = "facebook";
			jsonData["from_id"] = AccessToken.CurrentAccessToken.UserId;

			Debug.Log("check m_bIsLoginWithFBID", Debug.PrintLevel.all);
			if(m_bIsLoginWithFBID)
			{
				NetworkConnt.Instance.m_bIsBind = false;
				getUserNameFB();
			}
			else
            {
                NetworkConnt.Instance.sendCmd(CMD.GET_ARK_USER_DATA, jsonData, CmdData.LEVEL.NORMAL, GetArkDataCallback);            
			}
			// resetFBValue also clears m_bIsFBLogin, so it must come before m_bIsFBLogin is set
			// true.
			m_bIsLoggingFB = false;
			resetFBValue();
			m_bIsFBLogin = true;
		}
		catch(Exception ex)
		{
			Debug.LogError(ex.ToString());

			NetworkForDisconnect.DoReconnt(LoginType.GuestLogin);
		}
	}
	
	/// <summary>
	/// On a non-Ok status or null data the error is logged and the Facebook chain ends here.
	/// Otherwise m_bIsBind is true when the "data" object has no "user_id", e.g. {} gives true and
	/// {"user_id":5} gives false, and the profile is then fetched.
	/// </summary>
	public void GetArkDataCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
	{
		if(status != Ark.ArkClient.ResultStatus.Ok || cmdData == null)
		{
			Debug.LogError("GetArkDataCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + 
			               " error=" + www.error + ", cmdData: " + (cmdData != null ? cmdData.serialized : ""));
			return;
		}
		
		try
		{
			JSON subJson = cmdData.ToJSON("data");
			NetworkConnt.Instance.m_bIsBind = !subJson.fields.ContainsKey("user_id");
			getUserNameFB();
		}
		catch (System.Exception ex)
		{
			Debug.LogError("GetArkDataCallback error : " + ex.ToString());
			return;
		}
	}
	
	/// <summary>
	/// These three setters only defer: the logout itself runs in Update on the next frame.
	/// </summary>
	public void SetLogoutFB()
	{
		Debug.Log("SetLogoutFB()", Debug.PrintLevel.all);
		m_bIsSetFBLogout = true;
	}
	public void SetLogoutTW()
	{
		Debug.Log("SetLogoutTW()", Debug.PrintLevel.all);
		m_bIsSetTWLogout = true;
	}
	public void SetLogoutWC()
	{
		Debug.Log("SetLogoutWC()", Debug.PrintLevel.all);
		m_bIsSetWCLogout = true;
	}
	/// <summary>
	/// Ends the SDK session and clears both Facebook and Twitter state and the player's platform
	/// data.
	/// </summary>
	public void LogoutFB()
	{
		Debug.Log("LogoutFB()", Debug.PrintLevel.all);
		Debug.Log("FB.Logout", Debug.PrintLevel.all);
		FB.LogOut();
		resetFBValue();
		resetTWITTERValue();
		userData.setNotFBLogin();
		userData.ResetDALVEREXData();
		userData.ResetTwitterData();
	}
	
	#endregion
	#region User Data
	/// <summary>
	/// Requests the current user's profile; AddFBData sets the fan-page flag from whether the reply
	/// holds a "likes" key.
	/// </summary>
	public void getUserNameFB()
	{
		Dictionary<string, string> dic_fixedParam = new Dictionary<string, string>();		
		dic_fixedParam.Add("fields", "id,first_name,last_name,name,email,birthday,gender,likes.target_id(YOUR_FACEBOOK_PAGE_ID)");
		
		FB.API("me",HttpMethod.GET, GetFBDataCallback, dic_fixedParam);
	}
	
	/// <summary>
	/// The profile is stored through AddFBData before Connect reads the id and token from
	/// PlayerData. Connect runs even if AddFBData skipped an incomplete reply, using whatever
	/// values PlayerData holds; any exception triggers a default reconnect.
	/// </summary>
	private void GetFBDataCallback(IResult result)
	{
		try
		{	
			Debug.Log("LoginFB()", Debug.PrintLevel.all);
			
			LoginData.Instance.SaveLastConnectType(dalverex.ark.SocialNetworks.FACEBOOK);
			
			Debug.Log("setTryLoginType", Debug.PrintLevel.all);
			m_pNetwork.setTryLoginType(LoginType.FacebookLogin); //清除guest登入資料也需要時間，所以先紀錄這次的登入方式以免互相影響
			
			JSON jsonData = new JSON();
			jsonData.serialized = result.RawResult;	
			AddFBData(jsonData);
			
			m_pNetwork.Connect(dalverex.ark.SocialNetworks.FACEBOOK, userData.m_sFBID, userData.m_sFBAccessToken, (uint)userData.m_uiFBExpire);
			m_bIsLoginSuccess_ShouldRecord = true;
		}
		catch(Exception ex)
		{
			Debug.LogError(ex.ToString());
			NetworkForDisconnect.DoReconnt(LoginType.Default);
		}
	}
	
	/// <summary>
	/// Acts only when both "id" and "name" are present; otherwise PlayerData is untouched. Gender
	/// "male" gives 1 and anything else, including a missing value, gives 2.
	/// </summary>
	public void AddFBData(JSON json)
	{
		Debug.Log("AddFBData Result: " + json.serialized, Debug.PrintLevel.all);
		if( json.fields.ContainsKey("id") && json.fields.ContainsKey("name"))
		{
			NetworkConnt.Instance.m_thirdPartyJson = json;
			userData.m_sFBID = json.ToString("id");
			userData.m_sNickName = json.ToString("name");
			userData.m_sLastName = json.ToString("last_name");
			userData.m_sFirstName = json.ToString("first_name");	
			userData.m_sEMail = json.ToString("email");
			if(json.fields.ContainsKey("birthday"))
			{
				// Parsed with the invariant culture, so "03/15/1990" reads as 15 March 1990;
				// without a "birthday" key the earlier value stays.
				userData.m_DataBirthday = Convert.ToDateTime(json.ToString("birthday"), System.Globalization.CultureInfo.InvariantCulture);
			}
			userData.m_iGender = ((json.ToString("gender") == "male" ) ? 1 : 2);
			m_sFBNickName=  json.ToString("name");
			if(json.fields.ContainsKey("likes"))
			{
				m_bIsLikeFBFansWeb = true;
			}
			else
			{
				m_bIsLikeFBFansWeb = false;
			}

			Debug.Log("user m_bIsLikeFBFansWeb: " + m_bIsLikeFBFansWeb, Debug.PrintLevel.all);
			Debug.Log("userData.m_sFBID: " + userData.m_sFBID, Debug.PrintLevel.all);
			Debug.Log("userData.m_sNickName: " + userData.m_sNickName, Debug.PrintLevel.all);
			Debug.Log("m_sFBNickName: " + m_sFBNickName, Debug.PrintLevel.all);
			Debug.Log("userData.m_sEMail: " + userData.m_sEMail, Debug.PrintLevel.all);
			Debug.Log("userData.m_DataBirthday: " + userData.m_DataBirthday, Debug.PrintLevel.all);
			Debug.Log("userData.m_DataBirthday: " + string.Format("{0:yyyyMMdd}", userData.m_DataBirthday), Debug.PrintLevel.all);
			Debug.Log("userData.m_iGender: " + userData.m_iGender, Debug.PrintLevel.all);			
			
            // Needs a current access token; a null token throws here, and GetFBDataCallback's
            // handler catches it. m_uiFBExpire is logged but not assigned here.
            userData.m_sFBAccessToken = AccessToken.CurrentAccessToken.TokenString;
			Debug.Log("userData.m_sFBAccessToken: " + (string.IsNullOrEmpty(userData.m_sFBAccessToken) ? "<empty>" : "<set>"), Debug.PrintLevel.all);

			Debug.Log("userData.m_uiFBExpire: " + userData.m_uiFBExpire, Debug.PrintLevel.all);
		}
	}
	
	/// <summary>
	/// Does nothing before a successful Facebook login. StopCoroutine with a name only stops a
	/// coroutine that was started by that name.
	/// </summary>
	public void getFriendsFB()
	{
		if(!m_bIsFBLogin)
		{
			return;
		}
		m_bSendGetFriend = true;
		Debug.Log("Facebook getFriendsFB", Debug.PrintLevel.all);
		
		StopCoroutine("DownloadFriendPic");
		Dictionary<string, string> dic_fixedParam = new Dictionary<string,string>();
		dic_fixedParam.Add("fields", "id,name,installed");
		
		FB.API("me/friends", HttpMethod.GET, GetFriendCallback, dic_fixedParam);	

	}
	#endregion


    /// <summary>
    /// The polled path is the document folder joined to the screenshot file name, so the capture
    /// has to land there for the coroutine to finish.
    /// </summary>
    public void postImageOnFB(string sContent)
	{	
		string pathToImage = GameManager.st_sDocumentFolder + "/" + con_sScreenshot;
		string screenshotFilename = con_sScreenshot;
		StartCoroutine(_postImageOnFB(pathToImage, screenshotFilename, sContent));

	}
	
	/// <summary>
	/// The old screenshot is deleted first so the poll waits for the new capture instead of finding
	/// the last one. Only IOException is caught, and if the file never appears the coroutine keeps
	/// waiting frame after frame.
	/// </summary>
	IEnumerator _postImageOnFB(string sPathToImage,string sScreenshotFilename, string sContent)
	{
		Debug.Log("postImage() - begin", Debug.PrintLevel.all);
		try{
			System.IO.File.Delete(sPathToImage);
		}catch(System.IO.IOException e)
		{
			System.Console.WriteLine(e.Message);  
		}
		
		Application.CaptureScreenshot(sScreenshotFilename);//截圖到 Path
		
		while(!System.IO.File.Exists(sPathToImage))
		{
			yield return null;
		}
		
		byte[] bytes = System.IO.File.ReadAllBytes(sPathToImage);
		Debug.Log("postImage() - end", Debug.PrintLevel.all);
	}	
	
	/// <summary>
	/// Must be started with StartCoroutine; it waits fSecs before posting.
	/// </summary>
	IEnumerator postImageOnFBByDelaySecs(string sContent, float fSecs)
	{
		
		WaitForSeconds wait1sec = new WaitForSeconds(fSecs);
		yield return wait1sec;
		
		postImageOnFB(sContent);
	}
	
	
	#region Facebook Delegate
	/// <summary>
	/// Sets the same flags as a successful FBLoginCallback, then fetches the profile and friends;
	/// getFriendsFB needs m_bIsFBLogin true, so the flag must be set first.
	/// </summary>
	void sessionOpenedEvent()
	{
		Debug.Log("A Successfully logged in to Facebook", Debug.PrintLevel.all);
		
		try
		{
			m_bIsLoggingFB = false;
			resetFBValue();
			m_bIsFBLogin = true;
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.Message);
			Debug.LogError(ex.StackTrace);
		}
		
		getUserNameFB();
		getFriendsFB();
	}
	
	public void sessionOpenedEventForWebplayer(string fbId, string fbToken, uint fbExpire)
	{
		Debug.Log("A Successfully logged in to Facebook", Debug.PrintLevel.all);
	}
    
	public void web_onGetFBData()
	{

	}
    public void web_onGetFBFriend(string strData)
    {
        Debug.Log("SocialFriend.cs:web_onGetFBFriend:" + strData, Debug.PrintLevel.all);
    }
	
	/// <summary>
	/// Resets Facebook state and leaves the fail flag for Update to show the failure message.
	/// </summary>
	void loginFailedEvent(Prime31.P31Error error)
	{
		Debug.Log("A Facebook login failed: " + error, Debug.PrintLevel.all);
		resetFBValue();
		userData.setNotFBLogin();
		m_bIsLoginFBFail = true;		
	}

	/// <summary>
	/// This handler and the ones that follow only log what they receive.
	/// </summary>
	void dialogFailedEvent(Prime31.P31Error error)
	{
		Debug.Log("A dialogFailedEvent: " + error, Debug.PrintLevel.all);
	}
	
	void facebokDialogCompleted(string sURL)
	{
		Debug.Log("A facebokDialogCompleted: " + sURL, Debug.PrintLevel.all);
	}
	
	void dialogDidNotCompleteEvent()
	{
		Debug.Log("A facebookDialogDidntComplete", Debug.PrintLevel.all);
	}
	
	void graphRequestCompletedEvent(object obj)
	{
		Debug.Log("A graphRequestCompletedEvent", Debug.PrintLevel.all);
		Prime31.Utils.logObject(obj);
	}
	
	void facebookCustomRequestFailed(Prime31.P31Error error)
	{
		Debug.Log("A facebookCustomRequestFailed failed: " + error, Debug.PrintLevel.all);
	}
	
	void facebookComposerCompletedEvent(bool didSucceed)
	{
		Debug.Log("A facebookComposerCompletedEvent did succeed: " + didSucceed, Debug.PrintLevel.all);
	}
	
	void reauthorizationSucceededEvent()
	{
		Debug.Log("A reauthorizationSucceededEvent", Debug.PrintLevel.all);
	}
	
	void reauthorizationFailedEvent(Prime31.P31Error error)
	{
		Debug.Log("A reauthorizationFailedEvent: " + error, Debug.PrintLevel.all);
	}
	#endregion
	
	void OnEnable()
	{
	}

	void OnDisable()
	{
	}
	#endregion
	
	#region Twitter
	private bool m_bIsSetTWLogout			= false;
	/// <summary>
	/// Set in Start; LoginTWITTER refuses to run while it is false.
	/// </summary>
	private bool m_bIsTwitterInited			= false;
	private bool m_bIsTwitterLogin			= false;
	public bool m_bIsLoggingTWITTER			= false;
	public bool m_bIsLoginTWITTERFail		= false;
	
	private const string con_sTWITTER_ConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
	private const string con_sTWITTER_ConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
	
	public void resetTWITTERValue()
	{
		m_bIsLoggingTWITTER			= false;
		m_bIsTwitterLogin			= false;
		m_bIsLoginTWITTERFail		= false;
	}
	
	
	/// <summary>
	/// Refuses before init. It records Twitter as the last connect type, clears all three networks'
	/// state and player data, then shows the login dialog, whose outcome arrives in
	/// twloginSucceededEvent or twloginFailedEvent.
	/// </summary>
	public void LoginTWITTER()
	{
		Debug.Log("LoginTWITTER()", Debug.PrintLevel.all);
		if(!m_bIsTwitterInited)
		{
			Debug.LogWarning("Not Initialized");
			return;
		}
		
		LoginData.Instance.SaveLastConnectType(dalverex.ark.SocialNetworks.TWITTER);

		resetFBValue();
		resetTWITTERValue();
		resetWECHATValue();
		userData.setNotFBLogin();	
		userData.ResetDALVEREXData();
		userData.ResetTwitterData();
		userData.ResetWECHATData();
		m_pNetwork.setTryLoginType(LoginType.TWITTERIDLogin);
		
		m_bIsLoggingTWITTER = true;
		TwitterAndroid.showLoginDialog();
	}
	
	/// <summary>
	/// Clears local state for all three networks and the player's platform data; no SDK call is
	/// made.
	/// </summary>
	public void LogoutTWITTER()
	{
		Debug.Log("LogoutFB()", Debug.PrintLevel.all);
		resetFBValue();
		resetTWITTERValue();
		resetWECHATValue();
		userData.setNotFBLogin();
		userData.ResetDALVEREXData();
		userData.ResetTwitterData();
		userData.ResetWECHATData();
	}
	
	
	/// <summary>
	/// Returns before the Twitter sign-in succeeds; the reply arrives in twrequestDidFinishEvent.
	/// </summary>
	public void getUserTwitterData()
	{
		if(!m_bIsTwitterLogin)
		{
			Debug.LogWarning("Not Twitter Login");
			return;
		}
		// The account's id, screen name and picture: twrequestDidFinishEvent connects with them.
		TwitterAndroid.performRequest("get", "/1.1/account/verify_credentials.json", null);
	}
	
	/// <summary>
	/// Empty URLs return at once; the file is fetched when the cached picture is missing or bForce
	/// is set, and saved as the screen name plus ".jpg".
	/// </summary>
	public void DownloadTWPic(string sTWPicURL, string sScreenName, bool bForce = false)
	{
		if (string.IsNullOrEmpty (sTWPicURL))
		{
			return;
		}
		
		string FolderPath = null;
		string saveFile = null;
		
		// 若圖片已存在，除非強制，不再重疊
		if(!System.IO.File.Exists(PlayerData.getTWPicPath(sScreenName)) || bForce)
		{
			Debug.Log("DownloadTWPic: " + sScreenName, Debug.PrintLevel.all);
			FolderPath = PlayerData.getTWPicPath(sScreenName);
			saveFile = sScreenName + ".jpg";
			StartCoroutine(NetworkForDownload.FileDownload(sTWPicURL,  FolderPath, saveFile ));
		}
	}
	
	
	#region Twitter Delegate
	void twitterInitializedEvent()
	{
		Debug.Log("Successfully Twitter init", Debug.PrintLevel.all);
	}
	
	/// <summary>
	/// The user name stands as Twitter ID until twrequestDidFinishEvent replaces it with "id_str".
	/// m_bIsTwitterLogin must be true before getUserTwitterData, which returns otherwise.
	/// </summary>
	void twloginSucceededEvent(string username)
	{
		Debug.Log("Successfully logged in to Twitter: " + username, Debug.PrintLevel.all);
		m_bIsLoggingTWITTER = false;
		
		userData.m_sTwitterID = username;
		
		userData.m_bIsTwitterLogin = true;
		m_bIsLoginSuccess_ShouldRecord = true;
		
		
		m_bIsTwitterLogin = true;	
		Debug.Log("SocialFriend.m_bIsTwitterLogin: " + m_bIsTwitterLogin, Debug.PrintLevel.all);
		getUserTwitterData();
		
	}
	
	/// <summary>
	/// Clears Twitter state and raises the fail flag, which Update shows with the non-guest
	/// message.
	/// </summary>
	void twloginFailedEvent(string error)
	{
		Debug.Log("Twitter login failed: " + error, Debug.PrintLevel.all);
		resetTWITTERValue();
		userData.ResetTwitterData();
		m_bIsLoggingTWITTER = false;
		m_bIsLoginTWITTERFail = true;	
		m_bIsTwitterLogin = false;	
		Debug.Log("SocialFriend.m_bIsTwitterLogin: " + m_bIsTwitterLogin, Debug.PrintLevel.all);
	}
	
	/// <summary>
	/// Any finished request whose result is a dictionary leads to a Connect using the Twitter ID
	/// with an empty token and zero expiry. A non-dictionary result is only logged.
	/// </summary>
	void twrequestDidFinishEvent( object result )
	{
		Debug.Log("requestDidFinishEvent", Debug.PrintLevel.all);
		
		try
		{
			if (result != null)
			{
				Debug.Log("result != null", Debug.PrintLevel.all);
				Prime31.Utils.logObject( result );
				IDictionary dic = result as IDictionary;
				if (dic != null)
				{
					if (dic.Contains("id_str"))
					{
						userData.m_sTwitterID = Convert.ToString(dic["id_str"]);
					}
					
					if (dic.Contains("screen_name"))
					{
						userData.m_sTwitterScreenName = Convert.ToString(dic["screen_name"]);
					}
					
					if (dic.Contains("profile_image_url"))
					{
						// Backslashes are stripped from the URL, then "_normal" is removed for the
						// full-size picture, e.g. ".../abc_normal.jpg" becomes ".../abc.jpg".
						userData.m_sTwitterNormalPicURL = Convert.ToString(dic["profile_image_url"]).Replace("\\", "");//normal-size (48x48) url
						userData.m_sTwitterPicURL = userData.m_sTwitterNormalPicURL.Replace("_normal" , ""); //original url
						
					}
					Debug.Log("userData.m_sTwitterID: " + userData.m_sTwitterID, Debug.PrintLevel.all);
					Debug.Log("userData.m_sTwitterScreenName: " + userData.m_sTwitterScreenName, Debug.PrintLevel.all);
					Debug.Log("userData.m_sTwitterNormalPicURL: " + userData.m_sTwitterNormalPicURL, Debug.PrintLevel.all);
					Debug.Log("userData.m_sTwitterPicURL: " + userData.m_sTwitterPicURL, Debug.PrintLevel.all);
					
					m_pNetwork.Connect(dalverex.ark.SocialNetworks.TWITTER, userData.m_sTwitterID,
					                              "", 0);


					m_bIsLoginSuccess_ShouldRecord = true;
				} else
				{
					Debug.Log("dic == null ", Debug.PrintLevel.all);
				}
			}
		} catch(Exception ex)
		{
			Debug.LogError(ex.Message);
			Debug.LogError(ex.StackTrace);
		}
	}
	
	
	/// <summary>
	/// Same clean-up as a login failure, so Update shows the failure message.
	/// </summary>
	void twrequestDidFailEvent( string error )
	{
		Debug.Log("requestDidFailEvent: " + error, Debug.PrintLevel.all);
		resetTWITTERValue();
		userData.ResetTwitterData();
		m_bIsLoggingTWITTER = false;
		m_bIsLoginTWITTERFail = true;	
		m_bIsTwitterLogin = false;	
		Debug.Log("SocialFriend.m_bIsTwitterLogin: " + m_bIsTwitterLogin, Debug.PrintLevel.all);
	}
	#endregion
	#endregion
	
	#region OTHER_SOCIAL_NETWORK
	private bool m_bIsSetWCLogout			= false;
	private bool m_bIsWECHATInited			= false;
	private bool m_bIsWECHATLogin			= false;
	public bool m_bIsLoggingWECHAT			= false;
	public bool m_bIsLoginWECHATFail		= false;

	/// <summary>
	/// Filled by RetrieveToken from the token reply.
	/// </summary>
	public string m_sAccessToken = string.Empty;
	public string m_sRefreshToken = string.Empty;
	public string m_sOpenID = string.Empty;
	#region WeChat
	public void resetWECHATValue()
	{
		m_bIsLoggingWECHAT				= false;
		m_bIsWECHATLogin					= false;
		m_bIsLoginWECHATFail			= false;
	}
	/// <summary>
	/// Created lazily by Init, which LoginWECHAT calls before using it.
	/// </summary>
	WeChatPlugin wechatplugin;
	/// <summary>
	/// The handler is subscribed before GetToken so its reply is not missed, and it unsubscribes
	/// itself when the reply arrives.
	/// </summary>
	public void LoginWECHAT()
	{
		Init();
		Debug.Log("LoginWECHAT()", Debug.PrintLevel.all);
		
		LoginData.Instance.SaveLastConnectType(dalverex.ark.SocialNetworks.WECHAT);
		
		resetFBValue();
		resetTWITTERValue();
		resetWECHATValue();
		userData.setNotFBLogin();
		userData.ResetDALVEREXData();
		userData.ResetWECHATData();
		userData.ResetTwitterData();
		m_pNetwork.setTryLoginType(LoginType.WECHATLogin);
		m_bIsLoggingWECHAT = true;
		WeChatPlugin.WechatRequestFinished += HandleWechatRequestFinished;
		wechatplugin.GetToken(con_sWECHAT_AppID, con_sWECHAT_AppSecret, 30000);
	}
	const string con_sWECHAT_AppID = "YOUR_WECHAT_APP_ID";
	const string con_sWECHAT_AppSecret = "YOUR_WECHAT_APP_SECRET";
	/// <summary>
	/// Creates the plugin once and makes sure a WeChatManager-tagged object exists, instantiating
	/// the Resources prefab of that name when none is found; a missing prefab leaves nothing
	/// created.
	/// </summary>
	void Init()
	{
		if(wechatplugin == null)wechatplugin = new WeChatPlugin();
		GameObject WechatM = GameObject.FindGameObjectWithTag("WeChatManager");
		if(WechatM == null)
		{
			Debug.Log("===WeChat=== Cant find WeChatManafer!!! generate it!!",Debug.PrintLevel.all);
			UnityEngine.Object prefab = Resources.Load("WeChatManager");
			if (prefab != null) 
			{		
				WechatM = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			}
			
		}
	}
	
	/// <summary>
	/// Status 0 raises the fail flag for Update; status 1 marks the player signed in and treats
	/// result as the token URL. Other statuses only unsubscribe and log.
	/// </summary>
	void HandleWechatRequestFinished( int status,string result)
	{
		Debug.Log("===WeChat=== [HandleWechatRequestFinished] status: " + status + " result: "+ result, Debug.PrintLevel.all);
		WeChatPlugin.WechatRequestFinished-=HandleWechatRequestFinished;

		if (status == 0)
		{
			m_bIsLoginWECHATFail = true;
			Debug.Log("===WeChat=== login fail! result: " + result, Debug.PrintLevel.all);
		}
		else if (status == 1)
		{
			m_bIsWECHATLogin = true;
			userData.m_bIsWeChatLogin = true;   // the player's sign-in, as Twitter's sets m_bIsTwitterLogin
			StartCoroutine(RetrieveToken(result));
		}
	}
	/// <summary>
	/// Reply to CheckToken: it unsubscribes itself, logs on status 0 and fetches the result URL on
	/// status 1.
	/// </summary>
	private void WechatSuccessfulCallBack(int status,string result)
	{
		WeChatPlugin.WechatRequestFinished-=WechatSuccessfulCallBack;
		if (status == 0)
		{
			
			Debug.Log("===WeChat=== Check Token call Back: " + result, Debug.PrintLevel.all);
		}
		
		
		if (status == 1)
		{
			StartCoroutine(RetreveURLDataGET(result));
		}
		

	}
	/// <summary>
	/// A reply without "access_token" resets WeChat state and raises the fail flag. Otherwise the
	/// tokens are stored, the server connection is opened with the open id and access token, and
	/// the check is started.
	/// </summary>
	IEnumerator RetrieveToken( string url)
	{
		WWW w = new WWW (url);
		yield return w;
		Debug.Log("===WeChat=== Retrieve Token: " + (string.IsNullOrEmpty(w.text) ? "<empty>" : "<received>"), Debug.PrintLevel.all);
		JSONObject resultData = new 	JSONObject(w.text);
		if (!resultData.HasField("access_token"))
		{
			resetWECHATValue();
			userData.ResetWECHATData();
			m_bIsLoginWECHATFail = true;
			yield break;
		}
		
		m_sAccessToken = resultData.GetField ("access_token").str;
		m_sRefreshToken = resultData.GetField ("refresh_token").str;
		m_sOpenID = resultData.GetField ("openid").str;
		
		userData.m_sWeChatOpenId = m_sOpenID;
		userData.m_sWeChatToken = m_sAccessToken;
		
		Debug.Log("===WeChat=== [Retrieve Token]OpenID:  " + m_sOpenID, Debug.PrintLevel.all);
		Debug.Log("===WeChat=== [Retrieve Token]AccessToken:  " + (string.IsNullOrEmpty(m_sAccessToken) ? "<empty>" : "<set>"), Debug.PrintLevel.all);
		NetworkConnt.Instance.Connect(dalverex.ark.SocialNetworks.WECHAT, userData.m_sWeChatOpenId,
		                              userData.m_sWeChatToken, 0);
		
		// Subscribed before CheckToken so its reply is caught.
		WeChatPlugin.WechatRequestFinished+=WechatSuccessfulCallBack;
		wechatplugin.CheckToken(userData.m_sWeChatToken, userData.m_sWeChatOpenId);
	}
	
	/// <summary>
	/// Must be started with StartCoroutine; it fetches the URL and only logs the body.
	/// </summary>
	IEnumerator RetreveURLDataGET(string url)
	{
		WWW w = new WWW (url);
		yield return w;
		Debug.Log("===WeChat=== RetreveURLDataGET: " + w.text, Debug.PrintLevel.all);
	}
	
	/// <summary>
	/// Clears local state for all three networks and the player's platform data, the same reset as
	/// LogoutTWITTER.
	/// </summary>
	public void LogoutWECHAT()
	{
		Debug.Log("LogoutWECHAT()", Debug.PrintLevel.all);
		resetFBValue();
		resetTWITTERValue();
		resetWECHATValue();
		userData.setNotFBLogin();
		userData.ResetDALVEREXData();
		userData.ResetTwitterData();
		userData.ResetWECHATData();
	}
	
	#endregion
	#endregion
}
