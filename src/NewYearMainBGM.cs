/*
 * Plays the reel background music in turn. Each normal-spin music event moves to the next clip and
 * plays it, wrapping to the first clip after the last, and the stop and stop-all events stop the
 * source. The handlers are attached in Start and detached in OnDestroy.
 */
using UnityEngine;

public class NewYearMainBGM : MonoBehaviour {
	public AudioClip[] m_ReelAudioClips;
	public AudioSource m_RefReelAudio;
	/// <summary>
	/// Starts at -1 so the first play event picks clip 0. With 3 clips the order is 0, 1, 2, 0.
	/// </summary>
	private int m_PlayIndex = -1; 
	
	// Use this for initialization
	void Start () {
		MainGameAudioManager.PlayNormalSpinMusicEvent += new System.EventHandler(HandleNormalSpinMusic);
        MainGameAudioManager.StopNormalSpinMusicEvent += new System.EventHandler(HandleNormalMusicStop);
		MainGameAudioManager.StopAllSoundEvent += new System.EventHandler(HandleNormalMusicStop);
	}
	
    void OnDestroy()
    {
        MainGameAudioManager.PlayNormalSpinMusicEvent -= new System.EventHandler(HandleNormalSpinMusic);
        MainGameAudioManager.StopNormalSpinMusicEvent -= new System.EventHandler(HandleNormalMusicStop);
		MainGameAudioManager.StopAllSoundEvent -= new System.EventHandler(HandleNormalMusicStop);
    }

	private void HandleNormalSpinMusic(object sender, System.EventArgs e) {
		m_PlayIndex++;
		if (m_PlayIndex >= m_ReelAudioClips.Length) 
			m_PlayIndex = 0;
		m_RefReelAudio.clip = m_ReelAudioClips[m_PlayIndex];
		m_RefReelAudio.Play();
	}

    private void HandleNormalMusicStop(object sender, System.EventArgs e)
    {
		if (m_RefReelAudio != null) {
			m_RefReelAudio.Stop();
		}
    }

	// Update is called once per frame
	void Update () {
	
	}
}
