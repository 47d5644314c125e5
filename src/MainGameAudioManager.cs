/*
 * Central sound controller: other code reaches it through the static Instance and calls public
 * methods that play, pause and stop inspector-assigned AudioSources. Each play call first checks
 * the GameManager sound switch. Most then raise a matching static event and return if it has
 * subscribers; otherwise they fall back to the local source, so a subscriber can replace a single
 * sound. Two stop-all methods silence groups of sources, sparing any that m_StopAllSoundArgs
 * exempts, and one of them leaves free spin music running. Shared state includes IsStopPlaySound,
 * which mutes stop and win effects, and the free spin flag kept by the free spin methods.
 */
using UnityEngine;
using DG;
using DG.Tweening;

public class MainGameAudioManager : MonoBehaviour 
{
	/// <summary>
	/// Carries one int to event subscribers: the wheel number (-1 when the caller gives none) for
	/// the stop-sound events, or the symbol ID for PlaySymbolWinSoundEvent. Every other event is
	/// raised with null args.
	/// </summary>
	public class NumberArgs : System.EventArgs
	{
		public int m_iNumber;
	}

	/// <summary>
	/// When a Play or Stop method's event has subscribers, the method raises it and returns without
	/// touching its own AudioSource, so the subscriber replaces the local sound rather than adding
	/// to it. The two stop-all events are the exception: the local stops still run after them.
	/// Because these events are static, subscriptions outlive this component and must be removed by
	/// the subscriber.
	/// </summary>
	public static event System.EventHandler StopAllSoundButFreeSpinEvent;
	public static event System.EventHandler StopAllSoundEvent;
	public static event System.EventHandler PlayNormalSpinMusicEvent;
	public static event System.EventHandler StopNormalSpinMusicEvent;

	public static event System.EventHandler PlayFreeSpinMusic_SmallEvent;
	public static event System.EventHandler PlayFreeSpinMusic_VerySmallEvent;
	public static event System.EventHandler PlayFreeSpinMusicEvent;
	public static event System.EventHandler StopFreeSpinMusicEvent;
	public static event System.EventHandler PauseFreeSpinMusicEvent;
	public static event System.EventHandler PlaySpecialStopSoundEvent;
	public static event System.EventHandler PlayPayTableClickSoundEvent;
	public static event System.EventHandler PlayFreeResultSoundEvent;
	public static event System.EventHandler StopFreeResultSoundEvent;
	public static event System.EventHandler PlaySpinClickSoundEvent;
	public static event System.EventHandler PlayNormalStopSoundEvent;
	public static event System.EventHandler PlayFreeStopSoundEvent;
	public static event System.EventHandler PlayIncreaseSoundEvent;
	public static event System.EventHandler PlayDecreaseSoundEvent;
	public static event System.EventHandler PlayGeneralWinSoundEvent;
	public static event System.EventHandler PlaySymbolWinSoundEvent;
	public static event System.EventHandler PlayScatterDisplaySoundEvent;
	public static event System.EventHandler PlayBonusDisplaySoundEvent;
	public static event System.EventHandler PlayTurnFreeSoundEvent;

    /// <summary>
    /// Assigned in Start rather than Awake, and reset to null in OnDestroy. Code that reads
    /// Instance during another object's Awake, or after this object is destroyed, sees null.
    /// </summary>
    public static MainGameAudioManager Instance = null;
	/// <summary>
	/// Captured once from GameManager.Instance when the component is created, before Awake runs.
	/// Nearly every method reads m_bIsSoundOn through this field, so GameManager.Instance must
	/// already exist at that point. A later replacement of GameManager.Instance is not seen here.
	/// </summary>
	GameManager gameMager = GameManager.Instance;

	/// <summary>
	/// When assigned, PlayNormalSpinMusic and StopNormalSpinMusic drive this sequence manager and
	/// ignore Normal_Spin_Audio.
	/// </summary>
	public SequenceAudioManger Normal_Spin_Seq_AudioMager;

	public AudioSource Coin_CountX2_End_Audio; //Coin_CountX2_End_Audio
	public AudioSource Coin_CountX3_End_Audio; //Coin_CountX3_End_Audio

	public AudioSource Coin_Count_Audio; //Coin_Count
	public AudioSource Coin_Count_End_Audio; //Coin_Count_EndEffect

	public AudioSource Gem_Count_Audi; 
	public AudioSource Free_Stop_Audio; //FreeSpinStop
	public AudioSource Level_Up_Audio; //Level_UPSFX2

	public AudioSource Normal_Stop_Audio; //NormalSpinStop
	public AudioSource Special_Spin_Audio; //SpecialSpinningEffect
	public AudioSource Special_Stop_Audio; //SpecialSpinStop

	public AudioSource Win_Big_Audio; //WinBigSFX
	public AudioSource Win_Mega_Audio; //WinMegaSFX
	public AudioSource Special_Win_Audio; //WinSpecialSFX
	public AudioSource FeverGame_BG_Audio; 

    public AudioSource Increase_Audio;
    public AudioSource Decrease_Audio;
	public AudioSource Display_Bonus_Audio;
	public AudioSource Display_Scatter_Audio;
	public AudioSource Free_Spin_Audio;
	public AudioSource Free_Result_Audio;
	public AudioSource Normal_Spin_Audio;

	public AudioSource PayTable_Click_Audio;
	public AudioSource Spin_Click_Audio;
	public AudioSource Win_Line_Audio;

