using UnityEngine;

/// <summary>
/// An amount with its symbol (coin or ticket icon): the pair is kept centred on this object, the icon m_iGap
/// pixels left of the text, however long the text grows.
/// </summary>
public class SymbolLabel : MonoBehaviour
{
    public UILabel m_Label;
    public UIWidget m_Symbol;
    public int m_iGap = 0;

    void LateUpdate()
    {
        if (m_Symbol == null) return;
        float textWidth = m_Label.localSize.x * m_Label.transform.localScale.x;
        float symbolWidth = m_Symbol.localSize.x * m_Symbol.transform.localScale.x;
        float left = -(symbolWidth + m_iGap + textWidth) / 2f;
        m_Symbol.transform.localPosition = new Vector3(left + symbolWidth / 2f, m_Symbol.transform.localPosition.y, m_Symbol.transform.localPosition.z);
        m_Label.transform.localPosition = new Vector3(left + symbolWidth + m_iGap + textWidth / 2f, m_Label.transform.localPosition.y, m_Label.transform.localPosition.z);
    }
}
