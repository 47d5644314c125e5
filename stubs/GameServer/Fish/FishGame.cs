// Stand-in for the game's servers: the fish table's systems: game, player, fish (the sea: spawns, scripts, scenes), weapon (shots and hits paid by the fish's odds), skill, item, jackpot, rank and marquee.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Fish
{
    internal sealed class SeaFish
    {
        public int Id;
        public int Type;
        public int Odds;
        public int X, Y, O;
        public int Feature, Position, Size = 1;
        public long Born;          // table time (s) the fish entered
        public long Leaves;
        public bool Doomed;        // dies at the next hit at the table, a bullet's or a skill area's (a test's released fish)
        public bool AreaCaught;    // caught by a skill's area, whose answer paid its own coins
        public bool Held;          // a drill or laser crab a bullet caught while the seat held a gun (no start took it off the client's sea)
    }

    internal sealed class SeatState
    {
        public int BetIndex;
        public int BetMax;         // highest bet level unlocked (bet_upgrade)
        public int Weapon = 1;
        public HashSet<string> Shots = new HashSet<string>();   // bullets paid for and not yet resolved
        public double Won;
        // a flash shark this seat caught (its lightning waits for the client's sk_flash_range), and a range that came first
        public SeaFish FlashCaught;
        public List<int> FlashRange;
        public long FlashRangeAt;
        // the seat's coins and gems as the table has been told them (play moves them; reflash tells the changes made elsewhere)
        public double Coin;
        public int Gem;
        // the skill crabs this seat caught, by skill, first caught first: their own coins, paid at the catch, come to the client
        // with the skill's last answer
        public Dictionary<string, List<SeaFish>> Crabs = new Dictionary<string, List<SeaFish>>();
        // the drill or electric gun the seat holds, from its start until its last answer (or the client's own 60 s limit, after
        // which it has ended unanswered), and since when
        public string Gun;
        public long GunAt;
        public bool JackpotNext;   // a test's hook: the next hit at a bet over the gate wins the jackpot
        public bool SeaTold;       // the seat has the sea's list (fish/f4): new fish (f1) come to it from then on, not before
    }

    internal sealed partial class FishTable
    {
        /// <summary>Odds by fish type (Fish2D.enumFishType): small fish pay little and die often, bosses the reverse. A fish that may
        /// carry a special feature (types below 19) pays the odds the client's fish table gives its kind (Fish2D.FishKind's least),
        /// which the client counts a flash fish's own share by.</summary>
        public static readonly int[] OddsByType =
        {
            2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25, 30, 35, 40, 90, 250, 150,
            200, 30, 30, 30, 250, 120, 80, 150, 200, 100, 15, 5, 120, 25, 40, 180, 200, 250, 90,
        };

        public static readonly int[] Bets = { 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000 };
        /// <summary>The cannons of the client's gun table a seat may pick (not the base gun 0 nor the skills' own guns).</summary>
        public static readonly int[] Guns = { 1, 2, 3 };
        const double Rtp = 0.96;
        const int SceneSeconds = 300;
        const int FishLife = 30;
        // special fish (Fish2D.enumFishSubType, field "6" at position "7"): 1 wind, 2 flash, 6 treasure; and the flash shark type
        const int FeatureWind = 1, FeatureFlash = 2, FeatureTreasure = 6, FlashShark = 54, FlashSharkOdds = 80;
        const double SpecialChance = 0.06, TreasureDropChance = 0.3;
        const int LightningMax = 10, WindMax = 10;

        // the sea's clock runs from the table's opening, apart from the server's calendar (which a test may set)
        readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();
        long _day = Player.Today;
        long _spawnedUntil;
        int _nextFishId = 1;
        readonly Dictionary<int, SeaFish> _sea = new Dictionary<int, SeaFish>();
        readonly Dictionary<FishConnection, SeatState> _seats = new Dictionary<FishConnection, SeatState>();
        double _jackpot = 1000000;
        readonly List<JsonObject> _jackpotHistory = new List<JsonObject>();

        long Now => _clock.ElapsedMilliseconds / 1000;
        int Scene => (int)(Now / SceneSeconds % 4);

        SeatState StateOf(FishConnection c)
        {
            if (!_seats.TryGetValue(c, out var s)) _seats[c] = s = new SeatState { BetMax = 3 };
            return s;
        }

        partial void OnJoin(FishConnection c, int seat)
        {
            var s = StateOf(c);
            s.Coin = c.Player.Balance;
            s.Gem = c.Player.Ticket;
            c.Player.MiniGames["fish_table"] = new JsonObject { ["table"] = Id, ["level_up_reward"] = 0 };
            // the newcomer is told its seat (game/join_table); the others learn of it as the seats are (player/update_player)
            c.Push("game", "join_table", new JsonObject { ["game_id"] = Id, ["seat"] = seat });
            Broadcast("player", "update_player", AllPlayers(), except: c);
        }

        partial void OnLeave(FishConnection c, int seat)
        {
            _seats.Remove(c);
            Broadcast("game", "leave_table", new JsonObject { ["seat"] = seat }, except: c);
        }

        // ---------------------------------------------------------------- the sea

        JsonObject FishJson(SeaFish f) => new JsonObject
        {
            ["1"] = f.Id, ["2"] = f.Type, ["3"] = f.X, ["4"] = f.Y, ["5"] = f.O,
            ["6"] = f.Feature, ["7"] = f.Position, ["8"] = f.Size, ["9"] = (int)f.Born,
        };

        /// <summary>Time moves the sea: fish past their life leave, one new fish a second enters (pushed to every seat). A new
        /// day settles the last one's daily rank: every seat is told (rank/settle) and asks for its prize.</summary>
        void Advance(Random rng)
        {
            if (Player.Today != _day) Broadcast("rank", "settle", new JsonObject { ["day"] = (_day = Player.Today) - 1 });
            long now = Now;
            foreach (var id in _sea.Values.Where(f => f.Leaves <= now).Select(f => f.Id).ToList()) _sea.Remove(id);
            if (_spawnedUntil == 0 && _sea.Count == 0)
            {
                // a new table opens with a school already swimming
                for (int i = 0; i < 15; i++) Spawn(rng, now);
                _spawnedUntil = now;
            }
            int born = 0;
            while (_spawnedUntil < now && born < 20)
            {
                _spawnedUntil++;
                var f = Spawn(rng, _spawnedUntil);
                born++;
                if (_spawnedUntil >= now - 1) Born(f);
            }
            if (_spawnedUntil < now) _spawnedUntil = now;
        }

        /// <summary>A new fish is told (fish/f1) to the seats that have the sea's list; a seat yet to ask for it finds the fish
        /// there, once (told both, its client made two fish of one id).</summary>
        void Born(SeaFish f)
        {
            foreach (var p in Players.Where(p => StateOf(p).SeaTold).ToList()) p.Push("fish", "f1", new JsonObject { ["10"] = "12", ["12"] = FishJson(f) });
        }

        SeaFish Spawn(Random rng, long at, int type = -1)
        {
            if (type < 0)
            {
                // mostly small fish; a big one now and then
                int roll = rng.Next(100);
                type = roll < 70 ? rng.Next(0, 10) : roll < 92 ? rng.Next(10, 19) : roll < 98 ? rng.Next(19, 30) : roll < 99 ? FlashShark : rng.Next(30, OddsByType.Length);
            }
            var f = new SeaFish
            {
                Id = _nextFishId++,
                Type = type,
                Odds = type == FlashShark ? FlashSharkOdds : OddsByType[Math.Min(type, OddsByType.Length - 1)],
                // now and then a small or middle fish is a special one; the wind not on a double fish (types 13 to 18): the client's
                // vortex takes its fish before their awards, and a double fish's award moves the fish to the seat (none left)
                Feature = type < 19 && rng.NextDouble() < SpecialChance ? new[] { FeatureWind, FeatureFlash, FeatureTreasure }[rng.Next(type < 13 ? 0 : 1, 3)] : 0,
                X = rng.Next(101),
                Y = rng.Next(101),
                O = rng.Next(360),
                Born = at,
                Leaves = at + FishLife,
            };
            _sea[f.Id] = f;
            return f;
        }

        /// <summary>A test's hook: every bullet the player paid for has had its hit answered (a landed bullet's hit is on its way).</summary>
        public bool ShotsAnswered(string arkId) => Players.Where(x => x.Player?.ArkId == arkId).All(x => StateOf(x).Shots.Count == 0);

        /// <summary>A test's hook: the skill crabs the player caught whose coins wait for their skill's last answer.</summary>
        public int CrabsPending(string arkId) => Players.Where(x => x.Player?.ArkId == arkId).Sum(x => StateOf(x).Crabs.Values.Sum(l => l.Count));

        /// <summary>A test's hook: the player's next hit at a bet over the jackpot's gate wins the table's jackpot.</summary>
        public bool WinJackpotNext(string arkId)
        {
            var c = Players.FirstOrDefault(x => x.Player?.ArkId == arkId);
            if (c == null) return false;
            StateOf(c).JackpotNext = true;
            return true;
        }

        /// <summary>A test's hook: a fish of this type (and special feature) enters the sea, told to the seats that have its
        /// list, and dies at the next bullet's (or skill area's) hit at the table, wherever it lands. Gives its id.</summary>
        public int Release(int type, int feature)
        {
            var f = Spawn(_world.Rng, Now, type);
            f.Feature = feature;
            f.Doomed = true;
            Born(f);
            return f.Id;
        }

        // ---------------------------------------------------------------- dispatch

        public JsonObject Run(FishConnection c, string sys, string cmd, JsonObject data)
        {
            Advance(_world.Rng);
            switch (sys)
            {
                case "game": return Game(c, cmd, data);
                case "player": return PlayerSys(c, cmd, data);
                case "weapon": return Weapon(c, cmd, data);
                case "fish": return FishSys(c, cmd, data);
                case "skill": return Skill(c, cmd, data);
                case "item": return ItemSys(c, cmd, data);
                case "jackpot": return JackpotSys(c, cmd, data);
                case "rank": return Rank(c, cmd, data);
                default: return new JsonObject { ["status"] = 2, ["msg"] = "unknown system " + sys };
            }
        }

        static JsonObject Unknown(string sys, string cmd) => new JsonObject { ["status"] = 2, ["msg"] = "unknown command " + sys + "/" + cmd };

        JsonObject Game(FishConnection c, string cmd, JsonObject d)
        {
            switch (cmd)
            {
                case "init_game": return new JsonObject { ["status"] = 0, ["game_id"] = Id, ["jp"] = (int)_jackpot, ["scene"] = Scene };
                case "update_game": return new JsonObject { ["status"] = 0, ["game_id"] = Id, ["scene"] = Scene, ["players"] = Players.Count() };
                case "pause_game":
                    int minutes = Math.Clamp(d.Int("minutes", 3), 1, 10);
                    c.Player.MiniGames["fish_table"]["paused_until"] = World.NowSec + minutes * 60;
                    return new JsonObject { ["status"] = 0, ["minutes"] = minutes };
                case "test":
                    return new JsonObject { ["status"] = 1, ["msg"] = "test commands are refused" };
                default: return Unknown("game", cmd);
            }
        }

        JsonObject PlayerView(FishConnection c)
        {
            var p = c.Player;
            var s = StateOf(c);
            return new JsonObject
            {
                ["seat"] = SeatOf(c),
                ["weapon"] = s.Weapon,
                ["bet_value"] = Bets[s.BetIndex],
                ["bet_type"] = s.BetIndex,
                ["name"] = p.Nickname,
                ["vip_lv"] = p.VipType,
                ["coin"] = p.Balance,
                ["gem"] = p.Ticket,
                ["country"] = p.Country,
                ["third_party_type"] = string.IsNullOrEmpty(p.FbId) ? "guest" : "facebook",
                ["third_party_id"] = p.FbId,
                ["id"] = Js.ToInt(p.ArkId),
                ["lv"] = p.Level,
            };
        }

        JsonObject AllPlayers()
        {
            var all = new JsonObject();
            foreach (var other in Players) all[SeatOf(other).ToString()] = PlayerView(other);
            return all;
        }

        JsonObject PlayerSys(FishConnection c, string cmd, JsonObject d)
        {
            var s = StateOf(c);
            switch (cmd)
            {
                case "init_player":
                {
                    var v = PlayerView(c);
                    v["bet_list"] = Js.Strs(Bets.Take(s.BetMax + 1).Select(b => b.ToString()));
                    v["status"] = 0;
                    return v;
                }
                case "init_account": return new JsonObject { ["status"] = 0, ["coin"] = c.Player.Balance, ["gem"] = c.Player.Ticket };
                case "update_player":
                    return AllPlayers();
                case "update_bet":
                {
                    // the bet's index in the seat's bet list (GameSystem.GetNextBetValue)
                    s.BetIndex = Math.Clamp(d.Int("value"), 0, s.BetMax);
                    s.Weapon = d.Int("weapon", s.Weapon);     // the gun the seat holds (picked in its weapon window)
                    var v = new JsonObject { ["seat"] = SeatOf(c), ["weapon"] = s.Weapon, ["bet_value"] = Bets[s.BetIndex] };
                    Broadcast("player", "update_bet", v, except: c);
                    return v;
                }
                case "reflash":
                {
                    // what changed away from the table (prizes, mail, the backpack, revive...) since the table was last told
                    var v = new JsonObject
                    {
                        ["seat"] = SeatOf(c), ["coin"] = c.Player.Balance, ["gem"] = c.Player.Ticket, ["vip_lv"] = c.Player.VipType,
                        ["change_coin"] = c.Player.Balance - s.Coin, ["change_gem"] = c.Player.Ticket - s.Gem,
                    };
                    s.Coin = c.Player.Balance;
                    s.Gem = c.Player.Ticket;
                    Broadcast("player", "reflash", v, except: c);
                    return v;
                }
                default: return Unknown("player", cmd);
            }
        }

        // ---------------------------------------------------------------- shots and hits

        /// <summary>A shot costs the seat's bet; the bullet id is kept until it hits (or misses).</summary>
        JsonObject Shoot(FishConnection c, string cmd, JsonObject d)
        {
            var s = StateOf(c);
            double bet = Bets[s.BetIndex];
            string id = d.Str("1");
            if (string.IsNullOrEmpty(id)) return new JsonObject { ["status"] = 1, ["msg"] = "no bullet id" };
            if (c.Player.Balance < bet) return new JsonObject { ["status"] = 3, ["msg"] = "not enough coins", ["3"] = c.Player.Balance };
            Charge(c, -bet);
            _jackpot += bet * 0.01;
            s.Shots.Add(id);
            if (s.Shots.Count > 200) s.Shots.Remove(s.Shots.First());
            var reply = new JsonObject { ["1"] = id, ["2"] = SeatOf(c), ["3"] = c.Player.Balance };
            if (cmd == "w1") { reply["4"] = d.Int("4"); reply["5"] = d.Int("5"); }
            else reply["6"] = d.Int("6");
            Broadcast("weapon", cmd, reply, except: c);
            return reply;
        }

        /// <summary>Each listed fish dies with probability RTP / odds; a dead fish pays bet × odds. The area is the skill whose
        /// area hits (null for a bullet's hit).</summary>
        (JsonObject Dead, double Win, List<int> Ids, List<int> Odds) Hit(FishConnection c, IEnumerable<int> fishIds, double bet, double boost = 1, string area = null)
        {
            var dead = new JsonObject();
            var ids = new List<int>();
            var odds = new List<int>();
            double win = 0;
            var specials = new List<SeaFish>();
            foreach (int fid in fishIds.Distinct().Take(30))
            {
                if (!_sea.TryGetValue(fid, out var f)) continue;
                if (!f.Doomed && _world.Rng.NextDouble() >= Math.Min(1, Rtp * boost / f.Odds))
                {
                    if (f.Feature == FeatureTreasure) TreasureDrop(c, f, bet);
                    continue;
                }
                _sea.Remove(fid);
                f.AreaCaught = area != null;
                if (f.Feature == FeatureWind || f.Feature == FeatureFlash || f.Type == FlashShark) specials.Add(f);
                // a flash fish's coins come with its lightning, which the client counts it in, so a hit's answer leaves it out (the
                // client would pay it there too); a flash shark stays in a bullet's (the client leaves it out of a bullet's payout)
                if (f.Feature == FeatureFlash || f.Type == FlashShark && area != null) continue;
                double coin = bet * f.Odds;
                win += coin;
                ids.Add(fid);
                odds.Add(f.Odds);
                var entry = new JsonObject { ["10"] = f.Odds, ["11"] = coin, ["12"] = 0 };
                if (f.Odds >= 100)
                {
                    int material = 31001 + _world.Rng.Next(4);
                    Systems.FishSideSystems.Account(c.Player).Add(material, 1);
                    entry["13"] = new JsonObject { [material.ToString()] = 1 };
                    _world.FishCatches.Add((c.Player.Nickname, c.Player.VipType, c.Player.Nickname + " caught a fish worth " + coin.ToString("N0")));
                    Broadcast("gamemarquee", "game_marquee", new JsonObject { ["nickname"] = c.Player.Nickname, ["vip_level"] = c.Player.VipType.ToString(), ["fish_code"] = f.Type.ToString(), ["total_win"] = coin.ToString(), ["barrel_bet"] = bet.ToString(), ["id"] = c.Player.ArkId });
                }
                dead[fid.ToString()] = entry;
                // a crab that carries a skill gives it to the seat that caught it (Fish2D.enumFishType: 21 bomb crab, 34 multi-bomb
                // crab, 23 drill crab; 22 laser crab: the chain-lightning skill is the stand-in's choice), told to the whole table
                string skill = f.Type == 21 || f.Type == 34 ? "sk_bomb" : f.Type == 23 ? "sk_drill" : f.Type == 22 ? "sk_electric" : null;
                if (skill != null)
                {
                    // a bullet's hit leaves the crab out of its payout, a skill's area pays it with the rest; a bomb crab is its
                    // bomb's either way (the bomb's range answer names it, or the client's bomb never goes off)
                    string held = skill != "sk_bomb" && Now - StateOf(c).GunAt < 60 ? StateOf(c).Gun : null;
                    f.Held = held != null;
                    if (area == null || skill == "sk_bomb") (StateOf(c).Crabs.TryGetValue(held ?? skill, out var pending) ? pending : StateOf(c).Crabs[held ?? skill] = new List<SeaFish>()).Add(f);
                    // the seat's one drill or electric gun runs on: a drill or laser crab caught while it is held, by its area or
                    // a bullet, starts no second one of either kind (the client drops one of its kind, whose start clears the
                    // running one's totals; one of the other kind took the cannon, and the held one's board stayed), a bullet's
                    // is paid with the held gun's last answer
                    if (skill == "sk_bomb" || held == null && area != "sk_drill" && area != "sk_electric")
                    {
                        Broadcast("skill", skill, new JsonObject { ["seat"] = SeatOf(c), ["crab"] = fid, ["time"] = 10 });
                        if (skill != "sk_bomb") (StateOf(c).Gun, StateOf(c).GunAt) = (skill, Now);
                    }
                }
            }
            Pay(c, win);
            TryJackpot(c, bet);
            foreach (var f in specials)
            {
                if (f.Feature == FeatureWind) Wind(c, f, bet);
                else if (f.Feature == FeatureFlash) Lightning(c, f, Nearest(f, LightningMax), bet);
                else FlashSharkCaught(c, f, bet);
            }
            return (dead, win, ids, odds);
        }

        void Pay(FishConnection c, double win)
        {
            Charge(c, win);
            StateOf(c).Won += win;
            var dayKey = (Player.Today, c.Player.ArkId);
            _world.FishDaily[dayKey] = _world.FishDaily.GetValueOrDefault(dayKey) + win;
            c.Player.TotalWin += win;
        }

        /// <summary>Coins and gems moved by play at the table (the table is told of them as they happen).</summary>
        void Charge(FishConnection c, double coin, int gem = 0)
        {
            var s = StateOf(c);
            c.Player.Balance += coin;
            c.Player.Ticket += gem;
            s.Coin += coin;
            s.Gem += gem;
        }

        /// <summary>The fish nearest to where this one swam in (spawn spots), for the lightning: fish still on the client's screen
        /// when the strike reaches them, those that swam in within the last two seconds (the client strikes a fish two seconds
        /// after the answer, and one that has swum off by then is back in its pool; a fish takes longer to cross the screen).</summary>
        List<SeaFish> Nearest(SeaFish from, int n) =>
            _sea.Values.Where(x => Now - x.Born <= 1).OrderBy(x => (x.X - from.X) * (x.X - from.X) + (x.Y - from.Y) * (x.Y - from.Y)).Take(n).ToList();

        /// <summary>A hit treasure fish that lives on now and then drops coins (fish/f7 feature 6) to the seat that hit it.</summary>
        void TreasureDrop(FishConnection c, SeaFish f, double bet)
        {
            if (_world.Rng.NextDouble() >= TreasureDropChance) return;
            int odds = 1 + _world.Rng.Next(5);
            double win = bet * odds;
            Pay(c, win);
            Broadcast("fish", "f7", new JsonObject { ["feature"] = FeatureTreasure, ["id"] = f.Id, ["win"] = win, ["seats"] = SeatOf(c), ["odds"] = odds });
        }

        /// <summary>A caught wind fish sweeps up the fish of its kind (skill/sk_wind); win and odds count the wind fish too
        /// (the client leaves a special fish out of a bullet's payout), unless a skill's area paid it.</summary>
        void Wind(FishConnection c, SeaFish wind, double bet)
        {
            var swept = _sea.Values.Where(x => x.Type == wind.Type).Take(WindMax).ToList();
            foreach (var x in swept) _sea.Remove(x.Id);
            int odds = (wind.AreaCaught ? 0 : wind.Odds) + swept.Sum(x => x.Odds);
            Pay(c, bet * swept.Sum(x => x.Odds));
            Broadcast("skill", "sk_wind", new JsonObject
            {
                ["seat"] = SeatOf(c), ["fish"] = Js.Ints(new[] { wind.Id }.Concat(swept.Select(x => x.Id))), ["win"] = bet * odds, ["odds"] = odds,
            });
        }

        /// <summary>A caught flash fish strikes the fish given (skill/sk_flash to the whole table, named by the flash fish's id).</summary>
        void Lightning(FishConnection c, SeaFish flash, IEnumerable<SeaFish> targets, double bet)
        {
            var struck = targets.Where(x => x.Id != flash.Id && _sea.ContainsKey(x.Id)).Take(LightningMax).ToList();
            foreach (var x in struck) _sea.Remove(x.Id);
            double win = bet * struck.Sum(x => x.Odds);
            // the client counts the flash fish among the struck, at its own odds: its coins are paid here (a flash shark's that a
            // bullet caught, with the bullet's hit)
            int own = flash.Odds;
            Pay(c, win + (flash.Type == FlashShark && !flash.AreaCaught ? 0 : bet * own));
            Broadcast("skill", "sk_flash", new JsonObject
            {
                ["id"] = flash.Id, ["seat"] = SeatOf(c), ["fish"] = Js.Ints(struck.Select(x => x.Id)), ["odds"] = Js.Ints(struck.Select(x => x.Odds)),
                ["total_win"] = win + bet * own, ["total_odds"] = struck.Sum(x => x.Odds) + own,
            });
        }

        /// <summary>A flash shark's lightning strikes the fish the client found in its range (sk_flash_range, sent on each hit of
        /// the shark without its id): the seat keeps the shark it caught until that range comes (or uses one that came first).</summary>
        void FlashSharkCaught(FishConnection c, SeaFish shark, double bet)
        {
            var s = StateOf(c);
            if (s.FlashRange != null && Now - s.FlashRangeAt <= 2)
            {
                Lightning(c, shark, s.FlashRange.Where(_sea.ContainsKey).Select(id => _sea[id]), bet);
                s.FlashRange = null;
            }
            // a released shark (a test's, caught by a hit elsewhere) or one a skill's area caught gets no range from the client (a
            // bullet's hit on the shark sends one): it strikes its neighbours
            else if (shark.Doomed || shark.AreaCaught) Lightning(c, shark, Nearest(shark, LightningMax), bet);
            else s.FlashCaught = shark;
        }

        JsonObject Weapon(FishConnection c, string cmd, JsonObject d)
        {
            var s = StateOf(c);
            switch (cmd)
            {
                case "w1":
                case "w3":
                    return Shoot(c, cmd, d);
                case "w2":
                {
                    string id = d.Str("1");
                    if (!s.Shots.Remove(id)) return new JsonObject { ["status"] = 1, ["msg"] = "unknown bullet", ["1"] = id, ["2"] = SeatOf(c), ["3"] = c.Player.Balance, ["8"] = new JsonObject() };
                    double bet = Bets[s.BetIndex];
                    var list = d.Arr("7")?.Select(n => Js.ToInt(n)) ?? Enumerable.Empty<int>();
                    // the special fish (a skill crab, a flash shark, a wind fish) come last among the dead: the client stops at the
                    // first one (its skill's own answer shows it), and a fish after it stayed on its screen, dead here, unhittable
                    var hit = Hit(c, list.Concat(_sea.Values.Where(f => f.Doomed).Select(f => f.Id)).OrderBy(i =>
                        _sea.TryGetValue(i, out var f) && (f.Type is 21 or 22 or 23 or 34 or FlashShark || f.Feature == FeatureWind)), bet);
                    var reply = new JsonObject { ["1"] = id, ["2"] = SeatOf(c), ["9"] = bet, ["3"] = c.Player.Balance, ["8"] = hit.Dead };
                    Broadcast("weapon", "w2", reply, except: c);
                    return reply;
                }
                case "bet_upgrade":
                {
                    int cost = 5 * (s.BetMax + 1);
                    if (s.BetMax + 1 >= Bets.Length || c.Player.Ticket < cost) return new JsonObject { ["ok"] = false, ["bet_type_max"] = s.BetMax, ["gem"] = c.Player.Ticket };
                    // the new level's gold reward (the client's bet level table: ten times the level's bet)
                    s.BetMax++;
                    Charge(c, Bets[s.BetMax] * 10, -cost);
                    return new JsonObject { ["ok"] = true, ["bet_type_max"] = s.BetMax, ["gem"] = c.Player.Ticket };
                }
                case "weapon_info":
                    // the guns a seat may hold, as ChangeWeaponWindowHandler reads them: each one the seat's, for good (no limit_time)
                    return new JsonObject { ["info"] = Js.List(Guns.Select(g => (JsonNode)new JsonObject { ["item_id"] = g, ["enable"] = true, ["limit_time"] = 0 })) };
                default: return Unknown("weapon", cmd);
            }
        }

        JsonObject FishSys(FishConnection c, string cmd, JsonObject d)
        {
            switch (cmd)
            {
                case "f4":
                    StateOf(c).SeaTold = true;
                    return new JsonObject { ["13"] = (int)Now, ["14"] = Scene, ["11"] = Js.List(_sea.Values.Select(f => (JsonNode)FishJson(f))) };
                case "f5":
                    return new JsonObject { ["13"] = (int)Now, ["14"] = Scene };
                case "f0":
                    _sea.Remove(d.Int("1"));
                    return null;
                default: return Unknown("fish", cmd);
            }
        }

        // ---------------------------------------------------------------- skills (items from the backpack)

        static readonly Dictionary<string, int> SkillItems = new Dictionary<string, int>
        {
            ["sk_lock"] = 10001, ["sk_summon"] = 10002, ["sk_freeze"] = 10003, ["sk_laser"] = 10004, ["sk_railgun_use"] = 10007,
        };

        JsonObject Skill(FishConnection c, string cmd, JsonObject d)
        {
            var acc = Systems.FishSideSystems.Account(c.Player);
            var s = StateOf(c);
            double bet = Bets[s.BetIndex];
            int seat = SeatOf(c);
            if (cmd == "sk_icons")
            {
                var icons = d.IntList("icons");
                return new JsonObject { ["status"] = 0, ["items"] = Js.List(icons.Select(id => (JsonNode)new JsonObject
                {
                    ["id"] = id, ["count"] = acc.Count(id), ["gem"] = Systems.FishSideSystems.Item(id)?.BuyGem ?? 0,
                    // SkillIconData's names for the same: item, quantity, bound quantity (none are bound here), gem price, locked
                    ["item_id"] = id, ["qty"] = acc.Count(id), ["bind_qty"] = 0, ["buy"] = Systems.FishSideSystems.Item(id)?.BuyGem ?? 0, ["lock"] = false,
                })) };
            }
            if (SkillItems.TryGetValue(cmd, out int item))
            {
                // a skill uses one item, or its price in gems when none is left
                int price = Systems.FishSideSystems.Item(item)?.BuyGem ?? 0;
                if (!acc.Take(item, 1))
                {
                    if (c.Player.Ticket < price) return new JsonObject { ["status"] = 4, ["msg"] = "no item and not enough gems", ["seat"] = seat };
                    Charge(c, 0, -price);
                }
                var reply = new JsonObject { ["status"] = 0, ["id"] = item, ["seat"] = seat, ["time"] = 10, ["gem"] = c.Player.Ticket, ["speed"] = 1.0 };
                if (cmd == "sk_freeze") reply["fishes"] = Js.Ints(_sea.Keys);
                if (cmd == "sk_summon")
                {
                    var boss = Spawn(_world.Rng, Now, 16 + _world.Rng.Next(4));
                    var info = FishJson(boss);
                    // a spawn instruction in CreateFishData's names: one fish, no formation
                    info["fish_id"] = boss.Id; info["fish_type"] = new JsonArray { boss.Type }; info["feature"] = boss.Feature; info["feature_position"] = 0;
                    info["x"] = boss.X; info["y"] = boss.Y; info["o"] = boss.O;
                    info["fish_num"] = 1; info["fish_array"] = 0; info["fish_array_type"] = ""; info["combine_type"] = 0; info["group_id"] = 0;
                    reply["fish_info"] = new JsonArray { info };
                }
                Broadcast("skill", cmd, reply, except: c);
                return reply;
            }
            switch (cmd)
            {
                case "sk_shoot":
                case "sk_electric_use":
                case "sk_drill_shoot":
                {
                    var reply = new JsonObject { ["status"] = 0, ["seat"] = seat, ["x"] = d.Dbl("x"), ["y"] = d.Dbl("y"), ["time"] = 5 };
                    if (d.Arr("fish_id") is JsonArray aimed) reply["fish_id"] = aimed.DeepClone();   // the laser's target, for the other seats
                    Broadcast("skill", cmd, reply, except: c);
                    return reply;
                }
                case "sk_flash_range":
                {
                    var range = (d.Arr("fish") ?? new JsonArray()).Select(n => Js.ToInt(n)).ToList();
                    if (s.FlashCaught != null)
                    {
                        var shark = s.FlashCaught;
                        s.FlashCaught = null;
                        Lightning(c, shark, range.Where(_sea.ContainsKey).Select(id => _sea[id]), bet);
                        return new JsonObject { ["status"] = 0, ["seat"] = seat, ["id"] = shark.Id };
                    }
                    // the shark is not caught (yet): keep the range for the hit that may catch it
                    s.FlashRange = range;
                    s.FlashRangeAt = Now;
                    return new JsonObject { ["status"] = 7, ["seat"] = seat, ["msg"] = "no flash fish caught" };
                }
                case "sk_hit":
                {
                    // a laser's hit costs two bets (SkillSystem.SendHitWithMoney) and is answered as a bullet's hit (weapon/w2)
                    double cost = bet * 2;
                    var reply = new JsonObject { ["1"] = d.Str("1"), ["2"] = seat, ["9"] = bet };
                    if (c.Player.Balance < cost)
                    {
                        reply["status"] = 3; reply["3"] = c.Player.Balance; reply["8"] = new JsonObject();
                        return reply;
                    }
                    Charge(c, -cost);
                    var hit = Hit(c, d.Arr("7")?.Select(n => Js.ToInt(n)) ?? Enumerable.Empty<int>(), bet);
                    reply["3"] = c.Player.Balance;
                    reply["8"] = hit.Dead;
                    Broadcast("skill", cmd, reply, except: c);
                    return reply;
                }
                case "sk_bomb_range":
                case "sk_electric_hit":
                case "sk_drill_hit":
                case "sk_drill_bomb":
                {
                    // the skill's area kills what it covers with a raised chance, paid at the seat's bet
                    // "fish" is a list, or one fish id (sk_drill_hit)
                    var list = (d.Arr("fish") ?? d.Arr("fish_id"))?.Select(n => Js.ToInt(n))
                        ?? (d["fish"] is JsonValue one ? new[] { Js.ToInt(one) } : Enumerable.Empty<int>());
                    // the skill's last answer (the bomb's range, the electric gun's hit, the drill's explosion) counts the crab too:
                    // the client leaves a skill crab out of the payout of the hit that caught it
                    string crabSkill = cmd == "sk_bomb_range" ? "sk_bomb" : cmd == "sk_electric_hit" ? "sk_electric" : cmd == "sk_drill_bomb" ? "sk_drill" : null;
                    // a bomb's range is its own crab's (bombs go off apart, the first caught first); the seat's one drill or
                    // electric gun also ends the crabs of either kind bullets caught while it was held (the client starts no
                    // second one), and the seat holds it no longer
                    if (crabSkill == s.Gun) s.Gun = null;
                    var crabs = crabSkill != null && s.Crabs.TryGetValue(crabSkill, out var pending) ? pending : new List<SeaFish>();
                    var ended = crabs.Take(cmd == "sk_bomb_range" ? 1 : crabs.Count).ToList();
                    crabs.RemoveRange(0, ended.Count);
                    var crab = ended.FirstOrDefault();
                    int crabOdds = ended.Where(x => !x.AreaCaught).Sum(x => x.Odds);
                    double crabWin = bet * crabOdds;
                    // a crab a bullet caught while the gun was held is named among the fish it killed (the client keeps it on its sea
                    // until an answer names it), its coins in the crab's share of the totals
                    var held = ended.Where(x => x.Held).ToList();
                    string area = cmd.StartsWith("sk_bomb") ? "sk_bomb" : cmd.StartsWith("sk_electric") ? "sk_electric" : "sk_drill";
                    // may catch another skill crab, whose skill follows; a test's released fish dies at an area's hit too
                    var hit = Hit(c, list.Concat(_sea.Values.Where(f => f.Doomed).Select(f => f.Id)), bet, boost: 3, area: area);
                    var reply = new JsonObject
                    {
                        ["status"] = 0,
                        ["seat"] = seat,
                        ["id"] = cmd == "sk_bomb_range" ? crab?.Id ?? 0 : d.Int("id"),
                        ["fish"] = Js.Ints(hit.Ids.Concat(held.Select(x => x.Id))),
                        ["fish_id"] = Js.Ints(hit.Ids.Concat(held.Select(x => x.Id))),
                        ["odds"] = Js.Ints(hit.Odds.Concat(held.Select(x => x.Odds))),
                        ["total_odds"] = hit.Odds.Sum() + crabOdds,
                        ["total_win"] = hit.Win + crabWin,
                        ["win"] = hit.Win,
                        ["bet"] = bet,
                        ["coin"] = hit.Win,
                        ["credits"] = c.Player.Balance,
                        ["crab"] = d.Int("crab"),
                        // the drill's hit, fish by fish: {"<fish id>": {odds, coin}}
                        ["fish_dead_dict"] = new JsonObject(hit.Ids.Select((id, i) => new KeyValuePair<string, JsonNode>(id.ToString(), new JsonObject { ["odds"] = hit.Odds[i], ["coin"] = bet * hit.Odds[i] }))),
                    };
                    Broadcast("skill", cmd, reply, except: c);
                    return reply;
                }
                default: return Unknown("skill", cmd);
            }
        }

        JsonObject ItemSys(FishConnection c, string cmd, JsonObject d)
        {
            var acc = Systems.FishSideSystems.Account(c.Player);
            switch (cmd)
            {
                case "use":
                {
                    int id = d.Int("id");
                    if (!acc.Take(id, Math.Max(1, d.Int("value", 1)))) return new JsonObject { ["status"] = 1, ["msg"] = "not enough items" };
                    var reply = new JsonObject { ["status"] = 0, ["seat"] = SeatOf(c), ["id"] = id, ["qty"] = acc.Count(id) };
                    Broadcast("item", "use", reply, except: c);
                    return reply;
                }
                case "gain":
                    return new JsonObject { ["status"] = 0, ["items"] = Js.List(acc.Items.Where(kv => kv.Value > 0).Select(kv => (JsonNode)new JsonObject { ["id"] = kv.Key.Item, ["qty"] = kv.Value })) };
                default: return Unknown("item", cmd);
            }
        }

        // ---------------------------------------------------------------- jackpot and rank

        const int JackpotBetGate = 100;

        void TryJackpot(FishConnection c, double bet)
        {
            var s = StateOf(c);
            if (bet < JackpotBetGate || (!s.JackpotNext && _world.Rng.NextDouble() >= bet / 20000000.0)) return;
            s.JackpotNext = false;
            double win = Math.Round(_jackpot);
            _jackpot = 1000000;
            Charge(c, win);
            // a winner as the table's players are told (JackpotInfo: the award and the winner's user info)
            var p = c.Player;
            var info = new JsonObject
            {
                ["get_reward"] = win, ["time"] = World.NowSec,
                ["user_info"] = new JsonObject
                {
                    ["user_id"] = p.ArkId, ["nickname"] = p.Nickname, ["country"] = p.Country, ["vip_lv"] = p.VipType, ["level"] = p.Level,
                    ["coin"] = p.Balance, ["ticket"] = p.Ticket, ["third_party_info"] = p.ThirdPartyInfo(),
                },
            };
            _jackpotHistory.Add(info);
            _world.JackpotWinners.Add(new JackpotWin { ArkId = c.Player.ArkId, Nickname = c.Player.Nickname, JpType = "fish", Award = win, Time = World.NowSec });
            Broadcast("jackpot", "win_jackpot", new JsonObject { ["win"] = win, ["jp"] = (int)_jackpot, ["seat"] = SeatOf(c), ["win_info"] = info });
        }

        JsonObject JackpotSys(FishConnection c, string cmd, JsonObject d)
        {
            switch (cmd)
            {
                case "get_jackpot_info": return new JsonObject { ["jp"] = (int)_jackpot, ["bet_gate"] = JackpotBetGate, ["vip_level"] = 0 };
                case "get_jackpot_history": return new JsonObject { ["history"] = Js.List(_jackpotHistory.AsEnumerable().Reverse().Take(20).Select(x => x.Clone())) };
                default: return Unknown("jackpot", cmd);
            }
        }

        /// <summary>The daily rank of the fish game: today's catches (now), yesterday's (last), one's own place (info).</summary>
        JsonObject Rank(FishConnection c, string cmd, JsonObject d)
        {
            long day = cmd == "last" ? Player.Today - 1 : Player.Today;
            var ranked = _world.FishRanking(day);
            // A row as DailyRankManager reads it: the public view, rank, score, the prize of that rank, coins and gems.
            JsonObject Row(string arkId, double score)
            {
                var p = _world.Find(arkId);
                var v = p?.PublicView() ?? new JsonObject { ["user_id"] = arkId };
                int rank = ranked.FindIndex(x => x.ArkId == arkId) + 1;
                v["rank"] = rank;
                v["score"] = score;
                v["reward"] = new JsonObject { ["coin"] = Commands.MiscCommands.FishRankPrize(rank) };
                v["coin"] = p?.Balance ?? 0;
                v["gem"] = p?.Ticket ?? 0;
                return v;
            }
            int me = ranked.FindIndex(x => x.ArkId == c.Player.ArkId);
            JsonObject Mine() => me < 0 ? null : Row(c.Player.ArkId, ranked[me].Score);
            switch (cmd)
            {
                case "now":
                case "last":
                    int skip = Math.Max(0, d.Int("s")), limit = Math.Max(1, d.Int("l", 20));
                    var rows = Js.List(ranked.Skip(skip).Take(limit).Select(x => (JsonNode)Row(x.ArkId, x.Score)));
                    var reply = new JsonObject { ["status"] = 0, ["leader"] = rows, ["list"] = rows.DeepClone(), ["total"] = ranked.Count };
                    if (me >= 0) reply["my_rank"] = Mine();
                    return reply;
                case "info":
                    // the daily board runs from 00:00 UTC to the next 00:00; any VIP level takes part (rule_arg 0 = VIP1)
                    long start = Player.Today * 86400, end = start + 86400;
                    return new JsonObject
                    {
                        ["status"] = 0, ["my_rank"] = Mine() ?? new JsonObject { ["rank"] = 0, ["score"] = 0 }, ["total"] = ranked.Count,
                        ["rule"] = 0, ["rule_arg"] = 0, ["display_num"] = 50, ["rank_id"] = "fish_daily", ["title"] = "Leader board",
                        ["session_start_time"] = start, ["session_end_time"] = end, ["remaining_time"] = end - World.NowSec,
                    };
                case "settle":
                    return new JsonObject { ["status"] = 0, ["day"] = Player.Today - 1 };
                default: return Unknown("rank", cmd);
            }
        }
    }
}
