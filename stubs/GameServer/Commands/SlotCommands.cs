// Stand-in for the game's servers: START_GAME, SPIN and the bonus, fever and special-bonus steps of the slot titles.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Slots;

namespace GameServer.Commands
{
    internal static class SlotCommands
    {
        public static void Register(CommandRouter r)
        {
            r.Add("START_GAME", StartGame);
            r.Add("SPIN", Spin);
            r.Add("ENTER_BONUS_GAME", EnterBonus);
            r.Add("ENTER_NEXT_LEVEL", BonusNextLevel);
            r.Add("ENTER_FEVER_GAME", EnterFever);
            r.Add("ENTER_FEVER_NEXT_LEVEL", FeverNextLevel);
            r.Add("CLEAN_BONUS", CleanBonus);
            r.Add("GET_SPECIAL_BONUS", GetSpecialBonus);
            r.Add("ENTER_SP_GAME", EnterSpGame);
            r.Add("START_SP_GAME", StartSpGame);
        }

        /// <summary>The games list entry rules: a title opens at a level and needs its reel data.</summary>
        public static int LimitedLevel(int gameId) => gameId <= 5 ? 1 : gameId / 2;

        static JsonObject StartGame(Ctx c)
        {
            int gameId = c.D.Int("game_id");
            if (SlotCatalog.Get(gameId) != null && c.P.Level < LimitedLevel(gameId) && c.P.VipType == 0 && !c.D.Has("pk_battle_id"))
                return Reply.Error(Status.Locked, "level too low");
            return StartIn(c, gameId, tour: false);
        }

        /// <summary>Opens (or resumes) a title for the player; tour = the spins are paid with tournament credit.</summary>
        public static JsonObject StartIn(Ctx c, int gameId, bool tour)
        {
            var set = SlotCatalog.Get(gameId);
            if (set == null) return Reply.Error(Status.NotFound, "game " + gameId + " is not available");

            var s = c.P.Slot;
            if (s == null || s.GameId != gameId || s.Tour != tour)
            {
                s = new SlotSession { GameId = gameId, Set = set, Lines = set.LinesMax, BetId = 1, BetPerLine = Player.BetValue(1), Tour = tour };
                c.P.Slot = s;
            }

            var fake = SpinEngine.FakeReels(set, c.Rng, 20);
            var view = s.LastBuffer ?? SpinEngine.Draw(set, c.Rng);
            var data = new JsonObject
            {
                ["game_id"] = gameId,
                ["game_state"] = s.GameState(),
                ["lines_max"] = set.LinesMax,
                ["odds"] = new JsonObject(set.Odds.Select(o => new System.Collections.Generic.KeyValuePair<string, JsonNode>(o.Key.ToString(), Js.Ints(o.Value)))),
                ["view_reels"] = Js.Ints(view),
                ["fake_reels"] = Js.List(fake.Select(r => (JsonNode)Js.Ints(r))),
                ["wheel_num"] = set.Reels,
                ["fake_sym_num"] = fake.Count > 0 ? fake[0].Length : 0,
                ["extra_info"] = gameId == GoldenHen.GameId ? GoldenHen.ExtraInfo() : new JsonObject { ["gold_sym"] = set.BonusId },
                ["option"] = new JsonObject(),
                ["bet_id"] = s.BetId,
                ["max_bet_id"] = c.P.MaxBetId,
                ["user_info"] = TourUserInfo(c),
                ["igt_hint_enable"] = false,
            };
            if (s.Fever != null) { data["fever_map"] = s.Fever.OpeningMap(); s.Fever.Resumed(); }
            if (s.Bonus != null) data["bonus_map"] = s.Bonus.RecoveryMap();
            if (c.D.Has("pk_battle_id")) data["pk_data"] = Tournament.PkBattle.Data(c);
            return Reply.Ok(data);
        }

