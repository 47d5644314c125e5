// Stand-in for NGUI: events and buttons (EventDelegate, UICamera, UIEventListener, UIButtonColor, UIButton,
// UIButtonMessage). Input reaches objects the way NGUI delivers it: UICamera sends OnPress/OnClick/OnDrag to the
// object by message, UIButton then runs its onClick EventDelegates, UIEventListener calls its delegates and
// UIButtonMessage sends its function to its target. UICamera.Click and UICamera.Drag play a touch on an object.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A callback kept in a list (onClick, onFinished, onChange...), run once or every time. A scene file keeps it as a
/// script and the name of its method (its parameters left at their defaults), which a copy of the object points at its
/// own copy of the script; a callback set from code is not kept.
/// </summary>
[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot;
    [System.NonSerialized] Callback mCallback;
    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    /// <summary>Runs the callback, unless it belongs to a destroyed component.</summary>
    public bool Execute()
    {
        if (mCallback == null) return ExecuteNamed();
        var owner = mCallback.Target as Object;
        if (!(owner is null) && owner == null) return false;
        mCallback();
        return true;
    }

    bool ExecuteNamed()
    {
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        var method = mTarget.GetType().GetMethod(mMethodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        if (method == null) return false;
        var args = System.Array.ConvertAll(method.GetParameters(), p => p.HasDefaultValue ? p.DefaultValue
            : p.ParameterType.IsValueType ? System.Activator.CreateInstance(p.ParameterType) : null);
        try { method.Invoke(mTarget, args); }
        catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj is Callback cb) return mCallback != null && mCallback.Equals(cb);
        if (obj is EventDelegate ed) return ReferenceEquals(this, ed) || (mCallback != null && mCallback.Equals(ed.mCallback))
            || (mCallback == null && ed.mCallback == null && mTarget != null && mTarget == ed.mTarget && mMethodName == ed.mMethodName);
        return false;
    }

    public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : 0; }

    /// <summary>Runs every callback of the list; one-shot ones are removed after they run. Callbacks may change the list.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null) del.Execute();
            if (i >= list.Count || list[i] != del) continue;   // the callback changed the list
            if (del != null && del.oneShot) list.RemoveAt(i);
            else ++i;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(callback)) return d;
        var del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(ev)) return;
        var copy = new EventDelegate(ev.mCallback) { oneShot = oneShot, mTarget = ev.mTarget, mMethodName = ev.mMethodName };
        list.Add(copy);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
        return false;
    }
}

/// <summary>
/// The UI's event camera: delivers touches to objects. A played touch goes through only while some UICamera takes
/// mouse or touch input (or when there is no UICamera at all), to an active object whose collider, if it has one,
/// is enabled.
/// </summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static MouseOrTouch currentTouch;

    public bool useMouse = true;
    public bool useTouch = true;
    public KeyCode submitKey0 = KeyCode.Return;

    /// <summary>Sends an NGUI event (OnClick, OnPress, ...) to the object's scripts.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Whether a touch would reach the object now.</summary>
    public static bool CanReceive(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return false;
        UICamera[] cams = FindObjectsOfType<UICamera>();
        if (cams.Length == 0) return true;
        foreach (UICamera cam in cams)
            if (cam.enabled && (cam.useMouse || cam.useTouch)) return true;
        return false;
    }

    /// <summary>Plays a tap on the object at the screen point: press, release, click. False when it cannot receive it.</summary>
    public static bool Click(GameObject go, Vector2 screenPos)
    {
        if (!CanReceive(go)) return false;
        UnityEngine.Hosting.Host.Pointer = screenPos;
        currentTouch = new MouseOrTouch { pos = screenPos };
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        currentTouch = null;
        return true;
    }

    public static bool Click(GameObject go) { return Click(go, Vector2.zero); }

    /// <summary>Plays a touch pressed down and held on the object (OnPress true). False when it cannot receive it.</summary>
    public static bool Hold(GameObject go)
    {
        if (!CanReceive(go)) return false;
        currentTouch = new MouseOrTouch();
        Notify(go, "OnPress", true);
        currentTouch = null;
        return true;
    }

    /// <summary>Lets go of a touch held on the object: OnPress false, then OnClick, as a release on the object pressed.</summary>
    public static void Release(GameObject go)
    {
        currentTouch = new MouseOrTouch();
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        currentTouch = null;
    }

    /// <summary>Plays a drag on the object: press, one move by delta, release. False when it cannot receive it.</summary>
    public static bool Drag(GameObject go, Vector2 delta)
    {
        if (!CanReceive(go)) return false;
        currentTouch = new MouseOrTouch();
        Notify(go, "OnPress", true);
        currentTouch.pos = delta;
        Notify(go, "OnDrag", delta);
        Notify(go, "OnPress", false);
        currentTouch = null;
        return true;
    }
}

/// <summary>Turns NGUI events on its object into delegate calls.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

    /// <summary>The listener of the object, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

/// <summary>Colours a target widget by the button state (normal, hover, pressed, disabled).</summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    protected State mState = State.Normal;
    protected Color mDefaultColor;
    protected bool mInitDone;
    protected UIWidget mWidget;

    public State state { get { return mState; } set { SetState(value, false); } }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        mDefaultColor = mWidget != null ? mWidget.color : Color.white;
    }

    /// <summary>Changes the state; the target widget takes the state's colour (instantly: there is no fade here).</summary>
    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        mState = state;
        if (mWidget == null) return;
        switch (state)
        {
            case State.Hover: mWidget.color = hover; break;
            case State.Pressed: mWidget.color = pressed; break;
            case State.Disabled: mWidget.color = disabledColor; break;
            default: mWidget.color = mDefaultColor; break;
        }
    }
}

/// <summary>A button: runs its onClick EventDelegates when clicked while enabled; shows a sprite per state.</summary>
public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    [SerializeField] protected string mNormalSprite;
    protected UISprite mSprite;

    /// <summary>Enabled, and its collider (when it has one) takes touches.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    /// <summary>The sprite shown in the normal state.</summary>
    public string normalSprite
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite; }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mSprite != null && mState == State.Normal) mSprite.spriteName = value;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = mWidget as UISprite;
        if (mSprite != null && mNormalSprite == null) mNormalSprite = mSprite.spriteName;
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        if (mSprite == null) return;
        string sp = mNormalSprite;
        if (state == State.Hover && !string.IsNullOrEmpty(hoverSprite)) sp = hoverSprite;
        else if (state == State.Pressed && !string.IsNullOrEmpty(pressedSprite)) sp = pressedSprite;
        else if (state == State.Disabled && !string.IsNullOrEmpty(disabledSprite)) sp = disabledSprite;
        mSprite.spriteName = sp;
    }

    void OnPress(bool isPressed)
    {
        if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

/// <summary>Sends a function by name to a target object when its object is clicked (or pressed, released...).</summary>
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren;

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
    }

    void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject to = target != null ? target : gameObject;
        if (includeChildren) to.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        else to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
