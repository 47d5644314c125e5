/*
 * Runs the bonus round as a state machine: SwitchState performs each state's entry work and Update
 * performs the per-frame work of the current state. Timed waits go through DELAY, which holds the
 * next state, and network requests park the machine in SUSPEND until ReceiveData delivers the
 * reply. Stage 0 is the selection stage, any higher stage is a fighting stage, and CHANGE advances
 * it. Static fields carry the bet, the recovery data and the final bonus win across scene loads,
 * and Start picks RECOVERY instead of INIT when recovery data was stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirFighter_BonusGameCore : MonoSingleton<AirFighter_BonusGameCore> 
{
	/// <summary>
	/// The numeric values are passed to AudioManager.SetMusicState as the music state, so INIT
	/// through RECOVERY count up from 0.
	/// </summary>
	public enum GameState
	{
		NONE = -1, 		
		INIT = 0,
		COMMENT,
		SELECT,
		PLAY,
		OPEN,
		CHANGE,
		RESULT,
		END,
		RECOVERY,

		DELAY = 100,
		SUSPEND = 200
	};
	#region Public variable.參數區
	/* Exe Own game file. */
	public GameObject ____________;
	
	/* Infomation. */
	public UICamera _CameraUI;
	public GameObject _SelectUI;
	public GameObject _FighterUI;
    public TotalWin _TotalWin;
	public AirFighter_Life _Life;
	public AirFighter_MissileUI _MissileUI;
	
	/* 3D Object. */
	public GameObject _Camera3D;
	public Transform _GameScene3D;
	public GameObject _SelectMode;
	public GameObject _SelectControl;
	public GameObject _FightMode;	
	public GameObject _CloudSystemLeft;
	public GameObject _CloudSystemRight;
	public GameObject _SpeedEgParticle;
	public AirFighter_EnemyCreator _EnemyCreator;

	public GameObject _InfoBackground;	
	public GameObject _ResultObj;
	public GameObject _CommentObj;
	public GameObject _DarkScreenObj;
	public GameObject _StartCutObj;
	public GameObject _EndCutObj;
	public GameObject _MaskObj;
	#endregion

	#region Parameter.參數區	

	public float PerLineBet = 0.1f;
	public float ComfortScore = 5f;
	public float LastWait = 1;
	public float ResultWait = 2;
	#endregion

	private GameState _nGameState = GameState.NONE;	
	/// <summary>
	/// Step counter within the current state; every SwitchState resets it to 0 and NextStep
	/// advances it. COMMENT and END wait on it.
	/// </summary>
	private int _nSubGameState;
    private int _nStage;
    private int _nTotalWin;	
	/// <summary>
	/// Stays -1 until the first touch or missile target is recorded.
	/// </summary>
	private int _nLastTouch = -1;
	private int _nLastScore;
	/// <summary>
	/// Missile count last reported by the host; AddTotalWin resyncs HP to this value.
	/// </summary>
	private int _nMissileNumber;
	private float _fDelay;
	private float _fLastTime;
	private GameState _nNextGameState = GameState.NONE;
	
	private float _fLastSyncMute;
	
	public delegate void HostProtocol(int nPrtID, Dictionary<int, NetData> Params);
	/// <summary>
	/// Null means no host is attached: touches are handled locally and no requests are sent.
	/// </summary>
	public static HostProtocol HostSend = null;
	/// <summary>
	/// Set when RESULT is entered and read through GetBonusWin after this scene.
	/// </summary>
	private static float s_fBonusWin = 0;
	private static float s_fPerLineBet = -1f;
	/// <summary>
	/// -1 marks nothing stored. Recovery fills these three fields, and the RECOVERY state applies
	/// each one and resets it to -1, so a later fresh load starts at INIT.
	/// </summary>
	private static int s_nTotalWin = -1;
	private static int s_nLife = -1;
	private static int s_nStage = -1;


	public static void SetPerLineBet(float f)
	{
		s_fPerLineBet = f;
	}
	
	public static float GetBonusWin()
	{
		return s_fBonusWin;
	}
    #region Special function.特殊功能區.
    public int Stage
    {
        get { return _nStage; }
    }

	public int LastTouch
	{
		get { return _nLastTouch; }
	}
    #endregion
  	
	#region Basic function.基本功能區
	void Awake()
	{
		AudioManager.Instance.SyncMute(!GameManager.Instance.m_bIsSoundOn);
		_fLastSyncMute = Time.time;
    }
	
	void Start () 
	{
		_EndCutObj.SetActive(false);
		// Only a bet set beforehand through SetPerLineBet overrides the inspector value.
		if (s_fPerLineBet >= 0)
			PerLineBet = s_fPerLineBet;

		// jump to bonus game.
		SwitchState((s_nStage < 0) ? GameState.INIT : GameState.RECOVERY);
	}
	
	void Update()
    {
		switch (_nGameState)
		{
		case GameState.INIT:
			
			// In a fighting stage, INIT builds the flight scene. The camera goes under fight mode,
			// the cloud and speed effects are reparented to the camera with their local transforms
			// kept, controls and enemy spawning are turned on, and the select UI is hidden.
			if (IsGameStage())
			{
                GameEnableTouch();
				_FighterUI.SetActive(true);
                _TotalWin.gameObject.SetActive(true);
				_Camera3D.transform.parent = _FightMode.transform;
				_Camera3D.transform.localPosition = new Vector3(0, 200, 0);
				_Camera3D.transform.localEulerAngles = new Vector3(0, 100, 0); ;
				_Camera3D.transform.localScale = Vector3.one;			
				SetTransformParent(_Camera3D.transform, _CloudSystemLeft.transform);
				_CloudSystemLeft.SetActive(true);
				SetTransformParent(_Camera3D.transform, _CloudSystemRight.transform);
				_CloudSystemRight.SetActive(true);
				SetTransformParent(_Camera3D.transform, _SpeedEgParticle.transform);
				_SpeedEgParticle.SetActive(true);
				_Life.DisplayUI(true);
				_FightMode.SetActive(true);				
				_Camera3D.GetComponent<AirFighter_FlightController>().enabled = true;
				_EnemyCreator.enabled = true;
				SetSelectMode(false);
			}
			
			_CommentObj.SetActive(false);
			_ResultObj.SetActive(false);
			// Delay switches to DELAY, so this INIT body runs once; after 1 s a fighting stage
			// goes to PLAY and the selection stage goes to COMMENT.
			Delay(1, IsGameStage() ? GameState.PLAY : GameState.COMMENT);
			break;
		case GameState.COMMENT:
			
			// Waits until NextStep has been called once after entering COMMENT, then shows the
			// comment window and moves to sub-step 2, so this block runs only once.
			if (_nSubGameState == 1)
			{
                _StartCutObj.SetActive(false);
				_CommentObj.SetActive(true);
				_CommentObj.GetComponent<WindowEffect>().FadeInTable();
				_InfoBackground.SetActive(true);
				NextStep();
			}
			break;
		case GameState.SELECT:
			
			GameEnableTouch();
			break;
		case GameState.PLAY:
			
			// In the selection stage, PLAY does nothing per frame.
			if (IsSelectStage())
				return;
			
			// Out of lives: flight control is frozen, the total is shown, and after 4 s the
			// machine moves to CHANGE; Delay leaves PLAY, so this block runs once.
			if (_Life.RemainLife <= 0)
			{
				Debug.Log(" **** Mission Fail **** ", Debug.PrintLevel.all);
				_Camera3D.GetComponent<AirFighter_FlightController>().enabled = false;
				Delay(4, GameState.CHANGE);
				if (_nTotalWin > 0)
                    _TotalWin.SetPoints(_nTotalWin);
				GameDisableTouch();
			}
			else
			{
				_Camera3D.GetComponent<AirFighter_FlightController>().enabled = true;
				GameEnableTouch();
			}
			
			break;
		case GameState.END:
			
			// Sub-step 1 starts the end cutscene. OnClose moves the step from 2 to 3, which loads
			// the main scene; NextStep first pushes the step to 4 so the load is requested once.
			if (_nSubGameState == 1)
			{
				_EndCutObj.SetActive(true);
				_EndCutObj.GetComponent<Cutscenes>().PlayCut();
				NextStep();
			}
			if (_nSubGameState == 3)
			{
				NextStep();
                GameManager.Instance.LoadPassSceneForBonusToMain();
			}
			break;
		case GameState.DELAY:
			
			// Example: Delay(4, CHANGE) at time 10 switches to CHANGE on the first frame at or
			// after time 14.
			if (Time.time - _fLastTime >= _fDelay)
				SwitchState(_nNextGameState);
			break;
		case GameState.SUSPEND:
			break;
		}
		
		// Re-applies the sound setting about once per second, in every state.
		if ( Time.time - _fLastSyncMute >= 1.0f)
		{
			AudioManager.Instance.SyncMute(!GameManager.Instance.m_bIsSoundOn);
			_fLastSyncMute = Time.time;
		}
	}
	
	public void SwitchState(GameState nState)
	{
		SwitchState(nState, true) ;
    }

    public void SwitchState(GameState nState, bool bSyncMusic)
    {        
        // DELAY and SUSPEND pass false, so waiting does not change the music.
        if (bSyncMusic == true)
        {
            AudioManager.Instance.SetMusicState((int)nState);
        }
                
		SetGameState(nState);
		// The sub-step is reset before the entry actions run, and those actions may call
		// SwitchState again.
		_nSubGameState = 0;
		switch(nState)
		{
		case GameState.COMMENT:
			
			_DarkScreenObj.SetActive(true);
			_StartCutObj.SetActive(true);
			_StartCutObj.GetComponent<Cutscenes>().PlayCut();
			break;
		case GameState.SELECT:
			
			_DarkScreenObj.SetActive(false);
			if (IsSelectStage())
				SetSelectMode(true);
			GameEnableTouch();
			break;
		case GameState.PLAY:
			break;
		case GameState.OPEN:
			
			if (IsSelectStage())
				_SelectControl.GetComponent<AirFighter_SelectPlatform>().TouchEffect(0.5f, 2);
			else if (IsGameStage())
			{}
			break;
		case GameState.CHANGE:
			
			// Leaving the selection stage makes stage 1, so IsGameStage holds after any CHANGE.
			// With lives left the round restarts at INIT; otherwise the mask cutscene ends in
			// OnSceneMaskEnd, which leads to RESULT.
			_nStage ++;
			if (IsGameStage())
			{
				if (_Life.RemainLife > 0)
				{
					AudioManager.Instance.SetMusicState(3);
					SwitchState(GameState.INIT);
                    _TotalWin.gameObject.SetActive(true);
				}
				else
				{	
					AudioManager.Instance.PlaySound(12);
					OnSceneMaskStart();
				}
			}
			break;
		case GameState.RESULT:
			
            _InfoBackground.SetActive(true);
			AudioManager.Instance.gameObject.GetComponent<AudioSource>().loop = false;
			
			GameEnableTouch();
			_DarkScreenObj.SetActiveRecursively(true);
			_ResultObj.SetActiveRecursively(true);		
			if (PerLineBet > 0)
				_ResultObj.GetComponentInChildren<PageComment>().PerLineBet = PerLineBet;
			_ResultObj.GetComponent<WindowEffect>().FadeInTable();
            // The result page computes the final bonus win from the total points; it is kept in a
            // static field so GetBonusWin can read it after this scene.
            s_fBonusWin = _ResultObj.GetComponentInChildren<PageComment>().SetScore(_TotalWin.Points);
            _TotalWin.gameObject.SetActive(false);
			break;
			
		case GameState.RECOVERY:

			_CommentObj.SetActive(false);
			_ResultObj.SetActive(false);
			_DarkScreenObj.SetActive(false);					
			_StartCutObj.SetActive(true);
			_StartCutObj.GetComponent<Cutscenes>().PlayCut();			
            _TotalWin.gameObject.SetActive(true);
            // Example: after Recovery(300, 2, 1), Start picks RECOVERY, which sets the total to
            // 300, HP to 2 and the stage to 1. One second later, INIT builds the fight scene
            // because stage 1 is a fighting stage.
            if (s_nTotalWin >= 0)
            {
                _TotalWin.SetPoints(s_nTotalWin);
                s_nTotalWin = -1;
            }
			if(s_nLife >= 0)
			{
				_Life.InitHP(s_nLife);
				s_nLife = -1;
			}
			if(s_nStage >= 0)
			{
				_nStage = s_nStage;
				s_nStage = -1;
			}
            _TotalWin.gameObject.SetActive(false);
			_InfoBackground.SetActive(false);

			Delay(1, GameState.INIT);

			break;
		}
	}
	
	public void GameEnableTouch()
	{
		_CameraUI.useMouse = true;
		_CameraUI.useTouch = true;
	}
	
	public void GameDisableTouch()
	{
		_CameraUI.useMouse = false;
		_CameraUI.useTouch = false;
	}
	
	public void NextStep()
	{
		_nSubGameState ++;
	}
	
	private void SetGameState(GameState n)
	{
		_nGameState = n;
	}
	private void GetLastTouch(int nTouch)
	{
		_nLastTouch = nTouch;
	}
	
	private void Delay(float fTime, GameState nNextState)
	{
		_nNextGameState = nNextState;
		
		_fDelay = fTime;
		_fLastTime = Time.time;
        // Passing false keeps the current music playing while waiting.
        SwitchState(GameState.DELAY, false);
	}
	
	private bool IsSelectStage()
	{
		return (_nStage == 0);
	}
	
	private bool IsGameStage()
	{
		return (_nStage > 0);
	}
	
	private void AddTotalWin(int nScore)
	{
		// Positive scores add points; zero or negative scores are extra missiles, so -2 adds 2 HP.
		// When a host is attached, HP is then forced back to the host's missile count if the two
		// differ.
		if (nScore > 0)
		{
            _TotalWin.AddPoints(nScore);
		}
		else
		{
			int nNegativeScore = Mathf.Abs(nScore);
			_Life.AddHP(nNegativeScore);
			if (_Life.RemainLife != _nMissileNumber && HostSend != null)
				_Life.SetHP(_nMissileNumber);
		}
	}
	
	private void SetSelectMode(bool bEnable)
	{
		_SelectMode.SetActive(bEnable);
		_SelectUI.SetActive(bEnable);
		_SelectControl.SetActive(bEnable);
	}
	
	private void SetTransformParent(Transform parent, Transform self)
	{
		// Assigning Transform.parent keeps the world transform, so the local position, rotation
		// and scale are saved and written back to keep the same offsets under the new parent.
		Vector3 v = self.localPosition;
		Quaternion q = self.localRotation;
		Vector3 s = self.localScale;
		
		self.parent = parent;
		self.localPosition = v;
		self.localRotation = q;
		self.localScale = s;
	}
	#endregion
	
	#region Custom Function.自定義功能實作
	/* Public function */ 
	public void OnOkay()
	{
		// From the comment window, OK starts the selection; otherwise this is the result window,
		// whose fade-out leads to END.
		if (_nGameState == GameState.COMMENT)
		{
			_DarkScreenObj.SetActive(false);
			_CommentObj.SetActive(false);
			_InfoBackground.SetActive(false);
			SwitchState(GameState.SELECT);
		}
		else
		{
			_ResultObj.GetComponent<WindowEffect>()._fWindowTime = 1f;
			_ResultObj.GetComponent<WindowEffect>().FadeOutTable();
			SwitchState(GameState.END);
		}
		GameDisableTouch();
	}
	
	public void OnClose()
	{
		_CommentObj.SetActive(false);
		_ResultObj.SetActive(false);

		if (_nGameState == GameState.END)
			NextStep();
		else if (_nGameState == GameState.PLAY)
		{}
	}
	
	public void OnAddBonus(int nPoint)
	{
		AddTotalWin(nPoint);
		// Sets the state directly, so PLAY is entered without SwitchState's entry work, music
		// change or sub-step reset.
		SetGameState(GameState.PLAY);
	}
	
	public bool OnTouchItem(int nTouchItem)
	{
		GetLastTouch(nTouchItem);
		
		// Returns true to tell the caller to handle the touch locally; false means a request was
		// sent and the machine waits in SUSPEND for the reply.
		if (HostSend == null)
			return true;

		HostSend(1, SetProtocol(nTouchItem));
		SwitchState(GameState.SUSPEND, false);
		return false;
	}
	
	public void OnFireMissile(int nEnemyID)
	{
		GetLastTouch(nEnemyID);
		
		// Without a host, the missile opens at once instead of waiting for a point value from the
		// server.
		if (HostSend == null)
		{
			SwitchState(GameState.OPEN);
			return;
		}

		HostSend(1, SetProtocol(nEnemyID));
		SwitchState(GameState.SUSPEND, false);
	}
		
	public void OnSceneMaskStart()
	{
		_MaskObj.SetActive(true);
		_MaskObj.GetComponent<MaskObj>().EventReceiver = gameObject;						
		_MaskObj.GetComponent<MaskObj>().CallWhenFinished = "OnSceneMaskEnd";
		_MaskObj.GetComponent<MaskObj>().SetCut(1);
		_MaskObj.GetComponent<MaskObj>().PlayCut();
	}
	
	public void OnSceneMaskEnd()
	{
		// Hands the mask's finish callback back to the mask object and plays the opening cut while
		// this stage moves on.
		_MaskObj.GetComponent<MaskObj>().EventReceiver = _MaskObj;
		_MaskObj.GetComponent<MaskObj>().CallWhenFinished = "CloseMaskObj";
		_MaskObj.GetComponent<MaskObj>().SetCut(0);
		_MaskObj.GetComponent<MaskObj>().PlayCut();
		
		if (IsSelectStage())
			SwitchState(GameState.CHANGE);
		else if (IsGameStage()) 
		{
			_FightMode.SetActive(false);
			_FighterUI.SetActive(false);
			SwitchState(GameState.RESULT);
		}
	}
		
	public void UnLockEnemy()
	{
		_EnemyCreator.UnLocked();
	}
	#endregion
	
	#region Network Function.網路相關				
	/* Public function */ 
	public void ReceiveData(int nPrtID, Dictionary<int, object> Params)
	{
		// Each protocol ID unboxes its parameters with exact casts, so a value boxed as another
		// type throws InvalidCastException. ID 1 carries the current missile's point and the
		// missile count, 2 the selection values, 3 the recovery data and 4 the final result.
		switch (nPrtID)
		{
		case 0:
			
			break;
		case 1:
			Debug.Log("case: id: " + nPrtID, Debug.PrintLevel.all) ;
			Debug.Log( "NetData. Values : " + Params[0].ToString(), Debug.PrintLevel.all) ;
			SetData((int)Params[0], (int)Params[1]);
			Debug.Log("case: id: " + nPrtID + "- end ", Debug.PrintLevel.all) ;
			break;

		case 2:
			Debug.Log("case: id: " + nPrtID, Debug.PrintLevel.all) ;
			SetData((int[])Params[0]);
			Debug.Log("case: id: " + nPrtID + "- end ", Debug.PrintLevel.all) ;
			break;

		case 3:
			Debug.Log( "case: id: " + nPrtID, Debug.PrintLevel.all) ;
			Recovery((int)Params[0],(int)Params[1],(int)Params[2]);
			Debug.Log( "case: id: " + nPrtID + "-end ", Debug.PrintLevel.all) ;
			break;
			
		case 4:
			Debug.Log( "case: id: " + nPrtID, Debug.PrintLevel.all) ;
			SetResult((int)Params[0],(int)Params[1],(float)Params[2]);
			Debug.Log( "case: id: " + nPrtID + "- end ", Debug.PrintLevel.all) ;
			break;			
		}		
	}

	public static void Recovery(Dictionary<int, object> Params)
	{
		Recovery((int)Params[0],(int)Params[1],(int)Params[2]);
	}

	public static void Recovery(int totalWin, int life, int level)
	{
		// Only stores the values; they take effect when a later Start enters RECOVERY.
		s_nTotalWin = totalWin;
		s_nLife = life;
		s_nStage = level;
	}

	public void SetData(int nValue)
	{
		Debug.Log("=========== Set Data ============", Debug.PrintLevel.all) ;
		_Camera3D.GetComponent<AirFighter_FlightController>().MissileClone.GetComponent<AirFighter_Missile>().SetPoint(nValue);	
	}
	
	public void SetData(int nValue, int nMissiles)
	{
		Debug.Log("=========== Set Data ============", Debug.PrintLevel.all) ;
		_Camera3D.GetComponent<AirFighter_FlightController>().MissileClone.GetComponent<AirFighter_Missile>().SetPoint(nValue);	
		_nMissileNumber = nMissiles;
	}
	
	public void SetData(int[] nValues)
	{
		Debug.Log("=========== Set Datas ============", Debug.PrintLevel.all) ;
		//Set each 3d enemy with point.
		if (IsSelectStage())
			_SelectControl.GetComponent<AirFighter_SelectPlatform>().InitFighterLife(nValues);
		SwitchState(GameState.OPEN);
	}	
	
	public void SetResult(int totalWin, int content, float perLineBet)
	{
		// Setting HP to 0 makes the next PLAY update take the mission-end path after the last
		// missile's score is shown; no missiles are left on the server either (a last missile that
		// misses resyncs HP to that count).
		_Life.SetHP(0);
		_nMissileNumber = 0;
		_nTotalWin = totalWin;
		PerLineBet = perLineBet;
		SetData(content);
	}
	
	public Dictionary <int, NetData> SetProtocol(int nIndex)
	{
		// Request body: a single entry under key 0, with type 1, carrying the touched item or
		// enemy index.
		Dictionary <int, NetData> myDic = new Dictionary <int, NetData>();
		
		NetData myData;
		myData = new NetData();
		myData.Type = 1;
		myData.Data = nIndex;
		myDic.Add (0, myData);
		
		return myDic;
	}
	#endregion
}
