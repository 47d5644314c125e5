// Stand-in for the Unity engine: Invoke / InvokeRepeating, calls by name due at a game time.
using System.Collections.Generic;

namespace UnityEngine.Runtime
{
    internal static class Invokes
    {
        sealed class Entry { public MonoBehaviour target; public string name; public float due, rate; }
        static readonly List<Entry> s_entries = new List<Entry>();

        internal static void Clear() { s_entries.Clear(); }

        internal static void Add(MonoBehaviour target, string name, float delay, float rate)
        {
            if (!Messages.Has(target.GetType(), name))
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            s_entries.Add(new Entry { target = target, name = name, due = Time.time + delay, rate = rate });
        }

        internal static void Cancel(MonoBehaviour target, string name)
        {
            s_entries.RemoveAll(e => ReferenceEquals(e.target, target) && (name == null || e.name == name));
        }

        internal static void Run()
        {
            foreach (var e in s_entries.ToArray())
            {
                if (!s_entries.Contains(e) || e.due > Time.time) continue;
                if (e.target.destroyed) { s_entries.Remove(e); continue; }
                if (e.rate > 0f) e.due += e.rate; else s_entries.Remove(e);
                Messages.Invoke(e.target, e.name, null, false, out _);
            }
        }
    }
}
