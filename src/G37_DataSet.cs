/*
 * Configures a five-column, three-row line game by publishing settings into the shared GameData
 * instance and filling its sceneData with tables kept as literals here: win-line patterns, a pay
 * table and reel strips. Awake writes the grid sizes and flags and calls SetInit at once. Update
 * calls SetInit once more on the first frame where sceneData.LinesMax is positive, so the line
 * table is rebuilt with that count. SetInit runs the line, pay and reel setup in that order, and
 * OnDestroy sets two GameData fields to other values.
 */
using UnityEngine;

public class G37_DataSet: MonoBehaviour
{
	//引用資料
	private GameSceneData           _sceneData;
	/// <summary>
	/// Set in Awake and cleared by Update when it reruns SetInit, so the rerun happens at most once
	/// per component.
	/// </summary>
	private bool					m_Init;
	/// <summary>
	/// Read from GameData.Instance when the component is created; every setting below is written
	/// into this one shared object, where other components reading GameData see it.
	/// </summary>
	private GameData                _gameData = GameData.Instance;
	
	//是否以Scatter為主要中獎判定
	private bool					m_bSpecialSymbolNeedOnLine = true;
	
    //伺服器輪面
    static readonly byte[,] AllReelData ={
		{ 10, 19, 18, 14, 19, 11, 15, 18, 17, 16, 11, 18, 16, 19, 13, 1, 18, 14, 15, 19, 12, 16, 17, 18, 10, 19, 13, 17, 19, 16, 14, 18, 2, 12, 17, 12, 18, 17, 19, 11, 16, 1, 14, 13, 17, 15, 12, 15, 17, 17, 16, 17, 18, 13, 1, 17, 19, 16, 11, 15, 12, 13, 14, 17, 19, 16, 17, 12, 13, 18, 14, 15, 11, 18, 12 },
		{ 11, 15, 12, 13, 19, 17, 15, 14, 17, 18, 3, 17, 10, 19, 16, 16, 13, 19, 15, 19, 17, 19, 17, 12, 16, 19, 14, 17, 13, 16, 19, 11, 17, 12, 17, 16, 19, 14, 19, 13, 12, 12, 17, 16, 10, 19, 17, 15, 16, 17, 18, 13, 19, 17, 14, 14, 19, 16, 19, 15, 14, 19, 10, 12, 19, 17, 18, 15, 13, 18, 16, 15, 18, 19, 14 },
		{ 18, 11, 17, 16, 19, 18, 15, 10, 13, 14, 15, 18, 17, 19, 16, 19, 15, 19, 13, 16, 18, 17, 15, 12, 16, 19, 14, 17, 15, 18, 16, 17, 14, 16, 18, 17, 18, 16, 19, 11, 17, 19, 16, 12, 12, 15, 14, 19, 10, 16, 17, 19, 18, 13, 19, 18, 19, 16, 16, 14, 19, 16, 12, 17, 19, 13, 15, 19, 17, 18, 12, 15, 11, 19, 13 },
		{ 15, 12, 15, 18, 14, 11, 15, 13, 14, 18, 11, 17, 12, 19, 10, 10, 16, 15, 13, 19, 17, 12, 13, 14, 19, 19, 13, 16, 13, 17, 13, 16, 17, 16, 18, 14, 14, 17, 19, 16, 13, 17, 14, 14, 12, 19, 10, 15, 17, 16, 17, 15, 14, 12, 16, 17, 19, 14, 16, 15, 17, 19, 14, 12, 19, 12, 16, 18, 17, 18, 14, 19, 16, 13, 13 },
		{ 18, 14, 1, 15, 19, 12, 15, 16, 18, 13, 1, 16, 14, 15, 19, 16, 14, 13, 15, 16, 18, 17, 13, 11, 12, 19, 16, 13, 1, 17, 19, 18, 13, 1, 12, 11, 1, 16, 19, 12, 14, 18, 13, 1, 17, 12, 14, 15, 13, 13, 19, 11, 18, 15, 17, 1, 14, 12, 18, 15, 17, 13, 13, 17, 2, 14, 17, 1, 16, 18, 13, 19, 10, 12, 17 },
		
		{ 10, 19, 18, 14, 19, 11, 15, 18, 17, 16, 11, 18, 16, 19, 13, 1, 18, 14, 15, 19, 12, 16, 17, 18, 10, 19, 13, 17, 19, 16, 14, 18, 2, 12, 17, 12, 18, 17, 19, 11, 16, 1, 14, 13, 17, 15, 12, 15, 17, 17, 16, 17, 18, 13, 1, 17, 19, 16, 11, 15, 12, 13, 14, 17, 19, 16, 17, 12, 13, 18, 14, 15, 11, 18, 12 },
		{ 11, 15, 12, 13, 19, 17, 15, 14, 17, 18, 3, 17, 10, 19, 16, 16, 13, 19, 15, 19, 17, 19, 17, 12, 16, 19, 14, 17, 13, 16, 19, 11, 17, 12, 17, 16, 19, 14, 19, 13, 12, 12, 17, 16, 10, 19, 17, 15, 16, 17, 18, 13, 19, 17, 14, 14, 19, 16, 19, 15, 14, 19, 10, 12, 19, 17, 18, 15, 13, 18, 16, 15, 18, 19, 14 },
		{ 18, 11, 17, 16, 19, 18, 15, 10, 13, 14, 15, 18, 17, 19, 16, 19, 15, 19, 13, 16, 18, 17, 15, 12, 16, 19, 14, 17, 15, 18, 16, 17, 14, 16, 18, 17, 18, 16, 19, 11, 17, 19, 16, 12, 12, 15, 14, 19, 10, 16, 17, 19, 18, 13, 19, 18, 19, 16, 16, 14, 19, 16, 12, 17, 19, 13, 15, 19, 17, 18, 12, 15, 11, 19, 13 },
		{ 15, 12, 15, 18, 14, 11, 15, 13, 14, 18, 11, 17, 12, 19, 10, 10, 16, 15, 13, 19, 17, 12, 13, 14, 19, 19, 13, 16, 13, 17, 13, 16, 17, 16, 18, 14, 14, 17, 19, 16, 13, 17, 14, 14, 12, 19, 10, 15, 17, 16, 17, 15, 14, 12, 16, 17, 19, 14, 16, 15, 17, 19, 14, 12, 19, 12, 16, 18, 17, 18, 14, 19, 16, 13, 13 },
		{ 18, 14, 1, 15, 19, 12, 15, 16, 18, 13, 1, 16, 14, 15, 19, 16, 14, 13, 15, 16, 18, 17, 13, 11, 12, 19, 16, 13, 1, 17, 19, 18, 13, 1, 12, 11, 1, 16, 19, 12, 14, 18, 13, 1, 17, 12, 14, 15, 13, 13, 19, 11, 18, 15, 17, 1, 14, 12, 18, 15, 17, 13, 13, 17, 2, 14, 17, 1, 16, 18, 13, 19, 10, 12, 17 },
		
		{ 10, 19, 18, 14, 19, 11, 15, 18, 17, 16, 11, 18, 16, 19, 13, 1, 18, 14, 15, 19, 12, 16, 17, 18, 10, 19, 13, 17, 19, 16, 14, 18, 2, 12, 17, 12, 18, 17, 19, 11, 16, 1, 14, 13, 17, 15, 12, 15, 17, 17, 16, 17, 18, 13, 1, 17, 19, 16, 11, 15, 12, 13, 14, 17, 19, 16, 17, 12, 13, 18, 14, 15, 11, 18, 12 },
		{ 11, 15, 12, 13, 19, 17, 15, 14, 17, 18, 3, 17, 10, 19, 16, 16, 13, 19, 15, 19, 17, 19, 17, 12, 16, 19, 14, 17, 13, 16, 19, 11, 17, 12, 17, 16, 19, 14, 19, 13, 12, 12, 17, 16, 10, 19, 17, 15, 16, 17, 18, 13, 19, 17, 14, 14, 19, 16, 19, 15, 14, 19, 10, 12, 19, 17, 18, 15, 13, 18, 16, 15, 18, 19, 14 },
		{ 18, 11, 17, 16, 19, 18, 15, 10, 13, 14, 15, 18, 17, 19, 16, 19, 15, 19, 13, 16, 18, 17, 15, 12, 16, 19, 14, 17, 15, 18, 16, 17, 14, 16, 18, 17, 18, 16, 19, 11, 17, 19, 16, 12, 12, 15, 14, 19, 10, 16, 17, 19, 18, 13, 19, 18, 19, 16, 16, 14, 19, 16, 12, 17, 19, 13, 15, 19, 17, 18, 12, 15, 11, 19, 13 },
		{ 15, 12, 15, 18, 14, 11, 15, 13, 14, 18, 11, 17, 12, 19, 10, 10, 16, 15, 13, 19, 17, 12, 13, 14, 19, 19, 13, 16, 13, 17, 13, 16, 17, 16, 18, 14, 14, 17, 19, 16, 13, 17, 14, 14, 12, 19, 10, 15, 17, 16, 17, 15, 14, 12, 16, 17, 19, 14, 16, 15, 17, 19, 14, 12, 19, 12, 16, 18, 17, 18, 14, 19, 16, 13, 13 },
		{ 18, 14, 1, 15, 19, 12, 15, 16, 18, 13, 1, 16, 14, 15, 19, 16, 14, 13, 15, 16, 18, 17, 13, 11, 12, 19, 16, 13, 1, 17, 19, 18, 13, 1, 12, 11, 1, 16, 19, 12, 14, 18, 13, 1, 17, 12, 14, 15, 13, 13, 19, 11, 18, 15, 17, 1, 14, 12, 18, 15, 17, 13, 13, 17, 2, 14, 17, 1, 16, 18, 13, 19, 10, 12, 17 }
    
    };
    
