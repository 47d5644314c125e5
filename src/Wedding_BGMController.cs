/*
 * Plays a randomly chosen background track on the main game's normal-spin audio source when
 * MainGameAudioManager raises its play event, and stops that source on its stop or stop-all
 * events.
 */
using UnityEngine;

public class Wedding_BGMController : MonoBehaviour
{
	public BgmManager _BgmMgr;
	public int _BgmAmount;
	/// <summary>
	/// Subscribes in OnEnable and unsubscribes in OnDisable, so after a disable and re-enable the
	/// handlers are subscribed again.
	/// </summary>
	private void OnEnable()
	{
		MainGameAudioManager.PlayNormalSpinMusicEvent += PlayRandomSpinBgm;
		MainGameAudioManager.StopNormalSpinMusicEvent += StopRandomSpinBgm;
		MainGameAudioManager.StopAllSoundEvent += StopRandomSpinBgm;
	}
	private void OnDisable()
	{
		MainGameAudioManager.PlayNormalSpinMusicEvent -= PlayRandomSpinBgm;
		MainGameAudioManager.StopNormalSpinMusicEvent -= StopRandomSpinBgm;
		MainGameAudioManager.StopAllSoundEvent -= StopRandomSpinBgm;
	}

	public void PlayRandomSpinBgm(object sender, System.EventArgs e)
	{
		// Random.Range with int arguments excludes the upper bound, so _BgmAmount 3 picks source
		// 0, 1 or 2; that source's clip and volume are copied onto the shared spin source.
		AudioSource BgmSource = _BgmMgr.GetAudioSource(Random.Range(0, _BgmAmount));
		MainGameAudioManager.Instance.Normal_Spin_Audio.clip = BgmSource.clip;
		MainGameAudioManager.Instance.Normal_Spin_Audio.volume = BgmSource.volume;
		MainGameAudioManager.Instance.Normal_Spin_Audio.Play();	

	}

	public void StopRandomSpinBgm(object sender ,System.EventArgs e)
	{
		if (MainGameAudioManager.Instance.Normal_Spin_Audio == null)
            return;

		MainGameAudioManager.Instance.Normal_Spin_Audio.Stop();
	}
}