	public AudioSource Win_Symbol_10_Audio;
	public AudioSource Win_Symbol_11_Audio;
	public AudioSource Win_Symbol_12_Audio;
	public AudioSource Win_Symbol_13_Audio;
	public AudioSource Win_Symbol_14_Audio;
	public AudioSource Win_Symbol_Wild_Audio;
	public AudioSource Turn_Free_Audio;
	public AudioSource Start_Machine_Audio;

	/// <summary>
	/// Unity's overloaded == makes this true both when no source is assigned and when the assigned
	/// one has been destroyed.
	/// </summary>
	public bool IsLobbyBgAudioNull { get{ return null == LobbyBgAudio; } }

	public AudioSource OpenUI_Audio;
	public AudioSource CloseUI_Audio;
	public AudioSource DoUI_Audio;

	public AudioSource LobbyBgAudio;

	public AudioSource Little_Mario_Audio_Run;
	public AudioSource Little_Mario_Audio_Step;
	public AudioSource Little_Mario_Audio_Hit;
	public AudioSource Little_Mario_Audio_RunSpecail;
	/// <summary>
	/// When set, these methods return at once: the special, normal and free stop sounds, the
	/// special win sound, the general win sound and its stop, the symbol win sound, and the scatter
	/// and bonus display sounds. Spin music, UI clicks and counters ignore it.
	/// </summary>
	[System.NonSerialized]
	public bool IsStopPlaySound = false; // 是否stop play music，Master用。

	/// <summary>
	/// If left empty in the inspector, Awake fills it from a prefab. It is used by
	/// PlayGeneralWinSound only when Win_Line_Audio is unassigned, and by StopGeneralWinSound.
	/// </summary>
	public AwardAudioManager m_awardAudioManager;

	/// <summary>
	/// Both stop-all methods read these exemption flags, and a source whose flag is true is left
	/// playing. Some flags cover groups: m_WinAutomatically spares both the big and mega win
	/// sources, and m_WinSymbolAutomatically spares symbols 10 to 14 but not the wild source, which
	/// has its own flag.
	/// </summary>
	[System.NonSerialized]
	public StopAllSoundArgs m_StopAllSoundArgs = new StopAllSoundArgs();

	void OnDestroy()
	{
		Instance = null;
	}

	void Awake(){
		// The award manager is built only when the inspector left the field empty. If the prefab
		// cannot be loaded, or has no AwardAudioManager component, the field stays null and
		// PlayGeneralWinSound skips the award path.
		if(null == m_awardAudioManager){
			GameObject awardAudioManager = Resources.Load("AwardAudioManager") as GameObject; //AwardAudioManager.prefab

			if(null != awardAudioManager){
				GameObject go = GameObject.Instantiate(awardAudioManager) as GameObject;
				// Setting the parent keeps the world position, so the local position and scale are
				// reset afterwards to sit the instance exactly on this object.
				go.transform.parent = this.gameObject.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = new Vector3(1,1,1);
				m_awardAudioManager = go.GetComponent<AwardAudioManager> ();
			}
		}
	}

	// Use this for initialization
	void Start () {
		
		Instance = this;
	}

	/// <summary>
	/// Stops the same sources as StopAllSound except Free_Spin_Audio, so free spin music keeps
	/// playing and IsFreeSpinPlaying is unchanged. The event is raised first but does not cancel
	/// the local stops. The counters, clicks and x2/x3 end sounds have no exemption flag. Neither
	/// stop-all method touches the special win source, the fever background, the open/close/do UI
	/// sounds, the start machine sound, the four daily-game sources or audio from GameAudioPool.
	/// </summary>
	public void StopAllSoundButFreeSpin()
	{
		Debug.Log ("StopAllSoundButFreeSpin",Debug.PrintLevel.all);
		if (StopAllSoundButFreeSpinEvent != null) {
			StopAllSoundButFreeSpinEvent (this, null);
		}

		// Unity's bool conversion is false for unassigned and destroyed sources alike, so each
		// branch tolerates a missing inspector reference.
		if (Special_Spin_Audio && !m_StopAllSoundArgs.m_SpecialSpinAutomatically) {
			Special_Spin_Audio.Pause ();  
			Special_Spin_Audio.Stop();
		}
		if(Special_Stop_Audio && !m_StopAllSoundArgs.m_SpecialStopAutomatically){
			Special_Stop_Audio.Stop();  
		}
		if(Win_Big_Audio && !m_StopAllSoundArgs.m_WinAutomatically){
			Win_Big_Audio.Stop();  
		}
		if(Win_Mega_Audio && !m_StopAllSoundArgs.m_WinAutomatically){
			Win_Mega_Audio.Stop();  
		}
		if(Coin_Count_Audio){
			Coin_Count_Audio.Stop();  
		}
		if(Coin_Count_End_Audio){
			Coin_Count_End_Audio.Stop();  
		}
		if(Gem_Count_Audi){
			Gem_Count_Audi.Stop ();
		}
		if(Level_Up_Audio){
			Level_Up_Audio.Stop ();
		}
		if(Normal_Stop_Audio && !m_StopAllSoundArgs.m_NormalStopAutomatically){
			Normal_Stop_Audio.Stop();  
		}
		if(Free_Stop_Audio && !m_StopAllSoundArgs.m_FreeStopAutomatically){
			Free_Stop_Audio.Stop();  
		}
		if(Normal_Spin_Audio && !m_StopAllSoundArgs.m_NormalSpinAutomatically){
			Normal_Spin_Audio.Stop();  
		}
		if(Free_Result_Audio && !m_StopAllSoundArgs.m_FreeResultAutomatically){
			Free_Result_Audio.Stop();  
		}
		if(Spin_Click_Audio){
			Spin_Click_Audio.Stop();  
		}
		if(PayTable_Click_Audio){
			PayTable_Click_Audio.Stop();  
		}
		if(Increase_Audio){
			Increase_Audio.Stop();  
		}
		if(Decrease_Audio){
			Decrease_Audio.Stop();  
		}
		if(Display_Scatter_Audio && !m_StopAllSoundArgs.m_DisplayScatterAutomatically){
			Display_Scatter_Audio.Stop();  
		}
		if(Display_Bonus_Audio && !m_StopAllSoundArgs.m_DisplayBonusAutomatically){
			Display_Bonus_Audio.Stop();  
		}
		if(Win_Line_Audio && !m_StopAllSoundArgs.m_WinLineAutomatically){
			Win_Line_Audio.Stop();  
		}
		if(Win_Symbol_10_Audio && !m_StopAllSoundArgs.m_WinSymbolAutomatically){
			Win_Symbol_10_Audio.Stop();  
		}
		if(Win_Symbol_11_Audio && !m_StopAllSoundArgs.m_WinSymbolAutomatically){
			Win_Symbol_11_Audio.Stop();  
		}
		if(Win_Symbol_12_Audio && !m_StopAllSoundArgs.m_WinSymbolAutomatically){
			Win_Symbol_12_Audio.Stop();  
		}
		if(Win_Symbol_13_Audio && !m_StopAllSoundArgs.m_WinSymbolAutomatically){
			Win_Symbol_13_Audio.Stop();  
		}
		if(Win_Symbol_14_Audio && !m_StopAllSoundArgs.m_WinSymbolAutomatically){
			Win_Symbol_14_Audio.Stop();  
		}
		if(Win_Symbol_Wild_Audio && !m_StopAllSoundArgs.m_WinWildAutomatically){
			Win_Symbol_Wild_Audio.Stop();  
		}
		if(Coin_CountX2_End_Audio){
			Coin_CountX2_End_Audio.Stop();  
		}
		if(Coin_CountX3_End_Audio){
			Coin_CountX3_End_Audio.Stop();  
		}
		if(Turn_Free_Audio && !m_StopAllSoundArgs.m_TurnFreeAutomatically){
			Turn_Free_Audio.Stop();  
		}

		if(Normal_Spin_Seq_AudioMager){
			Normal_Spin_Seq_AudioMager.StopPlaySequence();
		}

		// Lobby music has no exemption flag, so it is always stopped here when playing.
		StopLobbyBGM ();

	}

