// Stand-in for the game's servers: the PK battle tournament (lobby, rooms, joining, status, results, prizes, lists) and the credit tournament's live info.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Tournament;

namespace GameServer.Commands
{
    internal static class TourCommands
    {
        public static void Register(CommandRouter r)
        {
            r.Add("GET_PK_INFO", PkInfo);
            r.Add("PK_GET_LOBBY_INFO", LobbyInfo);
            r.Add("PK_UPDATE_ROOM_INFO", RoomInfo);
            r.Add("PK_ASK_JOIN_ROUND", AskJoin);
            r.Add("PK_JOIN_ROUND", JoinRound);
            r.Add("PK_GET_BATTLE_STATUS", BattleStatus);
            r.Add("PK_GET_BATTLE_RESULT", BattleResult);
            r.Add("PK_GET_PRIZE", GetPrize);
            r.Add("PK_NEXT_ROUND", c => Follow(c, next: true));
            r.Add("PK_RETRY", c => Follow(c, next: false));
            r.Add("PK_PLAY_AGAIN", PlayAgain);
            r.Add("GET_USER_PK_BATTLE_LIST", UserBattles);
            r.Add("PK_UPDATE_USER_BATTLE_LIST", UserBattles);
            r.Add("GET_PK_WINNER_LIST", Winners);
            r.Add("PK_UPDATE_WINNER_LIST", Winners);
            r.Add("TOURNAMENT_GET_LIVE_INFO", TourLiveInfo);
            r.Add("TOURNAMENT_ENTER_GAME", c => TourEnter(c, fresh: true));
            r.Add("TOURNAMENT_ENTER_MAIN_GAME", c => TourEnter(c, fresh: false));
            r.Add("TOURNAMENT_GIVE_UP_CREDIT", TourGiveUp);
            r.Add("TOURNAMENT_ENTER_BONUS_GAME", c => TourStep(c, SlotCommands.EnterBonus));
            r.Add("TOURNAMENT_FEVER_NEXT_LEVEL", c => TourStep(c, SlotCommands.FeverNextLevel));
            r.Add("TOURNAMENT_GET_TAP", TourTap);
        }

        static PkRoom Room(string id) => PkBattle.Rooms.FirstOrDefault(r => r.Id == id);

        static int TicketFor(PkRoom room, int round) => round <= 1 ? room.Ticket : room.Ticket + round - 1;

        static IEnumerable<PkBattleState> Mine(Ctx c) => c.W.PkBattles.Values.Where(b => b.SideOf(c.P.ArkId) != null);

        static JsonObject PkInfo(Ctx c)
        {
            PkBattle.Refresh(c.W, World.NowSec);
            return Reply.Ok(new JsonObject
            {
                ["enable"] = true,
                ["is_new"] = !Mine(c).Any(),
                ["free_pass_count"] = 0,
                ["unfinish_battle_count"] = Mine(c).Count(b => !b.SideOf(c.P.ArkId).Done),
            });
        }

        static JsonObject LobbyInfo(Ctx c) => Reply.Ok(new JsonObject
        {
            ["user_info"] = new JsonObject { ["pkticket"] = c.P.PkTicket, ["coin"] = c.P.Balance },
            ["game_list"] = Js.Ints(PkBattle.Rooms.SelectMany(r => Enumerable.Range(1, r.Prizes.Length).Select(round => PkBattle.GameFor(r, round))).Distinct()),
            ["enable_version"] = "1.0.0",
        });

        static JsonObject RoomInfo(Ctx c)
        {
            var rooms = new JsonArray();
            foreach (var r in PkBattle.Rooms)
            {
                rooms.Add(new JsonObject
                {
                    ["room_type"] = "slots",
                    ["room_id"] = r.Id,
                    ["room_name"] = r.Name,
                    ["basic_pkticket"] = r.Ticket,
                    ["prize_pool"] = r.Prizes.Sum(),
                    ["prize_list"] = Js.Doubles(r.Prizes),
                    ["extend_pkticket"] = Js.List(Enumerable.Range(2, r.Prizes.Length - 1).Select(round => (JsonNode)new JsonObject { ["begin_round"] = round, ["pkticket"] = TicketFor(r, round) })),
                });
            }
            return Reply.Ok(new JsonObject { ["update_frequency"] = 30, ["cur_battle_type"] = c.D.Str("battle_type", "slots"), ["room_list"] = rooms });
        }

