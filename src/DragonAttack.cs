using UnityEngine;
using System.Collections;

/// <summary>
/// G13 bonus: the dragon striking the player's role; reports the end of the strike through a callback set from
/// outside.
/// </summary>
public class DragonAttack : MonoBehaviour
{
	public delegate void ActionAttackLater();

	public NGUISpriteChange m_target;
	public ParticleSystem m_particle;
	public float m_fAttackTime = 1.0f;

	private ActionAttackLater m_action;

	public ActionAttackLater actionAttackLater
	{
		set { m_action = value; }
	}

	/// <summary>The role struck, as the strike shows it.</summary>
	public void setRole(DragonGameSet.RoleCode role)
	{
		m_target.ChangeSprite((int)role);
	}

	public void particleInit()
	{
		m_particle.Stop();
		m_particle.Play();
	}

	public void playAttack()
	{
		StartCoroutine(attackLater());
	}

	IEnumerator attackLater()
	{
		yield return new WaitForSeconds(m_fAttackTime);
		m_action();
	}
}
