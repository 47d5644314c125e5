/*
 * Plays the game's background music and sound effects from one scene object that is found by name.
 * Background music runs on this object's AudioSource and switches between BGMList clips with a
 * volume fade. SetMusicState starts a fade-out on the TweenVolume, and the tween's finish callback
 * OnFadeIn swaps the clip and fades back in. Awake gives each SoundList clip its own child
 * AudioSource, so a sound index is its position in SoundList. Volumes are scaled by a master
 * volume from ArgsCtrl, and GameManager's sound-on flag is checked before most playback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
 
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(TweenVolume))]
public class AudioManager : MonoBehaviour {
    /// <summary>The jackpot bar's sounds (JackpotTop), by their index in SoundList.</summary>
    public enum Sound { Sound_JPFillMin, Sound_JPLeaveMin }
    /// <summary>The zombie new-year bonus game's sounds (ZombieNewYearBgManager), by their index in SoundList.</summary>
    public static class Music { public const int ZomBieYear_BG_Win_Amount = 0; public const int ZomBieYear_Hit = 1; }
    /// <summary>The G06 bonus game's sounds (MoGameCore, MoItem, MoItemSet), by their index in SoundList.</summary>
    public enum KEY { BONUSOVER, CHANGESTAGE, CHAOZHUA, ITEMCOMEIN, WHEELREAD, WHEELSTART, XASHUE, ZHAOFANG }

    /// <summary>
    /// Drives every background volume fade, shared by FadeOut, FadeIn and ChangeMusicVolum, so
    /// starting one of them replaces whatever fade was running.
    /// </summary>
    private TweenVolume _twv;
    /// <summary>
    /// Fade-in target, read once in Awake from the master volume, so later master-volume changes do
    /// not reach fade-ins.
    /// </summary>
    private float _fVolume;
    public List<AudioClip> BGMList = new List<AudioClip>();
    public List<AudioClip> SoundList = new List<AudioClip>();
    /// <summary>
    /// Index into BGMList of the chosen track, or -1 for none; OnFadeIn reads it when the fade-out
    /// ends.
    /// </summary>
    private int _nGameState = -1;
 
    /// <summary>
    /// One child GameObject per SoundList entry, in the same order, each with its own AudioSource
    /// so effects can play over one another.
    /// </summary>
    private List<GameObject> AudioList = new List<GameObject>();
 
    //單例
    AudioManager() {}
    private static AudioManager _Instance = null;
    public static AudioManager Instance {
        get {
            // Looked up lazily by the GameObject name "AudioManager"; stays null when no such
            // object is in the scene, so callers must expect null.
            if (_Instance == null)
            {
                GameObject go = GameObject.Find("AudioManager");
                if (go != null)
                {
                    _Instance = go.GetComponent<AudioManager>();
                }
                else
                {
                    _Instance = null;
                }
                
            }
            return _Instance;
        }
    }

    void OnDestroy() {
        // Clearing the cache lets the next Instance access search the scene again instead of
        // returning a destroyed component.
        _Instance = null;
    }

    public void OnApplicationQuit() {
        _Instance = null;
    }

    void Awake() {
        // ArgsCtrl.Instance must already exist when this Awake runs.
        _fVolume = ArgsCtrl.Instance.m_fAllMusicVolume;
        _twv = GetComponent<TweenVolume>();
        //=============音效
        for (int i = 0; i < SoundList.Count; i++) {
            GameObject oSound = new GameObject("AudioSource" + i.ToString());
            oSound.transform.parent = transform;
            oSound.AddComponent<AudioSource>().GetComponent<AudioSource>().clip = SoundList[i];
            AudioList.Add(oSound);
        }
    }

    public void ResetMusicState() {
        // With the state at -1, the next SetMusicState passes both duplicate checks; e.g. after
        // this, SetMusicState(2) while clip 2 is playing fades it out and starts it again.
        _nGameState = -1;
    }

	public void SyncMute(bool b) {
		GetComponent<AudioSource>().mute = b;
		foreach (GameObject au in AudioList) {
			au.GetComponent<AudioSource>().mute = b;
		}
	}

	public void SetMusicState(int state) {
 
		//具有目標狀態,且狀態初始化時,都無此狀態
        if (state < 0 || state >= BGMList.Count) return;
        if (BGMList[state] == null) return;

        if(_nGameState == state) return; 
        // A different state that uses the same clip keeps the music running, and _nGameState stays
        // at the old index in that case.
        if(_nGameState >= 0 && _nGameState < BGMList.Count && GetComponent<AudioSource>().clip == BGMList[state]) return;

        // Stored before fading because OnFadeIn reads it when the fade-out finishes.
        _nGameState = state;

		// With a clip already assigned, the switch waits for OnFadeIn; with none, the new clip
		// starts at once with no fade.
		if (GetComponent<AudioSource>().clip != null) {
            //淡出,淡入這兩個方法會設置首音樂,在關卡下,把淡入操作放在操作到選中目標後面
		    FadeOut();
        } else {
            //初始化
		    GetComponent<AudioSource>().Stop();
		    GetComponent<AudioSource>().clip = BGMList[_nGameState];
			// Mutes every source to match the global sound flag before the first play.
			SyncMute(!GameManager.Instance.m_bIsSoundOn);
		    GetComponent<AudioSource>().Play();
            Debug.Log(BGMList[_nGameState].name);
        }
	}
 
	//暫停繼續音樂播放
	public void PlayMusic() {
        //關閉的狀態,就不能播放
        if(GameManager.Instance.m_bIsSoundOn) {
            GetComponent<AudioSource>().Play();
        }
    }

	/// <summary>
	/// Like PlayMusic, this is ignored while GameManager reports sound off.
	/// </summary>
	public void PauseMusic() {
        //關閉的狀態,就不能播放
        if(GameManager.Instance.m_bIsSoundOn) {
            GetComponent<AudioSource>().Pause();
        }
    }

	public void StopMusic() {
        //不選子狀態,即所有背景音樂暫停,都不能播放
        GetComponent<AudioSource>().Stop();
    }
 
	public void SetMusicVolum(float fVolum) {
        // Scales by the master volume, e.g. 0.5 with master 0.8 gives 0.4; _fVolume is not
        // changed, so a later fade-in goes back to that level.
        GetComponent<AudioSource>().volume = fVolum * ArgsCtrl.Instance.m_fAllMusicVolume;
    }
 
	public void ChangeMusicVolum(float fBeginVolum, float fEndVolum) {
        // An empty callback keeps this fade from calling OnFadeIn and switching tracks.
        _twv.callWhenFinished = string.Empty;
        // Reset, disable, set the range, then enable restarts the tween from the new from value
        // instead of continuing the old run.
        _twv.Reset();
        _twv.enabled = false;
        _twv.from = fBeginVolum * ArgsCtrl.Instance.m_fAllMusicVolume;
        _twv.to = fEndVolum * ArgsCtrl.Instance.m_fAllMusicVolume;
        _twv.enabled = true;
    }
 
 	public void PlaySound(int nIndex) {
        PlaySound(nIndex, false);
    }

    public void PlaySound(int nIndex, float fVolume) {
        PlaySound(nIndex, false, fVolume);
    }

    public void PlaySound(int nIndex, bool bIsLoop, float fVolume = 1.0f) {
        // Out-of-range indices return silently; a missing source or sound turned off logs the same
        // message and plays nothing.
        if (nIndex < 0 || nIndex >= AudioList.Count) return;
        if(AudioList[nIndex].GetComponent<AudioSource>() == null || !GameManager.Instance.m_bIsSoundOn) {
            Debug.Log("Did not found Sound Effect files");
            return;
        }
        // Volume and loop are set on every call, so a sound never keeps a previous call's
        // settings; e.g. fVolume 0.5 with master 0.8 plays at 0.4.
        AudioList[nIndex].GetComponent<AudioSource>().volume = fVolume * ArgsCtrl.Instance.m_fAllMusicVolume;
        AudioList[nIndex].GetComponent<AudioSource>().loop = bIsLoop;
        AudioList[nIndex].GetComponent<AudioSource>().Play();
    }

    public void StopSound(int nIndex) {
        if (nIndex < 0 || nIndex >= AudioList.Count) return;
        if(AudioList[nIndex].GetComponent<AudioSource>() == null) {
            Debug.Log("Did not found Sound Effect files");
            return;
        }
        AudioList[nIndex].GetComponent<AudioSource>().loop = false;
        AudioList[nIndex].GetComponent<AudioSource>().Stop();
    }

    public bool IsSoundPlaying(int nIndex) {
        // Invalid indices and missing sources report true, the same answer as a sound that is
        // still playing.
        if (nIndex < 0 || nIndex >= AudioList.Count) return true;
        if(AudioList[nIndex].GetComponent<AudioSource>() == null) {
            Debug.Log("Did not found Sound Effect files");
            return true;
        }
        if (AudioList[nIndex].GetComponent<AudioSource>().isPlaying) return true;

        return false;
    }

    void FadeOut() {
		// When the fade to zero ends, the tween calls OnFadeIn by name, which is where the new
		// clip actually starts.
		_twv.callWhenFinished = "OnFadeIn";
        _twv.Reset();
        _twv.enabled = false;
        // Fades from the current volume, so a change in progress continues without a jump.
        _twv.from = GetComponent<AudioSource>().volume;
        _twv.to = 0.0f;
        _twv.enabled =  true;
    }
 
    void FadeIn() {
		// NONE names no method of this class, so finishing the fade-in triggers nothing further.
		_twv.callWhenFinished = "NONE";
        _twv.Reset();
        _twv.enabled = false;
        _twv.from = 0.0f;
        _twv.to = _fVolume;
        _twv.enabled = true;
    }
 
	public void OnFadeIn() {
		// Runs when FadeOut finishes and uses the _nGameState that SetMusicState stored just
		// before the fade.
		GetComponent<AudioSource>().clip = BGMList[_nGameState];
		GetComponent<AudioSource>().Play();
        FadeIn();
	}

    //因為控制台能操作,方法要public
    public void SetBGMLoop(bool bLoop, int state) {
        // Assigns the clip without playing it and without updating _nGameState, so SetMusicState's
        // clip comparison later sees this clip.
        GetComponent<AudioSource>().clip = BGMList[state];
        GetComponent<AudioSource>().loop = bLoop; 
    }

    public void PlaySoundListOneShot(int listIndex, float vol){
        if (GameManager.Instance.m_bIsSoundOn){
            // PlayOneShot layers the clip over whatever this source is playing, and the source's
            // own volume still scales vol.
            AudioList[listIndex].GetComponent<AudioSource>().PlayOneShot(SoundList[listIndex], vol);
        }
    }
}
