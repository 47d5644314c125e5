//
// Main control of all behavior
// include UI with Jack, Plane, Dice
//
using UnityEngine;
using System.Collections;

/// <summary>
/// Runs one Unity scene of a dice board game in which a jack figure climbs squares toward square
/// 20, driven by replies from NetworkConnt. An enter reply fills the server fields and raises a
/// flag that Update turns into INITIALFROMNET, which loads that data and shows the awards. The
/// player then picks a bet and presses Ready, and the start reply lets CheckStartGame take the
/// tickets and enter PLAY. Each press and release of the roll button sends a next-level request;
/// once both the reply and the release are in, the dice animation, the jack's step-by-step jumps
/// and the bonuses on squares 7 and 14 play out through InvokeRepeating polls and coroutines. When
/// no rolls remain, RESULT shows the award or special win, and collecting it credits coins or
/// tickets and reloads the scene. Most steps hand data over through shared fields rather than
/// arguments, so the order in which parsers, polls and coroutines set and clear those fields
/// matters.
/// </summary>
public class TicketJBMainControl : MonoBehaviour
{
	//GameState
	public enum GameState
	{
		/// <summary>
		/// Set by Start while the enter reply is awaited; the loading circle stays up and the roll
		/// button is disabled.
		/// </summary>
		WAITFORENTER,
		/// <summary>
		/// Transient: its case loads the parsed server data and moves on to SHOWAWARDS within the
		/// same call.
		/// </summary>
		INITIALFROMNET,
		SHOWAWARDS,
		/// <summary>
		/// Reached only through OutSideChangeGameState with "COMMENT"; in a recovered game it moves
		/// straight on to PLAY.
		/// </summary>
		COMMENT,
		/// <summary>
		/// The only state in which RollButton reacts; entered after the start reply and again after
		/// each landing celebration while rolls remain.
		/// </summary>
		PLAY,
		/// <summary>
		/// Held from the moment a roll is resolved until WaitYeahActionFin hands control back
		/// through RollBtnColorChange(true).
		/// </summary>
		WAIT,
		RESULT,
		MOVE,
		END,
	}
	/// <summary>
	/// Current state; change it through GameStateChange(GameState) so that the matching case runs.
	/// </summary>
	private GameState _nGameState;//now state 	
    /// <summary>
    /// Raw game_state text, such as recover, set_init, double_up, start_game or end_game; the
    /// enter, start and next-level parsers each overwrite it.
    /// </summary>
    private string strSceverGameState = string.Empty;                      // for game state

    public bool _bIsLtFinish = false;
    public int _iLtJackNowPosition = 14;
    public int _iLtRollTime = 2;

    //network
    private bool _isAPIGet = false;                                        // for click botton to show ani
    /// <summary>
    /// Raised at the end of ParseServerEnterData and consumed by the next Update, so the state
    /// change happens in Update rather than in the network callback.
    /// </summary>
    private bool _isNetworkConnent = false;                                // for network wait control
    /// <summary>
    /// Set only when the enter reply's game_state is recover; initialization then keeps the
    /// server's roll count and position, and COMMENT skips to PLAY.
    /// </summary>
    private bool _isRecoveryMode = false;                                  // for normal game or recovery game

    //suggesion inform from server
    private int iServerDiceCount;                                          // Dice Count to control
    private int iServerDiceNumber;                                         // Dice value
    /// <summary>
    /// Both come from jack_location on entry, so the jack starts at rest; on each next-level reply
    /// they give the square after and before the roll, and the jack walks from one to the other one
    /// square per jump.
    /// </summary>
    private int iServerJackPosition_need;                                  // Jack need to go position
    private int iServerJackPosition_brfore;                                // Jack this time position
    /// <summary>
    /// True from the moment a next-level request is sent until RollDiceChecking resolves it, so
    /// repeated presses send only one request per roll.
    /// </summary>
    private bool isSendCmdToServerIng;                                     // for click check and send

    //bet
    private int _iServerBetValue = 0;                                      // server send to me to calo this game's awards.
    /// <summary>
    /// Taken from the bet_type entry at the selected index: BET_TYPE.BALANCE for "balance",
    /// BET_TYPE.TICKET for anything else.
    /// </summary>
    private int _iServerBetType;                                           // for balance or real money

    //bonus
    private System.Collections.IList _serverItemListPlus;                  // All items in this bet
    /// <summary>
    /// From big_win in an end_game reply; 1 and 2 open the special win screens in ShowCollectBoard,
    /// and any other value shows the normal collect board.
    /// </summary>
    private int _iBigWin;                                                  // For big jack win
    private int _iAwardItemForEnd;                                         // get award item index         (type 0 : balance 1 : ticket)        
    /// <summary>
    /// Filled from win_coin or win_ticket on entry and from the item of an end_game reply;
    /// CollectButton credits this amount as tickets when _iAwardItemForEnd is 1 and as coins
    /// otherwise.
    /// </summary>
    private int _iAwardOddForEnd;                                          // get award item counts
    /// <summary>
    /// Index 0 tracks item 7 and index 1 tracks item 14; true when that item no longer has a dice
    /// key, which closes its plus-one-roll display on recovery.
    /// </summary>
    private bool[] _isDiceGet = new bool[2];                               // extra dice already taken

    // Server Start Game to Star ctrl
    private bool _isServerCheckCanStart = false;                          // wait to start

    // ShowAwardMode for final result
    private bool _isShowAwardMode = false;

    // Selects value
    private int _iSelectAwardIndex = 0;

    //GUIObject
    public GameObject _ObjComment;                                         // comment
    public GameObject _ObjRollButton;                                      // roll button
    public TicketJBRollBtn _RollBtn;
    public GameObject _ObjReadyButton;                                     // ready button
    /// <summary>
    /// Jack figures indexed by square number: the jack shows on _ObjJackPositionAry[position], and
    /// the figure at position - 1 is hidden as it moves on.
    /// </summary>
    public GameObject[] _ObjJackPositionAry = new GameObject[21];          // jack position 
    /// <summary>
    /// Index 0 belongs to the square 7 item and index 1 to the square 14 item.
    /// </summary>
    public GameObject[] _ObjPlusOneRollAry = new GameObject[2];            // You got one roll Object

    public TicketJBDice _Dice;
    public GameObject _ObjDice;
    public GameObject _ObjScaleDice;

    public GameObject _ObjDarkScreenBlocker;                               // Dark afteryou roll

    /// <summary>
    /// Planes indexed by square number; PlaneDown plays only indexes 0 to 19, and ShowGameResult
    /// skips square 20.
    /// </summary>
    public GameObject[] _ObjPlanePositionAry = new GameObject[20];         //Planes Object

    /// <summary>
    /// Four labels for 0 to 3 rolls left; RollTimeChange fades in the one matching m_irollTime, and
    /// RollButtonScaleEffect pulses all four.
    /// </summary>
    public GameObject[] _ObjRollTimeLabelAry = new GameObject[4];
	public TicketJBRollTimeLabel[] _RollTimeLabelAry = new TicketJBRollTimeLabel[4];

    public TicketJBParticle _JackBeanParticle;                             // Particle
    public TicketJBMainAwards _MainAwards;                                 // the awards on the left side
    
    // for jack ani
    public GameObject _ObjChiken;
    public GameObject _ObjJackAwardEffect;
	
	public GameObject _ObjCollectBoard;
    public TicketJBMessageBoardShowInfo _MessageBoardShowInfo;
    public TicketJBSpecialWinControl _SpecialWinControl;
    public TicketWinnerUpdater _TicketWinnerUpdater;
    public GameObject _ObjCoinEffectPrefab;
    public GameObject _ObjCollectCoinEffect;
    public NumberAnimation _CollectNumberAnimation;

    public TicketJBDicePlusEffect _DicePlusEffect;

