/*
 * Fills the shared scene data with this game's fixed tables once at Start: win lines, pay odds and
 * reel strips. SetInit first copies the scatter ID and the line flag, then builds the tables in
 * that order, reading LinesMax, WheelAmout and TotalOfSymbolKind, which must already be set on the
 * scene data when Start runs. Update only watches for LinesMax to become positive and then clears
 * m_Init.
 */
using UnityEngine;

public class Gladitor_DataSet : MonoBehaviour
{
    const int iSpecailSymbolID = 4;
    GameSceneData _sceneData;
    bool m_Init;
    /// <summary>
    /// Read once, when the component is created, so GameData.Instance must exist by then.
    /// </summary>
    GameData _gameData = GameData.Instance;
    bool m_bSpecialSymbolNeedOnLine = true;
//								    0, 1, 2, 3, 4
	int [,] iBingoSymbol = new int[,]
	{
		{2, 2, 2, 2, 2},//1
		{3, 3, 3, 3, 3},//2
		{1, 1, 1, 1, 1},//3
		{3, 2, 1, 2, 3},//4
		{1, 2, 3, 2, 1},//5
		{3, 3, 2, 1, 1},//6
		{1, 1, 2, 3, 3},//7
		{2, 1, 3, 1, 2},//8
		{2, 3, 1, 3, 2},//9
		{3, 2, 3, 2, 3},//10
		{1, 2, 1, 2, 1},//11
		{2, 3, 2, 1, 2},//12
		{2, 1, 2, 3, 2},//13
		{3, 2, 2, 2, 3},//14
		{1, 2, 2, 2, 1},//15
		{2, 3, 3, 3, 2},//16
		{2, 1, 1, 1, 2},//17
		{3, 1, 1, 1, 3},//18
		{1, 3, 3, 3, 1},//19
		{3, 3, 1, 3, 3},//20
		{1, 1, 3, 1, 1},//21
		{2, 2, 3, 2, 2},//22
		{2, 2, 1, 2, 2},//23
		{3, 1, 3, 1, 3},//24
		{1, 3, 1, 3, 1},//25
		{1, 3, 2, 1, 3},//26
		{3, 1, 2, 3, 1},//27
		{3, 1, 2, 1, 3},//28
		{1, 3, 2, 3, 1},//29
		{1, 2, 3, 3, 2},//30
		{3, 2, 1, 1, 2},//31
		{3, 2, 3, 2, 1},//32
		{1, 2, 1, 2, 3},//33
		{2, 3, 1, 2, 1},//34
		{2, 1, 3, 2, 3},//35
		{1, 1, 3, 3, 3},//36
		{3, 3, 1, 1, 1},//37
		{3, 3, 2, 2, 1},//38
		{1, 1, 2, 2, 3},//39
		{3, 2, 2, 1, 1} //40
	};

	/// <summary>
	/// Length of each reel strip; every row of AllReelData below holds exactly 75 entries.
	/// </summary>
	int OneReelTotalReelData = 75;
	/// <summary>
	/// Five rows, one per reel, of 75 bytes each; the array is static and shared by every instance.
	/// </summary>
	private static readonly byte[,] AllReelData = new byte[ ,]
	{
		{	10, 15, 11, 14, 15, 11, 15, 17, 11, 16, 2, 16, 16, 15, 13, 15, 16, 14, 5, 5, 12, 16,	
			11, 16, 10, 15, 13, 17, 5, 16, 14, 16, 15, 11, 1, 12, 16, 17, 15, 11, 16, 11, 14, 13,
			15, 5, 12, 15, 17, 11, 16, 17, 16, 13, 2, 17, 5, 16, 11, 15, 12, 13, 14, 17, 15, 16, 
			17, 15, 13, 16, 14, 15, 15, 16, 12
		},

		{	11, 5, 1, 13, 16, 17, 5, 14, 1, 16, 2, 17, 10, 16, 16, 12, 13, 16, 5, 16, 17, 16, 12,
			12, 16, 16, 14, 17, 12, 16, 16, 11, 17, 12, 1, 16, 16, 14, 16, 13, 12, 1, 17, 16, 10,
			16, 17, 15, 16, 1, 16, 13, 16, 17, 12, 14, 16, 16, 16, 15, 14, 16, 10, 12, 16, 17, 16,
			5, 13, 16, 16, 15, 16, 16, 14
		},

		{	16, 11, 1, 16, 16, 16, 5, 10, 1, 14, 2, 16, 17, 15, 16, 13, 15, 17, 13, 16, 16, 17, 13,
			12, 16, 17, 14, 17, 5, 16, 16, 17, 14, 15, 13, 17, 16, 16, 17, 11, 17, 13, 16, 17, 12,
			15, 14, 17, 10, 13, 14, 17, 16, 13, 13, 16, 17, 16, 1, 14, 17, 16, 16, 5, 17, 13, 15,
			1, 17, 16, 12, 15, 11, 17, 13
		},

		{	15, 12, 1, 16, 16, 11, 5, 13, 1, 16, 2, 17, 12, 16, 16, 10, 16, 15, 11, 16, 17, 12, 1,
			14, 16, 16, 13, 16, 11, 17, 13, 16, 17, 2, 17, 14, 16, 17, 16, 16, 13, 1, 14, 16, 12,
			16, 10, 15, 11, 2, 17, 15, 16, 14, 1, 17, 16, 13, 16, 15, 17, 16, 14, 11, 16, 12, 16,
			12, 17, 16, 14, 16, 16, 16, 10
		},

		{	16, 14, 11, 5, 13, 12, 5, 16, 10, 13, 2, 16, 14, 5, 13, 16, 14, 13, 5, 15, 16, 17, 11,
			11, 12, 12, 16, 2, 1, 17, 12, 16, 13, 2, 1, 11, 16, 16, 12, 12, 14, 16, 13, 2, 17, 12,
			14, 15, 13, 1, 14, 11, 16, 15, 15, 16, 14, 12, 16, 15, 17, 2, 15, 17, 14, 14, 17, 1,
			16, 16, 13, 14, 10, 12, 17
		}
	};

