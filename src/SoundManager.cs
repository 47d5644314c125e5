using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A scene's sound effects by name or by index: each clip of m_SoundList gets its own AudioSource, so effects
/// overlap; a clip is played and stopped by its name or its place in the list. Like BgmManager, nothing plays while
/// the game's sound is off, and SetMute takes the sound setting (true: sound on).
/// </summary>
public class SoundManager : MonoSingleton<SoundManager>
{
    public List<AudioClip> m_SoundList = new List<AudioClip>();
    private List<AudioSource> m_Sources = new List<AudioSource>();
    private bool m_bMute = false;

    void Start()
    {
        BuildSources();
    }

    void BuildSources()
    {
        while (m_Sources.Count < m_SoundList.Count)
        {
            GameObject o = new GameObject("Sound" + m_Sources.Count);
            o.transform.parent = transform;
            AudioSource source = o.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = m_SoundList[m_Sources.Count];
            source.mute = m_bMute;
            m_Sources.Add(source);
        }
    }

    AudioSource Find(string sName)
    {
        BuildSources();
        for (int i = 0; i < m_SoundList.Count; i++)
            if (m_SoundList[i] != null && m_SoundList[i].name == sName) return m_Sources[i];
        Debug.LogWarning("SoundManager: no sound " + sName);
        return null;
    }

    AudioSource Find(int iIndex)
    {
        BuildSources();
        if (iIndex < 0 || iIndex >= m_Sources.Count)
        {
            Debug.LogWarning("SoundManager: no sound " + iIndex);
            return null;
        }
        return m_Sources[iIndex];
    }

    public void PlaySound(string sName)
    {
        if (!GameManager.Instance.m_bIsSoundOn) return;
        AudioSource source = Find(sName);
        if (source != null) source.Play();
    }

    public void PlaySound(int iIndex)
    {
        if (!GameManager.Instance.m_bIsSoundOn) return;
        AudioSource source = Find(iIndex);
        if (source != null) source.Play();
    }

    public void StopSound(string sName)
    {
        AudioSource source = Find(sName);
        if (source != null) source.Stop();
    }

    public void SetMute(bool isSoundOn)
    {
        m_bMute = !isSoundOn;
        foreach (AudioSource source in m_Sources) source.mute = m_bMute;
    }
}
