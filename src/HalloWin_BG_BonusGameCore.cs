/*
 * Runs the bonus round as a state machine. SwitchState does each state's entry work once, and
 * Update polls the current state every frame, while DELAY and SUSPEND hold play until a timer ends
 * or a host reply arrives. The player first picks a door, whose life count also picks the
 * character, then touches items until lives run out; everything is then revealed, the result is
 * shown and the scene is left. When HostSend is null each touch is resolved locally; otherwise the
 * touch is sent out and ReceiveData resumes the flow. Static fields hold recovery data, the bet
 * and the win outside any instance, so they can be set before Start runs and read after the round.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HalloWin_BG_BonusGameCore : MonoSingleton<HalloWin_BG_BonusGameCore>
{
	public const int con_pumpkinID = 1;

	#region member
	// Param
	public float PerLineBet = 0.1f;
	public float BonusBet = 1.0f;
	public float ComforScore = 5f;
	public float LastWait = 1f;
	public float ResultWait = 2f;
    public GameObject ____________;
    public UICamera _Camera;
    public GameObject _CameraBlock;
	public HalloWin_BG_ChooseManager _ChooseMgr;
    public HalloWin_BG_SelectManager _SelectMgr;
	public HalloWin_BG_ScoreBoard  _ScoreBoard;
	public HalloWin_BG_Life _Lifes;
	public HalloWin_BG_TotalWin _TotalWin;
    public List<HalloWin_BG_Character> _Characters = new List<HalloWin_BG_Character>();
    public GameObject _ResultObj;
    public GameObject _CommentObj;
	public GameObject _DarkScreenObj;
    public GameObject _StartCutObj;
	public GameObject _EndCutObj;

    // control sector
    public enum GameState {
        /// <summary>
        /// NONE is the value before Start. DELAY waits m_fDelay seconds and then enters
        /// m_NextState. SUSPEND idles until a host reply switches the state.
        /// </summary>
        NONE = -1,
		INIT = 0,
        COMMENT = 1,
        CHOOSE,
        CHOOSEOPEN,
        SELECT,
        PLAY,
        OPEN,
        OPENALL,
        RESULT,
        END,
        RECOVERY,
		DELAY = 100,
        SUSPEND = 200,
    }
    GameState m_State = GameState.NONE;
    /// <summary>
    /// Step counter inside the current state. Every SwitchState resets it to 0 and NextStep raises
    /// it; only END reads it.
    /// </summary>
    int m_nSubGameState = 0;
    private int m_nStage = 1;
    public int Stage
    {
        get
        {
            return m_nStage;
        }
    }
    GameState m_NextState = GameState.NONE;
    private int m_nTotalWin = 0;
    /// <summary>
    /// Every touch in order: the door choice first, then item touches. OnAddBonus walks this list
    /// using m_nOpenCount.
    /// </summary>
    private List<int> m_nLastTouch = new List<int>();
    public int LastTouch
    {
        get
        {
            // Reading this before any touch indexes -1 and throws.
            return m_nLastTouch[m_nTouchCount - 1];
        }
    }
    bool m_bIsResult = false;
    bool m_bIsChooseCharacter = false;
    bool m_bOpenAll = false;
    
    float m_fLastTime = 0f;
    float m_fDelay = 0f;
    float m_fLastSyncMute = 0f;

    // character effect
    HalloWin_BG_Character m_Character;

    // control
    int m_nTouchCount;
    /// <summary>
    /// Index into m_nLastTouch of the next touch whose score OnAddBonus applies. CHOOSEOPEN raises
    /// it once, so the door touch at index 0 is skipped.
    /// </summary>
    int m_nOpenCount;
	#endregion

	#region host setting
    public delegate void HostProtocol(int nPrtID, Dictionary<int, NetData> Params);
	/// <summary>
	/// Null selects standalone play. When it is set, touches are forwarded through it and the game
	/// waits in SUSPEND for ReceiveData.
	/// </summary>
	public static HostProtocol HostSend;
	#endregion

	#region Public function
	public static float GetBonusWin() { return s_fBonusWin; }
	#endregion

	#region Standalone data
	/// <summary>
	/// -1 means no bet was supplied. RESULT consumes a set value and puts -1 back.
	/// </summary>
	static float s_fPerLineBet = -1f;
	static float s_fBonusWin = 0f;
	//from host
	static int s_nWinPoint = -1;
	static int s_nLife = -1;
	static int s_nAllLife = -1;
	// initial
	static int s_nStage = -1;
	/// <summary>
	/// These sizes are only defaults: Recovery replaces the references with the arrays it is given.
	/// </summary>
	static int[] s_nAllSelect = new int[15];
	//recover
	static int[] s_nAllScores = new int[11];
	/// <summary>
	/// Keys 0 to 4 must hold an int, int, int[], int and int[] in that order. A missing key or a
	/// different boxed type throws.
	/// </summary>
	public static void Recovery(Dictionary<int, object> Params)
	{
		Recovery((int)Params[0],       //nAllLife,
				 (int)Params[1],       //nLife,
				 (int[])Params[2],   //nContents,
                 (int)Params[3],     //nWinPoint, 
				 (int[])Params[4]	 //nScores 
				 );
	}
	/// <summary>
	/// Only stores values; they take effect the next time Start runs and enters RECOVERY.
	/// </summary>
	public static void Recovery(int nAllLife, int nLife, 
		int[] nContents, 
		int nWinPoint, 
		int[] nScores)
	{
		s_nAllLife = nAllLife;
		s_nLife = nLife;
		s_nAllSelect = nContents;
		s_nWinPoint = nWinPoint;
		s_nAllScores = nScores;
		s_nStage = 1;
	}

	public static void SetPerLineBet(float f)
	{
		s_fPerLineBet = f;
	}
	#endregion

	#region Main Function 

	void Start()
	{
        s_fBonusWin = 0;
		if(s_nStage<0)
		{
			SwitchState(GameState.INIT);
		}
		else
		{
			SwitchState(GameState.RECOVERY);
		}
		// This runs after either branch, so the first frame always sees INIT. Its Update handler
		// goes to PLAY when RECOVERY raised Stage to 2, and to CHOOSE otherwise.
		SwitchState(GameState.INIT);
	}

    void Update()
    {
        switch (m_State)
        {
			case GameState.INIT:
				_CommentObj.SetActiveRecursively(false);
                _ResultObj.SetActiveRecursively(false);
                GameEnableTouch();
                SwitchState(Stage>1?GameState.PLAY:GameState.CHOOSE);
				break;
            case GameState.CHOOSE:
				if (!MonoSingleton<BgmManager>.Instance.IsPlaying("Choose_Bgm"))
				{
					MonoSingleton<BgmManager>.Instance.PlayBgm("Choose_Bgm");
				}
				break;

            case GameState.CHOOSEOPEN:
				// Waits for the choose screen to finish its reveal timers before moving on.
				if(_ChooseMgr.IsEnd)
				{
					if( HostSend == null )
					{
                        // In host mode the lives were already set by SetInit.
                        int nLife = _ChooseMgr._Items[LastTouch].Life;
					    _Lifes.InitLife(nLife, nLife);
					}
                    // Skips the door touch, so OnAddBonus reads the first item touch next.
                    m_nOpenCount++;
                    // The character ID equals the door's life count, which SetActiveCharacter maps
                    // to an index.
                    SetActiveCharacter(_ChooseMgr._Items[LastTouch].CharacterID);
                    _ChooseMgr.gameObject.SetActive(false);
                    SwitchState(HalloWin_BG_BonusGameCore.GameState.PLAY);
                    EnableSelectShakeEffect();
					MonoSingleton<BgmManager>.Instance.StopBgm("Choose_Bgm");
				}
				break;
			case GameState.PLAY:
                // Delay switches to DELAY, so this fires only once per result.
                if (m_bIsResult && !m_bOpenAll)
                {
                    Delay(LastWait, GameState.OPENALL);
                }
                else
				{
					if (!MonoSingleton<BgmManager>.Instance.IsPlaying("SelectPumpkin_Bgm") )
					{
						MonoSingleton<BgmManager>.Instance.PlayBgm("SelectPumpkin_Bgm");
					}
				}
                break;
            case GameState.END:
                // Step 0 waits for OnClose to call NextStep. Step 1 starts the end cutscene and
                // moves to 2, step 2 waits for another NextStep, and step 3 leaves the scene and
                // moves to 4 so the load is requested once.
                if (m_nSubGameState == 1)
                {
                    _EndCutObj.SetActive(true);
                    _EndCutObj.GetComponent<Cutscenes>().PlayCut();
                    NextStep();
                }

                if (m_nSubGameState == 3)
                {
					NextStep();
					if (GameData.Instance.IsTournament)
					{
						MonoSingleton<TourGameManager>.Instance.RequestEnterTourGame(false, true);
					}
					else
					{
						GameManager.Instance.LoadPassSceneForBonusToMain();
					}
				}
				break;
			case GameState.DELAY:
				if(Time.time - m_fLastTime >= m_fDelay)
				{
					SwitchState(m_NextState);
				}
				break;

			case GameState.SUSPEND:
                Debug.Log("==== *Waitting network data recovery ====");
				break;
        }
    }

	public void SwitchState(GameState nState)
	{
		SwitchState(nState, true);
	}

    public void SwitchState(GameState nState, bool bSyncMusic)
    {
		if(bSyncMusic)
		{
		}
        SetGameState(nState);
        // Entering any state restarts its step sequence.
        m_nSubGameState = 0;
        switch (nState)
        {
			case GameState.COMMENT:
                _DarkScreenObj.SetActive(true);
				_StartCutObj.SetActive(true);
				_StartCutObj.GetComponent<Cutscenes>().PlayCut();
				_SelectMgr.EnableTouch(false);
				if( HostSend != null )
				{
				}
				break;
            case GameState.CHOOSE:
                break;
            
            case GameState.CHOOSEOPEN:
                {
                    _ChooseMgr.Open(LastTouch);
                }
                break;
            case GameState.SELECT:


                break;
            case GameState.PLAY:
				_DarkScreenObj.SetActive(false);
				GameEnableTouch();
                break;
            case GameState.OPEN:
                _SelectMgr.Open(LastTouch);
                break;
            case GameState.OPENALL:
                {
                    // Repeat entries return before OpenAll can run a second time.
                    if (m_bOpenAll)
                    {
                        return;
                    }
                    _SelectMgr.OpenAll();
                    // Example: a TotalTime of 3 plus the default ResultWait of 2 gives a 5 second
                    // wait before RESULT.
                    float fTime = _SelectMgr.TotalTime + ResultWait;
                    Delay(fTime, GameState.RESULT);
                    m_bOpenAll = true;
                }
                break;
            case GameState.RESULT:
                MonoSingleton<BgmManager>.Instance.StopBgmAll();
				Debug.Log("============ Result Show ============");
                // Host mode uses the total received through SetResult. Otherwise, or when that
                // total is 0, the scoreboard total is added instead.
                if (HostSend!=null && m_nTotalWin > 0)
				{
                	_TotalWin.SetPoints(m_nTotalWin); 
				}
				else
				{
					_TotalWin.AddPoint(_ScoreBoard.GetTotalWin());
				}

				_SelectMgr.DisableGoldPumpkin();
                _DarkScreenObj.SetActiveRecursively(true);
                _ResultObj.SetActiveRecursively(true);
                // A bet set through SetPerLineBet overrides the inspector value once and is then
                // cleared.
                if (s_fPerLineBet >= 0f)
                {
                    PerLineBet = s_fPerLineBet;
                    s_fPerLineBet = -1f;
                }
				_ResultObj.GetComponentInChildren<FIFA_BG_PageComment>().PerLineBet = PerLineBet;
				_ResultObj.GetComponent<WindowEffect>().FadeInTable();
				// The value returned here is what GetBonusWin reports afterwards.
				s_fBonusWin = _ResultObj.GetComponentInChildren<FIFA_BG_PageComment>().SetScore(_TotalWin.Points);
				GameEnableTouch();
                MonoSingleton<SoundManager>.Instance.PlaySound("ResultSound");
                break;

            case GameState.RECOVERY:

                _CommentObj.SetActive(false);
                _ResultObj.SetActive(false);

                // A positive total life means a round was in progress. Otherwise recovery simply
                // starts at the door choice.
                if (s_nAllLife > 0)
                {
                    m_nStage = 2;
                    // Copied before the statics are reset to -1, because the character is picked
                    // by the total life count.
                    int nLife = s_nAllLife;
                    _Lifes.InitLife(s_nLife, s_nAllLife);
                    s_nLife = s_nAllLife = -1;

                    _ScoreBoard.SetPoint(s_nWinPoint);
                    _ScoreBoard.SetScoreLabels(s_nAllScores);
				_SelectMgr.ReconnectItem(s_nAllSelect);
                    SetActiveCharacter(nLife);
                    _ChooseMgr.gameObject.SetActive(false);
                    GameEnableTouch();
                    SwitchState(GameState.PLAY);
				}
                else
                {
                    SwitchState(GameState.CHOOSE);
                }
                break;
        }
    }

    #endregion

	#region Game Control

	/// <summary>
	/// Touch is allowed by hiding _CameraBlock and blocked by showing it.
	/// </summary>
	public void GameEnableTouch()
	{
        _CameraBlock.SetActive(false);
	}

	public void GameDisableTouch()
	{
        _CameraBlock.SetActive(true);
	}

	public void NextStep()
	{
		m_nSubGameState++;
	}

    /// <summary>
    /// A score of 0 or less costs a life, exactly 1 adds only a scoreboard point, and larger values
    /// also add the score to the total. For example, 50 adds one scoreboard point and 50 to
    /// _TotalWin.
    /// </summary>
    void AddBonusWin(int nScore)
    {
        if (nScore <= 0)
        {
            _Lifes.DecLife();
            m_Character.PlayCryAnim();
            return;
        }
        if (nScore == 1)
        {
            _ScoreBoard.AddPoint();
            m_Character.PlayLaughAnim();
            return;
        }
        _ScoreBoard.AddPoint();
        _TotalWin.AddPoint(nScore);
        m_Character.PlayLaughAnim();
    }

    void SetGameState(GameState n)
    {
        m_State = n;
    }

    void GetLastTouch(int nTouch)
    {
        m_nLastTouch.Add(nTouch);
        m_nTouchCount++;
    }

	/// <summary>
	/// Stores the target state and the start time, then enters DELAY. Update switches to nNextState
	/// once fTime seconds have passed.
	/// </summary>
	void Delay(float fTime, GameState nNextState)
	{
		m_NextState = nNextState;
		m_fDelay = fTime;
		m_fLastTime = Time.time;

		SwitchState( GameState.DELAY, false );
	}

	/// <summary>
	/// Life counts 2, 3 and 4 map to _Characters indexes 0, 1 and 2, so the list must be in that
	/// order, and any other value throws.
	/// </summary>
	void SetActiveCharacter(int nLife)
	{
		int nIndex = nLife - 2;
		_Characters[nIndex].gameObject.SetActive(true);
		m_Character = _Characters[nIndex];
        m_Character.PlayWaitAnim();
        

	}

    void EnableSelectShakeEffect()
    {
        for (int i = 0; i < _SelectMgr._AllSelectItems.Count; i++)
        {
            _SelectMgr._AllSelectItems[i].EnableShakeEffect();
        }
    }

	#endregion

	#region Button
	/// <summary>
	/// In COMMENT this closes the comment window and starts play. In any other state it closes the
	/// result window and ends the round.
	/// </summary>
	public void OnOkay()
	{
		if(m_State == GameState.COMMENT)
		{
            _DarkScreenObj.SetActive(false);
            _CommentObj.GetComponent<WindowEffect>().FadeOutTable();
			SwitchState(GameState.PLAY);
		}
		else
		{
            _ResultObj.GetComponent<WindowEffect>()._fWindowTime = 1.0f;
            _ResultObj.GetComponent<WindowEffect>().FadeOutTable();
            MonoSingleton<SoundManager>.Instance.PlaySound("ResultClick");
            SwitchState(GameState.END);
		}
        
		// Runs after the switch, so touch stays blocked even when PLAY was just entered.
		GameDisableTouch();
	}

    public void OnClose()
    {
		_CommentObj.SetActive(false);
        _ResultObj.SetActive(false);

		// Advances END from step 0 to step 1, which starts the end cutscene.
		if( m_State == GameState.END )
		{
			NextStep();
		}
        else if (m_State == GameState.PLAY)
        {
            _SelectMgr.EnableTouch(true);
        }
    }

    /// <summary>
    /// Returns true when the door choice resolves locally; ChooseItem uses the result to pick its
    /// flash length.
    /// </summary>
    public bool OnChooseDoor(int nTouchItem)
    {
        GetLastTouch(nTouchItem);
        GameDisableTouch();
		MonoSingleton<SoundManager>.Instance.PlaySound("DoorSelected");

        if (HostSend == null)
        {
			SwitchState(GameState.CHOOSEOPEN);
            return true;
        }
        else
        {
            // Protocol 5 carries the door index in the one-entry packet built by SetProtocol.
            HostSend(5, SetProtocol(nTouchItem));
			SwitchState(GameState.SUSPEND);
            return false;
        }
    }

	/// <summary>
	/// Follows the same flow as OnChooseDoor but for items: it sends protocol 1 in host mode and
	/// enters OPEN locally.
	/// </summary>
	public bool OnTouchItem(int nTouchItem)
	{
		GetLastTouch(nTouchItem);
        GameDisableTouch();

		if(HostSend == null)
		{
			SwitchState(GameState.OPEN);
			return true;
		}
		else
		{
			HostSend(1, SetProtocol(nTouchItem));
			SwitchState(GameState.SUSPEND);
			return false;
		}
	}

    public void OnAddBonus()
    {
        if (m_bOpenAll)
        {
            return;
        }
		// Each reveal consumes the next recorded touch in order, so reveals must finish in the
		// order the items were touched.
		AddBonusWin(_SelectMgr._AllSelectItems[m_nLastTouch[m_nOpenCount]].Point);
        if (_Lifes.RemainLife <= 0)
        {
            m_bIsResult = true;
        }
        m_nOpenCount++;
        if (HostSend == null)
        {
            GameEnableTouch();
        }
        // Sets the state directly and skips the PLAY entry work in SwitchState. In host mode touch
        // is left as SetData set it.
        SetGameState(GameState.PLAY);
    }

    #endregion
		
	#region Host Data Control
    /// <summary>
    /// Parameter keys and types are fixed for each protocol ID. Unknown IDs are ignored, and a
    /// wrong key or boxed type throws.
    /// </summary>
    public void ReceiveData(int nPrtID, Dictionary<int, object> Params)
	{
		switch(nPrtID)
		{
            case 1:
                Debug.Log("case: id: " + nPrtID);
                {
					SetData((int)Params[0]);
                }
                Debug.Log("case: id: " + nPrtID + "- end ");
                break;
			case 2:
                Debug.Log("case: id: " + nPrtID);
                {
					SetData((int)Params[0],		// nLife
							(int)Params[1],		// nPoint
							(int)Params[2]		// nWinPoint
						);

                }
				Debug.Log("case: id: " + nPrtID + "- end ");
                break;
			case 3:
                Debug.Log("case: id: " + nPrtID);
				{
					// Only stores recovery data; nothing changes on screen until Start runs.
					Recovery((int)Params[0],		//nAllLife,
					   		 (int)Params[1],		//nLife,
							 (int[])Params[2],		//nContents,
							 (int)Params[3],		//nWinPoint, 
							 (int[])Params[4]		//nScores 
							);
                }
                Debug.Log("case: id: " + nPrtID + "- end ");
				break;
            case 4:
                Debug.Log("case: id: " + nPrtID);
                {
                    SetResult((int)Params[0],                // nLife
                              (int[])Params[1],              // nPointAll
                              (int)Params[2],                // nWinPoint
                              (float)Params[3]               // PerLineBet
						);
                }
                Debug.Log("case: id: " + nPrtID + "- end ");
                break;
            case 5:
                Debug.Log("case: id: " + nPrtID);
                {
                    SetInit((int)Params[0],              // nLife
                            (int[])Params[1],            // lifes
                            (int[])Params[2]             // scores
					);
                }
                Debug.Log("case: id: " + nPrtID + "- end ");
                break;
		}
	}
	
	/// <summary>
	/// Host reply to a door choice: sets the lives, each door's life count and the score labels,
	/// then plays the door reveal.
	/// </summary>
	public void SetInit(int nLife, int[] nAllLife, int[] nScores)
	{
		_Lifes.InitLife(nLife, nLife);
		_ChooseMgr.SetLifes(nAllLife);
		_ScoreBoard.SetScoreLabels(nScores);
		SwitchState(GameState.CHOOSEOPEN);
	}

	public void SetData(int nValue)
	{
	}

	/// <summary>
	/// Host reply to an item touch: sets the touched item's point and opens it.
	/// </summary>
	public void SetData(int nLife, int nPoint, int nWinPoint)
	{
		_SelectMgr.SetSelectItem(LastTouch, nPoint);
        GameEnableTouch();
        SwitchState( GameState.OPEN );
    }

    /// <summary>
    /// Final host reply: fills in every item's point. m_bIsResult makes the next PLAY frame
    /// schedule OPENALL.
    /// </summary>
    public void SetResult(int nLife, int[] nPoints, int totalWin, float perLineBet)
    {
		m_bIsResult = true;

		_SelectMgr.SetSelectItem(nPoints);
        m_nTotalWin = totalWin;
        PerLineBet = perLineBet;

        GameDisableTouch();
        SwitchState(GameState.OPEN);
    }

    /// <summary>
    /// Builds a one-entry packet: key 0, with Type 1 and the index as Data.
    /// </summary>
    public Dictionary<int, NetData> SetProtocol(int nIndex)
    {
        //send to host
        Dictionary<int, NetData> packet = new Dictionary<int, NetData>();
		NetData data;

		data = new NetData();
		data.Type = 1;
		data.Data = nIndex;
		
        packet.Add(0, data);
		return packet;
    }

	#endregion
}
