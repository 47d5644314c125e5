/*
 * Plays a per-symbol win sound through _BgmMgr when MainGameAudioManager raises its symbol-win
 * event, and stops all of them on its stop-all event. The handlers are attached only while this
 * object is enabled.
 */
using UnityEngine;
using System;

public class G34_SymbolSoundControl : MonoBehaviour
{
    public BgmManager _BgmMgr;

    void OnEnable ()
    {
        MainGameAudioManager.PlaySymbolWinSoundEvent += this.PlaySymbolWinSound;
        MainGameAudioManager.StopAllSoundEvent += this.StopSymbolWinSound;
    }

    /// <summary>
    /// Unsubscribes on disable and subscribes again in OnEnable when the object is re-enabled.
    /// </summary>
    void OnDisable ()
    {
        MainGameAudioManager.PlaySymbolWinSoundEvent -= this.PlaySymbolWinSound;
        MainGameAudioManager.StopAllSoundEvent -= this.StopSymbolWinSound;
    }

    public void PlaySymbolWinSound (object sender, EventArgs e) {
        // The event args must be NumberArgs; the cast throws for any other type.
        MainGameAudioManager.NumberArgs nArg = (MainGameAudioManager.NumberArgs)e;
        int nSymbolID = nArg.m_iNumber;

        // Symbol 1 plays the wild sound and symbols 10 to 14 play their own clips; for example, 12
        // plays "SYMBOL12". Any other id plays nothing.
        switch (nSymbolID)
        {
            case 1:
                this._BgmMgr.PlayBgm ("SYMBOL_Wild");
                break;
            case 10:
                this._BgmMgr.PlayBgm ("SYMBOL10");
                break;
            case 11:
                this._BgmMgr.PlayBgm ("SYMBOL11");
                break;
            case 12:
                this._BgmMgr.PlayBgm ("SYMBOL12");
                break;
            case 13:
                this._BgmMgr.PlayBgm ("SYMBOL13");
                break;
            case 14:
                this._BgmMgr.PlayBgm ("SYMBOL14");
                break;
        }
    }

    public void StopSymbolWinSound (object sender, EventArgs e) {
        // Stops every clip on _BgmMgr, not only the symbol sounds.
        this._BgmMgr.StopBgmAll ();
    }

}
