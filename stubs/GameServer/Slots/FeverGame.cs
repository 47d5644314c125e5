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
        public int Wheel = 1, BingoLine = 3, Wins = 4, TotalWin = 5, Respin = 6, TotalSpin = -1, IsBegin = -1, LineBet = -1, LineCount = -1, Locked = -1, Feature = -1, FakeWheel = -1, IsOver = -1;
        public int KindLevel = 2, KindRecovery = 3, KindResult = 4, KindInit = 5;
        public bool WheelAsColumns = true;   // value = [[reel codes]...]; false: flat list

        public static readonly FeverSpec Default = new FeverSpec();

        /// <summary>The titles' own key tables, as their fever classes declare them.</summary>
        public static FeverSpec For(int gameId)
        {
            switch (gameId)
            {
                case 34: return new FeverSpec { Wheel = 1, Respin = 2, BingoLine = 3, Wins = 4, TotalWin = 5, Feature = 6, IsBegin = 7, TotalSpin = 8 };
                case 35: return new FeverSpec { Wheel = 1, Locked = 2, BingoLine = 4, TotalWin = 5, IsOver = 7, LineBet = 8, Wins = -1, Respin = -1 };
                case 33: return new FeverSpec { Respin = 0, TotalSpin = 1, BingoLine = 2, Wheel = 4, Wins = 5, TotalWin = 6, LineBet = 7, LineCount = 8, FakeWheel = 99 };
                case 38: return new FeverSpec { Respin = 1, BingoLine = 2, Wheel = 3, Wins = 5, TotalWin = 6, LineBet = 7, LineCount = 8, FakeWheel = 99 };
                case 28: return new FeverSpec { Wheel = 1, Locked = 2, BingoLine = 3, Feature = 4, Wins = 5, TotalWin = 6, Respin = -1 };
                case 12: return new FeverSpec { Wheel = 1, BingoLine = 3, Wins = 4, TotalWin = 5, Respin = 6, LineBet = 7, KindLevel = 1, KindInit = 1 };
                case 26: return new FeverSpec { Wheel = 1, BingoLine = 3, Wins = 4, TotalWin = 5, Respin = 6, TotalSpin = 7, FakeWheel = 99 };
                case 32: return new FeverSpec { Wheel = 1, Locked = 2, BingoLine = 3, Wins = 4, TotalWin = 5, Respin = 6 };
                case 30: return new FeverSpec { Wheel = 3, Locked = 4, BingoLine = 5, TotalWin = 2, Wins = -1, Respin = -1 };
                case 27: return new FeverSpec { Respin = 0, TotalSpin = 1, TotalWin = 2, Wheel = 3, BingoLine = 5, LineBet = 7, LineCount = 8, FakeWheel = 9, Wins = -1 };
                default: return Default;
            }
        }
    }

    /// <summary>
    /// A fever game won on a spin: rounds of respins on the title's reels, paid at the bet of the
    /// spin that won it. Titles with their own fever protocol derive from it (XmasFever, HeroinesFever).
    /// </summary>
    internal class FeverGame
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

        public static FeverGame Create(int gameId, ReelSet set, double betPerLine, int lines, int triggerSymbols, Random rng)
        {
            int spins = 5 + Math.Max(0, triggerSymbols - 3) * 2;
            FeverGame f = gameId switch
            {
                24 => new XmasFever(),
                18 => new HeroinesFever(),
                _ => new FeverGame(),
            };
            f.GameId = gameId;
            f.Set = set;
            f.Spec = FeverSpec.For(gameId);
            f.BetPerLine = betPerLine;
            f.Lines = lines;
            f.Left = spins;
            f.Total = spins;
            f.Init(rng);
            return f;
        }

        protected virtual void Init(Random rng) { }

        public bool Over => Started && Left <= 0;

        /// <summary>fever_id of the reply to ENTER_FEVER_GAME.</summary>
        public virtual int OpeningKind => Spec.KindInit;

        /// <summary>The fever_map sent with ENTER_FEVER_GAME, and with SPIN / START_GAME while the fever waits.</summary>
        public virtual JsonArray OpeningMap() => Map();

        /// <summary>A props item played in the fever: one more respin.</summary>
        public virtual void AddSpins(int n) { Left += n; Total += n; }

        /// <summary>
        /// One ENTER_FEVER_NEXT_LEVEL with the client's choice; returns fever_id and fever_map.
        /// finished = the fever is over and Win is to be paid.
        /// </summary>
        public virtual (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            int kind;
            if (choose < 0)
            {
                // the client asks for the fever's opening data again
                kind = Started ? Spec.KindRecovery : Spec.KindInit;
            }
            else
            {
                Spin(rng);
                kind = Left > 0 ? Spec.KindLevel : Spec.KindResult;
            }
            finished = kind == Spec.KindResult && Over;
            return (kind, Map());
        }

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

        /// <summary>Each reel's codes bottom row first, as the fever classes that read reels back to front expect.</summary>
        public JsonArray WheelReversed(int[] buffer)
        {
            var cols = new JsonArray();
            for (int r = 0; r < Set.Reels; r++)
                cols.Add(Js.Ints(Enumerable.Range(0, Set.SymbolsPerReel).Reverse().Select(i => buffer == null ? 0 : buffer[r * Set.SymbolsPerReel + i])));
            return cols;
        }

        /// <summary>[{line_id, symbols:[row+1 per column, 0 off the line]}] as FeverData reads bingo lines.</summary>
        public static JsonArray BingoLines(IEnumerable<LineWin> lines) => Js.List(lines.Select(l => (JsonNode)new JsonObject
        {
            ["line_id"] = l.Line,
            ["symbols"] = Js.Ints(l.Rows.Select(r => r < 0 ? 0 : r + 1)),
            ["win"] = l.Win,
        }));

        /// <summary>Bingo lines for the classes that flip rows (row = 4 - p): p = 4 - row, 0 off the line.</summary>
        public static JsonArray BingoLinesReversed(IEnumerable<LineWin> lines) => Js.List(lines.Select(l => (JsonNode)new JsonObject
        {
            ["line_id"] = l.Line,
            ["symbols"] = Js.Ints(l.Rows.Select(r => r < 0 ? 0 : 4 - r)),
            ["win"] = l.Win,
        }));

        public JsonArray Map()
        {
            var map = new JsonArray();
            void Put(int key, int type, JsonNode v) { if (key >= 0) map.Add(Js.Kv(key, type, v)); }
            Put(Spec.Wheel, BonusGame.TInts, WheelValue(LastBuffer ?? (Set == null ? null : SpinEngine.Draw(Set, new Random(GameId)))));
            Put(Spec.Respin, BonusGame.TInt, Left);
            Put(Spec.TotalSpin, BonusGame.TInt, Total);
            Put(Spec.BingoLine, BonusGame.TInts, BingoLines(LastLines));
            Put(Spec.Wins, BonusGame.TFloat, LastWin);
            Put(Spec.TotalWin, BonusGame.TFloat, Win);
            Put(Spec.IsBegin, BonusGame.TInt, Started ? 0 : 1);
            Put(Spec.LineBet, BonusGame.TFloat, BetPerLine);
            Put(Spec.LineCount, BonusGame.TInt, Lines);
            Put(Spec.Locked, BonusGame.TInts, new JsonArray());
            Put(Spec.IsOver, BonusGame.TBool, Over);
            return map;
        }
    }
}
