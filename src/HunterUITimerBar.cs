/*
 * Fills a bar with the NGUITimer's time as a fraction of its upper bound, easing toward each new
 * fraction over m_duration. Start and Initial snap the bar without a tween, and Update follows the
 * timer only while it is enabled.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Hunter/UI Timer Bar")]
public class HunterUITimerBar : MonoBehaviour
{
	#region Public Member
	public NGUITimer m_timer;
	public UIFilledSprite m_uiTimerBar;
	public float m_duration;
	public UITweener.Method m_method;
	public bool m_ignoreTimeScale;
	#endregion

	#region Private Member
	bool m_acticeUpdate = true;
	float m_tarPercent;
	float m_oriPercent;
	float m_factor;
	float m_lastTime;
	#endregion	

	void Start()
	{
		float percent = m_timer.m_nowTime / m_timer.m_upperBound;
        percent = Mathf.Clamp01(percent);

        m_uiTimerBar.fillAmount = percent;
		m_tarPercent = m_oriPercent = percent;
        m_factor = 0f;

		m_lastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		// timer
		if (m_acticeUpdate)
		{
			float percent = 0.0f;			
			if (m_duration > 0.0f)
			{
				// With a tween the time is floored to whole seconds, so the target changes once
				// per second: nowTime 7.6 of 10 gives 0.7.
				percent = Mathf.FloorToInt(m_timer.m_nowTime) / m_timer.m_upperBound;
			}
			else
			{
				percent = m_timer.m_nowTime / m_timer.m_upperBound;
			}
			percent = Mathf.Clamp01(percent);

			if (m_tarPercent != percent)
			{
				// A new target restarts the ease from the bar's current fill.
				m_oriPercent = m_uiTimerBar.fillAmount;
				m_tarPercent = percent;
				m_factor = 0f;

			}
		}

		// Tween bar
		if (m_tarPercent != m_uiTimerBar.fillAmount)
		{
			// With m_ignoreTimeScale the step is real time since the previous Update, stamped at
			// the end of every frame.
			float deltaTime = m_ignoreTimeScale ? Time.realtimeSinceStartup - m_lastTime : Time.deltaTime;

			if (m_duration > 0f)
			{
				m_factor += deltaTime / m_duration;
				float newFactor = TweenMethod.Tween(m_factor, m_method, false);
				m_uiTimerBar.fillAmount = m_oriPercent * (1 - newFactor) + m_tarPercent * newFactor;
			}
			else
			{
				m_uiTimerBar.fillAmount = m_tarPercent;
			}            			
		}

		// 侦测Timer是否有更新
		if (m_timer.enabled != m_acticeUpdate)
		{                        
			m_acticeUpdate = m_timer.enabled;
		}

		m_lastTime = Time.realtimeSinceStartup;
	}

	#region Public Method
	public void Initial()
	{
		float percent = m_timer.m_nowTime / m_timer.m_upperBound;
		percent = Mathf.Clamp01(percent);

		m_uiTimerBar.fillAmount = percent;
		m_tarPercent = m_oriPercent = percent;
		m_factor = 0f;
	}
	#endregion
}
