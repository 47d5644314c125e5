using System.Collections;
using UnityEngine;
using Ark;

/// <summary>
/// Watches for a lost connection. A login or loading wait arms it (setEnable, setShouldWait,
/// setLoading); a disconnect (NetworkConnt.SetDisconnect: armed and no longer waiting) or a
/// loading wait that runs out adds the DisConnectScene, whose message offers to reconnect.
/// DoReconnt goes back to the loading scene and logs in again there. The static state is driven
/// by the component's Update (it sits on the boot scene's persistent network object).
/// </summary>
public class NetworkForDisconnect : MonoBehaviour
{
	private const float con_fDefaultLoadingSecs = 30.0f;

	static private bool st_bIsEnable = false;
	static private bool st_bIsShouldWait = false;
	static private bool st_bIsLoading = false;
	static private float st_fLoadingSecsMax = con_fDefaultLoadingSecs;
	static private Timer st_LoadingTimer = new Timer();
	static private bool st_bIsReconnectMsgShow = false;

	/// <summary>Arms the watch: a disconnect now shows the reconnect message.</summary>
	static public void setEnable()
	{
		st_bIsEnable = true;
	}

	/// <summary>While waiting for the server's answer a disconnect is not shown yet.</summary>
	static public void setShouldWait(bool bIsShouldWait)
	{
		st_bIsShouldWait = bIsShouldWait;
	}

	/// <summary>Starts a loading wait: if it is not cancelled within the seconds given, the connection counts as lost.</summary>
	static public void setLoading(float fSecsMax = con_fDefaultLoadingSecs)
	{
		st_bIsLoading = true;
		st_fLoadingSecsMax = fSecsMax;
		st_LoadingTimer.Reset();
	}

	static public void cancelLoading()
	{
		st_bIsLoading = false;
	}

	/// <summary>Disarms the watch (a scene has loaded what it waited for).</summary>
	static public void reset()
	{
		st_bIsEnable = false;
		st_bIsShouldWait = false;
		st_bIsLoading = false;
	}

	static public bool getIsReconnectMsgShow()
	{
		return st_bIsReconnectMsgShow;
	}

	/// <summary>Shows the reconnect message (the DisConnectScene), once.</summary>
	static public void ShowDisconnectMsg()
	{
		if (st_bIsReconnectMsgShow)
		{
			return;
		}
		Debug.LogError("NetworkForDisconnect ShowDisconnectMsg: " + NetworkConnt.Instance.m_sErrorCode);
		st_bIsReconnectMsgShow = true;
		st_bIsLoading = false;
		GameManager.Instance.LoadDisconnectSceneByAdd();
	}

	/// <summary>Logs in again (as nowLoginType, or as before) by way of the loading scene.</summary>
	static public void DoReconnt(LoginType nowLoginType = LoginType.Default)
	{
		Debug.Log("NetworkForDisconnect DoReconnt: " + nowLoginType);
		if (st_bIsReconnectMsgShow)
		{
			st_bIsReconnectMsgShow = false;
			GameManager.Instance.UnLoadDisconnectScene();
		}
		reset();
		LoadScenePass.SetReconnectType(nowLoginType);
		GameManager.Instance.LoadPassSceneToLobby();
	}

	/// <summary>Sends an error report to the error-log server: the encoded report follows the address.</summary>
	static public void SetSendErrLogByWWW(string sErrLogURL, string sErrLogData)
	{
		ArkUtility.StartAsync(SendErrLog(sErrLogURL + sErrLogData));
	}

	static private IEnumerator SendErrLog(string sURL)
	{
		WWWForm form = new WWWForm();
		form.AddField("errlog", 1);
		WWW www = new WWW(sURL, form);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogWarning("SendErrLog: " + www.error);
		}
	}

	void Update()
	{
		if (st_bIsReconnectMsgShow)
		{
			return;
		}
		if (st_bIsEnable && !st_bIsShouldWait)
		{
			ShowDisconnectMsg();
		}
		else if (st_bIsLoading && st_LoadingTimer.IsAbove(st_fLoadingSecsMax))
		{
			ShowDisconnectMsg();
		}
	}
}
