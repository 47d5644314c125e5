using UnityEngine;

/// <summary>
/// G38 fever: a sticky wild. PlayStartAnimation plays its landing once (m_StartPrefix) and then
/// goes back to the loop the fever game set on the sprite animation.
/// </summary>
[RequireComponent(typeof(UISpriteAnimationPlus))]
public class G38_Volcano_FeverGame_FeatureSymbol : MonoBehaviour
{
    public string m_StartPrefix = "MG_Symbol_013_b";
    public float m_fStartTime = 1f;

    private UISpriteAnimationPlus m_Anim;
    private string m_LoopPrefix;
    private Timer m_Timer = new Timer();
    private bool m_bStarting = false;

    public void PlayStartAnimation()
    {
        m_Anim = GetComponent<UISpriteAnimationPlus>();
        if (!m_bStarting)
            m_LoopPrefix = m_Anim.namePrefix;
        m_Anim.namePrefix = m_StartPrefix;
        m_Anim.style = UITweener.Style.Once;
        m_Anim.ResetSpriteAnim();
        m_Anim.PlaySpriteAnim(true);
        m_bStarting = true;
        m_Timer.Reset();
    }

    void Update()
    {
        if (m_bStarting && m_Timer.IsAbove(m_fStartTime))
        {
            m_bStarting = false;
            m_Anim.namePrefix = m_LoopPrefix;
            m_Anim.style = UITweener.Style.Loop;
            m_Anim.PlaySpriteAnim(true);
        }
    }
}