        static JsonObject Spin(Ctx c)
        {
            var s = c.P.Slot;
            if (s == null) return Reply.Error(Status.Failed, "no game started");
            if (s.Bonus != null) return Reply.Error(Status.Failed, "a bonus game is waiting");
            if (s.Fever != null)
            {
                // a fever the client spins past (its scene has none to resume) is played out here, so it never holds the player
                bool finished = false;
                for (int i = 0; i < FeverPlayOutMax && !finished; i++) s.Fever.Next(c.Rng, 0, out finished);
                EndFever(c, s);
            }

            int betId = c.D.Int("bet_id", s.BetId);
            int lines = c.D.Int("bet_lines", s.Lines);
            if (lines <= 0 || lines > s.Set.LinesMax) return Reply.Error(Status.Failed, "bad bet_lines");
            if (Player.BetValue(betId) <= 0 || (betId > c.P.MaxBetId && !c.D.Has("pk_battle_id"))) return Reply.Error(Status.Locked, "bet_id not allowed");

            bool pk = c.D.Has("pk_battle_id");
            var tour = s.Tour ? c.P.Tour : null;
            if (s.Tour && (tour == null || tour.GaveUp || Tournament.Tours.HourOf(tour.TourId) != World.NowSec / 3600))
                return Reply.Error(402, "tournament closed");
            double betPerLine = pk ? Tournament.PkBattle.LineBet(c) ?? Player.BetValue(betId) : Player.BetValue(betId);
            bool free = s.FreeLeft > 0;
            if (free)
            {
                // free spins keep the bet that won them
                betPerLine = s.BetPerLine;
                lines = s.Lines;
            }
            double totalBet = betPerLine * lines;
            int propsId = c.D.Int("props_id", 0);
            if (propsId > 0 && (!c.P.Props.TryGetValue(propsId, out var have) || have <= 0))
                return Reply.Error(Status.Failed, "no such props");

            if (!free)
            {
                if (pk)
                {
                    if (!Tournament.PkBattle.Charge(c, totalBet)) return Reply.Error(Status.NoCoins, "not enough battle credit");
                }
                else if (tour != null)
                {
                    if (tour.Credit < totalBet) return Reply.Error(411, "no tournament credit left");
                    tour.Credit -= totalBet;
                }
                else
                {
                    if (c.P.Balance < totalBet) return Reply.Error(Status.NoCoins, "not enough coins");
                    c.P.Balance -= totalBet;
                }
            }
            if (propsId > 0) c.P.Props[propsId]--;
            s.BetId = betId;
            s.Lines = lines;
            s.BetPerLine = betPerLine;

            // dev_mode (SPIN's own field): 1 feature, 2 free spins, 3 bonus game, 4 fever — the reels are
            // drawn again until the spin starts it (a real draw from the strips; given up after many tries)
            int dev = c.P.ForcedTrigger > 0 ? c.P.ForcedTrigger : c.D.Int("dev_mode", 0);
            c.P.ForcedTrigger = 0;
            bool plain = dev == 0 && c.P.PlainSpins && !free;
            int[] buffer;
            FeatureResult feature;
            SpinOutcome outcome;
            SpinTrigger trigger;
            int tries = 0;
            do
            {
                buffer = SpinEngine.Draw(s.Set, c.Rng);
                if (s.GameId == GoldenHen.GameId) GoldenHen.Swap(buffer, betId);
                if (free) FreeGames.Spin(s, buffer, c.Rng);
                // an in-reel feature the server starts turns cells to wilds before the lines are paid
                feature = Features.Roll(s, buffer, c.Rng);
                outcome = SpinEngine.Evaluate(s.Set, feature?.After ?? buffer, lines, betPerLine);
                trigger = Triggers(s, buffer, outcome);
                if (dev >= 2 && dev <= 4 && tries >= DevModeTries / 2 && !DevDone(dev, feature, trigger))
                {
                    // the strips seldom show it alone: the trigger is written over the draw
                    if (dev == 4) FeverTriggers.Force(s.GameId, s.Set, buffer, c.Rng);
                    else FeverTriggers.ForceSymbols(s.Set, buffer, dev == 3 ? s.Set.BonusId : s.Set.ScatterId);
                    feature = null;
                    outcome = SpinEngine.Evaluate(s.Set, buffer, lines, betPerLine);
                    trigger = Triggers(s, buffer, outcome);
                }
            }
            // a forced round is drawn alone: the spin starts no other round with it
            while ((plain || dev >= 1 && dev <= 4) && ++tries < DevModeTries && !DevDone(dev, feature, trigger));
            Features.Keep(s, feature);
            // free spins a test forced run alone: they start no other round (and no more free spins)
            if (dev == 2) s.ForcedFree = true;
            else if (free && s.ForcedFree) trigger = default;
            double win = outcome.Win;
            if (propsId > 0 && win > 0) win *= 2;   // a props item doubles the spin's win
            int multiple = free ? FreeGames.Multiple(s, c.Rng) : 0;
            if (multiple > 0) win *= multiple;
            s.LastBuffer = buffer;

            if (pk) Tournament.PkBattle.Credit(c, win, totalBet);
            else if (tour != null) { tour.Credit += win; tour.Score += win; }
            else c.P.Balance += win;

            if (free)
            {
                s.FreeLeft--;
                s.ForcedFree &= s.FreeLeft > 0;
                s.FreeWin += win;
            }
            else if (tour == null)
            {
                c.P.TotalBet += totalBet;
                c.P.SpinTimes++;
                c.P.AddVipPoints((int)(totalBet / 1000));
                Jackpots.Contribute(c.W, s.GameId, totalBet);
                Contest.ContestBook.AddScore(c, s.GameId, totalBet, win);
                Treasure.TreasureBook.OnSpin(c.P, totalBet, win);
            }
            var jackpot = !free && !pk && tour == null ? Jackpots.TryHit(c, s.GameId, totalBet) : null;
            c.P.TotalWin += win;
            c.P.MaxSingleWin = Math.Max(c.P.MaxSingleWin, win);
            int oldLevel = c.P.Level, oldMaxBet = c.P.MaxBetId, oldVip = c.P.VipPoint;
            double oldSpecial = c.P.SpecialBonusAmount();
            var levels = free || tour != null ? new System.Collections.Generic.List<int>() : c.P.AddExp(totalBet);

            // triggers from the symbols in view
            if (trigger.FreeSpins > 0)
            {
                if (s.FreeLeft == 0) { s.FreeTotal = 0; s.FreeWin = 0; }
                s.FreeLeft += trigger.FreeSpins;
                s.FreeTotal += trigger.FreeSpins;
            }
            if (trigger.Fever)
                s.Fever = FeverGame.Create(s.GameId, s.Set, betPerLine, lines, trigger.FeverSymbols, buffer, c.Rng);
            else if (trigger.Bonus)
                s.Bonus = BonusGame.Create(s.GameId, betPerLine, totalBet, outcome.Bonus, c.Rng);
            if (s.Fever is GoldenHenEggs eggs) eggs.World = c.W;

            var data = new JsonObject
            {
                ["reels"] = Js.Ints(buffer),
                ["win"] = win,
                ["balance"] = c.P.Balance,
                ["lines"] = Js.Ints(outcome.Lines.Select(l => l.Line)),
                ["line_wins"] = FeverGame.BingoLines(outcome.Lines),
                ["bet"] = totalBet,
                ["game_state"] = s.GameState(),
                ["user_info"] = TourUserInfo(c),
                ["igt_hint_enable"] = false,
            };
            if (levels.Count > 0)
            {
                data["level_up"] = LevelUp(c.P, levels, oldLevel, oldMaxBet, oldSpecial, oldVip);
                data["level_up_reward"] = levels.Sum(Player.LevelReward);
            }
            if (feature != null)
            {
                data["feature_map"] = feature.ToJson();
                foreach (var field in feature.Fields.ToList()) { feature.Fields.Remove(field.Key); data[field.Key] = field.Value; }
            }
            if (s.Fever != null) data["fever_map"] = s.Fever.OpeningMap();
            if (s.GameId == GoldenHen.GameId) data["fake_reels"] = Js.List(SpinEngine.FakeReels(s.Set, c.Rng, 20).Select(r => (JsonNode)Js.Ints(r)));
            if (jackpot != null) data["jackpot"] = jackpot;
            if (multiple > 0) data["free_multiple"] = multiple;
            if (pk) data["pk_data"] = Tournament.PkBattle.Data(c);
            return Reply.Ok(data);
        }

