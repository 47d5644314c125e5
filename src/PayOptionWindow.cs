using UnityEngine;

/// <summary>
/// The store's payment choice: the Google Play and third-party (web) pay buttons, shown as the
/// server's store settings allow (BuyCtrl's flags).
/// </summary>
public class PayOptionWindow : MonoBehaviour
{
    public static PayOptionWindow Instance = null;

    public GameObject m_GooglePayButton;
    public GameObject m_ThirdPayButton;

    void Awake()
    {
        Instance = this;
        GetServerFlags();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void GetServerFlags()
    {
        if (BuyCtrl.Instance == null)
        {
            return;
        }
        m_GooglePayButton.SetActive(BuyCtrl.Instance.IsShowGooglePayBtn);
        m_ThirdPayButton.SetActive(BuyCtrl.Instance.IsShowThirdPayBtn);
    }
}
