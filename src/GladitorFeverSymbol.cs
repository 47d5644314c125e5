/*
 * Starts one slot's fever symbol animation: it shows the slot's sprite and restarts that slot's
 * animation looping at 12 frames per second.
 */
using UnityEngine;

public class GladitorFeverSymbol : MonoBehaviour
{
	public UISpriteAnimationPlus[] m_FeverSymbol = new UISpriteAnimationPlus[25];
	public UISprite[] m_Sprite = new UISprite[25];

	public GladitorFeverSymbol()
	{
	}

	public void FeverSymbol( int _whichSymbol )
	{
		// Both entries for the slot must be assigned and not destroyed, or the call does nothing.
		if( m_FeverSymbol[_whichSymbol] && m_Sprite[_whichSymbol] == true )
		{
			m_Sprite[_whichSymbol].enabled = true;
			m_FeverSymbol[_whichSymbol].Reset();
			m_FeverSymbol[_whichSymbol].framesPerSecond = 12;
			m_FeverSymbol[_whichSymbol].style = UITweener.Style.Loop;
			m_FeverSymbol[_whichSymbol].loop = 2;
			m_FeverSymbol[_whichSymbol].enabled = true;
		}
	}//end FeverSymbol()

}//end class
