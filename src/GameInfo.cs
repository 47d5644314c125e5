/*
 * Plain record for one game entry: name, ID, unlock level, line count, bet range, rank, player
 * count and icon status, with a compact ToString for logs.
 */
using System.Collections.Generic;

public class GameInfo
{
	public enum GameIconStatus
	{
		NORMAL = 0,
		COMINGSOON = 1,
		MAINTAIN = 2,
	}

	public string m_strGameNm;

	public int m_iLimitedLevel; 
	public int m_iGameID;	
	public int m_iMaxLines;
	public bool m_bIsAvailable;//userLevel>=limiteLevel
	public bool m_bIsVersionComplies;
	public int m_iPromoID;
	public bool m_bIsNew;
	public int m_iMyRank;
	public int m_iVipLock;
	public int m_iPlayerNum;
	public double m_dMinBet;
	public double m_dMaxBet;
	public System.Collections.IList m_BetUIInfoList;

	public GameIconStatus m_GameIconStatus;

	public GameInfo()
	{
		m_strGameNm = string.Empty;
		m_iLimitedLevel=0;
		m_iGameID=0;
		m_iMaxLines=0;
		m_bIsAvailable = false;
		m_bIsNew = false;			
		m_bIsVersionComplies = true;
		m_bIsNew = false;
		// Rank starts at -1 and version compliance starts true, while the other flags start false.
		m_iMyRank =  -1;
		m_iPromoID = 0;
		m_iVipLock = 0;
		m_iPlayerNum = 0;
		m_dMinBet = 0;
		m_dMaxBet = 0;
	}

	public override string ToString ()
	{
		return string.Format("ID: {0} LV: {1} AV: {2}"
			+ " MY: {3}"
			, m_iGameID, m_iLimitedLevel, m_bIsAvailable ? "Y" : "N"
            , m_iMyRank);
	}

	/// <summary>
	/// Builds a new instance on every call, with ID -1 marking no game, so two results are never
	/// the same reference and must be compared by ID.
	/// </summary>
	public static GameInfo Unavailable
	{
		get
		{
			return new GameInfo(){ m_iGameID = -1, };
		}
	}
}
