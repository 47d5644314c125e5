// Stand-in for the Unity engine: Instantiate, a deep copy of a GameObject hierarchy whose references inside the copy point at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Runtime
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform))
                {
                    CopyFields(sc, pair.Value, map, 0);
                    if (sc is Behaviour sb) ((Behaviour)pair.Value).m_enabled = sb.m_enabled;
                }

            // Place the copy: at the original's world pose, or under the parent.
            var st = srcGo.transform; var rt = root.transform;
            if (parent == null || worldSpace)
            {
                rt.m_localPosition = st.position; rt.m_localRotation = st.rotation; rt.m_localScale = st.lossyScale;
            }
            if (parent != null) Lifecycle.SetParent(rt, parent, worldSpace);
            if (position.HasValue) rt.position = position.Value;
            if (rotation.HasValue) rt.rotation = rotation.Value;

            root.SetActive(srcGo.m_activeSelf);   // Awake / OnEnable on the copy now
            return original is Component c ? map[c] : root;
        }

        // The copy is built switched off (no messages) and switched on at the end.
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false, src.transform is RectTransform);
            go.m_activeSelf = false;
            go.tag = src.tag; go.layer = src.layer; go.isStatic = src.isStatic;
            map[src] = go;
            var st = src.transform; var t = go.transform;
            map[st] = t;
            t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
            if (st is RectTransform srt) CopyFields(srt, t, map, 0);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in st.children)
            {
                if (child.gameObject.destroyed) continue;
                var cg = CopyTree(child.gameObject, map);
                cg.m_activeSelf = child.gameObject.m_activeSelf;
                cg.transform.m_parent = t;
                t.children.Add(cg.transform);
            }
            return go;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Serialization.Fields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) n.Add(CloneValue(e, map, depth));
                return n;
            }
            // Past depth 10, or for a type that Serialization.IsSerializable rejects, the clone's
            // field gets the very same object as the original's, so a change made through one
            // shows in the other; Unity's Instantiate does not share such a plain (non-Object)
            // reference between the original and its copy.
            if (depth >= 10 || !Serialization.IsSerializable(t) || t.Assembly == typeof(Object).Assembly && t.IsValueType) return v;
            var copy = t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
