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
        // Runs after the roots and their placeholders are made, before their Awake.
        public Action<Scene> Setup;
    }

    public sealed class SceneTable
    {
        readonly List<SceneDef> m_rows = new List<SceneDef>();

        public int Count { get { return m_rows.Count; } }
        public IEnumerable<SceneDef> Rows { get { return m_rows; } }

        // Adds a scene, or more root components to a scene already in the table.
        public SceneDef Add(string name, params Type[] roots)
        {
            var d = Find(name);
            if (d == null) { d = new SceneDef { Name = name }; m_rows.Add(d); }
            foreach (var t in roots) if (t != null && !d.Roots.Contains(t)) d.Roots.Add(t);
            return d;
        }

        public SceneDef Find(string name) { return m_rows.Find(d => d.Name == name); }
        public SceneDef At(int buildIndex) { return buildIndex >= 0 && buildIndex < m_rows.Count ? m_rows[buildIndex] : null; }
        public int IndexOf(SceneDef d) { return m_rows.IndexOf(d); }
        public void Clear() { m_rows.Clear(); }
    }
}
