using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The lucky wheel game (gem party / lobby): twenty slices whose prizes are the base awards times
/// the bet, a bet chooser and a spin button. A spin pays the bet in gems (SPIN_LUCKY_WHEEL); the
/// wheel turns to the slice the server drew and the win is shown. LuckyWheelManager feeds it the
/// server's replies; the buttons (LuckyWheelBtn / LuckyWheelNewBtn) call OnSpin, OnBetUp, OnBetDown
/// and OnClose by name.
/// </summary>
public class LuckyWheelNewMain : MonoBehaviour
{
    public const string GemGameName = "SpinRich";

    public static LuckyWheelNewMain Instance;
    /// <summary>The bets (gems) the server offers, lowest first.</summary>
    public static int[] m_sBet = new int[0];

    private static double st_dScore;
    private static int st_iTicket;

    public Transform m_Wheel;
    /// <summary>The slices, clockwise from the needle at wheel angle 0.</summary>
    public LuckyWheelDisk[] m_Disks;
    public LuckyWheelNewBtn m_SpinBtn;
    public UILabel m_BetLabel;
    public UILabel m_TicketLabel;
    public UILabel m_ScoreLabel;
    public UILabel m_WinLabel;
    public GameObject m_DoubleUpObj;
    public float m_fSpinTime = 3f;
    public int m_iSpinRounds = 4;

    [NonSerialized] public int m_recoverWinScore;
    [NonSerialized] public int m_recoverBetIndex;
    [NonSerialized] public int m_recoverWheelIndex;
    [NonSerialized] public bool m_isRecover;

    private int[] m_BaseAward = new int[0];
    private int[] m_AwardType = new int[0];
    private int m_iSelectBet;
    private bool m_bSpinning;
    private int m_iWinIndex = -1;
    private int m_iWin;

