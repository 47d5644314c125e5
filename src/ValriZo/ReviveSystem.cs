/*
 * Tracks whether the player may revive and asks the server for a revive through the revive
 * commands. get_revive_status loads Status from the server's reason code, together with the
 * credit, threshold and cooldown values, and stamps the local time. GetCoolDownTime later counts
 * down from that stamp. get_revive asks for the revive itself and reports a success flag to the
 * handler set through SetEvent. A code of 99 in either response raises errorevent instead.
 */
using System;
using UnityEngine;

namespace ValriZo
{
    public class ReviveSystem : SystemModule
    {
        public enum status
        {
            none = 0,
            canRevive = 1,
            coldDown = 2,
            overTime = 3,
            overMoney = 4
        }

        public int ColdDownTime;
        /// <summary>
        /// Holds the Time.time value captured when the status arrived; GetCoolDownTime measures
        /// elapsed time from here.
        /// </summary>
        private float StartcoldDownTime;
        public int Credit;
        public int Threshold;

        public status Status;

        private Action ReviveStatusEvent;
        private Action<bool> ReviveEvent;

        public ReviveSystem() : base() { }
        public void SetEvent(Action rse, Action<bool> re, ErrorEvent rerror)
        {
            ReviveStatusEvent = rse;
            ReviveEvent = re;
            errorevent = rerror;
        }
        public void get_revive_status()
        {
            JSON json = new JSON();

            SendCmd("revive", "get_revive_status", json, get_revive_statusCB);
        }
        public void get_revive_statusCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[revive get_revive_status]" + arkData.serialized + "   " + status, Debug.PrintLevel.all);

            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("get_revive_status : arkType=" + arkType + " arkStatus=" + status.ToString() + " error=" + ((www == null) ? "www null" : www.error));
                return;
            }
            JSON data = (JSON)arkData["data"];
            // Unlike the other modules, this reads reason inside data rather than the top-level
            // status. A reason not listed leaves Status unchanged, but the numbers below are still
            // refreshed.
            switch (data.ToInt("reason"))
            {
                case 0:
                    Status = ReviveSystem.status.canRevive;
                    break;
                case 1:
                    Status = ReviveSystem.status.coldDown;
                    break;
                case 2:
                    Status = ReviveSystem.status.overTime;
                    break;
                case 3:
                    Status = ReviveSystem.status.overMoney;
                    break;
                case 99:
                    if (errorevent != null)
                        errorevent();
                    return;
            }
            Credit = data.ToInt("revive_credit");
            Threshold = data.ToInt("revive_threshold");
            ColdDownTime = data.ToInt("colddown");
            // Restamped on every status load, so the countdown restarts from the server's colddown
            // value each time.
            StartcoldDownTime = Time.time;
            if (ReviveStatusEvent != null)
                ReviveStatusEvent();
        }
        public void get_revive()
        {
            JSON json = new JSON();
            SendCmd("revive", "get_revive", json, get_reviveCB);
        }
        public void get_reviveCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[revive get_revive]" + arkData.serialized + "   " + status, Debug.PrintLevel.all);

            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("get_revive : arkType=" + arkType + " arkStatus=" + status.ToString() + " error=" + ((www == null) ? "www null" : www.error));
                return;
            }
            bool _status = false;
            // A zero status means the revive went through: the handler gets true and Credit is
            // refreshed, while Status is left as it was.
            if (arkData.ToInt("status") == 0)
            {
                _status = true;
                JSON data = (JSON)arkData["data"];
                Credit = data.ToInt("revive_credit");
            }
            else if (arkData.ToInt("status") == 99)
            {
                if (errorevent != null)
                    errorevent();
                return;
            }
            else
            {
                // Nonzero codes 1 to 3 are stored as coldDown, overTime and overMoney and the
                // handler gets false; other codes leave Status unchanged.
                switch (arkData.ToInt("status"))
                {
                    case 0:
                        Status = ReviveSystem.status.canRevive;
                        break;
                    case 1:
                        Status = ReviveSystem.status.coldDown;
                        break;
                    case 2:
                        Status = ReviveSystem.status.overTime;
                        break;
                    case 3:
                        Status = ReviveSystem.status.overMoney;
                        break;
                }
            }

            if (ReviveEvent != null)
                ReviveEvent(_status);
        }
        public int GetCoolDownTime()
        {
            // Only a coldDown status has time remaining; every other status reports 0.
            if (Status != status.coldDown)
                return 0;
            // The local is named Time, so the Unity clock needs its full name. Elapsed seconds are
            // truncated: with ColdDownTime 60 and 12.7 s passed, this gives 60 - 12 = 48.
            int Time = ColdDownTime - (int)(UnityEngine.Time.time - StartcoldDownTime);

            // Once the cooldown has passed, the difference goes negative and is clamped to 0.
            return Time >= 0 ? Time : 0;
        }
    }
}
