// Stand-in for the Unity engine: what a coroutine may yield (WaitForSeconds, WaitForEndOfFrame, WaitUntil, AsyncOperation...).
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Yielded as an enumerator: the coroutine waits while keepWaiting is true, checking once a frame.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_until;
        public WaitForSecondsRealtime(float time) { m_until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return m_predicate(); } }
    }

    // A job that finishes later (scene load, unload...); a coroutine that yields it waits until isDone.
    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_isDone;
        internal Func<float> m_progress;
        bool m_allow = true;
        Action<AsyncOperation> m_completed;
        bool m_completedRaised;

        public bool isDone { get { return m_isDone == null || m_isDone(); } }
        public float progress { get { return isDone ? 1f : m_progress != null ? m_progress() : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get { return m_allow; } set { m_allow = value; } }
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else m_completed += value; }
            remove { m_completed -= value; }
        }
        internal void RaiseCompleted()
        {
            if (m_completedRaised) return;
            m_completedRaised = true;
            m_completed?.Invoke(this);
        }
    }
}
