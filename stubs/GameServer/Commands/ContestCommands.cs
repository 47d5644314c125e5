// Stand-in for the game's servers: the slots race (tip, rank, prizes, results, winners, settings) and the rank contests (pages, info, players, details).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Contest;

namespace GameServer.Commands
{
    internal static class ContestCommands
    {
        public static void Register(CommandRouter r)
        {
            r.Add("GET_CONTEST_RANK_TIP", RaceTip);
            r.Add("GET_CONTEST_RANK", RaceRank);
            r.Add("GET_LOADING_PAGE_CONTEST_RANK", RaceRank);
            r.Add("GET_CONTEST_PRIZE_LIST", RacePrizeList);
            r.Add("GET_CONTEST_RESULT", RaceResult);
            r.Add("GET_LAST_CONTEST_WINNER", RaceWinners);
            r.Add("GET_CONTEST_RANK_RESULT", RankResult);
            r.Add("GET_CONTEST_SETTING", c => Reply.Ok(new JsonObject { ["rank_default_mode"] = 0, ["rank_default_tab"] = 0, ["min_bet"] = 0, ["update_frequency"] = 30 }));
            r.Add("GET_CONTEST_GAME_LIST", c => Reply.Ok(new JsonObject { ["contest_game_list"] = Js.Ints(ContestBook.RaceGames(ContestBook.Hour(World.NowSec))) }));

            // the pages: today's, yesterday's, this week's and last week's ranking (GET_GLOBAL_RANK's ranges) and the contests' info
            r.Add("GET_CONTEST_RANK_PAGE", c => Reply.Ok(new JsonObject { ["page"] = Js.Ints(new[] { 0, 3, 1, 4, 99 }), ["default_page"] = 0 }));
            r.Add("GET_CONTEST_RANK_DESCRIPTION", c => Reply.Ok(new JsonObject { ["has_daily_rank"] = true, ["has_weekly_rank"] = true, ["contest_length"] = 7, ["top_player_num"] = ContestBook.Prizes.Length }));
            r.Add("GET_CONTEST_RANK_INFO", RankInfo);
            r.Add("GET_CONTEST_RANK_PLAYER_INFO", RankPlayerInfo);
            r.Add("GET_CONTEST_RANK_DETAIL", RankDetail);
        }

        // ---------------------------------------------------------------- slots race

        /// <summary>The race the player sees: the running one, or the one just finished while it is being awarded.</summary>
        static JsonObject RaceState(Ctx c, bool withLists)
        {
            long now = World.NowSec;
            long hour = ContestBook.Hour(now);
            int status = ContestBook.RaceStatusAt(now);
            string sn = ContestBook.RaceSn(hour);
            int level = ContestBook.RaceLevel(c.P, sn);
            var ranking = ContestBook.Ranking(c.W, sn, level);
            int myRank = ranking.FindIndex(x => x.P == c.P) + 1;
            var games = ContestBook.RaceGames(hour);
            var data = new JsonObject
            {
                ["update_frequency"] = 30,
                ["show_rank_button"] = true,
                ["status"] = status,
                ["player_contest_level"] = level,
                ["contest_game_list"] = Js.Ints(games),
                // per contest level (the client reads them at the player's level): the level's bet floor and its prize pool
                ["coin_limit_list"] = Js.Ints(Enumerable.Range(0, ContestBook.ContestLevels).Select(l => l * 1000)),
                ["pre_start_prize_list"] = Js.Doubles(Enumerable.Range(0, ContestBook.ContestLevels).Select(l => ContestBook.Pool(c.W, sn, l))),
                ["contest_sn"] = status == RaceStatus.Awarding ? string.Empty : sn,
                ["total_player_num"] = ranking.Count,
                ["player_rank"] = myRank,
                ["left_time"] = ContestBook.RaceLeft(now),
                ["total_time"] = 3600,
                ["prize_pool"] = ContestBook.Pool(c.W, sn, level),
            };
            if (withLists)
            {
                JsonObject Row((Player P, double Score) x, int rank) => new JsonObject
                {
                    ["user_id"] = x.P.ArkId,
                    ["rank"] = rank,
                    ["is_self"] = x.P == c.P,
                    ["nickname"] = x.P.Nickname,
                    ["score"] = x.Score,
                    ["country"] = x.P.Country,
                    ["third_party_info"] = x.P.ThirdPartyInfo(),
                    ["addition_status"] = 0,
                };
                data["top_rank_list"] = Js.List(ranking.Take(3).Select((x, i) => (JsonNode)Row(x, i + 1)));
                int from = Math.Max(0, myRank - 3);
                data["current_rank_list"] = Js.List(ranking.Skip(from).Take(5).Select((x, i) => (JsonNode)Row(x, from + i + 1)));
            }
            return data;
        }

