// Stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, Text, Image, mesh effects); nothing is drawn, they hold their values.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public bool raycastTarget { get; set; } = true;
        /// <summary>
        /// Unity returns its default white texture here, not null.
        /// </summary>
        public virtual Texture mainTexture { get { return null; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public float lineSpacing { get; set; } = 1f;
        // No font is laid out: a character is taken as half the font size wide, a line as the font size high.
        public float preferredWidth { get { return text.Length * fontSize * 0.5f; } }
        public float preferredHeight { get { return fontSize * lineSpacing * (1 + text.Split('\n').Length - 1); } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Filled = 3 }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public override Texture mainTexture { get { return sprite != null ? sprite.texture : null; } }
        public override void SetNativeSize()
        {
            // Unity divides the rect by the image's pixelsPerUnit, but here the sprite rect size
            // is used as it is.
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    // The vertices of a graphic's mesh as a mesh effect sees them.
    public class VertexHelper : System.IDisposable
    {
        readonly List<UIVertex> m_verts = new List<UIVertex>();
        readonly List<int> m_indices = new List<int>();

        /// <summary>
        /// Nothing here adds vertices or indices, so both counts stay 0 and a mesh effect sees an
        /// empty mesh.
        /// </summary>
        public int currentVertCount { get { return m_verts.Count; } }
        public int currentIndexCount { get { return m_indices.Count; } }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_verts[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { m_verts[i] = vertex; }
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in m_indices) stream.Add(m_verts[i]);
        }
        public void Dispose() { }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
