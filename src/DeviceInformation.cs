/*
 * Static facade over device and platform queries: private underscore methods fetch raw values,
 * mostly from AndroidStub.Instance or SystemInfo, and the public methods in the Outer Interface
 * region wrap or reformat them. Several private methods return fixed values instead of querying
 * anything. Init caches the locale country in st_sDeviceCountry, which LocaleCountry returns and
 * Languages uses to choose between traditional and simplified Chinese. If Init has not run,
 * Languages fetches the country itself the first time it needs it. Event sending forwards to
 * AndroidStub with the numeric parameter turned into a string.
 */
using UnityEngine;
using System;

public class DeviceInformation
{
	public DeviceInformation()
	{

	}
	/// <summary>
	/// Cached locale country; empty until Init runs or Languages refills it, and LocaleCountry
	/// returns it as is.
	/// </summary>
	public static string st_sDeviceCountry = string.Empty;
	public static string st_sDeviceType = string.Empty;
	private static UInt64 _getFreeDiskspace()
	{
		return AndroidStub.Instance.getCanUseStorageSpace();
	}
	
	private static bool _isNetConnect()
	{
		return AndroidStub.Instance.getIsNetConnect();
	}
	
	private static string _getSystemVersion()
	{
		return AndroidStub.Instance.getAndroidVer();
	}
	
	private static string _getKindDevice()
	{
		return AndroidStub.Instance.getDeviceModel();
	}
	
	private static string _getWifiMacAddress()
	{
		return AndroidStub.Instance.getMacAddress();
	}
	
	private static string _getDalverexGameID()
	{
		return "com.dalverex.goldentigerslots";
	}
	
	/// <summary>
	/// Falls back to "en" when AndroidStub.Instance is null, while most other getters here
	/// dereference it directly.
	/// </summary>
	private static string _getLanguages()
	{
		if(AndroidStub.Instance != null)
			return AndroidStub.Instance.getLanguage();
		return "en";
	}
	
	private static string _getLocaleCountry()
	{
		return AndroidStub.Instance.getCountry();
	}
	
	private static string _getLocaleLanguage()
	{
		if(AndroidStub.Instance != null)
			return AndroidStub.Instance.getLanguage();
		return "en";
	}
	
	private static string _getLocaleID()
	{
		return null;
	}
	
	private static double _getSecSince1970()
	{
		return 0;
	}
	
	private static double _getMilliSecSince1970()
	{
		return 0;
	}
	
	private static string _getGameVersion() {
		return AndroidStub.Instance.getVersionName();
	}
	
	/// <summary>
	/// Prefers SystemInfo.deviceUniqueIdentifier and asks AndroidStub for the MAC address only when
	/// that identifier is null or empty; an empty result is logged as an error but still returned.
	/// </summary>
	private static string _getWifiMacAddressByNICInfo()
	{
		string strImei = SystemInfo.deviceUniqueIdentifier;
		string strAddress = string.Empty;
		if(!string.IsNullOrEmpty(strImei))
		{
			Debug.Log("strImei::::::::"+strImei,Debug.PrintLevel.all);
			return strImei;
		}
		else
		{
			strAddress = _getWifiMacAddress();
		}
		if (string.IsNullOrEmpty(strAddress))
		{
			Debug.LogError("MacAddress error");
		}
		return strAddress;
	}
	
	private static string _getDecodeDataFromFile(string sCodedContent)
	{
		return null;
	}
	
	private static bool _getIsWifiConnectByNICInfo()
	{
		return AndroidStub.Instance.getIsWifiConnect();
	}
	
	private static string _getIDFV()
	{
		return string.Empty;
	}
	
	private static void _SendEventWithParams(string eventID, string paramKey, string paramData)
	{
		AndroidStub.Instance.sendFlurryEventWithParamas(eventID, paramKey, paramData);
	}
	
	private static string _getDeviceID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	private static string _getDevicePushID(){
		return EtceteraAgent.GetDeviceToken();
	}

	private static int _getDeviceType(){
		return 0;
	}

