/*
 * Fills the shared GameSceneData with this game's fixed data once the scene data reports a
 * positive LinesMax. Start arms a flag, Update polls every frame, and SetInit then runs once to
 * set the special-symbol fields, the line table, the pay table and the reel strips. SetInit caches
 * the scene data first, and each Set method reads its sizes (LinesMax, WheelAmout,
 * TotalOfSymbolKind) and the wild, scatter and bonus IDs from that cached object, so those values
 * must already be in place when LinesMax turns positive. The line and reel tables are fixed
 * arrays, so those sizes may not exceed their bounds.
 */
using UnityEngine;

public class G17_DataSet : MonoBehaviour
{
    /// <summary>
    /// Captured when the component object is created; Update reads sceneData through it every frame
    /// until setup has run.
    /// </summary>
    GameData _gameData = GameData.Instance;
    /// <summary>
    /// Null until SetInit runs, and every Set method dereferences it, so none of them may be called
    /// before SetInit.
    /// </summary>
    GameSceneData _sceneData;
    /// <summary>
    /// Set by Start and cleared just before SetInit, so setup happens at most once per component,
    /// even if SetInit throws partway.
    /// </summary>
    bool m_Init = false;

    #region 底層消除會讓 連線消除 符號瞬間帥在最新
    /// <summary>
    /// Copied into the scene data's SpecialSymbolNeedOnLine during SetInit; being const, it is the
    /// same for every instance.
    /// </summary>
    const bool m_bSpecialSymbolNeedOnLine = true;
    #endregion

	#region 線表
    //依line id = 0 ~ x
    int[,] iBingoSymbol = new int[,]{
	{2 ,2 ,2 ,2 ,2} ,
	{3 ,3 ,3 ,3 ,3} ,
	{1 ,1 ,1 ,1 ,1} ,
	{3 ,2 ,1 ,2 ,3} ,
	{1 ,2 ,3 ,2 ,1} ,
	{3 ,3 ,2 ,1 ,1} ,
	{1 ,1 ,2 ,3 ,3} ,
	{2 ,1 ,3 ,1 ,2} ,
	{2 ,3 ,1 ,3 ,2} ,
	{3 ,2 ,3 ,2 ,3} ,
	{1 ,2 ,1 ,2 ,1} ,
	{2 ,3 ,2 ,1 ,2} ,
	{2 ,1 ,2 ,3 ,2} ,
	{3 ,2 ,2 ,2 ,3} ,
	{1 ,2 ,2 ,2 ,1} ,
	{2 ,3 ,3 ,3 ,2} ,
	{2 ,1 ,1 ,1 ,2} ,
	{3 ,1 ,1 ,1 ,3} ,
	{1 ,3 ,3 ,3 ,1} ,
	{3 ,3 ,1 ,3 ,3} ,
	{1 ,1 ,3 ,1 ,1} ,
	{2 ,2 ,3 ,2 ,2} ,
	{2 ,2 ,1 ,2 ,2} ,
	{3 ,1 ,3 ,1 ,3} ,
	{1 ,3 ,1 ,3 ,1} ,
	{1 ,3 ,2 ,1 ,3} ,
	{3 ,1 ,2 ,3 ,1} ,
	{3 ,1 ,2 ,1 ,3} ,
	{1 ,3 ,2 ,3 ,1} ,
	{1 ,2 ,3 ,3 ,2} ,
	{3 ,2 ,1 ,1 ,2} ,
	{3 ,2 ,3 ,2 ,1} ,
	{1 ,2 ,1 ,2 ,3} ,
	{2 ,3 ,1 ,2 ,1} ,
	{2 ,1 ,3 ,2 ,3} ,
	{1 ,1 ,3 ,3 ,3} ,
	{3 ,3 ,1 ,1 ,1} ,
	{3 ,3 ,2 ,2 ,1} ,
	{1 ,1 ,2 ,2 ,3} ,
	{3 ,2 ,2 ,1 ,1} ,
	{1 ,2 ,2 ,3 ,3} ,
	{1 ,2 ,3 ,3 ,3} ,
	{3 ,2 ,1 ,1 ,1} ,
	{2 ,3 ,3 ,2 ,2} ,
	{2 ,1 ,1 ,2 ,2} ,
	{2 ,2 ,3 ,3 ,2} ,
	{2 ,2 ,1 ,1 ,2} ,
	{1 ,2 ,3 ,3 ,1} ,
	{3 ,2 ,1 ,1 ,3} ,
	{3 ,2 ,2 ,2 ,1}};

    #endregion