	#region ===============玩家輪面===============

	//BINGO線表
    private int[,] iBingoSymbol = {
									            {1, 1, 1, 1, 1},
									            {0, 0, 0, 0, 0},
									            {2, 2, 2, 2, 2},
									            {0, 1, 2, 1, 0},
									            {2, 1, 0, 1, 2},
									            {0, 0, 1, 2, 2},
									            {2, 2, 1, 0, 0},
									            {1, 2, 0, 2, 1},
									            {1, 0, 2, 0, 1},
									            {0, 1, 0, 1, 0},
									            {2, 1, 2, 1, 2},
									            {1, 0, 1, 2, 1},
									            {1, 2, 1, 0, 1},
									            {0, 1, 1, 1, 0},
									            {2, 1, 1, 1, 2},
									            {1, 0, 0, 0, 1},
									            {1, 2, 2, 2, 1},
									            {0, 2, 2, 2, 0},
									            {2, 0, 0, 0, 2},
									            {0, 0, 2, 0, 0},
									            {2, 2, 0, 2, 2},
									            {1, 1, 0, 1, 1},
									            {1, 1, 2, 1, 1},
									            {0, 2, 0, 2, 0},
									            {2, 0, 2, 0, 2},
									            {2, 0, 1, 2, 0},
									            {0, 2, 1, 0, 2},
									            {0, 2, 1, 2, 0},
									            {2, 0, 1, 0, 2},
									            {2, 1, 0, 0, 1},
									            {0, 1, 2, 2, 1},
									            {0, 1, 0, 1, 2},
									            {2, 1, 2, 1, 0},
									            {1, 0, 2, 1, 2},
									            {1, 2, 0, 1, 0},
									            {2, 2, 0, 0, 0},
									            {0, 0, 2, 2, 2},
									            {0, 0, 1, 1, 2},
									            {2, 2, 1, 1, 0},
									            {0, 1, 1, 2, 2},
									            {2, 1, 1, 0, 0},
									            {2, 1, 0, 0, 0},
									            {0, 1, 2, 2, 2},
									            {1, 0, 0, 1, 1},
									            {1, 2, 2, 1, 1},
									            {1, 1, 0, 0, 1},
									            {1, 1, 2, 2, 1},
									            {2, 1, 0, 0, 2},
									            {0, 1, 2, 2, 0},
									            {0, 1, 1, 1, 2}
											};
    #endregion

