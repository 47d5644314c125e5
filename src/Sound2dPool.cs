using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of 2D AudioSources, each on its own child of one GameObject (Sound2dPoolFile). It starts
/// with CreateCount sources, makes AcquireCreateCount more whenever none is free, and never holds
/// more than MaxResourceCount: Acquire then gives null.
/// </summary>
public class Sound2dPool
{
    public GameObject Sound2dPoolFile;

    private int m_iAcquireCreateCount;
    private int m_iMaxResourceCount;
    private int m_iCreated = 0;
    private Stack<AudioSource> m_FreeSources = new Stack<AudioSource>();

    public Sound2dPool(int CreateCount, int AcquireCreateCount, int MaxResourceCount)
    {
        m_iAcquireCreateCount = AcquireCreateCount;
        m_iMaxResourceCount = MaxResourceCount;
        Sound2dPoolFile = new GameObject("Sound2dPool");
        Create(CreateCount);
    }

    /// <summary>A free source, or null when all MaxResourceCount sources are in use.</summary>
    public AudioSource Acquire()
    {
        if (m_FreeSources.Count > 0)
        {
            return m_FreeSources.Pop();
        }
        Create(Mathf.Max(1, m_iAcquireCreateCount));
        return m_FreeSources.Count > 0 ? m_FreeSources.Pop() : null;
    }

    /// <summary>Gives a source back.</summary>
    public void Release(AudioSource src)
    {
        if (!m_FreeSources.Contains(src))
            m_FreeSources.Push(src);
    }

    private void Create(int iCount)
    {
        for (int i = 0; i < iCount && m_iCreated < m_iMaxResourceCount; i++)
        {
            GameObject go = new GameObject("Sound2d" + m_iCreated);
            go.transform.parent = Sound2dPoolFile.transform;
            AudioSource src = go.AddComponent<AudioSource>();
            src.playOnAwake = false;
            src.spatialBlend = 0f;
            m_FreeSources.Push(src);
            m_iCreated++;
        }
    }
}
