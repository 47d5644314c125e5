/*
 * Runs the ticket purchase window. On enable it reads BuyCtrl's product list into local records
 * and fills the matching ProductUI slots, whose buy clicks are routed back here. A click finds the
 * slot by reference and checks that BuyCtrl exists, is idle and has an initialised store. It then
 * sends the order and subscribes a one-shot callback while a loading circle shows. The callback
 * hides the circle, shows the purchase result, pushes the new ticket count to the lobby and closes
 * the window. ParserData builds the same records from a JSON map sorted by price.
 */
using System;
using System.Collections.Generic;
using Ark;
using UnityEngine;

namespace BattleTournament
{
    public class PKBuyTicketWindow : BattleTourMsgBase
    {
        /// <summary>
        /// Slot i shows m_PKProductInfoAry[i], and i is the position sent with the order.
        /// </summary>
        public ProductUI[] m_ProductUIAry;

        private struct PKProductInfo
        {
            public double m_dAmount;
            public double m_dPrice;
            public string m_strId;
            public string m_strKey;
        }

        private PKProductInfo[] m_PKProductInfoAry;
        /// <summary>
        /// Set after the first load so each slot's buy handler is added only once, even when data
        /// is reloaded.
        /// </summary>
        private bool m_IsDataSet;
        private bool m_bIsBuying = false;
        /// <summary>
        /// Starts at -1 before any load.
        /// </summary>
        private int m_iDataHashCode = -1;


        private void OnDisable()
        {

        }

        private void OnEnable()
        {
            // A missing or empty list is logged, and earlier records and slot displays stay as
            // they were.
            if (null == BuyCtrl.s_PKTicketProductList ||
                BuyCtrl.s_PKTicketProductList.Count <= 0 )
            {
                Debug.LogError("資料錯誤");
                return;
            }

            // Reloads when m_data's hash differs from the stored value, which holds the product
            // list's hash after a load.
            if (m_iDataHashCode != m_data.GetHashCode())
            {
                GetProductData(BuyCtrl.s_PKTicketProductList);
                m_iDataHashCode = BuyCtrl.s_PKTicketProductList.GetHashCode();
            }
        }

        /// <summary>
        /// 取得商品資訊
        /// </summary>
        /// <param name="dataList"></param>
        private void GetProductData(List<ProductInfo> dataList)
        {
            // Requires m_ProductUIAry to have at least as many slots as the list. Product order
            // follows the list order, and m_strKey stays unset on this path.
            m_PKProductInfoAry = new PKProductInfo[dataList.Count];
            for (int i = 0; i < dataList.Count ; i++)
            {
                ProductInfo productInfo = dataList[i];
                double pktickets = productInfo.m_dTotalPKTicket;
                string pid = productInfo.m_sProductID;
                double price = productInfo.m_dPrice;

                m_PKProductInfoAry[i].m_dAmount = pktickets;
                m_PKProductInfoAry[i].m_dPrice = price;
                m_PKProductInfoAry[i].m_strId = pid;

                m_ProductUIAry[i].SetData(m_PKProductInfoAry[i].m_dAmount, m_PKProductInfoAry[i].m_dPrice);
                if (!m_IsDataSet)//註冊一次就好
                {
                    m_ProductUIAry[i].m_OnBuyClickEvent += OnBuyClickEvent;
                }
            }
            m_IsDataSet = true;
        }
        
        /// <summary>
        /// 解析Json
        /// </summary>
        /// <param name="jsonData">Json格式</param>
        private void ParserData(JSON jsonData)
        {
            //排序價錢
            string[] keysAry = new string[jsonData.fields.Keys.Count];
            // The keys are copied into an array so they can be reordered in step with their
            // prices.
            jsonData.fields.Keys.CopyTo(keysAry, 0);

            float[] priceAry = new float[keysAry.Length];
            for (int i = 0; i < keysAry.Length; i++)
            {
                JSON itemData = jsonData.ToJSON(keysAry[i]);
                priceAry[i] = itemData.ToFloat("price");
            }

            // Bubble sort ascending, moving keys with prices. For example, prices 30, 10, 20 with
            // keys a, b, c end as 10, 20, 30 with b, c, a.
            for (int pass = 0; pass < priceAry.Length - 1; pass++)
            {
                for (int i=0; i< priceAry.Length - 1; i++)
                {
                    if (priceAry[i] > priceAry[i+1] )
                    {
                        float tempPrice = priceAry[i + 1];
                        priceAry[i + 1] = priceAry[i];
                        priceAry[i] = tempPrice;
                        string tempKey = keysAry[i + 1];
                        keysAry[i + 1] = keysAry[i];
                        keysAry[i] = tempKey;
                        continue;
                    }
                }
            }


            m_PKProductInfoAry = new PKProductInfo[keysAry.Length];
            for (int i =0; i< keysAry.Length && i < m_PKProductInfoAry.Length; i++  )
            {
                // Each item is read again by its sorted key. The ticket count comes from the
                // nested total_item object, and the price is read again rather than taken from
                // priceAry.
                JSON itemData = jsonData.ToJSON(keysAry[i]);
                JSON itemTotal = itemData.ToJSON("total_item");
                int pktickets = itemTotal.ToInt("pkticket");
                string pid = itemData.ToString("product_id");
                float price = itemData.ToFloat("price");

                m_PKProductInfoAry[i].m_dAmount = pktickets;
                m_PKProductInfoAry[i].m_dPrice = price;
                m_PKProductInfoAry[i].m_strId = pid;
                m_PKProductInfoAry[i].m_strKey = keysAry[i];


                // Slot i gets the i-th cheapest product.
                m_ProductUIAry[i].SetData(m_PKProductInfoAry[i].m_dAmount, m_PKProductInfoAry[i].m_dPrice);
                if (!m_IsDataSet)//註冊一次就好
                {
                    m_ProductUIAry[i].m_OnBuyClickEvent += OnBuyClickEvent;
                }
            }

            m_IsDataSet = true;
        }

