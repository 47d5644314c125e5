// Stand-in for the Unity engine: audio components; no sound is made, they hold their values and playing state.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool m_playing;
        float m_startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }

        // Playing until the clip's length has passed (a blank clip is over at once; a looping source plays until stopped).
        public bool isPlaying
        {
            get
            {
                if (m_playing && !loop && (clip == null || Time.time - m_startedAt >= clip.length / Mathf.Max(0.01f, Mathf.Abs(pitch)))) m_playing = false;
                return m_playing && clip != null;
            }
        }

        public void Play() { m_playing = true; m_startedAt = Time.time; }
        public void PlayDelayed(float delay) { m_playing = true; m_startedAt = Time.time + delay; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_playing = false; }
        public void Pause() { m_playing = false; }
    }
}
