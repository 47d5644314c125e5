// Stand-in for the Unity engine: plain assets (text, audio clips, animation clips, fonts, shaders, materials, bundles); they hold their values.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
        public byte[] bytes { get { return m_bytes; } }
        public override string ToString() { return text; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public void SampleAnimation(GameObject go, float time) { }
        // The clip's events, sent by name to the playing object's scripts as its time passes (Animation, an Animator's state).
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) { var l = new System.Collections.Generic.List<AnimationEvent>(events) { evt }; events = l.ToArray(); }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public SendMessageOptions messageOptions { get; set; }
    }

    public sealed class Font : Object
    {
        public Font() { }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    // A material holds its shader and the properties set on it.
    public class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        internal Material() { }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        T Get<T>(string key, T fallback) { return m_props.TryGetValue(key, out var v) && v is T t ? t : fallback; }
        public void SetColor(string name, Color value) { m_props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetTexture(string name, Texture value) { m_props[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { m_props[name + "_ST_offset"] = value; }
        public void SetTextureScale(string name, Vector2 value) { m_props[name + "_ST_scale"] = value; }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            Runtime.Messages.CallOn(so, "Awake");
            Runtime.Messages.CallOn(so, "OnEnable");
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    // An asset bundle downloaded by WWW: it holds the bytes; what it would load is a blank placeholder.
    public class AssetBundle : Object
    {
        // The bundles loaded and not unloaded yet. A bundle file named after a scene that the host's table keeps out of the
        // build (SceneDef.InBundle) holds that scene, which loads by name while the bundle is loaded.
        static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();
        readonly byte[] m_bytes;
        internal AssetBundle() : this("", new byte[0]) { }
        internal AssetBundle(string url, byte[] bytes) { name = url; m_bytes = bytes; lock (s_loaded) s_loaded.Add(this); }
        internal static bool HoldsScene(string sceneName)
        {
            lock (s_loaded) return s_loaded.Exists(b => System.IO.Path.GetFileNameWithoutExtension(b.name) == sceneName);
        }
        // A bundle file read from the device's disk; null when there is none.
        public static AssetBundle LoadFromFile(string path) { return System.IO.File.Exists(path) ? new AssetBundle(path, System.IO.File.ReadAllBytes(path)) : null; }
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { lock (s_loaded) s_loaded.Clear(); }
        public Object mainAsset { get { return Runtime.Placeholders.Prefab(typeof(GameObject), name); } }
        // A prefab named in the host's prefab table (by name or file name) is built as Resources.Load builds it.
        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var row = Hosting.Host.Prefabs.Find(name) ?? Hosting.Host.Prefabs.Find(System.IO.Path.GetFileNameWithoutExtension(name ?? ""));
                return row != null ? Resources.Prefab(row, type, System.IO.Path.GetFileNameWithoutExtension(name)) : Runtime.Placeholders.Prefab(type, name);
            }
            return Runtime.Placeholders.Asset(type, name);
        }
        public Object[] LoadAllAssets() { return new[] { mainAsset }; }
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; lock (s_loaded) s_loaded.Remove(this); }
    }
}
