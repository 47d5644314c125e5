using UnityEngine;

/// <summary>
/// G23 feature: the stars that stand on the reel cells (index = row * 3 + column) before they
/// turn into wilds.
/// </summary>
public class FeatureStarHandler : MonoBehaviour
{
    public GameObject[] m_Stars;

    public void SetStandbyStar(int[] iStarIndexAry)
    {
        if (iStarIndexAry == null)
            return;
        for (int i = 0; i < iStarIndexAry.Length; i++)
        {
            int idx = iStarIndexAry[i];
            if (idx >= 0 && idx < m_Stars.Length)
                m_Stars[idx].SetActive(true);
        }
    }

    public void ResetAll()
    {
        for (int i = 0; i < m_Stars.Length; i++)
        {
            m_Stars[i].SetActive(false);
        }
    }
}
