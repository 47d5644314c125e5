using System;
using UnityEngine;

/// <summary>
/// Turns the NGUI click or press on its object into an OnTriggerEvent that carries the sender's ID,
/// so one handler can serve a row of buttons.
/// </summary>
public class UIButtonEventSender : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnPress,
        OnRelease,
    }

    public class OnTriggerArgs : EventArgs
    {
        public int ID;
        public OnTriggerArgs(int id)
        {
            ID = id;
        }
    }

    public int ID;
    public Trigger trigger = Trigger.OnClick;

    public event EventHandler OnTriggerEvent;

    /// <summary>
    /// The object's sender (added when it has none) with the handler added.
    /// </summary>
    public static UIButtonEventSender AddTo(GameObject target, EventHandler handler)
    {
        UIButtonEventSender sender = target.GetComponent<UIButtonEventSender>();
        if (sender == null)
        {
            sender = target.AddComponent<UIButtonEventSender>();
        }
        sender.OnTriggerEvent += handler;
        return sender;
    }

    void OnClick()
    {
        if (trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    void OnPress(bool isPressed)
    {
        if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
        {
            Send();
        }
    }

    private void Send()
    {
        if (enabled)
        {
            OnTriggerEvent(this, new OnTriggerArgs(ID));
        }
    }
}
