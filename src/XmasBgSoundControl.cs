/*
 * Cycles the reel background music: each normal-spin music event plays the next clip in
 * m_reelAudioClips, and the normal-stop and stop-all events stop the source. Handlers are added in
 * Start and removed in OnDestroy.
 */
using UnityEngine;

public class XmasBgSoundControl : MonoBehaviour
{
    [SerializeField]
    public AudioClip[] m_reelAudioClips;
    [SerializeField]
    public AudioSource m_RefReelAudio;

    /// <summary>
    /// Starts at -1 so the first event plays clip 0; with 3 clips the order is 0, 1, 2, 0.
    /// </summary>
    int m_playIndex = -1;
	// Use this for initialization
	void Start ()
    {
        MainGameAudioManager.PlayNormalSpinMusicEvent += HandleNormalSpinMusic;
        MainGameAudioManager.StopNormalSpinMusicEvent += HandleNormalMusicStop;
        MainGameAudioManager.StopAllSoundEvent += HandleNormalMusicStop;
	}
    void OnDestroy()
    {
        MainGameAudioManager.PlayNormalSpinMusicEvent -= HandleNormalSpinMusic;
        MainGameAudioManager.StopNormalSpinMusicEvent -= HandleNormalMusicStop;
        MainGameAudioManager.StopAllSoundEvent -= HandleNormalMusicStop;
    }
    void HandleNormalSpinMusic(object sender, System.EventArgs e)
    {
        m_playIndex++;
        if (m_playIndex >= m_reelAudioClips.Length) m_playIndex = 0;
        m_RefReelAudio.clip = m_reelAudioClips[m_playIndex];
        m_RefReelAudio.Play();
    }

    void HandleNormalMusicStop(object sender, System.EventArgs e)
    {
        if (m_RefReelAudio != null)
        {
            m_RefReelAudio.Stop();
        }
    }

	// Update is called once per frame
	void Update ()
    {
	
	}
}
