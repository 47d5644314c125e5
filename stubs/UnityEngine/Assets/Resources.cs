// Stand-in for the Unity engine: Resources, loads from the host's Resources folder (text and data files); what it lacks is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Hosting;
using UnityEngine.Runtime;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();

        internal static void Reset() { s_cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = (path, systemTypeInstance);
            if (s_cache.TryGetValue(key, out var cached) && cached) return cached;
            var o = Make(path, systemTypeInstance);
            if (o != null) s_cache[key] = o;
            return o;
        }

        static Object Make(string path, Type type)
        {
            string name = Path.GetFileName(path);
            string file = FindFile(path);
            bool textWanted = type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type);
            if (file != null && textWanted) return new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var row = Host.Prefabs.Find(path);
                if (row != null) return Prefab(row, type, name);
                // A path that matches no prefab row gives a blank placeholder in this stub, unlike
                // Unity, where Resources.Load returns null when no asset is found.
                return Placeholders.Prefab(type, name);
            }
            if (file != null && typeof(Texture2D).IsAssignableFrom(type))
            {
                var tex = new Texture2D(2, 2) { name = name };
                tex.LoadImage(File.ReadAllBytes(file));
                return tex;
            }
            return Placeholders.Asset(type, name);
        }

        // A prefab row of the host's table: its root components on one blank asset object, unset references as placeholders.
        internal static Object Prefab(SceneDef row, Type type, string name)
        {
            var go = new GameObject(name, true, row.Roots.Contains(typeof(RectTransform)));
            var made = new List<Component>();
            foreach (var t in row.Roots) { var c = go.AddComponent(t); if (c != null) made.Add(c); }
            row.Build?.Invoke(go);
            Placeholders.InPrefab = true;
            foreach (var c in made) Placeholders.Fill(c, made, 0);
            Placeholders.InPrefab = false;
            if (type == typeof(Object) || type == typeof(GameObject)) return go;
            return go.GetComponent(type) ?? go.GetComponentInChildren(type, true);
        }

        static string FindFile(string path)
        {
            var dir = Host.ResourcesFolder;
            if (string.IsNullOrEmpty(dir) || string.IsNullOrEmpty(path)) return null;
            var full = Path.Combine(dir, path.Replace('\\', '/'));
            var folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder)) return null;
            if (File.Exists(full)) return full;
            foreach (var f in Directory.GetFiles(folder, Path.GetFileName(full) + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && !f.EndsWith(".meta")) return f;
            return null;
        }

        /// <summary>
        /// Only the cache entry is dropped, so the next Load builds a new object; Unity frees the
        /// asset itself.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var kv in new List<KeyValuePair<(string, Type), Object>>(s_cache))
                if (ReferenceEquals(kv.Value, assetToUnload)) s_cache.Remove(kv.Key);
        }
        /// <summary>
        /// Nothing is unloaded; Unity frees assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        public static Object[] FindObjectsOfTypeAll(Type type) { return World.FindObjects(type, true).ToArray(); }
    }
}
