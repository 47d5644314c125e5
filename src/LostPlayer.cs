/*
 * Moves a player marker along a 15-slot track that it shares with LostThief, placing it from a
 * fixed table of coordinates. Move advances one slot per animation clip, and it stops when the
 * steps run out or the player reaches the thief's slot. MoveBallon is the other way to finish: it
 * flies a balloon to a target and sets Pos straight to the thief's slot. Both coroutines end the
 * same way: they set LostMain's ShowScore, set IsMoveEnd and call LostMain.OnAnimEnd.
 */
using UnityEngine;
using System.Collections;

public class LostPlayer : MonoBehaviour
{
	/// <summary>
	/// Current slot. 0 is the start position that Awake sets; LocatePos only knows slots 1 to 15.
	/// </summary>
	public int Pos = 0;
	public bool IsMoveEnd = false;

	public GameObject _Player;
	public GameObject _AirBallon;

	private int _nMoveStep;
	private UISprite _uIcon;

	public float AnimDelay = 0.5f;

	void Awake()
	{
		_uIcon = _Player.GetComponent<UISprite>();
		_uIcon.enabled = false;
		// Slot 0 uses the same coordinates as LostThief's start, so both markers begin stacked on
		// each other.
		_Player.transform.localPosition = new Vector3( 385, -228, 0 );
	}
	
	public void LocatePos()
	{
		_uIcon.enabled = true;

		// Any value outside 1 to 15, including 0, matches no case: the icon is shown but stays
		// where it was.
		switch( Pos )
		{
		case  1: _Player.transform.localPosition = new Vector3( 250, -208, 0 ); break;
		case  2: _Player.transform.localPosition = new Vector3( 98, -217, 0 ); break;
		case  3: _Player.transform.localPosition = new Vector3( -48, -250, 0 ); break;
		case  4: _Player.transform.localPosition = new Vector3( -210, -260, 0 ); break;
		case  5: _Player.transform.localPosition = new Vector3( -367, -223, 0 ); break;
		case  6: _Player.transform.localPosition = new Vector3( -440, -125, 0 ); break;
		case  7: _Player.transform.localPosition = new Vector3( -340, -39, 0 ); break;
		case  8: _Player.transform.localPosition = new Vector3( -173, -40, 0 ); break;
		case  9: _Player.transform.localPosition = new Vector3( 9, -49, 0 ); break;
		case 10: _Player.transform.localPosition = new Vector3( 178, -24, 0 ); break;
		case 11: _Player.transform.localPosition = new Vector3( 301, 43, 0 ); break;
		case 12: _Player.transform.localPosition = new Vector3( 259, 141, 0 ); break;
		case 13: _Player.transform.localPosition = new Vector3( 103, 190, 0 ); break;
		case 14: _Player.transform.localPosition = new Vector3( -68, 166, 0 ); break;
		case 15: _Player.transform.localPosition = new Vector3( -283.3818f, 149.6004f, 0 ); break;
		}
	}

	public IEnumerator MoveBallon( Vector3 vTarget, int nThiefPos )
	{
		_uIcon.enabled = false;

		yield return new WaitForSeconds( 0.2f );

		UISprite p = _AirBallon.GetComponentInChildren<UISprite>();
		p.enabled = true;

		TweenPosition _twp = _AirBallon.GetComponent<TweenPosition>();
		// The tween is switched off while its target changes, then switched back on to run toward
		// vTarget.
		_twp.enabled = false;
		_twp.to = vTarget;
		_twp.enabled = true;

		AudioManager.Instance.PlaySound( 6 );

		// Pos jumps to the thief's slot without playing the per-slot clips that Move uses.
		Pos = nThiefPos; //update player pos

		// Waiting the tween's duration keeps the end signals from firing before the flight
		// finishes.
		yield return new WaitForSeconds( _twp.duration );

		LostMain.Instance.ShowScore = true;

		IsMoveEnd = true;
		LostMain.Instance.OnAnimEnd();
	}

	
	public IEnumerator Move( int nStep )
	{
		Debug.Log( "==== [Player move step is " + nStep + " ]====", Debug.PrintLevel.all );
		_nMoveStep = nStep;

		// Awake hid the icon, so it is shown when the player first leaves slot 0.
		if ( Pos == 0 ) _uIcon.enabled = true;

		while( _nMoveStep > 0 )
		{
			// Checked before every step, so the player never passes the thief. Example: Pos 4,
			// thief at 6, nStep 5: the player moves to 5 and 6, then stops with 3 steps unused.
			if ( Pos >= LostMain.Instance._Thief.Pos )
			{
				_nMoveStep = 0;
				break;
			}
			
			// PlayMoveAnim decrements _nMoveStep, and that decrement is what ends the loop.
			yield return StartCoroutine( PlayMoveAnim( AnimDelay ) );
		}

		LostMain.Instance.ShowScore = true;

		IsMoveEnd = true;
		LostMain.Instance.OnAnimEnd();
	}

	private IEnumerator PlayMoveAnim( float fDelay )
	{
		// Pos is raised before the clip plays, so the clip named is the destination's: moving from
		// 3 plays "gogo4_Animation". The wait is the clip length plus fDelay.
		Pos++;

		GetComponent<Animation>().Play( "gogo" + Pos.ToString() + "_Animation" );
		yield return new WaitForSeconds( GetComponent<Animation>()[ "gogo" + Pos.ToString() + "_Animation" ].length + fDelay );
		
		_nMoveStep--;
	}

	public void ShowPlayerIcon()
	{
		_uIcon.enabled = true;
	}
}
