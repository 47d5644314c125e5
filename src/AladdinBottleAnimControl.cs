using UnityEngine;

/// <summary>
/// G21 bonus: a lamp bottle of the pick board; glows (m_BottleWaitObj) while it waits for a pick.
/// </summary>
public class AladdinBottleAnimControl : MonoBehaviour
{
    public GameObject m_BottleWaitObj;

    public void ShowBottleWait()
    {
        if (m_BottleWaitObj != null)
            m_BottleWaitObj.SetActive(true);
    }

    public void DisableBottleWait()
    {
        if (m_BottleWaitObj != null)
            m_BottleWaitObj.SetActive(false);
    }
}
