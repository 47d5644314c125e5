/*
 * Turns replies from the Ark client into calls on handlers held by this partial class. Every
 * callback has the same six-parameter signature and the same path: check the result status, log,
 * let CmdStrToDicParser fill a fresh ReceiveCodeArgs and ReceiveDataArgs from cmdData, then pass
 * the parsed data to a public EventHandler field or to a receive member. Most callbacks return
 * early on a non-Ok status. The country, Vampire, DoubleUp and reward callbacks only log the
 * failure and still parse and dispatch. Those Vampire, DoubleUp and reward callbacks also copy the
 * code, description and data into one new ReceiveDataArgs before raising their events.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

public partial class NetworkConnt
{
    /// <summary>
    /// Raised by GetDailyBonusCallback further down. It is a plain public delegate field, not an
    /// event, so any code can replace or invoke it. Handlers get the args typed as EventArgs and
    /// must cast them back to ReceiveDataArgs. The callback invokes it with no null check, so a
    /// handler must be attached before a daily bonus reply arrives, or the call throws
    /// NullReferenceException.
    /// </summary>
    public System.EventHandler ReceiveGetDailyBonus;
    /// <summary>
    /// On an Ok status, parses the reply and raises ReceiveInviteTip with the data args. On any
    /// other status it logs and returns before parsing, so no handler runs for a failed request.
    /// </summary>
    private void SocialInviteTipCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SocialInviteTipCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            // The success log carries the full serialized reply and the serial number sSN at
            // PrintLevel.all, which makes it the main trace for matching a reply to its request.
            Debug.Log("SocialInviteTipCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }
        // Both argument objects start empty for every reply and are never reused between
        // callbacks, so handlers can keep a reference without it being overwritten by the next
        // reply.
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        // The parser fills both objects in place. The merged callbacks below read the result code
        // and description from receiveCodeArgs and the payload m_Data from receiveDataArgs.
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // Only receiveDataArgs is handed on, so the code and description held in receiveCodeArgs
        // do not reach this handler. The Invoke has no null check and throws when ReceiveInviteTip
        // has no subscriber.
        ReceiveInviteTip.Invoke(this, receiveDataArgs);
    }

    /// <summary>
    /// Invite tip handler. The sender is this NetworkConnt, and the args must be cast to
    /// ReceiveDataArgs.
    /// </summary>
    public System.EventHandler ReceiveInviteTip;

    /// <summary>
    /// Same check, log, parse and dispatch path as SocialInviteTipCallback, ending in
    /// ReceiveInviteInfo. A non-Ok status returns before anything is parsed.
    /// </summary>
    private void SocialGetInviteInfoCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SocialGetInviteInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("SocialGetInviteInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // Unguarded Invoke: throws NullReferenceException if ReceiveInviteInfo has no handler when
        // the reply comes back.
        ReceiveInviteInfo.Invoke(this, receiveDataArgs);
    }

    /// <summary>
    /// Receives the parsed invite info from SocialGetInviteInfoCallback as ReceiveDataArgs.
    /// </summary>
    public System.EventHandler ReceiveInviteInfo;

    /// <summary>
    /// Reply path for ReceiveAddInviter. It takes the same early return on failure and dispatches
    /// the same way as the two callbacks above.
    /// </summary>
    private void SocialAddInviterCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SocialAddInviterCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("SocialAddInviterCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // Needs a subscriber, since ReceiveAddInviter is invoked without a null check.
        ReceiveAddInviter.Invoke(this, receiveDataArgs);
    }
    /// <summary>
    /// Set by callers that need the add-inviter result. The args are the ReceiveDataArgs built in
    /// SocialAddInviterCallback.
    /// </summary>
    public System.EventHandler ReceiveAddInviter;

    /// <summary>
    /// Reply path for ReceiveCollectInviteReward, with the same early return on a non-Ok status.
    /// </summary>
    private void SocialCollectInviteRewardCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SocialCollectInviteRewardCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("SocialCollectInviteRewardCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // No null guard here either, so collecting a reward with no handler attached throws after
        // the reply has been parsed.
        ReceiveCollectInviteReward.Invoke(this, receiveDataArgs);
    }
    /// <summary>
    /// Receives the parsed collect-reward reply as ReceiveDataArgs.
    /// </summary>
    public System.EventHandler ReceiveCollectInviteReward;

    /// <summary>
    /// Follows the shared path, but unlike the invite callbacks above it checks
    /// ReceiveGUIDE_NEXT_STEP for null first. A reply that arrives with no subscriber is parsed and
    /// then dropped without an exception.
    /// </summary>
    private void GuideNextStepCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SocialCollectInviteRewardCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("SocialCollectInviteRewardCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // The null test and the Invoke read the field twice. Any change that lets another thread
        // clear the field between them would need a local copy.
        if (ReceiveGUIDE_NEXT_STEP != null)
        {
            ReceiveGUIDE_NEXT_STEP.Invoke(this, receiveDataArgs);
        }
    }
    /// <summary>
    /// Optional handler. GuideNextStepCallback skips it when it is null.
    /// </summary>
    public System.EventHandler ReceiveGUIDE_NEXT_STEP;

    /// <summary>
    /// Reply path for ReceiveGetDailyBonus, the field declared at the top of this part. Failure
    /// returns before parsing, so the handler never sees a failed daily bonus request.
    /// </summary>
    private void GetDailyBonusCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetDailyBonusCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("GetDailyBonusCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // Unguarded: ReceiveGetDailyBonus must have a handler, or this line throws
        // NullReferenceException.
        ReceiveGetDailyBonus.Invoke(this, receiveDataArgs);
    }



    /// <summary>
    /// Hands the parsed reply to ReceiveFBInvitedName, declared further down, with no null check. A
    /// failed status returns first.
    /// </summary>
    private void SendFBInviteNameCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SendFBInviteNameCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("SendFBInviteNameCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        ReceiveFBInvitedName.Invoke(this, receiveDataArgs);
    }

    /// <summary>
    /// The only callback in this part wrapped in try/catch. An exception from the logging, the
    /// parser or the ReceiveFBAlreadyInvitedName handler does not reach the caller; it ends in
    /// SetDisconnect instead.
    /// </summary>
    private void GetFBAlreadyInviteNameCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        try
        {
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                Debug.LogError("GetFBAlreadyInviteNameCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
                // This return leaves the try block normally, so a failed status only logs and
                // never reaches the catch.
                return;
            }
            else
            {
                Debug.Log("GetFBAlreadyInviteNameCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
            }
            ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
            ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
            CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
            // Exceptions thrown by handlers of ReceiveFBAlreadyInvitedName, or by invoking it with
            // none attached, are also caught below.
            ReceiveFBAlreadyInvitedName.Invoke(this, receiveDataArgs);
        }
        catch (Exception e)
        {
            // Exception.ToString includes the type, message and stack trace, so the log shows
            // where in parsing or handling the failure happened.
            Debug.LogError(e.ToString());

            // Turns any exception in handling this reply into a disconnect with
            // ErrorType.CleintProtect and code 999. Empty strings are passed for the three text
            // arguments and true for the last one.
            SetDisconnect(ErrorType.CleintProtect, 999, string.Empty, string.Empty, string.Empty, true);
        }
    }
    /// <summary>
    /// Receives the parsed reply from SendFBInviteNameCallback, which invokes it unguarded.
    /// </summary>
    public System.EventHandler ReceiveFBInvitedName;

    /// <summary>
    /// Receives the parsed reply from GetFBAlreadyInviteNameCallback. Exceptions raised inside its
    /// handlers lead to a disconnect, not a crash.
    /// </summary>
    public System.EventHandler ReceiveFBAlreadyInvitedName;

    /// <summary>
    /// Reply path for ReceiveFBInviteReward: returns on failure, otherwise parses and dispatches.
    /// </summary>
    private void GetFBInviteRewardCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetFBInviteRewardCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("GetFBInviteRewardCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // Invoked without a null check, so a subscriber must exist when the reward reply arrives.
        ReceiveFBInviteReward.Invoke(this, receiveDataArgs);
    }
    /// <summary>
    /// Receives the parsed Facebook invite reward reply as ReceiveDataArgs.
    /// </summary>
    public System.EventHandler ReceiveFBInviteReward;


    /// <summary>
    /// Entry reply for the Mario ticket game. The parsed data goes to receiveStartMarioGame rather
    /// than to an EventHandler field, and a non-Ok status returns before that call.
    /// </summary>
    private void EnterTicketMarioCallback(string a_sArkType, Ark.ArkClient.ResultStatus a_status, JSON a_cmdData, string sSN, WWW a_www, JSON a_extraLocalData)
    {
        if (a_status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("EnterTicketMarioCallback: arkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " error=" + a_www.error);
            return;
        }
        else
        {
            Debug.Log("EnterTicketMarioCallback: sArkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " arkData=" + a_cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(a_cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // Only the data args are passed on. receiveCodeArgs stays local to this callback.
        receiveStartMarioGame(receiveDataArgs);
    }

    /// <summary>
    /// Spin reply for the same game. It returns on failure, otherwise parses and passes the data to
    /// receiveSpinMarioGame.
    /// </summary>
    private void SpinTicketMarioCallback(string a_sArkType, Ark.ArkClient.ResultStatus a_status, JSON a_cmdData, string sSN, WWW a_www, JSON a_extraLocalData)
    {
        if (a_status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SpinTicketMarioCallback: arkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " error=" + a_www.error);
            return;
        }
        else
        {
            Debug.Log("SpinTicketMarioCallback: sArkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " arkData=" + a_cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(a_cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // Runs only after an Ok status, so receiveSpinMarioGame never sees a failed spin.
        receiveSpinMarioGame(receiveDataArgs);
    }

    /// <summary>
    /// Unlike most callbacks here, a non-Ok status is only logged: there is no return. The reply is
    /// still parsed and ReceiveSetCountryEvent still fires, so handlers must judge success from the
    /// args.
    /// </summary>
    private void SetUserCountryCallback(string a_sArkType, Ark.ArkClient.ResultStatus a_status, JSON a_cmdData, string a_sSN, WWW a_www, JSON a_extraLocalData)
    {
        if (a_status != Ark.ArkClient.ResultStatus.Ok)
        {
            // With no return after this log, control falls through to the parsing below even when
            // the request failed.
            Debug.LogError("SetUserCountryCallback: arkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " error=" + a_www.error);
        }
        else
        {
            Debug.Log("SetUserCountryCallback: sArkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " arkData=" + a_cmdData.serialized + " sn=" + a_sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(a_cmdData, a_sSN, receiveCodeArgs, receiveDataArgs);

        // This handler receives receiveCodeArgs, not receiveDataArgs, so it sees the code and
        // description the parser stored there, but not the payload. The null test makes the
        // handler optional.
        if (ReceiveSetCountryEvent != null)
            ReceiveSetCountryEvent(this, receiveCodeArgs);
    }

    /// <summary>
    /// Entry reply for the God ticket game. It returns on failure, otherwise parses and hands the
    /// data to receiveEnterTicketGod.
    /// </summary>
    private void EnterTicketGodCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SpinTicketMarioCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("SpinTicketMarioCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // Receives only receiveDataArgs. receiveCodeArgs is not forwarded.
        receiveEnterTicketGod(receiveDataArgs);
    }

    /// <summary>
    /// Start reply for the God ticket game. It follows the same path and ends in
    /// receiveStartTicketGod.
    /// </summary>
    private void StartTicketGodCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SpinTicketMarioCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("SpinTicketMarioCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // Reached only when the status was Ok.
        receiveStartTicketGod(receiveDataArgs);
    }

    /// <summary>
    /// Next-level reply for the God ticket game, dispatched to receiveNextLevelTicketGod after a
    /// successful status.
    /// </summary>
    private void NextLevelTicketGodCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("NextLevelTicketGodCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("NextLevelTicketGodCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // As with the other God callbacks, a failed request stops at the early return and never
        // reaches this receiver.
        receiveNextLevelTicketGod(receiveDataArgs);
    }


    /// <summary>
    /// Logs a failed status but keeps going, so ReceiveEnterTicketMosterEvent fires for failed as
    /// well as successful requests.
    /// </summary>
    private void EnterTicketVampireCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            // There is no return here: the parser still runs on cmdData after a failure.
            Debug.LogError("EnterTicketVampireCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("EnterTicketVampireCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        // A third args object merges the parser's two outputs, so one handler argument carries the
        // result code, the description and the payload together.
        ReceiveDataArgs receiveEventDataArgs = new ReceiveDataArgs();
        receiveEventDataArgs.m_iCode = receiveCodeArgs.m_iCode;
        receiveEventDataArgs.m_sDescribe = receiveCodeArgs.m_sDescribe;
        receiveEventDataArgs.m_Data = receiveDataArgs.m_Data;

        // Null-guarded, so this event is optional. When present it is called for every reply,
        // whatever the status.
        if (ReceiveEnterTicketMosterEvent != null)
            ReceiveEnterTicketMosterEvent(this, receiveEventDataArgs);
    }

    /// <summary>
    /// Start reply for the Vampire game. It has the same no-return failure handling and merged args
    /// as EnterTicketVampireCallback, ending in ReceiveStartTicketMosterEvent.
    /// </summary>
    private void StartTicketVampireCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("StartTicketVampireCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("StartTicketVampireCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        // m_iCode and m_sDescribe come from receiveCodeArgs and m_Data from receiveDataArgs.
        // Swapping the sources would leave the handler reading fields the parser did not fill.
        ReceiveDataArgs receiveEventDataArgs = new ReceiveDataArgs();
        receiveEventDataArgs.m_iCode = receiveCodeArgs.m_iCode;
        receiveEventDataArgs.m_sDescribe = receiveCodeArgs.m_sDescribe;
        receiveEventDataArgs.m_Data = receiveDataArgs.m_Data;

        // Raised only when a handler is attached, for both success and failure.
        if (ReceiveStartTicketMosterEvent != null)
            ReceiveStartTicketMosterEvent(this, receiveEventDataArgs);
    }

    /// <summary>
    /// Next-level reply for the Vampire game. It logs a failure without returning, merges the
    /// parser output and raises ReceiveNextLevelTicketMosterEvent if it is set.
    /// </summary>
    private void NextLevelVampireCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("NextLevelVampireCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("NextLevelVampireCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        // Same merge as the other Vampire callbacks, so all three Moster events get args of the
        // same shape.
        ReceiveDataArgs receiveEventDataArgs = new ReceiveDataArgs();
        receiveEventDataArgs.m_iCode = receiveCodeArgs.m_iCode;
        receiveEventDataArgs.m_sDescribe = receiveCodeArgs.m_sDescribe;
        receiveEventDataArgs.m_Data = receiveDataArgs.m_Data;

        if (ReceiveNextLevelTicketMosterEvent != null)
            ReceiveNextLevelTicketMosterEvent(this, receiveEventDataArgs);
    }

    /// <summary>
    /// Scratch winner reply. It returns on failure, otherwise passes the parsed data to
    /// receiveHistoryInfo.
    /// </summary>
    private void TicketScratchWinnerCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TicketScratchWinnerCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("TicketScratchWinnerCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        // Only the data args are passed. Any code and description live in receiveCodeArgs, which
        // this receiver does not get.
        receiveHistoryInfo(receiveDataArgs);
    }
  
    /// <summary>
    /// Scratch info reply, passed to receiveScratchGameInfo after a successful status.
    /// </summary>
    private void TicketScratchInfoCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TicketScratchInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("TicketScratchInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        // Not reached for a failed status, because of the return above.
        receiveScratchGameInfo(receiveDataArgs);
    }

    /// <summary>
    /// Scratch user reply, passed to receiveScratchUserInfo after a successful status.
    /// </summary>
    private void TicketScratchUserCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TicketScratchUserCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("TicketScratchUserCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        receiveScratchUserInfo(receiveDataArgs);
    }

    /// <summary>
    /// Card-selection reply in the scratch game, passed to receiveScratchSelectCard. A failed
    /// status returns before parsing.
    /// </summary>
    private void TicketScratchSelectCardCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TicketScratchSelectCardCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("TicketScratchSelectCardCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        receiveScratchSelectCard(receiveDataArgs);
    }

    /// <summary>
    /// Grid-selection reply in the scratch game, passed to receiveScratchSelectGrid on success.
    /// </summary>
    private void TicketScratchSelectGridCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TicketScratchSelectGridCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("TicketScratchSelectGridCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        receiveScratchSelectGrid(receiveDataArgs);
    }

    /// <summary>
    /// Collect reply in the scratch game, passed to receiveScratchCollectAward. Failures only reach
    /// the log.
    /// </summary>
    private void TicketScratchCollectCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TicketScratchCollectCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("TicketScratchCollectCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        receiveScratchCollectAward(receiveDataArgs);
    }

    /// <summary>
    /// Ticket lobby reply, passed to ReceiveTicketLobbyInfo after a successful status.
    /// </summary>
    private void GetTicketLobbyInfoCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetTicketLobbyInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("GetTicketLobbyInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        ReceiveTicketLobbyInfo (receiveDataArgs);
    }

    /// <summary>
    /// Second lobby reply. It differs from GetTicketLobbyInfoCallback only in handing the parsed
    /// data to ReceiveTicketLobbyInfoAryFormat.
    /// </summary>
    private void GetTicketLobbyInfo2Callback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetTicketLobbyInfo2Callback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("GetTicketLobbyInfo2Callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        ReceiveTicketLobbyInfoAryFormat(receiveDataArgs);
    }

    /// <summary>
    /// Winner reply for the ticket game, passed to ReceiveTicketGameWinner on success.
    /// </summary>
    private void GetTicketGameWinnerCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetTicketGameWinnerCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else
        {
            Debug.Log("GetTicketGameWinnerCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        ReceiveTicketGameWinner(receiveDataArgs);
    }


    /// <summary>
    /// DoubleUp entry reply. Like the Vampire callbacks, it does not return on failure and raises
    /// ReceiveEnterTicketDoubleUpEvent with a merged args object whenever a handler is set.
    /// </summary>
    private void EnterTicketDoubleUpCallback(string a_sArkType, Ark.ArkClient.ResultStatus a_status, JSON a_cmdData, string sSN, WWW a_www, JSON a_extraLocalData)//猜大小
    {
        if (a_status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("EnterTicketDoubleUpCallback: arkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " error=" + a_www.error);
        }
        else
        {
            Debug.Log("EnterTicketDoubleUpCallback: sArkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " arkData=" + a_cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(a_cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        ReceiveDataArgs receiveEventDataArgs = new ReceiveDataArgs();

        // The merge gives the DoubleUp handler the code and description from receiveCodeArgs
        // together with m_Data from receiveDataArgs.
        receiveEventDataArgs.m_iCode = receiveCodeArgs.m_iCode;
        receiveEventDataArgs.m_sDescribe = receiveCodeArgs.m_sDescribe;
        receiveEventDataArgs.m_Data = receiveDataArgs.m_Data;

        // 開始猜大小
        if (ReceiveEnterTicketDoubleUpEvent != null)
            ReceiveEnterTicketDoubleUpEvent(this, receiveEventDataArgs);
    }

    /// <summary>
    /// DoubleUp next-level reply, with the same no-return failure path and merged args, raising
    /// ReceiveNextLevelTicketDoubleUpEvent if it is set.
    /// </summary>
    private void NextLevelTicketDoubleUpCallback(string a_sArkType, Ark.ArkClient.ResultStatus a_status, JSON a_cmdData, string sSN, WWW a_www, JSON a_extraLocalData)
    {
        if (a_status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("NextLevelTicketDoubleUpCallback: arkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " error=" + a_www.error);
        }
        else
        {
            Debug.Log("NextLevelTicketDoubleUpCallback: sArkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " arkData=" + a_cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(a_cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        ReceiveDataArgs receiveEventDataArgs = new ReceiveDataArgs();

        receiveEventDataArgs.m_iCode = receiveCodeArgs.m_iCode;
        receiveEventDataArgs.m_sDescribe = receiveCodeArgs.m_sDescribe;
        receiveEventDataArgs.m_Data = receiveDataArgs.m_Data;

        // Raised for every reply when a handler exists, so handlers should check the code rather
        // than assume the round succeeded.
        if (ReceiveNextLevelTicketDoubleUpEvent != null)
            ReceiveNextLevelTicketDoubleUpEvent(this, receiveEventDataArgs);
    }

    /// <summary>
    /// Logs a failure without returning, then raises up to two events in turn with one merged args
    /// object. A change made to that object by the first event's handlers is visible to the second.
    /// </summary>
    private void TakeTicketGameRewardCallback(string a_sArkType, Ark.ArkClient.ResultStatus a_status, JSON a_cmdData, string sSN, WWW a_www, JSON a_extraLocalData)// 結束翻倍
    {
        if (a_status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TakeTicketGameRewardCallback: arkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " error=" + a_www.error);
        }
        else
        {
            Debug.Log("TakeTicketGameRewardCallback: sArkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " arkData=" + a_cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(a_cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        ReceiveDataArgs receiveEventDataArgs = new ReceiveDataArgs();

        receiveEventDataArgs.m_iCode = receiveCodeArgs.m_iCode;
        receiveEventDataArgs.m_sDescribe = receiveCodeArgs.m_sDescribe;
        receiveEventDataArgs.m_Data = receiveDataArgs.m_Data;

        // DoubleUp reward handlers run first.
        if (ReceiveDoubleUpTicketGameRewardEvent != null)
            ReceiveDoubleUpTicketGameRewardEvent(this, receiveEventDataArgs);
        // Then the JackBean reward handlers, each guarded on its own, so either event can be left
        // without subscribers.
        if (ReceiveTakeTicketGameRewardTicketJackBeanEvent != null)
            ReceiveTakeTicketGameRewardTicketJackBeanEvent(this, receiveEventDataArgs);
    }

    /// <summary>
    /// JackBean entry reply. Unlike the DoubleUp callbacks, it returns on a non-Ok status and
    /// passes the plain receiveDataArgs, not a merged object.
    /// </summary>
    private void EnterTicketJackBeanCallback(string a_sArkType, Ark.ArkClient.ResultStatus a_status, JSON a_cmdData, string sSN, WWW a_www, JSON a_extraLocalData)//金豆進入
    {
        if (a_status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("EnterTicketJackBeanCallback: arkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " error=" + a_www.error);
            return;
        }
        else
        {
            Debug.Log("EnterTicketJackBeanCallback: sArkType=" + a_sArkType + " arkStatus=" + a_status.ToString() + " arkData=" + a_cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();

        CmdStrToDicParser(a_cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        // Called directly with no null check, so ReceiveEnterTicketJackBeanEvent must have a
        // handler when a successful reply arrives.
        ReceiveEnterTicketJackBeanEvent(this, receiveDataArgs);
    }
}
