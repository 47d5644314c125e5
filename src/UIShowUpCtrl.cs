using UnityEngine;

/// <summary>Plays a widget's show-up effect (a pop from nothing to full size) once per call.</summary>
public class UIShowUpCtrl : MonoBehaviour
{
    public float m_fDuration = 0.3f;

    private float m_fStartTime = -1f;

    public bool isPlaying()
    {
        return m_fStartTime >= 0f && Time.time - m_fStartTime < m_fDuration;
    }

    public void PlayShowUp()
    {
        gameObject.SetActive(true);
        m_fStartTime = Time.time;
        transform.localScale = Vector3.zero;
    }

    void Update()
    {
        if (m_fStartTime < 0f)
            return;
        float t = m_fDuration > 0f ? Mathf.Clamp01((Time.time - m_fStartTime) / m_fDuration) : 1f;
        transform.localScale = Vector3.one * t;
        if (t >= 1f)
            m_fStartTime = -1f;
    }
}
