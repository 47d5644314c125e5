/*
 * Drives the board bonus game as a state machine. SwitchState does each state's one-time entry
 * work, and Update polls the current state every frame; _nSubGameState counts steps inside COMMENT
 * and END through NextStep. Player input (platform buttons, chests, OK and close) and animation
 * callbacks (movement end, event ends, platform rise and fall) call back into this class to change
 * state. When HostSend is set, choices go out as protocol 1 and results come back through
 * ReceiveData; when it is null, moves and scores come from local components. Static fields hold
 * recovery data and the line bet set before the scene starts, and Start or RECOVERY consumes them
 * and resets them to -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LostMain : MonoBehaviour {
    /// <summary>
    /// SwitchState passes the cast value to SetMusicState, and SELECT uses it to index BGMList, so
    /// renumbering changes which entry they get.
    /// </summary>
    public enum GameState
    {
        NONE = -1,
        INIT = 0,
        RECOVERY,
        COMMENT,
        PLAY,
        SELECT,
        EVENT,
        RESULT,
        ANIM,
        BADEND,
        GOODEND,
        END,
        DELAY = 100,
        SUSPEND = 200,
    } 

    public delegate void HostProtocol(int nPrtID, Dictionary<int, NetData> Params);
    /// <summary>
    /// Null means offline throughout this class: moves come from the button platform and scores
    /// from _Bonus.
    /// </summary>
    public static HostProtocol HostSend = null;

    /// <summary>
    /// Reset in Start and set on entering RESULT to the payout returned by
    /// LostPageComment.SetScore; GetBonusWin exposes it.
    /// </summary>
    private static float s_fBonusWin = 0.0f;

    #region ---- << Public Variable >> ----
    public float PerLineBet = 0.1f;         // betting point from I Grid 
    public float BonusBet   = 1.0f;
    public float ComfortScore = 5.0f;
 
    public GameObject ____________;

    public UICamera         _Camera;

    public TotalWin         _TotalWin;							// total win object
    public Life             _Life;								// money lives object  
    public LostPlayer       _Player;                            // LostPlayer object
    public LostThief        _Thief;								// junior cp object
    public UISprite         _AirPlane;
    public LostEvents		_Events;							// event object

    public LostBonus        _Bonus;								// bonus matrix 
    public LostButtonPlatform     _ButtonPlatform;							// 3 button for dice platform   

    // final game object
    public GameObject       _FinalBonus;
    public GameObject       _ResultObj;

    public GameObject       _CommentObj;                            // comment image object
    public GameObject       _DarkScreenObj;                         // dark screen object

    public GameObject       _StartCutObj, _EndCutObj;                              // cutscenes object 

    public float LastWait = 1.0f;
    public float ResultWait = 2.0f;
    public int   EventID = -1;
    private bool _bShowScore = true;

    /// <summary>
    /// Thief steps supplied by the server (SetInit, SetMoveData or recovery); the online ANIM
    /// branch moves the thief by this value, and COMMENT step 2 waits for it to become positive.
    /// </summary>
    private int _nThiefMove = -1;										// Thief move steps
    private int _nStarEvent = -1;                                       // select a star event
    /// <summary>
    /// Score for the current landing sent by the server through SetMoveData; OnAddBonus adds it and
    /// sets it back to -1.
    /// </summary>
    private int _nPoint = -1;                                           // for network
    /// <summary>
    /// Kept so SetResult can tell LostFinalBonus which chest was picked when the chest values
    /// arrive.
    /// </summary>
    private int _nLastTouch = -1;                                       // last touch chest

    #endregion

    #region ---- << Private Variable >> ----
    private GameState 	_nGameState;
    /// <summary>
    /// Step counter inside COMMENT and END; every SwitchState resets it to 0, and NextStep raises
    /// it.
    /// </summary>
    private int 		_nSubGameState;

    private GameState   _nNextGameState;
    /// <summary>
    /// Used by DELAY: the state is left once Time.time minus _fLastTime reaches _fDelay.
    /// </summary>
    private float       _fLastTime, _fDelay;
    private float       _fLastSyncMute;
    
    private int     _nTotalWin = -1;
    /// <summary>
    /// These statics use -1 for "no value"; static and instance code consumes them and resets them
    /// to -1.
    /// </summary>
    private static float s_fPerLineBet = -1.0f;
    private static int s_nTotalWin = -1;
    private static int s_PlayerPos = -1;
    private static int s_ThiefPos = -1;
    private static int s_nEvent = -1;
    #endregion

    #region ---- << Singleton >> ----
    private LostMain() { }
    private static LostMain _Instance = null;
    public static LostMain Instance {
        get {
            // Found by the object name "BonusGame" on first use and cached; OnApplicationQuit
            // clears the cache.
            if (!_Instance) _Instance = GameObject.Find("BonusGame").GetComponent<LostMain>();
            return _Instance;
        }        
    }
    #endregion

    public static void SetPerLineBet(float f)
    {
        // Start or RECOVERY applies a stored bet once and then resets it to -1.
        s_fPerLineBet = f;
    }

    public static float GetBonusWin()
    {
        return s_fBonusWin;
    }

    #region --Properties--
    public bool ShowScore {
        set { _bShowScore = value; }
    }

    public int sEvent {
        // -1 until ChooseStarEvent runs; LostPageComment ignores presses while it is negative.
        get { return _nStarEvent; }
    }

    #endregion

    private void OnApplicationQuit()
    {
        _Instance = null;
    }

    void Start()
    {
        s_fBonusWin = 0;
		if (s_fPerLineBet >= 0) {
			PerLineBet = s_fPerLineBet;
			s_fPerLineBet = -1;
		}

        _EndCutObj.SetActive(false);

        // Resumes only when both a thief position and a total win above 0 were stored, for example
        // after Recovery(500, 7, 9, 1); a total of 0 starts fresh through INIT.
        SwitchState(s_ThiefPos <= 0 || s_nTotalWin <= 0 ? GameState.INIT : GameState.RECOVERY);
    }

    void Update()
    {
        switch (_nGameState) {        
            case GameState.INIT:
                _CommentObj.SetActiveRecursively(false);
                _ResultObj.SetActiveRecursively(false);
                SwitchState(GameState.COMMENT);
                break;

            case GameState.COMMENT:
                // Step 1 hides the start cutscene and dark screen and moves to step 2. Step 2
                // waits for a positive thief move from the server or recovery, then delays 0.5 s
                // into EVENT.
                if (_nSubGameState == 1) {
                    _StartCutObj.SetActiveRecursively(false);
                    _DarkScreenObj.SetActiveRecursively(false);
                    NextStep();
                }
                else if (_nSubGameState == 2) {
                    if (_nThiefMove > 0) { Delay(0.5f, GameState.EVENT); }
                }
                break;
            
            case GameState.PLAY:
                // The lives check comes first, so running out of lives wins over a star event or a
                // catch on the same frame.
                if (_Life.RemainLife <= 0) { Delay(ResultWait, GameState.RESULT); return; }

                if (_Player.Pos == 10 && _Events.StarEventID > 0) {
                    EventID = 1;
                    SwitchState(GameState.EVENT); return;
                }
                if (_Player.Pos == _Thief.Pos) {
                    EventID = 3;
                    SwitchState(GameState.EVENT); return;
                }   
                break;

            case GameState.END:
                // Step 1 plays the end cutscene and moves to step 2; OnClose can advance further.
                // At step 3 the step is raised before loading the main scene, so the load is
                // requested only once.
                if (_nSubGameState == 1) {
                    _EndCutObj.SetActiveRecursively(true);
                    _EndCutObj.GetComponent<Cutscenes>().PlayCut();
                    NextStep();
                }
                if (_nSubGameState == 3) {
                    NextStep();
                    GameManager.Instance.LoadPassSceneForBonusToMain();
                }            
                break;

            case GameState.DELAY:
                if (Time.time - _fLastTime >= _fDelay) { SwitchState(_nNextGameState); }
                break;

            case GameState.SUSPEND:
                break;
        }

        // Mute follows the game's sound setting, checked at most once per second in every state.
        if (Time.time - _fLastSyncMute >= 1)
        {
            AudioManager.Instance.SyncMute(!GameManager.Instance.m_bIsSoundOn);
            _fLastSyncMute = Time.time;
        }
    }

    public void SwitchState(GameState nState)
    {
        SwitchState(nState, true);
    }

    /// <summary>
    /// Order matters: music, state, step reset, then entry work. Entry work may call SwitchState
    /// again (PLAY to SELECT, RECOVERY to PLAY), and the inner call sets the final state.
    /// </summary>
    public void SwitchState(GameState nState, bool bSyncMusic)
    {
        if (bSyncMusic)
          AudioManager.Instance.SetMusicState((int) nState);
        SetGameState(nState);
        _nSubGameState = 0;	

        switch (nState) 
        {
            case GameState.COMMENT:
                _DarkScreenObj.SetActiveRecursively(true);
                _StartCutObj.SetActiveRecursively(true);
                _StartCutObj.GetComponent<Cutscenes>().PlayCut();
                EventID = 0;                                                                // select event id for start event

                // Offline, the star event is taken from s_nEvent, or chosen at random when it is
                // -1. Online, stored recovery data is reused; otherwise index -1 asks the server,
                // whose reply arrives through SetInit.
                if (HostSend == null)
                {
                    ChooseStarEvent(s_nEvent);
                }
                else
                {
                    if (s_ThiefPos > 0) {
                        ChooseStarEvent(s_nEvent);
                        _nThiefMove = s_ThiefPos;
                        s_ThiefPos = -1;
                    }
                    else {
                        HostSend(1, SetProtocol(-1));
                    }
                }
                break;
            case GameState.PLAY:
                // PLAY goes straight on to SELECT unless the thief is at 15 or beyond, the player
                // is on the thief's cell, or a star event waits at 10; those cases stay in PLAY.
                if (_Thief.Pos >= 15) return;
                if (_Thief.Pos == _Player.Pos) return;
                if (_Player.Pos == 10 && _nStarEvent > 0) return;
                SwitchState(GameState.SELECT);
                break;
            case GameState.SELECT:				
                Debug.Log("Rise Button Platform : Player status_"+_Player.IsMoveEnd+" , Thief status_"+_Thief.IsMoveEnd, Debug.PrintLevel.all);
				Debug.Log("MUSIC : " + AudioManager.Instance.BGMList[(int)nState],Debug.PrintLevel.all);		
                _ButtonPlatform.Rise();			
                break;
            case GameState.ANIM:
                // Both flags are cleared so OnAnimEnd waits until both pieces report the end of
                // their moves.
                _Thief.IsMoveEnd = false;
                _Player.IsMoveEnd = false;
                if (HostSend == null)
                {
                    Debug.Log("---- *Network not connecting!! ----", Debug.PrintLevel.all);
                    // After the start event, only the thief moves, to its outset, and the player
                    // counts as already finished.
                    if (EventID == 0) {
                        EventID = -1;       // reset eventId = -1
                        _Thief.SendMessage("Move", _Thief.Outset());
                        _Player.IsMoveEnd = true;
                        return;
                    }
                    if (_nStarEvent == 2 && _Player.Pos == 10) {
                        // change pos as outset
                        _Thief.SendMessage("Move", -1);            
                        // move to turns button selected
                        _Player.SendMessage("Move", _ButtonPlatform.PressMoveStep);

                        return;
                    }
                    // Offline, the thief always advances 2 cells while the player moves the steps
                    // of the pressed button.
                    _Thief.SendMessage("Move", 2);
                    _Player.SendMessage("Move", _ButtonPlatform.PressMoveStep);		// Press and move the move steps
                }
                else {
                    Debug.Log("---- *Network connecting!! ----", Debug.PrintLevel.all);
                    if (EventID == 0) {
                        EventID = -1;
                        _Thief.SendMessage("Move", _nThiefMove);     // outset, from network
                        _Player.IsMoveEnd = true;
                    }
                    else {
                        _Thief.SendMessage("Move", _nThiefMove);     // move, from network
                        _Player.SendMessage("Move", _ButtonPlatform.PressMoveStep);
                    }
                }                
                break;
            case GameState.EVENT:
                // Touch is restored before the event so its window can be pressed.
                GameEnableTouch();                                  // recover ugui touced eneble
                _Events.PlayEvent(EventID);
                break;
			case GameState.GOODEND:
				AudioManager.Instance.PlaySound(8);
                _FinalBonus.SetActiveRecursively(true);
				break;
            case GameState.RESULT:
                // _nTotalWin starts at -1 and is only replaced by SetResult, so a server total
                // overwrites the displayed points here.
                if (_nTotalWin >= 0) {
                    _TotalWin.SetPoints(_nTotalWin);
                }
                _DarkScreenObj.SetActiveRecursively(true);
                _ResultObj.SetActiveRecursively(true);
                if (PerLineBet >= 0)
                {
                    _ResultObj.GetComponentInChildren<LostPageComment>().PerLineBet = PerLineBet;
                }
                if (EventID == 2) _ResultObj.GetComponentInChildren<NGUISpriteChange>().ChangeSprite(1);        // badend
                else if (EventID == 3) _ResultObj.GetComponentInChildren<NGUISpriteChange>().ChangeSprite(0);        // happyend
                if (PerLineBet >= 0)
                {
                    _ResultObj.GetComponentInChildren<LostPageComment>().PerLineBet = PerLineBet;
                }
                _ResultObj.GetComponent<WindowEffect>().PopIn();
                // The payout is the point total times PerLineBet; for example, 1200 points at 0.1
                // gives 120.
                s_fBonusWin = _ResultObj.GetComponentInChildren<LostPageComment>().SetScore(_TotalWin.Points);
                break;

            case GameState.RECOVERY:
                // Each restored value is cleared to -1, so a later Start begins fresh through
                // INIT.
                if (s_nTotalWin >= 0) {
                    _TotalWin.SetPoints(s_nTotalWin);
                    s_nTotalWin = -1;
                }
                
                if (s_nEvent >= 0) {
                    ChooseStarEvent(s_nEvent);
                }

                if (s_fPerLineBet >= 0){  PerLineBet = s_fPerLineBet; s_fPerLineBet = -1; }

                _Player.Pos = s_PlayerPos;   
                _Player.LocatePos();
                s_PlayerPos = -1;

                _Thief.Pos = s_ThiefPos;
                _Thief.LocatePos();
                s_ThiefPos = -1;

                // ComfortScore is zeroed and all windows and cutscenes hidden before play resumes.
                ComfortScore = 0;
                _CommentObj.SetActiveRecursively(false);
                _ResultObj.SetActiveRecursively(false);
                _StartCutObj.SetActive(false);
                _EndCutObj.SetActive(false);
                _DarkScreenObj.SetActiveRecursively(false);
                SwitchState(GameState.PLAY);
                break;
        }			        
    }

    public void GameEnableTouch()
    {
        _Camera.useMouse = true;
        _Camera.useTouch = true;
    }

    public void GameDisableTouch()
    {
        _Camera.useMouse = false;
        _Camera.useTouch = false;
    }
    public void ChooseStarEvent(int _nID)
    {
        if (_nID < 0) {
            // Random.Range(0, 3) gives 0 (no star event), 1 or 2. s_nEvent is cleared afterwards
            // so the id is used only once.
            _nStarEvent = Random.Range(0, 3);
        }
        else {
            _nStarEvent = _nID;
        }
        // decide which star event to happen, and asign to _Events       
        _Events.SetStarEvent(_nStarEvent);
        s_nEvent = -1;
    }

    public void NextStep()
    {
        _nSubGameState ++;
    }

    public void AddBonusWin(int nScore)
    {
        _TotalWin.AddPoints(nScore);        
    }

    public void GetLastTouch(int nIndex)
    {
        _nLastTouch = nIndex;
    }

    private void SetGameState(GameState n)
    {
        _nGameState = n;
    }

    /// <summary>
    /// Enters DELAY without changing music; Update switches to nNextState once fTime seconds have
    /// passed.
    /// </summary>
    private void Delay(float fTime, GameState nNextState)
    {
        _nNextGameState = nNextState;
        _fDelay = fTime;
        _fLastTime = Time.time;
        SwitchState(GameState.DELAY, false);     // don't change music
    }

    public void OnOkay()
    {        
        // In COMMENT, OK closes the comment window and delays into EVENT; in any other state it
        // closes the result window and goes to END. Touch is disabled in both cases.
        if (_nGameState == GameState.COMMENT) 
        {
            _DarkScreenObj.SetActiveRecursively(false);
            _CommentObj.GetComponent<WindowEffect>().PopOut();
            Delay(0.5f, GameState.EVENT);
        }
        else 
        {
            _ResultObj.GetComponent<WindowEffect>()._fWindowTime = 1.0f;
            _ResultObj.GetComponent<WindowEffect>().PopOut();
            SwitchState(GameState.END);
        }
		        
        GameDisableTouch();
    }

    public void OnClose()
    {
        _CommentObj.SetActiveRecursively(false);
        _ResultObj.SetActiveRecursively(false);
        // In END this advances the step counter that Update's END handling reads.
        if (_nGameState == GameState.END) NextStep();
    }

    public void OnTouchItem(int nIndex)
    {
        // isClick blocks a second press until the platform clears it, and touch stays off until
        // OnPlatformRise.
        SwitchState(GameState.SUSPEND);

        if (_ButtonPlatform.isClick) return;
        _ButtonPlatform.isClick = true;
        GameDisableTouch();
        
        if (HostSend == null) {
            Debug.Log("---- *Network not connecting!! ----", Debug.PrintLevel.all);
            _ButtonPlatform.OnSelected();           // search move data from local file
        }
        else {
            Debug.Log("---- *Network  connecting!! ----", Debug.PrintLevel.all);
            // The pressed index goes to the server; the reply returns through ReceiveData as
            // protocol 1.
            HostSend(1, SetProtocol(nIndex));
        }
    }
    
    public void OnTouchChest(int nIndex)
    {
        SwitchState(GameState.SUSPEND);

        _FinalBonus.GetComponent<LostFinalBonus>().DisableTouch();
        GetLastTouch(nIndex);
        // Online the pick goes through HostSend, and the index is also stored so SetResult can
        // mark the chosen chest; offline the chest opens on its local bonus.
        if (HostSend == null) {
            _FinalBonus.GetComponent<LostFinalBonus>().SetTouchChest(nIndex);
        }
        else {
            HostSend(1, SetProtocol(nIndex));
        }
    }

    public void OnAddBonus()
    {        
        // Checks run in a fixed order: a catch (happy end) first, then a star event at 10, then
        // the thief at 15 or beyond (bad end). If none applies, nothing else happens.
        AddBonusWin(_nPoint);
        _nPoint = -1;           // reset

        if (_Player.Pos == _Thief.Pos) {
            Debug.Log("==== [HAPPYEND Event is happen] ====", Debug.PrintLevel.all);
            EventID = 3;
            AudioManager.Instance.PlaySound(7);
            SwitchState(GameState.EVENT);
            return;
        }
        if (_Player.Pos == 10 && _Events.StarEventID > 0) {
            Debug.Log("==== [STAR Event is happen] ====", Debug.PrintLevel.all);
            EventID = 1;

            if (_nStarEvent == 1)      AudioManager.Instance.PlaySound(4);
			else if (_nStarEvent == 2) AudioManager.Instance.PlaySound(11);
				
            SwitchState(GameState.EVENT);
            return;
        }
        if (_Thief.Pos >= 15) {
            Debug.Log("==== [BADEND Event is happen] ====", Debug.PrintLevel.all);
            EventID = 2;
            _AirPlane.enabled = false;
            _Thief.Hide();
			AudioManager.Instance.PlaySound(13);
            SwitchState(GameState.EVENT);
            return;
        }        
    }

    public void OnPlatformRise()
    {
      _ButtonPlatform.Reset();
      GameEnableTouch();
    }

    public void OnPlatformFall()
    {
        Debug.Log("Button Platform is falling!!", Debug.PrintLevel.all);
        SwitchState(GameState.ANIM);
    }

    #region ---- << Events Message >> ----
    public void OnStartEventEnd()
    {
        Debug.Log("==== [Events is play over] ==== ", Debug.PrintLevel.all);
        SwitchState(GameState.ANIM);
    }
    
    public void OnStarEventEnd()
    {
        // The balloon event flies the player to the thief's sprite offline; online it sends index
        // -2, and SetMoveData handles the reply. Star event 2 lets the player choose again through
        // SELECT.
        if (_nStarEvent == 1) {
            if (HostSend == null) {
                Vector3 pos = _Thief.GetComponentInChildren<UISprite>().transform.localPosition;
                StartCoroutine(_Player.MoveBallon(pos, _Thief.Pos));
            }
            else {
                HostSend(1, SetProtocol(-2));
            }
        }
        else if (_nStarEvent == 2) {
            // turn dice
            SwitchState(GameState.SELECT);
        }
    }
    
    public void OnHappyEnd()
    {
        Debug.Log("==== [Game is over] ====", Debug.PrintLevel.all);
        _Life.EndLife();

        // Lives are ended, then the final chest bonus opens after 0.5 s through GOODEND.
        Delay(0.5f, GameState.GOODEND);
    }    

    public void OnBadEnd()
    {
        _Life.EndLife();
        // Back in PLAY, Update's RemainLife check decides whether RESULT follows.
        SwitchState(GameState.PLAY);
    }
    #endregion

    public void OnAnimEnd()
    {
        // The landing score is shown once per move: _bShowScore turns false here and only the
        // ShowScore setter restores it.
        if (_Player.Pos != 0 && _Player.IsMoveEnd && _bShowScore) {
            LostScore scoreObj = _Bonus._AllBonusObj[_Player.Pos].GetComponent<LostScore>();

            if (HostSend == null) {
                scoreObj.Point = _Bonus.Score[_Player.Pos];
            }
            else 
            {
                scoreObj.Point = _nPoint;
            }
            scoreObj.ShowPoint(false);
            scoreObj = null;
            _bShowScore = false;
        } 

        // Nothing more happens until both pieces have stopped and no catch or star event is
        // pending; then play resumes after 1 s.
        if (!_Player.IsMoveEnd || !_Thief.IsMoveEnd) return;
        if (_Player.Pos == _Thief.Pos) return;
        if (_Player.Pos == 10 && _nStarEvent > 0) return;
        if (_Player.Pos == 0) _Player.ShowPlayerIcon();

        Delay(1.0f, GameState.PLAY);
    }    

    #region --------------------	Internet	--------------------
    public void ReceiveData(int nPrtID, IDictionary<int, object> Params) {
        // Params are cast by key to the types each handler expects. Ids 1, 3, 4 and 5 carry move,
        // recovery, result and init data; 0 and 2 only log.
        switch (nPrtID)
        {
            case 0:
                break;
            case 1:
                Debug.Log("case: id: " + nPrtID, Debug.PrintLevel.all);
                SetMoveData((int)Params[0], (int[]) Params[1], (int)Params[2]);
                Debug.Log("case: id: " + nPrtID + "- end ", Debug.PrintLevel.all);
                break;
            case 2:
                Debug.Log("case: id: " + nPrtID, Debug.PrintLevel.all);
                Debug.Log("case: id: " + nPrtID + "- end ", Debug.PrintLevel.all);
                break;
            case 3:
                Debug.Log("case: id: " + nPrtID, Debug.PrintLevel.all);
                Recovery((int)Params[0], (int)Params[1], (int)Params[2], (int)Params[3]);
                Debug.Log("case: id: " + nPrtID + "- end ", Debug.PrintLevel.all);
                break;
            case 4:
                Debug.Log("case: id: " + nPrtID, Debug.PrintLevel.all);
                SetResult((int)Params[0], (int[])Params[1], (float)Params[2], (int[])Params[3], (int)Params[4]);
                Debug.Log("case: id: " + nPrtID + "- end ", Debug.PrintLevel.all);
                break;
            case 5:
                Debug.Log("case: id: " + nPrtID, Debug.PrintLevel.all);
                SetInit((int)Params[0], (int)Params[1]);
                Debug.Log("case: id: " + nPrtID + "- end ", Debug.PrintLevel.all);
                break;
        }
    }

    public void SetInit(int eventID, int thiefMove)
    {
        s_nEvent = eventID;
        ChooseStarEvent(s_nEvent);
        _nThiefMove = thiefMove;
    }

    public static void Recovery(Dictionary<int, object> Params)
	{
		Recovery ((int)Params[0], (int)Params[1], (int)Params[2], (int)Params[3]);
	}

	/// <summary>
	/// Only stores the values; Start, COMMENT and RECOVERY apply them later.
	/// </summary>
	public static void Recovery(int totalWin, int playerPos, int thiefPos, int eventID) {
        Debug.Log("Recovery data right now!!", Debug.PrintLevel.all);
        s_nTotalWin = totalWin;
        s_PlayerPos = playerPos;

        s_ThiefPos = thiefPos;

        s_nEvent = eventID;
    }

    public void SetMoveData(int point, int[] playerMove, int thiefMove)
    {
        Debug.Log("Netwrok Data get!!", Debug.PrintLevel.all);
        _nPoint = point;
        // A 0 first move while the balloon event is active means the reply is for the balloon
        // flight, not a normal move.
        if (playerMove[0] == 0 && _nStarEvent == 1) {
            Vector3 pos = _Thief.GetComponentInChildren<UISprite>().transform.localPosition;
            StartCoroutine(_Player.MoveBallon(pos, _Thief.Pos));
            return;
        }

        int i = 0;
        // The platform's Moves array must be at least as long as playerMove; OnSelected then
        // continues the normal move flow.
        foreach (int move in playerMove) {
            _ButtonPlatform.Moves[i] = move;
            ++i;
        }
        _nThiefMove = thiefMove;

        _ButtonPlatform.OnSelected();
    }

    public void SetResult(int totalWin, int[] content, float perLineBet, int[] playerMove, int thiefMove)
    {
        _nTotalWin = totalWin;
        PerLineBet = perLineBet;
        // A positive first move means a board move, with content[0] as its point; otherwise
        // content holds the per-chest values of the final bonus.
        if (playerMove[0] > 0) {
            SetMoveData(content[0], playerMove, thiefMove);
        }
        else {
            _FinalBonus.GetComponent<LostFinalBonus>().SetTouchChest(content, _nLastTouch);
        }
    }

	
    /// <summary>
    /// Builds the single-parameter payload: a button or chest index, -1 to request init data, or -2
    /// for the balloon flight.
    /// </summary>
    public Dictionary<int, NetData> SetProtocol(int nIndex)
    {        
        Dictionary<int, NetData> Params = new Dictionary<int, NetData>();
        NetData nd;
        nd = new NetData();
        nd.Type = (int)NetData.Param.INT;
        nd.Data = nIndex;
        Params.Add(0, nd);
        return Params;
    }
    #endregion
}
