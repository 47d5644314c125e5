/*
 * Runs the bonus game as a state machine: SwitchState enters a state, runs its entry actions and
 * reports it to AudioManager, and Update polls the current state each frame. Without HostSend the
 * game is local: a touch opens the tile at once, and the controller generates scores. With
 * HostSend set, a touch suspends the game and sends the index, and ReceiveData later supplies
 * values through SetData or SetResult, both ending in OPEN. Static fields filled by Recovery carry
 * restored totals, life and scores into the scene, so INIT goes to RECOVERY instead of COMMENT.
 * Once no life remains, PLAY leads through OPENALL to RESULT and END.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bank main.
/// </summary>
public class BankMain : MonoBehaviour
{
	/// <summary>
	/// Bonus win value returned by the result page; read through GetBonusWin and reset in Start.
	/// </summary>
	private static float s_fBonusWin = 0f;
	/// <summary>
	/// -1 means nothing to restore; RECOVERY applies each set value and resets it to -1.
	/// </summary>
	private static int s_nTotalWin = -1;
	private static int s_nLife = -1;
	private static int s_nStage = -1;
	private static int[] s_nAllScore = new int[15];

	public enum GameState
	{
		NONE		= -1,
		INIT		= 0,
		RECOVERY	= 1,
		COMMENT,
		PLAY,
		OPEN,
		OPENALL,
		RESULT,
		END,
		/// <summary>
		/// DELAY waits _fDelay seconds and then enters _nNextGameState; SUSPEND does nothing until
		/// incoming data switches state.
		/// </summary>
		DELAY		= 100,
		SUSPEND		= 200
	}
	
	public GameObject ____________;
	public UICamera _Camera;
	public BankController _Banks;
	public Life _Life;
	public TotalWin _TotalWin;
	public GameObject _ResultObj;
	public GameObject _CommentObj;
	public GameObject _DarkScreenObj;
	public GameObject _StartCutObj;
	public GameObject _EndCutObj;
	public float PerLineBet = 0.1f;
	public float BonusBet = 1f;
	public float ComfortScore = 5f;		// for density total point
	public float LastWait = 1f;
	public float ResultWait = 2f;
	
	private BankMain.GameState _nGameState;			// game main state
	/// <summary>
	/// Step counter within the current state; SwitchState resets it to 0, NextStep raises it, and
	/// COMMENT and END poll it.
	/// </summary>
	private int _nSubGameState;						// game sub state
	private BankMain.GameState _nNextGameState;
	private float _fLastTime;
	private float _fDelay;
	private float _fLastSyncMute;
	private int _nLastTouch = -1;
	private int _nTotalWin = -1;
	private bool _bResult = false;
	private bool _bOpenAll = false;
	/// <summary>
	/// Every touched index in order; SetResult uses it to count touched tiles with and without
	/// points.
	/// </summary>
	private List<int> _touchs = new List<int>();

	#region out protocal ====================
	public delegate void HostProtocol(int nPrtID, Dictionary<int, NetData> Params);
	public static HostProtocol HostSend = null;
	#endregion	
	
	public static float GetBonusWin()
	{
		return s_fBonusWin;
	}

	/// <summary>
	/// Presses still allowed: BankBonus ignores presses at zero or below, GetLastTouch uses one,
	/// OnAddBonus gives one back, and SetResult sets -10 to block further presses.
	/// </summary>
	private int _nPressNumber = -1;
	public int PressNumber
	{ 
		get { return _nPressNumber; }
	}

	#region Instance
	private static BankMain _Instance = null;
	public static BankMain Instance
	{ 
		get
		{
			// Finds the object named BonusGame on first use and caches it; OnApplicationQuit
			// clears the cache.
			if (!_Instance)
				_Instance = GameObject.Find("BonusGame").GetComponent<BankMain>();
			return _Instance;
		}
	}
	private void OnApplicationQuit()
	{
		_Instance = null;
	}
	#endregion

	private BankMain() {}

	private void Awake()
	{
	}

	private void Start()
	{
		s_fBonusWin = 0f;
		_EndCutObj.SetActiveRecursively(false);
		GameDisableTouch();
		// One press is allowed until the opened tile is counted.
		_nPressNumber = 1;
		SwitchState(GameState.INIT);
	}
	
	private void Update()
	{
		switch (_nGameState)
		{
		case GameState.INIT:
			_CommentObj.SetActiveRecursively(false);
			_ResultObj.SetActiveRecursively(false);
			// A positive stored stage means Recovery ran, so the restored state is applied and the
			// intro is skipped.
			SwitchState((s_nStage > 0)? GameState.RECOVERY : GameState.COMMENT);
			break;
		case GameState.COMMENT:
			// Waits until NextStep raises the sub-state to 1, then hides the intro cutscene and
			// starts play.
			if (_nSubGameState == 1)
			{
				_StartCutObj.SetActiveRecursively(false);
				NextStep();
				SwitchState(GameState.PLAY);
				OnClose();
			}
			break;		
		case GameState.PLAY:
			// Checked every frame in PLAY; once lives run out, touch is disabled and OPENALL
			// follows after LastWait seconds through DELAY.
			if (_Life.RemainLife <= 0)
			{
				Delay(LastWait, GameState.OPENALL);
				GameDisableTouch();
			}
			else
				GameEnableTouch();
			break;
		case GameState.END:
			if (_nSubGameState == 1)
			{
				_EndCutObj.SetActiveRecursively(true);
				_EndCutObj.GetComponent<Cutscenes>().PlayCut();
				NextStep();
			}
			// In END, each NextStep or OnClose raises the sub-state: at 1 the end cutscene starts
			// and the counter moves to 2, and at 3 the main scene is loaded.
			if (_nSubGameState == 3)
			{
				NextStep();
				GameManager.Instance.LoadPassSceneForBonusToMain();
			}
			break;
		case GameState.DELAY:
			if (Time.time - _fLastTime >= _fDelay)
				SwitchState(_nNextGameState);
			break;
		case GameState.SUSPEND:
			break;
		}

		// sync sound
		if (Time.time - _fLastSyncMute >= 1.0f)
		{
			AudioManager.Instance.SyncMute(!GameManager.Instance.m_bIsSoundOn);
			_fLastSyncMute = Time.time;
		}
	}
	
	public void SwitchState(GameState nState)
	{ SwitchState(nState, true); }
	/// <summary>
	/// Delay passes false so that the wait does not change the music state.
	/// </summary>
	public void SwitchState(GameState nState, bool bSyncMusic)
	{
		// sync music state
		if (bSyncMusic)
			AudioManager.Instance.SetMusicState((int)nState);
		
		SetGameState(nState);
		_nSubGameState = 0;
		
		switch (nState)
		{
		case GameState.COMMENT:
			_DarkScreenObj.SetActiveRecursively(true);
			_StartCutObj.SetActiveRecursively(true);
			_StartCutObj.GetComponent<Cutscenes>().PlayCut();
			_Banks.EnableTouch(false);
			// Scores are generated locally only without a host; otherwise the existing Score
			// values are used until the server sends real ones.
			if (HostSend == null)
				_Banks.Reset(true);
			else
				_Banks.Reset();
			break;
			
		case GameState.PLAY:
			_DarkScreenObj.SetActiveRecursively(false);
			break;
			
		case GameState.OPEN:
			_Banks.Open(_nLastTouch);
			break;
			
		case GameState.OPENALL:
			_bOpenAll = true;
			_Banks.OpenAll();
			// Example: ResultWait 2 plus three unopened tiles with 0.5 s colour tweens gives 3.5 s
			// before RESULT.
			ResultWait += _Banks.TotalTime;
			Debug.Log(_nGameState + " state, " + ResultWait, Debug.PrintLevel.all);
			Delay(ResultWait, GameState.RESULT);
			break;
			
		case GameState.RESULT:
			if (_nTotalWin > 0)
				_TotalWin.SetPoints(_nTotalWin);
			GameEnableTouch();
			_DarkScreenObj.SetActiveRecursively(true);
			_ResultObj.SetActiveRecursively(true);
			if (PerLineBet > 0)
				_ResultObj.GetComponentInChildren<PageComment>().PerLineBet = PerLineBet;
			_ResultObj.GetComponent<WindowEffect>().RotateIn();
			_ResultObj.GetComponent<WindowEffect>().PopIn();
			// The result page computes the reported bonus win from the collected points.
			s_fBonusWin = _ResultObj.GetComponentInChildren<PageComment>().SetScore(_TotalWin.Points);
			break;

		case GameState.RECOVERY:
			ComfortScore = 0;
			_CommentObj.SetActiveRecursively(false);
			_ResultObj.SetActiveRecursively(false);
			_StartCutObj.gameObject.SetActive(false);
			_EndCutObj.gameObject.SetActive(false);
			_DarkScreenObj.SetActiveRecursively(false);
			GameEnableTouch();
			if (s_nTotalWin >= 0)
			{
				_TotalWin.SetPoints(s_nTotalWin);
				s_nTotalWin = -1;
			}
			if (s_nLife >= 0)
			{
				_Life.SetLife(s_nLife);
				_nPressNumber = 1;
				s_nLife = -1;
			}
			if (s_nStage >= 0)
			{
				s_nStage = -1;
			}
			// Restored tile values are applied: tiles with nonzero values open without flashing,
			// and the static array is then set to null.
			if(s_nAllScore.Length > 0)
			{
				_Banks.Reconnect(s_nAllScore);
				s_nAllScore = null;
			}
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
	
	public void NextStep()
	{
		// Raising the step during COMMENT also re-enables input.
		if (_nGameState == GameState.COMMENT)
			GameEnableTouch();
		_nSubGameState++;
	}
	
	public void AddBonusWin(int nScore)
	{
		// Zero or negative points cost a life instead of adding to the total.
		if (nScore <= 0)
		{
			_Life.DecLife();
			Debug.Log("Light Flash", Debug.PrintLevel.all);
		}
		else
		{
			_TotalWin.AddPoints(nScore);
		}
	}
	
	public void GetLastTouch(int nIndex)
	{
		// The count never drops below zero here.
		if (_nPressNumber > 0)
			_nPressNumber--;
		_touchs.Add(nIndex);
		_nLastTouch = nIndex;
	}

	private void SetGameState(GameState n)
	{ _nGameState = n; }

	/// <summary>
	/// Delay ...
	/// </summary>
	/// <param name="fTime">F time.</param>
	/// <param name="nNextState">N next state.</param>
	private void Delay(float fTime, GameState nNextState)
	{
		_nNextGameState = nNextState;
		_fDelay = fTime;
		_fLastTime = Time.time;
		SwitchState(GameState.DELAY, false);
	}
	
	/// <summary>
	/// Call by window button "Ok" or "X"
	/// </summary>
	public void OnOkay()
	{
		Debug.Log("==========NETWORK page button is press", Debug.PrintLevel.all);
		if (_nGameState == GameState.COMMENT)
		{
			_CommentObj.GetComponent<WindowEffect>().MoveRightOut();
			SwitchState(GameState.PLAY);
		}
		else
		{
			_ResultObj.GetComponent<WindowEffect>()._fWindowTime = 1f;
			_ResultObj.GetComponent<WindowEffect>().PopOut();
			_ResultObj.GetComponent<WindowEffect>()._fWindowTime = 0.5f;
			SwitchState(GameState.END);
		}
	}
	
	public void OnClose()
	{
		_CommentObj.SetActiveRecursively(false);
		_ResultObj.SetActiveRecursively(false);
		if (_nGameState == GameState.END)
			NextStep();
		else if (_nGameState == GameState.PLAY)
			_Banks.EnableTouch(true);
	}

	/// <summary>
	/// Call by bonus select
	/// </summary>
	/// <param name="nIndex"></param>
	public bool OnTouchItem(int nIndex)
	{
		GetLastTouch(nIndex);

		// Local play opens the tile at once and returns true so the tile flashes; with a host, the
		// game suspends until ReceiveData and returns false.
		if (HostSend == null)
		{
			SwitchState(GameState.OPEN);
			return true;
		}
		
		SwitchState(GameState.SUSPEND);
		HostSend(1, SetProtocol(nIndex));
		return false;		
	}

	public void OnAddBonus()
	{
		// During the OPENALL reveal, points are not counted again.
		if (_bOpenAll) // for wating turn opened
			return;

		AddBonusWin(_Banks._AllBankObj[_nLastTouch].GetComponentInChildren<BankScore>().Point);
		// A press is given back only if none is left and no final result has arrived.
		if (_nPressNumber <= 0 && !_bResult)
			_nPressNumber++;

		// Sets the state directly rather than through SwitchState, so there is no music change or
		// entry action.
		SetGameState(GameState.PLAY);
	}
	#region About Server data
	public void ReceiveData(int nPrtID, Dictionary<int, object> Params)
	{
		switch (nPrtID)
		{
		case (int)P31NetBonus.RecPrtID.none:
			break;
		case (int)P31NetBonus.RecPrtID.openone:
			SetData((int)Params[(int)P31NetBonus.RecParamID.openone]);
			break;
		case (int)P31NetBonus.RecPrtID.openall:		// 1.4 version doesn't use this 
			SetData((int[])Params[(int)P31NetBonus.RecParamID.openall]);
			break;
		case (int)P31NetBonus.RecPrtID.recovery:
			Recovery(Params);
			break;
		case (int)P31NetBonus.RecPrtID.result:
			SetResult((int)Params[(int)P31NetBonus.RecResultID.totalWin],
			          (int[])Params[(int)P31NetBonus.RecResultID.content],
			          (float)Params[(int)P31NetBonus.RecResultID.perLineBet]);
			break;
		}
	}

	/// <summary>
	/// Set initial data when game start.
	/// </summary>
	/// <param name="Params"></param>
	public static void Recovery(Dictionary<int, object> Params)
	{
		// The stage is always passed as 1, so the next INIT takes the recovery path.
		Recovery((int)Params[(int)P31NetBonus.RecRecoveryID.playerCurrentWinPoints],
		         (int)Params[(int)P31NetBonus.RecRecoveryID.totalOpportunity],
		         1,	// no this value
		         (int[])Params[(int)P31NetBonus.RecRecoveryID.playerLictCurrentAward]);
	}	
	public static void Recovery(int nTotalWin, int nLife, int nStage, int[] nAllScore)
	{
		Debug.Log("Recovery  nTotalWin:" + nTotalWin + ", nLife:" + nLife + ", nStage:" + nStage, Debug.PrintLevel.all);
		s_nTotalWin = nTotalWin;
		s_nLife = nLife;
		s_nStage = nStage;
		s_nAllScore = nAllScore;
	}
	
	public void SetData(int nValue)
	{
		if (_nLastTouch < 0)
			return;
		
		_Banks.SetScore(_nLastTouch, nValue);
		SwitchState(GameState.OPEN);
	}
	public void SetData(int[] nValues)
	{
		if (_nLastTouch < 0)
			return;
		
		_Banks.SetScore(nValues);
		SwitchState(GameState.OPEN);
	}
	
	public void SetResult(int totalWin, int[] content, float perLineBet)
	{
		_nPressNumber = -10;
		_bResult = true;
		
		// Example: with a total of 100 and a last touched tile worth 20, checkWin is 120. A server
		// total other than 120 (unless checkWin is 0), or any total of zero or less, disconnects
		// with a client protection error.
		int checkWin = (content[_nLastTouch] > 0)? (_TotalWin.Points + content[_nLastTouch]) : _TotalWin.Points;
		Debug.Log(checkWin, Debug.PrintLevel.all);
		if (totalWin <= 0 || ((checkWin != totalWin) && (checkWin != 0)))
		{
			NetworkConnt.Instance.SetDisconnect(ErrorType.CleintProtect, GameData.Instance.sceneData.MachineNO + 1, 
			                                    string.Empty, string.Empty, string.Empty, true);
			return;
		}
		
		int nNone = 0;
		int nAdd = 0;
		// Counts the touched tiles whose server value is empty or negative against those with
		// points.
		for (int i = 0; i < _touchs.Count; i++)
		{
			if (content[_touchs[i]] <= 0)
				nNone++;
			else
				nAdd++;
		}
		// A last touched value other than -1 ends the lives at once; with -1, lives still end when
		// at least two remain and fewer than three touched tiles were empty.
		if (content[_nLastTouch] != -1)
		{
			_Life.EndLife();
			Debug.Log("********Get All Score!!!! ", Debug.PrintLevel.all);
		}
		else if(_Life.RemainLife >= 2 && nNone < 3)
		{
			Debug.Log("Error server data: _Index " + _nLastTouch, Debug.PrintLevel.all);
			_Life.EndLife();
		}
		
		// If nothing has been won locally yet, the server total is taken directly.
		if (_TotalWin.Points == 0 && nAdd == 0)
		{
			_TotalWin.SetPoints(totalWin);
		}
		_Banks.SetScore(content);
		_nTotalWin = totalWin;
		PerLineBet = perLineBet;
		SwitchState(GameState.OPEN);
	}
	/// <summary>
	/// Builds the single-entry message sent with protocol ID 1, holding the selected tile index.
	/// </summary>
	public Dictionary<int, NetData> SetProtocol(int nIndex)
	{
		Dictionary<int, NetData> dic = new Dictionary<int, NetData>();
		NetData _temp;
		
		// set select index ID
		_temp = new NetData();
		_temp.Type = (int)P31NetBonus.SendParaType.selectID;
		_temp.Data = nIndex;
		dic.Add((int)P31NetBonus.SendParaID.selectID, _temp);
		
		return dic;
	}
	#endregion
}
