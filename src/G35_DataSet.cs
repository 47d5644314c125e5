/*
 * Sets up the shared GameData singleton and its sceneData for this game: module type, bilateral
 * award check, a 3-row by 5-column grid, the bingo line table, the pay table and the reel strips.
 * Awake writes the grid settings and runs SetInit at once. Update runs SetInit once more on the
 * first frame sceneData.LinesMax is positive, because the line table is sized by it. OnDestroy
 * puts moduleType and SymbolAmount back to their defaults.
 */
using UnityEngine;

public class G35_DataSet : MonoBehaviour
{
    /// <summary>
    /// The field initializer captures the singleton when the component is constructed, before Awake
    /// runs.
    /// </summary>
    private GameData _gameData = GameData.Instance;
    private GameSceneData _sceneData;
    private bool m_Init;
    private bool m_bSpecialSymbolNeedOnLine = true;

    // Bingo路線賠率預設為類橫式(排除自由轉轉的特大獎)
    #region BingoTable
    private int[,] iBingoSymbol = new int[50, 5]	{ 
		{1,1,1,1,1},
		{0,0,0,0,0},
		{2,2,2,2,2},
		{0,1,2,1,0},
		{2,1,0,1,2},
		{0,0,1,2,2},
		{2,2,1,0,0},
		{1,2,0,2,1},
		{1,0,2,0,1},
		{0,1,0,1,0},
		{2,1,2,1,2},
		{1,0,1,2,1},
		{1,2,1,0,1},
		{0,1,1,1,0},
		{2,1,1,1,2},
		{1,0,0,0,1},
		{1,2,2,2,1},
		{0,2,2,2,0},
		{2,0,0,0,2},
		{0,0,2,0,0},
		{2,2,0,2,2},
		{1,1,0,1,1},
		{1,1,2,1,1},
		{0,2,0,2,0},
		{2,0,2,0,2},
		{2,0,1,2,0},
		{0,2,1,0,2},
		{0,2,1,2,0},
		{2,0,1,0,2},
		{2,1,0,0,1},
		{0,1,2,2,1},
		{0,1,0,1,2},
		{2,1,2,1,0},
		{1,0,2,1,2},
		{1,2,0,1,0},
		{2,2,0,0,0},
		{0,0,2,2,2},
		{0,0,1,1,2},
		{2,2,1,1,0},
		{0,1,1,2,2},
		{2,1,1,0,0},
		{2,1,0,0,0},
		{0,1,2,2,2},
		{1,0,0,1,1},
		{1,2,2,1,1},
		{1,1,0,0,1},
		{1,1,2,2,1},
		{2,1,0,0,2},
		{0,1,2,2,0},
		{0,1,1,1,2} 
	};
    #endregion
	
	//一軸資料總長度
	private int OneReelTotalReelData = 75;

	private int m_iModuleType = 2;	//MODULE模式
	private bool m_bIsBilateralAwardCheck = true;
	private int _wheelRows = 3;
	private int _wheelColumns = 5;
	private int _symbolAmount = 3;

