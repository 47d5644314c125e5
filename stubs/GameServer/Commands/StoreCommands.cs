// Stand-in for the game's servers: the store: product lists, sales, orders and their commits (granted only for orders the billing side marked paid).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Store;

namespace GameServer.Commands
{
    /// <summary>
    /// Registers store handlers that list products and sales, add orders to the world's order
    /// table, and grant an order's items. MakeOrder and SmsTrans add orders that are not yet paid.
    /// Commit, LegacyBuy and WebReceive each need an order of this player that is paid and not
    /// committed; they mark it committed before granting it. Grant adds coins scaled by VIP tier,
    /// and by the lucky wheel's rate for wheel orders, along with tickets, PK tickets, passes and
    /// VIP points, and it uses up flash-sale stock. Commit sends a treasure chest's order to the
    /// treasure book instead of Grant.
    /// </summary>
    internal static class StoreCommands
    {
        public static void Register(CommandRouter r)
        {
            r.Add("ASK_STORE_PAGE", StorePage);
            r.Add("GET_PRODUCT_LIST", c => ProductList(c, Catalog.Coins.Concat(Catalog.Gems)));
            r.Add("GET_PK_PRODUCT_LIST", c => ProductList(c, Catalog.PkTickets));
            r.Add("GET_PERIOD_SALE", PeriodSale);
            r.Add("GET_FLASH_SALE", FlashSale);
            r.Add("ASK_FLASH_SALE_LEFT_NUM", FlashSaleLeft);
            r.Add("FLASH_SALE_POP_UP", c => Reply.Ok(new JsonObject { ["flash_sale_id"] = c.D.Str("flash_sale_id") }));
            r.Add("MAKE_ORDER", MakeOrder);
            r.Add("COMMIT_PURCHASE", c => Commit(c, receipt: false));
            r.Add("COMMIT_RECEIPT", c => Commit(c, receipt: true));
            r.Add("WEB_RECEIVE", WebReceive);
            r.Add("GET_ITEM_INFO", ItemInfo);
            r.Add("GET_TICKET_INFO", TicketInfo);
            r.Add("CASH_ITEM", c => LegacyBuy(c, gems: false));
            r.Add("BUY_TICKET", c => LegacyBuy(c, gems: true));
            r.Add("SMS_TRANS", SmsTrans);
            r.Add("CANCEL_SMS_TRANS", CancelSms);
        }

        static JsonObject BuyerInfo(Player p) => new JsonObject { ["coin"] = p.Balance, ["vip_level"] = p.VipType, ["vip_point"] = p.VipPoint, ["ticket"] = p.Ticket };

        static JsonObject StorePage(Ctx c)
        {
            string img = c.W.BaseUrl + "patch/Store/";
            return Reply.Ok(new JsonObject
            {
                ["store_list"] = new JsonObject
                {
                    ["coin"] = new JsonObject { ["enable"] = true, ["img_url"] = img + "coin.png", ["product_bg"] = true },
                    ["ticket"] = new JsonObject { ["enable"] = true, ["img_url"] = img + "gem.png", ["product_bg"] = true },
                    ["week_card"] = new JsonObject { ["enable"] = true, ["img_url"] = img + "week_card.png", ["product_bg"] = false },
                },
            });
        }

        static JsonObject ProductList(Ctx c, System.Collections.Generic.IEnumerable<Product> products)
        {
            var map = new JsonObject();
            foreach (var p in products) map[p.PayId] = p.ToJson();
            return Reply.Ok(new JsonObject { ["products"] = map, ["user_info"] = BuyerInfo(c.P) });
        }

        static JsonObject PeriodSale(Ctx c)
        {
            var wc = Catalog.WeekCard;
            var pass = c.P.PeriodPasses.FirstOrDefault(x => x.DaysLeft > 0);
            var item = wc.SaleJson();
            item["sale_type"] = 1;   // the store's first pass slot (sale types count from 1)
            if (pass == null)
            {
                item["status"] = "product";
                item["can_buy"] = true;
            }
            else
            {
                item["status"] = "baught";
                item["left_take_times"] = pass.DaysLeft;
                long now = World.NowSec;
                item["next_take_timestamp"] = pass.LastDay == Player.Today ? (Player.Today + 1) * 86400 : now;   // paid today: tomorrow
                item["server_timestamp"] = now;
            }
            return Reply.Ok(new JsonObject { ["product_content"] = new JsonArray { item }, ["user_info"] = BuyerInfo(c.P) });
        }

