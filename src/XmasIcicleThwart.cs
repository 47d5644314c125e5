using UnityEngine;

/// <summary>
/// G24 fever: the flash across a reel row after the icicles rise. The one started with bCallBack
/// tells the fever game when it is over (XmasFeverGame.IceUpThwartLater), which shows the gifts.
/// </summary>
public class XmasIcicleThwart : MonoBehaviour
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
            gameObject.SetActive(false);
            if (XmasFeverGame.Instance != null)
                XmasFeverGame.Instance.IceUpThwartLater();
        }
    }
}
