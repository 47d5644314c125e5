/*
 * Builds the slot-game tables that the shared GameData.Instance.sceneData holds for this game:
 * paylines, a pay table, the reel strips and the flags for the special symbol. Start runs SetInit
 * at once. SetInit caches the scene data and then calls SetBingoLineTable, SetPayTable and
 * SetClientReelData, in that order. Each of these sizes its output from counts already stored in
 * the scene data (LinesMax, WheelAmout, TotalOfSymbolKind), so those counts must be set before
 * Start runs. Update does no table work; it only clears the init flag once LinesMax becomes
 * positive.
 */
using UnityEngine;
using Ticket_BASE;


public class Halloween_DataSet : MonoBehaviour
{
	// Member Variable
	GameSceneData 		_sceneData;					// 當局資料
	bool				m_Init=false;
	
	// System Set
	GameData			_gameData					= GameData.Instance;
	/// <summary>
	/// Copied into SpecialSymbolNeedOnLine by SetInit. Changing it here changes whether the special
	/// symbol's pay is limited to lines.
	/// </summary>
	bool				m_bSpecialSymbolNeedOnLine	= true;		// 特殊symbol pay需不需要有線限制? true: 要;false: 不要
	
	
	public Halloween_DataSet()
	{
		
	}
	
  
	
	/// <summary>
	/// Unlike a deferred setup, the tables are built during Start, so the counts in the scene data
	/// must already be set by then.
	/// </summary>
	void Start()
    { m_Init=true;
    SetInit();
	
    }
	
