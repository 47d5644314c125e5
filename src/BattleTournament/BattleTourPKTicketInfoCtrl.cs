/*
 * Shows the player's PK ticket count and starts the ticket purchase flow. SetPkTicketNum stores a
 * non-negative count in PlayerData and shows it on the label, or shows a dash otherwise.
 * ClickBuyTicket turns on the lobby loading indicator, asks BuyCtrl for the product list and
 * subscribes a handler to BuyCtrl's static product-list callback. That handler hides the loading
 * indicator and unsubscribes itself on every exit path, and it opens the "BuyTicket" window only
 * when the reply holds a non-empty product array.
 */
using UnityEngine;
using DeltaDNA;

namespace BattleTournament
{
    public class BattleTourPKTicketInfoCtrl: BattleTourBase {

        public UILabel m_PKTicketNumLebel;

        //  設定顯示PK卷張數
        public void SetPkTicketNum(int _ticketNum)
        {
            // A negative count is treated as unknown: the label shows "-" and the value stored in
            // PlayerData is left as it was.
            if (_ticketNum >= 0)
            {
                PlayerData.Instance.m_iPKTicket = _ticketNum;
                m_PKTicketNumLebel.text = _ticketNum.ToString();
            }
            else
            {
                m_PKTicketNumLebel.text = "-";
            }
        }

        //  打開How To打劣想說明Window
        public void OpenHowToPlayWindow()
        {
            PlayButtonClickSound();
            JSON jsonData = new JSON();
            BattleTourWindowHandler.Instance.OpenMsg("HowToPlay", jsonData);
        }

        private void PlayButtonClickSound() {
            BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.BUTTON_CLICK);
        }


        public void ClickBuyTicket()
        {
            PlayButtonClickSound();
            BattleTourLobby.Instance.SetLoadingActive(true);
            GetPkProductList();
        }

        void GetPkProductList()
        {
            BuyCtrl.Instance.GetPKTicketProductList();
            // The callback is static, so the handler has to be removed after one reply, or later
            // product-list replies would also reach this instance.
            BuyCtrl.s_ProductListCallback += GetPkProductListCallback;
        }

        void GetPkProductListCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            // A non-Ok status or a missing body ends the flow here with only an error log, no
            // window.
            if (status != Ark.ArkClient.ResultStatus.Ok || arkData == null)
            {
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
                BattleTourLobby.Instance.SetLoadingActive(false);
                BuyCtrl.s_ProductListCallback -= GetPkProductListCallback;
                return;
            }
            Debug.Log(arkData.serialized, Debug.PrintLevel.all);

            JSON rStatus = arkData.ToJSON("status");
            int iErrorID = rStatus.ToInt("id");
            string strMsg = rStatus.ToString("msg");


            JSON jsonData = arkData.ToJSON("data");
            // The server reports its own errors in status.id; any non-zero id, or a missing data
            // object, ends the flow like a transport failure.
            if (iErrorID != 0 || jsonData == null)
            {
                Debug.LogError("伺服器回傳iErrorID:" + iErrorID + "," + strMsg);
                BattleTourLobby.Instance.SetLoadingActive(false);
                BuyCtrl.s_ProductListCallback -= GetPkProductListCallback;
                return;
            }

            JSON jsonDataArray = jsonData.ToJSON("products");

            // An absent or empty products array closes the loading indicator without opening any
            // window.
            if (jsonDataArray != null && jsonDataArray.fields.Count > 0)
            {
                BattleTourWindowHandler.Instance.OpenMsg("BuyTicket", jsonDataArray);
            }
            BattleTourLobby.Instance.SetLoadingActive(false);
            BuyCtrl.s_ProductListCallback -= GetPkProductListCallback;


        }

        private enum Sound
        {
            BUTTON_CLICK = 3,
        }

    }
}
