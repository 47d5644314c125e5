/*
 * Holds the game client's network singleton: one eagerly built NetworkConnt that owns the server
 * agent and the Ark client, keeps the server configuration and session fields, and exposes the
 * events that other code subscribes to for server replies. The command builders serialize a small
 * dictionary with MiniJSON and hand it to sendCmd with a reply callback, and they do nothing when
 * the game is not in network mode. Sent command texts are kept in a bounded, duplicate-free list
 * and found again by their "cid" text. Helpers drop an entry by cid, replay entries unchanged,
 * strip their cid, or give them a new cid from a shared static counter. A second list holds
 * commands that caused exceptions until they are replayed once. Static helpers build config-file
 * URLs for the chosen cloud host, with a per-second timestamp query.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using dalverex.ark;
using com.dalverex.logutil;

public partial class NetworkConnt
{
    private const string con_sGameVersionForNet = "1.0.2";
    private const string con_sPingWebSite = "8.8.8.8";
    /// <summary>
    /// Upper bound for the shared cid counter; removeFromLastCmd wraps the counter to 0 instead of
    /// letting it reach this value.
    /// </summary>
    private const uint st_uiCmdCountMax = 4294967295;
    /// <summary>
    /// Capacity of m_sLastCmds; addLastCmd refuses new entries once the list holds this many.
    /// </summary>
    private const int con_iTotalLastCmdNum = 130;
    private const int con_iReSendBySendFailTimesMax = 4;
    private const int con_iReSendByTimeOutTimesMax = 4;
    private const int con_iReSendByTimeOutDuring = 12;
    private const int con_iPingByTimeOutDuring = 12;
    private const int con_iPingContinueFailByTimeOutDuring = 48;

    public static string CloudTestWebSite_S3 = "https://cloud-test.example";
    public static string CloudArkWebSite_S3 = "https://cloud-ark.example";
    public static string CloudTestWebSite_TS = "https://files.example/cloud-test";
    public static string CloudArkWebSite_TS = "https://files.example/cloud-ark";

    ////////////////////////
    // 基本連線設定相關   //
    ////////////////////////
    private Platform m_Platform = Platform.Android;
    public string m_DeviceAutoID = string.Empty;
    public dalverex.ark.ServerAgent m_cAgent = null;
    private NetConfig m_sNetConfig;
    /// <summary>
    /// Shared cid counter, static so every command gets a number from one sequence;
    /// removeFromLastCmd advances it when it renumbers a resent command.
    /// </summary>
    private static uint st_uiCmdCount = 0;
    private bool m_bIsCallConnect = false;
    private bool m_bIsReSendCmd = false;
    private bool m_bIsGetTourLiveInfoReceived = false;
    public bool m_bIsShouldResetUserLocalDataForLogin = false;
    private bool m_bIsGetTourRewardReceived = false;

    /// <summary>
    /// These instance initializers run before the constructor body, so the GameData, PlayerData and
    /// LoginData singletons are fetched at the moment the static instance is built.
    /// </summary>
    private GameData gameData = GameData.Instance;
    private PlayerData userData = PlayerData.Instance;
    private LoginData loginData = LoginData.Instance;
    private bool m_bIsErrLogEnable = true;
    public string m_sSessionID = string.Empty;
    public int m_iSessionSN = -1;
    public string m_sDisconnectDescribe = string.Empty;
    public string m_sCmdErrorDescribe = string.Empty;
    public string m_sErrorCode = string.Empty;
    private LoginType m_LastTryLoginType = LoginType.Default;
    private ReceiveStartGameArgs m_startGameArgs = new ReceiveStartGameArgs();
    private ReceiveTourStartGameArgs m_tourStartGameArgs = new ReceiveTourStartGameArgs();
    private ReceiveTourVer2StartGameArgs m_tourVer2StartGameArgs = new ReceiveTourVer2StartGameArgs();
    private ReceiveMGHostVer2StartGameArgs m_startGameVer2Args = new ReceiveMGHostVer2StartGameArgs();
    private ReceiveGridStartGameArgs m_gridStartGameArgs = new ReceiveGridStartGameArgs();
    private ReceiveTourGridStartGameArgs m_tourGridStartGameArgs = new ReceiveTourGridStartGameArgs();

    private string m_sInstallURL = string.Empty;
    private int m_iStoreType = -1;

    // 存放上次Send失敗而重新Send的次數
    private int m_iReSendBySendFailTimes = 0;
    // 存放沒有收到回應而重新Send的次數
    private int m_iReSendByTimeOutTimes = 0;

    public dalverex.ark.SocialSettings m_SocialSettings;
    // 記錄上個Cmd
    private List<string> m_sLastCmds;
    /// <summary>
    /// Commands that led to an exception, added without duplicates by addCauseExceptionCmd and
    /// cleared one by one as reSendCauseExceptionCmd sends them.
    /// </summary>
    private List<string> m_sCauseExceptionCmds;
    private int debug_count = 0;

    // Lucky Wheel Mark {
    private bool m_bIsBuySpecialOffer = false;
    // } Lucky Wheel Mark
    //連線當下的遊戲設定
    private GameSettings m_cSettings;
    private double m_dRookieReward_Guest = 0;
    private double m_dRookieReward_FB = 0;
    private bool m_bIsGetRookieReward = false;

    private uint m_uiCmdSn;


    /////////////////////////
    // 第3方登入相關       //
    /////////////////////////
    public JSON m_thirdPartyJson = null;
    public bool m_bIsBind = false;
    private bool m_bThirdPartyLogining;

    ////////////////////////
    // Ark相關          ////
    ////////////////////////
    private Ark.ArkClient m_ArkClient = new Ark.ArkClient();
    private string m_ArkID = string.Empty;
    private string m_ArkToken = string.Empty;
    private string m_preArkToken = string.Empty;
    private bool m_bIsAlreadyLogin;

    public bool m_bIsOpenCouponSite;
    public bool m_isWheelNeedToChange;
    private int m_iTicketLobbyMark;
    private bool m_bIsBannerInfoReceived;
    public EventHandler ReceiveJackpotAward;
    public EventHandler ReceiveJackpotStatus;
    public EventHandler ReceiveJackpotWinner;
    public JpStatusDelegate JpStatusCallbackEvent;
    private bool m_bIsTokenAvailable;
    private CmdData m_ResendCmdData;
    public EventHandler ReceiveGetContestRankTipEvent;
    public EventHandler ReceiveGetContestRankEvent;
    public EventHandler ReceiveGetContestPrizeListEvent;
    public EventHandler ReceiveGetContestResultEvent;
    public EventHandler ReceiveLobbyGetLoadingPageContestRankEvent;
    public Action<JSON> RecieveGetContestWinnerListEvent;
    public Action<List<SlotsRaceScoreData>> RecieveGetContestScoreEvent;
    public EventHandler RecieveGetContestSettingEvent;
    private bool m_bIsGetSocialGiftReceived;
    public Action<JSON> ReceiveSocialFriendCheckEvent;
    private bool m_bIsTournamentTapReceived;

    /// <summary>
    /// Only the outer arrays are allocated here: the 5 and 15 rows of the jagged arrays start as
    /// null and must be assigned before they are indexed, while the matching length arrays start
    /// with all entries at 0.
    /// </summary>
    public short[][] m_iFakeWheelMap = new short[5][];
    public short[] m_iFakeWheelLenght = new short[5];
    public short[][] m_iFakeWheelMap_Grid = new short[15][];
    public short[] m_iFakeWheelLenght_Grid = new short[15];
    private string m_sDALVEREXCookie = string.Empty;

    ////////////////////////
    // 連線管理機制相關   //
    ////////////////////////
    // 20161026 Local SendCmd and Return Dic
    // v2.0 Network Cmd Resend Mechanism
    public readonly string[] rd_DoNotResendCmdAry = { "GET_TICKET_LOBBY_INFO", "ECHO" };
    /// <summary>
    /// IsIgnoreCmd compares a command's "cmd" field against these names with exact, case-sensitive
    /// string equality.
    /// </summary>
    public readonly string[] rd_IgnoreCmdAry = { "GET_TICKET_LOBBY_INFO", "ECHO", "PULL_MSG", "PULL_MAIL", "GET_JP_STATUS", "ANNOUNCE" };
    private Dictionary<string, CmdData> m_SendCmdDic = new Dictionary<string, CmdData>();
    private List<CMD> m_IgnoreCMDList = new List<CMD>();
    private List<CMD> m_ErrorIgnoreCMDList = new List<CMD>();
    private Dictionary<CMD, int> m_BanCMDDic = new Dictionary<CMD, int>();
    private List<IEnumerator> m_ResendCorList = new List<IEnumerator>();
    // 20161027, 新增每個指令擁有不同重發延遲秒數
    private float[] m_fResendDuringBase = new float[] { 0.5f, 5f, 10f };
    private float[] m_fResendDuringExtraMax = new float[] { 0.5f, 3f, 4f };
    private int m_iResendTimesMax = 3;
    private float m_fResendDuringMax = 45f;

    ////////////////////////
    // 圖標更新相關   //
    ////////////////////////
    public static List<BannerIconInfo> s_BannerIconInfoList = new List<BannerIconInfo>();
    /// <summary>
    /// Eagerly created singleton; with the private constructor, Instance is the only way to reach
    /// the object, and the constructor runs during the type's static initialization.
    /// </summary>
    private static NetworkConnt _instance = new NetworkConnt();
    // TicketDoubleUp
    public event EventHandler ReceiveEnterTicketDoubleUpEvent;
    public event EventHandler ReceiveNextLevelTicketDoubleUpEvent;
    public event EventHandler ReceiveDoubleUpTicketGameRewardEvent;
    public event EventHandler SendSpinEvent;
    public event EventHandler ReceiveSpinEvent;
    public event EventHandler ReceiveGetSpBonusEvent;
    public event EventHandler ReceiveSendGiftInFriendPageEvent;
    public event EventHandler ReceiveSendGiftInCollectPageEvent;
    public event EventHandler ReceiveSendGiftInSendPageEvent;
    public event EventHandler ReceiveSendGiftEvent;
    public event EventHandler ReceiveCollectGiftEvent;
    public event EventHandler ReceiveCheckFriendEvent;
    public event EventHandler ReceiveCodeEvent;
    public event EventHandler ReceiveGetCouponsEvent;
    public event EventHandler ReceiveCollectCouponEvent;
    public event EventHandler ReceiveLoginEvent;
    public event ConnectEventHandler ReceiveInviteFriendCodeEvent;
    public event EventHandler ReceiveDeleteFriendCodeEvent;
    public event EventHandler ReceiveCashItemEvent;
    public event EventHandler ReceiveSpecialCashItemEvent;
    public event EventHandler ReceiveBuyTicketItemEvent;
    public event EventHandler ReceiveAllCashItemEvent;
    public event EventHandler ReceiveGetItemInfoEvent;
    public event EventHandler ReceiveGetTicketItemInfoEvent;
    public event EventHandler ReceiveGetVIPInfoEvent;
    public event EventHandler ReceiveGetPromoInfoEvent;
    public event EventHandler ReceiveLoginFailEvent;
    public event EventHandler ReceiveUpdateAppEvent;
    public event EventHandler ReceiveSMSTransEvent;
    public event EventHandler ReceiveCancelSMSTransEvent;
    // Lucky Wheel Mark {
    public event EventHandler ReceiveExitLuckyWheelEvent;
    public event EventHandler ReceiveEnterLuckyWheelEvent;
    public event EventHandler ReceiveLuckyWheelSpinEvent;
    public event EventHandler ReceiveLinkRewardEvent;
    public event EventHandler ReceiveNewbiePackInfoEvent;
    public event EventHandler ReceiveVIPUpInfoEvent;
    public event EventHandler ReceiveLevelUpInfoEvent;
    public event EventHandler ReceiveSetCountryEvent;
    // } Lucky Wheel Mark


    public event EventHandler ReceivedEnterTripleSevenSlotDataHandler;
    public event EventHandler ReceivedSpinTripleSevenSlotHandler;
    public event EventHandler ReceiveFeverNextLevelDataEvent;

    public event EventHandler ListenSpinCallbackEvent;

    public event EventHandler ReceiveChatSystemPullMsgEvent;
    public event EventHandler ReceiveChatSystemPushMsgEvent;

    public event EventHandler ReceivePullMailEvent;

    public event EventHandler ReceiveStatusMessageEvt;

    public event EventHandler ReceiveAskMessageEvt;

    public event EventHandler ReceiveAddBlackFriendEvt;

    public event EventHandler ReceiveDelBlackFriendEvt;

    public event EventHandler ReceiveGetBlackFriendEvt;

    public event EventHandler ReceiveNotifyPlayerRankEvent;

    public event EventHandler ReceiveSocialGetPersonalInfoEvent;

    public event EventHandler ReceiveSocialGivePresentEvent;

    public event EventHandler ReceiveSocialReceivePresentEvent;

    public event EventHandler ReceiveAnnounceEvent;

    public event EventHandler ReceiveSocialNetworkGetDecoSetting;
    public event EventHandler ReceiveSocialNetworkGiveDeco;

    public event EventHandler ReceiveSocialNetworkGetRecDecoHistory;

    public event EventHandler ReceiveTableGamesInfoEvent;

    public event EventHandler ReceiveEnterTicketGodEvent;
    public event EventHandler ReceiveStartTicketGodEvent;
    public event EventHandler ReceiveNextLevelTicketGodEvent;

    public event EventHandler ReceiveGetHistoryInfoEvent;

    public event EventHandler ReceiveScratchGameInfoEvent;
    public event EventHandler ReceiveScratchUserInfoEvent;
    public event EventHandler ReceiveScratchSelectCardEvent;
    public event EventHandler ReceiveScratchSelectGridEvent;
    public event EventHandler ReceiveScratchCollectAwardEvent;

    public event EventHandler ReceiveEnterTicketJackBeanEvent;
    public event EventHandler ReceiveStartTicketJackBeanEvent;
    public event EventHandler ReceiveNextLevelTicketJackBeanEvent;
    public event EventHandler ReceiveTakeTicketGameRewardTicketJackBeanEvent;

    // 20160725 TicketLobbyInfo Event
    public event EventHandler ReceiveTicketLobbyInfoEvent;
    public event EventHandler ReceiveTicketLobbyInfoAryFormatEvent;
    public event EventHandler ReceiveTicketGameWinnerEvent;

    public event EventHandler ReceiveEnterTicketMosterEvent;
    public event EventHandler ReceiveStartTicketMosterEvent;
    public event EventHandler ReceiveNextLevelTicketMosterEvent;

    public event EventHandler ReceiveStartMarioGameEvent;
    public event EventHandler ReceiveSpinMarioGameEvent;

    public event EventHandler ReceiveTournamentHistoryEvent;
    public event EventHandler ReceiveTournamentSingleHistoryEvent;
    public event EventHandler ReceiveTournamentTicketRankHistoryEvent;
    public event EventHandler ReceiveTourTopMessageEvent;
    public event EventHandler ReceiveTourTimeDataEvent;
    public event EventHandler ReceiveTourRankDataTopEvent;
    public event EventHandler ReceiveTourRankDataNeighborEvent;
    public event EventHandler ReceiveTournamentEnterGameEvent;
    public event EventHandler ReceiveAskEnterTournamentInfoEvent;
    public event EventHandler ReceiveTournamentGameListEvent;
    public event EventHandler ReceiveTournamentGetRoomListEvent;
    public event EventHandler TournamentGameErrorHandler;
    public event EventHandler ReceiveTourRewardEvent;
    public event EventHandler ReceiveTourGiveUpCredit;

    /// <summary>
    /// Maps a cloud type to its Ark host; any value other than S3 or TS falls back to the S3 host.
    /// </summary>
    public static string GetCloudWebSiteByType(CloudType type)
    {
        switch (type)
        {
            case CloudType.S3:
                return CloudArkWebSite_S3;
            case CloudType.TS:
                return CloudArkWebSite_TS;
            default:
                return CloudArkWebSite_S3;
        }
    }

    /// <summary>
    /// Appends the local time as a yyyyMMddHHmmss query, so the URL changes every second and a
    /// cache cannot serve an older copy of the config file.
    /// </summary>
    public static string ServerDataWebSite(CloudType type)
    {
        return GetCloudWebSiteByType(type) + "/config/website.sc?" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
    }

    public static string AnnounceDataWebSite(CloudType type)
    {
        return GetCloudWebSiteByType(type) + "/config/announce_status.sc?" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
    }

    public static string FlagDataWebSite(CloudType type)
    {
        return GetCloudWebSiteByType(type) + "/config/flag.sc?" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
    }

    public static string DecoDataWebSite(CloudType type)
    {
        return GetCloudWebSiteByType(type) + "/config/deco.sc?" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
    }

    public static string RookieRewardDataWebSite(CloudType type)
    {
        // Unlike GetCloudWebSiteByType, every type other than S3 goes to the TS host here, so an
        // unknown type gets TS rather than S3.
        if(type == CloudType.S3)
        return CloudArkWebSite_S3 + "/config/rookie_reward.sc?" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
        return CloudArkWebSite_TS + "/config/rookie_reward.sc?" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
    }
    
    /// <summary>
    /// Private so only the static initializer can build the object. It wires the server agent's
    /// failure and login callbacks to this instance before Initialize runs, so events raised during
    /// initialization already reach the handlers.
    /// </summary>
    private NetworkConnt()
    {
        m_sLastCmds = new List<string>();
        m_sCauseExceptionCmds = new List<string>();

        m_cAgent = new dalverex.ark.ServerAgent();
        m_cAgent.OnJSONParseFailed += ServerAgent_OnJSONParseFailed;
        m_cAgent.OnLoginSucceeded += ServerAgent_OnLoginSucceeded;
        m_cAgent.OnLoginFailed += ServerAgent_OnLoginFailed;
        m_cAgent.OnNetworkFailed += ServerAgent_OnNetworkFailed;
        m_cAgent.OnSendFailed += ServerAgent_OnSendFailed;
        Debug.Log("Network Mode: ARK Server(Release Server)");
        // The store type is fixed to Google here; GetStoreType and GetStoreEnumType return this
        // value unless it is changed elsewhere.
        m_iStoreType = (int)Store.GOOGLE;
        Debug.Log("Store Type: " + (Store)m_iStoreType);
        Initialize();
    }

    public static NetworkConnt Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Sends ENTER_TICKET_DOUBLE_UP for the current ticket game; it is skipped entirely outside
    /// network mode, and the reply goes to EnterTicketDoubleUpCallback.
    /// </summary>
    public void SendEnterTicketDoubleUp(string sGemGameName)
    {
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }
        // A string-to-string dictionary is enough here because every value sent is text.
        Dictionary<string, string> sendData = new Dictionary<string, string>();
        sendData.Add("cmd", "ENTER_TICKET_DOUBLE_UP");
        sendData.Add("tgame_name", GameConfig.Instance.TicketGameName);   // 2015.12.29 add
        //理論上在SendEnterTicketDoubleUp時，GameConfig的gameName User尚未進入，所以不該使用GameConfig的gameName
        string sJSON = MiniJSON.Json.Serialize(sendData);

        sendCmd(CMD.ENTER_TICKET_DOUBLE_UP, sJSON, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(EnterTicketDoubleUpCallback), 0f);
        Debug.LogWarning("SendEnterTicketDoubleUp");
    }

    /// <summary>
    /// Sends the player's selection for the next double-up level; the reply is routed to
    /// NextLevelTicketDoubleUpCallback.
    /// </summary>
    public void SendNextLevelTicketDoubleUp(int _iPlayerSelect, string sGemGameName)
    {
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }
        // Values are typed as object so MiniJSON writes selection as a JSON number instead of a
        // quoted string.
        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add("cmd", "NEXTLEVEL_TICKET_DOUBLE_UP");
        sendData.Add("selection", _iPlayerSelect);
        sendData.Add("tgame_name", GameConfig.Instance.TicketGameName);   // 2015.12.29 add
        string sJSON = MiniJSON.Json.Serialize(sendData);

        sendCmd(CMD.NEXTLEVEL_TICKET_DOUBLE_UP, sJSON, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(NextLevelTicketDoubleUpCallback), 0f);
        Debug.Log("SendNextLevelTicketDoubleUp");
    }

    /// <summary>
    /// Claims the ticket game reward through TAKE_TICKET_GAME_REWARD; like the other builders, it
    /// returns before any work when network mode is off.
    /// </summary>
    public void SendDoubleUpTicketGameReward(string sGemGameName)
    {
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }
        Debug.Log("SendTicketGameReward In DoubleUp_Network");
        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add("cmd", "TAKE_TICKET_GAME_REWARD");
        sendData.Add("tgame_name", GameConfig.Instance.TicketGameName);   // 2015.12.29 add
        string sJSON = MiniJSON.Json.Serialize(sendData);

        sendCmd(CMD.TAKE_TICKET_GAME_REWARD, sJSON, CmdData.LEVEL.NORMAL, new Ark.ArkClient.ArkCallback(TakeTicketGameRewardCallback), 0f);

    }

    #region NetworkConnt Getter & Setter

    /// <summary>
    /// Reads through m_sNetConfig, so it is meaningful only after setServerSite has stored a
    /// configuration.
    /// </summary>
    public string ServerUrl { get { return m_sNetConfig.m_sArkHost; } }
    /// <summary>
    /// Both identity properties read live values from the Ark client rather than from fields of
    /// this class.
    /// </summary>
    public string ArkID { get { return m_ArkClient.ArkId; } }
    public string ArkToken { get { return m_ArkClient.ArkToken; } }

    public NetConfig NetworkConfig { get { return m_sNetConfig; } }

    public LoginType LastTryLoginType { get { return m_LastTryLoginType; } }

    public string GetInstallURL()
    {
        return m_sInstallURL;
    }
    public void SetInstallURL(string sInstallURL)
    {
        this.m_sInstallURL = sInstallURL;
    }

    public bool GetIsGetRookieReward()
    {
        return m_bIsGetRookieReward;
    }

    public double GetRookieReward_FB()
    {
        return m_dRookieReward_FB;
    }

    public static string GetNetVersion()
    {
        return con_sGameVersionForNet;
    }

    #endregion

    public Ark.ArkClient ArkClient
    {
        get
        {
            return m_ArkClient;
        }
    }

    public bool IsThirdPartyLogining { get { return m_bThirdPartyLogining; } }

    public Store GetStoreEnumType()
    {
        return (Store)m_iStoreType;
    }

    public int GetStoreType()
    {
        return m_iStoreType;
    }

    /// <summary>
    /// Stores both reward amounts and sets the flag that GetIsGetRookieReward reports, so that flag
    /// turns true on the first call and stays true.
    /// </summary>
    public void setRookieReward(double dRookieReward_Guest, double dRookieReward_FB)
    {
        this.m_dRookieReward_Guest = dRookieReward_Guest;
        this.m_dRookieReward_FB = dRookieReward_FB;
        m_bIsGetRookieReward = true;
    }

    /// <summary>
    /// Stores the configuration, points IGSIDLogin at the configured host and port when that
    /// singleton exists, and then applies game settings.
    /// </summary>
    public void setServerSite(NetConfig config)
    {
        m_sNetConfig = config;

        // Only the exact, case-sensitive string "HTTPS" selects HTTPS; any other value, including
        // "https" or an empty string, falls back to HTTP.
        HTProtocols eHTProtocols = (m_sNetConfig.m_sIGSIDProtocol == "HTTPS") ? HTProtocols.HTTPS : HTProtocols.HTTP;
        if (IGSIDLogin.Instance != null)
        {
            IGSIDLogin.Instance.SetConnect(m_sNetConfig.m_sGameCode, eHTProtocols, m_sNetConfig.m_sIGSIDHost, m_sNetConfig.m_iIGSIDPort);
        }
        if (setGameSetting())
        {
            Debug.Log("GameSetting success, cAgent.CAN Login();");
        }
        else
        {
            Debug.Log("GameSetting success, cAgent.CAN NOT Login();");
        }
        // Marks that the server site has been received, whatever setGameSetting returned.
        m_bIsGetServerWebSite = true;
    }

    // 20171110 The same cmd shouldn't be added more than once.
    private bool addCauseExceptionCmd(string sCauseExceptionCmd)
    {
        if (m_sCauseExceptionCmds.Contains(sCauseExceptionCmd))
        {
            Debug.Log("No add Exception CMD Because Exist " + sCauseExceptionCmd);
            return false;
        }
        m_sCauseExceptionCmds.Add(sCauseExceptionCmd);
        Debug.Log("add Exception CMD " + sCauseExceptionCmd + ", Count: " + m_sCauseExceptionCmds.Count);
        return true;
    }

    // 20171028 The same cmd shouldn't be added more than once.
    private bool addLastCmd(string sOldCmd)
    {
        if(m_sLastCmds.Contains(sOldCmd))
        {
            Debug.Log("No add LAST CMD Because Exist " + sOldCmd);
            return false;
        }
        if (m_sLastCmds.Count < con_iTotalLastCmdNum)
        {
            m_sLastCmds.Add(sOldCmd);
            return true;
        }
        else
        {
            Debug.Log("No add LAST CMD Because Too Much " + sOldCmd);
            return false;
        }
    }

    /// <summary>
    /// Size of the tracked list, which never exceeds con_iTotalLastCmdNum while entries are added
    /// through addLastCmd.
    /// </summary>
    private int getNumOfLastCmd()
    {
        return m_sLastCmds.Count;
    }

    /// <summary>
    /// Joins all non-null, non-empty tracked commands into one string. For example, entries A and B
    /// give "A, B", and an empty list gives an empty string.
    /// </summary>
    private string getLastCmd()
    {
        int iIndex = 0;
        string sOldCmd = string.Empty;
        // 每個Cmd之間使用逗號分隔
        for (iIndex = 0; iIndex < m_sLastCmds.Count; iIndex++)
        {
            if (null != m_sLastCmds[iIndex] && string.Empty != m_sLastCmds[iIndex])
            {
                if (iIndex != 0)
                {
                    sOldCmd += ", ";
                }
                sOldCmd += m_sLastCmds[iIndex];
            }
        }
        return sOldCmd;
    }

    /// <summary>
    /// Finds the first tracked command containing "cid":N followed by a comma, or returns null. The
    /// trailing comma keeps cid 7 from matching cid 71, but a cid written as the last field, with
    /// no comma after it, is never found.
    /// </summary>
    private string getLastCmd(uint uiCID)
    {
        int iIndex = 0;
        for (iIndex = 0; iIndex < m_sLastCmds.Count; iIndex++)
        {
            if (null != m_sLastCmds[iIndex] && string.Empty != m_sLastCmds[iIndex] && m_sLastCmds[iIndex].IndexOf("\"cid\":" + uiCID + ",") >= 0)
            {
                return m_sLastCmds[iIndex];
            }
        }

        return null;
    }

    /// <summary>
    /// Finds the first tracked command whose text contains "cmd":"title". When the title is null or
    /// empty, or when nothing matches, it returns the title argument itself, not null.
    /// </summary>
    private string getLastCmd(string sCmdTitle)
    {
        int iIndex = 0;
        for (iIndex = 0; iIndex < m_sLastCmds.Count; iIndex++)
        {
            if (null != m_sLastCmds[iIndex] && string.Empty != m_sLastCmds[iIndex] && null != sCmdTitle && string.Empty != sCmdTitle && m_sLastCmds[iIndex].IndexOf("\"cmd\":\"" + sCmdTitle + "\"") >= 0)
            {
                return m_sLastCmds[iIndex];
            }
        }

        return sCmdTitle;
    }

    /// <summary>
    /// Removes the "cid":N, fragment from a command text and sends the rest as a DEFAULT command
    /// with no callback. For example, {"cmd":"X","cid":7,"a":1} is sent as {"cmd":"X","a":1}. It
    /// returns false without sending when the fragment is absent.
    /// </summary>
    private bool resendCmdAndChangeNewCID(uint uiCID, string sLastCmd)
    {
        Debug.Log("resendCmdAndChangeNewCID: " + uiCID + ", sLastCmd: " + sLastCmd);
        string sCidStr = string.Empty;
        string sCmdWithoutCid = string.Empty;
        int iCidStartIndex = -1;
        int iCidEndIndex = -1;

        iCidStartIndex = sLastCmd.IndexOf("\"cid\":" + uiCID + ",");
        if (iCidStartIndex >= 0)
        {
            Debug.Log("LAST CMD " + sLastCmd);
            // The end index is one past the first comma after the cid, so the cut fragment
            // includes that comma and leaves valid JSON behind.
            iCidEndIndex = sLastCmd.IndexOf(",", iCidStartIndex) + 1;
            sCidStr = sLastCmd.Substring(iCidStartIndex, iCidEndIndex - iCidStartIndex);
            // Replace removes every occurrence of the fragment, not only the first one.
            sCmdWithoutCid = sLastCmd.Replace(sCidStr, string.Empty);
            Debug.Log("sCidStr " + sCidStr);
            Debug.Log("sCmdWithoutCid " + sCmdWithoutCid);
            sendCmd(CMD.DEFAULT, sCmdWithoutCid, CmdData.LEVEL.NORMAL, null, 0f);
            Debug.Log("resendCmdAndChangeNewCID end" + sCmdWithoutCid);
            return true;
        }
        Debug.Log("NOT FIND LAST CID " + uiCID);
        return false;
    }

    /// <summary>
    /// Looks for the command carrying the given cid, returns its text through sSentCmd, and removes
    /// it from the tracked list. When bIsReSend is set, it queues the same text under a new cid. It
    /// returns false and leaves sSentCmd unchanged when no entry matches.
    /// </summary>
    private bool removeFromLastCmd(uint uiCID, ref string sSentCmd, bool bIsReSend = false)
    {
        // Iterates over a copy because the loop removes from m_sLastCmds, which would otherwise
        // invalidate the enumerator.
        List<string> sTemp = new List<string>(m_sLastCmds);
        string sCidStr = string.Empty;
        string sCmdWithNewCid = string.Empty;
        int iCidStartIndex = -1;
        int iCidEndIndex = -1;

        // 遍歷 List<string> m_sLastCmds
        foreach (string sOldCmd in sTemp)
        {
            iCidStartIndex = sOldCmd.IndexOf("\"cid\":" + uiCID + ",");
            if (iCidStartIndex >= 0)
            {
                sSentCmd = sOldCmd;

                // 移除已回傳的CID所屬的指令
                m_sLastCmds.Remove(sOldCmd);
                // 指令若為重發指令時，重新加入指令，以不同CID加入到重發佇列之中。
                if (bIsReSend)
                {
                    iCidEndIndex = sOldCmd.IndexOf(",", iCidStartIndex) + 1;
                    sCidStr = sOldCmd.Substring(iCidStartIndex, iCidEndIndex - iCidStartIndex);
                    // Advances the shared counter and wraps it to 0 when the next value would
                    // reach the maximum; for example, 4294967294 is followed by 0, not by
                    // 4294967295.
                    st_uiCmdCount = (st_uiCmdCount + 1) < st_uiCmdCountMax ? (st_uiCmdCount + 1) : 0;
                    sCmdWithNewCid = sOldCmd.Replace(sCidStr, "\"cid\":" + st_uiCmdCount + ",");
                    Debug.Log("sCidStr " + sCidStr);
                    Debug.Log("sCmdWithNewCid " + sCmdWithNewCid);
                    NetworkForResend.AddResendCmd(sCmdWithNewCid, ErrorType.GameSeverReturnErr, 4);
                }

                // Returns after the first match, so at most one entry is removed per call.
                return true;
            }
        }
        Debug.Log("NOT FIND LAST CID " + uiCID);
        return false;
    }

    /// <summary>
    /// Removes the first entry equal to the given text and returns false when there is none;
    /// exceptions are logged and also yield false.
    /// </summary>
    private bool removeFromLastCmd(string sCmd)
    {
        try
        {
            return m_sLastCmds.Remove(sCmd);
        }
        catch(Exception e)
        {
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }
        return false;
    }

    /// <summary>
    /// Sends every non-empty tracked command again unchanged, with its original cid and no
    /// callback; the tracked list is not cleared here.
    /// </summary>
    private void reSendLastCmd()
    {
        Debug.Log("reSendLastCmd()");
        int iIndex = 0;
        for (iIndex = 0; iIndex < m_sLastCmds.Count; iIndex++)
        {
            if (null != m_sLastCmds[iIndex] && string.Empty != m_sLastCmds[iIndex])
            {
                Debug.Log("resend LAST CMD :" + m_sLastCmds[iIndex]);
                sendCmd(CMD.DEFAULT, m_sLastCmds[iIndex], CmdData.LEVEL.NORMAL, null, 0f);
            }
        }
    }
    /// <summary>
    /// Sends each command that caused an exception once and then drops it. It iterates over a copy
    /// so that removal inside the loop is allowed, and it leaves the list empty when it finishes.
    /// </summary>
    public void reSendCauseExceptionCmd()
    {
        Debug.Log("reSendLastCmd()");
        List<string> sTemp = new List<string>(m_sCauseExceptionCmds);
        foreach (string cmd in sTemp)
        {
            Debug.Log("resend CauseException CMD :" + cmd);
            sendCmd(CMD.DEFAULT, cmd, CmdData.LEVEL.NORMAL, null, 0f);
            m_sCauseExceptionCmds.Remove(cmd);
        }
    }

    /// <summary>
    /// Clears the tracked list except for purchase, user-info, login and session commands, which
    /// are kept in their original order.
    /// </summary>
    public void resetLastCmd()
    {
        List<string> sKeep = new List<string>();
        Debug.Log("! resetLastCmd() !");
        int iResetCount = 0;

        foreach(string sCmd in m_sLastCmds)
        {
            // Matching is by substring on the serialized text, so it relies on MiniJSON's compact
            // output with no space between the key, the colon and the value.
            if (sCmd.IndexOf("\"cmd\":\"BUY_TICKET\"") >= 0
                || sCmd.IndexOf("\"cmd\":\"CASH_ITEM\"") >= 0
                || sCmd.IndexOf("\"cmd\":\"UPDATE_USER_INFO\"") >= 0
                || sCmd.IndexOf("\"cmd\":\"LOGIN\"") >= 0
                || sCmd.IndexOf("\"cmd\":\"BEGIN_SESSION\"") >= 0
                || sCmd.IndexOf("\"cmd\":\"END_SESSION\"") >= 0)
            {
                sKeep.Add(sCmd);
                Debug.Log("Keep LAST CMD :" + sCmd);
            }
            else
            {
                Debug.Log("Remove LAST CMD :" + sCmd);
            }
        }
        m_sLastCmds.Clear();
        foreach(string sCmd in sKeep)
        {
            m_sLastCmds.Add(sCmd);
        }
    }

    /// <summary>
    /// Returns true only when the text parses as a JSON object whose "cmd" value is one of
    /// rd_IgnoreCmdAry.
    /// </summary>
    public bool IsIgnoreCmd(string sSendCmd)
    {
        if (rd_IgnoreCmdAry == null)
        {
            return false;
        }

        try
        {
            // Input that is not a JSON object makes the cast or the Contains call throw; the catch
            // below logs it, and the method returns false.
            IDictionary d = (IDictionary)MiniJSON.Json.Deserialize(sSendCmd);
            if(d.Contains("cmd") && d["cmd"] != null)
            {
                string _cmd = System.Convert.ToString(d["cmd"]);
                foreach(var _ccmd in rd_IgnoreCmdAry)
                {
                    if(_ccmd == _cmd)
                    {
                        return true;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }

        return false;
    }

    #region Network MG Host Game Data

    /// <summary>
    /// Returns the shared args object itself, so callers see later changes made to it and any
    /// changes they make are seen by this class.
    /// </summary>
    public ReceiveMGHostVer2StartGameArgs getMGHostVer2StartGameArgs()
    {
        return m_startGameVer2Args;
    }
    #endregion
}
