/*
 * Supplies one slot game's fixed configuration to the shared scene data held by GameData.Instance.
 * Start arms a flag, and Update polls every frame until sceneData.LinesMax is positive, then runs
 * SetInit once. SetInit points _sceneData at that scene data, sets the special symbol settings,
 * and then fills in the line table, the pay table and the reel strips, in that order. Every helper
 * reads and writes through _sceneData, so none of them may run before SetInit assigns it. The
 * tables are constants; only the sizes used to copy or allocate them come from the scene data.
 */
using UnityEngine;

public class G15_DataSet : MonoBehaviour
{
    private GameSceneData _sceneData;
    private bool m_Init;
    /// <summary>
    /// Read when the component object is constructed, so GameData.Instance must already exist by
    /// then; Update dereferences it every frame until setup has run.
    /// </summary>
    private GameData _gameData = GameData.Instance;

    /// <summary>
    /// Copied into the scene data's SpecialSymbolNeedOnLine by SetInit; nothing else here reads it.
    /// </summary>
    private bool m_bSpecialSymbolNeedOnLine = true;

    /// <summary>
    /// Forty line patterns, one per row, each holding a value from 1 to 3 for each of five reels.
    /// SetBingoLineTable copies only the first LinesMax rows, so LinesMax must not exceed 40.
    /// </summary>
    private int[,] iBingoSymbol = new int[,]
    {
        {  2, 2, 2, 2, 2 }, {  3, 3, 3, 3, 3 }, {  1, 1, 1, 1, 1 },
        {  3, 2, 1, 2, 3 }, {  1, 2, 3, 2, 1 }, {  3, 3, 2, 1, 1 }, {  1, 1, 2, 3, 3 },
        {  2, 1, 3, 1, 2 }, {  2, 3, 1, 3, 2 }, {  3, 2, 3, 2, 3 }, {  1, 2, 1, 2, 1 },
        {  2, 3, 2, 1, 2 }, {  2, 1, 2, 3, 2 }, {  3, 2, 2, 2, 3 }, {  1, 2, 2, 2, 1 },
        {  2, 3, 3, 3, 2 }, {  2, 1, 1, 1, 2 }, {  3, 1, 1, 1, 3 }, {  1, 3, 3, 3, 1 },
        {  3, 3, 1, 3, 3 }, {  1, 1, 3, 1, 1 }, {  2, 2, 3, 2, 2 }, {  2, 2, 1, 2, 2 },
        {  3, 1, 3, 1, 3 }, {  1, 3, 1, 3, 1 }, {  1, 3, 2, 1, 3 }, {  3, 1, 2, 3, 1 },
        {  3, 1, 2, 1, 3 }, {  1, 3, 2, 3, 1 }, {  1, 2, 3, 3, 2 }, {  3, 2, 1, 1, 2 },
        {  3, 2, 3, 2, 1 }, {  1, 2, 1, 2, 3 }, {  2, 3, 1, 2, 1 }, {  2, 1, 3, 2, 3 },
        {  1, 1, 3, 3, 3 }, {  3, 3, 1, 1, 1 }, {  3, 3, 2, 2, 1 }, {  1, 1, 2, 2, 3 },
        {  3, 2, 2, 1, 1 },
    };
    /// <summary>
    /// Five rows of 75 entries each; a rectangular initializer forces every row to the same length,
    /// which has to match OneReelTotalReelData.
    /// </summary>
    private static readonly byte[,] AllReelData =   //do not touch//
    {
        //Reel1
        {10, 19, 18, 14, 19, 11, 15, 18, 17, 16, 1, 18, 16, 19, 13, 1, 18, 14, 15, 19, 12, 16, 17, 18, 10, 19, 13, 17, 19, 16, 14, 18, 2, 1, 17, 12, 18, 17, 19, 11, 16, 1, 14, 13, 17, 15, 12, 15, 17, 17, 16, 17, 18, 13, 1, 17, 19, 16, 11, 15, 12, 13, 14, 17, 19, 16, 17, 2, 13, 18, 14, 15, 11, 18, 12}, 
        //Reel2
        {11, 15, 12, 13, 19, 17, 15, 14, 17, 18, 3, 17, 10, 19, 16, 16, 13, 19, 15, 19, 17, 19, 17, 12, 16, 19, 14, 17, 13, 16, 19, 11, 17, 2, 17, 16, 19, 14, 19, 13, 12, 2, 17, 16, 10, 19, 17, 15, 16, 17, 18, 13, 19, 17, 14, 14, 19, 16, 19, 15, 14, 19, 10, 12, 19, 17, 18, 15, 13, 18, 16, 15, 18, 19, 14}, 
        //Reel3
        {18, 11, 17, 16, 19, 18, 15, 10, 3, 14, 15, 18, 17, 19, 16, 19, 15, 19, 13, 16, 18, 17, 3, 12, 16, 19, 14, 17, 15, 18, 16, 17, 14, 16, 3, 17, 18, 16, 19, 11, 17, 19, 16, 2, 12, 15, 14, 19, 10, 3, 17, 19, 18, 13, 19, 18, 19, 16, 16, 14, 19, 16, 2, 17, 19, 13, 15, 19, 17, 18, 12, 15, 11, 19, 13}, 
        //Reel4
        {15, 12, 15, 18, 14, 11, 15, 13, 3, 18, 11, 17, 12, 19, 3, 10, 16, 15, 3, 19, 17, 12, 3, 14, 3, 19, 13, 16, 3, 17, 13, 16, 17, 16, 3, 14, 14, 17, 19, 16, 13, 17, 14, 14, 12, 19, 10, 15, 3, 3, 17, 15, 14, 2, 16, 17, 19, 14, 16, 15, 17, 19, 14, 2, 19, 12, 16, 18, 17, 18, 14, 19, 16, 3, 3}, 
        //Reel5
        {18, 14, 1, 15, 19, 12, 15, 16, 3, 13, 1, 16, 14, 15, 19, 16, 14, 13, 15, 16, 18, 17, 3, 11, 12, 19, 16, 3, 1, 17, 19, 18, 13, 1, 3, 11, 18, 16, 19, 12, 14, 18, 13, 1, 17, 12, 14, 15, 13, 3, 19, 11, 18, 15, 17, 16, 14, 12, 18, 15, 17, 3, 13, 17, 2, 14, 17, 1, 16, 18, 13, 19, 10, 12, 17}, 

    };

