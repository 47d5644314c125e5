/*
 * Spawns the explosion effect for a bullet, choosing the prefab by bullet type. Start fills a list
 * with each gun template's ExplosionPrefabName in the table's enumeration order. CreateEffect uses
 * the type as an index into that list and falls back to "BulletExplosion1" when the type is past
 * the end. Awake publishes the component as the static Instance.
 */
using System.Collections.Generic;
using ValriZo;
using DG.Tweening;
using EntityLibrary;
using UnityEngine;

namespace OceanTreasure
{
    public class BulletEffectHandler : MonoBehaviour
    {
        public static BulletEffectHandler Instance;
        public List<GameObject> BulletEffectPrefabs = new List<GameObject>();

        private List<string> m_sBullectEffectPrefabName = new List<string>();

        void Awake()
        {
            Instance = gameObject.GetComponent<BulletEffectHandler>();
        }

        // Use this for initialization
        void Start()
        {
            InitBullectEffectPrefabName();
        }

        private void InitBullectEffectPrefabName()
        {
            m_sBullectEffectPrefabName.Clear();

            GenericTable<GunTemplate> _GunTempalte = TableManager.GetGunTemplateTable();

            foreach (var gun in _GunTempalte.Values)
            {
                m_sBullectEffectPrefabName.Add(gun.ExplosionPrefabName);
            }
        }

        /// <summary>
        /// Until Start has filled the list, every call takes the fallback. The spawned effect
        /// copies the bullet's local position and rotation, is scaled evenly by _size and despawns
        /// after 0.9 seconds.
        /// </summary>
        public void CreateEffect(int iType, GameObject bullet, float _size)
        {
            if (iType < m_sBullectEffectPrefabName.Count)
            {
                SourceManager.Instance.SpawnEffect(m_sBullectEffectPrefabName[iType], obj =>
                {
                    obj.transform.localPosition = bullet.transform.localPosition;
                    obj.transform.localRotation = bullet.transform.localRotation;
                    obj.transform.localScale = Vector3.one * _size;
                    SourceManager.Instance.EffectDespawn(obj, 0.9f);
                });
            }
            else
            {
                SourceManager.Instance.SpawnEffect("BulletExplosion1", obj =>
                {
                    obj.transform.localPosition = bullet.transform.localPosition;
                    obj.transform.localRotation = bullet.transform.localRotation;
                    obj.transform.localScale = Vector3.one * _size;
                    SourceManager.Instance.EffectDespawn(obj, 0.9f);
                });
            }
        }
    }

}