        /// <summary>user_info, with the tournament ticket's credit and score while one is played.</summary>
        public static JsonObject TourUserInfo(Ctx c)
        {
            var info = c.P.UserInfo();
            if (c.P.Slot?.Tour == true && c.P.Tour != null)
            {
                info["tournament_balance"] = c.P.Tour.Credit;
                info["tournament_score"] = c.P.Tour.Score;
            }
            return info;
        }

        /// <summary>level_up as LevelUpCtrl reads it: [before, after] pairs, the VIP points gained, the new exp range.</summary>
        public static JsonObject LevelUp(Player p, System.Collections.Generic.List<int> levels, int oldLevel, int oldMaxBet, double oldSpecial, int oldVip) => new JsonObject
        {
            ["lv"] = Js.Ints(new[] { oldLevel, p.Level }),
            ["special_bonus"] = Js.Doubles(new[] { oldSpecial, p.SpecialBonusAmount() }),
            ["max_bet"] = Js.Ints(new[] { oldMaxBet, p.MaxBetId }),
            ["vp_gained"] = p.VipPoint - oldVip,
            ["level"] = p.Level,
            ["level_reward"] = levels.Sum(Player.LevelReward),
            ["max_bet_id"] = Js.Ints(new[] { oldMaxBet, p.MaxBetId }),
            ["exp_range"] = p.ExpRange(),
        };

