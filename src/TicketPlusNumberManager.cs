/*
 * Delays the +2 or +4 highlight. ReadyToShowPlusTween arms a one-shot request, and Update polls it
 * every frame. Once the timer passes its threshold, the matching effect frame replaces the plain
 * sign. PlusNumberReset puts both plain signs back.
 */
using UnityEngine;

public class TicketPlusNumberManager : MonoBehaviour 
{
    public NGUISpriteChange m_PlusTwoSprite;        //沒被抽中時，顯示的「+2符號」
    public NGUISpriteChange m_PlusFourSprite;       //沒被抽中時，顯示的「+4符號」

    public GameObject m_PlusTwoEffectObj;           //被抽中「+2符號」的外框特效
    public GameObject m_PlusFourEffectObj;          //被抽中「+4符號」的外框特效

    Timer m_Timer = new Timer();

    /// <summary>
    /// 1 means a highlight is pending; -1 means idle, so Update does nothing.
    /// </summary>
    int iReadyToTweenFlag = -1;
    int iPlusTweenType;///表示目前是哪個PlusTween要做動畫

	// Use this for initialization
	void Start () 
    {
        m_PlusTwoEffectObj.SetActive(false);
        m_PlusFourEffectObj.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(iReadyToTweenFlag == 1)
        {
            ShowPlusTweenAnim();
        }
	}

    //設定那個+2 or +4 的效果要被顯示出來
    public void ReadyToShowPlusTween(int iType)
    {
        m_Timer.Reset();
        iPlusTweenType = iType;
        iReadyToTweenFlag = 1;
    }

    //顯示要被顯示出來的效果
    void ShowPlusTweenAnim()
    {

        // Until m_Timer.IsAbove(1, true) holds, the request stays pending and is checked again
        // next frame.
        if (m_Timer.IsAbove(1, true))//時間到
        {
            if (iPlusTweenType == 2)
            {
                m_PlusTwoEffectObj.SetActive(true);
                m_PlusTwoSprite.gameObject.SetActive(false);
            }

            if (iPlusTweenType == 4)
            {
                m_PlusFourEffectObj.SetActive(true);
                m_PlusFourSprite.gameObject.SetActive(false);
            }

            // Cleared for any type, so a value other than 2 or 4 ends the request with nothing
            // shown.
            iReadyToTweenFlag = -1; 
           
        }
    }

    /// <summary>
    /// Does not clear iReadyToTweenFlag, so a request still pending will show its effect after this
    /// reset.
    /// </summary>
    public void PlusNumberReset()
    {
        m_PlusTwoEffectObj.SetActive(false);
        m_PlusTwoSprite.gameObject.SetActive(true);

        m_PlusFourEffectObj.SetActive(false);
        m_PlusFourSprite.gameObject.SetActive(true);
    }
}
