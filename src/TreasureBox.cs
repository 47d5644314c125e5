/*
 * Owns a stage's row of treasure objects. Reset rolls or loads a score layout, writes each value
 * to its box and places the boxes with per-stage sprites and positions. OceanMain then feeds picks
 * and host values through SetScore and FlashItem. When picks run out, OpenAll reveals what is
 * left, either at once or one box per interval from Update, tracked by _nOpenCount (-1 idle,
 * otherwise the next index to scan) and _nDeadCount (-1 boxes passed).
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureBox : MonoBehaviour
{
	/// <summary>
	/// 0 rolls random scores; any other value reads the fixed score table.
	/// </summary>
	public int GenerateMode = 1;
	public int Depth = 22;
	public List<int> Score;
	public TweenSync TweenSyncer;
	public List<GameObject> _AllTreasureObj;
	
	int _nDeadCount = 0;
	
	/// <summary>
	/// The table row is rolled once and kept, so every stage of a run uses the same table set until
	/// Start resets it.
	/// </summary>
	int _nRand = -1;
	
	void Awake()
	{
		// Without inspector entries, children named TreasureBox1, TreasureBox2 and so on are
		// collected until the first gap; Index follows list order, matching score indices.
		if (_AllTreasureObj.Count <= 0)
		{
			for (int i = 1; i <= 100; i++)
			{
				Transform child = transform.Find("TreasureBox" + i);
				if (!child)
					break;
				_AllTreasureObj.Add(child.gameObject);
			}
		}
		int n = 0;
		foreach (GameObject o in _AllTreasureObj)
			o.GetComponentInChildren<Treasure>().Index = n++;
	}
	
	// Use this for initialization
	void Start()
	{
		_nRand = -1;
	}
	
	float _fLastTime = 0f;
	int _nOpenCount = -1;
	/// <summary>
	/// Reveal sound id, starting at 6 and increasing by one per revealed box.
	/// </summary>
	int _nSound = 6;
	float _fInterval = 0.7f;
	// Update is called once per frame
	void Update()
	{
		if (_nOpenCount < 0)
			return;
		if (Time.time - _fLastTime < _fInterval)
			return;
		// A finished scan that passed -1 boxes ends with one more tick that hides every
		// still-visible box and shows the unopened ones dimmed.
		if (_nDeadCount > 0 && _nOpenCount >= _AllTreasureObj.Count)
		{
			foreach (GameObject o in _AllTreasureObj)
			{
				Treasure t = o.GetComponentInChildren<Treasure>();
				if (t.GetComponent<UISprite>().enabled)
				{
					t.GetComponent<UISprite>().enabled = false;
					if (!t.Opened)
						t.ShowResult(1);
				}
			}
			_nOpenCount = -1;
			return;
		}
		// Each tick reveals at most one box, skipping opened or hidden ones and counting -1 boxes
		// as dead, so boxes with seven entries and picks at 1 and 4 reveal 0, 2, 3, 5 and 6 about
		// 0.7 s apart.
		for (int i = _nOpenCount; i < _AllTreasureObj.Count; i++)
		{
			if (_AllTreasureObj[i].GetComponentInChildren<OceanScore>().Point == -1)
			{
				_nOpenCount++;
				_nDeadCount++;
				continue;
			}
			Treasure t = _AllTreasureObj[i].GetComponentInChildren<Treasure>();
			if (t.Opened || !t.GetComponent<UISprite>().enabled)
			{
				_nOpenCount++;
				continue;
			}
			t.GetComponent<UISprite>().enabled = false;
			t.ShowResult(2);
			AudioManager.Instance.PlaySound(_nSound++);
			_nOpenCount++;
			break;
		}
		if (_nOpenCount >= _AllTreasureObj.Count)
		{
			if (_nDeadCount > 0)
			{
				// The extra second delays the final dimmed reveal instead of stopping the scan.
				_fInterval++;
			}
			else
				_nOpenCount = -1;
		}
		_fLastTime = Time.time;
	}
	
	/// <summary>
	/// nStage must be 0..3 to index both tables, which hold seven sprites and positions per stage;
	/// boxes beyond Score.Count get score 0 and keep their sprite and position.
	/// </summary>
	public void Reset(int nStage, bool bGenScore = false)
	{
		if (bGenScore)
			GenerateScore(GenerateMode, nStage);
		string[,] souceArray = new string[,]
		{
			{
				"G02_BG_Lv1_SeLect_000",
				"G02_BG_Lv1_SeLect_001",
				"G02_BG_Lv1_SeLect_001",
				"G02_BG_Lv1_SeLect_000",
				"G02_BG_Lv1_SeLect_000",
				"G02_BG_Lv1_SeLect_001",
				"G02_BG_Lv1_SeLect_001"
			},
			{
				"G02_BG_Lv2_SeLect_001",
				"G02_BG_Lv2_SeLect_000",
				"G02_BG_Lv2_SeLect_000",
				"G02_BG_Lv2_SeLect_001",
				"G02_BG_Lv2_SeLect_001",
				"G02_BG_Lv2_SeLect_000",
				"G02_BG_Lv2_SeLect_000"
			},
			{
				"G02_BG_Lv3_SeLect_000",
				"G02_BG_Lv3_SeLect_001",
				"G02_BG_Lv3_SeLect_001",
				"G02_BG_Lv3_SeLect_000",
				"G02_BG_Lv3_SeLect_000",
				"G02_BG_Lv3_SeLect_001",
				"G02_BG_Lv3_SeLect_001"
			},
			{
				"G02_BG_Lv4_SeLect_003",
				"G02_BG_Lv4_SeLect_000",
				"G02_BG_Lv4_SeLect_004",
				"G02_BG_Lv4_SeLect_001",
				"G02_BG_Lv4_SeLect_005",
				"G02_BG_Lv4_SeLect_002",
				"G02_BG_Lv4_SeLect_006"
			},
		};
		float[,,] posArray = new float[,,]
		{
		    {
				{ -373.9787f, -203.0974f},
				{ -271.3698f, -62.55807f},
				{ -134.0054f, -230.6035f},
				{ -11.90703f, -95.01284f},
		        { 107.8373f , -239.7222f},
		        { 254.2542f , -87.3087f },
		        { 326.9163f , -203.8955f}
		    },
		    {
				{ -373.9787f, -203.0974f},
				{ -271.3698f, -62.55807f},
				{ -134.0054f, -230.6035f},
				{ -11.90703f, -95.01284f},
		        { 107.8373f , -239.7222f},
		        { 254.2542f , -87.3087f },
		        { 326.9163f , -203.8955f}
		  
		    },
		    {
				{ -373.9787f, -203.0974f},
				{ -271.3698f, -62.55807f},
				{ -134.0054f, -230.6035f},
				{ -11.90703f, -95.01284f},
		        { 107.8373f , -239.7222f},
		        { 254.2542f , -87.3087f },
		        { 326.9163f , -203.8955f}
		    },
		    {
				{ -391.8f, -139.7627f},
				{ -252.8f, -44.98901f},
				{ -147.7f, -211.9775f},
				{ -48.75069f, -81f},
		        { 116.3f , -223f},
		        { 226.3501f , -55.9497f },
		        { 322.3f , -167.9326f}
		    }
		};
		//腳本化, 改關卡裡的拉霸圖面
		int i = 0;
		foreach (GameObject o in _AllTreasureObj)
		{
            // Writing the score first selects the fish sprite for negative values before it is
            // hidden.
            SetScore(i, i < Score.Count ? Score[i] : 0, nStage);
            o.GetComponentInChildren<OceanScore>().Hide();
			o.GetComponentInChildren<OceanFish>().GetComponent<UISprite>().enabled = false;
			o.GetComponentInChildren<OceanFish>().GetComponent<UISprite>().depth = Depth;
			if (i < Score.Count)
			{
				o.GetComponentInChildren<Treasure>().Show(souceArray[nStage,i]);
				o.transform.localPosition = new Vector3(posArray[nStage, i, 0], posArray[nStage, i, 1], 0);
        }
			i++;
		}
	}
	
	public void EnableTouch(bool bEnable)
	{
		foreach (GameObject o in _AllTreasureObj)
			o.GetComponentInChildren<Treasure>().EnableTouch(bEnable);
	}
	
	public void FlashItem(int nIndex)
	{
		if (nIndex < _AllTreasureObj.Count)
			_AllTreasureObj[nIndex].GetComponentInChildren<Treasure>().Flash(0.15f, 3);
	}
	
	public void ShowAllItem(float fFlashTime)
	{
		if (fFlashTime < 0f)
		{
			foreach (GameObject o in _AllTreasureObj)
				o.GetComponentInChildren<Treasure>().Show();
		}
		else
		{
			if (TweenSyncer)
				TweenSyncer.EnableSync();
			foreach (GameObject o in _AllTreasureObj)
			{
				Treasure t = o.GetComponentInChildren<Treasure>();
				if (TweenSyncer)
					TweenSyncer.Add(t.gameObject);
				else
					t.Flash(fFlashTime);
			}
		}
	}
	
	public void ShowEffect()
	{
		// Random.Range with ints excludes the maximum, so any box index can be chosen.
		int n = Random.Range(0, _AllTreasureObj.Count);
		_AllTreasureObj[n].GetComponentInChildren<Treasure>().ShowBubble();
	}
	
	public void DisableSyncEffect(int nIndex)
	{
		if (TweenSyncer && nIndex < _AllTreasureObj.Count)
			TweenSyncer.Remove(_AllTreasureObj[nIndex].GetComponentInChildren<Treasure>().gameObject);	
	}
	
	/// <summary>
	/// Immediate mode hides every box, shows the unopened ones dimmed and returns 2 s. Otherwise
	/// the Update scan starts at 0 only if a box is unopened, and the return is the caller's wait,
	/// e.g. 0.7 × 7 + 2 = 6.9 s for seven boxes.
	/// </summary>
	public float OpenAll(bool bImmediate)
	{
		_nOpenCount = -1;
		_nDeadCount = 0;
		_nSound = 6;
		_fInterval = 0.7f;
		if (bImmediate)
		{
			foreach (GameObject o in _AllTreasureObj)
			{
				Treasure t = o.GetComponentInChildren<Treasure>();
				t.GetComponent<UISprite>().enabled = false;
				t.GetComponent<Collider>().enabled = false;
				if (!t.Opened)
					t.ShowResult(1);
			}
			return 2f;
		}
		
		for (int i = 0; i < _AllTreasureObj.Count; i++)
		{
			Treasure t = _AllTreasureObj[i].GetComponentInChildren<Treasure>();
			t.GetComponent<Collider>().enabled = false;
			if (!t.Opened)
				_nOpenCount = 0;
		}
		_fLastTime = Time.time;
		return _fInterval * _AllTreasureObj.Count + 2f;
	}
	
	/// <summary>
	/// A negative index is ignored; the score list is updated only within its count and the object
	/// only within the object list. -1 swaps in one fish sprite and other negatives the stage's
	/// sprite.
	/// </summary>
	public void SetScore(int nIndex, int nPoint, int nStage)
	{
		if (nIndex < 0)
			return;
		if (nIndex < Score.Count)
			Score[nIndex] = nPoint;
		if (nIndex >= _AllTreasureObj.Count)
			return;
		GameObject obj = _AllTreasureObj[nIndex];
		obj.GetComponentInChildren<OceanScore>().Point = nPoint;
		UISprite sprite = obj.GetComponentInChildren<OceanFish>().GetComponent<UISprite>();
		if (nPoint < 0)
		{
			string[] mySouceArray = new string[]
			{
				"G02_BG_Lv1_Fish_000",
				"G02_BG_Lv2_Fish_000",
				"G02_BG_Lv3_Fish_000",
				"G02_BG_Lv4_Fish_000"
			};
			sprite.spriteName = nPoint == -1 ? "G02_BG_Shark_000" : mySouceArray[nStage];
			sprite.MakePixelPerfect();
		}
	}

	public void SetScore(int[] nAllPoint, int nStage)
	{
		for (int i = 0; i < nAllPoint.Length && i < _AllTreasureObj.Count; i++)
			SetScore(i, nAllPoint[i], nStage); //其他都值都灌入
	}
	
	/// <summary>
	/// Only positive values count, so {5, 10, -1, -2} sums to 15.
	/// </summary>
	public int SumScore()
	{
		int nSum = 0;
		foreach (int i in Score)
		{
			if (i > 0)
				nSum += i;
		}
		return nSum;
	}
	
	/// <summary>
	/// Mode 0 rolls 1..99 per box, then forces -1 and -2 into the first two slots when there are at
	/// least two; other modes copy the row for the rolled table and stage.
	/// </summary>
	public void GenerateScore(int nMode, int nStage)
	{
		if (nMode == 0)
		{
			// Random
			for (int i = 0; i < Score.Count; i++)
				Score[i] = Random.Range(1, 100);
			if (Score.Count > 1)
			{
				Score[0] = -1;
				Score[1] = -2;
			}
		}
		else
		{
			int[, ,] ScoreTable = new int[,,]
			{
				{
					// 2.6.5.4.3.4.5
					{ 5, 10, 15, 20, -1, 30, -2 },
					{ -1, 15, 15, 20, 25, 35, -2 },
					{ -1, -1, 20, 30, 40, 50, -2 },
					{ -1, -1, -1, -1, -1, 100, 200 },
				},
				{
					// 1.6.6.4.4.6.7
					{ 5, 10, 15, 20, -1, 30, -2 },
					{ -1, -1, 15, 20, 25, 40, -2 },
					{ -1, -1, -1, 40, 50, 80, -2 },
					{ -1, -1, -1, -1, 100, 150, 250 },
				},
				{
					// 0.6.7.8.8.8.9
					{ 5, 10, 15, 20, -1, 30, -2 },
					{ -1, -1, -1, 30, 30, 60, -2 },
					{ -1, -1, -1, -1, 80, 80, -2 },
					{ -1, -1, -1, -1, -1, 150, 450 },
				},
			};
			if (_nRand < 0)
				_nRand = Random.Range(0, 3);
			for (int i = 0; i < Score.Count; i++)
				Score[i] = ScoreTable[_nRand, nStage, i];
		}
		// Each slot swaps with a random slot, so the -1 and -2 positions vary between stages.
		for (int i = 0; i < Score.Count; i++)
		{
			int nRand = Random.Range(0, Score.Count);
			int n = Score[i];
			Score[i] = Score[nRand];
			Score[nRand] = n;
		}
	}
}
