/*
 * Sets up a seat's money and diamond buttons: for seats 1 and 2, init hides the left and right
 * versions of both buttons.
 */
using UnityEngine;
using LanreBex;

namespace OceanTreasure
{
    public class PlayerOperation : MonoBehaviour
    {
        [SerializeField]
        private RectTransform m_LeftMoneyBG;
        [SerializeField]
        private RectTransform m_LeftDiamonBG;
        [SerializeField]
        private RectTransform m_RightMoneyBG;
        [SerializeField]
        private RectTransform m_RightDiamonBG;


        [SerializeField]
        private GameObject m_RightMoneyBtn;
        [SerializeField]
        private GameObject m_LeftMoneyBtn;
        [SerializeField]
        private GameObject m_RightDiamonBtn;
        [SerializeField]
        private GameObject m_LeftDiamonBtn;

        public void init(int _SeatID)
        {
            // Seats 0, 3 and any other value leave the buttons as they are.
            if (_SeatID == 1 || _SeatID == 2)
                OnRight();
        }

        private void OnRight()
        {
            // All four buttons must be assigned, since they are used here without null checks.
            m_LeftDiamonBtn.SetActive(false);
            m_LeftMoneyBtn.SetActive(false);
            m_RightDiamonBtn.SetActive(false);
            m_RightMoneyBtn.SetActive(false);
        }

        public void MoneyBtnOnClick()
        {
            PopWindow_Global popWindow = PopWindow_Global.Instance;
        }

        public void DiamonBtnOnClick()
        {
            PopWindow_Global popWindow = PopWindow_Global.Instance;
        }
    }

}
