/*
 * Bridges the game to the hosting web page: outgoing requests call page JavaScript functions
 * through Application.ExternalCall, and the public on... methods take the page's replies as
 * strings, usually JSON parsed with MiniJSON. Start registers the component as the static Instance
 * and sends four requests, whose replies fill fbData, browserInfo, couponData and m_sLinkRewardID.
 * The token, friend-list and feed-post callbacks are stored in handler fields when requested and
 * invoked when the matching reply arrives. The static browserInfo and IsFacebookInitFinished can
 * be read by any other code.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class BrowserInfo
{
	public string browser = string.Empty;
	public string os = string.Empty;
	public string locale = string.Empty;
	
	public BrowserInfo() {
		
	}
}

public class FBData
{
	public string id = string.Empty;
	public string name = string.Empty;
	public string last_name = string.Empty;
	public string first_name = string.Empty;
	public string email = string.Empty;
	public string birthday = string.Empty;
	public string gender = string.Empty;
	public string locale = string.Empty;
	public string likes = string.Empty;
	
	public FBData() {
		
	}
}

public class ExternalCallForJS : MonoBehaviour
{
	public static ExternalCallForJS Instance = null;
	public static BrowserInfo browserInfo = new BrowserInfo();
	private CouponData couponData = new CouponData();
	
	public string m_sLinkRewardID = string.Empty;
	private FBData fbData = new FBData();
	/// <summary>
	/// Cached token from onGetArkToken; while it is non-empty, doExternalCall answers getArkToken
	/// from it without calling the page.
	/// </summary>
	private string ans_getArkToken = string.Empty;

		
	public delegate void Handler(string jsdata);
	private Handler _handlerGetArkToken = null;
	private Handler _handlerGetFBFriend = null;
	private Handler _handlerOnBuyCoin = null;
	private Action<string, object> _handlerOnPostFeed = null;
	/// <summary>
	/// Product ID from the latest addGameCoins request, inserted into the result string built by
	/// addGameCoinsResult.
	/// </summary>
	private string _buyingProductId;
	private string _addGameCoinsString;
	
	public static bool IsFacebookInitFinished = false;

	// Use this for initialization
	void Start()
	{
		Instance = this;
		
		doGetFBData ();
		getNavigator ();
		getCoupon ();
		getLinkReward ();
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	/// <summary>
	/// Only getArkToken and getFBFriend store f as the handler their reply will call. addGameCoins
	/// sends paramStr itself, while every other function receives this object's name as its
	/// argument.
	/// </summary>
	public void doExternalCall(string jsFunction, Handler f = null, string paramStr = null)
	{
		Debug.Log ("ExternalCallForJS:doExternalCall:" + jsFunction + ":" + paramStr, Debug.PrintLevel.all);
		switch (jsFunction)
		{
		case "getArkToken":
			_handlerGetArkToken = f;
			break;
		case "getFBFriend":
			_handlerGetFBFriend = f;
			break;				
		}
		
		// A cached token is returned synchronously through f, so no request reaches the page.
		if (jsFunction == "getArkToken" && ans_getArkToken != string.Empty)
		{
			Debug.Log ("ExternalCallForJS:already token: " + ans_getArkToken, Debug.PrintLevel.all);
			f (ans_getArkToken);
		}
		else if (jsFunction == "addGameCoins") 
		{
			Debug.Log ("ExternalCallForJS:addGameCoins: " + paramStr, Debug.PrintLevel.all);
			_buyingProductId = paramStr;
			Application.ExternalCall( jsFunction, paramStr);
		}
		else 
		{
			Application.ExternalCall(jsFunction, gameObject.name);
		}
	}
	
	public void doPostFeed(string message, string link, string linkName, string linkToImage, string caption, string Json_action, Action<string, object> completionHandler)
	{
		// Only one feed handler is kept, so a second call before the reply replaces the first
		// handler.
		_handlerOnPostFeed = completionHandler;

		Application.ExternalCall( "postFeed", message, link, linkName, linkToImage, caption, Json_action );
	}
	
	public string getCouponStr() {
		return couponData.ToString();
	}
	
	public void clearCouponStr() {
		couponData = new CouponData ();
	}
	
	public string getLinkRewardID() {
		return m_sLinkRewardID;
	}
	
	public void clearLinkRewardID() {
		m_sLinkRewardID = string.Empty;
	}
	
	public void addGameCoinsResult(string strData)
	{
		// With a payment_id, the result reads "Success,<payment_id>,<product>,1,<payment_id>",
		// e.g. "Success,P7,pack1,1,P7", and the delay becomes 7 seconds. An error_code is checked
		// afterwards and overrides the text with "Cancel,,,," while keeping any delay already set.
		// With neither key the text stays empty and the delay stays 1 second; addGameCoinsCallBack
		// is then invoked after that delay.
		Debug.Log("0337:ExternalCallForJS:addGameCoinsResult:" + strData, Debug.PrintLevel.all);
		var dict = Json.Deserialize( strData ) as Dictionary<string, object>;
		_addGameCoinsString = string.Empty;
		float time = 1.0f;
		if(dict.ContainsKey ("payment_id"))
		{
			_addGameCoinsString = "Success," + dict["payment_id"] + "," + _buyingProductId + ",1," + dict["payment_id"] ;
			time = 7.0f;
		}
			
		if(dict.ContainsKey ("error_code"))
		{
			_addGameCoinsString = "Cancel,,,,";
		}
		Invoke("addGameCoinsCallBack", time);
	}
	
	private void addGameCoinsCallBack()
	{
	}
	
	public void onPostFeed(string strData)
	{
		Debug.Log ("ExternalCallForJS:onPostFeed:" + strData, Debug.PrintLevel.all);
		// The handler is cleared before it runs, so each post gets at most one reply call, and a
		// handler that starts a new post keeps its new registration.
		Action<string, object> handler = _handlerOnPostFeed;
		_handlerOnPostFeed = null;
		if (handler != null)
			handler (strData, null);
	}
	
	public void onGetCoupon(string strData)
	{
		Debug.Log ("ExternalCallForJS:onGetCoupon:" + strData, Debug.PrintLevel.all);
		var dict = Json.Deserialize( strData ) as Dictionary<string, object>;

		// The coupon fields must be strings holding numbers, because each is cast to string and
		// then parsed. An empty coupon_id leaves the previous coupon in place, and the email data
		// is sent in either case.
		if ((dict["coupon_id"] as string) != string.Empty) {
			couponData.limited_times = int.Parse ((string)dict["limited_times"]);
			couponData.amount = double.Parse ((string)dict["amount"]);
			couponData.type = int.Parse ((string)dict["type"]);
			couponData.coupon_id = (string)dict["coupon_id"];
		}
		Debug.Log ("couponData.limited_times:" + couponData.limited_times, Debug.PrintLevel.all);
		Debug.Log ("couponData.amount:" + couponData.amount, Debug.PrintLevel.all);
		Debug.Log ("couponData.type:" + couponData.type, Debug.PrintLevel.all);
		Debug.Log ("couponData.coupon_id:" + couponData.coupon_id, Debug.PrintLevel.all);
		
		sendEmailData ();
	}
	
	public void onGetLinkReward(string strData)
	{
		Debug.Log ("ExternalCallForJS:onGetLinkReward:" + strData, Debug.PrintLevel.all);
		var dict = Json.Deserialize( strData ) as Dictionary<string, object>;

		// Unlike onGetCoupon, this checks that the key exists; a missing or empty value leaves the
		// ID unchanged.
		if(dict.ContainsKey("linkreward_id") && (dict["linkreward_id"] as string) != string.Empty)
		{
			m_sLinkRewardID = Convert.ToString(dict["linkreward_id"]);
		}
	}
	
	public void getNavigator()
	{
		Debug.Log ("ExternalCallForJS:getNavigator:", Debug.PrintLevel.all);
		Application.ExternalCall ("getNavigator");
	}
	
	public void getCoupon()
	{
		Debug.Log ("ExternalCallForJS:getCoupon:", Debug.PrintLevel.all);
		Application.ExternalCall ("getCoupon");
	}
	
	public void getLinkReward()
	{
		Debug.Log ("ExternalCallForJS:getLinkReward:", Debug.PrintLevel.all);
		Application.ExternalCall ("getLinkReward");
	}
	
	public void onGetNavigator(string strData)
	{
		Debug.Log ("ExternalCallForJS:onGetNavigator:" + strData, Debug.PrintLevel.all);
		
		var dict = Json.Deserialize( strData ) as Dictionary<string, object>;
		
		// The key is read under the name "borwser"; an empty value leaves browserInfo as it was.
		if ((dict["borwser"] as string) != string.Empty) {
			parseBrowserInfoString ((string)dict["borwser"]);
		}
		Debug.Log ("browserInfo.browser:" + browserInfo.browser, Debug.PrintLevel.all);
		Debug.Log ("browserInfo.os:" + browserInfo.os, Debug.PrintLevel.all);
	}
	
	private void parseBrowserInfoString(string strData)
	{
		// The OS part is the text between the first "(" and the next ")"; e.g. "Mozilla/5.0
		// (Windows NT 6.1; WOW64) ... Chrome/40.0 Safari/537.36" gives "Windows NT 6.1; WOW64",
		// which getOSString turns into "Windows 7".
		int OSStringIndexStart = strData.IndexOf("(") + 1;
		string OSString = strData.Substring(OSStringIndexStart, strData.IndexOf(")", OSStringIndexStart) - OSStringIndexStart);
		
		OSString = getOSString (OSString);

		// The first matching name wins, so the order matters: OPR is checked before Chrome, and
		// Chrome before Safari, because one user agent can contain several of these names. In the
		// example above "Chrome/40.0" is chosen; with no match, the whole string is kept.
		string browserString = string.Empty;
		if (strData.IndexOf ("Opera") != -1) {
			browserString = getBrowserString(strData, "Opera");
		}
		else if (strData.IndexOf ("OPR") != -1) {
			browserString = getBrowserString(strData, "OPR");
		}
		else if (strData.IndexOf ("MSIE ") != -1) {
			browserString = getBrowserString(strData, "MSIE ");
		}
		else if (strData.IndexOf ("Firefox") != -1) {
			browserString = getBrowserString(strData, "Firefox");
		}
		else if (strData.IndexOf ("Chrome") != -1) {
			browserString = getBrowserString(strData, "Chrome");
		}
		else if (strData.IndexOf ("Safari") != -1) {
			browserString = getBrowserString(strData, "Safari");
		}
		else if (strData.IndexOf ("Trident") != -1 && strData.IndexOf ("rv:") != -1) {
			browserString = getBrowserString(strData, "rv:");
		}

		if (browserString == string.Empty) {
			browserString = strData;
		}

		browserInfo.browser = browserString;
		browserInfo.os = OSString;
	}

	private string getBrowserString(string str, string browserName)
	{
		// Returns the token from browserName up to the next space, or to the end of the string.
		// The "rv:" and "OPR" forms are renamed, e.g. "OPR/27.0" becomes "Opera/27.0" and
		// "rv:11.0" becomes "MSIE 11.0".
		string strTemp = string.Empty;
		if (str.IndexOf (browserName) != -1) {
			int OperaIndex = str.IndexOf (browserName);
			if (str.IndexOf (" ", OperaIndex + browserName.Length) != -1) {
				strTemp = str.Substring(OperaIndex, str.IndexOf (" ", OperaIndex + browserName.Length) - OperaIndex);
			}
			else {
				strTemp = str.Substring(OperaIndex);
			}
		}
		
		if (browserName == "rv:") {
			strTemp = "MSIE " + strTemp.Substring(3);
		} 
		else if (browserName == "OPR") {
			strTemp = "Opera" + strTemp.Substring(3);
		} 
		return strTemp;
	}
	
	private string getOSString(string str)
	{
		// The first matching version wins, and an unrecognized OS string is returned unchanged.
		string strTemp = str;

		if (strTemp.IndexOf ("Windows NT 5.0") != -1 || strTemp.IndexOf ("Windows 2000") != -1) {
			strTemp = "Windows 2000";
		}
		else if (strTemp.IndexOf ("Windows NT 5.1") != -1 || strTemp.IndexOf ("Windows XP") != -1) {
			strTemp = "Windows XP";
		}
		else if (strTemp.IndexOf ("Windows NT 5.2") != -1) {
			strTemp = "Windows Server 2003";
		}
		else if (strTemp.IndexOf ("Windows NT 6.0") != -1 ) {
			strTemp = "Windows Vista";
		}
		else if (strTemp.IndexOf ("Windows NT 6.1") != -1 ) {
			strTemp = "Windows 7";
		}
		else if (strTemp.IndexOf ("Windows NT 6.2") != -1 ) {
			strTemp = "Windows 8";
		}
		else if (strTemp.IndexOf ("Windows NT 6.3") != -1 ) {
			strTemp = "Windows 8.1";
		}
		else if (strTemp.IndexOf ("Windows NT 4.0") != -1 || strTemp.IndexOf ("WinNT4.0") != -1 ) {
			strTemp = "Windows NT 4.0";
		}
		else if (strTemp.IndexOf ("Windows ME") != -1 ) {
			strTemp = "Windows ME";
		}
		
		return strTemp;
	}
	
	public void sendEmailData()
	{
		// Builds the JSON by string concatenation from the player data, game version, selected
		// language and whatever browserInfo holds at this moment, which stays empty until
		// onGetNavigator has parsed a reply.
		string dataStr = "{\"userid\":\"" + PlayerData.Instance.m_sAutoID + "\",\"version\":\"" + DeviceInformation.GameRealVersion() + "\",\"device\":\"" + browserInfo.browser + "\",\"languages\":\"" + DeviceInformation.Languages(true) + "\",\"system\":\"" + browserInfo.os + "\",\"iparea\":\"" + PlayerData.Instance.m_sIPCountry + "\"}";
		Debug.Log("ExternalCallForJS:sendEmailData:" + dataStr, Debug.PrintLevel.all);
		
		Application.ExternalCall( "emailContent", dataStr);
	}
	
	public void clearArkToken()
	{
		Debug.Log ("ExternalCallForJS:clearArkToken:", Debug.PrintLevel.all);
		ans_getArkToken = string.Empty;
	}
	
	public void onGetArkToken(string strData)
	{
		Debug.Log ("ExternalCallForJS:onGetArkToken:" + strData, Debug.PrintLevel.all);
		// Storing the token lets later getArkToken requests be answered from the cache until
		// clearArkToken empties it.
		ans_getArkToken = strData;
		_handlerGetArkToken (strData);
	}
	
	public FBData getFBData() {
		return fbData;
	}
	
	public void doGetFBData()
	{
		Debug.Log ("ExternalCallForJS:doGetFBData:", Debug.PrintLevel.all);
		Application.ExternalCall ("getFBData");
	}
	
	public void onGetFBData(string strData)
	{
		Debug.Log ("ExternalCallForJS:onGetFBData:" + strData, Debug.PrintLevel.all);
		// Every listed key must be present, because each one is read with the indexer. The locale
		// is also copied to the shared browserInfo before the finished flag is set.
		var dict = Json.Deserialize( strData ) as Dictionary<string, object>;
		fbData.id = (string)dict["id"];
		fbData.name = (string)dict["name"];
		fbData.last_name = (string)dict["last_name"];
		fbData.first_name = (string)dict["first_name"];
		fbData.email = (string)dict["email"];
		fbData.birthday = (string)dict["birthday"];
		fbData.gender = (string)dict["gender"];
		fbData.likes = (string)dict["likes"];
		fbData.locale = (string)dict["locale"];
		browserInfo.locale = fbData.locale;
		
		IsFacebookInitFinished = true;
	}
	
	public void onGetFBFriend(string strData)
	{
		Debug.Log("ExternalCallAgent:onGetFBFriend:", Debug.PrintLevel.all);
		_handlerGetFBFriend(strData);
	}
	
	public void onClickTab(string strData) {
		Debug.Log("ExternalCallForJS:onClickTab:" + strData, Debug.PrintLevel.all);
		switch (strData) {
		case "Game":
      			break;
    		case "FreeGifts":
      			break;
    		case "BuyCoins":
      			break;
    		case "Invite":
      			break;
    	}
  }
	
	private string fbFriendsTestingData()
	{
		string str = string.Empty;
		
		return str;
  	}
}
