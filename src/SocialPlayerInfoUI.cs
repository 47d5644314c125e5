using UnityEngine;

/// <summary>
/// The window with another player's profile: it shows the player's id it is given and closes on its
/// exit button (telling OnPlayerInfoExit).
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
        Destroy(gameObject);
    }
}
