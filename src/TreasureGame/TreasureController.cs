/*
 * Runs the treasure-chest screen. It creates a TreasureSystem and subscribes to its server events
 * and to the tab, prize and product boards, then turns each event into UI changes with DOTween
 * fades. The flow is Init → SendEnter → OnEnter, or OnRecovery for a session already in progress.
 * The draw button then leads SendStartDraw → OnStartDraw, each pick leads SendDrawFinished →
 * OnDrawFinished → DoOpenPrize, and products offered afterwards return through OnBuyFinished or
 * OnBuyError. Handlers and coroutines share m_RemainTimes, m_MainTimer and m_IsShowing.
 * CloseToExit removes every subscription before m_System is dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

namespace TreasureGame
{
	public class TreasureController : MonoBehaviour {
		#region - Define -
		/// <summary>
		/// Ids that let CloseToExit kill, in one call each, the alpha tweens and the scale tweens
		/// started by FadeIn.
		/// </summary>
		private const string c_ObjectScaleTweenKey	= "ObjectScaleTweenKey";
		private const string c_ObjectAlphaTweenKey	= "ObjectAlphaTweenKey";
		#endregion

		#region - Inspector Variable -
		[SerializeField]	private TreasurePrizeBoard	m_PrizeRoot;
		[SerializeField]	private TreasureTabs m_TabRoot;
		[SerializeField]	private TreasureAwardBoard m_AwardBoard;
		[SerializeField]	private TreasureProduct m_ProductBoard;
		[SerializeField]	private TreasureTotalWin m_TotalWinObject;

		[SerializeField]	[Header("Draw Button & Time")]
		private GameObject		m_DrawButtonBoard;
		[SerializeField]	private TreasureButton m_DrawButton;
		[SerializeField]	private UILabel m_TimerLabel;

		[SerializeField]	[Header("Remain Times")]
		private GameObject		m_RemainBoard;
		[SerializeField]	private UILabel m_RemainTimesLabel;
		[Header("Ending")]
		[SerializeField]	private GameObject		m_EndingBoard;
		[SerializeField]	private UILabel m_EndingLabel;

		[SerializeField]	[Header("Close Tip")]
		private GameObject		m_CloseTipBoard;

		[Header("Tips")]
		[SerializeField]	private GameObject	m_TipButton;
		[SerializeField]	private TreasureTips	m_TipBoard;

		[Header("Others")]
		[SerializeField]	private UILabel				m_GemLabel;
		[SerializeField]	private TreasureEffect		m_Effect;
		[SerializeField]	private TreasureBoxSprites	m_BoxSprites;
		[SerializeField]	private GameObject			m_Loading;
		#endregion

		#region - Variables -
		/// <summary>
		/// Created anew by each Init and set to null by CloseToExit; handlers read BoxLevel,
		/// GameStatus and TreasureBoxs from it.
		/// </summary>
		private TreasureSystem		m_System;
		private Coroutine			m_TimerCoroutine;
		private Coroutine			m_PlayCoroutine;

		/// <summary>
		/// Set in OnEnter and cleared in CloseToExit; DoTimer keeps counting only while it is true.
		/// </summary>
		private bool				m_IsShowing;
		/// <summary>
		/// Seconds left on the countdown, taken from EnterGameArgs.TimeLeft and decremented once
		/// per second by DoTimer.
		/// </summary>
		private int					m_MainTimer;
		/// <summary>
		/// Draws left in the round; set by ShowDrawPage and decremented on each prize selection.
		/// </summary>
		private int					m_RemainTimes;
		/// <summary>
		/// Balance last written to m_GemLabel, compared each frame with the player's ticket
		/// balance.
		/// </summary>
		private int					m_Gems;
		#endregion

		public int BoxID {
			get { return m_System.BoxID; }
		}

		#region - Unity -
		private void Start() {
			m_IsShowing = false;
			Init();
		}

		private void Update() {
			// Rebuilds the label only when the balance has changed since the last SetUserGems.
			if (m_Gems != PlayerData.Instance.m_iTicketBalance) {
				SetUserGems();
			}
		}

		private void OnDestroy() {
			CloseToExit();
		}
		#endregion

		/// <summary>
		/// Hides every panel and asks the server for the state again, keeping the existing system
		/// and subscriptions; OnEnter or OnRecovery then rebuilds the view.
		/// </summary>
		public void ReEnter() {
			ShowLoading(true);
			SetUserGems();
			m_DrawButton.SetButtonEnable(false);
			m_PrizeRoot.ClosePrizes(true, 0);
			m_TotalWinObject.gameObject.SetActive(false);
			m_DrawButtonBoard.gameObject.SetActive(false);
			m_AwardBoard.gameObject.SetActive(false);
			m_RemainBoard.SetActive(false);
			m_ProductBoard.gameObject.SetActive(false);
			m_EndingBoard.SetActive(false);
			m_TipBoard.gameObject.SetActive(false);
			m_CloseTipBoard.SetActive(false);
			m_System.SendEnter();
		}

		#region - Init -
		/// <summary>
		/// Activates every board, subscribes to system and board events, positions the effect, then
		/// hides the panels again before SendEnter, so the server reply decides which panels are
		/// faded in.
		/// </summary>
		private void Init() {
			ShowLoading(true);

			m_PrizeRoot.gameObject.SetActive(true);
			m_TabRoot.gameObject.SetActive(true);
			m_TotalWinObject.gameObject.SetActive(true);
			m_DrawButtonBoard.gameObject.SetActive(true);
			m_AwardBoard.gameObject.SetActive(true);
			m_RemainBoard.SetActive(true);
			m_ProductBoard.gameObject.SetActive(true);
			m_Effect.gameObject.SetActive(true);
			
			m_EndingBoard.SetActive(true);
			m_TipButton.SetActive(true);
			m_TipBoard.gameObject.SetActive(true);

			// A new system on every call; Reset runs CloseToExit first so the previous instance's
			// handlers are removed.
			m_System							= new TreasureSystem();

			m_System.Event_BuyError				+= OnBuyError;
			m_System.Event_BuyFinished			+= OnBuyFinished;
			m_System.Event_DrawFinished			+= OnDrawFinished;
			m_System.Event_Enter				+= OnEnter;
			m_System.Event_Recovery				+= OnRecovery;
			m_System.Event_StartDraw			+= OnStartDraw;
			
			m_TabRoot.Event_ClickTab			+= OnShowTargetChest;
			m_PrizeRoot.Event_SelectedPrize		+= OnSelectedPrize;
			m_ProductBoard.Event_OnClickProduct	+= OnSelectBuyProduct;
			m_ProductBoard.Event_OpenPurchaseUI	+= OnClickGemPurchase;

			SetUserGems();
			m_DrawButton.SetButtonEnable(false);

			// The effect gets the top bar coin button position plus a second position: the ticket
			// button when it exists and is active in the hierarchy, else the coin button again.
			TopBarControl _TopBar		= BarManager.Instance.GetTopBarControl();
			Vector3 _BelowPosition		= Vector3.zero;
			if (_TopBar.m_BuyTicketOption != null && _TopBar.m_BuyTicketOption.activeInHierarchy)
			{
				_BelowPosition			= _TopBar.m_BuyTicketOption.transform.position;
			}
			else
			{
				_BelowPosition			= _TopBar.m_BuyCoinsOption.transform.position;
			}
			m_Effect.Set(_TopBar.m_BuyCoinsOption.transform.position, _BelowPosition);

			m_PrizeRoot.Init();
			m_TotalWinObject.gameObject.SetActive(false);
			m_DrawButtonBoard.gameObject.SetActive(false);
			m_AwardBoard.gameObject.SetActive(false);
			m_RemainBoard.SetActive(false);
			m_ProductBoard.gameObject.SetActive(false);
			m_EndingBoard.SetActive(false);
			m_TipBoard.gameObject.SetActive(false);
			m_CloseTipBoard.SetActive(false);
			m_System.SendEnter();
		}

		/// <summary>
		/// Called when DoTimer reaches zero: tears down the session, clears prizes and tabs,
		/// rebuilds through Init and resets the top bar treasure entry with TopData(0, 0).
		/// </summary>
		private void Reset() {
			CloseToExit();
			m_PrizeRoot.RemovePrizes();
			m_TabRoot.Init();
			Init();

			TopData _Data		= new TopData(0, 0);
			BarManager.Instance.GetTopBarControl().TreasureChest.Set(_Data);
		}

		/// <summary>
		/// Kills the keyed tweens, stops both coroutines and removes each subscription made in Init
		/// before nulling m_System. Handlers must not run after this, because each one dereferences
		/// m_System.
		/// </summary>
		public void CloseToExit() {
			if (DOTween.IsTweening(c_ObjectAlphaTweenKey)) {
				DOTween.Kill(c_ObjectAlphaTweenKey);
			}
			if (DOTween.IsTweening(c_ObjectScaleTweenKey)) {
				DOTween.Kill(c_ObjectScaleTweenKey);
			}
			m_IsShowing = false;
			if (m_TimerCoroutine != null) {
				StopCoroutine(m_TimerCoroutine);
			}
			if (m_PlayCoroutine != null) {
				StopCoroutine(m_PlayCoroutine);
			}

			m_System.Event_BuyError				-= OnBuyError;
			m_System.Event_BuyFinished			-= OnBuyFinished;
			m_System.Event_DrawFinished			-= OnDrawFinished;
			m_System.Event_Enter				-= OnEnter;
			m_System.Event_Recovery				-= OnRecovery;
			m_System.Event_StartDraw			-= OnStartDraw;

			m_TabRoot.Event_ClickTab			-= OnShowTargetChest;
			m_PrizeRoot.Event_SelectedPrize		-= OnSelectedPrize;
			m_ProductBoard.Event_OnClickProduct	-= OnSelectBuyProduct;
			m_ProductBoard.Event_OpenPurchaseUI	-= OnClickGemPurchase;

			m_System							= null;
		}

		/// <summary>
		/// Reply for a fresh visit. It starts the countdown, selects the current box tab, shows
		/// that box's prizes with animation and labels the draw button with the key counts. The
		/// button is enabled only when GameStatus is above NONE.
		/// </summary>
		private void OnEnter(System.EventArgs Args) {
			ShowLoading(false);
			m_IsShowing = true;

			EnterGameArgs _Enter		= Args as EnterGameArgs;
			m_MainTimer					= _Enter.TimeLeft;

			int _CurrentIndex		= m_System.BoxLevel;
			TreasureData _Box		= _Enter.NowBoxInfo;

			m_TabRoot.SetTargetIndex(_CurrentIndex);

			m_TipBoard.Init(_Enter.BetLimit, _Enter.OddsLimit);

			m_TotalWinObject.Init(m_System.GameStatus, _Enter.Wins);
			ShowTreasureBox(_CurrentIndex, true);
			ShowButton(_Enter.Keys, _Enter.NeedKeys);
			m_DrawButton.SetButtonEnable(m_System.GameStatus > EGameStatus.NONE);

			// Stops a timer left from an earlier entry, so two DoTimer loops never decrement
			// m_MainTimer together.
			if (m_TimerCoroutine != null) {
				StopCoroutine(m_TimerCoroutine);
			}
			m_TimerCoroutine											= StartCoroutine(DoTimer());

			m_TotalWinObject.gameObject.SetActive(true);
			FadeIn(m_DrawButtonBoard, 0.3f, 0.0f, 0.0f, 0.6f);

			// Opens the tip board once, on the first visit without the stored key, then stores it
			// so later visits skip the tips.
			if (!Local.HasKey("TreasureFirstTime")) {
				OnClickTip();
				Local.SetInt("TreasureFirstTime", 1);
			}
		}

		/// <summary>
		/// Restores a session in progress: tabs are locked on the current box and prizes are shown
		/// with their collected state. In GAMING the player resumes picking with the stored draws
		/// and winnings. In GAMING_WAIT_BUY the award totals and the products are shown instead.
		/// </summary>
		private void OnRecovery(System.EventArgs Args) {
			ShowLoading(false);
			m_TipButton.SetActive(false);

			int _CurrentIndex				= m_System.BoxLevel;
			m_TabRoot.SetTargetIndex(_CurrentIndex);
			m_TabRoot.IsCanClick			= false;


			DrawArgs _Draw					= Args as DrawArgs;
			BoxSpritesData _Sprite			= m_BoxSprites.GetBoxSprite(m_System.BoxLevel);
			m_PrizeRoot.ResetPrizesWithOpen(_Draw.Prizes, _Sprite);
			m_PrizeRoot.SetPrizesCollectStatus();


			if (m_System.GameStatus == EGameStatus.GAMING) {
				m_PrizeRoot.SetOpenPrizesCanSelect();
				m_PrizeRoot.IsPrepareDrawFinished	= true;
				ShowDrawPage(_Draw.RemainTimes, _Draw.CoinWin, _Draw.TicketWin);
			}
			else if (m_System.GameStatus == EGameStatus.GAMING_WAIT_BUY) {
				m_AwardBoard.SetCoin(_Draw.CoinWin);
				m_AwardBoard.SetGem(_Draw.TicketWin);
				FadeIn(m_AwardBoard.gameObject, 0.5f, FromAlpha:0.0f, FromSize:0.5f);

				ShowProducts(_Draw.Products);

				if (_Draw.Prizes != null) {
					m_PrizeRoot.ResetPrizes(_Draw.Prizes);
					m_PrizeRoot.OpenOtherPrizes();
				}
			}
		}

		/// <summary>
		/// Once a draw starts the countdown stops, the tabs switch to the current level and are
		/// locked, and the prize board resets with no prize info before its pre-draw animation.
		/// </summary>
		private void OnStartDraw(int RemainTimes) {
			ShowLoading(false);
			if (m_TimerCoroutine != null) {
				StopCoroutine(m_TimerCoroutine);
			}
			ShowDrawPage(RemainTimes);

			int _CurrentIndex		= m_System.BoxLevel;
			TreasureData _Box		= m_System.NowTreasure;

			m_TabRoot.ChangeTargetTab(_CurrentIndex);
			m_TabRoot.IsCanClick			= false;

			m_PrizeRoot.ResetPrizesWithOpen(null, m_BoxSprites.GetBoxSprite(_CurrentIndex));
			m_PrizeRoot.PlayBeforeDraw();
		}

		/// <summary>
		/// Run as a coroutine so the reveal stages can wait on each other; the handle lets
		/// CloseToExit stop it.
		/// </summary>
		private void OnDrawFinished(System.EventArgs Args) {
			ShowLoading(false);
			DrawFinishedArgs _Finished	= Args as DrawFinishedArgs;
			m_PlayCoroutine				= StartCoroutine(DoOpenPrize(_Finished));
		}

		/// <summary>
		/// The reply may carry a new ticket balance; zero or less leaves the local balance as it
		/// is. The product board fades out, the draw page reopens with the bought RemainTimes, and
		/// the prize board moves on to the next draw.
		/// </summary>
		public void OnBuyFinished(System.EventArgs Args) {
			ShowLoading(false);

			BuyProductCallBackArgs _Callback	= (BuyProductCallBackArgs)Args;

			if (_Callback.UserTickets > 0) {
				PlayerData.Instance.m_iTicketBalance = _Callback.UserTickets;
				BarManager.Instance.UpdateTicketNumbers(true);
			}

			SetUserGems();

			FadeOut(m_ProductBoard.gameObject, 0.15f, 0.0f, 0.75f);
			ShowDrawPage(_Callback.RemainTimes);

			m_PrizeRoot.IsPrepareDrawFinished	= true;
			m_PrizeRoot.PlayNextBeforeDraw();
		}
		#endregion

		#region - Click -
		/// <summary>
		/// Tab click handler. Returning false rejects the click while prizes are still changing.
		/// Past CAN_DRAW the click is accepted without changing the view. Otherwise the chest is
		/// shown with GetBoxPrizeInfos(…, false), while ShowTreasureBox passes true.
		/// </summary>
		public bool OnShowTargetChest(int Index) {
			if (!m_PrizeRoot.IsChangePrizesFinished) {
				return false;
			}

			if (m_System.GameStatus > EGameStatus.CAN_DRAW) {
				return true;
			}

			TreasureAudio.Instance.PlaySound("Shuffle",false, 0, 5);

			TreasureData _Box	= m_System.TreasureBoxs[Index];
			PrizeInfo[] _Prize	= m_System.GetBoxPrizeInfos(_Box, false);

			m_PrizeRoot.ChangeChest(_Prize, m_BoxSprites.GetBoxSprite(Index));
			ShowTotalWinBar(Index);

			// Enabled only for the player's own level in CAN_DRAW; with BoxLevel 2, clicking tab 3
			// leaves the button disabled.
			m_DrawButton.SetButtonEnable(Index == m_System.BoxLevel && m_System.GameStatus == EGameStatus.CAN_DRAW);
			
			return true;
		}

		/// <summary>
		/// Ignored while prizes change. Otherwise it disables the button before SendStartDraw, then
		/// fades out the total-win and button panels.
		/// </summary>
		public void OnClickDrawButton() {
			if (!m_PrizeRoot.IsChangePrizesFinished) {
				return;
			}

			m_TipButton.SetActive(false);
			m_DrawButton.SetButtonEnable(false);

			if (MainGameAudioManager.Instance != null)
			{
				MainGameAudioManager.Instance.PlayDoUISound();
			}
			
			if (GameManager.Instance.Status == GameManager.State.Lobby)
			{
				MainGameAudioManager.Instance.PlayLobbyBGM(0.3f);
			}

			m_System.SendStartDraw();

			FadeOut(m_TotalWinObject.gameObject, 0.5f, 0.0f, 0.5f);
			FadeOut(m_DrawButtonBoard, 0.5f, 0.0f, 0.5f);
		}

		/// <summary>
		/// The count drops before the check, so a pick that takes it below zero sends nothing. With
		/// 1 draw left, a pick sends SendDrawFinished and shows 0; a further pick before
		/// ShowDrawPage sets more draws is dropped. All prizes stay locked until DoOpenPrize
		/// unlocks them.
		/// </summary>
		private void OnSelectedPrize(int Index) {
			m_RemainTimes--;
			if (m_RemainTimes < 0) {
				return;
			}

			m_System.SendDrawFinished(Index);

			m_RemainTimesLabel.text		= m_RemainTimes.ToString();
			m_PrizeRoot.SetAllPrizeLock();
		}

		/// <summary>
		/// USD purchases show the loading overlay until OnBuyFinished or OnBuyError arrives; gem
		/// purchases send without it. Any other price type does nothing.
		/// </summary>
		private void OnSelectBuyProduct(ProductData Data) {
			if (Data.PriceType == EPriceType.USD) {
				ShowLoading(true);
				m_System.SendBuyUSD(Data);
			}
			else if (Data.PriceType == EPriceType.Gems) {
				m_System.SendGemConsumed(Data);
			}
		}

		/// <summary>
		/// Re-enables the product buttons and sets the local status back to GAMING_WAIT_BUY, so the
		/// player can retry or gets the confirmation when closing.
		/// </summary>
		private void OnBuyError() {
			ShowLoading(false);
			m_ProductBoard.ButtonEnable(true);
			m_System.GameStatus		= EGameStatus.GAMING_WAIT_BUY;
		}

		/// <summary>
		/// While a purchase is pending, closing first shows a confirmation board instead of
		/// leaving.
		/// </summary>
		public void OnClickClose() {
			if (m_System.GameStatus == EGameStatus.GAMING_WAIT_BUY) {
				m_CloseTipBoard.SetActive(true);
				return;
			}
			
			OnClickCheckClose();
		}

		public void OnClickCheckDontClose() {
			m_CloseTipBoard.SetActive(false);
		}

		/// <summary>
		/// In GAMING_WAIT_BUY or END, the top bar treasure entry and the coupon key count are
		/// cleared before leaving. Destroy then triggers OnDestroy.
		/// </summary>
		public void OnClickCheckClose() {
			m_CloseTipBoard.SetActive(false);
			if (m_System.GameStatus == EGameStatus.GAMING_WAIT_BUY || m_System.GameStatus == EGameStatus.END) {
				TopData _Data		= new TopData(0, 0);
				BarManager.Instance.GetTopBarControl().TreasureChest.Set(_Data);
			
				GameData.Instance.CouponKeyNum					= 0;
			}
			
			if (GameManager.Instance.Status == GameManager.State.Lobby)
			{
				MainGameAudioManager.Instance.PlayLobbyBGM(1.0f);
			}
			
			m_System.SendClose();

			Destroy(gameObject);
		}

		public void OnClickGemPurchase() {
			if (!m_PrizeRoot.IsChangePrizesFinished) {
				return;
			}

			ShowUIManager.Instance.ShowBuyGemUI();
		}

		public void OnClickTip() {
			m_TipBoard.Show();
		}

		public void OnClickTipBack() {
			m_TipBoard.gameObject.SetActive(false);
		}
	#endregion

		#region - Coroutine -
		/// <summary>
		/// Shows the time, waits a second, then decrements. A TimeLeft of 3 shows 3, 2, 1 over
		/// three seconds and then calls Reset. If m_IsShowing turns false, the loop exits without
		/// Reset unless the count is already zero.
		/// </summary>
		private IEnumerator DoTimer() {
			while (m_IsShowing) {
				if (m_MainTimer == 0) {
					break;
				}
				ShowTime();
				yield return new WaitForSeconds(1.0f);
				m_MainTimer--;
			}

			if (m_MainTimer == 0) {
				Reset();
			}
		}

		/// <summary>
		/// Reveals the prize chosen by the server and replaces the player's coin and gem balances
		/// with the totals it sent. A coin or ticket fly effect then plays, and the collect mark
		/// appears after the delay the effect returns plus 0.1 s.
		/// </summary>
		private IEnumerator DoOpenPrize(DrawFinishedArgs Args) {
			// Open prizes become selectable again only while draws remain, so the next pick can
			// start while this one animates.
			if (m_RemainTimes > 0) {
				yield return new WaitForSeconds(0.1f);
				m_PrizeRoot.SetOpenPrizesCanSelect();
			}

			yield return new WaitForSeconds(1.0f);
			PrizeInfo _PrizeInfo		= new PrizeInfo(Args.Selected, true, true);
			
			TreasurePrize _Prize		= m_PrizeRoot.PlayAndSetPrizeSelected(_PrizeInfo);
			if (_Prize != null) {
				PlayerData.Instance.m_dMoneyNum			= Args.UserCoin;
				PlayerData.Instance.m_iTicketBalance	= Args.UserGem;
				
				// 50 units below the prize in this object's local space, converted to world space
				// for the effect.
				Vector3 _LocalStart							= _Prize.transform.localPosition + new Vector3(0.0f, -50.0f);
				Vector3 _Start								= transform.TransformPoint(_LocalStart);
				
				yield return new WaitForSeconds(0.6f);

				float _FlyDelay		= 0.0f;
				m_Effect.PrizeIndex	= _Prize.Index;
				if (_PrizeInfo.Type == EPrize.Coin) {
					_FlyDelay		= m_Effect.PlayCoinFly(_Start);	

					m_AwardBoard.SetCoin(Args.CoinWin);
					BarManager.Instance.UpdateMoneyNumbers(true);
				}
				else if (_PrizeInfo.Type == EPrize.Ticket) {
					_FlyDelay		= m_Effect.PlayGemFly(_Start);

					m_AwardBoard.SetGem(Args.TicketWin);
					BarManager.Instance.UpdateTicketNumbers(true);
				}

				yield return new WaitForSeconds(_FlyDelay + 0.1f);

				_Prize.ShowCollect(true);
				SetUserGems();
			}

			// Round over: the remaining prizes are revealed and the draw panel fades out. Then
			// products are offered if the server sent any, or else an ending text is shown, entry
			// 725 for levels above 4 and 724 otherwise.
			if (Args.RemainTimes == 0) {
				yield return new WaitForSeconds(0.25f);
				if (Args.Prizes != null) {
					m_PrizeRoot.ResetPrizes(Args.Prizes);
					m_PrizeRoot.OpenOtherPrizes();
				}

				FadeOut(m_RemainBoard, 0.3f, 0.0f, 0.75f);

				if (Args.Products != null) {
					yield return new WaitForSeconds(0.25f);
					ShowProducts(Args.Products);
				}
				else {
					int _MultLangIndex				= 724;
					if (m_System.BoxLevel > 4) {
						_MultLangIndex				= 725;
					}
					m_EndingLabel.text				= MultLang.GetText(MultLangSet._Lobby, _MultLangIndex);
					m_EndingBoard.SetActive(true);
				}
			}
		}
		#endregion

		#region - Show -
		private void HideIndexPage() {
			FadeOut(m_TotalWinObject.gameObject, 1.0f, 0.0f, 0.5f);
			FadeOut(m_DrawButtonBoard, 1.0f, 0.0f, 0.5f, 0.1f);
		}

		/// <summary>
		/// Coin and Gem default to -1, which keeps the award board's current values; 0 or more
		/// overwrites them. The award board fades in only when it is inactive, so repeated calls do
		/// not restart its animation.
		/// </summary>
		private void ShowDrawPage(int Times, double Coin = -1, int Gem = -1) {
			m_RemainTimes			= Times;
			m_RemainTimesLabel.text	= Times.ToString();

			if (Coin >= 0) {
				m_AwardBoard.SetCoin(Coin);
			}
			if (Gem >= 0) {
				m_AwardBoard.SetGem(Gem);
			}

			if (!m_AwardBoard.gameObject.activeSelf) {
				FadeIn(m_AwardBoard.gameObject, 0.5f, 0.0f, 0.5f, 0.1f);
			}
			
			FadeIn(m_RemainBoard, 0.5f, 0.0f, 0.5f, 0.15f);
		}

		private void ShowTreasureBox(int Index, bool IsAnimation = false) {
			TreasureData _Box	= m_System.TreasureBoxs[Index];
			PrizeInfo[] _Prize	= m_System.GetBoxPrizeInfos(_Box, true);

			ShowPrizeList(_Prize, m_BoxSprites.GetBoxSprite(Index), IsAnimation);
			ShowTotalWinBar(Index);

			return;
		}

		private void ShowPrizeList(PrizeInfo[] Prizes, BoxSpritesData Style, bool IsAnimation = false) {
			m_PrizeRoot.ResetPrizesWithOpen(Prizes, Style);
			m_PrizeRoot.OpenPirzes(IsAnimation, 0.05f);
		}

		/// <summary>
		/// Passes the player's BoxLevel together with the viewed index and that box's StandardWin.
		/// </summary>
		private void ShowTotalWinBar(int TargetIndex) {
			TreasureData _Box		= m_System.TreasureBoxs[TargetIndex];
			double _Coin			= _Box.StandardWin;
			
			m_TotalWinObject.ChangeChest(m_System.BoxLevel, TargetIndex, _Coin);
		}

		/// <summary>
		/// Formats seconds as hh:mm:ss, so 3725 gives 01:02:05. Hours are not wrapped, so 100 hours
		/// shows as 100.
		/// </summary>
		private void ShowTime() {
			int _Puls			= m_MainTimer % 60;
			int _Minute			= (m_MainTimer / 60) % 60;
			int _Hour			= m_MainTimer / 3600;

			m_TimerLabel.text	= _Hour.ToString("00") + ":" + _Minute.ToString("00") + ":" + _Puls.ToString("00");
		}

		private void ShowButton(int Key, int MaxKey) {
			m_DrawButton.SetText((int) m_System.GameStatus, Key, MaxKey);
		}

		/// <summary>
		/// Product buttons stay disabled until the fade-in completes, so no purchase can start from
		/// a half-shown board.
		/// </summary>
		private void ShowProducts(ProductData[] Data) {
			m_ProductBoard.ButtonEnable(false);
			m_ProductBoard.Set(m_System.BoxLevel, Data);
			FadeIn(m_ProductBoard.gameObject, 0.25f, 0.5f, 0.75f, 0.05f, () => { m_ProductBoard.ButtonEnable(true);});
		}

		private void ShowLoading(bool Active) {
			if (m_Loading != null) {
				m_Loading.SetActive(Active);
			}
		}
		#endregion

		#region - Other -
		/// <summary>
		/// N0 adds group separators, so 12345 shows as 12,345 in an English culture.
		/// </summary>
		private void SetUserGems() {
			m_Gems					= PlayerData.Instance.m_iTicketBalance;
			m_GemLabel.text			= m_Gems.ToString("N0");
		}

		/// <summary>
		/// Activates the object, sets its scale to FromSize, then after Delay tweens the scale to 1
		/// and each child UIWidget's alpha from FromAlpha to 1 over Time. Widgets are gathered once
		/// at the start, so children added during the fade keep their alpha. The callback runs when
		/// the alpha tween completes.
		/// </summary>
		private void FadeIn(GameObject go, float Time, float FromAlpha, float FromSize, float Delay = 0, System.Action FinishedCallback = null) {
			go.SetActive(true);
			UIWidget[] _Widgets	= go.GetComponentsInChildren<UIWidget>();

			go.transform.localScale				= new Vector3(FromSize, FromSize, FromSize);
			go.transform.DOScale(1.0f, Time).SetDelay(Delay).SetAutoKill(true).SetId(c_ObjectScaleTweenKey);
			DOVirtual.Float(FromAlpha, 1.0f, Time, (float a) => { SetWidgetsAlpha(_Widgets, a); }).SetDelay(Delay).SetId(c_ObjectAlphaTweenKey).SetAutoKill(true).OnComplete(
					() => {
					if (FinishedCallback != null) { FinishedCallback(); }
				});
		}

		/// <summary>
		/// Tweens the scale to ToSize and the alpha from 1 to ToAlpha, then deactivates the object
		/// and runs the callback when the alpha tween completes.
		/// </summary>
		private void FadeOut(GameObject go, float Time, float ToAlpha, float ToSize, float Delay = 0, System.Action FinishedCallback = null) {
			UIWidget[] _Widgets	= go.GetComponentsInChildren<UIWidget>();

			go.transform.DOScale(ToSize, Time).SetDelay(Delay).SetAutoKill(true);
			DOVirtual.Float(1.0f, ToAlpha, Time, (float a) => { SetWidgetsAlpha(_Widgets, a); }).SetDelay(Delay).SetId(c_ObjectAlphaTweenKey).SetAutoKill(true).OnComplete(
					() => { go.SetActive(false); if (FinishedCallback != null) { FinishedCallback(); }} );
		}

		private void SetWidgetsAlpha(UIWidget[] Widgets, float Alpha) {
			for (int i = 0; i < Widgets.Length; i++) {
				Widgets[i].alpha			= Alpha;
			}
		}

		public void OnClickTestGetKeys() {
		}
		#endregion
	}
}
