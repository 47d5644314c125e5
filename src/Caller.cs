using UnityEngine;

/// <summary>
/// Points the player at a target (the treasure chest): shows the pointer over it for a while.
/// </summary>
public class Caller : MonoBehaviour
{
    public GameObject m_Target;
    public float m_fShowSeconds = 3f;

    public void ShowTarget()
    {
        if (m_Target == null)
        {
            return;
        }
        m_Target.SetActive(true);
        CancelInvoke("HideTarget");
        Invoke("HideTarget", m_fShowSeconds);
    }

    public void HideTarget()
    {
        if (m_Target != null)
        {
            m_Target.SetActive(false);
        }
    }
}
