/// <summary>
/// Which sounds MainGameAudioManager's StopAllSound leaves to end by themselves.
/// </summary>
[System.Serializable]
public class StopAllSoundArgs
{
    /// <summary>
    /// Every flag is false unless set. Because the class is Serializable, each flag can be ticked
    /// in the Inspector of any component that holds an instance.
    /// </summary>
    public bool m_NormalSpinAutomatically;
    public bool m_NormalStopAutomatically;
    public bool m_FreeSpinAutomatically;
    public bool m_FreeStopAutomatically;
    public bool m_SpecialSpinAutomatically;
    public bool m_SpecialStopAutomatically;
    public bool m_FreeResultAutomatically;
    public bool m_TurnFreeAutomatically;
    public bool m_WinAutomatically;
    public bool m_WinLineAutomatically;
    public bool m_WinSymbolAutomatically;
    public bool m_WinWildAutomatically;
    public bool m_DisplayScatterAutomatically;
    public bool m_DisplayBonusAutomatically;
}
