// Stand-in for NGUI: the tweens (UITweener and TweenPosition/Alpha/Scale/Color/Rotation/Width/Transform/Volume/Fill),
// the 2.x IgnoreTimeScale base and the AnimationOrTween namespace. Tweens run on the engine's frames (Update with
// Time.deltaTime, or Time.unscaledDeltaTime when ignoreTimeScale is set) from `from` to `to` over `duration`, after
// `delay`, as Once/Loop/PingPong, shaped by `method` (and animationCurve when one is set), and when a Once tween ends
// they run onFinished (EventDelegates) and send callWhenFinished to eventReceiver.
using System.Collections.Generic;
using UnityEngine;

// Imported by the game's scripts for its play directions.
namespace AnimationOrTween
{
    public enum Direction { Reverse = -1, Forward = 1 }
}

/// <summary>NGUI 2.x base of components that keep their own real-time clock; the subclasses here use Unity's time.</summary>
public class IgnoreTimeScale : MonoBehaviour
{
}

public abstract class UITweener : MonoBehaviour
{
    /// <summary>Easing shapes. The game's TweenMethod relies on this order: after Linear they run in threes (in, out, in-out).</summary>
    public enum Method
    {
        Linear,
        EaseIn, EaseOut, EaseInOut,
        EaseInQuad, EaseOutQuad, EaseInOutQuad,
        EaseInCubic, EaseOutCubic, EaseInOutCubic,
        EaseInQuart, EaseOutQuart, EaseInOutQuart,
        EaseInQuint, EaseOutQuint, EaseInOutQuint,
        EaseInExpo, EaseOutExpo, EaseInOutExpo,
        EaseInCirc, EaseOutCirc, EaseInOutCirc,
        EaseInElastic, EaseOutElastic, EaseInOutElastic,
        EaseInBack, EaseOutBack, EaseInOutBack,
        EaseInBounce, EaseOutBounce, EaseInOutBounce,
    }

    public enum Style { Once, Loop, PingPong }

    /// <summary>The tween whose finished callbacks are running.</summary>
    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public bool steeperCurves;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1000f;
    float mFactor;

