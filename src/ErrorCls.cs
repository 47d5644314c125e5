/*
 * Maps error text to an ErrorStr value: one fixed message goes straight to JsonFormatError, other
 * text is matched against member names, and unmatched text falls back to Default after logging.
 */
using System;
using System.Collections.Generic;

public class ErrorCls
{
    public enum ErrorStr {
        // Default enum value
        Default = -1,

        /// <summary>
        /// Because Default is -1, implicit numbering starts at 0 here, so success is 0 and
        /// StoreItemNone is 3.
        /// </summary>
        success,
        StorePyMongoError,
        StoreConnectionFailure,
        StoreItemNone,
        StoreItemNotFound,
        StoreItemTypeWrong,
        PayCommitError,
        PayPurchaseNone,
        PayCollNameWrong,
        PaySettleWrong,
        PayKeyError,
        PayConnectionFailure,
        PayPyMongoError,
        PayDuplicate,
        PayHttpError,
        PayFunTypeError,
        PayHttpConnectionError,
        PayThirdPartyError,
        PaySignatureFailed,
        PayHistoryNone,
        PayRemoveFailure,
        InvalidListType,
        InvalidOrderInfo,
        InvalidThirdParty,
        ItemDisabled,
        InvalidPeriod,
        UnknownThirdParty,
        JsonFormatError,
        TigerDBConnectionFailure,
        UserInfoNotExisting,
        TokenInfoInvalid,
        TokenAccessDeny,
        TokenExpired,
        TokenServerError,
        TokenInfoMismatch,
        TokenServerTimeout,
        WaitingThirdPartyACK,
        RetryLater,
        PayConnectionFailureStr,
        OrderIdNotExistStr,
        SandboxReceiptErrorStr,
        TestUserFormatErrorStr,
        UnknownThirdPartyVerifyErrorStr,
        ClientReceiptItemMismatch
    };

    private static Dictionary<string, int> payErrDict;

    public static ErrorStr GetErrorStr(string sErrStr)
    {
        // This message has a numeric prefix and spaces, so it can't parse as a member name and
        // needs its own case.
        switch (sErrStr) {
        case "612, ark_data json format error":
            return ErrorStr.JsonFormatError;

        default:
            break;
        }

        try
        {
            // Matching ignores case, so "tokenexpired" gives TokenExpired; numeric text also
            // parses, so "3" gives StoreItemNone.
            return (ErrorStr)Enum.Parse(typeof(ErrorStr), sErrStr, true);
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message, Debug.PrintLevel.all);
            Debug.Log(ex.StackTrace, Debug.PrintLevel.all);
        }
        // Reached whenever parsing throws, including for null or empty text.
        return ErrorStr.Default;
    }
}
