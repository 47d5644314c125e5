/*
 * Sends the chat, mail, message, blacklist, daily-bonus, invite and other social commands to the
 * server and turns their replies into events for the UI. Each send method returns early outside
 * network mode, builds its payload as a JSON object or as a MiniJSON string, and hands it to
 * sendCmd with a priority level and a reply callback. Every callback takes the same path. A status
 * other than Ok logs the www error and stops; otherwise the raw reply and its serial number are
 * logged, CmdStrToDicParser fills fresh code and data args from it, and the data args are raised
 * on a matching event. Only the two chat replies go further and are turned into typed args that
 * carry an IsLegal flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Ark;
using P31RestKit;

////////////////////////////////////////////////////////////////////////////////
public partial class NetworkConnt
{
    /// <summary>
    /// Reply handler for the start-ticket jack-bean command. On Ok it parses the reply and raises
    /// ReceiveStartTicketJackBeanEvent; on any other status it only logs.
    /// </summary>
    private void StartTicketJackBeanCallback(
        string                  sArkType,
        ArkClient.ResultStatus  status,
        JSON                    cmdData,
        string                  sSN,
        WWW                     www,
        JSON                    extraLocalData)
    {
        // Any status other than Ok ends the handler after the log, so
        // ReceiveStartTicketJackBeanEvent listeners never hear of a failed request.
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                "StartTicketJackBeanCallback:" +
                    " arkType="  + sArkType + 
                    " arkStatus=" + status.ToString() +
                    " error="  + www.error);
            return;
        }

        // The full serialized reply and the serial number are logged at PrintLevel.all before
        // parsing, so each reply can be matched to its request.
        Debug.Log(
            "StartTicketJackBeanCallback:" +
                " sArkType="  + sArkType +
                " arkStatus=" + status.ToString() +
                " arkData="   + cmdData.serialized +
                " sn=" + sSN, Debug.PrintLevel.all);

        // codeArgs is filled by the parser but only dataArgs is passed on; the result code reaches
        // listeners through dataArgs.m_iCode.
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        // Raised without a null check, unlike most callbacks below; with no subscriber this throws
        // NullReferenceException.
        ReceiveStartTicketJackBeanEvent(this, dataArgs);
    }

    /// <summary>
    /// Same path as the start-ticket reply, but the parsed data goes to
    /// ReceiveNextLevelTicketJackBeanEvent; the code args are again dropped after parsing.
    /// </summary>
    private void NextLevelTicketJackBeanCallback(
        string                  sArkType,
        ArkClient.ResultStatus  status,
        JSON                    cmdData,
        string                  sSN,
        WWW                     www,
        JSON                    extraLocalData)
    {
        // A failed status returns before parsing, so no event is raised for it.
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                "NextLevelTicketJackBeanCallback:" +
                    " arkType="  + sArkType + 
                    " arkStatus=" + status.ToString() +
                    " error="  + www.error);
            return;
        }
        
        Debug.Log(
            "NextLevelTicketJackBeanCallback:" +
                " sArkType="  + sArkType +
                " arkStatus=" + status.ToString() +
                " arkData="   + cmdData.serialized +
                " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);

        // Also raised without a null check, so a subscriber must be attached before the reply
        // arrives.
        ReceiveNextLevelTicketJackBeanEvent(this, dataArgs);
    }

    // ---------------------- Chat System ------------------------
    //
    private void PullMsgCallback(
        string                  sArkType,
        ArkClient.ResultStatus  status,
        JSON                    cmdData,
        string                  sSN,
        WWW                     www,
        JSON                    extraLocalData)
    {
        // Reply handler for sendChatSystemPullMsg. A failed status stops here, so
        // receiveChatSystemPullMsg and its event run only for replies that came back Ok.
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                "PullMsgCallback:" +
                    " arkType="  + sArkType + 
                    " arkStatus=" + status.ToString() +
                    " error="  + www.error);
            return;
        }
        
        Debug.Log(
            "PullMsgCallback:" +
                " sArkType="  + sArkType +
                " arkStatus=" + status.ToString() +
                " arkData="   + cmdData.serialized +
                " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        // Unlike most callbacks here, the chat pull reply is turned into typed args by
        // receiveChatSystemPullMsg before any event is raised.
        receiveChatSystemPullMsg(dataArgs);
    }

    /// <summary>
    /// Reply handler for sendChatSystemPushMsg; on Ok it passes the parsed data to
    /// receiveChatSystemPushMsg.
    /// </summary>
    private void PushMsgCallback(
        string                  sArkType,
        ArkClient.ResultStatus  status,
        JSON                    cmdData,
        string                  sSN,
        WWW                     www,
        JSON                    extraLocalData)
    {
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                "PushMsgCallback:" +
                    " arkType="  + sArkType + 
                    " arkStatus=" + status.ToString() +
                    " error="  + www.error);
            return;
        }
        
        Debug.Log(
            "PushMsgCallback:" +
                " sArkType="  + sArkType +
                " arkStatus=" + status.ToString() +
                " arkData="   + cmdData.serialized +
                " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        // The push reply is reduced to a success flag there before its event is raised.
        receiveChatSystemPushMsg(dataArgs);
    }

    /// <summary>
    /// Asks the server for the chat history with targetID, starting at seekPos. The backward and
    /// forward counts are sent exactly as passed, including 0, with no range check here.
    /// </summary>
    public void sendChatSystemPullMsg(string targetID, string seekPos, int backwardNum, int forwardNum)
    {
        if (!GameManager.m_bIsNetworkMode) return;
        
        JSON jsonData = new JSON();
        
        jsonData["target"] = targetID;
        // NOTE: backward/forward could be nil/not send
        jsonData["seek"]     = seekPos;
        jsonData["backward"] = backwardNum;
        jsonData["forward"]  = forwardNum;

        // The reply comes back to PullMsgCallback at NORMAL level.
        sendCmd(CMD.PULL_MSG, jsonData, CmdData.LEVEL.NORMAL, PullMsgCallback);
    }
    
    /// <summary>
    /// Builds a new ChatSystemPullMsgArgs for every reply, so listeners never share an args object
    /// between two replies.
    /// </summary>
    private void receiveChatSystemPullMsg(ReceiveDataArgs args)
    {
        ChatSystemPullMsgArgs chatSystemPullMsgArgs = new ChatSystemPullMsgArgs();

        // Only code 0 counts as success; any other code skips parsing, but the event below still
        // fires, carrying IsLegal false and empty fields.
        chatSystemPullMsgArgs.IsLegal = ((args.m_iCode == 0) ? true : false);
        
        if (chatSystemPullMsgArgs.IsLegal)
        {
            try
            {
                IDictionary dataHashTable = args.m_Data;

                // The nickname is read with as string, so a missing or non-string value leaves
                // TargetNickname null instead of throwing; Convert.ToInt32 turns a null level into
                // 0.
                chatSystemPullMsgArgs.TargetNickname = dataHashTable["nickname"] as string;
                chatSystemPullMsgArgs.TargetLv       = Convert.ToInt32(dataHashTable["level"]);

                // The Facebook id is read through a shared helper into TargetFBID; the third
                // argument is passed as null.
                GetUserThirdPartyData(dataHashTable, out chatSystemPullMsgArgs.TargetFBID, null);

                // today_deco_amount is optional in the reply; when it is absent, DecorateCount
                // keeps its default value. Convert.ToInt16 throws on values above 32767.
                if (dataHashTable.Contains("today_deco_amount"))
                {
                    chatSystemPullMsgArgs.DecorateCount = Convert.ToInt16(dataHashTable["today_deco_amount"]);
                }

                //重新抓到原始的TargetId
                chatSystemPullMsgArgs.TargetID = dataHashTable["target"] as string;

                // size is the server's total message count, which may differ from msgList.Count
                // when only part of the history is returned.
                chatSystemPullMsgArgs.TotalMsgNum = Convert.ToInt32(dataHashTable["size"]);

                // If "msg" is missing or is not a list, msgList is null and the loop throws; the
                // catch below logs it, and the event still fires with whatever was filled before
                // the failure.
                IList msgList = dataHashTable["msg"] as IList;

                // The list is cleared before filling so that the args never hold messages from
                // anything but this reply.
                chatSystemPullMsgArgs.MsgList.Clear();
                
                // Each entry becomes one ChatSystemMsgResArgs, added in the order the server sent
                // them; nothing here sorts by Index or time.
                for (int i = 0; i < msgList.Count; i++)
                {
                    // An entry that is not a dictionary gives a null msgItem, and the next read
                    // throws. The loop ends there, and the messages already added stay in the
                    // list.
                    IDictionary msgItem = msgList[i] as IDictionary;

                    ChatSystemMsgResArgs msgResArgs = new ChatSystemMsgResArgs();

                    // Convert.ToInt32 turns a missing index into 0, so two such entries share the
                    // same Index.
                    msgResArgs.Index = Convert.ToInt32(msgItem["index"]);

                    // The timestamp is kept as raw Unix seconds in UnixTime alongside the
                    // formatted strings, so callers can sort or compare without parsing text.
                    double unixTimeStamp = Convert.ToDouble(msgItem["timestamp"]);
                    msgResArgs.UnixTime = unixTimeStamp;

                    // The Unix seconds are turned into one DateTime, and the three display strings
                    // below are made from it, so they always describe the same moment.
                    DateTime msgDateTime = BaseFunc.UnixTimeStampToDateTime(unixTimeStamp);

                    // DateTime.ToString uses the current culture, so the format of TimeStamp
                    // varies by device locale.
                    msgResArgs.TimeStamp = msgDateTime.ToString();
                    msgResArgs.Date      = BaseFunc.GetDateString(msgDateTime, true);                    // month/day, e.g. 10/2
                    msgResArgs.Time      = BaseFunc.GetTimeString_12HourClock(msgDateTime, false);       // hour:minute am/pm, e.g. 6:00 PM

                    // Sender and content are read with as string, so missing fields become null
                    // rather than stopping the parse.
                    msgResArgs.SenderID = msgItem["sender"] as string;
                    msgResArgs.MsgContent  = msgItem["msg"] as string;

                    chatSystemPullMsgArgs.MsgList.Add(msgResArgs);
                }
            }
            catch (Exception e)
            {
                // A parse failure is logged with its stack trace. IsLegal stays true even though
                // the fields may be only partly filled.
                Debug.LogException(e);
            }
        }
        else
        {
            // On a non-zero code only the code is logged; no field of the args is filled.
            Debug.LogError(
                           string.Format("[NetworkConnt_ChatSystem] [receiveChatSystemPullMsg] PULL_MSG is illegal, code = {0}",
                                         args.m_iCode));
        }
        
        // The event fires on both success and failure so the UI can close its waiting state;
        // listeners must check IsLegal first.
        if (ReceiveChatSystemPullMsgEvent != null)
        {
            //把值送達
            ReceiveChatSystemPullMsgEvent(this, chatSystemPullMsgArgs);
        }
    }

    /// <summary>
    /// Sends one chat message to targetID. The text goes into the JSON as given, with no length or
    /// empty-text check here.
    /// </summary>
    public void sendChatSystemPushMsg(string targetID, string msgContent)
    {
        if (!GameManager.m_bIsNetworkMode) return;
        
        JSON jsonData = new JSON();

        jsonData["target"] = targetID;
        jsonData["msg"]    = msgContent;

        // The reply reaches PushMsgCallback and then receiveChatSystemPushMsg.
        sendCmd(CMD.PUSH_MSG, jsonData, CmdData.LEVEL.NORMAL, PushMsgCallback);
    }
    
    private void receiveChatSystemPushMsg(ReceiveDataArgs args)
    {
        ChatSystemPushMsgArgs chatSystemPushMsgArgs = new ChatSystemPushMsgArgs();

        // A push reply carries no data beyond its code; listeners learn only whether the send
        // succeeded.
        chatSystemPushMsgArgs.IsLegal = ((args.m_iCode == 0) ? true : false);

        // The server code is logged before the event is raised, which is the only place a failed
        // push is recorded with its code.
        if (!chatSystemPushMsgArgs.IsLegal)
        {
            Debug.LogError(
                           string.Format("[NetworkConnt_ChatSystem] [receiveChatSystemPushMsg] PUSH_MSG is illegal, code = {0}",
                                         args.m_iCode));
        }

        // The event is raised even when the code is not 0, so listeners must check IsLegal.
        if (ReceiveChatSystemPushMsgEvent != null)
        {
            ReceiveChatSystemPushMsgEvent(this, chatSystemPushMsgArgs);
        }
    }

    // ------------------------------------ MAIL system --------------------------------------
    private void PullMailCallback(
        string                  sArkType,
        ArkClient.ResultStatus  status,
        JSON                    cmdData,
        string                  sSN,
        WWW                     www,
        JSON                    extraLocalData)
    {
        // Reply handler for sendPullMail. The parsed data is passed on unchanged, so listeners
        // read the mail fields from dataArgs themselves.
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                "PullMailCallback:" + 
                    " arkType="  + sArkType + 
                    " arkStatus=" + status.ToString() +
                    " error="  + www.error);
            return;
        }
        
        Debug.Log(
            "PullMailCallback:" +
                " sArkType="  + sArkType +
                " arkStatus=" + status.ToString() +
                " arkData="   + cmdData.serialized +
                " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        // Unlike several callbacks in this class, this event is null-checked, so a reply with no
        // subscriber is dropped without error.
        if(ReceivePullMailEvent != null)
        {
            ReceivePullMailEvent(this, dataArgs);
        }
    }

    /// <summary>
    /// Pulls mail under key for the given range. Neither bound is checked here, so a rangeFrom
    /// above rangeTo is sent as it is.
    /// </summary>
    public void sendPullMail(string key, int rangeFrom, int rangeTo)
    {
        if (!GameManager.m_bIsNetworkMode) return;
        
        // range is sent as a two-element array, [rangeFrom, rangeTo], in that order; for example 0
        // and 19 are sent as [0,19].
        List<int> fromAndTo = new List<int>();
        fromAndTo.Add(rangeFrom);
        fromAndTo.Add(rangeTo);

        JSON jsonData = new JSON();
        jsonData["key"]   = key;
        jsonData["range"] = fromAndTo;

        // The try around sendCmd logs any exception thrown while queuing the request, so a bad
        // payload here never propagates to the caller; other send methods in this file have no
        // such guard.
        try
        {
            // IGNORE_BUT_RETRY is used only for mail pulls here; every other command in this file
            // goes out at NORMAL level, so mail pulls are the one place a failed send is marked
            // for retry.
            sendCmd(CMD.PULL_MAIL, jsonData, CmdData.LEVEL.IGNORE_BUT_RETRY, PullMailCallback);
        }
        catch (System.Exception e)
        {
            // The exception is only logged as text; the caller gets no sign that the pull was not
            // queued.
            Debug.LogError(e.ToString());
        }
    }

    private void DeleteMessageCallback(
        string                  sArkType,
        ArkClient.ResultStatus  status,
        JSON                    cmdData,
        string                  sSN,
        WWW                     www,
        JSON                    extraLocalData)
    {
        // A failed delete returns here, so listeners of the shared pull-mail event get no call for
        // it.
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                "DeleteMessageCallback:" + 
                    " arkType="  + sArkType + 
                    " arkStatus=" + status.ToString() +
                    " error="  + www.error);
            return;
        }
        
        Debug.Log(
            "DeleteMessageCallback:" +
                " sArkType="  + sArkType +
                " arkStatus=" + status.ToString() +
                " arkData="   + cmdData.serialized +
                " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        // A delete reply is raised through ReceivePullMailEvent, the same event as a mail pull, so
        // its listeners receive both kinds of reply and can only tell them apart by the data
        // inside.
        if(ReceivePullMailEvent != null)
        {
            ReceivePullMailEvent(this, dataArgs);
        }
    }

    /// <summary>
    /// Asks the server to delete messages for strUserID; the id goes out under target, the same key
    /// the chat and blacklist commands use.
    /// </summary>
    public void sendDeleteMessage(string strUserID)
    {
        if (!GameManager.m_bIsNetworkMode) return;
        
        JSON jsonData = new JSON();
        jsonData["target"] = strUserID;

        // DeleteMessageCallback handles the reply.
        sendCmd(CMD.DELETE_MESSAGE, jsonData, CmdData.LEVEL.NORMAL, DeleteMessageCallback);
    }

    /// <summary>
    /// Reply handler for the status-message command; on Ok the parsed data goes to
    /// ReceiveStatusMessageEvt.
    /// </summary>
    private void StatusMessageCallback(
        string                  sArkType,
        ArkClient.ResultStatus  status,
        JSON                    cmdData,
        string                  sSN,
        WWW                     www,
        JSON                    extraLocalData)
    {
        // A failed status ends the handler before parsing, so ReceiveStatusMessageEvt is never
        // raised for it.
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                "StatusMessageCallback:" + 
                " arkType="  + sArkType + 
                " arkStatus=" + status.ToString() +
                " error="  + www.error);
            return;
        }
        
        Debug.Log(
            "StatusMessageCallback:" +
            " sArkType="  + sArkType +
            " arkStatus=" + status.ToString() +
            " arkData="   + cmdData.serialized +
            " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        // ReceiveStatusMessageEvt is called without a null check, so a reply that arrives with no
        // subscriber throws NullReferenceException.
        ReceiveStatusMessageEvt(this, dataArgs);
    }

    public void sendStatusMessage()
    {
        // Offline the method returns here before sendCommonCmd is reached.
        if (!GameManager.m_bIsNetworkMode) return;
        
        // This overload of sendCommonCmd switches only on the three TICKET_SCRATCH names, so
        // "STATUS_MESSAGE" matches no case and nothing is sent from here.
        sendCommonCmd("STATUS_MESSAGE");
    }

    public void sendSetMessage(bool isEnable)
    {
        // Offline nothing is sent and the setting is not stored anywhere in this class.
        if (!GameManager.m_bIsNetworkMode) return;
        
        // The server expects an int flag rather than a JSON boolean: true becomes 1 and false
        // becomes 0.
        int num = (isEnable) ? (1) : (0);

        JSON jsonData = new JSON();
        jsonData["enable"] = num;

        // No callback is passed, so the reply to SET_MESSAGE is never parsed or passed to a
        // listener.
        sendCmd(CMD.SET_MESSAGE, jsonData, CmdData.LEVEL.NORMAL);
    }

    /// <summary>
    /// Reply handler for sendAskMessage; on Ok the parsed data goes to ReceiveAskMessageEvt.
    /// </summary>
    private void AskMessageCallback(
        string                  sArkType,
        ArkClient.ResultStatus  status,
        JSON                    cmdData,
        string                  sSN,
        WWW                     www,
        JSON                    extraLocalData)
    {
        if (ArkClient.ResultStatus.Ok != status)
        {
            // The log text names StatusMessageCallback although this is the ask-message handler,
            // so searches in the logs will mix the two.
            Debug.LogError(
                "StatusMessageCallback:" +
                " arkType="  + sArkType + 
                " arkStatus=" + status.ToString() +
                " error="  + www.error);
            return;
        }
        
        Debug.Log(
            "StatusMessageCallback:" +
            " sArkType="  + sArkType +
            " arkStatus=" + status.ToString() +
            " arkData="   + cmdData.serialized +
            " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        // ReceiveAskMessageEvt is raised without a null check and will throw if nobody has
        // subscribed.
        ReceiveAskMessageEvt(this, dataArgs);
    }

    /// <summary>
    /// Sends targetID under target; the reply reaches AskMessageCallback.
    /// </summary>
    public void sendAskMessage(string targetID)
    {
        if (!GameManager.m_bIsNetworkMode) return;
        
        JSON jsonData = new JSON();
        jsonData["target"] = targetID;

        sendCmd(CMD.ASK_MESSAGE, jsonData, CmdData.LEVEL.NORMAL, AskMessageCallback);
    }

    //加入黑名單
    private void AddBlackFriendCallback(
                                        string                  sArkType,
                                        ArkClient.ResultStatus  status,
                                        JSON                    cmdData,
                                        string                  sSN,
                                        WWW                     www,
                                        JSON                    extraLocalData)
    {
        // A failed status is only logged; ReceiveAddBlackFriendEvt is not raised for it.
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                           "AddBlackFriendCallback:" + 
                           " arkType="  + sArkType + 
                           " arkStatus=" + status.ToString() +
                           " error="  + www.error);
            return;
        }
        
        Debug.Log(
                  "AddBlackFriendCallback:" +
                  " sArkType="  + sArkType +
                  " arkStatus=" + status.ToString() +
                  " arkData="   + cmdData.serialized +
                  " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        // The add, delete and list replies each have their own null-checked event, so a reply with
        // no subscriber is dropped without error.
        if (ReceiveAddBlackFriendEvt != null)
        {
            ReceiveAddBlackFriendEvt(this, dataArgs);
        }
    }

    /// <summary>
    /// Sends the one targetID under target; the reply reaches ReceiveAddBlackFriendEvt by way of
    /// AddBlackFriendCallback.
    /// </summary>
    public void sendAddBlackFriend(string targetID)
    {
        if (!GameManager.m_bIsNetworkMode) return;
        
        JSON jsonData = new JSON();
        jsonData["target"] = targetID;

        sendCmd(CMD.ADD_BLACK_FRIEND, jsonData, CmdData.LEVEL.NORMAL, AddBlackFriendCallback);
    }
    
    //刪除黑名單
    private void DelBlackFriendCallback(
                                        string                  sArkType,
                                        ArkClient.ResultStatus  status,
                                        JSON                    cmdData,
                                        string                  sSN,
                                        WWW                     www,
                                        JSON                    extraLocalData)
    {
        // Same path as the add reply, but the parsed data goes to ReceiveDelBlackFriendEvt.
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                           "DelBlackFriendCallback:" + 
                           " arkType="  + sArkType + 
                           " arkStatus=" + status.ToString() +
                           " error="  + www.error);
            return;
        }
        
        Debug.Log(
                  "DelBlackFriendCallback:" +
                  " sArkType="  + sArkType +
                  " arkStatus=" + status.ToString() +
                  " arkData="   + cmdData.serialized +
                  " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        if (ReceiveDelBlackFriendEvt != null)
        {
            ReceiveDelBlackFriendEvt(this, dataArgs);
        }
    }

    /// <summary>
    /// Mirrors sendAddBlackFriend with DEL_BLACK_FRIEND, so the payload has the same single target
    /// key.
    /// </summary>
    public void sendDelBlackFriend(string targetID)
    {
        if (!GameManager.m_bIsNetworkMode) return;
        
        JSON jsonData = new JSON();
        jsonData["target"] = targetID;

        sendCmd(CMD.DEL_BLACK_FRIEND, jsonData, CmdData.LEVEL.NORMAL, DelBlackFriendCallback);
    }

    //取得黑名單列表
    private void GetBlackFriendCallback(
                                        string                  sArkType,
                                        ArkClient.ResultStatus  status,
                                        JSON                    cmdData,
                                        string                  sSN,
                                        WWW                     www,
                                        JSON                    extraLocalData)
    {
        // Reply handler for the blacklist list; on Ok the parsed data goes to
        // ReceiveGetBlackFriendEvt.
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                           "GetBlackFriendCallback:" + 
                           " arkType="  + sArkType + 
                           " arkStatus=" + status.ToString() +
                           " error="  + www.error);
            return;
        }
        
        Debug.Log(
                  "GetBlackFriendCallback:" +
                  " sArkType="  + sArkType +
                  " arkStatus=" + status.ToString() +
                  " arkData="   + cmdData.serialized +
                  " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        if (ReceiveGetBlackFriendEvt != null)
        {
            ReceiveGetBlackFriendEvt(this, dataArgs);
        }
    }

    public void sendGetBlackFriends()
    {
        // As with sendStatusMessage, "GET_BLACK_FRIEND" matches no case in the one-argument
        // sendCommonCmd, so this call sends nothing; it also skips the network-mode check, which
        // sendCommonCmd does itself.
        sendCommonCmd("GET_BLACK_FRIEND");
    }

    /// common function region

    private void sendCommonCmd(string cmd)
    {
        // The network check is repeated here, so callers that skip it still send nothing offline.
        if (!GameManager.m_bIsNetworkMode) return;

        // The payload is an empty JSON object; these commands carry nothing but their CMD value.
        JSON jsonData = new JSON();

        // Only the listed command names are sent; any other string falls through the switch
        // silently, with no log and no request.
        switch (cmd)
        {
            // Each case pairs a CMD value with its own callback, so adding a command name here
            // also needs a matching callback.
            case "TICKET_SCRATCH_INFO":
                sendCmd(CMD.TICKET_SCRATCH_INFO, jsonData, CmdData.LEVEL.NORMAL, TicketScratchInfoCallback);
                break;
            case "TICKET_SCRATCH_USER":
                sendCmd(CMD.TICKET_SCRATCH_USER, jsonData, CmdData.LEVEL.NORMAL, TicketScratchUserCallback);
                break;
            case "TICKET_SCRATCH_COLLECT":
                sendCmd(CMD.TICKET_SCRATCH_COLLECT, jsonData, CmdData.LEVEL.NORMAL, TicketScratchCollectCallback);
                break;
        }
    }

    /// <summary>
    /// The script and function names are used only for logging; they never change what is sent.
    /// </summary>
    private void sendCommonCmd(string cmd, string logScriptName, string logFunctionName)
    {
        // Unlike the one-argument overload, this one logs a warning naming the calling script and
        // method when network mode is off.
        if (!GameManager.m_bIsNetworkMode)
        {
            Debug.LogWarning(
                string.Format("[{0}] [{1}] GameManager.m_bIsNetworkMode = false",
                              logScriptName, logFunctionName));
            return;
        }

        Dictionary<string, string> cmdDict = new Dictionary<string, string>();
        // The body is a one-key map: for example cmd "A" is serialized as {"cmd":"A"}.
        cmdDict.Add("cmd", cmd);

        string jsonString = MiniJSON.Json.Serialize(cmdDict);

        // This path sends a raw JSON string under CMD.DEFAULT with IGNORE level and no callback,
        // so the reply is never parsed or passed to a listener.
        sendCmd(CMD.DEFAULT, jsonString, CmdData.LEVEL.IGNORE, null, 0f);

        // The log is written after sendCmd returns, so it records that the request was handed
        // over, not that it was answered.
        Debug.Log(
            string.Format("send cmd[{0}] via:[{1}] [{2}]",
                          cmd, logScriptName, logFunctionName), Debug.PrintLevel.all);
    }

    /// <summary>
    /// Offline, the warning carries only the script and method tags, with no message after them.
    /// </summary>
    public void sendGetDailyBonus()
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            Debug.LogWarning(
                string.Format("[{0}] [{1}] ", "NetworkConnt_DailyBonus", "sendGetDailyBonus"));
            return;
        }

        // The payload is built as a MiniJSON string rather than a JSON object, so the command name
        // is carried inside the body under "cmd" as well as by the CMD value.
        Dictionary<object, object> cmdDict = new Dictionary<object, object>();
        cmdDict.Add("cmd", "GET_DAILY_BONUS");

        string jsonString = MiniJSON.Json.Serialize(cmdDict);

        // GetDailyBonusCallback receives the reply at NORMAL level.
        sendCmd(CMD.GET_DAILY_BONUS, jsonString, CmdData.LEVEL.NORMAL, GetDailyBonusCallback, 0f);
    }

    public void sendFACEBOOK_INVITE_NAME(List<string> nameList)
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            Debug.LogWarning(
                string.Format("[{0}] [{1}] ", "NetworkConnt_Invite", "sendFACEBOOK_INVITE_NAME"));
            return;
        }

        // Keys and values are typed object so that the string command and the name list can share
        // one map for MiniJSON.
        Dictionary<object, object> cmdDict = new Dictionary<object, object>();
        cmdDict.Add("cmd", "SEND_FACEBOOK_INVITE_NAME");
        // The name list is serialized as a JSON array under "facebook_name"; an empty list still
        // sends an empty array.
        cmdDict.Add("facebook_name", nameList);

        string jsonString = MiniJSON.Json.Serialize(cmdDict);
        // The whole payload, every name included, is logged at PrintLevel.all before it is sent.
        Debug.Log(jsonString, Debug.PrintLevel.all);

        sendCmd(CMD.SEND_FACEBOOK_INVITE_NAME, jsonString, CmdData.LEVEL.NORMAL, SendFBInviteNameCallback, 0f);
    }

    /// <summary>
    /// Offline it only logs a warning and sends nothing.
    /// </summary>
    public void sendGET_FACEBOOK_ALREADY_INVITOR_NAME()
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            Debug.LogWarning(
                string.Format("[{0}] [{1}] ", "NetworkConnt_Invite", "GET_FACEBOOK_ALREADY_INVITOR_NAME"));
            return;
        }

        Dictionary<object, object> cmdDict = new Dictionary<object, object>();
        // The body carries only the cmd key; GetFBAlreadyInviteNameCallback receives the reply.
        cmdDict.Add("cmd", "GET_FACEBOOK_ALREADY_INVITOR_NAME");

        string jsonString = MiniJSON.Json.Serialize(cmdDict);
        Debug.Log(jsonString, Debug.PrintLevel.all);

        sendCmd(CMD.GET_FACEBOOK_ALREADY_INVITOR_NAME, jsonString, CmdData.LEVEL.NORMAL, GetFBAlreadyInviteNameCallback, 0f);
    }

    /// <summary>
    /// Reply handler for the deco give command; on Ok the parsed data goes to
    /// ReceiveSocialNetworkGiveDeco.
    /// </summary>
    private void SocialGiveDecoCallback(
                                        string                  sArkType,
                                        ArkClient.ResultStatus  status,
                                        JSON                    cmdData,
                                        string                  sSN,
                                        WWW                     www,
                                        JSON                    extraLocalData)
    {
        // A failed status ends the handler after the log, with no event raised.
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                           "SocialGiveDecoCallback:" + 
                           " arkType="  + sArkType + 
                           " arkStatus=" + status.ToString() +
                           " error="  + www.error);
            return;
        }
        
        Debug.Log(
                  "SocialGiveDecoCallback:" +
                  " sArkType="  + sArkType +
                  " arkStatus=" + status.ToString() +
                  " arkData="   + cmdData.serialized +
                  " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        if (ReceiveSocialNetworkGiveDeco != null)
        {
            ReceiveSocialNetworkGiveDeco(this, dataArgs);
        }
    }

    /// <summary>
    /// Reply handler for the deco setting command; on Ok the parsed data goes to
    /// ReceiveSocialNetworkGetDecoSetting.
    /// </summary>
    private void SocialGetDecoSettingCallback(
                                              string                  sArkType,
                                              ArkClient.ResultStatus  status,
                                              JSON                    cmdData,
                                              string                  sSN,
                                              WWW                     www,
                                              JSON                    extraLocalData)
    {
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                           "SocialGetDecoSettingCallback:" + 
                           " arkType="  + sArkType + 
                           " arkStatus=" + status.ToString() +
                           " error="  + www.error);
            return;
        }
        
        Debug.Log(
                  "SocialGetDecoSettingCallback:" +
                  " sArkType="  + sArkType +
                  " arkStatus=" + status.ToString() +
                  " arkData="   + cmdData.serialized +
                  " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        // As with the other social callbacks, a missing subscriber drops the reply without error.
        if (ReceiveSocialNetworkGetDecoSetting != null)
        {
            ReceiveSocialNetworkGetDecoSetting(this, dataArgs);
        }
    }

    /// <summary>
    /// Reply handler for the received-deco history; on Ok the parsed data goes to
    /// ReceiveSocialNetworkGetRecDecoHistory.
    /// </summary>
    private void SocialGetRecDecoHistoryCallback(
                                                 string                  sArkType,
                                                 ArkClient.ResultStatus  status,
                                                 JSON                    cmdData,
                                                 string                  sSN,
                                                 WWW                     www,
                                                 JSON                    extraLocalData)
    {
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                           "SocialGetRecDecoHistoryCallback:" + 
                           " arkType="  + sArkType + 
                           " arkStatus=" + status.ToString() +
                           " error="  + www.error);
            return;
        }
        
        Debug.Log(
                  "SocialGetRecDecoHistoryCallback:" +
                  " sArkType="  + sArkType +
                  " arkStatus=" + status.ToString() +
                  " arkData="   + cmdData.serialized +
                  " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        if (ReceiveSocialNetworkGetRecDecoHistory != null)
        {
            ReceiveSocialNetworkGetRecDecoHistory(this, dataArgs);
        }
    }

    /// <summary>
    /// Only replies with an Ok status reach ReceiveNotifyPlayerRankEvent; failures leave its
    /// listeners with no call.
    /// </summary>
    private void NotifyPlayerRankCallback(
                                          string                  sArkType,
                                          ArkClient.ResultStatus  status,
                                          JSON                    cmdData,
                                          string                  sSN,
                                          WWW                     www,
                                          JSON                    extraLocalData)
    {
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                           "NotifyPlayerRankCallback:" + 
                           " arkType="  + sArkType + 
                           " arkStatus=" + status.ToString() +
                           " error="  + www.error);
            return;
        }
        
        Debug.Log(
                  "NotifyPlayerRankCallback:" +
                  " sArkType="  + sArkType +
                  " arkStatus=" + status.ToString() +
                  " arkData="   + cmdData.serialized +
                  " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        if (ReceiveNotifyPlayerRankEvent != null)
        {
            ReceiveNotifyPlayerRankEvent(this, dataArgs);
        }
    }

    /// <summary>
    /// Reply handler for announcements; the parsed data goes to ReceiveAnnounceEvent without being
    /// turned into typed args.
    /// </summary>
    private void AnnounceCallback(
        string                  sArkType,
        ArkClient.ResultStatus  status,
        JSON                    cmdData,
        string                  sSN,
        WWW                     www,
        JSON                    extraLocalData)
    {
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                "AnnounceCallback:" + 
                " arkType="  + sArkType + 
                " arkStatus=" + status.ToString() +
                " error="  + www.error);
            return;
        }
        
        Debug.Log(
            "AnnounceCallback:" +
            " sArkType="  + sArkType +
            " arkStatus=" + status.ToString() +
            " arkData="   + cmdData.serialized +
            " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        if (ReceiveAnnounceEvent != null)
        {
            ReceiveAnnounceEvent(this, dataArgs);
        }
    }

    /// <summary>
    /// The three jackpot callbacks differ only in their log tag and the event they raise: status,
    /// award or winner.
    /// </summary>
    private void GetJPStatusCallback(
                                          string                  sArkType,
                                          ArkClient.ResultStatus  status,
                                          JSON                    cmdData,
                                          string                  sSN,
                                          WWW                     www,
                                          JSON                    extraLocalData)
    {
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                "GetJPStatusCallback:" + 
                " arkType="  + sArkType + 
                " arkStatus=" + status.ToString() +
                " error="  + www.error);
            return;
        }
        
        Debug.Log(
            "GetJPStatusCallback:" +
            " sArkType="  + sArkType +
            " arkStatus=" + status.ToString() +
            " arkData="   + cmdData.serialized +
            " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        if (ReceiveJackpotStatus != null)
        {
            ReceiveJackpotStatus(this, dataArgs);
        }
    }

    /// <summary>
    /// On Ok the parsed data goes to ReceiveJackpotAward; on failure only the log is written.
    /// </summary>
    private void GetJPAwardCallback(
        string                  sArkType,
        ArkClient.ResultStatus  status,
        JSON                    cmdData,
        string                  sSN,
        WWW                     www,
        JSON                    extraLocalData)
    {
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                "GetJPAwardCallback:" + 
                " arkType="  + sArkType + 
                " arkStatus=" + status.ToString() +
                " error="  + www.error);
            return;
        }
        
        Debug.Log(
            "GetJPAwardCallback:" +
            " sArkType="  + sArkType +
            " arkStatus=" + status.ToString() +
            " arkData="   + cmdData.serialized +
            " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        if (ReceiveJackpotAward != null)
        {
            ReceiveJackpotAward(this, dataArgs);
        }
    }

    /// <summary>
    /// On Ok the parsed data goes to ReceiveJackpotWinner; on failure only the log is written.
    /// </summary>
    private void GetJPWinnerCallback(
        string                  sArkType,
        ArkClient.ResultStatus  status,
        JSON                    cmdData,
        string                  sSN,
        WWW                     www,
        JSON                    extraLocalData)
    {
        if (ArkClient.ResultStatus.Ok != status)
        {
            Debug.LogError(
                "GetJPWinnerCallback:" + 
                " arkType="  + sArkType + 
                " arkStatus=" + status.ToString() +
                " error="  + www.error);
            return;
        }
        
        Debug.Log(
            "GetJPWinnerCallback:" +
            " sArkType="  + sArkType +
            " arkStatus=" + status.ToString() +
            " arkData="   + cmdData.serialized +
            " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs dataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, dataArgs);
        
        if (ReceiveJackpotWinner != null)
        {
            ReceiveJackpotWinner(this, dataArgs);
        }
    }

    private void CmdCallback(
        string                  sArkType,
        ArkClient.ResultStatus  status,
        JSON                    cmdData,
        string                  sSN,
        WWW                     www,
        JSON                    extraLocalData)
    {
        // This generic callback only logs; it parses nothing and raises no event.
        if (status != ArkClient.ResultStatus.Ok)
        {
            // A failed status logs the www error, as the other callbacks do.
            Debug.LogError (
                "CmdCallback sendCmd callback: arkType=" + sArkType +
                " arkStatus=" + status.ToString () +
                " error=" + www.error);
        }
        else
        {
            // cmdData may be null here on an OK status, so it is checked before its serialized
            // text is read; the other callbacks read it without that check.
            if (cmdData == null)
            {
                // This branch logs the same fields as the one below except arkData.
                Debug.Log(
                    "CmdCallback:" +
                    " sArkType=" + sArkType +
                    " arkStatus=" + status.ToString () +
                    " sn=" + sSN, Debug.PrintLevel.all);
            }
            else
            {
                Debug.Log (
                    "CmdCallback:" +
                    " sArkType="  + sArkType +
                    " arkStatus=" + status.ToString () +
                    " arkData="   + cmdData.serialized +
                    " sn=" + sSN, Debug.PrintLevel.all);
            }
        }
    }
}
