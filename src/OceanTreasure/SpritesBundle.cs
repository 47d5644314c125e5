using System.Collections.Generic;
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>A set of sprites looked up by sprite name (SpriteDic), from the list set in the inspector.</summary>
    public class SpritesBundle : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] m_Sprites = new Sprite[0];

        private Dictionary<string, Sprite> m_SpriteDic;

        public Dictionary<string, Sprite> SpriteDic
        {
            get
            {
                if (m_SpriteDic == null)
                {
                    m_SpriteDic = new Dictionary<string, Sprite>();
                    foreach (Sprite sprite in m_Sprites)
                        m_SpriteDic[sprite.name] = sprite;
                }
                return m_SpriteDic;
            }
        }
    }
}
