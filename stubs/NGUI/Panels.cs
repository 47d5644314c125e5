// Stand-in for NGUI: panels and layout (UIPanel, UIRoot, UIAnchor, UIGrid, UIScrollView, UIDragScrollView,
// SpringPanel). Panels hold their alpha, depth, render queue and clip region (2.x clipRange and 3.x baseClipRegion
// are one value); grids lay out their active children in cells; scroll views move their content by drags and
// springs; nothing is drawn or clipped on screen.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt }

    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;

    [SerializeField] protected float mAlpha = 1f;
    [SerializeField] protected int mDepth;
    [SerializeField] protected Vector4 mClipRange = Vector4.zero;
    [SerializeField] protected Vector2 mClipOffset = Vector2.zero;
    [SerializeField] protected Vector2 mClipSoftness = new Vector2(4f, 4f);

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    /// <summary>Clip region: centre x, y and size width, height (zero size: no clipping).</summary>
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    /// <summary>NGUI 2.x name of the clip region.</summary>
    public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
    /// <summary>How far the clip region has been moved to follow dragged content.</summary>
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

    /// <summary>Width of the clip region, or of the screen when the panel does not clip.</summary>
    public float width { get { return mClipRange.z > 0f ? mClipRange.z : Screen.width; } }
}

/// <summary>Root of a UI: the virtual screen height the UI is laid out for.</summary>
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

/// <summary>Keeps its object at a side of the screen seen by uiCamera (held settings: there is no screen here).</summary>
public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}

/// <summary>Lays out its active children in cells, in child order, from its pivot.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    /// <summary>Set to lay the children out on the next frame.</summary>
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    /// <summary>Places each active child in its cell: along a row (or column) up to maxPerLine, then on to the next.</summary>
    public void Reposition()
    {
        Transform t = transform;
        var list = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
        }

        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (Transform child in list)
        {
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            maxX = Mathf.Max(maxX, arrangement == Arrangement.Horizontal ? x : y);
            maxY = Mathf.Max(maxY, arrangement == Arrangement.Horizontal ? y : x);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }

        if (pivot == UIWidget.Pivot.TopLeft) return;
        // Shift the block so that the pivot point of the cells' span sits at the grid's origin.
        Vector2 po = NGUIMath.GetPivotOffset(pivot);
        float fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
        float fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
        foreach (Transform child in list)
        {
            Vector3 pos = child.localPosition;
            child.localPosition = new Vector3(pos.x - fx, pos.y - fy, pos.z);
        }
    }
}

/// <summary>Content under a clipping panel moved by drags; reports the start and end of each drag.</summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }
    public enum DragEffect { None, MomentumAndSpring, Momentum }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;

    UIPanel mPanel;
    bool mHaveStart, mPressed, mDragStarted;
    Vector3 mStartPos;
    Vector2 mStartOffset;

    void Awake() { Remember(); }

    void Remember()
    {
        if (mHaveStart) return;
        mHaveStart = true;
        mPanel = GetComponent<UIPanel>();
        mStartPos = transform.localPosition;
        mStartOffset = mPanel != null ? mPanel.clipOffset : Vector2.zero;
    }

    /// <summary>Puts the content back where it started.</summary>
    public void ResetPosition()
    {
        Remember();
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStartPos;
        if (mPanel != null) mPanel.clipOffset = mStartOffset;
    }

    /// <summary>A touch went down on or came up from the content.</summary>
    public void Press(bool pressed)
    {
        Remember();
        mPressed = pressed;
        if (pressed)
        {
            SpringPanel sp = GetComponent<SpringPanel>();
            if (sp != null) sp.enabled = false;
            mDragStarted = false;
        }
        else if (mDragStarted)
        {
            mDragStarted = false;
            if (onDragFinished != null) onDragFinished();
        }
    }

    /// <summary>Moves the content by the drag along the allowed axes; the panel's clip stays in place.</summary>
    public void Drag(Vector2 delta)
    {
        if (!mPressed || !enabled) return;
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null) onDragStarted();
        }
        if (movement == Movement.Horizontal) delta.y = 0f;
        else if (movement == Movement.Vertical) delta.x = 0f;
        transform.localPosition = transform.localPosition + new Vector3(delta.x, delta.y, 0f);
        if (mPanel != null) mPanel.clipOffset = mPanel.clipOffset - delta;
    }
}

/// <summary>Passes drags on its object to a scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
    public delegate void OnDraging();

    public UIScrollView scrollView;
    /// <summary>Called on every drag step.</summary>
    public OnDraging onDraging;

    void Start()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    void OnPress(bool pressed)
    {
        if (scrollView != null && enabled) scrollView.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (scrollView == null || !enabled) return;
        if (onDraging != null) onDraging();
        scrollView.Drag(delta);
    }
}

/// <summary>Springs its object's local position to a target, then calls onFinished and turns itself off.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    UIPanel mPanel;

    void Update()
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        Transform t = transform;
        Vector3 before = t.localPosition;
        // Exponential approach: the share of the remaining distance covered grows with strength and frame time.
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        t.localPosition = after;
        if (mPanel != null)
        {
            Vector3 moved = after - before;
            mPanel.clipOffset = mPanel.clipOffset - new Vector2(moved.x, moved.y);
        }
        if (done)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
