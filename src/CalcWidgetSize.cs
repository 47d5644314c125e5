/*
 * Inspector checkboxes act as one-shot buttons, in edit mode too: ticking one runs a widget size
 * calculation or a label font fit on the next frame.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class CalcWidgetSize : MonoBehaviour
{
	public Vector2 m_WidgetSize = Vector2.zero;

	public bool m_CalcNow = false;



	UIWidget m_widget = null;

	public bool m_FitNow = false;
	public Vector2 m_FitSize;
	public bool m_bFitWidth;
	public bool m_bFitHight = false;
	// Use this for initialization
	void Start ()
	{
		m_widget = this.GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update ()
	{

		if(m_CalcNow)
		{
			// Cleared before the work so each tick of the box runs the action once.
			m_CalcNow = false;
			m_WidgetSize = BaseFunc.CalcWidgetSize(m_widget);

		}

		if(m_FitNow)
		{
			m_FitNow = false;
			BaseFunc.FitLabelFontSize(m_widget, m_FitSize, m_bFitWidth, m_bFitHight);

		}

	}
}
