// Stand-in for the game's servers: the G02 ocean bonus (OceanMain): four stages of seven treasures, one pick each.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// G02 (OceanMain, TreasureBox): four stages of seven treasures, one pick a stage (the scene's one life). A stage's
    /// treasures hold per-line multiples, the shark (-1) that ends the game and the fish (-2) that pays every multiple on
    /// the board; the layout is one of three tables, shuffled each stage. The pick (bonus_id 1, key 0 the treasure) is
    /// answered with the stage's layout (bonus_id 2, key 0); after the fourth stage or the shark, with the result
    /// (bonus_id 4: key 0 the total multiple, 1 the layout, 2 the per-line bet). A total of 0 pays five (Comment.ComfortBet).
    /// </summary>
    internal sealed class OceanBonus : BonusGame
    {
        const int Boxes = 7, Stages = 4, Comfort = 5;
        const int Layout = 2;
        static readonly int[,,] Tables =
        {
            { { 5, 10, 15, 20, -1, 30, -2 }, { -1, 15, 15, 20, 25, 35, -2 }, { -1, -1, 20, 30, 40, 50, -2 }, { -1, -1, -1, -1, -1, 100, 200 } },
            { { 5, 10, 15, 20, -1, 30, -2 }, { -1, -1, 15, 20, 25, 40, -2 }, { -1, -1, -1, 40, 50, 80, -2 }, { -1, -1, -1, -1, 100, 150, 250 } },
            { { 5, 10, 15, 20, -1, 30, -2 }, { -1, -1, -1, 30, 30, 60, -2 }, { -1, -1, -1, -1, 80, 80, -2 }, { -1, -1, -1, -1, -1, 150, 450 } },
        };

        int _table;
        int _stage;
        int _points;
        int[] _layout;

        protected override void Init(int bonusSymbols)
        {
            _table = Rng.Next(3);
            Deal();
        }

        void Deal()
        {
            _layout = Enumerable.Range(0, Boxes).Select(i => Tables[_table, _stage, i]).OrderBy(_ => Rng.Next()).ToArray();
        }

        public override JsonArray RecoveryMap() => new JsonArray
        {
            Js.Kv(0, TInt, _points),
            Js.Kv(1, TInt, 1),
            Js.Kv(2, TInt, _stage + 1),
            Js.Kv(3, TInts, Js.Ints(new int[Boxes])),
        };

        public override int Step(int bonusId, JsonArray picks, out JsonArray map)
        {
            int index = Value(picks, 0);
            if (Done || index < 0 || index >= Boxes)
            {
                map = RecoveryMap();
                return Recovery;
            }
            int[] layout = _layout;
            int value = layout[index];
            if (value == -2) _points += layout.Where(v => v > 0).Sum();
            else if (value > 0) _points += value;
            _stage++;
            if (value == -1 || _stage >= Stages)
            {
                Done = true;
                Win = (_points > 0 ? _points : Comfort) * BetPerLine;
                map = new JsonArray { Js.Kv(0, TInt, _points), Js.Kv(1, TInts, Js.Ints(layout)), Js.Kv(2, TFloat, BetPerLine) };
                return Result;
            }
            Deal();
            map = new JsonArray { Js.Kv(0, TInts, Js.Ints(layout)) };
            return Layout;
        }
    }
}
