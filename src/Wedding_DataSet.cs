/*
 * Fills the shared scene data with this game's fixed tables once, when the component starts: the
 * special-symbol settings, the payline table, the pay table and the client reel strips. Start runs
 * SetInit, which reads sizes and symbol IDs already present on GameData.Instance.sceneData and
 * writes the finished tables back onto that same object. Those sizes and IDs must therefore be set
 * before this component starts. The payline table is copied from an array held here, the pay table
 * is written from literals, and the reel table is pointed at a static array.
 */
using UnityEngine;

public class Wedding_DataSet : MonoBehaviour {

    /// <summary>
    /// Cached reference to the scene data; it is assigned in SetInit, so it is null until Start has
    /// run.
    /// </summary>
    private GameSceneData _sceneData;
    private bool m_Init;
    /// <summary>
    /// This initializer runs when the component is constructed, before Start, so the GameData
    /// singleton must already exist at that point.
    /// </summary>
    GameData _gameData = GameData.Instance;

    /// <summary>
    /// SetInit copies this into sceneData.SpecialSymbolNeedOnLine.
    /// </summary>
    private bool m_bSpecialSymbolNeedOnLine = true;

    //symbol in bingo line (50)
    private int[,] iBingoSymbol =
    { 
      {2, 2, 2, 2, 2}, {3, 3, 3, 3, 3}, {1, 1, 1, 1, 1}, {3, 2, 1, 2, 3}, 
      {1, 2, 3, 2, 1}, {3, 3, 2, 1, 1}, {1, 1, 2, 3, 3}, {2, 1, 3, 1, 2}, 
      {2, 3, 1, 3, 2}, {3, 2, 3, 2, 3}, {1, 2, 1, 2, 1}, {2, 3, 2, 1, 2}, 
      {2, 1, 2, 3, 2}, {3, 2, 2, 2, 3}, {1, 2, 2, 2, 1}, {2, 3, 3, 3, 2}, 
      {2, 1, 1, 1, 2}, {3, 1, 1, 1, 3}, {1, 3, 3, 3, 1}, {3, 3, 1, 3, 3}, 
      {1, 1, 3, 1, 1}, {2, 2, 3, 2, 2}, {2, 2, 1, 2, 2}, {3, 1, 3, 1, 3}, 
      {1, 3, 1, 3, 1}, {1, 3, 2, 1, 3}, {3, 1, 2, 3, 1}, {3, 1, 2, 1, 3}, 
      {1, 3, 2, 3, 1}, {1, 2, 3, 3, 2}, {3, 2, 1, 1, 2}, {3, 2, 3, 2, 1}, 
      {1, 2, 1, 2, 3}, {2, 3, 1, 2, 1}, {2, 1, 3, 2, 3}, {1, 1, 3, 3, 3}, 
      {3, 3, 1, 1, 1}, {3, 3, 2, 2, 1}, {1, 1, 2, 2, 3}, {3, 2, 2, 1, 1}, 
      {1, 2, 2, 3, 3}, {1, 2, 3, 3, 3}, {3, 2, 1, 1, 1}, {2, 3, 3, 2, 2}, 
      {2, 1, 1, 2, 2}, {2, 2, 3, 3, 2}, {2, 2, 1, 1, 2}, {1, 2, 3, 3, 1}, 
      {3, 2, 1, 1, 3}, {3, 2, 2, 2, 1}
    };

