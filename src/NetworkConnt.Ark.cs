/*
 * Builds and sends the game's server commands through sendCmd, and runs the shared response
 * handler that every tracked command passes through before its own callback. Each send goes out
 * under a serial number (SN) and is stored in m_SendCmdDic; AllCmdCallback looks the response up
 * by that SN. It then sorts the outcome: ignored failures are counted, token loss and network
 * errors go to HandleResendAndReconnect, and server error codes become disconnect codes. Failures
 * that may be retried run the Resend coroutine after a randomized delay and reuse the same SN, so
 * the stored entry must stay in the dictionary until a response is finally accepted. The
 * per-command callbacks below then parse the data and raise events for listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityEngine.Networking;
using P31RestKit;
using Ark;

public partial class NetworkConnt : MonoBehaviour {
#region Invite

    public void sendGET_INVITE_REWARD(int _reward_ID)
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            Debug.LogWarning(string.Format("[{0}] [{1}] ", "NetworkConnt_Invite", "GET_INVITE_REWARD"));
            return;
        }

        // The invite request is a flat JSON object with cmd and reward_id side by side, unlike the
        // jackpot requests below, which nest their fields under request.data.
        Dictionary<object, object> requestDic = new Dictionary<object, object>();
        requestDic.Add("cmd", "GET_INVITE_REWARD");
        requestDic.Add("reward_id", _reward_ID);
        string jData = MiniJSON.Json.Serialize(requestDic);
        Debug.Log(jData, Debug.PrintLevel.all);
        sendCmd(CMD.GET_INVITE_REWARD, jData, CmdData.LEVEL.NORMAL, GetFBInviteRewardCallback, 0f);
    }

    public void sendSOCIAL_NETWORK_INVITE_TIP()
    {
    }

    public void sendSOCIAL_NETWORK_GET_INVITE_INFO()
    {
    }

    public void sendSOCIAL_NETWORK_ADD_INVITER(string _inviterID)
    {
    }

    public void sendSOCIAL_NETWORK_COLLECT_INVITE_REWARD(int _rewardID)
    {
    }
#endregion

#region Jackpot

    public void SendGetJackpotAward(string strTicketID)
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            Debug.LogWarning(string.Format("[{0}] [{1}] GameManager.m_bIsNetworkMode = false", "NetworkConnt_Jackpot", "SendGetJackpotAward"));
            return;
        }

        // Nests the card id so the serialized body is
        // {"cmd":"GET_JP_AWARD","request":{"data":{"jp_card_id":...}}}; the command name appears
        // both in the JSON and as the CMD enum passed to sendCmd.
        Dictionary<object, object> dataDic = new Dictionary<object, object>();
        dataDic.Add("jp_card_id", strTicketID);
        Dictionary<object, object> requestDic = new Dictionary<object, object>();
        requestDic.Add("data", dataDic);
        Dictionary<object, object> cmdDic = new Dictionary<object, object>();
        cmdDic.Add("cmd", "GET_JP_AWARD");
        cmdDic.Add("request", requestDic);
        string jData = MiniJSON.Json.Serialize(cmdDic);
        // NORMAL level means that if all retries fail, HandleResendAndReconnect disconnects and
        // shows the network failure.
        sendCmd(CMD.GET_JP_AWARD, jData, CmdData.LEVEL.NORMAL, GetJPAwardCallback, 0f);
    }

    public void SendGetJackpotStatus()
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            Debug.LogWarning(string.Format("[{0}] [{1}] GameManager.m_bIsNetworkMode = false", "NetworkConnt_Jackpot", "SendGetJackpotStatus"));
            return;
        }

        Dictionary<object, object> dataDic = new Dictionary<object, object>();
        Dictionary<object, object> requestDic = new Dictionary<object, object>();
        requestDic.Add("data", dataDic);
        Dictionary<object, object> cmdDic = new Dictionary<object, object>();
        cmdDic.Add("cmd", "GET_JP_STATUS");
        cmdDic.Add("request", requestDic);
        string jData = MiniJSON.Json.Serialize(cmdDic);
        // Sent with an empty data object at IGNORE level, so a failed status poll is only counted
        // in m_BanCMDDic and never resent or escalated.
        sendCmd(CMD.GET_JP_STATUS, jData, CmdData.LEVEL.IGNORE, GetJPStatusCallback, 0f);
    }

    public void SendGetJackpotWinner(string strType, int iShowAmount)
    {
        if (!GameManager.m_bIsNetworkMode)
        {
            Debug.LogWarning(string.Format("[{0}] [{1}] GameManager.m_bIsNetworkMode = false", "NetworkConnt_Jackpot", "SendGetJackpotWinner"));
            return;
        }

        Dictionary<object, object> dataDic = new Dictionary<object, object>();
        dataDic.Add("jp_type", strType);
        dataDic.Add("num", iShowAmount);
        Dictionary<object, object> requestDic = new Dictionary<object, object>();
        requestDic.Add("data", dataDic);
        Dictionary<object, object> cmdDic = new Dictionary<object, object>();
        cmdDic.Add("cmd", "GET_JP_WINNER");
        cmdDic.Add("request", requestDic);
        string jData = MiniJSON.Json.Serialize(cmdDic);
        // IGNORE_BUT_RETRY is not treated as IGNORE in AllCmdCallback, so a failure here still
        // goes through the resend path but never reaches the NORMAL-level disconnect once retries
        // run out.
        sendCmd(CMD.GET_JP_WINNER, jData, CmdData.LEVEL.IGNORE_BUT_RETRY, GetJPWinnerCallback, 0f);
    }
#endregion

#region Events

    /// <summary>
    /// Goes through the JSON overload of sendCmd with no network-mode check and no delay argument;
    /// its response is routed to GetStatusCallBack and JpStatusCallbackEvent, not to
    /// GetJPStatusCallback.
    /// </summary>
    public void SendGetJpStatus()
    {
        JSON requestDataJSON = new JSON();
        sendCmd(CMD.GET_JP_STATUS, requestDataJSON, CmdData.LEVEL.IGNORE_BUT_RETRY, GetStatusCallBack);
    }

    private void GetStatusCallBack(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetStatusCallBack" + ": arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("GetStatusCallBack" + ": sArkType=" + sArkType + " arkStatus=" +  status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }
        // Runs whatever the status was, so listeners get the data object after a failure as well
        // as after a success.
        JSON dataJSON = cmdData.ToJSON("data");
        if (JpStatusCallbackEvent != null)
        {
            JpStatusCallbackEvent(dataJSON);
        }
    }

    #endregion

    #region Debug

    private void Start()
    {
    }

    private void Update()
    {
    }

    #endregion

    #region Send

#region RankTip

    public void SendGetRankNotifyData()
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string CmdName = "NOTIFY_PLAYER_RANK";
        string jData = null;
        jData = "{\"cmd\":\"" + CmdName + "\"}";
    }
#endregion

#region LevelUPInfo

    /// <summary>
    /// Parses the JSON into event args only when someone is subscribed, so there is no parsing cost
    /// when nobody listens.
    /// </summary>
    public void OC_SetLevelUpData(JSON json, string keyStr)
    {
        if (ReceiveLevelUpInfoEvent != null)
        {
            ReceiveDataArgs e = CmdStrToDicParser(json, keyStr);
            ReceiveLevelUpInfoEvent(json, e);
        }
    }
#endregion

    #region SN retry

    public void InitConfigData(JSON dataJson)
    {
        // Three delay slots: index 0 is used for the first resend, index 1 for the second, and
        // index 2 for every resend after that (see Resend).
        m_fResendDuringBase[0] = dataJson.ToFloat("resend1st_during_base");
        m_fResendDuringExtraMax[0] = dataJson.ToFloat("resend1st_during_extra_max");
        m_fResendDuringBase[1] = dataJson.ToFloat("resend2nd_during_base");
        m_fResendDuringExtraMax[1] = dataJson.ToFloat("resend2nd_during_extra_max");
        m_fResendDuringBase[2] = dataJson.ToFloat("resend_during_base");
        m_fResendDuringExtraMax[2] = dataJson.ToFloat("resend_during_extra_max");
        // Both limits are read by HandleResendAndReconnect: a count above m_iResendTimesMax, or
        // total elapsed time above m_fResendDuringMax, stops the retries.
        m_iResendTimesMax = dataJson.ToInt("resend_times_max");
        m_fResendDuringMax = dataJson.ToFloat("resend_total_during_max");
        Debug.Log("m_fResendDuringBase: " + m_fResendDuringBase + "\nm_fResendDuringExtraMax: " + m_fResendDuringExtraMax + "\nm_iResendTimesMax: " + m_iResendTimesMax + "\nm_fResendDuringMax: " + m_fResendDuringMax, Debug.PrintLevel.all);
    }

    /// <summary>
    /// Central handler for every response. It returns early without removing the m_SendCmdDic entry
    /// on several paths: error code 11, error code 10, token loss, errors sent to resend, and
    /// status id 2. In those cases the SN stays tracked, which Resend relies on, and the command's
    /// own callback is not called. Only the normal path reaches the tail, which removes the entry
    /// and then calls the stored callback.
    /// </summary>
    public void AllCmdCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        Debug.Log("AllCmdCallback " + sArkType + ", " + status, Debug.PrintLevel.all);
        bool bIsIgnore = false;
        bool bIsReturn = false;

        try
        {
            // A response whose SN is no longer tracked, for example after ClearResendCmdDic, is
            // logged and dropped before any handling.
            if (!m_SendCmdDic.ContainsKey(sSN))
            {
                Debug.LogError("No Need This cmd back: " +
                            sArkType + "," +
                            ((cmdData != null) ? cmdData.serialized : string.Empty) + ", " +
                            ((extraLocalData != null) ? extraLocalData.serialized : string.Empty)
                            );
                return;
            }

            // IGNORE-level commands skip the resend block further down. Their failures only
            // increase a per-command counter, so two failed GET_JP_STATUS calls leave that entry
            // at 2.
            if (m_SendCmdDic[sSN].m_Level == CmdData.LEVEL.IGNORE)
            {
                Debug.Log("Ignore cmdback " + m_SendCmdDic[sSN].m_CmdName, Debug.PrintLevel.all);
                bIsIgnore = true;
                if (status != ArkClient.ResultStatus.Ok)
                {
                    if (!m_BanCMDDic.ContainsKey(m_SendCmdDic[sSN].m_CmdName))
                        m_BanCMDDic.Add(m_SendCmdDic[sSN].m_CmdName, 0);

                    m_BanCMDDic[m_SendCmdDic[sSN].m_CmdName]++;
                    Debug.LogError("m_BanCMDDic Num: " + m_BanCMDDic.Count);
                    foreach (KeyValuePair<CMD, int> item in m_BanCMDDic)
                    {
                        Debug.LogError("item " + item.Key + ": " + item.Value);
                    }
                }
            }


            Debug.Log("AllCmdCallback: <color=yellow>" + m_SendCmdDic[sSN].m_CmdName + "</color> cmdData:" + ((cmdData != null) ? cmdData.serialized : string.Empty), Debug.PrintLevel.all);

            // statusId stays 0 unless the transport reported Ok and a body arrived, so the id
            // checks further down only fire on real server replies.
            int statusId = 0;
            if (status == ArkClient.ResultStatus.Ok && cmdData != null)
            {
                JSON statusJson = cmdData.ToJSON("status");
                statusId = statusJson.ToInt("id");

                // / 成功拿到回應就把timer 關掉
                NetworkErrorHintCtrl.Instance.StopTimer(sSN);
                // The log text calls error code 11 STATUS_CODE_ERR_IGNORE_TOKEN. The response is
                // dropped here after the error-hint timer has already been stopped.
                if (GetCmdErrorCode(cmdData) == 11)
                {
                    Debug.Log("STATUS_CODE_ERR_IGNORE_TOKEN!!", Debug.PrintLevel.all);
                    return;
                }

            }
            // Error code 10 on any command other than the seven listed shows the
            // OCEAN_KING_IS_PLAYING message with a back-to-lobby button, and handling ends. The
            // listed commands fall through and handle it on their own.
            if (m_SendCmdDic[sSN].m_CmdName != CMD.CLICK_TABLE_GAME
             && m_SendCmdDic[sSN].m_CmdName != CMD.START_GAME
             && GetCmdErrorCode(cmdData) == 10
             && m_SendCmdDic[sSN].m_CmdName != CMD.ENTER_LUCKY_WHEEL
             && m_SendCmdDic[sSN].m_CmdName != CMD.ENTER_TICKET_MARIO
             && m_SendCmdDic[sSN].m_CmdName != CMD.ENTER_TRIPLE_SEVEN_SLOT
             && m_SendCmdDic[sSN].m_CmdName != CMD.TICKET_SCRATCH_INFO
            )
            {
                SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg, Txt.OCEAN_KING_IS_PLAYING,
                PushBtnEventType.BackToLobby, Txt.NON, Txt.NON);

                return;
            }
            // Passing true forces the give-up branch of HandleResendAndReconnect right away.
            // InvalidToken then triggers a reconnect, while statusId 5 with an Ok transport status
            // leads to a disconnect for NORMAL-level commands.
            if (status == ArkClient.ResultStatus.InvalidToken || (statusId == 5))
            {
                m_bIsTokenAvailable = false;
                HandleResendAndReconnect(cmdData, sSN, status, www, true);
                return;
            }

            int iHttpStatus = GetHttpStatusCode(www);
            // The error counts as HTTP-level when no status line could be read (0) or the code is
            // 5xx. For example, 503 is a retry candidate and 404 is not.
            var bIsHttpErr = (iHttpStatus == 0 || (500 <= iHttpStatus && iHttpStatus < 600)) ? true : false;
            if (!bIsIgnore)
            {
                //錯誤處理
                if (status != ArkClient.ResultStatus.Ok || cmdData == null)
                {

                    Debug.LogError("HttpStatus: " + iHttpStatus);
                    Debug.LogError("AllCmdCallback " + "sendCmd callback: arkType = " + sArkType + " arkStatus = " + status.ToString() + " error = " + www.error);
                    Debug.LogError("cmdData: " + ((cmdData != null) ? cmdData.serialized : string.Empty));
                    // Only an error with text that is also HTTP-level is retried. Every other
                    // failure, including a null body on an Ok status, goes straight to the give-up
                    // branch.
                    if (!string.IsNullOrEmpty(www.error) && bIsHttpErr)
                    {
                        HandleResendAndReconnect(cmdData, sSN, status, www);
                    }
                    else
                    {
                        HandleResendAndReconnect(cmdData, sSN, status, www, true);
                    }
                    return;
                }
            }
            if (statusId == 2)
            {
                // Status id 2 becomes a disconnect code built from the command enum, unless the
                // command is in m_ErrorIgnoreCMDList.
                ShowErrorCodeWithId(statusId, m_SendCmdDic[sSN].m_CmdName);
                return;
            }

            SlotsRaceHintHandle(m_SendCmdDic[sSN].m_CmdName, cmdData);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            ShowExceptionErrorWithId(m_SendCmdDic[sSN].m_CmdName);
            bIsReturn = true;
        }

        // Clears the pending resend record when its command name matches this response, whichever
        // SN it came from.
        if (m_ResendCmdData != null && m_ResendCmdData.m_CmdName == m_SendCmdDic[sSN].m_CmdName)
        {
            m_ResendCmdData = null;
        }

        if (!m_IgnoreCMDList.Contains(m_SendCmdDic[sSN].m_CmdName))
        {


            // Logs the latest attempt's time plus the delay that was configured before the send.
            // Resend resets m_SingleTimer, so earlier failed attempts are not counted.
            float fDuration = m_SendCmdDic[sSN].m_SingleTimer.GetTime() + m_SendCmdDic[sSN].m_fDelayTime;
            LogCtrl.Instance.AddCmdDuration(fDuration);
        }

        // The callback is read before Remove because the entry is its only holder.
        ArkClient.ArkCallback callback = m_SendCmdDic[sSN].m_callback;

        m_SendCmdDic.Remove(sSN);
        if (bIsReturn)
            return;

        if (callback != null)
            callback(sArkType, status, cmdData, sSN, www, extraLocalData);
    }

    public void ShowErrorCodeWithId(int errorID, CMD cmdName)
    {
        if (m_ErrorIgnoreCMDList.Contains(cmdName))
        {
            return;
        }
        // Packs the command and the server error into one number. For example, enum value 12 with
        // error id 2 gives 120002.
        int errorCode = ((int)cmdName * 10000) + errorID;
        SetDisconnect(ErrorType.GameSeverReturnErr, errorCode);
    }

    public void ShowExceptionErrorWithId(CMD cmdName)
    {
        // 2999 marks a client-side exception, so the same command 12 gives 122999 and can be told
        // apart from server-returned ids.
        int errorCode = ((int)cmdName * 10000) + 2999;
        SetDisconnect(ErrorType.GameSeverReturnErr, errorCode);
    }



    public void ClearResendCmdDic()
    {
        m_SendCmdDic.Clear();
    }

    // Slots Race hint handling
    private void SlotsRaceHintHandle(CMD cmd, JSON cmdData)
    {
        // Only these four game-flow commands carry the Slots Race hint flag. Nothing happens when
        // there is no top bar or during a PK tournament.
        if (cmd == CMD.SPIN || cmd == CMD.START_GAME || cmd == CMD.ENTER_FEVER_NEXT_LEVEL || cmd == CMD.ENTER_NEXT_LEVEL)
        {
            if (BarManager.Instance.GetTopBarControl() != null && (!GameData.Instance.IsPKTournament))
            {
                JSON data = cmdData.ToJSON("data");

                // A missing igt_hint_enable field is treated like false and hides the hint.
                if (data.fields.ContainsKey("igt_hint_enable") && BarManager.Instance != null)
                {
                    if (data.ToBoolean("igt_hint_enable"))
                        BarManager.Instance.GetTopBarControl().m_SlotsRaceHintCtrl.ShowHint();
                    else
                        BarManager.Instance.GetTopBarControl().m_SlotsRaceHintCtrl.HideHint();
                }
                else if (BarManager.Instance != null)
                {
                    BarManager.Instance.GetTopBarControl().m_SlotsRaceHintCtrl.HideHint();
                }
            }
        }
    }

    private int GetHttpStatusCode(WWW www)
    {
        try
        {
            // Reads the status line from the STATUS header, which has the form "HTTP/1.1 503
            // Service Unavailable", and returns the middle token, here 503.
            if (www.responseHeaders.Count > 0)
            {
                foreach (KeyValuePair<string, string> entry in www.responseHeaders)
                {
                    if (entry.Key == "STATUS")
                    {
                        Char delimiter = ' ';
                        String[] substrings = entry.Value.Split(delimiter);
                        // At least three tokens are required, so a status line without a reason
                        // phrase such as "HTTP/1.1 200" yields 0, as do missing headers and parse
                        // failures.
                        if (substrings.Length > 2)
                        {
                            return System.Convert.ToInt32(substrings[1]);
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        return 0;
    }

    /// <summary>
    /// Decides between giving up and scheduling another attempt. It does not remove the SN entry,
    /// so a scheduled Resend can still find it.
    /// </summary>
    private void HandleResendAndReconnect(JSON cmdData, string sSN, ArkClient.ResultStatus status, WWW www, bool bIsShowMsg = false)
    {
        Debug.LogError("resendTimes: " + m_SendCmdDic[sSN].m_iResendTimes);
        // The count check is strict, so with a max of 3 a command whose count is 3 is still resent
        // once more. m_timer is never reset by Resend, so m_fResendDuringMax limits the whole
        // retry run.
        if (m_SendCmdDic[sSN].m_iResendTimes > m_iResendTimesMax || m_SendCmdDic[sSN].m_timer.IsAbove(m_fResendDuringMax) || bIsShowMsg)
        {
            if (status == ArkClient.ResultStatus.InvalidToken)
            {
                // Token loss leads to a full reconnect whatever the command level.
                NetworkForDisconnect.DoReconnt(LoginType.Default);
            }
            else if (m_SendCmdDic[sSN].m_Level >= CmdData.LEVEL.NORMAL)
            {
                // Only commands at NORMAL level or above end in a disconnect. The stored proxy
                // value is reported before the country and proxy keys are deleted so the next
                // connection starts without them.
                SetDisconnect(ErrorType.NetwortFail, 1);
                LogCtrl.Instance.SendConnectFailToParner("cmd_net_error", Local.GetString(SaveType.CNCT_PROXY));
                Local.DeleteKey(SaveType.IP_COUNTRY);
                Local.DeleteKey(SaveType.CNCT_PROXY);
            }
        }
        else
        {
            // The enumerator is kept in m_ResendCorList so StopResendCorutine can cancel pending
            // resends.
            IEnumerator resendCor = Resend(sSN);
            m_ResendCorList.Add(resendCor);
            ArkUtility.StartAsync(resendCor);
        }
    }

    /// <summary>
    /// Waits a randomized delay, then sends the same command again under the same SN, so its
    /// response lands in AllCmdCallback against the same m_SendCmdDic entry.
    /// </summary>
    IEnumerator Resend(string sSN)
    {
        if (m_SendCmdDic.ContainsKey(sSN))
        {
            CmdData vCmdData = m_SendCmdDic[sSN];
            int iIndex = 2;
            // The resend count picks the delay slot. Counts 0 and 1 use their own slots, and any
            // count that is out of range for either array uses slot 2.
            if (vCmdData.m_iResendTimes < m_fResendDuringExtraMax.Length && vCmdData.m_iResendTimes < m_fResendDuringBase.Length)
            {
                iIndex = vCmdData.m_iResendTimes;
            }
            // For example, base 1 and extra max 2 give a wait between 1 and 3 seconds. The random
            // part spreads out resends from many clients.
            float fDuring = UnityEngine.Random.Range(0, m_fResendDuringExtraMax[iIndex]) + m_fResendDuringBase[iIndex];

            Debug.Log("Resend waitfor: " + fDuring + "cmd: " + vCmdData.m_CmdName + ", sn: " + vCmdData.m_sSN, Debug.PrintLevel.all);
            yield return new WaitForSeconds(fDuring);
        }
        // Checked again after the wait because a late response or ClearResendCmdDic may have
        // removed the entry in the meantime. If so, nothing is sent.
        if (m_SendCmdDic.ContainsKey(sSN))
        {
            CmdData vCmdData = m_SendCmdDic[sSN];
            // The count goes up before sending, so the next failure is judged against the new
            // count and uses the next delay slot.
            vCmdData.m_iResendTimes++;
            vCmdData.m_SingleTimer.Reset();
            AllSendCmd(vCmdData.m_CmdName, vCmdData.m_cmdData, vCmdData.m_sSN, vCmdData.m_fTimeout, vCmdData.m_extraLocalData);
            Debug.Log("Resend: CmdName: " + vCmdData.m_CmdName + ", SN: " + vCmdData.m_sSN + ", vCmdData.m_cmdData: " + ((vCmdData.m_cmdData == null) ? string.Empty : vCmdData.m_cmdData.serialized), Debug.PrintLevel.all);
        }
        else
        {
            Debug.Log("Resend no data " + sSN, Debug.PrintLevel.all);
        }
    }

    public string GetDALVEREXCookie()
    {
        return m_sDALVEREXCookie;
    }

    public void StopResendCorutine()
    {
        Debug.Log("StopResendCorutine start!", Debug.PrintLevel.all);
        // Stops every scheduled resend, including ones that have already finished, and empties the
        // list. This is the only place the list shrinks.
        for (int i = 0; i < m_ResendCorList.Count; i++)
        {
            Debug.Log("ArkUtility.StopAsync : " + m_ResendCorList[i], Debug.PrintLevel.all);
            ArkUtility.StopAsync(m_ResendCorList[i]);
        }
        m_ResendCorList.Clear();
    }

    #endregion


    #region Send Contest Rank Tip
    public void SendGetContestRankTip(string sn)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        JSON requestDataJSON = new JSON();
        requestDataJSON["contest_sn"] = sn;

        // Like the other contest queries below, this runs at IGNORE level: a failure is counted in
        // m_BanCMDDic, never resent, and the callback just logs it.
        sendCmd(CMD.GET_CONTEST_RANK_TIP, requestDataJSON, CmdData.LEVEL.IGNORE, GetContestRankTipCallback);
    }

    void GetContestRankTipCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData) {
        if (status != ArkClient.ResultStatus.Ok) {
            Debug.LogError("GetContestRankTipCallback" + ": arkType=" + sArkType + " arkStatus=" +  status.ToString() + " error=" +  www.error);
            return;
        } else {
            Debug.Log("GetContestRankTipCallback" + ": sArkType=" + sArkType + " arkStatus=" +  status.ToString() + " arkData=" +  cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs e = new ReceiveDataArgs();
        // Fills both argument objects from the response. Only the data args are passed to the
        // event, and codeArgs is not checked here.
        CmdStrToDicParser(cmdData, sSN, codeArgs, e);

        if (ReceiveGetContestRankTipEvent != null)
        {
            ReceiveGetContestRankTipEvent(this, e);
        }
    }
    #endregion

    #region Send Contest Rank
    public void SendGetContestRank(string sn)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        JSON requestDataJSON = new JSON();
        requestDataJSON["contest_sn"] = sn;

        sendCmd(CMD.GET_CONTEST_RANK, requestDataJSON, CmdData.LEVEL.IGNORE, GetContestRankCallback);
    }

    void GetContestRankCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetContestRankCallback" + ": arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("GetContestRankCallback" + ": sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs cmdDicArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, cmdDicArgs);

        if (ReceiveGetContestRankEvent != null)
        {
            ReceiveGetContestRankEvent(this, cmdDicArgs);
        }
    }
    #endregion

    #region Send Loading Page Contest Rank
    public void SendGetLoadingPageContestRank()
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        JSON requestDataJSON = new JSON();

        sendCmd(CMD.GET_LOADING_PAGE_CONTEST_RANK, requestDataJSON, CmdData.LEVEL.IGNORE, GetGetLoadingPageContestRankCallback);
    }

    void GetGetLoadingPageContestRankCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetGetLoadingPageContestRankCallback" + ": arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("GetGetLoadingPageContestRankCallback" + ": sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs cmdDicArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, cmdDicArgs);

        if (ReceiveLobbyGetLoadingPageContestRankEvent != null)
        {
            ReceiveLobbyGetLoadingPageContestRankEvent(this, cmdDicArgs);
        }
    }
    #endregion

    #region Send Contest Price List
    public void SendGetContestPrizeList()
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        JSON requestDataJSON = new JSON();

        sendCmd(CMD.GET_CONTEST_PRIZE_LIST, requestDataJSON, CmdData.LEVEL.IGNORE, GetContestPrizeListCallback);
    }

    void GetContestPrizeListCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetContestPrizeListCallback" + ": arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("GetContestPrizeListCallback" + ": sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs cmdDicArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, cmdDicArgs);

        if (ReceiveGetContestPrizeListEvent != null)
        {
            ReceiveGetContestPrizeListEvent(this, cmdDicArgs);
        }
    }
    #endregion

    #region Send Get Contest Result
    public void SendGetContestResult()
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        JSON requestDataJSON = new JSON();

        sendCmd(CMD.GET_CONTEST_RESULT, requestDataJSON, CmdData.LEVEL.IGNORE, GetContestResultCallback);
    }

    void GetContestResultCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetContestResultCallback" + ": arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);

            // Unlike most contest callbacks, a transport failure still raises the event, with null
            // data, so listeners always get an answer.
            if (ReceiveGetContestResultEvent != null)
            {
                ReceiveGetContestResultEvent(this, null);
            }
            return;
        }
        else
        {
            Debug.Log("GetContestResultCallback" + ": sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs cmdDicArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, codeArgs, cmdDicArgs);

        // Data is passed on only when the parsed code is 0. Any other code reaches listeners as
        // null, the same as a transport failure.
        if (codeArgs.m_iCode == 0)
        {
            if (ReceiveGetContestResultEvent != null)
            {
                ReceiveGetContestResultEvent(this, cmdDicArgs);
            }
        }
        else
        {
            if (ReceiveGetContestResultEvent != null)
            {
                ReceiveGetContestResultEvent(this, null);
            }
        }
    }
    #endregion

    #region Send Get Contest Winners List
    public void SendGetContestWinnerList(string ContestSn)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        JSON requestDataJSON = new JSON();
        requestDataJSON["contest_sn"] = ContestSn;

        sendCmd(CMD.GET_LAST_CONTEST_WINNER, requestDataJSON, CmdData.LEVEL.IGNORE, GetContestWinnerListCallback);
    }

    void GetContestWinnerListCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetContestWinnerListCallback" + ": arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("GetContestWinnerListCallback" + ": sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        Debug.Log("OnDataReceived: [" + sSN + "]\n" +
                            "----- Begin -----\n" +
                            cmdData.serialized + "\n" +
                            "----- End -----\n", Debug.PrintLevel.all);
        // Passes the raw data object to listeners without parsing it into event args.
        JSON dataJson = cmdData.ToJSON("data");

        if (RecieveGetContestWinnerListEvent != null)
        {
            RecieveGetContestWinnerListEvent(dataJson);
        }
    }
    #endregion

    #region Send Get Contest Points Result
    public void SendGetContestPointsResult()
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        JSON requestDataJSON = new JSON();

        sendCmd(CMD.GET_CONTEST_RANK_RESULT, requestDataJSON, CmdData.LEVEL.IGNORE, GetContestPointsResultCallBack);
    }

    void GetContestPointsResultCallBack(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SendGetContestPointsResult" + ": arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);

            // Listeners get null on failure, the same value they get when rank_data is empty.
            if (RecieveGetContestScoreEvent != null)
            {
                RecieveGetContestScoreEvent(null);
            }
            return;
        }
        else
        {
            Debug.Log("GetContestPointsResultCallBack" + ": sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        Debug.Log("OnDataReceived: [" + sSN + "]\n" +
                     "----- Begin -----\n" +
                     cmdData.serialized + "\n" +
                     "----- End -----\n", Debug.PrintLevel.all);

        JSON dataJson = cmdData.ToJSON("data");

        // Each rank_data entry has one scoring range. Its score and rank arrays hold the current
        // value at index 0 and the change at index 1, so "score":[1200,50] gives Points 1200 and
        // PointsChange 50.
        JSON[] rankList = dataJson.ToArray<JSON>("rank_data");

        // Stays null when rank_data has no entries, so listeners must handle null as well as a
        // list.
        List<SlotsRaceScoreData> slotsRaceScoreList = null;

        int count = rankList.Length;
        if (count > 0)
        {
            slotsRaceScoreList = new List<SlotsRaceScoreData>();

            for (int i = 0; i < count; i++)
            {
                JSON temp = rankList[i];

                SlotsRaceScoreData slotsRaceScoreData = new SlotsRaceScoreData();

                // range becomes Kind, the field that tells the entries apart.
                slotsRaceScoreData.Kind = temp.ToInt("range");
                slotsRaceScoreData.GamesLeft = temp.ToInt("remain_games");

                int[] points = temp.ToArray<int>("score");
                int[] ranks = temp.ToArray<int>("rank");

                slotsRaceScoreData.Rank = ranks[0];
                slotsRaceScoreData.RankChange = ranks[1];
                slotsRaceScoreData.Points = points[0];
                slotsRaceScoreData.PointsChange = points[1];

                slotsRaceScoreList.Add(slotsRaceScoreData);
            }
        }

        if (RecieveGetContestScoreEvent != null)
        {
            RecieveGetContestScoreEvent(slotsRaceScoreList);
        }
    }
    #endregion

    #region Send Get Contest Setting
    public void SendGetContestSetting()
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        JSON requestDataJSON = new JSON();
        sendCmd(CMD.GET_CONTEST_SETTING, requestDataJSON, CmdData.LEVEL.IGNORE, GetContestSettingCallback);
    }

    void GetContestSettingCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SendGetContestSetting" + ": arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("GetContestSettingCallback" + ": sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        Debug.Log("OnDataReceived: [" + sSN + "]\n" +
                     "----- Begin -----\n" +
                     cmdData.serialized + "\n" +
                     "----- End -----\n", Debug.PrintLevel.all);


        ReceiveCodeArgs codeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs e = new ReceiveDataArgs();
        // The parsed data args are passed on whatever code the server returned.
        CmdStrToDicParser(cmdData, sSN, codeArgs, e);

        if (RecieveGetContestSettingEvent != null)
        {
            RecieveGetContestSettingEvent(this, e);
        }
    }
    #endregion

    #endregion

    public bool getIsSocialGiftReceived() { return m_bIsGetSocialGiftReceived; }
}
