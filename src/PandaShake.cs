/*
 * Each frame, offsets the transform's local x and y by a random amount within m_fShakeRange for
 * m_fShakeTime, then restores the position saved when the shake began.
 */
using UnityEngine;

/// <summary>
/// G33: shakes its transform for m_fShakeTime seconds (the panda's landing), then puts it back.
/// </summary>
public class PandaShake : MonoBehaviour
{
    public float m_fShakeTime = 0.5f;
    public float m_fShakeRange = 10f;

    private Timer m_Timer = new Timer();
    private bool m_bShaking = false;
    private Vector3 m_OriginPos;

    public void RunShake()
    {
        // Saved only when idle, so calling again during a shake restarts the time without saving a
        // shaken position as the origin.
        if (!m_bShaking)
            m_OriginPos = transform.localPosition;
        m_bShaking = true;
        m_Timer.Reset();
    }

    void Update()
    {
        if (!m_bShaking)
            return;
        if (m_Timer.IsAbove(m_fShakeTime))
        {
            m_bShaking = false;
            transform.localPosition = m_OriginPos;
            return;
        }
        transform.localPosition = m_OriginPos + new Vector3(Random.Range(-m_fShakeRange, m_fShakeRange), Random.Range(-m_fShakeRange, m_fShakeRange), 0f);
    }
}
