// Stand-in for the Unity engine: Coroutine, an iterator stepped by the frame loop (nested iterators run as a stack).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Runtime;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        float m_resumeAt;
        int m_yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName;
            m_stack.Push(routine);
        }

        internal Phase WaitPhase
        {
            get { return m_wait is WaitForEndOfFrame ? Phase.EndOfFrame : m_wait is WaitForFixedUpdate ? Phase.Fixed : Phase.Update; }
        }

        internal bool Ready(Phase phase)
        {
            if (done || WaitPhase != phase) return false;
            switch (m_wait)
            {
                case WaitForEndOfFrame _: return true;
                case WaitForSeconds _: return Time.time >= m_resumeAt && Time.frameCount > m_yieldFrame;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone && Time.frameCount > m_yieldFrame;
                case CustomYieldInstruction y: return Time.frameCount > m_yieldFrame && !y.keepWaiting;
                // A WaitForFixedUpdate (or any other object) yielded in a fixed step resumes only
                // at a fixed step of a later frame here, even when more fixed steps follow in the
                // same frame; Unity resumes it after the very next fixed step.
                default: return Time.frameCount > m_yieldFrame;
            }
        }

        // Runs the iterator up to its next yield.
        internal void Step()
        {
            while (!done)
            {
                var top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Logging.WriteException(e); Finish(); return; }
                if (done) return;
                if (!more)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { Finish(); return; }
                    continue;
                }
                var current = top.Current;
                // A CustomYieldInstruction (WWW, a tween's WaitForCompletion) is waited on like Unity does: at the earliest next frame.
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { m_stack.Push(nested); continue; }
                m_wait = current;
                m_yieldFrame = Time.frameCount;
                if (current is WaitForSeconds ws) m_resumeAt = Time.time + ws.seconds;
                return;
            }
        }

        internal void Finish() { done = true; m_stack.Clear(); m_wait = null; }
    }
}
