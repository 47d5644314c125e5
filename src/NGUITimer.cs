using UnityEngine;

/// <summary>
/// A countdown (m_reverse) or count-up clock between 0 and m_upperBound that runs while enabled;
/// the Hunter timer, timer bar and QTE panels read m_nowTime.
/// </summary>
[AddComponentMenu("NGUI/Interaction/Timer")]
public class NGUITimer : MonoBehaviour
{
	public float m_nowTime;
	public float m_upperBound;
	public bool m_reverse;

	void Update()
	{
		if (m_reverse)
		{
			m_nowTime = Mathf.Max(0.0f, m_nowTime - Time.deltaTime);
		}
		else
		{
			m_nowTime = Mathf.Min(m_upperBound, m_nowTime + Time.deltaTime);
		}
	}
}
