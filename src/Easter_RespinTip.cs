/*
 * Shows and hides a respin tip built from several NGUI tweens driven by a UITimeLine.
 * PlayRespinEffect activates the object and starts the timeline at frame 30. DisableRespinEffect
 * rewinds every tween through Reset before hiding the object, so the next play starts from the
 * same state.
 */
using UnityEngine;

public class Easter_RespinTip : MonoBehaviour
{
	public UITimeLine _TimeLine;
	public TweenPosition _WordUpon;
	public TweenPosition _WordUnder;
	public TweenAlpha _WordLight;
	public TweenScale _FlashLight;
	public UISprite _WordPaint;
	public TweenAlpha _DarkBg;
	public GameObject _FlashBg;
	public TweenAlpha _RespinTip;

	// Use this for initialization
	void OnEnable () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void PlayRespinEffect()
	{
		this.gameObject.SetActive( true );
		_TimeLine.GotoAndPlayFrame(30);
	}

	public void DisableRespinEffect()
	{
		Reset();
		this.gameObject.SetActive( false );
	}

	public void MoveUnderWord()
	{
		this._WordUnder.enabled = true;
	}

	public void MoveUponWord()
	{
		this._WordUpon.enabled = true;
	}

	public void Reset()
	{
		_WordUnder.enabled = false;
		_WordUnder.Reset();
		// Snaps the transform to the tween's start value, so the next play does not begin from
		// where the last one stopped.
		_WordUnder.transform.localPosition = _WordUnder.from;

		_WordUpon.enabled = false;
		_WordUpon.Reset();
		_WordUpon.transform.localPosition = _WordUpon.from;

		_FlashLight.enabled = false;
		_FlashLight.Reset();
		_FlashLight.transform.localScale = _FlashLight.from;

		_DarkBg.enabled = false;
		_DarkBg.Reset();

		_RespinTip.enabled = false;
		_RespinTip.Reset();

		_WordUpon.GetComponent<UISprite>().alpha = 1f;
		_WordUnder.GetComponent<UISprite>().alpha = 1f;
		_WordPaint.alpha = 1f;
	}
}
