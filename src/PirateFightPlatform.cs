/*
 * Runs one fight round. The platform rises through TweenPosition, and each button gets a hidden
 * value of 1 or -1, either made here or supplied by SetFightBtn. OnSelected reveals every value
 * and records the pressed one, and Update lowers the platform once DisplayWait has passed. When
 * the tween finishes, it calls _EventReceiver with the up or down method name. CheckLife and
 * CheckEnemyLife jump the timeline according to remaining lives.
 */
using UnityEngine;

using System.Collections.Generic;

public class PirateFightPlatform : MonoBehaviour {

	public Vector3 UpPos;
	public Vector3 DownPos;

	public float DisplayWait;

	public List<int> Fights;	//兇器出法  [friendly(-1) / fight(1)]
	/// <summary>
	/// The pressed button's value, read as PressFightBtn by PirateLevel.ShowFightResult. It stays 0
	/// until a selection is made.
	/// </summary>
	private int _nFight;

	public List<PirateFightButton> _Buttons;

	public PirateCharacter _Player;
	public PirateCharacter _Enemy;

	public Life _EnemyLife;
	public PirateScore _HitBonus;

	public GameObject _EventReceiver;
	public string _CallWhenFinishedUp;
	public string _CallWhenFinishedDown;

	public TweenPosition _twp;

	private UITimeLine _uTimeLine;
	private bool _bShowResult = false;
	private float _fLastTime;

	public int PressFightBtn { get { return _nFight; } }

	void Start()
	{
		_uTimeLine = GetComponent<UITimeLine>();
		
		_twp.enabled = false;

		Rise();
	}

	void Update()
	{
		if ( !_bShowResult )
			return;

		// Polled each frame. Example: with DisplayWait 2, Fall runs on the first frame more than 2
		// s after OnSelected, and only once.
		if ( Time.time - _fLastTime > DisplayWait )
		{
			Fall();

			_fLastTime = Time.time;
			_bShowResult = false;
		}
	}

	public void Reset()
	{
		// Values are only generated locally when HostSend is null; otherwise the values set by
		// SetFightBtn are kept.
		if ( PirateMain.HostSend == null )
		{
			GenerateFight();
		}

		_bShowResult = false;

		// Stays -1 until OnSelected assigns a bonus.
		_HitBonus.Point = -1;

		foreach ( PirateFightButton btn in _Buttons )
		{
			btn.Reset();
		}
	}

	public void Rise()
	{
		Reset();

		_twp.Reset();
		_twp.enabled = false;
		_twp.eventReceiver = _EventReceiver;
		_twp.callWhenFinished = _CallWhenFinishedUp;
		_twp.from = DownPos;
		_twp.to = UpPos;
		_twp.enabled = true;
	}

	public void Fall()
	{
		DisableSymbol();

		_twp.Reset();
		_twp.enabled = false;
		_twp.eventReceiver = _EventReceiver;
		_twp.callWhenFinished = _CallWhenFinishedDown;
		_twp.from = UpPos;
		_twp.to = DownPos;
		_twp.enabled = true;
	}

	public void CheckLife()
	{
		
		// The player's life is checked first, so if both lives are 0, frame 120 plays.
		if ( PirateMain.Instance._PlayerLife.RemainLife <= 0 )
		{
			AudioManager.Instance.PlaySound( 10 );
			_uTimeLine.GotoAndPlayFrame( 120 );
		}
		else if ( PirateMain.Instance._EnemyLife.RemainLife <= 0 )
		{
			AudioManager.Instance.PlaySound( 9 );
			_uTimeLine.GotoAndPlayFrame( 225 );
		}
	}

	public void SetFightBtn( int[] Bonus )
	{
		// Only the overlapping prefix is copied; entries past the shorter length are left
		// unchanged.
		for ( int i = 0 ; i < Bonus.Length && i < Fights.Count ; ++i )
		{
			Fights[ i ] = Bonus[ i ];
		}
	}
	
	public void CheckEnemyLife()
	{
		if ( _EnemyLife.RemainLife <= 0 )
			_uTimeLine.GotoAndPlayFrame( 240 );
		else
			_uTimeLine.GotoAndPlayFrame( 44 );
	}

	private void DisableSymbol()
	{
		foreach ( PirateFightButton btns in _Buttons )
		{
			btns.HideSymbol();
		}
	}

	public void OnSelected()
	{
		// A repeat selection is ignored while a result is on show.
		if ( _bShowResult )
			return;

		foreach ( PirateFightButton btns in _Buttons )
		{
			btns.DisableTouch();

			if ( btns.IsClick )
			{
				// Fights is indexed by button ID, so each ID must be a valid index into Fights.
				_nFight = Fights[ btns.ID ];
				btns.ShowResult( Fights[ btns.ID ] );
			}
			else
			{
				btns.ShowDraken( Fights[ btns.ID ] );
			}
		}

		_bShowResult = true;
		_fLastTime = Time.time;

		if ( PirateMain.HostSend == null )
		{
			// The local bonus is 100 to 300 inclusive. In host mode the bonus is the pressed value
			// itself.
			_HitBonus.Point = Random.Range( 100, 301 );
		}
		else
		{
			_HitBonus.Point = _nFight;
		}
	}

	public void GenerateFight()
	{
		int[,] arrFights = 
		{
			{  1,  1, -1 },
			{  1, -1,  1 },
			{ -1, -1,  1 },
			{ -1,  1, -1 },
			{ -1,  1,  1 },
		};

		// Picks one of the five rows. Each row has three columns, so this needs at most three
		// buttons and a Fights list at least that long.
		int nRandomArr = Random.Range( 0, 5 );
		for ( int i = 0 ; i < _Buttons.Count ; ++i )
		{
			Fights[ i ] = arrFights[ nRandomArr, i ];
		}

		// Swaps each entry with a random one. The order changes but the count of 1s and -1s stays
		// the same: {1,1,-1} may become {-1,1,1}.
		for ( int i = 0 ; i < Fights.Count ; ++i )
		{
			int nIndex = Random.Range( 0, Fights.Count );
			int n = Fights[ i ];
			Fights[ i ] = Fights[ nIndex ];
			Fights[ nIndex ] = n;
		}
	}
}
