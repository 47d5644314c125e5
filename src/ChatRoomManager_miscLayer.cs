/*
 * Requests a range of messages from the network layer, merges the reply into the message store,
 * and lets the view poll a flag to redraw bubbles. SendPullMessage clears the received flag, sends
 * the request and subscribes receivePullMessage, which unsubscribes itself once the reply is
 * handled; in test mode the handler is called at once with no network traffic. When anything
 * changed, the handler rebuilds the sorted list and raises the refresh flag, which
 * RefreshMsgBubble clears after passing the list to the window. Blacklist calls pass straight to
 * the network once Init has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class ChatRoomManager : IDisposable
{
    public void SendPullMessage(string id, string seekPos, int backwardMsgNum, int forwardMsgNum)
    {
        if (_isInited == false)
        {
            return;
        }

        // Cleared before the request so callers polling IsRecvPullMsgRes wait for this reply; the
        // handler sets it back to true.
        _isRecvPullMsgRes = false;
        #region test mode
        if (_isTestMode == true)
        {
            NetworkConnt.ChatSystemPullMsgArgs args = new NetworkConnt.ChatSystemPullMsgArgs();
            args.IsLegal = true;
            // Asks for the last three test entries: after Init the counter is 3, giving the range
            // 1 to 3.
            args.MsgRangeFrom = _testMsgCounter - 2;
            args.MsgRangeTo = _testMsgCounter;
            args.TargetID = _targetUserID;

            receivePullMessage(this, args);
        }
        #endregion test mode
        else
        {

            _NeedRefreshMsgBubble = false;
            if (_network != null)
            {
                _network.sendChatSystemPullMsg(id, seekPos, backwardMsgNum, forwardMsgNum);
                // The handler is attached after the request is sent and removes itself on reply,
                // so each request leaves one subscription for its one reply.
                _network.ReceiveChatSystemPullMsgEvent += new EventHandler(receivePullMessage);
            }
        }
    }

    private void receivePullMessage(object o, EventArgs e)
    {
        #region test mode
        if (_isTestMode == true)
        {
            NetworkConnt.ChatSystemPullMsgArgs args = e as NetworkConnt.ChatSystemPullMsgArgs;
            // In test mode entries are added to the dictionary directly, so a count mismatch with
            // the list is the only sign that the list must be rebuilt.
            bool isNewMsgComing = (_msgList.Count == _msgDict.Count) ? false : true;
            if (isNewMsgComing)
            {
                _targetFBID = args.TargetFBID;
                _targetNickname = args.TargetNickname;
                _iDecorateCount = args.DecorateCount;
                _targetLevel = args.TargetLv.ToString();

                _msgList.Clear();
                foreach (KeyValuePair<double, MsgArgs> kvp in _msgDict)
                {
                    _msgList.Add(kvp.Value);
                }
                _msgList.Sort();
                _NeedRefreshMsgBubble = true;
            }
            _totalMsgNumAtServer = _testMsgCounter;
        }
        #endregion test mode
        else
        {
            NetworkConnt.ChatSystemPullMsgArgs args = e as NetworkConnt.ChatSystemPullMsgArgs;
            // Any other event argument type returns here, before the handler unsubscribes or sets
            // the received flag.
            if (args == null)
            {
                return;
            }
            if (args.IsLegal == true)
            {
                _targetFBID = args.TargetFBID;
                _targetNickname = args.TargetNickname;
                _iDecorateCount = args.DecorateCount;
                _targetLevel = args.TargetLv.ToString();
                _totalMsgNumAtServer = args.TotalMsgNum;

                bool isAddNewMsg = false;
                for (int i = 0; i < args.MsgList.Count; i++)
                {
                    NetworkConnt.ChatSystemMsgResArgs msgArgs = args.MsgList[i];
                    double unixTime = msgArgs.UnixTime;
                    bool isNewestMsgComing = false;

                    if (unixTime > _newestMsgUnixTime)
                    {
                        _newestMsgUnixTime = unixTime;
                        isNewestMsgComing = true;
                    }
                    int msgIndex = msgArgs.Index;
                    bool isThisMsgExist = _msgDict.ContainsKey(unixTime);

                    // A message is stored only when its time is not yet a key or it is the newest
                    // seen so far; for example with 100 stored, an incoming 105 is added and
                    // becomes the newest, while a repeat of 100 is skipped.
                    if (!isThisMsgExist || isNewestMsgComing)
                    {
                        MsgArgs pair = new MsgArgs();
                        // A sender ID equal to the ID taken from PlayerData in Init marks the
                        // message Own.
                        if (msgArgs.SenderID == _myUserID)
                        {
                            pair.Type = MsgSenderTypes.Own;
                        }
                        else
                        {
                            pair.Type = MsgSenderTypes.Other;
                        }
                        pair.MsgIndexAtServer = msgIndex;
                        pair.TimeStamp = msgArgs.TimeStamp;
                        pair.UnixTime = msgArgs.UnixTime;
                        pair.MsgContent = msgArgs.MsgContent;
                        pair.Date = msgArgs.Date;
                        pair.Time = msgArgs.Time;

                        if (isThisMsgExist)
                        {
                            _msgDict[pair.UnixTime] = pair;
                        }
                        else
                        {
                            _msgDict.Add(pair.UnixTime, pair);
                        }
                        isAddNewMsg = true;
                    }
                }
                if (isAddNewMsg)
                {
                    // The list is rebuilt from the whole dictionary rather than patched, then
                    // sorted by UnixTime through MsgArgs.CompareTo so it runs oldest first.
                    _msgList.Clear();
                    foreach (KeyValuePair<double, MsgArgs> pair in _msgDict)
                    {
                        _msgList.Add(pair.Value);
                    }
                    _msgList.Sort();
                    _NeedRefreshMsgBubble = true;
                }
            }
            else
            {
                Debug.LogError("[ChatRoomManager] [ReceivePullMessage] PULL_MSG cmd is illegal");
            }

            if (_network != null)
            {
                // Runs whether or not the reply was legal, so a rejected pull does not leave the
                // handler attached.
                _network.ReceiveChatSystemPullMsgEvent -= new EventHandler(receivePullMessage);
            }
        }

        _isRecvPullMsgRes = true;
    }

    public bool NeedRefreshMsgBubble
    {
        get { return _NeedRefreshMsgBubble; }
    }

    public void RefreshMsgBubble()
    {
        if (_windowCtrl != null)
        {
            _windowCtrl.RefreshMsgBubble(_msgList);
        }
        _NeedRefreshMsgBubble = false;
    }

    public void SetBlacklist(string id)
    {
        if (_isInited == false)
        {
            return;
        }
        // _network is set by Init, which also sets _isInited, so the guard above covers this call
        // until Dispose clears both.
        _network.sendAddBlackFriend(id);
    }

    public void UnsetBlacklist(string id)
    {
        if (_isInited == false)
        {
            return;
        }
        _network.sendDelBlackFriend(id);
    }
}
