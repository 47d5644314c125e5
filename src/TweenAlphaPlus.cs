using UnityEngine;

/// <summary>
/// Tweens the alpha of every widget under its object together, from "from" to "to".
/// </summary>
public class TweenAlphaPlus : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIWidget[] m_Widgets;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (m_Widgets == null)
        {
            m_Widgets = GetComponentsInChildren<UIWidget>(true);
        }
        float fAlpha = Mathf.Lerp(from, to, factor);
        for (int i = 0; i < m_Widgets.Length; i++)
        {
            m_Widgets[i].alpha = fAlpha;
        }
    }
}
