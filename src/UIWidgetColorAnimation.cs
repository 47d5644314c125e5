using UnityEngine;

/// <summary>
/// Lets an animation drive a widget's colour: m_color (animated, or set by code) is applied to the
/// UIWidget on the same object every frame.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class UIWidgetColorAnimation : MonoBehaviour
{
    public Color m_color = Color.white;

    private UIWidget m_Widget;

    void Awake()
    {
        m_Widget = GetComponent<UIWidget>();
        m_color = m_Widget.color;
    }

    void LateUpdate()
    {
        if (m_Widget.color != m_color)
            m_Widget.color = m_color;
    }
}