        const int DevModeTries = 5000;

        static bool DevDone(int dev, FeatureResult feature, SpinTrigger t) =>
            dev == 0 ? feature == null && t.FreeSpins == 0 && !t.Fever && !t.Bonus : dev == 1 ? feature != null && t.FreeSpins == 0 && !t.Fever && !t.Bonus : dev == 2 ? t.FreeSpins > 0 && !t.Fever && !t.Bonus : dev == 3 ? t.Bonus && !t.Fever && t.FreeSpins == 0
                : t.Fever && !t.Bonus && t.FreeSpins == 0;

        struct SpinTrigger
        {
            public int FreeSpins;       // free spins won (scatters)
            public bool Fever;
            public int FeverSymbols;
            public bool Bonus;          // the title's bonus game (own scene)
        }

        /// <summary>What the symbols in view start: free spins, the fever game, the bonus game.</summary>
        static SpinTrigger Triggers(SlotSession s, int[] buffer, SpinOutcome outcome)
        {
            var t = new SpinTrigger();
            bool feverTitle = SlotCatalog.FeverGames.Contains(s.GameId);
            if (outcome.Scatter >= 3 && (SlotCatalog.FreeGames.Contains(s.GameId) || !feverTitle))
                t.FreeSpins = outcome.Scatter == 3 ? 5 : outcome.Scatter == 4 ? 10 : 15;
            if (feverTitle && FeverTriggers.Check(s.GameId, s.Set, buffer, outcome, out int feverSymbols))
            {
                t.Fever = true;
                t.FeverSymbols = feverSymbols;
                if (FeverTriggers.SymbolOf(s.GameId, s.Set) == s.Set.ScatterId) t.FreeSpins = 0;   // G21: its free spins are the fever's
            }
            // titles with a fever and a bonus scene: the bonus symbols start the bonus when the fever has another symbol
            else if (outcome.Bonus >= 3 && SlotCatalog.BonusScenes.Contains(s.GameId)
                     && (!feverTitle || FeverTriggers.SymbolOf(s.GameId, s.Set) != s.Set.BonusId))
                t.Bonus = true;
            return t;
        }

