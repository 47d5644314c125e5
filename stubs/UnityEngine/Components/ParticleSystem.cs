// Stand-in for the Unity engine: ParticleSystem; no particles are simulated, it keeps its settings and playing state.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public Material trailMaterial { get; set; }
        public float lengthScale { get; set; } = 2f;
    }

    public sealed class ParticleSystem : Component
    {
        bool m_playing;
        float m_startedAt;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startRotation { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float gravityModifier { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public int maxParticles { get; set; } = 1000;
        public ParticleSystemSimulationSpace simulationSpace { get; set; }
        public int particleCount { get { return 0; } }
        public float time { get { return m_playing ? Time.time - m_startedAt : 0f; } set { m_startedAt = Time.time - value; } }

        public bool isPlaying
        {
            get
            {
                if (m_playing && !loop && Time.time - m_startedAt >= startDelay + duration + startLifetime) m_playing = false;
                return m_playing;
            }
        }
        public bool isStopped { get { return !isPlaying; } }
        public bool isPaused { get; private set; }
        public bool isEmitting { get { return isPlaying; } }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { Each(withChildren, p => { p.m_playing = true; p.isPaused = false; p.m_startedAt = Time.time; }); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Each(withChildren, p => p.m_playing = false); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { Stop(withChildren); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { Each(withChildren, p => { p.m_playing = false; p.isPaused = true; }); }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
        public void Emit(int count) { }
        public bool IsAlive() { return isPlaying; }
        public bool IsAlive(bool withChildren) { return isPlaying; }

        void Each(bool withChildren, System.Action<ParticleSystem> act)
        {
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
            else act(this);
        }

        // Unity's module views onto the system's settings.
        public struct MainModule
        {
            readonly ParticleSystem m_ps;
            internal MainModule(ParticleSystem ps) { m_ps = ps; }
            public float duration { get { return m_ps.duration; } set { m_ps.duration = value; } }
            public bool loop { get { return m_ps.loop; } set { m_ps.loop = value; } }
            public bool playOnAwake { get { return m_ps.playOnAwake; } set { m_ps.playOnAwake = value; } }
            public MinMaxCurve startDelay { get { return m_ps.startDelay; } set { m_ps.startDelay = value.constant; } }
            public MinMaxCurve startLifetime { get { return m_ps.startLifetime; } set { m_ps.startLifetime = value.constant; } }
            public MinMaxCurve startSpeed { get { return m_ps.startSpeed; } set { m_ps.startSpeed = value.constant; } }
            public MinMaxCurve startSize { get { return m_ps.startSize; } set { m_ps.startSize = value.constant; } }
            public MinMaxGradient startColor { get { return m_ps.startColor; } set { m_ps.startColor = value.color; } }
            public float simulationSpeed { get { return m_ps.playbackSpeed; } set { m_ps.playbackSpeed = value; } }
            public int maxParticles { get { return m_ps.maxParticles; } set { m_ps.maxParticles = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return m_ps.simulationSpace; } set { m_ps.simulationSpace = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_ps;
            internal EmissionModule(ParticleSystem ps) { m_ps = ps; }
            public bool enabled { get { return m_ps.enableEmission; } set { m_ps.enableEmission = value; } }
            public MinMaxCurve rateOverTime { get { return m_ps.emissionRate; } set { m_ps.emissionRate = value.constant; } }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }
}
