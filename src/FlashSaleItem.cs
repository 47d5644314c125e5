/*
 * Shows one flash-sale layout. SetContent writes each product's amounts, VP, price and optional
 * crossed-out price into the label slot with the same index, wires each buy button to its product
 * index, and starts a countdown from left_time. Update then refreshes the remaining time and, when
 * it runs out, force-closes the owning FlashSalePage. A buy click passes its index to
 * FlashSalePage.BuyProductHandler, but only while the page's shared static state allows buying.
 */
using System;
using UnityEngine;

public class FlashSaleItem : MonoBehaviour
{
    public FlashSalePage m_FlashSalePage;
    public NGUISpriteChange[] ProductSymbol;
    public UILabel[] CoinLabel;
    public UILabel[] GemLabel;
    public UILabel[] VPLabel;
    public UILabel[] SaleLabel;
    public UILabel[] FakeOriSaleLabel;
    public UILabel[] FakeCurSaleLabel;
    public UILabel[] FakeDiscountLabel; // 假折扣
    public UIFont   m_FakeDiscountUIFontCHT; // 假折扣字型
    public UIFont   m_FakeDiscountUIFontUS;  // 假折扣字型
    public GameObject m_DiscountTitle; // 折扣標題
    public UILabel LeftLabel;
    public UILabel TimeLabel;
    public UIButton[] BuyItemButtons;
    public TweenScale[] BuyBtnTweenScale;
    public GameObject DefaultProductBG;

    /// <summary>
    /// The moment the countdown reaches zero; the label shows how far away it is from now.
    /// </summary>
    private System.DateTime m_CountDownDt;
    private FlashSaleInfo m_flashSaleInfo;    // flashsale event detail
    private Timer m_Timer = new Timer();
    private Timer m_TweenTimer = new Timer();
    /// <summary>
    /// Starts true, so Update shows no time until SetContent has set a deadline. It is set true
    /// again once time runs out, which stops further ticks.
    /// </summary>
    private bool m_bIsTimeEnd = true;

    private void Start()
    {
    }

    /// <summary>
    /// The countdown refresh depends on m_Timer and the buy-button pulse on m_TweenTimer, so the
    /// two run on separate intervals.
    /// </summary>
    private void Update()
    {
        if (m_Timer.IsAbove(1.0f, true))
        {
            if (false == m_bIsTimeEnd)
            {
                UpdateTimeLabel();
            }
        }

        if (m_TweenTimer.IsAbove(2.0f, true))
        {
            PlayBuyBtnTween();
        }
    }