	/// <summary>
	/// Covers the same sources as StopAllSoundButFreeSpin plus Free_Spin_Audio. Stopping that
	/// source also clears m_bIsFreeSpinPlaying; if m_FreeSpinAutomatically is set, both the music
	/// and the flag are left alone.
	/// </summary>
	public void StopAllSound()
	{
		Debug.Log ("StopAllSound",Debug.PrintLevel.all);
		if (StopAllSoundEvent != null) {
			StopAllSoundEvent (this, null);
		}

		if (Special_Spin_Audio && !m_StopAllSoundArgs.m_SpecialSpinAutomatically) {
			Special_Spin_Audio.Pause ();  
			Special_Spin_Audio.Stop();
		}
		if(Special_Stop_Audio && !m_StopAllSoundArgs.m_SpecialStopAutomatically){
			Special_Stop_Audio.Stop();  
		}
		if(Win_Big_Audio && !m_StopAllSoundArgs.m_WinAutomatically){
			Win_Big_Audio.Stop();  
		}
		if(Win_Mega_Audio && !m_StopAllSoundArgs.m_WinAutomatically){
			Win_Mega_Audio.Stop();  
		}
		if(Normal_Stop_Audio && !m_StopAllSoundArgs.m_NormalStopAutomatically){
			Normal_Stop_Audio.Stop();  
		}
		if(Free_Stop_Audio && !m_StopAllSoundArgs.m_FreeStopAutomatically){
			Free_Stop_Audio.Stop();  
		}
		if(Normal_Spin_Audio && !m_StopAllSoundArgs.m_NormalSpinAutomatically){
			Normal_Spin_Audio.Stop();  
		}
		if(Free_Spin_Audio && !m_StopAllSoundArgs.m_FreeSpinAutomatically){
			// Keeps IsFreeSpinPlaying in step with the stopped source. This is reached only when
			// the source exists and is not exempted.
			m_bIsFreeSpinPlaying = false;
			Free_Spin_Audio.Stop();  
		}
		if(Free_Result_Audio && !m_StopAllSoundArgs.m_FreeResultAutomatically){
			Free_Result_Audio.Stop();  
		}

		if(Display_Scatter_Audio && !m_StopAllSoundArgs.m_DisplayScatterAutomatically){
			Display_Scatter_Audio.Stop();  
		}
		if(Display_Bonus_Audio && !m_StopAllSoundArgs.m_DisplayBonusAutomatically){
			Display_Bonus_Audio.Stop();  
		}
		if(Win_Line_Audio && !m_StopAllSoundArgs.m_WinLineAutomatically){
			Win_Line_Audio.Stop();  
		}
		if(Win_Symbol_10_Audio && !m_StopAllSoundArgs.m_WinSymbolAutomatically){
			Win_Symbol_10_Audio.Stop();  
		}
		if(Win_Symbol_11_Audio && !m_StopAllSoundArgs.m_WinSymbolAutomatically){
			Win_Symbol_11_Audio.Stop();  
		}
		if(Win_Symbol_12_Audio && !m_StopAllSoundArgs.m_WinSymbolAutomatically){
			Win_Symbol_12_Audio.Stop();  
		}
		if(Win_Symbol_13_Audio && !m_StopAllSoundArgs.m_WinSymbolAutomatically){
			Win_Symbol_13_Audio.Stop();  
		}
		if(Win_Symbol_14_Audio && !m_StopAllSoundArgs.m_WinSymbolAutomatically){
			Win_Symbol_14_Audio.Stop();  
		}
		if(Win_Symbol_Wild_Audio && !m_StopAllSoundArgs.m_WinWildAutomatically){
			Win_Symbol_Wild_Audio.Stop();  
		}

		if(Turn_Free_Audio && !m_StopAllSoundArgs.m_TurnFreeAutomatically){
			Turn_Free_Audio.Stop();  
		}

		if(Normal_Spin_Seq_AudioMager){
			Normal_Spin_Seq_AudioMager.StopPlaySequence();
		}

		//UI giving 
		if(Spin_Click_Audio){
			Spin_Click_Audio.Stop();  
		}
		if(PayTable_Click_Audio){
			PayTable_Click_Audio.Stop();  
		}
		if(Increase_Audio){
			Increase_Audio.Stop();  
		}
		if(Decrease_Audio){
			Decrease_Audio.Stop();  
		}
		if(Coin_CountX2_End_Audio){
			Coin_CountX2_End_Audio.Stop();  
		}
		if(Coin_CountX3_End_Audio){
			Coin_CountX3_End_Audio.Stop();  
		}
		if(Coin_Count_Audio){
			Coin_Count_Audio.Stop();  
		}
		if(Coin_Count_End_Audio){
			Coin_Count_End_Audio.Stop();  
		}
		if(Gem_Count_Audi){
			Gem_Count_Audi.Stop ();
		}
		if(Level_Up_Audio){
			Level_Up_Audio.Stop ();
		}

		StopLobbyBGM ();

	}

