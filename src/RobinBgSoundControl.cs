/*
 * Cycles the reel music. Each play event moves to the next clip and plays it, and both stop events
 * halt the source. The handlers are added in Start and removed in OnDestroy, so the static events
 * stop calling this object once it is destroyed.
 */
using UnityEngine;

public class RobinBgSoundControl : MonoBehaviour
{
	public AudioClip[] m_reelAudioClips = null;
	public AudioSource	m_RefReelAudio = null;
	/// <summary>
	/// Starts at -1 so the first event plays clip 0; with three clips the order is 0, 1, 2, 0.
	/// </summary>
	private int		m_playIndex = -1;

	// Use this for initialization
	void Start () {
		MainGameAudioManager.PlayNormalSpinMusicEvent	+= HandleNormalSpinMusic;
		MainGameAudioManager.StopNormalSpinMusicEvent 	+= HandleNormalMusicStop;
		MainGameAudioManager.StopAllSoundEvent			+= HandleNormalMusicStop;
	}
	
	void OnDestroy(){
		MainGameAudioManager.PlayNormalSpinMusicEvent 	-= HandleNormalSpinMusic;			
		MainGameAudioManager.StopNormalSpinMusicEvent 	-= HandleNormalMusicStop;
		MainGameAudioManager.StopAllSoundEvent 			-= HandleNormalMusicStop;
	}
	
	private void HandleNormalSpinMusic(object sender, System.EventArgs e)
	{
		++m_playIndex;
		if(m_playIndex >= m_reelAudioClips.Length){
			m_playIndex = 0;
		}

		m_RefReelAudio.clip = m_reelAudioClips[m_playIndex];
		m_RefReelAudio.Play();
	}
	
	private void HandleNormalMusicStop(object sender, System.EventArgs e)
	{
		if(m_RefReelAudio != null){
			m_RefReelAudio.Stop();
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
	
}
