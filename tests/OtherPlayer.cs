// The other side of the social features: a second player on the server stand-in, played by the test over the server's own
// Ark protocol (the envelope the game's Ark client sends), as another device would.
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

sealed class OtherPlayer
{
    static readonly HttpClient Http = new HttpClient();
    readonly string m_ark;
    readonly string m_key;
    readonly string m_token;
    int m_sn;

    public string Id { get; }
    public string Token => m_token;

    OtherPlayer(string ark, string key, string id, string token)
    {
        m_ark = ark;
        m_key = key;
        Id = id;
        m_token = token;
    }

    /// <summary>Logs a device in as a guest, as the game does: Ark login, then auth.</summary>
    public static OtherPlayer Login(GameServer.Server server, string device)
    {
        string key = Http.GetStringAsync(server.ArkUrl).Result;
        var login = Post(server.ArkUrl, key, "login", new JsonObject { ["from_type"] = "android", ["from_id"] = device, ["from_token"] = device });
        var auth = Post(server.ArkUrl, key, "auth", new JsonObject { ["auto_id"] = login["auto_id"]?.ToString(), ["invite_code"] = login["invite_code"]?.ToString() });
        return new OtherPlayer(server.ArkUrl, key, auth["ark_id"].ToString(), auth["ark_token"].ToString());
    }

    /// <summary>Sends a game command; gives the server's status id.</summary>
    public int Send(string command, JsonObject data)
    {
        return (int)Ask(command, data)["status"]["id"];
    }

    /// <summary>Sends a game command; gives the server's reply (its status and data).</summary>
    public JsonNode Ask(string command, JsonObject data)
    {
        var reply = Post(m_ark, m_key, "command", new JsonObject
        {
            ["ark_id"] = Id, ["ark_token"] = m_token, ["cmd_id"] = "game", ["cmd_name"] = command,
            ["cmd_data"] = data ?? new JsonObject(), ["cmd_sn"] = ++m_sn,
        });
        return reply["cmd_data"];
    }

    static JsonObject Post(string ark, string key, string endpoint, JsonObject data)
    {
        string arkData = Convert.ToBase64String(Encoding.UTF8.GetBytes(data.ToJsonString()));
        string sign;
        using (var h = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
            sign = Convert.ToHexString(h.ComputeHash(Encoding.UTF8.GetBytes(arkData))).ToLowerInvariant();
        string body = Convert.ToBase64String(Encoding.UTF8.GetBytes(new JsonObject { ["ark_sign"] = sign, ["ark_data"] = arkData }.ToJsonString()));
        var response = Http.PostAsync(ark + endpoint, new StringContent(body)).Result;
        string text = response.Content.ReadAsStringAsync().Result;
        if (!response.IsSuccessStatusCode) throw new InvalidOperationException(endpoint + ": " + text);
        return JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(text))).AsObject();
    }
}
