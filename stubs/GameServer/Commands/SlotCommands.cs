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
            var set = SlotCatalog.Get(gameId);
            if (set == null) return Reply.Error(Status.NotFound, "game " + gameId + " is not available");
            if (c.P.Level < LimitedLevel(gameId) && c.P.VipType == 0) return Reply.Error(Status.Locked, "level too low");

            var s = c.P.Slot;
            if (s == null || s.GameId != gameId)
            {
                s = new SlotSession { GameId = gameId, Set = set, Lines = set.LinesMax, BetId = 1, BetPerLine = Player.BetValue(1) };
                c.P.Slot = s;
            }
            if (c.D.Has("pk_battle_id")) Tournament.PkBattle.Bind(c, s);

            var fake = SpinEngine.FakeReels(set, c.Rng, 20);
            var view = s.LastBuffer ?? SpinEngine.Draw(set, c.Rng);
            var data = new JsonObject
            {
                ["game_id"] = gameId,
                ["game_state"] = s.GameState(),
                ["lines_max"] = set.LinesMax,
                ["view_reels"] = Js.Ints(view),
                ["fake_reels"] = Js.List(fake.Select(r => (JsonNode)Js.Ints(r))),
                ["wheel_num"] = set.Reels,
                ["fake_sym_num"] = fake.Count > 0 ? fake[0].Length : 0,
                ["extra_info"] = new JsonObject { ["gold_sym"] = set.BonusId },
                ["option"] = new JsonObject(),
                ["bet_id"] = s.BetId,
                ["max_bet_id"] = c.P.MaxBetId,
                ["user_info"] = c.P.UserInfo(),
                ["igt_hint_enable"] = false,
            };
            if (s.Fever != null) data["fever_map"] = s.Fever.Map();
            if (s.Bonus != null) data["bonus_map"] = s.Bonus.RecoveryMap();
            return Reply.Ok(data);
        }

        static JsonObject Spin(Ctx c)
        {
            var s = c.P.Slot;
            if (s == null) return Reply.Error(Status.Failed, "no game started");
            if (s.Bonus != null) return Reply.Error(Status.Failed, "a bonus game is waiting");
            if (s.Fever != null) return Reply.Error(Status.Failed, "a fever game is running");

            int betId = c.D.Int("bet_id", s.BetId);
            int lines = c.D.Int("bet_lines", s.Lines);
            if (lines <= 0 || lines > s.Set.LinesMax) return Reply.Error(Status.Failed, "bad bet_lines");
            if (Player.BetValue(betId) <= 0 || betId > c.P.MaxBetId) return Reply.Error(Status.Locked, "bet_id not allowed");

            bool pk = c.D.Has("pk_battle_id");
            double betPerLine = pk ? c.D.Dbl("pk_battle_line_bet_value", Player.BetValue(betId)) : Player.BetValue(betId);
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

            var buffer = SpinEngine.Draw(s.Set, c.Rng);
            var outcome = SpinEngine.Evaluate(s.Set, buffer, lines, betPerLine);
            double win = outcome.Win;
            if (propsId > 0 && win > 0) win *= 2;   // a props item doubles the spin's win
            s.LastBuffer = buffer;

            if (pk) Tournament.PkBattle.Credit(c, win, totalBet);
            else c.P.Balance += win;

            if (free)
            {
                s.FreeLeft--;
                s.FreeWin += win;
            }
            else
            {
                c.P.TotalBet += totalBet;
                c.P.SpinTimes++;
                c.P.AddVipPoints((int)(totalBet / 1000));
                Jackpots.Contribute(c.W, s.GameId, totalBet);
                Contest.ContestBook.AddScore(c, s.GameId, totalBet, win);
            }
            c.P.TotalWin += win;
            c.P.MaxSingleWin = Math.Max(c.P.MaxSingleWin, win);
            var levels = free ? new System.Collections.Generic.List<int>() : c.P.AddExp(totalBet);

            // triggers from the symbols in view
            if (outcome.Scatter >= 3 && (SlotCatalog.FreeGames.Contains(s.GameId) || !SlotCatalog.FeverGames.Contains(s.GameId)))
            {
                int add = outcome.Scatter == 3 ? 5 : outcome.Scatter == 4 ? 10 : 15;
                if (s.FreeLeft == 0) { s.FreeTotal = 0; s.FreeWin = 0; }
                s.FreeLeft += add;
                s.FreeTotal += add;
            }
            if (outcome.Bonus >= 3)
            {
                if (SlotCatalog.FeverGames.Contains(s.GameId))
                    s.Fever = FeverGame.Create(s.GameId, s.Set, betPerLine, lines, outcome.Bonus);
                else if (SlotCatalog.BonusScenes.Contains(s.GameId))
                    s.Bonus = BonusGame.Create(s.GameId, betPerLine, totalBet, outcome.Bonus, c.Rng);
            }

            var data = new JsonObject
            {
                ["reels"] = Js.Ints(buffer),
                ["win"] = win,
                ["balance"] = c.P.Balance,
                ["lines"] = Js.Ints(outcome.Lines.Select(l => l.Line)),
                ["line_wins"] = FeverGame.BingoLines(outcome.Lines),
                ["bet"] = totalBet,
                ["game_state"] = s.GameState(),
                ["user_info"] = c.P.UserInfo(),
                ["igt_hint_enable"] = false,
            };
            if (levels.Count > 0) data["level_up"] = LevelUp(c.P, levels);
            if (s.Fever != null) data["fever_map"] = s.Fever.Map();
            if (pk) data["pk_data"] = Tournament.PkBattle.Data(c);
            return Reply.Ok(data);
        }

        public static JsonObject LevelUp(Player p, System.Collections.Generic.List<int> levels) => new JsonObject
        {
            ["level"] = p.Level,
            ["level_reward"] = levels.Sum(Player.LevelReward),
            ["max_bet_id"] = Js.Ints(new[] { Player.MaxBetIdForLevel(levels[0] - 1), p.MaxBetId }),
            ["exp_range"] = p.ExpRange(),
        };

        static JsonObject EnterBonus(Ctx c)
        {
            var s = c.P.Slot;
            if (s?.Bonus == null) return Reply.Error(Status.Failed, "no bonus game won");
            var data = new JsonObject
            {
                ["bonus_id"] = BonusGame.Recovery,
                ["bonus_map"] = s.Bonus.RecoveryMap(),
                ["user_info"] = c.P.UserInfo(),
            };
            if (c.D.Has("pk_battle_id")) data["pk_data"] = Tournament.PkBattle.Data(c);
            return Reply.Ok(data);
        }

        static JsonObject BonusNextLevel(Ctx c)
        {
            var s = c.P.Slot;
            if (s?.Bonus == null) return Reply.Error(Status.Failed, "no bonus game running");
            var selection = c.D.Obj("selection") ?? new JsonObject();
            var picks = selection.Arr("bonus_map");
            int index = picks != null && picks.Count > 0 ? Js.ToInt((picks[0] as JsonObject)?["value"]) : -1;

            int id = s.Bonus.Pick(index, out var map);
            if (id == BonusGame.Result)
            {
                double win = s.Bonus.Win;
                if (c.D.Has("pk_battle_id")) Tournament.PkBattle.Credit(c, win, 0);
                else c.P.Balance += win;
                c.P.TotalWin += win;
                c.P.MaxBonusWin = Math.Max(c.P.MaxBonusWin, win);
                s.Bonus = null;
            }
            var data = new JsonObject
            {
                ["bonus_id"] = id,
                ["bonus_map"] = map,
                ["user_info"] = c.P.UserInfo(),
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
                ["fever_id"] = s.Fever.Spec.KindInit,
                ["fever_map"] = s.Fever.Map(),
                ["user_info"] = c.P.UserInfo(),
            });
        }

        static JsonObject FeverNextLevel(Ctx c)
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
                f.Left++;
                f.Total++;
            }

            int kind;
            if (choose < 0)
            {
                // the client asks for the fever's opening data again
                kind = f.Started ? f.Spec.KindRecovery : f.Spec.KindInit;
            }
            else
            {
                f.Spin(c.Rng);
                kind = f.Left > 0 ? f.Spec.KindLevel : f.Spec.KindResult;
            }
            var data = new JsonObject
            {
                ["fever_id"] = kind,
                ["fever_map"] = f.Map(),
            };
            if (kind == f.Spec.KindResult)
            {
                if (c.D.Has("pk_battle_id")) Tournament.PkBattle.Credit(c, f.Win, 0);
                else c.P.Balance += f.Win;
                c.P.TotalWin += f.Win;
                c.P.MaxBonusWin = Math.Max(c.P.MaxBonusWin, f.Win);
                s.Fever = null;
            }
            data["user_info"] = c.P.UserInfo();
            if (c.D.Has("pk_battle_id")) data["pk_data"] = Tournament.PkBattle.Data(c);
            return Reply.Ok(data);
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
            double amount = p.SpecialBonusAmount();
            p.Balance += amount;
            p.SpBonusReadyAt = World.NowSec + SpecialBonusPeriod;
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
            if (p.SpBonusStars < 5) return Reply.Error(Status.NotReady, "collect five stars first");
            var symbols = SpWheel.Symbols(p);
            return Reply.Ok(new JsonObject { ["symbols"] = Js.Ints(symbols), ["amount"] = SpWheel.Base(p) });
        }

        static JsonObject StartSpGame(Ctx c)
        {
            var p = c.P;
            if (p.SpBonusStars < 5) return Reply.Error(Status.NotReady, "collect five stars first");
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
        public static int[] Symbols(Player p) => new[] { 1, 2, 3, 5, 1, 2, 4, 10 };
        public static double Base(Player p) => 1000 + 200.0 * p.Level;
    }
}
