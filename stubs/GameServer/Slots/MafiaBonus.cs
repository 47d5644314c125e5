// Stand-in for the game's servers: the G04 animal-mafia bonus (BankMain): fifteen banks, three lives.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// G04 (BankMain, P31NetBonus): fifteen banks, ten of per-line multiples and five ghosts (-1) that each cost one of
    /// the three lives. A pick (bonus_id 1, key 0 the bank) is answered with its content (bonus_id 1, key 0); the third
    /// ghost, or the last multiple found, with the result (bonus_id 4: key 0 the total multiple, 1 every bank's content,
    /// 2 the per-line bet). A game without a multiple pays five (BankMain.ComfortScore): the client takes that total as it is.
    /// </summary>
    internal sealed class MafiaBonus : BonusGame
    {
        const int Banks = 15, Ghosts = 5, LifeCount = 3, Comfort = 5;

        int _points;

        protected override void Init(int bonusSymbols)
        {
            Prizes = Enumerable.Range(0, Banks).Select(i => i < Ghosts ? -1 : 5 * (1 + Rng.Next(10))).OrderBy(_ => Rng.Next()).ToArray();
            Opened = new bool[Banks];
            Lives = LifeCount;
        }

        public override JsonArray RecoveryMap() => new JsonArray
        {
            Js.Kv(0, TInt, _points),
            Js.Kv(1, TInt, Lives),
            Js.Kv(2, TInt, 1),
            Js.Kv(3, TInts, OpenedPrizes()),
        };

        public override int Step(int bonusId, JsonArray picks, out JsonArray map)
        {
            int index = Value(picks, 0);
            if (Done || index < 0 || index >= Banks || Opened[index])
            {
                map = RecoveryMap();
                return Recovery;
            }
            Opened[index] = true;
            int value = Prizes[index];
            if (value < 0) Lives--;
            else _points += value;
            if (Lives > 0 && Prizes.Where((p, i) => p > 0 && !Opened[i]).Any())
            {
                map = new JsonArray { Js.Kv(0, TInt, value) };
                return OpenOne;
            }
            Done = true;
            int total = _points > 0 ? _points : Comfort;
            Win = total * BetPerLine;
            map = new JsonArray { Js.Kv(0, TInt, total), Js.Kv(1, TInts, Js.Ints(Prizes)), Js.Kv(2, TFloat, BetPerLine) };
            return Result;
        }
    }
}