    //client reel (5 * 75)    
    private static readonly byte[,] AllReelData =
    {
      {10, 10, 18, 15, 10, 11, 14, 18, 11, 16, 4, 18, 16, 14, 13,
			14, 18, 14, 14, 10, 12, 16, 11, 18, 10, 10, 13, 17, 10, 16,
			14, 18, 10, 11, 13, 12, 18, 17, 10, 11, 16, 11, 14, 13, 14,
			14, 12, 14, 17, 11, 16, 17, 18, 13, 4, 17, 10, 16, 11, 14,
			14, 13, 14, 17, 10, 16, 17, 14, 13, 18, 14, 14, 14, 18, 12},
      {11, 14, 2, 13, 10, 17, 14, 14, 4, 18, 4, 17, 10, 10, 16,
			12, 13, 18, 14, 10, 17, 18, 12, 12, 16, 10, 14, 17, 12, 16,
			10, 11, 17, 12, 2, 16, 18, 14, 10, 13, 12, 2, 17, 16, 10,
			10, 17, 14, 16, 2, 18, 13, 18, 17, 14, 14, 10, 16, 18, 14,
			14, 10, 10, 12, 10, 17, 18, 14, 13, 18, 16, 14, 18, 10, 14},
      {18, 11, 2, 16, 10, 18, 15, 10, 2, 14, 4, 18, 17, 15, 16,
			13, 15, 10, 13, 16, 18, 17, 13, 12, 16, 10, 14, 17, 15, 18,
			16, 17, 14, 15, 13, 17, 18, 16, 10, 11, 17, 13, 16, 10, 12,
			15, 14, 10, 10, 13, 14, 10, 18, 13, 13, 18, 10, 16, 2, 14,
			10, 16, 18, 15, 10, 13, 15, 1, 17, 18, 12, 15, 11, 10, 13},
      {15, 12, 2, 18, 10, 11, 15, 13, 5, 18, 4, 17, 12, 10, 18,
			10, 16, 15, 11, 10, 17, 14, 5, 14, 18, 10, 13, 16, 11, 17,
			13, 16, 17, 4, 5, 14, 18, 17, 10, 16, 13, 2, 14, 18, 14,
			10, 10, 15, 11, 5, 17, 15, 18, 14, 2, 17, 10, 13, 16, 15,
			17, 10, 14, 11, 10, 14, 16, 12, 17, 18, 14, 10, 16, 18, 10},
      {18, 14, 11, 15, 10, 12, 15, 16, 10, 13, 4, 16, 14, 15, 10,
			16, 14, 13, 15, 15, 18, 17, 5, 11, 12, 10, 16, 4, 2, 17,
			10, 18, 13, 4, 5, 11, 18, 16, 10, 14, 14, 18, 13, 4, 17,
			12, 14, 15, 13, 5, 10, 11, 18, 15, 15, 16, 14, 12, 18, 15,
			17, 4, 15, 17, 10, 14, 17, 2, 16, 18, 13, 10, 10, 12, 17}};

    /// <summary>
    /// Length of each reel strip; it matches the 75 columns of every AllReelData row and is
    /// published as ReelDataMax.
    /// </summary>
    private int OneReelTotalReelData = 75;

    //Symbol Index for Odds table
    private static readonly int[] m_SymbolIndex = { 10, 11, 12, 13, 14, 15, 16, 17, 18, 2, 4, 5, 6 };

    /// <summary>
    /// The flag is raised and every table is built right away, so the tables exist as soon as this
    /// component has started.
    /// </summary>
    void Start()
    {
        m_Init = true;
        SetInit();
    }

    void Update()
    {
        // The start flag stays true until the scene data reports a positive line count, and is
        // then cleared once.
        if (m_Init && _gameData.sceneData.LinesMax > 0)
        {
            m_Init = false;
        }
    }

    /// <summary>
    /// Set Data
    /// </summary>
    private void SetInit()
    {
        // Debug.LogError serves here and in SetBingoLineTable as plain trace output, so these
        // messages show as errors in the console on every start.
        Debug.LogError("SetInit");
        _sceneData = _gameData.sceneData;

        //special symbol
        _sceneData.SpecailSymbolID = _sceneData.SymbolScatterID;
        // The special symbol ID was taken from the scatter ID just above, so SymbolScatterID must
        // already be set in sceneData.
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;

        //Set BingoLine
        SetBingoLineTable();

        //Set PayTable
        SetPayTable();     

        //Set Client Reel
        SetClientReelData();
    }

