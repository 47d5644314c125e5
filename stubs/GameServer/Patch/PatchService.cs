// Stand-in for the game's servers: the patch server (NetPatch's check form, the content file list) and the content files, which are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer.Patch
{
    /// <summary>
    /// POST /patch/check (form phcode, projid, verssn = phcode + serial D4): "I0007" with the file
    /// list when a newer serial exists, "I0008" when the client's serial is the newest, "E0001" for a
    /// request without a patch code. GET /patch/filelist.json: {title: {version: {seqnum, data:{state}}}}.
    /// Any other GET under /patch/ is a content file (video, picture, bundle): blank bytes.
    /// </summary>
    internal sealed class PatchService
    {
        /// <summary>The serial of every patch code the stand-in serves.</summary>
        public const int CurrentSerial = 1;

        /// <summary>The titles (game ids) whose main game comes as downloaded content, not with the app (example/Scenes.cs
        /// keeps G03's main-game scene out of the build).</summary>
        public static readonly int[] ContentGames = { 3 };

        readonly World _world;

        public PatchService(World world) { _world = world; }

        public HttpResponse Handle(HttpRequest req, string path)
        {
            if (path == "check") return Check(req);
            if (path == "filelist.json" || path.EndsWith("/filelist.json")) return HttpResponse.Json(FileList().ToJsonString());
            if (path.StartsWith("files/")) return FileBody(path.Substring("files/".Length));
            return HttpResponse.Bytes(Placeholder(path));
        }

        /// <summary>Blank content: a 1x1 transparent PNG for pictures, empty bytes otherwise.</summary>
        static byte[] Placeholder(string path)
        {
            string ext = System.IO.Path.GetExtension(path).ToLowerInvariant();
            if (ext == ".png") return Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
            return Array.Empty<byte>();
        }

        /// <summary>The files of a patch code: its scene bundle, deterministic blank bytes so sizes and MD5 hold.</summary>
        static List<(string Name, byte[] Body)> FilesOf(string code)
        {
            var body = Encoding.UTF8.GetBytes("placeholder bundle " + code + " serial " + CurrentSerial);
            return new List<(string, byte[])> { (code + ".scene", body) };
        }

        HttpResponse Check(HttpRequest req)
        {
            var form = req.Form();
            form.TryGetValue("phcode", out var code);
            form.TryGetValue("verssn", out var verssn);
            if (string.IsNullOrEmpty(code)) return Json(new JsonObject { ["code"] = "E0001", ["msg"] = "no patch code" });
            int serial = -1;
            if (!string.IsNullOrEmpty(verssn) && verssn.StartsWith(code) && int.TryParse(verssn.Substring(code.Length), out var s)) serial = s;
            if (serial < 0) return Json(new JsonObject { ["code"] = "E0002", ["msg"] = "bad verssn" });
            if (serial >= CurrentSerial) return Json(new JsonObject { ["code"] = "I0008", ["data"] = new JsonObject { ["verssn"] = code + CurrentSerial.ToString("D4") } });

            var list = new JsonArray();
            long total = 0;
            foreach (var (name, body) in FilesOf(code))
            {
                total += body.Length;
                list.Add(new JsonObject
                {
                    ["flenam"] = name,
                    ["flesiz"] = body.Length,
                    ["flemd5"] = Hash.Md5Hex(body),
                    ["fleurl"] = _world.BaseUrl + "patch/files/" + Uri.EscapeDataString(code) + "/" + Uri.EscapeDataString(name),
                    ["seqnum"] = CurrentSerial,
                });
            }
            return Json(new JsonObject
            {
                ["code"] = "I0007",
                ["data"] = new JsonObject
                {
                    ["verssn"] = code + CurrentSerial.ToString("D4"),
                    ["totsiz"] = total,
                    ["flenum"] = list.Count,
                    ["list"] = list,
                },
            });
        }

        static HttpResponse Json(JsonObject o) => HttpResponse.Json(o.ToJsonString());

        HttpResponse FileBody(string rest)
        {
            int slash = rest.IndexOf('/');
            if (slash < 0) return HttpResponse.NotFound();
            string code = Uri.UnescapeDataString(rest.Substring(0, slash));
            string name = Uri.UnescapeDataString(rest.Substring(slash + 1));
            var file = FilesOf(code).FirstOrDefault(f => f.Name == name);
            return file.Body == null ? HttpResponse.NotFound() : HttpResponse.Bytes(file.Body);
        }

        /// <summary>The content titles: every main-game scene, plus the fish game's assets.</summary>
        static JsonObject FileList()
        {
            var titles = new JsonObject();
            foreach (var id in Slots.SlotCatalog.AllGameIds)
                titles["Game" + id.ToString("00")] = Entry();
            titles["FishHunter"] = Entry();
            return titles;
        }

        static JsonObject Entry() => new JsonObject
        {
            ["1.0.0"] = new JsonObject { ["seqnum"] = CurrentSerial, ["data"] = new JsonObject { ["state"] = 0 } },
        };
    }
}
