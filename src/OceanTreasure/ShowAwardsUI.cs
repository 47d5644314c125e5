using System;
using System.Collections.Generic;
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>The award UI's pictures: the special fish and title sprites by their id.</summary>
    public class ShowAwardsUI : MonoBehaviour
    {
        [Serializable]
        public class SpecialFishSprite
        {
            public int ID;
            public Sprite Sprite;
        }

        [SerializeField]
        private List<SpecialFishSprite> m_SpecialFishSprites = new List<SpecialFishSprite>();

        /// <summary>The sprite set for this id, null when there is none.</summary>
        public Sprite GetSpecialFishSprite(int id)
        {
            SpecialFishSprite found = m_SpecialFishSprites.Find(s => s.ID == id);
            return found != null ? found.Sprite : null;
        }
    }
}
