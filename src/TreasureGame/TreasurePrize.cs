/*
 * A card UI that shows a treasure chest on its back face and a prize on its front, flipping
 * between the two with DOTween sequences. A click passes the guards in OnClick, then Selected
 * enlarges the back, starts the animator and a coroutine that waits until StopWait marks the prize
 * data as arrived, then flips the card open. m_Seq holds the latest flip sequence, and the string
 * ids let Exit kill pending tweens by key. SetAndShow and Set fill in prize data and set the
 * visible face without animating.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

namespace TreasureGame
{
	public class TreasurePrize : MonoBehaviour
	{
		//===========================================================================
		// 程式用
		//===========================================================================
		[NonSerialized]
		public int Index = -1;

		/// <summary>
		/// Ids attached with SetId so that DOTween.Kill can find these tweens by key.
		/// </summary>
		private const string c_MoveTweenKey = "MoveCardTween";
		private const string c_BackCardScaleTweenKey = "BackCardScaleTween";
		private const string c_SeqDelayAudioTweenKey = "SeqDelayAudioTween";
		private const string c_CollectFadeInTweenKey = "CollectFadeInTween";

		/// <summary>
		/// Open state is read from FrontCard visibility, so every method that toggles FrontCard
		/// also changes this value.
		/// </summary>
		public bool IsOpen { get { return FrontCard.activeSelf; } }

		public Action<TreasurePrize> Event_Click;

		/// <summary>正在等資料所以先等待中的變數</summary>
		private bool m_IsGetPrizeData = false;

		/// <summary>使 tween 播完再執行下一個 tween 的變數</summary>
		private Sequence m_Seq = null;

		[NonSerialized]
		public bool IsCanClick = false;
		[NonSerialized]
		public bool IsClicked = false;

		//==============================================================================
		// 卡片背面
		//==============================================================================
		[Header("Back")]
		public GameObject BackCard;

		/// <summary>寶箱</summary>
		[SerializeField]
		private UISprite m_ChestSprite;

		[SerializeField]
		private Animator m_Animator;

		//==============================================================================
		// 卡片正面
		//==============================================================================
		[Header("Front")]
		public GameObject FrontCard;

		/// <summary>背後破掉的scale mask</summary>
		[SerializeField]
		private GameObject m_Mask;

		/// <summary>獎品</summary>
		[SerializeField]
		private UISprite m_PrizeSprite;
		[SerializeField]
		private GameObject m_PrizeType;
		[SerializeField]
		private UILabel m_AwardLabel;

		[SerializeField]
		private UIWidget m_CollectIcon;

		/// <summary>
		/// Adds Index * 10 to each active child widget's depth, e.g. Index 2 adds 20, so later
		/// cards draw above earlier ones; calling it again adds the offset a second time.
		/// </summary>
		public void Init(int Id)
		{
			Index = Id;
			IsClicked = false;

			UIWidget[] each_widget = base.GetComponentsInChildren<UIWidget>();
			for (int i = 0; i < each_widget.Length; i++) {
				each_widget[i].depth += Index * 10;
			}

			m_Mask.SetActive(false);
			m_CollectIcon.alpha = 0f;
		}

		/// <summary>
		/// Kills the move, back-scale and delayed-audio tweens and the current flip sequence
		/// without completing them, so their OnComplete callbacks do not run.
		/// </summary>
		public void Exit()
		{
			Event_Click = null;

			// kill tween 之前沒播完的 tween
			if (DOTween.IsTweening(c_MoveTweenKey)) { DOTween.Kill(c_MoveTweenKey, false); }
			if (DOTween.IsTweening(c_BackCardScaleTweenKey)) { DOTween.Kill(c_BackCardScaleTweenKey, false); }
			if (DOTween.IsTweening(c_SeqDelayAudioTweenKey)) { DOTween.Kill(c_SeqDelayAudioTweenKey, false); }

			// kill seq tween
			if (null != m_Seq) {
				m_Seq.Kill(false);
				m_Seq = null;
			}
		}

		public void OnClick()
		{
			// A click is ignored unless clicking is enabled, the card was not already picked and
			// its front is still hidden.
			if (false == IsCanClick) { return; }

			if (IsClicked) { return; }
			if (FrontCard.activeSelf) { return; }

			// Both flags change before Selected starts, so further clicks during the animation
			// return early.
			IsCanClick = false;
			IsClicked = true;
			Selected();

			if (null != Event_Click) { Event_Click(this); }
		}

		/// <summary>設定和顯示寶箱</summary>
		public void SetAndShow(PrizeInfo Data, BoxSpritesData Style)
		{
			IsCanClick = false;

			if (null != Style) { SetBackStyle(Style); }

			// The mask appears only on cards that are open but were not the player's pick.
			m_Mask.SetActive(Data.IsOpen && !Data.IsSelected);
			FrontCard.SetActive(true);
			Set(Data);
			BackCard.SetActive(!Data.IsOpen);
			FrontCard.SetActive(Data.IsOpen);
		}

		/// <summary>設定獎品</summary>
		public void Set(PrizeInfo Data)
		{
			// Mirrors the data's selected flag, so a card restored as already picked rejects
			// OnClick.
			IsClicked = Data.IsSelected;

			SetPrizeType(Data.Type, Data.Balance, TreasureRules.GetPrizeSprite(Data.Type, Data.Rank));
		}

		/// <summary>設定寶箱類型</summary>
		public void SetBackStyle(BoxSpritesData Style)
		{
			// Saves BackCard's active state and puts it back afterwards, so styling never changes
			// which face is visible.
			bool active = BackCard.activeSelf;
			BackCard.SetActive(true); // 不然後面的 transform[] 讀不到東西
			SetChestType(Style.CloseBox);
			BackCard.SetActive(active);
		}

		/// <summary>開啟寶箱</summary>
		public void Open()
		{
			FrontCard.SetActive(true);
			BackCard.SetActive(false);
			m_Mask.SetActive(false);
		}

		/// <summary>關閉寶箱</summary>
		public void Close()
		{
			BackCard.SetActive(true);
			FrontCard.SetActive(false);
			m_Mask.SetActive(false);
		}

		/// <summary>逐開寶箱</summary>
		public void OpenWithAnimation(float Delay = 0)
		{
			// FrontCard is left to PlayTurnOpen, which activates it rotated edge-on.
			BackCard.SetActive(true);
			m_Mask.SetActive(false);
			PlayTurnOpen(Delay);
		}

		/// <summary>逐關寶箱</summary>
		public void CloseWithAnimation(float Delay = 0)
		{
			BackCard.SetActive(true);
			FrontCard.SetActive(true);
			m_Mask.SetActive(false);
			PlayTurnClose(Delay);
		}

		/// <summary>開啟寶箱後壓暗</summary>
		public void OpenWithDarker(float Delay = 0)
		{
			BackCard.SetActive(true);
			m_Mask.SetActive(true);
			m_CollectIcon.alpha = 0f;
			PlayTurnOpen(Delay);
		}

		/// <summary>移動位置</summary>
		public void Move(float LocalPosX, float Time, float Delay = 0, Ease EaseType = Ease.OutCubic)
		{
			transform.DOLocalMoveX(LocalPosX, Time).SetEase(EaseType).SetDelay(Delay).SetId(c_MoveTweenKey);
		}

		/// <summary>
		/// 顯示領取
		/// </summary>
		public void ShowCollect(bool IsTween = true)
		{
			if (IsTween) {
				// Fades the collect icon's alpha from 0 to 1 over 0.3 seconds.
				DOVirtual.Float(0f, 1f, 0.3f, a => m_CollectIcon.alpha = a).SetId(c_CollectFadeInTweenKey);
			} else {
				m_CollectIcon.alpha = 1f;
			}
		}


		/// <summary>選取開啟</summary>
		public void Selected()
		{
			// 先等待取得獎品資料
			m_IsGetPrizeData = false;

			// Adds 100 to every widget depth so the picked card draws above the others;
			// RestoreDepth removes it after the open flip.
			AddDepth();
			TreasureAudio.Instance.PlaySound("Enlarge", false, 0, 4);

			// Enlarges the back to 1.5 over 0.15 s, then starts the looping move sound and the
			// animator, copies the scale to the front, and begins waiting for the prize data.
			BackCard.transform.DOScale(1.5f, 0.15f).OnComplete(() => {
				TreasureAudio.Instance.PlayPoolSound("Move", true, 0, 5);
				m_Animator.enabled = true;
				FrontCard.transform.localScale = BackCard.transform.localScale; // FrontCard 設定成跟 BackCard 一樣倍率
				StartCoroutine(WaitOpenPrize());
			}).SetId(c_BackCardScaleTweenKey);
		}
		private IEnumerator WaitOpenPrize()
		{
			// Polls once per frame; until StopWait sets the flag, the card stays enlarged and
			// animating.
			while (false == m_IsGetPrizeData) { yield return null; }

			m_Animator.Stop();
			m_Animator.enabled = false;
			TreasureAudio.Instance.StopPoolSound("Move");

			OpenWithAnimation();
		}
		/// <summary>停止等待並顯示前面</summary>
		public void StopWait()
		{
			// Makes the back visible so the open flip starts from the chest side.
			BackCard.SetActive(true);
			m_IsGetPrizeData = true;
		}

		/// <summary>回復選取前的深度</summary>
		public void RestoreDepth()
		{
			BackCard.transform.localScale = Vector3.one;
			UIWidget[] each_widget = base.GetComponentsInChildren<UIWidget>(true);
			for (int i = 0; i < each_widget.Length; i++) {
				// Only depths above 100 are lowered, e.g. 120 (Index 2 plus the selection offset)
				// returns to 20, while 20 is left unchanged.
				if (each_widget[i].depth > 100) { each_widget[i].depth -= 100; }
			}
		}
		public void AddDepth()
		{
			UIWidget[] each_widget = base.GetComponentsInChildren<UIWidget>(true);
			for (int i = 0; i < each_widget.Length; i++) {
				each_widget[i].depth += 100;
			}
		}
		public void SetChestType(string SpName)
		{
			m_ChestSprite.spriteName = SpName;
		}
		public void SetPrizeType(EPrize PrizeType, double Award, string SpName)
		{
			// The enum value selects a child by position, e.g. type 1 shows the second child and
			// hides the rest; a value outside the child range hides them all.
			int type = (int)PrizeType;

			for (int i = 0; i < m_PrizeType.transform.childCount; i++) {
				Transform each_type = m_PrizeType.transform.GetChild(i);
				each_type.gameObject.SetActive(i == type);
			}

			m_AwardLabel.text = Award.ToString("N0"); // 數字每三位有逗號
			m_PrizeSprite.spriteName = SpName;
			m_PrizeSprite.MarkAsChanged();
		}

		/// <summary>逐開寶箱</summary>
		private void PlayTurnOpen(float Delay = 0)
		{
			bool _IsFront = false;
			// The front starts turned 90° edge-on, so it stays unseen until the sequence rotates
			// it back to zero.
			FrontCard.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
			FrontCard.transform.localScale = BackCard.transform.localScale; // FrontCard 設定成跟 BackCard 一樣倍率
			FrontCard.SetActive(true);

			m_Seq = DOTween.Sequence();
			m_Seq.AppendInterval(Delay);
			// After Delay, the back turns edge-on in 0.2 s, then the front turns face-on in 0.3 s.
			m_Seq.Append(BackCard.transform.DORotate(new Vector3(0, 90, 0), 0.2f).SetEase(Ease.Linear));
			m_Seq.Append(FrontCard.transform.DORotate(Vector3.zero, 0.3f).SetEase(Ease.OutQuint));
			// Runs only for a card enlarged by Selected: the sound plays after Delay, the front
			// holds for 1.2 s, then shrinks to scale 1 in 0.3 s, and depths are restored at the
			// end.
			if (1 < FrontCard.transform.localScale.x) { // FrontCard爆開後抓回來讓scale正常
				DOVirtual.DelayedCall(Delay, () => {
					TreasureAudio.Instance.PlaySound("Determine", false, 0, 5);
				}, true).SetId(c_SeqDelayAudioTweenKey);
					
				m_Seq.AppendInterval(1.2f);
				m_Seq.Append(FrontCard.transform.DOScale(1f, 0.3f).SetEase(Ease.InCubic));
				_IsFront = true;
			}
			m_Seq.OnComplete(() => {
				// Resets the back's rotation before hiding it, so a later close flip starts from a
				// known angle.
				BackCard.transform.rotation = Quaternion.identity;
				BackCard.SetActive(false);
				if (true == _IsFront) { RestoreDepth(); }
			});
		}

		/// <summary>逐關寶箱</summary>
		private void PlayTurnClose(float Delay = 0)
		{
			// The back starts edge-on; the front turns away in 0.2 s, then the back turns face-on
			// in 0.2 s.
			BackCard.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));

			m_Seq = DOTween.Sequence();
			m_Seq.AppendInterval(Delay);
			m_Seq.Append(FrontCard.transform.DORotate(new Vector3(0, 90, 0), 0.2f).SetEase(Ease.Linear));
			m_Seq.Append(BackCard.transform.DORotate(Vector3.zero, 0.2f).SetEase(Ease.InQuart));
			m_Seq.OnComplete(() => {
				FrontCard.transform.rotation = Quaternion.identity;
				FrontCard.SetActive(false);
			});
			m_Seq.Play();
		}
	}
}
