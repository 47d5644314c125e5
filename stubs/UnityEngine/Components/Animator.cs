// Stand-in for the Unity engine: Animator; it keeps its parameters and the state last played. Of a controller's state machine
// only the default state (entered as the animator's object becomes active) and the transitions its asset names are kept (a
// bool parameter set true enters a state), and the events of a state's clip are sent as it plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal float m_length;
        public float length { get { return m_length; } }
        public bool IsTag(string tag) { return false; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
        // The states that a bool parameter set true enters, by parameter (as the controller's asset holds them); a state plays
        // the clip of its name.
        public Dictionary<string, string> transitions { get; } = new Dictionary<string, string>();
        // The state an animator enters as its object becomes active (the controller's default state); none when empty.
        public string defaultState { get; set; } = "";
    }

    public class Animator : Behaviour
    {
        // A state played here lasts one second of game time (there are no clips to time it by).
        internal const float StateLength = 1f;

        readonly Dictionary<int, object> m_params = new Dictionary<int, object>();
        string m_state = "";
        float m_stateStart;
        int m_eventsSent;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public int layerCount { get { return 1; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = 17;
                foreach (var c in name ?? "") h = h * 31 + c;
                return h;
            }
        }

        T Get<T>(int id) { return m_params.TryGetValue(id, out var v) && v is T t ? t : default(T); }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value)
        {
            m_params[id] = value;
            if (value && runtimeAnimatorController != null)
                foreach (var t in runtimeAnimatorController.transitions)
                    if (StringToHash(t.Key) == id) Play(t.Value);
        }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public void SetInteger(string name, int value) { m_params[StringToHash(name)] = value; }
        public void SetTrigger(string name) { m_params[StringToHash(name)] = true; }
        public void SetLayerWeight(int layerIndex, float weight) { }

        // An animator starts in its controller's default state as its object becomes active.
        internal void Enter()
        {
            if (runtimeAnimatorController != null && runtimeAnimatorController.defaultState != "") Play(runtimeAnimatorController.defaultState);
        }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_state = stateName ?? "";
            m_stateStart = Time.time - normalizedTime * StateLength;
            m_eventsSent = 0;
            if (runtimeAnimatorController != null && !s_playing.Contains(this)) s_playing.Add(this);
        }

        // The events of the playing states' clips, sent once their time is reached (each frame).
        static readonly List<Animator> s_playing = new List<Animator>();
        internal static void SendEvents()
        {
            foreach (var a in s_playing.ToArray())
            {
                if (a == null) { s_playing.Remove(a); continue; }
                if (!a.isActiveAndEnabled || a.runtimeAnimatorController == null) continue;
                var clip = System.Array.Find(a.runtimeAnimatorController.animationClips, c => c.name == a.m_state);
                if (clip == null) continue;
                float time = (Time.time - a.m_stateStart) * a.speed;
                while (a.m_eventsSent < clip.events.Length && clip.events[a.m_eventsSent].time <= time)
                {
                    var e = clip.events[a.m_eventsSent++];
                    int sent = a.m_eventsSent;
                    a.SendMessage(e.functionName, e.messageOptions);
                    if (a.m_eventsSent != sent) break;   // the event played a state: its clip's events are sent from there on
                }
            }
        }
        [System.Obsolete] public void Stop() { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_length = StateLength };
        }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = m_state, length = StateLength } } };
        }
    }

    // A script on an animator state; with no state machine, only its messages' signatures matter.
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
