/*
 * Tracks the app's moves between background and foreground and drives periodic work while it runs.
 * Start turns on running in the background, sets the frame rate and begins two repeating LogCtrl
 * uploads. Pausing stops those uploads, saves session data and may schedule a local special-bonus
 * notification. Resuming measures the time away to decide on reconnecting, refreshing user info,
 * consuming promo time and handling pending external rewards. Unless the time away exceeded ten
 * minutes, resuming also restarts the uploads. Update keeps PlayerData's special bonus countdown
 * current while the static start flag is set, and MonoRef exposes the instance once Start has run.
 */
using UnityEngine;
using System;

public class AppActiveStatus : MonoBehaviour
{
    private const float con_fKeepAliveTimeMAX = 60f;

    //!! 跟server要，szType不可為空
    public const string m_strNotificationType = "SpBonus";
    public const string m_strNotificationKey = "Type";

    //-- Application Ative
    DateTime m_dateTimeForCheck = new DateTime();
    /// <summary>
    /// The background, foreground and check times all start at DateTime's default value. The resume
    /// code compares against m_dateTimeForCheck to tell that no pause has been recorded yet.
    /// </summary>
    DateTime m_dateTimeWhenGotoBackground = new DateTime();
    DateTime m_dateTimeWhenGotoForeground = new DateTime();

    // 重連時間差
    TimeSpan m_timeSpanDiffBackAndForce = new TimeSpan();

    Timer m_GameTimeDuration = new Timer();

    /// <summary>
    /// Reset on every resume. GetActiveDuration measures from this value.
    /// </summary>
    DateTime m_dateTimeWhenAppActived = DateTime.UtcNow;
    NetworkConnt m_pNetwork = NetworkConnt.Instance;
    LoginData m_pLoginData = LoginData.Instance;

    //計算 特殊動畫需要的時間
    Timer m_CountTimer = new Timer();
    public static bool st_bResetGameTimeDuation = false;
    public static bool st_bResetCountSpecialBonusTime = false;
    /// <summary>
    /// When true, Update refreshes PlayerData's special bonus seconds each time m_CountTimer passes
    /// one second.
    /// </summary>
    public static bool st_bStartCountSpecialBonusTime = false;
    //
    int m_notificationID = -1;

    //--單機小遊戲，用來判斷 是否重新登入
    private float m_fRecordLoginFBFailTime = 0f;//記錄登入FB時間


    public AppActiveStatus()
    {

    }


    /// <summary>
    /// Starts both log uploads 0.1 s after launch, repeating at intervals LogCtrl supplies, and
    /// records the partner activation event.
    /// </summary>
    void Start()
    {
        Application.runInBackground = true;

        // MonoRef stays null until this line runs.
        _MonoRef = this;

        Application.targetFrameRate = 60;

        InvokeRepeating("SendEventLog", 0.1f, LogCtrl.Instance.GetEventGapTime());
        InvokeRepeating("SendCmdDuration", 0.1f, LogCtrl.Instance.GetDurationGapTime());
        LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.ActivatedApp, string.Empty, 0f);

