// Stand-in for the game's servers: the decorations one player can give another (deco.sc and the give/history commands).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Social
{
    internal sealed class Decoration
    {
        public int Id;
        public string Name;
        public int Price;      // gems
    }

    internal static class Decorations
    {
        public static readonly Decoration[] All =
        {
            new Decoration { Id = 1, Name = "Rose", Price = 1 },
            new Decoration { Id = 2, Name = "Cake", Price = 3 },
            new Decoration { Id = 3, Name = "Trophy", Price = 5 },
            new Decoration { Id = 4, Name = "Crown", Price = 10 },
        };

        public static Decoration Find(int id) => All.FirstOrDefault(d => d.Id == id);

        public static JsonObject Catalog() => new JsonObject
        {
            ["deco_list"] = Js.List(All.Select(d => (JsonNode)new JsonObject { ["decoration_id"] = d.Id, ["name"] = d.Name, ["price"] = d.Price, ["pic"] = d.Id })),
        };
    }
}
