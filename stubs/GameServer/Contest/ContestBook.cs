// Stand-in for the game's servers: rank contests (daily/weekly points) and the hourly slots race: points from spins, ranks and prizes per period.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Commands;

namespace GameServer.Contest
{
    /// <summary>SLOTSRACE_FLOW_STATUS as sent: 0 none, 1 waiting to start, 2 contesting, 3 finished, 4 awarding.</summary>
    internal static class RaceStatus
    {
        public const int None = 0, Wait = 1, Contesting = 2, Finish = 3, Awarding = 4;
    }

    internal static class ContestBook
    {
        /// <summary>Prizes by rank (1st, 2nd, ...) of a daily contest (a week's seven times them), and the shares of a race's pool.</summary>
        public static readonly double[] Prizes = { 200000, 100000, 50000, 20000, 10000 };

        // ---------------------------------------------------------------- the hourly slots race

        public static long Hour(long unixSec) => unixSec / 3600;

        public static string RaceSn(long hour) => "R" + DateTimeOffset.FromUnixTimeSeconds(hour * 3600).UtcDateTime.ToString("yyyyMMddHH");

        /// <summary>Within an hour: minutes 0-4 waiting, 5-49 contesting, 50-54 finished, 55-59 awarding.</summary>
        public static int RaceStatusAt(long unixSec)
        {
            long m = unixSec % 3600 / 60;
            return m < 5 ? RaceStatus.Wait : m < 50 ? RaceStatus.Contesting : m < 55 ? RaceStatus.Finish : RaceStatus.Awarding;
        }

        public static long RaceLeft(long unixSec)
        {
            long s = unixSec % 3600;
            return RaceStatusAt(unixSec) switch
            {
                RaceStatus.Wait => 300 - s,
                RaceStatus.Contesting => 3000 - s,
                RaceStatus.Finish => 3300 - s,
                _ => 3600 - s,
            };
        }

        /// <summary>The race's titles: three of the playable titles, changing every hour.</summary>
        public static int[] RaceGames(long hour)
        {
            var ids = Slots.SlotCatalog.DataSets.Keys.OrderBy(x => x).ToArray();
            if (ids.Length == 0) return Array.Empty<int>();
            return Enumerable.Range(0, Math.Min(3, ids.Length)).Select(i => ids[(int)((hour + i * 5) % ids.Length)]).Distinct().ToArray();
        }

        /// <summary>The race's contest levels (0-based, one every 20 player levels): each level races on its own, for its own pool.</summary>
        public const int ContestLevels = 3;
        public static int ContestLevel(Player p) => Math.Min(ContestLevels - 1, p.Level / 20);

        /// <summary>The level a player races at in a race: the one it had at its first score there, else its own now.</summary>
        public static int RaceLevel(Player p, string sn) => p.RaceLevels.TryGetValue(sn, out int level) ? level : ContestLevel(p);

        /// <summary>The players of a race at a contest level, best score first.</summary>
        public static List<(Player P, double Score)> Ranking(World w, string sn, int level) =>
            w.Players.Values.Where(p => RaceLevel(p, sn) == level).Select(p => (p, p.RaceScores.TryGetValue(sn, out var s) ? s : -1)).Where(x => x.Item2 >= 0)
             .OrderByDescending(x => x.Item2).ThenBy(x => x.p.ArkId).Select(x => (x.p, x.Item2)).ToList();

        /// <summary>Share of every bet placed in a race that goes to its level's pool.</summary>
        public const double RaceShare = 0.01;

        /// <summary>A race's pool at a contest level, in whole coins: the level's seed (the prizes' sum, once more a level up) and its players' share of their bets.</summary>
        public static double Pool(World w, string sn, int level) =>
            Math.Floor(Prizes.Sum() * (level + 1) + RaceShare * w.Players.Values.Where(p => RaceLevel(p, sn) == level).Sum(p => p.RaceBets.GetValueOrDefault(sn)));

        /// <summary>
        /// A race's pool at a level shared by place among the players placed (at most as many as there are prizes), in the
        /// prizes' proportions and whole coins; the first takes what the rounding leaves, so the places take the whole pool.
        /// </summary>
        public static double[] RacePrizes(World w, string sn, int level, int placed)
        {
            double pool = Pool(w, sn, level);
            var weights = Prizes.Take(placed).ToArray();
            var prizes = weights.Select(x => Math.Floor(pool * x / weights.Sum())).ToArray();
            if (prizes.Length > 0) prizes[0] += pool - prizes.Sum();
            return prizes;
        }

