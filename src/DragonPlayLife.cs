using UnityEngine;

/// <summary>
/// G13 bonus: the lives of the player's role and of the dragon, one mark per life (DragonGameSet.LIFE_MAX each).
/// </summary>
public class DragonPlayLife : MonoBehaviour
{
	public UISprite[] m_selfLife;
	public UISprite[] m_dragonLife;

	private DragonGameSet m_gameSet;

	public void setGameSet(DragonGameSet gameSet)
	{
		m_gameSet = gameSet;
	}

	/// <summary>
	/// Shows the dragon's lives; isAnim with the half marks a hit takes off (two a life).
	/// </summary>
	public void updateDragonLife(bool isAnim, int halfMarks)
	{
		show(m_dragonLife, m_gameSet.enemyLife);
	}

	public void updateSelfLife(bool isAnim)
	{
		show(m_selfLife, m_gameSet.life);
	}

	private void show(UISprite[] marks, int lives)
	{
		for (int i = 0; i < marks.Length; i++)
			marks[i].enabled = i < lives;
	}
}
