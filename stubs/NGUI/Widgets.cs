// Stand-in for NGUI: the widgets (UIRect, UIWidget, UISprite with its 2.x forms UISlicedSprite/UIFilledSprite,
// UILabel, UITexture), sprite atlases and fonts. Nothing is drawn: a widget holds what the scripts set and read
// (text, sprite, colour, alpha, depth, size, pivot), and a label measures its text with a fixed advance per character.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>Base of widgets and panels: anything with an alpha that TweenAlpha can drive.</summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    [SerializeField] protected Material mMat;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public virtual int width { get { return mWidth; } set { mWidth = Mathf.Max(0, value); } }
    public virtual int height { get { return mHeight; } set { mHeight = Mathf.Max(0, value); } }
    public virtual Vector2 localSize { get { return new Vector2(width, height); } }

    /// <summary>The material the widget would be drawn with (made on first use when none was given).</summary>
    public virtual Material material
    {
        get { if (mMat == null) mMat = new Material(Shader.Find("Unlit/Transparent Colored")); return mMat; }
        set { mMat = value; }
    }

    /// <summary>The draw call that renders the widget: none, since nothing is drawn here.</summary>
    public UIDrawCall drawCall { get { return null; } }

    // Geometry refreshes of the real kit; with no renderer there is nothing to rebuild.
    public virtual void MarkAsChanged() { }
    public void OnUpdateNow() { }
    public void Update() { }
}

/// <summary>Sprite drawing modes and fill of NGUI 3 sprites.</summary>
public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected float mFillAmount = 1f;

    public virtual Type type { get { return mType; } set { mType = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] protected UIAtlas mAtlas;
    [SerializeField] protected string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    /// <summary>The atlas entry of the current sprite, or null when the atlas does not hold it.</summary>
    public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

    /// <summary>Sizes the widget to its sprite (when the atlas knows it) and snaps the position to whole units.</summary>
    public void MakePixelPerfect()
    {
        UISpriteData sp = GetAtlasSprite();
        if (sp != null && (type == Type.Simple || type == Type.Filled))
        {
            width = sp.width;
            height = sp.height;
        }
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }
}

/// <summary>NGUI 2.x sliced sprite: a sprite drawn sliced.</summary>
public class UISlicedSprite : UISprite
{
    public UISlicedSprite() { mType = Type.Sliced; }
}

/// <summary>NGUI 2.x filled sprite: a sprite drawn filled by fillAmount.</summary>
public class UIFilledSprite : UISprite
{
    public UIFilledSprite() { mType = Type.Filled; }
}

/// <summary>One sprite of an atlas: its name and size in pixels.</summary>
[System.Serializable]
public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

/// <summary>A sprite atlas: the list of sprites it holds (filled from the atlas asset when there is one).</summary>
public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (UISpriteData sp in spriteList) if (sp.name == name) return sp;
        return null;
    }

    /// <summary>Names of the sprites whose name contains the given text, in name order.</summary>
    public List<string> GetListOfSprites(string match)
    {
        var list = new List<string>();
        foreach (UISpriteData sp in spriteList)
            if (string.IsNullOrEmpty(match) || sp.name.Contains(match)) list.Add(sp.name);
        list.Sort(string.CompareOrdinal);
        return list;
    }
}

/// <summary>A bitmap font: its material and native size.</summary>
public class UIFont : MonoBehaviour
{
    public Material material;
}

/// <summary>Text layout settings shared by labels.</summary>
public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right }

    static readonly Regex sCodes = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[biusBIUS]|/?sub|/?sup|/?url(?:=[^\]]*)?)\]");

    /// <summary>The text without NGUI's inline codes ([rrggbb], [-], [b], [url=...], ...).</summary>
    public static string StripSymbols(string text) { return string.IsNullOrEmpty(text) ? text ?? "" : sCodes.Replace(text, ""); }

    /// <summary>
    /// Printed size of the text in units of the font size: each line's width is the sum of its characters'
    /// advances (a full width for wide CJK/Hangul/fullwidth characters, half a width for the others), and the
    /// height is the number of lines.
    /// </summary>
    public static Vector2 CalculatePrintedSize(string text)
    {
        string plain = StripSymbols(text);
        if (plain.Length == 0) return Vector2.zero;
        float line = 0f, widest = 0f;
        int lines = 1;
        foreach (char c in plain)
        {
            if (c == '\n') { widest = Mathf.Max(widest, line); line = 0f; ++lines; continue; }
            line += IsWide(c) ? 1f : 0.5f;
        }
        return new Vector2(Mathf.Max(widest, line), lines);
    }

    static bool IsWide(char c)
    {
        return (c >= 0x1100 && c <= 0x115F) || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
            || (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60) || (c >= 0xFFE0 && c <= 0xFFE6);
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }

    [SerializeField] protected string mText = "";
    [SerializeField] protected UIFont mFont;
    [SerializeField] protected int mFontSize = 16;
    [SerializeField] protected Effect mEffectStyle = Effect.None;
    [SerializeField] protected Color mEffectColor = Color.black;
    [SerializeField] protected Vector2 mEffectDistance = Vector2.one;
    [SerializeField] protected NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
    /// <summary>NGUI 2.x name of the bitmap font.</summary>
    public UIFont font { get { return mFont; } set { mFont = value; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(0, value); } }
    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
    public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }
    public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }

    /// <summary>NGUI 2.x: printed size of the text in units of the font size (width, lines).</summary>
    public Vector2 relativeSize { get { return NGUIText.CalculatePrintedSize(mText); } }

    /// <summary>Printed size of the text in pixels.</summary>
    public Vector2 printedSize { get { return relativeSize * mFontSize; } }

    /// <summary>A label's size follows its text.</summary>
    public override Vector2 localSize { get { return printedSize; } }

    public override Material material
    {
        get { return mFont != null && mFont.material != null ? mFont.material : base.material; }
        set { base.material = value; }
    }
}

public class UITexture : UIWidget
{
    [SerializeField] protected Texture mTexture;
    [SerializeField] protected Shader mShader;
    [SerializeField] protected Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
    public Shader shader { get { return mShader; } set { mShader = value; } }
    public Rect uvRect { get { return mRect; } set { mRect = value; } }
}

/// <summary>A draw call of the renderer (the queue it draws in); widgets here have none.</summary>
public class UIDrawCall : MonoBehaviour
{
    public int renderQueue;
}

/// <summary>Layout arithmetic shared by widgets, grids and anchors.</summary>
public static class NGUIMath
{
    /// <summary>Where a pivot sits as a fraction of the size, from the bottom-left corner.</summary>
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }
}
