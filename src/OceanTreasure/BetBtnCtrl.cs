/*
 * Swaps the bet add and minus buttons between their normal and pressed looks: a pressed call shows
 * the pressed overlay and the shared base overlay and sets the normal image's alpha to 0, and a
 * release call does the reverse. Start hides every overlay, and SetBtnActive shows or hides both
 * buttons together.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OceanTreasure
{
    public class BetBtnCtrl : MonoBehaviour
    {
        [SerializeField]
        GameObject m_AddBtn;
        [SerializeField]
        GameObject m_AddBtnPressed;
        [SerializeField]
        GameObject m_MinusBtn;
        [SerializeField]
        GameObject m_MinusBtnPressed;
        [SerializeField]
        GameObject m_BaseUIPressed;
        Image m_AddBtnImage;
        Image m_MinusBtnImage;
        // Use this for initialization
        void Start()
        {
            // Both button objects must be assigned, since their images are read here without a
            // null check.
            m_AddBtnImage = m_AddBtn.GetComponent<Image>();
            m_MinusBtnImage = m_MinusBtn.GetComponent<Image>();

            if (m_BaseUIPressed != null)
                m_BaseUIPressed.SetActive(false);
            if (m_AddBtnPressed != null)
                m_AddBtnPressed.SetActive(false);
            if (m_MinusBtnPressed != null)
                m_MinusBtnPressed.SetActive(false);
        }

        /// <summary>
        /// Only the normal buttons are toggled; the pressed overlays keep whatever state they have.
        /// </summary>
        public void SetBtnActive(bool active)
        {
            if (m_AddBtn != null)
                m_AddBtn.SetActive(active);
            if (m_MinusBtn != null)
                m_MinusBtn.SetActive(active);
        }
        /// <summary>
        /// Passing true hides the add button image behind its overlay; passing false turns the
        /// overlays off and sets the image alpha back to 255.
        /// </summary>
        public void AddBtnPressed(bool active)
        {
            if (m_AddBtnPressed != null)
                m_AddBtnPressed.SetActive(active);
            if (m_AddBtnImage != null)
            {
                Color color = m_AddBtnImage.color;
                if(active)
                {
                    color.a = 0;
                }else
                {
                    color.a = 255;
                }
                m_AddBtnImage.color = color;
            }
            // The base overlay is shared with MinusBtnPressed, so releasing either button turns it
            // off even if the other is still held.
            if (m_BaseUIPressed != null)
                m_BaseUIPressed.SetActive(active);
        }
        public void MinusBtnPressed(bool active)
        {
            if (m_MinusBtnPressed != null)
                m_MinusBtnPressed.SetActive(active);
            if (m_MinusBtnImage != null)
            {
                Color color = m_MinusBtnImage.color;
                if (active)
                {
                    color.a = 0;
                }
                else
                {
                    color.a = 255;
                }
                m_MinusBtnImage.color = color;
            }
            if (m_BaseUIPressed != null)
                m_BaseUIPressed.SetActive(active);
        }
    }
}
