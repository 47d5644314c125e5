/*
 * Shows purchase buttons for each price type found in the given product data and reports the
 * chosen product through Event_OnClickProduct. Both buttons are disabled as soon as one is
 * clicked. When the event is raised, re-enabling them through ButtonEnable is left to the caller.
 * The gem button first checks the ticket balance and opens a purchase screen if it is short.
 */
using System;
using UnityEngine;

namespace TreasureGame
{
    public class TreasureProduct : MonoBehaviour
    {
        public Action<ProductData> Event_OnClickProduct;

        public Action Event_OpenPurchaseUI;

        [Serializable]
        public class ProductUI
        {
            public EPriceType PriceType;
            public GameObject Root;
            public Collider ButtonCollider;
            public UILabel CostLabel;
            [NonSerialized]
            public int DataIndex = -1;
        }

        [SerializeField]
        private UISprite[] m_ChestIcons;

        [SerializeField]
        private UILabel m_GemLabel;
        [SerializeField]
        private UILabel m_RealMoneyLabel;

        public int MultLangIndex;
        public ProductUI[] ProductList;

        private ProductData[] m_ProductData;

        public void Set(int BoxLevel, ProductData[] Data)
        {
            BoxLevel += 1;
            // The clone is kept because the loop below overwrites entries in the caller's array.
            m_ProductData = (ProductData[])Data.Clone();
            for(int i = 0, j = ProductList.Length; i < j; i++)
            {
                ProductUI _Obj = ProductList[i];
                // Each slot takes the first entry whose PriceType matches. A slot with no match is
                // hidden.
                _Obj.DataIndex = Array.FindIndex(Data, (ProductData o) => o.PriceType == _Obj.PriceType);
                if(_Obj.DataIndex < 0)
                {
                    _Obj.Root.SetActive(false);
                }
                else
                {
                    _Obj.Root.SetActive(true);
                    ProductData _TmpData = Data[_Obj.DataIndex];
                    string _Lang = MultLang.GetText(MultLangSet._Lobby, MultLangIndex);
                    _Obj.CostLabel.text = _TmpData.Price.ToString();
                    // Replaces the matched entry in the caller's array with a default value. The
                    // click handlers read m_ProductData, the clone taken earlier, and so still see
                    // the original values.
                    Data[_Obj.DataIndex] = new ProductData();
                }
            }
        }

        public void OnClickGemCost()
        {
            if (MainGameAudioManager.Instance != null)
            {
                MainGameAudioManager.Instance.PlayDoUISound(true);
            }

            // Disabling first stops a second click while the first one is being handled.
            ButtonEnable(false);
            // Slot 0 is treated as the gem-priced button.
            ProductUI _Product = ProductList[0];
            ProductData _Data = m_ProductData[_Product.DataIndex];
            // Only with enough tickets is the product reported; the buttons then stay disabled.
            if (PlayerData.Instance.m_iTicketBalance >= _Data.Price)
            {
                if (Event_OnClickProduct != null)
                {
                    Event_OnClickProduct(_Data);
                }
            }
            else
            {
                if(Event_OpenPurchaseUI != null)
                {
                    Event_OpenPurchaseUI();
                }
                else
                {
                    ShowUIManager.Instance.ShowBuyGemUI();
                }
                // Re-enabled only on the purchase-screen path, so the player can try again.
                ButtonEnable(true);
            }
        }

        public void OnClickMoneyCost()
        {
            if (MainGameAudioManager.Instance != null)
            {
                MainGameAudioManager.Instance.PlayDoUISound(true);
            }

            ButtonEnable(false);
            // Slot 1 is treated as the real-money button; no balance check is done here.
            ProductUI _Product = ProductList[1];
            ProductData _Data = m_ProductData[_Product.DataIndex];
            if(Event_OnClickProduct != null)
            {
                Event_OnClickProduct(_Data);
            }
        }
        
        public void ButtonEnable(bool IsEnable)
        {
            for(int i = 0; i < ProductList.Length; i++)
            {
                ProductList[i].ButtonCollider.enabled = IsEnable;
                UIButton _ProductButton = ProductList[i].ButtonCollider.GetComponent<UIButton>();
                // The UIButton state is set as well, so the visuals match the collider.
                _ProductButton.state = IsEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
            }
        }

    }
}
