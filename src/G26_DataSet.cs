/*
 * Loads fixed line, pay and reel tables into the shared scene data from GameData.Instance once,
 * when the component starts. Start calls SetInit, which caches the scene data and makes the bonus
 * id the special symbol that must lie on a line. SetInit then fills BingoLineTable, PayTable and
 * the reel strips in that order. The sizes come from LinesMax, WheelAmout and TotalOfSymbolKind,
 * which must hold their values before Start runs. Update does nothing but clear the start flag
 * once LinesMax is positive.
 */
using UnityEngine;

public class G26_DataSet : MonoBehaviour 
{
    GameSceneData _sceneData;
    GameData _gameData = GameData.Instance;
    bool m_Init = false;

    bool m_bSpecialSymbolNeedOnLine = true;

    /// <summary>
    /// Fifty patterns with one entry per wheel, each entry 1, 2 or 3. For example row 7,
    /// {2,1,3,1,2}, alternates around the middle value. Only the first LinesMax rows and WheelAmout
    /// columns are read, so values above 50 or 5 throw IndexOutOfRangeException.
    /// </summary>
    int[,] iBingoSymbol = new int[,]
    {
		{2,2,2,2,2},		//0
		{3,3,3,3,3},		//1
		{1,1,1,1,1},		//2
		{3,2,1,2,3},		//3
		{1,2,3,2,1},		//4
		{3,3,2,1,1},		//5
		{1,1,2,3,3},		//6
		{2,1,3,1,2},		//7
		{2,3,1,3,2},		//8
		{3,2,3,2,3},		//9
		{1,2,1,2,1},		//10
		{2,3,2,1,2},		//11
		{2,1,2,3,2},		//12
		{3,2,2,2,3},		//13
		{1,2,2,2,1},		//14
		{2,3,3,3,2},		//15
		{2,1,1,1,2},		//16
		{3,1,1,1,3},		//17
		{1,3,3,3,1},		//18
		{3,3,1,3,3},		//19
		{1,1,3,1,1},		//20
		{2,2,3,2,2},		//21
		{2,2,1,2,2},		//22
		{3,1,3,1,3},		//23
		{1,3,1,3,1},		//24
		{1,3,2,1,3},		//25
		{3,1,2,3,1},		//26
		{3,1,2,1,3},		//27
		{1,3,2,3,1},		//28
		{1,2,3,3,2},		//29
		{3,2,1,1,2},		//30
		{3,2,3,2,1},		//31
		{1,2,1,2,3},		//32
		{2,3,1,2,1},		//33
		{2,1,3,2,3},		//34
		{1,1,3,3,3},		//35
		{3,3,1,1,1},		//36
		{3,3,2,2,1},		//37
		{1,1,2,2,3},		//38
		{3,2,2,1,1},		//39
		{1,2,2,3,3},		//40
		{1,2,3,3,3},		//41
		{3,2,1,1,1},		//42
		{2,3,3,2,2},		//43
		{2,1,1,2,2},		//44
		{2,2,3,3,2},		//45
		{2,2,1,1,2},		//46
		{1,2,3,3,1},		//47
		{3,2,1,1,3},		//48
		{3,2,2,2,1}			//49
    };

	/// <summary>
	/// Matches the 75 entries in each AllReelData row and is exposed as ReelDataMax.
	/// </summary>
	int OneReelTotalReelData = 75;
    /// <summary>
    /// One row of 75 symbol ids per wheel, five rows in all, passed to the scene data as is.
    /// </summary>
    static readonly byte[,] AllReelData = new byte[,]
    {
		{ 12,04,18,14,12,11,04,18,11,16,02,18,16,04,13,15,18,14,04,04,12,16,11,18,04,12,13,17,04,16,14,18,04,11,01,04,18,17,04,11,16,11,04,13,15,15,12,15,17,11,16,17,04,13,02,17,04,16,11,15,12,13,14,17,04,16,17,15,13,04,14,15,15,18,12 },
		{ 11,15,01,13,12,17,15,14,02,18,02,17,14,12,16,12,13,18,15,12,17,18,12,12,16,12,14,17,12,16,19,11,17,12,01,16,18,14,19,13,12,01,17,16,12,12,17,15,16,01,18,13,18,17,01,14,12,16,18,15,14,12,12,12,12,17,18,15,13,18,16,15,18,19,14 },
		{ 18,11,01,16,19,18,15,12,01,14,02,18,17,15,16,13,15,19,13,16,18,17,13,12,16,19,14,17,15,18,16,17,14,15,13,17,18,16,19,11,17,13,16,19,12,15,14,19,12,13,04,19,18,13,13,18,19,16,01,14,19,16,18,15,19,13,15,01,17,18,12,15,11,19,13 },
		{ 15,12,01,18,19,11,15,13,03,18,02,17,12,19,18,12,16,15,11,19,17,12,03,14,18,19,13,16,11,17,13,16,17,02,03,14,18,17,19,16,13,01,14,18,12,19,12,15,11,03,17,15,18,14,01,17,19,13,16,15,17,19,14,11,19,12,16,01,17,18,14,19,16,18,12 },
		{ 18,14,01,15,19,12,15,16,03,13,02,16,14,15,19,16,14,13,15,15,18,17,03,11,12,19,16,02,01,17,19,18,13,02,03,11,18,16,19,12,14,18,13,02,17,12,14,15,13,03,19,11,18,15,15,16,14,12,18,15,17,02,15,17,19,14,17,01,16,18,13,19,12,12,17 }
    };


