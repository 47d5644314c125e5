/*
 * Spawns bullets for a seat. At Start it copies each gun template's bullet prefab name into an
 * array in table order. CreateBullet later picks a name by index, asks the source manager to spawn
 * it, initialises its BulletModel, and places it at the seat's respawn point facing the shot
 * direction. CreateBullet therefore depends on Start having filled the name array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EntityLibrary;
using ValriZo;

namespace OceanTreasure
{
    public class BulletHandler : MonoBehaviour
    {
        public List<GameObject> BulletPrefabs = new List<GameObject>();
        private WeaponManager   m_WeaponManager;
        private String[] BulletPrefabsName;
        private int PlayerID = -1;

        void Awake()
        {
            m_WeaponManager = WeaponManager.Instance; 
        }

        void Start()
        {
            InitBulletName();
        }

        /// <summary>
        /// Index i holds the prefab name of the template visited i-th in the table's Values order,
        /// and the array length equals the table count at this moment.
        /// </summary>
        void InitBulletName()
        {
            GenericTable< GunTemplate> t = TableManager.GetGunTemplateTable();
            BulletPrefabsName = new String[t.Count];
            int i = 0;
            foreach (GunTemplate v in t.Values)
            {
                BulletPrefabsName[i] = v.BulletPrefabName;
                i++;
            }
        }


        public void Init(GameObject obj)
        {
            PlayerID = GameClient.Instance.getGameSystem().getMainPlayerSeat();
        }

		/// <summary>
		/// A type that is not a valid index is resolved by scanning for a template whose Level
		/// equals it; if none matches, an error is logged and no bullet is spawned.
		/// </summary>
		public void CreateBullet(Vector3 vShootDirection, int iSeatID, string sBulletID, int iBulletType, float fBulletLifeTime, string sFeatureID = "", GameObject Target = null)
		{
			int index = iBulletType;
			// Example: with five templates and type 7, the scan counts the templates before the
			// one whose Level is 7, so if that template is third, index becomes 2. With no match,
			// index ends at 5 and the guard below rejects it.
			if (iBulletType >= BulletPrefabsName.Length)
			{
				index = 0;
				GenericTable<GunTemplate> t = TableManager.GetGunTemplateTable();
				foreach (GunTemplate v in t.Values)
				{
					if(iBulletType == v.Level)
						break;
					index++;
				}
				if (index >= BulletPrefabsName.Length)
				{
					Debug.LogError("No bullet prefab for bullet type " + iBulletType);
					return;
				}
			}
            SourceManager.Instance.SpawnBullet(BulletPrefabsName[index], obj =>
            {
                // Init receives the resolved index rather than the raw bullet type, together with
                // a fixed speed of 30.
                BulletModel script = obj.GetComponent<BulletModel>();
                if (script != null)
                {
                    if (Target != null)
                        script.Init(sBulletID, index, vShootDirection, iSeatID, fBulletLifeTime, 30, Target);
                    else
                        script.Init(sBulletID, index, vShootDirection, iSeatID, fBulletLifeTime, 30);
                }
                else
                {
                    Debug.LogError("BulletModel = null");
                }

                // Atan2(x, y) gives the angle from +Y toward +X, and negating it turns this into
                // Unity's counter-clockwise Z rotation. So a direction of (1,0) yields -90 and the
                // bullet faces right.
                float angle = 0;
                angle = Mathf.Atan2(vShootDirection.x, vShootDirection.y) * Mathf.Rad2Deg;
                obj.transform.position = m_WeaponManager.GetBulletRespawns(iSeatID).transform.position;
                obj.transform.localRotation = Quaternion.Euler(0, 0, angle * -1);
            });
		}
    }
}
