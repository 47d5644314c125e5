/*
 * Fills the shared scene data for a five-reel board as soon as the component wakes, and puts two
 * module settings back when it is destroyed. Awake first runs SetInit, which caches the scene data
 * and then builds the line table, fills fourteen pay-table rows and points the reel data at a
 * static strip table. Only after that does Awake write the module, wheel and symbol counts.
 * LinesMax, TotalOfSymbolKind and the scene's wild, scatter and bonus IDs must already hold their
 * values before Awake, because the tables are sized and keyed from them.
 */
using UnityEngine;

public class G32_DataSet : MonoBehaviour
{
    /// <summary>
    /// Assigned first in SetInit; every table-building step after that reads and writes through
    /// this field.
    /// </summary>
    private GameSceneData _sceneData;

    /// <summary>
    /// A field initializer, so GameData.Instance is fetched when the component is constructed,
    /// before Awake runs.
    /// </summary>
    private GameData _gameData = GameData.Instance;

    /// <summary>
    /// Set true in Awake and cleared by Update on the first frame in which LinesMax is above zero.
    /// </summary>
    private bool m_Init;

    // 特殊符號是否要連線使用, true: 需要連線, false: 不需要
    private bool m_bSpecialSymbolNeedOnLine = true;

    // 5 x 4 的盤面，所以每個 Index Key 要設定 5 格
    private int[,] iBingoSymbol = new int[,]
        {
          //0   1   2   3   4
            { 1,  1,  1,  1,  1 },
            { 2,  2,  2,  2,  2 },
            { 3,  3,  3,  3,  3 },
            { 4,  4,  4,  4,  4 },
            { 1,  1,  2,  1,  1 },

            { 4,  4,  3,  4,  4 },
            { 2,  2,  1,  2,  2 },
            { 3,  3,  4,  3,  3 },
            { 2,  2,  3,  2,  2 },
            { 3,  3,  2,  3,  3 },

            { 2,  1,  1,  1,  2 },
            { 3,  4,  4,  4,  3 },
            { 1,  2,  2,  2,  1 },
            { 4,  3,  3,  3,  4 },
            { 3,  2,  2,  2,  3 },

            { 2,  3,  3,  3,  2 },
            { 2,  1,  2,  1,  2 },
            { 3,  4,  3,  4,  3 },
            { 1,  2,  1,  2,  1 },
            { 4,  3,  4,  3,  4 },

            { 2,  3,  2,  3,  2 },
            { 3,  2,  3,  2,  3 },
            { 1,  1,  3,  1,  1 },
            { 4,  4,  2,  4,  4 },
            { 2,  2,  4,  2,  2 },

            { 3,  3,  1,  3,  3 },
            { 3,  1,  3,  1,  3 },
            { 2,  4,  2,  4,  2 },
            { 1,  3,  1,  3,  1 },
            { 4,  2,  4,  2,  4 },

            { 3,  1,  1,  1,  3 },
            { 2,  4,  4,  4,  2 },
            { 1,  3,  3,  3,  1 },
            { 4,  2,  2,  2,  4 },
            { 3,  2,  1,  2,  3 },

            { 2,  3,  4,  3,  2 },
            { 1,  2,  3,  2,  1 },
            { 4,  3,  2,  3,  4 },
            { 2,  1,  3,  1,  2 },
            { 3,  4,  2,  4,  3 },

            { 3,  2,  4,  2,  3 },
            { 2,  3,  1,  3,  2 },
            { 1,  3,  2,  3,  1 },
            { 4,  2,  3,  2,  4 },
            { 2,  4,  3,  4,  2 },

            { 3,  1,  2,  1,  3 },
            { 1,  4,  1,  4,  1 },
            { 4,  1,  4,  1,  4 },
            { 1,  1,  4,  1,  1 },
            { 4,  4,  1,  4,  4 },
        };

    /// <summary>
    /// Recorded as ReelDataMax in SetClientReelData and used there as the second dimension of the
    /// array it allocates.
    /// </summary>
    private int OneReelTotalReelData = 75;

