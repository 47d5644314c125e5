/*
 * Gives its GameObject one non-looping AudioSource for the assigned clip in Start.
 * PlayPoppingSound plays it only when global sound is on and the source exists.
 */
using UnityEngine;

public class G08_FeatureSound : MonoBehaviour
{
    public AudioClip m_AudioClip;

    private AudioSource m_AudioSource;

    private void Start()
    {
        m_AudioSource = gameObject.AddComponent<AudioSource>();
        m_AudioSource.clip = m_AudioClip;
        m_AudioSource.playOnAwake = false;
        m_AudioSource.loop = false;
    }

    private void PlayPoppingSound()
    {
        if ((GameManager.Instance.m_bIsSoundOn == true) && (m_AudioSource != null))
        {
            m_AudioSource.Play();
        }
    }
}