    /// <summary>
    /// Only changes the loop flag. A clip that is already playing continues; with loop false it
    /// ends at the end of its current pass.
    /// </summary>
    public void setCoinConutMusicLoop (bool bIsLoop) {
        Debug.Log("setCoinConutMusicLoop: " + bIsLoop, Debug.PrintLevel.all);
        if (Coin_Count_Audio) {
            Coin_Count_Audio.loop = bIsLoop;
        }
    }

    /// <summary>
    /// Returns false when no coin-count source is assigned, so a caller polling for the end of the
    /// count treats it as finished.
    /// </summary>
    public bool IsCoinConutMusicPlaying()
    {
        if(Coin_Count_Audio)
        {
            return Coin_Count_Audio.isPlaying;
        }
        return false;
    }

	public void PlayCoinConutMusic(){
        Debug.Log("PlayCoinConutMusic",Debug.PrintLevel.all);

        // With the switch off nothing plays. Plain stop methods such as StopCoinConutMusic have no
        // such check, so they stop the sound whatever the switch says.
        if (gameMager.m_bIsSoundOn)
        {
            Debug.Log("PlayCoinConutMusic - speak", Debug.PrintLevel.all);
            if (Coin_Count_Audio)
            {
                Coin_Count_Audio.Play();
            }
        }
	}

	public void StopCoinConutMusic(){
		if (Coin_Count_Audio) {
			Coin_Count_Audio.Stop();
		}
	}

    public void PlaySpecialSpinMusic()
    {
        if (gameMager.m_bIsSoundOn)
        {
            if (Special_Spin_Audio)
            {
                Special_Spin_Audio.Play();
            }
        }
    }

    public void StopSpecialSpinMusic()
    {
        if (Special_Spin_Audio)
        {
            Special_Spin_Audio.Stop();
        }
    }

    public void PlayCoinConutX2EndSound()
    {
        Debug.Log("PlayCoinConutX2EndSound", Debug.PrintLevel.all);

        if (gameMager.m_bIsSoundOn)
        {
            Debug.Log("PlayCoinConutX2EndSound - speak", Debug.PrintLevel.all);
            if (Coin_CountX2_End_Audio)
            {
                Coin_CountX2_End_Audio.Play();
            }
        }
    }

    public void PlayCoinConutX3EndSound()
    {
        Debug.Log("PlayCoinConutX3EndSound", Debug.PrintLevel.all);

        if (gameMager.m_bIsSoundOn)
        {
            Debug.Log("PlayCoinConutX3EndSound - speak", Debug.PrintLevel.all);
            if (Coin_CountX3_End_Audio)
            {
                Coin_CountX3_End_Audio.Play();
            }
        }
    }

    public void StopCoinConutX2EndSound()
    {
        if (Coin_CountX2_End_Audio)
        {
            Coin_CountX2_End_Audio.Stop();
        }
    }

    public void StopCoinConutX3EndSound()
    {
        if (Coin_CountX3_End_Audio)
        {
            Coin_CountX3_End_Audio.Stop();
        }
    }

    public void PlayGemCountSound()
    {
        if (gameMager.m_bIsSoundOn)
        {
	        if(Gem_Count_Audi){
	            Gem_Count_Audi.Play();
	        }
        }
    }

    public void PlayLevelUpSound()
    {
        if (gameMager.m_bIsSoundOn)
        {
	        if(Level_Up_Audio){
	            Level_Up_Audio.Play();
	        }
        }
    }
    
	public void PlayCoinCountEndSound(){
		if (gameMager.m_bIsSoundOn) {

			if(Coin_Count_End_Audio){
				Coin_Count_End_Audio.Play();
			}
		}
	}

	public void PlayBigWinSound()
	{
        if (gameMager.m_bIsSoundOn)
        {
            if (Win_Big_Audio)
            {
				// The volume is reset from the global music volume on every call, so a change in
				// ArgsCtrl takes effect from the next play. PlayMegaWinSound does the same.
				Win_Big_Audio.volume = ArgsCtrl.Instance.m_fAllMusicVolume;
                Win_Big_Audio.Play();
            }
        }
	}

