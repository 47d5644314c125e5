/*
 * Slides the object left from where it started while m_Play is set, wrapping every Size units so a
 * repeating background scrolls endlessly. The offset comes from Time.time, so after Stop and Play
 * it jumps to the current-time position instead of resuming. For example, ScrollSpeed 2 and Size
 * 10 at time 6 give an offset of 2.
 */
using UnityEngine;

namespace OceanTreasure
{
    public class BGScroller : MonoBehaviour
    {
        public float ScrollSpeed;
        public float Size;
        public bool m_Play = false;
        private Vector3 m_StartPosition;

        void Start()
        {
            m_StartPosition = transform.position;
        }

        void Update()
        {
            if (m_Play)
            {
                float newPosition = Mathf.Repeat(Time.time * ScrollSpeed, Size);
                transform.position = m_StartPosition + Vector3.left * newPosition;
            }
        }
        public void Stop()
        {
            m_Play = false;
        }
        public void Play()
        {
            m_Play = true;
        }
    }
}
