/*
 * Holds the startup announcement and configuration from the server as a single shared instance.
 * SetAnnounceDataFromDic is the entry point. It reads the announcement dictionary into a status,
 * localized normal and maintenance messages, per-store version thresholds, links and feature
 * flags. It then hands the parsed JSON to NetworkConnt, ArgsCtrl, TacoCtrl, WaitCtrl and the patch
 * file service. After one call has run, IsReceived makes later calls return at once unless that
 * flag is cleared through its setter. Callers then read the fields and the update checks, or the
 * two website properties, which fill stored link templates with a language code and a platform
 * store tag.
 */
using UnityEngine;
using System.Collections;

public class AnnounceCtrl
{
    /// <summary>
    /// Created by the static initializer. Because the constructor is private, this is the only
    /// instance, and it is reached through Instance.
    /// </summary>
    private static readonly AnnounceCtrl instance = new AnnounceCtrl();

    /// <summary>
    /// Static, so the default link in Init is applied at most once per process run.
    /// </summary>
    private static bool st_bIsInit = false;
    public static AnnounceCtrl Instance
    {
        get
        {
            return instance;
        }
    }
    AnnounceCtrl() {}
    ~AnnounceCtrl(){}

    /// <summary>
    /// Keeps its default value when the server omits status.
    /// </summary>
    public AnnounceStatus m_Status;

    public AnnounceMsg m_NormalMsg = new AnnounceMsg();
    public AnnounceMsg m_MaintainMsg = new AnnounceMsg();
    /// <summary>
    /// SetAnnounceDataFromDic assigns only ShouldUpdate or CouldUpdate here. When neither version
    /// test passes, the field keeps its previous value.
    /// </summary>
    public UpdateAppType m_UpdateStatus;

    public string m_sSuggestVersion = string.Empty;
    public string m_sMiniVersion = string.Empty;
    public string m_sDownloadLink = string.Empty;
	public string m_sAPKDownloadLink = string.Empty;
    public string m_sDelAstBundInfoLink = string.Empty;
    /// <summary>
    /// Template read from news_website_link. NewsWebSite passes it to string.Format with a language
    /// code as argument 0 and a store tag as argument 1. It stays empty unless IsEnableVersion
    /// approves the current build.
    /// </summary>
    private string m_sNewsWebSite = string.Empty;
    private string m_sRankingWebSite = string.Empty;
    public string m_sAPNSServerSite = string.Empty;
    public string m_sCouponWebSite = string.Empty;

    /// <summary>
    /// Guards against parsing twice. It is set at the end of every SetAnnounceDataFromDic run,
    /// including the null-dictionary and exception paths.
    /// </summary>
    private bool m_bReceived = false;
    public bool m_bIsTwitterEnable = false;
    public bool m_bIsDecoBtnEnable = false;
    public bool m_bIsWeekBtnEnable = false;

