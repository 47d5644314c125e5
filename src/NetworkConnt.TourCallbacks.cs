using UnityEngine;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

using Ark;
/**保持跟server的连接，从server收到一些数据后发event出去。*/
public partial class NetworkConnt {

    #region Detach From Service Callbacks
    #region GetSocialHintCount
    /// <summary>
    /// Handles the social hint count reply. On a non-Ok status it logs and returns, so
    /// recevieGetSocialHintCount only ever receives data from an Ok reply; only m_Data is
    /// forwarded, and the code that ends up in receiveCodeArgs is not read by this callback.
    /// </summary>
    private void GetTipCallback(string sArkType,
                                ArkClient.ResultStatus status,
                                JSON cmdData,
                                string sSN,
                                WWW www,
                                JSON extraLocalData){

        // Returning here also means cmdData is never serialized or parsed for a failed request.
        if (status != ArkClient.ResultStatus.Ok){
            Debug.LogError("GetTipCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("GetTipCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        // Both args objects are locals of this call, so each reply is parsed into freshly
        // constructed objects rather than into state left over from an earlier reply.
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        // CmdStrToDicParser is given the reply, its serial number and both args objects; the
        // m_Data read on the next line is whatever it leaves in receiveDataArgs.
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        recevieGetSocialHintCount(receiveDataArgs.m_Data);
    }
    #endregion

    #region GetPromoInfo
    /// <summary>
    /// Handles the promotion info reply. Unlike the callbacks that return early, this one keeps
    /// going on a non-Ok status and still parses cmdData and calls recevieGetPromoInfo, so that
    /// receiver is reached for failed requests too.
    /// </summary>
    private void GetPromoInfoCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData){

		// There is no return and no else here, so a failed reply writes the error line and then
		// also the normal reply line below before being parsed like an Ok one.
		if (status != ArkClient.ResultStatus.Ok){
            Debug.LogError("GetPromoInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
		}

        Debug.Log("GetPromoInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // The whole code args object goes along with m_Data, so the server's result code reaches
        // recevieGetPromoInfo even though this callback never looks at it.
        recevieGetPromoInfo(receiveCodeArgs, receiveDataArgs.m_Data);
	}
	#endregion

    #region SMSTrans
    /// <summary>
    /// Handles the SMS transaction reply. The if/else only chooses which line is logged; on either
    /// status the reply is parsed and recevieSMSTrans is called with the code args and m_Data.
    /// </summary>
    private void SMSTransCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("SMSTransCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("SMSTransCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        recevieSMSTrans(receiveCodeArgs, receiveDataArgs.m_Data);

    }
    #endregion

    #region SMSCancelTrans
    /// <summary>
    /// Handles the reply to cancelling an SMS transaction, in the same shape as SMSTransCallback:
    /// one log line chosen by status, then parsing and recevieCancelSMSTrans run whether or not the
    /// status was Ok.
    /// </summary>
    private void CancleSMSTransCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("CancleSMSTransCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("CancleSMSTransCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        recevieCancelSMSTrans(receiveCodeArgs, receiveDataArgs.m_Data);
    }
    #endregion

    #region LuckyWheel
    /// <summary>
    /// Returns on a non-Ok status, so receiveEnterLuckyWheelInfo runs only for Ok replies. The code
    /// it receives is taken from the data args (receiveDataArgs.m_iCode), not from receiveCodeArgs.
    /// </summary>
    private void EnterLuckyWheelCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData) {
        if (status != ArkClient.ResultStatus.Ok) {
            Debug.LogError("EnterLuckyWheelCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("EnterLuckyWheelCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        receiveEnterLuckyWheelInfo(receiveDataArgs.m_Data, receiveDataArgs.m_iCode);
    }

    /// <summary>
    /// Returns early on failure; on success only m_Data goes to receiveExitLuckyWheelInfo, so no
    /// result code is passed on for the exit reply.
    /// </summary>
    private void ExitLuckyWheelCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData) {
        if (status != ArkClient.ResultStatus.Ok) {
            Debug.LogError("ExitLuckyWheelCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("ExitLuckyWheelCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        receiveExitLuckyWheelInfo(receiveDataArgs.m_Data);
    }

    /// <summary>
    /// Same shape as EnterLuckyWheelCallback: an early return on failure, then m_Data and the data
    /// args' m_iCode go to receiveSpinLuckyWheelInfo.
    /// </summary>
    private void SpinLuckyWheelCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData) {
        if (status != ArkClient.ResultStatus.Ok) {
            Debug.LogError("SpinLuckyWheelCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("SpinLuckyWheelCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        receiveSpinLuckyWheelInfo(receiveDataArgs.m_Data, receiveDataArgs.m_iCode);
    }
    #endregion
    #region getVip
    /// <summary>
    /// Handles the VIP info reply. It does not return on failure; after picking the log line it
    /// always parses cmdData and calls recevieGetVIPInfo with the code args and m_Data.
    /// </summary>
    private void GetVipInfoCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {

        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetVipInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("GetVipInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        recevieGetVIPInfo(receiveCodeArgs, receiveDataArgs.m_Data);
    }
    #endregion

    #region Ticket
    /// <summary>
    /// Handles the ticket item info reply. Like GetVipInfoCallback, the status only selects the log
    /// line, and recevieGetTicketItemInfo is called on every reply with the parsed code args and
    /// m_Data.
    /// </summary>
    private void GetTicketInfoCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {

        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetTicketInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("GetTicketInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        recevieGetTicketItemInfo(receiveCodeArgs, receiveDataArgs.m_Data);
    }
    /// <summary>
    /// Unlike GetTicketInfoCallback in the same region, a non-Ok status ends this callback, so
    /// recevieBuyTicket is called only for Ok replies.
    /// </summary>
    private void BuyTicketCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("BuyTicketCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("BuyTicketCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        recevieBuyTicket(receiveCodeArgs, receiveDataArgs.m_Data);
    }
    #endregion

    #region Tournament
    /// <summary>
    /// Returns early on failure; for an Ok reply ReceiveTournamentGetRoomList gets both the parsed
    /// code args and m_Data.
    /// </summary>
    private void TourGetRoomListCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourGetRoomListCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("TourGetRoomListCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        ReceiveTournamentGetRoomList(receiveCodeArgs, receiveDataArgs.m_Data);
    }

    /// <summary>
    /// Returns early on failure; an Ok reply is parsed and its data is raised on
    /// ReceiveTournamentGameListEvent instead of going to a receive method.
    /// </summary>
    private void TourGetGameListCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourGetGameListCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("TourGetGameListCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        // With no handler attached the parsed data is dropped; the event is raised directly from
        // this callback.
        if (ReceiveTournamentGameListEvent != null)
        {
            // A new ReceiveDataArgs is built and only m_Data is copied into it, so subscribers get
            // the reply data while every other field of rda keeps its constructed value rather
            // than the parsed one.
            ReceiveDataArgs rda = new ReceiveDataArgs();
            rda.m_Data = receiveDataArgs.m_Data;
            ReceiveTournamentGameListEvent(this, rda);
        }

    }

    /// <summary>
    /// Handles entering a tournament game. The status only chooses the log line; parsing and
    /// recevieTournamentEnterGame run on every reply, with the code args carrying the server's
    /// result.
    /// </summary>
    private void TourEnterGameCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourEnterGameCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("TourEnterGameCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        recevieTournamentEnterGame(receiveCodeArgs, receiveDataArgs.m_Data);

    }

    /// <summary>
    /// Handles the tournament live info reply. As with TourEnterGameCallback, a failed status is
    /// logged but the reply is still parsed and passed to recevieGetTourLiveInfo.
    /// </summary>
    private void TourGetLiveInfoCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourGetLiveInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("TourGetLiveInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        recevieGetTourLiveInfo(receiveCodeArgs, receiveDataArgs.m_Data);
    }

    /// <summary>
    /// Returns early on failure; otherwise the whole parsed data args, with this as the sender, are
    /// passed to ReceiveTourGiveUpCredit, and the code args are not read.
    /// </summary>
    private void TourGiveupCreditCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourGiveupCreditCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("TourGiveupCreditCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        ReceiveTourGiveUpCredit(this, receiveDataArgs);


    }

    /// <summary>
    /// Handles a tournament spin. After an Ok status the server's own result code picks the path:
    /// ServerErrorCode.success sends m_Data to recevieSpin, while TOURNAMENT_END or ERROR_NO_CREDIT
    /// is reported through TournamentGameErrorHandler if a handler is attached. Any other code ends
    /// the callback without forwarding anything.
    /// </summary>
    private void TourSpinCallback(string sArkType,
            ArkClient.ResultStatus status,
            JSON cmdData,
            string sSN,
            WWW www,
            JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourSpinCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("TourSpinCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // Example: if the parsed m_iCode equals TourGameErrorCode.ERROR_NO_CREDIT, recevieSpin is
        // skipped, and only when TournamentGameErrorHandler has a subscriber does it get a new
        // ReceiveCodeArgs carrying that same code.
        if (receiveCodeArgs.m_iCode == (int)ServerErrorCode.success)
            recevieSpin(receiveDataArgs.m_Data);
        else if (TournamentGameErrorHandler != null)
        {
            if (receiveCodeArgs.m_iCode == (int)TourGameErrorCode.TOURNAMENT_END || receiveCodeArgs.m_iCode == (int)TourGameErrorCode.ERROR_NO_CREDIT)
            {
                // A fresh ReceiveCodeArgs holding only the code is passed, so handlers receive the
                // code and none of the other fields the parser may have filled.
                ReceiveCodeArgs tempcode = new ReceiveCodeArgs();
                tempcode.m_iCode = receiveCodeArgs.m_iCode;
                TournamentGameErrorHandler(this, tempcode);

            }
        }
    }
    /// <summary>
    /// Handles moving to the next fever level in a tournament, with the same split as
    /// TourSpinCallback: success data goes to recevieTourFeverNextLevel, and TOURNAMENT_END or
    /// ERROR_NO_CREDIT is raised on TournamentGameErrorHandler.
    /// </summary>
    private void TourFeverNextLevelCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourFeverNextLevelCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("TourFeverNextLevelCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        if (receiveCodeArgs.m_iCode == (int)ServerErrorCode.success)
            recevieTourFeverNextLevel(receiveDataArgs.m_Data);
        else if (TournamentGameErrorHandler != null)
        {
            // Only these two codes reach the handler; any other non-success code, and these two
            // when no handler is attached, are ignored.
            if (receiveCodeArgs.m_iCode == (int)TourGameErrorCode.TOURNAMENT_END || receiveCodeArgs.m_iCode == (int)TourGameErrorCode.ERROR_NO_CREDIT)
            {
                ReceiveCodeArgs tempcode = new ReceiveCodeArgs();
                tempcode.m_iCode = receiveCodeArgs.m_iCode;
                TournamentGameErrorHandler(this, tempcode);

            }
        }
    }
    /// <summary>
    /// Handles moving to the next bonus level in a tournament, with the same split as
    /// TourSpinCallback; success data goes to recevieTourEnterNextLevel.
    /// </summary>
    private void TourBonusNextLevelCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourBonusNextLevelCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("TourBonusNextLevelCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // The success test compares against ServerErrorCode.success, while the two error codes
        // below come from TourGameErrorCode.
        if (receiveCodeArgs.m_iCode == (int)ServerErrorCode.success)
            recevieTourEnterNextLevel(receiveDataArgs.m_Data);
        else if (TournamentGameErrorHandler != null)
        {
            if (receiveCodeArgs.m_iCode == (int)TourGameErrorCode.TOURNAMENT_END || receiveCodeArgs.m_iCode == (int)TourGameErrorCode.ERROR_NO_CREDIT)
            {
                ReceiveCodeArgs tempcode = new ReceiveCodeArgs();
                tempcode.m_iCode = receiveCodeArgs.m_iCode;
                TournamentGameErrorHandler(this, tempcode);

            }
        }
    }
    /// <summary>
    /// Does not parse the reply at all: an Ok status only sets m_bIsEnterBonusReceived and calls
    /// NetworkForDisconnect.cancelLoading. On failure it returns first, so the flag keeps its
    /// previous value and cancelLoading is not called.
    /// </summary>
    private void TourEnterBonusGameCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourEnterBonusGameCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("TourEnterBonusGameCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        // The flag is set before cancelLoading runs, so anything cancelLoading triggers already
        // sees the bonus reply as received.
        m_bIsEnterBonusReceived = true;
        NetworkForDisconnect.cancelLoading();
    }

    /// <summary>
    /// Mirrors TourEnterBonusGameCallback for the fever game: an Ok reply sets
    /// m_bIsEnterFeverGameReceived and cancels loading, a failed one returns with the flag
    /// unchanged.
    /// </summary>
    private void TourEnterFeverGameCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourEnterFeverGameCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("TourEnterFeverGameCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        m_bIsEnterFeverGameReceived = true;
        NetworkForDisconnect.cancelLoading();
    }


    /// <summary>
    /// Public, unlike most callbacks here. Parsing runs on any status, but ReceiveTourHistoryInfo
    /// is called only when the code is 0 or ERROR_NO_HISTORY, and the code is passed along with the
    /// data.
    /// </summary>
    public void TourGetHistoryListCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourGetHistoryListCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("TourGetHistoryListCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        // Example: a reply whose code is ERROR_NO_HISTORY still calls ReceiveTourHistoryInfo with
        // that code, while any code other than 0 or ERROR_NO_HISTORY ends the callback with
        // nothing forwarded.
        if (receiveCodeArgs.m_iCode == 0 || receiveCodeArgs.m_iCode == (int)TourGameErrorCode.ERROR_NO_HISTORY)
            ReceiveTourHistoryInfo(receiveDataArgs.m_Data, receiveCodeArgs.m_iCode);
    }

    /// <summary>
    /// Public; parses on any status and forwards only m_Data to ReceiveTourSingleHistoryInfo, so
    /// the result code is neither checked nor passed on here.
    /// </summary>
    public void TourGetSingleHistoryCallback(string sArkType,
    ArkClient.ResultStatus status,
    JSON cmdData,
    string sSN,
    WWW www,
    JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourGetSingleHistoryCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("TourGetSingleHistoryCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        ReceiveTourSingleHistoryInfo(receiveDataArgs.m_Data);
    }

    /// <summary>
    /// Public; parses on any status and passes m_Data together with the code args' m_iCode to
    /// ReceiveTourTicketHistoryInfo, without filtering on the code the way
    /// TourGetHistoryListCallback does.
    /// </summary>
    public void TourGetPersonalHistoryCallback(string sArkType,
    ArkClient.ResultStatus status,
    JSON cmdData,
    string sSN,
    WWW www,
    JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("TourGetSingleHistoryCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("TourGetSingleHistoryCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        ReceiveTourTicketHistoryInfo(receiveDataArgs.m_Data, receiveCodeArgs.m_iCode);
    }
    #endregion
    #region GetTourReward
    /// <summary>
    /// Handles the tournament reward reply. A failed status is logged but not returned on, so
    /// recevieTourReward gets the parsed code args and m_Data for every reply.
    /// </summary>
    private void GetTourRewardCallback(string sArkType,
        ArkClient.ResultStatus status,
        JSON cmdData,
        string sSN,
        WWW www,
        JSON extraLocalData)
    {

        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetTourRewardCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        }
        else
        {
            Debug.Log("GetTourRewardCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        recevieTourReward(receiveCodeArgs, receiveDataArgs.m_Data);
    }
    #endregion

    #region GetNewbiePackInfo
    /// <summary>
    /// Handles the newbie pack info reply; the status only picks the log line, and
    /// recevieNewbiePackInfo is called on every reply with the code args and m_Data.
    /// </summary>
    private void GetNewbiePackInfoCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData) {
        if (status != ArkClient.ResultStatus.Ok) {
            Debug.LogError("GetNewbiePackInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        } else {
            Debug.Log("GetNewbiePackInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        recevieNewbiePackInfo(receiveCodeArgs, receiveDataArgs.m_Data);
    }
    #endregion

    #region GetLinkReward
    /// <summary>
    /// Handles the link reward reply in the same way: logged by status, then always parsed and
    /// passed to recevieLinkReward with the code args and m_Data.
    /// </summary>
    private void GetLinkRewardCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData) {
        if (status != ArkClient.ResultStatus.Ok) {
            Debug.LogError("GetLinkRewardCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
        } else {
            Debug.Log("GetLinkRewardCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        }

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        recevieLinkReward(receiveCodeArgs, receiveDataArgs.m_Data);
    }
    #endregion

    #region TripleSevenSlot
    /// <summary>
    /// Returns on failure; otherwise the parsed data args are raised on
    /// ReceivedEnterTripleSevenSlotDataHandler when it has subscribers, and the reply is used for
    /// nothing else.
    /// </summary>
    private void EnterTripleSevenSlotCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData) {
        if (status != ArkClient.ResultStatus.Ok) {
            Debug.LogError("EnterTripleSevenSlotCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("EnterTripleSevenSlotCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        
        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

        if (ReceivedEnterTripleSevenSlotDataHandler != null) {
            ReceivedEnterTripleSevenSlotDataHandler(this, receiveDataArgs);
        }
    }

    /// <summary>
    /// Same shape as EnterTripleSevenSlotCallback: an early return on failure, then the full parsed
    /// data args go to ReceivedSpinTripleSevenSlotHandler if anything is subscribed.
    /// </summary>
    private void SpinTripleSevenSlotCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData) {
        if (status != ArkClient.ResultStatus.Ok) {
            Debug.LogError("SpinTripleSevenSlotCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("SpinTripleSevenSlotCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        
		ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
		ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);

		if (ReceivedSpinTripleSevenSlotHandler != null) {
			ReceivedSpinTripleSevenSlotHandler(this, receiveDataArgs);
		}
	}
    #endregion

    #region Social
    /// <summary>
    /// Returns on failure; an Ok reply is parsed and its data args are raised on
    /// ReceiveSocialGetPersonalInfoEvent, or dropped when no handler is attached.
    /// </summary>
    private void SocialGetPersonalInfoCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData) {
        if (status != ArkClient.ResultStatus.Ok) {
            Debug.LogError("SocialGetPersonalInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("SocialGetPersonalInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        if (ReceiveSocialGetPersonalInfoEvent != null) {
            ReceiveSocialGetPersonalInfoEvent(this, receiveDataArgs);
        }
    }

    /// <summary>
    /// Same pattern for giving a present: an early return on failure, then the parsed data args are
    /// raised on ReceiveSocialGivePresentEvent if it has subscribers.
    /// </summary>
    private void SocialGivePresentCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData) {
        if (status != ArkClient.ResultStatus.Ok) {
            Debug.LogError("SocialGivePresentCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("SocialGivePresentCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
        ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
        CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        if (ReceiveSocialGivePresentEvent != null) {
            ReceiveSocialGivePresentEvent(this, receiveDataArgs);
        }
    }

	/// <summary>
	/// Handles receiving a present. After parsing, the data goes to exactly one place: the
	/// subscribers of ReceiveSocialReceivePresentEvent when there are any, otherwise
	/// GetSocialReceivePresentData with m_Data.
	/// </summary>
	private void SocialRecievePresentCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData) {
		if (status != ArkClient.ResultStatus.Ok) {
			Debug.LogError("SocialRecievePresentCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}

		Debug.Log("SocialRecievePresentCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

		ReceiveCodeArgs receiveCodeArgs = new ReceiveCodeArgs();
		ReceiveDataArgs receiveDataArgs = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, receiveCodeArgs, receiveDataArgs);
        if (ReceiveSocialReceivePresentEvent != null) {
            ReceiveSocialReceivePresentEvent(this, receiveDataArgs);
        } else {
            // Fallback used only when no handler is attached; once a handler is attached, this
            // method is no longer called for these replies.
            GetSocialReceivePresentData(receiveDataArgs.m_Data);
        }
	}
    
	/// <summary>
	/// Skips CmdStrToDicParser: it takes the reply's "data" member with cmdData.ToJSON("data") and
	/// hands that JSON to ReceiveSocialFriendCheckEvent, which is invoked with a single argument
	/// rather than the sender-and-args pair the other events use.
	/// </summary>
	private void SocialRecieveCheckRelationshipCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData) {
		if (status != ArkClient.ResultStatus.Ok) {
			Debug.LogError("SocialRecieveCheckRelashipCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}

		Debug.Log("SocialRecieveCheckRelashipCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        JSON jsonCheckData = cmdData.ToJSON("data");

        // Without a subscriber the extracted JSON is discarded.
        if (ReceiveSocialFriendCheckEvent != null) {
            ReceiveSocialFriendCheckEvent(jsonCheckData);
        }
	}
	#endregion
	#endregion
}
