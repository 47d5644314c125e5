/*
 * Turns decoded server replies, held as nested IDictionary and IList values, into client state
 * spread over the shared userData, gameData, LobbyHost, PlayerData and NotifyPlayerRankData
 * objects. ReceiveLogin handles the login reply. It may first raise ReceiveUpdateAppEvent and stop
 * when an update is required. Otherwise it copies counters, region, tutorial, ranking and link
 * settings, resends the last command unless the login came from an explicit connect, raises
 * ReceiveLoginEvent and sets m_bIsCmdLoginEnd. recevieUserInfo copies profile, balance, level,
 * bet, VIP, bonus and item data and sets m_bIsUserInfoReceived at its end.
 */
using UnityEngine;
using System.Collections;
using Ark;
using System;
using com.adjust.sdk;

public partial class NetworkConnt
{
    /// <summary>
    /// Applies one login reply; a null reply is ignored and raises no event. Keys are read in a
    /// fixed order, so an early return or an uncaught conversion error leaves every later setting
    /// at its previous value. Keys tested with Contains are still read when their value is null,
    /// and System.Convert turns null into 0, false or an empty string.
    /// </summary>
    private void ReceiveLogin(IDictionary dataDic, ReceiveCodeArgs codeArgs)
	{
		if (null == dataDic)
		{
            return;
		}

		// Stays Default when update_info is absent, so login proceeds normally.
		UpdateAppType uatype = UpdateAppType.Default;
		bool m_bShouldUpdateApp = false;
		 
		// check update
		if (dataDic["update_info"] != null)
		{
			uatype = this.GetUpdateAppInfo((IDictionary)dataDic["update_info"]);
			// Only these two update kinds matter here; any other result from GetUpdateAppInfo
			// falls through to normal processing.
			if (uatype == UpdateAppType.CouldUpdate || uatype == UpdateAppType.ShouldUpdate)
			{
				// Without a subscriber the update notice is dropped, and login continues even when
				// an update is required.
				if (null != ReceiveUpdateAppEvent)
				{
					Debug.Log("ReceiveUpdateAppEvent != null", Debug.PrintLevel.all);
					if (uatype == UpdateAppType.ShouldUpdate)
						m_bShouldUpdateApp = true;
					else
						m_bShouldUpdateApp = false;
					// The handler gets true for a required update and false for an optional one,
					// together with the current value of m_sInstallURL.
					ReceiveUpdateAppEvent(this, new ReceiveUpdateArgs(m_bShouldUpdateApp, m_sInstallURL));
					NetworkForDisconnect.cancelLoading();
					// A required update returns here and skips every later step, so
					// ReceiveLoginEvent is not raised and m_bIsCmdLoginEnd is not set; an optional
					// update goes on with the rest of the reply.
					if (m_bShouldUpdateApp)
					{
						return;
					}
				}
			}
		}
		//count_gift_to_be_collect
		if (dataDic["count_gift_to_be_collect"] != null)
		{
			// A value that System.Convert can't read as an integer throws out of the method here,
			// because these counters sit outside any try block.
			LobbyHost.iSocialGifts = System.Convert.ToInt32(dataDic["count_gift_to_be_collect"]);
		}
		//count_friend_to_be_confirm
		if (dataDic["count_friend_to_be_confirm"] != null)
		{
			LobbyHost.iSocialConfirms = System.Convert.ToInt32(dataDic["count_friend_to_be_confirm"]);
		}
		//count_friend_to_be_accept
		if (dataDic["count_friend_to_be_accept"] != null)
		{
			LobbyHost.iSocialAccepts = System.Convert.ToInt32(dataDic["count_friend_to_be_accept"]);
		}
		//count_coupon_to_be_collect
		if (dataDic["count_coupon_to_be_collect"] != null)
		{
			LobbyHost.iSocialCoupon = System.Convert.ToInt32(dataDic["count_coupon_to_be_collect"]);
		}
		//web_coupon_url
		if (dataDic["web_coupon_url"] != null)
		{
			LobbyHost.s_strWebCouponAdress = System.Convert.ToString(dataDic["web_coupon_url"]) == string.Empty ? string.Empty : System.Convert.ToString(dataDic["web_coupon_url"]);
		}
		//dalverex_cookie
		if (dataDic["dalverex_cookie"] != null)
		{
			m_sDALVEREXCookie = System.Convert.ToString(dataDic["dalverex_cookie"]);
		}

		if (dataDic["mode"] != null)
		{
			// The integer is cast straight to the enum, so an unknown number is stored as an
			// unnamed APP_MODE value.
			gameData.m_APP_MODE = (GameData.APP_MODE)System.Convert.ToInt32(dataDic["mode"]);
			Debug.Log("APP_MODE: " + gameData.m_APP_MODE, Debug.PrintLevel.all);
		}


		// These three keys overwrite the stored region only when present; absent keys keep the
		// values from an earlier login.
		if (dataDic.Contains("ip_country"))
		{
			userData.m_sIPCountry = System.Convert.ToString(dataDic["ip_country"]);
		}

		if (dataDic.Contains("custom_country"))
		{
            userData.m_sCountry = Convert.ToString(dataDic["custom_country"]);
		}

		if (dataDic.Contains("ip_city"))
		{
			userData.m_sIPCity = Convert.ToString(dataDic["ip_city"]);
		}

		if(dataDic["bind_reward"] != null)
		{
			IDictionary bind_reward = (IDictionary)dataDic["bind_reward"];
			// A missing coin_reward converts to 0, which then replaces any earlier reward.
			double coin_reward = System.Convert.ToDouble(bind_reward["coin_reward"]);
			//Write Data
			PlayerData.Instance.m_dRookieReward = coin_reward;
			
		}
        // A conversion failure in this block is only logged; if wait_payserver fails, errlog is
        // not read in this pass.
        try
		{
			if(dataDic.Contains("wait_payserver"))
			{
				LoadScenePass.SetWaitPayServerTime((float)System.Convert.ToDouble(dataDic["wait_payserver"]));
			}

			if(dataDic.Contains("errlog"))
			{
				m_bIsErrLogEnable = System.Convert.ToBoolean(dataDic["errlog"]);
				Debug.LogError("errlog: " + m_bIsErrLogEnable);

			}
		}
		catch(System.Exception exp)
		{
			Debug.Log(exp.Message, Debug.PrintLevel.all);
			Debug.Log(exp.StackTrace, Debug.PrintLevel.all);
		}

		AppActiveStatus.st_bResetGameTimeDuation = true;

		// Marks that a login reply has been handled, before the resend step below runs.
		m_bIsCmdLogin = true;
        // The profile is sent back only on the first FB login and only when a nickname is already
        // known; for example, fb_1st_login true with an empty nickname sends nothing.
        if (userData.m_bIsFBLogin
            && dataDic != null
            && dataDic["fb_1st_login"] != null
            && System.Convert.ToBoolean(dataDic["fb_1st_login"])
            && !string.IsNullOrEmpty(userData.m_sNickName))
        {
            sendUpdateUserInfo(userData.m_sFirstName, userData.m_sLastName, userData.m_sNickName, userData.m_iGender, userData.m_DataBirthday);
        }

		// 嘗試重新發送
		if (this.m_bIsCallConnect)
		{
			this.m_bIsCallConnect = false;
		}
		else
		{
			this.reSendLastCmd();
		}
		
		if (dataDic.Contains("mailbox") && dataDic["mailbox"] != null)
		{
			// Only the value 1 enables the mailbox; 0, 2, a null value or a missing key all
			// disable it.
			gameData.m_bCanUseMailBox = System.Convert.ToInt16(dataDic["mailbox"]) == 1 ? true : false;
		}
		else
		{
			gameData.m_bCanUseMailBox = false;
		}

        #region 在登入時取得聊天系統開關
        if (dataDic.Contains("status_message"))
        {
            try
            {
                int iStatusMsg = Convert.ToInt32(dataDic["status_message"]);

                // As with mailbox, only 1 turns chat on; a non-numeric value is logged and leaves
                // the previous setting.
                bool bStatusMsg = iStatusMsg == 1 ? true : false;

                PlayerData.Instance.m_bIsChatMsgEnable = bStatusMsg;

                if (bStatusMsg)
                {
                    Debug.Log("[NetworkConnt] [ReceiveLogin] PlayerData.Instance.m_bIsChatMsgEnable is ON", Debug.PrintLevel.all);
                }
                else
                {
                    Debug.Log("[NetworkConnt] [ReceiveLogin] PlayerData.Instance.m_bIsChatMsgEnable is OFF", Debug.PrintLevel.all);
                }
            }
            catch (Exception exp)
            {
                Debug.LogException(exp);
            }
        }
        else
        {
            Debug.LogError("[NetworkConnt] [ReceiveLogin] dataDic has no key[status_message] can't recognize if chating system is on or off");
		}
		#endregion

        #region get player gallery information from login
        if (dataDic.Contains("announce_interval"))
        {
            // The value passes through decimal before narrowing to float, so "2.5" or 2.5 both
            // give 2.5f; a missing key keeps the old gap.
            gameData.m_fAnnounceRequestGap = System.Convert.ToSingle(System.Convert.ToDecimal(dataDic["announce_interval"]));
        }
        if (dataDic.Contains("jp_status_interval"))
        {
            gameData.m_fJPStatusRequestGap = System.Convert.ToSingle(System.Convert.ToDecimal(dataDic["jp_status_interval"]));
        }
        #endregion

        if (dataDic.Contains("theme_mode"))
        {
            gameData.iThemeMode = System.Convert.ToInt16(dataDic["theme_mode"]);
            Debug.Log("theme_mode == " + gameData.iThemeMode, Debug.PrintLevel.all);
        }

		#region get rank data from login
		if (dataDic.Contains("rank_data"))
		{
			// Every login that carries rank_data replaces both the player's own rank entry and the
			// list, so entries from an earlier login never mix in.
			NotifyPlayerRankData notifyPlayerRankData = NotifyPlayerRankData.Instance;
			notifyPlayerRankData.m_MyNotifyRankData = new NotifyRankData();
			notifyPlayerRankData.m_NotifyRankDataList = new System.Collections.Generic.List<NotifyRankData>();
			notifyPlayerRankData.m_NotifyRankDataList.Clear();
			
			IList totalWinList = null;
			IList singleWinList = null;
			
			IDictionary rankDataDic = null;
			IDictionary meDic = null;
			IDictionary parameterDic = null;
			IDictionary playerRankDic = null;
			
			rankDataDic = (IDictionary)dataDic["rank_data"];
			
			if(rankDataDic["me"] is IDictionary)
			{
				Debug.Log("rankDataDic[\"me\"] is IDictionary",Debug.PrintLevel.all);
				meDic = (IDictionary)rankDataDic["me"];
				// Own positions are filled only when me is a dictionary; otherwise the new
				// NotifyRankData keeps its default positions.
				if(userData.m_sFBID != null)
				{
					notifyPlayerRankData.m_MyNotifyRankData.m_sFBID = userData.m_sFBID;
				}
				if(meDic.Contains("single_win_position"))
				{
					notifyPlayerRankData.m_MyNotifyRankData.m_iSingleRankPositionAfter = System.Convert.ToInt32(meDic["single_win_position"]);
				}
				if(meDic.Contains("total_win_position"))
				{
					notifyPlayerRankData.m_MyNotifyRankData.m_iTotalRankPositionAfter = System.Convert.ToInt32(meDic["total_win_position"]);
				}
			}
			if(rankDataDic.Contains("ranking_start_at"))
			{
				Debug.Log("strSerialNo",Debug.PrintLevel.all);
				notifyPlayerRankData.m_MyNotifyRankData.m_strSerialNo = System.Convert.ToString(rankDataDic["ranking_start_at"]);
				// An empty ranking_start_at returns from the whole method. This skips the guide,
				// the feedback URLs, ReceiveLoginEvent and m_bIsCmdLoginEnd, and leaves
				// m_bIsLoginAndShowGlobalRank unset.
				if(string.IsNullOrEmpty(notifyPlayerRankData.m_MyNotifyRankData.m_strSerialNo))
				{
					Debug.LogError("strSerialNo  !!!!!ERROR!!!!!!  ");
					return;
				}
			}
			if(rankDataDic.Contains("parameter"))
			{
				Debug.Log("parameter",Debug.PrintLevel.all);
				parameterDic = (IDictionary)rankDataDic["parameter"];
				// If the parameter dictionary lacks either key, that timing becomes 0.
				notifyPlayerRankData.m_MyNotifyRankData.m_fDisplayTime = (float)System.Convert.ToDouble(parameterDic["window_stay_time"]);
				notifyPlayerRankData.m_MyNotifyRankData.m_fNotifyPlayerRankRequestGap = (float)System.Convert.ToDouble(parameterDic["player_rank_interval"]);
			}

			if(rankDataDic["rank_dict"] is IDictionary)
			{
				Debug.Log("rankDataDic[\"rank_dict\"] is Dictionary",Debug.PrintLevel.all);
				playerRankDic = (IDictionary)rankDataDic["rank_dict"];
				if(playerRankDic["total_win"] is IList)
				{
					Debug.Log("playerRankDic[\"total_win\"] is List",Debug.PrintLevel.all);
					totalWinList = (IList)playerRankDic["total_win"];
					
					// Each element must be a dictionary, or the foreach cast throws. total_win
					// entries go into the list first, and single_win entries are appended after
					// them in the same list.
					foreach (IDictionary data_dic in totalWinList)
					{
						NotifyRankData newNotifyRankData = new NotifyRankData();
						newNotifyRankData.m_sAutoID = System.Convert.ToString(data_dic["user_id"]);
						newNotifyRankData.m_sNickName = System.Convert.ToString(data_dic["nickname"]);
						// Names longer than ten characters are cut to their first nine, so a
						// 12-character name keeps 9; names of ten or fewer stay whole.
						if(newNotifyRankData.m_sNickName.Length > 10)
						{
							newNotifyRankData.m_sNickName = newNotifyRankData.m_sNickName.Substring(0, 9);
						}
						newNotifyRankData.m_sFBID = System.Convert.ToString(data_dic["fb_id"]);
						notifyPlayerRankData.m_NotifyRankDataList.Add(newNotifyRankData);
					}
				}
				if(playerRankDic["single_win"] is IList)
				{
					Debug.Log("playerRankDic[\"single_win\"] is List",Debug.PrintLevel.all);
					singleWinList = (IList)playerRankDic["single_win"];
					
					foreach (IDictionary data_dic in singleWinList)
					{
						NotifyRankData newNotifyRankData = new NotifyRankData();
						newNotifyRankData.m_sAutoID = System.Convert.ToString(data_dic["user_id"]);
						newNotifyRankData.m_sNickName = System.Convert.ToString(data_dic["nickname"]);
						if(newNotifyRankData.m_sNickName.Length > 10)
						{
							newNotifyRankData.m_sNickName = newNotifyRankData.m_sNickName.Substring(0, 9);
						}
						newNotifyRankData.m_sFBID = System.Convert.ToString(data_dic["fb_id"]);
						notifyPlayerRankData.m_NotifyRankDataList.Add(newNotifyRankData);
					}
				}
			}
			 
			// Set whenever rank_data is present and no early return happened, even if rank_dict
			// was missing and the list is empty.
			NotifyPlayerRankData.m_bIsLoginAndShowGlobalRank = true;
		}
		#endregion
        #region Guide
        if(dataDic["guide"] != null)
		{
			IDictionary guide = (IDictionary)dataDic["guide"];
			
			// Both state and step become 0 when the guide dictionary lacks them.
			PlayerData.Instance.m_tutorialStateID = System.Convert.ToInt32(guide["state"]);
			PlayerData.Instance.m_tutorialStepID = System.Convert.ToInt32(guide["step"]);
			
		}
		#endregion
        #region feedback url
        try
        {
            if (dataDic.Contains("feedback_url"))
            {
                // A value that is not a string becomes null through the as cast and is stored as
                // null.
                string strFeedBackURL = dataDic["feedback_url"] as string;
                LobbyHost.sFeedbackURL = strFeedBackURL;
                Debug.Log("get feedback_url: " + LobbyHost.sFeedbackURL, Debug.PrintLevel.all);

            }
            else
            {
                Debug.LogWarning("no key [feedback_url] in login data");
            }

            if (dataDic.Contains("feedback_unread_num_url"))
            {
                string temp = dataDic["feedback_unread_num_url"] as string;
                if (!string.IsNullOrEmpty(temp))
                {
                    // The server string is a format template whose {0} placeholder receives
                    // userData.m_sArkID; a template with other placeholders throws
                    // FormatException, which the catch below logs.
                    LobbyHost.sFeedbackMsgUnReadNumURL = string.Format(temp, userData.m_sArkID);
                }
                else
                {
                    // A null or empty value is stored as it came.
                    LobbyHost.sFeedbackMsgUnReadNumURL = temp;
                }
                
                Debug.Log("get feedback_unread_num_url: " + LobbyHost.sFeedbackMsgUnReadNumURL, Debug.PrintLevel.all);
            }
            else
            {
                Debug.LogWarning("no key [feedback_unread_num_url] in login data");
            }
            
        }
        catch (Exception exp)
        {
            Debug.LogError("Exception occur when get feedback_url from login data!!");
            Debug.LogError(exp.Message);
        }


        #endregion

        // Set on every login that reaches this point, whether or not rank data was present.
        LobbyHost.st_bStartGetSlotRank = true;

		if (null != ReceiveLoginEvent)
		{
            // Subscribers run while m_bIsCmdLoginEnd still holds its value from before this reply.
            ReceiveLoginEvent(this, codeArgs);
		}
		m_bIsCmdLoginEnd = true;
        //============DailyBonus============
        userData._DailyBonusData = null;
        //============DailyBonus============
	}

