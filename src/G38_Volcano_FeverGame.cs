/*
 * Runs a five-wheel free-spin bonus round as a state machine driven by server replies.
 * EnterFeverGame subscribes to network, effect and wheel pre-win events, then resumes from saved
 * data or requests the first level. Each reply is parsed by SetLevelData into shared fields such
 * as spin counts, the result array, locked wilds and win lines. SwitchState then walks SPIN,
 * SPINNING, STOP, STOPPING, SHOWLINE, SHOW_AWARD and FEVERAGAIN to RESULT, which either requests
 * the next level and suspends or shows the result and ends. Locked wilds persist across spins as
 * 20 overlay objects, one per visible cell, animated in step by FixedUpdate.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
public class G38_Volcano_FeverGame: FeverGameBasePlus
{
	private enum GameState
	{
		NONE = -1,
		INIT = 0,
		SET_FEVER_DATA = 1,
		SPIN = 2,
		SPINNING = 3,
		CHANGE_ORIGIN_WHEEL = 4,
		STOP = 5,
		STOPPING = 6,
		SHOWFEVER = 7,
		SHOWLINE = 8,
		FEVERAGAIN = 9,
		PLAY_FEVER_AGAIN_AND_WAIT_TOUCH = 10,
		SHOW_AWARD = 11,
		RESULT = 12,
		SHOW_FEVER_RESULT = 13,
		END = 14,
		SUSPEND = 200,
	}
	private enum FeverDataKey
	{
		NONE                        = -1,
		SPINING_SPIN                = 0,
		FREE_SPIN                 	= 1,
		TOTALWIN                    = 6,
		WHEEL_RESULT                = 3,
		WILD_LOCK                 	= 4,
		LINEWIN_INFO                = 2,
		LINE_BET               		= 7, 
		BET_LINE_COUNT				= 8,
		PRE_WIN						= 9,
		FEVER_AGAIN					= 10,	//fake wheel 假轉輪
		SPINING_SPIN_WIN			= 5,
		SHOW_AWARD					= 12,
		FAKE_WHEEL					= 99,
	};
	private enum FeverDataKind
	{
		NONE    = -1,
		LEVEL   = 2,
		RECOVER = 3,
		RESULT  = 4,
		INIT_FEVER = 5
	};
	/// <summary>
	/// Lock flags for the 5×6 grid, indexed wheel*6+row as flattened by GetWildWheelDataToArray;
	/// rows 0 and 5 of each wheel are not shown.
	/// </summary>
	private int[] m_iLockWildArray;
	/// <summary>
	/// Per-wheel symbol strips from FAKE_WHEEL with symbol 1 already turned into 4; a wheel missing
	/// from the data keeps a null entry.
	/// </summary>
	private short[][] m_FakeWheelAry;
	private bool m_bFeverAgain;
	/// <summary>
	/// Holds winning line IDs under key 0 and line cells under key 1; ShowLine reads them and then
	/// empties the dictionary.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, object> m_WinLineAry = new System.Collections.Generic.Dictionary<int,object>();
	private System.Collections.Generic.Dictionary<int, object> _nBingoLin=new System.Collections.Generic.Dictionary<int, object>();
	public MainGameHostVer2 m_MainGameHost;

	[Header("Volcano Fever Object")]
	public WheelManager
		m_WheelManager;
	public AudioManager
		m_FeverAudioManager;
	private int m_CurrentSpinCount;

	public GameObject[] m_StickyWild;
	private int m_TotalSpinCount;

	private TweenAlpha m_TweenAlpha;
	private TweenAlpha m_TweenAlphaBackground;
	public GameObject m_FeverBGObj;
	public GameObject FeverResultTable;
	private G38_Volcano_FeverGame_ResultTable FeverGameResultTable;
	private int m_iBetLineCount;
	private float m_fLineBet;
	private bool n_bIsEnding = false;

	private GameData gameData =  GameData.Instance;
	public WildControlParameters m_WildControlParameters=new WildControlParameters();

	/// <summary>
	/// Gate polled by the SPINNING state: spinning continues in 0.5-second steps until a server
	/// reply sets it.
	/// </summary>
	private bool m_bIsReceiveNextLevel=false;
	/// <summary>
	/// One guard per wheel so ShowFever(int) runs once per wheel while STOPPING polls; SHOWLINE
	/// clears them for the next spin.
	/// </summary>
	private bool[] m_WildAnimPlaying=new bool[5];
	private bool m_bAwardShown=false;
	private float m_fShowAward=-1;
	/// <summary>
	/// Five wheels times four visible rows, giving slots 0–19 of m_StickyWild and of the wild flag
	/// arrays.
	/// </summary>
	private int m_iNumOfWilds=20;
	private int m_iVisibleSymbol=4;
	/// <summary>
	/// Set when any wild starts its entry animation, so STOPPING waits 1.5 seconds before the lines
	/// instead of moving on at once.
	/// </summary>
	private bool m_bShowFeverFlag=false;
	private bool m_bIsClientCheckFever=true;

	public override bool IsEnding
	{
		get { return n_bIsEnding; }
	}
	public override bool IsClientCheckFever
	{
		get { return m_bIsClientCheckFever; }
	}
	public override void EnterFeverGame(System.Collections.IDictionary dataDic)
	{
		Debug.Log ("============= Volcano: ENTER_FEVER_GAME ============= ");
		// Handlers are attached before any request goes out so the reply cannot arrive unheard;
		// ClearEvents removes the same three.
		NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += new System.EventHandler(ReceiveFeverNextLevelDelegate);
		EffectManager.FinishPlayEffectEvent += onFinishShareCoupon;
		m_WheelManager.OnReadyToShowEachWheelPreWinEvent += ReadyToShowPreWin;
		if (GameManager.m_bIsNetworkMode == true)
		{
			SwitchState(GameState.INIT);
			Init();
			// With saved data the round resumes from it; otherwise a level is requested and the
			// machine parks in SUSPEND after a second until the reply handler acts.
			if (dataDic != null && dataDic.Count > 0)
			{
				Recovery(dataDic);
			}
			else
			{
				FeverSendNextLevel(-1);
				StartCoroutine(DelaySwitchState(1.0f, GameState.SUSPEND));
			}
		}
		else//Standalone function
		{
		}
		n_bIsEnding = false;
	}

	private void ReceiveFeverNextLevelDelegate(System.Object sender, EventArgs e)
	{
		Debug.Log("ENTER_FEVER_NEXT_LEVEL ReceiveData");
		NetworkConnt.ReceiveFeverNextLevelArgs eventArgs = e as NetworkConnt.ReceiveFeverNextLevelArgs;
		System.Collections.IList feverGameData = (System.Collections.IList)eventArgs.m_FeverData["fever_map"];
		if(feverGameData!=null)
		{
			int dataKind = Convert.ToInt16 (eventArgs.m_FeverData["fever_id"]);
			GetServerDataByKind (dataKind, feverGameData);
			// A reply reporting spin count zero plays nothing: the total win and the bar, showing
			// the full total, are refreshed and the next level is requested at once.
			if (m_CurrentSpinCount == 0)
			{
				m_AwardControl.StopFeverDisplaySequence ();
				m_bIsReceiveNextLevel = false;
				SetWinNum (m_TotalWin, true);
				m_AwardControl.UpdateWinNumbers (false, false);
				SetFreespinBar(true, m_TotalSpinCount);
				FeverSendNextLevel(-1);
			}
			else
			{
				// Order matters: SPIN calls SwitchState(SPINNING) while m_bIsReceiveNextLevel is
				// still false, so a 0.5-second recheck is scheduled; SET_FEVER_DATA then rewrites
				// the results, and setting the flag afterwards lets that recheck move to STOP. The
				// bar is left alone on a fever-again spin.
				SwitchState(GameState.SPIN);
				SwitchState(GameState.SET_FEVER_DATA);
				m_bIsReceiveNextLevel = true;
				if (!m_bFeverAgain)
				{
					SetFreespinBar(true);
				}
			}
		}
		else
		{
			Debug.LogError ("FeverData error");
		}
	}

	private void FixedUpdate()
	{//Must always update to show symbol animiate evenly for all wheels
		// m_iFirstwildLockID is -1 from Init and is only ever set to a visible-row index, which is
		// at least 1, so this runs once any wild has been locked.
		if (m_WildControlParameters.m_iFirstwildLockID >0)
		{
			SetWildSpriteByTime();
		}
	}

	private void SetWildSpriteByTime()
	{
		// One frame clock is shared by every wild and wraps by subtracting the frame total; for
		// example, with 30 total frames, a time of 31.2 becomes 1.2.
		m_WildControlParameters.m_fWildStandardFrameTime += Time.fixedDeltaTime*m_WildControlParameters.m_fSpritePerFrame;
		if (m_WildControlParameters.m_fWildStandardFrameTime > m_WildControlParameters.m_iSpriteTotalFrame)
		{
			m_WildControlParameters.m_fWildStandardFrameTime -= m_WildControlParameters.m_iSpriteTotalFrame;
		}
		for (int i=0; i<m_iNumOfWilds; i++)
		{
			// A wild whose sprite has reached this frame name is flagged as previously shown, and
			// from then on the loop below sets its b-frame on each tick.
			if (m_StickyWild [i].GetComponent<UISprite> ().spriteName == "MG_Symbol_013_a29")
			{
				m_WildControlParameters.m_bPreviousStickyWild[i]=true;
			}
		}
		for (int i=0; i<m_iNumOfWilds; i++)
		{
			if (m_WildControlParameters.m_bPreviousStickyWild [i])
			{
				// Frame names are padded to two digits: a time of 7.4 gives "MG_Symbol_013_b07",
				// and 12.9 gives "MG_Symbol_013_b12".
				if ((int)m_WildControlParameters.m_fWildStandardFrameTime <10)
				{
					m_StickyWild [i].GetComponent<UISprite> ().spriteName = "MG_Symbol_013_b0" + (int)m_WildControlParameters.m_fWildStandardFrameTime;
				}
				else
				{
					m_StickyWild [i].GetComponent<UISprite> ().spriteName = "MG_Symbol_013_b" + (int)m_WildControlParameters.m_fWildStandardFrameTime;
				}
			}
		}
	}


	private void GetServerDataByKind(int nDataKind, System.Collections.IList lData)
	{
		// Every known kind sets the level fields, and only RECOVER also restores the bet settings;
		// unknown kinds log a warning and change nothing.
		switch ((FeverDataKind)nDataKind)
		{
		case FeverDataKind.LEVEL:
			SetLevelData(lData);
			break;
		case FeverDataKind.INIT_FEVER:
			SetLevelData(lData);
			break;
		case FeverDataKind.RESULT:
			SetLevelData(lData);
			break;

		case FeverDataKind.RECOVER:
			SetLevelData(lData);
			SetRecoverData(lData);
			break;

		default:
			Debug.LogWarning ("* This FeverDataKind type not define!!!");
			break;
		}

	}

	private void SetRecoverData(System.Collections.IList lData)
	{
		// Reads only the two bet keys; all other keys in the same list are handled by
		// SetLevelData.
		foreach (System.Collections.IDictionary val in lData)
		{
			int nKey = Convert.ToInt32(val["key"]);
			switch ((FeverDataKey)nKey)
			{
			case FeverDataKey.BET_LINE_COUNT:
				m_iBetLineCount = Convert.ToInt16(val["value"]);
				break;
			case FeverDataKey.LINE_BET:
				m_fLineBet = (float)Convert.ToDouble(val["value"]);
				break;

			}
		}
	}

	private void SetLevelData(System.Collections.IList lData)
	{
		// Entries are applied in list order; a key absent from this reply leaves its field as the
		// last reply set it.
		int nFreeSpin=0;

		foreach (System.Collections.IDictionary val in lData)
		{
			int nKey = Convert.ToInt32(val["key"]);
			switch ((FeverDataKey)nKey)
			{
			case FeverDataKey.SPINING_SPIN:
				m_CurrentSpinCount = Convert.ToInt16(val["value"]);
				break;

			case FeverDataKey.FREE_SPIN:
				nFreeSpin = Convert.ToInt16(val["value"]);
				break;

			case FeverDataKey.TOTALWIN:
				m_TotalWin = Convert.ToDouble(val["value"]);
				break;

			case FeverDataKey.WHEEL_RESULT:
				m_ResultArray = FortunePandaFeverData.Instance.GetWheelDataToArray((IList)val["value"]);
				break;

			case FeverDataKey.WILD_LOCK:
				m_iLockWildArray = GetWildWheelDataToArray((IList)val["value"]);
				// make symbol show sticky wild
				int num = 0;
				for (int i = 0; i < m_iLockWildArray.Length; i++)
				{
					// Example: i=7 (wheel 1, first visible row) is wild slot 4, since indexes 1–4
					// give slots 0–3 and indexes 5 and 6 are skipped.
					if (m_iLockWildArray[i]>0 && i%6 != 0 && i%6 != 5)
					{
						m_WildControlParameters.m_bShowStickyWild[num] = true;
						// Keeps only the first locked cell seen since Init reset the value to -1;
						// that value is what starts FixedUpdate's animation.
						if (m_WildControlParameters.m_iFirstwildLockID < 0) 
						{
							m_WildControlParameters.m_iFirstwildLockID = i;
						}
					}
					// num is advanced after the check, and lock flags in hidden rows are ignored.
					// Wild flags are only set, never cleared, so locked wilds
					// build up over spins.
					if (i%6 != 0 && i%6 !=5)
					{
						 num++;
					}
				}
				break;

			case FeverDataKey.LINEWIN_INFO:
				m_WinLineAry = FortunePandaFeverData.Instance.GetBingoLineArray((IList)val["value"]);
				break;
			case FeverDataKey.PRE_WIN:
				m_PreWinIDArray = GetPreWinArray((IList)val["value"]);
				break;
			case FeverDataKey.FEVER_AGAIN:
				// Consumed by the FEVERAGAIN state, which clears it after use.
				m_bFeverAgain = Convert.ToBoolean(val["value"]);
				break;
			case FeverDataKey.SPINING_SPIN_WIN:
				m_CurrentWin = (float)Convert.ToDouble(val["value"]);
				SetWinType(m_CurrentWin);
				break;
			case FeverDataKey.SHOW_AWARD:
				m_fShowAward = (float)Convert.ToDouble(val["value"]);
				break;
			case FeverDataKey.FAKE_WHEEL:
				// get from reursive data if fake wheel exists
				m_FakeWheelAry = AnalyzeFakeWheelData((IList)val["value"]);
				break;
			}
		}
		// The total is replaced only when a positive free-spin count arrives; the bar call runs
		// first, so its default count is worked out from the previous total.
		if (nFreeSpin > 0)
		{
			SetFreespinBar (true, -1);
			m_TotalSpinCount=nFreeSpin;
		}

	}

	private void SwitchState(GameState nState)
	{
		SwitchState(nState, true);
	}

	private void SwitchState(GameState nState, bool bSyncMusic)
	{
		if (bSyncMusic)
		{
		}
		// Each state does its work and switches either directly or through DelaySwitchState;
		// SPINNING and STOPPING reschedule themselves as polling loops, and SUSPEND waits for a
		// network reply.
		switch (nState)
		{
		case GameState.SET_FEVER_DATA:
			StartCoroutine(SetFakewheel(0.3f));
			ChangeStopWheelWild ();
			break;

		case GameState.SPIN:
			Spin();
			SwitchState(GameState.SPINNING);
			break;

		case GameState.SPINNING:
			Debug.Log ("FeverSpinning");
			if (m_bIsReceiveNextLevel == true)
			{
				StartCoroutine(DelaySwitchState(0f, GameState.STOP));
			}
			else
			{
				StartCoroutine(DelaySwitchState(0.5f, GameState.SPINNING));
			}
			break;		

		case GameState.STOP:
			Stop();
			SwitchState(GameState.STOPPING);
			break;

		case GameState.STOPPING:
			// Until every wheel stops, this polls every 0.1 seconds and shows each stopped wheel's
			// wilds once; when all have stopped, ShowFever covers all 20 slots and the lines
			// follow after 1.5 seconds if any wild began its entry animation, else at once.
			if(m_WheelManager.IsAllStop())
			{
				ShowFever();
				if (m_bShowFeverFlag)
				{
					m_bShowFeverFlag = false;
					StartCoroutine(DelaySwitchState(1.5f, GameState.SHOWLINE));

				}
				else
				{
					StartCoroutine(DelaySwitchState(0.0f, GameState.SHOWLINE));
				}
			}
			else
			{
				for (int i = 0; i < 5; ++i)
				{
					if (m_WheelManager.Wheels[i].Status == WheelNew.State.Stop && !m_WildAnimPlaying[i]) 
					{
						ShowFever(i);
						m_WildAnimPlaying[i]= true;
					}
				}
				StartCoroutine(DelaySwitchState(0.1f, GameState.STOPPING));
			}
			break;

		case GameState.SHOW_AWARD:
			SwitchState (GameState.FEVERAGAIN);
			m_bAwardShown = false;
			break;

		case GameState.SHOWLINE:
			if (m_WinLineAry != null && m_WinLineAry.Count > 0)
			{
				ShowLine();
				// Only normal-or-smaller win types move on from here: the display stops after 2.5
				// seconds and SHOW_AWARD follows at 3.0 seconds; other win types get no transition
				// scheduled in this branch.
				if (GameData.Instance.m_WinType <= GameData.WIN_TYPE.NormalWin)
				{
					FinishToShowWin (2.5f);
				}
			}
			else
			{
				StartCoroutine(DelaySwitchState(1.0f, GameState.SHOW_AWARD));
			}
			// Resets the per-wheel guards so the next STOPPING pass can show wilds again.
			for (int i=0; i<5; i++)
			{
				m_WildAnimPlaying[i]=false;
			}
			break;

		case GameState.FEVERAGAIN :
			if (m_bFeverAgain == true)
			{
				SwitchState(GameState.PLAY_FEVER_AGAIN_AND_WAIT_TOUCH);
				m_bFeverAgain = false;
			}
			else 
			{
				SwitchState(GameState.RESULT);
			}
			break;

		case GameState.PLAY_FEVER_AGAIN_AND_WAIT_TOUCH:
			FeverAgainShowing();
			break;

		case GameState.RESULT:
			// Example: with 10 total spins and current spin 4, the next level is requested and the
			// machine suspends until the reply starts another spin; at 10 of 10 the result panel
			// is shown and the round ends.
			if (m_TotalSpinCount != m_CurrentSpinCount)
			{
				m_PreWinIDArray = null;
				FeverSendNextLevel(-1);
				m_MainGameHost.EffectController.activeGarbageWin(false);
				m_bIsReceiveNextLevel=false;
				SwitchState(GameState.SUSPEND);
			}
			else
			{
				SwitchState(GameState.SHOW_FEVER_RESULT);
			}
			break;

		case GameState.SHOW_FEVER_RESULT:
			ShowFeverResult();
			SwitchState(GameState.END);
			break;

		case GameState.END:
			End();
			break;

		case GameState.SUSPEND:
			break;
		}
	}

	private void Init()
	{
		Debug.Log ("FeverInit");
		// Six rows per wheel in the result arrays, of which rows 0 and 5 are not shown.
		SymbolMax = 6;
		SetBackground ();

		// The background is set up before this check, so it appears even when a reference is
		// missing and Init stops here.
		if (!CheckObjectReferences())
		{
			Debug.LogError("Init fail");
			return;
		}

		GameReset();
		// All 20 slots lose their show, previous and first-animation flags and get the start
		// prefix, so a new round begins with no locked wilds.
		for(int i=0; i < m_iNumOfWilds; i++)
		{
			m_WildControlParameters.m_bShowStickyWild [i] = false;
			m_WildControlParameters.m_bPreviousStickyWild [i] = false;
			m_WildControlParameters.m_WildPlayingFirstAnim [i] = false;
			m_StickyWild[i].GetComponent<UISpriteAnimationPlus>().namePrefix = "MG_Symbol_013_a";
		}
		// make fever background music
		MainGameAudioManager.Instance.PlayFeverGameBGMusic (1.0f);
		//get FeverGameResultTable
		if (FeverResultTable != null) {
			FeverGameResultTable = FeverResultTable.GetComponent<G38_Volcano_FeverGame_ResultTable> ();
		}
		// init wild sprite date data
		m_WildControlParameters.m_fWildStandardFrameTime = 0;
		// -1 keeps FixedUpdate's wild animation off until a lock arrives.
		m_WildControlParameters.m_iFirstwildLockID=-1;
		for(int i =0; i < 5; i ++)
		{
			m_WildAnimPlaying [i]=false;
		}
	}

	public void GameReset()
	{
		for (int i = 0; i < 5; ++i)
		{
			m_WheelManager.SymbolAnimCovers[i].ResetSymbolInfo();
		}

		m_AwardControl.AwardLineSymbolAry = null;
		m_AwardControl.AwardLineIDAry = null;
	}

	private bool CheckObjectReferences()
	{
		if (m_WheelManager == null)
		{
			Debug.LogError("m_WheelManager = null!");
			return false;
		}

		if (m_FeverAudioManager == null)
		{
			Debug.LogError("m_FeverAudioManager = null!");
			return false;
		}

		return true;
	}

	private void Recovery(System.Collections.IDictionary dicData)
	{
		Debug.Log ("FeverRecovery");
		// The saved map is parsed as RECOVER, so bet settings come back along with the level
		// fields; with no data it logs and returns before any state change.
		IList lData = (IList)dicData["fever_map"];
		if (lData != null && lData.Count > 0)
		{
			GetServerDataByKind((int)FeverDataKind.RECOVER, lData);
			SetWinNum(m_TotalWin, true);
			m_AwardControl.UpdateWinNumbers(false, false);
		}
		else
		{
			Debug.LogError(" ===== No define recovery data can use!!!! ");
			return;
		}
		// No spin is played here: locked wilds are shown at once and RESULT follows after 1.5
		// seconds, which either requests the next level or ends the round.
		ChangeStopWheelWild ();
		m_bIsReceiveNextLevel = true;
		ShowFever();
		SetFreespinBar (true);
		StartCoroutine(DelaySwitchState(1.5f, GameState.RESULT));
	}

	private void SetFakewheel()
	{
		m_WheelManager.SetFakeWheel(m_FakeWheelAry, WheelCount, gameData.m_iFakeSymNum, true);
	}

	IEnumerator SetFakewheel(float delayTime)
	{
		// SET_FEVER_DATA starts this with 0.3 seconds, after the wheels have started spinning.
		yield return new WaitForSeconds(delayTime);
		SetFakewheel();
	}


	private void SetFreespinBar(bool IsShow, int FreeSpinCount = -1)
	{
		// The default count is the spins left including the current one: a total of 10 at current
		// spin 3 gives 8.
		if(FreeSpinCount==-1)
		{
			FreeSpinCount = m_TotalSpinCount - m_CurrentSpinCount + 1;
		}
		m_MainGameHost.showFreeGameBar(IsShow, FreeSpinCount, m_TotalSpinCount);
	}

	private void ChangeStopWheelWild()
	{
		// Rewrites symbol 1 to 4 in place, the same substitution AnalyzeFakeWheelData applies, so
		// fake strips and stop results agree.
		for (int i = 0; i < m_ResultArray.Length; i++)
		{
			if (m_ResultArray[i] == 1)
			{
				m_ResultArray[i] = 4;
			}
		}
	}

	private void SetBackground()
	{
		if (m_FeverBGObj != null)
		{
			m_TweenAlphaBackground = m_FeverBGObj.GetComponent<TweenAlpha>();
			m_TweenAlphaBackground.enabled = false;
			m_FeverBGObj.SetActive(true);
		}
		else
		{
			Debug.LogError("    !!!!!! FeverBGCtrl ERROR   !!!!!!");
		}
		//--TweenAlpha
		TweenAlphaBackgroundReset();
	}

	private void Spin()
	{
		Debug.Log("FeverSpinWheel");
		//Clear win number
		SetWinNum(m_TotalWin, true);
		MainGameAudioManager.Instance.PlayFeverGameBGMusic (1.0f);
		m_WheelManager.SpinAll(WheelManager.SpinSpeed.Normal, WheelNew.RotateDirection.Down);
	}
		
	private void Stop()
	{
		Debug.Log("FeverStopWheel");
		// Without pre-win data every wheel stops straight onto the result; otherwise the pre-win
		// controller gets per-wheel flags and stopping is handed to ShowPreWin, started with the
		// stop gap time for index 1.
		if (m_PreWinIDArray == null)
		{
			m_MainGameHost.m_WheelStateController.m_PreWinController.SetPreWinControlInfo(new bool[0], new int[0,0], false);
			m_WheelManager.StopAll(m_ResultArray, WheelManager.StopMode.Normal, false);
		}
		else
		{
			bool[] checkFlag = GetPreWinCheckFlag();
			m_MainGameHost.m_WheelStateController.m_PreWinController.SetPreWinControlInfo(checkFlag, new int[0,0], true);
			StartCoroutine(ShowPreWin(m_WheelManager.GetStopGapTime(1, WheelManager.StopMode.Normal)));
		}
	}
		
	protected override void StopSingleWithPreWin(int WheelIndex)
	{
		 m_WheelManager.StopSingleWithPreWinInfo(m_ResultArray, 0, WheelIndex);
	}
		
	protected override void StopSingleWithoutPreWin(int WheelIndex)
	{
		m_WheelManager.StopSingleWithoutPreWinInfo(m_ResultArray, 0, WheelIndex, WheelStateController.WheelPrewinState.NoPrewin);
	}
	
	private void ReadyToShowPreWin(System.Collections.IDictionary dicData)
	{
		int wheelIndex = 0;
		int stopMode = 0;

		// Both keys are optional and default to 0.
		if (dicData.Contains("current_wheel_index"))
			wheelIndex=Convert.ToInt32(dicData["current_wheel_index"]);
	
		if (dicData.Contains("stop_mode"))
			stopMode=Convert.ToInt32(dicData["stop_mode"]);

		// The wheel is re-spun at a fixed speed of 2000 while its pre-win objects show;
		// WaitForPrewinWheelStop then clears the effects and reports the stop once it halts.
		m_WheelManager.Wheels[wheelIndex].Spin(2000f, WheelNew.RotateDirection.Down, false);
		m_MainGameHost.m_WheelStateController.m_PreWinController.ShowPreWinWheelObjAry(wheelIndex);
	StartCoroutine(WaitForPrewinWheelStop(wheelIndex));
	}
	
	private IEnumerator WaitForPrewinWheelStop(int WheelIndex)
	{
		// Checked at each frame end, so the loop leaves on the first frame the wheel reports Stop.
		while (m_WheelManager.Wheels[WheelIndex].Status != WheelNew.State.Stop)
		{
			yield return new WaitForEndOfFrame();
		}
		m_MainGameHost.m_WheelStateController.m_PreWinController.StopPreviousWheelPreWin(WheelIndex);
		m_MainGameHost.m_WheelStateController.m_PreWinController.StopPreviousSymbolPreWin(WheelIndex);
		StoppedSingleWithPreWin (WheelIndex);
	}

	private void ShowFever()
	{
		Debug.Log("FeverShowWildAnim");
		// show up to 20 wilds with animation
		for (int i =0; i<m_iNumOfWilds; i++)
		{
			// Every flagged wild is activated, but the sound and entry animation play only for one
			// that is neither already looping nor started before.
			if (m_WildControlParameters.m_bShowStickyWild[i]==true)
			{
				m_StickyWild[i].SetActive(true);

				if (!m_WildControlParameters.m_bPreviousStickyWild[i]
				    && !m_WildControlParameters.m_WildPlayingFirstAnim[i])
				{
					m_FeverAudioManager.PlaySound(0);
					m_StickyWild[i].GetComponent<G38_Volcano_FeverGame_FeatureSymbol>().PlayStartAnimation();
					m_WildControlParameters.m_WildPlayingFirstAnim[i] = true;
					m_bShowFeverFlag=true;
				}
			}
		}
	}

	private void ShowFever(int wheelNum)
	{
		Debug.Log("FeverShowWildAnim");
		// show up to 4 wilds with animation by wheel Wnum
		for (int i = 4*wheelNum; i< 4*wheelNum+4; i++)
		{
			if (m_WildControlParameters.m_bShowStickyWild[i]==true)
			{
				m_StickyWild[i].SetActive(true);
				
				if (!m_WildControlParameters.m_bPreviousStickyWild[i]
				    && !m_WildControlParameters.m_WildPlayingFirstAnim[i])
				{
					m_FeverAudioManager.PlaySound(0);
					m_StickyWild[i].GetComponent<G38_Volcano_FeverGame_FeatureSymbol>().PlayStartAnimation();
					m_WildControlParameters.m_WildPlayingFirstAnim[i] = true;
					m_bShowFeverFlag=true;
				}
			}
		}
	}

	private void ShowLine()
	{
		Debug.Log("FeverShowLine");
		m_WinLineIDs=m_WinLineAry[0] as int[];
		m_WinLineCells=m_WinLineAry[1] as int[,];
		ShowLine(50, m_WinLineIDs,m_WinLineCells);
		SetWinNum(m_TotalWin, true);
		// Emptying the dictionary sends a later SHOWLINE down the no-line path unless a new
		// LINEWIN_INFO has arrived.
		m_WinLineAry.Clear();
	}

	protected override void ShowBingoAndWinNum(double WinNum)
	{
		// Negative values are skipped; otherwise music drops to half volume while the win effect
		// plays.
		if (WinNum < 0)
		{
			return;
		}
		MainGameAudioManager.Instance.PlayFeverGameBGMusic (0.5f);
		StartCoroutine(SendShowWinEffectEvent(showSymbolAnimation: true, showFeid: false));
	}

	IEnumerator DelayStopShowBingo(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		StopShowBingo();
	}

	public override void FinishToShowWin(float Timer)
	{
		// The win display stops after Timer seconds, and SHOW_AWARD follows half a second later.
		StartCoroutine(DelayStopShowBingo(Timer));
		StartCoroutine(DelaySwitchState(Timer+0.5f, GameState.SHOW_AWARD));

	}

	private void FeverAgainShowing()
	{
		Debug.Log("FeverAgainShowing");
		// Show fever again by animation
		PlayFeverAgainAnim();
		m_FeverAudioManager.PlaySound(1);
		// The start button appears after one second via Invoke by method name; its completion is
		// handled in WaitFeverStartBtnFinished.
		Invoke("ShowFeverStartBtn", 1.0f);
	}

	protected override void WaitFeverStartBtnFinished()
	{
		StopShowBingo();
		m_AwardControl.StopFeverDisplaySequence();
		m_AwardControl.ShowScatterFrames(false);

		SwitchState(GameState.RESULT);
	}

	private void PlayFeverAgainAnim()
	{
		Debug.Log("FeverPlayFeverSymbolAnim");
		
		m_AwardControl.StopAwardDisplaySequence();
		// start to show scatter or special icon 
		int[] totalSymbolInDecLength = new int[m_ResultArray.Length];
		int index = 0;
		// Rows of each wheel are reversed into the copy: with SymbolMax 6, wheel 0 row 5 lands at
		// index 0 and row 0 at index 5.
		for(int i =0; i<WheelCount; i++) 
		{
			for (int j = SymbolMax - 1; j >= 0; j--)
			{
				totalSymbolInDecLength[index] = m_ResultArray[i*SymbolMax+j];
				index ++;
			}
		}
		
		// get special
		int feverID = FeverGameAgent.Instance.FeverGame.iFeverID;
		// find out the postion of feature
		int[] featureIndex = GetAwardIDByTypeNotOnLine(totalSymbolInDecLength, feverID, 3);
		if (featureIndex != null)
		{
			List<int> WildShowingID = new List<int>();
			// Wilds over the feature symbols are hidden while the frames show, and the ones that
			// were visible are kept so they can be restored.
			foreach (int i in featureIndex)
			{
				if (m_StickyWild[i].activeSelf) {
					WildShowingID.Add(i);
				}
				m_StickyWild[i].SetActive(false);
			}
			// show scatter 
			int[] FeatureArray = new int[1]{feverID};
			m_AwardControl.AwardLineSymbolAry =null;
			m_AwardControl.AwardLineSymbolAry = FeatureArray;
			m_AwardControl.ScatterFrameID = featureIndex;

			StartCoroutine (WaitForScatterHide (WildShowingID));
		}
		m_AwardControl.AwardLineIDAry = null;

		#region fix the curment win and number display
		m_AwardControl.loopShowAward = false;
		m_AwardControl.showScatterFrames = true;
		m_AwardControl.showLineAwardFrames = false;
		#endregion

		m_AwardControl.StartFeverDisplaySequence();
	}

	IEnumerator WaitForScatterHide(List<int> WildShowingID)
	{
		yield return new WaitForEndOfFrame();
		// Waits one frame, then until the award control is idle, before restoring the hidden
		// wilds.
		while(m_AwardControl.idle == false)
		{
			yield return new WaitForEndOfFrame();
		}
		foreach (int i in WildShowingID) {
			m_StickyWild[i].SetActive(true);
		}
	}

	private int[] GetAwardIDByTypeNotOnLine(int[] pDataBuffer, int iType, int iCountMatch)
	{
		Debug.Log("Check GetAwardIDByTypeNotOnLine, iType:" + iType + ",m_iVisibleSymbol:"+m_iVisibleSymbol);
		// A missing buffer or one shorter than the full grid yields null, the same as too few
		// matches.
		if (pDataBuffer == null || pDataBuffer.Length < SymbolMax*WheelCount)
		{
			return null;
		}
		int i, j;
		int iMatchCount = 0;
		System.Collections.ArrayList iIDAry = new System.Collections.ArrayList();
		for (j = 0; j < WheelCount; ++j)
		{
			for (i = 0; i < SymbolMax; ++i)
			{
				// Rows 0 and SymbolMax-1 are skipped and rows 1..SymbolMax-2 map to visible slot j*4+i-1. A result
				// is returned only when at least iCountMatch symbols match, otherwise null.
				if ((i >= 1) && (i<SymbolMax - 1))
				{
					// Example with SymbolMax 6 and four visible rows: wheel 2, row 3 becomes slot
					// 2*4+3-1 = 10.
					if (pDataBuffer[j * SymbolMax + i] == iType)
					{
						iMatchCount += 1;
						iIDAry.Add(j * m_iVisibleSymbol + i - 1);
						Debug.Log("Check GetAwardIDByTypeNotOnLine :===== iIDAry Add:(" + (j * m_iVisibleSymbol + i - 1) + ")");
					}
				}
			}
		}
		
		int[] LineID = null;
		if (iMatchCount >= iCountMatch)
		{
			LineID = new int[iIDAry.Count];
			for (int k = 0; k < iIDAry.Count; k++)
			{
				LineID[k] = (int)iIDAry[k];
			}
		}
		else
		{
			LineID = null;
			Debug.Log("Check GetAwardIDByTypeNotOnLine :===== iIDAry = null");
		}
		return LineID;
	}

	private void ShowFeverResult()
	{
		// Stops the music, opens the share-award panel with the round total, then zeroes the
		// displayed fever win.
		MainGameAudioManager.Instance.StopFeverGameBGMusic ();
		// Set win num
		NewAwardProcessData.ShareAwardArgs shareAwardArgs = new NewAwardProcessData.ShareAwardArgs();
		shareAwardArgs.dWinNum = m_TotalWin;
		MainGameAgent.Instance.getMainGameHostInstance().OpenShareAwardPanel(shareAwardArgs);
		//clear fever win
		SetWinNum (0, true);
	}

	private void End()
	{
		ClearEvents();
		// All 20 wilds get the a00 prefix, are hidden and lose their previous flag; the show flags
		// are left for Init to clear.
		for (int i=0; i<20; i++)
		{	// clean sticky wild
			m_StickyWild[i].GetComponent<UISpriteAnimationPlus>().namePrefix = "MG_Symbol_013_a00";
			m_StickyWild[i].SetActive(false);
			m_WildControlParameters.m_bPreviousStickyWild[i]=false;
		}
		TweenAlphaBackgroundDisappear();
		// The background fades out over 0.5 seconds and is deactivated after one second, once the
		// fade has finished.
		StartCoroutine(DelayDisableFeverBg(1.0f));
		SetFreespinBar(false, -1);
		n_bIsEnding = true;
	}

	private void ClearEvents()
	{
		// Removing with a new EventHandler works because delegates with the same target and method
		// compare equal; OnDestroy runs this again, and removing a handler that is not attached
		// changes nothing.
		NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= new System.EventHandler(ReceiveFeverNextLevelDelegate);
		EffectManager.FinishPlayEffectEvent -= onFinishShareCoupon;
		m_WheelManager.OnReadyToShowEachWheelPreWinEvent -= ReadyToShowPreWin;
	}

	IEnumerator DelayDisableFeverBg(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		m_FeverBGObj.SetActive(false);
	}

	private void OnDestroy()
	{
		ClearEvents();
		StopAllCoroutines();
	}

	#region helper
	private short[][] AnalyzeFakeWheelData(System.Collections.IList lWheelData)
	{
		short[][] wheelData = new short[WheelCount][];
		// Only the first list entry is read; it maps wheel index strings "0", "1", and so on to
		// symbol lists, and a wheel with no key keeps a null strip.
		System.Collections.IDictionary wheelDic = lWheelData[0] as System.Collections.IDictionary;
		for (int i = 0; i < WheelCount; ++i)
		{
			if (wheelDic.Contains(i.ToString()))
			{
				System.Collections.IList list = wheelDic[i.ToString()] as System.Collections.IList;
				wheelData[i] = new short[list.Count];
				for (int n = 0; n < list.Count; ++n)
				{
					wheelData[i][n] = Convert.ToInt16(list[n]);
					if (wheelData[i][n] == 1)
					{
						wheelData[i][n] = 4;
					}
				}
			}
		}
		return wheelData;
	}
	
	private int[] GetWildWheelDataToArray(System.Collections.IList lWheelData)
	{
		// We need to change the standard as 5 wheels X 6 symbols
		if (lWheelData == null || lWheelData.Count <= 0)
		{
			Debug.Log(" ====== No wheel symbol data !!!!");
			return null;
		}
		// Flattened wheel-major: wheel i, row j lands at i*6+j, so wheel 2 row 3 is index 15;
		// exactly five lists of six values are read.
		int[] wheelDataAyy = new int[30];
		int loop_nums = 0;
		for (int i = 0; i < 5; ++i)
		{

				System.Collections.IList list = lWheelData[i] as System.Collections.IList;
				for ( int j = 0; j <= 5; ++j)
				{
					wheelDataAyy[loop_nums] = Convert.ToInt16(list[j]);
					loop_nums ++;
				}
		}
		return wheelDataAyy;
	}

	private bool CheckWheelSymbolShiny(Symbol.Infomation[] symbolInfo, int wheelNo)
	{
		bool findShiny = false;
		return findShiny;
	}
	
	private void TweenAlphaBackgroundReset()
	{
		m_TweenAlphaBackground.Reset();
		// Fades in from nearly transparent to opaque over one second.
		m_TweenAlphaBackground.from = 0.01f;
		m_TweenAlphaBackground.to = 1;
		m_TweenAlphaBackground.duration = 1;
		m_TweenAlphaBackground.enabled = true;
	}
	
	private void TweenAlphaBackgroundDisappear()
	{
		m_TweenAlphaBackground.Reset();
		// Reverses the fade-in, going from opaque to nearly transparent in half a second.
		m_TweenAlphaBackground.from = 1;
		m_TweenAlphaBackground.to = 0.01f;
		m_TweenAlphaBackground.duration = 0.5f;
		m_TweenAlphaBackground.enabled = true;
	}
	#endregion

	IEnumerator DelaySwitchState(float delayTime, GameState nextState)
	{
		// Used for all delayed transitions, including the self-rescheduling SPINNING and STOPPING
		// polls.
		yield return new WaitForSeconds(delayTime);
		SwitchState(nextState);
	}
}
