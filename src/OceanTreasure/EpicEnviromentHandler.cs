/*
 * Drives the epic stage scenery. Like the elite handler, it switches between normal and boss
 * backgrounds, and it adds scrolling boss layers and a darkening mask sprite. On king entry it
 * starts the scrollers and fades the mask from 0 to full; on leave it stops them and fades the
 * mask out. In between, FishMaintainer spawn and despawn events set the mask to 0 while a king
 * angler exists and to 0.8 otherwise. m_bOceanKingLeave blocks those event updates after a leave
 * so they cannot cut off the fade-out.
 */
using UnityEngine;
using DG.Tweening;

namespace OceanTreasure
{
    public class EpicEnviromentHandler : IEnviromentHandler
    {
        [SerializeField]
        private GameObject m_NormalBG;

        [SerializeField]
        private GameObject m_BossBG;

        [SerializeField]
        private SpriteRenderer m_Mask;

        [SerializeField]
        private float CameraShackStreng = 5;
        [SerializeField]
        private float CameraShackTime = 3;
        [SerializeField]
        private float m_EnterKingBGTime = 5f;
        [SerializeField]
        private float m_LeaveKingBGTime = 5f;
        [SerializeField]
        private float m_EnterNormalBGTime = 5f;

        [SerializeField]
        private float m_TitleDelay = 3f;
        private float m_RedScreenTime = 9f;

        private BGScroller[] m_BGScrollers;

        UnitySteer2D.Behaviors.FishMaintainer m_FishMaintainer;

        bool m_bOceanKingLeave = false;


        private void Awake()
        {

            // Includes inactive children, so scrollers on the hidden boss background are found
            // too.
            m_BGScrollers = GetComponentsInChildren<BGScroller>(true);

        }

        public override void Init()
        {
            m_FishMaintainer = UnitySteer2D.Behaviors.FishMaintainer.Instance;
            InitBG();

            if (m_FishMaintainer != null)
            {
                // Both spawn and despawn go to one handler, which recomputes the mask from the
                // current king state rather than from which event fired.
                m_FishMaintainer.OceanKingSpawnedEvent += OnOceanKingChanged;
                m_FishMaintainer.OceanKingDespawnedEvent += OnOceanKingChanged;
            }
            else
            {
                Debug.LogError(GetType().Name + " Init FishMaintainer is null");
            }
        }

        public override void OnOceanKingEnter()
        {
            m_bOceanKingLeave = false;
            TriggerAlarm(m_RedScreenTime);
            StartCoroutine(TriggerTitleDelay("KingAnglerFishTitle", m_TitleDelay, "announce_king"));
            for (int i = 0; i < m_BGScrollers.Length; i++)
            {
                m_BGScrollers[i].Play();
            }
            SetMaskAlpha(0);
            if (m_Mask != null)
            {
                // The sorting layer is changed before fading so the mask draws on Feature_front.
                // The tween is tagged with the mask itself, so OnOceanKingChanged can stop it
                // through DOKill.
                m_Mask.sortingLayerName = "Feature_front";
                m_Mask.DOFade(1, 2f).SetId(m_Mask);
            }

            SwitchBackGround(m_BossBG, m_EnterKingBGTime, m_NormalBG, m_EnterNormalBGTime, "09_bg5");
        }

        public override void OnOceanKingLeave()
        {
            m_bOceanKingLeave = true;
            SwitchBackGround(m_NormalBG, m_EnterNormalBGTime, m_BossBG, m_LeaveKingBGTime, "09_bg4");

            for (int i = 0; i < m_BGScrollers.Length; i++)
            {
                m_BGScrollers[i].Stop();
            }
            if (m_Mask != null)
            {
                m_Mask.DOFade(0, 2f).SetId(m_Mask);
            }
        }

        public override void OnFishWaveEnter()
        {
            base.OnFishWaveEnter();
            if (m_Mask != null)
            {
                if (m_Mask.color.a > 1)
                {
                    SetMaskAlpha(0);
                }
            }
        }

        public void OnOceanKingChanged(UnitySteer2D.Behaviors.Fish2D King)
        {
            if (m_Mask == null)
                return;

            if (!m_bOceanKingLeave)
            {
                // Kills any running mask fade without completing it, then sets alpha directly. For
                // example, alpha becomes 0 while a king angler is present and 0.8 when there is
                // none.
                m_Mask.DOKill(false);
                float _Alpha = m_FishMaintainer.HaveKingAngler() ? 0 : 0.8f;
                SetMaskAlpha(_Alpha);
            }
        }

        private void SetMaskAlpha(float alpha)
        {
            Color _Color = m_Mask.color;
            _Color.a = alpha;
            m_Mask.color = _Color;
        }

        public void OnDestroy()
        {
            if (m_FishMaintainer != null)
            {
                m_FishMaintainer.OceanKingSpawnedEvent -= OnOceanKingChanged;
                m_FishMaintainer.OceanKingDespawnedEvent -= OnOceanKingChanged;
            }
        }

        public override void OnJoinTable()
        {
            InitBG();
        }

        private void InitBG()
        {
            int _SceneType = ValriZo.GameClient.Instance.getGameSystem().GameInfo().SceneID;
            Debug.Log(GetType().Name + " Init On SceneID:" + _SceneType,Debug.PrintLevel.all);

            // The mask is cleared on every init and stays at 0 in the normal scene.
            SetMaskAlpha(0);
            if (_SceneType > 0)
            {

                for (int i = 0; i < m_BGScrollers.Length; i++)
                {
                    m_BGScrollers[i].Play();
                }
                SwitchBackGroundImmediately(m_BossBG, m_NormalBG, "09_bg5");

                // Joining a boss scene sets the mask to 0.8 unless a king angler is already
                // present, the same rule as OnOceanKingChanged.
                float _Alpha = m_FishMaintainer.HaveKingAngler() ? 0 : 0.8f;
                SetMaskAlpha(_Alpha);
            }
            else
            {
                SwitchBackGroundImmediately(m_NormalBG, m_BossBG, "09_bg4");
            }
        }
    }
}
