/*
 * Runs a looping, swipeable banner carousel that reuses a pool of five cloned banner objects to
 * show any number of banner entries. Start subscribes to drag and press events and hands the
 * NetworkConnt list to Create, which drops hidden entries and builds the pool. A drag, or the auto
 * timer firing, calls StartTween, which steps the page and slot indices and tweens the container
 * by one banner width. When TweenFinished runs, it repositions and retextures the neighbouring
 * slots and reopens input. A press released near where it started counts as a click, dispatched on
 * the current entry's link type.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BannerIconCtrl : MonoBehaviour
{
	/// <summary>
	/// Assigned at the end of Start and cleared in OnDestroy, so it is null before Start has run.
	/// </summary>
	public static BannerIconCtrl Instance = null;
	
	public GameObject			m_BaseBannerBG;
	public GameObject			m_BannerBGContainer; 	// 中央的線上機台(ex:麵包的魔力)
	
	public GameObject 			m_DragArea;
	public PageBallCtrl			m_PageBallCtrl;
	
	private List<BannerIconInfo>		m_BannerIcnInfoList = null;// 網路要拿的線上機台(ex:麵包的魔力)，從中央開始排列的順序，第一個，依序往右
	/// <summary>
	/// The five pooled slots. The Show indices below point into this list, while the Page indices
	/// point into m_BannerIcnInfoList; the two lists differ in length.
	/// </summary>
	private List<GameObject> 			m_BannerBGList = null;
	
	private TweenPosition				m_BannerBGTweenPos;
	
	/// <summary>
	/// One step of the carousel: the width of the base banner's texture, set in Create.
	/// </summary>
	private float				m_fBannerBgGap;
	/// <summary>
	/// Set by StartTween and cleared by TweenFinished, so drags that arrive mid-tween are dropped.
	/// </summary>
	private bool 				m_bIsTweening = false;
	private int					m_iCurPageIndex;
	private int					m_iLastPageIndex;
	private int					m_iCurShowIndex;
	private int					m_iPreShowIndex; 
	private int					m_iPrePreShowIndex;  
	private int					m_iPostShowIndex; 
	private int					m_iPostPostShowIndex;
    private Vector3				m_LastPressPos;
    
    private Timer m_AutoDragTimer = new Timer();

	void Start()
	{
		// 監聽Draging
		UIDragEventSender.AddTo(m_DragArea.gameObject, OnDragHandler, OnPressHandler);

		m_BannerBGTweenPos = m_BannerBGContainer.GetComponent<TweenPosition>();
		
		Create(NetworkConnt.s_BannerIconInfoList);
		
		m_AutoDragTimer.Reset();
		
		Instance = this;
	}

	void Update()
	{
		// Once the timer passes 4, a synthetic drag with x = -100 goes through the normal handler
		// and advances one page forward. TweenFinished resets the timer afterwards.
		if (m_AutoDragTimer.IsAbove(4, true))
		{
		  UIDragEventSender.OnDragArgs e = new UIDragEventSender.OnDragArgs(new Vector2(-100, 0));
		  OnDragHandler(null, e);
		}
	}
	
	void OnDestroy()
	{
		Instance = null;
		UIDragEventSender.DetachEvent(m_DragArea.gameObject);
	}
	
	void OnDragHandler(object sender, System.EventArgs e)
	{
		// With zero or one entry there is nothing to scroll. The list also stays null when Create
		// found no visible entries.
		if (m_BannerIcnInfoList == null || m_BannerIcnInfoList.Count <= 1)
		{
			return;
		}
		UIDragEventSender.OnDragArgs args = e as UIDragEventSender.OnDragArgs;
		// Only horizontal movement over 20 counts. Its sign picks the direction in StartTween.
		if (Mathf.Abs(args.delta.x) > 20)
		{
			StartTween(args.delta);
		}
	}
    
    void OnPressHandler(object sender, System.EventArgs e)
    {
        UIDragEventSender.OnPressArgs args = e as UIDragEventSender.OnPressArgs;
        if (args.isPressed)
        {
            m_LastPressPos = UICamera.currentTouch.pos;
        }
        else
        {
            // A release within 20 of the press point is a click, so finishing a swipe does not
            // also trigger the banner's link.
            if (Vector3.Distance(m_LastPressPos, UICamera.currentTouch.pos) < 20f)
            {
                OnClickHandler();
            }
        }
    }
	
	/// <summary>
	/// Wraps the page index over the entries and the slot index over the five slots, then derives
	/// the two slots on each side. Example: slot 0 gives pre 4, pre-pre 3, post 1, post-post 2;
	/// with 3 entries, page -1 wraps to 2.
	/// </summary>
	void UpdatePageIndex()
	{
		// 檢查CurPageIndex是否超出
		if (m_iCurPageIndex < 0)
		{
			m_iCurPageIndex = m_BannerIcnInfoList.Count - 1;			
		}
		if (m_iCurPageIndex >= m_BannerIcnInfoList.Count)
		{
			m_iCurPageIndex = 0;
		}
		// 檢查CurShowIndex是否超出
		if (m_iCurShowIndex < 0)
		{
			m_iCurShowIndex = m_BannerBGList.Count - 1;			
		}
		if (m_iCurShowIndex >= m_BannerBGList.Count)
		{
			m_iCurShowIndex = 0;
		}
		m_iPreShowIndex 		= CalcPreIndex(m_iCurShowIndex, m_BannerBGList.Count); 
		m_iPrePreShowIndex		= CalcPreIndex(m_iPreShowIndex, m_BannerBGList.Count);  
		m_iPostShowIndex 		= CalcPostIndex(m_iCurShowIndex, m_BannerBGList.Count); 
		m_iPostPostShowIndex	= CalcPostIndex(m_iPostShowIndex, m_BannerBGList.Count);
	}
	
	/// <summary>
	/// Steps one back with wrap-around, adding AllCnt until the result is non-negative. This also
	/// handles centres below zero: CalcPreIndex(-1, 3) goes -2 then 1. AllCnt 0 returns CenterIndex
	/// - 1 unchanged.
	/// </summary>
	int CalcPreIndex( int CenterIndex, int AllCnt)
	{
		int PreIndex = CenterIndex - 1;
		while (PreIndex < 0 && AllCnt > 0)
		{
			PreIndex = AllCnt + PreIndex;			
		}
		return PreIndex;
	}
	
	/// <summary>
	/// Steps one forward with wrap-around, e.g. CalcPostIndex(4, 5) = 0, and CalcPostIndex(3, 3)
	/// goes 4 then 1.
	/// </summary>
	int CalcPostIndex( int CenterIndex,  int AllCnt)
	{
		int PostIndex = CenterIndex + 1;
		while (PostIndex >= AllCnt && AllCnt > 0)
		{
			PostIndex = PostIndex - AllCnt;			
		}
		return PostIndex;
	}

	/// <summary>
	/// A rightward drag (x &gt; 0) goes to the previous page and moves the container right by one
	/// gap. A leftward drag goes to the next page and moves it left. The old and new pages are
	/// passed to the page indicator.
	/// </summary>
	void StartTween(Vector2 dragDelta)
	{
		if (m_bIsTweening)
		{
			return;			
		}
		// m_iLastPageIndex, m_iCurPageIndex要用在補icon，所以只用來增減
		m_bIsTweening = true;
		Vector3 vCurBGTweenPos = m_BannerBGTweenPos.gameObject.transform.localPosition;
		// The tween starts from the container's current position, not a fixed origin.
		m_BannerBGTweenPos.from = vCurBGTweenPos;
		
		if (dragDelta.x > 0)
		{
			m_iLastPageIndex = m_iCurPageIndex;
			m_iCurPageIndex--;			
			m_iCurShowIndex--;			
			UpdatePageIndex();
			m_PageBallCtrl.ChangePage(m_iLastPageIndex, m_iCurPageIndex);
			m_BannerBGTweenPos.to = new Vector3(vCurBGTweenPos.x + m_fBannerBgGap, vCurBGTweenPos.y, vCurBGTweenPos.z);
		} else 
		{
            m_iLastPageIndex = m_iCurPageIndex;
			m_iCurPageIndex++;
			m_iCurShowIndex++;
			UpdatePageIndex();
			m_PageBallCtrl.ChangePage(m_iLastPageIndex, m_iCurPageIndex);
			m_BannerBGTweenPos.to = new Vector3(vCurBGTweenPos.x - m_fBannerBgGap, vCurBGTweenPos.y, vCurBGTweenPos.z);
		}

		m_BannerBGTweenPos.Play();
	}

	/// <summary>
	/// Hides every slot except the current one, then places and retextures the four neighbours. The
	/// neighbours' x is offset by the negated container x, so in the container's parent space they
	/// land one and two gaps either side of that parent's origin.
	/// </summary>
	void UpdateNeighborBanner()
	{
		// 全部隱藏
		for (int i = 0; i < m_BannerBGList.Count; i++)
		{
			if (i != m_iCurShowIndex)
			{
				TigerCtrl.ShowGameObject(m_BannerBGList[i], false);	
			}
		}

		if (m_BannerIcnInfoList.Count <= 0)
		{
			return;
		}
		
		// 只顯示左右兩個，有丟物件進螢幕範圍就Show
		m_BannerBGList[m_iPreShowIndex].transform.localPosition = new Vector3(-m_BannerBGTweenPos.gameObject.transform.localPosition.x - m_fBannerBgGap ,
			 m_BannerBGList[m_iCurShowIndex].transform.localPosition.y ,
			 m_BannerBGList[m_iCurShowIndex].transform.localPosition.z );
		TigerCtrl.ShowGameObject(m_BannerBGList[m_iPreShowIndex], true);
		
		// The neighbour's page is wrapped over the entry count, while its slot was wrapped over
		// five. With 2 entries on page 0, the pre and post slots both show entry 1.
		UpdateBannerData(m_iPreShowIndex, CalcPreIndex(m_iCurPageIndex, m_BannerIcnInfoList.Count) );

		m_BannerBGList[m_iPrePreShowIndex].transform.localPosition = new Vector3(-m_BannerBGTweenPos.gameObject.transform.localPosition.x - m_fBannerBgGap * 2 ,
			m_BannerBGList[m_iCurShowIndex].transform.localPosition.y ,
			m_BannerBGList[m_iCurShowIndex].transform.localPosition.z );
		TigerCtrl.ShowGameObject(m_BannerBGList[m_iPrePreShowIndex], true);
		
		UpdateBannerData(m_iPrePreShowIndex, CalcPreIndex(m_iCurPageIndex - 1, m_BannerIcnInfoList.Count) );

		m_BannerBGList[m_iPostShowIndex].transform.localPosition = new Vector3(-m_BannerBGTweenPos.gameObject.transform.localPosition.x + m_fBannerBgGap ,
			m_BannerBGList[m_iCurShowIndex].transform.localPosition.y ,
			m_BannerBGList[m_iCurShowIndex].transform.localPosition.z );
		TigerCtrl.ShowGameObject(m_BannerBGList[m_iPostShowIndex], true);
		
		UpdateBannerData(m_iPostShowIndex, CalcPostIndex(m_iCurPageIndex, m_BannerIcnInfoList.Count) );

		m_BannerBGList[m_iPostPostShowIndex].transform.localPosition = new Vector3(-m_BannerBGTweenPos.gameObject.transform.localPosition.x + m_fBannerBgGap * 2,
			m_BannerBGList[m_iCurShowIndex].transform.localPosition.y ,
			m_BannerBGList[m_iCurShowIndex].transform.localPosition.z );
		TigerCtrl.ShowGameObject(m_BannerBGList[m_iPostPostShowIndex], true);
		
		UpdateBannerData(m_iPostPostShowIndex, CalcPostIndex(m_iCurPageIndex + 1, m_BannerIcnInfoList.Count) );
	}
	
	/// <summary>
	/// Puts the texture of entry PageIndex onto pooled slot ShowIndex.
	/// </summary>
	void UpdateBannerData(int ShowIndex, int PageIndex)
	{
        m_BannerBGList[ShowIndex].GetComponent<UITexture>().mainTexture = m_BannerIcnInfoList[PageIndex].m_texture;
	}
	
	/// <summary>
	/// Order matters: the tween is reset, then neighbours are rebuilt around the new position, and
	/// only then is input reopened and the auto timer restarted.
	/// </summary>
	public void TweenFinished()
	{
		// Reset BG TweenPos
		m_BannerBGTweenPos.Reset();
		// UpdateNeighborIcon
		UpdateNeighborBanner();
		// Reset Data
		m_bIsTweening = false;
		
		m_AutoDragTimer.Reset();
	}
	
	/// <summary>
	/// With a null, empty or all-hidden list, only the base banner is shown and m_BannerIcnInfoList
	/// stays null, so drags and clicks do nothing.
	/// </summary>
	public void Create(List<BannerIconInfo> BannerIconInfoList)
	{
		if (BannerIconInfoList == null || BannerIconInfoList.Count <= 0 )
		{
			m_BaseBannerBG.SetActive(true);
			return;			
		}

        // Iterating backwards keeps RemoveAt from skipping entries. This removes hidden entries
        // from the caller's list itself.
        for (int i = BannerIconInfoList.Count - 1; i >= 0; i--)
        {
            if (!BannerIconInfoList[i].m_bIsShow)
            {
                BannerIconInfoList.RemoveAt(i);
            }
        }
        
		if (BannerIconInfoList.Count <= 0)
		{
			m_BaseBannerBG.SetActive(true);
			return;
		}

		m_BannerBGList = new List<GameObject>();
		m_fBannerBgGap = m_BaseBannerBG.GetComponent<UITexture>().localSize.x;
		// 產生五個GameObject
		for (int i = 0; i < 5; i++)
		{
			 GameObject aBannerBG = (GameObject)Instantiate(m_BaseBannerBG ,
				transform.position,
				Quaternion.identity);
			aBannerBG.name = "BannerBG_" + i.ToString();
			aBannerBG.transform.parent = m_BannerBGContainer.transform;
			aBannerBG.transform.localPosition = new Vector3(i * m_fBannerBgGap, aBannerBG.transform.localPosition.y, aBannerBG.transform.localPosition.z);
			aBannerBG.transform.localScale = Vector3.one;
			aBannerBG.SetActive(true);
			
			m_BannerBGList.Add(aBannerBG);
		}

		m_PageBallCtrl.ForcePageAmt = BannerIconInfoList.Count;
	    // The page indicator shows only when there is more than one entry to page through.
	    m_PageBallCtrl.gameObject.SetActive(BannerIconInfoList.Count > 1);

		m_BannerIcnInfoList = BannerIconInfoList;

		// Both indices start at 0 here, so entry 0 goes into slot 0 before the neighbours are
		// filled.
		UpdateBannerData(m_iCurShowIndex, m_iCurPageIndex);

		UpdatePageIndex();
		UpdateNeighborBanner();
	}

    private void OnClickHandler()
    {
        // The click sound plays even when there are no entries.
        if (MainGameAudioManager.Instance != null)
        {
            MainGameAudioManager.Instance.PlayDoUISound();
        }
      
		if (m_BannerIcnInfoList == null)
		{
			return;
		}

		// The current entry's link type picks the UI to open. web_link and web_embeded pass its
		// m_sBtnLink, game passes its m_iGameID, and banner_sale does nothing.
		switch (m_BannerIcnInfoList[m_iCurPageIndex].m_BtnLinkType)
		{
			case BannerIconInfo.BtnLinkType.buy_coin			:
				ShowUIManager.Instance.ShowBuyCoinUI();
				break;
			case BannerIconInfo.BtnLinkType.buy_gem				:
				ShowUIManager.Instance.ShowBuyGemUI();
				break;
			case BannerIconInfo.BtnLinkType.web_link				:
				ShowUIManager.Instance.ShowWebLink(m_BannerIcnInfoList[m_iCurPageIndex].m_sBtnLink);
				break;
			case BannerIconInfo.BtnLinkType.week_card				:
				ShowUIManager.Instance.ShowWeekCardUI();
				break;
			case BannerIconInfo.BtnLinkType.game					:
				ShowUIManager.Instance.AutoDragToOneSlotGame(m_BannerIcnInfoList[m_iCurPageIndex].m_iGameID);
				break;
			case BannerIconInfo.BtnLinkType.invite_friend		:
				ShowUIManager.Instance.ShowInviteFriendUI();
				break;
			case BannerIconInfo.BtnLinkType.rank					:
				ShowUIManager.Instance.ShowRankUI();
				break;
			case BannerIconInfo.BtnLinkType.special_rank			:
				ShowUIManager.Instance.ShowSpecialRankUI();
				break;
			case BannerIconInfo.BtnLinkType.treasure_box			:
				ShowUIManager.Instance.ShowTreasureBoxUI();
				break;
			case BannerIconInfo.BtnLinkType.vip_info				:
				ShowUIManager.Instance.ShowVipInfoUI();
				break;
			case BannerIconInfo.BtnLinkType.web_view				:
				ShowUIManager.Instance.ShowNewsUI();
				break;
			case BannerIconInfo.BtnLinkType.web_embeded			:
				ShowUIManager.Instance.ShowWebEmbedUrl(m_BannerIcnInfoList[m_iCurPageIndex].m_sBtnLink);
				break;
			case BannerIconInfo.BtnLinkType.third_party			:
				ShowUIManager.Instance.OpenThirdParty();
				break;
			case BannerIconInfo.BtnLinkType.banner_sale			:
		    	// 目前沒有取代Banner的需求
                break;			
		}
    }
}
