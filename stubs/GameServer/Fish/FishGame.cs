// Stand-in for the game's servers: the fish table's systems (game, player, fish, item, jackpot, rank, marquee).
using System.Text.Json.Nodes;

namespace GameServer.Fish
{
    internal sealed partial class FishTable
    {
        public JsonObject Run(FishConnection c, string sys, string cmd, JsonObject data)
        {
            return new JsonObject { ["status"] = 2, ["msg"] = "unknown command " + sys + "/" + cmd };
        }
    }
}
