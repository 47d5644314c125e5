using UnityEngine;

/// <summary>
/// The lobby's holiday theme layer (theme mode 1): its sprites are shown at the theme's alpha.
/// </summary>
public class MotherDayUICtrl : MonoBehaviour
{
    public UISprite[] m_Sprites;
    public float m_fAlpha = 1f;

    public void ChangeSpriteAlpha()
    {
        foreach (UISprite sprite in m_Sprites)
        {
            if (sprite != null)
            {
                sprite.alpha = m_fAlpha;
            }
        }
    }
}
