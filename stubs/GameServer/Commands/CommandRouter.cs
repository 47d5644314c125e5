// Stand-in for the game's servers: dispatch of the game/store commands by cmd_name, in the client's reply shape {status, data}.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
    /// <summary>Status ids the stand-in answers with.</summary>
    internal static class Status
    {
        public const int Ok = 0;
        public const int Failed = 1;            // request refused by the game's rules (bad state, bad argument)
        public const int Unknown = 2;           // command the stand-in does not know: the client disconnects with a code
        public const int NoCoins = 3;
        public const int NoTickets = 4;
        public const int InvalidToken = 5;
        public const int Locked = 6;            // level, VIP or game lock
        public const int NotReady = 7;          // already collected or not yet available
        public const int NotFound = 8;
        public const int Expired = 9;
        public const int PayIllegal = 300;      // purchase commit for an order the billing side never marked paid
    }

    internal static class Reply
    {
        public static JsonObject Ok(JsonNode data = null) => new JsonObject
        {
            ["status"] = new JsonObject { ["id"] = Status.Ok, ["msg"] = string.Empty },
            ["data"] = data ?? new JsonObject(),
        };

        public static JsonObject Error(int id, string msg, JsonNode data = null) => new JsonObject
        {
            ["status"] = new JsonObject { ["id"] = id, ["msg"] = msg ?? string.Empty },
            ["data"] = data ?? new JsonObject(),
        };
    }

    /// <summary>One command as a handler sees it.</summary>
    internal sealed class Ctx
    {
        public World W;
        public Player P;
        public string Name;
        public JsonObject D;        // cmd_data as the client sent it

        public Random Rng => W.Rng;
    }

    internal delegate JsonObject Handler(Ctx c);

    internal sealed class CommandRouter
    {
        readonly World _world;
        readonly Dictionary<string, Handler> _handlers = new Dictionary<string, Handler>();

        public CommandRouter(World world)
        {
            _world = world;
            Lobby.Register(this);
            SlotCommands.Register(this);
            StoreCommands.Register(this);
            SocialCommands.Register(this);
            ChatCommands.Register(this);
            ContestCommands.Register(this);
            TourCommands.Register(this);
            TicketCommands.Register(this);
            MiscCommands.Register(this);
        }

        public void Add(string name, Handler h) => _handlers[name] = h;

        public JsonObject Run(Player p, string name, JsonObject data)
        {
            // Resends go out as DEFAULT: the command's own name is in cmd_data.cmd.
            if (name == "DEFAULT" || string.IsNullOrEmpty(name)) name = data.Str("cmd");
            if (!_handlers.TryGetValue(name ?? string.Empty, out var h))
                return Reply.Error(Status.Unknown, "unknown command " + name);
            if (p == null) return Reply.Error(Status.InvalidToken, "no player");
            return h(new Ctx { W = _world, P = p, Name = name, D = data });
        }
    }
}
