/*
 * Drives the client's connection and login to the Ark backend and keeps the flags that callers
 * poll to learn which server replies have arrived. setGameSetting builds the agent settings from
 * the network config. Connect or ReConnect then goes through DoConnect to Login, which picks a
 * guest, Facebook login or Facebook bind request. LoginCallback stores the returned Ark id and
 * token and calls sendLogin only on success; every failure goes through SetDisconnect. The agent
 * failure handlers drop commands on the ignore list, re-login on an invalid-status error, or queue
 * the failed command for resend. m_SocialSettings is shared state: Connect sets it and the
 * re-login path reuses it.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using dalverex.ark;
using Facebook.Unity;
using Ark;

public partial class NetworkConnt
{
	/// <summary>
	/// Progress flags that other code polls through the getters below. SetDisconnect, ReConnect and
	/// AgentLogin all clear the connecting and login pair, so a new attempt never starts with a
	/// stale "login done" state.
	/// </summary>
	private bool m_bIsConnecting = false;
	private bool m_bIsCmdLogin = false;
	private bool m_bIsCmdLoginEnd = false;
	private bool m_bIsGetingFriends = false;
	private bool m_bIsGetingGifts = false;
	private bool m_bIsUpdatingUserInfo = false;
	private bool m_bIsUserInfoReceived = false;
	private bool m_bIsGamesInfoReceived = false;
	private bool m_bIsTableGamesInfoReceived = false;
	private bool m_bIsStartGameReceived = false; //因大廳startGame時網路不好，會導致loading畫面消失，進入遊戲會沒有資料
	private bool m_bIsTourStartGameReceived = false; //因大廳startGame時網路不好，會導致loading畫面消失，進入遊戲會沒有資料
	private bool m_bIsEnterBonusReceived = false;	//收到進入bonus
	private bool m_bIsHandlingDataReceived = false;
	private bool m_bIsEnterSpGameReceived = false;	//收到得到進入特殊小遊戲
	private bool m_bIsStartSpGameReceived = false;	//收到得到跑小遊戲結果
	private bool m_bIsEnterFeverGameReceived = false;	//收到得到進入fever
	private bool m_bIsGetCouponsRecevied = false;	//收到得coupons
	private bool m_bIsQueryFriendReceived = false;	//收到詢問朋友狀況
	private bool m_bIsPromoInfoReceived = false;    //收到拿到促銷訊息
	private bool m_bIsLoginFail = false;    //收到登入失敗訊息
	private bool m_bIsStartGameFail = false;    //收到startgame失敗訊息
	private bool m_bIsGetSocialHint = false;	//收到拿到活動公告
	private bool m_bIsGetServerWebSite = false;  // GM清單
	private bool m_bIsGetGameRankReceived = false;	// 拿到排行榜資料
	private bool m_bIsGetItemInfoReceived = false;	// 拿到shop物品
	private bool m_bIsGetFriendReceived = false;  // 拿到朋友
	private bool m_bIsCollectCouponReceived = false;
	private bool m_bIsLinkRewardReceived = false;  // 領取連線推薦獎勵
	private bool m_bIsGetNewbiePackInfoReceived = false; //拿新手禮包資料
	/// <summary>
	/// Result code of the last start-game request, set and read through StartGameFailStatus; it
	/// stays default_code until something assigns it.
	/// </summary>
	private CodeStatus m_StartGameCodeStatus = CodeStatus.default_code;

	private DownloadAssetsLevel m_eThirdPartyLoginingLevel = DownloadAssetsLevel.Default;
	private ChangeToLoadingLogo mChangeToLoadingLogo;
	private ChangeToLoginLoadingLogo mChangeToLoginLoadingLogo;
	
	/// <summary>
	/// Swaps in a new, empty args object instead of clearing the old one. A caller that kept the
	/// old reference still sees the previous round's data, and getters called after this return the
	/// empty object. The other reset methods below work the same way.
	/// </summary>
	public void resetMGHostVer2StartGameArgs()
	{
		m_startGameVer2Args = null;
		m_startGameVer2Args = new ReceiveMGHostVer2StartGameArgs();
	}

	public ReceiveTourVer2StartGameArgs getTourVer2StartGameArgs()
	{
		return m_tourVer2StartGameArgs;
	}

	public void resetTourVer2StartGameArgs()
	{
		m_tourVer2StartGameArgs = null;
		m_tourVer2StartGameArgs = new ReceiveTourVer2StartGameArgs();
	}

	public ReceiveGridStartGameArgs getGridStartGameArgs()
	{
		return m_gridStartGameArgs;
	}

	public void resetGridStartGameArgs()
	{
		m_gridStartGameArgs = null;
		m_gridStartGameArgs = new ReceiveGridStartGameArgs();
	}

	public ReceiveTourGridStartGameArgs getTourGridStartGameArgs()
	{
		return m_tourGridStartGameArgs;
	}

	public void resetTourGridStartGameArgs()
	{
		m_tourGridStartGameArgs = null;
		m_tourGridStartGameArgs = new ReceiveTourGridStartGameArgs();
	}

	public ReceiveStartGameArgs getStartGameArgs()
	{
		return m_startGameArgs;
	}
	
	public ReceiveTourStartGameArgs getTourStartGameArgs()
	{
		return m_tourStartGameArgs;
	}
	
	public void resetStartGameArgs()
	{
		m_startGameArgs = null;
		m_startGameArgs = new ReceiveStartGameArgs();																 
	}

	public void resetTourStartGameArgs()
	{
		m_tourStartGameArgs = null;
		m_tourStartGameArgs = new ReceiveTourStartGameArgs();
	}

	public bool getIsConnecting()
	{
		return m_bIsConnecting;
	}
	public bool getIsCmdLogin()
	{
		return m_bIsCmdLogin;
	}

	public bool getIsCmdLoginEnd()
	{
		return m_bIsCmdLoginEnd;
	}

	public bool getIsGetingFriends()
	{
		return m_bIsGetingFriends;
	}

	public bool getIsGetingGifts()
	{
		return m_bIsGetingGifts;
	}

	public bool getIsUpdatingUserInfo()
	{
		return m_bIsUpdatingUserInfo;
	}
	public bool getIsUserInfoReceived()
	{
		return m_bIsUserInfoReceived;	
	}
	public bool getIsGamesInfoReceived()
	{
		return m_bIsGamesInfoReceived;	
	}
	public bool getIsTableGamesInfoReceived()
	{
		return m_bIsTableGamesInfoReceived;	
	}
	public bool getIsStartGameReceived()
	{
		return m_bIsStartGameReceived;	
	}
	public bool getIsTourStartGameReceived()
	{
		return m_bIsTourStartGameReceived;
	}
	
	public bool getIsEnterBonusReceived()
	{
		return m_bIsEnterBonusReceived;	
	}
	
	public bool getIsHandlingDataReceived()
	{
		return m_bIsHandlingDataReceived;
	}

	public bool getIsEnterSpGameReceived()
	{
		return m_bIsEnterSpGameReceived;
	}

	public bool getIsStartSpGameReceived()
	{
		return m_bIsStartSpGameReceived;
	}

	public bool getIsGetCouponsReceived()
	{
		return m_bIsGetCouponsRecevied;	
	}

	public bool getIsQueryFriendReceived()
	{
		return m_bIsQueryFriendReceived;
	}

	public bool getIsPromoInfoReceived()
	{
		return m_bIsPromoInfoReceived;
	}
	
	public bool getIsLoginFail()
	{
		return m_bIsLoginFail;
	}
	
	public bool getIsStartGameFail()
	{
		return m_bIsStartGameFail;
	}

	public bool getIsSocialHint()
	{
		return m_bIsGetSocialHint;
	}

	public bool getIsGetServerWebSite()
	{
		return m_bIsGetServerWebSite;
	}

	public bool getIsGetGameRank()
	{
		return m_bIsGetGameRankReceived;
	}

	public bool getIsGetItemInfoReceived()
	{
		return m_bIsGetItemInfoReceived;
	}

	public bool getIsGetFriendsReceived()
	{
		return m_bIsGetFriendReceived;
	}
	public bool getIsEnterFeverGameReceived()
	{
		return m_bIsEnterFeverGameReceived;
	}
	public bool getIsCollectCouponReceived()
	{
		return m_bIsCollectCouponReceived;
	}

	public bool getIsLinkRewardReceived()
	{
		return m_bIsLinkRewardReceived;
	}

	public bool getIsGetNewbiePackInfoReceived()
	{
		return m_bIsGetNewbiePackInfoReceived;
	}
    //設置 StartGame 返回數據(不應該用Startgame 這樣拿)
    public CodeStatus StartGameFailStatus
    {
        get { return m_StartGameCodeStatus; }
        set { m_StartGameCodeStatus = value; }
    }

	/// <summary>
	/// The setters log every change, so the order of replies can be traced in the log.
	/// setIsQueryFriendReceived below does not log.
	/// </summary>
	public void setIsUserInfoReceived(bool bIsUserInfoReceived)
	{
		Debug.Log("setIsUserInfoReceived: " + bIsUserInfoReceived);
		m_bIsUserInfoReceived = bIsUserInfoReceived;
	}
	
	public void setIsGamesInfoReceived(bool bIsGamesInfoReceived)
	{
		Debug.Log("setIsGamesInfoReceived: " + bIsGamesInfoReceived);
		m_bIsGamesInfoReceived = bIsGamesInfoReceived;
	}
	
	public void setIsTableGamesInfoReceived(bool bIsTableGamesInfoReceived)
	{
		Debug.Log("setIsTableGamesInfoReceived: " + bIsTableGamesInfoReceived);
		m_bIsTableGamesInfoReceived = bIsTableGamesInfoReceived;
	}
	
	public void setIsStartGameReceived(bool bIsStartGameReceived)
	{
		Debug.Log("setIsStartGameReceived: " + bIsStartGameReceived);
		m_bIsStartGameReceived = bIsStartGameReceived;
	}

	public void setIsTourStartGameReceived(bool bIsTourStartGameReceived)
	{
		Debug.Log("setIsTourStartGameReceived: " + bIsTourStartGameReceived);
		m_bIsTourStartGameReceived = bIsTourStartGameReceived;
	}
	
	public void setIsEnterBonusReceived(bool bIsEnterBonusReceived)
	{
		Debug.Log("setIsEnterBonusReceived: " + bIsEnterBonusReceived);
		m_bIsEnterBonusReceived = bIsEnterBonusReceived;
	}

	public void setIsQueryFriendReceived(bool bIsQueryFriendReceived)
	{
		m_bIsQueryFriendReceived = bIsQueryFriendReceived;
	}

	public void setIsGameRankReceived(bool bIsGetGameRankReceived)
	{
		Debug.Log("setIsGameRankReceived: " + bIsGetGameRankReceived);
		m_bIsGetGameRankReceived = bIsGetGameRankReceived;
	}

	public void setIsStartGameFail(bool bIsStartGameFail)
	{
		Debug.Log("setIsStartGameFail: " + bIsStartGameFail);
		m_bIsStartGameFail = bIsStartGameFail;
	}

	/// <summary>
	/// Records the login type that was attempted. ReConnect falls back to this value when it is
	/// called without an explicit type.
	/// </summary>
	public void setTryLoginType(LoginType tryLoginType)
	{
		Debug.Log("tryLoginType: " + tryLoginType);
		m_LastTryLoginType = tryLoginType;
	}

	public void setIsEnterFeverReceived(bool bIsEnterFeverReceived)
	{
		Debug.Log("setIsEnterBonusReceived: " + bIsEnterFeverReceived);
		m_bIsEnterFeverGameReceived = bIsEnterFeverReceived;
	}

	/// <summary>
	/// Reads the stored device auto id and registers CmdCallback as the default "game" handler for
	/// each command on the ignore list. It must run after m_ArkClient exists, and before any of
	/// these commands can come back.
	/// </summary>
	public void Initialize()
	{
		Debug.Log("NetworkConnt Initialize");

		m_DeviceAutoID = loginData.GetLocalFlag(loginData.RecordString[9]);
		Debug.Log("m_DeviceAutoID: " + m_DeviceAutoID);

		m_IgnoreCMDList.Add(CMD.SHARE_COUPON);
		m_IgnoreCMDList.Add(CMD.ASK_FLASH_SALE_LEFT_NUM);
		m_IgnoreCMDList.Add(CMD.SEND_CLICK_LOG);
		m_IgnoreCMDList.Add(CMD.GET_SOCIAL_NOTICE);
		m_IgnoreCMDList.Add(CMD.CMD_DURATION);
		m_IgnoreCMDList.Add(CMD.DOWNLOAD_DURATION);
		m_IgnoreCMDList.Add(CMD.GET_JP_STATUS);
		m_IgnoreCMDList.Add(CMD.SPIN_LUCKY_WHEEL);
		m_IgnoreCMDList.Add(CMD.SPIN_TICKET_MARIO);
		m_IgnoreCMDList.Add(CMD.SPIN_TRIPLE_SEVEN_SLOT);
		m_IgnoreCMDList.Add(CMD.TICKET_SCRATCH_SELECT_CARD);
		m_IgnoreCMDList.Add(CMD.NEXTLEVEL_TICKET_DOUBLE_UP);
		m_IgnoreCMDList.Add(CMD.NEXTLEVEL_TICKET_GOD);
		m_IgnoreCMDList.Add(CMD.NEXTLEVEL_TICKET_JACK_BEAN);
		m_IgnoreCMDList.Add(CMD.NEXTLEVEL_TICKET_VAMPIRE);
		m_IgnoreCMDList.Add(CMD.ANNOUNCE);
		m_IgnoreCMDList.Add(CMD.PULL_MAIL);
		m_IgnoreCMDList.Add(CMD.GET_SPECIAL_BONUS);

		// The error-ignore list is a subset of the ignore list: the first seven commands only. The
		// ticket, spin, announce, mail and bonus commands are ignored for callbacks but not for
		// errors.
		m_ErrorIgnoreCMDList.Add(CMD.SHARE_COUPON);
		m_ErrorIgnoreCMDList.Add(CMD.ASK_FLASH_SALE_LEFT_NUM);
		m_ErrorIgnoreCMDList.Add(CMD.SEND_CLICK_LOG);
		m_ErrorIgnoreCMDList.Add(CMD.GET_SOCIAL_NOTICE);
		m_ErrorIgnoreCMDList.Add(CMD.CMD_DURATION);
		m_ErrorIgnoreCMDList.Add(CMD.DOWNLOAD_DURATION);
		m_ErrorIgnoreCMDList.Add(CMD.GET_JP_STATUS);

		// SYSTEM_ANNOUNCE is added after the error list is built, so it goes only into the
		// callback-ignore list. It still gets the default callback registration in the loop below.
		m_IgnoreCMDList.Add(CMD.SYSTEM_ANNOUNCE);

		for (int i = 0; i < m_IgnoreCMDList.Count; ++i)
		{
			m_ArkClient.SetDefaultCmdCallback("game", m_IgnoreCMDList[i].ToString(), CmdCallback);
		}
	}

	/// <summary>
	/// Returns an empty string until setGameSetting has assigned m_cSettings.
	/// </summary>
	public string GetGameCode()
	{
		if (m_cSettings != null)
		{
			return m_cSettings.GameCode;
		}

		return string.Empty;
	}
	
	/// <summary>
	/// Copies the network config into a new GameSettings object and starts the agent with it. The
	/// return value reports only whether Startup accepted the settings.
	/// </summary>
	private bool setGameSetting()
	{
		Debug.Log("setGameSetting");
		GameSettings cSettings = new GameSettings();
		Debug.Log("new cSettings:" + cSettings);
		cSettings.GameCode = m_sNetConfig.m_sGameCode;
		cSettings.GameAppSecret = m_sNetConfig.m_sAppSecret;
		GameManager.st_sPublicShowVersion = DeviceInformation.GameRealVersion() + "(R)";

		cSettings.ArkHost = m_sNetConfig.m_sArkHost;
		// The port is cast unchecked to ushort, so a config value above 65535 wraps around. For
		// example, 65536 becomes 0.
		cSettings.ArkPort = (ushort)(m_sNetConfig.m_iArkPort);
		// Only the exact string "HTTPS" selects HTTPS. Any other value, including "https" in lower
		// case or an empty string, falls back to plain HTTP. The same rule applies to the game and
		// error-log hosts.
		cSettings.ArkProtocol = m_sNetConfig.m_sArkProtocol == "HTTPS"? Protocols.HTTPs : Protocols.HTTP;
		
		cSettings.GameHost = m_sNetConfig.m_sGameHost;
		cSettings.GamePort = (ushort)(m_sNetConfig.m_iGamePort);
		cSettings.GameProtocol = m_sNetConfig.m_sGameProtocol == "HTTPS"? Protocols.HTTPs : Protocols.HTTP;

		cSettings.ErrLogHost = m_sNetConfig.m_sErrLogHost;
		cSettings.ErrLogPort = (ushort)(m_sNetConfig.m_iErrLogPort);
		cSettings.ErrLogProtocol = m_sNetConfig.m_sErrLogProtocol == "HTTPS"? Protocols.HTTPs : Protocols.HTTP;
		
		cSettings.ConnectTimeout = 12;	//連線timeout
		cSettings.TransferTimeout = 12;	//資料傳輸timeout
		cSettings.ReLoginTimes = 0;		//重連次數(在disconnect時)
		cSettings.ReLoginInterval = 5;	//每次重連的間隔秒數
		cSettings.MacAddress = DeviceInformation.WifiMacAddress_Colon();
	
		// The IDFV is read from local storage first and saved on first use. Later runs keep
		// sending that first value, even if the device would now report a different one.
		string sLastIDFV = loginData.GetLocalFlag(loginData.RecordString[22]);

		if (string.IsNullOrEmpty(sLastIDFV))
		{
			sLastIDFV = DeviceInformation.GetIDFV();
			Debug.Log("No Local Data, Get Device IDFV: " + sLastIDFV);
			loginData.SaveLocalFlag(loginData.RecordString[22], sLastIDFV);
		}

		cSettings.IDFV = sLastIDFV;

		Debug.Log("cSettings.IDFV: " + cSettings.IDFV);

		Debug.Log("m_cAgent: " + m_cAgent);
		// m_cSettings is assigned before Startup, so GetGameCode returns the configured code even
		// when Startup fails.
		m_cSettings = cSettings;
		Debug.Log("0 cSettings:" + cSettings);
		if (m_cAgent.Startup(cSettings))
		{
			Debug.Log("setGameSetting return true");
			return true;
		}

		Debug.Log("setGameSetting return false");
		return false;
	}

	public string getMacData()
	{
		return m_cAgent.MacAddress;
	}

	/// <summary>
	/// Clearing m_SocialSettings makes any later re-login triggered by a send failure use the
	/// device auto id, that is, a guest login.
	/// </summary>
	public void Connect()
	{
		m_SocialSettings = null;
		DoConnect();
	}
	
	/// <summary>
	/// Builds a social session from the given id, token and expiry and keeps it in
	/// m_SocialSettings. ServerAgent_OnSendFailed can then repeat the same social login through
	/// AgentLogin. The token is masked in the log.
	/// </summary>
	public void Connect(dalverex.ark.SocialNetworks bindngFlag, string sID, string sToken, uint uiExpire)
	{
		Debug.Log("Connect: Flag: " + bindngFlag + ", sID: " + sID + ",\n Token: " + (string.IsNullOrEmpty(sToken) ? string.Empty : "***") + ", Expire: " + uiExpire);
		m_SocialSettings = null;

		SocialSettings socialSetting = new SocialSettings();
		socialSetting.BindingFlag = bindngFlag;

		socialSetting.Session.ID = sID;
		socialSetting.Session.Token = sToken;
		socialSetting.Session.Expire = uiExpire;
		
		m_SocialSettings = socialSetting;

		DoConnect(socialSetting);
	}
	
	/// <summary>
	/// Marks the connection as lost and lets the disconnect handler act at once, without waiting.
	/// </summary>
	public void SetDisconnect(ErrorType errType, int iErrorCode, string strStatDesc = "", string sFailCmd = "", string sInfo = "", bool bIsNeedSend = true)
	{
		Debug.LogError("SetDisconnect ");
		Debug.LogError("errType: " + errType);
		Debug.LogError("(int)errType: " + (int)errType);
		// The error code is the arithmetic sum of the enum value and iErrorCode, turned into a
		// string. An enum value of 3000 plus code 902 gives "3902", not "3000902".
		m_sErrorCode = "" + ((int)errType + iErrorCode);
		Debug.LogError("m_sErrorCode: " + m_sErrorCode);
		m_bIsConnecting = false;
		m_bIsCmdLogin = false;
		m_bIsCmdLoginEnd = false;
		NetworkForDisconnect.setEnable();
        NetworkForDisconnect.setShouldWait(false);
        
        //no connect send log to DALVEREX
        if (errType != ErrorType.Default && bIsNeedSend)
        {
            LogCtrl.Instance.AddErrorLog((int)errType + iErrorCode);
        }
	}

	/// <summary>
	/// Does nothing when no listener is subscribed. Otherwise it cancels the loading screen first,
	/// so the failure dialog is not shown behind it.
	/// </summary>
	public void SetLoginFailMsg(bool bIsShowCloseBtn)
	{
		Debug.Log("SetLoginFailMsg ");
		if (ReceiveLoginFailEvent != null)
		{
			Debug.Log("SetLoginFailMsg ReceiveLoginFailEvent != null");
			NetworkForDisconnect.cancelLoading();
			ReceiveLoginFailEvent(this, new ReceiveLoginFailArgs(bIsShowCloseBtn));
		}
	}
	
	/// <summary>
	/// Picks the login type in three steps: the argument, then the last type that was tried, then
	/// the social network saved from the last successful connection, with guest as the final
	/// fallback. Returns true when a login attempt was started. Returns false when nothing was
	/// sent, because there was no stored Facebook id or the type was unknown.
	/// </summary>
	public bool ReConnect(LoginType nowLoginType = LoginType.Default)
	{
		bool bRet = false;
		string sFBID = string.Empty;

		m_bIsCmdLogin = false;
		m_bIsCmdLoginEnd = false;

		if (nowLoginType == LoginType.Default)
		{
			nowLoginType = m_LastTryLoginType;
		}

		if (nowLoginType == LoginType.Default)
		{
			if (loginData.GetLastConnectType() == SocialNetworks.FACEBOOK)
			{
				nowLoginType = LoginType.FacebookLogin;
			}
			else if (loginData.GetLastConnectType() == SocialNetworks.TWITTER)
			{
				nowLoginType = LoginType.TWITTERIDLogin;
			}
			else if (loginData.GetLastConnectType() == SocialNetworks.DALVEREX)
			{
				nowLoginType = LoginType.IGSIDLogin;
			}
			else if (loginData.GetLastConnectType() == SocialNetworks.WECHAT)
			{
				nowLoginType = LoginType.WECHATLogin;
			}
			else
			{
				nowLoginType = LoginType.GuestLogin;
			}
		}

		Debug.Log("ReConnect " + nowLoginType);
		
		switch (nowLoginType)
		{
			case LoginType.GuestLogin:
			{
				Connect();
				bRet = true;
				break;
			}
			
			case LoginType.FacebookLogin:
			{
				SocialFriend.Instance.LoginFB(false);
				bRet = true;
				break;
			}


			case LoginType.TWITTERIDLogin:
			{
				SocialFriend.Instance.LoginTWITTER();
				bRet = true;
				break;
			}

			case LoginType.WECHATLogin:
			{
				SocialFriend.Instance.LoginWECHAT();
				bRet = true;
				break;
			}

			case LoginType.FBIDLogin:
			{
				//超麻煩的沒有透過FB_login來重連，看看LoginFB跟LoginTWITTER就知道為什麼了
				sFBID = loginData.GetLastFacebookID();
				Debug.Log("sFBID: " + sFBID);
				if (!string.IsNullOrEmpty(sFBID))
				{
					setTryLoginType(LoginType.FBIDLogin);
					// Logs in again with only the stored Facebook id. The token is empty and the
					// expiry is 0, so the Facebook login flow is skipped.
					Connect(SocialNetworks.FACEBOOK, sFBID, string.Empty, (uint)(0));
					bRet = true;
				}
				else
				{
					SetLoginFailMsg(false);
					bRet = false;
				}
				break;
			}
			
			case LoginType.IGSIDLogin:
			{
				// The stored password is decrypted with BaseFunc.decodeAES before use, and it is
				// masked when logged.
				string sAccount = LoginData.Instance.GetLocalFlag(LoginData.Instance.RecordString[13]);
				string sPsw = BaseFunc.decodeAES(LoginData.Instance.GetLocalFlag(LoginData.Instance.RecordString[14]));
				
				Debug.Log("sIGSAC: " + sAccount);
				Debug.Log("sIGSPW: " + (string.IsNullOrEmpty(sPsw) ? string.Empty : "***"));

				IGSIDLogin.Instance.DALVEREXLogin(sAccount, sPsw);
				bRet = true;
				break;
			}
			
			default:
			{
				// Any login type not listed above, including FBIDLogin's siblings that have no
				// case, ends as client-protect error 902.
				SetDisconnect(ErrorType.CleintProtect, 902, string.Empty, string.Empty, string.Empty, true);
				bRet = false;
				break;
			}
		}

		// The resend flag is cleared on every branch, whether or not a login was started.
		m_bIsReSendCmd = false;
		return bRet;
	}

	/// <summary>
	/// m_bIsCallConnect is set before the request goes out. The agent's cookies are cleared first
	/// so the new login does not reuse the old session.
	/// </summary>
	private void DoConnect(SocialSettings cSocialSetting = null)
	{
		Debug.Log("DoConnect( " + cSocialSetting + " )");
		
		m_bIsCallConnect = true;

		if (m_cAgent != null)
		{
			m_cAgent.ClearCookies();
		}
		else
		{
			Debug.LogError("m_cAgent == null");
		}

		Debug.Log("m_ArkClient.Login!!!");

		Login(cSocialSetting);
	}

	/// <summary>
	/// Asks the Facebook Graph API for the current user's id, name, email, birthday and gender. The
	/// reply is handled by GetFBDataCallback.
	/// </summary>
	public void GetFBData()
	{
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
		dict.Add("fields", "id,name,email,birthday,gender");

		Facebook.Unity.FB.API("me", Facebook.Unity.HttpMethod.GET, GetFBDataCallback, dict);
	}

	private void GetFBDataCallback(Facebook.Unity.IResult result)
	{
		try
		{
			JSON json = new JSON();
			json.serialized = result.RawResult;
			Debug.Log("[NetworkConnt] GetFBDataCallback: " + json.serialized);

			Debug.Log("[NetworkConnt] GetFBDataCallback: result.error = " + result.Error);

			// A Graph error logs out of Facebook and starts a reconnect, which avoids retrying
			// with the same failing session.
			if (!string.IsNullOrEmpty(result.Error))
			{
				FB.LogOut();
				NetworkForDisconnect.DoReconnt();
				return;
			}
			
			// Takes the direct path only when the current access token has both a user id and a
			// token string, and the reply has both id and name. If the current token is null, the
			// exception lands in the catch below and triggers a reconnect.
			if (!string.IsNullOrEmpty(AccessToken.CurrentAccessToken.UserId)
				&& !string.IsNullOrEmpty(AccessToken.CurrentAccessToken.TokenString)
				&& json.fields.ContainsKey("id")
				&& json.fields.ContainsKey("name"))
			{
				// AddFBData runs before the session is built from userData, so the session gets
				// the id, token and expiry as they stand after that call.
				SocialFriend.Instance.AddFBData(json);
				
				SocialSettings socialSetting = new SocialSettings();
				socialSetting.BindingFlag = SocialNetworks.FACEBOOK;
				socialSetting.Session.ID = userData.m_sFBID;
				socialSetting.Session.Token = userData.m_sFBAccessToken;
				socialSetting.Session.Expire = userData.m_uiFBExpire;
				m_SocialSettings = socialSetting;

				SocialFriend.Instance.IsLoginSuccess_ShouldRecord = true;
				m_ArkClient.ArkLogin(LoginCallback, m_sNetConfig.m_sArkHost, "facebook", AccessToken.CurrentAccessToken.UserId, AccessToken.CurrentAccessToken.TokenString, ArgsCtrl.Instance.m_fCmdTimeout);

				return;
			}

			// When the token or profile fields are missing, the Facebook data is requested from
			// the game server instead, with the listed scope. GetArkDataCallback handles the
			// reply.
			JSON FBArg = new JSON();
			FBArg.fields.Add("facebook_login_scope", "user_friends,email,user_birthday");
			sendCmd(CMD.GET_ARK_USER_DATA, FBArg, CmdData.LEVEL.NORMAL, SocialFriend.Instance.GetArkDataCallback);
		}
		catch (Exception e)
		{
			Debug.LogError(e.ToString());
			NetworkForDisconnect.DoReconnt();
		}
	}

	/// <summary>
	/// The disconnect handler is told to wait, because a login is now in progress. Pending sent
	/// commands are dropped so that replies from the old session cannot match them.
	/// </summary>
	private void Login(SocialSettings cSocialSetting)
	{
		NetworkForDisconnect.setEnable();
		NetworkForDisconnect.setShouldWait(true);
		m_SendCmdDic.Clear();

		if (NetworkErrorHintCtrl.Instance != null)
		{
			NetworkErrorHintCtrl.Instance.Reset();
		}

		if (cSocialSetting == null)
		{
			//此情況是iOS跟android 訪客此情況為igs_auto換成macid做為igs_auto
			setTryLoginType(LoginType.GuestLogin);
			// A guest login sends the stored MACIDFV value as both the account and the credential.
			// If that key is not stored, no request is sent in this branch.
			if (Local.HasKey(SaveType.MACIDFV))
			{
                //login displayName set macid/idfv
                m_ArkClient.ArkLogin(LoginCallback, m_sNetConfig.m_sArkHost, "android", Local.GetString(SaveType.MACIDFV), Local.GetString(SaveType.MACIDFV), ArgsCtrl.Instance.m_fCmdTimeout);
			}
		}
		else
		{
            //set local event log start time
            LogCtrl.Instance.SaveEndData();

			SocialNetworks socialType = cSocialSetting.BindingFlag;
			if (socialType == SocialNetworks.FACEBOOK)
			{
				m_bThirdPartyLogining = true;

				// m_bIsBind is a one-shot switch. It turns this Facebook request into a bind to
				// the current account, and is cleared below once the request has been issued.
				if (m_bIsBind)
				{
					m_ArkClient.ArkBind(BindThirdPartyCallback, m_sNetConfig.m_sArkHost, "facebook", AccessToken.CurrentAccessToken.UserId, AccessToken.CurrentAccessToken.TokenString, ArgsCtrl.Instance.m_fCmdTimeout);
				}
				else
				{
                    // Only the login call is guarded. An exception here clears the third-party
                    // flag and is reported as client-protect error 999.
                    try
                    {
                        m_ArkClient.ArkLogin(LoginCallback, m_sNetConfig.m_sArkHost, "facebook", AccessToken.CurrentAccessToken.UserId, AccessToken.CurrentAccessToken.TokenString, ArgsCtrl.Instance.m_fCmdTimeout);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message);
                        Debug.LogError(ex.StackTrace);
                        m_bThirdPartyLogining = false;
                        SetDisconnect(ErrorType.CleintProtect, 999);
                    }
				}

				m_bIsBind = false;
			}
			else
			{
				//此情況是iOS跟android 訪客此情況為igs_auto沒有換成macid dalverex_auto下的登入數據會有
				if (Local.HasKey(SaveType.MACIDFV))
				{
                    //login displayName set macid/idfv
                    m_ArkClient.ArkLogin(LoginCallback, m_sNetConfig.m_sArkHost, "android", Local.GetString(SaveType.MACIDFV), Local.GetString(SaveType.MACIDFV), ArgsCtrl.Instance.m_fCmdTimeout);
				}
			}
		}
	}

	/// <summary>
	/// m_bIsTokenAvailable is set first, even on failure. When arkData is present, the previous
	/// token is kept in m_preArkToken before it is overwritten, and the Ark id also becomes
	/// userData.m_sAutoID.
	/// </summary>
	private void LoginCallback(string sArkType, ArkClient.ResultStatus status, JSON arkData, string sSN, WWW www, JSON extraLocalData)
	{
		Debug.Log("LoginCallback " + sArkType + ", " + status);
		m_bIsTokenAvailable = true;
		try
		{
			if(arkData != null)
			{
				m_preArkToken = m_ArkToken;
				Debug.Log(" arkData=" + arkData.serialized);
				m_ArkID = arkData.ToString("ark_id");
				m_ArkToken = arkData.ToString("ark_token");
				userData.m_sAutoID = m_ArkID;
				Debug.Log("m_ArkID :: " +m_ArkID + " m_ArkToken :: " + (string.IsNullOrEmpty(m_ArkToken) ? string.Empty : "***"));
			}
			if (status != ArkClient.ResultStatus.Ok)
			{
				Debug.LogError("LoginCallback: arkType = " + sArkType + " arkStatus = " + status);
				// A network error is always reported as NetwortFail with code 1. Every other
				// failure status becomes ArkFail plus the numeric value of the status.
				if (status == ArkClient.ResultStatus.NetworkError)
				{
					SetDisconnect(ErrorType.NetwortFail, 1);
				}
				else
				{
					SetDisconnect(ErrorType.ArkFail, (int)status);
				}
				if(www != null)
				{
					Debug.LogError(" error=" + www.error);
				}
				return;
			}

			// On success, the third-party login handler runs first, then the game-level login
			// command is sent. m_bThirdPartyLogining is cleared only after both.
			ThirdPartyLoginSuccess();
			sendLogin();
			m_bThirdPartyLogining = false;
		}
		catch (Exception e)
		{
			Debug.LogError(e.ToString());
			SetDisconnect(ErrorType.CleintProtect, 999);
		}
	}
	
	/// <summary>
	/// Logs in through the agent instead of the Ark client. With no settings it logs in with the
	/// device auto id. With settings it requires a non-empty social id, and otherwise stops with
	/// client-protect error 901.
	/// </summary>
	private void AgentLogin(SocialSettings cSocialSetting = null)
	{
		Debug.Log("AgentLogin( " + cSocialSetting + " )");

		if (cSocialSetting == null)
		{
			setTryLoginType(LoginType.GuestLogin);
		}
		
		if (cSocialSetting != null)
		{
			if (cSocialSetting.GetSocialID() == null || cSocialSetting.GetSocialID() == string.Empty)
			{
				Debug.LogError("cSocialSetting.GetSocialID() == null");
				SetDisconnect(ErrorType.CleintProtect, 901);
				return;
			}
		}

		m_bIsCmdLogin = false;
		m_bIsCmdLoginEnd = false;
		// All social-login flags are cleared before the attempt, so a guest login does not keep
		// the Facebook, Twitter or WeChat state from an earlier session.
		userData.m_bIsFBLogin = false;
		userData.m_bIsTwitterLogin = false;
        userData.m_bIsWeChatLogin = false;
        userData.m_bIsFBUpdate = false;
		NetworkForDisconnect.setEnable();
		NetworkForDisconnect.setShouldWait(true);
		
		try
		{
			if (cSocialSetting == null)
			{
				Debug.Log("sAutoID: " + m_DeviceAutoID);
				if (m_cAgent.Login(m_DeviceAutoID))
				{
					// Facebook values are reset only after a guest login the agent accepted.
					// Exceptions in either branch are logged and nothing else happens.
					SocialFriend.Instance.resetFBValue();
				}
			}
			else
			{
				if (m_cAgent.Login(cSocialSetting))
				{
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log("Error: " + e.StackTrace + ", " + e.Message);
		}
	}
			
	private void ServerAgent_OnSendFailed(dalverex.ark.StatusCode eStatCode, string strStatDesc, string sFailCmd)//傳送失敗
	{
		Debug.Log("OnSendFailed: [" + eStatCode + ":" + strStatDesc + ":" + sFailCmd + "]");

		// Failures of ignored commands are removed from the last-command record and dropped, so
		// they never trigger a resend or re-login.
		if (IsIgnoreCmd(sFailCmd))
		{
			Debug.LogError("[NetworkConnt] [ServerAgent_OnSendFailed] IsIgnoreCmd sFailCmd: " + sFailCmd);
			removeFromLastCmd(sFailCmd);
			return;
		}

		// An invalid-status error resets the resend counter and logs in again with the saved
		// social settings. A null value there means a guest login with the device id. Any other
		// failure that names a command is queued for resend.
		if (eStatCode == dalverex.ark.StatusCode.STAT_ERRINVALID)
		{
			m_iReSendBySendFailTimes = 0;
			AgentLogin(m_SocialSettings);
		}
		else if (!string.IsNullOrEmpty(sFailCmd))
		{
			NetworkForResend.AddResendCmd(sFailCmd, ErrorType.SendFail, (int)eStatCode);
		}
	}
	
	/// <summary>
	/// The login success and failure events from the agent have empty handlers here.
	/// </summary>
	public void ServerAgent_OnLoginSucceeded(string strAutoID, string strSocialID, string jstrBoundInfo, string strBindMacAddress)//登入成功
	{
	}
	
	private void ServerAgent_OnLoginFailed(int eRetCode, string strErrDesc, dalverex.ark.LoginStep eWhichStep)//登入失敗
	{
	}

	private void ServerAgent_OnNetworkFailed(int iErrCode, string strErrDesc, int iOnDoWhat, string sFailCmd, string sInfo)
	{
		Debug.Log("OnNetworkFailed: [" + iErrCode + ":" + strErrDesc + ":" + iOnDoWhat + ":" + sFailCmd + ":" + sInfo + "]");
		try
		{
			// Ignored commands are dropped as in the send-failure handler. Any other named command
			// is queued for resend as a NetwortFail before the cookies are handled.
			if (IsIgnoreCmd(sFailCmd))
			{
				Debug.LogError("[NetworkConnt] [ServerAgent_OnNetworkFailed] IsIgnoreCmd sFailCmd: " + sFailCmd);
				removeFromLastCmd(sFailCmd);
				return;
			}
			Debug.Log("IsNetConnect():" + DeviceInformation.IsNetConnect());
			if(!string.IsNullOrEmpty(sFailCmd))
			{
				NetworkForResend.AddResendCmd(sFailCmd, ErrorType.NetwortFail, iErrCode);
			}
			
			// Error code 1 also clears the agent's cookies. Other codes leave them in place.
			// Exceptions are only logged as warnings.
			if (iErrCode == 1)
			{
				if (m_cAgent != null)
				{
					m_cAgent.ClearCookies();
				}
				else
				{
					Debug.LogError("m_cAgent == null");
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("ServerAgent_OnNetworkFailed Warning: " + e.Message + ", stack: " + e.StackTrace);
		}
	}

	private void ServerAgent_OnJSONParseFailed(int iErrOffset, string strErrDesc, string jstrData, int iDoWhat)
	{
		Debug.Log("OnJSONParseFailed: [" + iErrOffset + ":" + strErrDesc + "]");
		// The parse error offset is used as the error code, so it is added to the NetwortFail base
		// value by SetDisconnect.
		SetDisconnect(ErrorType.NetwortFail, iErrOffset, strErrDesc, jstrData);
	}

	/// <summary>
	/// Returns true only for 0, 2, 4, 100, 104 and 106; every other code is false.
	/// </summary>
	private bool IsLegalCode(int iCode)
	{
		switch (iCode)
		{
			case 0:
			{
				return true;
			}
		
			case 2:
			{
				return true;
			}
		
			case 4:
			{
				return true;
			}
		
			case 104:
			{
				return true;
			}
		
			case 100:
			{
				return true;
			}
		
			case 106:
			{
				return true;
			}
		
			default:
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Returns Default for a null dictionary, and for any isEnable value other than 1. A missing
	/// key yields null, and Convert.ToInt32(null) is 0.
	/// </summary>
	private UpdateAppType GetUpdateAppInfo(System.Collections.IDictionary updateInfoDic)
	{
		if (updateInfoDic == null)
		{
			return UpdateAppType.Default;
		}

		System.Collections.IDictionary dicUpdateInfo = updateInfoDic;

		int iIsEnable = 0;
		string sTheNewestVersion = string.Empty;
		string sTheLeastVersion = string.Empty;
		string sDeviceVersion = string.Empty;

		if (dicUpdateInfo != null)
		{
			iIsEnable = Convert.ToInt32(dicUpdateInfo["isEnable"]);
			if(iIsEnable == 1)
			{
				sTheNewestVersion = Convert.ToString(dicUpdateInfo["current"]);
				sTheLeastVersion = Convert.ToString(dicUpdateInfo["miniRequest"]);
				// The install URL is stored as soon as updates are enabled, even when the result
				// below turns out to be DonnotNeedUpdate.
				m_sInstallURL = Convert.ToString(dicUpdateInfo["installUrl"]);
				sDeviceVersion = DeviceInformation.GameRealVersion();
				Debug.Log("sTheNewestVersion: " + sTheNewestVersion + ", sTheLeastVersion: " + sTheLeastVersion + ", sDeviceVersion: " + sDeviceVersion);
				//要強更
				if (BaseFunc.CompareVersion(sDeviceVersion, sTheLeastVersion) < 0)
				{
					return UpdateAppType.ShouldUpdate;
				}
                //可更新
                else if (BaseFunc.CompareVersion(sDeviceVersion, sTheLeastVersion) >= 0 && BaseFunc.CompareVersion(sDeviceVersion, sTheNewestVersion) < 0)
				{
					return UpdateAppType.CouldUpdate;
				}
                //不需要
                else
				{
					return UpdateAppType.DonnotNeedUpdate;
				}
			}
		}

		return UpdateAppType.Default;
	}
}
