// Stand-in for the game's servers: the G30 three-pigs bonus (ThreePigsBgMainControl): the wolf blows at three houses.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// G30 (ThreePigsBgMainControl): three houses (straw and wood of eleven pieces, brick of nine); in each, five pieces
    /// can be picked (the clickable list, piece numbers from 0), behind them a wolf's failure (-1, the game ends), three
    /// values and the stage clear (1). The opening request (bonus_id 1, key 0 = -1) is answered with bonus_id 5 {5 stage,
    /// 9 the clickable list}; a pick (key 0 its place in the list) with the level, bonus_id 2 {0 kind, 1 value, 2 the
    /// picked places (1) and the others (-1), 3 values and 4 kinds by place, 5 stage, 7 total, 9 the next house's list};
    /// the failure or the third house cleared with the result, bonus_id 4, the same and 8 the per-line bet.
    /// </summary>
    internal sealed class ThreePigsBonus : BonusGame
    {
        const int Opening = 5, Level = 2, Places = 5;
        static readonly int[] Pieces = { 11, 11, 9 };

        int _stage = 1;
        int _total;
        int[] _list, _kinds, _values;

        protected override void Init(int bonusSymbols) => _list = Deal();

        int[] Deal()
        {
            int[] list = Enumerable.Range(0, Pieces[_stage - 1]).OrderBy(_ => Rng.Next()).Take(Places).OrderBy(i => i).ToArray();
            _kinds = new[] { -1, 0, 0, 0, 1 }.OrderBy(_ => Rng.Next()).ToArray();
            _values = _kinds.Select(k => k < 0 ? 0 : 50 * (1 + Rng.Next(8)) * _stage).ToArray();
            Opened = new bool[Places];
            return list;
        }

        JsonArray Map(int place) => new JsonArray
        {
            Js.Kv(0, TInt, place >= 0 ? _kinds[place] : 0),
            Js.Kv(1, TInt, place >= 0 ? _values[place] : 0),
            Js.Kv(2, TInts, Js.Ints(Opened.Select(o => o ? 1 : -1))),
            Js.Kv(3, TInts, Js.Ints(_values)),
            Js.Kv(4, TInts, Js.Ints(_kinds)),
            Js.Kv(5, TInt, _stage),
            Js.Kv(7, TInt, _total),
            Js.Kv(9, TInts, Js.Ints(_list)),
        };

        public override JsonArray RecoveryMap() => Map(-1);

        public override int Step(int bonusId, JsonArray picks, out JsonArray map)
        {
            int place = Value(picks, 0, -2);
            if (place == -1 && !Done)
            {
                map = new JsonArray { Js.Kv(5, TInt, _stage), Js.Kv(9, TInts, Js.Ints(_list)) };
                return Opening;
            }
            if (Done || place < 0 || place >= Places || Opened[place])
            {
                map = RecoveryMap();
                return Recovery;
            }
            Opened[place] = true;
            int kind = _kinds[place];
            if (kind >= 0) _total += _values[place];
            if (kind == -1 || (kind == 1 && _stage == Pieces.Length))
            {
                map = Map(place);
                map.Add(Js.Kv(8, TFloat, BetPerLine));
                Done = true;
                Win = _total * BetPerLine;
                return Result;
            }
            map = Map(place);
            if (kind == 1)
            {
                // the next house is dealt now: the reply carries its list in key 9
                _stage++;
                _list = Deal();
                map[map.Count - 1] = Js.Kv(9, TInts, Js.Ints(_list));
            }
            return Level;
        }
    }
}
