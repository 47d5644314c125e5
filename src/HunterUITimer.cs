/*
 * Shows an NGUITimer's current time as an integer part and, if assigned, a fractional part,
 * refreshing while the timer runs.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Hunter/UI Timer")]
public class HunterUITimer : MonoBehaviour
{
	#region Public Member
	public NGUITimer m_timer;
	public NGUINumberAssign m_uiTimerIntPart;			// 整数部分UI
	public NGUINumberAssign m_uiTimerFloatPart;			// 浮点数部分UI	
	#endregion

	bool m_acticeUpdate = true;

	void Update()
	{
		// Timer更新
		if (m_acticeUpdate)
		{
			int sec = 0;
			if (m_uiTimerFloatPart)
			{
				// With fractional digits the integer is floored, so 2.5 with one digit shows 2 and
				// 5; without them it is rounded up, so a countdown shows 1 until it reaches 0.
				sec = Mathf.FloorToInt(m_timer.m_nowTime);
			}
			else
			{
				sec = Mathf.CeilToInt(m_timer.m_nowTime);
			}
			m_uiTimerIntPart.AssignNumber(sec);

			if (m_uiTimerFloatPart)
			{
				float tick = (m_timer.m_nowTime - sec) * Mathf.Pow(10, m_uiTimerFloatPart.Digit);
				int iTick = Mathf.FloorToInt(tick);

				m_uiTimerFloatPart.AssignNumber(iTick);
			}            			
		}
		
		// 侦测Timer是否有更新
		if (m_timer.enabled != m_acticeUpdate)
		{						
			m_acticeUpdate = m_timer.enabled;
		}		
	}
}
