/*
 * Wraps the pay_gift server commands for beginner, first-pay and monthly gifts. Each public
 * request method sends one command and registers a private callback. That callback checks the
 * reply, fills a struct or fields, and raises the matching delegate passed to SetEvent. Every
 * callback checks transport status first, then the server's numeric status, and sets errorType
 * before invoking errorevent so the handler can read which failure occurred. get_gift_info records
 * the first-pay and monthly package IDs, and the two package claim methods send nothing until
 * those IDs are nonzero, so get_gift_info for the matching Type must succeed first.
 */
using System.Collections.Generic;
using Ark;
using HotFix;

namespace ValriZo
{
    public class GiftSystem : SystemModule
    {
        /// <summary>
        /// Values match the integer type the server returns in get_gift_info replies;
        /// get_gift_infoCB compares them through (int) casts, so a reply type of 3 selects Momthly.
        /// </summary>
        public enum Type
        {
            Beginner = 1,
            First_Pay = 2,
            Momthly = 3
        }
        /// <summary>
        /// Set on the instance just before errorevent fires; the transport-failure branch of each
        /// callback leaves it alone, so after such a failure it still holds the previous value.
        /// </summary>
        public enum ErrorType
        {
            TypeInvalid,
            FirstPackageInvalid,
            MonthlyPackageInvalid,
            BuyFail,
            ServerError,
            GetFail,
            NoMapCategory,
            Draw
        }

        /// <summary>
        /// Built by get_gift_infoCB from one reply; Rewards comes from the reply's reward array and
        /// Daily_gift from its daily_gift array, both in server order.
        /// </summary>
        public struct GiftData
        {
            public Type type;
            public int Cost_money;
            public int Cost_point;
            public string Primary_title;
            public string Secondary_title;
            public List<Reward> Rewards;
            public List<Reward> Daily_gift;
        }
        /// <summary>
        /// Payload of get_beginner_giftCB; ReWards is filled from the reply's reward array.
        /// </summary>
        public struct BeginnerGiftData
        {
            public string Primary_title;
            public string Secondary_title;
            public List<Reward> ReWards;
        }

        /// <summary>
        /// Payload of get_monthly_giftCB; Remain_days is also copied into the public Monthly_Gift
        /// field.
        /// </summary>
        public struct MonthlyGiftData
        {
            public int Remain_days;
            public int VIP_bonus;
            public List<Reward> Rewards;  
        }

        public struct Reward
        {
            public int ItemID;
            public int qty;
        }

        /// <summary>
        /// Zero until get_gift_info returns a First_Pay reply carrying package_id;
        /// get_first_pay_package sends nothing while it is zero.
        /// </summary>
        private int first_Package_ID;
        /// <summary>
        /// Zero until get_gift_info returns a Momthly reply carrying package_id;
        /// get_monthly_package sends nothing while it is zero.
        /// </summary>
        private int monthly_Package_ID;

        /// <summary>
        /// Raw integers copied from the get_gift_status reply with no meaning applied here; Monthly
        /// and Monthly_Gift are later overwritten by get_monthly_packageCB, and Monthly_Gift also
        /// by get_monthly_giftCB.
        /// </summary>
        public int Beginner;
        public int First_Pay;
        public int Monthly;
        public int Monthly_Gift;

        public ErrorType errorType;

        /// <summary>
        /// Null until SetEvent runs; every callback checks its delegate for null first, so an unset
        /// delegate is skipped silently.
        /// </summary>
        System.Action GiftStatusEvent;
        System.Action<GiftData> GiftInfoEvent;
        System.Action<BeginnerGiftData> GiftBeginnerEvent;
        System.Action<List<Reward>> GiftFirstPayEvent;
        System.Action GiftGetMonthlyEvent;
        System.Action<MonthlyGiftData> GiftMonthlyEvent;


