using UnityEngine;

/// <summary>
/// G24 fever: an icicle on the left or right of the reels. StartIceUp plays its rise; the one
/// started with bCallBack tells the fever game when the rise is over (XmasFeverGame.IceUpLater).
/// </summary>
public class XmasIcicle : MonoBehaviour
{
    public UISpriteAnimationPlus m_Anim;
    public float m_fUpTime = 1f;

    private Timer m_Timer = new Timer();
    private bool m_bWaitCallBack = false;

    public void StartIceUp(bool bCallBack)
    {
        if (m_Anim != null)
        {
            m_Anim.ResetSpriteAnim();
            m_Anim.PlaySpriteAnim(true);
        }
        m_bWaitCallBack = bCallBack;
        m_Timer.Reset();
    }

    void Update()
    {
        if (m_bWaitCallBack && m_Timer.IsAbove(m_fUpTime))
        {
            m_bWaitCallBack = false;
            RiseOver();
        }
    }

    /// <summary>Tells the fever game that the rise is over.</summary>
    protected virtual void RiseOver()
    {
        XmasFeverGame.Instance.IceUpLater();
    }
}
