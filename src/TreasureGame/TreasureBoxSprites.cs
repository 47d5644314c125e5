using UnityEngine;

namespace TreasureGame
{
    /// <summary>
    /// The chest sprites of each box level (closed and open), in one atlas. A sprite name's "{i}"
    /// stands for the level counted from 1.
    /// </summary>
    public class TreasureBoxSprites : MonoBehaviour
    {
        public UIAtlas SpriteAtlas;
        [SerializeField] private BoxSpritesData[] m_Boxes;

        public int Length
        {
            get { return m_Boxes.Length; }
        }

        /// <summary>
        /// The level's sprites; a level past the last gets the last level's.
        /// </summary>
        public BoxSpritesData GetBoxSprite(int Index)
        {
            int _Index = Mathf.Clamp(Index, 0, m_Boxes.Length - 1);
            BoxSpritesData _Data = new BoxSpritesData();
            _Data.CloseBox = Name(m_Boxes[_Index].CloseBox, _Index);
            _Data.OpenBox = Name(m_Boxes[_Index].OpenBox, _Index);
            return _Data;
        }

        public string GetCloseBox(int Index)
        {
            return GetBoxSprite(Index).CloseBox;
        }

        public string GetOpenBox(int Index)
        {
            return GetBoxSprite(Index).OpenBox;
        }

        private static string Name(string Sprite, int Index)
        {
            return Sprite.Replace("{i}", (Index + 1).ToString());
        }
    }
}
