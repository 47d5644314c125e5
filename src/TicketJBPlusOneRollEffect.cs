using UnityEngine;

/// <summary>A bonus square's "+1 roll" marker: it plays once when the jack takes it and stays hidden afterwards.</summary>
public class TicketJBPlusOneRollEffect : MonoBehaviour
{
    public GameObject m_Marker;
    public GameObject m_Effect;

    public void StartEffect()
    {
        if (m_Effect != null) m_Effect.SetActive(true);
        CloseDisplay();
    }

    public void CloseDisplay()
    {
        if (m_Marker != null) m_Marker.SetActive(false);
    }
}
