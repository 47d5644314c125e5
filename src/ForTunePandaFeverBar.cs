using UnityEngine;

/// <summary>
/// G33 fever bar: replays its plus-wild effect when the panda lands on it.
/// </summary>
public class ForTunePandaFeverBar : MonoBehaviour
{
    public UISpriteAnimationPlus m_PlusWildAnim;

    public void ResetPlusWildAnimAndPlay()
    {
        if (m_PlusWildAnim == null)
            return;
        m_PlusWildAnim.gameObject.SetActive(true);
        m_PlusWildAnim.ResetSpriteAnim();
        m_PlusWildAnim.PlaySpriteAnim(true);
    }
}
