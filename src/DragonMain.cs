using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// G13 bonus core: the card fight with the dragon, then the gift boxes. The start page's OK deals the first round;
/// each card picked goes to the host, whose answer turns the cards (DragonGameSet plays the round); the fight goes on
/// until the dragon or the player's role falls. Beating the dragon opens the gifts (one pick); the host's result
/// shows the win on the result page, whose OK goes back to the main game.
/// </summary>
public class DragonMain : BonusMainBase<DragonMain>
{
	public enum GameState
	{
		COMMENT = 0,
		FIGHT,
		GIFT,
		RESULT
	}

	public TotalWin _TotalWin;
	public DragonGameSet _GameSet;
	public DragonGiftSet _GiftSet;

	private GameState _nGameState = GameState.COMMENT;
	private int _nTotalWin = -1;

	void Start()
	{
		_TotalWin.SetPoints(0);
		_GiftSet.gameObject.SetActive(false);
		_ResultObj.SetActive(false);
		_CommentObj.SetActive(true);
		_GameSet.roleCode = (DragonGameSet.RoleCode)Random.Range(0, 3);
		_GameSet.life = DragonGameSet.LIFE_MAX;
		_GameSet.setEnemyIife(DragonGameSet.LIFE_MAX);
	}

	protected override void Begin()
	{
		_nGameState = GameState.FIGHT;
		_GameSet.init(false);
	}

	/// <summary>A card or a gift was picked.</summary>
	public void sendData(int nIndex)
	{
		SendPick(nIndex);
	}

	/// <summary>
	/// The host's answer to a pick: a round with 1 (0: the five cards' values, DragonGameSet.CardValue, 1: their
	/// scores, 2: the role's lives, 3: the dragon's lives, 4: the lives a heal card gives, 5: the lives the dragon's
	/// strike takes); the last pick with 4 (0: total win, 1: per-line bet, then the round as keys 2-7, or the gifts'
	/// values at key 2).
	/// </summary>
	public void ReceiveData(int nPrtID, Dictionary<int, object> Params)
	{
		int nFirst = 0;
		if (nPrtID == 4)
		{
			_nTotalWin = (int)Params[0];
			PerLineBet = (float)Params[1];
			nFirst = 2;
		}
		else if (nPrtID != 1)
			return;

		if (_nGameState == GameState.GIFT)
		{
			_GiftSet.setGiftData((int[])Params[nFirst]);
			return;
		}
		_GameSet.setFlightResult((int[])Params[nFirst], (int[])Params[nFirst + 1], (int)Params[nFirst + 2],
		                         (int)Params[nFirst + 3], (int)Params[nFirst + 4], (int)Params[nFirst + 5]);
	}

	/// <summary>The dragon has fallen: the gifts.</summary>
	public void flightWin()
	{
		_nGameState = GameState.GIFT;
		_GameSet.gameObject.SetActive(false);
		_GiftSet.gameObject.SetActive(true);
		_GiftSet.init(false);
	}

	/// <summary>The player's role has fallen.</summary>
	public void flightLose()
	{
		ShowResult();
	}

	public void giftEnd()
	{
		ShowResult();
	}

	private void ShowResult()
	{
		_nGameState = GameState.RESULT;
		ShowResult(_TotalWin, _nTotalWin);
	}
}
