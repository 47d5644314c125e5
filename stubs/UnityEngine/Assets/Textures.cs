// Stand-in for the Unity engine: textures and sprites; they only hold their size and bytes (no renderer decodes them).
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, ETC_RGB4 = 34 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        byte[] m_encoded = new byte[0];
        Color32[] m_pixels;

        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; format = TextureFormat.RGBA32; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }

        public TextureFormat format { get; private set; }

        // Keeps the bytes; reads the size from a PNG header when there is one.
        public bool LoadImage(byte[] data)
        {
            m_encoded = data ?? new byte[0];
            if (m_encoded.Length >= 24 && m_encoded[1] == 'P' && m_encoded[2] == 'N' && m_encoded[3] == 'G')
            {
                width = m_encoded[16] << 24 | m_encoded[17] << 16 | m_encoded[18] << 8 | m_encoded[19];
                height = m_encoded[20] << 24 | m_encoded[21] << 16 | m_encoded[22] << 8 | m_encoded[23];
            }
            m_pixels = null;
            return m_encoded.Length > 0;
        }
        public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }
        public byte[] EncodeToPNG() { return m_encoded; }
        public byte[] EncodeToJPG() { return m_encoded; }
        public byte[] GetRawTextureData() { return m_encoded; }

        Color32[] Pixels { get { return m_pixels ?? (m_pixels = new Color32[Math.Max(0, width * height)]); } }
        public Color GetPixel(int x, int y) { return InRange(x, y) ? (Color)Pixels[y * width + x] : Color.clear; }
        public void SetPixel(int x, int y, Color color) { if (InRange(x, y)) Pixels[y * width + x] = color; }
        public Color[] GetPixels() { return Array.ConvertAll(Pixels, c => (Color)c); }
        public void SetPixels(Color[] colors) { m_pixels = Array.ConvertAll(colors, c => (Color32)c); }
        public Color32[] GetPixels32() { return (Color32[])Pixels.Clone(); }
        public void SetPixels32(Color32[] colors) { m_pixels = (Color32[])colors.Clone(); }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int w, int h) { width = w; height = h; m_pixels = null; return true; }
        bool InRange(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height; }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public int depth { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
        public void Release() { }
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }
}
