/*
 * Runs the client side of a key-chest game against the server through NetworkConnt. Each Send
 * method builds a JSON command body and sends it. Each of the four ...Recieve callbacks checks the
 * reply with CheckCallbackError, parses it and raises one of the public Action events. BoxID,
 * BoxLevel, GameStatus, ChooseCount and TreasureBoxs are shared state: replies write them and
 * later requests or parsers read them. Every request except SendEnter carries BoxID. Purchases,
 * whether made with in-game currency or through BuyCtrl, end in ParseTreasure. Every Send method
 * except SendBuyUSD returns at once when GameManager.m_bIsNetworkMode is false.
 */
using UnityEngine;
using System;
using SimpleJSON_ArkFixed;

namespace TreasureGame
{
    public class TreasureSystem
    {
        const string m_AppID = "com.example.slots";
        /// <summary>
        /// Raised with an EnterGameArgs only when the enter reply is in NONE or CAN_DRAW state; a
        /// game already in progress raises Event_Recovery with a DrawArgs instead.
        /// </summary>
        public Action<EventArgs> Event_Enter;
        public Action<EventArgs> Event_Recovery = null;
        /// <summary>
        /// Receives the reply's remain_times value, the number of draws the player starts with.
        /// </summary>
        public Action<int> Event_StartDraw;
        public Action<EventArgs> Event_DrawFinished;
        public Action<EventArgs> Event_BuyFinished;
        /// <summary>
        /// Raised with no arguments when a store purchase is cancelled or fails, or when its reply
        /// has no positive box id.
        /// </summary>
        public Action Event_BuyError;

        /// <summary>
        /// Updated by the recovery, start-draw and purchase replies and sent back in the start,
        /// select, buy and end requests; the normal enter path does not change it.
        /// </summary>
        public int BoxID;
        public int BoxLevel;
        /// <summary>
        /// Falls back to a new empty TreasureData until a normal-mode enter reply has filled
        /// TreasureBoxs, and otherwise indexes the level-sorted array with BoxLevel.
        /// </summary>
        public TreasureData NowTreasure
        {
            get 
            {
                if (TreasureBoxs == null)
                    return new TreasureData();

                return TreasureBoxs[BoxLevel];
            }
        }
        public EGameStatus GameStatus;
        /// <summary>
        /// Reset to 0 on enter, recounted from the selected prizes on recovery, and incremented
        /// before each select request, so the first draw sends times = 1.
        /// </summary>
        public int ChooseCount;
        public TreasureData[] TreasureBoxs;
        /// <summary>
        /// Kept between SendDrawFinished and its reply so that OnDrawFinishedRecieve can copy the
        /// picked slot into DrawFinishedArgs.
        /// </summary>
        private int SelectedIndex;

        private string m_PayType = string.Empty;
        private NetworkConnt m_Net;

        public TreasureSystem()
        {
            m_Net = NetworkConnt.Instance;
            m_PayType = "GooglePlay";
        }

        ~TreasureSystem()
        {
            Event_BuyFinished = null;
            Event_DrawFinished = null;
            Event_Enter = null;
            Event_Recovery = null;
            Event_StartDraw = null;
        }

        public PrizeInfo[] GetBoxPrizeInfos(int Index, bool Open = true)
        {
            return GetBoxPrizeInfos(TreasureBoxs[Index], Open);
        }

        /// <summary>
        /// Maps prizes one to one, in order, applying the same Open and Selected flags to every
        /// entry; a box with no prizes yields an empty array.
        /// </summary>
        public PrizeInfo[] GetBoxPrizeInfos(TreasureData Box, bool Open = true, bool Selected = false)
        {
            PrizeData[] _Prizes = Box.Prizes;
            PrizeInfo[] _PrizeInfos = new PrizeInfo[_Prizes.Length];
            for (int i = 0; i < _PrizeInfos.Length; i++)
            {
                _PrizeInfos[i] = new PrizeInfo(_Prizes[i], Open, Selected);
            }
            return _PrizeInfos;
        }

        #region API

