/*
 * Shows a result board where the win count times the bet gives the total, written as a dollar
 * amount and as the sum behind it, before the window pops in.
 */
using UnityEngine;

public class GladiatorBgResultBoard : MonoBehaviour {

	public WindowEffect		m_WindowEffect;
	public UILabelPlus		m_TotalWin;
	public UILabelPlus		m_WinRule;

	public void ShowMessage ( int _iWin, float _fBet )
	{
		if ( !m_TotalWin || !m_WinRule )
		{
			Debug.LogError ( "m_TotalWin || m_WinRule is null :: " + "GladiatorBgResultBoard" );
			return;
		}
	
		
		// For example, _iWin 3 and _fBet 100 give "$300" and "3 X $100 = $300".
		float	fTemp	=	(float)_iWin * _fBet;
		
		m_TotalWin.text	=	"$" + fTemp.ToString ( "N0" );
		
		m_WinRule.text 	= 	_iWin.ToString() + " X $" + _fBet.ToString("N0") + " = $" + fTemp.ToString ( "N0");

		SetEffect ( );
	}



	void SetEffect ( )
	{
		m_WindowEffect.PopIn ( );
	}
}
