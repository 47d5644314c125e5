/*
 * Configures a five-wheel slot module on the shared GameData singleton when the component wakes,
 * and puts some of those values back when it is destroyed. Awake writes module-level counts and
 * then calls SetInit, which fills the current scene data in a fixed sequence: special-symbol
 * settings, a line table copied from iBingoSymbol, a hard-coded pay table and fixed reel strips.
 * Each of these steps reads values that sceneData must already hold, such as LinesMax, WheelAmout,
 * TotalOfSymbolKind and the wild, scatter and bonus IDs. Update only clears the m_Init flag once
 * LinesMax becomes positive.
 */
using UnityEngine;

public class G33_DataSet : MonoBehaviour
{
    /// <summary>
    /// Assigned in SetInit from _gameData.sceneData; every Set method reads and writes through it,
    /// so it is null until SetInit has run.
    /// </summary>
    private GameSceneData _sceneData;
    /// <summary>
    /// Raised in Awake and lowered by Update on the first frame that LinesMax is above zero.
    /// </summary>
    private bool m_Init = false;
    /// <summary>
    /// Field initializer, so GameData.Instance is read when the component is constructed, before
    /// Awake runs.
    /// </summary>
    private GameData _gameData = GameData.Instance;

    /// <summary>
    /// Copied to sceneData.SpecialSymbolNeedOnLine by SetInit.
    /// </summary>
    private bool m_bSpecialSymbolNeedOnLine = true;

    //連線表
    private int[,] iBingoSymbol = new int[,]
    {
        {2, 2, 2, 2, 2, 1 },
        {3, 3, 3, 3, 3, 1 },
        {1, 1, 1, 1, 1, 1 },
        {3, 2, 1, 2, 3, 1 },
        {1, 2, 3, 2, 1, 1 },
        {3, 3, 2, 1, 1, 1 },
        {1, 1, 2, 3, 3, 1 },
        {2, 1, 3, 1, 2, 1 },
        {2, 3, 1, 3, 2, 1 },
        {3, 2, 3, 2, 3, 1 },
        {1, 2, 1, 2, 1, 1 },
        {2, 3, 2, 1, 2, 1 },
        {2, 1, 2, 3, 2, 1 },
        {3, 2, 2, 2, 3, 1 },
        {1, 2, 2, 2, 1, 1 },
        {2, 3, 3, 3, 2, 1 },
        {2, 1, 1, 1, 2, 1 },
        {3, 1, 1, 1, 3, 1 },
        {1, 3, 3, 3, 1, 1 },
        {3, 3, 1, 3, 3, 1 },
        {1, 1, 3, 1, 1, 1 },
        {2, 2, 3, 2, 2, 1 },
        {2, 2, 1, 2, 2, 1 },
        {3, 1, 3, 1, 3, 1 },
        {1, 3, 1, 3, 1, 1 },
        {1, 3, 2, 1, 3, 1 },
        {3, 1, 2, 3, 1, 1 },
        {3, 1, 2, 1, 3, 1 },
        {1, 3, 2, 3, 1, 1 },
        {1, 2, 3, 3, 2, 1 },
        {3, 2, 1, 1, 2, 1 },
        {3, 2, 3, 2, 1, 1 },
        {1, 2, 1, 2, 3, 1 },
        {2, 3, 1, 2, 1, 1 },
        {2, 1, 3, 2, 3, 1 },
        {1, 1, 3, 3, 3, 1 },
        {3, 3, 1, 1, 1, 1 },
        {3, 3, 2, 2, 1, 1 },
        {1, 1, 2, 2, 3, 1 },
        {3, 2, 2, 1, 1, 1 },
        {1, 2, 2, 3, 3, 1 },
        {1, 2, 3, 3, 3, 1 },
        {3, 2, 1, 1, 1, 1 },
        {2, 3, 3, 2, 2, 1 },
        {2, 1, 1, 2, 2, 1 },
        {2, 2, 3, 3, 2, 1 },
        {2, 2, 1, 1, 2, 1 },
        {1, 2, 3, 3, 1, 1 },
        {3, 2, 1, 1, 3, 1 },
        {3, 2, 2, 2, 1, 1 }
    };

