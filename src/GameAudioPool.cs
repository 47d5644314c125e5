/*
 * At Start, adds one non-autoplaying AudioSource per clip to this object and exposes it through
 * the static Instance, which OnDestroy clears. Sources are looked up by symbol ID, where
 * m_SymbolIDList[i] names the symbol for the i-th clip.
 */
using UnityEngine;

public class GameAudioPool : MonoBehaviour 
{
	[HideInInspector]
	public AudioSource[] m_AudioSourceList;
	public AudioClip[] m_AudioClipList;
	public int[] m_SymbolIDList;

	public static  GameAudioPool Instance = null;

	void Start()
	{
		Instance = this;


		if (null != m_AudioClipList) 
		{
			m_AudioSourceList = new AudioSource[m_AudioClipList.Length];
			for (int i = 0; i < m_AudioClipList.Length; i++) 
			{
				m_AudioSourceList [i] = gameObject.AddComponent<AudioSource> ();
				m_AudioSourceList [i].clip = m_AudioClipList [i];
				m_AudioSourceList [i].playOnAwake = false;
			}
		}
	}

	/// <summary>
	/// Scans the whole ID list, so with duplicate IDs the last match wins; returns null when the ID
	/// is absent or its index has no source.
	/// </summary>
	public AudioSource GetAudioSourceBySymbolID (int iSymbolID) 
	{
		AudioSource tempAS = null;

		for (int i = 0; i < m_SymbolIDList.Length; i++) 
		{
			if (m_SymbolIDList [i] == iSymbolID) {
				if (i < m_AudioSourceList.Length) {
					tempAS = m_AudioSourceList [i];
				}
			}
		}

		return tempAS;
	}

	void OnDestroy()
	{
		Instance = null;

		m_AudioSourceList = null;
		m_AudioClipList = null;
	}
}
