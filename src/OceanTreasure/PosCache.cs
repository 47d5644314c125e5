using UnityEngine;

namespace OceanTreasure
{
    public class PosCache : MonoBehaviour
    {
        private Vector3 m_Default;

        // Use this for initialization
        void Start()
        {
            m_Default = transform.localPosition;
        }

        // Update is called once per frame
        void Update()
        {
            // Any local z of 0 or more snaps back to the position captured in Start. Negative z is
            // left alone.
            if (transform.localPosition.z >= 0)
            {
                transform.localPosition = m_Default;
            }
        }
    }
}
