using System;
using System.Collections.Generic;
using DG.Tweening;
using EntityLibrary;
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>
    /// One seat's cannon: the guns it has loaded (by gun id, from the gun table's prefab names), the
    /// one in hand, its turning and its shot effects, and the skills the seat is using. The weapon
    /// parent turns; each gun's GunManager gives its fire point. The local player's cannon opens the
    /// weapon window (a tap on it asks for the gun list) and upgrades the bet.
    /// </summary>
    public class WeaponUIManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_WeaponParent;
        [SerializeField]
        private Transform m_GunBase;
        [SerializeField]
        private GameObject m_SeatObj;
        [SerializeField]
        private ChangeWeaponWindowHandler m_ChangeWeaponWindow;

        /// <summary>Skills the seat is using now (WeaponManager.SetIsUsingSkill / SetUnuseSkill).</summary>
        [NonSerialized]
        public List<SkillModel> UsingSkills = new List<SkillModel>();
        /// <summary>When each time-limited gun runs out, by gun id.</summary>
        [NonSerialized]
        public Dictionary<int, DateTime> m_WeaponTiming = new Dictionary<int, DateTime>();

        /// <summary>Raised with the gun id when a gun has loaded and is in hand.</summary>
        public event Action<int> FinishLoadGunAction;

        private readonly Dictionary<int, GameObject> m_Guns = new Dictionary<int, GameObject>();
        private int m_CurrentGunID = -1;
        private int m_SeatID = -1;

        public GameObject GetWeaponParent()
        {
            return m_WeaponParent;
        }

        /// <summary>Where the cannon turns about, in world space.</summary>
        public Vector3 GetGunBasePos()
        {
            return m_GunBase.position;
        }

        public void PlayerJoin(int seat)
        {
            m_SeatID = seat;
            UsingSkills.Clear();
            m_SeatObj.SetActive(true);
            m_WeaponParent.SetActive(true);
        }

        public void PlayerLeft(int seat)
        {
            UsingSkills.Clear();
            m_WeaponParent.SetActive(false);
            if (m_SeatObj != null)
                m_SeatObj.SetActive(false);
        }

        /// <summary>
        /// Puts this gun in hand: loaded from its prefab the first time (the loaded gun is returned
        /// once it is there; null while it loads or when the table has no such gun).
        /// </summary>
        public GameObject ChangeGun(int gunID, bool ForceRotate = false, bool UseAppearAnim = false, bool UseLeaveAnim = false)
        {
            GameObject gun;
            if (m_Guns.TryGetValue(gunID, out gun))
            {
                ShowGun(gunID, UseAppearAnim);
                return gun;
            }

            GunTemplate template = TableManager.GetGunTemplate((uint)gunID);

            SourceManager.Instance.LoadWeapon(template.PrefabName, (GameObject prefab) =>
            {
                if (this == null)
                    return;
                GameObject loaded = Instantiate(prefab);
                loaded.name = template.PrefabName;
                loaded.transform.SetParent(m_WeaponParent.transform, false);
                loaded.transform.localPosition = Vector3.zero;
                loaded.transform.localRotation = Quaternion.identity;
                m_Guns[gunID] = loaded;
                ShowGun(gunID, UseAppearAnim);
            });
            return null;
        }

        private void ShowGun(int gunID, bool useAppearAnim)
        {
            foreach (KeyValuePair<int, GameObject> kv in m_Guns)
                kv.Value.SetActive(kv.Key == gunID);
            m_CurrentGunID = gunID;

            GameObject gun = m_Guns[gunID];
            GunManager gunManager = gun.GetComponent<GunManager>();
            if (gunManager != null)
                gunManager.Init();
            if (useAppearAnim)
            {
                gun.transform.localScale = Vector3.zero;
                gun.transform.DOScale(Vector3.one, 0.2f);
            }

            if (FinishLoadGunAction != null)
                FinishLoadGunAction(gunID);
        }

        private WeaponSystem GetWeaponSystem()
        {
            return (WeaponSystem)ValriZo.GameClient.Instance.getSystem("weapon");
        }

        private bool IsMainPlayerSeat()
        {
            return m_SeatID == ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat();
        }

        /// <summary>A tap on the local player's cannon asks the server for the seat's gun list.</summary>
        public void OnClickCannon()
        {
            if (!IsMainPlayerSeat())
                return;
            GetWeaponSystem().WeaponListEvent = OpenWeaponWindow;
            GetWeaponSystem().onGunInfo();
        }

        /// <summary>The gun list opens the weapon window with its own views (Init loads six; the last open's go); a time-limited
        /// gun (limit_time, seconds left) runs out then.</summary>
        private void OpenWeaponWindow(JSON[] infos)
        {
            m_WeaponTiming.Clear();
            foreach (JSON info in infos)
                if (info.ToInt("limit_time") > 0)
                    m_WeaponTiming[info.ToInt("item_id")] = DateTime.Now.AddSeconds(info.ToInt("limit_time"));
            foreach (WeaponSelect view in m_ChangeWeaponWindow.m_WeaponViewList)
                Destroy(view.gameObject);
            m_ChangeWeaponWindow.gameObject.SetActive(true);
            m_ChangeWeaponWindow.Init(infos, this);
        }

        /// <summary>The bet upgrade button of the local player's seat: gems buy the next bet level.</summary>
        public void OnClickBetUpgrade()
        {
            if (!IsMainPlayerSeat())
                return;
            GetWeaponSystem().BetUpgradeEvent = OnBetUpgrade;
            GetWeaponSystem().onPressBetUpgrade();
        }

        /// <summary>The new top level's bet joins the table's bet list; the seat shows the gems left and the reward gold.</summary>
        private void OnBetUpgrade(int level)
        {
            ValriZo.GameSystem game = ValriZo.GameClient.Instance.getGameSystem();
            if (game.GameInfo().BetList.Count == level)
                game.GameInfo().BetList.Add(TableManager.GetBetLevel((uint)level).WeaponBet);
            PlayerUIManager.Instance.SetUIPlayerGem(m_SeatID, game.getMainPlayer().gem, true);
            game.RemoveMoneyFromList(TableManager.GetBetLevel((uint)level).RewardGold, false);
        }

        /// <summary>Hides every gun (a skill's own weapon takes the seat).</summary>
        public void DisableAllGunSkin()
        {
            foreach (GameObject gun in m_Guns.Values)
                if (gun != null)
                    gun.SetActive(false);
        }

        public GameObject GetGunObject(int gunID)
        {
            GameObject gun;
            m_Guns.TryGetValue(gunID, out gun);
            return gun;
        }

        /// <summary>The fire point of the gun in hand (the weapon parent while none is loaded).</summary>
        public GameObject GetBulletFirePos()
        {
            return GetBulletFirePos(m_CurrentGunID);
        }

        public GameObject GetBulletFirePos(int gunID)
        {
            GunManager gunManager = GetGunObject(gunID).GetComponent<GunManager>();
            if (gunManager != null)
                return gunManager.GetBulletFirePos();
            return m_WeaponParent;
        }

        /// <summary>The cannon's rotation for an aim angle (degrees from straight ahead, clockwise).</summary>
        public Vector3 GetTurnWeaponDegree(int seat, float rotateValue)
        {
            return new Vector3(0f, 0f, -rotateValue);
        }

        /// <summary>Turns the local player's cannon.</summary>
        public void TurnWeaponDirection(float angle)
        {
            TurnWeaponDirection(angle, m_SeatID);
        }

        /// <summary>Turns a seat's cannon.</summary>
        public void TurnWeaponDirection(float angle, int seat)
        {
            m_WeaponParent.transform.localRotation = Quaternion.Euler(GetTurnWeaponDegree(seat, angle));
        }

        /// <summary>The muzzle flash of the gun in hand.</summary>
        public void ShootSparkles(int gunType)
        {
            GunManager gunManager = GetGunManager(gunType);
            if (gunManager != null)
                gunManager.Shoot();
        }

        /// <summary>The recoil of the gun in hand.</summary>
        public void ShootEffects(int gunID)
        {
            GunManager gunManager = GetGunManager(gunID);
            if (gunManager != null)
                gunManager.ShootEffect();
        }

        private GunManager GetGunManager(int gunID)
        {
            GameObject gun = GetGunObject(gunID) ?? GetGunObject(m_CurrentGunID);
            return gun != null ? gun.GetComponent<GunManager>() : null;
        }
    }
}
