/*
 * Manages a set of treasure boxes for a staged game, each with a Cover, a Food_Score and an Item
 * child. It gives each Cover its index, fills point values per stage, resets covers with a
 * stage-specific sprite, and reveals or flashes all covers. Score holds one value per box, and
 * SetScore writes a value to both Score and the box's Food_Score. GenerateScore picks one table
 * block on first use and reuses it for later stages.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Item box.
/// </summary>
public class ItemBox : MonoBehaviour
{
	public int GenerateMode = 1;
	public List<int> Score;
	private int _nRand = -1;

	public List<GameObject> _AllTreasureObj;
	
	private void Awake()
	{
		// find all bonus if there is no asign
		if (_AllTreasureObj.Count <= 0)
		{
			// Collects children named ItemBox1, ItemBox2 and so on, stopping at the first missing
			// name or after 100.
			for (int i = 1; i <= 100; i++)
			{
				Transform _tempTrans = transform.Find("ItemBox" + i);
				if(_tempTrans == null)
					break;
				GameObject _tempObj = _tempTrans.gameObject;
				if(_tempObj == null)
					break;
				_AllTreasureObj.Add(_tempObj);		// add bank object
			}
		}
		
		// assign index
		int nIndex = 0;
		// Cover indexes follow list order, starting at 0.
		foreach (GameObject obj in _AllTreasureObj)
			obj.GetComponentInChildren<Cover>().Index = nIndex++;
	}
	
	private void Start()
	{
		_nRand = -1;
	}
	
	public void Reset(int nStage, bool bGenScore = false)
	{
		// if need generate score
		if (bGenScore)
			GenerateScore(GenerateMode, nStage);
		
		// nStage indexes this five-entry array, so it must be 0 to 4.
		string[] _cCoverSprite = { 
			"G03_BG_Lv1_SeLect_000",
			"G03_BG_Lv1_SeLect_001",
			"G03_BG_Lv1_SeLect_002",
			"G03_BG_Lv1_SeLect_003",
			string.Empty };
		
		int i = 0;
		foreach (GameObject obj in _AllTreasureObj)
		{
			SetScore(i, (i < Score.Count) ? Score[i] : 0, nStage);
			obj.GetComponentInChildren<Food_Score>().Hide();
			obj.GetComponentInChildren<Item>().Hide();
			// Covers are shown only for boxes that have a Score entry.
			if (i < Score.Count)
				obj.GetComponentInChildren<Cover>().Show(_cCoverSprite[nStage]);
			i++;
		}

		_cCoverSprite = null;
	}
	
	public void EnableTouch(bool bEnable)
	{
		foreach (GameObject obj in _AllTreasureObj)
			obj.GetComponentInChildren<Cover>().EnableTouch(bEnable);
	}
	public void EnableShowResult(int nIndex)
	{
		if (nIndex < _AllTreasureObj.Count)
			_AllTreasureObj[nIndex].GetComponentInChildren<Cover>().EnableShowResult();
	}
	
	public void ShowAllItem(float fFlashTime)
	{ 
		// A negative time shows every cover at once; otherwise each cover flashes for that time.
		if (fFlashTime < 0)
		{
			foreach (GameObject obj in _AllTreasureObj)
				obj.GetComponentInChildren<Cover>().Show();
		}
		else
		{
			foreach (GameObject obj in _AllTreasureObj)
				obj.GetComponentInChildren<Cover>().Flash(fFlashTime);
		}
	}
	
	public void ShowEffect()
	{
	}
	
	public void OpenAll(bool bKeepScore)
	{
		foreach (GameObject obj in _AllTreasureObj)
		{
			Cover co = obj.GetComponentInChildren<Cover>();
			co.GetComponent<UISprite>().enabled = false;
			co.GetComponent<Collider>().enabled = false;
			// Only unopened covers are revealed, quietly; bKeepScore picks KEEP_QUIET over
			// ADD_QUIET.
			if (!co.Opened)
				co.ShowResult((bKeepScore)? Cover.ScoreMode.KEEP_QUIET : Cover.ScoreMode.ADD_QUIET);
		}
	}
	
	/// <summary>
	/// Sets the score.
	/// </summary>
	/// <param name="nIndex">N index.</param>
	/// <param name="nPoint">N point.</param>
	public void SetScore(int nIndex, int nPoint, int nStage)
	{
		if (nIndex < 0)
			return;
		
		// save point first
		if (nIndex < Score.Count)
			Score[nIndex] = nPoint;

		if (nIndex >= _AllTreasureObj.Count)
			return;
		
		GameObject nBankObject = _AllTreasureObj[nIndex];
		nBankObject.GetComponentInChildren<Food_Score>().Point = nPoint;

		// Items with type sprites are left as they are; only single-sprite items change their
		// sprite.
		if (nBankObject.GetComponentInChildren<Item>().AllType.Count > 0)
			return;

		// set mosic
		UISprite sprite = nBankObject.GetComponentInChildren<Item>().GetComponent<UISprite>();
		// Negative values switch the sprite: -1 uses a stage-dependent name (the first for stages
		// below 4), and other negatives use a fixed name. Zero and positive values keep the
		// current sprite.
		if(nPoint < 0)
		{
			sprite.spriteName = "G03_BG_Lv2_SeLect_003";
			if(nPoint == -1)
			{
				sprite.spriteName = (nStage < 4)? "G03_BG_Lv1_Bug_000" : "G03_BG_Lv2_SeLect_004";
			}
			sprite.MakePixelPerfect();
		}
	}
	public void SetScore(int[] nAllPoint, int nStage)
	{
		for (int i = 0; i < nAllPoint.Length && i < _AllTreasureObj.Count; i++)
			SetScore(i, nAllPoint[i], nStage);
	}
	
	/// <summary>
	/// Sums the score.
	/// </summary>
	/// <returns>The score.</returns>
	public int SumScore()
	{
		int nTotal = 0;
		// Only positive values count. Example: {5, 5, 10, 15, -1} sums to 35.
		foreach (int n in Score)
		{
			if(n > 0)
				nTotal += n;
		}
		return nTotal;
	}
	
	public void GenerateScore(int nMode, int nStage)
	{
		if (nMode == 0)
		{
			// random mode
			for (int i = 0; i < Score.Count; i++)
				Score[i] = UnityEngine.Random.Range(1, 100);
			// In random mode only the first entry becomes -1 before the shuffle.
			if (Score.Count > 0)
				Score[0] = -1; 
		}
		else 
		{
			// sperate mode
			// Score should be order me first
			int[,,] nScore = new int[,,] {
			{
					{5, 5, 10, 15, -1},
					{15, 20, 25, 35, -1},
					{30, 40, 50, -1, -1},
					{100, 150, -1, -1, -1},
					{200, 300, -1, -1, -1},
				},
				{
					{5, 5, 10, 15, -1},
					{15, 20, 25, 35, -1},
					{30, 40, 50, -1, -1},
					{100, 150, -1, -1, -1},
					{200, 300, -1, -1, -1},
				},
				{
					{5, 5, 10, 15, -1},
					{15, 20, 25, 35, -1},
					{30, 40, 50, -1, -1},
					{100, 150, -1, -1, -1},
					{200, 300, -1, -1, -1},
				},
			};
			// The block is chosen once per component lifetime (Start resets it), so every stage
			// uses the same block, and nStage selects the row within it. Example: stage 2 gives
			// {30, 40, 50, -1, -1} before the shuffle. Score.Count must not exceed 5.
			if(_nRand < 0)
				_nRand = UnityEngine.Random.Range(0, 3);

			// set score
			for (int i = 0; i < Score.Count; i++)
				Score[i] = nScore[_nRand, nStage, i];
			
			nScore = null;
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
