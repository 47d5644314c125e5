/*
 * Counts a displayed number up toward a target. Setting TargetNum recomputes a per-second rate,
 * and each Update adds that frame's share of the rate, rounded up to a whole step, to the current
 * value. Each change is reported through a numeric event and a string event. The rate is the
 * remaining gap spread over Duration seconds, but never below Gap per second.
 */
using UnityEngine;

namespace OceanTreasure
{
    public class ScrollingNumber : MonoBehaviour
    {
        public double TargetNum
        {
            set
            {
                m_TargetNum = value;
                RecountDelta();
            }
        }

      
        public int Gap = 100;
        public float Duration = 3f;

        public DoubleUnityEvent m_UpdateNumberEvent;//触发更新时间
        public StringUnityEvent m_UpdateStringEvent;


        private double m_TargetNum;
        private float m_Delta;

        [SerializeField]
        private double m_Current;


        void Update()
        {
            float FrameDelta = Time.deltaTime * m_Delta;
            // Rounding up adds at least 1 per frame while the rate is positive; for example, a
            // rate of 100 at a deltaTime of 0.016 gives 1.6, so 2 is added.
            int UpGap = Mathf.CeilToInt(FrameDelta);

            double Currenttmp = m_Current + UpGap;
            // A target below the current value always produces a Currenttmp above the target, so
            // counting down happens in one jump.
            if (Currenttmp > m_TargetNum || Currenttmp < 0)
            {
                Currenttmp = m_TargetNum ;
            }
            if (Currenttmp !=m_Current)
            {
                m_Current =Currenttmp;
                TriggerUpdate();
            }

        }

        /// <summary>
        /// 設定delta增加量
        /// </summary>
        private void RecountDelta()
        {
            // For example, current 0, target 1000 and Duration 3 give 333.3 per second, while
            // target 150 gives 50, which is raised to the default Gap floor of 100.
            double Gap = m_TargetNum - m_Current;
            m_Delta = (float)Gap / Duration;
            if (m_Delta < this.Gap )
            {
                m_Delta = this.Gap;
            }
        }

        /// <summary>
        /// 觸發更新數字事件
        /// </summary>
        private void TriggerUpdate()
        {
            if (m_UpdateNumberEvent != null)
            {
                m_UpdateNumberEvent.Invoke(m_Current);
            }

            if (m_UpdateStringEvent != null)
            {
                m_UpdateStringEvent.Invoke(m_Current.ToString());
            }
        }
        /// <summary>
        /// Only the value is reset: no event fires, and the rate is not recomputed until TargetNum
        /// is set again.
        /// </summary>
        public void resetCurrent()
        {
            m_Current = 0;
        }
    }
}
