// Stand-in for the Unity engine: Animator; it keeps its parameters and the state last played. Of a controller's state machine
// only the transitions its asset names are kept (a bool parameter set true enters a state), and the events of a state's clip
// are sent as it plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_name;
        internal float m_length, m_time;
        internal bool m_loop;
        internal string m_nameText;
        // "State" or "Layer.State"
        public bool IsName(string name) { return m_nameText != null && (name == m_nameText || name.EndsWith("." + m_nameText)); }
        public int fullPathHash { get { return m_name; } }
        public int shortNameHash { get { return m_name; } }
        public int nameHash { get { return m_name; } }
        public float length { get { return m_length; } }
        public float normalizedTime { get { return m_length > 0f ? m_time / m_length : 0f; } }
        public float speed { get { return 1f; } }
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return m_loop; } }
        public bool IsTag(string tag) { return false; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
        // The states that a bool parameter set true enters, by parameter (as the controller's asset holds them); a state plays
        // the clip of its name.
        public Dictionary<string, string> transitions { get; } = new Dictionary<string, string>();
    }

    public class Animator : Behaviour
    {
        // A state played here lasts one second of game time (there are no clips to time it by).
        internal const float StateLength = 1f;

        readonly Dictionary<int, object> m_params = new Dictionary<int, object>();
        readonly Dictionary<int, float> m_layerWeights = new Dictionary<int, float>();
        string m_state = "";
        float m_stateStart;
        int m_eventsSent;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public int layerCount { get { return 1; } }
        public bool isInitialized { get { return true; } }
        public bool hasBoundPlayables { get { return runtimeAnimatorController != null; } }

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
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetInteger(string name, int value) { m_params[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_params[id] = value; }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }
        public void SetFloat(string name, float value) { m_params[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_params[id] = value; }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetTrigger(string name) { m_params[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_params[id] = true; }
        public void ResetTrigger(string name) { m_params.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { m_params.Remove(id); }
        public void SetLayerWeight(int layerIndex, float weight) { m_layerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { return m_layerWeights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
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
                    a.SendMessage(e.functionName, e.messageOptions);
                }
            }
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { Play(stateNameHash.ToString(), layer, normalizedTime); }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Play(stateName); }
        public void Rebind() { m_params.Clear(); m_state = ""; }
        public void Update(float deltaTime) { }
        public void StopPlayback() { }
        public void StartPlayback() { }
        [System.Obsolete] public void Stop() { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo
            {
                m_name = StringToHash(m_state), m_nameText = m_state, m_length = StateLength,
                m_time = (Time.time - m_stateStart) * speed
            };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }
        public bool IsInTransition(int layerIndex) { return false; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = m_state, length = StateLength }, weight = 1f } };
        }
    }

    // A script on an animator state; with no state machine, only its messages' signatures matter.
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
