/*
 * Shows a running money total: Show resets it to zero and sets the ScrollingNumber's Gap to the
 * total bet, UpdateMoney adds amounts to the scroll target, and the ScrollingNumber calls
 * UpdateMoneyText back as it moves. Hide can shrink the panel with a tween before deactivating it.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;




namespace OceanTreasure
{
    public class PlayerUIDrill : MonoBehaviour
    {
        [SerializeField]
        private Text m_MoneyLabel;

        [SerializeField]
        private ScrollingNumber m_Scrolling;

        private double m_Money;

        public bool IsShow;




        #region Life Method

        void Start()
        {
            m_Scrolling.m_UpdateNumberEvent.AddListener(UpdateMoneyText);
        }


        void OnDestroy()
        {
            m_Scrolling.m_UpdateNumberEvent.RemoveAllListeners();
        }




        public void Show(int TotalBet, bool IsTween = false)
        {
            // Initial 
            m_Money = 0;
            m_MoneyLabel.text = "0";
            m_Scrolling.Gap = TotalBet;

            gameObject.SetActive(true);
            IsShow = true;

            if (IsTween)
            {
                transform.DOScale(0.1f, 0.5f).From().SetEase(Ease.OutElastic);
            }
        }




        public void Hide(bool IsTween = false)
        {
            IsShow = false;

            if (IsTween)
            {
                // Scale is reset to one after the tween so the next Show starts at normal size.
                transform.DOScale(0.1f, 0.5f).SetEase(Ease.InElastic).OnComplete(() =>
                {
                    transform.localScale = Vector3.one;
                    gameObject.SetActive(false);

                });
            }
            else
                gameObject.SetActive(false);
        }


        #endregion




        /// <summary>
        /// Negative amounts are ignored; the label is not set here but follows as the scroller
        /// reports values.
        /// </summary>
        public void UpdateMoney(double AddMoney)
        {
            if (AddMoney < 0) { return; }
            m_Money += AddMoney;

            m_Scrolling.TargetNum = m_Money;
        }




        public void UpdateMoneyText(double Money)
        {
            m_MoneyLabel.text = Money.ToString("N0");
        }
    }
}
