using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Ark;

/// <summary>
/// The game replies' handlers that the other parts call (start game, spin, next levels, gifts,
/// tournament), the tournament senders, and the map and range readers they share.
/// </summary>
public partial class NetworkConnt
{
	#region start game
	/// <summary>
	/// START_GAME: the game's opening state goes to all three reel frameworks' args (or to the
	/// tournament's in a tournament), the player's state is updated and the reply counts as
	/// received.
	/// </summary>
	private void receiveStartGame(IDictionary dataDic)
	{
		if (gameData.IsTournament)
		{
			FillStartGameArgs(dataDic, m_tourStartGameArgs, m_tourGridStartGameArgs, m_tourVer2StartGameArgs);
			m_bIsTourStartGameReceived = true;
		}
		else
		{
			FillStartGameArgs(dataDic, m_startGameArgs, m_gridStartGameArgs, m_startGameVer2Args);
			m_bIsStartGameReceived = true;
		}

		if (dataDic.Contains("max_bet_id"))
		{
			userData.m_iMaxBetIndex = Convert.ToInt32(dataDic["max_bet_id"]);
		}
		setUserInfo(dataDic["user_info"] as IDictionary, true);
	}

	private void FillStartGameArgs(IDictionary dataDic, ReceiveStartGameArgs args, ReceiveGridStartGameArgs gridArgs, ReceiveMGHostVer2StartGameArgs ver2Args)
	{
		IDictionary gameState = dataDic["game_state"] as IDictionary;
		foreach (ReceiveStartGameArgs eachArgs in new ReceiveStartGameArgs[] { args, gridArgs, ver2Args })
		{
			eachArgs.m_iCode = 0;
			eachArgs.m_Data = dataDic;
			eachArgs.m_gameStateArgs.m_bIsBonus = IsStateOn(gameState, "is_bonus");
		}

		IList fakeReels = dataDic["fake_reels"] as IList;
		// one reel set (a strip per reel): G47_SpecialBetLineCtrl reads m_iFakeReels[0]
		short[][] strips = new short[fakeReels.Count][];
		for (int i = 0; i < fakeReels.Count; i++)
		{
			strips[i] = ToShortArray(fakeReels[i] as IList);
		}
		ver2Args.m_iFakeReels = new short[][][] { strips };
		ver2Args.m_iViewReels = ToShortArray(dataDic["view_reels"] as IList);
		ver2Args.m_iWheelNum = dataDic.Contains("wheel_num") ? Convert.ToInt32(dataDic["wheel_num"]) : (fakeReels != null ? fakeReels.Count : 0);
		ver2Args.m_iFakeSymNum = dataDic.Contains("fake_sym_num") ? Convert.ToInt32(dataDic["fake_sym_num"]) : 0;
		ver2Args.m_ExtraInfo = dataDic["extra_info"] as IDictionary;
	}

	/// <summary>A game-state flag, sent as 0/1 or as a boolean.</summary>
	private static bool IsStateOn(IDictionary gameState, string sKey)
	{
		if (!gameState.Contains(sKey))
		{
			return false;
		}
		object value = gameState[sKey];
		return value is bool ? (bool)value : Convert.ToInt32(value) != 0;
	}

	private static short[] ToShortArray(IList list)
	{
		short[] array = new short[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			array[i] = Convert.ToInt16(list[i]);
		}
		return array;
	}

