// Stand-in for the game's servers: the treasure game: keys earned by spinning open a chest draw; picks reveal its prizes; extra picks cost gems or a purchase.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Commands;

namespace GameServer.Treasure
{
    /// <summary>EGameStatus as the treasure screens read it: 0 none, 1 can draw, 2 drawing, 3 drawing and waiting for a purchase, 4 over.</summary>
    internal static class TStatus
    {
        public const int None = 0, CanDraw = 1, Gaming = 2, WaitBuy = 3, End = 4;
    }

    internal sealed class TreasureState
    {
        public int Level = 1;          // chest level (box_lv)
        public int Status => Drawing ? (Times > 0 ? TStatus.Gaming : TStatus.WaitBuy) : Keys >= NeedKeys ? TStatus.CanDraw : TStatus.None;
        public int Keys;
        public int NeedKeys = 5;
        public double TotalWin;        // wins counted toward the chest since it opened
        public bool Drawing;
        public int BoxId;
        public int Times;              // picks left
        public List<Prize> Prizes = new List<Prize>();
        public Dictionary<int, List<Prize>> Chests = new Dictionary<int, List<Prize>>();   // by level: the chest's cards as shown, dealt until it is drawn
        public double DrawCoin;
        public int DrawTicket;
    }

    internal sealed class Prize
    {
        public bool Coin;
        public double Amount;
        public int Rank;               // background rank shown (bg)
        public int State;              // 0 closed, 1 opened by a pick, 2 shown after the draw
    }

    internal static class TreasureBook
    {
        public const double OddsLimit = 5;      // a spin that wins 5x its bet earns a key
        public const double BetLimit = 500;

        static TreasureState Of(Player p) => p.Treasure ??= new TreasureState();

        /// <summary>Called on every paid spin.</summary>
        public static void OnSpin(Player p, double totalBet, double win)
        {
            var t = Of(p);
            if (t.Drawing) return;
            if (totalBet >= BetLimit && win >= totalBet * OddsLimit) t.Keys = Math.Min(t.NeedKeys, t.Keys + 1);
            t.TotalWin += win;
        }

        static double Standard(int level) => 100000.0 * level;

        static List<Prize> MakePrizes(int level, Random rng)
        {
            var list = new List<Prize>();
            for (int i = 0; i < 6; i++)   // the six cards the screen lays out
            {
                bool coin = rng.Next(4) != 0;
                list.Add(new Prize { Coin = coin, Amount = coin ? 5000.0 * level * (1 + rng.Next(10)) : level * (1 + rng.Next(5)), Rank = rng.Next(3) });
            }
            return list;
        }

        /// <summary>The player's chest of that level as shown: its cards, dealt from the server's stream once, until the chest is drawn.</summary>
        static List<Prize> Chest(Ctx c, TreasureState t, int level) => t.Chests.TryGetValue(level, out var cards) ? cards : t.Chests[level] = MakePrizes(level, c.Rng);

        static JsonObject PrizeItem(Prize x) => x.Coin ? new JsonObject { ["coin"] = x.Amount, ["bg"] = x.Rank } : new JsonObject { ["ticket"] = x.Amount, ["bg"] = x.Rank };

        static JsonArray Awards(TreasureState t) => Js.List(t.Prizes.Select(x => (JsonNode)new JsonObject { ["state"] = x.State, ["item"] = PrizeItem(x) }));

        static JsonArray Products(Ctx c, TreasureState t) => new JsonArray
        {
            new JsonObject { ["type"] = "Gems", ["price"] = 10 * t.Level, ["times"] = 1, ["pay_data"] = new JsonObject() },
            new JsonObject { ["type"] = "USD", ["price"] = 0.99, ["times"] = 3, ["pay_data"] = TreasureProduct(t).SaleJson() },
        };

        static Store.Product TreasureProduct(TreasureState t)
        {
            var p = Store.Catalog.Sale("treasure_box");
            p.Coin = 0;
            p.Ticket = 0;
            return p;
        }

        static JsonObject DrawData(Ctx c, TreasureState t)
        {
            var data = new JsonObject
            {
                ["box_id"] = t.BoxId,
                ["box_lv"] = t.Level,
                ["game_state"] = t.Status,
                ["remain_times"] = t.Times,
                ["win"] = new JsonObject { ["coin"] = t.DrawCoin, ["ticket"] = t.DrawTicket },
                ["awards"] = Awards(t),
            };
            if (t.Times == 0) data["product_list"] = Products(c, t);
            return data;
        }