        /// <summary>
        /// 當購幣按鈕點擊後
        /// </summary>
        /// <param name="sender">發送者</param>
        /// <param name="args">發送時期</param>
        private void OnBuyClickEvent(System.Object sender, System.EventArgs args)
        {
            if (null == sender)
            {
                Debug.LogError("sender is null");
                return;
            }
            int key = -1;
            // Matches the sender against the slots by Equals. A sender that is not one of them
            // leaves key at -1, and the click is ignored.
            for (int i=0; i< m_ProductUIAry.Length; i++)
            {
                if (m_ProductUIAry[i].Equals(sender))
                {
                    key = i;
                    break;
                }
            }

            if (key != -1)
            {
                string productId = m_PKProductInfoAry[key].m_strId;
                if (null == BuyCtrl.Instance)
                {
                    Debug.LogError("購幣的模組 BuyCtrl is null");
                    return;
                }
                // Rejects the click while another purchase is still in progress.
                if (BuyCtrl.Instance.IsBuying)
                {
                    Debug.LogError("購幣的模組 BuyCtrl 正在處理購幣");
                    return;
                }
                if (!BuyCtrl.Instance.IsStoreInited)
                {
                    // An uninitialised store shows a payment error message, and no order is sent.
                    SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg
                        , Txt.ERROR_CHECK_PAYMENT, PushBtnEventType.NONE, Txt.NON, Txt.NON);
                    return;
                }

                // Sends the slot index rather than the product ID, so slot order must match the
                // order of BuyCtrl's product list as loaded by GetProductData.
                BuyCtrl.Instance.SendMakeOrder(ProductInfo.Type.PKTicket, key);
                // Subscribed after sending. The handler removes itself on its first call, so each
                // order is handled once.
                BuyCtrl.s_BuyProductCallback += BuyProductCallback;
                BattleTourWindowHandler.Instance.ShowLoadingCircle(true);
            }
        }

        private void BuyProductCallback(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            // Unsubscribing and hiding the loading circle come before any early return, so
            // failures do not leave either behind.
            BuyCtrl.s_BuyProductCallback -= BuyProductCallback;
            BattleTourWindowHandler.Instance.ShowLoadingCircle(false);
            //伺服器回傳
            if (status != ArkClient.ResultStatus.Ok || arkData == null)
            {
                //處理伺服器回傳的錯誤訊息
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
                return;
            }

            // The purchase result comes from BuyCtrl. Rotary wheel data is handed to
            // SystemMessageControl only when it has been initialised.
            GetProductData _glectData = BuyCtrl.Instance.ObtainProductData;

            //檢查是否有獲得轉輪, 獲得轉輪的物件轉動轉輪
            if (_glectData.m_RotaryData.IsInit())
            {
                SystemMessageControl.RotaryWheelData = _glectData;
            }
            SystemMessageControl.ShowBuyInfoWithVpAdd(gameObject.transform.parent.gameObject, true, _glectData);

            Debug.Log(arkData.serialized);
            JSON status_obj = arkData.ToJSON("status");
            int iErrorID = status_obj.ToInt("id");
            string sMsg = status_obj.ToString("msg");

            JSON jsonData = arkData.ToJSON("data");
            // A non-zero status id or missing data stops here, before the lobby update and before
            // the window closes.
            if (iErrorID != 0 || jsonData == null)
            {
                Debug.LogError("伺服器回傳iErrorID:" + iErrorID + "," + sMsg);
                return;
            }

            #region 大廳金額顯示更新-OnBet
            JSON gameData = jsonData.ToJSON("game");
            JSON userData = gameData.ToJSON("after_user_data");
            // A missing pkticket field yields -1, and the lobby count is then left unchanged.
            int dAmount = userData.fields.ContainsKey("pkticket") ? userData.ToInt("pkticket") : -1;
            if (dAmount != -1 && null != BattleTourLobby.Instance)
            {
                BattleTourLobby.Instance.UpdatePKTicketAmount(dAmount);
            }
            #endregion

            #region 回傳大廳大過關比賽房間票數
            //提早關閉視窗
            OnClose();
            #endregion
        }
    }
}
