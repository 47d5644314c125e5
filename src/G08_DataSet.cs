/*
 * Fills the shared scene data with fixed tables for one slot game: the payline table, the pay
 * table, the special-symbol settings and the reel strips. Start arms a flag, and Update polls
 * every frame until sceneData.LinesMax is above zero; then SetInit runs once. SetInit caches the
 * scene data first and then calls the table builders. Each builder reads sizes such as LinesMax,
 * WheelAmout and TotalOfSymbolKind from the scene data, so those sizes and the Wild, Scatter and
 * Bonus IDs must already be set there.
 */
using UnityEngine;

public class G08_DataSet : MonoBehaviour
{
	//01 滾輪資料
	
	private GameSceneData _sceneData;
	/// <summary>
	/// Set in Start and cleared the first time Update sees a positive LinesMax, so SetInit runs at
	/// most once for each component.
	/// </summary>
	private bool m_Init;
	
	//程式分割資料ID尾數,0~19
	//
	//00В10В20В30    10
	//01В11В21В31   В 11
	//02В12В22В32    12
	//03В13В23В33   В 13
	//04В14В24В34    14
	//05В15В25В35   В 15
	//06В16В26В36    16
	//07В17В27В37   В 17
	//08В18В28В38    18
	//09В19В29В39   В 19
	//
	//註：
	//Wild 		  00		
	//Scatter 	  01
	//Bonus 	  02
	
	//是否需要以Line為依據來判斷已中的獎項
	//並依中獎的線去高亮顯示中獎符碼
	private GameData _gameData = GameData.Instance;
	/// <summary>
	/// Copied into sceneData.SpecialSymbolNeedOnLine only during SetInit, so changing it later does
	/// not reach the scene data.
	/// </summary>
	private bool m_bSpecialSymbolNeedOnLine = true;
	
	//Line圖位置由上至下,由左至右
	private int[,] iBingoSymbol = {
							{2,2,2,2,2},
							{3,3,3,3,3},
							{1,1,1,1,1},
							{3,2,1,2,3},
							{1,2,3,2,1},
							{3,3,2,1,1},
							{1,1,2,3,3},
							{2,1,3,1,2},
							{2,3,1,3,2},
							
							{3,2,3,2,3},
							{1,2,1,2,1},
							{2,3,2,1,2},
							{2,1,2,3,2},
							{3,2,2,2,3},
							{1,2,2,2,1},
							{2,3,3,3,2},
							{2,1,1,1,2},
							{3,1,1,1,3},
							{1,3,3,3,1},
							
							{3,3,1,3,3},
							{1,1,3,1,1},
							{2,2,3,2,2},
							{2,2,1,2,2},
							{3,1,3,1,3},
							{1,3,1,3,1},
							{1,3,2,1,3},
							{3,1,2,3,1},
							{3,1,2,1,3},
							{1,3,2,3,1},
							
							{1,2,3,3,2},
							{3,2,1,1,2},
							{3,2,3,2,1},
							{1,2,1,2,3},
							{2,3,1,2,1},
							{2,1,3,2,3},
							{3,2,1,1,2},
							{3,2,3,2,1},
							{1,2,1,2,3},
							{2,3,1,2,1},
							
							{2,1,3,2,3}
							};
	
	//實際1軸 Reel 的Data總數量
	int OneReelTotalReelData = 75;
	
	//每軸實際ReelData
	static readonly byte[,] AllReelData = {
		{10,19,18,14,19,11,15,18,17,16							 ,2,18,16,19,13,2,18,14,15,19,
		12,16,17,18,10,19,13,17,19,16							 ,14,18,19,2,17,12,18,17,19,11,
		16,2,14,13,17,15,12,15,17,17							 ,16,17,18,13,2,17,19,16,11,15,
		12,13,14,17,19,16,17,15,13,18							 ,14,15,11,18,12},

		{11,15,1,13,19,17,15,14,17,18							 ,2,17,10,19,16,1,13,4,15,19,
		17,4,17,12,16,19,14,17,1,16								 ,19,11,17,2,17,16,4,14,19,13,
		12,1,17,16,10,19,17,15,16,17							 ,18,13,4,17,1,14,19,16,4,15,
		14,19,10,12,19,17,18,15,13,18							 ,16,15,18,19,14},
		
		{18,11,1,16,19,18,15,10,3,14							 ,2,18,17,19,16,1,15,19,13,16,
		18,17,3,12,16,19,14,17,15,18							 ,16,17,14,2,3,17,18,16,19,11,
		17,1,16,19,12,15,14,19,10,3								 ,17,19,18,13,1,18,19,16,2,14,
		19,16,18,17,19,13,15,1,17,18							 ,12,15,11,19,13},
		
		{15,12,1,18,19,11,15,13,3,18							 ,2,17,12,19,4,10,16,15,11,19,
		17,12,3,14,4,19,13,16,11,17								 ,13,16,17,2,3,14,4,17,19,16,
		13,1,14,4,12,19,10,15,11,3								 ,17,15,4,14,1,17,19,13,16,15,
		17,19,14,11,19,12,16,1,17,18							 ,14,19,16,18,10},
		
		{18,14,1,15,19,12,15,16,3,13							 ,2,16,14,15,19,16,14,13,15,16,
		18,17,3,11,12,19,16,2,1,17								 ,19,18,13,2,3,11,18,16,19,12,
		14,18,13,2,17,12,14,15,13,3								 ,19,11,18,15,17,16,14,12,18,15,
		17,2,13,17,19,14,17,1,16,18								 ,13,19,10,12,17}
		
	};
	
