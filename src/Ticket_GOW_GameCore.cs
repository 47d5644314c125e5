using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The god-of-wealth ticket game. Entering asks the server for the round in play (ENTER_TICKET_GOD); the bet buttons
/// (Ticket_GOW_BetButton: "OnBetAdd", "OnBetDec", "OnStart") choose and pay a bet of the server's odds table (odds_info:
/// the bets and their type) (START_TICKET_GOD); each box tapped
/// is opened by the server (NEXTLEVEL_TICKET_GOD; NetworkConnt hands the replies on as GodGameArgs, a failure it shows
/// itself): a multiple of the bet, a god face (its collect item lights up,
/// OnCollectItemOpen) or the box that ends the round. At the end the player collects the win or takes it to the
/// double-up.
/// </summary>
public class Ticket_GOW_GameCore : MonoSingleton<Ticket_GOW_GameCore>
{
    public GameObject[] _Boxes = new GameObject[0];
    public UILabel[] _BoxLabels = new UILabel[0];
    public Ticket_GOW_CollectItem[] _CollectItems = new Ticket_GOW_CollectItem[0];
    public UILabel _BetLabel;
    public UILabel _TotalWinLabel;
    public GameObject _CollectButton;
    public GameObject _DoubleUpButton;
    public int[] m_BetValues = new int[0];
    public string m_sBetType = "ticket";

    public int m_iBetIndex = 0;
    public bool m_bIsPlaying = false;
    public double m_dTotalWin = 0;
    public int m_iGodCount = 0;
    public int m_iCollectOpened = 0;

    private int m_iPick = -1;
    private bool m_bRoundEnd = false;

    string GameName
    {
        get { return GameConfig.Instance.TicketGameName; }
    }

    void Start()
    {
        NetworkConnt.Instance.ReceiveEnterTicketGodEvent += ReceiveEnter;
        NetworkConnt.Instance.ReceiveStartTicketGodEvent += ReceiveStart;
        NetworkConnt.Instance.ReceiveNextLevelTicketGodEvent += ReceiveNextLevel;
        for (int i = 0; i < _Boxes.Length; i++)
            UIEventListener.Get(_Boxes[i]).onClick = OnBox;
        UIEventListener.Get(_CollectButton).onClick = OnCollect;
        UIEventListener.Get(_DoubleUpButton).onClick = OnDoubleUp;
        ShowEndButtons(false);
        ShowBet();
        TicketGameManager.Instance.ShowLoadingCircle();
        NetworkConnt.Instance.sendEnterTicketGod(GameName);
    }

    void OnDestroy()
    {
        NetworkConnt.Instance.ReceiveEnterTicketGodEvent -= ReceiveEnter;
        NetworkConnt.Instance.ReceiveStartTicketGodEvent -= ReceiveStart;
        NetworkConnt.Instance.ReceiveNextLevelTicketGodEvent -= ReceiveNextLevel;
    }

    public void OnBetAdd()
    {
        if (m_bIsPlaying || m_BetValues.Length == 0) return;
        m_iBetIndex = (m_iBetIndex + 1) % m_BetValues.Length;
        ShowBet();
    }

    public void OnBetDec()
    {
        if (m_bIsPlaying || m_BetValues.Length == 0) return;
        m_iBetIndex = (m_iBetIndex + m_BetValues.Length - 1) % m_BetValues.Length;
        ShowBet();
    }

    /// <summary>Pays the bet and starts a round; the server answers a start with no event (only a failure is shown).</summary>
    public void OnStart()
    {
        if (m_bIsPlaying || m_bRoundEnd || m_BetValues.Length == 0) return;
        int bet = m_BetValues[m_iBetIndex];
        if (m_sBetType == "ticket" && !TicketGameManager.Instance.CheckTicketEnough(bet)) return;
        NetworkConnt.Instance.sendStartTicketGod(m_sBetType, bet, GameName);
        if (m_sBetType == "ticket") TicketGameManager.Instance.UpdateTicket(-bet, true);
        ResetRound();
        m_bIsPlaying = true;
    }

    /// <summary>A god face's collect item has opened: once all the faces found are shown, a finished round ends.</summary>
    public void OnCollectItemOpen()
    {
        m_iCollectOpened++;
        if (m_bRoundEnd && m_iCollectOpened >= m_iGodCount) ShowEndButtons(true);
    }

    void ShowBet()
    {
        if (m_iBetIndex < m_BetValues.Length) _BetLabel.text = m_BetValues[m_iBetIndex].ToString("N0");
    }

    void ShowTotalWin()
    {
        _TotalWinLabel.text = m_dTotalWin.ToString("N0");
    }

