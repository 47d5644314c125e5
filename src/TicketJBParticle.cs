using UnityEngine;

/// <summary>The bean-stalk sparkles, one per die face: all open on the second bonus square, then only the rolled one stays.</summary>
public class TicketJBParticle : MonoBehaviour
{
    public GameObject[] m_Particles = new GameObject[6];

    public void OpenAll()
    {
        foreach (GameObject p in m_Particles)
            if (p != null) p.SetActive(true);
    }

    public void CloseAllButThis(int iIndex)
    {
        for (int i = 0; i < m_Particles.Length; i++)
            if (m_Particles[i] != null) m_Particles[i].SetActive(i == iIndex);
    }
}
