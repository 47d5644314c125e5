// Stand-in for the Unity engine: the running coroutines, resumed by the frame loop after Update, at FixedUpdate or at the end of the frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Runtime
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static void Clear() { s_running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            s_running.Add(co);
            co.Step();
            return co;
        }

        internal static void Resume(Coroutine.Phase phase)
        {
            foreach (var co in s_running.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.Finish(); continue; }
                if (co.Ready(phase)) co.Step();
            }
            s_running.RemoveAll(c => c.done);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_running) if (co.owner == owner && co.root == routine) co.Finish();
        }
        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.owner == owner) routine.Finish();
        }
        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (var co in s_running) if (co.owner == owner && co.methodName == methodName) co.Finish();
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in s_running) if (co.owner == owner) co.Finish();
        }
    }
}
