// Stand-in for the game's servers: the fish game's tables (auth, any/new/join) and the dispatch of the table's systems.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Fish
{
    internal static class FishTables
    {
        public static List<FishTable> All(World w) => w.FishTableList;

        public static IEnumerable<FishTable> List(World w, string type) => All(w).Where(t => t.Type == type);

        public static FishTable Find(World w, string id) => All(w).FirstOrDefault(t => t.Id == id);

        public static FishTable New(World w, string type)
        {
            var t = new FishTable(w) { Id = "T" + w.Serial(), Type = string.IsNullOrEmpty(type) ? "normal" : type };
            All(w).Add(t);
            return t;
        }
    }

    internal static class FishRouter
    {
        /// <summary>Answers one socket message; null for messages that get no answer.</summary>
        public static JsonObject Run(World w, FishConnection conn, string sys, string cmd, JsonObject data)
        {
            if (cmd == "alive") return sys == null ? null : new JsonObject { ["status"] = 0 };
            if (cmd == "auth")
            {
                var p = w.Find(data.Str("ark_id"));
                if (p == null || p.ArkToken != data.Str("ark_token")) return new JsonObject { ["status"] = 5, ["msg"] = "invalid token" };
                conn.Player = p;
                return new JsonObject { ["status"] = 0, ["ark_id"] = p.ArkId };
            }
            if (conn.Player == null) return new JsonObject { ["status"] = 5, ["msg"] = "not authed" };

            if (sys == "table")
            {
                string type = data.Str("type", "normal");
                FishTable t;
                switch (cmd)
                {
                    case "any":
                        t = FishTables.List(w, type).FirstOrDefault(x => x.Players.Count() < FishTable.Seats) ?? FishTables.New(w, type);
                        break;
                    case "new":
                        t = FishTables.New(w, type);
                        break;
                    case "join":
                        t = FishTables.Find(w, data.Str("id"));
                        if (t == null) return new JsonObject { ["status"] = 1, ["msg"] = "no such table" };
                        if (t.Players.Count() >= FishTable.Seats) return new JsonObject { ["status"] = 2, ["msg"] = "table full" };
                        break;
                    case "leave":
                        conn.Table?.Leave(conn);
                        return new JsonObject { ["status"] = 0 };
                    default:
                        return new JsonObject { ["status"] = 2, ["msg"] = "unknown table command " + cmd };
                }
                conn.Table?.Leave(conn);
                int seat = t.Join(conn);
                return new JsonObject { ["status"] = 0, ["id"] = t.Id, ["type"] = t.Type, ["seat"] = seat, ["players"] = t.Players.Count() };
            }

            if (conn.Table == null) return new JsonObject { ["status"] = 1, ["msg"] = "join a table first" };
            return conn.Table.Run(conn, sys, cmd, data);
        }
    }
}
