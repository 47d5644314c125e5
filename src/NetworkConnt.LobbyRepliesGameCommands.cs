/*
 * Builds outgoing game commands and turns the server's replies into client state. Each receive
 * method reads a reply already parsed into IDictionary and IList values. It fills shared gameData
 * and userData fields or an event args object, and some of these methods then set a received flag.
 * Several send methods clear that same flag before calling sendCmd, so code that waits on the flag
 * sees only the newest reply. Friends, gifts and rank rows arrive in pages: a load counter at zero
 * clears the stored list, and any other value appends to it. Every send method returns without
 * sending when GameManager.m_bIsNetworkMode is false, and most add a pk_battle_id field while
 * GameData.Instance.IsPKTournament is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ark;
using fastJSON;
using UnityEngine;
using BestHTTP;

using SmartLocalization;

public partial class NetworkConnt
{
	/// <summary>
	/// Reads amount, balance and the optional sp_bonus_state array, where index 0 is the state, 1
	/// the time and 3 the boosted time left; index 2 is not read. The event is raised even when the
	/// array is absent, and the state fields then keep their defaults.
	/// </summary>
	private void recevieGetSpecialBonus(IDictionary dataDic) {
		IList bonusState = null;

		ReceiveGetSpecialBonusArgs receiveSpBonusArgs = new ReceiveGetSpecialBonusArgs();
		
		receiveSpBonusArgs.m_dAmount = Convert.ToDouble(dataDic ["amount"]);
		receiveSpBonusArgs.m_dBalance = Convert.ToDouble(dataDic ["balance"]);
		// A null value passes this cast and skips the block below; a value that is not a list
		// throws InvalidCastException.
		bonusState = (IList)dataDic ["sp_bonus_state"];
		if (bonusState != null) {
			receiveSpBonusArgs.m_iSpBonusState = Convert.ToInt32 (bonusState [0]);
			receiveSpBonusArgs.m_iSpBonusTime = Convert.ToInt32(bonusState [1]);
			// The count check guards index 3, so a three-element array leaves m_dBoostedLeftTime
			// at its default.
			if (bonusState.Count > 3) {
				receiveSpBonusArgs.m_dBoostedLeftTime = Convert.ToDouble(bonusState [3]);
			}


			string sWrite = "m_iSpBonusState: " + receiveSpBonusArgs.m_iSpBonusState + ", m_iSpBonusTime: " + receiveSpBonusArgs.m_iSpBonusTime;
			Debug.Log(sWrite, Debug.PrintLevel.all);
		}

		if (ReceiveGetSpBonusEvent != null) {
			ReceiveGetSpBonusEvent (this, receiveSpBonusArgs);
		}
	}

    /// <summary>
    /// Rebuilds the game list and its VIP subset on every reply. The subset holds the same GameInfo
    /// objects, not copies. The received flag is set even when the reply has no list, so waiting
    /// code goes on with empty lists.
    /// </summary>
    private void recevieGetGamesInfo(IList gamesInfoList)
    {
        Debug.Log("recevieGetGamesInfo", Debug.PrintLevel.all);
        int iMachineCnt = 0;
		// Both lists are cleared before the null check, so a null reply leaves them empty rather
		// than holding the previous reply's games.
		gameData.m_GamesInfoList.Clear ();
		gameData.m_VIPGameInfoList.Clear ();
        if (gamesInfoList != null)
        {
            //udpate games info
            foreach (IDictionary gameInfo in gamesInfoList)
            {
                GameInfo item = new GameInfo();

                item.m_iGameID = Convert.ToInt32(gameInfo["game_id"]);
                item.m_iLimitedLevel = Convert.ToInt32(gameInfo["limited_level"]);
                item.m_iMaxLines = Convert.ToInt32(gameInfo["max_lines"]);
                item.m_iVipLock = Convert.ToInt32(gameInfo["limited_vip_level"]);

                item.m_dMinBet = Convert.ToDouble(gameInfo["min_total_bet_value"]);
                item.m_dMaxBet = Convert.ToDouble(gameInfo["max_total_bet_value"]);

                // Defaults to 1, so an entry without "available" counts as available.
                int iAvailable = 1;
                if (gameInfo["available"] != null)
                {
                    iAvailable = Convert.ToInt32(gameInfo["available"]);
                }
                item.m_bIsAvailable = (iAvailable > 0);

                // available gives NORMAL. Otherwise maintain_game above 0 gives MAINTAIN, and
                // maintain_game at 0 or below, or missing, gives COMINGSOON. For example,
                // available 0 with maintain_game 2 gives MAINTAIN, and available 0 with no
                // maintain_game gives COMINGSOON.
                if (true == item.m_bIsAvailable) // is available => NORMAL
                {
                    item.m_GameIconStatus = GameInfo.GameIconStatus.NORMAL;
                }
                else // not available => (MAINTAIN or COMINGSOON)
                {
                    if (gameInfo["maintain_game"] != null)
                    {
                        if (Convert.ToInt32(gameInfo["maintain_game"]) > 0)
                        {
                            item.m_GameIconStatus = GameInfo.GameIconStatus.MAINTAIN;
                        }
                        else if (Convert.ToInt32(gameInfo["maintain_game"]) <= 0)
                        {
                            item.m_GameIconStatus = GameInfo.GameIconStatus.COMINGSOON;
                        }
                    }
                    else
                    {
                        item.m_GameIconStatus = GameInfo.GameIconStatus.COMINGSOON;
                    }
                }

                if (gameInfo["is_new"] != null)
                {
                    item.m_bIsNew = Convert.ToBoolean(gameInfo["is_new"]);
                } 

                string sGameServerVersion = string.Empty;
                // m_bIsVersionComplies is true when BaseFunc.CompareVersion of the client's real
                // version against "ver" returns zero or more. Without "ver" it keeps GameInfo's
                // default.
                if (gameInfo["ver"] != null)
                {
                    sGameServerVersion = Convert.ToString(gameInfo["ver"]);
                    item.m_bIsVersionComplies = (BaseFunc.CompareVersion(DeviceInformation.GameRealVersion(), sGameServerVersion) >= 0);
                }
				if( gameInfo.Contains("special_game") ){
					item.m_iPromoID = Convert.ToInt32(gameInfo["special_game"]);
				}
				if( gameInfo.Contains("bet_ui_in_lobby") ){
					item.m_BetUIInfoList = (IList)gameInfo["bet_ui_in_lobby"];
				}


				// A game with limited_vip_level above 0 goes into both lists.
				if (item.m_iVipLock > 0)
				{
					gameData.m_VIPGameInfoList.Add (item);
				}

				gameData.m_GamesInfoList.Add(item);

                iMachineCnt++;
            }
            // The machine count is the number of entries received, unavailable ones included. It
            // is updated only when the list is present.
            userData.SetMaxMachineCnt(iMachineCnt);
        }

        m_bIsGamesInfoReceived = true;

        Debug.Log("recevieGetGamesInfo -- end", Debug.PrintLevel.all);
    }
    /// <summary>
    /// Friend replies arrive in pages. The list is cleared only when m_iFriendCurrentLoadNum is 0,
    /// and each parsed friend adds one to that counter, so later pages append. A fresh load
    /// therefore needs the counter back at zero before its first reply.
    /// </summary>
    private void recevieGetFriends(IDictionary fdDataDic)
    {

		IList listDataTemp = null;
		short giftStatus = 0;
		// This counter lives for one call only. Confirmed friends are numbered in page order, and
		// all other friends get 0. For example, statuses AlreadyConfirm, NotYetAccept,
		// AlreadyConfirm give ranks 1, 0, 2, and the next page starts again at 1.
		int i_cntSameAdvancedRankNum = 0;

        Debug.Log("recevieGetFriends:", Debug.PrintLevel.all);

        if (userData.m_iFriendCurrentLoadNum == 0)
        {
            userData.m_FriendsList.Clear();
        }

        if (fdDataDic.Contains("total"))
        {
            userData.m_iFriendTotalNum = Convert.ToInt32(fdDataDic["total"]);
        }

        if (fdDataDic.Contains("max_friend_space"))
        {
			GameData.Instance.m_iFriendListMaxSpace = Convert.ToInt32(fdDataDic["max_friend_space"]);
        }

        if (fdDataDic["friend_list"] is IList)
        {
            listDataTemp = (IList)fdDataDic["friend_list"];

            foreach (IDictionary item in listDataTemp)
            {
                FriendData fdData = new FriendData();

                fdData.m_sID = Convert.ToString(item["friend_id"]);

                IDictionary tInfo = (IDictionary)item["third_party_info"];
                // Takes the third-party id out of the friend entry and writes it into m_sFBID
                // through the out parameter.
                GetUserThirdPartyData(item, out fdData.m_sFBID, null);

                IDictionary nameInfo = (IDictionary)item["name"];

                fdData.m_sName = Convert.ToString(nameInfo["nickname"]);
                // The status integer is cast straight to the enum, so its numbering must match
                // FriendData.Status.
                fdData.m_iStatus = (FriendData.Status)Convert.ToInt32(item["status"]);

				if( fdData.m_iStatus == FriendData.Status.AlreadyConfirm ){
					i_cntSameAdvancedRankNum++;
					fdData.m_Rank = i_cntSameAdvancedRankNum;
				}
				else{
					fdData.m_Rank = 0;
				}

                // level and balance are set only when their string form is not empty; otherwise
                // the FriendData defaults stay.
                if (!string.IsNullOrEmpty(item["level"].ToString()))
                {
                    fdData.m_iLevel = Convert.ToInt32(item["level"]);
                }

                if (!string.IsNullOrEmpty(item["balance"].ToString()))
                {
                    fdData.m_Money = Convert.ToDouble(item["balance"]);
                }
                    
				// One gift_status value feeds both the can-send flag and the can-collect flag.
				giftStatus = Convert.ToInt16(item["gift_status"]);
				fdData.m_bSendGiftStatus = IsCanSendByGiftStatus(giftStatus);
				fdData.m_bCollectGiftStatus = IsCanCollectByGiftStatus(giftStatus);

                if (item.Contains("today_deco_amount"))
                {
                    fdData.m_iDecorateAmount = Convert.ToInt32(item["today_deco_amount"]);
                }

                userData.m_iFriendCurrentLoadNum++;

                userData.m_FriendsList.Add(fdData);
            }
        }
        // The picture update flag is raised after every reply, even when friend_list is not a
        // list.
        userData.m_bIsFriendFBPicUpdate = true;

        Debug.Log("recevieGetFriends end", Debug.PrintLevel.all);

    }
	/// <summary>
	/// Gift replies use the same paging rule as friends: a load counter of 0 clears the list, and
	/// each stored gift adds one to the counter. The gift limits are rewritten on every page,
	/// before the gift list is read.
	/// </summary>
	private void recevieGetGiftInfo(IDictionary dataDic)
	{
		Debug.Log("recevieGetGiftInfo", Debug.PrintLevel.all);
		int iAssignedLoadNum = 0;
		int i = 0;
		IList giftListTemp = null;
		
		if (userData.m_iGiftCurrentLoadNum == 0)
		{
			userData.m_GiftList.Clear();
		}

		// gift_amount_up_bound must be a list, because SaveGiftLimit reads its Count.
		this.SaveGiftLimit ((IList)dataDic ["gift_amount_up_bound"]);

		if (dataDic["gift_list"] is IList)
		{
			giftListTemp = (IList)dataDic["gift_list"];
			// An empty list adds nothing and leaves the load counter unchanged.
			if (giftListTemp != null && giftListTemp.Count > 0)
			{
				foreach (IDictionary item in giftListTemp)
				{
					GiftData tempGiftData = new GiftData();
					tempGiftData.m_sFriendName = Convert.ToString(item["nickname"]);
					tempGiftData.m_sFBID = Convert.ToString(item["fb_id"]);
					tempGiftData.m_sFriendID = Convert.ToString(item["friend_id"]);
					tempGiftData.m_sGiftUID = Convert.ToString(item["gift_uid"]);
					tempGiftData.m_iGiftTID = Convert.ToInt32(item["gift_tid"]);
					tempGiftData.m_iGiftAmount = Convert.ToInt32(item["gift_amount"]);

					if (item.Contains("today_deco_amount"))
					{
						tempGiftData.m_iDecorateAmount = Convert.ToInt32(item["today_deco_amount"]);
					}

					userData.m_GiftList.Add(tempGiftData);
					
					Debug.Log(string.Empty + userData.m_iGiftCurrentLoadNum + ", m_sFriendName: " + tempGiftData.m_sFriendName, Debug.PrintLevel.all);
					
					userData.m_iGiftCurrentLoadNum++;
				}
			}
		}
	}

	/// <summary>
	/// Copies the nested limit lists into a two-dimensional array. Its rows match the outer count
	/// and its columns match the first row's length. Longer later rows are cut off, and shorter
	/// ones leave zeros. For example, [[5,10],[3,6,9]] becomes {{5,10},{3,6}}. An empty outer list
	/// never reaches the allocation, so the previous array stays.
	/// </summary>
	private void SaveGiftLimit(IList giftLimitData)
	{
		int i = 0;
		int j = 0;
		for (i = 0; i < giftLimitData.Count ; i++)
		{
			IList item = (IList)giftLimitData[i];
			if (i == 0)
			{
				userData.iGiftLimitValue = new int[giftLimitData.Count , item.Count];
			}
			// j is bounded by both the row length and the column count of the array sized from the
			// first row.
			for (j = 0; j < item.Count && j < userData.iGiftLimitValue.GetLength(1) ; j++)
			{
				userData.iGiftLimitValue[i , j] = Convert.ToInt32(item[j]);
			}
		}
	}

	/// <summary>
	/// A rank boxed as long is stored as the number; 1 or more is shown as its digits, and 0 or
	/// below is shown as "-". A string rank sets iRaning to -1 and is shown as it is. Any other
	/// type, null included, leaves both ref values unchanged. For example, 12L gives 12 and "12",
	/// and 0L gives 0 and "-".
	/// </summary>
	private void setRankNum(object rankNum, ref int iRaning, ref string sRankContent){
		if (rankNum is long) {
			iRaning = Convert.ToInt32(rankNum);
			if( iRaning > 0 ){
				sRankContent = Convert.ToString(iRaning);
			}
			else{
				sRankContent = "-";
			}
		} else if (rankNum is string) {
			iRaning = -1;
			sRankContent = Convert.ToString(rankNum);
		}
	}

	/// <summary>
	/// Fills a new m_myRankData from the optional "me" block and updates the refresh timers and VIP
	/// limit when present. It then appends or replaces rows in the list returned by
	/// userData.getRankListNow(), which is changed in place.
	/// </summary>
	private void recevieGlobalRank(IDictionary dataDic){
		Debug.Log("recevieGlobalRank", Debug.PrintLevel.all);

		IList rankListTemp = null;
		IDictionary rankListTemp2 = null;
		List<RankData> rankListNow = null;

		if (dataDic ["me"] is IDictionary) {
			Debug.Log ("dataDic[\"me\"] is IDictionary", Debug.PrintLevel.all);
			rankListTemp2 = (IDictionary)dataDic ["me"];
			userData.m_myRankData = new RankData ();
			setRankNum(rankListTemp2["rank"],ref userData.m_myRankData.m_iRanking,ref userData.m_myRankData.m_sRankContent);
			userData.m_myRankData.m_iLv = Convert.ToInt32 (rankListTemp2 ["level"]);
			// The one score value is stored in every metric field, so whichever field a view reads
			// holds it. The two gift counts truncate it through the int cast; for example, a score
			// of 12.7 becomes 12.
			userData.m_myRankData.m_dExpAmount = Convert.ToDouble (rankListTemp2 ["score"]);
			userData.m_myRankData.m_dMaxWinAmount = Convert.ToDouble (rankListTemp2 ["score"]);
			userData.m_myRankData.m_dTotalWinAmount = Convert.ToDouble (rankListTemp2 ["score"]);
			userData.m_myRankData.m_iSendGiftNum = (int)Convert.ToDouble (rankListTemp2 ["score"]);
			userData.m_myRankData.m_iReceivedGiftNum = (int)Convert.ToDouble (rankListTemp2 ["score"]);
            if (rankListTemp2.Contains("today_deco_amount"))
            {
				userData.m_myRankData.m_iDecorateAmount = Convert.ToInt32(rankListTemp2["today_deco_amount"]);
            }

			// Writes the third-party id of the player's own entry into m_sFBID through the out
			// parameter.
			GetUserThirdPartyData (rankListTemp2, out userData.m_myRankData.m_sFBID, null);
			if (rankListTemp2.Contains ("reward") == true) {
				IDictionary rewardList = (IDictionary)rankListTemp2["reward"];
				if( rewardList.Contains("coin") == true ){
					userData.m_myRankData.m_dReward = Convert.ToDouble (rewardList ["coin"]);
				}
				if( rewardList.Contains("ticket") == true ){
					userData.m_myRankData.m_iRewardGem = Convert.ToInt32 (rewardList ["ticket"]);
				}
			}

			Debug.LogError("me m_iSendGiftNum: " + userData.m_myRankData.m_iSendGiftNum + ", m_iReceivedGiftNum:" + userData.m_myRankData.m_iReceivedGiftNum);

			Debug.Log ("me m_sRankContent: " + userData.m_myRankData.m_sRankContent + ", LV:" + userData.m_myRankData.m_iLv, Debug.PrintLevel.all);
			Debug.Log ("me position: " + userData.m_myRankData.m_iRanking + ", exp_amount: " + userData.m_myRankData.m_dExpAmount, Debug.PrintLevel.all);
			Debug.Log ("me m_dMaxWinAmount: " + userData.m_myRankData.m_dMaxWinAmount + ", m_dTotalWinAmount: " + userData.m_myRankData.m_dTotalWinAmount, Debug.PrintLevel.all);
		}

		// Each timer and the VIP limit is overwritten only when its key is present; a missing key
		// keeps the earlier value.
		if (dataDic.Contains ("time_left")) {
			userData.m_dRankRefreshTimeLeft = Convert.ToDouble(dataDic ["time_left"]);
		}
		if (dataDic.Contains ("total_time")) {
			userData.m_dRankRefreshTimeTotal = Convert.ToDouble(dataDic ["total_time"]);
		}
        if (dataDic.Contains("week_time_left"))
        {
			userData.m_dWeekRankRefreshTimeLeft = Convert.ToDouble(dataDic ["week_time_left"]);
        }
        if (dataDic.Contains("week_total_time"))
        {
			userData.m_dWeekRankRefreshTimeTotal = Convert.ToDouble(dataDic ["week_total_time"]);
        }
		if (dataDic.Contains("vip_limit")) {
			userData.m_RankVipLimit = Convert.ToInt16 (dataDic ["vip_limit"]);
		}


		// Rank pages are cleared only when m_iRankCurrentLoadNum is 0. Unlike friends and gifts,
		// the counter is set to the last row's ranking instead of being counted up. A page ranked
		// 1 to 20 leaves it at 20. A string rank leaves it at -1, and a rank of 0 sets it back to
		// 0, so the next page clears the list.
		if (dataDic ["rank_list"] is IList) {
			rankListTemp = (IList)dataDic ["rank_list"];
			rankListNow = userData.getRankListNow ();
			if (userData.m_iRankCurrentLoadNum == 0) {
				rankListNow.Clear ();
			}
			foreach (IDictionary item in rankListTemp) {
				RankData tempRankData = new RankData ();

				setRankNum(item["rank"],ref tempRankData.m_iRanking,ref tempRankData.m_sRankContent);
				tempRankData.m_iLv = Convert.ToInt32 (item ["level"]);
				tempRankData.m_sAutoID = Convert.ToString (item ["user_id"]);
				tempRankData.m_sName = Convert.ToString (item ["nickname"]);
				GetUserThirdPartyData (item, out tempRankData.m_sFBID, null);
				tempRankData.m_sCountry = Convert.ToString (item ["country"]);
				tempRankData.m_dExpAmount = Convert.ToDouble (item ["score"]);
				tempRankData.m_dMaxWinAmount = Convert.ToDouble (item ["score"]);
				tempRankData.m_dTotalWinAmount = Convert.ToDouble (item ["score"]);
				tempRankData.m_iSendGiftNum = (int)Convert.ToDouble (item ["score"]);
				tempRankData.m_iReceivedGiftNum = (int)Convert.ToDouble (item ["score"]);

                if (item.Contains("today_deco_amount"))
                {
					tempRankData.m_iDecorateAmount = Convert.ToInt32(item["today_deco_amount"]);
                }

				if (item.Contains ("reward") == true) {
					IDictionary rewardList = (IDictionary)item["reward"];
					if( rewardList.Contains("coin") == true ){
						tempRankData.m_dReward = Convert.ToDouble (rewardList ["coin"]);
					}
					if( rewardList.Contains("ticket") == true ){
						tempRankData.m_iRewardGem = Convert.ToInt32 (rewardList ["ticket"]);
					}
				}

				rankListNow.Add (tempRankData);
				userData.m_iRankCurrentLoadNum = tempRankData.m_iRanking;
			}
		}
	}

    private void recevieEnterSpBonusGame(IDictionary dataDic)
    {
        // The symbol list and amount are handed to gameData before the flag is set, so code that
        // polls the flag finds the data already stored.
        IList symbolState = (IList)dataDic["symbols"];
        double dAccount = Convert.ToDouble(dataDic["amount"]);

        gameData.SetSpBonusDataFromNetwork(symbolState, dAccount);

        m_bIsEnterSpGameReceived = true;
    }
    private void recevieStartSpGame(IDictionary dataDic)
    {
        // The stop data and the final show data are stored before the flag is raised, for the same
        // reason as above.
        IList stopData = (IList)dataDic["win_table"];
        gameData.SetSpBonusStopDataFromNetwork(stopData);
        gameData.SetSpBonusFinalShowFromNetwork(dataDic);
        m_bIsStartSpGameReceived = true;
    }
	/// <summary>
	/// Updates SocialData entries already known by fb id. Entries with an empty fb_id or friend_id
	/// are skipped, and ids without a match are ignored. Statuses 0 to 3 map to the four enum
	/// values, and any other value becomes FaceBookFriend and is logged as an error.
	/// </summary>
	private void recevieQueryFriendsGame(IDictionary dataDic){
		int i_status = 0;
		string fbID = string.Empty;
		string friendID = string.Empty;

		if( dataDic["friend_list"] != null && dataDic["friend_list"] is IList ){
			IList friendListTemp = (IList)dataDic["friend_list"];
			foreach (IDictionary item in friendListTemp) {
				fbID = Convert.ToString (item ["fb_id"]);
				friendID = Convert.ToString (item ["friend_id"]);
				i_status = Convert.ToInt32 (item ["status"]);

				// Convert.ToString of a null value returns an empty string, so entries that lack
				// either key are skipped here.
				if (fbID != string.Empty && friendID != string.Empty) {
					SocialData targetData = userData.getSocialDataFromFBID(fbID);
					if( targetData != null ){
						// m_bHasPlayerData is set for any nonzero status, unknown ones included,
						// and is never cleared for status 0.
						if (i_status != 0) {
							targetData.m_bHasPlayerData = true;
						}

						switch (i_status) {
						case 0:
							targetData.m_Status = FriendData.Status.NoPlayerData;
							break;
						case 1:
							targetData.m_Status = FriendData.Status.NoRelationship;
							break;
						case 2:
							targetData.m_Status = FriendData.Status.NotYetAccept;
							break;
						case 3:
							targetData.m_Status = FriendData.Status.AlreadyConfirm;
							break;
						default:
							targetData.m_Status = FriendData.Status.FaceBookFriend;
							Debug.LogError("QueryFriends Unknown iStatus: " + i_status);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Both getters return an empty string while no agent exists.
	/// </summary>
	public string GetAccessID(){
		if (m_cAgent != null) {
			return m_cAgent.AccessID;
		}
		return string.Empty;
	}
	public string GetAccessToken(){
		if (m_cAgent != null) {
			return m_cAgent.AccessToken;
		}
		return string.Empty;
	}

	#region Normal Send Game Command
	// LOGIN
	public void sendLogin()
	{
		if( GameManager.m_bIsNetworkMode == false ){
			return;
		}

		string sActionName = "LOGIN";
		string sSysCtrl = string.Empty;
		// Convert.ToString of a null value returns an empty string, so entries that lack either
		// key are skipped here.
		sSysCtrl = SystemInfo.deviceUniqueIdentifier;
		
		JSON jsonValue = new JSON();
		jsonValue["install_source"] = DeviceInformation.GetMediaSource();
		// The install date falls back to 0 when no first-open time has been saved.
		if( Local.HasKey(SaveType.FIRST_OPEN_TIME) ){
			jsonValue["install_date"] = Local.GetLong(SaveType.FIRST_OPEN_TIME);
		}
		else{
			jsonValue["install_date"] = 0;
		}

		jsonValue["dev_country"] = DeviceInformation.LocaleCountry();
		jsonValue["dev_lang"] = DeviceInformation.LocaleLanguage();
		jsonValue["app_lang"] = DeviceInformation.Languages(true);
		string sFlag = LoginData.Instance.GetLocalFlag(LoginData.Instance.RecordString[(int)SaveType.LOGIN_Record_Notification]);
		// Notifications count as enabled only when the stored flag is exactly "T".
		jsonValue["is_enable_notify"] = (sFlag == "T") ? true : false;

		jsonValue["dev_token"] = DeviceInformation.GetDevicePushID();
		jsonValue["device_id"] = DeviceInformation.GetDeviceID();
		jsonValue["device_type"] = DeviceInformation.GetDeviceType();
		jsonValue["publish_ver"] = DeviceInformation.GameRealVersion();
		jsonValue["pre_token"] = m_preArkToken;
		// The session data and third-party data calls return the JSON object, and that returned
		// object is the one sent.
		jsonValue = LogCtrl.Instance.AddSessionActiveData(jsonValue);
		jsonValue = this.AddThirdPartyData (jsonValue);

		string sDevEmail = DeviceInformation.GetDeviceEmail ();
		// device_email is added only when the device reports a non-empty address.
		if (string.IsNullOrEmpty(sDevEmail) == false) {
			jsonValue ["device_email"] = sDevEmail;
		}

		sendCmd( CMD.LOGIN, jsonValue, CmdData.LEVEL.NORMAL, LoginCmdCallback, 0.0f );
	}
	


	// GET_USER_INFO
	public void sendGetUserInfo()
	{
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }

        // The flag is cleared before sending so the wait ends only on this request's reply.
        m_bIsUserInfoReceived = false;

        string sActionName = "GET_USER_INFO";
        string sSndData = "{\"cmd\":\"" + sActionName + "\"}";

        sendCmd(CMD.GET_USER_INFO, sSndData, CmdData.LEVEL.NORMAL, this.GetUserInfoCallback);
    }
    

    // Get_GAMES_INFO
    public void sendGetGamesInfo()
    {
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }

		string sDeviceVersion = string.Empty;
        m_bIsGamesInfoReceived = false;

        string sActionName = "GET_GAMES_INFO";
        // sDeviceVersion is empty, so the payload is {"cmd":"GET_GAMES_INFO"}.
        string sSndData = "{\"cmd\":\"" + sActionName + "\"" + sDeviceVersion + "}";

		sendCmd(CMD.GET_GAMES_INFO, sSndData, CmdData.LEVEL.NORMAL, this.GetGamesInfoCallback);
    }

	// START_GAME
	public void sendStartGame(int iGameID)
    {
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }

        m_bIsStartGameReceived = false;
        // Both the received flag and the fail flag are cleared, so a failure from an earlier start
        // does not carry over.
        m_bIsStartGameFail = false;

        string sActionName = "START_GAME";
		string sSndData;
		// In a PK tournament the battle id is added as a quoted string, for example
		// {"cmd":"START_GAME", "game_id":5, "pk_battle_id":"x"}.
		if (GameData.Instance.IsPKTournament) {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"game_id\":" + iGameID + ", \"pk_battle_id\":\"" + BattleTournament.BattleTourCtrl.Instance.GetBattleID() + "\"}";
		} else {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"game_id\":" + iGameID + "}";
		}

        sendCmd(CMD.START_GAME, sSndData, CmdData.LEVEL.NORMAL, StartGameCallback);
    }

	// ENTER_BONUS_GAME
	public void sendEnterBonusGame()
    {
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }

        m_bIsEnterBonusReceived = false;

        string sActionName = "ENTER_BONUS_GAME";
		string sSndData;

		if (GameData.Instance.IsPKTournament) {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"pk_battle_id\":\"" + BattleTournament.BattleTourCtrl.Instance.GetBattleID() + "\"}";
		} else {
			sSndData = "{\"cmd\":\"" + sActionName + "\"}";
		}
        sendCmd(CMD.ENTER_BONUS_GAME, sSndData, CmdData.LEVEL.NORMAL, EnterBonusGameCallback);
    }


	// ENTER_FEVER_GAME
	public void sendEnterFeverGame()
	{
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }

		NetworkForDisconnect.setLoading (70f);
        m_bIsEnterFeverGameReceived = false;

        string sActionName = "ENTER_FEVER_GAME";
		string sSndData;

		if (GameData.Instance.IsPKTournament) {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"pk_battle_id\":\"" + BattleTournament.BattleTourCtrl.Instance.GetBattleID() + "\"}";
		} else {
			sSndData = "{\"cmd\":\"" + sActionName + "\"}";
		}
		sendCmd(CMD.ENTER_FEVER_GAME, sSndData, CmdData.LEVEL.NORMAL, EnterFeverGameCallback);
	}

    // ENTER_NEXT_LEVEL
    /// <summary>
    /// bonus enter next level retrigger
    /// </summary>
    /// <param name="ichoose">actual chose</param>
    public void sendEnterNextLevel(int ichoose)
    {
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }

        string sActionName = "ENTER_NEXT_LEVEL";

        string sSndData = null;

        string jsonPlayData0 = null;
        string jsonPlayData2 = null;
        string jsonPlayData3 = null;

        //selection
        jsonPlayData0 = "{ \"bonus_map\":[";
            jsonPlayData2 = "{\"key\":" + 0 + ", \"type\":" + 1 + ", \"value\":" + ichoose + "}";
        jsonPlayData0 += jsonPlayData2;

        jsonPlayData3 = jsonPlayData0 + "] , \"bonus_id\":" + 1/*id*/ + "}";

		if (GameData.Instance.IsPKTournament) {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"selection\":" + jsonPlayData3 + ", \"pk_battle_id\":\"" + BattleTournament.BattleTourCtrl.Instance.GetBattleID() + "\"}";
		} else {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"selection\":" + jsonPlayData3 + " }";
		}
        sendCmd(CMD.ENTER_NEXT_LEVEL, sSndData, CmdData.LEVEL.NORMAL, EnterNextLevelCallback);
    }


	// fever next level
	public void sendFeverGameNextLevel(int ichoose)
	{
		if (GameManager.m_bIsNetworkMode == false)
		{
			return;
		}
		
		NetworkForDisconnect.setLoading (70f);
		
		string sActionName = "ENTER_FEVER_NEXT_LEVEL";
		
		string sSndData = null;
		
		string jsonPlayData0 = null;
		string jsonPlayData2 = null;
		string jsonPlayData3 = null;
		
		//selection
		jsonPlayData0 = "{ \"fever_map\":[";
		jsonPlayData2 = "{\"key\":" + 0 + ", \"type\":" + 1 + ", \"value\":" + ichoose + "}";
		jsonPlayData0 += jsonPlayData2;
		
		jsonPlayData3 = jsonPlayData0 + "] , \"fever_id\":" + 1/*id*/ + "}";
		if (GameData.Instance.IsPKTournament) {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"selection\":" + jsonPlayData3 + ", \"pk_battle_id\":\"" + BattleTournament.BattleTourCtrl.Instance.GetBattleID() + "\"}";
		} else {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"selection\":" + jsonPlayData3 + " }";
		}
		sendCmd(CMD.ENTER_FEVER_NEXT_LEVEL, sSndData, CmdData.LEVEL.NORMAL, EnterFeverNextLevelCallback);
	}

	// fever next level using free spin
	public void sendFeverGameNextLevelUsingFreeSpin(int ichoose , int ipropsID)
	{
		if (GameManager.m_bIsNetworkMode == false)
		{
			return;
		}
		
		NetworkForDisconnect.setLoading (70f);
		
		string sActionName = "ENTER_FEVER_NEXT_LEVEL";
		
		string sSndData = null;
		
		string jsonPlayData0 = null;
		string jsonPlayData2 = null;
		string jsonPlayData3 = null;
		
		//selection
		jsonPlayData0 = "{ \"fever_map\":[";
		jsonPlayData2 = "{\"key\":" + 0 + ", \"type\":" + 1 + ", \"value\":" + ichoose + "}";
		jsonPlayData0 += jsonPlayData2;
		
		jsonPlayData3 = jsonPlayData0 + "] , \"fever_id\":" + 1/*id*/ + "}";
		if (GameData.Instance.IsPKTournament) {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"selection\":" + jsonPlayData3 + ", \"props_id\":" + ipropsID + ", \"pk_battle_id\":\"" + BattleTournament.BattleTourCtrl.Instance.GetBattleID() + "\"}";
		} else {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"selection\":" + jsonPlayData3 + ", \"props_id\":" + ipropsID + " }";
		}
		sendCmd(CMD.ENTER_FEVER_NEXT_LEVEL, sSndData, CmdData.LEVEL.NORMAL, EnterFeverNextLevelCallback);
	}

    // ENTER_NEXT_LEVEL
	public void sendEnterNextLevel(int iID, Dictionary<int, NetData> protocol)
	{
        if (GameManager.m_bIsNetworkMode == false)
        {
			return;
        }

        string sActionName = "ENTER_NEXT_LEVEL";

        string sSndData = null;
        
        string jsonPlayData0 = null;
		string jsonPlayData2 = null;
		string jsonPlayData3 = null;
		string jsonValue = null;

		//selection
		jsonPlayData0 = "{ \"bonus_map\":[";
		for(int i = 0; i < protocol.Count; i++)
		{
			// Every entry after the first is preceded by a comma, so the array stays valid JSON.
			if(i!=0) jsonPlayData0 += ",";
			
			NetData p = protocol[i];
			
			//compatible
			if(
			   p.Type == (int)NetData.Param.INT ||
			   p.Type == (int)NetData.Param.BOOL ||
			   p.Type == (int)NetData.Param.FLOAT
			   ){
				// Scalar values are written as JSON literals; a bool gives "true" or "false", and a
				// float uses the invariant culture.
				string sScalar = (p.Data is bool) ? ((bool)p.Data ? "true" : "false") : Convert.ToString(p.Data, System.Globalization.CultureInfo.InvariantCulture);
				jsonValue = "{\"key\":" + i + ", \"type\":" + p.Type + ", \"value\":" + sScalar + "}";
			}
			else
			{
				// INTS and FLOATS arrays are turned into text by arrayToString and written as the
				// entry's value.
				if(p.Type == (int)NetData.Param.INTS) jsonPlayData2 = arrayToString((int[])p.Data);
				else if(p.Type == (int)NetData.Param.FLOATS) jsonPlayData2 = arrayToString((float[])p.Data);
				
				jsonValue = "{\"key\":" + i + ", \"type\":" + p.Type + ", \"value\":" + jsonPlayData2 + "}";
			}
			
			jsonPlayData0 += jsonValue;
		}

        jsonPlayData3 = jsonPlayData0 + "] , \"bonus_id\":" + iID + "}";

		if (GameData.Instance.IsPKTournament) {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"selection\":" + jsonPlayData3 + ", \"pk_battle_id\":\"" + BattleTournament.BattleTourCtrl.Instance.GetBattleID() + "\"}";
		} else {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"selection\":" + jsonPlayData3 + " }";
		}
		sendCmd(CMD.ENTER_NEXT_LEVEL, sSndData, CmdData.LEVEL.NORMAL, EnterNextLevelCallback);
	}


    // SPIN
    public void sendSpin(int iGameID, int iLinesCount, int iBetID, int iIsDevMode = 0, PropsInfo.PropsType iPropsIndex = PropsInfo.PropsType.Default)
    {
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }

        string sProp = string.Empty;
        string sActionName = "SPIN";

        string sSndData = null;
		if (iPropsIndex == PropsInfo.PropsType.Default) {
			if (gameData.IsPKTournament) {
				sSndData = "{\"cmd\":\"" + sActionName + "\", \"bet_lines\":" + iLinesCount + ", \"bet_id\":" + iBetID + ", \"dev_mode\":" + iIsDevMode + sProp + ", \"pk_battle_id\":\"" + BattleTournament.BattleTourCtrl.Instance.GetBattleID() + "\", \"pk_battle_line_bet_value\":" + BattleTournament.BattleTourCtrl.Instance.GetBattleBet() + "}";
			} else {
				sSndData = "{\"cmd\":\"" + sActionName + "\", \"bet_lines\":" + iLinesCount + ", \"bet_id\":" + iBetID + ", \"dev_mode\":" + iIsDevMode + sProp + "}";
			}
		} else {
			sSndData = "{\"cmd\":\"" + sActionName + "\", \"bet_lines\":" + iLinesCount + ", \"bet_id\":" + iBetID + ", \"dev_mode\":" + iIsDevMode + ", \"props_id\":" + (int)iPropsIndex + sProp + "}";
		}
        // Tournament spins go to TourSpinCallback and all other spins go to SpinCmdCallback. The
        // cast gives the conditional operator a delegate type for its two method groups.
        sendCmd(CMD.SPIN, sSndData, CmdData.LEVEL.NORMAL, gameData.IsTournament ? (Ark.ArkClient.ArkCallback)TourSpinCallback : SpinCmdCallback);
		
		if (SendSpinEvent != null)
			SendSpinEvent(this, null);
    }

    // GET_SPECIAL_BONUS
	public void sendGetSpecialBonus()
    {
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }

        string sProp = string.Empty;
        string sActionName = "GET_SPECIAL_BONUS";
        // sProp is empty, so the payload is {"cmd":"GET_SPECIAL_BONUS"}.
        string sSndData = "{\"cmd\":\"" + sActionName + "\"" + sProp + "}";
        sendCmd(CMD.GET_SPECIAL_BONUS, sSndData, CmdData.LEVEL.NORMAL, GetSpecialBonusCallback);
    }

    // ENTER_SP_BONUS_GAME
	public void sendEnterSpBonusGame()
    {
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }

        m_bIsEnterSpGameReceived = false;

        string sActionName = "ENTER_SP_GAME";
        string sSndData = "{\"cmd\":\"" + sActionName + "\"}";
        sendCmd(CMD.ENTER_SP_GAME, sSndData, CmdData.LEVEL.NORMAL, EnterSPGameCallback);
    }

    // START_SP_BONUS_GAME
    public void sendStartSpBonusGame(int bIsFBLike)
    {
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }

        m_bIsStartSpGameReceived = false;

        string sActionName = "START_SP_GAME";
        // The int argument is written as a bare JSON number, for example "is_fb_like":1.
        string sSndData = "{\"cmd\":\"" + sActionName + "\", \"is_fb_like\":" + bIsFBLike + "}";
        sendCmd(CMD.START_SP_GAME, sSndData, CmdData.LEVEL.NORMAL, StartSPGameCallback);
    }

    // GET_FRIENDS
    public void sendGetFriends(int sortType = 0)
    {
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }

        // The received flag is cleared and m_bIsGetingFriends is set before sending; sortType is
        // sent as sort_by.
        m_bIsGetFriendReceived = false;

        string sActionName = "GET_FRIENDS";
        string sSndData = "{\"cmd\":\"" + sActionName + "\", \"sort_by\":" + sortType + "}";
        m_bIsGetingFriends = true;
        sendCmd(CMD.GET_FRIENDS, sSndData, CmdData.LEVEL.NORMAL, GetFriendCallback);
    }
	#endregion
}
