/*
 * Drives a single-player QTE panel that shows only a countdown: SetupTime and RestartTime reset
 * the timer while it is stopped and snap the optional timer bar to the new value, ActiveTime and
 * UnActiveTime start and pause it, and Approach and Exit play the show phases. SetValuePercent
 * does nothing, since this panel has no per-player bars.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Hunter/QTE Once Action")]
public class HunterUIQteOnceAction : MonoBehaviour, IHunterUIQteAction
{
	#region Public Member
	public NGUITimer m_timer;
	public HunterUITimerBar m_bar;	
	public UISpriteAnimationPlus[] m_spriteAnims = new UISpriteAnimationPlus[0];
	public TimeLineShowBehavior m_show;
	#endregion

	void Awake()
	{
		// When a timer bar is assigned, its timer replaces m_timer, so the bar and this panel read
		// and reset the same NGUITimer.
		if(m_bar)
		{
			m_timer = m_bar.m_timer;
		}
	}

	#region Public Method
	public void SetupIndividualAction(int _id, string _type)
	{
		_type = _type.ToUpper();

		_id = Mathf.Clamp(_id, 0, m_spriteAnims.Length - 1);

		string typePrefix = string.Empty;
		switch (_type)
		{			
		case "ACTION_BUTTON":
			typePrefix = "Info_Hand";
			break;
		case "PEDAL":
			typePrefix = "Info_Foot"; break;
		}

		if (typePrefix != m_spriteAnims[_id].namePrefix)
		{
			m_spriteAnims[_id].namePrefix = typePrefix;
		}
	}

	// 设定QTE逐个动画(背后箭头闪烁)
	public void SetupAction(string _type)
	{		
		_type = _type.ToUpper();

		string typePrefix = string.Empty;
		switch (_type)
		{		
		case "ACTION_BUTTON":
			typePrefix = "Info_Hand";
			break;
		case "PEDAL":
			typePrefix = "Info_Foot"; break;
		}

		foreach (UISpriteAnimationPlus animPlus in m_spriteAnims)
		{
			if (typePrefix != animPlus.namePrefix)
			{
				animPlus.namePrefix = typePrefix;
			}			
		}
	}

	public void SetupTime(float _upperBound, bool _reverse)
	{
		m_timer.enabled = false;

		m_timer.m_upperBound = Mathf.Max(0.0f, _upperBound);
		m_timer.m_reverse = _reverse;
		m_timer.m_nowTime = m_timer.m_reverse ? m_timer.m_upperBound : 0.0f;		

		if(m_bar)
		{
			// Initial snaps the bar to the freshly reset time instead of letting it tween from the
			// old value.
			m_bar.Initial();
		}
	}

	public void SetupTime(float _upperBound)
	{
		SetupTime(_upperBound, true);
	}

	public void RestartTime()
	{		
		m_timer.enabled = false;

		m_timer.m_nowTime = m_timer.m_reverse ? m_timer.m_upperBound : 0.0f;

		if(m_bar)
		{
			m_bar.Initial();
		}
	}

	public void ActiveTime()
	{
		m_timer.enabled = true;
	}

	public void UnActiveTime()
	{
		m_timer.enabled = false;
	}

	public void Approach()
	{
		m_show.ShowReady();
		m_show.ShowApproach();
	}

	public void Exit()
	{
		m_show.ShowCanExit();
	}

	public void SetValuePercent(int _playerIndex, float _percent) { }
	#endregion
}
