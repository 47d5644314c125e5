/*
 * Runs a staged bonus game as a state machine polled in Update. INIT builds the current stage,
 * COMMENT plays an intro cutscene, PLAY waits for a touch, OPEN reveals items, CHANGE advances the
 * stage, RESULT shows the win and END returns to the main game. Timed moves go through DELAY,
 * which holds the target state and waits for a time and for any stage actor's animation. When
 * HostSend is set, a touch is sent to the host and the game waits in SUSPEND until ReceiveData
 * supplies scores. Static fields carry the bet and recovery data across instances and are read in
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarcoPolo_GameCore : MonoBehaviour {
	const int SOUND_INDEX_SELECT = 1;
	const int SOUND_INDEX_GAME_OVER = 2;
	const int SOUND_INDEX_WIN_FIRST = 3;
	const int _iTakeAllFlag = -2;
	
	
	public delegate void HostProtocol( int nPrtId, Dictionary<int,object> Params );
	public delegate void NetCallback( int[] nParam );
	public static NetCallback	NetRead;
	/// <summary>
	/// When null, OnTouchItem handles a touch locally and returns true; otherwise the touch goes
	/// out as protocol 1 with the item index under key 0.
	/// </summary>
	public static HostProtocol    HostSend;
		
	void Awake() {
	} // Awake()
	
	public enum	GameState {
		NONE = -1,
		INIT = 0,
		COMMENT,
		PLAY,
		OPEN,
		CHANGE,
		RESULT,
		END,
		RECOVERY,
		DELAY = 100,
		SUSPEND = 200
	}; // enum
	
	//------------------------------------------------------
	public int[]		GameStageOfCredit;
	public int[]		GameStageOfActor;
	public int			Multiple;
	
	GameState	_nGameState = GameState.NONE;
	/// <summary>
	/// Step counter within a state. SwitchState resets it to 0 and NextStep raises it; COMMENT acts
	/// at 1, and END acts at 1 and 3.
	/// </summary>
	int			_nSubGameState;
	int			_nStage;
	int			_nMainActor;
	/// <summary>
	/// Stays -1 until an item is touched, and both SetData overloads ignore data while it is
	/// negative.
	/// </summary>
	int			_nLastTouch = -1;
	/// <summary>
	/// OPEN opens every item when this is -2, and IsGameEnd ends the game when it is -1.
	/// </summary>
	int			_nLastScore;
	/// <summary>
	/// Stays -1 until protocol 4 arrives; RESULT only overrides the shown total when it is 0 or
	/// more.
	/// </summary>
	int			_nResultTotal = -1;
	/// <summary>
	/// A game-stage score equal to this sets _nStage to -1 and plays the game-over sound.
	/// </summary>
	public int			_GameOverFlag = -1;
	bool		_EnableTouch;
	
		
	GameState	_nNextGameState = GameState.NONE;
	float		_fDelay;
	float		_fLastTime;
	float		_fLastSyncMute;
	bool		_bNetTest = false;
	
	//------------------------------------------------------
	public GameObject	____________;	//沒作用只是為了排版
	public UICamera	    		_Camera;
	public MarcoPolo_ItemSet	_ItemSet;
	public MarcoPolo_ItemSet[]	_ItemSetAry;
	public MarcoPolo_Actor		_Actor;
	public MarcoPolo_Actor		_Guest;
	public MarcoPolo_Life		_Life;
	public MarcoPolo_TotalWin	_TotalWin;
	public GameObject			_ResultObj;
	public GameObject			_CommentObj;
	public GameObject			_DarkScreenObj;
	public GameObject			_EnterSceneObj;
	public GameObject			_ExitSceneObj;
	public GameObject[]			_StageObjAry;
	
	public float PerLineBet = 0.1f;
	
	//------------------------------------------------------
	
	// 000000000000000000000000000000000000000000000000000
	//
	//			數據交換用
	//
	// 0000000000000000000000000000000000000000000000000000
	static float	 s_fPerLineBet = -1f;
	static float	 s_fBonusWin = 0.0f;
	static int		 s_nTotalWin = -1;
	static int		 s_nLife = -1;
	/// <summary>
	/// Holds the stage plus one; a value of 0 or less means no recovery is pending, e.g. 3 restores
	/// stage 2.
	/// </summary>
	static int		 s_nStage = -1;
	static int[]	s_nAllScore = new int[7];
	static int		s_nLastTouch = -1;
	static public void SetPerLineBet( float f ){
		s_fPerLineBet = f;
	}
	public static float	GetBonusWin(){return s_fBonusWin;}
	
	public int m_Stage(){return s_nStage;}
		
		//
		// static function
		//
	public static void Recovery( Dictionary<int,object> Params ) {
		// Keys 0 to 4 must exist and hold exactly these types, or the lookups and casts throw.
		Recovery(
				(int)	Params[ 0 ],
				(int)	Params[ 1 ],
				(int)	Params[ 2 ],
				(int[])	Params[ 3 ],
				(int)	Params[ 4 ]
			); 
	} // func
	
	public static void Recovery(
			int	nTotalWin,
			int	nLife,
			int	nStage,
			int[]	nAllScore,
			int	nLastTouch
		) {
		
		s_nTotalWin		= nTotalWin;
		s_nLife			= nLife;
		s_nStage		= nStage;
		// CopyTo throws if nAllScore has more than the seven slots of s_nAllScore.
		nAllScore.CopyTo(s_nAllScore, 0);
		s_nLastTouch	= nLastTouch;
	} // func
	
	public bool IsEnableTouch{
		get{return _EnableTouch;}
	}

	private static MarcoPolo_GameCore	_Instance = null;
	public static MarcoPolo_GameCore Instance {

		get{
			if(!_Instance){
				// Lookup runs only while the cache is empty and needs an object named "BonusGame";
				// if none exists, GetComponent is called on null and throws.
				_Instance= GameObject.Find("BonusGame").GetComponent<MarcoPolo_GameCore>();
			}
			return _Instance;
		}
	} // func

	public void OnApplicationQuit() {
		// Clears the cache so the next access searches the scene again.
		_Instance = null;
	} // func


	void TestHostSend( int nPrtId, Dictionary<int,object> Params ) {
		_bNetTest = true;
	} // func
	
	// Use this for initialization
	void Start () {
		_nStage = 0;
		_nMainActor = 0;
		_nLastTouch = -1;
		_nLastScore = 0;
		s_fBonusWin = 0.0f;
		if(s_fPerLineBet>=0){
			PerLineBet = s_fPerLineBet;
			s_fPerLineBet = -1f;
		}else{
			// Without a bet from SetPerLineBet, clearing PerLineBet means the result screen keeps
			// the Comment's own bet unless protocol 4 later supplies a non-negative one.
			PerLineBet = -1f;
		}
		
		// INIT and RECOVERY deactivate this again on the first Update.
		_ResultObj.SetActiveRecursively(true);
		// A pending recovery stage skips INIT, so RECOVERY restores the score, life and stage.
		SetGameState( s_nStage <= 0 ? GameState.INIT : GameState.RECOVERY );
		SetGameStageView( _nStage ,false);
		
	} // func
	
	// Update is called once per frame
	void Update () {
		// Copies the sound setting to the audio mute state at most once per second.
		if(Time.time-_fLastSyncMute>=1){
			AudioManager.Instance.SyncMute(!GameManager.Instance.m_bIsSoundOn);
			
			_fLastSyncMute = Time.time;
		}
		switch( _nGameState ) {

		case GameState.INIT :
			// On the select stage life is reset to 1; the selection result then sets MaxLife
			// through OnTouchResult.
			if(IsSelectStage() && _Life != null ) {
				_Life.MaxLife = 1;
				_Life.Reset();
			} // if
			SetGameStageView( _nStage ,true);
			
			if( _Life != null ) {
				_Life.Visible = IsGameStage();
			} // if
			
			_ItemSet.Reset( _nStage, true );
			
			_CommentObj.SetActiveRecursively(false);
			_ResultObj.SetActiveRecursively(false);
			
			// Only stage 0 opens with the intro comment; later stages go straight to PLAY.
			SwitchState( IsFirstGameStage() ? GameState.COMMENT : GameState.PLAY );
			
			break;
			
		case GameState.COMMENT:
			// Waits until NextStep raises the step to 1, then hides the intro and starts play.
			if( _nSubGameState == 1 ) {
				_EnterSceneObj.SetActiveRecursively(false);
				NextStep();
				SwitchState(GameState.PLAY);	
				OnClose();
			}
			break;
		
		case GameState.END:
			if( _nSubGameState == 1 ) {
				_ExitSceneObj.SetActiveRecursively(true);
				_ExitSceneObj.GetComponent<Cutscenes>().PlayCut();
				// Moves to step 2 so the cutscene starts only once; a further NextStep to 3 is
				// needed before the return runs.
				NextStep();
			}
			if( _nSubGameState == 3 ) {
				// Moves past 3 so ToMainGame is called only once.
				NextStep();
				
				BonusGameManager.Instance.ToMainGame();
				
			}
			break;


		case GameState.RECOVERY:
			_TotalWin.gameObject.SetActive(true);
			_TotalWin.SetPoints( s_nTotalWin );
			if( _Life != null ) {
				_Life.SetLife( s_nLife );
			} // if
			
			_nStage = s_nStage - 1;
			
			if( IsGameStage() ) {
				SetGameStageView( _nStage, true );
			} // if
			
			if( _Life != null ) {
				_Life.Visible = IsGameStage();
			} // if
			
			_ItemSet.Reset( _nStage, true );
			
			_CommentObj.SetActiveRecursively(false);
			_ResultObj.SetActiveRecursively(false);
			
			// Cleared so a later Start begins at INIT rather than recovering again.
			s_nStage = -1;
			
			SwitchState(GameState.PLAY);
			
			break;
			
		case GameState.DELAY :
			
			// The timer runs only when no actor is involved or the actor has finished. Otherwise
			// it restarts, so the delay counts from the end of the animation: a 2 s delay behind a
			// 3 s animation ends after about 5 s.
			if( !IsHaveActorGameStage( _nStage ) || (_ItemSet._Actor==null) || (IsHaveActorGameStage( _nStage ) && _ItemSet._Actor.m_bIsPlayEnd ) ) {
				if( (Time.time-_fLastTime) >= _fDelay ) {
					SwitchState( _nNextGameState );
				}
				
			} else {
				_fLastTime = Time.time;
			}
			break;
			
		case GameState.SUSPEND :
			// Answers a test send with a fake protocol 2 reply: 3 scores on the last stage, 5 on
			// stage 0, and otherwise 4 scores plus -1.
			if( _bNetTest ) {
				var pairs = new Dictionary<int,object>();
				if( _nStage == _ItemSetAry.Length - 1 )
					pairs[0] = new int[]{ 1, 2, 3 };
				else if( _nStage == 0 )
					pairs[0] = new int[]{ 1, 2, 3, 4, 5 };
				else
					pairs[0] = new int[]{ 1, 2, 3, 4, -1 };
				ReceiveData( 2, pairs );
				_bNetTest = false;
			}
			break;
		} // switch
	} // func
	
	
	public void SwitchState ( GameState nState ) {
		SwitchState(nState,true);
	}
	
	public void SwitchState ( GameState nState,bool bSyncMusic ) {
		SetGameState(nState);
		
		// Every state entry starts its step counter at 0, including DELAY and SUSPEND.
		_nSubGameState = 0;
		
		switch( nState ) {
		case GameState.COMMENT:
			_DarkScreenObj.SetActiveRecursively(true);
			_EnterSceneObj.SetActiveRecursively(true);
			_EnterSceneObj.GetComponent<Cutscenes>().PlayCut();
			_ItemSet.EnableTouch( false );
			GameEnableTouch();
			break;
		
		case GameState.PLAY:
			_DarkScreenObj.SetActiveRecursively(false);
			_ItemSet.EnableTouch( true );
			GameEnableTouch();
			break;
			
		case GameState.OPEN :
			
			GameEnableTouch(false);
			_ItemSet.OpenAll( _nLastScore==-2 );
			
			// Reveals the items for 2 s, then shows the result if IsGameEnd holds, otherwise
			// changes stage.
			Delay( 2.0f, IsGameEnd() ? GameState.RESULT : GameState.CHANGE );
			break;
		
		case GameState.CHANGE:
			// The stage index rises before INIT, so INIT builds the next stage.
			_nStage++;

			Delay( 2f, GameState.INIT );
			break;
		
		case GameState.RESULT:
		    AudioManager.Instance.SetMusicState((int)nState);
			_DarkScreenObj.SetActiveRecursively(true);
			_ResultObj.SetActiveRecursively(true);
			_ResultObj.GetComponent<WindowEffect>().PopIn();
			if(_nResultTotal>=0){
				_TotalWin.SetPoints( _nResultTotal );
			}
			// A negative PerLineBet leaves the Comment's own bet in place.
			if(PerLineBet>=0){
				_ResultObj.GetComponentInChildren<MarcoPolo_Comment>().PerLineBet = PerLineBet;
			}
			// Stored so GetBonusWin can report the dollar win after the result is shown.
			s_fBonusWin = _ResultObj.GetComponentInChildren<MarcoPolo_Comment>().SetScore(_TotalWin.Points);
			
			_ItemSet.EnableTouch( false );
			GameEnableTouch();
			break;
		}
	} // func
	
	/// <summary>
	/// The game ends when life is used up, when the last stage of _StageObjAry is reached, or when
	/// the last score is -1, checked in that order.
	/// </summary>
	public bool IsGameEnd() {
		
		var bRet = false;
		
		if( _Life != null && _Life.RemainLife <= 0 ) {
			bRet = true;
		
		} else if( _StageObjAry != null && _nStage == _StageObjAry.Length - 1 ) {
			bRet = true;
			
		} else if( _nLastScore == -1 ) {
			bRet = true;
		} // if
		
		return bRet;
	} // func
	
	public void GameEnableTouch () {
            GameEnableTouch(true);
		} // func
	/// <summary>
	/// Switches both mouse and touch input on the UI camera along with the flag.
	/// </summary>
	public void GameEnableTouch (bool b) {
			_EnableTouch = b;
			_Camera.useMouse = b;
			_Camera.useTouch = b;
    } // func
 
	
	public void NextStep () {
		_nSubGameState++;
	} // func
	
	void SetGameState ( GameState n ) {
		_nGameState = n;
	} // func
	
	

	/// <summary>
	/// Stores the target state and start time, then enters DELAY without syncing music.
	/// </summary>
	void Delay( float fTime, GameState nNextState ) {
		_nNextGameState = nNextState;
		_fDelay = fTime;
		_fLastTime = Time.time;
		
		SwitchState(GameState.DELAY,false);
	} // func
	
	
	bool IsSelectStage() {
		return _nStage == 0;
	} // func
	
	/// <summary>
	/// Scans GameStageOfCredit for the current stage; stages absent from it do not change life or
	/// points.
	/// </summary>
	bool IsGameStage() {
		var b = false;

		for( var i = 0; i < GameStageOfCredit.Length; i++ ) {
			if( GameStageOfCredit[i] == _nStage ) {
				b = true;
			} // if
		} // if
		
		return b;
	} // func
	
	/// <summary>
	/// Same test as IsSelectStage: stage 0.
	/// </summary>
	bool IsFirstGameStage() {
		return _nStage == 0;
	} // func
	
	//------------------------------------------------------
	// funcs  
	//------------------------------------------------------
	public void OnOkay() {
		// An open comment window closes and play resumes after 1 s; otherwise the result window
		// closes and the game ends.
		if( _CommentObj.activeSelf ) {
			_CommentObj.GetComponent<WindowEffect>().PopOut();
			Delay( 1f, GameState.PLAY );
		} else {
			_ResultObj.GetComponent<WindowEffect>().PopOut();
			SwitchState(GameState.END);
		}
	} // func
	
	public void OnClose() {
		_CommentObj.SetActiveRecursively(false);
		_ResultObj.SetActiveRecursively(false);
		
		// During END this counts as the next step, so END's steps rely on it.
		if( _nGameState == GameState.END ) {
			NextStep();
		} // if
	} // func
	
	public bool OnTouchItem( int nIndex ) {
		// Recorded before input is disabled, so a later SetData knows which item the host is
		// scoring.
		_nLastTouch = nIndex;
		GameEnableTouch(false);
		if(HostSend==null){
		    if(IsSelectStage()){
			    _nMainActor = nIndex;
		    }
		    return true;
		}
		playSelectSound(nIndex);
		return false;
	} // func

	void playSelectSound(int nIndex){
		AudioManager.Instance.PlaySound(SOUND_INDEX_SELECT);
		
		System.Collections.Generic.Dictionary<int,object>	pairs = new System.Collections.Generic.Dictionary<int,object>();
		pairs[0] = nIndex;
		HostSend(1,pairs);
		SwitchState(GameState.SUSPEND,false);
	}
	
	public void OnTouchResult( int nScore ) {
		
		
		if(IsSelectStage() && _Life != null) {
			// On the select stage the chosen score becomes the number of lives.
			_Life.MaxLife = nScore;
		} // if
		
		if( IsGameStage()){
			if( _Life != null ) {
				_Life.DecLife();
			} // if
			_nLastScore = nScore;
			
			//------------------
			if(nScore==_GameOverFlag){
				_nStage = -1;
				AudioManager.Instance.PlaySound(SOUND_INDEX_GAME_OVER);
			}else{
				if(!IsLastStage(_nStage)){
					// Points are added on every game stage except the last, whose total comes from
					// protocol 4.
					_TotalWin.AddPoints(nScore);
				}
				// Sound index is stage plus 3, e.g. stage 1 plays sound 4.
				AudioManager.Instance.PlaySound(_nStage + SOUND_INDEX_WIN_FIRST);
			}
			//------------------
		}
		
		//------------------
		GameEnableTouch(false);
		Delay( 1f, GameState.OPEN	);
	} // func
	
	
	
	
	/// <summary>
	/// Protocol 1 brings one score, 2 all scores, 3 recovery data, and 4 the total, all scores and
	/// the bet.
	/// </summary>
	public void ReceiveData( int nPrtId, Dictionary<int,object> Params ) {
		switch(nPrtId){
		case 0:
			break;
		case 1:
			SetData((int)Params[0]);
			break;
		case 2:
			SetData((int[])Params[0]);
			break;
		case 3:
			Recovery(Params);
			break;
		case 4:
			_nResultTotal = (int)Params[0];
			int[] nAllScore = (int[])Params[1];
			SetData(nAllScore);
			if(_nStage==_ItemSetAry.Length-1){
				// On the last stage the touched item's score becomes the multiplier shown in the
				// rule text; other stages get 0.
				Multiple = nAllScore[_nLastTouch];
			}else{
				Multiple = 0;
			}
			// Params[2] must hold a boxed float, or the cast throws; negative values keep the
			// current bet.
			if((float)Params[2]>=0){
				PerLineBet = (float)Params[2];
			}
			break;
		}
	}
	
	public void SetData( int nValue ) {
		if( _nLastTouch < 0 ) return;
		if( IsSelectStage() ) {
			_nMainActor = _nLastTouch;
		} // if
		
		_ItemSet.SetScore( _nLastTouch, nValue ,_nStage);
		
		_ItemSet.EnableShowResult( _nLastTouch, 1 );
		// Sets PLAY without SwitchState, so the step counter and input state are left unchanged.
		SetGameState (GameState.PLAY);
	} // func
	
	public void SetData( int[] nValues ) {
		if( _nLastTouch < 0 ) return;
		if( IsSelectStage() ) {
			_nMainActor = _nLastTouch;
		} // if
		
		_ItemSet.SetScore( nValues ,_nStage);
		
		_ItemSet.EnableShowResult( _nLastTouch, 1 );
		SetGameState (GameState.PLAY);
	} // func
	
	/// <summary>
	/// Activates only the stage object at iStage and points _ItemSet at the matching set; an
	/// out-of-range iStage hides every stage and keeps the old _ItemSet.
	/// </summary>
	public void SetGameStageView( int iStage, bool syncMusic = true) {
		if( _StageObjAry == null ) return;
		
		for( var i = 0; i < _StageObjAry.Length; ++i ) {
			if( i == iStage ) {
				_StageObjAry[i].SetActiveRecursively(true);	
			} else {
				_StageObjAry[i].SetActiveRecursively(false);				
			}
		}
		if(syncMusic){
			AudioManager.Instance.SetMusicState(iStage);
		}
		
		if( _ItemSetAry == null ) return;
		
		for( var i = 0; i < _ItemSetAry.Length; ++i ) {
			if( i == iStage ) {
				_ItemSet = _ItemSetAry[i];
			}
		}
		

	} // func
	
	/// <summary>
	/// Returns true only if iStage is listed in GameStageOfActor; a null list means no stage has an
	/// actor.
	/// </summary>
	public bool IsHaveActorGameStage( int iStage ) {
		if( GameStageOfActor == null ) return false;
		
		for( var i = 0; i < GameStageOfActor.Length; i++ ) {
			if( GameStageOfActor[i] == iStage ) {
				return true;
			} // if
		} // for
		
		return false;
	} // func
	
	/// <summary>
	/// The last stage is judged by _ItemSetAry, while IsGameEnd uses _StageObjAry.
	/// </summary>
	bool IsLastStage( int iStage ) {
		if( _ItemSetAry != null && iStage == _ItemSetAry.Length - 1) return true;
		
		return false;
	} // func
	
	
} // class
