/*
 * Loads fixed game tables, here with twenty lines, into the shared scene data when the component
 * starts. Start calls SetInit, which takes sceneData from GameData.Instance and then fills the
 * line table, the pay table and the reel table from constants in this class. All table builders
 * write through _sceneData, so it is set first. The copy loops use LinesMax, WheelAmout and
 * TotalOfSymbolKind from scene data against fixed-size constants. A value beyond a constant's
 * bounds therefore throws IndexOutOfRangeException.
 */
using UnityEngine;

public class G03_DataSet : MonoBehaviour
{
    GameSceneData _sceneData;
    /// <summary>
    /// Taken from the singleton at construction time, so it is ready before Start calls SetInit.
    /// </summary>
    GameData _gameData = GameData.Instance;

    bool m_bSpecialSymbolNeedOnLine = true;           //特殊符號要在 Line上 才算獎

    /// <summary>
    /// Twenty rows, one per line, each holding five values from 1 to 3, one per column.
    /// SetBingoLineTable reads LinesMax rows and WheelAmout columns, so those values may not exceed
    /// 20 and 5.
    /// </summary>
    int[,] iBingoSymbol = 
    {
        {2,2,2,2,2},//Line1   
        {3,3,3,3,3},//Line2   
        {1,1,1,1,1},//Line3  
        {3,2,1,2,3},//Line4 
        {1,2,3,2,1},//Line5  
        {3,3,2,1,1},//Line6  
        {1,1,2,3,3},//Line7  
        {2,1,3,1,2},//Line8  
        {2,3,1,3,2},//Line9  
        {3,2,3,2,3},//Line10 
        {1,2,1,2,1},//Line11 
        {2,3,2,1,2},//Line12 
        {2,1,2,3,2},//Line13 
        {3,2,2,2,3},//Line14   
        {1,2,2,2,1},//Line15
        {2,3,3,3,2},//Line16
        {2,1,1,1,2},//Line17
        {3,1,1,1,3},//Line18
        {1,3,3,3,1},//Line19
        {3,3,1,3,3} //Line20

    };                

    #region AllReelData
    /// <summary>
    /// Number of positions in each row of AllReelData, passed on as ReelDataMax.
    /// </summary>
    int OneReelTotalReelData = 75;   //每個輪帶紙總共幾個符號

    /// <summary>
    /// Five rows of 75 symbol IDs, indexed [reel, position]; SetClientReelData stores this array as
    /// the reel table.
    /// </summary>
    static readonly byte[,] AllReelData = 
    {
        {10,19,18,14,19,11,15,18,3,16,2,18,16,19,13,2,18,14,15,19,12,16,3,18,10,19,13,17,19,16,14,18,19,2,3,12,18,17,19,11,16,2,14,13,17,15,12,15,17,3,16,17,18,13,2,17,19,16,11,15,12,13,14,17,19,16,17,15,13,18,14,15,11,18,12},
        {11,15,1,13,19,17,15,14,3,18,2,17,10,19,16,1,13,18,15,19,17,18,3,12,16,19,14,17,1,16,19,11,17,2,3,16,18,14,19,13,12,1,17,16,10,19,17,15,16,3,18,13,18,17,1,14,19,16,18,15,14,19,10,12,19,17,18,15,13,18,16,15,18,19,14},
        {18,11,1,16,19,18,15,10,3,14,2,18,17,19,16,1,15,19,13,16,18,17,3,12,16,19,14,17,15,18,16,17,14,2,3,17,18,16,19,11,17,1,16,19,12,15,14,19,10,3,17,19,18,13,1,18,19,16,2,14,19,16,18,17,19,13,15,1,17,18,12,15,11,19,13},
        {15,12,1,18,19,11,15,13,3,18,2,17,12,19,18,10,16,15,11,19,17,12,3,14,18,19,13,16,11,17,13,16,17,2,3,14,18,17,19,16,13,1,14,18,12,19,10,15,11,3,17,15,18,14,1,17,19,13,16,15,17,19,14,11,19,12,16,1,17,18,14,19,16,18,10},
        {18,14,1,15,19,12,15,16,3,13,2,16,14,15,19,16,14,13,15,16,18,17,3,11,12,19,16,2,1,17,19,18,13,2,3,11,18,16,19,12,14,18,13,2,17,12,14,15,13,3,19,11,18,15,17,16,14,12,18,15,17,2,13,17,19,14,17,1,16,18,13,19,10,12,17}
    };//AllReelData[WheelAmout, OneReelTotalReelData]
    #endregion AllReelData

    #region SymbolIndex

