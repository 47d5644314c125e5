/*
 * Fills the shared scene data of a five-reel, 25-line slot game with fixed tables when the
 * component starts. Start calls SetInit, which takes the scene data from the GameData singleton
 * and copies the bonus symbol ID and the on-line flag into it. It then builds the payline table,
 * the pay table and the reel strips, in that order. Each builder reads its sizes (LinesMax,
 * WheelAmout, TotalOfSymbolKind) from the scene data and fills the output from constants held
 * here, so those sizes must be set beforehand and must fit the arrays below. SetSymbolIndex copies
 * the symbol ID list into the scene data in the same way.
 */
using UnityEngine;
using UnityEngine.UI;

/*
    G04 裝瓶師之夢服務端戰略文件

    功能: 4*5  25條線 遊戲, 客戶端使用的欲執行的表單
        牌面總長度 20格(橫軸)
        定義特殊符號: WILD, SCATTER, BONUS
        Spin可特殊符號出現機率不一致 1倍玩法中
        
*/

public class G04_DataSet : MonoBehaviour
{
    /// <summary>
    /// Assigned in SetInit. Every builder method writes through it, so none of them may run before
    /// SetInit has set it.
    /// </summary>
    private GameSceneData _sceneData;

    /// <summary>
    /// Read once when the component is created; SetInit takes sceneData from this instance.
    /// </summary>
    private GameData _gameData = GameData.Instance;

    /// <summary>
    /// SetInit copies this flag into SpecialSymbolNeedOnLine of the scene data.
    /// </summary>
    private bool m_bSpecialSymbolNeedOnLine = true;

    /// <summary>
    /// Payline shapes, with one row per line and one column per reel; each entry is 1, 2 or 3.
    /// SetBingoLineTable copies only the first LinesMax rows and WheelAmout columns, so a LinesMax
    /// above 25 or a WheelAmout above 5 would index past this array.
    /// </summary>
    int[,] iBingoSymbol = new int[,]
    {
        //Row 0
        {2, 2, 2, 2, 2},
        //Row 1
        {3, 3, 3, 3, 3},
        //Row 2
        {1, 1, 1, 1, 1},
        //Row 3
        {3, 2, 1, 2, 3},
        //Row 4
        {1, 2, 3, 2, 1},
        //Row 5
        {3, 3, 2, 1, 1},
        //Row 6
        {1, 1, 2, 3, 3},
        //Row 7
        {2, 1, 3, 1, 2},
        //Row 8
        {2, 3, 1, 3, 2},
        //Row 9
        {3, 2, 3, 2, 3},
        //Row 10
        {1, 2, 1, 2, 1},
        //Row 11
        {2, 3, 2, 1, 2},
        //Row 12
        {2, 1, 2, 3, 2},
        //Row 13
        {3, 2, 2, 2, 3},
        //Row 14
        {1, 2, 2, 2, 1},
        //Row 15
        {2, 3, 3, 3, 2},
        //Row 16
        {2, 1, 1, 1, 2},
        //Row 17
        {3, 1, 1, 1, 3},
        //Row 18
        {1, 3, 3, 3, 1},
        //Row 19
        {3, 3, 1, 3, 3},
        //Row 20
        {1, 1, 3, 1, 1},
        //Row 21
        {2, 2, 3, 2, 2},
        //Row 22
        {2, 2, 1, 2, 2},
        //Row 23
        {3, 1, 3, 1, 3},
        //Row 24
        {1, 3, 1, 3, 1}
    };

    /// <summary>
    /// Every strip in AllReelData holds exactly 75 entries; SetClientReelData publishes this count
    /// as ReelDataMax.
    /// </summary>
    int OneReelTotalReelData = 75;

    //1倍 Spin
    static readonly byte[,] AllReelData =
        {
            //第一輪軸
            {
                10, 18, 18, 14, 18, 11, 15, 18, 3, 16, 2, 
                18, 16, 18, 13, 2, 18, 14, 15, 18, 12, 16, 
                3, 18, 10, 18, 13, 17, 18, 16, 14, 18, 18, 
                2, 3, 12, 18, 17, 18, 11, 16, 2, 14, 13, 
                17, 15, 12, 15, 17, 3, 16, 17, 18, 13, 2, 
                17, 18, 16, 11, 15, 12, 13, 14, 17, 18, 16, 
                17, 15, 13, 18, 14, 15, 11, 18, 12
            },

            //第二輪軸
            {
                11, 15, 1 ,13, 18, 17, 15, 14, 3, 18, 2, 
                17, 10, 18, 16, 1, 13, 18, 15, 18, 17, 18, 
                3, 12, 16, 18, 14, 17, 1, 16, 18, 11, 17, 
                2, 3, 16, 18, 14, 18, 13, 12, 1, 17, 16, 
                10, 18, 17, 15, 16, 3, 18, 13, 18, 17, 1, 
                14, 18, 16, 18, 15, 14, 18, 10, 12, 18, 17, 
                18, 15, 13, 18, 16, 15, 18, 18, 14
            },

            //第三輪軸
            {
                18, 11, 1, 16, 18, 18, 15, 10, 3, 14, 2, 
                18, 17, 18, 16, 1, 15, 18, 13, 16, 18, 17, 
                3, 12, 16, 18, 14, 17, 15, 18, 16, 17, 14, 
                2, 3, 17, 18, 16, 18, 11 ,17 ,1, 16, 18, 
                12, 15, 14, 18, 10, 3, 17, 18, 18, 13 ,1, 
                18, 18, 16, 2 ,14, 18, 16, 18, 17, 18, 13, 
                15, 1, 17, 18, 12, 15, 11, 18, 13
            },

            //第四輪軸
            {
                15, 12, 1, 18, 18, 11, 15, 13, 3, 18, 2, 
                17, 12, 18, 18, 10, 16, 15, 11, 18, 17, 12, 
                3, 14, 18, 18, 13, 16, 11, 17, 13, 16, 17, 
                2, 3, 14, 18, 17 ,18 ,16 ,13, 1, 14, 18, 
                12, 18, 10, 15, 11, 3, 17, 15, 18, 14, 1, 
                17, 18, 13, 16, 15, 17, 18, 14, 11, 18, 12, 
                16, 1, 17, 18, 14, 18, 16, 18, 10
            },

            //第五輪軸
            {
                18, 14, 1, 15, 18, 12, 15, 16, 3, 13, 2, 
                16, 14, 15, 18, 16, 14, 13, 15, 16, 18, 17, 
                3, 11, 12, 18, 16, 2, 1 ,17, 18, 18, 13, 
                2, 3, 11, 18, 16, 18, 12 ,14, 18, 13, 2, 
                17, 12, 14, 15 ,13 ,3, 18, 11, 18, 15, 17, 
                16, 14, 12 ,18 ,15, 17, 2 ,13, 17, 18, 14, 
                17, 1, 16 ,18 ,13 ,18 ,10, 12, 17,
            }
        };

