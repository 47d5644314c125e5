using UnityEngine;

/// <summary>
/// The lobby's lucky wheel window: it opens on a waiting sign until the wheel has entered.
/// </summary>
public class LuckyWheelMain : MonoBehaviour
{
    public GameObject m_WaitObj;
    public GameObject m_WheelRoot;

    public void initWait()
    {
        m_WaitObj.SetActive(true);
        m_WheelRoot.SetActive(false);
    }

    /// <summary>
    /// The wheel has entered: the waiting sign gives way to it.
    /// </summary>
    public void EndWait()
    {
        m_WaitObj.SetActive(false);
        m_WheelRoot.SetActive(true);
    }
}