    /// <summary>
    /// The module counts are written before SetInit, while BingoLineStart, BingoLineEnd and
    /// OutScreenBuffer are written after it, so SetInit and the methods it calls still see their
    /// earlier values.
    /// </summary>
    private void Awake()
    {
        _gameData.moduleType = 1;
        //G33 SET
        _gameData.WheelAmount = 5;
        // SymbolAmount and symbolAmount are separate members that differ only in case; OnDestroy
        // resets only SymbolAmount.
        _gameData.SymbolAmount = 6;
        _gameData.symbolAmount = 4;

        m_Init = true;
        // If TotalOfSymbolKind is below 13 the pay table writes throw IndexOutOfRangeException; a
        // LinesMax of 0 only leaves the line table empty.
        SetInit();

        _gameData.BingoLineStart = 1;
        _gameData.BingoLineEnd = 4;

        _gameData.OutScreenBuffer = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // The && short-circuits, so once m_Init is false sceneData is no longer read each frame.
        if (m_Init && _gameData.sceneData.LinesMax > 0)
        {
            m_Init = false;
        }
    }


    // 初始化設定
    private void SetInit()
    {
        Debug.LogError("SetInit");

        // This must come first because all three Set methods below work on _sceneData.
        _sceneData = _gameData.sceneData;
        // The special symbol takes the bonus ID as it stands at this moment; later changes to
        // SymbolBonusID are not followed.
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;
        // None of the three calls depends on another's result, because each reads only values
        // already on _sceneData.
        SetBingoLineTable();
        SetPayTable();
        SetClientReelData();
    }

    /// <summary>
    /// 设置赔率配置。
    /// 设置消除表表。（消除表用于判断玩家中奖线，中奖的符号，中奖的位置。）每条中奖，包含5个滚轮，每个滚轮选中的符号的真实位置。
    /// </summary>
    private void SetBingoLineTable()
    {
        Debug.LogError("SetBingoLineTable");

        // LinesMax must not exceed 50, the row count of iBingoSymbol, or the copy below throws
        // IndexOutOfRangeException.
        int iLinesMax = _sceneData.LinesMax;//赔率线路数量 与channkel一致。
        // WheelAmout must not exceed 5, the width of BingoLineTable; at that size the sixth column
        // of iBingoSymbol is never read.
        int iWheelAmout = _sceneData.WheelAmout;//滚轮数量 与channkel一致。
        Debug.LogError("iLinesMax: " + iLinesMax);
        Debug.LogError("iWheelAmout: " + iWheelAmout);

        // The width is fixed at 5 whatever WheelAmout is, so with fewer wheels the trailing
        // columns stay 0.
        _sceneData.BingoLineTable = new int[iLinesMax, 5];
        for (int i = 0; i < iLinesMax; ++i)
        {
            for (int j = 0; j < iWheelAmout; ++j)
            {
                _sceneData.BingoLineTable[i, j] = iBingoSymbol[i, j];
            }
        }
    }