        // ---------------------------------------------------------------- daily and weekly points

        public static string DaySn(long day) => "D" + DateTimeOffset.FromUnixTimeSeconds(day * 86400).UtcDateTime.ToString("yyyyMMdd");

        public static string WeekSn(long week) => "W" + week;

        public static long Week(long day) => (day + 3) / 7;

        /// <summary>
        /// Called for every paid spin: contest points (one per 100 coins bet, plus the win over the
        /// bet), kept per day and per week; race score (the wins) and bet when the title is in the running race.
        /// </summary>
        public static void AddScore(Ctx c, int gameId, double totalBet, double win)
        {
            double points = Math.Floor(totalBet / 100) + Math.Max(0, Math.Floor((win - totalBet) / 100));
            var p = c.P;
            long now = World.NowSec;
            long day = Player.Day(now);
            string d = DaySn(day), wk = WeekSn(Week(day));
            p.ContestPoints[d] = p.ContestPoints.GetValueOrDefault(d) + points;
            p.ContestPoints[wk] = p.ContestPoints.GetValueOrDefault(wk) + points;
            p.ContestGames[d] = p.ContestGames.GetValueOrDefault(d) + 1;

            long hour = Hour(now);
            if (RaceStatusAt(now) == RaceStatus.Contesting && RaceGames(hour).Contains(gameId))
            {
                string sn = RaceSn(hour);
                p.RaceLevels.TryAdd(sn, ContestLevel(p));
                p.RaceScores[sn] = p.RaceScores.GetValueOrDefault(sn) + win;
                p.RaceBets[sn] = p.RaceBets.GetValueOrDefault(sn) + totalBet;
            }
        }

        public static List<(Player P, double Score)> PointRanking(World w, string sn) =>
            w.Players.Values.Select(p => (p, p.ContestPoints.GetValueOrDefault(sn, -1))).Where(x => x.Item2 >= 0)
             .OrderByDescending(x => x.Item2).ThenBy(x => x.p.ArkId).Select(x => (x.p, x.Item2)).ToList();

        /// <summary>The contest a GET_GLOBAL_RANK range names: this week's for range 1, yesterday's for 3, last week's for 4, else today's.</summary>
        public static string RangeSn(int range) =>
            range == 1 ? WeekSn(Week(Player.Today)) : range == 3 ? DaySn(Player.Today - 1) : range == 4 ? WeekSn(Week(Player.Today) - 1) : DaySn(Player.Today);

        /// <summary>A rank contest's prize for a place: the daily table, seven times it for a week's contest.</summary>
        public static double ContestPrize(string sn, int rank) => rank >= 1 && rank <= Prizes.Length ? Prizes[rank - 1] * (sn.StartsWith("W") ? 7 : 1) : 0;

        /// <summary>
        /// The player's daily and weekly contests that have ended and are not settled: each pays its place's prize once,
        /// with the award message (its place, prize and leaders) the lobby shows next.
        /// </summary>
        public static void Settle(World w, Player p)
        {
            string today = RangeSn(0), week = RangeSn(1);
            foreach (var sn in p.ContestPoints.Keys.Where(sn => sn != today && sn != week && !p.ContestPaid.Contains(sn)).ToList())
            {
                p.ContestPaid.Add(sn);
                var ranking = PointRanking(w, sn);
                int rank = ranking.FindIndex(x => x.P == p) + 1;
                double prize = ContestPrize(sn, rank);
                if (prize <= 0) continue;
                p.Balance += prize;
                bool weekly = sn.StartsWith("W");
                p.PendingPromos.Add(new JsonObject
                {
                    ["promo_id"] = (int)w.Serial(),
                    ["view_type"] = weekly ? "RANK_REWARD_WEEKLY_CONTEST" : "RANK_REWARD_DAILY_CONTEST",
                    ["promo_map"] = new JsonArray(),
                    ["data"] = new JsonObject
                    {
                        ["title"] = weekly ? "Weekly contest" : "Daily contest",
                        ["msg"] = "You placed " + rank + " in the " + (weekly ? "week's" : "day's") + " contest.",
                        ["desc"] = prize.ToString("N0") + " coins",
                        ["btn"] = "Collect",
                        ["reward"] = new JsonObject { ["coin"] = prize },
                        ["leader"] = Js.List(ranking.Take(3).Select(x => (JsonNode)x.P.PublicView())),
                    },
                });
            }
        }
    }
}
