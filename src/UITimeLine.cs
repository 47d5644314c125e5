using UnityEngine;

/// <summary>
/// A frame timeline (as a Flash movie clip): it plays frames at FrameRate from the frame it is sent
/// to and stops at the next stop frame or at its end, disabling itself. Each frame reached is told
/// to the object's scripts (OnTimeLineFrame) so they can start their effects, and the frame's events (Events) call
/// their receivers' methods by name.
/// </summary>
public class UITimeLine : MonoBehaviour
{
    public int Length = 100;
    public float FrameRate = 30f;
    /// <summary>
    /// Frames where playing stops (the end of each part of the timeline).
    /// </summary>
    public int[] StopFrames = new int[0];
    /// <summary>
    /// Methods called when a frame is reached: the receiver (this object when unset), the method's name and the
    /// argument it takes, if any.
    /// </summary>
    public FrameEvent[] Events = new FrameEvent[0];

    [System.Serializable]
    public class FrameEvent
    {
        public int Frame;
        public GameObject Receiver;
        public string Method;
        public object Arg;
    }

    private int m_iFrame;
    private float m_fDelta;

    public void GotoAndPlayFrame(int iFrame)
    {
        m_iFrame = Mathf.Clamp(iFrame, 0, Length);
        m_fDelta = 0f;
        enabled = true;
        Reached();
    }

    public void GotoAndStopFrame(int iFrame)
    {
        m_iFrame = Mathf.Clamp(iFrame, 0, Length);
        enabled = false;
        Reached();
    }

    void Update()
    {
        if (FrameRate <= 0f)
        {
            return;
        }
        m_fDelta += Time.deltaTime;
        while (enabled && m_fDelta >= 1f / FrameRate)
        {
            m_fDelta -= 1f / FrameRate;
            m_iFrame++;
            Reached();
            if (m_iFrame >= Length || System.Array.IndexOf(StopFrames, m_iFrame) >= 0)
            {
                enabled = false;
            }
        }
    }

    private void Reached()
    {
        SendMessage("OnTimeLineFrame", m_iFrame, SendMessageOptions.DontRequireReceiver);
        foreach (FrameEvent e in Events)
        {
            if (e.Frame == m_iFrame)
            {
                (e.Receiver != null ? e.Receiver : gameObject).SendMessage(e.Method, e.Arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
