/*
 * Holds the per-machine slot settings that a scene hands to GameData, and converts between server
 * bet IDs and positions in the client's BetList. The bet conversions look up an entry in
 * PlayerData's full bet list by ID or by amount, then search BetList for a matching position; one
 * form also clamps the result to BetIndexMin and BetIndexMax. The odds text builders read one list
 * from OddsDic, label each positive position i as i+1, and produce label and value strings whose
 * lines pair up when built from the same index.
 */
using System.Collections.Generic;


[System.Serializable]
public class GameSceneData
{
    //**子Lobby更改網路連線模式bug處理
    //若要跳轉至子場景 請使用LoadScene，勿使用SceneManager.LoadScene，以免人為忘記更改網路連線變數
    

    //路線相關
    public int Lines;
    public int LinesMax;

    //選擇的機檯編號
    public int MachineNO = 0;

    /// <summary>
    /// Eighteen ascending amounts at indices 0 to 17; the bet searches below rely on this ascending
    /// order.
    /// </summary>
    public double[] BetList = { 5, 10, 25, 50, 100, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 400000, 600000, 800000, 1000000 };

    // index number for betlist
    private int m_iBetIndex = -1;
    public int BetIndex;

    private BetInfoData m_BetInfoData = null;
    private int m_iBetID = -1;
    public int BetIndexMin = 0;
    /// <summary>
    /// InitData sets this to 1, so BetIDTransToClientReadFormat clamps to index 1 until something
    /// raises it.
    /// </summary>
    public int BetIndexMax;
    // ProcCommStartGameT0100Script uses this.
    public int StartGameServerMaxBetID;

    public int WheelAmout = 5;
    public int FixedWays = -1;
    public int MaxWays = -1;
	// Default have 20 icons per reel. (For some game may less than 20 icons per reel
	public int DefaultIconsPerReel = 20;
    
    public int TotalOfSymbolKind = 13;
    public int SymbolWildID = 1;
    public int SymbolScatterID = 2;
    public int SymbolBonusID = 3;
    public int[] SymbolIndexTable;

    /// <summary>
    /// 0~4為選線編號，例如174轉至遊戲則為近銀河; 5~9為線上金額; 10~為固定值
    /// </summary>
    public int[] AsignData;
    public int SpecailSymbolID;
    public bool SpecialSymbolNeedOnLine;

    //<-Odds and Free spins parameters ->
    public GameData.PAY_TALBE[] PayTable;
    public int[,] BingoLineTable;
    public byte[,] AllReelDataTable;
    public int ReelDataMax;
    public Dictionary<int, List<int>> OddsDic;

    /// <summary>
    /// iIndex must be a key of OddsDic whenever the dictionary is non-empty, or the indexer throws.
    /// Positions are scanned from last to first and each positive one adds a line numbered
    /// position+1, so a list [0,0,3,0,10] gives lines numbered 5 then 3.
    /// </summary>
    public string getFreeSpinLabel(int iIndex)
    {
        string strCount = string.Empty;
        if (OddsDic != null && OddsDic.Count > 0)
        {
            List<int> tempList = OddsDic[iIndex];
            for (int ii = tempList.Count - 1; ii >= 0; ii--)
            {
                if (tempList[ii] > 0)
                {
                    strCount += string.Empty + (ii + 1) + " -       " + MultLang.GetText(Txt.free_spins) + "\n";
                }
            }
        }

        Debug.Log("getFreeSpinLabel(" + iIndex + "): " + strCount, Debug.PrintLevel.all);
        return strCount;
    }

    /// <summary>
    /// Only positions 0 to 4 are shown, highest first, one "n." line each; getNormalOddsContent
    /// walks the same positions in the same order, so its value lines pair with these labels.
    /// </summary>
    public string getNormalOddsLabel(int iIndex)
    {
        string strCount = string.Empty;
        if (OddsDic != null && OddsDic.Count > 0)
        {
            List<int> tempList = OddsDic[iIndex];
            for (int ii = tempList.Count - 1; ii >= 0; ii--)
            {
                if (tempList[ii] > 0 && ii < 5)
                {
                    strCount += string.Empty + (ii + 1) + ".\n";
                }
            }
        }

        Debug.Log("getNormalOddsLabel(" + iIndex + "): " + strCount, Debug.PrintLevel.all);
        return strCount;
    }

    public string getNormalOddsContent(int iIndex)
    {
        string strCount = string.Empty;
        if (OddsDic != null && OddsDic.Count > 0)
        {
            List<int> tempList = OddsDic[iIndex];
            for (int ii = tempList.Count - 1; ii >= 0; ii--)
            {
                if (tempList[ii] > 0 && ii < 5)
                {
                    strCount += " " + tempList[ii] + "\n";
                }
            }
        }

        Debug.Log("getNormalOddsContent(" + iIndex + "): " + strCount, Debug.PrintLevel.all);
        return strCount;
    }

