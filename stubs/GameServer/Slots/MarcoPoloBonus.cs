// Stand-in for the game's servers: the G05 happy-hours and G11 Marco Polo bonus (MarcoPolo_GameCore, HaGameCore).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// G05 and G11 (MarcoPolo_GameCore): one pick a stage. Stage 0 picks the actor (five, numbered); stages 1 to 3 hold
    /// five per-line multiples, the last two with a game over (-1) among them; stage 4 picks the multiplier (1 to 3) of
    /// the sum. A pick (bonus_id 1, key 0 the item) is answered with the stage's layout (bonus_id 2, key 0); the game
    /// over or the multiplier with the result (bonus_id 4: key 0 the total, 1 the layout, 2 the per-line bet).
    /// </summary>
    internal sealed class MarcoPoloBonus : BonusGame
    {
        const int Layout = 2, LastStage = 4;
        static readonly int[][] Stages =
        {
            new[] { 1, 2, 3, 4, 5 },
            new[] { 5, 10, 15, 20, 25 },
            new[] { 10, 20, 30, 40, -1 },
            new[] { 15, 30, 45, 60, -1 },
            new[] { 1, 2, 3 },
        };

        int _stage;
        int _points;
        int[] _layout;

        protected override void Init(int bonusSymbols) => Deal();

        void Deal() => _layout = Stages[_stage].OrderBy(_ => Rng.Next()).ToArray();

        public override JsonArray RecoveryMap() => new JsonArray
        {
            Js.Kv(0, TInt, _points),
            Js.Kv(1, TInt, 1),
            Js.Kv(2, TInt, _stage + 1),
            Js.Kv(3, TInts, Js.Ints(new int[_layout.Length])),
            Js.Kv(4, TInt, -1),
        };

        public override int Step(int bonusId, JsonArray picks, out JsonArray map)
        {
            int index = Value(picks, 0);
            if (Done || index < 0 || index >= _layout.Length)
            {
                map = RecoveryMap();
                return Recovery;
            }
            int[] layout = _layout;
            int value = layout[index];
            if (value == -1 || _stage == LastStage)
            {
                Done = true;
                int total = value == -1 ? _points : _points * value;
                Win = total * BetPerLine;
                map = new JsonArray { Js.Kv(0, TInt, total), Js.Kv(1, TInts, Js.Ints(layout)), Js.Kv(2, TFloat, BetPerLine) };
                return Result;
            }
            if (_stage > 0) _points += value;
            _stage++;
            Deal();
            map = new JsonArray { Js.Kv(0, TInts, Js.Ints(layout)) };
            return Layout;
        }
    }
}