	#region array all reel data
			// wheel 1 ~ wheel 5
	static readonly byte[,] AllReelData = new byte[,]{{10, 19, 18, 14, 19, 11, 15, 18, 11, 16, 2, 18, 16, 15, 13, 15, 18, 14, 15, 19, 12, 16, 11, 18, 10, 19, 13, 17, 19, 16, 14, 18, 19, 11, 1, 12, 18, 17, 19, 11, 16, 11, 14, 13, 15, 15, 12, 15, 17, 11, 16, 17, 18, 13, 2, 17, 19, 16, 11, 15, 12, 13, 14, 17, 19, 16, 17, 15, 13, 18, 14, 15, 15, 18, 12}
,{11, 15, 1, 13, 19, 17, 15, 14, 2, 18, 2, 17, 10, 19, 16, 12, 13, 18, 15, 19, 17, 18, 12, 12, 16, 19, 14, 17, 12, 16, 19, 11, 17, 12, 1, 16, 18, 14, 19, 13, 12, 1, 17, 16, 10, 19, 17, 15, 16, 1, 18, 13, 18, 17, 1, 14, 19, 16, 18, 15, 14, 19, 10, 12, 19, 17, 18, 15, 13, 18, 16, 15, 18, 19, 14}
,{18, 11, 1, 16, 19, 18, 15, 10, 1, 14, 2, 18, 17, 15, 16, 13, 15, 19, 13, 16, 18, 17, 13, 12, 16, 19, 14, 17, 15, 18, 16, 17, 14, 15, 13, 17, 18, 16, 19, 11, 17, 13, 16, 19, 12, 15, 14, 19, 10, 13, 4, 19, 18, 13, 13, 18, 19, 16, 1, 14, 19, 16, 18, 15, 19, 13, 15, 1, 17, 18, 12, 15, 11, 19, 13}
,{15, 12, 1, 18, 19, 11, 15, 13, 3, 18, 2, 17, 12, 19, 18, 10, 16, 15, 11, 19, 17, 12, 3, 14, 18, 19, 13, 16, 11, 17, 13, 16, 17, 2, 3, 14, 18, 17, 19, 16, 13, 1, 14, 18, 12, 19, 10, 15, 11, 3, 17, 15, 18, 14, 1, 17, 19, 13, 16, 15, 17, 19, 14, 11, 19, 12, 16, 1, 17, 18, 14, 19, 16, 18, 10}
,{18, 14, 1, 15, 19, 12, 15, 16, 3, 13, 2, 16, 14, 15, 19, 16, 14, 13, 15, 15, 18, 17, 3, 11, 12, 19, 16, 2, 1, 17, 19, 18, 13, 2, 3, 11, 18, 16, 19, 12, 14, 18, 13, 2, 17, 12, 14, 15, 13, 3, 19, 11, 18, 15, 15, 16, 14, 12, 18, 15, 17, 2, 15, 17, 19, 14, 17, 1, 16, 18, 13, 19, 10, 12, 17}
};

	#endregion
	#region array symbol index
	/// <summary>
	/// Read by SetSymbolIndex, which copies its first TotalOfSymbolKind entries; with 14 entries
	/// here, a TotalOfSymbolKind above 14 throws IndexOutOfRangeException. Its first ten values, 10
	/// to 19, are the literal IDs given to pay-table entries 3 to 12.
	/// </summary>
	static readonly int[] m_SymbolIndex = new int[] { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 3, 2, 1, 4
, };

	#endregion

	/// <summary>
	/// Becomes ReelDataMax, the strip length that readers of the scene data see; it is not derived
	/// from AllReelData, so it has to match that array's second dimension whenever the strips are
	/// edited.
	/// </summary>
	int OneReelTotalReelData = 75;
	/// <summary>
	/// Setup is deferred to Update, which checks LinesMax before writing anything.
	/// </summary>
	void Start()
    {
        m_Init = true;
    }

    void Update()
    {
        // LinesMax > 0 is the readiness test. Example: if LinesMax is 0 for the first three frames
        // and 50 on the fourth, SetInit runs on the fourth frame only.
        if (m_Init && _gameData.sceneData.LinesMax > 0)
        {
            // Cleared before SetInit so that no later frame can enter setup again.
            m_Init = false;
            SetInit();
        }
    }

    void SetInit()
    {
        // Cached here so the Set methods below work on the same object Update just checked.
        _sceneData = _gameData.sceneData;
        // The bonus symbol ID doubles as the special symbol ID; it is read at this moment, so a
        // bonus ID assigned after setup is not picked up.
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;
        // None of the three calls writes anything the others read, so their order does not change
        // the result.
        SetBingoLineTable();
        SetPayTable();
        SetClientReelData();
    }

