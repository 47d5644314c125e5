/*
 * Configures one odds-table cell: it sets the icon and text when their references exist, then
 * places the cell at a local position with scale reset to one.
 */
using UnityEngine;

namespace OceanTreasure
{
    public class Info_OddsItem : MonoBehaviour 
    {
        public UnityEngine.UI.Image FishIcon;
        public UnityEngine.UI.Text OddsText;

        public void Init(Sprite IconImg,string Text,Vector3 Position)
        {
            if (FishIcon != null)
            {
                FishIcon.sprite = IconImg;
            }
            if (OddsText != null)
            {
                OddsText.text = Text;
            }

            transform.localPosition = Position;
            transform.localScale= Vector3.one;
        }
    }
}
