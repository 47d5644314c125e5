using UnityEngine;

namespace OceanTreasure
{
    /// <summary>
    /// One seat's place on the table: its cannon, where the player sits, where its effects and the
    /// fish it catches are drawn, and the "tap to shoot" hint shown until the first shot.
    /// </summary>
    public class UserInfoHandler : MonoBehaviour
    {
        public WeaponUIManager m_WeaponUIManager;
        [SerializeField]
        private Transform m_PlayerPos;
        [SerializeField]
        private Transform m_EffectPos;
        [SerializeField]
        private Transform m_OtherPullBackPos;
        [SerializeField]
        private Transform[] m_PullBackPos = new Transform[0];
        [SerializeField]
        private GameObject m_Hint;

        public Vector3 GetPlayerPos()
        {
            return m_PlayerPos.position;
        }

        public Vector3 GetEffectPos()
        {
            return m_EffectPos.position;
        }

        public Vector3 GetOtherPullBackPos()
        {
            return m_OtherPullBackPos.position;
        }

        /// <summary>The index-th place where the seat's own caught fish gather (the last one past the end).</summary>
        public Vector3 GetPullBackPos(int index)
        {
            if (m_PullBackPos.Length == 0)
                return GetEffectPos();
            Transform t = m_PullBackPos[Mathf.Clamp(index, 0, m_PullBackPos.Length - 1)];
            return t != null ? t.position : GetEffectPos();
        }

        public bool GetHintActive()
        {
            return m_Hint != null && m_Hint.activeSelf;
        }

        public void DestroyHint()
        {
            Destroy(m_Hint);
            m_Hint = null;
        }
    }
}
