using UnityEngine;

/// <summary>
/// G02 bonus: the dolphin beside the treasures: ready while the player picks, happy on a win and
/// sad on a loss (one animation name prefix per act).
/// </summary>
public class OceanDolphin : MonoBehaviour
{
    public enum ActType
    {
        READY = 0,
        WIN,
        LOSE,
    }

    public UISpriteAnimationPlus m_Anim;
    public string[] m_ActPrefixes = { "BG_Dolphin_Ready_", "BG_Dolphin_Win_", "BG_Dolphin_Lose_" };

    public void Show(ActType act)
    {
        gameObject.SetActive(true);
        int idx = (int)act;
        if (idx >= m_ActPrefixes.Length)
            return;
        m_Anim.namePrefix = m_ActPrefixes[idx];
        m_Anim.style = act == ActType.READY ? UITweener.Style.Loop : UITweener.Style.Once;
        m_Anim.ResetSpriteAnim();
        m_Anim.PlaySpriteAnim(true);
    }
}
