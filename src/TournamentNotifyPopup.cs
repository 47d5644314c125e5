using UnityEngine;

/// <summary>The tournament notice (object "Notification"): the back key closes it once it may be left.</summary>
public class TournamentNotifyPopup : MonoBehaviour
{
    /// <summary>Cleared while the notice must stay up (a countdown to the tournament).</summary>
    public bool m_bCanReturn = true;

    public bool CanReturn()
    {
        return m_bCanReturn;
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