        static JsonObject AskJoin(Ctx c)
        {
            var room = Room(c.D.Str("room_id"));
            if (room == null) return Reply.Error(Status.NotFound, "no such room");
            int round = Math.Max(1, c.D.Int("begin_round", 1));
            if (round > room.Prizes.Length) return Reply.Error(Status.Failed, "no such round");
            if (c.P.PkTicket < TicketFor(room, round)) return Reply.Error(Status.NoTickets, "not enough PK tickets");
            return Reply.Ok(new JsonObject { ["game_id"] = PkBattle.GameFor(room, round), ["pkticket"] = TicketFor(room, round) });
        }

        /// <summary>
        /// Opens or joins a battle: a new entry (room_id + begin_round, paid with PK tickets), the next
        /// round after a win (next_battle_id), a paid retry after a loss (retry_battle_id), or the
        /// player's own unfinished battle (play_battle_id).
        /// </summary>
        static JsonObject JoinRound(Ctx c)
        {
            var p = c.P;
            PkBattleState battle;
            if (c.D.Has("play_battle_id"))
            {
                battle = PkBattle.Find(c.W, c.D.Str("play_battle_id"));
                var side = battle?.SideOf(p.ArkId);
                if (side == null || side.Done) return Reply.Error(Status.NotFound, "no unfinished battle");
            }
            else
            {
                PkRoom room;
                int round;
                if (c.D.Has("next_battle_id") || c.D.Has("retry_battle_id"))
                {
                    bool next = c.D.Has("next_battle_id");
                    var prev = PkBattle.Find(c.W, c.D.Str(next ? "next_battle_id" : "retry_battle_id"));
                    var side = prev?.SideOf(p.ArkId);
                    if (side == null) return Reply.Error(Status.NotFound, "no such battle");
                    int result = PkBattle.Result(prev, side);
                    if (next && result != 1) return Reply.Error(Status.Locked, "only a won battle goes on");
                    if (!next && result == 1) return Reply.Error(Status.Failed, "a won battle is not retried");
                    if (!next && RetryLeft(prev, side, World.NowSec) <= 0) return Reply.Error(Status.Expired, "retry time over");
                    if (next && prev.Round >= prev.Room.Prizes.Length) return Reply.Error(Status.Failed, "last round already won");
                    if (next && side.PrizeTaken) return Reply.Error(Status.NotReady, "prize already taken");
                    side.PrizeTaken |= next;    // the won prize goes on at stake in the next round
                    room = prev.Room;
                    round = next ? prev.Round + 1 : prev.Round;
                    if (!next)
                    {
                        int cost = TicketFor(room, round);
                        if (p.PkTicket < cost) return Reply.Error(Status.NoTickets, "not enough PK tickets");
                        p.PkTicket -= cost;
                    }
                }
                else
                {
                    room = Room(c.D.Str("room_id"));
                    if (room == null) return Reply.Error(Status.NotFound, "no such room");
                    round = Math.Max(1, c.D.Int("begin_round", 1));
                    if (round > room.Prizes.Length) return Reply.Error(Status.Failed, "no such round");
                    int cost = TicketFor(room, round);
                    if (p.PkTicket < cost) return Reply.Error(Status.NoTickets, "not enough PK tickets");
                    p.PkTicket -= cost;
                }
                battle = PkBattle.Join(c.W, p, room, round);
            }
            return Reply.Ok(new JsonObject { ["battle_id"] = battle.Id, ["game_id"] = battle.GameId, ["round_no"] = battle.Round, ["pkticket"] = p.PkTicket });
        }

