/*
 * Fills the shared scene data with one game's fixed tables once the scene reports its line count.
 * Start arms a one-shot flag. Update waits until GameData.Instance.sceneData.LinesMax is positive,
 * then clears the flag and calls SetInit, so setup runs on one frame at most. SetInit caches
 * sceneData and copies the bonus symbol ID and the line requirement into it. It then writes the
 * line table, the pay table and the reel strips, each sized from counts such as LinesMax,
 * WheelAmout and TotalOfSymbolKind that must already hold their final values on that frame.
 */
using UnityEngine;

public class G12_DataSet : MonoBehaviour
{
	GameSceneData _sceneData;

	/// <summary>
	/// Read from GameData.Instance when the component is constructed, before Start runs, so the
	/// singleton must exist by then; every later access goes through its sceneData.
	/// </summary>
	GameData _gameData = GameData.Instance;

	bool m_Init;   // 수정 가능 코드, 인잇 체크 
		
	/// <summary>
	/// Handed to sceneData.SpecialSymbolNeedOnLine by SetInit; nothing else in this class reads it.
	/// </summary>
	bool m_bSpecialSymbolNeedOnLine  = true;

	/// <summary>
	/// Forty line patterns with one entry per reel, each entry 1, 2 or 3; SetBingoLineTable copies
	/// only the first LinesMax rows, so LinesMax above 40 throws IndexOutOfRangeException.
	/// </summary>
	int[,] iBingoSymbol = new int [40,5]{	{2,2,2,2,2},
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
	};
	
	/// <summary>
	/// Row length of AllReelData; SetClientReelData publishes it as ReelDataMax, so it must stay
	/// equal to that array's second dimension.
	/// </summary>
	int OneReelTotalReelData = 75;
	
	/// <summary>
	/// Five rows of 75 symbol IDs, one row per reel, passed whole to sceneData by
	/// SetClientReelData.
	/// </summary>
	static readonly byte [,] AllReelData =  // 5릴 * 75
	{
		{10,19,18,14,19,11,15,18,17,16,1,18,16,19,13,1,18,14,15,19,12,16,17,18,10,19,13,17,19,16,14,18,19,1,17,12,18,17,19,11,16,1,14,13,17,15,12,15,17,17,16,17,18,13,1,17,19,16,11,15,12,13,14,17,19,16,17,15,13,18,14,15,11,18,12},
		{11,15,1,13,19,17,15,14,17,18,3,17,10,19,16,1,13,19,15,19,17,19,17,12,16,19,14,17,1,16,19,11,17,1,17,16,19,14,19,13,12,1,17,16,10,19,17,15,16,17,18,13,19,17,1,14,19,16,19,15,14,19,10,12,19,17,18,15,13,18,16,15,18,19,14},
		{18,11,1,16,19,18,15,10,3,14,1,18,17,19,16,19,15,19,13,16,18,17,3,12,16,19,14,17,15,18,16,17,14,1,3,17,18,16,19,11,17,19,16,19,12,15,14,19,10,3,17,19,18,13,19,18,19,16,1,14,19,16,18,17,19,13,15,19,17,18,12,15,11,19,13},
		{15,12,1,18,14,11,15,13,3,18,1,17,12,19,3,10,16,15,3,19,17,12,3,14,3,19,13,16,3,17,13,16,17,1,3,14,4,17,19,16,13,1,14,14,12,19,10,15,3,3,17,15,4,14,1,17,19,14,16,15,17,19,14,11,19,12,16,1,17,18,14,19,16,3,3},
		{18,14,1,15,19,12,15,16,3,13,1,16,14,15,19,16,14,13,15,16,18,17,3,11,12,19,16,3,1,17,19,18,13,1,3,11,18,16,19,12,14,18,13,1,17,12,14,15,13,3,19,11,18,15,17,16,14,12,18,15,17,3,13,17,19,14,17,1,16,18,13,19,10,12,17}

	};
	
	/// <summary>
	/// Twelve IDs that SetSymbolIndex copies in order; its first ten match the literal pay table
	/// IDs 10 to 19.
	/// </summary>
	static readonly int [] m_SymbolIndex ={10,11,12,13,14,15,16,17,18,19,1,3};

	// Use this for initialization
	void Start ()
	{
		// Only arms setup; the work waits for Update because it depends on LinesMax becoming
		// positive.
		m_Init =  true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// TotalOfSymbolKind is not part of this check, yet SetPayTable writes entries 0 to 12, so
		// it must be at least 13 by the frame LinesMax turns positive.
		if(m_Init && _gameData.sceneData.LinesMax >0)
		{
			// Cleared before SetInit so that an exception inside setup is not repeated on every
			// following frame.
			m_Init = false;
			SetInit();
		}
	}
	
	//중요 factory생성보다 사이즈가 늦게 잡히면 터짐
	void SetInit()
	{
		// Must come first: every Set method below dereferences _sceneData, which is null until
		// this assignment.
		_sceneData = _gameData.sceneData;
		// The bonus symbol is also registered as the special symbol.
		_sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;
		_sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;
		
		// None of these three reads another's output; each depends only on counts and IDs already
		// in sceneData.
		SetBingoLineTable();
		SetPayTable();
		SetClientReelData();
	}
	
	void SetBingoLineTable()
	{
		int nLines = _sceneData.LinesMax;
		int nReels = _sceneData.WheelAmout;
		
		// Width is fixed at 5, so WheelAmout above 5 throws in the inner loop, and WheelAmout
		// below 5 leaves the remaining columns at 0.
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
		
		// A new array replaces any earlier table, and the loop gives every entry its own five-slot
		// odds array before the fixed values are written.
		_sceneData.PayTable = new GameData.PAY_TALBE[iTemp];
		
		
		for(int i = 0; i < iTemp; i++)
		{ 
			_sceneData.PayTable[i].iOdds = new int[5];
		}
		
		// Entries 0 to 2 take their IDs from sceneData's wild, scatter and bonus IDs, and entries
		// 3 to 12 use literal IDs 10 to 19. In every entry, slot 0 is 0 and no slot is larger than
		// the slot above it. Entries past 12 keep their default iID and zero odds.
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
	/// Builds a fresh SymbolIndexTable from the first TotalOfSymbolKind values of m_SymbolIndex; a
	/// count of 12 copies the whole array, and a larger count throws.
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
		// ReelDataMax is set to 75, the row length of AllReelData.
		_sceneData.ReelDataMax = OneReelTotalReelData;	  
		_sceneData.AllReelDataTable = new byte [_sceneData.WheelAmout, OneReelTotalReelData]; 
	
		// sceneData ends up holding the five-row static table, whatever WheelAmout is.
		_sceneData.AllReelDataTable = AllReelData;
	}
	
}
