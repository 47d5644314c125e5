using UnityEngine;

/// <summary>
/// Fortune Panda's spin sounds, one a step of its sequence; the one playing is stopped when a
/// pre-win takes over the music.
/// </summary>
public class FortunePandaSequenceSpinAudio : MonoBehaviour
{
    public static FortunePandaSequenceSpinAudio Instance;

    public AudioSource[] m_Audios = new AudioSource[0];
    public int m_iPlayingIndex = 0;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void StopAudioNO(int index)
    {
        if (index >= 0 && index < m_Audios.Length && m_Audios[index] != null)
        {
            m_Audios[index].Stop();
        }
    }
}
