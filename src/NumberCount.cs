using UnityEngine;

/// <summary>
/// A counting number label, as NumberAnimation, that can mark a capped value with a "+".
/// </summary>
public class NumberCount : NumberAnimation
{
    private bool m_bShowExtra;

    /// <summary>
    /// Shows "+" after the number (a value above what the label counts to).
    /// </summary>
    public void IsShowExtra(bool bShow)
    {
        m_bShowExtra = bShow;
        setNumberLabel();
        LateUpdate();
    }

    void LateUpdate()
    {
        UILabel label = targetUI;
        if (m_bShowExtra && !label.text.EndsWith("+"))
        {
            label.text += "+";
        }
    }
}
