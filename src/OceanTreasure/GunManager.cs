/*
 * Drives the gun's firing visuals and holds plain shot data records. Shoot flashes the sparkles
 * object briefly and runs the weapon components through a pose change. Each component is snapped
 * to its initial pose, tweened to its shoot pose, and then tweened back by a coroutine. Coroutines
 * are started only while the object is active in the hierarchy.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;


namespace OceanTreasure
{
    public class GunManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_BulletFirePos;
        public GameObject GetBulletFirePos() { return m_BulletFirePos; }

        [SerializeField]
        private GameObject m_Gear = null;
        [SerializeField]
        private GameObject m_ShootSparkles = null;
        [SerializeField]
        private GameObject m_ShootRace = null;

        /// <summary>
        /// Entry i of each array below applies to m_WeaponComponents[i]. Any array may be shorter
        /// than the component list; an index past its end just skips that setting.
        /// </summary>
        [Header("Shoot Effects")]
        [SerializeField]
        private GameObject[] m_WeaponComponents;
        [SerializeField]
        private Vector3[] m_vInitPos;
        [SerializeField]
        private Vector3[] m_vShootPos;
        [SerializeField]
        private Vector3[] m_vInitScale;
        [SerializeField]
        private Vector3[] m_vShootScale;
        [SerializeField]
        private bool[] m_bInitActive;
        [SerializeField]
        private bool[] m_bShootActive;
        /// <summary>
        /// Handle of the pending restore coroutine, kept so that a new shot can cancel the previous
        /// shot's restore.
        /// </summary>
        private Coroutine m_Coroutine;

        [SerializeField]
        private float m_fSparklesEffectTime = 0.05f;

        [SerializeField]
        private float m_fShootEffectTime = 0.05f;

        [SerializeField]
        private float m_fFinishShootTime = 0.05f;

        // Use this for initialization
        void Start()
        {
            if (m_BulletFirePos == null)
            {
                Debug.LogError(gameObject.name + ": m_BulletFirePos = null");
            }

            if (m_ShootSparkles != null)
                m_ShootSparkles.SetActive(false);
        }

        /// <summary>
        /// Deactivating the object stops its coroutines, which could halt ShowShootSparkles while
        /// the sparkles are still visible; hiding them here covers that case.
        /// </summary>
        void OnDisable()
        {
            if (m_ShootSparkles != null)
                m_ShootSparkles.SetActive(false);
        }

        /// <summary>
        /// Snaps each component directly to its initial position, scale and active state without
        /// tweening. Null entries are logged and skipped.
        /// </summary>
        public void Init()
        {
            for (int i = 0; i < m_WeaponComponents.Length; i++)
            {
                if (m_WeaponComponents[i] == null)
                {
                    Debug.Log("m_WeaponComponents = null", Debug.PrintLevel.all);
                    continue;
                }

                if (m_vInitPos.Length > i)
                {
                    m_WeaponComponents[i].transform.localPosition = m_vInitPos[i];
                }

                if (m_vInitScale.Length > i)
                {
                    m_WeaponComponents[i].transform.localScale = m_vInitScale[i];
                }

                if (m_bInitActive.Length > i)
                {
                    m_WeaponComponents[i].SetActive(m_bInitActive[i]);
                }
            }
        }

        public void SetGearActive(bool bActive)
        {
            if (m_Gear != null)
                m_Gear.SetActive(bActive);
        }

        public void SetRaceActive(bool bActive)
        {
            if (m_ShootRace != null)
                m_ShootRace.SetActive(bActive);
        }

        public void Shoot()
        {
            ShootSparkles();

            ShootEffect();
        }

        // Sparkles Effect
        private void ShootSparkles()
        {
            if (m_ShootSparkles == null)
            {
                Debug.Log("ShootSparkles == null", Debug.PrintLevel.all);
                return;
            }

            // Unity cannot start a coroutine on an inactive object, so when the object is inactive
            // the sparkles are only hidden.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(ShowShootSparkles(m_fSparklesEffectTime));
            }
            else
            {
                m_ShootSparkles.SetActive(false);
            }
        }

        private IEnumerator ShowShootSparkles(float fDelay)
        {
            m_ShootSparkles.SetActive(true);
            yield return new WaitForSeconds(fDelay);
            m_ShootSparkles.SetActive(false);
        }
        
        // weapon components effect
        public void ShootEffect()
        {
            // Resetting first makes each shot start from the initial pose, even if the previous
            // shot's tweens are still running.
            Init();

            for (int i = 0; i < m_WeaponComponents.Length; i++)
            {
                if (m_WeaponComponents[i] == null)
                {
                    Debug.Log("m_WeaponComponents = null", Debug.PrintLevel.all);
                    continue;
                }

                if (m_vShootPos.Length > i)
                {
                    m_WeaponComponents[i].transform.DOLocalMove(m_vShootPos[i],m_fShootEffectTime);
                }

                if (m_vShootScale.Length > i)
                {
                    m_WeaponComponents[i].transform.DOScale(m_vShootScale[i],m_fShootEffectTime);
                }

                if (m_bShootActive.Length > i)
                {
                    m_WeaponComponents[i].SetActive(m_bShootActive[i]);
                }
            }

            // If a second shot arrives before the restore runs, the old restore is cancelled, so
            // only the newest shot's timer returns the components.
            if (gameObject.activeInHierarchy && m_Coroutine != null)
            {
                StopCoroutine(m_Coroutine);
            }

            if (gameObject.activeInHierarchy)
            {
                m_Coroutine = StartCoroutine(FinishShootEffect());
            }
        }
        
        private IEnumerator FinishShootEffect()
        {
            // Waiting for the shoot tween's duration lets the outward tweens finish before the
            // return tweens start. With the defaults, a full shot takes about 0.05 s out plus 0.05
            // s back.
            yield return new WaitForSeconds(m_fShootEffectTime);
            for (int i = 0; i < m_WeaponComponents.Length; i++)
            {
                if (m_WeaponComponents[i] == null)
                    continue;

                if (m_vInitPos.Length > i)
                {
                    m_WeaponComponents[i].transform.DOLocalMove(m_vInitPos[i], m_fFinishShootTime);
                }

                if (m_vInitScale.Length > i)
                {
                    m_WeaponComponents[i].transform.DOScale(m_vInitScale[i], m_fFinishShootTime);
                }

                if (m_bInitActive.Length > i)
                {
                    m_WeaponComponents[i].SetActive(m_bInitActive[i]);
                }
            }
        }

        /// <summary>
        /// Only the SpriteRenderer on each component itself is moved to the UI sorting layer;
        /// renderers on child objects are not changed.
        /// </summary>
        public void SetSortingLayertoUI()
        {
            for (int i = 0; i < m_WeaponComponents.Length; i++)
            {
                if (m_WeaponComponents[i] == null)
                    continue;
                SpriteRenderer spriteRenderer = m_WeaponComponents[i].GetComponent<SpriteRenderer>();
                if(spriteRenderer != null)
                    spriteRenderer.sortingLayerName = "UI";
            }
        }
    }

    /// <summary>
    /// Holds a list of queued shots plus a countdown; the class is plain data with no behavior of
    /// its own here.
    /// </summary>
    public class ShootQueueData
    {
        public List<ShootData> ShootDataList = new List<ShootData>();
        public float fShootGapCountdown;
    }
    public class ShootData
    {
        public int index;
        public Vector3 vShootPos;

        public int iGunType;
        public string sBulletID;
        public int iBulletType;
        public int iBet;
        /// <summary>
        /// -1 is the value that WeaponLocked.GetLockedTarget(int) treats as no requested fish.
        /// </summary>
        public int target = -1;

    }
}
