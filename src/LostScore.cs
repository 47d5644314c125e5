/*
 * Shows a point value on a label. Unless bDirect is set, it also runs TweenAlpha and
 * TweenPosition, and Awake points the alpha tween's finish callback at
 * _EventReceiver/_CallWhenFinished.
 */
using UnityEngine;

public class LostScore : MonoBehaviour {

	public int Point;
	public UILabel	_ScoreLable;
	
	public GameObject _EventReceiver;
	public string _CallWhenFinished;

	private TweenAlpha _twa;
	private TweenPosition _twp;

	void Awake()
	{
		_twa = GetComponent<TweenAlpha>();
		_twp = GetComponent<TweenPosition>();
		_twa.eventReceiver = _EventReceiver;
		_twa.callWhenFinished = _CallWhenFinished;
	}
	
	public void ShowPoint( int n, bool bDirect )
	{
		Point = n;
		ShowPoint( bDirect );
	}

	public void ShowPoint( bool bDirect )
	{
		// A negative Point shows nothing and plays no sound.
		if ( Point < 0 )
			return;

		_ScoreLable.enabled = true;
		_ScoreLable.text = Point.ToString();
		
		// Both tweens are stopped first. With bDirect they stay off and the label appears at once;
		// otherwise they are switched back on.
		_twa.enabled = false;
		_twp.enabled = false;

		AudioManager.Instance.PlaySound( 3 );

		if ( bDirect )
			return;

		_twa.enabled = true;
		_twp.enabled = true;
	}

	public void HidePoint()
	{
		_ScoreLable.enabled = false;
	}
}
