/*
 * Closes a web page window: it plays a close sound when sound is on, closes the native webview on
 * iPhone or Android, then destroys its own object.
 */
using UnityEngine;
using GARLENOR.GameData;

public class UrlWindow : MonoBehaviour
{
    public AudioSource m_CloseSound;

	#region Button Event

	/// <summary>
	/// 關閉網頁視窗
	/// </summary>
	private void Close()
	{
		if (GameManager.Instance.m_bIsSoundOn)
		{
            m_CloseSound.Play();
		}
	   
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android )
		{
			EtceteraAgent.CloseWebview();
		}

		Destroy(gameObject);
	}
	
	#endregion

	#region Mono Function

	private void LateUpdate()
	{
		// Unity maps the Android back button to Escape, so that button also closes the window.
		if (Input.GetKey( KeyCode.Escape))
		{
			Close();
		}
	}

	#endregion
}
