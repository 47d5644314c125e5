/*
 * Drives the G18 fever multiplier panel. Reset hides its parts and clears the text. SetAllWin
 * shows the multiplier as "x" followed by the number. Alpha fades restart their tween with new
 * values, and the light effect plays from its first frame.
 */
using UnityEngine;

/// <summary>
/// G18 fever: the panel that shows the picked card's multiplier, with its frame, text and light
/// effects.
/// </summary>
public class Heroines_MG_FeveInforController : MonoBehaviour
{
    /// <summary>Objects in Heroines_MG_FeveInforControllerType order.</summary>
    public GameObject[] m_InforObjs = new GameObject[5];
    public UILabel m_AllWinLabel;
    public TweenAlpha m_FrameAlpha;
    public TweenAlpha m_InforAlpha;
    public TweenAlpha m_InforWordAlpha;
    public UISpriteAnimationPlus m_LightToScoreAnim;

    public void Reset()
    {
        SetInforObjAll(false);
        m_AllWinLabel.text = string.Empty;
    }

    public void SetInforObjAll(bool bActive)
    {
        for (int i = 0; i < m_InforObjs.Length; i++)
        {
            m_InforObjs[i].SetActive(bActive);
        }
    }

    public void SetInforObj(Heroines_MG_FeveInforControllerType type, bool bActive)
    {
        int idx = (int)type;
        // Types beyond the array are ignored instead of throwing.
        if (idx < m_InforObjs.Length)
            m_InforObjs[idx].SetActive(bActive);
    }

    public void SetAllWin(int allWin)
    {
        m_AllWinLabel.text = "x" + allWin;
    }

    public void PlayFrameAlpha(float fFrom, float fTo)
    {
        // Keeps whatever duration the frame tween already has, and always plays once.
        PlayAlpha(m_FrameAlpha, fFrom, fTo, m_FrameAlpha.duration, UITweener.Style.Once);
    }

    public void PlayInforAlpha(float fFrom, float fTo, float fDuration, UITweener.Style style)
    {
        PlayAlpha(m_InforAlpha, fFrom, fTo, fDuration, style);
    }

    public void PlayInforWordAlpha(float fFrom, float fTo, float fDuration, UITweener.Style style)
    {
        PlayAlpha(m_InforWordAlpha, fFrom, fTo, fDuration, style);
    }

    public void PlayLightToScoreAnim()
    {
        // Resetting first makes the light play from its first frame even if it played before.
        m_LightToScoreAnim.ResetSpriteAnim();
        m_LightToScoreAnim.PlaySpriteAnim(true);
    }

    private static void PlayAlpha(TweenAlpha tw, float fFrom, float fTo, float fDuration, UITweener.Style style)
    {
        // Disabling and resetting before setting the new values restarts the tween from its start.
        // It is enabled again only after all values are set.
        tw.enabled = false;
        tw.Reset();
        tw.from = fFrom;
        tw.to = fTo;
        tw.duration = fDuration;
        tw.style = style;
        tw.enabled = true;
    }
}