    #region Initail Data
    /// <summary>
    /// Five rows, one per reel; SetClientReelData hands this static array itself to the scene data,
    /// so every instance shares the same table.
    /// </summary>
    private static readonly byte[,] AllReelData = new byte[,] // 含表演用固定牌面
        {
            //1
            { 10, 10, 10, 10, 10,
              10, 17, 16, 2, 14,
              12, 19, 2, 15, 19,
              13, 2, 18, 14, 12,
              18, 15, 20, 14, 15,
              11, 11, 16, 17, 15,
              20, 16, 14, 19, 11,
              11, 18, 13, 17, 12,
              13, 19, 18, 11, 11,
              14, 16, 12, 18, 17,
              15, 20, 13, 19, 11,
              11, 15, 14, 12, 20,
              16, 18, 15, 17, 13,
              14, 15, 12, 13, 18,
              16, 15, 17, 16, 19,
              14, 12, 18, 13, 20,
            },

            //2
            { 10, 10, 10, 10, 10,
              18, 12, 16, 2, 12,
              15, 13, 2, 17, 14,
              16, 2, 19, 11, 11,
              2, 14, 15, 18, 14,
              20, 16, 12, 17, 1,
              11, 11, 13, 1, 19,
              16, 15, 1, 12, 18,
              17, 1, 14, 13, 20,
              11, 14, 16, 12, 18,
              17, 15, 20, 13, 19,
              11, 11, 15, 14, 12,
              20, 16, 18, 15, 17,
              13, 14, 15, 12, 13,
              18, 16, 15, 17, 16,
              19, 14, 12, 18, 13,
            },

            //3
            { 20, 10, 10, 10, 10,
              10, 16, 19, 17, 2,
              12, 13, 20, 2, 16,
              20, 15, 2, 15, 12,
              17, 13, 16, 17, 12,
              20, 11, 11, 15, 19,
              15, 11, 11, 13, 12,
              15, 16, 15, 15, 1,
              20, 13, 19, 1, 18,
              16, 12, 1, 15, 11,
              11, 1, 18, 13, 14,
              17, 13, 15, 20, 18,
              19, 12, 20, 16, 18,
              15, 17, 13, 14, 15,
              12, 13, 18, 16, 15,
              17, 16, 19, 14, 12,
            },

            //4
            { 18, 13, 20, 10, 10,
              10, 10, 10, 10, 17,
              16, 2, 14, 12, 19,
              2, 15, 19, 13, 2,
              18, 14, 12, 18, 15,
              20, 14, 15, 11, 11,
              16, 17, 15, 20, 16,
              14, 19, 11, 11, 18,
              13, 17, 12, 13, 19,
              18, 11, 11, 14, 16,
              12, 18, 17, 15, 20,
              13, 19, 11, 11, 15,
              14, 12, 20, 16, 18,
              15, 17, 13, 14, 15,
              12, 13, 18, 16, 15,
              17, 16, 19, 14, 12,
            },

            //5
            { 18, 13, 20, 10, 10,
              10, 10, 10, 10, 17,
              16, 2, 14, 12, 19,
              2, 15, 19, 13, 2,
              18, 14, 12, 18, 15,
              20, 14, 15, 11, 11,
              16, 17, 15, 20, 16,
              14, 19, 11, 11, 18,
              13, 17, 12, 13, 19,
              18, 11, 11, 14, 16,
              12, 18, 17, 15, 20,
              13, 19, 11, 11, 15,
              14, 12, 20, 16, 18,
              15, 17, 13, 14, 15,
              12, 13, 18, 16, 15,
              17, 16, 19, 14, 12,
            },
        };
    #endregion

    /// <summary>
    /// Fourteen IDs: 10 to 20 in order, then 1, 2 and 5. SetSymbolIndex copies the first
    /// TotalOfSymbolKind of them, so a kind count above fourteen throws IndexOutOfRangeException.
    /// </summary>
    private static readonly int[] m_SymbolIndex = { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 1, 2, 5 };
   
    void Awake()
    {
        m_Init = true;
        // SetInit runs before the assignments below, so SetBingoLineTable reads whatever
        // WheelAmount held before this Awake, not the 5 written next; moving these lines changes
        // how many columns get copied.
        SetInit();
        // SymbolAmount and symbolAmount are separate members, set here to 6 and 4. OnDestroy
        // restores only moduleType and SymbolAmount.
        _gameData.moduleType = 1;
        _gameData.WheelAmount = 5;
        _gameData.SymbolAmount = 6;
        _gameData.symbolAmount = 4;
        _gameData.BingoLineStart = 1;
        _gameData.BingoLineEnd = 4;
        _gameData.OutScreenBuffer = 1;
    }

    void Update()
    {
        // Only the flag changes here; nothing is rebuilt. If LinesMax was 0 during Awake, the line
        // table was built as 0 by 5 and stays empty.
        if (m_Init && _gameData.sceneData.LinesMax > 0)
        {
            m_Init = false;
        }
    }

    void SetInit()
    {
        Debug.LogError("SetInit");
        // Assigned before the three setters, because each of them works through _sceneData.
        _sceneData = _gameData.sceneData;
        // The special symbol becomes the bonus symbol, and SetPayTable keys pay-table row 2 with
        // the same SymbolBonusID.
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;
        // The class field is true and nothing in this class changes it, so this step always passes
        // true to the scene.
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;
        SetBingoLineTable();
        SetPayTable();
        SetClientReelData();
    }

    void SetBingoLineTable()
    {
        Debug.LogError("SetBingoLineTable");
        // The table always has five columns, so a WheelAmount above 5 throws, and a LinesMax above
        // the 50 template rows throws as well.
        int iLinesMax = _sceneData.LinesMax;
        int iWheelAmout = _gameData.WheelAmount;
        Debug.LogError("iLinesMax: " + iLinesMax);
        Debug.LogError("iWheelAmout: " + iWheelAmout);

        _sceneData.BingoLineTable = new int[iLinesMax, 5]; // 5 x 4 的盤面，所以每個 Index Key 要設定 5 格

        for (int i = 0; i < iLinesMax; i++)
            for (int j = 0; j < iWheelAmout; j++)
                _sceneData.BingoLineTable[i, j] = iBingoSymbol[i, j];

    }

