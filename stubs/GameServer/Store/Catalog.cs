// Stand-in for the game's servers: the store's products (coins, gems, PK tickets, week card, sales) and what each gives.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Store
{
    internal sealed class Product
    {
        public string PayId;
        public string ProductId;
        public string Kind;          // coin, ticket, pkticket, week_card, newbie, sale
        public double Price;
        public double Coin;
        public int Ticket;
        public int PkTicket;
        public int VipPoint;
        public double FreeRate;      // bonus share shown as "free" (0.2 = +20%)
        public string SaleId = string.Empty;
        public int PassDays;         // week card: days of daily rewards

        public double TotalCoin => System.Math.Round(Coin * (1 + FreeRate));
        public int TotalTicket => (int)System.Math.Round(Ticket * (1 + FreeRate));
        public int TotalPk => (int)System.Math.Round(PkTicket * (1 + FreeRate));

        public JsonObject Items(double coin, int ticket, int pk, int vip) => new JsonObject { ["coin"] = coin, ["ticket"] = ticket, ["pkticket"] = pk, ["vip_point"] = vip };

        public JsonObject BaseItem() => Items(Coin, Ticket, PkTicket, VipPoint);
        public JsonObject TotalItem() => Items(TotalCoin, TotalTicket, TotalPk, VipPoint);
        public JsonObject FreeItem() => Items(TotalCoin - Coin, TotalTicket - Ticket, TotalPk - PkTicket, 0);

        public JsonObject ToJson() => new JsonObject
        {
            ["pay_id"] = PayId,
            ["product_id"] = ProductId,
            ["currency_id"] = "USD",
            ["price"] = Price,
            ["tag"] = "NONE",
            ["show_free_rate"] = FreeRate > 0,
            ["base_item"] = BaseItem(),
            ["total_item"] = TotalItem(),
            ["free_rate"] = FreeItem(),
        };

        /// <summary>An entry of a sale's product_content.</summary>
        public JsonObject SaleJson() => new JsonObject
        {
            ["flash_sale_id"] = SaleId,
            ["product_id"] = ProductId,
            ["pay_id"] = PayId,
            ["currency_id"] = "USD",
            ["price"] = Price,
            ["fake_price"] = System.Math.Round(Price * 2, 2),
            ["base_item"] = BaseItem(),
            ["free_rate"] = FreeItem(),
            ["total_item"] = TotalItem(),
            ["first_item"] = TotalItem(),
        };
    }

    internal static class Catalog
    {
        // pay_id: one of the store ids the client registers (BuyCtrl.InitStore), e.g. "coin0.99";
        // product_id: the key it is registered under, the same without dots ("coin099").
        static Product P(string id, string kind, double price, double coin = 0, int ticket = 0, int pk = 0, double free = 0) => new Product
        {
            PayId = id,
            ProductId = id.Replace(".", string.Empty),
            Kind = kind,
            Price = price,
            Coin = coin,
            Ticket = ticket,
            PkTicket = pk,
            VipPoint = (int)(price * 10),
            FreeRate = free,
        };

        public static readonly List<Product> Coins = new List<Product>
        {
            P("coin0.99", "coin", 0.99, 50000),
            P("coin4.99", "coin", 4.99, 300000, free: 0.1),
            P("coin9.99", "coin", 9.99, 700000, free: 0.2),
            P("coin19.99", "coin", 19.99, 1600000, free: 0.3),
            P("coin49.99", "coin", 49.99, 4500000, free: 0.5),
        };

        public static readonly List<Product> Gems = new List<Product>
        {
            P("gem0.99", "ticket", 0.99, ticket: 10),
            P("gem4.99", "ticket", 4.99, ticket: 60, free: 0.1),
            P("gem9.99", "ticket", 9.99, ticket: 130, free: 0.2),
        };

        public static readonly List<Product> PkTickets = new List<Product>
        {
            P("pkticket0.99", "pkticket", 0.99, pk: 5),
            P("pkticket5.99", "pkticket", 5.99, pk: 30, free: 0.1),
        };

        public static readonly Product WeekCard = MakeWeekCard();

        static Product MakeWeekCard()
        {
            var p = P("spec4.99", "week_card", 4.99, 100000, 10);
            p.PassDays = 7;
            p.SaleId = "week_card_1";
            return p;
        }

        public static readonly Product Newbie = P("spec1.99", "newbie", 1.99, 400000, 20);

        /// <summary>Sale offers by event name (flash sale, resale, taco, level-up gifts, treasure box...). Sales share
        /// their store id by kind (coin sales "spec9.99", the gem resale "spec2.99", the treasure box "treasure0.99");
        /// the order's event tells them apart.</summary>
        public static Product Sale(string evt)
        {
            bool gems = evt == "resale_gem" || evt == "Resale_Gem", treasure = evt == "treasure_box";
            var baseProduct = gems ? Gems[1] : Coins[2];
            string payId = treasure ? TreasureSaleId : gems ? GemSaleId : CoinSaleId;
            var p = P(payId, baseProduct.Kind, treasure ? 0.99 : gems ? 2.99 : baseProduct.Price, baseProduct.Coin, baseProduct.Ticket, free: 1.0);
            p.SaleId = "sale_" + evt.ToLowerInvariant();
            return p;
        }

        /// <summary>The fish game's paid packages (first pay, monthly), pay_id "pack_" + package id.</summary>
        public static readonly List<Product> Packages = new List<Product>
        {
            P("pack_101", "package", 0.99, 0, 10),
            P("pack_102", "package", 4.99, 0, 50),
        };

        const string CoinSaleId = "spec9.99", GemSaleId = "spec2.99", TreasureSaleId = "treasure0.99";

        public static IEnumerable<Product> All() => Coins.Concat(Gems).Concat(PkTickets).Concat(Packages).Concat(new[] { WeekCard, Newbie });

        public static Product ByPayId(string payId, string evt = null)
        {
            var p = All().FirstOrDefault(x => x.PayId == payId);
            if (p != null) return p;
            if (payId == CoinSaleId || payId == GemSaleId || payId == TreasureSaleId)
                return Sale(!string.IsNullOrEmpty(evt) ? evt : payId == GemSaleId ? "resale_gem" : payId == TreasureSaleId ? "treasure_box" : "flash_sale");
            return null;
        }
    }
}