        /// <summary>
        /// 進入 鑰匙寶箱 遊戲
        /// </summary>
        public void SendEnter()
        {
            if (!GameManager.m_bIsNetworkMode)
                return;

            JSON cmdBodyJson = new JSON();
            cmdBodyJson["pay_type"] = m_PayType;
            cmdBodyJson["app_id"] = m_AppID;

            m_Net.sendCmd(CMD.ENTER_TREASURE_GAME, cmdBodyJson, CmdData.LEVEL.NORMAL, OnEnterRecieve, 0, null);
        }

        /// <summary>
        /// Handles the enter reply by reading the box level and game state, then hands the data to
        /// the normal or recovery parser.
        /// </summary>
        private void OnEnterRecieve(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
        {
            // CheckCallbackError returns true when the reply is usable, so a false result stops
            // parsing with no event raised.
            bool _Error = CheckCallbackError("ENTER_TREASURE_GAME", sArkType, status, cmdData, sSN);
            if (!_Error)
                return;

            JSON _Data = cmdData.ToJSON("data");
            // box_lv is used as a zero-based index into TreasureBoxs once that array has been
            // sorted by Level.
            BoxLevel = _Data.ToInt("box_lv");
            GameStatus = (EGameStatus)_Data.ToInt("game_state");
            ChooseCount = 0;

            // Any other state, such as END or ERROR, falls through: TreasureBoxs is left as it was
            // and no event is raised.
            switch (GameStatus)
            {
                case EGameStatus.NONE:
                case EGameStatus.CAN_DRAW:
                    ParseEnterOnNormalMode(_Data);
                    break;

                case EGameStatus.GAMING:
                case EGameStatus.GAMING_WAIT_BUY:
                    ParseDrawFinishedOnRecoverMode(_Data);
                    break;
            }
        }

        private void ParseEnterOnNormalMode(JSON Data)
        {
            JSON[] _TreasuresJsons = Data.ToArray<JSON>("treasure");
            TreasureBoxs = new TreasureData[_TreasuresJsons.Length];
            for (int i = 0; i < TreasureBoxs.Length; i++)
            {
                TreasureBoxs[i] = new TreasureData(_TreasuresJsons[i]);
            }

            // Sorting by Level makes the array position equal the box level, which both the
            // BoxLevel lookup below and the win subtraction loop depend on.
            Array.Sort(TreasureBoxs, (C1, C2) => C1.Level.CompareTo(C2.Level));

            EnterGameArgs _Args = new EnterGameArgs();
            _Args.Keys = Data.ToInt("keys");
            _Args.NeedKeys = Data.ToInt("need_keys");
            _Args.Wins = Data.ToDouble("total_win");
            _Args.TimeLeft = Data.ToInt("time_left");
            _Args.OddsLimit = Data.ToInt("odds_limit");
            _Args.BetLimit = Data.ToDouble("bet_limit");
            // Requires box_lv to be less than the number of treasure entries in the reply.
            _Args.NowBoxInfo = TreasureBoxs[BoxLevel];

            // Converts the cumulative total_win into progress inside the current box by
            // subtracting the StandardWin of every lower box; e.g. total_win 1500 at BoxLevel 2
            // with standard wins 500 and 800 gives Wins = 200.
            double _CheckWin = _Args.Wins;
            for (int i = 0; i < BoxLevel; i++)
            {
                double _StdWin = TreasureBoxs[i].StandardWin;
                _CheckWin -= _StdWin;
            }
            _Args.Wins = _CheckWin;

            if (Event_Enter != null)
            {
                Event_Enter(_Args);
            }
        }

        private void ParseDrawFinishedOnRecoverMode(JSON Data)
        {
            // BoxID is set before GetDrawData runs so that any products parsed there are stamped
            // with the restored box id.
            BoxID = Data.ToInt("box_id");

            DrawArgs _Args = GetDrawData(Data);
            // ChooseCount is rebuilt from the prizes flagged IsSelected, so the next select
            // request continues the count; this step depends on the reply containing an awards
            // array, because GetDrawData only fills Prizes from it.
            ChooseCount = 0;
            for (int i = 0; i < _Args.Prizes.Length; i++)
            {
                if (_Args.Prizes[i].IsSelected)
                {
                    ChooseCount++;
                }
            }

            if (Event_Recovery != null)
            {
                Event_Recovery(_Args);
            }
        }

        /// <summary>
        /// 開始開實物(+1倍檢查)
        /// </summary>
        public void SendStartDraw()
        {
            if (!GameManager.m_bIsNetworkMode)
                return;

            // Status moves to GAMING as soon as the request is sent, before any reply arrives.
            GameStatus = EGameStatus.GAMING;
            JSON cmdBodyJson = new JSON();
            cmdBodyJson["cmd"] = "START_TREASURE_GAME";
            cmdBodyJson["box_id"] = BoxID;

            m_Net.sendCmd(CMD.START_TREASURE_GAME, cmdBodyJson, CmdData.LEVEL.NORMAL, OnStartDrawRecieve, 0, null);
        }

        private void OnStartDrawRecieve(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
        {
            bool _Error = CheckCallbackError("START_TREASURE_GAME", sArkType, status, cmdData, sSN);
            if (!_Error)
                return;

            JSON _Data = cmdData.ToJSON("data");
            BoxID = _Data.ToInt("box_id");
            // remain_times is passed on as the number of draws available at the start.
            int _InitialTimes = _Data.ToInt("remain_times");

            if (Event_StartDraw != null)
            {
                Event_StartDraw(_InitialTimes);
            }
        }

        /// <summary>
        /// 實物抽完 (鑰匙 && 次數扣除)
        /// </summary>
        public void SendDrawFinished(int Selected)
        {
            if (!GameManager.m_bIsNetworkMode)
                return;

            // The counter goes up before sending, so "times" is the ordinal of this pick; e.g.
            // after two earlier picks this request sends times = 3.
            SelectedIndex = Selected;
            ChooseCount++;
            JSON cmdBodyJson = new JSON();
            cmdBodyJson["index"] = Selected;
            cmdBodyJson["times"] = ChooseCount;
            cmdBodyJson["pay_type"] = m_PayType;
            cmdBodyJson["app_id"] = m_AppID;
            cmdBodyJson["box_id"] = BoxID;

            m_Net.sendCmd(CMD.SELECT_TREASURE, cmdBodyJson, CmdData.LEVEL.NORMAL, OnDrawFinishedRecieve, 0, null);
        }

        private void OnDrawFinishedRecieve(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
        {
            bool _Error = CheckCallbackError("START_TREASURE_GAME", sArkType, status, cmdData, sSN);
            if (!_Error)
                return;

            JSON _Data = cmdData.ToJSON("data");
            
            // GetDrawData supplies the wins, the remaining draws and any offered products; this
            // handler copies those fields and adds the balances and the awarded prize.
            DrawArgs _DrawArgs = GetDrawData(_Data);

            DrawFinishedArgs _Args = new DrawFinishedArgs();
            _Args.CoinWin = _DrawArgs.CoinWin;
            _Args.TicketWin = _DrawArgs.TicketWin;
            _Args.RemainTimes = _DrawArgs.RemainTimes;
            _Args.Products = _DrawArgs.Products;
            _Args.UserCoin = _Data.ToDouble("user_coin");
            _Args.UserGem = _Data.ToInt("user_ticket");
            _Args.Selected = new PrizeData(_Data.ToJSON("award"));
            _Args.SelectedIndex = SelectedIndex;
            // remain_awards is optional; when it is absent, Prizes keeps the default value of
            // DrawFinishedArgs.
            if (_Data.fields.ContainsKey("remain_awards"))
            {
                JSON[] _RemainPrizes = _Data.ToArray<JSON>("remain_awards");
                _Args.Prizes = new PrizeInfo[_RemainPrizes.Length];
                for (int i = 0; i < _RemainPrizes.Length; i++)
                {
                    _Args.Prizes[i] = new PrizeInfo(_RemainPrizes[i]);
                }
            }

            // With no draws left, a reply that offers products waits for a purchase and one
            // without product_list ends the game; while draws remain, GameStatus keeps its current
            // value.
            if (_Args.RemainTimes == 0)
            {
                if (_Args.Products != null)
                {
                    GameStatus = EGameStatus.GAMING_WAIT_BUY;
                }
                else
                {
                    GameStatus = EGameStatus.END;
                }
            }

            if (Event_DrawFinished != null)
            {
                Event_DrawFinished(_Args);
            }
        }

        /// <summary>
        /// 鑰匙消耗 額外其他開啟次數
        /// </summary>
        public void SendGemConsumed(ProductData Data)
        {
            if (!GameManager.m_bIsNetworkMode)
                return;

            // Buys extra draws with the currency named by PriceType; the reply is handled by
            // OnBuyRecieve, which puts the game back into GAMING.
            JSON cmdBodyJson = new JSON();
            cmdBodyJson["cmd"] = "BUY_TREASURE_EXTRA_TIMES";
            cmdBodyJson["price"] = Data.Price;
            cmdBodyJson["extra_times"] = Data.AddTimes;
            cmdBodyJson["box_id"] = BoxID;
            cmdBodyJson["type"] = Data.PriceType;

            m_Net.sendCmd(CMD.BUY_TREASURE_EXTRA_TIMES, cmdBodyJson, CmdData.LEVEL.NORMAL, OnBuyRecieve, 0, null);
        }

        private void OnBuyRecieve(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
        {
            bool _Error = CheckCallbackError("START_TREASURE_GAME", sArkType, status, cmdData, sSN);
            if (!_Error)
                return;

            JSON _Data = cmdData.ToJSON("data");

            // A valid buy reply resumes play before ParseTreasure raises Event_BuyFinished.
            GameStatus = EGameStatus.GAMING;
            BuyProductCallBackArgs _Args = new BuyProductCallBackArgs(_Data);
            ParseTreasure(_Args);
        }

        /// <summary>
        /// 使用 USD 額外話費
        /// </summary>
        public void SendBuyUSD(ProductData Data)
        {
            // The handler is attached to the static BuyCtrl callback and detaches itself when it
            // first runs, so each order gets one response.
            BuyCtrl.s_BuyProductCallback += OnBuyTreasureCallback;
            BuyCtrl.Instance.SendMakeOrder(Data.Product);
        }

        private void OnBuyTreasureCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON treasureData, string sSN, WWW www, JSON extraLocalData)
        {
            // Detaching first means the handler runs once per purchase, whatever the outcome.
            BuyCtrl.s_BuyProductCallback -= OnBuyTreasureCallback;

            Debug.Log("[Treasure Game][BuyProductCallback]" +
                        "\nstatus = " + status +
                        "\ntreasureData = " + treasureData.serialized,
                        Debug.PrintLevel.all);

            // A cancelled or failed store purchase leaves GameStatus and BoxID unchanged.
            if (status == Ark.ArkClient.ResultStatus.ThirdPartyCancel ||
                status == Ark.ArkClient.ResultStatus.ThirdPartyError)
            {
                if (Event_BuyError != null)
                {
                    Event_BuyError();
                }
                return;
            }

            BuyProductCallBackArgs _Args = new BuyProductCallBackArgs(treasureData);
            // Here a positive box id in the reply is what marks the purchase as applied; zero or a
            // negative value raises Event_BuyError.
            if (_Args.BoxID > 0)
            {
                GameStatus = EGameStatus.GAMING;
                ParseTreasure(_Args);
            }
            else
            {
                if (Event_BuyError != null)
                {
                    Event_BuyError();
                }   
            }
        }

        private void ParseTreasure(BuyProductCallBackArgs Args)
        {
            // Both branches raise Event_BuyFinished; on a mismatch the reply's box id is logged
            // and adopted, so later requests use the id the server returned.
            if (Args.BoxID == BoxID)
            {
                if (Event_BuyFinished != null)
                {
                    Event_BuyFinished(Args);
                }
            }
            else
            {
                Debug.Log("[Treasure System][OnBuyTreasureCallback] Now BoxID = " + BoxID + " | Callback BoxID = " + Args.BoxID, Debug.PrintLevel.all);
                BoxID = Args.BoxID;
                if (Event_BuyFinished != null)
                {
                    Event_BuyFinished(Args);
                }
            }
        }

        /// <summary>
        /// 關閉(離開)寶箱
        /// </summary>
        public void SendClose()
        {
            if (!GameManager.m_bIsNetworkMode)
                return;

            JSON cmdBodyJson = new JSON();
            cmdBodyJson["cmd"] = "END_TREASURE_GAME";
            cmdBodyJson["box_id"] = BoxID;

            // No callback is given, so nothing handles the reply and the local state (BoxID,
            // GameStatus) stays as it was after sending.
            m_Net.sendCmd(CMD.END_TREASURE_GAME, cmdBodyJson, CmdData.LEVEL.IGNORE_BUT_RETRY, null, 0, null);
        }
        #endregion

        #region Pare Data
        /// <summary>
        /// Reads remain_times and the win object's coin and ticket amounts; awards and product_list
        /// are optional, and Prizes and Products stay null when those fields are missing, which
        /// OnDrawFinishedRecieve uses to tell a purchase offer from game end.
        /// </summary>
        private DrawArgs GetDrawData(JSON Data)
        {
            DrawArgs _Args = new DrawArgs();
            _Args.RemainTimes= Data.ToInt("remain_times");

            JSON _Win = Data.ToJSON("win");
            _Args.CoinWin = _Win.ToDouble("coin");
            _Args.TicketWin = _Win.ToInt("ticket");

            if (Data.fields.ContainsKey("awards"))
            {
                JSON[] _Prizes = Data.ToArray<JSON>("awards");
                _Args.Prizes = new PrizeInfo[_Prizes.Length];
                for (int i = 0; i < _Prizes.Length; i++)
                {
                    _Args.Prizes[i] = new PrizeInfo(_Prizes[i]);
                }
            }

            if (Data.fields.ContainsKey("product_list"))
            {
                JSON[] _Products = Data.ToArray<JSON>("product_list");
                _Args.Products = new ProductData[_Products.Length];

                for (int i = 0; i < _Products.Length; i++)
			    {
                    JSON _Product = _Products[i];
                    _Args.Products[i] = new ProductData(_Product);

                    // Each product that has a Product entry is tagged with the current BoxID.
                    if (_Args.Products[i].Product != null)
                    {
                        _Args.Products[i].Product.m_iTreasureBoxID = BoxID;
                    }
		        }                
            }

            return _Args;
        }


        #endregion

        #region Check Error

        /// <summary>
        /// Returns true only when the transport status is Ok, cmdData is not null and the status id
        /// in the body is zero or less; every failure is logged or shown to the player before false
        /// is returned.
        /// </summary>
        private bool CheckCallbackError(string MethodName, string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN)
        {
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                Debug.LogWarning("[" + MethodName + "] " + "sendCmd callback: " + "sArkType=" + sArkType + " arkStatus=" + status.ToString());
                return false;
            }
            else if (cmdData == null)
            {
                Debug.LogWarning("[" + MethodName + "] " + "sArkType=" + sArkType + " " + "arkStatus=" + status.ToString() + " " + "arkData=null " + " sn=" + sSN);
                return false;
            }
            else
            {
                Debug.Log("OnDataReceived: [" + sSN + "]" +
                    "\n" + "----- Treasure Begin -----" +
                    "\n" + cmdData.serialized +
                    "\n" + "----- End -----" + "\n", Debug.PrintLevel.all);
            }

            JSON _Status = cmdData.ToJSON("status");
            int _Id = _Status.ToInt("id");

            // Ids 400, 401 and 402 each show a localized message with a back-to-lobby button. Any
            // other positive id disconnects with code 1550000 + id; e.g. id 7 gives 1550007.
            if (_Id > 0)
            {
                switch (_Id)
                {
                    case 400:
                        SystemMessageControl.SystemMsgShow(null,
                            SystemMessageControl.MsgKind.StringMsg,
                            MultLang.GetText(MultLangSet._Lobby, 736),
                            PushBtnEventType.BackToLobby,
                            string.Empty, string.Empty, true, true);
                        break;

                    case 401:
                        SystemMessageControl.SystemMsgShow(null,
                            SystemMessageControl.MsgKind.StringMsg,
                            MultLang.GetText(MultLangSet._Lobby, 737),
                            PushBtnEventType.BackToLobby,
                            string.Empty, string.Empty, true, true);
                        break;

                    case 402:
                        SystemMessageControl.SystemMsgShow(null,
                            SystemMessageControl.MsgKind.StringMsg,
                            MultLang.GetText(MultLangSet._Lobby, 738),
                            PushBtnEventType.BackToLobby,
                            string.Empty, string.Empty, true, true);
                        break;

                    default: //UnKnow Error
                        int _Code = 1550000 + _Id;
                        m_Net.SetDisconnect(ErrorType.GameSeverReturnErr, _Code);
                        break;
                }

                return false;
            }

            return true;
        }

        #endregion

        #region Test API
        public void SendTestGetKeys()
        {

        }
        #endregion
    }
}
