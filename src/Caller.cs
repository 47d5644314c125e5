using UnityEngine;

/// <summary>
/// Opens its target (the treasure game, from the top bar's chest): a copy of the target's prefab on the lobby's top
/// panel, where the lobby looks it up, or elsewhere on this object's UI root; once, while that copy is shown.
/// </summary>
public class Caller : MonoBehaviour
{
    public GameObject m_Target;

    private GameObject m_Shown;

    public void ShowTarget()
    {
        if (m_Shown != null)
        {
            return;
        }
        GameObject parent = LobbyHost.Instance.DisconnectPanel.gameObject;
        m_Shown = NGUITools.AddChild(parent, m_Target);
    }
}
