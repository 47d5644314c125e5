/*
 * Runs one zombie bonus-wheel round as a delayed state machine. ChangeGameState stores the next
 * state, and after a coroutine delay GameStateCheck runs that state's entry actions; Update polls
 * the states that wait on data. Round data comes from one of two places: a local fake server when
 * not in network mode, or ReceiveData, which routes each protocol id to a handler that fills the
 * wheel values, free-spin counts, answer index and win fields, while HostSend carries requests
 * out. The static Recovery stores a snapshot that the next Start restores before jumping to ENTER.
 * The result table's close calls EndGame, which returns to the main game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieNewYearBgManager : MonoBehaviour {
	/// <summary>
	/// Outgoing request hook: SendDataInit and SendData both call it with protocol id 1 and a
	/// dictionary whose key 0 holds the selection.
	/// </summary>
	public delegate void HostProtocol( int nPrtID, Dictionary<int, object> Params );
	public static HostProtocol HostSend;

	/// <summary>
	/// Twenty-slot wheel values and types, used only by the test branch of sendEnterLuckyWheel; the
	/// 20 matches the slot arrays built in resolveEnterWheelInfo.
	/// </summary>
	private float[] TestDiskInfo = { 100000, 1000000, 20000, 20000, 4000, 6000, 40000, 2000, 1000000, 1000000,
										80000, 60000, 20000, 7000, 4000, 20000, 20000, 40000, 1000000, 20000 };
	private int[] TestDiskType = { 1, 2, 1, 1, 0, 0, 1, 0, 2, 2,
											1, 1, 1, 0, 0, 1, 1, 1, 2, 1 };
	/// <summary>
	/// Nine zero entries passed as the disk types next to the wheel values in ENTER and INIT; the
	/// fake wheel from SetFakeServer also has nine values.
	/// </summary>
	private int[] TestDiskType2 = new int[9];
	private int test_ticket = 9990;
	private int test_bet = 10;
	private int test_lv;
	private double test_exp;
	private double test_money;

	public enum GameState {
		NONE = 0,
		INIT,
		IDLE,
		BEGINANIM,
		READYTOSPIN,
		WAITFORCONNECT,
		RECOVERY,
		ENTER,
		ROTATING,
		STOP,
		ANIMATION,
		CHECK,
		GAMEOVER,
		RESULT,
		END
	}

	/// <summary>
	/// Protocol ids that ReceiveData switches on; 1 has no member, so NEXT is 2 and RECOVER, RESULT
	/// and INIT follow as 3, 4 and 5.
	/// </summary>
	private enum BonusDataKind {
		ERROR = 0,
		NEXT = 2,
		RECOVER,
		RESULT,
		INIT
	}

	/// <summary>
	/// Keys into received dictionaries, read by the handlers as follows: ITEM_KIND is the float[]
	/// of wheel values, ITEM_VALUE the int[] of free-spin counts, ITEM_STATE the answer index,
	/// ITEM_VALUE_ARRARY the free-spin index, and ITEM_KIND_ARRARY the total win (or, in result
	/// data, the line bet). Raw key 7, which TOTAL_WIN also names, is read as the extra multiplier.
	/// </summary>
	private enum BonusDataKey {
		None = -1,
		ITEM_KIND = 0,
		ITEM_VALUE = 1,
		ITEM_STATE = 2,
		ITEM_VALUE_ARRARY = 3,
		ITEM_KIND_ARRARY = 4,
		BONUS_STAGE = 5,
		TOTAL_WIN = 7,
		PER_LINE_BET = 8,
		Can_Select = 9
	}

	public GameObject ResultTable;
	public LuckyWheelNewBtn SpinButton;
	public RouletteSliceHandler SliceListener;
	public ZombieNewYearBgResultControl ResultTableController;
	public GameObject HintArrow;
	
	public GameObject MoviePlane;
	public GameObject MoviePlane_FB;

	private static float s_fBonusWin;
	public static float GetBonusWin()
	{
		return s_fBonusWin;
	}

	/// <summary>
	/// Handshake flag set by ReceiveNextData, ReceiveResultData or a test spin; UpdateState
	/// consumes it once while ROTATING and then clears it.
	/// </summary>
	private bool m_isReceivedServerData = false;
	/// <summary>
	/// Static, so the static Recovery can set it before an instance exists; ENTER and INIT build
	/// the wheel only when it is true, and WAITFORCONNECT waits for it.
	/// </summary>
	private static bool m_isServerConnect = false;
	/// <summary>
	/// Set by the static Recovery so the next Start takes the restore path; Start clears it
	/// afterwards.
	/// </summary>
	private static bool m_isRecovery = false;
	/// <summary>
	/// Set when result data arrives, or when a test spin lands on a zero slot; it changes what INIT
	/// and ANIMATION do.
	/// </summary>
	public bool m_isServerGameOver = false;

	/// <summary>
	/// Value of each wheel slot, indexed by the answer index; in test mode each hit slot is set to
	/// 0 afterwards.
	/// </summary>
	private float[] m_iWheelInfoAry;
	/// <summary>
	/// Free-spin count for each ladder step; RESULT reports the entry at m_iFreeTimesIndex, so that
	/// index must stay inside this array.
	/// </summary>
	private int[] m_iFreeTimesAry;
	private int m_iWheelAnswerIndex = 0;
	private int m_iFreeTimesIndex = 0;
	private float m_fLineBet = 0;
	private float m_iTotalWin;
	/// <summary>
	/// m_iThisWin is the value of the slot landed on this spin; on game over, ANIMATION checks
	/// whether it is &lt;= 0 to choose between picking a zombie and advancing the ladder.
	/// </summary>
	private float m_iLastWin;
	private int m_iResultFreeTimes;
	private float m_iThisWin = 0;

	/// <summary>
	/// Recovery snapshot held in statics across scene loads until Start copies it in through
	/// RecoverDataSet.
	/// </summary>
	private static float[] s_fWheelInfoAry;
	private static int[] s_iFreeTimesAry;
	private static int s_iWheelAnswerIndex = 0;
	private static int s_iFreeTimesIndex = 0;
	private static float s_fTotalWin;

	/// <summary>
	/// The current state changes only when a ChangeGameState delay ends; m_NextGameState holds the
	/// pending target from the moment ChangeGameState is called.
	/// </summary>
	private GameState _nGameState = GameState.NONE;
	private GameState m_NextGameState = GameState.NONE;

	/// <summary>
	/// Assigned in both Awake and Start and cleared in OnDestroy, so Instance is null outside this
	/// object's lifetime.
	/// </summary>
	private static ZombieNewYearBgManager _instance = null;

	public static ZombieNewYearBgManager Instance { get { return _instance; } }

	private int m_iStage = 1;
	private bool m_isNextStage = false;

	/// <summary>
	/// The initial true is overwritten in Awake with the inverse of GameManager.m_bIsNetworkMode.
	/// </summary>
	private bool m_isTest = true;

	 
	public GameObject FreeTimeListFrame;
	public GameObject[] FreeSpinListLights;

	public GameObject LoadingCircle;

	/// <summary>
	/// Degrees subtracted from the arrow's z angle each frame, not each second: 3 at 60 fps is 180
	/// degrees a second.
	/// </summary>
	public float hintArrowRSpeed = 3.0f;

	/// <summary>
	/// While m_isStartSpinHint is true, Update turns the arrow every frame. READYTOSPIN resets the
	/// timer and sets m_isStartTimeCount, and once the timer passes m_spinHintCycleTime seconds the
	/// hint is switched back on.
	/// </summary>
	public bool m_isStartSpinHint = true;
	public float m_spinHintCycleTime = 5.0f;
	public Timer m_spinHintTimer = new Timer();
	public bool m_isStartTimeCount = false;

	public GameObject ExtraMultipleEff;
	public UILabelPlus[] ExtraNumLabels;

	/// <summary>
	/// Extra multiplier, 1 unless result data key 7 supplies another value; the stored total win is
	/// divided by it on receipt and multiplied back for display.
	/// </summary>
	private int m_iExtraMulticpleNum = 1;

	/// <summary>
	/// Last seen loading-circle state, so Update logs only when that state changes.
	/// </summary>
	private bool LoadingCircleLastActive = true;

	/// <summary>
	/// Answer indices handed out in order to test spins. Against the fake wheel
	/// {200,100,300,0,100,300,0,100,500} they avoid the zero slots 3 and 6, so all seven spins win:
	/// 200+100+300+100+300+100+500 = 1600. The list must be empty before PlayExtraMultipleEff
	/// forces a multiplier of 2.
	/// </summary>
	private List<int> testlist = new List<int> { 0, 1, 2, 4, 5, 7, 8 };

	public bool isTest {
		get { return m_isTest; }
	}
	// Use this for initialization
	void Awake()
	{
		_instance = this;
		m_isTest = !(GameManager.m_bIsNetworkMode);
	}
	
	/// <summary>
	/// Picks one of three starts: test mode fakes the wheel and counts as connected; network mode
	/// without recovery requests init data and waits; recovery restores the static snapshot and
	/// goes straight to ENTER.
	/// </summary>
	void Start()
	{
		_instance = this;
		m_isStartSpinHint = true;
		m_isServerGameOver = false;

		SliceListener.SetSliceLimit(20);

		LoadingCircle.SetActive(true);
		Debug.LogError("LoadingCircle active: true");
		// The wheel button stays disabled until READYTOSPIN enables it.
		BonusWheelMain.Instance.btnSetClickEnable(false, true);
		if(m_isTest) {
			SetFakeServer(-1);
			m_isServerConnect = true;
			ChangeGameState(GameState.BEGINANIM, 0.1f);

			FreeSpinListLights[0].SetActive(true);
		}
		else if(!m_isRecovery)
		{
			// The flag is static and may still be true from an earlier round, so it is cleared
			// here; WAITFORCONNECT then waits for the new init reply.
			m_isServerConnect = false;
			SendDataInit();
			FreeSpinListLights[0].SetActive(true);
			ChangeGameState(GameState.BEGINANIM, 0.1f);
		}
		else {
			RecoverDataSet();
			ChangeGameState(GameState.ENTER, 0.5f);
			// Cleared so that a later scene start does not restore the same snapshot again.
			m_isRecovery = false;
		}

		ResultTable.SetActive(false);
		
		ExtraMultipleEff.SetActive(false);
	}
	
	// Update is called once per frame
	void Update()
	{
		UpdateState();
		if(LoadingCircle.activeSelf != LoadingCircleLastActive)
		{
			Debug.LogError("=== update ==== LoadingCircle active: "+LoadingCircle.activeSelf);
			LoadingCircleLastActive = LoadingCircle.activeSelf;
		}

		// A swipe on the wheel acts as a button press; both flags are cleared first so that one
		// swipe triggers only one spin handler, invoked by name through SendMessage.
		if(SliceListener.m_IsSlice && SliceListener.IsEnable)
		{
			SliceListener.m_IsSlice = false;
			SliceListener.IsEnable = false;

            SpinButton.m_LuckyWheelHandle.SendMessage(SpinButton.m_clickHandleMethod);
		}

		if(m_isStartTimeCount && m_spinHintTimer.IsAbove(m_spinHintCycleTime, true))
		{
			m_isStartTimeCount = false;
			m_isStartSpinHint = true;
		}
		
		if(m_isStartSpinHint)
		{
			RotateHintArrow();
		}
	}
	
	void OnDestroy()
	{
		_instance = null;
	}

	/// <summary>
	/// Skip goes to WAITFORCONNECT, and UpdateState moves on to ENTER once the server is connected.
	/// </summary>
	void onSkipBtnClickHandle()
	{
		ChangeGameState(GameState.WAITFORCONNECT, 0.1f);
	}

	IEnumerator MoviePlay()
	{
		yield return null;
	}

	void MovieStop()
	{
	}

	void RotateHintArrow()
	{
		HintArrow.SetActive(true);
		HintArrow.transform.localEulerAngles = new Vector3(0, 0, HintArrow.transform.localEulerAngles.z - hintArrowRSpeed);
	}

	/// <summary>
	/// Copies the recovery snapshot into the live fields. The ladder frame moves up 40 units per
	/// step already taken (index 3 gives +120), the first light is replaced by the current one, and
	/// the wheel shows the restored total and answer slot.
	/// </summary>
	void RecoverDataSet()
	{
		m_iWheelInfoAry = s_fWheelInfoAry;
		m_iWheelAnswerIndex = s_iWheelAnswerIndex;
		m_iFreeTimesAry = s_iFreeTimesAry;
		m_iFreeTimesIndex = s_iFreeTimesIndex;
		m_iTotalWin = s_fTotalWin;

		FreeTimeListFrame.transform.localPosition = new Vector3(FreeTimeListFrame.transform.localPosition.x, FreeTimeListFrame.transform.localPosition.y + 40 * m_iFreeTimesIndex, FreeTimeListFrame.transform.localPosition.z);

		FreeSpinListLights[0].SetActive(false);
		FreeSpinListLights[m_iFreeTimesIndex].SetActive(true);

		BonusWheelMain.Instance.setWinScore(m_iTotalWin, false);
		BonusWheelMain.Instance.ChangeBlockToStart(0, m_iWheelAnswerIndex);
	}

	/// <summary>
	/// The tween is disabled before its settings change and enabled again afterwards, so the light
	/// replays a 0.25 s pop from 0.1 to full scale.
	/// </summary>
	void ShowFreeSpinLight(int _freeSpinIndex)
	{
		FreeSpinListLights[_freeSpinIndex].SetActive(true);
		TweenScale ts = FreeSpinListLights[_freeSpinIndex].GetComponent<TweenScale>();
		ts.enabled = false;
		ts.duration = 0.25f;
		ts.style = UITweener.Style.Once;
		ts.from = new Vector3(0.1f, 0.1f, 1.0f);
		ts.to = new Vector3(1.0f, 1.0f, 1.0f);
		ts.enabled = true;
		ts.Play();
	}
	/// <summary>
	/// Shrinks the light to zero scale over 0.25 s; the object itself stays active.
	/// </summary>
	void HideFreeSpinLight(int _freeSpinIndex)
	{
		TweenScale ts = FreeSpinListLights[_freeSpinIndex].GetComponent<TweenScale>();
		ts.Reset();
		ts.enabled = false;
		ts.duration = 0.25f;
		ts.style = UITweener.Style.Once;
		ts.from = new Vector3(1.0f, 1.0f, 1.0f);
		ts.to = new Vector3(0.0f, 0.0f, 1.0f);
		ts.enabled = true;
		ts.Play();
	}

	/// <summary>
	/// Polled every frame. In ROTATING it waits for data, hands the index and total to the wheel,
	/// schedules STOP and clears the flag. In WAITFORCONNECT, the m_NextGameState check keeps a new
	/// ENTER coroutine from starting on every frame of the 0.5 s delay.
	/// </summary>
	void UpdateState()
	{
		if(_nGameState == GameState.ROTATING) {
			if(m_isReceivedServerData) {
				BonusWheelMain.Instance.setSpinInfo(m_iWheelAnswerIndex, m_iTotalWin);
				ChangeGameState(GameState.STOP, 0.5f);
				m_isReceivedServerData = false;
			}
		}
		else if(_nGameState == GameState.WAITFORCONNECT) {
			MovieStop();
			if(m_isServerConnect && m_NextGameState != GameState.ENTER) {
				ChangeGameState(GameState.ENTER, 0.5f);
			}
		}
	}

	/// <summary>
	/// Entry actions run once each time a delayed transition is applied; states with an empty case
	/// only wait for the next ChangeGameState call.
	/// </summary>
	void GameStateCheck()
	{
		Debug.LogWarning("GameState :: " + _nGameState);
		switch (_nGameState)
		{
		case GameState.NONE:
			break;
		case GameState.WAITFORCONNECT:
			break;
		case GameState.IDLE:
			break;
		case GameState.BEGINANIM:   // 第零次使用 
			StartCoroutine(MoviePlay());

			
			break;
		case GameState.ENTER:
			MovieStop();

			AudioManager.Instance.SetMusicState(0);
			AudioManager.Instance.SetMusicVolum(0.7f);
			AudioManager.Instance.PlayMusic();

			BonusWheelMain.Instance.btnSetClickEnable(false, true);
			// Without a connection ENTER does nothing more, and the button stays disabled.
			if (m_isServerConnect)
			{   // 第一次使用 
				ZombieManager.Instance.PutZombieOnWheel(m_iWheelInfoAry);
				BonusWheelMain.setInitDisk(m_iWheelInfoAry, TestDiskType2);
				BonusWheelMain.Instance.diskSet();

				for (int i = 0; i < m_iFreeTimesAry.Length; i++)
				{
					FreeSpinListManager.Instance.setSpinTimes(i, m_iFreeTimesAry[i]);
				}
				
				ChangeGameState(GameState.READYTOSPIN, 0.5f);

				// The loading circle is hidden 1 s after the wheel is built, and swipes are
				// allowed again.
				StartCoroutine(ActiveLoadingCircle(false, 1.0f));

				SliceListener.IsEnable = true;
			}
			break;
		// Like ENTER, but without zombie placement, diskSet or music; once the server reports game
		// over it does nothing.
		case GameState.INIT:
			if(m_isServerGameOver)
			{
			}
			else
			{
				BonusWheelMain.Instance.btnSetClickEnable(false, true);
				if (m_isServerConnect)
				{   // 第二次一後 
					BonusWheelMain.setInitDisk(m_iWheelInfoAry, TestDiskType2);
					for (int i = 0; i < m_iFreeTimesAry.Length; i++)
					{
						FreeSpinListManager.Instance.setSpinTimes(i, m_iFreeTimesAry[i]);
					}

					ChangeGameState(GameState.READYTOSPIN, 0.5f);

					StartCoroutine(ActiveLoadingCircle(false, 1.0f));

					SliceListener.IsEnable = true;
				}
			}
			
			break;
		case GameState.READYTOSPIN:
			// Opens the button and starts the idle timer that brings back the spin hint.
			BonusWheelMain.Instance.btnSetClickEnable(true, true);
			m_spinHintTimer.Reset();
			m_isStartTimeCount = true;
			
			break;
		case GameState.RECOVERY:
			break;
		case GameState.ROTATING:
			break;
		case GameState.STOP:
			break;
		case GameState.ANIMATION:
			// On a normal spin the ladder frame rises 40 units, the light at the new index pops in
			// while the previous one shrinks, and the fuse lights on the hit zombie. This needs
			// m_iFreeTimesIndex >= 1. On game over, a zero win picks the zombie instead, while a
			// positive final win still advances the ladder.
			if(!m_isServerGameOver)
			{
				FreeTimeListFrame.transform.localPosition = new Vector3(FreeTimeListFrame.transform.localPosition.x, 
				                                                        FreeTimeListFrame.transform.localPosition.y + 40,
				                                                        FreeTimeListFrame.transform.localPosition.z);
				
				ShowFreeSpinLight(m_iFreeTimesIndex);
				HideFreeSpinLight(m_iFreeTimesIndex-1);

				ZombieManager.Instance.LitFuse(m_iWheelAnswerIndex);
			}
			else
			{
				if(m_iThisWin <= 0)
				{
					ZombieManager.Instance.chooseZombieById(m_iWheelAnswerIndex);
				}
				else
				{
					FreeTimeListFrame.transform.localPosition = new Vector3(FreeTimeListFrame.transform.localPosition.x, 
					                                                        FreeTimeListFrame.transform.localPosition.y + 40,
					                                                        FreeTimeListFrame.transform.localPosition.z);
					
					ShowFreeSpinLight(m_iFreeTimesIndex);
					HideFreeSpinLight(m_iFreeTimesIndex-1);
					
					ZombieManager.Instance.LitFuse(m_iWheelAnswerIndex);
				}
			}
			break;
		case GameState.GAMEOVER:
			Debug.LogWarning("GAME_OVER");

			AudioManager.Instance.StopMusic();
			AudioManager.Instance.PlaySound(AudioManager.Music.ZomBieYear_BG_Win_Amount, true, 1.0f);

			// The win sound loops until END stops it; the result is shown after 1.5 s.
			ChangeGameState(GameState.RESULT, 1.5f);
			break;
		case GameState.RESULT:
			// The stored total is multiplied back by the multiplier; for example a total of 300
			// with multiplier 2 and line bet 100 passes 600 and 100, and the table shows $60,000.
			ResultTableController.ShowResult(m_iTotalWin*m_iExtraMulticpleNum, m_iFreeTimesAry[m_iFreeTimesIndex], m_fLineBet);
			break;
		case GameState.END:
			AudioManager.Instance.StopSound(AudioManager.Music.ZomBieYear_BG_Win_Amount);
		
			Debug.LogWarning(":: END_GAME_back_to_MAIN_GAME :: ");
			BonusGameManager.Instance.ToMainGame();
			break;
		}
	}
	/// <summary>
	/// Called by the result control once its close animation has finished.
	/// </summary>
	public void EndGame()
	{
		ChangeGameState(GameState.END, 0.5f);
	}

	/// <summary>
	/// The target is read from m_NextGameState when the delay ends, not captured for each call. If
	/// a second call comes before the first delay ends, both coroutines apply the later state and
	/// its entry actions can run twice.
	/// </summary>
	public void ChangeGameState(GameState _state, float _fDelay)
	{
		Debug.LogWarning("GameState = " + _state + "    " + _fDelay);
		m_NextGameState = _state;
		StartCoroutine(ChangeGameState(_fDelay));
	}

	public IEnumerator ChangeGameState(float _fDelay)
	{
		yield return new UnityEngine.WaitForSeconds(_fDelay);
		_nGameState = m_NextGameState;
		GameStateCheck();
	}

	/// <summary>
	/// Runs only when the multiplier is above 1. Switching the effect off and on restarts it, the
	/// labels show for example "X2", and after 2 s the wheel score becomes total × multiplier.
	/// </summary>
	public IEnumerator PlayExtraMultipleEff()
	{
		if(m_isTest && testlist.Count <= 0)
		{
			m_iExtraMulticpleNum = 2;
		}

		if(m_iExtraMulticpleNum > 1)
		{
			ExtraMultipleEff.SetActive(false);
			ExtraMultipleEff.SetActive(true);
			AudioManager.Instance.PlaySound (AudioManager.Music.ZomBieYear_Hit);

			foreach(UILabelPlus labels in ExtraNumLabels)
			{
				labels.text = "X"+m_iExtraMulticpleNum.ToString();
			}
			yield return new WaitForSeconds(2.0f);

			float tempTotalWin = m_iTotalWin*m_iExtraMulticpleNum;
			BonusWheelMain.Instance.setWinScore(tempTotalWin, false);
		}
	}

	private IEnumerator ActiveLoadingCircle(bool active, float delay)
	{
		yield return new WaitForSeconds(delay);

		LoadingCircle.SetActive(active);
		Debug.LogError("LoadingCircle active: "+active.ToString());
	}

	/// <summary>
	/// -1 installs the nine-slot fake wheel and eight free-spin counts; a slot index sets that slot
	/// to 0, so landing on it again pays nothing.
	/// </summary>
	void SetFakeServer(int changeIndex)
	{
		if(changeIndex >= 0)
		{
			m_iWheelInfoAry[changeIndex] = 0;
		}
		else {
			float[] tempWheelInfo = {200, 100, 300, 0, 100, 300, 0, 100, 500};
			m_iWheelInfoAry = tempWheelInfo;
			int[] tempFreeTimeAry2 = {18, 28, 38, 48, 58, 68, 78, 88};
			m_iFreeTimesAry = tempFreeTimeAry2;
		}

	}

	/// <summary>
	/// The init request sends -1 under key 0; spins send 1 through SendData.
	/// </summary>
	void SendDataInit()
	{
		Dictionary<int, object> tempParams = new Dictionary<int, object>();
		Debug.Log("SendDataInit " , Debug.PrintLevel.all);
		tempParams[0] = -1;
		HostSend(1, tempParams);
	}
	public void SendData(int _select)
	{
		// Bonus_Server_and_Client
		Dictionary<int, object> tempParams = new Dictionary<int, object>();
		tempParams[0] = _select;
		HostSend(1, tempParams);
		Debug.Log(" --- Send Data ---  :: " + _select, Debug.PrintLevel.all);
	}

	IEnumerator UpdateMainScore(int _iScore)
	{
		yield return new UnityEngine.WaitForSeconds(5.0F);
	}

	/// <summary>
	/// Unlisted protocol ids fall through the switch and are ignored.
	/// </summary>
	public void ReceiveData(int nPrtID, Dictionary<int, object> Params)
	{
		// Bonus_Server_and_Client
		Debug.LogWarning("\\\\\\\\\\Bonus ReceiveData//////////");
		switch (nPrtID)
		{
		case (int)BonusDataKind.ERROR:
			Debug.LogWarning(" ==== ::SERVER_SEND_ERROR:: ==== ");
			break;
		case (int)BonusDataKind.NEXT:
			Debug.LogWarning(" ==== ::SERVER_SEND_NEXT_LEVEL:: ==== ");
			ReceiveNextData(Params);
			break;
		case (int)BonusDataKind.RECOVER:
			Debug.LogWarning(" ==== ::SERVER_SEND_RECOVERY:: ==== ");
			ReceiveRecoveryData(Params);
			break;
		case (int)BonusDataKind.RESULT:
			Debug.LogWarning(" ==== ::SERVER_SEND_RESULT:: ==== ");
			ReceiveResultData(Params);
			break;

		case (int)BonusDataKind.INIT:
			Debug.LogWarning(" ==== ::SERVER_SEND_INIT:: ==== ");
			ReceiveInitData(Params);
			break;
		}
	}

	/// <summary>
	/// Each key is optional, and a missing one keeps the previous value. The casts unbox, so the
	/// boxed types must match exactly (a boxed int cannot be read as float). Marking the server
	/// connected is what lets WAITFORCONNECT and ENTER go on.
	/// </summary>
	private void ReceiveInitData(Dictionary<int, object> _BonusData)
	{
		Debug.LogWarning(" **** Receive_Init_Data **** ");

		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND))
		{
			Debug.LogWarning("--ItemKind--" + (float[])_BonusData[(int)BonusDataKey.ITEM_KIND]);
			m_iWheelInfoAry = (float[])_BonusData[(int)BonusDataKey.ITEM_KIND];
			
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE))
		{
			Debug.LogWarning("--ItemValue--" + (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE]);
			m_iFreeTimesAry = (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE];
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_STATE))
		{
			Debug.LogWarning("--ItemState--" + (int)_BonusData[(int)BonusDataKey.ITEM_STATE]);
			m_iWheelAnswerIndex = ((int)_BonusData[(int)BonusDataKey.ITEM_STATE]);
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE_ARRARY))
		{
			Debug.LogWarning("--ItemValue array--" + (int)_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY]);
			m_iFreeTimesIndex = ((int)_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY]);
		}
		
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND_ARRARY))
		{
			Debug.LogWarning("--ItemKind array--" + (float)_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY]);
			m_iTotalWin = (float)_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY];
		}

		m_isServerConnect = true;
	}

	/// <summary>
	/// When the total arrives, this spin's win is looked up in the wheel's DiskInfo at the answer
	/// index, so ITEM_STATE must come in the same message or earlier. The flag lets the ROTATING
	/// poll go on.
	/// </summary>
	private void ReceiveNextData(Dictionary<int, object> _BonusData)
	{
		Debug.LogWarning(" **** Receive_Next_Data **** ");
		
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND))
		{
			Debug.LogWarning("--ItemKind--" + (float[])_BonusData[(int)BonusDataKey.ITEM_KIND]);
			m_iWheelInfoAry = (float[])_BonusData[(int)BonusDataKey.ITEM_KIND];
			
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE))
		{
			Debug.LogWarning("--ItemValue--" + (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE]);
			m_iFreeTimesAry = (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE];
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_STATE))
		{
			Debug.LogWarning("--ItemState--" + (int)_BonusData[(int)BonusDataKey.ITEM_STATE]);
			m_iWheelAnswerIndex = ((int)_BonusData[(int)BonusDataKey.ITEM_STATE]);
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE_ARRARY))
		{
			Debug.LogWarning("--ItemValue array--" + (int)_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY]);
			m_iFreeTimesIndex = ((int)_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY]);
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND_ARRARY))
		{
			Debug.LogWarning("--ItemKind array--" + (float)_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY]);
			m_iTotalWin = (float)_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY];
			m_iThisWin = BonusWheelMain.Instance.DiskInfo[m_iWheelAnswerIndex];
			BonusWheelMain.Instance.ThisWin = m_iThisWin;
			m_iLastWin = m_iTotalWin;
		}
		
		m_isReceivedServerData = true;
	}

	/// <summary>
	/// Updates the fields only; it neither raises the data flag nor changes state.
	/// </summary>
	private void ReceiveRecoveryData(Dictionary<int, object> _BonusData)
	{
		Debug.LogWarning(" **** Receive_Recovery_Data **** ");
		
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND))
		{
			Debug.LogWarning("--ItemKind--" + (float[])_BonusData[(int)BonusDataKey.ITEM_KIND]);
			m_iWheelInfoAry = (float[])_BonusData[(int)BonusDataKey.ITEM_KIND];
			
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE))
		{
			Debug.LogWarning("--ItemValue--" + (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE]);
			m_iFreeTimesAry = (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE];
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_STATE))
		{
			Debug.LogWarning("--ItemState--" + (int)_BonusData[(int)BonusDataKey.ITEM_STATE]);
			m_iWheelAnswerIndex = ((int)_BonusData[(int)BonusDataKey.ITEM_STATE]);
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE_ARRARY))
		{
			Debug.LogWarning("--ItemValue array--" + (int)_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY]);
			m_iFreeTimesIndex = ((int)_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY]);
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND_ARRARY))
		{
			Debug.LogWarning("--ItemKind array--" + (float)_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY]);
			m_iTotalWin = (float)_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY];
		}
	}

	/// <summary>
	/// Here ITEM_KIND_ARRARY carries the line bet, BONUS_STAGE the result free-spin count, raw key
	/// 6 the total win and key 7 the multiplier. The data ends the round by setting the game-over
	/// flag.
	/// </summary>
	private void ReceiveResultData(Dictionary<int, object> _BonusData)
	{
		Debug.LogWarning(" === Resolve_Result_Data === ");
		
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND))
		{
			Debug.LogWarning("--ItemKind--" + (float[])_BonusData[(int)BonusDataKey.ITEM_KIND]);
			m_iWheelInfoAry = (float[])_BonusData[(int)BonusDataKey.ITEM_KIND];
			
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE))
		{
			Debug.LogWarning("--ItemValue--" + (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE]);
			m_iFreeTimesAry = (int[])_BonusData[(int)BonusDataKey.ITEM_VALUE];
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_STATE))
		{
			Debug.LogWarning("--ItemState--" + (int)_BonusData[(int)BonusDataKey.ITEM_STATE]);
			m_iWheelAnswerIndex = ((int)_BonusData[(int)BonusDataKey.ITEM_STATE]);
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_VALUE_ARRARY))
		{
			Debug.LogWarning("--ItemValue array--" + (int)_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY]);
			m_iFreeTimesIndex = ((int)_BonusData[(int)BonusDataKey.ITEM_VALUE_ARRARY]);
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.ITEM_KIND_ARRARY))
		{
			Debug.LogWarning("--ItemKind array--" + (float)_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY]);
			m_fLineBet = (float)_BonusData[(int)BonusDataKey.ITEM_KIND_ARRARY];
		}
		if (_BonusData.ContainsKey((int)BonusDataKey.BONUS_STAGE))
		{
			Debug.LogWarning("--BonusStage--" + (int)_BonusData[(int)BonusDataKey.BONUS_STAGE]);
			m_iResultFreeTimes = ((int)_BonusData[(int)BonusDataKey.BONUS_STAGE]);
		}
		if (_BonusData.ContainsKey(6))
		{
			Debug.LogWarning("--ItemKind array--" + (float)_BonusData[6]);
			m_iTotalWin = (float)_BonusData[6];
		}
		if (_BonusData.ContainsKey(7))
		{
			Debug.LogWarning("--ItemKind array--" + (int)_BonusData[7]);
			m_iExtraMulticpleNum = (int)_BonusData[7];
		}
		
		// For example a total of 600 with multiplier 2 is stored as 300, so the wheel shows the
		// base win and the multiplied value appears later.
		m_iTotalWin /= m_iExtraMulticpleNum;

		m_iThisWin = BonusWheelMain.Instance.DiskInfo[m_iWheelAnswerIndex];
		BonusWheelMain.Instance.ThisWin = m_iThisWin;
		m_isReceivedServerData = true;
		
		m_isServerGameOver = true;
	}
	
	/// <summary>
	/// Expects positional keys 0 to 4 with exactly these boxed types.
	/// </summary>
	public static void Recovery(Dictionary<int, object> Params)
	{
		Debug.LogWarning(" **** Resolve_Recovery_Data **** ");
		
		Recovery((float[])Params[0], (int[])Params[1], (int)Params[2], (int)Params[3], (float)Params[4]);
	}


	/// <summary>
	/// Stores the snapshot in statics and marks the server as connected and in recovery, so the
	/// next Start restores it instead of requesting init data.
	/// </summary>
	public static void Recovery(float[] _WheelAry, int[] _FreeTimes, int _WheelAnswerIndex, int _FreeTimesIndex, float _TotalWin)
	{
		Debug.LogWarning(" ********** Resolve_Recovery_Data ********** ");
		
		s_fWheelInfoAry = _WheelAry;
		s_iFreeTimesAry = _FreeTimes;
		s_iWheelAnswerIndex = _WheelAnswerIndex;
		s_iFreeTimesIndex = _FreeTimesIndex;
		s_fTotalWin = _TotalWin;
		
		m_isServerConnect = true;
		m_isRecovery = true;
	}
	
	/// <summary>
	/// In test mode the wheel is built from the 20-slot test tables and the current player data;
	/// otherwise the enter request goes over the network.
	/// </summary>
	public void sendEnterLuckyWheel(string sGemGameName)
	{
		if(m_isTest) {
			test_ticket = 9990;
			test_lv = PlayerData.Instance.m_iLvNum;
			test_exp = PlayerData.Instance.m_dExpNum;
			test_money = PlayerData.Instance.m_dMoneyNum;
			if(LobbyHost.Instance) {
				LobbyHost.Instance.ShowLoadingCircle(false);
			}
			BonusWheelMain.setInitDisk(TestDiskInfo, TestDiskType);
			BonusWheelMain.setInitUserInfo(test_lv, test_exp, test_money, test_ticket, test_bet);
			BonusWheelMain.Instance.startScaleToShow();
		}
		else {
			NetworkConnt.Instance.sendEnterLuckyWheel("SpinRich");
		}
	}
	
	
	
	/// <summary>
	/// Turns off the light on the previous answer slot and locks the button. Test mode works out
	/// the result at once; network mode sends 1 and waits in ROTATING for ReceiveNextData or
	/// ReceiveResultData.
	/// </summary>
	public void sendSpinWheel()
	{
		int tmpAnsIndex = 0;
		float tmpWin = 0;
		
		BonusWheelMain.Instance.m_diskList[m_iWheelAnswerIndex].setLightIsOpen(false);
		BonusWheelMain.Instance.btnSetClickEnable(false, true);

		if(m_isTest) {
			// fake request spin
			tmpAnsIndex = testlist[0];
			testlist.Remove(testlist[0]);
			m_iWheelAnswerIndex = tmpAnsIndex;
			tmpWin = m_iWheelInfoAry[tmpAnsIndex];
			m_iThisWin = tmpWin;
			// A zero slot ends the game; any win moves the ladder up one step.
			if(tmpWin <= 0) {
				m_isServerGameOver = true;
			}
			else {
				m_iFreeTimesIndex++;
			}
			m_fLineBet = 100;
			m_iTotalWin += tmpWin;
			// The hit slot is set to 0 only after its value has been added to the total.
			SetFakeServer(tmpAnsIndex);
			
			BonusWheelMain.Instance.setSpinInfo(tmpAnsIndex, m_iTotalWin);
			BonusWheelMain.Instance.ThisWin = m_iThisWin;
			m_isReceivedServerData = true;
			
			ChangeGameState(GameState.ROTATING, 0.1f);
		}
		else {
			SendData(1);
			ChangeGameState(GameState.ROTATING, 0.1f);
		}
	}


	//被call（註冊的Function)
	void ReceiveEnterLuchyWheelFun(object sender, System.EventArgs e)
	{
		Debug.LogError("receive enter wheel");
		NetworkConnt.ReceiveDataArgs EventData = e as NetworkConnt.ReceiveDataArgs;
		resolveEnterWheelInfo(EventData.m_Data);
	}

	//被call（註冊的Function)
	void ReceiveLuchyWheelSpinFun(object sender, System.EventArgs e)
	{
		NetworkConnt.ReceiveDataArgs EventData = e as NetworkConnt.ReceiveDataArgs;
		resolveSpinInfo(EventData.m_Data);
	}
	/// <summary>
	/// Reads user info, the bet and the wheel entries. Each entry is placed by its own index into
	/// 20-slot arrays, so indices must be 0–19, and unlisted slots stay 0. The nested game_state
	/// string then marks a recovered win or switches to double-up; "set_init" and unknown values do
	/// nothing.
	/// </summary>
	void resolveEnterWheelInfo(System.Collections.IDictionary dataDic)
	{
		int tmpIndex = 0;
		float[] tmpAmount = new float[20];
		int[] tmpType = new int[20];

		System.Collections.IDictionary IDic_UserInfo = (System.Collections.IDictionary)dataDic["user_info"];
		int lv = System.Convert.ToInt32(IDic_UserInfo["level"]);
		double exp = System.Convert.ToDouble(IDic_UserInfo["exp"]);
		double balance = System.Convert.ToDouble(IDic_UserInfo["balance"]);
		int ticket = System.Convert.ToInt32(IDic_UserInfo["ticket"]);
		
		System.Collections.IDictionary IDic_GameState = (System.Collections.IDictionary)dataDic["game_state"];
		int bet = System.Convert.ToInt32(IDic_GameState["bet"]);
		
		System.Collections.IList IList_ItemInfo = (System.Collections.IList)dataDic["luckywheelinfo"];
		
		foreach (System.Collections.IDictionary label in IList_ItemInfo)
		{
			tmpIndex = System.Convert.ToInt32(label["index"]);
			tmpAmount[tmpIndex] = System.Convert.ToInt32(label["award"]);
			tmpType[tmpIndex] = System.Convert.ToInt32(label["type"]);
		}
		
		BonusWheelMain.setInitDisk(tmpAmount, tmpType);
		BonusWheelMain.setInitUserInfo(lv, exp, balance, ticket, bet);
		BonusWheelMain.Instance.startScaleToShow();

		if (IDic_GameState.Contains("game_state"))
		{
			string state = System.Convert.ToString(IDic_GameState["game_state"]);
			Debug.LogWarning("state state state ::" + state);
			switch(state)
			{
				case "set_init":
					break;
				case "recover":
					BonusWheelMain.Instance.m_recoverWinScore = System.Convert.ToInt32(dataDic["win_coin"]);
					BonusWheelMain.Instance.m_isRecover = true;
					break;
				case "double_up":
					BonusWheelMain.Instance.ChangeToDoubleUp();
					break;
			}
		}

	}

	void resolveSpinInfo(System.Collections.IDictionary dataDic)
	{

	}
}
