/*
 * Drives a treasure-picking bonus round as a state machine polled in Update. INIT sets up a stage,
 * COMMENT plays an intro cutscene and PLAY waits for picks until lives run out. OPEN then reveals
 * the rest, CHANGE advances the stage, and RESULT and END show the total and return to the main
 * scene. SwitchState runs each state's one-time entry work, and Delay parks the machine in DELAY
 * until a timer elapses. When HostSend is set, a pick goes to the host and the machine waits in
 * SUSPEND until ReceiveData applies the reply through SetData; static fields carry a bet and a
 * recovery snapshot that Start consumes.
 */
using UnityEngine;
using System.Collections.Generic;

public class OceanMain : MonoBehaviour
{
	/// <summary>
	/// DELAY and SUSPEND are waiting states outside the numbered round flow; SwitchState passes the
	/// integer value to AudioManager.SetMusicState unless music sync is turned off.
	/// </summary>
	public enum GameState
	{
	    NONE = -1,
	    INIT = 0,
		COMMENT = 1,
		PLAY = 2,
		OPEN = 3,
		CHANGE = 4,
		RESULT = 5,
		END = 6,
        RECOVERY = 7,
		DELAY = 100,
		SUSPEND = 200,
	}
	
	 /// <summary>
    ///  Host 網路控制
    /// </summary>
    public delegate void HostProtocol(int nPrtId, Dictionary<int, object> Params);
	public delegate void NetCallback(int[] nParam);
	public static NetCallback NetRead = null;
    /// <summary>
    /// When non-null, OnTouchItem sends each pick here as protocol 1, with key 0 holding the
    /// treasure index, instead of resolving it locally.
    /// </summary>
    public static HostProtocol HostSend = null;
	

	public GameObject ____________;
    public UICamera _Camera;
    public OceanBackground _Background;
    public OceanBackground _Bottom;
    public OceanHint _Hint;
	public TreasureBox _TreasureBox;
	public Life _Life;
	public TotalWin _TotalWin;
	public OceanDolphin _Dolphin;
	public GameObject _ResultObj;
	public GameObject _CommentObj;
	public GameObject _DarkScreenObj;
	public GameObject _ChangeObj;
	public GameObject _EnterSceneObj;
	public GameObject _ExitSceneObj;
	
	public float PerLineBet = 0.1f;
	
	GameState _nGameState = GameState.NONE;
	/// <summary>
	/// Index of the last picked treasure; -1 until the first pick, which makes SetData ignore host
	/// data and lets INIT tell a fresh start from a stage transition.
	/// </summary>
	int _nLastTouch = -1;
    /// <summary>
    /// Total sent by host protocol 4; while it stays -1, RESULT keeps the locally accumulated
    /// points.
    /// </summary>
    int _nResultTotal = -1;
	/// <summary>
	/// Zero-based stage 0..3; AddTotalWin sets it to -1 on a -1 pick so OPEN goes straight to
	/// RESULT.
	/// </summary>
	int _nStage = 0;
	float _tmrEffect = 0f;
	
	private OceanMain()
	{
	}
	
	 #region Singleton
    ///////////////////////////////////////////////
    /// Singleton
    ///////////////////////////////////////////////
    static float s_fPerLineBet = -1f;
	static float s_fBonusWin = 0f;
	
	/// <summary>
	/// Recovery snapshot filled by Recovery; s_nStage below zero means nothing to restore, and it
	/// is stored one-based.
	/// </summary>
	static int s_nTotalWin = -1;
	static int s_nLife = -1;
	static int s_nStage = -1;
	static int[] s_nAllScore = new int[7];

    static OceanMain _Instance = null;

    public static void SetPerLineBet(float f)
    {
        s_fPerLineBet = f;
    }
	
	public static float GetBonusWin()
	{
		return s_fBonusWin;
	}
    /// <summary>
    /// Found lazily on the object named BonusGame and cached until OnApplicationQuit clears it.
    /// </summary>
    public static OceanMain Instance
    {
        get
        {
            if (!_Instance)
            {
                _Instance = GameObject.Find("BonusGame").GetComponent<OceanMain>();
            }
            return _Instance;
        }
    }

    // Live版不管任何狀況下都保持活著，Stand也是如此，即使沒來這裡過，也會準備好，
    // 所以這裡要寫個function來讓用到的地方告知，如果Die的話，則不再返回這個物件
    public void OnApplicationQuit()
    {
        _Instance = null;
    }
    #endregion
	
	void Awake()
	{
	}
	
