/*
 * Declares the shared state of the chat room manager: seek-position keywords for pull requests,
 * the sender kind of a message, a message record that compares and orders by its Unix time, and
 * the fields that the other partial parts read and write. Messages are held twice, in a dictionary
 * for lookup by key and in a list that the pull handler rebuilds from that dictionary and sorts
 * oldest first for display.
 */
using System;
using System.Collections.Generic;

public partial class ChatRoomManager : IDisposable
{
    #region Seek position
    public const string SEEK_POS_UNREAD = "unread";
    public const string SEEK_POS_START = "start";
    public const string SEEK_POS_END = "end";
    #endregion Seek position

    #region Msg Sender Type
    public enum MsgSenderTypes { Own, Other };
    #endregion Msg Sender Type

    #region Msg Structure
    /// <summary>
    /// Two records count as equal, and compare as zero, when their UnixTime matches, whatever their
    /// content; List.Sort uses CompareTo, so a list of these sorts oldest first.
    /// </summary>
    public class MsgArgs : IEquatable<MsgArgs>, IComparable<MsgArgs>
    {

        public MsgSenderTypes Type;
        public int MsgIndexAtServer = 0;
        public string TimeStamp = string.Empty;
        public double UnixTime = 0;
        public string MsgContent = string.Empty;
        public string Date = string.Empty;
        public string Time = string.Empty;

        public bool Equals(MsgArgs other)
        {
            if (other == null)
            {
                return false;
            }
            if (this.UnixTime == other.UnixTime)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public int CompareTo(MsgArgs other)
        {
            if (other == null)
            {
                // A non-null record sorts after null.
                return 1;
            }
            if (this.UnixTime > other.UnixTime)
            {
                return 1;
            }
            else if (this.UnixTime < other.UnixTime)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }
    #endregion Msg Structure

    #region For test mode
    private bool _isTestMode = false;
    private int _totalMsgNumAtServer = 0;
    private bool _isRecvPushMsgRes = false;
    private bool _isRecvPullMsgRes = false;
    private int _iDecorateCount = 0;
    #endregion For test mode

    #region private data members
    /// <summary>
    /// In normal mode the key is the message's Unix time, so a later message with the same time
    /// replaces the stored one; in test mode Init and SendPushMessage key entries by the test
    /// counter instead.
    /// </summary>
    private Dictionary<double, MsgArgs> _msgDict = new Dictionary<double, MsgArgs>();// key: unix time
    private List<MsgArgs> _msgList = new List<MsgArgs>();
    #endregion private data members

    #region private members
    private NetworkConnt _network = null;
    private ChatRoomWindow _windowCtrl = null;
    private bool _isInited = false;
    private double _newestMsgUnixTime = 0.0;
    private int _testMsgCounter = 0;
    private bool _NeedRefreshMsgBubble = false;
    #endregion private members

    #region normal members (necessary for)
    private string _myUserID = string.Empty;
    private string _targetUserID = string.Empty;
    private string _targetNickname = string.Empty;
    private string _targetLevel = string.Empty;
    private string _targetFBID = string.Empty;
    #endregion normal members
}
