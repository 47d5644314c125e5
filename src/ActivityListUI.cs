/*
 * Shows the friend coupon list on the lobby share-luck page and lets the player collect coupons
 * through network requests. Start resets state. Update waits con_fFristDelaytime seconds, sends
 * the first coupon fetch, then builds the list once NetworkConnt reports the reply, showing at
 * most con_iShowInOneTime coupons. A click sends a collect request and records the item in
 * m_NowCollectItemDic by coupon ID; ReceiveCollectCouponEventFun matches the reply back to that
 * item, queues the returned balance and sets m_bIsCollect. Update later applies the queued balance
 * to PlayerData once no reply is being handled, and reloads the list when enough items have been
 * handled.
 */
using UnityEngine;
using System.Collections;
using DataResource;

public class ActivityListUI : CommonGridListView<ActivityListItem, ActivityListUI.ActivityDisplayData>
{
    /////////////////////////////////////////////////////////////// Const
    private const int con_iShowInOneTime = 20;
    private const float con_fDelaytime = 2f;
    private const float con_fFristDelaytime = 0.3f;
    /// <summary>
    /// Passed to the base list's SetShowItemNum in Start.
    /// </summary>
    public const int con_iOnceShowItemNum = 100;

    //////////////////////////////////////////////////// In Lobby Parameters
    public UIButton m_ReloadButton;

    /// <summary>
    /// 目前切換至 PLAY 的連結按鈕
    /// </summary>
    public UIButton m_LinkButton;

    // 這邊的音效我希望能共用一個
    public AudioSource m_PickupMoneySound;

    //////////////////////////////////////////////////// Private Members
    private LobbyHost m_lobbyHost;

    private bool m_bGetCouponFinish = false;
    private bool m_bGetFriendFinish = false;

    /// <summary>
    /// Wanted state of the loading circle; Update pushes it to LobbyHost on the share-luck page
    /// whenever it differs from what is shown. While it is true, Update skips collect handling and
    /// OpenFriendInfo ignores clicks.
    /// </summary>
    private bool m_bIsLoadingShow = false;
    /// <summary>
    /// False until a coupon reply has been turned into list items; while false, Update only runs
    /// the fetch timer and polling. OnReloadButtonClick clears it so the same path rebuilds the
    /// list.
    /// </summary>
    private bool m_bIsDataInit = false;

    /// <summary>
    /// 優惠券資料清單
    /// </summary>
    private System.Collections.IList m_CouponsList;
    /// <summary>
    /// 收回優惠券的結果清單
    /// </summary>
    private System.Collections.IList m_CollectList;

    private double m_dCollectMoney = 0.0;
    /// <summary>
    /// Latest balance taken from a collect reply; Update writes it to PlayerData, first replacing
    /// it with the largest queued balance when one exists.
    /// </summary>
    private double m_dUserNowMoney = 0.0;

    private bool m_bIsCollect = false;      // 是否收回優惠券
    /// <summary>
    /// Holds the result of the most recent collect reply only. Update reads it once all replies are
    /// done, so balances queued by earlier replies stay in m_dMoneyInfoAry until a pass where it is
    /// true.
    /// </summary>
    private bool m_bSuccess = false;

    /// <summary>
    /// 現在沒有朋友
    /// </summary>
    private bool m_bIsNoFriend = false;
    private bool m_bJustRemoveItem = false;

    /// <summary>
    /// Items with a collect request in flight, keyed by coupon ID; created in Start, filled on
    /// click and emptied entry by entry as replies arrive. Dictionary.Add throws on a coupon ID
    /// that is already pending.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, ActivityListItem> m_NowCollectItemDic = null;

    /// <summary>
    /// Balances from successful collect replies in arrival order, up to 100; slots start at -1 and
    /// m_uiMoneyInfoIndexMax counts the filled ones. Update takes the largest and sets the count
    /// back to 0.
    /// </summary>
    private double[] m_dMoneyInfoAry = new double[100];   // 先放寬100個
    /// <summary>
    /// Busy flag per collect reply being handled, indexed by the slot each call of
    /// ReceiveCollectCouponEventFun takes.
    /// </summary>
    private bool[] m_bIsRecevingAry = new bool[100];   // 先放寬100個
    private uint m_uiMoneyInfoIndexMax = 0;
    private uint m_uiRecevingIndexMax = 0;

    /// <summary>
    /// Position in m_CouponsList of the next coupon not yet shown; UpdateUI leaves it at the number
    /// it appended and AppendRemainCoupon advances it by one per added coupon.
    /// </summary>
    private int m_iUpcomingIndexOfCouponData = 0;
    /// <summary>
    /// Serial passed to AppendListItem, incremented per added item and set back to 0 on reload.
    /// </summary>
    private int m_SerialNum = 0;
    private int m_iNumRemoveItem = 0;   // 為了判斷到目前為止總共有移除內容物件
    private int m_iNumHasHandledItem = 0;   // 為了判斷到目前為止總共有幾個已經問完, 有可能有沒問完的, 機率可能很低, 主要是 SERVER 回訊息速度
    ////////////////////////////////////////////////////
    /// ■ 如果刪除後數量不足, 就重新整理一次

