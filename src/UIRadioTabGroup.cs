using UnityEngine;

/// <summary>
/// A row of tab buttons of which one is selected: selecting a tab tells the receiver
/// (OnTabSelect with the tab's index), hidden tabs cannot be selected.
/// </summary>
public class UIRadioTabGroup : MonoBehaviour
{
    public GameObject[] m_TabButtons;
    /// <summary>Gets OnTabSelect(int index) when a tab is selected.</summary>
    public GameObject m_Receiver;
    /// <summary>The tab doPreSelect selects.</summary>
    public int preSelect = 0;
    /// <summary>Set by the receiver while the selected tab's page is loading.</summary>
    public bool IsPageLoadFinished = true;

    private int m_iSelected = -1;

    public int Selected
    {
        get { return m_iSelected; }
    }

    public void doPreSelect()
    {
        Select(preSelect, false);
    }

    /// <summary>Selects a tab from outside the group (the receiver is not told).</summary>
    public void OnSelectButtonExternal(int iIndex)
    {
        Select(iIndex, false);
    }

    /// <summary>A tab button pressed.</summary>
    public void OnSelectButton(int iIndex)
    {
        if (!IsPageLoadFinished)
            return;
        Select(iIndex, true);
    }

    /// <summary>A tab button pressed, as its UIButtonMessage hands it.</summary>
    public void OnSelectButton(GameObject tab)
    {
        OnSelectButton(System.Array.IndexOf(m_TabButtons, tab));
    }

    public void HideTabButton(int iIndex)
    {
        if (iIndex >= 0 && iIndex < m_TabButtons.Length)
            m_TabButtons[iIndex].SetActive(false);
    }

    /// <summary>
    /// True while the tab is still in the row (not hidden yet by HideTabButton): its one caller
    /// (PurchaseUICtrl.OpenWeeklyList) goes on to open the tab's page only then.
    /// </summary>
    public bool GetIsTabHidden(int iIndex)
    {
        return iIndex >= 0 && iIndex < m_TabButtons.Length && m_TabButtons[iIndex].activeSelf;
    }

    private void Select(int iIndex, bool bTellReceiver)
    {
        if (iIndex >= 0 && iIndex < m_TabButtons.Length && !GetIsTabHidden(iIndex))
            return;
        m_iSelected = iIndex;
        if (bTellReceiver)
            m_Receiver.SendMessage("OnTabSelect", iIndex, SendMessageOptions.DontRequireReceiver);
    }
}
