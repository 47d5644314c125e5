using UnityEngine;

/// <summary>
/// The win jingle of the main game: a short or a long one, by the win's multiple of the bet.
/// </summary>
public class AwardAudioManager : MonoBehaviour
{
    public AudioSource m_SmallWinAudio;
    public AudioSource m_BigWinAudio;

    private AudioSource m_Playing;

    public void Play(float fWinTimes, bool bIsBigWin, float fVolume)
    {
        Stop();
        m_Playing = bIsBigWin ? m_BigWinAudio : m_SmallWinAudio;
        if (m_Playing != null)
        {
            m_Playing.volume = fVolume;
            m_Playing.Play();
        }
    }

    public void Stop()
    {
        if (m_Playing != null)
        {
            m_Playing.Stop();
            m_Playing = null;
        }
    }
}
