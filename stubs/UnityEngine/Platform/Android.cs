// Stand-in for the Unity engine: the Android Java bridge; there is no Java VM. Calls and static field reads go to the handlers
// registered for the object's Java class name (AndroidJavaObject.Register), else answer defaults.
// UnityPlayer.currentActivity is one activity object whose runOnUiThread runs the runnable at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Java class name of the object that UnityPlayer.currentActivity gives.</summary>
        public const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";

        static readonly Dictionary<string, List<Func<string, object[], object>>> s_handlers = new Dictionary<string, List<Func<string, object[], object>>>();
        static readonly AndroidJavaObject s_activity = new AndroidJavaObject(ActivityClass);
        readonly string m_className;

        static AndroidJavaObject()
        {
            Register("com.unity3d.player.UnityPlayer", (name, args) => name == "currentActivity" ? s_activity : null);
            Register(ActivityClass, (name, args) => { if (name == "runOnUiThread" && args.Length > 0 && args[0] is AndroidJavaRunnable run) run(); return null; });
        }

        public AndroidJavaObject(string className, params object[] args) { m_className = className; }

        /// <summary>
        /// Host side: handler(method or field name, args) answers the calls and field reads on every object of the Java
        /// class; a field read comes with no args. Several handlers of one class are all called in turn, and the first
        /// answer that is not null is the result.
        /// </summary>
        public static void Register(string className, Func<string, object[], object> handler)
        {
            lock (s_handlers)
            {
                if (!s_handlers.TryGetValue(className, out var list)) s_handlers[className] = list = new List<Func<string, object[], object>>();
                list.Add(handler);
            }
        }

        object Ask(string name, object[] args)
        {
            Func<string, object[], object>[] handlers;
            lock (s_handlers) handlers = s_handlers.TryGetValue(m_className, out var list) ? list.ToArray() : Array.Empty<Func<string, object[], object>>();
            object result = null;
            foreach (var handler in handlers)
            {
                object answer = handler(name, args ?? Array.Empty<object>());
                if (result == null) result = answer;
            }
            return result;
        }

        static T As<T>(object value) { return value is T t ? t : default(T); }

        public void Call(string methodName, params object[] args) { Ask(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return As<T>(Ask(methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Ask(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Ask(methodName, args)); }
        public T GetStatic<T>(string fieldName) { return As<T>(Ask(fieldName, null)); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
