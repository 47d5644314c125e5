/*
 * Runs a card double-up round as a Unity component, driven by a state machine in Update that
 * shuffles, waits for data, flips the card, shows the win or loss, and then resets for another
 * hand or leaves. Network replies arrive through NetworkConnt events; the handlers only store
 * server values and raise flags (m_isDoubleUpEnterAPIGet, m_isDoubleUpAPIGet,
 * m_isDpubleUpTakeAPIGet), and Update or a repeating check reads those flags to move the round on.
 * Player presses come in through OnTouchItem, which sends the chosen suit or colour, or a take
 * request. In test mode, cards and outcomes are drawn locally with Random instead. A take credits
 * the winnings through TicketGameManager after a delay, then End leaves the game two seconds
 * later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

#region DoubleUpManager
/// <summary>
/// The static Instance points at the live component from Awake until OnDestroy.
/// </summary>
public class TicketDoubleCore : MonoBehaviour {

	#region Members
	/// <summary>
	/// Each value equals the Index that OnTouchItem receives, and for 0 to 5 SendClickData sends
	/// the same integer to the server: 0 to 3 are suit picks, 4 and 5 are colour picks, 6 takes the
	/// winnings and 7 leaves.
	/// </summary>
	enum BtnChoose {
		Spades = 0, 	//黑桃
		Hearts = 1, 	//紅心
		Diamonds = 2, 	//方塊
		Clubs = 3, 		//梅花
		Red = 4, 		//紅
		Black = 5, 		//黑
		TakeBtn = 6, 	//獲得按鈕
		LeaveBtn = 7	//離開按鈕
	}

	/// <summary>
	/// Update advances through these states. Idle does nothing and waits for a button press or a
	/// coroutine to move the round on.
	/// </summary>
	enum GameState {
		Idle, 			//Wait main to next
		Init, 			//Ready
		ChooseShow,
		CardShow, 		//卡牌翻開
		WaitForCardShowEnd, 	//當卡牌翻開完畢後等待卡牌做贏或輸的音樂和效果
		ShowWinEffect,
		ChangeBonusWin,
		WaitForData,
		End
	}

	public TicketPokerManager m_TicketPokerManager;
	public TicketSuitManager m_TicketSuitManager;
	public TicketPlusNumberManager m_TicketPlusNumberManager;
	public TicketDoubleUpTotalWin m_TicketDoubleUpTotalWin;
	public TicketDoubleSmallPool m_SmallPokerPool;

	public List<GameObject> m_SmallPokerObjList = new List<GameObject>();
	public List<GameObject> m_BlockBtnObjList = new List<GameObject>();

	public GameObject m_CoinEffectObj;					//贏得金幣的動畫
	public GameObject m_GemEffectObj;					//贏得鑽石的動畫
	public GameObject m_PokerShinyEffectObj;			//卡牌發亮的動畫
	public GameObject m_PokerShinyEffectFrameObj;		//卡牌發亮外框的動畫

	public delegate void DoubleUpDelegate ();
	/// <summary>
	/// 此事件為Double結束事件
	/// </summary>
	public event DoubleUpDelegate DoubleUpExitEvt;

	/// <summary>
	/// Starting at Init makes the first Update shuffle and start the music, then wait for data.
	/// </summary>
	private GameState m_GameState = GameState.Init;		//遊戲當前狀態
	private BtnChoose m_BtnChoose;						//哪個按鈕被壓
	/// <summary>
	/// One timer is shared by the coin animation, the wait after a card flip and the ChangeBonusWin
	/// delay, so each of those steps resets it before measuring.
	/// </summary>
	Timer m_Timer = new Timer();

	private bool m_bBtnEnable;							//是否可以壓按鈕
	private bool m_bIsCoinMinusAnim = true;				//是否開可金幣減少動畫

	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static TicketDoubleCore Instance;			//Double Up核心
	private bool m_bIsTestMode;							//是否為測試模式
	public string m_sGameName;							//送Server用之遊戲名稱
	public int m_iClickIndex;							//壓誰

	private bool m_bIsReceiveForInit;					//讀秒後再傳送初始資料
	private bool m_bIsReceiveForPokerData;				//讀秒後再傳送牌資料
	private float m_fPassTime;							//記錄走過的時間
	/// <summary>
	/// Overwritten from the server totals on enter and on each level result, and zeroed in
	/// ShowWinEffect on a loss.
	/// </summary>
	private double m_iTotalWinCoin;						//下一右送出後判斷是輸還是贏，贏總獲得錢幣
	private double m_iTotalWinGem;						//下一右送出後判斷是輸還是贏，贏總獲得鑽石
	private int m_iColorType;							//暫存送來的卡牌花色
	private int m_iPokerNumber;							//暫存送來的卡牌數字
	/// <summary>
	/// 1 means a win and -1 a loss. ResolveLevelData sets it from win_type; in test mode
	/// CheckWinForTest sets it.
	/// </summary>
	private int m_iWinFlag = -1;						//暫存Server送來是否贏輸
	/// <summary>
	/// Holds the server win_type, where -1 means a loss. In test mode it is 2 for a colour hit or 4
	/// for a suit hit, and ChangeBonusWin multiplies the totals by it.
	/// </summary>
	private int m_iWinType = -1;						//當贏是否為噴出翻倍
	private bool m_bIsChosen;							//是否選過
	/// <summary>
	/// ResolveLevelData clears it after the first result. Until then TakePress and SendClickData
	/// allow a take even without a win.
	/// </summary>
	private bool m_isFirstHand = true;					//是否為第一手，第一手Win 還是 Loss 都可以抽獎

	public TweenColor[] m_UpFourTc = new TweenColor[2];
	public AudioManager _AudioManager;
	public TicketDUWashCardManager _WashCardManager;
	/// <summary>
	/// Starts at 1 and is incremented by SmallPokerAnimation after each reset. It feeds the
	/// small-card pool and, in test mode, the hand label.
	/// </summary>
	private int m_iRound = 1;
	public GameObject m_ObjYouWinEffect;
	public TweenPosition m_TpMainSmallPoker;
	public TicketDUHeartEffect m_HeartEffect;
	public TicketDUButtonLight m_ButtonLight;
	/// <summary>
	/// Taken from play_time_count. When it reaches 20 while the gem total is above 0, only Take
	/// stays available.
	/// </summary>
	private int m_iServerRound = 0;
	private string m_strShowHand;
	public UILabelPlus m_ShowHandLabel;
	public TweenScale m_GameStartScale;
	public UILabelPlus ExplainText;

	/*API use member*/
	private bool m_isDoubleUpEnterAPIGet = false;		//取得場景資料
	/// <summary>
	/// Set by ResolveLevelData, consumed in WaitForData, and cleared by SendClickData before each
	/// new send.
	/// </summary>
	private bool m_isDoubleUpAPIGet = false;			//取得DoubleUp結果
	/// <summary>
	/// Set by ResolveTakeData and polled by CheckTakeAPI.
	/// </summary>
	private bool m_isDpubleUpTakeAPIGet = false;		//取得Take回傳
	/// <summary>
	/// Cleared when a card choice is made and restored by TurnOnBtn; while it is false, a Take
	/// press sends nothing.
	/// </summary>
	private bool m_isCanTake = true;					//可否拿錢
	/// <summary>
	/// Set when over_bet_limit is present in a reply; it then makes enter and win handling offer
	/// only Take.
	/// </summary>
	private bool m_isServerSendFinish = false;

	private int m_iServerCardNumber;					//數字 0 ~ 14
	private int m_iServerCardSuit;						//花色 0 ~ 3
	private double m_iServerWinCoin = 0;				//Win倍數
	private int[] m_iServerLastFiveNumber = new int[5];	//最後五局 數字
	private int[] m_iServerLastFiveSuit = new int[5];	//最後五局 花色
	private double m_iServerWinTicket = 0;
	private int m_iServerWinType = 0;					//當贏是否為噴出翻倍
	/// <summary>
	/// Filled from bet_limit and used by _ChangeExplainText.
	/// </summary>
	private int m_BetLimit;

	public TweenColor[] m_UpTwoTc = new TweenColor[2];

	#endregion

	#region Property

	/// <summary>
	/// 是否可以壓按鈕
	/// </summary>
	private bool CanPress {
		// Mirrors m_bBtnEnable: true from TurnOnBtn, _JustTack or a level reply, and false after
		// any accepted press.
		get {
			return m_bBtnEnable;
		}
	}

	public bool IsChosen {
		get {
			return m_bIsChosen;
		}
	}

	#endregion

	#region Unity

	/// <summary>
	/// Subscribes to the network events before Start sends the enter request, so the reply has a
	/// handler when it arrives. OnDestroy removes the same handlers. The start tween stays disabled
	/// until enter data arrives in WaitForData.
	/// </summary>
	void Awake() {
		NetworkConnt.Instance.ReceiveEnterTicketDoubleUpEvent += ReceiveDoubleUpEnterDelegate;
		NetworkConnt.Instance.ReceiveNextLevelTicketDoubleUpEvent += ReceiveDoubleUpNextLevelDelegate;
		NetworkConnt.Instance.ReceiveDoubleUpTicketGameRewardEvent += ReceiveDoubleUpTicketGameRewardDelegate;
		Instance = this;
		m_GameStartScale.enabled = false;
	}

	// Use this for initialization
	void Start () {
		// Hides every effect object and starts the panel at zero scale; m_GameStartScale is
		// enabled only once enter data arrives.
		m_CoinEffectObj.SetActive (false);
		m_GemEffectObj.SetActive (false);
		m_PokerShinyEffectObj.SetActive (false);
		m_PokerShinyEffectFrameObj.SetActive (false);
		m_SmallPokerPool.SetPoolActive (true);
		m_ObjYouWinEffect.SetActive (false);
		transform.localScale = Vector3.zero;
		if (m_bIsTestMode) {
			m_bIsReceiveForInit = true;
		} else {
			TicketGameManager.Instance.ShowLoadingCircle ();
			// Requests the scene data for m_sGameName. SendStartDataTest only sets
			// m_bIsReceiveForInit, which only the test-mode branch of WaitForData reads.
			NetworkConnt.Instance.SendEnterTicketDoubleUp (m_sGameName);
			SendStartDataTest ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Runs the coin and gem drain every frame until m_Timer passes m_fPassTime, which
		// TakePress sets to 1 second.
		if(m_bIsCoinMinusAnim) {
			CoinMinusAnim ();
			GemMinusAnim ();
			if (m_Timer.GetTime () >= m_fPassTime) {
				m_bIsCoinMinusAnim = false;
			}
		}
		switch (m_GameState) {
		// Runs for a single frame: shuffle, start sound 5 and music state 0, then wait for the
		// enter reply.
		case GameState.Init:
			_WashCardManager.WashCard();
			_AudioManager.ResetMusicState();
			_AudioManager.PlaySound(5);
			_AudioManager.PlayMusic();
			_AudioManager.SetMusicState(0);
			m_GameState = GameState.WaitForData;
			break;
		case GameState.ChooseShow:
			break;
		// Runs for a single frame: flips the card, then resets the timer so the 1.5 s wait below
		// is measured from the flip.
		case GameState.CardShow:
			CheckCardSuit();
			m_Timer.Reset();
			m_GameState = GameState.WaitForCardShowEnd;
			break;

		case GameState.WaitForCardShowEnd:
			// 當卡牌翻開1.5Sec後判定Win或Lose
			if(m_Timer.IsAbove(1.5f, true)) {		//卡牌轉場時間
				m_GameState = GameState.ShowWinEffect;
			}
			break;
		
		// On a loss, zeroes both totals, shows them and goes to End. On a win, the plus tween and
		// the suit win effect start, then the code checks whether the round has to stop.
		case GameState.ShowWinEffect:
			if(m_iWinFlag == 1) {
				m_TicketPlusNumberManager.ReadyToShowPlusTween(m_iWinType);
				m_TicketSuitManager.ShowWinnEffect(m_iClickIndex);
			} 
			else {
				m_iTotalWinGem = 0;
				m_iTotalWinCoin = 0;
				m_TicketDoubleUpTotalWin.GetServerInitMoney(m_iTotalWinGem, m_iTotalWinCoin);
				m_GameState = GameState.End;
			}
			if(m_iWinFlag == 1){
				// Example: 3 gems at round 20 makes this true, so the win is shown and only Take
				// (button 6) is reset for use, and the state stays Idle instead of going to
				// ChangeBonusWin.
				bool isMaxMutiple = (m_iTotalWinGem > 0) && (m_iServerRound >= 20);
				if( m_isServerSendFinish || isMaxMutiple){
					if(m_iTotalWinCoin != 0) {
						m_TicketDoubleUpTotalWin.DoubleUpEffect (0, m_iTotalWinCoin, m_iTotalWinGem);
					}
					if (m_iTotalWinGem != 0) {
						m_TicketDoubleUpTotalWin.DoubleUpEffect (1, m_iTotalWinCoin, m_iTotalWinGem);
					}
					m_isCanTake = true;
					m_TicketSuitManager.JustBtnReset(6);
					m_GameState = GameState.Idle;
				}
				else{
					m_Timer.Reset();
					m_GameState = GameState.ChangeBonusWin;
				}
			}
			break;

		// One second after a win, shows the new coin and gem totals, then DoubleUpReset prepares
		// the next hand. In test mode the totals are multiplied here: 500 coins with win type 4
		// become 2000.
		case GameState.ChangeBonusWin:
			if (m_Timer.IsAbove(1.0f, true)) {
				if(m_bIsTestMode) {
					m_iTotalWinGem *= m_iWinType;
					m_iTotalWinCoin *= m_iWinType;
					if(m_iTotalWinCoin != 0) {
						m_TicketDoubleUpTotalWin.DoubleUpEffect (0, m_iTotalWinCoin, m_iTotalWinGem);
					}
					if (m_iTotalWinGem != 0) {
						m_TicketDoubleUpTotalWin.DoubleUpEffect (1, m_iTotalWinCoin, m_iTotalWinGem);
					}	
				} else {
					if(m_iTotalWinCoin != 0) {
						m_TicketDoubleUpTotalWin.DoubleUpEffect (0, m_iTotalWinCoin, m_iTotalWinGem);
					}
					if (m_iTotalWinGem != 0) {
						m_TicketDoubleUpTotalWin.DoubleUpEffect (1, m_iTotalWinCoin, m_iTotalWinGem);
					}
				}
				this.StartCoroutine (DoubleUpReset ());	
				m_GameState = GameState.Idle;
			}
			break;
			
		// Hides press object 6 (Take) and leaves the game after two seconds through
		// TurnCloseBtnOn.
		case GameState.End:
			m_TicketSuitManager.m_PressObjList[6].gameObject.SetActive(false);
			this.StartCoroutine(TurnCloseBtnOn());
			m_GameState = GameState.Idle;
			break;

		case GameState.Idle:
			break;
			
		// In test mode, the enter step draws 0 to 999999 coins and 0 to 9 gems. The card step
		// draws suit 1 to 4 and number 1 to 13, because the int Random.Range excludes its maximum.
		case GameState.WaitForData:
			if(m_bIsTestMode) {
				if(m_bIsReceiveForInit) {
					m_iTotalWinCoin = Random.Range(0, 1000000);
					m_iTotalWinGem = Random.Range(0, 10);
					m_TicketDoubleUpTotalWin.GetServerInitMoney(m_iTotalWinGem, m_iTotalWinCoin);
					ChangeSmallPoker ();
					m_GameState = GameState.Idle;
					m_bIsReceiveForInit = false;
				}

				if(m_bIsReceiveForPokerData && m_Timer.IsAbove (0.0f, true)) {
					m_iColorType = Random.Range(1, 5);
					m_iPokerNumber = Random.Range(1, 14);
					CheckWinForTest();
					m_bIsReceiveForPokerData = false;	
					AddSmallPoker ();
					m_GameState = GameState.CardShow;
				}
			}
			else {
				// Enter reply: shows the panel, fills the five-card history and the totals, then
				// either locks to Take (finished, or gems above 0 at round 20 or later) or
				// re-enables all buttons after 0.2 s.
				if(m_isDoubleUpEnterAPIGet) {
					if(!m_GameStartScale.enabled) {
						m_GameStartScale.enabled = true;
					}
					TicketGameManager.Instance.HideLoadingCircle();
					ChangeSmallPoker ();
					m_GameState = GameState.Idle;
					m_TicketDoubleUpTotalWin.GetServerInitMoney(m_iTotalWinGem, m_iTotalWinCoin);
					this.StartCoroutine(PlayHeartEffect(0f));
					m_isDoubleUpEnterAPIGet = false;
					if(m_isServerSendFinish){
						_JustTack();
					}
					else if (m_iTotalWinGem > 0 && m_iServerRound >= 20){
						_JustTack();
					}
					else{
						this.StartCoroutine(TurnOnBtn());
					}
				}
				// Level reply: copies the server totals into the shown totals, adds the drawn card
				// to the history and moves to CardShow.
				if(m_isDoubleUpAPIGet) {
					m_bBtnEnable = true;
					m_iTotalWinGem = m_iServerWinTicket;
					m_iTotalWinCoin = m_iServerWinCoin;
					m_isDoubleUpAPIGet = false;					
					AddSmallPoker ();
					m_GameState = GameState.CardShow;
				}
			}
			break;
			
		default:
			break;
		}
	
	}

	/// <summary>
	/// Unsubscribes the same three handlers that Awake added.
	/// </summary>
	private void OnDestroy() {
		Instance = null;
		NetworkConnt.Instance.ReceiveEnterTicketDoubleUpEvent -= ReceiveDoubleUpEnterDelegate;
		NetworkConnt.Instance.ReceiveNextLevelTicketDoubleUpEvent -= ReceiveDoubleUpNextLevelDelegate;
		NetworkConnt.Instance.ReceiveDoubleUpTicketGameRewardEvent -= ReceiveDoubleUpTicketGameRewardDelegate;
	}

	#endregion

	#region Method

	/// <summary>
	/// Leaves only Take lit. m_bIsChosen makes OnTouchItem reject indices below
	/// m_BlockBtnObjList.Count, and m_bBtnEnable lets a press on a higher index through.
	/// </summary>
	void _JustTack(){
		m_TicketSuitManager.AllBtnDarkButTake();
		m_bBtnEnable = true;
		m_bIsChosen = true;

	}

	/// <summary>
	/// 離開TicketDoubleUp
	/// </summary>
	public void CloseDoubleGame() {
		// Only hides the system message; leaving the game is handled by LeaveDoubleUp.
		SystemMessageControl.SystemMsgHide (true);	//關閉 System訊息
	}	
	
	/// <summary>
	/// 錢幣減少時之動畫
	/// </summary>
	private void CoinMinusAnim() {
		// Returns early when there are no coins to drain.
		if( m_iTotalWinCoin <= 0) {
			return;
		}
		// The fraction is elapsed time over m_fPassTime: 0.5 s of 1.0 s gives half the total.
		double iChangeCoin = Mathf.Lerp ((float)m_iTotalWinCoin, 0, (m_Timer.GetTime ()/m_fPassTime)); 	//依時間變化(其中0為 Return Value)
	}

	/// <summary>
	/// 鑽石減少時之動畫
	/// </summary>
	private void GemMinusAnim() {
		// Same drain as CoinMinusAnim, applied to the gem total.
		if( m_iTotalWinGem <= 0) {
			return;
		}
		double iChangeCoin = Mathf.Lerp ((float)m_iTotalWinGem, 0, (m_Timer.GetTime ()/m_fPassTime)); 	//依時間變化(其中0為 Return Value)
	}

	/// <summary>
	/// Plays the coin and gem effects only after a win or on the first hand, then always ends the
	/// round. With a server, the shown totals are cleared and the amounts are credited one second
	/// later.
	/// </summary>
	private void TakePress() {
		m_fPassTime = 1.0f;
		if(m_bIsTestMode) {
			if(m_iWinFlag == 1 || m_isFirstHand)	{
				if(m_iTotalWinGem != 0) {
					m_GemEffectObj.SetActive (true);
				}
				if(m_iTotalWinCoin != 0) {
					m_CoinEffectObj.SetActive (true);
					m_bIsCoinMinusAnim = true;
				}
			}
		} 
		else  {
			if(m_iWinFlag == 1 || m_isFirstHand)	{
				if(m_iTotalWinGem != 0) {
					m_GemEffectObj.SetActive (true);
					m_TicketDoubleUpTotalWin.GetServerInitMoney(0, 0);
					StartCoroutine(UpdateTicket(m_iTotalWinGem, false));
				}
				if(m_iTotalWinCoin != 0) {
					m_CoinEffectObj.SetActive (true);
					m_bIsCoinMinusAnim = true;
					m_TicketDoubleUpTotalWin.GetServerInitMoney(0, 0);
					StartCoroutine(UpdateCoin(m_iTotalWinCoin, false));
				}
			}	

		}
		m_GameState = GameState.End;
	}

	/// <summary>
	/// Credits the gem total through TicketGameManager one second after the effect is shown.
	/// </summary>
	IEnumerator UpdateTicket(double _iTotalWinGem, bool _needHint) {
		yield return new WaitForSeconds(1f);
		TicketGameManager.Instance.UpdateTicket(_iTotalWinGem, _needHint);
	}


	/// <summary>
	/// Same one-second delayed credit, for coins.
	/// </summary>
	IEnumerator UpdateCoin(double _iTotalWinCoin, bool _needHint) {
		yield return new WaitForSeconds(1f);
		TicketGameManager.Instance.UpdateCoin(_iTotalWinCoin, _needHint);
	}

	/// <summary>
	/// Highlights the chosen frame (in test mode only) and returns to WaitForData, so Update picks
	/// up the level reply.
	/// </summary>
	private void CardPress() {
		ShinyFrame ();
		if(m_bIsTestMode) {
			m_bIsReceiveForPokerData = true;
		} 
		else { 
		}
		m_GameState = GameState.WaitForData;
	}

	/// <summary>
	/// Sets the card face from the local or server number and suit, then plays the flip animation
	/// and sound 1. On a win the shine starts at once and its frame 2.3 s later; the win or loss
	/// music follows after 1 s.
	/// </summary>
	private void CheckCardSuit() {
		if(m_bIsTestMode) {
			m_TicketPokerManager.CardSpriteChange (m_iPokerNumber, m_iColorType);
			m_TicketPokerManager.gameObject.GetComponent<Animation> ().Play ();
			_AudioManager.PlaySound (1);
			
			if(m_iWinFlag == 1)	{
				m_PokerShinyEffectObj.SetActive (true);
				this.StartCoroutine(WinningFrameShiny());
			}
			this.StartCoroutine(PlayWinLoseMusic());
		
		} else {
			m_TicketPokerManager.CardSpriteChange (m_iServerCardNumber, m_iServerCardSuit);
			m_TicketPokerManager.gameObject.GetComponent<Animation> ().Play ();
			_AudioManager.PlaySound (1);
			
			if(m_iWinFlag == 1)	{
				m_PokerShinyEffectObj.SetActive (true);
				this.StartCoroutine(WinningFrameShiny());
			}
			this.StartCoroutine(PlayWinLoseMusic());
		}
	}
	//////////////////////////////////////////////////

	/// <summary>
	/// 改變小牌面狀態
	/// </summary>
	private void ChangeSmallPoker() {
		// With a server, the arrays were already filled by ResolveEnterDate, which raises its flag
		// only after filling them.
		if(m_bIsTestMode) {
			for(int i = 0; i < 5; i++) {
				int iRandomSuit = Random.Range (1, 5);
				int iRandomNumber = Random.Range (1, 14);
				m_iServerLastFiveNumber[i] = iRandomNumber;
				m_iServerLastFiveSuit[i] = iRandomSuit;
			}
		} else {
			// Nothing to do , 由漸入事件傳進來
		}
		m_SmallPokerPool.Init (m_iServerLastFiveNumber, m_iServerLastFiveSuit); // 忠上往下
	}
	/// <summary>
	/// 增加新的小牌面
	/// </summary>
	private void AddSmallPoker() {
		// Appends the drawn card to the history using the current m_iRound.
		m_SmallPokerPool.SetPoolActive (true);
		if(m_bIsTestMode) {
			m_SmallPokerPool.AddSmallPoker (m_iRound, m_iPokerNumber, m_iColorType);
		} 
		else {
			m_SmallPokerPool.AddSmallPoker (m_iRound, m_iServerCardNumber, m_iServerCardSuit);
		}
	}

	/// <summary>
	/// 外框發亮
	/// </summary>
	private void ShinyFrame() {
		// Only test mode lights the frame; server mode does nothing here.
		if(m_bIsTestMode) {
			m_TicketSuitManager.ShowShinyFrame (m_iClickIndex);
		}
	}
	
	/// <summary>
	/// SmallPoker動畫
	/// </summary>
	private void WaitingTween() {

	}
	
	/// <summary>
	/// 加法 TicketType 動畫
	/// </summary>
	private void ShinyPlusNumber() {
	}

	/// <summary>
	/// 僅暗壓住的按鈕
	/// </summary>
	private void BtnPressDark() {
		// Darkens only the button at m_iClickIndex.
		m_TicketSuitManager.PressDark (m_iClickIndex);
	}
	/////////////////////////////////////////////////
	#endregion
	
	#region NGUIButtons
	public void OnTouchItem(int Index)
	{
		// A second choice among the blocked buttons is refused once one is made.
		if( m_bIsChosen && (Index < m_BlockBtnObjList.Count)){
			Debug.Log("You have chosen one", Debug.PrintLevel.all);
			return;
		}
		_AudioManager.PlaySound (0);
		// This is set before the CanPress check, so it stays true even when the press is rejected
		// below; TurnOnBtn clears it.
		m_bIsChosen = true;
		// Leave (7) passes even when buttons are disabled.
		if (CanPress == false && Index != 7) {
			Debug.Log("Can'tPress", Debug.PrintLevel.all);
			return;
		}
		m_bBtnEnable = false;
		m_iClickIndex = Index;

		BtnPressDark ();
		m_BtnChoose = (BtnChoose)Index;
		if(m_bIsTestMode) {
			m_Timer.Reset ();
			if(m_BtnChoose == BtnChoose.TakeBtn) {
				if(m_BtnChoose == BtnChoose.TakeBtn && m_isCanTake) {
					TakePress ();
				}
			} else {
				m_isCanTake = false;
				CardPress ();
			}
			m_isFirstHand = false;
			m_ButtonLight.LightEffectManager(false);
		} 
		else {
			// Take sends its request only while m_isCanTake is true. A card choice clears that
			// flag, highlights the frame and sends the pick.
			if(m_BtnChoose == BtnChoose.TakeBtn) {
				if(m_isCanTake) {
					SendClickData();
				}
			} else if(m_BtnChoose == BtnChoose.LeaveBtn) {
				LeaveDoubleUp ();
			} else {
				m_isCanTake = false;
				CardPress ();
				SendClickData ();
			}
			m_ButtonLight.LightEffectManager(false);
		} // actual code

		// Suit picks (0 to 3) dim the m_UpTwoTc group, and colour picks (4 or 5) dim the
		// m_UpFourTc group. Take and Leave leave the colours unchanged.
		if(Index == 0 || Index == 1 || Index == 2 || Index == 3) {
			BackgroundChangeColor (0, 1);
		} else if (Index == 4 || Index == 5){
			BackgroundChangeColor (1, 1);
		}
	}
	
	//離開Double
	public void LeaveDoubleUp() {
		// Test mode reloads its own scene; otherwise the exit event's listeners take the player
		// back, and with none the ticket game is loaded again.
		if(m_bIsTestMode) {
			SceneManager.LoadScene ("DoubleUP");
		} else {
			if(DoubleUpExitEvt != null) {
				DoubleUpExitEvt ();
			}
			else {
				StartCoroutine(LoadBackToTicketGame());
			}
		}
	}
	
	/// <summary>
	/// Sends the start data. need to Analyis in [m_bIsInit]
	/// 初始化
	/// </summary>
	public void SendStartData() {
		
	}

	/// <summary>
	/// Only test mode acts on this flag in WaitForData.
	/// </summary>
	public void SendStartDataTest() {
		m_bIsReceiveForInit = true;
	}	

	/// <summary>
	/// For 0 to 5, sends the BtnChoose value unchanged as the player's pick.
	/// </summary>
	public void SendClickData() {
		switch (m_BtnChoose) {
			case BtnChoose.Spades:			//0	黑桃
				NetworkConnt.Instance.SendNextLevelTicketDoubleUp(0, m_sGameName);
				break;
			
			case BtnChoose.Hearts:			//1 紅心
				NetworkConnt.Instance.SendNextLevelTicketDoubleUp(1, m_sGameName);
				break;

			case BtnChoose.Diamonds: 		//2 方塊
				NetworkConnt.Instance.SendNextLevelTicketDoubleUp(2, m_sGameName);
				break;

			case BtnChoose.Clubs: 			//3 梅花
				NetworkConnt.Instance.SendNextLevelTicketDoubleUp(3, m_sGameName);
				break;

			case BtnChoose.Red:				//4 紅
				NetworkConnt.Instance.SendNextLevelTicketDoubleUp(4, m_sGameName);
				break;
				
			case BtnChoose.Black:			//5 黑
				NetworkConnt.Instance.SendNextLevelTicketDoubleUp(5, m_sGameName);
				break;

			case BtnChoose.TakeBtn:			//6 獲得按鈕，Server判斷
				{
					Debug.LogWarning(" == SEND_TAKE_ALL == ");
					// m_iWinFlag is -1 at start and after a loss, so the reward request goes out
					// only after a win or on the first hand. CheckTakeAPI is then polled every 0.1
					// s.
					if(m_iWinFlag != -1 || m_isFirstHand)
					{	
						NetworkConnt.Instance.SendDoubleUpTicketGameReward(m_sGameName);
						InvokeRepeating("CheckTakeAPI",0,0.1f);
					}
				}
				break;

			case BtnChoose.LeaveBtn:		//7 離開按鈕，直接離開Double
				break;
		}
		// Cleared after every send, so only a reply that arrives later can set it again.
		m_isDoubleUpAPIGet = false;
	}

	/// <summary>
	/// Polled through InvokeRepeating. Once the reward reply has set its flag, pays out through
	/// TakePress and stops the polling.
	/// </summary>
	void CheckTakeAPI()
	{
		if(!m_isDpubleUpTakeAPIGet)
		{
			return;
		}
		else
		{
			TakePress();
			CancelInvoke("CheckTakeAPI");
		}
	}

	/// <summary>
	/// Same polling pattern for the level reply, flipping the card when it arrives.
	/// </summary>
	void DoubleUpAPICheck()
	{
		if(!m_isDoubleUpAPIGet)
			return;
		else
		{
			CheckCardSuit();
			CancelInvoke("DoubleUpAPICheck");
		}
	}

	/// <summary>
	/// Suit 1 wins with index 0 or 5, suit 2 with 1 or 4, suit 3 with 2 or 4, and suit 4 with 3 or
	/// 5. A suit hit gives win type 4 and a colour hit 2; for example suit 3 with index 4 gives
	/// flag 1 and type 2. Any other pick sets flag -1.
	/// </summary>
	void CheckWinForTest() {
		switch (m_iColorType) {
		case 1:
			if(m_iClickIndex == 0 || m_iClickIndex == 5) {
				m_iWinFlag = 1;
				if(m_iClickIndex == 5) {
					m_iWinType = 2;
				}
				else {
					m_iWinType = 4;
				}
			}
			else {
				m_iWinFlag = -1;
			}
			break;
			
		case 2:
			if(m_iClickIndex == 1 || m_iClickIndex == 4) {
				m_iWinFlag = 1;
				if(m_iClickIndex == 4) {
					m_iWinType = 2;
				}
				else {
					m_iWinType = 4;
				}
			}
			else {
				m_iWinFlag = -1;
			}
			break;
			
		case 3:
			if(m_iClickIndex == 2 || m_iClickIndex == 4) {
				m_iWinFlag = 1;
				if(m_iClickIndex == 4) {
					m_iWinType = 2;
				}
				else {
					m_iWinType = 4;
				}
			}
			else {
				m_iWinFlag = -1;
			}
			break;

		case 4:
			if(m_iClickIndex == 3 || m_iClickIndex == 5) {
				m_iWinFlag = 1;
				if(m_iClickIndex == 5) {
					m_iWinType = 2;
				}
				else {
					m_iWinType = 4;
				}
			}
			else {
				m_iWinFlag = -1;
			}
			break;
		}

	}

	/// <summary>
	/// 變更ShowHand的字串樣式
	/// </summary>
	private void ShowHandChange(int _iRound) {
		// Shows the next hand number: 1 gives "2nd Hand", 2 gives "3rd Hand", and 5 gives "6th
		// Hand".
		string strChange = " Hand";
		if(_iRound == 1) {
			strChange = "2nd" + strChange;
		}
		else if(_iRound == 2) {
			strChange = "3rd" + strChange;
		}
		else {
			int iRound = _iRound + 1;
			strChange = iRound + "th" + strChange;
		}
		m_ShowHandLabel.text = strChange;
	}
	#endregion
	#region IEnumerator

	/// <summary>
	/// Turns on the glow frame 2.3 s after the card flips.
	/// </summary>
	IEnumerator WinningFrameShiny() {
		yield return new WaitForSeconds (2.3f);
		m_PokerShinyEffectFrameObj.SetActive (true);
	}

	/// <summary>
	/// After one second, a win switches to music state 2, plays sound 2 and shows the win banner; a
	/// loss only resets the music.
	/// </summary>
	IEnumerator PlayWinLoseMusic() {
		yield return new WaitForSeconds (1.0f);
		if(m_iWinFlag == 1) {
			_AudioManager.ResetMusicState();
			_AudioManager.SetMusicState (2);
			_AudioManager.PlaySound (2);
			PlayWinEffect();
		}
		else if(m_iWinFlag == -1) {
			_AudioManager.ResetMusicState();
		}
	}

	/// <summary>
	/// 贏得遊戲背景更換
	/// </summary>
	private void PlayWinEffect() {
		// Test mode labels the hand from the local m_iRound, and server mode from play_time_count.
		if(m_bIsTestMode) {
			ShowHandChange(m_iRound);
		} else {
			ShowHandChange(m_iServerRound);
		}
		m_SmallPokerPool.SetPoolActive (false);
		m_ObjYouWinEffect.SetActive (true);
	}

	/// <summary>
	/// Reloads the ticket game after one second; LeaveDoubleUp uses it when the exit event has no
	/// listeners.
	/// </summary>
	IEnumerator LoadBackToTicketGame() {
		yield return new WaitForSeconds (1.0f);
		TicketGameManager.Instance.ReloadGameScene ();
	}

	/// <summary>
	/// Runs one second after ChangeBonusWin. It stops and clears the particles before hiding them,
	/// reshuffles, restores music state 0 and brightens both button groups. Buttons come back 1.5 s
	/// + 0.2 s later, and SmallPokerAnimation advances m_iRound.
	/// </summary>
	IEnumerator DoubleUpReset() {
		yield return new WaitForSeconds (1.0f);
		m_TicketPokerManager.PokerReset ();
		m_TicketPlusNumberManager.PlusNumberReset ();
		m_CoinEffectObj.SetActive (false);
		m_GemEffectObj.SetActive (false);
		m_PokerShinyEffectObj.GetComponent<ParticleSystem> ().Stop ();
		m_PokerShinyEffectObj.GetComponent<ParticleSystem> ().Clear ();
		m_PokerShinyEffectObj.SetActive (false);
		m_PokerShinyEffectFrameObj.SetActive (false);
		StartCoroutine(TurnOnBtnSuit());
		_AudioManager.PlaySound (5);
		_WashCardManager.WashCard ();
		m_TicketSuitManager.CloseAllShinyFrame ();
		_AudioManager.ResetMusicState ();
		_AudioManager.SetMusicState (0);
		m_SmallPokerPool.SetPoolActive (true);
		m_ObjYouWinEffect.SetActive (false);
		m_ButtonLight.LightEffectManager (true);
		SmallPokerAnimation ();

		BackgroundChangeColor (0, 0);
		BackgroundChangeColor (1, 0);
	}

	/// <summary>
	/// Resets the suit buttons before the short TurnOnBtn delay.
	/// </summary>
	IEnumerator TurnOnBtnSuit() {
		yield return new WaitForSeconds(1.5f);
		m_TicketSuitManager.SuitReset ();
		this.StartCoroutine(TurnOnBtn());
	}

	/// <summary>
	/// Re-enables picking and taking for the next hand.
	/// </summary>
	IEnumerator TurnOnBtn() {
		yield return new WaitForSeconds(0.2f);
		m_bIsChosen = false;
		m_bBtnEnable = true;
		m_isCanTake = true;
	}

	/// <summary>
	/// Two seconds after End, leaves through LeaveDoubleUp.
	/// </summary>
	IEnumerator TurnCloseBtnOn() {
		yield return new WaitForSeconds(2.0f);
		LeaveDoubleUp();
	}

	/// <summary>
	/// Only waits for the given delay.
	/// </summary>
	IEnumerator PlayHeartEffect(float _fDelay) {
		yield return new WaitForSeconds(_fDelay);
	}
	#endregion
	#region NGUIItemMethod

	/// <summary>
	/// 小牌動畫開始動作
	/// </summary>
	private void SmallPokerAnimation() {
		// Animates the history for the current round, then advances m_iRound for the next hand.
		m_SmallPokerPool.SetPoolActive (true);
		m_SmallPokerPool.SmallPokerAnimation (m_iRound);
		m_iRound++;
	}

	/// <summary>
	/// 改變背景及Text顏色
	/// 0是[四倍][翻倍]
	/// 1是[二倍][全拿]
	/// 玩家本來壓的顏色為1，想要轉為0則_iColor設為1
	/// </summary>
	private void BackgroundChangeColor(int _iWhich, int _iColor) {
		// _iColor 0 tweens from grey 0.3 to white and 1 from white to grey. Calling Reset and then
		// enabling each tween restarts it from its new start colour.
		switch (_iWhich) {
			case 0:	// for [4X] and [2X]
				switch (_iColor) {
					case 0: 
						m_UpTwoTc[0].from = new Color (0.3f, 0.3f, 0.3f);
						m_UpTwoTc[0].to = new Color (255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
						m_UpTwoTc[1].from = new Color (0.3f, 0.3f, 0.3f);
						m_UpTwoTc[1].to = new Color (255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
						break;
					
					case 1:
						m_UpTwoTc[0].from = new Color (255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
						m_UpTwoTc[0].to = new Color (0.3f, 0.3f, 0.3f);
						m_UpTwoTc[1].from = new Color (255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
						m_UpTwoTc[1].to = new Color (0.3f, 0.3f, 0.3f);
					
						break;
				}
			m_UpTwoTc[0].Reset ();
			m_UpTwoTc[1].Reset ();
			m_UpTwoTc[0].enabled = true;
			m_UpTwoTc[1].enabled = true;
				break;
			case 1:	// for [全拿]
				switch (_iColor) {
					case 0: 
						m_UpFourTc[0].from = new Color (0.3f, 0.3f, 0.3f);
						m_UpFourTc[0].to = new Color (255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
						m_UpFourTc[1].from = new Color (0.3f, 0.3f, 0.3f);
						m_UpFourTc[1].to = new Color (255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
						break;
					
					case 1:
						m_UpFourTc[0].from = new Color (255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
						m_UpFourTc[0].to = new Color (0.3f, 0.3f, 0.3f);
						m_UpFourTc[1].from = new Color (255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
						m_UpFourTc[1].to = new Color (0.3f, 0.3f, 0.3f);
					
						break;
				}
				m_UpFourTc[0].Reset ();
				m_UpFourTc[1].Reset ();
				m_UpFourTc[0].enabled = true;
				m_UpFourTc[1].enabled = true;
				break;
		}
	}
	#endregion

	void _ChangeExplainText()
	{
		// Warns and returns when neither placeholder is present.
		string _originalText = ExplainText.text;
		bool isContainMd = _originalText.Contains("[md]");
		bool isContainD = _originalText.Contains("[d]");
		if(!isContainMd && !isContainD)
		{
			Debug.LogWarning("[DoubleUp]ExplainText is Warming.");
			return;
		}
		int _changeMoney = m_BetLimit;
		string _convetStr = string.Empty;
		
		// "[md]" wins if both placeholders are present. Only that placeholder is replaced, by the
		// bet limit in millions (bet_limit / 1,000,000); "[d]" uses units of 100,000,000. Integer
		// division truncates: 150,000,000 with "[d]" gives "1".
		if(isContainMd)
		{
			_changeMoney = m_BetLimit/1000000;
			_convetStr = "[md]";
		}
		else if(isContainD)
		{
			_changeMoney = m_BetLimit/100000000;
			_convetStr = "[d]"; 
		}
		
		ExplainText.text = _originalText.Replace(_convetStr,_changeMoney.ToString() );
	}

	#region Network Method
	#region Network Event reception
	/// <summary>
	/// 初次連線delegate
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">The alpha component.</param>
	private void ReceiveDoubleUpEnterDelegate(object sender, System.EventArgs e)
	{
		// get and Dealwith event data
		NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
		// A positive m_iCode is shown as an error and the reply is skipped. Parse failures are
		// logged and shown as error 999.
		var _dataDic = args.m_Data;
		if( args.m_iCode > 0)
		{
			TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
			return;
		}

		try
		{
			ResolveEnterDate(_dataDic);
		}
		catch (System.Exception ex)
		{
			Debug.LogError("ResolveEnterDate Error " + ex.ToString());
			TicketGameManager.Instance.ShowMsgByErrorCode(999);
		}
	}
	
	/// <summary>
	/// Next level結果回傳
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">The alpha component.</param>
	private void ReceiveDoubleUpNextLevelDelegate(object sender, System.EventArgs e)
	{
		// get and Dealwith event data
		NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
		// Same code check and error handling, for the level result.
		var _dataDic = args.m_Data;
		if( args.m_iCode > 0)
		{
			TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
			return;
		}
		
		try
		{
			ResolveLevelData(_dataDic);
		}
		catch (System.Exception ex)
		{
			Debug.LogError("ResolveEnterDate Error " + ex.ToString());
			TicketGameManager.Instance.ShowMsgByErrorCode(999);
		}
	}
	
	/// <summary>
	/// 結束遊戲領取結果回傳
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">The alpha component.</param>
	private void ReceiveDoubleUpTicketGameRewardDelegate(object sender, System.EventArgs e)
	{
		// get and Dealwith event data
		NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
		// Same code check and error handling, for the reward reply.
		var _dataDic = args.m_Data;
		if( args.m_iCode > 0)
		{
			TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
			return;
		}
		
		try
		{
			ResolveTakeData(_dataDic);
		}
		catch (System.Exception ex)
		{
			Debug.LogError("ResolveEnterDate Error " + ex.ToString());
			TicketGameManager.Instance.ShowMsgByErrorCode(999);
		}
	}
	#endregion
	#region Data resolve

	/// <summary>
	/// Ignores the payload and only raises the flag that CheckTakeAPI polls.
	/// </summary>
	private void ResolveTakeData(System.Collections.IDictionary _dataDic)
	{
		m_isDpubleUpTakeAPIGet = true;
	}

	/// <summary>
	/// last_five_hand needs at least five entries, or the exception path reports error 999. Numbers
	/// and suits are shifted by one into the 1-based ranges used for drawing. The other keys are
	/// optional, and over_bet_limit counts when present, whatever its value.
	/// </summary>
	private void ResolveEnterDate(System.Collections.IDictionary _dataDic)
	{
		System.Collections.IList LastFiveList = (System.Collections.IList)_dataDic["last_five_hand"];
		
		for(int i =0; i<5; i++)
		{
			System.Collections.IDictionary _dataDicT = (System.Collections.IDictionary)LastFiveList[i];
			m_iServerLastFiveNumber[i] = System.Convert.ToInt32(_dataDicT["number"]) + 1;
			m_iServerLastFiveSuit[i] = System.Convert.ToInt32(_dataDicT["suit"]) + 1;
		}

		if(_dataDic.Contains("win_coin"))
		{
			m_iServerWinCoin = System.Convert.ToDouble(_dataDic["win_coin"]);
			m_iTotalWinCoin = m_iServerWinCoin;
		}

		if(_dataDic.Contains("win_ticket"))
		{
			m_iServerWinTicket = System.Convert.ToDouble(_dataDic["win_ticket"]);
			m_iTotalWinGem = m_iServerWinTicket;
		}

		if(_dataDic.Contains("play_time_count"))
		{
			m_iServerRound = System.Convert.ToInt32(_dataDic["play_time_count"]);
		}
		
		if(_dataDic.Contains("over_bet_limit"))
		{
			m_isServerSendFinish = true;
		}

		if(_dataDic.Contains("bet_limit"))
		{
			m_BetLimit = System.Convert.ToInt32(_dataDic["bet_limit"]);
			_ChangeExplainText();
		}

		// Raised last, so Update never sees the flag before every field is filled.
		m_isDoubleUpEnterAPIGet = true;
	}

	//連第二手以後才會回傳資料
	//{win_coin = 4000, win_type = -1, card_number = 1, card_suit = 2, critical_flag = false, play_time_count = 2, over_bet_limit = true}
	private void ResolveLevelData(System.Collections.IDictionary _dataDic)
	{
		// A win_type of -1 marks a loss, and any other value a win. Card number and suit are
		// shifted by one like the history. The first-hand take allowance ends here.
		if(_dataDic.Contains("win_coin"))
		{
			m_iServerWinCoin = System.Convert.ToDouble(_dataDic["win_coin"]);
		}

		if(_dataDic.Contains("win_ticket"))
		{
			m_iServerWinTicket = System.Convert.ToDouble(_dataDic["win_ticket"]);
		}
		if(_dataDic.Contains("win_type"))
		{
			m_iServerWinType = System.Convert.ToInt32(_dataDic["win_type"]);
			m_iWinType = m_iServerWinType;
			if(m_iServerWinType == -1)
			{
				m_iWinFlag = -1;
			}
			else
			{
				m_iWinFlag = 1;
			}
		}
		if(_dataDic.Contains("card_number"))
		{
			m_iServerCardNumber = System.Convert.ToInt32(_dataDic["card_number"]);
			m_iServerCardNumber += 1;
		}
		if(_dataDic.Contains("card_suit"))
		{
			m_iServerCardSuit = System.Convert.ToInt32(_dataDic["card_suit"]);
			m_iServerCardSuit += 1;
		}
		if(_dataDic.Contains("play_time_count"))
		{
			m_iServerRound = System.Convert.ToInt32(_dataDic["play_time_count"]);
		}

		if(_dataDic.Contains("over_bet_limit"))
		{
			m_isServerSendFinish = true;
		}

		m_isDoubleUpAPIGet = true;
		m_isFirstHand = false;
	}

	/// <summary>
	/// Takes a list but does nothing with it.
	/// </summary>
	private void ResolveRecoverData(System.Collections.IList _lData)
	{

	}
	#endregion
	#endregion
}
#endregion
