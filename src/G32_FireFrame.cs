using UnityEngine;

/// <summary>
/// G32 fever: the burning frame on a locked cell; SetFireFrame shows the frame of the given type
/// (its sprite in m_FrameSpriteNames, by type 0, 1, 2).
/// </summary>
public class G32_FireFrame : MonoBehaviour
{
    public UISprite m_Sprite;
    public string[] m_FrameSpriteNames = new string[3];

    public void SetFireFrame(int nFrameType)
    {
        UISprite sprite = m_Sprite != null ? m_Sprite : GetComponent<UISprite>();
        if (nFrameType >= 0 && nFrameType < m_FrameSpriteNames.Length)
            sprite.spriteName = m_FrameSpriteNames[nFrameType];
    }
}
