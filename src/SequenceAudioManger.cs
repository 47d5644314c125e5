/*
 * Tracks one index into m_Sequence, or -1 when idle. StartPlaySequence stops any clip in progress
 * and starts clip 0. Update then moves to the next clip once the current one stops. The last clip
 * is set to loop and Update never moves past it, so it plays until StopPlaySequence is called.
 */
using UnityEngine;

/// <summary>
/// Plays its clips one after the other (the spin sound of the reels), looping the last one.
/// </summary>
public class SequenceAudioManger : MonoBehaviour
{
    public AudioSource[] m_Sequence = new AudioSource[0];

    private int m_iPlaying = -1;

    public void StartPlaySequence()
    {
        StopPlaySequence();
        PlayIndex(0);
    }

    public void StopPlaySequence()
    {
        if (m_iPlaying >= 0 && m_iPlaying < m_Sequence.Length && m_Sequence[m_iPlaying] != null)
        {
            m_Sequence[m_iPlaying].Stop();
        }
        m_iPlaying = -1;
    }

    void Update()
    {
        if (m_iPlaying < 0 || m_iPlaying >= m_Sequence.Length - 1)
        {
            return;
        }
        AudioSource source = m_Sequence[m_iPlaying];
        if (source == null || !source.isPlaying)
        {
            // A null entry counts as finished, so it is skipped on the next frame.
            PlayIndex(m_iPlaying + 1);
        }
    }

    private void PlayIndex(int index)
    {
        m_iPlaying = index;
        if (index < m_Sequence.Length && m_Sequence[index] != null)
        {
            m_Sequence[index].loop = index == m_Sequence.Length - 1;
            m_Sequence[index].Play();
        }
    }
}
