using UnityEngine;

/// <summary>
/// The sale button of a special offer in the game's control bar; it follows the spin buttons.
/// </summary>
public class SpecialOfferOnSaleControl : MonoBehaviour
{
    public static SpecialOfferOnSaleControl Instance;

    public UIComboButton m_SaleButton;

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

    public void SetSaleButtonEnble(bool bEnable)
    {
        if (m_SaleButton != null)
        {
            m_SaleButton.isEnabled = bEnable;
        }
    }
}