    /// <summary>
    /// Set BingoLine Table
    /// </summary>
    private void SetBingoLineTable()
    {
        Debug.LogError("SetBingoLineTable");

        // Both sizes come from sceneData. LinesMax may be at most 50 and WheelAmout at most 5, the
        // dimensions of iBingoSymbol, or the copy below throws IndexOutOfRangeException.
        int iLinesMax = _sceneData.LinesMax;
        int iWheelAmout = _sceneData.WheelAmout;

        Debug.LogError("iLinesMax: " + iLinesMax);
        Debug.LogError("iWheelAmout: " + iWheelAmout);

        // The column count is fixed at 5 whatever WheelAmout is, so with a smaller WheelAmout the
        // trailing columns stay 0. With LinesMax 20, only the first 20 lines of iBingoSymbol are
        // copied.
        _sceneData.BingoLineTable = new int[iLinesMax, 5];

		for (int i = 0; i < iLinesMax; i++)
		{
			for (int j = 0; j < iWheelAmout; j++) 
			{
				// Each value is a row number from 1 to 3 for reel j; for example i = 3 copies {3,
				// 2, 1, 2, 3}.
				_sceneData.BingoLineTable[i, j] = iBingoSymbol[i, j];
            }
		}

    }

    /// <summary>
    /// Set pay table
    /// </summary>
    private void SetPayTable()
    {
        // TotalOfSymbolKind must be at least 13, because entries 0 through 12 are written below.
        int iSymbolAmount = _sceneData.TotalOfSymbolKind;
        _sceneData.PayTable = new GameData.PAY_TALBE[iSymbolAmount];
        for (int i = 0; i < iSymbolAmount; i++)
        {
            // Every entry gets a five-slot odds array. In each entry below, slot 4 holds the
            // largest value and slot 0 is 0.
            _sceneData.PayTable[i].iOdds = new int[5];
        }

        //wild
        _sceneData.PayTable[0].iID = _sceneData.SymbolWildID;
        // The first three entries take their IDs from sceneData's wild, scatter and bonus IDs, so
        // those IDs must be set before Start. Entries 3 onward use fixed IDs.
        _sceneData.PayTable[0].iOdds[4] = 9000;
        _sceneData.PayTable[0].iOdds[3] = 900;
        _sceneData.PayTable[0].iOdds[2] = 90;
        _sceneData.PayTable[0].iOdds[1] = 5;
        _sceneData.PayTable[0].iOdds[0] = 0;

        //scatter
        _sceneData.PayTable[1].iID = _sceneData.SymbolScatterID;
        _sceneData.PayTable[1].iOdds[4] = 20;
        _sceneData.PayTable[1].iOdds[3] = 10;
        _sceneData.PayTable[1].iOdds[2] = 5;
        _sceneData.PayTable[1].iOdds[1] = 0;
        _sceneData.PayTable[1].iOdds[0] = 0;

        //bonus
        _sceneData.PayTable[2].iID = _sceneData.SymbolBonusID;
        _sceneData.PayTable[2].iOdds[4] = 20;
        _sceneData.PayTable[2].iOdds[3] = 5;
        _sceneData.PayTable[2].iOdds[2] = 1;
        _sceneData.PayTable[2].iOdds[1] = 0;
        _sceneData.PayTable[2].iOdds[0] = 0;

        //A
        _sceneData.PayTable[3].iID = 10;
        _sceneData.PayTable[3].iOdds[4] = 3000;
        _sceneData.PayTable[3].iOdds[3] = 600;
        _sceneData.PayTable[3].iOdds[2] = 150;
        _sceneData.PayTable[3].iOdds[1] = 5;
        _sceneData.PayTable[3].iOdds[0] = 0;

        //B
        _sceneData.PayTable[4].iID = 11;
        _sceneData.PayTable[4].iOdds[4] = 750;
        _sceneData.PayTable[4].iOdds[3] = 250;
        _sceneData.PayTable[4].iOdds[2] = 50;
        _sceneData.PayTable[4].iOdds[1] = 4;
        _sceneData.PayTable[4].iOdds[0] = 0;

        //C
        _sceneData.PayTable[5].iID = 12;
        _sceneData.PayTable[5].iOdds[4] = 400;
        _sceneData.PayTable[5].iOdds[3] = 200;
        _sceneData.PayTable[5].iOdds[2] = 40;
        _sceneData.PayTable[5].iOdds[1] = 3;
        _sceneData.PayTable[5].iOdds[0] = 0;

        //D
        _sceneData.PayTable[6].iID = 13;
        _sceneData.PayTable[6].iOdds[4] = 300;
        _sceneData.PayTable[6].iOdds[3] = 150;
        _sceneData.PayTable[6].iOdds[2] = 30;
        _sceneData.PayTable[6].iOdds[1] = 2;
        _sceneData.PayTable[6].iOdds[0] = 0;

        //J
        _sceneData.PayTable[7].iID = 14;
        _sceneData.PayTable[7].iOdds[4] = 200;
        _sceneData.PayTable[7].iOdds[3] = 100;
        _sceneData.PayTable[7].iOdds[2] = 25;
        _sceneData.PayTable[7].iOdds[1] = 2;
        _sceneData.PayTable[7].iOdds[0] = 0;

        //Q
        _sceneData.PayTable[8].iID = 15;
        _sceneData.PayTable[8].iOdds[4] = 150;
        _sceneData.PayTable[8].iOdds[3] = 75;
        _sceneData.PayTable[8].iOdds[2] = 20;
        _sceneData.PayTable[8].iOdds[1] = 0;
        _sceneData.PayTable[8].iOdds[0] = 0;

        //K
        _sceneData.PayTable[9].iID = 16;
        _sceneData.PayTable[9].iOdds[4] = 100;
        _sceneData.PayTable[9].iOdds[3] = 50;
        _sceneData.PayTable[9].iOdds[2] = 15;
        _sceneData.PayTable[9].iOdds[1] = 0;
        _sceneData.PayTable[9].iOdds[0] = 0;

        //L
        _sceneData.PayTable[10].iID = 17;
        _sceneData.PayTable[10].iOdds[4] = 90;
        _sceneData.PayTable[10].iOdds[3] = 30;
        _sceneData.PayTable[10].iOdds[2] = 10;
        _sceneData.PayTable[10].iOdds[1] = 0;
        _sceneData.PayTable[10].iOdds[0] = 0;

        //M
        _sceneData.PayTable[11].iID = 18;
        _sceneData.PayTable[11].iOdds[4] = 60;
        _sceneData.PayTable[11].iOdds[3] = 20;
        _sceneData.PayTable[11].iOdds[2] = 5;
        _sceneData.PayTable[11].iOdds[1] = 0;
        _sceneData.PayTable[11].iOdds[0] = 0;

        //N
        _sceneData.PayTable[12].iID = 10;
        _sceneData.PayTable[12].iOdds[4] = 50;
        _sceneData.PayTable[12].iOdds[3] = 15;
        _sceneData.PayTable[12].iOdds[2] = 3;
        _sceneData.PayTable[12].iOdds[1] = 0;
        _sceneData.PayTable[12].iOdds[0] = 0;
    }

    private void SetSymbolIndex()
    {
        // Copies the first TotalOfSymbolKind values of m_SymbolIndex into sceneData; more than 13
        // kinds would throw IndexOutOfRangeException.
        int iSymbolAmount = _sceneData.TotalOfSymbolKind;
        _sceneData.SymbolIndexTable = new int[iSymbolAmount];

        for (int i = 0; i < iSymbolAmount; i++)
        {
            _sceneData.SymbolIndexTable[i] = m_SymbolIndex[i];
        }
    }


    /// <summary>
    /// Client reel data
    /// </summary>
    private void SetClientReelData()
    {
        int iOneReelTotalReelData = OneReelTotalReelData;
        // ReelDataMax tells readers of AllReelDataTable the length of the second dimension, 75.
        _sceneData.ReelDataMax = iOneReelTotalReelData;

		_sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout,iOneReelTotalReelData];

        // Arrays are reference types, so sceneData.AllReelDataTable ends up referring to the
        // static AllReelData itself, and a write through the scene data changes the table for
        // every instance of this class.
        _sceneData.AllReelDataTable = AllReelData;
    }
}
