/*
 * Drives a multi-player QTE panel: a timer, an m_colorChange tween given the same duration,
 * per-player bars that ease toward values from SetValuePercent, and m_warningNums replayed once
 * per whole second from m_warningNumsBeginSec down. SetupTime and RestartTime reset timer and
 * colour while both are disabled, ActiveTime starts them and arms the warning, and UnActiveTime
 * pauses them. The per-bar origin, target and factor arrays are sized to m_bars in Awake, so bar
 * calls need Awake to have run.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Hunter/QTE Muti Action")]
public class HunterUIQteMutiAction : MonoBehaviour, IHunterUIQteAction
{
	#region Public Member
	public NGUITimer m_timer;
	public NGUIScaleProgress[] m_bars;
	public UISpriteAnimationPlus[] m_spriteAnims = new UISpriteAnimationPlus[0];
	public TimeLineShowBehavior m_show;
	public TweenColorAllLeftTime m_colorChange;
	public UITimeLine m_warningNums;
	public int m_warningNumsBeginSec;
	public float m_changeTime = 1.0f;	// 血量变动的时间
	public UITweener.Method m_method;	// 血量变动的插值形式
	public bool m_ignoreTimeScale;		// 是否不受Time Scale影响
	#endregion

	#region Private Member
	/// <summary>
	/// Next whole second at which the warning plays; -1 keeps it idle until ActiveTime arms it.
	/// </summary>
	int m_nextShowWarningNumSec = -1;
	float[] m_tarPercents;
	float[] m_oriPercents;
	float[] m_factors;
	float m_lastTime;
	#endregion

	void Awake()
	{
		int len = m_bars.Length;
		m_tarPercents = new float[len];
		m_oriPercents = new float[len];
		m_factors = new float[len];

		m_lastTime = Time.realtimeSinceStartup;		
	}

	void Start()
	{		
		m_lastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		// With m_ignoreTimeScale the step is real time since the previous Update, which is why
		// Awake and Start also stamp m_lastTime.
		float deltaTime = m_ignoreTimeScale ? Time.realtimeSinceStartup - m_lastTime : Time.deltaTime;

		for (int i=0, imax=m_bars.Length; i<imax; ++i)
        {			
			if (m_bars[i].Amount != m_tarPercents[i])
			{
				if (m_changeTime > 0.0f)
				{
					// A bar moves only while it differs from its target; the factor grows by frame
					// time over m_changeTime (0.5 s at 0.1 s per frame reaches 1 after five
					// frames), and the eased value blends origin into target.
					m_factors[i] += deltaTime / m_changeTime;
					float factor = TweenMethod.Tween(m_factors[i], m_method, false);
					m_bars[i].Amount = m_oriPercents[i] * (1.0f - factor) + m_tarPercents[i] * factor;
				}
				else
				{
					m_bars[i].Amount = m_tarPercents[i];
				}				
			}
        }

		// QTE最后一秒动画
		if (m_timer.m_nowTime <= m_nextShowWarningNumSec)
		{
			// Each second fires once: with a begin second of 3 it fires as the time reaches 3, 2,
			// 1 and 0, and since one step is taken per frame, a jump over several seconds is
			// caught up on the following frames.
			m_warningNums.GotoAndPlayFrame(2);
			--m_nextShowWarningNumSec;
		}
		m_lastTime = Time.realtimeSinceStartup;
	}

	#region Public Method
	public void SetupIndividualAction(int _id, string _type)
	{
		_type = _type.ToUpper();

		_id = Mathf.Clamp(_id, 0, m_spriteAnims.Length - 1);

		// Types other than the two cases leave the prefix empty; matching ignores case because
		// _type was upper-cased.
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
		// A reverse timer counts down, so it starts at the upper bound; otherwise it starts at
		// zero.
		m_timer.m_nowTime = m_timer.m_reverse ? m_timer.m_upperBound : 0.0f;

		m_colorChange.duration = m_timer.m_upperBound;
		m_colorChange.enabled = false;
        m_colorChange.Reset();
	}

	public void SetupTime(float _upperBound)
	{
		SetupTime(_upperBound, true);
	}

	public void RestartTime()
	{		
		m_timer.enabled = false;

		m_timer.m_nowTime = m_timer.m_reverse ? m_timer.m_upperBound : 0.0f;

		m_colorChange.enabled = false;
        m_colorChange.Reset();
	}

	public void ActiveTime()
	{
		m_timer.enabled = true;

        m_colorChange.enabled = true;

		m_nextShowWarningNumSec = m_warningNumsBeginSec;
	}

	public void UnActiveTime()
	{
		m_timer.enabled = false;

        m_colorChange.enabled = false;
	}

	public void Approach()
	{
		m_show.ShowReady();
		m_show.ShowApproach();

		// 重置血条
		for (int i = 0, imax = m_bars.Length; i < imax; ++i)
		{
			m_bars[i].Amount = m_tarPercents[i] = m_oriPercents[i] = 0f;
			m_factors[i] = 0f;
		}
	}

	public void Exit()
	{
		m_show.ShowCanExit();
	}

	// 修改血量
	public void SetValuePercent(int _playerIndex, float _percent)
	{
		if (_playerIndex < 0 || _playerIndex >= m_bars.Length)
        {
            Debug.LogWarning("HunterUIQteMutiAction::SetValuePercent(), Player Index " + _playerIndex + " is out of range!");
            return;
        }
	
		_percent = Mathf.Clamp01(_percent);

        if (m_tarPercents[_playerIndex] != _percent)
        {
			m_bars[_playerIndex].Amount = m_oriPercents[_playerIndex];
            // The new ease starts from the previous target, not from the bar's current amount: a
            // bar easing toward 0.8 that is then set to 0.5 now runs from 0.8 to 0.5, from factor
            // 0.
            m_oriPercents[_playerIndex] = m_tarPercents[_playerIndex];
            m_tarPercents[_playerIndex] = _percent;
            m_factors[_playerIndex] = 0f;
        }

	}
	#endregion
}