        static JsonObject SideInfo(World w, PkSide s)
        {
            var p = w.Find(s?.ArkId);
            if (p == null) return new JsonObject { ["user_id"] = string.Empty, ["nickname"] = s?.Nickname ?? string.Empty, ["country"] = string.Empty, ["third_party_info"] = new JsonObject() };
            return new JsonObject { ["user_id"] = p.ArkId, ["nickname"] = p.Nickname, ["country"] = p.Country, ["third_party_info"] = p.ThirdPartyInfo() };
        }

        static JsonObject BattleView(Ctx c, PkBattleState b, PkSide me)
        {
            long now = World.NowSec;
            var other = b.Other(me);
            int result = PkBattle.Result(b, me);
            var data = new JsonObject
            {
                ["battle_id"] = b.Id,
                ["battle_type"] = "slots",
                ["room_type"] = "slots",
                ["room_id"] = b.Room.Id,
                ["game_id"] = b.GameId,
                ["round_no"] = b.Round,
                ["battle_begin_left_time"] = b.BeginAt == long.MaxValue ? PkBattle.HouseAfter : Math.Max(0, b.BeginAt - now),
                ["update_frequency"] = 3,
                ["user_info"] = SideInfo(c.W, me),
                ["player_score"] = me.Score,
                ["player_left_spin"] = me.SpinsLeft,
                ["player_left_time"] = b.BeginAt == long.MaxValue ? PkBattle.Seconds : Math.Max(0, Math.Min(PkBattle.Seconds, me.EndsAt - now)),
                ["player_win_result"] = result,
                ["opponent_done"] = other != null && other.Done,
                ["status"] = me.Done ? (other != null && other.Done ? 99 : 1) : 0,
                ["coin_reward"] = result == 1 ? b.Room.Prizes[b.Round - 1] : 0,
                // the result windows: the prize held before this round, this round's, the last round's; what may follow
                ["pre_prize"] = b.Round > 1 ? b.Room.Prizes[b.Round - 2] : 0,
                ["cur_prize"] = b.Room.Prizes[b.Round - 1],
                ["total_prize"] = b.Room.Prizes[b.Room.Prizes.Length - 1],
                ["can_next_round"] = result == 1 && !me.PrizeTaken && b.Round < b.Room.Prizes.Length,
                ["can_get_prize"] = result == 1 && !me.PrizeTaken,
                ["retry_pkticket"] = TicketFor(b.Room, b.Round),
                ["retry_left_time"] = RetryLeft(b, me, now),
            };
            if (other != null)
            {
                data["opponent_user_info"] = SideInfo(c.W, other);
                data["opponent_score"] = other.Score;
                data["opponent_left_spin"] = other.SpinsLeft;
                data["opponent_left_time"] = other.ArkId == null ? 0 : Math.Max(0, Math.Min(PkBattle.Seconds, other.EndsAt - now));
                data["opponent_game_status"] = other.Done ? 1 : 0;
                data["opponent_win_status"] = other.Score > me.Score ? 1 : other.Score < me.Score ? 0 : 2;
            }
            return data;
        }

        /// <summary>A battle may be retried for an hour after the player's time in it ends (the whole hour before it begins).</summary>
        const int RetryWindow = 3600;
        static long RetryLeft(PkBattleState b, PkSide me, long now) =>
            b.BeginAt == long.MaxValue ? RetryWindow : Math.Max(0, Math.Min(RetryWindow, me.EndsAt + RetryWindow - now));

        static JsonObject BattleStatus(Ctx c)
        {
            PkBattle.Refresh(c.W, World.NowSec);
            var b = PkBattle.Find(c.W, c.D.Str("battle_id"));
            var me = b?.SideOf(c.P.ArkId);
            if (me == null) return Reply.Error(Status.NotFound, "no such battle");
            return Reply.Ok(BattleView(c, b, me));
        }

