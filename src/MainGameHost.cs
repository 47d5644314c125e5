using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs one main game of the "Default" reel framework (WheelController and its Wheels): on a spin
/// request it takes the bet, spins the reels and asks the server (NetworkConnt.sendSpin) for the
/// result, or draws it from the reel strips offline; it stops the reels on that result, lights the
/// winning lines (GameData.GetBingoLineData), counts the win, sets the balance and then hands over
/// to the feature, free, fever and bonus games. MainGameHostVer2 and MainGameHostPlus_Grid run the
/// same round on the other two reel frameworks.
/// A feature runs its steps one after another and gets the main game back (IsMainControlBack);
/// free spins run by themselves, without a bet, while the server's game state counts them; a
/// fever the server starts, or keeps pending when the machine is entered again, is run to its end.
/// </summary>
public class MainGameHost : MonoBehaviour, IMainGameHost
{
    /// <summary>
    /// Where the round is: SpinRequest while the reels turn and the result is awaited, StopWheel
    /// while they stop, StopWheelEnd while the result is shown.
    /// </summary>
    public enum State
    {
        Idle,
        SpinRequest,
        StopWheel,
        StopWheelEnd,
        FeatureGame,
        FeverGame
    }

    public delegate void FreeGameEffectDelegate(FreeGameFeatures.BGName bgName);

    /// <summary>
    /// The feature's steps, each called once the last one has ended.
    /// </summary>
    protected enum FeatureStep
    {
        Prepare,
        ShowTime,
        Playing,
        Ending
    }

    // The pause between free spins, so each one's result is seen.
    private const float FreeSpinPauseSec = 1f;
    // The tutorial's main-game part (Tutorial_Step2_*), a prefab the steps find by this name.
    private const string TutorialPanelName = "Panel Tutorial Step2";

    public InputHandler InputController;
    public AwardDisplayControl AwardController;
    public WheelController WheelControl;
    public Wheel[] Wheels;
    public EffectManager EffectController;
    public MainGameAudioManager m_AudioController;
    public FeatureRemote m_FeatureRemote;
    public FeverGameBase m_FeverGame;
    public ResultMsg m_ResultMsg;
    public GameObject m_MsgShowPanel;
    public GameObject m_FreeGameBar;
    public UILabel m_FreeGameBarLabel;
    public float ChangeScenePicNeedSec = 0f;

    public event FreeGameEffectDelegate FreeGameEffectCtrl;

    protected GameData gameData = GameData.Instance;
    protected State m_State = State.Idle;
    protected int[] m_ResultAry;
    protected IDictionary m_SpinData;
    protected double m_dServerWin;
    protected double m_dBalance = -1;
    protected bool m_bStopOnTime;
    protected bool m_bIsFeverProcess;
    private bool m_bReelsReady;
    protected bool m_bIsBonus;
    protected bool m_bIsFreeGame;
    protected Dictionary<int, object> m_BingoData;
    protected FeatureStep m_FeatureStep;
    protected int[,] m_FeatureMap;
    // A spin that the feature holding the main game (IsFullMainControl) asked for.
    protected bool m_bIsFeatureSpin;
    // START_GAME's data while a fever the server keeps pending waits to be resumed.
    protected IDictionary m_ResumeFeverData;
    // The grand jackpot's message (JackpotGrand) while it is shown.
    private GameObject m_GrandJackpotMsg;
    private Timer m_StateTimer = new Timer();

    public State MainGameState
    {
        get { return m_State; }
    }

    public bool IsStopOnTime
    {
        get { return m_bStopOnTime; }
    }

    /// <summary>
    /// The result of the last spin, as the reels show it.
    /// </summary>
    public int[] GetDataBufferAry()
    {
        return m_ResultAry;
    }

    protected virtual void Start()
    {
        FeverGameAgent.Instance.FeverGame = m_FeverGame;
        if (GameManager.m_bIsNetworkMode)
        {
            NetworkConnt.Instance.ReceiveSpinEvent += OnReceiveSpin;
            NetworkConnt.Instance.ReceiveJackpotAward += OnReceiveJackpotAward;
        }
        ReadFreeState(null);
        ApplyStartGameData();
        ShowTutorial();
        // Back from the bonus game: its total is shown and counted into the round's win.
        if (gameData.m_bIsEnteredBonus && gameData.m_bIsBonusNowEnd)
        {
            gameData.m_bIsEnteredBonus = false;
            gameData.BonusWinNum = PlayerData.Instance.m_dMoneyNum - BonusGameManager.Instance.BalanceAtEntry;
            gameData.WinNum += gameData.BonusWinNum;
            AwardController.UpdateWinNumbers(false, false);
            m_ResultMsg.setBonusGameMsgAndShow(gameData.BonusWinNum);
        }
    }