    // 設定賠付
    private void SetPayTable()
    {
        // Entries 0 to 12 are written below, so TotalOfSymbolKind must be at least 13; any entries
        // past 12 keep only the zeroed odds array allocated here.
        int iPayTableNO = _sceneData.TotalOfSymbolKind;//symbol表示符号， AmountKind:赔率表中落奖符号种类数量。
        _sceneData.PayTable = new GameData.PAY_TALBE[iPayTableNO];
        for (int i = 0; i < iPayTableNO; ++i)
        {
            // Each entry needs its own five-element array before the indexed writes below can run.
            _sceneData.PayTable[i].iOdds = new int[5];
        }

        // Entries 0 to 2 take their IDs from sceneData's wild, scatter and bonus IDs, and each
        // entry fills iOdds from index 4 down to 0, with index 0 always 0.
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

        // From here on, entries 3 to 12 use the literal IDs 10 to 19 in order, the same values as
        // the first ten entries of m_SymbolIndex.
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


    /// <summary>
    /// Twelve entries: 10 to 19, then 1 and 2.
    /// </summary>
    private static readonly int[] m_SymbolIndex = new[] { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 1, 2 };
    private void SetSymbolIndex()
    {
        // TotalOfSymbolKind must not exceed 12, the length of m_SymbolIndex, or the copy throws
        // IndexOutOfRangeException.
        int iPayTableNO = _sceneData.TotalOfSymbolKind;//symbol种类数量

        _sceneData.SymbolIndexTable = new int[iPayTableNO];

        //只设定前端点图时图档所使用的index，不影响其他逻辑
        for (int i = 0; i < iPayTableNO; ++i)
        {
            // For example, index 10 receives 1 and index 11 receives 2.
            _sceneData.SymbolIndexTable[i] = (m_SymbolIndex[i]);
        }
    }


    /// <summary>
    /// Reelset表数据固定，一直用，不需要别的函数从服务器改变他。
    /// </summary>
    int OneReelTotalReelData = 75;
    /// <summary>
    /// Five rows of 75 entries each; the row count matches the five wheels set in Awake and the row
    /// length matches OneReelTotalReelData.
    /// </summary>
    static readonly byte[,] AllReelData = new byte[,]
        {
        {10, 19, 18, 14, 19, 11, 15, 18, 11, 16, 2, 18, 16, 15, 13, 15, 18, 14, 15, 19, 12, 16, 11, 18, 10, 19, 13, 17, 19, 16, 14, 18, 19, 11, 1, 12, 18, 17, 19, 11, 16, 11, 14, 13, 15, 15, 12, 15, 17, 11, 16, 17, 18, 13, 2, 17, 19, 16, 11, 15, 12, 13, 14, 17, 19, 16, 17, 15, 13, 18, 14, 15, 15, 18, 12 },
        {11, 15, 1, 13, 19, 17, 15, 14, 2, 18, 2, 17, 10, 19, 16, 12, 13, 18, 15, 19, 17, 18, 12, 12, 16, 19, 14, 17, 12, 16, 19, 11, 17, 12, 1, 16, 18, 14, 19, 13, 12, 1, 17, 16, 10, 19, 17, 15, 16, 1, 18, 13, 18, 17, 12, 14, 19, 16, 18, 15, 14, 19, 10, 12, 19, 17, 18, 15, 13, 18, 16, 15, 18, 19, 14 },
        {18, 11, 1, 16, 19, 18, 15, 10, 1, 14, 2, 18, 17, 15, 16, 13, 15, 19, 13, 16, 18, 17, 13, 12, 16, 19, 14, 17, 15, 18, 16, 17, 14, 15, 13, 17, 18, 16, 19, 11, 17, 13, 16, 19, 12, 15, 14, 19, 10, 13, 14, 19, 18, 13, 13, 18, 19, 16, 1, 14, 19, 16, 18, 15, 19, 13, 15, 1, 17, 18, 12, 15, 11, 19, 13 },
        {15, 12, 1, 18, 19, 11, 15, 13, 3, 18, 2, 17, 12, 19, 18, 10, 16, 15, 11, 19, 17, 12, 3, 14, 18, 19, 13, 16, 11, 17, 13, 16, 17, 2, 3, 14, 18, 17, 19, 16, 13, 1, 14, 18, 12, 19, 10, 15, 11, 3, 17, 15, 18, 14, 1, 17, 19, 13, 16, 15, 17, 19, 14, 11, 19, 12, 16, 12, 17, 18, 14, 19, 16, 18, 10 },
        {18, 14, 11, 15, 19, 12, 15, 16, 3, 13, 2, 16, 14, 15, 19, 16, 14, 13, 15, 15, 18, 17, 3, 11, 12, 19, 16, 2, 1, 17, 19, 18, 13, 2, 3, 11, 18, 16, 19, 12, 14, 18, 13, 2, 17, 12, 14, 15, 13, 3, 19, 11, 18, 15, 15, 16, 14, 12, 18, 15, 17, 2, 15, 17, 19, 14, 17, 1, 16, 18, 13, 19, 10, 12, 17 }
        };
    void SetClientReelData()
    {
        // ReelDataMax has to stay equal to the second dimension of AllReelData, which is 75.
        _sceneData.ReelDataMax = OneReelTotalReelData;
        _sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];
        // This replaces the array allocated just above with a reference to the static AllReelData,
        // so every instance stores the same table and its size comes from AllReelData rather than
        // WheelAmout.
        _sceneData.AllReelDataTable = AllReelData;
    }

    void OnDestroy()
    {
        // Only moduleType and SymbolAmount are reset; WheelAmount, symbolAmount, the bingo line
        // range, OutScreenBuffer and the sceneData tables keep the values this component wrote.
        _gameData.moduleType = 0;
        _gameData.SymbolAmount = 5;   // and the default reels' five symbols
    }
}
