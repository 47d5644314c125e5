using UnityEngine;

/// <summary>
/// Gives the parts outside the reels (tournaments, features) a view of the main game's award
/// state: whether the main game is idle, whether a win effect is playing, and which mode it plays.
/// </summary>
public class NewAwardProcessCtrl : MonoBehaviour
{
    public enum PlayMode
    {
        Normal,
        FreeGame,
        FeverGame
    }

    public static NewAwardProcessCtrl Instance;

    public AwardDisplayControl m_AwardController;
    public InputHandler m_InputController;
    public EffectManager m_EffectController;
    public PlayMode GameMode = PlayMode.Normal;

    /// <summary>
    /// A special award (a win effect) starts.
    /// </summary>
    public event System.Action OnSpecialAwardStart;

    private bool m_bWasEffectPlaying;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        bool bPlaying = IsWinEffectPlaying();
        if (bPlaying && !m_bWasEffectPlaying && OnSpecialAwardStart != null)
        {
            OnSpecialAwardStart();
        }
        m_bWasEffectPlaying = bPlaying;
    }

    public bool IsMainGameIdle()
    {
        return MainGameAgent.Instance.getMainGameHostInstance().IsReadyToSpin();
    }

    public bool IsWinEffectPlaying()
    {
        return m_EffectController.IsEffectPlaying();
    }
}