    protected virtual void OnDestroy()
    {
        NetworkConnt.Instance.ReceiveSpinEvent -= OnReceiveSpin;
        NetworkConnt.Instance.ReceiveJackpotAward -= OnReceiveJackpotAward;
        NetworkConnt.Instance.ReceiveGUIDE_NEXT_STEP -= OnReceiveGuideNextStep;
        if (FeverGameAgent.Instance.FeverGame == m_FeverGame)
        {
            FeverGameAgent.Instance.FeverGame = null;
        }
    }

    /// <summary>
    /// Takes the lines and the first reels of the START_GAME reply.
    /// </summary>
    protected virtual void ApplyStartGameData()
    {
        IDictionary data = GetStartGameData();
        if (data.Contains("lines_max"))
        {
            gameData.sceneData.LinesMax = Convert.ToInt32(data["lines_max"]);
            gameData.sceneData.Lines = gameData.sceneData.LinesMax;
        }
        // The bets the player may choose here: up to the server's highest bet id, from its last one.
        if (data.Contains("max_bet_id"))
        {
            gameData.sceneData.StartGameServerMaxBetID = Convert.ToInt32(data["max_bet_id"]);
            gameData.sceneData.BetIndexMax = gameData.sceneData.BetMaxTransToClientReadFormat(gameData.sceneData.StartGameServerMaxBetID);
        }
        if (data.Contains("bet_id"))
        {
            gameData.sceneData.BetIndex = gameData.sceneData.BetIDTransToClientReadFormat(Convert.ToInt32(data["bet_id"]));
        }
        IList view = data.Contains("view_reels") ? data["view_reels"] as IList : null;
        if (view.Count > 0)
        {
            m_ResultAry = ToIntArray(view);
        }
        // The server's pay table (each symbol's odds by count), which the help's odds pages show.
        IDictionary odds = data["odds"] as IDictionary;
        gameData.sceneData.OddsDic = new Dictionary<int, List<int>>();
        foreach (DictionaryEntry symbol in odds)
        {
            gameData.sceneData.OddsDic[Convert.ToInt32(symbol.Key)] = new List<int>(ToIntArray((IList)symbol.Value));
        }
        // A round the server keeps pending goes on once the reels are up: the fever from its
        // fever_map, the free spins from their count.
        IDictionary gameState = data["game_state"] as IDictionary;
        ReadFreeState(gameState);
        if (IsStateOn(gameState, "is_fever") && data.Contains("fever_map"))
        {
            m_ResumeFeverData = data;
        }
    }

