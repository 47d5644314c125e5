/*
 * Switches a uGUI Button between enabled and disabled looks, and swaps its sprite and label from
 * an inspector list of styles. Enabling and disabling set interactable and tint the target graphic
 * and the first child Text with the button's own normal or disabled colour. Awake caches the
 * Button, so these calls do nothing on an object without one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace OceanTreasure
{
    public class ButtonTool : MonoBehaviour
    {
        private Button m_Button;

        [Serializable]
        public class ButtonStyle
        {
            public Sprite Background;
            public MultLangSet LangSet;
            public int WordIndex;
        }
        public List<ButtonStyle> ButtonStyleList = new List<ButtonStyle>();

        void Awake()
        {
            m_Button = GetComponent<Button>();
        }
        public void SetButtonDisable()
        {
            if (m_Button == null)
                return;
            m_Button.targetGraphic.color = m_Button.colors.disabledColor;
            m_Button.interactable = false;
            m_Button.GetComponentInChildren<Text>().color = m_Button.colors.disabledColor;
        }
        public void SetButtonEable()
        {
            if (m_Button == null)
                return;
            m_Button.interactable = true;
            m_Button.targetGraphic.color = m_Button.colors.normalColor;
            m_Button.GetComponentInChildren<Text>().color = m_Button.colors.normalColor;
        }
        /// <summary>
        /// GetComponentInChildren checks this object before its children, so the Image and Text
        /// found may be on the button itself. A WordIndex of zero or below keeps the current label,
        /// so a style can change only the sprite.
        /// </summary>
        public void SetButtonStyle(int StyleIndex)
        {
            if (ButtonStyleList == null)
                return;
            if (StyleIndex >= ButtonStyleList.Count)
                return;
            Image Background = GetComponentInChildren<Image>();
            Text Word = GetComponentInChildren<Text>();
            if (Background != null)
                Background.sprite = ButtonStyleList[StyleIndex].Background;
            if (Word != null)
            {
                int _WordIndex = ButtonStyleList[StyleIndex].WordIndex;
                if (_WordIndex > 0)
                    Word.text = MultLang.GetText(ButtonStyleList[StyleIndex].LangSet, _WordIndex);
            }
        }
    } 
}
