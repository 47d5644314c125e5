// The scene rows' common parts: building a scene file's objects and setting its serialized fields by name.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;

public static class SceneParts
{
    public const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A label under the parent with its text.</summary>
    public static UILabel Label(GameObject parent, string name, string text)
    {
        var label = Child(parent, name).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>An animator whose bool parameter plays a one-second clip that ends in the message named (an animation event).</summary>
    public static void PlaysOn(Animator animator, string parameter, string clip, string message)
    {
        var played = new AnimationClip { name = clip, length = 1f };
        played.AddEvent(new AnimationEvent { functionName = message, time = 1f });
        var controller = new RuntimeAnimatorController { animationClips = new[] { played } };
        controller.transitions[parameter] = clip;
        animator.runtimeAnimatorController = controller;
    }

    /// <summary>An animator whose default state plays, as its object becomes active, a one-second clip that sends the messages
    /// named at its start (or that far in) and its end (animation events).</summary>
    public static void PlaysWhenShown(Animator animator, string clip, string start, string end, float startAt = 0f)
    {
        var played = new AnimationClip { name = clip, length = 1f };
        played.AddEvent(new AnimationEvent { functionName = start, time = startAt });
        played.AddEvent(new AnimationEvent { functionName = end, time = 1f });
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { played }, defaultState = clip };
    }

    /// <summary>A button under the parent (its collider takes the tap) that sends its function to the target.</summary>
    public static GameObject Button(GameObject parent, string name, GameObject target, string function)
    {
        return Button(Child(parent, name), target, function);
    }

    /// <summary>The object made a button: its collider takes the tap, and it sends its function to the target.</summary>
    public static GameObject Button(GameObject button, GameObject target, string function)
    {
        AddC(button, "UnityEngine.BoxCollider");
        var message = (UIButtonMessage)AddC(button, "UIButtonMessage");
        message.target = target;
        message.functionName = function;
        return button;
    }

    /// <summary>An object under the parent with the components named (a UI object, on a RectTransform, where they name it).</summary>
    public static GameObject Part(GameObject parent, string name, params string[] components)
    {
        var go = Array.IndexOf(components, "UnityEngine.RectTransform") >= 0 ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (var c in components) if (c != "UnityEngine.RectTransform") AddC(go, c);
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

    // A component added by a row gets what a scene file gives it: its unset objects and engine/NGUI parts made, one level
    // deep, and empty arrays for its unset lists.
    public static Component FillRefs(Component c)
    {
        for (var t = c.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(Any | BindingFlags.DeclaredOnly))
            {
                if (f.IsStatic || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) as UnityEngine.Object != null) continue;
                if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType == typeof(GameObject)) f.SetValue(c, Child(c.gameObject, f.Name));
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType.Assembly != c.GetType().Assembly)
                    f.SetValue(c, Child(c.gameObject, f.Name).AddComponent(f.FieldType));   // engine and NGUI parts only
            }
        return c;
    }
}
