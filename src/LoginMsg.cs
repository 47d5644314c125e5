using UnityEngine;

/// <summary>
/// The login panel of the company account (DALVEREX): account and password fields with login and
/// register buttons, the error shown beside them, and the loading circle while a login runs.
/// </summary>
public class LoginMsg : MonoBehaviour
{
    public static LoginMsg Instance = null;

    public GameObject m_IGSIDLoginPanel;
    public UIInput m_AccountInput;
    public UIInput m_PasswordInput;
    public UILabel m_ErrorTopic;
    public UILabel m_ErrorContent;
    public GameObject m_LoadingCircle;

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

    public void ShowLoginPanel()
    {
        SetError(string.Empty, string.Empty);
        m_IGSIDLoginPanel.SetActive(true);
    }

    /// <summary>The panel's login button: logs in with the account typed.</summary>
    public void PushLoginBtnUIEvent()
    {
        if (IGSIDLogin.Instance == null || m_AccountInput == null || m_PasswordInput == null)
        {
            return;
        }
        ShowLoadingCircle(true, 30f);
        IGSIDLogin.Instance.DALVEREXLogin(m_AccountInput.value, m_PasswordInput.value);
    }

    /// <summary>The panel's register button: registers the account typed.</summary>
    public void PushRegisterBtnUIEvent()
    {
        if (m_AccountInput == null)
        {
            return;
        }
        ShowLoadingCircle(true, 30f);
        IGSIDLogin.Instance.DALVEREXRegister(m_AccountInput.value, m_PasswordInput.value);
    }

    /// <summary>A failed login or register, shown on the open panel.</summary>
    public void ShowError(string sTopic, string sMsg)
    {
        ShowLoadingCircle(false, 0f);
        SetError(sTopic, sMsg);
    }

    /// <summary>A failed login with the panel closed: the guest-or-Facebook choice comes up.</summary>
    public void ShowLoginFailMsg()
    {
        ShowLoadingCircle(false, 0f);
        SystemMessageControl.SystemGuestOrFacebookMsgShow(GameObject.FindGameObjectWithTag("Message"), true);
    }

    /// <summary>Shows or hides the loading circle; a shown one counts as a loading wait of that many seconds.</summary>
    public void ShowLoadingCircle(bool bIsShow, float fTimeOut)
    {
        m_LoadingCircle.SetActive(bIsShow);
        if (bIsShow)
        {
            NetworkForDisconnect.setLoading(fTimeOut);
        }
        else
        {
            NetworkForDisconnect.cancelLoading();
        }
    }

    private void SetError(string sTopic, string sMsg)
    {
        m_ErrorTopic.text = sTopic;
        m_ErrorContent.text = sMsg;
    }
}
