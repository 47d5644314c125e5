// Stand-in for the game's servers: the G27 gladiator bonus (GladiatorBgMainControl): three stages of twelve picks.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// G27 (GladiatorBgMainControl): three stages of twelve weapons, each a kind (-1 the beast wins and the game ends,
    /// 0 a win and another pick, 1 a win and the next stage; two, eight and two of them) and a value (100 to 1200). A
    /// pick (bonus_id 1, key 0 the weapon) is answered with the level (bonus_id 2): {0 kind, 1 value, 2 every weapon's
    /// state (1 opened, -1 not), 3 values, 4 kinds, 5 stage, 6 the pick, 7 total}; the beast's win or the third stage
    /// cleared with the result (bonus_id 4), the same keys and 8 the per-line bet. The winning picks' values add up.
    /// </summary>
    internal sealed class GladiatorBonus : BonusGame
    {
        const int Level = 2, Stages = 3, Weapons = 12;

        int _stage = 1;
        int _round;
        int _total;
        int[] _kinds, _values;

        protected override void Init(int bonusSymbols) => Deal();

        void Deal()
        {
            var order = Enumerable.Range(0, Weapons).OrderBy(_ => Rng.Next()).ToArray();
            _kinds = order.Select(i => i < 2 ? -1 : i < 10 ? 0 : 1).ToArray();
            _values = Enumerable.Range(1, Weapons).Select(v => v * 100).OrderBy(_ => Rng.Next()).ToArray();
            Opened = new bool[Weapons];
            _round = 0;
        }

        JsonArray Map(int index) => new JsonArray
        {
            Js.Kv(0, TInt, index >= 0 ? _kinds[index] : 0),
            Js.Kv(1, TInt, index >= 0 ? _values[index] : 0),
            Js.Kv(2, TInts, Js.Ints(Opened.Select(o => o ? 1 : -1))),
            Js.Kv(3, TInts, Js.Ints(_values)),
            Js.Kv(4, TInts, Js.Ints(_kinds)),
            Js.Kv(5, TInt, _stage),
            Js.Kv(6, TInt, index),
            Js.Kv(7, TInt, _total),
        };

        public override JsonArray RecoveryMap()
        {
            var map = Map(-1);
            map.Add(Js.Kv(9, TInt, _round));
            return map;
        }

        public override int Step(int bonusId, JsonArray picks, out JsonArray map)
        {
            int index = Value(picks, 0);
            if (Done || index < 0 || index >= Weapons || Opened[index])
            {
                map = RecoveryMap();
                return Recovery;
            }
            Opened[index] = true;
            _round++;
            int kind = _kinds[index];
            if (kind >= 0) _total += _values[index];
            map = Map(index);
            if (kind == -1 || (kind == 1 && _stage == Stages))
            {
                Done = true;
                Win = _total * BetPerLine;
                map.Add(Js.Kv(8, TFloat, BetPerLine));
                return Result;
            }
            if (kind == 1)
            {
                _stage++;
                Deal();
            }
            return Level;
        }
    }
}
