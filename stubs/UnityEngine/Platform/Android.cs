// Stand-in for the Unity engine: the Android Java bridge; there is no Java VM, objects only hold the fields set on them and calls return defaults.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, object> s_statics = new Dictionary<string, object>();
        readonly Dictionary<string, object> m_fields = new Dictionary<string, object>();
        readonly string m_className;

        public AndroidJavaObject(string className, params object[] args) { m_className = className; }

        static T Held<T>(Dictionary<string, object> d, string key) { return d.TryGetValue(key, out var v) && v is T t ? t : default(T); }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return Held<T>(m_fields, fieldName); }
        public void Set<T>(string fieldName, T val) { m_fields[fieldName] = val; }
        public T GetStatic<T>(string fieldName) { lock (s_statics) return Held<T>(s_statics, m_className + "." + fieldName); }
        public void SetStatic<T>(string fieldName, T val) { lock (s_statics) s_statics[m_className + "." + fieldName] = val; }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }
}
