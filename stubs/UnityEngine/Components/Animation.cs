// Stand-in for the Unity engine: the legacy Animation component; nothing moves, it keeps its clips' states and which one plays.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimationPlayMode { Stop = 0, Queue = 1 }

    public sealed class AnimationState
    {
        internal float startedAt = -1f;
        internal int eventsSent;
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float time
        {
            get { return startedAt < 0f ? 0f : (Time.time - startedAt) * speed; }
            set { startedAt = Time.time - (speed != 0f ? value / speed : 0f); }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        AnimationClip m_clip;

        public AnimationClip clip { get { return m_clip; } set { m_clip = value; if (value != null) State(value.name, value); } }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        AnimationState State(string name, AnimationClip clip = null)
        {
            var s = m_states.Find(x => x.name == name);
            if (s == null)
            {
                s = new AnimationState { name = name, clip = clip ?? new AnimationClip { name = name }, wrapMode = wrapMode };
                m_states.Add(s);
            }
            else if (clip != null) s.clip = clip;
            return s;
        }

        /// <summary>
        /// An unknown name adds a new state with an empty clip, unlike Unity, where the indexer
        /// gives null.
        /// </summary>
        public AnimationState this[string name] { get { return State(name); } }
        public int GetClipCount() { return m_states.Count; }
        public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

        // A state plays until its clip's length has passed (a looping one until stopped).
        static bool Playing(AnimationState s)
        {
            if (!s.enabled) return false;
            var mode = s.wrapMode;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
            return s.time < s.length;
        }
        public bool isPlaying { get { return m_states.Exists(Playing); } }

        public bool Play() { return m_clip != null ? Play(m_clip.name) : m_states.Count > 0 && Play(m_states[0].name); }
        public bool Play(PlayMode mode) { return Play(); }
        [System.Obsolete] public bool Play(AnimationPlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// Every call returns true and starts a state even for a name with no clip, and the mode is
        /// ignored, so all states stop; Unity returns false when the animation cannot be played.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            foreach (var x in m_states) x.enabled = false;
            var s = State(animation);
            s.enabled = true;
            s.startedAt = Time.time;
            s.eventsSent = 0;
            if (!s_playing.Contains(this)) s_playing.Add(this);
            return true;
        }

        // The clips' events (AnimationClip.AddEvent) of the states that play, sent once their time is reached (each frame).
        static readonly List<Animation> s_playing = new List<Animation>();
        internal static void SendEvents()
        {
            foreach (var a in s_playing.ToArray())
            {
                if (a == null) { s_playing.Remove(a); continue; }
                if (!a.gameObject.activeInHierarchy) continue;
                foreach (var s in a.m_states.ToArray())
                {
                    if (!s.enabled || s.startedAt < 0f) continue;
                    var events = s.clip.events;
                    while (s.eventsSent < events.Length && events[s.eventsSent].time <= s.time)
                    {
                        var e = events[s.eventsSent++];
                        a.SendMessage(e.functionName, e.messageOptions);
                    }
                }
            }
        }
        /// <summary>
        /// Plays at once with no fade, unlike Unity, which blends over fadeLength.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { foreach (var x in m_states) { x.enabled = false; x.startedAt = -1f; } }
        public void Rewind() { foreach (var x in m_states) if (x.enabled) x.startedAt = Time.time; }
        public void Rewind(string name) { var s = m_states.Find(x => x.name == name); if (s != null && s.enabled) s.startedAt = Time.time; }
    }
}