    /// <summary>
    /// Thirteen IDs copied by SetSymbolIndex, at most TotalOfSymbolKind of them. The first ten
    /// match the literal pay-table IDs 10 to 19.
    /// </summary>
    static readonly int[] m_SymbolIndex =
    {
        10,11,12,13,14,15,16,17,18,19,3,2,1
    };

    #endregion SymbolIndex

    // Use this for initialization
    private void Start()
    {
        SetInit();
    }

    /// <summary>
    /// Every builder below uses _sceneData, so it must be assigned first. The special symbol
    /// becomes the bonus symbol, with SpecialSymbolNeedOnLine taken from the field above.
    /// </summary>
    void SetInit()
    {        
        _sceneData = _gameData.sceneData;        
        
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;
        
        SetBingoLineTable();
        SetPayTable();
        SetClientReelData();
    }

    #region Set_BingoTable

    void SetBingoLineTable()  //設定連線表
    {
        // With LinesMax 20 and WheelAmout 5, all of iBingoSymbol is copied; for example, row 19
        // becomes {3,3,1,3,3}. A LinesMax of 15 copies only the first fifteen rows.
        int lineMax = _sceneData.LinesMax;
        int wheelMax = _sceneData.WheelAmout;
        
        // The row width is fixed at five, so any cells past WheelAmout stay 0.
        _sceneData.BingoLineTable = new int[lineMax, 5];

        for (int i = 0; i < lineMax; i++)
        {
            for (int j = 0; j < wheelMax; j++)
            {
                _sceneData.BingoLineTable[i, j] = iBingoSymbol[i, j];
            }
        }
    }

    #endregion Set_BingoTable

    #region Set_PayTable

