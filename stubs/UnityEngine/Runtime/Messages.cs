// Stand-in for the Unity engine: script messages found by name on the script's class (any access level), as Unity calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Runtime
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

        // The methods of that name on the most derived script class that declares one (engine classes hold none).
        static MethodInfo[] Find(Type type, string name)
        {
            lock (s_cache)
            {
                if (s_cache.TryGetValue((type, name), out var found)) return found;
                found = new MethodInfo[0];
                for (var t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    var l = new List<MethodInfo>();
                    foreach (var m in t.GetMethods(Flags)) if (m.Name == name && !m.IsGenericMethodDefinition) l.Add(m);
                    if (l.Count > 0) { found = l.ToArray(); break; }
                }
                s_cache[(type, name)] = found;
                return found;
            }
        }

        internal static bool Has(Type type, string name) { return Find(type, name).Length > 0; }

        static MethodInfo Choose(MethodInfo[] ms, object arg, bool hasArg)
        {
            if (hasArg)
                foreach (var m in ms)
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)
                        || ps[0].ParameterType.IsEnum && Enum.GetUnderlyingType(ps[0].ParameterType) == arg.GetType())) return m;   // an int for an enum
                }
            foreach (var m in ms) if (m.GetParameters().Length == 0) return m;
            return null;
        }

        // Calls the message; an exception is logged and the caller goes on, as in Unity.
        internal static object Invoke(object target, string name, object arg, bool hasArg, out bool found)
        {
            var m = Choose(Find(target.GetType(), name), arg, hasArg);
            found = m != null;
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Logging.WriteException(e.InnerException ?? e); }
            catch (Exception e) { Logging.WriteException(e); }
            return null;
        }

        // An engine message (Awake, Update, OnApplicationPause...); one that returns IEnumerator runs as a coroutine.
        internal static void Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            if (Find(mb.GetType(), name).Length == 0) return;
            var r = Invoke(mb, name, arg, hasArg, out _);
            if (r is IEnumerator e && !mb.destroyed) Coroutines.Start(mb, e, null);
        }

        // A message on an object that is not a script component (ScriptableObject).
        internal static void CallOn(object target, string name) { Invoke(target, name, null, false, out _); }

        // SendMessage / BroadcastMessage: every component on the active objects given.
        internal static void Send(IEnumerable<GameObject> objects, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var go in objects)
            {
                if (go.destroyed) continue;
                foreach (var c in go.Live())
                {
                    var r = Invoke(c, name, value, value != null, out bool found);
                    any |= found;
                    if (found && r is IEnumerator e && c is MonoBehaviour mb && !mb.destroyed) Coroutines.Start(mb, e, null);
                }
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
