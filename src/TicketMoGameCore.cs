using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The vampire ("monster") ticket game. Entering asks the server for the round in play (ENTER_TICKET_VAMPIRE); the
/// play button pays and starts a round (START_TICKET_VAMPIRE, TicketMoPlayButton); each pick (a tile of the item
/// set, or the wheel's trigger) is sent to the server (NEXTLEVEL_TICKET_VAMPIRE) and its answer is shown on the
/// tile or the wheel, which then report back (OnTouchResult). A positive item adds to the total win, a vampire takes
/// a life; when the server ends the round the player collects the win or takes it to the double-up.
/// </summary>
public class TicketMoGameCore : MonoSingleton<TicketMoGameCore>
{
    public bool bIsInitState = true;
    public GameObject _SpinButton;
    public GameObject _PlayButton;
    public TicketMoItemSet _ItemSet;
    public TicketMoLife _Life;
    public TicketMoTotalWin _TotalWin;
    public GameObject _CollectButton;
    public GameObject _DoubleUpButton;

    private List<int> m_Opened = new List<int>();
    private int m_iPick = -1;
    private bool m_bWaitServer = false;
    private bool m_bRoundEnd = false;

    void Start()
    {
        NetworkConnt.Instance.ReceiveEnterTicketMosterEvent += ReceiveEnter;
        NetworkConnt.Instance.ReceiveStartTicketMosterEvent += ReceiveStart;
        NetworkConnt.Instance.ReceiveNextLevelTicketMosterEvent += ReceiveNextLevel;
        UIEventListener.Get(_CollectButton).onClick = OnCollect;
        UIEventListener.Get(_DoubleUpButton).onClick = OnDoubleUp;
        ShowEndButtons(false);
        _ItemSet.EnableTouch(false);
        TicketGameManager.Instance.ShowLoadingCircle();
        NetworkConnt.Instance.SendEnterTicketMoster();
    }

    void OnDestroy()
    {
        NetworkConnt.Instance.ReceiveEnterTicketMosterEvent -= ReceiveEnter;
        NetworkConnt.Instance.ReceiveStartTicketMosterEvent -= ReceiveStart;
        NetworkConnt.Instance.ReceiveNextLevelTicketMosterEvent -= ReceiveNextLevel;
    }

    /// <summary>A pick: sent to the server; the tile shows its result when the answer comes (so no timer here).</summary>
    public bool OnTouchItem(int nIndex)
    {
        if (m_bWaitServer || m_bRoundEnd || bIsInitState)
            return false;
        m_iPick = UseWheel() ? NextUnopened() : nIndex;
        if (m_iPick < 0)
            return false;
        m_bWaitServer = true;
        NetworkConnt.Instance.SendNextLevelTicketMoster(m_iPick);
        return false;
    }

    /// <summary>The wheel's score show has ended.</summary>
    public void OnTouchResult()
    {
        OnTouchResult(_ItemSet.Wheel.GetScore(_ItemSet.Wheel.Target));
    }

    /// <summary>A pick's result has been shown: it is counted, and the next pick or the end follows.</summary>
    public void OnTouchResult(int nPoint)
    {
        if (nPoint > 0) _TotalWin.AddPoints(nPoint);
        if (nPoint == -1 && _Life != null) _Life.DecLife();
        if (m_bRoundEnd)
        {
            ShowEndButtons(true);
            return;
        }
        EnableNextPick();
    }

    bool UseWheel()
    {
        return _ItemSet.Wheel != null && _ItemSet.Trigger != null;
    }

    /// <summary>The slot under the trigger, or the first slot not yet opened.</summary>
    int NextUnopened()
    {
        if (!m_Opened.Contains(_ItemSet.Trigger.Index)) return _ItemSet.Trigger.Index;
        for (int i = 0; i < Math.Max(_ItemSet.Score.Count, _ItemSet.Trigger.Part); i++)
            if (!m_Opened.Contains(i)) return i;
        return -1;
    }

    void EnableNextPick()
    {
        if (UseWheel())
        {
            _ItemSet.Trigger.EnableTouch(true);
            return;
        }
        foreach (GameObject o in _ItemSet._AllItemObj)
        {
            TicketMoItem item = o.GetComponent<TicketMoItem>();
            if (!m_Opened.Contains(item.Index)) item.EnableTouch(true);
        }
    }

    void ShowEndButtons(bool bShow)
    {
        _CollectButton.SetActive(bShow);
        _DoubleUpButton.SetActive(bShow);
    }

    void SetInitState(bool bInit)
    {
        bIsInitState = bInit;
        _PlayButton.SetActive(bInit);
        _SpinButton.SetActive(!bInit);
    }

    void ReceiveEnter(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveDataArgs args = (NetworkConnt.ReceiveDataArgs)e;
        TicketGameManager.Instance.HideLoadingCircle();
        if (args.m_iCode > 0)
        {
            TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
            return;
        }
        string state = Convert.ToString(args.m_Data["game_state"]);
        m_Opened.Clear();
        m_bRoundEnd = false;
        _ItemSet.Reset(0);
        if (state == "recover")
        {
            SetInitState(false);
            if (_TotalWin != null) _TotalWin.SetPoints(Convert.ToInt32(args.m_Data["total_win"]));
            if (_Life != null) _Life.Reset();
            IList opened = args.m_Data.Contains("box_open_item") ? (IList)args.m_Data["box_open_item"] : new ArrayList();
            for (int i = 0; i < opened.Count; i++) m_Opened.Add(i);
            EnableNextPick();
        }
        else if (state == "double_up")
        {
            SetInitState(false);
            m_bRoundEnd = true;
            ShowEndButtons(true);
        }
        else
        {
            SetInitState(true);
        }
    }

    void ReceiveStart(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveDataArgs args = (NetworkConnt.ReceiveDataArgs)e;
        if (args.m_iCode > 0)
        {
            TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
            return;
        }
        SetInitState(false);
        m_Opened.Clear();
        m_bRoundEnd = false;
        _TotalWin.SetPoints(0);
        _Life.Reset();
        _ItemSet.Reset(0);
        _ItemSet.EnableTouch(true);
    }

    void ReceiveNextLevel(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveDataArgs args = (NetworkConnt.ReceiveDataArgs)e;
        m_bWaitServer = false;
        if (args.m_iCode > 0)
        {
            TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
            return;
        }
        int item = Convert.ToInt32(args.m_Data["open_item"]);
        m_Opened.Add(m_iPick);
        m_bRoundEnd = Convert.ToString(args.m_Data["game_state"]) == "result";
        _ItemSet.SetScore(m_iPick, item, 0);
        if (UseWheel())
        {
            _ItemSet.StartWheel(m_iPick);
        }
        else
        {
            _ItemSet.EnableShowResult(m_iPick);
        }
    }

    void OnCollect(GameObject btn)
    {
        ShowEndButtons(false);
        TicketGameManager.Instance.WaitTakeReward();
        NetworkConnt.Instance.SendTakeGameRewardTicketMosterFamily();
    }

    void OnDoubleUp(GameObject btn)
    {
        ShowEndButtons(false);
        TicketGameManager.Instance.CreateTicketDoubleUpScreen(GameConfig.Instance.TicketGameName);
    }
}