        static JsonObject BattleResult(Ctx c)
        {
            PkBattle.Refresh(c.W, World.NowSec);
            var b = PkBattle.Find(c.W, c.D.Str("battle_id"));
            var me = b?.SideOf(c.P.ArkId);
            if (me == null) return Reply.Error(Status.NotFound, "no such battle");
            me.Done = me.Done || me.SpinsLeft <= 0 || World.NowSec >= me.EndsAt;
            var view = BattleView(c, b, me);
            if (PkBattle.Result(b, me) == 1 && !c.W.PkWinners.Contains(b.Id)) c.W.PkWinners.Add(b.Id);
            return Reply.Ok(view);
        }

        static JsonObject GetPrize(Ctx c)
        {
            var b = PkBattle.Find(c.W, c.D.Str("battle_id"));
            var me = b?.SideOf(c.P.ArkId);
            if (me == null) return Reply.Error(Status.NotFound, "no such battle");
            if (PkBattle.Result(b, me) != 1) return Reply.Error(Status.Locked, "no prize for this battle");
            if (me.PrizeTaken) return Reply.Error(Status.NotReady, "prize already taken");
            me.PrizeTaken = true;
            double prize = b.Room.Prizes[b.Round - 1];
            c.P.Balance += prize;
            return Reply.Ok(new JsonObject { ["get_reward"] = prize, ["balance"] = c.P.Balance });
        }

        /// <summary>Which title the next step plays: the next round after a win, the same round for a retry.</summary>
        static JsonObject Follow(Ctx c, bool next)
        {
            var b = PkBattle.Find(c.W, c.D.Str("battle_id"));
            var me = b?.SideOf(c.P.ArkId);
            if (me == null) return Reply.Error(Status.NotFound, "no such battle");
            int result = PkBattle.Result(b, me);
            if (next && (result != 1 || me.PrizeTaken || b.Round >= b.Room.Prizes.Length)) return Reply.Error(Status.Locked, "no next round");
            if (!next && result == 1) return Reply.Error(Status.Failed, "a won battle is not retried");
            if (!next && RetryLeft(b, me, World.NowSec) <= 0) return Reply.Error(Status.Expired, "retry time over");
            int round = next ? b.Round + 1 : b.Round;
            return Reply.Ok(new JsonObject { ["game_id"] = PkBattle.GameFor(b.Room, round), ["round_no"] = round, ["pkticket"] = next ? 0 : TicketFor(b.Room, round) });
        }

        static JsonObject PlayAgain(Ctx c)
        {
            var b = PkBattle.Find(c.W, c.D.Str("battle_id"));
            var me = b?.SideOf(c.P.ArkId);
            if (me == null || me.Done) return Reply.Error(Status.NotFound, "no unfinished battle");
            return Reply.Ok(new JsonObject { ["game_id"] = b.GameId, ["round_no"] = b.Round });
        }

        /// <summary>MatchState per battle: 0 not finished, 1 waiting for the opponent, 2 won with the prize neither collected nor taken on, 3 not won and still open to a retry, 99 finished.</summary>
        static JsonObject UserBattles(Ctx c)
        {
            PkBattle.Refresh(c.W, World.NowSec);
            var list = new JsonArray();
            foreach (var b in Mine(c).OrderByDescending(x => x.CreatedAt).Take(20))
            {
                var me = b.SideOf(c.P.ArkId);
                var view = BattleView(c, b, me);
                view["status"] = !me.Done ? 0 : !b.Finished ? 1 : PkBattle.Result(b, me) != 1 && RetryLeft(b, me, World.NowSec) > 0 ? 3
                    : PkBattle.Result(b, me) == 1 && !me.PrizeTaken ? 2 : 99;
                view["resume_left_time"] = view["player_left_time"].Clone();
                view["resume_game_id"] = b.GameId;
                view["retry_left_time"] = RetryLeft(b, me, World.NowSec);
                list.Add(view);
            }
            return Reply.Ok(new JsonObject { ["update_frequency"] = 30, ["user_battle_list"] = list });
        }

