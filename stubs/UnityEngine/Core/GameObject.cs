// Stand-in for the Unity engine: GameObject, a named node with components, a tag, a layer and an active state.
using System;
using System.Collections.Generic;
using UnityEngine.Runtime;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool isAsset;             // a prefab or placeholder asset: not in any scene, gets no messages
        [NonSerialized] internal bool m_waking;            // a root of the scene being loaded, on at the load's end unless the scene keeps it off
        [NonSerialized] internal SceneManagement.Scene m_scene;
        [NonSerialized] Transform m_transform;
        [NonSerialized] string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset, bool rect = false)
        {
            this.name = name;
            isAsset = asset;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            components.Add(m_transform);
            if (!asset) World.Register(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any integer is stored as the layer here, while Unity accepts only layers 0 to 31 and
        /// reports an error for any other value.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        /// <summary>
        /// The tag is only compared as a plain string, so any tag name is accepted; Unity reports
        /// an error when the tag is not defined in the project.
        /// </summary>
        public bool CompareTag(string tag) { return m_tag == tag; }
        public SceneManagement.Scene scene { get { return transform.root.gameObject.m_scene; } }

        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || destroyed) return false;
                // the children of a prefab or placeholder asset are not in a scene either
                for (var t = m_transform; t != null; t = t.parent) if (!t.gameObject.m_activeSelf || t.gameObject.isAsset) return false;
                return true;
            }
        }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            m_waking &= value;
            if (m_activeSelf == value) return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            Lifecycle.ActiveChanged(this, before);
        }
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform c in transform) c.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }

        // Components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Lifecycle.AddComponent(this, componentType); }

        internal IEnumerable<Component> Live()
        {
            foreach (var c in components.ToArray()) if (!c.destroyed) yield return c;
        }
        public T GetComponent<T>() { foreach (var c in Live()) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in Live()) if (type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type) { foreach (var c in Live()) if (c.GetType().Name == type) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); foreach (var c in Live()) if (c is T t) results.Add(t); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { var a = GetComponentsInChildren(type, includeInactive); return a.Length > 0 ? a[0] : null; }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (var go in World.Subtree(this, includeInactive)) foreach (var c in go.Live()) if (c is T t) results.Add(t);
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>();
            foreach (var go in World.Subtree(this, includeInactive)) foreach (var c in go.Live()) if (type.IsInstanceOfType(c)) l.Add(c);
            return l.ToArray();
        }
        public T GetComponentInParent<T>() { var a = GetComponentsInParent<T>(false); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var l = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy || t.gameObject.isAsset)
                    foreach (var c in t.gameObject.Live()) if (c is T x) l.Add(x);
            return l.ToArray();
        }

        // Messages
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(new[] { this }, methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            var l = new List<GameObject>();
            for (var t = transform; t != null; t = t.parent) l.Add(t.gameObject);
            Messages.Send(l, methodName, value, options);
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Messages.Send(World.Subtree(this, false), methodName, parameter, options); }

        // Finding
        public static GameObject Find(string name) { return World.Find(name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { var a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
        /// <summary>
        /// A tag that is not defined gives an empty array here, and null from
        /// FindGameObjectWithTag, unlike Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return World.All(go => go.activeInHierarchy && go.CompareTag(tag)).ToArray(); }
    }
}
