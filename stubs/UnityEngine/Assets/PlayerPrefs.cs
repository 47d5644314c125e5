// Stand-in for the Unity engine: PlayerPrefs, key/value settings kept in a file under the host's root folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object s_lock = new object();
        static Dictionary<string, string[]> s_values = new Dictionary<string, string[]>();   // key -> [kind, value]

        static string FilePath { get { return Path.Combine(Hosting.Host.RootFolder, "PlayerPrefs.json"); } }

        internal static void Reload()
        {
            lock (s_lock)
            {
                s_values = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string[]>()
                    : new Dictionary<string, string[]>();
            }
        }

        /// <summary>
        /// Within this class, only this method writes the file, and it writes the whole table each
        /// time; Unity also writes preferences to disk as the application quits.
        /// </summary>
        public static void Save()
        {
            lock (s_lock)
            {
                Directory.CreateDirectory(Hosting.Host.RootFolder);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(s_values));
            }
        }

        static void Set(string key, string kind, string value) { lock (s_lock) s_values[key] = new[] { kind, value }; }
        static string Get(string key, string kind)
        {
            lock (s_lock) return s_values.TryGetValue(key, out var v) && v[0] == kind ? v[1] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { var s = Get(key, "int"); return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { var s = Get(key, "float"); return s == null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
        public static bool HasKey(string key) { lock (s_lock) return s_values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (s_lock) s_values.Remove(key); }
        public static void DeleteAll() { lock (s_lock) s_values.Clear(); }
    }
}