    /// <summary>
    /// Looks only at position 5, so the result is either empty or the single line "6.".
    /// </summary>
    public string getAllSameOddsLabel(int iIndex)
    {
        string strCount = string.Empty;
        if (OddsDic != null && OddsDic.Count > 0)
        {
            List<int> tempList = OddsDic[iIndex];
            for (int ii = tempList.Count - 1; ii >= 0; ii--)
            {
                if (tempList[ii] > 0 && ii == 5)
                {
                    strCount += string.Empty + (ii + 1) + ".\n";
                }
            }
        }

        Debug.Log("getAllSameOddsLabel(" + iIndex + "): " + strCount, Debug.PrintLevel.all);
        return strCount;
    }

    /// <summary>
    /// Reads the position equal to GameData's wheelColumns: with 5 columns and 200 stored at
    /// position 5 the text is "X 200". It returns empty when wheelColumns exceeds the number of
    /// OddsDic entries.
    /// </summary>
    public string getAllSameOddsContent(int iIndex)
    {
        string strCount = string.Empty;
        if (OddsDic != null && OddsDic.Count > 0)
        {
            List<int> tempList = OddsDic[iIndex];
            int iWheelAmount = GameData.Instance.wheelColumns;
            if (iWheelAmount > OddsDic.Count)
            {
                return strCount;
            }
            if (tempList[iWheelAmount] > 0)
            {
                strCount += "X " + tempList[iWheelAmount];
            }
        }

        Debug.Log("getAllSameOddsContent(" + iIndex + "): " + strCount, Debug.PrintLevel.all);
        return strCount;
    }

    #region for rostack ways in line payoff odds
    /// <summary>
    /// Row layout: positions go left to right from 0, and each positive one adds "n." followed by a
    /// fixed run of spaces that separates columns on a single line.
    /// </summary>
    public string getNormalOddsLabelRowType(int iIndex)
    {
        string strCount = string.Empty;
        if (OddsDic != null && OddsDic.Count > 0)
        {
            List<int> tempList = OddsDic[iIndex];
            for (int ii = 0; ii < tempList.Count; ii++)
            {
                if (tempList[ii] > 0)
                {
                    strCount += string.Empty + (ii + 1) + ".                              ";
                }
            }
        }
        Debug.Log("getNormalOddsLabelRowType(" + iIndex + "): " + strCount, Debug.PrintLevel.all);

        return strCount;
    }

    /// <summary>
    /// Value row for the same layout, limited to the first wheelColumns positions.
    /// </summary>
    public string getNormalOddsContentRowType(int iIndex)
    {
        string strCount = string.Empty;
        int iWheelAmount = GameData.Instance.wheelColumns;
        if (OddsDic != null && OddsDic.Count > 0)
        {
            List<int> tempList = OddsDic[iIndex];

            for (int ii = 0; ii < iWheelAmount; ii++)
            {
                if (tempList[ii] > 0)
                {
                    strCount += " " + tempList[ii] + "                              ";
                }
            }
        }
        Debug.Log("getNormalOddsContentRowType(" + iIndex + "): " + strCount, Debug.PrintLevel.all);

        return strCount;
    }
    #endregion

    #region for Normal game scene(Bonus) - text will show in line must be vertical
    /// <summary>
    /// Counts down from wheelColumns-1 and writes "n.value" for each positive entry, adding a
    /// newline only when the next lower position is also positive. With wheelColumns 5 and
    /// [0,0,5,20,100] the result is "5.100", "4.20" and "3.5" on three lines.
    /// </summary>
    public string getNormalOddsLabelAndContent(int iIndex)
    {
        string strCount = string.Empty;
        int iWheelAmount = GameData.Instance.wheelColumns;
        if (OddsDic != null && OddsDic.Count > 0)
        {
            List<int> tempList = OddsDic[iIndex];
            for (int ii = iWheelAmount - 1; ii >= 0; ii--)
            {
                if (tempList[ii] > 0)
                {
                    strCount += string.Empty + (ii + 1) + "." + tempList[ii];
                    if ((ii > 0) && (ii - 1 >= 0) && (tempList[ii - 1] > 0))
                    {
                        strCount += "\n";
                    }
                }
            }
        }
        return strCount;
    }
    #endregion

    public GameSceneData()
	{
	}

    /// <summary>
    /// Called by GameSceneDataLoader before the data is installed; it resets only BetIndexMax,
    /// FixedWays and MaxWays.
    /// </summary>
    public void InitData()
    { 
        BetIndexMax = 1;

        FixedWays = -1;
        MaxWays = -1;

 }

