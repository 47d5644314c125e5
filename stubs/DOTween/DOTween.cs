// Stand-in for DOTween (DG.Tweening): the DOTween and DOVirtual entry points, the easing curves (Penner's equations)
// and the runner that steps every playing tween once per engine frame (Time.deltaTime, or Time.unscaledDeltaTime
// for tweens that ignore the time scale) from a hidden "[DOTween]" object kept across scenes.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;

        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        /// <summary>Starts the runner (else the first tween starts it); the log level is not used.</summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            EnsureRunner();
        }

        static void EnsureRunner()
        {
            if (runner != null) return;
            // A runner that was destroyed went with its world (the host was reset): its tweens went too.
            if (!(runner is null)) tweens.Clear();
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenComponent>();
        }

        internal static void Add(Tween t)
        {
            EnsureRunner();
            tweens.Add(t);
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        /// <summary>One engine frame: steps every playing tween that is not inside a sequence.</summary>
        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.isSequenced) t.Step(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
        }

        static bool Matches(Tween t, object targetOrId)
        {
            return ReferenceEquals(t, targetOrId) || Equals(t.id, targetOrId) || Equals(t.target, targetOrId);
        }

        static List<Tween> Find(object targetOrId)
        {
            var found = new List<Tween>();
            if (targetOrId == null) return found;
            foreach (Tween t in tweens)
                if (t.active && Matches(t, targetOrId)) found.Add(t);
            return found;
        }

        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
        { return ShortcutExtensions.Make(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t); }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        { return ShortcutExtensions.Make(null, getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t)); }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        { return ShortcutExtensions.Make(null, getter, setter, endValue, duration, Vector3.LerpUnclamped); }

        /// <summary>A new, empty sequence, playing.</summary>
        public static Sequence Sequence()
        {
            var s = new Sequence();
            Add(s);
            return s;
        }

        /// <summary>Kills the tweens with the given id or target (or that tween itself); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> found = Find(targetOrId);
            foreach (Tween t in found) t.Kill(complete);
            return found.Count;
        }

        /// <summary>Whether a tween with the given id or target (or that tween itself) is alive and not complete.</summary>
        public static bool IsTweening(object targetOrId)
        {
            foreach (Tween t in Find(targetOrId))
                if (!t.isComplete) return true;
            return false;
        }

        /// <summary>Pauses the tweens with the given id or target (or that tween itself); returns how many.</summary>
        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in Find(targetOrId))
                if (t.isPlaying) { t.isPlaying = false; ++n; }
            return n;
        }
    }

    /// <summary>Tweens with no target: delayed calls and plain values.</summary>
    public static class DOVirtual
    {
        /// <summary>Calls the callback once the delay has passed (by default in real time, ignoring the time scale).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = new Tweener { duration = delay, easeType = Ease.Linear, isIndependentUpdate = ignoreTimeScale, onFinishDelay = callback };
            DOTween.Add(t);
            return t;
        }

        /// <summary>Moves a float from one value to another, handing each value to the callback.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            var t = new Tweener { duration = duration };
            t.apply = e => onVirtualUpdate(from + (to - from) * e);
            DOTween.Add(t);
            return t;
        }
    }

    /// <summary>Penner's easing equations over 0..1 (Back and Elastic overshoot).</summary>
    public static class EaseManager
    {
        public static float Evaluate(Ease ease, float t)
        {
            const float PI = Mathf.PI;
            const float S = 1.70158f, S2 = S * 1.525f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * PI * 0.5f);
                case Ease.OutSine: return Mathf.Sin(t * PI * 0.5f);
                case Ease.InOutSine: return -0.5f * (Mathf.Cos(PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: t -= 1f; return 1f - t * t * t * t;
                case Ease.InOutQuart: if (t < 0.5f) return 8f * t * t * t * t; t -= 1f; return 1f - 8f * t * t * t * t;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: t -= 1f; return 1f + t * t * t * t * t;
                case Ease.InOutQuint: if (t < 0.5f) return 16f * t * t * t * t * t; t -= 1f; return 1f + 16f * t * t * t * t * t;
                case Ease.InExpo: return t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
                case Ease.OutExpo: return t == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t == 0f || t == 1f) return t;
                    return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
                case Ease.InCirc: return 1f - Mathf.Sqrt(1f - t * t);
                case Ease.OutCirc: t -= 1f; return Mathf.Sqrt(1f - t * t);
                case Ease.InOutCirc:
                    return t < 0.5f ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * t * t)) : 0.5f * (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
                case Ease.InElastic:
                    if (t == 0f || t == 1f) return t;
                    return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * PI) / 0.3f);
                case Ease.OutElastic:
                    if (t == 0f || t == 1f) return t;
                    return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * PI) / 0.3f) + 1f;
                case Ease.InOutElastic:
                    if (t == 0f || t == 1f) return t;
                    t = t * 2f - 1f;
                    if (t < 0f) return -0.5f * Mathf.Pow(2f, 10f * t) * Mathf.Sin((t - 0.1125f) * (2f * PI) / 0.45f);
                    return 0.5f * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.1125f) * (2f * PI) / 0.45f) + 1f;
                case Ease.InBack: return t * t * ((S + 1f) * t - S);
                case Ease.OutBack: t -= 1f; return t * t * ((S + 1f) * t + S) + 1f;
                case Ease.InOutBack:
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((S2 + 1f) * t - S2));
                    t -= 2f;
                    return 0.5f * (t * t * ((S2 + 1f) * t + S2) + 2f);
                case Ease.InBounce: return 1f - BounceOut(1f - t);
                case Ease.OutBounce: return BounceOut(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - BounceOut(1f - 2f * t)) : 0.5f * BounceOut(2f * t - 1f) + 0.5f;
                default: return t;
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

    /// <summary>The hidden object whose Update steps the tweens each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime); }
    }
}