    private void PlayBuyBtnTween()
    {
        foreach (TweenScale tween in BuyBtnTweenScale)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    private void UpdateTimeLabel()
    {
        // For Flash_Sale events the deadline is rebuilt from left_time on every tick, and any
        // value under one second becomes zero. For example, left_time 0.4 gives a deadline of now,
        // so the else branch below ends the sale.
        if ((m_flashSaleInfo != null) && (m_flashSaleInfo.m_EventType == ProductInfo.EventKind.Flash_Sale))
        {
            m_CountDownDt = DateTime.Now.AddSeconds((m_flashSaleInfo.left_time < 1.0f) ? 0.0f : m_flashSaleInfo.left_time);
        }

        System.TimeSpan TimeDifference = m_CountDownDt.Subtract(DateTime.Now);

        if (TimeDifference.TotalSeconds > 0.0d)
        {
            TimeLabel.gameObject.SetActive(true);
            TimeLabel.text = BaseFunc.getTimeString((float)TimeDifference.TotalSeconds);
        }
        else
        {
            m_bIsTimeEnd = true; // Timesup!
            TimeLabel.text = "0:00:00";
            
            // Timesup 就自動關閉 FS 頁面
            m_FlashSalePage.CloseBtnClicked(true);
        }
    }

    /// <summary>
    /// Fills slot i of every label and button array from product i, so each array the loop touches
    /// needs at least as many entries as product_content. A null info or product list leaves the
    /// item untouched and starts no countdown.
    /// </summary>
    public void SetContent(FlashSaleInfo flashSaleInfo, FlashSalePage.ProductType productType)
    {
        m_flashSaleInfo = flashSaleInfo;

        if (m_flashSaleInfo == null)
        {
            return;
        }

        if (flashSaleInfo.product_content == null)
        {
            return;
        }

        for (int i = 0; i < flashSaleInfo.product_content.Length; ++i)
        {
            switch (productType)
            {
                case FlashSalePage.ProductType.COIN:
                    {
                        ProductSymbol[i].ChangeSprite(0);
                        CoinLabel[i].text = flashSaleInfo.product_content[i].m_dTotalCoins.ToString("N0");
                        break;
                    }

                case FlashSalePage.ProductType.GEM:
                    {
                        ProductSymbol[i].ChangeSprite(1);
                        GemLabel[i].text = flashSaleInfo.product_content[i].m_dTotalGems.ToString("N0");
                        break;
                    }

                case FlashSalePage.ProductType.BOTH:
                    {
                        CoinLabel[i].text = flashSaleInfo.product_content[i].m_dTotalCoins.ToString("N0");
                        GemLabel[i].text = flashSaleInfo.product_content[i].m_dTotalGems.ToString("N0");
                        break;
                    }
            }

            VPLabel[i].text = "VP" + flashSaleInfo.product_content[i].m_iTotalVP;
            SaleLabel[i].text = "USD " + flashSaleInfo.product_content[i].m_dPrice;

            // 有假折扣
            if ((FakeOriSaleLabel.Length > i) && SaleLabel[i] != null && (flashSaleInfo.product_content[i].m_dFakePrice > 0))
            {
                FakeOriSaleLabel[i].text = "$" + flashSaleInfo.product_content[i].m_dFakePrice;

                m_DiscountTitle.SetActive(true);
                FakeCurSaleLabel[i].text = "$" + flashSaleInfo.product_content[i].m_dPrice;
                
                // UI 配置設定
                if ((DeviceInformation.Languages(true) == "zh-Hant") || (DeviceInformation.Languages(true) == "zh-Hans"))
                {
                    // 中文折扣
                    FakeDiscountLabel[i].bitmapFont = m_FakeDiscountUIFontCHT;
                    FakeDiscountLabel[i].fontSize = 101;
                    FakeDiscountLabel[i].text = flashSaleInfo.product_content[i].m_iFakeDiscount.ToString();

                    // 顯示位置調整
                    FakeDiscountLabel[i].gameObject.transform.localPosition = new Vector2(-211, 300);
                    
                    // 原價黑底框 va 原價, 回與折扣一併下移
                    FakeOriSaleLabel[i].gameObject.transform.parent.gameObject.transform.localPosition = Vector2.zero;
                }
                else
                {
                    // 美式折扣
                    FakeDiscountLabel[i].bitmapFont = m_FakeDiscountUIFontUS;
                    FakeDiscountLabel[i].fontSize = 80;
                    // Outside Chinese the label shows the reduction rather than the stored value:
                    // m_iFakeDiscount 80 gives 100 - 80 = 20 and the text "20%", while the Chinese
                    // branch above prints 80 as is.
                    FakeDiscountLabel[i].text = (100 - flashSaleInfo.product_content[i].m_iFakeDiscount).ToString() + "%";

                    // 顯示位置調整
                    FakeDiscountLabel[i].gameObject.transform.localPosition = new Vector2(-148, 319);

                    // 原價黑底框 va 原價, 回與折扣一併下移
                    FakeOriSaleLabel[i].gameObject.transform.parent.gameObject.transform.localPosition = new Vector2(58, -41);
                }
            }

            if (BuyItemButtons[i] != null)
            {
                UIButtonEventSender ItemButtonEvent = UIButtonEventSender.AddTo(BuyItemButtons[i].gameObject, this.OnBuyButtonClick);
                // The button ID is the product index, which OnBuyButtonClick reads back to tell
                // the page which product to buy.
                ItemButtonEvent.ID = i;
            }
        } //<<--for

        // A positive total_number takes precedence over left_number. For example, left_number 3
        // with total_number 10 shows 10, and zero in both leaves the label empty.
        int iCountDown = flashSaleInfo.left_number;
        if (flashSaleInfo.total_number > 0)
        {
            iCountDown = flashSaleInfo.total_number;
        }

        if (iCountDown > 0)
        {
            LeftLabel.text = MultLang.GetText(Txt.FLASH_SALE_LEFT) + ": " + iCountDown;
        }
        else
        {
            LeftLabel.text = string.Empty;
        }
        // The deadline is set and the end flag cleared only after the content is filled, so the
        // countdown starts from here.
        m_CountDownDt = DateTime.Now.AddSeconds(flashSaleInfo.left_time);
        m_bIsTimeEnd = false;
        m_Timer.Reset();
    }
    
    // 沒有傳來兩個商品就顯示預設物品 BG
    public void ShowDefaultProductBg()
    {
        if (DefaultProductBG != null) DefaultProductBG.SetActive(true);
        if (m_DiscountTitle  != null) m_DiscountTitle.SetActive(false);
    }

    private void OnBuyButtonClick(object o, EventArgs arg)
    {
        // Clicks count only while the page is idle or showing its close button. During loading, or
        // while an order waits in WAITFOR_BUYCOMPLETE, they are dropped, so no second order starts
        // while one is pending.
        if (FlashSalePage.StateNow != FlashSalePage.States.IDLE && 
             FlashSalePage.StateNow != FlashSalePage.States.SHOW_CLOSE_BTN )
        {
            return;
        }

        UIButtonEventSender.OnTriggerArgs ue = arg as UIButtonEventSender.OnTriggerArgs;

        if (ue == null)
        {
            Debug.LogError("[OnBuyButtonClick]  UIButtonEventSender ue = e as UIButtonEventSender; ue == null");
            return;
        }

        int Index = ue.ID;
        UIButton[] btns = BuyItemButtons;

        // An ID past the button array has no matching product slot, so the click is logged and
        // ignored.
        if (Index >= btns.Length)
        {
            Debug.LogError(string.Format("[OnBuyButtonClick]  index:{0} >= btns.Length:{1}", Index, btns.Length));
            return;
        }

        m_FlashSalePage.BuyProductHandler(Index);
    }
}
