// The scene rows' common parts: building a scene file's objects and setting its serialized fields by name.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;

public static class SceneParts
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static Component AddC(GameObject go, string className)
    {
        var type = SceneTable.FindType(className) ?? SceneTable.FindType("UnityEngine." + className);
        if (type == null) throw new InvalidOperationException("class " + className + " is not in the build");
        return go.GetComponent(type) ?? go.AddComponent(type);
    }

    public static Component Root(Scene scene, string className)
    {
        foreach (var go in scene.GetRootGameObjects())
        {
            var c = go.GetComponent(className);
            if (c != null) return c;
        }
        throw new InvalidOperationException("scene " + scene.name + " holds no " + className);
    }

    public static MemberInfo Member(Type type, string name)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
            if (f != null) return f;
            var p = t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
            if (p != null) return p;
        }
        throw new MissingMemberException(type.Name, name);
    }

    public static void Set(object target, string name, object value)
    {
        var m = Member(target.GetType(), name);
        if (m is FieldInfo f) f.SetValue(target, value);
        else ((PropertyInfo)m).SetValue(target, value);
    }

    public static object Get(object target, string name)
    {
        var m = Member(target.GetType(), name);
        return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
    }
}
