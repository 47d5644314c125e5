/*
 * Plays a randomly chosen background track during normal spins by reacting to
 * MainGameAudioManager's spin-music events, and stops it on the stop-spin and stop-all events.
 */
using UnityEngine;

public class Easter_MG_RandomBGM : MonoBehaviour
{
	public BgmManager m_bgmMgr = null;
	public int m_bgmCount = 0;

	// Use this for initialization
	void OnEnable()
	{
		// Subscribed in OnEnable and removed in OnDisable, so after a disable and re-enable the
		// handlers are subscribed again.
		MainGameAudioManager.PlayNormalSpinMusicEvent += PlayRandomSpinBgm;
		MainGameAudioManager.StopNormalSpinMusicEvent += StopRandomSpinBgm;
        MainGameAudioManager.StopAllSoundEvent += StopRandomSpinBgm;
	}

	void OnDisable()
	{
		MainGameAudioManager.PlayNormalSpinMusicEvent -= PlayRandomSpinBgm;
		MainGameAudioManager.StopNormalSpinMusicEvent -= StopRandomSpinBgm;
		MainGameAudioManager.StopAllSoundEvent -= StopRandomSpinBgm;
	}

	public void PlayRandomSpinBgm(object sender, System.EventArgs e)
	{
		// Random.Range with int arguments excludes the upper bound, so m_bgmCount 3 picks index 0,
		// 1 or 2. The chosen source's clip and volume are copied onto the shared spin AudioSource.
		AudioSource _audio = m_bgmMgr.GetAudioSource( Random.Range( 0, m_bgmCount ) );
		MainGameAudioManager.Instance.Normal_Spin_Audio.clip = _audio.clip;
		MainGameAudioManager.Instance.Normal_Spin_Audio.volume = _audio.volume;
		MainGameAudioManager.Instance.Normal_Spin_Audio.Play();
	}

	public void StopRandomSpinBgm(object sender, System.EventArgs e)
	{
		if( MainGameAudioManager.Instance.Normal_Spin_Audio == null ) 
		{ 
			return;
		}
		MainGameAudioManager.Instance.Normal_Spin_Audio.Stop();
	}
}
