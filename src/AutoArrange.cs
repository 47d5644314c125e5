using UnityEngine;

/// <summary>
/// A label with things beside it (e.g. a coin icon before an amount): SetText writes the text and
/// centres label and items as one row around this object, m_fGap apart.
/// </summary>
public class AutoArrange : MonoBehaviour
{
    public UILabel m_uiLabel;
    public UILabelPlus m_uiLabelPlus;
    /// <summary>Widgets laid out before the label, left to right.</summary>
    public UIWidget[] m_Items;
    public float m_fGap = 5f;

    public void SetText(string sText)
    {
        UILabel Label = m_uiLabel != null ? m_uiLabel : m_uiLabelPlus;
        Label.text = sText;

        float fTotal = Label.width;
        foreach (UIWidget Item in m_Items)
        {
            fTotal += Item.width + m_fGap;
        }
        float fX = -fTotal / 2f;
        foreach (UIWidget Item in m_Items)
        {
            Item.pivot = UIWidget.Pivot.Left;
            Item.transform.localPosition = new Vector3(fX, Item.transform.localPosition.y, 0f);
            fX += Item.width + m_fGap;
        }
        Label.pivot = UIWidget.Pivot.Left;
        Label.transform.localPosition = new Vector3(fX, Label.transform.localPosition.y, 0f);
    }
}
