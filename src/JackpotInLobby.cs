/*
 * Lobby jackpot display built on JackpotWinnerBase. It shows the highest pool, slides a winner
 * list in and out when the top is clicked, and slides a new-winner board in, holding it until the
 * timer passes 3 before sliding it out. The board and the list share the single WinnerTweener.
 * Each finish callback unhooks itself from it, clears it and sets the matching status from where
 * the tween ended. IsCanClickTopButton is false while the list moves, and Exit unhooks the scroll
 * events and stores the shown pool in GameData.
 */
using UnityEngine;

public class JackpotInLobby : JackpotWinnerBase
{
    [SerializeField, Header("Others")]
    private JackpotWinnerItem m_NewWinnerBoard;

    protected const float NEW_WINNER_BOARD_ANIMATION_START_Y = 120;
    protected const float WINNER_LIST_ANIMATION_START_Y = 400;

    protected TweenPosition WinnerTweener;
    /// <summary>
    /// Hide, Tweening or Show for the new-winner board, kept apart from WinnerShowStatus, which
    /// belongs to the list.
    /// </summary>
    protected ShowStatus BoardShowStatus;

    void Update()
    {
        // m_Timer is reset when the board finishes sliding in, so the board stays shown until the
        // timer passes 3 and then slides out.
        if (BoardShowStatus == ShowStatus.Show && m_Timer.IsAbove(3, true))
        {
            _HideNewWinner();
        }
    }

    protected override void Initialize()
    {
        base.Initialize();
        // Calling the hide-finished handler directly starts with the list hidden, the scroll reset
        // and top clicks allowed.
        _WinnerListHideFinished();

        m_NewWinnerBoard.gameObject.SetActive(false);

        UIScrollView MyDragView = m_WinnerRedList.GetComponent<UIScrollView>();
        if (MyDragView != null)
        {
            MyDragView.onDragStarted += UsingWinnerList;
            MyDragView.onDragFinished += UnUseWinnerList;
        }

        if (BaseFunc.IsPadScale)
        {
            // On pad scale the whole widget is moved up 30 units through its parent.
            var LocalPos = transform.parent.localPosition;
            LocalPos.y += 30;
            transform.parent.localPosition = LocalPos;
        }

        GameData.Instance.m_JpData = null;
    }

    protected override void Exit()
    {
        base.Exit();

        UIScrollView MyDragView = m_WinnerRedList.GetComponent<UIScrollView>();
        if (MyDragView != null)
        {
            MyDragView.onDragStarted -= UsingWinnerList;
            MyDragView.onDragFinished -= UnUseWinnerList;
        }

        m_LastWinnerData = null;
        if (WinnerTweener != null)
        {
            // Both list callbacks are removed because either one may still be attached to the last
            // tween.
            EventDelegate.Remove(WinnerTweener.onFinished, new EventDelegate.Callback(_WinnerListShowFinished));
            EventDelegate.Remove(WinnerTweener.onFinished, new EventDelegate.Callback(_WinnerListHideFinished));
        }

        //紀錄上次金額
        double _PoolMain = double.Parse(HighestLabel.text.Replace(",", string.Empty));
        // The label text loses its commas before parsing, so "1,234.5" gives 1234.5; only a
        // positive amount is saved.
        if (_PoolMain > 0)
            GameData.Instance.m_JpLastPool = _PoolMain;
    }

    public override void SetAndCheckStatus(JackpotStatusData ReceiveData)
    {
        base.SetAndCheckStatus(ReceiveData);
        // The award animates unless IsFirstRecieveData, as left by the base call, is true.
        SetAndPlayHighestAward(ReceiveData.JackpotPool, !IsFirstRecieveData);

        if (ReceiveData.LastWinner == null)
            return;

        //第一次抓 
        if (m_LastWinnerData == null)
        {
            m_LastWinnerData = ReceiveData.LastWinner;
            return;
        }

        CheckAndShowNewWinner(ReceiveData);
    }

    public override void OnClickTop()
    {
        if (IsCanClickTopButton == false)
            return;

        if (IsCanShowWinner == true)
        {
            IsCanClickTopButton = false;
            if (WinnerShowStatus == ShowStatus.Hide)
            {
                WinnerList.SetActive(true);
                _ShowWinnerList();
            }
            else if (WinnerShowStatus == ShowStatus.Show)
            {
                // Hiding slides the list from 0 up to 400 and then runs the hide-finished handler.
                _WinnerListTweening(0, WINNER_LIST_ANIMATION_START_Y, new EventDelegate(_WinnerListHideFinished));
            }
        }
    }

