/*
 * Supplies a second slot game's fixed configuration to the shared scene data held by
 * GameData.Instance, with the same flow as G15_DataSet but with its own line patterns, payouts and
 * reel strips. Start arms a flag, and Update waits until sceneData.LinesMax is positive, then
 * calls SetInit exactly once. SetInit caches the scene data in _sceneData, sets the special symbol
 * fields, and then builds the line table, the pay table and the reel data, in that order. Every
 * helper depends on _sceneData being assigned first.
 */
using UnityEngine;

public class G16_DataSet : MonoBehaviour
{
    private GameSceneData _sceneData;
    private bool m_Init;
    /// <summary>
    /// Captured at construction time, so GameData.Instance must exist before this component is
    /// created.
    /// </summary>
    private GameData _gameData = GameData.Instance;

    /// <summary>
    /// SetInit copies this into SpecialSymbolNeedOnLine; it is the only reader.
    /// </summary>
    private bool m_bSpecialSymbolNeedOnLine = true;

    /// <summary>
    /// Fifty line patterns of five values from 1 to 3, one per reel; the first 40 rows are
    /// identical to G15_DataSet's table. LinesMax must stay at or below 50, or SetBingoLineTable
    /// reads past the last row.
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
        {  3, 2, 2, 1, 1 }, {  1, 2, 2, 3, 3 }, {  1, 2, 3, 3, 3 }, {  3, 2, 1, 1, 1 },
        {  2, 3, 3, 2, 2 }, {  2, 1, 1, 2, 2 }, {  2, 2, 3, 3, 2 }, {  2, 2, 1, 1, 2 },
        {  1, 2, 3, 3, 1 }, {  3, 2, 1, 1, 3 }, {  3, 2, 2, 2, 1 }, 
    };

    /// <summary>
    /// Five rows of 75 entries; because the array is rectangular, every row must keep the length
    /// given by OneReelTotalReelData.
    /// </summary>
    private static readonly byte[,] AllReelData =   //do not touch//
    {
        //Reel1
        {10, 11, 12, 14, 10, 11, 15, 2, 17, 16, 15, 11, 16, 19, 13, 11, 13, 10, 15, 19, 12, 16, 11, 12, 10, 19, 13, 17, 12, 16, 14, 18, 19, 16, 17, 12, 12, 17, 10, 11, 10, 13, 10, 13, 15, 15, 12, 15, 17, 17, 16, 13, 11, 13, 12, 10, 2, 16, 11, 15, 3, 13, 14, 10, 11, 16, 17, 15, 13, 18, 14, 15, 11, 18, 12}, 
        //Reel2
        {11, 15, 12, 13, 19, 17, 15, 14, 17, 18, 3, 17, 10, 11, 16, 1, 13, 11, 10, 19, 17, 19, 11, 10, 15, 10, 14, 12, 1, 16, 19, 11, 17, 1, 11, 16, 11, 14, 19, 13, 12, 1, 13, 16, 10, 19, 12, 15, 16, 17, 18, 13, 13, 11, 1, 14, 14, 10, 2, 15, 14, 2, 10, 12, 12, 17, 11, 15, 13, 18, 16, 15, 18, 10, 14}, 
        //Reel3
        {18, 11, 4, 16, 10, 18, 15, 10, 13, 14, 4, 14, 17, 19, 11, 19, 15, 2, 13, 16, 18, 17, 3, 12, 16, 15, 14, 15, 15, 18, 16, 11, 14, 4, 3, 17, 11, 10, 19, 11, 17, 19, 16, 14, 12, 15, 14, 19, 10, 3, 17, 19, 18, 2, 13, 18, 19, 16, 4, 14, 11, 14, 4, 17, 11, 10, 15, 19, 17, 18, 12, 15, 11, 19, 13}, 
        //Reel4
        {15, 12, 1, 18, 14, 11, 15, 10, 3, 18, 1, 17, 12, 11, 3, 10, 16, 15, 3, 19, 17, 12, 13, 10, 2, 11, 13, 16, 2, 13, 13, 11, 1, 3, 14, 10, 12, 11, 13, 15, 13, 1, 14, 14, 12, 15, 10, 15, 3, 3, 17, 15, 10, 14, 1, 10, 13, 14, 16, 15, 17, 10, 14, 11, 10, 12, 16, 1, 17, 18, 14, 19, 16, 3, 13}, 
        //Reel5
        {10, 14, 12, 15, 10, 12, 14, 16, 3, 2, 14, 10, 14, 15, 19, 16, 14, 13, 15, 16, 12, 17, 13, 11, 12, 13, 16, 3, 17, 14, 19, 18, 13, 16, 3, 11, 10, 13, 13, 12, 14, 18, 13, 11, 12, 12, 14, 15, 13, 3, 11, 11, 11, 15, 12, 2, 14, 12, 18, 15, 17, 3, 11, 10, 12, 14, 17, 10, 16, 18, 13, 10, 10, 12, 15}, 

    };

    //11 is for Q, 12 is for J, 13 10, 14 A, 15 K, 16 9, 17 blank, 18 WILD/10, 19 Bonus/2
    private static readonly int[] m_SymbolIndex = new int[] { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 1, 2, 3, 4 };

    /// <summary>
    /// The length of each AllReelData row, published as ReelDataMax; it must change together with
    /// the table rows.
    /// </summary>
    private int OneReelTotalReelData = 75;

    // Use this for initialization
    void Start()
    {
        // Only arms setup; the scene data may still be empty at this point, so the real work is
        // deferred to Update.
        m_Init = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Polling on LinesMax keeps setup from running before the scene data has its sizes, and
        // clearing m_Init before SetInit stops a second run on later frames.
        if (m_Init && _gameData.sceneData.LinesMax > 0)
        {
            m_Init = false;
            SetInit();
        }

    }
    void SetInit()
    {
        // Every helper below writes through this field, so it is assigned before any of them is
        // called.
        _sceneData = _gameData.sceneData;

        // Uses the bonus symbol's ID as this game's special symbol ID.
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;

        // The three builders are independent of each other's output; each takes its sizes straight
        // from the scene data.
        SetBingoLineTable();
        SetPayTable();
        SetClientReelData();

    }
    void SetBingoLineTable()
    {
        // Rows are copied for L below LinesMax and X below WheelAmout into a table that always has
        // five columns. With LinesMax 50 and WheelAmout 5, all 250 values are copied; with
        // WheelAmout 3, columns 3 and 4 stay 0, and a WheelAmout above 5 throws.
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
        // Each entry gets a fresh five-slot odds array first, so the assignments below never touch
        // a shared array. The fills reach index 12, so TotalOfSymbolKind must be at least 13; any
        // entries beyond that keep zero odds.
        _sceneData.PayTable = new GameData.PAY_TALBE[iSymbolKind];

        for (int i = 0; i < iSymbolKind; i++)
        {
            _sceneData.PayTable[i].iOdds = new int[5];
        }

        // The first three entries take the wild, scatter and bonus IDs from the scene data, and
        // entries 3 to 12 use fixed IDs 10 to 19. In every entry slot 0 is 0, and the values rise
        // or stay level from slot 0 to slot 4.
        _sceneData.PayTable[0].iID = _sceneData.SymbolWildID;//WILD
        _sceneData.PayTable[0].iOdds[4] = 9000;
        _sceneData.PayTable[0].iOdds[3] = 900;
        _sceneData.PayTable[0].iOdds[2] = 90;
        _sceneData.PayTable[0].iOdds[1] = 5;
        _sceneData.PayTable[0].iOdds[0] = 0;

        _sceneData.PayTable[1].iID = _sceneData.SymbolScatterID; //Scatter freespins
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

        // Highest fixed-ID payout here: 2500 in slot 4, against 1000 for ID 11 just below.
        _sceneData.PayTable[3].iID = 10;
        _sceneData.PayTable[3].iOdds[4] = 2500;
        _sceneData.PayTable[3].iOdds[3] = 400;
        _sceneData.PayTable[3].iOdds[2] = 50;
        _sceneData.PayTable[3].iOdds[1] = 5;
        _sceneData.PayTable[3].iOdds[0] = 0;

        _sceneData.PayTable[4].iID = 11;// Q
        _sceneData.PayTable[4].iOdds[4] = 1000;
        _sceneData.PayTable[4].iOdds[3] = 150;
        _sceneData.PayTable[4].iOdds[2] = 40;
        _sceneData.PayTable[4].iOdds[1] = 4;
        _sceneData.PayTable[4].iOdds[0] = 0;

        _sceneData.PayTable[5].iID = 12;// J
        _sceneData.PayTable[5].iOdds[4] = 750;
        _sceneData.PayTable[5].iOdds[3] = 120;
        _sceneData.PayTable[5].iOdds[2] = 30;
        _sceneData.PayTable[5].iOdds[1] = 3;
        _sceneData.PayTable[5].iOdds[0] = 0;

        _sceneData.PayTable[6].iID = 13;// 10
        _sceneData.PayTable[6].iOdds[4] = 500;
        _sceneData.PayTable[6].iOdds[3] = 90;
        _sceneData.PayTable[6].iOdds[2] = 20;
        _sceneData.PayTable[6].iOdds[1] = 0;
        _sceneData.PayTable[6].iOdds[0] = 0;

        _sceneData.PayTable[7].iID = 14;// A
        _sceneData.PayTable[7].iOdds[4] = 350;
        _sceneData.PayTable[7].iOdds[3] = 60;
        _sceneData.PayTable[7].iOdds[2] = 15;
        _sceneData.PayTable[7].iOdds[1] = 0;
        _sceneData.PayTable[7].iOdds[0] = 0;

        _sceneData.PayTable[8].iID = 15;// K
        _sceneData.PayTable[8].iOdds[4] = 300;
        _sceneData.PayTable[8].iOdds[3] = 50;
        _sceneData.PayTable[8].iOdds[2] = 12;
        _sceneData.PayTable[8].iOdds[1] = 0;
        _sceneData.PayTable[8].iOdds[0] = 0;

        _sceneData.PayTable[9].iID = 16;// 9
        _sceneData.PayTable[9].iOdds[4] = 250;
        _sceneData.PayTable[9].iOdds[3] = 40;
        _sceneData.PayTable[9].iOdds[2] = 10;
        _sceneData.PayTable[9].iOdds[1] = 0;
        _sceneData.PayTable[9].iOdds[0] = 0;

        _sceneData.PayTable[10].iID = 17;// blank
        _sceneData.PayTable[10].iOdds[4] = 175;
        _sceneData.PayTable[10].iOdds[3] = 30;
        _sceneData.PayTable[10].iOdds[2] = 8;
        _sceneData.PayTable[10].iOdds[1] = 0;
        _sceneData.PayTable[10].iOdds[0] = 0;

        _sceneData.PayTable[11].iID = 18;// WILD
        _sceneData.PayTable[11].iOdds[4] = 150;
        _sceneData.PayTable[11].iOdds[3] = 25;
        _sceneData.PayTable[11].iOdds[2] = 6;
        _sceneData.PayTable[11].iOdds[1] = 0;
        _sceneData.PayTable[11].iOdds[0] = 0;

        _sceneData.PayTable[12].iID = 19;//Bonus
        _sceneData.PayTable[12].iOdds[4] = 125;
        _sceneData.PayTable[12].iOdds[3] = 20;
        _sceneData.PayTable[12].iOdds[2] = 2;
        _sceneData.PayTable[12].iOdds[1] = 0;
        _sceneData.PayTable[12].iOdds[0] = 0;

    }

    void SetSymbolIndex()
    {
        // Fills SymbolIndexTable from the start of m_SymbolIndex, which has 14 entries, so
        // TotalOfSymbolKind above 14 throws IndexOutOfRangeException; 13 kinds gives IDs 10 to 19
        // followed by 1, 2 and 3.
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
        // Readers use ReelDataMax as the per-reel entry count, 75, the same as each row of
        // AllReelData.
        _sceneData.ReelDataMax = OneReelTotalReelData;
        _sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];
        // The reel table ends up as AllReelData, five rows of 75, regardless of WheelAmout.
        _sceneData.AllReelDataTable = AllReelData;

    }
}
