/// <summary>
/// Plain data holder for one coupon record: identifiers, amount, limits and key counters, all
/// public fields with no behaviour.
/// </summary>
public class CouponInfo
{
	public enum CouponType
	{
		NON          = 0,
		BigWin       = 1,
		MegaWin      = 2,
		SuperWin     = 3,
		BonusEnd     = 4,
		FreeSpin     = 5,
		Levelup      = 6,
		SuperBonus   = 7,
		LightWin     = 8,
		SmallWin     = 9,
	}

	public string strShareID = string.Empty;
	public string strCouponID = string.Empty;
	public double dCouponAmount;
	public int iCouponLimited;
	public int iType;
	public int iReceiveKeyNum;
	public int iTotalbetGate = 10000;
	public int iReachLimit;
	public int iCurrentKeys;
	public int iMaxKeys;

	/// <summary>
	/// Resets every field to the same values as the field initializers, so a new coupon starts with
	/// empty IDs, zero counters and a total-bet gate of 10000.
	/// </summary>
	public CouponInfo ()
	{
		strShareID = string.Empty;
		strCouponID = string.Empty;
		dCouponAmount = 0;
		iCouponLimited = 0;
		iType = 0;
		iReceiveKeyNum = 0;
		iTotalbetGate = 10000;
		iReachLimit = 0;
		iCurrentKeys = 0;
		iMaxKeys = 0;
	}
}
