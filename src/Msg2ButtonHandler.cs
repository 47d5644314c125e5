using UnityEngine;

/// <summary>
/// A system message box with two choices (OK and NO) and an optional close button, such as the
/// app-update prompt and the guest-or-Facebook login prompt.
/// </summary>
public class Msg2ButtonHandler : MsgButtonHandler
{
    public GameObject m_NOButton;
    public UILabel m_NOButtonText;

    public void SetNOButtonText(string sText, bool bIsChangeBGSize)
    {
        m_NOButtonText.text = sText;
    }

    public void setIsShowClose(bool bIsShowClose)
    {
        SetClosedButtonShow(bIsShowClose);
    }

    /// <summary>The NO button closes the box.</summary>
    public void PushNOBtnUIEvent()
    {
        PlayBtnSound();
        CloseEvent();
    }
}
