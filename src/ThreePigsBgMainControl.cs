/*
 * Runs a three-stage pick-a-house bonus round, driving the 3D house zone, the button/score suit
 * and the result screen. Start either sends an init request and polls InitGame until the server
 * reply arrives, or replays state that the static Recovery methods stored earlier. Each accepted
 * click sends the choice's index in the server's clickable list through HostSend. ReceiveData
 * fills the server fields and raises m_isChoiceAPIGet, which the polled ChoiceAPICheck turns into
 * DoClickAction. All transitions go through ChangeGameState, which applies a single pending target
 * after a delay and then runs GameStateCheck; testing mode swaps the host for the local
 * FakeServer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThreePigsBgMainControl : MonoBehaviour {

	public ThreePigsBg3DZoneMain m_ThreePigsBg3DZoneMain;
	public ThreePigsBgMainSelectSuit m_ThreePigsBgMainSelectSuit;
	public ThreePigsBgResultControl m_ThreePigsBgResultControl;
	public AudioManager m_AudioManager;
//-------------------- Game State --------------------
	public enum GameState{
		/// <summary>
		/// GameStateCheck acts on INIT, RECOVERY, PLAY, GAMEOVER, RESULT and END; CHECK has no
		/// case, and the rest do nothing there but still block clicks, because ChoiceOnClick
		/// accepts input only in PLAY.
		/// </summary>
		NONE = 0,
		INIT,
		IDLE,
		WAITFORCONNECT,
		RECOVERY,
		ENTER,
		PLAY,
		ANIMATION,
		CHECK,
		GAMEOVER,
		RESULT,
		END,
	};
	
//-------------------- Game State --------------------

//------------------------------  Data  ------------------------------
    enum BonusDataKind {
        /// <summary>
        /// Protocol ids that ReceiveData casts nPrtID to; an id with no listed value, such as 1,
        /// matches no case and the message is dropped without a log beyond the header line.
        /// </summary>
        ERROR = 0,
        LEVEL = 2,
        RECOVER = 3,
        RESULT = 4,
        INIT = 5,
    };

    /// <summary>
    /// Integer keys into the Params dictionaries; each value is cast to int before lookup, and no
    /// key 6 is read.
    /// </summary>
    enum BonusDataKey
    {
        None = -1,
        ITEM_KIND = 0,
        ITEM_VALUE = 1,
        ITEM_STATE = 2,
        ITEM_VALUE_ARRARY = 3,
        ITEM_KIND_ARRARY = 4,
        BONUS_STAGE = 5,
        TOTAL_WIN = 7,
        PER_LINE_BET = 8,
        Can_Select = 9,
    };
    /// <summary>
    /// HostSend is invoked directly by SendDataInit and SendData, so outside testing mode it must
    /// be assigned before Start; invoking a null delegate throws NullReferenceException.
    /// </summary>
    public delegate void HostProtocol(int nPrtID, Dictionary<int, object> Params);
    public static HostProtocol HostSend;

    
    /// <summary>
    /// When true, Start builds local fake data and FakeServer answers clicks instead of HostSend.
    /// </summary>
    private bool m_isTestingMode = false;
    /// <summary>
    /// Client-side current stage; it must equal a button's ThreePigsBgChoiceBtn.m_iStage for a
    /// click to count, and DoClickAction raises it only while it is below 3.
    /// </summary>
    private int m_iStage = 1;

    private static float s_fPerLineBet = -1.0f;
    public static void SetPerLineBet(float f)
    {
        s_fPerLineBet = f;
    }

    private static float s_fBonusWin;
    public static float GetBonusWin()
    {
        return s_fBonusWin;
    }

    public GameObject ResultTable;
    private static ThreePigsBgMainControl _Instance;
    /// <summary>
    /// Lazily finds the component on the object named "BonusGame"; Unity's bool conversion is false
    /// for a destroyed object, so a stale reference is looked up again, and a missing object makes
    /// GetComponent throw.
    /// </summary>
    public static ThreePigsBgMainControl Instance
    {
        get
        {
            if (!_Instance)
            {
                _Instance = GameObject.Find("BonusGame").GetComponent<ThreePigsBgMainControl>();
            }
            return _Instance;
        }
    }
    /// <summary>
    /// Uses the same protocol id 1 as SendData but puts -1 in slot 0, a value GetSendIndex never
    /// returns; the reply handled by ResolveInitData raises m_isServerConnect for InitGame.
    /// </summary>
    private void SendDataInit()
    {
        Dictionary<int, object> sendData = new Dictionary<int, object>();
        Debug.Log("SendDataInit ", Debug.PrintLevel.all);
        sendData[0] = -1;
        HostSend(1, sendData);
    }
	/// <summary>
	/// Static so the static Recovery can raise it before an instance exists; InitGame consumes and
	/// clears it.
	/// </summary>
	private static bool m_isServerConnect = false;
    /// <summary>
    /// Read once in Start to pick recovery over a fresh init; RecoverGameStart clears it so the
    /// next round starts fresh.
    /// </summary>
    private static bool m_isRecover = false;
    private bool m_isFirstAPIGet = false;
	/// <summary>
	/// Click throttle: ChoiceOnClick clears it and OpenSendFlag restores it 0.5 s later.
	/// </summary>
	private bool m_isCanSendCMD = true;
    /// <summary>
    /// GetSendIndex searches this list, and the position found is what gets sent; e.g. with
    /// [2,5,7], clicking choice 5 sends index 1.
    /// </summary>
    private int[]   m_iServerBtnClickable; //伺服器要求的 可以點的按鈕(Stage)
    private int     m_iServerItemKind; //伺服器要求 項目的種類
    private int     m_iServerItemValue; //伺服器要求 項目的數值
    private int[]   m_iServerItemKindAry; //伺服器要求 ItemKind 1開頭選擇
    private int[]   m_iServerItemValueAry; //伺服器要求 ItemValue 1開頭選擇
    private int     m_iServerStage;
    private int     m_iServerTotalWin;
    private float   m_iServerPerLineBet;
    private int[]   m_iCanSelectBtnAry;
    private bool    m_isServerGameOver;
    /// <summary>
    /// Can_Select from a LEVEL reply is held here rather than in m_iServerBtnClickable, so the
    /// reveal for the stage just finished still uses the old list; GameStateCheck promotes it on
    /// the next PLAY.
    /// </summary>
    private int[]   m_iServerBtnClickableForNext;
    //Bonus Revovery
    private static int[]   s_iItemStateAry;
    /// <summary>
    /// Written only by the static Recovery and copied into instance fields by RecoverDataSet and
    /// RecoverGameStart.
    /// </summary>
    private static int[]   s_iItemValue;
    private static int[]   s_iItemKind;
    private static int     s_iBonusStage;
    private static int     s_iTotalWin;
    private static int[]   s_iPatchList;


    /// <summary>
    /// Hides the result table and syncs mute with the sound flag from GameManager before the first
    /// frame.
    /// </summary>
    private void Awake()
    {
        InitObject();
		AudioManager.Instance.SyncMute( !GameManager.Instance.m_bIsSoundOn );
	}

	/// <summary>
	/// Polled every 0.5 s from Start, so a sound toggle made elsewhere reaches the AudioManager
	/// within half a second.
	/// </summary>
	void CheckSoundIsMute()
	{
		AudioManager.Instance.SyncMute( !GameManager.Instance.m_bIsSoundOn );
	}


    private void InitObject()
    {
        ResultTable.SetActive(false);
    }
	
	/// <summary>
	/// Fresh start sends the init request and polls InitGame every 0.1 s after 1 s; recovery copies
	/// the stored data and goes straight to RECOVERY, clearing the connect flag that Recovery
	/// raised.
	/// </summary>
	private void Start ()
    {
        Debug.LogWarning(":: Start() ::");
		InvokeRepeating("CheckSoundIsMute",0,0.5f);
		if (m_isTestingMode)
        {
            CreatFakeServerData();
        }
        else
        { 
            Debug.LogWarning("---------m_isRecover-------    " + m_isRecover);
            if (!m_isRecover)
            {
                SendDataInit();
                InvokeRepeating("InitGame", 1.0f, 0.1f);
            }
            else
            {
                RecoverDataSet();
                m_isServerConnect = false;
                ChangeGameState(GameState.RECOVERY, 0.1f);
            }
        }
    }

    /// <summary>
    /// Assigns array references, so the instance fields share the static arrays; the score display
    /// jumps to the recovered total win at once.
    /// </summary>
    private void RecoverDataSet()
    {
        m_iStage = s_iBonusStage;
        m_iServerItemValueAry = s_iItemValue;
        m_iServerTotalWin = s_iTotalWin;
        m_iServerBtnClickable = s_iPatchList;
        m_NumAnim.SetTargetNumberAnimation(m_iServerTotalWin, true);
    }

    /// <summary>
    /// Returns until a reply has raised m_isServerConnect, then queues INIT or RECOVERY, clears the
    /// flag and cancels its own repeat, so it acts once per connection.
    /// </summary>
    private void InitGame()
    {
        Debug.LogWarning(":: InitGame() ::");

        if (!m_isServerConnect)
            return;

        if (m_isTestingMode)
        {
            if(!m_isRecover)
                ChangeGameState(GameState.INIT, 0.0f);
            else
                ChangeGameState(GameState.RECOVERY, 0.0f);
        }
        else 
        {
            if (!m_isRecover)
                ChangeGameState(GameState.INIT, 0.0f);
            else
                ChangeGameState(GameState.RECOVERY, 0.0f);
        }
        m_isServerConnect = false;
        CancelInvoke("InitGame");
    }

    /// <summary>
    /// Wires the buttons, then lays out houses and standby buttons for the server stage and
    /// clickable list, then moves to PLAY after 0.1 s.
    /// </summary>
    private void InitGameStart()
    {
        Debug.LogWarning(":: InitGameStart() ::");
        SetButtonevent();
        if(m_isTestingMode)
        {
            m_ThreePigsBg3DZoneMain.SetHouse(m_iServerStage, m_iFakeServerSendCanSelectBtnAry);
            m_ThreePigsBgMainSelectSuit.SetToStandby(m_iServerStage, m_iFakeServerSendCanSelectBtnAry);
        }
        else
        {
            AudioManager.Instance.SetMusicState(0);
            m_ThreePigsBg3DZoneMain.SetHouse(m_iServerStage, m_iServerBtnClickable);
            m_ThreePigsBgMainSelectSuit.SetToStandby(m_iServerStage, m_iServerBtnClickable);
        }
        ChangeGameState(GameState.PLAY, 0.1f);
    }

    /// <summary>
    /// Like InitGameStart but passes the recovered value array, so items already opened before the
    /// interruption are restored.
    /// </summary>
    private void RecoverGameStart()
    {
        Debug.LogWarning(":: RecoverGameStart() ::");
        SetButtonevent();
        if (m_isTestingMode)
        {
            m_ThreePigsBg3DZoneMain.SetHouseRecovery(m_iStage, m_iFakeServerSendCanSelectBtnAry, m_iFakeServerItemValueAry);
            m_ThreePigsBgMainSelectSuit.SetToRecover(m_iStage, m_iFakeServerSendCanSelectBtnAry, m_iFakeServerItemValueAry);
        }
        else 
        {
            m_ThreePigsBg3DZoneMain.SetHouseRecovery(s_iBonusStage, m_iServerBtnClickable, s_iItemValue);
            m_ThreePigsBgMainSelectSuit.SetToRecover(m_iStage, m_iServerBtnClickable, m_iServerItemValueAry);
        }
        ChangeGameState(GameState.PLAY, 0.1f);
        m_isRecover = false;
    }

    /// <summary>
    /// Runs each time a delayed state change lands, with _nGameState already set to the new state.
    /// </summary>
    private void GameStateCheck()
    {
        Debug.LogWarning("GameState :: " + _nGameState);
        switch (_nGameState)
        {
            case GameState.NONE:
                break;
            case GameState.WAITFORCONNECT:
                break;
            case GameState.IDLE:
                break;
            case GameState.ENTER:
                break;
            case GameState.INIT:
                InitGameStart();
                break;
			case GameState.RECOVERY:
				RecoverGameStart();
				break;
            case GameState.PLAY:
                // Set by DoClickAction after a kind-1 pick below stage 3; e.g. after passing stage
                // 1, m_iStage is 2, and the PLAY that AnimationFinishDoNext queues puts stage 2 on
                // standby and makes its Can_Select list the one GetSendIndex searches.
                if (m_isNextStage)
                {
                    if (m_isTestingMode)
                    {
                        m_ThreePigsBgMainSelectSuit.SetToStandby(m_iStage, m_iFakeServerSendCanSelectBtnAry);
                    }
                    else 
                    {
                        m_ThreePigsBgMainSelectSuit.SetToStandby(m_iStage, m_iServerBtnClickableForNext);
						m_iServerBtnClickable = m_iServerBtnClickableForNext;
                    }
                    m_isNextStage = false;
                }
                break;
            case GameState.ANIMATION:
                break;            
            // GAMEOVER is a pause: the result appears 1.5 s later, after AnimationFinishDoNext
            // already waited 1.5 s.
            case GameState.GAMEOVER:

				Debug.LogWarning("GAME_OVER");
				ChangeGameState(GameState.RESULT, 1.5f);
				break;
            // Shows the total win and per-line bet last stored by ResolveResultData.
            case GameState.RESULT:
				AudioManager.Instance.SetMusicState(3);
				m_ThreePigsBgResultControl.ShowResult(m_iServerTotalWin, m_iServerPerLineBet);
                break;
            // Reached only through the public EndGame.
            case GameState.END:
                Debug.LogWarning(":: END_GAME_back_to_MAIN_GAME :: ");
                BonusGameManager.Instance.ToMainGame();
				break;
        }
    }

    /// <summary>
    /// Assigns onClick with = rather than +=, so running it in both INIT and RECOVERY replaces the
    /// handler instead of stacking it; ChoiceOnClick tells the stage from the button's own
    /// component.
    /// </summary>
    private void SetButtonevent()
    {
        Debug.LogWarning(":: SetButtonevent() ::");
        for (int i = 0; i < m_ObjGrassHouseBtnAry.Length; i++)
        {
            UIEventListener.Get(m_ObjGrassHouseBtnAry[i]).onClick = ChoiceOnClick;
        }
        for (int i = 0; i < m_ObjWoodHouseBtnAry.Length; i++)
        {
            UIEventListener.Get(m_ObjWoodHouseBtnAry[i]).onClick = ChoiceOnClick;
        }
        for (int i = 0; i < m_ObjBrickHouseBtnAry.Length; i++)
        {
            UIEventListener.Get(m_ObjBrickHouseBtnAry[i]).onClick = ChoiceOnClick;
        }
    }

    /// <summary>
    /// _nGameState is the state GameStateCheck acts on; m_NextGameState is a single pending slot.
    /// </summary>
    private GameState _nGameState;
    private GameState m_NextGameState;
    private bool m_isNextStage;
    /// <summary>
    /// Two changes queued close together both apply the later target: ChangeGameState(PLAY, 1.0f)
    /// followed by ChangeGameState(END, 0.0f) runs GameStateCheck twice with END, since each
    /// coroutine reads m_NextGameState only when its wait ends.
    /// </summary>
    private void ChangeGameState(GameState _state, float _fDelay)
    {
        Debug.LogWarning("GameState = " + _state + "    " + _fDelay);
        m_NextGameState = _state;
        StartCoroutine(ChangeGameState( _fDelay));
    }
    /// <summary>
    /// Even a zero delay yields, so the new state takes effect on a later frame, not inside the
    /// caller.
    /// </summary>
    private IEnumerator ChangeGameState(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        _nGameState = m_NextGameState;
        GameStateCheck();
    }

    /// <summary>
    /// Default sizes only; Inspector-assigned arrays replace them, and SetButtonevent walks
    /// whatever length is present.
    /// </summary>
    public GameObject[] m_ObjGrassHouseBtnAry = new GameObject[11];
    public GameObject[] m_ObjWoodHouseBtnAry = new GameObject[11];
    public GameObject[] m_ObjBrickHouseBtnAry = new GameObject[9];

    
    /// <summary>
    /// Kind -1 ends the round with a failed house, 0 shows a single score, and 1 clears the stage;
    /// other kinds do no animation but still refresh the score.
    /// </summary>
    private void DoClickAction(int _iStage, int _iPlayerChoice, int _iKind, int _iValue)
    {
        Debug.LogWarning(":: DoClickAction() ::");
        if (m_isTestingMode)
        {
            switch (_iKind)
            {
                case -1:
                    m_ThreePigsBg3DZoneMain.HouseAnimation(_iStage, _iPlayerChoice, false);
                    m_ThreePigsBg3DZoneMain.m_isGameOver = true;
                    m_ThreePigsBgMainSelectSuit.OpenAllButThis(_iStage, _iPlayerChoice, m_iFakeServerSendCanSelectBtnAry, m_iFakeServerItemKindAry, m_iFakeServerItemValueAry, false);
                    break;
                case 0:
                    m_ThreePigsBg3DZoneMain.HouseAnimation(_iStage, _iPlayerChoice, true);
                    m_ThreePigsBgMainSelectSuit.ShowScore(_iStage, _iPlayerChoice, _iKind, _iValue);
                    break;
                case 1:
                    m_ThreePigsBg3DZoneMain.m_isNextStage = true;
                    m_ThreePigsBg3DZoneMain.TakeAll(_iStage);
                    // Passes m_iStage-1 after the increment, so for stage 1 it closes stage 1's
                    // score.
                    if (_iStage < 3)
                    {
                        m_isNextStage = true;
                        m_iStage++;
                        Debug.LogWarning("Next Stage");
                        Debug.LogWarning("m_iStage ::"+m_iStage);
						
						m_ThreePigsBgMainSelectSuit.OpenAllButThis(_iStage, _iPlayerChoice, m_iFakeServerSendCanSelectBtnAry, m_iFakeServerItemKindAry, m_iFakeServerItemValueAry, false);
                        m_ThreePigsBg3DZoneMain.SetHouse(m_iStage, m_iFakeServerSendCanSelectBtnAry);
						StartCoroutine(CloseScoreSuit(m_iStage-1, 9.0f));
                    }
                    else
                    {
                        Debug.LogWarning("Finish");
                        m_ThreePigsBgMainSelectSuit.OpenAllButThis(_iStage, _iPlayerChoice, m_iFakeServerSendCanSelectBtnAry, m_iFakeServerItemKindAry, m_iFakeServerItemValueAry, true);
                        StartCoroutine(CloseScoreSuit(m_iStage, 9.0f));
						m_ThreePigsBg3DZoneMain.m_isGameFinish = true;
                    }
                    break;
            }
        }
        else 
        {
            switch (_iKind)
            {
                // The exclamation and sound index 3 fire 4.5 s later, and the other items are
                // revealed with the current clickable list.
                case -1:
					StartCoroutine(ExclamationOpen(4.5f));
					StartCoroutine(PlaySound(3,4.5f));
                    m_ThreePigsBg3DZoneMain.HouseAnimation(_iStage, _iPlayerChoice, false);
                    m_ThreePigsBg3DZoneMain.m_isGameOver = true;
                    m_ThreePigsBgMainSelectSuit.OpenAllButThis(_iStage, _iPlayerChoice, m_iServerBtnClickable, m_iServerItemKindAry, m_iServerItemValueAry, false);
                    StartCoroutine(CloseScoreSuit(m_iStage, 9.0f));
                    break;
                // Plays sound index 11 after 4.5 s, animates the house as standing and shows this
                // pick's value.
                case 0:
					StartCoroutine(PlaySound(11, 4.5f));
                    m_ThreePigsBg3DZoneMain.HouseAnimation(_iStage, _iPlayerChoice, true);
                    m_ThreePigsBgMainSelectSuit.ShowScore(_iStage, _iPlayerChoice, _iKind, _iValue);
                    break;
                // Plays sound index 12 after 2.5 s and clears the whole row; stage 3 is the last
                // stage.
                case 1:
					StartCoroutine(PlaySound(12, 2.5f));
                    m_ThreePigsBg3DZoneMain.m_isNextStage = true;
                    m_ThreePigsBg3DZoneMain.HouseAnimation(_iStage, _iPlayerChoice, true);
                    m_ThreePigsBg3DZoneMain.TakeAll(_iStage);
                    if (_iStage < 3)
                    { 
                        m_isNextStage = true;
                        Debug.LogWarning("Next Stage");
                        Debug.LogWarning("_iStage ::" + _iStage);
                        m_ThreePigsBgMainSelectSuit.OpenAllButThis(_iStage, _iPlayerChoice, m_iServerBtnClickable, m_iServerItemKindAry, m_iServerItemValueAry, false);
                       // The argument is evaluated now, before the increment, so stage 1 closes
                       // stage 1's score 9 s later; the next houses then use the list held for the
                       // next stage.
                       StartCoroutine(CloseScoreSuit(m_iStage, 9.0f));
                        m_iStage++;
                        Debug.LogWarning("m_iStage ::"+m_iStage);
                        m_ThreePigsBg3DZoneMain.SetHouse(m_iStage, m_iServerBtnClickableForNext);
                    }
                    else
                    {
                        Debug.LogWarning("Finish ");
                        m_ThreePigsBgMainSelectSuit.OpenAllButThis(_iStage, _iPlayerChoice, m_iServerBtnClickable, m_iServerItemKindAry, m_iServerItemValueAry, true);
                        StartCoroutine(CloseScoreSuit(m_iStage, 10.0f));
						m_ThreePigsBg3DZoneMain.m_isGameFinish = true;
                    }
                    break;
            }
        }
        // Every kind updates the displayed total 5 s later to the server's running total.
        m_iTotalWin = m_iServerTotalWin;
        StartCoroutine(UpdateMainScore(m_iTotalWin));
    }

	private IEnumerator ExclamationOpen(float _fDelay)
	{
		yield return new WaitForSeconds(_fDelay);
		m_Exclamation.SetActive(true);
	}

	private IEnumerator PlaySound(int _iIndex, float _fDelay)
	{
		yield return new WaitForSeconds(_fDelay);
		AudioManager.Instance.PlaySound(_iIndex);
	}

	/// <summary>
	/// Delayed so the revealed scores stay visible for the given seconds before the suit for that
	/// stage closes.
	/// </summary>
	private IEnumerator CloseScoreSuit(int _iStage, float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        Debug.LogWarning("8888888888888888888888888888888888888888888888");
        Debug.LogWarning(_iStage);
        m_ThreePigsBgMainSelectSuit.CloseScore(_iStage);
    }

    /// <summary>
    /// Called from outside after the click animations finish; it reopens choices and routes to PLAY
    /// or, after a server game over, to GAMEOVER.
    /// </summary>
    public void AnimationFinishDoNext()
    {
        Debug.LogWarning(":: AnimationFinishDoNext() ::");
        m_isCanChoice = true;
        if (!m_isServerGameOver)
        {
            ChangeGameState(GameState.PLAY,0.0f);
        }
        else 
        {
            ChangeGameState(GameState.GAMEOVER, 1.5f);
        }
    }

    public GameObject m_Exclamation;

    /// <summary>
    /// Linear search that returns the first position holding the choice number, or -1 when absent;
    /// in live mode it reads m_iServerBtnClickable, so that must have been set by an init, recovery
    /// or promotion first.
    /// </summary>
    private int GetSendIndex(int _iPlayerChoiceNum)
    {
        if (m_isTestingMode)
        {
            for (int i = 0; i < m_iFakeServerSendCanSelectBtnAry.Length; i++)
            {
                if (_iPlayerChoiceNum == m_iFakeServerSendCanSelectBtnAry[i])
                {
                    return i;
                }
            }
        }
        else //Actual One
        {
            for (int i = 0; i < m_iServerBtnClickable.Length; i++)
            {
                if (_iPlayerChoiceNum == m_iServerBtnClickable[i])
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Public hook that queues END with no delay, returning to the main game on a later frame.
    /// </summary>
    public void EndGame()
    {
        Debug.LogWarning(":: EndGame() ::");
        ChangeGameState(GameState.END, 0.0f);
    }

	private bool m_isCanChoice = true;
    private void ChoiceOnClick(GameObject btn)
    {
		// Checked first, so even a click rejected below consumes the 0.5 s window.
		if (!m_isCanSendCMD)
			return;

		m_isCanSendCMD = false;
		StartCoroutine(OpenSendFlag(0.5f));
		// Disabled at once; every rejection path re-enables it, while an accepted pick keeps that
		// house unclickable.
		btn.GetComponent<Collider>().enabled = false;
		Debug.LogWarning(":: Choice_On_Click() ::");

        if (m_isServerGameOver)
        {
            Debug.LogError("The game is over Can't select _ so return");
            btn.GetComponent<Collider>().enabled = true;
            return;
        }
        // m_isCanChoice stays false from an accepted pick until AnimationFinishDoNext, and the
        // state leaves PLAY for WAITFORCONNECT, so both stop double picks.
        if (!m_isCanChoice || _nGameState != GameState.PLAY)
        {
            if (!m_isCanChoice)
                Debug.LogError(":: m_isCanChoice is False _ so return !! ::");
            
            if(_nGameState != GameState.PLAY)
                Debug.LogError(":: _nGameState != GameState.PLAY _ so return!! ::");

            btn.GetComponent<Collider>().enabled = true;
            return;
        }
        m_ObjChoiceClick = btn;
        ThreePigsBgChoiceBtn _choiceBtn = btn.GetComponent<ThreePigsBgChoiceBtn>();
        // Rejects clicks on houses of another stage, e.g. a stage-2 button while m_iStage is still
        // 1.
        if (_choiceBtn.m_iStage != m_iStage)
        {
            Debug.LogError(":: _choiceBtn.m_iStage != m_iStage (is Not match) _ so return!! ::");
            btn.GetComponent<Collider>().enabled = true;
            return;
        }
        //============================================================//
        //============================================================//
        m_isCanChoice = false;
        // Cleared before sending so that only a reply arriving after this pick triggers
        // ChoiceAPICheck.
        m_isChoiceAPIGet = false;
        m_iPlayerChoiceNum = _choiceBtn.m_iChoiceNum;
        if (m_isTestingMode)
        {
            int _iSendIndex = GetSendIndex(m_iPlayerChoiceNum);
            Debug.LogWarning(":: _iSendIndex :: " + _iSendIndex);
            if (_iSendIndex != -1)
            {
                m_ObjChoiceClick.GetComponent<Collider>().enabled = false;
                FakeServer(_iSendIndex);
                InvokeRepeating("ChoiceAPICheck", 0.0f, 0.1f);
                m_ThreePigsBg3DZoneMain.WolfPlayBlow();
                m_ThreePigsBgMainSelectSuit.ClickConfirm(m_iStage, m_iPlayerChoiceNum);
                ChangeGameState(GameState.WAITFORCONNECT, 0.0f);
            }
            else
            {
                Debug.LogWarning("_iSendIndex Error");
                m_isCanChoice = true;
                Debug.LogWarning("Reset!!!!");
            }
        }
        else
        {
            int _iSendIndex = GetSendIndex(m_iPlayerChoiceNum);
            Debug.LogWarning(":: _iSendIndex ::::: " + _iSendIndex);
            if (_iSendIndex != -1)
            {
                AudioManager.Instance.PlaySound(2);
                m_ObjChoiceClick.GetComponent<Collider>().enabled = false;
                SendData(_iSendIndex);
                // Polls every 0.2 s for the reply; the wolf blow and click confirmation play while
                // waiting.
                InvokeRepeating("ChoiceAPICheck", 0.2f, 0.2f);
                m_ThreePigsBg3DZoneMain.WolfPlayBlow();
                m_ThreePigsBgMainSelectSuit.ClickConfirm(m_iStage, m_iPlayerChoiceNum);
                ChangeGameState(GameState.WAITFORCONNECT, 0.0f);
            }
            else
            {
                Debug.LogWarning("_iSendIndex Error");
                m_isCanChoice = true;
                btn.GetComponent<Collider>().enabled = true;
                Debug.LogWarning("Reset!!!!");
            }
        }
    }

	private IEnumerator OpenSendFlag(float _fDealy)
	{
		yield return new WaitForSeconds(_fDealy);
		m_isCanSendCMD = true;
	}

    /// <summary>
    /// Public send of a pick: protocol 1 with the list index in slot 0.
    /// </summary>
    public void SendData(int _select)
    {
        Dictionary<int, object> sendData = new Dictionary<int, object>();
        sendData[0] = _select;
        HostSend(1, sendData);        
        Debug.Log(" --- Send Data ---  :: " + _select, Debug.PrintLevel.all);
    }
    
    private GameObject m_ObjChoiceClick;
    private int m_iPlayerChoiceNum = 0;
	private bool m_isChoiceAPIGet = false;
    private int m_iTotalWin;
    public NumberAnimation m_NumAnim;


    /// <summary>
    /// Waits 5 s so the counter animates only after the house animations have played.
    /// </summary>
    private IEnumerator UpdateMainScore(int _iScore)
    {
        yield return new WaitForSeconds(5.0f);
        m_NumAnim.SetTargetNumberAnimation(_iScore, true);
    }

    /// <summary>
    /// When a reply flag is up it runs DoClickAction with the stage as it was at click time, since
    /// m_iStage changes only inside that call, then enters ANIMATION and stops polling.
    /// </summary>
    private void ChoiceAPICheck()
    {
        Debug.LogWarning(":: ChoiceApiCheck() ::");

        if (!m_isChoiceAPIGet)
        return;

        Debug.LogWarning("== Get_Item_Kind == :: " + m_iServerItemKind);
        Debug.LogWarning("== Get_Item_Value == :: " + m_iServerItemValue);
        DoClickAction(m_iStage, m_iPlayerChoiceNum, m_iServerItemKind, m_iServerItemValue);
        m_isChoiceAPIGet = false;
        ChangeGameState(GameState.ANIMATION, 0.0f);
        CancelInvoke("ChoiceAPICheck");
    }

    /// <summary>
    /// Five choices 0–4 with kind and value pairs: index 0 loses, indexes 1–3 score 100, 200 and
    /// 300, and index 4 clears the stage; the same layout serves every stage.
    /// </summary>
    private void CreatFakeServerData()
    {
        m_isFakeServerBtnClickable = new bool[5];
        m_isFakeServerBtnClickable[0] = true;
        m_isFakeServerBtnClickable[1] = true;
        m_isFakeServerBtnClickable[2] = true;
        m_isFakeServerBtnClickable[3] = true;
        m_isFakeServerBtnClickable[4] = true;
        m_iFakeServerSendCanSelectBtnAry = new int[5];//怪人開頭
        m_iFakeServerSendCanSelectBtnAry[0] = 0;
        m_iFakeServerSendCanSelectBtnAry[1] = 1;
        m_iFakeServerSendCanSelectBtnAry[2] = 2;
        m_iFakeServerSendCanSelectBtnAry[3] = 3;
        m_iFakeServerSendCanSelectBtnAry[4] = 4;
        //ItemKind ItemValue相對應
        m_iFakeServerItemKindAry = new int[5];
        m_iFakeServerItemKindAry[0] = -1;
        m_iFakeServerItemKindAry[1] = 0;
        m_iFakeServerItemKindAry[2] = 0;
        m_iFakeServerItemKindAry[3] = 0;
        m_iFakeServerItemKindAry[4] = 1;
        m_iFakeServerItemValueAry = new int[5];
        m_iFakeServerItemValueAry[0] = 50;
        m_iFakeServerItemValueAry[1] = 100;
        m_iFakeServerItemValueAry[2] = 200;
        m_iFakeServerItemValueAry[3] = 300;
        m_iFakeServerItemValueAry[4] = 400;
        m_iServerStage = 1;
        m_iStage = m_iServerStage;
        m_isServerConnect = true;
    }

    bool[] m_isFakeServerBtnClickable;
    int[] m_iFakeServerItemKindAry;
    int[] m_iFakeServerItemValueAry;
    int m_iFakeServerStage;
    int[] m_iFakeServerSendCanSelectBtnAry;
    int m_iFakeServerSendItemKind;
    int m_iFakeServerSendItemValue;

    /// <summary>
    /// Stands in for the server reply; e.g. selecting index 4 gives kind 1 and value 400 and raises
    /// m_iServerStage, and starting from 1 a third such pick reaches 4 and sets game over.
    /// </summary>
    private void FakeServer(int _iPlayerSelect)
    {
        Debug.LogWarning("_iPlayerSelect :: " + _iPlayerSelect);
        if (!m_isFakeServerBtnClickable[_iPlayerSelect])
            return;

        switch (m_iFakeServerItemKindAry[_iPlayerSelect])
        {
            case -1: //*壞掉*
                m_iServerItemKind = m_iFakeServerItemKindAry[_iPlayerSelect];
                m_iServerItemValue = m_iFakeServerItemValueAry[_iPlayerSelect];
                m_iServerItemKindAry = m_iFakeServerItemKindAry;
                m_iServerItemValueAry = m_iFakeServerItemValueAry;
                Debug.LogWarning("000000");
                break;
            case 0:
                m_iServerItemKind = m_iFakeServerItemKindAry[_iPlayerSelect];
                m_iServerItemValue = m_iFakeServerItemValueAry[_iPlayerSelect];
                    Debug.LogWarning("1111111");
                break;
            case 1: //*過關(跟tack)*
                m_iServerItemKind = m_iFakeServerItemKindAry[_iPlayerSelect];
                m_iServerItemValue = m_iFakeServerItemValueAry[_iPlayerSelect];
                m_iServerItemKindAry = m_iFakeServerItemKindAry;
                m_iServerItemValueAry = m_iFakeServerItemValueAry;
                m_iServerStage++;
                Debug.LogWarning("22222222");
                break;
        }
        // Writes the same kind and value the switch already wrote, so a non-breaking pick keeps
        // them.
        if (m_iFakeServerItemKindAry[_iPlayerSelect] != -1)
        {
                m_iServerItemKind = m_iFakeServerItemKindAry[_iPlayerSelect];
                m_iServerItemValue = m_iFakeServerItemValueAry[_iPlayerSelect];
        }
        Debug.LogWarning("m_iServerItemKind :::::  " + m_iServerItemKind);
        Debug.LogWarning("m_iServerStage ::::::  " + m_iServerStage);
        // Mirrors the end conditions: a breaking pick or a stage-clearing pick that pushes the
        // fake stage to 4.
        if (m_iServerItemKind == -1)
        {
            m_isServerGameOver = true;
        }
        else if (m_iServerItemKind == 1 && m_iServerStage == 4)
        {
            m_isServerGameOver =true;
        }
		m_isChoiceAPIGet = true;
    }

    //----------------------------- Server Send -----------------------------

	public void ReceiveData(int nPrtID, Dictionary<int, object> Params)
    {
        // Dispatches on the protocol id; every resolver that updates pick data raises
        // m_isChoiceAPIGet for ChoiceAPICheck.
        Debug.LogWarning("\\\\\\\\\\Bonus ReceiveData//////////");
        switch ((BonusDataKind)nPrtID)
        {
            case BonusDataKind.ERROR:
                Debug.LogWarning(" ==== ::SERVER_SEND_ERROR:: ==== ");
                break;
            case BonusDataKind.LEVEL:
                Debug.LogWarning(" ==== ::SERVER_SEND_NEXT_LEVEL:: ==== ");
                ResolveLevelData(Params);                
                break;
            case BonusDataKind.RECOVER:
                Debug.LogWarning(" ==== ::SERVER_SEND_RECOVERY:: ==== ");
                ResolveRecoveryData(Params);                
                break;
            case BonusDataKind.RESULT:
                Debug.LogWarning(" ==== ::SERVER_SEND_RESULT:: ==== ");
                ResolveResultData(Params);                
                break;
            case BonusDataKind.INIT:
                Debug.LogWarning(" ==== ::SERVER_SEND_INIT:: ==== ");
                ResolveInitData(Params);                
                break;
        }        
    }
    /// <summary>
    /// Missing keys leave earlier values; the casts unbox, so a boxed value of another type, such
    /// as a long, throws InvalidCastException; the connect flag is raised even with no keys.
    /// </summary>
    private void ResolveInitData(Dictionary<int, object> _BonusData)
    {
        Debug.LogWarning(" **** Resolve_Init_Data **** ");
        if (_BonusData.ContainsKey((int)BonusDataKey.BONUS_STAGE))
        {
            Debug.LogWarning("--Bonus_Stage--" + (int)_BonusData[(int)BonusDataKey.BONUS_STAGE]);
            m_iServerStage = (int)_BonusData[(int)BonusDataKey.BONUS_STAGE];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.Can_Select))
        {
            Debug.LogWarning("--Patch_List --" + (int[])_BonusData[(int)BonusDataKey.Can_Select]);
            m_iServerBtnClickable = (int[])_BonusData[(int)BonusDataKey.Can_Select];
        }
        m_isServerConnect = true;
    }
    /// <summary>
    /// The clickable list goes to the next-stage holder, and ITEM_STATE is accepted but not stored.
    /// </summary>
    private void ResolveLevelData(Dictionary<int, object> _BonusData)
    {
        Debug.LogWarning(" **** Resolve_Level_Data **** ");
        if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND))
        {
            m_iServerItemKind = (int)_BonusData[(int)BonusDataKey.ITEM_KIND];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE))
        {
            m_iServerItemValue = (int)_BonusData[(int)BonusDataKey.ITEM_VALUE];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_STATE))
        {
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE_ARRARY))
        {
            m_iServerItemValueAry = (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND_ARRARY))
        {
            m_iServerItemKindAry = (int[])_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.BONUS_STAGE))
        {
            m_iServerStage = (int)_BonusData[(int)BonusDataKey.BONUS_STAGE];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.TOTAL_WIN))
        {
            m_iServerTotalWin = (int)_BonusData[(int)BonusDataKey.TOTAL_WIN];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.Can_Select))
        {
            m_iServerBtnClickableForNext = (int[])_BonusData[(int)BonusDataKey.Can_Select];
        }
        m_isChoiceAPIGet = true;
    }
    /// <summary>
    /// Only logs; recovery state arrives through the static Recovery methods.
    /// </summary>
    private void ResolveRecoveryData(Dictionary<int, object> _BonusData)
    {
        Debug.LogWarning(" **** Resolve_Recovery_Data **** ");
    }
    /// <summary>
    /// Same keys as a level reply plus PER_LINE_BET, which must be boxed as a float to unbox.
    /// </summary>
    private void ResolveResultData(Dictionary<int, object> _BonusData)
    {
        Debug.LogWarning(" === Resolve_Result_Data === ");
        if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND))
        {
            Debug.LogWarning("--ItemKind--" + (int)_BonusData[(int)BonusDataKey.ITEM_KIND]);
            m_iServerItemKind = (int)_BonusData[(int)BonusDataKey.ITEM_KIND];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE))
        {
            Debug.LogWarning("--ItemValue--" + (int)_BonusData[(int)BonusDataKey.ITEM_VALUE]);
            m_iServerItemValue = (int)_BonusData[(int)BonusDataKey.ITEM_VALUE];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_STATE))
        {
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE_ARRARY))
        {
            Debug.LogWarning("--ItemValue array--" + (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY]);
            m_iServerItemValueAry = (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND_ARRARY))
        {
            Debug.LogWarning("--ItemKind array--" + (int[])_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY]);
            m_iServerItemKindAry = (int[])_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.BONUS_STAGE))
        {
            Debug.LogWarning("--BonusStage--" + (int)_BonusData[(int)BonusDataKey.BONUS_STAGE]);
            m_iServerStage = (int)_BonusData[(int)BonusDataKey.BONUS_STAGE];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.TOTAL_WIN))
        {
            Debug.LogWarning("--totalwin--" + (int)_BonusData[(int)BonusDataKey.TOTAL_WIN]);
            m_iServerTotalWin = (int)_BonusData[(int)BonusDataKey.TOTAL_WIN];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.PER_LINE_BET))
        {
            Debug.LogWarning("--perlinebet--" + (float)_BonusData[(int)BonusDataKey.PER_LINE_BET]);
            m_iServerPerLineBet = (float)_BonusData[(int)BonusDataKey.PER_LINE_BET];
        }

        // Marks the round over, so AnimationFinishDoNext goes to GAMEOVER and ChoiceOnClick
        // refuses further picks.
        m_isServerGameOver = true;
        m_isChoiceAPIGet = true;
    }



    //------------------------------ Bonus Recovery -------------------------------

    public static void Recovery(Dictionary<int, object> Params)
    {
        // Uses the indexer, so any of the six keys being absent throws KeyNotFoundException,
        // unlike the instance resolvers, which check ContainsKey.
        Debug.LogWarning(" **** Resolve_Recovery_Data **** ");
        Recovery((int[])Params[(int)BonusDataKey.ITEM_STATE], (int[])Params[(int)BonusDataKey.ITEM_VALUE_ARRARY], (int[])Params[(int)BonusDataKey.ITEM_KIND_ARRARY],
                 (int)Params[(int)BonusDataKey.BONUS_STAGE], (int)Params[(int)BonusDataKey.TOTAL_WIN], (int[])Params[(int)BonusDataKey.Can_Select]);
    }

    /// <summary>
    /// Stores references for RecoverDataSet to copy when Start runs; it must be called before
    /// Start, since Start reads m_isRecover only once.
    /// </summary>
    public static void Recovery(int[] _ItemStateAry, int[] _ItemValueAry, int[] _ItemKind, int _bonusStage, int _TotalWin, int[] _PatchList)
    {
        Debug.LogWarning(" ********** Resolve_Recovery_Data ********** ");

        s_iItemStateAry = _ItemStateAry;
        s_iItemValue = _ItemValueAry;
        s_iItemKind = _ItemKind;
        s_iBonusStage = _bonusStage;
        s_iTotalWin = _TotalWin;
        s_iPatchList = _PatchList;

        m_isServerConnect = true;
        m_isRecover = true;
    }

}
