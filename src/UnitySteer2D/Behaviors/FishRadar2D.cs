using System;
using UnityEngine;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// A fish's radar: every DetectionInterval seconds it raises OnDetected for the fish's steering.
    /// </summary>
    public class FishRadar2D : MonoBehaviour
    {
        public float DetectionInterval = 0.5f;

        public event Action<FishRadar2D> OnDetected;

        private float m_NextDetection;

        private void Update()
        {
            if (Time.time < m_NextDetection)
                return;
            m_NextDetection = Time.time + DetectionInterval;
            OnDetected(this);
        }
    }
}
