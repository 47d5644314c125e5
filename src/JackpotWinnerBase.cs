/*
 * Drives the jackpot widget, which shows the pool total in HighestLabel and a winner list made of
 * a gold box and a red list. Start runs Initialize and subscribes to NetworkConnt's JP status
 * event. Initialize shows a loading circle, sends status and winner requests, and starts a
 * coroutine that re-requests the status every ReloadWinnerListDataTime seconds. Status replies
 * pass through PrepareToSetStatus into SetAndCheckStatus, which stores the displayed pool in
 * GameData. Winner replies go to GetWinnerCallBack, which fills the list or schedules a retry 20
 * to 40 seconds later. Exit, called from OnDestroy, sets IsExit so that later requests and replies
 * are dropped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class JackpotWinnerBase : MonoBehaviour
{
	/// <summary>
	/// SetWinnerList compares WinnerShowStatus against Show to decide whether to reload pictures
	/// right away. Nothing in this class assigns it.
	/// </summary>
	public enum ShowStatus
    {
        Hide = 0,
        Tweening,
        Show
    }

    protected const float WINNER_LIST_HIDE_TIME = 3f;

    public UILabelPlus HighestLabel;

    [Header("Winner List")]
    public GameObject WinnerList;
    [SerializeField]
    protected GameObject m_WinnerRedList;
    [SerializeField]
    protected GameObject m_WinnerBoxPrefabs;
    [SerializeField]
    protected JackpotWinnerItem m_GoldWinnerBox;
    [SerializeField]
    protected UILabelPlus m_NoWinnerLabel;
    public GameObject LoadingCircle;

    /// <summary>
    /// A value of -1 means no cap. Otherwise GetWinnerCallBack keeps at most RedWinnerCountMax + 1
    /// entries, the gold box plus the red list; for example, 4 keeps 5.
    /// </summary>
    public int RedWinnerCountMax = -1;
	[NonSerialized]
    public float ReloadWinnerListDataTime = 10;
    [NonSerialized]
    public bool IsCanShowWinner;
    [NonSerialized]
    public bool IsCanSendGetState;
	
	/// <summary>
	/// Set by Exit. SendGetWinner, ReSend and both callbacks check it, so replies that arrive after
	/// exit do nothing.
	/// </summary>
	protected bool IsExit;
    protected bool IsCanClickTopButton;
    protected bool IsUsingList;
    protected bool IsWinnerListScroller;
    protected bool IsFirstRecieveData;
    /// <summary>
    /// Prevents a second player info panel from opening while one is already open.
    /// </summary>
    protected bool IsOpeningPlayerInfo;
    /// <summary>
    /// Set by ReSend so that Exit knows a delayed Invoke may still be pending and must be
    /// cancelled.
    /// </summary>
    protected bool IsResend;
    protected ShowStatus WinnerShowStatus;
    /// <summary>
    /// Last winner seen. CheckAndShowNewWinner compares incoming winners against it by user ID and
    /// reward.
    /// </summary>
    protected JackpotWinnerData m_LastWinnerData;
    protected Timer m_Timer;
    private double m_TestAward = 1234567;

    #region Unity Method
    /// <summary>
    /// Initialize runs before the status subscription, so the first status reply reaches an
    /// initialized widget.
    /// </summary>
    void Start()
    {
        Initialize();
        NetworkConnt.Instance.JpStatusCallbackEvent += PrepareToSetStatus;
    }

    void Update()
    {
        
    }

    void OnDestroy()
    {
        Exit();
        // Unsubscribes so NetworkConnt no longer calls into this destroyed component.
        NetworkConnt.Instance.JpStatusCallbackEvent -= PrepareToSetStatus;
    }
    #endregion

    #region MainLogic
    /// <summary>
    /// Resets every flag and shows the loading circle, then sends the first status and winner
    /// requests and starts polling. Subclasses extend this through the override.
    /// </summary>
    protected virtual void Initialize()
    {
        ShowLoadingCircle();

        IsCanClickTopButton = true;
        IsFirstRecieveData = true;

        IsCanShowWinner = true;
        IsCanSendGetState = true;
        IsUsingList = false;
        IsOpeningPlayerInfo = false;
        IsExit = false;
        IsResend = false;

        m_NoWinnerLabel.gameObject.SetActive(false);
        m_Timer = new Timer();

        if (GameData.Instance != null)
        {
            // A request gap of zero or less turns the widget off, but the rest of this method
            // still runs.
            ReloadWinnerListDataTime = GameData.Instance.m_fJPStatusRequestGap;

            if (ReloadWinnerListDataTime <= 0)
            {
                gameObject.SetActive(false);
            }
        }

		HighestLabel.gameObject.SetActive(false);

        // Caches whether the red list scrolls, because SetWinnerList attaches drag handlers only
        // in that case.
        IsWinnerListScroller = m_WinnerRedList.GetComponent<UIScrollView>() != null;
        if (IsWinnerListScroller)
        {
            UIScrollView _ScrollView = m_WinnerRedList.GetComponent<UIScrollView>();
            _ScrollView.dragEffect = UIScrollView.DragEffect.Momentum;
        }

        m_Timer.Reset();
        SendGetStatus();
        SendGetWinner();
        WaitReloadStatusData();
    }

    /// <summary>
    /// Stops all activity of the widget. GetComponentsInChildren without arguments returns only
    /// active items, so ShowPlayerInfo is unhooked from those.
    /// </summary>
    protected virtual void Exit()
    {
        IsExit = true;
        JackpotWinnerItem[] _allItem = GetComponentsInChildren<JackpotWinnerItem>();
        int _allItemCount = _allItem.Length;
        for (int i = 0; i < _allItemCount; i++)
        {
            JackpotWinnerItem _item = _allItem[i];
            _item.HeadBtnClickEvent -= ShowPlayerInfo;
        }
        StopAllCoroutines();
        if (IsResend)
        {
            // Cancels the pending Invoke retries only if ReSend ever scheduled one.
            CancelInvoke();
        }
    }

    /// <summary>
    /// Maps the server keys mega_pool, min_bet and last_jp_winner into a JackpotStatusData. The
    /// minimum bet is also stored in GameData.
    /// </summary>
    void PrepareToSetStatus(JSON jsonData)
    {
        JackpotStatusData _receiveData = new JackpotStatusData();

        _receiveData.JackpotPool = jsonData.ToDouble("mega_pool");
        _receiveData.MinBet = jsonData.ToInt("min_bet");

        _receiveData.LastWinner = SetJackWinnerData(jsonData.ToJSON("last_jp_winner"));

        GameData.Instance.m_iJPMinBet = _receiveData.MinBet;

        SetAndCheckStatus(_receiveData);
    }

    /// <summary>
    /// In this method, the incoming pool is used only on the first reply. After that, the value
    /// stored in GameData comes from the text HighestLabel currently displays.
    /// </summary>
    public virtual void SetAndCheckStatus(JackpotStatusData ReceiveData)
    {
        if (IsFirstRecieveData)
        {
            if (GameData.Instance.m_JpLastPool == 0)
            {
                // With no remembered pool, the display starts 100 to 999 below the real pool,
                // which leaves room for a count-up. For example, 50,000 minus 300 gives 49,700,
                // and a result of zero or less falls back to the real pool.
                double _validPool = ReceiveData.JackpotPool - UnityEngine.Random.Range(100, 1000);

                if (_validPool <= 0)
                {
                    _validPool = ReceiveData.JackpotPool;
                }

                GameData.Instance.m_JpLastPool = _validPool;
            }

            SetAndPlayHighestAward(GameData.Instance.m_JpLastPool, false);
            IsFirstRecieveData = false;
        }

        if (HighestLabel != null)
        {
            // Removes the comma grouping before parsing. For example, "49,700" becomes 49700.
            string _HighPoolText = HighestLabel.text.Replace(",", string.Empty);
            GameData.Instance.m_JpLastPool = double.Parse(_HighPoolText);
        }
    }

    /// <summary>
    /// Ignores a reply with no winner. The first winner seen is only stored, and the list is
    /// refreshed. A later change in ID or reward refreshes the list, and the pool and winner hooks
    /// run only when the winner is not the current player.
    /// </summary>
    protected virtual void CheckAndShowNewWinner(JackpotStatusData ReceiveData)
    {
        if (ReceiveData.LastWinner == null)
        {
            return;
        }

        if (m_LastWinnerData == null)
        {
            m_LastWinnerData = ReceiveData.LastWinner;
            SendGetWinner();

            return;
        }

        bool _IsSameID = ReceiveData.LastWinner.UserID == m_LastWinnerData.UserID;
        bool _IsSameReward = ReceiveData.LastWinner.RewardAmount == m_LastWinnerData.RewardAmount;
        bool _IsSelfWin = ReceiveData.LastWinner.UserID == PlayerData.Instance.m_sAutoID;

        if (!_IsSameID || !_IsSameReward)
        {
            if (!_IsSelfWin)
            {
                _ShowNewJackpotPool(ReceiveData.JackpotPool);

                m_LastWinnerData = ReceiveData.LastWinner;
                _ShowNewWinner();
            }

            SendGetWinner();
        }
    }

    /// <summary>
    /// Without a NumberCount component, the label gets the comma-formatted value directly. With
    /// one, the label counts up only when IsDoCounter is set and the target is higher than the
    /// current number; otherwise it jumps straight to the value.
    /// </summary>
    public void SetAndPlayHighestAward(double Award, bool IsDoCounter = true)
    {
        if (HighestLabel == null || object.ReferenceEquals(HighestLabel, null))
        {
            return;
        }

		HighestLabel.gameObject.SetActive(true);

        NumberCount _Counter = HighestLabel.GetComponent<NumberCount>();

        if (_Counter == null)
        {
            HighestLabel.text = ParseNumberToStringWithComma.Parse(Award);
            return;
        }

        if (IsDoCounter && (_Counter.currentNumber < Award))
        {
            _Counter.SetTargetNumberAnimation(Award, true);
        }
        else
        {
            _Counter.SetNumberNow(Award);
        }
    }

    /// <summary>
    /// Entry 0 fills the gold box, and entry i &gt; 0 uses child i - 1 of the red list. A new child
    /// is created from the prefab only when childCount &lt; i, so existing rows are reused. For
    /// example, with 3 children, i = 4 creates one.
    /// </summary>
    protected void SetWinnerList(List<JackpotWinnerData> JsonWinnerDataList)
    {
        int _totalCount = JsonWinnerDataList.Count;
        for (int i = 0; i < _totalCount; i++)
        {
            JackpotWinnerData _tmpData = JsonWinnerDataList[i];

            if (i == 0)
            {
                m_GoldWinnerBox.gameObject.SetActive(true);
                m_GoldWinnerBox.Init(_tmpData);
                if (WinnerShowStatus == ShowStatus.Show)
                {
                    m_GoldWinnerBox.ReloadUserPic();
                }
                m_GoldWinnerBox.HeadBtnClickEvent += ShowPlayerInfo;
            }
            else
            {
                GameObject _WinnerBox;
                if (m_WinnerRedList.transform.childCount < i)
                {
                    _WinnerBox = NGUITools.AddChild(m_WinnerRedList, m_WinnerBoxPrefabs);
                }
                else
                {
                    _WinnerBox = m_WinnerRedList.transform.GetChild(i - 1).gameObject;
                }

                _WinnerBox.SetActive(true);
                JackpotWinnerItem _WinnerItem = _WinnerBox.GetComponent<JackpotWinnerItem>();
                _WinnerItem.Init(_tmpData);
                if (WinnerShowStatus == ShowStatus.Show)
                {
                    _WinnerItem.ReloadUserPic();
                }
                _WinnerItem.HeadBtnClickEvent += ShowPlayerInfo;

                if (m_WinnerRedList != null)
                {
                    if (IsWinnerListScroller)
                    {
                        UIScrollView _Scroller = m_WinnerRedList.GetComponent<UIScrollView>();
                        UIDragScrollView _DragList = _WinnerBox.AddComponent<UIDragScrollView>();
                        _DragList.scrollView = _Scroller;
                        
                        // With fewer than 5 entries in total, scrolling is switched off.
                        if (_totalCount < 5)
                        {
                            _Scroller.enabled = false;
                        }
                    }
                }
            }
        }

        if (m_WinnerRedList != null)
        {
            UIGrid _Grid = m_WinnerRedList.GetComponent<UIGrid>();
            if (_Grid != null)
            {
                // Repositions the grid after all rows are set so newly added children are laid
                // out.
                _Grid.Reposition();
            }
        }
    }

    public void WaitReloadStatusData()
    {
        StartCoroutine(_WaitReloadJpRunner());
    }

    /// <summary>
    /// The base class only checks the click gate, and overrides add the action.
    /// </summary>
    public virtual void OnClickTop()
    {
        if (!IsCanClickTopButton)
        {
            return;
        }
    }

    public void UsingWinnerList()
    {
        IsUsingList = true;
    }

    /// <summary>
    /// Resets the timer whenever the list is released.
    /// </summary>
    public void UnUseWinnerList()
    {
        IsUsingList = false;
        m_Timer.Reset();
    }

    /// <summary>
    /// Opens one player info panel, under LobbyHost's top panel when a LobbyHost exists. The
    /// panel's exit event releases the list.
    /// </summary>
    public void ShowPlayerInfo(string UserID)
    {
        if (IsOpeningPlayerInfo)
        {
            return;
        }

        IsOpeningPlayerInfo = true;
        UsingWinnerList();
        GameObject _PlayerInfoObj;

        LobbyHost _LobbyHost = FindObjectOfType(typeof(LobbyHost)) as LobbyHost;
        if (_LobbyHost != null)
        {
            _PlayerInfoObj = SystemMessageControl.ShowPlayerInfoUI(_LobbyHost.UniformTopMsgPanel.gameObject);
        }
        else
        {
            _PlayerInfoObj = SystemMessageControl.ShowPlayerInfoUI(null);
        }

        if (_PlayerInfoObj != null)
        {
            SocialPlayerInfoUI _PlayerInfo = _PlayerInfoObj.GetComponent<SocialPlayerInfoUI>();
            _PlayerInfo.OnPlayerInfoExit += ExitPlayerInfo;
            _PlayerInfo.SetPlayerAutoID(UserID);
        }
        else
        {
            // If no panel could be created, exits at once so the guard and list flags do not stay
            // set.
            ExitPlayerInfo(UserID);
        }
    }

    public void ExitPlayerInfo(string UserID)
    {
        IsOpeningPlayerInfo = false;
        UnUseWinnerList();
    }

    public void ResetTimer()
    {
        m_Timer.Reset();
    }
    #endregion

    #region Method
    protected virtual void _ShowNewWinner()
    {
        
    }

    protected virtual void _ShowNewJackpotPool(double Pool)
    {

    }
    #endregion

    #region IEnumerator
    /// <summary>
    /// Loops until Exit. Each pass waits the gap, then waits frames while sending is blocked, then
    /// requests the status.
    /// </summary>
    protected IEnumerator _WaitReloadJpRunner()
    {
        while (!IsExit)
        {
            yield return new WaitForSeconds(ReloadWinnerListDataTime);
            
            while (!IsCanSendGetState)
            {
                yield return new WaitForEndOfFrame();
            }
            SendGetStatus();
        }
    }
    #endregion

    #region WWW
    /// <summary>
    /// The gold box is hidden while loading and comes back in HideLoadingCircle only if Init has
    /// filled it.
    /// </summary>
    protected void ShowLoadingCircle()
    {
        LoadingCircle.SetActive(true);
        m_GoldWinnerBox.gameObject.SetActive(false);
    }

    protected void HideLoadingCircle()
    {
        LoadingCircle.SetActive(false);
        if (m_GoldWinnerBox.IsInited)
        {
            m_GoldWinnerBox.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Skipped outside network mode or after exit. The reply is handled by GetWinnerCallBack.
    /// </summary>
    protected void SendGetWinner()
    {
        if (!GameManager.m_bIsNetworkMode)
        {
			return;
		}
        if (IsExit)
        {
            return;
        }
        string cmdType = "GET_JP_WINNER";
        string message = "{\"cmd\":\"" + cmdType + "\"}";
        
        NetworkConnt.Instance.sendCmd(CMD.GET_JP_WINNER, message, CmdData.LEVEL.IGNORE_BUT_RETRY, GetWinnerCallBack, 0f);
    }

    /// <summary>
    /// The reply does not come back here but through NetworkConnt's JpStatusCallbackEvent into
    /// PrepareToSetStatus.
    /// </summary>
    protected void SendGetStatus()
    {
        NetworkConnt.Instance.SendGetJpStatus();
    }

    /// <summary>
    /// Reseeds Unity's generator from a GUID hash and retries the named method after 20 to 40
    /// seconds. The name must be a parameterless method of this component, because it is called
    /// through Invoke.
    /// </summary>
    protected void ReSend(string MethodName)
    { 
        if (IsExit)
        {
            return;
        }
        IsResend = true;
        UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
        float _waitTime = UnityEngine.Random.Range(20f, 40f);
        Invoke(MethodName, _waitTime);
    }

    void GetWinnerCallBack(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (IsExit)
        {
            return;
        }
        if (object.ReferenceEquals(this, null))
        {
            return;
        }

        // A transport error, missing data or a positive server status schedules another winner
        // request.
        if (!_CheckCallbackError("GetWinnerCallBack", sArkType, status, cmdData, sSN, www))
        {
            ReSend("SendGetWinner");
            return;
        }
        
        try
        {
            int _TotalCount = 0;
            // The loop stops once RedWinnerCountMax + 1 entries are parsed. For example,
            // RedWinnerCountMax 4 stops after 5, and -1 keeps every entry.
            int _RedListStartIndex = RedWinnerCountMax + 1;
            JSON[] _JsonDatas = cmdData.ToArray<JSON>("data");
            List<JackpotWinnerData> DataList = new List<JackpotWinnerData>();
            foreach (JSON _Data in _JsonDatas)
            {
                JackpotWinnerData _WinnerData = SetJackWinnerData(_Data);
                DataList.Add(_WinnerData);
                _TotalCount ++;
                
                if (RedWinnerCountMax > -1 && _TotalCount >= _RedListStartIndex)
                {
                    break;
                }
            }

            if (_TotalCount > 0)
            {
                SetWinnerList(DataList);
                m_NoWinnerLabel.gameObject.SetActive(false);
            }
            else
            {
                // An empty data array shows the no-winner label and leaves the list untouched.
                m_NoWinnerLabel.gameObject.SetActive(true);
            }

            HideLoadingCircle();
        }
        catch (Exception ex) 
        {
            // A parse or list error also schedules another request.
            ReSend("SendGetWinner");
            Debug.LogError(ex.ToString());
        }
    }

    /// <summary>
    /// Validates the reply and schedules a retry on failure; nothing else is applied here.
    /// </summary>
    void GetStatusCallBack(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (IsExit)
        {
            return;
        }
        if (object.ReferenceEquals(this, null))
        {
            return;
        }

        if (!_CheckCallbackError("GetStatusCallBack", sArkType, status, cmdData, sSN, www))
        {
            ReSend("SendGetStatus");
            return;
        }
    }

    /// <summary>
    /// Returns false for a non-Ok transport status, null data or a positive status.id, and logs the
    /// cause each time. Otherwise it logs the full payload and returns true.
    /// </summary>
    bool _CheckCallbackError(string MethodName, string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("[" + MethodName + "] sendCmd callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return false;
        }
        if (cmdData == null)
        {
            Debug.LogError("[" + MethodName + "] sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=null  sn=" + sSN);
            return false;
        }
        Debug.Log("OnDataReceived: [" + sSN + "]\n----- JP Begin -----\n" + cmdData.serialized + "\n----- End -----\n", Debug.PrintLevel.all);
        JSON _Status = cmdData.ToJSON("status");
        int _StatusID = _Status.ToInt("id");
        if (_StatusID > 0)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region Operator
    /// <summary>
    /// Maps the keys user_id, nickname, award, jp_type and country. FBID is filled only when
    /// third_party_info.type contains "facebook".
    /// </summary>
    protected JackpotWinnerData SetJackWinnerData(JSON _JsonData)
    {
        JackpotWinnerData _Data = new JackpotWinnerData();

        _Data.UserID = _JsonData.ToString("user_id");
        _Data.UserName = _JsonData.ToString("nickname");
        _Data.RewardAmount = _JsonData.ToDouble("award");
        _Data.JpType = _JsonData.ToString("jp_type");
        _Data.Country = _JsonData.ToString("country");

        JSON _ThirdPartyInfo = _JsonData.ToJSON("third_party_info");
        string _AppType = _ThirdPartyInfo.ToString("type");
        if (_AppType.Contains("facebook"))
        {
            _Data.FBID = _ThirdPartyInfo.ToString("id");
        }

        return _Data;
    }

    /// <summary>
    /// Builds fake winners with awards that start near 700 billion and drop by a random amount per
    /// entry.
    /// </summary>
    List<JackpotWinnerData> _TestBornWinnerItems(int ItemsCount = 10)
    {
        List<JackpotWinnerData> _list = new List<JackpotWinnerData>();
        double _tmpAward = 700000000000;
        UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();

        for (int i = 0; i < ItemsCount; i++)
        {
            JackpotWinnerData _item = new JackpotWinnerData();
            _tmpAward -= UnityEngine.Random.Range(1000, 100000);
            _item.UserID = UnityEngine.Random.Range(1000001, 600000).ToString();
            _item.RewardAmount = _tmpAward;
            _item.UserName = "USER " + i;
            _item.JpType = "mega";
            _item.Country = "TW";
            _list.Add(_item);
        }   

        return _list;
    }

    /// <summary>
    /// Adds a random increment to the running test award and animates the label toward it.
    /// </summary>
    void _TestAddAward()
    {
        int _Type = UnityEngine.Random.Range(0, 2);

        if (_Type == 0)
        {
            m_TestAward += UnityEngine.Random.Range(1000, 10000);
        }
        else if (_Type == 1)
        {
            m_TestAward += UnityEngine.Random.Range(10000, 50000);
        }
        else if (_Type == 2)
        {
            m_TestAward += UnityEngine.Random.Range(100000, 500000);
        }

        SetAndPlayHighestAward(m_TestAward);
    }
    #endregion
}
