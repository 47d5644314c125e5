using System.Collections;
using UnityEngine;

/// <summary>
/// A choice button's light: the hover frame while the pointer is over it, and the short random "shiny" flash that
/// the double-up's suit buttons play while waiting for a bet.
/// </summary>
public class ButtonHover : MonoBehaviour
{
    public GameObject m_HoverFrame;
    public GameObject m_ShinyFrame;

    void OnHover(bool isOver)
    {
        if (m_HoverFrame != null) m_HoverFrame.SetActive(isOver);
    }

    public void OnHoverOut()
    {
        OnHover(false);
    }

    public void RandomShinyEffect()
    {
        if (m_ShinyFrame != null) m_ShinyFrame.SetActive(true);
    }

    public IEnumerator StopAllRandomHoverEffect(float fDelay)
    {
        yield return new WaitForSeconds(fDelay);
        if (m_ShinyFrame != null) m_ShinyFrame.SetActive(false);
    }
}
