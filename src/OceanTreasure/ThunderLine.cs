/*
 * Stretches a line sprite from one point to another by rotating it about z and scaling its height
 * to the distance. Init picks the target object and measures the sprite's height at scale 1.
 * PlayThunder computes the angle and scale. With tracing on, Update recomputes them every frame
 * from two followed objects and hides the line when either of them disappears.
 */
using UnityEngine;

namespace OceanTreasure{
    public class ThunderLine : MonoBehaviour
    {
        [SerializeField]
        GameObject m_ThunderLine;
        /// <summary>
        /// Sprite height in world units at scale 1; zero means Init measures it from the sprite.
        /// </summary>
        [SerializeField]
        float m_Lenth;
        [System.NonSerialized]
        public float RotateValue;
        public bool m_bTrace = false;
        public GameObject FromObj;
        public GameObject ToObj;

        void Awake()
        {
            Init();
        }

        void Update()
        {
            if (IsActive())
            {
                TraceThunder();
            }
        }

        void Init()
        {
            if (m_ThunderLine == null)
            {
                m_ThunderLine = this.gameObject;
            }

            if (m_Lenth == 0)
            {
                SpriteRenderer _Sprite = m_ThunderLine.GetComponent<SpriteRenderer>();
                if (_Sprite != null)
                {
                    if (_Sprite.sprite != null)
                    {
                        m_Lenth = _Sprite.sprite.bounds.size.y;
                    }
                    else
                    {
                        Debug.LogWarning("Thunder Line don't have deafault sprite!.");
                    }
                }
                else
                {
                    Debug.LogWarning("Thunder Line don't have SpriteRenderer.");
                }
            }
        }

        public void SetActive(bool IsActive)
        {
            if (m_ThunderLine)
                m_ThunderLine.SetActive(IsActive);
        }

        public bool IsActive()
        {
            if (m_ThunderLine)
            {
                return m_ThunderLine.activeInHierarchy;
            }
            return false;
        }

        /// <summary>
        /// Start to play thunder
        /// </summary>
        /// <param name="StartPos"> Start position</param>
        /// <param name="Target">Target position or a vector that can calculator the rotation and scale</param>
        public void PlayThunder(Vector3 StartPos, Vector3 Target)
        {
            Init();
            Vector2 Vector = new Vector2(Target.x - StartPos.x, Target.y - StartPos.y);
            // The angle is atan2(-dx, dy), so the sprite's local up points at the target: an
            // offset of (0,100) gives 0 degrees and (-100,0) gives 90. The components are floored
            // to integers for the angle only.
            RotateValue = Mathf.Atan2((int)Mathf.Floor(-1 * Vector.x), (int)Mathf.Floor(Vector.y)) * Mathf.Rad2Deg;
            float Distance = Mathf.Sqrt(Vector.x * Vector.x + Vector.y * Vector.y);
            // The height scale is the distance over the sprite length, e.g. 100 / 2 = 50.
            float Scale = Distance / m_Lenth;
            m_ThunderLine.transform.rotation = Quaternion.Euler(0, 0, RotateValue);
            m_ThunderLine.transform.localScale = new Vector3(1, Scale, 1);
        }

        /// <summary>
        /// Easy Play thunder follow the two object
        /// </summary>
        /// <param name="From">"From : Thunder start pos" that have transform object</param>
        /// <param name="To">"To : Thunder target pos" that have transform object</param>
        /// <param name="Trace">動態相連的雷射</param>
        public void PlayThunder(GameObject From,GameObject To,bool Trace)
        {
            FromObj = From;
            ToObj = To;
            // Tracing is forced on for one immediate draw and then set to Trace, so passing false
            // draws once without following.
            m_bTrace = true;
            TraceThunder();
            m_bTrace = Trace;
        }

        /// <summary>
        /// Play thunder from one object to the other where they stand now: it does not follow them.
        /// </summary>
        public void PlayThunder(GameObject From, GameObject To)
        {
            m_bTrace = false;
            PlayThunder(From.transform.position, To.transform.position);
        }

        void TraceThunder()
        {
            // Update also passes through this guard, so a line drawn by the Vector3 or two-object
            // overload stays where it was drawn.
            if (!m_bTrace) return;

            // A missing or inactive endpoint hides the line, and because Update checks IsActive,
            // tracing stops until the line is shown again.
            if (FromObj == null || !FromObj.activeInHierarchy)
            {
                SetActive(false);
                return;
            }

            if (ToObj == null || !ToObj.activeInHierarchy)
            {
                SetActive(false);
                return;
            }

            PlayThunder(FromObj.transform.position, ToObj.transform.position);
        }

    }
}