	private static string _getDeviceEmail(){
		return string.Empty;
	}

	private static string _getMediaSource(){
		return AndroidStub.Instance.GetMediaSourceByJava();
	}

	private static string[] _getPushData(){
		return AndroidStub.Instance.GetGCMPushDataByJava();
	}

	private static void _cleanPushData(){
		AndroidStub.Instance.CleanGCMPushDataByJava();
	}

	#region Outer Interface
	public static UInt64 GetFreeDiskspace()
	{
		return _getFreeDiskspace();
	}
	
	public static bool IsNetConnect()
	{
		return _isNetConnect();
	}
	
	/// <summary>
	/// Prefixes the OS version, e.g. a version of "5.0" becomes "A_5.0" here and "Android_5.0" in
	/// SystemLongVersion.
	/// </summary>
	public static string SystemVersion()
	{
		string sResult = null;
		sResult = "A_" + _getSystemVersion();
		return sResult;
	}
	
	public static string SystemLongVersion()
	{
		string sResult = null;
		sResult = "Android_" + _getSystemVersion();
		return sResult;
	}
	
	public static string DeviceType()
	{
		return _getKindDevice();
	}
	
	public static string WifiMacAddress_Colon()
	{
		string strMacAddress = _getWifiMacAddressByNICInfo();
		// Converts any dashes to colons; WifiMacAddress_Dash does the reverse, and a value with
		// neither separator comes back unchanged.
		string strResult = strMacAddress.Replace('-', ':');
		return strResult;
	}
	
	public static string WifiMacAddress_Dash()
	{
		string strMacAddress = _getWifiMacAddressByNICInfo();
		string strResult = strMacAddress.Replace(':', '-');
		return strResult;
	}
	
	public static string GetMacAddress(string strDelimiter = "-")
	{
		// Only the exact delimiter "-" selects the dashed form; any other delimiter, including an
		// empty one, yields the colon form.
		if (strDelimiter == "-")
			return "00-00-00-00-00-00";
		return "00:00:00:00:00:00";
	}
	
	public static string DalverexGameID()
	{
		return _getDalverexGameID();
	}
	
	public static string AlipayString()
	{
		return string.Empty;
	}
	
	public static void Init()
	{
		Debug.Log("DeviceInformation Init", Debug.PrintLevel.all);
		// Fills the country cache that LocaleCountry and Languages read; without it, the first
		// Chinese-language call to Languages fetches the country itself.
		st_sDeviceCountry = _getLocaleCountry();
		Debug.Log("st_sDeviceCountry: " + st_sDeviceCountry, Debug.PrintLevel.all);
	}
	
	public static string Languages(bool useSelect=true)
	{
		// Starts from the device language, replaced by the player's chosen language when useSelect
		// is true and one is set, then normalizes it by prefix. Any "zh" value other than
		// "zh-Hant" or "zh-Hans" becomes "zh-Hant" when the country starts with TW, HK or MO, and
		// "zh-Hans" otherwise; e.g. "zh-CN" with country "TW" gives "zh-Hant". Japanese prefixes
		// map to "ja", Spanish to "es", Korean "ko" or "kr" forms to "kr", Thai to "en", and
		// anything else is returned unchanged.
		string sResult = _getLanguages();
		if (useSelect)
		{
			sResult = GetSelectLang(sResult);
		}
		if (sResult.IndexOf("zh") == 0)
		{
			if (sResult != "zh-Hant" && sResult != "zh-Hans")
			{
				string sLocaleCountry = LocaleCountry();
				// An empty cache means Init has not filled it yet, so the country is fetched and
				// stored before the prefix comparison.
				if (sLocaleCountry == string.Empty)
				{
					st_sDeviceCountry = _getLocaleCountry();
					sLocaleCountry = LocaleCountry();
				}
				if (sLocaleCountry.IndexOf("TW") == 0 || sLocaleCountry.IndexOf("HK") == 0 || sLocaleCountry.IndexOf("MO") == 0)
				{
					sResult = "zh-Hant";
				}
				else
				{
					sResult = "zh-Hans";
				}
			}
		}
		else if (sResult.IndexOf("ja") == 0 || sResult.IndexOf("JA") == 0 || sResult.IndexOf("Ja") == 0 
		        || sResult.IndexOf("ja_KS") == 0 || sResult.IndexOf("ja_JP") == 0
		        || sResult.IndexOf("jp") == 0 || sResult.IndexOf("JP") == 0 || sResult.IndexOf("Jp") == 0 )
		{
			sResult = "ja";
		}
		else if (sResult.IndexOf("es") == 0 || sResult.IndexOf("ES") == 0 || sResult.IndexOf("Es") == 0 
		         || sResult.IndexOf("es_ES") == 0 || sResult.IndexOf("es_LA") == 0)
		{
			sResult = "es";
		}
		else if (sResult.IndexOf("th") == 0 || sResult.IndexOf("TH") == 0 || sResult.IndexOf("Th") == 0 
		         || sResult.IndexOf("th_TH") == 0)
		{
			sResult = "en";
		}
		else if (sResult.IndexOf("ko") == 0 || sResult.IndexOf("KO") == 0 || sResult.IndexOf("Ko") == 0 
		         || sResult.IndexOf("kr") == 0 || sResult.IndexOf("KR") == 0 || sResult.IndexOf("Kr") == 0)
		{
			sResult = "kr";
		}
		
		return sResult;
	}
	