    private void _DoTweening(GameObject Target, float StartY, float EndY, EventDelegate FinishedEvent, float DelayTime = 0)
    {
        // Every tween here lasts 0.5 s with ease-in-cubic, sets x to 0 and replaces the shared
        // WinnerTweener reference.
        WinnerTweener = null;

        Target.transform.localPosition = new Vector3(0, StartY, 0);
        WinnerTweener = TweenPosition.Begin(Target, 0.5f, new Vector3(0, EndY, 0));
        WinnerTweener.method = UITweener.Method.EaseInCubic;
        // The finish callback is added as one-shot, so it fires for this tween only.
        EventDelegate.Add(WinnerTweener.onFinished, FinishedEvent, true);
    }

    protected override void _ShowNewWinner()
    {
        m_NewWinnerBoard.gameObject.SetActive(true);
        m_NewWinnerBoard.Init(m_LastWinnerData);
        m_NewWinnerBoard.ReloadUserPic(); //錄影整合修改：因為錄影的 UserPic 會亂改。

        BoardShowStatus = ShowStatus.Tweening;
        _DoTweening(m_NewWinnerBoard.gameObject, NEW_WINNER_BOARD_ANIMATION_START_Y, 0, new EventDelegate(_OnBoardFinished), 2);
    }

    private void _OnBoardFinished()
    {
        if (WinnerTweener != null)
        {
            EventDelegate.Remove(WinnerTweener.onFinished, new EventDelegate.Callback(_OnBoardFinished));
        }
        WinnerTweener = null;

        // The end position tells which slide finished. An end at y 0 means it slid in, so the
        // board shows; an end at 120 means it slid out, so the board is cleared and deactivated.
        if (m_NewWinnerBoard.transform.localPosition.y == 0)
        {
            BoardShowStatus = ShowStatus.Show;
        }
        else
        {
            BoardShowStatus = ShowStatus.Hide;
            m_NewWinnerBoard.UnInit();
            m_NewWinnerBoard.gameObject.SetActive(false);

        }

        m_Timer.Reset();
    }

    private void _HideNewWinner()
    {
        // A hide request that arrives while the board is already moving is dropped.
        if (BoardShowStatus != ShowStatus.Tweening)
        {
            BoardShowStatus = ShowStatus.Tweening;
            _DoTweening(m_NewWinnerBoard.gameObject, 0, NEW_WINNER_BOARD_ANIMATION_START_Y, new EventDelegate(_OnBoardFinished));
        }
    }

    public void OnWinnerListHiding()
    {
        if (IsCanClickTopButton == false)
            return;

        IsCanClickTopButton = false;
        _WinnerListTweening(0, WINNER_LIST_ANIMATION_START_Y, new EventDelegate(_WinnerListHideFinished));
    }

    private void _ShowWinnerList()
    {
        if (WinnerTweener != null)
        {
            EventDelegate.Remove(WinnerTweener.onFinished, new EventDelegate.Callback(_ShowWinnerList));
        }
        // Showing slides the list from 400 down to 0.
        _WinnerListTweening(WINNER_LIST_ANIMATION_START_Y, 0, new EventDelegate(_WinnerListShowFinished));
    }

    private void _WinnerListTweening(float StartY, float EndY, EventDelegate FinishedEvent)
    {
        WinnerShowStatus = ShowStatus.Tweening;
        _DoTweening(WinnerList, StartY, EndY, FinishedEvent);
    }

    protected void _WinnerListHideFinished()
    {
        if (WinnerTweener != null)
        {
            EventDelegate.Remove(WinnerTweener.onFinished, new EventDelegate.Callback(_WinnerListHideFinished));
        }
        WinnerTweener = null;

        WinnerShowStatus = ShowStatus.Hide;
        UIScrollView MyDragView = m_WinnerRedList.GetComponent<UIScrollView>();
        // The scroll view is reset so that the list starts from its initial position the next time
        // it opens.
        MyDragView.ResetPosition();
        WinnerList.SetActive(false);
        IsCanClickTopButton = true;
    }

    private void _WinnerListShowFinished()
    {
        if (WinnerTweener != null)
        {
            EventDelegate.Remove(WinnerTweener.onFinished, new EventDelegate.Callback(_WinnerListShowFinished));
        }
        WinnerTweener = null;

        WinnerShowStatus = ShowStatus.Show;

        IsCanClickTopButton = true;
        // The timer is reset here too, because it is shared with the board.
        m_Timer.Reset();
    }
}
