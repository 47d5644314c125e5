using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// G10 fever game ("Meet Alice"): Alice jumps from the right of the reels one reel to the left at a
/// time and stands on the reel she lands on as a wild while the reels spin around her; after five
/// jumps she has crossed the reels and the fever ends. Her jumps are won at the clocks
/// (G10_FeverClock): the player picks one of three, and its number (1 to 3) is how many jumps it
/// gives, at most four clock stages. Each pick and each spin is asked of the server
/// (ENTER_FEVER_NEXT_LEVEL); the clock faces and Alice play through their own classes, and the
/// sound effects are one AudioSource per G10_FEAVER_SOUND entry (m_Sounds, in enum order).
/// </summary>
public class G10_FeverGameNew : FeverGameBase
{
    public enum G10_FEAVER_SOUND
    {
        _SOUND_CLOCK_APPEAR = 0,
        _SOUND_CLOCK_HIT = 1,
    }

    private enum FeverState
    {
        NONE,
        CLOCK_IN,
        PICK,
        SHOW_NUMBER,
        JUMP,
        SPIN,
        STOP,
        SHOWLINE,
        END,
        DELAY = 100,
        SUSPEND = 200,
    }

    /// <summary>
    /// fever_id of the server's replies: the opening (-1), a spin, the recovery map, the last spin
    /// and a clock's number.
    /// </summary>
    private enum FeverDataKind
    {
        LEVEL = 2,
        RECOVER = 3,
        RESULT = 4,
        INIT = 5,
        CLOCK = 6,
    }

    private enum FeverDataKey
    {
        JUMPS = 0,          // Alice's jumps so far
        STAGES = 1,         // clock stages played
        TOTALWIN = 2,
        NUMBER = 3,         // the picked clock's number: the jumps it gives
        CLOCK_NUMBERS = 4,  // the numbers of the three clocks, up to bottom
        WHEEL = 5,
        BINGOLINE = 6,
        WINS = 7,
        ALICE_WHEEL = 8,    // the reel Alice stands on
        JUMPS_LEFT = 9,     // jumps won and not yet made
    }

    private const int m_iWheelLength = 5;

    public static G10_FeverGameNew Instance { get; private set; }

    public AudioSource[] m_Sounds;
    public G10_FeverClock m_Clock;
    public G10_FeverAlice m_Alice;
    public float m_fClockFadeInTime = 1f;
    public float m_fJumpTime = 1.5f;
    public float m_fShowLineTime = 2f;

    private FeverState m_State = FeverState.NONE;
    private FeverState m_NextState;
    private float m_fDelay;
    private Timer m_Timer = new Timer();

    private bool m_bIsEnding = true;
    private bool m_bAliceIn;
    private bool m_bIsLast;
    private int m_iJumps;
    private int m_iStages;
    private int m_iJumpsLeft;
    private int m_iNumber;
    private int[] m_iClockNumbers;
    private int[] m_ResultAry;
    private Dictionary<int, object> m_BingoLine;
    private double m_dTotalWin;

    public override bool IsEnding
    {
        get { return m_bIsEnding; }
    }