	public void PlayMegaWinSound()
	{
        Debug.Log("PlayMegaWinSound", Debug.PrintLevel.all);
        if (gameMager.m_bIsSoundOn)
        {
            if (Win_Mega_Audio)
            {
				Win_Mega_Audio.volume = ArgsCtrl.Instance.m_fAllMusicVolume;
                Win_Mega_Audio.Play();
                Debug.Log("PlayMegaWinSound - speak", Debug.PrintLevel.all);
            }
        }
	}

	public void PlayOpenUISound(){
		Debug.Log("PlayOpenUISound", Debug.PrintLevel.all);
		if (gameMager.m_bIsSoundOn)
		{
			if (OpenUI_Audio)
			{
				OpenUI_Audio.Play();
			}
		}
	}

	public void PlayCloseUISound(){
		if (gameMager.m_bIsSoundOn)
		{
			if (CloseUI_Audio)
			{
				CloseUI_Audio.Play();
			}
		}
	}

	/// <summary>
	/// Passing bEnforce false suppresses this one sound even when sound is on, without changing the
	/// switch.
	/// </summary>
	public void PlayDoUISound(bool bEnforce = true){
		if (gameMager.m_bIsSoundOn && bEnforce)
		{
			if (DoUI_Audio)
			{
				DoUI_Audio.Play();
			}
		}
	}

	/// <summary>
	/// IsStopPlaySound is tested before the sound switch. With a subscriber, the wheel number goes
	/// out in NumberArgs and the local source is skipped. The local fallback plays the same sound
	/// whatever the wheel number.
	/// </summary>
	public void PlaySpecialStopSound(int iWheelNO = -1)
	{
		Debug.Log ("PlaySpecialStopSound",Debug.PrintLevel.all);
        if (IsStopPlaySound)
            return;

        if (gameMager.m_bIsSoundOn) {
			if (PlaySpecialStopSoundEvent != null) {
				NumberArgs e = new NumberArgs ();
				e.m_iNumber = iWheelNO;
				PlaySpecialStopSoundEvent (this, e);
				return;
			}

			if (Special_Stop_Audio) {
				Special_Stop_Audio.Play ();
			}
		}
	}

	public void PlaySpecialWinSound()
	{
		if (IsStopPlaySound)
			return;

        if (gameMager.m_bIsSoundOn)
        {
            if (Special_Win_Audio)
            {
                Special_Win_Audio.Play();
            }
        }
	}

	/// <summary>
	/// A subscriber takes over entirely. Otherwise, when both are assigned, the sequence manager is
	/// chosen over Normal_Spin_Audio, so only one of them starts.
	/// </summary>
	public void PlayNormalSpinMusic()
	{
        if (gameMager.m_bIsSoundOn)
        {
			if (PlayNormalSpinMusicEvent != null) {
				PlayNormalSpinMusicEvent (this, null);
				return;
			}

			if (Normal_Spin_Seq_AudioMager)
            {
                Normal_Spin_Seq_AudioMager.StartPlaySequence();
            }
            else if (Normal_Spin_Audio)
            {
                Normal_Spin_Audio.Play();
            }
			
		}
	}

	/// <summary>
	/// Runs whether sound is on or off, and mirrors PlayNormalSpinMusic's choice of event, sequence
	/// or single source.
	/// </summary>
	public void StopNormalSpinMusic()
    {
		if (StopNormalSpinMusicEvent != null) {
			StopNormalSpinMusicEvent (this, null);
			return;
		}

		if (Normal_Spin_Seq_AudioMager)
        {
            Normal_Spin_Seq_AudioMager.StopPlaySequence();
        }
        else if (Normal_Spin_Audio)
        {
            Normal_Spin_Audio.Stop();
        }
	}

    /// <summary>
    /// Plays at 0.7 of the global music volume; for example, a global volume of 0.8 gives 0.56.
    /// Play is skipped while the source is already playing, so a call during free spin music only
    /// changes its volume. The flag is set before the event check, so it becomes true even when a
    /// subscriber plays the music.
    /// </summary>
    public void PlayFreeSpinMusic_Small()
    {
        Debug.LogError("PlayFreeSpinMusic");
        if (gameMager.m_bIsSoundOn)
        {
            m_bIsFreeSpinPlaying = true;
			if (PlayFreeSpinMusic_SmallEvent != null) {
				PlayFreeSpinMusic_SmallEvent (this, null);
				return;
			}

			if (Free_Spin_Audio)
            {
                Free_Spin_Audio.volume = 0.7f * ArgsCtrl.Instance.m_fAllMusicVolume;
                if (!Free_Spin_Audio.isPlaying)
                {
                    Free_Spin_Audio.Play();
                }
            }
        }
    }

    /// <summary>
    /// Plays at half the global music volume; a global volume of 0.8 gives 0.4. Flag and subscriber
    /// behaviour match PlayFreeSpinMusic_Small.
    /// </summary>
    public void PlayFreeSpinMusic_VerySmall()
    {
        Debug.LogError("PlayFreeSpinMusic_VerySmall");
        if (gameMager.m_bIsSoundOn)
        {
            m_bIsFreeSpinPlaying = true;
            if (PlayFreeSpinMusic_VerySmallEvent != null) {
                PlayFreeSpinMusic_VerySmallEvent (this, null);
                return;
            }

            if (Free_Spin_Audio)
            {
				Free_Spin_Audio.volume = 0.5f * ArgsCtrl.Instance.m_fAllMusicVolume;
                if (!Free_Spin_Audio.isPlaying)
                {
                    Free_Spin_Audio.Play();
                }
            }
        }
    }

