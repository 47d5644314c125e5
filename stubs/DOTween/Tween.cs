// Stand-in for DOTween (DG.Tweening): the tween types (Tween, Tweener, Sequence), their enums and callbacks.
// A tween waits out its delay, takes its start value when it first runs, then moves its value from start to end over
// its duration, eased, for its loops (Restart or Yoyo), calling OnPlay/OnStart/OnUpdate/OnComplete/OnKill; a sequence runs
// tweens and callbacks placed on one timeline (Append, Join, Insert, AppendInterval, AppendCallback).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public abstract class Tween
    {
        /// <summary>The id given with SetId, by which DOTween.Kill/IsTweening/Pause find the tween.</summary>
        public object id;
        /// <summary>The object a shortcut tween changes (also matched by DOTween.Kill/IsTweening/Pause).</summary>
        public object target;

        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = DOTween.defaultEaseType;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal TweenCallback onStart, onPlay, onUpdate, onComplete, onKill;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool isSequenced;
        internal bool startupDone;
        internal bool playedOnce;
        internal float elapsedDelay;
        internal float elapsed;

        /// <summary>Time of all loops after the delay (infinite with endless loops).</summary>
        internal float fullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        /// <summary>Whether the target of a shortcut tween has been destroyed.</summary>
        internal bool TargetGone()
        {
            var o = target as UnityEngine.Object;
            return !(o is null) && o == null;
        }

        /// <summary>One frame of a tween that is not inside a sequence.</summary>
        internal void Step(float dt)
        {
            if (!active || !isPlaying || isComplete) return;
            if (TargetGone()) { Kill(false); return; }
            // an error inside the tween (a callback, a target lost under it) ends it with a warning (safe mode)
            try { Goto(elapsedDelay + elapsed + dt); }
            catch (Exception e) { Debug.LogWarning("An error inside a tween (" + e.TargetSite + ") was taken care of, the tween is killed > " + e.Message); Kill(false); }
        }

        /// <summary>Moves the tween to a time counted from its start, delay included.</summary>
        internal void Goto(float time)
        {
            if (!active || isComplete) return;
            if (time < delay) { elapsedDelay = time; return; }
            elapsedDelay = delay;
            if (!startupDone)
            {
                startupDone = true;
                if (!Startup()) { Kill(false); return; }
            }
            if (!playedOnce)
            {
                playedOnce = true;
                if (onPlay != null) onPlay();
                if (onStart != null) onStart();
            }

            float e = time - delay;
            bool complete = duration <= 0f || (loops >= 0 && e >= fullDuration);
            int loop;
            float pos;
            if (complete)
            {
                e = duration <= 0f ? 0f : fullDuration;
                loop = Math.Max(0, loops - 1);
                pos = duration;
            }
            else
            {
                loop = (int)(e / duration);
                pos = e - loop * duration;
            }
            elapsed = e;
            ApplyAt(loop, pos);
            if (onUpdate != null) onUpdate();
            if (complete)
            {
                isComplete = true;
                isPlaying = false;
                if (onComplete != null) onComplete();
                if (autoKill && !isSequenced) Kill(false);
            }
        }

        /// <summary>Back to the start of the first loop, to be played again (a sequence's loop).</summary>
        internal virtual void Rewind()
        {
            if (startupDone) ApplyAt(0, 0f);
            elapsedDelay = 0f;
            elapsed = 0f;
            isComplete = false;
        }

        /// <summary>Ends the tween; with complete, it first jumps to its end (firing OnComplete).</summary>
        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete && !isComplete && loops >= 0) Goto(delay + fullDuration);
            if (!active) return;
            active = false;
            isPlaying = false;
            OnKilled();
            DOTween.Remove(this);
            if (onKill != null) onKill();
        }

        internal virtual void OnKilled() { }

        /// <summary>Takes the start value; false when the target is gone.</summary>
        internal abstract bool Startup();

        /// <summary>Shows the tween at a position within one of its loops.</summary>
        internal abstract void ApplyAt(int loop, float pos);
    }

    /// <summary>A tween of one value from its start to an end value.</summary>
    public class Tweener : Tween
    {
        internal Func<bool> startup;
        internal Action<float> apply;
        internal Action makeFrom;
        internal TweenCallback onFinishDelay;

        internal override bool Startup()
        {
            if (TargetGone()) return false;
            return startup == null || startup();
        }

        internal override void ApplyAt(int loop, float pos)
        {
            float t = duration > 0f ? pos / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            if (apply != null) apply(EaseManager.Evaluate(easeType, t));
            // A delayed call's own callback runs when its wait is over, before OnComplete.
            if (onFinishDelay != null && pos >= duration && !isComplete) onFinishDelay();
        }
    }

    /// <summary>Tweens and callbacks placed on one timeline, run as one tween.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> items = new List<Item>();
        float lastStart;
        int currentLoop;

        internal Sequence() { easeType = Ease.Linear; }

        /// <summary>Adds the tween at the end of the timeline.</summary>
        public Sequence Append(Tween t) { return Insert(duration, t); }

        /// <summary>Adds the tween at the start time of the last one added.</summary>
        public Sequence Join(Tween t) { return Insert(lastStart, t); }

        /// <summary>Adds the tween at the given time of the timeline.</summary>
        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || !t.active || t.isSequenced) return this;
            t.isSequenced = true;
            DOTween.Remove(t);
            items.Add(new Item { time = atPosition, tween = t });
            lastStart = atPosition;
            duration = Math.Max(duration, atPosition + t.delay + t.fullDuration);
            return this;
        }

        /// <summary>Adds a pause at the end of the timeline.</summary>
        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        /// <summary>Adds a callback at the end of the timeline.</summary>
        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { time = duration, callback = callback });
            lastStart = duration;
            return this;
        }

        internal override bool Startup() { return true; }

        internal override void ApplyAt(int loop, float pos)
        {
            if (loop != currentLoop)
            {
                currentLoop = loop;
                foreach (Item it in items) { it.fired = false; if (it.tween != null) it.tween.Rewind(); }
            }
            foreach (Item it in items.ToArray())
            {
                if (pos < it.time) continue;
                if (it.callback != null)
                {
                    if (!it.fired) { it.fired = true; it.callback(); }
                }
                else if (!it.tween.isComplete)
                {
                    // a nested tween whose target is destroyed ends its whole sequence, callbacks after it unfired (safe mode)
                    if (it.tween.TargetGone()) { Kill(false); return; }
                    float local = pos - it.time;
                    float end = it.tween.delay + it.tween.fullDuration;
                    it.tween.Goto(local < end ? local : end);
                }
                if (!active) return;
            }
        }

        internal override void OnKilled()
        {
            foreach (Item it in items)
                if (it.tween != null) it.tween.Kill(false);
        }
    }
}
