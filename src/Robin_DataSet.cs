/*
 * Fills the shared GameData.Instance.sceneData with this game's paylines, pay table, reel strips
 * and special-symbol settings. Start only raises a flag; the first Update then clears it and calls
 * SetInit once. SetInit caches the scene data and runs SetBingoLineTable, SetPayTable and
 * SetClientReelData, in that order. Each builder sizes its output from LinesMax, WheelAmout and
 * TotalOfSymbolKind as they stand at that first Update, so those counts must be set by then.
 */
using UnityEngine;
using Ticket_BASE;


public class Robin_DataSet : MonoBehaviour
{
	// Member Variable
	GameSceneData 		_sceneData;					// 當局資料
	bool				m_Init=false;
	
	// System Set
	GameData			_gameData					= GameData.Instance;
	/// <summary>
	/// SetInit copies this into SpecialSymbolNeedOnLine. With true, the special symbol's pay is
	/// subject to line limits.
	/// </summary>
	bool				m_bSpecialSymbolNeedOnLine	= true;		// 特殊symbol pay需不需要有線限制? true: 要;false: 不要
	
	
	public Robin_DataSet()
	{
		
	}
	
  
	
	/// <summary>
	/// No tables are built here; building waits for the first Update so that it reads the scene
	/// counts one frame later than Start.
	/// </summary>
	void Start()
    { m_Init=true;
	
    }
	
    void Update()
	{
    	// The flag is cleared before SetInit is called, so the tables are built exactly once even
    	// though Update runs every frame.
    	if( m_Init==true )
      	{
		  m_Init=false;
		  SetInit();
      	}
		
	}
	
	
	// System Function
	void SetInit(){
		
		_sceneData = _gameData.sceneData;
		
		// Here the special symbol is the Scatter symbol, so SpecailSymbolID takes SymbolScatterID.
		_sceneData.SpecailSymbolID				= _sceneData.SymbolScatterID;
		_sceneData.SpecialSymbolNeedOnLine	= m_bSpecialSymbolNeedOnLine;
		
		// None of the three builders reads another's output. Each needs _sceneData, which is
		// assigned above.
		SetBingoLineTable();
		SetPayTable();
		SetClientReelData();
	}
	
	
		/// <summary>
		/// Rows are paylines and columns are the five reels, with every value from 1 to 3. Up to 50
		/// rows are available to SetBingoLineTable.
		/// </summary>
		int[,]  iBingoSymbol = new int[,] //最多50條線
	{	{2,2,2,2,2},		//線1
		{3,3,3,3,3},		//線2
		{1,1,1,1,1},		//線3
		{3,2,1,2,3},		//線4
		{1,2,3,2,1},		//線5
		{3,3,2,1,1},		//線6
		{1,1,2,3,3},		//線7
		{2,1,3,1,2},		//線8
		{2,3,1,3,2}, 		//線9
		{3,2,3,2,3},		//線10
		{1,2,1,2,1},		//線11
		{2,3,2,1,2},		//線12
		{2,1,2,3,2},		//線13
		{3,2,2,2,3},		//線14
		{1,2,2,2,1},		//線15
		{2,3,3,3,2},		//線16
		{2,1,1,1,2},		//線17
		{3,1,1,1,3},		//線18
		{1,3,3,3,1},		//線19
		{3,3,1,3,3},		//線20
		{1,1,3,1,1},		//線21
		{2,2,3,2,2},		//線22
		{2,2,1,2,2},		//線23
		{3,1,3,1,3},		//線24
		{1,3,1,3,1},		//線25
		{1,3,2,1,3},		//線26
		{3,1,2,3,1},		//線27
		{3,1,2,1,3},		//線28
		{1,3,2,3,1},		//線29
		{1,2,3,3,2},		//線30
		{3,2,1,1,2},		//線31
		{3,2,3,2,1},		//線32
		{1,2,1,2,3}, 		//線33
		{2,3,1,2,1},		//線34
		{2,1,3,2,3},		//線35

		{3,2,1,1,2},		//線36
		{3,2,3,2,1},		//線37
		{1,2,1,2,3}, 		//線38
		{2,3,1,2,1},		//線39
		{2,1,3,2,3}, 		//線40
		{3,2,1,1,2},		//線41
		{3,2,3,2,1},		//線42
		{1,2,1,2,3}, 		//線43
		{2,3,1,2,1},		//線44
		{2,1,3,2,3}, 		//線45
		{3,2,1,1,2},		//線46
		{3,2,3,2,1},		//線47
		{1,2,1,2,3}, 		//線48
		{2,3,1,2,1},		//線49
		{2,1,3,2,3}, 		//線50
		
	};
	
	
	/// <summary>
	/// Length of each reel strip. It must match the 75 entries per wheel in AllReelData.
	/// </summary>
	int OneReelTotalReelData		= 75;		
	
