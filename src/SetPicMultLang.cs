using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A picture in the player's language: the sprite of m_PicIDList[0]'s entry in m_SpriteNames.
/// </summary>
public class SetPicMultLang : MonoBehaviour
{
    public List<int> m_PicIDList = new List<int>();
    public List<string> m_SpriteNames = new List<string>();

    void Start()
    {
        Init();
    }

    public void Init()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite == null || m_PicIDList.Count == 0)
        {
            return;
        }
        int id = m_PicIDList[0];
        if (id >= 0 && id < m_SpriteNames.Count)
        {
            sprite.spriteName = m_SpriteNames[id];
        }
    }
}
