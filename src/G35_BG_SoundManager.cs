/*
 * Plays 2D sound effects listed in a SoundDataEditor on AudioSources taken from a Sound2dPool, and
 * tracks each playing entry in m_soundPlayingList. A play call copies the entry's volume, clip,
 * pan, loop and pitch onto the acquired source and stores that source on the entry itself. Each
 * frame, Update first releases stopped sources back to the pool, then replays queued repeat
 * requests. It then pushes changes of GameManager's global sound flag into every playing source's
 * volume. The list and the pool are created in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SoundDataGenerator;
using System;

//----------------------------------------------
//		聲音管理器
//----------------------------------------------

/// <summary>
/// 聲音管理器
/// </summary>
public class G35_BG_SoundManager : MonoSingleton<G35_BG_SoundManager>
{
	#region Private variables
	private const int SOUND_2D_POOL_NUMBER_INIT = 20;			//音效預存數量
	private const int SOUND_2D_POOL_NUMBER_ADD = 2;				//音效增加數量

	/// <summary>
	/// Holds the library's own SoundData objects, not copies. Because PlaySound removes an entry
	/// before adding it back, each entry appears in the list at most once.
	/// </summary>
	private List<SoundData> m_soundPlayingList;					//音效播放清單

	/// <summary>
	/// Last seen value of GameManager.Instance.m_bIsSoundOn, so Update calls SetMute only when the
	/// global flag actually changes.
	/// </summary>
	private bool _bIsSoundOn = true;

	private List<PlayTimesCounter> m_playTimesCounterList = new List<PlayTimesCounter>();
	#endregion

	#region Public variables
	public SoundDataEditor m_soundData;	//音效資料管理庫
	public int SOUND_2D_POOL_NUMBER_MAX = 60;					//音效最大數量 (Default 60)

	public Sound2dPool m_sound2dPool;							//音效池
	#endregion

	#region Public user methods

	/// <summary>
	/// 取得音效播放清單
	/// </summary>
	public List<SoundData> SoundPlayingList
	{
		get
		{
			return m_soundPlayingList;
		}
	}
	
	/// <summary>
	/// 播放音效
	/// </summary>
	/// <param name="_id">音效辨認編號</param>
	/// <returns>傳回是否成功播放</returns>
	public bool PlaySound( string _id )
	{
		if ( !GameManager.Instance.m_bIsSoundOn )
		{
			return false;
		}

		// Only this lookup trims the id. The other id-based methods compare _id exactly as given
		// against m_soundID.
		SoundData data = this.m_soundData.GetAudioParamByID( _id.Trim() );

		if( !CheckData( data ) )
		{
			return false;
		}

		if( m_sound2dPool == null )
		{
			return false;
		}

		// A null source returns false before any field is set, so the playing list is left
		// untouched.
		AudioSource audioSource = m_sound2dPool.Acquire();

		if( !CheckAudioSource( audioSource ) )
		{
			return false;
		}

		audioSource.volume		= data.m_volume;
		audioSource.clip		= data.m_audioClip;
		audioSource.panStereo	= data.m_panBy2DSound;
		audioSource.loop		= data.m_isLoop;

		audioSource.pitch		= data.m_pitch;
		   
		audioSource.Play();
		// The data entry keeps the source it plays on, so stop, mute and volume calls reach it
		// through this reference; playing the same entry again stops and releases the earlier source first.
		if ( this.m_soundPlayingList.Remove( data ) )
		{
			data.m_audioSource.Stop();
			ReleasePoolResource( data.m_audioSource );
		}
		data.m_audioSource		= audioSource;
		this.m_soundPlayingList.Add(data);

		return true;
	}

	/// <summary>
	///   播放音效
	/// </summary>
	/// <param name="index">音效辨認編號</param>
	/// <returns>傳回是否成功播放</returns>
	public bool PlaySound(int index)
	{
		if (!GameManager.Instance.m_bIsSoundOn)
		{
			return false;
		}

		SoundData data = this.m_soundData.m_soundDataList[index];

		if (!CheckData(data))
		{
			return false;
		}

		if (m_sound2dPool == null)
		{
			return false;
		}

		AudioSource audioSource = m_sound2dPool.Acquire();

		if (!CheckAudioSource(audioSource))
		{
			return false;
		}

		audioSource.volume = data.m_volume;
		audioSource.clip = data.m_audioClip;
		audioSource.panStereo = data.m_panBy2DSound;
		audioSource.loop = data.m_isLoop;

		audioSource.pitch = data.m_pitch;

		audioSource.Play();
		if (this.m_soundPlayingList.Remove(data))
		{
			data.m_audioSource.Stop();
			ReleasePoolResource(data.m_audioSource);
		}
		data.m_audioSource = audioSource;
		this.m_soundPlayingList.Add(data);

		return true;
	}

	/// <summary>
	/// 調整播放中音效的音量
	/// </summary>
	/// <param name="_id">音效辨識編號</param>
	/// <param name="volume">要調整的音量大小</param>
	/// <returns></returns>
	public bool ChangeSoundVolume( string _id, float volume )
	{
		if ( !GameManager.Instance.m_bIsSoundOn )
		{
			return false;
		}

		// The stored volume and the live AudioSource of the first matching entry both change.
		foreach ( SoundData data in this.m_soundPlayingList )
		{
			if ( data.m_soundID == _id )
			{
				// data is the library entry, so the new volume also applies to later PlaySound
				// calls for this id. It is also the value MuteSound and SetMute restore on unmute.
				data.m_volume = volume;
				data.m_audioSource.volume = volume;
				return true;
			}
		}

		// Reached when no playing entry has the id. Nothing is stored, and the method still
		// returns true.
		return true;
	}

	/// <summary>
	/// 停止音效
	/// </summary>
	/// <param name="_id">音效辨認編號</param>
	/// <returns>傳回是否成功</returns>
	public bool StopSound( string _id )
	{
		// Stopping does not remove entries. PlayingListManageUpdate sees the stopped source on the
		// next frame and releases it to the pool.
		IEnumerable<SoundData> targets = this.m_soundPlayingList.Where( data => data.m_soundID == _id );

		if( targets == null )
		{
			return true;
		}

		foreach ( SoundData data in targets )
		{
			if ( data != null )
			{
				data.m_audioSource.Stop();
			}
		}

		return true;
	}

	/// <summary>
	/// 停止音效
	/// </summary>
	/// <param name="_index">音效辨認編號</param>
	/// <returns>傳回是否成功</returns>
	public bool StopSound(int _index)
	{
		SoundData data = this.m_soundData.m_soundDataList[_index];
		if ( !CheckData( data ) )
		{
			return false;
		}

		
		// Stops whatever source the entry last recorded, whether or not the entry is still in the
		// playing list.
		data.m_audioSource.Stop();
		
		return true;
	}

    /// <summary>
    /// 設定音效靜音
    /// </summary>
    /// <param name="_id">音效辨識編號</param>
    /// <param name="isSoundOn">true恢復,false靜音</param>
    /// <returns></returns>
    public bool MuteSound(string _id, bool isSoundOn)
    {
        // Unmuting restores each entry's stored m_volume, including any ChangeSoundVolume change.
        // Muting only zeroes the source volume, so the sound keeps running silently and stays in
        // the list.
        IEnumerable<SoundData> targets = this.m_soundPlayingList.Where(data => data.m_soundID == _id);

        if ( isSoundOn )
        {
            foreach ( SoundData data in targets ) 
            {
                data.m_audioSource.volume = data.m_volume;
            }
        }
        else
        {
            foreach ( SoundData data in targets ) 
            {
                data.m_audioSource.volume = 0;
            }
        }
      
        return true;
    }

	/// <summary>
	/// 設定音效靜音
	/// </summary>
	/// <param name="_index">音效辨識編號</param>
	/// <param name="isSoundOn">true恢復,false靜音</param>
	/// <returns></returns>
	public bool MuteSound(int _index, bool isSoundOn)
	{
		SoundData data = this.m_soundData.m_soundDataList[_index];

		if ( !CheckData( data ) )
		{
			return false;
		}

		if ( isSoundOn )
		{
			data.m_audioSource.volume = data.m_volume;
		}
		else
		{
			data.m_audioSource.volume = 0;
		}

		return true;
	}

	/// <summary>
	/// 設定全部正播放的音效靜音
	/// </summary>
	/// <param name="isSoundOn">布林值,true 為全開</param>
	public void SetMute(bool isSoundOn)
	{
        // Called from Update when the global flag flips. Turning sound off silences running sounds
        // without stopping them; turning it on restores their stored volumes.
        if (isSoundOn)
        {
            foreach (SoundData data in this.m_soundPlayingList )
            {
                data.m_audioSource.volume = data.m_volume;
            }
        }
        else 
        {
            foreach ( SoundData data in this.m_soundPlayingList )
            {
                data.m_audioSource.volume = 0;
            }
        }
	}

	/// <summary>
	/// 指定音效播放次數 
	/// </summary>
	/// <param name="_id">音效編號</param>
	/// <param name="_num">指定播放的次數</param>
	public bool PlaySoundByNum ( string _id, int _num)
	{
		if ( !GameManager.Instance.m_bIsSoundOn )
		{
			return false;
		}

		// Only queues the request; nothing plays in this call. PlayingTimesUpdate starts the id on
		// each frame it is absent from the playing list.
		m_playTimesCounterList.Add( new PlayTimesCounter( _id, _num ) );
		return true;
	}

	/// <summary>
	/// 檢查正在播放中的sound
	/// </summary>
	/// <param name="_id">音效辨識編號</param>
	/// <returns> TRUE : Is Playing </returns>
	public bool IsPlaying( string _id )
	{
		// Tests membership in the playing list, not AudioSource.isPlaying. A sound stopped with
		// StopSound counts as playing until the next sweep removes it.
		foreach ( SoundData data in this.m_soundPlayingList )
		{
			if ( data.m_soundID == _id ) 
			{
				return true;
			}
		}

		return false;
	}
	#endregion

	//-------------------------------------------------------
	//						私有方法
	//-------------------------------------------------------
	#region Private methods
	private bool CheckData( SoundData data )
	{
		if ( data == null )
		{
			return false;
		}
		return true;
	}

	private bool CheckAudioSource( AudioSource audioSource )
	{
		if ( audioSource == null ) 
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 摧毀時清除池中的音效
	/// </summary>
	private void OnDestroy() 
	{
		// Only entries whose source is null or already stopped are released and removed here. The
		// pool's Sound2dPoolFile object is destroyed afterwards.
		for ( int i = 0; i < this.m_soundPlayingList.Count; i ++ ) 
		{
			AudioSource asource = this.m_soundPlayingList[ i ].m_audioSource;

			if ( asource == null || asource.isPlaying == false ) 
			{
				this.ReleasePoolResource( this.m_soundPlayingList[ i ].m_audioSource);
				this.m_soundPlayingList.RemoveAt( i );
				i --;
			}
		}
		
		UnityEngine.Object.Destroy(m_sound2dPool.Sound2dPoolFile);
	}
	#endregion

	private void Start() 
	{
		// PlaySound and both Update passes use this list and the pool, so they depend on Start
		// having run.
		this.m_soundPlayingList = new List< SoundData >();

		this.Create2DPool();

		if (m_soundData == null)
		{
			m_soundData = new SoundDataEditor();
		}

		// Seeding the cache here means SetMute runs only for flag changes that happen after Start.
		_bIsSoundOn = GameManager.Instance.m_bIsSoundOn;
	}

	private void Update()
	{
		// The sweep runs first, so sounds that finished this frame are out of the list before the
		// repeat pass checks IsPlaying.
		this.PlayingListManageUpdate();
		this.PlayingTimesUpdate();

        // 播放設置音效開關
		if ( GameManager.Instance.m_bIsSoundOn != _bIsSoundOn )
		{
			_bIsSoundOn = GameManager.Instance.m_bIsSoundOn;
			this.SetMute( _bIsSoundOn );
		}
    }

	/// <summary>
	/// 正在播放中的清單管理
	/// </summary>
	private void PlayingListManageUpdate()
	{
		// Example: with [A stopped, B playing], i = 0 releases and removes A, and B shifts to
		// index 0. The i-- makes the next iteration check index 0 again, so B is not skipped.
		for (int i = 0; i < this.m_soundPlayingList.Count; i ++) 
		{
			AudioSource asource = this.m_soundPlayingList[ i ].m_audioSource;

			if ( asource == null || asource.isPlaying == false ) 
			{
				ReleasePoolResource( this.m_soundPlayingList[ i ].m_audioSource );
				this.m_soundPlayingList.RemoveAt( i );
				i --;
			}
		}
	}

	/// <summary>
	/// 播放次數 Update
	/// </summary>
	private void PlayingTimesUpdate()
	{
		for ( int i = 0; i < m_playTimesCounterList.Count; i ++ )
		{
			// A counter is dropped once m_playTimesNow equals m_playTimesAll. m_playTimesNow rises
			// by one per attempt even when PlaySound returns false, for instance after the global
			// flag turns off.
			if ( m_playTimesCounterList[ i ].m_playTimesAll != m_playTimesCounterList[ i ].m_playTimesNow )
			{
				string id = m_playTimesCounterList[ i ].m_soundId;
				if ( !this.IsPlaying( id ) ) 
				{
					this.PlaySound( id );
					m_playTimesCounterList[ i ].m_playTimesNow ++;
				}
			}
			else
			{
				m_playTimesCounterList.RemoveAt( i );
			}
		}
	}
	
	private void Create2DPool() 
	{
		// Passes the initial count (20), the step (2) and the Inspector-adjustable maximum
		// (default 60) to the pool constructor.
		m_sound2dPool = new Sound2dPool( SOUND_2D_POOL_NUMBER_INIT, SOUND_2D_POOL_NUMBER_ADD, SOUND_2D_POOL_NUMBER_MAX );
	}

	/// <summary>
	/// AudioSource 釋放
	/// </summary>
	/// <param name="As"></param>
	private void ReleasePoolResource( AudioSource As )
	{
		m_sound2dPool.Release( As );
	}
}
