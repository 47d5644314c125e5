using UnityEngine;
using System.Collections;

/// <summary>
/// G13 bonus: the player's role falling; reports the end of its fall through a callback set from outside.
/// </summary>
public class DragonRoleDeath : MonoBehaviour
{
	public delegate void ActionRoleDeathLater();

	public NGUISpriteChange m_rolePic;
	public float m_fDeathTime = 1.5f;

	private ActionRoleDeathLater m_action;

	public ActionRoleDeathLater actionDeathLater
	{
		set { m_action = value; }
	}

	public void setRole(DragonGameSet.RoleCode role)
	{
		m_rolePic.ChangeSprite((int)role);
	}

	public void playDeath()
	{
		StartCoroutine(deathLater());
	}

	IEnumerator deathLater()
	{
		yield return new WaitForSeconds(m_fDeathTime);
		m_action();
	}
}
