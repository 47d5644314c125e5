using UnityEngine;

/// <summary>
/// Shakes its object around where it stands for m_duration seconds once enabled (or Shake), with an
/// offset of up to m_maxOffset times Degree (0..1); ResuemDirect puts it back and stops at once.
/// </summary>
[AddComponentMenu("NGUI/Interaction/Shaking")]
public class NGUIShaking : MonoBehaviour
{
	public float m_duration = 0.3f;
	public float m_maxOffset = 10f;
	public float Degree = 1f;

	private Vector3 m_origin;
	private bool m_hasOrigin;
	private float m_elapsed;

	void OnEnable()
	{
		if (!m_hasOrigin)
		{
			m_origin = transform.localPosition;
			m_hasOrigin = true;
		}
		m_elapsed = 0f;
	}

	void Update()
	{
		m_elapsed += Time.deltaTime;
		if (m_elapsed >= m_duration)
		{
			ResuemDirect();
			return;
		}
		Vector2 offset = Random.insideUnitCircle * m_maxOffset * Degree;
		transform.localPosition = m_origin + new Vector3(offset.x, offset.y, 0f);
	}

	public void Shake()
	{
		m_elapsed = 0f;
		enabled = true;
	}

	public void ResuemDirect()
	{
		if (m_hasOrigin)
		{
			transform.localPosition = m_origin;
		}
		m_hasOrigin = false;
		enabled = false;
	}
}
