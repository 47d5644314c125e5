/*
 * Wraps the server's backpack commands: each public method packs its arguments into a JSON object
 * and sends a "backpack" command through SendCmd, naming a private callback with the same name
 * plus CB. Every callback first checks the transport status. It then checks the server's numeric
 * status field, maps it to errorType and invokes errorevent; only a zero status leads to parsing
 * the data block and raising the matching listener registered through SetEvent. Item lists and
 * item attributes are cached in dictionaries, so get_items and get_item_info can answer without a
 * round trip. SetEvent needs to run before responses arrive, because a callback whose listener is
 * still null simply drops its result.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValriZo
{
	/// <summary>
	/// Holds one listener per command in private fields; errorType and the two caches are the only
	/// state the callbacks carry between requests.
	/// </summary>
	public class BackpackSystem : SystemModule
	{
		/// <summary>
		/// Set by the callbacks from the server's status code, and the same code means different
		/// things per command. For example, 5 becomes CantBuy in buy_itemCB and
		/// add_item_directlyCB, CantSell in sell_itemCB, and UnableSend in the gifting callbacks.
		/// Any code a callback does not list becomes ServerError.
		/// </summary>
		public enum ErrorType
		{
			TypeInvalid,
			ItemIDInvalid,
			CantAfford,
			CantBuy,
			InsufficientVIP,
			OverLimit,
			Insufficient_qty,
			CantSell,
			NotHold,
			UnableSend,
			IllegalSend,
			NotSetPassWord,
			PassWordFail,
			TargetIDFail,
			TargetIsSelf,
			AmountError,
			Send_qty_limit,
			TargetMailFull,
            ServerError,
        }

        /// <summary>
        /// Result of get_equipped_equipment, copied from the barrel and barbette fields of the
        /// response data.
        /// </summary>
        public struct EquipData
        {
            public int barrel;
            public int barbette;
        }

        /// <summary>
        /// The member names double as wire values: get_items sends type.ToString() and uses it as
        /// the cache key, and StringToType maps the server's string back.
        /// </summary>
        public enum ItemType
        {
            item,       // 物品
            equipment,  // 装备
            material,   // 材料
        }

		/// <summary>
		/// One entry of a response's item_list; item_id, bound and qty are read straight from the
		/// JSON.
		/// </summary>
		public struct Item
		{
			public int id;
			public bool bound;
			public int qty;
		}

		/// <summary>
		/// Built by get_item_infoCB and cached per item id, in one of two dictionaries chosen by
		/// the bound flag.
		/// </summary>
		public struct ItemInfo
		{
			public string comment;
			public int buy_price;
			public int sell_price;
			public int limit;
			public string name;
		}
        /// <summary>
        /// Delivered by check_gifting_statusCB both when gifting is allowed and when the server
        /// answers status 6, so listeners get the rule text and limits even on that refusal.
        /// </summary>
        public struct ItemGiftingInfo
        {
            public string item_name;
            public string gift_rule;
            public int value;
            public int limit_qty;
        }
        /// <summary>
        /// Holds only the most recent failure. It is written just before errorevent fires so the
        /// error listener can read it, is never reset on success, and is left unchanged when the
        /// transport itself fails and ErrorHandler runs instead.
        /// </summary>
        public ErrorType errorType;   // 错误类型
        /// <summary>
        /// Cache of item lists keyed by the type string the server returns in its response, not the
        /// one requested. Each response replaces the whole list for that key rather than merging
        /// into it.
        /// </summary>
        private Dictionary<string, List<Item>> BackpackMapType = new Dictionary<string, List<Item>>();  // 键值对:类型--物品

        /// <summary>
        /// Each listener field holds a single delegate assigned by SetEvent. They start null, and
        /// every callback checks for null before invoking, so an unset listener silently drops that
        /// result.
        /// </summary>
        private System.Action<ItemType, List<Item>> BackpackGetItemEvent;   // 物品列表事件
        private System.Action<ItemInfo> BackpackGetItemInfoEvent;   // 物品属性事件
        private System.Action<int> BackpackBuyItemEvent;    // 购买物品事件
        private System.Action<int> BackpackSellItemEvent;   // 出售物品事件
        private System.Action BackpackEquipmentEvent;     // 装备成功事件
        private System.Action<EquipData> BackpackEquippedEvent;  // 已装备装备事件
        private System.Action BackpackAddItemDirectlyEvent; // 放入物品事件
        private System.Action<bool, ItemGiftingInfo> BackpackGiftingStatusEvent;   // 检查赠送物品状态事件
        private System.Action BackpackConfirmPassWordEvent; // 验证密码事件
        private System.Action<string> BackpackCheckReceiverEvent;   // 检查接收者事件
        private System.Action BackpackSendGiftSuccessEvent; // 赠送物品成功事件

        private Dictionary<int, ItemInfo> ItemInfoMapItemID = new Dictionary<int, ItemInfo>();  // 键值对:ID--物品属性
        /// <summary>
        /// Kept apart from ItemInfoMapItemID so the same item_id can hold separate attributes for
        /// its bound and unbound forms. The map a response lands in depends on the bound field in
        /// the response data.
        /// </summary>
        private Dictionary<int, ItemInfo> ItemInfoMapItemID_Bound = new Dictionary<int, ItemInfo>();    // 键值对:邦定ID--物品邦定属性

		/// <summary>
		/// Replaces every listener at once by plain assignment, so a second call discards the
		/// earlier subscribers, and passing null for one argument turns that notification off.
		/// errorEvent is stored in errorevent, the single failure hook used by all callbacks.
		/// </summary>
		public void SetEvent(System.Action<ItemType, List<Item>> getitemEvent,
            System.Action<ItemInfo> getItemInfoEvent,
            System.Action<int> buyItemEvent,
            System.Action<int> sellItemEvent,
            System.Action equipmentEvent,
            System.Action<EquipData> equippendEvent,
            System.Action addItemDirectlyEvent,
            System.Action <bool, ItemGiftingInfo> giftingStatusEvent,
            System.Action confirmPassWordEvent,
            System.Action<string> checkReceiverEvent,
            System.Action sendGiftSuccessEvent,
            ErrorEvent errorEvent)
		{
			this.BackpackGetItemEvent = getitemEvent;
			this.BackpackGetItemInfoEvent = getItemInfoEvent;
            this.BackpackBuyItemEvent = buyItemEvent;
            this.BackpackSellItemEvent = sellItemEvent;
            this.BackpackEquipmentEvent = equipmentEvent;
            this.BackpackEquippedEvent = equippendEvent;
            this.BackpackAddItemDirectlyEvent = addItemDirectlyEvent;
            this.BackpackGiftingStatusEvent = giftingStatusEvent;
            this.BackpackConfirmPassWordEvent = confirmPassWordEvent;
            this.BackpackCheckReceiverEvent = checkReceiverEvent;
            this.BackpackSendGiftSuccessEvent = sendGiftSuccessEvent;
            this.errorevent = errorEvent;
		}

		// 请求物品列表
		public void get_items(ItemType type, bool isUpdata = false)
		{
			// 如果存储了物品则直接反应给正在监听的脚本
            if (!isUpdata && BackpackMapType.ContainsKey(type.ToString()))
			{
                // A cache hit hands the listener the stored List instance itself, so a listener
                // that modifies it also modifies the cache.
                if (BackpackGetItemEvent != null)
				{
                    BackpackGetItemEvent(type, BackpackMapType[type.ToString()]);
				}
				// Returns on a cache hit even when no listener is set, so no request is sent in
				// that case either.
				return;
			}

			// Reached on a cache miss, or when isUpdata is true, which forces a fresh list even if
			// one is cached; the callback then overwrites the cache.
			JSON arkArgs = new JSON();
			arkArgs.fields.Add("type", type.ToString());
			SendCmd("backpack", "get_items", arkArgs, get_itemsCB, true);
		}

		// 请求物品列表回调
		private void get_itemsCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
		{
			Debug.Log("[Backpack get_items]" + arkData.serialized, Debug.PrintLevel.all);
			// A transport failure goes to ErrorHandler and is logged, but errorType is not touched
			// and errorevent is not called from here.
			if (status != Ark.ArkClient.ResultStatus.Ok)
			{
				ErrorHandler(status);
				Debug.LogError("get_items callback: arkType=" + arkType +
					" arkStatus=" + status +
					" error=" + ((www == null) ? "www null" : www.error));
				return;
			}

			if (arkData.ToInt("status") != 0)
			{
				// Status 1 is the only code get_items distinguishes; any other nonzero value is
				// reported as ServerError.
				int data = arkData.ToInt("status");
                switch (data) {
                    case 1:
                        errorType = ErrorType.TypeInvalid;
                        break;

                    default:
                        errorType = ErrorType.ServerError;
                        break;
                }
                if (errorevent != null)
                {
                    errorevent();
                }
				return;
			}

			// The type echoed in the data decides the cache key. A list cached under a name that
			// is not an ItemType member is never found by get_items, which looks up by
			// ItemType.ToString().
			JSON msgData = (JSON)arkData["data"];
			string type = msgData.ToString("type");
			List<object> itemList = msgData["item_list"] as List<object>;
            List<Item> lists = new List<Item>();
			// Worked example: an item_list of [{item_id 101, bound true, qty 3}, {item_id 205,
			// bound false, qty 1}] yields two Item entries in that order. An empty item_list
			// yields an empty list, which is still cached and delivered.
			for (int i = 0; i < itemList.Count; i++)
			{
                JSON data = (JSON)itemList[i];
                Item item;
                item = new Item();
                item.id = data.ToInt("item_id");
                item.bound = data.ToBoolean("bound");
                item.qty = data.ToInt("qty");
                lists.Add(item);
			}

			if (BackpackMapType.ContainsKey(type))
			{
                BackpackMapType[type] = lists;
			}
			else
			{
                BackpackMapType.Add(type, lists);
			}

			// 请求物品列表事件
            if (BackpackGetItemEvent != null)
			{
                // The listener gets the type parsed back from the response string, so an
                // unrecognised string arrives as ItemType.item.
                BackpackGetItemEvent(StringToType(type), lists);
			}
		}

		// 物品属性
		public void get_item_info(int item_id, bool bound)
		{
			// 如果存储了物品属性则直接反应给正在监听的脚本
			if (bound && ItemInfoMapItemID_Bound.ContainsKey(item_id))
			{
				// The bound flag picks the cache. Bound requests look only in
				// ItemInfoMapItemID_Bound and unbound ones only in ItemInfoMapItemID, so a hit in
				// one never answers a request for the other.
				if (BackpackGetItemInfoEvent != null)
				{
					BackpackGetItemInfoEvent.Invoke(ItemInfoMapItemID_Bound[item_id]);
				}
				return;
			}
			else if (!bound && ItemInfoMapItemID.ContainsKey(item_id))
			{
				if (BackpackGetItemInfoEvent != null)
				{
					BackpackGetItemInfoEvent.Invoke(ItemInfoMapItemID[item_id]);
				}
				return;
			}

			// Sent only on a cache miss. There is no refresh flag, so once an id is cached for a
			// given bound value it is served locally for the life of this object.
			JSON arkArgs = new JSON();
			arkArgs.fields.Add("item_id", item_id);
			arkArgs.fields.Add("bound", bound);
			SendCmd("backpack", "get_item_info", arkArgs, get_item_infoCB, true);
		}

		// 物品属性回调
		private void get_item_infoCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
		{
			Debug.Log("[Backpack get_item_info]" + arkData.serialized, Debug.PrintLevel.all);
			if (status != Ark.ArkClient.ResultStatus.Ok)
			{
				ErrorHandler(status);
				Debug.LogError("get_item_info callback: arkType=" + arkType +
					" arkStatus=" + status +
					" error=" + ((www == null) ? "www null" : www.error));
				return;
			}

			if (arkData.ToInt("status") != 0)
			{
				int data = arkData.ToInt("status");
                switch (data) {
                    // Only status 3 has its own meaning here; other nonzero codes become
                    // ServerError.
                    case 3:
                        errorType = ErrorType.ItemIDInvalid;
                        break;

                    default:
                        errorType = ErrorType.ServerError;
                        break;
                }
                if (errorevent != null)
                {
                    errorevent();
                }
				return;
			}

			JSON msgData = (JSON)arkData["data"];
			ItemInfo itemInfo;
            itemInfo = new ItemInfo();
			// The cache key comes from the response's item_id and bound fields rather than from
			// the request arguments.
			int item_id = msgData.ToInt("item_id");
			itemInfo.comment = msgData.ToString("comment");
            itemInfo.buy_price = msgData.ToInt("buy_price");
			itemInfo.sell_price = msgData.ToInt("sell_price");
			itemInfo.limit = msgData.ToInt("limit");
			itemInfo.name = msgData.ToString("name");
			
			// For example, a response with item_id 101 and bound true lands in
			// ItemInfoMapItemID_Bound[101], replacing any earlier entry. A later
			// get_item_info(101, true) is then answered from there without a request.
			if (msgData.ToBoolean("bound"))
			{
				if (ItemInfoMapItemID_Bound.ContainsKey(item_id))
				{
					ItemInfoMapItemID_Bound[item_id] = itemInfo;
				}
				else
				{
					ItemInfoMapItemID_Bound.Add(item_id, itemInfo);
				}
			}
			else
			{
				if (ItemInfoMapItemID.ContainsKey(item_id))
				{
					ItemInfoMapItemID[item_id] = itemInfo;
				}
				else
				{
					ItemInfoMapItemID.Add(item_id, itemInfo);
				}
			}

            if (BackpackGetItemInfoEvent != null)
			{
                BackpackGetItemInfoEvent(itemInfo);
			}
		}

        // 购买物品
        public void buy_item(int item_id, int qty)
        {
            // No cache is updated after a purchase, so get_items without isUpdata keeps returning
            // the list stored before it.
            JSON arkArgs = new JSON();
            arkArgs.fields.Add("item_id", item_id);
            arkArgs.fields.Add("qty", qty);
            SendCmd("backpack", "buy_item", arkArgs, buy_itemCB, true);
        }

        // 购买物品回调
        private void buy_itemCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[Backpack buy_itemCB]" + arkData.serialized, Debug.PrintLevel.all);
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("buy_item callback: arkType=" + arkType +
                    " arkStatus=" + status +
                    " error=" + ((www == null) ? "www null" : www.error));
                return;
            }

            if (arkData.ToInt("status") != 0)
            {
                int data = arkData.ToInt("status");
                switch (data) {
                    // Codes 3 to 7 each map to a purchase-specific error; add_item_directlyCB
                    // reuses 3, 5 and 7 with the same meanings.
                    case 3:
                        errorType = ErrorType.ItemIDInvalid;
                        break;
                    case 4:
                        errorType = ErrorType.CantAfford;
                        break;
                    case 5:
                        errorType = ErrorType.CantBuy;
                        break;
                    case 6:
                        errorType = ErrorType.InsufficientVIP;
                        break;
                    case 7:
                        errorType = ErrorType.OverLimit;
                        break;
                    default:
                        errorType = ErrorType.ServerError;
                        break;
                }
                if (errorevent != null)
                {
                    errorevent();
                }
                return;
            }

            JSON msgData = (JSON)arkData["data"];
            if (BackpackBuyItemEvent != null)
            {
                // Success reports only cost_gem from the response; the listener receives that int
                // and nothing about the new item.
                BackpackBuyItemEvent(msgData.ToInt("cost_gem"));
            }
        }

        // 出售物品
        public void sell_item(int item_id, bool bound, int qty)
        {
            // Carries the bound flag along with id and qty. As with buy_item, the cached lists
            // from get_items are left as they were.
            JSON arkArgs = new JSON();
            arkArgs.fields.Add("item_id", item_id);
            arkArgs.fields.Add("bound", bound);
            arkArgs.fields.Add("qty", qty);
            SendCmd("backpack", "sell_item", arkArgs, sell_itemCB, true);
        }

        // 出售物品回调
        private void sell_itemCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[Backpack sell_item]" + arkData.serialized, Debug.PrintLevel.all);
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("sell_item callback: arkType=" + arkType +
                    " arkStatus=" + status +
                    " error=" + ((www == null) ? "www null" : www.error));
                return;
            }

            if (arkData.ToInt("status") != 0)
            {
                int data = arkData.ToInt("status");
                switch (data) {
                    case 3:
                        errorType = ErrorType.ItemIDInvalid;
                        break;
                    // Here 4 means too few items held (Insufficient_qty) and 5 means the item
                    // cannot be sold, unlike the same codes in buy_itemCB.
                    case 4:
                        errorType = ErrorType.Insufficient_qty;
                        break;
                    case 5:
                        errorType = ErrorType.CantSell;
                        break;
                    default:
                        errorType = ErrorType.ServerError;
                        break;
                }
                if (errorevent != null)
                {
                    errorevent();
                }
                return;
            }

            JSON msgData = (JSON)arkData["data"];
            if (BackpackSellItemEvent != null)
            {
                // The listener receives receive_coin from the response data.
                BackpackSellItemEvent(msgData.ToInt("receive_coin"));
            }
        }

        // 装备装备
        public void equip_equipment(int item_id)
        {
            // Only the item id is sent, and the callback reads no data on success, so the listener
            // gets a parameterless notification.
            JSON arkArgs = new JSON();
            arkArgs.fields.Add("item_id", item_id);
            SendCmd("backpack", "equip_equipment", arkArgs, equip_equipmentCB, true);
        }

        // 装备装备回调
        private void equip_equipmentCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[Backpack equip_equipment]" + arkData.serialized, Debug.PrintLevel.all);
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("equip_equipment callback: arkType=" + arkType +
                    " arkStatus=" + status +
                    " error=" + ((www == null) ? "www null" : www.error));
                return;
            }

            if (arkData.ToInt("status") != 0)
            {
                int data = arkData.ToInt("status");
                switch (data) {
                    case 3:
                        errorType = ErrorType.ItemIDInvalid;
                        break;
                    case 4:
                        // Status 4 becomes NotHold; 3 is the invalid-id code shared with the other
                        // item commands.
                        errorType = ErrorType.NotHold;
                        break;
                    default:
                        errorType = ErrorType.ServerError;
                        break;
                }
                if (errorevent != null)
                {
                    errorevent();
                }
                return;
            }

            if (BackpackEquipmentEvent != null)
            {
                BackpackEquipmentEvent();
            }
        }

        // 查看已装备的装备
        public void get_equipped_equipment()
        {
            // Sends no arguments; the answer describes both equipped slots.
            JSON arkArgs = new JSON();
            SendCmd("backpack", "get_equipped_equipment", arkArgs, get_equipped_equipmentCB, true);
        }

        // 查看已装备的装备回调
        private void get_equipped_equipmentCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[Backpack get_equipped_equipment]" + arkData.serialized, Debug.PrintLevel.all);
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("get_item_info callback: arkType=" + arkType +
                    " arkStatus=" + status +
                    " error=" + ((www == null) ? "www null" : www.error));
                return;
            }

            // Unlike the other callbacks, this one maps every nonzero status to ServerError and
            // singles out no code.
            if (arkData.ToInt("status") != 0)
            {
                errorType = ErrorType.ServerError;
                if (errorevent != null)
                {
                    errorevent();
                }
                return;
            }

            JSON msgData = (JSON)arkData["data"];
            EquipData data1;
            data1 = new EquipData();
            // The listener gets both slots together in one EquipData value.
            data1.barrel = msgData.ToInt("barrel");
            data1.barbette = msgData.ToInt("barbette");
            if (BackpackEquippedEvent != null)
            {
                BackpackEquippedEvent(data1);
            }
        }

        // 放入物品
        public void add_item_directly(int item_id, bool bound, int qty)
        {
            // Takes the same arguments as sell_item, but the callback only signals success and
            // reads no response data.
            JSON arkArgs = new JSON();
            arkArgs.fields.Add("item_id", item_id);
            arkArgs.fields.Add("bound", bound);
            arkArgs.fields.Add("qty", qty);
            SendCmd("backpack", "add_item_directly", arkArgs, add_item_directlyCB, true);
        }

        // 放入物品回调
        private void add_item_directlyCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[Backpack add_item_directly]" + arkData.serialized, Debug.PrintLevel.all);
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("add_item_directly callback: arkType=" + arkType +
                    " arkStatus=" + status +
                    " error=" + ((www == null) ? "www null" : www.error));
                return;
            }

            if (arkData.ToInt("status") != 0)
            {
                int data = arkData.ToInt("status");
                switch (data) {
                    case 3:
                        errorType = ErrorType.ItemIDInvalid;
                        break;
                    case 5:
                        errorType = ErrorType.CantBuy;
                        break;
                    case 7:
                        errorType = ErrorType.OverLimit;
                        break;
                    default:
                        errorType = ErrorType.ServerError;
                        break;
                }
                if (errorevent != null)
                {
                    errorevent();
                }
                return;
            }

            if (BackpackAddItemDirectlyEvent != null)
            {
                BackpackAddItemDirectlyEvent();
            }
        }

        // 检查赠送物品状态
        public void check_gifting_status(int item_id)
        {
            // None of the gifting calls depends on another inside this class. Each sends its own
            // request, and send_gift carries the password itself.
            JSON arkArgs = new JSON();
            arkArgs.fields.Add("item_id", item_id);
            SendCmd("backpack", "check_gifting_status", arkArgs, check_gifting_statusCB, true);
        }

        // 检查赠送物品状态回调
        private void check_gifting_statusCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[Backpack check_gifting_status]" + arkData.serialized, Debug.PrintLevel.all);
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("check_gifting_status callback: arkType=" + arkType +
                    " arkStatus=" + status +
                    " error=" + ((www == null) ? "www null" : www.error));
                return;
            }

            // Tells the listener whether it is on the allowed path (true) or on the status 6
            // refusal path (false).
            bool isSuccess = true;
            if (arkData.ToInt("status") != 0)
            {
                // 此状态为赠送规则不满足，赠送失败，继续执行
                isSuccess = false;
                int data = arkData.ToInt("status");
                switch (data) {
                    case 3:
                        errorType = ErrorType.ItemIDInvalid;
                        break;
                    case 5:
                        errorType = ErrorType.UnableSend;
                        break;
                    case 6:
                        errorType = ErrorType.IllegalSend;
                        break;
                    case 9:
                        errorType = ErrorType.NotSetPassWord;
                        break;
                    default:
                        errorType = ErrorType.ServerError;
                        break;
                }
                // Status 6 (IllegalSend) is the one failure that does not stop here. errorType is
                // still set, but errorevent is skipped, and execution falls through to parse the
                // data and raise the gifting listener with isSuccess false. Every other nonzero
                // status fires errorevent and returns without reading any data.
                if (data != 6)
                {
                    if (errorevent != null)
                    {
                        errorevent();
                    }
                    return;
                }
            }

            // Worked trace: status 0 gives BackpackGiftingStatusEvent(true, info); status 6 gives
            // (false, info) with errorType left at IllegalSend; status 9 calls no listener, only
            // errorevent with NotSetPassWord.
            ItemGiftingInfo data1;
            data1 = new ItemGiftingInfo();
            JSON msgData = (JSON)arkData["data"];
            data1.item_name = msgData.ToString("item_name");
            data1.gift_rule = msgData.ToString("gift_rule");
            data1.value = msgData.ToInt("value");
            data1.limit_qty = msgData.ToInt ("limit_qty");
            if (BackpackGiftingStatusEvent != null)
            {
                BackpackGiftingStatusEvent(isSuccess, data1);
            }
        }

        // 确认交易密码
        public void confirm_gifting_password(string password)
        {
            JSON arkArgs = new JSON();
            // The password goes out as a plain string field of the argument object.
            arkArgs.fields.Add("password", password);
            SendCmd("backpack", "confirm_gifting_password", arkArgs, confirm_gifting_passwordCB, true);
        }

        // 确认交易密码
        private void confirm_gifting_passwordCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[Backpack confirm_gifting_password]" + arkData.serialized, Debug.PrintLevel.all);
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("confirm_gifting_password callback: arkType=" + arkType +
                    " arkStatus=" + status +
                    " error=" + ((www == null) ? "www null" : www.error));
                return;
            }

            if (arkData.ToInt("status") != 0)
            {
                int data = arkData.ToInt("status");
                switch (data) {
                    // 9 and 10 carry the same meanings send_giftCB gives them: NotSetPassWord and
                    // PassWordFail.
                    case 9:
                        errorType = ErrorType.NotSetPassWord;
                        break;
                    case 10:
                        errorType = ErrorType.PassWordFail;
                        break;
                    default:
                        errorType = ErrorType.ServerError;
                        break;
                }
                if (errorevent != null)
                {
                    errorevent();
                }
                return;
            }

            if (BackpackConfirmPassWordEvent != null)
            {
                BackpackConfirmPassWordEvent();
            }
        }

        // 检查接收者
        public void check_receiver(string target_user_id)
        {
            // target_user_id is passed as a string; the callback answers with the receiver's name.
            JSON arkArgs = new JSON();
            arkArgs.fields.Add("target_user_id", target_user_id);
            SendCmd("backpack", "check_receiver", arkArgs, check_receiverCB, true);
        }

        // 检查接收者
        private void check_receiverCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[Backpack check_receiver]" + arkData.serialized, Debug.PrintLevel.all);
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("check_receiver callback: arkType=" + arkType +
                    " arkStatus=" + status +
                    " error=" + ((www == null) ? "www null" : www.error));
                return;
            }

            if (arkData.ToInt("status") != 0)
            {
                int data = arkData.ToInt("status");
                switch (data) {
                    // TargetIDFail and TargetIsSelf follow the same mapping send_giftCB uses for
                    // 13 and 14.
                    case 13:
                        errorType = ErrorType.TargetIDFail;
                        break;
                    case 14:
                        errorType = ErrorType.TargetIsSelf;
                        break;
                    default:
                        errorType = ErrorType.ServerError;
                        break;
                }
                if (errorevent != null)
                {
                    errorevent();
                }
                return;
            }

            JSON msgData = (JSON)arkData["data"];
            if (BackpackCheckReceiverEvent != null)
            {
                // Only the name field from the response data reaches the listener.
                BackpackCheckReceiverEvent(msgData.ToString ("name"));
            }
        }

        // 赠送物品
        public void send_gift(int item_id, int qty, string target_user_id, string password)
        {
            // All four values go out in one request, including the password. Results of
            // check_receiver and confirm_gifting_password are not consulted here.
            JSON arkArgs = new JSON();
            arkArgs.fields.Add("item_id", item_id);
            arkArgs.fields.Add("qty", qty);
            arkArgs.fields.Add("target_user_id", target_user_id);
            arkArgs.fields.Add("password", password);
            SendCmd("backpack", "send_gift", arkArgs, send_giftCB, true);
        }

        // 赠送物品
        private void send_giftCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[Backpack send_gift]" + arkData.serialized, Debug.PrintLevel.all);
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("send_gift callback: arkType=" + arkType +
                    " arkStatus=" + status +
                    " error=" + ((www == null) ? "www null" : www.error));
                return;
            }

            if (arkData.ToInt("status") != 0)
            {
                int data = arkData.ToInt("status");
                // This callback has the widest mapping: it gathers the codes used by the other
                // gifting calls plus 8, 11 and 12 (AmountError, Send_qty_limit, TargetMailFull).
                // Status 6 here fires errorevent, unlike in check_gifting_statusCB.
                switch (data) {
                    case 3:
                        errorType = ErrorType.ItemIDInvalid;
                        break;
                    case 4:
                        errorType = ErrorType.Insufficient_qty;
                        break;
                    case 5:
                        errorType = ErrorType.UnableSend;
                        break;
                    case 6:
                        errorType = ErrorType.IllegalSend;
                        break;
                    case 8:
                        errorType = ErrorType.AmountError;
                        break;
                    case 9:
                        errorType = ErrorType.NotSetPassWord;
                        break;
                    case 10:
                        errorType = ErrorType.PassWordFail;
                        break;
                    case 11:
                        errorType = ErrorType.Send_qty_limit;
                        break;
                    case 12:
                        errorType = ErrorType.TargetMailFull;
                        break;
                    case 13:
                        errorType = ErrorType.TargetIDFail;
                        break;
                    case 14:
                        errorType = ErrorType.TargetIsSelf;
                        break;
                    default:
                        errorType = ErrorType.ServerError;
                        break;
                }
                if (errorevent != null)
                {
                    errorevent();
                }
                return;
            }

            // Success reads no data and, like buying and selling, leaves the cached item lists
            // untouched.
            if (BackpackSendGiftSuccessEvent != null)
            {
                BackpackSendGiftSuccessEvent();
            }
        }

        // 物品类型转换
        public ItemType StringToType(string type)
        {
            // Matching is exact and case-sensitive: "equipment" and "material" map to their
            // members, while "item" or any other value, such as "Equipment", falls to
            // ItemType.item.
            switch (type)
            {
                case "equipment":
                    return ItemType.equipment;
                case "material":
                    return ItemType.material;
                default:
                    return ItemType.item;
            }
        }
	}
}
