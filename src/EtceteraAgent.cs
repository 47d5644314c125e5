/*
 * Static helpers that pass email and SMS composers, a review prompt, an inline web view and the
 * screen-density query to the EtceteraAndroid plugin, and read the device token from AndroidStub.
 */
using UnityEngine;

public class EtceteraAgent
{
	public EtceteraAgent()
	{
	}

	public static string GetDeviceToken()
	{
		string sDeviceToken = string.Empty;
		sDeviceToken = AndroidStub.Instance.getRegIdFromGCM();
		Debug.Log("sDeviceToken: " + sDeviceToken, Debug.PrintLevel.all);
		return sDeviceToken;
	}
	
	public static bool HasDeviceToken()
	{
		// Treats both null and an empty string as no token; each call re-reads the token through
		// GetDeviceToken, which also logs it.
		string sDeviceToken = GetDeviceToken();
		return sDeviceToken != null && sDeviceToken != string.Empty;
	}
	
	public static void SendEmail(string strToAddress, string strSubject, string strText, bool bIsHTML)
	{
		EtceteraAndroid.showEmailComposer(strToAddress, strSubject, strText, bIsHTML);
	}
	
	public static void SendSMS(string strBody)
	{
		EtceteraAndroid.showSMSComposer(strBody);
	}
	
	public static void AskForPreview()
	{
		string sTitle = "Slots Paradise";
		string sMsg = "Please Give Me Five Star";
		EtceteraAndroid.askForReviewNow(sTitle, sMsg, false);
	}

	public static void ShowWebview(string strUrl, int x, int y, int width, int height)
	{
		EtceteraAndroid.inlineWebViewShow(strUrl, x, y, width, height);
	}

	public static void CloseWebview()
	{
		EtceteraAndroid.inlineWebViewClose();
	}

	public static int GetScreenDensity()
	{
		return EtceteraAndroid.getScreenDensity();
	}
}
