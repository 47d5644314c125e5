/*
 * Turns a friend-button press into a network friend command. Start subscribes the handler to the
 * button's trigger event, and the handler reads the press's SendFriendArgs to pick and send one
 * friend request by type.
 */
using UnityEngine;

public class FriendButton : MonoBehaviour
{
    public UIButtonEventSender ClickFriendButton;

    #region for network cmd
    public enum SendFriendCmdType
    {
        CMD_DEFAULT = -1,

        ADD_FRIEND,
        ACCEPT_FRIEND,
        CONFIRM_FRIEND,
        DEL_FRIEND,
        SEND_GIFT,
        COLLECT_GIFT
    };
    private enum ButtonType
    {
        BUTTON_DEFAULT = -1,

        BUTTON_YES,
        BUTTON_NO,
        BUTTON_DEL,
        BUTTON_SENDFIGT
    }
    #endregion

    /// <summary>
    /// The field initializer reads the singleton once, when this component is created.
    /// </summary>
    NetworkConnt m_pNetwork = NetworkConnt.Instance;

    #region Button Init
    void Start()
    {
        if (ClickFriendButton)
            ClickFriendButton.OnTriggerEvent += ClickSendFriendFun;
    }
    #endregion

    public class SendFriendArgs : System.EventArgs
    {
        public string m_sFriendId = string.Empty;
        /// <summary>
        /// Read only for ACCEPT_FRIEND, where it is passed through as the accept-or-decline choice.
        /// </summary>
        public bool m_bIsYes = false;                                             //if accept, select yes or no
        public SendFriendCmdType m_Type = SendFriendCmdType.CMD_DEFAULT;
    }

    void ClickSendFriendFun(object sender, System.EventArgs e)
    {

        // The handler expects the sender to raise its event with SendFriendArgs, since the type
        // and friend ID come from there.
        FriendButton.SendFriendArgs pTriggerArgs = e as FriendButton.SendFriendArgs;

        switch (pTriggerArgs.m_Type)
        {
            case FriendButton.SendFriendCmdType.ADD_FRIEND:
                m_pNetwork.sendAddFriend(pTriggerArgs.m_sFriendId);
                break;
            case FriendButton.SendFriendCmdType.ACCEPT_FRIEND:
                m_pNetwork.sendAcceptFriend(pTriggerArgs.m_sFriendId, pTriggerArgs.m_bIsYes);
                break;
            case FriendButton.SendFriendCmdType.CONFIRM_FRIEND:
                m_pNetwork.sendConfirmFriend(pTriggerArgs.m_sFriendId);
                break;
            case FriendButton.SendFriendCmdType.DEL_FRIEND:
                m_pNetwork.sendDelFriend(pTriggerArgs.m_sFriendId);
                break;

            // SEND_GIFT, COLLECT_GIFT and CMD_DEFAULT reach here and send nothing.
            default:
                break;
        }
    }

}
