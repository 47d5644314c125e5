/*
 * Registers and logs in accounts through an ark client, and hands a successful login on to the
 * game network and the lobby. SetConnect must run first, because it builds the client, and every
 * request or callback returns early while the client is null. Requests run as coroutines on this
 * component. A register reply with OK chains straight into a login. A login reply either stores
 * the id, credentials and token in PlayerData and connects, or shows a localized error through
 * LoginMsg. Instance points at the live component from Start until OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using dalverex.ark;
using MiniJSON;


/// <summary>
/// Holds the keys of the JSON replies parsed in the callbacks, the scheme names and the format used
/// to build the server address.
/// </summary>
class ArkValues{
	// value
	public const string ARK_STATUS = "ark_status" ;
	public const string ARK_TYPE = "ark_type" ;
	public const string ARK_DATA = "ark_data" ;
	public const string ARK_TYPE_REGISTER = "register" ;
	public const string ARK_TYPE_LOGIN = "login" ;
	public const string ARK_DATA_TOKEN = "access_token" ;
	public const string ARK_DATA_USERID = "user_id" ;
	public const string ARK_DATA_MEMTYPE = "member_type" ;

	public const string ARK_PROTO_HTTP = "http" ;
	public const string ARK_PROTO_HTTPS = "https" ;

	// url
	public const string ARK_HOST_URL_FORMAT = "{0}://{1}:{2}";
}

public class IGSIDLogin : MonoBehaviour {
	private ArkClientForIGSID m_ArkClient ;
	
	/// <summary>
	/// This is null before this component's Start has run and after it is destroyed.
	/// </summary>
	public static IGSIDLogin Instance = null ;
	
	/// <summary>
	/// True once SetConnect has built a client. Without one, DALVEREXRegister and DALVEREXLogin
	/// only log an error.
	/// </summary>
	public bool IsSet()
	{
		if( m_ArkClient == null ) return false ;
		return true ;
	}
	
	void OnDestroy()
	{
		Instance = null ;
	}
	
	void Start()
	{
		Instance = this ;
	}
	
	public void SetConnect( string sGameName , HTProtocols vProtocol , string sURL , int iPort )
	{
		string sProtocol = string.Empty ;
		string sAllURL = string.Empty ;
		
		// Any protocol value other than HTTP is treated as HTTPS.
		if( vProtocol == HTProtocols.HTTP ){
			sProtocol = ArkValues.ARK_PROTO_HTTP ;
		}else{
			sProtocol = ArkValues.ARK_PROTO_HTTPS ;
		}
		
		// Produces scheme, "://", host, ":" and port; for example, HTTPS with port 443 ends in
		// ":443".
		sAllURL = string.Format( ArkValues.ARK_HOST_URL_FORMAT , sProtocol , sURL , iPort.ToString() ) ;		
		Debug.Log ( "sGameName: " + sGameName , Debug.PrintLevel.all );
		Debug.Log ( "sAllURL: " + sAllURL , Debug.PrintLevel.all );
		
		// Replacing the client drops any account and password set on the previous one.
		m_ArkClient = new ArkClientForIGSID( sGameName , sAllURL ) ;
	}
	
	private bool RegisterCallBack( string sResult )
	{
		Debug.Log( "RegisterCallBack: " + sResult , Debug.PrintLevel.all);
		
		if (m_ArkClient == null)
		{
			Debug.LogError("m_ArkClient == null");
			return false;
		}
		
		// MiniJSON yields a dictionary for a JSON object. Anything else, including text it cannot
		// parse, falls to the generic failure message.
		object jobj = Json.Deserialize( sResult ) ;
			
		string sMsgForLogin = string.Empty;
		string sTopicMsgForLogin = string.Empty;
		
		if( jobj is IDictionary )
		{
			IDictionary arkDic = (IDictionary) jobj ;				
			int iArkStatus = System.Convert.ToInt32( arkDic[ ArkValues.ARK_STATUS ] ) ;
			string sArkType = System.Convert.ToString( arkDic[ ArkValues.ARK_TYPE ] ) ;
			
			switch( (ArkRegisterStatus) iArkStatus ){
			case ArkRegisterStatus.OK :
				// On success the same client, still holding the account and password, logs in at
				// once and LoginCallBack takes over, so no message is shown here.
				StartCoroutine( m_ArkClient.doLogin( LoginCallBack ) ) ;		// login directly.
				return true ;
			case ArkRegisterStatus.DataNone :
				sTopicMsgForLogin = MultLang.GetText(Txt.Register_Fail_DALVEREXRegister) ;
                sMsgForLogin = MultLang.GetText(Txt.Incorrect_password_format_DALVEREXLogin) ;
				break ;
			case ArkRegisterStatus.MemExisted :
				sTopicMsgForLogin = MultLang.GetText(Txt.Register_Fail_DALVEREXRegister) ;
                sMsgForLogin = MultLang.GetText(Txt.Account_already_Registered_DALVEREXRegister) ;
				break;
			default :
				sTopicMsgForLogin = MultLang.GetText(Txt.Register_Fail_DALVEREXRegister) ;
                sMsgForLogin = MultLang.GetText(Txt.Wrong_Other_DALVEREXLogin) ;
				break ;
			}
		}else{
			sTopicMsgForLogin = MultLang.GetText(Txt.Register_Fail_DALVEREXRegister) ;
            sMsgForLogin = MultLang.GetText(Txt.Wrong_Other_DALVEREXLogin) ;
		}
		
		// Every failure ends here. Without a LoginMsg instance, the failure is reported only by
		// the false return.
		if( LoginMsg.Instance != null )
		{			
			LoginMsg.Instance.ShowError( sTopicMsgForLogin , sMsgForLogin );
		}
		
		return false;
	}
	
	private bool LoginCallBack( string sResult )
	{
		Debug.Log( "LoginCallBack" , Debug.PrintLevel.all);
		
		if (m_ArkClient == null)
		{
			Debug.LogError("m_ArkClient == null");
			return false;
		}
		
		object jobj = Json.Deserialize( sResult ) ;
		
		string sMsgForLogin = string.Empty;
		string sTopicMsgForLogin = string.Empty;
		
		if( jobj is IDictionary )
		{
			IDictionary arkDic = (IDictionary) jobj ;				
			int iArkStatus = System.Convert.ToInt32( arkDic[ ArkValues.ARK_STATUS ] ) ;
			string sArkType = System.Convert.ToString( arkDic[ ArkValues.ARK_TYPE ] ) ;
			
			string sDALVEREX_ID = string.Empty ;
			string sDALVEREX_Toekn = string.Empty ;
			string sDALVEREX_MemType = string.Empty ;

			
			// The id, token and member type are read only when the status is OK and ark_data is an
			// object; otherwise they stay empty.
			if( arkDic.Contains( ArkValues.ARK_DATA ) && arkDic[ ArkValues.ARK_DATA ] is IDictionary && iArkStatus == (int)ArkLoginStatus.OK )
			{
				IDictionary vDic = (IDictionary) arkDic[ ArkValues.ARK_DATA ];
				sDALVEREX_ID = System.Convert.ToString( vDic[ ArkValues.ARK_DATA_USERID ] ) ;
				sDALVEREX_Toekn = System.Convert.ToString( vDic[ ArkValues.ARK_DATA_TOKEN ] ) ;
				sDALVEREX_MemType = System.Convert.ToString( vDic[ ArkValues.ARK_DATA_MEMTYPE ] ) ;

				Debug.Log ( " sDALVEREX_ID: " + sDALVEREX_ID + ", sDALVEREX_MemType: " + sDALVEREX_MemType , Debug.PrintLevel.all );
			}

			switch( (ArkLoginStatus) iArkStatus ){
			case ArkLoginStatus.OK :

				// The account and password come from the client, so they are the values set by the
				// last DALVEREXLogin or DALVEREXRegister, with the account lower-cased.
				PlayerData.Instance.m_sIGSID = sDALVEREX_ID ;
				PlayerData.Instance.m_sDALVEREXEmail = m_ArkClient.account ;
				PlayerData.Instance.m_sIGSPW = m_ArkClient.password ;
				PlayerData.Instance.m_sDALVEREXToken = sDALVEREX_Toekn ;
				PlayerData.Instance.m_bIsDALVEREXLogin = true ;

				// save DALVEREX user data
				if( LoginData.Instance != null ){
					LoginData.Instance.SaveRecord() ;
				}

				// PlayerData is filled first, then the record is saved, the connection made and
				// the lobby loaded, in that order.
				NetworkConnt.Instance.Connect( SocialNetworks.DALVEREX, sDALVEREX_ID , sDALVEREX_Toekn , 0 );

				GameManager.Instance.LoadPassSceneToLobby();
				return true ;
			case ArkLoginStatus.DataNone :
				sTopicMsgForLogin = MultLang.GetText(Txt.Login_Fail_DALVEREXLogin) ;
				sMsgForLogin = MultLang.GetText(Txt.Incorrect_account_or_password_DALVEREXLogin) ;
				break ;
			// An unknown account and a wrong password show the same text.
			case ArkLoginStatus.DataWrong :
				sTopicMsgForLogin = MultLang.GetText(Txt.Login_Fail_DALVEREXLogin) ;
				sMsgForLogin = MultLang.GetText(Txt.Incorrect_account_or_password_DALVEREXLogin) ;
				break ;
			default :
				sTopicMsgForLogin = MultLang.GetText(Txt.Login_Fail_DALVEREXLogin) ;
				sMsgForLogin = MultLang.GetText(Txt.Wrong_Other_DALVEREXLogin) ;
				break ;
			}
		}else{
			sTopicMsgForLogin = MultLang.GetText(Txt.Login_Fail_DALVEREXLogin) ;
			sMsgForLogin = MultLang.GetText(Txt.Wrong_Other_DALVEREXLogin) ;
		}
		
		if( LoginMsg.Instance != null )
		{
			// With the login panel open, the specific reason is shown there; otherwise only the
			// general login failure message appears.
			if( IsLoginOrRegisterPanelShow() ){
				LoginMsg.Instance.ShowError( sTopicMsgForLogin , sMsgForLogin );
			}else{
				LoginMsg.Instance.ShowLoginFailMsg();
			}
		} else {
			Debug.LogError("LoginCallBack LoginMsg.Instance == null");
		}
		
		return false;
	}
	
	private bool IsLoginOrRegisterPanelShow()
	{	// ---------------------------------------------------------
		// the function is used when facebook token is not correct.
		// it is aimed to check panel status.
		// because if there is not any panel show at that time, 
		// and two Error msg popup at the same time 
		// ---------------------------------------------------------
		if( LoginMsg.Instance != null &&
			LoginMsg.Instance.m_IGSIDLoginPanel != null &&
			LoginMsg.Instance.m_IGSIDLoginPanel.activeSelf )
		{
			return true;
		}
		
		return false;
	}
	
	public void DALVEREXRegister( string sAccount , string sPassword )
	{
		Debug.Log( "DALVEREXRegister   sAccount: " + sAccount , Debug.PrintLevel.all );
		
		if (m_ArkClient == null)
		{
			Debug.LogError("m_ArkClient == null");
			return;
		}

		// The account is lower-cased, so "Abc" and "abc" are sent the same, while the password is
		// kept as typed.
		m_ArkClient.account = sAccount.ToLower();
		m_ArkClient.password = sPassword ;
		NetworkConnt.Instance.setTryLoginType( LoginType.IGSIDLogin ) ;
		StartCoroutine( m_ArkClient.doRegister( RegisterCallBack ) ) ;
	}
	
	public void DALVEREXLogin( string sAccount , string sPassword )
	{
		Debug.Log( "DALVEREXLogin   sAccount: " + sAccount , Debug.PrintLevel.all);

		if (m_ArkClient == null)
		{
			Debug.LogError("m_ArkClient == null");
			return;
		}

		m_ArkClient.account = sAccount.ToLower();
		m_ArkClient.password = sPassword ;
		
		Debug.Log( "m_ArkClient.account: " + m_ArkClient.account , Debug.PrintLevel.all);
		NetworkConnt.Instance.setTryLoginType( LoginType.IGSIDLogin ) ;
		// The reply arrives in LoginCallBack, which fills PlayerData or shows the error.
		StartCoroutine( m_ArkClient.doLogin( LoginCallBack ) ) ;
		
	}
}
