/*
 * Wraps the mail server commands. check fetches counts per mailbox, list pages through one
 * mailbox, get opens one mail with its attached items, del removes one mail and resive claims its
 * items. Each request sends the mailbox as the integer of MailType and registers a private
 * callback. Unlike the gift and lottery modules, these replies signal failure through an r code
 * and carry a message in m, which is logged. On failure the callback sets errorType and raises
 * errorevent; on success it builds the matching struct and raises the delegate stored by SetEvent.
 */
using Ark;
using System.Collections.Generic;
using HotFix;

namespace ValriZo
{
    public class MailSystem : SystemModule
    {
        /// <summary>
        /// Counts from check, read from the reply's sys and fri fields.
        /// </summary>
        public struct MailCount
        {
            public int sys;
            public int fri;
        }

        /// <summary>
        /// count is copied from the reply's count field and is not derived from data; data holds
        /// the entries of the list array in server order.
        /// </summary>
        public struct MailList
        {
            public int count;
            public List<MailListData> data;
        }

        /// <summary>
        /// One attached item from a mail's item_dict array; is_bound is read with ToBoolean.
        /// </summary>
        public struct ItemData
        {
            public string item_id;
            public int amount;
            public bool is_bound;
        }

        /// <summary>
        /// Built by getCB from the reply's mail object; item_dict is a list, filled from the
        /// item_dict array.
        /// </summary>
        public struct MailInfo
        {
            public string content;
            public List<ItemData> item_dict;
            public int icon;
            public string title;
            public ItemReason from_type;
            public string from_id;
            public string expire_time;
        }

        /// <summary>
        /// One row from list; status and from_type are cast from integers, and all times stay as
        /// the strings the server sends.
        /// </summary>
        public struct MailListData
        {
            public MailStatus status;
            public int icon;
            public string title;
            public ItemReason from_type;
            public string mail_id;
            public string create_time;
            public string expire_time;
            public string item_expire_time;
            public string from_id;
        }

        /// <summary>
        /// The cast from the reply's integer does no check, so a code outside 1 to 13 yields an
        /// unnamed ItemReason value rather than an error.
        /// </summary>
        public enum ItemReason
        {
            TICKET = 1,
            BET = 2,
            POKE = 3,
            SIGN = 4,
            GEM = 5,
            COIN = 6,
            GIFT = 7,
            FRIEND = 8,
            MAIL_SYSTEM = 9,
            MAIL_ANNOUNCE = 10,
            MAIL_EVENT = 11,
            MAIL_GIFT = 12,
            MAIL_MAKEUP = 13,
        };

        /// <summary>
        /// The cast in listCB does no check, so a status outside 0 to 7 yields an unnamed
        /// MailStatus value.
        /// </summary>
        public enum MailStatus
        {
            UNREAD = 0,
            READED = 1,
            FINISH = 2,
            EXPIRE = 3,
            DELETE = 4,
            EXPIRE_ITEM = 5,
            DELETE_AFTER_FINISH = 6,
            DELETE_AFTER_EXPIRE = 7
        }

        /// <summary>
        /// Chosen from the r code separately per command, and the same code can differ: r 2 is
        /// ListPageError for list, MidError for get and Itemlimit for resive.
        /// </summary>
        public enum ErrorType
        {
            MailTypeError, ListPageError, MidError, MailNotFound, ItemNotFound, ExpireItem, ItemNonTradable, Itemlimit,
            ItemIDError, ProgramBug, ItemReceived, ServerError
        }

        /// <summary>
        /// Sent as its integer, so System is 0 and Friend is 1.
        /// </summary>
        public enum MailType
        {
            System, Friend
        }

        /// <summary>
        /// Assigned only when r is nonzero; the transport-failure branch leaves it at its previous
        /// value.
        /// </summary>
        public ErrorType errorType;

        System.Action<MailCount> MailCheckEvent;
        System.Action<MailList> MailListEvent;
        System.Action<MailInfo> MailGetEvent;
        System.Action MailDelSuccessEvent;
        System.Action MailResiveSuccessEvent;

        public MailSystem() { }

