/*
 * Plays game audio by string key on top of TicketGameAudio. Clips live in two keyed lists, one for
 * background music and one for sound effects. PlayBGM and PlaySound look up the clip and hand it
 * to the base class's shared sources. PlayPoolSound instead takes a separate AudioSource for each
 * key from a Sound2dPool and records it in m_soundPlayingList. Finished non-looping pooled sources
 * go back to the pool before each new acquire, StopPoolSound returns one on demand, and OnDestroy
 * stops all of them and destroys the pool's object.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 彩券遊戲Audio管理
/// </summary>
public class TicketAudioManager : TicketGameAudio
{
    #region 成員變數
    public AudioClipDictionary BgmList = new AudioClipDictionary();
    public AudioClipDictionary SoundList = new AudioClipDictionary();

    private Sound2dPool m_sound2dPool;
    private Dictionary<string, AudioSource> m_soundPlayingList;

    #endregion

    #region MONO FUNCTION
    private void Awake()
    {
        // Awake runs before the base Start, which sets playOnAwake on BGMSource and SoundSource.
        // Creating any missing source here keeps Start from reaching a null.
        Init();
    }
    protected override void Start()
    {
        base.Start();
    }
    protected override void Update()
    {
        base.Update();
    }
    #endregion

    #region 自訂函式
    public void Init()
    {
        if (BGMSource == null)
        {
            GameObject bgmObj = new GameObject("BGMSource");
            bgmObj.transform.parent = this.transform;
            BGMSource = bgmObj.AddComponent<AudioSource>();
        }
        if (SoundSource == null)
        {
            GameObject soundObj = new GameObject("SoundSource");
            soundObj.transform.parent = this.transform;
            SoundSource = soundObj.AddComponent<AudioSource>();
        }
    }
    /// <summary>
    /// 取得AudioClip
    /// </summary>
    public AudioClip GetBgm(string Key)
    {
        if (string.IsNullOrEmpty(Key))
        {
            return null;
        }
        // An unknown key logs a warning and yields null. The base play methods then return without
        // playing, so a bad key produces only the log.
        if (!BgmList.ContainsKey(Key))
        {
            Debug.LogWarning("Did not found Bgm file : " + Key);
            return null;
        }
        return BgmList[Key];
    }

    /// <summary>
    /// 取得AudioClip
    /// </summary>
    public AudioClip GetSound(string Key)
    {
        if (string.IsNullOrEmpty(Key))
        {
            return null;
        }
        if (!SoundList.ContainsKey(Key))
        {
            Debug.LogWarning("Did not found Sound Effect file : " + Key);
            return null;
        }
        return SoundList[Key];
    }

    /// <summary>
    /// 播放BGM
    /// </summary>
    /// <param name="Key">索引值key</param>
    /// <param name="isLoop">是否重複播放</param>
    /// <param name="Delay">Bulr sound effect</param>
    public void PlayBGM(string Key, bool IsLoop = true, float Delay = 0.0f, float Volume = 1.0f)
    {
        AudioClip toPlay = GetBgm(Key);
        if (Key != null)
        {
            base.PlayBGM(toPlay, IsLoop, Delay, Volume);
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="Key">索引值key</param>
    /// <param name="IsLoop">是否重複播放</param>
    public void PlaySound(string Key, bool IsLoop = false, float Delay = 0.0f, float Volume = 1.0f)
    {
        AudioClip toPlay = GetSound(Key);

        if (Key != null)
        {
            // A looping sound takes over the clip of the single SoundSource and replaces whatever
            // it held. One-shots go through PlayOneShot and can overlap on the same source.
            if (IsLoop)
            {
                base.PlaySound(toPlay, IsLoop, Delay, Volume);
            }
            else
            {
                base.PlaySoundOneShot(toPlay, Delay, Volume);
            }
        }
    }

    /// <summary>
    /// 確認是否還有Sound正在播放
    /// </summary>
    public bool IsSoundPlaying(string Key)
    {
        if (m_soundPlayingList == null)
        {
            return false;
        }
        // A tracked key counts as playing as long as its AudioSource object still exists, even
        // after a non-looping clip has ended. Entries whose source has been destroyed are removed
        // here.
        if (m_soundPlayingList.ContainsKey(Key))
        {
            if (m_soundPlayingList[Key] != null)
            {
                return true;
            }
            else
            {
                m_soundPlayingList.Remove(Key);
            }
        }
        return false;
    }

    /// <summary>
    /// 建立SoundPlayPool
    /// </summary>
    /// <param name="CreateCount">Initialize個數</param>
    /// <param name="AcquireCreateCount">取得不足,順便配置的數量</param>
    /// <param name="MaxResourceCount">配置上限</param>
    public void InitSoundPool(int CreateCount = 3, int AcquireCreateCount = 2, int MaxResourceCount = 20)
    {
        if (m_sound2dPool == null)
        {
            // Only the first call builds the pool, so sizes passed to later calls are ignored. The
            // pool's object is parented under this manager.
            m_sound2dPool = new Sound2dPool(CreateCount, AcquireCreateCount, MaxResourceCount);
            m_sound2dPool.Sound2dPoolFile.transform.parent = this.transform;
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayPoolSound(string Key, bool IsLoop = false, float Delay = 0.0f, float Volume = 1.0f)
    {
        // While sound is off, nothing is acquired or tracked.
        if (!GameManager.Instance.m_bIsSoundOn)
            return;

        AudioClip toPlay = GetSound(Key);
        if (Key == null)
        {
            return;
        }

        if (m_sound2dPool == null)
        {
            this.InitSoundPool();
        }

        // Finished one-shots are returned first, so the pool can reuse them for this request.
        _ReleaseFinishedSounds();

        AudioSource src = m_sound2dPool.Acquire();
        if (!_CheckAudioSource(src))
        {
            return;
        }

        if (m_soundPlayingList == null)
        {
            m_soundPlayingList = new Dictionary<string, AudioSource>();
        }

        // The per-call volume is scaled by the master volume; for example, 0.8 with a master of
        // 0.5 plays at 0.4.
        src.volume = Volume * ArgsCtrl.Instance.m_fAllMusicVolume;
        src.clip = toPlay;
        src.loop = IsLoop;
        src.pitch = 1.0f;
        src.Play();

        // The older source for the same key is stopped and released after the new one starts. This
        // also removes its entry, which must happen before Add because Dictionary.Add throws on a
        // duplicate key. Playing "coin" twice therefore leaves only the second source registered.
        if (this.IsSoundPlaying(Key))
        {
            this.StopPoolSound(Key);
        }

        m_soundPlayingList.Add(Key, src);
    }

    /// <summary>
    /// 停止音效
    /// </summary>
    public void StopPoolSound(string Key)
    {
        if (m_soundPlayingList == null)
        {
            return;
        }
        if (!m_soundPlayingList.ContainsKey(Key))
        {
            return;
        }

        AudioSource src = m_soundPlayingList[Key];
        // A destroyed source keeps its entry here, and IsSoundPlaying removes it later.
        if (src == null)
        {
            Debug.LogWarning("Audio " + Key + "is Missing!");
            return;
        }
        src.Stop();
        m_soundPlayingList.Remove(Key);
        m_sound2dPool.Release(src);
        src = null;
    }

    /// <summary>
    /// 設定BGM音量，目前可調BGM由playerprefs存值
    /// </summary>
    /// <param name="volum"></param>
    public void SetBgmVolum(float volum)
    {
        if (BGMSource != null)
            BGMSource.volume = volum * ArgsCtrl.Instance.m_fAllMusicVolume;
    }

    /// <summary>
    /// 加入聲音到List，進程式馬上放入clip，播放前刪除
    /// </summary>
    public void AddSound(string key, AudioClip audioClip)
    {
        // A duplicate key keeps the existing clip and only logs.
        if (!SoundList.ContainsKey(key))
        {
            SoundList.Add(key, audioClip);
        }
        else
        {
            Debug.Log("<color='#ff0000'>[" + this.gameObject.name + "][AudioManager]</color> Sound '" + key + "' Is Exist!", Debug.PrintLevel.all);
        }
    }

    /// <summary>
    /// 加入聲音到List，進程式馬上放入clip，播放前刪除
    /// </summary>
    public void AddBgm(string key, AudioClip audioClip)
    {
        if (!BgmList.ContainsKey(key))
        {
            BgmList.Add(key, audioClip);
        }
        else
        {
            Debug.Log("<color='#ff0000'>[" + this.gameObject.name + "][AudioManager]</color> BGM '" + key + "' Is Exist!", Debug.PrintLevel.all);
        }
    }

    private void _ReleaseFinishedSounds()
    {
        if (m_soundPlayingList == null)
        {
            return;
        }
        // Keys are copied first because StopPoolSound removes entries while the loop runs. Looping
        // sources are never released here and stay until StopPoolSound is called.
        foreach (string key in new List<string>(m_soundPlayingList.Keys))
        {
            AudioSource src = m_soundPlayingList[key];
            if (src != null && !src.loop && !src.isPlaying)
            {
                this.StopPoolSound(key);
            }
        }
    }

    private bool _CheckAudioSource(AudioSource audioSource)
    {
        if (audioSource == null)
        {
            return false;
        }

        return true;
    }

    void OnDestroy()
    {
        if (m_soundPlayingList != null)
        {
            foreach (string key in new List<string>(m_soundPlayingList.Keys))
            {
                this.StopPoolSound(key);
            }
            m_soundPlayingList.Clear();

            // The list is only created in PlayPoolSound after the pool exists, so m_sound2dPool is
            // set whenever this branch runs.
            Destroy(m_sound2dPool.Sound2dPoolFile);
        }
    }
    #endregion
}
