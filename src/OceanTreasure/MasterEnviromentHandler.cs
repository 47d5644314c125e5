/*
 * Drives the scene environment for the ocean king. On entry it starts the alarm and shows the
 * title after a delay. It also slides the right and left parts outward over 4 s while shaking
 * their inner parts, and switches to the boss music. On leave it slides the parts back to their
 * closed and resting positions over 3 s. InitBG sets the parts and music from the current SceneID,
 * on both Init and table join.
 */
using DG.Tweening;
using UnityEngine;

namespace OceanTreasure
{
    public class MasterEnviromentHandler : IEnviromentHandler
    {
        private float m_RightMove = 500.0f;
        [SerializeField] private GameObject m_MoveRightPart;
        [SerializeField] private GameObject m_ShackRightPart;
        private Vector3 m_RightDefault;
        private float m_LeftMove = -400.0f;
        [SerializeField] private GameObject m_MoveLeftPart;
        [SerializeField] private GameObject m_ShackLeftPart;
        private Vector3 m_LeftDefault;
        private float m_RedScreenTime = 9.0f;
        [SerializeField] private float m_TitleDelay = 3.0f;
        [SerializeField] private GameObject m_BossBG;

        /// <summary>
        /// Records where the shake parts rest, so OnOceanKingLeave can tween them back there after
        /// shaking.
        /// </summary>
        public void Awake()
        {
            m_RightDefault = m_ShackRightPart.transform.localPosition;
            m_LeftDefault = m_ShackLeftPart.transform.localPosition;
        }

        public override void Init()
        {
            InitBG();
        }

        public override void OnOceanKingEnter()
        {
            TriggerAlarm(m_RedScreenTime);
            StartCoroutine(TriggerTitleDelay("KingLacosteTitle", m_TitleDelay, "announce_king"));

            m_MoveRightPart.transform.DOLocalMoveX(m_RightMove, 4.0f).SetEase(Ease.InQuad);
            // The shake moves only along y with strength 20, vibrato 20 and randomness 90, with no
            // snapping and no fade-out.
            m_ShackRightPart.transform.DOShakePosition(4.0f, new Vector3(0.0f, 20.0f), 20, 90, false, false);
            m_MoveLeftPart.transform.DOLocalMoveX(m_LeftMove, 4.0f).SetEase(Ease.InQuad);
            m_ShackLeftPart.transform.DOShakePosition(4.0f, new Vector3(0.0f, 20.0f), 20, 90, false, false);

            SwitchBGM("09_bg5");
        }

        public override void OnOceanKingLeave()
        {
            // The move parts return to local zero, the same closed position InitBG uses.
            m_MoveRightPart.transform.DOLocalMove(Vector3.zero, 3.0f);
            m_MoveLeftPart.transform.DOLocalMove(Vector3.zero, 3.0f);

            m_ShackRightPart.transform.DOLocalMove(m_RightDefault, 3.0f);
            m_ShackLeftPart.transform.DOLocalMove(m_LeftDefault, 3.0f);

            SwitchBGM("09_bg1");
        }

        public override void OnJoinTable()
        {
            InitBG();
        }

        private void InitBG()
        {
            var _BG_ID = ValriZo.GameClient.Instance.getGameSystem().GameInfo().SceneID;
            Debug.Log(GetType().Name + " Init On SceneID:" + _BG_ID, Debug.PrintLevel.all);
            // A SceneID above 0 starts with the parts already opened and the boss music. Zero or
            // below starts closed with the normal music.
            if (_BG_ID > 0)
            {
                m_MoveRightPart.transform.localPosition = new Vector3(m_RightMove, 0, 0);
                m_MoveLeftPart.transform.localPosition = new Vector3(m_LeftMove, 0, 0);
                SwitchBGM("09_bg5");
            }
            else
            {
                m_MoveRightPart.transform.localPosition = Vector3.zero;
                m_MoveLeftPart.transform.localPosition = Vector3.zero;
                SwitchBGM("09_bg3");
            }
        }
    }
}
