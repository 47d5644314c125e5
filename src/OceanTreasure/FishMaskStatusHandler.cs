using UnityEngine;

namespace OceanTreasure
{
    /// <summary>
    /// The ice over a frozen fish: AddFrozen shows it for at least the given seconds (a longer freeze
    /// extends it), AddNewFrozen starts it over for the given seconds, RemoveFrozen takes it off. The
    /// fish's own pause is Fish2D's (SetFrozenState / RemoveFrozenState).
    /// </summary>
    public class FishMaskStatusHandler : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_FrozenMask;

        private float m_FrozenLeft;

        public void AddFrozen(float time)
        {
            m_FrozenLeft = Mathf.Max(m_FrozenLeft, time);
            ShowMask(true);
        }

        public void AddNewFrozen(float time)
        {
            m_FrozenLeft = time;
            ShowMask(true);
        }

        public void RemoveFrozen()
        {
            m_FrozenLeft = 0f;
            ShowMask(false);
        }

        private void Update()
        {
            if (m_FrozenLeft <= 0f)
                return;
            m_FrozenLeft -= Time.deltaTime;
            if (m_FrozenLeft <= 0f)
                RemoveFrozen();
        }

        private void ShowMask(bool show)
        {
            if (m_FrozenMask != null)
                m_FrozenMask.SetActive(show);
        }
    }
}
