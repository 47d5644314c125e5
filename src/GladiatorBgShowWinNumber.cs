/*
 * Shows a win score in a popup that slides in with a tween, keeps a separate total label, and
 * hides the popup 0.8 seconds after DisWinNum.
 */
using UnityEngine;
using System.Collections;



public class GladiatorBgShowWinNumber : MonoBehaviour {

	public GameObject	m_ObjScore;
	public TweenPosition m_tp;
	public UILabelPlus	m_winScore;
	public UILabelPlus	m_TotalWinScore;

	public void SetTotalWinScroe ( int _TotalWinScore )
	{
		m_TotalWinScore.text	=	_TotalWinScore.ToString ( );
	}

	public void ShowWinNumber ( int _winScore )
	{
		m_ObjScore.SetActive ( true );

		// The tween is reset before being enabled so it replays from its start on every call.
		m_tp.Reset ( );
		m_winScore.text	=	_winScore.ToString ( );
		m_winScore.enabled			=	true;
		m_tp.enabled				=	true;
	}

	public void DisWinNum ( )
	{
		StartCoroutine ( "DisWinNumber" );
	}

	IEnumerator DisWinNumber ( )
	{
		yield return new WaitForSeconds ( 0.8f );

		m_ObjScore.SetActive ( false );
	}
}
