// Stand-in for the game's servers: the bonus games (own scenes) as pick games: hidden prizes, lives, picks answered one by one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// The bonus protocol the bonus cores read (ReceiveData(prtId, Params)): bonus_id 1 = one box
    /// opened (key 0: its prize), 2 = all boxes laid out (key 0: prizes), 3 = recovery (key 0: win so
    /// far, 1: lives left, 2: stage, 3: prizes of the opened boxes, 0 where unopened), 4 = result
    /// (key 0: total win, 1: every box's prize, -1 for a miss, 2: per-line bet). Values carry the
    /// NetData.Param type codes (INT 1, BOOL 2, FLOAT 3, INTS 4, FLOATS 5).
    /// </summary>
    internal sealed class BonusGame
    {
        public const int TInt = 1, TBool = 2, TFloat = 3, TInts = 4, TFloats = 5;
        public const int OpenOne = 1, OpenAll = 2, Recovery = 3, Result = 4;

        public int GameId;
        public double BetPerLine;
        public double TotalBet;
        public int[] Prizes;          // -1: a miss that costs a life
        public bool[] Opened;
        public int Lives;
        public int Stage = 1;
        public double Win;
        public bool Done;

        public static BonusGame Create(int gameId, double betPerLine, double totalBet, int bonusSymbols, Random rng)
        {
            int boxes = 12;
            var prizes = new int[boxes];
            for (int i = 0; i < boxes; i++)
            {
                // prizes are whole multiples of the per-line bet; a third of the boxes are misses
                prizes[i] = rng.Next(3) == 0 ? -1 : (int)Math.Max(1, Math.Round(betPerLine * (5 + rng.Next(46))));
            }
            return new BonusGame
            {
                GameId = gameId,
                BetPerLine = betPerLine,
                TotalBet = totalBet,
                Prizes = prizes,
                Opened = new bool[boxes],
                Lives = Math.Max(1, bonusSymbols - 2),
            };
        }

        public JsonArray OpenedPrizes() => Js.Ints(Prizes.Select((p, i) => Opened[i] ? p : 0));

        public JsonArray RecoveryMap() => new JsonArray
        {
            Js.Kv(0, TInt, (int)Win),
            Js.Kv(1, TInt, Lives),
            Js.Kv(2, TInt, Stage),
            Js.Kv(3, TInts, OpenedPrizes()),
        };

        public JsonArray ResultMap() => new JsonArray
        {
            Js.Kv(0, TInt, (int)Win),
            Js.Kv(1, TInts, Js.Ints(Prizes)),
            Js.Kv(2, TFloat, BetPerLine),
        };

        /// <summary>Opens one box; returns the bonus_id of the answer (open-one, or result when the game ends).</summary>
        public int Pick(int index, out JsonArray map)
        {
            if (Done || index < 0 || index >= Prizes.Length || Opened[index])
            {
                map = RecoveryMap();
                return Recovery;
            }
            Opened[index] = true;
            int prize = Prizes[index];
            if (prize > 0) Win += prize; else Lives--;
            if (Lives <= 0 || Opened.All(o => o) || Prizes.Where((p, i) => !Opened[i]).All(p => p < 0))
            {
                Done = true;
                if (Win <= 0)
                {
                    // every bonus pays something: the best unopened prize is granted
                    int best = Prizes.Where(p => p > 0).DefaultIfEmpty((int)Math.Max(1, BetPerLine)).Max();
                    Win = best;
                }
                map = ResultMap();
                return Result;
            }
            map = new JsonArray { Js.Kv(0, TInt, prize) };
            return OpenOne;
        }
    }
}
