// Stand-in for the game's servers: the config files under /config/ that point the client's hosts at the stand-in.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer.Config
{
    internal sealed class ConfigFiles
    {
        readonly World _world;

        public ConfigFiles(World world) { _world = world; }

        public HttpResponse Get(string name)
        {
            switch (name)
            {
                case "website.sc": return HttpResponse.Text(WebsiteBody());
                case "announce_status.sc": return HttpResponse.Json(Announce().ToJsonString());
                case "flag.sc": return HttpResponse.Json(Flags().ToJsonString());
                case "rookie_reward.sc": return HttpResponse.Json(new JsonObject { ["rookie_reward_guest"] = 0, ["rookie_reward_facebook"] = _world.Options.StartBalance / 10 }.ToJsonString());
                case "deco.sc": return HttpResponse.Json(Social.Decorations.Catalog().ToJsonString());
                default: return HttpResponse.NotFound();
            }
        }

        /// <summary>
        /// website.sc: Base64( IV(16 random bytes) || AES-256-CBC-PKCS7( UTF-8(json) ) ) with the key
        /// SHA-256( UTF-8(ConfigKey) ). ArkHost is the full Ark URL; the other hosts are this machine.
        /// </summary>
        string WebsiteBody()
        {
            var uri = new Uri(_world.BaseUrl);
            var json = new JsonObject
            {
                ["ArkHost"] = _world.BaseUrl + "ark/",
                ["ArkPort"] = uri.Port,
                ["ArkProtocol"] = "HTTP",
                ["GameHost"] = uri.Host,
                ["GamePort"] = uri.Port,
                ["GameProtocol"] = "HTTP",
                ["ErrLogHost"] = uri.Host,
                ["ErrLogPort"] = uri.Port,
                ["ErrLogProtocol"] = "HTTP",
                ["IGSIDHost"] = uri.Host,
                ["IGSIDPort"] = uri.Port,
                ["IGSIDProtocol"] = "HTTP",
                ["AppSecret"] = Hash.Sha256Hex("app-secret:" + _world.ArkKey).Substring(0, 32),
                ["GameCode"] = _world.Options.GameCode,
            };
            return Encrypt(json.ToJsonString(), _world.Options.ConfigKey);
        }

        internal static string Encrypt(string plain, string keySetting)
        {
            using var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(keySetting ?? string.Empty));
            aes.GenerateIV();
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV, PaddingMode.PKCS7);
            var all = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(all, 0);
            cipher.CopyTo(all, aes.IV.Length);
            return Convert.ToBase64String(all);
        }

        JsonObject Announce()
        {
            JsonObject Msg(string title, string content) => new JsonObject
            {
                ["en"] = new JsonObject { ["title"] = title, ["content"] = content, ["btn_text"] = "OK" },
            };
            string patch = _world.BaseUrl + "patch";
            return new JsonObject
            {
                ["status"] = _world.Options.Maintenance ? 2 : 0,
                ["normal_msg"] = Msg("Welcome", "Have fun."),
                ["maintain_msg"] = Msg("Maintenance", "The servers are being updated."),
                ["update_info"] = new JsonObject { ["google_play"] = new JsonObject { ["suggest"] = _world.Options.LatestVersion, ["miniRequest"] = string.Empty } },
                ["download_link"] = _world.BaseUrl + "download",
                ["del_assetbundle_info_link"] = _world.BaseUrl + "patch/info/assetbundle",
                ["coupon_website_link"] = _world.BaseUrl + "patch/web/coupon",
                ["ranking_website_link"] = _world.BaseUrl + "patch/web/ranking",
                // the news page ({0} language, {1} store), for the builds up to this version of each store
                ["news_website_link"] = _world.BaseUrl + "patch/web/news?lang={0}&store={1}",
                ["news_website_link_enable_version"] = new JsonObject { ["Default"] = "9.9.9", ["GOOGLE"] = "9.9.9" },
                ["twitter_enable"] = true,
                ["week_btn_enable"] = true,
                ["PatchUrl_S3"] = patch,
                ["PatchUrl_TS"] = patch,
                ["network_error_hint_timeout"] = 30,
                ["patch_time_out"] = 60,
            };
        }

        /// <summary>flag.sc: countries by code, each with its order "no", names per language and a flag sprite name.</summary>
        static JsonObject Flags()
        {
            var result = new JsonObject();
            string[][] rows =
            {
                new[] { "00", "", "World", "flag_00" },
                new[] { "US", "US", "United States", "flag_us" },
                new[] { "TW", "TW", "Taiwan", "flag_tw" },
                new[] { "JP", "JP", "Japan", "flag_jp" },
                new[] { "KR", "KR", "Korea", "flag_kr" },
                new[] { "CN", "CN", "China", "flag_cn" },
                new[] { "GB", "GB", "United Kingdom", "flag_gb" },
                new[] { "DE", "DE", "Germany", "flag_de" },
                new[] { "FR", "FR", "France", "flag_fr" },
            };
            for (int i = 0; i < rows.Length; i++)
            {
                result[rows[i][0]] = new JsonObject
                {
                    ["no"] = i,
                    ["code"] = rows[i][1],
                    ["en"] = rows[i][2],
                    ["filename"] = rows[i][3],
                };
            }
            return result;
        }
    }
}
