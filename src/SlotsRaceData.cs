/*
 * Data containers for a slots race contest. SlotsRaceData holds the contest state and nests lists
 * of game sets, pre-start tiers, rank rows, prize rows and results, each described by a class
 * declared here. None of the list fields is created here, so each stays null until assigned.
 * Several numbers start at -1, or -999 for a result's rank score, instead of zero.
 */
using System.Collections.Generic;

public class SlotsRaceData {
	public int m_iPlayerContestLevel;
	public int m_iStatus;
	/// <summary>
	/// Left time, total time, score and prize pool start at -1, so an instance never filled in
	/// differs from one holding real zeros.
	/// </summary>
	public int m_iLeftTime = -1;
	public int m_iTotalTime = -1;
	public string m_sContestSn = string.Empty;
	public double m_dScore = -1;
	public double m_dPrizePool = -1;
	/// <summary>
	/// The two lists here and the four below are never initialized, so anything reading them must
	/// handle null.
	/// </summary>
	public List<SlotsRaceGameListData> m_CanPlayGameList;
	public List<SlotsRacePreStartListData> m_PreStartDataList;
	public string m_sVipLimitTxt = string.Empty;

	public int m_iTotalPlayerNum;
	public int m_iMaxPlayerNum;
	public int m_iMaxWinRank;
	public int m_iPlayerRank;
	public int m_iUpdateFrequency;
	public bool m_bContestFinish;

	public bool m_bShowRankBtn;

	public List<SlotsRaceRankData> m_CurrRankDataList;
	public List<SlotsRaceRankData> m_TopRankDataList;
	public List<SlotsRacePrizeListData> m_PrizeList;
	public List<SlotsRaceResultData> m_ResultList;
}

public class SlotsRacePreStartListData {
	/// <summary>
	/// Both arrays have no size set here, and nothing in this class keeps their lengths equal.
	/// </summary>
	public int[] m_CoinLimitAry;
	public double[] m_PreStartPrizeAry;
}

public class SlotsRaceGameListData {
	public int[] m_iGameIDAry;
}

public class SlotsRacePrizeListData {
	public string m_sRank = string.Empty;
	public double m_dPrize;
	public bool m_bIsMyRank;
}

public class SlotsRaceRankData {
	public int m_iRank;
	public int m_iAdditionStatus;
	public bool m_bIsSelf;
	public string m_sNickname = string.Empty;
	public string m_sCountry = string.Empty;
	public string m_sFBId = string.Empty;
	public string m_sAutoID = string.Empty;
	/// <summary>
	/// Each rank row starts with a score of -1 until one is assigned.
	/// </summary>
	public double m_dScore = -1;
}

public class SlotsRaceResultData {
	public int m_iPlayerContestLevel;
	public double m_dCoinPrize;
	public double m_dBalance;
	public int m_iRank;
	public List<SlotsRaceRankData> m_TopList;
	public string m_sContestSn = string.Empty;
	public string m_sWindowTitle = string.Empty;
	public string m_sWindowMsg = string.Empty;
	/// <summary>
	/// Starts at -999, unlike the -1 defaults elsewhere in this file.
	/// </summary>
	public int m_iRankScore = -999;
}

/// <summary>
/// All six int fields have no initializer, so every value starts at 0.
/// </summary>
public class SlotsRaceScoreData {
	public int Kind;
	public int Points;
	public int Rank;
	public int GamesLeft;
	public int PointsChange;
	public int RankChange;
}
