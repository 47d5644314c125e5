using UnityEngine;

/// <summary>
/// G19 bonus: the candies still to catch.
/// </summary>
public class CandyLife : MonoBehaviour
{
	public UILabelPlus m_number;

	private int m_life;

	public int RemainLife
	{
		get { return m_life; }
	}

	public void SetLife(int life)
	{
		m_life = life;
		m_number.text = life.ToString();
	}
}
