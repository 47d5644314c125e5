/*
 * Signs in to a game server and sends signed commands over Unity WWW requests, each step running
 * as a coroutine through ArkUtility.StartAsync and reporting through ArkCallback. Every login
 * first fetches an HMAC key from the bare game URL, then posts to login and auth to obtain autoId,
 * inviteCode, arkId and arkToken, which SendCmd and ArkBind then require. Facebook, Twitter, QQ
 * and Tencent flows save the caller's arguments, gather a platform id and token, and finish in
 * ArkLogin or ArkBind. Nested types watch timeouts, parse login.cfg, persist login data in
 * PlayerPrefs, time commands and compare app versions.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using Facebook.Unity;
using UnityTwitter;

namespace Ark
{
	public class ArkClient
	{
		public const string Version = "3.1.86.12.6394";

		#region Public enum Define
		
		/// <summary>
		/// Ark callback function type for login callback, command callback,
		/// can refer to method «SendCmd»«ArkLogin».
		/// </summary>
		/// <param name="arkType">identify purpose of this call.</param>
		/// <param name="status">Status of the call.</param>
		/// <param name="arkData">Data of the callback.</param>
		/// <param name="sn">SN mark, decided by caller(will auto generate in some method).</param>
		public delegate void ArkCallback(string arkType, ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData);
		/// <summary>
		/// Takes the same arguments as ArkCallback plus the callback the request was started with.
		/// Once set through SetCmdErrHandler, it receives command network errors, empty command
		/// replies and every monitored timeout in place of that callback, and decides itself
		/// whether to call it.
		/// </summary>
		public delegate void ArkCmdErrHandler(ArkClient.ArkCallback originCallback, string arkType, ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData);
		
		/// <summary>
		/// Status of networking call result(e.g. SendCmd/ArkLogin).
		/// </summary>
		public enum ResultStatus
		{			
			Ok				= 0, 		///<Call return ok.
			/// <summary>
			/// Reported by startSendCmd when the command reply body is empty.
			/// </summary>
			InvalidToken	= 1,		///<Ark call return invalid token error.
			/// <summary>
			/// Produced only by RequestMonitor.Update, when a monitored request outlives its
			/// timeout.
			/// </summary>
			Timeout			= 2,		///<Ark call timeout.
			/// <summary>
			/// Reported whenever the WWW request ends with a non-empty error string.
			/// </summary>
			NetworkError	= 3,		///<Low level network error.
			/// <summary>
			/// Raised by the Facebook and Twitter flows when the user declines; a QQ cancel is
			/// reported as ThirdPartyError instead.
			/// </summary>
			ThirdPartyCancel = 4,		///<ThirdPartyLogin Cancel.
			ThirdPartyError	= 5,		///<ThirdPartyLogin Error.
		}
		
		/// <summary>
		/// Values select the branch in Login. Their names, such as "Twitter", "QQ" and "Tencent",
		/// are also the section names that the login param classes look up in login.cfg.
		/// </summary>
		public enum LoginType
		{
			/// <summary>
			/// Login has no branch for this value, GooglePlus or WeChat. They fall to the default
			/// case, which only logs an error and never invokes the callback.
			/// </summary>
			Unknown 	= 0,	///<Unknown login type, only for return type, and invalid value for login call.
			Guest 		= 101,	///<Guest login, deprecated, use Device login instead.
			Device		= 102,	///<Device login.
			Facebook	= 1,	///<Login by Facebook.
			Twitter		= 2,	///<Login by Twitter.
			GooglePlus	= 3,	///<Login by GooglePlus.
			QQ			= 4,	///<Login by QQ.
			WeChat		= 5,	///<Login by WeChat.
			DALVEREX			= 6,	///<Login by DALVEREX.
			Tencent		= 7,	///<Login by Tencent.
		}
		
		/// <summary>
		/// All type of BindType，integer formal is compatible with old server.
		/// </summary>
		public enum BindType
		{
			Device	 = 1, ///<DeviceBind.
			Facebook = 2, ///<FacebookBind.
			Twitter	 = 3, ///<TwitterBind.
			QQ		 = 4, ///<QQBind.
			DALVEREX		 = 5, ///<DALVEREXBind.
			/// <summary>
			/// Bind has no case for this value, so passing it only logs an error.
			/// </summary>
			Tencent		= 6,	///<TencentBind.
		}

		#endregion        
        
		#region Private data
		/// <summary>
		/// PlayerPrefs keys under which SavePlayerData stores, and LoadPlayerData reads, the five
		/// login fields. IsNewPlayer and GuestLogin depend on the same keys.
		/// </summary>
		private const string prefStrFromType = "ArkFromType";
		private const string prefStrFromId = "ArkFromId";
		private const string prefStrFromToken = "ArkFromToken";
		private const string prefStrAutoId = "ArkAutoId";
		private const string prefStrInviteCode = "ArkInviteCode";
		
		/// <summary>
		/// Key under which twitterGetAccessToken is registered in ArkWebview.Inst.ArkUrlCallbacks.
		/// The same word is the host of the callback address given in startTwitterLogin.
		/// </summary>
		private const string twittercallbackDispatcher = "TwitterLogin";
		
		/// <summary>
		/// Identity of the current login. These fields stay empty until init, startLogin,
		/// startOldPlayerLogin or startBind fills them, and NetworkStatus treats any empty one as
		/// not ready.
		/// </summary>
		private string fromId;
		private string fromType;
		private string fromToken;
		private string autoId;
		private string inviteCode;
		/// <summary>
		/// Salt appended to every plain password before buildSHA1 hashes it. Register, login, bind
		/// and password change all use it, so they produce matching hashes.
		/// </summary>
		private string passwordString;
		/// <summary>
		/// arkId and arkToken are returned by the auth stage and are sent in every SendCmd
		/// envelope.
		/// </summary>
		private string arkId;
		private string arkToken;
		/// <summary>
		/// The coroutines always store this with a trailing slash, so endpoint names such as login
		/// or command can be appended directly.
		/// </summary>
		private string gameUrl;
		/// <summary>
		/// HMAC key fetched by a plain GET to gameUrl. encodeRequest cannot sign anything without
		/// it.
		/// </summary>
		private string arkKey;
        
		/// <summary>
		/// Source of automatic command serial numbers. Its counter is static, so every ArkClient
		/// shares it.
		/// </summary>
		private SerialNumber serialNum;
		/// <summary>
		/// Used whenever a caller passes a negative timeout. The constructor sets it to -1, so by
		/// default no request is registered with RequestMonitor and none can time out.
		/// </summary>
		public float DefaultTimeout;
		
		/// <summary>
		/// Default callbacks keyed by the (cmdId, cmdName) pair. Tuple compares by value, so a
		/// fresh Tuple.Create with the same strings finds the entry.
		/// </summary>
		private Dictionary<Tuple<string, string>, ArkCallback> defaultCmdCallbacks;
		/// <summary>
		/// When non-null, it takes over command error reporting from the request callback; see
		/// startSendCmd and RequestMonitor.Update.
		/// </summary>
		private ArkCmdErrHandler customErrorHandler;
		/// <summary>
		/// Result holder of the current Facebook flow; each FacebookLogin or FacebookBind replaces
		/// it.
		/// </summary>
		private FacebookLoginParam facebookParam;
		/// <summary>
		/// Headers sent with every POST that the coroutines build.
		/// </summary>
		private Dictionary<string, string> jsonHeader;
		/// <summary>
		/// Holds app_id from login.cfg and the QQ results; each QQLogin or QQBind replaces it.
		/// </summary>
		private QQLoginParam QQParam;
		
		/// <summary>
		/// Created lazily by the properties below, so paths other than QQ never touch the Java
		/// plugin.
		/// </summary>
		private AndroidJavaClass _javaClass = null;
		private AndroidJavaObject _javaObj = null;
		
		/// <summary>
		/// Loads the Java plugin class on first access and caches it.
		/// </summary>
		private AndroidJavaClass javaClass
		{
			get
			{
				if (_javaClass == null)
				{
					_javaClass = new AndroidJavaClass("com.dalverex.QQ.QQLoginPlugin");
				}
				return _javaClass;
			}
		}
		
		/// <summary>
		/// On first access, obtains the plugin instance through its static getInst. doLogin,
		/// getUserInfo and doLogout are all called on this object.
		/// </summary>
		private AndroidJavaObject javaObj
		{
			get
			{
				if (_javaObj == null)
				{
					_javaObj = javaClass.CallStatic<AndroidJavaObject>("getInst");
				}
				return _javaObj;
			}
		}
			
			
		/// <summary>
		/// Set by TencentLogin from the caller's parameters. startTencentLogin reads OpenID,
		/// OpenKey and Pf from it.
		/// </summary>
		public TencentLoginParam TencentParam;
		
		/// <summary>
		/// The third-party profile built most recently. The ThirdPartyLoginResultParam constructor
		/// assigns itself here, and startLogin saves it to PlayerPrefs after a successful auth.
		/// </summary>
		public ThirdPartyLoginResultParam LoginResultParam = null;
		
		/// <summary>
		/// Arguments of the third-party login or bind in progress, together with the ArkLogin or
		/// ArkBind delegate that ends the flow. Every Login or Bind variant overwrites it, so only
		/// one such flow can be tracked at a time.
		/// </summary>
		private ThirdPartyLoginInputParam lastThirdPartyLoginInputParameter = new ThirdPartyLoginInputParam();
		/// <summary>
		/// Holds the Twitter keys from login.cfg and the tokens gathered during the OAuth steps.
		/// </summary>
		private TwitterLoginParam twitterParam;
		
		/// <summary>
		/// Starts with every identity field empty, so NetworkStatus reads 1+2+4+8+16+32+64+128 =
		/// 255 until a login completes.
		/// </summary>
		public ArkClient()
		{
			jsonHeader = new Dictionary<string, string>(){
				{"Content-type" , "multipart/form-data"},
				{"Accept" , "text/plain"}
			};
	 		this.fromId = string.Empty;
			this.fromType = string.Empty;
			this.fromToken = string.Empty;
			autoId = string.Empty;
			inviteCode = string.Empty;
			passwordString = "YOUR_PASSWORD_SALT";
			arkId = string.Empty;
			arkToken = string.Empty;
			gameUrl = string.Empty;
			arkKey = string.Empty;
			serialNum = new SerialNumber();
			DefaultTimeout = -1;

			defaultCmdCallbacks = new Dictionary<Tuple<string, string>, ArkCallback>();
		}
		
		/// <summary>
		/// Copies another client's identity, tokens and HMAC key so this one can send commands at
		/// once, optionally to a different server. Callbacks, DefaultTimeout and the error handler
		/// are not copied. A _gameUrl passed here is stored as given, with no trailing slash added.
		/// </summary>
		public void clone(ArkClient _arkclient , string _gameUrl = null)
		{
			if(_gameUrl != null)
			{
				this.gameUrl = _gameUrl;
			}
			else
			{
				this.gameUrl = _arkclient.GameUrl;
			}

			fromId = _arkclient.FromId;
			fromToken = _arkclient.FromToken;
			fromType = _arkclient.FromType;
			autoId = _arkclient.AutoId;
			inviteCode = _arkclient.InviteCode;

			arkId = _arkclient.ArkId;
			arkToken = _arkclient.ArkToken;
			arkKey = _arkclient.ArkKey;
		}
		/// <summary>
		/// Configure login data, need call this method manually if you changed it(In common case, you do not need to call this method manually,
		/// because all Login/Bind will automatic fill this data). But, if from facebook or other third party login, you still need to call this method
		/// to configure the login code in facebook login.
		/// </summary>
		/// <param name="autoId">Auto identification.</param>
		/// <param name="inviteCode">Invite code.</param>
		/// <param name="arkToken">Ark token, return from server when login.</param>
		/// <param name="fromType">Platform of login（e.g. facebook, device）</param>
		/// <param name="fromId">Indentiy in the login platform.</param>
		/// <param name="fromToken">Token of login platform.</param>
		public void init(string autoId, string inviteCode, string arkToken, string fromType, string fromId = null, string fromToken = null)
		{
			// arkId is set to autoId as well. When fromId or fromToken are omitted, they default
			// to autoId and inviteCode, the same substitution startLogin makes for guests. arkKey
			// is not set here, so NetworkStatus stays odd until a key is fetched, for example with
			// getKey.
			this.autoId = autoId;
			this.arkId = autoId;
			this.inviteCode = inviteCode;
			this.arkToken = arkToken;
			this.fromType = fromType;
			if (fromId == null)
			{
				fromId = autoId;
			}
			this.fromId = fromId;
			if (fromToken == null)
			{
				fromToken = inviteCode;
			}
			this.fromToken = fromToken;
		}

		/// <summary>
		/// Gets the login platform identity，Will be set when login succeeded，otherwise empty. 
		/// </summary>
		public string FromId
		{
			get { return this.fromId; }
		}

		/// <summary>
		/// Gets platform of login(e.g. facebook, device) , will be set when login successed，otherwise empty。
		/// </summary>
		public string FromType
		{
			get { return this.fromType; }
		}

		/// <summary>
		/// Gets token of login platform，will be set when login successed，otherwise empty。
		/// </summary>
		public string FromToken
		{
			get { return this.fromToken; }
		}
		
		/// <summary>
		/// Gets the auto identification, will be set when login successed，otherwise empty。
		/// </summary>
		public string AutoId
		{
			get { return this.autoId; }
		}
		
		/// <summary>
		/// Gets inviteCode, will be set when login successed，otherwise empty。
		/// </summary>
		public string InviteCode
		{
			get { return this.inviteCode; }
		}

		/// <summary>
		/// Gets the identification in ark system，will be set when login successed，otherwise empty。
		/// </summary>
		public string ArkId
		{
			get { return this.arkId; }
		}

		/// <summary>
		/// Gets token in ark system，will be set when login successed，otherwise empty。
		/// </summary>
		public string ArkToken
		{
			get { return this.arkToken; }
		}

		/// <summary>
		///	Gets game server url，will be set when login successed，otherwise empty。
		/// </summary>
		public string GameUrl
		{
			get { return this.gameUrl; }
		}

		/// <summary>
		/// Gets HMAC key，will be set when login successed，otherwise empty。
		/// </summary>
		public string ArkKey 
		{
			get { return this.arkKey; }
		}
		
		/// <summary>
		/// Use this method to setup a default callback method for a command(id+name). so methods «SendCmd» with same id+name don't need to specify callback method.
		/// </summary>
		/// <param name="cmdId">Command id.</param>
		/// <param name="cmdName">Command name.</param>
		/// <param name="callback">Default callback method,witch will invoke when method «SendCmd» called with same id+name and null callback argument.</param>
		public void SetDefaultCmdCallback(string cmdId, string cmdName, ArkCallback callback)
		{
			// Storing under a pair that already exists replaces the earlier callback.
			Tuple<string, string> idName = Tuple.Create(cmdId, cmdName);
			this.defaultCmdCallbacks[idName] = callback;
		}

		/// <summary>
		/// 	<para>Use this method to check current ArkClient network status.</para>
		///		<para>It is bit set value.</para>
		/// 	<para>0 = ok, </para>
		///		<para> 1 = ArkKey not ready,</para>
		///		<para> 2 = FromType not ready,</para>
		///		<para> 4 = FromId not ready</para>
		///		<para> 8 = FromToken not ready</para>
		///		<para> 16 = AutoId not ready</para>
		///		<para> 32 = InviteCode not ready</para>
		///		<para> 64 = Arkid not ready</para>
		///		<para> 128 = ArkToken not ready</para>
		/// </summary>
		public int NetworkStatus
		{
			get
			{
				// Each empty field adds its own power of two, so the sum names every missing item.
				// A client with its key and login fields but no arkId or arkToken reports 64 + 128
				// = 192. SendCmd requires 0; SendDrtCmd only checks bit 1.
				int status = 0;
				if (string.IsNullOrEmpty(arkKey))
					status += 1;
				if (string.IsNullOrEmpty(fromType))
					status += 2;
				if (string.IsNullOrEmpty(fromId))
					status += 4;
				if (string.IsNullOrEmpty(fromToken))
					status += 8;
				if (string.IsNullOrEmpty(autoId))
					status += 16;
				if (string.IsNullOrEmpty(inviteCode))
					status += 32;
				if (string.IsNullOrEmpty(arkId))
					status += 64;
				if (string.IsNullOrEmpty(arkToken))
					status += 128;					
				return status;
			}
		}
		
		/// <summary>
		/// Login  in to the game with a platform identity(e.g. Guest, Device, Facebook)，You should set the login platform identity manually by this method. 
		/// </summary>
		/// <param name="callback">Callback method，be called when login result getted.</param>
		/// <param name="gameUrl">Game server url.</param>
		/// <param name="fromType">Platform of login(«ArkClient.LoginType.GetPlatformName») </param>
		/// <param name="fromId">Identity in the login platform.</param>
		/// <param name="fromToken">Token of login platform.</param>		
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data. will transfer to callback intactly from input, but will don't effect login result.</param>		
		public void ArkLogin(ArkCallback callback, string gameUrl, string fromType, string fromId, string fromToken, float timeout = -1, JSON extraLocalData = null)
		{
			// Arguments are checked synchronously, so misuse throws at the call site instead of
			// reaching the callback.
			if (callback == null)
				throw new ArkException("ArkLogin fail: callback is null");
				
			if (string.IsNullOrEmpty(gameUrl))
				throw new ArkException("ArkLogin fail: gameUrl is null or empty");
				
			if (string.IsNullOrEmpty(fromType))
				throw new ArkException("ArkLogin fail: fromType is null or empty");
				
			if (string.IsNullOrEmpty(fromId))
				throw new ArkException("ArkLogin fail: fromId is null or empty");

			// A guest login may omit the token: this check is skipped when fromType or fromId
			// equals "guest".
			if (string.IsNullOrEmpty(fromToken) && fromType.CompareTo("guest") != 0 && fromId.CompareTo("guest") != 0)
				throw new ArkException("ArkLogin fail: fromToken is null or empty");
				
			
			// A negative timeout means DefaultTimeout is used. Since that also defaults to -1,
			// monitoring stays off unless one of them is positive.
			if (timeout < 0)
				timeout = this.DefaultTimeout;
	
			ArkDebug.Log("ArkLogin, fromType: " + fromType + " fromId: " + fromId);			
			// start coroutine to async network call.
			ArkUtility.StartAsync(this.startLogin(callback, gameUrl, fromType, fromId, fromToken, timeout, extraLocalData));
		}

		/// <summary>
		/// Login to the game with specified type.
		/// </summary>
		/// <param name="callback">Callback method，be called when login result getted</param>
		/// <param name="loginType">Platform of login(«ArkClient.LoginType.GetPlatformName») </param>
		/// <param name="gameUrl">Game server url.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data. will transfer to callback intactly from input, but will don't effect login result.</param>
		/// <param name="tencentParams">Tencent Login Params.(can ignore for non-Tencent platform)</param>
		public void Login(ArkCallback callback, string gameUrl, LoginType loginType, float timeout = -1, JSON extraLocalData = null, string dalverexAccount = "", string dalverexPassword = "", string deviceID = "", JSON tencentParams = null)
		{
			// Dispatches to the typed login. Only the extra arguments that belong to the chosen
			// type are forwarded (dalverexAccount and dalverexPassword, deviceID, or
			// tencentParams); the rest are ignored.
			switch (loginType)
			{
				case LoginType.Guest:
					{
						GuestLogin(callback, gameUrl, timeout, extraLocalData);
						break;
					}
				case LoginType.Device:
					{
						DeviceLogin(callback, gameUrl, timeout, extraLocalData, deviceID);
						break;
					}
				case LoginType.Facebook:
					{
						FacebookLogin(callback, gameUrl, timeout, extraLocalData);
						break;
					}
				case LoginType.Twitter:
					{
						TwitterLogin(callback, gameUrl, timeout, extraLocalData);
						break;
					}
				case LoginType.DALVEREX:
				{
						DALVEREXLogin(callback, gameUrl, dalverexAccount, dalverexPassword, timeout, extraLocalData);
						break;
						}
				case LoginType.QQ:
					{
						QQLogin(callback, gameUrl, timeout, extraLocalData);
						break;
					}
				case LoginType.Tencent:
					{
						TencentLogin(callback, gameUrl, tencentParams, timeout, extraLocalData);
						break;
					}
				default:
					ArkDebug.LogError("Unknown loginType: " + loginType.ToString());
					break;
			}
		}
		
		/// <summary>
		/// Gets the HMAC key from the game server.
		/// </summary>
		/// <param name='callback'>
		/// Callback.
		/// </param>
		/// <param name='gameUrl'>
		/// Game URL.
		/// </param>
		/// <param name='sn'>
		/// Serial number.
		/// </param>
		/// <param name='timeout'>
		/// Timeout.
		/// </param>
		/// <param name='extraLocalData'>
		/// Extra local data.
		/// </param>
		public void getKey(ArkCallback callback, string gameUrl, string sn = null, float timeout = -1, JSON extraLocalData = null)
		{
			// Generates an SN when none is given, so a monitored timeout can be matched when the
			// entry is removed. startGetKey also replaces gameUrl with the slash-terminated form
			// of the argument.
			if (string.IsNullOrEmpty(sn))
				sn = serialNum.GetNext();
			
			// start coroutine to async network call.
			ArkUtility.StartAsync(this.startGetKey(callback, gameUrl, sn, timeout, extraLocalData));
		}

		/// <summary>
		/// Login to the game with Guest identity，call this method after you configure the game server url(method «ArkUpdate.LoadArkCfg»).
		/// </summary>
		/// <param name="callback">Callback method，be called when login result getted</param>
		/// <param name="gameUrl">Game server url.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data. will transfer to callback intactly from input, but will don't effect login result.</param>
		public void GuestLogin(ArkCallback callback, string gameUrl, float timeout = -1, JSON extraLocalData = null)
		{
			//load prefs check have data
			string fromType = "guest";
			// Defaults to the literal guest identity. A stored guest login is reused instead,
			// because startLogin replaces a guest's fromId and fromToken with the autoId and
			// inviteCode the server returned, and the next guest login presents those.
			string fromId = "guest";
			string fromToken = "guest";
			PlayerLoginData playerData = this.LoadPlayerData();
			if (playerData.FromType == "guest" && !string.IsNullOrEmpty(playerData.FromId) && !string.IsNullOrEmpty(playerData.FromToken))
			{
				fromType = playerData.FromType;
				fromId = playerData.FromId;
				fromToken = playerData.FromToken;				
				ArkDebug.Log("Found old guest data: [" + fromId + ", " + fromToken + "]");
			}
			this.ArkLogin(callback, gameUrl, fromType, fromId, fromToken, timeout, extraLocalData);
		}
		
		/// <summary>
		/// Login to the game with Device identity，call this method after you configure the game server url(method «ArkUpdate.LoadArkCfg»).
		/// </summary>
		/// <param name="callback">Callback method，be called when login result getted</param>
		/// <param name="gameUrl">Game server url.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data, will transfer to callback intactly from input, but will don't effect login result.</param>
		public void DeviceLogin(ArkCallback callback, string gameUrl, float timeout = -1, JSON extraLocalData = null,string deviceID = "")
		{
			// fromType is always "android", whatever the platform.
			string fromType = string.Empty;
			string fromId = string.Empty;
			string fromToken = string.Empty;
			fromType = "android";


			// An empty deviceID selects ArkUtility.MacIDFV. In either case the same value serves
			// as both fromId and fromToken.
			if(deviceID.Equals(string.Empty , StringComparison.Ordinal) == true)
			{
				fromId = ArkUtility.MacIDFV;
				fromToken = ArkUtility.MacIDFV;
			}
			else
			{
				fromId = deviceID;
				fromToken = deviceID;
			}
			this.ArkLogin(callback, gameUrl, fromType, fromId, fromToken, timeout, extraLocalData);
		}
		/// <summary>
		/// You can use this method to register a dalverex account
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="gameUrl"></param>
		/// <param name="account"></param>
		/// <param name="password"></param>
		/// <param name="timeout"></param>
		/// <param name="extraLocalData"></param>
		public void DALVEREXRegister(ArkCallback callback, string gameUrl, string account, string password, float timeout = -1, JSON extraLocalData = null)
		{
			// The plain password is never sent. It is salted and HMAC-hashed with a fixed key into
			// 40 hex characters before the coroutine posts it.
			password = this.buildSHA1(password + this.passwordString, "YOUR_PASSWORD_HMAC_KEY");
			ArkUtility.StartAsync(this.startDALVEREXRegister(callback, gameUrl, account, password, timeout, extraLocalData));
		}

		/// <summary>
		/// Login to the game with DALVEREX type.
		/// </summary>
		/// <param name="callback">Callback method，be called when login result getted</param>
		/// <param name="gameUrl">Game server url.</param>
		/// <param name="account">InputCast account.</param>
		/// <param name="password">InputCast password.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data. will transfer to callback intactly from input, but will don't effect login result.</param>
		public void DALVEREXLogin(ArkCallback callback, string gameUrl, string account, string password, float timeout = -1, JSON extraLocalData = null)
		{
			// The account name becomes fromId and the hashed password becomes fromToken, matching
			// the hash that DALVEREXRegister sent.
			string fromType = "dalverex";
			string fromId = account;
			password = this.buildSHA1(password + this.passwordString, "YOUR_PASSWORD_HMAC_KEY");
			this.ArkLogin(callback, gameUrl, fromType, fromId, password, timeout, extraLocalData);
		}

		/// <summary>
		/// Change dalverex password
		/// </summary>
		/// <param name="callback">Callback method，be called when login result getted</param>
		/// <param name="oldPassword">Old password.</param>
		/// <param name="newPassword">New password.</param>
		/// <param name="sn">Serial Number.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data, will transfer to callback intactly from input, but will don't effect login result.</param>
		public void DALVEREXChangePassword(ArkCallback callback, string oldPassword, string newPassword, string sn = null, float timeout = -1, JSON extraLocalData = null)
		{
			// Both passwords are hashed the same way as at login, so they line up with the stored
			// hash. The call goes through SendCmd and therefore needs a completed login.
			JSON cmdData = new JSON();
			cmdData["opass"] = this.buildSHA1(oldPassword + this.passwordString, "YOUR_PASSWORD_HMAC_KEY");
			cmdData["npass"] = this.buildSHA1(newPassword + this.passwordString, "YOUR_PASSWORD_HMAC_KEY");
			this.SendCmd("dalverex", "change", cmdData, callback, sn, timeout, extraLocalData);
		}

		/// <summary>
		/// Login to the game with Facebook identity，call this method after you configure the game server url(method «ArkUpdate.LoadArkCfg»).
		/// </summary>
		/// <param name="callback">Callback method，be called when login result getted</param>
		/// <param name="gameUrl">Game server url.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data. will transfer to callback intactly from input, but will don't effect login result.</param>
		public void FacebookLogin(ArkCallback callback, string gameUrl, float timeout = -1, JSON extraLocalData = null)
		{
			// Saves the arguments with ArkLogin as the final step. FB.Init then starts the chain
			// facebookInitCallback, facebookLoginCallback, facebookGetMeCallback, which ends by
			// calling ArkLogin with the Facebook user id and access token. Constructing
			// FacebookLoginParam also makes it the client's LoginResultParam.
			this.lastThirdPartyLoginInputParameter.set(callback, gameUrl, timeout, extraLocalData, new ArkLoginOrBindScheme(ArkLogin));
			this.facebookParam = new FacebookLoginParam(this);
			FB.Init(this.facebookInitCallback);
		}

		/// <summary>
		/// Login to the game with Twitter identity, call this method after you configure the game server url(method «ArkUpdate.LoadArkCfg»). 
		/// </summary>
		/// <param name="callback">Callback method, be called when login result getted.</param>
		/// <param name="gameUrl">Game server url.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data. will transfer to callback intactly from input, but will don't effect login result.</param>
		public void TwitterLogin(ArkCallback callback, string gameUrl, float timeout = -1, JSON extraLocalData = null)
		{
			// startTwitterLogin gets a request token and the web view authenticates the user.
			// twitterGetAccessToken and the user-info request follow, and
			// twitterGetUserInfoCallback finally calls ArkLogin. The TwitterLoginParam constructor
			// throws if login.cfg has no Twitter section.
			this.lastThirdPartyLoginInputParameter.set(callback, gameUrl, timeout, extraLocalData, new ArkLoginOrBindScheme(ArkLogin));
			this.twitterParam = new TwitterLoginParam(this);
			ArkUtility.StartAsync(this.startTwitterLogin());
		}
		
		/// <summary>
		/// Login to the game with QQ identity, call this method after you configure the game server url(method «ArkUpdate.LoadArkCfg»).
		/// </summary>
		/// <param name="callback">Callback method, be called when login result getted.</param>
		/// <param name="gameUrl">Game server url.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data. will transfer to callback intactly from input, but will don't effect login result.</param>
		public void QQLogin(ArkCallback callback, string gameUrl, float timeout = -1, JSON extraLocalData = null)
		{
			// startQQLogin asks the Java plugin to log in. Replies arrive through QQLoginMonitor,
			// and QQGetMeUserInfoCallback finally calls ArkLogin. QQLoginParam throws if login.cfg
			// lacks a QQ section.
			this.lastThirdPartyLoginInputParameter.set(callback, gameUrl, timeout, extraLocalData, new ArkLoginOrBindScheme(ArkLogin));
			this.QQParam = new QQLoginParam(this);
			ArkUtility.StartAsync(this.startQQLogin());
		}

		/// <summary>
		/// Login to the game with tencent (Only For Tencent Android!!)
		/// </summary>
		/// <param name="callback">Callback method，be called when login result getted</param>
		/// <param name="gameUrl">Game server url.</param>
		/// <param name="tencentParams">Tencent parameter</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data. will transfer to callback intactly from input, but will don't effect login result.</param>
		public void TencentLogin(ArkCallback callback, string gameUrl, JSON tencentParams, float timeout = -1, JSON extraLocalData = null)
		{
			// The caller supplies the Tencent identity, so no SDK round trip is needed;
			// startTencentLogin calls ArkLogin on its first coroutine step.
			this.lastThirdPartyLoginInputParameter.set(callback, gameUrl, timeout, extraLocalData, new ArkLoginOrBindScheme(ArkLogin));
			this.TencentParam = new TencentLoginParam(tencentParams, this);
			ArkUtility.StartAsync(this.startTencentLogin());
		}

		/// <summary>
		/// Login directly with the infomation saved in device history, you must call this method after the first login.
		/// </summary>
		/// <param name="callback">Callback method，be called when login result getted</param>
		/// <param name="gameUrl">Game server url.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data. will transfer to callback intactly from input, but will don't effect login result.</param>		
		public void OldPlayerLogin(ArkCallback callback, string gameUrl, float timeout = -1, JSON extraLocalData = null)
		{
			// Requires all five login fields in PlayerPrefs (IsNewPlayer false). They are replayed
			// against the key and auth stages, without the login stage.
			if (callback == null)
				throw new ArkException("OldPlayerLogin fail: callback is null");
				
			if (string.IsNullOrEmpty(gameUrl))
				throw new ArkException("OldPlayerLogin fail: gameUrl is null or empty");
				
			if (this.IsNewPlayer)
				throw new ArkException("OldPlayerLogin fail: not old player");
			
			if (timeout < 0)
				timeout = this.DefaultTimeout;
				
			// Stored here without normalizing; startOldPlayerLogin overwrites it with the
			// slash-terminated form.
			this.gameUrl = gameUrl;
			PlayerLoginData data = LoadPlayerData();
			// start coroutine to async network call.
			ArkUtility.StartAsync(this.startOldPlayerLogin(callback, gameUrl, 
														   data.FromType, data.FromId, data.FromToken, data.AutoId, data.InviteCode, 
														   timeout, extraLocalData));
		}
		
		/// <summary>
		/// Use this method to logout.
		/// </summary>
		public void Logout()
		{
			// Signs out of the SDK that matches the current fromType before local data is cleared.
			// Tencent and the other types need no SDK call.
			switch (fromType)
			{
				case "facebook":
					{
						facebookLogout();
						break;
					}
				case "twitter":
					{
						twitterLogout();
						break;
					}
				case "qq":
					{
						QQLogout();
						break;
					}
				default:
					break;
			}
			ArkLogout();
		}

		/// <summary>
		///	Use this method to clear login data saved in local device.
		/// </summary>
		public void ArkLogout()
		{			
			// Clears and persists only the five login fields. arkId, arkToken and arkKey stay in
			// memory, so NetworkStatus becomes 2+4+8+16+32 = 62 and IsNewPlayer turns true.
			fromType = string.Empty;
			fromId = string.Empty;
			fromToken = string.Empty;
			autoId = string.Empty;
			inviteCode = string.Empty;
			SavePlayerData();
		}
		
		/// <summary>
		/// You can use this method to bind(merge) data of current account to another account, when finished,
		/// all binded data in current account will be merged to target account.
		/// </summary>
		/// <param name="callback">Callback method，be called when bind result getted</param>
		/// <param name="noUseGameUrl">FOR COMPATIBILITY, you should set as empty string for now</param>
		/// <param name="newFromType">Target platform of bind(«ArkClient.LoginType.GetPlatformName»).</param>
		/// <param name="newFromId">Identity in the target platform.</param>
		/// <param name="newFromToken">Token of target login platform.</param>		
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data, will transfer to callback intactly from input, but will don't effect bind result.</param>		
		public void ArkBind(ArkCallback callback, string noUseGameUrl, string newFromType, string newFromId, string newFromToken, float timeout = -1, JSON extraLocalData = null)
		{
			if (newFromType.CompareTo("guest") == 0)
				throw new ArkException("Bind fail: fromType cannot be guest");
			if (callback == null)
				throw new ArkException("Bind fail: callback is null");
				
			if (string.IsNullOrEmpty(newFromType))
				throw new ArkException("Bind fail: newFromType is null or empty");
				
			if (string.IsNullOrEmpty(newFromId))
				throw new ArkException("Bind fail: newFromId is null or empty");

			if (string.IsNullOrEmpty(newFromToken) && newFromType.CompareTo("guest") != 0 && newFromId.CompareTo("guest") != 0)
				throw new ArkException("Bind fail: fromToken is null or empty");

			// Binding merges into the logged-in account, so the current login's autoId and
			// inviteCode are required. startBind also uses the stored arkKey and gameUrl; the
			// noUseGameUrl argument is never read.
			if (string.IsNullOrEmpty(autoId))
				throw new ArkException("Bind fail: autoId is null or empty");
				
			if (string.IsNullOrEmpty(inviteCode))
				throw new ArkException("Bind fail: inviteCode is null or empty");
				
			if (timeout < 0)
				timeout = this.DefaultTimeout;
				
			// start coroutine to async network call.
			ArkUtility.StartAsync(this.startBind(callback, newFromType, newFromId, newFromToken, timeout, extraLocalData));
		}
        
		/// <summary>
		/// You can use this method to bind(merge) DeviceLogin data of current account to another account, when finished,
		/// all binded data in current account will be merged to target account.
		/// </summary>
		/// <param name="callback">Callback method，be called when bind result getted</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data, will transfer to callback intactly from input, but will don't effect bind result.</param>		
		public void DeviceBind(ArkCallback callback, float timeout = -1, JSON extraLocalData = null)
		{
			// Binds the device identifier as both id and token, matching DeviceLogin called with
			// an empty deviceID.
			string fromType = string.Empty;
			fromType = "android";
			this.ArkBind(callback, string.Empty, fromType, ArkUtility.MacIDFV, ArkUtility.MacIDFV, timeout, extraLocalData);
		}
        
		/// <summary>
		/// You can use this method to bind(merge) DALVEREXLogin data of current account to another account, when finished,
		/// all binded data in current account will be merged to target account.
		/// </summary>
		/// <param name="callback">Callback method，be called when bind result getted</param>
		/// <param name="account">InputCast account.</param>
		/// <param name="password">InputCast password.</param>		
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data, will transfer to callback intactly from input, but will don't effect bind result.</param>		
		public void DALVEREXBind(ArkCallback callback, string account, string password, float timeout = -1, JSON extraLocalData = null)
		{
			// Hashed exactly as in DALVEREXLogin, so a later login with the same password matches
			// the bound token.
			password = this.buildSHA1(password + this.passwordString, "YOUR_PASSWORD_HMAC_KEY");
			this.ArkBind(callback, string.Empty, "dalverex", account, password, timeout, extraLocalData);
		}

		/// <summary>
		/// You can use this method to bind(merge) FacebookLogin data of current account to another account, when finished,
		/// all binded data in current account will be merged to target account.
		/// </summary>
		/// <param name="callback">Callback method，be called when bind result getted</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data, will transfer to callback intactly from input, but will don't effect bind result.</param>		
		public void FacebookBind(ArkCallback callback, float timeout = -1, JSON extraLocalData = null)
		{
			// Runs the same Facebook chain as FacebookLogin, but saves ArkBind as the delegate, so
			// the final step binds the Facebook identity to the current account.
			this.lastThirdPartyLoginInputParameter.set(callback, this.gameUrl, timeout, extraLocalData, new ArkLoginOrBindScheme(ArkBind));
			this.facebookParam = new FacebookLoginParam(this);
			FB.Init(this.facebookInitCallback);
		}

		/// <summary>
		/// You can use this method to bind(merge) TwitterLogin data of current account to another account, when finished,
		/// all binded data in current account will be merged to target account.
		/// </summary>
		/// <param name="callback">Callback method，be called when bind result getted.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
        /// <param name="extraLocalData">User defined extra local data, will transfer to callback intactly from input, but will don't effect bind result.</param>		
        public void TwitterBind(ArkCallback callback, float timeout = -1, JSON extraLocalData = null)
		{
			// Same Twitter chain as TwitterLogin, ending in ArkBind instead of ArkLogin.
			this.lastThirdPartyLoginInputParameter.set(callback, this.gameUrl, timeout, extraLocalData, new ArkLoginOrBindScheme(ArkBind));
			this.twitterParam = new TwitterLoginParam(this);
			ArkUtility.StartAsync(this.startTwitterLogin());
		}
		
		/// <summary>
		/// You can use this method to bind(merge) QQLogin data of current account to another account, when finished,
		/// all binded data in current account will be merged to target account.
		/// </summary>
		/// <param name="callback">Callback method, be called when bind result getted.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
        /// <param name="extraLocalData">User defined extra local data, will transfer to callback intactly from input, but will don't effect bind result.</param>		
        public void QQBind(ArkCallback callback, float timeout = -1, JSON extraLocalData = null)
		{
			// Same QQ chain as QQLogin, ending in ArkBind instead of ArkLogin.
			this.lastThirdPartyLoginInputParameter.set(callback, this.gameUrl, timeout, extraLocalData, new ArkLoginOrBindScheme(ArkBind));
			this.QQParam = new QQLoginParam(this);
			ArkUtility.StartAsync(this.startQQLogin());
		}
		
		/// <summary>
		/// Bind(merge) Login data of current account to another account, when finished,
		/// all binded data in current account will be merged to target account.
		/// </summary>
		/// <param name="callback">Callback method，be called when bind result getted</param>
		/// <param name="bindType">>Type of bind(«ArkClient.BindType») </param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
        /// <param name="extraLocalData">User defined extra local data, will transfer to callback intactly from input, but will don't effect bind result.</param>		
        public void Bind(ArkCallback callback, BindType bindType, float timeout = -1, JSON extraLocalData = null, string account = "", string password = "")
		{
			// account and password are forwarded only for DALVEREX; every other type ignores them.
			switch (bindType)
			{
				case BindType.Device:
					{
						DeviceBind(callback, timeout, extraLocalData);
						break;
					}
				case BindType.Facebook:
					{
						FacebookBind(callback, timeout, extraLocalData);
						break;
					}
				case BindType.Twitter:
					{
						TwitterBind(callback, timeout, extraLocalData);
						break;
					}
				case BindType.DALVEREX:
					{
						DALVEREXBind(callback, account, password, timeout, extraLocalData);
						break;
					}
				case BindType.QQ:
					{
						QQBind(callback, timeout, extraLocalData);
						break;
					}
				default:
					ArkDebug.LogError("Unknown bindType: " + bindType.ToString());
					break;
			}
		}
		
		/// <summary>
		/// After login，you should call this method first before your game logic.
		/// </summary>
		/// <param name="callback">Callback method, be called when command call result getted.</param>
		/// <param name="cmdData">Command data, you can ignore it if you don't know what you are doing.</param>
		/// <param name="sn">Serial number of this command, sn param returned by callback will same, you can use it to identify which command it callback, if you don't set it, it will auto generated.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if UnityEngine.Time.time + 10 to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data, will transfer to callback intactly from input, but will don't effect login result.</param>		
		public void EnterGame(ArkCallback callback, JSON cmdData = null, string sn = null, float timeout = -1, JSON extraLocalData = null)
		{
			// A plain SendCmd with id player and name enter, so it needs NetworkStatus 0 and
			// either a callback or a registered default.
			this.SendCmd("player", "enter", cmdData, callback, sn, timeout, extraLocalData);
		}
			
		/// <summary>
		/// After login，you should call this method when exit your game scene.
		/// </summary>
		/// <param name="callback">Callback method, be called when command call result getted.</param>
		/// <param name="cmdData">Command data, you can ignore it if you don't know what you are doing.</param>
		/// <param name="sn">Serial number of this command, sn param returned by callback will same, you can use it to identify which command it callback, if you don't set it, it will auto generated.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if UnityEngine.Time.time + 10 to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data, will transfer to callback intactly from input, but will don't effect login result.</param>		
		public void ExitGame(ArkCallback callback, JSON cmdData = null, string sn = null, float timeout = -1, JSON extraLocalData = null)
		{
			// A plain SendCmd with id player and name exit, with the same requirements as
			// EnterGame.
			this.SendCmd("player", "exit", cmdData, callback, sn, timeout, extraLocalData);
		}
		
		/// <summary>
		/// You can use this method to send command to game server ， methods have id+name are command predefined value（e.g. GetPlayerInfo with id=player, name=getInfo）.
		/// This method will signatures your data to prevent data being tampered.
		/// full description.
		/// </summary>
		/// <param name="cmdId">Command id(refer cmdData.cs).</param>
		/// <param name="cmdName">Command name(refer cmdData.cs).</param>
		/// <param name="cmdData">Command data, you can ignore it if you don't know what you are doing.</param>
		/// <param name="callback">Callback method, be called when command call result getted.</param>
		/// <param name="sn">Serial number of this command, sn param returned by callback will same, you can use it to identify which command it callback, if you don't set it, it will auto generated.</param>
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if UnityEngine.Time.time + 10 to count, it will timeout after 10s.</param>
        /// <param name="extraLocalData">User defined extra local data, will transfer to callback intactly from input, but will don't effect login result.</param>		
        public void SendCmd(string cmdId, string cmdName, JSON cmdData, ArkCallback callback = null, string sn = null, float timeout = -1, JSON extraLocalData = null, JSON extraData = null)
		{
			// Any missing field (status other than 0) throws before anything is sent; for example,
			// status 1 after init without a key.
			if (this.NetworkStatus != 0)
				throw new ArkException("SendCmd fail: network not ready (" + this.NetworkStatus + ")");
				
			if (callback == null)
			{
				// With no callback given, it falls back to the default registered for this exact
				// id and name. If neither exists it throws, since the result would have nowhere to
				// go.
				this.defaultCmdCallbacks.TryGetValue(Tuple.Create(cmdId, cmdName), out callback);
				if (callback == null)
					throw new ArkException("SendCmd fail: default callback to cmdId(" + cmdId + ")+cmdName(" + cmdName + ") not exist, callback must be given");
			}
			
			if (timeout < 0)
				timeout = this.DefaultTimeout;
				
			// Automatic SNs are "1", "2" and so on from the shared counter, so they never equal
			// the negative SNs used by the login stages.
			if (string.IsNullOrEmpty(sn))
				sn = serialNum.GetNext();
			
			// The envelope is signed later by encodeRequest; the same sn also keys the
			// RequestMonitor entry.
			JSON arkData = new JSON();
			arkData["ark_id"] = this.arkId;
			arkData["ark_token"] = this.arkToken;
			arkData["cmd_id"] = cmdId;
			arkData["cmd_name"] = cmdName;
			arkData["cmd_data"] = cmdData;
			arkData["cmd_sn"] = sn;
			if (extraData != null)
			{
				arkData["extra"] = extraData;
			}
			// start coroutine to async network call.
			ArkUtility.StartAsync(this.startSendCmd(arkData, callback, sn, timeout, extraLocalData));
        }
        
        public void SendDrtCmd(string cmdId, string cmdName, JSON cmdData, ArkCallback callback = null, string sn = null, float timeout = -1, JSON extraLocalData = null, JSON extraData=null)
        {
            // Unlike SendCmd, this requires only the HMAC key. The condition throws only when bit
            // 1 is set, so a client with a key but no login (status 254) may still send.
            if (this.NetworkStatus != 0 && (this.NetworkStatus&1)==1)
				throw new ArkException("SendDrtCmd fail: network not ready (" + this.NetworkStatus + ")");
				
			if (callback == null)
			{
				this.defaultCmdCallbacks.TryGetValue(Tuple.Create(cmdId, cmdName), out callback);
				if (callback == null)
					throw new ArkException("SendDrtCmd fail: default callback to cmdId(" + cmdId + ")+cmdName(" + cmdName + ") not exist, callback must be given");
			}
			
			if (timeout < 0)
				timeout = this.DefaultTimeout;
				
			if (string.IsNullOrEmpty(sn))
				sn = serialNum.GetNext();
			
			// No ark_id or ark_token is included, so this envelope does not depend on a login.
			JSON arkData = new JSON();
			arkData["cmd_id"] = cmdId;
			arkData["cmd_name"] = cmdName;
			arkData["cmd_data"] = cmdData;
			arkData["cmd_sn"] = sn;
			if(extraData!= null)
            {
				arkData["extra"] = extraData;
            }
			// start coroutine to async network call.
			ArkUtility.StartAsync(this.startSendDrtCmd(arkData, callback, sn, timeout, extraLocalData));
		}
        
		/// <summary>
		/// Set up a user defined error handler for every Ark command, bound self command callback method with user defined error handler,
		/// when command get err(e.g. Network Error), This method will be called.
		/// </summary>
		/// <param name="errorHandler">User defined error handler, be called when command call gets an error.</param>
		public void SetCmdErrHandler(ArkCmdErrHandler errorHandler)
		{
			// Each coroutine reads the field when it creates its monitor entry and again when it
			// reports an error, so a change affects requests still in flight.
			this.customErrorHandler = errorHandler;
	    }
		#endregion

		#region Private tools function
		/// <summary>
		/// The payload is wrapped twice. The JSON is base64-encoded into ark_data, ark_sign is the
		/// HMAC of that base64 string, and the {ark_sign, ark_data} object is base64-encoded again
		/// as the POST body. buildArkSign throws without arkKey, so every caller must fetch the key
		/// first.
		/// </summary>
		private string encodeRequest(JSON requestData)
		{
			string arkData = Convert.ToBase64String(Encoding.UTF8.GetBytes(requestData.serialized));

			string arkSign = this.buildArkSign(arkData);

			JSON postData = new JSON();
			postData["ark_sign"] = arkSign;
			postData["ark_data"] = arkData;

			string urlData = Convert.ToBase64String(Encoding.UTF8.GetBytes(postData.serialized));
			return urlData;
		}

		/// <summary>
		/// Undoes one base64 layer, since the response body is base64 of UTF-8 JSON. Malformed
		/// base64 or JSON is rethrown as ArkException carrying the raw text, and the coroutines
		/// calling this do not catch it.
		/// </summary>
		private JSON decodeRequest(string responseData)
		{
			JSON responseJson = null;
			try
			{
				string responseDataString = Encoding.UTF8.GetString(Convert.FromBase64String(responseData));
				responseJson = new JSON();
				responseJson.serialized = responseDataString;
			}
			catch (Exception e)
			{
				throw new ArkException("decodeRequest fail: " + e.ToString() + " responseData: " + responseData);
			}
			return responseJson;
		}
        
        #endregion

		#region Coroutine function to use with WWW API

		/// <summary>
		/// HMAC-SHA1 keyed with the UTF-8 bytes of arkKey, written as lowercase hex. The 20 hash
		/// bytes become 40 characters, each byte as two digits (10 becomes "0a").
		/// </summary>
		private string buildArkSign(string data)
		{
			if (string.IsNullOrEmpty(ArkKey))
				throw new ArkException("buildArkSign fail: no arkKey");
			
			HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(arkKey));

			byte[] hash = hmac.ComputeHash(Encoding.Default.GetBytes(data));

			StringBuilder ret = new StringBuilder();
			for (int i = 0; i < hash.Length; i++)
				ret.Append(hash[i].ToString("x2"));
			return ret.ToString();
		}

		/// <summary>
		/// Same HMAC-SHA1-to-hex routine as buildArkSign, but with an explicit key; used for
		/// password hashing.
		/// </summary>
		private string buildSHA1(string data, string key)
		{
			HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key));

			byte[] hash = hmac.ComputeHash(Encoding.Default.GetBytes(data));

			StringBuilder ret = new StringBuilder();
			for (int i = 0; i < hash.Length; i++)
				ret.Append(hash[i].ToString("x2"));
			return ret.ToString();
		}				

		/// <summary>
		/// Registration runs its own key fetch (sn -100), because encodeRequest needs arkKey. It
		/// then posts from_type, account and the already hashed password to register under sn -104.
		/// It updates gameUrl and arkKey but no login fields, and passes the decoded reply to the
		/// callback untouched.
		/// </summary>
		private IEnumerator startDALVEREXRegister(ArkCallback callback, string gameUrl, string account, string password, float timeout, JSON extraLocalData)
		{
			string sn = "-100";
			// Normalizes the base so endpoint names append cleanly: a base ending in /ark becomes
			// /ark/, and "register" then yields /ark/register.
			if(!gameUrl.EndsWith ("/"))
			{
				gameUrl += "/";
			}
			this.gameUrl = gameUrl;
			
			WWW www = new WWW(gameUrl);
			// The request is registered for monitoring only when the timeout is positive.
			if (timeout > 0)
			{
				RequestMonitor.Inst.AddRequest(new RequestMonitor.Request("getKey", callback, null, www, sn, timeout, extraLocalData, this.customErrorHandler));
			}
			yield return www;
			
			if (timeout > 0)
			{
				// RemoveRequest returns false when RequestMonitor has already removed and reported
				// the entry after a timeout. Stopping here keeps the caller from receiving a
				// second result.
				bool removeResult = RequestMonitor.Inst.RemoveRequest(sn);
				if (removeResult == false)
					yield break;
			}
			
			if (!string.IsNullOrEmpty(www.error))
			{
				callback("getKey", ResultStatus.NetworkError, null, sn, www, extraLocalData);
				yield break;
			}
			
			// The plain GET to the base URL returns the HMAC key as its response text.
			this.arkKey = www.text;
			
			sn = "-104";
			JSON arkData = new JSON();		
			arkData["from_type"] = "dalverex";
			arkData["account"] = account;
			arkData["password"] = password;
			arkData["extra_data"] = extraLocalData;
			arkData["sn"] = sn;
			
			string urlData = encodeRequest(arkData);
			
			string urlPath = "register";
			www = new WWW(gameUrl + urlPath, ArkUtility.StringToBytes(urlData), jsonHeader);
			if (timeout > 0)
			{
				RequestMonitor.Inst.AddRequest(new RequestMonitor.Request(urlPath, callback, null, www, sn, timeout, extraLocalData, this.customErrorHandler));
			}
			yield return www;
			if (timeout > 0)
			{
				bool removeResult = RequestMonitor.Inst.RemoveRequest(sn);
				if (removeResult == false)
					yield break;
			}
			
			if (!string.IsNullOrEmpty(www.error))
			{
				callback(urlPath, ResultStatus.NetworkError, null, sn, www, extraLocalData);
				yield break;
			}
			JSON resultData = decodeRequest(www.text);
			callback(urlPath, ResultStatus.Ok, resultData, sn, www, extraLocalData);
			yield return null;            	
		}

		#endregion        

		#region Facebook Support
		
		/// <summary>
		/// Runs when FB.Init finishes and starts a read-permission login whose result goes to
		/// facebookLoginCallback.
		/// </summary>
		private void facebookInitCallback()
        {
			JSON extraLoginData = this.lastThirdPartyLoginInputParameter.extraLocalData;
            if (extraLoginData != null && extraLoginData.fields.ContainsKey("facebook_login_scope"))
            {
                FB.LogInWithReadPermissions(null, facebookLoginCallback);
            }
            else
            {
                FB.LogInWithReadPermissions(null, facebookLoginCallback);
            }
        }

		private void facebookLoginCallback(ILoginResult result)
		{
			ArkDebug.Log("result==null: " + (result == null).ToString());
			ArkDebug.Log("result.Error: " + result.Error);			
			if (!string.IsNullOrEmpty(result.Error))
			{
				this.lastThirdPartyLoginInputParameter.callback("facebook_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}
			JSON resultData = new JSON();
			try {
				resultData.serialized = result.RawResult;
			}
			catch(Exception e) {
				ArkDebug.LogError("Facebook parse login data error: " + e.ToString());
				this.lastThirdPartyLoginInputParameter.callback("facebook_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}
			bool isLoggedIn = FB.IsLoggedIn;
			if (!isLoggedIn)
			{
				this.lastThirdPartyLoginInputParameter.callback("facebook_login", ResultStatus.ThirdPartyCancel, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}
			else
			{
				FB.API("/me", HttpMethod.GET, facebookGetMeCallback);
			}
}

		/// <summary>
		/// A /me body that fails to parse only logs a warning and leaves UserInfo empty, so the
		/// login still proceeds without a name. The id and token passed on come from
		/// AccessToken.CurrentAccessToken, not from /me.
		/// </summary>
		private void facebookGetMeCallback(IGraphResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				ArkDebug.LogError("FacebookLogin  getMe error: " + result.Error);
				this.lastThirdPartyLoginInputParameter.callback("facebook_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}

			try {
				this.facebookParam.UserInfo.serialized = result.RawResult;
			}
			catch(Exception e) {
				ArkDebug.LogWarning("Parsing Facebook me Error: " + e.ToString());
				this.facebookParam.UserInfo = new JSON();
			}
			this.facebookParam.AccessToken = AccessToken.CurrentAccessToken.TokenString;
			this.facebookParam.UserId = AccessToken.CurrentAccessToken.UserId;
			this.facebookParam.UserName = this.facebookParam.UserInfo.ToString("name");
			// Profile image address built from the user id. It is kept in ImageUrl and persisted
			// by Save after a successful login.
			this.facebookParam.ImageUrl = "https://graph.facebook.com/" + AccessToken.CurrentAccessToken.UserId + "/picture";
			ArkDebug.Log("id: " + this.facebookParam.UserId);			
			ArkDebug.Log("username: " + this.facebookParam.UserName);
			ArkDebug.Log("image: " + this.facebookParam.ImageUrl);
			ArkDebug.Log("userInfo: " + this.facebookParam.UserInfo.serialized);
			string from = "facebook";
			// Calls ArkLogin or ArkBind, whichever the starting method saved, with "facebook" as
			// the platform.
			this.lastThirdPartyLoginInputParameter.loginOrBind(this.lastThirdPartyLoginInputParameter.callback,
																  this.lastThirdPartyLoginInputParameter.gameUrl,
																  from,
																  this.facebookParam.UserId,
																  this.facebookParam.AccessToken,
																  this.lastThirdPartyLoginInputParameter.timeout, 
																  this.lastThirdPartyLoginInputParameter.extraLocalData);
		}

		/// <summary>
		/// Any exception from FB.LogOut is swallowed, so Logout still reaches ArkLogout.
		/// </summary>
		private void facebookLogout()
		{
			try
			{
				FB.LogOut();
			}
			catch
			{
			}
		}
		
		#endregion
        
		#region Some Coroutine function to use with WWW API

		/// <summary>
		/// Log in to ark server with specifies platform, called by login... method.
		/// </summary>
		/// <param name='callback'>callback method.</param>
		/// <param name='gameUrl'>Game server url.</param>
		/// <param name='fromType'>From type (platform).</param>
		/// <param name='fromId'>From identify.</param>
		/// <param name='fromToken'>From login token.</param>		
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data. will transfer to callback intactly from input, but will don't effect login result.</param>		
		private IEnumerator startLogin(ArkCallback callback, string gameUrl, string fromType, string fromId, string fromToken, float timeout, JSON extraLocalData)
		{
			// The optional extraLocalData sub-objects "login" and "auth" become the extra_data of
			// the matching stage. The "login" entry is then set to null in the caller's object, so
			// the callback receives that object without it.
			JSON extraLoginData = new JSON();
			JSON extraAuthData = new JSON();
			 
			if (extraLocalData != null) 
			{
				extraLoginData = (JSON)extraLocalData["login"];
				extraAuthData = (JSON)extraLocalData["auth"];
				extraLocalData["login"] = null;
			}
			
			// Three stages share this coroutine, each with its own fixed SN: -100 for the key
			// fetch, -101 for login and -102 for auth. A failure at any stage reports NetworkError
			// with that stage's name and SN, then stops.
			string sn = "-100";
			if(!gameUrl.EndsWith ("/"))
			{
				gameUrl += "/";
			}
            ArkDebug.Log("startLogin getKey:" + gameUrl);
			this.gameUrl = gameUrl;
			
			WWW www = new WWW(gameUrl);
			if (timeout > 0)
			{
				RequestMonitor.Inst.AddRequest(new RequestMonitor.Request("getKey", callback, null, www, sn, timeout, extraLocalData, this.customErrorHandler));
			}
			yield return www;
			
			if (timeout > 0)
			{
				bool removeResult = RequestMonitor.Inst.RemoveRequest(sn);
				if (removeResult == false)
					yield break;
			}
			
			if (!string.IsNullOrEmpty(www.error))
			{
				callback("getKey", ResultStatus.NetworkError, null, sn, www, extraLocalData);
				yield break;
			}
			
			// Stored before the login post, because encodeRequest signs with it.
			this.arkKey = www.text;
            ArkDebug.Log("startLogin getKey done");
			
			sn = "-101";
			JSON arkData = new JSON();		
			arkData["from_type"] = fromType;
			arkData["from_id"] = fromId;
			arkData["from_token"] = fromToken;
			arkData["ark_sn"] = sn;
			// An empty sub-object serializes as {} and is left out; otherwise OpenID is added from
			// fromId.
			if (extraLoginData.serialized != "{}")
			{
				extraLoginData["OpenID"] = ArkUtility.StringToUTF8(fromId);
				arkData["extra_data"] = extraLoginData;
			}
			string urlData = encodeRequest(arkData);
			
			string urlPath = "login";
            ArkDebug.Log("startLogin login:" + gameUrl + urlPath);
			www = new WWW(gameUrl + urlPath, ArkUtility.StringToBytes(urlData), jsonHeader);
			if (timeout > 0)
			{
				RequestMonitor.Inst.AddRequest(new RequestMonitor.Request(urlPath, callback, null, www, sn, timeout, extraLocalData, this.customErrorHandler));
			}
			yield return www;
			if (timeout > 0)
			{
				bool removeResult = RequestMonitor.Inst.RemoveRequest(sn);
				if (removeResult == false)
					yield break;
			}
			
			if (!string.IsNullOrEmpty(www.error))
			{
				callback(urlPath, ResultStatus.NetworkError, null, sn, www, extraLocalData);
				yield break;
			}
			
			JSON resultData = decodeRequest(www.text);
            // autoId and inviteCode are overwritten from the login reply before auth, and the auth
            // request is built from them.
            this.autoId = resultData.ToString("auto_id");
            this.inviteCode = resultData.ToString("invite_code");
            ArkDebug.Log("startLogin login done, auto_id: " + this.autoId);
			sn = "-102";
			arkData = new JSON();
			arkData["auto_id"] = this.autoId;
			arkData["invite_code"] = this.inviteCode;
			arkData["ark_sn"] = sn;
            if (extraAuthData.serialized != "{}")
            {
				extraAuthData["OpenID"] = ArkUtility.StringToUTF8(fromId);
				arkData["extra_data"] = extraAuthData;
            }
			urlData = encodeRequest(arkData);
			
			urlPath = "auth";
            ArkDebug.Log("startLogin auth:" + gameUrl + urlPath);
			www = new WWW(gameUrl + urlPath, ArkUtility.StringToBytes(urlData), jsonHeader);
			if (timeout > 0)
			{
				RequestMonitor.Inst.AddRequest(new RequestMonitor.Request(urlPath, callback, null, www, sn, timeout, extraLocalData, this.customErrorHandler));
			}
			yield return www;
			if (timeout > 0)
			{
				bool removeResult = RequestMonitor.Inst.RemoveRequest(sn);
				if (removeResult == false)
					yield break;
			}
			
			if (!string.IsNullOrEmpty(www.error))
			{
				callback(urlPath, ResultStatus.NetworkError, null, sn, www, extraLocalData);
				yield break;
			}
			
			resultData = decodeRequest(www.text);
			this.arkId = resultData.ToString("ark_id");
            this.arkToken = resultData.ToString("ark_token");
            ArkDebug.Log("startLogin auth done, ark_id: " + this.arkId);
            // The platform identity is committed only after auth succeeds, so a failure at an
            // earlier stage keeps the previous fromType, fromId and fromToken.
            this.fromType = fromType;
			this.fromId = fromId;
			this.fromToken = fromToken;
			
			// For guests, the stored id and token become the server-issued autoId and inviteCode,
			// which GuestLogin later presents to sign in to the same account.
			if (fromType == "guest")
			{
				this.fromId = autoId;
				this.fromToken = inviteCode;
			}
			
			// Persisting here is what makes IsNewPlayer false and enables OldPlayerLogin on the
			// next start.
			SavePlayerData();
			if(LoginResultParam != null)
				LoginResultParam.Save();

			// Hands the new ark id to ArkLog.API before the caller is told.
			ArkLog.API.Inst.SetUserId(arkId);

			// Reported under "auth" with the auth reply, which carries ark_id and ark_token.
			callback(urlPath, ResultStatus.Ok, resultData, sn, www, extraLocalData);
			
			extraLoginData = null;
			extraAuthData = null;
			yield return null;
		}
		
		/// <summary>
		/// If user is a old user, login Ark server with last login info.
		/// </summary>
		/// <param name='callback'>callback method.</param>
		/// <param name='gameUrl'>Game server url.</param>			
		/// <param name="timeout">Call timeout(seconds), -1 = never timeout(default value); if Use(UnityEngine.Time.time + 10) to count, it will timeout after 10s.</param>
		/// <param name="extraLocalData">User defined extra local data. will transfer to callback intactly from input, but will don't effect login result.</param>
		private IEnumerator startOldPlayerLogin(ArkCallback callback, string gameUrl, string fromType, string fromId, string fromToken, string autoId, string inviteCode, float timeout, JSON extraLocalData)
		{
			// Fetches a fresh key (sn -100), installs the stored identity, then authenticates with
			// the stored autoId and inviteCode (sn -102). No login stage runs, so the saved
			// platform token is never sent.
			string sn = "-100";
			if(!gameUrl.EndsWith ("/"))
			{
				gameUrl += "/";
			}
			this.gameUrl = gameUrl;
            ArkDebug.Log("startOldPlayerLogin getKey:" + gameUrl);

            WWW www = new WWW(gameUrl);
			if (timeout > 0)
			{
				RequestMonitor.Inst.AddRequest(new RequestMonitor.Request("getKey", callback, null, www, sn, timeout, extraLocalData, this.customErrorHandler));
			}
			yield return www;
			
			if (timeout > 0)
			{
				bool removeResult = RequestMonitor.Inst.RemoveRequest(sn);
				if (removeResult == false)
					yield break;
			}
			
			if (!string.IsNullOrEmpty(www.error))
			{
				callback("getKey", ResultStatus.NetworkError, null, sn, www, extraLocalData);
				yield break;
			}
			
			this.arkKey = www.text;
            // The stored fields are installed before auth, so they stay in place even if auth then
            // fails.
            this.autoId = autoId;
            this.inviteCode = inviteCode;
            this.fromType = fromType;
            this.fromId = fromId;
            this.fromToken = fromToken;
            ArkDebug.Log("startOldPlayerLogin getKey done");

			sn = "-102";
			JSON arkData = new JSON();		
			arkData["auto_id"] = this.autoId;
			arkData["invite_code"] = this.inviteCode;
			arkData["ark_sn"] = sn;
			string urlData = encodeRequest(arkData);
			
			string urlPath = "auth";
			www = new WWW(gameUrl + urlPath, ArkUtility.StringToBytes(urlData), jsonHeader);
			if (timeout > 0)
			{
				RequestMonitor.Inst.AddRequest(new RequestMonitor.Request(urlPath, callback, null, www, sn, timeout, extraLocalData, this.customErrorHandler));
			}
			yield return www;
			if (timeout > 0)
			{
				bool removeResult = RequestMonitor.Inst.RemoveRequest(sn);
				if (removeResult == false)
					yield break;
			}
			
			if (!string.IsNullOrEmpty(www.error))
			{
				callback(urlPath, ResultStatus.NetworkError, null, sn, www, extraLocalData);
				yield break;
			}
			
			JSON resultData = decodeRequest(www.text);
			this.arkId = resultData.ToString("ark_id");
            this.arkToken = resultData.ToString("ark_token");
            ArkDebug.Log("startOldPlayerLogin auth done, ark_id: " + this.arkId);
			//load state
			LoginResultParam = new ThirdPartyLoginResultParam(this, true);

			// By now LoginResultParam holds the stored profile. The constructor above loaded it
			// from PlayerPrefs and assigned itself to this client.
			callback(urlPath, ResultStatus.Ok, resultData, sn, www, extraLocalData);
			yield return null;
		}
		
		/// <summary>
		/// Process «ArkClient.ArkBind».
		/// </summary>
		private IEnumerator startBind(ArkCallback callback, string fromType, string fromId, string fromToken,
										float timeout, JSON extraLocalData)
		{
			// Posts the current autoId and inviteCode with the new platform identity to bind under
			// sn -103, using the key and gameUrl of the existing login.
			string sn = "-103";
			JSON arkData = new JSON();
			arkData["auto_id"] = this.autoId;
			arkData["invite_code"] = this.inviteCode;
			arkData["from_type"] = fromType;
			arkData["from_id"] = fromId;
			arkData["from_token"] = fromToken;
			arkData["ark_sn"] = sn;
			string urlData = encodeRequest(arkData);
			string urlPath = "bind";
			
			WWW www = new WWW(this.gameUrl + urlPath, ArkUtility.StringToBytes(urlData), jsonHeader);
			if (timeout > 0)
			{
				RequestMonitor.Inst.AddRequest(new RequestMonitor.Request(urlPath, callback, null, www, sn, timeout, extraLocalData, this.customErrorHandler));
			}
			yield return www;
			if (timeout > 0)
			{
				bool removeResult = RequestMonitor.Inst.RemoveRequest(sn);
				if (removeResult == false)
					yield break;
			}
			if (!string.IsNullOrEmpty(www.error))
			{
				callback(urlPath, ResultStatus.NetworkError, null, sn, www, extraLocalData);
				yield break;
			}

			JSON resultData = decodeRequest(www.text);
			string resultAutoId = resultData.ToString("auto_id");
			string resultInviteCode = resultData.ToString("invite_code");
			// The local identity switches only when the reply carries both auto_id and
			// invite_code. In either case the callback gets Ok with the decoded reply, which the
			// caller must inspect.
			if (!string.IsNullOrEmpty(resultAutoId) && !string.IsNullOrEmpty(resultInviteCode))
			{
				this.autoId = resultAutoId;
				this.inviteCode = resultInviteCode;
				this.fromType = fromType;
				this.fromId = fromId;
				this.fromToken = fromToken;
				SavePlayerData();
			}
			callback(urlPath, ResultStatus.Ok, resultData, sn, www, extraLocalData);
			yield return null;
		}

		/// <summary>
		/// Send command to ark server, called by «SendCmd».
		/// </summary>
		private IEnumerator startSendCmd(JSON arkData, ArkCallback callback, string sn, float timeout,  JSON extraLocalData)
		{			
			// Posts the signed envelope to command. A WWW error gives NetworkError and an empty
			// body gives InvalidToken; both go to customErrorHandler when it is set, otherwise to
			// the callback, with the sent envelope as data. On success only the reply's cmd_data
			// is passed on.
			string urlData = encodeRequest(arkData);

			string urlPath = "command";
			
			WWW www = new WWW(this.gameUrl + urlPath, ArkUtility.StringToBytes(urlData), jsonHeader);
			// Timing starts before the request. Only the success path below calls endRecording; a
			// recording left open is restarted by the next startRecording.
			ConnectionQuality.Inst.startRecording();
			if (timeout > 0)
			{
				// The monitor entry keeps the envelope so that a timeout can report it too.
				RequestMonitor.Inst.AddRequest(new RequestMonitor.Request(urlPath, callback, arkData, www, sn, timeout, extraLocalData, this.customErrorHandler));
			}
			yield return www;
			if (timeout > 0)
			{
				bool removeResult = RequestMonitor.Inst.RemoveRequest(sn);
				if (removeResult == false)
					yield break;
			}
			
			if (!string.IsNullOrEmpty(www.error))
			{
				if (this.customErrorHandler != null)
				{
					this.customErrorHandler(callback, urlPath, ResultStatus.NetworkError, arkData, sn, www, extraLocalData);
					yield break;
				}
				callback(urlPath, ResultStatus.NetworkError, arkData, sn, www, extraLocalData);
				yield break;
			}

			if (string.IsNullOrEmpty(www.text))
			{
				if (this.customErrorHandler != null)
				{
					this.customErrorHandler(callback, urlPath, ResultStatus.InvalidToken, arkData, sn, www, extraLocalData);
					yield break;
				}
				callback(urlPath, ResultStatus.InvalidToken, arkData, sn, www, extraLocalData);
				yield break;
			}

			JSON resultData = decodeRequest(www.text);
			ConnectionQuality.Inst.endRecording();
			callback(urlPath, ResultStatus.Ok, resultData.ToJSON("cmd_data"), sn, www, extraLocalData);			
			yield return null;
		}

		/// <summary>
		/// Get the HMAC key from the game server.
		/// </summary>
		private IEnumerator startGetKey(ArkCallback callback, string gameUrl, string sn, float timeout, JSON extraLocalData)
		{
			// Normalizes and stores gameUrl, fetches the key and reports "getKey" with null data;
			// nothing else changes.
			if(!gameUrl.EndsWith ("/"))
			{
				gameUrl += "/";
			}
            ArkDebug.Log("startGetKey:" + gameUrl);
			this.gameUrl = gameUrl;
			
			WWW www = new WWW(gameUrl);
			if (timeout > 0)
			{
				RequestMonitor.Inst.AddRequest(new RequestMonitor.Request("getKey", callback, null, www, sn, timeout, extraLocalData, this.customErrorHandler));
			}
			yield return www;
			
			if (timeout > 0)
			{
				bool removeResult = RequestMonitor.Inst.RemoveRequest(sn);
				if (removeResult == false)
					yield break;
			}
			
			if (!string.IsNullOrEmpty(www.error))
			{
				callback("getKey", ResultStatus.NetworkError, null, sn, www, extraLocalData);
				yield break;
			}
			
			this.arkKey = www.text;
            callback("getKey", ResultStatus.Ok, null, sn, www, extraLocalData);
			yield return null;
		}

		/// <summary>
		/// Send Drt command to ark server, called by «SendDrtCmd».
		/// </summary>
		private IEnumerator startSendDrtCmd(JSON arkData, ArkCallback callback, string sn, float timeout, JSON extraLocalData)
		{
			// Posts to drtcmd. Unlike startSendCmd, an empty body counts as Ok with null data, and
			// the whole decoded reply is passed on instead of cmd_data. Network errors still go to
			// customErrorHandler when it is set. Every exit path closes the latency recording.
			string urlData = encodeRequest(arkData);

			string urlPath = "drtcmd";
			
			WWW cmd_www = new WWW(this.gameUrl + urlPath, ArkUtility.StringToBytes(urlData), jsonHeader);
			ConnectionQuality.Inst.startRecording();
			if (timeout > 0)
			{
				RequestMonitor.Inst.AddRequest(new RequestMonitor.Request(urlPath, callback, arkData, cmd_www, sn, timeout, extraLocalData, this.customErrorHandler));
			}
			yield return cmd_www;
			if (timeout > 0)
			{
				bool removeResult = RequestMonitor.Inst.RemoveRequest(sn);
				if (removeResult == false)
				{
					ConnectionQuality.Inst.endRecording();
					yield break;
				}
			}
			
			if (!string.IsNullOrEmpty(cmd_www.error))
			{
				if (this.customErrorHandler != null)
				{
					this.customErrorHandler(callback, urlPath, ResultStatus.NetworkError, arkData, sn, cmd_www, extraLocalData);
					ConnectionQuality.Inst.endRecording();
					yield break;
				}
				callback(urlPath, ResultStatus.NetworkError, arkData, sn, cmd_www, extraLocalData);
				ConnectionQuality.Inst.endRecording();
				yield break;
			}
            if (string.IsNullOrEmpty(cmd_www.text))
			{
				callback(urlPath, ResultStatus.Ok, null , sn, cmd_www, extraLocalData);
				ConnectionQuality.Inst.endRecording();
				yield break;
			}
            JSON resultData = decodeRequest(cmd_www.text);
			ConnectionQuality.Inst.endRecording();
			callback(urlPath, ResultStatus.Ok, resultData, sn, cmd_www, extraLocalData);
			yield return null;
		}        
		#endregion

		#region Tencent Support

		/// <summary>
		/// The platform name is a prefix plus Pf, so a Pf of "qq" gives "tencent_qq". OpenID and
		/// OpenKey become the id and token.
		/// </summary>
		private IEnumerator startTencentLogin()
		{
			lastThirdPartyLoginInputParameter.loginOrBind(this.lastThirdPartyLoginInputParameter.callback,
														  this.lastThirdPartyLoginInputParameter.gameUrl,
														  "tencent_" + this.TencentParam.Pf,
														  this.TencentParam.OpenID,
														  this.TencentParam.OpenKey,
														  this.lastThirdPartyLoginInputParameter.timeout,
														  this.lastThirdPartyLoginInputParameter.extraLocalData);
			yield return null;
		}
		
		private void TencentLogout()
		{
		}

		#endregion
        
		#region Twitter Support

		/// <summary>
		/// Hides the web view and waits one frame before requesting a token. The OAuth callback
		/// address uses the ark scheme, with the dispatcher word TwitterLogin as its host.
		/// </summary>
		private IEnumerator startTwitterLogin()
		{
			ArkWebview.Inst.Hide (true);
			yield return new WaitForEndOfFrame();
			ArkUtility.StartAsync(API.GetRequestToken(this.twitterParam.ConsumerKey, this.twitterParam.ConsumerSecret, this.twitterRequestTokenCallback, "ark://TwitterLogin/"));
			yield return null;
		}
			
		/// <summary>
		/// With a request token, opens the authenticate page in the web view and registers
		/// twitterGetAccessToken, only once, under the dispatcher key. The second argument carries
		/// denied=true, and a redirect containing denied is reported by twitterGetAccessToken as a
		/// cancel. A failed token request ends with ThirdPartyError.
		/// </summary>
		private void twitterRequestTokenCallback(bool success, RequestTokenResponse response)
		{
			if (success)
			{
				// force_login is true while the logged-in pref is 0, that is, before the first
				// successful Twitter login and after twitterLogout. The bool is written into the
				// address as True or False.
				bool forceLogin = PlayerPrefs.GetInt(TwitterLoginParam.PrefStrLoggedIn, 0) == 0;
				string url = "https://api.twitter.com/oauth/authenticate?force_login=" + forceLogin + "&oauth_token=" + response.Token;
				ArkDebug.Log("redirectUrl: " + url);
				// Callback will return you "ark://TwitterLogin/?oauth_token=aaa&oauth_verifier=bbb" if user Login success
				if (!ArkWebview.Inst.ArkUrlCallbacks.ContainsKey(twittercallbackDispatcher)) {
					ArkWebview.Inst.ArkUrlCallbacks.Add(twittercallbackDispatcher, this.twitterGetAccessToken);	
				}
				ArkWebview.Inst.LoadWithActivity(url, "ark://TwitterLogin/?denied=true", null);

			}
			else
			{
				ArkDebug.LogError("twitter get RequestToken failed");
				this.lastThirdPartyLoginInputParameter.callback("twitter_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
			}
		}

		/// <summary>
		/// Parses the redirect query. After the first character is dropped,
		/// "?oauth_token=aaa&amp;oauth_verifier=bbb" yields oauth_token=aaa and oauth_verifier=bbb,
		/// and a repeated name keeps its last value. A denied key ends with ThirdPartyCancel. A
		/// pair without a value, or a missing token, throws and is reported as ThirdPartyError.
		/// </summary>
		private void twitterGetAccessToken(string loginCallbackUrl)
		{
			try
			{
				// Unregistered first, so a later Twitter flow registers it afresh.
				ArkWebview.Inst.ArkUrlCallbacks.Remove(twittercallbackDispatcher);
				loginCallbackUrl = loginCallbackUrl.Substring(1);
				string[] delimArray = {"&"};
				string[] equalArray = {"="};
				string[] queryElements = loginCallbackUrl.Split(delimArray, StringSplitOptions.RemoveEmptyEntries);
				Dictionary<string, string> dictionaryQueries = new Dictionary<string, string>();
				for (int i = 0; i < queryElements.Length; i++)
				{
					string[] keyValue = queryElements[i].Split(equalArray, StringSplitOptions.RemoveEmptyEntries);
					if (dictionaryQueries.ContainsKey(keyValue[0]))
					{
						dictionaryQueries[keyValue[0]] = keyValue[1];
					}
					else
					{
						dictionaryQueries.Add(keyValue[0], keyValue[1]);
					}
				}
				if (dictionaryQueries.ContainsKey("denied"))
				{
					this.lastThirdPartyLoginInputParameter.callback("twitter_login", ResultStatus.ThirdPartyCancel, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
					return;
				}
				this.twitterParam.OAuthToken = dictionaryQueries["oauth_token"];
				this.twitterParam.OAuthVerifier = dictionaryQueries["oauth_verifier"];
			}
			catch (Exception e)
			{
				ArkDebug.LogError("Parse twitter access token error: " + e.ToString());
				this.lastThirdPartyLoginInputParameter.callback("twitter_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}
			ArkUtility.StartAsync(API.GetAccessToken(twitterParam.ConsumerKey, twitterParam.ConsumerSecret, twitterParam.OAuthToken, twitterParam.OAuthVerifier, new AccessTokenCallback(twitterGetAccesTokenCallback)));

		}
		
		// GetAccessToken async done
		private void twitterGetAccesTokenCallback(bool success, AccessTokenResponse response)
		{
			// A failed or empty token ends with ThirdPartyError. Otherwise the tokens, user id and
			// screen name are kept, and the whole response is retained for the later GetFollowers
			// and GetFriends calls.
			if (!success || response == null || string.IsNullOrEmpty(response.Token))
			{
				ArkDebug.LogError("twitter get AccessToken failed");
				this.lastThirdPartyLoginInputParameter.callback("twitter_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}
			ArkDebug.Log("ScreenName: " + response.ScreenName);
			ArkDebug.Log("UserId: " + response.UserId);

			this.twitterParam.AccessToken = response.Token;
			this.twitterParam.AccessTokenSecret = response.TokenSecret;
			this.twitterParam.UserId = response.UserId;
			this.twitterParam.UserName = response.ScreenName;
			this.twitterParam.AccessTokenRes = response;
			ArkUtility.StartAsync(API.GetUserInfo(twitterParam.UserId, twitterParam.ConsumerKey, twitterParam.ConsumerSecret, response, new TwitterRequestCallback(twitterGetUserInfoCallback)));
		}

		/// <summary>
		/// A failed request or unparsable user info ends with ThirdPartyError.
		/// </summary>
		private void twitterGetUserInfoCallback(bool success, string userInfoString)
		{
			if (!success)
			{
				this.lastThirdPartyLoginInputParameter.callback("twitter_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}
			
			try
			{
				this.twitterParam.UserInfo.serialized = userInfoString;
				this.twitterParam.ImageUrl = this.twitterParam.UserInfo.ToString("profile_image_url");
			}
			catch (Exception e)
			{
				ArkDebug.LogError("Twitter parse twitter user info fail: " + e.ToString());
				this.lastThirdPartyLoginInputParameter.callback("twitter_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}

			string from = "twitter";
			string fromId = this.twitterParam.UserId;
			// Token and secret are joined with a comma into a single fromToken, such as "t1,s1".
			string fromToken = this.twitterParam.AccessToken + "," + this.twitterParam.AccessTokenSecret;
			// Marks a completed login, so the next authenticate page does not force the login
			// form.
			PlayerPrefs.SetInt(TwitterLoginParam.PrefStrLoggedIn, 1);
			this.lastThirdPartyLoginInputParameter.loginOrBind(this.lastThirdPartyLoginInputParameter.callback,
																  this.lastThirdPartyLoginInputParameter.gameUrl,
																  from,
																  fromId,
																  fromToken,
																  this.lastThirdPartyLoginInputParameter.timeout,
																  this.lastThirdPartyLoginInputParameter.extraLocalData);
		}

		/// <summary>
		/// Resetting the pref makes the next Twitter login force the login form.
		/// </summary>
		private void twitterLogout()
		{
			PlayerPrefs.SetInt(TwitterLoginParam.PrefStrLoggedIn, 0);
		}
        #endregion        

        #region QQ Support
        /// <summary>
        /// Registers both reply handlers on QQLoginMonitor before asking the plugin to log in, so
        /// the plugin's replies have a receiver. A "QQ_login_scope" entry in extraLocalData
        /// replaces the default scope "all".
        /// </summary>
        private IEnumerator startQQLogin()
        {
			QQLoginMonitor.EnsureExist();
			QQLoginMonitor.Inst.init(QQGetMeLoginCallback,QQGetMeUserInfoCallback);

			JSON extraLoginData = this.lastThirdPartyLoginInputParameter.extraLocalData;
			if (extraLoginData != null && extraLoginData.fields.ContainsKey("QQ_login_scope"))
			{
				this.javaObj.Call("doLogin", this.QQParam.app_id, extraLoginData.ToString("QQ_login_scope"));
				yield break;
			}

			ArkDebug.Log("QQParam.app_id " + this.QQParam.app_id);

			this.javaObj.Call("doLogin", this.QQParam.app_id , "all");

			yield return null;
		}
        
        /// <summary>
        /// An Error field and a Cancel field both end the flow with ThirdPartyError. Otherwise
        /// access_token and openid are kept, and getUserInfo on the plugin produces the next reply,
        /// which QQGetMeUserInfoCallback handles.
        /// </summary>
        private void QQGetMeLoginCallback(string result)
		{
			ArkDebug.Log("QQ login result received");
			JSON resultData = new JSON();
			try
			{
				resultData.serialized = result;
			}
			catch (Exception e)
			{
				ArkDebug.LogError("QQ parse login data error: " + e.ToString());
				this.lastThirdPartyLoginInputParameter.callback("QQ_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}
			if (!string.IsNullOrEmpty(resultData.ToString("Error")))
			{
				ArkDebug.LogError("QQLogin  getMe error: " + result.ToString());
				this.lastThirdPartyLoginInputParameter.callback("QQ_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}
			if (!string.IsNullOrEmpty(resultData.ToString("Cancel")))
			{
				ArkDebug.LogError("QQLogin  getMe error: " + result.ToString());
				this.lastThirdPartyLoginInputParameter.callback("QQ_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}
			this.QQParam.AccessToken = resultData.ToString("access_token");
			this.QQParam.UserId = resultData.ToString("openid");
			this.javaObj.Call("getUserInfo");
		}
		
		/// <summary>
		/// Unlike the login reply, an unparsable user-info string only logs a warning and resets
		/// UserInfo before the Error and Cancel checks. nickname and figureurl_qq_2 fill UserName
		/// and ImageUrl. The openid and access_token from the previous step become the id and
		/// token.
		/// </summary>
		private void QQGetMeUserInfoCallback(string result)
		{
			JSON resultData = new JSON();
			try
			{
				resultData.serialized = result;
			}
			catch (Exception e)
			{
				ArkDebug.LogWarning("Parsing QQ me Error: " + e.ToString());
				this.QQParam.UserInfo = new JSON();
			}
			if (!string.IsNullOrEmpty(resultData.ToString("Error")))
			{
				ArkDebug.LogError("QQLogin  getMe error: " + result.ToString());
				this.lastThirdPartyLoginInputParameter.callback("QQ_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}
			if (!string.IsNullOrEmpty(resultData.ToString("Cancel")))
			{
				ArkDebug.LogError("QQLogin  getMe error: " + result.ToString());
				this.lastThirdPartyLoginInputParameter.callback("QQ_login", ResultStatus.ThirdPartyError, null, "-104", null, this.lastThirdPartyLoginInputParameter.extraLocalData);
				return;
			}
			this.QQParam.UserInfo.serialized = result;
			this.QQParam.UserName = this.QQParam.UserInfo.ToString("nickname");
			this.QQParam.ImageUrl = this.QQParam.UserInfo.ToString("figureurl_qq_2");
			
			ArkDebug.Log("id: " + this.QQParam.UserId);			
			ArkDebug.Log("username: " + this.QQParam.UserName);
			ArkDebug.Log("image: " + this.QQParam.ImageUrl);
			ArkDebug.Log("userInfo: " + this.QQParam.UserInfo.serialized);
			string from = "qq";
			this.lastThirdPartyLoginInputParameter.loginOrBind(this.lastThirdPartyLoginInputParameter.callback,
																  this.lastThirdPartyLoginInputParameter.gameUrl,
																  from,
																  this.QQParam.UserId,
																  this.QQParam.AccessToken,
																  this.lastThirdPartyLoginInputParameter.timeout, 
																  this.lastThirdPartyLoginInputParameter.extraLocalData);
		}

		private void QQLogout()
		{
			// Asks the plugin to log out. If no QQ flow ran before, this first creates the plugin
			// objects.
			this.javaObj.Call("doLogout");
		}
		
		#endregion

		#region Local Datas

		/// <summary>
		/// Write player data to PlayerPref.Normal user don't need to call this function.Internal use only.
		/// </summary>
		public void SavePlayerData()
		{
			// Writes the current values, empty ones included, and flushes PlayerPrefs, so
			// ArkLogout erases the stored login.
			PlayerPrefs.SetString(prefStrFromType, this.FromType);
			PlayerPrefs.SetString(prefStrFromId, this.FromId);
			PlayerPrefs.SetString(prefStrFromToken, this.FromToken);
			PlayerPrefs.SetString(prefStrAutoId, this.AutoId);
			PlayerPrefs.SetString(prefStrInviteCode, this.InviteCode);
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Load player login data from PlayerPref.Normal user don't need to call this function.Internal use only.
		/// </summary>
		public PlayerLoginData LoadPlayerData()
		{
			// Missing keys read as empty strings.
			string fromType = PlayerPrefs.GetString(prefStrFromType, string.Empty);
			string fromId = PlayerPrefs.GetString(prefStrFromId, string.Empty);
			string fromToken = PlayerPrefs.GetString(prefStrFromToken, string.Empty);
			string autoId = PlayerPrefs.GetString(prefStrAutoId, string.Empty);
			string inviteCode = PlayerPrefs.GetString(prefStrInviteCode, string.Empty);
			return new PlayerLoginData(fromType, fromId, fromToken, autoId, inviteCode);
		}
        
		public bool IsNewPlayer
		{
			get
			{
				// Reads PlayerPrefs on every access; any one empty field out of the five makes the
				// player new.
				PlayerLoginData data = LoadPlayerData();
				if (string.IsNullOrEmpty(data.FromType) ||
					string.IsNullOrEmpty(data.FromId) ||
					string.IsNullOrEmpty(data.FromToken) ||
					string.IsNullOrEmpty(data.AutoId) ||
					string.IsNullOrEmpty(data.InviteCode))
				{
					return true;
				}
				return false;
			}
		}
		#endregion
    	
    	#region Ark Version Contorl
		
		/// <summary>
		/// Static helpers for app version checks. They keep install and version markers in a
		/// LocalStorage named VersionState.
		/// </summary>
		public class VersionControl : ArkSingletonBehavior<VersionControl>
		{
			public enum VersionResult
			{
				Ignore = 0,
				Patch = 1,
				MentionPatch = 2,
				ForcePatch = 3,
				DenyAccess = 4,
			}

			public enum VersionCalcUserReaction
			{
				Download = 0,
				NoDownload = 1,
				MentionDownload = 2,
				MentionNoDownload = 3,
			}

			/// <summary>
			/// Parses both strings with System.Version, which compares numerically part by part. It
			/// returns 1 only when old_ver is lower: "1.2" against "1.10" gives 1, since 2 &lt; 10.
			/// An equal or higher old version gives -1. Strings that System.Version cannot parse
			/// throw.
			/// </summary>
			public static int VersionCompare(string old_ver, string new_ver)
			{
				System.Version v1 = new System.Version(old_ver);
				System.Version v2 = new System.Version(new_ver);
				ArkDebug.Log("old_ver" + old_ver);
				ArkDebug.Log("new_ver" + new_ver);
				int result = v1.CompareTo(v2);
				ArkDebug.Log("result" + result);

				if (result > 0) {
					return -1;
				}
				else if(result < 0)
				{
					return 1;
				}
				else{
					return -1;
				}
			}
			/// <summary>
			/// Checks run in a fixed order and the first match wins. An "Unknown" current version
			/// gives Ignore, is_forbidden gives DenyAccess, and a current version not lower than
			/// the target gives Ignore. isforcedupdate then gives ForcePatch; after that, the
			/// mention comparison and ismentionupdate choose among MentionPatch, Ignore and Patch.
			/// </summary>
			public static VersionResult CheckVersionLogic(string current_ver,JSON ver_data)
			{
		        string target_version = ver_data.ToString("version");
				string mention_version = target_version;
				bool is_forbidden = ver_data.ToBoolean("is_forbidden");
				bool isforcedupdate = ver_data.ToBoolean("isforcedupdate");
				bool ismentionupdate = ver_data.ToBoolean("ismentionupdate");

		        ArkDebug.Log("current_ver" + current_ver);
				ArkDebug.Log("target_version" + target_version);
		        if (current_ver == "Unknown")
		        {
		             ArkDebug.Log("cannot update(not android)");
					return VersionResult.Ignore;
		        }
				else if(is_forbidden)
				{
					ArkDebug.Log("Channel has been banned");
					return VersionResult.DenyAccess;
				}

				else if (VersionCompare(current_ver,target_version) == -1)
		        {
					ArkDebug.Log("don't need update");
					return VersionResult.Ignore;
		        }
				else if(isforcedupdate)
		        {
					ArkDebug.Log("force update");
					return VersionResult.ForcePatch;
		        }
		        else if (VersionCompare(current_ver,mention_version) == -1)
		        {
		            if (ismentionupdate)
		            {
						ArkDebug.Log("mention update");
						return VersionResult.MentionPatch;
		            }
		            else
		            {
						ArkDebug.Log("nothing");
						return VersionResult.Ignore;
		            }

		        }
		        else
		        {
					ArkDebug.Log("version to old");
  		            return VersionResult.Patch;
		            
		        }
		    }
			/// <summary>
			/// The first call finds no "True" marker, writes it and returns false; every later call
			/// returns true.
			/// </summary>
			public static bool isTriggeredInstall(){
				Lib.LocalStorage storage = new Lib.LocalStorage("VersionState");
				string isInstalled =  storage.GetString("installed");
				if(isInstalled != "True")
				{
					storage.SetString("installed", "True");
					return false;
				}
				storage.SetString("installed", "True");
				return true;
				
			}
			/// <summary>
			/// Compares the cached version with the installed one. The first call only caches it
			/// and returns false. Later, a cache of 1.0 with 1.1 installed returns true and caches
			/// 1.1, while an unchanged version returns false.
			/// </summary>
			public static bool isTriggeredVersionUpdate(){
				string ver = ArkUtility.AndroidTool.getVersionName();
				Lib.LocalStorage Versionstorage = new Lib.LocalStorage("VersionState");
				string cache_ver =  Versionstorage.GetString("versionState");
				if(cache_ver == string.Empty)
				{
					Versionstorage.SetString("versionState", ver);
					return false;
					
				}
				if(VersionCompare(cache_ver, ver) == -1)
				{
					Versionstorage.SetString("versionState", ver);
					
					return true;
				}
				return false;
				
			}
			/// <summary>
			/// user_reaction is sent as the enum's integer, so MentionNoDownload becomes 3.
			/// </summary>
			public static JSON getVersionCalcCMDData(string channel_id,string version,VersionCalcUserReaction UserReaction)
			{
				JSON cmd_data = new JSON();
				cmd_data["channel_id"] = channel_id;
				cmd_data["version"] = version;
				cmd_data["user_reaction"] = (int)UserReaction;
				return cmd_data;
			}
       
		}	
		#endregion

		/// <summary>
		/// Store a serial generator for command serial number.
		/// </summary>
		public class SerialNumber
		{
			/// <summary>
			/// Current serial number.
			/// </summary>
			private static int currentNum = 0;
			/// <summary>
			/// Gets the next serial number.
			/// </summary>
			/// <returns>The next serial number.</returns>
			public string GetNext()
			{
				// The increment comes first, so the first value handed out is "1".
				currentNum++;
				return currentNum.ToString();
			}
			
			/// <summary>
			/// Gets the next serial number，but don't add 1.
			/// </summary>
			/// <returns>The next serial number.</returns>
			public string Peek()
			{
				// Reports what the next GetNext will return without consuming it: after "1" was
				// issued, Peek gives "2".
				return (currentNum + 1).ToString();
			} 
		}

        /// <summary>
		/// Store player login info.
		/// </summary>  
		public class PlayerLoginData
		{
			
			/// <summary>
			/// Initializes a new instance of the «ArkClient.PlayerLoginData» class.
			/// </summary>
			/// <param name="fromType">From type.</param>
			/// <param name="fromId">From identify.</param>
			/// <param name="fromToken">From token.</param>		
			/// <param name="autoId">Auto identify.</param>
			/// <param name="inviteCode">Invite code.</param>
			public PlayerLoginData(string fromType = "", string fromId = "", string fromToken = "", 
									string autoId = "", string inviteCode = "")
			{
				this.FromType = fromType;
				this.FromId = fromId;
				this.FromToken = fromToken;
				this.AutoId = autoId;
				this.InviteCode = inviteCode;
			}

			/// <summary>
			/// The setters are private, so an instance is a read-only snapshot of PlayerPrefs at
			/// load time.
			/// </summary>
			public string FromType { get; private set; }
			public string FromId { get; private set; }
			public string FromToken { get; private set; }
			public string AutoId { get; private set; }
			public string InviteCode { get; private set; }
		}

        /// <summary>
		/// Store twitter login info.
		/// </summary>  
		public class TwitterLoginParam: ThirdPartyLoginResultParam
		{
			/// <summary>
			/// Consumer credentials come from the Twitter section of login.cfg; the other fields
			/// are filled during the OAuth steps.
			/// </summary>
			public string ConsumerKey = string.Empty;
			public string ConsumerSecret = string.Empty;
			public string OAuthToken = string.Empty;
			public string OAuthVerifier = string.Empty;
			public string AccessToken = string.Empty;
			public string AccessTokenSecret = string.Empty;
			public JSON UserInfo = new JSON();
			
			public AccessTokenResponse AccessTokenRes;
			
			#region Local Datas
			private const string prefStrOAuthToken = "ArkTwitterOAuthToken";
			private const string prefStrOAuthVerifier = "ArkTwitterOAuthToken";
			private const string prefStrAccessToken = "ArkTwitterOAuthToken";
			private const string prefStrAccessTokenSecret = "ArkTwitterOAuthToken";		
			private const string prefStrUserInfo = "ArkTwitterOAuthToken";
            /// <summary>
            /// Read as 0 or 1 by the Twitter flow to decide force_login.
            /// </summary>
            public const string PrefStrLoggedIn = "ArkTwitterLoggedIn";
			
			/// <summary>
			/// Initializes a new instance of the «ArkClient.TwitterLoginParam» class.
			/// </summary>
			/// <param name="loadFromDevice">If set to <c>true</c> load from device.</param>
			public TwitterLoginParam(ArkClient containingArkClient, bool loadFromDevice = false): base(containingArkClient, loadFromDevice)
			{
				// Throws when login.cfg has no Twitter section. A missing key inside the section
				// is only logged, leaving the empty default.
				if (!loginConfig.ContainsKey(LoginType.Twitter.ToString()))
				{
					throw new ArkException("Load twitter config fail!");
				}
				try
				{
					this.ConsumerKey = loginConfig[LoginType.Twitter.ToString()]["ConsumerKey"];
					this.ConsumerSecret = loginConfig[LoginType.Twitter.ToString()]["ConsumerSecret"];
				}
				catch (Exception e)
				{
					ArkDebug.LogError("Load twitter config error: " + e.ToString());
				}
			}
			
			#endregion            

			/// <summary>
			/// Relies on the access token response stored during login, and on the UserId set then.
			/// </summary>
			public void GetFollowers(TwitterRequestCallback twitterRequestCallback)
			{
				ArkUtility.StartAsync(API.GetFollowers(UserId, ConsumerKey, ConsumerSecret, this.AccessTokenRes, twitterRequestCallback));
			}

			public void GetFriends(TwitterRequestCallback twitterRequestCallback)
			{
				ArkUtility.StartAsync(API.GetFriends(UserId, ConsumerKey, ConsumerSecret, this.AccessTokenRes, twitterRequestCallback));
			}
		}        

        /// <summary>
		/// Store QQ login info.
		/// </summary> 
		public class QQLoginParam : ThirdPartyLoginResultParam
		{
			public string app_id = string.Empty;
			public string OpenID = string.Empty;
			public string AccessToken = string.Empty;
			public JSON UserInfo = new JSON();
			
			#region Local Datas
			private const string prefStrAccessToken = "ArkQQAccessToken";

			#endregion

            public QQLoginParam(ArkClient containingArkClient, bool loadFromDevice = false):base(containingArkClient, loadFromDevice)
            {
				// A missing QQ section throws. A missing App_ID is only logged and leaves app_id
				// empty, which is then passed to the plugin's doLogin.
				if (!loginConfig.ContainsKey(LoginType.QQ.ToString())) {
					throw new ArkException("Load QQ config fail!");
				}
				
				try {
					this.app_id = loginConfig[LoginType.QQ.ToString()]["App_ID"];
				}
				catch (Exception e) {
					ArkDebug.LogError("Load QQ config error: " + e.ToString());
				}
            }
		}       
		
		/// <summary>
		/// Store facebook login info.
		/// </summary> 
		public class FacebookLoginParam : ThirdPartyLoginResultParam
		{
			public string AccessToken = string.Empty;
			public JSON UserInfo = new JSON();

			#region Local Datas
			private const string prefStrAccessToken = "ArkFacebookAccessToken";
			#endregion

			/// <summary>
			/// Reads no config; the base constructor registers it as the client's LoginResultParam.
			/// </summary>
			public FacebookLoginParam(ArkClient containingArkClient, bool loadFromDevice = false):base(containingArkClient, loadFromDevice)
			{
				
			}            
		}        

        /// <summary>
		/// Store Tencent login info.
		/// </summary>
		public class TencentLoginParam : ThirdPartyLoginResultParam
		{
			public string AppId = string.Empty;
			public string OpenID = string.Empty;
			public string OpenKey = string.Empty;
			public string ProcPara = string.Empty;
			public string Pf = string.Empty;
			public JSON UserInfo = new JSON();

			/// <summary>
			/// The caller's values are copied before the config check. A missing Tencent section
			/// throws, which aborts TencentLogin before its coroutine starts.
			/// </summary>
			public TencentLoginParam(JSON tencentParams, ArkClient containingArkClient, bool loadFromDevice = false) : base(containingArkClient, loadFromDevice)
			{
				this.OpenID = tencentParams.ToString("OpenID");
				this.OpenKey = tencentParams.ToString("OpenKey");
				this.Pf = tencentParams.ToString("Pf");
				this.ProcPara = tencentParams.ToString("ProcPara");
				
				if (!loginConfig.ContainsKey(LoginType.Tencent.ToString()))
				{
					throw new ArkException("Load Tencent config fail!");
				}
				try
				{
					this.AppId = loginConfig[LoginType.Tencent.ToString()]["App_ID"];
				}
				catch (Exception e)
				{
					ArkDebug.LogError("Load Tencent config error: " + e.ToString());
				}
			}
		}   

        /// <summary>
		/// Store Third Party Result.
		/// </summary> 
		public class ThirdPartyLoginResultParam
		{
			/// <summary>
			/// Profile shared by all third-party flows. startLogin persists it through Save, and
			/// startOldPlayerLogin reloads it.
			/// </summary>
			public string ImageUrl = string.Empty;
			public string UserName = string.Empty;
			public string UserId = string.Empty;
			
			#region Local Datas
			private const string prefStrImageUrl = "ArkThirdPartyImageUrl";
			private const string prefStrUserName = "ArkThirdPartyUserName";
			private const string prefStrUserId = "ArkThirdPartyUserId";
			#endregion

			public ThirdPartyLoginResultParam(ArkClient containingArkClient, bool loadFromDevice = false)
			{
				// Every construction replaces the client's LoginResultParam, so the most recently
				// created param is the one startLogin saves.
				containingArkClient.LoginResultParam = this;
				if (loadFromDevice)
				{
					this.ImageUrl = PlayerPrefs.GetString(prefStrImageUrl, string.Empty);
					this.UserName = PlayerPrefs.GetString(prefStrUserName, string.Empty);
					this.UserId = PlayerPrefs.GetString(prefStrUserId, string.Empty);
				}
			}// ArkThirdPartyLoginResultParam


			/// <summary>
			/// Parsed once from login.cfg in streaming assets and shared by all subclasses. A
			/// failed load returns null, so the next access tries again.
			/// </summary>
			private static Dictionary<string, Dictionary<string, string>> _loginConfig = null;
			protected static Dictionary<string, Dictionary<string, string>> loginConfig
			{
				get
				{
					if (_loginConfig == null)
					{
						_loginConfig = loadThirdPartyLoginConfig (Path.Combine(Application.streamingAssetsPath, "login.cfg"));
					}
					return _loginConfig;
				}
			}	

			/// <summary>
			/// Write data to PlayerPref.Normal user don't need to call this function.Internal use only.
			/// </summary>
			public void Save()
			{
				PlayerPrefs.SetString(prefStrImageUrl, this.ImageUrl);
				PlayerPrefs.SetString(prefStrUserName, this.UserName);
				PlayerPrefs.SetString(prefStrUserId, this.UserId);
				PlayerPrefs.Save();
			}

			/// <summary>
			/// Reads an INI-like file. "[Twitter]" starts a section, "ConsumerKey=abc" stores abc
			/// under that section, lines beginning with // are skipped, and keys before any section
			/// go to "Ark". Only the first = splits, so "a=b=c" stores "b=c" under a, and a
			/// repeated key keeps its last value. Lines with no =, or starting with =, are ignored.
			/// </summary>
			private static Dictionary<string, Dictionary<string, string>> loadThirdPartyLoginConfig(string filePath)
			{
				ArkDebug.Log("Loading login config: " + filePath);
				try
				{
					string line = string.Empty;
					Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();
					string type = "Ark";
					result.Add("Ark", new Dictionary<string, string>());
					
					string fullConfigText = string.Empty;
					// Paths with a scheme, such as streaming assets packed in an archive, are read
					// through WWW by looping until isDone; plain paths use File.ReadAllText.
					if (filePath.Contains("://"))
					{
						WWW webFile = new WWW(filePath);
						while (!webFile.isDone) {}
						fullConfigText = webFile.text;
					}
					else {
						fullConfigText = File.ReadAllText(filePath);
					}
					// Splitting on both CR and LF and dropping empty entries handles either line
					// ending.
					string[] lines = fullConfigText.Split(new char[]{'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
					for (int i = 0; i < lines.Length; ++i)
					{
						line = lines[i];
						if (line == null)
							break;
							
						if (line.StartsWith("//"))
							continue;
							
						if (line.StartsWith("[") && line.EndsWith("]"))
						{
							type = line.Substring(1, line.Length - 2);
							ArkDebug.Log("Login config type:" + type);
						}
						else
						{
							int seperateIndex = line.IndexOf("=");
							if (seperateIndex > 0)
							{
								string key = line.Substring(0, seperateIndex);
								string value = line.Substring(seperateIndex + 1);
								ArkDebug.Log(key + ": " + value);
								if (!result.ContainsKey(type))
								{
									result.Add(type, new Dictionary<string, string>());
								}
								if (result[type].ContainsKey(key))
								{
									result[type][key] = value;
								}
								else
								{
									result[type].Add(key, value);
								}
							}
						}
					}
					return result;
				}
				catch (Exception e)
				{
					// Any read or parse error is logged and null is returned.
					ArkDebug.LogError("Load login config error: " + e.ToString());
					return null;
				}
			}// loadThirdPartyLoginConfig
		}

		/// <summary>
		/// Store Third Party input value.
		/// </summary> 
		private delegate void ArkLoginOrBindScheme(ArkCallback callback, string gameUrl, string fromType, string fromId, string fromToken, float timeout, JSON extraLocalData);
		/// <summary>
		/// Holds what the caller passed until the SDK flow finishes. loginOrBind is ArkLogin or
		/// ArkBind, whose signatures match ArkLoginOrBindScheme.
		/// </summary>
		private class ThirdPartyLoginInputParam
		{
			public ArkCallback callback;
			public string gameUrl;
			public float timeout;
			public JSON extraLocalData;
			public ArkLoginOrBindScheme loginOrBind;

			public ThirdPartyLoginInputParam()
			{
			}
            
			public ThirdPartyLoginInputParam(ArkCallback inputCallback, string inputGameUrl, float inputTimeout, JSON inputExtraLocalData, ArkLoginOrBindScheme afterLoginFunc)
			{
				set(inputCallback, inputGameUrl, inputTimeout, inputExtraLocalData, afterLoginFunc);
			}

			public void set(ArkCallback inputCallback, string inputGameUrl, float inputTimeout, JSON inputExtraLocalData, ArkLoginOrBindScheme afterLoginFunc)
			{
				this.callback = inputCallback;
				this.gameUrl = inputGameUrl;
				this.timeout = inputTimeout;
				this.extraLocalData = inputExtraLocalData;
				this.loginOrBind = afterLoginFunc;
			}
		}

        /// <summary>
        /// Per-frame timeout watchdog for the coroutines. They add a Request before yielding on WWW
        /// and remove it by SN afterwards; whichever side removes the entry first delivers the
        /// result.
        /// </summary>
        private class RequestMonitor : ArkSingletonBehavior<RequestMonitor>
		{
			public class Request
			{
				private WWW www;
				private ArkCallback callback;
				private JSON arkData;
				private string arkType;
				private string sn;
				private float requestTime = -1;
				private float timeout = -1;
				private JSON extraLocalData;
				private ArkCmdErrHandler errHandler;

                public Request(string arkType, ArkCallback callback, JSON arkData, WWW www, string sn, float timeout, JSON extraLocalData, ArkCmdErrHandler errHandler)
				{
					this.arkType = arkType;
					this.callback = callback;
					this.arkData = arkData;
					this.www = www;
					this.sn = sn;
					this.timeout = timeout;
					this.extraLocalData = extraLocalData;
					this.errHandler = errHandler;
					// Start time in Time.time seconds; Update measures elapsed time from it.
					this.requestTime = Time.time;
				}
				
				public float RequestTime
				{
					get { return this.requestTime; }
				}
				
				public float Timeout
				{
					get { return this.timeout; }
				}
				
				public WWW Www
				{
					get { return this.www; }
				}
				
				public ArkCallback Callback
				{
					get { return this.callback; }
				}
				
				public JSON ArkData
				{
					get { return this.arkData; }
				}
				
				public string ArkType 
				{
					get { return this.arkType; }
				}
				public string Sn
				{
					get
					{
						return sn;
					}
				}
				public JSON ExtraLocalData
				{
					get
					{
						return extraLocalData;
					}
				}
				public ArkCmdErrHandler ErrHandler
				{
					get
					{
						return errHandler;
					}
				}
			}
            
			private List<Request> requests = new List<Request>();
			/// <summary>
			/// An entry expires once the elapsed time exceeds its timeout: added at Time.time 5.0
			/// with timeout 10, it fires on the first frame after 15.0. It is removed before
			/// notifying; then ErrHandler, if present, or otherwise the callback receives Timeout.
			/// </summary>
			private void Update()
			{
				for (int i = 0; i < requests.Count; ++i)
				{
					Request req = requests[i];
					float timePass = Time.time - req.RequestTime;
					if (req.Timeout >= 0 && timePass > req.Timeout)
					{
						requests.RemoveAt(i);
						if (req.ErrHandler != null)
						{
							req.ErrHandler(req.Callback, req.ArkType, ResultStatus.Timeout, req.ArkData, req.Sn, req.Www, req.ExtraLocalData);
						}
						else
						{
							req.Callback(req.ArkType, ResultStatus.Timeout, req.ArkData, req.Sn, req.Www, req.ExtraLocalData);
						}
						// Steps back, because RemoveAt shifted the next entry into index i.
						--i;
					}
				}
			}            
            
			/// <summary>
			/// Add a request to the monitor
			/// </summary>
			/// <param name='req'>
			/// Request to be monitored
			/// </param>
			public void AddRequest(Request req)
			{
				// Callers add an entry only when the timeout is positive; a negative timeout is
				// rejected here.
				if (req.Timeout < 0)
				{
                    throw new ArkException("AddRequest fail: timeout must > 0");
				}
				requests.Add(req);
			}
            
			/// <summary>
			/// Remove a request from monitoring
			/// </summary>
			/// <returns>
			/// The request. will success if the request exist
			/// </returns>
			/// <param name='sn'>
			/// Request SN
			/// </param>
			public bool RemoveRequest(string sn)
			{
				// Finds the first entry with this SN. If there is none, Remove(null) returns
				// false, which the coroutines treat as already reported.
				Request req = requests.Find(r => (r.Sn == sn));
				return requests.Remove(req);
			}            
		}        

        /// <summary>
        /// NetWork Connection Quality Recorder.
        /// </summary>
        public class ConnectionQuality : ArkSingletonBehavior<ConnectionQuality>
        {
            #region variables
            /// <summary>
            /// Accumulates command latency between startRecording and endRecording; only one
            /// measurement is open at a time.
            /// </summary>
            private bool isRecording;
            private int cmdcounter;
            private double cmdStarttime;
            private double cmdEndtime;
            private float cmdResponsetime;
            private float cmdTotaltime;
            #endregion
            public ConnectionQuality(){

            }
            public void startRecording(){
                // Milliseconds since 1970 with an eight-hour shift; the shift cancels out in the
                // end-minus-start difference.
                cmdStarttime = DateTime.UtcNow.AddHours(8).Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds;
                isRecording = true;
            }
            public void endRecording(){
                if(isRecording){
                    cmdcounter++;
                   cmdEndtime = DateTime.UtcNow.AddHours(8).Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds;
                    // The millisecond difference divided by 100, so a 250 ms command adds 2.5 to
                    // the total.
                    cmdResponsetime = (float)(cmdEndtime - cmdStarttime) / 100f; 
                    cmdTotaltime += cmdResponsetime;
                    isRecording = false;
                }
            }
            /// <summary>
            /// Resets the count, the total and any open measurement.
            /// </summary>
            public void clean(){
                cmdcounter = 0;
                cmdStarttime = 0;
                cmdEndtime = 0;
                cmdTotaltime = 0;
                isRecording = false;
            }
            public float getCMDTotalResponsetime(){
                return cmdTotaltime;
            }
            public float getCMDAVGResponsetime(){
                // A zero total returns 0, which also covers the case where no command was counted.
                if (cmdTotaltime == 0) return 0;
                return cmdTotaltime / cmdcounter;
            }
            public int getCMDcounts(){
                return cmdcounter;
            }
            /// <summary>
            /// Report of network type, command count and accumulated total; the average is not
            /// included.
            /// </summary>
            public JSON getCMDData()
            {
                JSON cmt = new JSON();
                cmt["network_type"] = ArkUtility.Network;
                cmt["cmd_counts"] = getCMDcounts();
                cmt["cmd_total_responsetime"] = getCMDTotalResponsetime();
                return cmt;
            }
        }

		private delegate void QQLoginCallback(string result);
		private delegate void QQUserInfoCallback(string result);

		/// <summary>
		/// Receives QQ login plugin messages.
		/// </summary>
		private class QQLoginMonitor : ArkSingletonBehavior<QQLoginMonitor>
		{
			/// <summary>
			/// Handlers set by init each time startQQLogin runs; a later QQ flow replaces them.
			/// </summary>
			private QQLoginCallback m_QQLoginCallback;
			private QQUserInfoCallback m_QQUserInfoCallback;

			public QQLoginMonitor()
			{
			}

			public void init(QQLoginCallback qqLoginCallback, QQUserInfoCallback qqUserInfoCallback)
			{
				m_QQLoginCallback = qqLoginCallback;
				m_QQUserInfoCallback = qqUserInfoCallback;
			}

			/// <summary>
			/// Receives the plugin's login reply string and forwards it to the login handler.
			/// </summary>
			private void LoginCallback(string result)
			{
				ArkDebug.Log("QQ login callback received");
				m_QQLoginCallback(result);
			}

			/// <summary>
			/// Forwards the plugin's user-info reply string to the second handler.
			/// </summary>
			private void UserInfoCallback(string result)
			{
				ArkDebug.Log("result" + result);
				m_QQUserInfoCallback(result);
			}
		}
	}

}