	//單軸輪面大小
    private int OneReelTotalReelData  = 75;
	
	/// <summary>
	/// Published to GameData.moduleType in Awake; OnDestroy sets that field back to 0.
	/// </summary>
	private int	m_iModuleType	= 2;
	/// <summary>
	/// Three rows per column, matching the row values 0 to 2 used in every iBingoSymbol entry.
	/// </summary>
	private int	_wheelRows	= 3;				//輪子圖示列數
	private	int	_wheelColumns	= 5;			//輪子圖示行數
	/// <summary>
	/// Copied into both symbolAmount and SymbolAmount, which are separate GameData members.
	/// </summary>
	private int	_symbolAmount	= 3;            //輪子圖示數量
	
	//當允許過線檢查
    bool m_bIsBilateralAwardCheck = true;

    #region ===========滿版=========
	/*
	SymbolIndex：
	3W-10	3*        			600
	2W-11	2S					250
	1W-12	1S					200		
	S-13	baby				150
	B-14	grandpa				100
	A-15	grandma				75
	K-16	3-Mini			50
	Q-17	2-Crown				30
	J-18	1-Crown				20
	10-19	3-Cow				15
	9-20	2-Cow				10
	S  Scatter
	*/

	//滿版盤面表 共19種圖示
	static readonly int[] m_SymbolIndex ={
		1,4,5,6,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24
	};
	
