/*
 * Singleton that reads a link-reward ID and a coupon from AndroidStub during Init, keeps them as
 * LinkRewardData and CouponData, and forwards event and user-ID calls to AndroidStub. Init must
 * run before the Get and exist methods report anything, because both objects start with -1 and
 * empty-string defaults. Each Clear method replaces the stored object with a fresh default and
 * also calls the matching AndroidStub reset.
 */
using UnityEngine;
using System;

public class ExternalCall
{
	private CouponData m_couponData = new CouponData();
	private LinkRewardData m_linkrewardData = new LinkRewardData();
		
	public ExternalCall()
	{
		
	}
	
	private static ExternalCall _instance = new ExternalCall();
	public static ExternalCall Instance
	{
		get
		{
			return _instance;
		}
	}
	
	//*************************  ARK LinkReward  *************************
	private static string _getLinkRewardID() 
	{
		return AndroidStub.Instance.getSnID();
	}
	
	private static void _clearLinkRewardID() 
	{
		AndroidStub.Instance.setSnInit();
	}
	
	//*************************  Coupon  *************************
	private static string _getCouponStr()
	{
		return AndroidStub.Instance.getCouponStr();
	}
	
	private static void _clearCouponStr()
	{
			AndroidStub.Instance.setCouponStrInit();
	}
	
	//*************************  Flurry  *************************
	private static void _sendflurryEvent(string sEvent) 
	{
		AndroidStub.Instance.sendFlurryEvent(sEvent);
	}
	
	private static void _sendflurryEventWithParams(string sEvent, string sKey, string sValue) 
	{
		AndroidStub.Instance.sendFlurryEventWithParamas(sEvent, sKey, sValue);
	}
	
	//*************************  AppsFlyer Delegate  *************************
	private static void _setAppsFlyerUserID(string sAutoID) 
	{
		AndroidStub.Instance.setAppsFlyerUserID(sAutoID);
	}

	
	
	public void Init()
	{
		Debug.Log("ExternalCall Init", Debug.PrintLevel.all);
		try
		{
			string sLinkRewardID = _getLinkRewardID();
			if (!string.IsNullOrEmpty(sLinkRewardID))
			{
				Debug.Log("sLinkRewardID: " + sLinkRewardID, Debug.PrintLevel.all);
				// Convert.ToInt32 throws on a non-numeric ID; the catch below then logs it, and
				// coupon parsing is skipped because it comes after this step.
				m_linkrewardData.reward_id = Convert.ToInt32(sLinkRewardID);
			}
			
			string sCoupon = _getCouponStr();
			if (!string.IsNullOrEmpty(sCoupon))
			{
				Debug.Log("sCoupon: " + sCoupon, Debug.PrintLevel.all);
				char[] charSeparators = new char[] {','};
				// The coupon arrives as four comma-separated fields in the order limit, amount,
				// type, ID; e.g. "3,1.5,2,AB" gives limited_times 3, amount 1.5, type 2 and
				// coupon_id "AB". Fewer than four fields or a bad number throws, and any fields
				// assigned before the failure keep their new values.
				string[] split = sCoupon.Split(charSeparators);
                m_couponData.limited_times = Convert.ToInt32(split[0]);
                m_couponData.amount = Convert.ToDouble(split[1]);
                m_couponData.type = Convert.ToInt32(split[2]);
                m_couponData.coupon_id = Convert.ToString(split[3]);
			}

		}
		catch(Exception ex)
		{
			Debug.LogError(ex.Message);
			Debug.LogError(ex.StackTrace);
		}

	}
	
	//*************************ARK LinkReward************************* 
	public bool GetLinkRewardExist()
	{
		// A reward_id of -1 is the LinkRewardData default, so any parsed ID other than -1 counts
		// as present.
		return m_linkrewardData.reward_id != -1;
	}
	
	public LinkRewardData GetLinkReward() {
		return m_linkrewardData;	
	}
	
	public void ClearLinkRewardData()
	{
		m_linkrewardData = new LinkRewardData();
		_clearLinkRewardID();
	}
	
	//*************************Coupon************************* 
	public bool getCouponExist() {
		// A coupon counts as present only when its ID is non-empty; the numeric fields are not
		// checked.
		return (!string.IsNullOrEmpty(m_couponData.coupon_id));
	}
	
	public CouponData getCoupon() {
		return m_couponData;
	}
	
	public void ClearCouponData()
	{
		m_couponData = new CouponData();
		_clearCouponStr();
	}
	
	//*************************Flurry*************************
	public void sendEvent(string sEvent) 
	{
		_sendflurryEvent(sEvent);
	}
	
	public void sendEventWithParams(string sEvent, string sKey, string sValue) 
	{
		_sendflurryEventWithParams(sEvent, sKey, sValue);
	}
	
	//*************************AppsFlyer Delegate*************************
	public void setAppsFlyerUserID(string sAutoID) 
	{
		_setAppsFlyerUserID(sAutoID);
	}
	
}

public class LinkRewardData
{
    public int reward_id = -1;
    
	public LinkRewardData() {
		
	}
}

public class CouponData
{
    public int limited_times = -1;
    public double amount = -1.0;
    public int type = -1;
    public string coupon_id = string.Empty;
    
	public CouponData() {

	}
	
	public override string ToString()
	{
		// Produces the same comma order that ExternalCall.Init parses, so a default object prints
		// as "-1,-1,-1," with an empty ID.
		return (String.Format("{0},{1},{2},{3}", limited_times, amount, type, coupon_id));
	}
}