	public static string LocaleCountry()
	{
		return st_sDeviceCountry;
	}
	
	public static string LocaleLanguage()
	{
		// Skips the player's selected language, so this reflects the device setting after the same
		// normalization.
		return Languages(false);
	}
	
	public static string LocaleID()
	{
		return _getLocaleID();
	}
	
	public static double SecSince1970()
	{
		return _getSecSince1970();
	}
	
	public static double MilliSecSince1970()
	{
		return _getMilliSecSince1970();
	}
	
	public static string GetDecodeDataFromFile(string sCodedContent)
	{
		return _getDecodeDataFromFile(sCodedContent);
	}
	
	public static bool IsWifiConnect()
	{
		return _getIsWifiConnectByNICInfo();
	}
	
	public static string GetDeviceID()
	{
		return _getDeviceID();
	}

	public static string GetMediaSource()
	{
		return _getMediaSource();
	}

	public static string[] GetPushData()
	{
		return _getPushData();
	}
	
	public static void CleanPushData()
	{
		_cleanPushData();
	}
	
	public static string GetDevicePushID(){
		return _getDevicePushID();
	}
	
	public static int GetDeviceType(){
		return _getDeviceType();
	}

	public static string GetDeviceEmail(){
		return _getDeviceEmail();
	}

	public static string GameRealVersion(){
		return _getGameVersion();
	}
	
	public static string GetIDFV() 
	{
		return _getIDFV();
	}
	
	public static string GetDevicePlatform()
	{
		return "android";
	}
	
    //----------------Bi-------------------
    public static void SendEventWithParams(LogCtrl.PARTNER_EVENT_ID eventID, string paramKey = "", float paramData = 0)
    {
        // The enum member's name is sent as the event ID, and the float is converted with
        // ToString, so the default 0 is sent as "0".
        _SendEventWithParams(eventID.ToString (), paramKey, paramData.ToString ());
    }

    public static void SendEventStrWithParams(string strEvent, string paramKey = "", float paramData = 0)
    {
        _SendEventWithParams(strEvent, paramKey, paramData.ToString());
    }

    #endregion
	
	private static string GetSelectLang(string sLocalLang)
	{
		// Uses the player's chosen language when its enum value is above none, indexing
		// MultLang.con_sLangList by that enum's integer value; otherwise keeps the device language
		// passed in.
		if (LoginData.Instance.GetSelectLangType() > MultLang.EnumLang.none)
		{
			int iLangTypeCount = (int)LoginData.Instance.GetSelectLangType ();
			return MultLang.con_sLangList[iLangTypeCount];
		}
		else
		{
			return sLocalLang;
		}
	}
}
