/*
 * Keeps the last download state it was given and writes it to the state label. The bar appears
 * only once progress is reported, and its value is clamped to 0 to 1, e.g. 1.3 shows a full bar.
 */
using UnityEngine;

/// <summary>A table game's icon in the table-game lobby: its download bar and state.</summary>
public class TableGameMenuItem : MonoBehaviour
{
    public UISlider m_DownloadBar;
    public UILabel m_StateLabel;

    private GameIconControl.DownloadState m_DownloadState;

    public GameIconControl.DownloadState DownloadState
    {
        get { return m_DownloadState; }
    }

    public void ShowDownloadBar(float fProgress)
    {
        if (m_DownloadBar != null)
        {
            m_DownloadBar.gameObject.SetActive(true);
            m_DownloadBar.value = Mathf.Clamp01(fProgress);
        }
    }

    public void ChangeDownloadState(GameIconControl.DownloadState state, string postString = "")
    {
        m_DownloadState = state;
        if (m_StateLabel != null)
        {
            // The label shows the enum member's name with postString added after it.
            m_StateLabel.text = state + postString;
        }
    }
}
