using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the pick bonus cores (Main, FoodMain, PirateMain, DragonMain, AladdinBonusCore) share: the core found on the
/// scene's "BonusGame" object, its sender to the host (HostSend), the start page whose OK begins the round and the
/// result page with the total win, whose OK goes back to the main game.
/// </summary>
public abstract class BonusMainBase<T> : MonoBehaviour where T : BonusMainBase<T>
{
	public delegate void HostProtocol(int nPrtID, Dictionary<int, object> Params);
	public static HostProtocol HostSend = null;

	public GameObject _CommentObj;
	public GameObject _ResultObj;
	public float PerLineBet = 0.1f;

	private bool _bLeaving = false;

	private static T _Instance = null;
	public static T Instance
	{
		get
		{
			if (!_Instance)
				_Instance = GameObject.Find("BonusGame").GetComponent<T>();
			return _Instance;
		}
	}

	void OnDestroy()
	{
		_Instance = null;
	}

	/// <summary>
	/// The OK of the start page (the round begins), then of the result page.
	/// </summary>
	public void OnOkay()
	{
		if (_CommentObj.activeSelf)
		{
			_CommentObj.SetActive(false);
			Begin();
		}
		else if (_ResultObj.activeSelf && !_bLeaving)
		{
			_bLeaving = true;
			BonusGameManager.Instance.ToMainGame();
		}
	}

	/// <summary>The start page has closed: the first pick is allowed.</summary>
	protected abstract void Begin();

	/// <summary>A pick goes to the host: 1, with the item's index at key 0.</summary>
	protected void SendPick(int nIndex)
	{
		Dictionary<int, object> Params = new Dictionary<int, object>();
		Params[0] = nIndex;
		HostSend(1, Params);
	}

	/// <summary>The result page with the host's total win.</summary>
	protected void ShowResult(TotalWin totalWin, int nTotalWin)
	{
		totalWin.SetPoints(nTotalWin);
		_ResultObj.SetActive(true);
		PageComment page = _ResultObj.GetComponentInChildren<PageComment>();
		page.PerLineBet = PerLineBet;
		page.SetScore(totalWin.Points);
	}
}