	#region Reels data
	/// <summary>
	/// Fifteen strips of 75 entries each; the inner size matches OneReelTotalReelData, which
	/// SetClientReelData reports as ReelDataMax. Rows 10 to 14 repeat rows 5 to 9.
	/// </summary>
	private static readonly byte[,] AllReelData = new byte[15, 75]	{
		{ 10,11,16,14,11,11,15,16,17,16,11,16,16,11,13, 1,16,14,15,12,12,16,17,16,10,12,13,17,12,16,14,16, 2,12,17,12,16,17,12,11,16, 1,14,13,17,15,12,15,17,17,16,17,16,13, 1,17,13,16,11,15,12,13,14,17,13,16,17,12,13,16,14,15,11,16,12},
		{ 11,15,12,13,13,17,15,14,17,16, 3,17,10,13,16,16,13,13,15,13,17,13,17,12,16,14,14,17,13,16,14,11,17,12,17,16,14,14,14,13,12,12,17,16,10,14,17,15,16,17,16,13,15,17,14,14,15,16,15,15,14,15,10,12,15,17,16,15,13,16,16,15,16,15,14},
		{ 16,11,17,16,15,16,15,10,13,14,15,16,17,15,16,15,15,15,13,16,16,17,15,12,16,15,14,17,15,16,16,17,14,16,16,17,16,16,15,11,17,15,16,12,12,15,14,15,10,16,17,15,16,13,15,16,15,16,16,14,15,16,12,17,15,13,15,15,17,16,12,15,11,15,13},
		{ 15,12,15,16,14,11,15,13,14,16,11,17,12,15,10,10,16,15,13,15,17,12,13,14,15,15,13,16,13,17,13,16,17,16,16,14,14,17,15,16,13,17,14,14,12,15,10,15,17,16,17,15,14,12,16,17,15,14,16,15,17,15,14,12,15,12,16,16,17,16,14,15,16,13,13},
		{ 16,14, 1,15,15,12,15,16,16,13, 1,16,14,15,15,16,14,13,15,16,16,17,13,11,12,15,16,13, 1,17,15,16,13, 1,12,11, 1,16,15,12,14,16,13, 1,17,12,14,15,13,13,15,11,16,15,17, 1,14,12,16,15,17,13,13,17, 2,14,17, 1,16,16,13,15,10,12,17},
		{ 10,15,16,14,15,11,15,16,17,16,11,16,16,15,13, 1,16,14,15,15,12,16,17,16,10,15,13,17,15,16,14,16, 2,12,17,12,16,17,15,11,16, 1,14,13,17,15,12,15,17,17,16,17,16,13, 1,17,15,16,11,15,12,13,14,17,15,16,17,12,13,16,14,15,11,16,12},
		{ 11,15,12,13,15,17,15,14,17,16, 3,17,10,15,16,16,13,15,15,15,17,15,17,12,16,15,14,17,13,16,15,11,17,12,17,16,15,14,15,13,12,12,17,16,10,15,17,15,16,17,16,13,15,17,14,14,15,16,15,15,14,15,10,12,15,17,16,15,13,16,16,15,16,15,14},
		{ 16,11,17,16,15,16,15,10,13,14,15,16,17,15,16,15,15,15,13,16,16,17,15,12,16,15,14,17,15,16,16,17,14,16,16,17,16,16,15,11,17,15,16,12,12,15,14,15,10,16,17,15,16,13,15,16,15,16,16,14,15,16,12,17,15,13,15,15,17,16,12,15,11,15,13},
		{ 15,12,15,16,14,11,15,13,14,16,11,17,12,15,10,10,16,15,13,15,17,12,13,14,15,15,13,16,13,17,13,16,17,16,16,14,14,17,15,16,13,17,14,14,12,15,10,15,17,16,17,15,14,12,16,17,15,14,16,15,17,15,14,12,15,12,16,16,17,16,14,15,16,13,13},
		{ 16,14, 1,15,15,12,15,16,16,13, 1,16,14,15,15,16,14,13,15,16,16,17,13,11,12,15,16,13, 1,17,15,16,13, 1,12,11, 1,16,15,12,14,16,13, 1,17,12,14,15,13,13,15,11,16,15,17, 1,14,12,16,15,17,13,13,17, 2,14,17, 1,16,16,13,15,10,12,17},
		{ 10,15,16,14,15,11,15,16,17,16,11,16,16,15,13, 1,16,14,15,15,12,16,17,16,10,15,13,17,15,16,14,16, 2,12,17,12,16,17,15,11,16, 1,14,13,17,15,12,15,17,17,16,17,16,13, 1,17,15,16,11,15,12,13,14,17,15,16,17,12,13,16,14,15,11,16,12},
		{ 11,15,12,13,15,17,15,14,17,16, 3,17,10,15,16,16,13,15,15,15,17,15,17,12,16,15,14,17,13,16,15,11,17,12,17,16,15,14,15,13,12,12,17,16,10,15,17,15,16,17,16,13,15,17,14,14,15,16,15,15,14,15,10,12,15,17,16,15,13,16,16,15,16,15,14},
		{ 16,11,17,16,15,16,15,10,13,14,15,16,17,15,16,15,15,15,13,16,16,17,15,12,16,15,14,17,15,16,16,17,14,16,16,17,16,16,15,11,17,15,16,12,12,15,14,15,10,16,17,15,16,13,15,16,15,16,16,14,15,16,12,17,15,13,15,15,17,16,12,15,11,15,13},
		{ 15,12,15,16,14,11,15,13,14,16,11,17,12,15,10,10,16,15,13,15,17,12,13,14,15,15,13,16,13,17,13,16,17,16,16,14,14,17,15,16,13,17,14,14,12,15,10,15,17,16,17,15,14,12,16,17,15,14,16,15,17,15,14,12,15,12,16,16,17,16,14,15,16,13,13},
		{ 16,14, 1,15,15,12,15,16,16,13, 1,16,14,15,15,16,14,13,15,16,16,17,13,11,12,15,16,13, 1,17,15,16,13, 1,12,11, 1,16,15,12,14,16,13, 1,17,12,14,15,13,13,15,11,16,15,17, 1,14,12,16,15,17,13,13,17, 2,14,17, 1,16,16,13,15,10,12,17},
	};
	#endregion
	//每個symbol編號及圖片數量
	private static readonly int[] m_SymbolIndex = new int[] { 1,3,10,11,12,13,14,15,16,17};		

