// Stand-in for the game's servers: the fever games as rounds of respins on the title's reels, answered in the title's fever_map keys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// Which fever_map keys and fever_id kinds a title reads (its own FeverDataKey / FeverDataKind
    /// enums); a field left at -1 is not sent.
    /// </summary>
    internal sealed class FeverSpec
    {
        public int Wheel = 1, BingoLine = 3, Wins = 4, TotalWin = 5, Respin = 6, TotalSpin = -1, IsBegin = -1, LineBet = -1, LineCount = -1, Locked = -1, Feature = -1, FakeWheel = -1;
        public int KindLevel = 2, KindRecovery = 3, KindResult = 4, KindInit = 5;
        public bool WheelAsColumns = true;   // value = [[reel codes]...]; false: flat list

        public static readonly FeverSpec Default = new FeverSpec();

        /// <summary>The titles' own key tables, as their fever classes declare them.</summary>
        public static FeverSpec For(int gameId)
        {
            switch (gameId)
            {
                case 34: return new FeverSpec { Wheel = 1, Respin = 2, BingoLine = 3, Wins = 4, TotalWin = 5, Feature = 6, IsBegin = 7, TotalSpin = 8 };
                case 35: return new FeverSpec { Wheel = 1, Locked = 2, BingoLine = 4, TotalWin = 5, Wins = -1, Respin = -1 };
                case 33: return new FeverSpec { Respin = 0, TotalSpin = 1, BingoLine = 2, Wheel = 4, Wins = 5, TotalWin = 6, LineBet = 7, LineCount = 8, FakeWheel = 99 };
                case 38: return new FeverSpec { Respin = 1, BingoLine = 2, Wheel = 3, Wins = 5, TotalWin = 6, LineBet = 7, LineCount = 8, FakeWheel = 99 };
                case 28: return new FeverSpec { Wheel = 1, Locked = 2, BingoLine = 3, Feature = 4, Wins = 5, TotalWin = 6, Respin = -1 };
                case 12: return new FeverSpec { Wheel = 1, BingoLine = 3, Wins = 4, TotalWin = 5, Respin = 6, LineBet = 7, KindLevel = 1 };
                case 26: return new FeverSpec { Wheel = 1, BingoLine = 3, Wins = 4, TotalWin = 5, Respin = 6, TotalSpin = 7, FakeWheel = 99 };
                case 32: return new FeverSpec { Wheel = 1, Locked = 2, BingoLine = 3, Wins = 4, TotalWin = 5, Respin = 6 };
                case 30: return new FeverSpec { Wheel = 3, Locked = 4, BingoLine = 5, TotalWin = 2, Wins = -1, Respin = -1 };
                case 27: return new FeverSpec { Respin = 0, TotalSpin = 1, TotalWin = 2, Wheel = 3, BingoLine = 5, LineBet = 7, LineCount = 8, FakeWheel = 9, Wins = -1 };
                default: return Default;
            }
        }
    }

    internal sealed class FeverGame
    {
        public int GameId;
        public ReelSet Set;
        public FeverSpec Spec;
        public double BetPerLine;
        public int Lines;
        public int Left;
        public int Total;
        public double Win;
        public double LastWin;
        public int[] LastBuffer;
        public List<LineWin> LastLines = new List<LineWin>();
        public bool Started;

        public static FeverGame Create(int gameId, ReelSet set, double betPerLine, int lines, int triggerSymbols)
        {
            int spins = 5 + Math.Max(0, triggerSymbols - 3) * 2;
            return new FeverGame { GameId = gameId, Set = set, Spec = FeverSpec.For(gameId), BetPerLine = betPerLine, Lines = lines, Left = spins, Total = spins };
        }

        public bool Over => Started && Left <= 0;

        /// <summary>One fever respin: a fresh draw, paid by the title's pay table.</summary>
        public void Spin(Random rng)
        {
            Started = true;
            if (Left <= 0) return;
            Left--;
            LastBuffer = SpinEngine.Draw(Set, rng);
            var outcome = SpinEngine.Evaluate(Set, LastBuffer, Lines, BetPerLine);
            // a bonus landing during the fever adds respins
            if (outcome.Bonus >= 3) { Left += 3; Total += 3; }
            LastLines = outcome.Lines;
            LastWin = outcome.Win;
            Win += outcome.Win;
        }

        public JsonArray WheelValue(int[] buffer)
        {
            if (buffer == null) return new JsonArray();
            if (!Spec.WheelAsColumns) return Js.Ints(buffer);
            var cols = new JsonArray();
            for (int r = 0; r < Set.Reels; r++)
                cols.Add(Js.Ints(Enumerable.Range(0, Set.SymbolsPerReel).Select(i => buffer[r * Set.SymbolsPerReel + i])));
            return cols;
        }

        /// <summary>[{line_id, symbols:[row+1 per column, 0 off the line]}] as FeverData reads bingo lines.</summary>
        public static JsonArray BingoLines(IEnumerable<LineWin> lines) => Js.List(lines.Select(l => (JsonNode)new JsonObject
        {
            ["line_id"] = l.Line,
            ["symbols"] = Js.Ints(l.Rows.Select(r => r < 0 ? 0 : r + 1)),
            ["win"] = l.Win,
        }));

        public JsonArray Map()
        {
            var map = new JsonArray();
            void Put(int key, int type, JsonNode v) { if (key >= 0) map.Add(Js.Kv(key, type, v)); }
            Put(Spec.Wheel, BonusGame.TInts, WheelValue(LastBuffer ?? Set?.Let(s => SpinEngine.Draw(s, new Random(GameId)))));
            Put(Spec.Respin, BonusGame.TInt, Left);
            Put(Spec.TotalSpin, BonusGame.TInt, Total);
            Put(Spec.BingoLine, BonusGame.TInts, BingoLines(LastLines));
            Put(Spec.Wins, BonusGame.TFloat, LastWin);
            Put(Spec.TotalWin, BonusGame.TFloat, Win);
            Put(Spec.IsBegin, BonusGame.TInt, Started ? 0 : 1);
            Put(Spec.LineBet, BonusGame.TFloat, BetPerLine);
            Put(Spec.LineCount, BonusGame.TInt, Lines);
            Put(Spec.Locked, BonusGame.TInts, new JsonArray());
            return map;
        }
    }

    internal static class Let_
    {
        public static TR Let<T, TR>(this T v, Func<T, TR> f) where T : class => v == null ? default : f(v);
    }
}
