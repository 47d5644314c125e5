using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// G03 bonus core: five stages of covered dishes (ItemBox). The start page's OK opens the first stage; each pick goes
/// to the host, whose answer lays out the stage's dishes; the picked cover lifts and its points count, the others are
/// revealed and the next stage opens, until a bug ends the round or the last stage is played. The host's result then
/// shows the win on the result page, whose OK goes back to the main game.
/// </summary>
public class FoodMain : BonusMainBase<FoodMain>
{
	public enum GameState
	{
		COMMENT = 0,
		PLAY,
		WAIT_SERVER,
		OPEN,
		RESULT
	}

	public ItemBox _ItemBox;
	public TotalWin _TotalWin;
	public float StageWait = 2f;

	private GameState _nGameState = GameState.COMMENT;
	private int _nStage = 0;
	private int _nLastTouch = -1;
	private int _nTotalWin = -1;
	private float _fNextTime;

	void Start()
	{
		_ItemBox.Reset(_nStage);
		_ItemBox.EnableTouch(false);
		_TotalWin.SetPoints(0);
		_ResultObj.SetActive(false);
		_CommentObj.SetActive(true);
	}

	void Update()
	{
		if (_nGameState != GameState.OPEN || Time.time < _fNextTime)
			return;
		if (_nTotalWin >= 0)
		{
			_nGameState = GameState.RESULT;
			ShowResult(_TotalWin, _nTotalWin);
			return;
		}
		_nStage++;
		_ItemBox.Reset(_nStage);
		_ItemBox.EnableTouch(true);
		_nGameState = GameState.PLAY;
	}

	protected override void Begin()
	{
		_ItemBox.EnableTouch(true);
		_nGameState = GameState.PLAY;
	}

	/// <summary>A cover was picked.</summary>
	public void OnTouchItem(int nIndex)
	{
		_nLastTouch = nIndex;
		_ItemBox.EnableTouch(false);
		_nGameState = GameState.WAIT_SERVER;
		SendPick(nIndex);
	}

	/// <summary>
	/// The picked cover has lifted: its points count and the stage's other dishes are shown.
	/// </summary>
	public void AddTotalWin(int nPoint)
	{
		if (nPoint > 0)
			_TotalWin.AddPoints(nPoint);
		_ItemBox.OpenAll(true);
		_fNextTime = Time.time + StageWait;
		_nGameState = GameState.OPEN;
	}

	/// <summary>
	/// The host's answer to a pick: 2 (0: the stage's points, -1 for a bug) or, for the last pick, 4 (0: total win, 1:
	/// the stage's points, 2: per-line bet).
	/// </summary>
	public void ReceiveData(int nPrtID, Dictionary<int, object> Params)
	{
		switch (nPrtID)
		{
		case 2:
			_ItemBox.SetScore((int[])Params[0], _nStage);
			_ItemBox.EnableShowResult(_nLastTouch);
			break;
		case 4:
			_nTotalWin = (int)Params[0];
			PerLineBet = (float)Params[2];
			_ItemBox.SetScore((int[])Params[1], _nStage);
			_ItemBox.EnableShowResult(_nLastTouch);
			break;
		}
	}
}
