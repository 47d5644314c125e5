using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's special-sale gift button: shows the special-sale gift offers that have time left
/// (VIP-up, level-up, birthday) one after another in the top bar's gift window. IsShowAllSale is
/// set once the last one is closed.
/// </summary>
public class SpecialSaleGiftBtnCtrl : MonoBehaviour
{
    public TopBarControl m_TopBarCtrl;

    private bool m_bIsShowAllSale = true;
    private bool m_bIsShowing = false;
    private bool m_bIsClick = false;
    private GameObject m_ShownUI = null;

    public bool IsShowAllSale
    {
        get { return m_bIsShowAllSale; }
    }

    /// <summary>
    /// Starts the show. bIsClick: the player pressed the button, so offers already seen are shown
    /// again; the automatic show on entering the lobby skips them.
    /// </summary>
    public void OnSpecialSaleGiftBtn(bool bIsClick)
    {
        if (bIsClick && MainGameAudioManager.Instance != null)
        {
            MainGameAudioManager.Instance.PlayDoUISound(true);
        }
        BuyCtrl.Instance.PrepareSpecialSaleGiftQueue();
        m_bIsClick = bIsClick;
        m_bIsShowing = true;
        m_bIsShowAllSale = false;
    }

    void Update()
    {
        if (!m_bIsShowing || (m_ShownUI != null && m_ShownUI.activeSelf))
        {
            return;
        }
        m_ShownUI = null;

        Queue<FlashSaleInfo> showQueue = BuyCtrl.Instance.m_SpecialSaleGiftQueue;
        while (showQueue.Count > 0)
        {
            FlashSaleInfo info = showQueue.Dequeue();
            if (!info.enable || (!m_bIsClick && info.hasSaw))
            {
                continue;
            }
            m_TopBarCtrl.ShowSpecialSaleGiftUI(info);
            m_ShownUI = m_TopBarCtrl.ShownPage;
            return;
        }

        m_bIsShowing = false;
        m_bIsShowAllSale = true;
    }
}
