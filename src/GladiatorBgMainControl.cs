/*
 * Runs a bonus round in which the player picks choice buttons, and each pick reveals a kind (-1
 * ends the game, 0 continues, 1 advances a stage) and a score. A click is sent out through
 * HostSend and polled for until ReceiveData stores the reply. When m_LocalMode is set, the reply
 * comes at once from built-in fake tables instead. DoClickChoice then plays the reveal, and a
 * chain of delayed coroutines and InvokeRepeating polls carries control through the panel shrink,
 * a wait for DoNext, and GameStateCheck. Every state switch goes through GameStageChange, which
 * stores the target in m_NextGameState and applies it in a coroutine after a delay. Recovery data
 * lives in static fields that the static Recovery methods fill, and it is read when Start runs
 * DataInit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GladiatorBgMainControl : MonoBehaviour
{
	/// <summary>
	/// Values of nPrtID that ReceiveData dispatches on; 1 is not listed, and any unlisted id falls
	/// through the switch without effect.
	/// </summary>
	private enum BonusDataKind
	{
		ERROR					=	0,
		
		LEVEL					=	2	,
		RECOVER					=	3	,
		RESULT					=	4	,
		INIT					=	5	,
	};
	/// <summary>
	/// Integer keys into the Params dictionaries; the Resolve methods treat every key as optional,
	/// but the dictionary Recovery overload reads six of them without checking.
	/// </summary>
	private enum BonusDataKey
	{
		None					=	-1,
		
		ITEM_KIND				=	0	,	
		ITEM_VALUE				=	1	,	
		ITEN_STATE				=	2	,	
		ITEM_VALUE_ARRARY		=	3	,	
		ITEM_KIND_ARRARY		=	4	,	
		BONUS_STAGE				=	5	,
		SELECT_INDEX			=	6	,	
		TOTAL_WIN				=	7	,	
		PER_LINE_BET			=	8	,
		ROUND					=	9	,
	}
	/// <summary>
	/// States applied by GameStageChange(); only WAITFORCONNECT, PLAY, RESULT and END run entry
	/// code, the rest just become the current value that ChoiceOnClick compares with PLAY.
	/// </summary>
	public enum GameState
	{
		NONE					=	0	,
		WAITFORCONNECT 			=  	1	,
		RECOVERY				=   2	,
		ENTER					=	3	,
		PLAY					=	4	,
		ANIMATION				=   5	,
		CHECK					=   6	,
		GAMEOVER				=	7	,
		RESULT					=   8	,
		END						=   9   ,
	}
	/// <summary>
	/// SendData and SendDataInit invoke this callback without a null check, so it must be assigned
	/// before the first click or init send.
	/// </summary>
	public delegate void HostProtocol(int nPrtID,Dictionary<int,object> Params);
	private GameState					_nGameState			= GameState.NONE	;
	/// <summary>
	/// Target state shared by every pending ChangeGameStage coroutine; a later GameStageChange call
	/// overwrites it, so an earlier delayed change that has not fired yet applies the newer state
	/// when it does.
	/// </summary>
	private GameState				    m_NextGameState 	= GameState.NONE	;
	/// <summary>
	/// Starts at 1; GameStateCheck advances it through NextStage while it is below 3, and a kind-1
	/// pick at stage 3 raises it to 4 and ends with the result board.
	/// </summary>
	private int							m_iGameStage		= 1					;
	/// <summary>
	/// NextStage zeroes this and each PLAY entry increments it before RoundAnimaStart, so the first
	/// round of a stage shows as 1.
	/// </summary>
	private int						    m_iGameRound 		= 0					;									
	private bool						m_isServerConnect	= false				;		
	/// <summary>
	/// Set by ResolveLevelData or ResolveResultData, or forced in local mode, to release the
	/// ChoiceAPICheck poll; cleared again once DoClickChoice has run.
	/// </summary>
	private bool						m_isChoiceAPIGET	= false				;	
	/// <summary>
	/// Kind of the last local-mode pick, read by ChoiceAllAnimationToSmall to choose the attack
	/// animation.
	/// </summary>
	private int 						m_iChoiceKind 		= -2				;
	private bool					    m_LocalMode  		= false				;
	private int							m_iScore			= 0					;
	private GameObject 					ChoiceBtn							;
	/// <summary>
	/// Kind (-1, 0 or 1) and button score from the latest server reply, used by DoClickChoice,
	/// ShowWinNumber and ChoiceAllAnimationToSmall in online mode.
	/// </summary>
	private int							m_iServerItemKind	= 0					;	
	private int 						m_iServerItemValue 	= 0					;			
	/// <summary>
	/// Per-button arrays from the server reply; OpenAll indexes them by button position, so each
	/// must be at least as long as m_ChoiceBtnAry.
	/// </summary>
	private int[] 						m_iServerItemStateAry 				;		
	private int[]						m_iServerItemValueAry				;	
	private int[]						m_iServerItemKindAry				;
	/// <summary>
	/// Local-mode tables indexed by a button's m_iChoiceNum: open flag (-1 closed, 1 picked), kind
	/// and score.
	/// </summary>
	private int[] 						m_FakeChoiceIsOpen					;
	private int[] 						m_FakeChoiceItem					;
	private int[] 						m_FakeChoiceValue					;
	private int 						m_iServerBonusStage					;
	private int 						m_iServerPlayerSelect= 0				;
	private int 						m_iServerTotalWin	= 0					;
	private int							m_iTotalWinScore	= 0					;
	/// <summary>
	/// Outcome of the last pick (-1 game over, 0 continue, 1 next stage), set by DoClickChoice and
	/// read by GameStateCheck and AnimationShowFinCheck.
	/// </summary>
	public 	int							m_iGameState		= 0					;
	private float 						m_fServerPerLineBet					;	
	private static float				s_fPerLineBet		= -1f				;	
	/// <summary>
	/// Set by DoNext and consumed by the AnimationShowFinCheck poll, which waits on it before each
	/// step.
	/// </summary>
	private bool						m_isAnimationShowFin= false				;
	/// <summary>
	/// One-shot flags that make AnimationShowFinCheck run an extra step (stage-change animation or
	/// game-over check) before the panel grows back.
	/// </summary>
	private bool 						m_isGoToNextStage	= false				;
	private bool 						m_isGameOver		= false				;
	
	private static float				s_fBonusWin			= 0					;
	
	/// <summary>
	/// Recovery snapshot filled by the static Recovery methods; s_isRecovery makes DataInit and the
	/// WAITFORCONNECT entry replay it once, after which the flag is cleared.
	/// </summary>
	private static int[] 				s_iServerItemStateAry						;		
	private static int[]				s_iServerItemValueAry						;	
	private static int[]				s_iServerItemKindAry						;	
	private static int					s_iServerStage							;
	private static int					s_iServerTotalWin							;
	private static bool					s_isRecovery		= false					;
	private static int 					s_iServerRound							;
	
	private static GladiatorBgMainControl	_Instance				= null	;	
	public  static HostProtocol				HostSend 				= null	;	
	private static Dictionary< string, int >	ath						= null	;
	public  UICamera							_Camera					= null	;
	/// <summary>
	/// Set by ResolveResultData; from then on ChoiceAllAnimationBig leaves the choices grey and the
	/// panel small.
	/// </summary>
	public	bool						m_isGetEndCMD		= false				;
	public 	GladiatorBgMainChoice		m_MainChoice		= null				;
	/// <summary>
	/// Gate for ChoiceOnClick: cleared on each accepted click and set again only on PLAY entry and
	/// in DataInit, so clicks during the reveal chain are ignored.
	/// </summary>
	private bool						m_isCanChoise		= true				;
	public	GameObject[] 				m_ObjChoiceAry		= null				;	
	public  GameObject					m_ObjMainChoice		= null				;	
	public  GladiatorBgShowWinNumber	m_ShowWinNumber		= null     			;	
	public	GameObject					m_ObjExplainText	= null				;	
	public 	GladiatorBgRoundStage	m_RoundStage		= null					;	
	public 	GladiatorBgChoiceBtn[]		m_ChoiceBtnAry		= null				;	
	public	GladiatorBgBeasts		m_Beasts			= null					;
	public  GameObject					m_ObjDarkScreenBlocker 	= null			;
	public	UILabelPlus					m_BonusFinalTotalWin	= null			;
	public	GameObject					m_ObjBonusTable		= null					;
	public  GameObject					m_ObjEndMessageTable= null					;
	public  GladiatorBgAnimationMain	m_AnimationMain		= null					;
	public  GladiatorBgResultBoard	m_ResultBoard		= null					;
	public	GameObject					m_ObjChoiceScreenBlock = null				;
	
	public static void SetPerLineBet(float f)	{	s_fPerLineBet = f;	}
	public static float GetBonusWin(){	return s_fBonusWin;	}
	/// <summary>
	/// Looked up lazily from a scene object named MainControl; Unity's bool test also reruns the
	/// lookup after the cached component is destroyed, and a missing object makes GetComponent
	/// throw NullReferenceException.
	/// </summary>
	public static GladiatorBgMainControl Instance
	{
		get
		{
			if(!_Instance)
			{
				_Instance = GameObject.Find ("MainControl").GetComponent<GladiatorBgMainControl>();
			}
			return _Instance;
		}
	}
	
	/// <summary>
	/// The choice screen block starts shown; ChoiceAllAnimationSmall lifts it and
	/// ChoiceAllAnimationBig restores it.
	/// </summary>
	private void Start()
	{
		m_ObjBonusTable.SetActive(false);
		DarkScreenBlockControl(true);
		AddBtnEvent();
		DataInit();
		AudioManager.Instance.SetMusicState(0);
	}
	
	/// <summary>
	/// onClick is assigned rather than added, so any earlier handler on these objects is replaced;
	/// each object must carry a GladiatorBgChoiceBtn, which ChoiceOnClick reads.
	/// </summary>
	private void AddBtnEvent()
	{
		for(int i = 0 ; i < m_ObjChoiceAry.Length ; i++)
		{
			UIEventListener.Get(m_ObjChoiceAry[i]	).onClick		=	ChoiceOnClick;	
		}
	}
	
	private void DataInit()
	{
		// The state switch runs in a coroutine, so the rest of DataInit completes first. Even on
		// recovery, m_iGameStage is still its initial 1 here; the recovered stage is applied later
		// by the WAITFORCONNECT branch through RecoveryScence.
		GameStageChange(GameState.WAITFORCONNECT,0);
		if(m_LocalMode)
		{
			// DoClickChoice and OpenAll index the fake tables directly, so local mode needs them
			// before any click.
			FakeDataCreat();
		}
		m_ShowWinNumber.SetTotalWinScroe(m_iTotalWinScore);	
		// Recovery jumps the beasts to the stage silently, while a fresh start plays the stage
		// change with sound 15.
		if(s_isRecovery)	{	ChangeNextBeast(true);	}else{	ChangeNextBeast(false);		}
		m_isCanChoise = true;
	}
	
	/// <summary>
	/// Only the three listed names act, each switching state with no delay; any other string is
	/// ignored.
	/// </summary>
	public void OutSideStateChange(string _state)
	{
		switch(_state)
		{
		case "PLAY":
			GameStageChange(GameState.PLAY,0);	
			break;
		case "ANIMATION":
			GameStageChange(GameState.ANIMATION,0);	
			break;
		case "CHECK":
			GameStageChange(GameState.CHECK,0);	
			break;
		}
	}
	public void OutSideShowScore()
	{
		// The coroutine is started by name with a zero delay, so the score appears after its wait
		// rather than within this call.
		StartCoroutine("ShowWinNumber",0f);		
	}
	
	/// <summary>
	/// A zero delay still defers the switch until the coroutine resumes after its WaitForSeconds.
	/// </summary>
	private void GameStageChange(GameState _state , float _fDelay)
	{
		m_NextGameState = _state;
		StartCoroutine("ChangeGameStage",_fDelay);
	}
	
	/// <summary>
	/// Applies whatever m_NextGameState holds when the wait ends, not the value it held when the
	/// coroutine started.
	/// </summary>
	private IEnumerator ChangeGameStage(float _fDelay)
	{
		yield return new WaitForSeconds(_fDelay);
		_nGameState = m_NextGameState;
		GameStageChange();
	}
	
	/// <summary>
	/// Runs the entry actions for the state just applied; states with an empty case only change
	/// _nGameState.
	/// </summary>
	private void GameStageChange()
	{	
		switch(_nGameState)
		{
		case GameState.WAITFORCONNECT:
			// Restores stage and round from the snapshot, reopens picked buttons, and jumps the
			// scene; clearing the flag first makes this run once. For example, with s_iServerRound
			// 2 the PLAY entry that follows raises the round to 3.
			if(s_isRecovery)
			{
				s_isRecovery = false;
				m_iGameStage = s_iServerStage;
				m_iGameRound = s_iServerRound;
				RecoveryOpen(s_iServerItemStateAry);
				RecoveryScence();
				GameStageChange(GameState.PLAY,0);
			}
			else
			{
				GameStageChange(GameState.PLAY,0);
			}
			break;
		case GameState.ENTER:
			break;
		case GameState.RECOVERY:
			break;
		// Each PLAY entry reopens clicks, idles the animations and advances the round; after
		// NextStage has zeroed the round, the first PLAY shows round 1.
		case GameState.PLAY:
			m_isCanChoise = true;
			m_AnimationMain.IdleAll();
			m_iGameRound ++;
			m_RoundStage.RoundAnimaStart(m_iGameRound);
			AudioManager.Instance.PlaySound(0);
			break;
		case GameState.ANIMATION:			
			break;
		case GameState.CHECK:
			break;
		case GameState.RESULT:
			AudioManager.Instance.SetMusicState(1);
			m_ShowWinNumber.SetTotalWinScroe(m_iTotalWinScore);
			m_AnimationMain.RoleStopAni();
			ShowResultBoard();
			break;
		case GameState.END:
			BonusGameManager.Instance.ToMainGame();
			break;
		}
		Debug.Log("GameState ====== " + _nGameState , Debug.PrintLevel.all);
	}
	
	/// <summary>
	/// The board shows m_iServerTotalWin and m_fServerPerLineBet; m_ObjDarkScreenBlocker is turned
	/// on only here.
	/// </summary>
	private void ShowResultBoard()
	{
		m_ResultBoard.ShowMessage(m_iServerTotalWin,m_fServerPerLineBet);
		m_ObjDarkScreenBlocker.SetActive(true);
		m_ObjBonusTable.SetActive(true);
	}
	
	public void GameDisableTouch()
	{
		_Camera.useMouse = false;
		_Camera.useTouch = false;
	}
	
	/// <summary>
	/// Plays the same clip as ChoiceAllAnimationSmall but without its sound, unblocking, or the
	/// AnimationShowFinCheck poll.
	/// </summary>
	public void ChoiceAllAnimation()
	{
		m_ObjMainChoice.GetComponent<Animation>().Play("ChoiceAll_MoveToSmall");	
		ChoiceAllChangeGrayOrNormal(true);
	}
	
	/// <summary>
	/// Starts a 0.1 s poll of AnimationShowFinCheck that keeps running until DoNext sets
	/// m_isAnimationShowFin.
	/// </summary>
	public void ChoiceAllAnimationSmall()
	{
		m_ObjMainChoice.GetComponent<Animation>().Play("ChoiceAll_MoveToSmall");	
		AudioManager.Instance.PlaySound(2);
		DarkScreenBlockControl(false);
		ChoiceAllChangeGrayOrNormal(true);
		m_ObjExplainText.SetActive(false);
		InvokeRepeating("AnimationShowFinCheck",0,0.1f);
	}
	
	/// <summary>
	/// Unless the result command has arrived, this restores the buttons, grows the panel and
	/// re-blocks the screen; either way GameStateCheck then picks the next step from m_iGameState.
	/// </summary>
	public void ChoiceAllAnimationBig()
	{
		Debug.Log("m_iGameStage ::" + m_iGameStage , Debug.PrintLevel.all);
		if(!m_isGetEndCMD)
		{
			ChoiceAllChangeGrayOrNormal(false);
			m_ObjMainChoice.GetComponent<Animation>().Play("ChoiceAll_MoveToBig");					
			AudioManager.Instance.PlaySound(1);
			DarkScreenBlockControl(true);
		}
		else
		{
			ChoiceAllChangeGrayOrNormal(true);	
		}
		// The explanation text comes back whenever this runs, even after the end command.
		m_ObjExplainText.SetActive(true);	
		m_ShowWinNumber.SetTotalWinScroe(m_iTotalWinScore);
		GameStateCheck();
	}
	
	private void ChoiceAllChangeGrayOrNormal(bool _isTurnGray)
	{
		for(int i = 0 ; i < m_ChoiceBtnAry.Length ; i++)
		{
			m_ChoiceBtnAry[i].SpriteChangeGrayOrNormal(_isTurnGray);
		}
	}
	
	/// <summary>
	/// Runs once the reply is in. It reveals the clicked button and then branches: -1 ends the game
	/// and opens the other buttons after 1.5 s, 0 shrinks the panel after 2 s, and 1 flags a stage
	/// change and opens the other buttons after 1.5 s. Any other kind does nothing, which leaves
	/// m_isCanChoise cleared.
	/// </summary>
	private void DoClickChoice()
	{		
		int SelectIndex = ChoiceBtn.GetComponent<GladiatorBgChoiceBtn>().m_iChoiceNum;	
		
		GladiatorBgChoiceBtn _Btn = ChoiceBtn.GetComponent<GladiatorBgChoiceBtn>();
		if(m_LocalMode)
		{
			m_iChoiceKind = 0;
			// Traced against the fake tables, a button whose m_iChoiceNum is 10 gives kind 1 and
			// score 1100, so the stage branch runs; number 0 gives kind -1 and ends the game.
			m_iChoiceKind = m_FakeChoiceItem[SelectIndex];
			Debug.Log("m_iChoiceKind ===  " + m_iChoiceKind , Debug.PrintLevel.all);
			switch(m_iChoiceKind)
			{
			case -1:
				m_iScore = m_FakeChoiceValue[SelectIndex];
				m_FakeChoiceIsOpen[SelectIndex] = 1;
				_Btn.m_iScore = m_iScore;
				_Btn.m_iKind = m_iChoiceKind;
				_Btn.OnSelectChoice();	
				m_iGameState = -1;
				m_isGameOver = true;
				StartCoroutine("DelayOpenAll",1.5f);	
				AudioManager.Instance.PlaySound(6);
				break;	
			case 0:
				m_iScore = m_FakeChoiceValue[SelectIndex];
				m_FakeChoiceIsOpen[SelectIndex] = 1;
				_Btn.m_iScore = m_iScore;
				_Btn.m_iKind = m_iChoiceKind;
				_Btn.OnSelectChoice();	
				StartCoroutine("ChoiceAllAnimationToSmall");
				m_iGameState = 0;
				AudioManager.Instance.PlaySound(4);
				break;	
			case 1:
				m_iScore = m_FakeChoiceValue[SelectIndex];
				m_FakeChoiceIsOpen[SelectIndex] = 1;
				_Btn.m_iScore = m_iScore;
				_Btn.m_iKind = m_iChoiceKind;
				_Btn.OnSelectChoice();
				m_iGameState = 1;
				m_isGoToNextStage = true;
				StartCoroutine("DelayOpenAll",1.5f);
				AudioManager.Instance.PlaySound(5);
				break;	
			}
		}
		else
		{
			Debug.Log("DoClickChoice__ONLINE__MODE  " + m_iServerItemKind , Debug.PrintLevel.all);
			// Online, the kind and score come from the last ResolveLevelData or ResolveResultData
			// call instead of the fake tables.
			switch(m_iServerItemKind)
			{
			case -1:		
				_Btn.m_iScore = m_iServerItemValue;
				_Btn.m_iKind = m_iServerItemKind;
				_Btn.OnSelectChoice();	
				m_iGameState = -1;
				m_isGameOver = true;
				StartCoroutine("DelayOpenAll",1.5f);	
				AudioManager.Instance.PlaySound(6);
				break;	
			case 0:
				_Btn.m_iScore = m_iServerItemValue;
				_Btn.m_iKind = m_iServerItemKind;
				_Btn.OnSelectChoice();	
				StartCoroutine("ChoiceAllAnimationToSmall");
				m_iGameState = 0;
				AudioManager.Instance.PlaySound(4);
				break;	
			case 1:
				_Btn.m_iScore = m_iServerItemValue;
				_Btn.m_iKind = m_iServerItemKind;
				_Btn.OnSelectChoice();
				m_iGameState = 1;
				m_isGoToNextStage = true;
				StartCoroutine("DelayOpenAll",1.5f);
				AudioManager.Instance.PlaySound(5);
				break;	
			}
		}
	}
	
	/// <summary>
	/// Kind -1 shows the result after 1 s, and kind 0 returns to PLAY after 0.5 s. For kind 1,
	/// stage 2 calls NextStage (stage 3, round 0), while at stage 3 the stage rises to 4, the beast
	/// changes and the result follows.
	/// </summary>
	private void GameStateCheck()
	{
		switch(m_iGameState)
		{
		case -1:
			ShowResult();	
			Debug.Log("GameOver  GameOver  GameOver  GameOver  ", Debug.PrintLevel.all);
			break;
		case 0:
			Debug.Log("Continue  Continue  Continue  Continue  ", Debug.PrintLevel.all);
			GameStageChange(GameState.PLAY,0.5f);
			break;
		case 1:
			Debug.Log("NextStage  NextStage  NextStage  NextStage  ", Debug.PrintLevel.all);
			if(m_iGameStage < 3)
			{
				NextStage();
			}
			else
			{
				m_iGameStage++;
				ChangeNextBeast(false);
				StartCoroutine("ShowResult");
			}
			break;
		}
	}
	
	/// <summary>
	/// _isJump sets the beasts straight to the stage; otherwise the change is played with sound 15.
	/// </summary>
	private void ChangeNextBeast(bool _isJump)
	{
		if(_isJump)
		{
			m_Beasts.JumpStage(m_iGameStage);
		}
		else
		{
			m_Beasts.ChangeStage(m_iGameStage);
			AudioManager.Instance.PlaySound(15);
		}
	}

	/// <summary>
	/// In local mode, each button whose open flag is still -1 gets its fake kind and score and
	/// opens. Online, buttons whose server state is -1 get kind and score from the server arrays.
	/// The main choice then opens and the 2-second shrink is scheduled, which leads into the
	/// AnimationShowFinCheck poll.
	/// </summary>
	private void OpenAll()
	{
		for(int i = 0 ; i < m_ChoiceBtnAry.Length ; i++)
		{
			if(m_LocalMode)
			{
				if(m_FakeChoiceIsOpen[i] == -1)
				{
					Debug.Log("i :::: " + i , Debug.PrintLevel.all);
					int _Item = m_FakeChoiceItem[i];
					int _Value = m_FakeChoiceValue[i];
					GladiatorBgChoiceBtn _Btn = m_ChoiceBtnAry[i];
					_Btn.m_iKind = _Item;
					_Btn.m_iScore = _Value;
					_Btn.OpenAll();
				}
			}
			else
			{					
				if(m_iServerItemStateAry[i] == -1)
				{
					Debug.Log("i :::: " + i , Debug.PrintLevel.all);
					GladiatorBgChoiceBtn _Btn = m_ChoiceBtnAry[i];
					_Btn.m_iKind = m_iServerItemKindAry[i];
					_Btn.m_iScore = m_iServerItemValueAry[i];
				}
			}
		}
		m_MainChoice.OpenAll(true);	
		StartCoroutine("ChoiceAllAnimationToSmall");	
	}
	
	/// <summary>
	/// Zeroes the round so the next PLAY shows round 1; the button reset happens in InitAllChoice
	/// after its wait.
	/// </summary>
	private void NextStage()
	{
		m_iGameRound = 0;
		m_iGameStage++;		
		StartCoroutine("InitAllChoice");
	}
	
	/// <summary>
	/// Sets the flag that the AnimationShowFinCheck poll waits on; the poll clears it within about
	/// 0.1 s, so one call releases one step.
	/// </summary>
	public void DoNext()
	{
		m_isAnimationShowFin = true;
	}
	
	/// <summary>
	/// Controls m_ObjChoiceScreenBlock only; m_ObjDarkScreenBlocker is a separate object used by
	/// the result board.
	/// </summary>
	private void DarkScreenBlockControl(bool _isShow)
	{
		if(_isShow)
		{
			m_ObjChoiceScreenBlock.GetComponent<TweenAlpha>().Reset();
			m_ObjChoiceScreenBlock.SetActive(true);
		}
		else
		{
			m_ObjChoiceScreenBlock.SetActive(false);
		}
	}
	
	/// <summary>
	/// A state of 1 marks a button picked before recovery. Its collider is turned off so it cannot
	/// be clicked again, and it is shown open with the snapshot's kind and value, so those arrays
	/// must cover every such index.
	/// </summary>
	private void RecoveryOpen(int[] _ChoiceState)
	{
		Debug.Log(":::  RecoveryOpen  ::: /n ::  RecoveryOpen  :::", Debug.PrintLevel.all);
		for(int i = 0 ; i < _ChoiceState.Length ; i++)
		{
			if(_ChoiceState[i] == 1)
			{
				m_ObjChoiceAry[i].GetComponent<Collider>().enabled = false;
				GladiatorBgChoiceBtn _Btn = m_ChoiceBtnAry[i];
				_Btn.m_iKind = s_iServerItemKindAry[i];
				_Btn.m_iScore = s_iServerItemValueAry[i];
				_Btn.RecoveryOpen();
			}
		}
	}
	
	/// <summary>
	/// Shows the recovered total and jumps both the beasts and the animations to the recovered
	/// stage.
	/// </summary>
	private void RecoveryScence()
	{
		m_ShowWinNumber.SetTotalWinScroe(s_iServerTotalWin);
		m_Beasts.JumpStage(s_iServerStage);
		m_AnimationMain.JumpStage(s_iServerStage);
	}		
	
	private void ChoiceOnClick(GameObject btn)
	{
		
		// Rejects clicks outside PLAY or while a pick is pending. m_isCanChoise is cleared before
		// the touchable test, so a click on an untouchable button still blocks further clicks
		// until the next PLAY entry.
		if(_nGameState != GameState.PLAY || !m_isCanChoise)
		{
			if(_nGameState != GameState.PLAY)
			{
				Debug.LogError("_nGameState != GameState.PLAY    ::  " +_nGameState);
			}	
			if(!m_isCanChoise)
			{				
				Debug.LogError("m_isCanChoise ::  " +m_isCanChoise);
			}
			return;
		}		
		m_isCanChoise = false;		
		ChoiceBtn = btn;
		Debug.LogWarning(ChoiceBtn.GetComponent<GladiatorBgChoiceBtn>().m_iChoiceNum);
		if(ChoiceBtn.GetComponent<GladiatorBgChoiceBtn>().m_isTouchable)		//  指定目標們的 碰撞Collier 開啟  才能按
		{
			btn.GetComponent<Collider>().enabled = false;						//  此選項的碰撞Collier 關掉 不能再按
			GameStageChange(GameState.ANIMATION,0);								//	更改遊戲  GameState 為   Animation
			int serverSelect = ChoiceBtn.GetComponent<GladiatorBgChoiceBtn>().m_iChoiceNum;		//	獲取  按下的 動物Bt    (玩家所選的)    	
			SendData(serverSelect);	
			// Polls every 0.1 s until the reply flag is set; in local mode the first tick already
			// proceeds.
			InvokeRepeating("ChoiceAPICheck",0,0.1f);
		}
	}
	
	/// <summary>
	/// Closes the end message over 0.5 s, hands control back through the END state, and turns off
	/// mouse and touch input on the camera.
	/// </summary>
	public void OnMsgStartClick()
	{
		m_ObjEndMessageTable.GetComponent<WindowEffect>()._fWindowTime = 0.5f;
		m_ObjEndMessageTable.GetComponent<WindowEffect>().PopOut();
		
		GameStageChange(GameState.END,0);
		GameDisableTouch();
	}
	

	/// <summary>
	/// Polled check that cancels its own repeat once m_isServerConnect is true.
	/// </summary>
	private void ServerConnectCheck()
	{
		if(!m_isServerConnect)
		{
			return;
		}
		Debug.Log(" ==== ::SERVER_CONNEVT_SUCCESS:: ====" , Debug.PrintLevel.all);
		CancelInvoke("ServerConnectCheck");
	}
	
	/// <summary>
	/// In local mode the reply counts as received at once; online it waits for ResolveLevelData or
	/// ResolveResultData. The flag is cleared after use so the next pick waits again.
	/// </summary>
	private void ChoiceAPICheck()
	{	
		if(m_LocalMode)
		{
			m_isChoiceAPIGET = true;
		}
		if(m_isChoiceAPIGET)
		{
			DoClickChoice();
			m_isChoiceAPIGET = false;
			CancelInvoke("ChoiceAPICheck");
		}
	}

	/// <summary>
	/// Waits for DoNext, then takes one step. A pending stage change plays the next stage's
	/// animation and polls again, and a pending game over runs GameStateCheck and polls again.
	/// Otherwise the panel grows back. For example, a kind-1 pick needs two DoNext calls: one for
	/// the stage animation and one to grow the panel.
	/// </summary>
	private void AnimationShowFinCheck()
	{
		if(!m_isAnimationShowFin)	
		{	
			return;	
		}
		m_isAnimationShowFin = false;
		CancelInvoke("AnimationShowFinCheck");		
		Debug.Log(" ===  m_iGameState ===  :::  " + m_iGameState + " ===  m_isGameOver  ===  :::  " + m_isGameOver, Debug.PrintLevel.all);
		if(m_iGameState == 1 && m_isGoToNextStage)
		{
			m_isGoToNextStage = false;
			m_AnimationMain.StageChange(m_iGameStage + 1);	
			InvokeRepeating("AnimationShowFinCheck",0,0.1f);
		}
		else if(m_iGameState == -1 && m_isGameOver)
		{
			m_isGameOver = false;
			GameStateCheck();
			InvokeRepeating("AnimationShowFinCheck",0,0.1f);
		}	
		else
		{
			ChoiceAllAnimationBig();
		}
	}

	private IEnumerator DelayOpenAll(float _fDelay)
	{
		yield return new WaitForSeconds(_fDelay);
		OpenAll();
	}
	
	/// <summary>
	/// After 2 s this shrinks the panel and starts the attack. Kind 0 uses weapon 1 and kind 1 uses
	/// weapon 0, each 0.5 s later. Kind -1 has the beast attack at the current stage in local mode,
	/// or at the server's bonus stage online.
	/// </summary>
	private IEnumerator ChoiceAllAnimationToSmall()
	{		
		yield return new WaitForSeconds(2f);
		ChoiceAllAnimationSmall();
		if(m_LocalMode)
		{
			if(m_iChoiceKind != -1)
			{
				switch(m_iChoiceKind)
				{
				case 0:
					StartCoroutine("DelayRoleAttack",1);		
					break;
				case 1:
					StartCoroutine("DelayRoleAttack",0);		
					break;
				}
			}
			else
			{
				m_AnimationMain.AnimalAtkRole(m_iGameStage);
			}
		}
		else
		{
			Debug.Log("----------------------------------------------------------" , Debug.PrintLevel.all);
			Debug.Log("m_iServerItemKind  :: " + m_iServerItemKind , Debug.PrintLevel.all);
			if(m_iServerItemKind != -1)
			{
				switch(m_iServerItemKind)
				{
				case 0:
					Debug.Log("0000000000" , Debug.PrintLevel.all);
					StartCoroutine("DelayRoleAttack",1);		
					break;
				case 1:
					Debug.Log("1111111111" , Debug.PrintLevel.all);
					StartCoroutine("DelayRoleAttack",0);	
					break;
				}
			}
			else if(m_iServerItemKind == -1)
			{
				m_AnimationMain.AnimalAtkRole(m_iServerBonusStage);	
			}
		}
		
	}	
	
	private IEnumerator DelayRoleAttack(int _weapon)
	{
		yield return new WaitForSeconds(0.5f);
		m_AnimationMain.ChangeWeapon(_weapon);
		
	}
		
	private IEnumerator ChoiceAllAnimationToBig(float _time)
	{		
		yield return new WaitForSeconds(_time);
		ChoiceAllAnimationBig();		
	}
	
	/// <summary>
	/// Local mode adds the pick's score to the running total, so picks worth 300 then 400 give 700.
	/// Online, the total is copied from the server's TOTAL_WIN and shown later by
	/// ChoiceAllAnimationBig or the RESULT entry.
	/// </summary>
	private IEnumerator ShowWinNumber(float _time)
	{
		yield return new WaitForSeconds(_time);
		if(m_LocalMode)
		{
			m_ShowWinNumber.ShowWinNumber(m_iScore);	
			m_iTotalWinScore += m_iScore;
			m_ShowWinNumber.SetTotalWinScroe(m_iTotalWinScore);			
		}
		else
		{
			m_ShowWinNumber.ShowWinNumber(m_iServerItemValue);							
			m_iTotalWinScore = m_iServerTotalWin;
		}
		AudioManager.Instance.PlaySound(7);
	}
	
	private IEnumerator ChangeStage()
	{		
		yield return new WaitForSeconds(2f);
	}
	
	/// <summary>
	/// Every button is reinitialised and made clickable, the new beast is shown, and PLAY is
	/// entered. The local open flags are reset to twelve -1 entries, one per fake table entry.
	/// </summary>
	private IEnumerator InitAllChoice()
	{
		yield return new WaitForSeconds(0f);			
		for(int i = 0 ; i <  m_ChoiceBtnAry.Length ; i++)
		{
			m_ChoiceBtnAry[i].Init();
			m_ObjChoiceAry[i].GetComponent<Collider>().enabled = true;
		}
		ChangeNextBeast(false);
		GameStageChange(GameState.PLAY,0);
		if(m_LocalMode)
		{			
			m_FakeChoiceIsOpen = new int[]{-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1};
		}
	}
	
	/// <summary>
	/// Enters RESULT after a 1-second delay.
	/// </summary>
	private void ShowResult()
	{
		GameStageChange(GameState.RESULT,1);
	}
	
	/// <summary>
	/// Sends protocol 1 with key 0 set to -1, the same shape SendData uses for a real choice
	/// number.
	/// </summary>
	public void SendDataInit()
	{
		Dictionary<int, object> ht       = new Dictionary<int, object>();	
		Debug.Log("SendDataInit ", Debug.PrintLevel.all);
		ht[0]		    = -1;
		HostSend(1 , ht);	
	}
	
	/// <summary>
	/// Key 0 carries the clicked button's m_iChoiceNum; the reply comes back through ReceiveData.
	/// </summary>
	public void SendData(int _select)
	{
		Dictionary<int, object> ht       = new Dictionary<int, object>();	
		ht[0]		    = _select;
		HostSend(1 , ht);	
		Debug.Log(" --- Send Data ---  :: " + _select, Debug.PrintLevel.all);
	}	
	
	/// <summary>
	/// Fixed local tables: choices 0 and 1 end the game, 2 to 9 continue, 10 and 11 advance the
	/// stage, and choice i scores (i+1)*100.
	/// </summary>
	private void FakeDataCreat()
	{
		m_FakeChoiceIsOpen 	= new int[]{    -1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1	};		//選了沒 -最初化-
		m_FakeChoiceItem 	= new int[]{    -1,-1,0 ,0 ,0 ,0 ,0 ,0 ,0 ,0 ,1 ,1 	};		//選項 種類
		m_FakeChoiceValue 	= new int[]{ 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200 }; //選項值

	}			
	
	//////////////////    Receive CallBack    ///////////////////
	public void ReceiveData( int nPrtID , Dictionary<int,object> Params )
	{		
		Debug.Log("\\\\\\\\\\Bonus ReceiveData//////////", Debug.PrintLevel.all);	
		// LEVEL and RESULT store the reply for the pending pick, and RECOVER only logs; ERROR,
		// INIT and unknown ids do nothing beyond logging.
		switch(nPrtID)
		{
		case (int)BonusDataKind.ERROR:
			Debug.Log(" ==== ::SERVER_SEND_ERROR:: ==== " , Debug.PrintLevel.all);	
			break;
		case (int)BonusDataKind.LEVEL:
			Debug.Log(" ==== ::SERVER_SEND_NEXT_LEVEL:: ==== " , Debug.PrintLevel.all);	
			ResolveLevelData(Params);
			break;
		case (int)BonusDataKind.RECOVER:
			Debug.Log(" ==== ::SERVER_SEND_RECOVERY:: ==== " , Debug.PrintLevel.all);	
			ResolveRecoveryData(Params);
			break;
		case (int)BonusDataKind.RESULT:
			Debug.Log(" ==== ::SERVER_SEND_RESULT:: ==== " , Debug.PrintLevel.all);	
			ResolveResultData(Params);
            break;
		case (int)BonusDataKind.INIT:
			Debug.Log(" ==== ::SERVER_SEND_INIT:: ==== " , Debug.PrintLevel.all);	
			break;
		}
	}

	/////////////////////   Resolve Data  //////////////////////////
	private void ResolveLevelData(Dictionary<int,object> _BonusData)
	{
		// Each key is optional and a present key overwrites the stored field; the casts unbox
		// exactly int or int[], so a value of another type throws InvalidCastException.
		Debug.Log(" **** Resolve_Level_Data **** ", Debug.PrintLevel.all);
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND))  	{	Debug.Log("--ITEM_Kind-- " 			+ (int)_BonusData[(int)BonusDataKey.ITEM_KIND], Debug.PrintLevel.all);  									m_iServerItemKind						= (int)_BonusData[(int)BonusDataKey.ITEM_KIND];		}
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE))  	{	Debug.Log("--ITEM_Value-- " 		+ (int)_BonusData[(int)BonusDataKey.ITEM_VALUE], Debug.PrintLevel.all); 									m_iServerItemValue 						=  (int)_BonusData[(int)BonusDataKey.ITEM_VALUE];	 	}
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEN_STATE))  	{	Debug.Log("--ITEM_State-- " 		+ (int[])_BonusData[(int)BonusDataKey.ITEN_STATE], Debug.PrintLevel.all);   								m_iServerItemStateAry 					=  (int[])_BonusData[(int)BonusDataKey.ITEN_STATE];	}
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE_ARRARY))  	{	Debug.Log("--ITEM_Value_ary-- ", Debug.PrintLevel.all);  																			m_iServerItemValueAry 						= (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY];		}
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND_ARRARY))  	{	Debug.Log("--ITEM_Kind_ary-- ", Debug.PrintLevel.all);	  																			m_iServerItemKindAry 						= (int[])_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY];		}
		if(_BonusData.ContainsKey((int)BonusDataKey.BONUS_STAGE))  	{	Debug.Log("--Bonus_Stage-- " 		+ (int)_BonusData[(int)BonusDataKey.BONUS_STAGE], Debug.PrintLevel.all);  								m_iServerBonusStage 					= (int)_BonusData[(int)BonusDataKey.BONUS_STAGE];		}
		if(_BonusData.ContainsKey((int)BonusDataKey.SELECT_INDEX))  {	Debug.Log("--Player_Select-- " 	+ (int)_BonusData[(int)BonusDataKey.SELECT_INDEX], Debug.PrintLevel.all);  								m_iServerPlayerSelect 					= (int)_BonusData[(int)BonusDataKey.SELECT_INDEX];		}
		if(_BonusData.ContainsKey((int)BonusDataKey.TOTAL_WIN))  	{	Debug.Log("--Total_Win-- " 			+ (int)_BonusData[(int)BonusDataKey.TOTAL_WIN], Debug.PrintLevel.all);  									m_iServerTotalWin 						= (int)_BonusData[(int)BonusDataKey.TOTAL_WIN];		}

		// Set only after every field is stored, so the ChoiceAPICheck poll sees a complete reply.
		m_isChoiceAPIGET = true;
	}
	
	private void ResolveResultData(Dictionary<int,object> _BonusData)
	{
		// Stores the same fields as ResolveLevelData plus the per-line bet, which must be boxed as
		// float, and sets m_isGetEndCMD so the choices stay grey from the next
		// ChoiceAllAnimationBig on.
		Debug.Log(" **** Resolve_Result_Data **** ", Debug.PrintLevel.all);
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND))  	{	Debug.Log("--ITEM_Kind-- " 			+ (int)_BonusData[(int)BonusDataKey.ITEM_KIND], Debug.PrintLevel.all);  									m_iServerItemKind						= (int)_BonusData[(int)BonusDataKey.ITEM_KIND];		}
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE))  	{	Debug.Log("--ITEM_Value-- " 		+ (int)_BonusData[(int)BonusDataKey.ITEM_VALUE], Debug.PrintLevel.all); 									m_iServerItemValue 						=  (int)_BonusData[(int)BonusDataKey.ITEM_VALUE];	 	}
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEN_STATE))  	{	Debug.Log("--ITEM_State-- " 		+ (int[])_BonusData[(int)BonusDataKey.ITEN_STATE], Debug.PrintLevel.all);   								m_iServerItemStateAry 					=  (int[])_BonusData[(int)BonusDataKey.ITEN_STATE];	}
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE_ARRARY))  	{	Debug.Log("--ITEM_Value_ary-- ", Debug.PrintLevel.all);  																			m_iServerItemValueAry 						= (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY];		}
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND_ARRARY))  	{	Debug.Log("--ITEM_Kind_ary-- ", Debug.PrintLevel.all);	  																			m_iServerItemKindAry 						= (int[])_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY];		}
		if(_BonusData.ContainsKey((int)BonusDataKey.BONUS_STAGE))  	{	Debug.Log("--Bonus_Stage-- " 		+ (int)_BonusData[(int)BonusDataKey.BONUS_STAGE], Debug.PrintLevel.all);  								m_iServerBonusStage 					= (int)_BonusData[(int)BonusDataKey.BONUS_STAGE];		}
		if(_BonusData.ContainsKey((int)BonusDataKey.SELECT_INDEX))  {	Debug.Log("--Player_Select-- " 	+ (int)_BonusData[(int)BonusDataKey.SELECT_INDEX], Debug.PrintLevel.all);  								m_iServerPlayerSelect 					= (int)_BonusData[(int)BonusDataKey.SELECT_INDEX];		}
		if(_BonusData.ContainsKey((int)BonusDataKey.TOTAL_WIN))  	{	Debug.Log("--Total_Win-- " 			+ (int)_BonusData[(int)BonusDataKey.TOTAL_WIN], Debug.PrintLevel.all);  									m_iServerTotalWin 						= (int)_BonusData[(int)BonusDataKey.TOTAL_WIN];		}
		if(_BonusData.ContainsKey((int)BonusDataKey.PER_LINE_BET))  {	Debug.Log("--Per_Line_Bet " 		+ (float)_BonusData[(int)BonusDataKey.PER_LINE_BET], Debug.PrintLevel.all);  							m_fServerPerLineBet 					= (float)_BonusData[(int)BonusDataKey.PER_LINE_BET];	}

		m_isChoiceAPIGET = true;
		
		m_isGetEndCMD = true;
	}
	
	public void ResolveRecoveryData(Dictionary<int,object> _BonusData)
	{
		// Only logs the keys it finds; the static Recovery overloads read the same keys into the
		// snapshot.
		Debug.Log(" **** Resolve_Result_Data **** ", Debug.PrintLevel.all);
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEN_STATE))  		{	Debug.Log("--ITEM_State-- " 		+ (int[])_BonusData[(int)BonusDataKey.ITEN_STATE], Debug.PrintLevel.all);   	}
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE_ARRARY))	{	Debug.Log("--ITEM_Value_ary-- ", Debug.PrintLevel.all);  						}
		if(_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND_ARRARY))  {	Debug.Log("--ITEM_Kind_ary-- ", Debug.PrintLevel.all);	  						}
		if(_BonusData.ContainsKey((int)BonusDataKey.BONUS_STAGE))  		{	Debug.Log("--Bonus_Stage-- " 		+ (int)_BonusData[(int)BonusDataKey.BONUS_STAGE], Debug.PrintLevel.all);  	}
		if(_BonusData.ContainsKey((int)BonusDataKey.TOTAL_WIN))  		{	Debug.Log("--Total_Win-- " 			+ (int)_BonusData[(int)BonusDataKey.TOTAL_WIN], Debug.PrintLevel.all);  		}
	}
	
	
	public void SetData(Dictionary<int,object> Params)
	{
		// Sets the state field straight to PLAY without scheduling it, so the PLAY entry actions
		// (round increment, idle, sound) do not run.
		Debug.Log("SetData", Debug.PrintLevel.all);
		if(HostSend == null)
		{
		}
		_nGameState = GameState.PLAY;
		
	}
	////////////////////////////////////////////////////////////////
	public static void Recovery(int[] _ItemStateAry,int[] _ItemValueAry,int[] _ItemKind,int _bonusStage,int _TotalWin, int _Round)
	{			
		// Stores the snapshot arrays by reference and raises s_isRecovery; it takes effect when
		// Start next runs DataInit and the WAITFORCONNECT entry.
		s_iServerItemStateAry 	= _ItemStateAry; 			
		s_iServerItemValueAry 	= _ItemValueAry;			
		s_iServerItemKindAry	= _ItemKind;				
		s_iServerStage			= _bonusStage;				
		s_iServerTotalWin		= _TotalWin;	
		s_iServerRound			= _Round;
		Debug.Log("s_iServerItemStateAry :: " + s_iServerItemStateAry, Debug.PrintLevel.all);
		Debug.Log("s_iServerItemValueAry :: " +  s_iServerItemValueAry, Debug.PrintLevel.all);
		Debug.Log("s_iServerItemKindAry :: " + s_iServerItemKindAry, Debug.PrintLevel.all);
		Debug.Log("s_iServerStage :: " +  s_iServerStage, Debug.PrintLevel.all);
		Debug.Log("s_iServerTotalWin :: " + s_iServerTotalWin, Debug.PrintLevel.all);
		Debug.Log("s_iServerRound :: " + s_iServerRound, Debug.PrintLevel.all);
		
		s_isRecovery			= true;
		Debug.Log("s_isRecovery ::" + s_isRecovery, Debug.PrintLevel.all);
	}

	public static void Recovery(Dictionary<int,object> Params)
	{	
		Debug.Log(" **** Resolve_Recovery_Data **** ", Debug.PrintLevel.all);
		// Reads six keys without ContainsKey, so a missing one throws KeyNotFoundException; the
		// arrays must be int[] and the numbers boxed ints.
		Recovery( (int[])Params[(int)BonusDataKey.ITEN_STATE], (int[])Params[(int)BonusDataKey.ITEM_VALUE_ARRARY],(int[])Params[(int)BonusDataKey.ITEM_KIND_ARRARY],
				 (int)Params[(int)BonusDataKey.BONUS_STAGE],(int)Params[(int)BonusDataKey.TOTAL_WIN],(int)Params[(int)BonusDataKey.ROUND]);
	}
}
