/*
 * Shows a jackpot win and pays it out. Set resets the panel and counts the displayed amount up
 * from 0 to half the win. When that count ends, the collect button is enabled and a second count
 * runs to the full win. OnGetClick can cut the second count short before it sets the animator's
 * finish flag. OnDragonBoardFinished then credits the win, drops coins, raises
 * Event_CollectJackpot and despawns the panel. The two string tween ids are what let OnGetClick
 * find and stop the running count.
 */
using DG.Tweening;
using System;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace OceanTreasure
{
    public class JackpotWinner : MonoBehaviour
    {
        public Action Event_CollectJackpot;
        /// <summary>
        /// Seconds to wait before setting IsFinished when the click had to cut the count-up short,
        /// so the jump to the full amount stays visible first.
        /// </summary>
        private const float m_WaitForAnimationFishied = 2f;
        private const string m_WaitDelayKey = "WaitDelay";
        /// <summary>
        /// Id of the count-up tween; OnGetClick checks and kills tweens by this id.
        /// </summary>
        private string m_JpScrollingKey = "JPWinnerTween";
        private string m_JpDelayKey = "JPWinnerDelayTween";

        [SerializeField]
        private Text m_AwardText;

        [SerializeField]
        private ButtonTool m_GetButtonTool;

        [SerializeField]
        private GameObject m_CoinDownPrticle;

        private Animator m_Animator;
        private int m_SeatID;
        private int m_JPCoin;
        /// <summary>
        /// Each of the two count-up phases lasts this long, so an unskipped count takes about 16
        /// seconds.
        /// </summary>
        private float m_CountUpDuration = 8f;
        private int m_TargetWinValue;
        /// <summary>
        /// Tells OnCountUpComplete whether the half-way phase or the full phase has just ended.
        /// </summary>
        private bool m_IsFirstCountUpFinished;

        public void Set(int WinValue, int Seat)
        {
            if (m_Animator == null)
            {
                // The Animator is looked up on the first Set only and reused after that.
                m_Animator = gameObject.GetComponentInChildren<Animator>();
            }
            m_Animator.SetBool("IsFinished", false);
            m_Animator.SetBool("IsCountFinished", false);

            m_GetButtonTool.SetButtonDisable();

            m_CoinDownPrticle.SetActive(true);
            m_IsFirstCountUpFinished = false;
            m_SeatID = Seat;
            m_TargetWinValue = WinValue;
            // Resetting through TweenValue clears both the text and m_JPCoin, which the tween
            // reads as its start value; for WinValue 1001 the first phase then counts from 0 to
            // (int)500.5 = 500.
            TweenValue(0);
            ScrollingCoin((int)(WinValue * 0.5f));

            Vector3 ShakeStrength = new Vector3(40, 40, 0);
            Camera.main.DOShakePosition(1.2f, ShakeStrength, 22, 90, false).SetEase(Ease.InOutQuart).OnComplete(UnityExtensionMethods.ResetMainCameraPositionXY);

            AudioManager.Instance.PlaySound("Jackpot_BGM01");
            float delayTime = AudioManager.Instance.GetSoundLength("Jackpot_BGM01");
            // Second music track starts when the first has played its full length; the delayed
            // call runs on unscaled time.
            DOVirtual.DelayedCall(delayTime, () =>
            {
                AudioManager.Instance.PlayBGM("Jackpot_BGM02", 1, true);
            }, true).SetId(m_JpDelayKey);
        }

        public void OnGetClick()
        {
            bool working = false;
            if (DOTween.IsTweening(m_JpScrollingKey))
            {
                // The button is only enabled after the first phase ends, so a click lands in the
                // second count; the text then jumps straight to the full win.
                DOTween.Kill(m_JpScrollingKey, true);
                TweenValue(m_TargetWinValue);
                working = true;
            }
            // Disabled at once so a second click cannot trigger another finish.
            m_GetButtonTool.SetButtonDisable();
            if (working)
            {
                DOVirtual.DelayedCall(m_WaitForAnimationFishied, () =>
                {
                    m_Animator.SetBool("IsFinished", true);
                }, true).SetId(m_JpDelayKey);
            }
            else
            {
                m_Animator.SetBool("IsFinished", true);
            }
        }

        public void OnDragonBoardFinished()
        {
            AudioManager.Instance.SetTempSoundMute(false);
            AudioManager.Instance.SwitchBGM("09_bg1");
            m_CoinDownPrticle.SetActive(false);

            // Listeners are told about the collect half a second after the coins start dropping.
            ShowCoin(0.5f);
        }

        private void ShowCoin(float WaitTime)
        {
            ValriZo.GameSystem GameSystem = ValriZo.GameClient.Instance.getGameSystem();
            // Only the main player's seat gets the money added to the list and its HUD coin
            // update; the coin drop below plays for every seat.
            if (GameSystem.getMainPlayerSeat() == m_SeatID)
            {
                ValriZo.GameClient.Instance.getGameSystem().AddMoneyToList(m_TargetWinValue);
                PlayerUIManager.Instance.DoDelayHUDCoin(m_TargetWinValue, m_SeatID, DropItemManager.Instance.FlyTime);
            }
            DropItemManager.Instance.DropCoins(1000, m_TargetWinValue, 0, m_SeatID);
            DOVirtual.DelayedCall(WaitTime, () =>
            {
                OnCoinFlyFinished();
            }, true).SetId(m_WaitDelayKey);
        }

        public void OnCoinFlyFinished()
        {
            if (Event_CollectJackpot != null)
            {
                Event_CollectJackpot();
            }

            SourceManager.Instance.EffectDespawn(gameObject);
        }

        private void ScrollingCoin(int Money)
        {
            // The getter reads m_JPCoin, so the second phase continues from where the first
            // stopped: for a target of 1000 it runs 0→500, then 500→1000.
            DOTween.To(() => m_JPCoin, TweenValue, Money, m_CountUpDuration).SetId(m_JpScrollingKey).OnComplete(OnCountUpComplete);
        }

        private void OnCountUpComplete()
        {
            if (m_IsFirstCountUpFinished)
            {
                m_Animator.SetBool("IsCountFinished", true);
            }
            else
            {
                m_GetButtonTool.SetButtonEable();
                ScrollingCoin(m_TargetWinValue);
                m_IsFirstCountUpFinished = true;
            }
        }

        private void TweenValue(int _val)
        {
            // "N0" prints the amount with digit grouping and no decimals, e.g. 1234567 as
            // "1,234,567" under an English culture.
            m_AwardText.text = _val.ToString("N0");
            m_JPCoin = _val;
        }
    }
}
