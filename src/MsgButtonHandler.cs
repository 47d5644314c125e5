using UnityEngine;

/// <summary>
/// The component of a system message box (SystemMessageControl): its topic, content and reward
/// texts and its OK and close buttons. The OK button does what the box was opened for
/// (PushBtnEventType), then closes it.
/// </summary>
public class MsgButtonHandler : MonoBehaviour
{
    public UILabel m_TopicText;
    public UILabel m_ContentText;
    public UILabel m_RewardText;
    public UILabel m_OKButtonText;
    public GameObject m_OKButton;
    public GameObject m_OKButtonBG;
    public GameObject m_CloseButton;
    /// <summary>Items shown beside the content (icons); SetItemActiveAndContentPos shows one.</summary>
    public GameObject[] m_Items;

    /// <summary>Width added to a button for its text when the background follows the text.</summary>
    public float m_fBtnTextExtendWidth = 0f;

    [SerializeField]
    protected PushBtnEventType m_PushBtnEventType = PushBtnEventType.NONE;
    protected PromoMsg m_PromoData;

    public void setPushBtnEventType(PushBtnEventType vPushBtnEventType)
    {
        m_PushBtnEventType = vPushBtnEventType;
    }

    public void SetTopicText(string sTopic, bool bIsChangeBGSize)
    {
        SetText(m_TopicText, sTopic);
    }

    /// <summary>The content text; the topic and reward labels show or hide with the flags.</summary>
    public void SetContent(string sContent, bool bIsChangeBGSize, bool bIsShowTopic, bool bIsShowReward)
    {
        SetText(m_ContentText, sContent);
        m_TopicText.gameObject.SetActive(bIsShowTopic || !string.IsNullOrEmpty(m_TopicText.text));
        m_RewardText.gameObject.SetActive(bIsShowReward);
    }

    public void SetContentByID(Txt pMsgID)
    {
        SetContent(MultLang.GetText(pMsgID), false, false, false);
    }

    public void SetOKButtonText(string sText, bool bIsChangeBGSize)
    {
        SetText(m_OKButtonText, sText);
    }

    public void SetButtonShow(bool bIsShow)
    {
        m_OKButton.SetActive(bIsShow);
    }

    public void SetClosedButtonShow(bool bIsShow)
    {
        m_CloseButton.SetActive(bIsShow);
    }

    /// <summary>Shows the item of that index beside the content (the others are hidden).</summary>
    public void SetItemActiveAndContentPos(int iItemIndex)
    {
        for (int i = 0; i < m_Items.Length; i++)
        {
            if (m_Items[i] != null)
                m_Items[i].SetActive(i == iItemIndex);
        }
    }

    public void SetPromoID(PromoMsg promoData)
    {
        m_PromoData = promoData;
    }

    public void SetNewsData(PromoMsg promoData)
    {
        NewsMsg newsData = promoData as NewsMsg;
        SetTopicText(newsData.m_sTitle, false);
        SetContent(newsData.m_sContent, false, true, false);
        if (!string.IsNullOrEmpty(newsData.m_sOKBtnText))
            SetOKButtonText(newsData.m_sOKBtnText, false);
    }

    public void SetRewardData(PromoMsg promoData)
    {
        m_PromoData = promoData;
        RewardMsg rewardData = promoData as RewardMsg;
        SetTopicText(rewardData.m_sTopic, false);
        SetContent(rewardData.m_sContent, false, true, !string.IsNullOrEmpty(rewardData.m_sReward));
        SetText(m_RewardText, rewardData.m_sReward);
        if (!string.IsNullOrEmpty(rewardData.m_sOKBtnText))
            SetOKButtonText(rewardData.m_sOKBtnText, false);
    }

    public void SetSMSOrderData(PromoMsg promoData)
    {
        SetRewardData(promoData);
    }

    /// <summary>A decoration given by a friend: who gave it and the message.</summary>
    public void SetDecorateInfo(PromoMsg promoData)
    {
        m_PromoData = promoData;
        RewardMsg rewardData = promoData as RewardMsg;
        if (rewardData == null)
            return;
        SetTopicText(rewardData.m_sDecorateGiverNickName, false);
        SetContent(rewardData.m_sDecorateMessage, false, true, true);
        SetText(m_RewardText, rewardData.m_sDecorateDecoName);
    }

    /// <summary>Sizes a label as the lobby's text set gives for the text.</summary>
    protected void SetWidgetSizeForMutiLanguageTxt(UIWidget widget, MultLangSet set, Txt txt)
    {
        MultLang.SetWidgetSize(widget, set, MultLang.WidgetType.Label, (int)txt);
    }

    /// <summary>The OK button: the box's action, then the box closes.</summary>
    public void PushOKBtnUIEvent()
    {
        PlayBtnSound();
        CloseEvent();
        DoPushBtnEvent(m_PushBtnEventType);
    }

    public void ClickCloseButton()
    {
        PlayBtnSound();
        CloseEvent();
    }

    protected void DoPushBtnEvent(PushBtnEventType vEvent)
    {
        GameManager gameManager = GameManager.Instance;
        switch (vEvent)
        {
            case PushBtnEventType.BackToLobby:
                gameManager.LoadPassSceneToLobby();
                break;
            case PushBtnEventType.BackToPKLobby:
                gameManager.LoadPassSceneToPKLobby();
                break;
            case PushBtnEventType.BackToTourLobby:
            case PushBtnEventType.ReloadTourRoom:
                gameManager.LoadPassSceneToTournament();
                break;
            case PushBtnEventType.ReconnetAndBackToLobby:
                NetworkForDisconnect.DoReconnt(LoginType.Default);
                break;
            case PushBtnEventType.UpdateMoney:
            case PushBtnEventType.UpdateMoneyLoud:
            case PushBtnEventType.UpdateTicketLoud:
                NetworkConnt.Instance.sendGetUserInfo();
                break;
            case PushBtnEventType.ExitApp:
                Application.Quit();
                break;
        }
    }

    protected void PlayBtnSound()
    {
        if (MainGameAudioManager.Instance != null)
            MainGameAudioManager.Instance.PlayDoUISound(true);
    }

    protected void CloseEvent()
    {
        // The lobby holds its next pop-up while one is in front (LobbyHost.ShowOneNewsMsg set it).
        if (LobbyHostAgent.Instance.GetIsSomethingShowInFront())
            LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        SystemMessageControl.SystemMsgHide(true);
    }

    private static void SetText(UILabel label, string sText)
    {
        label.text = sText;
    }
}
