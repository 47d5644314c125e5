using UnityEngine;
using System;

/// <summary>
/// Passes the NGUI drag and press of its object on as events (for paged views that swipe).
/// </summary>
public class UIDragEventSender : MonoBehaviour
{
    public class OnDragArgs : EventArgs
    {
        public Vector2 delta;

        public OnDragArgs(Vector2 delta)
        {
            this.delta = delta;
        }
    }

    public class OnPressArgs : EventArgs
    {
        public bool isPressed;

        public OnPressArgs(bool isPressed)
        {
            this.isPressed = isPressed;
        }
    }

    public event EventHandler OnDragEvent;
    public event EventHandler OnPressEvent;

    /// <summary>
    /// Sends the drags and presses of the object to the handlers.
    /// </summary>
    public static UIDragEventSender AddTo(GameObject go, EventHandler onDrag, EventHandler onPress)
    {
        UIDragEventSender sender = go.GetComponent<UIDragEventSender>();
        if (sender == null)
        {
            sender = go.AddComponent<UIDragEventSender>();
        }
        sender.OnDragEvent += onDrag;
        sender.OnPressEvent += onPress;
        return sender;
    }

    /// <summary>
    /// The object's drags and presses go nowhere any more.
    /// </summary>
    public static void DetachEvent(GameObject go)
    {
        UIDragEventSender sender = go.GetComponent<UIDragEventSender>();
        sender.OnDragEvent = null;
        sender.OnPressEvent = null;
    }

    void OnDrag(Vector2 delta)
    {
        OnDragEvent(this, new OnDragArgs(delta));
    }

    void OnPress(bool isPressed)
    {
        OnPressEvent(this, new OnPressArgs(isPressed));
    }
}
