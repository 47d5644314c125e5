// Stand-in for the game's servers: the pick bonus games with a protocol of their own: G01's cloth panels, G03's
// covered dishes and G21's chests (TitleBonus).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// G01 (Main): ten panels, three of them ghosts; each press shows one panel's points (1: key 0), a ghost costs one
    /// of three lives. The round ends when the lives or the points are gone (4: 0 total, 1 every panel, 2 per-line bet).
    /// </summary>
    internal sealed class ClothBonus : TitleBonus
    {
        int[] _panels;
        bool[] _open;
        int _lives = 3;

        protected override void Init(int bonusSymbols)
        {
            _panels = Shuffle(new[] { 5, 10, 15, 15, 30, 45, 75, -1, -1, -1 });
            _open = new bool[_panels.Length];
        }

        protected override int Answer(int index, JsonArray map)
        {
            if (index < 0 || index >= _panels.Length || _open[index]) return 0;
            _open[index] = true;
            if (_panels[index] > 0) Points += _panels[index]; else _lives--;
            if (_lives > 0 && _panels.Where((p, i) => !_open[i]).Any(p => p > 0))
            {
                Int(map, 0, _panels[index]);
                return OpenOne;
            }
            return Finish(map, _panels);
        }
    }

    /// <summary>
    /// G03 (FoodMain): five stages of five covers; each pick lays out the stage (2: key 0, -1 a bug) and climbs; a bug
    /// or the last stage ends the round (4: 0 total, 1 the stage, 2 per-line bet).
    /// </summary>
    internal sealed class DishBonus : TitleBonus
    {
        static readonly int[][] Stages =
        {
            new[] { 5, 5, 10, 15, -1 },
            new[] { 15, 20, 25, 35, -1 },
            new[] { 30, 40, 50, -1, -1 },
            new[] { 100, 150, -1, -1, -1 },
            new[] { 200, 300, -1, -1, -1 },
        };
        int _stage;

        protected override int Answer(int index, JsonArray map)
        {
            if (index < 0 || index >= 5) return 0;
            int[] dishes = Shuffle((int[])Stages[_stage].Clone());
            if (dishes[index] > 0) Points += dishes[index];
            if (dishes[index] > 0 && ++_stage < Stages.Length)
            {
                Ints(map, 0, dishes);
                return OpenAll;
            }
            return Finish(map, dishes);
        }
    }

    /// <summary>
    /// G21 (AladdinBonusCore): five chests, one of them "take all"; three picks, each showing its chest (1: 0 kind,
    /// 1 score). Take-all wins every unopened chest's score and ends the round, as does the last pick (4: 0 total,
    /// 1 every chest's kind, 2 the pick order, -1 unpicked, 3 every chest's score, 4 per-line bet).
    /// </summary>
    internal sealed class ChestBonus : TitleBonus
    {
        const int Score = 1, TakeAll = 3;
        int[] _kinds;
        int[] _scores;
        int[] _order = { -1, -1, -1, -1, -1 };
        int _picks;

        protected override void Init(int bonusSymbols)
        {
            _kinds = Shuffle(new[] { TakeAll, Score, Score, Score, Score });
            _scores = _kinds.Select(k => k == Score ? 10 * (1 + Rng.Next(10)) : 0).ToArray();
        }

        protected override int Answer(int index, JsonArray map)
        {
            if (index < 0 || index >= _kinds.Length || _order[index] >= 0) return 0;
            _order[index] = _picks++;
            if (_kinds[index] == TakeAll)
                _scores[index] = _scores.Where((s, i) => _order[i] < 0).Sum();
            Points += _scores[index];
            if (_kinds[index] != TakeAll && _picks < 3)
            {
                Int(map, 0, _kinds[index]);
                Int(map, 1, _scores[index]);
                return OpenOne;
            }
            Int(map, 0, Total());
            Ints(map, 1, _kinds);
            Ints(map, 2, _order);
            Ints(map, 3, _scores);
            Float(map, 4, BetPerLine);
            return Finish();
        }
    }
}
