/*
 * Plain data holders for a level-up result and a bet entry. LvUpInfo keeps its level, special
 * bonus and max bet values in two-element arrays and formats every field into one log line.
 * BetInfoData starts both of its fields at -1.
 */
using UnityEngine;

public class LvUpInfo {
	public int[] m_iLVAry = new int[2];
	public int m_iVPReward;
	public double m_dLvUpReward;
	public string m_strCouponID = string.Empty;
	public double[] m_dSpeicalBonusAry = new double[2];
	public int[] m_iMaxBetIDAry = new int[2];
	public LevelUpType m_LevelUpType = LevelUpType.Default;

	public override string ToString() {
		// Reads index 0 and 1 of each array, so assigning a shorter array to any of them makes
		// this throw.
		string strAns =
			string.Format( "[LvUpInfo Lv[{0},{1}], SpeicalBonus[{2},{3}], MaxBet[{4},{5}],\nVPReward:{6}, MoneyReward:{7}, CouponID:{8}, Type{9}]",
			               m_iLVAry[ 0 ], m_iLVAry[ 1 ],
			               m_dSpeicalBonusAry[ 0 ], m_dSpeicalBonusAry[ 1 ],
			               m_iMaxBetIDAry[ 0 ], m_iMaxBetIDAry[ 1 ],
			               m_iVPReward, m_dLvUpReward,
			               m_strCouponID, m_LevelUpType
			);
		return strAns;
	}
}

public class BetInfoData {
	public int BetID;
	public int BetValue;
	public BetInfoData() {
		BetID = -1;
		BetValue = -1;
	}
}
