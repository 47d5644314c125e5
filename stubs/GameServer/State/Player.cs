// Stand-in for the game's servers: one player's state as the stand-in keeps it (balance, level, VIP, social, game progress).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal sealed class Player
    {
        // --- account ---
        public string ArkId;
        public string InviteCode;
        public string ArkToken;
        public string PrevArkToken;        // the token an auth replaced: still taken for a short while (commands sent while reconnecting)
        public long PrevArkTokenUntil;     // unix seconds
        public string FromType;
        public string FromId;
        public string Cookie;
        public string CompanyKey;
        public string ThirdPartyId = string.Empty;   // facebook id when bound
        public string Nickname;
        public string FirstName = string.Empty;
        public string LastName = string.Empty;
        public string Country = "US";
        public int Gender;
        public string Birthday = string.Empty;
        public string Lang = "en";
        public long LoginCount;

        // --- wallet and progress ---
        public double Balance;
        public int Ticket = 50;                  // gems
        public int PkTicket;
        public int Level = 1;
        public double Exp;
        public int VipType;                      // 0-based VIP tier
        public int VipPoint;
        public long SpinTimes;
        public double MaxSingleWin;
        public double TotalWin;
        public double MaxBonusWin;
        public double TotalBet;
        public int TutorialState;
        public int ForcedTrigger;                // a test's hook: what the next SPIN starts (the dev_mode values), once
        public bool PlainSpins;                  // a test's hook: a spin not forced starts no round
        public bool ForcedJackpot;               // a test's hook: the next paid spin hits the mega jackpot, once
        public int TutorialStep;
        public Dictionary<int, int> Props = new Dictionary<int, int>();

        // --- timed rewards ---
        public long SpBonusReadyAt;              // unix seconds when the special bonus can be collected
        public int SpBonusStars;                 // special bonus stars toward the daily game wheel
        public long DailyBonusDay = -1;          // day number of the last daily bonus
        public int DailyBonusStreak;
        public bool NewbiePackTaken;
        public HashSet<string> TakenLinkRewards = new HashSet<string>();
        public HashSet<string> TakenInviteRewards = new HashSet<string>();

        // --- social ---
        public HashSet<string> Friends = new HashSet<string>();
        public HashSet<string> RequestsSent = new HashSet<string>();      // waiting for the other side
        public HashSet<string> RequestsReceived = new HashSet<string>();  // waiting for me
        public HashSet<string> Blacklist = new HashSet<string>();
        public List<Gift> Gifts = new List<Gift>();
        public Dictionary<string, long> GiftSentDay = new Dictionary<string, long>();
        public int[] GiftCollected = new int[4];   // per gift type (gift_tid 0..3): collected today, counted as the client does (5 a gift)
        public long GiftDay = -1;
        public List<Coupon> Coupons = new List<Coupon>();
        public List<Present> Presents = new List<Present>();
        public int TodayDecoAmount;
        public long DecoDay = -1;
        public int TotalSendDeco;
        public int TotalRecDeco;
        public List<JsonObject> DecoHistory = new List<JsonObject>();
        public List<string> FacebookInviteNames = new List<string>();
        public bool ChatEnabled = true;
        public Dictionary<string, int> ChatRead = new Dictionary<string, int>();
        public HashSet<string> HiddenChats = new HashSet<string>();

        // --- notices, passes, sessions ---
        public List<JsonObject> PendingPromos = new List<JsonObject>();
        public List<PeriodPass> PeriodPasses = new List<PeriodPass>();
        public long AdvertDay = -1;              // day number the gem advert was last shown
        public List<TourReward> TourRewards = new List<TourReward>();
        public Dictionary<string, JackpotWin> JackpotCards = new Dictionary<string, JackpotWin>();
        public string SessionId;
        public int SessionSn;
        public double PlaySeconds;
        public Dictionary<string, int> LogCounts = new Dictionary<string, int>();

        // --- slot session ---
        public Slots.SlotSession Slot;

        // --- other games ---
        public Dictionary<string, JsonObject> MiniGames = new Dictionary<string, JsonObject>();
        public Dictionary<string, Commands.TicketState> Tickets = new Dictionary<string, Commands.TicketState>();
        public string ScratchLetters = string.Empty;
        public Treasure.TreasureState Treasure;
        public Tournament.TourState Tour;                           // the ticket being played
        public List<Tournament.TourState> TourHistory = new List<Tournament.TourState>();
        public Systems.FishAccount Fish;
        public Dictionary<string, double> ContestPoints = new Dictionary<string, double>();   // by contest sn (day / week)
        public Dictionary<string, int> ContestGames = new Dictionary<string, int>();
        public Dictionary<string, (int, double)> LastRankSeen = new Dictionary<string, (int, double)>();
        public Dictionary<string, double> RaceScores = new Dictionary<string, double>();     // by race sn
        public Dictionary<string, double> RaceBets = new Dictionary<string, double>();       // by race sn: the bets its pool takes a share of
        public Dictionary<string, int> RaceLevels = new Dictionary<string, int>();          // by race sn: the contest level raced at
        public HashSet<string> RacePaid = new HashSet<string>();
        public HashSet<string> ContestPaid = new HashSet<string>();                         // daily and weekly contests settled

        public static long Day(long unixSec) => unixSec / 86400;
        public static long Today => Day(World.NowSec);

        // ---------------------------------------------------------------- levels and bets

        /// <summary>Cumulative exp at which a level starts: 0, 1000, 3000, 6000, ...</summary>
        public static double LevelStartExp(int level) => 500.0 * level * (level - 1);

        public static double LevelReward(int level) => 1000.0 * level;

        /// <summary>The bet ladder: bet_id i+1 is worth BetValues[i] per line (the client's BetList).</summary>
        public static readonly int[] BetValues = { 5, 10, 25, 50, 100, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 400000, 600000, 800000, 1000000 };

        public static int MaxBetIdForLevel(int level) => Math.Min(BetValues.Length, 3 + level / 3);

        public int MaxBetId => Math.Min(BetValues.Length, MaxBetIdForLevel(Level) + VipType);

        public static int BetValue(int betId) => betId >= 1 && betId <= BetValues.Length ? BetValues[betId - 1] : 0;

        /// <summary>VIP tiers by accumulated points.</summary>
        public static readonly int[] VipThresholds = { 0, 100, 500, 2000, 10000, 50000, 200000 };

        public void AddVipPoints(int points)
        {
            int before = VipType;
            VipPoint += Math.Max(0, points);
            while (VipType + 1 < VipThresholds.Length && VipPoint >= VipThresholds[VipType + 1]) VipType++;
            if (VipType > before) GiftSaleEnds["vip_level_up"] = World.NowSec + 86400;
        }

        /// <summary>The special-sale gifts a level-up opens for a day: event (vip_level_up, game_level_up) to the second it ends.</summary>
        public readonly Dictionary<string, long> GiftSaleEnds = new Dictionary<string, long>();

        /// <summary>Seconds left of the player's special-sale gift of the event (the birthday's lasts the day); 0: none open.</summary>
        public long GiftSaleLeft(string evt)
        {
            long now = World.NowSec;
            if (evt == "birthday")
                return DateTime.TryParseExact(Birthday, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out var day)
                    && day.Year > 1 && day.ToString("MMdd") == DateTimeOffset.FromUnixTimeSeconds(now).ToString("MMdd") ? 86400 - now % 86400 : 0;
            return GiftSaleEnds.TryGetValue(evt, out var end) ? Math.Max(0, end - now) : 0;
        }

        /// <summary>Adds exp; returns the levels gained (each pays its level reward into the balance).</summary>
        public List<int> AddExp(double exp)
        {
            var gained = new List<int>();
            Exp += Math.Max(0, exp);
            while (Exp >= LevelStartExp(Level + 1))
            {
                Level++;
                gained.Add(Level);
                Balance += LevelReward(Level);
                GiftSaleEnds["game_level_up"] = World.NowSec + 86400;
            }
            return gained;
        }

        public void ResetDailyCounters()
        {
            long today = Today;
            if (DecoDay != today) { DecoDay = today; TodayDecoAmount = 0; }
            if (GiftDay != today) { GiftDay = today; GiftCollected = new int[4]; }
        }

        // ---------------------------------------------------------------- reply pieces

        public JsonObject ThirdPartyInfo() => string.IsNullOrEmpty(ThirdPartyId)
            ? new JsonObject { ["type"] = FromType == "facebook" ? "facebook" : "guest", ["id"] = FromType == "facebook" ? FromId : string.Empty, ["name"] = Nickname }
            : new JsonObject { ["type"] = "facebook", ["id"] = ThirdPartyId, ["name"] = Nickname };

        public string FbId => FromType == "facebook" ? FromId : ThirdPartyId;

        public JsonObject Vip() => new JsonObject { ["vip_type"] = VipType, ["vip_point"] = VipPoint };

        /// <summary>The user_info block that spin, bonus, fever and store replies carry.</summary>
        public JsonObject UserInfo() => new JsonObject
        {
            ["level"] = Level,
            ["exp"] = Exp,
            ["balance"] = Balance,
            ["ticket"] = Ticket,
            ["ticket_balance"] = Ticket,
            ["vip"] = Vip(),
        };

        /// <summary>exp_range: [start exp of this level, start exp of the next, start exp of the one after].</summary>
        public JsonArray ExpRange() => Js.Doubles(new[] { LevelStartExp(Level), LevelStartExp(Level + 1), LevelStartExp(Level + 2) });

        public JsonArray BetInfo() => Js.List(BetValues.Select((v, i) => (JsonNode)new JsonObject { ["bet_id"] = i + 1, ["value"] = v }));

        /// <summary>
        /// sp_bonus_state as the client reads it: [stars collected, seconds to the next collect (-1: the five stars are
        /// there, the daily game is open), the bonus amount, boosted seconds left].
        /// </summary>
        public JsonArray SpBonusState()
        {
            long left = Math.Max(0, SpBonusReadyAt - World.NowSec);
            return Js.Doubles(new double[] { SpBonusStars, SpBonusStars >= 5 ? -1 : left, SpecialBonusAmount(), 0 });
        }

        /// <summary>The daily game is open at five stars: the fifth is the wait after the fourth collect (or its collect).</summary>
        public bool SpGameOpen => SpBonusStars >= 5 || SpBonusStars == 4 && SpBonusReadyAt <= World.NowSec;

        public double SpecialBonusAmount() => 2000 + 500.0 * Level + 1000.0 * VipType;

        public JsonObject NameBlock() => new JsonObject { ["firstname"] = FirstName, ["lastname"] = LastName, ["nickname"] = Nickname };

        /// <summary>A short public view of a player, as friend lists and rank lists show it.</summary>
        public JsonObject PublicView() => new JsonObject
        {
            ["user_id"] = ArkId,
            ["nickname"] = Nickname,
            ["fb_id"] = FbId,
            ["level"] = Level,
            ["country"] = Country,
            ["vip_level"] = VipType,
            ["third_party_info"] = ThirdPartyInfo(),
        };
    }

    internal sealed class Gift
    {
        public string Uid;
        public string FromId;
        public int Tid;          // gift type id
        public int Amount;       // coins
        public long Time;
    }

    internal sealed class Coupon
    {
        public string Id;
        public double Coin;
        public string FromId;
        public long ExpireAt;
    }

    /// <summary>A present waiting in RECEIVE_PRESENT (ticket-to-coin gifts from other players).</summary>
    internal sealed class Present
    {
        public string GiverId;
        public double Coin;
        public int Ticket;
        public int GiftType;
    }
}
