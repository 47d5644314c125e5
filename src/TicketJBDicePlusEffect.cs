using UnityEngine;

/// <summary>The "+1 roll" flash over the dice when the jack lands on a bonus square (1 the first, 2 the second).</summary>
public class TicketJBDicePlusEffect : MonoBehaviour
{
    public GameObject[] m_Effects = new GameObject[2];
    public float m_fShowTime = 2f;

    public void StartDicePlusEffect(int iBonus)
    {
        int i = iBonus - 1;
        if (i < 0 || i >= m_Effects.Length) return;
        m_Effects[i].SetActive(true);
        StartCoroutine(Hide(m_Effects[i]));
    }

    System.Collections.IEnumerator Hide(GameObject effect)
    {
        yield return new WaitForSeconds(m_fShowTime);
        effect.SetActive(false);
    }
}
