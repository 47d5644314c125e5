/*
 * Shows, hides, darkens and stops the animation of a tile's ghost sprite; Awake points its
 * TweenAlpha's finish callback at the configured receiver and method name.
 */
using UnityEngine;

/// <summary>
/// Bank ghost.
/// </summary>
[RequireComponent(typeof(TweenAlpha))]
public class BankGhost : MonoBehaviour
{
	public string GhostName = string.Empty;
	public Color32 DarkColor;
	public GameObject _EventReceiver;
	public string _CallWhenFinished;
	
	private TweenAlpha twa;
	
	private void Awake()
	{
		twa = GetComponent<TweenAlpha>();
		twa.eventReceiver = _EventReceiver;
		twa.callWhenFinished = _CallWhenFinished;
	}
	
	/// <summary>
	/// A direct show, the default, just enables the sprite; false fades it in from alpha 0 to 1.
	/// </summary>
	public void ShowGhost(bool bDirect = true)
	{
		GetComponent<UISprite>().enabled = true;
		twa.enabled = false;
		if (bDirect)
			return;
		twa.from = 0f;
		twa.to = 1f;
		twa.enabled = true;
	}
	
	public void StopAnim()
	{
		GetComponent<UISpriteAnimationPlus>().enabled = false;
		GetComponent<UISprite>().spriteName = GhostName;
	}
	
	public void Dark()
	{
		GetComponent<UISprite>().color = DarkColor;
	}
	
	public void HideGhost()
	{
		GetComponent<UISprite>().enabled = false;
	}
}
