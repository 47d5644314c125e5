/// <summary>
/// Builds this game's client-side tables on the shared GameSceneData: a 50-line bingo line table,
/// the pay table and five reel strips. Start sets a flag, and Update polls each frame until
/// sceneData.LinesMax becomes positive, then calls SetInit once. SetInit caches sceneData, makes
/// the bonus symbol the special symbol, stores the on-line rule and fills the line, pay and reel
/// tables. WheelAmout, TotalOfSymbolKind and SymbolBonusID are read at that moment, so they must
/// already be set when LinesMax turns positive.
/// </summary>
public class G11_DataSet : UnityEngine.MonoBehaviour {

    /// <summary>
    /// Null until SetInit assigns it, so every table builder depends on SetInit having run first.
    /// </summary>
    GameSceneData _sceneData;
    /// <summary>
    /// Taken when the component is constructed; Update reads its sceneData on each frame until
    /// setup runs.
    /// </summary>
    GameData _gameData = GameData.Instance;
    // 符號ICON是否必需在上線才算，由各遊戲各自設定
    // true: 則全部符號都算"在線上";
    // false["特殊"]: 如果只有"特殊"符號打到線上,玩法應該是set在彩金計算中,而不是在一般符號的連線
    private bool m_bSpecialSymbolNeedOnLine = true;

    /// <summary>
    /// False by default, so Update is idle before Start. Update clears it before calling SetInit,
    /// so setup runs only once.
    /// </summary>
    bool m_Init;

    #region 賠率表,客戶端BingoTable,彈跳表與AS3的遊戲端(伺服器端)不同; AS3中,將9X5的賠率表作為一包切割再存取; 既然不同語言,資料結構去要是有所不同
    /// <summary>
    /// Fifty lines of five values from 1 to 3. Row i becomes line i and column j is the value for
    /// reel j. LinesMax over 50 or WheelAmout over 5 throws IndexOutOfRangeException during the
    /// copy.
    /// </summary>
    int[,] iBingoSymbol =
    {
        {2,2,2,2,2},{3,3,3,3,3},{1,1,1,1,1},{3,2,1,2,3},{1,2,3,2,1}
        ,{3,3,2,1,1},{1,1,2,3,3},{2,1,3,1,2},{2,3,1,3,2},{3,2,3,2,3}
        ,{1,2,1,2,1},{2,3,2,1,2},{2,1,2,3,2},{3,2,2,2,3},{1,2,2,2,1}
		 	,{2,3,3,3,2},{2,1,1,1,2},{3,1,1,1,3},{1,3,3,3,1},{3,3,1,3,3}
		 	,{1,1,3,1,1},{2,2,3,2,2},{2,2,1,2,2},{3,1,3,1,3},{1,3,1,3,1}
		 	,{1,3,2,1,3},{3,1,2,3,1},{3,1,2,1,3},{1,3,2,3,1},{1,2,3,3,2}
		 	,{3,2,1,1,2},{3,2,3,2,1},{1,2,1,2,3},{2,3,1,2,1},{2,1,3,2,3}
		 	,{1,1,3,3,3},{3,3,1,1,1},{3,3,2,2,1},{1,1,2,2,3},{3,2,2,1,1}
		 	,{1,2,2,3,3},{1,2,3,3,3},{3,2,1,1,1},{2,3,3,2,2},{2,1,1,2,2}
		 	,{2,2,3,3,2},{2,2,1,1,2},{1,2,3,3,1},{3,2,1,1,3},{3,2,2,2,1}
    };
    /// <summary>
    /// Becomes ReelDataMax without being checked against the length of AllReelData, so both must
    /// change together.
    /// </summary>
    int OneReelTotalReelData = 0x4B;//75
    #endregion

    #region 各遊戲不同之 A卷編碼修改