        static JsonObject Winners(Ctx c)
        {
            var list = new JsonArray();
            foreach (var id in c.W.PkWinners.AsEnumerable().Reverse().Take(10))
            {
                var b = PkBattle.Find(c.W, id);
                var winner = b == null ? null : (PkBattle.Result(b, b.A) == 1 ? b.A : b.B);
                if (winner == null) continue;
                var info = SideInfo(c.W, winner);
                list.Add(new JsonObject
                {
                    ["battle_id"] = b.Id,
                    ["room_type"] = "slots",
                    ["round_no"] = b.Round,
                    ["coin_reward"] = b.Room.Prizes[b.Round - 1],
                    ["winner_user_info"] = info,
                    ["nickname"] = info["nickname"].Clone(),
                });
            }
            return Reply.Ok(new JsonObject { ["update_frequency"] = 60, ["winner_list"] = list, ["battle_winner_list"] = list.Clone() });
        }

        // ---------------------------------------------------------------- credit tournament

        /// <summary>
        /// TOURNAMENT_ENTER_GAME buys a ticket for the running hourly tournament (entry fee in coins,
        /// tournament credit to play with); TOURNAMENT_ENTER_MAIN_GAME goes back into a ticket bought
        /// before. Both answer like START_GAME, plus ticket_serial_id. Codes: 401 no such tournament,
        /// 402 closed, 404 full, 406 entry fee not covered, 410 ticket over.
        /// </summary>
        static JsonObject TourEnter(Ctx c, bool fresh)
        {
            long now = World.NowSec;
            string id = c.D.Str("tournament_id");
            long hour = Tours.HourOf(id);
            if (hour < 0) return Reply.Error(401, "no such tournament");
            if (hour != now / 3600) return Reply.Error(402, "tournament closed");
            var p = c.P;
            if (fresh)
            {
                if (p.Balance < Tours.EntryFee) return Reply.Error(406, "entry fee not covered");
                if (!p.TourHistory.Any(t => t.TourId == id) && Tours.Ranking(c.W, id).Count >= Tours.MaxPlayers) return Reply.Error(404, "tournament full");
                p.Balance -= Tours.EntryFee;
                p.Tour = new TourState { TourId = id, TicketSerialId = (int)c.W.Serial(), Credit = Tours.StartCredit, GameId = Tours.GameOf(id) };
                p.TourHistory.Add(p.Tour);
            }
            else
            {
                int serial = c.D.Int("ticket_serial_id");
                var t = p.TourHistory.FirstOrDefault(x => x.TourId == id && x.TicketSerialId == serial);
                if (t == null) return Reply.Error(403, "not your ticket");
                if (t.GaveUp) return Reply.Error(410, "ticket over");
                p.Tour = t;
            }
            var reply = SlotCommands.StartIn(c, p.Tour.GameId, tour: true);
            var data = reply.Obj("data");
            if (data != null)
            {
                data["ticket_serial_id"] = p.Tour.TicketSerialId;
                data["tournament_id"] = id;
                data["user_info"] = SlotCommands.TourUserInfo(c);
            }
            return reply;
        }

        /// <summary>The tab: the running hourly tournament, its machine, entry fee, time left and players.</summary>
        static JsonObject TourTap(Ctx c)
        {
            long now = World.NowSec;
            string id = Tours.Current(now);
            return Reply.Ok(new JsonObject
            {
                ["enable"] = true, ["tournament_id"] = id, ["game_id"] = Tours.GameOf(id), ["entry_fee"] = Tours.EntryFee,
                ["time_left"] = 3600 - now % 3600, ["player_num"] = Tours.Ranking(c.W, id).Count, ["max_player_num"] = Tours.MaxPlayers, ["can_give_up"] = true,
            });
        }

