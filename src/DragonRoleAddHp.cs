using UnityEngine;

/// <summary>
/// G13 bonus: the healing effect on the player's role.
/// </summary>
public class DragonRoleAddHp : MonoBehaviour
{
	public ParticleSystem m_particle;

	public void particleInit()
	{
		m_particle.Stop();
		m_particle.Play();
	}
}