        public static JsonObject EnterBonus(Ctx c)
        {
            var s = c.P.Slot;
            if (s?.Bonus == null) return Reply.Error(Status.Failed, "no bonus game won");
            // the bonus scene starts from its beginning: a bonus left midway is dealt again, so client and server stay in step
            if (s.Bonus.Played) s.Bonus = BonusGame.Create(s.GameId, s.Bonus.BetPerLine, s.Bonus.TotalBet, s.Bonus.Symbols, c.Rng);
            var data = new JsonObject
            {
                ["bonus_id"] = BonusGame.Recovery,
                ["bonus_map"] = s.Bonus.RecoveryMap(),
                ["user_info"] = TourUserInfo(c),
            };
            if (c.D.Has("pk_battle_id")) data["pk_data"] = Tournament.PkBattle.Data(c);
            return Reply.Ok(data);
        }

        static JsonObject BonusNextLevel(Ctx c)
        {
            var s = c.P.Slot;
            if (s?.Bonus == null) return Reply.Error(Status.Failed, "no bonus game running");
            var selection = c.D.Obj("selection") ?? new JsonObject();
            int id = s.Bonus.Step(selection.Int("bonus_id", 1), selection.Arr("bonus_map"), out var map);
            s.Bonus.Played = true;
            if (s.Bonus.Done)
            {
                double win = s.Bonus.Win;
                if (c.D.Has("pk_battle_id")) Tournament.PkBattle.Credit(c, win, 0);
                else if (s.Tour && c.P.Tour != null) { c.P.Tour.Credit += win; c.P.Tour.Score += win; }
                else c.P.Balance += win;
                c.P.TotalWin += win;
                c.P.MaxBonusWin = Math.Max(c.P.MaxBonusWin, win);
                s.FreeLeft += s.Bonus.FreeSpins;
                s.FreeTotal += s.Bonus.FreeSpins;
                s.Bonus = null;
            }
            var data = new JsonObject
            {
                ["bonus_id"] = id,
                ["bonus_map"] = map,
                ["user_info"] = TourUserInfo(c),
            };
            if (c.D.Has("pk_battle_id")) data["pk_data"] = Tournament.PkBattle.Data(c);
            return Reply.Ok(data);
        }

        static JsonObject EnterFever(Ctx c)
        {
            var s = c.P.Slot;
            if (s?.Fever == null) return Reply.Error(Status.Failed, "no fever game won");
            return Reply.Ok(new JsonObject
            {
                ["fever_id"] = s.Fever.OpeningKind,
                ["fever_map"] = s.Fever.OpeningMap(),
                ["user_info"] = TourUserInfo(c),
            });
        }

        public static JsonObject FeverNextLevel(Ctx c)
        {
            var s = c.P.Slot;
            if (s?.Fever == null) return Reply.Error(Status.Failed, "no fever game running");
            var f = s.Fever;
            var selection = c.D.Obj("selection") ?? new JsonObject();
            var picks = selection.Arr("fever_map");
            int choose = picks != null && picks.Count > 0 ? Js.ToInt((picks[0] as JsonObject)?["value"]) : 0;
            int propsId = c.D.Int("props_id", 0);
            if (propsId > 0)
            {
                if (!c.P.Props.TryGetValue(propsId, out var have) || have <= 0) return Reply.Error(Status.Failed, "no such props");
                c.P.Props[propsId]--;
                f.AddSpins(1);
            }

            double cost = f.Cost(choose);
            if (cost > c.P.Balance) return Reply.Error(Status.NoCoins, "not enough coins");
            c.P.Balance -= cost;
            f.Forced = c.P.ForcedTrigger == 2;
            if (f.Forced) c.P.ForcedTrigger = 0;
            var (kind, map) = f.Next(f.Rng, choose, out bool finished);
            var data = new JsonObject
            {
                ["fever_id"] = kind,
                ["fever_map"] = map,
            };
            if (finished) EndFever(c, s);
            data["user_info"] = TourUserInfo(c);
            if (c.D.Has("pk_battle_id")) data["pk_data"] = Tournament.PkBattle.Data(c);
            return Reply.Ok(data);
        }

        const int FeverPlayOutMax = 1000;