    //////// For Retry First Fetch
    private bool m_bIsFirstCmd = false;
    /// <summary>
    /// Seconds summed in Update before the first fetch; the request goes out on the first frame
    /// where the sum exceeds 0.3, for example at about 0.33 s with 60 fps frames.
    /// </summary>
    private float m_fFirstDelaytimeNow = 0f;

    #region Receive Network Events

    /// <summary>
    /// Handles a coupon-list reply. The list is cleared first, so a null or empty reply leaves
    /// m_CouponsList null, which UpdateUI and SyncLobbyShareLuckCount treat as no coupons. The
    /// handled count is reset only when coupons arrive. Nothing is drawn here; Update builds the
    /// list after NetworkConnt reports the reply.
    /// </summary>
    private void ReceiveGetCouponsEventFun(object sender, System.EventArgs e)
    {
        // sender可以辨別派發的來源
        // e指的是__EventArgs類型

        Debug.Log("ActivityListUI Lobby.ReceiveGetCouponsEventFun start ", Debug.PrintLevel.all);
        // 參考/LobbyHost/ReceiveCheckMeEventFun 可把附加訊息取出來用

        NetworkConnt.ReceiveGetCouponsArgs rMsg
            = e as NetworkConnt.ReceiveGetCouponsArgs;

        m_CouponsList = null;

        // 把優惠券的清單找到
        if (rMsg.m_CouponsList != null && rMsg.m_CouponsList.Count > 0)
        {
            m_CouponsList = rMsg.m_CouponsList;
            m_iNumHasHandledItem = 0;
        }
        else
        {
            Debug.Log(" Lobby.ReceiveCodeEventFun - NO DATA XXXXXXXXXXXXXXX", Debug.PrintLevel.all);
        }

        m_bGetCouponFinish = true;

        Debug.Log("ActivityListUI Lobby.ReceiveGetCouponsEventFun end ", Debug.PrintLevel.all);
    }

    /// <summary>
    /// Handles one collect reply: it reads the coupon ID, records the balance on success, reports
    /// the result to the waiting list item and drops it from m_NowCollectItemDic. Exceptions are
    /// logged and swallowed, so the busy slot is still released and m_bIsCollect still set, letting
    /// Update act on the batch.
    /// </summary>
    private void ReceiveCollectCouponEventFun(object sender, System.EventArgs e)
    {
        // sender可以辨別派發的來源
        // e指的是__EventArgs類型

        Debug.Log("ActivityListUI Lobby.ReceiveCollectCouponEventFun start ", Debug.PrintLevel.all);

        // Each collect reply takes the next slot and marks it busy until this handler ends, so
        // Update applies the balance only after no reply is in progress. The slot index starts
        // again at 0 whenever no reply is in progress.
        if (!IsSomeOneReceving())
        {
            m_uiRecevingIndexMax = 0;
        }
        uint uiRecevingIndex = m_uiRecevingIndexMax;
        m_bIsRecevingAry[uiRecevingIndex] = true;
        m_uiRecevingIndexMax++;

        string sCouponID = string.Empty;

        NetworkConnt.ReceiveCollectCouponArgs rMsg
            = e as NetworkConnt.ReceiveCollectCouponArgs;

        try
        {
            if (rMsg.m_CollectSuccess)
            {
                if (rMsg.m_CollectDic != null && rMsg.m_CollectDic.Count > 0)
                {
                    // The balance is kept as the current value and also queued, since several
                    // replies can arrive before Update applies them; Update then uses the largest
                    // queued one.
                    m_dUserNowMoney = System.Convert.ToDouble(rMsg.m_CollectDic["balance"]);
                    // Balances past the 100th are logged and not stored.
                    if (m_uiMoneyInfoIndexMax < m_dMoneyInfoAry.Length)
                    {
                        m_dMoneyInfoAry[m_uiMoneyInfoIndexMax] = m_dUserNowMoney;
                        m_uiMoneyInfoIndexMax++;
                    }
                    else
                    {
                        Debug.LogError("Out of Range: " + m_uiMoneyInfoIndexMax);
                    }

                    sCouponID = System.Convert.ToString(rMsg.m_CollectDic["coupon_id"]);
                    m_bSuccess = true;
                }
                else
                {
                    // Success was flagged but no reply data came back, so the item is reported as
                    // failed.
                    sCouponID = System.Convert.ToString(rMsg.m_CollectDic["coupon_id"]);
                    m_bSuccess = false;
                }
            }
            else
            {
                m_dCollectMoney = 0.0;
                sCouponID = System.Convert.ToString(rMsg.m_CollectDic["coupon_id"]);
                m_bSuccess = false;
                Debug.Log(" Lobby.ReceiveCodeEventFun - NO DATA XXXXXXXXXXXXXXX", Debug.PrintLevel.all);
            }

            // A reply whose coupon ID has no pending item changes no counters and reports to no
            // item.
            if (m_NowCollectItemDic.ContainsKey(sCouponID))
            {
                // Each matched reply counts as both handled and removed; Update compares the
                // handled count with the list size to decide on reloading.
                ++m_iNumHasHandledItem;
                m_NowCollectItemDic[sCouponID].SetCollectResult(m_bSuccess);
                m_NowCollectItemDic.Remove(sCouponID);
                m_iNumRemoveItem++;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.StackTrace);
        }

        // Set even when the reply failed or threw, so Update still runs its collect pass and
        // clears the flag.
        m_bIsCollect = true;
        m_bIsLoadingShow = false;

        // Releases this reply's slot; after the last one is released IsSomeOneReceving returns
        // false and Update may apply the balance.
        m_bIsRecevingAry[uiRecevingIndex] = false;
        Debug.Log("ActivityListUI Lobby.ReceiveCollectCouponEventFun end ", Debug.PrintLevel.all);
    }

