/*
 * Plays a named sound from the BGM manager when the main game raises its symbol-win event, and
 * stops them all on its stop event. The handlers are subscribed to static events only while this
 * object is enabled.
 */
using UnityEngine;

public class Wedding_SymbolSoundController : MonoBehaviour
{
    public BgmManager _BgmMgr;

    void OnEnable()
    {
        // Removal in OnDisable works because a new delegate on the same instance and method
        // compares equal to the one added here.
        MainGameAudioManager.PlaySymbolWinSoundEvent += new System.EventHandler(PlaySymbolWinSound);
        MainGameAudioManager.StopAllSoundEvent += new System.EventHandler(StopSymbolWinSound);
    }
    
    /// <summary>
    /// The handlers are added in OnEnable and removed in OnDisable, so re-enabling the object adds
    /// them again.
    /// </summary>
    void OnDisable()
    {
        MainGameAudioManager.PlaySymbolWinSoundEvent -= new System.EventHandler(PlaySymbolWinSound);
        MainGameAudioManager.StopAllSoundEvent -= new System.EventHandler(StopSymbolWinSound);
    }

    public void PlaySymbolWinSound(object sender, System.EventArgs e)
    {
        // The cast expects MainGameAudioManager.NumberArgs; any other EventArgs type throws
        // InvalidCastException here.
        MainGameAudioManager.NumberArgs arg = (MainGameAudioManager.NumberArgs)e;
        int nNumber = arg.m_iNumber;
        // Only numbers 1, 4, 5 and 10 to 13 have a sound; any other number plays nothing.
        switch (nNumber)
        {
            case 1://WILD_Feature
                _BgmMgr.PlayBgm("WILD_Feature");
                break;
            case 4://WILD_Woman
                _BgmMgr.PlayBgm("WILD_Woman");
                break;
            case 5://WILD_Man
                _BgmMgr.PlayBgm("WILD_Man");
                break;
            case 10://SYMBOL_Boy
                _BgmMgr.PlayBgm("SYMBOL_Boy");
                break;
            case 11://SYMBOL_Girl
                _BgmMgr.PlayBgm("SYMBOL_Girl");
                break;
            case 12://SYMBOL_Car
                _BgmMgr.PlayBgm("SYMBOL_Car");
                break;
            case 13://SYMBOL_Ring
                _BgmMgr.PlayBgm("SYMBOL_Ring");
                break;
        }
    }

    public void StopSymbolWinSound(object sender, System.EventArgs e)
    {
        _BgmMgr.StopBgmAll();
    }
}
