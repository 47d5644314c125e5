/*
 * Runs a four-heroine bonus round as a state machine driven from Update. The player picks a
 * heroine, then picks an attack button each round; every heroine attacks the soldiers and gains
 * points, and after the last round the scores are ranked and a result table shows the win. Each
 * state waits on _statusTimer, which Update restarts whenever the state changes, and moves on with
 * NextState; button handlers and delayed coroutines also call NextState. When HostSend is null,
 * round data and score totals are produced locally by RoundDataGenerator and SetTotalScore.
 * Otherwise each click goes out through HostSend and the state waits until ReceiveData stores the
 * reply and raises m_isServerSendData. Static fields hold round count, chosen heroine and scores
 * beyond this component's lifetime, so the static Recovery can fill them before Start and make it
 * resume in RECOVERY.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Heroines_BG_GameManager : MonoSingleton<Heroines_BG_GameManager>
{
    /// <summary>
    /// Result multipliers for the chosen heroine when offline: 3 for first rank, 2 for second, and
    /// 1 for any other rank (see FINAL_RESULT).
    /// </summary>
    private const int DEFAULT_ALL_WIN_N_1ST = 3;
    private const int DEFAULT_ALL_WIN_N_2ND = 2;
    /// <summary>
    /// Rounds per game. ResetRoundGame decrements the counter at every fight cut, so the reward
    /// sequence starts once it reaches 0.
    /// </summary>
    private const int DEFAULT_ROUND_COUNT = 5;
    /// <summary>
    /// Counts of king voice clips. Random.Range with an int upper bound excludes that bound, so A
    /// picks 0 to 3 and B picks 0 to 2.
    /// </summary>
    private const int KING_SOUNDSA = 4;
    private const int KING_SOUNDSB = 3;

    /// <summary>
    /// Update switches on these values. INIT through RECOVERY are consecutive, so RECOVERY is 17
    /// with or without its explicit value, and the WAITING_ states follow from 18.
    /// </summary>
    public enum GameState
    {
        NONE = -1,
        INIT = 0,
        TUTORIAL,
        PLAYER_SELECT_OVER,
        ENTER_FIGHT_CUT,
        INITIAL_FIGHT_CUT,
        SHOW_ATTACK_ICON,
        HIDE_ATTACK_ICON,
        HEROINE_ATTACK,
        HEROINE_ATTACK_GET_SCORE,
        HEROINE_ATTACK_OVER,
        SOILDER_RESET,
        RANKING,
        HEROINE_KNEEL,
        GET_WINNER,
        GET_ALL_WIN,
        FINAL_RESULT,
        END,
        RECOVERY = 17,

        WAITING_TUTORIAL_BUTTON_CLICK,
        WAITING_RESULT_BUTTON_CLICK,
        WAITING_SELECT_PLAYER_BTN,
        WAITING_SELECT_ATTACK_BTN,
        WAITING_PLAYER_DATA,
        WAITING_ATK_BTN_DATA,
        WAITING_RESULT_DATA,
        WAITING_SHOW,
    }

    /// <summary>
    /// Pairs a heroine index with her running total. GetRankTable swaps field values between
    /// instances, so an instance's playerInex is not fixed to one heroine.
    /// </summary>
    public class RankingData
    {
        public int playerInex;
        public int score;

        public RankingData(int _playerInex, int _score)
        {
            playerInex = _playerInex;
            score = _score;
        }
    }

    public enum GameStateRecovery
    {
        SELECT_PLAYER = 0,
        ENTER_FIGHT_CUT = 1,
    }

    /// <summary>
    /// When assigned, clicks are sent through HostSend with protocol id 1 and the round data comes
    /// back through ReceiveData. When null, the manager plays offline and computes everything
    /// locally.
    /// </summary>
    public delegate void HostProtocol(int nPrtID, Dictionary<int, NetData> Params);
    public static HostProtocol HostSend;

    #region Recovery static variables
    /// <summary>
    /// Per-line bet handed in by SetPerLineBet before the scene starts. The value -1 means none;
    /// FINAL_RESULT consumes it once and sets it back to -1.
    /// </summary>
    private static float s_fPerLineBet = -1;
    /// <summary>
    /// Result of SetResultScore in FINAL_RESULT, read back through GetBonusWin.
    /// </summary>
    private static float s_fBonusWin = 0;

    /// <summary>
    /// Recovery stores the received heroine index here. Start enters RECOVERY only when it is 0 or
    /// more, and the RECOVERY state sets it back to -1.
    /// </summary>
    private static int s_nState = -1;
    private static int s_playerIndex = -1;
    private static int s_leftRoundCount = 0;
    /// <summary>
    /// Round number pair from Recovery, with the first value already increased by one.
    /// </summary>
    private static int[] s_nRoundNumberAry = new int[2];
    /// <summary>
    /// Exactly four entries. The score loops in Recovery, SetAtkBtnData and SetResult index it by
    /// the incoming array's length, so those arrays must not have more than four entries.
    /// </summary>
    private static List<RankingData> s_playerScoreList = new List<RankingData>()
    {
        new RankingData(0,0),
        new RankingData(1,0),
        new RankingData(2,0),
        new RankingData(3,0),
    };
    #endregion

    private int m_playerCount = 0;
    private int m_atkBtnCount = 0;

    /// <summary>
    /// The first half holds the attack type behind each attack button, and the second half,
    /// starting at index m_atkBtnCount, holds that button's points. The 8 slots allow up to four
    /// buttons.
    /// </summary>
    private int[] m_nRoundDataAry = new int[8];
    /// <summary>
    /// The first half holds each heroine's attack type for the round and the second half her
    /// points, read at i + m_playerCount in SHOW_ATTACK_ICON. PlayAtkAnim plays the big attack for
    /// type 0.
    /// </summary>
    private int[] m_nAllPlayerRoundDataAry = new int[8];
	/// <summary>
	/// Round numbers last shown on the UI, set by SetRoundNumberData.
	/// </summary>
	private int[] m_nRoundNumberAry = new int[2];
    /// <summary>
    /// Attack button chosen this round; -1 until the first attack click.
    /// </summary>
    private int m_atkBtnIndex = -1;
    private int m_totalWin = 0;

	public Heroines_BG_PlayerManager _playerMgr;
	public Heroines_BG_UIManager _uiMgr;
	public Heroines_BG_EffectManager _effectMgr;
	public Heroines_BG_TimeData _timeData;

    /// <summary>
    /// _lastState lags _nowState by one Update, which is how Update detects a change and restarts
    /// the timer.
    /// </summary>
    private GameState _nowState = GameState.NONE;
    private GameState _lastState = GameState.NONE;

	/// <summary>
	/// Shown on the result table. It is replaced by a static bet from SetPerLineBet or by the value
	/// SetResult receives.
	/// </summary>
	public float PerLineBet = 0.1f;
	public float BonusBet = 1.0f;

	/// <summary>
	/// Result multiplier passed to SetResultScore. It is set by rank when offline and by SetResult
	/// when online.
	/// </summary>
	private int m_allWinN = 1;

	private Timer _statusTimer = new Timer();

	public UICamera _Camera;

    private GameManager _gameMgr;
    private SoundManager _soundMgr;
    private BgmManager _bgmMgr;

    /// <summary>
    /// Guards states whose entry work must run once even though Update revisits them every frame.
    /// Each such state clears the flag before it leaves.
    /// </summary>
    private bool m_updateFlag = false;
    private bool m_bIsSoundOn = true;
    /// <summary>
    /// Tracks the king's Y rotation, flipped between 0 and 180 while waiting for a button and
    /// during the attacks.
    /// </summary>
    private float m_kingRotationAngle_Y = 0.0f;

    #region debug flag
    public string ____________________________ = "____________________________";
    public bool m_isAutoPlay = false;
    #endregion

    public static void SetPerLineBet(float f)
    {
        s_fPerLineBet = f;
    }

    public static float GetBonusWin()
    {
        return s_fBonusWin;
    }

    public GameState BonusGameNowState
    {
        get { return _nowState; }
    }
    public GameState BonusGameLastState
    {
        get { return _lastState; }
    }

    public int LeftRoundCount
    {
        get { return s_leftRoundCount; }
    }

    public int ThisRoundPlayerIndex
    {
        get { return s_playerIndex; }
    }

    public int ThisRoundAtkIndex
    {
        get { return m_atkBtnIndex; }
    }

    /// <summary>
    /// Picks the heroine the king rewards. If the chosen heroine shares the top score she wins the
    /// tie; otherwise the lowest index among the top scorers wins. Example: with scores {800, 1200,
    /// 1200, 400}, choosing heroine 2 gives 2, while choosing heroine 0 gives 1.
    /// </summary>
    private int HighScorePlayerIndex
    {
        get
        {
            var queryWHighScore = from x in s_playerScoreList where x.score == HighScore select x;
            foreach(var x in queryWHighScore)
            {
                if(x.playerInex == ThisRoundPlayerIndex)
                    return ThisRoundPlayerIndex;
            }

            var query = from x in queryWHighScore orderby x.playerInex ascending select x;
            return query.First().playerInex;
        }
    }

    /// <summary>
    /// Largest score in s_playerScoreList. The list keeps its four entries, so First never meets an
    /// empty sequence.
    /// </summary>
    private int HighScore
    {
        get
        {
            var queryScore = from x in s_playerScoreList orderby x.score descending select x;
            return queryScore.First().score;
        }
    }

    /// <summary>
    /// Caches singletons and UI counts, and hooks the three click events that OnDisable later
    /// unhooks. It then hides the per-heroine score and rank UI and chooses between a fresh game
    /// and recovery.
    /// </summary>
    void Start()
    {
        _gameMgr = GameManager.Instance;
        _soundMgr = MonoSingleton<SoundManager>.Instance;
        _bgmMgr = MonoSingleton<BgmManager>.Instance;
        m_playerCount = _uiMgr.PlayerCount;
        m_atkBtnCount = _uiMgr.AttackBtnCount;

        Heroines_BG_PageComment.TableBtnClick += new Heroines_BG_PageComment.TableBtnClickEventHandler(TableOkBtnClick);
        _uiMgr.PlayerBtnClick += new Heroines_BG_UIManager.PlayerSelectBtnClickEventHandler(SelecPlayertBtnClick);
        _uiMgr.AttackBtnClick += new Heroines_BG_UIManager.AttackBtnClickEventHandler(AttackButtonClick);
        for (int i = 0; i < m_playerCount; i++)
        {
            _uiMgr.SetInforScore(i, 0.0f);
            _uiMgr.SetGameViewScoreActive(i, false);
            _uiMgr.SetPlayerSelectButtonActive(i, false);
            _uiMgr.SetRankUIAllClose(i);
        }
        _uiMgr.SetEndCutObjActive(false);
        _uiMgr.SetResultTableActive(false);

        // The round counter is set to the default before either branch, so a fresh game starts
        // with 5 rounds.
        s_leftRoundCount = DEFAULT_ROUND_COUNT;
        // Scores are cleared only for a fresh game. After Recovery they keep the restored totals.
        if (s_nState < 0)
        {
            for (int i = 0; i < s_playerScoreList.Count; i++)
            {
                s_playerScoreList[i].playerInex = i;
                s_playerScoreList[i].score = 0;
            }
        }

        InitRoundGame();
        // Fresh games start at INIT, while an s_nState of 0 or more set by Recovery jumps straight
        // to RECOVERY.
        NextState(s_nState < 0 ? GameState.INIT : GameState.RECOVERY);
    }

    /// <summary>
    /// Entry work for INIT. It fades in the entry table over TABLE_FADE_TIME, which is also how
    /// long INIT waits before moving to TUTORIAL.
    /// </summary>
    private void InitGame()
    {
        _uiMgr.SetWindowActive(true);
        _uiMgr.SetEnterTableFadeMode(true, _timeData.TABLE_FADE_TIME);
        _uiMgr.SetDarkScreenActive(Heroines_BG_DarkScreenType.RANK_LEVEL, false);
        _uiMgr.SetDarkScreenActive(Heroines_BG_DarkScreenType.PAY_TABLE_LEVEL, true);
        _uiMgr.SetDarkScreenActive(Heroines_BG_DarkScreenType.INFO_LEVEL, true);
        _uiMgr.SetStartCutObjActive(true);
        _uiMgr.PlayStartCut();
    }

    /// <summary>
    /// Returns heroines to idle and hides every attack button and its type icons. It runs at Start
    /// and again at each round through ResetRoundGame.
    /// </summary>
    private void InitRoundGame()
    {
        #region Stop All Heroine Animation
        for (int i = 0; i < m_playerCount; i++)
        {
            _playerMgr.StopPlayerAnim((Heroines_BG_Player)i);
        }
        #endregion

        for (int i = 0; i < m_atkBtnCount; i++)
        {
            _uiMgr.SetPlayerSelectBtnClickLight(i, global::UITweener.Style.Once, 0.0f, 0.0f, 0.0f);//程式要求:RESET
            _uiMgr.SetAttackBtnActive(i, false);
            _uiMgr.SetAttackTypeIconActive(i, Heroines_BG_AttackBtnSettingType.BIG_ATTACK, false);
            _uiMgr.SetAttackTypeIconActive(i, Heroines_BG_AttackBtnSettingType.NORMAL_ATTACK, false);
            _uiMgr.SetAttackTypeIconActive(i, Heroines_BG_AttackBtnSettingType.NORMAL_ATTACK_2, false);
            _uiMgr.SetAttackTypeIconActive(i, Heroines_BG_AttackBtnSettingType.NORMAL_ATTACK_3, false);
        }

        _playerMgr.PlayPlayerAnim("PINK_IDLE");
        _playerMgr.PlayPlayerAnim("GREEN_IDLE");
        _playerMgr.PlayPlayerAnim("YELLOW_IDLE");
        _playerMgr.PlayPlayerAnim("PURPLR_IDLE");
        _effectMgr.AtkEffectReset();
    }

    /// <summary>
    /// Per-round reset. Besides InitRoundGame, it faces the king forward, restores button colour
    /// and alpha, re-enables clicks and uses up one round.
    /// </summary>
    private void ResetRoundGame()
    {
        InitRoundGame();
        #region King Reset
        m_kingRotationAngle_Y = _playerMgr.SetPlayerRotaion_Y(Heroines_BG_Player.KING, 0.0f);
        #endregion

        for (int i = 0; i < m_atkBtnCount; i++)
        {
            _uiMgr.SetAttackTypeIconColorAll(Heroines_BG_AttackBtnSettingType.ALL, Color.white);//程式要求:RESET
            _uiMgr.SetAttackBtnAlpha(i, 1.0f, 1.0f, 0.0f, true);//程式要求:RESET
            _effectMgr.SetAtkBtnClickEffectActive(i, false);
        }
        // Clearing the click guard here lets the next attack press through, since the heroine
        // click left the guard set.
        m_btnClickFlag = false;

        #region GameInfor
        // The decrement happens at the start of each round's fight cut, so 0 marks the last round
        // for HEROINE_ATTACK and SOILDER_RESET.
        s_leftRoundCount--;
        #endregion
    }

    void Update()
    {
        #region sound switch
        // Mirrors GameManager's sound flag and forwards it to both sound managers, but only when
        // the flag changes rather than every frame.
        if (_gameMgr.m_bIsSoundOn != m_bIsSoundOn)
        {
            m_bIsSoundOn = GameManager.Instance.m_bIsSoundOn;
            MonoSingleton<SoundManager>.Instance.SetMute(m_bIsSoundOn);
            MonoSingleton<BgmManager>.Instance.SetMute(m_bIsSoundOn);
        }
        #endregion

        // NONE is the idle state: END sets it, and nothing below runs until NextState is called
        // again.
        if (_nowState == GameState.NONE) { return; }
        // Every state measures its wait from here, because the timer restarts on the first frame
        // after a change. Calling NextState with the current state does not restart it.
        if (_nowState != _lastState)
        {
            _lastState = _nowState;
            _statusTimer.Reset();
        }

        switch (_nowState)
        {
            case GameState.INIT:
                if (!m_updateFlag)
                {
                    m_updateFlag = true;
                    InitGame();
                }
                if (_statusTimer.IsAbove(_timeData.TABLE_FADE_TIME))
                {
                    NextState(GameState.TUTORIAL);
                    m_updateFlag = false;
                }
                break;

            case GameState.TUTORIAL:
                _uiMgr.SetStartCutObjActive(false);
                NextState(GameState.WAITING_TUTORIAL_BUTTON_CLICK);
                #region Bgm
                _bgmMgr.PlayBgm("bgm_select");
                #endregion
                break;

            case GameState.WAITING_TUTORIAL_BUTTON_CLICK:
                // Fires the ENTER table click by itself every frame. The click guard makes only
                // the first call count, and its delayed callback moves on to
                // WAITING_SELECT_PLAYER_BTN.
                TableOkBtnClick(this, new Heroines_BG_TableBtnClickArgs(Heroines_BG_TableType.ENTER));
                break;

            case GameState.WAITING_SELECT_PLAYER_BTN:
                // The auto-play debug flag picks a random heroine. Random.Range with int bounds
                // returns 0 to m_playerCount - 1.
                if (m_isAutoPlay)
                {
                    SelecPlayertBtnClick(this, new Heroines_BG_SelectBtnClickArgs(UnityEngine.Random.Range(0, m_playerCount)));
                }
                break;

            case GameState.WAITING_PLAYER_DATA:
                // SetSelectPlayerData raises this flag when the reply for the heroine choice
                // arrives. It is cleared here so the next wait starts fresh.
                if (m_isServerSendData)
                {
                    m_isServerSendData = false;
                    NextState(GameState.PLAYER_SELECT_OVER);
                }
                break;

            case GameState.PLAYER_SELECT_OVER:
                // The flag keeps the two nested delays from being scheduled again on later frames.
                // The inner callback clears it and moves to ENTER_FIGHT_CUT after about 0.1 s plus
                // SELECT_PLAYER_BTN_SHOW_TIME.
                if (!m_updateFlag)
                {
                    m_updateFlag = true;

                    StartCoroutine(HeroinesUtil.DelayedLambdaArg(0.1f, () =>
                    {
                        _soundMgr.PlaySound("GirlAll");
                        _uiMgr.SetPlayerSelectBtnClickLight(s_playerIndex, global::UITweener.Style.Once, 1.0f, 0.0f, 0.5f);
                        _uiMgr.SetPlayerBtnColorOnly(s_playerIndex, Color.white);

                        StartCoroutine(HeroinesUtil.DelayedLambdaArg(_timeData.SELECT_PLAYER_BTN_SHOW_TIME, () =>
                        {
                            for (int i = 0; i < m_playerCount; i++)
                            {
                                _uiMgr.SetPlayerSelectButtonPos(Heroines_BG_SelectBtnTweenType.MOVE_OUT_GAME_VIEW, i, _timeData.SELECT_PLAYER_BTN_TWN_POS_TIME);
                            }
                            _uiMgr.SetDarkScreen(Heroines_BG_DarkScreenType.PAY_TABLE_LEVEL, 1.0f, 0.0f, _timeData.DARK_SCREEN_FADE_TIME);
                            m_updateFlag = false;
                            NextState(GameState.ENTER_FIGHT_CUT);
                        }));
                    }));
                }
                break;

            case GameState.ENTER_FIGHT_CUT:
                // Every round, the first included, runs ResetRoundGame here, and that call
                // decrements s_leftRoundCount.
                if (_statusTimer.IsAbove(_timeData.TABLE_FADE_TIME))
                {
                    ResetRoundGame();
                    _playerMgr.PlayPlayerAnim("KING_TENSION");
                    PlayKingSoundA();
                    NextState(GameState.INITIAL_FIGHT_CUT);

                }
                #region Bgm
                // The switch from selection music to battle music is checked every frame but only
                // acts when it is needed.
                if (_bgmMgr.IsPlaying("bgm_select"))
                {
                    _bgmMgr.StopBgm("bgm_select");
                }
                if (!_bgmMgr.IsPlaying("bgm_battle"))
                {
                    _bgmMgr.PlayBgm("bgm_battle");
                }

                #endregion
                break;

            case GameState.INITIAL_FIGHT_CUT:
                if (_statusTimer.IsAbove(_timeData.FIGHT_CUT_DELAY_TIME))
                {
                    for (int i = 0; i < m_atkBtnCount; i++)
                    {
                        _uiMgr.SetAttackBtnActive(i, true);
                        _uiMgr.SetAttackBtnScale(i, _timeData.ATK_BTN_WAIT_SCALE_SPEED, true);
                    }
                    _uiMgr.SetDarkScreen(Heroines_BG_DarkScreenType.PAY_TABLE_LEVEL, 0.0f, 0.3f, _timeData.DARK_SCREEN_SHORT_FADE_TIME);

                    NextState(GameState.WAITING_SELECT_ATTACK_BTN);
                }
                break;

            case GameState.WAITING_SELECT_ATTACK_BTN:
                // In auto-play a random button is clicked every frame, and the click guard lets
                // only the first click through.
                if (m_isAutoPlay)
                {
                    AttackButtonClick(this, new Heroines_BG_SelectBtnClickArgs(UnityEngine.Random.Range(0, m_atkBtnCount)));
                }
                // Resetting the timer by hand repeats the king's tension animation every
                // KING_TENSTION_ANIM_DELAY_TIME. Each repeat flips him between 0 and 180 degrees
                // until a button is chosen.
                if (_statusTimer.IsAbove(_timeData.KING_TENSTION_ANIM_DELAY_TIME))
                {
                    _statusTimer.Reset();
                    _playerMgr.PlayPlayerAnim("KING_TENSION");
                    m_kingRotationAngle_Y = m_kingRotationAngle_Y == 0.0f ? 180 : 0;

                    #region King Angle
                    m_kingRotationAngle_Y = _playerMgr.SetPlayerRotaion_Y(Heroines_BG_Player.KING, m_kingRotationAngle_Y);
                    #endregion
                }
                break;

            case GameState.WAITING_ATK_BTN_DATA:
                if (m_isServerSendData)
                {
                    m_isServerSendData = false;
                    NextState(GameState.SHOW_ATTACK_ICON);
                }
                break;

            case GameState.SHOW_ATTACK_ICON:
                // Scoring and the icon reveal must run only once per round, so m_updateFlag guards
                // them across frames.
                if (!m_updateFlag)
                {
                    #region Score
                    m_updateFlag = true;
                    for (int i = 0; i < m_playerCount; i++)
                    {
                        // Offline, the round's points are added to the running totals here.
                        // Online, SetAtkBtnData has already copied in the server's totals.
                        if (HostSend == null)
                        {
                            SetTotalScore(i, m_nAllPlayerRoundDataAry[i + m_playerCount]);
                        }
                        _uiMgr.SetGameViewScore(i, m_nAllPlayerRoundDataAry[i + m_playerCount]);
                    }
                    #endregion

                    _uiMgr.SetAttackBtnClickAnim(ThisRoundAtkIndex, false);
                    _uiMgr.SetAttackBtnAlpha(ThisRoundAtkIndex, 1.0f, 0.0f, _timeData.ATTACK_BTN_FADE_OUT_TIME, true);

                    for (int i = 0; i < m_atkBtnCount; i++)
                    {
                        _uiMgr.SetAttackTypeIconActive(i, (Heroines_BG_AttackBtnSettingType)m_nRoundDataAry[i], true);
                    }
                    #region Soldiers Got Hurt SE
                    // Type 0 on the chosen button selects the big-attack sound. Offline,
                    // RoundDataGenerator pairs type 0 with 1000 points.
                    if (m_nRoundDataAry[ThisRoundAtkIndex] == 0)
                    {
                        _soundMgr.PlaySound("GetBigAttack");
                    }
                    else
                    {
                        _soundMgr.PlaySound("GetSmallAttack");
                    }
                    #endregion
                }
                // After the chosen button's fade plus an extra delay, every other button is greyed
                // and faded, so only the pick stays lit.
                if (_statusTimer.IsAbove(_timeData.ATTACK_BTN_FADE_OUT_TIME + _timeData.ATTACK_BTN_OTHER_FADE_OUT_DELAY_TIME))
                {
                    for (int i = 0; i < m_atkBtnCount; i++)
                    {
                        if (i == ThisRoundAtkIndex) { continue; }
                        _uiMgr.SetAttackBtnColor(i, Heroines_BG_AttackBtnSettingType.BIG_ATTACK, Color.gray);
                        _uiMgr.SetAttackBtnColor(i, Heroines_BG_AttackBtnSettingType.NORMAL_ATTACK, Color.gray);
                        _uiMgr.SetAttackBtnColor(i, Heroines_BG_AttackBtnSettingType.NORMAL_ATTACK_2, Color.gray);
                        _uiMgr.SetAttackBtnColor(i, Heroines_BG_AttackBtnSettingType.NORMAL_ATTACK_3, Color.gray);
                        _uiMgr.SetAttackBtnAlpha(i, 1.0f, 0.0f, _timeData.ATTACK_BTN_FADE_OUT_TIME, true);
                    }
                    m_updateFlag = false;
                    NextState(GameState.HIDE_ATTACK_ICON);
                }
                break;

            case GameState.HIDE_ATTACK_ICON:
                // Hides the revealed icons and buttons, lifts the dim screen, faces the king
                // forward and re-enables clicks before the heroines attack.
                if (_statusTimer.IsAbove(_timeData.ATTACK_BTN_SHOW_OTHER_TYPE_TIME))
                {
                    for (int i = 0; i < m_atkBtnCount; i++)
                    {
                        _uiMgr.SetAttackTypeIconActive(i, (Heroines_BG_AttackBtnSettingType)m_nRoundDataAry[i], false);
                        _uiMgr.SetAttackBtnActive(i, false);
                    }
                    _uiMgr.SetDarkScreen(Heroines_BG_DarkScreenType.PAY_TABLE_LEVEL, 0.3f, 0.0f, _timeData.DARK_SCREEN_SHORT_FADE_TIME);
                    #region King Angle
                    m_kingRotationAngle_Y = _playerMgr.SetPlayerRotaion_Y(Heroines_BG_Player.KING, 0.0f);
                    #endregion
                    NextState(GameState.HEROINE_ATTACK);
                    m_btnClickFlag = false;
                }
                break;

            case GameState.HEROINE_ATTACK:
                // HEROINE_ATTACK and HEROINE_ATTACK_GET_SCORE alternate once per heroine, with
                // m_updateCounter as the heroine index.
                if (_statusTimer.IsAbove(_timeData.ATTACK_SOLDIERS_DELAY_TIME))
                {
                    PlayAtkAnim(m_updateCounter);
                    // Soldier values in Heroines_BG_Player are reached by adding 5 to the heroine
                    // index, and the exiting soldiers by adding 9.
                    var soldierPos = (Heroines_BG_Player)(m_updateCounter + 5);
                    _playerMgr.PlaySodiersAnim_GET_HURT(soldierPos, _timeData.SOLDIERS_GOT_HURT_TIME);

                    _uiMgr.SetGameViewScoreActive(m_updateCounter, true);
                    _uiMgr.SetInforScore(m_updateCounter, s_playerScoreList[m_updateCounter].score);
                    // On the last round the other soldiers leave the scene instead of staying for
                    // another round.
                    if(s_leftRoundCount == 0)
                    {
                        _playerMgr.PlayOtherSodiersAnim_EXIT_SCENE((Heroines_BG_Player)(9 + m_updateCounter), _timeData.SOLDIERS_RESET_FADE_IN_TIME);
                    }

                    m_updateCounter++;

                    #region King Angle
                    m_kingRotationAngle_Y = m_kingRotationAngle_Y == 0.0f ? 180 : 0;
                    _playerMgr.SetPlayerRotaion_Y(Heroines_BG_Player.KING, m_kingRotationAngle_Y);
                    #endregion

                    // PlayAtkAnim switches to WAITING_SHOW for the last heroine, but this call
                    // runs after it, so the state still becomes HEROINE_ATTACK_GET_SCORE.
                    NextState(GameState.HEROINE_ATTACK_GET_SCORE);
                }
                break;

            case GameState.HEROINE_ATTACK_GET_SCORE:
                if (_statusTimer.IsAbove(_timeData.ATTACK_SOLDIERS_SCORE_SHOW_TIME))
                {
                    // Hides the score popup of the heroine who just attacked, because
                    // m_updateCounter already points one past her.
                    if (m_updateCounter > 0)
                    {
                        _uiMgr.SetGameViewScoreActive(m_updateCounter - 1, false);
                    }
                    // Once every heroine has attacked, the counter goes back to 0 for the next
                    // round.
                    if (m_updateCounter == m_playerCount)
                    {
                        m_updateCounter = 0;
                        NextState(GameState.HEROINE_ATTACK_OVER);
                    }
                    else
                    {
                        NextState(GameState.HEROINE_ATTACK);
                    }
                }
                break;

            case GameState.HEROINE_ATTACK_OVER:
                if (_statusTimer.IsAbove(_timeData.ATTACK_OVER_TO_RESET_TIME))
                {
                    _playerMgr.PlayPlayerAnim("KING_LAUGH");
                    // On the last round, PlayKingSoundB also sets SOLDIERS_RESET_DELAY_TIME to
                    // zero, so SOILDER_RESET continues without waiting.
                    PlayKingSoundB();
                    _playerMgr.PlayPlayerAnim("PINK_IDLE");
                    _playerMgr.PlayPlayerAnim("GREEN_IDLE");
                    _playerMgr.PlayPlayerAnim("YELLOW_IDLE");
                    _playerMgr.PlayPlayerAnim("PURPLR_IDLE");
                    NextState(GameState.SOILDER_RESET);
                }
                break;

            case GameState.SOILDER_RESET:
                if (_statusTimer.IsAbove(_timeData.SOLDIERS_RESET_DELAY_TIME))
                {
                    var playerEnterTime = _timeData.SOLDIERS_RESET_FADE_IN_TIME;

                    // With rounds left, the soldiers re-enter and the loop returns to
                    // ENTER_FIGHT_CUT. At 0 the game goes to the reward sequence instead.
                    if (s_leftRoundCount == 0)
                    {
                        NextState(GameState.HEROINE_KNEEL);
                        _bgmMgr.StopBgm("bgm_battle");
                        _bgmMgr.PlayBgm("bgm_reward");
                    }
                    else
                    {
                        _playerMgr.PlaySodiersAnim_ENTER_SCENE(Heroines_BG_Player.SOLDIERS_LOWER_RIGHT, playerEnterTime);
                        _playerMgr.PlaySodiersAnim_ENTER_SCENE(Heroines_BG_Player.SOLDIERS_LOWER_LEFT, playerEnterTime);
                        _playerMgr.PlaySodiersAnim_ENTER_SCENE(Heroines_BG_Player.SOLDIERS_UPPER_RIGHT, playerEnterTime);
                        _playerMgr.PlaySodiersAnim_ENTER_SCENE(Heroines_BG_Player.SOLDIERS_UPPER_LEFT, playerEnterTime);
                        _uiMgr.ChangeRoundNumber();
                        NextState(GameState.ENTER_FIGHT_CUT);
                    }
                }
                break;

            case GameState.HEROINE_KNEEL:
                if (_statusTimer.IsAbove(_timeData.SOLDIERS_RESET_FADE_IN_TIME))
                {
                    #region Heroine Kneel SE
                    _soundMgr.PlaySound("FinishDown");
                    #endregion
                    _playerMgr.PlayPlayerAnim("PINK_GET_REWARD");
                    _playerMgr.PlayPlayerAnim("GREEN_GET_REWARD");
                    _playerMgr.PlayPlayerAnim("YELLOW_GET_REWARD");
                    _playerMgr.PlayPlayerAnim("PURPLE_GET_REWARD");
                    _uiMgr.DisappearRoundNumber();
                    NextState(GameState.GET_WINNER);
                }
                break;

            case GameState.GET_WINNER:
                if (_statusTimer.IsAbove(_timeData.READY_TO_GET_REWARD_TIME))
                {
                    #region King Reward SE
                    _soundMgr.PlaySound("KingReward");
                    #endregion

                    #region King Reward
                    // For heroines 0 and 2 the king turns to 180 degrees first, then plays the
                    // lower or upper reward animation. An index outside 0 to 3 does nothing.
                    switch (HighScorePlayerIndex)
                    {
                        case 0:
                            m_kingRotationAngle_Y = _playerMgr.SetPlayerRotaion_Y(Heroines_BG_Player.KING, 180.0f);
                            _playerMgr.PlayPlayerAnim("KING_REWARD_LOWER");
                            break;
                        case 1:
                            _playerMgr.PlayPlayerAnim("KING_REWARD_LOWER");
                            break;
                        case 2:
                            m_kingRotationAngle_Y = _playerMgr.SetPlayerRotaion_Y(Heroines_BG_Player.KING, 180.0f);
                            _playerMgr.PlayPlayerAnim("KING_REWARD_UPPER");
                            break;
                        case 3:
                            _playerMgr.PlayPlayerAnim("KING_REWARD_UPPER");
                            break;
                    }
                    #endregion

                    NextState(GameState.RANKING);
                }
                break;

            case GameState.RANKING:
                if (_statusTimer.IsAbove(_timeData.REWARD_TIME))
                {
                    #region Move Rank UI SE
                    _soundMgr.PlaySound("ScoreMove");
                    #endregion

                    _uiMgr.SetDarkScreenActive(Heroines_BG_DarkScreenType.RANK_LEVEL, true);
                    _uiMgr.SetDarkScreen(Heroines_BG_DarkScreenType.RANK_LEVEL, 0.0f, 0.7f, _timeData.DARK_SCREEN_SHORT_FADE_TIME);

                    #region Rank UI
                    // GetRankTable also sets m_thisRoundPlayerRank, which FINAL_RESULT reads next.
                    var rankTable = GetRankTable();
                    for (int i = 0; i < m_playerCount; i++)
                    {
                        // rankTable[i] is the index of the heroine at rank i.
                        _uiMgr.PlayRankUIMove(rankTable[i], i);
                    }
                    #endregion
                    
                    NextState(GameState.FINAL_RESULT);
                }
                break;

            case GameState.FINAL_RESULT:
                if (_statusTimer.IsAbove(_timeData.RANKING_SHOW_TIME))
                {
                    _uiMgr.SetEnterTableActive(false);
                    _uiMgr.SetResultTableActive(true);
                    _uiMgr.SetResultTableFadeMode(true, _timeData.TABLE_FADE_TIME);
                    _uiMgr.SetDarkScreenActive(Heroines_BG_DarkScreenType.INFO_LEVEL, true);

                    // A bet handed in by SetPerLineBet overrides PerLineBet once and is then
                    // marked as used with -1.
                    if (s_fPerLineBet >= 0) {
                        this.PerLineBet = s_fPerLineBet;
                        s_fPerLineBet = -1;
                    }
                    _uiMgr.SetResultPerLineBet(this.PerLineBet);

					// Offline, the multiplier follows the chosen heroine's rank and the win is her
					// total. For example, rank 1 with 1800 points gives 1800 and multiplier 2.
					// Online, both values come from SetResult.
					if( HostSend == null )
					{
						switch (m_thisRoundPlayerRank)
						{
							case 0:
								m_allWinN = DEFAULT_ALL_WIN_N_1ST;
								break;
							case 1:
								m_allWinN = DEFAULT_ALL_WIN_N_2ND;
								break;
							default:
								m_allWinN = 1;
								break;
						}

                        m_totalWin = s_playerScoreList.First(x => x.playerInex == ThisRoundPlayerIndex).score;
                    }

                    #region Show Reward Setting
                    s_fBonusWin = _uiMgr.SetResultScore(m_totalWin, m_allWinN);
                    #endregion

                    NextState(GameState.WAITING_RESULT_BUTTON_CLICK);
                }
                break;

            case GameState.END:
                // END switches to NONE, which stops Update. The scene change comes from the
                // delayed callback of the RESULT click.
                _nowState = GameState.NONE;
                _lastState = GameState.NONE;
                break;

            case GameState.RECOVERY:
                {
                    // Rebuilds the round from the restored static data. It resets visuals, shows
                    // the stored round numbers and scores, clears s_nState so the next Start is a
                    // fresh game, and then starts the fight cut.
                    ResetRoundGame();

                    SetRoundNumberData(s_nRoundNumberAry);

                    _uiMgr.SetStartCutObjActive(false);
                    _uiMgr.SetEndCutObjActive(false);
                    _uiMgr.SetEnterTableActive(false);
                    _uiMgr.SetResultTableActive(false);
                    _uiMgr.SetRoundNumber(m_nRoundNumberAry[0], m_nRoundNumberAry[1]);
                    _uiMgr.SetDarkScreen(Heroines_BG_DarkScreenType.PAY_TABLE_LEVEL, 1.0f, 0.0f, _timeData.DARK_SCREEN_FADE_TIME);
                    s_nState = -1;
                    _uiMgr.SetInforName(s_playerIndex);
                    for(int i = 0; i < s_playerScoreList.Count; i++)
                    {
                        _uiMgr.SetInforScore(i, s_playerScoreList[i].score);
                    }

                    // With both states set to NONE, the next frame still sees a change and
                    // restarts the timer for ENTER_FIGHT_CUT.
                    _nowState = GameState.NONE;
                    _lastState = GameState.NONE;
                    NextState(GameState.ENTER_FIGHT_CUT);
                }
                break;

            case GameState.WAITING_SHOW:
                break;
        }
    }

    /// <summary>
    /// Plays one heroine's attack. Type 0 in m_nAllPlayerRoundDataAry gets her big attack
    /// animation, sound and effect, then returns her to idle after ATTACK_BIG_TO_IDLE_TIME; any
    /// other type plays the normal attack. Indexes 0 to 3 map to pink, green, yellow and purple.
    /// </summary>
    private void PlayAtkAnim(int _index)
    {
        if (m_nAllPlayerRoundDataAry[_index] == 0)
        {
            string atkAnimID = "PINK_ATK_BIG";
            string idleAnimId = "PINK_ATK_BIG";
            switch (_index)
            {
                case 0:
                    atkAnimID = "PINK_ATK_BIG";
                    #region Attack Big SE
                    _soundMgr.PlaySound("RAttackBig");
                    #endregion
                    idleAnimId = "PINK_IDLE";

                    break;
                case 1:
                    atkAnimID = "GREEN_ATK_BIG";
                    #region Attack Big SE
                    _soundMgr.PlaySound("GAttackBig");
                    #endregion
                    idleAnimId = "GREEN_IDLE";
                    break;
                case 2:
                    atkAnimID = "YELLOW_ATK_BIG";
                    #region Attack Big SE
                    _soundMgr.PlaySound("YAttackBig");
                    #endregion
                    idleAnimId = "YELLOW_IDLE";
                    break;
                case 3:
                    atkAnimID = "PURPLR_ATK_BIG";
                    #region Attack Big SE
                    _soundMgr.PlaySound("PAttackBig");
                    #endregion
                    idleAnimId = "PURPLR_IDLE";
                    break;
            }
            _playerMgr.PlayPlayerAnim(atkAnimID);
            _effectMgr.PlayAtkEffect(_index, Heroines_BG_AttackBtnType.BIG_ATTACK);

            StartCoroutine(HeroinesUtil.DelayedLambdaArg(_timeData.ATTACK_BIG_TO_IDLE_TIME, () =>
            {
                _playerMgr.PlayPlayerAnim(idleAnimId);
            }));
        }
        else
        {
            _playerMgr.PlayNormalAtkAnim((Heroines_BG_Player)_index);
            _effectMgr.PlayAtkEffect(_index, Heroines_BG_AttackBtnType.NORMAL_ATTACK);
        }

        // For the last heroine it clears m_updateFlag and sets WAITING_SHOW, and the caller then
        // overwrites that state.
        if (_index == m_playerCount - 1)
        {
            m_updateFlag = false;
            NextState(GameState.WAITING_SHOW);
        }
    }

    /// <summary>
    /// Only records the new state. The timer restart and the new state's work happen on the next
    /// Update.
    /// </summary>
    private void NextState(GameState state)
    {
        _nowState = state;
    }


    /// <summary>
    /// Sorts s_playerScoreList itself by descending score and moves the chosen heroine ahead of
    /// anyone she ties with. It records her rank in m_thisRoundPlayerRank and returns heroine
    /// indexes in rank order. Example: scores {500, 900, 500, 200} with heroine 2 chosen give {1,
    /// 2, 0, 3} and rank 1.
    /// </summary>
    private int[] GetRankTable()
    {
        for(int i = 0; i < s_playerScoreList.Count; i++)
        {
            Debug.Log($"~~~~~~~~~~~~~~~~s_playerScoreList[{i}] = {s_playerScoreList[i].score}", Debug.PrintLevel.all);
        }

        // rankData is the same list, not a copy, so the static score list stays reordered after
        // this call.
        var rankData = s_playerScoreList;
        var rankAry = new int[m_playerCount];
        int counter = 0;
        // OrderBy buffers the list when the foreach starts, so writing elements back into the list
        // during the loop does not disturb the order. OrderBy is stable, so tied entries keep
        // their previous order.
        var tmp = from x in rankData orderby x.score descending select x;
        foreach(var x in tmp)
        {
            rankData[counter] = x;
            counter++;
        }
        // Swaps field values rather than list elements. Repeating the pass Count - 1 times lets
        // the chosen heroine climb past every entry she ties with.
        for(int i = 0; i < rankData.Count - 1; i++)
        {
            for(int j = 0; j < rankData.Count - 1; j++)
            {
                if(rankData[j].score == rankData[j + 1].score && 
                   rankData[j + 1].playerInex == ThisRoundPlayerIndex)
                {
                    int tempScore = rankData[j].score;
                    int tempPlayerIndex = rankData[j].playerInex;
                    rankData[j].score = rankData[j + 1].score;
                    rankData[j].playerInex = rankData[j + 1].playerInex;
                    rankData[j + 1].score = tempScore;
                    rankData[j + 1].playerInex = tempPlayerIndex;
                }
            }
        }


        counter = 0;
        foreach(var x in rankData)
        {
            if(x.playerInex == ThisRoundPlayerIndex)
            {
                m_thisRoundPlayerRank = counter;
            }
            rankAry[counter] = x.playerInex;
            counter++;
        }

		for( int i = 0; i < rankAry.Length; i ++ )
			Debug.Log($"~~~~~~~~~~~~~~~~rankAry[{i}] = {rankAry[i]}", Debug.PrintLevel.all);

		return rankAry;

    }

    /// <summary>
    /// Adds to a heroine's running total, ignoring any index outside the four entries.
    /// </summary>
    private void SetTotalScore(int _index, int _score)
    {
        if (_index < 0 || _index >= s_playerScoreList.Count)
        {
            return;
        }
        s_playerScoreList[_index].score += _score;
    }

    /// <summary>
    /// Handles the two table buttons, and the click guard drops repeats until a delayed callback
    /// clears it. ENTER shows the heroine buttons after SELECT_PLAYER_BTN_SHOW_DELAY_TIME. RESULT
    /// closes the result table, plays the end cut, stops the state machine and, after
    /// BACK_TO_GAME_TIME, asks GameManager to load the main scene.
    /// </summary>
    public void TableOkBtnClick(object sender, Heroines_BG_TableBtnClickArgs args)
    {
        if (m_btnClickFlag) return;
        m_btnClickFlag = true;
        switch (args.Type)
        {
            case Heroines_BG_TableType.ENTER:
                StartCoroutine(HeroinesUtil.DelayedLambdaArg(_timeData.SELECT_PLAYER_BTN_SHOW_DELAY_TIME, () =>
                {
                    m_btnClickFlag = false;
                    for (int i = 0; i < m_playerCount; i++)
                    {
                        _uiMgr.SetPlayerSelectButtonActive(i, true);
                        _uiMgr.SetPlayerSelectButtonPos(Heroines_BG_SelectBtnTweenType.MOVE_TO_GAME_VIEW, i, _timeData.SELECT_PLAYER_BTN_TWN_POS_TIME);
                    }
                    NextState(GameState.WAITING_SELECT_PLAYER_BTN);
                    _uiMgr.SetDarkScreenActive(Heroines_BG_DarkScreenType.INFO_LEVEL, false);
                }));
                break;

            case Heroines_BG_TableType.RESULT:
                _uiMgr.SetResultTableFadeMode(false, _timeData.TABLE_FADE_TIME);
                _uiMgr.SetEndCutObjActive(true);
                _uiMgr.PlayEndCut();
                NextState(GameState.END);
				StartCoroutine(HeroinesUtil.DelayedLambdaArg(_timeData.BACK_TO_GAME_TIME, () =>
				{
                    m_btnClickFlag = false;
                    _gameMgr.LoadPassSceneForBonusToMain();
				}));
                break;
        }
    }

    /// <summary>
    /// All three click handlers share this guard, so one press blocks the others until the flow
    /// clears it.
    /// </summary>
    private bool m_btnClickFlag = false;
    /// <summary>
    /// The guard stays set until ResetRoundGame runs in ENTER_FIGHT_CUT, so no attack click counts
    /// before the fight cut. Offline the choice takes effect at once; online the index goes out
    /// through HostSend and the state waits for SetSelectPlayerData.
    /// </summary>
    public void SelecPlayertBtnClick(object sender, Heroines_BG_SelectBtnClickArgs args)
    {
        if (m_btnClickFlag) return;
        m_btnClickFlag = true;

        s_playerIndex = args.Index;

        _uiMgr.SetPlayerSelectBtnClickLight(s_playerIndex, global::UITweener.Style.PingPong, 0.0f, 1.0f, 0.1f);
        _uiMgr.SetInforName(s_playerIndex);

        if (HostSend == null)
        {
            NextState(GameState.PLAYER_SELECT_OVER);
        }
        else
        {
            HostSend.Invoke(1, SetProtocol(s_playerIndex));
            NextState(GameState.WAITING_PLAYER_DATA);
        }

        MonoSingleton<SoundManager>.Instance.PlaySound("SelectBtnClick");//程式要求:個體選單音效
    }

    /// <summary>
    /// Records the chosen button, starts its click animation and effect, and stops the button
    /// scaling. It then hands off to AssignRoundData, which decides the next state.
    /// </summary>
    public void AttackButtonClick(object sender, Heroines_BG_SelectBtnClickArgs args)
    {
        if (m_btnClickFlag) return;
        m_btnClickFlag = true;

        var index = args.Index;
        m_atkBtnIndex = index;

        _uiMgr.SetAttackBtnClickAnim(index, true);

        _effectMgr.SetAtkBtnClickEffectActive(index, true);

        for (int i = 0; i < m_playerCount; i++)
        {
            _uiMgr.SetAttackBtnScale(i, 1.0f, false);
        }
        AssignRoundData();

        MonoSingleton<SoundManager>.Instance.PlaySound("SelectattBtnClick");//程式要求:個體選單音效
    }

    /// <summary>
    /// Offline, the round is generated at once; online, the choice is sent and the state waits for
    /// SetAtkBtnData. Both paths return true.
    /// </summary>
    private bool AssignRoundData()
    {
        if (HostSend == null)
        {
            return RoundDataGenerator();
        }
        return RoundDataByServer();
    }

    private bool RoundDataByServer()
    {
        HostSend.Invoke(1, SetProtocol(m_atkBtnIndex));
        NextState(GameState.WAITING_ATK_BTN_DATA);
        return true;
    }

    #region King Sound
    /// <summary>
    /// Plays one of four king clips at random at each fight cut.
    /// </summary>
    private void PlayKingSoundA()
    {
        var soundsA = UnityEngine.Random.Range(0, KING_SOUNDSA);
        switch (soundsA)
        {
            case 0:
                _soundMgr.PlaySound("KingA1");
                break;
            case 1:
                _soundMgr.PlaySound("KingA2");
                break;
            case 2:
                _soundMgr.PlaySound("KingA3");
                break;
            case 3:
                _soundMgr.PlaySound("KingA4");
                break;
        }
    }

    private void PlayKingSoundB()
    {
        var soundsB = UnityEngine.Random.Range(0, KING_SOUNDSB);
        switch (soundsB)
        {
            case 0:
                _soundMgr.PlaySound("KingB1");
                break;
            case 1:
                _soundMgr.PlaySound("KingB2");
                break;
            case 2:
                _soundMgr.PlaySound("KingB3");
                break;
        }

        // Changes the shared _timeData value, so on the final round SOILDER_RESET fires on its
        // first frame.
        if (s_leftRoundCount == 0)
        {
            _timeData.SOLDIERS_RESET_DELAY_TIME = 0.0f;
        }
    }
    #endregion

    /// <summary>
    /// Shuffles the button slots and gives each button an attack type with its paired points. It
    /// copies that layout to every heroine, then gives the chosen heroine the chosen button's type
    /// and points. Example with four buttons: shuffle {2,0,3,1} gives types {3,1,0,2} and points
    /// {600,200,1000,400}, so heroine 1 picking button 2 gets type 0 and 1000. SHOW_ATTACK_ICON
    /// follows after ATTACK_BTN_CLICK_DEBUG_DELAY_TIME.
    /// </summary>
    private bool RoundDataGenerator()
    {
        int[] attackTypeAry = new int[] { 1, 2, 3, 0 };
        int[] scoreAry = new int[] { 200, 400, 600, 1000 };
        List<int> indexList = new List<int>();
        // Reseeds Unity's random generator from the hash of a new GUID before drawing.
        global::UnityEngine.Random.seed = System.Guid.NewGuid().GetHashCode();
        for (int i = 0; i < m_atkBtnCount; i++)
        {
            int randNum;
            // Draws again until it finds an unused slot, which yields a permutation of 0 to
            // m_atkBtnCount - 1. The tables hold four entries, so there can be at most four
            // buttons.
            do
            {
                randNum = UnityEngine.Random.Range(0, m_atkBtnCount);
            } while (indexList.IndexOf(randNum) != -1);
            indexList.Add(randNum);
        }

        for (int i = 0; i < m_atkBtnCount; i++)
        {
            m_nRoundDataAry[i] = attackTypeAry[indexList[i]];
            m_nAllPlayerRoundDataAry[i] = attackTypeAry[indexList[i]];
        }
        for (int i = m_atkBtnCount; i < m_atkBtnCount + m_atkBtnCount; i++)
        {
            m_nRoundDataAry[i] = scoreAry[indexList[i - m_atkBtnCount]];
            m_nAllPlayerRoundDataAry[i] = scoreAry[indexList[i - m_atkBtnCount]];
        }

        // Every other heroine keeps the type and points of the button that has her own index.
        m_nAllPlayerRoundDataAry[ThisRoundPlayerIndex] = m_nRoundDataAry[ThisRoundAtkIndex];
        m_nAllPlayerRoundDataAry[ThisRoundPlayerIndex + m_atkBtnCount] = m_nRoundDataAry[ThisRoundAtkIndex + m_atkBtnCount];

        StartCoroutine(HeroinesUtil.DelayedLambdaArg(_timeData.ATTACK_BTN_CLICK_DEBUG_DELAY_TIME, () =>
        {
            NextState(GameState.SHOW_ATTACK_ICON);
        }));
        return true;
    }

    /// <summary>
    /// Removes the handlers added in Start. Removing through a new delegate instance works because
    /// delegate removal compares target and method.
    /// </summary>
    void OnDisable()
    {
        Heroines_BG_PageComment.TableBtnClick -= new Heroines_BG_PageComment.TableBtnClickEventHandler(TableOkBtnClick);
        _uiMgr.PlayerBtnClick -= new Heroines_BG_UIManager.PlayerSelectBtnClickEventHandler(SelecPlayertBtnClick);
        _uiMgr.AttackBtnClick -= new Heroines_BG_UIManager.AttackBtnClickEventHandler(AttackButtonClick);
    }

    /// <summary>
    /// Turns the UI camera's mouse and touch input on or off together.
    /// </summary>
    private void SetTouchable(bool canTouch)
    {
        _Camera.useMouse = canTouch;
        _Camera.useTouch = canTouch;
    }

    #region RestKit
    /// <summary>
    /// Dispatches a reply by protocol id: 5 is the heroine choice, 2 attack data, 3 recovery and 4
    /// the result, while 1 goes to SetData and 0 does nothing. Params are read by key from 0 and
    /// cast directly, so a missing key throws KeyNotFoundException and a wrong type throws
    /// InvalidCastException.
    /// </summary>
    public void ReceiveData(int nPrtID, Dictionary<int, object> Params)
    {
        switch (nPrtID)
        {
            case 0:
                break;

            case 1:
                SetData((int)Params[0]);
                break;

            case 5:
                SetSelectPlayerData((int)Params[0],
                                    (int)Params[1]);
                break;

            case 2:
                SetAtkBtnData((int)Params[0],
                              (int)Params[1],
                              (int[])Params[2],
                              (int[])Params[3],
                              (int[])Params[4],
                              (int[])Params[5]);
                break;
            case 3:
                Recovery((int)Params[0],
                         (int)Params[1],
                         (int[])Params[2],
                         (int[])Params[3]);
                break;
            case 4:
                SetResult((int)Params[0],
                          (int)Params[1],
                          (int[])Params[2],
                          (int[])Params[3],
                          (int[])Params[4],
                          (int)Params[5],
                          (int)Params[6],
                          (float)Params[7],
                          (int[])Params[8]);
                break;
        }
    }

    #region Recv
    /// <summary>
    /// Accepts protocol 1 and ignores its value.
    /// </summary>
    public void SetData(int nValue)
    {

    }

    /// <summary>
    /// Stores the server's round count and heroine, then raises m_isServerSendData for
    /// WAITING_PLAYER_DATA to pick up.
    /// </summary>
    public void SetSelectPlayerData(int _leftRoundCount, int _playerIndex)
    {
        s_leftRoundCount = _leftRoundCount;
        s_playerIndex = _playerIndex;

        m_isServerSendData = true;
        Debug.Log($"%%%%%%%%%%% _playerIndex = {_playerIndex}", Debug.PrintLevel.all);
    }

    /// <summary>
    /// Copies the server's button and per-heroine arrays, score totals and round numbers, then
    /// raises m_isServerSendData so WAITING_ATK_BTN_DATA continues. Arrays longer than 8 entries,
    /// or a score array longer than 4, make the copy throw IndexOutOfRangeException.
    /// </summary>
    public void SetAtkBtnData(int _leftRoundCount, int _playerIndex, int[] _atkBtnData, int[] _playerAtkData, int[] _playerScoreData, int[] _roundData)
    {
        s_leftRoundCount = _leftRoundCount;
        s_playerIndex = _playerIndex;
        for(int i = 0; i < _atkBtnData.Length; i++)
        {
            m_nRoundDataAry[i] = _atkBtnData[i];
        }
        for(int i = 0; i < _playerAtkData.Length; i++)
        {
            m_nAllPlayerRoundDataAry[i] = _playerAtkData[i];
        }
        for(int i = 0; i < _playerScoreData.Length; i++)
        {
            s_playerScoreList[i].playerInex = i;
            s_playerScoreList[i].score = _playerScoreData[i];
        }
        SetRoundNumberData(_roundData);

        m_isServerSendData = true;
    }

    /// <summary>
    /// Static entry point that unpacks a params dictionary in the same key order as protocol 3.
    /// </summary>
    public static void Recovery(Dictionary<int,object> Params)
    {
        Debug.Log("%%%%%%%%%%%" + Params.Count, Debug.PrintLevel.all);
        Recovery((int)Params[0],
                 (int)Params[1],
                 (int[])Params[2],
                 (int[])Params[3]);
    }

    /// <summary>
    /// Fills the static state before the scene starts. The heroine index doubles as the recovery
    /// marker, so a negative index leaves s_playerIndex unchanged and makes Start begin a fresh
    /// game. _roundData needs at least two entries.
    /// </summary>
    public static void Recovery(int _leftRoundCount, int _playerIndex, int[] _playerScoreData, int[] _roundData)
    {
        s_leftRoundCount = _leftRoundCount;
        if (_playerIndex >= 0)
        {
            s_playerIndex = _playerIndex;
        }
        s_nState = _playerIndex;
        
        for (int i = 0; i < _playerScoreData.Length; i++)
        {
            s_playerScoreList[i].playerInex = i;
            s_playerScoreList[i].score = _playerScoreData[i];
        }
        // The first round number is stored one higher than received, and RECOVERY shows it as
        // stored.
        s_nRoundNumberAry[0] = _roundData[0] + 1;
        s_nRoundNumberAry[1] = _roundData[1];
        
        Debug.Log($"%%%%%%%%%%% _playerIndex = {_playerIndex} , _leftRoundCount = {_leftRoundCount}", Debug.PrintLevel.all);
        for(int i = 0; i < _playerScoreData.Length; i++)
        {
            Debug.Log($"%%%%%%%%%%% _playerScoreData[ {i} ] = {_playerScoreData[i]}", Debug.PrintLevel.all);
        }
    }

    /// <summary>
    /// Stores everything SetAtkBtnData stores, plus the total win, the multiplier and the per-line
    /// bet. FINAL_RESULT uses these unchanged when HostSend is set, because its local calculation
    /// runs only offline.
    /// </summary>
    public void SetResult(int _leftRoundCount, int _playerIndex, int[] _atkBtnData, int[] _playerAtkData, int[] _playerScoreData,int _totalWin, int _allWinN, float _perLineBet, int[] _roundData)
    {
        s_leftRoundCount = _leftRoundCount;
        s_playerIndex = _playerIndex;
        for (int i = 0; i < _atkBtnData.Length; i++)
        {
            m_nRoundDataAry[i] = _atkBtnData[i];
        }
        for (int i = 0; i < _playerAtkData.Length; i++)
        {
            m_nAllPlayerRoundDataAry[i] = _playerAtkData[i];
        }
        for (int i = 0; i < _playerScoreData.Length; i++)
        {
            s_playerScoreList[i].playerInex = i;
            s_playerScoreList[i].score = _playerScoreData[i];
        }
        SetRoundNumberData(_roundData);

        this.m_totalWin = _totalWin;
        this.m_allWinN = _allWinN;
        this.PerLineBet = _perLineBet;

        m_isServerSendData = true;
    }
    #endregion

    #region Send  
    /// <summary>
    /// Wraps one index as the single outgoing field: key 0, Type 1 and Data set to the index. The
    /// heroine choice and the attack choice both use this shape.
    /// </summary>
    public Dictionary<int, NetData> SetProtocol(int nIndex)
    {
        Dictionary<int, NetData> pSend = new Dictionary<int, NetData>();
        NetData pData;

        pData = new NetData();
        pData.Type = 1;
        pData.Data = nIndex;
        pSend.Add(0, pData);

        return pSend;
    }
    #endregion

    #endregion

    #region Round Number
    /// <summary>
    /// Caches and shows the first two entries of _roundData. A shorter array throws
    /// IndexOutOfRangeException.
    /// </summary>
    private void SetRoundNumberData(int[] _roundData)
    {
        m_nRoundNumberAry[0] = _roundData[0];
        m_nRoundNumberAry[1] = _roundData[1];
        _uiMgr.SetRoundNumber(m_nRoundNumberAry[0], m_nRoundNumberAry[1]);
    }
    #endregion

    /// <summary>
    /// Raised by the receive handlers and consumed by the WAITING_ data states in Update.
    /// </summary>
    private bool m_isServerSendData = false;

    /// <summary>
    /// Index of the heroine who attacks next in the HEROINE_ATTACK loop.
    /// </summary>
    private int m_updateCounter = 0;

    /// <summary>
    /// Rank of the chosen heroine, with 0 for first, set by GetRankTable.
    /// </summary>
    private int m_thisRoundPlayerRank = 0;

    void LateUpdate()
    {
    }

     void OnGUI()
    {
    }
}
