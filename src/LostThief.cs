/*
 * Moves the thief marker on the same 15-slot track and coordinates as LostPlayer, which reads Pos
 * to stop short of it. Move advances one slot per animation clip until the steps are used up or
 * slot 15 is reached, then sets IsMoveEnd and calls LostMain.OnAnimEnd. Outset returns a random
 * start distance.
 */
using UnityEngine;
using System.Collections;

public class LostThief : MonoBehaviour {

	public GameObject _Thief;

	private int _nThiefPos = 0;
	private int _nMoveStep = 0;

	private UISprite _uIcon;

	private bool _bMoveEnd = false;
	
	public int Pos
	{
		get { return _nThiefPos; }
		set { _nThiefPos = value; }
	}

	public bool IsMoveEnd
	{
		get { return _bMoveEnd; }
		set { _bMoveEnd = value; }
	}

	void Awake()
	{
		_uIcon = _Thief.GetComponent<UISprite>();
		// Unlike LostPlayer, Awake does not hide the icon here.
		_Thief.transform.localPosition = new Vector3( 385, -228, 0 );
	}

	public void LocatePos()
	{
		_uIcon.enabled = true;

		switch( Pos )
		{
		case  1: _Thief.transform.localPosition = new Vector3( 250, -208, 0 ); break;
		case  2: _Thief.transform.localPosition = new Vector3( 98, -217, 0 ); break;
		case  3: _Thief.transform.localPosition = new Vector3( -48, -250, 0 ); break;
		case  4: _Thief.transform.localPosition = new Vector3( -210, -260, 0 ); break;
		case  5: _Thief.transform.localPosition = new Vector3( -367, -223, 0 ); break;
		case  6: _Thief.transform.localPosition = new Vector3( -440, -125, 0 ); break;
		case  7: _Thief.transform.localPosition = new Vector3( -340, -39, 0 ); break;
		case  8: _Thief.transform.localPosition = new Vector3( -173, -40, 0 ); break;
		case  9: _Thief.transform.localPosition = new Vector3( 9, -49, 0 ); break;
		case 10: _Thief.transform.localPosition = new Vector3( 178, -24, 0 ); break;
		case 11: _Thief.transform.localPosition = new Vector3( 301, 43, 0 ); break;
		case 12: _Thief.transform.localPosition = new Vector3( 259, 141, 0 ); break;
		case 13: _Thief.transform.localPosition = new Vector3( 103, 190, 0 ); break;
		case 14: _Thief.transform.localPosition = new Vector3( -68, 166, 0 ); break;
		case 15: _Thief.transform.localPosition = new Vector3( -283.3818f, 149.6004f, 0 ); break;
		}
	}

	void Update()
	{
	
	}

	public IEnumerator Move( int step )
	{
		_nMoveStep = step;

		while( _nMoveStep > 0 )
		{
			// 15 is the last slot with coordinates. Example: Pos 13 with step 4 moves to 14 and
			// 15, then stops.
			if ( _nThiefPos >= 15 )
			{
				_nMoveStep = 0;
				break;
			}
			
			yield return StartCoroutine( PlayMoveAnim() );
		}

		// Unlike LostPlayer.Move, this does not set LostMain.ShowScore.
		_bMoveEnd = true;
		LostMain.Instance.OnAnimEnd();
	}

	private IEnumerator PlayMoveAnim()
	{
		// Incremented before the clip plays, so the clip played is the one for the destination
		// slot.
		_nThiefPos++;

		GetComponent<Animation>().Play( "gogo" + _nThiefPos.ToString() + "_Animation" );
		// A fixed 0.5 s pause follows each clip.
		yield return new WaitForSeconds( GetComponent<Animation>()[ "gogo" + _nThiefPos.ToString() + "_Animation" ].length + 0.5f );
		
		_nMoveStep--;
	}

	public int Outset()
	{
		// The integer Random.Range excludes its upper bound, so the result is 3, 4 or 5.
		return Random.Range( 3, 6 );
	}

	public void Hide()
	{
		_uIcon.enabled = false;
	}
}