	/// <summary>
	/// The volume is the argument times the global music volume; the default 0.5 with a global 0.8
	/// gives 0.4. A second call while playing only adjusts the volume. This music has no event
	/// hook, and neither stop-all method stops it.
	/// </summary>
	public void PlayFeverGameBGMusic(float volume = 0.5f)
	{
        Debug.Log("PlayFeverGameBGMusic",Debug.PrintLevel.all);
        if (gameMager.m_bIsSoundOn)
        {
			
			if (FeverGame_BG_Audio)
            {
				FeverGame_BG_Audio.volume = volume * ArgsCtrl.Instance.m_fAllMusicVolume;
				if (!FeverGame_BG_Audio.isPlaying)
				{
					FeverGame_BG_Audio.Play();
				}
            }
        }
	}

	public void StopFeverGameBGMusic()
	{
		Debug.Log("StopFeverGameBGMusic",Debug.PrintLevel.all);
		if(FeverGame_BG_Audio){
			FeverGame_BG_Audio.Stop ();
		}
	}

	/// <summary>
	/// Skipped entirely while sound is off.
	/// </summary>
	public void PauseFeverGameBGMusic()
	{
		if(gameMager.m_bIsSoundOn && FeverGame_BG_Audio){
			FeverGame_BG_Audio.Pause ();
		}
	}

    /// <summary>
    /// The full-volume variant; flag and subscriber behaviour match the Small and VerySmall
    /// variants.
    /// </summary>
    public void PlayFreeSpinMusic()
    {
        Debug.Log("PlayFreeSpinMusic", Debug.PrintLevel.all);
        if (gameMager.m_bIsSoundOn)
        {
            m_bIsFreeSpinPlaying = true;
			if (PlayFreeSpinMusicEvent != null) {
				PlayFreeSpinMusicEvent (this, null);
				return;
			}

			if (Free_Spin_Audio)
            {
				Free_Spin_Audio.volume = ArgsCtrl.Instance.m_fAllMusicVolume;
                if (!Free_Spin_Audio.isPlaying)
                {
                    Free_Spin_Audio.Play();
                }
            }
        }
    }

    /// <summary>
    /// Runs regardless of the sound switch. m_bIsFreeSpinPlaying is cleared only on the local path,
    /// so with a subscriber the flag keeps its value.
    /// </summary>
    public void StopFreeSpinMusic()
    {
		if (StopFreeSpinMusicEvent != null) {
			StopFreeSpinMusicEvent (this, null);
			return;
		}

		if (Free_Spin_Audio) {
			m_bIsFreeSpinPlaying = false;
			Free_Spin_Audio.Stop();
		}
    }

    /// <summary>
    /// A pause also counts as not playing for IsFreeSpinPlaying. With sound off the whole call is
    /// skipped, flag included.
    /// </summary>
    public void PauseFreeSpinMusic()
    {
        if (gameMager.m_bIsSoundOn)
        {
			if (PauseFreeSpinMusicEvent != null) {
				PauseFreeSpinMusicEvent (this, null);
				return;
			}

			if (Free_Spin_Audio) {
				m_bIsFreeSpinPlaying = false;
				Free_Spin_Audio.Pause();
			}
		
        }
    }

    /// <summary>
    /// Set by any of the three free spin play calls while sound is on. It is cleared on the local
    /// paths of StopFreeSpinMusic, PauseFreeSpinMusic and StopAllSound. It records those calls, not
    /// the source's actual isPlaying.
    /// </summary>
    public bool IsFreeSpinPlaying { get {return m_bIsFreeSpinPlaying; } }
    bool m_bIsFreeSpinPlaying = false;
    
	public void PlayPayTableClickSound()
	{
        if (gameMager.m_bIsSoundOn)
        {
			if (PlayPayTableClickSoundEvent != null) {
				PlayPayTableClickSoundEvent (this, null);
				return;
			}

			if (PayTable_Click_Audio)
            {
                PayTable_Click_Audio.Play();
            }
        }
	}

	/// <summary>
	/// Loop is forced on before playing, so the sound continues until StopFreeResultSound or a
	/// stop-all call ends it.
	/// </summary>
	public void PlayFreeResultSound()
	{
        if (gameMager.m_bIsSoundOn)
        {
			if (PlayFreeResultSoundEvent != null) {
				PlayFreeResultSoundEvent (this, null);
				return;
			}

			if (Free_Result_Audio)
            {
                //需爲loop
                Free_Result_Audio.loop = true;
                Free_Result_Audio.Play();
            }
        }
	}

	public void StopFreeResultSound()
	{
		if (StopFreeResultSoundEvent != null) {
			StopFreeResultSoundEvent (this, null);
			return;
		}

		if (Free_Result_Audio){
			Free_Result_Audio.Stop();
		}
	}

    public void PlaySpinClickSound()
    {
        if (gameMager.m_bIsSoundOn)
        {
			if (PlaySpinClickSoundEvent != null) {
				PlaySpinClickSoundEvent (this, null);
				return;
			}

			// activeSelf reads only the source's own GameObject flag, not its parents', so a
			// source under an inactive parent still passes this check.
			if (Spin_Click_Audio && Spin_Click_Audio.gameObject.activeSelf)
            {
                Spin_Click_Audio.Play();
            }
        }
    }

