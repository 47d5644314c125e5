// Stand-in for the Unity engine: which fields Unity's serializer keeps (what an inspector shows and Instantiate copies).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Runtime
{
    internal static class Serialization
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly System.Reflection.Assembly s_engine = typeof(Object).Assembly;

        // Serialized fields of a type and its bases: public or [SerializeField], not static/readonly/[NonSerialized],
        // of a type Unity can keep. The stand-in's own component classes keep all their fields but the [NonSerialized] ones.
        internal static FieldInfo[] Fields(Type type)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(type, out var fs)) return fs;
                var l = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(Flags))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) continue;
                        bool engine = t.Assembly == s_engine;
                        if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (!engine && !IsSerializable(f.FieldType)) continue;
                        l.Add(f);
                    }
                return s_fields[type] = l.ToArray();
            }
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            if (t.Assembly == s_engine) return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static bool IsElement(Type t)
        {
            if (t.IsArray) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            return IsSerializable(t);
        }

        // A [Serializable] class of the game (or of the stand-in) that the serializer would create when empty.
        internal static bool IsDataClass(Type t)
        {
            return t.IsClass && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && t != typeof(string)
                && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);
        }
    }
}