    //全部Symbol類型的陣列
    static readonly int[] m_SymbolIndex = {10, 11, 12, 13, 14, 15, 16, 17, 18, 3, 2, 1};

    // Use this for initialization
    void Start()
    {
        // All table setup happens here, once, when Unity starts this component.
        SetInit();
    }

    void SetInit()
    {
        // Must come first, because every following step writes into this object.
        _sceneData = _gameData.sceneData;

        // The special symbol takes whatever bonus ID the scene data already holds, so
        // SymbolBonusID must be set before Start runs.
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;

        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;

        SetBingoLineTable();

        SetPayTable();

        // The reel step uses only WheelAmout and the constants here, not the line or pay tables
        // built just above.
        SetClientReelData(); //設定遊戲客戶端的輪軸資料
    }

    //設定25條賠付線
    void SetBingoLineTable()
    {
        // Both counts come from the scene data; with LinesMax 25 and WheelAmout 5, the loops copy
        // the whole 25 by 5 table.
        int LinesMax = _sceneData.LinesMax;
        int wheelAmout = _sceneData.WheelAmout;

        // The column count is fixed at 5 whatever WheelAmout is. A WheelAmout above 5 overruns
        // this array, and one below 5 leaves the trailing columns at 0.
        _sceneData.BingoLineTable = new int[LinesMax, 5];

        for (int row = 0; row < LinesMax; row ++)
        {
            for(int wheel = 0; wheel < wheelAmout; wheel ++)
            {
                // Worked example: row 3, wheel 2 copies iBingoSymbol[3,2], which is 1.
                _sceneData.BingoLineTable[row, wheel] = iBingoSymbol[row, wheel];
            }
        }
    }

    //設定賠率表
    void SetPayTable()
    {
        int totalOfSymbolKind = _sceneData.TotalOfSymbolKind;

        // Sized by TotalOfSymbolKind, but the writes below reach index 11, so the count must be at
        // least 12. Any further entries get a zeroed odds array and no iID set here.
        _sceneData.PayTable = new GameData.PAY_TALBE[totalOfSymbolKind];

        for (int i = 0; i < totalOfSymbolKind; ++i) 
        {
            // Each entry needs its own five-slot array before the odds below can be written into
            // it.
            _sceneData.PayTable[i].iOdds = new int[5];
        }

        // The first three rows take their IDs from the scene data's wild, scatter and bonus fields
        // rather than constants, so they follow whatever those hold. Every row fills its odds from
        // slot 4 down to slot 0.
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

        // From here the rows use fixed IDs 10 to 18, the same values listed in m_SymbolIndex and
        // found on the reel strips. Slot 4 falls from 3000 for ID 10 to 60 for ID 18.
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

        // From ID 15 on, slot 1 is 0, as in the scatter and bonus rows; only the wild row and IDs
        // 10 to 14 have a value there.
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
    }

    /// <summary>
    /// Copies the first TotalOfSymbolKind IDs of m_SymbolIndex into a new SymbolIndexTable. That
    /// count must not exceed the 12 IDs in the list; with exactly 12, the table holds the full list
    /// in order, 10 through 18 and then 3, 2, 1.
    /// </summary>
    void SetSymbolIndex()
    {
        int totalOfSymbolKind = _sceneData.TotalOfSymbolKind;

        _sceneData.SymbolIndexTable = new int[totalOfSymbolKind];

        for(int i = 0; i < totalOfSymbolKind; i ++)
        {
            _sceneData.SymbolIndexTable[i] = m_SymbolIndex[i];
        }
    }

    //設定遊戲客戶端輪軸資料
    void SetClientReelData()
    {
        // Tells readers how many entries each strip holds, 75 here.
        _sceneData.ReelDataMax = OneReelTotalReelData;
        _sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];
        // The scene data now refers to the static 5 by 75 strip array itself; entry [k, i] is the
        // symbol ID at position i of reel k.
        _sceneData.AllReelDataTable = AllReelData;
    }
}
