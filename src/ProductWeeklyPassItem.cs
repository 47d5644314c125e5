/*
 * Shows one weekly pass entry in either a sale or a collect layout, chosen by PassInfo.Status in
 * SetProductContent. For a bought pass, Update counts down to ReceiveTime each frame and raises a
 * times-up notice at zero. m_IsStopCheckReceiveTime gates that countdown, and Update re-arms it
 * only while LobbyHostAgent reports nothing shown in front. Each notice goes to its assigned
 * Action, or else through SendMessageUpwards with ListID.
 */
using System;
using UnityEngine;

public class ProductWeeklyPassItem : MonoBehaviour 
{
	[SerializeField]
	GameObject m_SaleRoot;
	[SerializeField]
	GameObject m_CollectRoot;

	#region Sale Object
	[Header("Sale Object")]
	[SerializeField]
	UILabel m_AmountPerDayOnSale;
	[SerializeField]
	UILabel m_AmoutTotalLabel;
	[SerializeField]
	UILabel m_OriginPriceLabel;
	[SerializeField]
	UILabel m_NowPriceLabel;
	[SerializeField]
	UILabel m_VPLabel;
	[SerializeField]
	BoxCollider m_BuyButton;
	#endregion

	#region Collect Object
	[Header("Collect Object")]
	[SerializeField]
	UILabel m_AmountPerDayOnCollect;
	[SerializeField]
	UILabel m_RemainingTimesLabel;
	[SerializeField]
	UILabel m_ReceiveTimeLabel;
	#endregion

	/// <summary>
	/// m_DistanceTime is the remaining time from the last ShowReceiveTime, clamped at zero; Update
	/// reads it to decide whether to resume.
	/// </summary>
	DateTime 	m_ReceiveTime;
	TimeSpan 	m_DistanceTime;

	[NonSerialized]
	public PassInfo.StatusType Status = PassInfo.StatusType.Product;

	[NonSerialized]
	public int ListID = -1;

	/// <summary>
	/// True pauses the countdown; it is set on Start, on each SetProductContent and once time is
	/// up.
	/// </summary>
	bool m_IsStopCheckReceiveTime = false;

	#region 事件 
	public Action<int> Event_BuyProduct;
	public Action<int> Event_TimesUp;
	public Action<int> Event_TimesEnd;
	#endregion

	void Start()
	{
		m_IsStopCheckReceiveTime = true;
	}
	// Update is called once per frame
	void Update () 
	{
		// The countdown runs only for a bought pass that is not paused.
		if(Status == PassInfo.StatusType.Baught
			&& !m_IsStopCheckReceiveTime)
		{
			ShowReceiveTime();
			CheckReceiveTime();
		}
		else if(m_IsStopCheckReceiveTime
			&& (Status != PassInfo.StatusType.Baught || m_DistanceTime.TotalSeconds > 0)
			&& LobbyHostAgent.Instance != null
			&& !LobbyHostAgent.Instance.GetIsSomethingShowInFront())
		{
			m_IsStopCheckReceiveTime = false;
		}
	}

	public void Reset()
	{
		TigerCtrl.ShowGameObject(m_SaleRoot, false);
		TigerCtrl.ShowGameObject(m_CollectRoot, false);
	}

	public void SetProductContent(PassInfo Info, ProductInfo.Type Type, int id)
	{
		// Pausing first means a bought pass resumes only through CheckReceiveTimeOnFirstTime when
		// time remains.
		m_IsStopCheckReceiveTime = true;

		Status = Info.Status;
		ListID = id;
		switch (Status)
		{
		case PassInfo.StatusType.Product:
			TigerCtrl.ShowGameObject(m_SaleRoot, true);
			m_AmountPerDayOnSale.text = Info.m_dBaseCoins.ToString("N0");
			m_AmoutTotalLabel.text = Info.m_dTotalCoins.ToString("N0");
			// Prices show two decimals: 4.5 becomes "$ 4.50".
			m_OriginPriceLabel.text = "$ " + Info.OriginPrice.ToString("0.00");
			m_NowPriceLabel.text = "$ " + Info.m_dPrice.ToString("0.00");
			m_VPLabel.text = Info.m_iTotalVP + " VP";
			m_BuyButton.enabled = Info.IsSaling;
			m_IsStopCheckReceiveTime = true;
			break;
		case PassInfo.StatusType.Baught:
			TigerCtrl.ShowGameObject(m_CollectRoot, true);
			m_AmountPerDayOnCollect.text = Info.m_dBaseCoins.ToString("N0");
			// ShowReceiveTime subtracts UTC now from this value, so ReceiveTime is read as UTC.
			m_ReceiveTime = Info.ReceiveTime;
			ShowReceiveTime();
			// A pass already due on first display raises the times-end notice instead of times-up,
			// and the countdown stays paused.
			CheckReceiveTimeOnFirstTime();
			m_RemainingTimesLabel.text = Info.RemainingTimes.ToString();
				break;
		}
	}
		
	void ShowReceiveTime()
	{
		m_DistanceTime = m_ReceiveTime - DateTime.Now.ToUniversalTime();
		
		if(m_DistanceTime.TotalSeconds < 0)
		{
			m_DistanceTime = new TimeSpan(0L);
		}
		
		// Days fold into hours, so the label can pass 24: 1 day 2 h 5 min 9 s shows "26:05:09".
		int TimeH = m_DistanceTime.Hours + m_DistanceTime.Days*24;
		int TimeM = m_DistanceTime.Minutes;
		int TimeS = m_DistanceTime.Seconds;
		
		m_ReceiveTimeLabel.text = TimeH.ToString("00") + ":" + TimeM.ToString("00") + ":" + TimeS.ToString("00");
	}

	void CheckReceiveTime()
	{
		if(m_DistanceTime.TotalSeconds <= 0)
		{
			m_IsStopCheckReceiveTime = true;
			OnTimesUp();
		}
	}

	void CheckReceiveTimeOnFirstTime()
	{
		if(m_DistanceTime.TotalSeconds <= 0)
		{
			OnFirstTimeEnd();
		}
		else
		{
			m_IsStopCheckReceiveTime = false;
		}
	}

	#region Buttons Event
	/// <summary>
	/// Without a listener it sends OnBuyClick upwards, and no receiver is required.
	/// </summary>
	public void OnBuy()
	{
		if(Event_BuyProduct != null)
			Event_BuyProduct(ListID);
		else
			SendMessageUpwards("OnBuyClick", ListID, SendMessageOptions.DontRequireReceiver);
	}

	void OnTimesUp()
	{
		if(Event_TimesUp != null)
			Event_TimesUp(ListID);
		else
			SendMessageUpwards("OnProductCollectTimesUp", ListID, SendMessageOptions.DontRequireReceiver);
	}

	void OnFirstTimeEnd()
	{
		if(Event_TimesEnd != null)
			Event_TimesEnd(ListID);
		else
			SendMessageUpwards("OnProductCollectTimesEnd", ListID, SendMessageOptions.DontRequireReceiver);
	}
	#endregion
}
