using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of a title's fever game. The main-game host enters it when the server's game state starts
/// it (offline: CheckClientHaveFever when IsClientCheckFever), with EnterFeverGame(null), or with
/// START_GAME's data (its fever_map) when the server kept it pending, and waits for IsEnding. The fever spins the main reels
/// (m_WheelControl) itself and asks the server for each level (FeverSendNextLevel).
/// </summary>
public class FeverGameBase : MonoBehaviour
{
    public WheelController m_WheelControl;
    public AwardDisplayControl m_AwardControl;
    public EffectManager m_EffectControl;
    /// <summary>
    /// Result code of the symbol that triggers the fever.
    /// </summary>
    public int iFeverID;
    public float StartSpGameWaitTimeMax = 10f;
    public GameObject m_StartSpGameBtn;
    public AudioSource m_AlarmAudio;

    private bool m_bIsForceStartSpGame;

    public virtual bool IsEnding { get { return true; } }
    public virtual bool IsClientCheckFever { get { return false; } }

    public virtual bool CheckClientHaveFever(int[] nResultAry)
    {
        return false;
    }

    public virtual int[] GetClientAssignFeverData()
    {
        return null;
    }

    public virtual void EnterFeverGame(IDictionary dataDic)
    {
    }

    public virtual void FinishShareCoupon()
    {
    }

    public virtual void PauseMusicWhenBigWinMusicIsPlaying()
    {
    }

    /// <summary>
    /// Handler for EffectManager.FinishPlayEffectEvent: the share panel of the fever has closed.
    /// </summary>
    public void onFinishShareCoupon(object sender, EventArgs e)
    {
        FinishShareCoupon();
    }

    protected void FeverSendNextLevel(int iChoose)
    {
        NetworkConnt.Instance.sendFeverGameNextLevel(iChoose);
    }

    /// <summary>
    /// Asks the server for the fever's next level: FeverSendNextLevel, or in a tournament the tournament's request.
    /// </summary>
    protected void FeverSendNextLevelOrTour(int iChoose)
    {
        if (GameData.Instance.IsTournament)
        {
            NetworkConnt.Instance.sendTourFeverGameNextLevel(iChoose, PlayerData.Instance.m_iTicketSerialID);
        }
        else
        {
            FeverSendNextLevel(iChoose);
        }
    }

    /// <summary>
    /// Starts or stops hearing the server's answers to the fever's levels (ReceiveFeverNextLevelDataEvent): each
    /// answer's fever_map goes to OnFeverNextLevel with its fever_id.
    /// </summary>
    protected void ListenFeverNextLevel(bool bListen)
    {
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevel;
        if (bListen)
        {
            NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += ReceiveFeverNextLevel;
        }
    }

    protected virtual void OnFeverNextLevel(IList feverMap, int iFeverID)
    {
    }

    private void ReceiveFeverNextLevel(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveFeverNextLevelArgs args = e as NetworkConnt.ReceiveFeverNextLevelArgs;
        IList data = args.m_FeverData["fever_map"] as IList;
        OnFeverNextLevel(data, Convert.ToInt32(args.m_FeverData["fever_id"]));
    }

    /// <summary>
    /// Lights a level's paid lines once: the server's lines (bingoLine 0) and, by [line, reel], their cells
    /// (bingoLine 1, -1 off the line), over the symbols of grid ([row, reel]).
    /// </summary>
    protected void ShowFeverLines(Dictionary<int, object> bingoLine, int[,] grid)
    {
        int[] lineIDs = (int[])bingoLine[0];
        int[,] cells = (int[,])bingoLine[1];
        foreach (int line in lineIDs)
        {
            bool[] match = m_AwardControl.GetAwardFrameMatchList(line);
            for (int j = 0; j < match.Length; j++)
            {
                match[j] = cells[line, j] != -1;
            }
        }
        m_AwardControl.AwardLineIDAry = lineIDs;
        m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID(lineIDs, grid, cells);
        m_AwardControl.loopShowAward = false;
        m_AwardControl.showScatterFrames = false;
        m_AwardControl.StartAwardDisplaySequence();
    }

    protected void FeverSendNextLevelUsingFreeSpin(int iChoose, int iPropsID)
    {
        NetworkConnt.Instance.sendFeverGameNextLevelUsingFreeSpin(iChoose, iPropsID);
    }

    /// <summary>
    /// Grades a win by its multiple of the bet (GameData.SetWinType).
    /// </summary>
    protected void SetWinType(double dWin)
    {
        GameData.Instance.ThisWinNum = dWin;
        GameData.Instance.SetWinType();
    }

    protected bool CheckIsNormalWinAbove()
    {
        return GameData.Instance.IsWinTypeAbove(GameData.WIN_TYPE.NormalWin);
    }

    /// <summary>
    /// Plays the effect of a win graded above NormalWin and waits until it is over; its end tells
    /// the listeners of EffectManager.FinishPlayEffectEvent (the callers wait for it then, and go on
    /// by themselves below that grade). (Parameter names as the Ver2 fevers call them.)
    /// </summary>
    protected IEnumerator SendShowWinEffectEvent(bool showSymbolAnimation = true, bool showFeid = false, bool bSendFinish = false)
    {
        if (showSymbolAnimation && CheckIsNormalWinAbove())
        {
            m_EffectControl.PlayWinEffect(GameData.Instance.m_WinType);
            if (!m_EffectControl.IsEffectPlaying())
            {
                // A grade below BigWin has no effect of its own: it is over at once.
                EffectManager.SendFinishPlayEffect(this);
            }
            while (m_EffectControl.IsEffectPlaying())
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Sounds the fever alarm (or stops it) and gives its length, the time to wait before going on.
    /// </summary>
    protected float PlayAlarm(bool bPlay)
    {
        if (!bPlay)
        {
            m_AlarmAudio.Stop();
            return 0f;
        }
        m_AlarmAudio.Play();
        return m_AlarmAudio.clip != null ? m_AlarmAudio.clip.length : 0f;
    }

    protected void ShowStartSpGameBtn(bool bShow)
    {
        m_bIsForceStartSpGame = false;
        m_StartSpGameBtn.SetActive(bShow);
    }

    protected bool GetIsForceStartSpGame()
    {
        return m_bIsForceStartSpGame;
    }

    /// <summary>
    /// The start button of the fever (see ShowStartSpGameBtn) was pressed.
    /// </summary>
    public void OnStartSpGameBtnClick()
    {
        m_bIsForceStartSpGame = true;
    }
}
