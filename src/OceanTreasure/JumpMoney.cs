/*
 * Shows a floating win amount that counts up in one to three stages, plays matching stage sounds,
 * and then returns itself to the pool. Init resets the text and picks fonts and scale by whether
 * the seat is the main player's. It sets the stage count by comparing the odds against the two
 * global double-fish thresholds. It then starts three coroutines that run side by side:
 * ScrollMoney tweens the number, PlayScrollMoneyAudio plays the stage sounds, and CancelSelf
 * despawns the object after the stay time and releases its pull-back slot.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace OceanTreasure
{
    public class JumpMoney : MonoBehaviour
    {
        /// <summary>
        /// Callback signature that carries the pull-back slot index.
        /// </summary>
        public delegate void OnJumpMoneyEnd(int PullBackPosIndex);

        [SerializeField] private Font m_myFont;

        [SerializeField] private Font m_otherFont;

        [SerializeField] private Font m_featureFont;

        public Text m_MoneyText; //跳動中的金額

        private int m_GateMonet = 10;

        /// <summary>
        /// Value driven by the DOTween tween and shown by SetValue; Init resets it to 0, so each
        /// reuse counts up from zero.
        /// </summary>
        private double m_CurrentMoney;

        private double m_win;

        private int m_count; //跳動倍數

        /// <summary>
        /// Amount for a single multiple, used to turn a threshold multiplier into an intermediate
        /// stage amount.
        /// </summary>
        private double m_bet;

        // 跳動計算的金額
        private double m_JumpMoney;
        private int m_seat;

        public OnJumpMoneyEnd OnJumpMoneyEndEvent;
        /// <summary>
        /// Index into ShowAwardsManager's pull-back list; CancelSelf decrements that entry once,
        /// and -1 means there is nothing to release.
        /// </summary>
        private int m_PullBackPosIndex;

        public void Init(double win, int odds, Vector3 pos, int seat, float stayTime, int pullbackPos,
            bool isDoubleFish = true, bool isFeature = false)
        {
            m_CurrentMoney = 0;
            m_MoneyText.text = "0";
            m_MoneyText.enabled = true;
            m_win = win;
            m_seat = seat;
            m_PullBackPosIndex = pullbackPos;

            // Odds above the second threshold give 3 stages, and odds above the first give 2; odds
            // equal to a threshold fall to the lower count. Without the double-fish flag there is
            // always a single stage.
            if (isDoubleFish)
            {
                if (odds > ValriZo.Global.Instance.DOUBLE_FISH_RANGE[1])
                {
                    m_count = 3;
                }
                else if (odds > ValriZo.Global.Instance.DOUBLE_FISH_RANGE[0])
                {
                    m_count = 2;
                }
                else
                {
                    m_count = 1;
                }
            }
            else
            {
                m_count = 1;
            }

            transform.position = pos;

            // Example: a win of 3000 at odds 300 gives 10 per multiple.
            m_bet = m_win / odds; // 一倍是多少

            // Other players' amounts use their own font and are drawn at 90% of the current scale.
            // The main player's amounts use the feature font or the normal font.
            if (m_seat != ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat())
            {
                m_MoneyText.font = m_otherFont;
                transform.localScale *= 0.9f;
            }
            else
            {
                if (isFeature)
                {
                    m_MoneyText.font = m_featureFont;
                }
                else
                {
                    m_MoneyText.font = m_myFont;
                }
            }

            StartCoroutine(ScrollMoney());
            StartCoroutine(PlayScrollMoneyAudio());

            // Three-stage wins get an extra one-second hidden period in CancelSelf before
            // despawning.
            StartCoroutine(CancelSelf(stayTime, m_count == 3));
        }

        /// <summary>
        /// Each stage tweens the shown value from where it is to the stage target over 1.45 s and
        /// then pauses 0.365 s. Intermediate targets are threshold × m_bet, and the last stage
        /// always lands exactly on m_win. Example: if the thresholds were [50, 100] with a bet of
        /// 10 and a win of 1500 in 3 stages, the targets would be 500, 1000 and 1500.
        /// </summary>
        private IEnumerator ScrollMoney()
        {
            m_JumpMoney = 0;

            for (int i = 0; i < m_count; i++)
            {
                if (i + 1 == m_count)
                {
                    m_JumpMoney = m_win;
                }
                else
                {
                    m_JumpMoney = ValriZo.Global.Instance.DOUBLE_FISH_RANGE[i] * m_bet;
                }

                //m_CurrentMoney為DOTween動態改變的值
                yield return DOTween.To(() => m_CurrentMoney, x => m_CurrentMoney = x, m_JumpMoney, 1.45f)
                    .OnUpdate(SetValue).OnComplete(onCompleted).WaitForCompletion();

                yield return new WaitForSeconds(
                    0.365f);
            }
        }

        /// <summary>
        /// Runs in parallel with ScrollMoney and plays a jump sound and a node sound per stage,
        /// using separate sound sets for the main player and others. On the last stage it waits for
        /// the jump sound's length. For the main player's third stage it adds one more cue and a
        /// one-second wait, then plays the end sound. Each stage then waits 1.6 s. No sound plays
        /// if AudioManager has no instance.
        /// </summary>
        private IEnumerator PlayScrollMoneyAudio()
        {
            var GameSystem = ValriZo.GameClient.Instance.getGameSystem();

            for (int i = 0; i < m_count; i++)
            {
                string jumpSoundName = string.Empty;
                string nodeSoundName = string.Empty;

                if (AudioManager.Instance != null)
                {
                    if (GameSystem.getMainPlayerSeat() != m_seat)
                    {
                        // The stage number selects the a, b or c variant of each sound.
                        if (i + 1 == 1)
                        {
                            jumpSoundName = "enemy count_a_other";
                            nodeSoundName = "enemy count1_a_other";
                        }
                        else if (i + 1 == 2)
                        {
                            jumpSoundName = "enemy count_b_other";
                            nodeSoundName = "enemy count1_b_other";
                        }
                        else if (i + 1 == 3)
                        {
                            jumpSoundName = "enemy count_c_other";
                            nodeSoundName = "enemy count1_c_other";
                        }
                    }
                    else
                    {
                        if (i + 1 == 1)
                        {
                            jumpSoundName = "28_whale_count_a";
                            nodeSoundName = "29_whale_count1_a~1";
                        }
                        else if (i + 1 == 2)
                        {
                            jumpSoundName = "28_whale_count_b~1";
                            nodeSoundName = "29_whale_count1_b~1";
                        }
                        else if (i + 1 == 3)
                        {
                            jumpSoundName = "28_whale_count_c";
                            nodeSoundName = "29_whale_count1_c";
                        }
                    }

                    AudioManager.Instance.PlayOneShot(jumpSoundName, 1.0f);
                    AudioManager.Instance.PlayOneShot(nodeSoundName, 1.0f);

                    if (i + 1 == m_count)
                    {
                        var DelayTime = AudioManager.Instance.GetSoundLength(jumpSoundName);

                        yield return new WaitForSeconds(DelayTime);

                        if (i == 2)
                        {
                            if (GameSystem.getMainPlayerSeat() == m_seat)
                            {
                                nodeSoundName = "29_whale_count1_f";
                                AudioManager.Instance.PlayOneShot(nodeSoundName, 1.0f);

                                yield return new WaitForSeconds(1.0f);
                            }
                        }

                        jumpSoundName = GameSystem.getMainPlayerSeat() != m_seat
                            ? "30_whale_countend_other"
                            : "30_whale_countend";
                        AudioManager.Instance.PlayOneShot(jumpSoundName, 1.0f);
                    }

                    yield return new WaitForSeconds(1.6f);
                }
            }
        }

        public void SetValue()
        {
            // The "##,###" format groups thousands and drops decimals, and a value of 0 formats to
            // an empty string.
            m_MoneyText.text = m_CurrentMoney.ToString("##,###");
        }

        /// <summary>
        /// Runs at the end of each stage tween. It writes the exact stage target, then pops the
        /// scale up to 1.1 and shrinks it to 0.7.
        /// </summary>
        public void onCompleted()
        {
            m_MoneyText.text = m_JumpMoney.ToString("##,###");
            transform.DOScale(1.1f, 0.01f).OnComplete(() => { transform.DOScale(0.7f, 0.25f).SetEase(Ease.Linear); });
        }

        /// <summary>
        /// Waits out the stay time, then hides the text for one more second on three-stage wins
        /// before handing the object back to SourceManager. It decrements the pull-back counter
        /// once and clears the index, so a second pass cannot decrement it again.
        /// </summary>
        private IEnumerator CancelSelf(float cancelTime, bool Is3Count = false)
        {
            yield return new WaitForSeconds(cancelTime);

            if (Is3Count)
            {
                m_MoneyText.enabled = false;
                yield return new WaitForSeconds(1.0f);
            }

            SourceManager.Instance.EffectDespawn(gameObject, false);

            if (m_PullBackPosIndex != -1)
            {
                ShowAwardsManager.Instance.m_PullBackFishPosList[m_PullBackPosIndex]--;
                m_PullBackPosIndex = -1;
            }
        }
    }
}
