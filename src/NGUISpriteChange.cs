using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Switches the UISprite of its object between the sprites of a list (a symbol's pictures, a
/// button's states).
/// </summary>
[RequireComponent(typeof(UISprite))]
public class NGUISpriteChange : MonoBehaviour
{
    public List<string> m_sprites = new List<string>();

    public int SpriteTotalNum
    {
        get { return m_sprites.Count; }
    }

    public void ChangeSprite(int index)
    {
        if (index < 0 || index >= m_sprites.Count)
        {
            return;
        }
        GetComponent<UISprite>().spriteName = m_sprites[index];
    }
}
