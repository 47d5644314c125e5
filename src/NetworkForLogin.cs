/*
 * Drives login start-up. At Start it fetches announcement, server-site and flag data, each from
 * two remote sources in parallel plus a delayed read of a locally saved copy. Each response goes
 * to a parser method that pushes the result into NetworkConnt, AnnounceCtrl or FlagCtrl. Every
 * fetch records its progress in a DlDataHelper, which Update polls each frame to time out and
 * retry. Update first waits for the Facebook SDK init callback and runs a one-time asset bundle
 * cleanup. Once NetworkConnt reports the server site is set and no reconnect message is showing,
 * it starts the login route chosen by the LoginData connect flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class NetworkForLogin : MonoBehaviour {

    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null during other objects' Awake calls and
    /// until this component's Start has run.
    /// </summary>
    public static NetworkForLogin Instance = null;

    #region convar
    
    /// <summary>
    /// Seconds a started, unfinished download may run before CheckTimeAndError treats it as failed
    /// and starts it again.
    /// </summary>
    public const float con_fGetServerDataTimeOutMax    = 20f ;
    #endregion


    #region var
    
    public string m_sMacAdress;

    /// <summary>
    /// One helper per download. DownloadData sets m_bShouldDo and then m_bDone or m_bDlError on it.
    /// The two Local helpers track the delayed reads of saved .sc files apart from the remote
    /// fetches.
    /// </summary>
    public DlDataHelper m_DlRookieReward    = new DlDataHelper();
    public DlDataHelper m_DlServerWebSite   = new DlDataHelper();
    public DlDataHelper m_DlLocalServerWebSite   = new DlDataHelper();
    public DlDataHelper m_DlAnnounceData    = new DlDataHelper();
    public DlDataHelper m_DlFlagData        = new DlDataHelper();
    public DlDataHelper m_DlLocalFlagData        = new DlDataHelper();

    /// <summary>
    /// Taken from the singletons at field initialisation, so those singletons need to exist before
    /// this component is created.
    /// </summary>
    private LoginData m_LoginData     = LoginData.Instance   ;
    private NetworkConnt m_pNetwork = NetworkConnt.Instance;
    /// <summary>
    /// Set at the end of Start and cleared by the first Update that gets past the Facebook check,
    /// so the bundle cleanup runs once per component.
    /// </summary>
    private bool m_bIsInit = false;
    /// <summary>
    /// Set only by FBInitCallblack. Until then Update returns at once, so no timeout checks or
    /// login starts happen.
    /// </summary>
    private bool m_bIsFBInit = false;


    /// <summary>
    /// Progress of one download. CheckTimeAndError turns a timeout or error into a reconnect prompt
    /// and a retry.
    /// </summary>
    public class DlDataHelper
    {
        public bool m_bShouldDo = false;
        public bool m_bDone     = false;
        public bool m_bDlError  = false;
        public float m_fTimeOut = 0;

        public string m_sLocalPath = string.Empty;
        public string m_sLocalFileName = string.Empty;
        public string sLocalSC_Path
        {
            get
            {
                if (string.IsNullOrEmpty(m_sLocalPath) || string.IsNullOrEmpty(m_sLocalFileName))
                {
                    return string.Empty;
                }
                return "file:///"+ m_sLocalPath + "/" + m_sLocalFileName;
            }
        }


        /// <summary>
        /// Counts time only between DownloadData starting the fetch (m_bShouldDo) and a handler
        /// succeeding (m_bDone). With 0.5 s frames the timer first exceeds 20 on the 41st call
        /// (20.5). An error flag set by DownloadData triggers on the next call instead. Either way
        /// it may show the reconnect prompt, resets the timer and the error, then calls vDlRoutine
        /// to fetch again.
        /// </summary>
        public void CheckTimeAndError(float fDeltaTime, DlRoutine vDlRoutine = null)
        {
            if (m_bShouldDo == true && m_bDone == false)
            {
                m_fTimeOut += fDeltaTime;

                if (m_fTimeOut > NetworkForLogin.con_fGetServerDataTimeOutMax || m_bDlError == true)
                {
                    Debug.Log("m_fTimeOut:" + m_fTimeOut + "----IsConnect:" + ((DeviceInformation.IsNetConnect() == true) ? "True" : "False") + "-----m_bDlError:" + m_bDlError,Debug.PrintLevel.all);

                    // Avoids requesting another reconnect while a prompt is already showing.
                    if (NetworkForDisconnect.getIsReconnectMsgShow() == false)
                    {
                        NetworkForDisconnect.DoReconnt(LoginType.Default);
                    }

                    // Cleared before retrying, so the new fetch gets a full timeout window and an
                    // old error does not fire again on the next frame.
                    m_fTimeOut = 0;
                    m_bDlError = false;

                    if (vDlRoutine != null)
                    {
                        vDlRoutine();
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// DataHandlerDelegate returns whether the content was applied, and DownloadData stores that in
    /// m_bDone. ByteHandlerDelegate receives the raw bytes plus the helper's local path and file
    /// name.
    /// </summary>
    public delegate void DlRoutine();
    public delegate bool DataHandlerDelegate(string sResultJson);
    public delegate bool ByteHandlerDelegate(byte[] sResultByte, string sLocalPath, string sFileName);
    #endregion

    /// <summary>
    /// Returns false only once a rookie reward download has started and a handler has succeeded.
    /// Before any download starts it returns true.
    /// </summary>
    bool IsGetRookieReward()
    {
        if (m_DlRookieReward.m_bShouldDo == true && m_DlRookieReward.m_bDone == true)        
        {
            return false;
        }

        return true;
    }

    void Awake()
    {
        FBInit();

        Debug.LogError("ArkUtility.MacIDFV: " + Ark.ArkUtility.MacIDFV);

        // Stores the device id only when none is saved yet, so an id saved earlier is kept.
        if (string.IsNullOrEmpty(Local.GetString(SaveType.MACIDFV)) == true)
        {
            Local.SetString(SaveType.MACIDFV, Ark.ArkUtility.MacIDFV);
        }

        // The sound switch the player saved (MainGameAudioManager.SaveSoundSetting) holds from the start.
        LoginData pLoginData = LoginData.Instance;
        // Any stored value other than "IsFalse", including an empty one, leaves sound on.
        GameManager.Instance.m_bIsSoundOn = pLoginData.GetLocalFlag(pLoginData.GetRecordString(LoginData.SaveKey.SoundSwitchSetup)) != "IsFalse";
    }

    public void FBInit()
    {

        Debug.Log("------------------ ready to FB.Init ---------------------", Debug.PrintLevel.all);
        Facebook.Unity.FB.Init(FBInitCallblack);
    }

    /// <summary>
    /// Runs when the SDK finishes initialising; it unblocks Update.
    /// </summary>
    void FBInitCallblack() {
        Debug.Log("FB Init done", Debug.PrintLevel.all);
        Debug.Log("FB.IsLoggedIn: " + Facebook.Unity.FB.IsLoggedIn, Debug.PrintLevel.all);
        m_bIsFBInit = true;
    }


    /// <summary>
    /// Starts the announcement, server site and flag downloads. The rookie reward download is not
    /// started here and must be started through DownloadRookieRewardData.
    /// </summary>
    void Start()
    {
        Instance = this;

        Debug.Log("NetworkForLogin Start", Debug.PrintLevel.all);

        DownloadAnnounceData();
        DownloadServerWebSite();
        
        DownloadFlagData();

        m_bIsInit = true;
    }

    void Update()
    {
        if (m_bIsFBInit == false)
        {
            return;
        }

        if (m_bIsInit == true)
        {
            m_bIsInit = false;
            DeleteNotFitAstBundByVersion();
        }

        // The retry routine is handed over every frame but is only called after a timeout or
        // error. Only the rookie reward and server site helpers are polled for timeouts in this
        // method.
        m_DlRookieReward.CheckTimeAndError(Time.deltaTime, new DlRoutine(DownloadRookieRewardData));

        if (m_pNetwork.getIsGetServerWebSite() == false)
        {
            m_DlServerWebSite.CheckTimeAndError(Time.deltaTime, new DlRoutine(DownloadServerWebSite));
        }
        else
        {                        
            // Login starts only while no reconnect prompt is showing. The first connect flag that
            // is set, in the order of the branches below, picks one login route. Each route
            // re-initialises device information and calls ResetConnect before logging in.
            if (NetworkForDisconnect.getIsReconnectMsgShow() == false)
            {
                if (m_LoginData.m_bIsGuestConnect == true)
                {
                    DeviceInformation.Init();
                    m_LoginData.ResetConnect();                    
                    m_LoginData.SaveRecord();
                    NetworkConnt.Instance.Connect();
                }
                else if (m_LoginData.m_bIsFacebookConnect == true)
                {
                    DeviceInformation.Init();
                    m_LoginData.ResetConnect();
                    SocialFriend.Instance.LoginFB(true);
                }
                else if (m_LoginData.m_bIsTwitterConnect == true)
                {
                    DeviceInformation.Init();
                    m_LoginData.ResetConnect();
                    SocialFriend.Instance.LoginTWITTER();
                }
                else if (m_LoginData.m_bIsWeChatConnect == true)
                {
                    DeviceInformation.Init();
                    m_LoginData.ResetConnect();
                    SocialFriend.Instance.LoginWECHAT();
                }
                else if (m_LoginData.m_bIsDALVEREXConnect == true)
                {
                    DeviceInformation.Init();
                    m_LoginData.ResetConnect();
                    if (IGSIDLogin.Instance != null)
                    {
                        // The value stored under record index 14 is AES-decoded, then passed to
                        // DALVEREXLogin together with the value under index 13. Nothing is sent if
                        // IGSIDLogin.Instance is null.
                        string sDecPWD = BaseFunc.decodeAES(m_LoginData.GetLocalFlag(LoginData.Instance.RecordString[14]));
                        IGSIDLogin.Instance.DALVEREXLogin(m_LoginData.GetLocalFlag(LoginData.Instance.RecordString[13]), sDecPWD);
                    }


                }
            }
        }
    }

    /// <summary>
    /// Called once from Update. It acts only when no version marker is stored under record index
    /// 37.
    /// </summary>
    private void DeleteNotFitAstBundByVersion()
    {
        LoginData pLoginData = LoginData.Instance;

        string sFlagVersion = pLoginData.GetLocalFlag(pLoginData.RecordString[37]);
        if (string.IsNullOrEmpty(sFlagVersion))
        {

            //May be crash or upgrade from old version
            pLoginData.SaveLocalFlag(pLoginData.RecordString[37], "V1.4.0");

            // The marker above is written before the deletion, so later launches skip this block
            // once it is stored. Each bundle name appears both plain and with a "Patch-" prefix.
            List<string> vDeleteHelper = new List<string>();
            vDeleteHelper.Add("Patch-CandyShop");
            vDeleteHelper.Add("CandyShop");
            vDeleteHelper.Add("Patch-MonsterBuster");
            vDeleteHelper.Add("MonsterBuster");
            vDeleteHelper.Add("Patch-ForTunePanda");
            vDeleteHelper.Add("ForTunePanda");
            vDeleteHelper.Add("Patch-ThreeKingdoms");
            vDeleteHelper.Add("ThreeKingdoms");
            vDeleteHelper.Add("Patch-ZombieNewYear");
            vDeleteHelper.Add("ZombieNewYear");
            MonoSingleton<AssetDeleter>.Instance.DeleteAllAssetBundle(vDeleteHelper);
        }
    }

    public IEnumerator DownloadData(string sWebSite, DlDataHelper vDlHelper, DataHandlerDelegate func, ByteHandlerDelegate byteFunc = null, float iDelayTime = 0)
    {
        Debug.Log("DownloadData " + sWebSite, Debug.PrintLevel.all);

        if (iDelayTime > 0)
        {
            yield return new WaitForSeconds(iDelayTime);
        }

        // Set only after the delay, so timeout counting starts with the actual request.
        vDlHelper.m_bShouldDo = true;

        string sContent = string.Empty;
        WWW www = new WWW(sWebSite);
        yield return www;
        if (www.error == null)
        {
            if (byteFunc != null)
            {
                bool bIsByteDone = byteFunc(www.bytes, vDlHelper.m_sLocalPath, vDlHelper.m_sLocalFileName );
                Debug.Log("bIsByteDone: " + bIsByteDone, Debug.PrintLevel.all);
            }

            sContent = www.text;
            if (func != null)
            {
                // If func is null, m_bDone keeps whatever value it had before.
                vDlHelper.m_bDone = func(sContent);
            }

            if (vDlHelper.m_bDone == false)
            {
                Debug.LogError("Content Error");
            }
        }
        else
        {
            vDlHelper.m_bDlError = true;
            Debug.LogError("www.error: " + www.error + "\n " + sWebSite);
        }
    }

    /// <summary>
    /// Runs a handler on bundled text instead of a download. Returns false when the asset or
    /// handler is null; otherwise returns the handler's result.
    /// </summary>
    public bool SetAppTextData(TextAsset textData, DataHandlerDelegate func)
    {
        bool bResult = false;

        if (textData != null)
        {
            string sContent = textData.text;

            Debug.Log("sContent ( " + sContent + " )", Debug.PrintLevel.all);

            if (func != null)
            {
                bResult = func(sContent);
            }
        }

        return bResult;
    }

    /// <summary>
    /// Returns false only when the content is not valid JSON and deserializes to null. A missing
    /// reward key is passed on as -1.
    /// </summary>
    private bool SetRookieRewardData(string sContent)
    {
        Debug.Log("SetRookieRewardData resultDic: " + sContent, Debug.PrintLevel.all);

        System.Collections.IDictionary resultDic = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(sContent);

        if (resultDic == null)
        {
            Debug.LogError("resultDic == null");
            return false;
        }




        double dRewardGuest     = 0;
        double dRewardFacebook  = 0;
        
        dRewardGuest    = (resultDic.Contains("rookie_reward_guest")    == true)  ?  Convert.ToDouble(resultDic["rookie_reward_guest"])    : -1;
        dRewardFacebook = (resultDic.Contains("rookie_reward_facebook") == true)  ?  Convert.ToDouble(resultDic["rookie_reward_facebook"]) : -1;

        NetworkConnt.Instance.setRookieReward(dRewardGuest, dRewardFacebook);

        return true;
    }

    /// <summary>
    /// Returns true at once if the site is already set. So the second remote source, or the local
    /// copy read later, leaves the first result in place and still counts as done.
    /// </summary>
    private bool SetServerWebSiteData(string sContent)
    {
        Debug.Log("SetServerWebSiteData resultDic: " + sContent, Debug.PrintLevel.all);

        if (m_pNetwork.getIsGetServerWebSite() == true)
        {
            Debug.Log("Set WebSite Already", Debug.PrintLevel.all);
            return true;
        }

        // The response body is AES-encoded; a null or empty decode result counts as failure.
        string sRealContent = BaseFunc.decodeAES(sContent);

        Debug.Log("SetServerWebSiteData sRealContent length: " + ((sRealContent == null) ? 0 : sRealContent.Length), Debug.PrintLevel.all);

        if (string.IsNullOrEmpty(sRealContent))
        {
            Debug.LogError("Decode Error");
            return false;
        }

        object retJson = MiniJSON.Json.Deserialize(sRealContent);
        System.Collections.IDictionary resultDic = (System.Collections.IDictionary)retJson;

        if (resultDic == null)
        {
            return false;
        }

        
        NetConfig pNetConfig = new NetConfig();

        // Missing keys fall back: strings to empty, ports to -1, and GameCode to "pig".
        // Convert.ToInt32 throws on a value that is not numeric, for example "80a".
        pNetConfig.m_sArkHost       = (resultDic.Contains("ArkHost")        == true)    ?   Convert.ToString(resultDic["ArkHost"])        :   string.Empty;
        pNetConfig.m_iArkPort       = (resultDic.Contains("ArkPort")        == true)    ?   Convert.ToInt32 (resultDic["ArkPort"])        :   -1;
        pNetConfig.m_sArkProtocol   = (resultDic.Contains("ArkProtocol")    == true)    ?   Convert.ToString(resultDic["ArkProtocol"])    :   string.Empty;


        pNetConfig.m_sGameHost      = (resultDic.Contains("GameHost")       == true)    ?   Convert.ToString(resultDic["GameHost"])       :   string.Empty;
        pNetConfig.m_iGamePort      = (resultDic.Contains("GamePort")       == true)    ?   Convert.ToInt32 (resultDic["GamePort"])       :   -1;
        pNetConfig.m_sGameProtocol  = (resultDic.Contains("GameProtocol")   == true)    ?   Convert.ToString(resultDic["GameProtocol"])   :   string.Empty;

        pNetConfig.m_sErrLogHost        = (resultDic.Contains("ErrLogHost")     == true)    ?   Convert.ToString(resultDic["ErrLogHost"])        :   string.Empty;
        pNetConfig.m_iErrLogPort        = (resultDic.Contains("ErrLogPort")     == true)    ?   Convert.ToInt32 (resultDic["ErrLogPort"])        :   -1;
        pNetConfig.m_sErrLogProtocol    = (resultDic.Contains("ErrLogProtocol") == true)    ?   Convert.ToString(resultDic["ErrLogProtocol"])    :   string.Empty;

        pNetConfig.m_sIGSIDHost = (resultDic.Contains("IGSIDHost") == true) ? Convert.ToString(resultDic["IGSIDHost"]) : string.Empty;
        pNetConfig.m_iIGSIDPort = (resultDic.Contains("IGSIDPort") == true) ? Convert.ToInt32(resultDic["IGSIDPort"]) : -1;
        pNetConfig.m_sIGSIDProtocol = (resultDic.Contains("IGSIDProtocol") == true) ? Convert.ToString(resultDic["IGSIDProtocol"]) : string.Empty;

        Debug.Log("sIGSIDHost: " + pNetConfig.m_sIGSIDHost, Debug.PrintLevel.all);
        Debug.Log("iIGSIDPort: " + pNetConfig.m_iIGSIDPort, Debug.PrintLevel.all);
        Debug.Log("IGSIDProtocol: " + pNetConfig.m_sIGSIDProtocol, Debug.PrintLevel.all);

        pNetConfig.m_sAppSecret = (resultDic.Contains("AppSecret") == true) ? Convert.ToString(resultDic["AppSecret"]) : string.Empty;
        pNetConfig.m_sGameCode = (resultDic.Contains("GameCode") == true) ? Convert.ToString(resultDic["GameCode"]) : "pig";
        
        // Logs only whether the secret is non-empty, never its value.
        Debug.Log("sAppSecret set: " + (string.IsNullOrEmpty(pNetConfig.m_sAppSecret) == false), Debug.PrintLevel.all);
        Debug.Log("sGameCode: " + pNetConfig.m_sGameCode, Debug.PrintLevel.all);

        NetworkConnt.Instance.setServerSite(pNetConfig);


        // Builds a log-only summary of the pay URLs, which do not go into NetConfig. A missing key
        // reads as null through the non-generic IDictionary indexer and prints as empty.
        string sTestInfo = string.Empty;
        sTestInfo += resultDic["PayServerURL"] + ",\n" +
            resultDic["PayServerURL_KR"] + ",\n" +
            resultDic["PayServerURL_KR_SPINMAN"] + ",\n" +
            resultDic["PayServerURL_KR_SPINMONA"] + ",\n" +
            resultDic["FBPayURL"]
            ;

        Debug.Log(sTestInfo, Debug.PrintLevel.all);

        bool bResult = true;
        return bResult;
    }

    /// <summary>
    /// Passes both the parsed dictionary (null if the text is not valid JSON) and the raw text
    /// wrapped in a JSON object. The result is whatever AnnounceCtrl returns.
    /// </summary>
    private bool SetAnnounceData(string sContent)
    {
        Debug.Log("SetAnnounceData resultDic: " + sContent, Debug.PrintLevel.all);

        System.Collections.IDictionary resultDic = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(sContent);
       
        JSON pOutJSON = new JSON();
        pOutJSON.serialized = sContent;
       
        return AnnounceCtrl.Instance.SetAnnounceDataFromDic(resultDic, pOutJSON);
    }

    /// <summary>
    /// Like SetAnnounceData, but only the dictionary goes on, to FlagCtrl.
    /// </summary>
    private bool SetFlagData(string sContent)
    {
        Debug.Log("SetFlagData resultDic: " + sContent, Debug.PrintLevel.all);

        System.Collections.IDictionary resultDic = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(sContent);

        return FlagCtrl.Instance.SetFlagDataFromDic(resultDic);
    }

    /// <summary>
    /// Byte handler for the server site and flag downloads. It stores the raw response under the
    /// helper's path and file name, where the delayed local read looks for it.
    /// </summary>
    private bool SaveDataToFile(byte[] byteData, string sLocalPath, string sFileName)
    {
        return LocalFileMagr.SaveFileToDevice(byteData, sLocalPath, sFileName);
    }

    /// <summary>
    /// Both sources share m_DlRookieReward, so either one succeeding marks it done. Update calls
    /// this again after a timeout or error.
    /// </summary>
    public void DownloadRookieRewardData()
    {
        Debug.Log("DownloadRookieRewardData", Debug.PrintLevel.all);
        StartCoroutine(DownloadData(NetworkConnt.RookieRewardDataWebSite(CloudType.S3), m_DlRookieReward, new DataHandlerDelegate(SetRookieRewardData), null, 0));
        StartCoroutine(DownloadData(NetworkConnt.RookieRewardDataWebSite(CloudType.TS), m_DlRookieReward, new DataHandlerDelegate(SetRookieRewardData), null, 0));

    }

    public void DownloadServerWebSite()
    {
        Debug.Log("DownloadServerWebSite", Debug.PrintLevel.all);

        // Path and name are set before the coroutines start, because sLocalSC_Path reads them
        // right away and DownloadData reads them when a fetch finishes.
        m_DlServerWebSite.m_sLocalPath = LocalFileMagr.SettingFolderPath;
        m_DlServerWebSite.m_sLocalFileName = "website.sc";

        StartCoroutine(DownloadData(NetworkConnt.ServerDataWebSite(CloudType.S3), m_DlServerWebSite, new DataHandlerDelegate(SetServerWebSiteData), new ByteHandlerDelegate(SaveDataToFile), 0));
        StartCoroutine(DownloadData(NetworkConnt.ServerDataWebSite(CloudType.TS), m_DlServerWebSite, new DataHandlerDelegate(SetServerWebSiteData), new ByteHandlerDelegate(SaveDataToFile), 0));

        string sLocalSC_Path = m_DlServerWebSite.sLocalSC_Path;
        // After 10 s, reads the copy saved by an earlier successful download, under its own
        // helper, which Update does not poll. Because of SetServerWebSiteData's early return, this
        // copy only takes effect if neither remote source has set the site by then.
        StartCoroutine(DownloadData(sLocalSC_Path, m_DlLocalServerWebSite, new DataHandlerDelegate(SetServerWebSiteData), null, 10));
    }



    public void DownloadAnnounceData()
    {
        Debug.Log("DownloadAnnounceData", Debug.PrintLevel.all);
        // Announcements have no local copy and no byte handler; both sources report into
        // m_DlAnnounceData.
        StartCoroutine(DownloadData(NetworkConnt.AnnounceDataWebSite(CloudType.S3), m_DlAnnounceData, new DataHandlerDelegate(SetAnnounceData), null, 0));
        StartCoroutine(DownloadData(NetworkConnt.AnnounceDataWebSite(CloudType.TS), m_DlAnnounceData, new DataHandlerDelegate(SetAnnounceData), null, 0));
    }

    public void DownloadFlagData()
    {
        Debug.Log("DownloadFlagData", Debug.PrintLevel.all);

        m_DlFlagData.m_sLocalPath = LocalFileMagr.SettingFolderPath;
        m_DlFlagData.m_sLocalFileName = "flag.sc";

        // Mirrors DownloadServerWebSite for flags saved as flag.sc. SetFlagData has no early
        // return, so each copy that arrives, including the local one 10 s later, is applied again
        // through FlagCtrl.
        StartCoroutine(DownloadData(NetworkConnt.FlagDataWebSite(CloudType.S3), m_DlFlagData, new DataHandlerDelegate(SetFlagData), new ByteHandlerDelegate(SaveDataToFile), 0));
        StartCoroutine(DownloadData(NetworkConnt.FlagDataWebSite(CloudType.TS), m_DlFlagData, new DataHandlerDelegate(SetFlagData), new ByteHandlerDelegate(SaveDataToFile), 0));

        string sLocalSC_Path = m_DlFlagData.sLocalSC_Path;
        StartCoroutine(DownloadData(sLocalSC_Path, m_DlLocalFlagData, new DataHandlerDelegate(SetFlagData), null, 10));
    }


}
