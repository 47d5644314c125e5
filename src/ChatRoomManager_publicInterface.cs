/*
 * Holds the public side of the chat room manager: a lazily created single instance, read-only
 * views of its state, and the calls that start and end a chat session and send messages. Init must
 * run first, since it clears old data, binds the network and window, records both user IDs and
 * sets _isInited, which each send call checks; Dispose undoes this and detaches both reply
 * handlers. SendPushMessage follows the pull pattern of clearing a received flag, sending, and
 * subscribing a handler that detaches itself and sets the flag. In test mode, canned and echoed
 * messages go straight into the dictionary.
 */
using System;
using System.Collections.Generic;

public partial class ChatRoomManager : IDisposable
{
    #region Singleton Implement
    private static ChatRoomManager _instance = null;
    /// <summary>
    /// Created on first access and then reused; Dispose resets its fields but leaves this instance
    /// in place.
    /// </summary>
    public static ChatRoomManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChatRoomManager();
            }
            return _instance;
        }
    }
    #endregion Singleton Implement

    #region Interface

    #region Util
    public bool IsTestMode
    {
        get { return _isTestMode; }
    }
    #endregion Util

    #region Property
    /// <summary>
    /// Both return the live internal collections, so callers see later updates and any change they
    /// make alters the manager's own state.
    /// </summary>
    public IDictionary<double, MsgArgs> MsgDict
    {
        get { return _msgDict; }
    }
    public IList<MsgArgs> MsgList
    {
        get { return _msgList; }
    }
    public int TotalMsgNumAtServer
    {
        get { return _totalMsgNumAtServer; }
    }
    public bool IsRecvPushMsgRes
    {
        get { return _isRecvPushMsgRes; }
    }
    public bool IsRecvPullMsgRes
    {
        get { return _isRecvPullMsgRes; }
    }
    public string MyUserID
    {
        get { return _myUserID; }
    }
    public string TargetUserID
    {
        get { return _targetUserID; }
    }
    public string TargetNickname
    {
        get { return _targetNickname; }
    }
    public string TargetLevel
    {
        get { return _targetLevel; }
    }
    public string TargetFBID
    {
        get { return _targetFBID; }
    }
    public int DecorateCount
    {
        get { return _iDecorateCount; }
    }
    public bool IsInited
    {
        get { return _isInited; }
    }
    /// <summary>
    /// Highest time seen by the pull handler, kept across pulls until cleanData; it can differ from
    /// GetNewestMsgUnixTime, which scans the stored messages.
    /// </summary>
    public double NewestMsgUnixTime
    {
        get { return _newestMsgUnixTime; }
    }
    #endregion Property

    #region Opration
    public void Init(ChatRoomWindow window, string targetID)
    {
        // Clears messages and counters from any earlier session before the new IDs are set, so
        // entries from another chat are not merged in.
        cleanData();

        _isRecvPullMsgRes = false;
        _isRecvPushMsgRes = false;

        _network = NetworkConnt.Instance;
        _windowCtrl = window;
        _myUserID = PlayerData.Instance.m_sAutoID;
        _targetUserID = targetID;

        #region test mode
        if (_windowCtrl != null)
        {
            // Test mode is taken only from the window; with no window the previous value stays.
            _isTestMode = _windowCtrl.IsTestMode;
        }

        // Seeds three bot messages keyed 0, 1 and 2, leaving the counter at 3 for the next pull or
        // push.
        if (_isTestMode == true)
        {
            MsgArgs msg = new MsgArgs();
            msg.MsgContent = "Hi, I'm Test Bot";
            msg.MsgIndexAtServer = _testMsgCounter;
            msg.TimeStamp = DateTime.Now.ToString(); ;
            msg.UnixTime = DateTime.Now.Second;
            msg.Date = BaseFunc.GetDateString(DateTime.Now, true);
            msg.Time = BaseFunc.GetTimeString_12HourClock(DateTime.Now, false);
            msg.Type = MsgSenderTypes.Other;
            _msgDict.Add(_testMsgCounter, msg);
            _testMsgCounter++;

            msg = new MsgArgs();
            msg.MsgContent = "U r in TestMode now. If u say something, I'll copy ur word and say very very very very long long words";
            msg.MsgIndexAtServer = _testMsgCounter;
            msg.TimeStamp = DateTime.Now.ToString(); ;
            msg.UnixTime = DateTime.Now.Second;
            msg.Date = BaseFunc.GetDateString(DateTime.Now, true);
            msg.Time = BaseFunc.GetTimeString_12HourClock(DateTime.Now, false);
            msg.Type = MsgSenderTypes.Other;
            _msgDict.Add(_testMsgCounter, msg);
            _testMsgCounter++;

            msg = new MsgArgs();
            msg.MsgContent = "Let's try!";
            msg.MsgIndexAtServer = _testMsgCounter;
            msg.TimeStamp = DateTime.Now.ToString(); ;
            msg.Date = BaseFunc.GetDateString(DateTime.Now, true);
            msg.Time = BaseFunc.GetTimeString_12HourClock(DateTime.Now, false);
            msg.Type = MsgSenderTypes.Other;
            _msgDict.Add(_testMsgCounter, msg);
            _testMsgCounter++;
        }
        #endregion test mode

        // Set last, so the send calls stay no-ops until setup is done.
        _isInited = true;
    }

    public void Dispose()
    {
        cleanData();

        if (_network != null)
        {
            // Removing a freshly created delegate works because delegates for the same method and
            // target compare equal; it has no effect if nothing is attached.
            _network.ReceiveChatSystemPushMsgEvent -= new EventHandler(receivePushMessage);
            _network.ReceiveChatSystemPullMsgEvent -= new EventHandler(receivePullMessage);
        }
        _network = null;
        _windowCtrl = null;

        _myUserID = string.Empty;
        _targetUserID = string.Empty;
        _targetNickname = string.Empty;
        _targetFBID = string.Empty;
        _iDecorateCount = 0;
        _isInited = false;
    }

    public void SetTargetUserID(string id)
    {
        _targetUserID = id;
    }

    /// <summary>
    /// Scans every stored message for the smallest UnixTime, so 5, 3 and 9 give 3; an empty store
    /// returns -1.
    /// </summary>
    public double GetOldestMsgUnixTime()
    {
        double oldestUnixTime = Double.MaxValue;
        foreach (KeyValuePair<double, MsgArgs> kvp in _msgDict)
        {
            MsgArgs msg = kvp.Value;
            if (msg.UnixTime < oldestUnixTime)
            {
                oldestUnixTime = msg.UnixTime;
            }
        }
        if (oldestUnixTime == Double.MaxValue)
        {
            oldestUnixTime = -1;
        }
        return oldestUnixTime;
    }

    public double GetNewestMsgUnixTime()
    {
        double newestUnixTime = Double.MinValue;
        foreach (KeyValuePair<double, MsgArgs> kvp in _msgDict)
        {
            MsgArgs msg = kvp.Value;
            if (msg.UnixTime > newestUnixTime)
            {
                newestUnixTime = msg.UnixTime;
            }
        }
        // Only an empty store leaves Double.MinValue, so -1 marks that case as in
        // GetOldestMsgUnixTime.
        if (newestUnixTime == Double.MinValue)
        {
            newestUnixTime = -1;
        }
        return newestUnixTime;
    }

    public void SendPushMessage(string id, string msg)
    {
        if (_isInited == false)
        {
            return;
        }

        _isRecvPushMsgRes = false;
        #region test mode
        if (_isTestMode == true)
        {
            // Adds the sent text as an Own entry and an echo of it as an Other entry, so the
            // counter rises by two per send.
            MsgArgs selfMsg = new MsgArgs();
            selfMsg.MsgContent = msg;
            selfMsg.MsgIndexAtServer = _testMsgCounter;
            selfMsg.TimeStamp = DateTime.Now.ToString(); ;
            selfMsg.UnixTime = DateTime.Now.Second;
            selfMsg.Date = BaseFunc.GetDateString(DateTime.Now, true);
            selfMsg.Time = BaseFunc.GetTimeString_12HourClock(DateTime.Now, false);
            selfMsg.Type = MsgSenderTypes.Own;
            _msgDict.Add(_testMsgCounter, selfMsg);
            _testMsgCounter++;

            MsgArgs otherMsg = new MsgArgs();
            otherMsg.MsgContent = msg;
            otherMsg.MsgIndexAtServer = _testMsgCounter;
            otherMsg.TimeStamp = DateTime.Now.ToString(); ;
            otherMsg.UnixTime = DateTime.Now.Second;
            otherMsg.Date = BaseFunc.GetDateString(DateTime.Now, true);
            otherMsg.Time = BaseFunc.GetTimeString_12HourClock(DateTime.Now, false);
            otherMsg.Type = MsgSenderTypes.Other;
            _msgDict.Add(_testMsgCounter, otherMsg);
            _testMsgCounter++;

            // Called directly with null arguments; in test mode the handler only sets the received
            // flag.
            receivePushMessage(this, null);

        }
        #endregion test mode
        else if (_network != null)
        {
            _network.sendChatSystemPushMsg(id, msg);
            _network.ReceiveChatSystemPushMsgEvent += new EventHandler(receivePushMessage);
        }
    }
    #endregion Opration

    #region private method
    /// <summary>
    /// Resets messages and counters only; identities, handlers and _isInited are left for Init and
    /// Dispose to manage.
    /// </summary>
    private void cleanData()
    {
        _msgDict.Clear();
        _msgList.Clear();
        _totalMsgNumAtServer = 0;
        _newestMsgUnixTime = 0.0;
        _testMsgCounter = 0;
    }

    private void receivePushMessage(object o, EventArgs e)
    {
        #region test mode
        if (_isTestMode == true)
        {
            
        }
        #endregion test mode
        else if (_network != null)
        {
            // Detaches itself so each send has one handler attached for its single reply.
            _network.ReceiveChatSystemPushMsgEvent -= new EventHandler(receivePushMessage);
        }

        _isRecvPushMsgRes = true;
    }
    #endregion private method

    #endregion Interface
}
