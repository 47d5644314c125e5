// Stand-in for the game's servers: the in-reel features the server decides (feature_map of a SPIN) and the wilds they leave, by each title's FeatureRemote.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// feature_map as the main-game host hands it to FeatureRemote.setServerResultData /
    /// PlayShowTimeByResult: a row per reel row shown (rows 1..3 of a default reel) of 5 columns (reels),
    /// -1 = nothing there. The SPIN "reels" stay as drawn (the feature turns the cells on screen); the win
    /// is counted on the reels after the feature.
    /// </summary>
    internal sealed class FeatureResult
    {
        public int[,] Map;
        public int[] After;          // the buffer with the feature's changes
        public JsonObject Fields = new JsonObject();   // more fields of the reply that the title's feature reads
        public Dictionary<int, int> Sticky;            // G11: the wilds that stay, by buffer cell, with the spins they have left

        public FeatureResult(int[] buffer, int rows = 3)
        {
            After = (int[])buffer.Clone();
            Map = new int[rows, 5];
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < 5; c++)
                    Map[r, c] = -1;
        }

        public JsonArray ToJson()
        {
            var rows = new JsonArray();
            for (int r = 0; r < Map.GetLength(0); r++)
                rows.Add(Js.Ints(Enumerable.Range(0, 5).Select(c => Map[r, c])));
            return rows;
        }
    }

    internal static class Features
    {
        // how often a feature comes: G05 bottles, G23 rainbow and G33 panda on any spin, G08 book and G09 bomb when the symbol shows
        const double Chance = 0.12, BookChance = 0.3, BombChance = 0.25, RainbowChance = 0.06, KnifeChance = 0.3, PandaChance = 0.1;
        const int ZombieMin = 20, ZombieMax = 24;     // G34_FeatureRemote.FEATURE_SYMBOL_MIN/MAX
        const int Boat = 4, BoatSpins = 2;            // G11_FeatureRemote.m_iFeatureSymbolID, FEATURE_OPENING_NUMBER
        const int Bride = 4, Groom = 5, Between = 6;  // Wedding_FeatureRemote's woman, man and feature-wild codes
        const int Lamp = 4;                           // G21: the lamp AladdinFeatureCore looks for on the middle reel
        const int MineCar = 17;                       // G31_FeatureGameHost.m_iMineCarID

        /// <summary>The feature of this spin (one of the server's feature titles, SlotCatalog.FeatureGames), or null.</summary>
        public static FeatureResult Roll(SlotSession s, int[] buffer, Random rng)
        {
            int gameId = s.GameId;
            var set = s.Set;
            if (!SlotCatalog.FeatureGames.Contains(gameId) || set.Layout == Layout.Grid) return null;
            int per = set.SymbolsPerReel;
            int wild = set.WildId;
            int Cell(int w, int row) => buffer[w * per + row];
            var f = new FeatureResult(buffer);
            void Wild(int w, int row) => f.After[w * per + row] = wild;

            switch (gameId)
            {
                case 5:
                {
                    // G05 bottles: one bottle per reel on reels 1..4 breaks a row into a wild
                    if (rng.NextDouble() >= Chance) return null;
                    int n = 1 + rng.Next(3);
                    foreach (int w in Enumerable.Range(1, 4).OrderBy(_ => rng.Next()).Take(n))
                    {
                        int row = 1 + rng.Next(3);
                        f.Map[row - 1, w] = 1;
                        Wild(w, row);
                    }
                    return f;
                }
                case 8:
                {
                    // G08 book (code 4, G08_FeatureRemote.m_iFeatureSymbolID): every book in rows 1..3 turns to a wild;
                    // the map gives, per reel with a book, the symbol it becomes
                    const int Book = 4;
                    if (rng.NextDouble() >= BookChance) return null;
                    bool any = false;
                    for (int w = 0; w < 5; w++)
                        for (int row = 1; row <= 3; row++)
                            if (Cell(w, row) == Book)
                            {
                                f.Map[row - 1, w] = wild;
                                Wild(w, row);
                                any = true;
                            }
                    return any ? f : null;
                }
                case 9:
                {
                    // G09 bomb (code 4): the last reel with a bomb in rows 1..3 (its top one) blows some
                    // neighbours into wilds, and the bomb cell itself turns wild
                    const int Bomb = 4;
                    int bw = -1, brow = -1;
                    for (int w = 0; w < 5; w++)
                        for (int row = 1; row <= 3; row++)
                            if (Cell(w, row) == Bomb) { bw = w; brow = row; break; }
                    if (bw < 0 || rng.NextDouble() >= BombChance) return null;
                    var around = new List<(int W, int Row)>();
                    if (brow - 1 >= 1) around.Add((bw, brow - 1));
                    if (brow + 1 <= 3) around.Add((bw, brow + 1));
                    foreach (int w in new[] { bw - 1, bw + 1 })
                    {
                        if (w < 0 || w > 4) continue;
                        for (int row = brow - 1; row <= brow + 1; row++)
                            if (row >= 1 && row <= 3) around.Add((w, row));
                    }
                    var hit = around.Where(_ => rng.NextDouble() < 0.5).ToList();
                    if (hit.Count == 0 && around.Count > 0) hit.Add(around[rng.Next(around.Count)]);
                    foreach (var (w, row) in hit)
                    {
                        f.Map[row - 1, w] = 1;
                        Wild(w, row);
                    }
                    Wild(bw, brow);
                    return f;
                }
                case 11:
                {
                    // G11 boats: a boat (code 4) in rows 1..3 turns its cell wild for BoatSpins more spins; each
                    // spin the map gives every kept wild the spins it has left (0: its last spin, the overlay goes)
                    f.Sticky = new Dictionary<int, int>();
                    foreach (var kept in s.Sticky)
                        f.Sticky[kept.Key] = kept.Value - 1;
                    for (int w = 0; w < 5; w++)
                        for (int row = 1; row <= 3; row++)
                            if (Cell(w, row) == Boat) f.Sticky[w * per + row] = BoatSpins;
                    if (f.Sticky.Count == 0) return null;
                    foreach (var kept in f.Sticky)
                    {
                        f.Map[kept.Key % per - 1, kept.Key / per] = kept.Value;
                        f.After[kept.Key] = wild;
                    }
                    return f;
                }
                case 20:
                {
                    // G20 wedding: a bride (reels 0..2) and a groom (reels 3..4) on one row turn the cells
                    // from her to him wild; the map marks her, him and the cells between
                    bool any = false;
                    for (int row = 1; row <= 3; row++)
                    {
                        int bride = Enumerable.Range(0, 3).FirstOrDefault(w => Cell(w, row) == Bride, -1);
                        int groom = Enumerable.Range(3, 2).FirstOrDefault(w => Cell(w, row) == Groom, -1);
                        if (bride < 0 || groom < 0) continue;
                        for (int w = bride; w <= groom; w++)
                        {
                            f.Map[row - 1, w] = w == bride ? Bride : w == groom ? Groom : Between;
                            Wild(w, row);
                        }
                        any = true;
                    }
                    return any ? f : null;
                }
                case 21:
                {
                    // G21 lamp: each lamp (code 4) on the middle reel, rows 1..3, turns its cell and a few others into
                    // one regular symbol (a round each, at most two); the map gives a round's cells three rows each,
                    // holding the symbol's code (the cell shows its lamp form, the code plus 10) and paying as it
                    var lamps = Enumerable.Range(1, 3).Where(row => Cell(2, row) == Lamp).Take(2).ToList();
                    if (lamps.Count == 0) return null;
                    f = new FeatureResult(buffer, 3 * lamps.Count);
                    for (int k = 0; k < lamps.Count; k++)
                    {
                        int symbol = 10 + rng.Next(10);
                        var cells = Enumerable.Range(0, 15).Where(c => !(c / 3 == 2 && lamps.Contains(c % 3 + 1)))
                            .OrderBy(_ => rng.Next()).Take(2 + rng.Next(4)).Append(6 + lamps[k] - 1);
                        foreach (int cell in cells)
                        {
                            int w = cell / 3, row = cell % 3 + 1;
                            f.Map[3 * k + row - 1, w] = symbol;
                            f.After[w * per + row] = symbol;
                        }
                    }
                    return f;
                }
                case 23:
                {
                    // G23 rainbow: a rainbow on a row of reel 4 and stars on reels 0..3; every marked cell becomes a wild
                    if (rng.NextDouble() >= RainbowChance) return null;
                    int rainbow = rng.Next(3);
                    f.Map[rainbow, 4] = 1;
                    Wild(4, rainbow + 1);
                    int stars = 1 + rng.Next(3);
                    foreach (int cell in Enumerable.Range(0, 12).OrderBy(_ => rng.Next()).Take(stars))
                    {
                        int w = cell / 3, row = cell % 3;
                        f.Map[row, w] = 1;
                        Wild(w, row + 1);
                    }
                    return f;
                }
                case 31:
                {
                    // G31 mine cars: with cars (code 17) at both ends of the middle reel's rows 1..3 they drive over it
                    // and its three cells turn wild (the map marks them 1)
                    if (Cell(2, 1) != MineCar || Cell(2, 3) != MineCar) return null;
                    for (int row = 1; row <= 3; row++)
                    {
                        f.Map[row - 1, 2] = 1;
                        Wild(2, row);
                    }
                    return f;
                }
                case 33:
                {
                    // G33 panda: the big panda drops wilds on some of the four rows shown; FortunePandaFeatureRemote reads
                    // them from feature_reels.feature_map[0].value, a row per reel row from the bottom up, a code per reel
                    if (rng.NextDouble() >= PandaChance) return null;
                    f = new FeatureResult(buffer, 4);
                    int drops = 1 + rng.Next(4);
                    foreach (int cell in Enumerable.Range(0, 20).OrderBy(_ => rng.Next()).Take(drops))
                    {
                        int w = cell / 4, row = 1 + cell % 4;
                        f.Map[row - 1, w] = wild;
                        f.After[w * per + row] = wild;
                    }
                    var value = Js.List(Enumerable.Range(0, 4).Select(i => (JsonNode)Js.Ints(Enumerable.Range(0, 5).Select(w => f.Map[3 - i, w]))));
                    f.Fields["feature_reels"] = new JsonObject { ["feature_map"] = new JsonArray { new JsonObject { ["value"] = value } } };
                    return f;
                }
                case 34:
                {
                    // G34 knives: zombie animals (codes 20..24) in rows 1..3 may be knifed; the map holds the
                    // animal's code on a knifed cell, and the cell becomes a wild
                    var animals = new List<(int W, int Row)>();
                    for (int w = 0; w < 5; w++)
                        for (int row = 1; row <= 3; row++)
                            if (Cell(w, row) >= ZombieMin && Cell(w, row) <= ZombieMax) animals.Add((w, row));
                    if (animals.Count == 0 || rng.NextDouble() >= KnifeChance) return null;
                    var knifed = animals.Where(_ => rng.NextDouble() < 0.5).ToList();
                    if (knifed.Count == 0) knifed.Add(animals[rng.Next(animals.Count)]);
                    foreach (var (w, row) in knifed)
                    {
                        f.Map[row - 1, w] = Cell(w, row);
                        Wild(w, row);
                    }
                    return f;
                }
                default:
                    return null;
            }
        }

        /// <summary>What the spin's feature leaves for the next spins (G11's kept wilds with spins left).</summary>
        public static void Keep(SlotSession s, FeatureResult f)
        {
            s.Sticky = f?.Sticky == null ? new Dictionary<int, int>() : f.Sticky.Where(k => k.Value > 0).ToDictionary(k => k.Key, k => k.Value);
        }
    }
}
