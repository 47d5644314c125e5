/*
 * Loads this game's fixed data into the shared GameSceneData. Start arms a flag, and Update polls
 * until the scene data's LinesMax is positive, then calls SetInit a single time. SetInit caches
 * the scene data, sets the special-symbol fields, and fills the line table, the pay table and the
 * reel strips from the arrays declared here. Every size and symbol ID is read from the scene data
 * at that moment, and the 40-row line table and 5-by-75 reel strips cap how large those sizes may
 * be.
 */
using UnityEngine;

public class G18_DataSet : MonoBehaviour
{
    /// <summary>
    /// Taken when the component is constructed; used to poll sceneData until it reports lines.
    /// </summary>
    GameData _gameData = GameData.Instance;
    GameSceneData _sceneData;
    /// <summary>
    /// Stays false until Start and goes false again before SetInit, so setup runs at most once even
    /// if it throws.
    /// </summary>
    bool m_Init = false;

    #region 底層消除會讓 連線消除 符號瞬間帥在最新
    /// <summary>
    /// Copied into SpecialSymbolNeedOnLine during SetInit.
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
	{3 ,2 ,2 ,1 ,1}};

    #endregion

	#region array all reel data
			// wheel 1 ~ wheel 5
	static readonly byte[,] AllReelData = new byte[,]{{10, 19, 18, 14, 19, 11, 15, 18, 17, 16, 3, 18, 16, 19, 13, 3, 18, 14, 15, 19, 12, 16, 17, 18, 10, 19, 13, 17, 19, 16, 14, 18, 19, 3, 17, 12, 18, 17, 19, 11, 16, 1, 14, 13, 17, 15, 12, 15, 17, 17, 16, 17, 18, 13, 3, 17, 19, 16, 11, 15, 12, 13, 14, 17, 19, 16, 17, 15, 13, 18, 14, 15, 11, 18, 12}
,{11, 15, 1, 13, 19, 17, 15, 14, 2, 18, 2, 17, 10, 19, 16, 1, 13, 19, 15, 1, 17, 19, 17, 12, 16, 19, 14, 17, 1, 16, 19, 11, 17, 1, 17, 16, 19, 14, 2, 13, 12, 1, 17, 16, 10, 19, 1, 15, 16, 17, 18, 13, 19, 17, 1, 14, 19, 16, 19, 15, 14, 2, 10, 12, 19, 17, 18, 15, 13, 18, 16, 15, 18, 19, 14}
,{18, 11, 2, 16, 19, 18, 15, 10, 3, 14, 3, 18, 17, 19, 16, 2, 15, 19, 13, 16, 18, 17, 3, 12, 16, 19, 14, 17, 15, 18, 16, 17, 14, 2, 3, 17, 18, 16, 19, 11, 17, 19, 16, 2, 12, 15, 14, 19, 10, 3, 17, 19, 18, 13, 19, 18, 19, 3, 3, 14, 19, 16, 3, 17, 19, 13, 15, 19, 17, 18, 12, 15, 11, 19, 13}
,{15, 12, 1, 18, 14, 11, 15, 13, 3, 18, 2, 17, 12, 19, 2, 10, 16, 15, 3, 19, 17, 12, 3, 14, 2, 19, 13, 16, 3, 17, 13, 16, 17, 1, 1, 14, 1, 17, 19, 16, 13, 1, 14, 14, 12, 19, 10, 15, 2, 2, 17, 15, 1, 14, 1, 17, 19, 14, 16, 15, 17, 19, 14, 11, 19, 12, 16, 2, 17, 18, 14, 19, 16, 1, 1}
,{18, 14, 3, 15, 19, 12, 15, 16, 3, 13, 3, 16, 14, 15, 19, 16, 14, 13, 15, 16, 18, 17, 3, 11, 12, 19, 16, 3, 3, 17, 19, 18, 13, 3, 3, 11, 18, 16, 19, 12, 14, 18, 13, 3, 17, 12, 14, 15, 13, 3, 19, 11, 18, 15, 17, 16, 14, 12, 18, 15, 17, 3, 13, 17, 19, 14, 17, 1, 16, 18, 13, 19, 10, 12, 17}
};

	#endregion
	#region array symbol index
	/// <summary>
	/// Holds 13 entries, 10 to 19 then 1, 2, 3, so SetSymbolIndex copies the whole array when
	/// TotalOfSymbolKind is 13 and throws IndexOutOfRangeException when it is larger.
	/// </summary>
	static readonly int[] m_SymbolIndex = new int[] { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 1, 2, 3
, };

	#endregion

	/// <summary>
	/// Reported as ReelDataMax and not checked against AllReelData, so both must change together.
	/// </summary>
	int OneReelTotalReelData = 75;
	void Start()
    {
        m_Init = true;
    }

    void Update()
    {
        // Example: LinesMax still 0 means the frame does nothing; the first frame where it is,
        // say, 40 triggers setup.
        if (m_Init && _gameData.sceneData.LinesMax > 0)
        {
            // Must be cleared before SetInit; otherwise every later frame would rebuild the
            // tables.
            m_Init = false;
            SetInit();
        }
    }

    void SetInit()
    {
        // All Set methods below use this cached reference, which is null until this line.
        _sceneData = _gameData.sceneData;
        // The special symbol takes the bonus ID as it stands now; later changes to SymbolBonusID
        // do not follow.
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;
        // The three builders read only sizes and IDs and write separate tables, so they can run in
        // any order.
        SetBingoLineTable();
        SetPayTable();
        SetClientReelData();
    }

    /// <summary>
    /// 取得 Line table and set them to GameData
    /// </summary>
    void SetBingoLineTable()
    {
        // Only 40 line rows exist here, so a LinesMax above 40 or a WheelAmout above 5 throws
        // IndexOutOfRangeException.
        int iLines = _sceneData.LinesMax;
        int iWheel = _sceneData.WheelAmout;

        // Fixed at 5 columns, so with fewer wheels the extra columns stay 0.
        _sceneData.BingoLineTable = new int[iLines, 5];

        for (int i = 0; i < iLines; i++)
        {
            for (int j = 0; j < iWheel; j++)
            {
                // Copies row i, column j directly. Example: with LinesMax 25 and WheelAmout 5, row
                // 4 becomes {1,2,3,2,1} and rows 25 to 39 are skipped.
                _sceneData.BingoLineTable[i, j] = iBingoSymbol[i, j];
            }
        }
    }

    /// <summary>
    /// Uses the same IDs and odds as G17_DataSet. Thirteen entries are filled, so TotalOfSymbolKind
    /// must be at least 13.
    /// </summary>
    void SetPayTable()
    {
        int iSymbolKind = _sceneData.TotalOfSymbolKind;
        _sceneData.PayTable = new GameData.PAY_TALBE[iSymbolKind];

        for (int i = 0; i < iSymbolKind; i++)
            _sceneData.PayTable[i].iOdds = new int[5];

        // Entry 0 is the wild, whose odds run 0, 5, 90, 900, 9000 from slot 0 to slot 4.
        _sceneData.PayTable[0].iID = _sceneData.SymbolWildID;
        _sceneData.PayTable[0].iOdds[4] = 9000;
        _sceneData.PayTable[0].iOdds[3] = 900;
        _sceneData.PayTable[0].iOdds[2] = 90;
        _sceneData.PayTable[0].iOdds[1] = 5;
        _sceneData.PayTable[0].iOdds[0] = 0;

        // The scatter entry keeps zero odds in all five slots.
        _sceneData.PayTable[1].iID = _sceneData.SymbolScatterID;
        _sceneData.PayTable[1].iOdds[4] = 0;
        _sceneData.PayTable[1].iOdds[3] = 0;
        _sceneData.PayTable[1].iOdds[2] = 0;
        _sceneData.PayTable[1].iOdds[1] = 0;
        _sceneData.PayTable[1].iOdds[0] = 0;

        // The bonus pays only in slots 2 to 4, with odds 1, 5 and 20.
        _sceneData.PayTable[2].iID = _sceneData.SymbolBonusID;
        _sceneData.PayTable[2].iOdds[4] = 20;
        _sceneData.PayTable[2].iOdds[3] = 5;
        _sceneData.PayTable[2].iOdds[2] = 1;
        _sceneData.PayTable[2].iOdds[1] = 0;
        _sceneData.PayTable[2].iOdds[0] = 0;

		// Entries 3 to 12 pair the fixed IDs 10 to 19 with falling odds; for IDs 15 to 19 only
		// slots 2 to 4 are non-zero.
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
    /// Allocates SymbolIndexTable with TotalOfSymbolKind slots and fills it in order from
    /// m_SymbolIndex.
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
		// AllReelDataTable ends up referring to the static AllReelData array, so its 5-by-75 shape
		// comes from that array, and writes through it alter the strips shared by all G18_DataSet
		// instances.
		_sceneData.AllReelDataTable = AllReelData;
    }


}
