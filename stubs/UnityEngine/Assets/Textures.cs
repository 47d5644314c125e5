// Stand-in for the Unity engine: textures and sprites; they only hold their size and bytes (no renderer decodes them).
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] m_encoded = new byte[0];
        Color32[] m_pixels;

        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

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
        /// <summary>
        /// The bytes last given to LoadImage come back as they are, so pixels set with SetPixel
        /// never reach the result, unlike Unity, which encodes the texture's current pixels.
        /// </summary>
        public byte[] EncodeToPNG() { return m_encoded; }

        Color32[] Pixels { get { return m_pixels ?? (m_pixels = new Color32[Math.Max(0, width * height)]); } }
        public void SetPixel(int x, int y, Color color) { if (InRange(x, y)) Pixels[y * width + x] = color; }
        /// <summary>
        /// Both bodies are empty, unlike Unity, where ReadPixels copies from the active render
        /// target and Apply uploads the pixels.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        bool InRange(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height; }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        /// <summary>
        /// The bounds are always centred on zero because the pivot passed to Create is ignored,
        /// unlike Unity, where the pivot moves the centre.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }
}
