// Stand-in for iTween: MoveTo (to a point or along a path), ScaleTo and ShakePosition, each set up from a hash of
// settings (time, delay, easetype, oncomplete/oncompletetarget/oncompleteparams...) and run by an iTween component on
// the target over the engine's frames; a new tween of the same kind on an object replaces the running one. iTweenPath
// holds named paths of nodes for iTweenPath.GetPath.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc,
        linear,
        easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic,
    }

    enum Kind { Move, Scale, Shake }

    Kind kind;
    Hashtable args;
    float time = 1f, delay, elapsed;
    EaseType easeType = EaseType.easeOutExpo;
    bool started;
    Vector3 start, end, amount;
    Vector3[] path;

    /// <summary>A hash of settings from name/value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves the object (world position) to "position" or x/y/z, or along "path" from where it is.</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

    /// <summary>Scales the object to "scale" or x/y/z (the axes not given keep their scale).</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }

    /// <summary>Shakes the object around where it is by up to "amount", fading out, then puts it back.</summary>
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, Kind.Shake, args); }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>())
            if (running.kind == kind) { running.enabled = false; Destroy(running); }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
        if (args.Contains("easetype"))
        {
            object e = args["easetype"];
            tween.easeType = e is EaseType ? (EaseType)e : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!started) { started = true; Setup(); }
        float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        Apply(t);
        if (t >= 1f) Complete();
    }

    void Setup()
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
                start = tr.position;
                if (args.Contains("path"))
                {
                    var nodes = new List<Vector3> { start };
                    if (args["path"] is Vector3[] given) nodes.AddRange(given);
                    path = nodes.ToArray();
                }
                else end = Target(start, "position");
                break;
            case Kind.Scale:
                start = tr.localScale;
                end = Target(start, "scale");
                break;
            case Kind.Shake:
                start = tr.localPosition;
                amount = args.Contains("amount") ? (Vector3)args["amount"] : Target(Vector3.zero, "amount");
                break;
        }
    }

    Vector3 Target(Vector3 from, string key)
    {
        Vector3 v = args.Contains(key) ? (Vector3)args[key] : from;
        if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    void Apply(float t)
    {
        Transform tr = transform;
        float e = Ease(easeType, t);
        switch (kind)
        {
            case Kind.Move: tr.position = path != null ? PointOnPath(path, e) : Vector3.LerpUnclamped(start, end, e); break;
            case Kind.Scale: tr.localScale = Vector3.LerpUnclamped(start, end, e); break;
            case Kind.Shake:
                if (t >= 1f) { tr.localPosition = start; break; }
                float left = 1f - t;
                tr.localPosition = start + new Vector3(
                    UnityEngine.Random.Range(-amount.x, amount.x) * left,
                    UnityEngine.Random.Range(-amount.y, amount.y) * left,
                    UnityEngine.Random.Range(-amount.z, amount.z) * left);
                break;
        }
    }

    void Complete()
    {
        enabled = false;
        if (args.Contains("oncomplete"))
        {
            GameObject to = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            object param = args.Contains("oncompleteparams") ? args["oncompleteparams"] : null;
            if (to != null) to.SendMessage((string)args["oncomplete"], param, SendMessageOptions.DontRequireReceiver);
        }
        Destroy(this);
    }

    /// <summary>A Catmull-Rom curve through the points, each span taking an equal share of the way.</summary>
    static Vector3 PointOnPath(Vector3[] p, float e)
    {
        int segments = p.Length - 1;
        if (segments < 1) return p[0];
        float f = Mathf.Clamp01(e) * segments;
        int i = Mathf.Min((int)f, segments - 1);
        float u = f - i, u2 = u * u, u3 = u2 * u;
        Vector3 p0 = p[i > 0 ? i - 1 : i], p1 = p[i], p2 = p[i + 1], p3 = p[i + 2 <= segments ? i + 2 : i + 1];
        return 0.5f * ((2f * p1) + (-p0 + p2) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (-p0 + 3f * p1 - 3f * p2 + p3) * u3);
    }

    /// <summary>Each family's ease-in curve; ease-out mirrors it and ease-in-out joins the two halves.</summary>
    static float Ease(EaseType type, float t)
    {
        if (type == EaseType.linear) return t;
        int family = (int)type < (int)EaseType.linear ? (int)type / 3 : ((int)type - 1) / 3;
        int shape = (int)type < (int)EaseType.linear ? (int)type % 3 : ((int)type - 1) % 3;
        Func<float, float> ein = In(family);
        switch (shape)
        {
            case 0: return ein(t);
            case 1: return 1f - ein(1f - t);
            default: return t < 0.5f ? ein(2f * t) * 0.5f : 1f - ein(2f - 2f * t) * 0.5f;
        }
    }

    static Func<float, float> In(int family)
    {
        switch (family)
        {
            case 0: return t => t * t;
            case 1: return t => t * t * t;
            case 2: return t => t * t * t * t;
            case 3: return t => t * t * t * t * t;
            case 4: return t => 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
            case 5: return t => t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case 6: return t => 1f - Mathf.Sqrt(1f - t * t);
            case 7: return t => 1f - BounceOut(1f - t);
            case 8: return t => t * t * (2.70158f * t - 1.70158f);
            default: return t => t == 0f || t == 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * Mathf.PI) / 0.3f);
        }
    }

    static float BounceOut(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}

/// <summary>A named path of nodes (world positions) that iTween moves along.</summary>
public class iTweenPath : MonoBehaviour
{
    static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };

    void OnEnable() { if (!string.IsNullOrEmpty(pathName)) paths[pathName.ToLower()] = this; }
    void OnDisable() { if (!string.IsNullOrEmpty(pathName)) paths.Remove(pathName.ToLower()); }

    /// <summary>The nodes of the active path of that name (any case), or null when there is none.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath p;
        if (requestedName != null && paths.TryGetValue(requestedName.ToLower(), out p) && p != null) return p.nodes.ToArray();
        Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
        return null;
    }
}
