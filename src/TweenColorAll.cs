using UnityEngine;

/// <summary>
/// Tweens the colour of every widget under its object (from each one's colour at the start to
/// "to"), e.g. to darken a whole group.
/// </summary>
public class TweenColorAll : UITweener
{
    public Color to = Color.white;

    private UIWidget[] m_Widgets;
    private Color[] m_From;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (m_Widgets == null)
        {
            m_Widgets = GetComponentsInChildren<UIWidget>();
            m_From = new Color[m_Widgets.Length];
            for (int i = 0; i < m_Widgets.Length; i++)
            {
                m_From[i] = m_Widgets[i].color;
            }
        }
        for (int i = 0; i < m_Widgets.Length; i++)
        {
            m_Widgets[i].color = Color.LerpUnclamped(m_From[i], to, factor);
        }
        if (isFinished)
        {
            m_Widgets = null;
        }
    }
}
