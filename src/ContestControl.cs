/*
 * Drives a ranking panel: on start it asks ContestNet which boards may be shown, turns on the
 * matching tabs and loads the default one. A ranking board goes through InitContent, which clears
 * the lists and sends a request, then OnGetContestRankData builds one ContestItem per entry, fills
 * the player's own row and starts a countdown. The query tab goes through InitContestRankInfo and
 * OnGetContestRankInfo, which hand each day's data to ContestDayItem buttons. m_ContestRankType
 * records the board on screen and gates both the countdown in Update and reloads from OnTabButton.
 * Every request shows m_LoadingCircle, and each response or its follow-up coroutine hides it
 * again.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 媳婦戰排行
/// </summary>
public class ContestControl : MonoBehaviour
{
    //開啟LoadingCircle標誌
    public GameObject m_LoadingCircle;
    //TopBar
    public GameObject m_TopBarGameObject;
    //Show其他內容
    public GameObject m_ShowGameObject;
    //Line標誌
    public GameObject m_LineGameObject;
    //沒資料提示Label
    public UILabel m_NoDataLabel;
    //排行榜種類
    public ContestRankType m_ContestRankType;
    //Tab Toggle
    public UIToggle[] m_TabToggle;
    //Tab 按鈕
    public GameObject[] m_TabGO;
    //Tab Grid
    public UIGrid m_TabGrid;
    //ContestNet
    ContestNet m_System;

    //前三名滑動版面
    public int m_RankTopThree;
    /// <summary>
    /// Rows ranked 1 to 3 go under m_TopThreeParent and all others under m_NormalParent. m_RaceItem
    /// is both the template cloned for every row and the row that shows the player's own data.
    /// </summary>
    public UIGrid m_TopThreeParent;
    public UIScrollView m_NormalScrollView;
    public UIGrid m_NormalParent;
    public ContestItem m_RaceItem;
    //時間
    double m_dTimeLeft, m_dTimeTotal;
    /// <summary>
    /// m_dTimeLeft and m_dTimeTotal are seconds taken from the server, and m_dTimeDt is the local
    /// instant the board ends. isTimeCountDown lets Update run the countdown only after the rows
    /// are built.
    /// </summary>
    private bool isTimeCountDown = false;
    public UISprite m_TimeEffectLife;
    private DateTime m_dTimeDt = new DateTime();
    //時間LeftLabel
    public UILabel m_TimeLeftLabel;
    //剩餘場次Label
    public UILabel m_RemainingLabel;
    //Tips按鈕
    public GameObject m_TipsButton;
    //Close按鈕
    public GameObject m_CloseButton;
    //每日戰況日期
    public ContestDayItem[] m_DailyButton;
    //每週戰況日期
    public ContestDayItem[] m_WeekButton;
    //戰況顯示物件
    public ContestDayPlayerItem m_ContestDayPlayerItem;
    //戰況日期Grid
    public UIGrid m_DaysGrid;
    //戰況排行滑動表
    public UIScrollView m_ItemScrollView;
    public UIGrid m_ItemGrid;
    public GameObject m_ParentGo;

    // Use this for initialization
    void Start ()
	{
        // The ContestNet instance must exist before InitTab sends the first request through it.
        m_System = new ContestNet();
        InitTab();
        InitButton();
    }
	
	// Update is called once per frame
	void Update ()
	{
        // Only the today and this-week boards run a live countdown; past boards hide the time bar.
        if (m_ContestRankType == ContestRankType.Daily || m_ContestRankType == ContestRankType.ThisWeek)
        {
            if (isTimeCountDown == true)
            {
                UpdateLeftTimeText();

                // This runs after the text update so the fill uses the m_dTimeLeft value just
                // recomputed.
                SetLeftTimeEffect();
            }
        }
    }

    /// <summary>
    /// 初始化Tab
    /// </summary>
    private void InitTab()
    {
        //開啟loading動畫
        m_LoadingCircle.SetActive(true);
        m_System.SendGetContestRankPage();
        // The handler is set by plain assignment, so it replaces any page handler this ContestNet
        // already held.
        m_System.ReceiveContestRankPage = OnGetContestRankPage;
    }

    /// <summary>
    /// 初始化排行榜表內容
    /// </summary>
    /// <param name="ContestType"></param>
    private void InitContent(ContestRankType ContestType)
    {
        // Destroy takes effect only at the end of the frame, so childCount stays fixed while
        // looping and every old row is visited.
        for (int childCountTopThree = 0; childCountTopThree < m_TopThreeParent.transform.childCount; childCountTopThree++)
        {
            GameObject goTopThreeParent = m_TopThreeParent.transform.GetChild(childCountTopThree).gameObject;
            Destroy(goTopThreeParent);
        }

        for (int childCountNormal = 0; childCountNormal < m_NormalParent.transform.childCount; childCountNormal++)
        {
            GameObject goNormalParent = m_NormalParent.transform.GetChild(childCountNormal).gameObject;
            Destroy(goNormalParent);
        }
        //Top標誌星星
        m_RankTopThree = 0;
        //關閉別人show情報
        m_ShowGameObject.SetActive(false);
        //關閉line標誌
        m_LineGameObject.SetActive(false);
        //關閉Top Bar
        m_TopBarGameObject.SetActive(false);
        //取得戰況榜類型
        m_ContestRankType = ContestType;
        //開啟loading動畫
        m_LoadingCircle.SetActive(true);
        // 停時間
        isTimeCountDown = false;
        // 送出取得排行API
        m_System.SendGetContestRank(ContestType);
        // m_RankTopThree was reset above because OnGetContestRankData adds to it for each
        // top-three row instead of starting from zero.
        m_System.ReceiveContestRankData = OnGetContestRankData;
    }

    /// <summary>
    /// 初始化戰況天數
    /// </summary>
    private void InitContestRankInfo()
    {
        // This clears the previous day's rows, using the same deferred-Destroy loop as
        // InitContent.
        for (int childCountItem = 0; childCountItem < m_ItemGrid.transform.childCount; childCountItem++)
        {
            GameObject goItemGrid = m_ItemGrid.transform.GetChild(childCountItem).gameObject;
            Destroy(goItemGrid);
        }
        //開啟loading動畫
        m_LoadingCircle.SetActive(true);
        // 停時間
        isTimeCountDown = false;
        // 取戰況資訊
        m_System.SendGetContestRankInfo();
        // m_ContestRankType is not changed here; it becomes ContestInfo only when the response
        // arrives.
        m_System.ReceiveContestRankInfo = OnGetContestRankInfo;
    }

    /// <summary>
    /// 初始化所有Button
    /// </summary>
    private void InitButton()
    {
        UIEventListener.Get(m_TipsButton).onClick = OnContestTips;
        UIEventListener.Get(m_CloseButton).onClick = OnCloseButton;
        // Every tab shares OnTabButton, which tells the tabs apart by comparing the clicked object
        // with the m_TabGO entries.
        for (int tabCount = 0; tabCount < m_TabGO.Length; tabCount++)
        {
            UIEventListener.Get(m_TabGO[tabCount]).onClick = OnTabButton;
        }
    }

    /// <summary>
    /// 取得排行榜時間
    /// </summary>
    /// <param Name="Args"></param>
    private void OnGetContestRankPage(EventArgs Args)
    {
        //關閉loading 動畫
        m_LoadingCircle.SetActive(false);
        // Each page code turns on one tab: 0, 3, 1, 4 and 99 map to tabs 0 to 4 in that order.
        // Unknown codes are ignored, and tabs that are not listed are left as they are.
        ContestRankPage GetRankPage = Args as ContestRankPage;
        //開啟可查詢戰況榜
        for (int pageCount = 0; pageCount < GetRankPage.page.Length; pageCount++)
        {
            //今日戰況榜
            if (GetRankPage.page[pageCount] == 0)
            {
                m_TabToggle[0].gameObject.SetActive(true);

            }
            //昨日戰況榜
            else if (GetRankPage.page[pageCount] == 3)
            {
                m_TabToggle[1].gameObject.SetActive(true);
            }
            //本週戰況榜
            else if (GetRankPage.page[pageCount] == 1)
            {
                m_TabToggle[2].gameObject.SetActive(true);
            }
            //上週戰況榜
            else if (GetRankPage.page[pageCount] == 4)
            {
                m_TabToggle[3].gameObject.SetActive(true);
            }
            //戰況榜查詢
            else if (GetRankPage.page[pageCount] == 99)
            {
                m_TabToggle[4].gameObject.SetActive(true);
            }
        }
        //刷新重新排列
        m_TabGrid.repositionNow = true;
        // Reposition lays out the newly activated tabs immediately instead of waiting for the
        // grid's own update.
        m_TabGrid.Reposition();
        // The default page uses the same code-to-tab mapping to pick which tab starts selected.
        if (GetRankPage.default_page == 0)
        {
            m_TabToggle[0].value = true;
        }
        else if (GetRankPage.default_page == 3)
        {
            m_TabToggle[1].value = true;
        }
        else if (GetRankPage.default_page == 1)
        {
            m_TabToggle[2].value = true;
        }
        else if (GetRankPage.default_page == 4)
        {
            m_TabToggle[3].value = true;
        }
        else if (GetRankPage.default_page == 99)
        {
            m_TabToggle[4].value = true;
        }
        // Code 99 opens the query view. Any other code is cast straight to ContestRankType, so the
        // ranking page codes must equal the enum's values.
        if (GetRankPage.default_page == 99)
            InitContestRankInfo();
        else
            InitContent((ContestRankType)GetRankPage.default_page);
    }

    /// <summary>
    /// 取得排行榜資料
    /// </summary>
    /// <param Name="Args"></param>
    private void OnGetContestRankData(EventArgs Args)
    {
        //開啟別人show情報
        m_ShowGameObject.SetActive(true);
        // The no-data label shows only when rank_list is empty, but the player's own row and the
        // timer are still filled in below.
        ContestData GetRankData = Args as ContestData;
        //沒有內容判斷
        if (GetRankData.rank_list.Length == 0)
        {
            m_NoDataLabel.gameObject.SetActive(true);
        }
        else
        {
            m_NoDataLabel.gameObject.SetActive(false);
        }
        for (int listRank = 0; listRank < GetRankData.rank_list.Length; listRank++)
        {
            ContestItem ContestItemGO = null;
            //前三名
            if (GetRankData.rank_list[listRank].rank == 1 || GetRankData.rank_list[listRank].rank == 2 || GetRankData.rank_list[listRank].rank == 3)
            {
                //算前三名標誌星星
                m_RankTopThree++;
                // Ties can give more than three rows a rank between 1 and 3, and only the first
                // three such rows reach the top grid. For example, ranks 1, 2, 2, 3 put the first
                // three rows in the top grid and the rank-3 row in the normal list.
                if (m_RankTopThree <= 3)
                {
                    //前三名
                    ContestItemGO = NGUITools.AddChild(m_TopThreeParent.gameObject, m_RaceItem.gameObject).GetComponent<ContestItem>();
                }
                else
                {
                    //前三名之後
                    ContestItemGO = NGUITools.AddChild(m_NormalParent.gameObject, m_RaceItem.gameObject).GetComponent<ContestItem>();
                }
            }
            else if (GetRankData.rank_list[listRank].rank != -1)//不顯示名次-1
            {
                ContestItemGO = NGUITools.AddChild(m_NormalParent.gameObject, m_RaceItem.gameObject).GetComponent<ContestItem>();
            }
            else
            {
                // Rows ranked -1 get no item at all.
                continue;
            }
            ContestItemGO.m_ContestControl = this;
            // The false argument marks a list row; the player's own row below is set with true.
            ContestItemGO.OnSetData(GetRankData.rank_list[listRank], false);
        }
        //刷新重新排列
        m_TopThreeParent.repositionNow = true;
        m_TopThreeParent.Reposition();
        m_NormalScrollView.ResetPosition();
        m_NormalParent.repositionNow = true;
        m_NormalParent.Reposition();
        //沒有人資料
        if (m_NormalParent.transform.childCount < 1)
        {
            // The divider line shows only when at least one row is in the normal list.
            m_LineGameObject.SetActive(false);
        }
        else
        {
            m_LineGameObject.SetActive(true);
        }

        //設定我的資料
        m_RaceItem.m_ContestControl = this;
        m_RaceItem.OnSetData(GetRankData.me, true);
        // 設定秒數
        m_dTimeLeft = GetRankData.time_left;
        m_dTimeTotal = GetRankData.total_time;
        // The end instant is fixed once on the local clock. For example, a time_left of 90 gives
        // Now plus 90 seconds. UpdateLeftTimeText measures against this instant each frame instead
        // of counting down itself.
        m_dTimeDt = System.DateTime.Now.AddSeconds(GetRankData.time_left);
        //判斷是否要開啟時間列
        if (m_ContestRankType == ContestRankType.Yesterday || m_ContestRankType == ContestRankType.LastWeek)
        {
            m_TopBarGameObject.SetActive(false);
        }
        else
        {
            m_TopBarGameObject.SetActive(true);
        }
        // The number of remaining games is shown exactly as the server sent it.
        m_RemainingLabel.text = GetRankData.game_left.ToString();

        //關閉所有loading動畫
        StopAllCoroutines();
        // StopAllCoroutines cancels any pending OnTimeOut30s or earlier OnLoadingCircle, so an old
        // timer cannot reload over this data.
        StartCoroutine(OnLoadingCircle());
    }

    /// <summary>
    /// 關閉loading動畫
    /// </summary>
    /// <returns></returns>
    private IEnumerator OnLoadingCircle()
    {
        // The 0.2 second wait keeps the spinner up briefly, and only then lets Update start the
        // countdown.
        yield return new WaitForSeconds(0.2f);
        isTimeCountDown = true;
        m_LoadingCircle.SetActive(false);
    }

    /// <summary>
    /// 更新時間文字
    /// </summary>
    private void UpdateLeftTimeText()
    {
        // The else branch runs once, because it turns isTimeCountDown off. A time_left of zero or
        // less from the server reaches it on the first countdown frame.
        if (m_dTimeLeft > 0)
        {
            TimeSpan ts = m_dTimeDt.Subtract(DateTime.Now);
            m_dTimeLeft = ts.TotalSeconds;
            // The label is given the end instant, not the remaining seconds.
            m_TimeLeftLabel.text = BaseFunc.GetTimeCountFormat(m_dTimeDt);
        }
        else
        {
            m_TimeLeftLabel.text = "00:00:00";
            // 停時間
            isTimeCountDown = false;
            StopAllCoroutines();
            // After 30 seconds the same board is requested again through InitContent, which clears
            // the rows and restarts the cycle.
            StartCoroutine(OnTimeOut30s());
        }
    }

    /// <summary>
    /// 時間到30秒執行
    /// </summary>
    /// <returns></returns>
    private IEnumerator OnTimeOut30s()
    {
        yield return new WaitForSeconds(30);
        InitContent(m_ContestRankType);
    }

    private void SetLeftTimeEffect()
    {
        // If either value is zero the update is skipped, which also avoids dividing by a zero
        // total. For example, 45 of 90 seconds left gives a fill of 0.5.
        if (m_dTimeLeft == 0 || m_dTimeTotal == 0)
            return;
        float progress =  (float)m_dTimeLeft / (float)m_dTimeTotal;
        if (m_TimeEffectLife != null)
            m_TimeEffectLife.fillAmount = progress;
    }

    /// <summary>
    /// 取得戰況資訊
    /// </summary>
    /// <param name="Args"></param>
    private void OnGetContestRankInfo(EventArgs Args)
    {
        //關閉LoadingCircle標誌
        m_LoadingCircle.SetActive(false);
        ContestInfo ContestRankInfoGO = Args as ContestInfo;
        // The query view records its type here, on the response, not when the request is sent.
        m_ContestRankType = ContestRankType.ContestInfo;
        //total_days == 2 為今日戰況顯示
        if (ContestRankInfoGO.total_Days == 2)
        {
            for (int dayCount = 0; dayCount < m_DailyButton.Length; dayCount++)
            {
                //開啟所有每日按鈕
                m_DailyButton[dayCount].gameObject.SetActive(true);
                //重置每個按鈕點選
                m_DailyButton[dayCount].isClick = false;
                //開啟可以點選
                m_DailyButton[dayCount].isOpen = true;
            }
            //設定點選 0 今日戰況 toggle 然後相反關閉另一個
            m_DailyButton[0].m_ButtonToggle.value = false;
            // Button 1 is left selected and button 0 unselected before the button at index today
            // is clicked through code.
            m_DailyButton[1].m_ButtonToggle.value = true;

            for (int daysCount = 0; daysCount < ContestRankInfoGO.contest_info.Length; daysCount++)
            {
                // contest_info entries are matched to buttons by index, so there must be no more
                // entries than buttons, and today must be a valid index. The same holds in the
                // weekly branch.
                m_DailyButton[daysCount].OnSetDayData(ContestRankInfoGO.contest_info[daysCount].contest_info_Date);
            }
            // isClick was reset above, so this call always starts loading that button's rows.
            m_DailyButton[ContestRankInfoGO.today].OnDayButton(m_DailyButton[ContestRankInfoGO.today].gameObject);

            //關閉每週戰況按鈕
            for (int dayCount = 0; dayCount < m_WeekButton.Length; dayCount++)
            {
                m_WeekButton[dayCount].gameObject.SetActive(false);
            }
        }
        //total_days == 8 為週戰況顯示
        else if (ContestRankInfoGO.total_Days == 8)
        {
            // For example, with today 2 and Have_Days 3, buttons 0 and 1 are open but unselected,
            // button 2 is selected, and buttons 3 and up are greyed out with their colliders off.
            for (int dayCount = 0; dayCount < m_WeekButton.Length; dayCount++)
            {
                //開啟所有每週按鈕
                m_WeekButton[dayCount].gameObject.SetActive(true);
                //重置每個按鈕點選
                m_WeekButton[dayCount].isClick = false;
                //設定昨天點選
                if (dayCount == ContestRankInfoGO.today)
                {
                    m_WeekButton[dayCount].m_ButtonToggle.value = true;
                    m_WeekButton[dayCount].m_BoxCollider.enabled = true;
                    //開啟可以點選
                    m_WeekButton[dayCount].isOpen = true;
                }
                //開啟所有戰況按鈕,可以點選
                else if (dayCount < ContestRankInfoGO.Have_Days)
                {
                    m_WeekButton[dayCount].m_ButtonToggle.value = false;
                    m_WeekButton[dayCount].m_BoxCollider.enabled = true;
                    //開啟可以點選
                    m_WeekButton[dayCount].isOpen = true;
                }
                //關閉還沒有的戰況按鈕,並且不可以點選
                else
                {
                    m_WeekButton[dayCount].m_ButtonBgSprite.spriteName = "WeeklyRank_Btn_03";
                    m_WeekButton[dayCount].m_BoxCollider.enabled = false;
                    //關閉可以點選
                    m_WeekButton[dayCount].isOpen = false;
                }
            }
            for (int daysCount = 0; daysCount < ContestRankInfoGO.contest_info.Length; daysCount++)
            {
                m_WeekButton[daysCount].OnSetDayData(ContestRankInfoGO.contest_info[daysCount].contest_info_Date);
            }
            m_WeekButton[ContestRankInfoGO.today].OnDayButton(m_WeekButton[ContestRankInfoGO.today].gameObject);

            //關閉每日戰況按鈕
            for (int dayCount = 0; dayCount < m_DailyButton.Length; dayCount++)
            {
                m_DailyButton[dayCount].gameObject.SetActive(false);
            }
        }
        //刷新重新排列
        m_DaysGrid.repositionNow = true;
        // For any other total_Days value no buttons change, and the grid is only laid out again.
        m_DaysGrid.Reposition();
    }

    /// <summary>
    /// 改變tab的toggle顯示順序
    /// </summary>
    public void OnChangeTab()
    {
        // The selected tab is drawn on top at depth 5. The others get 0, -1, -2 and so on, so
        // earlier tabs overlap later ones. For example, with tab 2 selected the depths are 0, -1,
        // 5, -3, -4.
        for (int i = 0; i < m_TabToggle.Length; i++)
        {
            if (m_TabToggle[i].value)
            {
                m_TabToggle[i].GetComponentInChildren<UISprite>().depth = 5;
            }
            else
            {
                m_TabToggle[i].GetComponentInChildren<UISprite>().depth = -i;
            }
        }
    }

    /// <summary>
    /// Tab按鈕
    /// </summary>
    /// <param name="GO"></param>
    public void OnTabButton(GameObject GO)
    {
        // Clicking the tab that is already shown reloads nothing.
        if (GO == m_TabGO[0] && m_ContestRankType != ContestRankType.Daily)
            InitContent(ContestRankType.Daily);
        else if (GO == m_TabGO[1] && m_ContestRankType != ContestRankType.Yesterday)
            InitContent(ContestRankType.Yesterday);
        else if (GO == m_TabGO[2] && m_ContestRankType != ContestRankType.ThisWeek)
            InitContent(ContestRankType.ThisWeek);
        else if (GO == m_TabGO[3] && m_ContestRankType != ContestRankType.LastWeek)
            InitContent(ContestRankType.LastWeek);
        else if (GO == m_TabGO[4] && m_ContestRankType != ContestRankType.ContestInfo)
            InitContestRankInfo();
    }

    /// <summary>
    /// ToolTipDialog
    /// </summary>
    /// <param name="GO"></param>
    public void OnContestTips(GameObject GO)
    {
        // Each click adds a new ContestDescription prefab instance under the object tagged
        // Message.
        ContestPlayerInfoControl abContestPlayerInfoControl = NGUITools.AddChild(GameObject.FindWithTag("Message"), Resources.Load("ContestDescription") as GameObject).GetComponent<ContestPlayerInfoControl>();
    }

    /// <summary>
    /// Close Panel
    /// </summary>
    /// <param name="GO"></param>
    private void OnCloseButton(GameObject GO)
    {
        // Destroying the panel runs OnDestroy, which detaches the three ContestNet handlers.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// remove event
    /// </summary>
    private void OnDestroy()
    {
        // Removing the handlers means a later response no longer reaches this destroyed panel.
        m_System.ReceiveContestRankPage -= OnGetContestRankPage;
        m_System.ReceiveContestRankData -= OnGetContestRankData;
        m_System.ReceiveContestRankInfo -= OnGetContestRankInfo;
    }
}
