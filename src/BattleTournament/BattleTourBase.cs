/*
 * Gives tournament components a Send method that forwards every argument unchanged to a delegate
 * field, which is bound to NetworkConnt.Instance.sendCmd when each instance is constructed.
 */
using UnityEngine;
using Ark;
using MiniJSON;

namespace BattleTournament
{
    public class BattleTourBase : MonoBehaviour
    {

        public delegate void PlatformSendCmd(CMD Cmd, JSON jsonData, CmdData.LEVEL lvl, ArkClient.ArkCallback callBackFun = null, float fDelayTime = 0f, JSON extraJson = null);

        PlatformSendCmd SendCmd = NetworkConnt.Instance.sendCmd;

        public void Send(CMD Cmd, JSON jsonData, CmdData.LEVEL lvl, ArkClient.ArkCallback callBackFun = null, float fDelayTime = 0f, JSON extraJson = null)
        {
            SendCmd(Cmd, jsonData, lvl, callBackFun, fDelayTime, extraJson);
        }

    }

}
