/*
 * Manages a group of HaItem children: it collects them at startup, numbers them by position,
 * pushes values from the Score list into them and passes touch, result and open-all requests on to
 * each item. Reset with bGenScore first refills Score through GenerateScore, then gives each item
 * its value, hides its score and shows the item again, so new scores are in place before the items
 * reappear.
 */
using UnityEngine;
using System.Collections.Generic;

public class HaItemSet : MonoBehaviour
{
	public int					GenerateMode = 1; // 0 - random, 1 - Fixed

	public List<int>			Score;
	
	public List<GameObject>		_AllItemObj;
	
	public HaActor				_Actor;
	
	void Awake() {
		// A list already filled in the inspector is kept; children are looked up by name only when
		// it is empty, stopping at the first missing name.
		if (_AllItemObj.Count > 0) return;
		
	    for (int i = 1; i <= 100; i++)
	    {
	        Transform	t = transform.Find("Actor" + i); // e.g. Actor1, Actor2
	        if (!t) break;
	        _AllItemObj.Add(t.gameObject);
	    }
		
	    // Indices follow list order from 0, so Actor1 gets Index 0.
	    int int_index = 0;
		foreach (GameObject item in _AllItemObj) {
	        item.GetComponent<HaItem>().Index = int_index++;
		}
	}
	
	public void Reset(int nStage, bool bGenScore = false) { // Called from HaGameCore.Reset()
		if (bGenScore)
			GenerateScore(GenerateMode, nStage);

		int	nIndex = 0;
		foreach (GameObject item in _AllItemObj) {
	        // Items past the end of Score get 0 points; nStage is passed along but not used by
	        // SetScore.
	        SetScore(nIndex, (nIndex < Score.Count) ? Score[nIndex] : 0, nStage);
			item.GetComponent<HaItem>().HideScore();
		    item.GetComponent<HaItem>().Show();
			nIndex++;
	    }
	}
	
	public void EnableTouch(bool bEnable) {
		foreach (GameObject item in _AllItemObj) {
		    item.GetComponent<HaItem>().EnableTouch(bEnable);
	    }
	}
	
	/// <summary>
	/// For Actor.
	/// </summary>
	public void EnableShowResult(int nIndex, int nMode) { // This is for Actor device.
		if (nIndex < _AllItemObj.Count) {
			// With an _Actor set, the item is handed to it as Trigger and nMode is not passed on.
			if (_Actor) {
				_Actor.Trigger = _AllItemObj[nIndex].GetComponent<HaItem>();
			} else {
				_AllItemObj[nIndex].GetComponent<HaItem>().EnableShowResult(nMode);
			}
		}
	}

	/// <summary>
	/// Called from HaGameCore at resetting Reward round. KeepScore will be 'true'.
	/// </summary>
	public void OpenAll(bool bKeepScore) {
		EnableTouch(false);

		foreach (GameObject item in _AllItemObj) {
			HaItem ha_item = item.GetComponent<HaItem>();
			// Items already opened by a touch are skipped; the rest show their score dimmed (mode
			// 1) or at normal look (mode 2).
			if (ha_item.Opened == false) {
				ha_item.ShowResult((bKeepScore) ? 2 : 1);
			}
    	}
	}
	
	public void SetScore(int nIndex, int nPoint, int nStage) {
		// Out-of-range indices are ignored without error.
		if (nIndex >= 0 && nIndex < _AllItemObj.Count) {
			_AllItemObj[nIndex].GetComponent<HaItem>().SetScore(nPoint);
		}
	}

	public void SetScore(int[] nAllPoint, int nStage) { // Called from HaGameCore.
		// Stops at the shorter of the two, so extra points or extra items are left alone.
		for (int i = 0; i < nAllPoint.Length && i < _AllItemObj.Count; ++i) {
			SetScore(i, nAllPoint[i], nStage);
		}
	}

	public void GenerateScore(int nMode, int nStage) { // Called from HaGameCore.
		if (0 == nMode) { // Random
			for (int i = 0; i < Score.Count; i++) {
				// The integer Random.Range excludes its upper bound, so values are 1 to 99.
				Score[i] = Random.Range(1, 100);
			}

			if (Score.Count > 0) {
				Score[0] = -1 /*BONUS_CHANCE_POINT*/;
			}
		} else { // Fixed
			// The fixed tables apply only when Score has exactly 3 or 6 entries; any other length
			// keeps its current values.
			int[]	n3 = new int[]{3, 5, 7};
			int[]	n6 = new int[]{5, 10, 15, 20, 25, 30};
			for (int i = 0; i < Score.Count; i++) {
				// The length is 3 or 6.
				if (Score.Count == n3.Length) Score[i] = n3[i];
				if (Score.Count == n6.Length) Score[i] = n6[i];
			}
		}

		// Shuffle numbers
		for (int i = 0; i < Score.Count; i++) {
			// Each slot swaps with a slot picked from the whole list, so the -1 written to
			// Score[0] can end up anywhere.
			int rand = Random.Range(0, Score.Count);
			int tmp = Score[i];
			Score[i] = Score[rand];
			Score[rand] = tmp;
		}
	}
}
