using UnityEngine;

/// <summary>
/// G23 feature: the rainbow that runs across the reels. Play() shows it; after m_RunTime seconds
/// RainbowRunFinishedDelegate is raised. Reset() hides it again.
/// </summary>
public class FeatureRainbow : MonoBehaviour
{
    public delegate void RainbowRunFinished();
    public RainbowRunFinished RainbowRunFinishedDelegate;

    public GameObject m_RainbowObj;
    public float m_RunTime = 2f;

    private Timer m_Timer = new Timer();
    private bool m_bRunning = false;

    public void Play()
    {
        m_RainbowObj.SetActive(true);
        m_Timer.Reset();
        m_bRunning = true;
    }

    public void Reset()
    {
        m_bRunning = false;
        m_RainbowObj.SetActive(false);
    }

    void Update()
    {
        if (m_bRunning && m_Timer.IsAbove(m_RunTime))
        {
            m_bRunning = false;
            RainbowRunFinishedDelegate();
        }
    }
}
