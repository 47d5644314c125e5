#define DEBUG

using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Ark;


public partial class NetworkConnt
{
	#region public

    #region Get Friends
    public void sendGetFriends(int iStart, int iEnd, int sortType=0)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = CMD.GET_FRIENDS.ToString();

        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"skip\":" + iStart + ", \"limit\":" + iEnd + ", \"sort_by\":" + sortType + "}";

		m_bIsGetingFriends = true;


		sendCmd(CMD.GET_FRIENDS, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(GetFriendCallback));

		SocialFriend.Instance.setSendGetFriend(true);

    }

    #endregion

    #region Friend Operation
    public void sendAddFriend(string sFriendID)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

		JSON sendData = new JSON ();
		sendData ["friend_id"] = sFriendID;

		sendCmd (CMD.ADD_FRIEND, sendData , CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback (AddFriendCallback), 0f);

    }

    public void sendAddFriendByFBID(string sFriendFBID)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = "ADD_FRIEND";
        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"fb_id\": \"" + sFriendFBID + "\"}";

        sendCmd(CMD.ADD_FRIEND, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(AddFriendCallback));

    }

    public void sendAcceptFriend(string sFriendID, bool bIsAccept)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;


        string sCmd = "ACCEPT_FRIEND";
        string sIsAccept = string.Empty;

        if (bIsAccept)
            sIsAccept = "true";
        else
            sIsAccept = "false";

        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"friend_id\": \"" + sFriendID + "\", \"is_accepted\": " + sIsAccept + "}";

        sendCmd(CMD.ACCEPT_FRIEND, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(AcceptFriendCallback));

    }

    public void sendConfirmFriend(string sFriendID)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = "CONFIRM_FRIEND";

        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"friend_id\": \"" + sFriendID + "\"}";

        sendCmd(CMD.CONFIRM_FRIEND, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(AcceptFriendCallback));

    }

    public void sendDelFriend(string sFriendID)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = "DEL_FRIEND";

        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"friend_id\": \"" + sFriendID + "\"}";

        sendCmd(CMD.DEL_FRIEND, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(DeleteFriendCallback));

    }

    #endregion

    #region Update User Info
    public void sendUpdateUserInfo(string sName)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = "UPDATE_USER_INFO";

        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"name\": { \"nickname\": \"" + sName + "\" } }";

		sendCmd(CMD.UPDATE_USER_INFO, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(UpdateUserInfoCallback));


    }

    public void sendUpdateUserInfo(string sFirstName, string sLastName, string sNickName, int iGender, System.DateTime Birthday)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = "UPDATE_USER_INFO";

        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"name\": { \"firstname\": \"" + sFirstName + "\", \"lastname\": \"" + sLastName + "\", \"nickname\": \"" 
            + sNickName +  "\" }, \"sex\": " + iGender + ", \"birth\": \"" + String.Format("{0:yyyyMMdd}", Birthday) + "\" }";

        sendCmd(CMD.UPDATE_USER_INFO, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(UpdateUserInfoCallback));
        m_bIsUpdatingUserInfo = true;
    }

    #endregion

    #region Gift
    public void sendGetGiftInfo()
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = "GET_GIFT_INFO";

        string sSendData = "{\"cmd\":\"" + sCmd + "\"}";

        m_bIsGetingGifts = true;
		sendCmd(CMD.GET_GIFT_INFO, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(GetGiftInfoCallback));
    }

    public void sendGetGiftInfo(int iStart, int iEnd)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = "GET_GIFT_INFO";

        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"skip\":" + iStart + ", \"limit\":" + iEnd + "}";

        m_bIsGetingGifts = true;
		sendCmd(CMD.GET_GIFT_INFO, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(GetGiftInfoCallback));
    }


    public void sendCollectGift(List<string> sGiftUIDList)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = "COLLECT_GIFT";
        string sGiftUIDs = arrayToString(sGiftUIDList);
        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"gift_uid\": " + sGiftUIDs + "}";

		sendCmd(CMD.COLLECT_GIFT, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(CollectGiftCallback));

    }

    public void sendSendGift(List<string> sFriendIDList)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = "SEND_GIFT";
        string sFriendIDs = arrayToString(sFriendIDList);
        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"friend_id\": " + sFriendIDs + "}";

		sendCmd(CMD.SEND_GIFT, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(SendGiftCallback));

    }

    #endregion

    #region Coupon
    public void sendCollectCoupon(string sCouponID)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        m_bIsCollectCouponReceived = false;

        string sCmd = "COLLECT_COUPON";

        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"coupon_id\": \"" + sCouponID + "\"}";

		sendCmd(CMD.COLLECT_COUPON, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(CollectCouponCallback));
    }

    public void receiveCollectCoupon(ReceiveCodeArgs codeArgs, IDictionary dataDic)
    {

        var collectArgs = new ReceiveCollectCouponArgs();

        collectArgs.m_uiCID = codeArgs.m_uiCID;
        collectArgs.m_iCode = codeArgs.m_iCode;

        Debug.Log("collectArgs.m_uiCID: " + collectArgs.m_uiCID);
        Debug.Log("collectArgs.m_iCode: " + collectArgs.m_iCode);

        if (collectArgs.m_iCode == 0)
        {
            collectArgs.m_CollectSuccess = true;
            collectArgs.m_CollectDic = dataDic;

            Debug.Log("cmd:COLLECT_COUPON success ");
		
        }
        else
        {
            collectArgs.m_CollectSuccess = false;
            collectArgs.m_CollectDic = dataDic;
            Debug.Log("cmd:collect no money" + codeArgs.m_sDescribe);
        }

        if (ReceiveCollectCouponEvent != null)
        {
            ReceiveCollectCouponEvent(this, collectArgs);
        }

        m_bIsCollectCouponReceived = true;
    }
    #endregion

    #region rank


    public void sendGetGlobalRank(RankTimeRange rankRange, RankSortType rankGoal)
    {

        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = "GET_GLOBAL_RANK";


        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"range\":" + (int)rankRange + ", \"sort_by\":" + (int)rankGoal +"}";

		sendCmd(CMD.GET_GLOBAL_RANK, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(GetGlobalRankCallback));

    }

    public void sendGetGlobalRank(RankTimeRange rankRange, RankSortType rankGoal, int iStart, int iEnd)
    {

        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = "GET_GLOBAL_RANK";


        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"range\":" + (int)rankRange + ", \"sort_by\":" + (int)rankGoal + ", \"skip\":" + iStart + ", \"limit\":" + iEnd + "}";

		sendCmd(CMD.GET_GLOBAL_RANK, sSendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(GetGlobalRankCallback));

    }

    public void sendGetSlotsRank(int iMachineNO, int iStart, int iEnd)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string sCmd = "GET_SLOT_RANK";

        string sSendData = "{\"cmd\":\"" + sCmd + "\", \"game_id\":" + iMachineNO + ", \"skip\":" + iStart + ", \"limit\":" + iEnd + "}";

		sendCmd(CMD.GET_SLOT_RANK, sSendData, CmdData.LEVEL.NORMAL);

    }

    #endregion

    #region Query Friend
    public void sendQueryFriends( List<string> sFBFriendList)
    {
		if(!GameManager.m_bIsNetworkMode)
			return;

		string sCmd = "ADD_MULTI_FRIEND";
        JSON sendData = new JSON();
        sendData["type"] = 1;
        sendData["id_code_list"] = sFBFriendList;
        sendCmd(CMD.ADD_MULTI_FRIEND, sendData, CmdData.LEVEL.IGNORE_BUT_RETRY, new ArkClient.ArkCallback(AddMultiFriendCallback) , 0f);

		m_bIsQueryFriendReceived = false;
    }

	#endregion
    #region Status Change

    public void sendBeginSession()
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string wifiMac = DeviceInformation.WifiMacAddress_Colon();

        string localeCountry = DeviceInformation.LocaleCountry();
        string localeLanguage = DeviceInformation.LocaleLanguage();
        string deviceType = DeviceInformation.DeviceType();
        string systemVersion = DeviceInformation.SystemVersion();
        string gameVersion = con_sGameVersionForNet;
        string gameRealVersion = DeviceInformation.GameRealVersion();
        string deviceToken = EtceteraAgent.GetDeviceToken();


        string sCmd = "BEGIN_SESSION";

        string sSendData = "{\"cmd\":\"" + sCmd
         + "\", \"country\":\"" + localeCountry
         + "\", \"lang\":\"" + localeLanguage
         + "\", \"device\":\"" + deviceType
         + "\", \"os_ver\":\"" + systemVersion
         + "\", \"app_ver\":\"" + gameVersion
         + "\", \"pub_ver\":\"" + gameRealVersion
         + "\", \"dev_token\":\"" + deviceToken
         + "\"}";

		sendCmd(CMD.BEGIN_SESSION, sSendData, CmdData.LEVEL.IGNORE_BUT_RETRY, new ArkClient.ArkCallback(BeginSessionCallback));


    }

    public void sendEndSession(double fGameDuration)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;


		Debug.Log("fGameDuration: " + fGameDuration);

		loginData.SaveLocalFloatFlag (loginData.RecordString [5], 0f);

		string sCmd = "END_SESSION";

		string sSendData = "{\"cmd\":\"" + sCmd + "\"" 
         + ", \"sid\":\"" + m_sSessionID + "\"" 
         + ", \"ssn\":" + m_iSessionSN + "" 
         + ", \"du\":" + fGameDuration + "" 
         + "}";

		sendCmd(CMD.END_SESSION, sSendData, CmdData.LEVEL.IGNORE_BUT_RETRY, new ArkClient.ArkCallback(EndSessionCallback));

    }

	#endregion

	#region Share Luck
	public void sendShareLuck(string couponID)
	{
		string cmd = "SHARE_LUCK";

		string sendData = "{\"cmd\":\"" + cmd + "\"" + ", \"coupon_id\":\"" + couponID + "\"}";

		sendCmd(CMD.SHARE_LUCK, sendData, CmdData.LEVEL.IGNORE_BUT_RETRY, new ArkClient.ArkCallback(ShareLuckCallback));
	}

	#endregion

	#region Coupon

	public void sendGetCoupons()
	{
		m_bIsGetCouponsRecevied = false;

		string cmd = "GET_COUPONS";
		
		string sendData = "{\"cmd\":\"" + cmd + "\"}";

		sendCmd(CMD.GET_COUPONS, sendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(GetCouponCallback));
	}

	private void recevieGetCoupons(IList dataList)
	{
		ReceiveGetCouponsArgs getCouponsArgs = new ReceiveGetCouponsArgs();
		getCouponsArgs.m_CouponsList = dataList;

		
		if (ReceiveGetCouponsEvent != null)
		{
			ReceiveGetCouponsEvent(this, getCouponsArgs);
		}

		m_bIsGetCouponsRecevied = true;
	}

	#endregion

	#region Cash Item
	public void sendCashItem(Store vStoreType, string sReceiptID, int iItemID, string key, int iDevMode = 0, string sSpecialOfferItemID = null)
	{
		m_bIsGetCouponsRecevied = false;
        
		string cmd = "CASH_ITEM";
		string sendData = null;
        bool bIsRegularItem = string.IsNullOrEmpty(sSpecialOfferItemID);

        int iStore = -1;
        if (vStoreType == Store.Default)
        {
            iStore = m_iStoreType;
        }
        else
        {
            iStore = (int)vStoreType;
        }

        if (iDevMode != 7)
        {
            if (bIsRegularItem)
                sendData = "{\"cmd\":\"" + cmd + "\", \"store\":" + iStore + ", \"receipt_id\":\"" + sReceiptID + "\", \"item_tid\":" + iItemID + ", \"amount\":" + 1 + ", \"key\":\"" + key + "\"}";
            else
                sendData = "{\"cmd\":\"" + cmd + "\", \"store\":" + iStore + ", \"receipt_id\":\"" + sReceiptID + "\", \"item_tid\":" + iItemID + ", \"amount\":" + 1 + ", \"key\":\"" + key + "\", \"promo_item_id\":\"" + sSpecialOfferItemID + "\"}";
        }
        else
        {
            if (bIsRegularItem)
                sendData = "{\"cmd\":\"" + cmd + "\", \"store\":" + iStore + ", \"receipt_id\":\"" + sReceiptID + "\", \"item_tid\":" + iItemID + ", \"amount\":" + 1 + ", \"key\":\"" + key + "\", \"dev_mode\":" + iDevMode + "}";
            else
                sendData = "{\"cmd\":\"" + cmd + "\", \"store\":" + iStore + ", \"receipt_id\":\"" + sReceiptID + "\", \"item_tid\":" + iItemID + ", \"amount\":" + 1 + ", \"key\":\"" + key + "\", \"promo_item_id\":\"" + sSpecialOfferItemID + "\", \"dev_mode\":" + iDevMode + "}";
        }

        m_bIsBuySpecialOffer = !bIsRegularItem;
		sendCmd(CMD.CASH_ITEM, sendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(CashItemCallback));
	}

	private void recevieCashItem(ReceiveCodeArgs codeArgs, IDictionary dataDic)
	{
        if(dataDic == null) return;
		ReceiveCashItemArgs cashItemArgs = new ReceiveCashItemArgs();
		
		cashItemArgs.m_iCode = codeArgs.m_iCode;
		cashItemArgs.m_sDescribe = codeArgs.m_sDescribe;
		
		cashItemArgs.dGetMoeny = dataDic.Contains("extra_balance") ? System.Convert.ToDouble(dataDic["extra_balance"]) : 0;
		cashItemArgs.m_iGetGem = dataDic.Contains("extra_ticket") ? Convert.ToInt32(dataDic["extra_ticket"]) : 0;
		cashItemArgs.m_sKey = dataDic["key"] != null ? Convert.ToString(dataDic["key"]) : null;

		#if !UNITY_WEBPLAYER
		if(cashItemArgs.m_iCode == 0)
		{
			userData.m_dMoneyNum = dataDic["balance"] != null ? System.Convert.ToDouble(dataDic["balance"]) : 0;
			userData.m_iTicketBalance = dataDic["ticket_balance"] != null ? Convert.ToInt32(dataDic["ticket_balance"]) : 0;
			if(dataDic.Contains("vip"))
			{
				IDictionary vipDic = (IDictionary)dataDic["vip"];
				userData.m_iVIPType = Convert.ToInt32(vipDic["vip_type"]);
				userData.m_iVIPPointNum = Convert.ToInt32(vipDic["vip_point"]);
			}
			else
			{
				Debug.LogError("recevieCashItem No VIP");
			}

		}
		#endif

        if (m_bIsBuySpecialOffer)
        {
            if (ReceiveSpecialCashItemEvent != null)
            {
                ReceiveSpecialCashItemEvent(this, cashItemArgs);
            }
        }
        else
        {
            if (ReceiveCashItemEvent != null)
            {
                ReceiveCashItemEvent(this, cashItemArgs);
            }
        }

        if (ReceiveAllCashItemEvent != null)
        {
            ReceiveAllCashItemEvent(this, cashItemArgs);
        }

		if (ReceiveVIPUpInfoEvent != null)
		{
			var dataArgs = new ReceiveDataArgs();
			dataArgs.m_Data = dataDic;
			ReceiveVIPUpInfoEvent (this,dataArgs);
		}
	}
	#endregion

	#region Get Item Info
	public void sendGetItemInfo([Optional,DefaultParameterValue(Store.Default)] Store vStoreType)
	{
        int iStore = -1;

        if (vStoreType == Store.Default)
        {
            iStore = m_iStoreType;
        }
        else
        {
            iStore = (int)vStoreType;
        }

        string cmd = "GET_ITEM_INFO";
		
		string sendData = "{\"cmd\":\"" + cmd + "\", \"store\":" + iStore + "}";

		m_bIsGetItemInfoReceived = false;
		sendCmd(CMD.GET_ITEM_INFO, sendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(GetItemInfoCallback));
	}
	#endregion
	
	#region Social Hint Count
	public void sendGetSocialHintCount()
	{
		m_bIsGetSocialHint = false;
		
		string cmd = "GET_TIP";

		string sendData = "{\"cmd\":\"" + cmd + "\"}";

		
		sendCmd(CMD.GET_TIP, sendData, CmdData.LEVEL.IGNORE_BUT_RETRY, new ArkClient.ArkCallback(GetTipCallback));
	}
	
	private void recevieGetSocialHintCount(IDictionary dataDic)
	{
		
		if (dataDic != null)
		{
			if (dataDic["count_gift_to_be_collect"] != null)
			{
				LobbyHost.iSocialGifts = Convert.ToInt32(dataDic["count_gift_to_be_collect"]);
			}

			if (dataDic["count_friend_to_be_confirm"] != null)
			{
				LobbyHost.iSocialConfirms = Convert.ToInt32(dataDic["count_friend_to_be_confirm"]);
			}

			if (dataDic["count_friend_to_be_accept"] != null)
			{
				LobbyHost.iSocialAccepts = Convert.ToInt32(dataDic["count_friend_to_be_accept"]);
			}

			if (dataDic["count_coupon_to_be_collect"] != null)
            {
                LobbyHost.iSocialCoupon = Convert.ToInt32(dataDic["count_coupon_to_be_collect"]);
            }
			LobbyHost.bNeedReloadSocialData = true;
		}
		m_bIsGetSocialHint = true;
	}

	private void recevieGetItemInfo(IDictionary dataDic)
	{
        if (dataDic == null)
            return;
		ReceiveGetCommodityInfoArgs getCommodityInfoArgs = new ReceiveGetCommodityInfoArgs();
		Debug.Log("recevieGetItemInfo");
        if ((dataDic["item_list"] != null) && (dataDic["item_list"] is IList))
		{
			Debug.Log("recevieGetItemInfo2");
                getCommodityInfoArgs.m_CommodityList = (IList) dataDic["item_list"];
        }

        if ((dataDic["sms_item_info"] != null) && (dataDic["sms_item_info"] is IDictionary))
        {
            getCommodityInfoArgs.m_SMSCommodityInfo = (IDictionary)dataDic["sms_item_info"];
        }
		
		if (ReceiveGetItemInfoEvent != null)
		{
			ReceiveGetItemInfoEvent(this, getCommodityInfoArgs);
		}

		m_bIsGetItemInfoReceived = true;
	}
	#endregion
	
	#region Get Promo Info
    public void sendGetPromoInfo()
    {
        m_bIsPromoInfoReceived = false;

        string cmd = "GET_PROMO_INFO";
        string sendData = null;

        JSON sendObj = new JSON();

        List<Dictionary<string, string>> pushSettingList = GetPushData();
        if (pushSettingList != null && pushSettingList.Count > 0)
        {
            sendObj["push_info"] = pushSettingList;
        }

        sendObj["is_fb_like"] = SocialFriend.Instance.getIsLikeFBFansWeb();
		sendObj["get_decoration"] = "true";
        sendObj["lang"] = DeviceInformation.Languages(true);
        sendObj["device"] = DeviceInformation.GetDevicePlatform();

        sendCmd(CMD.GET_PROMO_INFO, sendObj, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(GetPromoInfoCallback));
        DeviceInformation.CleanPushData();
    }

    public List<Dictionary<string, string>> GetPushData()
    {
        string[] pushData = DeviceInformation.GetPushData();
        if (pushData == null || pushData.Length == 0) return null;

        try
        {
            List<Dictionary<string, string>> pushSettingList = new List<Dictionary<string, string>>();
            for (int i = 0; i < pushData.Length; i++)
            {
                Dictionary<string, string> pushItem = new Dictionary<string, string>();
                string[] pushItemData = pushData[i].Split(',');
                if (pushItemData.Length > 1)
                {
                    // dict["msg_id"]=<msg id>
                    // dict["reward_id"]=<reward_id>(optional)
                    pushItem["msg_id"] = pushItemData[0];
                    pushItem["reward_id"] = pushItemData[1];
                }
                else if (pushItemData.Length > 0 && !string.IsNullOrEmpty(pushItemData[0]))
                {
                    // dict["msg_id"]=<msg id>
                    pushItem["msg_id"] = pushItemData[0];
                }
                if (pushItem.Count > 0)
                {
                    pushSettingList.Add(pushItem);
                }
            }
            return pushSettingList;
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
        return null;
    }


    private void recevieGetPromoInfo(ReceiveCodeArgs codeArgs, IDictionary dataDic)
	{
        if(dataDic == null) 
            return;
		IList promoMapList = null;

		var iPromo_ID = -1;
		var bonusActDic = new Dictionary<int, object>();
		ReceiveGetPromoInfoArgs getPromoInfoArgs = new ReceiveGetPromoInfoArgs();
		#if !UNITY_WEBPLAYER	

		getPromoInfoArgs.m_iCode = codeArgs.m_iCode;
		getPromoInfoArgs.m_sDescribe = codeArgs.m_sDescribe;

		if(getPromoInfoArgs.m_iCode == 0)
		{
			promoMapList = dataDic["promo_info_list"] != null ? (IList)dataDic["promo_info_list"] : null;
			if(promoMapList!=null)
			{
				foreach (IDictionary promoDic in promoMapList  ) {
                    Debug.Log("IDictionary promoDic in promoMapList " );

					var promoMap_list = promoDic["promo_map"] != null ? (IList)promoDic["promo_map"] : null;
					bonusActDic = makeBonusMap (promoMap_list);
					
					if (bonusActDic != null)
					{
						getPromoInfoArgs.m_PromoActList.Add(bonusActDic);
						
						iPromo_ID = promoDic["promo_id"] != null ? Convert.ToInt32(promoDic["promo_id"]) : -1; 
						getPromoInfoArgs.m_PromoIDList.Add(iPromo_ID);
						
						Debug.Log("iPromo_ID: " + iPromo_ID);
						
						Debug.Log("finish ");
					}

                    if (promoDic.Contains("view_type"))
                    {
                        getPromoInfoArgs.m_PromoViewType.Add(Convert.ToString(promoDic["view_type"]));
                        if (promoDic.Contains("data"))
                        {
                            var promoDataDic = (IDictionary)promoDic["data"];
                            getPromoInfoArgs.m_PromoData.Add(promoDataDic);

                            var IsLevelUp = promoDataDic["vip_level_up"] != null ? Convert.ToBoolean(promoDataDic["vip_level_up"]) : false;
                            if (IsLevelUp)
                            {
                                var dataArgs= new ReceiveDataArgs();
								dataArgs.m_Data = promoDataDic;
                                if (ReceiveVIPUpInfoEvent != null)
                                {
                                    ReceiveVIPUpInfoEvent(this,dataArgs);
                                }
                            }
                        }

                        if (Convert.ToString(promoDic["view_type"]) == PromoViewType.SEND_DECORATION.ToString())
                        {
                            if (promoDic.Contains("data"))
                            {
                                var data = (IDictionary)promoDic["data"];
                                var iGiverID = data["giver_id"] != null ? Convert.ToString(data["giver_id"]) : String.Empty;
                                getPromoInfoArgs.m_DecorateGiverID.Add(iGiverID);

                                var sGiverNickName = data["giver_name"] != null ? Convert.ToString(data["giver_name"]) : String.Empty;
                                getPromoInfoArgs.m_DecorateGiverNickName.Add(sGiverNickName);

                                var sGiverThirdParty = (IDictionary)data["giver_third_party_info"];
                                if (sGiverThirdParty != null)
                                {
                                    var sGiverFBID = Convert.ToString(sGiverThirdParty["id"]);
                                    getPromoInfoArgs.m_DecorateGiverFBID.Add(sGiverFBID);
                                }

                                var sDecoName = data["deco_name"] != null ? Convert.ToString(data["deco_name"]) : String.Empty;
                                getPromoInfoArgs.m_DecorateDecoName.Add(sDecoName);

                                var iDecoPicKey = data["deco_pic"] != null ? Convert.ToInt32(data["deco_pic"]) : 0;
                                getPromoInfoArgs.m_DecorateDecoPic.Add(iDecoPicKey);

                                var sDecoMsg = data["send_message"] != null ? Convert.ToString(data["send_message"]) : String.Empty;
                                getPromoInfoArgs.m_DecorateMessage.Add(sDecoMsg);
                            }

                        }
                    }
				}
			}
		}
		#endif

		if (ReceiveGetPromoInfoEvent != null)
		{
			ReceiveGetPromoInfoEvent(this, getPromoInfoArgs);
		}

		m_bIsPromoInfoReceived = true;
	}

    private void receiveEnterLuckyWheelInfo(IDictionary dataDic, int iCode)
    {
        var dataArgs = new ReceiveDataArgs();
        dataArgs.m_Data    = dataDic;

        if(iCode != 0)
        {
            TicketGameManager.Instance.ShowMsgByErrorCode(iCode);
            return;
        }

        if (ReceiveEnterLuckyWheelEvent != null)
        {
            ReceiveEnterLuckyWheelEvent(this, dataArgs);
        }
 
    }

    private void receiveExitLuckyWheelInfo(IDictionary dataDic)
    {
        var dataArgs = new ReceiveDataArgs();
        dataArgs.m_Data = dataDic;

        if (ReceiveExitLuckyWheelEvent != null)
        {
            ReceiveExitLuckyWheelEvent(this, dataArgs);
        }
    }

    public void receiveSpinLuckyWheelInfo(IDictionary dataDic, int iCode)
    {
        var dataArgs = new ReceiveDataArgs(iCode);
        dataArgs.m_Data = dataDic;

        if(dataArgs.m_iCode != 0)
        {
            TicketGameManager.Instance.ShowMsgByErrorCode(dataArgs.m_iCode);
            return;
        }

        if (ReceiveLuckyWheelSpinEvent != null)
        {
            ReceiveLuckyWheelSpinEvent(this, dataArgs);
        }

    }
	#endregion

    #region GetPromoReward
    public void sendGetPromoReward(string sPromoActID)
    {
        string cmd = "GET_PROMO_REWARD";
        string sendData = null;

        sendData = "{\"cmd\":\"" + cmd + "\"}";

		sendCmd(CMD.GET_PROMO_REWARD, sendData, CmdData.LEVEL.NORMAL);
    }

    private void recevieGetPromoReward(ReceiveCodeArgs codeArgs, IDictionary dataDic)
    {
        if(dataDic == null) 
            return;
    }

    public void sendGetPromoReward(string sPromoActID, Dictionary<int, object> PromoDic)
    {
        string cmd = "JOIN_PROMO";
        string sendData = null;

        sendData = "{\"cmd\":\"" + cmd + "\"}";
    }

	#endregion

	#region SMSTransaction
	public void sendSMSTrans(string sProductCode)
	{
		string cmd = "SMS_TRANS";
		
		string sendData = "{\"cmd\":\"" + cmd + "\", \"sms_item\":\"" + sProductCode + "\"}";
		
		sendCmd(CMD.SMS_TRANS, sendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(SMSTransCallback));
	}
	
	private void recevieSMSTrans(ReceiveCodeArgs codeArgs, IDictionary dataDic)
	{
		ReceiveSMSTransArgs smsTransArgs = new ReceiveSMSTransArgs();
		
		
		smsTransArgs.m_iCode = codeArgs.m_iCode;
		smsTransArgs.m_sDescribe = codeArgs.m_sDescribe;
		
		if (smsTransArgs.m_iCode == 0)
		{
			smsTransArgs.m_sOrderCode = dataDic["order_code"] != null ? Convert.ToString(dataDic["order_code"]) : string.Empty;
		}

		if (ReceiveSMSTransEvent != null)
		{
			ReceiveSMSTransEvent(this, smsTransArgs);
		}
	}
	
	#endregion
	#region SMSCancelTransaction
	public void sendCancelSMSTrans(string sOrderCode)
	{
		string cmd = "CANCEL_SMS_TRANS";
		
		string sendData = "{\"cmd\":\"" + cmd + "\", \"order_code\":\"" + sOrderCode + "\"}";
		

		
		sendCmd(CMD.CANCEL_SMS_TRANS, sendData, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(CancleSMSTransCallback));
	}
	


	#endregion

    #endregion public methods

}