    //11 is for 9, 12 is for 10, 13 J, 14 Q, 15 K, 16 A, 17 blank, 18 WILD/10, 19 Bonus/2
    private int OneReelTotalReelData = 75;   //do not touch//
    /// <summary>
    /// Fourteen IDs, read only by SetSymbolIndex, which copies the first TotalOfSymbolKind of them,
    /// so that count must be at most 14.
    /// </summary>
    private static readonly int[] m_SymbolIndex = new int[] { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 1, 2, 3, 4 };

    // Use this for initialization
    void Start()
    {
        // Arms the one-time setup; Update clears this flag before calling SetInit, so setup runs
        // once per component.
        m_Init = true;
    }

    // Update is called once per frame
    void Update()
    {
        // A LinesMax of zero means the scene data isn't filled in yet, so setup waits; once it is
        // positive, the flag is cleared first and later frames skip this block.
        if (m_Init && _gameData.sceneData.LinesMax > 0)
            {
                m_Init = false;
                SetInit();
            }

    }
    void SetInit()
    {
        // Must come first, because every helper called below writes through _sceneData.
        _sceneData = _gameData.sceneData;

        // The bonus symbol's ID becomes the special symbol ID for this game.
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID; 
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;

        // Each of these three calls reads only sizes from the scene data, not the output of the
        // others.
        SetBingoLineTable();
        SetPayTable();
        SetClientReelData();

    }
    void SetBingoLineTable()
    {
        // The destination always has five columns. When WheelAmout is below 5, the extra columns
        // stay 0; a WheelAmout above 5 or a LinesMax above 40 throws IndexOutOfRangeException. For
        // example, LinesMax 25 with WheelAmout 5 copies rows 0 to 24 of iBingoSymbol unchanged.
        int iLines = _sceneData.LinesMax;
        int iWheelAmout = _sceneData.WheelAmout;

        _sceneData.BingoLineTable = new int[iLines, 5];

        for (int L = 0; L < iLines; L++)
        {

            for (int X = 0; X < iWheelAmout; X++)
            {
                _sceneData.BingoLineTable[L, X] = iBingoSymbol[L, X];
            }

        }

    }
    void SetPayTable()
    {
        int iSymbolKind = _sceneData.TotalOfSymbolKind;
        // Every entry gets its own five-slot odds array before any is filled. The fixed
        // assignments below reach index 12, so TotalOfSymbolKind must be at least 13, and any
        // later entries keep all-zero odds.
        _sceneData.PayTable = new GameData.PAY_TALBE[iSymbolKind];

        for (int i = 0; i < iSymbolKind; i++)
        {
            _sceneData.PayTable[i].iOdds = new int[5];
        }


        // Entries 0 to 2 take their IDs from the scene data's wild, scatter and bonus IDs, while
        // entries 3 to 12 use fixed IDs 10 to 19. Slot 0 of every odds array is 0, and in each
        // entry the values never decrease from slot 0 to slot 4.
        _sceneData.PayTable[0].iID = _sceneData.SymbolWildID;//WILD
        _sceneData.PayTable[0].iOdds[4] = 9000;
        _sceneData.PayTable[0].iOdds[3] = 900;
        _sceneData.PayTable[0].iOdds[2] = 90;
        _sceneData.PayTable[0].iOdds[1] = 5;
        _sceneData.PayTable[0].iOdds[0] = 0;

        _sceneData.PayTable[1].iID = _sceneData.SymbolScatterID; //SCATTER freespins
        _sceneData.PayTable[1].iOdds[4] = 20;
        _sceneData.PayTable[1].iOdds[3] = 10;
        _sceneData.PayTable[1].iOdds[2] = 5;
        _sceneData.PayTable[1].iOdds[1] = 0;
        _sceneData.PayTable[1].iOdds[0] = 0;

        _sceneData.PayTable[2].iID = _sceneData.SymbolBonusID; //BONUS
        _sceneData.PayTable[2].iOdds[4] = 20;
        _sceneData.PayTable[2].iOdds[3] = 5;
        _sceneData.PayTable[2].iOdds[2] = 1;
        _sceneData.PayTable[2].iOdds[1] = 0;
        _sceneData.PayTable[2].iOdds[0] = 0;

        _sceneData.PayTable[3].iID = 10;//10
        _sceneData.PayTable[3].iOdds[4] = 3000;
        _sceneData.PayTable[3].iOdds[3] = 600;
        _sceneData.PayTable[3].iOdds[2] = 150;
        _sceneData.PayTable[3].iOdds[1] = 5;
        _sceneData.PayTable[3].iOdds[0] = 0;

        _sceneData.PayTable[4].iID = 11;//9
        _sceneData.PayTable[4].iOdds[4] = 750;
        _sceneData.PayTable[4].iOdds[3] = 250;
        _sceneData.PayTable[4].iOdds[2] = 50;
        _sceneData.PayTable[4].iOdds[1] = 4;
        _sceneData.PayTable[4].iOdds[0] = 0;

        _sceneData.PayTable[5].iID = 12;//10
        _sceneData.PayTable[5].iOdds[4] = 400;
        _sceneData.PayTable[5].iOdds[3] = 200;
        _sceneData.PayTable[5].iOdds[2] = 40;
        _sceneData.PayTable[5].iOdds[1] = 3;
        _sceneData.PayTable[5].iOdds[0] = 0;

        _sceneData.PayTable[6].iID =13;//J
        _sceneData.PayTable[6].iOdds[4] = 300;
        _sceneData.PayTable[6].iOdds[3] = 150;
        _sceneData.PayTable[6].iOdds[2] = 30;
        _sceneData.PayTable[6].iOdds[1] = 2;
        _sceneData.PayTable[6].iOdds[0] = 0;

        _sceneData.PayTable[7].iID =14;//Q
        _sceneData.PayTable[7].iOdds[4] = 200;
        _sceneData.PayTable[7].iOdds[3] = 100;
        _sceneData.PayTable[7].iOdds[2] = 25;
        _sceneData.PayTable[7].iOdds[1] = 2;
        _sceneData.PayTable[7].iOdds[0] = 0;

        _sceneData.PayTable[8].iID =15;//K
        _sceneData.PayTable[8].iOdds[4] = 150;
        _sceneData.PayTable[8].iOdds[3] = 75;
        _sceneData.PayTable[8].iOdds[2] = 20;
        _sceneData.PayTable[8].iOdds[1] = 0;
        _sceneData.PayTable[8].iOdds[0] = 0;

        _sceneData.PayTable[9].iID =16;//A
        _sceneData.PayTable[9].iOdds[4] = 100;
        _sceneData.PayTable[9].iOdds[3] = 50;
        _sceneData.PayTable[9].iOdds[2] = 15;
        _sceneData.PayTable[9].iOdds[1] = 0;
        _sceneData.PayTable[9].iOdds[0] = 0;

        _sceneData.PayTable[10].iID =17;//blank
        _sceneData.PayTable[10].iOdds[4] = 90;
        _sceneData.PayTable[10].iOdds[3] = 30;
        _sceneData.PayTable[10].iOdds[2] = 10;
        _sceneData.PayTable[10].iOdds[1] = 0;
        _sceneData.PayTable[10].iOdds[0] = 0;

        _sceneData.PayTable[11].iID =18;//WILD
        _sceneData.PayTable[11].iOdds[4] = 60;
        _sceneData.PayTable[11].iOdds[3] = 20;
        _sceneData.PayTable[11].iOdds[2] = 5;
        _sceneData.PayTable[11].iOdds[1] = 0;
        _sceneData.PayTable[11].iOdds[0] = 0;

        _sceneData.PayTable[12].iID =19;//Bonus
        _sceneData.PayTable[12].iOdds[4] = 50;
        _sceneData.PayTable[12].iOdds[3] = 15;
        _sceneData.PayTable[12].iOdds[2] = 3;
        _sceneData.PayTable[12].iOdds[1] = 0;
        _sceneData.PayTable[12].iOdds[0] = 0;

    }

    void SetSymbolIndex()
    {
        // Builds a new SymbolIndexTable of TotalOfSymbolKind entries from the front of
        // m_SymbolIndex; with 13 kinds that is IDs 10 to 19 followed by 1, 2 and 3.
        int iSymbolKind = _sceneData.TotalOfSymbolKind;
        int x;
        _sceneData.SymbolIndexTable = new int[iSymbolKind];

        for (x = 0; x < iSymbolKind; x++)
        {
            _sceneData.SymbolIndexTable[x] = m_SymbolIndex[x];
        }

    }
	void SetClientReelData()
	{
		// ReelDataMax tells readers how many entries each reel row holds, 75 here to match the row
		// length of AllReelData.
		_sceneData.ReelDataMax = OneReelTotalReelData;
		_sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];
		// Stores AllReelData, five reels by 75 entries, as the reel table whatever WheelAmout is.
		_sceneData.AllReelDataTable = AllReelData;
	}
}