        /// <summary>
        /// Replaces all five delegates and errorevent in one call; replies arriving before this
        /// call find null delegates and raise nothing.
        /// </summary>
        public void SetEvent(System.Action<MailCount> mailCheck,
                             System.Action<MailList> mailList,
                             System.Action<MailInfo> mailGet,
                             System.Action mailDelSuccess,
                             System.Action mailResiveSuccess,
                             SystemModule.ErrorEvent error)
        {
            this.MailCheckEvent = mailCheck;
            this.MailListEvent = mailList;
            this.MailGetEvent = mailGet;
            this.MailDelSuccessEvent = mailDelSuccess;
            this.MailResiveSuccessEvent = mailResiveSuccess;
            this.errorevent = error;
        }

        public void check()
        {
            this.SendCmd("mail", "check", new JSON(),
                              new ArkClient.ArkCallback(checkCB), true);
        }

        void checkCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                        UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[mail check]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("mail check callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }
            // Any nonzero r becomes ServerError; the server's message in m is only logged.
            if (arkData.ToInt("r") != 0)
            {
                Debug.LogError("[mail check Error]" + arkData.ToString("m"));
                errorType = ErrorType.ServerError;
                if (this.errorevent != null)
                {
                    errorevent();
                }
                return;
            }
            MailCount mailCount = new MailCount();
            mailCount.sys = arkData.ToInt("sys");
            mailCount.fri = arkData.ToInt("fri");
            if (MailCheckEvent != null)
                MailCheckEvent(mailCount);
        }

        /// <summary>
        /// page is forwarded unchanged; a bad mailbox or page comes back as r 1 or r 2.
        /// </summary>
        public void list(MailType type, int page)
        {
            JSON parameter = new JSON();
            parameter.fields.Add("type", (int)type);
            parameter.fields.Add("page", page);
            this.SendCmd("mail", "list", parameter,
                            new ArkClient.ArkCallback(listCB), true);
        }

