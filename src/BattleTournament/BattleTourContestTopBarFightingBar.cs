/*
 * Animates a two-colour tug-of-war bar and a fireball marker from the share of two scores.
 * SetFightingBar sets a target ratio, and Update eases the current ratio toward it each frame
 * until the gap is within m_fMovingSensity, then snaps to it. FinishRound hides the fireball and,
 * when passed true, freezes the bar.
 */
using UnityEngine;

namespace BattleTournament
{
    [System.Serializable]
    public class FightingBar
    {
        public UISprite         m_BarSprite;
        public float            m_fTotalWidth;


        public void SetBarRatio(float _ratio)
        {
            // Truncates total × ratio + 2; with a total of 300 and a ratio of 0.25 the width is
            // 77, so even at ratio 0 the bar is 2 wide.
            m_BarSprite.width = (int)(m_fTotalWidth * _ratio + 2f);
        }

    }

    public class BattleTourContestTopBarFightingBar : MonoBehaviour
    {
        public FightingBar      m_YFightingBar;
        public FightingBar      m_RFightingBar;
        public Transform        m_FireBallTrans;

        [Header("Parameter Settings")]
        public float            m_fDuration;
        public float            m_fMinPos, m_fMaxPos;
        public float            m_fMovingSpeed = 0.02f;
        public float            m_fMovingSensity;
        public float            m_fFireSoundSensity;
        public bool             m_isPlayFireSound;
        private float           m_fCurrentRatio, m_fTargetRatio;
        private bool            m_isCounting;
        private float           m_fCurTime;

        private bool            m_bIsFinishRound;

        // Use this for initialization
        void Start()
        {
            // Starts at an even split. The target of 0 has no effect until SetFightingBar turns
            // counting on.
            m_fCurrentRatio = 0.5f;
            m_fTargetRatio = 0f;

            m_isPlayFireSound = false;

            m_bIsFinishRound = false;

            // At 0.5 both bars get the same width.
            m_YFightingBar.SetBarRatio(1.0f - m_fCurrentRatio);
            m_RFightingBar.SetBarRatio(m_fCurrentRatio);

            SetFireBallPosition(1.0f - m_fCurrentRatio);
            SetFireVisible(false);
        }

        // Update is called once per frame
        public void Update()
        {
            if (!m_bIsFinishRound)
            {
                FightingBarMovingByScore();
            }
        }

        /// <summary>
        /// Lerps from m_fCurrentRatio to the target over m_fDuration seconds. m_fCurrentRatio
        /// changes only at the end, so the start point stays fixed during the move.
        /// </summary>
        private void FightingBarMovingByTime()
        {
            if (m_isCounting)
            {
                m_fCurTime+=Time.deltaTime;
                if (m_fCurTime / m_fDuration < 1)
                {
                    float _ratio = Mathf.Lerp(m_fCurrentRatio, m_fTargetRatio, m_fCurTime / m_fDuration);
                    m_YFightingBar.SetBarRatio(_ratio);
                    m_RFightingBar.SetBarRatio(1.0f - _ratio);
                    SetFireBallPosition(_ratio);
                }
                else
                {
                    m_fCurrentRatio = m_fTargetRatio;
                    m_YFightingBar.SetBarRatio(m_fCurrentRatio);
                    m_RFightingBar.SetBarRatio(1.0f - m_fCurrentRatio);
                    SetFireBallPosition(m_fCurrentRatio);
                    m_fCurTime = 0f;
                    m_isCounting = false;                    
                }
            }
        }

        /// <summary>
        /// Each frame closes the fraction m_fMovingSpeed of the remaining gap, so the motion
        /// depends on frame rate. From 0.5 toward 0.8 at 0.02, the next frame gives 0.506; once the
        /// gap is at most m_fMovingSensity, it snaps to the target and stops.
        /// </summary>
        private void FightingBarMovingByScore()
        {
            if (m_isCounting)
            {
                if (Mathf.Abs(m_fTargetRatio - m_fCurrentRatio) > m_fMovingSensity)
                {
                    float _movingSpeed = (m_fTargetRatio - m_fCurrentRatio) * m_fMovingSpeed;

                    m_fCurrentRatio += _movingSpeed;

                    m_YFightingBar.SetBarRatio(m_fCurrentRatio);
                    m_RFightingBar.SetBarRatio(1 - m_fCurrentRatio);
                    SetFireBallPosition(m_fCurrentRatio);
                }
                else
                {
                    m_fCurrentRatio = m_fTargetRatio;
                    m_YFightingBar.SetBarRatio(m_fCurrentRatio);
                    m_RFightingBar.SetBarRatio(1 - m_fCurrentRatio);
                    SetFireBallPosition(m_fCurrentRatio);
                    m_isCounting = false;
                }
            }
        }

        /// <summary>
        /// The target is the first score's share of the sum: 300 against 100 gives 0.75. A zero sum
        /// returns before the division, leaving the bar unchanged.
        /// </summary>
        public void SetFightingBar(float _redScore, float _yellowScore)
        {            
            float _sum = _redScore + _yellowScore;
            if (_sum == 0)
            {
                return;
            }

            m_isCounting = true;
            m_isPlayFireSound = true;
            m_fTargetRatio = _redScore / _sum;
        }

        /// <summary>
        /// Maps ratio 0 to m_fMinPos and ratio 1 to m_fMaxPos along x. Each move shows the fireball
        /// again, even after FinishRound(false) has hidden it.
        /// </summary>
        public void SetFireBallPosition(float _ratio)
        {            
            SetFireVisible(true);

            Vector3 _targetPosition = m_FireBallTrans.localPosition;
            _targetPosition.x = m_fMinPos + (m_fMaxPos - m_fMinPos) * _ratio;
            m_FireBallTrans.localPosition = _targetPosition;
        }

        private void SetFireVisible(bool isVisible)
        {
            m_FireBallTrans.gameObject.SetActive(isVisible);
        }

        public void FinishRound(bool isFinish)
        {
            SetFireVisible(false);
            // Only true stops Update from moving the bar; the fireball is hidden either way.
            m_bIsFinishRound = isFinish;
        }
    }
}