	void Awake()
	{
		// Written in Awake, so GameData holds this layout before other components' Start methods
		// read it.
		_gameData.moduleType = m_iModuleType;
		_gameData.isBilateralAwardCheck = m_bIsBilateralAwardCheck;

		_gameData.wheelRows = _wheelRows;
		_gameData.wheelColumns = _wheelColumns;
		_gameData.SymbolAmount = _symbolAmount;

		// Lowercase symbolAmount is a separate field from SymbolAmount, which was set to 3 just
		// above.
		_gameData.symbolAmount = 1;			//每軸symbol數量

		// m_Init stays true after this first pass so Update can rebuild once LinesMax is known. At
		// this point LinesMax may still be zero, which gives an empty BingoLineTable.
		m_Init = true;
		SetInit();
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		// Runs at most once: on the first frame LinesMax is positive, m_Init is cleared and the
		// tables are rebuilt with the final line count.
		if (m_Init && 0 < _gameData.sceneData.LinesMax)
		{
			m_Init = false;
			SetInit();
		}

	}

	void OnDestroy()
	{
		// Only these two fields are reset. wheelRows, wheelColumns, symbolAmount and the sceneData
		// tables keep the values written by this component.
		_gameData.moduleType = 0;
		_gameData.SymbolAmount = 5;   // and the default reels' five symbols
	}

	private void SetInit()
	{
		// sceneData is read again on every call, so the second pass writes into whatever object
		// GameData holds at that time.
		_sceneData = _gameData.sceneData;

        // SpecailSymbolID, spelled as declared, takes the bonus symbol's ID.
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;

		// Each call replaces all three tables with newly built arrays.
		SetBingoLineTable();
		SetPayTable();
		SetClientReelData();
	}

	#region Set BingoTable
	//binog
	private void SetBingoLineTable()
	{
		// Copies the first LinesMax rows and the first WheelAmout columns of iBingoSymbol into a
		// table that always has 5 columns. Example: LinesMax 25 and WheelAmout 5 copy rows 0 to 24
		// in full. LinesMax above 50 or WheelAmout above 5 index past the 50-by-5 source.
		int line = _sceneData.LinesMax;
		int wheelfun = _sceneData.WheelAmout;
		_sceneData.BingoLineTable = new int[line, 5];
		for (int i = 0; i < line; i++)
		{
			for (int j = 0; j < wheelfun; j++)
			{
				_sceneData.BingoLineTable[i, j] = iBingoSymbol[i, j];
			}
		}
	}
	#endregion

