/*
 * Shows one coin or gem product row in the purchase list. SetProductContent fills the labels and
 * shows the matching image and best tag, Reset hides them again each time the object is enabled,
 * and the buy button passes the stored id back to PurchaseUICtrl.
 */
using UnityEngine;

public class ProductListItem : MonoBehaviour 
{
	public GameObject BackgroundObj;
	public GameObject[] ProductImg;
	public UILabel ProductAmount;
	public GameObject RateFlagObj;
	public UILabel RateFlagNum;
	public UILabel VPNum;
	public TweenAlpha[] BestFlagObj = null;
	public UILabel ProductPrice;

	public PurchaseUICtrl m_purchaseUICtrl;
	public int m_iProductID = -1;

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		Reset();
	}

	public void Reset()
	{
		foreach(GameObject item in ProductImg)
			item.SetActive(false);
		// A near-zero duration and delay make the reverse play finish almost at once, hiding any
		// tag shown earlier.
		foreach (TweenAlpha bestflag in BestFlagObj)
		{
			bestflag.duration = 0.0001f;
			bestflag.delay = 0.0001f;
			bestflag.PlayReverse();
		}
		// -1 marks an item that has no product set.
		m_iProductID = -1;
	}

	public void SetProductContent(ProductInfo data, ProductInfo.Type type, int id)
	{
		gameObject.SetActive(true);
		// The type's value picks the image (Coin 0, Gem 1), so type must not be Default (-1).
		ProductImg[(int)type].SetActive(true);

		RateFlagObj.SetActive(data.m_bFreeRateFlag);
		RateFlagNum.text = (type == ProductInfo.Type.Gem ? data.m_dFreeRateGems.ToString() : data.m_dFreeRateCoins.ToString()) + "%";
		VPNum.text = data.m_iTotalVP.ToString() + " VP";

		ShowBestTag(data.m_tag);

		ProductPrice.text = "$ " + data.m_dPrice.ToString();
		
		// Only Coin (0) shows the coin total; every other type shows m_dTotalGems.
		ProductAmount.text = ((int)type == 0 ? data.m_dTotalCoins.ToString("N0") : data.m_dTotalGems.ToString("N0"));
		
		m_iProductID = id;
	}

	public void SetBackgroundEnable(bool Enable)
	{
		BackgroundObj.SetActive(Enable);
	}

	public void OnBuyBtnClicked()
	{
		m_purchaseUICtrl.BuyProductHandler(m_iProductID);
	}

	void ShowBestTag(ProductTag tag)
	{
		if(tag != ProductTag.NONE)
		{
			// The tag's numeric value indexes BestFlagObj, so the array order must follow
			// ProductTag.
			BestFlagObj[(int)tag].duration = 1.5f;
			BestFlagObj[(int)tag].delay = 0.1f;
			BestFlagObj[(int)tag].gameObject.SetActive(true);
			BestFlagObj[(int)tag].PlayForward();
		}
	}
}