	/// <summary>
	/// Five 75-entry strips of symbol IDs. SetClientReelData hands the whole table to the scene
	/// data.
	/// </summary>
	static readonly byte[,] AllReelData = // 5個輪帶為準
	{
		{							//wheel 1
			10,18,18,14,18,11,15,18, 3,16, 2, 18,16,18,13, 2,18,14,15,18,
			12,16, 3,18,10,18,13,17, 18,16,14,18,18, 2, 3, 12,18,17,18,11,
			16, 2,14,13,17,15,12,15,17, 3,16,17,18,13, 2,17, 18,16,11,15,
			12,13,14,17,18,16,17,15,13,18,14,15,11,18,12
		},
		{							//wheel 2
			11,15, 1,13,18,17,15,14, 3,18, 2, 17,10,18,16,1, 13,18,15,18,17,
			18,3,12,16,18,14,17,1, 16,18,11,17, 2, 3,16,18,14,18,13,12,1,17,
			16,10,18,17,15,16, 3,18,13,18,17,1,14,18,16,18,15,14,18,10,12,
			18,17,18,15,13,18,16,15,18,18,14
		},
		{							//wheel 3
			18,11, 1,16,18,18,15,10, 3,14, 2,18,17,18,16, 1,15,18,13,16,18,
			17,3,12,16,18,14,17,15,18,16, 17,14, 2, 3,17,18,16,18,11,17,1,16,18,
			12,15,14,18,10,3, 17,18,18, 13, 1,18,18,16, 2,14,18,16,18,17,18,
			13,15,1,17,18,12,15,11,18,13
		},
		{							//wheel 4
			15,12, 1,18,18,11,15,13, 3,18, 2, 17,12,18,18,10,16,15,11,18,17,
			12, 3,14,18,18,13,16,11,17, 13,16,17, 2, 3,14, 18,17,18,16,13, 1,
			14, 18,12,18,10,15,11, 3,17,15,18,14, 1, 17,18,13,16,15,17,18,14,11,18,
			12,16, 1,17,18,14,18,16,18,10
		},
		{							//wheel 5
			18,14, 1,15,18,12,15,16, 3,13, 2,16,14,15,18,16,14, 13,15,16,18,
			17,3, 11,12,18,16, 2, 1,17,18,18, 13,2, 3,11,18,16,18,12,14,18,
			13,2, 17,12,14,15,13, 3,18,11,18,15,17,16,14,12,18,15,17,2,13,
			17,18,14,17, 1,16,18,13,18, 10,12,17
		}
	};

	/// <summary>
	/// Fifteen IDs: the nine fixed-ID symbols first, then the special IDs in the order listed.
	/// </summary>
	static readonly int [] m_SymbolIndex= 
	{
		10,     //  Z7
		11,     //  7
		12,     //  BAR3
		13,     //  BAR2
		14,     //  BAR1
		15,     //  BAR
		16,     //  BELL
		17,     //  RAM
		18,     //  DRAGON
		3,		//Wild
		2,		//Scatter
		1,		//Bonus
		4,		//Blank
		5,		//Blank
		6		//Blank
	};

	void SetBingoLineTable()
	{
		int	i,j;
		int	iLinesMax;
		int	iWheelAmout;
		
		iLinesMax		= _sceneData.LinesMax;
		iWheelAmout		= _sceneData.WheelAmout;
		
		// The fixed width of 5 leaves columns at 0 whenever WheelAmout is smaller.
		_sceneData.BingoLineTable = new int[iLinesMax,5];
		
		// LinesMax above 50 or WheelAmout above 5 indexes past iBingoSymbol and throws
		// IndexOutOfRangeException.
		for( i=0 ; i<iLinesMax ; i++ ){			
			for( j=0 ; j<iWheelAmout ; j++ ){
				_sceneData.BingoLineTable[i,j]	= iBingoSymbol[i,j];
			}
		}
    }
	