    /// <summary>
    /// Five rows, one per reel, passed to the scene by reference rather than copied.
    /// </summary>
    static readonly byte[,] AllReelData = new byte[,]
    {
		{0x0A,0x13,0x12,0x0E,0x13,0x0B,0x0F,0x12,0x0B,0x10,0x02,0x12,0x10,0x0F,0x0D,0x0F,0x12,0x0E,0x0F,0x13,0x0C,0x10,0x0B,0x12,0x0A,0x13,0x0D,0x11,0x13,0x10,0x0E,0x12,0x13,0x0B,0x01,0x0C,0x12,0x11,0x13,0x0B,0x10,0x0B,0x0E,0x0D,0x0F,0x0F,0x0C,0x0F,0x11,0x0B,0x10,0x11,0x12,0x0D,0x02,0x11,0x13,0x10,0x0B,0x0F,0x0C,0x0D,0x0E,0x11,0x13,0x10,0x11,0x0F,0x0D,0x12,0x0E,0x0F,0x0F,0x12,0x0C}, 
		{0x0B,0x0F,0x01,0x0D,0x13,0x11,0x0F,0x0E,0x02,0x12,0x02,0x11,0x0A,0x13,0x10,0x0C,0x0D,0x12,0x0F,0x13,0x11,0x12,0x0C,0x0C,0x10,0x13,0x0E,0x11,0x0C,0x10,0x13,0x0B,0x11,0x0C,0x01,0x10,0x12,0x0E,0x13,0x0D,0x0C,0x01,0x11,0x10,0x0A,0x13,0x11,0x0F,0x10,0x01,0x12,0x0D,0x12,0x11,0x01,0x0E,0x13,0x10,0x12,0x0F,0x0E,0x13,0x0A,0x0C,0x13,0x11,0x12,0x0F,0x0D,0x12,0x10,0x0F,0x12,0x13,0x0E}, 
		{0x12,0x0B,0x01,0x10,0x13,0x12,0x0F,0x0A,0x01,0x0E,0x02,0x12,0x11,0x0F,0x10,0x0D,0x0F,0x13,0x0D,0x10,0x12,0x11,0x0D,0x0C,0x10,0x13,0x0E,0x11,0x0F,0x12,0x10,0x11,0x0E,0x0F,0x0D,0x11,0x12,0x10,0x13,0x0B,0x11,0x0D,0x10,0x13,0x0C,0x0F,0x0E,0x13,0x0A,0x0D,0x04,0x13,0x12,0x0D,0x0D,0x12,0x13,0x10,0x01,0x0E,0x13,0x10,0x12,0x0F,0x13,0x0D,0x0F,0x01,0x11,0x12,0x0C,0x0F,0x0B,0x13,0x0D}, 
		{0x0F,0x0C,0x01,0x12,0x13,0x0B,0x0F,0x0D,0x03,0x12,0x02,0x11,0x0C,0x13,0x12,0x0A,0x10,0x0F,0x0B,0x13,0x11,0x0C,0x03,0x0E,0x12,0x13,0x0D,0x10,0x0B,0x11,0x0D,0x10,0x11,0x02,0x03,0x0E,0x12,0x11,0x13,0x10,0x0D,0x01,0x0E,0x12,0x0C,0x13,0x0A,0x0F,0x0B,0x03,0x11,0x0F,0x12,0x0E,0x01,0x11,0x13,0x0D,0x10,0x0F,0x11,0x13,0x0E,0x0B,0x13,0x0C,0x10,0x01,0x11,0x12,0x0E,0x13,0x10,0x12,0x0A}, 
		{0x12,0x0E,0x01,0x0F,0x13,0x0C,0x0F,0x10,0x03,0x0D,0x02,0x10,0x0E,0x0F,0x13,0x10,0x0E,0x0D,0x0F,0x0F,0x12,0x11,0x03,0x0B,0x0C,0x13,0x10,0x02,0x01,0x11,0x13,0x12,0x0D,0x02,0x03,0x0B,0x12,0x10,0x13,0x0C,0x0E,0x12,0x0D,0x02,0x11,0x0C,0x0E,0x0F,0x0D,0x03,0x13,0x0B,0x12,0x0F,0x0F,0x10,0x0E,0x0C,0x12,0x0F,0x11,0x02,0x0F,0x11,0x13,0x0E,0x11,0x01,0x10,0x12,0x0D,0x13,0x0A,0x0C,0x11}, 
    };
    /// <summary>
    /// Fourteen IDs, read only by SetSymbolIndex.
    /// </summary>
    static readonly int[] m_SymbolIndex = new int[] { 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10, 0x11, 0x12, 0x13, 0x03, 0x02, 0x01, 0x04 };
    #endregion

    //###############以下靜態與遊戲端無關
    void Start ()
    {
        // Arms the one-time setup checked in Update.
        m_Init = true;
    }

    void Update ()
    {
        // LinesMax sizes the bingo line table, so setup waits for it to be positive. Because the
        // flag is dropped first, a failure in SetInit is not retried.
        if (m_Init && _gameData.sceneData.LinesMax > 0)
        {
            m_Init = false;
            this.SetInit();
        }
    }
    
    void SetInit()
    {
        _sceneData = _gameData.sceneData;
        // The special symbol takes whatever SymbolBonusID holds at this moment, so a later change
        // to SymbolBonusID is not reflected here.
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;
        SetBingoLineTable();
        SetPayTable();
        SetClientReelData();
    }

