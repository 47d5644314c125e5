// Stand-in for the game's servers: each title's fever game, answered in the keys and fever_id kinds its fever class reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// G10 Alice (G10_FeverGameNew): Alice crosses the reels from the right in five jumps, standing on each reel she
    /// lands on as a wild (rows 1..3) while the reels spin. Her jumps are won at clock stages (at most four): the
    /// player picks one of three clocks, each showing 1..3 jumps; the last stage gives what is left. The opening (-1)
    /// and the recovery map are fever_id 5 / 3 {0 jumps made, 1 stages played, 2 total win, 9 jumps left}; a pick
    /// (the clock 0..2, while no jump is left) fever_id 6 {3 the picked number, 4 the three clocks' numbers, 1, 2, 9};
    /// a jump fever_id 2 (4 the last) {5 reels, 6 lines, 7 spin win, 8 Alice's reel, 0, 2, 9}.
    /// </summary>
    internal sealed class AliceFever : FeverGame
    {
        const int Jumps = 5, Stages = 4;
        int _jumps, _stages, _left;

        JsonArray State() => new JsonArray { Int(0, _jumps), Int(1, _stages), Float(2, Win), Int(9, _left) };

        public override JsonArray OpeningMap() => State();

        public override void AddSpins(int n) { }

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (choose < 0) return (Started ? 3 : 5, State());
            Started = true;
            var map = State();
            if (_left == 0)
            {
                // a clock picked: its number is the jumps it gives; the last stage gives the rest
                var numbers = Enumerable.Range(0, 3).Select(_ => rng.Next(1, 4)).ToArray();
                int pick = Math.Clamp(choose, 0, 2);
                _stages++;
                numbers[pick] = _stages >= Stages ? Jumps - _jumps : Math.Min(numbers[pick], Jumps - _jumps);
                _left = numbers[pick];
                map = State();
                map.Add(Int(3, _left));
                map.Add(Ints(4, Js.Ints(numbers)));
                return (6, map);
            }
            _left--;
            _jumps++;
            int reel = Jumps - _jumps;
            View = Draw(rng);
            for (int row = 1; row <= 3; row++) View[reel * Set.SymbolsPerReel + row] = Set.WildId;
            Win += Pay(View);
            finished = _jumps >= Jumps;
            map = State();
            map.Add(Ints(5, Columns(View)));
            map.Add(Ints(6, BingoLines(LastLines)));
            map.Add(Float(7, LastWin));
            map.Add(Int(8, reel));
            return (finished ? 4 : 2, map);
        }
    }

    /// <summary>
    /// G12 GodOfWild (GodOfWild_FeverGame): three respins. The fever symbols (code 1) in the middle 3×3 stay
    /// locked as wilds, and each one that lands there joins them. The first request (any choice) answers the
    /// spin's view with 3 respins (the class starts its round on a count of 3); each next one respins.
    /// fever_id 1 = a level, 4 = the last; {1 reels, 2 locked cells (1 = locked, flat per reel), 3 lines,
    /// 4 spin win, 5 total win, 6 respins left, 7 line bet}; the recovery map (fever_id 3) has the same keys.
    /// </summary>
    internal sealed class GodOfWildFever : FeverGame
    {
        const int FeverSymbol = 1, Respins = 3;
        static bool Middle(int cell) => cell / 5 >= 1 && cell / 5 <= 3 && cell % 5 >= 1 && cell % 5 <= 3;
        bool Locked(int cell) => Middle(cell) && View[cell] == FeverSymbol;

        protected override void Init(Random rng) { Left = Total = Respins; }

        public override JsonArray OpeningMap() => Map();

        JsonArray Map() => new JsonArray
        {
            Ints(1, Columns(View)),
            Ints(2, Columns(Enumerable.Range(0, View.Length).Select(c => Locked(c) ? 1 : -1).ToArray())),
            Ints(3, BingoLines(LastLines)),
            Float(4, LastWin),
            Float(5, Win),
            Int(6, Left),
            Float(7, BetPerLine),
        };

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (!Started)
            {
                Started = true;
                return (1, Map());
            }
            if (Left > 0)
            {
                Left--;
                View = Draw(rng, Locked);
                Win += Pay(View, FeverSymbol);
            }
            finished = Left == 0;
            return (finished ? 4 : 1, Map());
        }
    }

    /// <summary>
    /// G26 ChineseNewYear (NewYearFeverCore): two spins a fever symbol (code 4) that started it. The fever symbols in
    /// the middle rows stay locked as wilds, and each one that lands there joins them. The opening request (-1)
    /// answers fever_id 5 {6 spins, 7 total spins, 99 the reels' strips}; each spin fever_id 2 (4 the last)
    /// {1 reels, 2 locked cells (1 = locked, flat per reel), 3 lines, 4 spin win, 5 total win, 6 spins left, 7 total
    /// spins}; the recovery map has the reels, locks, total win, spins and strips.
    /// </summary>
    internal sealed class NewYearFever : FeverGame
    {
        const int FeverSymbol = 4;
        bool Locked(int cell) => cell % 5 >= 1 && cell % 5 <= 3 && View[cell] == FeverSymbol;

        protected override void Init(Random rng) { Left = Total = 2 * Math.Max(5, Triggers); }

        JsonArray Locks() => Columns(Enumerable.Range(0, View.Length).Select(c => Locked(c) ? 1 : -1).ToArray());

        public override JsonArray OpeningMap() => new JsonArray
        {
            Ints(1, Columns(View)), Ints(2, Locks()), Float(5, Win), Int(6, Left), Int(7, Total), Ints(99, Strips(Set)),
        };

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (choose < 0) return (5, new JsonArray { Int(6, Left), Int(7, Total), Ints(99, Strips(Set)) });
            Started = true;
            if (Left > 0)
            {
                Left--;
                View = Draw(rng, Locked);
                Win += Pay(View, FeverSymbol);
            }
            finished = Left == 0;
            return (finished ? 4 : 2, new JsonArray
            {
                Ints(1, Columns(View)), Ints(2, Locks()), Ints(3, BingoLines(LastLines)), Float(4, LastWin), Float(5, Win), Int(6, Left), Int(7, Total),
            });
        }
    }

    /// <summary>
    /// G21 AladdinGod (AladdinFeverCore): the three fever symbols (code 2 on reels 0, 2, 4) stand as boxes, the first of
    /// which the class opens itself; it leads to nine cards, one the player picks: its symbol (10..18) is the chosen
    /// card of ten free spins. In a spin, a chosen symbol shown on three or more reels turns every cell shown of those
    /// reels into its card, which then pays on every line for the reels it covers (side by side or not) as well. The opening (-1)
    /// answers fever_id 5 {0 the boxes (reel * 3 + 3 - row), 7 spins}; the box fever_id 2 {1 step 1, 2 its value (-1:
    /// the cards), 3 the three boxes' values, 7, 17 the value not chosen}; the card {1 step 2, 4 its symbol, 5 the nine
    /// cards, 6 spins left, 7, 99 the strips}; a spin (4 the last) {1 step 3, 6, 7, 8 first win, 9 second win, 10 reels,
    /// 11 the cells turned (1), 12 first lines, 13 second lines, 14 total win, 15 lines, 16 line bet}. Reels and cells
    /// go each reel bottom row first and line rows as 4 - row, as AladdinFeverData reads them. The recovery map gives
    /// the step to go on from (1 open the box, 2 pick a card, 3 spin) with the keys that step reads.
    /// </summary>
    internal sealed class AladdinFever : FeverGame
    {
        const int Spins = 10, Box = 2;
        int _step, _symbol = 10;
        int[] _boxes, _cards = Enumerable.Range(10, 9).ToArray(), _change;
        double _first, _second;
        List<LineWin> _firstLines = new List<LineWin>(), _secondLines = new List<LineWin>();

        protected override void Init(Random rng)
        {
            Left = Total = Spins;
            // the box of each fever symbol on reels 0, 2 and 4 (the class shows the symbol back at row 3 - box % 3)
            _boxes = new[] { 0, 2, 4 }.Select(w =>
            {
                int row = Enumerable.Range(1, 3).Where(r => View[w * Set.SymbolsPerReel + r] == Box).DefaultIfEmpty(2).First();
                return w * 3 + 3 - row;
            }).ToArray();
            _change = new int[View.Length];
        }

        public override JsonArray OpeningMap()
        {
            var map = new JsonArray { Ints(0, Js.Ints(_boxes)), Int(1, Math.Min(_step + 1, 3)), Int(2, -1), Ints(3, Js.Ints(new[] { -1, -1, -1 })), Int(7, Total), Float(17, 0) };
            if (_step < 2) return map;
            map.Add(Int(4, _symbol));
            map.Add(Ints(5, Js.Ints(_cards)));
            map.Add(Int(6, Left));
            map.Add(Float(14, Win));
            map.Add(Ints(99, Strips(Set)));
            return map;
        }

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (!Started && choose < 0)
            {
                Started = true;
                return (5, new JsonArray { Ints(0, Js.Ints(_boxes)), Int(7, Total) });
            }
            Started = true;
            if (_step == 0)
            {
                _step = 1;
                return (2, new JsonArray { Int(1, 1), Int(2, -1), Ints(3, Js.Ints(new[] { -1, -1, -1 })), Int(7, Total), Float(17, 0) });
            }
            if (_step == 1)
            {
                _step = 2;
                _cards = _cards.OrderBy(_ => rng.Next()).ToArray();
                _symbol = _cards[Math.Clamp(choose, 0, _cards.Length - 1)];
                return (2, new JsonArray { Int(1, 2), Int(4, _symbol), Ints(5, Js.Ints(_cards)), Int(6, Left), Int(7, Total), Ints(99, Strips(Set)) });
            }
            _step = 3;
            int per = Set.SymbolsPerReel, tries = 0;
            List<int> reels;
            do
            {
                View = Draw(rng);
                reels = Enumerable.Range(0, Set.Reels).Where(w => Enumerable.Range(1, 3).Any(r => View[w * per + r] == _symbol)).ToList();
            }
            while (Forced && reels.Count < 3 && ++tries < 5000);   // a test's forced spin is drawn until the card turns cells
            _first = Pay(View);
            _firstLines = LastLines;
            _change = new int[View.Length];
            _second = 0;
            _secondLines = new List<LineWin>();
            if (reels.Count >= 3)
            {
                foreach (int w in reels)
                    for (int r = 1; r <= 3; r++) _change[w * per + r] = 1;
                // the card pays on every line on the reels it covers, side by side or not
                int odds = Set.OddsFor(_symbol, reels.Count);
                if (odds > 0)
                    _secondLines = Enumerable.Range(0, Math.Min(Lines, Set.LinesMax)).Select(i => new LineWin
                    {
                        Line = i, Win = BetPerLine * odds,
                        Rows = Enumerable.Range(0, Set.Reels).Select(w => reels.Contains(w) ? Set.Lines[i, w] : -1).ToArray(),
                    }).ToList();
                _second = _secondLines.Sum(l => l.Win);
            }
            Win += _first + _second;
            Left--;
            finished = Left <= 0;
            return (finished ? 4 : 2, new JsonArray
            {
                Int(1, 3), Int(6, Left), Int(7, Total), Float(8, _first), Float(9, _second), Ints(10, Columns(View, true)), Ints(11, Columns(_change, true)),
                Ints(12, BingoLines(_firstLines, r => 4 - r)), Ints(13, BingoLines(_secondLines, r => 4 - r)), Float(14, Win), Int(15, Lines), Float(16, BetPerLine),
            });
        }
    }

    /// <summary>A fever game whose title is not answered yet: respins on the title's reels (no locks).</summary>
    internal sealed class RespinFever : FeverGame
    {
        protected override void Init(Random rng) { Left = Total = 5; }

        public override JsonArray OpeningMap() => new JsonArray { Int(0, Left), Float(1, Win) };

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            Started = true;
            if (Left > 0) { Left--; View = Draw(rng); Win += Pay(View); }
            finished = Left == 0;
            return (finished ? 4 : 2, new JsonArray { Ints(1, Columns(View)), Ints(3, BingoLines(LastLines)), Float(4, LastWin), Float(5, Win), Int(6, Left) });
        }
    }

    /// <summary>
    /// G19 CandyShop (CandyShopFeverGame): five free spins at a multiplier of 1; each candy key (code 4) in rows 1..3
    /// opens a jar: 1..2 spins more (type 1), +1 to the multiplier (type 2) or 1..5 times the bet (type 3); the lines
    /// pay times the multiplier. The first request answers fever_id 5 {0 multiplier, 1 spins, 2 total win, 3 jars,
    /// 8 spins given, 99 the strips}; a spin 2 (4 the last) {0, 1, 2, 3 reels, 4 lines, 5 each key's jar as "type" +
    /// "value", 6 the spin's line win}; reels and jars go each reel bottom row first, as the class reads them.
    /// </summary>
    internal sealed class CandyFever : FeverGame
    {
        const int Spins = 5, Key = 4;
        int _rate = 1;

        protected override void Init(Random rng) { Left = Total = Spins; }

        public override JsonArray OpeningMap() => new JsonArray { Int(0, _rate), Int(1, Left), Float(2, Win), Int(3, 3), Int(8, Total), Ints(99, Strips(Set)) };

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (!Started)
            {
                Started = true;
                return (5, OpeningMap());
            }
            View = Draw(rng);
            var jars = new string[View.Length];
            for (int c = 0; c < View.Length; c++)
            {
                int row = c % Set.SymbolsPerReel;
                jars[c] = "0";
                if (row < 1 || row > 3 || View[c] != Key) continue;
                int type = 1 + rng.Next(3), value = type == 1 ? 1 + rng.Next(2) : type == 2 ? 1 : 1 + rng.Next(5);
                jars[c] = type.ToString() + value;
                if (type == 1) { Left += value; Total += value; }
                else if (type == 2) _rate += value;
                else Win += value * TotalBet;
            }
            Win += Pay(View, -1, _rate);
            Left--;
            finished = Left <= 0;
            var bottomFirst = Enumerable.Range(0, Set.Reels).Select(r => (JsonNode)Js.Strs(Enumerable.Range(0, Set.SymbolsPerReel).Reverse().Select(i => jars[r * Set.SymbolsPerReel + i])));
            return (finished ? 4 : 2, new JsonArray
            {
                Int(0, _rate), Int(1, Left), Float(2, Win), Ints(3, Columns(View, true)), Ints(4, BingoLines(LastLines)), Ints(5, Js.List(bottomFirst)), Float(6, LastWin),
            });
        }
    }

    /// <summary>
    /// G22 RobinHood (RobinHoodFeverGame): the rows shown (reel * 3 + row from the bottom) are played as disks. The
    /// bonus symbols that started it become arrows (4 cross, 5 X, 6 box); each step the arrows turn their pattern
    /// wild (code 1), the lines pay, the paid cells fade and each reel's survivors fall, topped up from its strip
    /// (a bonus drawn there is a new arrow), until a step pays nothing (at most ten steps). The opening (-1) and the
    /// recovery map are fever_id 5 / 3 {1 cells, 6 total win}; a step fever_id 2 (4 the last) {1 cells after the
    /// wilds, 2 arrows [cell, type], 3 wild cells, 4 lines, 5 step win, 6 total win, 7 faded cells, 8 three codes a
    /// reel that fall in, lowest first, 9 over}.
    /// </summary>
    internal sealed class RobinHoodFever : FeverGame
    {
        const int Rows = 3, Wild = 1, MaxSteps = 10;
        static readonly int[] Arrows = { 4, 5, 6 };
        int[] _cells;
        int _steps;

        static IEnumerable<(int, int)> Pattern(int type) => type switch
        {
            4 => new[] { (0, 0), (1, 0), (-1, 0), (0, 1), (0, -1) },
            5 => new[] { (0, 0), (1, 1), (-1, -1), (1, -1), (-1, 1) },
            _ => from dx in new[] { -1, 0, 1 } from dy in new[] { -1, 0, 1 } select (dx, dy),
        };

        int Code(int code, Random rng) => code == Set.BonusId ? Arrows[rng.Next(Arrows.Length)] : code;

        protected override void Init(Random rng)
        {
            _cells = new int[Set.Reels * Rows];
            for (int c = 0; c < _cells.Length; c++) _cells[c] = Code(View[c / Rows * Set.SymbolsPerReel + Rows - c % Rows], rng);
        }

        public override JsonArray OpeningMap() => new JsonArray { Ints(1, Js.Ints(_cells)), Float(6, Win) };

        public override void AddSpins(int n) { }

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (choose < 0) return (Started ? 3 : 5, OpeningMap());
            Started = true;
            _steps++;
            // the arrows spread their wilds
            var arrows = Enumerable.Range(0, _cells.Length).Where(c => Arrows.Contains(_cells[c])).ToList();
            var wilds = new SortedSet<int>();
            foreach (int a in arrows)
                foreach (var (dx, dy) in Pattern(_cells[a]))
                {
                    int reel = a / Rows + dx, row = a % Rows + dy;
                    if (reel >= 0 && reel < Set.Reels && row >= 0 && row < Rows) wilds.Add(reel * Rows + row);
                }
            var effects = Js.List(arrows.Select(a => (JsonNode)Js.Ints(new[] { a, _cells[a] })));
            foreach (int w in wilds) _cells[w] = Wild;
            var shown = (int[])_cells.Clone();

            // the lines over rows 1..3 of the reels
            var buffer = new int[Set.Reels * Set.SymbolsPerReel];
            for (int c = 0; c < _cells.Length; c++) buffer[c / Rows * Set.SymbolsPerReel + Rows - c % Rows] = _cells[c];
            Win += Pay(buffer);
            var fades = LastLines.SelectMany(l => l.Rows.Select((row, reel) => row < 0 ? -1 : reel * Rows + Rows - row)).Where(c => c >= 0).Distinct().OrderBy(c => c).ToList();

            // the paid cells fade and the reels are topped up from their strips
            var prepare = new List<int>();
            for (int reel = 0; reel < Set.Reels; reel++)
            {
                var column = Enumerable.Range(0, Rows).Where(row => !fades.Contains(reel * Rows + row)).Select(row => _cells[reel * Rows + row]).ToList();
                int start = rng.Next(Set.StripLength);
                var drop = Enumerable.Range(0, Rows).Select(i => Code(Set.Strips[reel, (start + i) % Set.StripLength], rng)).ToArray();
                prepare.AddRange(drop);
                column.AddRange(drop.Take(Rows - column.Count));
                for (int row = 0; row < Rows; row++) _cells[reel * Rows + row] = column[row];
            }
            bool over = LastWin <= 0 || _steps >= MaxSteps;
            finished = over;
            return (over ? 4 : 2, new JsonArray
            {
                Ints(1, Js.Ints(shown)), Ints(2, effects), Ints(3, Js.Ints(wilds)), Ints(4, BingoLines(LastLines)),
                Float(5, LastWin), Float(6, Win), Ints(7, Js.Ints(fades)), Ints(8, Js.Ints(prepare)), Bool(9, over),
            });
        }
    }

    /// <summary>
    /// G31 IntoTheMine (G31_FeverGameHost): the diamonds (code 2) in view lock, each worth 1, 2, 3, 5 or 10 times the
    /// bet; three respins, and each new diamond locks too and gives the three respins back; all fifteen cells locked
    /// end it with 50 times the bet more. The opening (-1) and the recovery map are fever_id 5 / 3, a respin 2 (4 the
    /// last): {1 reels, 2 locked cells (1, flat per reel), 3 each locked cell's amount, 4 the respin's win, 5 total
    /// win, 6 respins left}.
    /// </summary>
    internal sealed class MineFever : FeverGame
    {
        const int Diamond = 2, Respins = 3;
        static readonly int[] Times = { 1, 2, 3, 5, 10 };
        int[] _values;

        bool Shown(int cell) => cell % Set.SymbolsPerReel >= 1 && cell % Set.SymbolsPerReel <= 3;
        bool Locked(int cell) => _values[cell] > 0;

        int LockNew(Random rng)
        {
            int total = 0;
            for (int c = 0; c < View.Length; c++)
                if (Shown(c) && View[c] == Diamond && !Locked(c)) total += _values[c] = (int)(TotalBet * Times[rng.Next(Times.Length)]);
            return total;
        }

        protected override void Init(Random rng)
        {
            _values = new int[View.Length];
            Win = LockNew(rng);
            Left = Total = Respins;
        }

        JsonArray Map() => new JsonArray
        {
            Ints(1, Columns(View)), Ints(2, Columns(_values.Select(v => v > 0 ? 1 : 0).ToArray())), Ints(3, Columns(_values)),
            Float(4, LastWin), Float(5, Win), Int(6, Left),
        };

        public override JsonArray OpeningMap() => Map();

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (choose < 0) return (Started ? 3 : 5, Map());
            Started = true;
            Left--;
            View = Draw(rng, Locked);
            LastWin = LockNew(rng);
            if (LastWin > 0) Left = Respins;
            if (Enumerable.Range(0, View.Length).Where(Shown).All(Locked))
            {
                LastWin += 50 * TotalBet;
                Left = 0;
            }
            Win += LastWin;
            finished = Left <= 0;
            return (finished ? 4 : 2, Map());
        }
    }

    /// <summary>
    /// G32 MonsterBuster (G32_FeverGame): the fever symbols (code 10) and wilds (1) in rows 1..4 lock; three respins,
    /// and each new one that lands there locks too and gives the three respins back; the last board pays its lines
    /// with the fever symbol as a wild. The opening (-1) is fever_id 5, a respin 2 (4 the last), the recovery map 3:
    /// {1 reels, 2 locked cells (their code, -1 elsewhere), 3 lines of the last board, 4 its win, 5 total win,
    /// 6 respins left, 7 free mode}; reels and locks go each reel bottom row first, as the class reads them back.
    /// </summary>
    internal sealed class MonsterBusterFever : FeverGame
    {
        const int FeverSymbol = 10, Respins = 3;
        bool Locked(int cell) => cell % Set.SymbolsPerReel >= 1 && cell % Set.SymbolsPerReel <= 4 && (View[cell] == FeverSymbol || View[cell] == Set.WildId);

        protected override void Init(Random rng) { Left = Total = Respins; }

        JsonArray Map() => new JsonArray
        {
            Ints(1, Columns(View, true)), Ints(2, Columns(Enumerable.Range(0, View.Length).Select(c => Locked(c) ? View[c] : -1).ToArray(), true)),
            Ints(3, BingoLines(LastLines)), Float(4, LastWin), Float(5, Win), Int(6, Left), Bool(7, false),
        };

        public override JsonArray OpeningMap() => Map();

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (choose < 0) return (Started ? 3 : 5, Map());
            Started = true;
            int locked = Enumerable.Range(0, View.Length).Count(Locked);
            View = Draw(rng, Locked);
            Left = Enumerable.Range(0, View.Length).Count(Locked) > locked ? Respins : Left - 1;
            if (Left <= 0) Win += Pay(View, FeverSymbol);
            finished = Left <= 0;
            return (finished ? 4 : 2, Map());
        }
    }

    /// <summary>
    /// G33 FortunePanda (FortunePandaFeverCore): free spins on the title's strips, before each of which the panda adds
    /// a wild (code 1) at place 3 of the strips of reels 1..4, so the wilds build up; three bonus symbols (code 3) in
    /// view give three spins more. The first request answers fever_id 5 {0 spins left, 1 spins, 4 reels, 6 total win,
    /// 15 wilds added, 99 the strips}; each next one (the class asks with -1 again) a spin, fever_id 2 (4 the last) {0
    /// spins left (the last: spins + 1, the count the class ends on), 1, 2 lines, 4 reels, 5 spin win, 6, 7 line bet, 8
    /// lines, 10 three bonus symbols, 15}; the recovery map fever_id 3 {0, 1, 3 reels, 6, 7, 8, 15, 99}. Reels go each
    /// reel bottom row first, and line rows as 5 - row, as the class reads them back.
    /// </summary>
    internal sealed class FortunePandaFever : FeverGame
    {
        const int Bonus = 3, Wild = 1, PandaPlace = 3;
        int _plus;

        protected override void Init(Random rng) { Left = Total = 5 + 2 * Math.Max(0, Triggers - 3); }

        public override JsonArray OpeningMap() => new JsonArray
        {
            Int(0, Left), Int(1, Total), Ints(3, Columns(View, true)), Float(6, Win), Float(7, BetPerLine), Int(8, Lines), Int(15, _plus), Ints(99, Strips(Set)),
        };

        public override void Resumed() => Started = true;   // the class resumes straight to its spins (asked with -1)

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (!Started)
            {
                Started = true;
                return (5, new JsonArray { Int(0, Left), Int(1, Total), Ints(4, Columns(View, true)), Float(6, Win), Int(15, _plus), Ints(99, Strips(Set)) });
            }
            // the panda's wilds on reels 1..4, then a draw of the strips they stand on
            _plus++;
            for (int r = 0; r < Set.Reels; r++)
            {
                var strip = Enumerable.Range(0, Set.StripLength).Select(i => (int)Set.Strips[r, i]).ToList();
                if (r > 0) strip.InsertRange(PandaPlace, Enumerable.Repeat(Wild, _plus));
                int start = rng.Next(strip.Count);
                for (int i = 0; i < Set.SymbolsPerReel; i++) View[r * Set.SymbolsPerReel + i] = strip[(start + i) % strip.Count];
            }
            Win += Pay(View);
            bool again = Enumerable.Range(0, View.Length).Count(c => c % Set.SymbolsPerReel >= 1 && c % Set.SymbolsPerReel <= 4 && View[c] == Bonus) >= 3;
            if (again) { Left += 3; Total += 3; }
            Left--;
            finished = Left <= 0;
            return (finished ? 4 : 2, new JsonArray
            {
                Int(0, finished ? Total + 1 : Left), Int(1, Total), Ints(2, BingoLines(LastLines, r => 5 - r)), Ints(4, Columns(View, true)),
                Float(5, LastWin), Float(6, Win), Float(7, BetPerLine), Int(8, Lines), Int(10, again ? 1 : 0), Int(15, _plus),
            });
        }
    }

    /// <summary>
    /// G38 Volcano (G38_Volcano_FeverGame): free spins whose wilds (code 1) in rows 1..4 stick for the rest of the
    /// fever; three bonus symbols (code 3) in view win five spins more (the fever again). The first request answers
    /// fever_id 5 with spin 0 (the class then asks for the first spin); each spin fever_id 2 (4 the last): {0 spins
    /// played, 1 spins, 2 lines, 3 reels, 4 the sticky wilds (1, each reel top row first), 5 spin win, 6 total win,
    /// 7 line bet, 8 lines, 10 fever again, 99 the strips}; the recovery map fever_id 3 has the same keys. Reels go
    /// each reel bottom row first, and line rows as 5 - row, as the class reads them back.
    /// </summary>
    internal sealed class VolcanoFever : FeverGame
    {
        const int Wild = 1, Bonus = 3, Again = 5;
        readonly HashSet<int> _sticky = new HashSet<int>();
        bool _again;

        bool Shown(int cell) => cell % Set.SymbolsPerReel >= 1 && cell % Set.SymbolsPerReel <= 4;

        protected override void Init(Random rng) { Left = Total = 10; }

        JsonArray Map() => new JsonArray
        {
            Int(0, Total - Left), Int(1, Total), Ints(2, BingoLines(LastLines, r => 5 - r)), Ints(3, Columns(View, true)),
            Ints(4, Columns(Enumerable.Range(0, View.Length).Select(c => _sticky.Contains(c) ? 1 : 0).ToArray())),
            Float(5, LastWin), Float(6, Win), Float(7, BetPerLine), Int(8, Lines), Bool(10, _again), Ints(99, Strips(Set)),
        };

        public override JsonArray OpeningMap() => Map();

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (!Started)
            {
                Started = true;
                Left = Total;
                return (5, Map());
            }
            View = Draw(rng);
            foreach (int c in _sticky) View[c] = Wild;
            for (int c = 0; c < View.Length; c++) if (Shown(c) && View[c] == Wild) _sticky.Add(c);
            Win += Pay(View);
            _again = Enumerable.Range(0, View.Length).Count(c => Shown(c) && View[c] == Bonus) >= 3;
            if (_again) { Left += Again; Total += Again; }
            Left--;
            finished = Left <= 0;
            return (finished ? 4 : 2, Map());
        }
    }

    /// <summary>
    /// G35 ThreeKingdoms (G35_FeverGame): the symbol on the four corners that started it locks there; the other cells
    /// respin, each one that shows the symbol locks too, and a respin that locks nothing ends it; the last board pays
    /// its lines, and all fifteen cells locked (the overall) pay 50 times the bet more. The opening (-1) is fever_id
    /// 5, a respin 2 (4 the last), the recovery map 3: {1 the cells' three codes each, 2 locked cells (the symbol, else
    /// -1: the recovery locks the cells that hold it), 3 tips,
    /// 4 lines, 5 total win, 6 the symbol, 7 overall, 8 line bet}.
    /// </summary>
    internal sealed class ThreeKingdomsFever : FeverGame
    {
        const int Cells = 15;
        int _symbol;
        bool _overall;

        int Mid(int cell) => View[cell * Set.SymbolsPerReel + Set.SymbolsPerReel / 2];
        bool Locked(int cell) => Mid(cell) == _symbol;

        protected override void Init(Random rng) { _symbol = Mid(0); }

        JsonArray Map() => new JsonArray
        {
            Ints(1, Js.List(Enumerable.Range(0, Cells).Select(c => (JsonNode)Js.Ints(View.Skip(c * Set.SymbolsPerReel).Take(Set.SymbolsPerReel))))),
            Ints(2, Js.Ints(Enumerable.Range(0, Cells).Select(c => Locked(c) ? _symbol : -1))), Ints(3, Js.Ints(new int[Cells])),
            Ints(4, BingoLines(LastLines)), Float(5, Win), Int(6, _symbol), Bool(7, _overall), Float(8, BetPerLine),
        };

        public override JsonArray OpeningMap() => Map();

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (choose < 0) return (Started ? 3 : 5, Map());
            Started = true;
            var locked = Enumerable.Range(0, Cells).Where(Locked).ToList();
            View = Draw(rng, i => locked.Contains(i / Set.SymbolsPerReel));
            int added = Enumerable.Range(0, Cells).Count(Locked) - locked.Count;
            _overall = Enumerable.Range(0, Cells).All(Locked);
            finished = added == 0 || _overall;
            if (finished) Win = Pay(View) + (_overall ? 50 * TotalBet : 0);
            return (finished ? 4 : 2, Map());
        }
    }

    /// <summary>
    /// G34 MaxBoxZombies (G34_FeverGame): three spins; every zombie animal (codes 20..24) in rows 1..3 is knifed into a
    /// wild before the lines pay, and the fever symbols of reels 2, 3, 4 (4, 5, 6) starting it again give three spins
    /// more. The opening (-1) is fever_id 5 {1 the spin's reels, 2 spins left, 5, 8}; a spin 2 (4 the last) {1 reels,
    /// 2 spins left, 3 lines, 4 spin win, 5 total win, 6 the knifed cells (rows 3 to 1, the animal's code or -1),
    /// 7 started again, 8 spins played}; the recovery map 3 {1, 2, 5}.
    /// </summary>
    internal sealed class ZombieFever : FeverGame
    {
        const int Spins = 3, AnimalMin = 20, AnimalMax = 24;

        protected override void Init(Random rng) { Left = Total = Spins; }

        public override JsonArray OpeningMap() => new JsonArray { Ints(1, Columns(View)), Int(2, Left), Float(5, Win), Int(8, Total - Left) };

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (choose < 0) return (Started ? 3 : 5, OpeningMap());
            Started = true;
            View = Draw(rng);
            var knifed = (int[])View.Clone();
            var map = new JsonArray();
            for (int row = 3; row >= 1; row--)
                map.Add(Js.Ints(Enumerable.Range(0, 5).Select(w =>
                {
                    int code = View[w * Set.SymbolsPerReel + row];
                    if (code < AnimalMin || code > AnimalMax) return -1;
                    knifed[w * Set.SymbolsPerReel + row] = Set.WildId;
                    return code;
                })));
            Win += Pay(knifed);
            bool again = FeverTriggers.Check(GameId, Set, View, null, out _);
            Left += again ? Spins - 1 : -1;
            Total += again ? Spins : 0;
            finished = Left <= 0;
            return (finished ? 4 : 2, new JsonArray
            {
                Ints(1, Columns(View)), Int(2, Left), Ints(3, BingoLines(LastLines)), Float(4, LastWin), Float(5, Win), Ints(6, map),
                Int(7, again ? 1 : 0), Int(8, Total - Left),
            });
        }
    }

    /// <summary>
    /// G28 Easter (Easter_FeverGame): a reel showing the fever symbol (code 4) in rows 1..3 (as IsHaveRespin counts) locks; the other reels respin
    /// while each respin locks another reel, and the last board pays its lines. The opening (-1) is fever_id 5, a
    /// respin 2 (4 the last), the recovery map 3: {1 reels, 2 the reels locked while it spun (five flags), 3 lines,
    /// 4 the feature's wilds (rows 3 to 1, -1: none), 5 the board's win, 6 total win}.
    /// </summary>
    internal sealed class EasterFever : FeverGame
    {
        const int FeverSymbol = 4;
        bool[] _locked;

        bool Shows(int reel) => Enumerable.Range(1, 3).Any(row => View[reel * Set.SymbolsPerReel + row] == FeverSymbol);

        protected override void Init(Random rng) { _locked = Enumerable.Range(0, 5).Select(Shows).ToArray(); }

        JsonArray Map(bool[] locked) => new JsonArray
        {
            Ints(1, Columns(View)), Ints(2, new JsonArray(locked.Select(l => (JsonNode)l).ToArray())), Ints(3, BingoLines(LastLines)),
            Ints(4, Js.List(Enumerable.Range(0, 3).Select(_ => (JsonNode)Js.Ints(Enumerable.Repeat(-1, 5))))), Float(5, LastWin), Float(6, Win),
        };

        public override JsonArray OpeningMap() => Map(_locked);

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (choose < 0) return (Started ? 3 : 5, Map(_locked));
            Started = true;
            var before = (bool[])_locked.Clone();
            View = Draw(rng, c => before[c / Set.SymbolsPerReel]);
            _locked = Enumerable.Range(0, 5).Select(r => before[r] || Shows(r)).ToArray();
            Win = Pay(View);
            finished = _locked.SequenceEqual(before) || _locked.All(l => l);
            return (finished ? 4 : 2, Map(before));
        }
    }

    /// <summary>
    /// G27 Gladiator (GladitorFeverMain): five spins ("lives"), each with two whole reels of wilds (code 1) drawn for it
    /// beforehand; three fever symbols (code 2) on the middle reels give three spins more (the fever again). The
    /// opening (-1) is fever_id 5 {0 spins left, 1 spins, 9 the strips, 11 the next spin's two wild reels}; a spin 2
    /// (4 the last) {0, 1, 2 total win, 3 reels, 4 reels after the swords, 5 lines, 10 fever again, 11}; the recovery
    /// map 3 {0, 1, 2, 6 reels, 7 line bet, 8 lines, 9, 11}.
    /// </summary>
    internal sealed class GladiatorFever : FeverGame
    {
        const int Spins = 5, Wild = 1, FeverSymbol = 2;
        int[] _wildReels;

        int[] WildReels(Random rng) => Enumerable.Range(0, 5).OrderBy(_ => rng.Next()).Take(2).ToArray();

        protected override void Init(Random rng)
        {
            Left = Total = Spins;
            _wildReels = WildReels(rng);
        }

        public override JsonArray OpeningMap() => new JsonArray
        {
            Int(0, Left), Int(1, Total), Int(2, (int)Win), Ints(6, Columns(View)), Float(7, BetPerLine), Int(8, Lines), Ints(9, Strips(Set)), Ints(11, Js.Ints(_wildReels)),
        };

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (choose < 0) return (Started ? 3 : 5, new JsonArray { Int(0, Left), Int(1, Total), Ints(9, Strips(Set)), Ints(11, Js.Ints(_wildReels)) });
            Started = true;
            View = Draw(rng);
            foreach (int r in _wildReels)
                for (int row = 0; row < Set.SymbolsPerReel; row++) View[r * Set.SymbolsPerReel + row] = Wild;
            Win += Math.Round(Pay(View));
            bool again = Enumerable.Range(1, 3).Sum(r => Enumerable.Range(1, 3).Count(row => View[r * Set.SymbolsPerReel + row] == FeverSymbol)) >= 3;
            Left += again ? 2 : -1;
            Total += again ? 3 : 0;
            _wildReels = WildReels(rng);
            finished = Left <= 0;
            return (finished ? 4 : 2, new JsonArray
            {
                Int(0, Left), Int(1, Total), Int(2, (int)Win), Ints(3, Columns(View)), Ints(4, Columns(View)), Ints(5, BingoLines(LastLines)),
                Int(10, again ? 1 : 0), Ints(11, Js.Ints(_wildReels)),
            });
        }
    }

    /// <summary>
    /// G30 ThreePigs (ThreePigsMgFeverMainControl): the player buys each spin, the n-th since the class entered the
    /// fever at n times the bet (its m_iFeverCnt), or pays it with a props item (free, and not counted); the wilds and
    /// fever symbols (codes 1, 2) of rows 1..3 lock as wilds, and a spin that locks nothing more (or locks every cell) ends it,
    /// paying the board's lines; unlocking (999) ends it at once. The first request answers fever_id 5 {4 the locked
    /// cells (1, each reel's five cells)}; a spin 2 while it goes on, 4 when it ends: {2 total win, 3 reels, 4, 5
    /// lines}; the recovery map 3 {3, 4}.
    /// </summary>
    internal sealed class ThreePigsFever : FeverGame
    {
        const int Wild = 1, FeverSymbol = 2, Unlock = 999;
        bool Shown(int cell) => cell % Set.SymbolsPerReel >= 1 && cell % Set.SymbolsPerReel <= 3;
        bool Locked(int cell) => Shown(cell) && View[cell] == Wild;

        void Lock() { for (int c = 0; c < View.Length; c++) if (Shown(c) && View[c] == FeverSymbol) View[c] = Wild; }

        protected override void Init(Random rng) => Lock();

        JsonArray Locks() => Columns(Enumerable.Range(0, View.Length).Select(c => Locked(c) ? 1 : 0).ToArray());

        public override JsonArray OpeningMap() => new JsonArray { Ints(3, Columns(View)), Ints(4, Locks()) };

        int _bought;   // the spins bought since the class entered the fever (it counts again from one on a resume)

        public override void Resumed() { Started = true; _bought = 0; }   // the class resumes straight to its spins

        public override double Cost(int choose) => Started && choose != Unlock ? TotalBet * (_bought + 1) : 0;

        public override void AddSpins(int n) => _bought -= n;   // a spin a props item pays is not bought: the next costs no more

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (!Started)
            {
                Started = true;
                return (5, new JsonArray { Ints(4, Locks()) });
            }
            if (choose != Unlock)
            {
                _bought++;
                int locked = Enumerable.Range(0, View.Length).Count(Locked);
                View = Draw(rng, Locked);
                foreach (int c in Enumerable.Range(0, View.Length).Where(c => Shown(c) && !Locked(c)).Take(Forced ? 1 : 0)) View[c] = FeverSymbol;
                Lock();
                int now = Enumerable.Range(0, View.Length).Count(Locked);
                finished = now == locked || Enumerable.Range(0, View.Length).Where(Shown).All(Locked);
            }
            else finished = true;
            if (finished) Win = Math.Round(Pay(View));
            return (finished ? 4 : 2, new JsonArray { Int(2, (int)Win), Ints(3, Columns(View)), Ints(4, Locks()), Ints(5, BingoLines(finished ? LastLines : new List<LineWin>())) });
        }
    }

    /// <summary>
    /// G24 Xmas (XmasFeverGame): ten spins. A wild (code 1) in rows 1..3 puts a wizard there; every
    /// spin the wizards step one reel to the left; a wizard on reel 0 breaks its row's icicle and
    /// pays that row's gift. fever_id 2 = a spin {0 result reels, 1 wizard flags, 2 lines, 3 line
    /// win, 4 gifts of the three wizard rows, 5 fever win so far, 6 spins left + 1}; 4 = the end
    /// {0 spins, 1 total win}; the opening (recovery) map {0 spins left + 1, 1 wizard flags, 2 win}.
    /// Reels and wizard flags go bottom row first; line rows as p = 4 - row.
    /// </summary>
    internal sealed class XmasFever : FeverGame
    {
        const int Spins = 10;          // XmasFeverGame.m_cInitSpinNum
        const int WildCode = 1;        // XmasFeverGame.m_cWildID
        const int KindSpin = 2, KindRecovery = 3, KindEnd = 4;
        static readonly int[] GiftTimes = { 2, 3, 5, 8, 10 };

        int _done;
        readonly HashSet<(int Wheel, int Row)> _wizards = new HashSet<(int Wheel, int Row)>();

        protected override void Init(Random rng)
        {
            Left = Total = Spins;
        }

        public override int OpeningKind => KindRecovery;

        public override void AddSpins(int n) { }

        public override JsonArray OpeningMap() => new JsonArray
        {
            Js.Kv(0, BonusGame.TInt, Spins - _done + 1),
            Js.Kv(1, BonusGame.TInts, WizardFlags(_wizards)),
            Js.Kv(2, BonusGame.TFloat, Win),
        };

        /// <summary>5 lists of 5 flags (1 = a wizard stands there), each reel bottom row first.</summary>
        JsonArray WizardFlags(IEnumerable<(int Wheel, int Row)> at)
        {
            var cols = new JsonArray();
            for (int w = 0; w < 5; w++)
                cols.Add(Js.Ints(Enumerable.Range(0, 5).Reverse().Select(r => at.Contains((w, r)) ? 1 : 0)));
            return cols;
        }

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (choose < 0) return (KindRecovery, OpeningMap());
            Started = true;
            if (_done >= Spins)
            {
                // the client asks for the totals after the last spin
                finished = true;
                Left = 0;
                return (KindEnd, new JsonArray { Js.Kv(0, BonusGame.TInt, _done), Js.Kv(1, BonusGame.TFloat, Win) });
            }

            _done++;
            Left = Spins - _done;
            // the wizards step left before the reels stop (the client moves them when the spin starts)
            var moved = _wizards.Select(z => (z.Wheel - 1, z.Row)).Where(z => z.Item1 >= 0).ToList();
            _wizards.Clear();
            foreach (var z in moved) _wizards.Add(z);

            View = Draw(rng);
            var outcome = SpinEngine.Evaluate(Set, View, Lines, BetPerLine);
            LastLines = outcome.Lines;
            for (int w = 0; w < 5; w++)
                for (int r = 1; r <= 3; r++)
                    if (View[w * Set.SymbolsPerReel + r] == WildCode) _wizards.Add((w, r));
            var flags = WizardFlags(_wizards);

            // a wizard on reel 0 breaks its row's icicle: wizard row 0 is reel row 3, 1 is 2, 2 is 1
            var gifts = new double[3];
            double totalBet = BetPerLine * Lines;
            for (int i = 0; i < 3; i++)
            {
                int row = 3 - i;
                if (_wizards.Remove((0, row))) gifts[i] = totalBet * GiftTimes[rng.Next(GiftTimes.Length)];
            }
            LastWin = outcome.Win + gifts.Sum();
            Win += LastWin;

            return (KindSpin, new JsonArray
            {
                Js.Kv(0, BonusGame.TInts, Columns(View, true)),
                Js.Kv(1, BonusGame.TInts, flags),
                Js.Kv(2, BonusGame.TInts, BingoLines(outcome.Lines, r => 4 - r)),
                Js.Kv(3, BonusGame.TFloat, outcome.Win),
                Js.Kv(4, BonusGame.TFloats, Js.Doubles(gifts)),
                Js.Kv(5, BonusGame.TFloat, Win),
                Js.Kv(6, BonusGame.TInt, Spins - _done + 1),
            });
        }
    }

    /// <summary>
    /// G18 Heroines (Heroines_MG_FeverGame): three cards of [free spins, multiplier]; the player
    /// picks one, plays its free spins, and the line wins are paid times the multiplier. fever_id
    /// 5 = the cards {0 six ints: spins and multiplier of card 0, 1, 2; 99 the strips}; 6 = the pick {0 spins,
    /// 1 multiplier}; 2 = a spin and 4 = the last spin {0 spins left, 1 multiplier, 2 result reels,
    /// 3 lines, 4 spin win, 5 line wins so far}; the opening (recovery) map {0 multiplier (0 before
    /// the pick), 1 spins left, 2 line wins, 3 card spins, 4 cards, 99 the strips}. Reels bottom row first; p = 4 - row.
    /// </summary>
    internal sealed class HeroinesFever : FeverGame
    {
        const int KindSpin = 2, KindEnd = 4, KindCards = 5, KindPick = 6;
        static readonly (int Spins, int Times)[] Cards = { (6, 1), (4, 3), (2, 5) };   // the class's own offline cards

        int[] _cards;            // spins, multiplier of card 0, 1, 2
        int _chosen = -1;
        int _times;
        int _cardSpins;
        double _lineWins;

        protected override void Init(Random rng)
        {
            var order = Enumerable.Range(0, Cards.Length).OrderBy(_ => rng.Next()).ToArray();
            _cards = order.SelectMany(i => new[] { Cards[i].Spins, Cards[i].Times }).ToArray();
            Left = Total = 0;
        }

        public override int OpeningKind => 3;

        public override void AddSpins(int n)
        {
            if (_chosen >= 0) { Left += n; Total += n; }
        }

        public override JsonArray OpeningMap() => new JsonArray
        {
            Js.Kv(0, BonusGame.TInt, _chosen >= 0 ? _times : 0),
            Js.Kv(1, BonusGame.TInt, Left),
            Js.Kv(2, BonusGame.TFloat, _lineWins),
            Js.Kv(3, BonusGame.TInt, _cardSpins),
            Js.Kv(4, BonusGame.TInts, Js.Ints(_cards)),
            Ints(99, Strips(Set)),
        };

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (_chosen < 0)
            {
                if (choose < 0 || choose >= Cards.Length)
                    return (KindCards, new JsonArray { Js.Kv(0, BonusGame.TInts, Js.Ints(_cards)), Ints(99, Strips(Set)) });
                _chosen = choose;
                _cardSpins = _cards[2 * choose];
                _times = _cards[2 * choose + 1];
                Left = Total = _cardSpins;
                Started = true;
                return (KindPick, new JsonArray { Js.Kv(0, BonusGame.TInt, _cardSpins), Js.Kv(1, BonusGame.TInt, _times) });
            }
            if (choose < 0) return (3, OpeningMap());

            Left = Math.Max(0, Left - 1);
            View = Draw(rng);
            var outcome = SpinEngine.Evaluate(Set, View, Lines, BetPerLine);
            LastLines = outcome.Lines;
            LastWin = outcome.Win;
            _lineWins += outcome.Win;
            Win = _lineWins * _times;
            finished = Left == 0;
            return (finished ? KindEnd : KindSpin, new JsonArray
            {
                Js.Kv(0, BonusGame.TInt, Left),
                Js.Kv(1, BonusGame.TInt, _times),
                Js.Kv(2, BonusGame.TInts, Columns(View, true)),
                Js.Kv(3, BonusGame.TInts, BingoLines(outcome.Lines, r => 4 - r)),
                Js.Kv(4, BonusGame.TFloat, outcome.Win),
                Js.Kv(5, BonusGame.TFloat, _lineWins),
            });
        }
    }
}
