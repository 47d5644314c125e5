/*
 * Builds and sends the client's requests for social features, announcements, table-game lists,
 * third-party (Facebook) binding, the ticket god mini game and the scratch card game, and turns
 * the server's replies into shared data or events. Each send method checks
 * GameManager.m_bIsNetworkMode where it does, builds a payload as a MiniJSON string or an Ark JSON
 * object, and passes it to sendCmd with a CMD value and a callback that handles the reply. Replies
 * fill shared singletons such as SocialGiftData, TableGameData and GameData, or raise
 * Receive...Event handlers that the UI registers. Flags such as m_bIsGetSocialGiftReceived and
 * m_bIsTableGamesInfoReceived are set to false before a request and true once its reply is parsed,
 * so other code can wait on them. Third-party login has a fixed order: the bind reply triggers
 * BIND_LOGIN, whose body is filled from the cached Facebook profile.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dalverex.ark;
using Facebook.Unity;
using Ark;

public partial class NetworkConnt
{
    /** Social ***************************************/
    // 取得好友資料
	public void SendGetSocialGetPersonalInfo(string strFriendID)
    {
        // When network mode is off the request is dropped silently, so the callback never runs.
        // Every sender that has this guard behaves the same way.
        if (!GameManager.m_bIsNetworkMode)
		{ 
			return;
		}

        // Payload keys are the server's field names. The store type and the real game version go
        // with the friend ID, so changing or removing a key changes what the server receives.
        Dictionary<object, object> GetPersonalInfoSend = new Dictionary<object, object>();
        GetPersonalInfoSend.Add("cmd", "SOCIAL_NETWORK_GET_PERSONAL_INFO");
        GetPersonalInfoSend.Add("user_id", strFriendID);
        GetPersonalInfoSend.Add("store", Instance.GetStoreType());
        GetPersonalInfoSend.Add("pub_ver", DeviceInformation.GameRealVersion());

        string getPersonalInfoSend = MiniJSON.Json.Serialize(GetPersonalInfoSend);
        Debug.Log(getPersonalInfoSend);
        // The JSON string is logged before sending. SocialGetPersonalInfoCallback handles the
        // reply.
        sendCmd(CMD.GET_PERSONAL_INFO, getPersonalInfoSend, CmdData.LEVEL.NORMAL, SocialGetPersonalInfoCallback);
    }


    // 送禮
	public void SendSocialSendGift(string strFriendID, string strGiftType, double dCostAmount, string strOption)
	{
        if (!GameManager.m_bIsNetworkMode)
		{ 
			return;
		}

		// The "cmd" field inside the payload is a fixed string, separate from the CMD.GIVE_PRESENT
		// enum value passed to sendCmd. Both must name the same command.
		string strCmd = "GIVE_PRESENT";
		string strSend = null;
		// The cost is sent as a JSON number from the double, and the option string is sent
		// unchanged. A null option is serialized as JSON null.
		strSend = MiniJSON.Json.Serialize(new Dictionary<string, object>()
		{
			{"cmd", strCmd },
			{"user_id", strFriendID },
			{"gift_type", strGiftType },
			{"cost_amount", dCostAmount },
			{"option", strOption }
		});

		sendCmd(CMD.GIVE_PRESENT, strSend, CmdData.LEVEL.NORMAL, SocialGivePresentCallback);
    }

    // Get Present
    public void SendQuerySocialReceivePresent()
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            return;
        }

        // The flag is cleared before sending. Only GetSocialReceivePresentData sets it back to
        // true, so it stays false until a reply has been fully parsed.
        m_bIsGetSocialGiftReceived = false;

        string strCmd = "RECEIVE_PRESENT";
        string strSend = null;
        // Built by string concatenation. This only produces valid JSON because strCmd is a
        // constant with no quotes or backslashes.
        strSend = "{\"cmd\":\"" + strCmd + "\"}";

        sendCmd(CMD.RECEIVE_PRESENT, strSend, CmdData.LEVEL.IGNORE_BUT_RETRY, SocialRecievePresentCallback);
    }

    /// <summary>
    /// Asks the server whether the given user is a friend. Only target_id goes in the body; the
    /// command is identified by CMD.GET_TARGET_FRIEND_STATUS alone.
    /// </summary>
    public void SendCheckRelaship(string UserID)
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            return;
        }

        JSON gDataJson = new JSON();
        gDataJson["target_id"] = UserID;
        sendCmd(CMD.GET_TARGET_FRIEND_STATUS, gDataJson.serialized, CmdData.LEVEL.NORMAL, SocialRecieveCheckRelationshipCallback);
    }

    // Social_Gift, GetPresent
    private void GetSocialReceivePresentData(IDictionary dataDic)
    {
        // Reads the "gift" object from the reply. Each call throws away the previous
        // SocialGiftData list and builds a new one, so gifts from earlier replies are not kept.
        IDictionary giftDic = (IDictionary)dataDic["gift"];

        SocialGiftData.Instance.m_GiftList = new List<SocialGift>();

        // Only gifts under "ticket_to_coin" are turned into SocialGift entries. If that key is
        // missing, the list stays empty but the received flag is still set.
        if (giftDic.Contains("ticket_to_coin"))
        {
            IList giftList = (IList)giftDic["ticket_to_coin"];

            foreach (IDictionary gift in giftList)
            {
                SocialGift giftData = new SocialGift();
                giftData.m_strGiverAutoID = Convert.ToString(gift["giver_id"]);
                giftData.m_strGiverNm = Convert.ToString(gift["giver_nickname"]);
                giftData.m_dGiftCoin = Convert.ToDouble(gift["coin_value"]);
                giftData.m_iGiftTicket = Convert.ToInt32(gift["ticket_value"]);

                // The server's gift_type string is mapped to a receive type by
                // SocialGiftData.GetGiftType.
                giftData.m_ReceiveType = SocialGiftData.Instance.GetGiftType(Convert.ToString(gift["gift_type"]));

                // The third-party block is optional. Without it, or without its "id" field,
                // m_strGiverFBID keeps its default value.
                if (gift.Contains("giver_third_party_info"))
                {
                    IDictionary givierThirdPartyInfo = (IDictionary)gift["giver_third_party_info"];
                    if (givierThirdPartyInfo.Contains("id"))
                    {
                        string ThirdID = Convert.ToString(givierThirdPartyInfo["id"]);
                        giftData.m_strGiverFBID = ThirdID;
                    }
                }

                SocialGiftData.Instance.m_GiftList.Add(giftData);
            }
        }

        // Set only after every gift has been parsed. An exception during parsing leaves the flag
        // false.
        m_bIsGetSocialGiftReceived = true;
    }

    #region 一般公告

    public void SendGetAnnounce()
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            return;
        }

        // The device language is sent so the server can return announcements for it. The reply
        // goes to AnnounceCallback.
        var json = new JSON();
        json["lang"] = DeviceInformation.Languages(true);

        sendCmd(CMD.ANNOUNCE, json, CmdData.LEVEL.IGNORE, AnnounceCallback);
    }

    #endregion

    // 社交大廳裝潢測試
    #region 社交大廳裝潢測試

    public void sendSOCIAL_NETWORK_GET_DECO_SETTING()
    {
        // These decoration requests skip the network-mode check and log at error level. They are
        // sent whatever m_bIsNetworkMode is.
        Debug.LogError(":: sendSOCIAL_NETWORK_GET_DECO_SETTING ::");

        string strSend = null;
        // The wire command name comes from the enum member's name through ToString, so renaming
        // the CMD member changes the string sent to the server.
        string strCmd = CMD.SOCIAL_NETWORK_GET_DECO_SETTING.ToString();
        strSend = MiniJSON.Json.Serialize(new Dictionary<string, object>()
        {
            {"cmd", strCmd},
        });

        sendCmd(CMD.SOCIAL_NETWORK_GET_DECO_SETTING, strSend, CmdData.LEVEL.NORMAL, SocialGetDecoSettingCallback);
    }

    public void sendSOCIAL_NETWORK_GIVE_DECO(string _sUserID, string _sMessage, int _iItemID)
    {
        Debug.LogError(":: sendSOCIAL_NETWORK_GIVE_DECO ::");


        string strSend = null;
        string strCmd = CMD.SOCIAL_NETWORK_GIVE_DECO.ToString();
        // The recipient, the message text and the decoration item ID go in one payload.
        // SocialGiveDecoCallback handles the reply.
        strSend = MiniJSON.Json.Serialize(new Dictionary<string, object>()
        {
            {"cmd", strCmd },
            {"user_id", _sUserID },
            {"message", _sMessage },
            {"decoration_id", _iItemID }
        });

        sendCmd(CMD.SOCIAL_NETWORK_GIVE_DECO, strSend, CmdData.LEVEL.NORMAL, SocialGiveDecoCallback);
    }

    public void sendSOCIAL_NETWORK_GET_REC_DECO_HISTORY()
    {
        Debug.LogError(":: sendSOCIAL_NETWORK_GET_REC_DECO_HISTORY ::");

        string strSend = null;
        string strCmd = CMD.SOCIAL_NETWORK_GET_REC_DECO_HISTORY.ToString();
        // The request has no parameters beyond the command name; the server works out the history
        // from the session.
        strSend = MiniJSON.Json.Serialize(new Dictionary<string, object>()
        {
            {"cmd", strCmd}
        });

        sendCmd(CMD.SOCIAL_NETWORK_GET_REC_DECO_HISTORY, strSend, CmdData.LEVEL.NORMAL, SocialGetRecDecoHistoryCallback);
    }

    #endregion

    public void SendGetTableGameInfoCmd()
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            return;
        }

        // The device model and Unity's reported system memory size are sent with the request. The
        // list of games returned may depend on them.
        var json = new JSON();
        json["dev"] = ArkUtility.DeviceModel;
        json["ram_size"] = SystemInfo.systemMemorySize;
        sendCmd(CMD.GET_TABLE_GAMES_INFO, json, CmdData.LEVEL.NORMAL, GetTableGameInfoCallback);
    }

    private void GetTableGameInfoCallback(
        string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        // On a failed status the error is logged and nothing is parsed. TableGameData is not
        // cleared, m_bIsTableGamesInfoReceived is not set and the event is not raised.
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetTableGameInfoCallback: arkType=" + sArkType + " arkStatus=" + status + " error=" + www.error);
            return;
        }

        Debug.Log("GetTableGameInfoCallback: sArkType=" + sArkType + " arkStatus=" + status + " arkData=" + cmdData.serialized + " sn=" + sSN);

        ReceiveCodeArgs resultCode = new ReceiveCodeArgs();
        ReceiveDataArgs resultContent = new ReceiveDataArgs();
        // CmdStrToDicParser fills the result-code and result-content objects passed to it. Only
        // the list part, m_ListData, is used here.
        CmdStrToDicParser(cmdData, sSN, resultCode, resultContent);

        // The shared table-game list is rebuilt before listeners are told, so handlers of
        // ReceiveTableGamesInfoEvent see the new data.
        recevieGetTableGamesInfo(resultContent.m_ListData);

        if (ReceiveTableGamesInfoEvent != null)
        {
            ReceiveTableGamesInfoEvent(this, resultContent);
        }
    }

    private void recevieGetTableGamesInfo(IList gamesInfoList)
    {
        Debug.Log("recevieGetTableGamesInfo");
        int iMachineCnt = 0;
        // The shared list is always cleared first. A null list from the server therefore leaves it
        // empty, while the received flag is still set at the end.
        TableGameData.Instance.TableGameInfoList.Clear();

        if (gamesInfoList != null)
        {
            foreach (IDictionary gameInfoDic in gamesInfoList)
            {
                GameInfo gameInfo = new GameInfo();

                gameInfo.m_iGameID = Convert.ToInt32(gameInfoDic["game_id"]);
                gameInfo.m_strGameNm = Convert.ToString(gameInfoDic["game_name"]);
                gameInfo.m_iLimitedLevel = Convert.ToInt32(gameInfoDic["limited_level"]);
                gameInfo.m_iMaxLines = Convert.ToInt32(gameInfoDic["max_lines"]);
                gameInfo.m_iVipLock = Convert.ToInt32(gameInfoDic["limited_vip_level"]);

                // A game whose entry has no "available" field counts as available. For example,
                // {"available": 0} gives availableInt 0, so the game is not available and the
                // maintenance fields decide its icon.
                var availableInt = 1; // set default true
                if (gameInfoDic["available"] != null)
                    availableInt = Convert.ToInt32(gameInfoDic["available"]);

                gameInfo.m_bIsAvailable = (availableInt > 0);
                if (gameInfo.m_bIsAvailable) // 遊戲正常
                {
                    gameInfo.m_GameIconStatus = GameInfo.GameIconStatus.NORMAL; // 有賠率
                }
                else // 遊戲維護
                {
                    // For an unavailable game: maintain_game > 0 gives MAINTAIN, and maintain_game
                    // <= 0 or no field at all gives COMINGSOON. For example, maintain_game = 2
                    // gives MAINTAIN and maintain_game = 0 gives COMINGSOON.
                    if (gameInfoDic["maintain_game"] != null) // 有給參數
                    {
                        if (Convert.ToInt32(gameInfoDic["maintain_game"]) > 0) // 遊戲維護
                        {
                            gameInfo.m_GameIconStatus = GameInfo.GameIconStatus.MAINTAIN;
                        }
                        else if (Convert.ToInt32(gameInfoDic["maintain_game"]) <= 0) // 尚無賠率 (尚未開放)
                        {
                            gameInfo.m_GameIconStatus = GameInfo.GameIconStatus.COMINGSOON;
                        }
                    }
                    else // 沒有參數 , 設定為 尚無賠率 (尚未開放)
                    {
                        gameInfo.m_GameIconStatus = GameInfo.GameIconStatus.COMINGSOON;
                    }
                }

                if (gameInfoDic["is_new"] != null)
                {
                    gameInfo.m_bIsNew = Convert.ToBoolean(gameInfoDic["is_new"]);
                }

                // m_bIsVersionComplies is true when BaseFunc.CompareVersion of the installed real
                // version against the game's "ver" returns zero or more. Without "ver", the field
                // keeps its default.
                if (gameInfoDic["ver"] != null)
                {
                    string verStr = string.Empty;
                    verStr = Convert.ToString(gameInfoDic["ver"]);
                    gameInfo.m_bIsVersionComplies = (BaseFunc.CompareVersion(DeviceInformation.GameRealVersion(), verStr) >= 0);
                }

                // 特別遊戲
                if (gameInfoDic.Contains("special_game"))
                {
                    gameInfo.m_iPromoID = Convert.ToInt32(gameInfoDic["special_game"]);
                }

                // 下注資訊
                if (gameInfoDic.Contains("bet_ui_in_lobby"))
                {
                    // The lobby bet UI list is stored as the raw IList from the reply, without
                    // copying or converting it.
                    gameInfo.m_BetUIInfoList = (IList)gameInfoDic["bet_ui_in_lobby"];
                }

                // A missing user_count gives a player count of 0.
                gameInfo.m_iPlayerNum = gameInfoDic.Contains("user_count") ? Convert.ToInt32(gameInfoDic["user_count"]) : 0;

                TableGameData.Instance.TableGameInfoList.Add(gameInfo);
                iMachineCnt += 1;
            }

            // Counts every entry in the list, including unavailable ones. It is only applied when
            // the server sent a list; a null list leaves the old maximum.
            userData.SetMaxMachineCnt(iMachineCnt);
        }

        m_bIsTableGamesInfoReceived = true;

        Debug.Log("recevieGetTableGamesInfo -- end");
    }

    #region 轉移至此遊戲

    /// <summary>
    /// Sent without the network-mode check. The game ID goes to the server, and the reply is stored
    /// by SendResolveTableGameCallback.
    /// </summary>
    public void SendResolveTableGame(int iGameID)
    {
        JSON myJSON = new JSON();
        myJSON["game_id"] = iGameID;
        sendCmd(CMD.RESOLVE_TABLE_GAME, myJSON, CmdData.LEVEL.IGNORE_BUT_RETRY, SendResolveTableGameCallback);
    }

    private void SendResolveTableGameCallback(
        string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SendResolveTableGameCallback: arkType=" + sArkType + " arkStatus=" + status + " error=" + www.error);
            return;
        }

        if (cmdData == null)
        {
            Debug.LogError("SendResolveTableGameCallback: cmdData = null");
            return;
        }

        // The whole reply object becomes the jsonData of a fresh OceanKingData. On a failed status
        // or a null reply, the earlier instance in GameData stays as it was.
        try
        {
            GameData.Instance.m_OceanKingData = new OceanKingData();
            GameData.Instance.m_OceanKingData.jsonData = cmdData;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
    }

    #endregion

    #region 第三方登入

    /// <summary>
    /// 取得 third party Id
    /// </summary>
    /// <param name="dataDic"></param>
    /// <param name="id"></param>
    /// <param name="name"></param>
    public void GetUserThirdPartyData(IDictionary dataDic, out string id, string name = null)
    {
        // The id is empty unless third_party_info exists and its type equals the facebook enum
        // member's name. Other providers give an empty id.
        IDictionary thirdPartyDic = (IDictionary)dataDic["third_party_info"];
        id = string.Empty;
        if (thirdPartyDic == null)
            return;

        if (Convert.ToString(thirdPartyDic["type"]) == ThirdPartyType.facebook.ToString())
        {
			id = Convert.ToString(thirdPartyDic["id"]);
			if (name != null)
				name = Convert.ToString(thirdPartyDic["name"]);
        }
    }

    private void BindThirdPartyCallback(
        string sArkType,
        ArkClient.ResultStatus status,
        JSON arkData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        try
        {
            Debug.Log("BindThirdPartyCallback callback: arkType=" + sArkType + " arkStatus=" + status + " arkData=" + arkData.serialized + " sn=" + sSN);

            // A network error disconnects with NetwortFail and code 1. Any other failed status
            // disconnects with ArkFail and the status's integer value as its code.
            if (status != ArkClient.ResultStatus.Ok) // 回傳失敗 
            {
                Debug.LogError("BindThirdPartyCallback callback: arkType=" + sArkType + " arkStatus=" + status + " error=" + (www == null ? "www null" : www.error));
                if (status == ArkClient.ResultStatus.NetworkError)
                {
                    SetDisconnect(ErrorType.NetwortFail, 1, string.Empty, string.Empty, string.Empty);
                }
                else
                {
                    SetDisconnect(ErrorType.ArkFail, (int)status, string.Empty, string.Empty, string.Empty);
                }
                return;
            }
            // A reply without auto_id or without invite_code is rejected with client-protect code
            // 906 before the bind login is attempted.
            if (arkData == null || (arkData != null && (string.IsNullOrEmpty(arkData.ToString("auto_id")) || string.IsNullOrEmpty(arkData.ToString("invite_code")))))
            {
                Debug.LogError("BindThirdPartyCallback callback: arkData error!!");
                SetDisconnect(ErrorType.CleintProtect, 906);
                return;
            }
            Debug.Log("BindThirdPartyCallback callback: arkType=" + sArkType + " arkStatus=" + status + " arkData=" + arkData.serialized + " sn=" + sSN);

            // Only after a valid bind reply does the client send BIND_LOGIN, and then it clears
            // the login-in-progress flag. Any exception in this method disconnects with code 999
            // instead.
            CmdBindLogin();
            m_bThirdPartyLogining = false;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
            SetDisconnect(ErrorType.CleintProtect, 999);
        }
    }

    void CmdBindLogin()
    {
        JSON json = new JSON();
        // The bind-login body starts empty and gets provider data from AddThirdPartyData. The
        // reply is handled by the normal LoginCmdCallback.
        sendCmd(CMD.BIND_LOGIN, AddThirdPartyData(json), CmdData.LEVEL.NORMAL, LoginCmdCallback);
    }

    JSON AddThirdPartyData(JSON json)
    {
        // Only a Facebook login adds fields. For any other m_LastTryLoginType, the JSON is
        // returned empty.
        switch (m_LastTryLoginType)
        {
            case LoginType.FacebookLogin:
                json = AddFBData(json);
                break;
            default:

                break;
        }
        return json;
    }

    JSON AddFBData(JSON json)
    {
        // add FB info
        try
        {
            Debug.LogError("m_ArkClient.LoginResultParam: " + m_ArkClient.LoginResultParam);
            // The Facebook profile is cached on first use from the Ark client's login result. That
            // result must be a FacebookLoginParam, or the cast throws and the catch below returns
            // the JSON with only the fields set so far.
            if (m_thirdPartyJson == null)
            {
                m_thirdPartyJson = ((ArkClient.FacebookLoginParam)(Instance.m_ArkClient.LoginResultParam)).UserInfo;
                Debug.LogError("FB Login m_FBJson: " + m_thirdPartyJson.serialized);
            }
            else
            {
                Debug.LogError("m_FBJson: " + m_thirdPartyJson.serialized);
            }

            JSON idThridParty = new JSON();
            idThridParty["type"] = "facebook";
            // The third-party id is the Facebook SDK's current access token user ID, not a value
            // from the cached profile; only the name comes from the profile.
            idThridParty["id"] = AccessToken.CurrentAccessToken.UserId;
            idThridParty["name"] = m_thirdPartyJson.ToString("name");

            json["third_party_type"] = "facebook";
            json["third_party_info"] = idThridParty;

            string sBirthday = m_thirdPartyJson.ToString("birthday");
            // The birthday is only used when it is exactly 10 characters, read as month/day/year
            // at fixed offsets. For example, "07/04/1990" gives month 7, day 4 and year 1990, and
            // is sent as "19900704".
            if (!string.IsNullOrEmpty(sBirthday) && sBirthday.Length == 10)
            {
                int iBirthMonth = Convert.ToInt32(sBirthday.Substring(0, 2));
                int iBirthDay = Convert.ToInt32(sBirthday.Substring(3, 2));
                int iBirthYear = Convert.ToInt32(sBirthday.Substring(6, 4));

                userData.m_DataBirthday = new DateTime(iBirthYear, iBirthMonth, iBirthDay);
                json["birthdate"] = userData.m_DataBirthday.ToString("yyyyMMdd");
            }

            string sGender = m_thirdPartyJson.ToString("gender");
            int iGender = 0;
            Debug.Log("sGender: " + sGender);
            // The Facebook gender string is mapped to the server's codes: male gives 2, female
            // gives 1, and anything else, including empty, gives 0.
            switch (sGender)
            {
                case "male":
                    iGender = 2;
                    break;
                case "female":
                    iGender = 1;
                    break;
                default: // 如果是其他類型: 舉例: Transgender, Neutral等等; 就先默認登入時: 性別為Noset(0)
                    iGender = 0;
                    Debug.LogError("sGender: " + sGender);
                    break;
            }
            json["gender"] = iGender;
            string strEmail = m_thirdPartyJson.ToString("email");
            // The email is copied from the profile as it is, even when it is empty.
            json["email"] = strEmail;


        }
        catch (Exception ex)
        {
            Debug.LogError("AddFBData error: " + ex.ToString());
        }
        return json;
    }

    void ThirdPartyLoginSuccess()
    {
        m_bIsLoginFail = false;
        userData.m_myRankData = new RankData();
        // The login flag is copied from the social settings. Only the FACEBOOK case also resets
        // the other networks' data, marks the user as Facebook-logged-in and fetches the Facebook
        // friends.
        if (this.m_SocialSettings != null)
        {
            userData.m_LoginFlag = m_SocialSettings.BindingFlag;

            switch (m_SocialSettings.BindingFlag)
            {
                case SocialNetworks.FACEBOOK:


                    SocialFriend.Instance.resetTWITTERValue();
                    SocialFriend.Instance.resetWECHATValue();

                    userData.ResetDALVEREXData();
                    userData.ResetTwitterData();
                    userData.ResetWECHATData();

                    // FB
                    userData.m_bIsFBLogin = true;
                    userData.m_bIsFBUpdate = true;
                    userData.m_LoginFlag = SocialNetworks.FACEBOOK;

                    SocialFriend.Instance.getFriendsFB();
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Without social settings, the user is marked as not logged in with Facebook and every
            // network's stored data is reset.
            userData.setNotFBLogin();
            userData.ResetDALVEREXData();
            userData.ResetTwitterData();
            userData.ResetWECHATData();
        }
    }

    #endregion

    #region 水果摩天輪 (THIS IS ANOTHER FORM !!!!!)

    public void sendEnterTicketGod(string sGemGameName)
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            Debug.LogWarning("[NetworkConnt_TicketGodGame] [sendStartMarioGame]    GameManager.m_bIsNetworkMode = false");
            return;
        }

        Dictionary<string, object> dicParams = new Dictionary<string, object>();
        // The game name is sent as tgame_name, so one command can serve more than one ticket game.
        // EnterTicketGodCallback handles the reply.
        dicParams.Add("cmd", "ENTER_TICKET_GOD");
        dicParams.Add("tgame_name", sGemGameName);
        string strSend = Json.Serialize(dicParams);
        sendCmd(CMD.ENTER_TICKET_GOD, strSend, CmdData.LEVEL.NORMAL, EnterTicketGodCallback);
    }

    void receiveEnterTicketGod(ReceiveDataArgs args)
    {
        // Only this method's own event is checked here. SetGameData raises whichever event matches
        // the reply's game_state, so a missing handler for that event makes it throw, and the
        // catch below shows code 999.
        if (ReceiveEnterTicketGodEvent == null)
        {
            Debug.LogError("[EnterTicketGod] Event is not registered");
            return;
        }
        try
        {
            // Code 0 means success, and the data is passed on to SetGameData. Any other code is
            // shown to the player through TicketGameManager.
            if (args.m_iCode == 0)
            {
                IDictionary dicData = args.m_Data;
                SetGameData(dicData);
            }
            else
            {
                Debug.LogError("[NetworkConnt_TicketGodOfWild] [receiveEnterTicketGod] enter Ticket_GodOfWild game failed");
                TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            TicketGameManager.Instance.ShowMsgByErrorCode(999);          // Code_999(protocol遵從問題)
        }
    }

    public void sendStartTicketGod(string betType, int betValue, string sGemGameName)
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            Debug.LogWarning("[NetworkConnt_TicketGodGame] [sendStartMarioGame]    GameManager.m_bIsNetworkMode = false");
            return;
        }

        Dictionary<string, object> dicParams = new Dictionary<string, object>();
        dicParams.Add("cmd", "START_TICKET_GOD");
        // The bet type and value are nested under bet_data, next to the game name.
        Dictionary<string, object> dicParam1 = new Dictionary<string, object>();
        dicParam1.Add("bet_type", betType);
        dicParam1.Add("bet_value", betValue);

        dicParams.Add("bet_data", dicParam1);
        dicParams.Add("tgame_name", sGemGameName);
        string strSend = Json.Serialize(dicParams);
        sendCmd(CMD.START_TICKET_GOD, strSend, CmdData.LEVEL.NORMAL, StartTicketGodCallback);
    }

    void receiveStartTicketGod(ReceiveDataArgs args)
    {
        if (ReceiveStartTicketGodEvent == null)
        {
            Debug.LogError("[StartTicketGod] Event is not registered");
            return;
        }
        try
        {
            if (args.m_iCode == 0)
            {
                IDictionary dicData = args.m_Data;
                SetGameData(dicData);
            }
            else
            {
                Debug.LogError("[NetworkConnt_TicketGodOfWild] [receiveStartTicketGod] enter Ticket_GodOfWild game failed");
                TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            TicketGameManager.Instance.ShowMsgByErrorCode(999);          // Code_999(protocol遵從問題)
        }
    }          // 開始點擊箱子遊戲

    public void sendNextLevelTicketGod(int hitIndex, string sGemGameName)
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            Debug.LogWarning("[NetworkConnt_TicketGodGame] [sendStartMarioGame]    GameManager.m_bIsNetworkMode = false");
            return;
        }

        Dictionary<string, object> dicParams = new Dictionary<string, object>();
        dicParams.Add("cmd", "NEXTLEVEL_TICKET_GOD");
        // The index of the box the player picked is sent as "pick". The reply is later handled by
        // SetGameData, usually with an item_open or result state.
        dicParams.Add("pick", hitIndex);
        dicParams.Add("tgame_name", sGemGameName);
        string strSend = Json.Serialize(dicParams);
        sendCmd(CMD.NEXTLEVEL_TICKET_GOD, strSend, CmdData.LEVEL.NORMAL, NextLevelTicketGodCallback);
    }

    void receiveNextLevelTicketGod(ReceiveDataArgs args)
    {
        if (ReceiveNextLevelTicketGodEvent == null)
        {
            Debug.LogError("[NextLevelTicketGod] Event is not registered");
            return;
        }
        try
        {
            if (args.m_iCode == 0)
            {
                IDictionary dicData = args.m_Data;
                SetGameData(dicData);
            }
            else
            {
                Debug.LogError("[NetworkConnt_TicketGodOfWild] [receiveNextLevelTicketGod] enter Ticket_GodOfWild game failed");
                TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            TicketGameManager.Instance.ShowMsgByErrorCode(999);          // Code_999(protocol遵從問題)
        }
    }     // 玩小遊戲(決定每一個箱子遊戲的打開表面 || 死亡 || …  and 決定那一個要被打開來換成神物品 or 贏錢的可能)

    /// <summary>
    /// Reads game_state and raises an event with only the fields that state needs. Enter-side
    /// states (set_init, recover, double_up) use ReceiveEnterTicketGodEvent, and play states
    /// (item_open, result) use ReceiveNextLevelTicketGodEvent. start_game and any unknown state
    /// raise nothing.
    /// </summary>
    void SetGameData(IDictionary dicData)           // 決定遊戲狀態
    {
        GodGameArgs currentGameArgs = new GodGameArgs();

        // game_state = set_init 時：
        currentGameArgs.ProtocolID = Convert.ToString(dicData["game_state"]);

        switch (currentGameArgs.ProtocolID)
        {
            // 第一次收到 Sever 此協議值時 “套用機率表”
            case "set_init":
                currentGameArgs.OddsInfo = dicData["odds_info"];     // get 新版賠率表
                ReceiveEnterTicketGodEvent(this, currentGameArgs); // UI 更新
                break;

            // 第二次收到且結算狀態 “繼續遊戲的判斷”
            case "recover":
                // Apart from the result state, which converts TotalWin to int, every field is
                // passed on as the raw object from the reply, so listeners must convert them.
                currentGameArgs.TotalWin = dicData["total_win"];              // get 目前贏分
                currentGameArgs.BoxItems = dicData["box_open_item"];          // get 箱子物品記錄的 LIST (打開的箱子)
                currentGameArgs.GodCnt = dicData["god_cnt"];                  // get 倔強地球的臉的數量
                currentGameArgs.OddsInfo = dicData["odds_info"];              // get 新版賠率表
                currentGameArgs.game_state = dicData["game_state"];           // get 遊戲狀態
                ReceiveEnterTicketGodEvent(this, currentGameArgs);
                break;

            // 第二次收到且為雙倍遊戲狀態 “更新贏分”
            case "double_up":
                currentGameArgs.game_state = dicData["game_state"];           // get 遊戲狀態
                ReceiveEnterTicketGodEvent(this, currentGameArgs);
                break;

            // 第一次收到 Sever 此協議值時 “看一下狀態”
            case "start_game":
                break;

            // 遊戲正要開始…箱子是否為死亡箱的判斷 or 神角色的判斷
            case "item_open":
                currentGameArgs.OpenItem = dicData["open_item"];              // get 目前打開的箱子是什麼 (int)
                ReceiveNextLevelTicketGodEvent(this, currentGameArgs);
                break;

            // 遊戲結束…
            case "result":
                // Convert.ToInt32 rounds a fractional total_win and throws if it does not fit in
                // an int. The catch in the calling receive method then shows code 999.
                currentGameArgs.TotalWin = Convert.ToInt32(dicData["total_win"]);              // get 目前贏分
                currentGameArgs.BoxItems = dicData["box_open_item"];                           // get 箱子物品記錄的 LIST (打開的箱子)
                currentGameArgs.GodCnt = dicData["god_cnt"];                                   // get 倔強地球的臉的數量
                ReceiveNextLevelTicketGodEvent(this, currentGameArgs);
                break;
        }
        currentGameArgs = null;
    }

    #endregion

    #region About Blind Box & Mini Game

    public void sendGetHistoryInfo()
    {
        // sendCommonCmd sends the command by name only, without extra parameters.
        sendCommonCmd("TICKET_SCRATCH_WINNERS");
    }

    void receiveHistoryInfo(ReceiveDataArgs args)
    {
        // The event is raised on both success and error codes, with Islegal telling them apart. An
        // exception is only logged, and then no event is raised at all.
        try
        {
            HistoryInfoArgs historyArgs = new HistoryInfoArgs();
            if (args.m_iCode == 0)
            {
                historyArgs.Islegal = true;
                IDictionary dicData = args.m_Data;
                IList historyList = dicData["winners"] as IList;
                // For each winner, fb_id and the coin award are read from the entry. FreeSpin and
                // Ticket are always added as 0, so every entry has all three award keys.
                for (int i = 0; i < historyList.Count; i++)
                {
                    IDictionary historyDic = historyList[i] as IDictionary;
                    HistroyData historyData = new HistroyData();
                    historyData.FBID = historyDic["fb_id"] as string;
                    historyData.Award.Add(AwardTypes.Coin, Convert.ToInt32(historyDic["balance"]));
                    historyData.Award.Add(AwardTypes.FreeSpin, 0);// Json has no defined 
                    historyData.Award.Add(AwardTypes.Ticket, 0);
                    historyArgs.Winners.Add(historyData);
                }
            }
            else
            {
                historyArgs.Islegal = false;
                TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
            }

            if (ReceiveGetHistoryInfoEvent != null)
            {
                ReceiveGetHistoryInfoEvent(this, historyArgs);
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    public void sendGetScratchGameInfo()
    {
        sendCommonCmd("TICKET_SCRATCH_INFO");
    }

    void receiveScratchGameInfo(ReceiveDataArgs args)
    {
        try
        {
            ScratchGameInfoArgs infoArgs = new ScratchGameInfoArgs();
            if (args.m_iCode == 0)
            {
                infoArgs.Islegal = true;
                IDictionary dicData = args.m_Data;
                infoArgs.Bet = Convert.ToInt32(dicData["bet"]);
                infoArgs.Bonus = Convert.ToInt32(dicData["bonus"]);
                // BestBalance is read from the reply key "maga_win_balance", spelled exactly as
                // the server sends it.
                infoArgs.BestBalance = Convert.ToDouble(dicData["maga_win_balance"]);
            }
            else
            {
                infoArgs.Islegal = false;
                TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
            }

            if (ReceiveScratchGameInfoEvent != null)
            {
                ReceiveScratchGameInfoEvent(this, infoArgs);
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    public void sendGetScratchUserInfo()
    {
        sendCommonCmd("TICKET_SCRATCH_USER");
    }

    void receiveScratchUserInfo(ReceiveDataArgs args)
    {
        try
        {
            ScratchUserInfoArgs userInfoArgs = new ScratchUserInfoArgs();
            if (args.m_iCode == 0)
            {
                userInfoArgs.Islegal = true;
                IDictionary dicData = args.m_Data;
                userInfoArgs.UserInfo.Level = Convert.ToInt32(dicData["level"]);
                userInfoArgs.UserInfo.Exp = Convert.ToDouble(dicData["exp"]);
                userInfoArgs.UserInfo.Balance = Convert.ToDouble(dicData["balance"]);
                userInfoArgs.UserInfo.Ticket = Convert.ToInt32(dicData["ticket"]);
                // CollectBonus is read with "as string", so a non-string value becomes null
                // instead of throwing.
                userInfoArgs.CollectBonus = dicData["collect_bonus"] as string;
                // The collected bonus amounts are only filled when the server includes
                // collect_bonus_success. Otherwise they keep their defaults.
                if (dicData.Contains("collect_bonus_success"))
                {
                    IDictionary successDic = dicData["collect_bonus_success"] as IDictionary;
                    userInfoArgs.BonusBalance = Convert.ToInt32(successDic["balance"]);
                    userInfoArgs.BonusTicket = Convert.ToInt32(successDic["ticket"]);
                }
                if (dicData.Contains("winners_update"))
                {
                    userInfoArgs.UpdateHistoryInfo = true;
                }
                // When card_list is present, the player may buy a new card and only the card
                // serials are read. Otherwise the current card is restored from card_serial, its
                // totals and its grid.
                if (dicData.Contains("card_list"))
                {//可以購買新的卡片
                    userInfoArgs.IsNewGame = true;
                    IList newCardGrids = dicData["card_list"] as IList;
                    for (int i = 0; i < newCardGrids.Count; i++)
                    {
                        string card = newCardGrids[i] as string;
                        userInfoArgs.CardList.Add(card);
                    }
                }
                else
                {//無法購買，玩這張卡
                    userInfoArgs.IsNewGame = false;
                    userInfoArgs.CardSerialNumber = dicData["card_serial"] as string;
                    userInfoArgs.CardBalance = Convert.ToInt32(dicData["card_balance"]);
                    userInfoArgs.CardTicket = Convert.ToInt32(dicData["card_ticket"]);
                    userInfoArgs.TotalBet = Convert.ToInt32(dicData["bet"]);

                    IList newCardGrids = dicData["grid"] as IList;
                    for (int i = 0; i < newCardGrids.Count; i++)
                    {
                        IDictionary newCardDic = newCardGrids[i] as IDictionary;
                        ScratchGrid grid = new ScratchGrid();
                        // A "set" value of 0 means a closed cell, and its prize fields are not
                        // read. Any other value opens the cell and reads its bonus letter, balance
                        // and ticket.
                        int IsOpen = Convert.ToInt32(newCardDic["set"]);
                        if (IsOpen == 0)
                        {
                            grid.IsOpened = false;
                        }
                        else
                        {
                            grid.IsOpened = true;
                            grid.BonusLetter = newCardDic["bonus"] as string;
                            grid.Balance = Convert.ToInt32(newCardDic["balance"]);
                            grid.Ticket = Convert.ToInt32(newCardDic["ticket"]);
                        }
                        userInfoArgs.Grids.Add(grid);
                    }
                    // IsDoubleUp is set only when game_state is exactly "double_up". Any other
                    // state is logged but leaves the flag false.
                    if (dicData.Contains("game_state"))
                    {
                        if (Convert.ToString(dicData["game_state"]) == "double_up")
                        {
                            userInfoArgs.IsDoubleUp = true;
                        }
                        Debug.LogError("game_state :: " + Convert.ToString(dicData["game_state"]));
                    }
                }
            }
            else
            {
                userInfoArgs.Islegal = false;
                TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
            }

            if (ReceiveScratchUserInfoEvent != null)
            {
                ReceiveScratchUserInfoEvent(this, userInfoArgs);
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    public void sendScratchSelectCard(string cardSerialNum)
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            Debug.LogWarning(string.Format("[{0}] [{1}] GameManager.m_bIsNetworkMode = false",
                "NetworkConnt_TicketHotChilies", "sendScratchSelectCard"));
            return;
        }
        // Only the card serial goes in the body. The log line is written after the request is
        // queued, not after the reply.
        JSON postJson = new JSON();
        postJson["serial"] = cardSerialNum;
        sendCmd(CMD.TICKET_SCRATCH_SELECT_CARD, postJson, CmdData.LEVEL.NORMAL, TicketScratchSelectCardCallback);

        Debug.Log(string.Format("[{0}] [{1}] {2} {3}",
            "NetworkConnt_TicketHotChilies", "sendScratchSelectCard",
            CMD.TICKET_SCRATCH_SELECT_CARD,
            cardSerialNum));
    }

    #endregion
}