        /// <summary>The sale offers: one per event, with a stock that purchases use up.</summary>
        static JsonObject FlashSale(Ctx c)
        {
            string evt = c.D.Str("event", "flash_sale");
            if (IsGift(evt) && c.P.GiftSaleLeft(evt) <= 0) return Reply.Ok();   // no gift open: the empty answer
            var data = SaleData(c, evt);
            return data == null ? Reply.Error(Status.NotReady, "sale sold out") : Reply.Ok(data);
        }

        /// <summary>A sale event's offer while it has stock (else null): its countdown, stock and products.</summary>
        static JsonObject SaleData(Ctx c, string evt)
        {
            var sale = Catalog.Sale(evt);
            int left = c.W.SaleStock(sale.SaleId);
            if (left <= 0) return null;
            return new JsonObject
            {
                ["event"] = SaleEventName(evt),
                ["ad_pic_url"] = c.W.BaseUrl + "patch/Sale/" + sale.SaleId + ".png",
                ["left_time"] = IsGift(evt) ? c.P.GiftSaleLeft(evt) : SaleLeft(World.NowSec),
                ["left_number"] = left,
                ["total_number"] = World.SaleStockSize,
                ["product_content"] = new JsonArray { sale.SaleJson() },
                ["update_frequency"] = 60,
            };
        }

        /// <summary>The wheel's resale, offered when the wheel is closed unbought: one sale product, flat, its items as base_item.</summary>
        static JsonObject WheelResale(Ctx c)
        {
            var offer = SaleData(c, LuckyWheel.ResaleEvent);
            if (offer == null) return null;
            var sale = Catalog.Sale(LuckyWheel.ResaleEvent);
            var d = sale.SaleJson();
            d["base_item"] = sale.TotalItem();
            foreach (var k in new[] { "event", "ad_pic_url", "left_time", "left_number", "total_number" }) d[k] = offer[k].DeepClone();
            return d;
        }

        /// <summary>The special-sale gifts, open while the player's state says (Player.GiftSaleLeft).</summary>
        static bool IsGift(string evt) => evt == "vip_level_up" || evt == "game_level_up" || evt == "birthday";

        /// <summary>A sale runs for the clock hour: the seconds left until the next one starts.</summary>
        static long SaleLeft(long now) => 3600 - now % 3600;

        /// <summary>The event names the client parses back into its EventKind.</summary>
        static string SaleEventName(string evt) => evt switch
        {
            "flash_sale" => "Flash_Sale",
            "resale_coin" => "resale_coin",
            "resale_gem" => "resale_gem",
            "taco" => "taco",
            _ => evt,
        };

        static JsonObject FlashSaleLeft(Ctx c)
        {
            string id = c.D.Str("flash_sale_id");
            return Reply.Ok(new JsonObject
            {
                ["flash_sale_id"] = id,
                ["left_number"] = c.W.SaleStock(id),
                ["total_number"] = World.SaleStockSize,
                ["update_frequency"] = 60,
                ["event"] = c.D.Str("event"),
            });
        }

        static JsonObject MakeOrder(Ctx c)
        {
            string payId = c.D.Str("pay_id");
            var product = Catalog.ByPayId(payId, c.D.Str("event", null));
            if (product == null) return Reply.Error(Status.NotFound, "unknown pay_id");
            if (product.Kind == "newbie" && c.P.NewbiePackTaken) return Reply.Error(Status.NotReady, "newbie pack already bought");
            if (!string.IsNullOrEmpty(product.SaleId) && product.Kind != "week_card" && c.W.SaleStock(product.SaleId) <= 0)
                return Reply.Error(Status.NotReady, "sale sold out");
            var order = new Order
            {
                Id = "P" + c.W.Serial().ToString("D8") + c.W.RandomHex(4),
                Serial = c.W.NextSerial,
                ArkId = c.P.ArkId,
                PayId = payId,
                PayType = c.D.Str("pay_type"),
                Product = product,
                Event = c.D.Str("event"),
                FlashSaleId = c.D.Str("flash_sale_id"),
                BoxId = c.D.Str("box_id"),
            };
            c.W.Orders[order.Id] = order;
            return Reply.Ok(new JsonObject { ["purchase_id"] = order.Id, ["pay_id"] = payId, ["product_id"] = product.ProductId });
        }

