using UnityEngine;

/// <summary>
/// A polling stopwatch: Reset() starts it, GetTime() gives the seconds since, IsAbove(s) tells
/// whether that many seconds have passed (and starts again when asked to reset).
/// </summary>
public class Timer
{
    private float m_fStartTime;

    public Timer()
    {
        Reset();
    }

    public void Reset()
    {
        m_fStartTime = Time.realtimeSinceStartup;
    }

    public float GetTime()
    {
        return Time.realtimeSinceStartup - m_fStartTime;
    }

    public bool IsAbove(float fSeconds, bool bReset = false)
    {
        if (GetTime() < fSeconds)
        {
            return false;
        }
        if (bReset)
        {
            Reset();
        }
        return true;
    }
}
