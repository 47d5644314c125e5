/*
 * Runs a five-reel fever bonus round as a per-frame state machine. Update passes the current
 * GameState to GameProcess, SwitchState does each state's entry work, and Delay parks the machine
 * in DELAY until a timer hands it the next state. A round runs COMMENT, SPIN, STOP, SHOWFEVER,
 * SHOWLINE and RESULT, looping back to SPIN while respins remain; READY_TO_END then opens the
 * share-award panel, whose close leads to END. In net mode SPIN sends a request and waits in
 * SUSPEND until ReceiveFeverNextLevelDelegate parses the server's key/value list into the result,
 * lock, line and win fields and schedules STOP; offline, results come from GameData with earlier
 * wilds written back in. Locked cells build up in m_FeverWildIndexAry across spins, indexed column
 * * 5 + row over a 5x5 grid, and the lock scans cover only rows 1 to 3. EnterFeverGame subscribes
 * to network, audio and effect events, and END and OnDestroy remove them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class NewYearFeverCore : FeverGameBase
{
	#region -- Value define region --

	/// <summary>
	/// Number of reels; SHOWLINE also copies this many entries per winning line.
	/// </summary>
	const int m_iWheelLength = 5;
	//每個轉軸顯示的symbol數
	const int m_iSymbolLength = 5;
	//Fever絕對是5輪
	const int m_iFeverWheel = 5;
	/// <summary>
	/// Smallest running count of fever symbols in rows 1 to 3 at which CheckClientHaveFever reports
	/// a fever.
	/// </summary>
	const int m_iQualifica = 5;
	/// <summary>
	/// Animation start frame passed to ShowFeverSymbol when a round is recovered.
	/// </summary>
	const int m_LoopAnimBegin = 40;

	/// <summary>
	/// Per-reel symbol strips filled by ResolveFakeWheel; a reel absent from the server data stays
	/// null.
	/// </summary>
	private short[][] m_iFakeWheelMap = new short[5][];
	/// <summary>
	/// Set once ResolveFakeWheel has a map ready; the next Update hands it to the host one time.
	/// </summary>
	private bool m_isFakeWheelGetFinish = false;
	/// <summary>
	/// Stops another fake wheel map from being parsed or applied until EnterFeverGame clears it.
	/// </summary>
	private bool m_isFakeWheelAlready = false;

	/// <summary>
	/// Symbol drawn on locked cells and passed to the line evaluator as the wild.
	/// </summary>
	public int FeverSymbolID = 4;

	/// <summary>
	/// States of the round. DELAY and SUSPEND are holding states: DELAY waits on m_timer and then
	/// enters m_NextGameState, and SUSPEND waits for an outside call such as a network reply or a
	/// panel close.
	/// </summary>
	enum GameState
	{
		NONE = -1, //遊戲開始尚未初始化
		INIT = 0,
		RECOVERY,
		COMMENT, //初始化
		SPIN, //開始旋轉轉輪
		STOP, //結束旋轉轉輪
		SHOWFEVER, //開始顯示Fever符號
		SHOWLINE, //開始顯示Bingo線
		RESULT, //開始將Bingo線W符號消失
		READY_TO_END, //WINTOEND
		END, //Fever結束
		DELAY = 100, //處理顯示Delay用 不影響實際流程
		SUSPEND = 200,
	};

	/// <summary>
	/// Values of the server's fever_id; ReceiveFeverNextLevelDelegate casts the id to this enum, so
	/// 2 to 5 map to LEVEL, RECOVER, RESULT and INIT.
	/// </summary>
	enum FeverDataKind
	{
		NONE = -1,
		LEVEL = 2,
		RECOVER,
		RESULT,
		INIT,
	}

	/// <summary>
	/// key 對應
	/// 1	wheel
	/// 2	fever_wheel
	/// 3	bingoline
	/// 4	wins
	/// 6	respintimes
	/// </summary>
	enum FeverDataKey
	{
		None = -1,
		/// <summary>
		/// Values count up from 1, so TOTALWIN is 5 and TOTAL_SPIN_TIME is 7; FAKE_WHEEL is 99.
		/// </summary>
		WHEEL = 1,
		FEVER,
		BINGOLINE,
		WINS,
		TOTALWIN,
		RESPINTIMES,
		TOTAL_SPIN_TIME,
		FAKE_WHEEL = 99,
	}

	#endregion -- Value define region --

	#region -- External variable region --

	public GameObject __________;
	public MainGameHostPlus m_Host;
	public List<GameObject> m_FeverSymbolArray = new List<GameObject>();
	public GameObject FeverStartObj;
	public GameObject FeverEndObj;
	public GameObject FeverDarkObj;
	public GameObject FeverStartClickObj;
	public UILabelPlus TotalwinLabel;
	public UILabelPlus FeverEndSpinTimes;
	public IMainGameHost m_IMainGameHost;

	public UILabel FeverStartSpinTimes;
	public NewYearFeverBar m_FeverGameBar;

	public AudioManager m_FeverAudioManager;

	#endregion -- External variable region --

	#region -- Internal variable region --

	private GameState m_GameState = GameState.NONE;
	private int m_iSymbolID = -1;
	/// <summary>
	/// Line data. Key 0 holds the winning line IDs in net mode or the line count offline, key 1
	/// holds a per-line check grid of 5 entries per line, and key 2 holds the offline win.
	/// </summary>
	private Dictionary<int, object> m_BingoLin = new Dictionary<int, object>();

	/// <summary>
	/// Selects server-driven play; when false, SPIN and the start panel use local data.
	/// </summary>
	private bool m_bIsNetMode = true;
	private bool m_bIsClientCheckFever = true;

	private int m_iSubGameState;
	private GameState m_NextGameState;

	private float m_fLastTime;
	private float m_fDelay;
	private float m_fLastSyncMute;
	/// <summary>
	/// Timer read only by the DELAY state and reset by Delay.
	/// </summary>
	private Timer m_timer = new Timer();
	/// <summary>
	/// Returned by IsEnding. It is set at END and by OnMsgEndClick, and cleared by EnterFeverGame
	/// and INIT.
	/// </summary>
	private bool n_bIsEnding = false;
	private bool m_bIsFeverInit = false;

	/// <summary>
	/// Per-cell lock flags for the 25 cells; 1 marks a cell that becomes a locked wild. Filled from
	/// server FEVER data or, offline, by SetLockWildAry.
	/// </summary>
	private int[] m_LockWheelAry;
	/// <summary>
	/// Flat result of the current spin. STOP stops the reels on it, and RESULT clears it before the
	/// next spin refills it.
	/// </summary>
	private int[] m_ResultAry;
	private int[] m_ShowLineIDArray;
	private int[,] m_ShowBingoArray;

	// totalspintime
	private int m_iTotalSpinTimes = 0;

	// respintimes
	private List<int> m_FeverWildIndexAry = new List<int>();
	/// <summary>
	/// m_FeverWildIndexAry holds every locked cell found so far, and this list holds those whose
	/// fever objects are already shown; its length marks where ShowFeverSymbol resumes.
	/// </summary>
	private List<int> m_LastWildIndexAry = new List<int>();
	/// <summary>
	/// Remaining respins. It stays -1 until server data sets it; offline, COMMENT sets it to 10.
	/// </summary>
	private int m_iRespin = -1;

	// wins
	private double m_dWin;

	// totalwin
	private double m_dTotalWin;

	private float m_fLineBet;

	private bool m_bIsRespin = false;

	private bool[] m_bIsPlayAppearSoundAry = new bool[5];
	/// <summary>
	/// Per-cell flags that keep an appear sound from being queued twice for the same locked cell;
	/// m_bIsPlayAppearSoundAry holds one flag per reel for the current spin.
	/// </summary>
	private bool[] m_bIsAlreadyPlaySoundAry = new bool[25];

	private bool[] m_bPlayFeverSound = new bool[5] { true, false, false, false, true };

	// 是否已經執行過初始化按鈕了
	private bool m_bIsFeverColliderReady = false;

	#endregion -- Internal variable region --

	#region -- Property define region --

	public override bool IsEnding
	{
		get
		{
			return n_bIsEnding;
		}
	}

	public override bool IsClientCheckFever
	{
		get
		{
			return m_bIsClientCheckFever;
		}
	}

	#endregion -- Property define region --

	#region -- MonoBehaviour functions region --

	/// <summary>
	/// Gives the sound checks a 25-cell lock array before any server data arrives.
	/// </summary>
	void Awake()
	{
		m_LockWheelAry = new int[25];
		m_bIsFeverColliderReady = false;
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// Only INIT, STOP and DELAY do work when polled; most states act once inside SwitchState.
		GameProcess(m_GameState);

		// The INIT data handler raises this flag; the start button's collider is enabled here on
		// the following frame.
		if (m_bIsFeverColliderReady) {
			FeverStartColiderOn();
			m_bIsFeverColliderReady = false;
		}

		if (m_isFakeWheelGetFinish) {
			SetFakeWheel(m_iFakeWheelMap);
		}
	}

	void OnDestroy()
	{
		// Removing a handler that is not attached does nothing, so this is harmless after END has
		// already unsubscribed.
		NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;

		//ReceiveCheckAppearWheelSoundDelegate() :PLAY
		MainGameAudioManager.PlayNormalStopSoundEvent -= ReceiveCheckAppearWheelSoundDelegate;
		EffectManager.FinishPlayEffectEvent -= onFinishShareCoupon;
	}

	#endregion -- MonoBehaviour functions region --

	#region -- member function region --

	#region -- GameFunction --

	/// <summary>
	/// Per-frame polling of the current state. INIT resets and moves to COMMENT, STOP waits for
	/// every reel to halt, and DELAY switches once m_fDelay seconds have passed.
	/// </summary>
	private void GameProcess(GameState mState)
	{
		switch (mState) {
		case GameState.NONE:
			break;
		case GameState.INIT:
			n_bIsEnding = false;
			GameReset();
			SwitchState(GameState.COMMENT);
			break;
		case GameState.STOP:
			// Reels halt over several frames; until all report stopped, this state is polled again
			// next frame.
			if (!m_WheelControl.IsAllStop()) {
				return;
			}
			Delay(1f, GameState.SHOWFEVER);
			break;
		case GameState.END:
			break;
		case GameState.DELAY:
			if (m_timer.IsAbove(m_fDelay, true)) {
				SwitchState(m_NextGameState);
				m_timer.Reset();
			}
			break;
		case GameState.SUSPEND:
			break;
		default:
			break;
		}
	}

	private void SwitchState(GameState mState)
	{
		SwitchState(mState, true);
	}

	/// <summary>
	/// Entry actions for each state. The music manager gets the state number first unless
	/// bSyncMusic is false, which Delay uses so the music follows the real state rather than DELAY.
	/// A state that calls SwitchState again chains on in the same frame.
	/// </summary>
	private void SwitchState(GameState mState, bool bSyncMusic)
	{
		if (bSyncMusic)
			m_FeverAudioManager.SetMusicState((int)mState);
		SetGameState(mState);
		m_iSubGameState = 0;
			
		switch (mState) {
		case GameState.COMMENT:
			ChangeBackground(0);
			if (m_bIsClientCheckFever && !m_bIsNetMode)
				m_iRespin = 10;
			// The bar shows remaining respins over total spins, such as "7/10".
			if (!m_FeverGameBar.IsDisplay) {
				m_FeverGameBar.SetContent(m_iRespin.ToString() + "/" + m_iTotalSpinTimes.ToString());
				m_FeverGameBar.Display(true);
			}
			Delay(1f, GameState.SPIN);
			break;
		case GameState.SPIN:
			m_WheelControl.SpinAll(WheelController.SpinSpeed.Fast,
								   Wheel.RotateDirection.Down);
			m_bIsRespin = true;
			// Net mode sends the request and parks in SUSPEND; the reply handler later fills
			// m_ResultAry and schedules STOP. Offline, the respin count drops here and a local
			// result is built at once.
			if (m_bIsNetMode) {
				SendCmdNextLevel();
				SetGameState(GameState.SUSPEND);
			} else {
				m_iRespin--;
				FakeServerSendNextLevel();
				Delay(1f, GameState.STOP);
			}
			m_FeverGameBar.SetContent(m_iRespin.ToString() + "/" + m_iTotalSpinTimes.ToString());
			break;
		case GameState.STOP:
			m_WheelControl.StopAll(m_ResultAry, WheelController.StopMode.Faster);
			break;
		case GameState.SHOWFEVER:
			if (!m_bIsNetMode) {
				m_LockWheelAry = SetLockWildAry(m_ResultAry);
			}
			LockFeverWild(m_LockWheelAry);
			ChangeSymbolToWild();
			// If this spin added no new locked cells, the 3 second reveal is skipped.
			if (m_LastWildIndexAry.Count == m_FeverWildIndexAry.Count) {
				Delay(0.1f, GameState.SHOWLINE);
			} else {
				Delay(3f, GameState.SHOWLINE);
				ShowFeverSymbol();
			}
			break;
		case GameState.SHOWLINE:
			if (!m_bIsRespin || m_BingoLin == null) {
				Delay(0.5f, GameState.RESULT);
				return;
			}
			int[,] m_linshow = new int[50, 5];
			if (m_bIsNetMode) {
				m_ShowLineIDArray = m_BingoLin[0] as int[];
				m_ShowBingoArray = m_BingoLin[1] as int[,];
				int m_runCount = 0;
				int m_showCount = 0;
				int m_allCount = 0;
				for (m_runCount = 0; m_runCount < 50; m_runCount++) {
					if (m_allCount >= m_ShowLineIDArray.Length || m_ShowLineIDArray [m_allCount] != m_runCount) {
						for (m_showCount = 0; m_showCount < m_iWheelLength; m_showCount++) {
							m_linshow [m_runCount, m_showCount] = -1;
						}
						continue;
					}
					for (m_showCount = 0; m_showCount < m_iWheelLength; m_showCount++) {
						m_linshow [m_runCount, m_showCount] = m_ShowBingoArray [m_runCount, m_showCount];
					}
					m_allCount++;
				}
				int m_runCounts = m_ShowLineIDArray.Length;
				GetLineShowArray(m_runCounts, m_linshow);
			} else {
				// Offline, the evaluator returns the line count in key 0, the check grid in key 1
				// and the win in key 2, and the win is added to the running total.
				m_BingoLin = GetBingoAndWinNum(m_ResultAry);
				if (m_BingoLin != null) {
					m_dWin = (m_BingoLin[2] == null) ? 0 : (double)m_BingoLin[2];
					m_dTotalWin += m_dWin;
	
					m_ShowBingoArray = m_BingoLin[1] as int[,];
					m_ShowLineIDArray = GetLineShowArray((int)m_BingoLin[0], m_ShowBingoArray);
				}
			}

			SetBingoLineArray(m_ShowLineIDArray, m_ShowBingoArray);
			SetWinNum(m_dTotalWin);
			ShowBingoAndWinNum(m_dTotalWin);

			// When CheckIsNormalWinAbove is true, no delay is set and the machine stays in
			// SHOWLINE; FinishShareCoupon later schedules RESULT.
			if (!CheckIsNormalWinAbove()) {
				Delay(3f, GameState.RESULT);
			}
			break;
		case GameState.RESULT:
			StopShowBingo();
			m_ResultAry = null;
			// With respins left the round goes straight back to SPIN. At zero the bar is hidden,
			// the total is formatted into the end label, and READY_TO_END follows.
			if (m_iRespin <= 0) {
				m_FeverGameBar.Display(false);
			}
			if (m_iRespin > 0) {
				SwitchState(GameState.SPIN);
			} else {
				TotalwinLabel.text = BaseFunc.ToThree(m_dTotalWin.ToString(), "2");
				SwitchState(GameState.READY_TO_END);
			}
			break;
		case GameState.READY_TO_END:
			FeverEndSpinTimes.text = m_iTotalSpinTimes.ToString();
			m_bIsRespin = false;
			// The share panel gets the total win and OnEndClose as its close callback, so the
			// round reaches END only when that panel closes; until then it waits in SUSPEND.
			NewAwardProcessData.ShareAwardArgs _args = new NewAwardProcessData.ShareAwardArgs();
			_args.dWinNum = m_dTotalWin;
			_args.callback = new EffectManager.CloseSharePanelCallback(OnEndClose);
			MainGameAgent.Instance.getMainGameHostInstance().OpenShareAwardPanel(_args);
			SwitchState(GameState.SUSPEND);
			break;
		// Tears down the round: hides fever objects, stops the music, clears the total and drops
		// the event subscriptions made in EnterFeverGame.
		case GameState.END:
			// 清除 freespin 符號及表演環境
			HideFeverSymbol();
			ChangeBackground(1);
			m_FeverAudioManager.StopMusic();
			m_FeverAudioManager.GetComponent<AudioSource>().clip = null;

			m_bIsRespin = false;
			n_bIsEnding = true;
			m_dTotalWin = 0;

			//ReceiveCheckAppearWheelSoundDelegate() :PLAY
			MainGameAudioManager.PlayNormalStopSoundEvent -= ReceiveCheckAppearWheelSoundDelegate;
			NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
			EffectManager.FinishPlayEffectEvent -= onFinishShareCoupon;
			break;
		case GameState.RECOVERY:
			// Resumes a saved round. It draws the recovered result, re-locks its wilds, shows
			// their fever objects from frame m_LoopAnimBegin, marks their sounds as played,
			// restores the bar and win, and spins after 2 seconds.
			m_WheelControl.ChangeWheelSymbol(m_ResultAry, m_iWheelLength,
												 m_iSymbolLength);
			LockFeverWild(m_LockWheelAry);
			ShowFeverSymbol(false, m_LoopAnimBegin);
			SetRecoveryLockWheelSound();
			ChangeBackground(0);
			m_FeverGameBar.Display(true);
			m_FeverGameBar.SetContent(m_iRespin.ToString() + "/" + m_iTotalSpinTimes.ToString());
			SetWinNum(m_dTotalWin);
			m_AwardControl.UpdateWinNumbers(false, false);
			Delay(2f, GameState.SPIN);
			break;
		}
	}

	/// <summary>
	/// Resumes fever music when the win reached BigWin or above, and in every case schedules RESULT
	/// in 3 seconds, ending the wait that SHOWLINE left.
	/// </summary>
	public override void FinishShareCoupon()
	{
		base.FinishShareCoupon();
		if (GameData.Instance.IsWinTypeAbove(GameData.WIN_TYPE.BigWin)) {
			m_FeverAudioManager.PlayMusic();
		}
		Delay(3f, GameState.RESULT); // 大獎同播

	}

	private void SetGameState(GameState n)
	{
		m_GameState = n;
	}

	private void NextStep()
	{
		m_iSubGameState++;
	}

	/// <summary>
	/// Records the target state and duration, restarts the timer and enters DELAY without a music
	/// change; GameProcess makes the switch later.
	/// </summary>
	private void Delay(float fTime, GameState n_NextState)
	{
		m_NextGameState = n_NextState;
		m_fDelay = fTime;
		m_timer.Reset();
		SwitchState(GameState.DELAY, false);
	}

	private void OpenTourSubWinObj(bool bEnable)
	{
		if (TourSceneManager.Instance != null) {
			TourSceneManager.Instance.OpenTourSubWinObj(bEnable);
		}
	}

	private void SetTourSubWinScore(double dScore)
	{
		if (TourSceneManager.Instance != null) {
			TourSceneManager.Instance.SetTourSubWinScore(dScore);
		}
	}

	private void SetTourSubWinScoreToZero()
	{
		if (TourSceneManager.Instance != null) {
			TourSceneManager.Instance.SetTourSubWinScoreToZero();
		}
	}

	private void ChangeBackground(int nChangeMode)
	{
		switch (nChangeMode) {
		case 0:
			break;
		case 1:
			break;
		}
	}

	private void ShowFeverSymbol()
	{
		ShowFeverSymbol(true, 0);
	}

	/// <summary>
	/// Activates fever objects only for cells added to m_FeverWildIndexAry since the last call and
	/// records each one in m_LastWildIndexAry. A bad index is caught, and that cell is not recorded
	/// as shown.
	/// </summary>
	private void ShowFeverSymbol(bool bIsBegin, int nBeginFrame)
	{
		if (m_LockWheelAry == null || m_LockWheelAry.Length <= 0)
			return;
		if (m_FeverWildIndexAry.Count == m_LastWildIndexAry.Count)
			return;

		for (int i = m_LastWildIndexAry.Count; i < m_FeverWildIndexAry.Count; i++) {
			try {
				m_iSymbolID = m_FeverWildIndexAry[i];
				m_FeverSymbolArray[m_iSymbolID].SetActive(true);
				m_LastWildIndexAry.Add(m_FeverWildIndexAry[i]);
				if (!bIsBegin) {
					m_FeverSymbolArray[m_iSymbolID].SetActive(true);
				}
			} catch (System.Exception msg) {
				continue;
			}
		}
	}

	/// <summary>
	/// Hides every fever object and resets and hides the tournament sub-win display.
	/// </summary>
	private void HideFeverSymbol()
	{
		foreach (GameObject g in m_FeverSymbolArray) {
			if (g != null) {
				g.SetActive(false);
			}
		}
		SetTourSubWinScoreToZero();
		OpenTourSubWinObj(false);
	}

	private void StopShowBingo()
	{
		SetWinNum(m_dTotalWin);
		m_AwardControl.StopAwardDisplaySequence();
		m_Host.EffectController.activeGarbageWin(false);
	}

	/// <summary>
	/// Outside tournaments, ThisWinNum becomes the rise since the last call (a total going from 30
	/// to 50 gives 20) and WinNum becomes the total. In tournaments only the sub-win score is set,
	/// so SetWinType gets the earlier ThisWinNum.
	/// </summary>
	private void SetWinNum(double dMoney)
	{
		if (GameData.Instance.IsTournament) {
			SetTourSubWinScore(dMoney);
		} else {
			GameData.Instance.ThisWinNum = dMoney - GameData.Instance.WinNum;
			GameData.Instance.WinNum = dMoney;
		}
		SetWinType(GameData.Instance.ThisWinNum);
	}

	/// <summary>
	/// A negative amount shows nothing; otherwise the win effect runs as a coroutine.
	/// </summary>
	private void ShowBingoAndWinNum(double dWinNum)
	{
		if (dWinNum < 0)
			return;
		StartCoroutine(SendShowWinEffectEvent(true, false, true));
	}

	#endregion -- GameFunction --

	#region -- LogicFunction --

	/// <summary>
	/// Redraws locked cells on the reels as FeverSymbolID, but only where m_LockWheelAry holds 4.
	/// The flat index splits into column and row, so cell 13 is column 2, row 3.
	/// </summary>
	private void ChangeSymbolToWild()
	{
		if (m_LockWheelAry == null || m_LockWheelAry.Length <= 0)
			return;
		// 把原本m_FeverWildIndexAry的地方的符號都改成Wild
		for (int i = 0; i < m_FeverWildIndexAry.Count; i++) {
			try {
				m_iSymbolID = m_FeverWildIndexAry[i];
				if (m_LockWheelAry[m_iSymbolID] == 4) {
					int m_ColIndex = m_iSymbolID / 5;
					int m_RowIndex = m_iSymbolID - m_ColIndex * 5;
					m_WheelControl.ChangeWheelSymbol(m_ColIndex, m_RowIndex, FeverSymbolID);
				}
			} catch (System.Exception msg) {
				continue;
			}
		}
	}

	/// <summary>
	/// Writes FeverSymbolID into every locked cell of the given array, which is changed in place
	/// and returned, so offline results keep wilds from earlier spins.
	/// </summary>
	private int[] ChangeResultByFeverData(int[] nResultData)
	{
		int[] nResult = nResultData;

		// 把原本m_FeverWildIndexAry的地方的符號都改成Wild
		for (int i = 0; i < m_FeverWildIndexAry.Count; i++) {
			nResult[m_FeverWildIndexAry[i]] = FeverSymbolID;
		}

		return nResult;
	}

	/// <summary>
	/// Builds offline lock flags: each cell whose symbol is 4 becomes 1, and every other cell
	/// becomes -1.
	/// </summary>
	private int[] SetLockWildAry(int[] nResultData)
	{
		int[] nLockWildAry = new int[nResultData.Length];
		for (int i = 0; i < nResultData.Length; i++) {
			nLockWildAry[i] = nResultData[i] == 4 ? 1 : -1;
		}
		return nLockWildAry;
	}

	/// <summary>
	/// Adds each cell in rows 1 to 3 that is flagged 1 and not yet listed to m_FeverWildIndexAry,
	/// so the list only grows until GameReset clears it. The guard tests m_LockWheelAry while the
	/// scan reads nLockAry.
	/// </summary>
	private void LockFeverWild(int[] nLockAry)
	{
		if (m_LockWheelAry == null || m_LockWheelAry.Length <= 0)
			return;

		for (int m_ColIndex = 0; m_ColIndex < m_iFeverWheel; m_ColIndex++) {
			for (int m_RowIndex = 1; m_RowIndex < m_iSymbolLength - 1; m_RowIndex++) {
				try {
					m_iSymbolID = m_ColIndex * m_iSymbolLength + m_RowIndex;
					if (nLockAry[m_iSymbolID] == 1 && !m_FeverWildIndexAry.Contains(m_iSymbolID)) {
						m_FeverWildIndexAry.Add(m_iSymbolID);
					}
				} catch (System.Exception msg) {
					continue;
				}
			}
		}
	}

	/// <summary>
	/// Offline result: takes the stop symbols from GameData and overlays the locked wilds.
	/// </summary>
	private void FakeServerSendNextLevel()
	{
		m_ResultAry = GameData.Instance.getStopReelSymbol();
		m_ResultAry = ChangeResultByFeverData(m_ResultAry);
	}

	/// <summary>
	/// Evaluates m_ResultAry over the 5x5 grid with FeverSymbolID as wild.
	/// </summary>
	private Dictionary<int, object> GetBingoAndWinNum(int[] nResultAry)
	{
		return (GameData.Instance.GetBingoLineData(m_ResultAry, FeverSymbolID, m_iWheelLength, m_iSymbolLength));
	}

	#endregion -- LogicFunction --

	#region -- ExternalFunction --

	/// <summary>
	/// Clears locked and shown cells, line data and sound flags, zeroes the tournament sub-win and
	/// shows that display only in tournaments.
	/// </summary>
	private void GameReset()
	{
		if (m_FeverWildIndexAry != null) {
			m_FeverWildIndexAry.Clear();
		}
		if (m_LastWildIndexAry != null) {
			m_LastWildIndexAry.Clear();
		}
		if (m_BingoLin != null) {
			m_BingoLin.Clear();
		}
		for (int i = 0; i < 25; i++) {
			m_bIsAlreadyPlaySoundAry[i] = false;
		}
		m_bIsPlayAppearSoundAry = new bool[5];
		SetTourSubWinScoreToZero();
		if (GameData.Instance.IsTournament)
			OpenTourSubWinObj(true);
		else
			OpenTourSubWinObj(false);
	}

	#endregion -- ExternalFunction --

	#region -- FakeServerFunction --

	/// <summary>
	/// Counts FeverSymbolID in rows 1 to 3 and checks after each column. The count carries over
	/// between columns, so 3 in column 0 and 2 in column 1 return true after column 1. Indexes up
	/// to 23 are read.
	/// </summary>
	public override bool CheckClientHaveFever(int[] nResultAry)
	{
		int count = 0;
		for (int m_ColIndex = 0; m_ColIndex < m_iFeverWheel; m_ColIndex++) {
			for (int m_RowIndex = 1; m_RowIndex < m_iSymbolLength - 1; m_RowIndex++) {
				int IIndex = m_ColIndex * m_iSymbolLength + m_RowIndex;
				if (nResultAry[IIndex] == FeverSymbolID) {
					count++;
				}
			}
			if (count >= m_iQualifica)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Fixed 25-value layout used offline as the first result after the start panel closes.
	/// </summary>
	public override int[] GetClientAssignFeverData()
	{
		int[] nFeverData = new int[] { 1,  10,  11,  12,  1,
										11, 04,  13, 04,  10,
										14,  14,  04,  15,  16,
										18,  04,  17, 04,  18,
										1,  19,  3,  1, 1 };

		return nFeverData;
	}

	/// <summary>
	/// Goes through lines in order, up to m_AwardControl.Lines.Length, and takes at most showCount
	/// lines whose first entry is not -1. For each, it sets the frame-match flags to whether each
	/// entry is not -1, then stores the IDs on m_AwardControl.
	/// </summary>
	private int[] GetLineShowArray(int showCount, int[,] checkArray)
	{
		int[] nLineShowAry = new int[showCount];

		int showLength = 0;
		for (int i = 0; i < m_AwardControl.Lines.Length; i++) {
			if (checkArray[i, 0] != -1 && showLength < showCount) {
				nLineShowAry[showLength] = i;
				showLength++;
			
				bool[] bFrameMatch = m_AwardControl.GetAwardFrameMatchList(i);
				if (bFrameMatch != null) {
					for (int j = 0; j < bFrameMatch.Length; j++) {
						if (checkArray[i, j] != -1) {
							bFrameMatch[j] = true;
						} else {
							bFrameMatch[j] = false;
						}
					}
				}
			}
		}
		m_AwardControl.AwardLineIDAry = nLineShowAry;
		return null;
	}

	/// <summary>
	/// Repacks the flat result into a 5x5 array indexed [i % 5, i / 5], so cell 7 goes to [2, 1].
	/// GameData then looks up the symbols of each shown line; m_ResultAry must be set and hold at
	/// most 25 values.
	/// </summary>
	private void SetBingoLineArray(int[] nShowLineAry, int[,] nCheckAry)
	{
		m_AwardControl.AwardLineIDAry = nShowLineAry;

		int[,] nResultAry = new int[5, 5];
		for (int i = 0; i < m_ResultAry.Length; i++) {
			int row = i / 5;
			int col = i % 5;
			nResultAry[col, row] = m_ResultAry [i];
		}
		m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID(nShowLineAry, nResultAry, nCheckAry, null, null, m_iWheelLength);
	}
	#endregion -- FakeServerFunction --

	#region -- SoundFunction --

	/// <summary>
	/// For each cell in rows 1 to 3 that is newly flagged 1, marks its reel to play the appear
	/// sound and marks the cell so later spins skip it.
	/// </summary>
	private void CheckAppearWheelSound()
	{
		for (int m_ColIndex = 0; m_ColIndex < m_iFeverWheel; m_ColIndex++) {
			for (int m_RowIndex = 1; m_RowIndex < m_iSymbolLength - 1; m_RowIndex++) {
				int iIndex = m_ColIndex * m_iSymbolLength + m_RowIndex;
				if (m_LockWheelAry[iIndex] == 1 && !m_bIsAlreadyPlaySoundAry[iIndex]) {
					m_bIsPlayAppearSoundAry[m_ColIndex] = true;
					m_bIsAlreadyPlaySoundAry[iIndex] = true;
				}
			}
		}
	}

	private void ResetCheckAppearWheel()
	{
		for (int i = 0; i < 5; i++) {
			m_bIsPlayAppearSoundAry[i] = false;
		}
	}

	/// <summary>
	/// Plays sound 1 for a reel flagged by CheckAppearWheelSound, otherwise sound 3; each call
	/// plays one of the two.
	/// </summary>
	private void PlayGodSoundEvent(int iNum)
	{
		if (m_bIsPlayAppearSoundAry[iNum])
			m_FeverAudioManager.PlaySound(1);
		if (!m_bIsPlayAppearSoundAry[iNum])
			m_FeverAudioManager.PlaySound(3);
	}

	/// <summary>
	/// Runs when a reel's normal stop sound fires, with the reel index as the event number. An
	/// argument that is not NumberArgs leaves getArgs null, and the next line throws.
	/// </summary>
	private void ReceiveCheckAppearWheelSoundDelegate(object sender, System.EventArgs e)
	{
		MainGameAudioManager.NumberArgs getArgs = e as MainGameAudioManager.NumberArgs;
		int _iColIndex = getArgs.m_iNumber;
		
		PlayGodSoundEvent(_iColIndex);
	}

	/// <summary>
	/// After recovery, marks every already-locked cell as played so the next FEVER data does not
	/// announce it again.
	/// </summary>
	private void SetRecoveryLockWheelSound()
	{
		for (int i = 0; i < 25; i++) {
			if (m_LockWheelAry[i] == 1) {
				m_bIsAlreadyPlaySoundAry[i] = true;
			}
		}
	}

	#endregion -- SoundFunction --

	#region -- MsgCallBack --

	/// <summary>
	/// Starts a round and subscribes the network, stop-sound and effect handlers that END removes.
	/// </summary>
	public override void EnterFeverGame(IDictionary dataDic)
	{
		m_isFakeWheelAlready = false;
		n_bIsEnding = false;
		NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += ReceiveFeverNextLevelDelegate;

		GameReset();

		m_FeverAudioManager.SetMusicState((int)GameState.INIT);

		//ReceiveCheckAppearWheelSoundDelegate() :PLAY
		MainGameAudioManager.PlayNormalStopSoundEvent += ReceiveCheckAppearWheelSoundDelegate;

		// With recovery data the saved round is rebuilt and resumed. Without it, an initial
		// request goes out and the start panel appears with its collider off until INIT data
		// arrives.
		if (m_bIsNetMode) {
			if (dataDic != null && dataDic.Count > 0) {
				RecoverGame(dataDic);
				SwitchState(GameState.RECOVERY);
			} else {
				FeverSendNextLevel(-1);
				Debug.Log("sendFeverGameNextLevel -1 ", Debug.PrintLevel.all);
				FeverDarkObj.SetActive(true);
				FeverStartObj.SetActive(true);
				FeverStartColiderOff();
				FeverStartMsg();
				SwitchState(GameState.SUSPEND);
			}
		} else {
			if (!m_bIsFeverInit) {
				FeverDarkObj.SetActive(true);
				FeverStartObj.SetActive(true);
				FeverStartMsg();
			}
		}

		EffectManager.FinishPlayEffectEvent += onFinishShareCoupon;
	}

	/// <summary>
	/// Starts the music and pops the start panel from zero to a slightly stretched scale in 0.5 s.
	/// </summary>
	private void FeverStartMsg()
	{
		m_FeverAudioManager.PlayMusic();

		Vector3 endScale = new Vector3(1.2f, 1.1f, 1f);

		FeverStartObj.transform.localScale = Vector3.zero;
		TweenScale ts = TweenScale.Begin(FeverStartObj, 0.5f, endScale);
		ts.method = UITweener.Method.EaseOutBack;
	}

	private void FeverEndMsg()
	{
		m_FeverAudioManager.PlayMusic();

		Vector3 endScale = new Vector3(1.0f, 1.0f, 1f);

		FeverEndObj.transform.localScale = Vector3.zero;
		TweenScale ts = TweenScale.Begin(FeverEndObj, 0.5f, endScale);
		ts.method = UITweener.Method.EaseOutBack;
	}

	/// <summary>
	/// Shrinks the start panel; when the tween ends, OnStartClose is called on this object by name,
	/// so that method must keep its name.
	/// </summary>
	private void OnMsgStartClick()
	{
		AudioManager.Instance.PlaySound((int)GameState.COMMENT);
		Vector3 endScale = Vector3.zero;

		TweenScale ts = TweenScale.Begin(FeverStartObj, 0.5f, endScale);
		ts.method = UITweener.Method.EaseInBack;
		ts.callWhenFinished = "OnStartClose";
		ts.eventReceiver = gameObject;
	}

	/// <summary>
	/// Hides the start panel. Offline it loads the fixed layout as the first result, then INIT
	/// begins the round.
	/// </summary>
	private void OnStartClose()
	{
		FeverDarkObj.SetActive(false);
		FeverStartObj.SetActive(false);

		if (!m_bIsNetMode) {
			m_bIsFeverInit = true;
			m_ResultAry = GetClientAssignFeverData();
		}
		SwitchState(GameState.INIT);
	}

	/// <summary>
	/// Shrinks the end panel and marks the round as ending; OnEndClose is called by name when the
	/// tween ends.
	/// </summary>
	private void OnMsgEndClick()
	{
		Vector3 endScale = Vector3.zero;

		FeverEndObj.transform.localScale = Vector3.one;
		TweenScale ts = TweenScale.Begin(FeverEndObj, 0.5f, endScale);
		ts.method = UITweener.Method.EaseInBack;
		ts.callWhenFinished = "OnEndClose";
		ts.eventReceiver = gameObject;

		n_bIsEnding = true;
	}

	/// <summary>
	/// Close path for the share panel and the end panel: hides both overlays and enters END.
	/// </summary>
	private void OnEndClose()
	{
		FeverDarkObj.SetActive(false);
		FeverEndObj.SetActive(false);
		if (!m_bIsNetMode) {
			m_bIsFeverInit = false;
		}
		SwitchState(GameState.END);
	}

	/// <summary>
	/// Handles a server reply. fever_map holds a list of key/value pairs, and fever_id selects how
	/// it is parsed.
	/// </summary>
	private void ReceiveFeverNextLevelDelegate(object sender, System.EventArgs e)
	{
		NetworkConnt.ReceiveFeverNextLevelArgs _args = e as NetworkConnt.ReceiveFeverNextLevelArgs;
		IList _lWheelData = (IList)_args.m_FeverData["fever_map"];
		
		if (_lWheelData != null) {
			int feverID = System.Convert.ToInt16(_args.m_FeverData["fever_id"]);
			GetServerDataByKind(feverID, _lWheelData);
			// fever_id 5 is FeverDataKind.INIT, which only fills counts and readies the start
			// button, so the machine waits in SUSPEND instead of stopping reels.
			if (feverID == 5) {
				// 最后一局需要read result
				Delay(1.5f, GameState.SUSPEND);
			} else {
				Delay(1f, GameState.STOP);
			}
		} else {
			Debug.LogError("FeverData error");
		}
	}
	#endregion -- MsgCallBack --

	#region -- ToServerFunction --

	/// <summary>
	/// Restores state from the saved fever_map; an empty or missing list logs an error and leaves
	/// the fields unchanged.
	/// </summary>
	private void RecoverGame(IDictionary dicData)
	{
		IList arrayList = (IList)dicData["fever_map"];
		
		if (arrayList == null || arrayList.Count <= 0) {
			Debug.LogError(" ===== No define recovery data can use!!!! ");
			return;
		}
		
		SetRecoverData(arrayList);
	}

	private void SendCmdNextLevel()
	{
		FeverSendNextLevel(0);
	}

	/// <summary>
	/// LEVEL and RESULT are parsed the same way. INIT also updates the bar and the start label and
	/// raises the flag that Update uses to enable the start button.
	/// </summary>
	private void GetServerDataByKind(int nDataKind, IList lData)
	{
		switch ((FeverDataKind)nDataKind) { 
		case FeverDataKind.LEVEL:
			SetLevelData(lData);
			break;
		case FeverDataKind.RECOVER:
			SetRecoverData(lData);
			break;
		case FeverDataKind.RESULT:
			SetLevelData(lData);
			break;
		case FeverDataKind.INIT:
			SetLevelDataInit(lData);
			m_FeverGameBar.SetContent(m_iRespin.ToString() + "/" + m_iTotalSpinTimes.ToString());
			FeverStartSpinTimes.text = m_iRespin.ToString();
			m_bIsFeverColliderReady = true;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Applies key/value pairs in list order and ignores unknown keys. FEVER clears the per-reel
	/// appear flags before the new lock flags queue sounds.
	/// </summary>
	private void SetLevelData(IList lData)
	{
		foreach (IDictionary dicData in lData) {
			int nDataKey = System.Convert.ToInt32(dicData["key"]);
			switch ((FeverDataKey)nDataKey) { 
			case FeverDataKey.WHEEL:
				m_ResultAry = FeverData.Instance.GetWheelDataToArray((IList)dicData["value"]);
				break;
			case FeverDataKey.FEVER:
				ResetCheckAppearWheel();
				m_LockWheelAry = FeverData.Instance.GetWheelDataToArray((IList)dicData["value"]);
				CheckAppearWheelSound();
				break;
			case FeverDataKey.BINGOLINE:
				m_BingoLin = FeverData.Instance.GetBingoLineArray((IList)dicData["value"]);
				break;
			case FeverDataKey.WINS:
				m_dWin = System.Convert.ToDouble(dicData["value"]);
				break;
			case FeverDataKey.TOTALWIN:
				m_dTotalWin = System.Convert.ToDouble(dicData["value"]);
				break;
			case FeverDataKey.RESPINTIMES:
				m_iRespin = System.Convert.ToInt16(dicData["value"]);
				break;
			case FeverDataKey.TOTAL_SPIN_TIME:
				m_iTotalSpinTimes = System.Convert.ToInt16(dicData["value"]);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// INIT data sets only the respin count, total spins and the fake wheel map.
	/// </summary>
	private void SetLevelDataInit(IList lData)
	{
		foreach (IDictionary dicData in lData) {
			int nDataKey = System.Convert.ToInt32(dicData["key"]);
			switch ((FeverDataKey)nDataKey) { 
			case FeverDataKey.RESPINTIMES:
				m_iRespin = System.Convert.ToInt16(dicData["value"]);
				break;
			case FeverDataKey.FAKE_WHEEL:
				Debug.LogWarning("== Get_Fake_Wheel_Data ==");
				if (!m_isFakeWheelAlready) {
					try {
						m_iFakeWheelMap = ResolveFakeWheel((IList)dicData["value"]);
					} catch {
						Debug.LogError("..ResolveFakeWheel_Fail..");
					}
				}
				break;
			case FeverDataKey.TOTAL_SPIN_TIME:
				m_iTotalSpinTimes = System.Convert.ToInt16(dicData["value"]);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Works like SetLevelData but has no line or win keys and leaves sound flags alone; RECOVERY
	/// sets those.
	/// </summary>
	private void SetRecoverData(IList lData)
	{
		foreach (IDictionary dicData in lData) {
			int nDataKey = System.Convert.ToInt32(dicData["key"]);
			switch ((FeverDataKey)nDataKey) { 
			case FeverDataKey.WHEEL:
				m_ResultAry = FeverData.Instance.GetWheelDataToArray((IList)dicData["value"]);
				break;
			case FeverDataKey.FEVER:
				m_LockWheelAry = FeverData.Instance.GetWheelDataToArray((IList)dicData["value"]);
				break;
			case FeverDataKey.TOTALWIN:
				m_dTotalWin = System.Convert.ToDouble(dicData["value"]);
				break;
			case FeverDataKey.RESPINTIMES:
				m_iRespin = System.Convert.ToInt16(dicData["value"]);
				break;
			case FeverDataKey.FAKE_WHEEL:
				Debug.LogWarning("== Get_Fake_Wheel_Data ==");
				if (!m_isFakeWheelAlready) {
					try {
						m_iFakeWheelMap = ResolveFakeWheel((IList)dicData["value"]);
					} catch {
						Debug.LogError("..ResolveFakeWheel_Fail..");
					}
				}
				break;
			case FeverDataKey.TOTAL_SPIN_TIME:
				m_iTotalSpinTimes = System.Convert.ToInt16(dicData["value"]);
				break;
			default:
				break;
			}
		}
	}

	public void FeverStartColiderOn()
	{
		FeverStartClickObj.GetComponent<Collider>().enabled = true;
	}

	public void FeverStartColiderOff()
	{
		FeverStartClickObj.GetComponent<Collider>().enabled = false;
	}

	/// <summary>
	/// Reads the first list entry as a dictionary whose keys "0" to "4" hold each reel's strip,
	/// converts the values to short, and raises the flag that Update checks.
	/// </summary>
	private short[][] ResolveFakeWheel(IList lWheelData)
	{
		int i, j;
		int wheelLine = 5;
		int wheelCount = 0;
		short[][] iFakeWheelMap = new short[5][];
		IDictionary wheelDic = (IDictionary)lWheelData[0];
		for (i = 0; i < wheelLine; ++i) {
			if (wheelDic.Contains(i.ToString())) {
				IList wheel = (IList)wheelDic[i.ToString()];
				iFakeWheelMap[i] = new short[wheel.Count];
				for (j = 0; j < wheel.Count; ++j)
					iFakeWheelMap[i][j] = System.Convert.ToInt16(wheel[j]);
			}
		}

		m_isFakeWheelGetFinish = true;
		Debug.LogWarning("m_isFakeWheelGetFinish ::" + m_isFakeWheelGetFinish);

		return iFakeWheelMap;
	}

	/// <summary>
	/// Passes the map to the host once, then clears the ready flag and blocks further maps.
	/// </summary>
	private void SetFakeWheel(short[][] _wheelData)
	{
		if (m_isFakeWheelAlready)
			return;

		Debug.LogWarning("*******************SetFakeWheel*******************");
			m_Host.SetFakeWheel(_wheelData);
		m_isFakeWheelGetFinish = false;
		m_isFakeWheelAlready = true;
	}

	/// <summary>
	/// Pauses fever music under the same BigWin test that FinishShareCoupon uses to resume it.
	/// </summary>
	public override void PauseMusicWhenBigWinMusicIsPlaying()
	{
		if (GameData.Instance.IsWinTypeAbove(GameData.WIN_TYPE.BigWin)) {
			m_FeverAudioManager.PauseMusic();
		}
	}

	#endregion -- ToServerFunction --

	#endregion -- member function region --
}
