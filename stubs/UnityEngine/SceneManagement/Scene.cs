// Stand-in for the Unity engine: Scene, a handle on a loaded scene of the host's scene table.
using System.Collections.Generic;
using UnityEngine.Runtime;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal sealed class Data
        {
            internal readonly int handle;
            internal readonly string name;
            internal bool loaded = true;
            static int s_next;
            internal Data(string name) { handle = ++s_next; this.name = name; }
        }

        internal readonly Data data;
        internal Scene(Data data) { this.data = data; }

        public string name { get { return data?.name; } }
        public bool isLoaded { get { return data != null && data.loaded; } }
        public int handle { get { return data?.handle ?? 0; } }

        /// <summary>
        /// Unity throws for a scene that is not loaded, but here any scene gets the roots that
        /// match its data.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            var d = data;
            return World.All(go => go.transform.parent == null && go.m_scene.data == d).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object o) { return o is Scene s && s.data == data; }
        public override int GetHashCode() { return handle; }
    }
}