    public override bool IsClientCheckFever
    {
        get { return true; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
        ListenFeverNextLevel(false);
    }

    public void PlayAudio(G10_FEAVER_SOUND eSound)
    {
        int idx = (int)eSound;
        if (idx < 0 || idx >= m_Sounds.Length)
            return;
        if (!GameManager.Instance.m_bIsSoundOn)
            return;
        m_Sounds[idx].Play();
    }

    /// <summary>
    /// Three or more fever symbols (iFeverID) in the rows shown (1 to 3).
    /// </summary>
    public override bool CheckClientHaveFever(int[] nResultAry)
    {
        int count = 0;
        for (int i = 0; i < nResultAry.Length; i++)
        {
            int row = i % m_iWheelLength;
            if (row >= 1 && row <= 3 && nResultAry[i] == iFeverID)
                count++;
        }
        return count >= 3;
    }

    public override void EnterFeverGame(IDictionary dataDic)
    {
        m_bIsEnding = false;
        m_bAliceIn = false;
        m_bIsLast = false;
        m_iJumps = m_iStages = m_iJumpsLeft = 0;
        m_dTotalWin = 0;
        ListenFeverNextLevel(true);
        m_Clock.gameObject.SetActive(true);
        m_Clock.Init();
        m_Clock.GameReset();
        if (dataDic != null && dataDic.Count > 0)
        {
            SetData((IList)dataDic["fever_map"]);
            Resume();
        }
        else
        {
            SendNextLevel(-1);
        }
    }

    void Update()
    {
        switch (m_State)
        {
            case FeverState.PICK:
                if (m_Clock.GetPlayerSelected())
                {
                    SendNextLevel(m_Clock.GetPlayerSelectIndex());
                }
                break;
            case FeverState.SHOW_NUMBER:
                if (m_Clock.IsPlayFinish)
                {
                    m_Clock.MoveNumberTo((G10_FeverBase.SHOW_LINE)(m_Clock.GetPlayerSelectIndex() + 1));
                    Delay(1f, FeverState.JUMP);
                }
                break;
            case FeverState.STOP:
                if (m_WheelControl.IsAllStop())
                {
                    SwitchState(FeverState.SHOWLINE);
                }
                break;
            case FeverState.DELAY:
                if (m_Timer.IsAbove(m_fDelay, true))
                {
                    SwitchState(m_NextState);
                }
                break;
        }
    }

    private void Delay(float fTime, FeverState next)
    {
        m_NextState = next;
        m_fDelay = fTime;
        m_Timer.Reset();
        m_State = FeverState.DELAY;
    }

    private void SwitchState(FeverState state)
    {
        m_State = state;
        switch (state)
        {
            case FeverState.CLOCK_IN:
                // A new stage of clocks; the faces take a tap once they have faded in.
                m_Clock.CloseMoveNum();
                m_Clock.ResetAll();
                m_Clock.Recover(m_iStages);
                m_Clock.ClockFaceIn();
                StartCoroutine(ClockFadeInNext());
                m_State = FeverState.PICK;
                break;
            case FeverState.JUMP:
                m_Clock.CloseMoveNum();
                m_Clock.SetAllClockActive(false);
                StopShowBingo();
                JumpAlice();
                Delay(m_fJumpTime, FeverState.SPIN);
                break;
            case FeverState.SPIN:
                m_WheelControl.SpinAll(WheelController.SpinSpeed.Fast, Wheel.RotateDirection.Down);
                SendNextLevel(0);
                break;
            case FeverState.SHOWLINE:
                ShowBingo();
                SetWinNum(m_dTotalWin);
                if (m_bIsLast)
                    Delay(m_fShowLineTime, FeverState.END);
                else if (m_iJumpsLeft > 0)
                    Delay(m_fShowLineTime, FeverState.JUMP);
                else
                    Delay(m_fShowLineTime, FeverState.CLOCK_IN);
                break;
            case FeverState.END:
                // Alice jumps off the reels; the main game goes on with the fever's total.
                StopShowBingo();
                JumpAlice();
                m_Clock.GameReset();
                m_Clock.SetAllClockActive(false);
                SetWinNum(m_dTotalWin);
                ListenFeverNextLevel(false);
                m_State = FeverState.NONE;
                m_bIsEnding = true;
                break;
        }
    }

    private IEnumerator ClockFadeInNext()
    {
        yield return new WaitForSeconds(m_fClockFadeInTime);
        foreach (GameObject face in new[] { m_Clock.ClockFaceUp, m_Clock.ClockFaceCenter, m_Clock.ClockFaceBottom })
        {
            face.GetComponent<G10_FeverClock_FI>().ClockFadeInNext();
        }
    }

    /// <summary>
    /// Alice's next jump: the first one brings her in from the right.
    /// </summary>
    private void JumpAlice()
    {
        if (!m_bAliceIn)
        {
            m_bAliceIn = true;
            m_Alice.gameObject.SetActive(true);
            m_Alice.Init();
        }
        else
        {
            m_Alice.SetAlicePrepare();
        }
    }

    /// <summary>
    /// A round left pending: Alice is put back where she stood, then the fever goes on.
    /// </summary>
    private void Resume()
    {
        SetWinNum(m_dTotalWin);
        if (m_iJumps > 0)
        {
            m_bAliceIn = true;
            m_Alice.gameObject.SetActive(true);
            m_Alice.Recover(m_iJumps);
        }
        SwitchState(m_iJumpsLeft > 0 ? FeverState.JUMP : FeverState.CLOCK_IN);
    }

    private void SendNextLevel(int iChoose)
    {
        m_State = FeverState.SUSPEND;
        FeverSendNextLevelOrTour(iChoose);
    }

    protected override void OnFeverNextLevel(IList data, int iFeverID)
    {
        SetData(data);
        switch ((FeverDataKind)iFeverID)
        {
            case FeverDataKind.INIT:
            case FeverDataKind.RECOVER:
                Resume();
                break;
            case FeverDataKind.CLOCK:
                m_Clock.SetPlayerSelectNumber(m_iNumber, m_iClockNumbers);
                m_State = FeverState.SHOW_NUMBER;
                break;
            case FeverDataKind.LEVEL:
            case FeverDataKind.RESULT:
                m_bIsLast = (FeverDataKind)iFeverID == FeverDataKind.RESULT;
                m_WheelControl.StopAll(m_ResultAry, WheelController.StopMode.Fast);
                m_State = FeverState.STOP;
                break;
        }
    }

    private void SetData(IList data)
    {
        m_BingoLine = null;
        foreach (IDictionary field in data)
        {
            object value = field["value"];
            switch ((FeverDataKey)Convert.ToInt32(field["key"]))
            {
                case FeverDataKey.JUMPS: m_iJumps = Convert.ToInt32(value); break;
                case FeverDataKey.STAGES: m_iStages = Convert.ToInt32(value); break;
                case FeverDataKey.TOTALWIN: m_dTotalWin = Convert.ToDouble(value); break;
                case FeverDataKey.NUMBER: m_iNumber = Convert.ToInt32(value); break;
                case FeverDataKey.CLOCK_NUMBERS: m_iClockNumbers = FeverData.Instance.GetWheelDataToArray((IList)value); break;
                case FeverDataKey.WHEEL: m_ResultAry = FeverData.Instance.GetWheelDataToArray((IList)value); break;
                case FeverDataKey.BINGOLINE: m_BingoLine = FeverData.Instance.GetBingoLineArray((IList)value); break;
                case FeverDataKey.JUMPS_LEFT: m_iJumpsLeft = Convert.ToInt32(value); break;
            }
        }
    }

    private void SetWinNum(double dMoney)
    {
        GameData.Instance.WinNum = dMoney;
        m_AwardControl.UpdateWinNumbers();
    }

    /// <summary>
    /// Lights the paid lines of the spin over the reels (the server's lines and cells).
    /// </summary>
    private void ShowBingo()
    {
        if (m_BingoLine == null)
            return;
        int[,] grid = new int[m_iWheelLength, m_iWheelLength];
        for (int i = 0; i < m_ResultAry.Length; i++)
        {
            grid[i % m_iWheelLength, i / m_iWheelLength] = m_ResultAry[i];
        }
        ShowFeverLines(m_BingoLine, grid);
    }

    private void StopShowBingo()
    {
        m_AwardControl.StopAwardDisplaySequence();
    }
}
