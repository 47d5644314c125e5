/*
 * Fills the shared scene data with one game's fixed tables once the scene reports both its line
 * count and its symbol-kind count. Start arms a one-shot flag. Update waits until
 * sceneData.LinesMax and TotalOfSymbolKind are both positive, then clears the flag and calls
 * SetInit, so setup runs on one frame at most. SetInit caches sceneData, copies the bonus symbol
 * ID and the line requirement into it, and then writes the line table, the pay table and the reel
 * strips, logging progress and sizes through Debug.LogError along the way. Each step sizes its
 * table from counts already held in sceneData.
 */
using UnityEngine;

public class G13_DataSet : MonoBehaviour
{
	GameSceneData _sceneData;

	/// <summary>
	/// Read from GameData.Instance during construction, before Start, so the singleton must already
	/// exist; all later access goes through its sceneData.
	/// </summary>
	GameData _gameData = GameData.Instance;

	/// <summary>
	/// Update clears this once LinesMax and TotalOfSymbolKind are positive, and runs setup then.
	/// </summary>
	bool m_Init;   // 수정 가능 코드, 인잇 체크 
		
	/// <summary>
	/// Passed to sceneData.SpecialSymbolNeedOnLine by SetInit and read nowhere else here.
	/// </summary>
	bool m_bSpecialSymbolNeedOnLine  = true;

	/// <summary>
	/// Fifty line patterns, five entries each, every entry 1, 2 or 3; only the first LinesMax rows
	/// are copied, so LinesMax must not exceed 50.
	/// </summary>
	int[,] iBingoSymbol = new int [50,5]{	{2,2,2,2,2},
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
		{1,1,3,3,3},
		{3,3,1,1,1},
		{3,3,2,2,1},
		{1,1,2,2,3},
		{3,2,2,1,1},
		{1,2,2,3,3},
		{1,2,3,3,3},
		{3,2,1,1,1},
		{2,3,3,2,2},
		{2,1,1,2,2},
		{2,2,3,3,2},
		{2,2,1,1,2},
		{1,2,3,3,1},
		{3,2,1,1,3},
		{3,2,2,2,1},
	};
	
	/// <summary>
	/// Row length of AllReelData, published as ReelDataMax; the two must stay equal.
	/// </summary>
	int OneReelTotalReelData = 75;
	
	/// <summary>
	/// One row of 75 symbol IDs per reel, five rows in all, handed to sceneData by
	/// SetClientReelData.
	/// </summary>
	static readonly byte [,] AllReelData =  // 5릴 * 75
	{
		{10,19,18,14,19,11,15,18,11,16,2,18,16,15,13,15,18,14,15,19,12,16,11,18,10,19,13,17,19,16,14,18,19,11,1,12,18,17,19,11,16,11,14,13,15,15,12,15,17,11,16,17,18,13,2,17,19,16,11,15,12,13,14,17,19,16,17,15,13,18,14,15,15,18,12},
		{11,15,1,13,19,17,15,14,2,18,2,17,10,19,16,12,13,18,15,19,17,18,12,12,16,19,14,17,12,16,19,11,17,12,1,16,18,14,19,13,12,1,17,16,10,19,17,15,16,1,18,13,18,17,1,14,19,16,18,15,14,19,10,12,19,17,18,15,13,18,16,15,18,19,14},
		{18,11,1,16,19,18,15,10,1,14,2,18,17,15,16,13,15,19,13,16,18,17,13,12,16,19,14,17,15,18,16,17,14,15,13,17,18,16,19,11,17,13,16,19,12,15,14,19,10,13,4,19,18,13,13,18,19,16,1,14,19,16,18,15,19,13,15,1,17,18,12,15,11,19,13},
		{15,12,1,18,19,11,15,13,3,18,2,17,12,19,18,10,16,15,11,19,17,12,3,14,18,19,13,16,11,17,13,16,17,2,3,14,18,17,19,16,13,1,14,18,12,19,10,15,11,3,17,15,18,14,1,17,19,13,16,15,17,19,14,11,19,12,16,1,17,18,14,19,16,18,10},
		{18,14,1,15,19,12,15,16,3,13,2,16,14,15,19,16,14,13,15,15,18,17,3,11,12,19,16,2,1,17,19,18,13,2,3,11,18,16,19,12,14,18,13,2,17,12,14,15,13,3,19,11,18,15,15,16,14,12,18,15,17,2,15,17,19,14,17,1,16,18,13,19,10,12,17}
	};
	