        static JsonObject TourGiveUp(Ctx c)
        {
            var p = c.P;
            var t = p.TourHistory.FirstOrDefault(x => x.TourId == c.D.Str("tournament_id") && x.TicketSerialId == c.D.Int("ticket_serial_id"));
            if (t == null) return Reply.Error(403, "not your ticket");
            if (t.GaveUp) return Reply.Error(410, "ticket over");
            t.GaveUp = true;
            t.Credit = 0;
            if (p.Slot?.Tour == true) p.Slot = null;
            var ranking = Tours.Ranking(c.W, t.TourId);
            return Reply.Ok(new JsonObject
            {
                ["tournament_id"] = t.TourId, ["ticket_serial_id"] = t.TicketSerialId,
                ["time_left"] = Math.Max(0, (Tours.HourOf(t.TourId) + 1) * 3600 - World.NowSec),
                ["ranking_info"] = new JsonObject { ["neighbor"] = new JsonObject { ["yours"] = new JsonObject { ["rank_number"] = ranking.IndexOf(p) + 1, ["tournament_score"] = t.Score } } },
            });
        }

        static JsonObject TourStep(Ctx c, Handler step)
        {
            var p = c.P;
            if (p.Tour == null || p.Tour.TicketSerialId != c.D.Int("ticket_serial_id") || p.Slot?.Tour != true) return Reply.Error(403, "not your ticket");
            return step(c);
        }

        /// <summary>The running tournament's clock, ranking (top and the player's neighbours) and prizes.</summary>
        static JsonObject TourLiveInfo(Ctx c)
        {
            long now = World.NowSec;
            string id = c.D.Str("tournament_id");
            if (Tours.HourOf(id) < 0) id = Tours.Current(now);
            var p = c.P;
            var ranked = Tours.Ranking(c.W, id);
            double ScoreOf(Player x) => x.TourHistory.Where(t => t.TourId == id).Select(t => t.Score).DefaultIfEmpty(0).Max();
            JsonObject Row(Player x) => new JsonObject
            {
                ["rank_number"] = ranked.IndexOf(x) + 1,
                ["user_id"] = x.ArkId,
                ["fb_id"] = x.FbId,
                ["nickname"] = x.Nickname,
                ["tournament_score"] = ScoreOf(x),
            };
            int me = ranked.IndexOf(p);
            int front = Math.Max(0, c.D.Int("front_neighbor_number", 2));
            int back = Math.Max(0, c.D.Int("back_neighbor_number", 2));
            var mine = p.TourHistory.LastOrDefault(t => t.TourId == id);
            var data = new JsonObject
            {
                ["tournament_info"] = new JsonObject
                {
                    ["tournament_id"] = id,
                    ["time_left"] = Math.Max(0, (Tours.HourOf(id) + 1) * 3600 - now),
                    ["total_time"] = 3600,
                    ["max_winner"] = Tours.CoinPrizes.Length,
                    ["coin_prize"] = Js.Doubles(Tours.CoinPrizes),
                    ["ticket_prize"] = Js.Ints(Tours.TicketPrizes),
                },
                ["ranking_info"] = new JsonObject
                {
                    ["top"] = Js.List(ranked.Take(Math.Max(1, c.D.Int("top_ranking_number", 3))).Select(x => (JsonNode)Row(x))),
                    ["neighbor"] = new JsonObject
                    {
                        ["front"] = me < 0 ? new JsonArray() : Js.List(ranked.Skip(Math.Max(0, me - front)).Take(Math.Min(front, me)).Select(x => (JsonNode)Row(x))),
                        ["back"] = me < 0 ? new JsonArray() : Js.List(ranked.Skip(me + 1).Take(back).Select(x => (JsonNode)Row(x))),
                        ["yours"] = me < 0 ? new JsonObject { ["rank_number"] = 0, ["tournament_score"] = 0 } : Row(p),
                    },
                },
            };
            if (mine != null) data["user_status"] = new JsonObject { ["ticket_serial_id"] = mine.TicketSerialId, ["tournament_score"] = mine.Score, ["tournament_balance"] = mine.Credit };
            return Reply.Ok(data);
        }
    }
}
