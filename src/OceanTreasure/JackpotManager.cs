/*
 * Shows a jackpot counter, its winners list, on-screen messages, a winners marquee and the local
 * win sequence, all driven by events from JackpotSystem. Server values arrive through GetJackpot
 * and are rolled into the counter text by DOTween, with m_JpServerCoin holding the last target so
 * a new value can snap the display there before rolling on. The jackpot is on only while the
 * player's VIP level and bet both reach the server's thresholds, and ChangeBet switches it on or
 * off. A win event either runs the local award board or queues a marquee entry, and both paths end
 * in ReScrolling, which lets GetJackpot update the counter again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using ValriZo;
using DG.Tweening;

namespace OceanTreasure{
	public class JackpotManager : MonoBehaviour {
		/// <summary>
		/// Effect name passed to SourceManager.SpawnEffect to spawn the award board.
		/// </summary>
		private const string JP_AWARD_NAME = "JACKPOT";		//中獎浮動
		/// <summary>
		/// Seconds a message stays fully shown before DelayCloseMsg shrinks it.
		/// </summary>
		private const float m_MsgDisplayTime = 3f;
		/// <summary>
		/// The string ids below tag tweens so they can be paused, tested or killed by id, including
		/// in OnDestroy.
		/// </summary>
		private const string m_JpTweenKey = "JPTween";		//傑克龐數值動畫KEY
		private const string m_JpWaitWinnerAlarmKey = "JPWinnerAlerm";		//等待警報聲音播完
		private const string m_JpMoveListTweenKey = "JPScrollTween";		//傑克龐RankList動畫KEY
		private const string m_JpWinnerBoardKey = "JpWinnerBoard";		//跑馬燈動畫KEY

		[SerializeField]
		private JackpotListBox m_JackpotBoxPrefabs;
		[SerializeField]
		private GameObject	m_ClickUICollider;

		private GameObject			m_JackpotAward;		//中獎浮動按鈕
		private GameObject			m_DisableObj;		//關閉狀態
		private GameObject			m_EnableObj;		//開啟狀態
		private GameObject			m_Openview;			//開啟UI
		private GridLayoutGroup		m_Grid;				//排行List
		private JackpotListBox		m_FirstBox;			//第一排行
		private Text				m_EnableTxt;		//傑克龐啟動獎勵文字
		private GameObject			m_WarningMsg;		//警告訊息
		private GameObject			m_NormalMsg;		//普通訊息
		private JackpotListBox		m_WinnerBoard;		//跑馬燈
		private Text				m_WarningMsgTxt;	//警告訊息文字
		private Text				m_NormalMsgTxt;		//普通訊息文字

		private JackpotSystem		m_JackpotSystem;	//傑克龐系統
		private PlayerSystem		m_PlayerSystem;		//玩家系統
		private Coroutine			m_Coroutine;		//協同程序
		private Queue				m_WinnerTipQueue;	//玩家中獎顯示訊息隊列

		private bool				m_IsInit;			//是否初始化過
		private bool				m_IsInitMsgShow;	//是否顯示過初始化訊息
		private bool				m_IsJackpotOn;		//傑克龐選項是否開啟
		private bool				m_IsChangeWarningTxt;//變更過警告訊息		
		private bool				m_IsWinnerListShowing;//是否開啟中獎清單
		private bool				m_IsJackpotWinnerShowing;//是否正在顯示中獎畫面
		private int					m_JpUICoin;			//目前UI傑克龐數值
		private int					m_JpServerCoin;		//目前伺服器傑克龐數值
		private int					m_JpValue;			//收到的傑克龐數值
		private bool				m_PlayerVipIsEnough;//玩家資訊 Vip是否足夠
		private double				m_WinMoney;			//贏得的錢
		private int					m_JPBet	= 5000;		//傑克龐Bet條件
		private int					m_JPVipLv = 1;		//傑克龐Vip條件
		private int					m_Seat = -1;		//座位
		private bool				isFirstGet = true;

		/******************************************************************傑克龐Base*****************************************************************/
		private void Start() {
			// Each reference is looked up by child path only when it was not already assigned.
			if (m_DisableObj == null) {
				m_DisableObj		= gameObject.transform.FindChild("Disable").gameObject;
			}
			if (m_EnableObj == null) {
				m_EnableObj			= gameObject.transform.FindChild("Enable").gameObject;
			}
			if (m_Openview == null) {
				m_Openview			= gameObject.transform.FindChild("Open").gameObject;
			}
			if (m_Grid == null) {
				m_Grid				= m_Openview.GetComponentInChildren<GridLayoutGroup>();
			}
			if (m_EnableTxt == null) {
				m_EnableTxt			= m_EnableObj.FindChild("Text").GetComponent<Text>();
			}
			if (m_WarningMsg == null) {
				m_WarningMsg		= gameObject.transform.FindChild("Msg/warning").gameObject;
			}
			if (m_NormalMsg == null) {
				m_NormalMsg			= gameObject.transform.FindChild("Msg/normal").gameObject;
			}
			if (m_WarningMsgTxt == null) {
				m_WarningMsgTxt		= m_WarningMsg.FindChild("Text").GetComponentInChildren<Text>();
			}
			if (m_NormalMsgTxt == null) {
				m_NormalMsgTxt		= m_NormalMsg.FindChild("Text").GetComponentInChildren<Text>();
			}
			if (m_WinnerBoard == null) {
				m_WinnerBoard		= gameObject.transform.FindChild("WinnerBoard").gameObject.GetComponent<JackpotListBox>();
			}
			if (m_FirstBox == null) {
				m_FirstBox			= m_Openview.transform.GetComponentInChildren<JackpotListBox>(true);
			}
			// The first-rank box stays hidden until a non-empty winners list arrives.
			m_FirstBox.gameObject.SetActive(false);

			m_PlayerSystem = GameClient.Instance.getPlayerSystem();
			m_JackpotSystem = GameClient.Instance.getJackpotSystem();
			PlayerUIManager.Instance.IsInitForJP = false;
			// Handlers are subscribed before the two requests below so their replies are caught.
			m_JackpotSystem.Event_GetJackpot += GetJackpot;
			m_JackpotSystem.Event_GetJackpotWinners += GetJackpotWinnersList;
			m_JackpotSystem.getJackpotInfo ();
			m_JackpotSystem.getJackpotHistory ();
			m_JackpotSystem.Event_WinJackpot += GetJackpotWinnerNow;
			m_PlayerSystem.OnUpdateBetAction += ChangeBet;
			PlayerUIManager.Instance.OnVIPLvUPAction += VIPLvUp;
			if (SceneLoading.instance != null) {
				SceneLoading.instance.OnSceneLoadedEvent += onInitShowMsg;
			}
			if (!m_Openview.activeSelf) {
				m_Openview.SetActive(true);
			}
			// y 354 is the same hidden position HideWinnerList moves to, so the list starts out of
			// view while active.
			m_Openview.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 354);
			// x 176 is the off-screen position HideJackpotWinnerBoard uses.
			m_WinnerBoard.GetComponent<RectTransform>().anchoredPosition = new Vector3(176, -125);
			m_WinnerTipQueue = new Queue(20);
			m_IsJackpotWinnerShowing = false;
			m_IsWinnerListShowing = false;
			MoveObject.ShowGameObjectWithX (m_ClickUICollider, false);
		}
		private void OnDestroy() {
			if (m_JackpotSystem != null) {
				m_JackpotSystem.Event_GetJackpot -= GetJackpot;
				m_JackpotSystem.Event_GetJackpotWinners -= GetJackpotWinnersList;
				m_JackpotSystem.Event_WinJackpot -= GetJackpotWinnerNow;
			}
			if (m_PlayerSystem != null) {
				m_PlayerSystem.OnUpdateBetAction -= ChangeBet;
			}
			if (m_JackpotAward != null) {
				m_JackpotAward.GetComponentInChildren<JackpotWinner>().Event_CollectJackpot -= OnGetJackpotFinished;
			}
			if (PlayerUIManager.Instance != null) {
				PlayerUIManager.Instance.OnVIPLvUPAction -= VIPLvUp;
			}
			m_WinnerTipQueue.Clear();
			DOTween.Kill(m_JpWinnerBoardKey);
			DOTween.Kill(m_JpTweenKey);
			DOTween.Kill(m_JpMoveListTweenKey);
			DOTween.Kill(m_JpWaitWinnerAlarmKey);
			MoveObject.ShowGameObjectWithX (m_ClickUICollider, false);
		}
		//接收傑克龐資訊
		private void GetJackpot(int _value, int _betGate, int vipLv) {
			// Bet and VIP thresholds are overwritten on every update, so they follow the server.
			m_JpValue = _value;
			m_JPBet = _betGate;
			m_JPVipLv = vipLv;
			//若為第一次接受到數值則同步數值
			if (!m_IsInit) {
				InitJackpotData();
			}
			//若不在中獎畫面 則更新數值
			if (!m_IsJackpotWinnerShowing) {
				ScrollingJP(_value);
			}
		}
		private void InitJackpotData(){
			m_PlayerVipIsEnough = m_PlayerSystem.getMainPlayer().vip_lv >= m_JPVipLv;
			// Seeds the last target at 80% of the first value, so the first ScrollingJP snaps to
			// that and rolls up; for example 10000 snaps to 8000 and rolls to 10000.
			m_JpServerCoin = (int)(m_JpValue * 0.8f);
			m_IsInit = true;
			// m_IsInit is already true here, so if ChangeBet reaches ShowMsg and then
			// onInitShowMsg, that call skips InitJackpotData instead of looping.
			ChangeBet(m_PlayerSystem.getMainPlayer().bet_value);
			PlayerUIManager.Instance.IsInitForJP = true;
		}
		//初始化之後顯示警示訊息
		private void onInitShowMsg(){
			if (SceneLoading.instance != null) {
				SceneLoading.instance.OnSceneLoadedEvent -= onInitShowMsg;
			}
			if(!m_IsInit){
				InitJackpotData();
			}
			// Set before ShowMsg below, so ShowMsg animates the message instead of calling back in
			// here.
			m_IsInitMsgShow = true;
			m_PlayerVipIsEnough = m_PlayerSystem.getMainPlayer().vip_lv >= m_JPVipLv;
			string infoTag = m_PlayerVipIsEnough ? "JP_INFO" : "JP_INFO_VIP";
			string Txt = LanguageManager.Instance.GetStaticString(infoTag).Replace("\\n", "\n").ToString();
			// The placeholder gets the bet threshold when VIP is enough, otherwise one above
			// m_JPVipLv.
			Txt = string.Format(Txt, (m_PlayerVipIsEnough ? m_JPBet : (m_JPVipLv+1)));
			m_WarningMsgTxt.text = Txt;
			m_NormalMsgTxt.text = LanguageManager.Instance.GetStaticString("JP_BETGET").Replace("\\n", "\n").ToString();
			GameObject Msg = m_NormalMsg;
			if (!m_PlayerVipIsEnough ||m_PlayerSystem.getMainPlayer().bet_value < m_JPBet) { 
				Msg = m_WarningMsg;
			}
			ShowMsg(Msg.transform);
		}
		//TWEEN値
		private void ScrollingJP(int _val){
			// Pausing keeps an older tween from writing over the new one.
			if(DOTween.IsTweening(m_JpTweenKey)){
				DOTween.Pause(m_JpTweenKey);
			}
			// Snaps the text to the previous target, then rolls from there to the new value over
			// 10 seconds.
			TweenValue(m_JpServerCoin);
			m_JpServerCoin = _val;
			DOTween.To(() => m_JpUICoin, TweenValue, _val, 10f).SetId(m_JpTweenKey);
		}
		/// <summary>
		/// Same snap as ScrollingJP but starts no new tween, freezing the counter during a win.
		/// </summary>
		private void SetJP(int _Val){
			if(DOTween.IsTweening(m_JpTweenKey)){
				DOTween.Pause(m_JpTweenKey);
			}
			TweenValue(m_JpServerCoin);
			m_JpServerCoin = _Val;
		}
		//DO TWEEN ADD
		private void TweenValue(int _val) {
			m_EnableTxt.text = _val.ToString("##,###");
			m_JpUICoin = _val;
		}
		//接收傑克龐獲獎清單
		private void GetJackpotWinnersList(JackpotInfo[] InfoList) {
			int InfoCount = InfoList.Length;
			if (InfoCount == 0) {
				return;
			}
			if (InfoCount > 10) {
				InfoCount = 10;
			}
			// Grid boxes are reused by index and new ones are made from the prefab only when the
			// list is longer than the boxes already there.
			JackpotListBox[] childs = m_Grid.GetComponentsInChildren<JackpotListBox>(true);
			int childCount = childs.Length;
			// Entry 0 goes in the separate first-rank box, so entries 1 to 9 fill the grid.
			JackpotInfo Info = InfoList[0];
			m_FirstBox.gameObject.SetActive(true);
			m_FirstBox.Set(Info);
			for(int i = 1; i < InfoCount; ++i){
				JackpotInfo _Info = InfoList[i];
				JackpotListBox mBox = null;
				int index = i - 1;
				if(index >= childCount){
					mBox = Object.Instantiate(m_JackpotBoxPrefabs);
					mBox.transform.SetParent(m_Grid.transform);
					mBox.transform.localPosition = new Vector3(0f, 0f);
					mBox.transform.localScale = new Vector3(1f, 1f, 1f);
				}else{
					mBox = childs[index];
				}
				mBox.Set(_Info);
			}
			Vector2 Delta = m_Grid.GetComponent<RectTransform>().sizeDelta;
			// The height holds InfoCount - 1 rows; for 10 entries, a cell of 60 and spacing of 5
			// give 9 × 65 = 585.
			Delta.y = (m_Grid.spacing.y + m_Grid.cellSize.y) * (InfoCount - 1);
			m_Grid.GetComponent<RectTransform>().sizeDelta = Delta;
			m_Grid.SetLayoutVertical();
			isFirstGet = false;
		}
		//顯示傑克中獎名單

		private void ShowWinnerList() {
			// Asks for the history again when no list has been received yet.
			if (isFirstGet){
				m_JackpotSystem.getJackpotHistory ();
			}
			m_IsWinnerListShowing = true;
			if(DOTween.IsTweening(m_JpMoveListTweenKey)){
				DOTween.Pause(m_JpMoveListTweenKey);
			}
			// Slides the list down into view and enables the full-screen collider so a click
			// elsewhere can hide it.
			m_Openview.GetComponent<RectTransform>().DOAnchorPosY(-30.5f, 0.8f).SetEase(Ease.InCubic).SetId(m_JpMoveListTweenKey);
			MoveObject.ShowGameObjectWithX (m_ClickUICollider, true);
		}
		//隱藏傑克中獎名單
		private void HideWinnerList() {
			m_IsWinnerListShowing = false;
			if(DOTween.IsTweening(m_JpMoveListTweenKey)){
				DOTween.Pause(m_JpMoveListTweenKey);
			}
			if(PlayerUIManager.Instance != null){
				PlayerUIManager.Instance.ClosePlayerInfo();
			}
			m_Openview.GetComponent<RectTransform>().DOAnchorPosY(354f, 0.8f).SetEase(Ease.InCubic).SetId(m_JpMoveListTweenKey);
			MoveObject.ShowGameObjectWithX (m_ClickUICollider, false);
		}
		//點下傑克龐按鈕
		public void OnJackpotClick() {
			// While disabled, a click only shows the warning and hides the normal message.
			if (m_DisableObj.activeSelf) {
				ShowMsg(m_WarningMsg.transform);
				m_NormalMsg.transform.localScale = Vector3.zero;
			} else {
				if (m_IsWinnerListShowing) {
					HideWinnerList();
				}else{
					ShowWinnerList();
				}
			}
		}
		//點下螢幕隱藏中獎訊息
		public void OnMouseDownToHideList() {
			if(m_IsWinnerListShowing){
				HideWinnerList();
			}
		}
		//切換Bet Class觸發開關傑克龐
		public void ChangeBet(int bet) {
			// With too low a VIP level the bet is ignored; the level is checked again here in case
			// it changed.
			if (!m_PlayerVipIsEnough) {
				m_PlayerVipIsEnough = m_PlayerSystem.getMainPlayer().vip_lv >= m_JPVipLv;
				if (!m_PlayerVipIsEnough) {
					return;
				}
			}
			bool onOff = bet >= m_JPBet;
			// Only a change between on and off goes further, so repeated bets above or below the
			// threshold do nothing.
			if (onOff && m_IsJackpotOn || !onOff && !m_IsJackpotOn) {
				return;
			}
			if (m_Coroutine != null) {
				StopCoroutine(m_Coroutine);
				m_Coroutine = null;
			}
			if (onOff) {
				// The sound plays only when the visible state really changes.
				if(AudioManager.Instance != null && m_DisableObj.activeSelf){
					AudioManager.Instance.PlayOneShot("Jackpot_on", 1);
				}
				ShowMsg(m_NormalMsg.transform);
				m_WarningMsg.transform.localScale = Vector3.zero;
				m_DisableObj.SetActive(false);
				m_IsJackpotOn = true;
			} else {
				if(AudioManager.Instance != null && !m_DisableObj.activeSelf){
					AudioManager.Instance.PlayOneShot("Jackpot_off", 1);
				}
				ShowMsg(m_WarningMsg.transform);
				m_NormalMsg.transform.localScale = Vector3.zero;
				m_DisableObj.SetActive(true);
				HideWinnerList();
				m_IsJackpotOn = false;
			}
		}
		//升VIP後值測是否解鎖
		public void VIPLvUp(int VipLv) {
			// Once unlocked, later level-ups do nothing here.
			if (m_PlayerVipIsEnough) {
				return;
			}
			m_PlayerVipIsEnough = VipLv >= m_JPVipLv;
			if (m_PlayerVipIsEnough) {
				string Txt = LanguageManager.Instance.GetStaticString ("JP_INFO").Replace ("\\n", "\n").ToString ();
				Txt = string.Format (Txt, m_JPBet);
				m_WarningMsgTxt.text = Txt;
			}
			GameObject Msg = m_NormalMsg;
			if (!m_PlayerVipIsEnough || m_PlayerSystem.getMainPlayer().bet_value < m_JPBet) { 
				Msg = m_WarningMsg;
			}
			ShowMsg(Msg.transform);
			// Re-runs the bet check so a bet already over the threshold turns the jackpot on right
			// away.
			ChangeBet(m_PlayerSystem.getMainPlayer().bet_value);
		}
		//顯示Msg
		private void ShowMsg(Transform Msg){
			// Until the first message has been shown, any request is replaced by onInitShowMsg,
			// which chooses its own message.
			if(!m_IsInitMsgShow){
				onInitShowMsg();
			}else{
				// Grows to full size in 0.5 s, then waits m_MsgDisplayTime before shrinking.
				Msg.DOScale(1.0f, 0.5f).OnComplete( ()=> {
						StartCoroutine(DelayCloseMsg(Msg, m_MsgDisplayTime));
				}).SetEase(Ease.OutQuint);
			}
		}
		//關閉Msg
		private void CloseMsg(Transform Msg) {
			Msg.localScale = Vector3.one;
		}
		//延遲關閉
		private IEnumerator DelayCloseMsg(Transform msg, float time) {
			yield return new WaitForSeconds(time);
			msg.DOScale(0.0f, 0.5f).SetEase(Ease.OutQuint);
			// After the first message closes for a player with enough VIP, the warning text
			// switches to the plain warning, one time only.
			if(m_PlayerVipIsEnough && !m_IsChangeWarningTxt){
				m_IsChangeWarningTxt = true;
				m_WarningMsgTxt.text = LanguageManager.Instance.GetStaticString("JP_WARNING").Replace("\\n", "\n").ToString();
			}
		}
		/******************************************************************傑克龐中獎顯示*****************************************************************/
		//聽取傑克龐中獎事件
		private void GetJackpotWinnerNow(int Seat, int Win, int Jp, JackpotInfo UserInfo) {
			// Stops GetJackpot from rolling the counter until ReScrolling clears this flag.
			m_IsJackpotWinnerShowing = true;
			m_Seat = Seat;
			m_WinMoney = Win;
			// Snaps the display to the last target; the following line then makes the server's Jp
			// value the new target.
			SetJP(Win);
			m_JpServerCoin = Jp;
			GameClient.Instance.getJackpotSystem ().getJackpotHistory ();
			// The win sequence runs only when the winner's ID matches the main player's; other
			// winners go to the marquee.
			if (UserInfo.UserID == m_PlayerSystem.getMainPlayer().id.ToString()) {
				StartShowJackpotWinner(Win);
			} else {
				SetJackpotWinnerBoardQueue(UserInfo);
				ReScrolling();
			}
		}
		//設置跑馬燈訊息隊列
		private void SetJackpotWinnerBoardQueue(JackpotInfo UserInfo) {
			// Entries with no user ID or no positive award are dropped.
			if (string.IsNullOrEmpty(UserInfo.UserID) || UserInfo.Award <= 0) {
				return;
			}
			m_WinnerTipQueue.Enqueue(UserInfo);
			ShowJackpotWinnerBoard();
		}
		//顯示跑馬燈
		private void ShowJackpotWinnerBoard() {
			// A running marquee tween or delayed call holds the queue, so entries show one at a
			// time; the hide step calls back here to show the next one.
			if(DOTween.IsTweening(m_JpWinnerBoardKey)){
				return;
			}
			if (m_WinnerTipQueue.Count == 0) {
				return;
			}
			JackpotInfo Info = m_WinnerTipQueue.Dequeue() as JackpotInfo;
			m_WinnerBoard.Set(Info);
			// Slides in to x -117, stays 4 s, slides out to 176, then waits 1 s before the next
			// entry.
			m_WinnerBoard.GetComponent<RectTransform>().DOAnchorPosX(-117f, 0.5f).SetEase(Ease.InCubic).SetId(m_JpWinnerBoardKey).OnComplete( ()=> {
				DOVirtual.DelayedCall(4f, HideJackpotWinnerBoard).SetId(m_JpWinnerBoardKey);
			});
		}
		//關閉跑馬燈
		private void HideJackpotWinnerBoard() {
			m_WinnerBoard.GetComponent<RectTransform>().DOAnchorPosX(176f, 0.5f).SetEase(Ease.InCubic).SetId(m_JpWinnerBoardKey).OnComplete( ()=> {
				DOVirtual.DelayedCall (1f, ShowJackpotWinnerBoard).SetId(m_JpWinnerBoardKey);
			});
		}
		//開始顯示傑克龐中獎
		private void StartShowJackpotWinner(int Win) {
			HideWinnerList();
			AudioManager _dfmManager = AudioManager.Instance;
			_dfmManager.SetTempSoundMute(true);
			_dfmManager.StopBGM("09_bg1");
			_dfmManager.PlaySound("Jackpot_start", false, 1);
			WeaponManager _wManager = WeaponManager.Instance;
			// Auto-shoot is paused only when skills are not locked, and OnGetJackpotFinished turns
			// the pause off again.
			if(!_wManager.m_bLockSkill){
				_wManager.m_bPauseAutoShoot = true;
			}
			// Waits for the alarm length plus 0.3 s; the true argument makes the delay ignore time
			// scale.
			float alertMasterTime = AudioManager.Instance.GetSoundLength("Jackpot_start") + 0.3f;
			DOVirtual.DelayedCall(alertMasterTime, ()=>{
				LoadJackpotAwardBoard(Win);
			}, true).SetId(m_JpWaitWinnerAlarmKey);
		}
		//loadJackpotWinner
		private void LoadJackpotAwardBoard(int Win) {
			SourceManager.Instance.SpawnEffect(JP_AWARD_NAME, new Vector3(0, 0), transform.rotation, (GameObject obj) => {
				m_JackpotAward = obj;
				// Ends as last sibling, so the board draws on top inside the popup root.
				m_JackpotAward.transform.SetSiblingIndex(0);
				m_JackpotAward.transform.localPosition = Vector3.zero;
				m_JackpotAward.transform.SetAsLastSibling();
				m_JackpotAward.SetActive(true);
				m_JackpotAward.GetComponentInChildren<JackpotWinner>().Set(Win, m_Seat);
				m_JackpotAward.GetComponentInChildren<JackpotWinner>().Event_CollectJackpot += OnGetJackpotFinished;
			}, PopWindow_Global.Instance.transform);
		}
		//傑克龐中獎結束
		private void OnGetJackpotFinished() {
			if(m_JackpotAward != null){
				// Unsubscribes so a later board cannot call this handler twice.
				m_JackpotAward.GetComponentInChildren<JackpotWinner>().Event_CollectJackpot -= OnGetJackpotFinished;
			}
			ReScrolling();
			WeaponManager.Instance.m_bPauseAutoShoot = false;
		}
		//重新滾動傑克鵬數值
		private void ReScrolling(){
			// Rolls up to the server value from 80% of it; for example Jp 50000 snaps to 40000,
			// then rolls back to 50000.
			int val = m_JpServerCoin;
			m_JpServerCoin = (int)(val * 0.8f);
			ScrollingJP(val);
			m_IsJackpotWinnerShowing = false;
		}
	}
}
