/*
 * Drives the six bet targets of the double-up round, indexed 0 spades, 1 hearts, 2 diamonds, 3
 * clubs, 4 red and 5 black. Each target has a normal, a selected and a win frame, and the public
 * methods swap which of these is active. Start resets the frames, primes each darkening tween and
 * hooks up clicks, which forward the list index to TicketDoubleCore. PressDark and
 * AllBtnDarkButTake dim buttons, SuitReset and JustBtnReset brighten them again, and
 * PressDarkColorSet re-primes the tweens afterwards. RandomHoverEffect flashes a random button
 * while the player waits.
 */
using UnityEngine;
using System.Collections.Generic;

public class TicketSuitManager : MonoBehaviour
{
    public GameObject m_WinFrameRedObj;         //中獎是紅的模式 企鵝
    public GameObject m_WinFrameBlackObj;       //中獎是黑的模式 企鵝
    public GameObject m_WinFrameSpadesObj;      //中獎是黑桃的模式
    public GameObject m_WinFrameHeartsObj;      //中獎是紅心的模式
    public GameObject m_WinFrameDiamondsObj;    //中獎是方塊的模式
    public GameObject m_WinFrameClubsObj;       //中獎是梅花的模式

    public GameObject m_NormalFrameRedObj;         //一般模式是紅的模式
    public GameObject m_NormalFrameBlackObj;       //一般模式是黑的模式
    public GameObject m_NormalFrameSpadesObj;      //一般模式是黑桃的模式
    public GameObject m_NormalFrameHeartsObj;      //一般模式是紅心的模式
    public GameObject m_NormalFrameDiamondsObj;    //一般模式是方塊的模式
    public GameObject m_NormalFrameClubsObj;       //一般模式是梅花的模式

    public GameObject m_SelectFrameRedObj;      //被選擇的模式是紅
    public GameObject m_SelectFrameBlackObj;    //被選擇的模式是黑
    public GameObject m_SelectFrameSpadesObj;   //被選擇的模式是黑桃閃光特效            //黑桃被選擇圖案
    public GameObject m_SelectFrameHeartsObj;   //被選擇的模式是紅心閃光特效
    public GameObject m_SelectFrameDiamondsObj; //被選擇的模式是方塊閃光特效
    public GameObject m_SelectFrameClubsObj;    //被選擇的模式是梅花閃光特效

    public GameObject m_HoverFrameRedObj;
    public GameObject m_HoverFrameBlackObj;
    public GameObject m_HoverFrameSpadesObj;   
    public GameObject m_HoverFrameHeartsObj;  
    public GameObject m_HoverFrameDiamondsObj; 
    public GameObject m_HoverFrameClubsObj;    

    public List<GameObject> m_HoverObjList = new List<GameObject>();        //各種模式的原圖，用list存放，以方便由showtimingmanager所操控
    public List<GameObject> m_PressObjList = new List<GameObject>();        //可按的物件list
    public List<GameObject> m_PressDarkObjList = new List<GameObject>();    //在可按物件list中需要前暗效果的物件list
    public List<GameObject> m_RandomShinyObjList = new List<GameObject>();  //在等待時要隨機發光的物件list

    /// <summary>
    /// Scratch reference reused by every loop that configures a TweenColorAll; it holds no state
    /// between calls.
    /// </summary>
    TweenColorAll m_twcaPressDark;
    public Color32 m_PressDarkColor;
    public Color32 m_DisablePressDarkColor;

    /// <summary>
    /// While true, RandomHoverEffect skips its flash.
    /// </summary>
    public bool bIsHoverCheck;

    Timer m_Timer = new Timer();

    private void Start()
    {
        bIsHoverCheck = false;
        m_Timer.Reset();

        //一開始先把所有的select 特效關閉
        this.DisableAllSelectFrame();

        //一開始先把所有的發亮特效關閉
        this.DisableAllShinyFrame();

        //一開始先把所有的一般模式物件開啟
        this.ShowAllNormalFrame();

        //將所有要前暗化的物件，設成初始化
        for (int i = 0; i < m_PressDarkObjList.Count; ++i)
        {
            // Each darkening tween starts disabled and aimed at m_PressDarkColor over 0.5 seconds,
            // so enabling it later fades the button dark.
            m_twcaPressDark = m_PressDarkObjList[i].GetComponent<TweenColorAll>();
            m_twcaPressDark.Reset();
            m_twcaPressDark.to = m_PressDarkColor;
            m_twcaPressDark.duration = 0.5f;
            m_twcaPressDark.enabled = false;
        }

        //所有使用者可按到的物件，都要加上「被按到後的反映」
        AddClickEventHandlers();
    }

    private void Update()
    {

    }

