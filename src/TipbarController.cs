/*
 * A Unity component for a tip bar. Show toggles the root object's active state, and the setters
 * pass text through MultLang to whichever label components the two assigned label objects carry.
 */
using UnityEngine;

public class TipbarController : MonoBehaviour {

	public GameObject	m_TipbarRoot;
	public GameObject	m_TipbarSprite;
	public GameObject	m_TipLabel1;
	public GameObject	m_TipLabel2;

	public void Show( bool bVisiable )
	{
		if ( m_TipbarRoot != null )
		{
			m_TipbarRoot.SetActive( bVisiable );
		}
	}

	/// <summary>
	/// An unassigned label object is skipped silently. If the object carries both UILabel and
	/// UILabelPlus, both receive the same content.
	/// </summary>
	public void SetLabel1Content( string pContent )
	{
		if ( m_TipLabel1 != null )
		{
			UILabel tLabel = m_TipLabel1.GetComponent<UILabel>();
			if ( tLabel != null )
			{
				MultLang.SetLabel( tLabel, pContent );
			}

			UILabelPlus tLabelPlus = m_TipLabel1.GetComponent<UILabelPlus>();
			if ( tLabelPlus != null )
			{
				MultLang.SetLabel( tLabelPlus, pContent );
			}
		}
	}

	/// <summary>
	/// Behaves like SetLabel1Content, but for the second label object.
	/// </summary>
	public void SetLabel2Content( string pContent )
	{
		if ( m_TipLabel2 != null )
		{
			UILabel tLabel = m_TipLabel2.GetComponent<UILabel>();
			if ( tLabel != null )
			{
				MultLang.SetLabel( tLabel, pContent );
			}

			UILabelPlus tLabelPlus = m_TipLabel2.GetComponent<UILabelPlus>();
			if ( tLabelPlus != null )
			{
				MultLang.SetLabel( tLabelPlus, pContent );
			}
		}
	}
}
