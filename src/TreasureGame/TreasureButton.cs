using UnityEngine;

namespace TreasureGame
{
    /// <summary>
    /// The treasure game's draw button: enabled while a draw may be made; it shows the keys held
    /// out of the keys a draw needs, or that the draw is over.
    /// </summary>
    public class TreasureButton : MonoBehaviour
    {
        [SerializeField] private UIButton m_Button;
        [SerializeField] private UILabel m_KeyLabel;
        [SerializeField] private GameObject m_EndObject;

        public void SetButtonEnable(bool Flag)
        {
            m_Button.isEnabled = Flag;
        }

        /// <summary>
        /// Status is the game's EGameStatus; Key of MaxKey keys are held.
        /// </summary>
        public void SetText(int Status, int Key, int MaxKey)
        {
            bool _IsEnd = Status >= (int)EGameStatus.END;
            m_EndObject.SetActive(_IsEnd);
            m_KeyLabel.gameObject.SetActive(!_IsEnd);
            m_KeyLabel.text = Key + "/" + MaxKey;
        }
    }
}