    protected virtual IDictionary GetStartGameData()
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            return null;
        }
        NetworkConnt.ReceiveStartGameArgs args = gameData.IsTournament ? NetworkConnt.Instance.getTourStartGameArgs() : NetworkConnt.Instance.getStartGameArgs();
        return args.m_Data;
    }

    /// <summary>
    /// Shows the first reels: the START_GAME reels.
    /// </summary>
    protected virtual void SetupReels()
    {
        WheelControl.ChangeWheelSymbol(m_ResultAry, WheelControl.m_WheelAry.Length, gameData.SymbolAmount);
    }

    protected virtual void Update()
    {
        // The reels take their first symbols on the host's first frame.
        if (!m_bReelsReady)
        {
            m_bReelsReady = true;
            SetupReels();
            ResumeRound();
        }
        switch (m_State)
        {
            case State.StopWheel:
                if (IsAllWheelStopped())
                {
                    OnAllWheelStopped();
                }
                break;
            case State.FeatureGame:
                UpdateFeature();
                break;
            case State.FeverGame:
                if (m_FeverGame.IsEnding)
                {
                    m_bIsFeverProcess = false;
                    SetPlayMode(m_bIsFreeGame ? NewAwardProcessCtrl.PlayMode.FreeGame : NewAwardProcessCtrl.PlayMode.Normal);
                    // SPIN, which a fever may hide, comes back, and the top bar counts up to the balance with the fever's win.
                    InputController.ActiveSpinButton(true);
                    BarManager.Instance.UpdateMoneyNumbers();
                    FinishRound();
                }
                break;
            case State.StopWheelEnd:
                if (m_StateTimer.IsAbove(ChangeScenePicNeedSec, false) && !IsGrandJackpotShowing())
                {
                    ChangeScenePicNeedSec = 0f;
                    EndRound();
                }
                break;
            default:
                break;
        }
    }

    #region IMainGameHost

    public virtual void spinWheelRequest()
    {
        // A feature that holds the main game spins it while the feature plays.
        bool bFeatureSpin = m_State == State.FeatureGame && m_FeatureRemote != null && m_FeatureRemote.IsFullMainControl;
        if (m_State != State.Idle && !bFeatureSpin)
        {
            return;
        }
        // The tutorial's spin steps wait for the player's spin.
        TutorialNext();

        double totalBet = gameData.sceneData.MaxWays != -1 ? gameData.MaxWaysTotalBet : gameData.TotalBet;
        bool bFree = IsFreeSpinLeft();
        m_bIsFeatureSpin = bFeatureSpin;
        if (!bFeatureSpin)
        {
            // The objects the last feature left on the reels go when they spin again.
            m_FeatureRemote.HideFeatureObj();
            if (m_ResultMsg.gameObject.activeSelf)
            {
                m_ResultMsg.CloseMsg();
            }
        }
        m_State = State.SpinRequest;
        m_bStopOnTime = false;
        m_SpinData = null;
        m_BingoData = null;
        m_dServerWin = 0;
        m_dBalance = -1;

        if (AwardController.IsAwardPlaying)
        {
            AwardController.StopAwardDisplaySequence();
        }
        gameData.WinNum = 0;
        AwardController.UpdateWinNumbers(false, false);

        // The bet leaves the balance at once; the server's balance replaces it when the round ends.
        // A free spin takes none.
        gameData.IsFreeSpin = bFree;
        if (bFree)
        {
            gameData.FreeSpinTimes++;
            gameData.FreeRemainTimes = gameData.FreeTotalTimes - gameData.FreeSpinTimes;
            showFreeGameBar(true, gameData.FreeSpinTimes, gameData.FreeTotalTimes);
        }
        else
        {
            PlayerData.Instance.m_dMoneyNum -= totalBet;
        }
        BarManager.Instance.UpdateMoneyNumbers(false);

        m_AudioController.PlayNormalSpinMusic();
        SpinWheels();

        if (GameManager.m_bIsNetworkMode)
        {
            int betID = gameData.sceneData.BetIDTransToServerCommunicateFormat(gameData.sceneData.BetIndex);
            NetworkConnt.Instance.sendSpin(gameData.sceneData.MachineNO + 1, gameData.sceneData.Lines, betID, 0, gameData.getPropsIndex());
        }
        else
        {
            int[] result = DrawLocalResult();
            Dictionary<int, object> bingo = GetBingoLines(result);
            double win = bingo != null ? (double)bingo[2] : 0;
            ReceiveResult(result, win, PlayerData.Instance.m_dMoneyNum + win, null);
        }
    }

    public virtual void stopWheelRequest()
    {
        if (m_State == State.SpinRequest || m_State == State.StopWheel)
        {
            m_bStopOnTime = true;
        }
    }

    /// <summary>
    /// The stop button: the reels stop as fast as the framework allows once the result is in.
    /// </summary>
    public virtual void stopWheelOnTime()
    {
        if (m_State != State.SpinRequest && m_State != State.StopWheel)
        {
            return;
        }
        m_bStopOnTime = true;
        if (m_State == State.StopWheel && m_ResultAry != null)
        {
            StopWheelsNow(m_ResultAry);
        }
    }

    /// <summary>
    /// Closes the props (item box) window if it is open.
    /// </summary>
    public virtual void closePropsWindow()
    {
        SocialUIStarter starter = FindObjectOfType<SocialUIStarter>();
        GameObject panel = starter != null ? GameObject.Find(starter.m_PropsUIPanelName) : null;
        if (panel != null && panel.GetComponent<UIPanel>() != null)
        {
            starter.ClosetUITweenLeft(panel.GetComponent<UIPanel>());
        }
    }

    /// <summary>
    /// Lights the lines of a result that another part (a feature game) has put on the reels.
    /// </summary>
    public virtual void showResultMsg(int[] iResultAry)
    {
        if (iResultAry == null)
        {
            return;
        }
        m_ResultAry = iResultAry;
        m_BingoData = GetBingoLines(iResultAry);
        ShowBingoLines(m_BingoData, iResultAry);
        HandControlBack();
    }

    public virtual void ShowSymbolByWheelIndex(int iWheelIndex, int iSymbolIndex)
    {
        GetWheel(iWheelIndex).ShowSymbolForSingle(iSymbolIndex);
    }

    public virtual void HideSymbolByWheelIndex(int iWheelIndex, int iSymbolIndex)
    {
        GetWheel(iWheelIndex).HideSymbolForSingle(iSymbolIndex);
    }

    public virtual void OpenShareAwardPanel(NewAwardProcessData.ShareAwardArgs args)
    {
        EffectController.OpenSharePanel(args);
    }

    public GameObject getMsgShowPanel()
    {
        return m_MsgShowPanel;
    }

    public virtual void SetMaxlineStatus()
    {
        if (AwardController != null)
        {
            AwardController.ShowAll(true);
        }
    }

    public virtual void ShowBuyCoinsMsg()
    {
        // The low-balance check offers its deal or the coin store (through the top bar); the store otherwise.
        if (!TacoCtrl.Instance.CheckTacoPopUp(PlayerData.Instance.m_dMoneyNum, gameData.TotalBet))
            BarManager.Instance.OpenTopBarBuyCoinUI();
    }

    /// <summary>
    /// The player did what the tutorial's current step asked (a spin, a bet): the step moves on, and the server counts it.
    /// </summary>
    public virtual void TutorialNext()
    {
        GameObject panel = GameObject.Find(TutorialPanelName);
        if (panel == null)
        {
            return;
        }
        panel.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);
        NetworkConnt.Instance.sendGUIDE_NEXT_STEP();
    }

    /// <summary>
    /// The tutorial's main-game part, when the player comes from the lobby's tutorial and has not done it yet: shown on
    /// the message panel from its first step. The lobby's part is done once the player is here.
    /// </summary>
    protected void ShowTutorial()
    {
        PlayerData user = PlayerData.Instance;
        if (!user.m_isTutorialOn || !(user.m_tutorialStateID == 1 || (user.m_tutorialStateID == 2 && user.m_tutorialStepID < 3)))
        {
            return;
        }
        GameObject panel = Instantiate(Resources.Load(TutorialPanelName) as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        panel.name = TutorialPanelName;
        panel.transform.parent = getMsgShowPanel().transform;
        panel.transform.localPosition = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        NetworkConnt.Instance.ReceiveGUIDE_NEXT_STEP += OnReceiveGuideNextStep;
        if (user.m_tutorialStateID == 1)
        {
            NetworkConnt.Instance.sendGUIDE_NEXT_STEP();
        }
        panel.GetComponent<FlowLine>().SetStartState("step1_1");
    }

    /// <summary>
    /// The server's tutorial part and step, which the next step is sent from and the lobby shows the tutorial by.
    /// </summary>
    private void OnReceiveGuideNextStep(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
        IDictionary guide = args.m_Data != null ? args.m_Data["guide"] as IDictionary : null;
        PlayerData.Instance.m_tutorialStateID = Convert.ToInt32(guide["state"]);
        PlayerData.Instance.m_tutorialStepID = Convert.ToInt32(guide["step"]);
    }

    public bool IsFeverProccess()
    {
        return m_bIsFeverProcess;
    }

    public bool IsReadyToSpin()
    {
        return m_State == State.Idle && m_bReelsReady;
    }

    public bool IsShowSpinResult()
    {
        return m_State == State.StopWheelEnd || AwardController.IsAwardPlaying;
    }

    #endregion

    #region Symbols on the reels (features, fevers)

    protected virtual WheelNew GetWheel(int iWheelIndex)
    {
        Wheel[] wheels = WheelControl.m_WheelAry;
        if (iWheelIndex < 0 || iWheelIndex >= wheels.Length)
        {
            return null;
        }
        return wheels[iWheelIndex];
    }

    public virtual Symbol.Types GetSymbolType(int symbolID)
    {
        return gameData.GetSymbolType(symbolID);
    }

    /// <summary>
    /// Puts the picture of a result code on one cell of a stopped reel.
    /// </summary>
    public virtual void FeatureGameChangeSymbolByIndex(int iWheelIndex, int iSymbolIndex, int iSymbolID)
    {
        WheelControl.ChangeWheelSymbol(iWheelIndex, iSymbolIndex, iSymbolID);
        if (iWheelIndex * gameData.SymbolAmount + iSymbolIndex < m_ResultAry.Length)
        {
            m_ResultAry[iWheelIndex * gameData.SymbolAmount + iSymbolIndex] = iSymbolID;
        }
    }

    public void FeatureGameChangeSymbolToWild(int iWheelIndex, int iSymbolIndex)
    {
        FeatureGameChangeSymbolByIndex(iWheelIndex, iSymbolIndex, gameData.WildID);
    }

    public void ChangeSymbolByIndex(int iWheelIndex, int iSymbolIndex, int iSymbolID)
    {
        FeatureGameChangeSymbolByIndex(iWheelIndex, iSymbolIndex, iSymbolID);
    }

    /// <summary>
    /// Shows a whole result on the given reels, five codes a reel.
    /// </summary>
    public void ResetSymbolByResult(Wheel[] wheels, int[] resultAry)
    {
        if (wheels == null || resultAry == null)
        {
            return;
        }
        for (int i = 0; i < wheels.Length; i++)
        {
            for (int j = 0; j < gameData.SymbolAmount && i * gameData.SymbolAmount + j < resultAry.Length; j++)
            {
                int code = resultAry[i * gameData.SymbolAmount + j];
                wheels[i].ChangeSymbolForSingle(new Symbol.Infomation(gameData.GetSymbolType(code), gameData.convertToSymbolIndex(code)), j);
            }
        }
    }

    /// <summary>
    /// Gives every reel the strip it turns through while spinning (one row of codes a reel).
    /// </summary>
    public virtual void SetFakeWheel(short[][] fakeWheelData)
    {
        if (fakeWheelData == null)
        {
            return;
        }
        for (int i = 0; i < WheelControl.m_WheelAry.Length && i < fakeWheelData.Length; i++)
        {
            Symbol.Infomation[] infos = new Symbol.Infomation[fakeWheelData[i].Length];
            for (int j = 0; j < infos.Length; j++)
            {
                infos[j] = new Symbol.Infomation(gameData.GetSymbolType(fakeWheelData[i][j]), gameData.convertToSymbolIndex(fakeWheelData[i][j]));
            }
            WheelControl.m_WheelAry[i].SetupFakeReelSymbol(infos);
        }
        gameData.m_FakeReelData = fakeWheelData;
    }

    public void showFreeGameBar(bool bShow, int iCurrent, int iTotal)
    {
        m_FreeGameBar.SetActive(bShow);
        m_FreeGameBarLabel.text = iTotal >= 0 ? iCurrent + "/" + iTotal : iCurrent.ToString();
    }

    public void FreeGameBarShow(bool bShow, int iCurrent, int iTotal)
    {
        showFreeGameBar(bShow, iCurrent, iTotal);
    }

    /// <summary>
    /// Shows the level-up and big-win effects of the round; true when the player went up a level.
    /// </summary>
    public bool ShowLvUpAndBigWinWindow()
    {
        if (gameData.IsWinTypeAbove(GameData.WIN_TYPE.SmallWin))
        {
            EffectController.PlayWinEffect(gameData.m_WinType);
        }
        bool bLevelUp = gameData.IsLvup;
        gameData.IsLvup = false;
        // The spin's level-up (LevelUpCtrl holds it) opens the level-up message on the top bar's message panel.
        TopBarControl topBar = BarManager.Instance.GetTopBarControl();
        if (LevelUpCtrl.Instance.IsLvUp)
        {
            SystemMessageControl.LvUpMsgShow(topBar.m_MsgPanel);
            bLevelUp = true;
        }
        return bLevelUp;
    }

    protected void SendFreeGameEffect(FreeGameFeatures.BGName bgName)
    {
        if (FreeGameEffectCtrl != null)
        {
            FreeGameEffectCtrl(bgName);
        }
    }

    #endregion

    #region Reels of this framework

    protected virtual void SpinWheels()
    {
        WheelControl.SpinAll(WheelController.SpinSpeed.Normal, Wheel.RotateDirection.Down);
    }

    protected virtual void StopWheels(int[] resultAry)
    {
        WheelControl.StopAll(resultAry, m_bStopOnTime ? WheelController.StopMode.Fast : WheelController.StopMode.Normal);
    }

    /// <summary>
    /// The stop button while the reels are already stopping: the Default reels keep the stop they
    /// were given.
    /// </summary>
    protected virtual void StopWheelsNow(int[] resultAry)
    {
    }

    protected virtual bool IsAllWheelStopped()
    {
        return WheelControl.IsAllStop();
    }

    protected virtual int[] DrawLocalResult()
    {
        return (int[])gameData.getStopReelSymbol().Clone();
    }

    /// <summary>
    /// Line wins of a result: null when no line pays, else {0: paid line count, 1: [line, reel]
    /// rows (-1 where the line does not pay), 2: total win}.
    /// </summary>
    protected virtual Dictionary<int, object> GetBingoLines(int[] resultAry)
    {
        return gameData.GetBingoLineData(resultAry, -1, gameData.WheelAmount, gameData.SymbolAmount);
    }

    /// <summary>
    /// The result as [row, reel] for GameData.GetSymbolIDWithBingoLineID.
    /// </summary>
    protected virtual int[,] GetResultGrid(int[] resultAry)
    {
        int rows = gameData.SymbolAmount;
        int[,] grid = new int[rows, gameData.WheelAmount];
        for (int i = 0; i < gameData.WheelAmount; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                grid[j, i] = resultAry[i * rows + j];
            }
        }
        return grid;
    }

    protected virtual int[] GetLineSymbols(int[] lineIDs, int[] resultAry, int[,] showBingo)
    {
        return gameData.GetSymbolIDWithBingoLineID(lineIDs, GetResultGrid(resultAry), showBingo, null, null, gameData.WheelAmount);
    }

    #endregion

    #region Round

    private void OnReceiveSpin(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
        if (m_State != State.SpinRequest)
        {
            return;
        }
        IDictionary data = args.m_Data;
        int[] result = ToIntArray((IList)data["reels"]);
        double win = data.Contains("win") ? Convert.ToDouble(data["win"]) : 0;
        double balance = data.Contains("balance") ? Convert.ToDouble(data["balance"]) : PlayerData.Instance.m_dMoneyNum + win;
        // The spin hit the grand jackpot: its card is collected from the server, and the award shown when the round ends.
        IDictionary jackpot = data["jackpot"] as IDictionary;
        if (jackpot != null)
        {
            gameData.m_strJPTicket = Convert.ToString(jackpot["jp_card_id"]);
            NetworkConnt.Instance.SendGetJackpotAward(gameData.m_strJPTicket);
        }
        ReceiveResult(result, win, balance, data);
    }

    /// <summary>
    /// The grand jackpot's award (GET_JP_AWARD): JackpotGrand shows it and pays it on its collect button.
    /// </summary>
    private void OnReceiveJackpotAward(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
        gameData.m_strJPTicket = null;
        if (args.m_Data != null && args.m_Data.Contains("award"))
        {
            gameData.m_JpData = new JackpotMegaData(args.m_Data);
        }
    }

    /// <summary>
    /// The round's grand jackpot holds the round's end while its award is on its way and while its message is shown,
    /// until the player has collected it.
    /// </summary>
    private bool IsGrandJackpotShowing()
    {
        if (m_GrandJackpotMsg == null && gameData.m_JpData != null)
        {
            m_GrandJackpotMsg = SystemMessageControl.ShowJackpotGrandMsg(null);
        }
        return !string.IsNullOrEmpty(gameData.m_strJPTicket) || m_GrandJackpotMsg != null;
    }

    /// <summary>
    /// The result of the spin is in: the reels are told where to stop.
    /// </summary>
    protected virtual void ReceiveResult(int[] resultAry, double dWin, double dBalance, IDictionary data)
    {
        m_ResultAry = resultAry;
        m_dServerWin = dWin;
        m_dBalance = dBalance;
        m_SpinData = data;
        gameData.setDataBuffer(resultAry);
        m_State = State.StopWheel;
        StopWheels(resultAry);
        // The feature that asked for the spin may stop the reels now.
        HandControlBack();
    }

    protected virtual void OnAllWheelStopped()
    {
        m_AudioController.StopNormalSpinMusic();

        if (m_bIsFeatureSpin)
        {
            // The feature's spin: its result is shown and the main game goes back to the feature.
            m_bIsFeatureSpin = false;
            ShowRoundWin();
            m_State = State.FeatureGame;
            HandControlBack();
            return;
        }

        IDictionary gameState = m_SpinData["game_state"] as IDictionary;
        if (GameManager.m_bIsNetworkMode)
        {
            ReadFreeState(gameState);
        }
        else if (gameData.IsFreeSpin)
        {
            gameData.FreeTotalWin += m_dServerWin;
        }
        m_bIsBonus = IsStateOn(gameState, "is_bonus");

        if (StartFeature())
        {
            m_State = State.FeatureGame;
            return;
        }
        AfterFeature();
    }

    /// <summary>
    /// The round's win: the paid lines lit, the win counted (in free spins the free game's total so
    /// far), the win effects and the server's balance.
    /// </summary>
    protected void ShowRoundWin()
    {
        // The lines the server paid: on the reels as its feature left them.
        IList featureReels = m_SpinData["feature_reels"] as IList;
        int[] board = featureReels != null ? ToIntArray(featureReels) : m_ResultAry;
        m_BingoData = GetBingoLines(board);
        ShowBingoLines(m_BingoData, board);

        gameData.ThisWinNum = m_dServerWin;
        gameData.WinNum = gameData.IsFreeSpin ? gameData.FreeTotalWin : m_dServerWin;
        gameData.SetWinType();
        AwardController.UpdateWinNumbers(true, false);
        if (m_dServerWin > 0)
        {
            m_AudioController.PlayGeneralWinSound();
        }
        ShowLvUpAndBigWinWindow();

        if (m_dBalance >= 0)
        {
            PlayerData.Instance.m_dMoneyNum = m_dBalance;
        }
        // A tournament round plays on the ticket's credit, which the reply's user_info gives.
        IDictionary userInfo = m_SpinData["user_info"] as IDictionary;
        if (gameData.IsTournament && userInfo != null && userInfo.Contains("tournament_balance"))
        {
            PlayerData.Instance.m_dTournamentCredit = Convert.ToDouble(userInfo["tournament_balance"]);
        }
        BarManager.Instance.UpdateMoneyNumbers(true);
    }

    /// <summary>
    /// The in-reel feature of the game, if the result holds one: the server's feature_map starts
    /// it, or, where the server sends none, the feature's own check of the result.
    /// </summary>
    protected virtual bool StartFeature()
    {
        m_FeatureMap = GetFeatureMap(m_SpinData);
        if (m_FeatureMap != null)
        {
            m_FeatureRemote.setServerResultData(m_FeatureMap, m_ResultAry);
        }
        else if (m_FeatureRemote.IsClientCheckFeature && m_FeatureRemote.checkClientHaveFeature(m_ResultAry))
        {
            m_FeatureMap = m_FeatureRemote.getClientFeatureMap();
        }
        else
        {
            return false;
        }
        m_FeatureRemote.StartFeature();
        m_FeatureStep = FeatureStep.Prepare;
        return true;
    }

    /// <summary>
    /// The feature's steps, one a frame, the ending once its show has ended; then the round goes on.
    /// </summary>
    protected void UpdateFeature()
    {
        switch (m_FeatureStep)
        {
            case FeatureStep.Prepare:
                m_FeatureRemote.PlayPrepare();
                m_FeatureStep = FeatureStep.ShowTime;
                break;
            case FeatureStep.ShowTime:
                m_FeatureRemote.PlayShowTimeByResult(m_FeatureMap, m_ResultAry);
                m_FeatureStep = FeatureStep.Playing;
                // The main game waits on the feature, which may go on to its end.
                HandControlBack();
                break;
            case FeatureStep.Playing:
                if (m_FeatureRemote.IsEnding)
                {
                    m_FeatureRemote.PlayEnding();
                    m_FeatureStep = FeatureStep.Ending;
                }
                break;
            case FeatureStep.Ending:
                if (m_FeatureRemote.IsEnding)
                {
                    AfterFeature();
                }
                break;
        }
    }

    /// <summary>
    /// The main game has done what the feature asked of it: the feature has control back.
    /// </summary>
    protected void HandControlBack()
    {
        if (m_State == State.FeatureGame || m_bIsFeatureSpin)
        {
            m_FeatureRemote.IsMainControlBack = true;
        }
    }

    protected void AfterFeature()
    {
        ShowRoundWin();
        if (StartFever())
        {
            m_State = State.FeverGame;
            return;
        }
        FinishRound();
    }

    /// <summary>
    /// The fever game of the title: online when the server's result starts it, offline when the
    /// client's own check does.
    /// </summary>
    protected virtual bool StartFever()
    {
        bool bFever = m_FeverGame.IsClientCheckFever && m_FeverGame.CheckClientHaveFever(m_ResultAry);
        if (GameManager.m_bIsNetworkMode)
        {
            IDictionary gameState = m_SpinData["game_state"] as IDictionary;
            bFever = IsStateOn(gameState, "is_fever");
        }
        if (!bFever)
        {
            return false;
        }
        EnterFever(null);
        return true;
    }

    /// <summary>
    /// Enters the fever: anew (null), or resumed from START_GAME's data (its fever_map).
    /// </summary>
    protected void EnterFever(IDictionary resumeData)
    {
        m_bIsFeverProcess = true;
        SetPlayMode(NewAwardProcessCtrl.PlayMode.FeverGame);
        m_FeverGame.EnterFeverGame(resumeData);
    }

    /// <summary>
    /// A round the server kept pending when the machine was left goes on: its fever, or its free
    /// spins.
    /// </summary>
    protected void ResumeRound()
    {
        if (m_ResumeFeverData != null)
        {
            EnableInput(false);
            m_State = State.FeverGame;
            EnterFever(m_ResumeFeverData);
        }
        else if (IsFreeSpinLeft())
        {
            EnableInput(false);
            FinishRound();
        }
        m_ResumeFeverData = null;
    }

    /// <summary>
    /// The server's count of free spins (game_state: is_free, free_times left of free_total_times,
    /// free_total_win); null clears it.
    /// </summary>
    protected void ReadFreeState(IDictionary gameState)
    {
        int left = IsStateOn(gameState, "is_free") ? ToInt(gameState, "free_times") : 0;
        gameData.FreeTotalTimes = ToInt(gameState, "free_total_times");
        gameData.FreeRemainTimes = left;
        gameData.FreeSpinTimes = gameData.FreeTotalTimes - left;
        gameData.FreeTotalWin = gameState != null && gameState.Contains("free_total_win") ? Convert.ToDouble(gameState["free_total_win"]) : 0;
    }

    protected bool IsFreeSpinLeft()
    {
        return gameData.FreeTotalTimes > gameData.FreeSpinTimes;
    }

    /// <summary>
    /// The free game starts or ends as the spins left say, with its scenery (FreeGameBase), music,
    /// bar and, at its end, the result message; a free game that changes within shows it too.
    /// </summary>
    protected void UpdateFreeGame()
    {
        FreeGameBase freeGame = FreeGameAgent.Instance.FreeGame;
        bool bFree = IsFreeSpinLeft();
        if (bFree != m_bIsFreeGame)
        {
            m_bIsFreeGame = bFree;
            SetPlayMode(bFree ? NewAwardProcessCtrl.PlayMode.FreeGame : NewAwardProcessCtrl.PlayMode.Normal);
            showFreeGameBar(bFree, gameData.FreeSpinTimes, gameData.FreeTotalTimes);
            if (bFree)
            {
                m_AudioController.PlayFreeSpinMusic();
            }
            else
            {
                m_AudioController.StopFreeSpinMusic();
            }
            if (!bFree)
            {
                m_ResultMsg.setFreeGameMsgAndShow(gameData.FreeTotalTimes, gameData.FreeTotalWin);
            }
            if (freeGame != null)
            {
                if (bFree)
                {
                    freeGame.IsStarted = true;
                }
                else
                {
                    freeGame.IsEnding = true;
                }
            }
        }
        else if (freeGame == null || !freeGame.CheckFreeHaveChanged(m_ResultAry))
        {
            freeGame = null;
        }
        if (freeGame != null)
        {
            ChangeScenePicNeedSec = Mathf.Max(ChangeScenePicNeedSec, freeGame.PlayPerform(m_ResultAry));
            SendFreeGameEffect(freeGame.IsRunning ? FreeGameFeatures.BGName.BG_FG : FreeGameFeatures.BGName.BG_MG);
        }
        if (bFree)
        {
            ChangeScenePicNeedSec = Mathf.Max(ChangeScenePicNeedSec, FreeSpinPauseSec);
        }
    }

    protected virtual void SetPlayMode(NewAwardProcessCtrl.PlayMode mode)
    {
        NewAwardProcessCtrl.Instance.GameMode = mode;
    }

    protected void EnableInput(bool bEnable)
    {
        InputController.EnableSpinBetButtons(bEnable);
    }

    protected static int[,] GetFeatureMap(IDictionary data)
    {
        if (!data.Contains("feature_map"))
        {
            return null;
        }
        IList rows = data["feature_map"] as IList;
        if (rows.Count == 0)
        {
            return null;
        }
        int cols = ((IList)rows[0]).Count;
        int[,] map = new int[rows.Count, cols];
        for (int i = 0; i < rows.Count; i++)
        {
            IList row = (IList)rows[i];
            for (int j = 0; j < cols && j < row.Count; j++)
            {
                map[i, j] = Convert.ToInt32(row[j]);
            }
        }
        return map;
    }

    /// <summary>
    /// Hands the paid lines and their cells to the award display and starts it.
    /// </summary>
    protected virtual void ShowBingoLines(Dictionary<int, object> bingo, int[] resultAry)
    {
        if (bingo == null)
        {
            AwardController.AwardLineIDAry = null;
            AwardController.AwardLineSymbolAry = null;
            return;
        }
        int[,] showBingo = (int[,])bingo[1];
        List<int> lines = new List<int>();
        int last = showBingo.GetLength(1) - 1;
        for (int i = 0; i < showBingo.GetLength(0); i++)
        {
            // A paid line marks its first reel (or, paid right to left, its last); cells matched on
            // a line that does not pay are marked too, so they count only on paid lines.
            bool paid = showBingo[i, 0] != -1 || showBingo[i, last] != -1;
            bool[] match = AwardController.GetAwardFrameMatchList(i);
            for (int j = 0; j < match.Length && j <= last; j++)
            {
                match[j] = paid && showBingo[i, j] != -1;
            }
            if (paid)
            {
                lines.Add(i);
            }
        }
        int[] lineIDs = lines.ToArray();
        AwardController.AwardLineIDAry = lineIDs;
        AwardController.AwardLineSymbolAry = GetLineSymbols(lineIDs, resultAry, showBingo);
        AwardController.loopShowAward = true;
        AwardController.showLineAwardFrames = true;
        AwardController.showScatterFrames = false;
        AwardController.StartAwardDisplaySequence();
    }

    /// <summary>
    /// The round is over: a bonus game is entered, else the main game waits for the next spin.
    /// </summary>
    protected void FinishRound()
    {
        UpdateFreeGame();
        m_State = State.StopWheelEnd;
        m_StateTimer.Reset();
    }

    protected virtual void EndRound()
    {
        m_State = State.Idle;
        if (m_bIsBonus && gameData.IsCanEnterBonus())
        {
            m_bIsBonus = false;
            GameManager.Instance.LoadPassSceneForMainToBonus();
            return;
        }
        // Free spins go on by themselves until the server counts none left.
        if (m_bIsFreeGame)
        {
            spinWheelRequest();
            return;
        }
        EnableInput(true);
    }

    /// <summary>
    /// A game-state flag, sent as 0/1 or as a boolean.
    /// </summary>
    protected static bool IsStateOn(IDictionary gameState, string sKey)
    {
        object value = gameState != null ? gameState[sKey] : null;
        return value is bool ? (bool)value : value != null && Convert.ToInt32(value) != 0;
    }

    protected static int ToInt(IDictionary data, string sKey)
    {
        return data != null ? Convert.ToInt32(data[sKey]) : 0;
    }

    protected static int[] ToIntArray(IList list)
    {
        int[] result = new int[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            result[i] = Convert.ToInt32(list[i]);
        }
        return result;
    }

    #endregion
}
