// Stand-in for the game's servers: random reel stops on a title's strips and line wins by its pay lines and pay table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer.Slots
{
    internal sealed class LineWin
    {
        public int Line;          // 0-based line index
        public double Win;
        public int[] Rows;        // row per column on the line, -1 where the column is not part of the win
    }

    internal sealed class SpinOutcome
    {
        public List<LineWin> Lines = new List<LineWin>();
        public double Win;
        public int Bonus;         // bonus symbols in view
        public int Scatter;       // scatter symbols in view
        public int Wild;
    }

    internal static class SpinEngine
    {
        /// <summary>One random start per strip, consecutive codes with wrap-around (as GameData.getStopReelSymbol).</summary>
        public static int[] Draw(ReelSet set, Random rng)
        {
            var buf = new int[set.Reels * set.SymbolsPerReel];
            for (int r = 0; r < set.Reels; r++)
            {
                int start = rng.Next(set.StripLength);
                for (int i = 0; i < set.SymbolsPerReel; i++)
                    buf[r * set.SymbolsPerReel + i] = set.Strips[r, (start + i) % set.StripLength];
            }
            return buf;
        }

        /// <summary>A window of each strip for the reels' idle view (GameData.getFakeReel): no wrap.</summary>
        public static List<int[]> FakeReels(ReelSet set, Random rng, int length)
        {
            var list = new List<int[]>();
            for (int r = 0; r < set.Reels; r++)
            {
                int n = Math.Min(length, set.StripLength);
                int start = rng.Next(Math.Max(1, set.StripLength - n));
                list.Add(Enumerable.Range(0, n).Select(i => (int)set.Strips[r, start + i]).ToArray());
            }
            return list;
        }

        /// <summary>
        /// Line pays as GameData.GetBingoLineData: the first symbol sets the run (bonus/scatter first:
        /// no pay either way), wilds extend it (a leading wild takes the next real symbol), bonus/scatter end it,
        /// the run pays betPerLine × odds[count-1]. Grid titles also pay right to left for runs under five.
        /// </summary>
        public static SpinOutcome Evaluate(ReelSet set, int[] buffer, int lineCount, double betPerLine, int featureWild = -1)
        {
            var outcome = new SpinOutcome();
            int cols = set.Columns;
            int lines = Math.Min(lineCount <= 0 ? set.LinesMax : lineCount, set.LinesMax);
            int Sym(int line, int col) => set.At(buffer, set.Lines[line, col], col);
            bool IsWild(int s) => s == set.WildId || s == featureWild;

            for (int i = 0; i < lines; i++)
            {
                var rows = Enumerable.Repeat(-1, cols).ToArray();
                bool paid = false;
                int n = Sym(i, 0);
                if (n != set.BonusId && n != set.ScatterId)
                {
                    int m = Run(set, i, 0, 1, n, rows, IsWild, Sym, out int sym);
                    if (m > 1)
                    {
                        int odds = set.OddsFor(sym, m);
                        if (odds > 0)
                        {
                            rows[0] = set.Lines[i, 0];
                            double win = betPerLine * odds;
                            outcome.Lines.Add(new LineWin { Line = i, Win = win, Rows = rows });
                            outcome.Win += win;
                            paid = true;
                        }
                    }
                }
                if (set.Bilateral && n != set.BonusId && n != set.ScatterId)
                {
                    var back = Enumerable.Repeat(-1, cols).ToArray();
                    int nb = Sym(i, cols - 1);
                    if (nb == set.BonusId || nb == set.ScatterId) continue;
                    int mb = Run(set, i, cols - 1, -1, nb, back, IsWild, Sym, out int symb);
                    int oddsb = mb > 1 ? set.OddsFor(symb, mb) : 0;
                    if (oddsb > 0 && mb < 5)
                    {
                        back[cols - 1] = set.Lines[i, cols - 1];
                        double win = betPerLine * oddsb;
                        if (paid)
                        {
                            var existing = outcome.Lines.Last();
                            for (int c = 0; c < cols; c++) if (back[c] >= 0) existing.Rows[c] = back[c];
                            existing.Win += win;
                        }
                        else
                        {
                            outcome.Lines.Add(new LineWin { Line = i, Win = win, Rows = back });
                        }
                        outcome.Win += win;
                    }
                }
            }

            foreach (int row in set.VisibleRows)
            {
                for (int c = 0; c < cols; c++)
                {
                    if (row >= set.Rows) continue;
                    int s = set.At(buffer, row, c);
                    if (s == set.BonusId) outcome.Bonus++;
                    else if (s == set.ScatterId) outcome.Scatter++;
                    else if (s == set.WildId) outcome.Wild++;
                }
            }
            return outcome;
        }

        static int Run(ReelSet set, int line, int from, int step, int n, int[] rows, Func<int, bool> isWild, Func<int, int, int> sym, out int symbol)
        {
            int m = 1;
            for (int j = from + step; j >= 0 && j < set.Columns; j += step)
            {
                int s = sym(line, j);
                if (s == n || isWild(s) || isWild(n))
                {
                    if (s == set.BonusId || s == set.ScatterId) break;
                    if (isWild(n)) n = s;
                    m++;
                    rows[j] = set.Lines[line, j];
                }
                else break;
            }
            symbol = n;
            return m;
        }
    }
}
