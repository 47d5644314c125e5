/*
 * Holds the list of bank tiles, fills their point values and reveals every tile at the end of the
 * game. OpenAll darkens unopened tiles, disables all colliders, adds their TweenColor durations
 * into TotalTime and sets _nOpenAll to 0. Update then walks the list: for a closed tile it starts
 * PressureDrak and waits on _bGoNextObj until the tween's callback OpenNextObj marks the tile
 * open, and the next frame shows that tile and moves on. Score holds base values that Reset scales
 * by BankMain.Instance.BonusBet.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bank controller.
/// </summary>
public class BankController : MonoBehaviour
{
	public int GenerateMode = 1;
	public List<int> Score;
	public List<GameObject> _AllBankObj;
	private float _totalTime = 0;
	
	public float TotalTime { 
		get { return _totalTime; }}
	
	private int _nOpenAll = -1;
	
	private bool _bGoNextObj = false;
	
	private void Awake()
	{
		// find all bonus if there is no asign
		if (_AllBankObj.Count <= 0)
		{
			// With no assigned list, collects children named Bank1, Bank2 and so on in order,
			// stopping at the first missing name or after 100; list order gives each tile's index.
			for (int i = 1; i <= 100; i++)
			{
				Transform trans = transform.Find("Bank" + i);
				if(trans == null)
					break;
				GameObject obj = trans.gameObject;
				if(obj == null)
					break;
				_AllBankObj.Add(obj);		// add bank object
			}
		}
	}

	private void Update()
	{
		// -1 means no reveal is running, and reaching the end of the list sets it back to -1.
		if (_nOpenAll < 0)
			return;
		
		if (_nOpenAll >= _AllBankObj.Count)
		{
			_nOpenAll = -1;
			return;
		}
		
		// Waits while the current tile's dark tween runs.
		if (_bGoNextObj)
			return;
		
		BankBonus bonus = _AllBankObj[_nOpenAll].GetComponentInChildren<BankBonus>();
		if (!bonus.IsOpen)
		{
			bonus.PressureDrak();
			bonus.ShowResult(false);
			_bGoNextObj = true;
		}
		else
		{
			bonus.ShowResult(true);
			_nOpenAll++;		// go next
		}
	}

	public void OpenAll()
	{
		foreach (GameObject obj in _AllBankObj)
		{
			BankBonus bonus = obj.GetComponentInChildren<BankBonus>();
			bonus.GetComponent<Collider>().enabled = false;
			if (!bonus.IsOpen)
			{
				bonus._Ghost.StopAnim();
				bonus._Ghost.Dark();
				bonus._Score.Dark();
				_totalTime += bonus.GetComponent<TweenColor>().duration;
			}
		}

		_nOpenAll = 0;
	}
	
	public void OpenNextObj()
	{
		_AllBankObj[_nOpenAll].GetComponentInChildren<BankBonus>().Open();
		_bGoNextObj = false;
	}
	
	/// <summary>
	/// Sets the score.
	/// </summary>
	/// <param name="nIndex">N index.</param>
	/// <param name="nPoint">N point.</param>
	public void SetScore(int nIndex, int nPoint)
	{
		// The index is checked against Score rather than the tile list, and an already open tile
		// keeps its value.
		if (nIndex < 0 || nIndex >= Score.Count)
			return;

		if (_AllBankObj[nIndex].GetComponentInChildren<BankBonus>().IsOpen)
			return;

		Debug.Log("====== Set bonus_" + nIndex + " score is " + nPoint, Debug.PrintLevel.all);
		_AllBankObj[nIndex].GetComponentInChildren<BankScore>().Point = nPoint;
	}
	public void SetScore(int[] nAllPoint)
	{
		// Stops at the shorter of the tile list and the array; extra entries on either side are
		// ignored.
		for (int i = 0; i < _AllBankObj.Count && i < nAllPoint.Length; i++)
			SetScore(i, nAllPoint[i]);
	}
	public void Reconnect(int[] nAllPoint)
	{
		for (int i = 0; i < _AllBankObj.Count && i < nAllPoint.Length; i++)
		{
			// Zero entries are skipped, so those tiles stay closed and selectable.
			if (nAllPoint[i] != 0)
			{
				_AllBankObj[i].GetComponentInChildren<BankBonus>()._Score.Point = nAllPoint[i];
				_AllBankObj[i].GetComponentInChildren<BankBonus>().SetBonus();
			}
		}
	}

	/// <summary>
	/// Reset and GenerateScore 
	/// </summary>
	public void Reset(bool bGenScore = false)
	{
		// if need generate score
		if (bGenScore)
			GenerateScore();
		
		int i = 0;
		foreach (GameObject obj in _AllBankObj)
		{
			BankScore score = obj.GetComponentInChildren<BankScore>();
			// Example: a Score entry of 10 with BonusBet 1.5 gives 15 points, truncated toward
			// zero; tiles beyond Score get 0.
			score.Point = (i < Score.Count)? (int)(Score[i] * BankMain.Instance.BonusBet) : 0;
			score.HidePoint();
			i++;
		}
		
		i = 0;
		foreach (GameObject obj in _AllBankObj)
		{
			BankGhost ghost = obj.GetComponentInChildren<BankGhost>();
			ghost.HideGhost();
		}
	}
	
	public void EnableTouch(bool bEnable)
	{
		foreach (GameObject obj in _AllBankObj)
			obj.GetComponentInChildren<BankBonus>().GetComponent<Collider>().enabled = bEnable;
	}

	/// <summary>
	/// Starts a three-cycle flash; the tile's Update reveals the result when the flash ends.
	/// </summary>
	public void Open(int nIndex)
	{
		float _fFlashFreq = _AllBankObj[nIndex].GetComponentInChildren<BankBonus>().FlashFreq;
		_AllBankObj[nIndex].GetComponentInChildren<BankBonus>().Flash(_fFlashFreq, 3);
	}

	public void GenerateScore()
	{
		GenerateScore(GenerateMode);
	}
	/// <summary>
	/// Mode 0 fills random values from 1 to 99. Any other mode copies one of three table rows
	/// chosen by Random.Range(0, 3), so Score.Count must not exceed the row length of 15.
	/// </summary>
	public void GenerateScore(int nMode)
	{
		if (nMode == 0)
		{
			// random mode
			for (int i = 0; i < Score.Count; i++)
				Score[i] = Random.Range(1, 100);
			// With two or more entries, the first two become -1 before the shuffle moves them.
			if (Score.Count > 1)
			{
				Score[0] = -1;		// bug type
				Score[1] = -1;		// bug type
			}
		}
		else 
		{
			// sperate mode
			// Score should be order me first
			int[,] nScore = new int[,] {
				{ 999, 999, 999, 999, 999, 999, 999, 999, 999, 999, 
					999, 999, 999, 999, 999 },
					{ 999, 999, 999, 999, 999, 999, 999, 999, 999, 999, 
						999, 999, 999, 999, 999 },
						{ 999, 999, 999, 999, 999, 999, 999, 999, 999, 999, 
							999, 999, 999, 999, 999 }
			};
			
			// select random score
			int nRand = Random.Range(0, 3);
			// set score
			for (int i = 0; i < Score.Count; i++)
				Score[i] = nScore[nRand, i];
		}
		
		// shuffle
		for (int i = 0; i < Score.Count; i++)
		{
			// Swaps each position with a random one from the whole list, which only reorders the
			// values.
			int n = Random.Range(0, Score.Count);
			int temp = Score[i];
			Score[i] = Score[n];
			Score[n] = temp;
		}
	}
}
