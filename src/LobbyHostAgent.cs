/*
 * Queues and displays pending reward popups in a lobby, and reports whether any are waiting.
 * Pending items come from five places: promo rewards, tournament rewards, social gifts and web-pay
 * entries held by other singletons, plus a local list of other rewards filled through
 * AddOtherRewardItem. Each Show method picks a message parent from whichever lobby host exists,
 * marks the host as having something in front, displays the head of its queue and then removes it,
 * so repeated calls drain a queue in arrival order. The Is/Have methods only test whether a queue
 * is non-empty. The two totals add up cash and tickets across all pending sources without
 * consuming anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LobbyHostAgent
{
    /// <summary>
    /// Written by ShowOneWebPayMsg (set true) and by the promo and other-reward paths when their
    /// head message is an SMS notice; outside code reads or resets it through IsPaidShow.
    /// </summary>
    bool m_bIsPaidShow = false;
    /// <summary>
    /// Rewards queued by AddOtherRewardItem and consumed from index 0 by ShowOtherRewardMsg; unlike
    /// the other queues, this one is held by the agent itself.
    /// </summary>
    List<RewardMsg> m_ShowOtherRewardList = new List<RewardMsg>();

    public LobbyHostAgent()
    {
    }

    private static LobbyHostAgent _instance = null;
    /// <summary>
    /// Created on first read, so every caller going through Instance shares one agent and its
    /// other-reward queue.
    /// </summary>
    public static LobbyHostAgent Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LobbyHostAgent();
            }

            return _instance;
        }
    }

    public bool IsPaidShow
    {
        get { return m_bIsPaidShow; }
        set { m_bIsPaidShow = value; }
    }

    /// <summary>
    /// LobbyHost takes precedence. The tournament lobby host is asked only when the regular one is
    /// absent, and with neither present the answer is false after a log.
    /// </summary>
    public bool GetIsSomethingShowInFront()
    {
        if (LobbyHost.Instance != null)
        {
            return LobbyHost.Instance.GetIsSomethingShowInFront();
        }
        else if (TournamentLobbyHost.Instance != null)
        {
            return TournamentLobbyHost.Instance.GetIsSomethingShowInFront();
        }
        Debug.Log(" LobbyHost.Instance and TournamentLobbyHost.Instance both are null ", Debug.PrintLevel.all);
        return false;
    }

    /// <summary>
    /// Uses the same precedence as the getter. With no host the call does nothing, so the value is
    /// not stored anywhere.
    /// </summary>
    public void SetIsSomethingShowInFront(bool bIsSomethingShowInFront)
    {
        if (LobbyHost.Instance != null)
        {
            LobbyHost.Instance.SetIsSomethingShowInFront(bIsSomethingShowInFront);
        }
        else if (TournamentLobbyHost.Instance != null)
        {
            TournamentLobbyHost.Instance.SetIsSomethingShowInFront(bIsSomethingShowInFront);
        }
    }

    /// <summary>
    /// Returns false, meaning keep the block, only while something is pending. In the regular
    /// lobby, news messages also count, but the buy-coin page overrides them: with
    /// LobbyPage.BuyCoin current the result is true even with rewards waiting. The tournament lobby
    /// ignores news and the current page. With neither host the result is true.
    /// </summary>
    public bool IsShouldHideBlakeBlock()
    {
        if (LobbyHost.Instance != null)
        {
            if (LobbyHost.Instance.IsShowNewsMsg() || IsShowPromoRewardMsg() || IsShowOthersRewardMsg() || IsShowTourRewardMsg() || IsShowWebPayMsg())
            {
                if (LobbyHost.st_LobbyPage != LobbyPage.BuyCoin)
                {
                    return false;
                }
            }
        }
        else if (TournamentLobbyHost.Instance != null)
        {
            if (TournamentLobbyHost.Instance != null)
            {
                if (IsShowPromoRewardMsg() || IsShowOthersRewardMsg() || IsShowTourRewardMsg() || IsShowWebPayMsg())
                {
                    return false;
                }
            }
        }
        return true;
    }

    public bool IsBuyCoinPageOpen()
    {
        // Reads the GameManager flag directly, with no host or null check of its own.
        return GameManager.Instance.bOpenBuyCoin;
    }

    /// <summary>
    /// Sums the cash shown by every pending source. Example: one promo message with GET_CASH 100
    /// and GET_TICKET 5, a tournament item of type 0 worth 50 and one social gift of 20 coins gives
    /// 170; the 5 tickets are left for GetPromoRewardTicket.
    /// </summary>
    public double GetPromoRewardMoney()
    {
        double dGiveShowMoney = 0.0;
        NetworkForPromo vPromoData = NetworkForPromo.Instance;
        // Each source is skipped when its singleton or list is missing or empty, so with nothing
        // pending the total is 0.
        if (vPromoData != null && vPromoData.m_ShowRewardList != null && vPromoData.m_ShowRewardList.Count > 0)
        {
            foreach (RewardMsg Msg in vPromoData.m_ShowRewardList)
            {
                foreach (RewardInfo Item in Msg.m_RewardContent)
                {
                    if (Item.m_RewardType == RewardType.GET_CASH)
                    {
                        dGiveShowMoney += Item.m_dRewardValue;
                    }
                }
            }
        }

        TourRewardCtrl vTourRewardCtrl = TourRewardCtrl.Instance;
        if (vTourRewardCtrl != null && vTourRewardCtrl.m_ShowRewardList != null && vTourRewardCtrl.m_ShowRewardList.Count > 0)
        {
            foreach (TourRewardData rewardData in vTourRewardCtrl.m_ShowRewardList)
            {
                foreach (TourRewardItemData rewardItem in rewardData.m_itemList)
                {
                    // Tournament items with type 0 are counted here; type 1 is counted by the
                    // ticket total, and other types by neither.
                    if (rewardItem.m_iType == 0)
                    {
                        dGiveShowMoney += rewardItem.m_dValue;
                    }
                }
            }
        }
        
		SocialGiftData vSocialGift = SocialGiftData.Instance;
        if (vSocialGift != null && vSocialGift.m_GiftList != null && vSocialGift.m_GiftList.Count > 0)
        {
            foreach (SocialGift vData in vSocialGift.m_GiftList)
            {
                // Every queued social gift adds its coin amount, with no type filter.
                dGiveShowMoney += vData.m_dGiftCoin;
            }
        }

        WebPayCtrl vWebPayCtrl = WebPayCtrl.Instance;
        if (vWebPayCtrl != null && vWebPayCtrl.m_ShowWebPayList != null && vWebPayCtrl.m_ShowWebPayList.Count > 0)
        {
            foreach (IDictionary vData in vWebPayCtrl.m_ShowWebPayList)
            {
                if (vData.Contains("extra_coin"))
                {
                    dGiveShowMoney += Convert.ToDouble(vData["extra_coin"]);
                }
            }
        }

        Debug.Log("GetPromoRewardMoney(): " + dGiveShowMoney, Debug.PrintLevel.all);
        return dGiveShowMoney;
    }

    /// <summary>
    /// Mirrors GetPromoRewardMoney for tickets, using the same four sources and the same rule that
    /// nothing is removed.
    /// </summary>
    public int GetPromoRewardTicket()
    {
        int iGiveShowTicket = 0;
        NetworkForPromo vPromoData = NetworkForPromo.Instance;
        if (vPromoData != null && vPromoData.m_ShowRewardList != null && vPromoData.m_ShowRewardList.Count > 0)
        {
            foreach (RewardMsg vMsg in vPromoData.m_ShowRewardList)
            {
                foreach (RewardInfo Item in vMsg.m_RewardContent)
                {
                    if (Item.m_RewardType == RewardType.GET_TICKET)
                    {
                        // The cast truncates toward zero, so a reward value of 2.9 adds 2 tickets.
                        iGiveShowTicket += (int)Item.m_dRewardValue;
                    }
                }
            }
        }
        
        TourRewardCtrl vTourRewardCtrl = TourRewardCtrl.Instance;
        if (vTourRewardCtrl != null && vTourRewardCtrl.m_ShowRewardList != null && vTourRewardCtrl.m_ShowRewardList.Count > 0)
        {
            foreach (TourRewardData rewardData in vTourRewardCtrl.m_ShowRewardList)
            {
                foreach (TourRewardItemData rewardItem in rewardData.m_itemList)
                {
                    if (rewardItem.m_iType == 1)
                    {
                        iGiveShowTicket += (int)rewardItem.m_dValue;
                    }
                }
            }
        }
        
        SocialGiftData vSocialGift = SocialGiftData.Instance;
        if (vSocialGift != null && vSocialGift.m_GiftList != null && vSocialGift.m_GiftList.Count > 0)
        {
            foreach (SocialGift vData in vSocialGift.m_GiftList)
            {
                iGiveShowTicket += vData.m_iGiftTicket;
            }
        }

        WebPayCtrl vWebPayCtrl = WebPayCtrl.Instance;
        if (vWebPayCtrl != null && vWebPayCtrl.m_ShowWebPayList != null && vWebPayCtrl.m_ShowWebPayList.Count > 0)
        {
            foreach (IDictionary vData in vWebPayCtrl.m_ShowWebPayList)
            {
                if (vData.Contains("extra_ticket"))
                {
                    // Only entries carrying an extra_ticket key count. A value Convert.ToInt32
                    // cannot handle throws out of this method uncaught.
                    iGiveShowTicket += Convert.ToInt32(vData["extra_ticket"]);
                }
            }
        }

        Debug.Log("GetPromoRewardTicket(): " + iGiveShowTicket, Debug.PrintLevel.all);
        return iGiveShowTicket;
    }

    /// <summary>
    /// 有沒有公關禮金要顯示
    /// </summary>
    public bool IsShowTourRewardMsg()
    {
        // True exactly when TourRewardCtrl exists with a non-empty show list, which is the same
        // test ShowOneTourRewardMsg makes before dequeuing.
        bool bResult = false;
        TourRewardCtrl vTourRewardCtrl = TourRewardCtrl.Instance;
        if (vTourRewardCtrl != null && vTourRewardCtrl.m_ShowRewardList != null
        && vTourRewardCtrl.m_ShowRewardList.Count > 0)
        {
            bResult = true;
        }
        else
        {
            bResult = false;
        }

        Debug.Log("IsShowTourRewardMsg: " + bResult, Debug.PrintLevel.all);

        return bResult;
    }

    /// <summary>
    /// 秀公關禮金
    /// </summary>
    public bool ShowOneTourRewardMsg()
    {
        Debug.Log("ShowOneTourRewardMsg", Debug.PrintLevel.all);

        bool bResult = false;
        TourRewardCtrl vTourRewardCtrl = TourRewardCtrl.Instance;
        GameObject vMsgLayer = null;
        // The regular lobby shows messages over its DisconnectPanel object and the tournament
        // lobby over its message layer. With neither host the method returns false before touching
        // the queue.
        if (LobbyHost.Instance != null)
        {
            vMsgLayer = LobbyHost.Instance.DisconnectPanel.gameObject;
        }
        else if (TournamentLobbyHost.Instance != null)
        {
            vMsgLayer = TournamentLobbyHost.Instance.m_MsgLayerObj;
        }
        else
        {
            Debug.LogError("vMsgLayer == null");
            return false;
        }
        if (vTourRewardCtrl != null && vTourRewardCtrl.m_ShowRewardList != null
        && vTourRewardCtrl.m_ShowRewardList.Count > 0)
        {
            try
            {
                TourRewardData vData = vTourRewardCtrl.m_ShowRewardList[0];
                // The front flag is raised before the popup call, and the entry is removed only
                // after that call returns. If SystemTourRewardMsgShow throws, the entry stays at
                // the head for a later try, the flag stays set, and false is returned.
                SetIsSomethingShowInFront(true);
                SystemMessageControl.SystemTourRewardMsgShow(vMsgLayer, vData);
                vTourRewardCtrl.m_ShowRewardList.RemoveAt(0);
                bResult = true;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message, Debug.PrintLevel.all);
                bResult = false;
            }
        }
        else
        {
            bResult = false;
        }

        return bResult;
    }

    /// <summary>
    /// 有沒有儲值回饋禮金要顯示
    /// </summary>
    public bool IsShowWebPayMsg()
    {
        // Applies the same non-empty test to the web-pay queue read through WebPayCtrl.Instance.
        bool bResult = false;
        WebPayCtrl vWebPayCtrl = WebPayCtrl.Instance;
        Debug.Log("vWebPayCtrl.m_ShowWebPayList: " + vWebPayCtrl.m_ShowWebPayList.Count, Debug.PrintLevel.all);
        if (vWebPayCtrl != null && vWebPayCtrl.m_ShowWebPayList != null
        && vWebPayCtrl.m_ShowWebPayList.Count > 0)
        {
            bResult = true;
        }
        else
        {
            bResult = false;
        }

        Debug.Log("IsShowWebPayMsg: " + bResult, Debug.PrintLevel.all);

        return bResult;
    }

    /// <summary>
    /// Consumes one web-pay entry: it picks the parent the same way as the tour path, raises the
    /// front flag, removes the head of m_ShowWebPayList and sets m_bIsPaidShow to true.
    /// </summary>
    public bool ShowOneWebPayMsg()
    {
        Debug.Log("ShowOneWebPayMsg", Debug.PrintLevel.all);

        bool bResult = false;
        WebPayCtrl vWebPayCtrl = WebPayCtrl.Instance;
        GameObject vMsgLayer = null;
        if (LobbyHost.Instance != null)
        {
            vMsgLayer = LobbyHost.Instance.DisconnectPanel.gameObject;
        }
        else if (TournamentLobbyHost.Instance != null)
        {
            vMsgLayer = TournamentLobbyHost.Instance.m_MsgLayerObj;
        }
        else
        {
            Debug.LogError("vMsgLayer == null");
            return false;
        }
        if (vWebPayCtrl != null && vWebPayCtrl.m_ShowWebPayList != null
        && vWebPayCtrl.m_ShowWebPayList.Count > 0)
        {
            try
            {
                IDictionary vData = vWebPayCtrl.m_ShowWebPayList[0];
                SetIsSomethingShowInFront(true);
                vWebPayCtrl.m_ShowWebPayList.RemoveAt(0);
                m_bIsPaidShow = true;
                bResult = true;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message, Debug.PrintLevel.all);
                bResult = false;
            }
        }
        else
        {
            bResult = false;
        }

        return bResult;
    }

    /// <summary>
    /// 有沒有促銷禮金要顯示
    /// </summary>
    public bool IsShowPromoRewardMsg()
    {
        // Applies the same non-empty test to the promo queue, without logging.
        bool bResult = false;
        NetworkForPromo vPromoData = NetworkForPromo.Instance;
        if (vPromoData != null && vPromoData.m_ShowRewardList != null
        && vPromoData.m_ShowRewardList.Count > 0)
        {
            bResult = true;
        }
        else
        {
            bResult = false;
        }

        return bResult;
    }

    /// <summary>
    /// 有沒有其他禮金要顯示
    /// </summary>
    public bool IsShowOthersRewardMsg()
    {
        // Checks only the local list, so the result reflects what AddOtherRewardItem queued minus
        // what ShowOtherRewardMsg consumed.
        bool bResult = false;
        if (m_ShowOtherRewardList.Count > 0)
        {
            bResult = true;
        }
        else
        {
            bResult = false;
        }

        Debug.Log("IsShowRewardMsg: " + bResult, Debug.PrintLevel.all);

        return bResult;
    }

    /// <summary>
    /// 秀促銷禮金
    /// </summary>
    public bool ShowPromoRewardMsg()
    {
        // The parent search here goes further than in the other Show methods. After both lobby
        // hosts it tries the main game's message panel, then any object tagged Message, and only a
        // null result from that chain stops the call.
        Debug.Log("ShowOneRewardMsg", Debug.PrintLevel.all);

        bool bResult = false;
        NetworkForPromo vPromoData = NetworkForPromo.Instance;
        GameObject vMsgLayer = null;
        if (LobbyHost.Instance != null)
        {
            vMsgLayer = LobbyHost.Instance.DisconnectPanel.gameObject;
        }
        else if (TournamentLobbyHost.Instance != null)
        {
            vMsgLayer = TournamentLobbyHost.Instance.m_MsgLayerObj;
        }
        else if (MainGameAgent.Instance != null)
        {
            vMsgLayer = MainGameAgent.Instance.getMainGameHostInstance().getMsgShowPanel();
        }
        else
        {
            vMsgLayer = GameObject.FindGameObjectWithTag("Message");
        }

        if (vMsgLayer == null)
        {
            Debug.LogError("vMsgLayer == null");
            return false;
        }

        Debug.Log("[ShowOneRewardMsg] vPromoData.m_ShowRewardList.Count: " + vPromoData.m_ShowRewardList.Count, Debug.PrintLevel.all);

        if (vPromoData != null && vPromoData.m_ShowRewardList != null
            && vPromoData.m_ShowRewardList.Count > 0)
        {
            try
            {
                RewardMsg Msg = vPromoData.m_ShowRewardList[0];
                // When the head is an SMS notice, m_bIsPaidShow becomes true only if no later
                // entry is also an SMS notice. A queue of [SMS, reward, SMS] sets it false; [SMS,
                // reward] sets it true. Other head types leave the flag unchanged, and null
                // entries after the head are skipped.
                if (Msg.m_MsgType == SystemMessageControl.MsgKind.SMS_NotifyMsg)
                {
                    bool bIsHaveSMS = false;
                    for (int i = 1; i < vPromoData.m_ShowRewardList.Count; i++)
                    {
                        if (vPromoData.m_ShowRewardList[i] != null)
                        {
                            if (vPromoData.m_ShowRewardList[i].m_MsgType == SystemMessageControl.MsgKind.SMS_NotifyMsg)
                            {
                                bIsHaveSMS = true;
                            }
                        }
                    }
                    m_bIsPaidShow = !bIsHaveSMS;
                }
                SetIsSomethingShowInFront(true);
                SystemMessageControl.SystemRewardMsgShow(vMsgLayer, Msg);
                // Removal follows the popup call, so a display that throws keeps the message
                // queued and the method returns false.
                vPromoData.m_ShowRewardList.RemoveAt(0);
                bResult = true;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message, Debug.PrintLevel.all);
                bResult = false;
            }
        }
        else
        {
            bResult = false;
        }

        return bResult;
    }

	/// <summary>
	/// Appends the messages in order behind any already queued, keeping duplicates.
	/// </summary>
	public void AddOtherRewardItem(List<RewardMsg> MsgList)
    {
        m_ShowOtherRewardList.AddRange(MsgList);
    }

    /// <summary>
    /// 秀其他禮金
    /// </summary>
    public bool ShowOtherRewardMsg()
    {
        Debug.Log("ShowOneRewardMsg", Debug.PrintLevel.all);

        bool bResult = false;
        GameObject vMsgLayer = null;
        if (LobbyHost.Instance != null)
        {
            vMsgLayer = LobbyHost.Instance.DisconnectPanel.gameObject;
        }
        else if (TournamentLobbyHost.Instance != null)
        {
            vMsgLayer = TournamentLobbyHost.Instance.m_MsgLayerObj;
        }
        else
        {
            Debug.LogError("vMsgLayer == null");
            return false;
        }

        // Unlike the other Show methods, there is no emptiness check. With an empty list,
        // m_ShowOtherRewardList[0] throws ArgumentOutOfRangeException, which the catch turns into
        // a false result before the front flag is touched. Callers can test IsShowOthersRewardMsg
        // first.
        try
        {
            RewardMsg Msg = m_ShowOtherRewardList[0];
            // Uses the same SMS rule as the promo path, applied to the local list.
            if (Msg.m_MsgType == SystemMessageControl.MsgKind.SMS_NotifyMsg)
            {
                bool bIsHaveSMS = false;
                for (int i = 1; i < m_ShowOtherRewardList.Count; i++)
                {
                    if (m_ShowOtherRewardList[i] != null)
                    {
                        if (m_ShowOtherRewardList[i].m_MsgType == SystemMessageControl.MsgKind.SMS_NotifyMsg)
                        {
                            bIsHaveSMS = true;
                        }
                    }
                }
                m_bIsPaidShow = !bIsHaveSMS;
            }
            SetIsSomethingShowInFront(true);
            SystemMessageControl.SystemRewardMsgShow(vMsgLayer, Msg);
            m_ShowOtherRewardList.RemoveAt(0);
            bResult = true;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message, Debug.PrintLevel.all);
            bResult = false;
        }

        return bResult;
    }

    /// <summary>
    /// 社交禮金
    /// </summary>
    public bool HaveSocialGiftNeedShow()
    {
        // Reads the HaveGift property rather than the m_GiftList that ShowSocialGiftMsg consumes.
        return SocialGiftData.Instance.HaveGift;
    }

    public bool ShowSocialGiftMsg()
    {
        Debug.Log("ShowSocialGiftMsg", Debug.PrintLevel.all);

        // Uses the shared GetMsgLayer helper, so only the two lobby hosts can supply the parent.
        GameObject vMsgLayer = GetMsgLayer();
        if (vMsgLayer == null) return false;
        SocialGiftData vGiftData = SocialGiftData.Instance;

        if (vGiftData.m_GiftList == null || vGiftData.m_GiftList.Count <= 0)
        { return false; }
        try
        {
            SocialGift vData = vGiftData.m_GiftList[0];
            SetIsSomethingShowInFront(true);
            // The popup receives the coin and ticket amounts and the giver's name and id fields.
            // The gift is removed only after this call returns.
            SystemMessageControl.ShowReceiveSocialGiftMsg(vMsgLayer, vData.m_dGiftCoin, vData.m_iGiftTicket, vData.m_strGiverNm, vData.m_strGiverFBID);
            vGiftData.m_GiftList.RemoveAt(0);
        }
        catch (Exception e)
        {
            // Logs at error level with the stack trace, while the other Show methods log only the
            // exception message.
            Debug.LogError("ShowSocialGiftMsg parser error, StackTrace:" + e.StackTrace + ", Msg:" + e.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the same parent that the tour, web-pay and other-reward paths pick inline: the
    /// LobbyHost DisconnectPanel object first, then the tournament message layer, or else null with
    /// a warning rather than an error.
    /// </summary>
    public GameObject GetMsgLayer()
    {
        GameObject vMsgLayer = null;
        if (LobbyHost.Instance != null)
        {
            vMsgLayer = LobbyHost.Instance.DisconnectPanel.gameObject;
        }
        else if (TournamentLobbyHost.Instance != null)
        {
            vMsgLayer = TournamentLobbyHost.Instance.m_MsgLayerObj;
        }
        else
        {
            Debug.LogWarning("vMsgLayer == null");
            return null;
        }

        return vMsgLayer;
    }
}
