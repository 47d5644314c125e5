// Stand-in for the game's servers: the round-by-round bonus games with a protocol of their own: G16's baseball, G18's
// heroines' fight, G19's candy shop and G37's zombie wheel (TitleBonus).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// G16 (BaseballBonusGame): three lives (outs). Each round the batter hits to one of five directions; the round's
    /// table gives each direction's result (Baseball_BG_ResultType: 0 ground ball, 1 home run, 2 fly out, 3 line out)
    /// and score. Answers 2 (0 the table: five results then five scores, 1 the lives left); the third out 4 (0 total,
    /// 1 the table, 2 per-line bet).
    /// </summary>
    internal sealed class BaseballBonus : TitleBonus
    {
        const int FlyOut = 2, LineOut = 3;
        int _lives = 3;

        protected override int Answer(int index, JsonArray map)
        {
            if (index < 0 || index >= 5) return 0;
            int[] order = Shuffle(Enumerable.Range(0, 5).ToArray());
            int[] results = { LineOut, 0, 0, 1, FlyOut };
            int[] scores = { 0, 50, 20, 100, 0 };
            int[] table = order.Select(i => results[i]).Concat(order.Select(i => scores[i])).ToArray();
            Points += table[index + 5];
            if (table[index] == FlyOut || table[index] == LineOut) _lives--;
            if (_lives > 0)
            {
                Ints(map, 0, table);
                Int(map, 1, _lives);
                return OpenAll;
            }
            return Finish(map, table);
        }
    }

    /// <summary>
    /// G18 (Heroines_BG_GameManager): the player picks one of four heroines (5: 0 rounds left, 1 the heroine), then for
    /// five rounds one of four attack buttons, each hiding a kind (0 big, 1-3 normal) and a score; the heroine gets the
    /// button picked, each other heroine the button of her own place. Answers 2 (0 rounds left, 1 heroine, 2 the buttons'
    /// kinds then scores, 3 the heroines' kinds then scores, 4 the heroines' totals, 5 round and rounds); the last round
    /// 4 (as 2, then 5 the heroine's total, 6 her rank's multiplier, 3 for the first, 2 the second, 7 per-line bet,
    /// 8 round and rounds). The win is total times multiplier times the bet.
    /// </summary>
    internal sealed class HeroinesBonus : TitleBonus
    {
        const int Rounds = 5;
        int _player = -1;
        int _round;
        readonly int[] _totals = new int[4];

        protected override int Answer(int index, JsonArray map)
        {
            if (index < 0 || index >= 4) return 0;
            if (_player < 0)
            {
                _player = index;
                Int(map, 0, Rounds);
                Int(map, 1, _player);
                return 5;
            }
            _round++;
            int[] order = Shuffle(Enumerable.Range(0, 4).ToArray());
            int[] kinds = { 1, 2, 3, 0 };
            int[] scores = { 200, 400, 600, 1000 };
            int[] buttons = order.Select(i => kinds[i]).Concat(order.Select(i => scores[i])).ToArray();
            int[] heroines = (int[])buttons.Clone();
            heroines[_player] = buttons[index];
            heroines[_player + 4] = buttons[index + 4];
            for (int i = 0; i < 4; i++) _totals[i] += heroines[i + 4];
            bool last = _round == Rounds;
            Int(map, 0, Rounds - _round);
            Int(map, 1, _player);
            Ints(map, 2, buttons);
            Ints(map, 3, heroines);
            Ints(map, 4, _totals);
            if (!last)
            {
                Ints(map, 5, new[] { _round, Rounds });
                return OpenAll;
            }
            // her rank: the heroines with more, ties counted in her favour
            int rank = _totals.Count(t => t > _totals[_player]);
            int times = rank == 0 ? 3 : rank == 1 ? 2 : 1;
            Int(map, 5, _totals[_player]);
            Int(map, 6, times);
            Float(map, 7, BetPerLine);
            Ints(map, 8, new[] { _round, Rounds });
            Points = _totals[_player] * times;
            return Finish();
        }
    }

    /// <summary>
    /// G19 (CandyShopGameMain, MessageDefine): seven jars of 4 to 12 candies; the jar picked gives the candies to catch
    /// (5: 0 its candies, 1 every jar's, 2 the candies' scores); each candy caught is told (its index): the host
    /// acknowledges (2) until the last, which ends the round (4: 0 total, 2 per-line bet).
    /// </summary>
    internal sealed class CandyBonus : TitleBonus
    {
        const int EnableGamePlay = 2, ReplayCreateSkill = 5;
        static readonly int[] CandyScores = { 50, 100, 200, 300, 70, 80, 150, 200, 300, 20, 130, 80 };
        int[] _scores;

        protected override int Answer(int index, JsonArray map)
        {
            if (_scores == null)
            {
                if (index < 0 || index >= 7) return 0;
                int[] jars = Shuffle(new[] { 4, 5, 6, 7, 8, 10, 12 });
                _scores = CandyScores.Take(jars[index]).ToArray();
                Int(map, 0, jars[index]);
                Ints(map, 1, jars);
                Ints(map, 2, _scores);
                return ReplayCreateSkill;
            }
            if (index < 0 || index >= _scores.Length) return 0;
            if (index < _scores.Length - 1) return EnableGamePlay;
            Points = _scores.Sum();
            Int(map, 0, Total());
            Float(map, 2, BetPerLine);
            return Finish();
        }
    }

    /// <summary>
    /// G37 (ZombieNewYearBgManager): a wheel of nine slots, two of them zombies (0); the ladder of free spins climbs one
    /// rung a win. The client asks for the wheel (-1: 5, 0 wheel, 1 ladder, 2 slot, 3 rung, 4 total) and spins (1): a
    /// win turns its slot to a zombie (2, as 5 with the slot drawn); a zombie, or a wheel of zombies only, ends the round
    /// (4: 0 wheel, 1 ladder, 2 slot, 3 rung, 4 per-line bet, 5 the rung's free spins, 6 total times the multiplier,
    /// 7 the multiplier, 2 when the wheel was cleared). The free spins are the main game's.
    /// </summary>
    internal sealed class ZombieBonus : TitleBonus
    {
        const int NextId = 2, InitId = 5;
        static readonly int[] Ladder = { 18, 28, 38, 48, 58, 68, 78, 88 };
        int[] _wheel;
        int _slot, _rung;

        protected override void Init(int bonusSymbols)
        {
            _wheel = Shuffle(new[] { 200, 100, 300, 0, 100, 300, 0, 100, 500 });
        }

        protected override int Answer(int index, JsonArray map)
        {
            int id = InitId;
            if (index == 1)
            {
                _slot = Rng.Next(_wheel.Length);
                int prize = _wheel[_slot];
                if (prize > 0)
                {
                    Points += prize;
                    _wheel[_slot] = 0;
                    _rung++;
                }
                id = prize > 0 && _wheel.Any(v => v > 0) ? NextId : Result;
            }
            else if (index != -1) return 0;
            Floats(map, 0, _wheel.Select(v => (double)v).ToArray());
            Ints(map, 1, Ladder);
            Int(map, 2, _slot);
            Int(map, 3, _rung);
            if (id != Result)
            {
                Float(map, 4, Points);
                return id;
            }
            int times = _wheel.Any(v => v > 0) ? 1 : 2;
            Float(map, 4, BetPerLine);
            FreeSpins = Ladder[_rung];
            Int(map, 5, FreeSpins);
            Float(map, 6, Points * times);
            Int(map, 7, times);
            Points *= times;
            return Finish();
        }
    }
}
