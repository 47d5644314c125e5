/*
 * Holds the client state of a lucky-wheel purchase: the per-slot rates and view names, the hit
 * slot, the product to buy, and a separate resale offer. Server JSON enters through
 * SetRotaryInitData, SetRotaryResultData and SetRotaryResaleData. The first two share
 * HandleWheelMap to fill the slot lists, and they move the step to INIT or RESULT, which HasData,
 * IsInit and IsResult report. The resale parser only touches m_ResaleInfo and never changes the
 * step. Reset returns to IDLE and clears the lists, which otherwise keep growing because
 * HandleWheelMap only appends.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotaryData
{
	public enum STEP
    {
        INIT, RESULT, IDLE
    };
    public enum SpecialViewType //扭蛋機特殊版特效。Normal是一般。
    {
        Normal = 0,
        Special = 1
    };
	/// <summary>
	/// Rate per wheel slot, kept index-aligned with m_ViewList; HandleWheelMap fills both together.
	/// </summary>
	public List<float> m_RateList = new List<float>();
    public List<string> m_ViewList = new List<string>();
    public int m_iHitIndex = 0;
	public float m_fMaxRate = 0f;
    /// <summary>
    /// Chooses which right-side controller RotaryMainCtrl.Init shows, because the enum's integer
    /// value is used as the array index.
    /// </summary>
    public SpecialViewType m_SpecialViewType = SpecialViewType.Normal;

    /// <summary>
    /// Only SetRotaryResultData fills this, and only when the result carries item_sum_up; it then
    /// holds the single base item while m_Product holds the summed totals.
    /// </summary>
    private ProductInfo m_BaseProduct = new ProductInfo();
    private ProductInfo m_Product = new ProductInfo();
    private STEP m_step = STEP.IDLE;
    private FlashSaleInfo m_ResaleInfo = new FlashSaleInfo(ProductInfo.EventKind.Resale_Lucky_Wheel);
    
    public RotaryData()
    {}

    public bool HasData()
    {
        return (m_step == STEP.INIT || m_step == STEP.RESULT);
    }
    public bool IsInit()
    {
        return (m_step == STEP.INIT);
    }
    public bool IsResult()
    {
        return (m_step == STEP.RESULT);
    }

    public ProductInfo GetProduct()
    {
        return m_Product;
    }
    public ProductInfo GetBaseProduct()
    {
        return m_BaseProduct;
    }

    public FlashSaleInfo GetResaleInfo()
    {
        return m_ResaleInfo;
    }
    /// <summary>
    /// Replaces m_Product with a fresh instance but leaves m_BaseProduct, m_SpecialViewType and the
    /// resale info as they are.
    /// </summary>
    public void Reset()
    {
        m_RateList.Clear();
        m_ViewList.Clear();
        m_iHitIndex = 0;
        m_fMaxRate = 0;
        m_Product = new ProductInfo();
        m_step = STEP.IDLE;
    }
    public void SetRotaryInitData(JSON dataJS)
	{
        if (dataJS == null) return;
        Debug.Log("SetRouletteInitData: " + dataJS.serialized, Debug.PrintLevel.all);
        // Payloads for any other event are ignored, leaving the step and all data unchanged.
        if (dataJS.ToString("event") != "lucky_wheel") return;

        HandleWheelMap(dataJS.ToArray<JSON>("wheel_map"));
        m_fMaxRate = dataJS.ToFloat("max_rate");
        m_iHitIndex = dataJS.ToInt("hit_index");
        // The integer is cast straight to the enum; a missing key falls back to Normal.
        m_SpecialViewType = (dataJS.fields.ContainsKey("special_view")) ? (SpecialViewType)dataJS.ToInt("special_view") : SpecialViewType.Normal; //要類轉型

        JSON baseJS = dataJS.ToJSON("base_item");
        // Writes into the existing m_Product, so any field not set here keeps its earlier value
        // unless Reset ran first.
        m_Product.m_dBaseCoins = baseJS.ToDouble("coin");
        m_Product.m_dBaseGems = baseJS.ToDouble("ticket");
        m_Product.m_iBaseVP = baseJS.ToInt("vip_point");
        m_Product.m_sProductID = dataJS.ToString("product_id");
        m_Product.m_sPayID = dataJS.ToString("pay_id");
        m_Product.m_sFlashSaleID = dataJS.ToString("flash_sale_id");
        m_Product.m_sCurrencyName = dataJS.ToString("currency_id");
        m_Product.m_dPrice = dataJS.ToDouble("price");
        m_Product.m_bIsLuckyWheel = true;

        m_Product.m_EventType = ProductInfo.EventKind.Lucky_Wheel;

        Debug.LogError("SetRouletteInitData m_Product: " + m_Product.ToString());
        // The step moves to INIT only after every field above has been read.
        m_step = STEP.INIT;

        Debug.LogError("SetRouletteInitData - end");
    }

    public void SetRotaryResaleData(JSON dataJS)
    {
        // Disabled up front so that a null payload, a different event, or a parse failure all
        // leave the offer switched off.
        m_ResaleInfo.enable = false;

        if (dataJS == null) return;
        Debug.Log("SetRotaryResaleData: " + dataJS.serialized, Debug.PrintLevel.all);
        if (dataJS.ToString("event") != "resale_lucky_wheel") return;

        // new data
        try
        {
            m_ResaleInfo.m_EventType = ProductInfo.EventKind.Resale_Lucky_Wheel;
            m_ResaleInfo.ad_pic_url = dataJS.ToString("ad_pic_url");

            m_ResaleInfo.left_time = dataJS.ToFloat("left_time");
            m_ResaleInfo.left_number = dataJS.ToInt("left_number");
            m_ResaleInfo.total_number = dataJS.ToInt("total_number");

            ProductInfo _productInfo = new ProductInfo();

            JSON JSitem = dataJS.ToJSON("base_item");

            // 特賣扭蛋對應 product 的值
            _productInfo.m_dTotalCoins = JSitem.ToDouble("coin");
            _productInfo.m_dTotalGems = JSitem.ToDouble("ticket");
            _productInfo.m_iTotalVP = JSitem.ToInt("vip_point");
            _productInfo.m_sProductID = dataJS.ToString("product_id");
            _productInfo.m_sPayID = dataJS.ToString("pay_id");
            _productInfo.m_sFlashSaleID = dataJS.ToString("flash_sale_id");
            _productInfo.m_sCurrencyName = dataJS.ToString("currency_id");
            _productInfo.m_dPrice = dataJS.ToDouble("price");
            _productInfo.m_dFakePrice = dataJS.ToDouble("fake_price");
            _productInfo.m_iFakeDiscount = dataJS.ToInt("fake_discount");

            // 特賣扭蛋只會有一個
            m_ResaleInfo.product_content = new ProductInfo[1];
            // Exactly one product is stored, at index 0.
            m_ResaleInfo.product_content[0] = _productInfo;

            m_ResaleInfo.m_isGetData = true;

        }
        catch (System.Exception e)
        {
            m_ResaleInfo.m_isGetData = false;
            m_ResaleInfo.enable = false;

            Debug.LogError("SetRotaryResaleData Error!! " + e.ToString());
            return;
        }

        // Runs only after a successful parse, since the catch returns early; the offer then ends
        // enabled and marked as having data.
        m_ResaleInfo.enable = true;
        m_ResaleInfo.m_isGetData = true;


        Debug.Log("SetRotaryResaleData - end", Debug.PrintLevel.all);
    }



    public void SetRotaryResultData(JSON dataJS)
    {
        if (dataJS == null) return;
        // A payload without hit_index is not treated as a result and changes nothing.
        if (!dataJS.fields.ContainsKey("hit_index")) return;
        
        HandleWheelMap(dataJS.ToArray<JSON>("wheel_map"));
        m_fMaxRate = dataJS.ToFloat("max_rate");
        m_iHitIndex = dataJS.ToInt("hit_index");

        m_SpecialViewType = (dataJS.fields.ContainsKey("special_view")) ? (SpecialViewType)dataJS.ToInt("special_view") : SpecialViewType.Normal; //要類轉型

        // With item_sum_up present, m_Product gets the summed rewards and m_BaseProduct gets the
        // base item; otherwise m_Product gets the base item and m_BaseProduct is left untouched.
        if (dataJS.fields.ContainsKey("item_sum_up"))
        {
            JSON sumUpJS = dataJS.ToJSON("item_sum_up");
            m_Product.m_dBaseCoins = sumUpJS.ToDouble("coin");
            m_Product.m_dBaseGems = sumUpJS.ToDouble("ticket");
            m_Product.m_iBaseVP = sumUpJS.ToInt("vip_point");
            JSON baseJS = dataJS.ToJSON("base_item");
            m_BaseProduct.m_dBaseCoins = baseJS.ToDouble("coin");
            m_BaseProduct.m_dBaseGems = baseJS.ToDouble("ticket");
            m_BaseProduct.m_iBaseVP = baseJS.ToInt("vip_point");
            
        }
        else
        {
            JSON baseJS = dataJS.ToJSON("base_item");
            m_Product.m_dBaseCoins = baseJS.ToDouble("coin");
            m_Product.m_dBaseGems = baseJS.ToDouble("ticket");
            m_Product.m_iBaseVP = baseJS.ToInt("vip_point");
        }

        m_Product.m_sProductID = dataJS.ToString("product_id");
        m_Product.m_sPayID = dataJS.ToString("pay_id");
        m_Product.m_sFlashSaleID = dataJS.ToString("flash_sale_id");
        m_Product.m_sCurrencyName = dataJS.ToString("currency_id");
        m_Product.m_dPrice = dataJS.ToDouble("price");
        m_Product.m_bIsLuckyWheel = true;

        m_Product.m_EventType = ProductInfo.EventKind.Lucky_Wheel;

        m_step = STEP.RESULT;
    }



    /// <summary>
    /// Appends one rate and one view per entry, so index i in both lists describes the same slot.
    /// For example, [{rate:2},{rate:5,view:"gold"}] appends rates [2,5] and views
    /// ["normal","gold"].
    /// </summary>
    private void HandleWheelMap(JSON[] wheelJS)
    {
        for (int i = 0; i < wheelJS.Length; i++)
        {
            float _rate = wheelJS[i].ToFloat("rate");
            string _view = (wheelJS[i].fields.ContainsKey("view")) ? wheelJS[i].ToString("view") : "normal";
            m_RateList.Add(_rate);
            m_ViewList.Add(_view);
        }
    }

}
