/*
 * Sits under a flash fish and gathers the IDs of attackable fish within a fixed radius, at most
 * m_MaxFishes of them. It drops the flash fish's own ID and sends the rest to the skill system as
 * a Flash range. Awake must find a parent Fish2D, or the object disables itself.
 */
using UnityEngine;
using UnitySteer2D.Behaviors;
using System.Collections.Generic;
using ValriZo;

namespace OceanTreasure
{
    public class SkillFlashRange : MonoBehaviour
    {
        //搜尋間隔
        private const float SEARCH_INTERVAL = 1;
        private const float COLLIDER_RADIUS = 800;

        private Fish2D m_FlashFish;
        private float m_SendTime = -1;
        private int m_MaxFishes = 10;
        private SkillSystem m_SkillSystem;
        private FishMaintainer m_FishMaintainer;

        private void Awake()
        {
            m_FlashFish = GetComponentInParent<Fish2D>();
            if (m_FlashFish == null)
            {
                Debug.LogError("SkillFlashRange Fish2D is null!");
                gameObject.SetActive(false);
                return;
            }

            m_FishMaintainer = FishMaintainer.Instance;
            m_SkillSystem = GameClient.Instance.getSkillSystem();
        }


        public void SendFishes()
        {
            if (!m_FlashFish.IsAttackable())
                return;

            if (m_SkillSystem != null)
            {
                // An empty result sends nothing. If the flash fish was the only hit, removing it
                // still leaves an empty array, and that array is sent.
                List<int> FlashedFishIDs = m_FishMaintainer.GetRangeAttackableID(transform.position, COLLIDER_RADIUS, m_MaxFishes);
                //移除本體
                if (FlashedFishIDs.Count <= 0)
                    return;
                FlashedFishIDs.Remove(m_FlashFish.sid);
                m_SkillSystem.SendRangeFishes(ESkillType.Flash, m_FlashFish.sid, FlashedFishIDs.ToArray());
            }
        }
    }
}
