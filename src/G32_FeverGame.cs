/*
 * Runs a slot bonus round over five reels: EnterFeverGame picks a start state, then Update calls
 * GameProcess every frame, which waits on the wheel stop, a timer or the network. SwitchState does
 * each state's one-time entry work and usually schedules the next state through Delay, which parks
 * the machine in DELAY. Reel results are flat 30-entry arrays, indexed reel * 6 + row, where rows
 * 1 to 4 are scanned and rows 0 and 5 serve only as neighbours. Offline play builds each result
 * locally. Network play waits in SUSPEND until ReceiveFeverNextLevelDelegate fills m_nResultAry,
 * m_nLockWheelAry, m_nRespin and the line data. Locked cells build up in m_nFeverSymbolIndexAry
 * across respins until RESULT ends the round.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// G32_FeverGame 的摘要描述
/// G32的Fever機制程式撰寫
/// </summary>
public class G32_FeverGame : FeverGameBase
{
	/// <summary>
	/// Five reels, each stored as six cells.
	/// </summary>
	const int cons_nWheelLength = 5;
	const int cons_nSymbolLength = 6;
	const int cons_nLockSymbolLength = 4;
	/// <summary>
	/// Rows 1 to 4 of each reel are scanned, so each reel has four lock frames.
	/// </summary>
	const int cons_nCheckIndexLength = 4;
	/// <summary>
	/// CheckClientHaveFever needs all four scanned rows of the first reel to hold _FeverSymbolID.
	/// </summary>
	const int cons_nFeverSuffice = 4;
	
	public GameObject _______________;
	public MainGameHostVer2 _Host;
	
	public WheelManager _WheelManager;
	public G32_FeverRespinObj _RespinObj;
	public G32_BgShockEffect _Background;
	public G32_FreeGame _FreeGame;
	public List<G32_FireEffect> _FireAnime = new List<G32_FireEffect>();
	
	public List<GameObject> _LockFrames = new List<GameObject>();
	public List<GameObject> _FeverSymbolAry = new List<GameObject>();
	
	public int _FeverSymbolID;
	public int _WIldSymbilID;
		
	public float _FireFreq;
	public float _LockFreq;
	
	public BgmManager _BgmManager;
	
	enum ResultDataKey {
		NONE = -1,
		TOTAL_WIN = 1,
		BET = 2,
	}
	
	enum FeverDataKey {
		NONE = -1,
		WHEEL = 1,
		LOCKED = 2,
		BINGOLINE = 3,
		WIN = 4,
		TOTALWIN = 5,
		RESPIN = 6,
		FREEMODE = 7,
	}
	
	enum FeverDataKind {
		NONE = -1,
		LEVEL = 2,
		RECOVERY = 3,
		RESULT = 4,
		INIT = 5,
	}
		
	/// <summary>
	/// States below DELAY run their entry work in SwitchState. DELAY waits for m_timer to pass
	/// m_fDelayTime. SUSPEND waits for a network reply to switch state.
	/// </summary>
	enum FeverState {
		NONE = -1,
		 
		INIT = 0,
		RECOVERY = 1,
		COMMENT = 2,
		FIRE = 3,
		LOCK = 4,
		SPIN = 5,
		STOP = 6,
		SHOWFEVER = 7,
		SHOWLINE = 8,
		RESULT = 9,
		END = 10,		
		
		DELAY = 100,
		SUSPEND = 200,
	}
	
	FeverState 	m_FeverState = FeverState.NONE;
	FeverState 	m_NextState = FeverState.NONE;
	
	/// <summary>
	/// m_timer drives DELAY. m_BeginTimer and m_fBeginDelay time the intro effect started from
	/// Update.
	/// </summary>
	Timer m_timer = new Timer();
	float m_fDelayTime;
	float m_fBeginDelay;
	Timer m_BeginTimer = new Timer();
	bool _bIsEnding;
	bool _bIsStarted;
	
	bool m_bIsNetMode;
	
	/// <summary>
	/// Next reel for FIRE and LOCK to animate. PlayLockFireFrame advances it, and SHOWFEVER resets
	/// it to 0.
	/// </summary>
	int m_nCheckWheelID = 0;
	
	/// <summary>
	/// Line data keyed 0 (line count or line IDs), 1 (per-line hit matrix) and 2 (win, offline
	/// only).
	/// </summary>
	Dictionary<int, object> m_nBingoLin = new Dictionary<int, object>();
	
	/// <summary>
	/// Lock value per flat cell: 1 or 10 when locked, -1 otherwise.
	/// </summary>
	int[] m_nLockWheelAry;
	/// <summary>
	/// Frame style per scanned cell, at reel * 4 + (row - 1), where -1 means no frame. GameReset
	/// resets it.
	/// </summary>
	int[] m_nLockFrameAry;
	/// <summary>
	/// Current reel result in flat reel * 6 + row order. RESULT and END null it.
	/// </summary>
	int[] m_nResultAry;
	
	//===============================================================
	// 通訊機制相關
	//===============================================================
	bool m_bIsClientCheckFever = true; 
	
	// Client 檢查閃電的Index陣列
	List<int> m_nFeverSymbolIndexAry = new List<int>();
	
	// Fever轉回來前已有的閃電陣列 
	List<int> m_nLastSymbolIndexAry = new List<int>();
	
	// 網路模式閃電的類型陣列
	List<int> m_nFeverSymbolTypeAry = new List<int>();
	
	List<G32_FeverSymbol> m_feverSymbols = new List<G32_FeverSymbol>();

	int[] m_nShowLineIDAry;
	int[,] m_nShowBingoAry;

    /// <summary>
    /// Respins left. It stays -1 until the host or the server sets it.
    /// </summary>
    int m_nRespin = -1;
    double m_dWin = 0;				//贏分
	double m_dTotalWin = 0;
	float m_fLineBet = 0;			//押注
	
	bool m_bIsFireOn = false;
	/// <summary>
	/// Set by the first SPIN. SHOWLINE pays lines only after a respin has happened and none remain.
	/// </summary>
	bool m_bIsRespin = false;
    bool m_bIsFever; 
	bool m_bIsFreeMode;
	
	public override bool IsEnding
    {
        get
        {
            return _bIsEnding;
        }
    }
    /// <summary>
    /// Always true, because the field is never reassigned in this class.
    /// </summary>
    public override bool IsClientCheckFever
    {
        get
        {
            return m_bIsClientCheckFever;
        }
    }
    /// <summary>
    /// Sizes the two lock arrays. m_nLockWheelAry counts every _FeverSymbolAry slot, nulls
    /// included. m_nLockFrameAry counts only the non-null slots.
    /// </summary>
    void Awake()
    {
		_Host.OnShowStopWheelEffectEvent += ReceiveShowStopWheelEffectEvent;
		m_bIsNetMode = GameManager.m_bIsNetworkMode;
		
		foreach(GameObject feverFrame in _LockFrames) {
			feverFrame.SetActive(false);	
		}
		
		int _n = 0;
		int _m = 0;
		
		foreach(GameObject feverSymbol in _FeverSymbolAry) {
			if(feverSymbol != null) {
				m_feverSymbols.Add(feverSymbol.GetComponent<G32_FeverSymbol>());
				_m++;
			}
			
			_n++;
		}
		
		
		m_nLockWheelAry = new int[_n];
		m_nLockFrameAry = new int[_m];
		
		// GameReset must run after m_nLockFrameAry exists, because it fills that array with -1.
		GameReset();
		
		OpenTourSubWinObj(false);
    }

    void OnDestroy() {
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
		_Host.OnShowStopWheelEffectEvent -= ReceiveShowStopWheelEffectEvent;
    }
    #region Update
    void Update() {

        // Plays the intro once, shown with two respins, after the base game reports a fever and
        // m_fBeginDelay has passed. Clearing the flag stops it from repeating.
        if (m_bIsFever && m_BeginTimer.IsAbove(m_fBeginDelay)) {
            FeverBeginEffect(2);
            m_bIsFever = false;
        }
        GameProcess(m_FeverState);
        
    }
    #endregion
	
	/// <summary>
	/// Handles the base game's reel-stop event. It reads game_state.is_fever and, when reels are
	/// present, presets the first reel's lock frames and starts the 2.5 s intro delay.
	/// </summary>
	private void ReceiveShowStopWheelEffectEvent(IDictionary dataDic) {
		_Host.EventCounterMinus();
		
		IDictionary _gameStateDic = (IDictionary)dataDic["game_state"];
		m_bIsFever = Convert.ToBoolean(_gameStateDic["is_fever"]);

        if (m_bIsFever && dataDic.Contains("spin_reels"))
        {
            IDictionary _wheelDic = (IDictionary)dataDic["spin_reels"];
            if (_wheelDic != null) {
				CheckHaveFever(_wheelDic);
				m_fBeginDelay = 2.5f;
				m_BeginTimer.Reset();
			}
        }
	}
	
	#region GameProcess
	/// <summary>
	/// Only the states listed here do work per frame. All others either did their work on entry or
	/// are idle, as NONE is after END.
	/// </summary>
	void GameProcess(FeverState nState) {
        switch (nState) {
            case FeverState.INIT:
                _bIsEnding = false;
                SwitchState(FeverState.COMMENT);
				break;
				
			// Waits for every reel to stop before the FIRE and LOCK sweep begins.
			case FeverState.STOP:
				if(!_WheelManager.IsAllStop()) { return; }
				
				Delay(1.0F, FeverState.FIRE);
				break;
				
			case FeverState.SUSPEND:
				break;
				
			// Resets the timer after switching, so the next Delay starts from zero.
			case FeverState.DELAY:
				if(m_timer.IsAbove(m_fDelayTime)) {
					SwitchState(m_NextState);
					m_timer.Reset();
				}
				break;				
				
        }
	}
	
	#endregion

	#region SwitchState
	void SwitchState(FeverState nState) {
		SwitchState(nState, true);
	}
	
	/// <summary>
	/// The state is set first, so the cases below that call SwitchState or Delay again overwrite
	/// it.
	/// </summary>
	void SwitchState(FeverState nState, bool bSyncBGM)
    {
		if(bSyncBGM) {
			
		}
		
		SetFeverState(nState);
		
        switch (nState)
        {
			case FeverState.COMMENT:
			// Offline client play fixes two respins and reads lock frames from the host buffer.
			// Other paths use the server lock array.
			if(m_bIsClientCheckFever && !m_bIsNetMode) {
				m_nRespin = 2;
				GetLockData(m_nResultAry);
			}
			else {
				GetLockData(m_nLockWheelAry);
			}
			
			if(m_bIsFreeMode) {
				StartFreeGameMode();
			}
			
			// If the respin counter is not yet shown, FeverBeginEffect shows it and animates reel
			// 0. That advances m_nCheckWheelID, so FIRE then starts at reel 1.
			if(!_RespinObj.IsEnable) {	
				FeverBeginEffect(m_nRespin);
			}
			
			
		    SwitchState(FeverState.FIRE);
		            break;
				
			// m_bIsFireOn is set by SHOWFEVER, so the respin count and fire music refresh once per
			// sweep.
			case FeverState.FIRE:
				if(m_bIsFireOn){
					_RespinObj.ChangeNumber(m_nRespin);
					_BgmManager.PlayBgm("Fever_FireBall");
					m_bIsFireOn = false;
				}
				PlayFireEffects(m_nCheckWheelID);
				Delay(_FireFreq, FeverState.LOCK);
				break;
				
			case FeverState.LOCK:
				PlayLockFireFrame(m_nCheckWheelID, m_nLockFrameAry);
			
				// m_nCheckWheelID has already been advanced. After reel 4 it reads 5, so the sweep
				// ends and goes to SHOWFEVER.
				if(m_nCheckWheelID < 5) {
					Delay(_LockFreq, FeverState.FIRE);
				}
				else {
					Delay(1.0F, FeverState.SHOWFEVER);
				}
				
				break;
				
			case FeverState.SPIN:
				_WheelManager.SpinAll(
					WheelManager.SpinSpeed.Fast, 
					WheelNew.RotateDirection.Down);
				
				m_bIsRespin = true;
				
				// Network play asks the server for the next result and suspends. The reply
				// schedules STOP. Offline play spends a respin and builds the result locally.
				if(m_bIsNetMode) {
					FeverSendNextLevel(0);
					
					SetFeverState(FeverState.SUSPEND);
				}
				else {					
					m_nRespin--;
					FakeServerSendNextLevel(); 
					
					Delay(1.0F, FeverState.STOP);
				}
				
				break;
				
			// Lock frames are recomputed from the new result while GameProcess waits for the reels
			// to stop.
			case FeverState.STOP:
				_WheelManager.StopAll(m_nResultAry, WheelManager.StopMode.Fast, false);
				GetLockData(m_nResultAry);
				break;
				
			// Offline play derives lock values from the result and redraws cells locked earlier.
			// LockFeverSymbol then records new locks. If the count is unchanged, nothing new is
			// shown and the wait is short.
			case FeverState.SHOWFEVER:
				m_nCheckWheelID = 0;
				m_bIsFireOn = true;
				
				if(!m_bIsNetMode) {
					m_nLockWheelAry = SetLockSymbolAry(m_nResultAry);
					ChangesToFeverSymbol();
				}

				LockFeverSymbol(m_nLockWheelAry);
				
				if(m_nLastSymbolIndexAry.Count == m_nFeverSymbolIndexAry.Count) {
					Delay(0.1F, FeverState.SHOWLINE);
				}
				else {
					Delay(2.0F, FeverState.SHOWLINE);
					ShowFeverSymbol();
				}
				break;
			
			case FeverState.SHOWLINE:
				// Lines are paid only on the final respin. Earlier passes just pause before
				// RESULT.
				if(m_nBingoLin != null && m_bIsRespin && m_nRespin <= 0)
				{
					// Network play takes line IDs and the hit matrix from server data. Offline
					// play computes them, adds the win to m_dTotalWin and picks the showing lines.
					if(m_bIsNetMode) {
						m_nShowLineIDAry = m_nBingoLin[0] as int[];
						m_nShowBingoAry = m_nBingoLin[1] as int[, ];
					}
					else {
						m_nBingoLin = GetBingoAndWinNum(m_nResultAry);
						
						m_dWin = (m_nBingoLin[2] == null) ? 0 : (double)m_nBingoLin[2];
						m_dTotalWin += m_dWin;
						
						m_nShowBingoAry = m_nBingoLin[1] as int[, ];
						m_nShowLineIDAry = GetLineShowArray((int)m_nBingoLin[0], m_nShowBingoAry);
					}
					
					SetBingoLineArray(m_nShowLineIDAry, m_nShowBingoAry);

					SetWinNum(m_dTotalWin);
					ShowBingoAndWinNum(m_dTotalWin);
					
					Delay(3.0F, FeverState.RESULT);
				}
				else
				{
					Delay(0.5F, FeverState.RESULT);
				}
				
				
				break;
				
			// The result is cleared here, so SHOWLINE must run SetBingoLineArray before RESULT.
			case FeverState.RESULT:
				StopShowBingo();
				m_nResultAry = null;
			
				if(m_nRespin > 0) {
					SwitchState(FeverState.SPIN);
				}
				else {
					ChangesToFeverSymbol();
					_BgmManager.StopBgm("FeverGameBgm");
					
					SwitchState(FeverState.END);
				}
				
				break;
				
			// Resets round flags and the total win. After this the machine idles in NONE, and the
			// network handler is detached until EnterFeverGame attaches it again.
			case FeverState.END:
				HideFeverSymbol();
				
				_bIsEnding = true;
				m_bIsRespin = false;
				m_bIsFireOn = false;
				m_dTotalWin = 0;
				_Background.IsShocking = false;	
				_Background.Reset();
				
	
				SwitchState(FeverState.NONE);
				
				m_nResultAry = null;

                
                NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
				break;
				
			// Redraws the reels from the recovered result and rebuilds frames from the recovered
			// lock array. The sweep then starts two seconds later.
			case FeverState.RECOVERY:
				
				if(m_bIsFreeMode) {
					StartFreeGameMode();
				}
				
				m_WheelControl.ChangeWheelSymbol(m_nResultAry, 5, 6);
				
				m_nResultAry = null;
				
				GetLockData(m_nLockWheelAry);
				
				FeverBeginEffect(m_nRespin);
				
				Delay(2.0F, FeverState.FIRE);
				break;
        }
    }
    #endregion

    #region SetFeverState
    void SetFeverState(FeverState nState) {
        m_FeverState = nState;
    }
    #endregion
	
	/// <summary>
	/// Schedules nNextState after fTime seconds by entering DELAY, without BGM sync.
	/// </summary>
	void Delay(float fTime, FeverState nNextState) {
        m_NextState = nNextState;
		m_fDelayTime = fTime;
		m_timer.Reset();
		SwitchState(FeverState.DELAY, false);
	}
	
	/// <summary>
	/// Clears per-round lists and line data, and marks every lock frame -1. m_nLockWheelAry is left
	/// as is.
	/// </summary>
	void GameReset() {
		m_nCheckWheelID = 0;
		
        if (m_nFeverSymbolIndexAry != null)
        {
			m_nFeverSymbolIndexAry.Clear();
		}
		
		if (m_nFeverSymbolTypeAry != null)
        {
			m_nFeverSymbolTypeAry.Clear();
		}

        if (m_nLastSymbolIndexAry != null)
        {
			m_nLastSymbolIndexAry.Clear();
		}
        if (m_nBingoLin != null)
        {
			m_nBingoLin.Clear();
		}
		
		m_nShowBingoAry = null;
		m_nShowLineIDAry = null;
		
		for(int i = 0; i < m_nLockFrameAry.Length; i++) {
			m_nLockFrameAry[i] = -1;	
		} 
	}
	
	/// <summary>
	/// Shakes the background, shows the respin counter and animates the current reel, which
	/// advances m_nCheckWheelID. It then stops other sounds and starts the fever music.
	/// </summary>
	void FeverBeginEffect(int nRespin) {
		_Background.IsShocking = true;
		_RespinObj.Display(true, nRespin);
		_BgmManager.PlayBgm("Fever_FireBall");
		
		PlayFireEffects(m_nCheckWheelID);
		PlayLockFireFrame(m_nCheckWheelID, m_nLockFrameAry);
		
		MainGameAudioManager.Instance.StopAllSound();
		_BgmManager.PlayBgm("FeverGameBgm");
	}
	
	void PlayFireEffects(int nWheel) {
		_FireAnime[nWheel].Play();	
		if(GameManager.Instance.m_bIsSoundOn) {
			_FireAnime[nWheel].GetComponent<AudioSource>().Play();	
		}
	}
	
	void ShowFeverSymbol() {
		ShowFeverSymbol(true, 0);	
	}
	
	/// <summary>
	/// Shows only entries added since the last call. Each one shown is appended to
	/// m_nLastSymbolIndexAry. For example, if 3 were shown and 5 are recorded, items 3 and 4 are
	/// shown. bIsBegin false also jumps each timeline to nBeginFrame.
	/// </summary>
	void ShowFeverSymbol(bool bIsBegin, int nBeginFrame) {
		if(m_nLockWheelAry == null || m_nLockWheelAry.Length <= 0) { return; }
		
		if(m_nFeverSymbolIndexAry.Count == m_nLastSymbolIndexAry.Count) { return; }
		
		for(int i = m_nLastSymbolIndexAry.Count; i < m_nFeverSymbolIndexAry.Count; i++) {
			try {
				int _nSymbolIndex = m_nFeverSymbolIndexAry[i];
				_FeverSymbolAry[_nSymbolIndex].GetComponent<G32_FeverSymbol>().SymbolType = m_nFeverSymbolTypeAry[i];
				_FeverSymbolAry[_nSymbolIndex].SetActive(true);
				
				m_nLastSymbolIndexAry.Add(m_nFeverSymbolIndexAry[i]);
				
				if(!bIsBegin) {
					_FeverSymbolAry[_nSymbolIndex].GetComponent<UITimeLine>().GotoAndPlayFrame(nBeginFrame);
				}
			}
			catch(Exception ex) {
				Debug.Log(ex.Message + "Fever wild index: " + m_nFeverSymbolIndexAry[i], Debug.PrintLevel.all);
			}
		}
	}
	
	void HideFeverSymbol() {
		foreach(GameObject feverSymbol in _FeverSymbolAry) {
			if(feverSymbol != null) {
				feverSymbol.SetActive(false);
			}
		}
		foreach(GameObject FeverFrame in _LockFrames) {
			FeverFrame.SetActive(false);
		}
	}
	
	/// <summary>
	/// Frame IDs for a reel are reel * 4 plus 0 to 3, so reel 2 uses frames 8 to 11. Cells with -1
	/// stay hidden. Every call advances m_nCheckWheelID.
	/// </summary>
	void PlayLockFireFrame(int nWheel, int[] nLockAry) {
		int _nFireFrameID;
		
		for(int i = 0; i < cons_nCheckIndexLength; i++) {
			_nFireFrameID = nWheel * cons_nCheckIndexLength + i;
			
			int _nFrameType = nLockAry[_nFireFrameID];
			if(_nFrameType >= 0) {
				_LockFrames[_nFireFrameID].SetActive(true);
				_LockFrames[_nFireFrameID].GetComponent<G32_FireFrame>().SetFireFrame(_nFrameType);
			}
		}
		
		m_nCheckWheelID++;
	}
	
	/// <summary>
	/// Walks rows 1 to 4 of each reel. The frame ID grows by one per cell, so reel 1 row 1 (flat
	/// index 7) maps to frame 4. Only matching cells are written, and the rest keep their earlier
	/// value.
	/// </summary>
	void GetLockData(int[] nResultAry) {
		int _nFrameID = 0;
		int _nSymbolIndex = 0;
		
		for(int i = 0; i < cons_nWheelLength ; i++) {
			for(int j = 1; j < cons_nCheckIndexLength + 1; j++) {
				_nSymbolIndex = i * cons_nSymbolLength + j ;
			
				if(nResultAry[_nSymbolIndex] == _FeverSymbolID || nResultAry[_nSymbolIndex] == _WIldSymbilID) {
					m_nLockFrameAry[_nFrameID] = CheckLockFrameStyle(nResultAry[_nSymbolIndex - 1], nResultAry[_nSymbolIndex + 1], j);
				}
				
				_nFrameID++;
			}
		}
	}
	
	/// <summary>
	/// Frame style for a locked cell: 3 when alone, 1 when the previous cell also matches, 2 when
	/// the next matches, 0 when both do. Row 1 ignores its row-0 neighbour and row 4 ignores row 5.
	/// For example, row 2 with row 1 matching and row 3 matching gives 1, then 0.
	/// </summary>
	int CheckLockFrameStyle(int nLast, int nNext, int nIndex) {
		int _nFrameType = 3;
		
		switch(nIndex) {
			case 1:
				if(nNext == _FeverSymbolID || nNext == _WIldSymbilID) {
					_nFrameType = 2;
				}
				break;
				
			case cons_nCheckIndexLength:
				if(nLast == _FeverSymbolID || nLast == _WIldSymbilID) {
					_nFrameType = 1;
				}
				break;
				
			default:
				if(nLast == _FeverSymbolID || nLast == _WIldSymbilID ) {
					_nFrameType = 1;
				}
				if(nNext == _FeverSymbolID || nNext == _WIldSymbilID) {
					_nFrameType = (_nFrameType == 1) ? 0 : 2;
				}
				break;
		}
		return _nFrameType;
	}
	
	void ShowLockSymbol() {
		
	}
	
	/// <summary>
	/// Sends the result, in free-game row order, to the free game, then clears the flag so it plays
	/// once.
	/// </summary>
	void StartFreeGameMode() {
        _FreeGame.PlayPerform(ChangeToFreeData(m_nResultAry));
		m_bIsFreeMode = false;
	}
		
	#region OtherFunc
	
	void StopShowBingo() {	//關閉線獎圖示
		SetWinNum(m_dTotalWin);
		m_AwardControl.StopAwardDisplaySequence();  //隱藏線形賠率
	}
	
	/// <summary>
	/// In tournament mode GameData.WinNum is not written, but the award display still refreshes.
	/// </summary>
	void SetWinNum(double dMoney) {		//顯示贏分
		if(GameData.Instance.IsTournament) {
		}
		else {
			GameData.Instance.WinNum = dMoney;
		}

		m_AwardControl.UpdateWinNumbers();
	}
			
	/// <summary>
	/// Negative amounts are ignored. Otherwise the award sequence starts once, without looping,
	/// scatter frames or line frames.
	/// </summary>
	void ShowBingoAndWinNum(double dWinNum) {
        if (dWinNum < 0) return;
        m_AwardControl.loopShowAward = false;
        m_AwardControl.showScatterFrames = false;
        m_AwardControl.showLineAwardFrames = false;
        m_AwardControl.StartAwardDisplaySequence(); //顯示線形賠率
	}
	
	/// <summary>
	/// GameData returns the dictionary that SHOWLINE reads with keys 0, 1 and 2.
	/// </summary>
	Dictionary<int, object> GetBingoAndWinNum(int[] nResultAry) {
		return GameData.Instance.GetBingoLineData(
			nResultAry, 
			_FeverSymbolID, 
			cons_nWheelLength, 
			cons_nSymbolLength);
	}
	
	Symbol.Infomation GetSymbolInfo(int nID) {
		Symbol.Types _Type = _Host.GetSymbolType(nID);
		Symbol.Infomation _slotInfo = new Symbol.Infomation(_Type, GameData.Instance.convertToSymbolIndex(nID));
		return _slotInfo;
	}
	
	/// <summary>
	/// Redraws each recorded cell whose lock value is 1 or 10 with its recorded symbol. Flat index
	/// 20 splits into reel 3, row 2. A failure on one cell is logged, and the loop moves on.
	/// </summary>
	void ChangesToFeverSymbol() {		
		for (int i = 0; i < m_nFeverSymbolIndexAry.Count; i++)	//改變轉輪圖檔(閃電→成功出現的符號
		{
			try {
				int _nSymbolIndex = m_nFeverSymbolIndexAry[i];
				
				if(m_nLockWheelAry[_nSymbolIndex] == 1 || m_nLockWheelAry[_nSymbolIndex] == 10) {
					int _nWheel = _nSymbolIndex / cons_nSymbolLength;
					int _nSymbol = _nSymbolIndex - _nWheel * cons_nSymbolLength;

					_WheelManager.ChangeSymbolForSingle(GetSymbolInfo(m_nFeverSymbolTypeAry[i]), _nSymbol, _nWheel);
				}
			}
			catch(Exception ex) {
				Debug.Log(ex.Message + ": SymbolIndex " + m_nFeverSymbolIndexAry[i], Debug.PrintLevel.all);
			}
		}
	}
	
	/// <summary>
	/// Writes recorded locked symbols into the given array itself and returns that same array.
	/// Locks therefore carry into each offline respin.
	/// </summary>
	int[] ChangeResultByFeverData(int[] nResultData) {
		int[] _nAry = nResultData;
		
		for(int i = 0 ; i < m_nFeverSymbolIndexAry.Count; i++) {
			_nAry[m_nFeverSymbolIndexAry[i]] = m_nFeverSymbolTypeAry[i];
		}
		
		return _nAry;
	}
	
	/// <summary>
	/// Only the values 1 and 10 are kept. Every other cell becomes -1.
	/// </summary>
	int[] SetLockSymbolAry(int[] nResultData) {
		int[] _nLockAry = new int[nResultData.Length];
		
		for(int i = 0; i < nResultData.Length; i++) {
			if(nResultData[i] == 1 || nResultData[i] == 10) {
				_nLockAry[i] = nResultData[i];
			}
			else {
				_nLockAry[i] = -1;
			}
		}
		
		return _nLockAry;
	}
	
	/// <summary>
	/// Records new locked cells in rows 1 to 4. The Contains check prevents duplicates, so the
	/// index and type lists stay parallel and grow across respins.
	/// </summary>
	void LockFeverSymbol(int[] nLockAry) {
		if(m_nLockWheelAry == null || m_nLockWheelAry.Length <= 0) { return; }
		
		for(int i = 0; i < cons_nWheelLength; i++) {
			for(int j = 1; j < cons_nCheckIndexLength + 1; j++) {
				try {
					int _nSymbolIndex = i * cons_nSymbolLength + j ;
					
					if(!m_nFeverSymbolIndexAry.Contains(_nSymbolIndex)) {
						if(nLockAry[_nSymbolIndex] == 1 || nLockAry[_nSymbolIndex] == 10) {
							m_nFeverSymbolIndexAry.Add(_nSymbolIndex);
							m_nFeverSymbolTypeAry.Add(nLockAry[_nSymbolIndex]);
						}
					}

				}
				catch(Exception ex) {
					Debug.LogError(ex.Message + " _Wheel: " + i + " , _SymbolIndex: " + j);
				}
			}
		}
		
	}
	#endregion
	
	/// <summary>
	/// Only flat indices 1 to 4, the first reel's scanned rows, are counted. Wild symbols do not
	/// count.
	/// </summary>
	public override bool CheckClientHaveFever(int[] nResultAry)
    {
        int _nFeverSymbolCount = 0;
        int _nFeverCheckCount = cons_nFeverSuffice;
		
        for (int j = 1; j <= _nFeverCheckCount; j++)
        {
            int _nSymbolIndex = j; 
            if (nResultAry[_nSymbolIndex] == _FeverSymbolID)
            {
                _nFeverSymbolCount++;
            }
        }

        if (_nFeverSymbolCount >= _nFeverCheckCount)
        {
            return true;
        }
        return false;
    }
	
	/// <summary>
	/// Reads reel "0" as sent, with no row reversal, and writes frames 0 to 3 the way GetLockData
	/// does for reel 0.
	/// </summary>
	private void CheckHaveFever(IDictionary dataDic) {
		IList _lWheelSymbolList = (IList)dataDic["0"];
		int[] _nResultAry = new int[cons_nSymbolLength];	//cons_nSymbolLength = 6
		
		for(int _m = 0; _m < _lWheelSymbolList.Count; _m++) {
			_nResultAry[_m] = Convert.ToInt16(_lWheelSymbolList[_m]);
		}

		int _nLockCountAry = 0;
		int _nLockIndex;
		
		for(int _j = 1; _j < 5; _j++) {
			_nLockIndex = _j;
			
			if(_nResultAry[_nLockIndex] == _FeverSymbolID || _nResultAry[_nLockIndex] == _WIldSymbilID) {
				m_nLockFrameAry[_nLockCountAry] = 
					CheckLockFrameStyle(
						_nResultAry[_nLockIndex - 1], 
						_nResultAry[_nLockIndex + 1], 
						_j);
			}
			
			_nLockCountAry++;
		}
	}
	
	/// <summary>
	/// Returns a new fixed 30-entry layout on every call.
	/// </summary>
	public override int[] GetClientAssignFeverData()
    {
		int[] _nReturnAry = new int[]{11,10,10,10,10,12,11,10,12,11,10,17,14,12,13,17,11,12,18,13,10,10,12,14,1,17,17,15,1,15};
        return _nReturnAry;
    }
	
	/// <summary>
	/// Reverses the rows within each reel: out[reel * 6 + k] = in[reel * 6 + 5 - k], so input index
	/// 5 lands at 0.
	/// </summary>
	int[] FixWheelData(int[] nResultAry) {
		int[] _nAry = new int[nResultAry.Length];
		
		int _nOrderCount = 0;
		
		for(int i = 0; i < cons_nWheelLength; i++) {
			for(int j = cons_nSymbolLength - 1; j >= 0; j--) {
				int _nSymbolIndex = i * cons_nSymbolLength + j;
				_nAry[_nOrderCount] = nResultAry[_nSymbolIndex];
				_nOrderCount++;
			}
		}
		
		return _nAry;
	}
	
	/// <summary>
	/// Takes award lines in order whose first column hit is not -1, up to showCount of them, and
	/// sets each one's frame flags from its hit row. Unfilled slots stay 0.
	/// </summary>
	int[] GetLineShowArray(int showCount, int[, ] checkAry) {
		int[] _nLinAry = new int[showCount];
		int _nCount = 0;

		for(int i = 0; i < m_AwardControl.Lines.Length; i++) {
			if(checkAry[i, 0] != -1 && _nCount < showCount) {
				_nLinAry[_nCount] = i;
				_nCount++;
				
				bool[] _bFrameAry = m_AwardControl.GetAwardFrameMatchList(i);
				
				if(_bFrameAry != null) {
					for(int j = 0; j < _bFrameAry.Length; j++) {
						if(checkAry[i, j] != -1) {
							_bFrameAry[j] = true;
						}
						else {
							_bFrameAry[j] = false;
						}
					}
				}
			}
		}
		return _nLinAry;
	}

	/// <summary>
	/// Transposes the flat result to [row, reel]. Index 13 goes to row 1, reel 2. It needs
	/// m_nResultAry to be non-null.
	/// </summary>
	void SetBingoLineArray(int[] nShowLineAry, int[, ] nCheckAry) {
		m_AwardControl.AwardLineIDAry = nShowLineAry;
		
		int[, ] _nWheelSymbolAry = new int[cons_nSymbolLength, cons_nWheelLength];
		
		for(int i = 0; i < m_nResultAry.Length; i++) {
			int _nWheel = i / cons_nSymbolLength;
			int _nSymbol = i % cons_nSymbolLength;
			_nWheelSymbolAry[_nSymbol, _nWheel] = m_nResultAry[i];
		}
		
		m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID(nShowLineAry, _nWheelSymbolAry, nCheckAry, null, null, cons_nWheelLength);
	}	
	
	/// <summary>
	/// Offline next result: stop reels from GameData with every recorded lock written in.
	/// </summary>
	void FakeServerSendNextLevel(){
		m_nResultAry = GameData.Instance.getStopReelSymbol();
		m_nResultAry = ChangeResultByFeverData(m_nResultAry);
    }
	
	#region 通訊機制

    /// <summary>
    /// Attaches the network handler that END and OnDestroy detach. Network play with data recovers.
    /// Without data it requests the first level (-1) and suspends. Offline play starts from the
    /// host's buffer.
    /// </summary>
    public override void EnterFeverGame(IDictionary dataDic) {
		_bIsEnding = false;

        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += ReceiveFeverNextLevelDelegate;

		GameReset();
		
		if(m_bIsNetMode) {
			if(dataDic != null && dataDic.Count > 0) {
				RecoverGame(dataDic);
				SwitchState(FeverState.RECOVERY);
			}
			else {
				FeverSendNextLevel(-1);
				
				SwitchState(FeverState.SUSPEND);
			}
		}
		else {
			m_nResultAry = _Host.GetDataBufferAry();
			SwitchState(FeverState.INIT);
		}
	}
	
	void OpenTourSubWinObj(bool bEnable) {
		if(TourSceneManager.Instance != null) {
			TourSceneManager.Instance.OpenTourSubWinObj(bEnable);
		}
	}

	void SetTourSubWinScore(double dScore) {
		if(TourSceneManager.Instance != null) {
			TourSceneManager.Instance.SetTourSubWinScore(dScore);
		}
	}
	
	void SetTourSubWinScoreToZero() {
		if(TourSceneManager.Instance != null) {
			TourSceneManager.Instance.SetTourSubWinScoreToZero();
		}
	}

    /// <summary>
    /// Applies server data. The INIT kind starts the round after 1.5 s, and other kinds go to STOP
    /// after 1 s. A missing fever_map only logs an error, so the state is left unchanged.
    /// </summary>
    void ReceiveFeverNextLevelDelegate(object sender, EventArgs e)
    {
		NetworkConnt.ReceiveFeverNextLevelArgs _args = (e as NetworkConnt.ReceiveFeverNextLevelArgs);

        IList _dataList = (IList)_args.m_FeverData["fever_map"];
        if (_dataList != null) {
            
            int _nKind = Convert.ToInt16(_args.m_FeverData["fever_id"]);
			
            GetServerDataByKind(_nKind, _dataList);
            Debug.Log("iFeverID == " + iFeverID, Debug.PrintLevel.all);
			if(_nKind == (int)FeverDataKind.INIT) {
				Delay(1.5f, FeverState.INIT);
			}
			else {
				Delay(1.0f, FeverState.STOP);
			}

        }
        else {
            Debug.LogError("FeverData error");
        }
	}
	
	/// <summary>
	/// An empty map only logs. EnterFeverGame still switches to RECOVERY.
	/// </summary>
	void RecoverGame(IDictionary dicData) {
		IList _dataList = (IList)dicData["fever_map"];
		
		if(_dataList == null || _dataList.Count <= 0) {
			Debug.Log(" ===== No define recovery data can use!!!! ", Debug.PrintLevel.all);
			return;
		}
		
		SetRecoverData(_dataList);
	}
	
	/// <summary>
	/// LEVEL, RESULT and INIT share SetLevelData. RECOVERY uses SetRecoverData.
	/// </summary>
	void GetServerDataByKind(int nDataKind, IList lData) {
		switch((FeverDataKind)nDataKind) {
			case FeverDataKind.LEVEL:
				SetLevelData(lData);
				break;
				
			case FeverDataKind.RECOVERY:
				SetRecoverData(lData);
				break;
				
			case FeverDataKind.RESULT:
				SetLevelData(lData);
				break;
				
			case FeverDataKind.INIT:
				SetLevelData(lData);
				break;
				
			default:
				Debug.LogError("===[ This FeverDataKind type not define!!! ]===");
				break;
		}
	}
	
	/// <summary>
	/// Unknown keys and WIN are ignored. TOTALWIN overwrites the running total.
	/// </summary>
	void SetLevelData(IList lData) {
		foreach(IDictionary _data in lData) {
			int _nKey = Convert.ToInt32(_data["key"]);
			
			switch((FeverDataKey)_nKey) {
				case FeverDataKey.WHEEL:
					m_nResultAry = GetWheelDataToArray((IList)_data["value"]);
					break;
				
				case FeverDataKey.LOCKED:
					m_nLockWheelAry = GetLockDataToArray((IList)_data["value"]);
					break;
				
				case FeverDataKey.BINGOLINE:
					m_nBingoLin = FeverData.Instance.GetBingoLineArray((IList)_data["value"]);
					break;
				
				case FeverDataKey.TOTALWIN:
					m_dTotalWin = Convert.ToDouble(_data["value"]);
					break;
				
				case FeverDataKey.RESPIN:
					m_nRespin = Convert.ToInt32(_data["value"]);
					break;
				
				case FeverDataKey.FREEMODE:
					m_bIsFreeMode = Convert.ToBoolean(_data["value"]);
					break;
			}
		}
	}
	
	/// <summary>
	/// Restores reels, locks, respins and the free flag only. Lines and total win are not restored
	/// here.
	/// </summary>
	void SetRecoverData(IList lData) {
		foreach(IDictionary _data in lData) {
			int _nKey = Convert.ToInt32(_data["key"]);
			
			switch((FeverDataKey)_nKey) {
				case FeverDataKey.WHEEL:
					m_nResultAry = GetWheelDataToArray((IList)_data["value"]);
					break;
				
				case FeverDataKey.LOCKED:
					m_nLockWheelAry = GetLockDataToArray((IList)_data["value"]);
					break;
				
				case FeverDataKey.RESPIN:
					m_nRespin = Convert.ToInt32(_data["value"]);
					break;

				case FeverDataKey.FREEMODE:
					m_bIsFreeMode = Convert.ToBoolean(_data["value"]);
					break;
			}
		}
	}
	
	/// <summary>
	/// Expects five lists, one per reel, and reverses each one. Server row 5 lands at slot 0, so a
	/// reel list a to f fills slots 6 to 11 as f, e, d, c, b, a.
	/// </summary>
	int[] GetWheelDataToArray(IList lWheelData) {
		if(lWheelData == null || lWheelData.Count <= 0) {
			Debug.Log("======= No wheel symbol data !!!! =========", Debug.PrintLevel.all);
			return null;			
		}
		else {
			//轉軸共:5 * 符號數量:6
			int[] _nAry = new int[30];
			int _nOrderCount = 0;
			
			
			for(int i = 0; i < cons_nWheelLength; i++) {
				IList _lWheelData = (IList)lWheelData[i];
				
				for(int j = cons_nSymbolLength - 1; j >= 0; j--) {
					_nAry[_nOrderCount] = Convert.ToInt16(_lWheelData[j]);
					_nOrderCount++;
				}
			}
			
			return _nAry;
		}
	}
	
	/// <summary>
	/// Same reel-by-reel reversal as GetWheelDataToArray, applied to lock values.
	/// </summary>
	int[] GetLockDataToArray(IList lWheelData) {
		if(lWheelData == null || lWheelData.Count <= 0) {
			Debug.LogError("======= No Lock Data!!!! =========");
			return null;
		}
		
		int _nOrderCount = 0;
		int[] _nAry = new int[30];

		for(int i = 0; i < cons_nWheelLength; i++) {
			IList _lWheelData = (IList)lWheelData[i];

			for(int j = cons_nSymbolLength - 1; j >= 0; j--) {
				_nAry[_nOrderCount] = Convert.ToInt16(_lWheelData[j]);
				_nOrderCount++;
			}
		}
		return _nAry;
	}
	#endregion	
	
	#region Test!
	/// <summary>
	/// Reverses the rows of each reel, as FixWheelData does, into a new 30-entry array. It returns
	/// null for empty input.
	/// </summary>
	int[] ChangeToFreeData(int[] nResult) {
		if(nResult == null || nResult.Length <= 0)
		{
			Debug.Log("======= No wheel symbol data !!!! =========", Debug.PrintLevel.all);
			return null;			
		}
		else
		{
			int[] _nAry = new int[30];

			int _nOrderCount = 0;
			
			for(int i = 0; i < cons_nWheelLength; i++) {				
				for(int j = cons_nSymbolLength - 1; j >= 0; j--) {
					int _SymbolID = i * cons_nSymbolLength + j ;

					_nAry[_nOrderCount] = nResult[_SymbolID];
					_nOrderCount++;
				}
			}
			
			return _nAry;
		}
	}
	#endregion
}
