/*
 * Wraps the lottery server commands. get_lottery_info fetches the exchangeable items and the
 * current lottery value, and exchange_lottery trades for one item by its ID. Each request
 * registers a private callback that checks transport status, then the reply's status code. It
 * records a Status in statusType and raises either errorevent or the delegate given to SetEvent.
 */
using System.Collections.Generic;
using Ark;
using HotFix;

namespace ValriZo
{

    public class LotterySystem :SystemModule
    {
        /// <summary>
        /// One exchange option from the item_info array; id, spend and obtain are copied as
        /// integers without interpretation.
        /// </summary>
        public struct Item
        {
            public int id;
            public int spend;
            public int obtain;
        }
        /// <summary>
        /// Every field holds a string exactly as read; get_lottery_infoCB fills only lottery, while
        /// exchange_lotteryCB fills all three.
        /// </summary>
        public struct LotteryInfo
        {
            public string item_id;
            public string lottery;
            public string gem;
        }

        /// <summary>
        /// none is 0 and each later member counts up from it; exchange_lotteryCB maps server codes
        /// -1 to -4 through a switch, not a cast, so the enum values need not match those codes.
        /// </summary>
        public enum Status
        {
            none = 0, success, NotHaveItemId, ItemIdError, UserNotFound, lotteryNotEnough, UnknownError
        }


        /// <summary>
        /// Set by the callbacks before errorevent or the exchange delegate fires;
        /// get_lottery_infoCB assigns it only on a nonzero status.
        /// </summary>
        public Status statusType;

        System.Action<LotteryInfo, List<Item>> LotteryGetLotteryInfoEvent;
        System.Action<Status, LotteryInfo> LotteryExchangeLotteryEvent;

        public LotterySystem() { }
        public void SetEvent(System.Action<LotteryInfo, List<Item>> getLotteryInfo,
                             System.Action<Status, LotteryInfo> exchangeLottery,
                             SystemModule.ErrorEvent merror)
        {
            this.LotteryGetLotteryInfoEvent = getLotteryInfo;
            this.LotteryExchangeLotteryEvent = exchangeLottery;

            this.errorevent = merror;
        }

        public void get_lottery_info()
        {
            this.SendCmd("lottery", "get_lottery_info", new JSON(),
                         new ArkClient.ArkCallback(get_lottery_infoCB), true);
        }

        void get_lottery_infoCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                                UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[Lottery get_lottery_info]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("get_lottery_info callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }
            // Every nonzero status becomes UnknownError, since the switch has only a default
            // branch.
            if (arkData.ToInt("status") != 0)
            {
                var r = arkData.ToInt("status");
                switch (r)
                {
                    default:
                        statusType = Status.UnknownError;
                        break;
                }
                if (this.errorevent != null)
                {
                    errorevent();
                }
                return;
            }
            // item_info and lottery are read from the top level of the reply, not from a data
            // object as in the gift replies.
            var data = arkData["item_info"] as List<object>;
            List<Item> items = new List<Item>();
            for (int i = 0; i < data.Count; i++)
            {
                var d = (JSON)data[i];
                Item item = new Item();
                item.id = d.ToInt("id");
                item.spend = d.ToInt("spend");
                item.obtain = d.ToInt("obtain");
                items.Add(item);
            }
            LotteryInfo lotteryInfo = new LotteryInfo();
            lotteryInfo.lottery = arkData.ToString("lottery");
            if (this.LotteryGetLotteryInfoEvent != null)
                LotteryGetLotteryInfoEvent(lotteryInfo, items);
        }

        /// <summary>
        /// item_id is passed through as a string; the last SendCmd argument here is false, where
        /// the other requests in these modules pass true.
        /// </summary>
        public void exchange_lottery(string item_id)
        {
            JSON parameter = new JSON();
            parameter.fields.Add("item_id", item_id);
            this.SendCmd("lottery", "exchange_lottery", parameter,
                         new ArkClient.ArkCallback(exchange_lotteryCB), false);
        }

        void exchange_lotteryCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                                UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[Lottery exchange_lottery]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("exchange_lottery callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }

            // Set to success first so the success path can pass it to the delegate; a nonzero
            // status overwrites it, so -4 becomes lotteryNotEnough and 5 becomes UnknownError.
            statusType = Status.success;
            if (arkData.ToInt("status") != 0)
            {
                var r = arkData.ToInt("status");
                switch (r)
                {
                    case -1:
                        statusType = Status.NotHaveItemId;
                        break;
                    case -2:
                        statusType = Status.ItemIdError;
                        break;
                    case -3:
                        statusType = Status.UserNotFound;
                        break;
                    case -4:
                        statusType = Status.lotteryNotEnough;
                        break;
                    default:
                        statusType = Status.UnknownError;
                        break;
                }
                if (this.errorevent != null)
                {
                    errorevent();
                }
                return;
            }
            // On success, item_id, gem and lottery are read from the reply's top level and passed
            // along with statusType, which is success here.
            LotteryInfo lotteryInfo = new LotteryInfo();
            lotteryInfo.item_id = arkData.ToString("item_id");
            lotteryInfo.gem = arkData.ToString("gem");
            lotteryInfo.lottery = arkData.ToString("lottery");
            if (this.LotteryExchangeLotteryEvent != null)
                LotteryExchangeLotteryEvent(statusType, lotteryInfo);
        }

    }
}
