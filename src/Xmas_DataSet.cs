/*
 * Fills the shared scene data in GameData with this game's fixed setup. Start calls SetInit once,
 * which marks the scatter as the special symbol, copies the payline table from iBingoSymbol,
 * builds a pay table of thirteen entries and points the reel table at the static strips. After
 * that, Update only clears m_Init once LinesMax becomes positive. The sizes used come from the
 * scene data (LinesMax, WheelAmout, TotalOfSymbolKind), so those must be set before Start runs.
 */
using UnityEngine;

public class Xmas_DataSet : MonoBehaviour
{
	GameSceneData _sceneData;
	bool m_Init = false;

	/// <summary>
	/// This is read in the field initializer, so GameData.Instance must already exist when this
	/// component is created; SetInit then caches its sceneData separately.
	/// </summary>
	GameData _gameData = GameData.Instance;

	private bool m_bSpecialSymbolNeedOnLine = true;

	/// <summary>
	/// Holds fifty lines of five entries, each entry a value from 1 to 3 for one reel.
	/// SetBingoLineTable copies the first LinesMax rows.
	/// </summary>
	readonly int[,] iBingoSymbol =
	{  
		 //--------------------------------
		 {2, 2, 2, 2, 2}, {3, 3, 3, 3, 3}, {1, 1, 1, 1, 1}, {3, 2, 1, 2, 3}, {1, 2, 3, 2, 1},
		 {3, 3, 2, 1, 1}, {1, 1, 2, 3, 3}, {2, 1, 3, 1, 2}, {2, 3, 1, 3, 2}, {3, 2, 3, 2, 3},  
		 {1, 2, 1, 2, 1},  {2, 3, 2, 1, 2}, {2, 1, 2, 3, 2},  {3, 2, 2, 2, 3},  {1, 2, 2, 2, 1},  
		 {2, 3, 3, 3, 2}, {2, 1, 1, 1, 2}, {3, 1, 1, 1, 3},  {1, 3, 3, 3, 1},  {3, 3, 1, 3, 3}, 
		 {1, 1, 3, 1, 1},  {2, 2, 3, 2, 2}, {2, 2, 1, 2, 2},  {3, 1, 3, 1, 3},  {1, 3, 1, 3, 1},   
		 {1, 3, 2, 1, 3}, {3, 1, 2, 3, 1}, {3, 1, 2, 1, 3}, {1, 3, 2, 3, 1}, {1, 2, 3, 3, 2},
		 {3, 2, 1, 1, 2}, {3, 2, 3, 2, 1}, {1, 2, 1, 2, 3}, {2, 3, 1, 2, 1}, {2, 1, 3, 2, 3},
		 {1, 1, 3, 3, 3}, {3, 3, 1, 1, 1}, {3, 3, 2, 2, 1}, {1, 1, 2, 2, 3}, {3, 2, 2, 1, 1},
		 {1, 2, 2, 3, 3}, {1, 2, 3, 3, 3}, {3, 2, 1, 1, 1}, {2, 3, 3, 2, 2}, {2, 1, 1, 2, 2},
		 {2, 2, 3, 3, 2}, {2, 2, 1, 1, 2}, {1, 2, 3, 3, 1},  {3, 2, 1, 1, 3}, {3, 2, 2, 2, 1},
	};

	int OneReelTotalReelData = 75;

	/// <summary>
	/// Holds five strips of 75 values each, one row per reel. The row length must stay equal to
	/// OneReelTotalReelData.
	/// </summary>
	private static readonly byte[,] AllReelData =
	{	{10,19,18,14,19,11,15,18,11,16,02,18,16,15,13,15,18,14,15,19,12,16,11,18,10,19,13,17,19,16,14,18,19,11,20,12,18,17,19,11,16,11,14,13,15,15,12,15,17,11,16,17,18,13,02,17,19,16,11,15,12,13,14,17,19,16,17,15,13,18,14,15,15,18,12},
		{11,15,01,13,19,17,15,14,02,18,02,17,10,19,16,12,13,18,15,19,17,18,12,12,16,19,14,17,12,16,19,11,17,12,19,16,18,14,19,13,12,01,17,16,10,19,17,15,16,01,18,13,18,17,12,14,19,16,18,15,14,19,10,12,19,17,18,15,13,18,16,15,18,19,14},
		{18,11,19,16,19,18,15,10,19,14,02,18,17,15,16,13,15,19,13,16,18,17,13,12,16,19,14,17,15,18,16,17,14,15,13,17,18,16,19,11,17,13,16,19,12,15,14,19,10,13,14,19,18,13,13,18,19,16,01,14,19,16,18,15,19,13,15,19,17,18,12,15,11,19,13},
		{15,12,19,18,19,11,15,13,19,18,02,17,12,19,18,10,16,15,11,19,17,12,19,14,18,19,13,16,11,17,13,16,17,02,19,14,18,17,19,16,13,19,14,18,12,19,10,15,11,19,17,15,18,14,01,17,19,13,16,15,17,19,14,11,19,12,16,12,17,18,14,19,16,18,10},
		{18,14,11,15,19,12,15,16,19,13,02,16,14,15,19,16,14,13,15,15,18,17,03,11,12,19,16,02,19,17,19,18,13,02,19,11,18,16,19,12,14,18,13,02,17,12,14,15,13,18,19,11,18,15,15,16,14,12,18,15,17,02,15,17,19,14,17,19,16,18,13,19,10,12,17}
	};

