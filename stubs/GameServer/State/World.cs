// Stand-in for the game's servers: everything the stand-in keeps in memory (accounts, players, sessions, orders, shared pools).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    internal sealed class World
    {
        public readonly object Sync = new object();
        public readonly ServerOptions Options;
        public readonly Random Rng;
        public string BaseUrl;
        public int SocketPort;

        /// <summary>The HMAC key that GET {ark} hands out; requests are signed with it.</summary>
        public readonly string ArkKey;

        /// <summary>Ark accounts by "from_type:from_id".</summary>
        public readonly Dictionary<string, string> AccountsByFrom = new Dictionary<string, string>();
        public readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
        public readonly Dictionary<string, Order> Orders = new Dictionary<string, Order>();
        public readonly List<(string Name, int Status)> CommandLog = new List<(string, int)>();
        public readonly List<string> RequestLog = new List<string>();

        /// <summary>Records one answered request (callers hold Sync or not; this takes it).</summary>
        public void Note(string line)
        {
            lock (Sync) RequestLog.Add(line);
            try { Options.Log?.Invoke(line); } catch (Exception) { }
        }

        /// <summary>Company accounts (IGSID) by lower-case account name.</summary>
        public readonly Dictionary<string, CompanyAccount> CompanyAccounts = new Dictionary<string, CompanyAccount>();

        /// <summary>Shared jackpot pools by pool id, grown by bets and paid out on a jackpot hit.</summary>
        public readonly Dictionary<string, double> Jackpots = new Dictionary<string, double>();
        public readonly List<JackpotWin> JackpotWinners = new List<JackpotWin>();
        // the ranks each global rank (sort, range) last answered, by player: the next answer's rank_variation
        public readonly Dictionary<(int Sort, int Range), Dictionary<string, int>> RanksShown = new Dictionary<(int, int), Dictionary<string, int>>();

        /// <summary>Stock left of each sale offer (flash sale, resale ...) in this clock hour, the hour a sale runs for; used up by committed purchases.</summary>
        public readonly Dictionary<string, int> SaleStocks = new Dictionary<string, int>();
        public const int SaleStockSize = 100;
        long _saleHour;

        public int SaleStock(string saleId)
        {
            if (string.IsNullOrEmpty(saleId)) return 0;
            if (_saleHour != NowSec / 3600) { _saleHour = NowSec / 3600; SaleStocks.Clear(); }   // a new hour's sale: full stock
            return SaleStocks.TryGetValue(saleId, out var n) ? n : SaleStockSize;
        }

        public void UseSaleStock(string saleId) => SaleStocks[saleId] = System.Math.Max(0, SaleStock(saleId) - 1);

        /// <summary>Chat threads by "idA|idB" (ordinal order).</summary>
        public readonly Dictionary<string, List<Commands.ChatMessage>> Chats = new Dictionary<string, List<Commands.ChatMessage>>();
        public double LastChatTime;     // chat timestamps are Unix seconds with a fraction, distinct per message

        public readonly Dictionary<string, Tournament.PkBattleState> PkBattles = new Dictionary<string, Tournament.PkBattleState>();
        public readonly List<string> PkWinners = new List<string>();

        public readonly List<(string Game, string ArkId, double Coin, int Ticket)> TicketWinners = new List<(string, string, double, int)>();

        /// <summary>Big catches of the fish game, for the marquees.</summary>
        public readonly List<(string Nickname, int Vip, string Text)> FishCatches = new List<(string, int, string)>();

        /// <summary>The fish game's daily rank: coins won per (day, ark id).</summary>
        public readonly Dictionary<(long Day, string ArkId), double> FishDaily = new Dictionary<(long, string), double>();
        public readonly HashSet<(long Day, string ArkId)> FishDailyPaid = new HashSet<(long, string)>();

        public List<(string ArkId, double Score)> FishRanking(long day) =>
            FishDaily.Where(kv => kv.Key.Day == day).OrderByDescending(kv => kv.Value).ThenBy(kv => kv.Key.ArkId).Select(kv => (kv.Key.ArkId, kv.Value)).ToList();

        public readonly List<Fish.FishTable> FishTableList = new List<Fish.FishTable>();

        public long NextArkId = 10000001;
        public long NextSerial = 1;

        public World(ServerOptions options)
        {
            Options = options;
            Rng = options.Seed.HasValue ? new Random(options.Seed.Value) : new Random();
            ArkKey = RandomHex(16);
            Slots.SlotCatalog.Init(options.GameAssembly);
        }

        public string RandomHex(int bytes)
        {
            var b = new byte[bytes];
            Rng.NextBytes(b);
            return Convert.ToHexString(b).ToLowerInvariant();
        }

        public long Serial() => NextSerial++;

        public static long NowMs => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ClockShift * 1000;
        public static long NowSec => DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ClockShift;
        // Seconds the server's clock runs ahead of (or behind) the real one: Server.SetClockInHour, a test's hook.
        public static long ClockShift;

        public Player CreatePlayer(string fromType, string fromId)
        {
            var p = new Player()
            {
                ArkId = (NextArkId++).ToString(),
                InviteCode = RandomHex(8),
                FromType = fromType,
                FromId = fromId,
                Balance = Options.StartBalance,
            };
            p.Nickname = "Player" + p.ArkId.Substring(p.ArkId.Length - 4);
            Players[p.ArkId] = p;
            AccountsByFrom[fromType + ":" + fromId] = p.ArkId;
            return p;
        }

        public Player Find(string arkId) => arkId != null && Players.TryGetValue(arkId, out var p) ? p : null;

        public double JackpotPool(string id, double seed)
        {
            if (!Jackpots.TryGetValue(id, out var v)) { v = seed; Jackpots[id] = v; }
            return v;
        }
    }

    internal sealed class Order
    {
        public string Id;
        public long Serial;
        public string ArkId;
        public string PayId;
        public string PayType;
        public Store.Product Product;
        public bool Paid;
        public bool Committed;
        public string Event;
        public string FlashSaleId;
        public string BoxId;
    }

    internal sealed class CompanyAccount
    {
        public string ArkPasswordHash;   // the Ark password (dalverex/change), hashed by the client
        public string Account;
        public string PasswordHash;
        public string UserId;
        public string AccessToken;
    }

    internal sealed class JackpotWin
    {
        public string ArkId;
        public string Nickname;
        public string JpType;
        public int GameId;
        public double Award;
        public long Time;
    }

    internal static class Hash
    {
        public static string HmacSha1Hex(string key, string data)
        {
            using var h = new HMACSHA1(Encoding.UTF8.GetBytes(key ?? string.Empty));
            return Convert.ToHexString(h.ComputeHash(Encoding.UTF8.GetBytes(data ?? string.Empty))).ToLowerInvariant();
        }

        public static string Md5Hex(byte[] data) => Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant();

        public static string Sha256Hex(string s) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
    }
}
