/*
 * Runs a fever round as a delayed state machine. ChangeState records the next GameState, and a
 * coroutine dispatches it after a delay, so each step (spin, stop, reward check, lock animation,
 * line display, end) is its own scheduled call. EnterFeverGame either resolves recovery data
 * passed in or asks the server for the first level, then polls a flag until the reply arrives.
 * Server replies come through ReceiveFeverNextLevelDelegate, which fills the shared map, lock and
 * win fields and raises the flags that the repeating CheckInitDataAPIGet and CheckNextLevelAPI
 * polls wait on. Each coin spin charges TotalBet times the current level count. A result packet,
 * rather than a level packet, routes CHECK_REWARD toward FEVER_OVER and EndFever.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThreePigsMgFeverMainControl : FeverGameBase {
	public int FeverSymbolID = 2;
	public MainGameHostPlus m_MainGameHostPlus;
	public ThreePigsMgFeverMainSymbolLock m_FeverSymbolLock;
	public AudioManager m_AudioManager;

	/// <summary>
	/// State being dispatched; only the ChangeState coroutine writes it, copying m_NextGameState
	/// after the delay.
	/// </summary>
	private GameState _nGameState;
	/// <summary>
	/// Shared by every pending ChangeState coroutine, so if a second ChangeState call comes before
	/// the first delay ends, both coroutines dispatch the later state.
	/// </summary>
	private GameState m_NextGameState;

	private bool m_isEnding = false;			// 結束
	private bool m_isFeverEND = false;
	private bool m_isBonus = false;				// 觸發bonus
	private bool m_isCanUnlock = true;		// 可否解鎖整盤
	/// <summary>
	/// Set by ResolveInitData and cleared by CheckInitDataAPIGet once it moves on to INIT.
	/// </summary>
	private bool m_isInitDataAPIGet = false;		// API取得
	/// <summary>
	/// Set by ResolveFeverNextLevel or ResolveResultData and cleared by CheckNextLevelAPI, which
	/// then moves to STOP_WHEEL.
	/// </summary>
	private bool m_isNextLevelAPIGet = false;		// Next Level API取得
	private bool m_isRecover = false;				// 有無Recovery
	/// <summary>
	/// False after a level packet and true after a result packet; CheckReward uses it to choose
	/// between another spin and the end-of-round path.
	/// </summary>
	private bool m_isHit = false;					// free狀態一有獎狗封包

	// == 按鈕鎖定相關
	private bool m_isCanSpin = false;			// 可否按下Spin
	/// <summary>
	/// Set by the unlock button. While true, SpinEvent returns at once, StopWheel skips StopAll,
	/// and the idle branch of ReadyToSpin leaves the buttons off.
	/// </summary>
	private bool m_isFeverBreak = false;			// 結束中無法按下spin,不能再等待轉動

	private bool m_isAutoSpin = false;

	/// <summary>
	/// Starts at 1 on entry and rises by one per coin spin; the affordability check and the charge
	/// both multiply TotalBet by it.
	/// </summary>
	private int m_iFeverCnt = 1;							// Fever實際在第幾關
	/// <summary>
	/// Music track index cycled by SetMusicState through 0..3.
	/// </summary>
	private int m_iMusicState = 0;
	/// <summary>
	/// 25 entries read as five groups of five; SetBingoLineArray turns them into a 5x5 grid.
	/// </summary>
	private int[] m_iOrgMapAry = new int [25];			// wheel的所有symbol
	private int[] m_iLockMapAry = new int [25];			// lock的symbol
	private float m_fTotalBet = 0f;						// totalBet情況
	// 目前統一事件
	private bool m_IsLevelUp = false;

	// 中獎結果
	private int[] m_ShowLineIDArray;							// 中獎線
	private int[,] m_ShowBingoArray;							// 中獎symbol
	/// <summary>
	/// Winning-line data from GetBingoLineArray; ShowLine reads key 0 as the line ID array and key
	/// 1 as the per-line symbol array.
	/// </summary>
	private Dictionary<int, object> m_BingoLin = new Dictionary<int, object>();
	private float m_fTotalWin = 0;							// 總贏得
	/// <summary>
	/// One flag per reel, true when _CheckWheelLocked counted all three middle rows of that reel as
	/// locked; used to mute that reel's stop sound.
	/// </summary>
	private bool[] m_AllLockAry = new bool[5];

	/// <summary>
	/// Previous wheel data kept by _CheckWheelLocked as the baseline for the next check; EndFever
	/// clears it so the next entry starts fresh.
	/// </summary>
	private IList m_LastWheelData;

	/// <summary>
	/// Time of the last press on the fever spin button, compared against the release in
	/// SpinBtnPress.
	/// </summary>
	private float m_fPressDownTime = 0;						// Spin Button用
	private float m_fPressUpTime = 0;

	public GameObject m_ObjSpinButton;
	public GameObject m_ObjUnlockedWildButton;
	public GameObject m_ObjLoading;
	public UILabel m_PropCnt;

	public UIComboButton[] userControlButtons;
	public GameObject m_UnlockBtnShine;
	public UIComboButton propsButtons;

	public GameObject m_SliceCon;
	public SliceInputHandler m_SliceInput;

	#region Data
	// 遊戲控制狀態
	public enum GameState
	{
		/// <summary>
		/// States with an empty case in ChangeState (NONE, WAIT_FOR_CONNECT, ENTER, SPIN_WHEEL,
		/// ANIMATION_UNLOCK) do nothing on arrival and wait for another ChangeState call.
		/// </summary>
		NONE = 0,
		WAIT_FOR_CONNECT,		// 等待連線結果
		ENTER,					// 進入Fever
		RECOVERY,				// 重新接回Fever
		INIT,					// 初始畫面
		READY_TO_SPIN,			// 準備spin
		SPIN_WHEEL,				// spin的狀態
		STOP_WHEEL,				// 停輪的行為
		ANIMATION_LOCK,			// 鎖定的行為
		ANIMATION_UNLOCK,		// 解鎖全盤的行為
		CHECK_REWARD,			// 有無獎項
		SHOWLINE,				// 中獎線展示
		STOP_SHOW_LINE,			// 收回中獎線的行為
		CHECK_BONUS,			// 檢查是否有bonus
		FEVER_OVER,				// 整輪結束
		RESULT,					// 進入結算畫面
		END,					// 完全結束
	}
	// 封包來源
	private enum FeverDataKind
	{
		/// <summary>
		/// Cast from the "fever_id" field of a server reply in ResolveServerDataByKind; values not
		/// listed here are ignored.
		/// </summary>
		NONE = -1,
		LEVEL = 2,			// 進入下一層
		RECOVER = 3,		// 重接
		RESULT = 4,		// 結算局接續的封包
		INIT = 5,				// 剛進入時
	}
	// 封包內容KEY
	private enum FeverDataKey
	{
		/// <summary>
		/// Cast from each entry's "key" field while resolving a reply; each Resolve method acts on
		/// its own subset of these keys and skips the rest.
		/// </summary>
		None = -1,
		TOTAL_WIN = 2,		// 該局贏得
		ORG_MAP = 3,		// 該局符號
		SET_LOCK_MAP = 4,	// 該局鎖定符號
		BIN_GOLINE = 5,		// 該局中獎線
		RE_SET_LOCK_MAP = 6,	// 回復鎖定符號
		BONUS = 30,		// 觸發Bonus
	}
	#endregion

	/// <summary>
	/// Reports m_isEnding, which EndFever sets and EnterFeverGame and the resolve methods clear.
	/// </summary>
	public override bool IsEnding { get { return m_isEnding; } }

	#region Unity函式
	void Start () {
		// Both fever buttons stay hidden until InitFeverObject shows them on entry.
		m_ObjSpinButton.SetActive (false);
		m_ObjUnlockedWildButton.SetActive (false);
	}

	void OnDestroy()
	{
		// Drops the handlers and repeating invokes that could otherwise still call into this
		// destroyed object.
		NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
		EffectManager.FinishPlayEffectEvent -= this.onFinishShareCoupon;
		CancelInvoke ("SpinBtnCheck");
		CancelInvoke ("ReadyToSpin");
	}
	#endregion

	#region 狀態變數
	private void ChangeState( GameState _state , float _fDelay )
	{
		// Example: ChangeState(CHECK_REWARD, 0.3f) stores CHECK_REWARD, and 0.3 seconds later the
		// coroutine copies it into _nGameState and runs CheckReward.
		m_NextGameState = _state;
		StartCoroutine(ChangeState(_fDelay));
	}

	private IEnumerator ChangeState(float _fDelay)
	{
		yield return new WaitForSeconds(_fDelay);
		_nGameState = m_NextGameState;
		ChangeState();
	}

	private void ChangeState()
	{
		Debug.Log (":: ChangeState ::  " + _nGameState, Debug.PrintLevel.all);
		// Each case either runs a step method that schedules its own successor or chains straight
		// to the next state; FEVER_OVER, RESULT and END are spaced 0.1 seconds apart.
		switch(_nGameState)
		{
		case GameState.NONE: break;
		case GameState.WAIT_FOR_CONNECT: break;
		case GameState.ENTER:
			break;
		case GameState.INIT:
			InitFever ();
			break;
		case GameState.RECOVERY:
			RecoverFever ();
			break;
		case GameState.READY_TO_SPIN:
			// ReadyToSpin repeats every 0.2 seconds until a spin or the end of the round cancels
			// it, so autoplay, props and slice input are picked up by polling.
			InvokeRepeating ("ReadyToSpin", 0, 0.2f);
			break;
		case GameState.SPIN_WHEEL: break;
		case GameState.STOP_WHEEL:
			StopWheel ();
			break;
		case GameState.CHECK_REWARD:			// 檢查第一轉結果
			CheckReward ();
			break;
		case GameState.ANIMATION_LOCK:			// 鎖定動畫
			ContinueFever ();
			break;
		case GameState.SHOWLINE:			// 顯示Award Line.
			ShowLine();
			break;
		case GameState.ANIMATION_UNLOCK: break;		// 解鎖動畫
		case GameState.STOP_SHOW_LINE:		// 收到ShowLine.
			StopShowBingo();
			ChangeState(GameState.CHECK_BONUS, .1f);
			break;
		case GameState.CHECK_BONUS:			// 檢查結果
			CheckBonus ();
			break;
		case GameState.FEVER_OVER:			// Fever結束
			ChangeState(GameState.RESULT, .1f);
			break;
		case GameState.RESULT:				// 切換結算畫面
			ReadyToEndFever();
			ChangeState(GameState.END, .1f);
			break;
		case GameState.END:					// 等待Die訊號
			EndFever ();
			break;
		}
	}

	/// <summary>
	/// Checks input sources in a fixed order: autoplay first, then a selected prop with a positive
	/// count, then a slice gesture, and otherwise it only re-enables the buttons. The money check
	/// needs TotalBet times m_iFeverCnt: with TotalBet 10 and m_iFeverCnt 3, the player must hold
	/// at least 30.
	/// </summary>
	private void ReadyToSpin(){
		m_isCanSpin = true;
		m_SliceCon.SetActive (true);
		SetButton(true);
		if (!GameData.Instance.IsTournament && AutoPlayHandler.Instance != null && AutoPlayHandler.Instance.OnAutoPlayMode && AutoPlayHandler.Instance.DoAutoPlay()) {
			if (PlayerData.Instance.m_dMoneyNum - GameData.Instance.TotalBet * m_iFeverCnt >= 0)
			{
				// SpinEvent kind 1 cancels this repeating invoke itself, so this branch does not.
				SpinEvent(1);
				SetButton(false);
			}
			else // money not enough
			{
				m_MainGameHostPlus.ShowBuyCoinsMsg();
				CancelInvoke ("ReadyToSpin");
				SetButton(true);
			}
		}
		else if(GameData.Instance.getPropsIndex () != PropsInfo.PropsType.Default && System.Convert.ToInt32(m_PropCnt.text) > 0){
			SpinEvent(2);
			CancelInvoke ("ReadyToSpin");
			SetButton(false);
		}
		else if (m_SliceInput.m_IsSlice) {
			// The slice flag is cleared here so that one gesture starts at most one spin.
			CancelInvoke ("ReadyToSpin");
			m_SliceInput.m_IsSlice = false;
			if (PlayerData.Instance.m_dMoneyNum - GameData.Instance.TotalBet * m_iFeverCnt >= 0)
			{
				m_SliceCon.SetActive (false);
				SpinEvent(1);
				SetButton(false);
			}
			else // money not enough
			{
				m_MainGameHostPlus.ShowBuyCoinsMsg();
				SetButton(true);
			}
		}
		else {
			if (!m_isFeverBreak)
				SetButton (true);
		}

	}

	void Update () {
		// While the level-up window call keeps returning true, CheckLevelUp asks again each frame.
		if( m_IsLevelUp )
			CheckLevelUp();
	}

	private void SpinBtnCheck(){
		// In a tournament or after the round has ended, the button's visibility is left as it is;
		// otherwise the fever spin button is hidden during autoplay.
		if (!m_isEnding && !GameData.Instance.IsTournament) {
			if (AutoPlayHandler.Instance != null && AutoPlayHandler.Instance.OnAutoPlayMode) {
				m_ObjSpinButton.SetActive (false);
			} else {
				m_ObjSpinButton.SetActive (true);
			}
		}
	}
		
	// 預設轉動是Fast,所以有轉動音
	private void StopWheel(){
		// When the round was broken by the unlock button, the reels are not stopped here; only the
		// sound plays and the loading indicator hides. Either way, the stop is then polled every
		// 0.1 seconds, starting after 0.15 seconds.
		Debug.LogWarning(":: StopWheel() ::");
		if( !m_isFeverBreak )
			m_WheelControl.StopAll( m_iOrgMapAry , WheelController.StopMode.Faster );
		else
		{
			m_AudioManager.PlaySound ((int)Wheel_Spin_Aduio.Boing);
			m_ObjLoading.SetActive (false);
		}
		InvokeRepeating( "CheckAllWheelStop" , .15f , .1f );
	}

	private void CheckAllWheelStop(){
		if( !m_WheelControl.IsAllStop() )return;
		// SetMusicState(false) returns the current track index without advancing it, so the track
		// started at spin time is the one stopped.
		m_AudioManager.StopSound( SetMusicState(false) );
		ChangeState(GameState.CHECK_REWARD ,0.3f );
		CancelInvoke( "CheckAllWheelStop" );
	}
		
	// 按鈕事件
	private void SetButtonEvent(){
		Debug.LogWarning ("SetButtonEvent");
		// Only onPress is wired for the spin button; clicks are recognised inside SpinBtnPress
		// from press timing.
		UIEventListener.Get (m_ObjUnlockedWildButton).onClick = UnlockedWildBtnClick;
		UIEventListener.Get (m_ObjSpinButton).onPress = SpinBtnPress;
	}

	// 一進Fever初始化物件位置
	private void InitFeverObject(bool _isEnterFever){
		// Passing true swaps the main game's spin and stop buttons for the fever ones, placed at
		// the same spin position. Passing false reverses this, except that the main spin button
		// stays hidden under autoplay.
		m_ObjUnlockedWildButton.SetActive( _isEnterFever );
		m_ObjSpinButton.SetActive (_isEnterFever);
		m_ObjSpinButton.transform.position = m_MainGameHostPlus.InputController.GetSpinPosition ();
		m_MainGameHostPlus.InputController.ActiveStopButton (!_isEnterFever);
		if (AutoPlayHandler.Instance != null && AutoPlayHandler.Instance.OnAutoPlayMode) {
			m_MainGameHostPlus.InputController.ActiveSpinButton (false);
		} else {
			m_MainGameHostPlus.InputController.ActiveSpinButton (!_isEnterFever);
		}
	}


	#endregion

	#region 狀態初始函式

	// 進入Fever Game, 進行初始設定
	private void InitFever()
	{
		// The locks from the last received lock map are shown before the buttons return, and
		// spinning opens two seconds later.
		SetLockSymbol ();

		InitFeverObject (true);
		SetButton(false);
		SetButtonEvent ();

		m_isFeverBreak = false;
		m_IsLevelUp = false;
		ChangeState( GameState.READY_TO_SPIN , 2f );
	}

	// 重接
	private void RecoverFever()
	{
		// EnterFeverGame has already resolved recovery data into the map and lock fields, so the
		// same setup as a fresh start applies.
		InitFever ();
	}
	#endregion

	#region 狀態行為主流程內容
	/// <summary>
	/// A level packet leaves m_isHit false, so the round continues through the lock animation. A
	/// result packet sets it, and the total win decides whether lines are shown first.
	/// </summary>
	private void CheckReward(){
		if (m_isHit)
		{
			if (m_fTotalWin != 0)
			{
				ChangeState( GameState.SHOWLINE, .2f);
			}
			else
			{
				ChangeState(GameState.CHECK_BONUS, .2f);
			}
		}
		else
		{
			ChangeState(GameState.ANIMATION_LOCK, .2f);
		}
	}

	private void CheckBonus () {
		if (m_isBonus) {
			ChangeState( GameState.FEVER_OVER , .1f);
		} else {
			ChangeState( GameState.FEVER_OVER , .1f);
		}
	}
	
	/// <summary>
	/// Resumes the flow after the win effect by retracting the lines one second later.
	/// </summary>
	public override void FinishShareCoupon(){
		ChangeState(GameState.STOP_SHOW_LINE, 1f);
	}

	private void ShowLine(){
		// Expects m_BingoLin to hold keys 0 and 1. Line IDs must be ascending, since k only
		// advances on a match: with IDs {3, 17}, rows 3 and 17 of the 40x5 grid copy the matching
		// rows of m_ShowBingoArray, and every other row is filled with -1.
		m_ShowLineIDArray = m_BingoLin[0] as int[];
		m_ShowBingoArray = m_BingoLin[1] as int[,];

		int i = 0;
		int j = 0;
		int k = 0;
		int[,] showSymbolArray = new int[40,5];

		for (i = 0; i < 40; i++){
			if (k < m_ShowLineIDArray.Length && m_ShowLineIDArray [k] == i)     {
				for (j = 0; j < 5; j++) {
					showSymbolArray[i,j] = m_ShowBingoArray[i, j];
				}
				k++;
			} else {
				for (j = 0; j < 5; j++) {
					showSymbolArray[i,j] = -1;
				}
			}
		}

		int showCount = m_ShowLineIDArray.Length;

		// GetLineShowArray must run before SetBingoLineArray, which then replaces AwardLineIDAry
		// with the server's line IDs; the first call is kept for the frame match flags it sets.
		GetLineShowArray(showCount, showSymbolArray);
		SetBingoLineArray(m_ShowLineIDArray,m_ShowBingoArray);
		ShowBingoAndWinNum(m_fTotalWin);

		// When the win type is not above NormalWin, lines retract after three seconds; higher win
		// types wait for FinishShareCoupon instead.
		if(!GameData.Instance.IsWinTypeAbove(GameData.WIN_TYPE.NormalWin))
			ChangeState ( GameState.STOP_SHOW_LINE, 3f);
	}

	private void ReadyToEndFever() {
		// Stops the spin polling and hands the buttons back to the main game before the END state.
		CancelInvoke ("ReadyToSpin");
		CancelInvoke ("SpinBtnCheck");
		InitFeverObject (false);
	}

	// 結束 Fever Game
	private void EndFever()
	{
		// The share award panel is opened with the accumulated total win. m_LastWheelData is
		// cleared so that the next round's first lock check only records a baseline.
		NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
		MainGameAudioManager.PlayNormalStopSoundEvent -= ReceiveCheckStopWheelSoundDelegate;
		NewAwardProcessData.ShareAwardArgs arg = new NewAwardProcessData.ShareAwardArgs();
		arg.dWinNum = m_fTotalWin;
		m_MainGameHostPlus.OpenShareAwardPanel( arg );
		EffectManager.FinishPlayEffectEvent -= this.onFinishShareCoupon;
		m_LastWheelData = null;
		CheckLevelUp ();

		m_MainGameHostPlus.InputController.slicePanelObj.SetActive (true);
		m_ObjLoading.SetActive (false);
		m_isEnding = true;
		m_isCanUnlock = true;
		m_SliceCon.SetActive (false);
		m_UnlockBtnShine.SetActive (false);
		m_FeverSymbolLock.CloseAll ();
	}

	// 每結束一次spin總共需要的動作
	private void ContinueFever()
	{
		// Runs after a spin that returned a level packet: it checks level-up, shows the new lock
		// map and reopens spinning half a second later.
		CheckLevelUp ();
		SetLockSymbol();
		ChangeState(GameState.READY_TO_SPIN, .5f);
	}

	private void CheckLevelUp(){
		m_IsLevelUp = m_MainGameHostPlus.ShowLvUpAndBigWinWindow();
	}

	// 進行鎖定symbol動作
	private void SetLockSymbol()
	{
		Debug.Log (":: Do Lock Symbol Animation ::", Debug.PrintLevel.all);
		m_FeverSymbolLock.SetLockSymbol( m_iLockMapAry );
	}
	#endregion

	#region 入口與出口

	// 進入Fever
	public override void EnterFeverGame(IDictionary dataDic)
	{
		// Resets flags and the level count before subscribing, then takes the recovery path when
		// dataDic has entries and the fresh path otherwise. In a tournament, the slice control is
		// parented under the tournament scene's lower transform; otherwise it goes under the props
		// button's parent.
		Debug.LogWarning("ENTER_FEVER_GAME");
		m_isFeverEND = false;
		m_isEnding = false;
		m_isCanUnlock = true;
		m_iFeverCnt = 1;
		m_FeverSymbolLock.CloseAll ();
		m_SliceCon.SetActive (true);

		if (GameData.Instance.IsTournament) {
			Transform t = null;
			if (TourSceneManager.Instance != null)
				t = TourSceneManager.Instance.m_LowerParentTransform;
			m_SliceInput.AddToParentAndSetTransform (t,10f);	
			m_SliceCon.transform.localPosition = new Vector3 (56 , m_SliceCon.transform.localPosition.y , m_SliceCon.transform.localPosition.z - 1);
		} else {
			Transform t = propsButtons.gameObject.transform.parent;
			m_SliceInput.AddToParentAndSetTransform (t,10f);		
			m_SliceCon.transform.localPosition = new Vector3 (m_SliceCon.transform.localPosition.x , m_SliceCon.transform.localPosition.y , m_SliceCon.transform.localPosition.z - 0.2f);
		}

		NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += ReceiveFeverNextLevelDelegate;
		EffectManager.FinishPlayEffectEvent += this.onFinishShareCoupon;
		MainGameAudioManager.PlayNormalStopSoundEvent += ReceiveCheckStopWheelSoundDelegate;

		m_MainGameHostPlus.InputController.slicePanelObj.SetActive (false);

		// Recovery needs a non-empty "fever_map" list; without it, the method logs and returns
		// with no state change scheduled.
		if( dataDic != null && dataDic.Count > 0)
		{
			IList lFeverData = (IList)dataDic[ "fever_map" ];
			if( lFeverData == null || lFeverData.Count <= 0 )
			{
				Debug.LogError(" ===== No define recovery data can use!!!! ");
				return;
			}
			ResolveRecoverData(lFeverData);
			ChangeState(GameState.RECOVERY,0.1f);
			Debug.LogWarning("RECOVER_GAME");
		}
		else
		{
			// The fresh path requests level 1 and waits, polling every 0.1 seconds, for
			// ResolveInitData to set m_isInitDataAPIGet.
			FeverSendNextLevel(1);
			InvokeRepeating( "CheckInitDataAPIGet" , 0f , .1f );
			Debug.LogWarning("INIT_GAME");
		}		
		Debug.LogWarning("ENTER_FEVER_GAME - End");
	}

	private void CheckInitDataAPIGet(){
		Debug.LogWarning("CheckInitDataAPIGet");
		if( !m_isInitDataAPIGet )return;
		m_isInitDataAPIGet = false;
		CancelInvoke( "CheckInitDataAPIGet" );
		ChangeState(GameState.INIT,0.1f);
	}
	#endregion

	#region UI與EVENT事件

	//spin鈕
	private void SpinBtnClick( GameObject btn )
	{
		// Same money rule as ReadyToSpin; ReadyToSpin is cancelled whether or not the spin starts.
		Debug.LogWarning(":: CLICK_SPIN_BTN ::");
		Debug.LogWarning (":: m_isCanSpin ::" + m_isCanSpin);
		if (!m_isCanSpin) {
			Debug.LogWarning ("Can't Spin");
			return;
		}

		if (PlayerData.Instance.m_dMoneyNum - GameData.Instance.TotalBet * m_iFeverCnt >= 0)
		{
			SpinBtnCheck();
			SpinEvent(1);
		}
		else // money not enough
		{
			m_MainGameHostPlus.ShowBuyCoinsMsg();
		}
		CancelInvoke ("ReadyToSpin");
	}

	// 按下又放開, 為越快版的游標
	private void SpinBtnPress( GameObject btn , bool _isPress ){

		// A press stores the time, and a release within 0.8 seconds counts as a click. Pressing at
		// 10.0 and releasing at 10.5 spins, while releasing at 11.0 only logs.
		bool onPress = true;
		bool offPress = false;
		bool isPress = _isPress;

		if (isPress == offPress) 
		{
			Debug.LogWarning ("2");
			if (Time.time < m_fPressDownTime + 0.8f) {
				if (!m_isCanSpin) {
					Debug.LogWarning ("Can't Spin");
					return;
				}

				if (PlayerData.Instance.m_dMoneyNum - GameData.Instance.TotalBet * m_iFeverCnt >= 0)
				{
					SpinBtnCheck();
					SpinEvent(1);
				}
				else // money not enough
				{
					m_MainGameHostPlus.ShowBuyCoinsMsg();
				}

			} else {
				Debug.LogWarning ("Hold to Autospin");
			}
		} 
		else if( isPress == onPress )
		{
			Debug.LogWarning ("1");
			m_fPressDownTime = Time.time;
		}
			
	}

	// Spin的相關訊號偵測
	private void SpinEvent(int _iKind)
	{
		// When the autoplay times menu is open, the call only closes the menu and no spin starts;
		// the player has to spin again.
		if (m_isFeverBreak)return;

		Debug.LogWarning ("SpinEvent ::::: " + _iKind);

		if (AutoPlayHandler.Instance.m_TImesMenuRoot != null)
		{
			if (AutoPlayHandler.Instance.m_TImesMenuRoot.activeInHierarchy)
			{
				Debug.LogWarning("1111111111111111");
				AutoPlayHandler.Instance.SetTimesMenuActive (false);
			}else
			{
				//-------------------------------- spin event -------------------------------
				Debug.LogWarning("2222222222222222222");
				m_isCanSpin = false;
				switch (_iKind) {
				// Kind 1 is a coin spin: it raises the level count, charges its TotalBet times
				// the count on the bar and stops ReadyToSpin. Kind 2 spends one free-spin prop
				// and leaves the repeating invoke running.
				case 1:
					m_iFeverCnt ++;
					FeverSendNextLevel (1);
					// After the increment, m_iFeverCnt - 1 is the count that passed the money
					// check: with TotalBet 10 and the count going from 3 to 4, 30 is deducted.
					BarManager.Instance.UpdateAddMoneyNum (-GameData.Instance.TotalBet * (m_iFeverCnt - 1));
					AutoPlayHandler.Instance.SetTimesMenuActive (false);
					CancelInvoke ("ReadyToSpin");
					break;
				case 2:
					m_MainGameHostPlus.InputController.propsBtnNumberSwitch(true);
					PlayerData.Instance.setPropsMinus1 ();
					FeverSendNextLevelUsingFreeSpin (1, 0);
					break;
				}

				// 玩家押注
				PlayerData.Instance.m_dExpNum += GameData.Instance.TotalBet;

				SetButton(false);
				m_WheelControl.SpinAll(WheelController.SpinSpeed.Fast, Wheel.RotateDirection.Down);
				BarManager.Instance.UpdateExpNumbers (true);
				m_AudioManager.PlaySound(SetMusicState (true), true, 1f);
				// The reels keep spinning until a reply sets m_isNextLevelAPIGet and
				// CheckNextLevelAPI moves to STOP_WHEEL.
				InvokeRepeating( "CheckNextLevelAPI" , .0f , .1f );
			}
		}
	}

	//解鎖鈕
	private void UnlockedWildBtnClick( GameObject btn )
	{
		// Allowed once per round and only while spinning is open. It requests level 999 and sets
		// m_isFeverBreak, so the following StopWheel skips stopping the reels and further spins
		// are refused. EndFever and EnterFeverGame allow it again.
		Debug.LogWarning(":: CLICK_Unlocked_BTN ::");
		if( !m_isCanSpin || !m_isCanUnlock ){
			Debug.LogWarning ("Can't Unlock");
			return;
		}

		m_ObjLoading.SetActive (true);
		m_isCanSpin = false;
		m_isFeverBreak = true;
		m_isCanUnlock = false;
		SetButton(false);
		AutoPlayHandler.Instance.SetTimesMenuActive (false);
		FeverSendNextLevel (999);

		Debug.LogWarning ("Unlock");
		CancelInvoke ("SpinBtnCheck");
		InvokeRepeating( "CheckNextLevelAPI" , .0f , .1f );
	}

	private void CheckNextLevelAPI(){
		if( !m_isNextLevelAPIGet )return;
		m_isNextLevelAPIGet = false;
		Debug.LogWarning( "GET CheckNextLevelAPI" );
		ChangeState( GameState.STOP_WHEEL , .2f );
		CancelInvoke ("CheckNextLevelAPI");
	}

	#endregion


	#region 其他行為
	private int SetMusicState(bool _isTurnOn)
	{
		m_AudioManager.StopSound((int)MusicType.Normal);
		m_AudioManager.StopSound ((int)MusicType.Free);
		m_AudioManager.StopSound ((int)MusicType.Wild4One);
		m_AudioManager.StopSound ((int)MusicType.Wild3);
		if( _isTurnOn )
		{
			if (m_iMusicState < 3)
			{
				m_iMusicState += 1;
			}else
			{
				m_iMusicState = 0;
			}
		}else {
		}
		return m_iMusicState;
	}

	private void SetBingoLineArray(int[] nShowLineAry , int[,] nCheckAry){
		//check
		Debug.Log ("\\\\\\\\\\\\\\\\\\Show Line/////////////////////", Debug.PrintLevel.all);
		m_AwardControl.AwardLineIDAry = nShowLineAry;

		//把wheel得到的一維陣列轉成二維
		int[,] newDisplayArray = new int[5,5];
		for(int i = 0 ; i < m_iOrgMapAry.Length ; i++){
			int lineIndex = i / 5;
			int symbolIndex = i % 5;
			newDisplayArray[symbolIndex, lineIndex] = m_iOrgMapAry[i];
		}
		//算出中線symbol
		m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID ( 
			nShowLineAry,
			newDisplayArray,
			nCheckAry,
			null,
			null,
			5
		);
	}

	private void ShowBingoAndWinNum(double dWinNum){
		//check
		if (dWinNum < 0)
			return;
		// The win is stored on GameData and classified by SetWinType, and the win effect coroutine
		// is started.
		SetWinNum(m_fTotalWin,  true);
	}

	private void StopShowBingo(){
		m_AwardControl.StopAwardDisplaySequence ();
		m_MainGameHostPlus.EffectController.activeGarbageWin (false);
	}

	private void SetWinNum(double dMoney,bool _isAnimation) {
		GameData.Instance.WinNum = dMoney;
		SetWinType(dMoney);
		StartCoroutine (SendShowWinEffectEvent (true, false, false));
	}
	#endregion
	#region 代理

	private void ReceiveCheckStopWheelSoundDelegate( object sender, EventArgs e)
	{
		// Reel indexes outside 0..4 are ignored; a reel whose middle rows are all locked stops
		// silently.
		MainGameAudioManager.NumberArgs args = (e as MainGameAudioManager.NumberArgs);
		int index = args.m_iNumber;
		if( index >= 0 && index < 5)
		{
			if( !m_AllLockAry[index] )
				MainGameAudioManager.Instance.Normal_Stop_Audio.Play ();
		}
	}

	// 幸運操盤手回傳
	private void ReceiveFeverNextLevelDelegate( object sender, EventArgs e){
		Debug.LogWarning ("Receive_FeverNextLevel_Delegate");
		NetworkConnt.ReceiveFeverNextLevelArgs args 
		= (e as NetworkConnt.ReceiveFeverNextLevelArgs);
		// Replies without a "fever_map" list are dropped; "fever_id" selects the resolver.
		IList datalist = (IList)args.m_FeverData[ "fever_map" ];
		if( datalist != null )
		{
			int iFeverKind = System.Convert.ToInt16( args.m_FeverData[ "fever_id" ] );
			ResolveServerDataByKind( iFeverKind , datalist );
		}
	}
	#endregion

	#region 解析封包
	private void ResolveServerDataByKind( int _iKind , IList _lData ){
		switch( (FeverDataKind)_iKind ){
		case FeverDataKind.INIT:
			Debug.LogWarning( "\\\\SEVER_SEND_INIT_DATA////" );
			ResolveInitData(_lData);
			break;
		case FeverDataKind.LEVEL:
			Debug.LogWarning( "\\\\SEVER_SEND_NEXTLEVEL_DATA////" );
			ResolveFeverNextLevel(_lData);
			break;
		case FeverDataKind.RECOVER:
			Debug.LogWarning( "\\\\SEVER_SEND_RECOVER_DATA////" );
			ResolveRecoverData(_lData);
			break;
		case FeverDataKind.RESULT:
			Debug.LogWarning( "\\\\SEVER_SEND_RESULT_DATA////" );
			ResolveResultData(_lData);
			break;
		}
	}

	// 初始封包整理  -- 要存留的資料
	private void ResolveInitData( IList _lData )
	{
		// Only the lock map is kept from the first reply. Setting m_isInitDataAPIGet last lets
		// CheckInitDataAPIGet proceed to INIT.
		Debug.Log (":::::::::::::::::::::", Debug.PrintLevel.all);
		foreach (IDictionary _EachData in _lData)
		{
			int nKey = System.Convert.ToInt32(_EachData[ "key" ]);
			FeverDataKey eKey = (FeverDataKey)nKey;
			switch( eKey )
			{
			case FeverDataKey.SET_LOCK_MAP:
				m_iLockMapAry = FeverData.Instance.GetWheelDataToArray ((IList)_EachData ["value"]);
				_CheckWheelLocked ((IList)_EachData ["value"]);
				break;
			}
		} 
		m_isInitDataAPIGet = true;
		m_isRecover = false;
		m_isEnding = false;
	}

	// 重新進FeverGame會收到的封包並整理要存留的資料
	private void ResolveRecoverData( IList _lData )
	{
		// EnterFeverGame calls this directly before RECOVERY. For the lock map, m_LastWheelData is
		// set before _CheckWheelLocked, so the reel lock flags are computed from this same lock
		// map rather than an older one.
		foreach (IDictionary _EachData in _lData)
		{
			int nKey = System.Convert.ToInt32(_EachData[ "key" ]);
			FeverDataKey eKey = (FeverDataKey)nKey;
			switch( eKey )
			{
			case FeverDataKey.ORG_MAP:
				m_iOrgMapAry = FeverData.Instance.GetWheelDataToArray((IList)_EachData[ "value" ]);
				_CheckWheelLocked ((IList)_EachData ["value"]);
				break;
			case FeverDataKey.SET_LOCK_MAP:
				m_iLockMapAry = FeverData.Instance.GetWheelDataToArray((IList)_EachData[ "value" ]);
				m_LastWheelData = (IList)_EachData [ "value"];
				_CheckWheelLocked ((IList)_EachData ["value"]);
				break;
			}
		} 
		m_isRecover = true;
		m_isEnding = false;
	}

	// 每一次spin回來的封包整理
	private void ResolveFeverNextLevel( IList _lData ){
		// Fills the spin result fields before raising m_isNextLevelAPIGet, so CheckNextLevelAPI
		// sees complete data; m_isHit false sends CheckReward to another spin.
		foreach (IDictionary _EachData in _lData)
		{
			int nKey = System.Convert.ToInt32(_EachData[ "key" ]);
			FeverDataKey eKey = (FeverDataKey)nKey;
			switch( eKey )
			{
			case FeverDataKey.TOTAL_WIN:
				m_fTotalWin = System.Convert.ToInt32( _EachData[ "value" ] );
				break;
			case FeverDataKey.ORG_MAP:
				m_iOrgMapAry = FeverData.Instance.GetWheelDataToArray((IList)_EachData[ "value" ]);
				break;
			case FeverDataKey.SET_LOCK_MAP:
				m_iLockMapAry = FeverData.Instance.GetWheelDataToArray((IList)_EachData[ "value" ]);
				break;
			case FeverDataKey.BIN_GOLINE:
				m_BingoLin = null;
				m_BingoLin = new Dictionary<int, object>();
				m_BingoLin = FeverData.Instance.GetBingoLineArray ((IList)_EachData [ "value" ]);
				break;
			}
		} 
		m_isNextLevelAPIGet = true;
		m_isHit = false;
		m_isEnding = false;
	}

	// Type判定的封包
	private void ResolveResultData(IList _lData){

		// Works like a level reply but also reads the bonus key and sets m_isHit, which routes
		// CheckReward to the line display or bonus check and then to the end of the round.
		foreach (IDictionary _EachData in _lData)
		{
			int nKey = System.Convert.ToInt32(_EachData[ "key" ]);
			FeverDataKey eKey = (FeverDataKey)nKey;
			switch( eKey )
			{
			case FeverDataKey.TOTAL_WIN:
				m_fTotalWin = System.Convert.ToInt32( _EachData[ "value" ] );
				break;
			case FeverDataKey.ORG_MAP:
				m_iOrgMapAry = FeverData.Instance.GetWheelDataToArray((IList)_EachData[ "value" ]);
				break;
			case FeverDataKey.SET_LOCK_MAP:
				m_iLockMapAry = FeverData.Instance.GetWheelDataToArray((IList)_EachData[ "value" ]);
				_CheckWheelLocked ((IList)_EachData ["value"]);
				break;
			case FeverDataKey.BIN_GOLINE:
				m_BingoLin = null;
				m_BingoLin = new Dictionary<int, object>();
				m_BingoLin = FeverData.Instance.GetBingoLineArray ((IList)_EachData [ "value" ]);
				break;
			case FeverDataKey.BONUS:
				m_isBonus = true;
				break;
			}
		} 
		m_isNextLevelAPIGet = true;
		m_isHit = true;
	}
	#endregion

	#region other

	private void SetButton(bool _isOn){
		// SpinBtnCheck runs first on every toggle, so the fever spin button's visibility follows
		// autoplay each time the buttons change.
		SpinBtnCheck ();
		BarManager.Instance.SetButtonEnable (_isOn);
		if (userControlButtons != null) {
			for (int i = 0; i < userControlButtons.Length; i++) {
				if (userControlButtons [i] != null) {
					userControlButtons [i].isEnabled = _isOn;
				}
			}
		}
	}

	// 取得Line顯示
	private int[] GetLineShowArray(int showCount, int[,] checkArray) {
		// Walks one row per award line, up to m_AwardControl.Lines.Length rows of checkArray, and
		// takes the first showCount rows whose first cell is not -1. For each taken line, its
		// frame match flags become true where the row has a value and false at -1.
		int[] returnValue = new int[showCount];
		int iCount = 0;
		for (int i = 0; i < m_AwardControl.Lines.Length; i++)
		{
			if (checkArray[i, 0] != -1 && iCount < showCount)
			{
				returnValue[iCount] = i;
				iCount += 1;

				bool[] iFrameAry = m_AwardControl.GetAwardFrameMatchList( i );
				if (iFrameAry != null)
				{
					for (int j = 0; j < iFrameAry.Length; j++)
					{
						if (checkArray[i, j] != -1)
						{
							iFrameAry[j] = true;
						}
						else
						{
							iFrameAry[j] = false;
						}
					}
				}
			}
		}

		m_AwardControl.AwardLineIDAry = returnValue;
		return null;
	}

	// 有無線鎖住 / 紀錄上一次的符號資料
	private void _CheckWheelLocked( IList lWheelData )
	{
		// Empty data is ignored, and the first call with no stored baseline only stores it.
		if( lWheelData == null || lWheelData.Count <= 0 ){
			Debug.Log(" ====== No wheel symbol data !!!!", Debug.PrintLevel.all);
			return;
		}

		if (m_LastWheelData == null) {
			m_LastWheelData = lWheelData;
			return;
		}

		// Each reel counts rows 1 to 3 holding 1 in the previous data, and all three make it
		// locked: a reel of [0,1,1,1,0] is locked, while [1,1,0,1,1] is not.
		for( int major = 0 ; major < 5 ; major++ ){
			int iLockCnt = 0;
			IList lCheckData = (IList)m_LastWheelData[ major ];
			for( int minor = 0 ; minor < 5 ; minor++ ){
				
				int iValue = System.Convert.ToInt16(lCheckData[ minor ]);
				if (minor >= 1 && minor <= 3 && iValue == 1)
				{
					iLockCnt++;
				}
			}
			m_AllLockAry[ major ] = (iLockCnt >= 3 );
		}

		// The new data becomes the baseline for the next call.
		m_LastWheelData = lWheelData;
	}

	#endregion
}