        static JsonObject RaceTip(Ctx c) => Reply.Ok(RaceState(c, false));

        static JsonObject RaceRank(Ctx c) => Reply.Ok(RaceState(c, true));

        /// <summary>The running race's prizes by place at the player's level: its pool shared among the players placed so far (at least the first).</summary>
        static JsonObject RacePrizeList(Ctx c)
        {
            string sn = ContestBook.RaceSn(ContestBook.Hour(World.NowSec));
            int level = ContestBook.RaceLevel(c.P, sn);
            var prizes = ContestBook.RacePrizes(c.W, sn, level, Math.Max(1, ContestBook.Ranking(c.W, sn, level).Count));
            return Reply.Ok(new JsonObject { ["prize_list"] = Js.Doubles(prizes) });
        }

        /// <summary>Finished races the player took part in and was not yet paid for: pays each rank's prize once.</summary>
        static JsonObject RaceResult(Ctx c)
        {
            var p = c.P;
            long now = World.NowSec;
            string running = ContestBook.RaceSn(ContestBook.Hour(now));
            bool runningOver = ContestBook.RaceStatusAt(now) >= RaceStatus.Finish;
            var results = new JsonArray();
            foreach (var sn in p.RaceScores.Keys.ToList())
            {
                if (p.RacePaid.Contains(sn) || (sn == running && !runningOver)) continue;
                int level = ContestBook.RaceLevel(p, sn);
                var ranking = ContestBook.Ranking(c.W, sn, level);
                var prizes = ContestBook.RacePrizes(c.W, sn, level, ranking.Count);
                int rank = ranking.FindIndex(x => x.P == p) + 1;
                double prize = rank >= 1 && rank <= prizes.Length ? prizes[rank - 1] : 0;
                p.Balance += prize;
                p.RacePaid.Add(sn);
                results.Add(new JsonObject
                {
                    ["contest_sn"] = sn, ["rank"] = rank, ["coin_prize"] = prize, ["player_contest_level"] = level,
                    ["top_list"] = Js.List(ranking.Take(3).Select((x, i) => (JsonNode)new JsonObject
                    {
                        ["user_id"] = x.P.ArkId, ["rank"] = i + 1, ["country"] = x.P.Country, ["nickname"] = x.P.Nickname, ["third_party_info"] = x.P.ThirdPartyInfo(),
                    })),
                });
            }
            if (results.Count == 0) return Reply.Error(Status.NotFound, "no race result");
            return Reply.Ok(new JsonObject { ["result_list"] = results, ["balance"] = p.Balance });
        }

        static JsonObject RaceWinners(Ctx c)
        {
            string sn = c.D.Str("contest_sn");
            if (string.IsNullOrEmpty(sn)) sn = ContestBook.RaceSn(ContestBook.Hour(World.NowSec));
            int level = ContestBook.RaceLevel(c.P, sn);
            var ranking = ContestBook.Ranking(c.W, sn, level);
            var prizes = ContestBook.RacePrizes(c.W, sn, level, ranking.Count);
            return Reply.Ok(new JsonObject
            {
                ["contest_sn"] = sn,
                ["winner_list"] = Js.List(ranking.Take(prizes.Length).Select((x, i) => (JsonNode)new JsonObject
                {
                    ["user_id"] = x.P.ArkId,
                    ["nickname"] = x.P.Nickname,
                    ["rank"] = i + 1,
                    ["score"] = x.Score,
                    ["coin_prize"] = prizes[i],
                    ["country"] = x.P.Country,
                    ["third_party_info"] = x.P.ThirdPartyInfo(),
                })),
            });
        }

