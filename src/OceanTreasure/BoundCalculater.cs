/*
 * Keeps two screen-sized boxes in a singleton and answers containment and clamping queries against
 * the world box. The boxes are recalculated in Awake and after every scene load, through a
 * sceneLoaded subscription that OnDestroy removes. The world box is always 1920 by 1080 around the
 * main camera's position, while the UI box follows the camera's orthographic size and aspect.
 * Without a main camera, both boxes keep their previous values, which start at 1920 by 1080 around
 * the origin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OceanTreasure
{
    public class BoundCalculater : MonoBehaviour
    {
        #region Singleton
        private static BoundCalculater m_Instance = null;
        public static BoundCalculater Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject go = new GameObject();
                    m_Instance = go.AddComponent<BoundCalculater>();
                }
                return m_Instance;
            }
            private set
            {
                m_Instance = value;
            }
        }
        #endregion

        void Awake()
        {
            // Duplicates are destroyed before subscribing, so only the live instance listens for
            // scene loads.
            if (m_Instance != null && m_Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            m_Instance = this;
            SceneManager.sceneLoaded += this.OnLevelFinishedLoading;
            gameObject.name = GetType().Name;
            CalculateViewBound();
        }

        void OnDestroy()
        {
            if (m_Instance == this)
            {
                m_Instance = null;
            }
            SceneManager.sceneLoaded -= this.OnLevelFinishedLoading;
        }

        /// <summary>
        /// Builds a box centred on the camera: height is twice orthographicSize, width is height
        /// times aspect, and depth is farClipPlane. For example, an orthographic size of 5 with
        /// aspect 16/9 gives 10 by about 17.78. It reads orthographicSize whatever the projection.
        /// </summary>
        public static Bounds CalculateViewBound(Camera Cam)
        {
            if (Cam == null)
            {
                Debug.LogError("BoundCalculater CalculateBound Camera is null!");
                return new Bounds();
            }
            float height = Cam.orthographicSize * 2f;
            float width = height * Cam.aspect;
            var size = new Vector3(width, height, Cam.farClipPlane);
            var center = Cam.transform.position;
            Bounds ret = new Bounds(center, size);
            return ret;
        }

        /// <summary>
        /// Reading these goes through Instance, which creates the object if none exists.
        /// </summary>
        public static Bounds WorldBounds { get { return Instance.m_Bounds; } }
        public static Bounds UIBounds { get { return Instance.m_UIBounds; } }
        static public bool Contains(Vector3 Pos)
        {
            return WorldBounds.Contains(Pos);
        }
        static public bool Intersects(Bounds Target)
        {
            return WorldBounds.Intersects(Target);
        }
        /// <summary>
        /// Clamps x and y into the box and ignores z. For example, a box spanning -960 to 960 in x
        /// turns a point at x 1000 into 960.
        /// </summary>
        public static Vector2 Back2D(Bounds Target, Vector2 Pos)
        {
            if (Pos.x > Target.max.x)
                Pos.x = Target.max.x;
            if (Pos.x < Target.min.x)
                Pos.x = Target.min.x;

            if (Pos.y > Target.max.y)
                Pos.y = Target.max.y;
            if (Pos.y < Target.min.y)
                Pos.y = Target.min.y;

            return Pos;
        }
        public static bool Contains2D(Vector2 Pos)
        {
            return Contains2D(WorldBounds, Pos);
        }
        /// <summary>
        /// Inclusive on every edge and blind to z, unlike Bounds.Contains, which also checks depth.
        /// </summary>
        public static bool Contains2D(Bounds Target, Vector2 Pos)
        {
            if (Pos.x > Target.max.x)
                return false;
            if (Pos.x < Target.min.x)
                return false;

            if (Pos.y > Target.max.y)
                return false;
            if (Pos.y < Target.min.y)
                return false;

            return true;
        }

        private Bounds m_Bounds = new Bounds(Vector3.zero, new Vector3(1920, 1080, 1000));
        private Bounds m_UIBounds = new Bounds(Vector3.zero, new Vector3(1920, 1080, 1000));
        void CalculateViewBound()
        {
            if (Camera.main == null)
            {
                return;
            }
            float height = 1080;
            float width = 1920;

            var size = new Vector3(width, height, Camera.main.farClipPlane);
            var center = Camera.main.transform.position;
            m_Bounds = new Bounds(center, size);
            m_UIBounds = CalculateViewBound(Camera.main);
        }

        private void OnLevelFinishedLoading(Scene _scene, LoadSceneMode mode)
        {
            CalculateViewBound();
        }

        /// <summary>
        /// Rounded up to whole units. Because the world box is fixed, these give 1080 and 1920.
        /// </summary>
        public static int Height { get { return Mathf.CeilToInt(Instance.m_Bounds.size.y); } }
        public static int Width { get { return Mathf.CeilToInt(Instance.m_Bounds.size.x); } }
    } 
}