    //秀出當前的發亮物件
    public void ShowShinyFrame(int iShinyFrame)
    {
        // Swaps the normal frame for the selected one on a single target and leaves the other
        // targets as they are; values outside 0 to 5 do nothing.
        switch (iShinyFrame)
        {
            case 0:
                //黑桃
                m_NormalFrameSpadesObj.SetActive(false);
                m_SelectFrameSpadesObj.SetActive(true);
                break;
            case 1:
                //紅心
                m_NormalFrameHeartsObj.SetActive(false);
                m_SelectFrameHeartsObj.SetActive(true);
                break;
            case 2:
                //方塊
                m_NormalFrameDiamondsObj.SetActive(false);
                m_SelectFrameDiamondsObj.SetActive(true);
                break;
            case 3:
                //梅花
                m_NormalFrameClubsObj.SetActive(false);
                m_SelectFrameClubsObj.SetActive(true);
                break;
            case 4:
                //紅
                m_NormalFrameRedObj.SetActive(false);
                m_SelectFrameRedObj.SetActive(true);
                break;
            case 5:
                //黑
                m_NormalFrameBlackObj.SetActive(false);
                m_SelectFrameBlackObj.SetActive(true);
                break;
        }

    }

    //將內部的所有發亮效果，都關閉
    void DisableAllShinyFrame()
    {
        // These are the win frames that ShowWinnEffect turns on.
        m_WinFrameSpadesObj.SetActive(false);
        m_WinFrameHeartsObj.SetActive(false);
        m_WinFrameDiamondsObj.SetActive(false);
        m_WinFrameClubsObj.SetActive(false);
        m_WinFrameRedObj.SetActive(false);
        m_WinFrameBlackObj.SetActive(false);
    }

    //顯示全部一般模式物件
    void ShowAllNormalFrame()
    {
        m_NormalFrameRedObj.SetActive(true);
        m_NormalFrameBlackObj.SetActive(true);
        m_NormalFrameSpadesObj.SetActive(true);
        m_NormalFrameHeartsObj.SetActive(true);
        m_NormalFrameDiamondsObj.SetActive(true);
        m_NormalFrameClubsObj.SetActive(true);
    }

    //將內部所有被選中的特效，都關閉
    void DisableAllSelectFrame()
    {
        m_SelectFrameSpadesObj.SetActive(false);
        m_SelectFrameHeartsObj.SetActive(false);
        m_SelectFrameDiamondsObj.SetActive(false);
        m_SelectFrameClubsObj.SetActive(false);
        m_SelectFrameRedObj.SetActive(false);
        m_SelectFrameBlackObj.SetActive(false);
    }

    //用來顯示前暗的效果
    public void PressDark(int iChoose)
    {
        // Example: iChoose 2 with seven entries darkens entries 0, 1, 3, 4, 5 and 6 and hides
        // hover entries 0, 1, 3, 4 and 5; hover entries from index 6 on are never touched.
        for (int i = 0; i < m_PressDarkObjList.Count; ++i)
        {
            if (i != iChoose)
            {
                m_PressDarkObjList[i].GetComponent<TweenColorAll>().enabled = true;
                
                 if(i < 6 )
                  m_HoverObjList[i].SetActive(false);
            }
        }
    }

    //將可以按下去的物件，放上被按到後的反映
    void AddClickEventHandlers()
    {
        for (int i = 0; i < m_PressObjList.Count; ++i)
        {
            UIButtonEventSender sender = UIButtonEventSender.AddTo(m_PressObjList[i].gameObject, OnItemClick);
            // The ID is the list position, which OnItemClick forwards to TicketDoubleCore, so list
            // order must match the core's item order.
            sender.ID = i;
        }
    }

    //當按下去的反映
    void OnItemClick(System.Object Sender, System.EventArgs e)
    {
        UIButtonEventSender.OnTriggerArgs args = e as UIButtonEventSender.OnTriggerArgs;
        int index = args.ID;

        // Clears any hover highlight before the click is handed on.
        ButtonHover buttonHover = m_PressObjList[index].GetComponent<ButtonHover>();
        if (buttonHover != null)
        {
            buttonHover.OnHoverOut();
        }

        TicketDoubleCore.Instance.OnTouchItem(index);
    }

    //當中獎時，按下的圖案需要呈現中獎的顯示效果
    public void ShowWinnEffect(int iWinFrame)
    {
        // Turns on the win frame and hides both the normal and the selected frame for that target;
        // values outside 0 to 5 do nothing.
        switch (iWinFrame)
        {
            case 0:
                //黑桃
                m_WinFrameSpadesObj.SetActive(true);
                m_NormalFrameSpadesObj.SetActive(false);
                m_SelectFrameSpadesObj.SetActive(false);
                break;
            case 1:
                //紅心
                m_WinFrameHeartsObj.SetActive(true);
                m_NormalFrameHeartsObj.SetActive(false);
                m_SelectFrameHeartsObj.SetActive(false);
                break;
            case 2:
                //方塊
                m_WinFrameDiamondsObj.SetActive(true);
                m_NormalFrameDiamondsObj.SetActive(false);
                m_SelectFrameDiamondsObj.SetActive(false);
                break;
            case 3:
                //梅花
                m_WinFrameClubsObj.SetActive(true);
                m_NormalFrameClubsObj.SetActive(false);
                m_SelectFrameClubsObj.SetActive(false);
                break;
            case 4:
                //紅
                m_WinFrameRedObj.SetActive(true);
                m_NormalFrameRedObj.SetActive(false);
                m_SelectFrameRedObj.SetActive(false);
                break;
            case 5:
                //黑
                m_WinFrameBlackObj.SetActive(true);
                m_NormalFrameBlackObj.SetActive(false);
                m_SelectFrameBlackObj.SetActive(false);
                break;
        }
    }

