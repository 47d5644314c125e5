/*
 * Start subscribes to the network events and asks for the game; ReceiveStart fills the bet and
 * award lists that Bet, ShowAwards and OnBet read. OnSpin pays the bet, sends the spin and starts
 * RunLight, which keeps stepping the light until ReceiveSpin stores the lamp the server chose.
 * m_bIsSpinning is shared by all of these: it blocks bet, spin and close while set, and clearing
 * it from ReceiveSpin ends RunLight early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "Mario" light-around ticket game that the lobby's gem party opens (prefab MarioGame_newOne) or the ticket center
/// enters (scene Wonderland). Entering asks the server for the bets and the award of each lamp (ENTER_TICKET_MARIO); a
/// spin pays the bet in tickets and asks the server which lamp wins (SPIN_TICKET_MARIO): the light runs round the lamps
/// and stops on it. A win waits to be collected (TAKE_TICKET_GAME_REWARD) or taken to the double-up; closing gives the
/// lobby its music back.
/// </summary>
public class MarioGameUpdater : MonoBehaviour
{
    public const string GameName = "Wonderland";

    public GameObject[] m_Lamps = new GameObject[0];
    public UILabel[] m_AwardLabels = new UILabel[0];
    public UILabel m_BetLabel;
    public GameObject m_BetButton;
    public GameObject m_SpinButton;
    public GameObject m_CollectButton;
    public GameObject m_DoubleUpButton;
    public GameObject m_CloseButton;
    public float m_fLampStep = 0.05f;
    public float m_fMinRunTime = 1.5f;

    public List<double> m_BetList = new List<double>();
    public List<int> m_AwardCoin = new List<int>();
    public List<int> m_AwardTicket = new List<int>();
    public int m_iBetIndex = 0;
    public int m_iLit = 0;
    public bool m_bIsSpinning = false;
    public double m_dWin = 0;
    public int m_iWinTicket = 0;

    private int m_iChanceVer;
    private int m_iHitIndex = -1;

    void Start()
    {
        // Handlers are added here and removed in OnDestroy, so the singleton never calls into a
        // destroyed object.
        NetworkConnt.Instance.ReceiveStartMarioGameEvent += ReceiveStart;
        NetworkConnt.Instance.ReceiveSpinMarioGameEvent += ReceiveSpin;
        UIEventListener.Get(m_BetButton).onClick = OnBet;
        UIEventListener.Get(m_SpinButton).onClick = OnSpin;
        UIEventListener.Get(m_CollectButton).onClick = OnCollect;
        UIEventListener.Get(m_DoubleUpButton).onClick = OnDoubleUp;
        UIEventListener.Get(m_CloseButton).onClick = OnClose;
        ShowWinButtons(false);
        GameConfig.Instance.TicketGameName = GameName;
        NetworkConnt.Instance.sendStartMarioGame();
    }

    void OnDestroy()
    {
        NetworkConnt.Instance.ReceiveStartMarioGameEvent -= ReceiveStart;
        NetworkConnt.Instance.ReceiveSpinMarioGameEvent -= ReceiveSpin;
    }

    double Bet
    {
        // Gives 0 until the server's bet list has arrived.
        get { return m_iBetIndex < m_BetList.Count ? m_BetList[m_iBetIndex] : 0; }
    }

    void ReceiveStart(object sender, EventArgs e)
    {
        NetworkConnt.MarioStartGameArgs args = (NetworkConnt.MarioStartGameArgs)e;
        // An illegal reply leaves the current lists and display as they are.
        if (!args.Islegal) return;
        m_BetList = new List<double>(args.BetInfo);
        // IndexOf gives -1 for a bet not in the list, so this falls back to the first bet: with
        // bets {10, 50, 100}, a bet of 50 gives index 1 and a bet of 70 gives 0.
        m_iBetIndex = Math.Max(0, m_BetList.IndexOf(args.Bet));
        m_AwardCoin = new List<int>(args.OddsCoinList);
        m_AwardTicket = new List<int>(args.OddsTicketList);
        m_iChanceVer = args.ChanceVer;
        ShowAwards();
        // A win left over from before is shown on its lamp and offered for collect or double-up
        // without a new spin.
        if (args.IsRecover)
        {
            Light(args.AwardIndex);
            m_dWin = args.WinValue;
            ShowWinButtons(true);
        }
        else if (args.IsDoubleUp)
        {
            ShowWinButtons(true);
        }
    }

    /// <summary>Each lamp shows what it pays for the chosen bet (coins, else tickets).</summary>
    void ShowAwards()
    {
        m_BetLabel.text = Bet.ToString("N0");
        for (int i = 0; i < m_AwardLabels.Length && i < m_AwardCoin.Count; i++)
        {
            // With a bet of 10, a coin award of 5 shows "50"; a coin award of 0 with a ticket
            // award of 2 shows "20"; both zero leave the lamp blank.
            m_AwardLabels[i].text = m_AwardCoin[i] > 0 ? (m_AwardCoin[i] * Bet).ToString("N0")
                : m_AwardTicket[i] > 0 ? (m_AwardTicket[i] * Bet).ToString("N0") : string.Empty;
        }
    }

    void OnBet(GameObject btn)
    {
        if (m_bIsSpinning || m_BetList.Count == 0) return;
        // Steps through the bets and wraps: with three bets, index 2 goes back to 0.
        m_iBetIndex = (m_iBetIndex + 1) % m_BetList.Count;
        ShowAwards();
    }

    void OnSpin(GameObject btn)
    {
        if (m_bIsSpinning || m_BetList.Count == 0) return;
        if (!TicketGameManager.Instance.CheckTicketEnough(Bet)) return;
        TicketGameManager.Instance.UpdateTicket(-Bet, true);
        m_bIsSpinning = true;
        // -1 keeps RunLight stepping until ReceiveSpin supplies the lamp.
        m_iHitIndex = -1;
        ShowWinButtons(false);
        // The cast drops any fraction of the bet.
        NetworkConnt.Instance.sendSpinMarioGame((int)Bet, m_iChanceVer, 0);
        StartCoroutine(RunLight());
    }

    void ReceiveSpin(object sender, EventArgs e)
    {
        NetworkConnt.MarioSpinArgs args = (NetworkConnt.MarioSpinArgs)e;
        if (!args.IsLegal)
        {
            // Clearing the flag makes RunLight leave its loop and stop without showing the win
            // buttons.
            m_bIsSpinning = false;
            return;
        }
        m_dWin = args.HitAwardCoin;
        m_iWinTicket = args.HitAwardTicket;
        m_iHitIndex = args.HitIndex;
    }

    /// <summary>The light runs round the lamps until the server's lamp is known and the minimum run is over.</summary>
    IEnumerator RunLight()
    {
        float fEnd = Time.time + m_fMinRunTime;
        // After the minimum time the light still runs on until it reaches the server's lamp: with
        // 12 lamps, lit at 3 and the hit at 1, that is 10 more steps, 0.5 s at 0.05 s each.
        while (m_bIsSpinning && (m_iHitIndex < 0 || Time.time < fEnd || m_iLit != m_iHitIndex))
        {
            // With no lamps the light jumps straight to the hit index so the loop can end.
            Light(m_Lamps.Length > 0 ? (m_iLit + 1) % m_Lamps.Length : m_iHitIndex);
            yield return new WaitForSeconds(m_fLampStep);
        }
        if (!m_bIsSpinning) yield break;
        m_bIsSpinning = false;
        ShowWinButtons(m_dWin > 0 || m_iWinTicket > 0);
    }

    void Light(int iIndex)
    {
        // An index of -1 or past the end leaves every lamp off.
        m_iLit = iIndex;
        for (int i = 0; i < m_Lamps.Length; i++)
            m_Lamps[i].SetActive(i == iIndex);
    }

    void ShowWinButtons(bool bShow)
    {
        m_CollectButton.SetActive(bShow);
        m_DoubleUpButton.SetActive(bShow);
    }

    void OnCollect(GameObject btn)
    {
        ShowWinButtons(false);
        NetworkConnt.Instance.SendTicketGameReward(GameName);
        TicketGameManager.Instance.UpdateCoin(m_dWin, true);
        TicketGameManager.Instance.UpdateTicket(m_iWinTicket, true);
        m_dWin = 0;
        m_iWinTicket = 0;
    }

    void OnDoubleUp(GameObject btn)
    {
        ShowWinButtons(false);
        TicketGameManager.Instance.CreateTicketDoubleUpScreen(GameName);
    }

    void OnClose(GameObject btn)
    {
        // Closing is refused mid-spin so the light and the server's answer finish first.
        if (m_bIsSpinning) return;
        if (MainGameAudioManager.Instance != null) MainGameAudioManager.Instance.PlayLobbyBGM(1f);
        Destroy(gameObject);
    }
}
