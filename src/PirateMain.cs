using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// G09 bonus core: a sword fight, then a treasure pick. The start page's OK opens the fight: each round the player
/// picks one of the platform's three buttons, the host says which hold a fight (its points) and what is left of both
/// lives, and the platform shows them and falls; it rises again until one side has no life left. Beating the enemy
/// opens the treasure stage (one pick); the host's result ends the round on the result page, whose OK goes back to
/// the main game.
/// </summary>
public class PirateMain : BonusMainBase<PirateMain>
{
	public enum GameState
	{
		COMMENT = 0,
		PLAY,
		WAIT_SERVER,
		FIGHT,
		OPEN,
		RESULT
	}

	public UICamera _Camera;
	/// <summary>The stages: the fight (its first item holds the platform) and the treasure pick.</summary>
	public List<PirateLevel> _Levels = new List<PirateLevel>();
	public PirateFightPlatform _Platform;
	public Life _PlayerLife;
	public Life _EnemyLife;
	public TotalWin _TotalWin;
	public float BonusBet = 1f;
	public float ResultWait = 2f;

	private GameState _nGameState = GameState.COMMENT;
	private int _nStage = 1;
	private int _nLastTouch = -1;
	private int _nTotalWin = -1;
	private float _fResultTime;

	/// <summary>1: the fight, 2: the treasure pick.</summary>
	public int Stage
	{
		get { return _nStage; }
	}

	void Start()
	{
		_TotalWin.SetPoints(0);
		_Levels[1].gameObject.SetActive(false);
		_ResultObj.SetActive(false);
		_CommentObj.SetActive(true);
	}

	void Update()
	{
		if (_nGameState == GameState.OPEN && Time.time >= _fResultTime)
		{
			_nGameState = GameState.RESULT;
			GameEnableTouch();
			ShowResult(_TotalWin, _nTotalWin);
		}
	}

	public void GameEnableTouch()
	{
		_Camera.useMouse = true;
		_Camera.useTouch = true;
	}

	public void GameDisableTouch()
	{
		_Camera.useMouse = false;
		_Camera.useTouch = false;
	}

	protected override void Begin()
	{
		_nGameState = GameState.PLAY;
	}

	/// <summary>A fight button or a treasure was picked.</summary>
	public void OnTouchItem(int nIndex)
	{
		_nLastTouch = nIndex;
		_nGameState = GameState.WAIT_SERVER;
		SendPick(nIndex);
	}

	/// <summary>
	/// The platform has risen (its tween's end): a fight button may be pressed.
	/// </summary>
	public void OnFightUp()
	{
		GameEnableTouch();
	}

	/// <summary>
	/// The platform has fallen after showing a round: the fight goes on, or its end is shown and the treasure stage
	/// or the result follows.
	/// </summary>
	public void OnFightDown()
	{
		if (_PlayerLife.RemainLife > 0 && _EnemyLife.RemainLife > 0)
		{
			_Platform.Rise();
			_nGameState = GameState.PLAY;
			return;
		}
		_Levels[0].ShowFightResult();
		_Platform.CheckLife();
		if (_nTotalWin >= 0)
		{
			Finish();
			return;
		}
		_nStage = 2;
		_Levels[0].gameObject.SetActive(false);
		_Levels[1].gameObject.SetActive(true);
		_Levels[1].Reset();
		_Levels[1].EnableTouch(true);
		_nGameState = GameState.PLAY;
		GameEnableTouch();
	}

	/// <summary>
	/// The host's answer to a pick: 1 (0: the stage's values, a fight's or treasure's points, -1 for none, 1: the
	/// player's lives, 2: the enemy's lives) or, for the last pick, 4 (0: total win, 1: the stage's values, 2: per-line
	/// bet, 3 and 4: the lives).
	/// </summary>
	public void ReceiveData(int nPrtID, Dictionary<int, object> Params)
	{
		switch (nPrtID)
		{
		case 1:
			Show((int[])Params[0], (int)Params[1], (int)Params[2]);
			break;
		case 4:
			_nTotalWin = (int)Params[0];
			PerLineBet = (float)Params[2];
			Show((int[])Params[1], (int)Params[3], (int)Params[4]);
			if (_nStage == 2)
			{
				_Levels[1].OpenAll();
				Finish();
			}
			break;
		}
	}

	private void Show(int[] nValues, int nPlayerLife, int nEnemyLife)
	{
		if (nValues[_nLastTouch] > 0)
			_TotalWin.AddPoints(nValues[_nLastTouch]);
		if (_nStage == 1)
		{
			_Platform.SetFightBtn(nValues);
			_Platform.OnSelected();
			_PlayerLife.SetHP(nPlayerLife);
			_EnemyLife.SetHP(nEnemyLife);
			_nGameState = GameState.FIGHT;
			return;
		}
		_Levels[1].SetScore(nValues);
		_Levels[1].BonusOpen(_nLastTouch);
	}

	private void Finish()
	{
		_fResultTime = Time.time + ResultWait;
		_nGameState = GameState.OPEN;
	}
}
