/*
 * Plays the main game's background music from BGMList in answer to MainGameAudioManager's static
 * events. It subscribes in Start and unsubscribes in OnDestroy. Awake makes sure an AudioSource
 * exists. Each play event starts the next clip in order, and stop events halt it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GodOfWild_MainBGM : MonoBehaviour 
{
	public bool IsBgmRandom;
	public bool IsBgmLoop;
    public List<AudioClip> BGMList = new List<AudioClip>();

	private AudioSource _music;
    private int _nBgmNum;

    void Awake()
    {
		// Adds an AudioSource if none is attached, so _music is never null later. With loop set, a
		// started clip repeats until a stop event. IsBgmLoop only controls whether the list wraps.
		if (this.gameObject.GetComponent<AudioSource>() == null) {
            this.gameObject.AddComponent<AudioSource>();
		}
		_music = this.gameObject.GetComponent<AudioSource>();
        _music.loop = true;
    }

    // Use this for initialization
    void Start()
    {
        MainGameAudioManager.StopAllSoundEvent += StopAllSoundEvent;
        MainGameAudioManager.StopAllSoundButFreeSpinEvent += StopAllSoundButFreeSpinEvent;
        MainGameAudioManager.StopNormalSpinMusicEvent += StopNormalSpinMusic;
        MainGameAudioManager.PlayNormalSpinMusicEvent += PlayNormalSpinMusic;
    }

    void OnDestroy()
    {
        MainGameAudioManager.StopAllSoundEvent -= StopAllSoundEvent;
        MainGameAudioManager.StopAllSoundButFreeSpinEvent -= StopAllSoundButFreeSpinEvent;
        MainGameAudioManager.StopNormalSpinMusicEvent -= StopNormalSpinMusic;
        MainGameAudioManager.PlayNormalSpinMusicEvent -= PlayNormalSpinMusic;
    }

    void Update() 
	{
	}

	private void StopAllSoundEvent(object sender, EventArgs e)
    {
        _music.Stop();
    }

    /// <summary>
    /// Leaves the music playing when everything except free-spin audio is stopped.
    /// </summary>
    private void StopAllSoundButFreeSpinEvent(object sender, EventArgs e)
    {
        
    }

    private void StopNormalSpinMusic(object sender, EventArgs e)
    {
		_music.Stop();
    }

    private void PlayNormalSpinMusic(object sender, EventArgs e)
    {
		// With looping on, the index wraps to cycle through BGMList. With looping off, it keeps
		// counting up, so once every clip has played, no further clip is started. An empty list
		// plays nothing.
		if (IsBgmLoop && BGMList.Count > 0) {
			_nBgmNum = _nBgmNum % BGMList.Count;
		}
		if (_nBgmNum >= BGMList.Count) {
			return;
		}
        _music.clip = BGMList[_nBgmNum];
        _music.Play();
		_nBgmNum +=1;
        
    }

}