    public GameObject _ObjStartTip;                                        // for starttip show

    /// <summary>
    /// On square 14, CheckPositionEffect swaps this source to BGM2 and restarts it.
    /// </summary>
    public AudioSource _BGM;
    public AudioClip BGM2;

    // Action FSM
    #region// action fsm 

    // Jack can do action enun
	public enum JackAction
	{
	    /// <summary>
	    /// IDLE shows the jack at rest; JUMP also advances m_iJackNowPosition by one; YEAH
	    /// celebrates a landing and applies square bonuses; HANDUP replaces YEAH on square 20.
	    /// </summary>
	    IDLE,
	    JUMP,
        YEAH,
        HANDUP,
	}

    // all action fsm fro jack
    private int m_iJackNowPosition = 0;
    /// <summary>
    /// Target square for the current roll; JackActionCheck keeps jumping while the jack is below
    /// it.
    /// </summary>
    private int m_ijackNeedToPosition = 0;
    /// <summary>
    /// Last dice face; used only to pick which particle stays open on square 14.
    /// </summary>
    private int m_irollResult = 0;
    /// <summary>
    /// RollButton ignores input until this is true; it is set when PLAY is entered and in
    /// CheckStartGame.
    /// </summary>
    private bool m_isPlayerReady = false;
    /// <summary>
    /// Set by RollDice so that JackActionCheck may start jumps; cleared once the target square is
    /// reached.
    /// </summary>
    private bool m_isJackNeedMove = false;

    /// <summary>
    /// Rolls left: replaced during initialization, decremented by RollDice and raised by one on
    /// squares 7 and 14.
    /// </summary>
    private int m_irollTime = (int)ENUM_JackBeanRollTime.THREE;

    /// <summary>
    /// Starts true and is set false when a jump begins; when the jack is on its target, false
    /// selects a celebration and true selects idle.
    /// </summary>
    private bool m_isJackActionFinish = true;
    /// <summary>
    /// Cached figure for the square last looked up; when a position fails the bounds checks in
    /// JackActionCheck or JackDoAction, this cached figure is used instead.
    /// </summary>
    public TicketJBJackMain _JackMain;

    #endregion

    // for roll btn change
    private bool _isrollBtnCheck = false;
    private bool _isLastTimeRoll = false;

    /// <summary>
    /// Stays false until the first enter reply is parsed; until then Update re-shows the loading
    /// circle every frame.
    /// </summary>
    private bool _isFirstNetworkConnect = false;

    //For Debug
    public bool m_isDebugMode = false;
    public int m_iRemoteDice = 0;
	

    #region // Run toward to server

    /// <summary>
    /// Sends the enter request and subscribes the four reply handlers; OnDestroy removes the same
    /// four so the NetworkConnt singleton no longer calls into a destroyed object.
    /// </summary>
    private void Awake()
    {
        NetworkConnt.Instance.SendEnterTicketJackBean();
        NetworkConnt.Instance.ReceiveEnterTicketJackBeanEvent += ReceiveEnterTicketJackBeanDelegate;
        NetworkConnt.Instance.ReceiveStartTicketJackBeanEvent += ReceiveStartTicketJackBeanDelegate;
        NetworkConnt.Instance.ReceiveNextLevelTicketJackBeanEvent += ReceiveNextLevelTicketJackBeanDelegate;
        NetworkConnt.Instance.ReceiveTakeTicketGameRewardTicketJackBeanEvent += ReceiveTakeTicketGameRewardTicketJackBeanDelegate;
    }

    private void OnDestroy()
    {
        NetworkConnt.Instance.ReceiveEnterTicketJackBeanEvent -= ReceiveEnterTicketJackBeanDelegate;
        NetworkConnt.Instance.ReceiveStartTicketJackBeanEvent -= ReceiveStartTicketJackBeanDelegate;
        NetworkConnt.Instance.ReceiveNextLevelTicketJackBeanEvent -= ReceiveNextLevelTicketJackBeanDelegate;
        NetworkConnt.Instance.ReceiveTakeTicketGameRewardTicketJackBeanEvent -= ReceiveTakeTicketGameRewardTicketJackBeanDelegate;
    }

    #endregion



    #region// for GameState and change
    // 
	// Use this for initialization
	//
	void Start ()
	{
        // Listeners are attached before the first state change; WAITFORENTER then keeps the roll
        // button blocked until the enter reply arrives.
        AddEventListener();
        _nGameState = GameState.WAITFORENTER;
        GameStateChange();

        // 關掉玩家拖曳攝影機權限：玩家不需此功能
        GameObject _ObjCameraControll = GameObject.Find("Camera");
        if (_ObjCameraControll)
        {
            UICamera cameraControl = _ObjCameraControll.GetComponent<UICamera>();
            cameraControl.submitKey0 = 0;
        }

        // Debug values are forced off here, whatever the inspector set.
        m_isDebugMode = false;
        m_iRemoteDice = 0;
	}

    //
    // Update is called once per frame
    //
    void Update()
    {
        //wait for network connent to initial game data
        if (_isNetworkConnent)
        {
            // Runs once per enter reply: INITIALFROMNET chains into SHOWAWARDS within this call,
            // and clearing the flag leaves the next frames idle.
            GameStateChange(GameState.INITIALFROMNET);
            _isNetworkConnent = false;

            //double up
            if (true == m_isEnterDoubleUp)
            {
                // A double_up enter reply opens the double-up screen right after the awards are
                // set up; m_isDoubleUpNow then keeps ShowComment from showing the comment panel.
                OnClickDoubleUpHandle();
                m_isEnterDoubleUp = false;
                m_isDoubleUpNow = true;
            }
        }
        else
        {
            // Before the first enter reply, the loading circle is re-shown every frame.
            if (false == _isFirstNetworkConnect)
            {
                TicketGameManager.Instance.ShowLoadingCircle();
            }
        }
    }

    //
    // AddEventListener
    //
    private void AddEventListener()
    {
        // The roll button uses onPress, so RollButton sees both the press and the release; Ready
        // and Collect react only to clicks.
        UIEventListener.Get(_ObjRollButton).onPress = RollButton;
        UIEventListener.Get(_ObjReadyButton).onClick = ReadyButton;
        UIEventListener.Get(_ObjCollectBoard).onClick = CollectButton;

        // Bet buttons are wired only when assigned.
        if (m_BetAddObj != null)
        {
            UIEventListener.Get(m_BetAddObj).onClick = OnBetAdd;
        }

        if (m_BetDecObj != null)
        {
            UIEventListener.Get(m_BetDecObj).onClick = OnBetDec;
        }
    }

    //
    // GameStateChange
    //
    private void GameStateChange(GameState _state)
    {
        // The switch in the parameterless overload is what makes a new state take effect, so
        // assign and run it together.
        _nGameState = _state;
        GameStateChange();
    }

    //
    // GameStateChange
    //
    public void OutSideChangeGameState(string _state)
    {
        // Only "COMMENT" is recognized; any other string is ignored.
        switch (_state)
        {
            case "COMMENT": 
                GameStateChange(GameState.COMMENT);
                break;
        }
    }

