// Stand-in for the Unity engine: what a coroutine may yield (WaitForSeconds, WaitForEndOfFrame, AsyncOperation...).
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

    // A job that finishes later (scene load, unload...); a coroutine that yields it waits until isDone.
    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_isDone;
        bool m_allow = true;

        public bool isDone { get { return m_isDone == null || m_isDone(); } }
        public bool allowSceneActivation { get { return m_allow; } set { m_allow = value; } }
    }
}
