/*
 * Loads fixed game tables into the shared scene data when the component starts. Start calls
 * SetInit, which takes sceneData from GameData.Instance and then fills, in order, the line table,
 * the pay table, the symbol index table and the reel table from constants in this class. Every Set
 * method writes through _sceneData, so SetInit must assign it before calling any of them. Table
 * sizes come from scene data values (LinesMax, WheelAmout, TotalOfSymbolKind), but the constant
 * arrays have fixed sizes. Those values must therefore stay within the constants' bounds, or the
 * copy loops throw IndexOutOfRangeException.
 */
using UnityEngine;

public class G01_DataSet : MonoBehaviour
{
    GameSceneData _sceneData;
    /// <summary>
    /// Read from the singleton when the component is constructed, before Start runs; SetInit takes
    /// sceneData from it.
    /// </summary>
    GameData _gameData = GameData.Instance;

    bool m_bSpecialSymbolNeedOnLine = true;           //特殊符號要在 Line上 才算獎

    /// <summary>
    /// Fifteen rows, one per line, each holding five values from 1 to 3, one per column.
    /// SetBingoLineTable copies the first LinesMax rows and the first WheelAmout columns, so
    /// LinesMax above 15 or WheelAmout above 5 reads past this array.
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
    };                

    #region AllReelData
    /// <summary>
    /// Length of every row of AllReelData; SetClientReelData publishes it as ReelDataMax so readers
    /// of the reel table know how many positions each reel has.
    /// </summary>
    int OneReelTotalReelData = 75;   //每個輪帶紙總共幾個符號

    /// <summary>
    /// Five rows of 75 symbol IDs, indexed [reel, position]; SetClientReelData stores this array as
    /// AllReelDataTable.
    /// </summary>
    static readonly byte[,] AllReelData = 
    {
        {16,17,18,14,19,15,18,3,16,14,19,17,12,16,18,13,19,2,12,14,19,17,3,15,16,12,17,19,18,10,2,13,19,17,15,19,13,11,2,18,14,17,10,15,18,14,17,19,11,16,18,3,17,2,11,18,14,15,19,16,12,3,17,13,18,15,11,16,18,15,19,17,13,19,10},
        {16,17,1,14,19,12,18,3,16,11,19,17,16,1,18,13,19,2,12,15,19,17,3,10,18,19,14,12,18,13,2,15,19,11,18,19,13,1,2,18,15,17,19,14,18,12,17,19,15,16,1,3,14,2,11,18,13,10,19,16,18,3,17,13,18,15,1,16,18,14,19,17,12,19,18},
        {16,17,1,15,19,14,18,3,16,12,19,17,13,1,18,15,19,2,13,18,19,12,3,17,1,19,17,15,18,11,2,19,15,12,18,19,14,1,17,18,15,17,19,1,18,16,17,19,13,16,1,3,15,2,11,18,13,14,19,16,18,3,17,19,18,12,14,16,18,17,19,14,10,19,18},
        {18,17,1,15,19,14,12,3,18,14,11,13,19,1,17,16,19,2,15,13,19,11,3,16,13,19,17,11,18,15,16,12,14,10,15,18,17,1,2,18,12,17,19,16,13,11,17,19,14,16,1,3,13,2,11,18,15,12,19,16,14,3,12,13,18,17,1,16,18,14,12,17,18,19,15},
        {16,17,1,14,12,17,18,3,16,12,15,17,13,11,15,14,19,11,2,15,19,11,3,15,18,19,17,14,2,13,12,14,15,11,16,18,17,1,2,18,15,17,19,12,18,14,17,19,11,16,1,3,13,2,14,18,13,10,19,16,13,3,12,19,18,13,1,16,18,12,19,17,16,19,18}
    };//AllReelData[WheelAmout, OneReelTotalReelData]

    #endregion AllReelData

    #region SymbolIndex

    /// <summary>
    /// Thirteen IDs. SetSymbolIndex copies the first TotalOfSymbolKind of them, so that count may
    /// not exceed 13. Entries 0 to 9 are the same IDs 10 to 19 that SetPayTable gives to pay rows 3
    /// to 12.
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
    /// _sceneData has to be assigned before anything else, because every later step dereferences
    /// it. After this method runs, SpecailSymbolID holds the same value as SymbolBonusID.
    /// </summary>
    void SetInit()
    {        
        _sceneData = _gameData.sceneData;        
        
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;
        
        SetBingoLineTable();
        SetPayTable();
        SetSymbolIndex();
        SetClientReelData();        
    }

    #region Set_BingoTable

    void SetBingoLineTable()  //設定連線表
    {
        // With LinesMax 15 and WheelAmout 5, every cell of iBingoSymbol is copied; for example,
        // row 3 becomes {3,2,1,2,3}.
        int lineMax = _sceneData.LinesMax;
        int wheelMax = _sceneData.WheelAmout;
        
        // The destination is always five columns wide, so cells past WheelAmout in a row keep the
        // default 0.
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
    /// Builds TotalOfSymbolKind entries, each with a five-slot odds array, then fills rows 0 to 12
    /// by hand. A TotalOfSymbolKind below 13 throws on the first missing row, and any rows above 12
    /// keep their default values.
    /// </summary>
    void SetPayTable()  //設定賠率表
    {        
        int symbolTotal = _sceneData.TotalOfSymbolKind;
        
        _sceneData.PayTable = new GameData.PAY_TALBE[symbolTotal];

        // Each entry needs its own odds array before the per-symbol writes below can index into
        // it.
        for (int i = 0; i < symbolTotal; i++)
        {
            _sceneData.PayTable[i].iOdds = new int[5];
        }

        //-----------------------------------------------------------------

        _sceneData.PayTable[0].iID = _sceneData.SymbolWildID;

        // Wild row, keyed by SymbolWildID on the line above. Odds rise with the slot index, from 0
        // in slot 0 to 9000 in slot 4, and every row below follows the same shape.
        _sceneData.PayTable[0].iOdds[4] = 9000;
        _sceneData.PayTable[0].iOdds[3] = 900;
        _sceneData.PayTable[0].iOdds[2] = 90;
        _sceneData.PayTable[0].iOdds[1] = 5;
        _sceneData.PayTable[0].iOdds[0] = 0;

        //--------          
        _sceneData.PayTable[1].iID = _sceneData.SymbolScatterID;

        // Scatter row, keyed by SymbolScatterID; only slots 2 to 4 are nonzero.
        _sceneData.PayTable[1].iOdds[4] = 20;
        _sceneData.PayTable[1].iOdds[3] = 10;
        _sceneData.PayTable[1].iOdds[2] = 5;
        _sceneData.PayTable[1].iOdds[1] = 0;
        _sceneData.PayTable[1].iOdds[0] = 0;

        //--------         
        _sceneData.PayTable[2].iID = _sceneData.SymbolBonusID;

        // Bonus row, keyed by SymbolBonusID, the same ID that SetInit makes the special symbol.
        _sceneData.PayTable[2].iOdds[4] = 20;
        _sceneData.PayTable[2].iOdds[3] = 5;
        _sceneData.PayTable[2].iOdds[2] = 1;
        _sceneData.PayTable[2].iOdds[1] = 0;
        _sceneData.PayTable[2].iOdds[0] = 0;

        //--------         
        _sceneData.PayTable[3].iID = 10;

        // From this row on, rows 3 to 12 take the literal IDs 10 to 19 in order. ID 10 has the
        // highest odds among them, 3000 in slot 4.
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

        // Rows for IDs 15 to 19 hold zero in slots 0 and 1, so only their slots 2 to 4 are
        // nonzero.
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

        // Last hand-filled row, index 12; it exists only if TotalOfSymbolKind is at least 13.
        _sceneData.PayTable[12].iOdds[4] = 50;
        _sceneData.PayTable[12].iOdds[3] = 15;
        _sceneData.PayTable[12].iOdds[2] = 3;
        _sceneData.PayTable[12].iOdds[1] = 0;
        _sceneData.PayTable[12].iOdds[0] = 0;

    }

    #endregion Set_PayTable

    #region Set_SymbolIndex

    /// <summary>
    /// Copies m_SymbolIndex entry by entry into a new array sized by TotalOfSymbolKind. A count of
    /// 13 copies the whole list, and a larger count throws. A smaller count drops IDs from the end;
    /// for example, 12 leaves out the final 1.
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
    /// Sets ReelDataMax to 75, then stores AllReelData as the reel table. The table left in scene
    /// data is therefore 5 rows by 75, whatever WheelAmout is.
    /// </summary>
    void SetClientReelData() //設定輪帶紙
    {
        _sceneData.ReelDataMax = OneReelTotalReelData;

        _sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];

        _sceneData.AllReelDataTable = AllReelData;
    }
    #endregion Set_ReelData
}
