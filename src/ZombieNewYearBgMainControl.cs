/*
 * Runs a staged pick bonus game. Requests go to the host through the static HostSend delegate, and
 * replies come back through ReceiveData. Delayed GameState changes move the scene along. Start
 * either asks the host for init data or restores values that the static Recovery methods stored
 * earlier. INIT or RECOVERY then builds the houses and enters SPIN. In SPIN, a click is turned
 * into an index in the clickable list and sent. A repeating ChoiceAPICheck waits for a receive
 * handler or FakeServer to raise m_isChoiceAPIGet, then DoClickAction plays the outcome by item
 * kind. AnimationFinishDoNext returns to SPIN or moves on through GAMEOVER and RESULT, and EndGame
 * leads to END.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieNewYearBgMainControl : MonoBehaviour
{
	/// <summary>
	/// Collaborators driven from here: the 3D zone plays house animations and stage changes, the
	/// select suit shows choices, scores and reveals, and the result control shows the final total.
	/// </summary>
	public ThreePigsBg3DZoneMain m_ThreePigsBg3DZoneMain;
	public ThreePigsBgMainSelectSuit m_ThreePigsBgMainSelectSuit;
	public ThreePigsBgResultControl m_ThreePigsBgResultControl;
	public AudioManager m_AudioManager;

    /// <summary>
    /// When true, picks are answered locally by FakeServer from the arrays built in
    /// CreatFakeServerData, and HostSend is never called.
    /// </summary>
    private bool m_isTestingMode;
    //------------------------------------------------------------
    public enum GameState
    {
        NONE = 0,
        INIT,
        IDLE,
        WAITFORCONNECT,
        RECOVERY,
        ENTER,
        SPIN,
        ANIMATION,
        CHECK,
        GAMEOVER,
        RESULT,
        END
    };
    /// <summary>
    /// Protocol ids that ReceiveData dispatches on; an id not listed here is ignored.
    /// </summary>
    private enum BonusDataKind
    {
        ERROR = 0,
        NEXT = 2,
        RECOVER = 3,
        RESULT = 4,
        INIT = 5
    };
    /// <summary>
    /// Integer keys of the parameter dictionaries sent and received; each is cast to int at the
    /// point of use.
    /// </summary>
    private enum BonusDataKey
    {
        None = -1,//初始化用
        ITEM_KIND = 0,//物品種類
        ITEM_VALUE = 1,//分數
        ITEM_STATE = 2,//物品狀態(全部消除不見=0)
        ITEM_VALUE_ARRARY = 3,//物品分數 array
        ITEM_KIND_ARRARY = 4,//物品種類 array
        BONUS_STAGE = 5,//關卡
        TOTAL_WIN = 7,//累計魔力= total Win
        PER_LINE_BET = 8,//押多少錢
        Can_Select = 9,//可選的選項陣列
    };

	/// <summary>
	/// Hidden in Awake through InitObject.
	/// </summary>
	public GameObject ResultTable;
    //
    public delegate void HostProtocol(int nPrtID, Dictionary<int, object> Params);
    public static HostProtocol HostSend;

    //=======================
    // 奖金游戏上一次的结果
    public static float GetBonusWin()
    {
        return s_fBonusWin;
    }
    private static float s_fBonusWin = 0f;

    /// <summary>
    /// -1 means not set. In RESULT, any value of 0 or more replaces m_iServerPerLineBet before
    /// ShowResult.
    /// </summary>
    private static float s_fPerLineBet = -1;
    public static void SetPerLineBet(float f)
    {
        s_fPerLineBet = f;
    }
    //
    static ZombieNewYearBgMainControl _Instance = null;
    /// <summary>
    /// Lazily looks up the GameObject named "BonusGame". The !_Instance test uses Unity's object
    /// truth check, so a destroyed instance also triggers a new lookup. If no such object exists,
    /// Find returns null and GetComponent throws.
    /// </summary>
    public static ZombieNewYearBgMainControl Instance
    {
        get
        {
            if (!_Instance)
            {
                _Instance = GameObject.Find("BonusGame").GetComponent<ZombieNewYearBgMainControl>();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Asks the host for the opening data, using the same id 1 as a pick. ITEM_KIND carries -1
    /// here, while a pick sends an index of 0 or more, because ChoiceOnClick never sends -1.
    /// </summary>
    private void SendDataInit()
    {
        Dictionary<int, object> SendData = new Dictionary<int, object>();

        Debug.Log("SendDataInit ", Debug.PrintLevel.all);

        SendData[(int)BonusDataKey.ITEM_KIND] = -1;
        HostSend(1, SendData);
    }
    //
    void Awake()
    {
        // Syncs mute once at startup; Start then keeps it in sync every 0.5 s.
        InitObject();
        AudioManager.Instance.SyncMute(!GameManager.Instance.m_bIsSoundOn);
    }
    //
    private void CheckSoundIsMute()//檢查音效開關
    {
        AudioManager.Instance.SyncMute(!GameManager.Instance.m_bIsSoundOn);
    }
    //
    void InitObject()
    {
		ResultTable.SetActive(false);
    }
    //
    void Start()
    {
        Debug.LogWarning(":: Start() ::");
        // Invoked by method name, so renaming CheckSoundIsMute stops the polling without a compile
        // error.
        InvokeRepeating("CheckSoundIsMute", 0f, 0.5f);
        if (m_isTestingMode)
        {
            // 模擬資料設置
            CreatFakeServerData();
        }
        else
        {
            Debug.LogWarning("---------m_isRecover-------    " + m_isRecover);
            // Without recovery data, the game only waits here; the host's INIT reply
            // (ReceiveInitData) moves it to INIT.
            if (!m_isRecover)
            {
                SendDataInit();
            }
            else
            {
                // Copies the static recovery values into instance fields first, so
                // RecoverGameStart finds them when RECOVERY runs 0.1 s later.
                RecoverDataSet();
                ChangeGameState(GameState.RECOVERY, 0.1f);
            }
        }
    }
    //
    private void RecoverDataSet()
    {
        m_iStage = s_iBonusStage;
        // Array assignment shares the array, so the instance field and the static refer to the
        // same values.
        m_iServerItemValueAry = s_iItemValue;
        m_iServerTotalWin = s_iTotalWin;
        m_iServerBtnClickable = s_iPatchList;

        // Shows the restored total straight away, with no wait for a new pick.
        m_NumAnim.SetTargetNumberAnimation(m_iServerTotalWin, true);
    }
    //
    private void InitGame()
    {
        Debug.LogWarning(":: InitGame() ::");
        if (!m_isServerConnect)
        {
            return;
        }
        if (m_isTestingMode)
        {
            if (!m_isRecover)
            {
                ChangeGameState(GameState.INIT, 0f);
            }
            else
            {
                ChangeGameState(GameState.RECOVERY, 0f);
            }
        }
        else
        {
            if (!m_isRecover)
            {
                ChangeGameState(GameState.INIT, 0f);
            }
            else
            {
                ChangeGameState(GameState.RECOVERY, 0f);
            }
        }
        m_isServerConnect = false;
        CancelInvoke("InitGame");
    }
    //遊戲正式開始
    private void InitGameStart()
    {
        Debug.LogWarning(":: InitGameStart() ::");
        // Binds the click handlers before SPIN is entered, so the first click already reaches
        // ChoiceOnClick.
        SetButtonevent();

        if (m_isTestingMode)
        {
            m_ThreePigsBg3DZoneMain.SetHouse(m_iServerStage, m_iFakeServerSendCanSelectBtnAry);
            m_ThreePigsBgMainSelectSuit.SetToStandby(m_iServerStage, m_iFakeServerSendCanSelectBtnAry);
        }
        else
        {
            AudioManager.Instance.SetMusicState(0);

            // Builds the houses and the standby choices from the stage and clickable list that
            // ReceiveInitData stored.
            m_ThreePigsBg3DZoneMain.SetHouse(m_iServerStage, m_iServerBtnClickable);
            m_ThreePigsBgMainSelectSuit.SetToStandby(m_iServerStage, m_iServerBtnClickable);
        }

        // Entering SPIN is what lets ChoiceOnClick accept picks.
        ChangeGameState(GameState.SPIN, 0.1f);
    }
    private void RecoverGameStart()
    {
        Debug.LogWarning(":: RecoverGameStart() ::");
        SetButtonevent();
        if (m_isTestingMode)
        {
            // Recovery builds the houses with the already revealed values, so earlier picks are
            // shown as opened.
            m_ThreePigsBg3DZoneMain.SetHouseRecovery(m_iStage, m_iFakeServerSendCanSelectBtnAry, m_iFakeServerItemValueAry);
            m_ThreePigsBgMainSelectSuit.SetToRecover(m_iStage, m_iFakeServerSendCanSelectBtnAry, m_iFakeServerItemValueAry);
        }
        else
        {
            m_ThreePigsBg3DZoneMain.SetHouseRecovery(s_iBonusStage, m_iServerBtnClickable, s_iItemValue);
            m_ThreePigsBgMainSelectSuit.SetToRecover(m_iStage, m_iServerBtnClickable, m_iServerItemValueAry);
        }
        ChangeGameState(GameState.SPIN, 0.1f);
        // Cleared after the restore so the rest of the session follows the normal path.
        m_isRecover = false;
    }
    // GameState 狀態檢查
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
                {
                    RecoverGameStart();
                }
                break;
            case GameState.SPIN:
                // Set by DoClickAction when a stage is cleared. The new stage's choices are laid
                // out only once play is back in SPIN.
                if (m_isNextStage)//=========只有換到下一層時=========
                {
                    if (m_isTestingMode)
                    {
                        m_ThreePigsBgMainSelectSuit.SetToStandby(m_iStage, m_iFakeServerSendCanSelectBtnAry);
                    }
                    else
                    {
                        m_ThreePigsBgMainSelectSuit.SetToStandby(m_iStage, m_iServerBtnClickableForNext);
                        // From here GetSendIndex maps clicks against the new stage's list. Until
                        // now the old list stayed in place, so the reveal in DoClickAction could
                        // use it.
                        m_iServerBtnClickable = m_iServerBtnClickableForNext;
                    }
                    m_isNextStage = false;
                }
                break;
            case GameState.ANIMATION:
                break;
            case GameState.GAMEOVER:
                Debug.LogWarning("GAME_OVER");
                // GAMEOVER only chains to RESULT after 1.5 s.
                ChangeGameState(GameState.RESULT, 1.5f);
                break;
            case GameState.RESULT:
                AudioManager.Instance.SetMusicState(3);
				if (s_fPerLineBet >= 0)
					m_iServerPerLineBet = s_fPerLineBet;
				m_ThreePigsBgResultControl.ShowResult(m_iServerTotalWin, m_iServerPerLineBet);

                break;
            case GameState.END:
                Debug.LogWarning(":: END_GAME_back_to_MAIN_GAME :: ");
                // Hands control back to the main game. EndGame requests this state.
                BonusGameManager.Instance.ToMainGame();
                break;
        }
    }
    //
    private void SetButtonevent()
    {
        Debug.LogWarning(":: SetButtonevent() ::");
        for (int i = 0; i < m_ObjGrassHouseBtnAry.Length; i++)
        {
            UIEventListener.Get(m_ObjGrassHouseBtnAry[i]).onClick = this.ChoiceOnClick;
        }
        for (int i = 0; i < m_ObjWoodHouseBtnAry.Length; i++)
        {
            UIEventListener.Get(m_ObjWoodHouseBtnAry[i]).onClick = this.ChoiceOnClick;
        }
        for (int i = 0; i < m_ObjBrickHouseBtnAry.Length; i++)
        {
            UIEventListener.Get(m_ObjBrickHouseBtnAry[i]).onClick = this.ChoiceOnClick;
        }
    }
    //
    private GameState _nGameState = GameState.NONE;
    private GameState m_NextGameState;
    /// <summary>
    /// Only the newest target is kept in m_NextGameState, while each call starts its own coroutine.
    /// For example, ChangeGameState(GAMEOVER, 1.5f) followed by ChangeGameState(END, 0f) applies
    /// END on the next frame and applies END again when the 1.5 s ends. A delay of 0 still waits
    /// one frame.
    /// </summary>
    private void ChangeGameState(GameState _state, float _fDelay)
    {
        Debug.LogWarning("GameState = " + _state + "    " + _fDelay);
        m_NextGameState = _state;
        StartCoroutine(ChangeGameState(_fDelay));
    }
    IEnumerator ChangeGameState(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        _nGameState = m_NextGameState;
        GameStateCheck();
    }
    //

    //點擊選項圖片的動作
    private bool m_isNextStage;
    private GameObject m_ObjChoiceClick;
    private int m_iPlayerChoiceNum;
    /// <summary>
    /// Reply flag: raised by ReceiveNextData, ReceiveResultData or FakeServer, and polled and
    /// cleared by ChoiceAPICheck.
    /// </summary>
    private bool m_isChoiceAPIGet = false;
    public NumberAnimation m_NumAnim;
    /// <summary>
    /// Plays the outcome of a pick by kind: -1 ends the game, 0 shows a score, 1 clears the stage.
    /// Any other kind matches no case and only updates the score.
    /// </summary>
    private void DoClickAction(int _iStage, int _iPlayerChoice, int _iKind, int _iValue)
    {
        Debug.LogWarning(":: DoClickAction() ::");
        if (m_isTestingMode)
        {
            switch (_iKind)
            {
                // 測試模式用 遊戲結束
                #region -1
                case -1://烏鴉抓走
                    m_ThreePigsBg3DZoneMain.HouseAnimation(_iStage, _iPlayerChoice, false);
                    m_ThreePigsBg3DZoneMain.m_isGameOver = true;

                    m_ThreePigsBgMainSelectSuit.OpenAllButThis(_iStage, _iPlayerChoice, m_iFakeServerSendCanSelectBtnAry, m_iFakeServerItemKindAry, m_iFakeServerItemValueAry, false);
                    break;
                #endregion
                // 測試模式用 數值
                #region 0
                case 0://現金數量
                    m_ThreePigsBg3DZoneMain.HouseAnimation(_iStage, _iPlayerChoice, true);
                    m_ThreePigsBgMainSelectSuit.ShowScore(_iStage, _iPlayerChoice, _iKind, _iValue);
                    break;
                #endregion
                // 測試模式用 過關了
                #region 1
                case 1://換下一關
                    m_ThreePigsBg3DZoneMain.m_isNextStage = true;
                    m_ThreePigsBg3DZoneMain.TakeAll(_iStage);
                    if (_iStage < 3)
                    {
                        m_isNextStage = true;
                        m_iStage++;
                        Debug.LogWarning("Next Stage");
                        Debug.LogWarning("m_iStage ::" + m_iStage);
                        //display URA_HOUSE
                        m_ThreePigsBgMainSelectSuit.OpenAllButThis(_iStage, _iPlayerChoice, m_iFakeServerSendCanSelectBtnAry, m_iFakeServerItemKindAry, m_iFakeServerItemValueAry, false);
                        m_ThreePigsBg3DZoneMain.SetHouse(m_iStage, m_iFakeServerSendCanSelectBtnAry);
                        StartCoroutine(CloseScoreSuit((m_iStage - 1), 9f));
                    }
                    else
                    {
                        Debug.LogWarning("Finish");
                        m_ThreePigsBgMainSelectSuit.OpenAllButThis(_iStage, _iPlayerChoice, m_iFakeServerSendCanSelectBtnAry, m_iFakeServerItemKindAry, m_iFakeServerItemValueAry, true);
                        StartCoroutine(CloseScoreSuit((m_iStage), 9f));
                        m_ThreePigsBg3DZoneMain.m_isGameFinish = true;
                    }
                    break;
                #endregion
            }
        }
        else
        {
            switch (_iKind)
            {
                // 遊戲結束
                #region -1
                case -1://烏鴉抓走
                    // After 4.5 s the exclamation object is shown and sound 3 plays. Meanwhile the
                    // house animation and the reveal of every other choice start now, with the
                    // last argument false.
                    StartCoroutine(ExclamationOpen(4.5f));
                    StartCoroutine(PlaySound(3, 4.5f));
                    m_ThreePigsBg3DZoneMain.HouseAnimation(_iStage, _iPlayerChoice, false);
                    m_ThreePigsBg3DZoneMain.m_isGameOver = true;

                    m_ThreePigsBgMainSelectSuit.OpenAllButThis(_iStage, _iPlayerChoice, m_iServerBtnClickable, m_iServerItemKindAry, m_iServerItemValueAry, false);
                    StartCoroutine(CloseScoreSuit((m_iStage), 9f));
                    break;
                #endregion
                // 繼續
                #region 0
                case 0://現金數量
                    StartCoroutine(PlaySound(11, 4.5f));
                    m_ThreePigsBg3DZoneMain.HouseAnimation(_iStage, _iPlayerChoice, true);
                    m_ThreePigsBgMainSelectSuit.ShowScore(_iStage, _iPlayerChoice, _iKind, _iValue);
                    break;
                #endregion
                // 過關
                #region 1
                case 1://換下一關
                    StartCoroutine(PlaySound(12, 2.5f));
                    m_ThreePigsBg3DZoneMain.m_isNextStage = true;
                    // Clearing a stage also animates the picked house before TakeAll runs on the
                    // whole stage.
                    m_ThreePigsBg3DZoneMain.HouseAnimation(_iStage, _iPlayerChoice, true);
                    m_ThreePigsBg3DZoneMain.TakeAll(_iStage);
                    if (_iStage < 3)
                    {
                        m_isNextStage = true;
                        Debug.LogWarning("Next Stage");
                        Debug.LogWarning("_iStage ::" + _iStage);
                        //display URA_HOUSE
                        m_ThreePigsBgMainSelectSuit.OpenAllButThis(_iStage, _iPlayerChoice, m_iServerBtnClickable, m_iServerItemKindAry, m_iServerItemValueAry, false);
                        StartCoroutine(CloseScoreSuit((m_iStage), 9f));
                        m_iStage++;
                        Debug.LogWarning("m_iStage ::" + m_iStage);
                        // Houses for the new stage come from the list kept for the next stage. The
                        // standby choices follow later, in SPIN.
                        m_ThreePigsBg3DZoneMain.SetHouse(m_iStage, m_iServerBtnClickableForNext);
                    }
                    else
                    {
                        // Clearing the top stage (3) reveals with the last argument true, closes
                        // the scores after 10 s and marks the zone finished.
                        Debug.LogWarning("Finish ");
                        m_ThreePigsBgMainSelectSuit.OpenAllButThis(_iStage, _iPlayerChoice, m_iServerBtnClickable, m_iServerItemKindAry, m_iServerItemValueAry, true);
                        StartCoroutine(CloseScoreSuit((m_iStage), 10f));
                        m_ThreePigsBg3DZoneMain.m_isGameFinish = true;
                    }
                    break;
                    #endregion
            }
        }

        // Runs after every kind. It copies the host's running total and animates the counter to it
        // 5 s later.
        m_iTotalWin = m_iServerTotalWin;
        StartCoroutine(UpdateMainScore(m_iTotalWin));
    }
    IEnumerator ExclamationOpen(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        m_Exclamation.SetActive(true);
    }
    IEnumerator PlaySound(int _iIndex, float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        AudioManager.Instance.PlaySound(_iIndex);
    }
    //
    IEnumerator CloseScoreSuit(int _iStage, float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        Debug.LogWarning("8888888888888888888888888888888888888888888888");
        Debug.LogWarning(_iStage);
        m_ThreePigsBgMainSelectSuit.CloseScore(_iStage);
    }
    //Receive_Animation_End
    public void AnimationFinishDoNext()
    {
        Debug.LogWarning(":: AnimationFinishDoNext() ::");
        m_isCanChoice = true;
        if (!m_isServerGameOver)
        {
            ChangeGameState(GameState.SPIN, 0);
        }
        else
        {
            ChangeGameState(GameState.GAMEOVER, 1.5f);
        }
    }
    //這裡是拿 0123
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
        else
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
    //
    public void EndGame()
    {
        Debug.LogWarning(":: EndGame() ::");
        ChangeGameState(GameState.END, 0f);
    }

    // -------------- Client -------------------
    private bool m_isCanSendCMD = true;
    /// <summary>
    /// Allows one pick per reply cycle. A valid pick clears it and AnimationFinishDoNext sets it
    /// again.
    /// </summary>
    private bool m_isCanChoice = true;
    private void ChoiceOnClick(GameObject btn)
    {
        if (!m_isCanSendCMD)
        {
            return;
        }
        m_isCanSendCMD = false;
        StartCoroutine(OpenSendFlag(0.5f));
        // The collider is disabled up front, and each rejection below turns it back on so that
        // button can still be clicked.
        btn.GetComponent<Collider>().enabled = false;
        Debug.LogWarning(":: Choice_On_Click() ::");
        if (m_isServerGameOver)
        {
            Debug.LogError("The game is over Can't select _ so return");
            btn.GetComponent<Collider>().enabled = true;
            return;
        }
        if (!m_isCanChoice || _nGameState != GameState.SPIN)
        {
            if (!m_isCanChoice)
            {
                Debug.LogError(":: m_isCanChoice is False _ so return !! ::");
            }
            if (_nGameState != GameState.SPIN)
            {
                Debug.LogError(":: _nGameState != GameState.PLAY _ so return!! ::");
            }
            btn.GetComponent<Collider>().enabled = true;
            return;
        }

        m_ObjChoiceClick = btn;
        ThreePigsBgChoiceBtn _choiceBtn = btn.GetComponent<ThreePigsBgChoiceBtn>();
        // Rejects a button that belongs to a stage other than the current one.
        if (_choiceBtn.m_iStage != m_iStage)
        {
            Debug.LogError(":: _choiceBtn.m_iStage != m_iStage (is Not match) _ so return!! ::");
            btn.GetComponent<Collider>().enabled = true;
            return;
        }

        m_isCanChoice = false;
        m_isChoiceAPIGet = false;
        m_iPlayerChoiceNum = _choiceBtn.m_iChoiceNum;
        if (m_isTestingMode)
        {
            int _iSendIndex;
            _iSendIndex = GetSendIndex(m_iPlayerChoiceNum);
            Debug.LogWarning(":: _iSendIndex :: " + _iSendIndex);
            if (_iSendIndex != -1)
            {
                m_ObjChoiceClick.GetComponent<Collider>().enabled = false;
                FakeServer(_iSendIndex);
                // Starts polling for the reply. FakeServer has already answered synchronously, so
                // the first check at 0 s finds it.
                InvokeRepeating("ChoiceAPICheck", 0f, 0.1f);
                m_ThreePigsBg3DZoneMain.WolfPlayBlow();
                m_ThreePigsBgMainSelectSuit.ClickConfirm(m_iStage, m_iPlayerChoiceNum);
                // Leaving SPIN makes ChoiceOnClick reject further clicks until the reply is played
                // and AnimationFinishDoNext returns to SPIN.
                ChangeGameState(GameState.WAITFORCONNECT, 0f);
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
            int _iSendIndex;
            _iSendIndex = GetSendIndex(m_iPlayerChoiceNum);
            Debug.LogWarning(":: _iSendIndex ::::: " + _iSendIndex);
            if (_iSendIndex != -1)
            {
                AudioManager.Instance.PlaySound(2);
                m_ObjChoiceClick.GetComponent<Collider>().enabled = false;
                SendData(_iSendIndex);
                // Polls every 0.2 s until a receive handler raises m_isChoiceAPIGet.
                InvokeRepeating("ChoiceAPICheck", 0.2f, 0.2f);
                m_ThreePigsBg3DZoneMain.WolfPlayBlow();
                m_ThreePigsBgMainSelectSuit.ClickConfirm(m_iStage, m_iPlayerChoiceNum);
                ChangeGameState(GameState.WAITFORCONNECT, 0f);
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
    IEnumerator OpenSendFlag(float _fDealy)
    {
        yield return new WaitForSeconds(_fDealy);
        m_isCanSendCMD = true;
    }
    //送出使用者選的
    public void SendData(int _select)
    {
        Dictionary<int, object> SendData = new Dictionary<int, object>();

        SendData[(int)BonusDataKey.ITEM_KIND] = _select;

        HostSend(1, SendData);
        Debug.Log(" --- Send Data ---  :: " + _select, Debug.PrintLevel.all);
    }
    //
    IEnumerator UpdateMainScore(int _iScore)
    {
        yield return new WaitForSeconds(5f);
        m_NumAnim.SetTargetNumberAnimation(_iScore, true);
    }
    //
    private void ChoiceAPICheck()
    {
        Debug.LogWarning(":: ChoiceApiCheck() ::");
        if (!m_isChoiceAPIGet)
        {
            return;
        }
        Debug.LogWarning("== Get_Item_Kind == :: " + m_iServerItemKind);
        Debug.LogWarning("== Get_Item_Value == :: " + m_iServerItemValue);
        DoClickAction(m_iStage, m_iPlayerChoiceNum, m_iServerItemKind, m_iServerItemValue);
        m_isChoiceAPIGet = false;
        ChangeGameState(GameState.ANIMATION, 0f);
        CancelInvoke("ChoiceAPICheck");
    }
    //
    //---------------------------測試區域------------------------
    private void CreatFakeServerData()
    {
        int _iSeverSend;
        _iSeverSend = 0;
        m_isFakeServerBtnClickable = new bool[5];
        m_isFakeServerBtnClickable[0] = true;
        m_isFakeServerBtnClickable[1] = true;
        m_isFakeServerBtnClickable[2] = true;
        m_isFakeServerBtnClickable[3] = true;
        m_isFakeServerBtnClickable[4] = true;

        m_iFakeServerSendCanSelectBtnAry = new int[5];
        m_iFakeServerSendCanSelectBtnAry[0] = _iSeverSend;
        _iSeverSend += 1;
        m_iFakeServerSendCanSelectBtnAry[1] = _iSeverSend;
        _iSeverSend += 1;
        m_iFakeServerSendCanSelectBtnAry[2] = _iSeverSend;
        _iSeverSend += 1;
        m_iFakeServerSendCanSelectBtnAry[3] = _iSeverSend;
        _iSeverSend += 1;
        m_iFakeServerSendCanSelectBtnAry[4] = _iSeverSend;
        _iSeverSend += 1;

        m_iFakeServerItemKindAry = new int[5];
        m_iFakeServerItemKindAry[0] = -1;
        m_iFakeServerItemKindAry[1] = 0;
        m_iFakeServerItemKindAry[2] = 0;
        m_iFakeServerItemKindAry[3] = 0;
        m_iFakeServerItemKindAry[4] = 1;

        m_iFakeServerItemValueAry = new int[5];
        m_iFakeServerItemValueAry[0] = 50;//這個是吃到鳥的減少 魔力
        m_iFakeServerItemValueAry[1] = 100;
        m_iFakeServerItemValueAry[2] = 200;
        m_iFakeServerItemValueAry[3] = 300;
        m_iFakeServerItemValueAry[4] = 400;

        m_iServerStage = 1;
        m_iStage = m_iServerStage;
        m_isServerConnect = true;
    }
    //
    private int m_iFakeServerStage;
    private int[] m_iFakeServerItemKindAry;
    private int[] m_iFakeServerItemValueAry;
    private int[] m_iFakeServerSendCanSelectBtnAry;
    private int m_iFakeServerSendItemKind, m_iFakeServerSendItemValue;//消失不見的 => 1,2,4
    private bool[] m_isFakeServerBtnClickable;
    /// <summary>
    /// Answers a pick locally with the board from CreatFakeServerData. For example, index 4 has
    /// kind 1, which raises m_iServerStage from 1 to 2, and game over follows when the kind is -1
    /// or a kind-1 pick brings the stage to 4. An index already marked unclickable returns without
    /// raising the reply flag.
    /// </summary>
    private void FakeServer(int _iPlayerSelect)
    {
        Debug.LogWarning("_iPlayerSelect :: " + _iPlayerSelect);
        if (!m_isFakeServerBtnClickable[_iPlayerSelect])
        {
            return;
        }

        switch (m_iFakeServerItemKindAry[_iPlayerSelect])
        {
            case -1://鳥飛走
                m_iServerItemKind = m_iFakeServerItemKindAry[_iPlayerSelect];
                m_iServerItemValue = m_iFakeServerItemValueAry[_iPlayerSelect];
                //
                m_iServerItemKindAry = m_iFakeServerItemKindAry;
                m_iServerItemValueAry = m_iFakeServerItemValueAry;
                Debug.LogWarning("000000");
                break;
            case 0://魔力+積分
                m_iServerItemKind = m_iFakeServerItemKindAry[_iPlayerSelect];
                m_iServerItemValue = m_iFakeServerItemValueAry[_iPlayerSelect];
                Debug.LogWarning("1111111");
                break;
            case 1://網路結構改變 =>過關
                m_iServerItemKind = m_iFakeServerItemKindAry[_iPlayerSelect];
                m_iServerItemValue = m_iFakeServerItemValueAry[_iPlayerSelect];
                //
                m_iServerItemKindAry = m_iFakeServerItemKindAry;
                m_iServerItemValueAry = m_iFakeServerItemValueAry;
                m_iServerStage++;
                Debug.LogWarning("22222222");
                break;
        }

        //
        if (m_iFakeServerItemKindAry[_iPlayerSelect] != -1)
        {
            m_iServerItemKind = m_iFakeServerItemKindAry[_iPlayerSelect];
            m_iServerItemValue = m_iFakeServerItemValueAry[_iPlayerSelect];
        }
        Debug.LogWarning("m_iServerItemKind :::::  " + m_iServerItemKind);
        Debug.LogWarning("m_iServerStage ::::::  " + m_iServerStage);

        if (m_iServerItemKind == -1)
        {
            m_isServerGameOver = true;
        }
        else if (m_iServerItemKind == 1 && m_iServerStage == 4)
        {
            m_isServerGameOver = true;
        }
        // Raised synchronously, so the next ChoiceAPICheck call plays this outcome.
        m_isChoiceAPIGet = true;
    }
    //---------------------------End 測試區域------------------------

    //Receive==Data==From==Server======
    private static bool m_isServerConnect;
    private static bool m_isRecover;
    private bool m_isFirstAPIGet = false;
    /// <summary>
    /// Entry point for host replies, dispatched by protocol id. An id with no case falls through
    /// and is ignored.
    /// </summary>
    public void ReceiveData(int nPrtID, Dictionary<int, object> Params)
    {
        Debug.LogWarning("\\\\\\\\\\Bonus ReceiveData//////////");
        switch (nPrtID)
        {
            case (int)BonusDataKind.ERROR:
                Debug.LogWarning(" ==== ::SERVER_SEND_ERROR:: ==== ");
                break;
            case (int)BonusDataKind.NEXT:
                Debug.LogWarning(" ==== ::SERVER_SEND_NEXT_LEVEL:: ==== ");
                ReceiveNextData(Params);
                break;
            case (int)BonusDataKind.RECOVER:
                Debug.LogWarning(" ==== ::SERVER_SEND_RECOVERY:: ==== ");
                ReceiveRecoveryData(Params);
                break;
            case (int)BonusDataKind.RESULT:
                Debug.LogWarning(" ==== ::SERVER_SEND_RESULT:: ==== ");
                ReceiveResultData(Params);
                break;
            case (int)BonusDataKind.INIT:
                Debug.LogWarning(" ==== ::SERVER_SEND_INIT:: ==== ");
                ReceiveInitData(Params);
                break;
        }
    }
    //
	void ReceiveInitData(Dictionary<int, object> _BonusData)
    {
        Debug.LogWarning(" **** Receive_Init_Data **** ");

        if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND))
        {
            // Kind and value are cast to int, and the state, value and kind arrays after them to
            // int[], as a pick sends and Recovery reads them; any other type throws.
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
			Debug.LogWarning("--ItemState--" + (int[])_BonusData[(int)BonusDataKey.ITEM_STATE]);
			m_iWheelPointerIndex = (int[])_BonusData[(int)BonusDataKey.ITEM_STATE];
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
            m_iServerStage = (int)_BonusData[(int)BonusDataKey.BONUS_STAGE];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.Can_Select))
        {
            m_iServerBtnClickable = (int[])_BonusData[(int)BonusDataKey.Can_Select];
        }

        // Receiving any init reply counts as connected. INIT then starts play through
        // GameStateCheck.
        m_isServerConnect = true;
        ChangeGameState(GameState.INIT, 0.1f);
    }
    //
    void ReceiveNextData(Dictionary<int, object> _BonusData)
    {
        Debug.LogWarning(" **** Receive_Next_Data **** ");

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
            Debug.LogWarning("--ItemState--" + (int[])_BonusData[(int)BonusDataKey.ITEM_STATE]);
			m_iWheelPointerIndex = (int[])_BonusData[(int)BonusDataKey.ITEM_STATE];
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
        if (_BonusData.ContainsKey((int)BonusDataKey.TOTAL_WIN))
        {
            m_iServerTotalWin = (int)_BonusData[(int)BonusDataKey.TOTAL_WIN];
        }
        if (_BonusData.ContainsKey((int)BonusDataKey.Can_Select))
        {
            m_iServerBtnClickableForNext = (int[])_BonusData[(int)BonusDataKey.Can_Select];
        }
				
        // Raising the flag lets the running ChoiceAPICheck play this reply.
        m_isChoiceAPIGet = true;
    }
    //
    void ReceiveRecoveryData(Dictionary<int, object> _BonusData)
    {
        Debug.LogWarning(" **** Receive_Recovery_Data **** ");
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
            Debug.LogWarning("--ItemState--" + (int[])_BonusData[(int)BonusDataKey.ITEM_STATE]);
			m_iWheelPointerIndex = (int[])_BonusData[(int)BonusDataKey.ITEM_STATE];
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
    }
    //
    void ReceiveResultData(Dictionary<int, object> _BonusData)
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
            Debug.LogWarning("--ItemState--" + (int[])_BonusData[(int)BonusDataKey.ITEM_STATE]);
			m_iWheelPointerIndex = (int[])_BonusData[(int)BonusDataKey.ITEM_STATE];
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
			m_iResultFreeTimes = (int)_BonusData[(int)BonusDataKey.BONUS_STAGE];
        }
    
        m_isServerGameOver = true;
        m_isChoiceAPIGet = true;
        EndGame();
    }

    //client 接收 Recovery 的 data
    public static void Recovery(Dictionary<int, object> Params)
    {
        Debug.LogWarning(" **** Resolve_Recovery_Data **** ");
		Recovery((int[])Params[(int)BonusDataKey.ITEM_STATE],
			(int[])Params[(int)BonusDataKey.ITEM_VALUE_ARRARY],
			(int[])Params[(int)BonusDataKey.ITEM_KIND_ARRARY],
			(int)Params[(int)BonusDataKey.BONUS_STAGE],
			(int)Params[(int)BonusDataKey.TOTAL_WIN],
			(int[])Params[(int)BonusDataKey.Can_Select]);
    }
    //
    private static int[] s_iItemStateAry;
    private static int[] s_iItemValue;
    private static int[] s_iItemKind;
    private static int s_iBonusStage;
    private static int s_iTotalWin;
    private static int[] s_iPatchList;

    //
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

    //================
	public GameObject[] m_ObjGrassHouseBtnAry = new GameObject[11];
	public GameObject[] m_ObjWoodHouseBtnAry = new GameObject[11];
	public GameObject[] m_ObjBrickHouseBtnAry = new GameObject[9];
	public GameObject m_Exclamation;
	
    /// <summary>
    /// Compared with the clicked button's stage and raised by one on each stage clear in
    /// DoClickAction.
    /// </summary>
    private int m_iStage = 1;//目前是第幾關

    //================//Server來的 Data
    private int[] m_iServerBtnClickable;//現在可選的選項
    private int m_iServerItemKind;
    private int m_iServerItemValue;
                                //
    private int[] m_iServerItemKindAry;
    private int[] m_iServerItemValueAry;
    private int m_iServerStage;
    /// <summary>
    /// Running total set by ReceiveNextData or restored by Recovery. DoClickAction animates to it
    /// and RESULT shows it.
    /// </summary>
    private int m_iServerTotalWin;//抓到獎金是從 index 兩個 array index 累積下來的積分 分數 => 最有用
    private float m_iServerPerLineBet;
    private int[] m_iCanSelectBtnAry;//可選的 btn
                                     //================
    private bool m_isServerGameOver;//是否遊戲結束

    //================
    private int[] m_iWheelPointsAry;//物品種類
    private int[] m_iFreeTimesAry;  //獎值陣列
	private int[] m_iWheelPointerIndex;//物品顯示狀態 0 . 1 全部消除=0
	private int m_iFreeTimesIndex;   //累計獎值
	private int m_iTotalWin;							//
	//
	private int m_iResultFreeTimes;//關卡
	/// <summary>
	/// Holds the next stage's clickable list from ReceiveNextData until the SPIN branch copies it
	/// into m_iServerBtnClickable.
	/// </summary>
	private int[] m_iServerBtnClickableForNext;
}