    public string NewsWebSite
    {
        get
        {
            string lang = "en";
            // Maps the UI language to the code given to the template. Traditional Chinese,
            // simplified Chinese, Spanish and Japanese have their own codes, and every other
            // language uses en.
            switch (MultLang.GetUsingLangType())
            {
                case MultLang.LangType.zh_Hant:
                    lang = "zh_Hant";
                    break;

                case MultLang.LangType.zh_Hans:
                    lang = "zh_Hans";
                    break;

                case MultLang.LangType.es:
                    lang = "es";
                    break;

                case MultLang.LangType.ja:
                    lang = "ja";
                    break;

                default:
                    lang = "en";
                    break;
            }
            string store = string.Empty;
            // Android gives googlePlay and the iPhone player gives appStore. Every other runtime,
            // including the editor, gives fb.
            if(Application.platform == RuntimePlatform.Android)
            {
                store = "googlePlay";
            }
            else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                store = "appStore";
            }
            else//PC
            {
                store = "fb";
            }
            // Example: Japanese on Android formats the template with ja and googlePlay. An empty
            // template yields an empty string.
            return string.Format(m_sNewsWebSite, lang, store);
        }
    }

    public string RankingWebSite
    {
        get
        {
            string lang = "en";
            // Unlike NewsWebSite, only the two Chinese variants get their own code here. Spanish
            // and Japanese fall back to en like every other language.
            switch (MultLang.GetUsingLangType())
            {
                case MultLang.LangType.zh_Hant:
                    lang = "zh_Hant";
                    break;

                case MultLang.LangType.zh_Hans:
                    lang = "zh_Hans";
                    break;

                case MultLang.LangType.es:
                    lang = "en";
                    break;

                case MultLang.LangType.ja:
                    lang = "en";
                    break;

                default:
                    lang = "en";
                    break;
            }
            string store = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                store = "googlePlay";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                store = "appStore";
            }
            else//PC
            {
                store = "fb";
            }
            // Uses the same store tags as NewsWebSite. The template comes from
            // ranking_website_link and stays empty if the server omitted it.
            return string.Format(m_sRankingWebSite, lang, store);
        }
    }

    public bool IsReceived
    {
        get{return m_bReceived;}
        set{m_bReceived = value;}
    }

    /// <summary>
    /// Sets the default asset bundle info link once per run, and a server value for
    /// del_assetbundle_info_link later overwrites it. If Init is first called after parsing, it
    /// replaces the server value with the default, so it must run before SetAnnounceDataFromDic.
    /// </summary>
    public void Init()
    {
        if(st_bIsInit == false)
        {
            st_bIsInit = true;

            m_sDelAstBundInfoLink = "https://info.example/assetbundle-info";
        }
    }

    /// <summary>
    /// Returns false only when resultDic is null. A dictionary that lacks keys, or that throws
    /// partway through, still returns true. Each section is optional: a missing key is logged or
    /// skipped, and its field keeps its earlier value. If jsonData is null, the first access to
    /// jsonData.fields throws and the catch skips every later setting.
    /// </summary>
    public bool SetAnnounceDataFromDic(System.Collections.IDictionary resultDic, JSON jsonData)
    {
        // Already parsed, so it reports success without touching any field.
        if(IsReceived == true)
            return true;

        if(resultDic == null)
        {
            // Still marked as received, so a later call with real data is ignored unless
            // IsReceived is reset.
            IsReceived = true;
            return false;
        }
        // Any exception aborts the remaining steps. Fields set before the failing step keep their
        // new values, and the rest keep their old ones.
        try
        {
            //--------------------------------
            //  status
            //--------------------------------
            if(resultDic.Contains("status"))
            {
                int iStatus = System.Convert.ToInt32(resultDic["status"]);
                // Out-of-range values collapse to 3. Status 1 stays 1, while 7 or -1 both become
                // 3.
                m_Status = (AnnounceStatus)((0 <= iStatus && iStatus < 3) ? iStatus : 3);
                Debug.Log("AnnounceCtrl.Instance.m_Status: " + Instance.m_Status);
            }
            else
            {
                Debug.LogError("!resultDic.Contains(\"status\")");
            }

            //--------------------------------
            //  normal_msg, maintain_msg
            //--------------------------------
            SetAnnounceMsg(resultDic, "normal_msg", m_NormalMsg);
            // Both messages are filled the same way. A missing key or language leaves that
            // message's previous text in place.
            SetAnnounceMsg(resultDic, "maintain_msg", m_MaintainMsg);

            //--------------------------------
            //  version_info
            //--------------------------------
            if(resultDic.Contains("update_info"))
            {
                System.Collections.IDictionary updateDic = (System.Collections.IDictionary)resultDic["update_info"];
                
                // The store can be matched two ways: by the name of the Store enum value, or by
                // the numeric store type used as an index into storeArray.
                Store storeEnum = NetworkConnt.Instance.GetStoreEnumType();
                int iStore = NetworkConnt.Instance.GetStoreType();
                string[] storeArray = { "app_store", "google_play", "facebook",};
                string sStoreNum = storeEnum.ToString();
                Debug.Log(sStoreNum);
                // Proceeds when the index fits storeArray or the enum name is a key. With three
                // entries, iStore values 0 to 2 qualify.
                if(updateDic != null &&
                   (iStore < storeArray.Length || updateDic.Contains(sStoreNum)))
                {
                    string sStoreName = string.Empty;
                    // The enum name wins when it is present. Otherwise the index picks a fixed
                    // key; for example, iStore 1 selects google_play.
                    if (updateDic.Contains(sStoreNum))
                    {
                        sStoreName = sStoreNum;
                        Debug.Log("sStoreName: " + sStoreName);
                    }
                    else
                    {
                        sStoreName = storeArray[iStore];
                    }

                    if (updateDic.Contains(sStoreName))
                    {
                        System.Collections.IDictionary updateStoreDic = (System.Collections.IDictionary)updateDic[sStoreName];
                        if (updateStoreDic != null)
                        {
                            m_sSuggestVersion = updateStoreDic.Contains("suggest") ? System.Convert.ToString(updateStoreDic["suggest"]) : string.Empty;
                            m_sMiniVersion = updateStoreDic.Contains("miniRequest") ? System.Convert.ToString(updateStoreDic["miniRequest"]) : string.Empty;
                            Debug.Log("sStoreName: " + sStoreName + ", sSuggestVersion: " + m_sSuggestVersion + ", sMiniVersion: " + m_sMiniVersion);
                            string sGameVer = DeviceInformation.GameRealVersion();
                            // The minimum version is tested first, so a build below both
                            // thresholds becomes ShouldUpdate rather than CouldUpdate. A status is
                            // set when BaseFunc.CompareVersion of the game version against the
                            // threshold is negative. An empty threshold skips its test.
                            if (string.IsNullOrEmpty(m_sMiniVersion) == false && BaseFunc.CompareVersion(sGameVer, m_sMiniVersion) < 0)
                            {
                                m_UpdateStatus = UpdateAppType.ShouldUpdate;
                            }
                            else if (string.IsNullOrEmpty(m_sSuggestVersion) == false && BaseFunc.CompareVersion(sGameVer, m_sSuggestVersion) < 0)
                            {
                                m_UpdateStatus = UpdateAppType.CouldUpdate;
                            }
                            Debug.Log("m_UpdateStatus: " + m_UpdateStatus);
                        }
                        else
                        {
                            Debug.LogError("Error updateStoreDic == null");
                        }
                    }
                    else
                    {
                        Debug.LogError("Error !updateDic.Contains(" + sStoreName + ")");
                    }
                }
                else
                {
                    Debug.LogError("Error iStore: " + iStore);
                }
            }
            else
            {
                Debug.LogError("!resultDic.Contains(\"update_info\")");
            }

            //--------------------------------
            // sDownloadLink
            //--------------------------------
            if(resultDic.Contains("download_link"))
            {
                m_sDownloadLink = System.Convert.ToString(resultDic["download_link"]);
                // The same link is also given to NetworkConnt as its install URL.
                NetworkConnt.Instance.SetInstallURL(m_sDownloadLink);
                Debug.Log("sDownloadLink: " + m_sDownloadLink);
            }
            else
            {
                Debug.LogError("!resultDic.Contains(\"download_link\")");
            }

            //--------------------------------
            // m_sDelAstBundInfoLink
            //--------------------------------
            if(resultDic.Contains("del_assetbundle_info_link"))
            {
                m_sDelAstBundInfoLink = System.Convert.ToString(resultDic["del_assetbundle_info_link"]);
                Debug.Log("m_sDelAstBundInfoLink: " + m_sDelAstBundInfoLink);
            }
            else
            {
                Debug.LogError("!resultDic.Contains(\"del_assetbundle_info_link\")");
            }

            //--------------------------------
            // m_sNewsWebSite
            //--------------------------------
            if(IsEnableVersion(resultDic, "news_website_link_enable_version"))
            {
                // Taken only when IsEnableVersion approves the current build for this store.
                // Otherwise m_sNewsWebSite keeps its value, which is empty by default, and
                // NewsWebSite returns an empty string.
                m_sNewsWebSite = System.Convert.ToString(resultDic["news_website_link"]);
                Debug.Log("m_sNewsWebSite: " + m_sNewsWebSite);
            }

            //--------------------------------
            // m_sCouponWebSite
            //--------------------------------
            if(resultDic.Contains("coupon_website_link"))
            {
                m_sCouponWebSite = System.Convert.ToString(resultDic["coupon_website_link"]);
                Debug.Log("m_sCouponWebSite: " + m_sCouponWebSite);
            }

            //--------------------------------
            // m_sRankingWebSite
            //--------------------------------
            if(resultDic.Contains("ranking_website_link"))
            {
                m_sRankingWebSite = System.Convert.ToString(resultDic["ranking_website_link"]);
                Debug.Log("m_sRankingWebSite: " + m_sRankingWebSite);
            }

            //--------------------------------
            // m_bIsTwitterEnable
            //--------------------------------
            if(resultDic.Contains("twitter_enable"))
            {
                // Convert.ToBoolean accepts a bool or the strings True and False. Any other string
                // throws, which ends parsing through the catch.
                m_bIsTwitterEnable = System.Convert.ToBoolean(resultDic["twitter_enable"]);
                Debug.Log("m_bIsTwitterEnable: " + m_bIsTwitterEnable);
            }

            //--------------------------------
            // IOS 推送NOTIFY Server
            //--------------------------------
            if(resultDic.Contains("apns_server"))
            {
                m_sAPNSServerSite = System.Convert.ToString(resultDic["apns_server"]);
                Debug.Log("m_sAPNSServerSite: " + m_sAPNSServerSite);
            }

            //--------------------------------
            // m_bIsDecoBtnEnable
            //--------------------------------
            m_bIsDecoBtnEnable = IsEnableVersion(resultDic, "deco_btn_enable_version");
            // m_bIsDecoBtnEnable is assigned on every run from IsEnableVersion. A missing or
            // non-approving deco_btn_enable_version therefore sets it to false instead of keeping
            // an earlier value.
            Debug.Log("m_bIsDecoBtnEnable: " + m_bIsDecoBtnEnable);

            //--------------------------------
            // m_bIsWeekBtnEnable
            //--------------------------------
            if(resultDic.Contains("week_btn_enable"))
            {
                m_bIsWeekBtnEnable = System.Convert.ToBoolean(resultDic["week_btn_enable"]);
                Debug.Log("m_bIsWeekBtnEnable: " + m_bIsWeekBtnEnable);
            }

            // Both controllers receive the whole JSON first. The keyed assignments that follow
            // then overwrite the matching ArgsCtrl and TacoCtrl fields whenever a key is present.
            NetworkConnt.Instance.InitConfigData(jsonData);
            ArgsCtrl.Instance.InitConfigData(jsonData);

            #region Taco Args

            //Taco 低倍率等待時間
            if (jsonData.fields.ContainsKey("taco_bet_below_during"))
            {
                // Each JSON setting follows the same pattern: the field changes only when its key
                // exists, so absent keys leave the controller's current value alone.
                TacoCtrl.Instance.m_fTacoBelowWaitTime = jsonData.ToFloat("taco_bet_below_during");
            }

            //Taco 高倍率等待時間
            if (jsonData.fields.ContainsKey("taco_bet_multiple_during"))
            {
                TacoCtrl.Instance.m_fTacoBetMultipleWaitTime = jsonData.ToFloat("taco_bet_multiple_during");
            }

            //Taco 倍率
            if (jsonData.fields.ContainsKey("taco_bet_multiple"))
            {
                TacoCtrl.Instance.m_fTacoMultiple = jsonData.ToFloat("taco_bet_multiple");
            }

            #endregion //Taco Args

            #region MainGame Args

            // 進入特殊小遊戲前，等候秒數。
            if (jsonData.fields.ContainsKey("maingame_special_wait"))
            {
                ArgsCtrl.Instance.m_fEnterSpecialGameWaitTime = jsonData.ToFloat("maingame_special_wait");
            }

            // 中獎命中 special game 時，是否關閉 autoSpin。 ex true: 關閉 , false: 不關閉。
            if (jsonData.fields.ContainsKey("maingame_stop_autospin"))
            {
                ArgsCtrl.Instance.m_bIsStopAutoPlay = jsonData.ToBoolean("maingame_stop_autospin");
            }

            // 每局中獎後，ShareAward 面板，部分秒數等待可隱藏。
            if (jsonData.fields.ContainsKey("maingame_share_award_wait"))
            {
                ArgsCtrl.Instance.m_fWaitForHideShareBoardTime = jsonData.ToFloat("maingame_share_award_wait");
            }

            #endregion //MainGame Args

            #region Server Args

            // network time out
            if (jsonData.fields.ContainsKey("network_error_hint_timeout"))
            {
                ArgsCtrl.Instance.m_fNetworkErrorHintTimeout = jsonData.ToFloat("network_error_hint_timeout");
            }

            #endregion // Server Args

            #region Sale Args

            // Login Sale
            if (jsonData.fields.ContainsKey("login_fb_reward"))
            {
                ArgsCtrl.Instance.m_dFBReward = jsonData.ToDouble("login_fb_reward");
            }

            // Normal Sale
            if (jsonData.fields.ContainsKey("normal_call_buyui_show_resale"))
            {
                // true: 購買完，詢問重連遊戲面板。
                // false: 購買完，提示購買成功不詢問。

                ArgsCtrl.Instance.m_bIsShowResale_normal = jsonData.ToBoolean("normal_call_buyui_show_resale");
            }

            // Taco H Sale
            if (jsonData.fields.ContainsKey("taco_call_buyui_show_resale"))
            {
                // true: 購買完，詢問重連遊戲面板。
                // false: 購買完，提示購買成功不詢問。

                ArgsCtrl.Instance.m_bIsShowResale_taco = jsonData.ToBoolean("taco_call_buyui_show_resale");
            }

            #endregion //Sale Args

            #region Lobby Args

            // FlashSale 關閉按鈕 延遲時間
            if (jsonData.fields.ContainsKey("flash_sale_close_btn_show_delay"))
            {
                ArgsCtrl.Instance.m_fFlashSaleCloseBtnShowDelay = jsonData.ToFloat("flash_sale_close_btn_show_delay");
            }

            if (jsonData.fields.ContainsKey("ranking_activity_tab_show"))
            {
                // true: show ui
                // false: hide ui

                ArgsCtrl.Instance.m_bRankingActivityTabShow = jsonData.ToBoolean("ranking_activity_tab_show");
            }

            #endregion //Lobby Args

            #region All Args

            // GrandJackport 跳過時間
            if (jsonData.fields.ContainsKey("grand_jackpot_skip_time"))
            {
                ArgsCtrl.Instance.m_fGrandJackportSkipTime = jsonData.ToFloat("grand_jackpot_skip_time");
            }

            // AssetBundle 下載 RAM 門檻
            if (jsonData.fields.ContainsKey("download_asset_ram_gate"))
            {
                ArgsCtrl.Instance.m_iDownloadAssetRamGate = jsonData.ToInt("download_asset_ram_gate");
            }

            if (jsonData.fields.ContainsKey("game_level_up_sale_in_giftbox"))
            {
                // true: 禮物盒對話窗有 level up 商品。 
                // false: 禮物盒對話窗 沒有 level up 商品。

                ArgsCtrl.Instance.m_bIsGameLvUpSaleInGiftbox = jsonData.ToBoolean("game_level_up_sale_in_giftbox");
            }

            // 轉輪最大倍率
            if (jsonData.fields.ContainsKey("Rotary_Wheel_highest_multiple"))
            {
                ArgsCtrl.Instance.m_iRotaryWheelHighestBet = jsonData.ToInt("Rotary_Wheel_highest_multiple");
            }

            // FB Login 更新逾時
            if (jsonData.fields.ContainsKey("patch_time_out"))
            {
                ArgsCtrl.Instance.m_fPatchTimeOut = jsonData.ToFloat("patch_time_out");
            }

            // reconnect when back to foreground after after n sec
            if (jsonData.fields.ContainsKey("relogin_from_background_timeout"))
            {
                ArgsCtrl.Instance.m_iReloginFromBackgroundTimeOut = jsonData.ToInt("relogin_from_background_timeout");
            }

            if (jsonData.fields.ContainsKey("PatchUrl_S3"))
            {
                ArgsCtrl.Instance.m_sPatchUrl_S3 = jsonData.ToString("PatchUrl_S3");
            }

            // Both patch URLs have to be settled before the patch file service is initialised
            // right after them with each URL plus /filelist.json. If either key is absent, the
            // value ArgsCtrl already holds is used.
            if (jsonData.fields.ContainsKey("PatchUrl_TS"))
            {
                ArgsCtrl.Instance.m_sPatchUrl_TS = jsonData.ToString("PatchUrl_TS");
            }

            // The content file list (versions of downloadable content) sits beside the patches.
            MonoSingleton<PatchFileService>.Instance.Init(DeviceInformation.GameRealVersion(), ArgsCtrl.Instance.m_sPatchUrl_S3 + "/filelist.json", ArgsCtrl.Instance.m_sPatchUrl_TS + "/filelist.json", null);

            if (jsonData.fields.ContainsKey("rushSale_first_gate"))
            {
                ArgsCtrl.Instance.m_iRushSale_first_gate = jsonData.ToInt("rushSale_first_gate");
            }

            if (jsonData.fields.ContainsKey("rushSale_last_gate"))
            {
                ArgsCtrl.Instance.m_iRushSale_last_gate = jsonData.ToInt("rushSale_last_gate");
            }

            if (jsonData.fields.ContainsKey("rushSale_NoBuyNotify_timeout"))
            {
                ArgsCtrl.Instance.m_fRushSale_NoBuy_Timeout = jsonData.ToFloat("rushSale_NoBuyNotify_timeout");
            }

            // When WaitCtrl.MonoRef is null, its configuration is skipped for this run, and this
            // method will not apply it later because parsing happens once.
            if(WaitCtrl.MonoRef != null)
            {
                WaitCtrl.MonoRef.InitData(jsonData);
            }

            #endregion // All Args
        }
        catch (System.Exception e)
        {
            // Only logged. Execution continues on to mark the data as received and return true.
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
        IsReceived = true;
        return true;
    }

    // 取得指定 enable version 的可用性
    public bool IsEnableVersion(System.Collections.IDictionary resultDic, string sEnableVersionKey)
    {
        // resultDic[sEnableVersionKey] is read as a dictionary keyed by Store enum names, each
        // holding a version string. Returns true only when the current store's entry is non-empty
        // and BaseFunc.CompareVersion of the game version against it is zero or negative. A
        // missing key, a missing store or an empty version all give false.
        if(resultDic.Contains(sEnableVersionKey))
        {
            System.Collections.IDictionary enableVersionDic = (System.Collections.IDictionary)resultDic[sEnableVersionKey];
            Store eStore = NetworkConnt.Instance.GetStoreEnumType();
            string sStoreName = eStore.ToString();
            if(enableVersionDic != null && enableVersionDic.Contains(sStoreName))
            {
                string sSuggVer = enableVersionDic.Contains(sStoreName) ? System.Convert.ToString(enableVersionDic[sStoreName]) : string.Empty;
                Debug.Log(sEnableVersionKey + "-" + sStoreName + ": " + sSuggVer);
                string sGameVer = DeviceInformation.GameRealVersion();
                // A zero comparison result also enables the feature, unlike the strictly negative
                // test used for the update status.
                if(string.IsNullOrEmpty(sSuggVer) == false && BaseFunc.CompareVersion(sGameVer, sSuggVer) <= 0)
                {
                    return true;
                }
            }
            else
            {
                Debug.LogError("Error sStoreName: " + sStoreName.ToString());
            }
        }
        else
        {
            Debug.LogError("!resultDic.Contains(\"" + sEnableVersionKey + "\")");
        }
        return false;
    }

    /// <summary>
    /// Requires m_sMiniVersion to be set. With no minimum version it returns false even if
    /// m_UpdateStatus is ShouldUpdate.
    /// </summary>
    public bool IsShouldUpdate()
    {
        if(string.IsNullOrEmpty(m_sMiniVersion))
        {
            Debug.LogError("string.IsNullOrEmpty(m_sMiniVersion)");
            return false;
        }
        bool isShould = m_UpdateStatus == UpdateAppType.ShouldUpdate;

        return isShould;
    }

    /// <summary>
    /// Same pattern for the suggested version. An empty m_sSuggestVersion gives false whatever
    /// m_UpdateStatus holds.
    /// </summary>
    public bool IsCouldUpdate()
    {
        if(string.IsNullOrEmpty(m_sSuggestVersion))
        {
            Debug.LogError("string.IsNullOrEmpty(m_sSuggestVersion)");
            return false;
        }
        bool isCould = m_UpdateStatus == UpdateAppType.CouldUpdate;

        return isCould;
    }

    /// <summary>
    /// Fills msg in place from resultDic[sKey], a dictionary keyed by language code whose values
    /// hold title, content and btn_text. The device language is lowered and tried first, then en.
    /// For example, en-US becomes en-us, and if the server has no en-us entry the en entry is used.
    /// Missing text keys become empty strings, and if en is also absent, msg is left unchanged.
    /// </summary>
    private void SetAnnounceMsg(System.Collections.IDictionary resultDic, string sKey, AnnounceMsg msg)
    {
        if(resultDic.Contains(sKey))
        {
            System.Collections.IDictionary msgDic = (System.Collections.IDictionary)resultDic[sKey];
            string sLang = DeviceInformation.Languages(true);
            System.Collections.IDictionary langDic = null;

            sLang = sLang.ToLower();			// Android 傳回的 en-US 需 lowwer 轉換。

            Debug.Log("1 sLang" + sLang);
            sLang = msgDic.Contains(sLang) ? sLang : "en";
            Debug.Log("2 sLang" + sLang);
                        
            if(msgDic.Contains(sLang))
            {
                langDic = (System.Collections.IDictionary)msgDic[sLang];
                msg.sTopic = langDic.Contains("title") ? System.Convert.ToString(langDic["title"]) : string.Empty;
                msg.sContent = langDic.Contains("content") ? System.Convert.ToString(langDic["content"]) : string.Empty;
				msg.sBtnText = langDic.Contains("btn_text") ? System.Convert.ToString(langDic["btn_text"]) : string.Empty;
				Debug.Log("3 sLang" + sLang + ", msg: " + msg.sTopic + ", " + msg.sContent + ", " + msg.sBtnText);
            }
            else
            {
                Debug.LogError("!msgDic.Contains(" + sLang + ")");
            }
        }
        else
        {
            Debug.LogError("!resultDic.Contains(\"" + sKey + "\")");
        }
    }
}
