using UnityEngine;

/// <summary>
/// G32 fever: the fire ball that runs down one reel. Play() restarts its sprite animation (and
/// position tween, if any) from the start.
/// </summary>
public class G32_FireEffect : MonoBehaviour
{
    public UISpriteAnimationPlus m_Anim;
    public TweenPosition m_Tween;

    public void Play()
    {
        gameObject.SetActive(true);
        if (m_Anim != null)
        {
            m_Anim.enabled = false;
            m_Anim.Reset();
            m_Anim.enabled = true;
        }
        if (m_Tween != null)
        {
            m_Tween.enabled = false;
            m_Tween.Reset();
            m_Tween.enabled = true;
        }
    }
}
