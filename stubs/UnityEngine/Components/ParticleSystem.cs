// Stand-in for the Unity engine: ParticleSystem; no particles are simulated, it keeps its settings and playing state.
namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer
    {
    }

    public sealed class ParticleSystem : Component
    {
        bool m_playing;
        float m_startedAt;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public bool enableEmission { get; set; } = true;
        public float time { get { return m_playing ? Time.time - m_startedAt : 0f; } set { m_startedAt = Time.time - value; } }

        public bool isPlaying
        {
            get
            {
                if (m_playing && !loop && Time.time - m_startedAt >= startDelay + duration + startLifetime) m_playing = false;
                return m_playing;
            }
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { Each(withChildren, p => { p.m_playing = true; p.m_startedAt = Time.time; }); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Each(withChildren, p => p.m_playing = false); }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        /// <summary>
        /// withChildren is ignored and only this system is checked, unlike Unity, which also counts
        /// live child systems when it is true.
        /// </summary>
        public bool IsAlive(bool withChildren) { return isPlaying; }

        void Each(bool withChildren, System.Action<ParticleSystem> act)
        {
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
            else act(this);
        }
    }
}