        /// <summary>The fever's win is paid and the fever is over.</summary>
        static void EndFever(Ctx c, SlotSession s)
        {
            var f = s.Fever;
            if (c.D.Has("pk_battle_id")) Tournament.PkBattle.Credit(c, f.Win, 0);
            else if (s.Tour && c.P.Tour != null) { c.P.Tour.Credit += f.Win; c.P.Tour.Score += f.Win; }
            else c.P.Balance += f.Win;
            c.P.TotalWin += f.Win;
            c.P.MaxBonusWin = Math.Max(c.P.MaxBonusWin, f.Win);
            s.Fever = null;
        }

        /// <summary>Drops a pending bonus or fever of the current title (the client's test reset).</summary>
        static JsonObject CleanBonus(Ctx c)
        {
            if (c.P.Slot != null)
            {
                c.P.Slot.Bonus = null;
                c.P.Slot.Fever = null;
                c.P.Slot.FreeLeft = 0;
            }
            return Reply.Ok(new JsonObject { ["user_info"] = c.P.UserInfo() });
        }

        // ---------------------------------------------------------------- special bonus (timed coins, stars, daily wheel)

        const int SpecialBonusPeriod = 3 * 3600;

        static JsonObject GetSpecialBonus(Ctx c)
        {
            var p = c.P;
            if (p.SpBonusReadyAt > World.NowSec) return Reply.Error(Status.NotReady, "special bonus not ready");
            // four stars and the wait over: the fifth star opens the daily game (no coins)
            double amount = p.SpBonusStars >= 4 ? 0 : p.SpecialBonusAmount();
            p.Balance += amount;
            if (p.SpBonusStars < 4) p.SpBonusReadyAt = World.NowSec + SpecialBonusPeriod;
            p.SpBonusStars = Math.Min(5, p.SpBonusStars + 1);
            return Reply.Ok(new JsonObject
            {
                ["amount"] = amount,
                ["balance"] = p.Balance,
                ["sp_bonus_state"] = p.SpBonusState(),
                ["stars"] = p.SpBonusStars,
            });
        }

        /// <summary>The daily game wheel (five stars): the symbols of its wheel and the base amount.</summary>
        static JsonObject EnterSpGame(Ctx c)
        {
            var p = c.P;
            if (!p.SpGameOpen) return Reply.Error(Status.NotReady, "collect five stars first");
            var symbols = SpWheel.Symbols(p);
            return Reply.Ok(new JsonObject { ["symbols"] = Js.Ints(symbols), ["amount"] = SpWheel.Base(p) });
        }

        static JsonObject StartSpGame(Ctx c)
        {
            var p = c.P;
            if (!p.SpGameOpen) return Reply.Error(Status.NotReady, "collect five stars first");
            var symbols = SpWheel.Symbols(p);
            int stop = c.Rng.Next(symbols.Length);
            double baseAmount = SpWheel.Base(p);
            double multiple = symbols[stop];
            double vip = 1 + 0.1 * p.VipType;
            double fbLike = c.D.Int("is_fb_like") == 1 ? baseAmount : 0;
            double friends = 500.0 * p.Friends.Count;
            double total = Math.Round(baseAmount * multiple * vip + fbLike + friends);
            p.Balance += total;
            p.SpBonusStars = 0;
            p.SpBonusReadyAt = World.NowSec + SpecialBonusPeriod;   // the daily game was the round's last collect
            return Reply.Ok(new JsonObject
            {
                ["win_table"] = Js.Ints(new[] { stop }),
                ["win_amount"] = total,
                ["base"] = baseAmount,
                ["multiple"] = multiple,
                ["extra_by_vip"] = Math.Round(baseAmount * multiple * (vip - 1)),
                ["extra_by_friends"] = friends,
                ["extra_by_fb_like"] = fbLike,
                ["balance"] = p.Balance,
                ["user_info"] = p.UserInfo(),
            });
        }
    }

    internal static class SpWheel
    {
        /// <summary>
        /// A player's wheel: the daily game's 22 boxes, each a multiple of the base; its two top boxes grow with the
        /// player's VIP tier.
        /// </summary>
        public static int[] Symbols(Player p) => Enumerable.Range(0, 22).Select(i => i % 11 == 0 ? 10 * (1 + p.VipType) : 1 + i % 5).ToArray();
        public static double Base(Player p) => 1000 + 200.0 * p.Level;
    }
}
