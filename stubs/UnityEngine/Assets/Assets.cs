// Stand-in for the Unity engine: plain assets (text, audio clips, animation clips, fonts, shaders, materials, meshes, bundles); they hold their values.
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
        public int samples { get; set; }
        public int channels { get; set; } = 2;
        public int frequency { get; set; } = 44100;
        public bool LoadAudioData() { return true; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public void SampleAnimation(GameObject go, float time) { }
        // The clip's events, sent by name to the playing object's scripts as its time passes (Animation, an Animator's state).
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) { var l = new System.Collections.Generic.List<AnimationEvent>(events) { evt }; events = l.ToArray(); }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public SendMessageOptions messageOptions { get; set; }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public bool dynamic { get { return true; } }
        public int fontSize { get; set; }
        public bool HasCharacter(char c) { return true; }
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
        public int renderQueue { get; set; } = 2000;
        public bool isSupported { get { return true; } }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    // A material holds its shader and the properties set on it.
    public class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader; renderQueue = source.renderQueue; name = source.name;
            foreach (var kv in source.m_props) m_props[kv.Key] = kv.Value;
        }
        internal Material() { }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        T Get<T>(string key, T fallback) { return m_props.TryGetValue(key, out var v) && v is T t ? t : fallback; }
        public bool HasProperty(string name) { return m_props.ContainsKey(name); }
        public void SetColor(string name, Color value) { m_props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetFloat(string name, float value) { m_props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { m_props[name] = (float)value; }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public void SetVector(string name, Vector4 value) { m_props[name] = value; }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
        public void SetTexture(string name, Texture value) { m_props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_props[name + "_ST_offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST_offset", Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { m_props[name + "_ST_scale"] = value; }
        public Vector2 GetTextureScale(string name) { return Get(name + "_ST_scale", Vector2.one); }
        public void EnableKeyword(string keyword) { m_props["#" + keyword] = true; }
        public void DisableKeyword(string keyword) { m_props.Remove("#" + keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_props.ContainsKey("#" + keyword); }
        public void CopyPropertiesFromMaterial(Material mat) { foreach (var kv in mat.m_props) m_props[kv.Key] = kv.Value; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public Bounds bounds { get; set; }
        public int vertexCount { get { return vertices.Length; } }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default(Bounds); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals() { }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(string className)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = a.GetType(className);
                if (t != null) return CreateInstance(t);
            }
            return null;
        }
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
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { lock (s_loaded) s_loaded.Clear(); }
        public Object mainAsset { get { return Runtime.Placeholders.Prefab(typeof(GameObject), name); } }
        public bool isStreamedSceneAssetBundle { get { return false; } }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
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
        public T[] LoadAllAssets<T>() where T : Object { return mainAsset is T t ? new[] { t } : new T[0]; }
        public Object[] LoadAllAssets(Type type) { var a = mainAsset; return type.IsInstanceOfType(a) ? new[] { a } : new Object[0]; }
        public string[] GetAllAssetNames() { return new string[0]; }
        public string[] GetAllScenePaths() { return new string[0]; }
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; lock (s_loaded) s_loaded.Remove(this); }
        public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle("memory", binary); }
        public static AssetBundle LoadFromFile(string path) { return new AssetBundle(path, System.IO.File.Exists(path) ? System.IO.File.ReadAllBytes(path) : new byte[0]); }
    }
}
