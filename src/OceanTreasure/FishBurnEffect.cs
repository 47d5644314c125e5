/*
 * A pooled burn effect whose Init passes a fixed 3-second time and the m_ReturnPool flag to the
 * inherited DespawnTimer.
 */
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>
    /// 魚燒燙效果
    /// </summary>
    public class FishBurnEffect : IPoolObeject
    {
        [SerializeField]
        private bool m_ReturnPool = true;

        public void Init( float StayTime )
        {
            DespawnTimer( 3f, m_ReturnPool );
        }
    }
}
