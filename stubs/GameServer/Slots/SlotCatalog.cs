// Stand-in for the game's servers: the slot titles and their reel strips, pay lines and pay tables, read from the game's own G*_DataSet classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GameServer.Slots
{
    /// <summary>How a title lays its result out (the client's GameData.moduleType).</summary>
    internal enum Layout { Default = 0, Ver2 = 1, Grid = 2 }

    /// <summary>One title's fixed rules, as its DataSet class holds them.</summary>
    internal sealed class ReelSet
    {
        public Layout Layout;
        public int Reels;                 // strips drawn (5, or 15 cells on a grid)
        public int SymbolsPerReel;        // codes taken per strip (5, 6 or 3)
        public int Rows;                  // rows of the grid the lines run over (5 / 6 / 3)
        public int Columns = 5;
        public byte[,] Strips;            // [strip, position]
        public int StripLength;
        public int[,] Lines;              // [line, column] -> row
        public int LinesMax;
        public Dictionary<int, int[]> Odds = new Dictionary<int, int[]>();   // symbol -> odds by count-1
        public int WildId = 1, ScatterId = 2, BonusId = 3;
        public bool Bilateral;

        /// <summary>The code shown at (row, column) of a result buffer.</summary>
        public int At(int[] buffer, int row, int col) => Layout == Layout.Grid
            ? buffer[(col * 3 + row) * SymbolsPerReel + SymbolsPerReel / 2]
            : buffer[col * SymbolsPerReel + row];

        /// <summary>The rows a player sees (the line tables' row numbers).</summary>
        public IEnumerable<int> VisibleRows => Layout switch
        {
            Layout.Grid => new[] { 0, 1, 2 },
            Layout.Ver2 => Enumerable.Range(1, SymbolsPerReel - 2),
            _ => new[] { 1, 2, 3 },
        };

        public int OddsFor(int symbol, int count)
        {
            if (count < 1 || !Odds.TryGetValue(symbol, out var o) || count > o.Length) return 0;
            return o[count - 1];
        }
    }

    internal static class SlotCatalog
    {
        static readonly object Sync = new object();
        static Assembly _configured;
        static readonly Dictionary<int, ReelSet> Cache = new Dictionary<int, ReelSet>();

        /// <summary>Why the last title failed to load (for diagnosis).</summary>

        /// <summary>game_id (machine index + 1) → the DataSet class of the title, as GameConfig names the scenes.</summary>
        public static readonly Dictionary<int, string> DataSets = new Dictionary<int, string>
        {
            [1] = "G01_DataSet", [2] = "G02_DataSet", [3] = "G03_DataSet", [4] = "G04_DataSet", [5] = "G05_DataSet",
            [8] = "G08_DataSet", [9] = "G09_DataSet", [10] = "G10_DataSet", [11] = "G11_DataSet", [12] = "G12_DataSet",
            [13] = "G13_DataSet", [15] = "G15_DataSet", [16] = "G16_DataSet", [17] = "G17_DataSet", [18] = "G18_DataSet",
            [20] = "Wedding_DataSet", [22] = "Robin_DataSet", [23] = "G23_DataSet", [24] = "Xmas_DataSet",
            [25] = "Halloween_DataSet", [26] = "G26_DataSet", [27] = "Gladitor_DataSet", [32] = "G32_DataSet",
            [33] = "G33_DataSet", [35] = "G35_DataSet", [37] = "G37_DataSet", [38] = "G38_DataSet",
            [6] = "G06_DataSet", [14] = "G14_DataSet", [19] = "G19_DataSet", [21] = "G21_DataSet", [28] = "G28_DataSet",
            [29] = "G29_DataSet", [30] = "G30_DataSet", [31] = "G31_DataSet", [34] = "G34_DataSet", [36] = "G36_DataSet",
            [42] = "G42_DataSet", [47] = "G47_DataSet",
        };

        /// <summary>The titles GameConfig maps to a main-game scene (game_id = index + 1).</summary>
        public static readonly int[] AllGameIds = Enumerable.Range(1, 40).Where(i => i != 41).Concat(new[] { 42, 45, 46, 47, 48 }).ToArray();

        /// <summary>
        /// Titles whose bonus-game scene (GameConfig) holds a bonus game. G07, G12, G14, G17, G22, G23, G26, G29 and G35 name
        /// a scene that holds none in the project (G29 and G35 only some of its parts), so their bonus symbols start nothing.
        /// </summary>
        public static readonly HashSet<int> BonusScenes = new HashSet<int> { 1, 2, 3, 4, 5, 6, 8, 9, 11, 13, 15, 16, 18, 19, 21, 25, 27, 30, 37 };

        /// <summary>Titles with a fever game (G47's egg pick runs as its fever).</summary>
        public static readonly HashSet<int> FeverGames = new HashSet<int> { 10, 12, 18, 19, 21, 22, 24, 26, 27, 28, 30, 31, 32, 33, 34, 35, 38, GoldenHen.GameId };

        /// <summary>Titles with free spins.</summary>
        public static readonly HashSet<int> FreeGames = new HashSet<int> { 20, 21, 28, 32, 42 };

        /// <summary>Titles with an in-reel feature.</summary>
        public static readonly HashSet<int> FeatureGames = new HashSet<int> { 5, 8, 9, 11, 20, 21, 23, 31, 33, 34 };

        static readonly Dictionary<int, Layout> Layouts = new Dictionary<int, Layout>
        {
            [31] = Layout.Ver2, [32] = Layout.Ver2, [33] = Layout.Ver2, [38] = Layout.Ver2, [42] = Layout.Ver2, [47] = Layout.Ver2,
            [35] = Layout.Grid, [37] = Layout.Grid,
        };

        /// <summary>The Ver2 titles of five codes a reel (rows 1 to 3 in view) instead of six.</summary>
        static readonly HashSet<int> Ver2FiveCodes = new HashSet<int> { 31, 47 };

        public static void Init(Assembly configured)
        {
            lock (Sync) _configured = configured;
        }

        static Assembly GameAssembly()
        {
            if (_configured != null) return _configured;
            var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Assembly-CSharp");
            if (loaded != null) return loaded;
            try { return Assembly.Load(new AssemblyName("Assembly-CSharp")); }
            catch (Exception) { return null; }
        }

        /// <summary>The title's rules, or null when its DataSet class is not in the game's build.</summary>
        public static ReelSet Get(int gameId)
        {
            lock (Sync)
            {
                if (Cache.TryGetValue(gameId, out var cached)) return cached;
                ReelSet set = null;
                if (DataSets.TryGetValue(gameId, out var name))
                {
                    var asm = GameAssembly();
                    var type = asm?.GetType(name);
                    if (type != null)
                    {
                        try { set = Load(gameId, type, asm); }
                        catch (Exception) { set = null; }
                    }
                }
                if (set != null) Cache[gameId] = set;
                return set;
            }
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Runs the DataSet's own table setters (SetBingoLineTable, SetPayTable, SetSymbolIndex,
        /// SetClientReelData) on a private GameSceneData, so nothing the running client shares is touched.
        /// </summary>
        static ReelSet Load(int gameId, Type type, Assembly asm)
        {
            var sceneType = asm.GetType("GameSceneData");
            if (sceneType == null) return null;
            object dataSet = Activator.CreateInstance(type, true);

            var lineField = type.GetField("iBingoSymbol", Any);
            var symbolField = type.GetField("m_SymbolIndex", Any);
            var lineTable = lineField?.GetValue(lineField.IsStatic ? null : dataSet) as int[,];
            var symbols = symbolField?.GetValue(symbolField.IsStatic ? null : dataSet) as int[];
            if (lineTable == null || symbols == null) return null;

            var layout = Layouts.TryGetValue(gameId, out var l) ? l : Layout.Default;
            object scene = Activator.CreateInstance(sceneType, true);
            void SetF(string f, object v) => sceneType.GetField(f, Any)?.SetValue(scene, v);
            object GetF(string f) => sceneType.GetField(f, Any)?.GetValue(scene);

            SetF("LinesMax", lineTable.GetLength(0));
            SetF("Lines", lineTable.GetLength(0));
            SetF("WheelAmout", 5);
            type.GetField("_sceneData", Any)?.SetValue(dataSet, scene);

            void Call(string method)
            {
                var m = type.GetMethod(method, Any, null, Type.EmptyTypes, null);
                m?.Invoke(dataSet, null);
            }

            Call("SetBingoLineTable");
            // The pay table fills a fixed number of slots; the symbol index copies m_SymbolIndex.
            bool payDone = false;
            for (int kinds = Math.Max(symbols.Length, 3); kinds <= 40 && !payDone; kinds++)
            {
                SetF("TotalOfSymbolKind", kinds);
                try { Call("SetPayTable"); payDone = true; }
                catch (TargetInvocationException) { }
            }
            SetF("TotalOfSymbolKind", symbols.Length);
            try { Call("SetSymbolIndex"); } catch (TargetInvocationException) { }
            Call("SetClientReelData");

            var strips = GetF("AllReelDataTable") as byte[,];
            if (strips == null) return null;
            var set = new ReelSet
            {
                Layout = layout,
                Strips = strips,
                StripLength = strips.GetLength(1),
                Lines = (GetF("BingoLineTable") as int[,]) ?? lineTable,
                LinesMax = lineTable.GetLength(0),
                WildId = (int)GetF("SymbolWildID"),
                ScatterId = (int)GetF("SymbolScatterID"),
                BonusId = (int)GetF("SymbolBonusID"),
                Bilateral = layout == Layout.Grid,
            };
            int reelDataMax = GetF("ReelDataMax") is int rdm && rdm > 0 ? rdm : set.StripLength;
            set.StripLength = Math.Min(set.StripLength, reelDataMax);
            switch (layout)
            {
                case Layout.Ver2: set.Reels = 5; set.SymbolsPerReel = set.Rows = Ver2FiveCodes.Contains(gameId) ? 5 : 6; break;
                case Layout.Grid: set.Reels = 15; set.SymbolsPerReel = 3; set.Rows = 3; break;
                default: set.Reels = 5; set.SymbolsPerReel = 5; set.Rows = 5; break;
            }
            set.Reels = Math.Min(set.Reels, strips.GetLength(0));

            if (GetF("PayTable") is Array pay)
            {
                foreach (var entry in pay)
                {
                    if (entry == null) continue;
                    var et = entry.GetType();
                    int id = (int)et.GetField("iID").GetValue(entry);
                    var odds = et.GetField("iOdds").GetValue(entry) as int[];
                    if (odds != null && !set.Odds.ContainsKey(id)) set.Odds[id] = odds;
                }
            }
            return set;
        }
    }
}