    /// <summary>
    /// Creates TotalOfSymbolKind entries, gives each a five-slot odds array, then fills rows 0 to
    /// 12 explicitly. A count under 13 throws at the first missing row, and rows beyond 12 stay at
    /// their defaults.
    /// </summary>
    void SetPayTable()  //設定賠率表
    {        
        int symbolTotal = _sceneData.TotalOfSymbolKind;
        
        _sceneData.PayTable = new GameData.PAY_TALBE[symbolTotal];

        // Every entry needs its own odds array before the explicit writes index into it.
        for (int i = 0; i < symbolTotal; i++)
        {
            _sceneData.PayTable[i].iOdds = new int[5];
        }

        //-----------------------------------------------------------------

        _sceneData.PayTable[0].iID = _sceneData.SymbolWildID;

        // Wild row, keyed by SymbolWildID. Slot 0 is zero and the values climb with the slot index
        // to 9000 in slot 4, the same shape every row uses.
        _sceneData.PayTable[0].iOdds[4] = 9000;
        _sceneData.PayTable[0].iOdds[3] = 900;
        _sceneData.PayTable[0].iOdds[2] = 90;
        _sceneData.PayTable[0].iOdds[1] = 5;
        _sceneData.PayTable[0].iOdds[0] = 0;

        //--------          
        _sceneData.PayTable[1].iID = _sceneData.SymbolScatterID;

        // Scatter row, keyed by SymbolScatterID; nonzero only in slots 2 to 4.
        _sceneData.PayTable[1].iOdds[4] = 20;
        _sceneData.PayTable[1].iOdds[3] = 10;
        _sceneData.PayTable[1].iOdds[2] = 5;
        _sceneData.PayTable[1].iOdds[1] = 0;
        _sceneData.PayTable[1].iOdds[0] = 0;

        //--------         
        _sceneData.PayTable[2].iID = _sceneData.SymbolBonusID;

        // Bonus row, keyed by SymbolBonusID, which SetInit also stores as the special symbol ID.
        _sceneData.PayTable[2].iOdds[4] = 20;
        _sceneData.PayTable[2].iOdds[3] = 5;
        _sceneData.PayTable[2].iOdds[2] = 1;
        _sceneData.PayTable[2].iOdds[1] = 0;
        _sceneData.PayTable[2].iOdds[0] = 0;

        //--------         
        _sceneData.PayTable[3].iID = 10;

        // Rows 3 to 12 use literal IDs 10 to 19 in order; each next ID has lower slot 4 odds, from
        // 3000 down to 50.
        _sceneData.PayTable[3].iOdds[4] = 3000;
        _sceneData.PayTable[3].iOdds[3] = 600;
        _sceneData.PayTable[3].iOdds[2] = 150;
        _sceneData.PayTable[3].iOdds[1] = 5;
        _sceneData.PayTable[3].iOdds[0] = 0;

        //--------         
        _sceneData.PayTable[4].iID = 11;

        _sceneData.PayTable[4].iOdds[4] = 750;
        _sceneData.PayTable[4].iOdds[3] = 250;
        _sceneData.PayTable[4].iOdds[2] = 50;
        _sceneData.PayTable[4].iOdds[1] = 4;
        _sceneData.PayTable[4].iOdds[0] = 0;

        //--------         
        _sceneData.PayTable[5].iID = 12;

        _sceneData.PayTable[5].iOdds[4] = 400;
        _sceneData.PayTable[5].iOdds[3] = 200;
        _sceneData.PayTable[5].iOdds[2] = 40;
        _sceneData.PayTable[5].iOdds[1] = 3;
        _sceneData.PayTable[5].iOdds[0] = 0;

        //--------         
        _sceneData.PayTable[6].iID = 13;

        _sceneData.PayTable[6].iOdds[4] = 300;
        _sceneData.PayTable[6].iOdds[3] = 150;
        _sceneData.PayTable[6].iOdds[2] = 30;
        _sceneData.PayTable[6].iOdds[1] = 2;
        _sceneData.PayTable[6].iOdds[0] = 0;

        //--------         
        _sceneData.PayTable[7].iID = 14;

        _sceneData.PayTable[7].iOdds[4] = 200;
        _sceneData.PayTable[7].iOdds[3] = 100;
        _sceneData.PayTable[7].iOdds[2] = 25;
        _sceneData.PayTable[7].iOdds[1] = 2;
        _sceneData.PayTable[7].iOdds[0] = 0;

        //--------         
        _sceneData.PayTable[8].iID = 15;

        // IDs 15 to 19 all have zero in slots 0 and 1.
        _sceneData.PayTable[8].iOdds[4] = 150;
        _sceneData.PayTable[8].iOdds[3] = 75;
        _sceneData.PayTable[8].iOdds[2] = 20;
        _sceneData.PayTable[8].iOdds[1] = 0;
        _sceneData.PayTable[8].iOdds[0] = 0;

        //--------        
        _sceneData.PayTable[9].iID = 16;

        _sceneData.PayTable[9].iOdds[4] = 100;
        _sceneData.PayTable[9].iOdds[3] = 50;
        _sceneData.PayTable[9].iOdds[2] = 15;
        _sceneData.PayTable[9].iOdds[1] = 0;
        _sceneData.PayTable[9].iOdds[0] = 0;

        //--------       
        _sceneData.PayTable[10].iID = 17;

        _sceneData.PayTable[10].iOdds[4] = 90;
        _sceneData.PayTable[10].iOdds[3] = 30;
        _sceneData.PayTable[10].iOdds[2] = 10;
        _sceneData.PayTable[10].iOdds[1] = 0;
        _sceneData.PayTable[10].iOdds[0] = 0;

        //--------       
        _sceneData.PayTable[11].iID = 18;

        _sceneData.PayTable[11].iOdds[4] = 60;
        _sceneData.PayTable[11].iOdds[3] = 20;
        _sceneData.PayTable[11].iOdds[2] = 5;
        _sceneData.PayTable[11].iOdds[1] = 0;
        _sceneData.PayTable[11].iOdds[0] = 0;

        //--------        
        _sceneData.PayTable[12].iID = 19;

        // Index 12 is the final row written; it requires TotalOfSymbolKind of 13 or more.
        _sceneData.PayTable[12].iOdds[4] = 50;
        _sceneData.PayTable[12].iOdds[3] = 15;
        _sceneData.PayTable[12].iOdds[2] = 3;
        _sceneData.PayTable[12].iOdds[1] = 0;
        _sceneData.PayTable[12].iOdds[0] = 0;

    }

    #endregion Set_PayTable

    #region Set_SymbolIndex

    /// <summary>
    /// Copies m_SymbolIndex into a new SymbolIndexTable of TotalOfSymbolKind entries. With 13, all
    /// entries are copied; beyond 13 the read overruns, and with fewer, the trailing IDs are left
    /// out.
    /// </summary>
    void SetSymbolIndex()  //設定符號索引表
    {
        int i;
        int symbolTotal = _sceneData.TotalOfSymbolKind;

        _sceneData.SymbolIndexTable = new int[symbolTotal];

        for (i = 0; i < symbolTotal; i++)
        {
            _sceneData.SymbolIndexTable[i] = m_SymbolIndex[i];
        }

    }

    #endregion Set_SymbolIndex

    #region Set_ReelData

    /// <summary>
    /// Sets ReelDataMax to 75, then leaves AllReelData, five rows of 75, as the reel table in scene
    /// data, independent of WheelAmout.
    /// </summary>
    void SetClientReelData() //設定輪帶紙
    {
        _sceneData.ReelDataMax = OneReelTotalReelData;

        _sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];

        _sceneData.AllReelDataTable = AllReelData;
    }
    #endregion Set_ReelData
}
