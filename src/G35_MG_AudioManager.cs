/*
 * Plays the main game's music and symbol-win sounds in response to static events raised by
 * MainGameAudioManager, sending every sound request through the shared _BgmMgr. Start subscribes
 * the handlers and OnDestroy removes the same five, so the static events stop referencing this
 * component once it is destroyed. Spin music is guarded by a flag so that repeated stop-sound
 * events start it only once per spin. Symbol 10 is the only symbol whose voice plays after a
 * delay: PlaySymbolWinSound starts a timer, and Update polls it.
 */
using UnityEngine;



public class G35_MG_AudioManager : MonoBehaviour {

	public BgmManager _BgmMgr;
	
	/// <summary>
	/// Seconds to wait before the delayed voice plays; -1 means no timer is running.
	/// </summary>
	private float m_fDelay = -1.0f;
	private float m_fLastTime;
	
	/// <summary>
	/// Set on every symbol win, but Update reads it only after a timer that case 10 alone starts.
	/// </summary>
	private int m_SymbolID;
	private bool m_bIsStop;

	// Use this for initialization
	void Start () 
    {
        MainGameAudioManager.PlayNormalStopSoundEvent += PlayNormalSpinMusic;
        MainGameAudioManager.StopNormalSpinMusicEvent += StopNormalSpinMusic;
        MainGameAudioManager.PlayGeneralWinSoundEvent += PlayGeneralWinSound;
        MainGameAudioManager.PlaySymbolWinSoundEvent += PlaySymbolWinSound;
        MainGameAudioManager.StopAllSoundEvent += StopSymbolWinSound;
	}
	
	// Update is called once per frame
	void Update () 
    {	
		// With the 2 second delay from symbol 10, the voice plays on the first frame after the
		// delay has elapsed. If a different symbol arrives before then, m_SymbolID changes and the
		// timer clears without playing anything.
		if( m_fDelay > 0.0f && Time.time - m_fLastTime > m_fDelay )
		{
			if( m_SymbolID == 10 )
			{
				_BgmMgr.PlayBgm( "Symbol10_Voice" );
			}
			
			m_fDelay = -1.0f;
		}
	}
	
	void OnDisable()
	{
	}
	
	void OnDestroy()
	{
        MainGameAudioManager.PlayNormalStopSoundEvent -= PlayNormalSpinMusic;
        MainGameAudioManager.StopNormalSpinMusicEvent -= StopNormalSpinMusic;
        MainGameAudioManager.PlayGeneralWinSoundEvent -= PlayGeneralWinSound;
        MainGameAudioManager.PlaySymbolWinSoundEvent -= PlaySymbolWinSound;
        MainGameAudioManager.StopAllSoundEvent -= StopSymbolWinSound;
	}
	
	private void Delay( float fDelayTime )
	{
		m_fDelay = fDelayTime;
		m_fLastTime = Time.time;
	}

    /// <summary>
    /// Any win music is stopped first. Spin music starts only while the flag is clear, and only
    /// StopNormalSpinMusic clears it.
    /// </summary>
    public void PlayNormalSpinMusic(object sender, System.EventArgs e)
    {
		if( _BgmMgr.IsPlaying( "WinMusic" ) )
			_BgmMgr.StopBgm( "WinMusic" );
		
		if( !m_bIsStop )
		{
        	_BgmMgr.PlayBgm( "SpinMusic" );
			m_bIsStop = true;
		}
    }

    public void StopNormalSpinMusic(object sender, System.EventArgs e)
    {
        _BgmMgr.StopBgm( "SpinMusic" );
		m_bIsStop = false;
    }

    public void PlayGeneralWinSound(object sender, System.EventArgs e)
	{
        _BgmMgr.PlayBgm( "WinMusic" );
	}
	
    public void PlaySymbolWinSound(object sender, System.EventArgs e)
	{
        // The cast throws if e is not a NumberArgs.
        MainGameAudioManager.NumberArgs args = (MainGameAudioManager.NumberArgs)e;
        int nWinType = args.m_iNumber;

		m_SymbolID = nWinType;
		// Values outside 10–17 play nothing, though m_SymbolID is still updated.
		switch( nWinType )
		{
		case 10:
			_BgmMgr.PlayBgm( "Symbol10" );
			Delay( 2.0f );
			break;
		case 11:
			_BgmMgr.PlayBgm( "Symbol11" );
			_BgmMgr.PlayBgm( "Symbol11_Voice" );
			break;
		case 12:
			_BgmMgr.PlayBgm( "Symbol12" );
			_BgmMgr.PlayBgm( "Symbol12_Voice" );
			break;
		case 13:
			_BgmMgr.PlayBgm( "Symbol13" );
			_BgmMgr.PlayBgm( "Symbol13_Voice" );
			break;
		case 14:
			_BgmMgr.PlayBgm( "Symbol14" );
			_BgmMgr.PlayBgm( "Symbol14_Voice" );
			break;
		case 15:
			_BgmMgr.PlayBgm( "Symbol15" );
			break;
		case 16:
			_BgmMgr.PlayBgm( "Symbol16" );
			break;
		case 17:
			_BgmMgr.PlayBgm( "Symbol17" );
			break;
		}
		
		
	}
	
	
	public void StopSymbolWinSound(object sender, System.EventArgs e)
	{
		_BgmMgr.StopBgmAll();
	}	




}
