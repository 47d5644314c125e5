// Stand-in for the game's servers: the base of the bonus games whose cores read a protocol of their own (G01, G03, G09,
// G13, G15, G16, G18, G19, G21, G37; BonusGame.Create makes them): each answers the client's step (the index at
// bonus_map key 0) from the round's state.
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    internal abstract class TitleBonus : BonusGame
    {
        /// <summary>The win so far, in per-line bets (as the cores count it; their result page multiplies it by the bet).</summary>
        protected int Points;

        /// <summary>Answers the client's step (the index at key 0) into the map; returns the answer's protocol id (0: refused).</summary>
        protected abstract int Answer(int index, JsonArray map);

        public override int Step(int bonusId, JsonArray picks, out JsonArray map)
        {
            map = new JsonArray();
            return Done ? 0 : Answer(Value(picks, 0), map);
        }

        /// <summary>These cores are handed no state when the bonus is entered.</summary>
        public override JsonArray RecoveryMap() => new JsonArray();

        /// <summary>
        /// The total the result gives: the points, or for a round that won none the five a result page (Comment) pays
        /// then (its ComfortBet).
        /// </summary>
        protected int Total()
        {
            if (Points == 0) Points = 5;
            return Points;
        }

        /// <summary>Ends the round: the win is the points times the per-line bet.</summary>
        protected int Finish()
        {
            Done = true;
            Win = Points * BetPerLine;
            return Result;
        }

        /// <summary>Ends the round with the result the cores read (P31NetBonus.RecResultID): 0 the total, 1 the values shown, 2 the per-line bet.</summary>
        protected int Finish(JsonArray map, int[] values)
        {
            Int(map, 0, Total());
            Ints(map, 1, values);
            Float(map, 2, BetPerLine);
            return Finish();
        }

        protected int[] Shuffle(int[] a)
        {
            for (int i = a.Length - 1; i > 0; i--)
            {
                int j = Rng.Next(i + 1);
                (a[i], a[j]) = (a[j], a[i]);
            }
            return a;
        }

        protected static void Int(JsonArray map, int key, int v) => map.Add(Js.Kv(key, TInt, v));
        protected static void Float(JsonArray map, int key, double v) => map.Add(Js.Kv(key, TFloat, v));
        protected static void Ints(JsonArray map, int key, int[] v) => map.Add(Js.Kv(key, TInts, Js.Ints(v)));
        protected static void Floats(JsonArray map, int key, double[] v) => map.Add(Js.Kv(key, TFloats, Js.Doubles(v)));
    }
}
