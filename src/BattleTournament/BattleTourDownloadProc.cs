/*
 * Downloads, one at a time, the game scenes from a list that the resource manager does not yet
 * have, and passes each patch event on to an optional progress callback. StartDonwload fills a
 * queue with the missing ids, subscribes OnPatch to patch events and starts the DownloadProc
 * coroutine. The coroutine and OnPatch use m_Status as a handshake: the coroutine starts a patch
 * only in DownloadNext and then sets Downloading, and OnPatch sets DownloadNext again when a patch
 * reports type 2. Whichever of the two sees the queue empty at the end unsubscribes and returns to
 * Idle, and only then will StartDonwload start a new run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace BattleTournament
{
	// Token: 0x02000756 RID: 1878
	public class BattleTourDownloadProc : MonoBehaviour
	{
		private void Start()
		{
			this.m_Status = BattleTourDownloadProc.Status.Idle;
			BattleTourDownloadProc.Instance = this;
		}

		private void OnDestroy()
		{
			BattleTourDownloadProc.Instance = null;
		}

		public bool IsAllGameExists(int[] iGameIdList)
		{
			// A null or empty list logs an error and is reported as all present, so a caller that
			// checks first will not try to download.
			if (iGameIdList == null || iGameIdList.Length == 0)
			{
				Debug.LogError("data format is wrong");
				return true;
			}
			int iMissingCount = 0;
			for (int i = 0; i < iGameIdList.Length; i++)
			{
				if (!this.IsGameExists(iGameIdList[i]))
				{
					iMissingCount++;
				}
			}
			if (iMissingCount > 0)
			{
				return false;
			}
			return true;
		}

		public bool IsGameExists(int iGameIdList)
		{
			return MonoSingleton<ResourceManager>.Instance.IsSceneExist(iGameIdList);
		}

		public void StartDonwload(int[] iGameIdList, BattleTourDownloadProc.OnDownloadProgress callback = null, bool bForce = false)
		{
			// Only one run at a time: while a run is active, the call logs an error and changes
			// nothing.
			if (this.m_Status == BattleTourDownloadProc.Status.Idle)
			{
				if (iGameIdList == null || iGameIdList.Length == 0)
				{
					Debug.LogError("data format is wrong");
					return;
				}
				// A null callback keeps whatever callback an earlier run set.
				if (callback != null)
				{
					this.OnDownloadProgressCallback = callback;
				}
				if (this.m_NeedDownloadQueue == null)
				{
					this.m_NeedDownloadQueue = new Queue<int>(11);
				}
				else
				{
					this.m_NeedDownloadQueue.Clear();
				}
				// Ids already present are skipped, so a list of {3, 7} where scene 3 exists queues
				// only 7.
				for (int i = 0; i < iGameIdList.Length; i++)
				{
					if (!MonoSingleton<ResourceManager>.Instance.IsSceneExist(iGameIdList[i]))
					{
						this.m_NeedDownloadQueue.Enqueue(iGameIdList[i]);
					}
				}
				// With nothing missing, no event is registered and no coroutine starts. The status
				// stays Idle and the callback is never called.
				if (this.m_NeedDownloadQueue.Count > 0)
				{
					MonoSingleton<ResourceManager>.Instance.SetPatchFileEvent(new NetPatch.PatchEventMethod(this.OnPatch), true);
					base.StartCoroutine(this.DownloadProc(bForce));
				}
			}
			else
			{
				Debug.LogError("already download process");
			}
		}

		private void OnPatch(int nType, int gameID, object Args = null)
		{
			if (this.OnDownloadProgressCallback != null)
			{
				this.OnDownloadProgressCallback(nType, gameID, Args);
			}
			// Type 2 hands control back to the coroutine. When the queue is already empty, this
			// was the last patch, so the handler unsubscribes and resets to Idle itself.
			if (nType == 2)
			{
				if (this.m_NeedDownloadQueue.Count > 0)
				{
					this.m_Status = BattleTourDownloadProc.Status.DownloadNext;
				}
				else
				{
					MonoSingleton<ResourceManager>.Instance.RemovePatchFileEvent(new NetPatch.PatchEventMethod(this.OnPatch), true);
					this.m_Status = BattleTourDownloadProc.Status.Idle;
					base.StopCoroutine(this.DownloadProc(false));
				}
			}
		}

		private IEnumerator DownloadProc(bool bForce = false)
		{
			this.m_Status = BattleTourDownloadProc.Status.DownloadNext;
			while (this.m_NeedDownloadQueue.Count > 0)
			{
				if (this.m_Status == BattleTourDownloadProc.Status.DownloadNext)
				{
					int downloadID = this.m_NeedDownloadQueue.Dequeue();
					// Existence is checked again when an id is dequeued. A game already present
					// leaves the status at DownloadNext, so the next tick takes the next id.
					if (!MonoSingleton<ResourceManager>.Instance.IsSceneExist(downloadID))
					{
						this.m_Status = BattleTourDownloadProc.Status.Downloading;
						MonoSingleton<ResourceManager>.Instance.StartPatch(downloadID, bForce, true);
					}
				}
				// Polls every 0.1 s; while Downloading, the loop only waits for OnPatch to flip
				// the status.
				yield return new WaitForSeconds(0.1f);
			}
			// The status is still DownloadNext here only when the last dequeued id needed no
			// patch. Otherwise OnPatch does this cleanup when that patch ends.
			if (this.m_Status == BattleTourDownloadProc.Status.DownloadNext)
			{
				MonoSingleton<ResourceManager>.Instance.RemovePatchFileEvent(new NetPatch.PatchEventMethod(this.OnPatch), true);
				this.m_Status = BattleTourDownloadProc.Status.Idle;
			}
			yield break;
		}

		public static BattleTourDownloadProc Instance = null;

		private Queue<int> m_NeedDownloadQueue;

		private BattleTourDownloadProc.Status m_Status;

		private BattleTourDownloadProc.OnDownloadProgress OnDownloadProgressCallback;

		// Token: 0x02000757 RID: 1879
		// (Invoke) Token: 0x060032F0 RID: 13040
		public delegate void OnDownloadProgress(int nType, int gameID, object Args = null);

		// Token: 0x02000758 RID: 1880
		private enum Status
		{
			// Token: 0x040034AC RID: 13484
			Idle,
			// Token: 0x040034AD RID: 13485
			Downloading,
			// Token: 0x040034AE RID: 13486
			DownloadNext,
			// Token: 0x040034AF RID: 13487
			Finished
		}
	}
}
