// Stand-in for DOTween (DG.Tweening): the chained settings (SetEase, SetLoops, SetDelay, SetId, SetAutoKill, From,
// OnPlay/OnStart/OnUpdate/OnComplete/OnKill), the controls (Play, Pause, Kill, WaitForCompletion) and the DO... shortcuts the
// game's scripts call on Transform, RectTransform, Camera, SpriteRenderer and Image.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.startupDone) t.delay = delay; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetAutoKill<T>(this T t) where T : Tween { t.autoKill = true; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }

        /// <summary>Number of loops (-1: endless) and how each loop plays (again from the start, or back and forth).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t.startupDone) return t;
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>Called when the tween starts playing after its delay, and again each time it resumes from a pause.</summary>
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

        /// <summary>Plays the tween from the given value back to where the target is now (the given value shows at once).</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            // Only tweens built through Make set makeFrom, so From does nothing in this stub for
            // DORotate and DOLocalRotate, although DOTween plays those from the given angles too.
            // Setting startupDone here also makes SetDelay and SetLoops that are chained after
            // From do nothing, whereas DOTween still applies settings chained right after From.
            if (!t.startupDone && t.makeFrom != null)
            {
                t.startupDone = true;
                t.makeFrom();
            }
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            // This stub hands back a null or killed tween silently, where DOTween also logs a
            // warning when its log level allows.
            if (t == null || !t.active || t.isPlaying || t.isComplete) return t;
            t.isPlaying = true;
            if (t.playedOnce && t.onPlay != null) t.onPlay();
            return t;
        }

        /// <summary>Ends the tween (a null tween is ignored); with complete, it first jumps to its end.</summary>
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.Kill(complete); }

        /// <summary>For a coroutine: waits until the tween has completed or been killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) { return new WaitForTween(t); }

        sealed class WaitForTween : CustomYieldInstruction
        {
            readonly Tween tween;
            public WaitForTween(Tween t) { tween = t; }
            public override bool keepWaiting { get { return tween != null && tween.active && !tween.isComplete; } }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Builds a playing tween of a value from where it is when the tween starts to the end value.</summary>
        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var t = new Tweener { target = target, duration = duration };
            T start = default(T), end = endValue;
            t.startup = () => { start = getter(); return true; };
            t.makeFrom = () => { end = getter(); start = endValue; setter(start); };
            t.apply = e => setter(lerp(start, end, e));
            DOTween.Add(t);
            return t;
        }

        static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v; }
        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        // Position

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        { return Make(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration, Vector3.LerpUnclamped); }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position.y,
                y => { Vector3 p = target.position; p.y = snapping ? Mathf.Round(y) : y; target.position = p; }, endValue, duration, Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        { return Make(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration, Vector3.LerpUnclamped); }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition.x,
                x => { Vector3 p = target.localPosition; p.x = snapping ? Mathf.Round(x) : x; target.localPosition = p; }, endValue, duration, Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition.y,
                y => { Vector3 p = target.localPosition; p.y = snapping ? Mathf.Round(y) : y; target.localPosition = p; }, endValue, duration, Lerp);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.anchoredPosition,
                v => target.anchoredPosition = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v, endValue, duration, Vector2.LerpUnclamped);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.anchoredPosition.x,
                x => { Vector2 p = target.anchoredPosition; p.x = snapping ? Mathf.Round(x) : x; target.anchoredPosition = p; }, endValue, duration, Lerp);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.anchoredPosition.y,
                y => { Vector2 p = target.anchoredPosition; p.y = snapping ? Mathf.Round(y) : y; target.anchoredPosition = p; }, endValue, duration, Lerp);
        }

        /// <summary>Moves along the waypoints, from where the target is, over straight lines or a Catmull-Rom curve through them.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Vector3[] points = null;
            var t = new Tweener { target = target, duration = duration };
            t.startup = () =>
            {
                points = new Vector3[path.Length + 1];
                points[0] = target.position;
                Array.Copy(path, 0, points, 1, path.Length);
                return true;
            };
            // Each segment between waypoints gets an equal share of the time whatever its length,
            // unlike DOTween, which moves along a path at constant speed. This stub ignores
            // resolution, pathMode and gizmoColor, while DOTween uses them for the curve's
            // sampling, the orientation and the editor gizmo.
            t.apply = e => target.position = PointOnPath(points, e, pathType == PathType.CatmullRom);
            DOTween.Add(t);
            return t;
        }

        static Vector3 PointOnPath(Vector3[] p, float e, bool curved)
        {
            int segments = p.Length - 1;
            if (segments < 1) return p[0];
            float f = Mathf.Clamp01(e) * segments;
            int i = Mathf.Min((int)f, segments - 1);
            float u = f - i;
            if (!curved) return Vector3.LerpUnclamped(p[i], p[i + 1], u);
            Vector3 p0 = p[i > 0 ? i - 1 : i], p1 = p[i], p2 = p[i + 1], p3 = p[i + 2 <= segments ? i + 2 : i + 1];
            float u2 = u * u, u3 = u2 * u;
            return 0.5f * ((2f * p1) + (-p0 + p2) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (-p0 + 3f * p1 - 3f * p2 + p3) * u3);
        }

        // Scale

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        { return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped); }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        { return DOScale(target, new Vector3(endValue, endValue, endValue), duration); }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Make(target, () => target.localScale.x,
                x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration, Lerp);
        }

        // Rotation

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        { return Rotate(target, false, endValue, duration, mode); }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        { return Rotate(target, true, endValue, duration, mode); }

        /// <summary>
        /// Fast: the shortest turn to the end angles; FastBeyond360: the angles move one by one (full turns kept);
        /// WorldAxisAdd/LocalAxisAdd: turns by the given angles around world or local axes from where it is.
        /// </summary>
        static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion startRot = Quaternion.identity;
            Vector3 startEuler = Vector3.zero;
            var t = new Tweener { target = target, duration = duration };
            Func<Quaternion> get = () => local || mode == RotateMode.LocalAxisAdd ? target.localRotation : target.rotation;
            Action<Quaternion> set = q => { if (local || mode == RotateMode.LocalAxisAdd) target.localRotation = q; else target.rotation = q; };
            t.startup = () => { startRot = get(); startEuler = startRot.eulerAngles; return true; };
            t.apply = e =>
            {
                switch (mode)
                {
                    case RotateMode.FastBeyond360: set(Quaternion.Euler(Vector3.LerpUnclamped(startEuler, endValue, e))); break;
                    case RotateMode.WorldAxisAdd: set(Quaternion.Euler(endValue * e) * startRot); break;
                    case RotateMode.LocalAxisAdd: set(startRot * Quaternion.Euler(endValue * e)); break;
                    default: set(Quaternion.SlerpUnclamped(startRot, Quaternion.Euler(endValue), e)); break;
                }
            };
            DOTween.Add(t);
            return t;
        }

        // Shakes and punches: the position (or angles) visit points around where they were and come back.

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Oscillate(target, duration, ShakePoints(duration, strength, vibrato, randomness, fadeOut),
                () => target.localPosition, v => target.localPosition = Snap(v, snapping));
        }

        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            Transform tr = target.transform;
            Tweener tw = Oscillate(tr, duration, ShakePoints(duration, strength, vibrato, randomness, fadeOut),
                () => tr.localPosition, v => tr.localPosition = v);
            tw.target = target;
            return tw;
        }

        public static Tweener DOShakeRotation(this Camera target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            Transform tr = target.transform;
            Tweener tw = Oscillate(tr, duration, ShakePoints(duration, strength, vibrato, randomness, fadeOut),
                () => tr.localEulerAngles, v => tr.localEulerAngles = v);
            tw.target = target;
            return tw;
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10,
            float elasticity = 1f, bool snapping = false)
        {
            int n = Mathf.Max(2, (int)(vibrato * duration));
            var pts = new Vector3[n + 1];
            for (int i = 0; i < n; ++i)
            {
                float decay = 1f - (float)i / n;
                pts[i] = punch * decay * (i % 2 == 0 ? 1f : -Mathf.Clamp01(elasticity));
            }
            pts[n] = Vector3.zero;
            return Oscillate(target, duration, pts, () => target.localPosition, v => target.localPosition = Snap(v, snapping));
        }

        /// <summary>Offsets about the start, each turned away from the last by about 180 degrees give or take the randomness.</summary>
        static Vector3[] ShakePoints(float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            int n = Mathf.Max(2, (int)(vibrato * duration));
            var pts = new Vector3[n + 1];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 0; i < n; ++i)
            {
                float decay = fadeOut ? 1f - (float)i / n : 1f;
                float rad = angle * Mathf.Deg2Rad;
                pts[i] = new Vector3(strength.x * Mathf.Cos(rad), strength.y * Mathf.Sin(rad), strength.z * Mathf.Sin(rad + Mathf.PI * 0.5f)) * decay;
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
            }
            pts[n] = Vector3.zero;
            return pts;
        }

        static Tweener Oscillate(Transform target, float duration, Vector3[] offsets, Func<Vector3> get, Action<Vector3> set)
        {
            Vector3 origin = Vector3.zero;
            var t = new Tweener { target = target, duration = duration };
            t.startup = () => { origin = get(); return true; };
            t.apply = e =>
            {
                // Eased time runs from the start point (no offset) through each offset in turn.
                float f = Mathf.Clamp01(e) * offsets.Length;
                int i = Mathf.Min((int)f, offsets.Length - 1);
                Vector3 from = i == 0 ? Vector3.zero : offsets[i - 1];
                set(origin + Vector3.LerpUnclamped(from, offsets[i], f - i));
            };
            DOTween.Add(t);
            return t;
        }

        // Colour and fade

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        { return Make(target, () => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped); }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Make(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerp);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Make(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerp);
        }

        /// <summary>Kills the tweens whose target is this component.</summary>
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}