        /// <summary>
        /// Maps each Type to the string sent as the type parameter; get_gift_info rejects any value
        /// not in the map, such as (Type)0 or (Type)4, and get_gift_infoCB walks its keys to turn
        /// the reply's integer back into a Type.
        /// </summary>
        Dictionary<Type, string> TypeMap = new Dictionary<Type, string>{{Type.Beginner,"beginner"},
                                                                        {Type.First_Pay,"first_pay"},
                                                                        {Type.Momthly,"monthly"}};
        public GiftSystem() { }
        /// <summary>
        /// Replaces all six delegates and the shared error delegate in one call; replies arriving
        /// before this call find null delegates and raise nothing.
        /// </summary>
        public void SetEvent(System.Action giftse,
                             System.Action<GiftData> giftie,
                             System.Action<BeginnerGiftData> giftbe,
                             System.Action<List<Reward>> giftfpe,
                             System.Action giftgme,
                             System.Action<MonthlyGiftData> giftme,
                             SystemModule.ErrorEvent ee)
        {
            this.GiftStatusEvent =  giftse;
            this.GiftInfoEvent = giftie;
            this.GiftBeginnerEvent = giftbe;
            this.GiftFirstPayEvent = giftfpe;
            this.GiftGetMonthlyEvent = giftgme;
            this.GiftMonthlyEvent = giftme;
            this.errorevent = ee;
        }

        /// <summary>
        /// Sends no parameters; the reply fills the four public counters and then raises
        /// GiftStatusEvent without an argument, so listeners read the fields.
        /// </summary>
        public void get_gift_status()
        {
            this.SendCmd("pay_gift", "get_gift_status", new JSON(),
                               new ArkClient.ArkCallback(get_gift_statusCB), true);
        }

        void get_gift_statusCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                        UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[get_gift_status]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("get_gift_status callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }
            // Transport succeeded but the server refused; every nonzero status becomes ServerError
            // here, with no finer split.
            if (arkData.ToInt("status") != 0)
            {
                errorType = ErrorType.ServerError;
                if (this.errorevent != null)
                {
                    errorevent();
                }
                return;
            }
            // The counters are assigned before the event fires so the listener sees the new
            // values.
            var data = (JSON)arkData["data"];
            Beginner = data.ToInt("beginner");
            First_Pay = data.ToInt("first_pay");
            Monthly = data.ToInt("monthly");
            Monthly_Gift = data.ToInt("monthly_gift");
            if (this.GiftStatusEvent != null)
                GiftStatusEvent();
        }

        /// <summary>
        /// Example: Type.First_Pay sends type "first_pay", and the reply's package_id then lands in
        /// first_Package_ID for get_first_pay_package.
        /// </summary>
        public void get_gift_info(Type type)
        {
            if (!TypeMap.ContainsKey(type))
            {
                Debug.LogError("GiftSystem Error type is invalid");
                errorType = ErrorType.TypeInvalid;
                if (this.errorevent != null)
                {
                    errorevent();
                }
                return;
            }

            JSON parameters = new JSON();
            parameters.fields.Add("type", TypeMap[type]);          
            SendCmd("pay_gift", "get_gift_info",
                               parameters,
                               new ArkClient.ArkCallback(get_gift_infoCB), true);
        }