        /// <summary>
        /// The commit: only an order of this player that the billing side marked paid, and not yet
        /// committed, gives its items. data.status: 0 granted, 300 no such order for this player,
        /// 302 not paid, 305 already committed.
        /// </summary>
        static JsonObject Commit(Ctx c, bool receipt)
        {
            var payData = c.D.Obj("pay_data") ?? new JsonObject();
            Order order = null;
            string purchaseId = c.D.Str("purchase_id");
            if (!string.IsNullOrEmpty(purchaseId)) c.W.Orders.TryGetValue(purchaseId, out order);
            if (order == null && receipt)
            {
                // an unfinished receipt names only its pay_id: the player's oldest paid, uncommitted order for it
                string payId = c.D.Str("pay_id", payData.Str("sku"));
                order = c.W.Orders.Values.Where(o => o.ArkId == c.P.ArkId && o.PayId == payId && !o.Committed).OrderBy(o => o.Serial).FirstOrDefault(o => o.Paid)
                     ?? c.W.Orders.Values.Where(o => o.ArkId == c.P.ArkId && o.PayId == payId && !o.Committed).OrderBy(o => o.Serial).FirstOrDefault();
            }
            var commitData = new JsonObject { ["pay_data"] = payData.Clone(), ["pay_id"] = order?.PayId ?? c.D.Str("pay_id") };
            if (order == null || order.ArkId != c.P.ArkId)
                return CommitFailed(300, "no such order", commitData);
            if (order.Committed)
                return CommitFailed(305, "order already committed", commitData);
            if (!order.Paid)
                return CommitFailed(302, "order not paid", commitData);

            order.Committed = true;
            var data = new JsonObject
            {
                ["status"] = 0,
                ["commit_status"] = 0,
                ["commit_data"] = commitData,
                ["purchase_id"] = order.Id,
                ["give"] = true,
            };
            // a treasure chest's order buys its extra picks alone (the client reads "treasure" or "game")
            if (!string.IsNullOrEmpty(order.BoxId))
                data["treasure"] = Treasure.TreasureBook.Bought(c, order);
            else data["game"] = Grant(c, order);
            // a purchase (other than the wheel itself) is followed by the lucky wheel's offer
            if (order.Event != LuckyWheel.Event && LuckyWheel.Offer(c.W) is JsonObject offer)
            {
                data["flash_sale"] = offer;
                if (WheelResale(c) is JsonObject resale) data["flash_resale"] = resale;
            }
            return Reply.Ok(data);
        }

        static JsonObject CommitFailed(int status, string msg, JsonObject commitData) => Reply.Ok(new JsonObject
        {
            ["status"] = status,
            ["commit_status"] = status,
            ["msg"] = msg,
            ["commit_data"] = commitData,
        });

        /// <summary>Gives an order's items; the reply's game block as ParseProductData reads it.</summary>
        static JsonObject Grant(Ctx c, Order order)
        {
            var p = c.P;
            var product = order.Product;
            int vipBefore = p.VipType;
            double coin = Math.Round(product.TotalCoin * (1 + 0.1 * p.VipType));
            JsonObject wheel = null;
            if (order.Event == LuckyWheel.Event)
            {
                var spin = LuckyWheel.Spin(c.W, product, coin);
                coin = System.Math.Round(coin * spin.Rate);
                wheel = spin.Data;
            }
            p.Balance += coin;
            p.Ticket += product.TotalTicket;
            p.PkTicket += product.TotalPk;
            p.AddVipPoints(product.VipPoint);
            if (product.Kind == "newbie") p.NewbiePackTaken = true;
            if (product.Kind == "week_card") p.PeriodPasses.Add(new PeriodPass { DaysLeft = product.PassDays, DailyCoin = product.Coin, DailyTicket = 1 });
            if (!string.IsNullOrEmpty(order.FlashSaleId)) c.W.UseSaleStock(order.FlashSaleId);
            if (p.VipType > vipBefore)
                p.PendingPromos.Add(new JsonObject { ["promo_id"] = (int)c.W.Serial(), ["view_type"] = "VIP_LEVEL_UP", ["promo_map"] = new JsonArray(), ["data"] = new JsonObject { ["vip_level_up"] = true, ["vip_type"] = p.VipType } });

            var game = new JsonObject
            {
                ["product_item"] = new JsonObject { ["coin"] = coin, ["ticket"] = product.TotalTicket, ["pkticket"] = product.TotalPk, ["vip_point"] = product.VipPoint },
                ["after_user_data"] = new JsonObject { ["coin"] = p.Balance, ["ticket"] = p.Ticket, ["pkticket"] = p.PkTicket, ["vip_point"] = p.VipPoint },
                ["vip_level_info"] = VipLevelInfo(vipBefore),
            };
            if (p.VipType > vipBefore) game["after_vip_level_info"] = VipLevelInfo(p.VipType);
            if (!string.IsNullOrEmpty(order.Event)) game["event"] = order.Event;
            if (wheel != null) game["lucky_wheel_data"] = wheel;
            return game;
        }

