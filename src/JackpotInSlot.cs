/*
 * Drives the in-slot jackpot panel. It compares the current total bet with a minimum bet, switches
 * the JackpotTop display between its light and dark states, and fades in one of several boards:
 * not reached, reached, minimum-bet tip, new winner, or winner list. Every fade goes through
 * _FadeBoard, which stores the newest TweenAlpha in m_FadeTween. Each finish handler unregisters
 * itself from that tween, restarts m_Timer and sets IsCanClickTopButton as needed. Initialize
 * subscribes OnChangeBet to the total-bet event and Exit removes it, so the two calls must stay
 * paired.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JackpotInSlot : JackpotWinnerBase
{
    #region GameObject Members
    [Header("Main GameObject")]
    [SerializeField] JackpotTop m_JackpotTop;
    [SerializeField] GameObject m_NotBoard;
    [SerializeField] GameObject m_OkBoard;
    [SerializeField] GameObject m_MiniBetTipBoard;
    [SerializeField] UILabelPlus m_MiniBetTipLabel;
    [SerializeField] JackpotWinnerItem m_NewWinnerBoard;
    #endregion

    #region Normal Members
    private int m_MinBet;
    private TweenAlpha m_FadeTween;
    private bool m_IsBoardShowing;
    private bool m_IsTotalBetInited;

    private bool m_IsGrandJakcpot;
    #endregion

    #region Unity Mothod
    /// <summary>
    /// m_Timer is reset when each fade finishes, so a fully shown board stays up for 3 seconds
    /// before it is hidden, except while IsUsingList is true.
    /// </summary>
    void Update()
    {
        if (!IsUsingList && m_IsBoardShowing && m_Timer.IsAbove(3))
        {
            _HideBoard();
        }
    }
    #endregion

    #region Public Mothed
    protected override void Initialize()
    {
        m_IsBoardShowing = false;
        m_MinBet = GameData.Instance.m_iJPMinBet;
        m_LastWinnerData = null;
        m_IsTotalBetInited = false;
        m_IsGrandJakcpot = false;
        // A RedWinnerCountMax of -1 is replaced by 3 before base.Initialize runs; any other value
        // is kept.
        if (RedWinnerCountMax == -1)
        {
            RedWinnerCountMax = 3;
        }
        base.Initialize();

        // This must be matched by the removal in Exit, or OnChangeBet keeps reacting to bet
        // changes after the panel has exited.
        InputHandler.TotalBetUpdateCallBackEvent += OnChangeBet;
        
        m_NotBoard.SetActive(false);
        m_OkBoard.SetActive(false);
        m_MiniBetTipBoard.SetActive(false);
        m_NewWinnerBoard.gameObject.SetActive(false);
        // With IsInit true this only clears IsCanShowWinner and closes an open winner list; no
        // board fades in.
        _ShowNotArrivedMinBet(true);
        // Starting dark leaves IsJackpotState false, so the first bet that reaches the minimum
        // takes the reached path in OnChangeBet.
        m_JackpotTop.ChangeJackpotState(false);
    }

    protected override void Exit()
    {
        base.Exit();

        InputHandler.TotalBetUpdateCallBackEvent -= OnChangeBet;

        m_LastWinnerData = null;
        // The displayed pool is saved so the next first SetAndCheckStatus can resume counting from
        // it; GetPoolCurrentNumber parses the label text.
        GameData.Instance.m_JpLastPool = m_JackpotTop.GetPoolCurrentNumber();
        _HideBoard();
    }

    public override void SetAndCheckStatus(JackpotStatusData ReceiveData)
    {
        // On the first data, the counter starts from the saved pool, or from the received pool if
        // nothing was saved. For example, saved 5,000 and received 5,200 sets the counter to
        // 5,000, and the call below then counts up to 5,200.
        if (IsFirstRecieveData)
        {
            HighestLabel.gameObject.SetActive(true);
            
            if (GameData.Instance.m_JpLastPool == 0)
            {
                GameData.Instance.m_JpLastPool = ReceiveData.JackpotPool;
            }
            m_JackpotTop.SetCounter(GameData.Instance.m_JpLastPool);
        }

        m_JackpotTop.ChangeJackpotPool(ReceiveData.JackpotPool, true, ReloadWinnerListDataTime);

        m_MinBet = ReceiveData.MinBet;

        IsFirstRecieveData = false;
        // IsFirstRecieveData was cleared just above and m_MinBet now holds the server minimum, so
        // this first evaluation uses that minimum and does not show the low-bet tip.
        if(!m_IsTotalBetInited)
        {
            m_IsTotalBetInited = true;
            OnChangeBet(null, null);
        }

        CheckAndShowNewWinner(ReceiveData);
    }

    protected override void _ShowNewJackpotPool(double Pool)
    {
        SetJackpotPool(Pool, 0.25f);
    }

    /// <summary>
    /// Award奖池数字转动
    /// </summary>
    public void SetJackpotPool(double Award, float CounterTime = 0.0f)
    {
        // The number counts only when CounterTime is positive; with 0 it is set at once.
        m_JackpotTop.ChangeJackpotPool(Award, CounterTime > 0, CounterTime);
    }

    /// <summary>
    /// m_IsGrandJakcpot blocks OnClickTop until DoClearGrandJackpot runs. The boards are hidden,
    /// and the label and light background pulse after AnimationDelayTime.
    /// </summary>
    public void DoGetGrandJackpot(double Award, float CounterTime = 0.0f, float AnimationDelayTime = 0.0f)
    {
        m_IsGrandJakcpot = true;
        _HideBoard();
        SetJackpotPool(Award, CounterTime);
        m_JackpotTop.DoHeartJackpotPool(AnimationDelayTime);
    }

    public void DoClearGrandJackpot(double Award)
    {
        m_IsGrandJakcpot = false;
        SetJackpotPool(Award, 0);
        // This ends the _DoHeartJump loops once their current beat completes.
        m_JackpotTop.IsStopAnimation = true;
    }
    #endregion

    #region Private Mothed
    protected override void _ShowNewWinner()
    {
        // The winner list and the top button stay blocked while the new-winner board shows. It
        // fades in after a 2-second delay, and _OnNewWinnerBoardHide restores IsCanShowWinner.
        IsCanShowWinner = false;
        IsCanClickTopButton = false;
        m_NewWinnerBoard.gameObject.SetActive(true);
        m_NewWinnerBoard.Init(m_LastWinnerData);
        m_NewWinnerBoard.ReloadUserPic();
        _FadeInBoard(m_NewWinnerBoard.gameObject, new EventDelegate(_OnBoardFadeInFinished), 2);
    }

    void _ShowArrivedMinBet()
    {
        IsCanShowWinner = true;
        _HideBoard();
        // The 0.55-second delay is longer than the 0.5-second fade in _FadeBoard, so boards being
        // hidden finish first. Invoke looks the method up by its name string, so renaming it
        // breaks this call.
        Invoke("_ShowArrivedMinBetBaord", 0.55f);
    }

    void _ShowNotArrivedMinBet(bool IsInit = false)
    {
        IsCanShowWinner = false;
        if(WinnerShowStatus == ShowStatus.Show)
        {
            // An open winner list is closed at once, without a fade, by calling its hide handler
            // directly.
            _OnWinnerListHidFinish();
        }

        if(!IsInit)
        {
            IsCanClickTopButton = false;
            m_NotBoard.SetActive(true);
            m_OkBoard.SetActive(false);
            _FadeInBoard(m_NotBoard, new EventDelegate(_OnBoardFadeInFinished));
        }
    }

    void _ShowArrivedMinBetBaord()
    {
        // The not-reached board is still active while its fade-out runs, so in that case the
        // reached board is skipped.
        if (m_NotBoard.activeSelf)
        {
            return;
        }
        
        IsCanClickTopButton = false;
        m_OkBoard.SetActive(true);
        _FadeInBoard(m_OkBoard, new EventDelegate(_OnBoardFadeInFinished));
    }

    void _ShowNotArrivedMinBetBoard()
    {
        m_MiniBetTipBoard.SetActive(true);
        // N0 adds group separators for the current culture, for example 50000 becomes "50,000".
        m_MiniBetTipLabel.text = string.Format("{0:N0}", m_MinBet);
        _FadeInBoard(m_MiniBetTipBoard, new EventDelegate(_OnBoardFadeInFinished));
    }

    /// <summary>
    /// Each active board gets its own fade-out, and that board's handler deactivates it. The flag
    /// is cleared first so Update stops calling here.
    /// </summary>
    void _HideBoard()
    {
        m_IsBoardShowing = false;

        if (WinnerShowStatus == ShowStatus.Show)
        {
            OnWinnerListHiding();
        }

        if (m_MiniBetTipBoard.activeSelf)
        {
            _FadeOutBoard(m_MiniBetTipBoard, new EventDelegate(_OnMiniBetTipBoardHide));
        }

        if (m_NotBoard.activeSelf)
        {
            _FadeOutBoard(m_NotBoard, new EventDelegate(_OnNotBoardHide));
        }

        if (m_OkBoard.activeSelf)
        {
            _FadeOutBoard(m_OkBoard, new EventDelegate(_OnOkBoardHide));
        }

        if (m_NewWinnerBoard.gameObject.activeSelf)
        {
            _FadeOutBoard(m_NewWinnerBoard.gameObject, new EventDelegate(_OnNewWinnerBoardHide));
        }
    }

    public void OnWinnerListHiding()
    {
        _FadeOutBoard(WinnerList, new EventDelegate(_OnWinnerListHidFinish));
    }

    private void _FadeInBoard(GameObject Target, EventDelegate FinishedEvent, float DelayTime = 0.0f)
    {
        _FadeBoard(Target, 0, 1, FinishedEvent, DelayTime);
    }

    private void _FadeOutBoard(GameObject Target, EventDelegate FinishedEvent)
    {
        _FadeBoard(Target, 1, 0, FinishedEvent, 0);
    }

    private void _FadeBoard(GameObject Target, float StartAlpha, float EndAlpha, EventDelegate FinishedEvent, float DelayTime = 0.0f)
    {
        // Target must carry a UIWidget. Its alpha is set to the start value so the fade does not
        // begin from whatever alpha it had. Only the most recently started tween is kept in
        // m_FadeTween.
        var _target = Target.GetComponent<UIWidget>();
        _target.alpha = StartAlpha;
        m_FadeTween = null;
        m_FadeTween = TweenAlpha.Begin(Target, 0.5f, EndAlpha);
        m_FadeTween.from = StartAlpha;
        m_FadeTween.to = EndAlpha;
        m_FadeTween.delay = DelayTime;
        // The delegate is added as one-shot, so it is dropped after it fires once. The fade always
        // lasts 0.5 seconds.
        EventDelegate.Add(m_FadeTween.onFinished, FinishedEvent, true);
        m_FadeTween.Play();
    }
#endregion

    #region Event Methods
    public override void OnClickTop()
    {
        if (m_IsGrandJakcpot)
        {
            return;
        }
        
        if(!IsCanClickTopButton)
        {
            return;
        }
        // The button stays locked until a fade-out handler re-enables it. The tip board's fade-in
        // handler does not, so the button reopens only when the tip hides.
        IsCanClickTopButton = false;

        if (IsCanShowWinner)
        {
            if (WinnerShowStatus == ShowStatus.Hide)
            {
                WinnerList.SetActive(true);
                _FadeInBoard(WinnerList, new EventDelegate(_OnWinnerListShowFinish));
            }
            else if (WinnerShowStatus == ShowStatus.Show)
            {
                OnWinnerListHiding();
            }
        }
        else
        {
            _ShowNotArrivedMinBetBoard();
        }
    }

    public void OnChangeBet(object sender, EventArgs Args)
    {
        double _totalBet = GameData.Instance.TotalBet;
        // When MaxWays is not -1, the ways total bet is compared instead of TotalBet.
        if (GameData.Instance.sceneData.MaxWays != -1) // 非正常线路玩法
        {
            _totalBet = GameData.Instance.MaxWaysTotalBet;
        }
        // A bet equal to the minimum counts as reached, for example 100 against 100.
        bool _isArriveMinBet = _totalBet >= m_MinBet;

        // Boards change only when the reached state differs from the state JackpotTop shows, so
        // bet changes within the same state trigger nothing.
        if(_isArriveMinBet != m_JackpotTop.IsJackpotState)
        {
            if (_isArriveMinBet)
            {
                _ShowArrivedMinBet();
            }
            else
            {
                _ShowNotArrivedMinBet();
            }
        }

        if (IsFirstRecieveData && !_isArriveMinBet && GameManager.Instance.Status == GameManager.State.MainGame && GameData.Instance.m_iJPMinBet > 0) // 低注提示
        {
            _ShowNotArrivedMinBetBoard();
        }

        // This must follow the comparison above, because it overwrites IsJackpotState.
        m_JackpotTop.ChangeJackpotState(_isArriveMinBet);
    }

    private void _OnWinnerListShowFinish()
    {
        if (m_FadeTween != null)
        {
            EventDelegate.Remove(m_FadeTween.onFinished, _OnWinnerListShowFinish);
        }
        m_FadeTween = null;

        WinnerShowStatus = ShowStatus.Show;
        IsCanClickTopButton = true;

        // An open winner list counts as a showing board, so Update closes it after 3 seconds.
        m_IsBoardShowing = true;
        m_Timer.Reset();
    }

    private void _OnWinnerListHidFinish()
    {
        if (m_FadeTween != null)
        {
            EventDelegate.Remove(m_FadeTween.onFinished, _OnWinnerListHidFinish);
        }
        m_FadeTween = null;

        WinnerShowStatus = ShowStatus.Hide;
        WinnerList.SetActive(false);
        IsCanClickTopButton = true;
        m_Timer.Reset();
    }

    private void _OnBoardFadeInFinished()
    {
        if (m_FadeTween != null)
        {
            EventDelegate.Remove(m_FadeTween.onFinished, _OnBoardFadeInFinished);
        }
        m_FadeTween = null;

        m_IsBoardShowing = true;
        m_Timer.Reset();
    }

    /// <summary>
    /// With a callback, that handler is removed; without one, this method's own delegate is
    /// removed. Either way the top button is re-enabled and the timer restarts.
    /// </summary>
    private void _OnBoardFadeOutFinished(EventDelegate.Callback callback = null)
    {
        if (m_FadeTween != null)
        {
            if (callback == null)
            {
                EventDelegate.Remove(m_FadeTween.onFinished, _OnBoardFadeOutFinished);
            }
            else
            {
                EventDelegate.Remove(m_FadeTween.onFinished, callback);
            }
        }
        m_FadeTween = null;

        IsCanClickTopButton = true;
        m_Timer.Reset();
    }

    private void _OnBoardFadeOutFinished()
    {
        _OnBoardFadeOutFinished(_OnBoardFadeOutFinished);
    }

    private void _OnMiniBetTipBoardHide()
    {
        _OnBoardFadeOutFinished(_OnMiniBetTipBoardHide);
        m_MiniBetTipBoard.SetActive(false);
    }

    private void _OnNotBoardHide()
    {
        _OnBoardFadeOutFinished(_OnNotBoardHide);
        m_NotBoard.SetActive(false);
    }

    private void _OnOkBoardHide()
    {
        _OnBoardFadeOutFinished(_OnOkBoardHide);
        m_OkBoard.SetActive(false);
    }

    /// <summary>
    /// The board's data is released and IsCanShowWinner is restored whenever this board hides,
    /// including through DoGetGrandJackpot.
    /// </summary>
    private void _OnNewWinnerBoardHide()
    {
        _OnBoardFadeOutFinished(_OnNewWinnerBoardHide);
        m_NewWinnerBoard.UnInit();
        m_NewWinnerBoard.gameObject.SetActive(false);
        IsCanShowWinner = true;
    }
#endregion

#region Test Code
    /// <summary>
    /// Builds random mega jackpot data and stores it in GameData.m_JpData. Integer Range excludes
    /// its maximum, so the award is 100,000,000 to 119,999,999 and the new pool is 100,000 to
    /// 199,999. The balance is the current money plus the award minus the total bet.
    /// </summary>
    void _TestMegaData()
    {
        JackpotMegaData _jpMegaData = new JackpotMegaData();
        _jpMegaData.Award = UnityEngine.Random.Range(100000000, 120000000);
        _jpMegaData.JackpotType = JackpotMegaData.JpType.mega;
        _jpMegaData.JackpotNewPool = UnityEngine.Random.Range(100000, 200000);
        _jpMegaData.PlayerBalance = PlayerData.Instance.m_dMoneyNum + _jpMegaData.Award - GameData.Instance.TotalBet;
        _jpMegaData.PlayerTicket = 0;
        GameData.Instance.m_JpData = _jpMegaData;
    }
#endregion
}