    #region 設置 BingoLineTable
    void SetBingoLineTable()
    {
        int iLineAmout = _sceneData.LinesMax;
        int iWheelAmout = _sceneData.WheelAmout;
        // Always five columns wide, but only WheelAmout of them are copied; the rest stay 0.
        _sceneData.BingoLineTable = new int[iLineAmout, 5];
        for (int i = 0; i < iLineAmout; i++)
        {
            for (int j = 0; j < iWheelAmout; j++)
            {
                _sceneData.BingoLineTable[i, j] = iBingoSymbol[i, j];
            }
        }
    }
    #endregion

    #region 設置 PayTable
    void SetPayTable()
    {
        // Indices 0 to 12 are written below no matter what, so TotalOfSymbolKind must be 13 or
        // more. Any extra entries keep iID 0 and zero odds.
        int ik = _sceneData.TotalOfSymbolKind;
        _sceneData.PayTable = new GameData.PAY_TALBE[ik];
        for (int i = 0; i < ik; i++)
        {
            // Slot k of iOdds is the pay for k+1 matching symbols. Slot 4 is five of a kind and
            // slot 0 a single symbol.
            _sceneData.PayTable[i].iOdds = new int[5];
        }
	 	
	 	// WILD
	 	_sceneData.PayTable[0].iID = _sceneData.SymbolWildID;
	 	// Example: four wilds read iOdds[3] = 900 and two read iOdds[1] = 5.
	 	_sceneData.PayTable[0].iOdds[4]= 9000;
	 	_sceneData.PayTable[0].iOdds[3]= 900;
	 	_sceneData.PayTable[0].iOdds[2]= 90;
	 	_sceneData.PayTable[0].iOdds[1]= 5;
	 	_sceneData.PayTable[0].iOdds[0]= 0;
	 	
	 	// SCATTER
	 	_sceneData.PayTable[1].iID = _sceneData.SymbolScatterID;
	 	_sceneData.PayTable[1].iOdds[4]= 20;
	 	_sceneData.PayTable[1].iOdds[3]= 10;
	 	_sceneData.PayTable[1].iOdds[2]= 5;
	 	_sceneData.PayTable[1].iOdds[1]= 0;
	 	_sceneData.PayTable[1].iOdds[0]= 0;
	 	
	 	// BONUS
	 	_sceneData.PayTable[2].iID = _sceneData.SymbolBonusID;
	 	_sceneData.PayTable[2].iOdds[4]= 20;
	 	_sceneData.PayTable[2].iOdds[3]= 5;
	 	_sceneData.PayTable[2].iOdds[2]= 1;
	 	_sceneData.PayTable[2].iOdds[1]= 0;
	 	_sceneData.PayTable[2].iOdds[0]= 0;
	 
	 	// ###[客戶端]電子表格:賠率對應基底表Symbol ID 2X 
	 	//		ID 2X | Symbol | 1 | 2 | 3 | 4 | 5 | y_九尾狐
	 	_sceneData.PayTable[3].iID= 0x0A; 
	 	// Entries 3 to 12 get IDs 0x0A through 0x13, with five-of-a-kind pay dropping from 3000 to
	 	// 50.
	 	_sceneData.PayTable[3].iOdds[4]= 3000;
	 	_sceneData.PayTable[3].iOdds[3]= 600;
	 	_sceneData.PayTable[3].iOdds[2]= 150;
	 	_sceneData.PayTable[3].iOdds[1]= 5;
	 	_sceneData.PayTable[3].iOdds[0]= 0;
	 	
	 	//		ID 2X | Symbol | 1 | 2 | 3 | 4 | 5 | y_貂
	 	_sceneData.PayTable[4].iID= 0x0B; 
	 	_sceneData.PayTable[4].iOdds[4]= 750;
	 	_sceneData.PayTable[4].iOdds[3]= 250;
	 	_sceneData.PayTable[4].iOdds[2]= 50;
	 	_sceneData.PayTable[4].iOdds[1]= 4;
	 	_sceneData.PayTable[4].iOdds[0]= 0;
	 	
	 	//		ID 2X| Symbol | 1 | 2 | 3 | 4 | 5 | y_狐狸
	 	_sceneData.PayTable[5].iID= 0x0C; 
	 	_sceneData.PayTable[5].iOdds[4]= 400;
	 	_sceneData.PayTable[5].iOdds[3]= 200;
	 	_sceneData.PayTable[5].iOdds[2]= 40;
	 	_sceneData.PayTable[5].iOdds[1]= 3;
	 	_sceneData.PayTable[5].iOdds[0]= 0;
	 	
	 	//		ID 2X| Symbol | 1 | 2 | 3 | 4 | 5 | y_狼
	 	_sceneData.PayTable[6].iID= 0x0D; 
	 	_sceneData.PayTable[6].iOdds[4]= 300;
	 	_sceneData.PayTable[6].iOdds[3]= 150;
	 	_sceneData.PayTable[6].iOdds[2]= 30;
	 	_sceneData.PayTable[6].iOdds[1]= 2;
	 	_sceneData.PayTable[6].iOdds[0]= 0;
	 	
	 	//		ID 2X| Symbol | 1 | 2 | 3 | 4 | 5 | y_豹
	 	_sceneData.PayTable[7].iID= 0x0E; 
	 	_sceneData.PayTable[7].iOdds[4]= 200;
	 	_sceneData.PayTable[7].iOdds[3]= 100;
	 	_sceneData.PayTable[7].iOdds[2]= 25;
	 	_sceneData.PayTable[7].iOdds[1]= 2;
	 	_sceneData.PayTable[7].iOdds[0]= 0;
	 	
	 	//		ID 2X| Symbol | 1 | 2 | 3 | 4 | 5 | y_虎
	 	_sceneData.PayTable[8].iID= 0x0F; 
	 	// This entry and those after it set iOdds[1] to 0, so they pay only from three matches up.
	 	_sceneData.PayTable[8].iOdds[4]= 150;
	 	_sceneData.PayTable[8].iOdds[3]= 75;
	 	_sceneData.PayTable[8].iOdds[2]= 20;
	 	_sceneData.PayTable[8].iOdds[1]= 0;
	 	_sceneData.PayTable[8].iOdds[0]= 0;
	 	
	 	//		ID 2X| Symbol | 1 | 2 | 3 | 4 | 5 | y_獅
	 	_sceneData.PayTable[9].iID= 0x10; 
	 	_sceneData.PayTable[9].iOdds[4]= 100;
	 	_sceneData.PayTable[9].iOdds[3]= 50;
	 	_sceneData.PayTable[9].iOdds[2]= 15;
	 	_sceneData.PayTable[9].iOdds[1]= 0;
	 	_sceneData.PayTable[9].iOdds[0]= 0;
	 	
	 	//		ID 2X| Symbol | 1 | 2 | 3 | 4 | 5 | y_猴
	 	_sceneData.PayTable[10].iID= 0x11; 
	 	_sceneData.PayTable[10].iOdds[4]= 90;
	 	_sceneData.PayTable[10].iOdds[3]= 30;
	 	_sceneData.PayTable[10].iOdds[2]= 10;
	 	_sceneData.PayTable[10].iOdds[1]= 0;
	 	_sceneData.PayTable[10].iOdds[0]= 0;
	 	
	 	//		ID 2X| Symbol | 1 | 2 | 3 | 4 | 5 | y_蛇
	 	_sceneData.PayTable[11].iID= 0x12; 
	 	_sceneData.PayTable[11].iOdds[4]= 60;
	 	_sceneData.PayTable[11].iOdds[3]= 20;
	 	_sceneData.PayTable[11].iOdds[2]= 5;
	 	_sceneData.PayTable[11].iOdds[1]= 0;
	 	_sceneData.PayTable[11].iOdds[0]= 0;
	 	
	 	//		ID 2X| Symbol | 1 | 2 | 3 | 4 | 5 | y_鹿
	 	_sceneData.PayTable[12].iID= 0x13; 
	 	_sceneData.PayTable[12].iOdds[4]= 50;
	 	_sceneData.PayTable[12].iOdds[3]= 15;
	 	_sceneData.PayTable[12].iOdds[2]= 3;
	 	_sceneData.PayTable[12].iOdds[1]= 0;
	 	_sceneData.PayTable[12].iOdds[0]= 0;
    }
    #endregion
    
    #region 設置SymbolIndexTable
    void SetSymbolIndex()
    {
        // Copies the first TotalOfSymbolKind IDs of m_SymbolIndex. A count above 14 throws
        // IndexOutOfRangeException.
        int i, l = _sceneData.TotalOfSymbolKind;
        _sceneData.SymbolIndexTable = new int[l];

        for (i = 0; i < l; i++)
            _sceneData.SymbolIndexTable[i] = m_SymbolIndex[i];
    }
#endregion
    
#region 設置客戶端A卷
    void SetClientReelData()
    {
        _sceneData.ReelDataMax = OneReelTotalReelData;
        _sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];
        // The scene is left holding the static AllReelData itself, so its shape follows
        // AllReelData rather than WheelAmout, and edits through it reach every instance.
        _sceneData.AllReelDataTable = AllReelData;
    }
#endregion
}
