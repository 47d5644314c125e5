/*
 * Shows one received gift in the social gift list and moves it through three states kept in
 * m_Data: not collected (collect button), collected but not sent back (gift-back button), and
 * finished (no button, with an optional status label). Init sets the picture, the trimmed sender
 * name, the message and the buttons from that state. A button press hides both buttons through
 * SetHandling and asks GiftCollectUI to collect or return the gift, passing this item. The outcome
 * comes back through SetResult, which only stores flags; the next Update then restores the buttons
 * on failure or moves the item to the collected or sent state.
 */
using DG.Tweening;

using UnityEngine;
using System;

/// <summary>
/// 一筆禮物項目接收者需自行實作
/// 1. 收到禮物項目
/// 2. 接收
/// 3. 送回
/// </summary>
public class GiftCollectListItem
    : UICommonUserListItem
{
    public UIButton m_CollectButton = null;

    public UIButton m_GiftBackButton = null;

    public GameObject m_LoadingObj = null;

    public UISlicedSprite m_DarkScreen = null;

    public UILabel m_StatusLabel = null;

    public SocialDecoratePlayerDecoUI m_playerDecoUI;
    
    /// <summary>
    /// Cached in Awake; giftEventHandler sends no request when it is null.
    /// </summary>
    GiftCollectUI m_GiftCollectUI = null;

    GiftCollectUI.GiftItemDisplayData m_Data;

    /// <summary>
    /// True from a button press until SetResult; exposed through IsHandling.
    /// </summary>
    bool m_bIsHandling = false;

    /// <summary>
    /// Raised by SetResult and consumed by Update, so each result is applied exactly once.
    /// </summary>
    bool m_bIsDoAction = false;
    ReceiveType m_ReceiveType = ReceiveType.Default;
    bool m_bSuccess = false;

    public enum ReceiveType
    {
        /// <summary>
        /// Default is only the starting value, and Update's switch ignores it.
        /// </summary>
        Default = -1,
        Colloected = 0,
        Sent = 1,
    }


    public void Init(GiftCollectUI.GiftItemDisplayData data)
    {
        SetUserPic(data.m_sFBID, false, true);
        m_Data = new GiftCollectUI.GiftItemDisplayData(data);

        string nameSub = m_Data.m_sSenderName;
        // Names longer than LobbyHost.iMaxShowNameInSoCial keep that many characters plus "...".
        // With a limit of 10, a 14-character name shows its first 10 characters followed by the
        // ellipsis.
        if (nameSub.Length > LobbyHost.iMaxShowNameInSoCial)
            nameSub = nameSub.Substring(0, LobbyHost.iMaxShowNameInSoCial) + "...";
        SetUserName(nameSub);

		// Both buttons share one handler; the trigger ID in the event args tells them apart, with
		// 0 meaning collect and 1 meaning send back.
		AddHandlerToEventButton(m_CollectButton.gameObject, new EventHandler(giftEventHandler));

		AddHandlerToEventButton(m_GiftBackButton.gameObject, new EventHandler(giftEventHandler));

        if (!m_Data.m_bHasCollected)
        {
            // send free spins to you
            if (GameData.Instance.m_APP_MODE == GameData.APP_MODE.APPLE_VIEW)
            {
                SetMessage("Send Free Spins To You");
                //change this item to "free spins back"
                UISlicedSprite btnBKUI = m_GiftBackButton.transform.FindChild("Background").GetComponent<UISlicedSprite>();
                m_GiftBackButton.transform.FindChild("Label").GetComponent<UILabel>().text = "FREE SPIN BACK";
                btnBKUI.transform.localScale = new Vector3(btnBKUI.transform.localScale.x + 90, btnBKUI.transform.localScale.y, btnBKUI.transform.localScale.z);
                m_GiftBackButton.transform.localPosition = new Vector3(m_GiftBackButton.transform.localPosition.x - 50, m_GiftBackButton.transform.localPosition.y, m_GiftBackButton.transform.localPosition.z);
            }
            else
            {
                SetMessage(MultLang.GetText(Txt.Send_A_Gift_To_You));
            }

            MultLang.SetWidgetSize(this.m_Message, MultLangSet._Lobby, MultLang.WidgetType.Label, MultLangItemId._Lobby._Send_A_Gift_To_You_);
        }
        

        // Chooses the buttons from the stored state: an uncollected gift shows collect only, a
        // collected gift not yet returned shows gift back only, and when both flags are set
        // neither button shows.
        if (!m_Data.m_bHasCollected)
        {
            m_CollectButton.gameObject.SetActiveRecursively(true);
            m_GiftBackButton.gameObject.SetActiveRecursively(false);
        }
        else
        {
            if (!m_Data.m_bHasSentGiftBack)
            {
                SetMessage(MultLang.GetText(Txt.You_received) + " " + m_Data.m_sGiftName);
                m_CollectButton.gameObject.SetActiveRecursively(false);
                m_GiftBackButton.gameObject.SetActiveRecursively(true);
            }
            else
            {
                SetMessage("Empty box contained " + m_Data.m_sGiftName);
                m_CollectButton.gameObject.SetActiveRecursively(false);
                m_GiftBackButton.gameObject.SetActiveRecursively(false);
            }
        }

        // The status label, loading object and dark screen all start hidden.
        m_StatusLabel.gameObject.SetActive(false);

        m_LoadingObj.SetActive(false);
        m_DarkScreen.gameObject.SetActive(false);

        if (m_playerDecoUI != null)
        {
            m_playerDecoUI.SetPlayerDecorateInfo(data.m_iDecorateAmount); 
        }
    }

    public bool CanCollect
    {
        get
        {
            // CanCollect and CanSendBack read the same flags that the SetTo methods update.
            return !m_Data.m_bHasCollected;
        }
    }

    public bool CanSendBack
    {
        get
        {
            return !m_Data.m_bHasSentGiftBack;
        }
    }

    public string SenderID
    {
        get
        {
            return m_Data.m_sSenderID;
        }
    }

    public string GiftID
    {
        get
        {
            return m_Data.m_sGiftID;
        }
    }

    public int GiftTypeID
    {
        get
        {
            return m_Data.m_iGiftTid;
        }	
    }
	
	public bool IsHandling
    {
        get
        {
            return m_bIsHandling;
        }
    }
    

    /// <summary>
    /// 單次接收交易執行結果
    /// </summary>
    public void SetResult(ReceiveType vReceiveType, bool bIsSuccess)
    {
        // Only records the outcome, and the visible changes wait for Update. m_bIsHandling is
        // cleared here, so IsHandling reads false at once.
        m_bIsDoAction = true;
        m_bIsHandling = false;
        m_ReceiveType = vReceiveType;
        m_bSuccess = bIsSuccess;

        Debug.Log("m_bIsDoAction: " + m_bIsDoAction + ", m_bIsHandling: " + m_bIsHandling + ", m_ReceiveType: " + m_ReceiveType + ", m_bSuccess: " + m_bSuccess);
    }

    public void SetHandling(bool bIsShow)
    {
        // Hiding both buttons blocks a second press while the request is pending.
        m_CollectButton.gameObject.SetActiveRecursively(false);
        m_GiftBackButton.gameObject.SetActiveRecursively(false);

        m_bIsHandling = true;
        m_LoadingObj.SetActive(bIsShow);
    }

    /// <summary>
    /// 設為已接收, 不含season ticket, 可回送
    /// </summary>
    public void SetToCollectedAndCanSendBack()
    {
        // The guard makes the call a no-op on an item that is already collected.
        if (!m_Data.m_bHasCollected)
        {
            m_Data.m_bHasCollected = true;
            m_Data.m_bHasSentGiftBack = false;
            SetMessage(MultLang.GetText(Txt.You_received) + " " + m_Data.m_sGiftName);
            m_LoadingObj.SetActive(false);
            m_CollectButton.gameObject.SetActiveRecursively(false);
            m_GiftBackButton.gameObject.SetActiveRecursively(true);

            m_StatusLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 設為已接收, 不可回送
    /// </summary>
    public void SetToCollected()
    {
        if (!m_Data.m_bHasCollected)
        {
            m_Data.m_bHasCollected = true;
            // Also marking it as sent back makes CanSendBack false, so no gift-back button can
            // appear later.
            m_Data.m_bHasSentGiftBack = true;
            SetMessage(MultLang.GetText(Txt.You_received) + " " + m_Data.m_sGiftName);
            m_LoadingObj.SetActive(false);
            m_CollectButton.gameObject.SetActiveRecursively(false);
            m_GiftBackButton.gameObject.SetActiveRecursively(false);

            m_StatusLabel.gameObject.SetActive(true);
            MultLang.SetLabel(m_StatusLabel, Txt.Collected);
            MultLang.SetWidgetSize(this.m_StatusLabel, MultLangSet._Lobby, MultLang.WidgetType.Label, MultLangItemId._Lobby._Collected);
        }
    }

    /// <summary>
    /// 回送
    /// </summary>
    public void SetToSent()
    {
        // Does nothing if the gift was already sent back; otherwise it ends in the finished state
        // with the Sent status label.
        if (!m_Data.m_bHasSentGiftBack)
        {
            m_Data.m_bHasSentGiftBack = true;
            m_LoadingObj.SetActive(false);
            m_CollectButton.gameObject.SetActiveRecursively(false);
            m_GiftBackButton.gameObject.SetActiveRecursively(false);

            m_StatusLabel.gameObject.SetActive(true);
            MultLang.SetLabel(m_StatusLabel, Txt.Sent);
            MultLang.SetWidgetSize(this.m_StatusLabel, MultLangSet._Lobby, MultLang.WidgetType.Label, MultLangItemId._Lobby._Send);
        }
    }

    /// <summary>
    /// 按鈕訊息
    /// </summary>
    private void giftEventHandler(System.Object sender, EventArgs e)
    {
        // Presses are ignored while LobbyGiftUIMgr.bReActionFinish is false.
        if (!LobbyGiftUIMgr.bReActionFinish)
            return;
        
		MainGameAudioManager.Instance.PlayDoUISound(true);

        // The limit check applies only before collecting. When it trips, the message is shown and
        // the method returns before SetHandling, so the buttons stay visible.
        if (  ! m_Data.m_bHasCollected 
              && GiftCollectUI.Instance.CheckGiftHasOverLimit(m_Data.m_iGiftTid, 5) )
        {
            SystemMessageControl.SystemMsgShow(LobbyHost.Instance.DisconnectPanel.gameObject, SystemMessageControl.MsgKind.StringMsg,
                        Txt.Free_Spins_Is_Full,
								PushBtnEventType.NONE, Txt.NON, Txt.NON);
			return;
		}

        SetHandling(true);

        UIButtonEventSender.OnTriggerArgs trigArgs = e as UIButtonEventSender.OnTriggerArgs;
        if (m_GiftCollectUI != null)
        {
            // ID 0 comes from the collect button and ID 1 from the gift-back button, as wired in
            // Init; any other ID is only logged, and the buttons stay hidden.
            switch (trigArgs.ID)
            {
                case 0:
                    m_GiftCollectUI.CollectGift(m_Data.m_sSenderID, m_Data.m_sGiftID, this);
                    break;

                case 1: // 送回
                    m_GiftCollectUI.GiftBack(m_Data.m_sSenderID, m_Data.m_sGiftID, this);
                    break;

                default:
                    Debug.LogError("giftEventHandler trigArgs.ID: " + trigArgs.ID);
                    break;
            }
        }
    }

    void Awake()
    {
        m_GiftCollectUI = GiftCollectUI.Instance;
    }

    void Update()
    {
        UpdatePic();

        if (m_bIsDoAction)
        {
            m_bIsDoAction = false;

            // On failure the loading object is hidden and the buttons are rebuilt from m_Data,
            // which a failed result leaves unchanged, so the item returns to how it looked before
            // the press.
            if (!m_bSuccess)
            {
                m_LoadingObj.SetActive(false);
                m_CollectButton.gameObject.SetActiveRecursively(!m_Data.m_bHasCollected);
                m_GiftBackButton.gameObject.SetActiveRecursively(m_Data.m_bHasCollected && !m_Data.m_bHasSentGiftBack);
                return;
            }

            switch (m_ReceiveType)
            {
                case ReceiveType.Colloected:
                    // After a collect, the sender's friend record decides the next state. A friend
                    // with m_bSendGiftStatus true gets a gift-back button; a friend without it, or
                    // a sender not found, ends in the collected state.
                    FriendData _member = PlayerData.Instance.getFriendData( m_Data.m_sSenderID );
                    if( null != _member )
                    {
                        if( _member.m_bSendGiftStatus )
                        {
                            SetToCollectedAndCanSendBack();
                        }
                        else
                        {
                            SetToCollected();
                        }
                    }
                    else
                    {
                        SetToCollected();
                    }
                    break;

                case ReceiveType.Sent:
                    SetToSent();
                    break;

                default:
                    break;
            }
        }
    }

    void OpenFriendInfo()
    {
        if (GiftCollectUI.Instance != null)
        {
            GiftCollectUI.Instance.OpenFriendInfo(m_Data.m_sSenderID);
        }
    }

    void OnDestroy()
    {
        
      // Destroys the texture held by the user picture and clears the reference when the item is
      // destroyed.
      if( null != m_UserPicture && null != m_UserPicture.mainTexture )
        {
          DestroyImmediate( m_UserPicture.mainTexture);
          m_UserPicture.mainTexture = null;
        }
    }
}