        public static JsonObject Enter(Ctx c)
        {
            var t = Of(c.P);
            if (t.Drawing) return Reply.Ok(DrawData(c, t));
            var boxes = new JsonArray();
            for (int lv = 1; lv <= 5; lv++)
            {
                boxes.Add(new JsonObject { ["box_lv"] = lv, ["total_win"] = Standard(lv), ["award"] = Js.List(Chest(c, t, lv).Select(x => (JsonNode)PrizeItem(x))) });
            }
            return Reply.Ok(new JsonObject
            {
                ["box_lv"] = Math.Min(t.Level, 5) - 1,
                ["game_state"] = t.Status,
                ["treasure"] = boxes,
                ["keys"] = t.Keys,
                ["need_keys"] = t.NeedKeys,
                ["total_win"] = t.TotalWin,
                ["time_left"] = 86400 - World.NowSec % 86400,
                ["odds_limit"] = OddsLimit,
                ["bet_limit"] = BetLimit,
            });
        }

        public static JsonObject Start(Ctx c)
        {
            var t = Of(c.P);
            if (t.Drawing) return Reply.Ok(new JsonObject { ["box_id"] = t.BoxId, ["remain_times"] = t.Times });
            if (t.Keys < t.NeedKeys) return Reply.Error(Status.NotReady, "not enough keys");
            t.Keys = 0;
            t.Drawing = true;
            t.BoxId = (int)c.W.Serial();
            t.Times = 3;
            t.DrawCoin = 0;
            t.DrawTicket = 0;
            t.Prizes = Chest(c, t, t.Level).OrderBy(x => c.Rng.Next()).ToList();   // the shown cards, face down in a new order
            t.Chests.Remove(t.Level);
            return Reply.Ok(new JsonObject { ["box_id"] = t.BoxId, ["remain_times"] = t.Times });
        }

        public static JsonObject Select(Ctx c)
        {
            var p = c.P;
            var t = Of(p);
            if (!t.Drawing || c.D.Int("box_id") != t.BoxId) return Reply.Error(Status.NotFound, "no chest open");
            if (t.Times <= 0) return Reply.Error(Status.NotReady, "no picks left");
            int i = c.D.Int("index", -1);
            if (i < 0 || i >= t.Prizes.Count || t.Prizes[i].State != 0) return Reply.Error(Status.Failed, "bad index");
            var prize = t.Prizes[i];
            prize.State = 1;
            t.Times--;
            if (prize.Coin) { p.Balance += prize.Amount; t.DrawCoin += prize.Amount; }
            else { p.Ticket += (int)prize.Amount; t.DrawTicket += (int)prize.Amount; }
            var data = DrawData(c, t);
            data["award"] = PrizeItem(prize);
            data["user_coin"] = p.Balance;
            data["user_ticket"] = p.Ticket;
            if (t.Times == 0)
                data["remain_awards"] = Js.List(t.Prizes.Select(x => (JsonNode)new JsonObject { ["state"] = x.State == 0 ? 2 : x.State, ["item"] = PrizeItem(x) }));
            return Reply.Ok(data);
        }

        public static JsonObject BuyTimes(Ctx c)
        {
            var p = c.P;
            var t = Of(p);
            if (!t.Drawing || c.D.Int("box_id") != t.BoxId) return Reply.Error(Status.NotFound, "no chest open");
            int price = (int)Math.Round(c.D.Dbl("price"));
            int add = c.D.Int("extra_times", 1);
            if (price != 10 * t.Level * add || add <= 0) return Reply.Error(Status.Failed, "price does not match");
            if (p.Ticket < price) return Reply.Error(Status.NoTickets, "not enough gems");
            p.Ticket -= price;
            t.Times += add;
            LayOutAgain(t);
            return Reply.Ok(new JsonObject { ["box_id"] = t.BoxId, ["remain_times"] = t.Times, ["user_ticket"] = p.Ticket });
        }

        /// <summary>
        /// Picks bought: the screen lays its cards out again with the first prize taken in the last place (the card there
        /// in its place), so the chest's prizes follow and the next pick's index names the same card.
        /// </summary>
        static void LayOutAgain(TreasureState t)
        {
            int taken = t.Prizes.FindIndex(x => x.State == 1), last = t.Prizes.Count - 1;
            if (taken >= 0) (t.Prizes[taken], t.Prizes[last]) = (t.Prizes[last], t.Prizes[taken]);
        }

        /// <summary>A paid purchase of extra picks (the store's commit passes it here).</summary>
        public static JsonObject Bought(Ctx c, Order order)
        {
            var t = Of(c.P);
            if (t.Drawing && order.BoxId == t.BoxId.ToString()) { t.Times += 3; LayOutAgain(t); }
            return new JsonObject { ["box_id"] = t.BoxId, ["remain_times"] = t.Times, ["user_ticket"] = c.P.Ticket };
        }

        public static JsonObject End(Ctx c)
        {
            var t = Of(c.P);
            if (!t.Drawing) return Reply.Error(Status.NotFound, "no chest open");
            t.Drawing = false;
            t.Level = Math.Min(5, t.Level + 1);
            t.TotalWin = 0;
            return Reply.Ok(new JsonObject { ["box_lv"] = t.Level, ["game_state"] = t.Status, ["coin"] = t.DrawCoin, ["ticket"] = t.DrawTicket });
        }
    }
}