	//賠率表
	//Wild Scatter Bonus 3W 2W 1W Baby Grandpa(GrandMa) 3_mini 2_Crown 1_Crown 3_Cow 2_Cow
    #endregion

    #region ==============Unity方法==============
    // Use this for initialization
    void Awake()
    {
		_gameData.moduleType = m_iModuleType;
		// Published for other GameData readers; this class never reads the flag back.
		_gameData.isBilateralAwardCheck			= m_bIsBilateralAwardCheck;
		_gameData.wheelRows						= _wheelRows;
		_gameData.wheelColumns					= _wheelColumns;
		_gameData.symbolAmount					= _symbolAmount;
		_gameData.SymbolAmount					= _symbolAmount;	// the grid host's rows per cell, as G35 sets them

		// Arms the single rerun in Update; SetInit runs now with whatever LinesMax sceneData holds
		// at this point, which can give a line table with zero rows.
		m_Init	= true;
		SetInit();
    }
	
	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
		//先讀取設定檔資訊
		if(m_Init && _gameData.sceneData.LinesMax > 0)
		{
			// Cleared before the call, so later frames do not rerun it even though LinesMax stays
			// positive.
			m_Init	= false;
			SetInit();
		}
	}
	
	//成員初始化
	void SetInit()
	{
		// Caches the sceneData reference; every table below is written into that object, replacing
		// any table set on an earlier call.
		_sceneData   = _gameData.sceneData;
		
		//獎勵
		_sceneData.SpecailSymbolID		 		= _sceneData.SymbolBonusID;
		
		//是否以Scatter為主要中獎判定
		_sceneData.SpecialSymbolNeedOnLine		= m_bSpecialSymbolNeedOnLine;
		
		// These three read only sceneData counts and IDs plus this class's literals, not each
		// other's results.
		SetBingoLineTable();
		SetPayTable();
        SetClientReelData();        
	}
	
	/// <summary>
	///使用者輪面BINGO線
    ///行0 (從左到右數起)
    ///行1 (中間行)
    ///行2 (最後行)
    /// </summary>
    void SetBingoLineTable()
    {
        // Example: with LinesMax 25 and WheelAmout 5, rows 0 to 24 of iBingoSymbol are copied
        // whole; LinesMax may be at most 50 and WheelAmout at most 5, the dimensions of
        // iBingoSymbol, or the copy indexes past its end.
        int MaxLine = _sceneData.LinesMax;
        int MaxIndex = _sceneData.WheelAmout;


        // The width stays 5 whatever WheelAmout is; with WheelAmout below 5 the trailing columns
        // keep 0.
        _sceneData.BingoLineTable = new int[MaxLine, 5]; //一軸有5行
        for (int i = 0; i < MaxLine; i++)
        {
            for (int j = 0; j < MaxIndex; j++)
            {
                // Each copied entry is 0, 1 or 2, one value per column of the line.
                _sceneData.BingoLineTable[i, j] = iBingoSymbol[i, j];
            }
        }
    }
	
	/// <summary>
	/// 賠率表
	/// </summary> 
	void SetPayTable()
	{
		// Entries 0 to 12 are written below, so TotalOfSymbolKind must be at least 13; any further
		// entries keep new all-zero odds arrays and an unset ID.
		int Temp_Count = _sceneData.TotalOfSymbolKind;
		_sceneData.PayTable   = new GameData.PAY_TALBE[Temp_Count];		
		
		// Every odds array is allocated first, because the assignments below index into them.
		for(int i=0; i < Temp_Count ; i++)
			_sceneData.PayTable[i].iOdds   = new int[5];

        // The first three IDs are read from sceneData at call time, so the second SetInit pass
        // picks up any change made to them after Awake.
        _sceneData.PayTable[0].iID = _sceneData.SymbolWildID;		
		_sceneData.PayTable[0].iOdds[4] = 9000;        
		_sceneData.PayTable[0].iOdds[3] = 900;				
		_sceneData.PayTable[0].iOdds[2] = 90;				
		_sceneData.PayTable[0].iOdds[1] = 5;					
		_sceneData.PayTable[0].iOdds[0] = 0;        
        
        // The scatter and bonus entries both top out at 20, and each leaves its two lowest slots
        // at 0.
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

		// Entries 3 to 12 use literal IDs 10 to 19 in order, with top odds falling from 3000 to
		// 50; for example entry 3 stores iOdds {0, 5, 150, 600, 3000} under ID 10.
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

		// From this entry to the last, slot 1 is 0 as well, so only slots 2 to 4 carry a value.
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
	///賠率圖號表
	/// </summary>	
	void SetSymbolIndex()
	{
		// Copies the first TotalOfSymbolKind values of m_SymbolIndex, which holds 19 entries, so
		// TotalOfSymbolKind above 19 would index past it.
		int i;
		int TotalSymbolKind	= _sceneData.TotalOfSymbolKind;
		
		_sceneData.SymbolIndexTable = new int[TotalSymbolKind];
		for(i=0;i<TotalSymbolKind;i++)
			_sceneData.SymbolIndexTable[i]=m_SymbolIndex[i];
	}
  
	/// <summary>
	///設定原始輪帶資料
	/// </summary>	
	void SetClientReelData()
	{
		// ReelDataMax records the strip length, 75, shared by every reel row.
		_sceneData.ReelDataMax = OneReelTotalReelData;

		// This allocation is replaced on the next line, so AllReelDataTable ends up as the static
		// AllReelData array itself, not a copy, with that table's dimensions rather than
		// WheelAmout's; writing into it changes the static table for every instance.
		_sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];
		//用loop比較耗效能
		_sceneData.AllReelDataTable = AllReelData;
	}

    #endregion
	
	/// <summary>
	/// Resets only moduleType and SymbolAmount; wheelRows, wheelColumns, symbolAmount and
	/// isBilateralAwardCheck keep the values Awake wrote.
	/// </summary>
	void OnDestroy()
	{
		_gameData.moduleType	= 0;
		_gameData.SymbolAmount = 5;   // and the default reels' five symbols
	}
}
