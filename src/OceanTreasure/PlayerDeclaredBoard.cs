/*
 * Runs a per-seat win announcement board. Show sets animator parameters, mirrors the add-money
 * anchor for the seat, plays audio and schedules the narrow transition. ShowMoneyText and
 * SetDeclaredBoardFinalCoin set the starting, target and final amounts. Amounts queued per fish by
 * AddUpdateMoneyToList are counted down in Update and handed to UpdateMoneyText, which tweens the
 * shown number through ScrollingMoney and pops it with an AddMoneyText effect. When a scroll ends
 * with IsEnd set, or there is nothing to show, WaitToHide leads to Hide; HideFinished then pays
 * the final coin to the HUD once, notifies or deactivates, and calls Reset so the board can be
 * reused.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

namespace OceanTreasure
{
    public class PlayerDeclaredBoard : MonoBehaviour
    {
        /// <summary>
        /// Id attached to the narrow-delay tween created in Show.
        /// </summary>
        private const string m_WaitToNarrowKey = "Narrowing";
        private const float m_FirstShowDuration = 1f;

        [SerializeField]
        private Animator m_Animator;
        [SerializeField]
        private Text m_MoneyText;
        [SerializeField]
        private Font m_MoneyFont;
        [SerializeField]
        private Font m_OtherFont;

        public System.Action Event_AnimationFinished;
        /// <summary>
        /// Raised by HideFinished with this board; when nothing is subscribed, the board
        /// deactivates its own GameObject instead.
        /// </summary>
        public System.Action<PlayerDeclaredBoard> Event_HideFinished;

        [SerializeField]
        private Transform m_AddMoneyPos;
        /// <summary>
        /// Absolute x and y of the add-money anchor's local position, captured on the first Init;
        /// Show flips their signs for each seat.
        /// </summary>
        private Vector3 m_OriginalAddMoney;

        [System.NonSerialized]
        public bool IsMainPlayer = false;
        [System.NonSerialized]
        public bool IsHaveScore = false;
        /// <summary>The board shows a win that another board hands to the seat (a skill's dragon kill, in the skill's win).</summary>
        [System.NonSerialized]
        public bool IsWinHandedByOther = false;
        /// <summary>
        /// Hide delays indexed by the audio tier minus one in ScrollingMoney, so the list needs an
        /// entry for every tier that can be reached (up to four).
        /// </summary>
        [SerializeField]
        private List<float> m_WaitCloseTimeList;
        private bool m_IsShowingMoneyText = false;

        private int m_TotalOdds;
        /// <summary>
        /// The amount now on screen; the scroll tween reads it as its start value and UpdateMoney
        /// writes it back.
        /// </summary>
        private double m_CurrentCoin;
        /// <summary>
        /// Running total of the win given so far; each UpdateMoneyText adds to it and scrolls the
        /// display toward it.
        /// </summary>
        private double m_TargetCoin;
        private double m_FinalCoin;  //最終 double 計算
        private bool m_Scrolling = false;
        private bool m_IsGivePlayerCoin = false; //是否將最後的金額丟到HUD上
        /// <summary>
        /// Lets Init register its animation listeners and capture the anchor position only once,
        /// even though every Show calls Init.
        /// </summary>
        private bool m_IsAddEventInAnimation;
        private bool m_IsFinal = false;
        /// <summary>
        /// Pending amounts waiting for their delay to run out in Update.
        /// </summary>
        private List<DeclaredBoardUpdateData> m_UpdateDataList;
        /// <summary>
        /// Fish whose amounts this board accepts; AddUpdateMoneyToList ignores any other non-zero
        /// fish ID.
        /// </summary>
        private List<int> m_DieFishIdList;
        private int m_LangID;
        private int m_SeatID;

        public int SeatID
        {
            get { return this.m_SeatID; }
        }

        private Tween m_ScrollingTween;
        private Tween m_HideTween;
        private Tween m_WaitToShowMoney;
        private Tween m_DelayJumpMoney;
        private Tween m_JumpMoney;
        private Tween m_WaitToNarrow;

        private AnimationEvents m_AniEvents;


        /// <summary>
        /// The narrow delay is tracked by its own tween reference, so only this board's delay is
        /// killed.
        /// </summary>
        void OnDestroy()
        {
            if (m_AniEvents != null)
            {
                m_AniEvents.AnimationStart.RemoveListener(this.OnSmallizeStart);
                m_AniEvents.AnimationEnd.RemoveListener(this.OnStartCounter);
            }

            m_ScrollingTween.Kill();
            m_HideTween.Kill();
            m_WaitToNarrow.Kill();
            m_WaitToShowMoney.Kill();
            m_DelayJumpMoney.Kill();
            m_JumpMoney.Kill();
        }

        /// <summary>
        /// Show calls this every time, so both lists are recreated and any queued update or
        /// registered fish from before is dropped. m_LangID must already be set, since it chooses
        /// the sprite put on every image under Foreground/w.
        /// </summary>
        private void Init()
        {
            m_UpdateDataList = new List<DeclaredBoardUpdateData>();
            m_DieFishIdList = new List<int>();

            if (m_Animator == null)
                m_Animator = GetComponentInChildren<Animator>();
            if (m_MoneyText == null)
                m_MoneyText = GetComponentInChildren<Text>();

            ShowAwardsUI _ShowAwardsUI = transform.GetComponentInParent<ShowAwardsUI>();
            Transform wSprite = m_Animator.transform.FindChild("Foreground").FindChild("w");

            if (wSprite != null)
            {
                Image[] wSprites = wSprite.GetComponentsInChildren<Image>();
                foreach (Image img in wSprites)
                {
                    img.sprite = _ShowAwardsUI.GetSpecialFishSprite(m_LangID);
                    img.SetNativeSize();
                }
            }

            // Absolute values give Show a positive base to flip, whatever the sign of the anchor's
            // authored position.
            if (m_AddMoneyPos != null && !m_IsAddEventInAnimation)
            {
                m_OriginalAddMoney = new Vector3
                (
                   System.Math.Abs(m_AddMoneyPos.transform.localPosition.x),
                   System.Math.Abs(m_AddMoneyPos.transform.localPosition.y),
                   m_AddMoneyPos.transform.localPosition.z
                );
            }

            m_AniEvents = GetComponentInChildren<AnimationEvents>();
            if (m_AniEvents == null)
                m_AniEvents = gameObject.AddComponent<AnimationEvents>();

            // Center event 0 starts the move to the seat anchor, center event 1 calls
            // OnStartCounter, and the end event completes the hide after Hide sets IsEnd. The flag
            // stops repeated Shows from stacking duplicate listeners.
            if (m_IsAddEventInAnimation == false)
            {
                m_AniEvents.AnimationCenter.Add(new UnityEvent());
                m_AniEvents.AnimationCenter.Add(new UnityEvent());
                m_AniEvents.AnimationCenter[0].AddListener(this.OnSmallizeStart);
                m_AniEvents.AnimationCenter[1].AddListener(this.OnStartCounter);
                m_AniEvents.AnimationEnd.AddListener(this.HideFinished);
                m_IsAddEventInAnimation = true;
            }
        }

        /// <summary>
        /// Returns the animator to Idle with cleared parameters, stops any pending narrow delay,
        /// and clears coins, flags and queues. It also re-centres the anchors that OnSmallizeStart
        /// moved. The lists must exist, so Init has to have run once.
        /// </summary>
        public void Reset()
        {
            m_Animator.SetBool("IsMainPlayer", false);
            m_Animator.SetBool("IsHaveScore", false);
            m_Animator.SetBool("IsNarrow", false);
            m_Animator.SetBool("IsEnd", false);
            m_Animator.SetInteger("Seat", -1);
            m_Animator.Play("Idle");
            m_WaitToNarrow.Kill();
            m_WaitToNarrow = null;

            IsMainPlayer = false;
            IsHaveScore = false;
            IsWinHandedByOther = false;
            m_Scrolling = false;
            m_IsFinal = false;
            m_IsGivePlayerCoin = false;
            m_CurrentCoin = 0;
            m_TargetCoin = 0;
            m_FinalCoin = 0;

            m_UpdateDataList.Clear();
            m_DieFishIdList.Clear();

            GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        }

        public void Show(int SeatID, int LangID, string AudioName, float NarrowDelayTime)
        {
            // Set before Init, because Init reads it to choose the sprite.
            m_LangID = LangID;
            this.Init();
            m_SeatID = SeatID;
            m_IsGivePlayerCoin = false;
            this.m_Animator.SetBool("IsMainPlayer", IsMainPlayer);
            this.m_Animator.SetBool("IsHaveScore", false);
            this.m_Animator.SetInteger("Seat", SeatID);

            if (m_MoneyFont != null && m_OtherFont != null)
                m_MoneyText.font = IsMainPlayer ? m_MoneyFont : m_OtherFont;

            // Each axis is flipped according to the seat's side relative to the local player. For
            // example, with the local seat 0 and SeatID 3, both factors are -1, so an original
            // (100, 50, 0) becomes (-100, -60, 0); downward flips get an extra 10 units.
            if (m_AddMoneyPos != null)
            {
                Vector2 _Transpose = Vector2.one;
                if (ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat() >= 2)
                {
                    _Transpose.x = SeatID == 0 || SeatID == 2 ? -1 : 1;
                    _Transpose.y = SeatID == 0 || SeatID == 1 ? -1 : 1;
                }
                else
                {
                    _Transpose.x = SeatID == 1 || SeatID == 3 ? -1 : 1;
                    _Transpose.y = SeatID == 2 || SeatID == 3 ? -1 : 1;
                }

                m_AddMoneyPos.transform.localPosition = new Vector3(m_OriginalAddMoney.x * _Transpose.x, m_OriginalAddMoney.y * _Transpose.y + (_Transpose.y < 0 ? -10 : 0), m_OriginalAddMoney.z);
            }
            if (!string.IsNullOrEmpty(AudioName) && AudioManager.Instance != null)
            {
                // Full volume for the local player's own board, 0.4 for other seats.
                AudioManager.Instance.PlaySound(AudioName, false, m_SeatID == ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat() ? 1.0f : 0.4f);
            }

            // Any earlier delay is killed first so a repeated Show can't narrow on an old
            // schedule. The board narrows NarrowDelayTime + 1 seconds later, independent of time
            // scale.
            m_WaitToNarrow.Kill();
            m_WaitToNarrow = DOVirtual.DelayedCall(NarrowDelayTime + 1, () =>
            {
                m_Animator.SetBool("IsNarrow", true);
            }, true).SetId<Tween>(m_WaitToNarrowKey);
        }

        /// <summary>
        /// This does nothing while a scroll tween reference is held; WaitToHide and Kill clear it
        /// first. With animation, only IsEnd is set, and HideFinished follows from the animation
        /// end event registered in Init.
        /// </summary>
        public void Hide(bool IsAnimation = true)
        {
            if (m_ScrollingTween != null)
                return;

            if (!IsAnimation)
            {
                this.HideFinished();
                return;
            }
            this.m_Animator.SetBool("IsEnd", true);
        }

        /// <summary>
        /// Drops the scroll tween so Hide isn't blocked, then hides at once without animation.
        /// </summary>
        public void Kill(bool IsAnimation = false)
        {
            DOTween.Kill(m_ScrollingTween);
            m_ScrollingTween = null;
            Hide(false);
        }

        private void HideFinished()
        {
            ValriZo.Global.DebugLog("[Player Declared Board]" + gameObject.name + " Hide Finished! ");
            // For the local player, this brings back the auto-shoot control that OnSmallizeStart
            // hid, with the current auto-shoot state.
            if (IsMainPlayer)
                PlayerUIManager.Instance.GetPlayerUICtrl(SeatID).SetHideAuto(false, WeaponManager.Instance.IsAutoShoot);
            // The flag makes the payout happen once per showing. A win handed over by another
            // board is not paid here, but the flag is still set.
            if (PlayerUIManager.Instance != null && !m_IsGivePlayerCoin)
            {
                if (m_FinalCoin > 0 && !IsWinHandedByOther)
                    PlayerUIManager.Instance.DoDelayHUDCoin(m_FinalCoin, m_SeatID, 0.5f);
                m_IsGivePlayerCoin = true;
            }
            if (m_HideTween != null && DOTween.IsTweening(m_HideTween))
                DOTween.Kill(m_HideTween);

            if (Event_HideFinished != null)
                this.Event_HideFinished(this);
            else
                gameObject.SetActive(false);

            // Reset comes last because it zeroes m_FinalCoin and the flags read above.
            this.Reset();
        }

        public void SetMoneyText(double Target, double UpdateVal, bool IsScrolling = false, float ScrollingTime = 3f, bool IsEnd = true)
        {
            if (m_MoneyText == null)
                return;

            // Scrolling tweens toward Target; otherwise the text jumps to Target at once.
            if (IsScrolling)
                ScrollingMoney(Target, UpdateVal, ScrollingTime, IsEnd);
            else
                UpdateMoney(Target);
        }

        /// <summary>
        /// 顯示金額 / 閃爍時間（秒）
        /// </summary>
        public void ShowMoneyText(double Current, double WinMoney, int TotalOdds, bool IsScrolling = false, float ScrollingDelay = 0)
        {
            m_CurrentCoin = Current;
            m_TargetCoin = WinMoney;
            m_TotalOdds = TotalOdds;
            m_Scrolling = IsScrolling;
            IsHaveScore = true;
            ValriZo.Global.DebugLog(">>>ShowMoneyText: m_CurrentCoin = " + m_CurrentCoin + " | m_TargetCoin = " + m_TargetCoin + " | m_TotalOdds = " + m_TotalOdds + " | m_Scrolling = " + m_Scrolling + " | ScrollingDelay  = " + ScrollingDelay);

            // A positive win shows the current amount, after ScrollingDelay seconds if one is
            // given. A win of zero or less only schedules the hide.
            if (WinMoney > 0)
            {
                if (ScrollingDelay > 0)
                {
                    // The earlier pending delay is paused, not killed, before its reference is
                    // replaced, so only the new delay shows the money.
                    if (m_WaitToShowMoney != null && DOTween.IsTweening(m_WaitToShowMoney))
                        DOTween.Pause(m_WaitToShowMoney);
                    m_WaitToShowMoney = DOVirtual.DelayedCall(ScrollingDelay, SetShowMoneyAndScrolling, true);
                }
                else
                    SetShowMoneyAndScrolling();
            }
            else
            {
                WaitToHide();
            }
        }

        public void SetDeclaredBoardFinalCoin(double WinMoney, int TotalOdds, double StartMoney = 0)
        {
            // Once updates have started scrolling, the shown amount is kept rather than reset to
            // StartMoney.
            if (!m_Scrolling)
                m_CurrentCoin = StartMoney;
            m_FinalCoin = WinMoney;
            m_TotalOdds = TotalOdds;
            m_IsFinal = true;
            // The board hides when there is no win, or when the display has already reached it;
            // for example, current = target = final = 500 leads straight to WaitToHide.
            if (WinMoney <= 0 || (m_CurrentCoin == m_FinalCoin && m_TargetCoin == m_FinalCoin))
                WaitToHide();
        }

        /// <summary>
        /// 每檔案更新金額 / 閃爍時間（秒）
        /// </summary>
        public void UpdateMoneyText(double UpdateWin, float ScrollTime = 0.5f, bool IsEnd = false)
        {
            // Non-positive amounts are ignored, so the target only grows.
            if (UpdateWin <= 0)
                return;

            // For example, a target of 300 plus an update of 200 scrolls the display from its
            // current value toward 500.
            m_TargetCoin += UpdateWin;

            if (m_TargetCoin > 0)
                SetMoneyText(m_TargetCoin, UpdateWin, true, ScrollTime, IsEnd);
            else
                WaitToHide();

            // Set after the scroll so a later SetDeclaredBoardFinalCoin keeps the amount already
            // shown.
            m_Scrolling = true;
        }

        public void AddUpdateMoneyToList(double money, int FishID, float DelayTime = 0f, float ScrollTime = 0.5f, bool IsSmaillFish = false)
        {
            // FishID 0 skips the registration check; AddRestOfFinalCoin uses it for amounts not
            // tied to a fish.
            if (m_DieFishIdList.IndexOf(FishID) == -1 && FishID != 0)
                return;

            // The first queued amount on a board that is not yet scrolling puts the current amount
            // on screen and switches the animator to its score state.
            if (m_UpdateDataList.Count == 0 && !m_Scrolling)
            {
                IsHaveScore = true;
                SetShowMoneyAndScrolling();
            }

            // Small-fish amounts are merged with a queued small-fish entry whose remaining delay
            // is within 0.1 s of this one. For example, 30 with 1.0 s left and a new 20 at 1.05 s
            // become one entry of 50 at 1.0 s.
            bool IsHasData = false;
            for (int i = 0; i < m_UpdateDataList.Count; i++)
            {
                if (IsSmaillFish && m_UpdateDataList[i].DataIsSmallFiah && Mathf.Abs(m_UpdateDataList[i].UpdateDelayTime - DelayTime) < 0.1f)
                {
                    m_UpdateDataList[i].UpdateMoney += money;
                    IsHasData = true;
                    break;
                }
            }

            if (!IsHasData)
            {
                DeclaredBoardUpdateData temp = new DeclaredBoardUpdateData(money, DelayTime, ScrollTime, IsSmaillFish);
                m_UpdateDataList.Add(temp);
            }
        }

        /// <summary>
        /// Duplicates are not checked; a repeated ID only makes IndexOf find it again.
        /// </summary>
        public void AddDieFishIDToList(int DieFishID)
        {
            m_DieFishIdList.Add(DieFishID);
        }

        /// <summary>Whether the board counts this fish (one added by AddDieFishIDToList).</summary>
        public bool HoldsDieFish(int DieFishID)
        {
            return m_DieFishIdList.IndexOf(DieFishID) != -1;
        }

        /// <summary>
        /// The part of the final coin that no update brings (a skill's own share, not a fish's) is counted after the
        /// updates given, DelayTime seconds on.
        /// </summary>
        public void AddRestOfFinalCoin(float DelayTime)
        {
            // The rest is the final coin minus what has been counted and what is queued. For
            // example, final 1000, target 600 and queued 250 leave 150, which is queued under fish
            // 0; a rest of 0 or less adds nothing.
            double rest = m_FinalCoin - m_TargetCoin;
            foreach (DeclaredBoardUpdateData data in m_UpdateDataList)
                rest -= data.UpdateMoney;
            if (rest > 0)
                AddUpdateMoneyToList(rest, 0, DelayTime);
        }

        private void SetShowMoneyAndScrolling()
        {
            // Puts the current amount on screen without scrolling.
            SetMoneyText(m_CurrentCoin, 0d, false,3f,true);
            // Other seats' boards snap to their anchor right away; the local player's board moves
            // when the animation event calls OnSmallizeStart.
            if(!IsMainPlayer)
                OnSmallizeStart();
            this.m_Animator.SetBool("IsHaveScore", IsHaveScore);
        }

        private void ScrollingMoney(double _val, double _updateval, float ScrollingTime = 3f, bool IsEnd = true)
        {
            // Any running scroll is paused before a new tween takes over the reference.
            if (m_ScrollingTween != null)
                DOTween.Pause(m_ScrollingTween);

            // A target of 0 ends the showing: the scroll is dropped and the hide is scheduled.
            if (_val == 0)
            {
                DOTween.Kill(m_ScrollingTween);
                m_ScrollingTween = null;
                WaitToHide();
                return;
            }
            // The tier stays 1 except on the local player's final scroll. For example, odds of 200
            // give tier 3, which plays "25_bonus_result3" and later hides after
            // m_WaitCloseTimeList[2]; odds below 0 keep tier 1.
            int _AudioId = 1;
            if (IsMainPlayer && IsEnd)
            {
                if ((m_TotalOdds >= 0 & m_TotalOdds <= 60))
                    _AudioId = 1;
                else if (m_TotalOdds >= 61 & m_TotalOdds <= 150)
                    _AudioId = 2;
                else if (m_TotalOdds >= 151 & m_TotalOdds <= 250)
                    _AudioId = 3;
                else if (m_TotalOdds >= 251)
                    _AudioId = 4;

                AudioManager.Instance.PlayOneShot("25_bonus_result" + _AudioId, 1f);

            }

            // Tweens from the shown amount to _val, with UpdateMoney writing each step; only a
            // scroll marked IsEnd schedules the hide when it completes.
            m_ScrollingTween = DOTween.To(() => { return m_CurrentCoin; }, UpdateMoney, _val, ScrollingTime)
                .OnComplete(() =>
                {
                    if (IsEnd)
                    {
                        WaitToHide(m_WaitCloseTimeList[(_AudioId - 1)]);
                    }
                });

            // With no scroll time, the pop and the add-money effect happen now. Otherwise they
            // wait ScrollingTime seconds, and a new delay is made only when none is pending, so
            // overlapping scrolls share the first delay and its captured _updateval.
            if (ScrollingTime == 0)
            {
                this.onScrollCompleted();
                // JumpMoney only spawns when the last argument is true, so scrolls of one second
                // or longer show no floating amount.
                this.JumpMoney(_updateval, !(SeatID == ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat()), ScrollingTime < 1f);
            }
            else
            {
                if (m_DelayJumpMoney == null)
                    m_DelayJumpMoney = DOVirtual.DelayedCall(ScrollingTime, onScrollCompleted, true)
                    .OnComplete(() =>
                    {
                        this.JumpMoney(_updateval, !(SeatID == ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat()), ScrollingTime < 1f);
                        m_DelayJumpMoney = null;
                    });
            }
        }

        /// <summary>
        /// Shows the current amount, shrunk to 0.8 above 11 characters: "100,000,000" has 11 and
        /// stays at 1.0, while "1,000,000,000" has 13. It then pops the scale up by 0.4 for 0.01 s
        /// and eases back over 0.25 s; m_JumpMoney blocks a second pop until the first ends.
        /// </summary>
        public void onScrollCompleted()
        {
            m_MoneyText.text = m_CurrentCoin.ToString("N0");

            float LocalScale = m_MoneyText.text.Length > 11 ? 0.8f : 1.0f;
            if (m_JumpMoney != null)
                return;
            m_JumpMoney = m_MoneyText.transform.DOScale(LocalScale + 0.4f, 0.01f).OnComplete(() =>
           {
               m_MoneyText.transform.DOScale(LocalScale, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
           {
               m_JumpMoney = null;
           });
           });
        }


        public void JumpMoney(double Money, bool IsOther, bool IsFeature = true)
        {
            if (!IsFeature)
                return;
            // The effect is parented under the add-money anchor; a negative local y, as flipped in
            // Show, tells it the anchor sits below the board.
            SourceManager.Instance.SpawnEffect("AddMoneyText", Vector3.zero, transform.rotation
                , delegate (GameObject obj)
                {
                    GameObject _Effects = obj;

                    _Effects.GetComponent<AddMoneyText>().init(Money, m_AddMoneyPos.position, m_AddMoneyPos.transform.localPosition.y < 0, IsOther, IsFeature);
                }, m_AddMoneyPos);
        }

        /// <summary>
        /// This is the scroll tween's setter as well as the direct update, so m_CurrentCoin always
        /// tracks the text and the next tween starts from what is shown.
        /// </summary>
        public void UpdateMoney(double Money)
        {
            m_MoneyText.text = Money.ToString("N0");
            Vector3 _Scale = m_MoneyText.text.Length > 11 ? new Vector3(0.8f, 0.8f) : new Vector3(1f, 1f);
            m_MoneyText.transform.localScale = _Scale;
            m_CurrentCoin = Money;
        }

        void WaitToHide(float Delay = 1.5f)
        {
            // m_HideTween is overwritten without killing the previous delay. When the delay ends,
            // the scroll reference is cleared before Hide, because Hide does nothing while that
            // reference is set.
            m_HideTween = DOVirtual.DelayedCall(Delay, () =>
            {
                if (m_ScrollingTween != null)
                    DOTween.Kill(m_ScrollingTween);
                m_ScrollingTween = null;
                Hide();
            }, true);
        }

        /// <summary>
        /// Copies the anchors of the seat's special declared anchor and moves the board to that
        /// anchor's world position: over 0.2 s for the local player, whose auto-shoot control is
        /// hidden meanwhile, and at once for other seats.
        /// </summary>
        public void OnSmallizeStart()
        {
            GameObject _SpecialDeclaredAnchor = PlayerUIManager.Instance.GetPlayerUICtrl(SeatID).SpecialDeclaredAnchor;
            RectTransform _SpecialDeclaredRectT = _SpecialDeclaredAnchor.GetComponent<RectTransform>();

            Vector3 _LocalPosition = _SpecialDeclaredAnchor.transform.position;   //座標

            GetComponent<RectTransform>().anchorMax = _SpecialDeclaredRectT.anchorMax;
            GetComponent<RectTransform>().anchorMin = _SpecialDeclaredRectT.anchorMin;

            if (IsMainPlayer)
            {
                PlayerUIManager.Instance.GetPlayerUICtrl(SeatID).SetHideAuto(true, false);
                transform.DOMove(_LocalPosition, 0.2f);        //座標

            }
            else
            {
                transform.position = _LocalPosition;
            }
        }

        public void OnStartCounter()
        {
        }

        /// <summary>
        /// Counts down the queued updates. An update is applied once its timer reaches zero and
        /// is then removed, and i is stepped back so the next entry isn't skipped.
        /// </summary>
        private void Update()
        {
            for (int i = 0; i < m_UpdateDataList.Count; i++)
            {
                if (m_UpdateDataList[i].UpdateDelayTime > 0)
                    m_UpdateDataList[i].UpdateDelayTime -= Time.deltaTime;
                if (m_UpdateDataList[i].UpdateDelayTime <= 0)
                {
                    m_UpdateDataList[i].UpdateDelayTime = 0;
                    // The last queued entry that brings the target exactly to the final coin is
                    // sent with IsEnd, which plays the tier sound and schedules the hide. For
                    // example, final 1000, target 850 and a single entry of 150 ends the count.
                    if (m_UpdateDataList.Count == 1 && m_FinalCoin == (m_TargetCoin + m_UpdateDataList[i].UpdateMoney))
                        UpdateMoneyText(m_UpdateDataList[i].UpdateMoney, m_UpdateDataList[i].UpdateScrollTime, true);
                    else
                        UpdateMoneyText(m_UpdateDataList[i].UpdateMoney, m_UpdateDataList[i].UpdateScrollTime);

                    m_UpdateDataList.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Mutable so that Update can count the delay down and merging can add money in place.
        /// </summary>
        public class DeclaredBoardUpdateData
        {
            public double UpdateMoney;
            public float UpdateDelayTime;
            public float UpdateScrollTime;
            public bool DataIsSmallFiah;

            public DeclaredBoardUpdateData(double Money = 0, float Delay = 0, float ScrollTime = 0.5f, bool IsSmallFiah = false)
            {
                this.UpdateMoney = Money;
                this.UpdateDelayTime = Delay;
                this.UpdateScrollTime = ScrollTime;
                this.DataIsSmallFiah = IsSmallFiah;
            }
        }
    }
}
