using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// G01 bonus core: the cloth panels (Canvas). The start page's OK lets the player press one panel at a time; the
/// host answers each press with the panel's points (a ghost when not positive, which costs a life); once the panel's
/// score or ghost has shown (OnDisplay) the next press is allowed. The host's result ends the round: the other
/// panels are revealed, the result page shows the win and its OK goes back to the main game.
/// </summary>
public class Main : BonusMainBase<Main>
{
	public enum GameState
	{
		COMMENT = 0,
		PLAY,
		OPENALL,
		RESULT
	}

	public Canvas _Canvas;
	public Life _Life;
	public TotalWin _TotalWin;
	public float BonusBet = 1f;
	public float ResultWait = 2f;

	private GameState _nGameState = GameState.COMMENT;
	private int _nPressNumber = 0;
	private int _nLastTouch = -1;
	private int _nTotalWin = -1;
	private float _fResultTime;

	/// <summary>
	/// Presses the player may make now: one while a panel can be picked, none while a pick is being answered.
	/// </summary>
	public int PressNumber
	{
		get { return _nPressNumber; }
	}

	void Start()
	{
		_Canvas.Reset();
		_Canvas.EnableTouch(false);
		_TotalWin.SetPoints(0);
		_ResultObj.SetActive(false);
		_CommentObj.SetActive(true);
	}

	void Update()
	{
		if (_nGameState == GameState.OPENALL && Time.time >= _fResultTime)
		{
			_nGameState = GameState.RESULT;
			ShowResult(_TotalWin, _nTotalWin);
		}
	}

	protected override void Begin()
	{
		_Canvas.EnableTouch(true);
		_nPressNumber = 1;
		_nGameState = GameState.PLAY;
	}

	/// <summary>
	/// A panel was pressed: its points are asked of the host; false, as the panel shows them only when they come.
	/// </summary>
	public bool OnTouchItem(int nIndex)
	{
		_nPressNumber = 0;
		_nLastTouch = nIndex;
		SendPick(nIndex);
		return false;
	}

	/// <summary>
	/// The pressed panel's score or ghost has shown: the points count, a ghost costs a life; then the next press, or
	/// the reveal of the rest once the host has sent the result.
	/// </summary>
	public void OnDisplay()
	{
		int nPoint = _Canvas._AllCanvasObj[_nLastTouch].GetComponentInChildren<Score>().Point;
		if (nPoint > 0)
			_TotalWin.AddPoints(nPoint);
		else
			_Life.DecLife();

		if (_nTotalWin < 0)
		{
			_nPressNumber = 1;
			return;
		}
		_Canvas.EnableTouch(false);
		_Canvas.OpenAll();
		_fResultTime = Time.time + _Canvas.TotalTime + ResultWait;
		_nGameState = GameState.OPENALL;
	}

	/// <summary>
	/// The host's answer to a pick (as the other pick bonus games, P31NetBonus): 1 (0: the panel's points) or 4 (0:
	/// total win, 1: every panel's points, 2: per-line bet).
	/// </summary>
	public void ReceiveData(int nPrtID, Dictionary<int, object> Params)
	{
		switch (nPrtID)
		{
		case 1:
			Open((int)Params[0]);
			break;
		case 4:
			int[] nAllPoint = (int[])Params[1];
			for (int i = 0; i < nAllPoint.Length; i++)
			{
				if (i != _nLastTouch)
					_Canvas.SetScore(i, nAllPoint[i]);
			}
			_nTotalWin = (int)Params[0];
			PerLineBet = (float)Params[2];
			Open(nAllPoint[_nLastTouch]);
			break;
		}
	}

	private void Open(int nPoint)
	{
		_Canvas.SetResult(_nLastTouch, nPoint);
		Fabric fab = _Canvas._AllCanvasObj[_nLastTouch].GetComponentInChildren<Fabric>();
		fab.Flash(fab.FlashFreq, 2);
	}
}
