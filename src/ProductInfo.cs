/*
 * Holds one shop product: ids, base, free-rate and total amounts for coins, gems and PK tickets,
 * VIP points, prices, currency, event kind, tag and type. It is filled through the constructor or
 * by SetBaseValues from a JSON product record, then read by the list and weekly pass items to
 * build their labels. PassInfo extends it, and ToString prints a subset for logging.
 */
using UnityEngine;

public class ProductInfo{
	public string 					m_sPayID = string.Empty;
	public string 					m_sProductID = string.Empty;
	public double					m_dBaseCoins, m_dFreeRateCoins, m_dTotalCoins;
	public double 					m_dBaseGems, m_dFreeRateGems, m_dTotalGems;
	public double					m_dBasePKTicket, m_dFreeRatePKTicket, m_dTotalPKTicket;
	public int						m_iBaseVP;
	public double					m_dFreeRateVP;
	public int 						m_iTotalVP;
	public double					m_dPrice, m_dFakePrice;
	public int 						m_iFakeDiscount;
	public double					m_dLocalPrice;
	public string					m_sCurrencySymbol = string.Empty;
	public string    				m_sCurrencyName = string.Empty;
	public string    				m_sLocalCurrencyName = string.Empty;
	public int						m_iBackendID;
	public int						m_iTreasureBoxID;
	public bool						m_bIsTacoPackage, m_bIsLuckyWheel;
	public EventKind				m_EventType = EventKind.None;
	public ProductTag				m_tag = ProductTag.NONE;
	public bool						m_bIsGetStoreInfo;
	public bool						m_bIsLuckyRate;
	public string					m_sFlashSaleID = string.Empty;
	public bool						m_bFreeRateFlag;

	/// <summary>
	/// Starts as Default; nothing in this class assigns it afterwards.
	/// </summary>
	public Type						m_Type = Type.Default;

	public enum EventKind
	{
		None = 0,
		Taco_Pre_First_Purchase = 1,
		Taco_Now_First_Purchase = 2,
		Taco_Pre = 3,
		Taco_Now = 4,
		Lucky_Wheel = 5,
		Flash_Sale = 6,
		ReSale_Coin = 7,
		ReSale_Gem = 8,
		game_level_up = 9,
		vip_level_up = 10,
		birthday = 11,
		week_card = 12,
		Resale_Lucky_Wheel = 13,
	}
			
	/// <summary>
	/// Numbering from -1 gives Coin 0, Gem 1, WeeklyPass 2 and PKTicket 3; ProductListItem uses
	/// these values as indexes into its image array.
	/// </summary>
	public enum Type
	{
		Default = -1,
		Coin,
		Gem,
		WeeklyPass,
		PKTicket,
	}

	public ProductInfo() { }

	/// <summary>
	/// Fills only the coin side and pricing; the gem, PK ticket and base VP fields keep their
	/// defaults.
	/// </summary>
	public ProductInfo(string sPayID, string sProductID, 
		double dBaseCoins, double dFreeRateCoins, double dTotalCoins, 
		string sCurrencySymbol, string sCurrencyName, 
		double dPrice, int iTotalVP, ProductTag tag, 
		bool bLuckyRate, bool bAvailable)
	{
		m_sPayID = sPayID;
		m_sProductID = sProductID;
		m_dBaseCoins = dBaseCoins;
		m_dFreeRateCoins = dFreeRateCoins;
		m_dTotalCoins = dTotalCoins;
		m_sCurrencySymbol = sCurrencySymbol;
		m_sCurrencyName = sCurrencyName;
		m_dPrice = dPrice;
		m_iTotalVP = iTotalVP;
		m_tag = tag;
		m_bIsLuckyRate = bLuckyRate;
	}

	/// <summary>
	/// Needs a non-null record with a product_id key; otherwise it logs and returns with every
	/// field as it was.
	/// </summary>
	public void SetBaseValues(JSON ProductData)
	{
		if(ProductData == null || !ProductData.fields.ContainsKey("product_id"))
		{
			Debug.Log("[ProductInfo] Data is Null or Hasn't 'product_id'.", Debug.PrintLevel.all);
			return;
		}

		m_sPayID = ProductData.ToString("pay_id");
		m_sProductID = ProductData.ToString("product_id");
		// The symbol is fixed to "$" whatever currency_id holds.
		m_sCurrencySymbol = "$";
		m_sCurrencyName = ProductData.ToString("currency_id");
		m_dPrice = ProductData.ToDouble("price");
		// The tag text must name a ProductTag member exactly, since Enum.Parse throws on an
		// unknown name; an absent tag gives NONE.
		m_tag = ProductData["tag"] != null ? (ProductTag)System.Enum.Parse(typeof(ProductTag), ProductData.ToString("tag")) : ProductTag.NONE;
		m_bFreeRateFlag = ProductData["show_free_rate"] != null ? ProductData.ToBoolean("show_free_rate") : false;

		// The item blocks are read only when all three keys exist; otherwise amounts and VIP
		// points keep their previous values.
		if( ProductData.fields.ContainsKey("total_item")
			&& ProductData.fields.ContainsKey("base_item")
			&& ProductData.fields.ContainsKey("free_rate"))
		{
			JSON freerate = (JSON)ProductData["free_rate"];
			JSON totalItem = (JSON)ProductData["total_item"];
			JSON baseItem = (JSON)ProductData["base_item"];

			m_iTotalVP = totalItem.ToInt("vip_point");

			// Coin takes priority: a positive base coin fills the coin fields and skips the ticket
			// branch, so a record with both sets only coins. Ticket amounts go into the gem
			// fields. With neither positive, only m_iTotalVP changes.
			if(baseItem.fields.ContainsKey("coin") && baseItem.ToDouble("coin") > 0)
			{
				m_dBaseCoins = baseItem.ToDouble("coin");
				m_dTotalCoins = totalItem.ToDouble("coin");
				m_dFreeRateCoins = freerate.ToDouble("coin");
			}
			else if (baseItem.fields.ContainsKey("ticket") && baseItem.ToDouble("ticket") > 0)
			{
				m_dBaseGems = baseItem.ToDouble("ticket");
				m_dTotalGems = totalItem.ToDouble("ticket");
				m_dFreeRateGems = freerate.ToDouble("ticket");
			}
		}
	}

	/// <summary>
	/// Labels follow the JSON key names; gem and PK ticket amounts are not printed.
	/// </summary>
	public override string ToString()
	{
		return string.Format(
			"tag.{0} \nflash_sale_id:{1} \nproduct_id:{2} \npay_id:{3} \ncurrency_id:{4} \nprice:{5} \n" +
			"base_item.coin:{6} \nbase_item.vip_point:{7} \nfree_rate.coin:{8} \nfree_rate.vip_point:{9} \n" +
			"total_item.coin:{10} \ntotal_item.vip_point:{11} \nlucky_rate:{12} \nis_get_store_info:{13} \n",
			m_tag, m_sFlashSaleID, m_sProductID, m_sPayID, m_sCurrencyName, m_dPrice,
			m_dBaseCoins, m_iBaseVP, m_dFreeRateCoins, m_dFreeRateVP, m_dTotalCoins, m_iTotalVP, m_bIsLuckyRate, m_bIsGetStoreInfo
		);
	}
}