	/// <summary>
	/// Creates TotalOfSymbolKind rows with 5 odds each, then fills rows 0 to 11, so
	/// TotalOfSymbolKind must be at least 12. Later rows keep only their fresh odds arrays.
	/// </summary>
	void SetPayTable()
	{
		int iSymbolID;
		int iTotalSymbolKind;
		
		iTotalSymbolKind	=_sceneData.TotalOfSymbolKind;
		
		_sceneData.PayTable=new GameData.PAY_TALBE[iTotalSymbolKind];
		for( int i=0; i<iTotalSymbolKind; i++ )
		{
			// Each row needs its own odds array before the assignments below index into iOdds.
			_sceneData.PayTable[i].iOdds = new int[5];
		}
		
		// WILD
		iSymbolID = _sceneData.SymbolWildID;
			// iOdds[n - 1] holds the pay for n matching symbols. Four Wilds read iOdds[3] = 900.
			_sceneData.PayTable[0].iID		= iSymbolID;
			_sceneData.PayTable[0].iOdds[4]	= 9000;	// 5連賠率
			_sceneData.PayTable[0].iOdds[3]	= 900;	// 4連賠率
			_sceneData.PayTable[0].iOdds[2]	= 90;		// 3連賠率
			_sceneData.PayTable[0].iOdds[1]	= 5;		// 2連賠率
			_sceneData.PayTable[0].iOdds[0]	= 0;		// 1連賠率
		
		// SCATTER
		iSymbolID = _sceneData.SymbolScatterID;
			_sceneData.PayTable[1].iID		= iSymbolID;
			_sceneData.PayTable[1].iOdds[4]	= 20;	// 5連賠率
			_sceneData.PayTable[1].iOdds[3]	= 10;	// 4連賠率
			_sceneData.PayTable[1].iOdds[2]	= 5;		// 3連賠率
			_sceneData.PayTable[1].iOdds[1]	= 0;		// 2連賠率
			_sceneData.PayTable[1].iOdds[0]	= 0;		// 1連賠率
			
		// BONUS
		iSymbolID = _sceneData.SymbolBonusID;
			// Row 2 carries whatever ID SymbolBonusID already holds; only the odds are set here.
			_sceneData.PayTable[2].iID		= iSymbolID;
			_sceneData.PayTable[2].iOdds[4]	= 20;	// 5連賠率
			_sceneData.PayTable[2].iOdds[3]	= 5;	// 4連賠率
			_sceneData.PayTable[2].iOdds[2]	= 1;		// 3連賠率
			_sceneData.PayTable[2].iOdds[1]	= 0;		// 2連賠率
			_sceneData.PayTable[2].iOdds[0]	= 0;		// 1連賠率
		
			
		// Z7
		iSymbolID = 10;		
			// Worked example: five Z7 symbols read iOdds[4] = 3000, and a single Z7 reads iOdds[0]
			// = 0.
			_sceneData.PayTable[3].iID		= iSymbolID;
			_sceneData.PayTable[3].iOdds[4]	= 3000;
			_sceneData.PayTable[3].iOdds[3]	= 600;
			_sceneData.PayTable[3].iOdds[2]	= 150;
			_sceneData.PayTable[3].iOdds[1]	= 5;
			_sceneData.PayTable[3].iOdds[0]	= 0;
		
		// 7
		iSymbolID = 11;		
			_sceneData.PayTable[4].iID		= iSymbolID;
			_sceneData.PayTable[4].iOdds[4]	= 750;
			_sceneData.PayTable[4].iOdds[3]	= 250;
			_sceneData.PayTable[4].iOdds[2]	= 50;
			_sceneData.PayTable[4].iOdds[1]	= 4;
			_sceneData.PayTable[4].iOdds[0]	= 0;
		
		// BAR3
		iSymbolID = 12;	
			_sceneData.PayTable[5].iID		= iSymbolID;
			_sceneData.PayTable[5].iOdds[4]	= 400;
			_sceneData.PayTable[5].iOdds[3]	= 200;
			_sceneData.PayTable[5].iOdds[2]	= 40;
			_sceneData.PayTable[5].iOdds[1]	= 3;
			_sceneData.PayTable[5].iOdds[0]	= 0;
		
		// BAR2
		iSymbolID = 13;	
			_sceneData.PayTable[6].iID		= iSymbolID;
			_sceneData.PayTable[6].iOdds[4]	= 300;
			_sceneData.PayTable[6].iOdds[3]	= 150;
			_sceneData.PayTable[6].iOdds[2]	= 30;
			_sceneData.PayTable[6].iOdds[1]	= 2;
			_sceneData.PayTable[6].iOdds[0]	= 0;
		
		// BAR1
		iSymbolID = 14;	
			_sceneData.PayTable[7].iID		= iSymbolID;
			_sceneData.PayTable[7].iOdds[4]	= 200;
			_sceneData.PayTable[7].iOdds[3]	= 100;
			_sceneData.PayTable[7].iOdds[2]	= 25;
			_sceneData.PayTable[7].iOdds[1]	= 2;
			_sceneData.PayTable[7].iOdds[0]	= 0;
		
		// BAR
		iSymbolID = 15;	
			_sceneData.PayTable[8].iID		= iSymbolID;
			_sceneData.PayTable[8].iOdds[4]	= 150;
			_sceneData.PayTable[8].iOdds[3]	= 75;
			_sceneData.PayTable[8].iOdds[2]	= 20;
			// BAR, BELL, RAM and DRAGON pay nothing for two symbols; their first non-zero pay is
			// at three.
			_sceneData.PayTable[8].iOdds[1]	= 0;
			_sceneData.PayTable[8].iOdds[0]	= 0;
		
		// BELL
		iSymbolID = 16;	
			_sceneData.PayTable[9].iID		= iSymbolID;
			_sceneData.PayTable[9].iOdds[4]	= 100;
			_sceneData.PayTable[9].iOdds[3]	= 50;
			_sceneData.PayTable[9].iOdds[2]	= 15;
			_sceneData.PayTable[9].iOdds[1]	= 0;
			_sceneData.PayTable[9].iOdds[0]	= 0;
		
		// RAM
		iSymbolID = 17;	
			_sceneData.PayTable[10].iID		= iSymbolID;
			_sceneData.PayTable[10].iOdds[4]	= 90;
			_sceneData.PayTable[10].iOdds[3]	= 30;
			_sceneData.PayTable[10].iOdds[2]	= 10;
			_sceneData.PayTable[10].iOdds[1]	= 0;
			_sceneData.PayTable[10].iOdds[0]	= 0;
		
		// DRAGON
		iSymbolID = 18;	
			_sceneData.PayTable[11].iID		= iSymbolID;
			_sceneData.PayTable[11].iOdds[4]	= 60;
			_sceneData.PayTable[11].iOdds[3]	= 20;
			_sceneData.PayTable[11].iOdds[2]	= 5;
			_sceneData.PayTable[11].iOdds[1]	= 0;
			_sceneData.PayTable[11].iOdds[0]	= 0;
	}
	
	void SetSymbolIndex()
	{
		int i;
		int iTotalSymbolKind;
		
		iTotalSymbolKind	= _sceneData.TotalOfSymbolKind;
	
		_sceneData.SymbolIndexTable = new int[iTotalSymbolKind];
		
		for( i = 0 ; i < iTotalSymbolKind ; i++ )
		{						
			_sceneData.SymbolIndexTable[i] = m_SymbolIndex[i];			
		}
	}
	
	/// <summary>
	/// Sets ReelDataMax to the strip length and points the scene data at the reel strips.
	/// </summary>
	void SetClientReelData()
	{
		_sceneData.ReelDataMax = OneReelTotalReelData;
		_sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout,OneReelTotalReelData];
		// This replaces the array just allocated, so the resulting table has the 5 x 75 shape of
		// AllReelData even when WheelAmout differs.
		_sceneData.AllReelDataTable = AllReelData;
		
	}
	

}
