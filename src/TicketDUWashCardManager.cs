/*
 * Plays a card-shuffle animation by making the widget visible and then activating the cards in
 * array order, one per tick, spread over m_DoTime seconds. The tick after the last card resets the
 * counter, cancels the repeat and starts CloseCard, which hides every card and the widget 0.1 s
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TicketDUWashCardManager : MonoBehaviour
{
    int m_iCardCount;

    public GameObject[] m_ObjCardAry = new GameObject[5];

    float m_DoTime = 0.5f;

    public void WashCard()
    {
        GetComponent<UIWidget>().alpha = 1f;
        // With five cards and 0.5 s the tick is 0.1 s, so the last card appears at 0.4 s and the
        // closing tick follows at 0.5 s.
        float fInvokeTime = m_DoTime /(float) m_ObjCardAry.Length;

        InvokeRepeating("StartWashCard", 0, fInvokeTime);
    }

    void StartWashCard()
    {
        if (m_iCardCount < m_ObjCardAry.Length)
        {
            m_ObjCardAry[m_iCardCount].SetActive(true);
            ++m_iCardCount;
        }
        else
        {
            m_iCardCount = 0;
            StartCoroutine(CloseCard());
            CancelInvoke("StartWashCard");
            
        }
    }

    IEnumerator CloseCard()
    {
        yield return new WaitForSeconds(.1f);
        for (int i = 0; i < m_ObjCardAry.Length; i++)
        {
            m_ObjCardAry[i].SetActive(false);
        }
        GetComponent<UIWidget>().alpha = 0;
    }
}