	/// <summary>
	/// Holds fourteen IDs. SetSymbolIndex copies the first TotalOfSymbolKind of them, so that count
	/// must not exceed 14.
	/// </summary>
	static readonly int[] m_SymbolIndex = new int[]
	{
		10, 11, 12, 13, 14,
		15,	16,	17,	18,	19,
		20,	02,	01,	04,
	};

	void Start()
	{
		m_Init = true;

		SetInit();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_Init == true)
		{
			if (_gameData.sceneData.LinesMax > 0)
			{	// So that SQL have initializated before access from here
				m_Init = false;
			}
		}
	}

	void SetInit()
	{
		Debug.LogError("SetInit");

		//define
		_sceneData = _gameData.sceneData;

		//setting
		_sceneData.SpecailSymbolID = _sceneData.SymbolScatterID;
		_sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;
		SetBingoLineTable();
		SetPayTable();
		SetClientReelData();
	}

	void SetBingoLineTable()
	{
		Debug.LogError("SetBingoLineTable");

		int iLinesMax = _sceneData.LinesMax;
		int iWheelAmout = _sceneData.WheelAmout;

		Debug.LogError("iLinesMax: " + iLinesMax);
		Debug.LogError("iWheelAmout: " + iWheelAmout);

		_sceneData.BingoLineTable = new int[iLinesMax, 5];

		// LinesMax must not exceed the 50 rows of iBingoSymbol, and WheelAmout must not exceed 5,
		// the fixed column count, or the indexing throws.
		for (int i = 0; i < iLinesMax; i++)
		{
			for (int j = 0; j < iWheelAmout; j++)
			{
				_sceneData.BingoLineTable[i, j] = iBingoSymbol[i, j];
			}
		}
	}

	void SetPayTable()
	{
		int iSymbolAmout = _sceneData.TotalOfSymbolKind;

		// Entries 0 to 12 are filled below, so TotalOfSymbolKind must be at least 13. Any further
		// entries get only the empty five-slot odds array.
		_sceneData.PayTable = new GameData.PAY_TALBE[iSymbolAmout];
		for (int i = 0; i < iSymbolAmout; i++)
		{
			_sceneData.PayTable[i].iOdds = new int[5];
		}
		//symbol Wild
		_sceneData.PayTable[0].iID = _sceneData.SymbolWildID;
		// Every entry keeps iOdds[0] at 0 and holds its largest value in iOdds[4]; for the wild
		// the slots run 0, 5, 90, 900, 9000.
		_sceneData.PayTable[0].iOdds[4] = 9000;
		_sceneData.PayTable[0].iOdds[3] = 900;
		_sceneData.PayTable[0].iOdds[2] = 90;
		_sceneData.PayTable[0].iOdds[1] = 5;
		_sceneData.PayTable[0].iOdds[0] = 0;
		//symbol Scatter
		_sceneData.PayTable[1].iID = _sceneData.SymbolScatterID;
		// The scatter pays nothing in any slot of this table.
		_sceneData.PayTable[1].iOdds[4] = 0;
		_sceneData.PayTable[1].iOdds[3] = 0;
		_sceneData.PayTable[1].iOdds[2] = 0;
		_sceneData.PayTable[1].iOdds[1] = 0;
		_sceneData.PayTable[1].iOdds[0] = 0;
		//symbol Bonus
		_sceneData.PayTable[2].iID = _sceneData.SymbolBonusID;
		_sceneData.PayTable[2].iOdds[4] = 20;
		_sceneData.PayTable[2].iOdds[3] = 5;
		_sceneData.PayTable[2].iOdds[2] = 1;
		_sceneData.PayTable[2].iOdds[1] = 0;
		_sceneData.PayTable[2].iOdds[0] = 0;
		//symbol 1
		_sceneData.PayTable[3].iID = 10;
		_sceneData.PayTable[3].iOdds[4] = 3000;
		_sceneData.PayTable[3].iOdds[3] = 600;
		_sceneData.PayTable[3].iOdds[2] = 150;
		_sceneData.PayTable[3].iOdds[1] = 5;
		_sceneData.PayTable[3].iOdds[0] = 0;
		//symbol 2
		_sceneData.PayTable[4].iID = 11;
		_sceneData.PayTable[4].iOdds[4] = 750;
		_sceneData.PayTable[4].iOdds[3] = 250;
		_sceneData.PayTable[4].iOdds[2] = 50;
		_sceneData.PayTable[4].iOdds[1] = 4;
		_sceneData.PayTable[4].iOdds[0] = 0;
		//symbol 3
		_sceneData.PayTable[5].iID = 12;
		_sceneData.PayTable[5].iOdds[4] = 400;
		_sceneData.PayTable[5].iOdds[3] = 200;
		_sceneData.PayTable[5].iOdds[2] = 40;
		_sceneData.PayTable[5].iOdds[1] = 3;
		_sceneData.PayTable[5].iOdds[0] = 0;
		//symbol 4
		_sceneData.PayTable[6].iID = 13;
		_sceneData.PayTable[6].iOdds[4] = 300;
		_sceneData.PayTable[6].iOdds[3] = 150;
		_sceneData.PayTable[6].iOdds[2] = 30;
		_sceneData.PayTable[6].iOdds[1] = 2;
		_sceneData.PayTable[6].iOdds[0] = 0;
		//symbol 5
		_sceneData.PayTable[7].iID = 14;
		_sceneData.PayTable[7].iOdds[4] = 200;
		_sceneData.PayTable[7].iOdds[3] = 100;
		_sceneData.PayTable[7].iOdds[2] = 25;
		_sceneData.PayTable[7].iOdds[1] = 2;
		_sceneData.PayTable[7].iOdds[0] = 0;
		//symbol 6
		_sceneData.PayTable[8].iID = 15;
		_sceneData.PayTable[8].iOdds[4] = 150;
		_sceneData.PayTable[8].iOdds[3] = 75;
		_sceneData.PayTable[8].iOdds[2] = 20;
		_sceneData.PayTable[8].iOdds[1] = 0;
		_sceneData.PayTable[8].iOdds[0] = 0;
		//symbol 7
		_sceneData.PayTable[9].iID = 16;
		_sceneData.PayTable[9].iOdds[4] = 100;
		_sceneData.PayTable[9].iOdds[3] = 50;
		_sceneData.PayTable[9].iOdds[2] = 15;
		_sceneData.PayTable[9].iOdds[1] = 0;
		_sceneData.PayTable[9].iOdds[0] = 0;
		//symbol 8
		_sceneData.PayTable[10].iID = 17;
		_sceneData.PayTable[10].iOdds[4] = 90;
		_sceneData.PayTable[10].iOdds[3] = 30;
		_sceneData.PayTable[10].iOdds[2] = 10;
		_sceneData.PayTable[10].iOdds[1] = 0;
		_sceneData.PayTable[10].iOdds[0] = 0;
		//symbol 9
		_sceneData.PayTable[11].iID = 18;
		_sceneData.PayTable[11].iOdds[4] = 60;
		_sceneData.PayTable[11].iOdds[3] = 20;
		_sceneData.PayTable[11].iOdds[2] = 5;
		_sceneData.PayTable[11].iOdds[1] = 0;
		_sceneData.PayTable[11].iOdds[0] = 0;
		//symbol 10
		_sceneData.PayTable[12].iID = 19;
		_sceneData.PayTable[12].iOdds[4] = 50;
		_sceneData.PayTable[12].iOdds[3] = 15;
		_sceneData.PayTable[12].iOdds[2] = 3;
		_sceneData.PayTable[12].iOdds[1] = 0;
		_sceneData.PayTable[12].iOdds[0] = 0;
	}

	void SetSymbolIndex()
	{
		int i;

		int iSymbolAmout = _sceneData.TotalOfSymbolKind;

		_sceneData.SymbolIndexTable = new int[iSymbolAmout];

		for (i = 0; i < iSymbolAmout; i++)
		{
			_sceneData.SymbolIndexTable[i] = m_SymbolIndex[i];
		}
	}

	void SetClientReelData()
	{
		// ReelDataMax is set to 75, the length of every strip.
		_sceneData.ReelDataMax = OneReelTotalReelData;

		_sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];

		// Assigning the array stores a reference to the static AllReelData itself, not a copy. The
		// stored table is therefore 5 by 75 whatever WheelAmout is, and writes through it change
		// AllReelData for every instance.
		_sceneData.AllReelDataTable = AllReelData;
	}
}
