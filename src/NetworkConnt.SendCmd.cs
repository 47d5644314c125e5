/*
 * Builds JSON requests for game, store and test commands, sends them through one shared pipeline,
 * and turns server replies into event arguments for listeners. Each public send method assembles
 * its payload, by string concatenation or MiniJSON, and passes it to sendCmd with a CMD value, a
 * CmdData.LEVEL and a callback. sendCmd wraps the text in an Ark JSON, checks the ban table and
 * the token, stamps a running cid and the cookie, records the request in m_SendCmdDic, and hands
 * it to AllSendCmd for the ArkClient. The recevie methods copy the code, message and data into
 * args objects and raise the matching event; the tour, link and newbie-pack handlers also set a
 * received flag that their sender clears. Replies are parsed by CmdStrToDicParser, while the
 * banner and login callbacks read the Ark JSON directly and update shared lists, local saves and
 * other managers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using dalverex.ark;
using MiniJSON;

public partial class NetworkConnt
{
    #region 發送命令

    #region 送出 receiveCancelSMSTrans 訊息
    /// <summary>
    /// Builds the reply for the cancel-SMS-transaction command. The order code is read only when
    /// the server code is 0, so for any other code m_sOrderCode keeps whatever value the args type
    /// starts with. A null order_code gives an empty string rather than null.
    /// </summary>
    private void recevieCancelSMSTrans(ReceiveCodeArgs codeArgs, System.Collections.IDictionary dataDic)
    {
        ReceiveSMSTransArgs receiveSMSTransArgs = new ReceiveSMSTransArgs();
        receiveSMSTransArgs.m_iCode = codeArgs.m_iCode;
        receiveSMSTransArgs.m_sDescribe = codeArgs.m_sDescribe;
        if (receiveSMSTransArgs.m_iCode == 0)
        {
            receiveSMSTransArgs.m_sOrderCode =
                (dataDic["order_code"] != null) ? System.Convert.ToString(dataDic["order_code"]) : string.Empty;
        }

        // Listeners run synchronously inside this call; with no subscriber the reply is simply
        // dropped.
        if (ReceiveCancelSMSTransEvent != null)
        {
            ReceiveCancelSMSTransEvent(this, receiveSMSTransArgs);
        }
    }
    #endregion

    #region 送出 sendECHO 訊息
    /// <summary>
    /// Sends an ECHO round trip at level IGNORE. sData is placed between the quotes as given, so
    /// "ping" yields {"cmd":"ECHO", "data":"ping"}.
    /// </summary>
    public void sendECHO(string sData)
    {
        string sCmdName = "ECHO";
        string sCmdData = "{\"cmd\":\"" + sCmdName + "\", \"data\":\"" + sData + "\"}";

        sendCmd(CMD.ECHO, sCmdData, CmdData.LEVEL.IGNORE, new Ark.ArkClient.ArkCallback(EchoCmdCallback));
    }

    private void recevieECHO(ReceiveCodeArgs codeArgs)
    {
        // 沒有要做什麼, 有收到封包就好
    }
    #endregion

    #region 送出 sendExitLuckyWheel 訊息
    public void sendExitLuckyWheel(string sGemGameName)
    {
        // Exit is sent at level IGNORE_BUT_RETRY, while entering and spinning use NORMAL; the game
        // name travels under the key tgame_name.
        Dictionary<string, string> dicCmdData = new Dictionary<string, string>();
        dicCmdData.Add("cmd", "EXIT_LUCKY_WHEEL");
        dicCmdData.Add("tgame_name", sGemGameName);
        string sCmdData = Json.Serialize(dicCmdData);

        sendCmd(CMD.EXIT_LUCKY_WHEEL, sCmdData, CmdData.LEVEL.IGNORE_BUT_RETRY, new Ark.ArkClient.ArkCallback(ExitLuckyWheelCallback));
    }
    #endregion

    #region 送出 sendEnterLuckyWheel 訊息
    public void sendEnterLuckyWheel(string sGemGameName)
    {
        Dictionary<string, string> dicCmdData = new Dictionary<string, string>();
        dicCmdData.Add("cmd", "ENTER_LUCKY_WHEEL");
        dicCmdData.Add("tgame_name", sGemGameName);
        string sCmdData = Json.Serialize(dicCmdData);

        sendCmd(CMD.ENTER_LUCKY_WHEEL, sCmdData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(EnterLuckyWheelCallback));
    }
    #endregion

    #region 送出 sendSpinLuckyWheel 訊息
    public void sendSpinLuckyWheel(int bet, string sGemGameName, int dev_mode = 0)
    {
        // The dictionary holds objects, so bet and dev_mode are written by MiniJSON as unquoted
        // numbers while the name stays a string; dev_mode defaults to 0.
        Dictionary<string, object> dicCmdData = new Dictionary<string, object>();
        dicCmdData.Add("cmd", "SPIN_LUCKY_WHEEL");
        dicCmdData.Add("bet", bet);
        dicCmdData.Add("dev_mode", dev_mode);
        dicCmdData.Add("tgame_name", sGemGameName);
        string sCmdData = Json.Serialize(dicCmdData);

        sendCmd(CMD.SPIN_LUCKY_WHEEL, sCmdData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(SpinLuckyWheelCallback));
    }

    #endregion

    #region TakeTicketGameReward
    public void SendTicketGameReward(string sGemGameName)
    {
        // Nothing is sent outside network mode. The tgame_name value is taken from
        // GameConfig.Instance.TicketGameName.
        if (!GameManager.m_bIsNetworkMode) { return; }

        Debug.LogWarning("SendTicketGameReward In NetworkConnt");

        Dictionary<string, object> dicCmdData = new Dictionary<string, object>();
        dicCmdData.Add("cmd", "TAKE_TICKET_GAME_REWARD");
        dicCmdData.Add("tgame_name", GameConfig.Instance.TicketGameName);
        string sCmdData = Json.Serialize(dicCmdData);
        sendCmd(CMD.TAKE_TICKET_GAME_REWARD, sCmdData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(TakeTicketGameRewardCallback));
    }
    #endregion

    #region 送出 sendGetVIPInfo 訊息
    public void sendGetVIPInfo()
    {
        string sCmdName = "GET_VIP_INFO";
        string sCmdData = "{\"cmd\":\"" + sCmdName + "\"}";

        sendCmd(CMD.GET_VIP_INFO, sCmdData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(GetVipInfoCallback));
    }

    /// <summary>
    /// Forwards the data dictionary as it is, even when it is null, together with the status code
    /// and message, to ReceiveGetVIPInfoEvent; there is no null guard here, unlike the ticket
    /// handlers.
    /// </summary>
    private void recevieGetVIPInfo(ReceiveCodeArgs codeArgs, System.Collections.IDictionary dataDic)
    {
        ReceiveDataArgs receiveDataArg = new ReceiveDataArgs();
        receiveDataArg.m_iCode = codeArgs.m_iCode;
        receiveDataArg.m_sDescribe = codeArgs.m_sDescribe;
        receiveDataArg.m_Data = dataDic;

        if (ReceiveGetVIPInfoEvent != null)
        {
            ReceiveGetVIPInfoEvent(this, receiveDataArg);
        }
    }
    #endregion

    #region 送出 sendGetTicketItemInfo 訊息
    public void sendGetTicketItemInfo(Store vStoreType = Store.Default)
    {
        // Store.Default falls back to m_iStoreType; any other value is sent as its enum integer.
        // For example, a store value of 2 gives {"cmd":"GET_TICKET_INFO", "store":2}.
        int iStoreType = -1;
        if (vStoreType == Store.Default)
        {
            iStoreType = m_iStoreType;
        }
        else
        {
            iStoreType = (int)vStoreType;
        }

        string sCmdName = "GET_TICKET_INFO";
        string sCmdData = "{\"cmd\":\"" + sCmdName + "\", \"store\":" + iStoreType + "}";
        
        sendCmd(CMD.GET_TICKET_INFO, sCmdData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(GetTicketInfoCallback));
    }

    private void recevieGetTicketItemInfo(ReceiveCodeArgs codeArgs, System.Collections.IDictionary dataDic)
    {
        // Returns before building anything when data is null, so a reply without data reaches no
        // listener.
        if (dataDic == null) { return; }

        Debug.Log("recevieGetTicketItemInfo", Debug.PrintLevel.all);
        ReceiveDataArgs receiveDataArg = new ReceiveDataArgs();
        receiveDataArg.m_iCode = codeArgs.m_iCode;
        receiveDataArg.m_sDescribe = codeArgs.m_sDescribe;
        receiveDataArg.m_Data = dataDic;

        if (ReceiveGetTicketItemInfoEvent != null)
        {
            ReceiveGetTicketItemInfoEvent(this, receiveDataArg);
        }
    }
    #endregion

    #region 送出 sendBuyTicket 訊息
    /// <summary>
    /// Builds the BUY_TICKET payload by hand in one of four shapes. amount is fixed at 1, dev_mode
    /// is appended only when iDevMode is 9, and promo_item_id is appended only when
    /// sSpecialOfferItemID is non-empty. The receipt, key and promo id are placed between quotes as
    /// given.
    /// </summary>
    public void sendBuyTicket(Store vStoreType, string sReceiptID, int iItemID, string key, int iDevMode = 0, string sSpecialOfferItemID = null)
    {
        string sCmdName = "BUY_TICKET";
        string sCmdData = null;
        // True when no promo id was passed; the branches this flag selects leave promo_item_id
        // out.
        bool bIsSpecialOffer = string.IsNullOrEmpty(sSpecialOfferItemID);
        int iStoreType = -1;
        if (vStoreType == Store.Default)
        {
            iStoreType = m_iStoreType;
        }
        else
        {
            iStoreType = (int)vStoreType;
        }
        // Any dev mode other than 9, including the default 0, sends no dev_mode field. For
        // example, iDevMode 9 without a promo id ends the payload with "key":"…", "dev_mode":9.
        if (iDevMode != 9)
        {
            if (bIsSpecialOffer)
            {
                sCmdData = "{\"cmd\":\"" + sCmdName + "\", \"store\":" + iStoreType + ", \"receipt_id\":\"" + sReceiptID + "\", \"item_tid\":" + iItemID + ", \"amount\":" + 1 + ", \"key\":\"" + key + "\"}";
            }
            else
            {
                sCmdData = "{\"cmd\":\"" + sCmdName + "\", \"store\":" + iStoreType + ", \"receipt_id\":\"" + sReceiptID + "\", \"item_tid\":" + iItemID + ", \"amount\":" + 1 + ", \"key\":\"" + key + "\", \"promo_item_id\":\"" + sSpecialOfferItemID + "\"}";
            }
        }
        else
        {
            if (bIsSpecialOffer)
            {
                sCmdData = "{\"cmd\":\"" + sCmdName + "\", \"store\":" + iStoreType + ", \"receipt_id\":\"" + sReceiptID + "\", \"item_tid\":" + iItemID + ", \"amount\":" + 1 + ", \"key\":\"" + key + "\", \"dev_mode\":" + iDevMode + "}";
            }
            else
            {
                sCmdData = "{\"cmd\":\"" + sCmdName + "\", \"store\":" + iStoreType + ", \"receipt_id\":\"" + sReceiptID + "\", \"item_tid\":" + iItemID + ", \"amount\":" + 1 + ", \"key\":\"" + key + "\", \"promo_item_id\":\"" + sSpecialOfferItemID + "\", \"dev_mode\":" + iDevMode + "}";
            }
        }
        sendCmd(CMD.BUY_TICKET, sCmdData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(BuyTicketCallback));
    }

    private void recevieBuyTicket(ReceiveCodeArgs codeArgs, System.Collections.IDictionary dataDic)
    {
        // Stops on null data. Otherwise the same args object goes first to the purchase listeners
        // and then to the VIP-upgrade listeners, so VIP handlers run after every purchase handler
        // has seen the result.
        if (dataDic == null) { return; }

        Debug.Log("recevieGetTicketItemInfo", Debug.PrintLevel.all);
        ReceiveDataArgs receiveDataArg = new ReceiveDataArgs();
        receiveDataArg.m_iCode = codeArgs.m_iCode;
        receiveDataArg.m_sDescribe = codeArgs.m_sDescribe;
        receiveDataArg.m_Data = dataDic;

        if (ReceiveBuyTicketItemEvent != null)
        {
            ReceiveBuyTicketItemEvent(this, receiveDataArg);
        }

        if (ReceiveVIPUpInfoEvent != null)
        {
            ReceiveVIPUpInfoEvent(this, receiveDataArg);
        }
    }
    #endregion

    #region sendEnterTripleSevenSlotGame
    public void sendEnterTripleSevenSlotGame()
    {
        // Skipped outside network mode, like the other requests in this file that check
        // GameManager.m_bIsNetworkMode.
        if (!GameManager.m_bIsNetworkMode) { return; }

        string sCmdName = "ENTER_TRIPLE_SEVEN_SLOT";
        string sCmdData = "{\"cmd\":\"" + sCmdName + "\"}";

        sendCmd(CMD.ENTER_TRIPLE_SEVEN_SLOT, sCmdData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(EnterTripleSevenSlotCallback));
    }
    #endregion

    #region sendSpinTripleSevenSlot
    public void sendSpinTripleSevenSlot(int iBet, int iDevMode)
    {
        if (!GameManager.m_bIsNetworkMode) { return; }

        string sCmdName = "SPIN_TRIPLE_SEVEN_SLOT";
        string sCmdData = null;
        // iBet is sent under the key bet_id. For example, iBet 3 with iDevMode 0 gives
        // {"cmd":"SPIN_TRIPLE_SEVEN_SLOT", "bet_id":3, "dev_mode":0 }.
        sCmdData = "{\"cmd\":\"" + sCmdName + "\", \"bet_id\":" + iBet + ", \"dev_mode\":" + iDevMode + " }";

        sendCmd(CMD.SPIN_TRIPLE_SEVEN_SLOT, sCmdData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(SpinTripleSevenSlotCallback));
    }
    #endregion

    #region Get Tournament Reward
    /// <summary>
    /// Raises ReceiveTourRewardEvent and only afterwards sets m_bIsGetTourRewardReceived. Handlers
    /// therefore run while the flag is still false, as sendTourReward left it.
    /// </summary>
    private void recevieTourReward(ReceiveCodeArgs codeArgs, System.Collections.IDictionary dataDic)
    {
        Debug.Log("recevieTourReward", Debug.PrintLevel.all);
        ReceiveDataArgs receiveDataArg = new ReceiveDataArgs();
        receiveDataArg.m_iCode = codeArgs.m_iCode;
        receiveDataArg.m_sDescribe = codeArgs.m_sDescribe;
        receiveDataArg.m_Data = dataDic;

        if (ReceiveTourRewardEvent != null)
        {
            ReceiveTourRewardEvent(this, receiveDataArg);
        }

        m_bIsGetTourRewardReceived = true;
    }
    #endregion

    #region sendTourReward
    public void sendTourReward()
    {
        if (!GameManager.m_bIsNetworkMode) { return; }

        // Cleared before sending, so the flag reads false from here until recevieTourReward
        // handles the reply.
        m_bIsGetTourRewardReceived = false;

        string sCmdName = "GET_TOURNAMENT_REWARD";
        string sCmdData = null;
        sCmdData = Json.Serialize(new Dictionary<string, object>(){
            { "cmd", sCmdName }
        });

        sendCmd(CMD.GET_TOURNAMENT_REWARD, sCmdData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(GetTourRewardCallback));
    }
    #endregion

    #region Get Link Reward
    public void sendLinkReward(int iActID)
    {
        // Reset before sending and set again in recevieLinkReward after its listeners run. The
        // activity id and the device locale language go with the request.
        m_bIsLinkRewardReceived = false;

        string sCmdName = "GET_LINK_REWARD";
        string sCmdData = null;
        sCmdData = Json.Serialize(new Dictionary<string, object>(){
            { "cmd", sCmdName },
            {"link_act_id", iActID },
            {"lang", DeviceInformation.LocaleLanguage()}
        });

        sendCmd(CMD.GET_LINK_REWARD, sCmdData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(GetLinkRewardCallback));
    }

    /// <summary>
    /// Forwards the reply to ReceiveLinkRewardEvent, then marks the link reward as received.
    /// </summary>
    private void recevieLinkReward(ReceiveCodeArgs codeArgs, System.Collections.IDictionary dataDic)
    {
        Debug.Log("recevieLinkReward", Debug.PrintLevel.all);
        ReceiveDataArgs receiveDataArg = new ReceiveDataArgs();
        receiveDataArg.m_iCode = codeArgs.m_iCode;
        receiveDataArg.m_sDescribe = codeArgs.m_sDescribe;
        receiveDataArg.m_Data = dataDic;

        if (ReceiveLinkRewardEvent != null)
        {
            ReceiveLinkRewardEvent(this, receiveDataArg);
        }

        m_bIsLinkRewardReceived = true;
    }
    #endregion

    #region sendNewbiePackInfo
    public void sendNewbiePackInfo()
    {
        // Cleared before sending; recevieNewbiePackInfo sets it again after raising its event. The
        // store sent here is always m_iStoreType, and there is no Store argument.
        m_bIsGetNewbiePackInfoReceived = false;

        string sCmdName = "GET_NEWBIE_PACK_INFO";
        string sCmdData = null;
        sCmdData = Json.Serialize(new Dictionary<string, object>(){
            { "cmd", sCmdName },
            {"lang", DeviceInformation.LocaleLanguage()},
            {"store",m_iStoreType}

        });

        sendCmd(CMD.GET_NEWBIE_PACK_INFO, sCmdData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(GetNewbiePackInfoCallback));
    }

    /// <summary>
    /// Passes the data through unchanged, including null, and flags the newbie-pack info as
    /// received last.
    /// </summary>
    private void recevieNewbiePackInfo(ReceiveCodeArgs codeArgs, System.Collections.IDictionary dataDic)
    {
        Debug.Log("recevieNewbiePackInfo", Debug.PrintLevel.all);
        ReceiveDataArgs receiveDataArg = new ReceiveDataArgs();
        receiveDataArg.m_iCode = codeArgs.m_iCode;
        receiveDataArg.m_sDescribe = codeArgs.m_sDescribe;
        receiveDataArg.m_Data = dataDic;

        if (ReceiveNewbiePackInfoEvent != null)
        {
            ReceiveNewbiePackInfoEvent(this, receiveDataArg);
        }

        m_bIsGetNewbiePackInfoReceived = true;
    }
    #endregion


    #region sendSetUserCountry
    public void sendSetUserCountry(string sCountry)
    {
        Debug.Log("sendSetUserCountry", Debug.PrintLevel.all);
        string sCmdName = "SET_USER_COUNTRY";
        string sCmdData = null;

        // The country string goes through MiniJSON, so any quotes in it are escaped rather than
        // spliced raw into the text.
        sCmdData = Json.Serialize(new Dictionary<string, object>(){
            { "cmd", sCmdName },
            {"country", sCountry }
        });

        sendCmd(CMD.SET_USER_COUNTRY, sCmdData, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(SetUserCountryCallback));

    }
    #endregion

    #region 【測試用】清空空天堂及月亮桌的血量回復
    public void ForTestClearBonusRecover()
    {
        if (!GameManager.m_bIsNetworkMode) { return; }

        // Sends one CLEAN_BONUS for each game id from 1 to 99. i stays fixed at 100 and iCount
        // runs while it is below i, so 99 requests go out at level IGNORE with no callback.
        for (int i = 100, iCount = 1; iCount < i; iCount++)
        {
            string sCmdName = "CLEAN_BONUS";
            string sCmdData = "{\"cmd\":\"" + sCmdName + "\", \"game_id\":" + iCount + "}";
            sendCmd(CMD.CLEAN_BONUS, sCmdData, CmdData.LEVEL.IGNORE);
        }

    }
    #endregion

    #region 【測試用】改變 user level
    /// <summary>
    /// Sends RESET with the requested level through MiniJSON; the reply goes to ResetCmdCallback at
    /// level IGNORE.
    /// </summary>
    public void ForTestLevelChange(int iLevel)
    {
        if (!GameManager.m_bIsNetworkMode) { return; }

        string cmd = "RESET";
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("cmd", cmd);
        dic.Add("level", iLevel);
        string sCmdData = Json.Serialize(dic);
        sendCmd(CMD.RESET, sCmdData, CmdData.LEVEL.IGNORE, new Ark.ArkClient.ArkCallback(ResetCmdCallback));
    }
    #endregion

    #region 【測試用】資產改為 0
    public void ForTestGetMoney()
    {
        if (!GameManager.m_bIsNetworkMode) { return; }
        
        // The same CLEAN_BONUS command as above, but without a game_id field.
        string sCmdName = "CLEAN_BONUS";
        string sCmdData = "{\"cmd\":\"" + sCmdName + "\"}";
        sendCmd(CMD.CLEAN_BONUS, sCmdData, CmdData.LEVEL.IGNORE);
    }
    #endregion
    #endregion
    #region Cmd 送出訊息參數,及 ECHO 測試函式

    #region 取得 cmdData 的 cid
    /// <summary>
    /// Reads the cid out of a full command string. Returns 0 when the text does not parse to an
    /// object or has no cid key. Convert.ToUInt32 throws on a negative or non-numeric cid.
    /// </summary>
    private uint GetCidFromCmd(string sIntactCmd)
    {
        object deserializedJson = Json.Deserialize(sIntactCmd);

        if (deserializedJson is System.Collections.IDictionary)
        {
            System.Collections.IDictionary msgDict = (System.Collections.IDictionary)deserializedJson;
            if (msgDict.Contains("cid"))
            {
                return System.Convert.ToUInt32(msgDict["cid"]);
            }
        }
        return 0;
    }
    #endregion

    #endregion

    #region 轉話 JSON 資料(MiniJSON, 直譯器)和 Ark.JSON 資料不太相同, json 有多包一層物件
    /// <summary>
    /// 轉化JSON cmd指令字串(MiniJSON解析) 成 ark JSON(Ark.JSON解析)
    /// </summary>
    /// <param name="Cmd">cmd 指令名稱</param>
    /// <param name="sCmdData">cmd 指令本身</param>
    /// <param name="lvl">cmd 指令等級</param>
    /// <param name="callBackFun">cmd 回調函式</param>
    /// <param name="fDelayTime">cmd 延遲時間</param>
    /// <remarks>
    /// 不用自訂義 cid
    /// </remarks>
    public void sendCmd(CMD Cmd, string sCmdData, CmdData.LEVEL lvl, Ark.ArkClient.ArkCallback callBackFun = null, float fDelayTime = 0)
    {
        // The text is wrapped without being parsed. The JSON overload below then adds the cookie
        // and cid and records the request.
        JSON jsonCmdData = ConvertCmdStrToJson(sCmdData);
        sendCmd(Cmd, jsonCmdData, lvl, callBackFun, fDelayTime);
    }

    /// <summary>
    /// 發送JSON cmd指令到主機端
    /// </summary>
    /// <param name="Cmd">cmd 指令名稱</param>
    /// <param name="jsonData">cmd 指令本身 (Ark.JSON)</param>
    /// <param name="lvl">cmd 指令等級</param>
    /// <param name="callBackFun">cmd 回調函式</param>
    /// <param name="fDelayTime">cmd 延遲時間</param>
    /// <param name="extraJson">cmd extra 資料本身 (Ark.JSON)</param>
    public void sendCmd(CMD Cmd, JSON jsonData, CmdData.LEVEL lvl, Ark.ArkClient.ArkCallback callBackFun = null, float fDelayTime = 0, JSON extraJson = null)
    {
        // Refuses a command whose count in m_BanCMDDic has reached
        // ArgsCtrl.Instance.m_iBanCmdFailThreshold. With a threshold of 3, a count of 3 blocks
        // every later send of that command until ClearBanCMDDic runs.
        if (m_BanCMDDic.ContainsKey(Cmd) && m_BanCMDDic[Cmd] >= ArgsCtrl.Instance.m_iBanCmdFailThreshold)
        {
            Debug.LogError("Ban Cmd: " + Cmd);
            return;
        }

        // Without a valid token only LOGIN may go out. A blocked GET_ARK_USER_DATA also starts a
        // reconnect with LoginType.Default, while any other blocked command is just dropped.
        if (!m_bIsTokenAvailable && Cmd != CMD.LOGIN)
        {
            Debug.LogError("m_bIsTokenAvailable: " + m_bIsTokenAvailable + ", does not Send Cmd");
            if (Cmd == CMD.GET_ARK_USER_DATA)
            {
                NetworkForDisconnect.DoReconnt(LoginType.Default);
            }
            return;
        }

        // The serial is bumped only after both checks pass, so commands refused above do not use
        // up a cid.
        m_uiCmdSn++;
        float fTimeout = ArgsCtrl.Instance.m_fCmdTimeout;

        // A null payload is replaced by an empty object, so the cid and cookie can still be
        // written into it.
        if (jsonData == null)
        {
            jsonData = new JSON();
        }

        // Every command except LOGIN carries the session cookie.
        if (Cmd != CMD.LOGIN)
        {
            jsonData["dalverex_cookie"] = m_sDALVEREXCookie;
        }

        jsonData["cid"] = m_uiCmdSn;
        // The pending CmdData is stored under the serial string before the send. The same string
        // goes to the ArkClient as sSN, so the reply can be matched back to the stored callback,
        // level and timeout.
        m_SendCmdDic.Add(m_uiCmdSn.ToString(), new CmdData(Cmd, jsonData, callBackFun, m_uiCmdSn.ToString(), lvl, fTimeout, fDelayTime, extraJson));
        // When no extra JSON is given, the payload itself is passed as the extra local data.
        AllSendCmd(Cmd, jsonData, m_uiCmdSn.ToString(), fTimeout, (extraJson == null) ? jsonData : extraJson, fDelayTime);
    }

    /// <summary> 發送 Cmd 封包</summary>
    public void AllSendCmd(CMD cmdName, JSON cmdData, string sSN, float fTimeout = 45f, JSON extraLocalData = null, float fDelayTime = 0)
    {
        try
        {
            string arkType = string.Empty;
            // Enum values above 700 use the "store" Ark type and all others use "game". For
            // example, a CMD numbered 701 goes to store and one numbered 700 goes to game.
            if ((int)cmdName > 700)
            {
                arkType = "store";
            }
            else
            {
                arkType = "game";
            }
            // Every reply is routed to AllCmdCallback. The per-command callback is not passed
            // here; it travels in the CmdData stored by sendCmd.
            m_ArkClient.SendCmd(arkType, cmdName.ToString(), cmdData, new Ark.ArkClient.ArkCallback(AllCmdCallback), sSN, fTimeout, extraLocalData);
            
            if (cmdName == CMD.SPIN
                || cmdName == CMD.SPIN_LUCKY_WHEEL
                || cmdName == CMD.SPIN_TICKET_MARIO
                || cmdName == CMD.SPIN_TRIPLE_SEVEN_SLOT
                || cmdName == CMD.ENTER_NEXT_LEVEL
                || cmdName == CMD.ENTER_FEVER_NEXT_LEVEL
                || cmdName == CMD.NEXTLEVEL_TICKET_DOUBLE_UP
                || cmdName == CMD.TICKET_SCRATCH_SELECT_CARD
                || cmdName == CMD.ENTER_FEVER_GAME)    // 可能帶來特殊狀況 不符合期待 啟動 sendDisconnect 重連
            {
                // For the spin and level-advance commands listed, a hint timer keyed by the serial
                // is started right after the send.
                NetworkErrorHintCtrl.Instance.StartTimer(sSN);
            }

            Debug.Log("AllCmdSend: CmdName: <color='#40E0D0'>" + cmdName + "</color>" + ", SN: " + sSN + ", timeout: " + fTimeout + ", cmdData: " + (cmdData == null ? string.Empty : cmdData.serialized), Debug.PrintLevel.all);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            // Any exception while sending is logged and then turned into a client-side disconnect
            // with code 254.
            SetDisconnect(ErrorType.CleintProtect, 254);
        }
    }

    public void ClearBanCMDDic()
    {
        // Forgets all counts, so commands refused by the ban check in sendCmd can be sent again.
        m_BanCMDDic.Clear();
    }

    /// <summary> 轉換 cmdString 到 ark 的 JSON</summary>
    private JSON ConvertCmdStrToJson(string cmdStr)
    {
        // The strings built in this file start with "{" and write the key as "cmd":, so IndexOf
        // returns -1 and the text passes through unchanged. Only text that begins exactly with
        // cmd: is cut, keeping everything from its first comma onward.
        int iIndex = cmdStr.IndexOf("cmd:");
        if (iIndex == 0)
        {
            int iIndex2 = cmdStr.Substring(iIndex).IndexOf(",");
            cmdStr = cmdStr.Substring(iIndex2);
        }
        return new JSON() { serialized = cmdStr };
    }

    /// <summary>發送 ErrLog 封包到紀錄服(WWW)</summary>
    private void sendErrLogRecord(ErrorType errType, int iErrorCode, string strErrCode, string strStatDesc, string sFailCmd, string sInfo, bool bIsShow = true)
    {
        // Reporting is skipped when m_bIsCmdLogin is set and m_bIsErrLogEnable is not; while
        // m_bIsCmdLogin is false, every report goes on.
        if (m_bIsCmdLogin && !m_bIsErrLogEnable)
        {
            return;
        }

        Debug.LogError("sendErrLogRecord " + errType + ":" + iErrorCode + ":" + strStatDesc + ":" + sFailCmd + ":" + sInfo);
        Dictionary<string, object> dicCmdData = new Dictionary<string, object>();

        dicCmdData.Add("01_ShowCode", strErrCode);                                                      //顯示代碼(顯示在視窗上)

        dicCmdData.Add("02_Type", errType.ToString());                                                  //類別
        dicCmdData.Add("03_Code", iErrorCode);                                                          //錯誤號碼
        dicCmdData.Add("04_Desc", strStatDesc);                                                         //狀態說明
        dicCmdData.Add("05_Info", sInfo);                                                               //其他額外資訊,自行定義格式,從手機端發回
        dicCmdData.Add("06_NetVer", con_sGameVersionForNet);                                            //網路版號
        dicCmdData.Add("07_GameVer", DeviceInformation.GameRealVersion());                              //遊戲版號
        dicCmdData.Add("08_Platform",  m_Platform.ToString());                                          //平台
        dicCmdData.Add("09_OSVer", DeviceInformation.SystemVersion());                                  //OS 版號
        dicCmdData.Add("10_Wifi", DeviceInformation.IsWifiConnect());                                   //網路狀態 (Wifi 才會為 true)
        dicCmdData.Add("11_DeviceType", DeviceInformation.st_sDeviceType);                              //手機型號
        dicCmdData.Add("12_AutoID", userData.m_sAutoID);                                                //玩家 AUTO
        dicCmdData.Add("13_FailCmd", sFailCmd);                                                         //失敗的CMD,如果從Cmd失敗發過來的
        // UTC time with four fractional-second digits, separated from the seconds by a colon.
        dicCmdData.Add("14_Time", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss:ffff"));                //當時時間
        dicCmdData.Add("15_Show", bIsShow);                                                             //是否有彈窗給玩家看到

        // The numbered dictionary is serialized and posted by the method below, which may still
        // drop it if the log settings are incomplete.
        sendErrLogRecordByWWW(dicCmdData);
    }

    /// <summary>將 Dic 轉化成 Base64 字串送出(過濾安全字元)</summary>
    private void sendErrLogRecordByWWW(Dictionary<string, object> cReqDic)
    {
        // Nothing is sent without settings, a host name, or a non-zero port.
        if (m_cSettings == null || string.IsNullOrEmpty(m_cSettings.ErrLogHost) || m_cSettings.ErrLogPort == 0)
        {
            return;
        }

        string sErrLogURL = string.Empty;
        string sErrLogData = string.Empty;
        string sOrigin = Json.Serialize(cReqDic);

        sErrLogURL = string.Format(
            "{0}://{1}:{2}/{3}",
            ((int)m_cSettings.ErrLogProtocol == 0) ? "http" : "https",
            m_cSettings.ErrLogHost,
            m_cSettings.ErrLogPort,
            m_cSettings.GameCode
            );

        Debug.LogError("sendErrLogRecordByWWW strUserReq: " + sOrigin);

        // The JSON text is converted to ASCII bytes, where any non-ASCII character becomes '?',
        // and then Base64-encoded before it is handed over with the URL.
        sErrLogData = System.Convert.ToBase64String(System.Text.ASCIIEncoding.ASCII.GetBytes(sOrigin)).Replace('-', '+').Replace('_', '/');

        NetworkForDisconnect.SetSendErrLogByWWW(sErrLogURL, sErrLogData);
    }
    #endregion

    #region 轉化 JSON 中的(int[], float[], string[],List<string>)陣列成字串格式
    /// <summary>將 int 陣列轉化成"[0,1,2,3]"的字串格式</summary>
    /// <param name="array">int 陣列</param>
    /// <example>array = [0,1,2,3], return "[0,1,2,3]"</example>
    /// <remarks>結果都會在前後都包著(中括號)"[...]"</remarks>
    /// <returns>轉化為字串</returns>
    public string arrayToString(int[] array)
    {
        string str = "[";

        // An empty array gives "[]", and {4, 7} gives "[4,7]".
        for (int i = 0; i < array.Length; i++)
        {
            if (i != 0)
            {
                str += ",";
            }
            str = str + string.Empty + array[i];    // 只等於 str + array[i] 結果會是數字相加不是字串相加
        }
        str += "]";

        return str;
    }

    /// <summary>將 float 陣列轉化成"[0.0,1.1,2.2,3.3]"的字串格式</summary>
    /// <param name="array">float 陣列</param>
    /// <example>array = [0.0,1.1,2.2,3.3], return "[0.0,1.1,2.2,3.3]"</example>
    /// <remarks>結果都會在前後都包著(中括號)"[...]"</remarks>
    /// <returns>轉化為字串</returns>
    public string arrayToString(float[] array)
    {
        string str = "[";

        // An empty array gives "[]". Whole values print without decimals, so {0.5f, 2f} gives
        // "[0.5,2]".
        for (int i = 0; i < array.Length; i++)
        {
            if (i != 0)
            {
                str += ",";
            }
            // Floats use the invariant culture's format, so the decimal mark is always a dot.
            str = str + string.Empty + array[i].ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        str += "]";

        return str;
    }

    /// <summary>將 string 陣列轉化成"["0","0","0","0"]"的字串格式</summary>
    /// <param name="array">string 陣列</param>
    /// <example>array = ["","","",""], return "["0","0","0","0"]"</example>
    /// <remarks>結果都會在前後都包著(中括號)"[...]"</remarks>
    /// <returns>轉化為字串</returns>
    public string arrayToString(string[] array)
    {
        string str = "[";

        // Each item is wrapped in double quotes as given, so {"a","b"} gives ["a","b"]. A null
        // element appears as "".
        for (int i = 0; i < array.Length; i++)
        {
            if (i != 0)
            {
                str += ",";
            }
            str = str + "\"" + array[i] + "\"";
        }
        str += "]";
        // Unlike the int and float overloads, an empty input becomes the literal text null instead
        // of [].
        if (array.Length == 0)
        {
            str = "null";
        }

        return str;
    }

    /// <summary>將 List(string[]) 陣列轉化成"["0","0","0","0"]"的字串格式</summary>
    /// <param name="array">List(string[]) 陣列</param>
    /// <example>array = ["","","",""], return "["0","0","0","0"]"</example>
    /// <remarks>結果都會在前後都包著(中括號)"[...]"</remarks>
    /// <returns>轉化為字串</returns>
    public string arrayToString(List<string> array)
    {
        string str = "[";

        // Same output as the string[] overload: quoted items joined by commas, a null item written
        // as "", and null returned for an empty list.
        for (int i = 0; i < array.Count; i++)
        {
            if (i != 0)
            {
                str += ",";
            }
            str = str + "\"" + array[i] + "\"";
        }
        str += "]";
        if (array.Count == 0)
        {
            str = "null";
        }

        return str;
    }
    #endregion

    #region 輪播圖相關方法

    /// <summary>輪播圖是否已經接收到</summary>
    public bool getIsBannerInfoReceived
    {
        get { return m_bIsBannerInfoReceived; }
    }

    /// <summary>設定輪播圖是否已經接收到</summary>
    public void setIsBannerInfoReceived(bool IsBannerInfoReceived)
    {
        Debug.Log("setIsBannerInfoReceived: " + IsBannerInfoReceived, Debug.PrintLevel.all);
        // The flag is only stored here; nothing in this file sends a request or clears the banner
        // list when it changes.
        m_bIsBannerInfoReceived = IsBannerInfoReceived;
    }

    /// <summary> 發送 Cmd 輪播圖資料 </summary>
    public void SendGetBannerInfo()
    {
        // The payload is built directly as an Ark JSON, so this call uses the JSON overload of
        // sendCmd and skips the string conversion, at level IGNORE_BUT_RETRY.
        JSON jsonData = new JSON();
        jsonData["lang"] = DeviceInformation.Languages(true);
        jsonData["device"] = DeviceInformation.GetDevicePlatform();
        sendCmd(CMD.GET_BANNER_INFO, jsonData, CmdData.LEVEL.IGNORE_BUT_RETRY, new Ark.ArkClient.ArkCallback(GetBannerInfoCallback));
    }

    /// <summary> 接收 Cmd 輪播圖訊息 </summary>
    /// <param name="sArkType">ark 種類</param>
    /// <param name="status">ark 回傳狀態</param>
    /// <param name="cmdData">ark cmd的JSON資料</param>
    /// <param name="sSN">ark sn號</param>
    /// <param name="www">ark WWW物件</param>
    private void GetBannerInfoCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, UnityEngine.WWW www, JSON extraLocalData)
    {
        // A failed status is only logged. Processing still goes on to clear and rebuild the list
        // below.
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetBannerInfoCallback: arkType=" + sArkType
                + " arkStatus=" + status.ToString()
                + " error=" + www.error);
        }
        else
        {
            Debug.Log("GetBannerInfoCallback: sArkType=" + sArkType
                + " arkStatus=" + status.ToString()
                + " arkData=" + cmdData.serialized
                + " sn=" + sSN, Debug.PrintLevel.all);
        }

        // The shared list is emptied on every callback, so a failed reply or one without
        // banner_info_list leaves it empty.
        s_BannerIconInfoList.Clear();

        if (cmdData.fields.ContainsKey("data"))
        {
            if (cmdData.ToJSON("data") != null)
            {
                JSON cmdDataJson = cmdData.ToJSON("data");
                if (cmdDataJson.fields.ContainsKey("banner_info_list"))
                {
                    JSON[] arrJsonBunners = cmdDataJson.ToArray<JSON>("banner_info_list");

                    for (int i = 0; i < arrJsonBunners.Length; i++)
                    {
                        BannerIconInfo bannerData = new BannerIconInfo();
                        // Each list entry keeps its fields under a nested data object.
                        JSON json = arrJsonBunners[i].ToJSON("data");
                        bannerData.m_sBannerID = json.ToString("banner_id");
                        bannerData.m_sPicURL = json.ToString("pic_url");
                        bannerData.m_BtnLinkType = getBtnLinkType(json.ToString("btn_link"));
                        // Only game links read game_id, only web links copy btn_link, and only
                        // embedded pages read web_url. Any other type keeps just the id, picture
                        // and type.
                        if (bannerData.m_BtnLinkType == BannerIconInfo.BtnLinkType.game)
                        {
                            if (json.fields.ContainsKey("game_id"))
                            {
                                bannerData.m_iGameID = json.ToInt("game_id");
                            }

                        }

                        if (bannerData.m_BtnLinkType == BannerIconInfo.BtnLinkType.web_link)
                        {
                            bannerData.m_sBtnLink = json.ToString("btn_link");
                        }

                        if (bannerData.m_BtnLinkType == BannerIconInfo.BtnLinkType.web_embeded)
                        {
                            if (json.fields.ContainsKey("web_url"))
                            {
                                bannerData.m_sBtnLink = json.ToString("web_url");
                            }
                        }
                        Debug.Log("bannerData.m_sWebURL: " + bannerData.m_sBtnLink
                            + ", m_BtnLinkType: " + bannerData.m_BtnLinkType.ToString(), Debug.PrintLevel.all);
                        s_BannerIconInfoList.Add(bannerData);
                    }
                }
            }
        }

        // Banner pictures are started only after the list has been rebuilt, and only when the
        // promo instance exists.
        if(NetworkForPromo.Instance != null)
        {
            NetworkForPromo.Instance.StartSetBannerPic();
        }
        
    }

    /// <summary> BtnLinkType 字串轉 Enum 物件 </summary>
    /// <param name="sBtnLinkType">BtnLinkType 字串</param>
    /// <returns>BtnLinkType Enum 物件</returns>
    private BannerIconInfo.BtnLinkType getBtnLinkType(string sBtnLinkType)
    {
        if (sBtnLinkType.IndexOf("http://") == 0
            || sBtnLinkType.IndexOf("https://") == 0)
        {
            return BannerIconInfo.BtnLinkType.web_link;
        }
        else
        {
            return (BannerIconInfo.BtnLinkType)System.Enum.Parse(typeof(BannerIconInfo.BtnLinkType), sBtnLinkType);
        }
    }
    #endregion

    #region 接收Cmd訊息 及 解析訊息
    /// <summary>解析 Cmd 回傳的 JSON 資料</summary>
    /// <param name="cmdData">reseverd arkJson data</param>
    /// <param name="codeArgs">status 解析後的資料</param>
    /// <param name="dataArgs">data 解析後的資料</param>
    /// <example>
    /// NetworkConnt.ReceiveCodeArgs codeArgs = new NetworkConnt.ReceiveCodeArgs();
    /// NetworkConnt.ReceiveDataArgs dataArgs = new NetworkConnt.ReceiveDataArgs();
    /// CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
    /// </example>
    private void CmdStrToDicParser(JSON cmdData, string cmdCount, NetworkConnt.ReceiveCodeArgs codeArgs, NetworkConnt.ReceiveDataArgs dataArgs)
    {
        // Show Received Data
        string msg = cmdData.serialized;
        System.Collections.IList deserializedList = null;
        System.Collections.IDictionary tempDic = null;
        object deserializedJson = null;

        Debug.Log("OnDataReceived: [" + cmdCount + "]\n----- Begin -----\n" + msg + "\n----- End -----\n", Debug.PrintLevel.all);

        // parse JSON to dictionary
        deserializedJson = Json.Deserialize("[" + msg + "]");

        // get status message
        if (deserializedJson is System.Collections.IList)
        {
            // The reply was wrapped in brackets before parsing, so MiniJSON returns a one-element
            // list and the single object is handled inside the loop.
            deserializedList = (System.Collections.IList)deserializedJson;

            // Each element is cast to a dictionary and must contain a status object.
            // Convert.ToInt16 throws OverflowException for an id outside -32768 to 32767.
            foreach (System.Collections.IDictionary jsonMsg in deserializedList)
            {
                // 取得 status
                tempDic = (System.Collections.IDictionary)jsonMsg["status"];

                // send codeArgs
                codeArgs.m_iCode = System.Convert.ToInt16(tempDic["id"]);
                codeArgs.m_sDescribe = System.Convert.ToString(tempDic["msg"]);

                // send dataArgs
                dataArgs.m_iCode = codeArgs.m_iCode;
                dataArgs.m_sDescribe = codeArgs.m_sDescribe;
                // data is stored as m_Data when it is an object or as m_ListData when it is an
                // array. A missing key or any other value leaves both fields untouched.
                if (jsonMsg.Contains("data") && jsonMsg["data"] is System.Collections.IDictionary)
                {
                    dataArgs.m_Data = (System.Collections.IDictionary)jsonMsg["data"];
                }
                else if (jsonMsg.Contains("data") && jsonMsg["data"] is System.Collections.IList)
                {
                    dataArgs.m_ListData = (System.Collections.IList)jsonMsg["data"];
                }
            }
        }
    }

    /// <summary>解析 Cmd 回傳的 JSON 資料</summary>
    /// <param name="cmdData">reseverd arkJson data</param>
    /// <param name="keyStr">要取出的欄位名稱</param>
    /// <example>NetworkConnt.ReceiveDataArgs dataArgs = CmdStrToDicParser(cmdData, "status");</example>
    /// <remarks>對於只取 data 的狀況 </remarks>
    public NetworkConnt.ReceiveDataArgs CmdStrToDicParser(JSON cmdData, string keyStr)
    {
        // Show Received Data
        string msg = cmdData.serialized;
        // Uses the same bracket wrapping as above but reads only the field named keyStr. A fresh
        // args object is returned, so its code and message are never filled.
        NetworkConnt.ReceiveDataArgs dataArgs = new NetworkConnt.ReceiveDataArgs();
        System.Collections.IList deserializedList = null;
        object deserializedJson = null;

        // parse JSON to dictionary
        deserializedJson = Json.Deserialize("[" + msg + "]");

        // get data message
        if (deserializedJson is System.Collections.IList)
        {
            deserializedList = (System.Collections.IList)deserializedJson;

            foreach (System.Collections.IDictionary jsonMsg in deserializedList)
            {
                if (jsonMsg.Contains(keyStr) && jsonMsg[keyStr] is System.Collections.IDictionary)
                {
                    dataArgs.m_Data = (System.Collections.IDictionary)jsonMsg[keyStr];
                }
                else if (jsonMsg.Contains(keyStr) && jsonMsg[keyStr] is System.Collections.IList)
                {
                    dataArgs.m_ListData = (System.Collections.IList)jsonMsg[keyStr];
                }
            }
        }
        return dataArgs;
    }

    private int GetCmdErrorCode(JSON data)
    {
        // Returns status.id straight from the Ark JSON, without going through MiniJSON.
        JSON status = data.ToJSON("status");
        return status.ToInt("id");
    }
    #endregion

    #region LOGIN 相關, 回調函式
    /// <summary>接收 Cmd 登入回傳訊息</summary>
    /// <param name="sArkType">ark 種類</param>
    /// <param name="status">ark 回傳狀態</param>
    /// <param name="cmdData">ark cmd的JSON資料</param>
    /// <param name="sSN">ark sn號</param>
    /// <param name="www">ark WWW物件</param>
    private void LoginCmdCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, UnityEngine.WWW www, JSON extraLocalData)
    {
        // A failed Ark status disconnects with the status value as the error code and skips all
        // login handling.
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("LoginCmdCallback: arkType=" + sArkType
                + " arkStatus=" + status.ToString()
                + " error=" + www.error);

            SetDisconnect(ErrorType.ArkFail, (int)status);
            return;
        }
        else
        {
            Debug.Log("LoginCmdCallback: sArkType=" + sArkType
                + " arkStatus=" + status.ToString()
                + " arkData=" + cmdData.serialized
                + " sn=" + sSN, Debug.PrintLevel.all);
        }
        NetworkConnt.ReceiveCodeArgs codeArgs = new NetworkConnt.ReceiveCodeArgs();
        NetworkConnt.ReceiveDataArgs dataArgs = new NetworkConnt.ReceiveDataArgs();
        // ThirdPartyLoginSuccess runs before the reply is parsed, and m_bIsConnecting is already
        // true by the time ReceiveLogin runs.
        ThirdPartyLoginSuccess();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        m_bIsConnecting = true;
        ReceiveLogin(dataArgs.m_Data, codeArgs);

        try
        {
            JSON data = cmdData.ToJSON("data");
            long serverTime = 0;
            // server_time is read as text and converted to a long. When the key is absent, the
            // local TimeData().Timestamp_16 is used instead.
            if (data.fields.ContainsKey("server_time"))
            {
                serverTime = System.Convert.ToInt64(data.ToString("server_time"));
            }
            else
            {
                serverTime = new TimeData().Timestamp_16;
            }
            // FIRST_OPEN_TIME is written only when no saved value exists, so it keeps the time of
            // the first login that reaches this point.
            if (!Local.HasKey(SaveType.FIRST_OPEN_TIME))
            {
                Local.SetLong(SaveType.FIRST_OPEN_TIME, serverTime);
            }
            // m_bIsAlreadyLogin is passed before it is set, so the first successful login gives
            // false here and later logins give true.
            LogCtrl.Instance.SetActive(serverTime, m_bIsAlreadyLogin);
            BuyCtrl.Instance.InitStore();
            m_bIsAlreadyLogin = true;
        }
        catch (Exception e)
        {
            // Any error in this post-login setup disconnects with code 999, after ReceiveLogin has
            // already run.
            Debug.LogError(e.ToString());
            SetDisconnect(ErrorType.CleintProtect, 999);
        }
    }
    #endregion
}
