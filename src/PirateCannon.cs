/*
 * A tappable item that opens on its first press, then plays its UITimeLine. BeginAnim does nothing
 * until the item is open. ShowResult and ShowScore branch on the linked PirateScore: a positive
 * Point gives frame 130 and the score, otherwise frame 190 and the ghost.
 */
using UnityEngine;

public class PirateCannon : MonoBehaviour {

	private bool _bIsOpen = false;
	public int SoundID;

	public bool IsOpen { get { return _bIsOpen; } }

	public PirateScore _Score;
	public PirateGhost _Ghost;

	private UITimeLine _uTimeLine = null;


	void Start ()
	{
		_uTimeLine = GetComponent<UITimeLine>();
	}

	void Update()
	{

	}

	public void BeginAnim()
	{
		if ( !IsOpen )
			return;

		_uTimeLine.GotoAndPlayFrame( 10 );
	}
	
	public void ShowResult()
	{
		// Zero and negative points, such as -1, count as no score.
		if ( _Score.Point > 0 )
			_uTimeLine.GotoAndPlayFrame( 130 );
		else
			_uTimeLine.GotoAndPlayFrame( 190 );
	}

	public void ShowScore()
	{
		if ( _Score.Point > 0 )
			_Score.Show( false );
		else
			_Ghost.Show();
	}

	private void OnPress( bool isDown )
	{
		if ( !isDown )
			return;

		if ( IsOpen )
			return;

		_bIsOpen = true;
		// Turning the collider off means only the first press counts. Nothing shown here sets
		// _bIsOpen back to false.
		GetComponent<Collider>().enabled = false;
		AudioManager.Instance.PlaySound( SoundID );
	}
}