	void TestHostSend(int nPrtId, Dictionary<int, object> Params)
	{
		_bNetTest = true;
	}
	
	// Use this for initialization
	void Start()
	{
		_nStage = 0;
		_tmrEffect = Time.time;
		_nLastTouch = -1;
		_nLastScore = 0;
		s_fBonusWin = 0f;
        // A pending bet overrides the inspector value; after copying it to the result comment,
        // PerLineBet becomes -1 so RESULT only re-applies a bet that later arrives with protocol
        // 4.
        if (s_fPerLineBet >= 0f)
        {
            PerLineBet = s_fPerLineBet;
            s_fPerLineBet = -1f;
        }
		_ResultObj.GetComponentInChildren<OceanComment>().PerLineBet = PerLineBet;
        PerLineBet = -1f;

        // SetGameState skips entry actions here; INIT and RECOVERY do their setup on the first
        // Update.
        SetGameState( (s_nStage < 0) ? GameState.INIT: GameState.RECOVERY );
	}
	
	float _fLastSyncMute = 0f;
	int _nLastScore = 0;
	float _fDelay = 0f;
	float _fLastTime = 0f;
	bool _bNetTest = false;
	
	// Update is called once per frame
	void Update()
	{
		// Mute state is re-synced at most once per second rather than every frame.
		if (Time.time - _fLastSyncMute >= 1f)
		{
			AudioManager.Instance.SyncMute(!GameManager.Instance.m_bIsSoundOn);
			_fLastSyncMute = Time.time;	
		}
			
		switch (_nGameState)
		{
			case GameState.INIT:
				_Background.Change(_nStage);
				_Hint.Change(_nStage);
				_Life.Reset();
				_Dolphin.Show(OceanDolphin.ActType.READY);
				_TreasureBox.Reset(_nStage, true );
				// On the last stage, index 3, every box is flashed with a 0.5 s pulse.
				if (_nStage == 3)
					ShowAllItem(true);
				_CommentObj.SetActiveRecursively(false);
				_ResultObj.SetActiveRecursively(false);
				// 如果 _nLastTouch >= 0, 表示過場, 從前一個 stage 傳下來, 此時等一定時間再換下一個 stage
				if (_nLastTouch < 0)
					SwitchState(_nStage > 0 ? GameState.PLAY : GameState.COMMENT);
				else
					Delay(2.5f, GameState.PLAY);
				break;
			case GameState.COMMENT:
				if ( _nSubGameState == 1 ) {
					_EnterSceneObj.SetActiveRecursively(false);
					NextStep();
					SwitchState(GameState.PLAY);
					OnClose();
				}
				break;
			case GameState.PLAY:	
				// Delay moves the machine out of PLAY, so this branch runs once; a -2 last pick
				// waits only 0.1 s before opening.
				if (_Life.RemainLife <= 0)
				{
					_TreasureBox.EnableTouch(false);
					Delay( _nLastScore == -2 ? 0.1f : 2f, GameState.OPEN);
				}
				else
				{
					// Every 3.5 s while lives remain, a random box shows bubbles.
					if (Time.time - _tmrEffect >= 3.5f)
					{
						_TreasureBox.ShowEffect();
						_tmrEffect = Time.time;
					}
				}
				break;
			case GameState.END:
				if( _nSubGameState == 1 ) {
					_ExitSceneObj.SetActiveRecursively(true);
					_ExitSceneObj.GetComponent<Cutscenes>().PlayCut();
					NextStep();
				}
				if( _nSubGameState == 3 ) {
					NextStep();
					GameManager.Instance.LoadPassSceneForBonusToMain();
				}
				break;
			case GameState.RECOVERY:
                _TotalWin.SetPoints( s_nTotalWin );
                _Life.SetLife( s_nLife );
                // The snapshot stage is one-based, so a stored 2 resumes stage index 1.
                _nStage = s_nStage - 1;

                _Background.Change(_nStage);
                _Hint.Change(_nStage);
                _Dolphin.Show(OceanDolphin.ActType.READY);
                _TreasureBox.Reset(_nStage, true );
                if (_nStage == 3)
                    ShowAllItem(true);
                _CommentObj.SetActiveRecursively(false);
                _ResultObj.SetActiveRecursively(false);
				_DarkScreenObj.SetActiveRecursively(false);
				_TreasureBox.EnableTouch(true);
                // Clearing the snapshot keeps a later Start from entering RECOVERY again.
                s_nStage = -1;
                SwitchState(GameState.PLAY);

                break;
			case GameState.DELAY:
				// For example, Delay(2f, INIT) issued at time 10 switches on the first frame at or
				// after time 12.
				if (Time.time - _fLastTime >= _fDelay)
					SwitchState(_nNextGameState);
				break;
			case GameState.SUSPEND:
				// When TestHostSend has flagged a request, it is answered locally with a fixed
				// seven-value layout through protocol 2, then the flag is cleared.
				if (_bNetTest)
				{
					Dictionary<int, System.Object> dict = new Dictionary<int, System.Object>();
					dict[0] = new int[] { 1, 2, 3, 4, 5, -1, -2 };
					ReceiveData(2, dict);
					_bNetTest = false;
				}
				break;
			
		}
	}
	
