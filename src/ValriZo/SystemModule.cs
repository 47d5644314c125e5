/*
 * Serves as the base for the request modules: it sends commands through an Ark client, remembers
 * the latest one for resending, and turns transport failures into a popup. SetArkClient must be
 * called first. SendCmd then records the command in pre_cmd before passing it on with a timeout of
 * 15, and RetryCmd resends whatever pre_cmd holds. Subclasses call ErrorHandler from their
 * callbacks when the transport status is not Ok.
 */
using Ark;
using OceanTreasure;
using System.Collections.Generic;
using UnityEngine;
using static Ark.ArkClient;

namespace ValriZo
{
    public class LastTimeCmd
    {
        public string cmdid = string.Empty;
        public string cmdname = string.Empty;
        public JSON jsonobj = new JSON();
        public ArkCallback call;
    }
    public class SystemModule
    {
        public Ark.ArkClient mArkclient;
        /// <summary>
        /// Holds only the most recent command, so a second SendCmd before the first answer
        /// overwrites what RetryCmd would resend.
        /// </summary>
        private LastTimeCmd pre_cmd;
        public delegate void ErrorEvent();
        protected ErrorEvent errorevent;

        private bool canMissError;
        private int timeout = 15;
        /// <summary>
        /// Passed as the last argument to the popup's UpdateMSG. It is set from each SendCmd and
        /// forced to false by an InvalidToken failure.
        /// </summary>
        private bool canRetry = true;
        public bool CanMissServerError
        {
            set
            {
                canMissError = value;
            }
        }
        /// <summary>
        /// Holds popup text for the three statuses that have their own message. These keys must
        /// stay present, since ErrorHandler indexes this dictionary directly.
        /// </summary>
        private System.Collections.Generic.Dictionary<Ark.ArkClient.ResultStatus, string> MSG_content = new Dictionary<Ark.ArkClient.ResultStatus, string>()
        {
            {Ark.ArkClient.ResultStatus.InvalidToken,"亲，闲置太久，大厅连结已断开，请重新登入游戏。(error02)" },
            {Ark.ArkClient.ResultStatus.Timeout,"亲，游戏服务器忙碌，请重新登入。(error04)" },
            {Ark.ArkClient.ResultStatus.NetworkError,"亲，网络连接失败，请重新登入游戏。(error05)" }
        };

        public SystemModule()
        {
            pre_cmd = new LastTimeCmd();
        }

        public virtual void Start() { }

        public virtual void Update() { }
        public void SetArkClient(Ark.ArkClient arkclient)
        {
            mArkclient = arkclient;
        }
        protected void SendCmd(string cmdId, string cmdName, JSON cmdData, ArkCallback callback = null, bool canRetry = true)
        {
            this.canRetry = canRetry;
            pre_cmd.cmdid = cmdId;
            pre_cmd.cmdname = cmdName;
            pre_cmd.jsonobj = cmdData;
            pre_cmd.call = callback;
            mArkclient.SendCmd(cmdId, cmdName, cmdData, callback, null, timeout);
        }
        protected void RetryCmd()
        {
            if (pre_cmd != null)
                mArkclient.SendCmd(pre_cmd.cmdid, pre_cmd.cmdname, pre_cmd.jsonobj, pre_cmd.call, null, timeout);
        }

        protected void ErrorHandler(Ark.ArkClient.ResultStatus ex)
        {
            Debug.Log(ex.ToString() + "   canMissError  " + canMissError, Debug.PrintLevel.all);
            // Modules that set CanMissServerError only log the failure and return, skipping the
            // popup.
            if (canMissError)
            {
                Debug.LogError(ex.ToString());
                return;
            }
            switch (ex)
            {
                // InvalidToken turns canRetry off before showing its message, and it stays off
                // until the next SendCmd.
                case ResultStatus.InvalidToken:
                    canRetry = false;
                    PopWindow_Global.Instance.MSGPanel.UpdateMSG(MSG_content[ResultStatus.InvalidToken], ErrorProcess, null, false, canRetry);
                    Debug.LogError("InvalidToken");
                    break;
                case ResultStatus.Timeout:
                    PopWindow_Global.Instance.MSGPanel.UpdateMSG(MSG_content[ResultStatus.Timeout], ErrorProcess, null, false, canRetry);
                    Debug.LogError("Timeout");
                    break;
                case ResultStatus.NetworkError:
                    Debug.LogError("NetworkError");
                    PopWindow_Global.Instance.MSGPanel.UpdateMSG(MSG_content[ResultStatus.NetworkError], ErrorProcess, null, false, canRetry);
                    break;
                // Any other failure status reuses the Timeout message text.
                default:
                    PopWindow_Global.Instance.MSGPanel.UpdateMSG(MSG_content[ResultStatus.Timeout], ErrorProcess, null, false, canRetry);
                    Debug.Log(ex.ToString(), Debug.PrintLevel.all);
                    break;
            }
        }
        private void ErrorProcess(GameObject btn = null)
        {
        }
    }
}
