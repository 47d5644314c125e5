/*
 * Holds one leaderboard entry: player identity, win and experience totals, rewards and gift
 * counts. ToString writes most fields into a log line. Unavailable builds a placeholder entry, and
 * MakeCopyOf copies a chosen subset of fields into a new instance.
 */
using UnityEngine;

public class RankData {
	public string m_sAutoID = string.Empty;
	public int m_iRanking;
	public string m_sName = string.Empty;
	public string m_sFBID = string.Empty;

	public double m_dTotalWinAmount;
	public double m_dMaxWinAmount;
	public double m_dExpAmount;
	public double m_dReward;
	public int m_iRewardGem;
	public int m_iLv;
	public string m_sRankContent = string.Empty;
	public string m_sCountry = string.Empty;

	public int m_iSendGiftNum;
	public int m_iReceivedGiftNum;

	public int m_iDecorateAmount;

	public override string ToString() {
		// m_iDecorateAmount is not part of this text.
		string strAns = string.Format( "[RankData: Rank:{0}, autoID:{1}, name:{2}, totalWin:{3}, maxWin:{4}, exp:{5}, rewardMoney:{6},\n rewardGem:{7}, lv:{8}, fbid:{9}, rankText:{10}, country:{11}, sendGiftNum:{12}, receivedGiftNum:{13}]", m_iRanking, m_sAutoID, m_sName, m_dTotalWinAmount, m_dMaxWinAmount, m_dExpAmount, m_dReward, this.m_iRewardGem, m_iLv, m_sFBID, m_sRankContent, this.m_sCountry, this.m_iSendGiftNum, this.m_iReceivedGiftNum );
		return strAns;
	}

	/// <summary>
	/// A new object is built on every read, so changing the result never affects later reads. Level
	/// and total win are -1, while name and FBID stay empty.
	/// </summary>
	public static RankData Unavailable {
		get {
			RankData rankData = new RankData();
			rankData.m_sName = string.Empty;
			rankData.m_sFBID = string.Empty;
			rankData.m_iLv = -1;
			rankData.m_dTotalWinAmount = -1;
			return rankData;
		}
	}

	/// <summary>
	/// m_sRankContent, m_sCountry and m_iDecorateAmount are not copied, so the copy keeps their
	/// defaults (empty, empty, 0). Strings are shared references, and a null src throws
	/// NullReferenceException.
	/// </summary>
	public static RankData MakeCopyOf( RankData src ) {
		RankData rankData = new RankData();
		rankData.m_iRanking = src.m_iRanking;
		rankData.m_iLv = src.m_iLv;
		rankData.m_sName = src.m_sName;
		rankData.m_sFBID = src.m_sFBID;
		rankData.m_dExpAmount = src.m_dExpAmount;
		rankData.m_dTotalWinAmount= src.m_dTotalWinAmount;
		rankData.m_dMaxWinAmount = src.m_dMaxWinAmount;
		rankData.m_iSendGiftNum = src.m_iSendGiftNum;
		rankData.m_iReceivedGiftNum = src.m_iReceivedGiftNum;
		rankData.m_dReward = src.m_dReward;
		rankData.m_iRewardGem = src.m_iRewardGem;
		rankData.m_sAutoID = src.m_sAutoID;
		return rankData;
	}

}
