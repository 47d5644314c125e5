using UnityEngine;

/// <summary>One of the "rolls left" labels (0 to 3): only the current count is shown, faded in.</summary>
public class TicketJBRollTimeLabel : MonoBehaviour
{
    public UILabelPlus _UILabelPlus;
    public float m_fFadeTime = 0.3f;

    public void FadeIn()
    {
        _UILabelPlus.enabled = true;
        _UILabelPlus.alpha = 0f;
        TweenAlpha.Begin(_UILabelPlus.gameObject, m_fFadeTime, 1f);
    }
}
