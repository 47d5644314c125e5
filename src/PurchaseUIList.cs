/*
 * Fills a fixed set of product items from a List<ProductInfo> for the coin and gem pages, one item
 * per list entry in order, and switches the page background and the item backgrounds together.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PurchaseUIList : PurchaseUIPage
{
    [SerializeField]
    private GameObject m_Background;

	public ProductListItem[] m_ProductItem;

	public override void Init()
    {
        gameObject.SetActive(true);
        foreach (ProductListItem item in m_ProductItem)
        {
            item.gameObject.SetActive(false);
        }
    }

    public override void Reset()
    {
        // Clears every item and hides it, ready for the next Set.
        foreach (ProductListItem item in m_ProductItem)
        {
            item.Reset();
            item.gameObject.SetActive(false);
        }
    }

    public override bool Set(ProductInfo.Type Type, object Data)
    {
        var PurcaseList = (Data as List<ProductInfo>);
        
        bool HasListFinished = false;

        for (int i = 0; i < m_ProductItem.Length; ++i)
        {
            // Items past the end of the list are skipped. Five items and three products fill items
            // 0 to 2 and return true, while an empty list returns false.
            if (PurcaseList.Count <= i) continue;
            
            m_ProductItem[i].SetProductContent(PurcaseList[i], Type, i);
            HasListFinished = true;
        }

        return HasListFinished;
    }

    public override void SetBackground(bool Enabled)
    {
        m_Background.SetActive(Enabled);
        
        for (int i = 0; i < m_ProductItem.Length; ++i)
        {
            m_ProductItem[i].SetBackgroundEnable(Enabled);
        }
    }
}
