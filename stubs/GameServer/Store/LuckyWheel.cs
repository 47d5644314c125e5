// Stand-in for the game's servers: the lucky (rotary) prize wheel sold after a purchase: the offer that a commit carries
// (data.flash_sale, event "lucky_wheel"), and the spin that buying it makes (data.game.lucky_wheel_data): the coins of
// the wheel's product times the rate the wheel stops on.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Store
{
    internal static class LuckyWheel
    {
        public const string Event = "lucky_wheel", ResaleEvent = "resale_lucky_wheel";
        static readonly double[] Rates = { 1, 1.2, 1.5, 2, 3, 5 };
        static readonly int[] Weights = { 30, 25, 20, 15, 7, 3 };

        static JsonArray WheelMap() => new JsonArray(Rates.Select(r => (JsonNode)new JsonObject { ["rate"] = r, ["view"] = "normal" }).ToArray());

        static JsonObject Describe(Product p, int hit)
        {
            var d = p.SaleJson();
            d["event"] = Event;
            d["wheel_map"] = WheelMap();
            d["max_rate"] = Rates.Max();
            d["hit_index"] = hit;
            d["special_view"] = 0;
            return d;
        }

        /// <summary>The wheel offered after a purchase (while its sale has stock).</summary>
        public static JsonObject Offer(World w)
        {
            var p = Catalog.Sale(Event);
            return w.SaleStock(p.SaleId) > 0 ? Describe(p, 0) : null;
        }

        /// <summary>The spin paid for by buying the wheel: where it stops and what the product gives at that rate.</summary>
        public static (double Rate, JsonObject Data) Spin(World w, Product p, double coin)
        {
            int roll = w.Rng.Next(Weights.Sum()), hit = 0;
            while (roll >= Weights[hit]) roll -= Weights[hit++];
            var d = Describe(p, hit);
            d["item_sum_up"] = p.Items(System.Math.Round(coin * Rates[hit]), p.TotalTicket, p.TotalPk, p.VipPoint);
            return (Rates[hit], d);
        }
    }
}
