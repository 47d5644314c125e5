/*
 * Scales this object's transform by adding TweenScale components: a looping pulse between 98% and
 * 102%, and a one-shot shrink to 95% on press. ClearAllScaleEffect destroys both tweens and
 * restores unit scale, which SetScaleLoop relies on before starting.
 */
using UnityEngine;

/// <summary>
/// 按鈕 互動 & 動態效果.
/// </summary>
public class SpinRichSingleButton : MonoBehaviour
{
    private TweenScale m_activeScale;
    private TweenScale m_clickDownScale;

	public void SetScaleLoop()
	{
		// Removing earlier tweens first keeps repeated calls from stacking components that drive
		// the same scale.
		ClearAllScaleEffect();

        m_activeScale = gameObject.AddComponent<TweenScale>();
        m_activeScale.duration = 0.25f;
        m_activeScale.from = new Vector3(0.98f, 0.98f, 1.0f);
        m_activeScale.to = new Vector3(1.02f, 1.02f, 1.0f);
        m_activeScale.style = UITweener.Style.PingPong;
        m_activeScale.enabled = true;
	}

    public void ClearAllScaleEffect()
    {
        if (m_activeScale != null)
        {
            Destroy(m_activeScale);
            m_activeScale = null;
        }

        if (m_clickDownScale != null)
        {
            Destroy(m_clickDownScale);
            m_clickDownScale = null;
        }

        // Destroying a tween leaves the scale wherever it stopped mid-animation, so unit scale is
        // restored here.
        gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public void ClickDownHandle()
    {
        // Any running pulse tween is left in place; ClearAllScaleEffect later destroys both.
        m_clickDownScale = gameObject.AddComponent<TweenScale>();
        m_clickDownScale.duration = 0.15f;
        m_clickDownScale.from = new Vector3(1.0f, 1.0f, 1.0f);
        m_clickDownScale.to = new Vector3(0.95f, 0.95f, 1.0f);
        m_clickDownScale.style = UITweener.Style.Once;
        m_clickDownScale.enabled = true;
    }
}
