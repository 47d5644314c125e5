// Stand-in for the Unity engine: UnityEngine.Events, UnityAction delegates and UnityEvent listener lists, and the calls an
// inspector keeps on an event (UnityEditor.Events.UnityEventTools.AddPersistentListener), which Instantiate points at the copy.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal readonly List<Delegate> m_listeners = new List<Delegate>();
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        public void RemoveAllListeners() { m_listeners.Clear(); }
        protected void Fire(params object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
                if (call.target != null) Runtime.Messages.Invoke(call.target, call.methodName, args.Length > 0 ? args[0] : null, args.Length > 0, out _);
            foreach (var d in m_listeners.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_listeners.Add(call); }
        public void RemoveListener(UnityAction call) { m_listeners.Remove(call); }
        public void Invoke() { Fire(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_listeners.Remove(call); }
        public void Invoke(T0 arg0) { Fire(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1) { Fire(arg0, arg1); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { Fire(arg0, arg1, arg2); }
    }

    // A call an inspector keeps on an event: a script's method by name.
    [Serializable]
    internal sealed class PersistentCall
    {
        public Object target;
        public string methodName;
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    public static class UnityEventTools
    {
        // Keeps the call on the event as the inspector does (its target must be a script or object of the engine).
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.m_PersistentCalls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name });
        }
    }
}