    /// <summary>Factor change per second: 1/duration, negative while playing in reverse.</summary>
    float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;

        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finish();
        }
        else Sample(mFactor, false);
    }

    void Finish()
    {
        UITweener before = current;
        current = this;
        EventDelegate.Execute(onFinished);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        current = before;
    }

    /// <summary>Adds a callback run when the tween finishes (kept for later plays).</summary>
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

    /// <summary>Applies the eased value of the factor (0 = from, 1 = to).</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Ease(method, Mathf.Clamp01(factor), steeperCurves);
        if (animationCurve != null && animationCurve.length > 0) val = animationCurve.Evaluate(val);
        OnUpdate(val, isFinished);
    }

    /// <summary>Plays forward or in reverse from where the tween is.</summary>
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
        Update();
    }

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    /// <summary>Back to the start of the current direction (from, or to when reversed), the delay counted anew.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>NGUI 2.x name of ResetToBeginning.</summary>
    public void Reset() { ResetToBeginning(); }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>Gets (or adds) the tween on the object and starts it from its beginning over the duration.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }

    /// <summary>
    /// Begin, then sets the tween's ends (from its present value to the target); a tween of no duration jumps to its
    /// end and finishes at once.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration, System.Action<T> setEnds) where T : UITweener
    {
        T comp = Begin<T>(go, duration);
        setEnds(comp);
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
            comp.Finish();
        }
        return comp;
    }

    /// <summary>The component of that type on the object, looked up once.</summary>
    protected C Find<C>(ref C cache) where C : Component
    {
        if (cache == null) cache = GetComponent<C>();
        return cache;
    }

    // Penner's easing equations over 0..1.
    static float Ease(Method m, float t, bool steeper)
    {
        const float PI = Mathf.PI;
        const float S = 1.70158f, S2 = S * 1.525f;
        switch (m)
        {
            case Method.EaseIn: t = 1f - Mathf.Cos(t * PI * 0.5f); break;
            case Method.EaseOut: t = Mathf.Sin(t * PI * 0.5f); break;
            case Method.EaseInOut: t = -0.5f * (Mathf.Cos(PI * t) - 1f); break;
            case Method.EaseInQuad: t = t * t; break;
            case Method.EaseOutQuad: t = 1f - (1f - t) * (1f - t); break;
            case Method.EaseInOutQuad: t = t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t); break;
            case Method.EaseInCubic: t = t * t * t; break;
            case Method.EaseOutCubic: t = 1f - Mathf.Pow(1f - t, 3f); break;
            case Method.EaseInOutCubic: t = t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(2f - 2f * t, 3f) * 0.5f; break;
            case Method.EaseInQuart: t = t * t * t * t; break;
            case Method.EaseOutQuart: t = 1f - Mathf.Pow(1f - t, 4f); break;
            case Method.EaseInOutQuart: t = t < 0.5f ? 8f * t * t * t * t : 1f - Mathf.Pow(2f - 2f * t, 4f) * 0.5f; break;
            case Method.EaseInQuint: t = t * t * t * t * t; break;
            case Method.EaseOutQuint: t = 1f - Mathf.Pow(1f - t, 5f); break;
            case Method.EaseInOutQuint: t = t < 0.5f ? 16f * t * t * t * t * t : 1f - Mathf.Pow(2f - 2f * t, 5f) * 0.5f; break;
            case Method.EaseInExpo: t = t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f)); break;
            case Method.EaseOutExpo: t = t == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t); break;
            case Method.EaseInOutExpo:
                t = t == 0f || t == 1f ? t : t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f); break;
            case Method.EaseInCirc: t = 1f - Mathf.Sqrt(1f - t * t); break;
            case Method.EaseOutCirc: t = Mathf.Sqrt(1f - (t - 1f) * (t - 1f)); break;
            case Method.EaseInOutCirc:
                t = t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) * 0.5f : (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) * 0.5f; break;
            case Method.EaseInElastic:
                t = t == 0f || t == 1f ? t : -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * (2f * PI / 3f)); break;
            case Method.EaseOutElastic:
                t = t == 0f || t == 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * PI / 3f)) + 1f; break;
            case Method.EaseInOutElastic:
                t = t == 0f || t == 1f ? t : t < 0.5f
                    ? -0.5f * Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * PI / 4.5f))
                    : 0.5f * Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * PI / 4.5f)) + 1f; break;
            case Method.EaseInBack: t = t * t * ((S + 1f) * t - S); break;
            case Method.EaseOutBack: t -= 1f; t = t * t * ((S + 1f) * t + S) + 1f; break;
            case Method.EaseInOutBack:
                t = t < 0.5f ? (2f * t) * (2f * t) * ((S2 + 1f) * 2f * t - S2) * 0.5f
                    : ((2f * t - 2f) * (2f * t - 2f) * ((S2 + 1f) * (2f * t - 2f) + S2) + 2f) * 0.5f; break;
            case Method.EaseInBounce: t = 1f - BounceOut(1f - t); break;
            case Method.EaseOutBounce: t = BounceOut(t); break;
            case Method.EaseInOutBounce: t = t < 0.5f ? (1f - BounceOut(1f - 2f * t)) * 0.5f : (1f + BounceOut(2f * t - 1f)) * 0.5f; break;
        }
        if (steeper && m != Method.Linear)
        {
            // Steeper curves square the shape once more on the eased side(s).
            switch ((int)m % 3)
            {
                case 1: t *= t; break;
                case 2: t = 1f - (1f - t) * (1f - t); break;
                default:
                    float s = t * 2f - 1f, sign = Mathf.Sign(s);
                    s = 1f - Mathf.Abs(s);
                    t = sign * (1f - s * s) * 0.5f + 0.5f;
                    break;
            }
        }
        return t;
    }

    static float BounceOut(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d) return n * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    /// <summary>NGUI 2.x name of value.</summary>
    public Vector3 position { get { return value; } set { this.value = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        return Begin<TweenPosition>(go, duration, c => { c.from = c.value; c.to = pos; });
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;
    float mAlpha = 1f;

    /// <summary>The alpha of the widget or panel on the object (held here when there is neither).</summary>
    public float value
    {
        get { UIRect r = Find(ref mRect); return r != null ? r.alpha : mAlpha; }
        set { UIRect r = Find(ref mRect); if (r != null) r.alpha = value; else mAlpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        return Begin<TweenAlpha>(go, duration, c => { c.from = c.value; c.to = alpha; });
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    public Vector3 scale { get { return value; } set { this.value = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        return Begin<TweenScale>(go, duration, c => { c.from = c.value; c.to = scale; });
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;
    Color mColor = Color.white;

    /// <summary>The colour of the widget on the object (held here when there is none).</summary>
    public Color value
    {
        get { UIWidget w = Find(ref mWidget); return w != null ? w.color : mColor; }
        set { UIWidget w = Find(ref mWidget); if (w != null) w.color = value; else mColor = value; }
    }
    public Color color { get { return value; } set { this.value = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = Color.LerpUnclamped(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        return Begin<TweenColor>(go, duration, c => { c.from = c.value; c.to = color; });
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(new Vector3(
            Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        return Begin<TweenRotation>(go, duration, c => { c.from = c.value.eulerAngles; c.to = rot.eulerAngles; });
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    UIWidget mWidget;

    public int value
    {
        get { UIWidget w = Find(ref mWidget); return w != null ? w.width : 0; }
        set { UIWidget w = Find(ref mWidget); if (w != null) w.width = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.RoundToInt(from * (1f - factor) + to * factor); }
}

/// <summary>Moves, turns and scales the object from one transform's place to another's.</summary>
public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    Vector3 mPos, mScale;
    Quaternion mRot;
    bool mHaveStart;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        Transform t = transform;
        if (from == null && !mHaveStart)
        {
            // With no 'from', the tween starts where the object is.
            mHaveStart = true;
            mPos = t.position; mRot = t.rotation; mScale = t.localScale;
        }
        Vector3 p0 = from != null ? from.position : mPos;
        Quaternion r0 = from != null ? from.rotation : mRot;
        Vector3 s0 = from != null ? from.localScale : mScale;
        t.position = p0 * (1f - factor) + to.position * factor;
        t.localScale = s0 * (1f - factor) + to.localScale * factor;
        t.rotation = Quaternion.Slerp(r0, to.rotation, factor);
        if (isFinished && from == null) mHaveStart = false;
    }
}

/// <summary>Fades the volume of the AudioSource on the object.</summary>
public class TweenVolume : UITweener
{
    public float from = 1f;
    public float to = 1f;

    AudioSource mSource;

    public float value
    {
        get { AudioSource s = Find(ref mSource); return s != null ? s.volume : 0f; }
        set { AudioSource s = Find(ref mSource); if (s != null) s.volume = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}

/// <summary>Tweens the fill amount of the sprite on the object.</summary>
public class TweenFill : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIBasicSprite mSprite;

    public float value
    {
        get { UIBasicSprite s = Find(ref mSprite); return s != null ? s.fillAmount : 0f; }
        set { UIBasicSprite s = Find(ref mSprite); if (s != null) s.fillAmount = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenFill Begin(GameObject go, float duration, float fill)
    {
        return Begin<TweenFill>(go, duration, c => { c.from = c.value; c.to = fill; });
    }
}