        void listCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                        UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[mail list]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("mail list callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }
            if (arkData.ToInt("r") != 0)
            {
                Debug.LogError("[mail list Error]" + arkData.ToString("m"));
                // r 1 maps to MailTypeError, r 2 to ListPageError, and anything else to
                // ServerError.
                switch (arkData.ToInt("r"))
                {
                    case 1:
                        this.errorType = ErrorType.MailTypeError;
                        break;
                    case 2:
                        this.errorType = ErrorType.ListPageError;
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
            MailList mailList = new MailList();
            mailList.count = arkData.ToInt("count");
            mailList.data = new List<MailListData>();
            var data = arkData["list"] as List<object>;
            for (int i = 0; i < data.Count; i++)
            {
                MailListData mailListData = new MailListData();
                JSON l = (JSON)data[i];
                // Example: a status of 1 becomes READED and a from_type of 7 becomes GIFT.
                mailListData.status = (MailStatus)l.ToInt("status");
                mailListData.icon = l.ToInt("icon");
                mailListData.title = l.ToString("title");
                mailListData.from_type = (ItemReason)l.ToInt("from_type");
                mailListData.mail_id = l.ToString("mail_id");
                mailListData.create_time = l.ToString("create_time");
                mailListData.expire_time = l.ToString("expire_time");
                mailListData.item_expire_time = l.ToString("item_expire_time");
                mailListData.from_id = l.ToString("from_id");
                mailList.data.Add(mailListData);
            }            
            if (this.MailListEvent != null)
                MailListEvent(mailList);
        }

        /// <summary>
        /// mid is the mail_id string from a list entry; the reply's mail object becomes a MailInfo.
        /// </summary>
        public void get(MailType type, string mid)
        {
            JSON paramster = new JSON();
            paramster.fields.Add("type", (int)type);
            paramster.fields.Add("mid", mid);
            this.SendCmd("mail", "get", paramster,
                             new ArkClient.ArkCallback(getCB), true);
        }

        void getCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                        UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[mail get]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("mail get callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }
            if (arkData.ToInt("r") != 0)
            {
                Debug.LogError("[mail get Error]" + arkData.ToString("m"));
                // r 1 maps to MailTypeError, r 2 to MidError, and anything else to ServerError.
                switch (arkData.ToInt("r"))
                {
                    case 1:
                        this.errorType = ErrorType.MailTypeError;
                        break;
                    case 2:
                        this.errorType = ErrorType.MidError;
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
            MailInfo mailInfo = new MailInfo();
            var mailData = (JSON)arkData["mail"];
            mailInfo.content = mailData.ToString("content");
            mailInfo.icon = mailData.ToInt("icon");
            mailInfo.title = mailData.ToString("title");
            mailInfo.from_type = (ItemReason)mailData.ToInt("from_type");
            mailInfo.from_id = mailData.ToString("from_id");
            mailInfo.expire_time = mailData.ToString("expire_time");
            mailInfo.item_dict = new List<ItemData>();
            // item_dict must arrive as an array; the as cast yields null otherwise, and reading
            // Count on null throws before MailGetEvent fires.
            var item_dict = mailData["item_dict"] as List<object>;
            for (int i = 0; i < item_dict.Count; i++)
            {
                ItemData itemData = new ItemData();
                var item = (JSON)item_dict[i];
                itemData.item_id = item.ToString("item_id");
                itemData.amount = item.ToInt("amount");
                itemData.is_bound = item.ToBoolean("is_bound");
                mailInfo.item_dict.Add(itemData);
            }
            if (this.MailGetEvent != null)
                MailGetEvent(mailInfo);
        }

        /// <summary>
        /// Takes the same parameters as get; success raises MailDelSuccessEvent with no payload.
        /// </summary>
        public void del(MailType type, string mid)
        {
            JSON paramster = new JSON();
            paramster.fields.Add("type", (int)type);
            paramster.fields.Add("mid", mid);
            this.SendCmd("mail", "del", paramster,
                             new ArkClient.ArkCallback(delCB), true);
        }

        void delCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                        UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[mail del]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("mail del callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }
            // Any nonzero r becomes ServerError, whatever its value.
            if (arkData.ToInt("r") != 0)
            {
                Debug.LogError("[mail del Error]" + arkData.ToString("m"));
                errorType = ErrorType.ServerError;
                if (this.errorevent != null)
                {
                    errorevent();
                }
                return;
            }
            if (this.MailDelSuccessEvent != null)
                MailDelSuccessEvent();
        }

        /// <summary>
        /// The literal resive is the command string sent to the server, so renaming it changes
        /// which command runs.
        /// </summary>
        public void resive(MailType type, string mid)
        {
            JSON paramster = new JSON();
            paramster.fields.Add("type", (int)type);
            paramster.fields.Add("mid", mid);
            this.SendCmd("mail", "resive", paramster,
                             new ArkClient.ArkCallback(resiveCB), true);
        }

        void resiveCB(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn,
                        UnityEngine.WWW www, JSON extraLocalData)
        {
            Debug.Log("[mail resive]" + arkData.serialized);
            if (status != ArkClient.ResultStatus.Ok)
            {
                this.ErrorHandler(status);
                Debug.LogError("mail resive callback: arkType=" + arkType +
                               " arkStatus=" + status.ToString() +
                               " error=" + (www == null ? "www null" : www.error));
                return;
            }
            if (arkData.ToInt("r") != 0)
            {
                Debug.LogError("[mail resive Error]" + arkData.ToString("m"));
                // The switch mixes 400-range codes with small codes: r 403 gives ItemReceived and
                // r 2 gives Itemlimit, while an unlisted code such as 500 falls to ServerError.
                switch (arkData.ToInt("r"))
                {
                    case 404:
                        errorType = ErrorType.MailNotFound;
                        break;
                    case 400:
                        errorType = ErrorType.ItemNotFound;
                        break;
                    case 403:
                        errorType = ErrorType.ItemReceived;
                        break;
                    case 408:
                        errorType = ErrorType.ExpireItem;
                        break;
                    case 1:
                        errorType = ErrorType.ItemNonTradable;
                        break;
                    case 2:
                        errorType = ErrorType.Itemlimit;
                        break;
                    case 9:
                        errorType = ErrorType.ItemIDError;
                        break;
                    case 99:
                        errorType = ErrorType.ProgramBug;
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
            // Success carries no payload; the claimed items are not reported here.
            if (this.MailResiveSuccessEvent != null)
                MailResiveSuccessEvent();
        }
    }
}
