/*
 * Plays, stops, fades and mutes a fixed set of background-music tracks, each an
 * inspector-configured entry pairing an AudioSource with a TweenVolume, a default volume and an
 * id. Callers pick a track by id string, by array index or through the LoopMusic enum, which maps
 * to an id by its name. Play requests are dropped while GameManager's sound flag is off, but stop
 * requests are not. Update polls that flag each frame and, when it flips, sets every track to its
 * default volume or to zero.
 */
using System;
using System.Linq;
using UnityEngine;

//여러개의 BGM을 재생해줌.

[AddComponentMenu( "GameHelper/BgmManager" )]
public class BgmManager : MonoSingleton<BgmManager>
{
	[Serializable]
	public class AudioBgmParam
	{
		/// <summary>
		/// Every method dereferences this and m_tweenVolume without a null check, so both must be
		/// assigned before any call.
		/// </summary>
		[HideInInspector]
		public AudioSource	m_audioSource;

		[HideInInspector]
		public TweenVolume	m_tweenVolume;

		/// <summary>
		/// Volume restored by Reset, ResetAll and every unmute path; muting writes 0 to the source
		/// instead of changing this value.
		/// </summary>
		public float		m_volumeDefault;

		public string		m_id = "bgm_01";
		public string		m_note = "wtire somthing ...";
	}

	public AudioBgmParam[]	m_bgmAudioParamArray;

	/// <summary>
	/// Looping cues (Easter_RainbowCover): each plays the entry whose id is its name; None plays nothing.
	/// </summary>
	public enum LoopMusic { None, FEVER_LOCK_UP, FEVER_LOCK_RIGHT, FEVER_LOCK_DOWN, FEVER_LOCK_LEFT, FEVER_LockWheel }

	/// <summary>
	/// Sets looping on the first entry whose id equals the enum name, then plays it. The loop flag
	/// is set even when sound is off and PlayBgm returns early, and nothing in this class sets it
	/// back to false.
	/// </summary>
	public void LoopPlayBgm( LoopMusic _music )
	{
		if( _music == LoopMusic.None )
			return;

		foreach( var bgm in m_bgmAudioParamArray )
		{
			if( bgm.m_id == _music.ToString() )
			{
				bgm.m_audioSource.loop = true;
				break;
			}
		}
		PlayBgm( _music.ToString() );
	}

	public void StopBgm( LoopMusic _music )
	{
		if( _music != LoopMusic.None )
			StopBgm( _music.ToString() );
	}

	/// <summary>
	/// Last seen value of GameManager's sound flag; Update compares against it so SetMute runs only
	/// on a change, not every frame.
	/// </summary>
	private bool	_bIsSoundOn = true;
	
	///////////////////////////////////////////////////////////////////////////////
	
	public void PlayBgmAll()
	{
		if( !GameManager.Instance.m_bIsSoundOn )
			return;

		foreach( var bgm in m_bgmAudioParamArray )
		{
			bgm.m_audioSource.enabled = true;
			bgm.m_audioSource.Play();
		}
	}
	
	//	-----------------------------------------------------------------------
	
	public void StopBgmAll()
	{
		foreach( var bgm in m_bgmAudioParamArray )
		{
			bgm.m_audioSource.Stop();
		}
	}
	
	//	-----------------------------------------------------------------------
	
	public void PlayBgmAll( string _id )
	{
		if( !GameManager.Instance.m_bIsSoundOn )
			return;

		// Unlike PlayBgm(string), this acts on every entry that shares the id, not just the first.
		var bgms = m_bgmAudioParamArray.Where(param => param.m_id == _id);
		foreach( var bgm in bgms )
		{
			bgm.m_audioSource.enabled = true;
			bgm.m_audioSource.Play();
		}
	}
	
	//	-----------------------------------------------------------------------
	
	public void StopBgmAll( string _id )
	{
		var bgms = m_bgmAudioParamArray.Where(param => param.m_id == _id);
		foreach( var bgm in bgms )
		{
			bgm.m_audioSource.Stop();
		}
	}
	
	//	-----------------------------------------------------------------------
	
	public void PlayBgm( string _id )
	{
		// Only the first entry with a matching id is played; later duplicates are ignored.
		if( !GameManager.Instance.m_bIsSoundOn )
			return;

		foreach( var bgm in m_bgmAudioParamArray )
		{
			if( bgm.m_id == _id )
			{
				bgm.m_audioSource.enabled = true;
				bgm.m_audioSource.Play();
				break;
			}
		}
	}
	
	//	-----------------------------------------------------------------------
	
	public void StopBgm( string _id )
	{
		foreach( var bgm in m_bgmAudioParamArray )
		{
			if( bgm.m_id == _id )
			{
				bgm.m_audioSource.Stop();
				break;
			}
		}
	}
	
	//	-----------------------------------------------------------------------
	
	public void PlayBgm( int _index )
	{
		if( !GameManager.Instance.m_bIsSoundOn )
			return;

		// An out-of-range index throws IndexOutOfRangeException; the index methods do no bounds
		// check.
		m_bgmAudioParamArray[_index].m_audioSource.enabled = true;
		m_bgmAudioParamArray[_index].m_audioSource.Play();
	}
	
