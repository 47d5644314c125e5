using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One picture on a reel. The picture is chosen by the sprite index of its Infomation through the
/// NGUISpriteChange beside it; wild, scatter, bonus and special symbols play a sprite animation
/// named by their prefix.
/// </summary>
public class Symbol : MonoBehaviour
{
    public enum Types
    {
        Normal,
        Wild,
        Scatter,
        Bonus,
        Special,
        Empty
    }

    /// <summary>
    /// What a symbol shows: its type and the index of its picture (the position of the result code
    /// in the scene's SymbolIndexTable).
    /// </summary>
    public class Infomation
    {
        public Types Type;
        public int SpriteIndex;

        public Infomation(Types type, int spriteIndex)
        {
            Type = type;
            SpriteIndex = spriteIndex;
        }
    }

    /// <summary>
    /// Result codes that some symbol of the scene animates as a special symbol.
    /// </summary>
    private static readonly List<int> s_SpecialSymbolIDs = new List<int>();

    public Infomation Info = new Infomation(Types.Normal, 0);

    public string WildAnimNamePrefix;
    public int WildFrameCount;
    public string ScatterAnimNamePrefix;
    public int ScatterFrameCount;
    public string BonusAnimNamePrefix;
    public int BonusFrameCount;
    public float PlayAnimTime = 1f;
    public UITweener.Style AnimStyle = UITweener.Style.Once;

    public string[] m_SpecialAnimNamePrefix = new string[0];
    public int[] m_SpecialFrameCount = new int[0];
    public int[] m_SpecialSymbolID = new int[0];
    public UITweener.Style[] m_SpAnimStyle = new UITweener.Style[0];

    private bool m_bIsAnimPlaying;
    private float m_fAnimEndTime;

    public static bool CheckIsSpecialSymbol(int symbolID)
    {
        return s_SpecialSymbolIDs.Contains(symbolID);
    }

    public bool IsAnimPlaying
    {
        get { return m_bIsAnimPlaying; }
    }

    /// <summary>
    /// Number of pictures this symbol can show.
    /// </summary>
    public int SymbolSpriteTotalNum
    {
        get
        {
            NGUISpriteChange change = GetComponent<NGUISpriteChange>();
            return change != null ? change.SpriteTotalNum : 0;
        }
    }

    void Awake()
    {
        for (int i = 0; i < m_SpecialSymbolID.Length; i++)
        {
            if (!s_SpecialSymbolIDs.Contains(m_SpecialSymbolID[i]))
            {
                s_SpecialSymbolIDs.Add(m_SpecialSymbolID[i]);
            }
        }
    }

    void Update()
    {
        // A once-style animation counts as playing for PlayAnimTime seconds.
        if (m_bIsAnimPlaying && AnimStyle == UITweener.Style.Once && Time.time >= m_fAnimEndTime)
        {
            StopAnim();
        }
    }

    public virtual void ChangeSymbol(Infomation info)
    {
        StopAnim();
        Info = info;
        UISprite sprite = GetComponent<UISprite>();
        if (info.Type == Types.Empty)
        {
            if (sprite != null)
            {
                sprite.enabled = false;
            }
            return;
        }

        NGUISpriteChange change = GetComponent<NGUISpriteChange>();
        if (info.SpriteIndex >= 0 && info.SpriteIndex < change.SpriteTotalNum)
        {
            change.ChangeSprite(info.SpriteIndex);
        }
        sprite.enabled = true;
    }

    public void ChangeSprite(int spriteIndex)
    {
        ChangeSymbol(new Infomation(Info.Type, spriteIndex));
    }

    public void Show()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (Info.Type != Types.Empty)
        {
            sprite.enabled = true;
        }
    }

    public void Hide()
    {
        StopAnim();
        GetComponent<UISprite>().enabled = false;
    }

    public void SetActive(bool bActive)
    {
        gameObject.SetActive(bActive);
    }

    /// <summary>
    /// Sizes the picture to its sprite.
    /// </summary>
    public void ReSize()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Position of a special result code in m_SpecialSymbolID; past the end when it is not one, so
    /// the bounds checks of the callers skip it.
    /// </summary>
    public int GetSPSymbolIndex(int symbolID)
    {
        for (int i = 0; i < m_SpecialSymbolID.Length; i++)
        {
            if (m_SpecialSymbolID[i] == symbolID)
            {
                return i;
            }
        }
        return m_SpecialSymbolID.Length;
    }

    /// <summary>
    /// Plays the animation of the symbol's type; a normal symbol has none and only shows.
    /// </summary>
    public void PlayAnim()
    {
        string prefix = null;
        int frames = 0;
        UITweener.Style style = AnimStyle;
        switch (Info.Type)
        {
            case Types.Wild:
                prefix = WildAnimNamePrefix;
                frames = WildFrameCount;
                break;
            case Types.Scatter:
                prefix = ScatterAnimNamePrefix;
                frames = ScatterFrameCount;
                break;
            case Types.Bonus:
                prefix = BonusAnimNamePrefix;
                frames = BonusFrameCount;
                break;
            case Types.Special:
                int index = GetSPSymbolIndex(GameData.Instance.convertToResultIndex(Info.SpriteIndex));
                if (index < m_SpecialAnimNamePrefix.Length)
                {
                    prefix = m_SpecialAnimNamePrefix[index];
                }
                if (index < m_SpecialFrameCount.Length)
                {
                    frames = m_SpecialFrameCount[index];
                }
                if (index < m_SpAnimStyle.Length)
                {
                    style = m_SpAnimStyle[index];
                }
                break;
            default:
                break;
        }

        Show();
        if (string.IsNullOrEmpty(prefix))
        {
            return;
        }

        UISpriteAnimationPlus anim = GetComponent<UISpriteAnimationPlus>();
        if (anim != null)
        {
            anim.namePrefix = prefix;
            anim.style = style;
            if (frames > 0 && PlayAnimTime > 0)
            {
                anim.framesPerSecond = Mathf.RoundToInt(frames / PlayAnimTime);
            }
            anim.ResetSpriteAnim();
            anim.PlaySpriteAnim();
        }
        m_bIsAnimPlaying = true;
        m_fAnimEndTime = Time.time + PlayAnimTime;
    }

    public void StopAnim()
    {
        if (!m_bIsAnimPlaying)
        {
            return;
        }
        m_bIsAnimPlaying = false;
        UISpriteAnimationPlus anim = GetComponent<UISpriteAnimationPlus>();
        if (anim != null)
        {
            anim.PauseSpriteAnim();
        }
        NGUISpriteChange change = GetComponent<NGUISpriteChange>();
        if (change != null && Info.SpriteIndex >= 0 && Info.SpriteIndex < change.SpriteTotalNum)
        {
            change.ChangeSprite(Info.SpriteIndex);
        }
    }
}