	GameState _nNextGameState = GameState.NONE;
	/// <summary>
	/// Sub-step counter, reset on every switch; COMMENT waits for step 1, END reacts at steps 1 and
	/// 3, and steps advance through NextStep, including from OnClose during END.
	/// </summary>
	int _nSubGameState = 0;
	public void SwitchState(GameState nState)
	{
		SwitchState(nState, true);
	}
	
	public void SwitchState(GameState nState, bool bSyncMusic)
	{
		// 遊戲狀態
		if (bSyncMusic)
			AudioManager.Instance.SetMusicState((int)nState);
		SetGameState(nState);
		// 這個 state 裡, 有幾個子步驟是循序進行的
		_nSubGameState = 0;
		
		switch (nState)
		{
			case GameState.COMMENT:
				_DarkScreenObj.SetActiveRecursively(true);
				_EnterSceneObj.SetActiveRecursively(true);
				_EnterSceneObj.GetComponent<Cutscenes>().PlayCut();
				_TreasureBox.EnableTouch(false);
				break;
			case GameState.PLAY:
				GameEnableTouch();
				_DarkScreenObj.SetActiveRecursively(false);
				_TreasureBox.EnableTouch(true);
				break;
			case GameState.OPEN:
				GameDisableTouch();
				// A -2 last pick reveals boxes one by one; any other ends with an immediate
				// reveal. The returned duration sets the wait.
				float fDelay = _TreasureBox.OpenAll( _nLastScore == -2 ? false : true );
				// Stage 2 goes to CHANGE; stage 3 (the fourth) or -1 after a -1 pick goes to
				// RESULT.
				Delay(fDelay, _nStage < 0 || (_nStage + 1) >= 4 ? GameState.RESULT : GameState.CHANGE);
				break;
			case GameState.CHANGE:
				if (_Bottom)
					_Bottom.Change(_nStage, 0);
				_nStage++;
				_ChangeObj.GetComponent<ParticleSystem>().Play();
				AudioManager.Instance.PlaySound(1);
				Delay(2f, GameState.INIT);
				break;
			case GameState.RESULT:
				GameEnableTouch();
				_DarkScreenObj.SetActiveRecursively(true);
				_ResultObj.SetActiveRecursively(true);
				_ResultObj.GetComponent<WindowEffect>().PopIn();
                if(_nResultTotal >= 0)
				    _TotalWin.SetPoints(_nResultTotal);
				if (PerLineBet >= 0f)
					_ResultObj.GetComponentInChildren<OceanComment>().PerLineBet = PerLineBet;
				// The value SetScore returns is what GetBonusWin reports afterwards.
				s_fBonusWin = _ResultObj.GetComponentInChildren<OceanComment>().SetScore(_TotalWin.Points);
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
		_nSubGameState++;
	}
	
	/// <summary>
	/// Called by Treasure when a pick's flash ends; each pick costs one life. -1 ends the round, -2
	/// adds the sum of all positive box scores, and any other value adds itself.
	/// </summary>
	public void AddTotalWin(int nScore)
	{
		_nLastScore = nScore;
		_Life.DecLife();
		if (nScore == -1)
		{
			_Dolphin.Show(OceanDolphin.ActType.LOSE);
			_nStage = -1;
		}
		else
		{
			_Dolphin.Show(OceanDolphin.ActType.WIN);
			_TotalWin.AddPoints(nScore >= 0 ? nScore : _TreasureBox.SumScore());
		}
	}
	
	public void ShowAllItem()
	{
		ShowAllItem(false);	
	}
	
	public void ShowAllItem(bool b)
	{
		_TreasureBox.ShowAllItem(b ? 0.5f : -1f);	
	}
	
	void SetGameState(GameState n)
	{
		_nGameState = n;
	}
	
	void Delay(float fTime, GameState nNextState)
	{
		_nNextGameState = nNextState;
		_fDelay = fTime;
		_fLastTime = Time.time;
		// Entering DELAY also resets the sub-step counter.
		SwitchState(GameState.DELAY, false);
	}
	
	public void OnOkay()
	{
		// In COMMENT the comment window pops out and play starts after 1 s; in any other state the
		// result window closes and the round ends.
		if (_nGameState == GameState.COMMENT)
		{
			_CommentObj.GetComponent<WindowEffect>().PopOut();
			Delay(1f, GameState.PLAY);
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
		// During END, closing the windows counts as the next sub-step.
		if (_nGameState == GameState.END)
			NextStep();
	}
	
	/// <summary>
	/// Returns true when the pick resolves locally, so Treasure flashes three times and scores on
	/// finish; false means the host answers later and the box pulses until SetData flashes it.
	/// </summary>
	public bool OnTouchItem(int nIndex)
	{
		_nLastTouch = nIndex;
		GameDisableTouch();
		// On stage 3 the picked box leaves the synchronized flash so it can flash on its own.
		if (_nStage == 3)
			_TreasureBox.DisableSyncEffect(nIndex);
		if (HostSend != null)
		{
			Dictionary<int, System.Object> dict = new Dictionary<int, System.Object>();
			dict[0] = nIndex;
			HostSend(1, dict);
			SwitchState(GameState.SUSPEND);
			return false;	
		}
		return true;
	}
	
	#region Host Feedback Received
    public void ReceiveData(int nPrtId, Dictionary<int, object> Params)
    {        
        switch (nPrtId)
        {
            // An error while waiting in SUSPEND gives the pick back: the touched treasure stops
            // flashing and it, like the others still closed, can be picked again.
            case 0:  // JSON Error Response
				if (_nGameState == GameState.SUSPEND)
				{
					Treasure touched = _TreasureBox._AllTreasureObj[_nLastTouch].GetComponentInChildren<Treasure>();
					touched.Show();
					touched.EnableTouch(true);
					SetGameState(GameState.PLAY);
					GameEnableTouch();
				}
				break;
			case 1:
				SetData( (int)Params[0] );//摸哪, 給主機什麼數值索引, 主機回傳什麼點數
				break;
            case 2:
				SetData( (int[])Params[0] );//一開始就給主機該關卡如何排(調整)分
				break;
            case 3:
				Recovery ( Params ); //續玩模式
				break;
            case 4:
                // Keys are 0 for the total, 1 for the full layout and 2 for the bet; a negative
                // bet is ignored.
                _nResultTotal = (int)Params[0];
				SetData( (int[])Params[1] );
				if( (float)Params[2] >= 0f )
					PerLineBet = (float)Params[2];
				break;
        }    
    }
	#endregion
	
	/// <summary>
	/// Keys 0..3 map to total win, lives, one-based stage and all scores; static so it can run
	/// before the scene's Start reads s_nStage.
	/// </summary>
	public static void Recovery( Dictionary<int, System.Object> Params  ) {
		Recovery( 
		        (int)Params[0], 
		        (int)Params[1], 
		        (int)Params[2], 
				(int[])Params[3]
		        );
	}
	
	public static void Recovery( int nTotalWin, int nLife, int nStage, int[] nAllScore ) {
        s_nTotalWin = nTotalWin;
        s_nLife = nLife;
        s_nStage = nStage;
		nAllScore.CopyTo(s_nAllScore, 0);
	}
	
	/// <summary>
	/// Writes the host value for the picked box and starts its three-flash countdown, after which
	/// Treasure reveals the value and calls AddTotalWin. SetGameState is used so PLAY's entry
	/// actions do not run again.
	/// </summary>
	public void SetData(int nValue)
	{
		if (_nLastTouch < 0)
			return;
		
		_TreasureBox.SetScore(_nLastTouch, nValue, _nStage);
		_TreasureBox.FlashItem(_nLastTouch);
		SetGameState(GameState.PLAY);
	}
	
	/// <summary>
	/// Array form used by protocols 2 and 4: it writes the whole layout, then resolves the picked
	/// box in the same way.
	/// </summary>
	public void SetData(int[] nValues)
	{
		if (_nLastTouch < 0)
			return;
		_TreasureBox.SetScore(nValues, _nStage);
		_TreasureBox.FlashItem(_nLastTouch);
		SetGameState(GameState.PLAY);
	}
}
