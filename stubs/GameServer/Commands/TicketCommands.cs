// Stand-in for the game's servers: the ticket center and its mini-games (double-up poker, jack-and-bean dice, god of wealth boxes, vampire boxes, Mario, triple seven, lucky wheel, scratch cards).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
    /// <summary>
    /// A ticket game's round leaves a pending reward (coins and/or gems) that the player either
    /// gambles in the double-up or takes with TAKE_TICKET_GAME_REWARD. game_state tells the client
    /// where it stands: "set_init" (nothing running), "recover" (a round running), "double_up" (a
    /// reward waiting).
    /// </summary>
    internal sealed class TicketState
    {
        public string Game;
        public double PendingCoin;
        public int PendingTicket;
        public int Rounds;                        // double-up hands played
        public List<(int Number, int Suit)> LastHands = new List<(int, int)>();
        // a running round (dice board, boxes, scratch card)
        public bool Running;
        public string BetType = "balance";
        public int BetValue;
        public int Jack;
        public int Dice;
        public List<int> Boxes = new List<int>();       // box contents: prize multiple, 0 = the box that ends the round
        public List<int> Opened = new List<int>();
        public int GodCount;
        public double Win;
        // the triple seven's reels and the paytable row of its last spin; the scratch card in play and the cards on offer
        public int[] Reels;
        public int Prize = -1;
        public int BetId;
        public string Card;
        public List<string> Offers = new List<string>();
    }

    internal static class TicketCommands
    {
        /// <summary>The client's ticket games by the names it lists and sends (TicketGameData.Name, GameConfig.TicketGameName).</summary>
        static readonly Dictionary<string, string> ClientNames = new Dictionary<string, string>
        {
            ["SpinRich"] = "lucky_wheel", ["SuperSeven"] = "triple_seven", ["Wonderland"] = "mario", ["Olympus"] = "god",
            ["MonsterBar"] = "vampire", ["HotChilies"] = "scratch", ["JackBeanstalk"] = "jack_bean",
        };

        /// <summary>A game named by the client ("JackBeanstalk") or by the stand-in ("jack_bean") → the stand-in's name; "" stays "".</summary>
        static string GameOf(string name) => name != null && ClientNames.TryGetValue(name, out var g) ? g : name;

        static string ClientName(string game) => ClientNames.FirstOrDefault(kv => kv.Value == game).Key ?? game;

        /// <summary>The ticket center's games in its menu's order (the lucky wheel is the lobby's) and the level that opens each.</summary>
        static readonly (string Name, int Level)[] CenterGames =
        {
            ("SuperSeven", 8), ("Wonderland", 5), ("Olympus", 1), ("MonsterBar", 3), ("HotChilies", 1), ("JackBeanstalk", 1),
        };

        static string Available(Ctx c, int level) => c.P.Level >= level ? "on" : "off";

        static JsonArray GameList(Ctx c) => Js.List(CenterGames.Select(g => (JsonNode)new JsonObject { ["game_name"] = g.Name, ["available"] = Available(c, g.Level) }));

        public static void Register(CommandRouter r)
        {
            r.Add("GET_TICKET_LOBBY_INFO", c => Reply.Ok(LobbyInfo(c)));
            r.Add("GET_TICKET_LOBBY_INFO2", c => Reply.Ok(new JsonObject { ["game_list"] = GameList(c) }));
            r.Add("GET_TICKET_GAME_WINNER", Winners);
            r.Add("TAKE_TICKET_GAME_REWARD", TakeReward);

            r.Add("ENTER_TICKET_DOUBLE_UP", EnterDoubleUp);
            r.Add("NEXTLEVEL_TICKET_DOUBLE_UP", DoubleUp);

            r.Add("ENTER_TICKET_JACK_BEAN", EnterJackBean);
            r.Add("START_TICKET_JACK_BEAN", StartJackBean);
            r.Add("NEXTLEVEL_TICKET_JACK_BEAN", RollJackBean);

            r.Add("ENTER_TICKET_GOD", c => EnterBoxes(c, "god"));
            r.Add("START_TICKET_GOD", c => StartBoxes(c, "god"));
            r.Add("NEXTLEVEL_TICKET_GOD", c => PickBox(c, "god"));
            r.Add("ENTER_TICKET_VAMPIRE", c => EnterBoxes(c, "vampire"));
            r.Add("START_TICKET_VAMPIRE", c => StartBoxes(c, "vampire"));
            r.Add("NEXTLEVEL_TICKET_VAMPIRE", c => PickBox(c, "vampire"));

            r.Add("ENTER_TICKET_MARIO", EnterMario);
            r.Add("SPIN_TICKET_MARIO", SpinMario);
            r.Add("ENTER_TRIPLE_SEVEN_SLOT", EnterSeven);
            r.Add("SPIN_TRIPLE_SEVEN_SLOT", SpinSeven);
            r.Add("ENTER_LUCKY_WHEEL", EnterWheel);
            r.Add("SPIN_LUCKY_WHEEL", SpinWheel);
            r.Add("EXIT_LUCKY_WHEEL", ExitWheel);

            r.Add("TICKET_SCRATCH_INFO", ScratchInfo);
            r.Add("TICKET_SCRATCH_USER", ScratchUser);
            r.Add("TICKET_SCRATCH_SELECT_CARD", ScratchSelectCard);
            r.Add("TICKET_SCRATCH_SELECT_GRID", ScratchSelectGrid);
            r.Add("TICKET_SCRATCH_COLLECT", ScratchCollect);
            r.Add("TICKET_SCRATCH_WINNERS", ScratchWinners);
        }

        static TicketState State(Ctx c, string game)
        {
            if (!c.P.Tickets.TryGetValue(game, out var t)) c.P.Tickets[game] = t = new TicketState { Game = game };
            return t;
        }

        /// <summary>The reward a player can double up or take: the one of the game named, else any waiting.</summary>
        static TicketState Pending(Ctx c) =>
            c.P.Tickets.Values.FirstOrDefault(t => t.Game == GameOf(c.D.Str("tgame_name")) && (t.PendingCoin > 0 || t.PendingTicket > 0))
            ?? c.P.Tickets.Values.FirstOrDefault(t => t.PendingCoin > 0 || t.PendingTicket > 0);

        static JsonObject UserInfo(Player p) => new JsonObject { ["level"] = p.Level, ["exp"] = p.Exp, ["balance"] = p.Balance, ["ticket"] = p.Ticket };

        static bool Pay(Ctx c, string betType, int value)
        {
            if (value <= 0) return false;
            if (betType == "balance")
            {
                if (c.P.Balance < value) return false;
                c.P.Balance -= value;
            }
            else
            {
                if (c.P.Ticket < value) return false;
                c.P.Ticket -= value;
            }
            return true;
        }

        static void Record(Ctx c, string game, double coin, int ticket)
        {
            if (coin <= 0 && ticket <= 0) return;
            c.W.TicketWinners.Add((game, c.P.ArkId, coin, ticket));
            if (c.W.TicketWinners.Count > 100) c.W.TicketWinners.RemoveAt(0);
        }

        /// <summary>Each game by name, "on" once the player's level opens it.</summary>
        static JsonObject LobbyInfo(Ctx c)
        {
            var data = new JsonObject();
            foreach (var g in CenterGames) data[g.Name] = Available(c, g.Level);
            return data;
        }

        static JsonObject Winners(Ctx c)
        {
            string game = GameOf(c.D.Str("tgame_name", null));    // "" (no game) lists them all
            var list = c.W.TicketWinners.Where(w => string.IsNullOrEmpty(game) || w.Game == game).Reverse().Take(20).Select(w =>
            {
                var p = c.W.Find(w.ArkId);
                return (JsonNode)new JsonObject { ["user_id"] = w.ArkId, ["nickname"] = p?.Nickname ?? string.Empty, ["fb_id"] = p?.FbId ?? string.Empty, ["game"] = ClientName(w.Game), ["balance"] = w.Coin, ["ticket"] = w.Ticket, ["award"] = Js.Doubles(new[] { w.Coin, 0, w.Ticket }) };
            });
            return Reply.Ok(new JsonObject { ["winners"] = Js.List(list) });
        }

        static JsonObject TakeReward(Ctx c)
        {
            var t = Pending(c) ?? State(c, GameOf(c.D.Str("tgame_name")));     // a round that won nothing takes nothing
            c.P.Balance += t.PendingCoin;
            c.P.Ticket += t.PendingTicket;
            var data = new JsonObject { ["win_coin"] = t.PendingCoin, ["win_ticket"] = t.PendingTicket, ["balance"] = c.P.Balance, ["ticket"] = c.P.Ticket, ["user_info"] = UserInfo(c.P) };
            Record(c, t.Game, t.PendingCoin, t.PendingTicket);
            t.PendingCoin = 0;
            t.PendingTicket = 0;
            t.Rounds = 0;
            return Reply.Ok(data);
        }

        static string StateOf(TicketState t) => t.Running ? "recover" : (t.PendingCoin > 0 || t.PendingTicket > 0) ? "double_up" : "set_init";

        // ---------------------------------------------------------------- double-up poker

        const int MaxDoubleUps = 20;                 // hands a ticket win may be doubled
        const double BetLimit = 250000000;           // coins a win may be doubled up to

        /// <summary>The win may not be doubled again: a coin win at the limit, a ticket win after the last hand.</summary>
        static bool OverLimit(TicketState t) => t.PendingCoin >= BetLimit || (t.PendingTicket > 0 && t.Rounds >= MaxDoubleUps);

        static JsonObject EnterDoubleUp(Ctx c)
        {
            var t = Pending(c);
            if (t == null) return Reply.Error(Status.NotFound, "nothing to double up");
            while (t.LastHands.Count < 5) t.LastHands.Add((c.Rng.Next(13), c.Rng.Next(4)));
            var data = new JsonObject
            {
                ["last_five_hand"] = Js.List(t.LastHands.TakeLast(5).Select(h => (JsonNode)new JsonObject { ["number"] = h.Number, ["suit"] = h.Suit })),
                ["win_coin"] = t.PendingCoin,
                ["win_ticket"] = t.PendingTicket,
                ["play_time_count"] = t.Rounds,
                ["bet_limit"] = BetLimit,
            };
            if (OverLimit(t)) data["over_bet_limit"] = true;
            return Reply.Ok(data);
        }

        /// <summary>selection 0-3 a suit (spades, hearts, diamonds, clubs: pays 4x), 4 red / 5 black (2x); a miss loses the reward.</summary>
        static JsonObject DoubleUp(Ctx c)
        {
            var t = Pending(c);
            if (t == null) return Reply.Error(Status.NotFound, "nothing to double up");
            if (OverLimit(t)) return Reply.Error(Status.Locked, "double-up limit reached");
            int pick = c.D.Int("selection", -1);
            if (pick < 0 || pick > 5) return Reply.Error(Status.Failed, "bad selection");
            int number = c.Rng.Next(13), suit = c.Rng.Next(4);
            bool red = suit == 1 || suit == 2;
            int winType = pick <= 3 ? (pick == suit ? 4 : -1) : ((pick == 4) == red ? 2 : -1);
            t.Rounds++;
            t.LastHands.Add((number, suit));
            if (winType > 0)
            {
                t.PendingCoin *= winType;
                t.PendingTicket *= winType;
            }
            else
            {
                t.PendingCoin = 0;
                t.PendingTicket = 0;
            }
            var data = new JsonObject
            {
                ["win_type"] = winType,
                ["card_number"] = number,
                ["card_suit"] = suit,
                ["win_coin"] = t.PendingCoin,
                ["win_ticket"] = t.PendingTicket,
                ["play_time_count"] = t.Rounds,
            };
            if (winType > 0 && OverLimit(t)) data["over_bet_limit"] = true;
            if (winType < 0) t.Rounds = 0;
            return Reply.Ok(data);
        }

        // ---------------------------------------------------------------- jack and the bean (dice board)

        const int BoardSize = 21;
        static readonly int[] JackBets = { 1, 2, 5, 10 };            // gems
        static readonly string[] JackBetTypes = { "ticket", "ticket", "ticket", "ticket" };

        /// <summary>Square i pays i×bet coins, every fifth square gems, squares 7 and 14 give an extra die.</summary>
        static JsonObject Square(int i)
        {
            var sq = new JsonObject();
            if (i == 7 || i == 14) sq["dice"] = 1;
            else if (i % 5 == 0 && i > 0) sq["ticket"] = i / 5;
            else sq["balance"] = i * 100;
            return sq;
        }

        static JsonObject EnterJackBean(Ctx c)
        {
            var t = State(c, "jack_bean");
            string state = StateOf(t);
            var data = new JsonObject
            {
                ["game_state"] = state,
                ["item_dict"] = Js.List(Enumerable.Range(0, BoardSize).Select(i => (JsonNode)Square(i))),
                ["jack_location"] = t.Jack,
                ["dice_count"] = t.Dice,
                ["bet_type"] = Js.Strs(JackBetTypes),
                ["win_coin"] = t.PendingCoin,
                ["win_ticket"] = t.PendingTicket,
            };
            data["bet_value"] = state == "recover" ? (JsonNode)t.BetValue : Js.Ints(JackBets);
            return Reply.Ok(data);
        }

        static JsonObject StartJackBean(Ctx c)
        {
            var t = State(c, "jack_bean");
            if (t.Running) return Reply.Error(Status.Failed, "a round is running");
            if (t.PendingCoin > 0 || t.PendingTicket > 0) return Reply.Error(Status.Failed, "take or double up the last reward first");
            int i = c.D.Int("bet_index", -1);
            if (i < 0 || i >= JackBets.Length) return Reply.Error(Status.Failed, "bad bet_index");
            if (!Pay(c, JackBetTypes[i], JackBets[i])) return Reply.Error(Status.NoTickets, "not enough gems");
            t.Running = true;
            t.BetType = JackBetTypes[i];
            t.BetValue = JackBets[i];
            t.Jack = 0;
            t.Dice = 3;
            return Reply.Ok(new JsonObject { ["game_state"] = "start_game", ["dice_count"] = t.Dice, ["jack_location"] = t.Jack, ["user_info"] = UserInfo(c.P) });
        }

        static JsonObject RollJackBean(Ctx c)
        {
            var t = State(c, "jack_bean");
            if (!t.Running || t.Dice <= 0) return Reply.Error(Status.Failed, "no round running");
            int before = t.Jack;
            int roll = 1 + c.Rng.Next(6);
            t.Dice--;
            t.Jack = Math.Min(BoardSize - 1, t.Jack + roll);
            var sq = Square(t.Jack);
            if (sq.Has("dice")) t.Dice++;
            var data = new JsonObject
            {
                ["game_state"] = "next_level",
                ["dice_count"] = t.Dice,
                ["dice_number"] = roll,
                ["jack_location"] = t.Jack,
                ["jack_location_before"] = before,
            };
            if (t.Dice == 0 || t.Jack == BoardSize - 1)
            {
                t.Running = false;
                t.Dice = 0;
                var prize = new JsonObject();
                if (sq.Has("ticket")) { t.PendingTicket += sq.Int("ticket") * t.BetValue; prize["ticket"] = sq.Int("ticket") * t.BetValue; }
                else { double coin = Math.Max(100, sq.Dbl("balance")) * t.BetValue; t.PendingCoin += coin; prize["balance"] = coin; }
                data["game_state"] = "end_game";
                data["item"] = prize;
                data["big_win"] = t.Jack >= BoardSize - 1 ? 1 : 0;
            }
            return Reply.Ok(data);
        }

        // ---------------------------------------------------------------- box games (god of wealth, vampire)

        const int BoxCount = 12;

        static readonly int[] BoxMultiples = { 1, 2, 3, 5, 10 };

        /// <summary>The bets a box game takes (tickets): the god of wealth's four, the vampire's one.</summary>
        static int[] BoxBets(string game) => game == "god" ? new[] { 1, 2, 5, 10 } : new[] { 10 };

        static JsonObject OddsInfo(string game) => new JsonObject { ["box_count"] = BoxCount, ["multiples"] = Js.Ints(BoxMultiples), ["bet_type"] = "ticket", ["bet_value"] = Js.Ints(BoxBets(game)) };

        static JsonObject EnterBoxes(Ctx c, string game)
        {
            var t = State(c, game);
            string state = StateOf(t);
            var data = new JsonObject { ["game_state"] = state, ["odds_info"] = OddsInfo(game) };
            if (state == "recover")
            {
                data["total_win"] = t.Win;
                data["box_open_item"] = Js.Ints(t.Opened.Select(i => t.Boxes[i]));
                data["god_cnt"] = t.GodCount;
            }
            data["win_coin"] = t.PendingCoin;
            data["win_ticket"] = t.PendingTicket;
            return Reply.Ok(data);
        }

        static JsonObject StartBoxes(Ctx c, string game)
        {
            var t = State(c, game);
            if (t.Running) return Reply.Error(Status.Failed, "a round is running");
            if (t.PendingCoin > 0 || t.PendingTicket > 0) return Reply.Error(Status.Failed, "take or double up the last reward first");
            var bet = c.D.Obj("bet_data") ?? new JsonObject();
            string type = bet.Str("bet_type", "ticket");
            int value = bet.Int("bet_value");
            if (type != "ticket" || !BoxBets(game).Contains(value)) return Reply.Error(Status.Failed, "bet not in the odds table");
            if (!Pay(c, type, value)) return Reply.Error(type == "balance" ? Status.NoCoins : Status.NoTickets, "cannot pay the bet");
            t.Running = true;
            t.BetType = type;
            t.BetValue = value;
            t.Win = 0;
            t.GodCount = 0;
            t.Opened.Clear();
            t.Boxes = Enumerable.Range(0, BoxCount).Select(i => i < 2 ? 0 : i < 4 ? -1 : BoxMultiples[c.Rng.Next(BoxMultiples.Length)]).OrderBy(_ => c.Rng.Next()).ToList();
            return Reply.Ok(new JsonObject { ["game_state"] = "start_game", ["user_info"] = UserInfo(c.P) });
        }

        /// <summary>A box holds a multiple of the bet, -1 a god face (three end the round, the win doubled), 0 the box that ends it.</summary>
        static JsonObject PickBox(Ctx c, string game)
        {
            var t = State(c, game);
            if (!t.Running) return Reply.Error(Status.Failed, "no round running");
            int pick = c.D.Int("pick", -1);
            if (pick < 0 || pick >= BoxCount || t.Opened.Contains(pick)) return Reply.Error(Status.Failed, "bad pick");
            t.Opened.Add(pick);
            int item = t.Boxes[pick];
            bool end = false;
            if (item > 0) t.Win += item * t.BetValue;
            else if (item == -1) { t.GodCount++; if (t.GodCount >= 2) { t.Win *= 2; end = true; } }
            else end = true;
            if (t.Opened.Count >= BoxCount) end = true;
            if (!end) return Reply.Ok(new JsonObject { ["game_state"] = "item_open", ["open_item"] = item });
            t.Running = false;
            if (t.BetType == "balance") t.PendingCoin += t.Win * 100; else t.PendingTicket += (int)t.Win;
            return Reply.Ok(new JsonObject
            {
                ["game_state"] = "result",
                ["open_item"] = item,
                ["total_win"] = t.Win,
                ["box_open_item"] = Js.Ints(t.Opened.Select(i => t.Boxes[i])),
                ["god_cnt"] = t.GodCount,
            });
        }

        // ---------------------------------------------------------------- Mario (light-around slot)

        static readonly double[] MarioBets = { 1, 2, 5, 10 };
        /// <summary>Award positions: [coins per bet, free spins, gems per bet].</summary>
        static readonly int[][] MarioAwards =
        {
            new[] { 0, 0, 0 }, new[] { 500, 0, 0 }, new[] { 1000, 0, 0 }, new[] { 0, 0, 1 },
            new[] { 2000, 0, 0 }, new[] { 0, 1, 0 }, new[] { 5000, 0, 0 }, new[] { 0, 0, 3 },
            new[] { 10000, 0, 0 }, new[] { 0, 0, 0 }, new[] { 800, 0, 0 }, new[] { 0, 0, 5 },
        };
        const int MarioChance = 1;

        static JsonArray History(Ctx c, string game) => Js.List(c.W.TicketWinners.Where(w => w.Game == game).Reverse().Take(10).Select(w =>
        {
            var p = c.W.Find(w.ArkId);
            return (JsonNode)new JsonObject { ["user_id"] = w.ArkId, ["fb_id"] = p?.FbId ?? string.Empty, ["nickname"] = p?.Nickname ?? string.Empty, ["award"] = Js.Doubles(new[] { w.Coin, 0, w.Ticket }) };
        }));

        static JsonObject EnterMario(Ctx c)
        {
            var t = State(c, "mario");
            return Reply.Ok(new JsonObject
            {
                ["bet"] = MarioBets[0],
                ["bet_info"] = Js.Doubles(MarioBets),
                ["award"] = Js.List(MarioAwards.Select(a => (JsonNode)Js.Ints(a))),
                ["chance"] = MarioChance,
                ["history"] = History(c, "mario"),
                ["game_state"] = StateOf(t),
                ["win_amount"] = Js.Doubles(new[] { t.PendingCoin, 0, t.PendingTicket }),
                ["award_index"] = -1,
            });
        }

        static JsonObject SpinMario(Ctx c)
        {
            var t = State(c, "mario");
            double bet = c.D.Dbl("bet");
            if (!MarioBets.Contains(bet)) return Reply.Error(Status.Failed, "bad bet");
            if (c.D.Int("chance", MarioChance) != MarioChance) return Reply.Error(Status.Failed, "odds table changed");
            if (t.PendingCoin > 0 || t.PendingTicket > 0) return Reply.Error(Status.Failed, "take or double up the last reward first");
            if (!Pay(c, "ticket", (int)bet)) return Reply.Error(Status.NoTickets, "not enough gems");
            int index = c.Rng.Next(MarioAwards.Length);
            var a = MarioAwards[index];
            t.PendingCoin = a[0] * bet;
            t.PendingTicket = (int)(a[2] * bet);
            return Reply.Ok(new JsonObject
            {
                ["user_info"] = UserInfo(c.P),
                ["award_index"] = index,
                ["win_amount"] = Js.Doubles(new[] { t.PendingCoin, a[1], t.PendingTicket }),
                ["history"] = History(c, "mario"),
            });
        }

        // ---------------------------------------------------------------- triple seven (3 reels)

        static readonly int[] SevenBets = { 1, 2, 5, 10 };            // tickets, by bet_id 0..3
        /// <summary>The paytable by row (SevenSlotPaytable.OddsID): [coins, free spins, gems] per ticket bet. Symbols 1-3 are the
        /// fire, red and blue sevens, 4 the bell, 5 the bar, 6 the cherry; every spin pays at least the last row.</summary>
        static readonly double[][] SevenOdds =
        {
            new double[] { 0, 0, 50 }, new double[] { 20000, 0, 0 }, new double[] { 10000, 0, 0 }, new double[] { 0, 0, 10 }, new double[] { 5000, 0, 0 },
            new double[] { 3000, 0, 0 }, new double[] { 2000, 0, 0 }, new double[] { 1000, 0, 0 }, new double[] { 500, 0, 0 }, new double[] { 200, 0, 0 },
        };

        /// <summary>The highest bet_id the player's level allows.</summary>
        static int MaxSevenBet(Ctx c) => Math.Min(SevenBets.Length - 1, c.P.Level / 5);

        /// <summary>The paytable row three reels hit.</summary>
        static int SevenPrize(int[] r)
        {
            if (r[0] == r[1] && r[1] == r[2]) return r[0] <= 3 ? r[0] - 1 : r[0];
            if (r.All(s => s <= 3)) return 3;
            int cherries = r.Count(s => s == 6);
            return cherries == 2 ? 7 : cherries == 1 ? 8 : 9;
        }

        static int[] SevenReels(Ctx c) => Enumerable.Range(0, 3).Select(_ => 1 + c.Rng.Next(6)).ToArray();

        /// <summary>A win not yet collected is recovered with its reels (or, once doubled, goes on in the double-up).</summary>
        static JsonObject EnterSeven(Ctx c)
        {
            var t = State(c, "triple_seven");
            t.Reels ??= SevenReels(c);
            string state = StateOf(t);
            var data = new JsonObject
            {
                ["bet_info"] = Js.List(SevenBets.Select((v, i) => (JsonNode)new JsonObject { ["bet_id"] = i, ["value"] = v })),
                ["max_bet_id"] = MaxSevenBet(c),
                ["odds"] = Js.List(SevenOdds.Select(o => (JsonNode)Js.Doubles(o))),
                ["game_state"] = state == "double_up" && t.Rounds == 0 ? "recover" : state,
                ["win_amount"] = Js.Doubles(new[] { t.PendingCoin, 0, t.PendingTicket }),
                ["prize"] = t.Prize,
                ["bet_id"] = t.BetId,
                ["spin_reels"] = Js.Ints(t.Reels),
            };
            return Reply.Ok(data);
        }

        static JsonObject SpinSeven(Ctx c)
        {
            var t = State(c, "triple_seven");
            int betId = c.D.Int("bet_id", -1);
            if (betId < 0 || betId > MaxSevenBet(c)) return Reply.Error(Status.Locked, "bet_id not allowed");
            if (t.PendingCoin > 0 || t.PendingTicket > 0) return Reply.Error(Status.Failed, "take or double up the last reward first");
            int bet = SevenBets[betId];
            if (!Pay(c, "ticket", bet)) return Reply.Error(Status.NoTickets, "not enough gems");
            t.Reels = SevenReels(c);
            t.Prize = SevenPrize(t.Reels);
            t.BetId = betId;
            t.PendingCoin = SevenOdds[t.Prize][0] * bet;
            t.PendingTicket = (int)SevenOdds[t.Prize][2] * bet;
            return Reply.Ok(new JsonObject
            {
                ["spin_reels"] = Js.Ints(t.Reels),
                ["prize"] = t.Prize,
                ["win_amount"] = Js.Doubles(new[] { t.PendingCoin, 0, t.PendingTicket }),
                ["user_info"] = UserInfo(c.P),
            });
        }

        // ---------------------------------------------------------------- lucky wheel (gems in, coins out)

        static readonly int[] WheelBets = { 1, 3, 5, 10 };

        /// <summary>20 segments: award per gem bet and type (0 coins, 1 gems back).</summary>
        static JsonArray WheelInfo() => Js.List(Enumerable.Range(0, 20).Select(i => (JsonNode)new JsonObject { ["index"] = i, ["award"] = i % 5 == 4 ? 2 : 200 * (1 + i % 5), ["type"] = i % 5 == 4 ? 1 : 0 }));

        static JsonObject EnterWheel(Ctx c)
        {
            var t = State(c, "lucky_wheel");
            t.Running = true;
            return Reply.Ok(new JsonObject
            {
                ["user_info"] = UserInfo(c.P),
                ["game_state"] = new JsonObject { ["bet"] = Js.Ints(WheelBets), ["game_state"] = "set_init" },
                ["luckywheelinfo"] = WheelInfo(),
            });
        }

        static JsonObject SpinWheel(Ctx c)
        {
            var t = State(c, "lucky_wheel");
            if (!t.Running) return Reply.Error(Status.Failed, "enter the wheel first");
            int bet = c.D.Int("bet");
            if (!WheelBets.Contains(bet)) return Reply.Error(Status.Failed, "bad bet");
            if (!Pay(c, "ticket", bet)) return Reply.Error(Status.NoTickets, "not enough gems");
            int index = c.Rng.Next(20);
            var seg = (JsonObject)WheelInfo()[index];
            int award = seg.Int("award") * bet;
            int win = 0;
            if (seg.Int("type") == 0) { win = award; c.P.Balance += award; }
            else c.P.Ticket += award;
            t.Win += win;
            Record(c, "lucky_wheel", win, seg.Int("type") == 1 ? award : 0);
            return Reply.Ok(new JsonObject
            {
                ["user_info"] = UserInfo(c.P),
                ["game_state"] = new JsonObject { ["bet"] = bet },
                ["luckywheelresult"] = new JsonObject { ["index"] = index, ["win"] = win, ["totalwin"] = t.Win },
            });
        }

        static JsonObject ExitWheel(Ctx c)
        {
            var t = State(c, "lucky_wheel");
            var data = new JsonObject { ["totalwin"] = t.Win, ["user_info"] = UserInfo(c.P) };
            t.Running = false;
            t.Win = 0;
            return Reply.Ok(data);
        }

        // ---------------------------------------------------------------- scratch cards

        const int ScratchBet = 5;             // gems per card
        const string BonusWord = "BONUS";

        static JsonObject ScratchInfo(Ctx c) => Reply.Ok(new JsonObject
        {
            ["bet"] = ScratchBet,
            ["bonus"] = 10000,
            ["maga_win_balance"] = c.W.TicketWinners.Where(w => w.Game == "scratch").Select(w => w.Coin).DefaultIfEmpty(0).Max(),
        });

        static JsonObject CardView(Ctx c, TicketState t, bool withCard)
        {
            var d = UserInfo(c.P);
            d["collect_bonus"] = c.P.ScratchLetters;
            if (withCard && t.Running)
            {
                d["card_serial"] = t.Card;
                d["card_balance"] = (int)t.PendingCoin;
                d["card_ticket"] = t.PendingTicket;
                d["bet"] = ScratchBet;
                d["grid"] = Js.List(t.Boxes.Select((v, i) => (JsonNode)(t.Opened.Contains(i)
                    ? new JsonObject { ["set"] = 1, ["bonus"] = v < 0 ? BonusWord[Math.Min(BonusWord.Length - 1, -v - 1)].ToString() : string.Empty, ["balance"] = v > 0 ? v : 0, ["ticket"] = 0 }
                    : new JsonObject { ["set"] = 0 })));
            }
            else
            {
                // three cards on offer, each kept by its serial until it is bought
                while (t.Offers.Count < 3) t.Offers.Add("HC" + c.W.Serial().ToString("D6"));
                d["card_list"] = Js.Strs(t.Offers);
            }
            return d;
        }

        static JsonObject ScratchUser(Ctx c)
        {
            var t = State(c, "scratch");
            var d = CardView(c, t, true);
            d["game_state"] = StateOf(t);
            return Reply.Ok(d);
        }

        static JsonObject ScratchSelectCard(Ctx c)
        {
            var t = State(c, "scratch");
            if (t.Running) return Reply.Error(Status.Failed, "a card is being scratched");
            string serial = c.D.Str("serial");
            if (!t.Offers.Contains(serial)) return Reply.Error(Status.NotFound, "no such card on offer");
            if (!Pay(c, "ticket", ScratchBet)) return Reply.Error(Status.NoTickets, "not enough gems");
            t.Offers.Remove(serial);
            t.Running = true;
            t.Card = serial;
            t.PendingCoin = 0;
            t.PendingTicket = 0;
            t.Opened.Clear();
            // nine cells: coin prizes, and letters of BONUS (-1..-5)
            t.Boxes = Enumerable.Range(0, 9).Select(i => c.Rng.Next(4) == 0 ? -(1 + c.Rng.Next(BonusWord.Length)) : 100 * (1 + c.Rng.Next(20))).ToList();
            return Reply.Ok(CardView(c, t, true));
        }

        static JsonObject ScratchSelectGrid(Ctx c)
        {
            var t = State(c, "scratch");
            if (!t.Running) return Reply.Error(Status.Failed, "no card");
            int i = c.D.Int("index", -1);
            if (i < 0 || i >= t.Boxes.Count || t.Opened.Contains(i)) return Reply.Error(Status.Failed, "bad index");
            t.Opened.Add(i);
            var d = new JsonObject();
            int v = t.Boxes[i];
            if (v > 0) t.PendingCoin += v;
            else
            {
                char letter = BonusWord[-v - 1];
                if (!c.P.ScratchLetters.Contains(letter)) c.P.ScratchLetters += letter;
                if (BonusWord.All(ch => c.P.ScratchLetters.Contains(ch)))
                {
                    c.P.ScratchLetters = string.Empty;
                    c.P.Balance += 10000;
                    c.P.Ticket += 5;
                    d["collect_bonus_success"] = new JsonObject { ["balance"] = 10000, ["ticket"] = 5 };
                }
            }
            foreach (var kv in CardView(c, t, true)) d[kv.Key] = kv.Value?.Clone();
            d["mega_win"] = t.PendingCoin >= 10000 ? 1 : 0;
            return Reply.Ok(d);
        }

        static JsonObject ScratchCollect(Ctx c)
        {
            var t = State(c, "scratch");
            if (!t.Running) return Reply.Error(Status.Failed, "no card");
            for (int i = 0; i < t.Boxes.Count; i++)
                if (!t.Opened.Contains(i)) { t.Opened.Add(i); if (t.Boxes[i] > 0) t.PendingCoin += t.Boxes[i]; }
            var view = CardView(c, t, true);
            c.P.Balance += t.PendingCoin;
            Record(c, "scratch", t.PendingCoin, 0);
            t.Running = false;
            double won = t.PendingCoin;
            t.PendingCoin = 0;
            view["balance"] = c.P.Balance;
            view["ticket"] = c.P.Ticket;
            view["big_win"] = won >= 5000 ? 1 : 0;
            view["mega_win"] = won >= 10000 ? 1 : 0;
            view["win"] = won;
            return Reply.Ok(view);
        }

        static JsonObject ScratchWinners(Ctx c) => Reply.Ok(new JsonObject
        {
            ["winners"] = Js.List(c.W.TicketWinners.Where(w => w.Game == "scratch").Reverse().Take(20).Select(w => (JsonNode)new JsonObject { ["fb_id"] = c.W.Find(w.ArkId)?.FbId ?? string.Empty, ["balance"] = w.Coin })),
        });
    }
}