        /// <summary>The player's standing in the daily (range 0) and weekly (range 1) contests: [now, change since last asked].</summary>
        static JsonObject RankResult(Ctx c)
        {
            var p = c.P;
            long day = Player.Today;
            var rows = new JsonArray();
            foreach (var (range, sn) in new[] { (0, ContestBook.DaySn(day)), (1, ContestBook.WeekSn(ContestBook.Week(day))) })
            {
                var ranking = ContestBook.PointRanking(c.W, sn);
                int rank = ranking.FindIndex(x => x.P == p) + 1;
                double points = p.ContestPoints.GetValueOrDefault(sn);
                var last = p.LastRankSeen.GetValueOrDefault(sn, (rank, points));
                p.LastRankSeen[sn] = (rank, points);
                rows.Add(new JsonObject
                {
                    ["range"] = range,
                    ["remain_games"] = Math.Max(0, 100 - p.ContestGames.GetValueOrDefault(ContestBook.DaySn(day))),
                    ["score"] = Js.Doubles(new[] { points, points - last.Item2 }),
                    ["rank"] = Js.Ints(new[] { rank, last.Item1 == 0 ? 0 : last.Item1 - rank }),
                });
            }
            return Reply.Ok(new JsonObject { ["rank_data"] = rows });
        }

        // ---------------------------------------------------------------- rank contests

        static JsonObject TopPlayer(Player p) => new JsonObject
        {
            ["user_id"] = p.ArkId,
            ["nickname"] = p.Nickname,
            ["country"] = p.Country,
            ["vip_level"] = p.VipType,
            ["third_party_info"] = p.ThirdPartyInfo(),
        };

        /// <summary>The daily contests of yesterday and today (the info page's two days), each with its prize total, wins and leader.</summary>
        static JsonObject RankInfo(Ctx c)
        {
            long day = Player.Today;
            var days = new JsonArray();
            for (long d = day - 1; d <= day; d++)
            {
                string sn = ContestBook.DaySn(d);
                var ranking = ContestBook.PointRanking(c.W, sn);
                var entry = new JsonObject
                {
                    ["contest_sn"] = sn,
                    ["contest_name"] = "Daily contest " + sn.Substring(1),
                    ["total_prize"] = ranking.Take(ContestBook.Prizes.Length).Select((x, i) => ContestBook.ContestPrize(sn, i + 1)).Sum(),   // the prizes of the places filled
                    ["total_win"] = ranking.Sum(x => x.Score),
                    ["top_player"] = ranking.Count > 0 ? TopPlayer(ranking[0].P) : new JsonObject { ["third_party_info"] = new JsonObject() },
                };
                days.Add(new JsonObject { ["contest_data"] = new JsonArray { entry } });
            }
            return Reply.Ok(new JsonObject { ["total_days"] = 2, ["today"] = 1, ["contest_info"] = days });
        }

        static JsonObject RankPlayerInfo(Ctx c)
        {
            var p = c.W.Find(c.D.Str("user_id"));
            if (p == null) return Reply.Error(Status.NotFound, "no such player");
            var daily = p.ContestPoints.Where(kv => kv.Key.StartsWith("D")).OrderBy(kv => kv.Key).ToList();
            var info = Js.List(daily.Select(kv =>
            {
                var ranking = ContestBook.PointRanking(c.W, kv.Key);
                return (JsonNode)new JsonObject
                {
                    ["contest_sn"] = kv.Key,
                    ["contest_name"] = "Daily contest " + kv.Key.Substring(1),
                    ["rank"] = ranking.FindIndex(x => x.P == p) + 1,
                    ["score"] = (int)kv.Value,
                };
            }));
            var view = TopPlayer(p);
            view["coin"] = p.Balance;
            view["avg_join_times"] = daily.Count == 0 ? 0 : daily.Sum(kv => p.ContestGames.GetValueOrDefault(kv.Key)) / (double)daily.Count;
            view["avg_score"] = daily.Count == 0 ? 0 : daily.Average(kv => kv.Value);
            view["contest_info"] = info;
            return Reply.Ok(view);
        }

        static JsonObject RankDetail(Ctx c)
        {
            string sn = c.D.Str("contest_sn");
            if (string.IsNullOrEmpty(sn)) return Reply.Error(Status.Failed, "no contest_sn");
            var ranking = ContestBook.PointRanking(c.W, sn);
            return Reply.Ok(new JsonObject
            {
                ["contest_sn"] = sn,
                ["top_list"] = Js.List(ranking.Take(ContestBook.Prizes.Length).Select((x, i) =>
                {
                    var row = TopPlayer(x.P);
                    row["rank"] = i + 1;
                    row["total_win"] = x.P.TotalWin;
                    row["score"] = (int)x.Score;
                    return (JsonNode)row;
                })),
            });
        }
    }
}
