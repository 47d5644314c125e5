/*
 * Fills its page's all-same odds table once, the first time the object is enabled.
 */
using UnityEngine;

public class GameHelperAllSame : MonoBehaviour
{

    private GameHelperPage m_Page;
    private bool m_IsInit;

    // Use this for initialization
    void Awake()
    {
        m_IsInit = false;
    }
    void Start()
    {
        m_Page = GetComponent<GameHelperPage>();
    }

    void OnEnable()
    {
        if (m_IsInit)
            return;

        m_IsInit = true;

        // OnEnable can run before Start, so the page is fetched here if Start has not set it yet.
        if (m_Page == null)
            m_Page = GetComponent<GameHelperPage>();

        m_Page.SetAllSameOddsTable();
    }

}
