/*
 * Drives the daily leaderboard panel. It requests ranking pages from the daily rank system, turns
 * each JSON reply into RankData lists for the current and the previous session, and binds them to
 * three fixed top rows, a scrolling list and a row for the local player. Init must run first,
 * because it wires the rank system's reply events and the scroll view's up and down events to the
 * handlers here. Requests go out through now/last with an offset and a count. Replies come back
 * through onNow/onLast, which append to the list of whichever tab isNowPage selects and render the
 * new slice. onInfo starts a countdown that Update ticks once a second; when it reaches zero the
 * current board is fetched again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

namespace OceanTreasure
{

    /// <summary>
    /// One leaderboard entry. UIIndex is the entry's position in the list it was added to, and the
    /// scroll handlers read it back from displayed rows to find where to continue.
    /// </summary>
    public class RankData
    {
        public string id;
        public int level;
        public string country;
        public int rank;
        public double score;
        public int reward_coin;
        public double coin;
        public int gem;
        public int UIIndex;
        public int vip_level = 1;
        public string nickname = string.Empty;
        public string FBID = string.Empty;
    }

    public class DailyRankManager : MonoBehaviour
    {
        private ValriZo.DailyRankSystem m_DailyRankSystem;
        private int m_currentIndex;
        private Button m_CurrentBtn;
        private Button m_PreviousBtn;
        private Text m_TimeLeftTxt;
        /// <summary>
        /// Set while a page request is in flight. It is cleared by whichever comes first, the reply
        /// or the three-second cooldown, and the scroll handlers do nothing while it is set.
        /// </summary>
        private bool isGetting;
        public ScrollViewContrl m_ScrollViewContrl;
        [SerializeField]
        private ShowAwardsUI m_showAwardsUI;

        [SerializeField]
        private DailyRankObj[] m_LeaderTopThree;
        [SerializeField]
        private DailyRankObj m_MyRankObj;

        [SerializeField]
        private Button m_NowButton;
        [SerializeField]
        private GameObject m_NowImage;
        [SerializeField]
        private Button m_LastButton;
        [SerializeField]
        private GameObject m_LastImage;

        [SerializeField]
        private Image m_TimeLeftImg;

        [SerializeField]
        private Image m_TimeLeftBar;
        [SerializeField]
        private Text m_RemainTimeTxt;

        [SerializeField]
        private Text m_RankTxt;
        [SerializeField]
        private Text m_PlayerTxt;
        [SerializeField]
        private Text m_TotalWinTxt;
        [SerializeField]
        private Text m_PrizeTxt;
        [SerializeField]
        private Text m_YourRankTxt;
        [SerializeField]
        private Text m_InfoRankTxt;

        /// <summary>
        /// Chooses which tab's lists and counters the handlers use; onNow/onLast discard a reply
        /// meant for the other tab.
        /// </summary>
        private bool isNowPage = true;
        /// <summary>
        /// Server's entry count for the current session, capped at 50 in onNow; m_Lasttotal holds
        /// the same for the previous session.
        /// </summary>
        private int m_Nowtotal;
        /// <summary>
        /// List index of the last row shown for the current session, set at the end of UpdateUI;
        /// scrolling down continues from the next index.
        /// </summary>
        private int m_NowUILastIndex;
        private int m_Lasttotal;
        private int m_LastUILastIndex;
        /// <summary>
        /// Page size: at most this many rows are requested or rendered in one step.
        /// </summary>
        private int m_MaxCount = 10;
        private int m_ruleVip;
        private List<RankData> m_NowRankData = new List<RankData>();
        private RankData m_NowMyRank = new RankData();

        private List<RankData> m_LastRankData = new List<RankData>();
        private RankData m_LastMyRank = new RankData();

        /// <summary>
        /// Refers to m_NowRankData or m_LastRankData itself, not a copy, and is reassigned by
        /// UpdateUI and onScrollViewDown.
        /// </summary>
        private List<RankData> m_UIRankData = new List<RankData>();

        /// <summary>
        /// Seconds left in the session, from onInfo; m_totalTime is the session length used for the
        /// progress bar.
        /// </summary>
        private int m_remainTime;
        private int m_totalTime;
        private bool isRemaining;
        /// <summary>
        /// Collects frame time until a full second has passed.
        /// </summary>
        private float m_remainFPS;
        private float m_ramainGetingFPS;

        private bool isInit;
        public DailyRankWinAward m_DailyRankWinAward;
        /// <summary>
        /// Open may already have run Init. The guard stops the handlers from being added twice,
        /// which would make each reply handler run twice.
        /// </summary>
        void Start()
        {
            if (!isInit)
            {
                Init();
            }
        }

        void Update()
        {
            if (isRemaining)
            {
                m_remainFPS += Time.deltaTime;
                // Once a second of frame time has built up, the counter drops by one and the
                // accumulator is reset to zero.
                if (m_remainFPS >=1)
                {
                    m_remainFPS = 0;
                    m_remainTime--;
                    // When the countdown ends, the display is pinned at zero, ticking stops and a
                    // fresh fetch begins; the info reply from that fetch restarts the countdown in
                    // onInfo.
                    if(m_remainTime<=0)
                    {
                        m_RemainTimeTxt.text = "00:00:00";
                        isRemaining = false;
                        UpdateNowData();//重取資料
                    }
                    else 
                    {
                        RemainTime();
                    }
                }
            }
        }

        /// <summary>
        /// Formats m_remainTime as hh:mm:ss and fills the bar with the fraction left. For example,
        /// 3725 seconds gives 01:02:05, and 43200 of 86400 fills the bar to 0.5. Nothing is drawn
        /// while the panel is inactive.
        /// </summary>
        private  void RemainTime()
        {
            if (this.gameObject.activeSelf == false)
            {
                return;
            }
            int _hours = m_remainTime / 3600;
            int _minute = m_remainTime / 60 % 60;
            int _seconds = (m_remainTime % 60) % 60;
            if (m_RemainTimeTxt != null)
            {
                m_RemainTimeTxt.text = _hours.ToString("D2") + ":" + _minute.ToString("D2") + ":" + _seconds.ToString("D2");
            }
            else{
                // Without a serialized text, the text is looked up by child path; this call only
                // stores it, and the text is written on the next tick.
                m_RemainTimeTxt = this.transform.FindChild("TimeLeft/Text ").GetComponent<Text>();
            }
            if (m_TimeLeftBar != null)
            {
                m_TimeLeftBar.fillAmount = (float)m_remainTime / (float)m_totalTime;
            }
        }

        /// <summary>
        /// Removes exactly the handlers Init added, so the rank system and the scroll view stop
        /// calling into this destroyed component.
        /// </summary>
        void OnDestroy()
        {
            m_DailyRankSystem.onNowEvent -= onNow;
            m_DailyRankSystem.onLastEvent -= onLast;
            m_DailyRankSystem.onSettleEvent -= onSettle;
            m_DailyRankSystem.onInfoEvent -= onInfo;
            m_ScrollViewContrl.ScrollDownEvent -= onScrollViewDown;
            m_ScrollViewContrl.ScrollUpEvent -= onScrollViewUp;
        }

        /// <summary>
        /// Subscribes the handlers, sets the tab and timer sprites, and copies the main player's
        /// identity into both local-player records. Score, rank and reward in those records are
        /// filled later from each reply's my_rank.
        /// </summary>
        public void Init()
        {
            m_DailyRankSystem = ValriZo.GameClient.Instance.getDailyRankSystem();
            m_DailyRankSystem.onNowEvent += onNow;
            m_DailyRankSystem.onLastEvent  += onLast;
            m_DailyRankSystem.onSettleEvent += onSettle;
            m_DailyRankSystem.onInfoEvent += onInfo;
            this.m_ScrollViewContrl.ScrollDownEvent += onScrollViewDown;
            this.m_ScrollViewContrl.ScrollUpEvent += onScrollViewUp;

            m_NowImage.FindChild("Image").GetComponent<Image>().sprite = m_showAwardsUI.GetSpecialFishSprite(1002);
            m_NowImage.FindChild("Image").GetComponent<Image>().SetNativeSize();
            m_NowButton.FindChild("Image").GetComponent<Image>().sprite = m_showAwardsUI.GetSpecialFishSprite(1003); 
            m_NowButton.FindChild("Image").GetComponent<Image>().SetNativeSize();
            m_NowButton.onClick.AddListener(onNowClick);

            m_LastImage.FindChild("Image").GetComponent<Image>().sprite = m_showAwardsUI.GetSpecialFishSprite(1004);
            m_LastImage.FindChild("Image").GetComponent<Image>().SetNativeSize();
            m_LastButton.FindChild("Image").GetComponent<Image>().sprite = m_showAwardsUI.GetSpecialFishSprite(1005);
            m_LastButton.FindChild("Image").GetComponent<Image>().SetNativeSize();
            m_LastButton.onClick.AddListener(onLastClick);

            m_TimeLeftImg.sprite = m_showAwardsUI.GetSpecialFishSprite(1006);
            m_TimeLeftImg.SetNativeSize();

            isInit = true;
            // Both local-player records get the same identity; only their score, rank and reward
            // differ, and onNow and onLast set those.
            m_NowMyRank.id = m_LastMyRank.id = ValriZo.GameClient.Instance.getGameSystem().getMainPlayer().id.ToString();
            m_NowMyRank.country = m_LastMyRank.country = ValriZo.GameClient.Instance.getGameSystem().getMainPlayer().country;
            m_NowMyRank.nickname = m_LastMyRank.nickname = ValriZo.GameClient.Instance.getGameSystem().getMainPlayer().name;
            m_NowMyRank.vip_level = m_LastMyRank.vip_level = ValriZo.GameClient.Instance.getGameSystem().getMainPlayer().vip_lv;
            m_NowMyRank.FBID = m_LastMyRank.FBID = ValriZo.GameClient.Instance.getGameSystem().getMainPlayer().FBID;
            CheckLanguage();
        }

        /// <summary>
        /// Sets the column headers from the language code; any code other than CHT or CHS gets
        /// English.
        /// </summary>
        private void CheckLanguage()
        {
            switch (LanguageManager.Instance.GetLanguage())
            {
                case "CHT":
                    m_RankTxt.text = "名次";
                    m_PlayerTxt.text = "玩家";
                    m_TotalWinTxt.text = "總得分";
                    m_PrizeTxt.text = "獎金";
                    m_YourRankTxt.text = "你的排名";
                    break;
                case "CHS":
                    m_RankTxt.text = "名次";
                    m_PlayerTxt.text = "玩家";
                    m_TotalWinTxt.text = "总得分";
                    m_PrizeTxt.text = "奖金";
                    m_YourRankTxt.text = "你的排名";
                    break;
                default:
                    m_RankTxt.text = "RANK";
                    m_PlayerTxt.text = "PLAYER";
                    m_TotalWinTxt.text = "TOTAL WIN";
                    m_PrizeTxt.text = "PRIZE";
                    m_YourRankTxt.text = "YOUR RANK";
                    break;
            }
        }

        /// <summary>
        /// Switches to the current-session tab and redraws from cached data only, at most one page
        /// from index 0. No request is sent, so an empty cache leaves the rows blank.
        /// </summary>
        private void  onNowClick()
        {
            m_NowImage.gameObject.SetActive(true);
            m_LastImage.gameObject.SetActive(false);
            PlayerUIManager.Instance.ClosePlayerInfo();

            isNowPage = true;
            // 移除所有Element（方便重新使用）
            m_ScrollViewContrl.ClearElement();
            ClearTopTreeData();
            if (m_NowRankData.Count> m_MaxCount)
            {
                UpdateUI(0, m_MaxCount);
            }
            else
            {
                UpdateUI(0, m_NowRankData.Count);
            }
        }
        /// <summary>
        /// Unlike the current tab, an empty previous-session cache triggers a request for the first
        /// page. Its reply is accepted in onLast because isNowPage is already false.
        /// </summary>
        private void onLastClick()
        {
            m_NowImage.gameObject.SetActive(false);
            m_LastImage.gameObject.SetActive(true);
            PlayerUIManager.Instance.ClosePlayerInfo();

            isNowPage = false;
            // 移除所有Element（方便重新使用）
            m_ScrollViewContrl.ClearElement();
            ClearTopTreeData();
            if (m_LastRankData.Count > m_MaxCount)
            {
                UpdateUI(0, m_MaxCount, false);
            }
            else
            {
                if (m_LastRankData.Count>0)
                {
                    UpdateUI(0, m_LastRankData.Count, false);//用原來的
                }
                else
                {
                    m_DailyRankSystem.last(0, m_MaxCount);//重新取資料
                }            
            }
        }
        /// <summary>
        /// Init runs on first use. A fetch starts only when the panel is hidden and no request or
        /// cooldown is active, so opening an already visible panel keeps its data. onNow shows the
        /// panel when the reply arrives.
        /// </summary>
        public void Open()
        {
            ValriZo.Global.DebugLog("LeaderBord Open Get Server Data !!");
            if (!isInit)
            {
                Init();
            }
            if (this.gameObject.activeSelf ||isGetting)
            {            
                return;
            }
            ValriZo.Global.DebugLog("LeaderBord Open Get Server Data  2  !!");
            UpdateNowData();
        }

        /// <summary>
        /// Empties both tabs' caches and rows, then asks for the session info and the first page of
        /// the current board. The previous tab is refetched later through onLastClick.
        /// </summary>
        private void UpdateNowData()
        {
            isGetting = true;
            isNowPage = true;
            // Open calls this while the panel is inactive, and Unity will not start a coroutine on
            // an inactive object, so the cooldown runs on PlayerUIManager's instance.
            PlayerUIManager.Instance.StartCoroutine(ColdDownGet());
            m_NowImage.gameObject.SetActive(true);
            m_LastImage.gameObject.SetActive(false);
            m_NowRankData.Clear();
            m_LastRankData.Clear();
            m_ScrollViewContrl.ClearElement();
                ClearTopTreeData();
            m_DailyRankSystem.info();
            m_DailyRankSystem.now(0, m_MaxCount);
        }
        
        /// <summary>
        /// Clears isGetting after three seconds even if no reply has come, so a lost reply cannot
        /// block scrolling and reopening for good.
        /// </summary>
        IEnumerator ColdDownGet()
        {
            yield return new WaitForSeconds(3);
            isGetting = false;
        }

        /// <summary>
        /// Appends one page of the current board to m_NowRankData and renders it. Each entry's
        /// UIIndex is its list position, and rendering starts at the first entry's rank minus one,
        /// so ranks and positions must line up. With 10 entries cached and a page of ranks 11 to
        /// 20, the call is UpdateUI(10, 10), which reads indices 10 to 19. An empty page leaves
        /// _minRank at 0 and renders no rows, but still refreshes the local player's row.
        /// </summary>
        private void onNow(JSON data)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }

            if (!isNowPage)
            {
                Debug.LogError("isNotNowPage  !!!");
                return;
            }
            // Totals above 50 are capped, so scrolling never asks past the first 50 entries; 120
            // becomes 50, while 30 stays 30.
            m_Nowtotal = data.ToInt("total")>50? 50:data.ToInt("total");

            JSON myRankdata = data.ToJSON("my_rank");
            // With no my_rank, score, rank and reward are zeroed, and DailyRankObj shows them as
            // dashes.
            if (myRankdata == null)
            {

                m_NowMyRank.score = 0;
                m_NowMyRank.rank = 0;
                m_NowMyRank.reward_coin = 0;
            }
            else
            {
                m_NowMyRank.score = myRankdata.ToDouble("score");
                m_NowMyRank.rank = myRankdata.ToInt("rank");
                JSON myRankReward = myRankdata.ToJSON("reward");
                m_NowMyRank.reward_coin = myRankReward.ToInt("coin");
            }

            JSON[] leaders = data.ToArray<JSON>("leader");
            RankData _rankdata;
            int _minRank = 0;
            for (int j = 0; j < leaders.Length; j++)
            {
                JSON temp = leaders[j];
                int tempRank = temp.ToInt("rank");
                _rankdata = new RankData();
                _rankdata.id = temp.ToString("user_id");
                _rankdata.level = temp.ToInt("level");
                _rankdata.country = temp.ToString("country");
                _rankdata.score = temp.ToDouble("score");
                _rankdata.vip_level = temp.ToInt("vip_level");
                _rankdata.nickname = temp.ToString("nickname");
                _rankdata.rank = tempRank;
                JSON tempReward = temp.ToJSON("reward");
                _rankdata.reward_coin = tempReward.ToInt("coin");
                _rankdata.coin = temp.ToDouble("coin");
                _rankdata.gem = temp.ToInt("gem");

                // Only a facebook entry supplies the ID that DailyRankObj passes to GetFBSprite
                // for the photo; any other type leaves it empty.
                JSON fb_info = temp.ToJSON("third_party_info");
                if (fb_info.ToString("type") == "facebook")
                {
                    _rankdata.FBID = fb_info.ToString("id");
                }
                else
                {
                    _rankdata.FBID = string.Empty;
                }
                if (j == 0)
                {
                    _minRank = tempRank;
                }
                _rankdata.UIIndex = m_NowRankData.Count;
                m_NowRankData.Add(_rankdata);
            }
            // The reply ends the in-flight request, so scrolling may now ask for the next page.
            isGetting = false;
            UpdateUI(_minRank - 1,leaders.Length);//取用真的index才能照資料取到對的值
        }

        /// <summary>
        /// Same parsing as onNow, but for the previous session, into m_LastRankData and
        /// m_LastMyRank, rendered on the previous tab; it is discarded while the current tab is
        /// selected.
        /// </summary>
        private void onLast(JSON data)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }

            if (isNowPage)
            {
                Debug.LogError("isNowPage  !!!");
                return;
            }
            m_Lasttotal = data.ToInt("total") > 50 ? 50 : data.ToInt("total");

            JSON myRankdata = data.ToJSON("my_rank");
            if (myRankdata==null)
            {
                
                m_LastMyRank.score = 0;
                m_LastMyRank.rank = 0;
                m_LastMyRank.reward_coin = 0;
            }
            else
            {
                m_LastMyRank.score = myRankdata.ToDouble("score");
                m_LastMyRank.rank = myRankdata.ToInt("rank");
                JSON myRankReward = myRankdata.ToJSON("reward");
                m_LastMyRank.reward_coin = myRankReward.ToInt("coin");
            }
            JSON[] leaders = data.ToArray<JSON>("leader");
            RankData _rankdata;
            int _minRank = 0;

            for (int j = 0; j < leaders.Length; j++)
            {
                JSON temp = leaders[j];
                int tempRank = temp.ToInt("rank");
                _rankdata = new RankData();
                _rankdata.id = temp.ToString("user_id");
                _rankdata.level = temp.ToInt("level");
                _rankdata.country = temp.ToString("country");
                _rankdata.score = temp.ToDouble("score");
                _rankdata.vip_level = temp.ToInt("vip_level");
                _rankdata.nickname = temp.ToString("nickname");              
                _rankdata.coin = temp.ToDouble("coin");
                _rankdata.gem = temp.ToInt("gem");
                _rankdata.rank = tempRank;
                JSON tempReward = temp.ToJSON("reward");
                _rankdata.reward_coin = tempReward.ToInt("coin");
                JSON fb_info = temp.ToJSON("third_party_info");
                if (fb_info.ToString("type") == "facebook")
                {
                    _rankdata.FBID = fb_info.ToString("id");
                }
                else
                {
                    _rankdata.FBID = string.Empty;
                }
                _rankdata.UIIndex = m_LastRankData.Count;
                m_LastRankData.Add(_rankdata);
                if (j == 0)
                {
                    _minRank = tempRank;
                }
            }
            isGetting = false;
            UpdateUI(_minRank - 1,leaders.Length,false);
        }

        /// <summary>
        /// Passes the reply's data object to the win-award popup; the board itself does not change.
        /// </summary>
        private void onSettle(JSON data)
        {
            ValriZo.Global.DebugLog("Settle "+data.serialized);
            m_DailyRankWinAward.onSettle(data.ToJSON("data"));
        }

        /// <summary>
        /// Starts the countdown from the server's remaining_time and takes the bar's total from the
        /// session's start and end; start 1000 and end 87400 give 86400 seconds. The entry-rule
        /// text shows rule_arg plus one, so a value of 2 is shown as VIP 3.
        /// </summary>
        private void onInfo(JSON data)
        {
            int _startTime = data.ToInt("session_start_time");
            int _endTime = data.ToInt("session_end_time");

            m_ruleVip = data.ToInt("rule_arg");
            m_totalTime = _endTime - _startTime;
            m_remainTime = data.ToInt("remaining_time");
            RemainTime();
            isRemaining = true;
            switch (LanguageManager.Instance.GetLanguage())
            {
                case "CHT":
                    m_InfoRankTxt.text = string.Format("僅限VIP{0}以上玩家參賽", m_ruleVip+1);
                    break;
                case "CHS":
                    m_InfoRankTxt.text = string.Format("仅限VIP{0}以上玩家参赛", m_ruleVip+1);
                    break;
                default:
                    m_InfoRankTxt.text = string.Format("Only VIP {0} or more players are allowed", m_ruleVip+1);
                    break;
            }
        }

        /// <summary>
        /// Shows the page below the last rendered row, from cache when possible, otherwise by
        /// fetching. With a total of 50, last index 9 and 20 cached entries, count is min(10, 40) =
        /// 10; since 9+10+1 = 20 fits, indices 10 to 19 come from cache. With only 15 cached,
        /// indices 10 to 14 are drawn first, then min(10, 50-15) = 10 entries are requested from
        /// offset 15, and that reply renders from index 15.
        /// </summary>
        private void onScrollViewDown()
        {
            if (isGetting) return;

            int _total = m_Nowtotal;
            int _lastIndex = m_NowUILastIndex;
            m_UIRankData = m_NowRankData;
            if (!isNowPage)
            {
                _total = m_Lasttotal;
                _lastIndex = m_LastUILastIndex;
                m_UIRankData = m_LastRankData;
            }

            int _count = _total - (_lastIndex + 1) > m_MaxCount ? m_MaxCount : _total - (_lastIndex + 1);
            if (_lastIndex + _count + 1 <= m_UIRankData.Count)
            {
                UpdateUI(_lastIndex + 1, _count, isNowPage);
            }
            else
            {
                _count = _total - m_UIRankData.Count > m_MaxCount ? m_MaxCount : _total - m_UIRankData.Count;
                // Every entry up to the capped total is already cached, so there is nothing more
                // to show or request.
                if (_count <= 0)
                {
                    isGetting = false;
                    return;
                }
                if (m_UIRankData.Count > _lastIndex + 1)
                {
                    UpdateUI(_lastIndex + 1, m_UIRankData.Count - (_lastIndex + 1), isNowPage);
                }
                isGetting = true;
                if (isNowPage)
                {
                    m_DailyRankSystem.now(m_UIRankData.Count, _count);
                }
                else
                {
                    m_DailyRankSystem.last(m_UIRankData.Count, _count);
                }
            }
        }

        /// <summary>
        /// Redraws the page above the first displayed row from cache, passing isUp so UpdateUI
        /// walks from high index to low. A first index of 25 redraws 24 down to 15; a first index
        /// of 7 redraws 6 down to 0, with 0 to 2 going to the top-three rows.
        /// </summary>
        private void onScrollViewUp()
        {
            if (isGetting) return;
            int _first = m_ScrollViewContrl.GetFirstIndex().GetComponent<DailyRankObj>().UIIndex;
            if(_first>= m_MaxCount)
            {
                UpdateUI(_first - m_MaxCount, m_MaxCount, isNowPage, true);
            }
            else
            {
                UpdateUI(0, _first, isNowPage,true);
            }
        }

        /// <summary>
        /// Binds entries _index to _index+_length-1 of the chosen tab. Indices 0 to 2 go to the
        /// fixed top-three rows, later ones go to elements taken from the scroll view, and indices
        /// beyond the cached list are logged and skipped. isUp walks the range from the end and
        /// asks for elements with true instead of false. Afterwards it stores the tab's last shown
        /// index and redraws the local player's row.
        /// </summary>
        private void UpdateUI(int _index, int _length, bool isNow = true,bool isUp = false)
        {
            int _tempIndex = 0;
            int _last = 0;
            if (isNow)
            {
                m_UIRankData = m_NowRankData;
            }
            else
            {
                m_UIRankData = m_LastRankData;
            }
            if (isUp == false)
            {
                for (int i = 0; i < _length; i++)
                {
                    _tempIndex = _index + i;
                    if(m_UIRankData.Count-1< _tempIndex)
                    {
                        Debug.LogError(_tempIndex);
                    }
                    else if (_tempIndex < 3)
                    {
                        m_LeaderTopThree[_tempIndex].SetRankData(m_UIRankData[_tempIndex]);
                    }
                    else
                    {
                        m_ScrollViewContrl.GetElement(false).GetComponent<DailyRankObj>().SetRankData(m_UIRankData[_tempIndex]);
                    }
                }
            }
            else
            {
                for (int i = _length-1; i >= 0; i--)
                {
                    _tempIndex = _index + i;
                    if (m_UIRankData.Count - 1 < _tempIndex)
                    {
                        Debug.LogError(_tempIndex);
                    }
                    else if (_tempIndex < 3)
                    {
                        m_LeaderTopThree[_tempIndex].SetRankData(m_UIRankData[_tempIndex]);
                    }
                    else
                    {
                        m_ScrollViewContrl.GetElement(true).GetComponent<DailyRankObj>().SetRankData(m_UIRankData[_tempIndex]);
                    }
                }
            }
            // GetLastIndex must return an element that was set by this method, or this reads a
            // stale UIIndex. With no row in the list (three players or fewer), the last one shown
            // is among the top three.
            GameObject _lastRow = m_ScrollViewContrl.GetLastIndex();
            // With two entries and no list row this gives 1; with an empty list it gives -1, so
            // the next scroll down starts at index 0.
            _last = _lastRow != null ? _lastRow.GetComponent<DailyRankObj>().UIIndex : Mathf.Min(m_UIRankData.Count, 3) - 1;
            if (isNow)
            {
                m_NowUILastIndex = _last;
                m_MyRankObj.SetRankData(m_NowMyRank);
            }
            else
            {
                m_LastUILastIndex = _last;
                m_MyRankObj.SetRankData(m_LastMyRank);
            }          
        }

        /// <summary>
        /// Blanks the three fixed rows, so m_LeaderTopThree needs at least three elements.
        /// </summary>
        private void ClearTopTreeData()
        {
            for (int i=0;i<3;i++)
            {
                m_LeaderTopThree[i].ClearData();
            }
        }

        /// <summary>
        /// Hiding the panel lets the next Open fetch again, since Open skips the fetch while the
        /// panel is active.
        /// </summary>
        public void Close()
        {
            PlayerUIManager.Instance.ClosePlayerInfo();
            this.gameObject.SetActive(false);
        }
    }
}
