// Stand-in for the Unity engine: blank placeholders for what a scene file or an asset would have held (missing art, unset inspector references).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Runtime
{
    internal static class Placeholders
    {
        // Set while a prefab row's components are filled.
        internal static bool InPrefab;

        // Gives a component built by a scene load or a placeholder prefab what a scene file would: blank placeholders for
        // unset references, "" and empty lists for null ones. Components already in the scene are reused for references
        // of their type, as a scene file points at them.
        internal static void Fill(Component c, List<Component> sceneRoots, int depth)
        {
            foreach (var f in Serialization.Fields(c.GetType()))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
                var v = f.GetValue(c);
                var nv = FillValue(v, f.FieldType, c.gameObject, f.Name, sceneRoots, depth);
                if (!ReferenceEquals(v, nv)) f.SetValue(c, nv);
            }
        }

        static object FillValue(object v, Type type, GameObject owner, string name, List<Component> roots, int depth)
        {
            if (type == typeof(string)) return v ?? "";   // the serializer keeps no null strings
            if (typeof(Object).IsAssignableFrom(type))
                return v is Object o && !(o is null) ? v : Make(type, owner, name, roots, depth);
            if (type.IsArray)
            {
                var a = v as Array ?? Array.CreateInstance(type.GetElementType(), 0);
                for (int i = 0; i < a.Length; i++)
                {
                    var e = a.GetValue(i);
                    var ne = FillValue(e, type.GetElementType(), owner, name + i, roots, depth);
                    if (!ReferenceEquals(e, ne)) a.SetValue(ne, i);
                }
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)(v ?? Activator.CreateInstance(type));
                var et = type.GetGenericArguments()[0];
                for (int i = 0; i < l.Count; i++)
                {
                    var ne = FillValue(l[i], et, owner, name + i, roots, depth);
                    if (!ReferenceEquals(l[i], ne)) l[i] = ne;
                }
                return l;
            }
            if (Serialization.IsDataClass(type) && depth < Hosting.Host.PlaceholderDepth)
            {
                if (v == null)
                {
                    if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
                    v = Activator.CreateInstance(type, true);
                }
                foreach (var f in Serialization.Fields(type))
                {
                    var fv = f.GetValue(v);
                    var nfv = FillValue(fv, f.FieldType, owner, name + "." + f.Name, roots, depth + 1);
                    if (!ReferenceEquals(fv, nfv)) f.SetValue(v, nfv);
                }
            }
            return v;
        }

        static Object Make(Type type, GameObject owner, string name, List<Component> roots, int depth)
        {
            if (depth >= Hosting.Host.PlaceholderDepth) return null;
            if (type == typeof(GameObject)) return Child(owner, name, false);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (roots != null)
                    foreach (var r in roots) if (type.IsInstanceOfType(r)) return r;
                if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
                // a prefab holds no scene's one manager (a type holding its static Instance): that reference stays unset
                if (InPrefab && type.GetField("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)?.FieldType == type) return null;
                var go = Child(owner, name, typeof(RectTransform).IsAssignableFrom(type));
                if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
                var c = go.AddComponent(type);
                if (c != null) Fill(c, roots, depth + 1);
                return c;
            }
            return Asset(type, name);
        }

        static GameObject Child(GameObject owner, string name, bool rect)
        {
            var go = new GameObject(name, owner.isAsset, rect);
            Lifecycle.SetParent(go.transform, owner.transform, false);
            return go;
        }

        // A blank asset (texture, clip, material, font, text...) of that type, or null for a type that can't be made.
        internal static Object Asset(Type type, string name)
        {
            if (type.IsAbstract || type == typeof(Object)) return null;
            Object o;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
            else if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                o = (Object)Activator.CreateInstance(type, true);
            else return null;
            if (o != null) o.name = name;
            return o;
        }

        // A prefab that the project doesn't hold: a blank GameObject, kept out of the scene like an asset.
        internal static Object Prefab(Type type, string name)
        {
            var go = new GameObject(name, true);
            if (type == null || type == typeof(GameObject) || type == typeof(Object)) return go;
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            var c = go.AddComponent(type);
            if (c != null) Fill(c, null, 1);
            return c;
        }
    }
}
