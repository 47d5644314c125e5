// Stand-in for the Unity engine: the set of live GameObjects (those in a loaded scene), with lookups over it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Runtime
{
    internal static class World
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();

        internal static void Register(GameObject go)
        {
            go.m_scene = SceneManagement.SceneManager.GetActiveScene();
            s_objects.Add(go);
        }
        internal static void Unregister(GameObject go) { s_objects.Remove(go); }
        internal static void Clear() { s_objects.Clear(); }
        internal static GameObject[] Snapshot() { return s_objects.ToArray(); }

        internal static List<GameObject> All(Func<GameObject, bool> match)
        {
            var l = new List<GameObject>();
            foreach (var go in s_objects) if (!go.destroyed && match(go)) l.Add(go);
            return l;
        }

        // A prefab asset counts its own activeSelf flags; a live object its place in the scene.
        static bool ActiveForLookup(GameObject go)
        {
            if (!go.isAsset) return go.activeInHierarchy;
            for (var t = go.transform; t != null; t = t.parent) if (!t.gameObject.m_activeSelf) return false;
            return true;
        }

        // The GameObject and its descendants, depth first; inactive branches are skipped unless asked for.
        internal static List<GameObject> Subtree(GameObject root, bool includeInactive)
        {
            var l = new List<GameObject>();
            void Walk(GameObject go)
            {
                if (go.destroyed || (!includeInactive && !ActiveForLookup(go))) return;
                l.Add(go);
                foreach (var c in go.transform.children.ToArray()) Walk(c.gameObject);
            }
            Walk(root);
            return l;
        }

        internal static List<Object> FindObjects(Type type, bool includeInactive)
        {
            var l = new List<Object>();
            foreach (var go in s_objects.ToArray())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) { l.Add(go); continue; }
                foreach (var c in go.Live()) if (type.IsInstanceOfType(c)) l.Add(c);
            }
            return l;
        }

        // GameObject.Find: an active object by name, or by a path of names ("a/b", "/root/child").
        internal static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool fromRoot = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in s_objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.gameObject.name == parts[i];
                }
                if (ok && fromRoot && t.parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }
    }
}
