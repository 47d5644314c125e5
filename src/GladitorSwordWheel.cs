/*
 * Rewinds and stops one position tween, then hides and resets every sword wheel effect.
 */
using UnityEngine;

public class GladitorSwordWheel : MonoBehaviour 
{
	public TweenPosition m_TP;
	public GladitorSwordControl m_SwordControl;

    public void AllReset()
    {
        m_TP.Reset();
        m_TP.enabled = false;
        m_SwordControl.CloseAllSword();
    }

}//end class
