// Stand-in for the Unity engine: one frame of the player loop (scene loads, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, Destroy).
using System.Collections.Generic;

namespace UnityEngine.Runtime
{
    internal static class Frame
    {
        static List<MonoBehaviour> Running()
        {
            var l = new List<MonoBehaviour>();
            foreach (var go in World.Snapshot())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components) if (c is MonoBehaviour mb && mb.started && mb.m_enabled && !mb.destroyed) l.Add(mb);
            }
            return l;
        }

        static void Send(List<MonoBehaviour> list, string message)
        {
            foreach (var mb in list) if (mb.isActiveAndEnabled && mb.started) Messages.Call(mb, message);
        }

        internal static void Step()
        {
            Web.WaitForPending();
            Time.Advance();
            SceneManagement.SceneManager.RunPendingLoads();
            Lifecycle.RunStarts();

            var running = Running();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Send(running, "FixedUpdate");
                Contacts2D.Step();
                Coroutines.Resume(Coroutine.Phase.Fixed);
            }
            Send(running, "Update");
            Invokes.Run();
            // Animation events fire here, before the coroutines of the Update phase resume, while
            // Unity's documented order runs its internal animation update after those coroutine
            // yields, just before LateUpdate.
            Animation.SendEvents();
            Animator.SendEvents();
            Coroutines.Resume(Coroutine.Phase.Update);
            Send(Running(), "LateUpdate");
            Coroutines.Resume(Coroutine.Phase.EndOfFrame);
            Lifecycle.RunDestroys();
        }

        // Application messages (OnApplicationPause, OnApplicationFocus, OnApplicationQuit) go to every active script.
        internal static void Broadcast(string message, object arg, bool hasArg)
        {
            foreach (var go in World.Snapshot())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Messages.Call(mb, message, arg, hasArg);
            }
        }
    }
}