    /// <summary>
    /// 取得 Line table and set them to GameData
    /// </summary>
    void SetBingoLineTable()
    {
        // iBingoSymbol has 50 rows of 5, so a LinesMax above 50 or a WheelAmout above 5 throws
        // IndexOutOfRangeException in the copy loop.
        int iLines = _sceneData.LinesMax;
        int iWheel = _sceneData.WheelAmout;

        // Always 5 columns wide regardless of WheelAmout; with WheelAmout 3, columns 3 and 4 of
        // every row stay 0.
        _sceneData.BingoLineTable = new int[iLines, 5];

        for (int i = 0; i < iLines; i++)
        {
            for (int j = 0; j < iWheel; j++)
            {
                // Each value is 1, 2 or 3, one per reel column. Example: with LinesMax 10, rows 0
                // to 9 are copied, so row 3 becomes {3,2,1,2,3} and rows 10 to 49 are left out.
                _sceneData.BingoLineTable[i, j] = iBingoSymbol[i, j];
            }
        }
    }

    /// <summary>
    /// Writes 13 fixed entries (indices 0 to 12), so a TotalOfSymbolKind below 13 throws
    /// IndexOutOfRangeException; entries above 12 only receive a fresh odds array.
    /// </summary>
    void SetPayTable()
    {
        int iSymbolKind = _sceneData.TotalOfSymbolKind;
        _sceneData.PayTable = new GameData.PAY_TALBE[iSymbolKind];

        // Each entry needs its own five-slot odds array before the per-symbol values below can be
        // stored into it.
        for (int i = 0; i < iSymbolKind; i++)
            _sceneData.PayTable[i].iOdds = new int[5];

        // Entries 0 to 2 take their IDs from the scene data (wild, scatter, bonus), so those IDs
        // must be set before setup runs. In every entry the odds grow with the slot index, slot 4
        // holding the largest value, for example 9000 for the wild.
        _sceneData.PayTable[0].iID = _sceneData.SymbolWildID;
        _sceneData.PayTable[0].iOdds[4] = 9000;
        _sceneData.PayTable[0].iOdds[3] = 900;
        _sceneData.PayTable[0].iOdds[2] = 90;
        _sceneData.PayTable[0].iOdds[1] = 5;
        _sceneData.PayTable[0].iOdds[0] = 0;

        // The scatter entry is zero in every slot, so it contributes no odds through this table.
        _sceneData.PayTable[1].iID = _sceneData.SymbolScatterID;
        _sceneData.PayTable[1].iOdds[4] = 0;
        _sceneData.PayTable[1].iOdds[3] = 0;
        _sceneData.PayTable[1].iOdds[2] = 0;
        _sceneData.PayTable[1].iOdds[1] = 0;
        _sceneData.PayTable[1].iOdds[0] = 0;

        _sceneData.PayTable[2].iID = _sceneData.SymbolBonusID;
        _sceneData.PayTable[2].iOdds[4] = 20;
        _sceneData.PayTable[2].iOdds[3] = 5;
        _sceneData.PayTable[2].iOdds[2] = 1;
        _sceneData.PayTable[2].iOdds[1] = 0;
        _sceneData.PayTable[2].iOdds[0] = 0;

		// From here on the IDs are the literals 10 to 19 in order, with slot-4 odds falling from
		// 3000 to 50; slot 1 is zero for IDs 15 and up.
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
    /// Builds SymbolIndexTable with TotalOfSymbolKind slots from m_SymbolIndex. Example: with 13
    /// kinds it copies 10 to 19, then 3, 2, 1, and the trailing 4 is left out.
    /// </summary>
    void SetSymbolIndex()
    {
        int iIndex;
        int iSymbolKind = _sceneData.TotalOfSymbolKind;
        _sceneData.SymbolIndexTable = new int[iSymbolKind];
        for (iIndex = 0; iIndex < iSymbolKind; iIndex++)
        {
            _sceneData.SymbolIndexTable[iIndex] = m_SymbolIndex[iIndex];
        }
    }

    void SetClientReelData()
    {
        _sceneData.ReelDataMax = OneReelTotalReelData;
		_sceneData.AllReelDataTable = new byte[_sceneData.WheelAmout, OneReelTotalReelData];
		// The scene data receives the static AllReelData array itself, since array assignment
		// copies the reference. Its shape therefore comes from that array and not from WheelAmout,
		// and any write through AllReelDataTable changes the strips shared by every G17_DataSet.
		_sceneData.AllReelDataTable = AllReelData;
    }


}
