// Stand-in for the game's servers: the Ark endpoints (key, login, auth, bind, register, command, drtcmd) in the client's envelope.
using System;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer.Ark
{
    /// <summary>
    /// Request body: Base64(UTF-8({"ark_sign": hex HMAC-SHA1(key, ark_data), "ark_data": Base64(UTF-8(json))}));
    /// reply body: Base64(UTF-8(json)).
    /// </summary>
    internal sealed class ArkEndpoints
    {
        readonly World _world;
        readonly Commands.CommandRouter _commands;
        readonly Systems.SystemRouter _systems;

        public ArkEndpoints(World world)
        {
            _world = world;
            _commands = new Commands.CommandRouter(world);
            _systems = new Systems.SystemRouter(world);
        }

        public HttpResponse Handle(HttpRequest req, string endpoint)
        {
            if (endpoint.Length == 0)
            {
                _world.Note("ark key");
                return HttpResponse.Text(_world.ArkKey);
            }

            JsonObject data = Open(req.BodyText, out string error);
            if (data == null) return HttpResponse.Text(error, 400);

            lock (_world.Sync)
            {
                switch (endpoint)
                {
                    case "login": _world.Note("ark login"); return Reply(Login(data));
                    case "auth": _world.Note("ark auth"); return Reply(Auth(data));
                    case "bind": return Reply(Bind(data));
                    case "register": return Reply(Register(data));
                    case "command": return Command(data, direct: false);
                    case "drtcmd": return Command(data, direct: true);
                    default: return HttpResponse.NotFound();
                }
            }
        }

        /// <summary>Decodes the envelope and checks its signature against the key that GET handed out.</summary>
        JsonObject Open(string body, out string error)
        {
            error = null;
            JsonObject outer;
            try { outer = Js.ParseObject(Encoding.UTF8.GetString(FromBase64(body))); }
            catch (FormatException) { outer = null; }
            if (outer == null) { error = "bad envelope"; return null; }
            string arkData = outer.Str("ark_data");
            if (Hash.HmacSha1Hex(_world.ArkKey, arkData) != outer.Str("ark_sign"))
            {
                error = "bad signature";
                return null;
            }
            try { return Js.ParseObject(Encoding.UTF8.GetString(FromBase64(arkData))); }
            catch (FormatException) { error = "bad ark_data"; return null; }
        }

        /// <summary>Base64 read leniently, as the real server does: characters outside the alphabet are skipped (the client
        /// sends its text as two bytes per char, a NUL after each).</summary>
        internal static byte[] FromBase64(string text)
        {
            var sb = new StringBuilder(text?.Length ?? 0);
            foreach (char c in text ?? "")
                if (c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z' || c >= '0' && c <= '9' || c == '+' || c == '/' || c == '=') sb.Append(c);
            return Convert.FromBase64String(sb.ToString());
        }

        internal static HttpResponse Reply(JsonObject json) => HttpResponse.Text(Convert.ToBase64String(Encoding.UTF8.GetBytes(json.ToJsonString())));

        /// <summary>login: {from_type, from_id, from_token} → {auto_id, invite_code}; a new device or account gets a new player.</summary>
        JsonObject Login(JsonObject d)
        {
            string fromType = d.Str("from_type");
            string fromId = d.Str("from_id");
            string fromToken = d.Str("from_token");
            if (string.IsNullOrEmpty(fromType) || string.IsNullOrEmpty(fromId))
                return new JsonObject { ["ark_status"] = 1, ["msg"] = "from_type and from_id are required" };
            if (fromType == "dalverex" && !Account.CompanyAccountService.TokenValid(_world, fromId, fromToken))
                return new JsonObject { ["ark_status"] = 2, ["msg"] = "account token refused" };

            Player p = _world.AccountsByFrom.TryGetValue(fromType + ":" + fromId, out var arkId) ? _world.Find(arkId) : null;
            if (p == null)
            {
                p = _world.CreatePlayer(fromType, fromId);
                var extra = d.Obj("extra_data");
                if (extra != null && extra.Has("name")) p.Nickname = extra.Str("name");
            }
            return new JsonObject { ["auto_id"] = p.ArkId, ["invite_code"] = p.InviteCode };
        }

        /// <summary>auth: {auto_id, invite_code} → {ark_id, ark_token}; a new token replaces the previous one.</summary>
        JsonObject Auth(JsonObject d)
        {
            var p = _world.Find(d.Str("auto_id"));
            if (p == null || p.InviteCode != d.Str("invite_code"))
                return new JsonObject { ["ark_status"] = 1, ["msg"] = "unknown auto_id or invite_code" };
            p.PrevArkToken = p.ArkToken;
            p.PrevArkTokenUntil = World.NowSec + PrevTokenSeconds;
            p.ArkToken = _world.RandomHex(16);
            return new JsonObject
            {
                ["ark_id"] = p.ArkId,
                ["ark_token"] = p.ArkToken,
                ["from_type"] = p.FromType,
                ["from_id"] = p.FromId,
            };
        }

        /// <summary>bind: attaches a third-party login to the current account, unless that login already has an account.</summary>
        JsonObject Bind(JsonObject d)
        {
            var p = _world.Find(d.Str("auto_id"));
            if (p == null || p.InviteCode != d.Str("invite_code"))
                return new JsonObject { ["ark_status"] = 1, ["msg"] = "unknown auto_id or invite_code" };
            string key = d.Str("from_type") + ":" + d.Str("from_id");
            if (_world.AccountsByFrom.TryGetValue(key, out var bound) && bound != p.ArkId)
            {
                var other = _world.Find(bound);
                return new JsonObject { ["auto_id"] = other.ArkId, ["invite_code"] = other.InviteCode, ["bind_status"] = 1 };
            }
            _world.AccountsByFrom[key] = p.ArkId;
            p.FromType = d.Str("from_type");
            p.FromId = d.Str("from_id");
            if (p.FromType == "facebook") p.ThirdPartyId = p.FromId;
            return new JsonObject { ["auto_id"] = p.ArkId, ["invite_code"] = p.InviteCode, ["bind_status"] = 0 };
        }

        /// <summary>register (Ark's own company-account form): makes the account, answers like the account service.</summary>
        JsonObject Register(JsonObject d)
        {
            int status = Account.CompanyAccountService.Create(_world, d.Str("account"), d.Str("password"), out var acc);
            var result = new JsonObject { ["ark_status"] = status, ["ark_type"] = "register" };
            if (acc != null) result["ark_data"] = new JsonObject { ["user_id"] = acc.UserId, ["access_token"] = acc.AccessToken, ["member_type"] = "dalverex" };
            return result;
        }

        const int PrevTokenSeconds = 30;

        HttpResponse Command(JsonObject d, bool direct)
        {
            string cmdId = d.Str("cmd_id");
            string cmdName = d.Str("cmd_name");
            JsonObject cmdData = d.Obj("cmd_data") ?? new JsonObject();

            Player p = null;
            if (!direct)
            {
                p = _world.Find(d.Str("ark_id"));
                string token = d.Str("ark_token");
                bool previous = p != null && !string.IsNullOrEmpty(p.PrevArkToken) && p.PrevArkToken == token && World.NowSec <= p.PrevArkTokenUntil;
                if (p == null || string.IsNullOrEmpty(p.ArkToken) || (p.ArkToken != token && !previous))
                {
                    // An empty body is the Ark client's "invalid token" (ArkClient: empty text → ResultStatus.InvalidToken),
                    // which starts its reconnect. Logged as status 5.
                    _world.CommandLog.Add((cmdId == "game" || cmdId == "store" ? (cmdName == "DEFAULT" ? cmdData.Str("cmd", cmdName) : cmdName) : cmdId + "/" + cmdName, 5));
                    _world.Note("command " + cmdName + " 5 (invalid token)");
                    return HttpResponse.Text(string.Empty);
                }
            }
            else
            {
                p = _world.Find(d.Str("ark_id")) ?? _world.Find(cmdData.Str("ark_id"));
            }

            bool gameCmd = cmdId == "game" || cmdId == "store";
            JsonObject result = gameCmd ? _commands.Run(p, cmdName, cmdData) : _systems.Run(p, cmdId, cmdName, cmdData);
            string name = gameCmd ? (cmdName == "DEFAULT" ? cmdData.Str("cmd", cmdName) : cmdName) : cmdId + "/" + cmdName;
            int status = gameCmd ? (result.Obj("status")?.Int("id") ?? 0) : result.Int("status");
            _world.CommandLog.Add((name, status));
            _world.Note("command " + name + " " + status);
            if (direct) return Reply(result);
            return Reply(new JsonObject { ["cmd_data"] = result });
        }
    }
}