    void Update()
	{
    	// This branch only resets the flag; the first frame in which LinesMax is above zero turns
    	// it off, and nothing else happens here.
    	if( m_Init==true )
      	{
	  		if( _gameData.sceneData.LinesMax > 0 )
	  		{
		  		m_Init=false;
	  		}
      	}
		
	}
	
	
	// System Function
	void SetInit(){
		
		Debug.LogError ("SetInit");
		_sceneData = _gameData.sceneData;
		
		// In this game the special symbol is the Bonus symbol, so SpecailSymbolID takes whatever
		// SymbolBonusID already holds.
		_sceneData.SpecailSymbolID				= _sceneData.SymbolBonusID;
		_sceneData.SpecialSymbolNeedOnLine	= m_bSpecialSymbolNeedOnLine;
		
		// The three builders do not read each other's output, but all of them depend on
		// _sceneData, which is assigned just above.
		SetBingoLineTable();
		SetPayTable();
		SetClientReelData();
	}
	
	
	/// <summary>
	/// Each row is one payline and each column is one of the five reels. Every value is 1, 2 or 3.
	/// SetBingoLineTable copies only the first LinesMax rows.
	/// </summary>
	int[,]  iBingoSymbol = new int[,] //最多40條線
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
		{1,1,3,3,3}, 		//線36
		{3,3,1,1,1}, 		//線37
		{3,3,2,2,1}, 		//線38
		{1,1,2,2,3},		//線39
		{3,2,2,1,1},		//線40
	};
	
	
	/// <summary>
	/// Length of each reel strip. It must equal the second dimension of AllReelData (75 entries per
	/// wheel) and is published as ReelDataMax.
	/// </summary>
	int OneReelTotalReelData		= 75;		
	
	/// <summary>
	/// Five reel strips of 75 symbol IDs each, one row per wheel. SetClientReelData hands this
	/// table to the scene data.
	/// </summary>
	static readonly byte[,] AllReelData = // 5個輪帶為準
	{
		{							//wheel 1
			10,15,18,14,15,11,15,18,11,16,
		 2,18,16,15,13,15,18,14,15,15,
		12,16,11,18,10,15,13,17,15,16,
		14,18,15,11, 1,12,18,17,15,11,
		16,11,14,13,15,15,12,15,17,11,
		16,17,18,13, 2,17,15,16,11,15,
		12,13,14,17,15,16,17,15,13,18,
		14,15,15,18,12
		},
		{							//wheel 2
			11,15, 1,13,16,17,15,14, 2,18,
		 2,17,10,16,16,12,13,18,15,16,
		17,18,12,12,16,16,14,17,12,16,
		16,11,17,12, 1,16,18,14,16,13,
		12, 1,17,16,10,16,17,15,16, 1,
		18,13,18,17,12,14,16,16,18,15,
		14,16,10,12,16,17,18,15,13,18,
		16,15,18,16,14
		},
		{							//wheel 3
			18,11, 1,16,16,18,15,10, 1,14,
		 2,18,17,15,16,13,15,17,13,16,
		18,17,13,12,16,17,14,17,15,18,
		16,17,14,15,13,17,18,16,17,11,
		17,13,16,17,12,15,14,17,10,13,
		14,17,18,13,13,18,17,16, 1,14,
		17,16,18,15,17,13,15, 1,17,18,
		12,15,11,17,13
		},
		{							//wheel 4
			15,12, 1,18,18,11,15,13, 3,18,
		 2,17,12,18,18,10,16,15,11,18,
		17,12, 3,14,18,18,13,16,11,17,
		13,16,17, 2, 3,14,18,17,18,16,
		13, 1,14,18,12,18,10,15,11, 3,
		17,15,18,14, 1,17,18,13,16,15,
		17,18,14,11,18,12,16,12,17,18,
		14,18,16,18,10
		},
		{							//wheel 5
			18,14,11,15,13,12,15,16, 3,13,
		 2,16,14,15,13,16,14,13,15,15,
		18,17, 3,11,12,12,16, 2, 1,17,
		12,18,13, 2, 3,11,18,16,12,12,
		14,18,13, 2,17,12,14,15,13, 3,
		14,11,18,15,15,16,14,12,18,15,
		17, 2,15,17,14,14,17, 1,16,18,
		13,14,10,12,17
		}
	};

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
	
	

		1,		//Wild
		2,		//Scatter
		3,		//Bonus
		4,		//Blank
	};

	void SetBingoLineTable()
	{
		Debug.LogError ("SetBingoLineTable");
		int	i,j;
		int	iLinesMax;
		int	iWheelAmout;
		
		iLinesMax		= _sceneData.LinesMax;
		iWheelAmout		= _sceneData.WheelAmout;
		
		Debug.LogError ("iLinesMax: " + iLinesMax);
		Debug.LogError ("iWheelAmout: " + iWheelAmout);
		
		// The width is fixed at 5 whatever WheelAmout is, so if WheelAmout is under 5 the trailing
		// columns stay 0.
		_sceneData.BingoLineTable = new int[iLinesMax,5];
		
		// LinesMax above 40 or WheelAmout above 5 runs past iBingoSymbol and throws
		// IndexOutOfRangeException.
		for( i=0 ; i<iLinesMax ; i++ ){			
			for( j=0 ; j<iWheelAmout ; j++ ){
				_sceneData.BingoLineTable[i,j]	= iBingoSymbol[i,j];
			}
		}
    }
	
	/// <summary>
	/// Allocates TotalOfSymbolKind rows, each with a 5-slot odds array, then fills the fixed rows 0
	/// to 11. TotalOfSymbolKind must therefore be at least 12. Any later rows get an odds array but
	/// no ID or odds from this method.
	/// </summary>
	void SetPayTable()
	{
		int iSymbolID;
		int iTotalSymbolKind;
		
		iTotalSymbolKind	=_sceneData.TotalOfSymbolKind;
		
		// Rows 0 to 2 take their IDs from the scene data's Wild, Scatter and Bonus IDs. Rows 3 to
		// 11 use fixed IDs from 10 to 18.
		_sceneData.PayTable=new GameData.PAY_TALBE[iTotalSymbolKind];
		for( int i=0; i<iTotalSymbolKind; i++ )
		{
			_sceneData.PayTable[i].iOdds = new int[5];
		}
		
		// WILD
		iSymbolID = _sceneData.SymbolWildID;
			// Odds are indexed by the count of matching symbols minus one, so iOdds[4] is the
			// five-symbol pay and iOdds[0] the single-symbol pay.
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
			_sceneData.PayTable[2].iID		= iSymbolID;
			_sceneData.PayTable[2].iOdds[4]	= 20;	// 5連賠率
			_sceneData.PayTable[2].iOdds[3]	= 5;	// 4連賠率
			_sceneData.PayTable[2].iOdds[2]	= 1;		// 3連賠率
			_sceneData.PayTable[2].iOdds[1]	= 0;		// 2連賠率
			_sceneData.PayTable[2].iOdds[0]	= 0;		// 1連賠率
		
			
		// Z7
		iSymbolID = 10;		
			// Worked example: three Z7 symbols read iOdds[3 - 1] = iOdds[2] = 150, and two read
			// iOdds[1] = 5.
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
			// From BAR (ID 15) down to DRAGON, a two-symbol run pays 0, so these symbols pay only
			// at three or more.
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
	/// Publishes the strip length and the per-wheel strip table to the scene data.
	/// </summary>
	void SetClientReelData()
	{
		_sceneData.ReelDataMax = OneReelTotalReelData;
		_sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout,OneReelTotalReelData];
		
		
		
		// This assignment replaces the array allocated on the line above, so the table that
		// readers see is AllReelData, with its fixed 5 x 75 shape regardless of WheelAmout.
		_sceneData.AllReelDataTable = AllReelData;
		
	}
	

}
