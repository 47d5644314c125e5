/*
 * Base component for objects that may come from a SpawnPool. OnSpawned records the pool. Despawn
 * and DespawnTimer then hand the object back to that pool, optionally reparenting it under the
 * pool's transform, or destroy it when no pool was recorded.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

namespace OceanTreasure
{
    public class IPoolObeject : MonoBehaviour
    {
        protected  SpawnPool m_SpawnPool = null;

        public virtual void OnSpawned(SpawnPool Pool)
        {
            m_SpawnPool = Pool;
        }

        public virtual void OnDespawned(SpawnPool Pool)
        {

        }

        public void DespawnTimer(float Seconds, bool ReturnPool = false)
        {
            if (m_SpawnPool != null)
            {
                m_SpawnPool.Despawn(transform, Seconds, ReturnPool ? m_SpawnPool.transform : null);
            }
            else
            {
                // Without a pool, the coroutine waits and then calls Despawn, which falls through
                // to Destroy.
                StartCoroutine(DespawnTimerCoroutine(Seconds));
            }
        }

        public IEnumerator DespawnTimerCoroutine(float Seconds)
        {
            yield return new WaitForSeconds(Seconds);
            Despawn(false);
        }

        public virtual void Despawn(bool ReturnPool = false)
        {
            if (m_SpawnPool != null)
                m_SpawnPool.Despawn(transform, ReturnPool ? m_SpawnPool.transform : null);
            else
                Destroy(gameObject);
        }
    }
}
