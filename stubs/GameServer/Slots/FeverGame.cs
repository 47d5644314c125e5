// Stand-in for the game's servers: a fever game won on a spin, its steps answered in the fever_map that the title's fever class reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// A fever game won on a spin: it starts from the spin's view and is paid at the bet of that spin.
    /// Each title's class (TitleFevers.cs) answers ENTER_FEVER_NEXT_LEVEL in the keys and fever_id kinds
    /// its fever class reads, and the recovery map START_GAME sends while the fever waits.
    /// </summary>
    internal abstract class FeverGame
    {
        public int GameId;
        public ReelSet Set;
        public double BetPerLine;
        public int Lines;
        public int Left;            // spins (or steps) left
        public int Total;           // spins (or steps) given so far
        public double Win;          // the fever's total win, paid when it finishes
        public double LastWin;
        public int[] View;          // the cells shown now (the spin's view at first), as SPIN "reels"
        public List<LineWin> LastLines = new List<LineWin>();
        public bool Started;
        public int Triggers;        // the fever symbols that started it
        public Random Rng;          // the fever's own draws, so its steps leave the server's other draws as they were
        public bool Forced;         // a test's hook (ForceNextSpin 2 while it runs): its next free spin wins its feature (G21), its next bought spin locks a cell more (G30)

        public double TotalBet => BetPerLine * Lines;

        public static FeverGame Create(int gameId, ReelSet set, double betPerLine, int lines, int triggerSymbols, int[] view, Random rng)
        {
            FeverGame f = gameId switch
            {
                10 => new AliceFever(),
                12 => new GodOfWildFever(),
                18 => new HeroinesFever(),
                19 => new CandyFever(),
                21 => new AladdinFever(),
                22 => new RobinHoodFever(),
                24 => new XmasFever(),
                26 => new NewYearFever(),
                27 => new GladiatorFever(),
                28 => new EasterFever(),
                30 => new ThreePigsFever(),
                31 => new MineFever(),
                32 => new MonsterBusterFever(),
                GoldenHen.GameId => new GoldenHenEggs(),
                33 => new FortunePandaFever(),
                34 => new ZombieFever(),
                35 => new ThreeKingdomsFever(),
                38 => new VolcanoFever(),
                _ => new RespinFever(),
            };
            f.GameId = gameId;
            f.Set = set;
            f.BetPerLine = betPerLine;
            f.Lines = lines;
            f.Triggers = triggerSymbols;
            f.View = (int[])view.Clone();
            f.Rng = new Random(rng.Next());
            f.Init(f.Rng);
            return f;
        }

        protected virtual void Init(Random rng) { }

        /// <summary>fever_id of the reply to ENTER_FEVER_GAME and of the recovery map.</summary>
        public virtual int OpeningKind => 3;

        /// <summary>The recovery map: sent with START_GAME, SPIN and ENTER_FEVER_GAME while the fever waits.</summary>
        public abstract JsonArray OpeningMap();

        /// <summary>START_GAME gave the recovery map: the client resumes the fever from it.</summary>
        public virtual void Resumed() { }

        /// <summary>What the player pays for a step of the fever (the titles whose fever spins are bought).</summary>
        public virtual double Cost(int choose) => 0;

        /// <summary>A props item played in the fever: one more spin.</summary>
        public virtual void AddSpins(int n) { Left += n; Total += n; }

        /// <summary>
        /// One ENTER_FEVER_NEXT_LEVEL with the client's choice (fever_map[0]); returns fever_id and fever_map.
        /// finished = the fever is over and Win is to be paid.
        /// </summary>
        public abstract (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished);

        // ---------------------------------------------------------------- helpers of the titles' answers

        /// <summary>A fresh draw of the strips with the given cells kept (locked cells keep their code).</summary>
        protected int[] Draw(Random rng, Func<int, bool> keep = null)
        {
            var b = SpinEngine.Draw(Set, rng);
            if (keep != null && View != null)
                for (int i = 0; i < b.Length && i < View.Length; i++) if (keep(i)) b[i] = View[i];
            return b;
        }

        /// <summary>Pays a buffer by the title's lines at the fever's bet; sets LastLines and LastWin.</summary>
        protected double Pay(int[] buffer, int featureWild = -1, double times = 1)
        {
            var o = SpinEngine.Evaluate(Set, buffer, Lines, BetPerLine, featureWild);
            foreach (var l in o.Lines) l.Win *= times;
            LastLines = o.Lines;
            LastWin = o.Win * times;
            return LastWin;
        }

        protected static JsonObject Int(int key, int v) => Js.Kv(key, BonusGame.TInt, v);
        protected static JsonObject Bool(int key, bool v) => Js.Kv(key, BonusGame.TBool, v);
        protected static JsonObject Float(int key, double v) => Js.Kv(key, BonusGame.TFloat, v);
        protected static JsonObject Ints(int key, JsonNode v) => Js.Kv(key, BonusGame.TInts, v);

        /// <summary>Each reel's codes, top row first: [[reel 0], [reel 1], ...] as FeverData.GetWheelDataToArray reads them.</summary>
        public JsonArray Columns(int[] buffer, bool bottomFirst = false)
        {
            int per = buffer.Length / Set.Reels;
            var cols = new JsonArray();
            for (int r = 0; r < Set.Reels; r++)
            {
                var rows = Enumerable.Range(0, per);
                if (bottomFirst) rows = rows.Reverse();
                cols.Add(Js.Ints(rows.Select(i => buffer[r * per + i])));
            }
            return cols;
        }

        /// <summary>The reels' strips while they spin: [{"0": [codes of strip 0], ... "4": [...]}] (the fever classes' FAKE_WHEEL).</summary>
        protected static JsonArray Strips(ReelSet set)
        {
            var o = new JsonObject();
            for (int r = 0; r < set.Reels; r++) o[r.ToString()] = Js.Ints(Enumerable.Range(0, set.StripLength).Select(i => (int)set.Strips[r, i]));
            return new JsonArray { o };
        }

        /// <summary>[{line_id, symbols:[row+1 per column, 0 off the line], win}] as FeverData reads bingo lines.</summary>
        public static JsonArray BingoLines(IEnumerable<LineWin> lines, Func<int, int> row = null) => Js.List(lines.Select(l => (JsonNode)new JsonObject
        {
            ["line_id"] = l.Line,
            ["symbols"] = Js.Ints(l.Rows.Select(r => r < 0 ? 0 : row == null ? r + 1 : row(r))),
            ["win"] = l.Win,
        }));
    }
}
