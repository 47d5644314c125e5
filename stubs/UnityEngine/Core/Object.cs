// Stand-in for the Unity engine: UnityEngine.Object, the base of engine objects (identity, "destroyed equals null", Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;
using UnityEngine.Runtime;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        [NonSerialized] internal int instanceId = NewId();
        static int NewId() { return System.Threading.Interlocked.Increment(ref s_nextId); }
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string m_name = "";

        public string name
        {
            get { return this is Component c && c.m_gameObject != null ? c.m_gameObject.name : m_name; }
            set { if (this is Component c && c.m_gameObject != null) c.m_gameObject.name = value; else m_name = value ?? ""; }
        }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return instanceId; }
        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            return ReferenceEquals(this, other);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.destroyed;
            if (b is null) return a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.instanceId = NewId(); return o; }

        // Instantiate: a deep copy of a GameObject hierarchy (or a copy of an asset).
        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        // Destroy: at the end of the frame (or after t seconds); DestroyImmediate: now.
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Lifecycle.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Lifecycle.DestroyNow(obj); }
        /// <summary>
        /// The allowDestroyingAssets flag is ignored here, so assets are destroyed without it;
        /// Unity refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

        public static void DontDestroyOnLoad(Object target) { SceneManagement.SceneManager.KeepOnLoad(target); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in World.FindObjects(type, false)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return World.FindObjects(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return World.FindObjects(type, false).ToArray(); }
        [Obsolete] public static Object[] FindSceneObjectsOfType(Type type) { return FindObjectsOfType(type); }
    }
}