	//接收網路層送上來的訊息
	private void ServerAgent_OnDataReceived(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
	{
	}

    //當 登入(spin API) 及　進入大廳(getGameDataFull API) 時, 接收響應處理
    /// <summary>
    /// Recevies the user info.
    /// 當 登入(spin API) 及　進入大廳(getGameDataFull API) 時, 接收響應處理
    /// </summary>
    /// <param name="dataDic">Data dic.</param>
    private void recevieUserInfo(IDictionary dataDic)
    {
        // name, level, balance, exp and country are read without presence checks. A missing name
        // dictionary throws on the lookups below, while missing scalar values convert to 0 or an
        // empty string.
        Debug.Log("recevieUserInfo - start", Debug.PrintLevel.all);
        IDictionary name = null;
        IDictionary nextLevelInfo = null;
        IList expRangeList = null;
        IList spinList = null;
        IList winList = null;
        IList bonusWinList = null;
        IList spBonusList = null;

        name = (IDictionary)dataDic["name"];
        userData.m_sFirstName = System.Convert.ToString(name["firstname"]);
        userData.m_sLastName = System.Convert.ToString(name["lastname"]);
        userData.m_sNickName = System.Convert.ToString(name["nickname"]);

        // The FB ID is filled through the out parameter.
        GetUserThirdPartyData(dataDic, out userData.m_sFBID, null);
        
        userData.m_iLvNum = System.Convert.ToInt32(dataDic["level"]);
        // On every refresh the current level starts equal to the reported level.
        userData.m_iCurrentLvNum = userData.m_iLvNum;
        userData.m_dMoneyNum = System.Convert.ToDouble(dataDic["balance"]);
        userData.m_dExpNum = System.Convert.ToDouble(dataDic["exp"]);
        userData.m_sCountry = System.Convert.ToString(dataDic["country"]);
        
		// In tournament mode the bet range from earlier data stays untouched; otherwise the
		// minimum bet index resets to 0 and the maximum comes from max_bet_id.
		if(!gameData.IsTournament)
		{
			userData.m_iMaxBetIndex = System.Convert.ToInt32(dataDic["max_bet_id"]);
			userData.m_iMinBetIndex = 0;
		}

        if(dataDic.Contains("bet_info")) // 選用參數
        {
	        // The full bet list is rebuilt only when bet_info arrives; without it the earlier list
	        // stays.
	        PlayerData.Instance.m_BetInfoFullList.Clear();

	        IList betInfoIList = (IList)dataDic["bet_info"];
        
	        foreach (IDictionary infoDic in betInfoIList)
	        {
		        BetInfoData betInfoData = new BetInfoData();
		        betInfoData.BetID = System.Convert.ToInt16(infoDic["bet_id"]);
		        betInfoData.BetValue = System.Convert.ToInt32(infoDic["value"]);
		        PlayerData.Instance.m_BetInfoFullList.Add(betInfoData);
	        }
	        Debug.LogError("Receive BetInfoFullList");
        }

        if (dataDic.Contains("next_level_info"))
        {
            nextLevelInfo = (IDictionary)dataDic["next_level_info"];
            // Next-level values keep their previous contents when next_level_info is absent.
            userData.m_NextLvNum = System.Convert.ToInt16(nextLevelInfo["level"]);
            userData.m_NextReward = System.Convert.ToDouble(nextLevelInfo["level_reward"]);
            userData.m_NextCoins = System.Convert.ToDouble(nextLevelInfo["special_bonus"]);
        }

        // 有多倍活動
        if (dataDic.Contains("exp_event"))
        {
            IDictionary dataEvt = (IDictionary)dataDic["exp_event"];
            // A multiplier event keeps its old rate and end time if exp_event is missing.
            userData.m_ExpEvt_Rate = (float)System.Convert.ToDouble(dataEvt["exp_rate"]);
            userData.m_ExpEvt_Time = System.Convert.ToDouble(dataEvt["end_time"]);
        }
        // setting user's PS
        if (dataDic.Contains("ticket"))
        {
            userData.m_iTicketBalance = System.Convert.ToInt32(dataDic["ticket"]);
        }
        else
        {
            Debug.LogError("No ticket");
        }

	    // setting user's VIP
	    if (dataDic.Contains("vip"))
	    {
		    IDictionary vipDic = (IDictionary)dataDic["vip"];
		    userData.m_iVIPType = System.Convert.ToInt32(vipDic["vip_type"]);
		    // The VIP level is one above the type, so vip_type 0 gives level 1 and vip_type 2
		    // gives level 3.
		    userData.m_iVIPLv = userData.m_iVIPType + 1;
		    userData.m_iVIPPointNum = System.Convert.ToInt32(vipDic["vip_point"]);
	    }
	    else
	    {
		    Debug.LogError("No vip");
	    }

        Debug.Log("userData.m_dMoneyNum: " + userData.m_dMoneyNum, Debug.PrintLevel.all);
        Debug.Log("userData.m_dExpNum: " + userData.m_dExpNum, Debug.PrintLevel.all);
        Debug.Log("userData.m_iMaxBetIndex: " + userData.m_iMaxBetIndex, Debug.PrintLevel.all);
        Debug.Log("userData.m_iMinBetIndex: " + userData.m_iMinBetIndex, Debug.PrintLevel.all);

        // 取得 等級狀態
        expRangeList = (IList)dataDic["exp_range"];
        // An absent exp_range gives null and is skipped; a present value that is not a list throws
        // at the cast above.
        if (null != expRangeList)
        {
            Debug.Log("expRangeList != null", Debug.PrintLevel.all);
            makeExpRange(expRangeList, true);
        }
        // For client status
        spinList = (IList)dataDic["spin_times"];
        if (null != spinList)
        {
            // Only the second element is used, so the list needs at least two entries.
            userData.m_iSpinTimes = System.Convert.ToInt32(spinList[1]);
        }
        
        winList = (IList)dataDic["win_amount"];
        if (null != winList)
        {
            // Element 0 is the largest single win and element 1 is the running total.
            userData.m_dMaxSingleWinAmount = System.Convert.ToDouble(winList[0]);
            userData.m_dTotalWinAmount = System.Convert.ToDouble(winList[1]);
        }

        bonusWinList = (IList)dataDic["bonus_win_amount"];
        if (null != bonusWinList)
        {
            userData.m_dMaxBonusWinAmount = System.Convert.ToDouble(bonusWinList[0]);
        }

        spBonusList = (IList)dataDic["sp_bonus_state"];
        if (null != spBonusList)
        {
            userData.m_iSpBonusState = System.Convert.ToInt16(spBonusList[0]);
            userData.m_fSpBonusTime = (float)System.Convert.ToDouble(spBonusList[1]); // 剩餘時間 // 
            // The relative seconds become an absolute local time; for example, 90 remaining
            // seconds give a moment 90 seconds after this line runs.
            userData.m_SpBonusTimeDt = DateTime.Now.AddSeconds(userData.m_fSpBonusTime); //計算固定時間
            userData.m_dSpBonusAmount = System.Convert.ToDouble(spBonusList[2]);
            // The boosted time is optional; with only three elements the previous
            // m_dBoostedLeftTime remains.
            if (spBonusList.Count > 3) 
            {
                GameData.Instance.m_dBoostedLeftTime = System.Convert.ToDouble(spBonusList[3]);    // 剩餘時間 /由 Server 算好剩餘時間
            } 
        }

        #region 玩家道具
        IList props_list = (IList)dataDic["props_list"];
        if (null != props_list)
        {
            // Items are replaced only when props_list is present; if it is absent, the old items
            // stay.
            userData.m_PropsList.Clear();
            foreach (IDictionary props_dic in props_list)
            {
                PropsData newProps = new PropsData();
                // The id is cast directly to PropsType, so ids without a named member pass through
                // unchanged.
                newProps.iType = (PropsInfo.PropsType)System.Convert.ToInt32(props_dic["props_id"]);
                newProps.iAmonut = System.Convert.ToInt32(props_dic["amount"]);
                userData.m_PropsList.Add(newProps);
            }
        }
        #endregion

        #region 每日活躍20分鐘
        int iMinNum = System.Convert.ToInt16(dataDic["daily_game_count_secs"]);
        if (dataDic.Contains("treasure"))
        {
	        IDictionary _dicTreasure = (IDictionary)dataDic["treasure"];
	        // Treasure data replaces the previous object only when the key is present.
	        int _ilv = System.Convert.ToInt16(_dicTreasure["lv"]);
	        int _istatus = System.Convert.ToInt16(_dicTreasure["status"]);
	        gameData.m_TreasureGameData = new TreasureGame.TopData(_ilv, _istatus);
        }
        #endregion

        #region 送禮
        if (dataDic.Contains("today_deco_amount"))
        {
            // Each of the three gift counters updates only when its own key is present.
            userData.m_iDecorateAmount = System.Convert.ToInt32(dataDic["today_deco_amount"]);
        }
        #endregion

        #region 累計送禮數量
        if (dataDic.Contains("total_send_deco"))
        {
            userData.m_iTotalSenddecorateAmount = System.Convert.ToInt32(dataDic["total_send_deco"]);
        }
        #endregion

        #region 累計收禮數量
        if (dataDic.Contains("total_rec_deco"))
        {
            userData.m_iTotalGetDecorateAmount = System.Convert.ToInt32(dataDic["total_rec_deco"]);
        }
        #endregion
        
        // 顯示狀態
        Debug.Log("m_iSpinTimes: " + userData.m_iSpinTimes, Debug.PrintLevel.all);
        Debug.Log("m_fMaxSingleWinAmount: " + userData.m_dMaxSingleWinAmount, Debug.PrintLevel.all);
        Debug.Log("m_fMaxBonusWinAmount: " + userData.m_dMaxBonusWinAmount, Debug.PrintLevel.all);
        Debug.Log("m_fTotalWinAmount: " + userData.m_dTotalWinAmount, Debug.PrintLevel.all);
        Debug.Log("m_fSpBonusTime: " + userData.m_fSpBonusTime, Debug.PrintLevel.all);

        // Reached only when nothing above threw, so the flag means the whole reply was parsed.
        m_bIsUserInfoReceived = true;

        Debug.Log("recevieUserInfo - end", Debug.PrintLevel.all);
    }
}