    void ShowEndButtons(bool bShow)
    {
        _CollectButton.SetActive(bShow);
        _DoubleUpButton.SetActive(bShow);
    }

    void ResetRound()
    {
        m_dTotalWin = 0;
        m_iGodCount = 0;
        m_iCollectOpened = 0;
        m_bRoundEnd = false;
        foreach (Ticket_GOW_CollectItem c in _CollectItems) c.Reset();
        foreach (UILabel l in _BoxLabels) l.text = string.Empty;
        ShowTotalWin();
    }

    void OnBox(GameObject box)
    {
        if (!m_bIsPlaying || m_iPick >= 0) return;
        int index = Array.IndexOf(_Boxes, box);
        if (index < 0 || (index < _BoxLabels.Length && _BoxLabels[index].text != string.Empty)) return;
        m_iPick = index;
        NetworkConnt.Instance.sendNextLevelTicketGod(index, GameName);
    }

    void ReceiveEnter(object sender, EventArgs e)
    {
        NetworkConnt.GodGameArgs args = (NetworkConnt.GodGameArgs)e;
        TicketGameManager.Instance.HideLoadingCircle();
        ResetRound();
        IDictionary odds = args.OddsInfo as IDictionary;
        IList bets = (IList)odds["bet_value"];
        m_BetValues = new int[bets.Count];
        for (int i = 0; i < bets.Count; i++) m_BetValues[i] = Convert.ToInt32(bets[i]);
        m_sBetType = Convert.ToString(odds["bet_type"]);
        m_iBetIndex = Math.Max(0, Math.Min(m_iBetIndex, m_BetValues.Length - 1));
        ShowBet();
        if (args.ProtocolID == "recover")
        {
            m_bIsPlaying = true;
            m_dTotalWin = Convert.ToDouble(args.TotalWin);
            ShowTotalWin();
            OpenGods(Convert.ToInt32(args.GodCnt));
        }
        else if (args.ProtocolID == "double_up")
        {
            m_bRoundEnd = true;
            ShowEndButtons(true);
        }
    }

    /// <summary>Never raised for a start (see OnStart); NetworkConnt hands on the box replies only while it is listened to.</summary>
    void ReceiveStart(object sender, EventArgs e)
    {
    }

    /// <summary>A box opened ("item_open", its item), or the round's end ("result": the items opened, the last one this box's).</summary>
    void ReceiveNextLevel(object sender, EventArgs e)
    {
        NetworkConnt.GodGameArgs args = (NetworkConnt.GodGameArgs)e;
        int pick = m_iPick;
        m_iPick = -1;
        bool bResult = args.ProtocolID == "result";
        int item = 0;
        if (args.OpenItem != null)
            item = Convert.ToInt32(args.OpenItem);
        else if (args.BoxItems is IList && ((IList)args.BoxItems).Count > 0)
            item = Convert.ToInt32(((IList)args.BoxItems)[((IList)args.BoxItems).Count - 1]);
        if (pick >= 0 && pick < _BoxLabels.Length)
            _BoxLabels[pick].text = item > 0 ? "x" + item : item < 0 ? "GOD" : "END";
        if (item > 0)
        {
            m_dTotalWin += item * m_BetValues[m_iBetIndex];
            ShowTotalWin();
        }
        if (bResult)
        {
            // A round that won nothing leaves nothing to collect: the next bet may start.
            m_bIsPlaying = false;
            m_dTotalWin = Convert.ToDouble(args.TotalWin);
            m_bRoundEnd = m_dTotalWin > 0;
            ShowTotalWin();
            OpenGods(Convert.ToInt32(args.GodCnt));
            if (m_bRoundEnd && m_iCollectOpened >= m_iGodCount) ShowEndButtons(true);
        }
        else if (item < 0)
        {
            OpenGods(m_iGodCount + 1);
        }
    }

    /// <summary>Lights the collect items up to the number of god faces found.</summary>
    void OpenGods(int iCount)
    {
        for (int i = m_iGodCount; i < iCount && i < _CollectItems.Length; i++)
            if (_CollectItems[i] != null) _CollectItems[i].GlowEffect(0.25f, 4);
        m_iGodCount = Math.Min(iCount, _CollectItems.Length);
    }

    void OnCollect(GameObject btn)
    {
        ShowEndButtons(false);
        TicketGameManager.Instance.WaitTakeReward();
        NetworkConnt.Instance.SendTicketGameReward(GameName);
    }

    void OnDoubleUp(GameObject btn)
    {
        ShowEndButtons(false);
        TicketGameManager.Instance.CreateTicketDoubleUpScreen(GameName);
    }
}