        m_CountTimer.Reset();
    }

    /// <summary>
    /// InvokeRepeating keeps the interval it was started with. So when LogCtrl.SetEventGapTime
    /// returns true, the repeat is cancelled and restarted with the interval GetEventGapTime now
    /// gives. SendCmdDuration does the same with the duration interval.
    /// </summary>
    void SendEventLog()
    {
        LogCtrl.Instance.PolingSendPlayerEventLog(false);
        if (LogCtrl.Instance.SetEventGapTime())
        {
            CancelInvoke("SendEventLog");
            InvokeRepeating("SendEventLog", 0.1f, LogCtrl.Instance.GetEventGapTime());
        }

        
    }

    void SendCmdDuration()
    {
        LogCtrl.Instance.PolingSendCmdDuration();
        if (LogCtrl.Instance.SetDurationGapTime())
        {
            CancelInvoke("SendCmdDuration");
            InvokeRepeating("SendCmdDuration", 0.1f, LogCtrl.Instance.GetDurationGapTime());
        }
    }


    void FixedUpdate()
    {
   
    }
    void Update()
    {
        
        if (st_bStartCountSpecialBonusTime)
        {
            if (m_CountTimer.IsAbove(1.0f, true))
            {
                if (PlayerData.Instance != null)
                {
                    // Remaining seconds come from subtracting DateTime.Now from m_SpBonusTimeDt,
                    // so that target must be in local time. For example, a target 90.5 s ahead
                    // gives 90.5, while a past target gives 0 rather than a negative value.
                    TimeSpan diffTime = PlayerData.Instance.m_SpBonusTimeDt.Subtract(DateTime.Now);
                    if (diffTime.TotalSeconds > 0)
                    {
                        PlayerData.Instance.m_fSpBonusTime = (float)diffTime.TotalSeconds;                        
                    }
                    else
                    {
                        PlayerData.Instance.m_fSpBonusTime = 0f;
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Called on every resume, so these three login flags are deleted after each trip to the
    /// background.
    /// </summary>
    private void DeleteSessionLocalInfo()
    {
        // 無論是【正常狀況下，沒有Network時的動作】，或是【Network很差跟Server臨時 disconnect】,
        // 都應該把 sso Token,   sso account, 都DeleteLocalFlag
        m_pLoginData.DeleteLocalFlag(m_pLoginData.RecordString[5]);  //==》cleaar up Token
        m_pLoginData.DeleteLocalFlag(m_pLoginData.RecordString[6]);  //==》cleaar up SSO Account
        m_pLoginData.DeleteLocalFlag(m_pLoginData.RecordString[7]);  //==》cleaar up SSO ProviderId

    }

    void OnApplicationFocus(bool bFocus)
    {
        Debug.Log("OnApplicationFocus( " + bFocus + " )");
        GameManager.Instance.m_bIsGameFocus = bFocus;
    }
    void OnApplicationPause(bool bPause)
    {
        Debug.Log("OnApplicationPause( " + bPause + " )");
        double iDuation = 0;
        bool bReconnected = false;

        //Reset 登入FB timer
        m_fRecordLoginFBFailTime = 0;

        // Runs before both the pause and resume branches, so notification handling sees the game
        // state as it was at that moment.
        setLocalNotification(bPause);

        if (bPause == true)
        {
            m_dateTimeWhenGotoBackground = DateTime.UtcNow;
            Debug.Log("OnApplicationPause m_dateTimeWhenGotoBackground: " + m_dateTimeWhenGotoBackground);
            if (m_pNetwork.IsThirdPartyLogining == false)
            {
                if (LogCtrl.Instance.IsSendSessionActiveLog == true)
                    LogCtrl.Instance.SaveEndData();
            }

            // Both uploads stop while paused, and pending error logs are sent now with argument
            // true.
            CancelInvoke("SendCmdDuration");
            CancelInvoke("SendEventLog");
            LogCtrl.Instance.PolingSendErrorLog(true);
        }
        else
        {
            DeleteSessionLocalInfo();

            m_dateTimeWhenGotoForeground = DateTime.UtcNow;
            // If no pause was ever recorded, the background time is DateTime's default and this
            // span is huge. The m_dateTimeForCheck test below keeps that case from triggering the
            // timeout relogin.
            m_timeSpanDiffBackAndForce = m_dateTimeWhenGotoForeground - m_dateTimeWhenGotoBackground;

            m_dateTimeWhenAppActived = DateTime.UtcNow;
            Debug.Log("OnApplicationPause dateTimeWhenGotoForeground: " + m_dateTimeWhenGotoForeground);
            Debug.Log("OnApplicationPause m_dateTimeWhenGotoBackground: " + m_dateTimeWhenGotoBackground);
            Debug.Log("OnApplicationPause dateTimeDiffBackAndFore: " + m_timeSpanDiffBackAndForce);
            iDuation = m_timeSpanDiffBackAndForce.TotalSeconds;
            Debug.Log("OnApplicationPause duation: " + iDuation);

            float GameDuationTime = m_GameTimeDuration.GetTime();
            Debug.Log("GameTimeDuration: " + GameDuationTime);

            if (NetworkForPromo.Instance != null)
            {
                if (NetworkForPromo.Instance.GetReciprocalTime() > 0.0f)
                {
                    // The promo countdown loses the seconds spent away, but only while it is still
                    // positive.
                    NetworkForPromo.Instance.DecReciprocalTime((float)iDuation);
                }
            }

            if (m_dateTimeWhenGotoBackground.Equals(m_dateTimeForCheck) == false)
            {
                // A relogin happens when the time away exceeds ArgsCtrl's timeout. The background
                // time is then reset to now, and bReconnected stops the ten-minute branch from
                // reconnecting again. Example: with a timeout of 300, being away 700 s reconnects
                // here, and the branch below only sets the web flags.
                if (iDuation > ArgsCtrl.Instance.m_iReloginFromBackgroundTimeOut)
                {
                    m_dateTimeWhenGotoBackground = DateTime.UtcNow;
                    bReconnected = true;
                    NetworkForDisconnect.DoReconnt(LoginType.Default);
                }
            }

            // Beyond ten minutes the method returns right after this block. External calls are
            // then not checked, and the repeating log uploads stay cancelled until a later resume.
            if (iDuation > 600.0)
            {
                #region 大於 10分鐘 離線
                if (m_pNetwork.getIsCmdLogin() == true)
                {
                    if (SocialFriend.Instance.getIsSocialLogining() == false)
                    {
                        if ((VIPWindow.Instance == null) || (VIPWindow.Instance != null && VIPWindow.Instance.IsBuying == false))
                        {
                            //大於離開時間
                            {
                                NetworkForPromo.st_bGettedNewsOrBuyCoinStyle = false;

                                LobbyHost.st_bIsShouldWebShow = true;

                                if (bReconnected == false)
                                    NetworkForDisconnect.DoReconnt(LoginType.Default);
                            }
                        }
                    }
                }
                #endregion
                return;
            }
            else if (iDuation > 10.0)
            {
                #region
                // Applies when away between 10 and 600 seconds, with the command login done and no
                // social login in progress. The game timer resets, and in either lobby state the
                // user data is flagged for reload and requested.
                if (m_pNetwork.getIsCmdLogin() == true)
                {
                    if (SocialFriend.Instance.getIsSocialLogining() == false)
                    {
                        m_GameTimeDuration.Reset();
                        //停在 Lby
                        if (GameManager.Instance.Status == GameManager.State.Lobby || GameManager.Instance.Status == GameManager.State.VIPLobby)
                        {
                            m_pLoginData.bNeedReloadUserData = true;

                            NetworkConnt.Instance.sendGetUserInfo();
                        }
                    }
                }
                #endregion
            }

            //--------------------------------
            // 外部呼叫：
            //--------------------------------
            if (GameManager.m_bIsNetworkMode == true)
            {
                // In network mode, external rewards wait until the command login has finished,
                // while offline mode checks them at once. A pending link reward or coupon sends
                // the game to the lobby.
                if (m_pNetwork.getIsCmdLoginEnd() == true)
                {
                    ExternalCall.Instance.Init();
                    if (ExternalCall.Instance.GetLinkRewardExist() == true
                        || ExternalCall.Instance.getCouponExist() == true)
                    {
                        GameManager.Instance.LoadPassSceneToLobby();
                    }
                }
            }
            else
            {
                ExternalCall.Instance.Init();
                if (ExternalCall.Instance.GetLinkRewardExist() == true || ExternalCall.Instance.getCouponExist() == true)
                {
                    GameManager.Instance.LoadPassSceneToLobby();
                }
            }

            // One quick event log upload runs after one second, then both repeating uploads resume
            // after two seconds.
            Invoke("SendEventLogSoon", 1.0f);
            InvokeRepeating("SendCmdDuration", 2.0f, LogCtrl.Instance.GetDurationGapTime());
            InvokeRepeating("SendEventLog", 2.0f, LogCtrl.Instance.GetEventGapTime());

            //Application經過時間
            m_dateTimeWhenAppActived = DateTime.UtcNow;
            // Times are recomputed here. If a relogin reset the background time above, this span
            // comes out near zero.
            m_dateTimeWhenGotoForeground = DateTime.UtcNow;
            m_timeSpanDiffBackAndForce = m_dateTimeWhenGotoForeground - m_dateTimeWhenGotoBackground;
            Debug.Log("OnApplicationPause m_dateTimeWhenGotoForeground: " + m_dateTimeWhenGotoForeground);
            Debug.Log("OnApplicationPause m_timeSpanDiffBackAndFore: " + m_timeSpanDiffBackAndForce);
            iDuation = m_timeSpanDiffBackAndForce.TotalSeconds;
            Debug.Log("OnApplicationPause duation: " + iDuation);
        }
    }

    void SendEventLogSoon()
    {
        LogCtrl.Instance.PolingSendPlayerEventLog(true);
    }

    /// <summary>
    /// Setting last time gone to background to now
    /// </summary>
    public void ResetReloginTimer()
    {
        m_dateTimeWhenGotoBackground = DateTime.UtcNow;
    }

    /// <summary>
    /// On pause, schedules one special-bonus notification when notifications are on and either
    /// bonus time remains or the game is outside both lobby states. The delay is the bonus seconds
    /// truncated to whole seconds; for example, 59.9 becomes 59. m_bIsNeedNotify then blocks
    /// further scheduling until a resume in a lobby state sets it again. On resume it calls
    /// checkForNotifications, and any exception is only logged.
    /// </summary>
    void setLocalNotification(bool bEnable)
    {
        try
        {
            Debug.Log(" App Active set Local Notification -(" + ((bEnable == true) ? "true)" : "false)"));
            if (bEnable == true)
            {
                float fBonusTime = PlayerData.Instance.m_fSpBonusTime;

                if (PlayerData.Instance.m_bIsNotificationOn == true)
                {
                    Debug.Log("fBonusTime = " + fBonusTime + " || GameManager.Instance.Status = " + GameManager.Instance.Status);
                    if (0 < fBonusTime || (GameManager.Instance.Status != GameManager.State.Lobby && GameManager.Instance.Status != GameManager.State.VIPLobby))
                    {
                        string sTitle = MultLang.GetText(Txt.App_Title);
                        string sMsg = MultLang.GetText(Txt.You_Can_Receive_A_Special_Bonus);
                        // checkNotificationExits always returns false, so m_bIsNeedNotify alone
                        // limits repeated scheduling.
                        if (checkNotificationExits(m_strNotificationKey, m_strNotificationType) == false)
                        {
                            if (PlayerData.Instance.m_bIsNeedNotify)
                            {
                                long b = (long)fBonusTime;
                                Debug.Log(" App Active set Local Notification WaitTime(" + b + ")");
                                m_notificationID = EtceteraAndroid.scheduleNotification((long)fBonusTime, sTitle, sMsg, sMsg, string.Empty);
                                PlayerData.Instance.m_bIsNeedNotify = false;
                            }
                        }
                    }
                }
            }
            else//取消通知
            {
                // 防止通知同時来 double bonus
                if (GameManager.Instance.Status == GameManager.State.Lobby || GameManager.Instance.Status == GameManager.State.VIPLobby)
                {
                    PlayerData.Instance.m_bIsNeedNotify = true;
                }

                {
                    Debug.Log("App ActiveStatus checkForNotifications() clean Notification");

                    EtceteraAndroid.checkForNotifications();
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    bool checkNotificationExits(string strKey, string strValue)
    {
        return false;
    }

    void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit()");
    }


    /// <summary>
    /// For the five listed device models, swaps the landscape orientation the device reports.
    /// Device LandscapeRight sets the screen to LandscapeLeft, and the reverse. Other orientations
    /// and models are left alone.
    /// </summary>
    void SetupScreen()
    {
        if (SystemInfo.deviceModel == "Amazon KFSOWI" ||
            SystemInfo.deviceModel == "Amazon KFAPWA" ||
            SystemInfo.deviceModel == "Amazon KFAPWI" ||
            SystemInfo.deviceModel == "Amazon KFTHWA" ||
            SystemInfo.deviceModel == "Amazon KFTHWI")
        {
            if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
            else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
            }
        }
    }

    /// <summary>
    /// Minutes since this component was created or last resumed, whichever is later. For example,
    /// 90 s gives 1.5.
    /// </summary>
    public double GetActiveDuration()
    {
        TimeSpan timeSpanDiffPauseAndCurrent = DateTime.UtcNow - m_dateTimeWhenAppActived;

        Debug.LogWarning("GetActiveDuration:" + timeSpanDiffPauseAndCurrent.TotalMinutes);

        return timeSpanDiffPauseAndCurrent.TotalMinutes;
    }

    private static AppActiveStatus _MonoRef = null;
    public static AppActiveStatus MonoRef { get { return _MonoRef; } }
}