	/// <summary>
	/// Follows the same order as PlaySpecialStopSound: mute flag, then the sound switch, then the
	/// event with the wheel number, then the local source.
	/// </summary>
	public void PlayNormalStopSound(int iWheelNO = -1)
	{
		if (IsStopPlaySound)
			return;

        if (gameMager.m_bIsSoundOn)
        {
			if (PlayNormalStopSoundEvent != null) {
				NumberArgs e = new NumberArgs ();
				e.m_iNumber = iWheelNO;
				PlayNormalStopSoundEvent (this, e);
				return;
			}

			if (Normal_Stop_Audio)
            {
                Normal_Stop_Audio.Play();
            }
        }
	}

	public void PlayFreeStopSound(int iWheelNO = -1)
	{
		if (IsStopPlaySound)
			return;

		if (gameMager.m_bIsSoundOn)
        {
			if (PlayFreeStopSoundEvent != null) {
				NumberArgs e = new NumberArgs ();
				e.m_iNumber = iWheelNO;
				PlayFreeStopSoundEvent (this, e);
				return;
			}

			if (Free_Stop_Audio)
            {
                Free_Stop_Audio.Play();
            }
        }
	}

    public void PlayIncreaseSound()
    {
        if (gameMager.m_bIsSoundOn)
        {
			if (PlayIncreaseSoundEvent != null) {
				PlayIncreaseSoundEvent (this, null);
				return;
			}

			if (Increase_Audio)
            {
                Increase_Audio.Play();
            }
        }
    }

    public void PlayDecreaseSound()
    {
        if (gameMager.m_bIsSoundOn)
        {
			if (PlayDecreaseSoundEvent != null) {
				PlayDecreaseSoundEvent (this, null);
				return;
			}

			if (Decrease_Audio)
            {
                Decrease_Audio.Play();
            }
        }
    }
	
	/// <summary>
	/// Win_Line_Audio takes priority. The award manager is used only when no line source is
	/// assigned and WinTimes is above zero, and its second argument becomes true from 10 upward.
	/// For example, WinTimes 12 gives Play(12, true, 1f), 3 gives Play(3, false, 1f), and 0 plays
	/// nothing.
	/// </summary>
	public void PlayGeneralWinSound()
	{
		if (IsStopPlaySound)
			return;

        if (gameMager.m_bIsSoundOn)
        {
			if (PlayGeneralWinSoundEvent != null) {
				PlayGeneralWinSoundEvent (this, null);
				return;
			}

			if (Win_Line_Audio)
            {
                Win_Line_Audio.Play();
            }
			else if (m_awardAudioManager && GameData.Instance.WinTimes > 0) {
				m_awardAudioManager.Play(GameData.Instance.WinTimes, GameData.Instance.WinTimes >= 10 ? true : false, 1f);
			}
        }
	}

	/// <summary>
	/// Stops whichever of the two PlayGeneralWinSound used: the award manager when present, and
	/// Win_Line_Audio when assigned. The whole method is skipped while sound is off or
	/// IsStopPlaySound is set.
	/// </summary>
	public void StopGeneralWinSound()
	{
		// Because of this early return, IsStopPlaySound blocks stopping as well, so a win sound
		// started before the flag was set keeps playing.
		if (IsStopPlaySound)
			return;

		if (gameMager.m_bIsSoundOn)
		{
			if (m_awardAudioManager) {
				m_awardAudioManager.Stop();
			}
			if(Win_Line_Audio){
				Win_Line_Audio.Stop();
			}
		}
	}

	/// <summary>
	/// IDs 10 to 14 and 1 map to fixed sources. Because the chain is else-if, a matched ID whose
	/// source is unassigned stays silent instead of falling through to GameAudioPool. Any other ID,
	/// for example 7, is looked up in the pool, and nothing plays if the pool or its lookup returns
	/// null.
	/// </summary>
	public void PlaySymbolWinSound(int iSymbolID)
	{
		if (IsStopPlaySound)
			return;

        if (gameMager.m_bIsSoundOn)
        {
			if (PlaySymbolWinSoundEvent != null) {
				NumberArgs e = new NumberArgs ();
				e.m_iNumber = iSymbolID;
				PlaySymbolWinSoundEvent (this, e);
				return;
			}

			if (10 == iSymbolID)
			{
				if (Win_Symbol_10_Audio)
				{
					Win_Symbol_10_Audio.Play();
				}
			}
			else if (11 == iSymbolID)
			{
				if (Win_Symbol_11_Audio)
				{
					Win_Symbol_11_Audio.Play();
				}
			}
			else if (12 == iSymbolID)
			{
				if (Win_Symbol_12_Audio)
				{
					Win_Symbol_12_Audio.Play();
				}
			}
			else if (13 == iSymbolID)
			{
				if (Win_Symbol_13_Audio)
				{
					Win_Symbol_13_Audio.Play();
				}
			}
			else if (14 == iSymbolID)
			{
				if (Win_Symbol_14_Audio)
				{
					Win_Symbol_14_Audio.Play();
				}
			}
			else if (1 == iSymbolID)
			{
				if (Win_Symbol_Wild_Audio)
				{
					Win_Symbol_Wild_Audio.Play();
				}
			}
			//以上是舊的 以下是新的
			else if (GameAudioPool.Instance != null)
			{
				AudioSource targetAudio = GameAudioPool.Instance.GetAudioSourceBySymbolID(iSymbolID);
				if (targetAudio != null)
				{
					targetAudio.Play ();
				}
			}
        }
	}

	/// <summary>
	/// Logs before the mute check, so the call is logged even when IsStopPlaySound suppresses the
	/// sound; PlayBonusDisplaySound behaves the same way.
	/// </summary>
	public void PlayScatterDisplaySound()
	{
        Debug.Log("PlayScatterDisplaySound", Debug.PrintLevel.all);

        if (IsStopPlaySound)
			return;

        if (gameMager.m_bIsSoundOn)
        {
			if (PlayScatterDisplaySoundEvent != null) {
				PlayScatterDisplaySoundEvent (this, null);
				return;
			}

			if (Display_Scatter_Audio)
            {
                Display_Scatter_Audio.Play();
            }
        }
	}