	/// <summary>
	/// The player's state a game reply carries (user_info): level, exp, tickets, VIP, and the
	/// balances when bWithBalance (a spin's balance is set by the game once the win is counted).
	/// </summary>
	private void setUserInfo(IDictionary userInfoDic, bool bWithBalance)
	{
		if (userInfoDic.Contains("level"))
			userData.m_iLvNum = Convert.ToInt32(userInfoDic["level"]);
		if (userInfoDic.Contains("exp"))
			userData.m_dExpNum = Convert.ToDouble(userInfoDic["exp"]);
		if (bWithBalance && userInfoDic.Contains("balance"))
			userData.m_dMoneyNum = Convert.ToDouble(userInfoDic["balance"]);
		if (userInfoDic.Contains("ticket_balance"))
			userData.m_iTicketBalance = Convert.ToInt32(userInfoDic["ticket_balance"]);
		if (bWithBalance && userInfoDic.Contains("tournament_balance"))
			userData.m_dTournamentCredit = Convert.ToDouble(userInfoDic["tournament_balance"]);
		if (userInfoDic.Contains("tournament_score"))
			userData.m_dTournamentScore = Convert.ToDouble(userInfoDic["tournament_score"]);
		IDictionary vipDic = userInfoDic["vip"] as IDictionary;
		userData.m_iVIPType = Convert.ToInt32(vipDic["vip_type"]);
		userData.m_iVIPPointNum = Convert.ToInt32(vipDic["vip_point"]);
		userData.m_iVIPLv = userData.m_iVIPType + 1;
	}
	#endregion

	#region spin and next levels
	/// <summary>
	/// SPIN: the player's state is updated (the balance is left to the game, which sets it once
	/// the win is counted), a level-up is announced, and the reply goes to the spin's listeners.
	/// </summary>
	private void recevieSpin(IDictionary dataDic)
	{
		setUserInfo(dataDic["user_info"] as IDictionary, false);

		IDictionary levelUp = dataDic["level_up"] as IDictionary;
		if (levelUp != null)
		{
			IList expRange = levelUp["exp_range"] as IList;
			makeExpRange(expRange, false);
			ReceiveLevelUpInfoEvent(this, new ReceiveDataArgs { m_Data = dataDic });
		}

		ReceiveSpinEvent(this, new ReceiveDataArgs { m_Data = dataDic });
	}

	/// <summary>ENTER_NEXT_LEVEL: the bonus game's step goes to the bonus game; the player's state is updated.</summary>
	private void recevieEnterNextLevel(IDictionary dataDic)
	{
		int iBonusProtocolID = Convert.ToInt32(dataDic["bonus_id"]);
		Dictionary<int, object> bonusMap = makeBonusMap(dataDic["bonus_map"] as IList);
		if (iBonusProtocolID >= 0)
		{
			NetworkConntForBonus.setRecevie(iBonusProtocolID, bonusMap);
			setUserInfo(dataDic["user_info"] as IDictionary, true);
		}
	}

	/// <summary>ENTER_FEVER_NEXT_LEVEL: the fever game's step goes to its listeners; the player's state is updated.</summary>
	private void recevieFeverNextLevel(IDictionary dataDic, int iCode)
	{
		NetworkForDisconnect.cancelLoading();
		ReceiveFeverNextLevelArgs args = new ReceiveFeverNextLevelArgs();
		args.m_iCode = iCode;
		args.m_Data = dataDic;
		args.m_FeverData = dataDic;
		ReceiveFeverNextLevelDataEvent(this, args);
		if (iCode == 0)
		{
			setUserInfo(dataDic["user_info"] as IDictionary, true);
		}
	}

