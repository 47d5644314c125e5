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
    internal class BonusGame
    {
        public const int TInt = 1, TBool = 2, TFloat = 3, TInts = 4, TFloats = 5;
        public const int OpenOne = 1, OpenAll = 2, Recovery = 3, Result = 4;

        public double BetPerLine;
        public double TotalBet;
        public int[] Prizes;          // -1: a miss that costs a life
        public bool[] Opened;
        public int Lives;
        public int Stage = 1;
        public double Win;
        public bool Done;
        public int Symbols;           // the bonus symbols that started it
        public bool Played;           // a step has been answered
        public int FreeSpins;       // the main game's free spins the bonus gives (G37's ladder)

        protected Random Rng;

        /// <summary>The title's own bonus where its core speaks its own protocol, else the generic pick game.</summary>
        public static BonusGame Create(int gameId, double betPerLine, double totalBet, int bonusSymbols, Random rng)
        {
            BonusGame own = gameId switch
            {
                2 => new OceanBonus(),
                4 => new MafiaBonus(),
                1 => new ClothBonus(),
                3 => new DishBonus(),
                9 => new PirateBonus(),
                13 => new DragonBonus(),
                15 => new AirFighterBonus(),
                16 => new BaseballBonus(),
                18 => new HeroinesBonus(),
                19 => new CandyBonus(),
                21 => new ChestBonus(),
                37 => new ZombieBonus(),
                5 or 11 => new MarcoPoloBonus(),
                6 => new MonsterBonus(),
                8 => new EgyptBonus(),
                25 => new HalloWinBonus(),
                27 => new GladiatorBonus(),
                30 => new ThreePigsBonus(),
                _ => null,
            };
            if (own != null)
            {
                own.BetPerLine = betPerLine;
                own.TotalBet = totalBet;
                own.Rng = rng;
                own.Symbols = bonusSymbols;
                own.Init(bonusSymbols);
                return own;
            }
            int boxes = 12;
            var prizes = new int[boxes];
            for (int i = 0; i < boxes; i++)
            {
                // prizes are whole multiples of the per-line bet; a third of the boxes are misses
                prizes[i] = rng.Next(3) == 0 ? -1 : (int)Math.Max(1, Math.Round(betPerLine * (5 + rng.Next(46))));
            }
            return new BonusGame
            {
                BetPerLine = betPerLine,
                TotalBet = totalBet,
                Prizes = prizes,
                Opened = new bool[boxes],
                Lives = Math.Max(1, bonusSymbols - 2),
                Symbols = bonusSymbols,
            };
        }

        /// <summary>A title's own game lays out its first stage here.</summary>
        protected virtual void Init(int bonusSymbols) { }

        /// <summary>
        /// One ENTER_NEXT_LEVEL step: the client's bonus_id and its whole bonus_map; returns the bonus_id of the answer
        /// and its map. The generic game reads the picked box from key 0.
        /// </summary>
        public virtual int Step(int bonusId, JsonArray picks, out JsonArray map)
        {
            int index = picks != null && picks.Count > 0 ? Js.ToInt((picks[0] as JsonObject)?["value"]) : -1;
            return Pick(index, out map);
        }

        /// <summary>The value of the client's bonus_map entry under the key (def when it is missing).</summary>
        protected static int Value(JsonArray picks, int key, int def = -1)
        {
            foreach (var e in picks ?? new JsonArray())
                if (e is JsonObject o && o.Int("key", -1) == key) return Js.ToInt(o["value"], def);
            return def;
        }

        public JsonArray OpenedPrizes() => Js.Ints(Prizes.Select((p, i) => Opened[i] ? p : 0));

        public virtual JsonArray RecoveryMap() => new JsonArray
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