    //
    // GameStateChange
    //
    private void GameStateChange()
    {
        Debug.Log("=============== _nGameState  :  " + _nGameState + " ===============", Debug.PrintLevel.all);
        switch (_nGameState)
        {

            #region// enter
            case GameState.WAITFORENTER:
                {
                    TicketGameManager.Instance.ShowLoadingCircle();
                    _ObjRollButton.GetComponent<Collider>().enabled = false;
                    TicketGameManager.Instance.RefreshWinner();
                    break;
                }
            #endregion

            #region// initial from network
            case GameState.INITIALFROMNET:
                {
                    // Reads the fields stored by ParseServerEnterData; the arguments are those
                    // same fields passed through.
                    InitializeGameDataFromNetwork(strSceverGameState, iServerDiceCount, iServerJackPosition_need);
                    // The SHOWAWARDS case runs before this case returns.
                    GameStateChange(GameState.SHOWAWARDS);
                    break;
                }
            #endregion

            #region// awards
            case GameState.SHOWAWARDS:
                {
                    // The saved bet index is taken only when it is inside the bet array.
                    if (TicketGameBetData.Instance.m_iTicketJackBeanBet < m_iServerBetValueAryLength)
                    {
                        _iSelectAwardIndex = TicketGameBetData.Instance.m_iTicketJackBeanBet;
                    }

                    // The loading circle shown since WAITFORENTER is hidden once the data is in.
                    TicketGameManager.Instance.HideLoadingCircle();
                    // update awards ary dependoneBetValue
                    _MainAwards.UpdateAwardsAryInfo(_serverItemListPlus, _isRecoveryMode, _iSelectAwardIndex , _iServerBetValue);
                    _MainAwards.UpdateAwardsGUIInfo();

                    _ObjRollButton.GetComponent<Collider>().enabled = false;

                    _MainAwards.ShowAwards(true, false);
                    break;
                }
            #endregion

            #region// comment
            case GameState.COMMENT:
                {
                    // A recovered game resumes rolling at once, without Ready or a start request;
                    // with a double-up pending, it stays in COMMENT and the double-up screen
                    // opened by Update takes over.
                    if (_isRecoveryMode)
                    {
                        if (m_isEnterDoubleUp == false)
                        {
                            GameStateChange(GameState.PLAY);
                        }
                    }
                    else
                    {
                        // A new game fills the explanation board, and after 0.7 seconds
                        // ShowComment opens the comment panel with the bet picker; the roll button
                        // stays disabled until Ready leads to PLAY.
                        _MessageBoardShowInfo.ExplainBoardUpdate(_serverItemListPlus, _iServerBetValue, _iServerBetType);
                        StartCoroutine("ShowComment", 0.7f);
                        _ObjRollButton.GetComponent<Collider>().enabled = false;
                    }
                    break;
                }
            #endregion

            #region// play
            case GameState.PLAY:
                {
                    // Marks the player ready and starts the roll button pulse, which
                    // RollButtonScaleEffect applies only while rolls remain.
                    m_isPlayerReady = true;
                    RollButtonScaleEffect(true);
                    _ObjRollButton.GetComponent<Collider>().enabled = true;
                    break;
                }
            #endregion

            #region// wait
            case GameState.WAIT:
                {
                    _ObjRollButton.GetComponent<Collider>().enabled = false;
                    break;
                }
            #endregion

            #region// result
            case GameState.RESULT:
                {
                    // ShowGameResult starts the award display chain; the roll button stays
                    // disabled for the rest of the round.
                    ShowGameResult();
                    _ObjRollButton.GetComponent<Collider>().enabled = false;
                    break;
                }
            #endregion

            #region// end
            case GameState.END:
                {
                    //when get award click to reload scene
                    _ObjRollButton.GetComponent<Collider>().enabled = false;
                    break;
                }
            #endregion
                  
        }
    }

    //
    // initial game
    //
    private void InitializeGameDataFromNetwork(string strSceverGameState , int iServerDiceCount ,int iServerJackPosition)
    {
        // Recovery resumes a round in progress with the server's roll count; a new round always
        // starts with three rolls at the server's jack position.
        if (_isRecoveryMode)
        {
            m_irollTime = iServerDiceCount;                             // Initial Roll Time From Sever (might be 3)
            m_iJackNowPosition = iServerJackPosition;                   // Initial Jack This Time Position
            m_ijackNeedToPosition = iServerJackPosition;                // Initial Jack Now Position
            

            // Resuming on square 14 reopens all particles and selects music state 1; other squares
            // use state 0.
            if (m_ijackNeedToPosition == 14)
            {
                _JackBeanParticle.OpenAll();
                AudioManager.Instance.SetMusicState(1);
            }
            else
            {
                AudioManager.Instance.SetMusicState(0);
            }

            if (m_iJackNowPosition != 0)
            {
                // Position equals target here, so JackActionCheck hides the figure at square - 1
                // and idles the one on the square, or goes to RESULT if no rolls remain. Example:
                // resuming at 9 hides index 8 and idles index 9.
                JackActionCheck();
            }


            // Check Now Get One Dice Or Not
            if (_isDiceGet[0])
            {
                // The plus-one display of an extra dice that was already collected is closed.
                _ObjPlusOneRollAry[0].GetComponent<TicketJBPlusOneRollEffect>().CloseDisplay();
            }
            if (_isDiceGet[1])
            {
                _ObjPlusOneRollAry[1].GetComponent<TicketJBPlusOneRollEffect>().CloseDisplay();
            }
           
        }
        else
        {
            Debug.Log("iServerDiceCount  =======" + iServerDiceCount, Debug.PrintLevel.all);
            
            AudioManager.Instance.SetMusicState(0);

            m_irollTime = (int)ENUM_JackBeanRollTime.THREE;             // Initial Roll Time Set 3
            m_iJackNowPosition = iServerJackPosition;                   // Initial Jack Now Position 
            m_ijackNeedToPosition = iServerJackPosition;                // Initial Jack This Time Position
        }
        

        // The roll count labels are refreshed after either branch has set m_irollTime.
        RollTimeChange();
    }

    private void UpdateAwardsGUIInfo()
    {
        _MainAwards.BetChacge();
    }
    #endregion


    #region// for button action
    // button action
    private void  ReadyButton(GameObject btn)
	{
        // The selected bet is checked against the player's tickets; if there are too few, nothing
        // happens and every button stays active.
        if (TicketGameManager.Instance.CheckTicketEnough(_iServerBetValue))
        {
            // Bet buttons, Ready and the dark blocker are cleared, so the bet cannot change once
            // the start request is out.
            m_BetDecObj.GetComponent<Collider>().enabled = false;
            m_BetAddObj.GetComponent<Collider>().enabled = false;
            btn.GetComponent<Collider>().enabled = false;
    		_ObjDarkScreenBlocker.SetActive(false);
            // The start request carries the bet index; CheckStartGame then polls every 0.02
            // seconds until ParseServerStartData reports start_game.
            NetworkConnt.Instance.SendStartTicketJackeBean(_iSelectAwardIndex);
    		InvokeRepeating("CheckStartGame",0 , 0.02f);
            TicketGameManager.Instance.ShowLoadingCircle();

            // Store Bet Data 
            GameData.Instance.TCBetIndex = _iSelectAwardIndex;
            TicketGameBetData.Instance.m_iTicketJackBeanBet = _iSelectAwardIndex;
        }
        else
        {
            return;
        }
	}

	private void CollectButton(GameObject btn)
	{
        // The reward request and the local credit below happen together; the reply parser only
        // logs.
        NetworkConnt.Instance.SendTicketGameReward("JackBeanstalk");
		// Disabling the clicked board's collider blocks a second collect.
		btn.GetComponent<Collider>().enabled = false;
        _ObjCollectCoinEffect.SetActive(true);

		// Button_Collect is found by name and has to exist in the scene; its scale tween is
		// stopped and its UIButton enabled.
		GameObject _ObjCollectButton = GameObject.Find("Button_Collect");
        UIButton _UICollectButton = _ObjCollectButton.GetComponent<UIButton>();
        _UICollectButton.enabled = true;
		TweenScale _ObjCollectButtonAni = _ObjCollectButton.GetComponent<TweenScale>();
        _ObjCollectButtonAni.enabled = false;
        // The collected award is added to the player's coins or tickets (its type) and shown straight
        // away, and the scene reloads after the 5-second coin effect.
        if (_iAwardItemForEnd == 1)
            TicketGameManager.Instance.UpdateTicket(_iAwardOddForEnd, true);
        else
            TicketGameManager.Instance.UpdateCoin(_iAwardOddForEnd,true);

		_MessageBoardShowInfo.ScoreTOZero();

        StartCoroutine("WaitCollectCoinEffectFin");

		// view double up
        m_isCanClickEnterDoubleUp = false;

	}