    void SetPayTable()
    {
        // The array is sized from TotalOfSymbolKind, but rows 0 to 13 are always written. Fewer
        // than fourteen kinds throws IndexOutOfRangeException, and any rows past 13 get an odds
        // array but no ID or odds from this method.
        int iSymbolAmout = _sceneData.TotalOfSymbolKind;
        _sceneData.PayTable = new GameData.PAY_TALBE[iSymbolAmout];
        for (int i = 0; i < iSymbolAmout; i++)
        {
            // Each row receives its own five-slot odds array before any row is filled, so the
            // writes below always have an array to write into.
            _sceneData.PayTable[i].iOdds = new int[5];// max wheel size 5
        }

        // Rows 0 to 2 take their IDs from the scene's wild, scatter and bonus IDs as they stand at
        // SetInit time. Each row is written from slot 4 down to slot 0, and slot 0 is 0 in every
        // row.
        _sceneData.PayTable[0].iID = _sceneData.SymbolWildID;
        _sceneData.PayTable[0].iOdds[4] = 9000;
        _sceneData.PayTable[0].iOdds[3] = 900;
        _sceneData.PayTable[0].iOdds[2] = 90;
        _sceneData.PayTable[0].iOdds[1] = 5;
        _sceneData.PayTable[0].iOdds[0] = 0;

        // The scatter row, the bonus row and rows 8 to 13 also leave slot 1 at 0, so only slots 2
        // to 4 carry values for them.
        _sceneData.PayTable[1].iID = _sceneData.SymbolScatterID;
        _sceneData.PayTable[1].iOdds[4] = 20;
        _sceneData.PayTable[1].iOdds[3] = 15;
        _sceneData.PayTable[1].iOdds[2] = 10;
        _sceneData.PayTable[1].iOdds[1] = 0;
        _sceneData.PayTable[1].iOdds[0] = 0;

        _sceneData.PayTable[2].iID = _sceneData.SymbolBonusID;
        _sceneData.PayTable[2].iOdds[4] = 20;
        _sceneData.PayTable[2].iOdds[3] = 5;
        _sceneData.PayTable[2].iOdds[2] = 1;
        _sceneData.PayTable[2].iOdds[1] = 0;
        _sceneData.PayTable[2].iOdds[0] = 0;

        // Rows 3 to 13 use the fixed IDs 10 to 20, the same order as the first eleven entries of
        // m_SymbolIndex.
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
        _sceneData.PayTable[11].iOdds[4] = 50;
        _sceneData.PayTable[11].iOdds[3] = 15;
        _sceneData.PayTable[11].iOdds[2] = 5;
        _sceneData.PayTable[11].iOdds[1] = 0;
        _sceneData.PayTable[11].iOdds[0] = 0;

        _sceneData.PayTable[12].iID = 19;
        _sceneData.PayTable[12].iOdds[4] = 50;
        _sceneData.PayTable[12].iOdds[3] = 15;
        _sceneData.PayTable[12].iOdds[2] = 3;
        _sceneData.PayTable[12].iOdds[1] = 0;
        _sceneData.PayTable[12].iOdds[0] = 0;

        _sceneData.PayTable[13].iID = 20;
        _sceneData.PayTable[13].iOdds[4] = 50;
        _sceneData.PayTable[13].iOdds[3] = 15;
        _sceneData.PayTable[13].iOdds[2] = 3;
        _sceneData.PayTable[13].iOdds[1] = 0;
        _sceneData.PayTable[13].iOdds[0] = 0;
    }

    /// <summary>
    /// 設置本 5 * 4 盤面的符號的 Index
    /// </summary>
    private void SetSymbolIndex()
    {
        int iSymbolAmout = _sceneData.TotalOfSymbolKind;
        _sceneData.SymbolIndexTable = new int[iSymbolAmout];
        // Example: TotalOfSymbolKind 14 yields 10 through 20 and then 1, 2, 5; a count of 12 drops
        // the trailing 2 and 5.
        for (int i = 0; i < iSymbolAmout; i++)
        {
            _sceneData.SymbolIndexTable[i] = m_SymbolIndex[i];
        }
    }

    void SetClientReelData()
    {
        // ReelDataMax records OneReelTotalReelData, while the table assigned below keeps the
        // dimensions of the AllReelData literal.
        _sceneData.ReelDataMax = OneReelTotalReelData;
        _sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];
        // This replaces the array just allocated with a reference to the static AllReelData, so a
        // write through AllReelDataTable changes the one table that every instance shares.
        _sceneData.AllReelDataTable = AllReelData;//Test AllReelData  
    }

    void OnDestroy()
    {
        // WheelAmount, symbolAmount, the BingoLine bounds, OutScreenBuffer and the scene tables
        // stay as Awake left them.
        _gameData.moduleType = 0;
        _gameData.SymbolAmount = 5;   // and the default reels' five symbols
    }
}
