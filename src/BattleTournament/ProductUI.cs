/*
 * Displays one buyable ticket pack. SetData stores the ticket count and prints the price, then
 * after one physics step fills the count into the label's existing format text. OnBuyClick passes
 * this instance as the sender to m_OnBuyClickEvent subscribers, which is how PKBuyTicketWindow
 * finds the clicked slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace BattleTournament
{
    /// <summary>
    /// 道具UI基類
    /// </summary>
    public class ProductUI : MonoBehaviour
    {
        public UILabel m_TicketCntLabel;
        public UILabel m_PriceLabel;

        /// <summary>
        /// 購幣按鈕點擊後事件
        /// </summary>
        public System.EventHandler m_OnBuyClickEvent;

        
        //pkTicket data
        double m_dTicketAmount;


        public void SetData(double dTicketAmount, double dPrice)
        {
            m_dTicketAmount = dTicketAmount;
            // The custom format turns 4.5 into "$ 4.5" and 12 into "$ 12". Zero prints "$ " alone,
            // because # digits drop zeros.
            m_PriceLabel.text = dPrice.ToString("$ ####.##");
            StartCoroutine(RecorrectNextFrame());
        }


        public IEnumerator RecorrectNextFrame()
        {
            yield return new WaitForFixedUpdate();

            try
            {
                // A negative count shows "-". Otherwise the label's own text is used as the
                // template, for example "x{0}" with 50 gives "x50".
                m_TicketCntLabel.text = m_dTicketAmount< 0 ? "-" : string.Format(m_TicketCntLabel.text, m_dTicketAmount);
            }
            catch
            {
                m_TicketCntLabel.text = "-";
                Debug.LogError("Format Exception");
            }
        }

        public void OnBuyClick()
        {
            if (null != m_OnBuyClickEvent)
            {
                m_OnBuyClickEvent.Invoke(this, new EventArgs());
            }
        }
    }


}
