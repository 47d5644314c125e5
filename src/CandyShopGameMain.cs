/*
 * Runs the candy bonus game as a state machine stepped in Update. INIT moves to COMMENT, which
 * plays the start cutscene; SELECT readies the jar choice, PLAY is the catching phase, RESULT
 * shows the win window, and END plays the end cutscene before returning to the main game. DELAY
 * waits a set time, then switches to a queued state. Requests go out through HostSend and answers
 * come back through ReceiveData; outside network mode, Awake points HostSend at clientProtocol,
 * which computes jar counts and scores locally. Static fields carry recovery data and a per-line
 * bet from before Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class CandyShopGameMain : MonoBehaviour
{
	public	enum	GameState
	{
		NONE = -1,
		INIT = 0,
		COMMENT,
		SELECT,
		PLAY,		
		RESULT,
		END,
		RECOVERY,
		
		DELAY = 100,
		SUSPEND = 200
	}
	
	public enum GameSound
	{
		NONE = -1,
		CLICK = 0,
		SELECT_CANDY,
		CATCH_CANDY
	}
	
	public enum GameMusic
	{
		NONE = -1,
		SELECT = 0,
		PLAY,
		RESULT
	}
	
	/// <summary>
	/// Carries a message id plus parameters keyed by position number.
	/// </summary>
	public delegate void HostProtocol(int nPrtID, Dictionary<int,object> Params);
	
	public static HostProtocol HostSend;

	static int	s_nTotalWin;
	static float s_fBonusWin = 0f;
	
	/// <summary>
	/// A value of -1 means nothing is pending; Start takes a non-negative value into PerLineBet,
	/// then resets it to -1.
	/// </summary>
	static float s_fPerLineBet = -1f;
	public static void SetPerLineBet(float f)
		{s_fPerLineBet = f;}
	public static float GetBonusWin()
	{
		return s_fBonusWin;
	}
	
	/// <summary>
	/// Recovery fills these, and the RECOVERY case of SwitchState reads them and then clears them.
	/// </summary>
	static GameState	s_nRecoveryState = GameState.NONE;
	static int[]		s_iCandyScoreArray;
	static int			s_iPlayerCatchCandyNum;
	static int			s_iTotalCatchNum;
	public	float		PerLineBet = 0.1f;
	float				_fLastSyncMute = 0f;

	public	UICamera	_Camera;

	GameState	_nGameState = GameState.NONE;
	GameState	_nNextGameState = GameState.NONE;

	float		_fDelay;
	float		_fLastTime;	
	int			_nSubGameState;

	int			_nResultTotal;

	
	public	CandyTotalWin 		_TotalWin;
	public	CandyLife	 		_life;
	public 	GameObject 			_ResultObj;
	public 	GameObject 			_CommentObj;
	public 	GameObject 			_DarkScreenObj;
	public 	GameObject 			_StartCutObj;
	public 	GameObject 			_EndCutObj;
	public	SelectCandyJarSet 	_candySelect;
	public	CandyGameSet		_candyGame;
	bool _isRecovery;
	bool _isPlayStepEnd;
	//使用於前端結果算法的時候 以下
	bool _isSendLastTotalWin;
	//end
	
	private static CandyShopGameMain	_Instance;
	public	static CandyShopGameMain	Instance
	{
		get
		{
			// Looks up the object named "BonusGame" on first use and caches it; Unity's object
			// truth test makes a destroyed instance trigger a fresh lookup.
			if(!_Instance) _Instance = GameObject.Find("BonusGame").GetComponent<CandyShopGameMain>();
			return _Instance;
		}
	}
	
	/// <summary>
	/// Puts the chosen jar index under key 0; outside network mode, this reaches clientProtocol.
	/// </summary>
	public void sendData(int nIndex)
	{
		Dictionary<int,object> Params = new Dictionary<int, object>();
		
		Params[0] = nIndex; 
		
		HostSend((int)MessageDefine.MSG_CreateAndSelectSkillDone, Params);
	}
	
	/// <summary>
	/// In SELECT it answers the jar choice, and in PLAY it answers when the last candy is caught;
	/// other states send nothing back.
	/// </summary>
	public void clientProtocol(int nPrtID, Dictionary<int,object> info)
	{
		int nIndex = (int)info[0]; 

		Dictionary<int,object> Params = new Dictionary<int, object>(); 
		if(_nGameState==GameState.SELECT)
		{
			int nTemp = 0;					

			int[]  nNumList = {4,5,6,7,8,10,12};

			System.Collections.ArrayList scoreList = new System.Collections.ArrayList() ;
			scoreList.Add(500);//1							
			scoreList.Add(1000);//2							
			scoreList.Add(2000);//3							
			scoreList.Add(3000);//4							
			scoreList.Add(700);//5							
			scoreList.Add(800);//6								
			scoreList.Add(1500);//7							
			scoreList.Add(2000);//8							
			scoreList.Add(3000);//9								
			scoreList.Add(200);//10															
			scoreList.Add(1300);//11																	
			scoreList.Add(800);//12								

			


			// Seven passes, each swapping two random positions; a pass that draws the same
			// position twice changes nothing.
			for(int i=0;i<nNumList.Length;++i)
			{   
				int rand1 = UnityEngine.Random.Range(0,nNumList.Length);
				int rand2 = UnityEngine.Random.Range(0,nNumList.Length);

				if(rand1!=rand2)
				{
				nTemp = nNumList[rand1] ;
				nNumList[rand1] = nNumList[rand2];
				nNumList[rand2] = nTemp;
				}	
			}


			// Takes the first N scores, where N is the shuffled count at the chosen jar; if that
			// count is 5, arr is 500, 1000, 2000, 3000, 700.
			int[] arr = new int[nNumList[nIndex]];   
			scoreList.CopyTo(0,arr,0,nNumList[nIndex]) ;  

			//Send Info
			Params[0] = nNumList[nIndex]; 
			// The whole shuffled list goes along so every jar can show its own count.
			Params[1] = nNumList; 
			Params[2] = arr; 
			ReceiveData((int)MessageDefine.MSG_ClientViewCommand_ReplayCreateSkill, Params); 
		}
		//點選罐子後會檢查是不是最後一顆 如果是 直接給server算過的總分
		else if (_nGameState==GameState.PLAY && _candyGame.checkIsLastCandyForClient(nIndex) )
		{				
			// The total is the catcher's accumulated points, reported with no per-line bet so the result window keeps its own.
			Params[0] = _TotalWin.Points;							
			Params[1] = null;							
			Params[2] = -1f; 
			ReceiveData((int)MessageDefine.MSG_ClientViewCommand_ReplayUseSkill, Params);
		}
	}

	/// <summary>
	/// Update's COMMENT and END branches wait on particular sub-step values; SwitchState resets the
	/// sub-step to 0.
	/// </summary>
	public void NextStep()
	{
		_nSubGameState++;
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

	/// <summary>
	/// In COMMENT, it closes the comment window and enters SELECT after 0.8 seconds; in any other
	/// state, it closes the result window and enters END.
	/// </summary>
	public	void OnOkay()
	{
		AudioManager.Instance.PlaySound((int)GameSound.CLICK);
		if(_nGameState==GameState.COMMENT)
		{
			_CommentObj.GetComponent<WindowEffect>().PopOut();
			Delay(0.8f, GameState.SELECT);			
		}
		else
		{
			_ResultObj.GetComponent<WindowEffect>().PopOut();
			SwitchState(GameState.END);
		}
	}
	
	public	void OnClose()
	{
		_CommentObj.SetActive(false);
		_ResultObj.SetActive(false);
		// In END this raises the sub-step to 1, which lets Update play the end cutscene; another
		// NextStep must then take it from 2 to 3 before the game returns to the main game.
		if(_nGameState==GameState.END)
			NextStep();
	}
	
	public	void selectEnd()
	{
		// The state is set directly, so no SwitchState branch runs and the sub-step is not reset.
		_nGameState = GameState.PLAY;
		
		_candySelect.gameObject.SetActive(false);
		_candyGame.gameObject.SetActive(true);
		
		// The running total starts from 0 for the new round.
		s_nTotalWin = 0;
		_TotalWin.SetPoints(s_nTotalWin);
		
		AudioManager.Instance.SetMusicState((int)CandyShopGameMain.GameMusic.PLAY);
		
		_candyGame.init();
	}
	
	/// <summary>
	/// Update switches to nNextState once Time.time has moved fTime past the moment recorded here.
	/// </summary>
	void Delay(float fTime, GameState nNextState)
	{
		_nNextGameState = nNextState;
		_fDelay = fTime;
		_fLastTime = Time.time;
		
		SwitchState(GameState.DELAY, false);
	}
	
	public void ReceiveData(int nPrtID, Dictionary<int,object> Params)
	{
		switch((MessageDefine)nPrtID)
		{
			case MessageDefine.MSG_CreateAndSelectSkillDone:
				break;
			
			
			case MessageDefine.MSG_EnableGamePlay:
				break;
			
			case MessageDefine.MSG_ClientViewCommand_ReplayCreateSkill:												
				// Jar counts go to the jar set, and the scores go to the game set with 0 candies
				// caught.
				_candySelect.setCandyNumAndResult( (int) Params[0],(int[])Params[1] );						
				_candyGame.setScoreInfo( (int[])Params[2], 0 );						
				break;						

			//點選罐子後會檢查是不是最後一顆 如果是 直接給server算過的總分
			case MessageDefine.MSG_ClientViewCommand_ReplayUseSkill:
				// This flag, together with _isPlayStepEnd, gates the result window.
				_isSendLastTotalWin = true;
				SetResult( (int)Params[0], (float)Params[2] );								
				checkEndToShowResult();	
				break;			
		}
	}

	public	void playEnd()
	{
		// RESULT follows one second after play ends.
		Delay(1.0f, GameState.RESULT);
	}
	
	public	void SetResult(int totalWin, float perLineBet)
	{
		_nResultTotal = totalWin;
		PerLineBet = perLineBet;
	}
	
	void SetGameState(GameState state)
	{
		_nGameState = state;
	}
	
	public void SwitchState(GameState nState)
	{
		SwitchState(nState, true);		
	}
	public	void SwitchState(GameState nState, bool bSyncMusic)
	{
		SetGameState(nState);
		_nSubGameState = 0;
		switch(nState)
		{
		case	GameState.INIT:
			break;

		case	GameState.COMMENT:
			AudioManager.Instance.SetMusicState((int)CandyShopGameMain.GameMusic.SELECT);			
			_DarkScreenObj.SetActive(true);
			_StartCutObj.SetActive(true);
			_StartCutObj.GetComponent<Cutscenes>().PlayCut();
			GameEnableTouch();		
			break;

		case	GameState.SELECT:
			_DarkScreenObj.SetActive(false);
			_candySelect.init();
			GameEnableTouch();
			break;
			
		case	GameState.RESULT:			
			// The window opens only once the last-candy total has also arrived, whichever event
			// comes second.
			_isPlayStepEnd = true;
			checkEndToShowResult();						
			break;

		case	GameState.RECOVERY:
			// The nested switch replaces the state, but control returns here, so the statics below
			// are still cleared.
			if(s_nRecoveryState == GameState.COMMENT)
			{
				_candySelect.gameObject.SetActive(true);
				SwitchState(GameState.COMMENT);
			}
			else if(s_nRecoveryState == GameState.PLAY)
			{
				// Lives are total catches minus those already made; for example, 8 total with 3
				// caught leaves 5.
				Instance._life.SetLife(s_iTotalCatchNum-s_iPlayerCatchCandyNum);
				_candyGame.setScoreInfo( s_iCandyScoreArray, s_iPlayerCatchCandyNum );
				_nGameState = GameState.PLAY;
				
				_candySelect.gameObject.SetActive(false);
				_candyGame.gameObject.SetActive(true);
				
				_candyGame.init();
				
				_TotalWin.SetPoints(s_nTotalWin);
				
				AudioManager.Instance.SetMusicState((int)CandyShopGameMain.GameMusic.PLAY);
				
			}
			// Clearing these lets a later Start go through INIT instead of recovering again.
			s_nRecoveryState = GameState.NONE;
			
			s_nTotalWin = 0;
			s_iCandyScoreArray = null;
			s_iPlayerCatchCandyNum = 0;
			s_iTotalCatchNum = 0;
			break;

		}
	}
	
	
	
	/// <summary>
	/// playEnd AND 最後一顆好球送達 前端最後一個總結算的加分檢查
	/// </summary>
	void	checkEndToShowResult()
	{
		// Both the RESULT switch and the last-candy message call this, so the window opens on the
		// second call.
		if(_isPlayStepEnd && _isSendLastTotalWin)
		{			
			_DarkScreenObj.SetActive(true);
			_ResultObj.SetActive(true);
			_ResultObj.GetComponent<WindowEffect>().PopIn();
			
			// Negative values are skipped, so the window keeps its earlier total or bet; the
			// last-candy message sends -1 for the bet.
			if(_nResultTotal >= 0)
				_TotalWin.SetPoints(_nResultTotal);
			if(PerLineBet >= 0)
				_ResultObj.GetComponentInChildren<CandyComment>().PerLineBet = PerLineBet;
				
			// 顯示滾分
			s_fBonusWin = _ResultObj.GetComponentInChildren<CandyComment>().SetScore(_TotalWin.Points);
			
			GameEnableTouch();
			
			GameData.Instance.BonusWinNum = s_fBonusWin;
			
			AudioManager.Instance.SetMusicState((int)CandyShopGameMain.GameMusic.RESULT);	
		}
	}
	
	public static void Recovery(Dictionary<int,object> Params)
	{
		s_nTotalWin = (int)Params[0];
		Debug.LogError("recovery totalWin:" + s_nTotalWin);
		
		s_iCandyScoreArray = (int[])Params[1];
		s_iPlayerCatchCandyNum = (int)Params[2];
		s_iTotalCatchNum = (int)Params[3];
		
		// A caught count of -1 recovers into COMMENT, and any other value recovers into PLAY.
		if(s_iPlayerCatchCandyNum == -1)
		{
			s_nRecoveryState = GameState.COMMENT;
		}
		else
		{
			s_nRecoveryState = GameState.PLAY;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		s_fBonusWin = 0f;
		if(s_fPerLineBet >= 0)
		{
			PerLineBet = s_fPerLineBet;
			s_fPerLineBet = -1;
		}
		
		// The result object is activated first so GetComponentInChildren can find its
		// CandyComment, which it would skip while inactive; InitUISet hides it again.
		_ResultObj.SetActive(true);
		_ResultObj.GetComponentInChildren<CandyComment>().PerLineBet = PerLineBet;
		// After the bet is handed to the window, -1 means the window's bet is replaced only when
		// SetResult supplies a non-negative one.
		PerLineBet = -1;
		
		InitUISet();
		
		if(s_nRecoveryState != GameState.NONE)
		{
			SwitchState(GameState.RECOVERY);
		}
		else
		{
			SwitchState(GameState.INIT);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Mute state is synced at most once per second.
		if(Time.time - _fLastSyncMute >= 1.0f)
		{
			AudioManager.Instance.SyncMute(!GameManager.Instance.m_bIsSoundOn);
			_fLastSyncMute = Time.time;
		}
		
		switch(_nGameState)
		{
			case GameState.INIT:
				_candySelect.gameObject.SetActive(true);
				_isRecovery = false; 
				SwitchState(CandyShopGameMain.GameState.COMMENT);
				break;
			
			case GameState.COMMENT:
				if(_nSubGameState == 1)
				{
					_StartCutObj.SetActive(false);
					
					NextStep();
					SwitchState(CandyShopGameMain.GameState.SELECT);
					OnClose();
				}
				break;
				
			case GameState.END:
				if(_nSubGameState == 1)
				{
					_EndCutObj.SetActive(true);
					_EndCutObj.GetComponent<Cutscenes>().PlayCut();
					NextStep();								
				}
				if(_nSubGameState == 3)
				{
					NextStep();
					
					BonusGameManager.Instance.ToMainGame();
				}
				break;
			
			case GameState.DELAY:
				// This branch does nothing until the recorded delay has passed.
				if(Time.time - _fLastTime >= _fDelay)
					SwitchState(_nNextGameState);
				break;
		}
	}
	
	private void InitUISet()
	{
		_ResultObj.SetActive(false);
		_CommentObj.SetActive(false);
		_DarkScreenObj.SetActive(false);
		
		_StartCutObj.SetActive(false);
		_EndCutObj.SetActive(false);
		
		_candyGame.gameObject.SetActive(false);
		_candySelect.gameObject.SetActive(false);
	}
	
	// Awake
	void Awake()
	{
		if (GameManager.m_bIsNetworkMode == false)
		{
			HostSend = clientProtocol ;
		}
	}
}
