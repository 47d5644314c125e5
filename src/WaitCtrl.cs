/*
 * Runs one timeout watchdog that survives scene loads: a caller starts a wait of some kind, and if
 * CancelWait is not called before that kind's delay runs out, Unity's Invoke calls ShowErrorMsg.
 * ShowErrorMsg disconnects through NetworkConnt and logs a loading-page timeout event. The delays
 * are static fields with built-in defaults, and InitData can overwrite them from JSON, so every
 * instance shares them and they outlive any instance. The first instance to wake becomes MonoRef,
 * and later ones switch themselves off.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class WaitCtrl : MonoBehaviour
{
    // set public static WaitCtrl singleton
    private static WaitCtrl s_monoRef;
    /// <summary>
    /// Null until the first instance runs Awake, and null again after that instance is destroyed.
    /// </summary>
    public static WaitCtrl MonoRef
    {
        get { return s_monoRef; }
    }

    // time
    private static float s_fWaitTimeNormal = 30.0f;             // 一般等待顯示時間
    private static float s_fWaitTimeDownload = 60.0f;           // 下載超時時間
    private static float s_fWaitTimeUnzip = 60.0f;              // 解壓縮超時時間
    private static float s_fWaitTimeDownloadAndUnzip = 200.0f;    // 下載與解壓縮超時時間
    private static float s_fWaitTimeBuySpecial = 420.0f;        // 購買超時時間
    private static float s_fWaitTimeCreateGame = 60.0f;         // 創建遊戲超時
    private static float s_fWaitTimeLoginThirdParty = 240.0f;   // 3rd veirfy登入超時
    private static float s_fWaitTimeBackground = 600.0f;        // Backgorund 關閉 Socket 超時
    private static float s_fWaitTimeSpecial = 60.0f;        // 特殊類型超時

    /// <summary>
    /// Holds the kind of the most recent wait. StartWait overwrites it and ShowErrorMsg reports it,
    /// so when two waits overlap, the earlier one times out under the later kind.
    /// </summary>
    private CLIENT_PROTECT_TYPE m_TYPE = CLIENT_PROTECT_TYPE.DEFAULT;   // 等待類型

    public static float WaitTimeBuySpecial
    {
        get
        {
            return s_fWaitTimeBuySpecial;
        }
    }

    public static float WaitTimeBackGround
    {
        get
        {
            return s_fWaitTimeBackground;
        }
    }


    // Use this for initialization
	void Awake ()
    {
        // Only the first instance claims the singleton and is kept across scene loads. A later
        // duplicate is switched off and logged, not destroyed.
        if (s_monoRef == null) {
            s_monoRef = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            this.gameObject.SetActive(false);
            Debug.LogError(this.GetType().Name + " Double SingleMono");
        }
	}

    void OnDestroy()
    {
        // This check stops a destroyed duplicate from clearing the reference held by the live
        // instance.
        if (s_monoRef == this)
            s_monoRef = null;
    }

    // set time
    public void InitData(JSON dataJson)
    {
        // A timeout is overwritten only when its key is present, so a missing key keeps the
        // current value, either the default or one set by an earlier call. Invoke uses the values
        // as seconds.
        Dictionary<string, object> dic = dataJson.fields;

        if (dic.ContainsKey("wait_time"))
            s_fWaitTimeNormal = dataJson.ToFloat("wait_time");

        if (dic.ContainsKey("wait_time_download"))
            s_fWaitTimeDownload = dataJson.ToFloat("wait_time_download");

        if (dic.ContainsKey("wait_time_unzip"))
            s_fWaitTimeUnzip = dataJson.ToFloat("wait_time_unzip");

        if (dic.ContainsKey("wait_time_download_and_unzip"))
            s_fWaitTimeDownloadAndUnzip = dataJson.ToFloat("wait_time_download_and_unzip");

        if (dic.ContainsKey("wait_time_buy_special"))
            s_fWaitTimeBuySpecial = dataJson.ToFloat("wait_time_buy_special");

        if (dic.ContainsKey("wait_time_create_game"))
            s_fWaitTimeCreateGame = dataJson.ToFloat("wait_time_create_game");

        if (dic.ContainsKey("wait_time_login_thirdparty"))
            s_fWaitTimeLoginThirdParty = dataJson.ToFloat("wait_time_login_thirdparty");

        if (dic.ContainsKey("wait_time_background"))
            s_fWaitTimeBackground = dataJson.ToFloat("wait_time_background");

        if (dic.ContainsKey("wait_time_special"))
            s_fWaitTimeSpecial = dataJson.ToFloat("wait_time_special");

        Debug.Log(
            "s_fWaitTimeNormal: " + s_fWaitTimeNormal +
            "\ns_fWaitTimeDownload: " + s_fWaitTimeDownload +
            "\ns_fWaitTimeUnzip: " + s_fWaitTimeUnzip +
            "\ns_fWaitTimeDownloadAndUnzip: " + s_fWaitTimeDownloadAndUnzip +
            "\ns_fWaitTimeBuySpecial: " + s_fWaitTimeBuySpecial +
            "\ns_fWaitTimeCreateGame: " + s_fWaitTimeCreateGame +
            "\ns_fWaitTimeLoginThirdParty: " + s_fWaitTimeLoginThirdParty +
            "\ns_fWaitTimeBackground: " + s_fWaitTimeBackground +
            "\ns_fWaitTimeSpecial" + s_fWaitTimeSpecial,
            Debug.PrintLevel.all
        );
    }

    /// <summary>
    /// 開始等待計時
    /// </summary>
    public void StartWait(CLIENT_PROTECT_TYPE vType = CLIENT_PROTECT_TYPE.WAIT_NORMAL)
    {
        m_TYPE = vType;
        // Each listed kind picks its own delay. Any other kind, including DEFAULT and WAIT_NORMAL,
        // falls through to the normal delay, which is 30 seconds unless InitData changed it.
        switch (vType)
        {
            case CLIENT_PROTECT_TYPE.WAIT_DOWNLOAD:                 // 下載檔案
                StartWait(s_fWaitTimeDownload);
                break;
            case CLIENT_PROTECT_TYPE.WAIT_UNZIP:                    // 解壓縮檔案
                StartWait(s_fWaitTimeUnzip);
                break;
            case CLIENT_PROTECT_TYPE.WAIT_DOWNLOAD_AND_UNZIP:       // 下載+解壓縮
                StartWait(s_fWaitTimeDownloadAndUnzip);
                break;
            case CLIENT_PROTECT_TYPE.WAIT_BUY_SPECIAL:              // 購買(TIMEOUT)
                StartWait(s_fWaitTimeBuySpecial);
                break;
            case CLIENT_PROTECT_TYPE.WAIT_CREATE_GAME:              // 創建遊戲(TIMEOUT)
                StartWait(s_fWaitTimeCreateGame);
                break;
            case CLIENT_PROTECT_TYPE.WAIT_LOGIN_THIRDPARTY:         // login src_game pms_server(3rd verify)
                StartWait(s_fWaitTimeLoginThirdParty);
                break;
            case CLIENT_PROTECT_TYPE.WAIT_BACKGROUND:               // Background Kill App
                StartWait(s_fWaitTimeBackground);
                break;
            case CLIENT_PROTECT_TYPE.WAIT_TIME_SPECIAL:
                StartWait(s_fWaitTimeSpecial);
                break;
            default:
                StartWait(s_fWaitTimeNormal);
                break;
        }

    }

    void StartWait(float fWaitTime)
    {
        // Invoke does not replace a call that is already pending, so two StartWait calls with no
        // CancelWait between them leave two ShowErrorMsg calls scheduled.
        Invoke("ShowErrorMsg", fWaitTime);
    }

    /// <summary>
    /// 取消等待計時
    /// </summary>
    public void CancelWait()
    {
        // Removes every pending ShowErrorMsg call on this component, whichever StartWait scheduled
        // it.
        CancelInvoke("ShowErrorMsg");
    }

    /// <summary>
    /// 連線超時顯示錯誤
    /// </summary>
    public void ShowErrorMsg()
    {
        // The wait kind is sent as an integer code together with ErrorType.CleintProtect, and the
        // event log records it by name.
        NetworkConnt.Instance.SetDisconnect(
                    ErrorType.CleintProtect, (int)m_TYPE, string.Empty, string.Empty, string.Empty, true);
        LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.LOADING_PAGE_TIMEOUT, m_TYPE.ToString(), string.Empty);
    }
}