    //等待玩家下注時，用來隨機的香格列里模式
    public void RandomHoverEffect()
    {
        //1秒到了
        if(m_Timer.IsAbove(1 , true))
        {
            // Random.Range with ints excludes the upper bound, so this picks 0 to Count - 1 of
            // m_RandomShinyObjList. That index is used on m_PressObjList, which therefore needs at
            // least as many entries.
            int RanNum = Random.Range(0 , m_RandomShinyObjList.Count);

           ButtonHover temp = m_PressObjList[RanNum].GetComponent<ButtonHover>();
              // Returning here skips m_Timer.Reset, so once bIsHoverCheck turns false the next
              // call can flash at once.
              if (bIsHoverCheck == true )
              {
                  return;
              }
           temp.RandomShinyEffect();
           // The button's own coroutine stops the flash after 0.3 seconds.
           StartCoroutine(temp.StopAllRandomHoverEffect(0.3f));
           m_Timer.Reset();
        }

    }

    //恢復到不照射的初始
    public void SuitReset()
    {
        // Returns every target to its normal frame.
        this.ShowAllNormalFrame();
        this.DisableAllSelectFrame();
        this.DisableAllShinyFrame();

        bIsHoverCheck = false;
        m_Timer.Reset();

        //將所有要暗下來的物件，解除暗化效果
        for (int i = 0; i < m_PressDarkObjList.Count; ++i)
        {
            m_twcaPressDark = m_PressDarkObjList[i].GetComponent<TweenColorAll>();
            m_twcaPressDark.enabled = false;
            m_twcaPressDark.Reset();
            // Brightens each button to m_DisablePressDarkColor over 0.1 seconds, and when the
            // tween ends it calls PressDarkColorSet on this object.
            m_twcaPressDark.to = m_DisablePressDarkColor;
            m_twcaPressDark.duration = 0.1f;
            m_twcaPressDark.eventReceiver = gameObject;
            m_twcaPressDark.callWhenFinished = "PressDarkColorSet";
            m_twcaPressDark.enabled = true;
        }
    }
	
	 //關閉所有的SHINY效果
	 public void CloseAllShinyFrame() {
         // Same frame reset as SuitReset, but the timer, the hover flag and the darkening tweens
         // are left alone.
         ShowAllNormalFrame();
         DisableAllSelectFrame();
         DisableAllShinyFrame();
	 }

    //除了拉霸裡面的按鈕，重設其他按鈕
    public void JustBtnReset(int i)
    {
        // Brightens only entry i, over 0.05 seconds, with the same PressDarkColorSet follow-up as
        // SuitReset.
        m_twcaPressDark = m_PressDarkObjList[i].GetComponent<TweenColorAll>();
        m_twcaPressDark.enabled = false;
        m_twcaPressDark.Reset();
        m_twcaPressDark.to = m_DisablePressDarkColor;
        m_twcaPressDark.duration = 0.05f;
        m_twcaPressDark.eventReceiver = gameObject;
        m_twcaPressDark.callWhenFinished = "PressDarkColorSet";
        m_twcaPressDark.enabled = true;

    }

    //除了拉霸裡面的按鈕，其他按鈕全部變暗
    public void AllBtnDarkButTake()
    {
        // Needs at least six entries in both m_PressDarkObjList and m_HoverObjList; entries from
        // index 6 on are not darkened.
        for (int i = 0; i < 6; ++i)
        {
            m_PressDarkObjList[i].GetComponent<TweenColorAll>().enabled = true;

            if(i < 6 )
             m_HoverObjList[i].SetActive(false);
        }
    }

    //PressDarkColor設定成原本顏色
    void PressDarkColorSet()
    {
        // Runs once for each tween that finishes, and each run re-primes the whole list. Every
        // tween goes back toward m_PressDarkColor, disabled, with a duration of 0.05 seconds
        // instead of Start's 0.5.
        for (int i = 0; i < m_PressDarkObjList.Count; ++i)
        {
            m_twcaPressDark = m_PressDarkObjList[i].GetComponent<TweenColorAll>();
            m_twcaPressDark.Reset();
            m_twcaPressDark.to = m_PressDarkColor;
            m_twcaPressDark.duration = 0.05f;
            // Replaces the callback name so the darkening tweens no longer call PressDarkColorSet
            // when they finish.
            m_twcaPressDark.callWhenFinished = " ";
            m_twcaPressDark.enabled = false;
        }
    }
}
