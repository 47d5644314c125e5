/*
 * Runs the baseball bonus round as a state machine that Update advances once per frame. NextState
 * only records the wanted state; on the next frame Update raises StateChanged, resets both timers
 * and then runs that state's case. A round goes from a direction click through waiting for round
 * data, pitch, hit, flight, catch, result and reset, repeating until lives reach zero. The result
 * table is then shown, and confirming it returns to the main game. Round data and lives come from
 * a host through HostSend and ReceiveData, or from a fixed local table when HostSend is null, and
 * static fields keep totals, lives, bet and state so that Recovery can resume a round.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

// 핵심
public class BaseballBonusGame : MonoSingleton<BaseballBonusGame>
{
    /// <summary>
    /// Several values have no case in Update: TUTORIAL, WAITING_TUTORIAL_BUTTON_CLICK and
    /// WAITING_RESULT_BUTTON_CLICK. In these the machine idles until a callback calls NextState.
    /// </summary>
    public enum GameState
    {
        NONE = -1,
        INIT = 0,
        TUTORIAL,
        WAITING_SERVER_GIVING_ROUND_DATA,            // 서버가 라운드 데이터 내리다 기다림 상태
        HITTER_VS_PITCHER_BUTTON_WAIT_SELECT,        // 타자와 투수 화면에서 버튼 기다림 상태
        PITCHER_THROW_BALL,
        HITTER_HIT_THE_BALL,
        BALL_FLY,
        FEILDER_CATCH_BALL,
        ROUND_RESULT,
        LAST_ROUND_RESET,
        HOME_RUN,
        FINAL_RESULT,
        END
        , RECOVERY , WAITING
        , WAITING_TUTORIAL_BUTTON_CLICK
        , WAITING_RESULT_BUTTON_CLICK
    }

    public delegate void FlyDirectionButtonClickEventHandler(object sender, Baseball_BG_FlyDirectionButtonClickArgs args);
    public delegate void StateChangedEventHandler(object sender, Baseball_BG_StateChangeArgs args);

    public event FlyDirectionButtonClickEventHandler FlyDirectionButtonClick;
    public event StateChangedEventHandler StateChanged;

    /// <summary>
    /// Set by the host to receive outgoing messages. When it is null the game runs standalone: it
    /// builds its own round data and counts lives and winnings locally.
    /// </summary>
    public delegate void HostProtocol(int nPrtID, Dictionary<int, NetData> Params);
    public static HostProtocol HostSend = null;

    /// <summary>
    /// One result type per direction sits in slots 0..4 of the round data array and the matching
    /// score in slots 5..9, so that array needs at least twice this many entries.
    /// </summary>
    private const int DIRECTION_COUNT = 5;
    private const int TOTAL_LIFE = 3;

    public Baseball_BG_RoundGameDataManager _roundGameDataMgr;
    public Baseball_BG_PlayerManager _playerManager;
    public Baseball_BG_TimeData _timeData;

    public UICamera _Camera;

    public Baseball_BG_TotalWin _TotalWin;
    public Baseball_BG_LifeController _Life;

    public GameObject _ResultObj;                   // 결산 테이블
    public GameObject _CommentObj;                  // 설명 테이블
    public GameObject _DarkScreenObj;               // 어둡게
    public GameObject _StartCutObj;
    public GameObject _EndCutObj;

    public bool m_isAutoPlay;

    #region manager

    private GameManager _gameMgr;
    private SoundManager _soundMgr;
    private BgmManager _bgmMgr;

    #endregion

    #region private 관련 선언

    /// <summary>
    /// _nowState is what NextState last asked for and _lastState is what Update has already
    /// entered; a difference between them is how a state entry is detected.
    /// </summary>
    private GameState _nowState = GameState.NONE;
    private GameState _lastState = GameState.NONE;

    private bool m_bIsGetLife;

    public float PerLineBet = 0.1f;

    //timer
    public string ____________________________ = "____________________________";
    /// <summary>
    /// Both timers are reset on every state entry, so IsAbove measures time spent in the current
    /// state. PITCHER_THROW_BALL uses both to fire two cues at different offsets.
    /// </summary>
    private Timer _statusTimer01 = new Timer();
    private Timer _statusTimer02 = new Timer();

    private bool _bIsSoundOn = true;
    #endregion

    #region recovery
    // fg 에서 데이터 가져옴
    private static float s_fPerLineBet = -1f;
    /// <summary>
    /// Filled in FINAL_RESULT from the result table's SetScore and read statically through
    /// GetBonusWin.
    /// </summary>
    private static float s_fBonusWin = 0f;

    /// <summary>
    /// A value of -1 in s_fPerLineBet means nothing is pending. FINAL_RESULT copies any value of 0
    /// or more into PerLineBet and puts -1 back, so each pushed bet is used once.
    /// </summary>
    public static void SetPerLineBet(float f)
    {
        s_fPerLineBet = f;
    }

    public static float GetBonusWin()
    {
        return s_fBonusWin;
    }

    //------------------------------------------------------------------
    // LifeDetector 로 부터 데이터를 받음 (중복됨)
    private static int s_nTotalWin = 0;
    /// <summary>
    /// Stays -1 until INIT, SetData, SetResult or Recovery sets it. LAST_ROUND_RESET ends the game
    /// only when it is exactly 0.
    /// </summary>
    private static int s_nLife = -1;
    /// <summary>
    /// Set only by Recovery. RECOVERY puts it back to -1, so a stored state is resumed only once.
    /// </summary>
    private static int s_nState = -1;

    #endregion

    #region 서버로부터 받는 데이터
    private static int[] s_nRoundDataArray = new int[10];           // (미사용하지만) 호스트먼저 만듬 서버는 흉내만냄 그러다가 서버가 만들어줌
    /// <summary>
    /// Set by SetData and SetResult and cleared by AssignRoundGameData, so each host packet feeds
    /// exactly one round.
    /// </summary>
    private bool _isServerSendRoundData = false;              // 서버에서 라운드 데이터를 보혔는지?
    #endregion

    #region prop

    public int DirectionCount
    {
        get { return DIRECTION_COUNT; }
    }

    public int TotalLife
    {
        get { return TOTAL_LIFE; }
    }

    public int LifeNum
    {
        get { return BaseballBonusGame.s_nLife; }
    }

    public GameState BonusGameNowState
    {
        get { return _nowState; }
    }

    public GameState BonusGameLastState
    {
        get { return _lastState; }
    }
    
    #endregion

    #region core call back
    // Use this for initialization

    private void Start()
    {
        _gameMgr = GameManager.Instance;
        _soundMgr = MonoSingleton<SoundManager>.Instance;
        _bgmMgr = MonoSingleton<BgmManager>.Instance;

        _EndCutObj.SetActive(false);

        for (int i = 0; i < _Life.m_lifeObjList.Count; i++)
        {
            _Life.m_lifeObjList[i].GetComponent<UISprite>().color = Color.green;
        }

        // A pending Recovery call (s_nState of 0 or more) makes the game resume with the stored
        // totals instead of starting fresh.
        NextState(s_nState < 0 ? GameState.INIT : GameState.RECOVERY);

        _bgmMgr.StartTweenVolume ("ENVIRMENT", 0f, 1f, 2f, UITweener.Style.Once);
		_bgmMgr.PlayBgm ("ENVIRMENT");
    }

    // Update is called once per frame
    private void Update()
    {
        // Acts only when GameManager's flag differs from the cached copy, so the mute setting is
        // pushed to both managers once per change rather than every frame.
        if (_gameMgr.m_bIsSoundOn != _bIsSoundOn)
        {
            _bIsSoundOn = GameManager.Instance.m_bIsSoundOn;
            _soundMgr.SetMute(_bIsSoundOn);
            _bgmMgr.SetMute(_bIsSoundOn);
        }

        if (_nowState == GameState.NONE)
            return;

        // Runs once per change, before the new state's case, so subscribers get the (new,
        // previous) pair and every timed state counts from zero. A state set by NextState is
        // therefore handled only on the following frame.
        if (_nowState != _lastState)
        {
            if (StateChanged != null)
                StateChanged(this, new Baseball_BG_StateChangeArgs(_nowState, _lastState));

            _lastState = _nowState;

            _statusTimer01.Reset();
            _statusTimer02.Reset();
        }

        switch (_nowState)
        {
            case GameState.INIT:
                s_nLife = TOTAL_LIFE;          // 3명 아웃을 잡아야하니까

                _CommentObj.SetActive(false);
                _ResultObj.SetActive(false);
                SetInforUIPos(_Life.m_pos, true);
                SetInforUIPos(_TotalWin.m_pos, true);
                NextState(GameState.HITTER_VS_PITCHER_BUTTON_WAIT_SELECT);
                break;
            // Idles until FlyDirection_Button_Click moves on. The round-start track is restarted
            // only when it has stopped, so staying here for many frames does not retrigger it.
            case GameState.HITTER_VS_PITCHER_BUTTON_WAIT_SELECT:
                if (!_bgmMgr.IsPlaying("ROUND_START_BGM"))
                {
                    _bgmMgr.PlayBgm("ROUND_START_BGM");
                    _bgmMgr.PlayBgm("ENVIRMENT");
                }

                break;

            case GameState.WAITING_SERVER_GIVING_ROUND_DATA:
                // Waits at least 0.3 s and then polls every frame. With a host, SetRoundData
                // returns false until SetData or SetResult arrives, so the machine stays here
                // until then.
                if (_statusTimer01.IsAbove(0.3f))
                {
                    if (!SetRoundData())
                        return;

                    // Fades the chosen direction's button over 0.6 s and tells listeners which
                    // direction was taken.
                    _roundGameDataMgr.PlayTweenBtnFadeOut((int)_roundGameDataMgr.ThisRoundDirection, 0.6f);

                    if (FlyDirectionButtonClick != null)
                        FlyDirectionButtonClick(this, new Baseball_BG_FlyDirectionButtonClickArgs(_roundGameDataMgr.ThisRoundDirection));

                    // Standalone scoring: FLY_OUT and LINE_OUT each cost one life, and s_nTotalWin
                    // takes this round's score. With a host, both values come only from SetData,
                    // SetResult or Recovery.
                    switch (_roundGameDataMgr.ThisRoundResultType)
                    {
                        case Baseball_BG_ResultType.FLY_OUT:
                        case Baseball_BG_ResultType.LINE_OUT:
                            if (HostSend == null)
                                s_nLife--;
                            break;
                    }

                    if (HostSend == null)
                        s_nTotalWin = _roundGameDataMgr.ThisRoundScore;

                    NextState(GameState.PITCHER_THROW_BALL);
                }
                break;

            case GameState.PITCHER_THROW_BALL:
                // 바람 소리 나기 시작하려는 시점에
                if (_statusTimer01.IsAbove(_timeData.BALL_TO_HITTER_TIME + _timeData.PITCHER_READY_TO_THROW_BALL_TIME))
                    _soundMgr.PlaySound("BALL_WIND");


                // Timer 02 started together with timer 01 at state entry. The hit sounds and the
                // move to HITTER_HIT_THE_BALL therefore come PITCHER_THROW_BALL_TIME after the
                // wind cue's threshold.
                if (_statusTimer02.IsAbove(_timeData.BALL_TO_HITTER_TIME + _timeData.PITCHER_READY_TO_THROW_BALL_TIME + _timeData.PITCHER_THROW_BALL_TIME))
                {
                    _soundMgr.PlaySound("HIT_BALL");
                    _soundMgr.PlaySound("BAT");
                    NextState(GameState.HITTER_HIT_THE_BALL);
                }
                break;

            case GameState.HITTER_HIT_THE_BALL:
                if (_statusTimer01.IsAbove(_timeData.HIT_TO_FLY_TIME))
                {
                    // GROUND and LINE_OUT go straight to the fielder. Every other result, HOME_RUN
                    // included, first spends BALL_FLY_TIME in BALL_FLY.
                    GameState s = GameState.FEILDER_CATCH_BALL;

                    switch (_roundGameDataMgr.ThisRoundResultType)
                    {
                        case Baseball_BG_ResultType.GROUND:
                        case Baseball_BG_ResultType.LINE_OUT:
                            s = GameState.FEILDER_CATCH_BALL;
                            break;

                        default:
                            s = GameState.BALL_FLY;
                            break;
                    }

                    NextState(s);
                }
                break;
            case GameState.BALL_FLY:
                if (_statusTimer01.IsAbove(_timeData.BALL_FLY_TIME))
                    NextState(GameState.FEILDER_CATCH_BALL);
                break;

            case GameState.FEILDER_CATCH_BALL:
                if (_statusTimer01.IsAbove(_timeData.FIELDER_RUN_CATCH_TIME))
                    NextState(GameState.ROUND_RESULT);
                break;

            // Reached only from ROUND_RESULT on a home run. After the cut time it brings the
            // panels back in and rejoins the normal path at LAST_ROUND_RESET.
            case GameState.HOME_RUN:
                if (_statusTimer01.IsAbove(_timeData.HOME_RUN_CUT_TIME))
                {
                    SetInforUIPos(_Life.m_pos, true);
                    SetInforUIPos(_TotalWin.m_pos, true);
                    NextState(GameState.LAST_ROUND_RESET);
                }
                break;

            case GameState.ROUND_RESULT:
                // A home run waits ROUND_RESULT_HR_TIME instead of ROUND_RESULT_TIME before it is
                // scored.
                if (_statusTimer01.IsAbove(_roundGameDataMgr.ThisRoundResultType == Baseball_BG_ResultType.HOME_RUN ? _timeData.ROUND_RESULT_HR_TIME : _timeData.ROUND_RESULT_TIME))
                {
                    // Adds the round score to the displayed total and redraws lives from s_nLife,
                    // so a life lost this round shows only at this point.
                    _TotalWin.AddPoints(_roundGameDataMgr.ThisRoundScore);
                    _Life.SetLife(s_nLife);

                    switch (_roundGameDataMgr.ThisRoundResultType)
                    {
                        case Baseball_BG_ResultType.HOME_RUN:
                            NextState(GameState.HOME_RUN);
                            break;

                        default :
                            SetInforUIPos(_Life.m_pos, true);
                            SetInforUIPos(_TotalWin.m_pos, true);
                            NextState(GameState.LAST_ROUND_RESET);
                            break;
                    }
                }

                break;

            case GameState.LAST_ROUND_RESET:
                if (_statusTimer01.IsAbove(_timeData.LAST_ROUND_RESET_TIME))
                {
                    // The game ends only when lives are exactly 0; otherwise a new round starts.
                    // Clearing m_isClickBtn here is what lets the next direction click through.
                    if (s_nLife == 0)
                        NextState(GameState.FINAL_RESULT);
                    else
                        NextState(GameState.HITTER_VS_PITCHER_BUTTON_WAIT_SELECT);
                    m_isClickBtn = false;
                }

                break;

            // Runs for one frame only. It moves on to WAITING_RESULT_BUTTON_CLICK, which has no
            // case and waits for OnOkay.
            case GameState.FINAL_RESULT:
                _DarkScreenObj.SetActive(true);
                _ResultObj.SetActive(true);

                // A positive s_nTotalWin replaces the display total built up in ROUND_RESULT
                // before scoring. A value of 0 keeps that summed display.
                if (s_nTotalWin > 0)
                    _TotalWin.SetPoints(s_nTotalWin);

                if (s_fPerLineBet >= 0f)
                {
                    PerLineBet = s_fPerLineBet;
                    s_fPerLineBet = -1f;
                }
                _ResultObj.GetComponentInChildren<Baseball_BG_PageComment>().PerLineBet = PerLineBet;
                _ResultObj.GetComponent<WindowEffect>().FadeInTable();

                // The result table converts the displayed points into the bonus win.
                s_fBonusWin = _ResultObj.GetComponentInChildren<Baseball_BG_PageComment>().SetScore(_TotalWin.Points);
                NextState(GameState.WAITING_RESULT_BUTTON_CLICK);
				_bgmMgr.PlayBgm ("RESULT_TABLE_BGM");
                break;

            // Parks the machine in NONE, so Update returns early on every frame.
            case GameState.END:
                _nowState = GameState.NONE;
                _lastState = GameState.NONE;
                break;
            // Restores panels, totals and lives from the values Recovery stored, clears s_nState
            // and hides every overlay. Because both states are reset to NONE, listeners see NONE
            // as the previous state when HITTER_VS_PITCHER_BUTTON_WAIT_SELECT is entered next
            // frame.
            case GameState.RECOVERY:
                SetInforUIPos(_Life.m_pos, true);
                SetInforUIPos(_TotalWin.m_pos, true);
                _TotalWin.SetPoints(s_nTotalWin);
                _Life.SetLife(s_nLife);

                s_nState = -1;

                _CommentObj.SetActive(false);
                _ResultObj.SetActive(false);
                _StartCutObj.SetActive(false);
                _EndCutObj.SetActive(false);

                _nowState = GameState.NONE;
                _lastState = GameState.NONE;


                SetTouchable(true);

                NextState(GameState.HITTER_VS_PITCHER_BUTTON_WAIT_SELECT);

                break;
            case GameState.WAITING:
                break;
        }
    }

    #endregion

    #region private,protected 메소드

    /// <summary>
    /// Only records the target; the entry is handled on the next Update. FlyDirection_Button_Click
    /// relies on the default target by calling this with no argument.
    /// </summary>
    private void NextState( GameState state = GameState.WAITING_SERVER_GIVING_ROUND_DATA )
    {
        _nowState = state;
    }


    /// <summary>
    /// 서버로 부터 받은 데이터가 있으면 라운드Manager데이터를 설정
    /// </summary>
    /// <returns> 라운드가 셋팅 됬으면 true 못했으면 false </returns>
    private bool SetRoundData()
    {
        // With a host attached only host data is used; otherwise the fixed local table is used.
        return HostSend != null ? AssignRoundGameData() : RoundGameDataGenerator();
    }

    /// <summary>
    /// 서버에서 보내온 무작위 라운드 데이터를 설정
    /// </summary>
    /// <returns>성공 true, 서버가 데이터를 보내오지 않았으면 false</returns>
    private bool AssignRoundGameData()
    {
        // Returns false until a host packet is stored. Direction i takes result type
        // s_nRoundDataArray[i] and score s_nRoundDataArray[i + 5]; for example, direction 2 uses
        // slots 2 and 7. Clearing the flag makes the next round wait for a new packet.
        if (!_isServerSendRoundData)
            return false;

        for (int i = 0; i < DIRECTION_COUNT; i++ )
            _roundGameDataMgr.SetButtonData((Baseball_BG_FlyDirection)i, (Baseball_BG_ResultType)s_nRoundDataArray[i], s_nRoundDataArray[i + 5]);

        _isServerSendRoundData = false;
        return true;
    }

    /// <summary>
    /// 자체 무작위를 라운드 데이터를 생성
    /// </summary>
    /// <returns>성공시 항상 true</returns>
    private bool RoundGameDataGenerator()
    {
        // Fixed table indexed by direction, so every local round has the same layout; for example,
        // direction 3 gets type value 1 and 1000 points.
        int[] resultTypes = { 3, 0, 0, 1, 2 };
        int[] score = { 0, 500, 200, 1000, 0 };

        for (int i = 0; i < DIRECTION_COUNT; i++)
            _roundGameDataMgr.SetButtonData((Baseball_BG_FlyDirection)i, (Baseball_BG_ResultType)resultTypes[i], score[i]);

        return true;
    }

    #endregion

    #region Unity UI EventTrigger CallBack
    public void OnOkay()
    {
        // Closes the result table only when it is waiting for this click. The click sound plays on
        // every call.
        if (_nowState == GameState.WAITING_RESULT_BUTTON_CLICK)
        {
            _ResultObj.GetComponent<WindowEffect>()._fWindowTime = 1f;
            _ResultObj.GetComponent<WindowEffect>().FadeOutTable();

            // Input is switched off so nothing else can be clicked during the end cut.
            SetTouchable(false);

            _EndCutObj.SetActive(true);
            _EndCutObj.GetComponent<Cutscenes>().PlayCut();
            _bgmMgr.PlayBgm("CUT_END_BGM");

            NextState(GameState.END);

            // Hands control back to the main game after BACK_TO_GAME_TIME.
            StartCoroutine(HeroinesUtil.DelayedLambdaArg(_timeData.BACK_TO_GAME_TIME, () =>
            {
                BonusGameManager.Instance.ToMainGame();
            }));
        }

        _soundMgr.PlaySound("START_BTN_CLICK");
    }

    /// <summary>
    /// Set on the first accepted click and cleared only in LAST_ROUND_RESET, so one click is taken
    /// per round.
    /// </summary>
    bool m_isClickBtn = false;
    public void FlyDirection_Button_Click()
    {
        if (true == m_isClickBtn)
            return;

        _soundMgr.PlaySound("DIR_BTN_CLICK");
        _soundMgr.StopSound("DIR_BTN_NEW");

        // The panels slide out during the play and come back in ROUND_RESULT or HOME_RUN.
        SetInforUIPos(_Life.m_pos, false);
        SetInforUIPos(_TotalWin.m_pos, false);

        // Sends protocol 1 to the host with ThisRoundDirection as the only payload.
        if (HostSend != null)
            HostSend(1, SetProtocol((int)_roundGameDataMgr.ThisRoundDirection));

        m_isClickBtn = true;
        NextState();
    }

    #endregion

    #region privaet 메소드
    private void OnDisable()
    {
    }

    /// <summary>
    /// Turns the UI camera's mouse and touch input on or off together.
    /// </summary>
    private void SetTouchable(bool canTouch)
    {
        _Camera.useMouse = canTouch;
        _Camera.useTouch = canTouch;
    }

    /// <param name="isIn"> 이거 true면 들어오는 거 false면 내려가는 거 </param>
    private void SetInforUIPos(TweenPosition posObj, bool isIn)
    {
        float x_from = 0f;
        float x_to = 0f;
        float y = 200f;

        // Targets are picked by the tween's GameObject name, and any other name gets x from 0 to
        // 0. For example, Life slides in from x -750 to -380 and out from -380 to -800, always at
        // y 200.
        switch (posObj.gameObject.name)
        {
            case "Life":
                if (isIn)
                {
                    x_from = -750;
                    x_to = -380;
                }
                else
                {
                    x_from = -380;
                    x_to = -800;
                }

                break;
            case "TotalWin":

                if (isIn)
                {
                    x_from = 820;
                    x_to = 250;
                }
                else
                {
                    x_from = 250;
                    x_to = 880;
                }

                break;
        }

        // Reset comes before the new ends are set so that the tween replays from its start on each
        // call.
        posObj.Reset();
        posObj.method = UITweener.Method.EaseInOut;
        posObj.from.x = x_from;
        posObj.to.x = x_to;
        posObj.from.y = y;
        posObj.to.y = y;
        posObj.enabled = true;
    }

    #endregion

    #region JumboLotto 공조

    /// <summary>
    /// Dispatches host messages by protocol id; ids 0 and unknown ids are ignored. Each Params key
    /// must hold exactly the type cast here, or an InvalidCastException is thrown, and a missing
    /// key throws KeyNotFoundException.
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
            case 2:
                SetData((int[])Params[0], (int)Params[1]);
                break;
            case 3: // 리커버리
                Recovery((int)Params[0], (int)Params[1], (float)Params[2], (int)Params[3]);
                break;
            case 4:
                SetResult((int)Params[0], (int[])Params[1], (float)Params[2]);
                break;
            default:
                break;
        }
    }

    // 리커버리
    public static void Recovery(Dictionary<int, object> Params)
    {
        Recovery((int)Params[0], (int)Params[1], (float)Params[2], (int)Params[3]);
    }
    /// <summary>
    /// Only stores the values in statics. They take effect when Start next sees s_nState of 0 or
    /// more; the bet is applied at FINAL_RESULT.
    /// </summary>
    public static void Recovery(int nTotalWin, int nLife, float perLineBet, int _state)
    {

        s_nTotalWin = nTotalWin;
        s_nLife = nLife;
        s_fPerLineBet = perLineBet;

        s_nState = _state;

    }



    // Bonus game 셋팅
    public void SetData(int nValue)
    {
    }
    /// <summary>
    /// Keeps a reference to nValues, not a copy, and AssignRoundGameData reads 10 entries from it.
    /// The host's life count is taken as it is.
    /// </summary>
    public void SetData(int[] nValues, int nLife)
    {
        _isServerSendRoundData = true;
        s_nLife = nLife;
        s_nRoundDataArray = nValues;
    }

    // 결과정리
    public void SetResult(int totalWin, int[] nValues, float perLineBet)
    {
        // Lives are forced to 0, so the round this packet feeds ends in FINAL_RESULT. A pending
        // s_fPerLineBet still replaces this bet at FINAL_RESULT.
        _isServerSendRoundData = true;
        s_nTotalWin = totalWin;
        s_nLife = 0;
        PerLineBet = perLineBet;
        s_nRoundDataArray = nValues;
    }
    // 윈도우에 보낼 프로토콜 만듬
    public Dictionary<int, NetData> SetProtocol(int nIndex)
    {
        // The payload is a single NetData at key 0, with Type 1 and the direction index as Data.
        Dictionary<int, NetData> body = new Dictionary<int, NetData>();
        NetData net;

        net = new NetData();
        net.Type = 1;
        net.Data = nIndex;
        body.Add(0, net);
        return body;
    }
    #endregion

    void LateUpdate()
    {
    }

    void OnGUI()
    {
    }
}
