// Stand-in for the Unity engine: components coming and going (AddComponent, activation, Awake/OnEnable/OnDisable/OnDestroy, parenting, Destroy).
using System;
using System.Collections.Generic;

namespace UnityEngine.Runtime
{
    internal static class Lifecycle
    {
        static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
        static readonly List<(Object obj, float due)> s_destroyQueue = new List<(Object, float)>();

        internal static void Clear() { s_startQueue.Clear(); s_destroyQueue.Clear(); }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            // Only m_Type0 is read, although Unity's RequireComponent can name up to three types,
            // so the other two are not added here.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.components.Add(c);
            if (go.activeInHierarchy) Activate(c);
            return c;
        }

        // The object became active (or the component came onto an active object): Awake once, then OnEnable.
        internal static void Activate(Component c)
        {
            if (c is AudioSource a) { if (a.enabled && a.playOnAwake && a.clip != null && !a.isPlaying) a.Play(); return; }
            if (c is Animator an) { if (an.enabled) an.Enter(); return; }
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.m_enabled && !mb.enableCalled && mb.gameObject.activeInHierarchy && !mb.destroyed) Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            mb.enableCalled = true;
            if (!mb.started && !s_startQueue.Contains(mb)) s_startQueue.Add(mb);
            Messages.Call(mb, "OnEnable");
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Messages.Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is AudioSource && b.m_enabled && b.gameObject != null && b.gameObject.activeInHierarchy) { Activate(b); return; }
            if (!(b is MonoBehaviour mb) || mb.gameObject == null || !mb.gameObject.activeInHierarchy || mb.destroyed) return;
            if (b.m_enabled) { if (!mb.awoken) Activate(mb); else if (!mb.enableCalled) Enable(mb); }
            else Disable(mb);
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            if (before != after) Apply(go, after);
        }

        // Walks the branch whose objects changed state (children switched off by themselves stay as they were).
        static void Apply(GameObject go, bool active, bool destroying = false)
        {
            if (go.destroyed || (!destroying && go.activeInHierarchy != active)) return;
            foreach (var c in go.components.ToArray())
            {
                if (active) Activate(c);
                else if (c is MonoBehaviour mb) { Disable(mb); Coroutines.StopAll(mb); }
                if (!destroying && go.activeInHierarchy != active) return;
            }
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.m_activeSelf) Apply(t.gameObject, active, destroying);
        }

        // Start runs once, before the first Update of a script that is enabled on an active object.
        internal static void RunStarts()
        {
            while (s_startQueue.Count > 0)
            {
                var batch = s_startQueue.ToArray();
                s_startQueue.Clear();
                foreach (var mb in batch)
                {
                    if (mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        internal static void SetParent(Transform t, Transform p, bool worldPositionStays)
        {
            if (t.m_parent == p) return;
            if (p != null && p.IsChildOf(t)) { Debug.LogError("Can't make a transform a child of its own descendant"); return; }
            var go = t.gameObject;
            bool before = go.activeInHierarchy;
            var sceneBefore = go.scene;
            Vector3 wp = t.position, ws = t.lossyScale;
            Quaternion wr = t.rotation;
            if (t.m_parent != null) t.m_parent.children.Remove(t);
            t.m_parent = p;
            if (p != null) p.children.Add(t);
            else go.m_scene = sceneBefore;
            if (worldPositionStays)
            {
                t.position = wp;
                t.rotation = wr;
                var ps = p != null ? p.lossyScale : Vector3.one;
                // Lossy scales are divided axis by axis, so a world scale of 2 under a parent at 4
                // gives 0.5, and a zero parent axis keeps the world value. Unity solves this
                // through the parent's full matrix, so results can differ under rotated,
                // non-uniformly scaled parents.
                t.localScale = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
            }
            ActiveChanged(go, before);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add((obj, Time.time + delay));
        }

        // End of the frame: what is due goes.
        internal static void RunDestroys()
        {
            var due = s_destroyQueue.FindAll(d => d.due <= Time.time);
            s_destroyQueue.RemoveAll(d => d.due <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) DestroyObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        internal static void DisableForDestroy(GameObject go)
        {
            if (!go.destroyed && go.activeInHierarchy) Apply(go, false, true);
        }

        static void DestroyObject(GameObject go)
        {
            if (go.activeInHierarchy) Apply(go, false, true);
            var all = World.Subtree(go, true);
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb) Ended(mb);
            var t = go.transform;
            if (t.m_parent != null) t.m_parent.children.Remove(t);
            t.m_parent = null;
            foreach (var g in all)
            {
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                World.Unregister(g);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb) { Disable(mb); Ended(mb); }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void Ended(MonoBehaviour mb)
        {
            Coroutines.StopAll(mb);
            Invokes.Cancel(mb, null);
            s_startQueue.Remove(mb);
            if (mb.awoken && !mb.destroyed) Messages.Call(mb, "OnDestroy");
        }
    }
}
