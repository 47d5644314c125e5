// Stand-in for the game's servers: PK battles: rooms, matching two players (or the house player when no one comes), spins counted per side, results and prizes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Commands;

namespace GameServer.Tournament
{
    internal sealed class PkRoom
    {
        public string Id;
        public string Name;
        public int Ticket;          // pk tickets to enter round 1
        public double LineBet;      // fixed bet per line in the room's battles
        public double[] Prizes;     // coins for winning round 1, 2, 3 ...
    }

    internal sealed class PkSide
    {
        public string ArkId;        // null for the house player
        public string Nickname;
        public double Score;
        public int SpinsLeft;
        public long EndsAt;
        public bool Done;
        public bool PrizeTaken;
    }

    internal sealed class PkBattleState
    {
        public string Id;
        public PkRoom Room;
        public int Round;
        public int GameId;
        public long CreatedAt;
        public long BeginAt;        // both seats filled + a short countdown
        public PkSide A, B;         // A is the one who opened the battle
        public bool Finished => A.Done && B != null && B.Done;

        public PkSide SideOf(string arkId) => A.ArkId == arkId ? A : B?.ArkId == arkId ? B : null;
        public PkSide Other(PkSide s) => s == A ? B : A;
    }

    internal static class PkBattle
    {
        public const int Spins = 20;
        public const int Seconds = 180;
        public const int HouseAfter = 10;       // seconds a battle waits for a second player before the house plays
        public const int Countdown = 3;

        public static readonly PkRoom[] Rooms =
        {
            new PkRoom { Id = "room_1", Name = "Bronze", Ticket = 1, LineBet = 100, Prizes = new double[] { 50000, 100000, 200000 } },
            new PkRoom { Id = "room_2", Name = "Silver", Ticket = 3, LineBet = 1000, Prizes = new double[] { 300000, 600000, 1200000 } },
        };

        public static PkBattleState Find(World w, string id) => id != null && w.PkBattles.TryGetValue(id, out var b) ? b : null;

        static PkSide Side(Ctx c, out PkBattleState battle)
        {
            battle = Find(c.W, c.D.Str("pk_battle_id"));
            return battle?.SideOf(c.P.ArkId);
        }

        /// <summary>The title a room's round is played on.</summary>
        public static int GameFor(PkRoom room, int round)
        {
            var ids = Slots.SlotCatalog.DataSets.Keys.OrderBy(x => x).ToArray();
            return ids.Length == 0 ? 1 : ids[(Array.IndexOf(Rooms, room) * 3 + round) % ids.Length];
        }

        /// <summary>Joins a waiting battle of the same room and round, or opens one.</summary>
        public static PkBattleState Join(World w, Player p, PkRoom room, int round)
        {
            long now = World.NowSec;
            Refresh(w, now);
            var open = w.PkBattles.Values.FirstOrDefault(b => b.Room == room && b.Round == round && b.B == null && b.A.ArkId != p.ArkId);
            var side = new PkSide { ArkId = p.ArkId, Nickname = p.Nickname, SpinsLeft = Spins };
            if (open != null)
            {
                open.B = side;
                open.BeginAt = now + Countdown;
                open.A.EndsAt = side.EndsAt = open.BeginAt + Seconds;
                return open;
            }
            var battle = new PkBattleState
            {
                Id = "PK" + w.Serial(),
                Room = room,
                Round = round,
                GameId = GameFor(room, round),
                CreatedAt = now,
                BeginAt = long.MaxValue,
                A = side,
            };
            w.PkBattles[battle.Id] = battle;
            return battle;
        }

        /// <summary>
        /// Time moves battles on: one left alone gets the house player, who plays the same title at
        /// the same bet for the same number of spins; sides whose time is up are done.
        /// </summary>
        public static void Refresh(World w, long now)
        {
            foreach (var b in w.PkBattles.Values)
            {
                if (b.B == null && now - b.CreatedAt >= HouseAfter)
                {
                    b.B = new PkSide { ArkId = null, Nickname = "House", SpinsLeft = 0, Done = true, Score = HouseScore(w, b) };
                    b.BeginAt = now + Countdown;
                    b.A.EndsAt = b.BeginAt + Seconds;
                }
                foreach (var s in new[] { b.A, b.B })
                    if (s != null && !s.Done && b.BeginAt != long.MaxValue && (now >= s.EndsAt || s.SpinsLeft <= 0)) s.Done = true;
            }
        }

        static double HouseScore(World w, PkBattleState b)
        {
            var set = Slots.SlotCatalog.Get(b.GameId);
            if (set == null) return 0;
            double total = 0;
            for (int i = 0; i < Spins; i++)
                total += Slots.SpinEngine.Evaluate(set, Slots.SpinEngine.Draw(set, w.Rng), set.LinesMax, b.Room.LineBet).Win;
            return total;
        }

        // ---------------------------------------------------------------- spins inside a battle

        public static double? LineBet(Ctx c)
        {
            var side = Side(c, out var battle);
            return side == null ? null : battle.Room.LineBet;
        }

        public static bool Charge(Ctx c, double bet)
        {
            var side = Side(c, out var battle);
            Refresh(c.W, World.NowSec);
            if (side == null || side.Done || World.NowSec < battle.BeginAt || side.SpinsLeft <= 0) return false;
            side.SpinsLeft--;
            return true;
        }

        public static void Credit(Ctx c, double win, double bet)
        {
            var side = Side(c, out _);
            if (side == null) return;
            side.Score += win;
            if (side.SpinsLeft <= 0) side.Done = true;
        }

        public static JsonObject Data(Ctx c)
        {
            var side = Side(c, out var battle);
            if (side == null) return new JsonObject { ["status"] = 1 };
            long now = World.NowSec;
            return new JsonObject
            {
                ["pk_battle_id"] = battle.Id,
                ["pk_battle_line_bet_value"] = battle.Room.LineBet,
                ["pk_battle_begin_left_time"] = battle.BeginAt == long.MaxValue ? Countdown + HouseAfter : Math.Max(0, battle.BeginAt - now),
                ["pk_player_score"] = side.Score,
                ["pk_player_left_spin"] = side.SpinsLeft,
                ["pk_player_left_time"] = battle.BeginAt == long.MaxValue ? Seconds : Math.Max(0, Math.Min(Seconds, side.EndsAt - now)),
                ["round_no"] = battle.Round,
            };
        }

        /// <summary>The player's result: 1 win, 0 lose, 2 tie, 99 while the other side still plays.</summary>
        public static int Result(PkBattleState b, PkSide me)
        {
            var other = b.Other(me);
            if (other == null || !other.Done || !me.Done) return 99;
            return me.Score > other.Score ? 1 : me.Score < other.Score ? 0 : 2;
        }
    }
}
