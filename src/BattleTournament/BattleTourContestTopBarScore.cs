/*
 * Counts a score label from its last settled value to a new target over m_Duration seconds, with
 * thousands separators, and fires particles and a sound once at the start of each count. The label
 * shows "-" from Start until SetInit sets "0".
 */
using UnityEngine;

namespace BattleTournament
{
    public class BattleTourContestTopBarScore : MonoBehaviour
    {
        enum Sound { OTHER_SCORE = 10 };

        public UILabel                  m_ScoreLabel;
        public ParticleSystem[]         m_AddScoreParticleAry;

        // Parameter
        [Header("Parameter Settings")]
        public float                    m_Duration;
        private float                   m_fCurrentNum, m_fTargetNum;
        private bool                    m_IsCounting, m_bIsOpponent;
        private float                   m_fCurTime;
        private bool m_isPlaySound;

        void Start()
        {
            m_bIsOpponent = false;
            m_isPlaySound = true;

            m_fCurrentNum = 0;
            m_fTargetNum = 0f;
            m_ScoreLabel.text = "-";
        }

        public void SetInit()
        {
            m_ScoreLabel.text = "0";
        }

        void Update()
        {
            if (m_IsCounting)
            {
                // m_fCurrentNum changes only when a count ends, and UpdateScore does not reset
                // m_fCurTime. A target changed mid-count therefore keeps the elapsed time and
                // interpolates from the last settled value.
                m_fCurTime += Time.deltaTime;
                if(m_fCurTime/m_Duration < 1)
                {

                    // Fx
                    if (m_isPlaySound)
                    {
                        foreach (ParticleSystem _particle in m_AddScoreParticleAry)
                        {
                            _particle.Clear();
                            _particle.Play();
                        }
                        BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.OTHER_SCORE);
                        m_isPlaySound = false;
                    }

                    // Count
                    int _num = (int)Mathf.Lerp(m_fCurrentNum, m_fTargetNum, m_fCurTime / m_Duration);
                    m_ScoreLabel.text = string.Format("{0:N0}", _num);
                }
                else
                {
                    m_fCurrentNum = m_fTargetNum;
                    m_ScoreLabel.text = string.Format("{0:N0}", m_fCurrentNum);
                    m_fCurTime = 0f;
                    m_IsCounting = false;
                }
            }
        }

        public void UpdateScore(float _targetScore, bool _isOpponent = false)
        {
            // A target equal to the last settled value starts nothing.
            if (_targetScore != m_fCurrentNum)
            {
                m_bIsOpponent = _isOpponent;

                m_IsCounting = true;
                m_isPlaySound = true;
                m_fTargetNum = _targetScore;
            }
        }

        public bool IsCountingFinish
        {
            // True only when no count is running and the settled value equals the target.
            get { return !m_IsCounting && m_fCurrentNum == m_fTargetNum; }
        }
    }
}
