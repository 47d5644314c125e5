using UnityEngine;

/// <summary>Plays one-shot sounds over several audio sources in turn, so they may overlap.</summary>
public class MultiAudioSourcePlayOneShot : MonoBehaviour
{
    public AudioSource[] m_AudioSources;

    private int m_iNext;

    public void PlayOneShot(AudioClip clip)
    {
        if (m_AudioSources == null || m_AudioSources.Length == 0 || clip == null)
            return;
        AudioSource source = m_AudioSources[m_iNext];
        m_iNext = (m_iNext + 1) % m_AudioSources.Length;
        if (source != null)
            source.PlayOneShot(clip);
    }
}
