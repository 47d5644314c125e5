/*
 * Shows or hides a text bubble together with a blocking backdrop, optionally restarting alpha
 * fades: the bubble fades between 0 and 1 and the backdrop between 0 and 0.4.
 * AutoCloseBubbleDisplay hides after a delay through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Textbubbles : MonoBehaviour {

	private enum m_state {ON,OFF};
	private m_state _state;
  	public Transform m_TextBubbleRoot;
	public Transform m_BlockRoot;
	public TweenAlpha m_BubbleTA;
	public TweenAlpha m_BlackTa;
	
	public void SetOnButtleDisplayWithMessage()
	{
		SetBubbleDisplay(true, true);
	}
	
	public void SetBubbleDisplay( bool _isOn, bool _isTweenAlpha = false)
	{
		// Returns early when the requested state already matches RootDisplay. Because RootDisplay
		// uses activeInHierarchy, a hide request also returns early whenever the bubble's parent
		// is inactive.
		if(m_TextBubbleRoot == null || _isOn == RootDisplay()) return;
		if(m_TextBubbleRoot != null) m_TextBubbleRoot.gameObject.SetActive(_isOn);
		if(m_BlockRoot != null) m_BlockRoot.gameObject.SetActive(_isOn);
		
		if(_isTweenAlpha)
		{
			if(m_BubbleTA != null) 
			{
				// Reset rewinds the tween so the new from/to values play from the beginning.
				m_BubbleTA.Reset();
				m_BubbleTA.from = _isOn ? 0 : 1;
				m_BubbleTA.to = _isOn ? 1 : 0;
				m_BubbleTA.enabled = true;
			}
			if(m_BlackTa != null) 
			{
				m_BlackTa.Reset();
				m_BlackTa.from= _isOn ? 0 : 0.4f;
				m_BlackTa.to= _isOn ? 0.4f : 0;
				m_BlackTa.enabled = true;
			}
		}
	}
	
	public void AutoCloseBubbleDisplay(float _fDelay, bool _isTweenAlpha = false)
	{
		StartCoroutine(AutoCloseBubbleRoot(_fDelay, _isTweenAlpha));
	}
	
	public void CloseBubbleDisplay()
	{
		SetBubbleDisplay(false, true);
	}
	
	IEnumerator AutoCloseBubbleRoot(float _fDelay, bool _isTweenAlpha)
	{
		yield return new WaitForSeconds(_fDelay);
		SetBubbleDisplay(false, _isTweenAlpha);
	}

	bool RootDisplay()
	{
		if(m_TextBubbleRoot == null) return false;
		return m_TextBubbleRoot.gameObject.activeInHierarchy;
	}
}