    /// <summary>The index of the chosen bet in m_sBet, kept inside the list.</summary>
    public int SelectBet
    {
        get { return m_iSelectBet; }
        set { m_iSelectBet = m_sBet.Length == 0 ? 0 : Mathf.Clamp(value, 0, m_sBet.Length - 1); }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public static void setInitUserInfo(int iLv, double dExp, double dScore, int iTicket, int[] Bets)
    {
        st_dScore = dScore;
        st_iTicket = iTicket;
        m_sBet = Bets;
        Instance.SelectBet = Instance.m_iSelectBet;
        Instance.ShowUserInfo();
    }

    public void setSyncUserInfo(int iLv, double dExp, double dScore)
    {
        st_dScore = dScore;
        ShowUserInfo();
    }

    /// <summary>The base award and kind of each slice; shown times the chosen bet.</summary>
    public void setInitDisk(int[] Award, int[] DiskType)
    {
        m_BaseAward = Award;
        m_AwardType = DiskType;
        if (m_sBet.Length > 0)
        {
            SetWheelInfoByBetRemberBet(m_sBet[SelectBet]);
        }
    }

    /// <summary>Shows every slice's prize for this bet and remembers the chosen bet for the next visit.</summary>
    public void SetWheelInfoByBetRemberBet(int iBet)
    {
        for (int i = 0; i < m_Disks.Length && i < m_BaseAward.Length; i++)
        {
            m_Disks[i].setAwardWord(m_BaseAward[i] * iBet, (LuckyWheelDisk.AwardType)m_AwardType[i]);
            m_Disks[i].setLightIsOpen(false);
        }
        m_BetLabel.text = iBet.ToString();
        GameData.Instance.TCBetIndex = SelectBet;
    }

    /// <summary>The wheel has entered: the window's waiting sign gives way and the wheel grows in.</summary>
    public void startScaleToShow()
    {
        GetComponentInParent<LuckyWheelMain>().EndWait();
        LobbyHost.Instance.ShowLoadingCircle(false);
        gameObject.SetActive(true);
        transform.localScale = Vector3.one * 0.1f;
        transform.DOScale(Vector3.one, 0.3f);
        ShowUserInfo();

        if (m_isRecover)
        {
            // An unfinished spin: its slice and win are shown again.
            m_isRecover = false;
            SelectBet = m_recoverBetIndex;
            SetWheelInfoByBetRemberBet(m_sBet[SelectBet]);
            m_iWinIndex = m_recoverWheelIndex;
            m_iWin = m_recoverWinScore;
            m_Wheel.localEulerAngles = new Vector3(0f, 0f, SliceAngle(m_iWinIndex));
            ShowResult();
        }
        else
        {
            m_WinLabel.text = string.Empty;
            m_SpinBtn.setClickable(true);
        }
    }

    /// <summary>The last spin's win waits for the double-up choice: the wheel does not spin until it is taken.</summary>
    public void ChangeToDoubleUp()
    {
        m_DoubleUpObj.SetActive(true);
        m_SpinBtn.setClickable(false);
    }

    private void OnBetUp()
    {
        ChangeBet(1);
    }

    private void OnBetDown()
    {
        ChangeBet(-1);
    }

    private void ChangeBet(int iStep)
    {
        if (m_bSpinning || m_sBet.Length == 0)
        {
            return;
        }
        SelectBet = m_iSelectBet + iStep;
        SetWheelInfoByBetRemberBet(m_sBet[SelectBet]);
    }

    private void OnSpin()
    {
        if (m_bSpinning || m_sBet.Length == 0)
        {
            return;
        }
        int iBet = m_sBet[SelectBet];
        m_bSpinning = true;
        m_SpinBtn.setClickable(false);
        m_DoubleUpObj.SetActive(false);
        m_WinLabel.text = string.Empty;
        if (m_iWinIndex >= 0)
        {
            m_Disks[m_iWinIndex].setLightIsOpen(false);
        }
        LuckyWheelManager.Instance.sendSpinLuckyWheel(iBet, GemGameName);
    }

    /// <summary>The server's draw: the wheel turns some rounds and stops with slice iIndex at the needle.</summary>
    public void setSpinInfo(int iIndex, int iBet, int iTicket, int iWin)
    {
        st_iTicket = iTicket;
        m_iWinIndex = iIndex;
        m_iWin = iWin;
        m_bSpinning = true;
        ShowUserInfo();
        float fTarget = SliceAngle(iIndex) - 360f * m_iSpinRounds;
        m_Wheel.DOLocalRotate(new Vector3(0f, 0f, fTarget), m_fSpinTime, RotateMode.FastBeyond360)
            .SetEase(Ease.OutCubic)
            .OnComplete(ShowResult);
    }

    private void ShowResult()
    {
        m_bSpinning = false;
        m_Disks[m_iWinIndex].setLightIsOpen(true);
        m_WinLabel.text = m_iWin > 0 ? BaseFunc.RoundDownToPositiveIntStrWithComma(m_iWin) : string.Empty;
        st_dScore += m_iWin;
        ShowUserInfo();
        PlayerData.Instance.m_dMoneyNum = st_dScore;
        PlayerData.Instance.m_iTicketBalance = st_iTicket;
        BarManager.Instance.UpdateMoneyNumbers(true);
        BarManager.Instance.UpdateTicketNumbers(true);
        m_SpinBtn.setClickable(true);
    }

    private void OnClose()
    {
        if (m_bSpinning)
        {
            return;
        }
        NetworkConnt.Instance.sendExitLuckyWheel(GemGameName);
        if (LobbyHostAgent.Instance != null)
        {
            LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        }
        LuckyWheelMain Main = GetComponentInParent<LuckyWheelMain>();
        (Main != null ? Main.gameObject : gameObject).SetActive(false);
    }

    private float SliceAngle(int iIndex)
    {
        return m_Disks.Length == 0 ? 0f : 360f * iIndex / m_Disks.Length;
    }

    private void ShowUserInfo()
    {
        m_TicketLabel.text = st_iTicket.ToString("N0");
        m_ScoreLabel.text = BaseFunc.RoundDownToPositiveIntStrWithComma(st_dScore);
    }
}
