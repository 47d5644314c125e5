/*
 * Drives the elite stage scenery. On Init and on joining a table, it picks the normal or boss
 * background from the server scene ID without fading. On ocean king enter and leave, it
 * cross-fades between the two backgrounds and switches music; on enter it also raises the red
 * alarm, a delayed title and a camera shake. While the boss background is up, Update turns it a
 * quarter turn every m_RotateGap seconds. m_RotateTime holds the time of the next turn, and -1
 * means no rotation.
 */
using UnityEngine;
using DG.Tweening;

namespace OceanTreasure
{
    public class EliteEnviromentHandler : IEnviromentHandler
    {
        [SerializeField]
        private GameObject m_NormalBG;

        [SerializeField]
        private GameObject m_BossBG;

        [SerializeField]
        private float CameraShackStreng = 5;

        [SerializeField]
        private float CameraShackTime = 3;

        [SerializeField]
        private float m_EnterKingBGTime = 5f;

        [SerializeField]
        private float m_LeaveKingBGTime = 3f;

        [SerializeField]
        private float m_EnterNormalBGTime = 5f;

        [SerializeField]
        private float m_TitleDelay = 3f;

        private float m_RedScreenTime = 9f;

        private float m_RotateTime = -1;
        private float m_RotateGap = 11f;

        public override void Init()
        {
            InitBG();
        }

        public override void OnOceanKingEnter()
        {
            TriggerAlarm(m_RedScreenTime);
            StartCoroutine(TriggerTitleDelay("KingDeepOctopusTitle", m_TitleDelay,"announce_king"));
            // The shake tween is tagged with the class name, so a king entry during a running
            // shake does not stack a second shake. When the shake completes, the main camera
            // rotation is reset.
            if (!DG.Tweening.DOTween.IsTweening(GetType().Name))
            {
                Vector3 _Range = new Vector3(0, 0, CameraShackStreng);
                Camera.main.DOShakeRotation(CameraShackTime, _Range, 20, 90, true).SetId(GetType().Name).OnComplete(() => {
                    UnityExtensionMethods.ResetMainCameraRotation(); });
            }

            SwitchBackGround(m_BossBG, m_EnterKingBGTime, m_NormalBG, m_EnterNormalBGTime, "09_bg5");

            m_BossBG.transform.localRotation = Quaternion.identity;
            // The rotation schedule restarts m_RotateGap seconds after entry; for example, an
            // entry at Time.time 100 gives the first turn at 111.
            m_RotateTime = Time.time + m_RotateGap;
        }

        public override void OnOceanKingLeave()
        {
            m_RotateTime = -1;
            UnitySteer2D.Behaviors.FishMaintainer.Instance.ForceLeaveOceanKing();
            SwitchBackGround(m_NormalBG, m_EnterNormalBGTime, m_BossBG, m_LeaveKingBGTime, "09_bg1");
            
        }

        private void Update()
        {
            if (m_RotateTime > 0 && Time.time > m_RotateTime)
            {
                RotateBossBG();
                m_RotateTime = Time.time + m_RotateGap;
               
            }
        }

        private void RotateBossBG()
        {
            Vector3 _RotateVector = m_BossBG.transform.localEulerAngles;
            // Adds 90 degrees to the current z angle, so turns accumulate: 90, 180, 270, 360.
            _RotateVector.z += 90;
            m_BossBG.transform.DOLocalRotate(_RotateVector, 1.5f).SetEase(Ease.InOutQuart);
        }

        public override void OnJoinTable()
        {
            InitBG();
        }

        private void InitBG()
        {
            int _SceneType = ValriZo.GameClient.Instance.getGameSystem().GameInfo().SceneID;
            Debug.Log(GetType().Name + " Init On SceneID:" + _SceneType,Debug.PrintLevel.all);
            if (_SceneType > 0)
            {
                SwitchBackGroundImmediately(m_BossBG, m_NormalBG, "09_bg5");

                m_BossBG.transform.localRotation = Quaternion.identity;
                m_RotateTime = Time.time + m_RotateGap;
            }
            else
            {
                m_RotateTime = -1;
                SwitchBackGroundImmediately(m_NormalBG, m_BossBG, "09_bg2");
            }
        }
    }
}
