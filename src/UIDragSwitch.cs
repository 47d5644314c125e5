using UnityEngine;

/// <summary>
/// An on/off switch of the settings panel: a click (or a drag across it) asks for the other state
/// by sending EventArguments to eventReceiver.functionName, which shows it with UpdateVisual.
/// </summary>
public class UIDragSwitch : MonoBehaviour
{
    public class EventArguments
    {
        public UIDragSwitch dragSwitch;
        public bool toState;
    }

    public GameObject eventReceiver;
    public string functionName;
    public GameObject m_OnObj;
    public GameObject m_OffObj;

    private bool m_bState;

    public bool State
    {
        get { return m_bState; }
    }

    public void UpdateVisual(bool bState)
    {
        m_bState = bState;
        if (m_OnObj != null)
        {
            m_OnObj.SetActive(bState);
        }
        if (m_OffObj != null)
        {
            m_OffObj.SetActive(!bState);
        }
    }

    void OnClick()
    {
        Send(!m_bState);
    }

    void OnDrag(Vector2 delta)
    {
        if (delta.x != 0f && (delta.x > 0f) != m_bState)
        {
            Send(delta.x > 0f);
        }
    }

    private void Send(bool bToState)
    {
        if (!enabled || string.IsNullOrEmpty(functionName))
        {
            return;
        }
        EventArguments args = new EventArguments();
        args.dragSwitch = this;
        args.toState = bToState;
        eventReceiver.SendMessage(functionName, args, SendMessageOptions.DontRequireReceiver);
    }
}
