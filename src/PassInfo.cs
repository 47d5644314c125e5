/*
 * Describes a weekly pass on top of ProductInfo. SetData fills the shared price, coin and VP
 * fields, ChangeStatus maps a status string to sale or bought, and SetReceivTime turns a server
 * receive timestamp into a local DateTime.
 */
using UnityEngine;

public class PassInfo : ProductInfo
{
	public int SaleType;

	public StatusType Status;

	public double FirstAmontCoin;

	public double FirstAmontGem;

	public float OriginPrice;

	public int RemainingTimes;

	long m_ReceiveTimeStamp;
	public System.DateTime ReceiveTime = System.DateTime.Now;

	public bool IsSaling = true;
	#region 建構子

	public PassInfo()
	{

	}
	#endregion

	/// <summary>
	/// PerDay lands in m_dBaseCoins and Total in m_dTotalCoins, which the weekly pass item shows as
	/// per-day and total amounts.
	/// </summary>
	public void SetData(string ProductID, double PerDay, double Total, float OPrice, double Price, int vp,int Remaining)
	{
		m_sProductID = ProductID;
		m_dBaseCoins = PerDay;
		m_dTotalCoins = Total;
		OriginPrice = OPrice;
		m_dPrice = Price;
		m_iTotalVP = vp;
		RemainingTimes = Remaining;
	}
	#region  轉換狀態
	public enum StatusType
	{
		Product = 0,
		Baught = 1,
	}

	/// <summary>
	/// Matching is exact and case-sensitive; any other string leaves Status unchanged.
	/// </summary>
	public void ChangeStatus(string StatusName)
	{
		if(StatusName.Equals("product"))
			Status = StatusType.Product;
		else if(StatusName.Equals("baught"))
			Status = StatusType.Baught;
	}
	#endregion

	/// <summary>
	/// Shifts the receive stamp by the local clock's offset from the server, plus 3 seconds: local
	/// now 1000, server 990, receive 2000 gives 2013.
	/// </summary>
	public void SetReceivTime(long ReceiveTimeStemp, long ServerTimeStemp)
	{
		long DTimeDiff = (long)BaseFunc.DateTimeConvertToTimeStamp(System.DateTime.Now) - ServerTimeStemp;
		m_ReceiveTimeStamp = ReceiveTimeStemp + DTimeDiff + 3;
		ReceiveTime = BaseFunc.TimeStampConvertToDateTime(m_ReceiveTimeStamp);

	}
}
