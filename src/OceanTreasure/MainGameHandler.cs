using System;
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>
    /// The table scene's layout: the four seats (UserInfoHandler, by seat) and where things are for a
    /// seat (its cannon, the player, its effects, where its caught fish gather). The game system turns
    /// this root half round for a player on seats 2 and 3, so their side is at the bottom; then a
    /// position on the other side is its flip through the centre. InitAfterEnterGame opens the sea
    /// (OpenFishScreenction) once the table is joined.
    /// </summary>
    public class MainGameHandler : MonoBehaviour
    {
        public static MainGameHandler Instance;

        [SerializeField]
        private UserInfoHandler[] m_UserInfoHandlers = new UserInfoHandler[4];
        [SerializeField]
        private Camera m_UICamera;

        public event Action OpenFishScreenction;

        private void Awake()
        {
            Instance = this;
            if (m_UserInfoHandlers.Length == 0)
                m_UserInfoHandlers = GetComponentsInChildren<UserInfoHandler>(true);
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        public UserInfoHandler[] GetUserInfoHandler()
        {
            return m_UserInfoHandlers;
        }

        public UserInfoHandler GetUserInfoHandler(int seat)
        {
            if (seat < 0 || seat >= m_UserInfoHandlers.Length)
                return null;
            return m_UserInfoHandlers[seat];
        }

        public void InitAfterEnterGame()
        {
            if (OpenFishScreenction != null)
                OpenFishScreenction();
        }

        /// <summary>Where the seat's cannon turns about.</summary>
        public Vector2 GetWeaponPos(int seat)
        {
            return GetUserInfoHandler(seat).m_WeaponUIManager.GetGunBasePos();
        }

        public Vector3 GetPlayerPos(int seat)
        {
            return GetUserInfoHandler(seat).GetPlayerPos();
        }

        public Vector3 GetEffectPos(int seat)
        {
            UserInfoHandler info = GetUserInfoHandler(seat);
            return info != null ? info.GetEffectPos() : Vector3.zero;
        }

        /// <summary>Where the local player's index-th caught fish gathers (flipped when the view is turned).</summary>
        public Vector3 GetFishPullbackPos(int seat, int index, bool isFlip = false)
        {
            Vector3 pos = GetUserInfoHandler(seat).GetPullBackPos(index);
            return isFlip ? GetFlipPosWorld(pos) : pos;
        }

        /// <summary>Where another player's caught fish go.</summary>
        public Vector3 GetOtherPullBackPos(int seat)
        {
            return GetUserInfoHandler(seat).GetOtherPullBackPos();
        }

        /// <summary>A world position turned half round about the table's centre.</summary>
        public Vector3 GetFlipPosWorld(Vector3 pos)
        {
            return new Vector3(-pos.x, -pos.y, pos.z);
        }

        /// <summary>A position on the UI canvas as a position in the sea (world, z = 0).</summary>
        public Vector3 UIToWorld(Vector3 uiPos)
        {
            Camera main = Camera.main;
            if (m_UICamera == null || main == null)
                return new Vector3(uiPos.x, uiPos.y, 0f);
            Vector3 world = main.ScreenToWorldPoint(m_UICamera.WorldToScreenPoint(uiPos));
            world.z = 0f;
            return world;
        }
    }
}
