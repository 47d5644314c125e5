// Stand-in for the game's servers: PK battles: a battle credit and score per player and battle, spent and won by spins in a title.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Commands;

namespace GameServer.Tournament
{
    internal sealed class PkState
    {
        public string BattleId;
        public int GameId;
        public double Credit;
        public double Score;
        public int Spins;
        public int SpinLimit = 30;
        public long EndsAt;
    }

    internal static class PkBattle
    {
        public static PkState Current(Ctx c) => c.P.Pk != null && c.P.Pk.BattleId == c.D.Str("pk_battle_id") ? c.P.Pk : null;

        public static void Bind(Ctx c, Slots.SlotSession s)
        {
            var pk = Current(c);
            if (pk != null) pk.GameId = s.GameId;
        }

        public static bool Charge(Ctx c, double bet)
        {
            var pk = Current(c);
            if (pk == null || pk.Credit < bet || pk.Spins >= pk.SpinLimit) return false;
            pk.Credit -= bet;
            pk.Spins++;
            return true;
        }

        public static void Credit(Ctx c, double win, double bet)
        {
            var pk = Current(c);
            if (pk == null) return;
            pk.Credit += win;
            pk.Score += win;
        }

        public static JsonObject Data(Ctx c)
        {
            var pk = Current(c);
            if (pk == null) return new JsonObject { ["status"] = 1 };
            return new JsonObject
            {
                ["battle_id"] = pk.BattleId,
                ["score"] = pk.Score,
                ["credit"] = pk.Credit,
                ["spin_times"] = pk.Spins,
                ["spin_limit"] = pk.SpinLimit,
                ["time_left"] = Math.Max(0, pk.EndsAt - World.NowSec),
                ["status"] = 0,
            };
        }
    }

    internal sealed class TourState
    {
        public string TourId;
        public int GameId;
        public double Credit;
        public double Score;
        public int Spins;
        public bool GaveUp;
    }
}