	public void PlayBonusDisplaySound()
	{
        Debug.Log("PlayBonusDisplaySound", Debug.PrintLevel.all);

        if (IsStopPlaySound)
			return;

        if (gameMager.m_bIsSoundOn)
        {
			if (PlayBonusDisplaySoundEvent != null) {
				PlayBonusDisplaySoundEvent (this, null);
				return;
			}

			if (Display_Bonus_Audio)
            {
                Display_Bonus_Audio.Play();
            }
        }
	}

	public void PlayTurnFreeSound()
	{
        if (gameMager.m_bIsSoundOn)
        {
			if (PlayTurnFreeSoundEvent != null) {
				PlayTurnFreeSoundEvent (this, null);
				return;
			}

			if (Turn_Free_Audio)
            {
                Turn_Free_Audio.Play();
            }
        }
	}

	/// <summary>
	/// Play is skipped while the source is already playing, so repeated calls keep one continuous
	/// sound instead of restarting it. Like the play branch, the stop branch runs only while sound
	/// is on. PlayRunSpecail follows the same rules.
	/// </summary>
	public void DailyGamePlayRun(bool bPlay){
		if(gameMager.m_bIsSoundOn){
			if (bPlay)
			{
				if (Little_Mario_Audio_Run && !Little_Mario_Audio_Run.isPlaying)
				{
					Little_Mario_Audio_Run.Play();
				}
			}
			else if (Little_Mario_Audio_Run && Little_Mario_Audio_Run.isPlaying)
			{
				Little_Mario_Audio_Run.Stop();
			}
		}
	}

	public void DailyGamePlayRunSpecail(bool bPlay){
		if(gameMager.m_bIsSoundOn){
			if (bPlay)
			{
				if (Little_Mario_Audio_RunSpecail && !Little_Mario_Audio_RunSpecail.isPlaying)
				{
					Little_Mario_Audio_RunSpecail.Play();
				}
			}
			else if (Little_Mario_Audio_RunSpecail && Little_Mario_Audio_RunSpecail.isPlaying)
			{
				Little_Mario_Audio_RunSpecail.Stop();
			}
		}
	}

	/// <summary>
	/// Unlike the run sounds, step and hit call Play on every request, which restarts the clip each
	/// time.
	/// </summary>
	public void DailyGamePlayStep(bool bPlay){
		if(gameMager.m_bIsSoundOn){
			if (bPlay)
			{
				if (Little_Mario_Audio_Step)
				{
					Little_Mario_Audio_Step.Play();
				}
			}
			else if (Little_Mario_Audio_Step && Little_Mario_Audio_Step.isPlaying)
			{
				Little_Mario_Audio_Step.Stop();
			}
		}
	}

	public void DailyGamePlayHit(bool bPlay){
		if(gameMager.m_bIsSoundOn){
			if (bPlay)
			{
				if (Little_Mario_Audio_Hit)
				{
					Little_Mario_Audio_Hit.Play();
				}
			}
			else if (Little_Mario_Audio_Hit && Little_Mario_Audio_Hit.isPlaying)
			{
				Little_Mario_Audio_Hit.Stop();
			}
		}
	}


	public void PlayStartMachineSound(){
		if(gameMager.m_bIsSoundOn){
			if (Start_Machine_Audio)
			{
				Start_Machine_Audio.Play();
			}
		}
	}



	/// <summary>
	/// The volume is applied on every call, even while playing. Loop is forced on only when the
	/// music starts, so it repeats until StopLobbyBGM or a stop-all call.
	/// </summary>
	public void PlayLobbyBGM(float fVolume = 1.0f)
	{
		if (gameMager.m_bIsSoundOn)
		{
			
			if (LobbyBgAudio)
			{
				LobbyBgAudio.volume = fVolume * ArgsCtrl.Instance.m_fAllMusicVolume;
				if (!LobbyBgAudio.isPlaying)
				{
					LobbyBgAudio.loop = true;
					LobbyBgAudio.Play();
				}
			}
		}
	}

	/// <summary>
	/// Has no sound-switch check, so lobby music can be stopped while sound is off.
	/// </summary>
	public void StopLobbyBGM()
	{
		if (LobbyBgAudio && LobbyBgAudio.isPlaying)
		{
			LobbyBgAudio.Stop ();
		}
	}

	/// <summary>
	/// Reads and writes the flag on the GameManager captured at creation. Setting it only changes
	/// the flag: sounds already playing continue, and the value is not stored until
	/// SaveSoundSetting is called.
	/// </summary>
	public bool SoundSwitch
	{
		get{ return gameMager.m_bIsSoundOn;}
		set{ gameMager.m_bIsSoundOn = value;}
	}

	/// <summary>
	/// Stores the current switch as one of two string values under the sound-setup record key; call
	/// it after changing SoundSwitch to keep the choice.
	/// </summary>
	public void SaveSoundSetting()
	{
		if (gameMager.m_bIsSoundOn)
		{
			LoginData.Instance.SaveLocalFlag(LoginData.Instance.GetRecordString(LoginData.SaveKey.SoundSwitchSetup), "IsTrue");
		}
		else
		{
			LoginData.Instance.SaveLocalFlag(LoginData.Instance.GetRecordString(LoginData.SaveKey.SoundSwitchSetup), "IsFalse");
		}
	}


}
