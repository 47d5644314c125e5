// Stand-in for the Unity engine: the immediate-mode GUI and gizmos; nothing is drawn and no button is ever clicked.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0 }

    public class GUIContent
    {
        public GUIContent() { }
        public string text { get; set; } = "";
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
    }

    public sealed class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> m_styles = new Dictionary<string, GUIStyle>();
        /// <summary>
        /// An unknown name gets a new default style, which is kept for later calls, whereas Unity
        /// logs a warning and returns GUIStyle.error.
        /// </summary>
        public GUIStyle GetStyle(string styleName)
        {
            if (!m_styles.TryGetValue(styleName, out var s)) m_styles[styleName] = s = new GUIStyle();
            return s;
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;

        public static bool Button(Rect position, string text) { return false; }
        /// <summary>
        /// func is never called here, whereas Unity calls it to draw and handle the window's
        /// contents.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style) { return clientRect; }
        public static void DragWindow() { }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
    }

    public sealed class GUILayoutOption { }

    public sealed class GUIText : Behaviour
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    [System.Obsolete]
    public static class Profiler
    {
        public static uint GetTotalAllocatedMemory() { return (uint)System.GC.GetTotalMemory(false); }
    }
}
