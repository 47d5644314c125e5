// Stand-in for the game's servers: the G06 monster-family bonus (MoGameCore): the wheel, then the pick of three.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// G06 (MoGameCore, MoItemSet): spins of a twelve-slot wheel, each spin on the next row of the wheel's table
    /// (MoItemSet.GenerateScore: a slot n &gt; 0 pays n × 5, -1 ends the game, -2 goes on to the second stage; after the
    /// sixth row the first comes back); then one pick of three (1, 2, 3) that multiplies the sum. A spin (bonus_id 1)
    /// is answered with the slot's score (bonus_id 1, key 0); the end with the result (bonus_id 4: key 0 the total,
    /// 1 the wheel's score or the three picks, 2 the per-line bet).
    /// </summary>
    internal sealed class MonsterBonus : BonusGame
    {
        static readonly int[,] Wheel =
        {
            { 1, 2, 1, 3, 1, 3, 1, 4, 1, 2, 3, 2 },
            { -1, 1, 3, 1, 2, 2, 1, 2, 4, 2, 3, 2 },
            { -1, 1, 1, 3, 3, 2, -1, 5, 1, 1, 4, 2 },
            { -1, 3, -2, -1, 3, 4, -1, 5, -1, 3, -2, 4 },
            { -2, -1, -2, 5, -1, 6, -2, -2, 5, -1, -1, 6 },
            { -2, -1, -2, -2, -1, -1, -2, -1, -2, -1, -2, -1 },
        };

        int _spins;
        int _stage;
        int _points;

        public override JsonArray RecoveryMap() => new JsonArray
        {
            Js.Kv(0, TInt, _points),
            Js.Kv(1, TInt, 1),
            Js.Kv(2, TInt, _stage + 1),
            Js.Kv(3, TInts, Js.Ints(new int[7])),
            Js.Kv(4, TInt, _spins % Wheel.GetLength(0) + 1),
        };

        public override int Step(int bonusId, JsonArray picks, out JsonArray map)
        {
            int index = Value(picks, 0);
            if (Done || index < 0)
            {
                map = RecoveryMap();
                return Recovery;
            }
            if (_stage == 0)
            {
                int n = Wheel[_spins++ % Wheel.GetLength(0), Rng.Next(Wheel.GetLength(1))];
                int score = n > 0 ? n * 5 : n;
                if (score == -1) return End(_points, new[] { score }, out map);
                if (score > 0) _points += score;
                else _stage = 1;
                map = new JsonArray { Js.Kv(0, TInt, score) };
                return OpenOne;
            }
            int[] three = new[] { 1, 2, 3 }.OrderBy(_ => Rng.Next()).ToArray();
            return End(_points * three[index % 3], three, out map);
        }

        int End(int total, int[] shown, out JsonArray map)
        {
            Done = true;
            Win = total * BetPerLine;
            map = new JsonArray { Js.Kv(0, TInt, total), Js.Kv(1, TInts, Js.Ints(shown)), Js.Kv(2, TFloat, BetPerLine) };
            return Result;
        }
    }
}
