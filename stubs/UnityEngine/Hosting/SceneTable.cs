// Stand-in for the Unity engine: the host's scene table (what Unity's build settings and scene files hold): each scene's name and root components.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.Hosting
{
    public sealed class SceneDef
    {
        public string Name;
        public readonly List<Type> Roots = new List<Type>();
        // Root classes named in the table that are not in the build (logged when the scene loads).
        public readonly List<string> Missing = new List<string>();
        // Runs after the roots and their placeholders are made, before their Awake; a root it switches off stays off, as one saved off.
        public Action<Scene> Setup;
        // A prefab row (Host.Prefabs): runs on the object made from the row (Resources.Load, AssetBundle.LoadAsset), after its root
        // components are added and before placeholders fill their unset references; the place for children a prefab file holds.
        public Action<GameObject> Build;
        // The scene comes in a content bundle, not with the build: it loads only while a loaded AssetBundle holds it.
        public bool InBundle;
    }

    public sealed class SceneTable
    {
        readonly List<SceneDef> m_rows = new List<SceneDef>();

        public IEnumerable<SceneDef> Rows { get { return m_rows; } }

        // Adds a scene, or more root components to a scene already in the table.
        public SceneDef Add(string name, params Type[] roots)
        {
            var d = Find(name);
            if (d == null) { d = new SceneDef { Name = name }; m_rows.Add(d); }
            foreach (var t in roots) if (t != null && !d.Roots.Contains(t)) d.Roots.Add(t);
            return d;
        }

        // Adds root components by class name ("Namespace.Class"), looked up in the loaded assemblies and the game's
        // Assembly-CSharp, so that a row may name a class whose file is not in the build.
        public SceneDef Add(string name, params string[] rootClassNames)
        {
            var d = Add(name, new Type[0]);
            foreach (var n in rootClassNames)
            {
                var t = FindType(n);
                if (t != null) Add(name, t);
                else if (!d.Missing.Contains(n)) d.Missing.Add(n);
            }
            return d;
        }

        public static Type FindType(string className)
        {
            var t = Type.GetType(className + ", Assembly-CSharp", false) ?? Type.GetType(className + ", UnityEngine", false);
            if (t != null) return t;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                if ((t = a.GetType(className, false)) != null) return t;
            return null;
        }

        public SceneDef Find(string name) { return m_rows.Find(d => d.Name == name); }
        // The row of a scene that can be loaded now: in the build, or held by a loaded bundle.
        public SceneDef Loadable(string name)
        {
            var d = Find(name);
            return d != null && (!d.InBundle || AssetBundle.HoldsScene(name)) ? d : null;
        }
        public SceneDef At(int buildIndex) { return buildIndex >= 0 && buildIndex < m_rows.Count ? m_rows[buildIndex] : null; }
    }
}
