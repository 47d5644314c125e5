/*
 * Runs the battle tournament lobby screen. At start it requests lobby info, the room list, the
 * player's battle list and the winner list, and turns each reply into data for the rooms, matches,
 * ticket and leaderboard controllers. The battle list and the winner list poll again after the
 * server's update_frequency, and an in-flight flag keeps at most one request of each kind
 * outstanding. A small queue of WorkFlow steps runs in the Proccess coroutine; a step that opens
 * an UpdateMsg window parks in Proccessing until the window's close callback sets m_bIsDone.
 * Collecting a prize plays a coin animation and credits the coins to PlayerData on timers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BattleTournament
{
	// Token: 0x0200075A RID: 1882
	public class BattleTourLobby : BattleTourBase
	{
		// Token: 0x060032F7 RID: 13047 RVA: 0x0011ADE4 File Offset: 0x00118FE4
		private void Start()
		{
			// Instance is set before the coroutines start, so other scripts can reach the lobby as
			// soon as replies arrive.
			BattleTourLobby.Instance = this;
			this.m_WorkFlow = BattleTourLobby.WorkFlow.Idle;
			// The loading overlay stays up until a successful lobby info reply hides it.
			this.SetLoadingActive(true);
			this.m_bIsProccessing = false;
			this.StartCoroutine(this.StartUp());
			this.StartCoroutine(this.SyncUpdate());
			this.m_AudioMgr.SetMusicState(0);
			this.m_AudioMgr.PlayMusic();
		}

		// Token: 0x060032F8 RID: 13048 RVA: 0x0011ADEE File Offset: 0x00118FEE
		private void OnDestroy()
		{
			BattleTourLobby.Instance = null;
		}

		// Token: 0x060032F9 RID: 13049 RVA: 0x0011ADF6 File Offset: 0x00118FF6
		private IEnumerator SyncUpdate()
		{
			for (;;)
			{
				// m_bIsSoundOn starts true, so the first check mutes the lobby audio if the global
				// sound setting is off. After that, the audio is touched only when the setting
				// changes.
				if (GameManager.Instance.m_bIsSoundOn != this.m_bIsSoundOn)
				{
					this.m_bIsSoundOn = GameManager.Instance.m_bIsSoundOn;
					this.m_AudioMgr.SyncMute(!this.m_bIsSoundOn);
				}
				yield return new WaitForSeconds(1f);
			}
			yield break;
		}

		// Token: 0x060032FA RID: 13050 RVA: 0x0011AE08 File Offset: 0x00119008
		private IEnumerator StartUp()
		{
			// The four requests go out together after a 0.1 s delay, and their replies may arrive
			// in any order.
			yield return new WaitForSeconds(0.1f);
			this.ReqTourLobbyInfo();
			this.ReqTourGameRoomInfo();
			this.ReqUpdateUserBattleList();
			this.ReqUpdateWinnerList();
			yield break;
		}

		// Token: 0x060032FC RID: 13052 RVA: 0x0011AE38 File Offset: 0x00119038
		private IEnumerator Proccess()
		{
			// Pulls the first queued step; an empty queue gives Idle, and then the loop below
			// never runs.
			this.GetNextFlow();
			while (this.m_WorkFlow != BattleTourLobby.WorkFlow.Idle)
			{
				switch (this.m_WorkFlow)
				{
				// Runs the check and parks in Proccessing until the UpdateMsg window reports
				// closing. With no game list, it moves straight on to the next step.
				case BattleTourLobby.WorkFlow.CheckGameDownload:
					if (this.m_iCheckGameIDList != null && this.m_iCheckGameIDList.Length > 0)
					{
						this.CheckSlotGameDownload(this.m_iCheckGameIDList);
						this.m_WorkFlow = BattleTourLobby.WorkFlow.Proccessing;
					}
					else
					{
						this.GetNextFlow();
					}
					break;
				case BattleTourLobby.WorkFlow.CheckAppVersion:
					// An installed version that passes moves on at once. A failing one has already
					// opened the update window, so the step waits for it in Proccessing.
					if (!string.IsNullOrEmpty(this.m_strCheckAppVersion))
					{
						if (this.CheckAppVersion(this.m_strCheckAppVersion))
						{
							this.GetNextFlow();
						}
						else
						{
							this.m_WorkFlow = BattleTourLobby.WorkFlow.Proccessing;
						}
					}
					else
					{
						this.GetNextFlow();
					}
					break;
				case BattleTourLobby.WorkFlow.Proccessing:
					// A step that opened a window advances only after that window's close callback
					// sets m_bIsDone.
					if (this.m_bIsDone)
					{
						this.GetNextFlow();
					}
					break;
				}
				// Each pass waits 0.5 s, so even a step that finishes at once costs one tick
				// before the next step starts.
				yield return new WaitForSeconds(0.5f);
			}
			// Cleared here so that the next AddWorkFlow starts a new Proccess coroutine.
			this.m_bIsProccessing = false;
			yield break;
		}

		// Token: 0x060032FD RID: 13053 RVA: 0x0011AE54 File Offset: 0x00119054
		private void GetNextFlow()
		{
			if (this.m_WorkFlowQueue != null && this.m_WorkFlowQueue.Count > 0)
			{
				this.m_WorkFlow = this.m_WorkFlowQueue.Dequeue();
				// m_bIsDone is reset only when a real step starts. This keeps the flag left by the
				// previous window from satisfying the next Proccessing wait.
				if (this.m_WorkFlow != BattleTourLobby.WorkFlow.Idle && this.m_WorkFlow != BattleTourLobby.WorkFlow.Proccessing)
				{
					this.m_bIsDone = false;
				}
			}
			else
			{
				this.m_WorkFlow = BattleTourLobby.WorkFlow.Idle;
			}
		}

		// Token: 0x060032FE RID: 13054 RVA: 0x0011AEBA File Offset: 0x001190BA
		public void AddWorkFlow(BattleTourLobby.WorkFlow workFlow)
		{
			// m_MaxWorkFlowCnt is only the initial capacity; the queue still grows past five
			// entries.
			if (this.m_WorkFlowQueue == null)
			{
				this.m_WorkFlowQueue = new Queue<BattleTourLobby.WorkFlow>(this.m_MaxWorkFlowCnt);
			}
			this.m_WorkFlowQueue.Enqueue(workFlow);
			// Steps added while the coroutine runs are picked up by GetNextFlow, so only one
			// Proccess coroutine runs at a time.
			if (!this.m_bIsProccessing)
			{
				this.m_bIsProccessing = true;
				base.StartCoroutine(this.Proccess());
			}
		}

		// Token: 0x060032FF RID: 13055 RVA: 0x0011AEF8 File Offset: 0x001190F8
		public void CheckSlotGameDownload(int[] checkGameIDList)
		{
			// The download prompt opens only when at least one game is missing, and it receives
			// the whole list, not just the missing ids.
			if (!BattleTourDownloadProc.Instance.IsAllGameExists(checkGameIDList))
			{
				JSON data = new JSON();
				data["status"] = BattleTourUpdateMsg.Status.AskGameDownload;
				data["game_id_list"] = checkGameIDList;
				BattleTourWindowHandler.Instance.OpenMsg("UpdateMsg", data, new MsgCallback(this.CheckSlotGameDownloadCallback));
			}
		}

		// Token: 0x06003300 RID: 13056 RVA: 0x0011AF46 File Offset: 0x00119146
		private void CheckSlotGameDownloadCallback(string msgName)
		{
			if ("UpdateMsg" == msgName)
			{
				this.m_bIsDone = true;
			}
		}

		// Token: 0x06003301 RID: 13057 RVA: 0x0011AF58 File Offset: 0x00119158
		public bool CheckAppVersion(string verifyVersion)
		{
			string sBundleVersion = DeviceInformation.GameRealVersion();
			bool flag = false;
			// When CompareVersion gives a negative result for the installed version against the
			// required one, the AppUpdate message opens. An empty required version or any other
			// result returns true without a window.
			if (!string.IsNullOrEmpty(verifyVersion) && BaseFunc.CompareVersion(sBundleVersion, verifyVersion) < 0)
			{
				flag = true;
			}
			if (!flag)
			{
				return true;
			}
			JSON data = new JSON();
			data["status"] = BattleTourUpdateMsg.Status.AppUpdate;
			BattleTourWindowHandler.Instance.OpenMsg("UpdateMsg", data, new MsgCallback(this.CheckAppVersionCallback));
			return false;
		}

		// Token: 0x06003302 RID: 13058 RVA: 0x0011AFBE File Offset: 0x001191BE
		public bool IsAppVersionVerify()
		{
			// Unlike CheckAppVersion, this returns false for an empty required version. A failing
			// check here also opens the update window.
			return !string.IsNullOrEmpty(this.m_strCheckAppVersion) && this.CheckAppVersion(this.m_strCheckAppVersion);
		}

		// Token: 0x06003303 RID: 13059 RVA: 0x0011AFDE File Offset: 0x001191DE
		private void CheckAppVersionCallback(string msgName)
		{
			if ("UpdateMsg" == msgName)
			{
				this.m_bIsDone = true;
			}
		}

		// Token: 0x06003304 RID: 13060 RVA: 0x0011AFF0 File Offset: 0x001191F0
		public bool HaveRewardMsg()
		{
			// Always false in this code.
			return false;
		}

		// Token: 0x06003305 RID: 13061 RVA: 0x0011AFF4 File Offset: 0x001191F4
		public void SetLoadingActive(bool active)
		{
			this.m_Loading.SetActive(active);
			// Turning one overlay on hides the other, so the two never show together that way;
			// turning one off leaves the other as it is.
			if (active && this.m_LookingForPlayerLoading.activeSelf)
			{
				this.m_LookingForPlayerLoading.SetActive(!active);
			}
		}

		// Token: 0x06003306 RID: 13062 RVA: 0x0011B027 File Offset: 0x00119227
		public void SetLookingForActive(bool active)
		{
			this.m_LookingForPlayerLoading.SetActive(active);
			if (active && this.m_Loading.activeSelf)
			{
				this.m_Loading.SetActive(!active);
			}
		}

		// Token: 0x06003307 RID: 13063 RVA: 0x0011B05A File Offset: 0x0011925A
		public void GetPrizeCallback(double _coin, Transform _collectCoinStartTrans)
		{
			// The coin animation plays only in the tournament lobby state. In any other state the
			// call returns to the PK lobby, and this method credits no coins.
			if (GameManager.Instance.Status == GameManager.State.BattleTourLobby)
			{
				BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.COIN_FLY, false);
				this.m_CoinCreator.StartPosition = _collectCoinStartTrans;
				this.CoinCollectGO.SetActive(true);
				// Three timers run together: at 2 s the result window closes and the battle list
				// reloads, also at 2 s the coins are added to the balance, and at 5 s the collect
				// effect is hidden.
				base.StartCoroutine(this.CloseResultWindow());
				base.StartCoroutine(this.CloseCoinCollect());
				base.StartCoroutine(this.CountingCoinNum(_coin));
				return;
			}
			BattleTourCtrl.Instance.ToPKLobby();
		}

		// Token: 0x06003308 RID: 13064 RVA: 0x0011B0A3 File Offset: 0x001192A3
		private IEnumerator CloseResultWindow()
		{
			yield return new WaitForSeconds(2f);
			BattleTourWindowHandler.Instance.CloseMsg("BattleResult");
			this.ReqUpdateUserBattleList();
			yield break;
		}

		// Token: 0x06003309 RID: 13065 RVA: 0x0011B0B5 File Offset: 0x001192B5
		private IEnumerator CountingCoinNum(double _coin)
		{
			yield return new WaitForSeconds(2f);
			BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.COIN_ADD, false);
			// Adds the prize to the local balance. For example, a balance of 10,000 and a prize of
			// 2,500 shows 12,500 after the bar refresh.
			PlayerData.Instance.m_dMoneyNum += _coin;
			BarManager.Instance.UpdateMoneyNumbers(true);
			yield break;
		}

		// Token: 0x0600330A RID: 13066 RVA: 0x0011B0D7 File Offset: 0x001192D7
		private IEnumerator CloseCoinCollect()
		{
			yield return new WaitForSeconds(5f);
			this.CoinCollectGO.SetActive(false);
			yield break;
		}

		// Token: 0x0600330B RID: 13067 RVA: 0x0011B0E9 File Offset: 0x001192E9
		public void ReloadUserBattleList()
		{
			// Goes through the in-flight guard, so a call while a battle list request is pending
			// does nothing.
			this.ReqUpdateUserBattleList();
		}

		// Token: 0x0600330C RID: 13068 RVA: 0x0011B0F4 File Offset: 0x001192F4
		private void ReqTourLobbyInfo()
		{
			JSON upData = new JSON();
			base.Send(CMD.PK_GET_LOBBY_INFO, upData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(this.ReqTourLobbyInfoCallback), 0f, null);
		}

		// Token: 0x0600330D RID: 13069 RVA: 0x0011B128 File Offset: 0x00119328
		private void ReqTourLobbyInfoCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
		{
			if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
			{
				Debug.LogError("伺服器回傳異常,跳錯誤返回大廳");
				return;
			}
			Debug.Log(arkData.serialized, Debug.PrintLevel.all);
			// This reply nests id and msg inside a status object, while the other replies in this
			// class read them at the top level.
			JSON status2 = arkData.ToJSON("status");
			int iStatus = status2.ToInt("id");
			string sMsg = status2.ToString("msg");
			JSON data = arkData.ToJSON("data");
			if (iStatus != 0 || data == null)
			{
				Debug.LogError("伺服器回傳異常,跳錯誤返回大廳");
				BattleTourCtrl.Instance.HandleErrorStatus(iStatus, sMsg);
				// For status 613 the loading overlay is also hidden; other error ids leave it
				// showing.
				if (iStatus == 613)
				{
					this.SetLoadingActive(false);
				}
				return;
			}
			JSON jsonUserInfo = data.ToJSON("user_info");
			int iAmount = jsonUserInfo.ToInt("pkticket");
			this.UpdatePKTicketAmount(iAmount);
			// The game list is stored for a CheckGameDownload step, but only CheckAppVersion is
			// queued here, and only when enable_version is given.
			this.m_iCheckGameIDList = data.ToArray<int>("game_list");
			this.m_strCheckAppVersion = data.ToString("enable_version");
			if (!string.IsNullOrEmpty(this.m_strCheckAppVersion))
			{
				this.AddWorkFlow(BattleTourLobby.WorkFlow.CheckAppVersion);
			}
			// This line is reached only on success, so a transport failure leaves the loading
			// overlay showing.
			this.SetLoadingActive(false);
		}

		// Token: 0x0600330E RID: 13070 RVA: 0x0011B226 File Offset: 0x00119426
		public void UpdatePKTicketAmount(int iAmount)
		{
			this.m_BattleTourPKTicketInfoCtrl.SetPkTicketNum(iAmount);
			BattleTourWindowHandler.Instance.UpdateTicketNum(iAmount);
		}

		// Token: 0x0600330F RID: 13071 RVA: 0x0011B240 File Offset: 0x00119440
		private void ReqTourGameRoomInfo()
		{
			JSON upData = new JSON();
			upData["battle_type"] = "slots";
			// Underscores in the language code become hyphens; for example, "en_US" is sent as
			// "en-US".
			upData["lang"] = DeviceInformation.Languages(true).Replace('_', '-');
			base.Send(CMD.PK_UPDATE_ROOM_INFO, upData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(this.ReqUpdateRoomInfoCallback), 0f, null);
		}

		// Token: 0x06003310 RID: 13072 RVA: 0x0011B2A0 File Offset: 0x001194A0
		private void ReqUpdateRoomInfoCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
		{
			if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
			{
				Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
				return;
			}
			int iStatus = arkData.ToInt("id");
			string sMsg = arkData.ToString("msg");
			JSON data = arkData.ToJSON("data");
			if (iStatus != 0 || data == null)
			{
				Debug.LogError("伺服器回傳異常,跳錯誤返回大廳");
				return;
			}
			int iFrequency = data.ToInt("update_frequency");
			string roomType = data.ToString("cur_battle_type");
			BattleType battleType;
			// Any battle type other than "slots" is treated as TABLE.
			if (roomType == "slots")
			{
				battleType = BattleType.SLOTS;
			}
			else
			{
				battleType = BattleType.TABLE;
			}
			JSON[] array = data.ToArray<JSON>("room_list");
			RoomData[] array2 = new RoomData[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				RoomData data2 = new RoomData();
				string sRoomType = array[i].ToString("room_type");
				// Room types other than "low" and "mid" map to High here, while the battle list
				// parser maps unknown types to Low.
				if (sRoomType == "low")
				{
					data2.m_matchRoomType = MatchRoomType.Low;
				}
				else if (sRoomType == "mid")
				{
					data2.m_matchRoomType = MatchRoomType.Middle;
				}
				else
				{
					data2.m_matchRoomType = MatchRoomType.High;
				}
				data2.m_sRoomID = array[i].ToString("room_id");
				data2.m_sRoomName = array[i].ToString("room_name");
				data2.m_iNeedTicket = array[i].ToInt("basic_pkticket");
				data2.m_dPrizePool = array[i].ToDouble("prize_pool");
				data2.m_dPrizeAry = array[i].ToArray<double>("prize_list");
				// Each extend_pkticket entry pairs a starting round with a ticket count, copied in
				// the order the server sent them.
				JSON[] extendArray = array[i].ToArray<JSON>("extend_pkticket");
				data2.m_ExtendTicket = new ExtendTicket[extendArray.Length];
				for (int j = 0; j < extendArray.Length; j++)
				{
					ExtendTicket extend = new ExtendTicket();
					extend.m_iBeginRound = extendArray[j].ToInt("begin_round");
					extend.m_iPKTicket = extendArray[j].ToInt("pkticket");
					data2.m_ExtendTicket[j] = extend;
				}
				array2[i] = data2;
			}
			// The rooms controller receives the parsed battle type and all rooms in one call.
			this.m_BattleTourRoomsCtrl.Init(battleType, array2);
		}

		// Token: 0x06003311 RID: 13073 RVA: 0x0011B474 File Offset: 0x00119674
		private void ReqUpdateUserBattleList()
		{
			// Guards against overlapping requests. The callback clears the flag as its first step,
			// whatever the result.
			if (this.m_bIsReqTourHistoryInfoProc)
			{
				return;
			}
			this.m_bIsReqTourHistoryInfoProc = true;
			JSON upData = new JSON();
			base.Send(CMD.PK_UPDATE_USER_BATTLE_LIST, upData, CmdData.LEVEL.IGNORE_BUT_RETRY, new Ark.ArkClient.ArkCallback(this.ReqUpdateUserBattleListCallback), 0f, null);
		}

		// Token: 0x06003312 RID: 13074 RVA: 0x0011B4B4 File Offset: 0x001196B4
		public void ReqUpdateUserBattleListCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
		{
			// Cleared before any check, so even a failed reply lets the next request go out.
			this.m_bIsReqTourHistoryInfoProc = false;
			if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
			{
				Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
				return;
			}
			Debug.Log(arkData.serialized, Debug.PrintLevel.all);
			int iStatus = arkData.ToInt("id");
			string sMsg = arkData.ToString("msg");
			JSON data = arkData.ToJSON("data");
			if (iStatus != 0 || data == null)
			{
				Debug.LogError("伺服器回傳異常,跳錯誤返回大廳");
				return;
			}
			float fFrequency = data.ToFloat("update_frequency");
			// Polling continues only after a successful reply with a positive update_frequency;
			// for example, 30 schedules the next request 30 s later. CancelInvoke first keeps at
			// most one request pending. A failed reply schedules nothing, so polling stops until
			// ReloadUserBattleList is called or the result window closes.
			if (fFrequency > 0f)
			{
				base.CancelInvoke("ReqUpdateUserBattleList");
				base.Invoke("ReqUpdateUserBattleList", fFrequency);
			}
			JSON[] array = data.ToArray<JSON>("user_battle_list");
			MatchStateData[] array2 = new MatchStateData[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				MatchStateData data2 = new MatchStateData();
				data2.m_strBattleID = array[i].ToString("battle_id");
				string battleType = array[i].ToString("battle_type");
				MatchType type;
				if (battleType == "slots")
				{
					type = MatchType.SLOTS;
				}
				else
				{
					type = MatchType.FISHING;
				}
				data2.m_type = type;
				string sRoomType = array[i].ToString("room_type");
				MatchRoomType matchRoomType;
				if (sRoomType == "high")
				{
					matchRoomType = MatchRoomType.High;
				}
				else if (sRoomType == "mid")
				{
					matchRoomType = MatchRoomType.Middle;
				}
				else
				{
					matchRoomType = MatchRoomType.Low;
				}
				data2.m_RoomType = matchRoomType;
				if (array[i].fields.ContainsKey("opponent_user_info"))
				{
					JSON jsonUserInfo = array[i].ToJSON("opponent_user_info");
					if (jsonUserInfo != null)
					{
						data2.m_sOpponentUserID = jsonUserInfo.ToString("user_id");
						data2.m_sOpponentName = jsonUserInfo.ToString("nickname");
						data2.m_sOpponentCountry = jsonUserInfo.ToString("country");
						// Without third_party_info, the type and picture id become empty strings
						// rather than staying null.
						JSON jsonThirdParty = jsonUserInfo.ToJSON("third_party_info");
						if (jsonThirdParty != null)
						{
							data2.m_sOpponentThirdPartyType = jsonThirdParty.ToString("type");
							data2.m_sOpponentPicID = jsonThirdParty.ToString("id");
						}
						else
						{
							data2.m_sOpponentThirdPartyType = string.Empty;
							data2.m_sOpponentPicID = string.Empty;
						}
					}
				}
				data2.m_iCurrentRound = array[i].ToInt("round_no");
				data2.m_dMyScore = array[i].ToDouble("player_score");
				data2.m_dOpponentScore = array[i].ToDouble("opponent_score");
				// The status integer is cast straight to MatchState with no range check, and it
				// decides which optional fields are read below.
				data2.m_state = (MatchState)array[i].ToInt("status");
				// Only NotFinish and Retry carry a countdown, and only Finished carries a coin
				// reward.
				if (data2.m_state == MatchState.NotFinish)
				{
					data2.m_iCountDownTime = array[i].ToInt("resume_left_time");
					data2.m_iResumeGameID = array[i].ToInt("resume_game_id");
				}
				else if (data2.m_state == MatchState.Retry)
				{
					data2.m_iCountDownTime = array[i].ToInt("retry_left_time");
				}
				else if (data2.m_state == MatchState.Finished)
				{
					data2.m_dReward = array[i].ToDouble("coin_reward");
				}
				// The result is read for every state except WaitingOpponent and NotFinish.
				if (data2.m_state != MatchState.WaitingOpponent && data2.m_state != MatchState.NotFinish)
				{
					data2.m_ResultState = (ResultState)array[i].ToInt("player_win_result");
				}
				array2[i] = data2;
			}
			this.m_BattleTourMatchesStateCtrl.UpdateData(array2);
		}

		// Token: 0x06003313 RID: 13075 RVA: 0x0011B7D9 File Offset: 0x001199D9
		public void ForceUpdateWinnerList()
		{
			// Any scheduled poll is replaced by one 2 s from now. If a request is still in flight
			// when it fires, the guard drops it.
			base.CancelInvoke("ReqUpdateWinnerList");
			base.Invoke("ReqUpdateWinnerList", 2f);
		}

		// Token: 0x06003314 RID: 13076 RVA: 0x0011B7F8 File Offset: 0x001199F8
		private void ReqUpdateWinnerList()
		{
			// Uses the same in-flight guard as the battle list request.
			if (this.m_bIsReqUpdateWinnerWaiting)
			{
				return;
			}
			this.m_bIsReqUpdateWinnerWaiting = true;
			JSON upData = new JSON();
			upData["battle_type"] = "slots";
			base.Send(CMD.PK_UPDATE_WINNER_LIST, upData, CmdData.LEVEL.IGNORE_BUT_RETRY, new Ark.ArkClient.ArkCallback(this.ReqUpdateWinnerListCallback), 0f, null);
		}

		// Token: 0x06003315 RID: 13077 RVA: 0x0011B858 File Offset: 0x00119A58
		private void ReqUpdateWinnerListCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
		{
			this.m_bIsReqUpdateWinnerWaiting = false;
			if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
			{
				Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
				return;
			}
			Debug.Log(arkData.serialized, Debug.PrintLevel.all);
			int iStatus = arkData.ToInt("id");
			string sMsg = arkData.ToString("msg");
			JSON data = arkData.ToJSON("data");
			if (iStatus != 0 || data == null)
			{
				Debug.LogError("伺服器回傳異常,跳錯誤返回大廳");
				return;
			}
			float fFrequency = data.ToFloat("update_frequency");
			// Follows the same rescheduling rule as the battle list: only a successful reply with
			// a positive frequency keeps the poll going.
			if (fFrequency > 0f)
			{
				base.CancelInvoke("ReqUpdateWinnerList");
				base.Invoke("ReqUpdateWinnerList", fFrequency);
			}
			JSON[] array = data.ToArray<JSON>("battle_winner_list");
			LeaderBoardPlayerData[] array2 = new LeaderBoardPlayerData[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				LeaderBoardPlayerData data2 = new LeaderBoardPlayerData();
				string sRoomType = array[i].ToString("room_type");
				if (sRoomType == "low")
				{
					data2.m_matchRoomType = MatchRoomType.Low;
				}
				else if (sRoomType == "mid")
				{
					data2.m_matchRoomType = MatchRoomType.Middle;
				}
				else
				{
					data2.m_matchRoomType = MatchRoomType.High;
				}
				data2.m_strBattleID = array[i].ToString("battle_id");
				JSON jsonUserInfo = array[i].ToJSON("winner_user_info");
				data2.m_strName = jsonUserInfo.ToString("nickname");
				data2.m_strCountry = jsonUserInfo.ToString("country");
				data2.m_strUserID = jsonUserInfo.ToString("user_id");
				JSON jsonThirdParty = jsonUserInfo.ToJSON("third_party_info");
				// m_strFBID holds the id only for a "facebook" third party, and another type gives
				// an empty string. A missing third_party_info leaves the field at its default.
				if (jsonThirdParty != null)
				{
					string sType = jsonThirdParty.ToString("type");
					if (sType == "facebook")
					{
						data2.m_strFBID = jsonThirdParty.ToString("id");
					}
					else
					{
						data2.m_strFBID = string.Empty;
					}
				}
				array2[i] = data2;
			}
			this.m_BattleTourLeaderBoardCtrl.UpdateData(array2);
		}

		// Token: 0x06003316 RID: 13078 RVA: 0x0011BA87 File Offset: 0x00119C87
		public void JoinGame(BattleType _battleType, string strRoomID, int iExtendRound, int iNeedTicket)
		{
			BattleTourCtrl.Instance.JoinGame(_battleType, strRoomID, iExtendRound, iNeedTicket);
		}

		// Token: 0x06003317 RID: 13079 RVA: 0x0011BA9C File Offset: 0x00119C9C
		public void EnterGame(int iGameID)
		{
			Debug.LogError("Enter Game");
			// MachineNO is set to the game id minus one before the scene load; for example, game 5
			// sets 4.
			GameData.Instance.sceneData.MachineNO = iGameID - 1;
			GameManager.Instance.LoadPassSceneForLobbyToMain();
		}

		// Token: 0x06003318 RID: 13080 RVA: 0x00006583 File Offset: 0x00004783
		public void EnterFishGame()
		{
		}

		// Token: 0x06003319 RID: 13081 RVA: 0x00006583 File Offset: 0x00004783
		public void GotoLobby()
		{
		}

		// Token: 0x0600331A RID: 13082 RVA: 0x0011BAD2 File Offset: 0x00119CD2
		public void ShowBattleResultCmd(string iBattleID)
		{
			// Null or empty ids are ignored.
			if (!string.IsNullOrEmpty(iBattleID))
			{
				BattleTourCtrl.Instance.ReqGetBattleResult(iBattleID);
			}
		}

		// Token: 0x040034B5 RID: 13493
		public static BattleTourLobby Instance;

		// Token: 0x040034B6 RID: 13494
		public GameObject m_Loading;

		// Token: 0x040034B7 RID: 13495
		public BattleTourRoomsCtrl m_BattleTourRoomsCtrl;

		// Token: 0x040034B8 RID: 13496
		public BattleTourMatchesStateCtrl m_BattleTourMatchesStateCtrl;

		// Token: 0x040034B9 RID: 13497
		public BattleTourPKTicketInfoCtrl m_BattleTourPKTicketInfoCtrl;

		// Token: 0x040034BA RID: 13498
		public BattleTourLeaderBoardCtrl m_BattleTourLeaderBoardCtrl;

		// Token: 0x040034BB RID: 13499
		public GameObject m_LookingForPlayerLoading;

		// Token: 0x040034BC RID: 13500
		private int m_MaxWorkFlowCnt = 5;

		// Token: 0x040034BD RID: 13501
		private BattleTourLobby.WorkFlow m_WorkFlow;

		// Token: 0x040034BE RID: 13502
		private Queue<BattleTourLobby.WorkFlow> m_WorkFlowQueue;

		// Token: 0x040034BF RID: 13503
		private bool m_bIsProccessing;

		// Token: 0x040034C0 RID: 13504
		private bool m_bIsDone;

		// Token: 0x040034C1 RID: 13505
		public GameObject CoinCollectGO;

		// Token: 0x040034C2 RID: 13506
		public CoinCreator m_CoinCreator;

		// Token: 0x040034C3 RID: 13507
		private bool m_bIsSoundOn = true;

		// Token: 0x040034C4 RID: 13508
		public AudioManager m_AudioMgr;

		// Token: 0x040034C5 RID: 13509
		private int[] m_iCheckGameIDList;

		// Token: 0x040034C6 RID: 13510
		private string m_strCheckAppVersion;

		// Token: 0x040034C7 RID: 13511
		private int m_iAskGameID = -1;

		// Token: 0x040034C8 RID: 13512
		private bool m_bIsReqTourHistoryInfoProc;

		// Token: 0x040034C9 RID: 13513
		private string m_strPlayerSelectRoomID;

		// Token: 0x040034CA RID: 13514
		private int m_strPlayerSelectExtendRound = 1;

		// Token: 0x040034CB RID: 13515
		private bool m_bIsReqUpdateWinnerWaiting;

		// Token: 0x0200075B RID: 1883
		private enum Sound
		{
			// Token: 0x040034CF RID: 13519
			COIN_FLY,
			// Token: 0x040034D0 RID: 13520
			COIN_ADD = 2
		}

		// Token: 0x0200075C RID: 1884
		public enum WorkFlow
		{
			// Token: 0x040034D2 RID: 13522
			Idle,
			// Token: 0x040034D3 RID: 13523
			CheckGameDownload,
			// Token: 0x040034D4 RID: 13524
			CheckAppVersion,
			// Token: 0x040034D5 RID: 13525
			ShowBattleResult,
			// Token: 0x040034D6 RID: 13526
			ShowMsg,
			// Token: 0x040034D7 RID: 13527
			Proccessing
		}
	}
}
