// Stand-in for the game's servers: when a spin starts a title's fever game, by the same rule as the title's own fever class checks the result.
using System;
using System.Linq;

namespace GameServer.Slots
{
    /// <summary>
    /// The fever classes check a result themselves (CheckClientHaveFever) and the host follows them,
    /// so the server starts a fever by the same rule on the same buffer (reel-major, as SPIN "reels").
    /// The fever symbol of each title is the one its strips stack for that rule. Titles whose class
    /// does not check (or always says yes) start on 3+ bonus symbols in view; their host follows
    /// game_state.is_fever.
    /// </summary>
    internal static class FeverTriggers
    {
        /// <summary>The fever symbol code the title's rule looks for (its class's iFeverID / FeverSymbolID).</summary>
        public static int SymbolOf(int gameId, ReelSet set) => gameId switch
        {
            10 => 4,        // G10: the code its strips stack on reels 0, 2, 4
            12 => 1,        // GodOfWild_FeverGame.FeverSymbolID
            21 or 27 or 30 => 2,   // AladdinFeverCore / GladitorFeverMain / ThreePigs: FeverSymbolID
            18 => 2,        // Heroines: iFeverID
            19 or 24 => 2,  // CandyShop / Xmas: iFeverID on reels 0, 2, 4
            26 => 4,        // NewYearFeverCore.FeverSymbolID
            32 => 10,       // G32_FeverGame._FeverSymbolID (reel 0 stacked)
            34 => 4,        // G34_FeverGame.FeverSymbolID[0] (reels 2, 3, 4 look for 4, 5, 6)
            35 => -1,       // G35: any symbol on the four corners
            28 => 4,        // Easter_FeverGame.FeverSymbolID: the 4 its strips hold (G28_DataSet)
            31 => 2,        // IntoTheMine: the diamond G31_FeverTransitCtrl locks
            _ => set.BonusId,
        };

        /// <summary>Whether the buffer starts the title's fever; count = fever symbols that did it.</summary>
        public static bool Check(int gameId, ReelSet set, int[] buffer, SpinOutcome outcome, out int count)
        {
            int sym = SymbolOf(gameId, set);
            int per = set.SymbolsPerReel;
            int Cell(int reel, int row) => buffer[reel * per + row];
            count = 0;
            switch (gameId)
            {
                case 12:
                    // GodOfWild: three fever symbols filling rows 1..3 of one of reels 1..3
                    foreach (int w in new[] { 1, 2, 3 })
                    {
                        int n = Enumerable.Range(1, 3).Count(r => Cell(w, r) == sym);
                        if (n >= 3) { count = n; return true; }
                    }
                    return false;
                case 18:
                    // Heroines: three or more in rows 1..3 anywhere
                    count = Enumerable.Range(0, 5).Sum(w => Enumerable.Range(1, 3).Count(r => Cell(w, r) == sym));
                    return count >= 3;
                case 19:
                case 21:
                case 24:
                    // CandyShop / AladdinGod / Xmas: three or more in rows 1..3 of reels 0, 2 and 4
                    count = new[] { 0, 2, 4 }.Sum(w => Enumerable.Range(1, 3).Count(r => Cell(w, r) == sym));
                    return count >= 3;
                case 26:
                    // NewYear: five or more in rows 1..3, counted from the left
                    count = Enumerable.Range(0, 5).Sum(w => Enumerable.Range(1, 3).Count(r => Cell(w, r) == sym));
                    return count >= 5;
                case 32:
                    // MonsterBuster: rows 1..4 of reel 0 all the fever symbol
                    count = Enumerable.Range(1, 4).Count(r => Cell(0, r) == sym);
                    return count >= 4;
                case 34:
                {
                    // MaxBoxZombies: rows 1..3 of reels 2, 3, 4, each reel with its own fever symbol (4, 5, 6)
                    int[] own = { 4, 5, 6 };
                    count = Enumerable.Range(0, 3).Sum(i => Enumerable.Range(1, 3).Count(r => Cell(2 + i, r) == own[i]));
                    return count >= 3;
                }
                case 35:
                {
                    // ThreeKingdoms: the four corner cells (0, 2, 12, 14) hold one symbol that no other cell shows
                    int[] cells = Enumerable.Range(0, 15).Select(c => buffer[c * per + per / 2]).ToArray();
                    int[] corners = { 0, 2, 12, 14 };
                    int s = cells[0];
                    bool ok = corners.All(c => cells[c] == s) && Enumerable.Range(0, 15).Where(c => !corners.Contains(c)).All(c => cells[c] != s);
                    count = ok ? 4 : 0;
                    return ok;
                }
                default:
                    // three or more of the fever symbol anywhere in view
                    count = Enumerable.Range(0, set.Columns).Sum(col => set.VisibleRows.Count(row => set.At(buffer, row, col) == sym));
                    return count >= 3;
            }
        }

        /// <summary>Where a code is shown at (column, row of the line tables) in a buffer of this layout.</summary>
        public static int Index(ReelSet set, int col, int row) => set.Layout == Layout.Grid
            ? (col * 3 + row) * set.SymbolsPerReel + set.SymbolsPerReel / 2
            : col * set.SymbolsPerReel + row;

        /// <summary>
        /// dev_mode's last resort when no draw of the strips starts the fever: the title's trigger
        /// written over a drawn result, as the fever classes' own GetClientAssignFeverData do.
        /// </summary>
        public static void Force(int gameId, ReelSet set, int[] buffer, Random rng)
        {
            int sym = SymbolOf(gameId, set);
            int mid = set.Layout == Layout.Grid ? 1 : 2;
            void Put(int col, int row, int code) => buffer[Index(set, col, row)] = code;
            switch (gameId)
            {
                case 12: for (int r = 1; r <= 3; r++) Put(1, r, sym); break;
                case 19:
                case 21:
                case 24: foreach (int w in new[] { 0, 2, 4 }) Put(w, 2, sym); break;
                case 26: for (int r = 1; r <= 3; r++) Put(0, r, sym); Put(1, 2, sym); Put(2, 2, sym); break;
                case 32: for (int r = 1; r <= 4; r++) Put(0, r, sym); break;
                case 34: Put(2, 1, 4); Put(3, 1, 5); Put(4, 1, 6); break;
                case 35:
                {
                    // one code on the four corners and nowhere else
                    int code = set.Odds.Keys.Where(k => k != set.WildId && k != set.ScatterId && k != set.BonusId).DefaultIfEmpty(10).First();
                    int other = set.Odds.Keys.Where(k => k != code && k != set.WildId && k != set.ScatterId && k != set.BonusId).DefaultIfEmpty(11).First();
                    for (int cell = 0; cell < 15; cell++)
                    {
                        int i = cell * set.SymbolsPerReel + set.SymbolsPerReel / 2;
                        bool corner = cell == 0 || cell == 2 || cell == 12 || cell == 14;
                        if (corner) buffer[i] = code;
                        else if (buffer[i] == code) buffer[i] = other;
                    }
                    break;
                }
                default: for (int c = 0; c < 3; c++) Put(c, mid, sym); break;
            }
        }

        /// <summary>dev_mode's last resort for the bonus game (3 bonus symbols) or free spins (3 scatters).</summary>
        public static void ForceSymbols(ReelSet set, int[] buffer, int code)
        {
            int mid = set.Layout == Layout.Grid ? 1 : 2;
            foreach (int col in new[] { 0, 2, 4 }) buffer[Index(set, col, mid)] = code;
        }
    }
}