        public static JsonObject VipLevelInfo(int tier) => new JsonObject
        {
            ["vip_level"] = tier,
            ["need_vip_point"] = Player.VipThresholds[Math.Min(tier, Player.VipThresholds.Length - 1)],
            ["next_vip_point"] = Player.VipThresholds[Math.Min(tier + 1, Player.VipThresholds.Length - 1)],
            ["add_point_odds"] = 1 + 0.1 * tier,
            ["buy_coin_odds"] = 1 + 0.1 * tier,
            ["share_post_odds"] = 1 + 0.05 * tier,
            ["daily_bonus_odds"] = 1 + 0.1 * tier,
        };

        /// <summary>Purchases made outside the app (web store): paid orders not yet committed are granted here.</summary>
        static JsonObject WebReceive(Ctx c)
        {
            var list = new JsonArray();
            foreach (var order in c.W.Orders.Values.Where(o => o.ArkId == c.P.ArkId && o.Paid && !o.Committed && o.PayType == "Web").OrderBy(o => o.Serial).ToList())
            {
                order.Committed = true;
                list.Add(Grant(c, order));
            }
            return Reply.Ok(new JsonObject { ["purchase_list"] = list });
        }

        static JsonArray LegacyItems(bool gems) => Js.List((gems ? Catalog.Gems : Catalog.Coins).Select((p, i) => (JsonNode)new JsonObject
        {
            ["item_tid"] = i,
            ["pay_id"] = p.PayId,
            ["product_id"] = p.ProductId,
            ["price"] = p.Price,
            ["amount"] = gems ? p.TotalTicket : p.TotalCoin,
        }));

        static JsonObject ItemInfo(Ctx c) => Reply.Ok(new JsonObject
        {
            ["item_list"] = LegacyItems(false),
            ["sms_item_info"] = new JsonObject { ["enable"] = false },
        });

        static JsonObject TicketInfo(Ctx c) => Reply.Ok(new JsonObject { ["item_list"] = LegacyItems(true), ["ticket_balance"] = c.P.Ticket });

        /// <summary>The older store path: the receipt id is an order made by MAKE_ORDER; it pays only once marked paid.</summary>
        static JsonObject LegacyBuy(Ctx c, bool gems)
        {
            string receiptId = c.D.Str("receipt_id");
            if (!c.W.Orders.TryGetValue(receiptId, out var order) || order.ArkId != c.P.ArkId)
                return Reply.Error(Status.PayIllegal, "no such order");
            if (order.Committed) return Reply.Error(Status.NotReady, "order already committed");
            if (!order.Paid) return Reply.Error(Status.PayIllegal, "order not paid");
            order.Committed = true;
            double balanceBefore = c.P.Balance;
            int ticketBefore = c.P.Ticket;
            Grant(c, order);
            return Reply.Ok(new JsonObject
            {
                ["key"] = c.D.Str("key"),
                ["extra_balance"] = c.P.Balance - balanceBefore,
                ["extra_ticket"] = c.P.Ticket - ticketBefore,
                ["balance"] = c.P.Balance,
                ["ticket_balance"] = c.P.Ticket,
                ["vip"] = c.P.Vip(),
                ["user_info"] = c.P.UserInfo(),
            });
        }

        /// <summary>Carrier billing: an order code the carrier bills; like every purchase it is unpaid until marked.</summary>
        static JsonObject SmsTrans(Ctx c)
        {
            string item = c.D.Str("sms_item");
            var product = Catalog.Coins.FirstOrDefault(p => p.PayId == item || p.ProductId == item);
            if (product == null) return Reply.Error(Status.NotFound, "unknown sms_item");
            var order = new Order
            {
                Id = "S" + c.W.Serial().ToString("D8"),
                Serial = c.W.NextSerial,
                ArkId = c.P.ArkId,
                PayId = product.PayId,
                PayType = "SMS",
                Product = product,
            };
            c.W.Orders[order.Id] = order;
            return Reply.Ok(new JsonObject { ["order_code"] = order.Id });
        }

        static JsonObject CancelSms(Ctx c)
        {
            string code = c.D.Str("order_code");
            if (!c.W.Orders.TryGetValue(code, out var order) || order.ArkId != c.P.ArkId || order.Committed)
                return Reply.Error(Status.NotFound, "no such order");
            c.W.Orders.Remove(code);
            return Reply.Ok(new JsonObject { ["order_code"] = code });
        }
    }
}
