// Stand-in for the game's servers: the company-account service that IGSIDLogin calls (register, login, auth, command), form posts of ark_sign/ark_data.
using System;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer.Account
{
    /// <summary>
    /// Requests are form posts with ark_data = Base64(JSON) and ark_sign = hex HMAC-SHA1 keyed with the
    /// game code (register/login/auth) or with the ark_key handed out by auth (command). Replies are
    /// Base64(JSON {ark_status, ark_type, ark_data}). ark_status: 0 OK, 1 data missing, 2 wrong
    /// account or password, 3 account already exists.
    /// </summary>
    internal sealed class CompanyAccountService
    {
        public const int Ok = 0, DataNone = 1, DataWrong = 2, MemExisted = 3;

        readonly World _world;

        public CompanyAccountService(World world) { _world = world; }

        public HttpResponse Handle(HttpRequest req, string endpoint)
        {
            var form = req.Form();
            form.TryGetValue("ark_data", out var arkData);
            form.TryGetValue("ark_sign", out var arkSign);
            arkData ??= string.Empty;
            JsonObject data;
            try { data = Js.ParseObject(Encoding.UTF8.GetString(Ark.ArkEndpoints.FromBase64(arkData))); }
            catch (FormatException) { data = null; }
            if (data == null) return Answer(DataNone, endpoint, null);

            lock (_world.Sync)
            {
                string key = endpoint == "command" ? KeyOf(data.Str("ark_id")) : _world.Options.GameCode;
                if (key == null || Hash.HmacSha1Hex(key, arkData) != arkSign) return Answer(DataWrong, endpoint, null);
                switch (endpoint)
                {
                    case "register": return Register(data);
                    case "login": return Login(data);
                    case "auth": return Auth(data);
                    default: return Command(data);
                }
            }
        }

        static HttpResponse Answer(int status, string type, JsonObject data)
        {
            var json = new JsonObject { ["ark_status"] = status, ["ark_type"] = type, ["ark_data"] = data ?? new JsonObject() };
            return HttpResponse.Text(Convert.ToBase64String(Encoding.UTF8.GetBytes(json.ToJsonString())));
        }

        static string PasswordHash(string account, string password) => Hash.Sha256Hex(account + ":" + password);

        public static int Create(World w, string account, string password, out CompanyAccount acc)
        {
            acc = null;
            account = (account ?? string.Empty).Trim().ToLowerInvariant();
            if (account.Length < 6 || account.Length > 50 || string.IsNullOrEmpty(password) || password.Length < 6) return DataNone;
            if (w.CompanyAccounts.ContainsKey(account)) return MemExisted;
            acc = new CompanyAccount
            {
                Account = account,
                PasswordHash = PasswordHash(account, password),
                UserId = "D" + w.Serial().ToString("D7"),
                AccessToken = w.RandomHex(16),
            };
            w.CompanyAccounts[account] = acc;
            return Ok;
        }

        /// <summary>Whether a token was issued by login for this account's user id (the Ark login's check for from_type "dalverex").</summary>
        public static bool TokenValid(World w, string userId, string token)
        {
            foreach (var a in w.CompanyAccounts.Values)
                if (a.UserId == userId) return a.AccessToken == token;
            return false;
        }

        HttpResponse Register(JsonObject d)
        {
            int status = Create(_world, d.Str("account"), d.Str("password"), out var acc);
            return Answer(status, "register", acc == null ? null : Member(acc));
        }

        static JsonObject Member(CompanyAccount acc) => new JsonObject { ["user_id"] = acc.UserId, ["access_token"] = acc.AccessToken, ["member_type"] = "dalverex" };

        HttpResponse Login(JsonObject d)
        {
            string account = d.Str("account").Trim().ToLowerInvariant();
            string password = d.Str("password");
            if (account.Length == 0 || password.Length == 0) return Answer(DataNone, "login", null);
            if (!_world.CompanyAccounts.TryGetValue(account, out var acc)) return Answer(DataNone, "login", null);
            if (acc.PasswordHash != PasswordHash(account, password)) return Answer(DataWrong, "login", null);
            acc.AccessToken = _world.RandomHex(16);
            return Answer(Ok, "login", Member(acc));
        }

        /// <summary>auth: {from_type, from_id, from_token} → the account's ark id, a token and the key for commands.</summary>
        HttpResponse Auth(JsonObject d)
        {
            string userId = d.Str("from_id");
            if (!TokenValid(_world, userId, d.Str("from_token"))) return Answer(DataWrong, "auth", null);
            string fromKey = "dalverex:" + userId;
            var p = _world.AccountsByFrom.TryGetValue(fromKey, out var arkId) ? _world.Find(arkId) : _world.CreatePlayer("dalverex", userId);
            p.ArkToken ??= _world.RandomHex(16);
            p.CompanyKey = _world.RandomHex(16);
            return Answer(Ok, "auth", new JsonObject { ["ark_id"] = p.ArkId, ["ark_token"] = p.ArkToken, ["ark_key"] = p.CompanyKey });
        }

        string KeyOf(string arkId) => _world.Find(arkId)?.CompanyKey;

        /// <summary>command: the account's own requests (profile view, password change).</summary>
        HttpResponse Command(JsonObject d)
        {
            var p = _world.Find(d.Str("ark_id"));
            if (p == null || p.ArkToken != d.Str("ark_token")) return Answer(DataWrong, "command", null);
            var cmd = d.Obj("ark_command") ?? new JsonObject();
            switch (cmd.Str("cmd", "profile"))
            {
                case "change_password":
                    foreach (var acc in _world.CompanyAccounts.Values)
                    {
                        if (acc.UserId != p.FromId) continue;
                        if (acc.PasswordHash != PasswordHash(acc.Account, cmd.Str("old_password"))) return Answer(DataWrong, "command", null);
                        if (cmd.Str("new_password").Length < 6) return Answer(DataNone, "command", null);
                        acc.PasswordHash = PasswordHash(acc.Account, cmd.Str("new_password"));
                        return Answer(Ok, "command", new JsonObject { ["user_id"] = acc.UserId });
                    }
                    return Answer(DataNone, "command", null);
                default:
                    return Answer(Ok, "command", new JsonObject { ["user_id"] = p.FromId, ["ark_id"] = p.ArkId, ["nickname"] = p.Nickname, ["balance"] = p.Balance });
            }
        }
    }
}