	#region Set PayTable
	//賠率表
	private void SetPayTable()
	{
		#region Bingo
		int i;
		// Entries 0 to 10 are filled below, so TotalOfSymbolKind must be at least 11. Any entries
		// beyond that get an odds array but keep the default iID.
		int kinds = _sceneData.TotalOfSymbolKind;

		// The new array's entries start without odds arrays, so each gets a five-slot iOdds first.
		// Entries 0 to 2 then take the wild, scatter and bonus IDs from sceneData, and each entry
		// fills iOdds[4] down to iOdds[0].
		_sceneData.PayTable = new GameData.PAY_TALBE[kinds];
		for (i = 0; i < kinds; i++)
			_sceneData.PayTable[i].iOdds = new int[5];

        // WildSymbol
        _sceneData.PayTable[0].iID = _sceneData.SymbolWildID;            // 0變成1
        _sceneData.PayTable[0].iOdds[4] = 9000;
        _sceneData.PayTable[0].iOdds[3] = 900;
        _sceneData.PayTable[0].iOdds[2] = 90;
        _sceneData.PayTable[0].iOdds[1] = 5;
        _sceneData.PayTable[0].iOdds[0] = 0;

        // ScatterSymbol
        _sceneData.PayTable[1].iID = _sceneData.SymbolScatterID;         //Bonus 1 變成 2
        _sceneData.PayTable[1].iOdds[4] = 20;
        _sceneData.PayTable[1].iOdds[3] = 10;
        _sceneData.PayTable[1].iOdds[2] = 5;
        _sceneData.PayTable[1].iOdds[1] = 0;
        _sceneData.PayTable[1].iOdds[0] = 0;

		// BonusSymbol
		_sceneData.PayTable[2].iID = _sceneData.SymbolBonusID;			// Scatter 得 10 變成 3
		_sceneData.PayTable[2].iOdds[4] = 20;
		_sceneData.PayTable[2].iOdds[3] = 5;
		_sceneData.PayTable[2].iOdds[2] = 1;
		_sceneData.PayTable[2].iOdds[1] = 0;
		_sceneData.PayTable[2].iOdds[0] = 0;

		// From here the IDs are the fixed values 10 to 17. These equal the entries of
		// m_SymbolIndex after its first two.
		_sceneData.PayTable[3].iID = 10;						//1-1變1
		_sceneData.PayTable[3].iOdds[4] = 3000;
		_sceneData.PayTable[3].iOdds[3] = 600;
		_sceneData.PayTable[3].iOdds[2] = 150;
		_sceneData.PayTable[3].iOdds[1] = 5;
		_sceneData.PayTable[3].iOdds[0] = 0;

		_sceneData.PayTable[4].iID = 11;						//2-1變2
		_sceneData.PayTable[4].iOdds[4] = 750;
		_sceneData.PayTable[4].iOdds[3] = 250;
		_sceneData.PayTable[4].iOdds[2] = 50;
		_sceneData.PayTable[4].iOdds[1] = 4;
		_sceneData.PayTable[4].iOdds[0] = 0;

		_sceneData.PayTable[5].iID = 12;						//3-1 變3
		_sceneData.PayTable[5].iOdds[4] = 400;
		_sceneData.PayTable[5].iOdds[3] = 200;
		_sceneData.PayTable[5].iOdds[2] = 40;
		_sceneData.PayTable[5].iOdds[1] = 3;
		_sceneData.PayTable[5].iOdds[0] = 0;

		_sceneData.PayTable[6].iID = 13;						//4-1 變4
		_sceneData.PayTable[6].iOdds[4] = 300;
		_sceneData.PayTable[6].iOdds[3] = 150;
		_sceneData.PayTable[6].iOdds[2] = 30;
		_sceneData.PayTable[6].iOdds[1] = 2;
		_sceneData.PayTable[6].iOdds[0] = 0;

		_sceneData.PayTable[7].iID = 14;						//5-1 變5
		_sceneData.PayTable[7].iOdds[4] = 200;
		_sceneData.PayTable[7].iOdds[3] = 100;
		_sceneData.PayTable[7].iOdds[2] = 25;
		_sceneData.PayTable[7].iOdds[1] = 2;
		_sceneData.PayTable[7].iOdds[0] = 0;

		_sceneData.PayTable[8].iID = 15;						//6-1 變6
		_sceneData.PayTable[8].iOdds[4] = 150;
		_sceneData.PayTable[8].iOdds[3] = 75;
		_sceneData.PayTable[8].iOdds[2] = 20;
		_sceneData.PayTable[8].iOdds[1] = 0;
		_sceneData.PayTable[8].iOdds[0] = 0;

		_sceneData.PayTable[9].iID = 16;						//7-1 變7
		_sceneData.PayTable[9].iOdds[4] = 100;
		_sceneData.PayTable[9].iOdds[3] = 50;
		_sceneData.PayTable[9].iOdds[2] = 15;
		_sceneData.PayTable[9].iOdds[1] = 0;
		_sceneData.PayTable[9].iOdds[0] = 0;

		_sceneData.PayTable[10].iID = 17;						// 8-1 變 8
		_sceneData.PayTable[10].iOdds[4] = 90;
		_sceneData.PayTable[10].iOdds[3] = 30;
		_sceneData.PayTable[10].iOdds[2] = 10;
		_sceneData.PayTable[10].iOdds[1] = 0;
		_sceneData.PayTable[10].iOdds[0] = 0;
		#endregion
	}
	#endregion

	#region Set SymbolIndex
	//Symbol Index設定
	private void SetSymbolIndex()
	{
		int i;
		// Builds SymbolIndexTable with TotalOfSymbolKind slots and fills it with the leading
		// values of m_SymbolIndex.
		int symbols = _sceneData.TotalOfSymbolKind;

		_sceneData.SymbolIndexTable = new int[symbols];
		for(i = 0; i < symbols; i++)
		{
			_sceneData.SymbolIndexTable[i] = m_SymbolIndex[i];
		}
	}
	#endregion

	#region Set ReelData
	//軸資料設定
	private void SetClientReelData()
	{
		//ReelDataMax:一軸的資料長度
		//AllReelDataTable:全部軸的資料

		_sceneData.ReelDataMax	= OneReelTotalReelData;							//assign 一軸的最大狀態數
		_sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];		//assign 軸資料 軸數, 軸狀態
		// AllReelDataTable ends up referencing the static AllReelData itself, not a copy. It
		// therefore holds 15 strips whatever WheelAmout is, and writes through sceneData change
		// the shared static table.
		_sceneData.AllReelDataTable = AllReelData;				
	}
	#endregion
}
