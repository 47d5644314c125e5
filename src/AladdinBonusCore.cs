using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// G21 bonus: the chest pick. The start page's press (OnMsgStartClick) lets the player pick; each pick goes to the
/// host, whose answer opens the chest (a score, or "take all", which ends the round); when the picks are used up the
/// host's result reveals the other chests and the result page shows the win, and its press goes back to the main game.
/// </summary>
public class AladdinBonusCore : BonusMainBase<AladdinBonusCore>
{
	public enum GameState
	{
		COMMENT = 0,
		PLAY,
		WAIT_SERVER,
		RESULT
	}

	public AladdinChestManager _ChestManager;
	public AladdinTotalWin _TotalWin;
	/// <summary>The timeline frame where a chest opens once its prize is known.</summary>
	public int OpenFrame = 30;
	public float ResultWait = 3f;

	private GameState _nGameState = GameState.COMMENT;
	private int _nLastTouch = -1;

	/// <summary>
	/// A pick is taken only while the round waits for one.
	/// </summary>
	public bool CanPress
	{
		get { return _nGameState == GameState.PLAY; }
	}

	void Start()
	{
		_TotalWin.SetInitTotalWin(0);
		_ResultObj.SetActive(false);
		_CommentObj.SetActive(true);
		_nGameState = GameState.COMMENT;
	}

	/// <summary>
	/// Sent by the start page's and the result page's AladdinPageComment when pressed.
	/// </summary>
	void OnMsgStartClick()
	{
		OnOkay();
	}

	protected override void Begin()
	{
		_nGameState = GameState.PLAY;
	}

	/// <summary>A chest was picked.</summary>
	public void OnTouchItem(int nIndex)
	{
		if (!CanPress)
			return;
		_nLastTouch = nIndex;
		_nGameState = GameState.WAIT_SERVER;
		SendPick(nIndex);
	}

	/// <summary>
	/// The host's answer to a pick: 1 (one chest: 0 its kind, 1 its score) or 4 (the last pick: 0 total win, 1 every
	/// chest's kind, 2 the pick order of each chest, -1 for one never picked, 3 every chest's score, 4 the per-line bet).
	/// </summary>
	public void ReceiveData(int nPrtID, Dictionary<int, object> Params)
	{
		switch (nPrtID)
		{
		case 1:
			OpenChest(_nLastTouch, (int)Params[0], (int)Params[1]);
			_nGameState = GameState.PLAY;
			break;
		case 4:
			int[] kinds = (int[])Params[1];
			int[] order = (int[])Params[2];
			int[] scores = (int[])Params[3];
			OpenChest(_nLastTouch, kinds[_nLastTouch], scores[_nLastTouch]);
			PerLineBet = (float)Params[4];
			_nGameState = GameState.RESULT;
			StartCoroutine(_ChestManager.SetChestTreasure(kinds, order, scores));
			StartCoroutine(ShowResult((int)Params[0]));
			break;
		}
	}

	private void OpenChest(int nIndex, int nKind, int nScore)
	{
		AladdinChestAnimControl chest = _ChestManager.m_SelectChestList[nIndex].GetComponent<AladdinChestAnimControl>();
		chest.m_iWinChestKindNumber = nKind;
		chest.ChestWinScoreLabel.text = nScore.ToString();
		StartCoroutine(chest.TimeLinePlay(OpenFrame));
		_TotalWin.AddCurrentPoints(nScore);
	}

	private IEnumerator ShowResult(int nTotalWin)
	{
		yield return new WaitForSeconds(ResultWait);
		_TotalWin.SetInitTotalWin(nTotalWin);
		_ResultObj.SetActive(true);
		AladdinPageComment page = _ResultObj.GetComponentInChildren<AladdinPageComment>();
		page.fPerLineBet = PerLineBet;
		page.SetScore(nTotalWin);
	}
}
