using UnityEngine;

/// <summary>
/// G13 bonus: the dragon waiting for its turn, with its breath effect shown or hidden.
/// </summary>
public class DragonReady : MonoBehaviour
{
	public GameObject m_particle;

	public void setDisplayParticle(bool isDisplay)
	{
		m_particle.SetActive(isDisplay);
	}
}