        void get_gift_infoCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                        UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[get_gift_info]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("get_gift_info callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }
            // Status 1 maps to TypeInvalid, status 2 to NoMapCategory, and any other nonzero value
            // to ServerError.
            if (arkData.ToInt("status") != 0)
            {
                var s = arkData.ToInt("status");
                switch (s)
                {
                    case 1:
                        errorType = ErrorType.TypeInvalid;
                        break;
                    case 2:
                        errorType = ErrorType.NoMapCategory;
                        break;
                    default:
                        errorType = ErrorType.ServerError;
                        break;
                }
                if (this.errorevent != null)
                {
                    errorevent();
                }
                return;
            }
            var data = (JSON)arkData["data"];
            GiftData giftData = new GiftData();
            // Finds the Type whose integer equals the reply's type. Type 2 gives First_Pay and
            // stores package_id in first_Package_ID, type 3 stores it in monthly_Package_ID, and
            // type 1 stores no ID. If no key matches, giftData.type stays at its default of 0,
            // which names no member.
            foreach (var t in TypeMap.Keys)
            {
                if ((int) t == data.ToInt("type"))
                {
                    giftData.type = t;
                    if (t == Type.First_Pay)
                    {
                        first_Package_ID = data.ToInt("package_id");
                    }
                    else if (t == Type.Momthly)
                    {
                        monthly_Package_ID = data.ToInt("package_id");
                    }
                    break;
                }    
            }
            giftData.Cost_money = data.ToInt("cost_money");
            giftData.Cost_point = data.ToInt("cost_point");
            giftData.Primary_title = data.ToString("primary_title");
            giftData.Secondary_title = data.ToString("secondary_title");
            giftData.Rewards = new List<Reward>();
            // The reply must carry reward and daily_gift as arrays of objects with item_id and
            // qty; the as cast yields null for anything else, and reading Count on null throws
            // before any event fires.
            var g = data["reward"] as List<object>;
            for (int i = 0; i < g.Count; i++)
            {
                JSON re = (JSON)g[i];
                    Reward reward = new Reward();
                reward.ItemID = re.ToInt("item_id");
                reward.qty = re.ToInt("qty");
                giftData.Rewards.Add(reward);
            }
            giftData.Daily_gift = new List<Reward>();
            var date = data["daily_gift"] as List<object>;
            for (int i = 0; i < date.Count; i++)
            {
                JSON daily = (JSON)date[i];
                Reward reward = new Reward();
                reward.ItemID = daily.ToInt("item_id");
                reward.qty = daily.ToInt("qty");
                giftData.Daily_gift.Add(reward);
            }
            if (this.GiftInfoEvent != null)
                GiftInfoEvent(giftData);
        }

        /// <summary>
        /// Sends no parameters; the reply's two titles and reward array become a BeginnerGiftData.
        /// </summary>
        public void get_beginner_gift()
        {
            this.SendCmd("pay_gift", "get_beginner_gift", new JSON(),
                              new ArkClient.ArkCallback(get_beginner_giftCB), true);
        }

        void get_beginner_giftCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                        UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[get_beginner_gift]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("get_beginner_gift callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }
            // Status 1 maps to Draw, and any other nonzero status to ServerError.
            if (arkData.ToInt("status") != 0)
            {
                if (arkData.ToInt("status") == 1)
                {
                    this.errorType = ErrorType.Draw;
                }
                else
                {
                    this.errorType = ErrorType.ServerError;
                }
                if (this.errorevent != null)
                {
                    this.errorevent();
                }
                return;
            }
            var data = (JSON)arkData["data"];
            BeginnerGiftData beginnerGiftData = new BeginnerGiftData();
            beginnerGiftData.Primary_title = data.ToString("primary_title");
            beginnerGiftData.Secondary_title = data.ToString("secondary_title");
            beginnerGiftData.ReWards = new List<Reward>();
            var er = data["reward"] as List<object>;
            for (int i = 0; i < er.Count; i++)
            {
                JSON re = (JSON)er[i];
                Reward reward = new Reward();
                reward.ItemID = re.ToInt("item_id");
                reward.qty = re.ToInt("qty");
                beginnerGiftData.ReWards.Add(reward);
            }
            if (GiftBeginnerEvent != null)
                GiftBeginnerEvent(beginnerGiftData);

        }

        /// <summary>
        /// Needs monthly_Package_ID from an earlier Momthly get_gift_info reply; while it is zero
        /// the method reports MonthlyPackageInvalid through errorevent and sends nothing.
        /// </summary>
        public void get_monthly_package()
        {
            if (this.monthly_Package_ID == 0)
            {
                this.errorType = ErrorType.MonthlyPackageInvalid;
                if (this.errorevent != null)
                {
                    this.errorevent();
                }
                return;
            }

            JSON parameter = new JSON();
            parameter.fields.Add("package_id", monthly_Package_ID);
            this.SendCmd("pay_gift", "get_monthly_package", parameter,
                              new ArkClient.ArkCallback(get_monthly_packageCB), true);
        }