	//	-----------------------------------------------------------------------
	
	public void StopBgm( int _index )
	{
		m_bgmAudioParamArray[_index].m_audioSource.Stop();
	}
	
	//	-----------------------------------------------------------------------
	
	public void StartTweenVolume( string _id, float _from, float _to, float _duration, UITweener.Style _style = UITweener.Style.Once )
	{
		foreach( var bgm in m_bgmAudioParamArray )
		{
			if( bgm.m_id == _id )
			{
				bgm.m_tweenVolume.Reset();
				bgm.m_tweenVolume.enabled = true;
				bgm.m_tweenVolume.duration	= _duration;
				bgm.m_tweenVolume.from		= _from;
				bgm.m_tweenVolume.to		= _to;
				bgm.m_tweenVolume.style		= _style;
				break;
			}
		}
	}
	/// <summary>
	/// Starts the fade from the source's current volume, so an interrupted fade continues smoothly:
	/// at volume 0.4 with _to 0 it runs from 0.4 to 0.
	/// </summary>
	public void StartTweenVolume( string _id, float _to, float _duration, UITweener.Style _style = UITweener.Style.Once )
	{
		foreach( var bgm in m_bgmAudioParamArray )
		{
			if( bgm.m_id == _id )
			{
				bgm.m_tweenVolume.Reset();
				bgm.m_tweenVolume.enabled = true;
				bgm.m_tweenVolume.duration	= _duration;
				bgm.m_tweenVolume.from		= bgm.m_audioSource.volume;
				bgm.m_tweenVolume.to		= _to;
				bgm.m_tweenVolume.style		= _style;
				break;
			}
		}
	}
	
	//	-----------------------------------------------------------------------
	
	public void Reset( string _id )
	{
		foreach( var bgm in m_bgmAudioParamArray )
		{
			if( bgm.m_id == _id )
			{
				// Volume is restored directly because resetting the tween alone does not write the
				// default back to the source.
				bgm.m_audioSource.volume = bgm.m_volumeDefault;
				bgm.m_tweenVolume.Reset();
				break;
			}
		}
	}
	
	//	-----------------------------------------------------------------------
	
	public void ResetAll()
	{
		foreach( var bgm in m_bgmAudioParamArray )
		{
			bgm.m_audioSource.volume = bgm.m_volumeDefault;
			bgm.m_tweenVolume.Reset();
		}
	}
	
	//	-----------------------------------------------------------------------
	
	public bool IsPlaying( string _id )
	{
		foreach( var bgm in m_bgmAudioParamArray )
		{
			if( bgm.m_id == _id )
			{
				return bgm.m_audioSource.isPlaying;
			}
		}
		
		// Unknown ids report false, as do tracks that exist but are stopped.
		return false;
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	public bool MuteSound( string _id, bool isSoundOn )
	{
		// Acts on all entries with the id; the result is always true, whether or not any entry
		// matched.
		var setmuteSound = m_bgmAudioParamArray.Where( param => param.m_id == _id );
		if( isSoundOn )
		{
			foreach( var mute in setmuteSound )
			{
				mute.m_audioSource.volume = mute.m_volumeDefault;
			}
		}
		else
		{
			foreach( var mute in setmuteSound )
			{
				mute.m_audioSource.volume = 0;
			}
		}
		return true;
	}
	
	//	-----------------------------------------------------------------------
	
	public bool MuteSound( int _index, bool isSoundOn )
	{
		if( isSoundOn )
		{
			m_bgmAudioParamArray[_index].m_audioSource.volume = m_bgmAudioParamArray[_index].m_volumeDefault;
		}
		else
		{
			m_bgmAudioParamArray[_index].m_audioSource.volume = 0;
		}

		return true;
	}
	
	//	-----------------------------------------------------------------------
	
	public void SetMute( bool isSoundOn )
	{
		if( isSoundOn )
		{
			for( int i = 0; i < m_bgmAudioParamArray.Length; ++i )
			{
				m_bgmAudioParamArray[i].m_audioSource.volume = m_bgmAudioParamArray[i].m_volumeDefault;
			}
		}
		else
		{
			for( int i = 0; i < m_bgmAudioParamArray.Length; ++i )
			{
				m_bgmAudioParamArray[i].m_audioSource.volume = 0;
			}
		}
	}
	
	
	//	-----------------------------------------------------------------------
	
	public AudioSource GetAudioSource( int _index )
	{
		return m_bgmAudioParamArray[_index].m_audioSource;
	}

	
	//	-----------------------------------------------------------------------


	private void Start()
	{
		// Caching the flag here keeps the first Update from calling SetMute when nothing has
		// changed.
		_bIsSoundOn = GameManager.Instance.m_bIsSoundOn;
	}
	
	//	-----------------------------------------------------------------------
	
	void Update()
	{
		if( GameManager.Instance.m_bIsSoundOn != _bIsSoundOn )
		{
			_bIsSoundOn = GameManager.Instance.m_bIsSoundOn;
			SetMute( _bIsSoundOn );
		}
	}	
}
