using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// A fish's radar: every DetectionInterval seconds it lists the other swimming fish within
    /// DetectionRadius (in ocean units, from the body's position) and raises OnDetected.
    /// </summary>
    public class FishRadar2D : MonoBehaviour
    {
        public float DetectionRadius = 300f;
        public float DetectionInterval = 0.5f;

        public event Action<FishRadar2D> OnDetected;

        private readonly List<Fish2D> m_Detected = new List<Fish2D>();
        public List<Fish2D> Detected { get { return m_Detected; } }

        private Fish2D m_Fish;
        private float m_NextDetection;

        private void Awake()
        {
            m_Fish = GetComponent<Fish2D>();
        }

        private void Update()
        {
            if (Time.time < m_NextDetection)
                return;
            m_NextDetection = Time.time + DetectionInterval;
            Detect();
        }

        private void Detect()
        {
            m_Detected.Clear();
            FishMaintainer maintainer = FishMaintainer.Instance;
            if (m_Fish == null || m_Fish.craft == null || maintainer == null)
                return;

            float sqrRadius = DetectionRadius * DetectionRadius;
            for (int i = 0; i < maintainer.FishList.Count; ++i)
            {
                Fish2D other = maintainer.FishList[i];
                if (other == null || other == m_Fish || other.craft == null || other.state != Fish2D.enumFishState.enumFishMoving)
                    continue;
                if ((other.craft.vPosition - m_Fish.craft.vPosition).sqrMagnitude <= sqrRadius)
                    m_Detected.Add(other);
            }

            if (OnDetected != null)
                OnDetected(this);
        }
    }
}