        void get_monthly_packageCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                        UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[get_monthly_package]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("get_monthly_package callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }
            // Status 1 maps to GetFail, and other nonzero values to ServerError.
            if (arkData.ToInt("status") != 0)
            {
                if (arkData.ToInt("status") == 1)
                {
                    this.errorType = ErrorType.GetFail;
                }
                else
                {
                    this.errorType = ErrorType.ServerError;
                }
                if (this.errorevent != null)
                {
                    this.errorevent();
                }
                return;
            }
            // remain_days goes into Monthly_Gift and today_gift into Monthly, overwriting the
            // get_gift_status values. GiftGetMonthlyEvent then fires without an argument, so
            // listeners read those fields.
            var data = (JSON)arkData["data"];
            Monthly_Gift = data.ToInt("remain_days");
            Monthly = data.ToInt("today_gift");
            if (this.GiftGetMonthlyEvent != null)
                this.GiftGetMonthlyEvent();
        }

        /// <summary>
        /// Sends no package ID, unlike get_monthly_package, so it does not depend on get_gift_info
        /// having run.
        /// </summary>
        public void get_monthly_gift()
        {
            this.SendCmd("pay_gift", "get_monthly_gift", new JSON(),
                              new ArkClient.ArkCallback(get_monthly_giftCB), true);
        }

        void get_monthly_giftCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                        UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[get_monthly_gift]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("get_monthly_gift callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }
            // Status 1 maps to Draw and other nonzero values to ServerError, the same split as the
            // beginner reply.
            if (arkData.ToInt("status") != 0)
            {
                if (arkData.ToInt("status") == 1)
                {
                    this.errorType = ErrorType.Draw;
                }
                else
                {
                    this.errorType = ErrorType.ServerError;
                }
                if (this.errorevent != null)
                {
                    this.errorevent();
                }
                return;
            }
            var data = (JSON)arkData["data"];
            MonthlyGiftData monthlyGiftData = new MonthlyGiftData();
            // remain_days is written both to the payload and to Monthly_Gift, so the public field
            // matches what listeners receive.
            monthlyGiftData.Remain_days = Monthly_Gift = data.ToInt("remain_days");
            monthlyGiftData.VIP_bonus = data.ToInt("vip_bonus");
            // The rewards here come from the daily_gift array, not from reward.
            var day = data["daily_gift"] as List<object>;
            monthlyGiftData.Rewards = new List<Reward>();
            for (int i = 0; i < day.Count; i++)
            {
                JSON re = (JSON)day[i];
                Reward reward = new Reward();
                reward.ItemID = re.ToInt("item_id");
                reward.qty = re.ToInt("qty");
                monthlyGiftData.Rewards.Add(reward);
            }
            if(GiftMonthlyEvent != null)
                GiftMonthlyEvent(monthlyGiftData);
        }

        /// <summary>
        /// Needs first_Package_ID from an earlier First_Pay get_gift_info reply; while it is zero
        /// the method reports FirstPackageInvalid and sends nothing.
        /// </summary>
        public void get_first_pay_package()
        {
            if (this.first_Package_ID == 0)
            {
                this.errorType = ErrorType.FirstPackageInvalid;
                if (this.errorevent != null)
                {
                    this.errorevent();
                }
                return;
            }

            JSON parameter = new JSON();
            parameter.fields.Add("package_id", first_Package_ID);
            this.SendCmd("pay_gift", "get_first_pay_package", parameter,
                              new ArkClient.ArkCallback(get_first_pay_packageCB), true);
        }

        void get_first_pay_packageCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                        UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[get_first_pay_package]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("get_first_pay_package callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }
            // Status 1 maps to GetFail, and other nonzero values to ServerError.
            if (arkData.ToInt("status") != 0)
            {
                if (arkData.ToInt("status") == 1)
                {
                    this.errorType = ErrorType.GetFail;
                }
                else
                {
                    this.errorType = ErrorType.ServerError;
                }
                if (this.errorevent != null)
                {
                    this.errorevent();
                }
                return;
            }
            var data = (JSON)arkData["data"];
            // Only the reward array is read; the list goes to GiftFirstPayEvent, and no counter or
            // package ID changes.
            var reData = data["reward"] as List<object>;
            var items = new List<Reward>();
            for (int i = 0; i < reData.Count; i++)
            {
                JSON re = (JSON)reData[i];
                var item = new Reward() 
                                       {   ItemID = re.ToInt("item_id"),
                                           qty = re.ToInt("qty")
                };
                items.Add(item);
            }
                if (GiftFirstPayEvent != null)
                GiftFirstPayEvent(items);
        }
    }
}
