using UnityEngine;

/// <summary>
/// G24 fever: the gift at the left end of a reel row. SetNormalAppear shows it after a delay;
/// PlayGiftAnimation shows the score the wizard broke out of it and, when the animation is over,
/// hands back to the fever game (XmasFeverGame.PlayIceEnd), which pays and checks the next row.
/// </summary>
public class XmasIceBreaker : MonoBehaviour
{
    public GameObject m_GiftObj;
    public UILabel m_ScoreLabel;
    public UISpriteAnimationPlus m_GiftAnim;
    public float m_fGiftTime = 1.5f;

    private Timer m_Timer = new Timer();
    private float m_fAppearDelay = -1f;
    private bool m_bPlayingGift = false;

    public void SetNormalAppear(float fDelay)
    {
        if (m_GiftObj != null)
            m_GiftObj.SetActive(false);
        if (m_ScoreLabel != null)
            m_ScoreLabel.gameObject.SetActive(false);
        m_fAppearDelay = fDelay;
        m_Timer.Reset();
    }

    public void PlayGiftAnimation(double dScore)
    {
        if (m_ScoreLabel != null)
        {
            m_ScoreLabel.gameObject.SetActive(true);
            m_ScoreLabel.text = dScore.ToString("N0");
        }
        if (m_GiftAnim != null)
        {
            m_GiftAnim.ResetSpriteAnim();
            m_GiftAnim.PlaySpriteAnim(true);
        }
        m_bPlayingGift = true;
        m_Timer.Reset();
    }

    void Update()
    {
        if (m_fAppearDelay >= 0f && m_Timer.IsAbove(m_fAppearDelay))
        {
            m_fAppearDelay = -1f;
            if (m_GiftObj != null)
                m_GiftObj.SetActive(true);
        }
        if (m_bPlayingGift && m_Timer.IsAbove(m_fGiftTime))
        {
            m_bPlayingGift = false;
            XmasFeverGame.Instance.PlayIceEnd();
        }
    }
}
