/*
 * Gathers promotional content for the game client: reward messages, popup and advertisement
 * images, news entries, a newbie special-offer pack and banner icons. It then prepares that
 * content for display. Server replies come in through NetworkConnt events and ArkClient callbacks,
 * which fill the reward and popup lists and raise received flags. Update waits until promo info
 * and both popup and advertisement replies have arrived, then starts coroutines that load each
 * image from a cached file or from the web. Once every shown image has a texture or has been
 * hidden, Update seals the prepared flags and queues the popups to show. setMemberInit puts this
 * per-account state back to its starting values.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System;
using System.Collections.Generic;
using Ark;
using System.Linq;

/// <summary>
/// Acts as a single scene component: Start publishes it through the static Instance, and
/// OnEnable/OnDisable attach and detach its handlers on NetworkConnt events, so promo and newbie
/// replies are handled only while the component is enabled.
/// </summary>
public class NetworkForPromo : MonoBehaviour
{
	/// <summary>
	/// The server's btn_pos text is parsed into this enum with Enum.Parse, which is case-sensitive
	/// by default, so the text must spell NONE or DEFAULT exactly or the parse throws.
	/// </summary>
	enum PopUpOKBtnPosType
    {
        NONE,
        DEFAULT,
    };

    /// <summary>
    /// Age in days past which a dated image in the Promo folder may be removed by
    /// DeleteExpiredNewsPic, provided no received popup or buy-coin style still names that file.
    /// </summary>
    const float con_fExpiredDays = 30.0f;
    const int   con_iShouldShowThisNews  = 1;
    /// <summary>
    /// Sentinel written into newbie-pack fields whose key is missing; ReceiveNewbiePackInfoEventFun
    /// compares against it to abort when a required field is absent.
    /// </summary>
    const string con_sError = "Error";
	
    private LoginData m_LoginData = LoginData.Instance;
    private NetworkConnt m_pNetwork = NetworkConnt.Instance;

    private List<PromoBuyCoinStyle> m_AllPromoBuyCoinStyleList = new List<PromoBuyCoinStyle>();
    /// <summary>
    /// Index into m_AllPromoBuyCoinStyleList of the KanBanGirl style chosen for display; -1 means
    /// none chosen, and Update only picks one while it is still below zero.
    /// </summary>
    private int m_iShowBuyCoinKanBanGirlIndex = -1;
    /// <summary>
    /// Same as the KanBanGirl index, but for the BACKGROUND kind.
    /// </summary>
    private int m_iShowBuyCoinBGIndex = -1;

    //是否執行過Promo機制事件
    private bool m_bIsPromoDoAction = false;
    /// <summary>
    /// Raised when any popup, advertisement or visible newbie offer arrives, and exposed through
    /// IsPromoPicShow.
    /// </summary>
    private bool m_bIsPromoPicShow = false;
    private bool m_bIsPromoRewardShow = false;
    //Data是否已由Server回來了
    private bool m_bIsReceivePopupInfo = false;
    /// <summary>
    /// Set by GetPopupInfoCallback and GetAdvInfoCallback respectively. Update needs both true,
    /// together with m_bPromoDataReceived, before it builds m_ShouldPopupList, and clears them
    /// again so that pass runs once per pair of replies.
    /// </summary>
    private bool m_bIsReceiveAdvInfo = false;

    //要顯示的Promo物件
    public List<RewardMsg> m_ShowRewardList = new List<RewardMsg>();
    /// <summary>
    /// Popups chosen for display, filled by Update in the same step that seals m_bPreparedNewsMsg.
    /// </summary>
    public Queue<NewsMsg> m_ShowPopupQueue = new Queue<NewsMsg>();

    //是否已處理過期的News圖片
    bool m_bIsHandleExpiredNewsPic = false;
    
    /// <summary>
    /// Entries of m_AllPopupList whose m_bIsShow was true during Update's popup pass. Image
    /// coroutines write textures into it by index, so entries must keep their positions while loads
    /// are pending.
    /// </summary>
    private List<NewsMsg> m_ShouldPopupList = new List<NewsMsg>();
    /// <summary>
    /// Every popup, advertisement and newbie entry received. Server popups are deduplicated by
    /// m_sPromoID through CheckNewsRepeat, and the newbie entry is inserted at the front.
    /// </summary>
    private List<NewsMsg> m_AllPopupList = new List<NewsMsg>();

    //記錄是否有資料，但還沒存到裡面的flag
    private bool m_bPromoDataReceived = false;
    /// <summary>
    /// Sealed true by Update once every shown entry in m_ShouldPopupList has a texture;
    /// getIsPreparedNewsMsg and getIsPreparedPromoImage report it.
    /// </summary>
    private bool m_bPreparedNewsMsg = false;
    private bool m_bPreparedBuyCoinSytle = false;
    
    /// <summary>
    /// Set when a newbie pack entry is accepted; m_bIsNewbieDoAction is cleared again by Update's
    /// popup pass.
    /// </summary>
    private bool m_bIsNewbieDoAction = false;
    private bool m_bNewbieReceived = false;

    //NEWS
    private List<NewsMsg> m_NewsList = new List<NewsMsg>();
    /// <summary>
    /// Replaced by the newbie entry only when that offer is visible; otherwise the default NewsMsg
    /// stays.
    /// </summary>
    public NewsMsg m_SpecialOfferNews = new NewsMsg();

    /// <summary>
    /// Remaining special-offer countdown, in the units of the server's time_left. It is overwritten
    /// by each newbie pack reply, counted down in FixedUpdate and never left below zero by
    /// DecReciprocalTime.
    /// </summary>
    private float m_fReciprocalCount = 60.0f;
    /// <summary>
    /// Set by Update after image loads have been started; the news preparation step waits for it.
    /// </summary>
    private bool m_bIsCanPrepareNewsMsg = false;
    private bool m_bIsPeriodPassReceived = false;
    private bool m_bIsSpecialOfferNews = false;
    private bool m_bIsReciprocal = false;
    private string m_sSpecialOfferItemID = string.Empty;
    //Special offer count
    private int m_iSpecialOfferBuyTimesLimit = 0;
    private int m_iSpecialOfferBuyTimesNow = 0;
    private bool m_bIsBuyingSpecialOffer = false;

    private int m_iDownloadPicIndex;
    /// <summary>
    /// Set on entry to SetTextureToDataOfList and cleared when that coroutine finishes.
    /// </summary>
    private bool m_bIsDownLoading = false;

    private List<AccessPicData> m_AccessPicList = new List<AccessPicData>();
    /// <summary>
    /// Paces FixedUpdate's countdown through IsAbove(1.0f, true).
    /// </summary>
    private Timer m_CountTimer = new Timer();

    /// <summary>
    /// Assigned in Start, so it stays null until this component has started.
    /// </summary>
    public static NetworkForPromo Instance = null;

    public String GetSpecialOfferItemID()
    {
        return m_sSpecialOfferItemID;
    }
    public bool IsBuyingSpecialOffer()
    {
        return m_bIsBuyingSpecialOffer;
    }
    public void SetIsBuyingSpecialOffer(bool bIsBuyingSpecialOffer)
    {
        m_bIsBuyingSpecialOffer = bIsBuyingSpecialOffer;
    }

    private bool m_bHasNewsMsgShowed = false;
    public bool getHasNewsMsgShowed()
    {
        return m_bHasNewsMsgShowed;
    }
    public void setHasNewsMsgShowed(bool bHasNewsMsgShowed)
    {
        m_bHasNewsMsgShowed = bHasNewsMsgShowed;
    }

    //監控flag，檢查Promo的資料是否已準備完成
    public bool getIsPreparedNewsMsg()
    {
        return m_bPreparedNewsMsg;
    }
    public bool getIsPreparedPromoImage()
    {
        // True only when both the buy-coin style images and the popup images are ready.
        return (m_bPreparedBuyCoinSytle && m_bPreparedNewsMsg);
    }
    
    //以下為 靜態變數 //
    //PromoBuyCoin是否有收到
    public static bool st_bGettedNewsOrBuyCoinStyle = false;
    //第一次進入遊戲是否要顯示News，還是BuyCoinStyle
    public static bool st_bShouldShowNews = false;

    /// <summary> Class接取期限判斷完成的Event </summary>
    public Action Event_ReceivedPeriodInfo;

    /// <summary>
    /// Created anew by each SendGetPeriodInfo; OnGetPeriodRewards detaches from it after its one
    /// reply.
    /// </summary>
    private Network_Period m_PeriodObj = null;
    //是否收到Period期限判定
    public bool IsPeriodInfoReceived
    {
        get { return m_bIsPeriodPassReceived; }
    }

    public void AddSpecialOfferBuyTimes()
    {
        // Called after a special-offer purchase; once the count reaches
        // m_iSpecialOfferBuyTimesLimit, FixedUpdate stops counting down.
        m_iSpecialOfferBuyTimesNow++;
        Debug.Log("AddSpecialOfferBuyTimes, m_iSpecialOfferBuyTimesNow: " + m_iSpecialOfferBuyTimesNow);
    }
    public bool IsSpecialOfferBuyTimesGetLimit()
    {
        // With both counters at zero, as before any newbie pack reply or when buy_info lacks them,
        // 0 >= 0 makes this true.
        return m_iSpecialOfferBuyTimesNow >= m_iSpecialOfferBuyTimesLimit;
    }
    public void DecReciprocalTime(float fDecTime)
    {
        // For example, a count of 5 reduced by 8 gives -3, which the check below clamps to 0.
        m_fReciprocalCount -= fDecTime;
        if (m_fReciprocalCount < 0.0f)
        {
            m_fReciprocalCount = 0.0f;
        }
    }
    
    public bool IsSpecialOfferNews()
    {
        return m_bIsSpecialOfferNews;
    }
    public float GetReciprocalTime()
    {
        return m_fReciprocalCount;
    }
    public string GetReciprocalTimeStr()
    {
        return BaseFunc.getTimeString(m_fReciprocalCount);
    }
    public Texture2D getBuyCoinKanBanGirlTexture()
    {
        // Returns null while no KanBanGirl style has been chosen (index -1) or when the chosen
        // entry was hidden, as happens after its image fails to load.
        if (m_iShowBuyCoinKanBanGirlIndex < 0 || m_iShowBuyCoinKanBanGirlIndex > m_AllPromoBuyCoinStyleList.Count)
        {
            return null;
        }
        else if (m_AllPromoBuyCoinStyleList[m_iShowBuyCoinKanBanGirlIndex].m_bIsShow == false)
        {
            return null;
        }
        else
        {
            return m_AllPromoBuyCoinStyleList[m_iShowBuyCoinKanBanGirlIndex].m_Texture;
        }
    }
    public Texture2D getBuyCoinBGTexture()
    {
        // Same checks as the KanBanGirl getter, applied to the background index.
        if (m_iShowBuyCoinBGIndex < 0 || m_iShowBuyCoinBGIndex > m_AllPromoBuyCoinStyleList.Count)
        {
            return null;
        }
        else if (m_AllPromoBuyCoinStyleList[m_iShowBuyCoinBGIndex].m_bIsShow == false)
        {
            return null;
        }
        else
        {
            return m_AllPromoBuyCoinStyleList[m_iShowBuyCoinBGIndex].m_Texture;
        }
    }

    // Main 檢查要顯示的 Promo Pic
    public bool IsPromoPicShow
    {
        get { return m_bIsPromoPicShow; }
        set { m_bIsPromoPicShow = value; }
    }
    // Main 檢查要顯示的 Promo Reward
    public bool IsPromoRewardShow
    {
        get { return m_bIsPromoRewardShow; }
        set { m_bIsPromoRewardShow = value; }
    }
    
	// 按鈕位置
	private Vector2 GetOKBtnPos( PopUpOKBtnPosType type )
	{
		// NONE leaves Vector2.one, which callers read as no OK button. DEFAULT yields a fixed
		// offset, but the callers here only test the result against Vector2.one and then set their
		// own position.
		Vector2 Pos = Vector2.one;
		
		switch( type )
		{
		case PopUpOKBtnPosType.NONE:	
			break;	
		case PopUpOKBtnPosType.DEFAULT:
			Pos = new Vector2( 311f, -148f );
			break;
		}
		
		return Pos;
	}
    
    /// <summary>
    /// The position of each string in this array is cast straight to PushOKType in getPushOKType,
    /// so the entries must stay in the same order as that enum's values.
    /// </summary>
    private readonly string[] st_sPushOKTypeString = new string[] 
    {"none", //無事件
     "buy_coin", //購點頁面
     "profile",  //基本會員資料頁面
     "friend", //好友頁
     "rank", //排行榜
     "gift", //收到的禮物頁
     "set", //設定頁
     "web_site", //使用外部連結
     "buy_coin_now",//立即購點
     "buy_gem", //立即優惠購點
     "third_party", //第三方頁面
     "web_view" //內嵌連結
    };

    private PushOKType getPushOKType(string sPushOKType)
    {
        PushOKType type = PushOKType.NONE;
        
		// internal promotion
        int i = 0;
        // Exact, case-sensitive match against the known link names. For example, "friend" sits at
        // index 3 and becomes (PushOKType)3.
        for (i = 0; i < st_sPushOKTypeString.GetLength(0); i++)
        {
            if (sPushOKType == st_sPushOKTypeString[i])
            {
                type = (PushOKType)i;
                return type;
            }
        }
        
		// external promotion
		if (sPushOKType.IndexOf("http://") == 0 || sPushOKType.IndexOf("https://") == 0 )
		{
			return PushOKType.WEB_LINK;
		}
		else if ( sPushOKType.IndexOf("com.example.casino") == 0 )
        {
            return PushOKType.BUY_COIN_NOW;
        }
        
        return PushOKType.NONE;
    }
    
    /// <summary>設定遊戲會重讀的Member們。Ex.當登出時就該重置，避免換帳號時影響</summary>
    public void setMemberInit()
    {
        // Every flag the Update pipeline waits on goes back to false, so after a new login nothing
        // proceeds until fresh promo, popup and advertisement replies arrive.
        m_bIsPromoDoAction = false;
        m_bIsPromoPicShow = false;
        m_bIsHandleExpiredNewsPic = false;
        m_bHasNewsMsgShowed = false;
        m_bPromoDataReceived = false;
        m_bPreparedNewsMsg = false;
        m_bPreparedBuyCoinSytle = false;
        m_bIsSpecialOfferNews = false;
        m_bIsReciprocal = false;
        m_bIsNewbieDoAction = false;
        m_bNewbieReceived = false;
        m_bIsReceivePopupInfo = false;
        m_bIsReceiveAdvInfo = false;
        m_bIsCanPrepareNewsMsg = false;
        m_bIsPeriodPassReceived = false;

        // Textures are dropped from each entry before the lists are cleared, so other references
        // to the same NewsMsg objects, such as m_SpecialOfferNews, no longer hold them.
        foreach (NewsMsg data in m_ShouldPopupList)
        {
            data.m_texture = null;
        }
        foreach (NewsMsg data in m_AllPopupList)
        {
            data.m_texture = null;
        }
        m_AccessPicList.Clear();
        m_ShowRewardList.Clear();
        m_ShowPopupQueue.Clear();
        m_ShouldPopupList.Clear();
        m_AllPopupList.Clear();
    }
    /// <summary>公佈領獎相關訊息</summary>
    private void ReceiveGetPromoInfoEventFun(object sender, EventArgs e)
    {
        Debug.Log("NetworkForPromo ReceiveGetPromoInfoEventFun");

        // m_PromoViewType, m_PromoData and the m_Decorate... lists are parallel: entry i of each
        // describes the same promotion.
        NetworkConnt.ReceiveGetPromoInfoArgs get_promo_info_args = e as NetworkConnt.ReceiveGetPromoInfoArgs;

        RewardMsg        reward_msg = null;
        NewsMsg          newsData = null;
        RewardInfo       reward_info = null;
        PromoBuyCoinStyle promoBuyCoinData = null;
        PromoBuyCoinStyle buyCoinData = null;
        IList reward_list = null;
        IList news_list = null;
        IList leader_list = null;
        IList buy_coin_style_list = null;
        IList buyCoinList = null;
        Dictionary<int, object> leader     = null;
        
        int  iNewsCount = 0;
        int  iAllPopupCount = 0;
        int  iBuyCoinStyleCount = 0;
        bool bIsShouldDownload = false;
        int  iShowBuyCoinStyleKind = -1;
        
        // On the first reply in the process the static flag is still false, so POPUP entries are
        // selected for display. Once Update has accepted any shown popup, later replies select ADV
        // entries instead.
        st_bShouldShowNews = !st_bGettedNewsOrBuyCoinStyle;
        
        // Only code 0 is processed; any other code leaves m_bPromoDataReceived false, so Update
        // never starts the popup pass.
        if (get_promo_info_args.m_iCode == 0)
        {
            try
            {
                if (get_promo_info_args.m_PromoViewType.Count > 0)
                {
                    for (int i = 0; i < get_promo_info_args.m_PromoViewType.Count; i++ )
                    {
                        switch (get_promo_info_args.m_PromoViewType[i])
                        {
                        case "SEND_DECORATION":
                            reward_msg = new RewardMsg();
                            // A decoration gift becomes a reward message built from the parallel
                            // decoration lists at index i, with board type 5 and the GET_DECORATE
                            // kind.
                            reward_msg.m_sDecorateGiverID = get_promo_info_args.m_DecorateGiverID[i];
                            reward_msg.m_sDecorateGiverNickName = get_promo_info_args.m_DecorateGiverNickName[i];
                            reward_msg.m_sDecorateGiverFBID = get_promo_info_args.m_DecorateGiverFBID[i];
                            reward_msg.m_sDecorateDecoName = get_promo_info_args.m_DecorateDecoName[i];
                            reward_msg.m_iDecorateDecoPic = get_promo_info_args.m_DecorateDecoPic[i];
                            reward_msg.m_sDecorateMessage = get_promo_info_args.m_DecorateMessage[i];
                            reward_msg.m_iBoardType = 5;
                            reward_msg.m_MsgType = (SystemMessageControl.MsgKind.GET_DECORATE);
                            m_ShowRewardList.Add(reward_msg);
                            m_bIsPromoRewardShow = true;
                            break;
			            case "NORMAL_REWARD":
			            case "SPECIAL_REWARD":
			            case "RANK_REWARD_TOTAL_WIN":
			            case "RANK_REWARD_SINGLE_WIN":
			            case "RANK_REWARD_DAILY_CONTEST":
			            case "RANK_REWARD_WEEKLY_CONTEST":
			            case "SPECIAL_RANK_REWARD":
			            case "COMPLAIN_REWARD":
			            case "VIP_REWARD":
                            case "PERIOD_REWARD":
                            // Missing text keys become empty strings.
                            if (get_promo_info_args.m_PromoData[i] != null)
                            {
                                reward_msg = new RewardMsg();
                                reward_msg.m_sTopic = (get_promo_info_args.m_PromoData[i]["title"] != null) ? Convert.ToString(get_promo_info_args.m_PromoData[i]["title"]) : string.Empty;
                                reward_msg.m_sContent = (get_promo_info_args.m_PromoData[i]["msg"] != null) ? Convert.ToString(get_promo_info_args.m_PromoData[i]["msg"]) : string.Empty;
                                reward_msg.m_sReward = (get_promo_info_args.m_PromoData[i]["desc"] != null) ? Convert.ToString(get_promo_info_args.m_PromoData[i]["desc"]) : string.Empty;
                                reward_msg.m_sOKBtnText = (get_promo_info_args.m_PromoData[i]["btn"] != null) ? Convert.ToString(get_promo_info_args.m_PromoData[i]["btn"]) : string.Empty;
                            }

                            // SetSpecialStyle picks the message kind and board settings from the
                            // view-type string.
                            SetSpecialStyle(ref reward_msg, get_promo_info_args.m_PromoViewType[i]);
                            
                            IDictionary reward = (IDictionary)get_promo_info_args.m_PromoData[i]["reward"];
                            if (reward != null)
                            {
                                double coin = Convert.ToDouble(reward["coin"]);
                                double ticket = Convert.ToDouble(reward["ticket"]);
                                double pkticket = Convert.ToDouble(reward["pkticket"]);
                                double pkpass = Convert.ToDouble(reward["pkpass"]);
                                double vip_point = Convert.ToDouble(reward["vip_point"]);
                                if (coin > 0)
                                {
                                    reward_info = new RewardInfo();
                                    reward_info.m_RewardType = RewardType.GET_COIN;
                                    reward_info.m_dRewardValue = coin;
                                    reward_msg.m_RewardContent.Add(reward_info);
                                }
                                if (ticket > 0)
                                {
                                    reward_info = new RewardInfo();
                                    reward_info.m_RewardType = RewardType.GET_TICKET;
                                    reward_info.m_dRewardValue = ticket;
                                    reward_msg.m_RewardContent.Add(reward_info);
                                }
                                if (pkticket > 0)
                                {
                                    reward_info = new RewardInfo();
                                    reward_info.m_RewardType = RewardType.GET_PKTICKET;
                                    reward_info.m_dRewardValue = pkticket;
                                    reward_msg.m_RewardContent.Add(reward_info);
                                }
                                if (vip_point > 0)
                                {
                                    reward_info = new RewardInfo();
                                    reward_info.m_RewardType = RewardType.GET_VIP_POINT;
                                    reward_info.m_dRewardValue = vip_point;
                                    reward_msg.m_RewardContent.Add(reward_info);
                                }
                                // A positive pkpass clears the entries added above, so it becomes
                                // the only reward. For example, coin 100 with pkpass 1 yields a
                                // single GET_PKPASS entry of 1.
                                if (pkpass > 0)
                                {
                                    reward_msg.m_RewardContent.Clear();
                                    reward_info = new RewardInfo();
                                    reward_info.m_RewardType = RewardType.GET_PKPASS;
                                    reward_info.m_dRewardValue = pkpass;
                                    reward_msg.m_RewardContent.Add(reward_info);
                                }
                            }
                            
                            // Optional leaderboard: each leader's third_party_info id fills sFBID,
                            // and an absent id leaves it empty.
                            if (get_promo_info_args.m_PromoData[i].Contains("leader"))
                            {
                                leader_list = (IList)get_promo_info_args.m_PromoData[i]["leader"];
                                foreach (IDictionary leader_info in leader_list)
                                {
                                    RankLeaderInfo temp_leader_info = new RankLeaderInfo();
                                    temp_leader_info.sAutoId = Convert.ToString(leader_info["user_id"]);
                                    temp_leader_info.sCountry = Convert.ToString(leader_info["country"]);
                                    IDictionary tpinfo = (IDictionary) leader_info["third_party_info"];
                                    temp_leader_info.sFBID = (tpinfo["id"] != null) ? Convert.ToString(tpinfo["id"]) : string.Empty;
                                    temp_leader_info.sName = Convert.ToString(leader_info["nickname"]);
                                    reward_msg.m_LeaderContent.Add(temp_leader_info);
                                }
                            }
                            
                            m_ShowRewardList.Add(reward_msg);
                            
                            m_bIsPromoRewardShow = true;
                            break;
			            }
                    }
                    
                    // Set only when at least one view type was present in the reply.
                    m_bIsPromoDoAction = true;
                }
            }
            catch (Exception e1)
            {
                // An exception stops the loop; messages added before it stay in m_ShowRewardList.
                Debug.Log(e1.Message);
                Debug.Log(e1.StackTrace);
            }
            
            // Set even when parsing threw, so Update still proceeds with whatever was collected.
            m_bPromoDataReceived = true;
        }
        Debug.Log("NetworkForPromo ReceiveGetPromoInfoEventFun - end");
    }

    // 設定 Newbie 小包
    private void ReceiveNewbiePackInfoEventFun(object sender, EventArgs e)
    {
        Debug.Log("ReceiveNewbiePackInfoEventFun");

        NetworkConnt.ReceiveDataArgs newbie_pack_info = e as NetworkConnt.ReceiveDataArgs;

        // A null payload leaves every list and flag untouched.
        if (newbie_pack_info.m_Data != null)
        {
            IDictionary dic = newbie_pack_info.m_Data;
            NewsMsg newsData = new NewsMsg();

            // Fixed promo ID for the newbie entry; CheckNewsRepeat compares later server popups
            // against it like any other entry in m_AllPopupList.
            newsData.m_sPromoID = "NewbiePackInfo ID";

            // 一些不應該讀不到的訊息
            newsData.m_sWebURL = (dic.Contains("background_image_link")) ? Convert.ToString(dic["background_image_link"]) : con_sError;
            newsData.m_dBuyMoneyAmount = (dic.Contains("credit"))               ? Convert.ToDouble(dic["credit"])              : 0;
            newsData.m_iBuyTicketAmount = (dic.Contains("ticket"))              ? Convert.ToInt32 (dic["ticket"])              : 0;
            newsData.m_sProductID = (dic.Contains("product_id"))                ? Convert.ToString(dic["product_id"])          : con_sError;

            // Both amounts being zero is only logged, and processing continues.
            if (newsData.m_dBuyMoneyAmount == 0 && newsData.m_iBuyTicketAmount == 0)
            {
                Debug.LogError("illegal money and ticket Amonut");
            }

            // 這個不應該讀不到
            if (newsData.m_sProductID == con_sError)
            {
                Debug.LogError("No Product ID");
                return;
            }
            if (newsData.m_sWebURL == con_sError)
            {
                Debug.LogError("No WebURL");
                return;
            }

            // price_info is required. Inside it, a missing USD key gives a price of 0, while a
            // null price_info only logs and continues.
            if (dic.Contains("price_info") == true)
            {
                IDictionary tempDic = (IDictionary)dic["price_info"];

                if (tempDic != null)
                {
                    newsData.m_fBuyPrice = (float)((tempDic.Contains("USD")) ? Convert.ToDouble(tempDic["USD"]) : 0);
                }
                else
                {
                    Debug.LogError("No USD Price Information");
                }
            }
            else
            {
                Debug.LogError("No Price Information");
                return;
            }

            // The OK button always pushes BUY_COIN_NOW; its position comes from x and y, each
            // defaulting to 0.
            if (dic.Contains("button_info") == true)
            {
                IDictionary tempDic = (IDictionary)dic["button_info"];
                newsData.m_PushOKType = PushOKType.BUY_COIN_NOW;

                newsData.m_sOKBtnText = (tempDic.Contains("text")) ? Convert.ToString(tempDic["text"]) : con_sError;
                newsData.m_OKBtnPos.x = (tempDic.Contains("x")) ? (float)Convert.ToDouble(tempDic["x"]) : 0;
                newsData.m_OKBtnPos.y = (tempDic.Contains("y")) ? (float)Convert.ToDouble(tempDic["y"]) : 0;
                
                if (newsData.m_sOKBtnText == con_sError)
                {
                    Debug.LogError("No OK Btn Text");
                    return;
                }
            }
            else
            {
                Debug.LogError("No Button Information");
                return;
            }

            if (dic.Contains("time_info") == true)
            {
                IDictionary tempDic = (IDictionary)dic["time_info"];
                
                // time_left overwrites m_fReciprocalCount before the visibility test, even when
                // the offer ends up hidden.
                m_fReciprocalCount = (tempDic.Contains("time_left")) ? (float)Convert.ToDouble(tempDic["time_left"]) : 0;
                newsData.m_ReciprocalPos.x = (tempDic.Contains("x")) ? (float)Convert.ToDouble(tempDic["x"]) : 0;
                newsData.m_ReciprocalPos.y = (tempDic.Contains("y")) ? (float)Convert.ToDouble(tempDic["y"]) : 0;
            }
            else
            {
                Debug.LogError("No Button Information");
                return;
            }

            if (dic.Contains("buy_info") == true)
            {
                IDictionary tempDic = (IDictionary)dic["buy_info"];
                
                // These counters decide visibility below and also gate FixedUpdate's countdown
                // through IsSpecialOfferBuyTimesGetLimit.
                m_iSpecialOfferBuyTimesNow = (tempDic.Contains("current_buy_times")) ? Convert.ToInt32(tempDic["current_buy_times"]) : 0;
                m_iSpecialOfferBuyTimesLimit = (tempDic.Contains("max_buy_times")) ? Convert.ToInt32(tempDic["max_buy_times"]) : 0;
            }
            else
            {
                Debug.LogError("No Button Information");
                return;
            }
            
            // The offer shows only while purchases remain and time is left. For example, current
            // 0, max 1 and time_left 120 shows it and starts the countdown, while current 1, max 1
            // hides it.
            if (m_iSpecialOfferBuyTimesNow < m_iSpecialOfferBuyTimesLimit && m_fReciprocalCount > 0.0f)
            {
                newsData.m_bIsShow = true;
                newsData.m_bIsReciprocalShow = true;
                m_bIsPromoPicShow = true;
                m_bIsReciprocal = true;
                m_bIsSpecialOfferNews = true;
                m_sSpecialOfferItemID = newsData.m_sProductID;
                m_SpecialOfferNews = newsData;
            }
            else
            {
                newsData.m_bIsShow = false;
            }


            Debug.Log("newsData.m_sWebURL: " + newsData.m_sWebURL + ", m_sOKBtnText: " + newsData.m_sOKBtnText + ", m_PushOKType: " + newsData.m_PushOKType);
            // Inserted at the front even when hidden; Update skips hidden entries for display but
            // still downloads their image if no cached file exists.
            m_AllPopupList.Insert(0, newsData);

            m_bIsNewbieDoAction = true;
            m_bNewbieReceived = true;
        }

        Debug.Log("ReceiveNewbiePackInfoEventFun - end");
    }
    /// <summary>依認定的ViewType，判斷是否是該有的特效樣式</summary>
    public void SetSpecialStyle( ref RewardMsg rewardData, string ViewType )
    {
        // Enum names are compared as strings, so the view type must spell the PromoViewType member
        // exactly. NORMAL_REWARD and SPECIAL_RANK_REWARD reach the final branch.
        if (ViewType == NetworkConnt.PromoViewType.SPECIAL_REWARD.ToString())
        {
            rewardData.m_MsgType = SystemMessageControl.MsgKind.MONA_StringMsg;
            rewardData.m_iLisaType = 0;
            rewardData.m_iBoardType = 2;
            rewardData.m_iBoardStyle = 0;
        }
        else if (ViewType == NetworkConnt.PromoViewType.PERIOD_REWARD.ToString())
        {
            rewardData.m_MsgType = SystemMessageControl.MsgKind.MONA_StringMsg;
            rewardData.m_iLisaType = 2;
            rewardData.m_iBoardStyle = 1;
            rewardData.m_iBoardType = 2;
        }
        else if (ViewType == NetworkConnt.PromoViewType.VIP_REWARD.ToString())
        {
            rewardData.m_MsgType = SystemMessageControl.MsgKind.MONA_StringMsg;
            rewardData.m_iLisaType = 1;
            rewardData.m_iBoardStyle = 1;
            rewardData.m_iBoardType = 2;
        }
        else if (ViewType == NetworkConnt.PromoViewType.COMPLAIN_REWARD.ToString())
        {
            rewardData.m_MsgType = SystemMessageControl.MsgKind.MONA_StringMsg;
            rewardData.m_iLisaType = 2;
            rewardData.m_iBoardStyle = 2;
            rewardData.m_iBoardType = 2;
        }
        else if (ViewType == NetworkConnt.PromoViewType.RANK_REWARD_SINGLE_WIN.ToString())
        {
            // Both rank win kinds share WEB_NORMAL with board type 0.
            rewardData.m_MsgType = SystemMessageControl.MsgKind.WEB_NORMAL;
            rewardData.m_iBoardType = 0;
        }
        else if (ViewType == NetworkConnt.PromoViewType.RANK_REWARD_TOTAL_WIN.ToString())
        {
            rewardData.m_MsgType = SystemMessageControl.MsgKind.WEB_NORMAL;
            rewardData.m_iBoardType = 0;
        }
        else if (ViewType == NetworkConnt.PromoViewType.RANK_REWARD_DAILY_CONTEST.ToString())
        {
            rewardData.m_MsgType = SystemMessageControl.MsgKind.DailyContestAwardMsg;
            rewardData.m_iBoardType = 6;
        }
        else if (ViewType == NetworkConnt.PromoViewType.RANK_REWARD_WEEKLY_CONTEST.ToString())
        {
            rewardData.m_MsgType = SystemMessageControl.MsgKind.WeeklyContestAwardMsg;
            rewardData.m_iBoardType = 7;
        }
        else
        {
            // Any view type not matched above gets the plain StringMsg kind and board type 0.
            rewardData.m_MsgType = SystemMessageControl.MsgKind.StringMsg;
            rewardData.m_iBoardType = 0;
        }
    }

    //POPUP與NEWS的Texture的IEnumerator
    private IEnumerator SetTextureToDataOfList( string sFileURL, PromoProtocolID PromoType, int iIndex, string sFolder = null, string sFileName = null )
    {
        // Set on entry and cleared only at the very end, after the load and any save.
        m_bIsDownLoading = true;
        WWW Pic = null;

        bool bIsShouldSave = false;
        bool bIsExist = false;
        bool bIsWebPlayer = false;
        bIsExist = File.Exists(sFileURL);
        if (sFolder != string.Empty && sFolder != null && sFileName != string.Empty && sFileName != null)
        {
            bIsShouldSave = true;
        }

        Debug.Log("SetTexture sFileURL: " + sFileURL);
        // An empty URL, or a missing local file with no save target, loads nothing and leaves the
        // entry's texture and m_bIsShow unchanged.
        if (sFileURL != null && sFileURL != string.Empty)
        {
            if (bIsExist == true || bIsShouldSave == true || bIsWebPlayer == true)
            {
                // 如果是Webplay版或該下載的連結，就是用原始的http
                if (bIsShouldSave == true || bIsWebPlayer == true)
                {
                    Pic = new WWW(sFileURL);
                }
                else
                {
                    Pic = new WWW("file://" + sFileURL);
                }

                // Suspends until the request completes; the list entry is looked up only
                // afterwards, by the index captured when the coroutine started.
                yield return Pic;
                try
                {
                    // Only data that BaseFunc recognises as PNG or JPG is used; the texture goes
                    // to the list chosen by PromoType, at iIndex.
                    if (BaseFunc.IsPNG(Pic) || BaseFunc.IsJPG(Pic))
                    {
                        if (PromoType == PromoProtocolID.POPUP)
                        {
                            m_ShouldPopupList[iIndex].m_texture = Pic.texture;
                        }
                        else if (PromoType == PromoProtocolID.BUY_COIN_STYLE)
                        {
                            m_AllPromoBuyCoinStyleList[iIndex].m_Texture = Pic.texture;
                        }
                        else if (PromoType == PromoProtocolID.NEWS)
                        {
                            m_NewsList[iIndex].m_texture = Pic.texture;
                        }


                        // Cached copy: the folder is created if needed, and the file is written
                        // only when the request reported no error. FileMode.Create overwrites any
                        // existing file of that name.
                        if (bIsShouldSave == true)
                        {

                            if (Directory.Exists(sFolder) == false)
                            {
                                Debug.Log("create: " + sFolder);
                                Directory.CreateDirectory(sFolder);
                            }
                            if (Pic.error == null)
                            {
                                string sFilePath = sFolder + "/" + sFileName;
                                FileStream fsFile = new FileStream(sFilePath, FileMode.Create, FileAccess.Write);
                                fsFile.Write(Pic.bytes, 0, Pic.bytes.Length);
                                fsFile.Close();

                            }
                        }
                    }
                    else
                    {
                        // Unusable data hides the entry, so Update's readiness counts stop waiting
                        // for it.
                        if (PromoType == PromoProtocolID.POPUP)
                        {
                            m_ShouldPopupList[iIndex].m_bIsShow = false;
                        }
                        else if (PromoType == PromoProtocolID.BUY_COIN_STYLE)
                        {
                            m_AllPromoBuyCoinStyleList[iIndex].m_bIsShow = false;
                        }
                        else if (PromoType == PromoProtocolID.NEWS)
                        {
                            m_NewsList[iIndex].m_bIsShow = false;
                        }

                        Debug.LogWarning("SetTextureToBuyCoinStyle Warning: ");
                    }
                }
                catch (Exception e)
                {
                    // Any exception, including one raised while saving, hides the entry the same
                    // way, even if its texture was already assigned.
                    if (PromoType == PromoProtocolID.POPUP)
                    {
                        m_ShouldPopupList[iIndex].m_bIsShow = false;
                    }
                    else if (PromoType == PromoProtocolID.BUY_COIN_STYLE)
                    {
                        m_AllPromoBuyCoinStyleList[iIndex].m_bIsShow = false;
                    }
                    else if (PromoType == PromoProtocolID.NEWS)
                    {
                        m_NewsList[iIndex].m_bIsShow = false;
                    }

                    Debug.LogWarning("SetTextureToBuyCoinStyle Warning: " + e.Message + ", stack: " + e.StackTrace);
                }
                Pic = null;
            }
        }

        Debug.Log("SetTextureToDataOfList: " + sFileURL + ", " + PromoType + "(" + iIndex + ")");

        m_bIsDownLoading = false;
    }

    void Start()
    {
        // Set here, after OnEnable has already subscribed the handlers.
        Instance = this;
    }

    // 做倒數計時
    void FixedUpdate()
    {
        // Counts down only while a countdown is active, the timer reports a full interval and the
        // purchase limit is not yet reached.
        if (m_bIsReciprocal && m_CountTimer.IsAbove(1.0f, true) && !IsSpecialOfferBuyTimesGetLimit())
        {
            // One unit per tick. For example, 1.5 becomes 0.5; on the next tick 0.5 - 1 is not
            // positive, so the count is zeroed and the special-offer and countdown flags are
            // cleared.
            if (m_fReciprocalCount - 1.0f > 0.0f)
            {
                m_fReciprocalCount--;
            }
            else
            {
                m_fReciprocalCount = 0;
                m_bIsSpecialOfferNews = false;
                m_bIsReciprocal = false;
            }            
        }
    }

    void Update()
    {
        int i = 0;
        int iShowCount = 0;
        int iBuyCoinStyleShowCount = 0;
        int iShowBuyCoinStyleKind = -1;
        
        bool bIsFoundTrue = false;
        bool bIsExistPic = false;
        
        // Nothing happens until a promo info reply with code 0 has set m_bPromoDataReceived.
        if (m_bPromoDataReceived)
        {
            // Runs once per pair of popup and advertisement replies, since the two flags are
            // cleared straight away.
            if (m_bIsReceivePopupInfo && m_bIsReceiveAdvInfo)
            {
                m_bIsPromoDoAction = false;
                m_bIsReceivePopupInfo = false;
                m_bIsReceiveAdvInfo = false;
                m_bIsNewbieDoAction = false;

                Debug.LogError("m_AllPopupList.Count: " + m_AllPopupList.Count);
                for (i = 0; i < m_AllPopupList.Count; i++)
                {
                    NewsMsg newsData = m_AllPopupList[i];
                    // A cached copy at m_sFilePath is preferred; otherwise the web URL is loaded
                    // and saved to the entry's folder and file name.
                    bIsExistPic = File.Exists(newsData.m_sFilePath);
                    Debug.Log( "bIsExistPic: " + bIsExistPic + ", newsData.m_sFilePath: " + newsData.m_sFilePath + ", newsData.m_bIsShow: " + newsData.m_bIsShow);
                    if (newsData.m_bIsShow == true)
                    {
                        // Any shown entry sets the static flag, so later promo replies switch to
                        // selecting ADV entries.
                        st_bGettedNewsOrBuyCoinStyle = true;
                        m_ShouldPopupList.Add(newsData);

                        if (bIsExistPic == true)
                        {
                            // Count - 1 is the position just added, which the coroutine uses when
                            // the load finishes.
                            StartCoroutine(SetTextureToDataOfList(newsData.m_sFilePath, PromoProtocolID.POPUP, m_ShouldPopupList.Count - 1, null, null));
                        }
                        else
                        {
                            StartCoroutine(SetTextureToDataOfList(newsData.m_sWebURL, PromoProtocolID.POPUP, m_ShouldPopupList.Count - 1, newsData.m_sFolderPath, newsData.m_sFileName));
                        }
                    }
                    else    // Discard Data which is out of show condition (time ,version)
                    {
                        // Hidden entries are not shown, but their images are still fetched into
                        // the cache if missing.
                        if (bIsExistPic == false)
                        {
                            Debug.Log("Download newsData.m_sWebURL: " + newsData.m_sWebURL + ", m_sOKBtnText: " + newsData.m_sOKBtnText + ", m_PushOKType: " + newsData.m_PushOKType);
                            StartCoroutine(NetworkForDownload.FileDownload(newsData.m_sWebURL, newsData.m_sFolderPath, newsData.m_sFileName));
                        }
                    }
                }                
                
                // When both indices start at -1, only the first shown entry of each kind is chosen
                // and loaded. For example, shown entries [BACKGROUND, KANBAN_GIRL, BACKGROUND]
                // choose background 0 and KanBanGirl 1, and the third entry is neither loaded nor
                // downloaded.
                for (i = 0; i < m_AllPromoBuyCoinStyleList.Count; i++)
                {
                    PromoBuyCoinStyle promoBuyCoinData = m_AllPromoBuyCoinStyleList[i];
                    bIsExistPic = File.Exists(promoBuyCoinData.m_sFilePath);
                    Debug.Log("iBuyCoinStyleCount: " + i);
                    if (promoBuyCoinData.m_bIsShow == true)
					{
                        bIsFoundTrue = false;
                        if (promoBuyCoinData.m_Kind == PromoBuyCoinStyleKind.KANBAN_GIRL && m_iShowBuyCoinKanBanGirlIndex < 0)
                        {
                            m_iShowBuyCoinKanBanGirlIndex = i;
                            bIsFoundTrue = true;
                        }
                        else if (promoBuyCoinData.m_Kind == PromoBuyCoinStyleKind.BACKGROUND && m_iShowBuyCoinBGIndex < 0)
                        {
                            m_iShowBuyCoinBGIndex = i;
                            bIsFoundTrue = true;
                        }

                        if (bIsFoundTrue)
                        {
                            if (bIsExistPic == true)
                            {
                                StartCoroutine(SetTextureToDataOfList(promoBuyCoinData.m_sFilePath, PromoProtocolID.BUY_COIN_STYLE, i, null, null));
                            }
                            else
                            {
                                StartCoroutine(SetTextureToDataOfList(promoBuyCoinData.m_sWebURL, PromoProtocolID.BUY_COIN_STYLE, i, promoBuyCoinData.m_sFolderPath, promoBuyCoinData.m_sFileName));
                            }
                        }
                    }
                    else    // Discard Data which is out of show condition (time ,version)
                    {
                        if (bIsExistPic == false)
                        {
                            Debug.Log("Download promoBuyCoinData.m_sWebURL: " + promoBuyCoinData.m_sWebURL + ", m_Kind: " + promoBuyCoinData.m_Kind);
                            StartCoroutine(NetworkForDownload.FileDownload(promoBuyCoinData.m_sWebURL, promoBuyCoinData.m_sFolderPath, promoBuyCoinData.m_sFileName));
                        }
                    }
                }
                // Allows the news preparation step below to start checking textures.
                m_bIsCanPrepareNewsMsg = true;
            }

            //PopUp - News Preparation

            if (m_bPreparedNewsMsg == false && m_bIsCanPrepareNewsMsg)
            {                
                //判斷必要顯示的News是否都下載完了，有就seal住Flag
                iShowCount = 0;
                // The loop breaks at the first shown entry still lacking a texture, so the count
                // matches getShouldShowCountInList only when every shown entry has one. Entries
                // hidden after a failed load drop out of both counts: with three shown entries and
                // one failure, the target becomes 2.
                foreach (NewsMsg data in m_ShouldPopupList)
                {
                    if (data.m_bIsShow)
                    {
                        if (data.m_texture == null)
                        {
                            break;
                        }
                        else
                        {
                            iShowCount++;
                        }
                    }
                }

                if (iShowCount == getShouldShowCountInList(m_ShouldPopupList))
                {
                    foreach (NewsMsg data in m_ShouldPopupList)
                    {                        
                        // Entries that LoginData.GetTodayNotShowPopUp reports as not to be shown
                        // are skipped. The rest are queued as POPUP or ADV entries according to
                        // st_bShouldShowNews.
                        if (data.m_bIsShow && !LoginData.Instance.GetTodayNotShowPopUp( data) )
                        {
                            // Reset for each eligible entry, including entries of the type that is
                            // not queued.
                            PlayerData.Instance.m_bIsTickNotShowPopUp = false;
                            if (st_bShouldShowNews && data.m_type == NewsMsg.type.POPUP)
                            {
                                m_ShowPopupQueue.Enqueue(data);
                            }
                            else if( !st_bShouldShowNews && data.m_type == NewsMsg.type.ADV)
                            {
                                m_ShowPopupQueue.Enqueue(data);
                            }
                        }                        
                    }
                    Debug.Log("m_bPreparedNewsMsg = true!!iNewsCount: " + iShowCount + ", st_bShouldShowNews: " + st_bShouldShowNews);
                    // Sealed, so this step does not run again until setMemberInit clears it.
                    m_bPreparedNewsMsg = true;
                }
            }
            
            //Buy Coin Style - Promo Preparation

            if (m_bPreparedBuyCoinSytle == false)
            {
                //判斷必要顯示的BuyScene是否都下載完了，有就seal住Flag
                iBuyCoinStyleShowCount = 0;
                // A slot counts as ready when no entry was chosen for it, or when the chosen entry
                // has a texture or was hidden; both slots ready gives 2. With both indices still
                // at -1, this seals on the first pass.
                if ((m_iShowBuyCoinKanBanGirlIndex >= 0 && 
                     (m_AllPromoBuyCoinStyleList[m_iShowBuyCoinKanBanGirlIndex].m_Texture != null || m_AllPromoBuyCoinStyleList[m_iShowBuyCoinKanBanGirlIndex].m_bIsShow == false)) || m_iShowBuyCoinKanBanGirlIndex < 0)
                {
                    iBuyCoinStyleShowCount++;
                }

                if ((m_iShowBuyCoinBGIndex >= 0 &&
                    (m_AllPromoBuyCoinStyleList[m_iShowBuyCoinBGIndex].m_Texture != null || m_AllPromoBuyCoinStyleList[m_iShowBuyCoinBGIndex].m_bIsShow == false)) || m_iShowBuyCoinBGIndex < 0)
                {
                    iBuyCoinStyleShowCount++;
                }

                if (iBuyCoinStyleShowCount == 2)
                {
                    m_bPreparedBuyCoinSytle = true;
                }
            }               
        }
        // Runs once after a news popup has been shown, and again only after setMemberInit resets
        // the flag.
        if (m_bHasNewsMsgShowed == true && m_bIsHandleExpiredNewsPic == false)
        {
            m_bIsHandleExpiredNewsPic = true;
            DeleteExpiredNewsPic();
        }
    }

    // 取得這個news list中有幾個ShouldShow
    private int getShouldShowCountInList(List<NewsMsg> newsMsgList)
    {
        // Counts entries with m_bIsShow true; Update compares this with the number of shown
        // entries that already have textures.
        int iShowCount = 0;

        foreach (NewsMsg data in newsMsgList)
        {
            if (data.m_bIsShow == true)
            {
                iShowCount++;
            }
        }

        return iShowCount;
    }
    
    public void DeleteAllPromoAndCouponAndProfileFromDoc()
    {
        // Clears the files in three folders under Unity's persistentDataPath.
        DeleteAllThingFromPath(Application.persistentDataPath + "/Promo");
        DeleteAllThingFromPath(Application.persistentDataPath + "/Coupon");
        DeleteAllThingFromPath(Application.persistentDataPath + "/Profile");
    }

    /// <summary>
    /// Deletes only the top-level files of the folder; subfolders and their contents stay, and a
    /// missing folder does nothing.
    /// </summary>
    public void DeleteAllThingFromPath(string sFilePath)
    {
        FileInfo file;
        string[] files = null;
        string sFileName = string.Empty;
        string sTempDate = string.Empty;
        DateTime dtFileDate;
        DateTime dtToday = DateTime.UtcNow;
        
        Debug.Log("Delete sFilePath: " + sFilePath);
        if (Directory.Exists(sFilePath))
        {
            files = Directory.GetFiles(sFilePath);
            foreach (string fileURL in files) 
            {
                file = new FileInfo(fileURL);
                sFileName = file.Name.ToString().Trim();
                
                Debug.Log("Delete: " + sFilePath + "/" + sFileName);
                try
                {
                    // An IOException on one file is written to the console, and the loop continues
                    // with the rest.
                    File.Delete(sFilePath + "/" + sFileName);
                }
                catch (IOException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
    }

    public void DeleteAllNewsPic()
    {
        // Uses GameManager.st_sDocumentFolder as its root, unlike
        // DeleteAllPromoAndCouponAndProfileFromDoc.
        DeleteAllThingFromPath(GameManager.st_sDocumentFolder + "/Promo");
    }
    public void SendGetPopupInfo()
    {
        // Sends the device language and platform with the IGNORE_BUT_RETRY level;
        // GetPopupInfoCallback receives the reply.
        JSON data = new JSON();
        data["lang"] = DeviceInformation.Languages(true);
		data["device"] = DeviceInformation.GetDevicePlatform();
        m_pNetwork.sendCmd( CMD.GET_POPUP_INFO, data, 
			CmdData.LEVEL.IGNORE_BUT_RETRY, new ArkClient.ArkCallback( this.GetPopupInfoCallback ) );
    }
    public void SendGetAdvInfo()
    {
        // Same request shape as SendGetPopupInfo, under GET_ADV_INFO; GetAdvInfoCallback receives
        // the reply.
        JSON data = new JSON();
        data["lang"] = DeviceInformation.Languages(true);
		data["device"] = DeviceInformation.GetDevicePlatform();
        m_pNetwork.sendCmd( CMD.GET_ADV_INFO, data, 
			CmdData.LEVEL.IGNORE_BUT_RETRY, new ArkClient.ArkCallback( this.GetAdvInfoCallback ) );
    }
	
	public void SendGetNewsInfo()
    {
        // Sends the same GET_POPUP_INFO command as SendGetPopupInfo. Only the callback differs, so
        // the replies land in m_NewsList as NEWS entries.
        JSON data = new JSON();
        data["lang"] = DeviceInformation.Languages(true);
		data["device"] = DeviceInformation.GetDevicePlatform();
        m_pNetwork.sendCmd( CMD.GET_POPUP_INFO, data, 
			CmdData.LEVEL.IGNORE_BUT_RETRY, new ArkClient.ArkCallback( this.GetNewsInfoCallback ) );
    }
    // 傳送期限判斷封包
    public void SendGetPeriodInfo(bool ForceGet = false)
    {
        // Cleared first, so IsPeriodInfoReceived stays false until OnGetPeriodRewards runs for
        // this request.
        m_bIsPeriodPassReceived = false;
        m_PeriodObj = new Network_Period();
        // A fresh Network_Period for each request; the handler detaches itself after one reply.
        m_PeriodObj.Event_ReceivePeriodData += OnGetPeriodRewards;
        m_PeriodObj.SendGetPeriodInfo(ForceGet);
    }

    private void GetPopupInfoCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        // A failed status is only logged; the parsing below still runs and the received flag is
        // still set.
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetPopupInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("GetPopupInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
        }
        
		// data.popup_info_list holds one object per popup, each keeping its fields under its own
		// data key.
		JSON data = cmdData.ToJSON("data");
		if (data.fields.ContainsKey("popup_info_list"))
		{
			JSON[] popup_info_list = data.ToArray<JSON>("popup_info_list");
			for (int i = 0; i < popup_info_list.Length; i++)
			{
				NewsMsg newsData = new NewsMsg();
				newsData.m_type = NewsMsg.type.POPUP;
				JSON popup_info_data = popup_info_list[i].ToJSON("data");
				newsData.m_bIsShow = true;
				
				// 可不可以隱藏(可，就不用過期)
				if (popup_info_data.fields.ContainsKey("can_hide"))
                {
                    // can_hide decides m_bIsTodayBtnShow; when the key is absent, NewsMsg's
                    // default stays.
                    newsData.m_bIsTodayBtnShow = popup_info_data.ToBoolean("can_hide");
                }
                
                newsData.m_sPromoID = popup_info_data.ToString("popup_id");
				newsData.m_sWebURL = popup_info_data.ToString("pic_url");
                newsData.m_PushOKType = getPushOKType(popup_info_data.ToString("btn_link"));
				newsData.m_sOKBtnText = popup_info_data.ToString("btn_msg");
				
				// btn_pos must name a PopUpOKBtnPosType member: DEFAULT shows the OK button at a
				// fixed position, and NONE hides it.
				PopUpOKBtnPosType type = (PopUpOKBtnPosType)Enum.Parse(typeof(PopUpOKBtnPosType), popup_info_data.ToString("btn_pos"));
                if (GetOKBtnPos(type) != Vector2.one)
				{
					newsData.m_OKBtnPos = new Vector2( 318f, -223f );
					newsData.m_bIsOKBtnShow = true;
				}
				else
				{
					newsData.m_bIsOKBtnShow = false;
				}

				// Only web links keep the raw btn_link as the outgoing address.
				if (newsData.m_PushOKType == PushOKType.WEB_LINK)
				{
					newsData.m_sOutLink = popup_info_data.ToString("btn_link");
				}
				
				Debug.Log
				( 
					"popupData.m_sWebURL: " + newsData.m_sWebURL + 
					", m_sOKBtnText: " + newsData.m_sOKBtnText + 
					", m_PushOKType: " + newsData.m_PushOKType.ToString()
				);

				// Entries whose popup_id is already in m_AllPopupList are dropped, but
				// m_bIsPromoPicShow is still raised for them.
				if (!CheckNewsRepeat(newsData))
				{
					m_AllPopupList.Add(newsData);
				}
				
				m_bIsPromoPicShow = true;
			}
		}
        
		// Update waits for this together with m_bIsReceiveAdvInfo.
		m_bIsReceivePopupInfo = true;
    }
    
    private void GetAdvInfoCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        // Same parsing as GetPopupInfoCallback, except that entries are typed ADV and the reply
        // sets m_bIsReceiveAdvInfo.
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetAdvInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("GetAdvInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
        }
        
		JSON data = cmdData.ToJSON("data");
		if (data.fields.ContainsKey("popup_info_list"))
		{
			JSON[] popup_info_list = data.ToArray<JSON>("popup_info_list");
			for (int i = 0; i < popup_info_list.Length; i++)
			{
				NewsMsg advData = new NewsMsg();
				advData.m_type = NewsMsg.type.ADV;
				JSON popup_info_data = popup_info_list[i].ToJSON("data");
				advData.m_bIsShow = true;

				if (popup_info_data.fields.ContainsKey("can_hide"))
                {
                    advData.m_bIsTodayBtnShow = popup_info_data.ToBoolean("can_hide");
                }
                advData.m_sPromoID = popup_info_data.ToString("popup_id");
				advData.m_sWebURL = popup_info_data.ToString("pic_url");
                advData.m_PushOKType = getPushOKType(popup_info_data.ToString("btn_link"));
				advData.m_sOKBtnText = popup_info_data.ToString("btn_msg");
				
				PopUpOKBtnPosType type = (PopUpOKBtnPosType)Enum.Parse(typeof(PopUpOKBtnPosType), popup_info_data.ToString("btn_pos"));
                if (GetOKBtnPos(type) != Vector2.one)
				{
					advData.m_OKBtnPos = new Vector2( 318f, -223f );
					advData.m_bIsOKBtnShow = true;
				}
				else
				{
					advData.m_bIsOKBtnShow = false;
				}

				if (advData.m_PushOKType == PushOKType.WEB_LINK)
				{
					advData.m_sOutLink = popup_info_data.ToString("btn_link");
				}
				
				Debug.Log
				( 
					"advData.m_sWebURL: " + advData.m_sWebURL + 
					", m_sOKBtnText: " + advData.m_sOKBtnText + 
					", m_PushOKType: " + advData.m_PushOKType.ToString() 
				);
				if (!CheckNewsRepeat(advData))
				{
					m_AllPopupList.Add(advData);
				}
				
				m_bIsPromoPicShow = true;
			}
		}

        m_bIsReceiveAdvInfo = true;
    }

	private void GetNewsInfoCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        // Parses the same list shape into NEWS entries for m_NewsList, without reading can_hide,
        // setting a button position, deduplicating or raising any received flag.
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetNewsInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("GetNewsInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
        }
        
		JSON data = cmdData.ToJSON("data");
		if (data.fields.ContainsKey("popup_info_list"))
		{
			JSON[] popup_info_list = data.ToArray<JSON>("popup_info_list");
			for (int i = 0; i < popup_info_list.Length; i++)
			{
				NewsMsg newsData = new NewsMsg();
				newsData.m_type = NewsMsg.type.NEWS;
				JSON popup_info_data = popup_info_list[i].ToJSON("data");
				newsData.m_bIsShow = true;
				newsData.m_sPromoID = popup_info_data.ToString("popup_id");
				newsData.m_sWebURL = popup_info_data.ToString("pic_url");
                newsData.m_PushOKType = getPushOKType(popup_info_data.ToString("btn_link"));
				newsData.m_sOKBtnText = popup_info_data.ToString("btn_msg");
				
				PopUpOKBtnPosType type = (PopUpOKBtnPosType)Enum.Parse(typeof(PopUpOKBtnPosType), popup_info_data.ToString("btn_pos"));
                if (GetOKBtnPos(type) != Vector2.one)
                {
	                newsData.m_bIsOKBtnShow = true;
				}
				else
				{
					newsData.m_bIsOKBtnShow = false;
				}
				
				if (newsData.m_PushOKType == PushOKType.WEB_LINK)
				{
					newsData.m_sOutLink = popup_info_data.ToString("btn_link");
				}
				
				Debug.Log
				( 
					"advData.m_sWebURL: " + newsData.m_sWebURL + 
					", m_sOKBtnText: " + newsData.m_sOKBtnText + 
					", m_PushOKType: " + newsData.m_PushOKType.ToString() 
				);
				m_NewsList.Add( newsData );
			}
		}
    }
    
    /// <summary>獲得Period的期限判斷</summary>
    private void OnGetPeriodRewards(List<RewardMsg> MsgList)
    {
        // Unsubscribes first, so a later raise of that event no longer reaches this method.
        m_PeriodObj.Event_ReceivePeriodData -= OnGetPeriodRewards;

        if (MsgList != null)
        {
            // A null list adds nothing but still marks the period info as received.
            m_ShowRewardList.AddRange(MsgList);
        }

        m_bIsPeriodPassReceived = true;

        // Listeners run after the flag is set, so IsPeriodInfoReceived is already true inside
        // them.
        if (Event_ReceivedPeriodInfo != null)
        {
            Event_ReceivedPeriodInfo();
        }
    }

    #region SetBannerPic

    /// <summary>
    /// Number of banner loads finished since the last StartSetBannerPic; compared with the icon
    /// count to signal completion.
    /// </summary>
    private int m_iSetBannerPicCnt = 0;

    /// <summary>Banner小圖示開始設定圖片</summary>
    public void StartSetBannerPic()
    {
        // With no icons, completion is signalled at once.
        if (NetworkConnt.s_BannerIconInfoList.Count <= 0)
        {
            NetworkConnt.Instance.setIsBannerInfoReceived(true);
            return;
        }

        m_iSetBannerPicCnt = 0;
        for (int i = 0; i < NetworkConnt.s_BannerIconInfoList.Count; i++)
        {
            BannerIconInfo iconInfo = NetworkConnt.s_BannerIconInfoList[i];
            // A cached file is preferred; otherwise the web URL is loaded and saved to the icon's
            // folder and file name.
            bool bIsExistPic = File.Exists(NetworkConnt.s_BannerIconInfoList[i].m_sFilePath);
            if (bIsExistPic == true)
            {
                StartCoroutine(SetBannerTextureToDataOfList(
                    iconInfo.m_sFilePath, i, null, null));
            }
            else
            {
                StartCoroutine(SetBannerTextureToDataOfList(
                    iconInfo.m_sPicURL, i, iconInfo.m_sFolderPath, iconInfo.m_sFileName));
            }
        }
    }

    /// <summary>Banner小圖示設定圖片</summary>
    private IEnumerator SetBannerTextureToDataOfList(string sFileURL, int iIndex, string sFolder = null, string sFileName = null)
    {
        // Same load-and-cache flow as SetTextureToDataOfList, but it writes into
        // NetworkConnt.s_BannerIconInfoList[iIndex] and counts completions.
        WWW Pic = null;

        bool bIsShouldSave = false;
        bool bIsExist = false;
        bool bIsWebPlayer = false;

        bIsExist = File.Exists(sFileURL);

        if (sFolder != string.Empty && sFolder != null && sFileName != string.Empty && sFileName != null)
        {
            bIsShouldSave = true;
        }

        Debug.Log("[Banner] SetTexture sFileURL: " + sFileURL);
        if (sFileURL != null && sFileURL != string.Empty)
        {
            if (bIsExist == true || bIsShouldSave == true || bIsWebPlayer == true)
            {
                // 如果是Webplay版或該下載的連結，就是用原始的http
                if (bIsShouldSave == true || bIsWebPlayer == true)
                {
                    Pic = new WWW(sFileURL);
                }
                else
                {
                    Pic = new WWW("file://" + sFileURL);
                }


                yield return Pic;
                try
                {
                    if (BaseFunc.IsPNG(Pic) || BaseFunc.IsJPG(Pic))
                    {

                        NetworkConnt.s_BannerIconInfoList[iIndex].m_texture = Pic.texture;

                        if (bIsShouldSave == true)
                        {

                            if (Directory.Exists(sFolder) == false)
                            {
                                Debug.Log(" [Banner] create: " + sFolder);
                                Directory.CreateDirectory(sFolder);
                            }
                            if (Pic.error == null)
                            {
                                string sFilePath = sFolder + "/" + sFileName;
                                FileStream fsFile = new FileStream(sFilePath, FileMode.Create, FileAccess.Write);
                                fsFile.Write(Pic.bytes, 0, Pic.bytes.Length);
                                fsFile.Close();

                            }
                        }
                    }
                    else
                    {
                        // Unusable data, or an exception below, hides the icon instead of leaving
                        // it without a texture.
                        NetworkConnt.s_BannerIconInfoList[iIndex].m_bIsShow = false;
                        Debug.LogError("[Banner] SetTextureToDataOfList Error: set pic error! pic url = " + sFileURL);
                    }
                }
                catch (Exception e)
                {
                    NetworkConnt.s_BannerIconInfoList[iIndex].m_bIsShow = false;
                    Debug.LogError("[Banner] SetTextureToBuyCoinStyle Error: " + e.Message + ", stack: " + e.StackTrace);
                }
                Pic = null;
            }
        }

        // Counts every finished coroutine, successful or not. For example, with three icons the
        // third completion sets the banner-received flag.
        m_iSetBannerPicCnt++;
        if (m_iSetBannerPicCnt >= NetworkConnt.s_BannerIconInfoList.Count)
            NetworkConnt.Instance.setIsBannerInfoReceived(true);

        Debug.Log("[Banner] SetTextureToDataOfList: " + sFileURL + ", (" + iIndex + ")");
    }

    #endregion

    private bool CheckNewsRepeat(NewsMsg data)
    {
        // Linear search by m_sPromoID over m_AllPopupList; the newbie entry's fixed ID is compared
        // too.
        for (int i = 0; i < m_AllPopupList.Count; i++)
        {
            if (m_AllPopupList[i].m_sPromoID == data.m_sPromoID)
            {
                return true;
            }
        }
        return false;
    }
    
    private void DeleteExpiredNewsPic()
    {
        FileInfo file;
        string[] files = null;
        string sFileName = string.Empty;
        // Scans the same Promo folder that DeleteAllNewsPic empties.
        string sPicPath = GameManager.st_sDocumentFolder + "/Promo";
        string sTempDate = string.Empty;
        DateTime dtFileDate;
        DateTime dtToday = DateTime.UtcNow;
        if (Directory.Exists(sPicPath))
        {
            files = Directory.GetFiles(sPicPath);
            foreach (string fileURL in files)
            {
                file = new FileInfo(fileURL);
                sFileName = file.Name.ToString().Trim();
                // Only names with .png or .jpg after position 8 are considered, which leaves room
                // for an eight-character date prefix.
                if (sFileName.IndexOf(".png") > 8 || sFileName.IndexOf(".jpg") > 8)
                {
                    // Characters 0-3, 4-5 and 6-7 form year, month and day, so a name shaped
                    // YYYYMMDD_x.png gives YYYY-MM-DD. If that does not parse, TryParse leaves
                    // DateTime.MinValue and the gap exceeds the limit.
                    sTempDate = sFileName.Substring(0, 4) + "-" + sFileName.Substring(4, 2) + "-" + sFileName.Substring(6, 2);
                    DateTime.TryParse(sTempDate, out dtFileDate);

                    TimeSpan tsDateGap = dtToday - dtFileDate;

                    // Deleted only when older than con_fExpiredDays and not named by any received
                    // popup or buy-coin style.
                    if (tsDateGap.TotalDays > con_fExpiredDays && IsExistInUsingList(sFileName) == false)
                    {
                        Debug.Log("Delete: " + sPicPath + "/" + sFileName);
                        try
                        {
                            File.Delete(sPicPath + "/" + sFileName);
                            // At most one file is removed per call, and Update calls this once per
                            // session.
                            break;  // Delete One for performance
                        }
                        catch (IOException e)
                        {
                            // A failed delete is written to the console, and the scan moves on to
                            // the next file.
                            Console.WriteLine(e.Message);
                        }
                    }
                    else
                    {
                        Debug.Log("Not Delete: " + sFileName);
                    }
                }
            }
        }
    }
    
    private bool IsExistInUsingList( string sExistFileName )
    {
        // Compares bare file names, not paths, against every received popup, including hidden
        // ones, and every buy-coin style.
        foreach (NewsMsg data in m_AllPopupList)
        {
            if (data.m_sFileName == sExistFileName)
            {
                return true;
            }
        }
        
        foreach (PromoBuyCoinStyle data in m_AllPromoBuyCoinStyleList)
        {
            if (data.m_sFileName== sExistFileName)
            {
                return true;
            }
        }
        
        return false;
    }
    //程式事件加入
    void OnEnable()
    {
        // Replies that arrive while the component is disabled are not handled and leave all flags
        // as they were.
        NetworkConnt.Instance.ReceiveGetPromoInfoEvent += this.ReceiveGetPromoInfoEventFun;
        NetworkConnt.Instance.ReceiveNewbiePackInfoEvent += this.ReceiveNewbiePackInfoEventFun;
    }

    //程式事件移除
    void OnDisable()
    {
        NetworkConnt.Instance.ReceiveGetPromoInfoEvent -= this.ReceiveGetPromoInfoEventFun;
        NetworkConnt.Instance.ReceiveNewbiePackInfoEvent -= this.ReceiveNewbiePackInfoEventFun;
    }
}
