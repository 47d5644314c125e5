// Stand-in for the game's servers: the Ark SDK systems on the command endpoint (table, mail, backpack, gifts, lottery, sign-in ...), reply shape {status, msg, ...}.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Systems
{
    internal delegate JsonObject SystemHandler(World w, Player p, JsonObject data);

    internal sealed class SystemRouter
    {
        readonly World _world;
        readonly Dictionary<string, SystemHandler> _handlers = new Dictionary<string, SystemHandler>();

        public SystemRouter(World world)
        {
            _world = world;
            TableSystem.Register(this);
            FishSideSystems.Register(this);
        }

        public void Add(string cmdId, string cmdName, SystemHandler h) => _handlers[cmdId + "/" + cmdName] = h;

        public static JsonObject Ok(JsonObject extra = null)
        {
            var o = extra ?? new JsonObject();
            o["status"] = 0;
            if (!o.ContainsKey("msg")) o["msg"] = string.Empty;
            return o;
        }

        public static JsonObject Fail(int status, string msg) => new JsonObject { ["status"] = status, ["msg"] = msg };

        public JsonObject Run(Player p, string cmdId, string cmdName, JsonObject data)
        {
            if (!_handlers.TryGetValue(cmdId + "/" + cmdName, out var h)) return Fail(2, "unknown system command " + cmdId + "/" + cmdName);
            if (p == null) return Fail(5, "no player");
            return h(_world, p, data);
        }
    }

    /// <summary>The table system: where the fish game's socket is (connect), and its tables.</summary>
    internal static class TableSystem
    {
        public static void Register(SystemRouter r)
        {
            r.Add("table", "connect", (w, p, d) => SystemRouter.Ok(new JsonObject { ["url"] = "127.0.0.1:" + w.SocketPort }));
            r.Add("table", "tables", (w, p, d) =>
            {
                var tables = new JsonArray();
                foreach (var t in Fish.FishTables.List(w, d.Str("type", "normal")))
                    tables.Add(new JsonArray { "127.0.0.1:" + w.SocketPort + "/" + t.Id, t.Players.Count() });
                return SystemRouter.Ok(new JsonObject { ["tables"] = tables });
            });
            r.Add("table", "table", (w, p, d) =>
            {
                var t = Fish.FishTables.Find(w, d.Str("id"));
                if (t == null) return SystemRouter.Fail(1, "no such table");
                return SystemRouter.Ok(new JsonObject { ["url"] = "127.0.0.1:" + w.SocketPort, ["id"] = t.Id });
            });
        }
    }
}
