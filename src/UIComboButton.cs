using UnityEngine;

/// <summary>
/// A button of the main-game control bar (spin, bet, lines, props). Disabled, it takes no click;
/// in check mode (the props button) it shows its chosen state.
/// </summary>
public class UIComboButton : MonoBehaviour
{
    public UISprite m_Background;
    public string m_NormalSprite;
    public string m_DisabledSprite;
    public GameObject m_CheckMark;

    private bool m_bIsEnabled = true;
    private bool m_bCheckMode;

    public bool isEnabled
    {
        get { return m_bIsEnabled; }
        set
        {
            m_bIsEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            if (m_Background != null && !string.IsNullOrEmpty(m_DisabledSprite))
            {
                m_Background.spriteName = value ? m_NormalSprite : m_DisabledSprite;
            }
        }
    }

    public void SetCheckMode(bool bCheckMode)
    {
        m_bCheckMode = bCheckMode;
        handleFG();
    }

    /// <summary>
    /// Shows the check mark of the chosen prop in check mode.
    /// </summary>
    public void handleFG()
    {
        m_CheckMark.SetActive(m_bCheckMode && GameData.Instance.getPropsIndex() != PropsInfo.PropsType.Default);
    }
}
