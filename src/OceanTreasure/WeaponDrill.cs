/*
 * Supplies the drill gun for a seat. SetDrillWeapon scans the gun template table for the drill's
 * gun level and passes the caller that seat's existing gun object for that level, with null as the
 * second argument. The coroutines below instead poll each frame until the drill gun and bullet
 * prefabs, loaded through SourceManager callbacks, are both set. Init must run first, because both
 * paths use m_WeaponManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EntityLibrary;

namespace OceanTreasure
{
    public class WeaponDrill : MonoBehaviour
    {
        WeaponManager m_WeaponManager;
        GameObject m_DrillWeapon = null;
        GameObject m_DrillBullet = null;
        // Use this for initialization
        void Start()
        {
        }

        public void Init(WeaponManager weapon)
        {
            m_WeaponManager = weapon;
        }

        public void SetDrillWeapon(int iSeatID, Action<GameObject, GameObject> OnSetDrillWeapon)
        {
            // Clearing both prefab references makes any loop that polls them wait until new loads
            // arrive.
            m_DrillWeapon = null;
            m_DrillBullet = null;

            int drillID = -1;
            GenericTable<GunTemplate> gunTable = TableManager.GetGunTemplateTable();
            // Every template is checked, so if several use the GunDrill prefab, the last one
            // visited supplies the level. If none matches, drillID stays -1 and the method aborts
            // with an error.
            foreach (var template in gunTable.Values)
            {
                if (template.PrefabName == "GunDrill")
                {
                    drillID = (int)template.Level;
                }
            }
            if (drillID == -1)
            {
                Debug.LogError("Get drill weapon fail");
                return;
            }
            // The level found above is passed as the gun id to that seat's WeaponUIManager entry.
            OnSetDrillWeapon?.Invoke(m_WeaponManager.m_WeaponUIManager[iSeatID].GetGunObject(drillID), null);
        }

        private IEnumerator SetDrillWeaponPrefab(int iSeatID, Action<GameObject, GameObject> OnSetDrillWeapon)
        {
            while (m_DrillWeapon == null || m_DrillBullet == null)
            {
                yield return null;
            }

            // Instantiates a copy of the loaded prefab under the seat's weapon parent and resets
            // its local scale and position. It then hides the seat's other weapon skins before
            // invoking the callback.
            GameObject DrillWeapon = Instantiate(m_DrillWeapon);
            DrillWeapon.transform.parent = m_WeaponManager.GetWeaponParent(iSeatID).transform;
            DrillWeapon.transform.localScale = Vector3.one;
            DrillWeapon.transform.localPosition = Vector3.zero;
            DrillWeapon.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
            DrillWeapon.SetActive(true);
            m_WeaponManager.DisableAllWeaponSkin(iSeatID);
            OnSetDrillWeapon?.Invoke(DrillWeapon, null);
        }

        private IEnumerator WaitForData()
        {
            int count = 0;
            GetDrillWeapon();
            GetDrillBullet();
            // count is the number of frames waited; it stays 0 if both load callbacks ran before
            // this loop.
            while (m_DrillWeapon == null || m_DrillBullet == null)
            {
                count++;
                yield return null;
            }
            Debug.Log("Wait for " + count + " frames to get drill data", Debug.PrintLevel.all);
        }

        private void GetDrillWeapon()
        {
            SourceManager.Instance.LoadWeapon("Gun_Drill", (obj) =>
            {
                m_DrillWeapon = obj;
            });
        }
        private void GetDrillBullet()
        {
            SourceManager.Instance.LoadWeapon("Bullet_Drill", (obj) =>
            {
                m_DrillBullet = obj;
            });
        }
    }
}
