/*
 * Tracks the weekly sign-in rewards and signs the player in through the weekly_sign commands. The
 * caller sets handlers with SetEvent, then calls get_sign_status to load Serial, the VIP tag,
 * CanSign and the reward list. It then calls sign, which sends that Serial back. signCB maps the
 * server status into SignStatus and, on success, records the signed day and the first reward's
 * item id before calling the weekly handler. Code 99 in either response raises errorevent and
 * stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValriZo
{
    public class WeeklySignSystem : SystemModule 
    {
        /// <summary>
        /// Local values differ from server codes: signCB maps server 1 to signed (2) and server 10
        /// to dataRest (3).
        /// </summary>
        public enum Status
        {
            none = 0,
            succuss = 1,
            signed = 2,
            dataRest = 3,
        }
        //metadata
        public bool CanSign;
        /// <summary>
        /// Sent back by sign; it is 0 until a status load has succeeded.
        /// </summary>
        public int Serial;
        public int Vip;

        public int ItemID;
        public int Index;
        public Status SignStatus;
        public struct reward
        {
            /// <summary>
            /// itemId and count are parallel lists, with entry i of each describing one reward
            /// item.
            /// </summary>
            public List<int> itemId;
            public List<int> count;
            public bool signed;
        }
        public List<reward> Rewards = new List<reward>();

        private Action WeeklyStatusEvent;
        private Action<Status> WeeklyEvent;

        public WeeklySignSystem() : base () { }
        public void SetEvent(Action wse, Action<Status> we, ErrorEvent werror)
        {
            WeeklyStatusEvent = wse;
            WeeklyEvent = we;
            errorevent = werror;
        }
        public void get_sign_status()
        {
            JSON json = new JSON();

            SendCmd("weekly_sign", "get_sign_status", json, get_sign_statusCB);
        }
        public void get_sign_statusCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[weekly get_sign_status]" + arkData.serialized, Debug.PrintLevel.all);

            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("GetWeeklyCallBack callback: arkType=" + arkType + " arkStatus=" + status.ToString() + " error=" + ((www == null) ? "www null" : www.error));
                return;
            }
            // Only 99 counts as an error here; other nonzero codes still parse the data block.
            if (arkData.ToInt("status") == 99)
            {
                if (errorevent != null)
                    errorevent();
                return;
            }

            // Cleared first so that every load replaces the list rather than appending to it.
            Rewards.Clear();

            JSON data = (JSON)arkData["data"];

            Serial = data.ToInt("serial");
            Vip = data.ToInt("VIP_tag");
            CanSign = data.ToBoolean("can_sign");

            List<System.Object> Sign = data["sign_reward_list"] as List<System.Object>;
            for (int j = 0; j < Sign.Count; j++)
            {
                reward m_reward = new reward();
                m_reward.itemId = new List<int>();
                m_reward.count = new List<int>();
                JSON reward = (JSON)Sign[j];
                List<System.Object> Reward_list = reward["reward"] as List<System.Object>;
                // Each entry of reward adds one item_id and its qty at the same index of the two
                // lists.
                for (int i = 0; i < Reward_list.Count; i++)
                {
                    JSON Reward = (JSON)Reward_list[i];
                    m_reward.itemId.Add(Reward.ToInt("item_id"));
                    m_reward.count.Add(Reward.ToInt("qty"));
                }
                m_reward.signed = reward.ToBoolean("signed");

                Rewards.Add(m_reward);
            }
            if (WeeklyStatusEvent != null)
                WeeklyStatusEvent();
        }
        public void sign()
        {
            JSON json = new JSON();
            json.fields.Add("serial", Serial);
            SendCmd("weekly_sign", "sign", json, signCB);
        }
        public void signCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[weekly sign]" + arkData.serialized, Debug.PrintLevel.all);

            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("WeeklySignCallBack callback: arkType=" + arkType + " arkStatus=" + status.ToString() + " error=" + ((www == null) ? "www null" : www.error));
                return;
            }
            // Server codes 0, 1 and 10 map to succuss, signed and dataRest; any other code except
            // 99 leaves SignStatus at its previous value.
            switch(arkData.ToInt("status"))
            {
                case 0:
                    SignStatus = Status.succuss;
                    break;
                case 1:
                    SignStatus = Status.signed;
                    break;
                case 10:
                    SignStatus = Status.dataRest;
                    break;
                case 99:
                    // This calls errorevent only when one was set.
                    if (errorevent != null)
                        errorevent();
                    return;
            }
            // Unlike the monthly module, CanSign is not cleared here, so it keeps the value from
            // the last status load until get_sign_status runs again.
            if (SignStatus == Status.succuss)
            {
                JSON data = (JSON)arkData["data"];
                Index = data.ToInt("signed_day");
                List<System.Object> Item = data["reward"] as List<System.Object>;
                // Only the first reward entry is kept, so a multi-item reward reports just its
                // first item_id.
                JSON item = (JSON)Item[0];

                ItemID = item.ToInt("item_id");
            }
            // The handler also runs for signed and dataRest, so it must check the status it
            // receives.
            if (WeeklyEvent != null)
                WeeklyEvent(SignStatus);
        }
    }
}
