// Stand-in for NGUI: input controls and helpers (UIProgressBar, UISlider, UIToggle, UIInput, UIPopupList,
// UISpriteAnimation, Localization, NGUITools). Controls hold their value, show it on their widgets and run their
// onChange EventDelegates when it changes; a toggle flips when clicked; a sprite animation steps through the atlas
// sprites named with its prefix over the engine's frames.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A bar filled to a value between 0 and 1.</summary>
public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public UIWidget foregroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            ForceUpdate();
            UIProgressBar before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }

    /// <summary>Shows the value on the foreground: the fill of a filled sprite.</summary>
    public void ForceUpdate()
    {
        var sprite = foregroundWidget as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = mValue;
    }
}

public class UISlider : UIProgressBar
{
    /// <summary>NGUI 2.x name of value.</summary>
    public float sliderValue { get { return value; } set { this.value = value; } }
}

/// <summary>A checkbox or, with a group, a radio button: clicking flips it; in a group only one is on.</summary>
public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public UIWidget activeSprite;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { if (!mStarted) startsActive = value; else Set(value); }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive);
    }

    /// <summary>A click flips a checkbox, and turns on a radio button (clicking the one that is on changes nothing).</summary>
    void OnClick()
    {
        if (!enabled || (group != 0 && value)) return;
        value = !value;
    }

    void Set(bool state)
    {
        if (!mStarted) { startsActive = state; return; }
        if (mIsActive == state) return;
        if (group != 0 && state)
        {
            foreach (UIToggle other in list.ToArray())
                if (other != this && other.group == group && other.mStarted) other.Set(false);
        }
        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        UIToggle before = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = before;
    }
}

/// <summary>A text field: setting value runs onChange; nothing is typed, so onValidate is held, not run.</summary>
public class UIInput : MonoBehaviour
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;

    public OnValidate onValidate;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (mValue == value) return;
            mValue = value;
            UIInput before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }
}

/// <summary>A drop-down list of items; choosing one sets value and runs onChange.</summary>
public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            UIPopupList before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }
}

/// <summary>Plays the atlas sprites whose names start with namePrefix on the UISprite of its object, frame by frame.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;

    protected UISprite mSprite;
    protected List<string> mSpriteNames = new List<string>();
    protected int mIndex;
    protected float mDelta;
    protected bool mActive = true;

    void Start() { RebuildSpriteList(); }

    void Update()
    {
        if (!mActive || mSpriteNames.Count < 2 || framesPerSecond <= 0) return;
        mDelta += Time.unscaledDeltaTime;
        float rate = 1f / framesPerSecond;
        while (rate < mDelta)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                mIndex = 0;
                mActive = loop;
            }
            if (mActive) mSprite.spriteName = mSpriteNames[mIndex];
        }
    }

    public void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite == null || mSprite.atlas == null) return;
        foreach (string name in mSprite.atlas.GetListOfSprites(null))
            if (string.IsNullOrEmpty(namePrefix) || name.StartsWith(namePrefix)) mSpriteNames.Add(name);
    }

    public void Play() { mActive = true; }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        if (mSprite == null) RebuildSpriteList();
        if (mSprite != null && mSpriteNames.Count > 0) mSprite.spriteName = mSpriteNames[0];
    }
}

/// <summary>The UI's language: the languages known and the one chosen; choosing one tells every UI root (OnLocalize).</summary>
public static class Localization
{
    public static string[] knownLanguages;

    static string mLanguage;

    public static string language
    {
        get { return mLanguage; }
        set
        {
            if (mLanguage == value) return;
            mLanguage = value;
            foreach (UIRoot root in Object.FindObjectsOfType<UIRoot>())
                root.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>Helpers to build the UI: children, layers and roots.</summary>
public static class NGUITools
{
    /// <summary>A new empty child with a unit local transform on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject();
        Attach(parent, go);
        return go;
    }

    /// <summary>An instance of the prefab as a child (keeping the prefab's name) with a unit local transform on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        Attach(parent, go);
        return go;
    }

    /// <summary>A new child holding a component of the type, named after it.</summary>
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>Puts the object and all its children on the layer.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
    }

    /// <summary>The component on the object or the nearest parent that has one (inactive objects included).</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    /// <summary>The top of the object's hierarchy.</summary>
    public static GameObject GetRoot(GameObject go)
    {
        return go != null ? go.transform.root.gameObject : null;
    }
}
