// Stand-in for the game's servers: the entry point that the host example and the tests start in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

namespace GameServer
{
    /// <summary>Settings the host hands to <see cref="Server.Start"/>.</summary>
    public sealed class ServerOptions
    {
        /// <summary>
        /// The key setting of website.sc. The body is Base64(IV || AES-256-CBC(json)) with the key
        /// SHA-256(UTF-8(ConfigKey)); the client's setting must hold the same string.
        /// </summary>
        public string ConfigKey { get; set; } = string.Empty;

        /// <summary>The game code written into website.sc (the client's default is "pig").</summary>
        public string GameCode { get; set; } = "pig";

        /// <summary>Seed of the stand-in's random draws (reel stops, picks); null draws a fresh seed.</summary>
        public int? Seed { get; set; }

        /// <summary>Coins a new player starts with.</summary>
        public double StartBalance { get; set; } = 500000;

        /// <summary>The app version the store offers (announce_status.sc's and LOGIN's update_info); a client below it is asked to update. Null offers none.</summary>
        public string LatestVersion { get; set; }

        /// <summary>The servers are down for maintenance: announce_status.sc's status says so (2) with its message.</summary>
        public bool Maintenance { get; set; }

        /// <summary>Receives one line per answered request (config file, Ark endpoint, command with its status).</summary>
        public Action<string> Log { get; set; }

        /// <summary>
        /// The game's assembly, where the G*_DataSet classes hold the reel strips, pay lines and pay
        /// table. Null looks for an assembly named Assembly-CSharp among those loaded.
        /// </summary>
        public Assembly GameAssembly { get; set; }
    }

    /// <summary>
    /// A running stand-in: HTTP on 127.0.0.1 (config files, Ark endpoints, account service, patch
    /// and content files) and the fish game's table socket, each on a free port.
    /// </summary>
    public sealed class Server : IDisposable
    {
        readonly HttpHost _http;
        readonly Fish.FishSocketServer _socket;

        internal World World { get; }

        /// <summary>The HTTP root, e.g. "http://127.0.0.1:PORT/". The client's cloud setting points here.</summary>
        public string BaseUrl { get; }

        /// <summary>The Ark URL that website.sc names as ArkHost.</summary>
        public string ArkUrl => BaseUrl + "ark/";

        public int Port { get; }

        /// <summary>The fish game's table socket (4-byte big-endian length, then UTF-8 payload).</summary>
        public int SocketPort => _socket.Port;

        Server(ServerOptions options)
        {
            World = new World(options ?? new ServerOptions());
            _socket = new Fish.FishSocketServer(World);
            World.SocketPort = _socket.Port;
            _http = HttpHost.StartOnFreePort(World, out int port);
            Port = port;
            BaseUrl = "http://127.0.0.1:" + port + "/";
            World.BaseUrl = BaseUrl;
        }

        /// <summary>Binds 127.0.0.1 on free ports and starts answering.</summary>
        public static Server Start(ServerOptions options = null) => new Server(options);

        /// <summary>
        /// The billing side of a purchase: marks an order made by MAKE_ORDER as paid, so that the
        /// game's COMMIT_PURCHASE for it succeeds. Returns false for an unknown order.
        /// </summary>
        public bool MarkOrderPaid(string orderId)
        {
            lock (World.Sync)
            {
                if (!World.Orders.TryGetValue(orderId ?? string.Empty, out var order)) return false;
                order.Paid = true;
                return true;
            }
        }

        /// <summary>
        /// A test's hook: puts a player at a level (exp at that level's start), e.g. to open the titles
        /// that ask for a level. Returns false for an unknown player.
        /// </summary>
        public bool SetLevel(string arkId, int level)
        {
            lock (World.Sync)
            {
                var p = World.Find(arkId);
                if (p == null || level < 1) return false;
                p.Level = level;
                p.Exp = Player.LevelStartExp(level);
                return true;
            }
        }

        /// <summary>
        /// A test's hook: sets a player's exp (the level stays), e.g. to bring the next level one spin near. Returns false
        /// for an unknown player.
        /// </summary>
        public bool SetExp(string arkId, double exp)
        {
            lock (World.Sync)
            {
                var p = World.Find(arkId);
                if (p == null) return false;
                p.Exp = exp;
                return true;
            }
        }

        /// <summary>A test's hook: gives the player the VIP points (as purchases and spins earn them) of a VIP tier. False for an unknown player.</summary>
        public bool RaiseVip(string arkId, int vipType)
        {
            lock (World.Sync)
            {
                var p = World.Find(arkId);
                if (p == null || vipType < 0 || vipType >= Player.VipThresholds.Length) return false;
                p.AddVipPoints(Player.VipThresholds[vipType] - p.VipPoint);
                return true;
            }
        }

        /// <summary>A test's hook: gives a player PK tickets, as a ticket purchase would. False for an unknown player.</summary>
        public bool GivePkTickets(string arkId, int count)
        {
            lock (World.Sync)
            {
                var p = World.Find(arkId);
                if (p == null) return false;
                p.PkTicket += count;
                return true;
            }
        }

        /// <summary>
        /// A test's hook: sets the server's clock to that second of the current hour (the hourly slots race's phase);
        /// a negative second sets the real clock again.
        /// </summary>
        public void SetClockInHour(int second)
        {
            lock (World.Sync)
            {
                long real = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                World.ClockShift = second < 0 ? 0 : second - real % 3600;
            }
        }

