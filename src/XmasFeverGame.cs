/*
 * Runs a ten-spin bonus round on a 5x5 reel grid as a state machine that Update steps through
 * m_status. Ice pieces rise, ice breakers appear, and then each spin asks the server (or a
 * scripted local table when offline) for a result. After the reels stop, wild symbols in grid rows
 * 1 to 3 become wizard objects, which are kept in three row lists and jump forward on every later
 * spin. After each spin the line win is shown and added to m_currentTotalWin, and then, for each
 * row with a positive breaker score, the wizard on wheel 0 plays an ice animation and that score
 * is added too. Server replies arrive through ReceiveFeverNextLevelDelegate and are routed by
 * fever_id; recovery data restores remaining spins, wizard cells and total win, then resumes at
 * the spin check. When no spins remain, a last request returns the final win, a share-award panel
 * shows it, and OnResultCloseEnd shuts the round down.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SlotWheel;

public class XmasFeverGame : FeverGameBase {

	/// <summary>
	/// Values are cast to int and used as AudioManager sound indexes, so NONE = -1 makes ICE_UP
	/// index 0 and the order must match the AudioManager's SoundList.
	/// </summary>
	public enum FeverSoundType {
		NONE = -1,
		ICE_UP,
		XMASICE_APPEAR_1,
		XMASICE_APPEAR_2,
		XMASICE_JUMP,
		XMASICE_HIT_ICE,
		SCORE_POP,
	}

	/// <summary>
	/// Values match the server's "fever_id" field, which is cast straight to this enum; recovery
	/// data is routed with _GET_RECOVERY directly by RecoverGame.
	/// </summary>
	private enum FeverDataType {
		
		_GET_FREE_SPIN_RESULT = 2,
		
		_GET_TOTAL_WIN_RESULT = 4,

		_GET_RECOVERY	= 3	//#3 回復資料.

	}

	/// <summary>
	/// UpdateStatus has cases for only some states; _NONE, _SPIN, _SPIN_WAIT_CHECK, _PLAY_ICE,
	/// _WATCH_RESULT and _CLOSE_RESULT sit idle until a reply, coroutine or callback sets the next
	/// state.
	/// </summary>
	public enum GAME_STATUS{
		_NONE,
		_RECOVERY,	//#2015-07-30 回復資料清空後面操作流程.
		_ICE_UP,
		_SHOW_ICE_BREAKER,
		_SPIN,
		_SPIN_SET_STOP,
		_SPIN_WAIT_STOP,
		_SPIN_WAIT_CHECK,
		_PLAY_ICE,
		_CHECK_SPIN,
		_REQUEST_RESULT,
		_SHOW_RESULT,
		_WATCH_RESULT,
		_CLOSE_RESULT
	}

	#region static value
	/// <summary>
	/// Value written into m_wizardPosArray by the offline script to mark a wizard cell;
	/// CheckOriginWizardSetDisk tests against the literal 1, so the two must stay equal.
	/// </summary>
	private const int m_cNeedCheckWhildID	= 1;
	/// <summary>
	/// A result cell holding this ID in grid rows 1 to 3 creates a wizard there if none exists.
	/// </summary>
	private const int m_cWildID		= 1;	//Wild ID

	/// <summary>
	/// Spin count for a normal (non-recovery) entry; also the maximum passed to the free-game bar.
	/// </summary>
	private const int m_cInitSpinNum = 10;
	#endregion

	//===== Public Check Method =====

	#region override FeverGameBase method

	public static XmasFeverGame Instance;

	#region Public Param

	public MainGameHostPlus	m_MainGameHost;

	public XmasIcicle   m_rightIcicle;	//左想，右想
	public XmasIcicle   m_leftIcicle;

	/// <summary>
	/// Every entry is activated and raised by IceUpLater; only entry 0 gets true.
	/// </summary>
	public XmasIcicleThwart[] m_thwartIcicleList;	//橫的閃出來要消失的閃電
	/// <summary>
	/// Indexed by row 0 to 2 in toPlayIce, so it needs at least three entries.
	/// </summary>
	public XmasIceBreaker[] 		m_iceBreakerList;		//送分獻禮

	public GameObject		m_resultPageObject;		//結算頁面
	public GameObject		m_drakBgObject;			//暗黑背景


	/// <summary>
	/// Template cloned by CreateNewWizardFromPos; clones share its parent.
	/// </summary>
	public XmasWizard m_defaultWizard;		//準備生聖誕巫師的預設值

	/// <summary>
	/// Set by CheckPlayIceWizard and cleared in PlayIceEndHandle; PlayIceEndHandle reads it without
	/// a null check.
	/// </summary>
	private XmasWizard m_WizardOfPlayIce;		//要玩送分遊戲的巫師
	private double	   m_dScoreOfPlayIce;		//送分遊戲分數
	#endregion

	/// <summary>
	/// Only used by UpdateWinNumbers.
	/// </summary>
	public NumberAnimation WinNumber; // 左上方顯示贏分

	/// <summary>
	/// Wizards grouped by rowPos: list 0, 1 and 2 hold rowPos 0, 1 and 2, which map to grid rows 3,
	/// 2 and 1.
	/// </summary>
	public System.Collections.ArrayList  m_firstRowWizard  = new System.Collections.ArrayList();
	public System.Collections.ArrayList    m_secondRowWizard = new System.Collections.ArrayList();
	public System.Collections.ArrayList  m_thirdRowWizard  = new System.Collections.ArrayList();

	private GAME_STATUS m_status;
	private GAME_STATUS m_lastStatus;

	/// <summary>
	/// Grid indexes (wheel*5+row) of newly created wizards whose reel symbols still need hiding;
	/// HideCreateWizardSymbol empties it.
	/// </summary>
	private List<int> m_createWizardPostList = new List<int>();

	/// <summary>
	/// Delay given to each ice breaker's appear call and also the wait before the first spin in
	/// _SHOW_ICE_BREAKER.
	/// </summary>
	private float m_fDelay;

	/// <summary>
	/// Row (0 to 2) currently being checked in the ice-play loop.
	/// </summary>
	private int m_iCheckPlayIceIndex;
	private int m_iCurrentSpinNum;

	private bool m_bNowSoundOn = true;			//下當前靜音
	/// <summary>
	/// -1 and 0 both play the first appear sound next; PlayWizardLaughter flips it each time.
	/// </summary>
	private int m_iLaughterRandom = -1;			//0 = 小丑笑聲1, 1 = 小丑笑聲2

	/// <summary>
	/// Three per-row breaker scores for the current spin, from reply key 4 or the offline script.
	/// </summary>
	private double[] m_breakerScoreList;
	private double m_spinGetLineScore;
	private double  m_thisSpinTotalWin;
	private double m_currentTotalWin;

	/// <summary>
	/// SpinEndAction sets this to the inverse of m_bIsAddScore; while it is false, _REQUEST_RESULT
	/// waits 2.3 s and then rechecks for the result.
	/// </summary>
	private bool m_bIsWinScoreStop;			//紀錄是否已顯示贏分
	private bool m_bIsAddScore;

	/// <summary>
	/// Set only when the total-win reply arrives; CheckShowResult moves to the result page only
	/// after that.
	/// </summary>
	private bool m_bIsSendResult;

	/// <summary>
	/// 25 cells indexed wheel*5+row; a value of 1 marks a wizard.
	/// </summary>
	private int[] m_wizardPosArray;

	/// <summary>
	/// 25 result symbols indexed wheel*5+row, passed to StopAll to stop the reels.
	/// </summary>
	private int[] m_resultArray;
	private int[,] m_nShowBingoArray;
	private int m_nShowLineNum;
	private int[] m_nShowLineIDArray;

	private int m_iResultSpinNum;
	private double m_dResultWinScore;

	/// <summary>
	/// Read once in Init; when false, SendCmdNextLevel runs FakeServerSendNextLevel instead of the
	/// network.
	/// </summary>
	private bool m_bIsNetMode;

	private bool bIsEnding;

	public AudioManager m_AudioManager;

	/// <summary>
	/// Update runs UpdateStatus only while this is true; it is set by Init and cleared by
	/// OnResultCloseEnd.
	/// </summary>
	private bool m_bPlayFeverGame;

	public override bool IsClientCheckFever{
		get
		{
			// The client always decides whether this bonus triggers, through CheckClientHaveFever.
			return true;
		}
	}

	/** nResultAry是25條輪帶後的結果 **/
	public override bool CheckClientHaveFever(int[] nResultAry)
	{
		// Scans the cells k*5+m for k in {0,2,4} and m from 1 to 3, nine cells in all; for
		// example, k=2 and m=1 checks index 11.
		int[] checkArrayRow = new int[]{0 , 2 , 4};
		int n , k , m;
		int iFeverNum = 0;
		bool bResult = false;
		#region 若不是第一次去還有結果,則不做Fever

		// While a round is running m_bPlayFeverGame is true, the count stays 0, and so no new
		// trigger is reported.
		if(!m_bPlayFeverGame){

			for(n = 0 ; n < checkArrayRow.Length ; n++){
				k = checkArrayRow[n];
				for(m = 1 ; m < 4 ; m++){
					if(nResultAry[k*5+m] == iFeverID){
						iFeverNum++;
					}
				}
			}
		}

		// Three or more inherited iFeverID symbols in those nine cells trigger the round.
		bResult = (iFeverNum >= 3)?(true):(false);

		#endregion
		
		return bResult;

	}

	#endregion

	#region generate Fever Data by Client
	/// <summary>
	/// Builds a forced trigger result: a fixed 25-symbol table with iFeverID written into 3 to 5
	/// distinct cells chosen from the nine that CheckClientHaveFever scans.
	/// </summary>
	public override int[] GetClientAssignFeverData()
	{
		int i , j , k;
		int[] checkArrayRow = new int[]{0 , 2 , 4};
		int[] nCountCheckArray = new int[]{15 , 11 , 13 , 12 , 11 , 10 , 17 , 19 , 20 , 10 , 10 , 12 , 18 , 12 , 14 , 10 , 16 , 13 , 17 , 11 , 10 , 12 , 13 , 11 , 18};
		int[] retArray = new int[25];


		// Random.Range with int bounds excludes the upper bound, so the count is 3, 4 or 5.
		int createCount = UnityEngine.Random.Range(3 , 6);

		while(createCount > 0){
			k = checkArrayRow[UnityEngine.Random.Range(0 , checkArrayRow.Length)];
			j = UnityEngine.Random.Range(1 , 4);
			i = (k*5)+j;
			// retArray marks cells already used, so a repeated pick is drawn again; with nine
			// candidates and at most five picks, the loop always ends.
			if(retArray [i] == 0){
				nCountCheckArray[i] = iFeverID;
				retArray[i] = 1;
				createCount--;
			}
		}

		// At least three of the scanned cells now hold iFeverID.
		return nCountCheckArray;
	}

	#endregion


	//Check End
	public override bool IsEnding {
		get {
			return bIsEnding;
		}
	}

	#region InitGame

	Timer m_timer = new Timer();

	Timer m_statusTimer = new Timer();

	/// <summary>
	/// Alternates between the two appear sounds, starting with the first.
	/// </summary>
	private void PlayWizardLaughter(){
		switch(m_iLaughterRandom){
			case -1:
			case 0: PlaySound (FeverSoundType.XMASICE_APPEAR_1 , false);m_iLaughterRandom = 1;break;
			case 1:	PlaySound (FeverSoundType.XMASICE_APPEAR_2 , false);m_iLaughterRandom = 0;break;
		}
	}
	//音效
	public void PlaySound(FeverSoundType type , bool bStop = false){

		// A missing AudioManager silently skips every sound call.
		if (m_AudioManager == null)
			return;
		
		if (bStop) {
			m_AudioManager.StopSound ((int)type);
		} else {
			// Plays only when global sound is on and the same sound is not already playing, so
			// repeated calls never overlap one effect.
			if (GameManager.Instance.m_bIsSoundOn && !m_AudioManager.IsSoundPlaying ((int)type)) {
				m_AudioManager.PlaySound ((int)type);
			}
		}
		
	}

	/// <summary>
	/// Called from Update when the global sound flag flips: on calls PlaySound for every index and
	/// PlayMusic; off stops every index and pauses music.
	/// </summary>
	private void SetAudioMute(bool pNowSoundOn)
	{
		
		for(int i = 0; i < m_AudioManager.SoundList.Count; i++)
		{
			if(pNowSoundOn)
			{
				m_AudioManager.PlaySound(i);
			}
			else
			{
				m_AudioManager.StopSound(i);
			}
		} 
		
		if(pNowSoundOn)
		{
			m_AudioManager.PlayMusic();
		}
		else
		{
			m_AudioManager.PauseMusic();
		}
	}


	/// <summary>
	/// Resets the per-round flags and total win, sets the tournament sub-win display, and clears
	/// symbol info on all five wheels; setting m_bPlayFeverGame re-enables the Update loop.
	/// </summary>
	public void Init()
	{
		Instance = this;

		bIsEnding = false;

		m_bIsAddScore = false;
		m_bIsWinScoreStop = false;
		m_bIsSendResult = false;

		m_bIsNetMode = GameManager.m_bIsNetworkMode;
		m_bPlayFeverGame = true;

		m_currentTotalWin = 0;

		SetTourSubWinScoreToZero();
		if(GameData.Instance.IsTournament){
			OpenTourSubWinObj(true);
		}else{
			OpenTourSubWinObj(false);
		}



		for(int k = 0 ; k < 5 ;k++){
			m_WheelControl.m_SymbolAnimAry[k].ResetSymbolInfo();
		}


		
	}

	/// <summary>
	/// Tournament play writes only the sub-win score; otherwise GameData.WinNum is set and the
	/// award display refreshes when bIsUpdate is true.
	/// </summary>
	private void SetWinNum(double dMoney , bool bIsAnimation = true , bool bIsUpdate = true ){
		if(GameData.Instance.IsTournament){
			SetTourSubWinScore(dMoney);
		}else{
			GameData.Instance.WinNum = dMoney;
			if(bIsUpdate) m_AwardControl.UpdateWinNumbers(bIsAnimation, false);
		}
	}

	public void UpdateWinNumbers(bool useAnimation = true){
		GameData gameData = GameData.Instance;

		if(WinNumber != null){
			// Animates only upward changes; a lower or equal value is set at once.
			if((gameData.WinNum > WinNumber.targetNumber) && useAnimation){
				WinNumber.SetTargetNumberAnimation(gameData.WinNum, false);
			}else{
				WinNumber.SetTargetNumber(gameData.WinNum, 0f, false);
			}
		}
	}


	//觸發Fever(由Feature Game Machine呼叫)
	public override void EnterFeverGame(System.Collections.IDictionary dataDic)
	{
		Debug.Log(" ENTER_FEVER_GAME ", Debug.PrintLevel.all);

		gameObject.SetActive(true);

		// The main spin button stays off for the whole round.
		m_MainGameHost.InputController.ActiveSpinButton(false);


		for(int k = 0 ; k < m_AudioManager.SoundList.Count ;k++){
			m_AudioManager.StopSound(k);
		}

		Init ();

		// A non-empty dictionary means recovery: RecoverGame leads to SetRecoverData, which sets
		// _RECOVERY; otherwise the round starts fresh at _ICE_UP with ten spins.
		if(dataDic != null && dataDic.Count > 0){
			//isRecovey
			RecoverGame(dataDic);
			PlayBgSound();
		}else{
			//normal
			m_iCurrentSpinNum = m_cInitSpinNum;
			UpdateSpinNum();
			m_status = GAME_STATUS._ICE_UP;
		}
		
		// Unsubscribed again in _SHOW_RESULT and in OnDestroy.
		EffectManager.FinishPlayEffectEvent += new EventHandler (onFinishShareCoupon);
		
	}

	private void PlayBgSound(){

		// Selects music state 0 before playing; it is used both at the breaker stage and after
		// recovery.
		m_AudioManager.SetMusicState(0);
		m_AudioManager.PlayMusic();


	}

	private void PlayResultSound(){
		m_AudioManager.PlayMusic();
	}

	public void UpdateSpinNum(){
		// The bar shows remaining spins out of m_cInitSpinNum while any remain, and is hidden at
		// zero.
		if(m_iCurrentSpinNum > 0){
			m_MainGameHost.showFreeGameBar(true , m_iCurrentSpinNum , m_cInitSpinNum);
		}else{
			m_MainGameHost.showFreeGameBar(false , m_iCurrentSpinNum , -1);
		}
	}

	#region recovery

	public void RecoverGame(System.Collections.IDictionary dataDic){
		// Only the "fever_map" list is used; a missing or empty list leaves the state untouched.
		System.Collections.IList listData = (System.Collections.IList)dataDic["fever_map"];

		if(listData!=null && listData.Count > 0){
			GetServerDataByKind(FeverDataType._GET_RECOVERY, listData);
		}

	}

	#endregion

	//呼叫Server 要求玩一次FEVER遊戲 **
	public void SendCmdNextLevel(int iChoise = 0)
	{
		Debug.Log("ENTER_FEVER_NEXT_LEVEL", Debug.PrintLevel.all);
		// Tournament requests also carry the player's ticket serial ID.
		if(m_bIsNetMode)
		{
			if(GameData.Instance.IsTournament){
				NetworkConnt.Instance.sendTourFeverGameNextLevel(iChoise , PlayerData.Instance.m_iTicketSerialID);
			}else{
				NetworkConnt.Instance.sendFeverGameNextLevel(iChoise);
			}

		}else{
			FakeServerSendNextLevel();
		}
		m_MainGameHost.EffectController.activeGarbageWin(false);
	}

	//假Server
	private void FakeServerSendNextLevel(){
		
		// Acts only in _SPIN, which ToSpin sets before calling SendCmdNextLevel; m_testIndex picks
		// one of ten scripted spins and is reset to 0 in _SHOW_ICE_BREAKER.
		if(m_status == GAME_STATUS._SPIN){

			int i;
			int[] resultAry			= new int[]{11 , 11 , 12 , 15 , 14 , 12 , 11 , 12, 17 , 18 , 14 , 11 , 12 , 11 , 10 , 15 , 16 , 17 , 18 , 19 , 10 , 11 , 12 , 13 , 14};
			int[] wizardPosAry	= new int[]{-1 , -1 , -1 , -1 , -1  , -1 ,-1 , -1 , -1 ,-1 , -1 , -1 , -1, -1 , -1, -1 , -1 , -1 , -1 , -1 , -1 , -1 , -1, -1 , -1};

			int[] testSpinRow 	= new int[]{2 , 3 , 4};

			int[][] testResultAry   	= new int[][]{new int[]{},
															new int[]{16}, 
															new int[]{},
															new int[]{22,23},
															new int[]{},
															new int[]{},
															new int[]{},
															new int[]{11,21},
															new int[]{},
															new int[]{},};

			int[][] testWizardPosisList 	= new int[][]{new int[]{},
															new int[]{},
															new int[]{11},
															new int[]{6},
															new int[]{1 , 17 , 18},
															new int[]{12 , 13},
															new int[]{7 , 8},
															new int[]{2 , 3},
															new int[]{6 , 16},
															new int[]{1 , 11}};

			double[][] testIceScoreList = new double[][]{new double[]{0,0,0},
															new double[]{0,0,0},
															new double[]{0,0,0},
															new double[]{0,0,0},
															new double[]{0,0,1000},
															new double[]{0,0,0},
															new double[]{0,0,0},
															new double[]{1500,35.5,0},
															new double[]{0,0,0},
															new double[]{0,0,100},};

			// For example, with m_testIndex 4 no cells are turned wild, wizards are marked at
			// cells 1, 17 and 18, and only the third row's breaker scores 1000.
			int[] resultIDList = testResultAry[m_testIndex];
			int[] posIDList = testWizardPosisList[m_testIndex];
			double[] iceScoreList = testIceScoreList[m_testIndex];

			for(i = 0 ; i < resultIDList.Length ; i++){
				resultAry[resultIDList[i]] = m_cWildID;
			}

			for(i = 0 ; i < posIDList.Length ; i++){
				wizardPosAry[posIDList[i]] = m_cNeedCheckWhildID;
			}

			m_resultArray = resultAry;
			m_wizardPosArray = wizardPosAry;
			m_breakerScoreList = iceScoreList;

			// Line wins are computed locally from the scripted grid; key 0 is taken as the line
			// count, key 1 as the per-line match array and key 2 as the line score.
			Dictionary<int, object> dataDict = getBingDataFormResult(m_resultArray);

			if(dataDict == null)
			{
				m_spinGetLineScore = 0;
				m_nShowBingoArray = null;
				m_nShowLineIDArray = null;
			}
			else
			{
				m_spinGetLineScore = (dataDict[2] == null)?(0):((double)dataDict[2]);
				m_nShowBingoArray = dataDict[1] as int[,];
				GetLineShowArray((int)dataDict[0] , m_nShowBingoArray);
			}


			// Mirrors the server's final-win field: running total plus this spin's line score plus
			// all three breaker scores.
			m_thisSpinTotalWin = m_currentTotalWin + m_spinGetLineScore;

			for(i = 0 ; i < m_breakerScoreList.Length ; i++){
				m_thisSpinTotalWin += m_breakerScoreList[i];
			}

			m_testIndex++;
			// The next Update stops the reels on m_resultArray.
			m_status = GAME_STATUS._SPIN_SET_STOP;
		}

	}

	void OnDestroy()
	{
		// Undoes the subscriptions made in Awake and EnterFeverGame.
		NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
		EffectManager.FinishPlayEffectEvent -= onFinishShareCoupon;
		Instance = null;
	}

	#region Recevie Value

	/** 
	 *SpinGame Receive回來的Delegate     
	 */
	public void ReceiveFeverNextLevelDelegate(System.Object sender, System.EventArgs e)
	{
		Debug.Log("ENTER_FEVER_NEXT_LEVEL ReceiveData", Debug.PrintLevel.all);
		NetworkConnt.ReceiveFeverNextLevelArgs args = e as NetworkConnt.ReceiveFeverNextLevelArgs;

		System.Collections.IList listData = (System.Collections.IList)args.m_FeverData["fever_map"];
		// Any fever_id that matches no FeverDataType case falls through GetServerDataByKind and is
		// ignored.
		int feverKind = Convert.ToInt16(args.m_FeverData["fever_id"]);

		if(listData != null){
			GetServerDataByKind((FeverDataType)feverKind, listData);
		}else{
			Debug.LogError("FeverData error");
		}

	}


	/** 
	 * 取得一次GameRequest的期望結果
	 */
	private void GetServerDataByKind(FeverDataType eFeverDataType, System.Collections.IList listData)
	{
		switch(eFeverDataType)
		{
		case FeverDataType._GET_FREE_SPIN_RESULT:
			SetSpinResult(listData);
			break;

		case FeverDataType._GET_TOTAL_WIN_RESULT :
			SetWinResult(listData);break;
		
		case FeverDataType._GET_RECOVERY:
			SetRecoverData(listData);break;
			
		}
	}

	#region _GET_TOTAL_WIN_RESULT

	/// <summary>
	/// Handles the final reply: key 0 is a spin count and key 1 the win shown on the share panel.
	/// </summary>
	private void SetWinResult(System.Collections.IList listData){
		
		foreach(System.Collections.IDictionary tmpDic in listData)
		{
			
			int eDataType = Convert.ToInt32(tmpDic["key"]);
			switch(eDataType)
			{
			case 0:
				m_iResultSpinNum = Convert.ToInt32(tmpDic["value"])	;break;
				
			case 1 :
				m_dResultWinScore = Convert.ToDouble(tmpDic["value"])	;break;
			}
			
		}
		
		m_bIsSendResult = true;

		// CheckShowResult runs straight after with m_bIsSendResult just set, so the state ends as
		// _SHOW_RESULT and the spin count as 0.
		m_status = GAME_STATUS._SPIN_SET_STOP;
		
		CheckShowResult();
	}


	#endregion

	#region _GET_FREE_SPIN_RESULT

	/**
	 * 設定一次SpinGame回來結果
	 */
	private void SetSpinResult(System.Collections.IList listData)
	{
		// Each entry is a key/value pair; keys absent from the reply leave their fields unchanged
		// from the previous spin.
		foreach(System.Collections.IDictionary tmpDic in listData)
		{
			int eDataType = Convert.ToInt32(tmpDic["key"]);
			switch(eDataType)
			{
			case 0://ResultArray
				ConvertWheelDataToArray((System.Collections.IList)tmpDic["value"] , ref m_resultArray); 
				break;
				
			case 1 ://替換Wizard ArrayList
				ConvertWheelDataToArray((System.Collections.IList)tmpDic["value"] , ref m_wizardPosArray); 
				break;
				
			case 2://WinList
				GetSeverBingoLine((System.Collections.IList)tmpDic["value"]);
				break;
				
			case 3://Spin取回的水果分數
				m_spinGetLineScore= Convert.ToDouble(tmpDic["value"]);
				break;
				
			case 4 ://砸碎DealScore
				// Breaker scores arrive as a list of at least three values, one per row.
				ConverIceScoreToArray((System.Collections.IList)tmpDic["value"]); 
				break;
				
				
			case 5://最終贏分
				m_thisSpinTotalWin = Convert.ToDouble(tmpDic["value"]);
				break;
				
			case 6 ://剩餘次數「播放完送分的分數戶+1 後再往下送」
				// _CHECK_SPIN subtracts one from this value on entry.
				m_iCurrentSpinNum = Convert.ToInt32(tmpDic["value"]);
				break;

			case 99://測試假輪帶資料
				Debug.LogWarning("== Get_Fake_Wheel_Data ==");
				// The fake-reel map is parsed at most once per round; ResolveFakeWheel raises a
				// flag that Update then applies.
				if(!m_isFakeWheelAlready)
				{
					try{
						m_iFakeWheelMap = ResolveFakeWheel((System.Collections.IList)tmpDic["value"]);
					} catch {
						Debug.LogError("..ResolveFakeWheel_Fail..");
					}
				}
				break;
			}
			
			
			
		}//end foreach
		// The line score alone sets the win type; after this the next Update stops the reels.
		SetWinType(m_spinGetLineScore);
		m_status = GAME_STATUS._SPIN_SET_STOP;
	}
	#endregion
