using UnityEngine;

/// <summary>
/// The EXP bar of the player box (top bar): bar and "exp / max" text. setCurrentExpBar shows the
/// player's current EXP at once (after a level-up). Instance is the one on screen.
/// </summary>
public class ExpBarNumberAnimation : MonoBehaviour
{
    public static ExpBarNumberAnimation Instance;

    public UISlider m_ExpBar;
    public UILabel m_ExpLabel;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void setCurrentExpBar()
    {
        PlayerData Player = PlayerData.Instance;
        // A max of -1 or less marks the top level: the bar stays full.
        float fValue = Player.m_dExpMax > 0 ? (float)(Player.m_dExpNum / Player.m_dExpMax) : 1f;
        if (m_ExpBar != null)
        {
            m_ExpBar.value = Mathf.Clamp01(fValue);
        }
        if (m_ExpLabel != null)
        {
            m_ExpLabel.text = Player.m_dExpMax > 0
                ? string.Format("{0} / {1}", Player.m_dExpNum.ToString("N0"), Player.m_dExpMax.ToString("N0"))
                : Player.m_dExpNum.ToString("N0");
        }
    }
}