    /// <summary>
    /// Fourteen ids copied in order by SetSymbolIndex; TotalOfSymbolKind must not exceed 14 or the
    /// copy runs past the end.
    /// </summary>
    static readonly int[] m_SymbolIndex = new int[]
	{
		10,11,12,13,14,15,16,17,18,19,03,02,01,04
	};

	// Use this for initialization
	void Start () 
	{
		// Raised before SetInit so that Update polls until LinesMax is positive.
		m_Init = true;
		
		SetInit();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_Init)
		{
			// Clearing the flag is the only effect; a later change to LinesMax does not rebuild
			// any table.
			if(_gameData.sceneData.LinesMax > 0)
			{
				m_Init = false;
			}
		}
	}

    void SetInit()
    {
        Debug.Log("G26_DataSet SetInit",Debug.PrintLevel.all);

		// Has to run before the Set methods, which all work through this reference to the same
		// object as _gameData.sceneData.
		_sceneData = _gameData.sceneData;

        // Here the bonus id is the special symbol, where G23_DataSet uses the scatter id.
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;

		_sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;
		
		SetBingoLineTable();

		SetPayTable();

		SetClientReelData();
    }

    void SetBingoLineTable()
    {
        Debug.Log("G26_SetBingoLineTable",Debug.PrintLevel.all);

		int iLinesMax = _sceneData.LinesMax;
		int iWheelAmout = _sceneData.WheelAmout;
		
		Debug.LogError("iLinesMax: " + iLinesMax);
		Debug.LogError("iWheelAmout: " + iWheelAmout);
		
		// The width stays 5 whatever WheelAmout is, so a smaller WheelAmout leaves the trailing
		// columns at 0.
		_sceneData.BingoLineTable = new int[iLinesMax, 5];
		
		for (int i=0; i<iLinesMax; i++)
		{
			for (int j=0; j<iWheelAmout; j++)
			{
				_sceneData.BingoLineTable[i,j] = iBingoSymbol[i,j];
			}
		}
    }

    void SetPayTable()
    {
        // Entries 0 to 12 are assigned below, so TotalOfSymbolKind must be at least 13; extra
        // slots keep iID 0 and all-zero odds.
        int iArraySize = _sceneData.TotalOfSymbolKind;

		_sceneData.PayTable = new GameData.PAY_TALBE[iArraySize];
		
		for (int i=0; i<iArraySize; i++)
		{
			// Gives each entry a fresh five-slot odds array for the assignments below.
			_sceneData.PayTable[i].iOdds = new int[5];	
		}
		
		// Entries 0 to 2 use the scene data's wild, scatter and bonus ids, and entries 3 to 12 use
		// ids 10 to 19. iOdds[0] is 0 throughout and the values never decrease up to iOdds[4], as
		// in 0, 0, 5, 10, 20 for the scatter entry.
		_sceneData.PayTable[0].iID = _sceneData.SymbolWildID;
		_sceneData.PayTable[0].iOdds[4] = 9000;
		_sceneData.PayTable[0].iOdds[3] = 900;
		_sceneData.PayTable[0].iOdds[2] = 90;
		_sceneData.PayTable[0].iOdds[1] = 5;
		_sceneData.PayTable[0].iOdds[0] = 0;

		
		_sceneData.PayTable[1].iID = _sceneData.SymbolScatterID;
		_sceneData.PayTable[1].iOdds[4] = 20;
		_sceneData.PayTable[1].iOdds[3] = 10;
		_sceneData.PayTable[1].iOdds[2] = 5;
		_sceneData.PayTable[1].iOdds[1] = 0;
		_sceneData.PayTable[1].iOdds[0] = 0;

		_sceneData.PayTable[2].iID = _sceneData.SymbolBonusID;
		_sceneData.PayTable[2].iOdds[4] = 20;
		_sceneData.PayTable[2].iOdds[3] = 5;
		_sceneData.PayTable[2].iOdds[2] = 1;
		_sceneData.PayTable[2].iOdds[1] = 0;
		_sceneData.PayTable[2].iOdds[0] = 0;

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

		_sceneData.PayTable[12].iID = 19;
		_sceneData.PayTable[12].iOdds[4] = 50;
		_sceneData.PayTable[12].iOdds[3] = 15;
		_sceneData.PayTable[12].iOdds[2] = 3;
		_sceneData.PayTable[12].iOdds[1] = 0;
		_sceneData.PayTable[12].iOdds[0] = 0;
    }

    void SetSymbolIndex()
    {
        int iArraySize = _sceneData.TotalOfSymbolKind;
		
		_sceneData.SymbolIndexTable = new int[iArraySize];
		for (int i=0; i<iArraySize; i++)
		{
			_sceneData.SymbolIndexTable[i] = m_SymbolIndex[i];		
		}
    }

	void SetClientReelData()
	{
		int iOneReelTotalReelData = OneReelTotalReelData;
		
		// 75, the strip length shared by all five wheels.
		_sceneData.ReelDataMax = iOneReelTotalReelData;
		_sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout,iOneReelTotalReelData];		
		// The scene data is left holding the static AllReelData array itself, so a change made
		// through AllReelDataTable alters the strips for every instance.
		_sceneData.AllReelDataTable = AllReelData;
		
	}
}
