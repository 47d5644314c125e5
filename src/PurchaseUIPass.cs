/*
 * Shows weekly and period passes by matching item i to the pass whose SaleType is i + 1, and hides
 * items with no match. Item events are subscribed in Init, which Start calls, and removed in
 * OnDestroy. Each event calls back into PurchaseUICtrl to buy, reload the weekly list or request
 * period info.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class PurchaseUIPass : PurchaseUIPage 
{
    [SerializeField]
    private PurchaseUICtrl m_PurchaseCtrl;

    [SerializeField]
    private UIGrid m_ListRoot;

    [SerializeField]
    private ProductWeeklyPassItem[] m_ItemList;

    private void Start()
    {
        gameObject.SetActive(true);
        Init();
    }

    private void OnDestroy()
    {
        for (int i = 0, j = m_ItemList.Length; i < j; i++)
        {
            m_ItemList[i].Event_BuyProduct -= OnBuyClick;
            m_ItemList[i].Event_TimesUp -= OnProductCollectTimesUp;
            m_ItemList[i].Event_TimesEnd -= OnProductCollectTimesEnd;
        }
    }

    public override void Init()
    {
        for (int i = 0, j = m_ItemList.Length; i < j; i++)
        {
            m_ItemList[i].Event_BuyProduct += OnBuyClick;
            m_ItemList[i].Event_TimesUp += OnProductCollectTimesUp;
            m_ItemList[i].Event_TimesEnd += OnProductCollectTimesEnd;
        }
    }

    private void OnBuyClick(int ProductID)
    {
        // The purchase is sent first, and the weekly list is then reopened through OpenWeeklyList.
        m_PurchaseCtrl.BuyProductHandler(ProductID);

        m_PurchaseCtrl.OpenWeeklyList();
    }

    private void OnProductCollectTimesUp(int ProductID)
    {
        m_PurchaseCtrl.OpenWeeklyList();

        // Reloads the list at once and requests period info one second later.
        DOVirtual.DelayedCall(1.0f, m_PurchaseCtrl.OpenPeriodPassMsg);
    }

    /// <summary>
    /// 計時結束處理事件
    /// </summary>
    private void OnProductCollectTimesEnd(int ProductID)
    {
        // Here the order is reversed: period info is requested first, and the weekly list is
        // reloaded one second later.
        m_PurchaseCtrl.OpenPeriodPassMsg();

        DOVirtual.DelayedCall(1.0f, delegate
        {
            m_PurchaseCtrl.OpenWeeklyList();
        });
    }

    public override bool Set(ProductInfo.Type Type, object Data)
    {
        Reset();

        var PassList = (Data as List<PassInfo>);
        bool HasListFinished = false;

        for (int i = 0, j = m_ItemList.Length; i < j; ++i)
        {
            var item = m_ItemList[i];
            int salesType = i + 1;

            // Item 0 shows the pass with SaleType 1, item 1 the one with SaleType 2, and so on; a
            // missing SaleType hides its item.
            var product = PassList.Find(obj => obj.SaleType == salesType);
            
            if (product != null)
            {
                item.gameObject.SetActive(true);
                item.SetProductContent(product, Type, i);
                HasListFinished = true;
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
        
        // The grid is repositioned after the visibility changes.
        m_ListRoot.Reposition();
        
        // True when at least one item found a matching pass.
        return HasListFinished;
    }

    public override void Reset() 
    {
        for (int i = 0; i < m_ItemList.Length; ++i)
        {
            m_ItemList[i].Reset();
        }
    }
}