	/// <summary>
	/// Returns on each poll until the start reply arrives, then deducts the bet, shrinks the
	/// comment panel, enters PLAY and cancels its own polling, so its body runs once per Ready.
	/// </summary>
	private void CheckStartGame()
	{
		if (_isServerCheckCanStart == false)
		{
			return;
		}

		// Panel(Comment) is found by name; its tween scales it from full size to zero on x and y.
		TweenScale _Comment = GameObject.Find("Panel(Comment)").GetComponent<TweenScale>();
      
		TicketGameManager.Instance.UpdateTicket(- _iServerBetValue, true);      // Take Ticket 
		_Comment.from.Set(1,1,1);
        _Comment.to.Set(0, 0, 1);
		_Comment.enabled = true;

        m_isPlayerReady = true;        
        TicketGameManager.Instance.HideLoadingCircle();
        AudioManager.Instance.PlaySound((int)SOUND_NAME.BUTTON1);
        GameStateChange(GameState.PLAY);
        
		CancelInvoke("CheckStartGame");
	}

    // button action
    private void RollButton(GameObject btn , bool isPress)
    {
        // Input is ignored unless the player is ready, the state is PLAY and at least one roll
        // remains.
        if ( m_isPlayerReady == false)   { return; }

        if (_nGameState != GameState.PLAY) { return; }

       
        if (m_irollTime <= 0) { return; }

         // On press the dice starts turning, a single next-level request goes out, and
         // RollDiceChecking polls until both the reply and the release are in.
         if (isPress == true)
        {         
            _Dice.m_isTurn = true;

           if (isSendCmdToServerIng == false)
            {
                if (m_isDebugMode)
                {
                    NetworkConnt.Instance.SendNextLevelTicketJackeBean(m_iRemoteDice);
                }
                else
                {
                    NetworkConnt.Instance.SendNextLevelTicketJackeBean(0);
                }

                AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_SCORE1);
                isSendCmdToServerIng = true;
            }

            // Each press adds another poll; the CancelInvoke by name in RollDiceChecking stops
            // every copy.
            InvokeRepeating("RollDiceChecking", 0, 0.2f);
        }
		else
		{	
            // A release only records that the button was let go; the poll resolves the roll.
            _isrollBtnCheck = true;
			return;
        }
    }
    #endregion

    
	#region// for roll dice effect
	//
	// wait for server response and make dice roll Hammer effect
	//
	void RollDice(string _state , int iServerDiceNumber , int iServerDiceCount , int iServerJackPosition_need , int iServerJackPosition_brfore)
	{
        AudioManager.Instance.StopSound(1);
        AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_CLICK01);
        // One roll is spent before the jack moves; a bonus square can add it back during the
        // landing celebration.
        m_irollTime--;                             // Roll Time Change
        m_irollResult = iServerDiceNumber;         // Dice Number Update				
		m_ijackNeedToPosition = iServerJackPosition_need;     // Jack Need Move
        // The walk starts from the server's before square, not from the local position.
        m_iJackNowPosition = iServerJackPosition_brfore;
		RollTimeChange();                          // Roll Time UI Update

		// Closing the button and entering WAIT block further rolls until WaitYeahActionFin calls
		// RollBtnColorChange(true).
		CloseBtn(_ObjRollButton);
		GameStateChange(GameState.WAIT);
		m_isJackNeedMove = true;
           
		// Polled every 0.1 seconds until the throw animation stops.
		InvokeRepeating("WaitForDiceAniFin",0, 0.1f); 
        Debug.Log("iServerJackPosition_brfore  ::::::::::::::::::   " + iServerJackPosition_brfore, Debug.PrintLevel.all);
	}

    //
    // wait dice finsh move action then do the jack move
    //
    private void WaitForDiceAniFin()
    {
        // Once the throw animation stops, the scale animation plays and WaitForDiceShowPoint takes
        // over.
        if (_ObjDice.GetComponent<Animation>().isPlaying == true)
        {
            //Do nothing Just wait Play over
        }
        else
        {
            CancelInvoke("WaitForDiceAniFin");
            _ObjDice.GetComponent<Animation>().Play("app_dice_scale"); 
            StartCoroutine(WaitForDiceShowPoint());
        }
    }
	
	//
	// check the Jack's action
    // if you finish turn and jack still run to end
    // that means nobody can keep running , return to start point
	//
	void JackActionCheck()
	{
		// Each call handles one step. Example with before 3 and need 5: the first call jumps from
		// 3 to 4 and drops plane 4; the next hides index 3 and jumps to 5; the one after finds 5
		// equal to 5, hides index 4 and celebrates on 5.
		if (m_iJackNowPosition == m_ijackNeedToPosition)
		{	                        
            m_isJackNeedMove = false;       
            if (m_iJackNowPosition > 0)
            {	
                // The bounds test guards the lookup; outside it, the cached _JackMain is hidden
                // instead.
                if (m_iJackNowPosition - 1 >= 0 && m_iJackNowPosition - 1 <= 21)
                {
                    _JackMain = _ObjJackPositionAry[m_iJackNowPosition - 1].GetComponent<TicketJBJackMain>();
                    
                }
                _JackMain.UISpriteControl(false);
            }
            
			// False after any jump, so an arrival celebrates with HANDUP on square 20 or YEAH
			// elsewhere, plus a jack sound; otherwise the jack just idles.
			if(m_isJackActionFinish == false)
			{
				if(m_iJackNowPosition == 20)
				{
					Debug.Log("JACK DO _HANDZUP_ Action", Debug.PrintLevel.all);
					JackDoAction(JackAction.HANDUP);
				}
				else
				{
					JackDoAction(JackAction.YEAH);
                    
				}

                PlayJackYeahSound();
			}
			else
			{
				JackDoAction(JackAction.IDLE);
			}

            // Checked after the celebration, so the extra roll from square 7 or 14 is already
            // counted: landing on 7 with the last roll leaves 1 roll instead of ending the round.
            if (m_irollTime <= 0)
            {
                GameStateChange(GameState.RESULT);
            }	
		}
		else if (m_iJackNowPosition < m_ijackNeedToPosition && m_isJackNeedMove == true)
		{
			//for the other change
            if (m_iJackNowPosition > 0)
            {
                if (m_iJackNowPosition - 1 >= 0 && m_iJackNowPosition - 1 <= 21)
                {
                    _JackMain = _ObjJackPositionAry[m_iJackNowPosition - 1].GetComponent<TicketJBJackMain>();
                }
                _JackMain.UISpriteControl(false);
                
            }
			// Recording the jump here is what later selects a celebration on arrival.
			m_isJackActionFinish = false;
			JackDoAction(JackAction.JUMP);
			// PlaneDown gets the position after JUMP's increment, so the plane of the square being
			// jumped onto drops after 0.6 seconds.
			StartCoroutine(PlaneDown(m_iJackNowPosition, 0.6f));
		}
	}

	/// <summary>
	/// Shows the jack figure of the current square and plays the action on it; JUMP then advances
	/// the position by one, and YEAH also applies square bonuses and schedules the return to play.
	/// </summary>
	void JackDoAction(JackAction act)
	{
        if (m_iJackNowPosition >= 0 && m_iJackNowPosition <= 21)
        {
            _JackMain = _ObjJackPositionAry[m_iJackNowPosition].GetComponent<TicketJBJackMain>();
        }

		switch(act)
		{
            case JackAction.IDLE:
			{
				_JackMain.UISpriteControl(true);
				_JackMain.DoAction("idle");
				break;
			}
			case JackAction.JUMP:
			{
				_JackMain.UISpriteControl(true);
				_JackMain.DoAction("jump");		

				if(m_iJackNowPosition > 0 && m_iJackNowPosition <= 21)
                {
                // Jack Move Reward HIS Position
                    _ObjJackPositionAry[m_iJackNowPosition].SetActive(true);
                }
				
				// The next JackActionCheck call works from this new square.
				m_iJackNowPosition++;
				break;
			}
            case JackAction.YEAH:
			{
				_JackMain.UISpriteControl(true);
                _JackMain.DoAction("yeah");
                // Bonuses are applied before WaitYeahActionFin starts, so the roll count it later
                // sees already includes them.
                CheckPositionEffect();
                StartCoroutine(WaitYeahActionFin());
				break;
			}
			case JackAction.HANDUP:
			{
				Debug.Log("JackDoAction handUp", Debug.PrintLevel.all);
				_JackMain.UISpriteControl(true);
                _JackMain.DoAction("handUp");
				break;
			}
		}
	}
    
    /// <summary>
    /// Sees the roll count after bonuses: with rolls left, squares 7 and 14 play the reward sound
    /// and other squares play one of three reactions from Random.Range(1, 4), whose upper bound is
    /// exclusive; with no rolls left, the fourth reaction plays.
    /// </summary>
    void PlayJackYeahSound()
    {
        if (m_irollTime > 0)
        {
            if (m_iJackNowPosition == 7 || m_iJackNowPosition == 14)
            {
                AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_BALANCE_REWORD01);
            }
            else
            {
                int _iRan = UnityEngine.Random.Range(1, 4);
                switch (_iRan)
                {
                    case 1: AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_JACK_REACTCH01); break;
                    case 2: AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_JACK_REACTCH02); break;
                    case 3: AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_JACK_REACTCH03); break;
                }
            }
        }
        else
        {
            AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_JACK_REACTCH04);
        }
    }
    
    /// <summary>
    /// False only changes the button look; true returns to PLAY when rolls remain, re-enables the
    /// collider through ButtonBack with no delay and restores the look. With no rolls left it does
    /// nothing, so a finished round stays in RESULT.
    /// </summary>
    private void RollBtnColorChange(bool isGoOn)
    {
        switch (isGoOn)
        {
            case false:
                {
                    _RollBtn.DoAction(false);
                    break;
                }
            case true:
                {
                    if (m_irollTime > 0)
                    {
                        GameStateChange(GameState.PLAY); 
                        StartCoroutine(ButtonBack(_ObjRollButton, 0));
                        _RollBtn.DoAction(true);
                    }
                    break;
                }
        }
    }

    //
    // Update Roll Tiem UI
    //
    public void RollTimeChange()
    {
        // The label for the remaining count fades in and the other three are disabled; a count
        // with no matching case leaves the labels unchanged.
        switch (m_irollTime)
        {
            case (int)ENUM_JackBeanRollTime.ZERO:
                {
                    _RollTimeLabelAry[0].FadeIn();
                    _RollTimeLabelAry[1]._UILabelPlus.enabled = false;
                    _RollTimeLabelAry[2]._UILabelPlus.enabled = false;
                    _RollTimeLabelAry[3]._UILabelPlus.enabled = false;
                    break;
                }
            case (int)ENUM_JackBeanRollTime.ONE:
                {
                    _RollTimeLabelAry[0]._UILabelPlus.enabled = false;
                    _RollTimeLabelAry[1].FadeIn();
                    _RollTimeLabelAry[2]._UILabelPlus.enabled = false;
                    _RollTimeLabelAry[3]._UILabelPlus.enabled = false;
                    break;
                }
            case (int)ENUM_JackBeanRollTime.TWO:
                {
                    _RollTimeLabelAry[0]._UILabelPlus.enabled = false;
                    _RollTimeLabelAry[1]._UILabelPlus.enabled = false;
                    _RollTimeLabelAry[2].FadeIn();
                    _RollTimeLabelAry[3]._UILabelPlus.enabled = false;
                    break;
                }
            case (int)ENUM_JackBeanRollTime.THREE:
                {

                    _RollTimeLabelAry[0]._UILabelPlus.enabled = false;
                    _RollTimeLabelAry[1]._UILabelPlus.enabled = false;
                    _RollTimeLabelAry[2]._UILabelPlus.enabled = false;
                    _RollTimeLabelAry[3].FadeIn();
                    break;
                }
        }

    }

    /// <summary>
    /// With isWork set and rolls left, it starts the pulse tweens, the button sound and the start
    /// tip; otherwise it stops the tweens, resets the dice and button to scale 1 and the labels to
    /// 40, 40, 1, and hides the tip.
    /// </summary>
    private void RollButtonScaleEffect(bool isWork)
    {
        if (isWork && m_irollTime > 0)
        {
            _ObjScaleDice.GetComponent<TweenScale>().enabled = true;
            _ObjRollButton.GetComponent<TweenScale>().enabled = true;
            AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_BUTTON01);
            for (int i = 0; i < 4; i++ )
            {
                _ObjRollTimeLabelAry[i].GetComponent<TweenScale>().enabled = true;
            }
            _ObjStartTip.SetActive(true);
        }
        else
        {
            _ObjScaleDice.transform.localScale = new Vector3(1, 1, 1);
            _ObjRollButton.transform.localScale = new Vector3(1, 1, 1);
            _ObjScaleDice.GetComponent<TweenScale>().enabled = false;
            _ObjRollButton.GetComponent<TweenScale>().enabled = false;
            for (int i = 0; i < 4; i++)
            {
                _ObjRollTimeLabelAry[i].GetComponent<TweenScale>().enabled = false;
                _ObjRollTimeLabelAry[i].transform.localScale = new Vector3(40, 40, 1);
            }

            _ObjStartTip.SetActive(false);
        }
    }

    /// <summary>
    /// Squares 7 and 14 each add one roll and start dice-plus effect 1 or 2; square 14 also starts
    /// plus-one-roll effect 1, opens all particles and switches the music to BGM2. It runs only
    /// from YEAH on arrival, so passing over these squares mid-walk gives nothing.
    /// </summary>
    private void CheckPositionEffect()
    {
        if (m_iJackNowPosition == 7)
        {
            AudioManager.Instance.PlaySound((int)SOUND_NAME.S12);
            _DicePlusEffect.StartDicePlusEffect(1);
            m_irollTime++;
        }

        if (m_iJackNowPosition == 14)
        {
            AudioManager.Instance.PlaySound((int)SOUND_NAME.S12);
            _ObjPlusOneRollAry[1].GetComponent<TicketJBPlusOneRollEffect>().StartEffect();
            _DicePlusEffect.StartDicePlusEffect(2);
            m_irollTime ++;
            
            _JackBeanParticle.OpenAll();
            _BGM.clip = BGM2;
            _BGM.Play();
        }
    }
    #endregion
	
	
	#region// local method
    //
    // connent to server close Btn to make sure not action now
    //
    void CloseBtn(GameObject btn)
    {
        // Collider off, button look set inactive and the pulse reset.
        btn.GetComponent<Collider>().enabled = false;
        RollBtnColorChange(false);
        RollButtonScaleEffect(false);
    }
	
    //
    // Call Server Method
    //
	void  RollDiceChecking()
    {
        // The dice sound replays on each 0.2 second tick until both the server reply and the
        // release are in.
        Debug.Log("_isAPIGet : " + _isAPIGet + "  _isrollBtnCheck : " + _isrollBtnCheck, Debug.PrintLevel.all);
        AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_DICE01);
        if (_isAPIGet == true && _isrollBtnCheck == true)
        {
            CancelInvoke("RollDiceChecking");
            // RollDice consumes the stored server fields and starts WaitForDiceAniFin; the throw
            // animation and the dice face follow, then the flags are cleared.
            RollDice(strSceverGameState, iServerDiceNumber, iServerDiceCount, iServerJackPosition_need, iServerJackPosition_brfore);
            _ObjDice.GetComponent<Animation>().Play("app_dice_throw");
            _Dice.m_isTurn = false;
            _Dice.DoAction(iServerDiceNumber);
            _isrollBtnCheck = false;
            _isAPIGet = false;
            AudioManager.Instance.StopSound((int)SOUND_NAME.TICKETBEAN_DICE01);
            // Clearing the send flag lets the next press send a new request.
            isSendCmdToServerIng = false;
        }
    }
	
	//
    // Show this step's result
    // 
    // rollTime is 0 mean with Jack Stop
    // Or show the result for the final result
    //
    private void ShowGameResult()
    {
        // The award column switches to result mode for the final square; except on square 20, a
        // coin effect spawns at that square's plane, and ShowCollectBoard follows after 2 seconds.
        _MainAwards.ResultMode(m_iJackNowPosition);

        if (m_iJackNowPosition != 20)
        {
            GameObject _Coincol = Instantiate(_ObjCoinEffectPrefab, _ObjPlanePositionAry[m_iJackNowPosition].transform.position, Quaternion.identity) as GameObject;
            AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_COIN_TRANS);
        }

        StartCoroutine("ShowCollectBoard");
    }

    /// <summary>
    /// Refreshes the winner list and opens special win type i with the award amount; type 2 also
    /// plays the max sound, sets _isShowAwardMode, hides the chicken and the jack sprite and shows
    /// the jack award effect. Other values only refresh the list.
    /// </summary>
    private void ShowWinJackAward(int i)
    {
        _TicketWinnerUpdater.RefreshWinner();
        switch (i)
        {
            case 1:
                {
                    _SpecialWinControl.OpenSpecialWin(i, _iAwardOddForEnd);
                    break;
                }
            case 2:
                {
                    AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_JACK_GOT_MAX); 
                    _SpecialWinControl.OpenSpecialWin(i, _iAwardOddForEnd);
                    _isShowAwardMode = true;
                    _ObjChiken.SetActive(false);
                    _ObjJackAwardEffect.SetActive(true);
                    _JackMain.UISpriteControl(false);                   

                    break;
                }
        }
    }

    /// <summary>
    /// Same screens as ShowWinJackAward, with a fixed amount of 1000000 and no winner refresh.
    /// </summary>
    public void ShowGameResultDebug(int i)
    {
        switch (i)
        {
            case 1:
                {
                    _SpecialWinControl.OpenSpecialWin(i, 1000000);
                    break;
                }
            case 2:
                {
                    AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_JACK_GOT_MAX); 
                    _SpecialWinControl.OpenSpecialWin(i, 1000000);
                    _isShowAwardMode = true;
                    _ObjChiken.SetActive(false);
                    _ObjJackAwardEffect.SetActive(true);
                    _JackMain.UISpriteControl(false);

                    break;
                }
        }
    }

    /// <summary>
    /// Public entry to the normal collect board, the same board ShowCollectBoard shows for a result
    /// that is not a special win.
    /// </summary>
    public void OutSideShowCollect()
    {
        ShowCollectBoardNor();
    }

    
    private void ShowCollectBoardNor()
    {
        AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_COLLECT_REWORD);
        _ObjDarkScreenBlocker.SetActive(true);
        _MessageBoardShowInfo.CollectBoardUpdate(_iAwardItemForEnd, _iAwardOddForEnd);
        _ObjCollectBoard.SetActive(true);
    }
	#endregion
	
	
	#region// coroutine

    /// <summary>
    /// Delayed 0.7 seconds by the COMMENT state and skipped during double-up; applying the selected
    /// bet also refreshes the awards and _iServerBetValue. It indexes m_iServerBetValueAry, which
    /// only a set_init enter reply builds.
    /// </summary>
    private IEnumerator ShowComment(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        if (m_isDoubleUpNow == false)
        {
            AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_COLLECT_REWORD);
            _ObjDarkScreenBlocker.SetActive(true);
            _ObjComment.SetActive(true);
            SetBetContent(m_iServerBetValueAry[_iSelectAwardIndex]);
        }
    }
	
	// Wait for Dice do Action
	IEnumerator WaitForDiceShowPoint()
    {
		// Two seconds for the dice to show its face; then it flies back and the jack starts
		// moving.
		yield return new WaitForSeconds(2f);
        AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_LAND01);
        _ObjDice.GetComponent<Animation>().Play("app_dice_goback");

		// for Stop Brilliant effect
		if(m_iJackNowPosition == 14)
		{
			// While the jack is still on square 14, only particle roll result - 1 stays open; for
			// example, a 4 keeps particle 3.
			_JackBeanParticle.CloseAllButThis(m_irollResult -1 );
		}
		
        JackActionCheck();

	}
	
	//
	// Jack every step do action
	//
    IEnumerator PlaneDown(int i , float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
        // Only indexes 0 to 19 have planes; the flight sound plays either way.
        if(i >= 0 && i < 20)
        {
		    _ObjPlanePositionAry[i].GetComponent<Animation>().Play();
        }
        AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_FLIGHT);
	}

    /// <summary>
    /// Waits 3 seconds when the target is 7 or 14 and 1.5 seconds otherwise, then idles the jack
    /// unless a special win is showing, and hands control back to the roll button.
    /// </summary>
    IEnumerator WaitYeahActionFin()
    {
        //  dosomething after jump(movement)   
        if (m_ijackNeedToPosition == 7 || m_ijackNeedToPosition == 14)
        {
            yield return new WaitForSeconds(3f);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }

        // for move jack to 19 show hand up then back
        if (_isShowAwardMode == false)
        {
            JackDoAction(JackAction.IDLE);
        }
        RollBtnColorChange(true);
        RollButtonScaleEffect(true);



    }
    
    /// <summary>
    /// Re-enables the button's collider after the delay; RollBtnColorChange passes 0.
    /// </summary>
    IEnumerator ButtonBack(GameObject btn, float time)
    {
        yield return new WaitForSeconds(time);
        btn.GetComponent<Collider>().enabled = true;
    }
    
	//
    // Display the result
    //
    IEnumerator ShowCollectBoard()
    {
        Debug.Log("ShowCollectBoard  ShowCollectBoard  ShowCollectBoard  ", Debug.PrintLevel.all);
        // Starts two seconds after ShowGameResult; a big_win of 1 or 2 opens a special win screen,
        // and any other value stops the music, plays the end sounds, shows the collect board and
        // sets music state 2 1.1 seconds later.
        yield return new WaitForSeconds(2f);
        _ObjDarkScreenBlocker.SetActive(true);
        
        // Find which one show
        // 1 is BigWinWinner 2 is GrandWinner other is WinAward
        
        if (_iBigWin == 1)
        {
            ShowWinJackAward(1);
        }
        else if (_iBigWin == 2)
        {
            ShowWinJackAward(2);
        }
        else
        {
            AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_COLLECT_REWORD);
            AudioManager.Instance.StopMusic();
            AudioManager.Instance.PlaySound((int)SOUND_NAME.TICKETBEAN_JACK_GO_END);
            StartCoroutine("StopAndStartCollectSound");
            _MessageBoardShowInfo.CollectBoardUpdate(_iAwardItemForEnd, _iAwardOddForEnd);
            _ObjCollectBoard.SetActive(true);
        }
    }

    // BGM back
    IEnumerator StopAndStartCollectSound()
    {
        yield return new WaitForSeconds(1.1f);
        AudioManager.Instance.SetMusicState(2);
    }

	
	IEnumerator WaitCollectCoinEffectFin()
    {
        // Five seconds covers the collect coin effect before the scene reloads.
        yield return new WaitForSeconds(5f);
        TicketGameManager.Instance.ReloadGameScene();
    }
	#endregion


    #region// Delegate

    // Server response For enter Ticket JackBean
    private void ReceiveEnterTicketJackBeanDelegate(object sender, System.EventArgs e)
    {
        Debug.Log("Receive  Enter  Ticket  JackBean  Delegate", Debug.PrintLevel.all);

        // All four handlers follow one pattern: cast to ReceiveDataArgs, show the server's error
        // for a positive code, otherwise parse, and on any parse exception log it and show error
        // 999.
        NetworkConnt.ReceiveDataArgs temp = (NetworkConnt.ReceiveDataArgs)e;
        System.Collections.IDictionary serverData = temp.m_Data;

        // With an error code nothing is parsed, so the flag Update waits for is not raised by this
        // reply.
        if (temp.m_iCode > 0)
        {
            TicketGameManager.Instance.ShowMsgByErrorCode(temp.m_iCode);
        }
        else
        {
            try
            {
                ParseServerEnterData(serverData);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("ReceiveEnterTicketJacjBean Error " + ex.ToString());
                TicketGameManager.Instance.ShowMsgByErrorCode(999);
            }
        }

    }

    // Server Response for Start Ticket JackBean
    private void ReceiveStartTicketJackBeanDelegate(object sender, System.EventArgs e)
    {
        Debug.Log("Receive  Start  Ticket  JackBean  Delegate", Debug.PrintLevel.all);

        // Parsing ends by raising _isServerCheckCanStart for CheckStartGame.
        NetworkConnt.ReceiveDataArgs temp = (NetworkConnt.ReceiveDataArgs)e;
        System.Collections.IDictionary serverData = temp.m_Data;

        if (temp.m_iCode > 0)
        {
            TicketGameManager.Instance.ShowMsgByErrorCode(temp.m_iCode);
        }
        else
        {
            try
            {
                ParseServerStartData(serverData);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("ReceiveStartTicketJacjBean Error " + ex.ToString());
                TicketGameManager.Instance.ShowMsgByErrorCode(999);
            }
        }

    }

   // Server Response for Next Level Ticket JackBean
    private void ReceiveNextLevelTicketJackBeanDelegate(object sender, System.EventArgs e)
    {
        Debug.Log("Receive  NextLevel  Ticket  JackBean  Delegate", Debug.PrintLevel.all);

        // Parsing ends by raising _isAPIGet, which RollDiceChecking waits for.
        NetworkConnt.ReceiveDataArgs temp = (NetworkConnt.ReceiveDataArgs)e;
        System.Collections.IDictionary serverData = temp.m_Data;

        if (temp.m_iCode > 0)
        {
            TicketGameManager.Instance.ShowMsgByErrorCode(temp.m_iCode);
        }
        else
        {
            try
            {
                ParseServerNextLevelData(serverData);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("ReceiveNextLevelTicketJacjBean Error " + ex.ToString());
                TicketGameManager.Instance.ShowMsgByErrorCode(999);
            }
        }

    }

   // Server Response for Take Reward Ticket JackBean
    private void ReceiveTakeTicketGameRewardTicketJackBeanDelegate(object sender, System.EventArgs e)
    {
        Debug.Log("Receive  TackTicketGameReward  Ticket  JackBean  Delegate", Debug.PrintLevel.all);

        // The parse only logs; CollectButton has already credited the award locally.
        NetworkConnt.ReceiveDataArgs temp = (NetworkConnt.ReceiveDataArgs)e;
        System.Collections.IDictionary serverData = temp.m_Data;

        if (temp.m_iCode > 0)
        {
            TicketGameManager.Instance.ShowMsgByErrorCode(temp.m_iCode);
        }
        else
        {
            try
            {
                ParseServerTakeTicketGameRewardData(serverData);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("ReceiveTakeTicketGameRewardTicketJackBean Error " + ex.ToString());
                TicketGameManager.Instance.ShowMsgByErrorCode(999);
            }
        }

    }
    #endregion

    // -----------------------------------------------------------------------------------~

    #region// Server Msg

    // Parse Enter msg from server
    private void ParseServerEnterData( System.Collections.IDictionary dataDic )
    {
        // Start When get msg from server
        strSceverGameState = System.Convert.ToString(dataDic["game_state"]);
        Debug.Log("strSceverGameState ==  " + strSceverGameState, Debug.PrintLevel.all);

        // A stored index of 0 or more replaces the current one before it indexes the bet and bet
        // type lists.
        if (GameData.Instance.TCBetIndex >= 0)
        {
            _iSelectAwardIndex = GameData.Instance.TCBetIndex;
        }

        #region//item

        _serverItemListPlus = (System.Collections.IList)dataDic["item_dict"];
        // Reading entries 7 and 14 needs at least 15 items; a shorter list throws, and the handler
        // shows error 999.
        System.Collections.IDictionary oneItemDict = (System.Collections.IDictionary)_serverItemListPlus[7];
       
        // Is dice get temp
        if (!oneItemDict.Contains("dice"))
        {
            // No dice key on an item means its extra dice was already taken.
            _isDiceGet[0] = true;
        }
        else
        {
            _isDiceGet[0] = false;
        }


        oneItemDict = (System.Collections.IDictionary)_serverItemListPlus[14];

        
        // Is dice get temp
        if(!oneItemDict.Contains("dice"))
        {
            _isDiceGet[1] = true;
        }
        else
        {
            _isDiceGet[1] = false;
        }

        #endregion


        #region// position from server
        // initial jack place
        iServerJackPosition_brfore              = System.Convert.ToInt32(dataDic["jack_location"]);

        // initial jack Move Place
        iServerJackPosition_need                = System.Convert.ToInt32(dataDic["jack_location"]);

        // Get Dice Count
        iServerDiceCount                        = System.Convert.ToInt32(dataDic["dice_count"]);

        #endregion

        #region// bet
        // bet_value has a different shape per state: a single number on recover, a list on
        // set_init that also builds the picker array, and on double_up only the double-up flag is
        // set.
        if(dataDic.Contains("bet_value"))
        {
            if (strSceverGameState == "recover")
            {
                _iServerBetValue = System.Convert.ToInt32(dataDic["bet_value"]);
            }
            else if (strSceverGameState == "set_init")
            {
                System.Collections.IList _oneBetAry = (System.Collections.IList)dataDic["bet_value"];

                // Bet ass enecial
                _iServerBetValue = System.Convert.ToInt32(_oneBetAry[_iSelectAwardIndex]);


                //Generate bet value ary
                m_iServerBetValueAryLength = _oneBetAry.Count;
                // Example: [10, 50, 100] with index 1 gives a bet of 50 and an array of length 3.
                m_iServerBetValueAry = new int[m_iServerBetValueAryLength];
                for (int i = 0; i < m_iServerBetValueAryLength; i++)
                {
                    m_iServerBetValueAry[i] = System.Convert.ToInt32(_oneBetAry[i]);
                }
            }
                // Doubld Up Mode
            else if (strSceverGameState == "double_up")
            {
                m_isEnterDoubleUp = true;
            }
        }

        if (dataDic.Contains("bet_type"))
        {
            //server response my want use
            System.Collections.IList _betTypeAry = (System.Collections.IList)dataDic["bet_type"];
            if (System.Convert.ToString(_betTypeAry[_iSelectAwardIndex]) == "balance")
            {
                _iServerBetType = (int)BET_TYPE.BALANCE;
            }
            else
            {
	            _iServerBetType = (int)BET_TYPE.TICKET;
            }
        }
        #endregion

        #region// win
        // If win_coin and win_ticket are both non-zero, the ticket check runs second and wins; if
        // neither is, the previous values stay.
        if (dataDic.Contains("win_coin") && System.Convert.ToInt32(dataDic["win_coin"]) != 0)
        {
            _iAwardItemForEnd = 0;
            _iAwardOddForEnd = System.Convert.ToInt32(dataDic["win_coin"]);
        }

        if (dataDic.Contains("win_ticket") && System.Convert.ToInt32(dataDic["win_ticket"]) != 0)
        {
            _iAwardItemForEnd = 1;
            _iAwardOddForEnd = System.Convert.ToInt32(dataDic["win_ticket"]);
        }
        #endregion

        Debug.Log("iServerDiceCount iServerDiceCount iServerDiceCount ===  " + iServerDiceCount, Debug.PrintLevel.all);

        if (strSceverGameState == "recover")
        {
            Debug.Log("//////////////// \nrecover mode \n ////////////////", Debug.PrintLevel.all);
            _isRecoveryMode = true;
        }

        // Raised last: Update acts on _isNetworkConnent on its next frame, and
        // _isFirstNetworkConnect stops its loading circle refresh.
        _isFirstNetworkConnect = true;
        _isNetworkConnent = true;
    }

    // Parse Start msg from server
    private void ParseServerStartData(System.Collections.IDictionary dataDic)
    {

        strSceverGameState = System.Convert.ToString(dataDic["game_state"]);
        Debug.Log("strSceverGameState ==  " + strSceverGameState, Debug.PrintLevel.all);

        iServerDiceCount = System.Convert.ToInt32(dataDic["dice_count"]);
        Debug.Log("iServerDiceCount ==  " + iServerDiceCount.ToString(), Debug.PrintLevel.all);

        // The position is read and logged only; the jack position set on entry is kept.
        int iServerJackPosition = System.Convert.ToInt32(dataDic["jack_location"]);
        Debug.Log("iServerJackPosition ==  " + iServerJackPosition.ToString(), Debug.PrintLevel.all);

        Debug.Log("strSceverGameState ::::  " + strSceverGameState, Debug.PrintLevel.all);
        // Any other game_state leaves CheckStartGame polling.
        if (strSceverGameState == "start_game")
        {
            _isServerCheckCanStart = true;
        }
    }

    // Parse Next Level msg from server
    private void ParseServerNextLevelData(System.Collections.IDictionary dataDic)
    {

        // Every field is stored before _isAPIGet is raised at the end, so RollDiceChecking reads a
        // complete roll.
        strSceverGameState = System.Convert.ToString(dataDic["game_state"]);

        iServerDiceCount = System.Convert.ToInt32(dataDic["dice_count"]);

        iServerDiceNumber = System.Convert.ToInt32(dataDic["dice_number"]);

        iServerJackPosition_need = System.Convert.ToInt32(dataDic["jack_location"]);

        iServerJackPosition_brfore = System.Convert.ToInt32(dataDic["jack_location_before"]);

        // Final Checking for get big Award
        if (strSceverGameState == "end_game")
        {
            // Only end_game replies carry big_win and the award item, with balance checked before
            // ticket; the jack still walks before RESULT shows them.
            _iBigWin = System.Convert.ToInt32(dataDic["big_win"]);

            System.Collections.IDictionary _ItemDic = (System.Collections.IDictionary)dataDic["item"];


            if (_ItemDic.Contains("balance"))
            {
                _iAwardItemForEnd = 0;
                _iAwardOddForEnd = System.Convert.ToInt32(_ItemDic["balance"]);
            }
            else if (_ItemDic.Contains("ticket"))
            {
                _iAwardItemForEnd = 1;
                _iAwardOddForEnd = System.Convert.ToInt32(_ItemDic["ticket"]);
            }


        }

        _isAPIGet = true;
    }

    // Parse Start Taking Award msg from server
    private void ParseServerTakeTicketGameRewardData(System.Collections.IDictionary dataDic)
    {
        // Only logs; CollectButton does the crediting.
        Debug.LogWarning(":: ParseServerTakeTicketGameRewardData ::");
    }
    #endregion


    #region// Bet Control

    /// <summary>
    /// Bet picker controls, wired in AddEventListener when assigned.
    /// </summary>
    public GameObject m_BetAddObj;
    public GameObject m_BetDecObj;
    public UILabel m_BetLabel;
    /// <summary>
    /// Bet values from a set_init enter reply, indexed by _iSelectAwardIndex.
    /// </summary>
    private int[] m_iServerBetValueAry;
    private int m_iServerBetValueAryLength;

    // _iSelectAwardIndex 
    private void OnBetAdd(GameObject obj)
    {
        // Wraps past the end: with 3 bets, index 2 becomes 0.
        _iSelectAwardIndex++;
        AudioManager.Instance.PlaySound((int)SOUND_NAME.S18);
        if (_iSelectAwardIndex >= m_iServerBetValueAryLength)
        {
            _iSelectAwardIndex = 0;
        }

        // Set Bet Content
        SetBetContent(m_iServerBetValueAry[_iSelectAwardIndex]);
    }

    // _iSelectAwardIndex --
    private void OnBetDec(GameObject obj)
    {
        // Wraps below zero to the last bet: with 3 bets, index 0 becomes 2.
        _iSelectAwardIndex--;
        AudioManager.Instance.PlaySound((int)SOUND_NAME.S18);
        if (_iSelectAwardIndex < 0)
        {
            _iSelectAwardIndex = m_iServerBetValueAryLength - 1;
        }

        // Set Bet Content
        SetBetContent(m_iServerBetValueAry[_iSelectAwardIndex]);
    }

    // Set Content
    private void SetBetContent(int iBetValue)
    {
        m_BetLabel.text = iBetValue.ToString();
        SetAllPrizeDependOnBetValue();
    }

    /// <summary>
    /// Recomputes the award column for the chosen bet, updates _iServerBetValue that Ready checks
    /// and CheckStartGame deducts, and refreshes the explanation board.
    /// </summary>
    private void SetAllPrizeDependOnBetValue()
    {
        // update awards ary dependoneBetValue
        _MainAwards.UpdateAwardsAryInfoDependOnBetValue(_serverItemListPlus, m_iServerBetValueAry[_iSelectAwardIndex]);
        _MainAwards.UpdateAwardsGUIInfo();

        // For Final Code
        _iServerBetValue = m_iServerBetValueAry[_iSelectAwardIndex];
        _MessageBoardShowInfo.ExplainBoardUpdate(_serverItemListPlus, _iServerBetValue, _iServerBetType);
    }
    #endregion

    #region // Double Up Action

    bool m_isReadyToEnterDoubleUp = false;
    /// <summary>
    /// Set by a double_up enter reply and consumed by Update.
    /// </summary>
    bool m_isEnterDoubleUp = false;
    /// <summary>
    /// Set by Update once the double-up screen opens; ShowComment checks it.
    /// </summary>
    bool m_isDoubleUpNow = false;
    bool m_isCanClickEnterDoubleUp = true;       // for Click bonust finish to stop enter double up

    /// <summary>
    /// Returns at once after collecting; otherwise deactivates the AudioManager object found by
    /// name, hides the collect board and the loading circle, creates the double-up screen for the
    /// current game key and stops the music.
    /// </summary>
    public void OnClickDoubleUpHandle()
    {
        Debug.LogWarning("CLICK_ENTER_DOUBLE_UP");
        if (false == m_isCanClickEnterDoubleUp)
            return;
    
        GameObject _objAudioManager = GameObject.Find("AudioManager");
        if (_objAudioManager)
        {
            _objAudioManager.SetActive(false);
        }
        _ObjCollectBoard.SetActive(false);
        TicketGameManager.Instance.HideLoadingCircle();
        TicketGameManager.Instance.CreateTicketDoubleUpScreen(TicketGameManager.Instance.m_GameKey);

        AudioManager.Instance.StopMusic();
    }

    #endregion
}