	/// <summary>
	/// Twelve entries, matching the twelve pay table rows; SetSymbolIndex copies from the front of
	/// it.
	/// </summary>
	private static readonly int[] m_SymbolIndex =
	{
		10, 11, 12, 13,14, 15, 16, 17, 18, 1, 2, 3
	};

    // Use this for initialization
    void Start()
    {
        m_Init = true;
        SetInit();
    }

    void Update()
    {
        // Nothing else in this class reads m_Init, so this only clears it on the first frame the
        // line count is positive.
        if (m_Init && _gameData.sceneData.LinesMax > 0)
        {
            m_Init = false;
        }

    }

    void SetInit()
    {
        Debug.LogError("SetInit");
        _sceneData = _gameData.sceneData;
        _sceneData.SpecailSymbolID = _gameData.ScatterID;
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;

        SetBingoLineTable();
        SetPayTable();
        SetClientReelData();
    }

    void SetBingoLineTable()
    {
		Debug.LogError ("SetBingoLineTable");
        int iLinesMax = _sceneData.LinesMax;
        int iWheelAmout = _sceneData.WheelAmout;
		Debug.LogError ("iLinesMax: " + iLinesMax);
		Debug.LogError ("iWheelAmout: " + iWheelAmout);
        // Always five columns wide whatever WheelAmout is; columns from WheelAmout to 4 stay 0.
        _sceneData.BingoLineTable = new int[iLinesMax, 5];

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
        int i;
        int iKindOfPays = _sceneData.TotalOfSymbolKind;
        // Rows 0 to 11 are filled below, so TotalOfSymbolKind must be at least 12; any rows past
        // 11 keep ID 0 and all-zero odds.
        _sceneData.PayTable = new GameData.PAY_TALBE[iKindOfPays];
        for (i = 0; i < iKindOfPays; i++)
        {
            // Each entry gets five odds slots; in every filled row index 4 is never smaller than
            // the others and index 0 is 0.
            _sceneData.PayTable[i].iOdds = new int[5]; 
        }

		//Wild
		_sceneData.PayTable[0].iID = _sceneData.SymbolWildID;
		_sceneData.PayTable[0].iOdds[4] = 9000;
		_sceneData.PayTable[0].iOdds[3] = 900;
		_sceneData.PayTable[0].iOdds[2] = 90;
		_sceneData.PayTable[0].iOdds[1] = 5;
		_sceneData.PayTable[0].iOdds[0] = 0;

		//Scatter
		_sceneData.PayTable[1].iID = _sceneData.SymbolScatterID;
		_sceneData.PayTable[1].iOdds[4] = 0;
		_sceneData.PayTable[1].iOdds[3] = 0;
		_sceneData.PayTable[1].iOdds[2] = 0;
		_sceneData.PayTable[1].iOdds[1] = 0;
		_sceneData.PayTable[1].iOdds[0] = 0;

		//Bonus
		_sceneData.PayTable[2].iID = _sceneData.SymbolBonusID;
		_sceneData.PayTable[2].iOdds[4] = 20;
		_sceneData.PayTable[2].iOdds[3] = 5;
		_sceneData.PayTable[2].iOdds[2] = 1;
		_sceneData.PayTable[2].iOdds[1] = 0;
		_sceneData.PayTable[2].iOdds[0] = 0;
		
//		BingoSymbol
		_sceneData.PayTable[3].iID = 10;
		_sceneData.PayTable[3].iOdds[4] = 3000;
		_sceneData.PayTable[3].iOdds[3] = 600;
		_sceneData.PayTable[3].iOdds[2] = 150;
		_sceneData.PayTable[3].iOdds[1] = 5;
		_sceneData.PayTable[3].iOdds[0] = 0;

		_sceneData.PayTable[4].iID = 11;
		_sceneData.PayTable[4].iOdds[4] = 750;
		_sceneData.PayTable[4].iOdds[3] = 250;
		_sceneData.PayTable[4].iOdds[2] = 50;
		_sceneData.PayTable[4].iOdds[1] = 4;
		_sceneData.PayTable[4].iOdds[0] = 0;

		_sceneData.PayTable[5].iID = 12;
		_sceneData.PayTable[5].iOdds[4] = 400;
		_sceneData.PayTable[5].iOdds[3] = 200;
		_sceneData.PayTable[5].iOdds[2] = 40;
		_sceneData.PayTable[5].iOdds[1] = 3;
		_sceneData.PayTable[5].iOdds[0] = 0;
		
		_sceneData.PayTable[6].iID = 13;
		_sceneData.PayTable[6].iOdds[4] = 300;
		_sceneData.PayTable[6].iOdds[3] = 150;
		_sceneData.PayTable[6].iOdds[2] = 30;
		_sceneData.PayTable[6].iOdds[1] = 2;
		_sceneData.PayTable[6].iOdds[0] = 0;
		
		_sceneData.PayTable[7].iID = 14;
		_sceneData.PayTable[7].iOdds[4] = 200;
		_sceneData.PayTable[7].iOdds[3] = 100;
		_sceneData.PayTable[7].iOdds[2] = 25;
		_sceneData.PayTable[7].iOdds[1] = 2;
		_sceneData.PayTable[7].iOdds[0] = 0;
		
		_sceneData.PayTable[8].iID = 15;
		_sceneData.PayTable[8].iOdds[4] = 150;
		_sceneData.PayTable[8].iOdds[3] = 75;
		_sceneData.PayTable[8].iOdds[2] = 20;
		// Rows 8 to 11 have zero at index 1, so they pay from index 2 upward only.
		_sceneData.PayTable[8].iOdds[1] = 0;
		_sceneData.PayTable[8].iOdds[0] = 0;
		
		_sceneData.PayTable[9].iID = 16;
		_sceneData.PayTable[9].iOdds[4] = 100;
		_sceneData.PayTable[9].iOdds[3] = 50;
		_sceneData.PayTable[9].iOdds[2] = 15;
		_sceneData.PayTable[9].iOdds[1] = 0;
		_sceneData.PayTable[9].iOdds[0] = 0;
		
		_sceneData.PayTable[10].iID = 17;
		_sceneData.PayTable[10].iOdds[4] = 90;
		_sceneData.PayTable[10].iOdds[3] = 30;
		_sceneData.PayTable[10].iOdds[2] = 10;
		_sceneData.PayTable[10].iOdds[1] = 0;
		_sceneData.PayTable[10].iOdds[0] = 0;
		
		_sceneData.PayTable[11].iID = 18;
		_sceneData.PayTable[11].iOdds[4] = 60;
		_sceneData.PayTable[11].iOdds[3] = 20;
		_sceneData.PayTable[11].iOdds[2] = 5;
		_sceneData.PayTable[11].iOdds[1] = 0;
		_sceneData.PayTable[11].iOdds[0] = 0;

    }//end SetPayTable();

    void SetSymbolIndex()
	{
		int i;
		int iKindOfPays = _sceneData.TotalOfSymbolKind;
		// Copies the first TotalOfSymbolKind entries of m_SymbolIndex; more than 12 throws
		// IndexOutOfRangeException.
		_sceneData.SymbolIndexTable = new int[iKindOfPays];
		for(i=0; i<iKindOfPays; i++){
			_sceneData.SymbolIndexTable[i] = m_SymbolIndex[i]; 
		}
	}//end SetSymbolIndex()

	void SetClientReelData()
	{
		_sceneData.ReelDataMax = OneReelTotalReelData;
		_sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];
		// This replaces the WheelAmout by 75 array just allocated with the static table itself, so
		// AllReelDataTable is always 5 by 75 and writes through it change the shared data for
		// every instance.
		_sceneData.AllReelDataTable = AllReelData;
	}//end SetClientReelData()



}//end class
