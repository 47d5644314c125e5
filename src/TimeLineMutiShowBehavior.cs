using UnityEngine;

/// <summary>
/// One timeline piece with several looks (e.g. success and fail): ShowIndex keeps only that look's
/// object active.
/// </summary>
public class TimeLineMutiShowBehavior : MonoBehaviour
{
	public GameObject[] m_Shows = new GameObject[0];

	private int m_ShowIndex;

	public int ShowIndex
	{
		get { return m_ShowIndex; }
		set
		{
			m_ShowIndex = value;
			for (int i = 0; i < m_Shows.Length; i++)
			{
				if (m_Shows[i] != null)
				{
					m_Shows[i].SetActive(i == value);
				}
			}
		}
	}
}