	/// <summary>
	/// A step map ([{key, type, value}]) by key, each value as its type (NetData.Param) says;
	/// null when the map is missing or malformed.
	/// </summary>
	private Dictionary<int, object> makeBonusMap(IList mapList)
	{
		Dictionary<int, object> map = new Dictionary<int, object>();
		try
		{
			foreach (IDictionary item in mapList)
			{
				int iKey = Convert.ToInt32(item["key"]);
				int iType = Convert.ToInt32(item["type"]);
				object value = item["value"];
				switch ((NetData.Param)iType)
				{
					case NetData.Param.INT:
						map[iKey] = Convert.ToInt32(value);
						break;
					case NetData.Param.BOOL:
						map[iKey] = value is bool ? (bool)value : Convert.ToInt32(value) != 0;
						break;
					case NetData.Param.FLOAT:
						map[iKey] = Convert.ToSingle(value);
						break;
					case NetData.Param.INTS:
					{
						IList list = (IList)value;
						int[] array = new int[list.Count];
						for (int i = 0; i < list.Count; i++)
							array[i] = Convert.ToInt32(list[i]);
						map[iKey] = array;
						break;
					}
					case NetData.Param.FLOATS:
					{
						IList list = (IList)value;
						float[] array = new float[list.Count];
						for (int i = 0; i < list.Count; i++)
							array[i] = Convert.ToSingle(list[i]);
						map[iKey] = array;
						break;
					}
					default:
						map[iKey] = value;
						break;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError("makeBonusMap: " + e.Message);
			return null;
		}
		return map;
	}

	/// <summary>
	/// The exp where the player's level starts, where the next starts and where the one after
	/// starts (exp_range); bIsCurrent also sets what the level bar shows now.
	/// </summary>
	private void makeExpRange(IList expRangeList, bool bIsCurrent)
	{
		if (expRangeList.Count < 3)
		{
			return;
		}
		userData.m_dPrevExpMax = Convert.ToDouble(expRangeList[0]);
		userData.m_dExpMax = Convert.ToDouble(expRangeList[1]);
		userData.m_dNextExpMax = Convert.ToDouble(expRangeList[2]);
		if (bIsCurrent)
		{
			userData.m_dCurrentPrevExpMax = userData.m_dPrevExpMax;
			userData.m_dCurrentExpMax = userData.m_dExpMax;
			userData.m_dCurrentNextExpMax = userData.m_dNextExpMax;
		}
	}
	#endregion

	#region gifts
	/// <summary>gift_status bit 1: a gift was sent to this friend today.</summary>
	private bool IsCanSendByGiftStatus(int iGiftStatus)
	{
		return (iGiftStatus & 1) == 0;
	}

	/// <summary>gift_status bit 2: a gift from this friend waits to be collected.</summary>
	private bool IsCanCollectByGiftStatus(int iGiftStatus)
	{
		return (iGiftStatus & 2) != 0;
	}

	/// <summary>SEND_GIFT: the friends sent to (success_list) and not (fail_list) go to the listeners.</summary>
	private void recevieSendGift(ReceiveCodeArgs codeArgs, IDictionary dataDic)
	{
		ReceiveFriendGiftArgs args = new ReceiveFriendGiftArgs();
		args.m_iCode = codeArgs.m_iCode;
		args.m_sSuccessIDAry = ReadGiftResults(dataDic, args.m_FriendGiftList);
		foreach (FriendGiftResult result in args.m_FriendGiftList)
		{
			FriendData friend = userData.getFriendData(result.m_sFrinedID);
			if (result.m_bSuccess)
			{
				friend.m_bSendGiftStatus = false;
			}
		}
		ReceiveSendGiftEvent(this, args);
	}

	/// <summary>COLLECT_GIFT: the gifts collected go to the listeners; the balance is updated.</summary>
	private void recevieCollectGift(IDictionary dataDic)
	{
		ReceiveCollectGiftArgs args = new ReceiveCollectGiftArgs();
		args.m_iCode = 0;
		args.m_sSuccessIDAry = ReadGiftResults(dataDic, args.m_FriendGiftList);
		setUserInfo(dataDic["user_info"] as IDictionary, true);
		ReceiveCollectGiftEvent(this, args);
	}

	/// <summary>Reads success_list and fail_list into results; gives the ids that succeeded.</summary>
	private static string[] ReadGiftResults(IDictionary dataDic, List<FriendGiftResult> results)
	{
		List<string> successIDs = new List<string>();
		foreach (string sKey in new string[] { "success_list", "fail_list" })
		{
			IList list = dataDic[sKey] as IList;
			foreach (object id in list)
			{
				FriendGiftResult result = new FriendGiftResult();
				result.m_sFrinedID = Convert.ToString(id);
				result.m_bSuccess = sKey == "success_list";
				results.Add(result);
				if (result.m_bSuccess)
				{
					successIDs.Add(result.m_sFrinedID);
				}
			}
		}
		return successIDs.ToArray();
	}
	#endregion

	#region tutorial
	/// <summary>GUIDE_NEXT_STEP: the tutorial moves on from the state and step the player is at.</summary>
	public void sendGUIDE_NEXT_STEP()
	{
		if (GameManager.m_bIsNetworkMode == false)
		{
			return;
		}
		string sSndData = Json.Serialize(new Dictionary<string, object>() {
			{ "cmd", "GUIDE_NEXT_STEP" },
			{ "state", userData.m_tutorialStateID },
			{ "step", userData.m_tutorialStepID }
		});
		sendCmd(CMD.GUIDE_NEXT_STEP, sSndData, CmdData.LEVEL.IGNORE_BUT_RETRY, GuideNextStepCallback);
	}
	#endregion

	#region tournament
	/// <summary>Enters a tournament with a new ticket.</summary>
	public void sendTournamentEnterGame(string sTourID)
	{
		if (GameManager.m_bIsNetworkMode == false)
		{
			return;
		}
		m_bIsTourStartGameReceived = false;
		string sSndData = Json.Serialize(new Dictionary<string, object>() {
			{ "cmd", "TOURNAMENT_ENTER_GAME" },
			{ "tournament_id", sTourID }
		});
		sendCmd(CMD.TOURNAMENT_ENTER_GAME, sSndData, CmdData.LEVEL.NORMAL, TourEnterGameCallback);
	}

	/// <summary>Goes back into the game of a tournament ticket already bought.</summary>
	public void sendTournamentEnterMainGame(string sTourID, int iTicketSerialID)
	{
		if (GameManager.m_bIsNetworkMode == false)
		{
			return;
		}
		m_bIsTourStartGameReceived = false;
		string sSndData = Json.Serialize(new Dictionary<string, object>() {
			{ "cmd", "TOURNAMENT_ENTER_MAIN_GAME" },
			{ "tournament_id", sTourID },
			{ "ticket_serial_id", iTicketSerialID }
		});
		sendCmd(CMD.TOURNAMENT_ENTER_MAIN_GAME, sSndData, CmdData.LEVEL.NORMAL, TourEnterGameCallback);
	}

	/// <summary>
	/// TOURNAMENT_ENTER_GAME / _MAIN_GAME: on success the ticket and the game's opening state are
	/// kept as a tournament start; the listeners get the reply either way.
	/// </summary>
	private void recevieTournamentEnterGame(ReceiveCodeArgs codeArgs, IDictionary dataDic)
	{
		if (codeArgs.m_iCode == 0)
		{
			if (dataDic.Contains("ticket_serial_id"))
			{
				userData.m_iTicketSerialID = Convert.ToInt32(dataDic["ticket_serial_id"]);
				TourUserGameData.Instance.TicketSerialID = userData.m_iTicketSerialID;
			}
			FillStartGameArgs(dataDic, m_tourStartGameArgs, m_tourGridStartGameArgs, m_tourVer2StartGameArgs);
			setUserInfo(dataDic["user_info"] as IDictionary, true);
			m_bIsTourStartGameReceived = true;
		}
		ReceiveDataArgs args = new ReceiveDataArgs(codeArgs.m_iCode);
		args.m_sDescribe = codeArgs.m_sDescribe;
		args.m_Data = dataDic;
		ReceiveTournamentEnterGameEvent(this, args);
	}

	/// <summary>The tournament's rooms (the reply of the room list) go to the room list's listeners.</summary>
	private void ReceiveTournamentGetRoomList(ReceiveCodeArgs codeArgs, IDictionary dataDic)
	{
		if (ReceiveTournamentGetRoomListEvent != null)
		{
			ReceiveDataArgs args = new ReceiveDataArgs(codeArgs.m_iCode);
			args.m_sDescribe = codeArgs.m_sDescribe;
			args.m_Data = dataDic;
			ReceiveTournamentGetRoomListEvent(this, args);
		}
	}

	/// <summary>Gives up the rest of a tournament ticket's credit and settles it.</summary>
	public void sendTourGiveUpCredit(string sTourID, int iTicketSerialID)
	{
		if (GameManager.m_bIsNetworkMode == false)
		{
			return;
		}
		string sSndData = Json.Serialize(new Dictionary<string, object>() {
			{ "cmd", "TOURNAMENT_GIVE_UP_CREDIT" },
			{ "tournament_id", sTourID },
			{ "ticket_serial_id", iTicketSerialID }
		});
		sendCmd(CMD.TOURNAMENT_GIVE_UP_CREDIT, sSndData, CmdData.LEVEL.NORMAL, TourGiveupCreditCallback);
	}

	/// <summary>Enters the bonus game of a tournament ticket.</summary>
	public void sendTourEnterBonusGame(int iTicketSerialID)
	{
		if (GameManager.m_bIsNetworkMode == false)
		{
			return;
		}
		m_bIsEnterBonusReceived = false;
		string sSndData = Json.Serialize(new Dictionary<string, object>() {
			{ "cmd", "TOURNAMENT_ENTER_BONUS_GAME" },
			{ "ticket_serial_id", iTicketSerialID }
		});
		sendCmd(CMD.TOURNAMENT_ENTER_BONUS_GAME, sSndData, CmdData.LEVEL.NORMAL, TourEnterBonusGameCallback);
	}

	/// <summary>The next level of a tournament ticket's fever game (as sendFeverGameNextLevel).</summary>
	public void sendTourFeverGameNextLevel(int iChoose, int iTicketSerialID)
	{
		if (GameManager.m_bIsNetworkMode == false)
		{
			return;
		}
		NetworkForDisconnect.setLoading(70f);
		Dictionary<string, object> selection = new Dictionary<string, object>() {
			{ "fever_map", new List<object>() { new Dictionary<string, object>() { { "key", 0 }, { "type", (int)NetData.Param.INT }, { "value", iChoose } } } },
			{ "fever_id", 1 }
		};
		string sSndData = Json.Serialize(new Dictionary<string, object>() {
			{ "cmd", "TOURNAMENT_FEVER_NEXT_LEVEL" },
			{ "selection", selection },
			{ "ticket_serial_id", iTicketSerialID }
		});
		sendCmd(CMD.TOURNAMENT_FEVER_NEXT_LEVEL, sSndData, CmdData.LEVEL.NORMAL, TourFeverNextLevelCallback);
	}

	/// <summary>
	/// Asks whether the tournament tab is open; TournamentTapCallback keeps the running tournament it
	/// offers as the tournament lobby's room (GameData.m_RoomDataList).
	/// </summary>
	public void sendGetTournamentTap()
	{
		if (GameManager.m_bIsNetworkMode == false)
		{
			return;
		}
		m_bIsTournamentTapReceived = false;
		string sSndData = Json.Serialize(new Dictionary<string, object>() {
			{ "cmd", "TOURNAMENT_GET_TAP" }
		});
		sendCmd(CMD.TOURNAMENT_GET_TAP, sSndData, CmdData.LEVEL.IGNORE_BUT_RETRY, TournamentTapCallback);
	}

	private void TournamentTapCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
	{
		if (status != ArkClient.ResultStatus.Ok)
		{
			Debug.LogError("TournamentTapCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		Debug.Log("TournamentTapCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
		JSON data = cmdData.ToJSON("data");
		gameData.m_RoomDataList = new List<TournamentRoomData>();
		if (data.ToBoolean("enable"))
		{
			TournamentRoomData room = new TournamentRoomData();
			room.m_sTourID = data.ToString("tournament_id");
			room.m_iGameID = data.ToInt("game_id");
			room.m_dEntryFee = data.ToDouble("entry_fee");
			room.m_dTimeLeft = data.ToDouble("time_left");
			room.m_iPlayers = data.ToInt("player_num");
			room.m_iMaxPlayers = data.ToInt("max_player_num");
			gameData.m_bIsTourGameCanGiveUp = data.ToBoolean("can_give_up");
			gameData.m_RoomDataList.Add(room);
		}
		m_bIsTournamentTapReceived = true;
	}
	#endregion
}
