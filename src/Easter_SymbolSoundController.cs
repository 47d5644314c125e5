/*
 * Plays a named win sound for the winning symbol number carried by MainGameAudioManager's
 * symbol-win event, and stops all BgmManager sounds on the stop-all event.
 */
using UnityEngine;

public class Easter_SymbolSoundController : MonoBehaviour
{
	public BgmManager _BgmMgr;

	// Use this for initialization
	void OnEnable ()
	{
		MainGameAudioManager.PlaySymbolWinSoundEvent += PlaySymbolWinSound;
		MainGameAudioManager.StopAllSoundEvent += StopSymbolWinSound;
	}

	void OnDisable()
	{
		MainGameAudioManager.PlaySymbolWinSoundEvent -= PlaySymbolWinSound;
		MainGameAudioManager.StopAllSoundEvent -= StopSymbolWinSound;
	}
	
	public void PlaySymbolWinSound(object sender, System.EventArgs e)
	{
		// The cast expects the event to pass NumberArgs. Symbol numbers other than 1, 10, 11 and
		// 12 play nothing.
		MainGameAudioManager.NumberArgs args = (MainGameAudioManager.NumberArgs)e;
		int iWinSymbol = args.m_iNumber;

		switch( iWinSymbol )
		{
			case 1:
				_BgmMgr.PlayBgm("SYMBOL_Wild");
			break;
			case 4:
				
				break;
			case 10:
				_BgmMgr.PlayBgm("SYMBOL_Sheep");
				break;
			case 11:
				_BgmMgr.PlayBgm("SYMBOL_Chick");
				break;
			case 12:
				_BgmMgr.PlayBgm("SYMBOL_Butterfly");
				break;
		}
	}
	
	public void StopSymbolWinSound(object sender, System.EventArgs e)
	{
		_BgmMgr.StopBgmAll();
	}
}
