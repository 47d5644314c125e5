/*
 * Plays the game's sound effects, background music and per-creature death voices through
 * AudioSources that exist only after an asset loads asynchronously. Awake claims the singleton
 * slot, starts that load and forces all three channels muted. Start then reads the language, fills
 * the lookup tables and, when no SceneLoading instance exists, restores the saved mute state.
 * Until the load callback sets m_bAudioLoaded, effect calls return early and a PlayBGM request is
 * stored and replayed once the sources arrive. Each play path checks its mute flags first, and the
 * temporary sound mute still lets the keys in m_AllowPlayAudioSource through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace OceanTreasure
{
    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// The three channel mute flags. SetSoundMute, SetBGMMute and SetVoiceMute keep them in
        /// step with PlayerPrefs and stop or pause audio when muting.
        /// </summary>
        [System.NonSerialized]
        public bool m_bBGMIsMute = false;
        [System.NonSerialized]
        public bool m_bSoundIsMute = false;
        [System.NonSerialized]
        public bool m_bVoiceIsMute = false;

#region Singleton
        private static AudioManager m_Instance = null;
        /// <summary>
        /// When no instance exists, creates a bare GameObject carrying an AudioManager; its Awake
        /// runs during AddComponent, claims the slot and starts loading audio.
        /// </summary>
        public static AudioManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject go = new GameObject();
                    m_Instance = go.AddComponent<AudioManager>();
                }
                return m_Instance;
            }
        }
#endregion

        /// <summary>
        /// Pool of idle sources for the treasure sound, so overlapping plays each get their own
        /// source. A source goes back into the queue once its clip length has passed.
        /// </summary>
        private Queue<AudioSource> m_TreasureBowls;

        /// <summary>
        /// Key-to-source maps. The load callback replaces them with the AudioStocker's maps, so
        /// these empty instances only answer lookups before loading finishes.
        /// </summary>
        private SortedDictionary<string, AudioSource> m_SoundSource = new SortedDictionary<string, AudioSource>();
        private SortedDictionary<string, AudioSource> m_BGMSource = new SortedDictionary<string, AudioSource>();
        /// <summary>
        /// The last music source started. PlayBGM and SwitchBGM compare against it, and SetBGMMute
        /// pauses or resumes it.
        /// </summary>
        private AudioSource m_PlayingBGM = null;
        private string m_treasureSound = "congratulations";

        /// <summary>
        /// A PlayBGM request made before loading finished, with its arguments. Only the latest
        /// request is kept, and the load callback replays it once.
        /// </summary>
        private bool m_BGMQueue = false;
        private string m_Key;
        private float m_fVolume;
        private bool m_bLoop;
        private bool m_bAudioLoaded = false;
        /// <summary>
        /// Secondary sound mute. While it is set, effect calls play only keys found among the
        /// values of m_AllowPlayAudioSource.
        /// </summary>
        [System.NonSerialized]
		public bool m_bTempSoundIsMute = false;

        public int m_FlashFishCount;

        /// <summary>
        /// Keys exempt from the temporary mute. Only the values are searched; the int keys are just
        /// slots.
        /// </summary>
        [System.NonSerialized]
        private Dictionary<int, string> m_AllowPlayAudioSource = new Dictionary<int, string>();

        /// <summary>
        /// Destroys any duplicate so one instance survives. The mute calls run before loading
        /// completes, so their StopAllSound and StopAllVoice calls return at once. The sound and
        /// music records are written as muted until InitMute restores them.
        /// </summary>
        private void Awake()
        {
            if (m_Instance != null && m_Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            m_Instance = this;
            gameObject.name = this.GetType().Name;
            LoadAudio();

            SetSoundMute(true);
            SetBGMMute(true);
            SetVoiceMute(true, false);
            m_TreasureBowls = new Queue<AudioSource>();
        }

		/// <summary>
		/// Runs after Awake. When a SceneLoading instance exists, InitMute is skipped here and the
		/// muted state from Awake stays in place.
		/// </summary>
		void Start()
        {
            InitLanguage();
            InitAllowPlayAudioSource();
            // Dictionary.Add throws on a duplicate key, so these init methods rely on Start
            // running only once per instance.
            InitDeadVoiceDict();
            if(SceneLoading.instance == null)
            {
                InitMute();
            }
		}

        void OnDestroy()
        {
            // Clears the slot only when this was the live instance, so destroying a duplicate does
            // not clear it.
            if (m_Instance == this)
            {
                m_Instance = null;
            }
            m_SoundSource.Clear();
            m_BGMSource.Clear();
        }

		/// <summary>
		/// Loads the InGameAudio asset through SourceManager, instantiates it and takes over the
		/// maps that its AudioStocker builds in Init. A pending music request is replayed
		/// afterwards. The stocker's treasure source is then seeded into the pool, so the first
		/// treasure play needs no new object.
		/// </summary>
		void LoadAudio()
		{
			SourceManager.Instance.Load("games", "InGameAudio", (objReal) =>
			{
				GameObject Obj = Instantiate(objReal) as GameObject;
				if (Obj != null)
				{
					AudioStocker Stocker = Obj.GetComponent<AudioStocker>();
					if (Stocker != null)
					{
						m_bAudioLoaded = true;
						Stocker.Init();
						m_SoundSource = Stocker.GetSoundSource();
						m_BGMSource = Stocker.GetBGMSource();

						if (m_BGMQueue)
						{
							// Cleared before the call so the stored request is replayed only once.
							m_BGMQueue = false;
							PlayBGM(m_Key, m_fVolume, m_bLoop);
						}
					}
					else
					{
						Debug.LogError("Get AudioStockerFail");
					}
				}
				else
				{
					Debug.LogError("Load InGameAudio fail");
					return;
				}

				// This runs even when no AudioStocker was found; the lookup then hits the old
				// empty map and nothing is queued.
				AudioSource soundTreasureBowl;
				if (m_SoundSource.TryGetValue(m_treasureSound, out soundTreasureBowl))
				{
					m_TreasureBowls.Enqueue(soundTreasureBowl);
				}
			});
		}

		private void InitAllowPlayAudioSource()
        {
            m_AllowPlayAudioSource.Add(0, "Jackpot_start");
            m_AllowPlayAudioSource.Add(1, "Jackpot_BGM01");
        }

        #region Voice多語系
        private string m_Language = string.Empty;
        private Dictionary<string, string[]> m_DeadVoiceDict = new Dictionary<string, string[]>();

        /// <summary>
        /// Collapses the LanguageManager code to a suffix: CHT or CHS become CH and anything else
        /// becomes EN. For example, CHS gives CH, so the death key enumType_Shark looks up
        /// enumType_SharkCH. Without a LanguageManager, m_Language stays empty.
        /// </summary>
        private void InitLanguage()
        {
            if(LanguageManager.Instance != null)
            {
                m_Language = LanguageManager.Instance.GetLanguage();
                m_Language = (m_Language == "CHT" || m_Language == "CHS") ? "CH" : "EN";
            }
        }
        /// <summary>
        /// Maps a creature key plus a language suffix to candidate sound keys, and PlayDeadVoice
        /// picks one at random. A name that is missing from m_SoundSource plays nothing, because
        /// PlayOneShot ignores unknown keys.
        /// </summary>
        private void InitDeadVoiceDict()
        {
            m_DeadVoiceDict.Add("enumType_OctopusCH", new string[]{ "cha08_13_ch", "cha08_14_ch" });
            m_DeadVoiceDict.Add("enumType_OctopusEN", new string[] { "cha08_13_en", "cha08_14_en" });
            m_DeadVoiceDict.Add("enumType_AnglerFishCH", new string[] { "cha04_12_ch", "cha04_13_ch" });
            m_DeadVoiceDict.Add("enumType_AnglerFishEN", new string[] { "cha04_12_en", "cha04_13_en" });
            m_DeadVoiceDict.Add("enumType_SeaTurtleCH", new string[] { "cha24_14_ch", "cha24_15_ch" });
            m_DeadVoiceDict.Add("enumType_SeaTurtleEN", new string[] { "cha24_14_ch", "cha24_15_ch" });
            m_DeadVoiceDict.Add("enumType_SawtoothSharkCH", new string[] { "cha_13_15_ch", "V5.cha04_14_ch" });
            m_DeadVoiceDict.Add("enumType_SawtoothSharkEN", new string[] { "cha13_15_en", "V5.cha04_14_en" });
            m_DeadVoiceDict.Add("enumType_MantaRayCH", new string[] { "Common.cha03_15_ch", "Common.cha03_14_ch" });
            m_DeadVoiceDict.Add("enumType_MantaRayEN", new string[] { "Common.cha03_15_en", "Common.cha03_14_en" });
            m_DeadVoiceDict.Add("enumType_GiantButterflyCH", new string[] { "V13.cha04_14_ch", "V2.cha09_15_ch" });
            m_DeadVoiceDict.Add("enumType_GiantButterflyEN", new string[] { "V2.cha09_14_en", "V2.cha09_15_en" });
            m_DeadVoiceDict.Add("enumType_GoldenGiantButterflyCH", new string[] { "cha21_13_ch" });
            m_DeadVoiceDict.Add("enumType_GoldenGiantButterflyEN", new string[] { "cha21_13_en" });
            m_DeadVoiceDict.Add("enumType_GiantNemoCH", new string[] { "V5.cha06_14_ch", "V5.cha06_15_ch" });
            m_DeadVoiceDict.Add("enumType_GiantNemoEN", new string[] { "cha10_22_en", "V5.cha06_14_en" });
            m_DeadVoiceDict.Add("enumType_GoldenGiantNemoCH", new string[] { "V9.cha03_15_ch" });
            m_DeadVoiceDict.Add("enumType_GoldenGiantNemoEN", new string[] { "cha22_12_en" });
            m_DeadVoiceDict.Add("enumType_GiantPufferFishCH", new string[] { "V4.cha05_14_ch", "V4.cha05_15_ch" });
            m_DeadVoiceDict.Add("enumType_GiantPufferFishEN", new string[] { "V4.cha05_14_ch", "Common.cha01_15_en" });
            m_DeadVoiceDict.Add("enumType_GoldenGiantPufferFishCH", new string[] { "V5.cha08_14_ch" });
            m_DeadVoiceDict.Add("enumType_GoldenGiantPufferFishEN", new string[] { "cha08_19_en", "V2.cha05_15_en" });
            m_DeadVoiceDict.Add("enumType_SharkCH", new string[] { "cha19_15_ch", "cha19_14_ch" });
            m_DeadVoiceDict.Add("enumType_SharkEN", new string[] { "cha19_14_en", "cha19_15_en" });
            m_DeadVoiceDict.Add("enumType_GoldenSharkCH", new string[] { "V6.cha03_14_ch", "V6.cha03_15_ch" });
            m_DeadVoiceDict.Add("enumType_GoldenSharkEN", new string[] { "V6.cha03_14_en", "V6.cha03_15_en" });
            m_DeadVoiceDict.Add("enumType_KillerWhaleCH", new string[] { "V8.cha03_15_ch" });
            m_DeadVoiceDict.Add("enumType_KillerWhaleEN", new string[] { "cha15_12_en" });
            m_DeadVoiceDict.Add("enumType_GoldenKillerWhaleCH", new string[] { "V15.cha03_14_ch", "V15.cha03_15_ch" });
            m_DeadVoiceDict.Add("enumType_GoldenKillerWhaleEN", new string[] { "V2.cha06_14_en", "V2.cha06_14_en" });
            m_DeadVoiceDict.Add("enumType_SmallJellyFishCH", new string[] { "cha18_14_ch" });
            m_DeadVoiceDict.Add("enumType_SmallJellyFishEN", new string[] { "cha02_13_en" });
            m_DeadVoiceDict.Add("enumType_HumpbackWhaleCH", new string[] { "V8.cha06_15_ch" });
            m_DeadVoiceDict.Add("enumType_HumpbackWhaleEN", new string[] { "cha12_15_en" });
            m_DeadVoiceDict.Add("enumType_LobsterKingCH", new string[] { "V9.cha04_14_ch" });
            m_DeadVoiceDict.Add("enumType_LobsterKingEN", new string[] { "V2.cha07_14_en" });
            m_DeadVoiceDict.Add("enumType_TreasureBowlCH", new string[] { "v_moneybag" });
            m_DeadVoiceDict.Add("enumType_TreasureBowlEN", new string[] { "v_moneybag" });
        }
        #endregion

        /// <summary>
        /// Sound and music both follow GameManager's single m_bIsSoundOn switch. Voice comes from
        /// the saved VoiceMute string through PlayerUIManager, and only the exact text true counts
        /// as muted.
        /// </summary>
        public void InitMute()
        {
            SetSoundMute(!GameManager.Instance.m_bIsSoundOn);
            SetBGMMute(!GameManager.Instance.m_bIsSoundOn);
            PlayerUIManager.Instance.SetMuteVoice(PlayerPrefs.GetString("VoiceMute", "false") == "true");
        }

        /// <summary>
        /// Returns the clip length in seconds, or -1 for an unknown key, which includes every key
        /// before loading while the map is empty.
        /// </summary>
        public float GetSoundLength(string sKey)
        {
            AudioSource source;
            if (m_SoundSource.TryGetValue(sKey, out source))
            {
                return source.clip.length;
            }
            return -1;
        }

        #region 聲音
        /// <summary>
        /// Fires the clip over whatever the shared source is already playing, so repeated calls
        /// overlap. fVolume scales only this one shot.
        /// </summary>
        public void PlayOneShot(string sKey, float fVolume = 1.0f)
        {
            if (m_bSoundIsMute || !m_bAudioLoaded)
				return;
                
            // The temporary mute blocks every key except the allowed values; ContainsValue scans
            // the small dictionary linearly.
            if (m_bTempSoundIsMute && !m_AllowPlayAudioSource.ContainsValue(sKey))
				return; //另一種聲音關閉模式

            AudioSource source;
            if (m_SoundSource.TryGetValue(sKey, out source))
            {
                source.PlayOneShot(source.clip, fVolume);
            }
        }
        /// <summary>
        /// 播放寶箱啟動聲音
        /// </summary>
        /// <param name="fVolume">音量</param>
        public void PlaySoundTreasureBowls(float fVolume = 1.0f)
        {
            // Each call starts its own coroutine, so several treasure sounds can play at once on
            // separate pooled sources.
            StartCoroutine(PlaySoundTreasureBowl(fVolume));
        }

        /// <summary>
        /// Takes a pooled source, or builds a new GameObject that reuses the map's clip when the
        /// pool is empty. After the clip length the source returns to the pool, so the pool grows
        /// to the largest number of overlapping plays. For example, three calls within one clip
        /// length with one pooled source dequeue it once and create two new sources, leaving three
        /// in the pool afterwards.
        /// </summary>
        private IEnumerator PlaySoundTreasureBowl(float fVolume = 1.0f)
        {
            if (m_bSoundIsMute || !m_bAudioLoaded)
            {
                yield break;
            }

            if (m_bTempSoundIsMute && !m_AllowPlayAudioSource.ContainsValue(m_treasureSound))
            {
                yield break; //另一種聲音關閉模式
            }

            AudioSource _Source;
            if (m_TreasureBowls.Count > 0)
            {
                _Source = m_TreasureBowls.Dequeue();
            }
            else
            {
                AudioSource _Sourcetmp;
                if (m_SoundSource.TryGetValue(m_treasureSound, out _Sourcetmp))
                {
                    //如果需要從新加入
                    AudioSource _SourceTresure = new GameObject {
                         name = "TresurebowlSound"
                    }.AddComponent<AudioSource>();
                    _SourceTresure.clip = _Sourcetmp.clip;

                    _Source = _SourceTresure;
                    _Sourcetmp = null;
                }
                else
                {
                    yield break;
                }
            }

            // A source that is already busy is not restarted, but it is still queued back after
            // the wait.
            if (!_Source.isPlaying)
            {
                _Source.volume = fVolume;
                _Source.Play();
            }

            // Waits a full clip length whatever the volume. WaitForSeconds uses scaled time, so
            // the wait stretches with Time.timeScale.
            yield return new WaitForSeconds(_Source.clip.length);
            m_TreasureBowls.Enqueue(_Source);
        }

        /// <summary>
        /// 不可重播
        /// </summary>
        public void PlaySoundNoOverlapping(string sKey, bool bLoop, float fVolume = 1.0f)
        {
            // Ignores the request while this key's source is still playing, so a looping or long
            // clip is never restarted or re-volumed mid-play.
            if (m_bSoundIsMute || !m_bAudioLoaded)
                return;
            if (m_bTempSoundIsMute && !m_AllowPlayAudioSource.ContainsValue(sKey))
                return; //另一種聲音關閉模式
            AudioSource source;
            if (m_SoundSource.TryGetValue(sKey, out source))
            {
                if (!source.isPlaying)
                {
                    source.volume = fVolume;
                    source.loop = bLoop;
                    source.Play();
                }
            }
        }

        /// <summary>
        /// 可重播
        /// </summary>
        public void PlaySound(string sKey, bool bLoop = false, float fVolume = 1.0f)
        {
            if (m_bSoundIsMute || !m_bAudioLoaded)
                return;
            if (m_bTempSoundIsMute && !m_AllowPlayAudioSource.ContainsValue(sKey))
                return; //另一種聲音關閉模式
            AudioSource source;
            if (m_SoundSource.TryGetValue(sKey, out source))
            {
                // Play restarts the shared source from the beginning, cutting off current playback
                // of the same key. Unlike PlayOneShot, the volume and loop settings stay on the
                // source for later plays.
                source.volume = fVolume;
                source.loop = bLoop;
                source.Play();
            }
        }

        /// <summary>
        /// 播放死亡聲音
        /// </summary>
        public void PlayDeadVoice(string sKey, float Volume = 1.0f)
        {
            // Only the voice mute is checked here. PlayOneShot then applies the sound mute, the
            // loading check and the temporary mute, so a death voice needs both sound and voice
            // on.
            if (m_bVoiceIsMute)
            {
                return;
            }
            // Retries the language lookup when Start found no LanguageManager. If it is still
            // missing, the key gets no suffix and no entry matches.
            if (m_Language == string.Empty)
            {
                InitLanguage();
            }
            string[] result;
            if (m_DeadVoiceDict.TryGetValue(sKey + m_Language, out result))
            {
                // Random.Range with int arguments excludes the upper bound, so a two-entry array
                // yields index 0 or 1.
                int random = Random.Range(0, result.Length);
                PlayOneShot(result[random], 1.0f);
            } 
        }



        public void StopSound(string sKey)
        {
            if (!m_bAudioLoaded)
                return;
            AudioSource source;
            if (m_SoundSource.TryGetValue(sKey, out source))
            {
                if (source.isPlaying)
                {
                    source.Stop();
                }
            }
        }
        /// <summary>
        /// Stops every effect source, including the voice clips, because they share m_SoundSource.
        /// Treasure sources created on demand are separate objects and are not touched.
        /// </summary>
        public void StopAllSound()
        {
            if (!m_bAudioLoaded)
            {
                return;
            }
            foreach (var item in m_SoundSource.Values)
            {
                if (item.isPlaying)
                {
                    item.Stop();
                }
            }
        }

        /// <summary>
        /// Flattens every voice name from m_DeadVoiceDict, in every language, and stops the
        /// matching sources. A name shared by several entries is simply checked more than once.
        /// </summary>
        public void StopAllVoice()
        {
            if (!m_bAudioLoaded)
            {
                return;
            }
            List<string> VoiceList = new List<string>();
            foreach (var _key in m_DeadVoiceDict.Keys)
            {
                foreach (var body in m_DeadVoiceDict[_key])
                {
                    VoiceList.Add(body);
                }
            }

            for (int j = 0;j< VoiceList.Count;j++)
            {
                AudioSource source;
                if (m_SoundSource.TryGetValue(VoiceList[j], out source))
                {
                    if (source.isPlaying)
                    {
                        source.Stop();
                    }
                }
            }
        }
        /// <summary>
        /// Turning the temporary mute on stops all effects at once, including the allowed keys.
        /// Turning it off restarts nothing.
        /// </summary>
        public void SetTempSoundMute(bool isMute)
        {
            m_bTempSoundIsMute = isMute;
            if (m_bTempSoundIsMute)
                StopAllSound();
        }
        #endregion

        #region BGM
        /// <summary>
        /// 取代原本背景層9秒切換(直接播放)
        /// </summary>
        public void PlayBGM(string sKey, float fVolume, bool bLoop = true)
        {
            if (m_bBGMIsMute)
                return;
            // Before loading, the request is stored for the load callback. Execution then falls
            // through to the lookup, which finds nothing in the still-empty map.
            if (!m_bAudioLoaded)
            {
                m_BGMQueue = true;
                m_Key = sKey;
                m_fVolume = fVolume;
                m_bLoop = bLoop;
            }
            AudioSource source = null;
            if (m_BGMSource.TryGetValue(sKey, out source))
            {
                // Asking for the current track again while it plays does nothing, so it does not restart.
                if (m_PlayingBGM != source || !source.isPlaying)
                {
                    source.volume = fVolume;
                    source.loop = bLoop;
                    source.Play();
                    m_PlayingBGM = source;
                }
            }
        }
        public void StopBGM(string sKey)
        {
            if (!m_bAudioLoaded)
                return;
            AudioSource source = null;
            if (m_BGMSource.TryGetValue(sKey, out source))
            {
                if (source.isPlaying)
                {
                    source.Stop();
                }
            }
        }
        /// <summary>
        /// Cross-fades over one second. The old track fades from 1 to 0 and the StopBGM coroutine
        /// stops it after the same delay, while the new track fades from 0 to 1. A request made
        /// before loading is dropped rather than queued.
        /// </summary>
        public void SwitchBGM(string sKey, float fVolume = 1.0f, bool bLoop = true)
        {
            if (m_bBGMIsMute || !m_bAudioLoaded)
                return;
            float fch_time = 1.0f;
            // The old track also fades when sKey is unknown, so switching to a missing key ends in
            // silence.
            if (m_PlayingBGM != null && (!m_BGMSource.ContainsKey(sKey) || m_BGMSource[sKey] != m_PlayingBGM))
            {
                // Kept in a local so the tween and the delayed stop keep acting on the old source
                // after m_PlayingBGM is reassigned below.
                AudioSource currentBGM = m_PlayingBGM;
                DOVirtual.Float(1f, 0f, fch_time, percentage => {
                    currentBGM.volume = percentage;
                });
                StartCoroutine(StopBGM(fch_time,currentBGM));
            }
            AudioSource newBGM;
            if (m_BGMSource.TryGetValue(sKey, out newBGM))
            {
                DOVirtual.Float(0f, 1f, fch_time, percentage => {
                    newBGM.volume = percentage;
                });
                newBGM.loop = bLoop;
                newBGM.Play();
                m_PlayingBGM = newBGM;
            }
        }
        /// <summary>
        /// Stops the given source once the delay ends, even if it was started again in the
        /// meantime.
        /// </summary>
        private IEnumerator StopBGM(float delay, AudioSource audio)
        {
            yield return new WaitForSeconds(delay);
            audio.Stop();
        }
        #endregion

        #region 設定，記錄玩家遊戲相關設定
        /// <summary>
        /// Saves the flag as the text true or false under SoundMute. Muting stops all effects, and
        /// unmuting resumes nothing.
        /// </summary>
        public void SetSoundMute(bool b)
        {
            m_bSoundIsMute = b;
            PlayerPrefs.SetString("SoundMute", (m_bSoundIsMute)?"true":"false");
            if (m_bSoundIsMute)
            {
                StopAllSound();
            }
        }
        /// <summary>
        /// Unmuting resumes the remembered track. When there is none, it builds a key from 09_bg
        /// plus the lobby's gameLevel index plus one and plays it: a gameLevel of 0 gives 09_bg1,
        /// and the suffix is 1 when no GameLogic_Lobby exists. Muting pauses the track rather than
        /// stopping it.
        /// </summary>
        public void SetBGMMute(bool b)
        {
            // Assigned first so the PlayBGM call below is not rejected by its own mute check.
            m_bBGMIsMute = b;
            PlayerPrefs.SetString("MusicMute", (m_bBGMIsMute) ? "true" : "false");
            if (!b)
            {
                if(m_PlayingBGM != null) 
                {
                    m_PlayingBGM.Play();  
                }
                else
                {
                    string _SoundKey = "09_bg";
                    GameLogic_Lobby mGameLogic = GameLogic_Lobby.Instance;
                    if (mGameLogic != null)
                    {
                        int _keyIndex = (int)(mGameLogic.gameLevel);
                        _SoundKey += (_keyIndex+1).ToString();
                    }
                    else
                    {
                        _SoundKey += 1.ToString();
                        ValriZo.Global.DebugLog("GameSystem: GameLogic_Lobby.Instance = null");
                    }
                    PlayBGM(_SoundKey, 1.0f);
                }
            }
            else
            {
                if (m_PlayingBGM != null)
                {
                    m_PlayingBGM.Pause();
                }
            }
        }
        /// <summary>
        /// Passing false for UpdateRecord leaves the saved VoiceMute value untouched. Awake does
        /// this so the startup mute does not overwrite the player's choice.
        /// </summary>
        public void SetVoiceMute(bool b , bool UpdateRecord = true)
        {
            m_bVoiceIsMute = b ;
            if (UpdateRecord)
                PlayerPrefs.SetString("VoiceMute", (m_bVoiceIsMute) ? "true" : "false");
            if (m_bVoiceIsMute)
            {
                StopAllVoice();
            }
        }
        #endregion
    }
}