	//符碼列編號(由小到大合算機使用)
	static readonly int[] m_SymbolIndex = {
		10,		//Ａ
		11,		//Ｋ
		12,		//Ｑ
		13,		//Ｊ
		14,		//5
		15,		//4
		16,		//3
		17,		//2
		18,		//1
		19,		//Ｗ
		3,		//B
		2,		//F
		1,
		4
	};
	
	/// <summary>
	/// Building is left to Update, which waits until the scene data reports a positive line count.
	/// </summary>
	private void Start()
	{
		m_Init = true;
	}
	
	private void Update()
	{
		// While LinesMax is zero or negative, nothing is written. m_Init is cleared before
		// SetInit, so a later frame never retries, even if SetInit throws partway through.
		if (m_Init && _gameData.sceneData.LinesMax > 0)
		{
			m_Init = false;
			SetInit();
		}
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	private void SetInit()
	{
		// This must run first, because every builder below dereferences _sceneData, which is null
		// until this assignment.
		_sceneData = _gameData.sceneData;
		// The special symbol is whatever SymbolScatterID holds at this moment, so the Scatter ID
		// has to be set before LinesMax turns positive.
		_sceneData.SpecailSymbolID = _sceneData.SymbolScatterID;	//特殊符碼設定
		_sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;
		SetBingoLineTable();
		SetPayTable();
		SetClientReelData();
	}
	
	/// <summary>
	/// 設定線台列表
	/// </summary>
	private void SetBingoLineTable()
	{
		int LinesMax = _sceneData.LinesMax;
		int WheelAmout = _sceneData.WheelAmout;
		
		// The second dimension is fixed at 5 whatever WheelAmout is; with fewer reels, the
		// trailing columns stay 0.
		_sceneData.BingoLineTable = new int[LinesMax,5];
		
		for(int i=0;i<LinesMax;i++)
		{
			for(int j=0;j<WheelAmout;j++)
			{
				// For example, i=3 copies 3,2,1,2,3 from the fourth pattern row.
				_sceneData.BingoLineTable[i,j] = iBingoSymbol[i,j];
			}
		}
	}
	
	/// <summary>
	/// 設定賠分表
	/// </summary>
	private void SetPayTable()
	{
		int TotalOfSymbolKind = _sceneData.TotalOfSymbolKind;
		
		// Entries 0 to 12 are filled below, so TotalOfSymbolKind must be at least 13. Any entry
		// past 12 keeps zero odds and a default iID.
		_sceneData.PayTable = new GameData.PAY_TALBE[TotalOfSymbolKind];
		
		for(int i=0;i<TotalOfSymbolKind;i++)
		{
			// Each entry gets its own five-slot odds array before the explicit values below are
			// written into it.
			_sceneData.PayTable[i].iOdds = new int[5];
		}
		
		
		// The first three entries take their IDs from the scene data's Wild, Scatter and Bonus
		// IDs. The rest use the fixed IDs 10 to 19, which also appear in m_SymbolIndex and the
		// reel strips.
		_sceneData.PayTable[0].iID = _sceneData.SymbolWildID;
		// In every entry, slot 4 holds the largest value and slot 0 holds zero. Here slot 4 is
		// 9000, the highest value in the table.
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

		// For example, ID 10 gives 5 at slot 1, 150 at slot 2, 600 at slot 3 and 3000 at slot 4.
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
		// For IDs 15 to 19, slot 1 is also zero, so only slots 2 to 4 carry a value.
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
	/// Copies the first TotalOfSymbolKind entries of the 14-entry m_SymbolIndex into
	/// SymbolIndexTable, so a TotalOfSymbolKind above 14 throws IndexOutOfRangeException.
	/// </summary>
	private void SetSymbolIndex()
	{
		int i;
		int TotalOfSymbolKind = _sceneData.TotalOfSymbolKind;
		_sceneData.SymbolIndexTable = new int[TotalOfSymbolKind];//列數對應之符碼資料
		for(i=0;i<TotalOfSymbolKind;i++)
		{
			_sceneData.SymbolIndexTable[i]=m_SymbolIndex[i];
		}
	}
	
	private void SetClientReelData()
	{
		// 75 matches the length of each of the 5 rows in AllReelData (20+20+20+15 entries per
		// row).
		_sceneData.ReelDataMax = OneReelTotalReelData;
		_sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout,OneReelTotalReelData];//反射用
		// Stores a reference to the static AllReelData array. The table is therefore 5 by 75
		// whatever WheelAmout is, and writes through sceneData.AllReelDataTable change the array
		// shared by every instance of this class.
		_sceneData.AllReelDataTable = AllReelData;
	}
}
