/*
 * Tracks the monthly sign-in calendar and performs normal and retroactive sign-ins through the
 * monthly_sign commands. The caller sets handlers with SetEvent, then calls get_sign_status to
 * load Serial, the reward lists and the CanSign and CanRetroactive flags. It then calls sign or
 * retroactive_sign, which send that Serial back. Both sign calls share signCB, which turns the
 * server status into SignStatus and, on success, records the signed day and the first reward item.
 * Status code 99 in any response raises errorevent and stops processing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValriZo
{
    public class MonthlySignSystem : SystemModule
    {
        //metadata
        public bool CanSign;
        public bool CanRetroactive;
        public int LeaveRetroactiveTimes;
        /// <summary>
        /// Echoed back in every sign request; it stays 0 until get_sign_status has succeeded.
        /// </summary>
        public int Serial;
        /// <summary>
        /// Set to 0 by sign and 1 by retroactive_sign before sending, so handlers of the shared
        /// signCB can tell which request the result answers.
        /// </summary>
        public int MonthlySignType;

        /// <summary>
        /// Starts at 30 and is overwritten by retroactive_cost on each status load.
        /// </summary>
        public int RetroactiveCost = 30;
        public int ItemID;
        public int Index;
        public Status SignStatus;

        public List<reward> Rewards = new List<reward>();
        public List<VIPSpecial> VIPSpecials = new List<VIPSpecial>();

        private Action MonthlyStatusEvent;
        private Action<Status> MonthlyEvent;
        /// <summary>
        /// Values without an initializer follow the previous one, so retroactiveTimeOver is 3 and
        /// gemNotEnough is 4. These are local codes, distinct from the server's status numbers that
        /// signCB maps onto them.
        /// </summary>
        public enum Status
        {
            none = 0,
            succuss = 1,
            signed = 2,
            retroactiveTimeOver,
            gemNotEnough,
            dataRest = 5,
        }
        public struct VIPSpecial
        {
            /// <summary>
            /// itemId and count are parallel lists: entry i of each describes the same reward item.
            /// </summary>
            public List<int> itemId;
            public List<int> count;
            public int day;
            public int VIP;
        }
        public struct reward
        {
            public List<int> itemId;
            public List<int> count;
            public bool signed;
        }
        public MonthlySignSystem() : base () { }
        public void SetEvent(Action mse, Action<Status> me, ErrorEvent merror)
        {
            MonthlyStatusEvent = mse;
            MonthlyEvent = me;
            errorevent = merror;
        }
        public void get_sign_status()
        {
            JSON json = new JSON();
            SendCmd("monthly_sign", "get_sign_status", json, get_sign_statusCB);
        }
        public void get_sign_statusCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[monthly get_sign_status]" + arkData.serialized, Debug.PrintLevel.all);

            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("GetWeeklyCallBack callback: arkType=" + arkType + " arkStatus=" + status.ToString() + " error=" + ((www == null) ? "www null" : www.error));
                return;
            }
            // Only 99 is treated as an error here; any other status falls through and the data
            // block is parsed.
            if (arkData.ToInt("status") == 99)
            {
                if (errorevent != null)
                    errorevent();
                return;
            }
            // Both lists are emptied before refilling, so each successful load replaces the
            // previous calendar instead of appending to it.
            Rewards.Clear();
            VIPSpecials.Clear();
            JSON data = (JSON)arkData["data"];

            Serial = data.ToInt("serial");
            RetroactiveCost = data.ToInt("retroactive_cost");
            LeaveRetroactiveTimes = data.ToInt("leave_retroactive_times");
            CanRetroactive = data.ToBoolean("can_retroactive");
            CanSign = data.ToBoolean("can_sign");

            List<System.Object> Sign = data["sign_reward_list"] as List<System.Object>;
            // Rewards keeps the server's order of sign_reward_list, so index j holds the entry the
            // server sent at position j.
            for (int j = 0; j < Sign.Count; j++)
            {
                reward m_reward = new reward();
                m_reward.itemId = new List<int>();
                m_reward.count = new List<int>();
                JSON reward = (JSON)Sign[j];
                List<System.Object> Reward_list = reward["reward"] as List<System.Object>;
                for (int i = 0; i < Reward_list.Count; i++)
                {
                    JSON Reward = (JSON)Reward_list[i];
                    m_reward.itemId.Add(Reward.ToInt("item_id"));
                    m_reward.count.Add(Reward.ToInt("qty"));
                }
                m_reward.signed = reward.ToBoolean("signed");

                Rewards.Add(m_reward);
            }

            List<System.Object> VIPSpecial = data["VIP_special_list"] as List<System.Object>;
            for (int j = 0; j < VIPSpecial.Count; j++)
            {
                VIPSpecial m_VIP = new VIPSpecial();
                m_VIP.itemId = new List<int>();
                m_VIP.count = new List<int>();
                JSON vip = (JSON)VIPSpecial[j];
                List<System.Object> vip_list = vip["special_reward"] as List<System.Object>;
                for (int i = 0; i < vip_list.Count; i++)
                {
                    JSON Reward = (JSON)vip_list[i];
                    m_VIP.itemId.Add(Reward.ToInt("item_id"));
                    m_VIP.count.Add(Reward.ToInt("qty"));
                }
                m_VIP.day = vip.ToInt("day");
                m_VIP.VIP = vip.ToInt("VIP_level");
                VIPSpecials.Add(m_VIP);
            }
            if (MonthlyStatusEvent != null)
                MonthlyStatusEvent();
        }
        public void sign()
        {
            JSON json = new JSON();
            json.fields.Add("serial", Serial);
            MonthlySignType = 0;
            SendCmd("monthly_sign", "sign", json, signCB);
        }
        public void retroactive_sign()
        {
            JSON json = new JSON();
            json.fields.Add("serial", Serial);
            MonthlySignType = 1;
            SendCmd("monthly_sign", "retroactive_sign", json, signCB);
        }

        public void signCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[monthly retroactive_sign]" + arkData.serialized + "   " + status, Debug.PrintLevel.all);

            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("WeeklySignCallBack callback: arkType=" + arkType + " arkStatus=" + status.ToString() + " error=" + ((www == null) ? "www null" : www.error));
                return;
            }
            // Server codes map as 0 to succuss, 1 to signed, 2 to retroactiveTimeOver, 3 to
            // gemNotEnough and 10 to dataRest. A code not listed leaves SignStatus at its previous
            // value.
            switch(arkData.ToInt("status"))
            {
                case 0:
                    SignStatus = Status.succuss;
                    break;
                case 1:
                    SignStatus = Status.signed;
                    break;
                case 2:
                    SignStatus = Status.retroactiveTimeOver;
                    break;
                case 3:
                    SignStatus = Status.gemNotEnough;
                    break;
                case 10:
                    SignStatus = Status.dataRest;
                    break;
                case 99:
                    if (errorevent != null)
                        errorevent();
                    return;
            }
            if (SignStatus == Status.succuss)
            {
                // Only the first entry of the reward list is kept, in ItemID, and signed_day is
                // stored in Index.
                JSON data = (JSON)arkData["data"];
                Index = data.ToInt("signed_day");
                List<System.Object> Item = data["reward"] as List<System.Object>;
                JSON item = (JSON)Item[0];

                ItemID = item.ToInt("item_id");

                // Clears CanSign locally after any successful sign, normal or retroactive, without
                // waiting for a new status load.
                CanSign = false;
            }
            // The handler runs for every mapped status except 99, not only on success.
            if (MonthlyEvent != null)   
                MonthlyEvent(SignStatus);
        }
    }
}
