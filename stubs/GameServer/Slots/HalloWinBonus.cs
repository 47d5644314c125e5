// Stand-in for the game's servers: the G25 Halloween bonus (HalloWin_BG_BonusGameCore): a door, then fifteen pumpkins.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// G25 (HalloWin_BG_BonusGameCore): the door picked (bonus_id 5, key 0 the door) gives its character's lives (the
    /// three doors hold 2, 3 and 4), answered with bonus_id 5 {0 the lives, 1 every door's lives, 2 the score ladder}.
    /// Then fifteen pumpkins: five frogs (-1, a life each), nine pumpkins (1, a step up the ladder) and the gold one (its
    /// points). A pick (bonus_id 1, key 0 the pumpkin) is answered with bonus_id 2 {0 lives left, 1 its point, 2 the
    /// steps}; the last life or the last prize with the result, bonus_id 4 {0 lives left, 1 every pumpkin, 2 the total:
    /// the ladder at the steps climbed plus the gold, 3 the per-line bet}.
    /// </summary>
    internal sealed class HalloWinBonus : BonusGame
    {
        const int Door = 5, Pumpkin = 2, Gold = 10000;
        static readonly int[] Ladder = { 40, 80, 120, 200, 280, 400, 600, 1000, 2000, 4000, 10000 };

        int[] _doors;
        int _allLives = -1;
        int _steps;
        int _gold;

        protected override void Init(int bonusSymbols)
        {
            _doors = new[] { 2, 3, 4 }.OrderBy(_ => Rng.Next()).ToArray();
            Prizes = Enumerable.Repeat(-1, 5).Concat(Enumerable.Repeat(1, 9)).Append(Gold).OrderBy(_ => Rng.Next()).ToArray();
            Opened = new bool[Prizes.Length];
            Lives = 0;
        }

        public override JsonArray RecoveryMap() => new JsonArray
        {
            Js.Kv(0, TInt, _allLives),
            Js.Kv(1, TInt, Lives),
            Js.Kv(2, TInts, OpenedPrizes()),
            Js.Kv(3, TInt, _steps),
            Js.Kv(4, TInts, Js.Ints(Ladder)),
        };

        public override int Step(int bonusId, JsonArray picks, out JsonArray map)
        {
            int index = Value(picks, 0);
            if (bonusId == Door && Lives == 0 && index >= 0 && index < _doors.Length)
            {
                Lives = _allLives = _doors[index];
                map = new JsonArray { Js.Kv(0, TInt, Lives), Js.Kv(1, TInts, Js.Ints(_doors)), Js.Kv(2, TInts, Js.Ints(Ladder)) };
                return Door;
            }
            if (Done || Lives == 0 || index < 0 || index >= Prizes.Length || Opened[index])
            {
                map = RecoveryMap();
                return Recovery;
            }
            Opened[index] = true;
            int point = Prizes[index];
            if (point < 0) Lives--;
            else if (point == 1) _steps++;
            else _gold += point;
            if (Lives > 0 && Prizes.Where((p, i) => p > 0 && !Opened[i]).Any())
            {
                map = new JsonArray { Js.Kv(0, TInt, Lives), Js.Kv(1, TInt, point), Js.Kv(2, TInt, _steps) };
                return Pumpkin;
            }
            Done = true;
            int total = Ladder[_steps] + _gold;
            Win = total * BetPerLine;
            map = new JsonArray { Js.Kv(0, TInt, Lives), Js.Kv(1, TInts, Js.Ints(Prizes)), Js.Kv(2, TInt, total), Js.Kv(3, TFloat, BetPerLine) };
            return Result;
        }
    }
}