    #endregion

    /// <summary>
    /// Builds a list item for the base grid: it returns the object's ActivityListItem after Init,
    /// with its button disabled when the data is not clickable, or null when the object has no such
    /// component.
    /// </summary>
    protected override ActivityListItem InitData(GameObject newObj, ActivityDisplayData data)
    {
        // 傳至 AA List Item 去初始化 顯示數據 等等資訊

        ActivityListItem TitleListItem = newObj.GetComponent<ActivityListItem>();
        if (TitleListItem != null)
        {
            TitleListItem.Init(data);

            // 許願池滿SCOPE 9999 不讓人領取
            if (!data.m_CanClick)
            {
                TitleListItem.DisableButton();
            }

            return TitleListItem;
        }
        return null;
    }

    #region Singleton  -- 因為沒有用 Factory, 所以一定要有 instance, 而且 Awake 的執行順序不能超越其它 Component 需求的順序

    private static ActivityListUI _instance;
    /// <summary>
    /// Found with FindObjectOfType on first access and cached; OnDestroy clears the cache only when
    /// it points to this object, so another registered instance is kept.
    /// </summary>
    public static ActivityListUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ActivityListUI)) as ActivityListUI;
            }
            return _instance;
        }
    }

    #endregion Singleton

    /// <summary>
    /// Publishes the remaining coupon count to LobbyHost first, then removes all items and drops
    /// the managed list.
    /// </summary>
    void OnDestroy()
    {
        SyncLobbyShareLuckCount();

        RemoveAllListItems();

        m_ManagedItemsList = null;

        if (_instance == this)
        {
            _instance = null;
        }
    }

    #region Button Events

    /// <summary>
    /// Starts a collect for one item. Clicks are ignored while LobbyFriendUIMgr.bReActionFinish is
    /// false or the item component is disabled. The button is disabled at once and the item is
    /// entered in m_NowCollectItemDic under its coupon ID, which is how the reply handler finds it.
    /// </summary>
    public void OnActivityButtonClicked(ActivityListItem whichOne)
    {
        {
            if (!LobbyFriendUIMgr.bReActionFinish)
                return;
            if (!whichOne.enabled)
            {
                Debug.Log("Is Not Enabled", Debug.PrintLevel.all);

                return;
            }

            whichOne.DisableButton();
            whichOne.SetCollectLoadingShow(true);
            if (GameManager.Instance.m_bIsSoundOn)
            {
                m_PickupMoneySound.Play();
            }

            Debug.Log("Click for prize!", Debug.PrintLevel.all);
            NetworkConnt.Instance.sendCollectCoupon(whichOne.m_Data.m_strCouponID);
            m_dCollectMoney = whichOne.m_Data.m_MoneyToGet;

            m_NowCollectItemDic.Add(whichOne.m_Data.m_strCouponID, whichOne);
        }
    }

    /// <summary>
    /// Refills the list with the sample entries from test, keeps the reload button disabled for 5
    /// seconds, then clears the loading flag.
    /// </summary>
    private IEnumerator CoR_Reload()
    {
        test();

        // 先 Disable
        EnableReloadButton(false);

        Debug.Log("Reload()", Debug.PrintLevel.all);
        yield return new WaitForSeconds(5.0f);

        // Set Enable True        
        EnableReloadButton(true);

        m_bIsLoadingShow = false;
    }
    /// <summary>
    /// Waits fSec seconds and then runs the reload path, which checks that the share-luck page is
    /// open at that later time.
    /// </summary>
    private IEnumerator DoReload(float fSec)
    {
        Debug.Log("ActivityListUI DoReload - begin " + fSec, Debug.PrintLevel.all);
        yield return new WaitForSeconds(fSec);

        OnReloadButtonClick();
        Debug.Log("ActivityListUI DoReload - end", Debug.PrintLevel.all);
    }

    /// <summary>
    /// Keeps the reload button disabled for fSec seconds; UpdateUI uses 2 seconds after each
    /// rebuild.
    /// </summary>
    private IEnumerator SetReloadBtnDisableSecs(float fSec)
    {
        EnableReloadButton(false);

        Debug.Log("SetReloadBtnDisableSecs()", Debug.PrintLevel.all);
        yield return new WaitForSeconds(fSec);

        EnableReloadButton(true);
    }

    /// <summary>
    /// Restarts the fetch, but only on the share-luck page. Counters and the show index are reset,
    /// the scroll panel springs back to the origin, the loading flag is raised and m_bIsDataInit
    /// cleared. m_bIsFirstCmd stays true, so Update skips the start-up delay and only polls for the
    /// reply before calling UpdateUI.
    /// </summary>
    private void OnReloadButtonClick()
    {
        Debug.Log("ActivityListUI OnReloadButtonClick - begin ", Debug.PrintLevel.all);
        if (!LobbyFriendUIMgr.bReActionFinish)
            return;

        Debug.Log("LobbyHost.st_LobbyPage: " + LobbyHost.st_LobbyPage, Debug.PrintLevel.all);
        if (LobbyHost.st_LobbyPage == LobbyPage.Frined_ShareLuck)
        {
            m_SerialNum = 0;
            m_iNumRemoveItem = 0;
            m_iNumHasHandledItem = 0;
            m_iUpcomingIndexOfCouponData = 0;
            m_bIsLoadingShow = true;
            m_bIsDataInit = false;

            SpringPanel.Begin(m_MaskPanel.gameObject, Vector3.zero, 1000f);

            NetworkConnt.Instance.sendGetCoupons();
            MainGameAudioManager.Instance.PlayDoUISound();
            Debug.Log("ActivityListUI OnReloadButtonClick - Do", Debug.PrintLevel.all);
        } // LobbyHost.st_LobbyPage == LobbyPage.Frined_ShareLuck            

        Debug.Log("ActivityListUI OnReloadButtonClick - end", Debug.PrintLevel.all);
    }

    #endregion

    /// <summary>
    /// 增加一個節點
    /// </summary>
    public void AddActivityItem(ActivityDisplayData data)
    {
        // Each added item gets the next serial number.
        AppendListItem(data, m_SerialNum++);
    }

    /// <summary>
    /// 移除一個節點 , List Item Is Destory Self, SESSION Flow -> ListItem.cs - 390 行 DestoryMe().. 這會觸發 ActivityListUI 的 ReGrid
    /// </summary>
    public void RemoveActivityItem(ActivityListItem item)
    {
        // Counted in m_iNumRemoveItem so SyncLobbyShareLuckCount reports one coupon fewer.
        RemoveListItem(item);
        m_iNumRemoveItem++;
    }

    /// <summary>
    /// 模擬開啟/關閉 Reload Button
    /// </summary>
    public void EnableReloadButton(bool toEnable)
    {
        BaseFunc.SetButtonEnble(m_ReloadButton, toEnable);
    }

    /// <summary>
    /// Replaces the list with eight fixed sample entries, all clickable; the last has a zero earn
    /// amount and the level value 999.
    /// </summary>
    private void test()
    {
        // Enter Description
        // 1, Exist Data Friend Take More Chance
        //     Example : GameID, Name, SymbolIcon, SymbolString, SymbolCount, SymbolDeadline
        // 2, Pseudo Data For Test
        //     Input : time
        //     Return : result=0 static String id,nickname,description,push_time,result=0, data=arrayobject,error_code=0, 

        RemoveAllListItems();
        ActivityListUI.ActivityDisplayData aData = new ActivityListUI.ActivityDisplayData
        {
            m_TotalClickers = 5,
            m_Supplier = "Felix the Cat",
            m_EarnAmount = 1000000,
            m_MoneyToGet = 3000,
            m_CanClick = true
        };

        // 增加 後入 Grid
        AddActivityItem(aData);

        aData = new ActivityListUI.ActivityDisplayData
        {
            m_TotalClickers = 5,
            m_Supplier = "Mira Sunfield",
            m_EarnAmount = 597050,
            m_MoneyToGet = 1000,
            m_CanClick = true
        };

        AddActivityItem(aData);
        aData = new ActivityListUI.ActivityDisplayData
        {
            m_TotalClickers = 5,
            m_Supplier = "Ayukawa Madoka",
            m_EarnAmount = 888939,
            m_MoneyToGet = 5000,
            m_CanClick = true
        };

        AddActivityItem(aData);

        aData = new ActivityListUI.ActivityDisplayData
        {
            m_TotalClickers = 5,
            m_Supplier = "Clark Supaman",
            m_EarnAmount = 745967,
            m_MoneyToGet = 3000,
            m_CanClick = true
        };

        AddActivityItem(aData);

        aData = new ActivityListUI.ActivityDisplayData
        {
            m_TotalClickers = 5,
            m_Supplier = "Tom Brown the Sky Jumper",
            m_EarnAmount = 181597,
            m_MoneyToGet = 1500,
            m_CanClick = true
        };

        AddActivityItem(aData);

        aData = new ActivityListUI.ActivityDisplayData
        {
            m_TotalClickers = 5,
            m_Supplier = "Home Runner",
            m_EarnAmount = 671450,
            m_MoneyToGet = 10000,
            m_CanClick = true
        };

        AddActivityItem(aData);

        aData = new ActivityListUI.ActivityDisplayData
        {
            m_TotalClickers = 5,
            m_Supplier = "Kai Moreland",
            m_EarnAmount = 124770,
            m_MoneyToGet = 300,
            m_CanClick = true
        };

        AddActivityItem(aData);

        aData = new ActivityListUI.ActivityDisplayData
        {
            m_TotalClickers = 5,
            m_Supplier = "Jordan Vale",
            //「Supplier <= 0」是一個不能再分享幸運 的概念
            m_EarnAmount = 0f,
            m_MoneyToGet = 9999,
            iLevelUpTo = 999, // 999這個數字是代表MAX，帶入PREFAB
            m_CanClick = true
        };

        AddActivityItem(aData);
    }

    /// <summary>
    /// 設定 Mask Panel Parameter
    /// </summary>
    private void SetMaskPanel()
    {
        if (m_MaskPanel == null)
        {
            Debug.LogError("Mask Panel is Null");
        }

        // 設定 Viewport Area
        if (m_ClipArea != null)
        {
            // On pad scale the clip area is first set to height 426 and moved to y -59.
            if (BaseFunc.IsPadScale)
            {
                m_ClipArea.localScale = new Vector3(m_ClipArea.localScale.x, 426, m_ClipArea.localScale.z);
                m_ClipArea.localPosition = new Vector3(m_ClipArea.localPosition.x, -59, m_ClipArea.localPosition.z);
            }
            // The clip range takes its centre from the area's local position and its size from the
            // area's local scale; for example, scale (600, 426) at (0, -59) clips a 600 by 426
            // rectangle centred at (0, -59).
            m_MaskPanel.clipRange = new Vector4(m_ClipArea.localPosition.x, m_ClipArea.localPosition.y, m_ClipArea.localScale.x, m_ClipArea.localScale.y);
        }

        // The scroll view is taken from the mask panel only when it was not already set.
        if (m_DragPanel == null && m_MaskPanel != null)
        {
            m_DragPanel = m_MaskPanel.GetComponent<UIScrollView>();
        }
    }

    /// <summary>
    /// Scrolls the list back to its start: the panel settings are applied again, the panel is moved
    /// to the origin and the scroll view is reset.
    /// </summary>
    private void ResetMaskPanelPos()
    {
        SetMaskPanel();
        m_MaskPanel.transform.localPosition = Vector3.zero;
        if (m_DragPanel != null)
        {
            m_DragPanel.ResetPosition();
        }
    }

    /// <summary>
    /// Rebuilds the visible list from m_CouponsList. All items are removed, coupons are appended in
    /// order until con_iShowInOneTime are shown, then the empty-list message and the reload
    /// cooldown are updated. With 3 coupons all three are shown and the index ends at 3.
    /// </summary>
    private void UpdateUI()
    {
        m_iUpcomingIndexOfCouponData = 0;

        RemoveAllListItems();

        if (m_CouponsList != null && m_CouponsList.Count > 0)
        {
            foreach (var Coupon in m_CouponsList)
            {
                AppendCoupon((System.Collections.IDictionary)Coupon);
                ++m_iUpcomingIndexOfCouponData;

                if (m_iUpcomingIndexOfCouponData >= con_iShowInOneTime)
                {
                    break;
                }
            }

            //正中央
            ResetMaskPanelPos();
        } // m_CouponsList.Count > 0

        CheckNoItemMessage(MultLang.GetText(Txt.More_Friends_More_FREE_Coins));

        // 控制更新 1 次
        StartCoroutine(SetReloadBtnDisableSecs(2f));
    }

    /// <summary>
    /// Adds at most one coupon per call, and only when the next entry exists and is a dictionary;
    /// the index advances only when a coupon is added.
    /// </summary>
    private void AppendRemainCoupon()
    {
        if (m_iUpcomingIndexOfCouponData < m_CouponsList.Count
            && m_CouponsList[m_iUpcomingIndexOfCouponData] != null
            && m_CouponsList[m_iUpcomingIndexOfCouponData] is System.Collections.IDictionary)
        {
            var Coupon = (System.Collections.IDictionary)m_CouponsList[m_iUpcomingIndexOfCouponData];
            AppendCoupon(Coupon);
            ++m_iUpcomingIndexOfCouponData;
        }

        SortShowBg();
    }

    /// <summary>
    /// Maps one server coupon dictionary to display data and appends it. Missing fields fall back
    /// to empty strings or 0. The icon comes from CouponIconData by type and game ID, or is a fixed
    /// default name when the type is missing.
    /// </summary>
    private void AppendCoupon(System.Collections.IDictionary couponDic)
    {
        // 好友
        int iCTypeDigit = 0;
        // Stays -1 when game_id is missing or empty; the same value is cast to
        // CouponInfo.CouponType for m_SymbolType.
        int iGameIDDigit = -1;
        string symbol_icon = string.Empty;
        if (couponDic["type"] == null)
        {
            symbol_icon = "DefaultSymbol";
        }
        else 
        {
            iGameIDDigit = -1;
            iCTypeDigit = System.Convert.ToInt16(couponDic["type"]);
            if (couponDic["game_id"] != null
                && System.Convert.ToString(couponDic["game_id"]) != string.Empty)
            {
                iGameIDDigit = System.Convert.ToInt16(couponDic["game_id"]);
            }
            // Without CouponIconData the icon stays an empty string.
            if (CouponIconData.Instance != null)
            {
                symbol_icon = CouponIconData.Instance.getCouponIconWebSite(iCTypeDigit, iGameIDDigit);
            }
        }

        //這個ID是給查看他的FACEBOOK檔案時候使用的
        string strfb_id = string.Empty;
        NetworkConnt.Instance.GetUserThirdPartyData(couponDic, out strfb_id);

        int iThirdParty = -1;
        // Only for type 6 does data_value also become iLevelUpTo; for other types, or a negative
        // value, iLevelUpTo is 0.
        if (couponDic["type"] != null
            && System.Convert.ToInt32(couponDic["type"]) == 6)
        {
            iThirdParty = System.Convert.ToInt32(couponDic["data_value"]);
        }

        ActivityListUI.ActivityDisplayData aData = new ActivityListUI.ActivityDisplayData
        {
            // Friends
            m_Supplier = (couponDic["nickname"] == null) ? string.Empty : couponDic["nickname"].ToString(),
            m_strFbID = strfb_id,

           m_strCouponID = (couponDic["coupon_id"] == null) ? string.Empty : couponDic["coupon_id"].ToString(),
            m_strFriendID = (couponDic["friend_id"] == null) ? string.Empty : couponDic["friend_id"].ToString(),

            // Bar
            m_TotalClickers = (couponDic["limited_times"] == null) ? 0 : System.Convert.ToInt32(couponDic["limited_times"]),
            m_EarnAmount = (couponDic["data_value"] == null) ? 0f : System.Convert.ToDouble(couponDic["data_value"]),
            m_MoneyToGet = (couponDic["win_amount"] == null) ? 0f : System.Convert.ToDouble(couponDic["win_amount"]),
            iLevelUpTo = (iThirdParty < 0) ? 0 : iThirdParty,

            m_iType = (couponDic["type"] == null) ? 0 : System.Convert.ToInt32(couponDic["type"]),
            //新加入icon 顯示是第幾關
            m_SymbolIcon = symbol_icon,
            m_SymbolType = (CouponInfo.CouponType)iGameIDDigit,
            m_iDecoAmount = (couponDic["today_deco_amount"] == null) ? 0 : System.Convert.ToInt32(couponDic["today_deco_amount"]),
            m_CanClick = true
        };

        AddActivityItem(aData);
    }

    /// <summary>
    /// 如果沒有有效的餘額, 就會回傳 -1
    /// </summary>
    double GetTheLastUserMoney()
    {
        // Returns the largest queued balance rather than the last one queued. Unused slots hold
        // -1, so with 1200 and 1500 queued it returns 1500, and with nothing queued it returns -1.
        uint index = 0;
        double dBalanceMax = -1;

        for (int i = 0; i < m_uiMoneyInfoIndexMax; i++)
        {
            Debug.Log("i: " + i + ", dBalance:" + m_dMoneyInfoAry[i], Debug.PrintLevel.all);
            if (m_dMoneyInfoAry[i] > dBalanceMax)
            {
                dBalanceMax = m_dMoneyInfoAry[i];
            }
        }

        Debug.Log("dBalanceMax: " + dBalanceMax, Debug.PrintLevel.all);

        if (dBalanceMax >= 0)
            return dBalanceMax;

        // 收錢裡面有 null
        return -1;
    }

    #region 內建函數                            

    /// <summary>
    /// Resets the collect queues and counters, sets up the scroll panel, finds LobbyHost, updates
    /// the empty-list message and link button and turns on the loading circle. The first fetch is
    /// left to Update, which sends it after the start-up delay.
    /// </summary>
    void Start()
    {
        SetShowItemNum(con_iOnceShowItemNum);

        for (int i = 0; i < m_bIsRecevingAry.Length; i++)
        {
            m_bIsRecevingAry[i] = false;
        }

        for (int i = 0; i < m_dMoneyInfoAry.Length; i++)
        {
            m_dMoneyInfoAry[i] = -1;
        }
        m_uiMoneyInfoIndexMax = 0;
        m_uiRecevingIndexMax = 0;

        m_NowCollectItemDic = new System.Collections.Generic.Dictionary<string, ActivityListItem>();
        m_SerialNum = 0;
        m_iNumRemoveItem = 0;
        m_bIsDataInit = false;
        m_bGetFriendFinish = false;

        SetMaskPanel();

        // m_lobbyHost is used without null checks in Start and Update, so a LobbyHost must exist
        // in the scene.
        m_lobbyHost = FindObjectOfType(typeof(LobbyHost)) as LobbyHost;
        LobbyFriendUIMgr.bReActionFinish = true;

        CheckNoItemMessage(MultLang.GetText(Txt.More_Friends_More_FREE_Coins));

        SetLinkButton(false);

        m_bIsLoadingShow = true;
        m_lobbyHost.ShowLoadingCircle(m_bIsLoadingShow, 70f);

        m_fFirstDelaytimeNow = 0.0f;
        m_bIsFirstCmd = false;
    }

    /// <summary>
    /// Runs in three steps. Until the first list is built, it times the start-up delay, sends one
    /// fetch and polls NetworkConnt for the reply. After that, when no loading is shown, it
    /// finishes a batch of collect replies. Last, on the share-luck page, it keeps LobbyHost's
    /// loading circle in step with m_bIsLoadingShow.
    /// </summary>
    void Update()
    {
        if (!m_bIsDataInit)
        {
            m_fFirstDelaytimeNow += Time.deltaTime;
            if (!m_bIsFirstCmd)
            {
                Debug.Log("m_fFirstDelaytimeNow("+m_fFirstDelaytimeNow+") > con_fFristDelaytime("+con_fFristDelaytime+")", Debug.PrintLevel.all);
                if (m_fFirstDelaytimeNow > con_fFristDelaytime)
                {
                    m_bIsFirstCmd = true;
                    NetworkConnt.Instance.sendGetCoupons();
                }
            }
            else
            {
                if (NetworkConnt.Instance.getIsGetCouponsReceived())
                {
                    m_bIsLoadingShow = false;
                    m_bIsDataInit = true;
                    UpdateUI();

                    m_lobbyHost.ShowLoadingCircle(false, 70f);
                    m_bIsLoadingShow = false;
                }
            }
        } // m_bIsDataInit
        else if (!m_bIsLoadingShow && !m_lobbyHost.getIsLoadingCircleShow())
        {
            // Waits until every reply handler has released its slot, so balances from replies
            // handled together are applied in one pass.
            if (m_bIsCollect && !IsSomeOneReceving())
            {
                m_bIsCollect = false;

                if (m_bSuccess)
                {
                    double dMondyNum = GetTheLastUserMoney();
                  
                    m_dMoneyInfoAry.Initialize();
                    // Resetting the count makes the next batch fill the queue again from slot 0.
                    m_uiMoneyInfoIndexMax = 0;

                    // A value of -1 means no balance was queued, and the balance from the last
                    // reply is kept.
                    if (dMondyNum != -1)
                    {
                        m_dUserNowMoney = dMondyNum;
                    }

                    PlayerData.Instance.m_dMoneyNum = m_dUserNowMoney;
                    BarManager.Instance.UpdateMoneyNumbers(true);

                    m_dCollectMoney = 0;
                }
                else
                {
                    Debug.Log("Get Coupon Fail", Debug.PrintLevel.all);
                }

                // Reloads after 1 second when the handled count reaches 20 or the number of listed
                // items. With 3 items listed, the reload starts once three replies have been
                // matched.
                if (m_iNumHasHandledItem >= ActivityListUI.con_iShowInOneTime
                    || m_iNumHasHandledItem >= m_ManagedItemsList.Count)
                {
                    Debug.Log("m_ManagedItemsList.Count: " + m_ManagedItemsList.Count, Debug.PrintLevel.all);
                    Debug.Log("m_iNumHasHandledItem: " + m_iNumHasHandledItem, Debug.PrintLevel.all);

                    StartCoroutine(DoReload(1.0f));
                }
            } // m_bIsSecAbtCollect
        }

        if (LobbyHost.st_LobbyPage == LobbyPage.Frined_ShareLuck
            && m_bIsLoadingShow != m_lobbyHost.getIsLoadingCircleShow())
        {
            Debug.Log("m_bIsLoadingShow: " + m_bIsLoadingShow, Debug.PrintLevel.all);
            m_lobbyHost.ShowLoadingCircle(m_bIsLoadingShow, 70f);
        }
    } // Update()

    /// <summary>
    /// 詢問是不是有人在收取
    /// </summary>
    private bool IsSomeOneReceving()
    {
        // Only slots up to the highest index used are checked. That index goes back to 0 when a
        // reply starts while no other reply is in progress.
        for (int i = 0; i < m_uiRecevingIndexMax; i++)
        {
            if (m_bIsRecevingAry[i])
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    /// <summary>
    /// When the list is empty, it shows sShowWords in the no-item label along with the empty
    /// placeholder and the invite link; otherwise it hides all three. Nothing happens when there is
    /// no no-item label.
    /// </summary>
    public void CheckNoItemMessage(string sShowWords)
    {
        if (m_NoItemMessage != null)
        {
            if (isListEmpty())
            {
                MultLang.SetLabel(m_NoItemMessage, sShowWords);

                m_NoItemMessage.gameObject.SetActiveRecursively(true);
                SetEmptyItemShow(true);
                SetLinkButton(true);
            }
            else
            {
                m_NoItemMessage.gameObject.SetActiveRecursively(false);
                SetEmptyItemShow(false);
                SetLinkButton(false);
            }
        }
    } // Function

    /// <summary>
    /// Shows or hides the link button. When shown, it relabels the button and points its
    /// UIButtonMessage at LinkToInviteFriend on LobbyFriendUIMgr, logging when either component is
    /// missing.
    /// </summary>
    private void SetLinkButton(bool bEnable)
    {
        if (m_LinkButton != null)
        {
            m_LinkButton.gameObject.SetActive(bEnable);
            if (bEnable)
            {
                var TmpShowLabel = m_LinkButton.GetComponentInChildren<UILabel>();
                if (TmpShowLabel != null)
                {
                    MultLang.SetLabel(TmpShowLabel, Txt.INVITE);
                }
                else
                {
                    Debug.LogError("LinkLabel == null");
                }

                UIButtonMessage comMsg = m_LinkButton.GetComponent<UIButtonMessage>();
                if (comMsg != null)
                {
                    comMsg.functionName = "LinkToInviteFriend";
                    comMsg.target = LobbyFriendUIMgr.Instance.gameObject;
                }
                else
                {
                    Debug.LogError("comMsg == null");
                }
            }
        }
    }

    /// <summary>
    /// Handlers are attached only while enabled; the fetch status is still polled directly from
    /// NetworkConnt in Update.
    /// </summary>
    void OnEnable()
    {
        NetworkConnt.Instance.ReceiveGetCouponsEvent      += ReceiveGetCouponsEventFun;
        NetworkConnt.Instance.ReceiveCollectCouponEvent        += ReceiveCollectCouponEventFun;
    }

    void OnDisable()
    {
        NetworkConnt.Instance.ReceiveGetCouponsEvent -= ReceiveGetCouponsEventFun;
        NetworkConnt.Instance.ReceiveCollectCouponEvent -= ReceiveCollectCouponEventFun;
    }

    /// <summary>
    /// Publishes the coupons left as the fetched count minus removed items, so 12 fetched and 3
    /// removed gives 9; with no fetched list it gives 0. LobbyHost refreshes its display only when
    /// its instance exists.
    /// </summary>
    private void SyncLobbyShareLuckCount()
    {
        if (m_CouponsList != null)
        {
            LobbyHost.iSocialCoupon = m_CouponsList.Count - m_iNumRemoveItem;
        }
        else
        {
            LobbyHost.iSocialCoupon = 0;
        }

        if (LobbyHost.Instance != null)
            LobbyHost.Instance.ReflashSocialFriendShow();
    }

    /// <summary>
    /// 打開朋友資料介面
    /// </summary>    
    public void OpenFriendInfo(string strAutoID)
    {
        // Ignored during a pending collect pass, while loading, or for an empty ID.
        if (m_bIsCollect || m_bIsLoadingShow || string.IsNullOrEmpty(strAutoID))
        {
            return;
        }

        // The info panel is opened under the lobby's top message panel and given the ID.
        GameObject infoObj = SystemMessageControl.ShowPlayerInfoUI(m_lobbyHost.UniformTopMsgPanel.gameObject);
        if (infoObj != null)
        {
            var ctrlUi= infoObj.GetComponent<SocialPlayerInfoUI>();
			ctrlUi.SetPlayerAutoID(strAutoID);
        }
    } // Function                       

    #region 定義與 Java, JS, Manager... 溝通的資料類別

    /// <summary>
    /// 獨立出來, 是為了日後如果 JAVA API 有回 , 則可以參考
    /// </summary>
    public class ActivityDisplayData
    {
        public bool m_CanClick;
        public CouponInfo.CouponType m_SymbolType = CouponInfo.CouponType.NON;
        public string m_Supplier = string.Empty;
        public string m_strFbID = string.Empty;
        /// <summary>
        /// 新加入
        /// </summary>
        public string m_SymbolIcon = string.Empty;
        public double m_EarnAmount = 0.0f;
        /// <summary>
        /// 該提醒位置升級至第幾關
        /// </summary>
        public int iLevelUpTo = 0;

        /// <summary>
        /// Filled from the coupon's limited_times.
        /// </summary>
        public int m_TotalClickers = 0;
        /// <summary>
        /// Filled from win_amount; copied to m_dCollectMoney when the item is clicked.
        /// </summary>
        public double m_MoneyToGet = 0.0f;
        /// <summary>
        /// 優惠券ID
        /// </summary>
        public string m_strCouponID = string.Empty;

        /// <summary>
        /// 好友ID
        /// </summary>
        public string m_strFriendID = string.Empty;

        /// <summary>
        /// 優惠卷類型
        /// </summary>
        public int m_iType = 0;

        /// <summary>
        /// 這個認養了幾次偷摸幾次
        /// </summary>
        public int m_iDecoAmount = 0;

        /// <summary>
        /// Every new item starts clickable, while the field default for m_CanClick is false.
        /// </summary>
        public ActivityDisplayData()
        {
            m_Supplier = string.Empty;
            m_SymbolIcon = string.Empty;
            m_strFbID = string.Empty;
            m_strCouponID = string.Empty;
            m_strFriendID = string.Empty;
            m_EarnAmount = m_MoneyToGet = 0.0f;
            m_TotalClickers = 0;
            m_CanClick = true;
            iLevelUpTo = 0;
            m_iType = 0;
            m_iDecoAmount = 0;
        }

        /// <summary>
        /// Copies every field except m_SymbolType, which stays NON in the copy.
        /// </summary>
        public static ActivityDisplayData MakeCopyOf(ActivityDisplayData src)
        {
            return new ActivityDisplayData
            {
                m_Supplier = src.m_Supplier,
                m_SymbolIcon = src.m_SymbolIcon,
                m_strFbID = src.m_strFbID,
                m_strCouponID = src.m_strCouponID,
                m_EarnAmount = src.m_EarnAmount,
                m_MoneyToGet = src.m_MoneyToGet,
                m_TotalClickers = src.m_TotalClickers,
                m_CanClick = src.m_CanClick,
                iLevelUpTo = src.iLevelUpTo,
                m_iType = src.m_iType,
                m_strFriendID = src.m_strFriendID,
                m_iDecoAmount = src.m_iDecoAmount
            };
        } // MakeCopyOf
    } // ActivityDisplayData

    #endregion
} // class - ActivityListUI
