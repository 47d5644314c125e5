using UnityEngine;

/// <summary>
/// A progress bar drawn by scaling its object along x: Amount 0..1 of the scale it was laid out with.
/// </summary>
[AddComponentMenu("NGUI/Interaction/Scale Progress")]
public class NGUIScaleProgress : MonoBehaviour
{
	private Vector3 m_fullScale = Vector3.one;
	private bool m_hasFullScale;
	private float m_amount = 1.0f;

	public float Amount
	{
		get { return m_amount; }
		set
		{
			if (!m_hasFullScale)
			{
				m_fullScale = transform.localScale;
				m_hasFullScale = true;
			}
			m_amount = Mathf.Clamp01(value);
			transform.localScale = new Vector3(m_fullScale.x * m_amount, m_fullScale.y, m_fullScale.z);
		}
	}
}
