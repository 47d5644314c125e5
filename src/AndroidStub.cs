/*
 * Bridges the Unity game to the hosting Android activity and handles the device Back (Escape) key.
 * On Android, Start looks up the current activity through UnityPlayer and caches device facts such
 * as version, model, locale and network state, then turns on resource patching. The plain getters
 * return those cached values, while the ...ByJava methods query the activity live, and every Java
 * call is skipped when there is no activity object. Billing and user requests only set flags and
 * m_doAction, and the next LateUpdate runs them once in DoJavaAction. LateUpdate also polls Escape
 * and routes it by the current game step, either to close an overlay or to leave the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndroidStub : MonoBehaviour
{
    private const string androidObjAliasName = "AndroidStub";// 與Android端連絡的物件名
    /// <summary>
    /// Delay threshold copied into m_iLimitDelayTime once a billing query has been accepted; see
    /// setNeedQueryBilling.
    /// </summary>
    private const float m_const_iLimitDelayTime = 5.0f;
    public string GameVersion = string.Empty;
    /// <summary>
    /// Set true at the end of Initialize, after all device values are cached; on other platforms it
    /// stays false.
    /// </summary>
    public static bool IsAndroidInitFinished = false;  
    /// <summary>
    /// Static handle to the activity. It stays null off Android or when the lookup returns null,
    /// and every Java call in this class checks it first.
    /// </summary>
    private static AndroidJavaObject javaObj;  
    /// <summary>
    /// Gate for Escape polling. It is cleared as soon as Escape is handled, so a held key does not
    /// fire again on every frame.
    /// </summary>
    private bool m_bKeyPadEnable = true;
    /// <summary>
    /// Starts at 0 (field default), so the first setNeedQueryBilling is checked against 0. It
    /// becomes 5.0 after the first accepted request.
    /// </summary>
    private float m_iLimitDelayTime;  
    private Timer m_DelayQueryTime = new Timer();  

    /// <summary>
    /// Pending-request flags are set by the public request methods and consumed, with their stored
    /// arguments, by DoJavaAction.
    /// </summary>
    private bool m_bNeedCheckIAP;
    private bool m_bIAPSetup;
    /// <summary>
    /// Shared by the IAP check and the user change: a changeUser call made before a pending IAP
    /// check runs replaces the id that checkIAP receives.
    /// </summary>
    private string m_strUserAutoID;
    private string m_strProductList;

    private bool m_IsNeedRemoveOrderId;  
    private string m_strNeedRemoveOrderID;  
    private bool m_IsNeedQueryBilling;  
    private bool m_bIsNeedChangeUser;  

    //----------------------
    //Android-phone function
    //---------------------
    public bool m_bIsWifiConnect = true;
    public string m_strMacAddress = string.Empty;
    public bool m_bInstallToSDCard = false;
    public string m_strCountry = string.Empty;
    public string m_strLanguage = string.Empty;
    public string m_strAndroidVer = string.Empty;
    public string m_strDeviceModel = string.Empty;

    /// <summary>
    /// Set by any request method. LateUpdate clears it and runs DoJavaAction once, however many
    /// requests came in since the last frame.
    /// </summary>
    bool m_doAction = false;
    bool m_bIsNetConnect = false;

    /// <summary>
    /// Assigned in Awake, so other scripts can reach it before Start, but the cached device fields
    /// are only filled once Start has run Initialize. It is cleared on quit.
    /// </summary>
    public static AndroidStub Instance = null;
    public bool IsKeyPadEnable { get { return m_bKeyPadEnable; } }

    void Awake()
    {
        Instance = this;
    }

    void LateUpdate()
    {
        //===============KeyCode.Escape=================
        if (IsAndroidKeyEscapPress())
        {
            Debug.Log("AndroidStub KeyCode Escape");
            // GetKey still reports a held key on the following frames, so polling is turned off
            // first. It resumes only after SetKeyPadEnable(true), for example from the
            // delayOpenKeyPad coroutine.
            SetKeyPadEnable(false);
            AndroidKeyEscapAction();
        }

        // because java need some init time
        if (m_doAction)
        {
            // Cleared before dispatching, so a new request raised meanwhile is picked up on a
            // later frame instead of being dropped.
            m_doAction = false;

            DoJavaAction();
        }
    }

    /// <summary>
    /// Runs the pending requests in a fixed order: IAP check, order removal, billing query, user
    /// change. Each flag is cleared just before its call, so each request runs once per time it was
    /// set.
    /// </summary>
    void DoJavaAction()
    {
        if (m_bNeedCheckIAP)
        {
            m_bNeedCheckIAP = false;
            checkIAP(m_strUserAutoID, m_strProductList);
        }

        if (m_IsNeedRemoveOrderId)
        {
            m_IsNeedRemoveOrderId = false;
            billingToRemoveOrderId(m_strNeedRemoveOrderID);
        }

        if (m_IsNeedQueryBilling)
        {
            m_IsNeedQueryBilling = false;
            queryBilling();
        }

        if (m_bIsNeedChangeUser)
        {
            m_bIsNeedChangeUser = false;
            changeUserFromAndroid();
        }
    }
    
    // Use this for initialization
    void Start()
    {
        Initialize();
        
        Debug.Log("AndroidStub start init");// test for crash
        DontDestroyOnLoad(gameObject);//to avoid Android OnPause delete
    }

    // Update is called once per frame
    void Update()
    {
    }

	void Initialize()
	{
        Debug.Log("Initialize init");// test for crash
        // Off Android nothing is looked up: javaObj stays null, the cached fields keep their
        // defaults and patching is not enabled here.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // The AndroidJavaClass wrapper is disposed by the using block, while the returned
                // activity object is kept in the static field.
                javaObj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            
            if (javaObj != null)
            {
                javaObj.Call("setUnityAlias", androidObjAliasName);
            }

            //Android VERSION_NAME
            GameVersion = getVersionNameByJava();
            //Android-phone function
            m_strDeviceModel = getDeviceModelByJava();
            // Each value is read once here. The plain getters return these snapshots, so wifi and
            // network state are not refreshed later.
            m_bIsWifiConnect = getIsWifiConnectByJava();
            m_strMacAddress = getMacAddressByJava();
            m_bInstallToSDCard = getIsInstallToSDCardByJava();
            m_strCountry = getCountryByJava();
            m_strLanguage = getLanguageByJava();
            m_strAndroidVer = getAndroidVerByJava();
            m_bIsNetConnect = getIsNetConnectByJava();

            StartSession();

            IsAndroidInitFinished = true;

            // Reads m_bInstallToSDCard through getIsInstallToSDCard, so this call must stay after
            // the device queries above.
            SetPatchActive();

            Debug.Log("Initialize init over");// test for crash
        }
    }

    void SetPatchActive()
    {
        Debug.Log("AndroidStub SetPatchActive");
        //Patch on Android
        string strFileUri = "file:///";
        if (getIsInstallToSDCard())
            strFileUri = "file://";

        ResourceManager.FileURI = strFileUri;

        bool connecTest = DeviceInformation.IsWifiConnect();

        MonoSingleton<ResourceManager>.Instance.EnablePatch = true;
    }


    /// <summary>
    /// Queues the one-time IAP setup. An empty id or product list is ignored. Once a check is
    /// pending, or checkIAP has set m_bIAPSetup, later calls do nothing, so the first valid id and
    /// list are the ones used.
    /// </summary>
    public void setNeedCheckIAP(string id, string product_list_str)
    {
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(product_list_str))
            return;

        if (m_bIAPSetup || m_bNeedCheckIAP)
            return;

        //Android IAP set-up
        m_strUserAutoID = id;
        m_strProductList = product_list_str;
        m_bNeedCheckIAP = true;

        m_doAction = true;
    }

    /// <summary>
    /// Queues a user switch with no empty check, so a null or empty id is passed to the Java method
    /// as is. A second call before LateUpdate replaces the id.
    /// </summary>
    public void changeUser(string id)
    {
        m_strUserAutoID = id;
        m_bIsNeedChangeUser = true;

        m_doAction = true;
    }

    void changeUserFromAndroid()
    {
        if (javaObj != null)
        {
            javaObj.Call("changeUser", m_strUserAutoID);
        }
    }

    /// <summary>
    /// Returns [isConnect, isUseWifi] parsed from the activity's JSON. It returns an empty list
    /// when there is no activity or the parse gives null, so callers must check Count before
    /// indexing.
    /// </summary>
    public List<bool> getConnectInfo()
    {
        List<bool> list = new List<bool>();
        string strResult = string.Empty;
        IDictionary conrentDict = null;

        if (javaObj != null)
        {
            strResult = javaObj.Call<string>("getConnectInfo");
            conrentDict = (IDictionary)MiniJSON.Json.Deserialize(strResult);

            if (conrentDict != null)
            {
                // Convert.ToBoolean turns a null value into false.
                list.Add(Convert.ToBoolean(conrentDict["isConnect"]));
                list.Add(Convert.ToBoolean(conrentDict["isUseWifi"]));
            }
        }

        Debug.Log("connect8");
        return list;
    }

    public bool getIsNetConnect()
    {
        return m_bIsNetConnect;
    }

    /// <summary>
    /// Live query used by Initialize to fill m_bIsNetConnect. It yields false when there is no
    /// activity, no parse result or no isConnect value.
    /// </summary>
    public bool getIsNetConnectByJava()
    {
        bool isNetConnect = false;
        string strResult = string.Empty;
        IDictionary conrentDict = null;

        if (javaObj != null)
        {
            strResult = javaObj.Call<string>("getConnectInfo");
            conrentDict = (IDictionary)MiniJSON.Json.Deserialize(strResult);

            if (conrentDict != null && conrentDict["isConnect"] != null)
            {
                isNetConnect = Convert.ToBoolean(conrentDict["isConnect"]);
            }
        }

        Debug.Log("getIsNetConnect:" + (isNetConnect ? "True" : "False"));

        return isNetConnect;
    }

    public bool getIsWifiConnect()
    {
        return m_bIsWifiConnect;
    }

    /// <summary>
    /// Reads the same JSON as getConnectInfo but only the isUseWifi value; any missing piece yields
    /// false.
    /// </summary>
    public bool getIsWifiConnectByJava()
    {
        bool isNetConnect = false;
        string strResult = string.Empty;
        IDictionary conrentDict = null;

        if (javaObj != null)
        {
            strResult = javaObj.Call<string>("getConnectInfo");
            conrentDict = (IDictionary)MiniJSON.Json.Deserialize(strResult);

            if (conrentDict != null && conrentDict["isUseWifi"] != null)
            {
                isNetConnect = Convert.ToBoolean(conrentDict["isUseWifi"]);
            }
        }

        return isNetConnect;
    }

    public string getMacAddress()
    {
        return m_strMacAddress;
    }

    public string getMacAddressByJava()
    {
        string mac_address = string.Empty;

        if (javaObj != null)
        {
            mac_address = javaObj.Call<string>("getMacAddress");
        }

        return mac_address;
    }

    public bool getIsInstallToSDCard()
    {
        return m_bInstallToSDCard;
    }

    /// <summary>
    /// Result is cached in m_bInstallToSDCard and decides the file URI in SetPatchActive.
    /// </summary>
    public bool getIsInstallToSDCardByJava()
    {
        if (javaObj != null)
        {
            return javaObj.Call<bool>("getIsInstallToSDCard");
        }

        return false;
    }


    /// <summary>
    /// Runs from DoJavaAction. Setting m_bIAPSetup here is what makes later setNeedCheckIAP calls
    /// return early.
    /// </summary>
    private void checkIAP(string id, string product_list_str)
    {
        Debug.LogError("Old Pay: checkIAP( " + id + ", " + product_list_str + " )");

        bool isSupportGooglePlayIAP = false;

        Debug.Log("checkIAP1");// test for crash

        isSupportGooglePlayIAP = false;

        Debug.Log("checkIAP2:" + isSupportGooglePlayIAP);

        if (javaObj != null)
        {
            Debug.Log("checkIAP3");// test for crash
        }

        m_bIAPSetup = true;
    }

    public void buyProductFromGooglePlay(string productId)
    {
        Debug.LogError("Old Pay: buyProductFromGooglePlay( " + productId + " )");

        Debug.Log("buy product:" + productId);// test for crash
        if (javaObj != null)
        {
        }
    }

    /// <summary>
    /// Accepts a query only when m_DelayQueryTime.IsAbove passes for the current threshold (0 the
    /// first time, 5.0 afterwards), then queues it; rejected calls only log. What the second
    /// IsAbove argument does is decided by Timer.
    /// </summary>
    public void setNeedQueryBilling()
    {
        Debug.LogError("Old Pay: setNeedQueryBilling()");

        if (m_DelayQueryTime.IsAbove(m_iLimitDelayTime, true))
        {
            m_iLimitDelayTime = m_const_iLimitDelayTime;
            m_IsNeedQueryBilling = true;
            m_doAction = true;
        }
        else
            Debug.Log("QueryBilling Time shortly");
    }

    void queryBilling()
    {
        Debug.LogError("Old Pay: queryBilling()");

        Debug.Log("QueryBilling Now");
        if (javaObj != null)
        {
        }
    }

    /// <summary>
    /// Returns an empty string when there is no activity; otherwise it returns whatever the Java
    /// method returns.
    /// </summary>
    public string getRegIdFromGCM()
    {
        if (javaObj == null)
        {
            return string.Empty;
        }

        return javaObj.Call<string>("getRegIdFromGCM");
    }

    public void notifyVerifyBilling(string jsonStr)
    {
        Debug.LogError("Old Pay: notifyVerifyBilling( " + jsonStr + " )");

        IDictionary conrentDict = null;
        string m_strNeedVerifyItem = string.Empty;

        if (javaObj != null && jsonStr != null)
        {
            conrentDict = (IDictionary)MiniJSON.Json.Deserialize(jsonStr);

            m_strNeedVerifyItem =
                "Success," +
                Convert.ToString(conrentDict["orderId"]) + "," +
                Convert.ToString(conrentDict["productId"]) + "," +
                "1," +
                Convert.ToString(conrentDict["verify"]);
        }
    }

    public void notifyIapSetupSuccess(string str)
    {
    }

    public void notifyBillingFail()
    {
    }

    /// <summary>
    /// Returns the value cached in Initialize, which is empty off Android.
    /// </summary>
    public string getVersionName()
    {
        return GameVersion;
    }

    private string getVersionNameByJava()
    {
        if (javaObj != null)
        {
            return javaObj.Call<string>("getVersionName");
        }

        return string.Empty;
    }

    /// <summary>
    /// Only one order id can be pending, so a second call before the next LateUpdate overwrites the
    /// first. Null or empty ids are dropped.
    /// </summary>
    public void setNeedBillingToRemoveOrderId(string orderId)
    {
        Debug.LogError("Old Pay: setNeedBillingToRemoveOrderId( " + orderId + " )");

        if (string.IsNullOrEmpty(orderId))
            return;

        m_IsNeedRemoveOrderId = true;
        m_strNeedRemoveOrderID = orderId;
        m_doAction = true;
    }

    void billingToRemoveOrderId(string oriderId)
    {
        Debug.LogError("Old Pay: billingToRemoveOrderId( " + oriderId + " )");

        if (javaObj != null)
        {
        }
    }

    /// <summary>
    /// Returns true in every case; the activity check only decides whether an extra log line is
    /// written.
    /// </summary>
    public bool getIsSupportGooglePlayIAP()
    {
        Debug.Log("getIsSupportGooglePlayIAP()");

        if (javaObj != null)
        {
            Debug.Log("javaObj != null");
        }

        return true;
    }

    /// <summary>
    /// Returns [width, height] from the activity's JSON, or an empty list when there is no activity
    /// or the parse gives null.
    /// </summary>
    public List<int> getResolution()
    {
        List<int> list = new List<int>();
        string strResult = string.Empty;
        IDictionary conrentDict = null;

        if (javaObj != null)
        {
            strResult = javaObj.Call<string>("getResolution");
            conrentDict = (IDictionary)MiniJSON.Json.Deserialize(strResult);

            if (conrentDict != null)
            {
                list.Add(Convert.ToInt32(conrentDict["width"]));
                list.Add(Convert.ToInt32(conrentDict["height"]));
            }
        }

        return list;
    }

    /// <summary>
    /// Free space is parsed from the Java string as a decimal UInt64. It is 0 when there is no
    /// activity or the string is empty. A negative text such as "-1" makes Convert.ToUInt64 throw
    /// OverflowException, which is caught, so the result is 0; other conversion errors are not
    /// caught here.
    /// </summary>
    public UInt64 getCanUseStorageSpace()
    {
        UInt64 returnString = 0;
        string strResult = string.Empty;
        try
        {
            if (javaObj != null)
            {
                strResult = javaObj.Call<string>("getCanUseStorageSpace");
                Debug.Log("getCanUseStorageSpace:" + strResult);
                if (!string.IsNullOrEmpty(strResult))
                {
                    returnString = Convert.ToUInt64(strResult);
                }
                else
                {
                    Debug.LogError("Storage Space data error:" + strResult);
                }
            }
        }
        catch (System.OverflowException)
        {
            Debug.LogError(string.Format("Unable to convert '0x{0}' to an unsigned long integer.", strResult));
        }
        return returnString;
    }

    public string getCountry()
    {
        return m_strCountry;
    }

    public string getCountryByJava()
    {
        string returnString = string.Empty;

        if (javaObj != null)
        {
            returnString = javaObj.Call<string>("getCountry");
        }

        return returnString;
    }

    /// <summary>
    /// Falls back to a live query when the cached value is empty, for example before Initialize has
    /// run. That result is not stored.
    /// </summary>
    public string getLanguage()
    {
        if (m_strLanguage == string.Empty)
        {
            return getLanguageByJava();
        }
        return m_strLanguage;
    }

    public string getLanguageByJava()
    {
        string returnString = string.Empty;

        if (javaObj != null)
        {
            returnString = javaObj.Call<string>("getLanguage");
        }

        return returnString;
    }

    public string getAndroidVer()
    {
        return m_strAndroidVer;
    }

    public string getAndroidVerByJava()
    {
        string returnString = string.Empty;

        if (javaObj != null)
        {
            returnString = javaObj.Call<string>("getVersionForOS");
        }

        return returnString;
    }

    //android-phone start
    public string getDeviceModel()
    {
        return m_strDeviceModel;
    }

    public string getDeviceModelByJava()
    {
        string returnString = string.Empty;

        if (javaObj != null)
        {
            returnString = javaObj.Call<string>("getDeviceName");
        }

        return returnString;
    }

    public string getSnID()
    {
        string returnString = string.Empty;

        if (javaObj != null)
        {
            returnString = javaObj.Call<string>("getSNId");
        }

        return returnString;
    }

    public void setSnInit()
    {
        if (javaObj != null)
        {
            javaObj.Call("setSNInit");
        }
    }

    public string getCouponStr()
    {
        string returnString = string.Empty;

        if (javaObj != null)
        {
            returnString = javaObj.Call<string>("getCouponData");
        }

        return returnString;
    }

    public void setCouponStrInit()
    {
        if (javaObj != null)
        {
            javaObj.Call("setCouponDataInit");
        }
    }
    //android-phone end

    public void AndroidKeyEscapAction()
    {
        // An existing Notification object takes priority over everything else. Otherwise the
        // handler is picked by GameManager's current step, and any other step closes the buy-coin
        // bar or opens the exit popup.
        Debug.Log("AndroidKeyEscapAction");
        GameObject goTournamentNotifyPopup = GameObject.Find("Notification");
        if (goTournamentNotifyPopup != null)
        {
            TournamentNotifyPopup ctlTournamentNotifyPopup = goTournamentNotifyPopup.GetComponent<TournamentNotifyPopup>();
            if (ctlTournamentNotifyPopup != null && ctlTournamentNotifyPopup.CanReturn())
            {
                Debug.Log("AndroidKeyEscapAction TournamentNotifyPopup close");
                ctlTournamentNotifyPopup.Close();
            }
            // Returns even when the popup cannot be closed, so Escape does nothing else while a
            // Notification object exists.
            return;
        }
        if (GameManager.Instance.Step == Define.eStep.GAME_MAIN)
        {
            // In the main game step, an active BonusGame takes the Escape instead of the main
            // game.
            if (BonusGame.Instance != null)
            {
                BonusKeypadACT();
            }
            else
            {
                MainGameKeypadACT();
            }
        }
        else if (GameManager.Instance.Step == Define.eStep.GAME_TICKET)
        {
            TicketGameKeypadACT();
        }
        else if (GameManager.Instance.Step == Define.eStep.GAME_LOBBY)
        {
            // Any exception thrown in the lobby branch, such as from a null LobbyHost instance, is
            // swallowed, and Escape then does nothing.
            try
            {
                // No Escape action while the game-room reward is active.
                if (GameManager.Instance.bGameRoomReward == true)
                    return;

                // When the bar app is open and no WatchAndEarnUI exists, Escape closes the
                // buy-coin bar instead of offering to exit.
                if (BarManager.Instance != null && BarManager.Instance.m_OpenBarApp == true && WatchAndEarnUI.Instance == null)
                {
                    if (BarManager.Instance != null)
                        BarManager.Instance.CloseTopBarBuyCoinUI();
                    else
                        LobbyHost.Instance.OpenExitPopup();
                }
                else
                {
                    // An open challenge UI is exited first. While ChallengeResultMainBonus exists,
                    // or a lobby tutorial is running, Escape is ignored. Only otherwise does the
                    // exit popup open.
                    if (ChallengeUI.Instance != null && ChallengeUI.Instance.IsOpen == true)
                    {
                        ChallengeUI.Instance.ExitChallenge();
                    }
                    else if (ChallengeResultMainBonus.Instance != null)
                    {
                    }
                    else
                    {
                        if (LobbyOrder.Instance != null && LobbyOrder.Instance.TutorialRunning == true)
                            return;

                        LobbyHost.Instance.OpenExitPopup();
                    }
                }
            }
            catch { }
        }
        else if (GameManager.Instance.Step == Define.eStep.GAME_TOURNAMENT)
        {
            TournamentLobbyKeypadACT();
        }
        else if (GameManager.Instance.Step == Define.eStep.GAME_TICKET_CENTER)
        {
            TickettLobbyKeypadACT();
        }
        else
        {
            if (BarManager.Instance != null && BarManager.Instance.m_OpenBarApp == true)
                BarManager.Instance.CloseTopBarBuyCoinUI();
            else
                LobbyHost.Instance.OpenExitPopup();
        }
    }

    // AndroidKeyEscapAction detail
    void BonusKeypadACT()
    {

        Debug.Log("AndroidKeyEscapAction BonusGame start");
        // With buy-coin open, Escape closes it. Otherwise it leaves the bonus game for the
        // tournament or the lobby scene, depending on GameData.IsTournament.
        if (GameManager.Instance.bOpenBuyCoin && BarManager.Instance != null)
        {
            if (GetIsBuying())
            {
                Debug.Log("AndroidKeyEscapAction CloseTopBarBuyCoinUI is buying so return");
                return;
            }
            Debug.Log("AndroidKeyEscapAction CloseTopBarBuyCoinUI start");
            BarManager.Instance.CloseTopBarBuyCoinUI();
        }
        else
        {
            // No new scene load is started while a level is already loading.
            if (Application.isLoadingLevel == false)
            {
                if (GameData.Instance.IsTournament)
                    GameManager.Instance.LoadPassSceneToTournament();
                else
                    GameManager.Instance.LoadPassSceneToLobby();
            }
        }

        Debug.Log("AndroidKeyEscapAction BonusGame end");
    }

    // AndroidKeyEscapAction detail
    void MainGameKeypadACT()
    {
        Debug.Log("AndroidKeyEscapAction MainGame start");
        // Unlike the bonus case, this also needs BuyCoinUI to exist with its loading circle
        // hidden. If any condition fails, the else branch leaves the game.
        if (GameManager.Instance.bOpenBuyCoin && BarManager.Instance != null && BuyCoinUI.Instance != null && !BuyCoinUI.Instance.LoadingCircle.activeSelf)
        {
            if (GetIsBuying())
            {
                Debug.Log("AndroidKeyEscapAction CloseTopBarBuyCoinUI is buying so return");
                return;
            }
            Debug.Log("AndroidKeyEscapAction CloseTopBarBuyCoinUI start");
            BarManager.Instance.CloseTopBarBuyCoinUI();
        }
        else
        {
            if (Application.isLoadingLevel == false)
            {
                if (GameData.Instance.IsTournament)
                    GameManager.Instance.LoadPassSceneToTournament();
                else
                    GameManager.Instance.LoadPassSceneToLobby();
            }
        }
        Debug.Log("AndroidKeyEscapAction MainGame end");
    }

    void TournamentLobbyKeypadACT()
    {
        Debug.Log("AndroidKeyEscapAction TournamentLobby start");
        if (TournamentLobbyHost.Instance != null)
        {
            // The social UI is closed first, but not while the tournament lobby is loading. The
            // buy-coin bar is next. Otherwise, or when there is no TournamentLobbyHost, Escape
            // returns to the lobby.
            if (!TournamentLobbyHost.Instance.IsLoading && SocialUIStarter.IsSocialUIOpen())
            {
                Debug.Log("AndroidKeyEscapAction CloseSocialUI start");
                SocialUIStarter.CloseSocialUI();
            }
            else if (GameManager.Instance.bOpenBuyCoin && BarManager.Instance != null && !TournamentLobbyHost.Instance.IsLoading)
            {
                if (GetIsBuying())
                {
                    Debug.Log("AndroidKeyEscapAction CloseTopBarBuyCoinUI is buying so return");
                    return;
                }
                Debug.Log("AndroidKeyEscapAction CloseTopBarBuyCoinUI start");
                BarManager.Instance.CloseTopBarBuyCoinUI();
            }
            else
            {
                GameManager.Instance.LoadPassSceneToLobby();
            }
        }
        else
        {
            GameManager.Instance.LoadPassSceneToLobby();
        }
    }

    void TickettLobbyKeypadACT()
    {
        Debug.Log("AndroidKeyEscapAction TicketCenter start");
        // Same order as the tournament lobby but without the loading checks: social UI, then
        // buy-coin bar, else back to the lobby.
        if (SocialUIStarter.IsSocialUIOpen())
        {
            Debug.Log("AndroidKeyEscapAction CloseSocialUI start");
            SocialUIStarter.CloseSocialUI();
        }
        else if (GameManager.Instance.bOpenBuyCoin && BarManager.Instance != null)
        {
            if (GetIsBuying())
            {
                Debug.Log("AndroidKeyEscapAction CloseTopBarBuyCoinUI is buying so return");
                return;
            }
            Debug.Log("AndroidKeyEscapAction CloseTopBarBuyCoinUI start");
            BarManager.Instance.CloseTopBarBuyCoinUI();
        }
        else
        {
            GameManager.Instance.LoadPassSceneToLobby();
        }
    }

    void TicketGameKeypadACT()
    {
        Debug.Log("AndroidKeyEscapAction MainGame start");
        // Only closes the buy-coin bar. With it closed, Escape does nothing in the ticket game and
        // causes no scene change.
        if (GameManager.Instance.bOpenBuyCoin && BarManager.Instance != null && BuyCoinUI.Instance != null && !BuyCoinUI.Instance.LoadingCircle.activeSelf)
        {
            if (GetIsBuying())
            {
                Debug.Log("AndroidKeyEscapAction CloseTopBarBuyCoinUI is buying so return");
                return;
            }
            Debug.Log("AndroidKeyEscapAction CloseTopBarBuyCoinUI start");
            BarManager.Instance.CloseTopBarBuyCoinUI();
        }
        Debug.Log("AndroidKeyEscapAction MainGame end");
    }

    /// <summary>
    /// Coroutine that waits waitTime seconds and then re-enables Escape polling. It has to be
    /// started with StartCoroutine to run.
    /// </summary>
    IEnumerator delayOpenKeyPad(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SetKeyPadEnable(true);
    }

    public void SetKeyPadEnable(bool bEnable)
    {
        m_bKeyPadEnable = bEnable;
    }

    public bool IsAndroidKeyEscapPress()
    {
        if (m_bKeyPadEnable && Input.GetKey(KeyCode.Escape))
        {
            return true;
        }

        return false;
    }

    bool GetIsBuying()
    {
        bool bIsSendingVerify = false;
        return false || bIsSendingVerify;
    }

    public void OnApplicationPause(bool pause)
    {
        if (javaObj == null)
        {
            return;
        }
    }

    public void OnApplicationQuit()
    {
        // Clears the static reference set in Awake.
        Instance = null;
    }

    public void ReceivedSMSResult(string sResult)
    {
        Debug.Log("ReceivedSMSResult: " + sResult);
    }

    public void EndSession()
    {
    }

    public void StartSession()
    {
    }

    public void sendFlurryEvent(string sEvent)
    {
        if (javaObj != null)
        {
            javaObj.Call("sendflurryEvent", sEvent);
        }
    }

    public void sendFlurryEventWithParamas(string sEvent, string sKey, string sValue)
    {
        if (javaObj != null)
        {
            javaObj.Call("sendflurryEventWithParams", sEvent, sKey, sValue);
        }
    }

    public void setAppsFlyerUserID(string sAutoID)
    {
        if (javaObj != null)
        {
            javaObj.Call("setAppsFlyerUserID", sAutoID);
        }
    }

    public void sendKnockEvent(string tid, string autoID)
    {
        String appKey = "YOUR_KNOCK_APP_ID";
        String devKey = "YOUR_KNOCK_DEV_KEY";

        if (javaObj != null)
        {
            // Arguments reach Java as app key, dev key, autoID and then tid, which is not the C#
            // parameter order.
            javaObj.Call("sendKnockEvent", appKey, devKey, autoID, tid);
        }
    }

    // GCM push notice
    public string[] GetGCMPushDataByJava()
    {
        // Returns null, not an empty array, when there is no activity or no data. Otherwise the
        // fields are split on ';', so "a;b" gives ["a","b"] and "a;" gives ["a",""].
        string[] strDatas = null;
        if (javaObj != null)
        {
            string strData = javaObj.Call<string>("getPushData");
            if (!string.IsNullOrEmpty(strData))
            {
                strDatas = strData.Split(';');
            }
        }
        return strDatas;
    }

    // GCM clear data
    public void CleanGCMPushDataByJava()
    {
        if (javaObj != null)
        {
            javaObj.Call("cleanPushData");
        }
    }

    // GCM mediasource
    public string GetMediaSourceByJava()
    {
        string strMediaSource = string.Empty;
        if (javaObj != null)
        {
            strMediaSource = javaObj.Call<string>("getMediaSource");
        }
        return strMediaSource;
    }
}
