using UnityEngine;

/// <summary>
/// G32 fever: the symbol shown on a locked cell. Setting SymbolType shows that symbol's sprite
/// (sprite name from m_SpriteNameFormat, e.g. "MG_Symbol_012").
/// </summary>
public class G32_FeverSymbol : MonoBehaviour
{
    public UISprite m_Sprite;
    public string m_SpriteNameFormat = "MG_Symbol_{0:000}";

    private int m_iSymbolType = -1;

    public int SymbolType
    {
        get { return m_iSymbolType; }
        set
        {
            m_iSymbolType = value;
            UISprite sprite = m_Sprite != null ? m_Sprite : GetComponent<UISprite>();
            sprite.spriteName = string.Format(m_SpriteNameFormat, value);
        }
    }
}
