/*
 * Base audio player over two AudioSources, one for background music and one for effects. Immediate
 * requests go through play, which sets the clip, the loop flag and a volume scaled by ArgsCtrl's
 * master volume, or through playOneShot. Both do nothing while GameManager reports sound off or
 * when the source or clip is null. Delayed effects are stored as AudioContent entries and counted
 * down in Update, while delayed music uses the source's own PlayDelayed.
 */
using UnityEngine;
/// <summary>
/// 彩票遊戲Audio
/// </summary>
public class TicketGameAudio : MonoBehaviour
{
    #region 成員變數

    /// <summary>
    /// 背景音樂物件
    /// </summary>
    public AudioSource BGMSource;
    /// <summary>
    /// 音效物件
    /// </summary>
    public AudioSource SoundSource;
    #endregion

    #region 成員函式
    /// <summary>
    /// 是否正在播放背景音樂
    /// </summary>
    public bool IsBGMPlaying()
    {
        if (BGMSource == null)
            return false;

        return BGMSource.isPlaying;
    }
    /// <summary>
    /// 是否正在播放音效
    /// </summary>
    public bool IsSoundPlaying()
    {
        if (SoundSource == null)
            return false;

        return SoundSource.isPlaying;
    }
    /// <summary>
    /// 播放背景音樂
    /// </summary>
    /// <param name="bgm">背景音樂Clip</param>
    /// <param name="isLoop">是否重複播放(可用於延長音效的function)</param>
    /// <param name="delay">Apply to Source AudioSource</param>
    public void PlayBGM(AudioClip bgm, bool isLoop, float delay, float volume)
    {
        play(BGMSource, bgm, isLoop, delay, volume);
    }
    /// <summary>
    /// 停止背景音樂
    /// </summary>
    public void StopBGM()
    {
        if (BGMSource != null)
            BGMSource.Stop();
    }
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="sound">音效Clip, Apply to the Source AudioSource</param>
    public void PlaySound(AudioClip sound, float delay, float volume)
    {
        if (sound == null)
        {
            return;
        }
        // A delay of zero or less plays now. Any positive delay queues the clip, and the sound-off
        // check is then made when it fires rather than when it is queued.
        if (delay <= 0)
        {
            // Both paths of this overload play without looping.
            play(SoundSource, sound, false, 0, volume);
        }
        else
        {
            AudioContent audioContent = new AudioContent();
            audioContent.Source = SoundSource;
            audioContent.Clip = sound;
            audioContent.IsOneShot = false;
            audioContent.WaitingTime = delay;
            // Queued sounds keep the raw volume; play applies the master volume when they fire.
            audioContent.Volume = volume;
            _soundClipWaitingList.Add(audioContent);
        }
    }
    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlaySound(AudioClip sound, bool loop, float delay, float volume)
    {
        if (sound == null)
        {
            return;
        }
        if (delay <= 0)
        {
            play(SoundSource, sound, loop, 0, volume);
        }
        else
        {
            AudioContent audioContent = new AudioContent();
            audioContent.Source = SoundSource;
            audioContent.Clip = sound;
            audioContent.IsOneShot = false;
            audioContent.WaitingTime = delay;
            audioContent.IsLoop = loop;
            audioContent.Volume = volume;
            _soundClipWaitingList.Add(audioContent);
        }
    }
    
    /// <summary>
    /// 停止音效
    /// </summary>
    public void StopSound()
    {
        if (SoundSource != null)
            SoundSource.Stop();
    }
    private void play(AudioSource sc, AudioClip cp, bool isLoop, float delay, float volume)
    {
        if (!GameManager.Instance.m_bIsSoundOn)
            return;
        if (sc == null)
        {
            return;
        }
        if (cp == null)
        {
            return;
        }
        sc.clip = cp;
        sc.loop = isLoop;
        // Clamp01 keeps the source volume within 0 to 1. For example, volume 1.0 with a master of
        // 1.5 gives 1.0, and 0.6 with a master of 0.5 gives 0.3.
        sc.volume = Mathf.Clamp01(volume * ArgsCtrl.Instance.m_fAllMusicVolume) ;
        if (delay <= 0)
        {
            sc.Play();
        }
        else
        {
            // Only BGM reaches this branch with a positive delay, since the sound overloads queue
            // delayed clips and pass 0.
            sc.PlayDelayed(delay);
        }
    }
    public void PlaySoundOneShot(AudioClip sound, float delay, float volume)
    {
        if (sound == null)
        {
            return;
        }
        if (delay <= 0)
        {
            playOneShot(SoundSource, sound, volume);
        }
        else
        {
            AudioContent audioContent = new AudioContent();
            audioContent.Source = SoundSource;
            audioContent.Clip = sound;
            audioContent.IsOneShot = true;
            audioContent.WaitingTime = delay;
            audioContent.Volume = volume;
            _soundClipWaitingList.Add(audioContent);
        }
    }
    private void playOneShot(AudioSource sc, AudioClip cp, float volume)
    {
        if (!GameManager.Instance.m_bIsSoundOn)
            return;
        if (sc == null)
        {
            return;
        }
        if (cp == null)
        {
            return;
        }
        // The one-shot volume is scaled but not clamped, and PlayOneShot leaves the source's clip
        // and loop setting untouched.
        sc.PlayOneShot(cp, volume * ArgsCtrl.Instance.m_fAllMusicVolume);
    }
    #endregion

    #region 成員函式(Mono)
    protected virtual void Start()
    {
        // Both sources must be assigned before Start runs, because they are dereferenced here
        // without a null check; TicketAudioManager creates them in Awake.
        BGMSource.playOnAwake = false;
        SoundSource.playOnAwake = false;
        SoundSource.loop = false;
    }
    protected virtual void Update()
    {
        // Each entry loses this frame's deltaTime, so a 0.5 s delay at 60 frames per second fires
        // after about 30 frames.
        for (int i = 0; i < _soundClipWaitingList.Count; i++)
        {
            _soundClipWaitingList[i].WaitingTime -= Time.deltaTime;
            if (_soundClipWaitingList[i].WaitingTime <= 0)
            {
                if (_soundClipWaitingList[i].IsOneShot)
                {
                    playOneShot(_soundClipWaitingList[i].Source, _soundClipWaitingList[i].Clip, _soundClipWaitingList[i].Volume);
                }
                else
                {
                    play(_soundClipWaitingList[i].Source, _soundClipWaitingList[i].Clip, _soundClipWaitingList[i].IsLoop, 0, _soundClipWaitingList[i].Volume);
                }
                _soundClipWaitingList.Remove(_soundClipWaitingList[i]);
                // Remove shifts the later entries down, so the loop stops after firing one entry.
                // At most one queued sound plays per frame, and entries after it are not counted
                // down in that frame.
                break;
            }
        }
    }
    #endregion

    #region member
    /// <summary>
    /// A queued request: which source and clip to play, the seconds left before it fires, and
    /// whether to use PlayOneShot or play with a loop flag.
    /// </summary>
    class AudioContent
    {
        public AudioSource Source;
        public AudioClip Clip;
        public float WaitingTime;
        public bool IsOneShot = true;
        public bool IsLoop = false;
        public float Volume = 1.0f;
    }
    private System.Collections.Generic.List<AudioContent> _soundClipWaitingList =
        new System.Collections.Generic.List<AudioContent>();
    #endregion
}
