using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one-to-one chat window: opened on a player, it shows the conversation with that player
/// (ChatRoomManager holds it), sends what is typed, loads earlier messages on request and
/// blacklists the player.
/// </summary>
public class ChatRoomWindow : MonoBehaviour
{
    /// <summary>ChatRoomManager answers from itself instead of the server.</summary>
    public bool IsTestMode = false;

    public UIInput m_Input;
    public UIButton m_SendButton;
    /// <summary>Puts the other player on the blacklist: no messages either way.</summary>
    public UIButton m_BlockButton;
    public ChatRoomPrevMsgButton m_PrevMsgButton;
    public UILabel m_TitleLabel;
    public UIGrid m_BubbleGrid;
    /// <summary>Hidden rows copied for each message: the player's own and the other's.</summary>
    public UILabel m_OwnBubble;
    public UILabel m_OtherBubble;
    /// <summary>Messages asked for on opening and on each "earlier messages" press.</summary>
    public int m_iPageMsgNum = 20;

    private string m_sTargetID = string.Empty;
    private bool m_bWaitPush = false;
    private readonly List<GameObject> m_Bubbles = new List<GameObject>();

    void Start()
    {
        m_OwnBubble.gameObject.SetActive(false);
        m_OtherBubble.gameObject.SetActive(false);
        UIButtonEventSender.AddTo(m_SendButton.gameObject, OnSendClick);
        UIButtonEventSender.AddTo(m_BlockButton.gameObject, OnBlockClick);
        if (m_PrevMsgButton.ButtonCtrl != null)
        {
            UIButtonEventSender.AddTo(m_PrevMsgButton.ButtonCtrl.gameObject, OnPrevMsgClick);
        }
    }

    /// <summary>
    /// Starts the conversation with that player and asks for its unread messages.
    /// </summary>
    public void Open(string targetID)
    {
        m_sTargetID = targetID;
        ChatRoomManager.Instance.Init(this, targetID);
        ChatRoomManager.Instance.SendPullMessage(targetID, ChatRoomManager.SEEK_POS_UNREAD, m_iPageMsgNum, 0);
    }

    void Update()
    {
        ChatRoomManager chat = ChatRoomManager.Instance;
        if (!chat.IsInited)
        {
            return;
        }

        // Once the server took the message, the conversation is pulled again to show it.
        if (m_bWaitPush && chat.IsRecvPushMsgRes)
        {
            m_bWaitPush = false;
            chat.SendPullMessage(m_sTargetID, ChatRoomManager.SEEK_POS_END, m_iPageMsgNum, 0);
        }

        if (chat.NeedRefreshMsgBubble)
        {
            chat.RefreshMsgBubble();
        }
    }

    void OnSendClick(object sender, EventArgs e)
    {
        string sMsg = m_Input.value;
        if (string.IsNullOrEmpty(sMsg) || m_bWaitPush)
        {
            return;
        }

        m_Input.value = string.Empty;
        m_bWaitPush = true;
        ChatRoomManager.Instance.SendPushMessage(m_sTargetID, sMsg);
    }

    void OnBlockClick(object sender, EventArgs e)
    {
        ChatRoomManager.Instance.SetBlacklist(m_sTargetID);
    }

    void OnPrevMsgClick(object sender, EventArgs e)
    {
        ChatRoomManager.Instance.SendPullMessage(m_sTargetID, ChatRoomManager.SEEK_POS_START, m_iPageMsgNum, 0);
    }

    /// <summary>
    /// Draws the conversation, oldest first: one bubble per message, on the player's side or the
    /// other's.
    /// </summary>
    public void RefreshMsgBubble(List<ChatRoomManager.MsgArgs> msgList)
    {
        m_TitleLabel.text = ChatRoomManager.Instance.TargetNickname;

        foreach (GameObject bubble in m_Bubbles)
        {
            Destroy(bubble);
        }
        m_Bubbles.Clear();

        foreach (ChatRoomManager.MsgArgs msg in msgList)
        {
            UILabel template = (msg.Type == ChatRoomManager.MsgSenderTypes.Own) ? m_OwnBubble : m_OtherBubble;
            GameObject bubble = NGUITools.AddChild(m_BubbleGrid.gameObject, template.gameObject);
            bubble.GetComponent<UILabel>().text = msg.MsgContent;
            bubble.SetActive(true);
            m_Bubbles.Add(bubble);
        }
        m_BubbleGrid.Reposition();
    }

    void OnDestroy()
    {
        ChatRoomManager.Instance.Dispose();
    }
}
