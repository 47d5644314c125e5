/*
 * Drives the loading page. SourceManager download callbacks reset, fill and hide the progress
 * bars, and an asset bundle failure shows a retry or back choice, or goes back at once. After a
 * finished download, CloseLoadingPage waits until Restriction is true before hiding the page and
 * raising OnSceneLoadedEvent. In the InGame scene a 30-second watchdog runs meanwhile. If
 * Restriction is still false when it expires, the client exits and a message offers
 * GotoUnloadScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OceanTreasure
{

	/// <summary>
	/// 遊戲各場景的切換, Loading頁面控制器
	/// </summary>
	public class SceneLoading : MonoBehaviour
	{
		public static SceneLoading instance;
		public UIProgressBar Loadingbar;
		public UIProgressBar Loadingbar_one;
		public UILabel LoadingName;

		public Action OnSceneLoadedEvent;

		const int m_WaitTimeOut = 30;
		float m_WaitingTime = 0;
		bool isWaitingInGame = false;
		bool isDownloadFail = false;

		private void Awake()
		{
			// A second instance destroys itself before init, so only the first registers the
			// download callbacks.
			if (instance != null)
			{
				Destroy(gameObject);
				return;
			}
			instance = this;
			init();
		}

		void init()
		{
			// Plain assignment replaces any earlier handlers, while the failure event uses += and
			// is removed in OnDestroy.
			SourceManager.Instance.FinishDownLoad = DownloadFinish;
			SourceManager.Instance.DownLoadPerc = DownloadPerc;
			SourceManager.Instance.StartDownLoad = DownloadStart;
			AssetBundles.AssetBundleManager.onDownLoadFail += DownloadFail;
			isWaitingInGame = false;
		}
		private void Update()
		{
			if (isWaitingInGame)
			{
				m_WaitingTime += Time.deltaTime;
				if (m_WaitingTime >= m_WaitTimeOut)
				{
					isWaitingInGame = false;
					TimeOutGotoLobby();
				}
			}
		}

		bool restriction;
		/// <summary>
		/// 限制Loading Scene Close
		/// </summary>
		public bool Restriction
		{
			get
			{
				return restriction;
			}
			set
			{
				restriction = value;
			}
		}

		public void SetTipText(string text) {
			LoadingName.text = text;
		}

		void DownloadStart()
		{
			gameObject.SetActive(true);
			Loadingbar.value = 0;
			Loadingbar_one.value = 0;
			isDownloadFail = false;
		}
		void DownloadPerc(float perc, float perc_one, string _name)
		{
			if (!Loadingbar.transform.parent.gameObject.activeSelf) Loadingbar.transform.parent.gameObject.SetActive(true);

			Loadingbar.value = perc;
			Loadingbar_one.value = perc_one;

			if (isDownloadFail) return;

			// The cast truncates, so 0.456 shows as "45%". After a failure the bars still move,
			// but the label keeps the failure text.
			LoadingName.text = ((int)(perc * 100)) + "%";
		}
		void DownloadFinish()
		{
			// Stops any running copy by name first, so only one CloseLoadingPage waits at a time.
			StopCoroutine("CloseLoadingPage");
			if (gameObject.activeSelf)
			{
				StartCoroutine("CloseLoadingPage");
			}
			if (GameLogic_Lobby.Instance.currentScene == GameLogic_Lobby.scene.InGame)
			{
				m_WaitingTime = 0;
				// The watchdog starts only if Restriction is still false, that is, while the page
				// may not close yet.
				isWaitingInGame = !Restriction;
			}
		}

		IEnumerator CloseLoadingPage()
		{
			while (!Restriction)
			{
				yield return null;
			}
			isWaitingInGame = false;
			yield return new WaitForEndOfFrame();
			// In the lobby the page stays visible and no event fires.
			if (GameLogic_Lobby.Instance.currentScene != GameLogic_Lobby.scene.Lobby)
			{
				Loadingbar.value = 0;
				Loadingbar_one.value = 0;
				LoadingName.text = string.Empty;
				gameObject.SetActive(false);

				if (OnSceneLoadedEvent != null)
				{
					OnSceneLoadedEvent();
				}
			}
			else
			{
				gameObject.SetActive(true);
			}

		}

		private void TimeOutGotoLobby()
		{
			isWaitingInGame = false;
			ValriZo.Global.Instance.GameClient().ExitGame(10);
			// The callback goes through PlayBtnSound's stored-callback path, so it closes the
			// panel itself before unloading.
			PopWindow_Global.Instance.MSGPanel.UpdateMSG(LanguageManager.Instance.GetStaticString("SYS_SOCKET_ERROR98"), delegate (GameObject o)
			{
				if (PopWindow_Global.Instance)
				{
					PopWindow_Global.Instance.MSGPanel.CloseWindow();
				}
				GameLogic_Lobby.Instance.GotoUnloadScene();
			});
		}

		public GameObject TextMsg;

		public void DownloadFail()
		{
			// Failures while FishHunter is the active scene are ignored.
			if (SceneManager.GetActiveScene().name == "FishHunter") {
				return;
			}
			isDownloadFail = true;
			LoadingName.text = "Loading Fail, Please Check Network connection";

			// With a TextMsg panel the choice is left to OnGoBack or OnRetry; without one the page
			// goes back at once.
			if (TextMsg != null)
			{
				TextMsg.SetActive(true);
				return;
			}
			OnGoBack();

			return;
		}

		IEnumerator GotoLobby()
		{
			// Waits one second after ExitGame before unloading.
			yield return new WaitForSeconds(1f);
			GameLogic_Lobby.Instance.GotoUnloadScene();
		}

		void OnDestroy()
		{
			AssetBundles.AssetBundleManager.onDownLoadFail -= DownloadFail;
		}

		public void OnGoBack()
		{
			if (TextMsg != null) TextMsg.SetActive(false);
			ValriZo.Global.Instance.GameClient().ExitGame(10);
			StartCoroutine(GotoLobby());
		}

		public void OnRetry()
		{
			if (TextMsg != null) TextMsg.SetActive(false);
			DownloadStart();
			GameLogic_Lobby.Instance.StartLoadFishScene();
		}
	}
}