#endregion



	#region _GET_RECOVERY
	/// <summary>
	/// Restores remaining spins, wizard cells and total win; _RECOVERY is set once per entry, so an
	/// empty list leaves the status unchanged.
	/// </summary>
	void SetRecoverData(System.Collections.IList listData){
		
		foreach(System.Collections.IDictionary tmpDic in listData)
		{
			
			int dataKind = Convert.ToInt32(tmpDic["key"]);
			switch(dataKind)
			{
			case 0: //remainSpin
				m_iCurrentSpinNum = Convert.ToInt32 (tmpDic["value"]);break;

			case 1://replaceWizars
				ConvertWheelDataToArray((System.Collections.IList)tmpDic["value"] , ref m_wizardPosArray);break;
				
			case 2://totalwin
				m_currentTotalWin = Convert.ToDouble (tmpDic["value"]);break;

			default:break;


			case 99://測試假輪帶資料
				Debug.LogWarning("== Get_Fake_Wheel_Data ==");
				if(!m_isFakeWheelAlready)
				{
					try{
						m_iFakeWheelMap = ResolveFakeWheel((System.Collections.IList)tmpDic["value"]);
					} catch {
						Debug.LogError("..ResolveFakeWheel_Fail..");
					}
				}
				break;
			}

			
			m_status = GAME_STATUS._RECOVERY;
		}
	}
	#endregion
	#region sub method
	/// <summary>
	/// Reads exactly the first three values and ignores any extras.
	/// </summary>
	private void ConverIceScoreToArray(System.Collections.IList iceScoreList){
		int i = 0;
		m_breakerScoreList = new double[3];
		
		for(i = 0 ; i < 3 ; i++){
			m_breakerScoreList[i] = Convert.ToDouble(iceScoreList[i]);
		}
	}
	
	/** 
	 * 把server回傳的輪帶結果轉成int array
	 */
	private void ConvertWheelDataToArray(System.Collections.IList reelResultList ,ref int[] targetAry)
	{
		int index = 0;
		// Replaces the caller's array with a fresh 25-cell one; each server reel list is stored
		// reversed.
		targetAry = new int[25];
		
		
		
		
		int k;
		int m;
		int n = 0;
		int j = 0;
		for (k = 0; k < 5; k++)
		{
			System.Collections.IList row = reelResultList[k] as System.Collections.IList;
			int[] tempR = new int[5];
			n=0;
			j=0;
			// Each value must be boxed as long for this foreach cast; a reel with more than five
			// values overruns tempR.
			foreach (long val in row) {
				
				tempR[n] = Convert.ToInt32(val);
				n++;
			}
			
			// For example, reel 1 sent as [a,b,c,d,e] fills cells 5 to 9 with e,d,c,b,a, so cell
			// index = reel*5 + (4 - list position).
			for (j=4; j>=0; j--) {
				targetAry[index] = tempR[j];
				index++;
			}
			
		}

	}

	/** 
	 * 在server給的winList中計算Bingo位置
	 */
	private void GetSeverBingoLine(System.Collections.IList winList)
	{
		// An empty or null list returns early and keeps the previous line data.
		if(winList == null || winList.Count == 0)
			return;
			
		int i = 0;
		int j = 0;
		
		int[] nLineAry = new int[winList.Count];
		int[,] bingoAry = new int[winList.Count , 5];
		
		foreach(System.Collections.IDictionary tmpDic in winList)
		{
			nLineAry[i] = Convert.ToInt16 (tmpDic["line_id"]);
			System.Collections.IList symbolList = (System.Collections.IList)tmpDic["symbols"];
			
			
			j=0;
			foreach(long tmpL in symbolList)
			{
				int tmpID = Convert.ToInt32(tmpL);
				
				// A nonzero symbol value v becomes column 4 - v (1 gives 3, 4 gives 0); 0 means no
				// match and becomes -1.
				if(tmpID != 0)
				{
					bingoAry[i , j] = Convert.ToInt16(4 - tmpID);
					
				}
				else
				{
					bingoAry[i , j] = -1;
					
				}
				j++;
				
			}
			
			i++;
			
		}//end foreach
		
		if(i > 0){
			m_nShowLineNum = (short)i;
			m_nShowBingoArray = bingoAry;
			m_nShowLineIDArray = nLineAry;
			m_AwardControl.AwardLineIDAry = m_nShowLineIDArray;

			#region RECONNECT
			// Spreads the wins into a 50-row table keyed by line ID: line_ids [3,7] fill rows 3
			// and 7, and every other row gets -1.
			int[,] _tmpAry = new int[50 , 5];
			int _tmpIndex = 0, j2 = 0, _tmpLineIndex = 0;

			for(_tmpIndex = 0 ; _tmpIndex < 50 ; _tmpIndex++)
			{
				// Win entries are consumed in order, so they match only if line_ids arrive
				// ascending and within 0 to 49.
				if( _tmpLineIndex < nLineAry.Length && nLineAry[_tmpLineIndex] == _tmpIndex)
				{
					for(j2 = 0; j2 < 5; j2++){
						_tmpAry[_tmpIndex, j2] = m_nShowBingoArray[_tmpLineIndex, j2];
					}
					_tmpLineIndex++;
				}
				else
				{
					for(j2 = 0; j2 < 5; j2++){
						_tmpAry[_tmpIndex, j2] = -1;
					}
				}
			}

			GetLineShowArray(i, _tmpAry);
			#endregion
		}

	}


	/// <summary>
	/// Collects up to showCount line indexes whose first column is matched, sets each line's frame
	/// flags from its columns, and stores the list in AwardLineIDAry; the return value is always
	/// null.
	/// </summary>
	private int[] GetLineShowArray(int showCount , int[,] checkArray){

		int[] showArray = new int[showCount];
		int index = 0;

		// checkArray must have at least m_AwardControl.Lines.Length rows.
		for(int i = 0 ; i < m_AwardControl.Lines.Length ; i++){

			// A line whose first column is -1 is skipped even if later columns match.
			if(checkArray[i , 0] != -1 && index < showCount){
				showArray[index] = i;
				index++;

				bool[] awardFrameMatchList = m_AwardControl.GetAwardFrameMatchList(i);
				if(awardFrameMatchList != null)
				{
					for(int n = 0 ; n < awardFrameMatchList.Length; n++)
					{
						if(checkArray[i , n] != -1)
							awardFrameMatchList[n] = true;
						else
							awardFrameMatchList[n] = false;
					}
				}
			}
		}

		m_AwardControl.AwardLineIDAry = showArray;

		return null;

	}

	/** 
	 * 設定BingoLine的中獎線與內容
	 */
	private void SetBingoLineArray(int[] nShowLineAry , int[,] nCheckAry)
	{
		m_AwardControl.AwardLineIDAry = nShowLineAry;

		// Transposes the result so reelResultList[row, wheel] = m_resultArray[wheel*5+row].
		int[,] reelResultList = new int[5, 5];
		for (int i=0; i<this.m_resultArray.Length; i++) {
			int iWheel = i/5;
			int iRow = i%5;
			
			reelResultList[iRow, iWheel] = m_resultArray[i];
		}
		
		m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID(nShowLineAry , reelResultList, nCheckAry);
		
	}




	/**
	 * 自強化配線中計算連線
	 */
	private Dictionary<int, object> getBingDataFormResult (int[] nResultAry){
		Dictionary<int, object> dataDict = GameData.Instance.GetBingoLineData(nResultAry, -1);

		return dataDict;
	}
	#endregion

	#endregion


	#region MonoBehaviour

	/// <summary>
	/// The object hides itself at once; the network subscription is made here, so replies are
	/// received whenever the object exists.
	/// </summary>
	void Awake()
	{
		Instance = this;
		OpenTourSubWinObj(false);

		SetAllObjActiveOff();

		m_resultPageObject.SetActive(false);
		m_drakBgObject.SetActive(false);

		gameObject.SetActive(false);

		NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += ReceiveFeverNextLevelDelegate;
	}

	private void SetAllObjActiveOff(){

		m_rightIcicle.gameObject.SetActive(false);
		m_leftIcicle.gameObject.SetActive(false);

		foreach(XmasIcicleThwart tmpIT in m_thwartIcicleList){
			tmpIT.gameObject.SetActive(false);
		}

		foreach(XmasIceBreaker tmpBreaker in m_iceBreakerList){
			tmpBreaker.gameObject.SetActive(false);
		}

	}

	void Start()
	{
	}

	#region showA wizardGotoB method
	public void CheckWizardIsWalkOver()
	{

	}

	/** 
	 * 掉一排劈哩啪啦，然後過一點再掉一排閃光
	 */
	public void IceUpLater(){

		//左上方位置ActiveOn
		for(int i = 0; i < m_thwartIcicleList.Length ; i++){
			// Only the first thwart icicle gets true.
			m_thwartIcicleList[i].gameObject.SetActive(true);

			if(i==0){
				m_thwartIcicleList[i].StartIceUp(true);
			}else{
				m_thwartIcicleList[i].StartIceUp(false);
			}
		}
	}

	/**
	 * 掉一排閃光，然後才準備開始出現獎品
	 */
	public void IceUpThwartLater(){
		// Nothing in UpdateStatus leaves _ICE_UP; this method does, moving on to showing the
		// breakers.
		m_status = GAME_STATUS._SHOW_ICE_BREAKER;

		PlayBgSound();
	}

	#endregion

	void Update()
	{
		if(m_bPlayFeverGame){
			// Mirrors changes of the global sound flag into this round's audio.
			if(GameManager.Instance.m_bIsSoundOn != m_bNowSoundOn)
			{
				m_bNowSoundOn = GameManager.Instance.m_bIsSoundOn;
				SetAudioMute(m_bNowSoundOn);
			}
			UpdateStatus();
		}

		// FakeScript
		if(m_isFakeWheelGetFinish)
		{
			// Applies a fake-reel map that a reply parsed, one time per parse.
			SetFakeWheel(m_iFakeWheelMap);
			m_isFakeWheelGetFinish = false;
		}
	}

	//Bingo播放完後，在下Spin
	private void AllWizardForwardJump()
	{
		int totalSize = m_firstRowWizard.Count + m_secondRowWizard.Count + m_thirdRowWizard.Count;

		if(totalSize > 0)
		{
			// One jump sound per spin, delayed 1.25 s, and only if any wizard exists.
			StartCoroutine(playJumpSound());
		}

		WizardForwardJumpFromRow(m_firstRowWizard);
		WizardForwardJumpFromRow(m_secondRowWizard);
		WizardForwardJumpFromRow(m_thirdRowWizard);
	}


	IEnumerator playJumpSound(){
		yield return new WaitForSeconds (1.25f);
		PlaySound (FeverSoundType.XMASICE_JUMP , false);
	}

	//先判斷左邊是否有巫師
	private void WizardForwardJumpFromRow(System.Collections.ArrayList wizardList)
	{
		XmasWizard wizard = null;
		int i = 0;
		if(wizardList.Count > 0)
		{
			for(i = 0 ; i < wizardList.Count ; i++)
			{
				wizard = wizardList[i] as XmasWizard;
				wizard.JumpToNext();
				
			}//end for
		}//end if
	}


	/** 
	 * 送獎品，巫師尖叫位置後，檢查代入Spin後的巫師和Bingo是否中獎

	 */
	IEnumerator checkSpinStopLater()
	{
		// Runs after the reels stop: new wizards appear, wizard cells are hidden, line wins are
		// shown, and then the ice step starts.
		yield return new WaitForSeconds(0.2f);


		#region 為Disk holder鑿箱子
		//1.出現小丑送示意送分，送完立刻消失
		bool bIsCreateNewWizard = CheckIsCreateNewWizard();
		if (bIsCreateNewWizard) {


			// #Witch Sound Laught
			PlayWizardLaughter();

			yield return new WaitForSeconds ((float)0.03f);
			// Hides the reel symbols under the newly created wizards and empties the pending list.
			HideCreateWizardSymbol ();
		}
		#endregion


		yield return new WaitForSeconds ((float)0.03f);
		#region 出現巫師
		//2.出現巫師，出現後巫師消失
		CheckOriginWizardSetDisk(false);
		#endregion




		if(bIsCreateNewWizard){
			yield return new WaitForSeconds(0.5f);
		}else{
			yield return new WaitForSeconds(0.2f);
		}
		#region 表演巫師區間分數 與 連線

		if(m_spinGetLineScore > 0)
		{
			ShowBingo();

			m_currentTotalWin = m_currentTotalWin + m_spinGetLineScore;
			// The total is stored without refreshing the display; the display updates after each
			// ice score.
			SetWinNum(m_currentTotalWin, false, false);

			// When the win counts above normal, this coroutine ends here and FinishShareCoupon
			// does the same stop-and-play-ice steps.
			if(!CheckIsNormalWinAbove())
			{
				m_bIsAddScore = true;


//	判斷一般贏分有沒有大於大贏分設定值，有的話由CheckIsNormalWinAbove做Enable!,所以不直接給1ff
				float fLineDelaySec = m_AwardControl.showSeconds - 0.3f;
				yield return new WaitForSeconds(fLineDelaySec + 2);
	
				StopShowBingo();
				CheckWizardPlayIce();



			}
		}
		else
		{
			m_bIsAddScore = false;
			// 即使extra不應該馬上停線
			yield return new WaitForSeconds (0.2f);
			CheckWizardPlayIce();
		}
		#endregion

	}



	public override void FinishShareCoupon ()
	{
		base.FinishShareCoupon ();
		// Music resumes only when the win type reaches BigWin, the same condition under which
		// PauseMusicWhenBigWinMusicIsPlaying pauses it.
		if (GameData.Instance.IsWinTypeAbove (GameData.WIN_TYPE.BigWin)) {
			m_AudioManager.PlayMusic ();
		}
		m_bIsAddScore = true;
		StopShowBingo ();
		CheckWizardPlayIce ();
	}


	/// <summary>
	/// Run before each spin so the wizard cells show wild symbol 1 again.
	/// </summary>
	private void SetWizardAppearBeforeSpin()
	{
		CheckWizardSymbolAppear(m_firstRowWizard);
		CheckWizardSymbolAppear(m_secondRowWizard);
		CheckWizardSymbolAppear(m_thirdRowWizard);
	}

	/**
	 * 顯示所有巫師
	 */
	void CheckWizardSymbolAppear(System.Collections.ArrayList wizardRow)
	{
		int i = 0;
		int j = 0;
		int row = 0;
		
		XmasWizard wizard = null;
		
		for(i = 0; i < wizardRow.Count; i++)
		{
			wizard = wizardRow[i] as XmasWizard;
			
			row = wizard.wheelPos;
			j = wizard.rowPos;
			
			// Maps rowPos 0, 1 and 2 to grid rows 3, 2 and 1; wheelPos is used as the wheel index.
			switch(j)
			{
				case 0: j = 3 ;break;
				case 1: j = 2 ;break;
				case 2: j = 1 ;break;
			}

			m_MainGameHost.ShowSymbolByWheelIndex(row , j);
			m_MainGameHost.FeatureGameChangeSymbolByIndex(row, j , 1);



		}
	}


	/** 
	 * 把Result中為 "巫師" 的部分，鑿箱子
	 */
	private void CheckOriginWizardSetDisk(bool bIsCreateWizard = false)
	{
		// With true (recovery), wizards are rebuilt from m_wizardPosArray and their cells queued
		// for hiding; with false, marked cells are only hidden.
		int i = 0;
		
		for(i = 0; i < 25; i++)
		{
			
			if(m_wizardPosArray[i] == 1)
			{
				int wheel = i / 5;
				int row = i % 5;
				
				if(row >= 1 && row <= 3)
				{
					if(bIsCreateWizard)
					{
						int rowIndex = 0;
						
						switch(row)
						{
							case 1: rowIndex = 2 ;break;
							case 2: rowIndex = 1 ;break;
							case 3: rowIndex = 0 ;break;
						}
						
						CreateNewWizardFromPos(wheel, rowIndex);
						m_createWizardPostList.Add(i);
					}
					else
					{
						m_MainGameHost.HideSymbolByWheelIndex(wheel , row);
						
					}
						
					
				}
			}
		}
		
	}




	/** 
	 * 檢查巫師咬冰川，分數爆衝
	 */
	private void CheckWizardPlayIce()
	{
		// Starts the per-row ice loop at row 0.
		m_status = GAME_STATUS._PLAY_ICE;

		m_iCheckPlayIceIndex = 0;
		CheckIsPlayIce();

	}

	/** 
	 * 帶回Delegate的方法，以便做下一次咬冰川
	 */
	public void PlayIceEnd()
	{
		// Continues the ice loop after a row's animation; toPlayIce does not call it, so the loop
		// moves on only through this method.
		StartCoroutine(PlayIceEndHandle());
	}
	
	private IEnumerator PlayIceEndHandle()
	{
		// Shows the wizard's reel cell again, switched to symbol 1, before the wizard is
		// destroyed.
		int iRow = m_WizardOfPlayIce.rowPos;
		int iWheel = m_WizardOfPlayIce.wheelPos;
		int iRowDown = 0;
		
		switch(iRow)
		{
			case 0: iRowDown = 3 ;break;
			case 1: iRowDown = 2 ;break;
			case 2: iRowDown = 1 ;break;
		}
		
		m_MainGameHost.ShowSymbolByWheelIndex(iWheel ,iRowDown);
		m_MainGameHost.FeatureGameChangeSymbolByIndex(iWheel, iRowDown, 1);		//切回真正圖片
		
		yield return new WaitForSeconds(0.05f);
		
		ClearXmasXizardFromPos(m_WizardOfPlayIce, m_iCheckPlayIceIndex);
		m_WizardOfPlayIce = null;
			
		
		// Adds this row's score and refreshes the display with animation, then looks for the next
		// scoring row.
		m_currentTotalWin = m_currentTotalWin + m_dScoreOfPlayIce;
		SetWinNum(m_currentTotalWin);


		m_iCheckPlayIceIndex++;
		CheckIsPlayIce();
	}


	/** 
	 * 執行遊戲中每輪的送分
	 */
	private void CheckIsPlayIce()
	{
		int i = 0;
		double tempScore = 0;

		bool bIsExitLoop = false;
		

		// An index outside 0 to 2 ends the loop and goes straight to the spin check.
		if(m_iCheckPlayIceIndex < 0 || m_iCheckPlayIceIndex >= 3){
			bIsExitLoop = false;
		}else{
			#region
			// Finds the first row from the current index with a positive score; for example,
			// scores {1500, 35.5, 0} play row 0, then row 1, then go to CheckSpinNum.
			for(i = m_iCheckPlayIceIndex; i < 3; i++){
				tempScore = getPlayIceScore(i);
				
				if(tempScore > 0)
				{
					m_dScoreOfPlayIce = tempScore;
					m_iCheckPlayIceIndex = i;
					bIsExitLoop = true;
					
					break;
				}
			}//end for
			#endregion
		}


		
		if(bIsExitLoop)
		{
			m_bIsAddScore = true;
			StartCoroutine(toPlayIce());
		}
		else
		{
			Debug.Log("server total win:" + m_thisSpinTotalWin , Debug.PrintLevel.all);
			//Fever繼續或停住
			CheckSpinNum();
		}
	}

	/// <summary>
	/// Plays the wheel-0 wizard of the current row, waits 2 s, and then shows that row's breaker
	/// gift; if no such wizard exists, nothing plays.
	/// </summary>
	IEnumerator toPlayIce()
	{
		CheckPlayIceWizard();

		if(m_WizardOfPlayIce != null)
		{
			m_WizardOfPlayIce.PlayIce();
			yield return new WaitForSeconds(2);

			m_iceBreakerList[m_iCheckPlayIceIndex].PlayGiftAnimation(m_dScoreOfPlayIce);

	
		}
		
	}


	/** 
	 * 判斷 Fever FreeSpin遊戲是否要繼續
	 */
	private void CheckSpinNum()
	{
		// Entering _CHECK_SPIN subtracts one spin: for example, 10 becomes 9 and spins again,
		// while 1 becomes 0 and goes to SpinEndAction.
		SetWizardAppearBeforeSpin();
		UpdateSpinNum();
		m_status = GAME_STATUS._CHECK_SPIN;
	}

	/**
	 * 若server傳回贏分與スロット次數結束，判斷是否出現結算頁面
	 */
	private void CheckShowResult()
	{
		if(m_bIsSendResult)
		{
			m_iCurrentSpinNum = 0;
			m_status = GAME_STATUS._SHOW_RESULT;
		}
	}

	private void SpinEndAction()
	{

		// If the last spin added no score, _REQUEST_RESULT skips its 2.3 s wait.
		if(!m_bIsAddScore)
		{
			m_bIsWinScoreStop = true;
		}
		else
		{
			m_bIsWinScoreStop = false;
		}

		m_status = GAME_STATUS._REQUEST_RESULT;
		SendCmdNextLevel(0);
	}

	private void CheckPlayIceWizard()
	{
		System.Collections.ArrayList wizardRow = null;
		int i;
		
		XmasWizard wizard = null;

		// Only the first wizard in the row list with wheelPos 0 is chosen; if none has it, the
		// field stays null from the previous clear.
		switch(m_iCheckPlayIceIndex)
		{
			case 0 : wizardRow = m_firstRowWizard ;break;
			case 1 : wizardRow = m_secondRowWizard ;break;
			case 2 : wizardRow = m_thirdRowWizard ;break;
		}

		for(i = 0; i < wizardRow.Count; i++)
		{
			wizard = wizardRow[i] as XmasWizard;
			if(wizard.wheelPos == 0)
			{
				m_WizardOfPlayIce = wizard;
				break;
			}
		}

	}

	private double getPlayIceScore(int index){

		// Without scores, every row counts as 0; index must be below the list length.
		if(m_breakerScoreList!=null)
			return m_breakerScoreList[index];

		return 0d;
	}


	private void StopShowBingo()
	{
		m_AwardControl.StopAwardDisplaySequence();
		m_MainGameHost.EffectController.activeGarbageWin(false);
	}


	public override void PauseMusicWhenBigWinMusicIsPlaying ()
	{
		if (GameData.Instance.IsWinTypeAbove (GameData.WIN_TYPE.BigWin)) {
			m_AudioManager.PauseMusic ();
		}
	}

	private void ShowBingo()
	{
		StartCoroutine(SendShowWinEffectEvent ());
	}

	/// <summary>
	/// Creates a wizard for each wild in grid rows 1 to 3 that has none yet; for example, index 12
	/// is wheel 2, row 2, so it goes into the second list as rowPos 1.
	/// </summary>
	private bool CheckIsCreateNewWizard()
	{
		bool bIsCreate = false;
		int i = 0;
		for(i = 0 ; i < m_resultArray.Length ; i++){

			if( m_resultArray[i] == m_cWildID ){

				int wheel = i / 5;
				int row = i % 5;

				if(row >= 1 && row <= 3)
				{
					int rowUp = DownRowToUpRow(row);

					bool bGetWizard = CheckIsHaveWizardFromPos(wheel, rowUp);
					if(!bGetWizard)
					{
						CreateNewWizardFromPos(wheel, rowUp);
						m_createWizardPostList.Add(i);//將新產生的巫師記錄一下
						bIsCreate = true;
					}

				}
			}
		}

		return bIsCreate;
	}

	private void HideCreateWizardSymbol()
	{
		int i = 0;
		for(i = 0 ; i < m_createWizardPostList.Count ; i++){
			int wheel = m_createWizardPostList[i] / 5;
			int row = m_createWizardPostList[i] % 5;
			m_MainGameHost.HideSymbolByWheelIndex(wheel ,row);
		}
		m_createWizardPostList.Clear();
	}


	/** 
	 * 確認當前位置是否已有巫師
	 */
	private bool CheckIsHaveWizardFromPos(int iWheelIndex, int iRowIndex)
	{
		// Looks only in the list for iRowIndex and matches both wheelPos and rowPos.
		bool bResult = false;
		System.Collections.ArrayList wizardRow = null;
		int i = 0;
		XmasWizard wizard = null;

		switch(iRowIndex){//上中下
			case 0 : wizardRow = m_firstRowWizard ;break;
			case 1 : wizardRow = m_secondRowWizard ;break;
			case 2 : wizardRow = m_thirdRowWizard ;break;
		}

		if(wizardRow.Count > 0){
			for(i = 0 ; i < wizardRow.Count; i++){

				wizard = wizardRow[i] as XmasWizard;
				if(wizard.wheelPos == iWheelIndex && wizard.rowPos == iRowIndex){
					bResult = true;
					break;
				}
			}
		}

		return bResult;
	}

	/**
	 * 產生WizardPrefab
	 */
	private void CreateNewWizardFromPos(int iWheelIndex, int iRowIndex)
	{
		// Clones the template under the same parent with its local scale, sets its position, and
		// adds it to the row list; a row index outside 0 to 2 is created but not tracked.
		GameObject wizardObj = GameObject.Instantiate(m_defaultWizard.gameObject);
		Vector3 defaultLocalsScale = wizardObj.transform.localScale;
		Vector3 localsScale = new Vector3 (defaultLocalsScale.x, defaultLocalsScale.y, defaultLocalsScale.z);
		wizardObj.transform.parent = m_defaultWizard.gameObject.transform.parent;
		wizardObj.transform.localScale = localsScale;
		
		wizardObj.SetActive(true);

		XmasWizard wizard = wizardObj.GetComponent<XmasWizard>();

		wizard.SetInitPosIndex(iWheelIndex, iRowIndex);
		wizard.Standby();

		switch(iRowIndex)
		{
			case 0 : m_firstRowWizard.Add(wizard) ;break;
			case 1 : m_secondRowWizard.Add(wizard) ;break;
			case 2 : m_thirdRowWizard.Add(wizard) ;break;
		}
	}

	/// <summary>
	/// Grid rows 1, 2 and 3 become rowPos 2, 1 and 0; any other value is returned unchanged.
	/// </summary>
	private int DownRowToUpRow(int iRow)
	{
		switch(iRow)
		{
			case 1: iRow = 2 ;break;
			case 2: iRow = 1;break;
			case 3: iRow = 0 ;break;
		}
		return iRow;
	}


	private void ToSpin()
	{
		m_WheelControl.SpinAll(WheelController.SpinSpeed.Fast , Wheel.RotateDirection.Down);//FeatureWheelController.
		// _SPIN must be set before SendCmdNextLevel, because the offline script acts only in that
		// state.
		m_status = GAME_STATUS._SPIN;
		SendCmdNextLevel(0);
		AllWizardForwardJump();
	}


	private void ClearAllXmasWizard()
	{
		ClearXmasWizardRow(m_firstRowWizard);
		ClearXmasWizardRow(m_secondRowWizard);
		ClearXmasWizardRow(m_thirdRowWizard);


	}

	/// <summary>
	/// Destroys every wizard object in the list and then empties it.
	/// </summary>
	private void ClearXmasWizardRow(System.Collections.ArrayList wizardRow)
	{
		int i = 0;
		XmasWizard wizard = null;
		
		for(i = 0; i < wizardRow.Count ; i++)
		{
			wizard = wizardRow[i] as XmasWizard;
			Destroy(wizard.gameObject);
		}
		
		wizardRow.Clear();
	}


	private void ClearXmasXizardFromPos(XmasWizard wizard, int iRow)
	{
		if(wizard != null)
		{
			System.Collections.ArrayList wizardRow = null;
			switch(iRow)
			{
				case 0 : wizardRow = m_firstRowWizard ;break;
				case 1 : wizardRow = m_secondRowWizard ;break;
				case 2 : wizardRow = m_thirdRowWizard ;break;
			}
			
			if(wizardRow != null)
			{
				// The wizard must be in the list: IndexOf gives -1 otherwise, and RemoveAt(-1)
				// throws.
				int iIndex = wizardRow.IndexOf(wizard);
				wizardRow.RemoveAt(iIndex);
				
				Destroy(wizard.gameObject);
			}
		}
	}


	#region ReplayGame
	/// <summary>
	/// Rebuilds the table after recovery: icicles shown, wizards recreated, the win restored, and
	/// breakers shown, before the normal spin check, which subtracts one spin.
	/// </summary>
	IEnumerator recoveryHandle(){

		UpdateSpinNum();




		m_rightIcicle.gameObject.SetActive(true);
		m_leftIcicle.gameObject.SetActive(true);

		foreach(XmasIcicleThwart icicle in m_thwartIcicleList){
			icicle.gameObject.SetActive(true);
		}


		CheckOriginWizardSetDisk(true);	/** 為Disk holder鑿箱子*/

		SetWinNum (m_currentTotalWin, false, true);

		#region 送分獻禮遊戲中，出現冰川，出現後冰川消失

		float fDelay = 0.1f;
		for(int index=0; index <  m_iceBreakerList.Length; index++)
		{
			m_iceBreakerList[index].gameObject.SetActive(true);
			m_iceBreakerList[index].SetNormalAppear(fDelay);
		}

		yield return new WaitForSeconds(0.03f);

		if(m_createWizardPostList.Count > 0)
		{
			HideCreateWizardSymbol();
		}
		#endregion

		yield return new WaitForSeconds(0.2f);
		CheckSpinNum();


	}
	#endregion



	#region CloseResult
	private void OnClickCloseResult()
	{
		// Ignored unless the result page is open; the tween shrinks the page over 1 s and then
		// calls OnResultCloseEnd.
		if(m_status == GAME_STATUS._WATCH_RESULT)
		{
			Vector3 targetLocalsScale = new Vector3 (0.001f,0.001f,0.001f);
			m_resultPageObject.transform.localScale = Vector3.one;
			
			TweenScale ts = TweenScale.Begin (m_resultPageObject, 1.0f, targetLocalsScale);
			ts.method = UITweener.Method.EaseInBack;
			ts.callWhenFinished = "OnResultCloseEnd";
			ts.eventReceiver = gameObject;
			
			m_status = GAME_STATUS._CLOSE_RESULT;
		}
	}

	#endregion


	//大企業ver 不需要coin rain
	private void OnResultCloseEnd(){
		// Ends the round: IsEnding reports true, Update stops stepping, and the fake-reel map may
		// load again next round.
		m_status = GAME_STATUS._CLOSE_RESULT;
		m_status = GAME_STATUS._NONE;
		
		bIsEnding = true;
		m_bPlayFeverGame = false;

		gameObject.SetActive(false);

		m_resultPageObject.SetActive(false);
		m_drakBgObject.SetActive(false);


		m_isFakeWheelAlready = false;			// FAKESCRIPT
	}


	#endregion

	#region Game status

	//Update status
	public void UpdateStatus()
	{
		bool bIsFirstUpdate = false;
		int i = 0;
		// A state change resets m_statusTimer and marks the first update, so entry actions run
		// once.
		if(m_status != m_lastStatus)
		{
			m_lastStatus = m_status;
			m_statusTimer.Reset();
			bIsFirstUpdate = true;
		}
		switch(m_status)
		{
		case GAME_STATUS._SPIN_SET_STOP :

			m_WheelControl.StopAll(m_resultArray, WheelController.StopMode.Fast);
			m_status = GAME_STATUS._SPIN_WAIT_STOP;
			break;
		case GAME_STATUS._SPIN_WAIT_STOP :
			// Polls every frame until all wheels stop, then hands off to the checkSpinStopLater
			// coroutine.
			if(m_WheelControl.IsAllStop())
			{
				m_status = GAME_STATUS._SPIN_WAIT_CHECK;
				StartCoroutine(checkSpinStopLater());
			}
			break;
		case GAME_STATUS._ICE_UP :
			if(bIsFirstUpdate)
			{
				PlaySound(FeverSoundType.ICE_UP , false);
				
				m_leftIcicle.gameObject.SetActive(true);
				m_leftIcicle.StartIceUp(false);
				
				m_rightIcicle.gameObject.SetActive(true);
				m_rightIcicle.StartIceUp(true);
				
			}
			break;
			
		case GAME_STATUS._SHOW_ICE_BREAKER:
			if(bIsFirstUpdate)
			{
				m_fDelay = 1.5f;
				for(i = 0;i<m_iceBreakerList.Length;i++)
				{
					m_iceBreakerList[i].gameObject.SetActive(true);
					m_iceBreakerList[i].SetNormalAppear(m_fDelay);
				}
				
				m_timer.Reset();
			}
			else if(m_timer.IsAbove(m_fDelay , true))
			{
				if(!m_bIsNetMode){
					m_testIndex = 0;
				}
				ToSpin();
			}
			break;

			
		case GAME_STATUS._CHECK_SPIN:
			if(bIsFirstUpdate)
			{
				m_iCurrentSpinNum = m_iCurrentSpinNum - 1;
				
				if(m_iCurrentSpinNum > 0)
				{
					UpdateSpinNum();
					ToSpin();
				}
				else
				{
					SpinEndAction();
				}
			}
			break;

		case GAME_STATUS._REQUEST_RESULT:
			if(!m_bIsWinScoreStop)
			{
				if(m_statusTimer.IsAbove(2.3f, true))
				{
					m_bIsWinScoreStop = true;
					CheckShowResult();
				}
			}
			break;
			
		case GAME_STATUS._SHOW_RESULT:
			
			// After a short delay the share panel shows the final win, and the board, wizards,
			// free-game bar and effect subscription are cleared.
			if(m_statusTimer.IsAbove(0.1f , true))
			{
				m_AudioManager.StopMusic();

				NewAwardProcessData.ShareAwardArgs args = new NewAwardProcessData.ShareAwardArgs ();
				args.dWinNum = m_dResultWinScore;
				args.callback = new EffectManager.CloseSharePanelCallback (OnResultCloseEnd);
				MainGameAgent.Instance.getMainGameHostInstance ().OpenShareAwardPanel (args);

				m_status = GAME_STATUS._WATCH_RESULT;
				OpenTourSubWinObj(false);

				m_MainGameHost.showFreeGameBar(false , 0 , -1);
				SetWinNum(0 , false);

				ClearAllXmasWizard();
				SetAllObjActiveOff();

				EffectManager.FinishPlayEffectEvent -= new EventHandler (onFinishShareCoupon);
			}
			
			break;
		case GAME_STATUS._RECOVERY:
			if(bIsFirstUpdate){
				//1.wizard show up. 2. score add(fake, not credit. just add), 3. ice reveal & iceBreak show up.
				StartCoroutine(recoveryHandle());
			}
			break;
		}
	}

	/// <summary>
	/// Each tournament helper does nothing when TourSceneManager has no instance.
	/// </summary>
	private void OpenTourSubWinObj(bool bEnable){
		if(TourSceneManager.Instance != null){
			TourSceneManager.Instance.OpenTourSubWinObj(bEnable);
		}
	}

	private void SetTourSubWinScore(double dScore){
		if(TourSceneManager.Instance != null){
			TourSceneManager.Instance.SetTourSubWinScore(dScore);
		}
	}

	private void SetTourSubWinScoreToZero(){
		if(TourSceneManager.Instance != null){
			TourSceneManager.Instance.SetTourSubWinScoreToZero();
		}
	}

	#endregion


	#region Test Fake Wheel script

	/// <summary>
	/// Set by ResolveFakeWheel and consumed by Update.
	/// </summary>
	private bool m_isFakeWheelGetFinish = false;
	private bool m_isFakeWheelAlready = false;
	private int m_testIndex = 0;

	/// <summary>
	/// Five reel slots; wheels missing from the reply stay null.
	/// </summary>
	private short[][] m_iFakeWheelMap = new short[5][];
	
	
	/// <summary>
	/// Reads only the first dictionary in the list, keyed "0" to "4", and converts each symbol to
	/// short.
	/// </summary>
	private short[][] ResolveFakeWheel (System.Collections.IList lWheelData)
	{
		int iWheelCnt = 5;
		int Index = 0;
		short[][] sResult = new short[iWheelCnt][];
		System.Collections.IDictionary idFakeWheelMap = (System.Collections.IDictionary)lWheelData[Index];
		for (int iWheel = 0; iWheel < iWheelCnt; iWheel++) {
			if(idFakeWheelMap.Contains(iWheel.ToString()))
			{
				System.Collections.IList symbolList  = (System.Collections.IList)idFakeWheelMap[iWheel.ToString()];
				sResult[iWheel] = new short[symbolList.Count];
				for (int i = 0; i < symbolList.Count ;i++)  {
					sResult[iWheel][i] = System.Convert.ToInt16 (symbolList [i]);
				}
			}
		}
		
		m_isFakeWheelGetFinish = true;
		Debug.LogWarning("m_isFakeWheelGetFinish ::" + m_isFakeWheelGetFinish);
		
		return sResult;
	}
	
	/**
	 * 設定假輪帶
	 */
	private void SetFakeWheel (short[][] _wheelData)
	{
		// Applies the map at most once per round; OnResultCloseEnd clears the guard.
		if(m_isFakeWheelAlready){ return; }
		Debug.LogWarning("*******************SetFakeWheel*******************");
		
		m_MainGameHost.SetFakeWheel(_wheelData);
		
		m_isFakeWheelGetFinish = false;
		m_isFakeWheelAlready = true;
	}


	#endregion
}
