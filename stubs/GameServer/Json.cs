// Stand-in for the game's servers: tolerant reading of the client's JSON (numbers may come as text) and small builders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class Js
    {
        public static JsonNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            try { return JsonNode.Parse(text); }
            catch (JsonException) { return null; }
        }

        public static JsonObject ParseObject(string text) => Parse(text) as JsonObject;

        public static bool Has(this JsonObject o, string key) => o != null && o.ContainsKey(key) && o[key] != null;

        public static string Str(this JsonObject o, string key, string def = "")
        {
            if (!o.Has(key)) return def;
            var n = o[key];
            if (n is JsonValue v)
            {
                if (v.TryGetValue(out string s)) return s;
                return v.ToJsonString();
            }
            return n.ToJsonString();
        }

        public static double Dbl(this JsonObject o, string key, double def = 0)
        {
            if (!o.Has(key)) return def;
            return ToDouble(o[key], def);
        }

        public static long Long(this JsonObject o, string key, long def = 0)
        {
            if (o.Has(key) && o[key] is JsonValue v)
            {
                if (v.TryGetValue(out long l)) return l;
                if (v.TryGetValue(out string s) && long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var ls)) return ls;
            }
            return (long)Math.Round(o.Dbl(key, def));
        }

        public static int Int(this JsonObject o, string key, int def = 0) => (int)Math.Round(o.Dbl(key, def));

        public static bool Bool(this JsonObject o, string key, bool def = false)
        {
            if (!o.Has(key)) return def;
            var v = o[key] as JsonValue;
            if (v == null) return def;
            if (v.TryGetValue(out bool b)) return b;
            if (v.TryGetValue(out string s)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            return ToDouble(v, 0) != 0;
        }

        public static JsonObject Obj(this JsonObject o, string key)
        {
            if (!o.Has(key)) return null;
            if (o[key] is JsonObject obj) return obj;
            if (o[key] is JsonValue v && v.TryGetValue(out string s)) return ParseObject(s);
            return null;
        }

        public static JsonArray Arr(this JsonObject o, string key)
        {
            if (!o.Has(key)) return null;
            if (o[key] is JsonArray a) return a;
            if (o[key] is JsonValue v && v.TryGetValue(out string s)) return Parse(s) as JsonArray;
            return null;
        }

        public static double ToDouble(JsonNode n, double def = 0)
        {
            if (n is JsonValue v)
            {
                if (v.TryGetValue(out double d)) return d;
                if (v.TryGetValue(out long l)) return l;
                if (v.TryGetValue(out int i)) return i;
                if (v.TryGetValue(out bool b)) return b ? 1 : 0;
                if (v.TryGetValue(out string s) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var ds)) return ds;
                if (v.GetValueKind() == JsonValueKind.Number && double.TryParse(v.ToJsonString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var dj)) return dj;
            }
            return def;
        }

        public static int ToInt(JsonNode n, int def = 0) => (int)Math.Round(ToDouble(n, def));

        public static string ToStr(JsonNode n)
        {
            if (n == null) return string.Empty;
            if (n is JsonValue v && v.TryGetValue(out string s)) return s;
            return n.ToJsonString();
        }

        /// <summary>A list of strings or numbers, as the client sends id lists (e.g. friend_id:[..]).</summary>
        public static List<string> StrList(this JsonObject o, string key)
        {
            var a = o.Arr(key);
            if (a != null) return a.Select(ToStr).ToList();
            var s = o.Str(key, null);
            return string.IsNullOrEmpty(s) ? new List<string>() : new List<string> { s };
        }

        public static List<int> IntList(this JsonObject o, string key)
        {
            var a = o.Arr(key);
            return a == null ? new List<int>() : a.Select(n => ToInt(n)).ToList();
        }

        public static JsonArray Ints(IEnumerable<int> values) => new JsonArray(values.Select(v => (JsonNode)v).ToArray());

        public static JsonArray Doubles(IEnumerable<double> values) => new JsonArray(values.Select(v => (JsonNode)v).ToArray());

        public static JsonArray Strs(IEnumerable<string> values) => new JsonArray(values.Select(v => (JsonNode)v).ToArray());

        public static JsonArray List(IEnumerable<JsonNode> nodes) => new JsonArray(nodes.ToArray());

        /// <summary>A {key, type, value} entry as bonus_map and fever_map carry them.</summary>
        public static JsonObject Kv(int key, int type, JsonNode value) => new JsonObject { ["key"] = key, ["type"] = type, ["value"] = value };

        public static JsonNode Clone(this JsonNode n) => n == null ? null : JsonNode.Parse(n.ToJsonString());
    }
}
