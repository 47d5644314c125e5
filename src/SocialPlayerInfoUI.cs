using UnityEngine;

/// <summary>
/// The window with another player's profile: it is given the player's id and shows it, and closes
/// on its exit button (telling OnPlayerInfoExit).
/// </summary>
public class SocialPlayerInfoUI : MonoBehaviour
{
    public UILabel m_IDLabel;

    public event System.Action<string> OnPlayerInfoExit;

    private string m_sAutoID;

    public void SetPlayerAutoID(string sAutoID)
    {
        m_sAutoID = sAutoID;
        if (m_IDLabel != null)
        {
            m_IDLabel.text = sAutoID;
        }
    }

    /// <summary>
    /// The exit button.
    /// </summary>
    public void OnExitClick()
    {
        if (OnPlayerInfoExit != null)
        {
            OnPlayerInfoExit(m_sAutoID);
        }
        SystemMessageControl.SystemMsgHide(true);   // the window and its dimmer, as SystemMessageControl opened them
    }
}