    // [Note] 	ID index is different with client needed. ex:ClientIndex0 correspond with Bet ID 1.
	public int BetIDTransToClientReadFormat(int id)
	{
		// m_BetInfoData and m_iBetIndex are shared fields, overwritten on every call and left
		// holding the last lookup afterwards.
		m_BetInfoData = null;
		m_iBetIndex = -1;

		m_BetInfoData = PlayerData.Instance.m_BetInfoFullList.Find(delegate(BetInfoData obj) { return obj.BetID == id; }); 
		// A missing ID is logged and gives the lowest allowed index.
		if (m_BetInfoData == null)
		{
			Debug.LogError("----BetMaxTransToClientReadFormat Error, ID doesn't exist in FullList");
			return BetIndexMin;
		}

		if (m_BetInfoData.BetValue > BetList[BetList.Length -1])
		{
			m_iBetIndex = BetList.Length - 1;
		}
		else if(m_BetInfoData.BetValue < BetList[0])
		{
			m_iBetIndex = 0;
		}
		else
		{
			// Walks down from the top while the list amount exceeds the bet, so it stops at the
			// largest entry not above it: a bet of 300 ends on 100 at index 4.
			int checkSameAsBetValue = 1;

			int ii = BetList.Length;
			while (checkSameAsBetValue > 0)
			{
				ii--;
				checkSameAsBetValue = ((int)BetList[ii]).CompareTo (m_BetInfoData.BetValue);
			}
			m_iBetIndex = ii;
		}
	
		// Max is applied before Min, so if BetIndexMin ever exceeds BetIndexMax the minimum wins.
		// With InitData's BetIndexMax of 1, the 300 example above returns 1.
		if (m_iBetIndex > BetIndexMax)
        {
            m_iBetIndex = BetIndexMax;
        }
		
		if (m_iBetIndex < BetIndexMin)
		{
			m_iBetIndex = BetIndexMin;
		}

		return m_iBetIndex;
    }

	
	// BetIDTransToServerCommunicateFormat,  used on sending archive switch bet command.
	public int BetIDTransToServerCommunicateFormat(int index)
	{
		// index must be in 0 to 17, and the full bet list must hold an entry with exactly that
		// amount, because the found entry's BetID is read directly: index 2 gives 25 and returns
		// the ID of the entry worth 25.
		int tempBetValue = (int)BetList[index];
		
		m_BetInfoData = null;
		m_iBetID = -1;	

		m_BetInfoData = PlayerData.Instance.m_BetInfoFullList.Find(delegate(BetInfoData obj) { return obj.BetValue == tempBetValue; }); 
		m_iBetID = m_BetInfoData.BetID;
		
		return m_iBetID;

	}
	
	/// <summary>
	/// Unlike BetIDTransToClientReadFormat this does no clamping and no range check before
	/// searching. It finds the largest index whose amount is not above the bet, so 300 gives 4; in
	/// a PK tournament the loop is skipped and the result is BetList.Length, 18.
	/// </summary>
	public int BetMaxTransToClientReadFormat(int id)
	{
		m_BetInfoData = null;
		m_iBetIndex = -1;
		
		m_BetInfoData = PlayerData.Instance.m_BetInfoFullList.Find(delegate(BetInfoData obj) { return obj.BetID == id; }); 
        if (m_BetInfoData == null)
        {
            Debug.LogError("----BetMaxTransToClientReadFormat Error, ID doesn't exist in FullList");
            return BetIndexMax;
        }
        int checkSameAsBetValue = 1;

        int ii = BetList.Length;
        while (checkSameAsBetValue > 0 && !GameData.Instance.IsPKTournament)
            //** 1.判斷PK Bet是否存在於金額列表,不存在的狀況,ii會執行到結束
            //** 0.為 等於 此時便會跳出迴圈
            //** -1.為 小於 判斷到目前位置, 即 ii 的位置為上限
        {
            ii--;
            checkSameAsBetValue = ((int)BetList[ii]).CompareTo(m_BetInfoData.BetValue);
        }
        m_iBetIndex = ii;
		
		return m_iBetIndex;
    }

	
	 /// <summary>
	 /// Searches upward for the first amount not below the bet, so 300 gives index 5 (500), while
	 /// an exact match such as 1000 gives index 6.
	 /// </summary>
	 public int BetMinTransToClientReadFormat(int id)
	{
        m_BetInfoData = null;
        m_iBetIndex = -1;

        m_BetInfoData = PlayerData.Instance.m_BetInfoFullList.Find(delegate(BetInfoData obj) { return obj.BetID == id; }); 
        if (m_BetInfoData == null)
        {
            Debug.LogError("----BetMaxTransToClientReadFormat Error, ID doesn't exist in FullList");
            return BetIndexMin;
        }
        int checkSameAsBetValue = -1;

        int ii = - 1;
        while (checkSameAsBetValue < 0)
        {
            ii++;
            checkSameAsBetValue = ((int)BetList[ii]).CompareTo(m_BetInfoData.BetValue);
        }
        m_iBetIndex = ii;


        return m_iBetIndex;
    }

	/// <summary>
	/// Returns the smaller of the two values: 2000 and 500 give 500, and equal inputs return that
	/// value.
	/// </summary>
	public int CompareMaxBet(int playerBetMax, int GameBetMax)
	{			
		if (playerBetMax.CompareTo (GameBetMax) == 0)//playerBetMax = GameBetMax 
		{
			return playerBetMax;
		}
		else if (playerBetMax.CompareTo (GameBetMax) == 1)//playerBetMax > GameBetMax 
		{
			return GameBetMax;
		}
		else if (playerBetMax.CompareTo (GameBetMax) == -1)//playerBetMax < GameBetMax 
		{
			return playerBetMax;
		}
		else //ERROR
		{
			Debug.LogError ("Compare Error");
			return -1;
		}
    }
}
