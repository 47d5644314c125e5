/*
 * Runs a bonus round as a state machine driven by Unity's Update, moving through INIT or RECOVERY,
 * COMMENT, PLAY, OPEN, CHANGE and RESULT to END. Item and wheel touches arrive through the item
 * set callbacks. Offline, the outcome is picked locally. When HostSend is set, the touch is sent
 * to the host and the round waits in SUSPEND until ReceiveData supplies the scores. DELAY holds
 * the target state and a timer, and Update switches to that state once the time has passed. Static
 * fields carry the per-line bet and recovery data from before Start into the next instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoGameCore : MonoBehaviour
{
	public GameObject ____________;
	
	/// <summary>
	/// Only INIT through RECOVERY take part in the music-state arithmetic in SwitchState. DELAY and
	/// SUSPEND are always entered with music sync off.
	/// </summary>
	public enum GameState {
		NONE = -1,
		INIT = 0, COMMENT = 1, PLAY = 2, OPEN = 3,
		CHANGE = 4, RESULT = 5, END = 6, RECOVERY = 7,
		DELAY = 100,
		SUSPEND = 200
	};
	
	//For game server
	public delegate void HostProtocol(int nPrtId, Dictionary<int, object> Params);
	public delegate void NetCallback(int[] nParam);
	/// <summary>
	/// Host hooks: when HostSend is null the round plays offline, and OnTouchItem picks the outcome
	/// locally.
	/// </summary>
	public static NetCallback NetRead;
	public static HostProtocol HostSend;
	
	public UICamera _Camera;
	public MoItemSet _ItemSet;
	public MoItemSet _ItemSet2;
	public MoActor _Actor;
	public MoActor _Actor2;
	public MoActor _EndActor;
	public MoTotalWin _TotalWin;
	public GameObject _ResultObj;
	public GameObject _CommentObj;
	public GameObject _DarkScreenObj;
	public GameObject _EnterSceneObj;
	public GameObject _ExitSceneObj;
	public GameObject _StageObj;
	public GameObject _StageObj2;
	
	/// <summary>
	/// _nGameState is the current state. _nSubGameState counts NextStep calls within it, and
	/// SwitchState resets that count to 0.
	/// </summary>
	GameState _nGameState = GameState.NONE;
	int _nSubGameState;
	
	int _nStage;
	
	int _nLastScore;
	float _fDelay;
	float _fLastTime;
	float _fLastSyncMute;
	/// <summary>
	/// -1 until the first touch, so INIT shows the COMMENT intro only before any item has been
	/// touched. Only Start resets it.
	/// </summary>
	int _nLastTouch = -1;
	/// <summary>
	/// Total sent by the host with protocol 4. RESULT uses it in place of the locally summed points
	/// only when it is 0 or more.
	/// </summary>
	int _nResultTotal = -1;
	private MoGameCore() {

    }
	GameState _nNextGameState = GameState.NONE;
	
	[HideInInspector] public float PerLineBet = 0.1f;
	
	/// <summary>
	/// A bet handed in before the scene starts. Start consumes it once and puts the -1 sentinel
	/// back.
	/// </summary>
	static float s_fPerLineBet = -1;
	public static void SetPerLineBet(float f)
	{
		s_fPerLineBet = f;
	}
	/// <summary>
	/// Filled in RESULT with the value returned by MoComment.SetScore, and read back through
	/// GetBonusWin.
	/// </summary>
	static float s_fBonusWin = 0;
	public static float GetBonusWin()
	{
		return s_fBonusWin;
	}
	
	static MoGameCore _Instance = null;
	public static MoGameCore Instance
	{
		get
		{
			// Found lazily by the scene object name "BonusGame". OnApplicationQuit clears it so a
			// stale reference is not reused.
			if(_Instance == null)
				_Instance = GameObject.Find("BonusGame").GetComponent<MoGameCore>();
			return _Instance;
		}
	}
	
	//For test
	bool _bNetTest;
	
	//2012-11-28	add for recovery
	static int s_nTotalWin = -1;
	/// <summary>
	/// s_nStage at 0 or more marks a pending recovery. Start then enters RECOVERY, which clears it
	/// again.
	/// </summary>
	static int s_nStage = -1;
	static int s_nSubStage = -1;
	static int[] s_nAllScore = new int[7];
	
	public void OnApplicationQuit()
	{
		_Instance = null;
	}
	
	void Awake()
	{
	}
	
	void TestHostSend(int nPrtId, Dictionary<int, object> Params)
	{
		_bNetTest = true;
	}
	
	void Start()
	{
		_nStage = 0;
		_nLastTouch = -1;
		_nLastScore = 0;
		s_fBonusWin = 0;
		
		// The static bet overrides the inspector value only when one was set, and is then reset so
		// a later scene does not reuse it.
		if(s_fPerLineBet >= 0)
		{
			PerLineBet = s_fPerLineBet;
			s_fPerLineBet = -1;
		}
		_ResultObj.SetActiveRecursively(true);
		_ResultObj.GetComponentInChildren<MoComment>().PerLineBet = PerLineBet;
		// After the bet is pushed to the comment, -1 tells RESULT to keep it unless protocol 4
		// later supplies a new bet.
		PerLineBet = -1;
	
		if(s_nStage >= 0)
			SetGameState(GameState.RECOVERY);
		else
			SetGameState(GameState.INIT);
	}
	
	//Sync the mute button on lobby
	void Update()
	{
		// Mute is re-synced with the lobby setting at most once per second rather than on every
		// frame.
		if(Time.time - _fLastSyncMute >= 1.0f) {
			AudioManager.Instance.SyncMute(GameManager.Instance.m_bIsSoundOn == false);
			_fLastSyncMute = Time.time;
		}

		switch(_nGameState)
		{
		case GameState.INIT:
			// From stage 1 onward the second stage object, item set and actor replace the first
			// ones. The swap is not undone.
			if(_nStage > 0)
			{
				_StageObj2.SetActiveRecursively(true);
				_StageObj.SetActiveRecursively(false);
				_ItemSet = _ItemSet2;
				_Actor = _Actor2;
				_EndActor.Hide();
			}
				
			_Actor.Show();
			_ItemSet.StopWheel(false);
			_ItemSet.Reset(_nStage, true);	
			_CommentObj.SetActiveRecursively(false);
			_ResultObj.SetActiveRecursively(false);
			
			// The intro comment is shown only while no item has been touched yet. Later stages go
			// straight to PLAY.
			SwitchState(_nLastTouch < 0 ? GameState.COMMENT : GameState.PLAY);
			break;
		case GameState.COMMENT:
			// Waits until something calls NextStep once after SwitchState(COMMENT) has reset the
			// sub-step to 0.
			if(_nSubGameState == 1)
			{
				_EnterSceneObj.SetActiveRecursively(false);
				NextStep();
				
				SwitchState(GameState.PLAY);
				OnClose();
			}
			break;
		
		case GameState.END:
			// Sub-step 1 starts the exit cutscene and moves to 2. Sub-step 3, reached through a
			// further NextStep (OnClose does this in END), loads the main scene once.
			if(_nSubGameState == 1)
			{
				_ExitSceneObj.SetActiveRecursively(true);
				_ExitSceneObj.GetComponent<Cutscenes>().PlayCut();

				NextStep();
			}
			if ( _nSubGameState == 3 )
			{
				NextStep();
				
				GameManager.Instance.LoadPassSceneForBonusToMain();
			}

			break;
		
		case GameState.RECOVERY:
			_TotalWin.SetPoints(s_nTotalWin);
			// Recovery stages count from 1. For example, s_nStage 2 gives _nStage 1, which selects
			// the second stage objects below.
			_nStage = s_nStage - 1;
			if(_nStage > 0)
			{
				_StageObj2.SetActiveRecursively(true);
				_StageObj.SetActiveRecursively(false);
				_ItemSet = _ItemSet2;
				_Actor = _Actor2;
				_EndActor.Hide();
			}				
			
			_Actor.Show();
			_ItemSet.StopWheel(false);
			// s_nSubStage was already reduced by one in Recovery, so it feeds the stage-0 score
			// table row directly.
			_ItemSet.Reset(_nStage, true, s_nSubStage);	
			_CommentObj.SetActiveRecursively(false);
			_ResultObj.SetActiveRecursively(false);
			s_nStage = -1;
			
			SwitchState(GameState.PLAY);
			break;
		
		case GameState.DELAY:
			// Delay has already set _fLastTime and _fDelay. The one-argument SwitchState re-syncs
			// music for the target state.
			if(Time.time - _fLastTime >= _fDelay)
				SwitchState(_nNextGameState);
			break;
		
		case GameState.SUSPEND:
			// When _bNetTest is set, a fixed score array is fed through protocol 2 as if the host
			// had answered.
			if(_bNetTest == true) {
				Dictionary<int, object> P = new Dictionary<int, object>();
				P[0] = new int[]{1, 2, 3, 4, 5, -1, -2};
				ReceiveData(2, P);
				_bNetTest = false;
			}
		
			break;
		}
	}
	
	#region public
	public void SwitchState(GameState nState)
	{
		SwitchState(nState, true);
	}
	
	public void SwitchState(GameState nState, bool bSyncMusic)
	{
		if(bSyncMusic == true) {
			// Music state: NONE, INIT and COMMENT pass their value as is. PLAY passes 2 plus the
			// stage, so stage 1 gives 3. Other states pass their value plus 1, so OPEN gives 4 and
			// END gives 7.
			if((int)nState < 2)
				AudioManager.Instance.SetMusicState((int)nState);
			else
				AudioManager.Instance.SetMusicState(nState == GameState.PLAY ? ((int)nState + _nStage) : ((int)nState + 1));
		}
			
		SetGameState(nState);
		// The sub-step must be reset after the state changes, so that Update and OnClose count
		// NextStep calls from zero in the new state.
		_nSubGameState = 0;
		
		switch(nState)
		{
		case GameState.COMMENT:
			_DarkScreenObj.SetActiveRecursively(true);

			_EnterSceneObj.SetActiveRecursively(true);
			_EnterSceneObj.GetComponent<Cutscenes>().PlayCut();

			_ItemSet.StopWheel(false);
			_ItemSet.EnableTouch(false);
			
			GameEnableTouch();
			break;
		
		case GameState.PLAY:
			_DarkScreenObj.SetActiveRecursively(false);
			_ItemSet.EnableTouch(true);
			GameEnableTouch();
			break;
			
		case GameState.OPEN:
			GameEnableTouch(false);
			// A last score of -2 opens the remaining items with the keep-score flag.
			_ItemSet.OpenAll(_nLastScore == -2);
			// The actor plays CHANGE except on stage 0 when the score mode is EXIT, meaning a
			// score of -1.
			bool bActExit = _nStage > 0 || GetMode(_nLastScore) != MoAnimation.AniMode.EXIT;
			_Actor.Show(bActExit ? MoActor.ActType.CHANGE : MoActor.ActType.EXIT);
			// On stage 0, the NORMAL mode (negative, but not -1) plays the stage-change sound, and
			// EXIT plays the bonus-over sound.
			if(_nStage == 0)
			{
				if(GetMode(_nLastScore) == MoAnimation.AniMode.NORMAL)
					AudioManager.Instance.PlaySound((int)AudioManager.KEY.CHANGESTAGE);
				if(GetMode(_nLastScore) == MoAnimation.AniMode.EXIT)
					AudioManager.Instance.PlaySound((int)AudioManager.KEY.BONUSOVER);
			}
			Delay(2.0f, GameState.CHANGE);
			break;
		
		case GameState.CHANGE:
			_ItemSet.HideAll();
			// On later stages the touched item's rank among the sorted scores picks the end actor,
			// and the round then waits 4.5 seconds before RESULT.
			if(_nStage > 0)
			{
				_Actor.Hide();
				_EndActor.Show(_ItemSet.GetOrder(_nLastTouch));
			}
			else
			{
				// Stage 0: EXIT ends the round. NORMAL advances to the next stage, and HOLD (a
				// score of 0 or more) replays stage 0 through INIT. The returns skip the later
				// stage delay.
				if(GetMode(_nLastScore) == MoAnimation.AniMode.EXIT)
					Delay(0.1f, GameState.RESULT);
				else
				{
					if(GetMode(_nLastScore) == MoAnimation.AniMode.NORMAL)
						_nStage ++;
					
					Delay(0.1f, GameState.INIT);
					return;
				}
				return;
			}
			Delay(_nStage > 0 ? 4.5f : 0.1f, GameState.RESULT);
			break;
		
		case GameState.RESULT:
			_DarkScreenObj.SetActiveRecursively(true);
			_ResultObj.SetActiveRecursively(true);
			_ResultObj.GetComponent<WindowEffect>().PopIn();
			
			// A host total overrides the local total before the comment reads _TotalWin.Points.
			if(_nResultTotal >= 0) {
				_TotalWin.SetPoints(_nResultTotal);
			}
			
			if(PerLineBet >= 0)
				_ResultObj.GetComponentInChildren<MoComment>().PerLineBet = PerLineBet;
			s_fBonusWin = _ResultObj.GetComponentInChildren<MoComment>().SetScore(_TotalWin.Points);
			
			_ItemSet.StopWheel(false);
			_ItemSet.EnableTouch(false);
			
			GameEnableTouch();
			break;
		}
	}
	
	public void GameEnableTouch()
	{
		GameEnableTouch(true);
	}
	
	public void GameEnableTouch(bool b)
	{
		_Camera.useMouse = b;
		_Camera.useTouch = b;
	}
	
	public void NextStep()
	{
		_nSubGameState ++;
	}
	#endregion
	
	#region private
	void SetGameState(GameState n)
	{
		_nGameState = n;
	}
	

	/// <summary>
	/// Enters DELAY without a music change. Update later switches to nNextState through
	/// SwitchState, which does sync music.
	/// </summary>
	void Delay(float fTime, GameState nNextState)
	{
		_nNextGameState = nNextState;
		_fDelay = fTime;
		_fLastTime = Time.time;
		SwitchState(GameState.DELAY, false);
	}
	

	MoAnimation.AniMode GetMode(int nScore)
	{
		return _ItemSet.GetMode(nScore);
	}
	#endregion
	
	#region Actor callback
	/// <summary>
	/// Called from the comment or result window. In COMMENT it closes the window and starts play
	/// after 1 second. In any other state it goes to END.
	/// </summary>
	public void OnOkay()
	{
		if(_nGameState == GameState.COMMENT)
		{
			_CommentObj.GetComponent<WindowEffect>().PopOut();
			Delay(1.0f, GameState.PLAY);
		}
		else
		{
			_ResultObj.GetComponent<WindowEffect>().PopOut();
			SwitchState(GameState.END);
		}
	}
	
	public void OnClose()
	{
		_CommentObj.SetActiveRecursively(false);
		_ResultObj.SetActiveRecursively(false);
		// In END this provides the NextStep that moves the exit sequence on toward scene loading.
		if(_nGameState == GameState.END) {
			NextStep();
		}			
	}
	#endregion
	
	#region Itemset callback
	/// <summary>
	/// Returns true only in offline mode. The caller then flashes the item 3 times before showing
	/// its result. Online, it returns false so the item waits for EnableShowResult.
	/// </summary>
	public bool OnTouchItem(int nIndex)
	{
		_nLastTouch = nIndex;
		GameEnableTouch(false);
	
		if(HostSend == null)
		{
			if(_nStage == 0)
			{
				// Offline on stage 0, the wheel picks its own target. That target replaces the
				// touched index, and its table score becomes the last score.
				_nLastTouch = _ItemSet.StartWheel(-1);
			
				_nLastScore = _ItemSet.Score[_nLastTouch];
			}
			
			return true;
		}
		else
		{
			if(_nStage == 0)
				_ItemSet.StartWheel();
			
			Dictionary<int, object> P = new Dictionary<int, object>();
			// On stage 0 the index sent to the host folds indexes 6 and up down by 6. For example,
			// a touch on 8 is sent as 2.
			P[0] = _nStage == 0 && nIndex >= 6 ? (nIndex - 6) : nIndex;
			HostSend(1, P);
			SwitchState(GameState.SUSPEND, false);
		}
		
		return false;
	}
	
	public void OnTouchResult()
	{
		// Ignores the call when no valid item has been touched. Later stages read the touched
		// item's score, and stage 0 reads the wheel score stored in _nLastScore.
		if(_nLastTouch >= 0 && _nLastTouch < _ItemSet.Score.Count) {
			OnTouchResult(_nStage > 0 ? _ItemSet.Score[_nLastTouch] : _nLastScore);
		}
	}
	
	public void OnTouchResult(int nScore)
	{
		_nLastScore = nScore;
		// Negative scores only choose the mode (EXIT or NORMAL) and add nothing to the total.
		if(nScore >= 0)
			_TotalWin.AddPoints(nScore);
		
		GameEnableTouch(false);
		// Stage 0 opens almost at once. Later stages leave the item's result visible for 2 seconds
		// first.
		Delay(_nStage == 0 ? 0.1f : 2.0f, GameState.OPEN);
	}
	#endregion
		
	//Handle data received from host
	public void ReceiveData(int nPrtId, Dictionary<int, object> Params)
	{
		switch(nPrtId)
		{
		case 0:				//Collecting test data, return as KVList
			break;
			
		case 1:				//Play position test, return as single int
			SetData((int)Params[0]);
			break;
			
		case 2:				//Play position test, return as a array
			SetData((int[])Params[0]);
			break;
			
		case 3:	//Recovery
			Recovery(Params);
			break;
			
		case 4:				//Start, return as total score + array
			_nResultTotal = (int)Params[0];
			SetData((int[])Params[1]);
			// Params[2] must hold a boxed float for this cast. A negative value leaves the current
			// bet unchanged.
			if((float)Params[2] >= 0)
				PerLineBet = (float)Params[2];
			break;
		}
	}

	public static void Recovery(Dictionary<int, object> Params)
	{
		Recovery((int)Params[0], (int)Params[1], (int)Params[2], (int[])Params[3], (int)Params[4]);
	}
	
	/// <summary>
	/// nLife is not stored. nAllScore must have at most 7 entries, or CopyTo throws. The sub-stage
	/// is stored minus one, so an incoming 3 selects table row 2.
	/// </summary>
	public static void Recovery(int nTotalWin, int nLife, int nStage, int[] nAllScore, int nSubStage)
	{
		s_nTotalWin = nTotalWin;
		s_nStage = nStage;
		s_nSubStage = nSubStage - 1;
		nAllScore.CopyTo(s_nAllScore, 0);
	}
	
	public void SetData(int nValue)
	{
		// Data that arrives before any touch is dropped, and the state stays SUSPEND.
		if(_nLastTouch < 0)
			return;
		
		if(_nStage > 0) {	
			// Later stages store the value on the touched item and arm its 0.6 second result
			// display. The MoItem Update then calls OnTouchResult.
			_ItemSet.SetScore(_nLastTouch, nValue, _nStage);
			_ItemSet.EnableShowResult(_nLastTouch);
		} else {
			_nLastScore = nValue;
			// Index -1 sends the value to the wheel as its target type rather than to an item.
			_ItemSet.SetScore(-1, nValue, _nStage);
		}
			
		
		// Returns to PLAY without SwitchState, so touch, music and the sub-step are not changed
		// here.
		SetGameState(GameState.PLAY);
	}
	
	public void SetData(int[] nValues)
	{
		if(_nLastTouch < 0)
			return;

		if(_nStage > 0) {
			// Later stages take the whole array as all item scores. Stage 0 uses only the first
			// entry as the wheel result.
			_ItemSet.SetScore(nValues, _nStage);
			_ItemSet.EnableShowResult(_nLastTouch);
		} else {
			_nLastScore = nValues[0];
			_ItemSet.SetScore(-1, nValues[0], _nStage);
		}

		SetGameState(GameState.PLAY);
	}
}
