using UnityEngine;

/// <summary>
/// G09 bonus: the sword shown on a fight button that hit (dimmed on the buttons not picked).
/// </summary>
public class PirateSword : MonoBehaviour
{
    public Color m_DarkColor = new Color32(150, 150, 150, 255);

    public void Show()
    {
        UISprite sprite = GetComponent<UISprite>();
        sprite.color = Color.white;
        sprite.enabled = true;
        UISpriteAnimationPlus anim = GetComponent<UISpriteAnimationPlus>();
        anim.enabled = false;
        anim.Reset();
        anim.enabled = true;
    }

    public void ShowDraken()
    {
        UISprite sprite = GetComponent<UISprite>();
        sprite.color = m_DarkColor;
        sprite.enabled = true;
    }

    public void Hide()
    {
        GetComponent<UISprite>().enabled = false;
        GetComponent<UISpriteAnimationPlus>().enabled = false;
    }
}