        /// <summary>
        /// A test's hook: the player's next SPIN starts the given round, as SPIN's dev_mode does (1 feature, 2 free spins,
        /// 3 bonus game, 4 fever), once; 2 while a fever runs: its next free spin wins its feature (G30: its next bought
        /// spin locks a cell more).
        /// Returns false for an unknown player.
        /// </summary>
        public bool ForceNextSpin(string arkId, int trigger)
        {
            lock (World.Sync)
            {
                var p = World.Find(arkId);
                if (p == null) return false;
                p.ForcedTrigger = trigger;
                return true;
            }
        }

        /// <summary>A test's hook: puts a player at a tutorial part and step (1, 0 is its start), read at the next login.</summary>
        public bool SetTutorial(string arkId, int state, int step)
        {
            lock (World.Sync)
            {
                var p = World.Find(arkId);
                if (p == null) return false;
                p.TutorialState = state;
                p.TutorialStep = step;
                return true;
            }
        }

        /// <summary>A test's hook: gives a player the keys a treasure draw needs, as winning spins would.</summary>
        public bool FillTreasureKeys(string arkId)
        {
            lock (World.Sync)
            {
                var p = World.Find(arkId);
                if (p == null) return false;
                p.Treasure ??= new Treasure.TreasureState();
                p.Treasure.Keys = p.Treasure.NeedKeys;
                return true;
            }
        }

        /// <summary>
        /// A test's hook: from now on the player's spins that start no forced round start none drawn either (no feature,
        /// free spins, bonus or fever), so a test of one round is not led into another. Free spins already won still run.
        /// </summary>
        public bool PlainSpins(string arkId)
        {
            lock (World.Sync)
            {
                var p = World.Find(arkId);
                if (p == null) return false;
                p.PlainSpins = true;
                return true;
            }
        }

        /// <summary>A test's hook: the player's next paid spin hits the mega jackpot (its draw and minimum bet aside), once.</summary>
        public bool ForceJackpot(string arkId)
        {
            lock (World.Sync)
            {
                var p = World.Find(arkId);
                if (p == null) return false;
                p.ForcedJackpot = true;
                return true;
            }
        }

        /// <summary>A test's hook: sets a player's coins (e.g. a broke player, whom the fish game's revive helps).</summary>
        public bool SetBalance(string arkId, double coins)
        {
            lock (World.Sync)
            {
                var p = World.Find(arkId);
                if (p == null) return false;
                p.Balance = coins;
                return true;
            }
        }

        /// <summary>A test's hook: a fish of the given type (Fish2D.enumFishType) and special feature enters the sea of the
        /// player's fish table and dies at the next bullet's (or skill area's) hit there. Gives its id, 0 when the player sits
        /// at no table.</summary>
        public int ReleaseFish(string arkId, int type, int feature = 0)
        {
            lock (World.Sync)
            {
                var table = World.FishTableList.FirstOrDefault(t => t.Players.Any(c => c.Player?.ArkId == arkId));
                return table == null ? 0 : table.Release(type, feature);
            }
        }

        /// <summary>A test's hook: every bullet the player paid for at a fish table has had its hit answered there.</summary>
        public bool FishShotsAnswered(string arkId)
        {
            lock (World.Sync) return World.FishTableList.All(t => t.ShotsAnswered(arkId));
        }

        /// <summary>A test's hook: the skill crabs the player caught at a fish table whose coins wait for their skill's last answer.</summary>
        public int FishCrabsPending(string arkId)
        {
            lock (World.Sync) return World.FishTableList.Sum(t => t.CrabsPending(arkId));
        }

        /// <summary>A test's hook: the player's next hit at a fish table, at a bet over its jackpot's gate, wins its jackpot.</summary>
        public bool WinFishJackpotNext(string arkId)
        {
            lock (World.Sync) return World.FishTableList.Any(t => t.WinJackpotNext(arkId));
        }

        /// <summary>The ids of the orders made so far, oldest first.</summary>
        public IReadOnlyList<string> OrderIds
        {
            get { lock (World.Sync) return World.Orders.Values.OrderBy(o => o.Serial).Select(o => o.Id).ToList(); }
        }

        /// <summary>A player's coin balance as the stand-in keeps it (null for an unknown ark id).</summary>
        public double? BalanceOf(string arkId)
        {
            lock (World.Sync) return World.Players.TryGetValue(arkId ?? string.Empty, out var p) ? p.Balance : null;
        }

        /// <summary>How many of an item (bound or not) a player's fish-game backpack holds as the stand-in keeps it (0 for none).</summary>
        public int FishItemCount(string arkId, int itemId)
        {
            lock (World.Sync) return World.Find(arkId)?.Fish?.Count(itemId) ?? 0;
        }

        /// <summary>The ark ids of the players known so far.</summary>
        public IReadOnlyList<string> PlayerIds
        {
            get { lock (World.Sync) return World.Players.Keys.ToList(); }
        }

        /// <summary>The commands answered so far, in arrival order: (cmd_name, status id).</summary>
        public IReadOnlyList<(string Name, int Status)> Commands
        {
            get { lock (World.Sync) return World.CommandLog.ToList(); }
        }

        /// <summary>Every request answered so far, one line each (e.g. "GET /config/website.sc", "command LOGIN 0").</summary>
        public IReadOnlyList<string> RequestLog
        {
            get { lock (World.Sync) return World.RequestLog.ToList(); }
        }

        public void Stop()
        {
            _http.Stop();
            _socket.Stop();
        }

        public void Dispose() => Stop();

        internal static int FreeLoopbackPort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
