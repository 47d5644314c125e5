using UnityEngine;

/// <summary>
/// Shows a UI piece through the parts of its timeline: ready, approach (then it performs), and
/// exit once it may leave.
/// </summary>
[RequireComponent(typeof(UITimeLine))]
public class TimeLineShowBehavior : MonoBehaviour
{
    public enum ShowState
    {
        NONE = 0,
        READY,
        APPROACH,
        PERFORM,
        CAN_EXIT
    }

    public int m_ReadyFrame = 0;
    public int m_ApproachFrame = 0;
    public int m_ExitFrame = 0;

    private ShowState m_State = ShowState.NONE;
    private UITimeLine m_TimeLine;

    public ShowState State
    {
        get { return m_State; }
    }

    void Awake()
    {
        m_TimeLine = GetComponent<UITimeLine>();
    }

    public void ShowReady()
    {
        m_State = ShowState.READY;
        m_TimeLine.GotoAndStopFrame(m_ReadyFrame);
    }

    public void ShowApproach()
    {
        m_State = ShowState.APPROACH;
        m_TimeLine.GotoAndPlayFrame(m_ApproachFrame);
    }

    public void ShowCanExit()
    {
        m_State = ShowState.CAN_EXIT;
        m_TimeLine.GotoAndPlayFrame(m_ExitFrame);
    }

    void Update()
    {
        // The approach has played when its part of the timeline stopped: the piece performs; after
        // the exit part it is gone.
        if (m_TimeLine.enabled)
        {
            return;
        }
        if (m_State == ShowState.APPROACH)
        {
            m_State = ShowState.PERFORM;
        }
        else if (m_State == ShowState.CAN_EXIT)
        {
            m_State = ShowState.NONE;
        }
    }
}
