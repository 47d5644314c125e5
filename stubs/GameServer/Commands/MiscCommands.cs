// Stand-in for the game's servers: jackpots, the treasure game, sessions and the client's logs.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
    internal static class MiscCommands
    {
        public static void Register(CommandRouter r)
        {
            r.Add("GET_JP_STATUS", JpStatus);
            r.Add("GET_JP_WINNER", JpWinners);
            r.Add("GET_JP_AWARD", JpAward);
            r.Add("GET_IN_GAME_JP_STATUS", InGameJp);
            r.Add("GET_TS_JP_WINNER", c => Reply.Ok(Winners(c.W, "fish", 20)));

            r.Add("ENTER_TREASURE_GAME", Treasure.TreasureBook.Enter);
            r.Add("START_TREASURE_GAME", Treasure.TreasureBook.Start);
            r.Add("SELECT_TREASURE", Treasure.TreasureBook.Select);
            r.Add("BUY_TREASURE_EXTRA_TIMES", Treasure.TreasureBook.BuyTimes);
            r.Add("END_TREASURE_GAME", Treasure.TreasureBook.End);

            r.Add("BEGIN_SESSION", BeginSession);
            r.Add("END_SESSION", EndSession);
            r.Add("SEND_CLICK_LOG", c => Log(c, "click_log_list"));
            r.Add("SEND_ERROR_LOG", c => Log(c, "error_log_list"));
            r.Add("SEND_SESSION_LENGTH", c => Log(c, "intervals"));
            r.Add("CMD_DURATION", c => Log(c, "cmd_duration"));
            r.Add("DOWNLOAD_DURATION", c => Log(c, "download_duration"));
            r.Add("BUY_FAIL", c => Log(c, "step"));
            r.Add("GET_PROMO_REWARD", PromoReward);
            r.Add("GET_TIGER_SHARK_RANK_REWARD", FishRankReward);
        }

        // ---------------------------------------------------------------- jackpots

        static JsonObject LastWinner(World w, string type)
        {
            var last = w.JackpotWinners.LastOrDefault(x => type == null || x.JpType == type);
            if (last == null)   // nobody has won yet: the same fields, empty (the client reads them unguarded)
                return new JsonObject
                {
                    ["user_id"] = string.Empty, ["nickname"] = string.Empty, ["award"] = 0, ["jp_type"] = type ?? string.Empty,
                    ["country"] = string.Empty, ["third_party_info"] = new JsonObject { ["type"] = string.Empty, ["id"] = string.Empty },
                };
            return WinnerJson(w, last);
        }

        static JsonObject WinnerJson(World w, JackpotWin x)
        {
            var p = w.Find(x.ArkId);
            return new JsonObject
            {
                ["user_id"] = x.ArkId,
                ["nickname"] = x.Nickname,
                ["award"] = x.Award,
                ["jp_type"] = x.JpType,
                ["game_id"] = x.GameId,
                ["country"] = p?.Country ?? string.Empty,
                ["third_party_info"] = p?.ThirdPartyInfo() ?? new JsonObject(),
                ["time"] = x.Time,
            };
        }

        static JsonArray Winners(World w, string type, int n) =>
            Js.List(w.JackpotWinners.Where(x => type == null || x.JpType == type).Reverse().Take(Math.Max(1, n)).Select(x => (JsonNode)WinnerJson(w, x)));

        static JsonObject JpStatus(Ctx c)
        {
            var data = new JsonObject
            {
                ["mega_pool"] = c.W.JackpotPool(Jackpots.Mega, Jackpots.MegaSeed),
                ["min_bet"] = Jackpots.MinBet,
                ["last_jp_winner"] = LastWinner(c.W, Jackpots.Mega),
                ["pools"] = Jackpots.Pools(c.W),
            };
            return Reply.Ok(data);
        }

        static JsonObject JpWinners(Ctx c)
        {
            var req = c.D.Obj("request")?.Obj("data");
            string type = req?.Str("jp_type", null);
            int n = req?.Int("num", 10) ?? 10;
            return Reply.Ok(Winners(c.W, string.IsNullOrEmpty(type) ? null : type, n));
        }

        /// <summary>Collects a jackpot card a spin won (GameData.m_strJPTicket).</summary>
        static JsonObject JpAward(Ctx c)
        {
            var req = c.D.Obj("request")?.Obj("data");
            string card = req?.Str("jp_card_id") ?? c.D.Str("jp_card_id");
            var p = c.P;
            if (string.IsNullOrEmpty(card) || !p.JackpotCards.TryGetValue(card, out var won))
                return Reply.Error(Status.NotFound, "no such jackpot card");
            p.JackpotCards.Remove(card);
            p.Balance += won.Award;
            p.TotalWin += won.Award;
            return Reply.Ok(new JsonObject
            {
                ["award"] = won.Award,
                ["mega_pool"] = c.W.JackpotPool(Jackpots.Mega, Jackpots.MegaSeed),
                ["balance"] = p.Balance,
                ["ticket"] = p.Ticket,
                ["jp_type"] = won.JpType,
                ["Perform_time"] = 8,
            });
        }

        /// <summary>The in-slot pools of the current title (G47's grand/major/minor/mini).</summary>
        static JsonObject InGameJp(Ctx c)
        {
            int game = c.D.Int("game_id", c.P.Slot?.GameId ?? 0);
            var pools = new JsonArray();
            var data = new JsonObject { ["game_id"] = game };
            int i = 0;
            foreach (var (name, seed) in Jackpots.InGame)
            {
                double pool = c.W.JackpotPool(Jackpots.InGameKey(game, name), seed);
                pools.Add(new JsonObject { ["jp_type"] = name, ["pool"] = pool });
                data[(i++).ToString()] = pool;    // the in-slot displays read the pools by index, "0" = grand
            }
            data["jp_list"] = pools;
            data["grand_pool"] = c.W.JackpotPool(Jackpots.InGameKey(game, "grand"), Jackpots.InGame[0].Seed);
            return Reply.Ok(data);
        }

        // ---------------------------------------------------------------- sessions and logs

        static JsonObject BeginSession(Ctx c)
        {
            c.P.SessionId = c.W.RandomHex(8);
            c.P.SessionSn++;
            return Reply.Ok(new JsonObject { ["sid"] = c.P.SessionId, ["ssn"] = c.P.SessionSn });
        }

        static JsonObject EndSession(Ctx c)
        {
            if (c.D.Str("sid") != c.P.SessionId) return Reply.Error(Status.NotFound, "no such session");
            double du = c.D.Dbl("du");
            c.P.PlaySeconds += Math.Max(0, du);
            c.P.SessionId = null;
            return Reply.Ok(new JsonObject { ["sid"] = c.D.Str("sid"), ["total_seconds"] = c.P.PlaySeconds });
        }

        /// <summary>A client log: kept with the player (counted per kind), as the log server would store it.</summary>
        static JsonObject Log(Ctx c, string field)
        {
            var p = c.P;
            p.LogCounts.TryGetValue(c.Name, out var n);
            int items = c.D.Arr(field)?.Count ?? 1;
            p.LogCounts[c.Name] = n + items;
            return Reply.Ok(new JsonObject { ["received"] = items, ["total"] = p.LogCounts[c.Name] });
        }

        static readonly double[] FishRankPrizes = { 400000, 200000, 100000, 50000, 20000 };
        internal static double FishRankPrize(int rank) => rank >= 1 && rank <= FishRankPrizes.Length ? FishRankPrizes[rank - 1] : 0;

        /// <summary>Yesterday's fish-game rank prize, paid once: data.promo_info_list [{data {btn, title, msg, reward{coin}, leader[top 3]}}]
        /// as DailyRankWinAward reads it; an empty list when there is nothing to pay.</summary>
        static JsonObject FishRankReward(Ctx c)
        {
            long day = Player.Today - 1;
            var ranked = c.W.FishRanking(day);
            int rank = ranked.FindIndex(x => x.ArkId == c.P.ArkId) + 1;
            var none = new JsonObject { ["promo_info_list"] = new JsonArray() };
            if (rank < 1 || rank > FishRankPrizes.Length) return Reply.Error(Status.NotFound, "no rank prize", none);
            if (!c.W.FishDailyPaid.Add((day, c.P.ArkId))) return Reply.Error(Status.NotReady, "rank prize already taken", none);
            c.P.Balance += FishRankPrizes[rank - 1];
            var leaders = Js.List(ranked.Take(3).Select((x, i) =>
            {
                var v = c.W.Find(x.ArkId)?.PublicView() ?? new JsonObject { ["user_id"] = x.ArkId };
                v["rank"] = i + 1; v["score"] = x.Score; v["reward"] = new JsonObject { ["coin"] = FishRankPrizes[i] };
                return (JsonNode)v;
            }));
            var win = new JsonObject
            {
                ["btn"] = "Claim Prize", ["title"] = "Congratulations", ["vip_level_up"] = false,
                ["msg"] = "Leader board prize for place " + rank, ["reward"] = new JsonObject { ["coin"] = FishRankPrizes[rank - 1] }, ["leader"] = leaders,
            };
            return Reply.Ok(new JsonObject
            {
                ["rank"] = rank, ["score"] = ranked[rank - 1].Score, ["reward"] = new JsonObject { ["coin"] = FishRankPrizes[rank - 1] }, ["balance"] = c.P.Balance,
                ["promo_info_list"] = new JsonArray { new JsonObject { ["data"] = win } },
            });
        }

        /// <summary>Pays a waiting promo that carries a reward (the one named by promo_id, else the oldest), once.</summary>
        static JsonObject PromoReward(Ctx c)
        {
            var p = c.P;
            int id = c.D.Int("promo_id", 0);
            var promo = p.PendingPromos.FirstOrDefault(x => x.Obj("data")?.Obj("reward") != null && (id == 0 || x.Int("promo_id") == id));
            if (promo == null) return Reply.Error(Status.NotFound, "no promo reward waiting");
            p.PendingPromos.Remove(promo);
            var reward = promo.Obj("data").Obj("reward");
            p.Balance += reward.Dbl("coin");
            p.Ticket += reward.Int("ticket");
            return Reply.Ok(new JsonObject { ["promo_id"] = promo.Int("promo_id"), ["reward"] = reward.Clone(), ["balance"] = p.Balance, ["ticket"] = p.Ticket });
        }
    }

    /// <summary>The jackpot pools: a share of every bet goes in; a spin at or over the minimum bet may hit.</summary>
    internal static class Jackpots
    {
        public const string Mega = "mega";
        public const double MegaSeed = 5000000;
        public const double MinBet = 5000;
        public static readonly (string Name, double Seed)[] InGame = { ("grand", 1000000), ("major", 200000), ("minor", 50000), ("mini", 10000) };

        public static string InGameKey(int game, string name) => "g" + game + ":" + name;

        public static JsonArray Pools(World w) => Js.List(InGame.Select(x => (JsonNode)new JsonObject { ["jp_type"] = x.Name, ["pool"] = w.JackpotPool(x.Name, x.Seed) }));

        public static void Contribute(World w, int game, double totalBet)
        {
            w.Jackpots[Mega] = w.JackpotPool(Mega, MegaSeed) + totalBet * 0.01;
            foreach (var (name, seed) in InGame)
            {
                string key = InGameKey(game, name);
                w.Jackpots[key] = w.JackpotPool(key, seed) + totalBet * 0.002;
            }
        }

        /// <summary>Draws the mega jackpot for a spin; on a hit the pool goes to a card the player collects with GET_JP_AWARD.</summary>
        public static JsonObject TryHit(Ctx c, int game, double totalBet)
        {
            bool forced = c.P.ForcedJackpot;
            c.P.ForcedJackpot = false;
            if (!forced && totalBet < MinBet) return null;
            if (!forced && c.Rng.NextDouble() >= totalBet / 50000000.0) return null;
            double pool = c.W.JackpotPool(Mega, MegaSeed);
            c.W.Jackpots[Mega] = MegaSeed;
            string card = "JP" + c.W.Serial();
            c.P.JackpotCards[card] = new JackpotWin { ArkId = c.P.ArkId, Nickname = c.P.Nickname, JpType = Mega, GameId = game, Award = Math.Round(pool), Time = World.NowSec };
            c.W.JackpotWinners.Add(c.P.JackpotCards[card]);
            return new JsonObject { ["jp_card_id"] = card, ["award"] = Math.Round(pool), ["jp_type"] = Mega };
        }
    }
}