	/// <summary>
	/// Fourteen IDs copied in order by SetSymbolIndex; the first ten equal the literal pay table
	/// IDs 10 to 19.
	/// </summary>
	static readonly int [] m_SymbolIndex ={10,11,12,13,14,15,16,17,18,19,3,2,1,4};

	// Use this for initialization
	void Start ()
	{
		// Setup is deferred to Update, which waits for both scene counts.
		m_Init =  true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// LinesMax sizes the line table and TotalOfSymbolKind sizes the pay table; a positive
		// count is not enough for the latter, since SetPayTable writes indexes 0 to 12 and needs
		// at least 13 entries.
		if(m_Init && _gameData.sceneData.LinesMax >0 && _gameData.sceneData.TotalOfSymbolKind >0)
		{
			// Cleared first so that an exception thrown during setup does not make every later
			// frame retry it.
			m_Init = false;
			SetInit();
		}
	}
	
	//중요 factory생성보다 사이즈가 늦게 잡히면 터짐
	void SetInit()
	{
		// These Debug.LogError calls only write messages; they change no state.
		Debug.LogError("SetInit");
		// Has to precede the Set calls, which all dereference _sceneData.
		_sceneData = _gameData.sceneData;
		_sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;
		_sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;
		
		// The three calls are independent of each other's results; each reads only counts and IDs
		// from sceneData.
		SetBingoLineTable();
		SetPayTable();
		SetClientReelData();
	}
	
	void SetBingoLineTable()
	{ 
		Debug.LogError("SetBingoLineTable");
		
		int nLines = _sceneData.LinesMax;
		int nReels = _sceneData.WheelAmout;
		// Example: LinesMax 50 and WheelAmout 5 log those two values and copy every row, ending
		// with pattern {3,2,2,2,1}.
		Debug.LogError("iLinesMax: "+nLines);
		Debug.LogError("iWheelAmout: "+nReels);
		
		// Fixed width 5: WheelAmout above 5 throws in the inner loop, and WheelAmout below 5
		// leaves trailing columns at 0.
		_sceneData.BingoLineTable = new int [nLines, 5];
		
		for(int i = 0; i < nLines; i++)
		{
			for(int j = 0; j < nReels; j++)
			{
				_sceneData.BingoLineTable[i,j] =  iBingoSymbol[i,j];
			}
			
		}
		
	}	
	
	void SetPayTable()
	{
		 
		int iTemp = _sceneData.TotalOfSymbolKind;
		
		// Replaces any earlier pay table; each entry then receives a separate five-slot odds array
		// so the writes below do not fail on a missing array.
		_sceneData.PayTable = new GameData.PAY_TALBE[iTemp];
		
		
		for(int i = 0; i < iTemp; i++)
		{ 
			_sceneData.PayTable[i].iOdds = new int[5];
		}
		
		// The first three entries take their IDs from sceneData's wild, scatter and bonus IDs, and
		// entries 3 to 12 use IDs 10 to 19. In every entry, slot 0 holds 0 and the values never
		// increase from slot 0 up to slot 4. Entries beyond 12 keep their default ID and zero
		// odds.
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
	/// Copies the first TotalOfSymbolKind values of m_SymbolIndex into a new SymbolIndexTable; with
	/// a count of 13 the trailing 4 is left out, and a count above 14 throws.
	/// </summary>
	void SetSymbolIndex()
	{
		//지금 릴심볼 테이블은  바꾸지 안을 생각 인덱스가 타가 틀림 
		
		int i, iTemp = _sceneData.TotalOfSymbolKind;
		
		_sceneData.SymbolIndexTable = new int [iTemp];
		
		for(i = 0; i < iTemp; i++)
		{
			_sceneData.SymbolIndexTable[i] = m_SymbolIndex[i];
		}
	}
	
	void SetClientReelData()
	{
		// Set to 75, the length of each AllReelData row.
		_sceneData.ReelDataMax = OneReelTotalReelData;	  
		_sceneData.AllReelDataTable = new byte [_sceneData.WheelAmout, OneReelTotalReelData]; 
	
		// The stored table is the five-row static array, independent of WheelAmout.
		_sceneData.AllReelDataTable = AllReelData;
	}
	
}
