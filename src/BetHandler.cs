using UnityEngine;

/// <summary>
/// The bet buttons beside the control bar; they follow the spin buttons.
/// </summary>
public class BetHandler : MonoBehaviour
{
    public static BetHandler Instance;

    public UIComboButton[] m_Buttons = new UIComboButton[0];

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

    public void SetButtonEnble(bool bEnable)
    {
        foreach (UIComboButton button in m_Buttons)
        {
            if (button != null)
            {
                button.isEnabled = bEnable;
            }
        }
    }
}
