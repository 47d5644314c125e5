/*
 * Holds a level's selectable objects and their scores. GenerateScore fills _score at random or
 * from a fixed table, then shuffles it. Reset writes each score, scaled by PirateMain.BonusBet,
 * into the matching PirateScore and hides all scores and ghosts. OpenAll disables every item and
 * dims the unopened ones. ShowFightResult reads the fight platform on _Select[0] and picks a sound
 * and timeline frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class PirateLevel : MonoBehaviour {

	private float _totalTime = 0;

	public List<GameObject> _Select = new List<GameObject>();

	public List<int> _score = new List<int>();			//game item score
	public int GenerateMode = 1; //1.測試組合

	public float TotalTime
	{
		get	{ return _totalTime; }
	}

	void Start ()
	{
	}
	
	void Update ()
	{
	
	}

	public void SetScore( int nIndex, int nPoint )
	{
		if ( nIndex < 0 || nIndex >= _score.Count )
			return;

		// The index is checked against _score but used on _Select, so the two lists are expected
		// to line up.
		_Select[ nIndex ].GetComponentInChildren<PirateScore>().Point = nPoint;
	}

	public void SetScore( int[] nAllPoint )
	{
		for ( int i = 0 ; i < _Select.Count && i < nAllPoint.Length ; ++i )
		{
			SetScore( i, nAllPoint[ i ] );
		}
	}

	public void Reset( bool bGenScore = false )
	{
		if ( bGenScore )
			GenerateScore();

		int i = 0;
		foreach ( GameObject select in _Select )
		{
			PirateScore uScore = select.GetComponentInChildren<PirateScore>();
			// The product is cast to int, dropping any fraction: 150 × 2 gives 300, and 50 × 1.5
			// gives 75. Slots past the end of _score get 0.
			uScore.Point = ( i < _score.Count ) ? (int)( _score[ i ] * PirateMain.Instance.BonusBet ) : ( 0 );
			uScore.Hide();
			++i;
		}

		i = 0;
		foreach ( GameObject select in _Select )
		{
			PirateGhost uGhost = select.GetComponentInChildren<PirateGhost>();
			uGhost.Hide();
		}
	}

	public void EnableTouch( bool bEnable )
	{
		foreach ( GameObject select in _Select )
		{
			select.GetComponent<Collider>().enabled = bEnable;
		}
	}

	public void BonusOpen( int nIndex )
	{
		Debug.Log( "Open Select", Debug.PrintLevel.all );
		// This looks the component up on the object itself, while OpenAll searches its children.
		_Select[ nIndex ].GetComponent<PirateSelect>().OpenAnim(); 
	}

	public void OpenAll()
	{
		foreach ( GameObject select in _Select )
		{
			PirateSelect s = select.GetComponentInChildren<PirateSelect>();
			s.GetComponent<Collider>().enabled = false;
			// Every collider is disabled, but only unopened items are dimmed and moved to z -20.
			if ( !s.IsOpen )
			{
				s.ShowDraken();
				s._Ghost.transform.localPosition = new Vector3( 0, 0, -20 );
				s._Score.transform.localPosition = new Vector3( 0, 0, -20 );
			}
		}
	}

	public void ShowFightResult()
	{
		// Positive plays sound 7 and frame 30, negative plays sound 8 and frame 130, and 0
		// (nothing pressed) plays frame 300 with no sound.
		if ( _Select[ 0 ].GetComponent<PirateFightPlatform>().PressFightBtn > 0 )
		{
			AudioManager.Instance.PlaySound( 7 );
			_Select[ 0 ].GetComponent<UITimeLine>().GotoAndPlayFrame( 30 );
		}
		else if ( _Select[ 0 ].GetComponent<PirateFightPlatform>().PressFightBtn < 0 )
		{
			AudioManager.Instance.PlaySound( 8 );
			_Select[ 0 ].GetComponent<UITimeLine>().GotoAndPlayFrame( 130 );
		}
		else
		{
			_Select[ 0 ].GetComponent<UITimeLine>().GotoAndPlayFrame( 300 );
		}
	}

	public void GenerateScore()
	{
		GenerateScore( GenerateMode );
	}

	public void GenerateScore( int nMode )
	{
		if ( nMode == 0 )
		{
			for ( int i = 0 ; i < _Select.Count ; ++i )
			{
				// Mode 0 gives 1 to 99 per slot and needs _score to be at least as long as
				// _Select. The first two entries are then set to -1.
				_score[ i ] = Random.Range( 1, 100 );
			}

			if ( _score.Count > 1 )
			{
				_score[ 0 ] = -1;
				_score[ 1 ] = -1;
			}
		}
		else
		{
			int[,] arrderScore = {
				{ 100,  50, 200, 150, 100 },
				{  50, 150, 200, 100,  50 },
				{ 200, 100,  50, 100,  50 }
			};

			// Other modes pick one of three rows. Each row has five columns, so this needs at most
			// five selects.
			int nRandomArr = Random.Range( 0, 3 );
			for ( int i = 0 ; i < _Select.Count ; ++i )
			{
				_score[ i ] = arrderScore[ nRandomArr, i ];
			}
		}

		// Each entry is swapped with a random one, so the -1 entries from mode 0 can end up in any
		// slot.
		for ( int i = 0 ; i < _score.Count ; ++i )
		{
			int nIndex = Random.Range( 0, _score.Count );
			int n = _score[ i ];
			_score[ i ] = _score[ nIndex ];
			_score[ nIndex ] = n;
		}
	}
}
