/*
 * Declares the argument objects NetworkConnt hands to its listeners when a server reply arrives,
 * along with the enums those replies use. Most classes only hold fields: a status code and
 * description where the reply has them, then the payload, either as raw IDictionary or IList data
 * or as fields already read out of it. Several subclasses add no fields at all, so a listener
 * tells one reply kind from another by runtime type while reading the shared fields. Collection
 * fields start empty at construction, so readers can iterate them without null checks. The raw
 * IDictionary and IList fields start null until something fills them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The types NetworkConnt hands its replies to its listeners in, and the small enums of its
/// protocol.
/// </summary>
public partial class NetworkConnt
{
    /// <summary>
    /// A listener gets both views of one reply in a single call, and both carry m_iCode and
    /// m_sDescribe, so the status can be read from either.
    /// </summary>
    public delegate void ConnectEventHandler(ReceiveCodeArgs codeArgs, ReceiveDataArgs dataArgs);

    /// <summary>The status of a reply (cmd_data.status): id and message.</summary>
    public class ReceiveCodeArgs : EventArgs
    {
        public int m_iCode;
        /// <summary>
        /// Starts empty rather than null, so it can be shown or compared without a null check.
        /// </summary>
        public string m_sDescribe = string.Empty;
        /// <summary>The cid of the command replied to.</summary>
        public uint m_uiCID;
    }

    /// <summary>A reply: its status and its data, an object (m_Data) or a list (m_ListData).</summary>
    public class ReceiveDataArgs : EventArgs
    {
        public int m_iCode;
        public string m_sDescribe = string.Empty;
        /// <summary>
        /// A reply whose data is an object fills m_Data, and one whose data is a list fills
        /// m_ListData; both start null, so a reader should test the one it expects.
        /// </summary>
        public IDictionary m_Data;
        public IList m_ListData;
        public IDictionary m_FeverData;
        /// <summary>
        /// Starts at ErrorCls.ErrorStr.Default, so a reply that sets no error still has a value to
        /// read.
        /// </summary>
        public ErrorCls.ErrorStr m_ErrorStr = ErrorCls.ErrorStr.Default;

        public ReceiveDataArgs()
        {
        }

        /// <summary>
        /// Sets only the code: m_sDescribe stays empty and the payload fields stay null.
        /// </summary>
        public ReceiveDataArgs(int iCode)
        {
            m_iCode = iCode;
        }
    }

    /// <summary>A fever game's next level (ENTER_FEVER_NEXT_LEVEL): fever_id and fever_map.</summary>
    public class ReceiveFeverNextLevelArgs : EventArgs
    {
        public int m_iCode;
        public string m_sDescribe = string.Empty;
        public IDictionary m_Data;
        public IDictionary m_FeverData;
    }

    /// <summary>The state a game starts in: whether a bonus game is pending.</summary>
    public class GameStateArgs
    {
        /// <summary>
        /// False by default, so a start that carries no bonus information reads as a game with no
        /// bonus pending.
        /// </summary>
        public bool m_bIsBonus;
    }

    /// <summary>A START_GAME reply for the machines of the original reel framework.</summary>
    public class ReceiveStartGameArgs : EventArgs
    {
        public int m_iCode;
        public IDictionary m_Data;
        /// <summary>
        /// Created here, so a fresh instance of this class or any subclass never has a null
        /// m_gameStateArgs.
        /// </summary>
        public GameStateArgs m_gameStateArgs = new GameStateArgs();
    }

    /// <summary>A START_GAME reply for the grid machines.</summary>
    public class ReceiveGridStartGameArgs : ReceiveStartGameArgs
    {
    }

    /// <summary>A START_GAME reply for the machines of the second framework: their fake reels too.</summary>
    public class ReceiveMGHostVer2StartGameArgs : ReceiveStartGameArgs
    {
        /// <summary>
        /// Three nested levels of short arrays, each level allocated on its own (jagged), so inner
        /// lengths may differ; null until the reply fills it.
        /// </summary>
        public short[][][] m_iFakeReels;
        public int m_iWheelNum;
        public int m_iFakeSymNum;
        public short[] m_iViewReels;
        public IDictionary m_ExtraInfo;
    }

    /// <summary>A tournament game's start (TOURNAMENT_ENTER_GAME).</summary>
    public class ReceiveTourStartGameArgs : ReceiveStartGameArgs
    {
    }

    /// <summary>
    /// Adds nothing to the grid start, so only its type marks a tournament. A type test for
    /// ReceiveGridStartGameArgs or ReceiveStartGameArgs also matches it, so type checks must test
    /// the most derived class first.
    /// </summary>
    public class ReceiveTourGridStartGameArgs : ReceiveGridStartGameArgs
    {
    }

    /// <summary>
    /// Likewise matches type tests for ReceiveMGHostVer2StartGameArgs and ReceiveStartGameArgs, so
    /// it must be tested before either of them.
    /// </summary>
    public class ReceiveTourVer2StartGameArgs : ReceiveMGHostVer2StartGameArgs
    {
    }

    public class ReceiveLoginFailArgs : EventArgs
    {
        public bool m_bIsShowCloseBtn;

        /// <summary>
        /// The only constructor, so whether the close button shows must be decided when the object
        /// is built.
        /// </summary>
        public ReceiveLoginFailArgs(bool bIsShowCloseBtn)
        {
            m_bIsShowCloseBtn = bIsShowCloseBtn;
        }
    }

    public class ReceiveUpdateArgs : EventArgs
    {
        public bool m_bIsMushBeUpdate;
        public string m_sInstallURL;

        /// <summary>
        /// There is no parameterless constructor, so m_bIsMushBeUpdate and m_sInstallURL are always
        /// supplied together.
        /// </summary>
        public ReceiveUpdateArgs(bool bIsMushBeUpdate, string sInstallURL)
        {
            m_bIsMushBeUpdate = bIsMushBeUpdate;
            m_sInstallURL = sInstallURL;
        }
    }

    /// <summary>
    /// Inherits the code, description and raw data of ReceiveDataArgs and adds the bonus figures as
    /// already-parsed numbers.
    /// </summary>
    public class ReceiveGetSpecialBonusArgs : ReceiveDataArgs
    {
        public double m_dAmount;
        public double m_dBalance;
        public int m_iSpBonusState;
        public int m_iSpBonusTime;
        public double m_dBoostedLeftTime;
    }

    /// <summary>The promotions of GET_PROMO_INFO, one entry per promotion in each list.</summary>
    public class ReceiveGetPromoInfoArgs : ReceiveDataArgs
    {
        /// <summary>
        /// All ten lists start empty and are filled in step, so index i in each one refers to the
        /// same promotion; adding to some lists but not to others would misalign every later entry.
        /// </summary>
        public List<Dictionary<int, object>> m_PromoActList = new List<Dictionary<int, object>>();
        public List<int> m_PromoIDList = new List<int>();
        public List<string> m_PromoViewType = new List<string>();
        public List<IDictionary> m_PromoData = new List<IDictionary>();
        public List<string> m_DecorateGiverID = new List<string>();
        public List<string> m_DecorateGiverNickName = new List<string>();
        public List<string> m_DecorateGiverFBID = new List<string>();
        public List<string> m_DecorateDecoName = new List<string>();
        public List<int> m_DecorateDecoPic = new List<int>();
        public List<string> m_DecorateMessage = new List<string>();
    }

    public class ReceiveGetCouponsArgs : ReceiveDataArgs
    {
        public IList m_CouponsList;
        public bool m_CollectSuccess;
        public IDictionary m_CollectDic;
    }

    public class ReceiveCollectCouponArgs : ReceiveGetCouponsArgs
    {
        /// <summary>
        /// The cid of the collect command, so a listener can match this reply to the request it
        /// sent.
        /// </summary>
        public uint m_uiCID;
    }

    /// <summary>The outcome of a gift sent to (or collected from) one friend.</summary>
    public class FriendGiftResult
    {
        /// <summary>
        /// Starts empty rather than null, so it can be compared or shown without a null check.
        /// </summary>
        public string m_sFrinedID = string.Empty;
        public bool m_bSuccess;
    }

    /// <summary>A SEND_GIFT reply: the result per friend.</summary>
    public class ReceiveFriendGiftArgs : EventArgs
    {
        public int m_iCode;
        public List<FriendGiftResult> m_FriendGiftList = new List<FriendGiftResult>();
        /// <summary>
        /// An empty array, not null, when it is not filled, so its Length can be read directly.
        /// </summary>
        public string[] m_sSuccessIDAry = new string[0];
    }

    /// <summary>A COLLECT_GIFT reply: the gifts collected.</summary>
    public class ReceiveCollectGiftArgs : ReceiveFriendGiftArgs
    {
    }

    public class ReceiveCheckFriendArgs : EventArgs
    {
        public int m_iCode;
        public string m_sDescribe = string.Empty;
        /// <summary>
        /// Both flags default to false, so an instance nothing has filled reads as neither sendable
        /// nor successful.
        /// </summary>
        public bool m_bCanSend;
        public bool m_bSuccess;
    }

    public class ReceiveSMSTransArgs : EventArgs
    {
        public int m_iCode;
        public string m_sDescribe = string.Empty;
        public string m_sOrderCode;
    }

    public class ReceiveCashItemArgs : EventArgs
    {
        public int m_iCode;
        public string m_sDescribe = string.Empty;
        public double dGetMoeny;
        public int m_iGetGem;
        public string m_sKey;
    }

    public class ReceiveGetCommodityInfoArgs : EventArgs
    {
        public IList m_CommodityList;
        public IDictionary m_SMSCommodityInfo;
    }

    /// <summary>The kinds of a promotion's view (view_type).</summary>
    public enum PromoViewType
    {
        /// <summary>
        /// Members take the implicit values 0 to 9 in declaration order, with NONE as 0; inserting
        /// or reordering members shifts every later value wherever these are cast to or from int.
        /// </summary>
        NONE,
        PERIOD_REWARD,
        VIP_REWARD,
        SPECIAL_REWARD,
        COMPLAIN_REWARD,
        RANK_REWARD_SINGLE_WIN,
        RANK_REWARD_TOTAL_WIN,
        RANK_REWARD_DAILY_CONTEST,
        RANK_REWARD_WEEKLY_CONTEST,
        SEND_DECORATION,
    }

    //////////////////////
    // chat              //
    //////////////////////
    public class ChatSystemMsgResArgs
    {
        public int Index;
        /// <summary>
        /// The time is held both as a Unix number and as the strings TimeStamp, Date and Time;
        /// nothing here keeps them in agreement, so whoever fills the object must set all of them.
        /// </summary>
        public double UnixTime;
        public string TimeStamp;
        public string Date;
        public string Time;
        public string SenderID;
        public string MsgContent;
    }

    public class ChatSystemPullMsgArgs : EventArgs
    {
        public bool IsLegal;
        public string TargetID;
        public string TargetFBID;
        public string TargetNickname;
        public int TargetLv;
        public int DecorateCount;
        public int TotalMsgNum;
        /// <summary>
        /// MsgRangeFrom and MsgRangeTo bound the part of the TotalMsgNum messages that MsgList
        /// holds; MsgList starts empty, so it can always be iterated.
        /// </summary>
        public int MsgRangeFrom;
        public int MsgRangeTo;
        public List<ChatSystemMsgResArgs> MsgList = new List<ChatSystemMsgResArgs>();
    }

    public class ChatSystemPushMsgArgs : EventArgs
    {
        public bool IsLegal;
    }

    //////////////////////
    // ticket games      //
    //////////////////////
    /// <summary>The three awards of the ticket games, in the order of the replies' lists.</summary>
    public enum AwardTypes
    {
        /// <summary>
        /// Coin, FreeSpin and Ticket take 0, 1 and 2, the order of the replies' award lists, and
        /// serve as keys in HistroyData.Award.
        /// </summary>
        Coin,
        FreeSpin,
        Ticket,
    }

    /// <summary>The player's state a ticket game reply carries.</summary>
    public class TicketUserInfo
    {
        public int Level;
        public double Exp;
        public double Balance;
        public int Ticket;
    }

    /// <summary>A winner in a ticket game's history.</summary>
    public class HistroyData
    {
        public string UserID;
        public string FBID;
        public string NickName;
        /// <summary>
        /// Keyed by award type; an award missing from the dictionary should be read with
        /// TryGetValue, because the indexer throws KeyNotFoundException on a missing key.
        /// </summary>
        public Dictionary<AwardTypes, int> Award = new Dictionary<AwardTypes, int>();
    }

    public class HistoryInfoArgs : EventArgs
    {
        public bool Islegal;
        public List<HistroyData> Winners = new List<HistroyData>();
    }

    /// <summary>A reply of the god-of-wealth box game, by its game_state.</summary>
    public class GodGameArgs : EventArgs
    {
        /// <summary>
        /// Every field is typed object so any value the reply holds can be stored; readers must
        /// cast, and a wrong cast throws InvalidCastException.
        /// </summary>
        public string ProtocolID;
        public object game_state;
        public object OddsInfo;
        public object TotalWin;
        public object BoxItems;
        public object GodCnt;
        public object OpenItem;
    }

    /// <summary>One grid of a scratch card.</summary>
    public class ScratchGrid
    {
        public bool IsOpened;
        public string BonusLetter;
        public int Balance;
        public int Ticket;
    }

    public class ScratchGameInfoArgs : EventArgs
    {
        public bool Islegal;
        public int Bet;
        public int Bonus;
        public double BestBalance;
    }

    public class ScratchCardArgs : EventArgs
    {
        public bool Islegal;
        /// <summary>
        /// Created here, as in MarioSpinArgs, so UserInfo is never null on a new instance.
        /// </summary>
        public TicketUserInfo UserInfo = new TicketUserInfo();
        public string CollectBonus;
        public int BonusBalance;
        public int BonusTicket;
        public bool UpdateHistoryInfo;
        public List<string> CardList = new List<string>();
        public string CardSerialNumber;
        public int CardBalance;
        public int CardTicket;
        public int TotalBet;
        public double BestBalance;
        public List<ScratchGrid> Grids = new List<ScratchGrid>();
    }

    /// <summary>
    /// Inherits every card field; the user-info, select-card and select-grid replies are told apart
    /// only by these subclasses and their few added flags.
    /// </summary>
    public class ScratchUserInfoArgs : ScratchCardArgs
    {
        public bool IsNewGame;
        public bool IsDoubleUp;
    }

    public class ScratchSelectCardArgs : ScratchCardArgs
    {
    }

    public class ScratchSelectGridArgs : ScratchCardArgs
    {
        public bool IsSuperWin;
    }

    public class ScratchCollectAwardArgs : EventArgs
    {
        public bool Islegal;
        public int Balance;
        public int Ticket;
        public bool IsBigWin;
        public bool IsMegaWin;
        public List<ScratchGrid> Grids = new List<ScratchGrid>();
    }

    public class MarioStartGameArgs : EventArgs
    {
        public bool Islegal;
        public double Bet;
        public List<double> BetInfo = new List<double>();
        /// <summary>
        /// One odds list per award, in the AwardTypes order of coin, free spin and ticket.
        /// </summary>
        public List<int> OddsCoinList = new List<int>();
        public List<int> OddsFreeSpinList = new List<int>();
        public List<int> OddsTicketList = new List<int>();
        public int ChanceVer;
        public List<HistroyData> HistoryList = new List<HistroyData>();
        public bool IsRecover;
        public bool IsDoubleUp;
        public double WinValue;
        public int AwardIndex;
    }

    public class MarioSpinArgs : EventArgs
    {
        public bool IsLegal;
        public TicketUserInfo UserInfo = new TicketUserInfo();
        public int HitIndex;
        public int HitAwardCoin;
        public int HitAwardFreeSpin;
        public int HitAwardTicket;
        public List<HistroyData> HistoryList = new List<HistroyData>();
    }
}
