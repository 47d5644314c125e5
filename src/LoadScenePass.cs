/*
 * Drives the loading screen shown between scenes: each frame, Update reads GameManager's current
 * state, sends the server requests that state needs, and calls the matching GameManager load
 * method once every needed reply has arrived. Replies are read back through NetworkConnt's
 * received flags. One-shot bool fields record what has already been sent, and since they are only
 * ever set to true after Start, each request goes out at most once per instance. Event handlers
 * subscribed in OnEnable only store results or raise flags, which Update later turns into dialogs
 * or queued lobby rewards. For PK tournaments, the game scene may first be downloaded through
 * ResourceManager patch events, and a join-round request must succeed before start-game is sent.
 */
using UnityEngine;
using System;
using System.Collections;
using BattleTournament;
using System.Collections.Generic;
using Ark;

public class LoadScenePass : MonoBehaviour
{
    /// <summary>
    /// Two properties of this bar are driven separately: sliderValue gets the time-based crawl in
    /// Update, and value gets real progress from LoadSceneBundleProgress and OnPatch. OnPatch
    /// treats a null bar as a reason to unsubscribe and stop.
    /// </summary>
    public UISlider ProccessBar;
    /// <summary>
    /// Shown for every state except MainGame and BonusGame; SetLoadingPageShow hides it for those
    /// two.
    /// </summary>
    public GameObject LoadingPageRoot;
    /// <summary>
    /// Game-scene loading page; its parent is also where SetPKLoading places the PK loading prefab.
    /// </summary>
    public GameObject GameLoadingPageRoot;
    public GameObject LoadingLabel;
    public GameObject GameLoadingTempUse;
    /// <summary>
    /// Parent for every dialog this component opens; the login-fail, update-app and maintenance
    /// dialogs in Update are skipped while it is null.
    /// </summary>
    public UIPanel MsgPanel;

    /// <summary>
    /// Set in Start and cleared only when a load call for the target scene returns true; while it
    /// stays true, Update keeps running the per-state loading logic every frame.
    /// </summary>
    private bool m_bLoading;
    private float duringTime = 0f;
    private bool m_bLoadData;
    /// <summary>
    /// One-shot guards: each is set before or right after its request is sent, so the per-frame
    /// Update sends that request only once even though the same branch runs again every frame.
    /// </summary>
    private bool m_bHasSentEnterSpBonusGameCmd;
    private bool m_bHasSentGetUserInfoCmd;
    private bool m_bHasSentGetGamesInfoCmd;
    private bool m_bHasSentGetTableGamesInfoCmd;
    private bool m_bHasSentResolveFishHunterInfoCmd;
    private bool m_bHasSentGetBannerInfoCmd;
    private bool m_bHasSentStartGameCmd;
    private bool m_bHasSentEnterBonusCmd;
    private bool m_bHasSentTournamentGetTapCmd;
    private bool m_bHasSentTournamentLiveCmd;
    private bool m_bHasSentGetTourRewardCmd;
    private bool m_bHasInitGameData;

    /// <summary>
    /// Field initializers run when the component is constructed, so these hold whichever singleton
    /// instances exist at that moment.
    /// </summary>
    private GameManager m_GM = GameManager.Instance;
    private NetworkConnt m_pNetwork = NetworkConnt.Instance;
    private bool m_bHasSentSmsAndWebCommit;
    private GameObject loadingObj;

    private Timer m_waitPayServerTimer = new Timer();
    /// <summary>
    /// Lets the first Update reset the pay-server timer and unload resources exactly once.
    /// </summary>
    private bool m_bIsFirstUpadte = true;
    private string m_strPrefabFolderNm = "LoadingPage_game/";
    private string m_strLoadingPrefabNamePrefix = "LoadingPage_Game";

    /// <summary>
    /// Defaults to true so non-PK loads are never blocked; InitPKProcessData sets it false while a
    /// scene download is pending, and OnPatch sets it back on success.
    /// </summary>
    private bool m_bIsGameExists = true;
    /// <summary>
    /// The link-reward and coupon flags also gate the lobby user-info request: once one of them is
    /// sent, user info waits for that reply.
    /// </summary>
    private bool m_bIsSentGetPromoInfo;
    private bool m_bIsSentGetNewbieInfo;
    private bool m_bIsSentCollectCoupon;
    private bool m_bIsSentLinkReward;
    private bool m_bIsSentGetPopupInfo;

    /// <summary>
    /// Set by the update-app event handler and consumed once by Update, which picks mandatory or
    /// optional text from m_bIsMustBeUpdate.
    /// </summary>
    private bool m_bIsShouldShowUpdateAppMsg;
    private bool m_bIsMustBeUpdate;
    private static bool st_bIsMaintainMsgShown;

    /// <summary>
    /// Static together with st_bIsReconnect so SetReconnectType can be called before this component
    /// exists; Start reads both and resets them.
    /// </summary>
    private static LoginType st_nowLoginType = LoginType.Default;
    private bool m_bIsShouldShowLoginFailMsg;
    private bool m_bIsLoginFailMsgShouldShowCloseBtn;

    /// <summary>
    /// Ensures ExternalCall is initialised once, and only after login has ended in network mode.
    /// </summary>
    private bool m_bIsInitAfterLoggedin;

    private int m_iLiveDataCode;

    /// <summary>
    /// Built by the coupon reply handler and consumed when the lobby loads, where it is put in
    /// front of the promo reward list.
    /// </summary>
    private RewardMsg m_RewardData;
    /// <summary>
    /// Built by the link-reward reply handler and inserted ahead of the coupon reward when the
    /// lobby loads.
    /// </summary>
    private RewardMsg m_LinkRewardData;
    
    private static bool st_bIsReconnect;
    private static float st_fWaitPayServerTime = 10;
    
    /// <summary>
    /// Stops the TableGame branch from starting the progress coroutine again on later frames.
    /// </summary>
    private bool m_AsyncLoadingStart;
    /// <summary>
    /// True only while a PK game scene is being downloaded; it stops Update from crawling the bar
    /// and keeps it below 1, since OnPatch reports real progress instead.
    /// </summary>
    private bool m_bNeedDownloadGame;

    /// <summary>
    /// Created in Start for PK tournaments; OnPatch forwards patch events to its PK_Loading
    /// component.
    /// </summary>
    private GameObject m_PKLoadingGO = null;
    /// <summary>
    /// Join-round state for PK games: the request is sent once, and start-game waits until the
    /// callback sets the OK flag.
    /// </summary>
    private bool m_bIsJoinGameOK = false;
    private bool m_bHasSendJoinGameCmd = false;
    private bool m_bNeedJoinGame = false;

    /// <summary>
    /// Stored in a static, so the value applies to every later instance, not just the current one.
    /// </summary>
    public static void SetWaitPayServerTime(float fWaitPayServerTime)
    {
        st_fWaitPayServerTime = fWaitPayServerTime;
        Debug.Log("SetWaitPayServerTime st_fWaitPayServerTime: " + st_fWaitPayServerTime);
    }

    /// <summary>
    /// Arms a reconnect for the next Start of this component; Start then calls ReConnect with this
    /// login type and clears both statics.
    /// </summary>
    public static void SetReconnectType(LoginType nowLoginType)
    {
        Debug.Log("LoadScenePass static SetReconnectType: " + nowLoginType);
        st_bIsReconnect = true;
        st_nowLoginType = nowLoginType;
    }

    /// <summary>
    /// Setup order matters: the loading page and client timeout protection are chosen from the
    /// current GameManager state before any request goes out, and the tournament start-game flag is
    /// preset before Update first runs.
    /// </summary>
    void Start()
    {
        Debug.Log("LoadScenePass Start");
        // The bar starts empty on every load; Update then moves it forward each frame.
        ProccessBar.sliderValue = 0;

        m_bLoading = true;
        NetworkForDisconnect.reset();
        // Arms the disconnect watchdog with the value 70; later code replaces it with 3600 for a
        // Twitter reconnect and 300 for a PK download, and reset or cancelLoading clears it once a
        // scene loads.
        NetworkForDisconnect.setLoading(70);

        m_bLoadData = true;
        m_bHasSentGetUserInfoCmd = false;
        m_bHasSentGetGamesInfoCmd = false;

        // Page selection and protection both read m_GM.Status, so they reflect the state being
        // loaded into.
        SetLoadingPageShow();
        SetClientTimeourProtect();

        m_pNetwork.resetLastCmd();

        // For tournaments the MainGame branch never sends start-game itself; with this flag preset
        // it only waits for the tournament start-game reply.
        if (GameData.Instance.IsTournament)
            m_bHasSentStartGameCmd = true;

        GameManager.Instance.bOpenTool = false;

        // Promo member data is reset only when entering one of the three lobby states; for other
        // states, or when there is no promo instance, only a warning is logged.
        if (NetworkForPromo.Instance != null &&
            (m_GM.Status == GameManager.State.Lobby || m_GM.Status == GameManager.State.VIPLobby ||
            m_GM.Status == GameManager.State.TournamentLobby))
            NetworkForPromo.Instance.setMemberInit();
        else
            Debug.LogWarning("LoadScenePass Start NetworkForPromo.Instance == null");

        if (VIPUpCtrl.Instance != null)
            VIPUpCtrl.Instance.Reset();
        LevelUpCtrl.Instance.Init();

        // Consumes the request left by SetReconnectType; the login types differ only in the
        // Twitter case, which first extends the disconnect watchdog to 3600.
        if (st_bIsReconnect)
        {
            switch (st_nowLoginType)
            {
                case LoginType.Default:
                    NetworkConnt.Instance.ReConnect(LoginType.Default);
                    break;
                case LoginType.TWITTERIDLogin:
                    NetworkForDisconnect.setLoading(3600);
                    NetworkConnt.Instance.ReConnect(st_nowLoginType);
                    break;
                default:
                    NetworkConnt.Instance.ReConnect(st_nowLoginType);
                    break;
            }
            // Both statics go back to their defaults so the next load does not reconnect again.
            st_bIsReconnect = false;
            st_nowLoginType = LoginType.Default;
        }

        NetworkConnt.Instance.ClearBanCMDDic();

        m_AsyncLoadingStart = false;

        try
        {
            // Unloads queued assets whose name contains "Atlas"; entries without that text are
            // skipped but dropped with the array.
            if (GameData.Instance.m_WaitForUnloadAssetAry != null)
            {
                Debug.Log("[Stand] UnloadAsset length = " + GameData.Instance.m_WaitForUnloadAssetAry.Length);
                for (int i = 0; i < GameData.Instance.m_WaitForUnloadAssetAry.Length; i++)
                {
                    // Null entries are skipped, so a partly cleared array does not stop the loop.
                    if (GameData.Instance.m_WaitForUnloadAssetAry[i] != null)
                        if (GameData.Instance.m_WaitForUnloadAssetAry[i].name.IndexOf("Atlas") >= 0)
                        {
                            Debug.LogError("[Stand] UnloadAsset texture.name = " + GameData.Instance.m_WaitForUnloadAssetAry[i].name);
                            Resources.UnloadAsset(GameData.Instance.m_WaitForUnloadAssetAry[i]);
                        }
                }
                // The array is cleared whether or not any entry matched, so the next load does not
                // process it again.
                GameData.Instance.m_WaitForUnloadAssetAry = null;
            }
        }
        catch (System.Exception e)
        {
            // On any exception the array is still cleared, so a bad entry is not retried on every
            // later load.
            Debug.LogError(e.ToString());
            GameData.Instance.m_WaitForUnloadAssetAry = null;
        }

        // The PK loading prefab must exist before Update can reach InitPKProcessData, because
        // OnPatch forwards events to it.
        if (GameData.Instance.IsPKTournament)
            SetPKLoading();
    }

    /// <summary>
    /// Shows progress for a table game: when LoadTableGame returns true, it clears m_bLoading and
    /// the watchdog, then animates value frame by frame. The first loop adds 0.01 per frame up to
    /// 0.4, about 40 frames. The value then jumps to 0.5, the second loop adds 0.001 per frame up
    /// to 0.9, about 400 frames, and the bar is finally set to 1.
    /// </summary>
    IEnumerator LoadSceneBundleProgress()
    {
        float toProgressValue = 0.5f;
        float displayProgressValue = 0;
        ProccessBar.value = 0;

        // If LoadTableGame returns false, the coroutine ends at once with the bar at 0 and
        // m_bLoading still true.
        if (m_GM.LoadTableGame())
        {
            m_bLoading = false;
            NetworkForDisconnect.cancelLoading();

            // toProgressValue stays above displayProgressValue in both loops, so the inner check
            // passes on every frame and the bar moves steadily.
            while (displayProgressValue < 0.4f)
            {
                yield return new WaitForEndOfFrame();

                if (displayProgressValue < toProgressValue)
                {
                    displayProgressValue += 0.01f;
                    ProccessBar.value = displayProgressValue;
                }
            }
            toProgressValue = 1f;
            displayProgressValue = 0.5f;

            while (displayProgressValue < 0.9f)
            {
                yield return new WaitForEndOfFrame();

                if (displayProgressValue < toProgressValue)
                {
                    displayProgressValue += 0.001f;
                    ProccessBar.value = displayProgressValue;
                }
            }

            // Snaps to full after the slow second phase stops at about 0.9.
            ProccessBar.value = 1f;
        }
    }

    /// <summary>
    /// Runs in three stages each frame: one-time first-frame work and ExternalCall init, then,
    /// while m_bLoading holds, the branch for the current GameManager state, and finally the
    /// pending dialogs and Android escape-key handling. A return inside the PK MainGame path skips
    /// the dialog stage for that frame.
    /// </summary>
    void Update()
    {
        // First-frame work is kept out of Start, so the pay-server timer starts counting from the
        // first rendered frame.
        if (m_bIsFirstUpadte)
        {
            m_bIsFirstUpadte = false;
            m_waitPayServerTimer.Reset();
            AssetMachine.Instance.UnloadResourceWhenLoadGame();
        }
        // In local mode this runs on the first frame; in network mode it waits until the login
        // command has ended.
        if (!m_bIsInitAfterLoggedin)
        {
            if ((GameManager.m_bIsNetworkMode && m_pNetwork.getIsCmdLoginEnd()) || !GameManager.m_bIsNetworkMode)
            {
                m_bIsInitAfterLoggedin = true;
                ExternalCall.Instance.Init();
            }
        }
        if (m_bLoading)
        {
            // The time-based crawl is skipped for TableGame and PK downloads, which report real
            // progress through value instead.
            if (m_GM.Status != GameManager.State.TableGame && !m_bNeedDownloadGame)
            {
                // The crawl speed depends on the frame time. At 60 fps (deltaTime about 0.0167)
                // the threshold is about 0.167: below it the bar gains about 0.00167 per frame,
                // roughly 100 frames to cross, and above it it gains deltaTime per frame, one full
                // bar per second.
                if (ProccessBar.sliderValue >= Time.deltaTime * 10.0f)
                {
                    ProccessBar.sliderValue += Time.deltaTime;
                }
                else
                {
                    ProccessBar.sliderValue += Time.deltaTime * 0.1f;
                }
            }

            // MainGame: when not in local mode, user info and start-game are requested, the
            // start-game reply is checked for bonus state, and then either the bonus flow or the
            // main game scene is entered.
            if (m_GM.Status == GameManager.State.MainGame)
            {
                if (m_bLoadData)
                    m_bLoadData = false;

                // PK setup runs once, on the first MainGame frame, deciding whether a download and
                // a join-round are needed before anything is started.
                if (!m_bHasInitGameData)
                {
                    m_bHasInitGameData = true;

                    if (GameData.Instance.IsPKTournament)
                        InitPKProcessData();
                }

                if (GameManager.m_bIsNetworkMode)
                {
                    if(!m_bHasSentGetUserInfoCmd)
                    {
                        m_bHasSentGetUserInfoCmd = true;
                        m_pNetwork.sendGetUserInfo();
                    }

                    // PK start order: wait for the scene to exist, join the round if required, and
                    // only then send start-game. The server receives MachineNO + 1, so MachineNO 4
                    // is sent as 5.
                    if (GameData.Instance.IsPKTournament)
                    {
                        // While the PK scene is still downloading, this returns from Update, which
                        // skips the rest of the frame, including the dialogs at the end, until
                        // OnPatch marks the game as existing.
                        if (m_bIsGameExists)
                        {
                            if (m_bNeedJoinGame)
                            {
                                // The first frame sends the join request; later frames fall
                                // through to start-game once ReqJoinRoundCallback has set
                                // m_bIsJoinGameOK.
                                if (!m_bIsJoinGameOK && !m_bHasSendJoinGameCmd)
                                {
                                    m_bHasSendJoinGameCmd = true;
                                    SendJoinGameCmd();
                                }
                                else if (m_bIsJoinGameOK && !m_bHasSentStartGameCmd)
                                {
                                    m_bHasSentStartGameCmd = true;

                                    m_pNetwork.sendStartGame(GameData.Instance.sceneData.MachineNO + 1);
                                }
                            }
                            else
                            {
                                // No join needed: start-game goes out on the first frame after the
                                // scene exists.
                                if (!m_bHasSentStartGameCmd)
                                {
                                    m_bHasSentStartGameCmd = true;

                                    m_pNetwork.sendStartGame(GameData.Instance.sceneData.MachineNO + 1);
                                }
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        // For tournaments Start already set this flag, so only ordinary games send
                        // start-game here.
                        if(!m_bHasSentStartGameCmd)
                        {
                            m_bHasSentStartGameCmd = true;

                            m_pNetwork.sendStartGame(GameData.Instance.sceneData.MachineNO + 1);
                        }
                    }

                    // A start-game failure sends the player back to the lobby, or to the PK lobby
                    // for PK games; the rest of this frame still runs.
                    if (m_pNetwork.getIsStartGameFail())
                    {
                        m_pNetwork.setIsStartGameFail(false);
                        if (!GameData.Instance.IsPKTournament)
                        {
                            m_GM.m_bIsShowTheSameAccountExist = true;
                            // Raising this flag before loading the lobby lets the lobby tell the
                            // player why the game did not start.
                            m_GM.LoadPassSceneToLobby();
                            NetworkForDisconnect.reset();
                        }
                        else
                        {
                            m_GM.LoadPassSceneToPKLobby();
                            NetworkForDisconnect.reset();
                        }

                    }

                    // Tournament and ordinary games report the start-game reply through separate
                    // flags.
                    bool bIsStartGameReceived = false;
                    if (GameData.Instance.IsTournament)
                        bIsStartGameReceived = m_pNetwork.getIsTourStartGameReceived();
                    else
                        bIsStartGameReceived = m_pNetwork.getIsStartGameReceived();


                    // Live info is requested once, only after the tournament start-game reply; the
                    // later load check then also waits for the live-info reply.
                    if (GameData.Instance.IsTournament && bIsStartGameReceived && m_bHasSentTournamentLiveCmd == false)
                    {
                        m_bHasSentTournamentLiveCmd = true;
                        m_pNetwork.sendGetTourLiveInfo(
                            TourUserGameData.Instance.TourID,
                            TourUserGameData.Instance.TicketSerialID,
                            3,
                            3,
                            3
                            );
                    }


                    // Repeats the PK gate because the failure and live-info checks above run
                    // before it: a missing scene or an unfinished join stops the frame here.
                    if(GameData.Instance.IsPKTournament )
                    {
                        if(!m_bIsGameExists)
                        {
                            return;
                        }
                        else if(m_bNeedJoinGame && !m_bIsJoinGameOK)
                        {
                            return;
                        }

                    }

                    // All three must hold: start-game reply, user-info reply, and no scene
                    // currently loading via Application.isLoadingLevel.
                    if (bIsStartGameReceived && m_pNetwork.getIsUserInfoReceived() && !Application.isLoadingLevel)
                    {
                        // If live info was never requested this passes at once; otherwise it waits
                        // for the live-info reply.
                        if (!m_bHasSentTournamentLiveCmd || (m_bHasSentTournamentLiveCmd && m_pNetwork.getIsTourLiveInfoReceived()))
                        { 
                            // During a PK download, the bar is left to OnPatch instead of jumping
                            // to full.
                            if(!m_bNeedDownloadGame)
                                ProccessBar.sliderValue = 1;

                            bool bIsBonus = false;
                            bool bIsBonusVer2 = false;
                            bool bIsBonusGrid = false;
                            bool bIsEnterBonus = false;

                            // Bonus state can arrive through any of three start-game reply
                            // formats; each flag is read and then set to false on the returned
                            // args object, and any true value means entering bonus.
                            if (GameData.Instance.IsTournament)
                            {
                                NetworkConnt.ReceiveTourStartGameArgs vStartGameArgs = NetworkConnt.Instance.getTourStartGameArgs();
                                bIsBonus = vStartGameArgs.m_gameStateArgs.m_bIsBonus;
                                vStartGameArgs.m_gameStateArgs.m_bIsBonus = false;

                                NetworkConnt.ReceiveTourVer2StartGameArgs vStartGameArgs_Ver2 = NetworkConnt.Instance.getTourVer2StartGameArgs();
                                bIsBonusVer2 = vStartGameArgs_Ver2.m_gameStateArgs.m_bIsBonus;
                                vStartGameArgs_Ver2.m_gameStateArgs.m_bIsBonus = false;

                                NetworkConnt.ReceiveTourGridStartGameArgs vStartGridGameArgs = NetworkConnt.Instance.getTourGridStartGameArgs();
                                bIsBonusGrid = vStartGridGameArgs.m_gameStateArgs.m_bIsBonus;
                                vStartGridGameArgs.m_gameStateArgs.m_bIsBonus = false;

                                if (bIsBonus || bIsBonusVer2 || bIsBonusGrid)
                                {
                                    bIsEnterBonus = true;
                                }
                                else
                                {
                                    bIsEnterBonus = false;
                                }
                            }
                            else
                            {
                                // Ordinary games check the base, grid and version-2 reply formats
                                // the same way.
                                NetworkConnt.ReceiveStartGameArgs vStartGameArgs = NetworkConnt.Instance.getStartGameArgs();
                                bIsBonus = vStartGameArgs.m_gameStateArgs.m_bIsBonus;
                                vStartGameArgs.m_gameStateArgs.m_bIsBonus = false;

                               
                                NetworkConnt.ReceiveGridStartGameArgs vStartGridGameArgs = NetworkConnt.Instance.getGridStartGameArgs();
                                bIsBonusGrid = vStartGridGameArgs.m_gameStateArgs.m_bIsBonus;
                                vStartGridGameArgs.m_gameStateArgs.m_bIsBonus = false;
                                
                                NetworkConnt.ReceiveMGHostVer2StartGameArgs vStartGameArgs_Ver2 = NetworkConnt.Instance.getMGHostVer2StartGameArgs();
                                bIsBonusVer2 = vStartGameArgs_Ver2.m_gameStateArgs.m_bIsBonus;
                                vStartGameArgs_Ver2.m_gameStateArgs.m_bIsBonus = false;

                                if (bIsBonus || bIsBonusVer2 || bIsBonusGrid)
                                {
                                    bIsEnterBonus = true;
                                }
                                else
                                {
                                    bIsEnterBonus = false;
                                }
                            }

                            // Entering bonus switches the state without loading a scene, so on the
                            // next frame Update takes the BonusGame branch, which sends the
                            // enter-bonus request.
                            if (bIsEnterBonus)
                            {
                                Debug.Log("args.m_gameStateArgs.m_bIsBonus: " + bIsEnterBonus);
                                BonusGameManager.Instance.setPotocol();
                                Debug.Log("getIsEnterBonusReceived ");
                                GameData.Instance.IsBonus = false;

                                // Both received flags are cleared so the next load waits for fresh
                                // replies.
                                m_pNetwork.setIsUserInfoReceived(false);
                                m_pNetwork.setIsStartGameReceived(false);

                                m_GM.changeStatusWithoutLoadScene(GameManager.State.BonusGame);

                                NetworkForDisconnect.reset();
                            }
                            else
                            {
                                // Flags are cleared before LoadMainGame, so a later load into
                                // MainGame does not see replies from this one.
                                m_pNetwork.setIsStartGameReceived(false);
                                m_pNetwork.setIsUserInfoReceived(false);

                                NetworkForDisconnect.cancelLoading();
                                Debug.Log("############################## m_GM.LoadMainGame(" + GameData.Instance.sceneData.MachineNO + ")");
            
                                // m_bLoading is cleared only when LoadMainGame returns true; the
                                // m_bIsGameExists check keeps an undownloaded PK scene from being
                                // loaded.
                                if(m_bIsGameExists && m_GM.LoadMainGame(GameData.Instance.sceneData.MachineNO))
                                {
                                    NetworkForDisconnect.reset();
                                    m_bLoading = false;
                                }

                                Debug.Log(" --------------------end############################## m_GM.LoadMainGame(" + GameData.Instance.sceneData.MachineNO + ")");
                            }
                        }
                    }

                }
                else //local mode
                {
                    // Local mode: no server round trip; the scene for MachineNO is loaded
                    // directly.
                    Debug.Log("############################## m_GM.LoadMainGame(" + GameData.Instance.sceneData.MachineNO + ")");
                    if(m_bIsGameExists && m_GM.LoadMainGame(GameData.Instance.sceneData.MachineNO))
                    {
                        NetworkForDisconnect.cancelLoading();
                        NetworkForDisconnect.reset();
                        m_bLoading = false;
                    }
                }
            }

        /*
        ================================================================================
                                 Lobby
        ================================================================================           
        */

        else if (m_GM.Status == GameManager.State.Lobby || m_GM.Status == GameManager.State.VIPLobby)
            {
                // Entering the lobby clears tournament and PK state once, so a later game does not
                // inherit the previous ticket, room or auto-play count.
                if(!m_bHasInitGameData)
                {
                    m_bHasInitGameData = true;

                    GameData.Instance.IsTournament = false;
                    TourUserGameData.Instance.TourID = string.Empty;
                    TourUserGameData.Instance.TicketSerialID = 0;
                    TourUserGameData.Instance.RoomID = -1;
                    
                    GameData.Instance.m_iAutoPlayTImes = 0;
                    GameData.Instance.IsPKTournament = false;
                }

                // Lobby requests wait for the login command to end; in local mode this gate is
                // open at once.
                if (GameManager.m_bIsNetworkMode && m_pNetwork.getIsCmdLoginEnd() || !GameManager.m_bIsNetworkMode)
                {
                    // Link reward and coupon are claimed only when ExternalCall reports one
                    // pending; their reply handlers build the reward messages shown in the lobby.
                    if (!m_bIsSentLinkReward && ExternalCall.Instance != null && ExternalCall.Instance.GetLinkRewardExist())
                    {
                        Debug.Log("ExternalCall.Instance.GetLinkRewardExist(): " + ExternalCall.Instance.GetLinkRewardExist());

                        LinkRewardData vLinkRewardData = ExternalCall.Instance.GetLinkReward();
                        m_pNetwork.sendLinkReward(vLinkRewardData.reward_id);

                        Debug.Log("vLinkRewardData.reward_id: " + vLinkRewardData.reward_id);

                        m_bIsSentLinkReward = true;
                    }

                    if (!m_bIsSentCollectCoupon && ExternalCall.Instance != null && ExternalCall.Instance.getCouponExist())
                    {
                        Debug.Log("ExternalCall.Instance.getCouponExist(): " + ExternalCall.Instance.getCouponExist());

                        CouponData vCouponData = ExternalCall.Instance.getCoupon();
                        m_pNetwork.sendCollectCoupon(vCouponData.coupon_id);
                        m_bIsSentCollectCoupon = true;
                    }

                    // Tournament rewards and social gifts are queried together; their replies are
                    // required before user info is requested.
                    if (!m_bHasSentGetTourRewardCmd)
                    {
                        m_pNetwork.sendTourReward();
                        m_bHasSentGetTourRewardCmd = true;

                        m_pNetwork.SendQuerySocialReceivePresent();
                    }

                    // Popup, advert, promo and period requests, and the games, table, banner and
                    // resolve requests below, each go out once; their replies are collected for
                    // the final lobby check.
                    if (!m_bIsSentGetPopupInfo)
                    {

                        NetworkForPromo.Instance.SendGetPopupInfo();
                        NetworkForPromo.Instance.SendGetAdvInfo();

                        m_bIsSentGetPopupInfo = true;
                    }

                    if (!m_bIsSentGetPromoInfo)
                    {
                        m_pNetwork.sendGetPromoInfo();
                        NetworkForPromo.Instance.SendGetPeriodInfo(false);
                        
                        m_bIsSentGetPromoInfo = true;
                    }

                    if (!m_bHasSentGetGamesInfoCmd)
                    {
                        m_pNetwork.sendGetGamesInfo();
                        m_bHasSentGetGamesInfoCmd = true;
                    }

                    if (!m_bHasSentGetTableGamesInfoCmd)
                    {
                        m_pNetwork.SendGetTableGameInfoCmd();
                        m_bHasSentGetTableGamesInfoCmd = true;
                    }

                    if(!m_bHasSentGetBannerInfoCmd)
                    {
                        m_pNetwork.SendGetBannerInfo();
                        m_bHasSentGetBannerInfoCmd = true;
                    }

                    if(!m_bHasSentResolveFishHunterInfoCmd)
                    {
                        // Requests resolve data for table game 304 only.
                        m_pNetwork.SendResolveTableGame(304);
                        m_bHasSentResolveFishHunterInfoCmd = true;
                    }

                    // User info is requested last, only after promo, period, tour reward and
                    // social gift replies have arrived and no user-info update is running.
                    if (!m_bHasSentGetUserInfoCmd && !m_pNetwork.getIsUpdatingUserInfo() && m_pNetwork.getIsPromoInfoReceived() && NetworkForPromo.Instance.IsPeriodInfoReceived && m_pNetwork.getIsTourRewardReceived() && m_pNetwork.getIsSocialGiftReceived())
                    {
                        // If a link reward or coupon claim was sent, user info also waits for that
                        // reply, so it is fetched after the claim's result.
                        if (!m_bIsSentLinkReward || (m_bIsSentLinkReward && m_pNetwork.getIsLinkRewardReceived()))
                        {
                            if (!m_bIsSentCollectCoupon || (m_bIsSentCollectCoupon && m_pNetwork.getIsCollectCouponReceived()))
                            {
                                m_pNetwork.sendGetUserInfo();
                                m_bHasSentGetUserInfoCmd = true;
                            }

                        }
                    }

                    // The lobby loads only when every lobby reply has arrived, no system message
                    // is on screen and FlagCtrl has received its data; until then this check
                    // repeats each frame.
                    if (m_pNetwork.getIsGamesInfoReceived() && m_pNetwork.getIsUserInfoReceived()
                        && !m_pNetwork.getIsUpdatingUserInfo() && m_pNetwork.getIsPromoInfoReceived()
                        && m_pNetwork.getIsTableGamesInfoReceived() && m_pNetwork.getIsBannerInfoReceived
                        && NetworkForPromo.Instance.IsPeriodInfoReceived && m_pNetwork.getIsTourRewardReceived()
                        && !SystemMessageControl.IsMsgShow && FlagCtrl.Instance.IsReceived)
                    {
                        Debug.Log("############################## m_GM.LoadLobby()");

                        // An experience value at or below 0.1 is treated as a first login and
                        // saves the current UTC time for this account.
                        if (PlayerData.Instance.m_dExpNum <= 0.1f)
                        {
                            Debug.Log("###### player login exp: "
                                + PlayerData.Instance.m_dExpNum + " ######");
                            LoginData.Instance.SaveFirstEnterTime
                                (PlayerData.Instance.m_sAutoID, System.DateTime.UtcNow);
                        }

                        KnockSys.Instance.FirstLogin();

                        // Received flags are cleared before the load so the next lobby load waits
                        // for new replies.
                        m_pNetwork.setIsGamesInfoReceived(false);
                        m_pNetwork.setIsUserInfoReceived(false);

                        m_pNetwork.setIsTableGamesInfoReceived(false);

                        m_pNetwork.setIsBannerInfoReceived(false);

                        NetworkForDisconnect.cancelLoading();

                        Debug.Log("m_RewardData: " + m_RewardData);

                        //Coupon Reward
                        if (m_RewardData != null)
                        {
                            // Both rewards go to index 0, coupon first and link reward next, so
                            // the link reward ends up in front of the coupon. The social coupon
                            // count drops by one but never below zero: 3 becomes 2, while 1 and 0
                            // both become 0.
                            KnockSys.Instance.Share_50Times_And_GetShare_10Times(0, 1);
                            NetworkForPromo.Instance.m_ShowRewardList.Insert(0, m_RewardData);
                            NetworkForPromo.Instance.IsPromoRewardShow = true;
                            LobbyHost.iSocialCoupon = LobbyHost.iSocialCoupon > 1 ? LobbyHost.iSocialCoupon - 1 : 0;
                            
                            if (ExternalCall.Instance != null)
                                ExternalCall.Instance.ClearCouponData();
                            else
                                Debug.LogError("ExternalCall.Instance != null");
                        }
                        else
                        {
                            Debug.Log("No Coupon Reward");
                        }

                 
                        //Link Reward
                        Debug.Log("m_LinkRewardData: " + m_LinkRewardData);
                        if (m_LinkRewardData != null)
                        {
                            NetworkForPromo.Instance.m_ShowRewardList.Insert(0, m_LinkRewardData);
                            NetworkForPromo.Instance.IsPromoRewardShow = true;

                            if (ExternalCall.Instance != null)
                                ExternalCall.Instance.ClearLinkRewardData();
                            else
                                Debug.LogError("ExternalCall.Instance != null");
                        }
                        else
                        {
                            Debug.Log("No Link Reward");
                        }

                        if (NetworkForPromo.Instance.IsPeriodInfoReceived)
                        {
                             NetworkForPromo.Instance.IsPromoRewardShow = true;
                        }

                        // In network mode, m_bLoading clears only once LoadLobby returns true; a
                        // false result repeats the whole check on the next frame.
                        if (m_GM.LoadLobby())
                        {
                            NetworkForDisconnect.reset();
                            m_bLoading = false;

                            ProccessBar.sliderValue = 1;
                        }
                    }
                    else if (!GameManager.m_bIsNetworkMode && m_GM.LoadLobby())
                    {
                        // In local mode the lobby loads without waiting for any server reply.
                        NetworkForDisconnect.cancelLoading();
                        NetworkForDisconnect.reset();
                        m_bLoading = false;

                        ProccessBar.sliderValue = 1;
                    }
                }
            }

                /*
                ================================================================================
                                         Bonus Game
                ================================================================================           
                */
	
            else if (m_GM.Status == GameManager.State.BonusGame)
            {
                // BonusGame: enter-bonus is sent once, using the ticket serial for tournaments;
                // the scene loads after the reply or at once in local mode.
                if (m_bLoadData)
                    m_bLoadData = false;

                if (!m_bHasSentEnterBonusCmd)
                {
                    m_bHasSentEnterBonusCmd = true;
                    if (GameData.Instance.IsTournament)
                        m_pNetwork.sendTourEnterBonusGame(PlayerData.Instance.m_iTicketSerialID);
                    else 
                        m_pNetwork.sendEnterBonusGame();
                }

                // The received flag is cleared only when LoadBonusGame succeeds, so a failed load
                // is retried on the next frame with the same reply.
                if (m_pNetwork.getIsEnterBonusReceived() || !GameManager.m_bIsNetworkMode)
                {
                    Debug.Log("m_pNetwork.getIsEnterBonusReceived() ");
                    if (m_GM.LoadBonusGame())
                    {						
                        m_pNetwork.setIsEnterBonusReceived(false);
                        
                        ProccessBar.sliderValue = 1;

                        Debug.Log("############################## m_GM.LoadBonusGame()");
                        NetworkForDisconnect.cancelLoading();
                        NetworkForDisconnect.reset();
                        m_bLoading = false;
                    }
                }
            }

            /*
            ================================================================================
                                     Daliy Game
            ================================================================================           
            */
            else if (m_GM.Status == GameManager.State.DaliyGame)
            {
                // DaliyGame: sends its enter request once and loads when the reply has arrived and
                // the load call succeeds.
                if (!m_bHasSentEnterSpBonusGameCmd)
                {
                    m_bHasSentEnterSpBonusGameCmd = true;
                    m_pNetwork.sendEnterSpBonusGame();
                }

                if (NetworkConnt.Instance.getIsEnterSpGameReceived() && m_GM.LoadDaliyGame())
                {
                    ProccessBar.sliderValue = 1;

                    NetworkForDisconnect.cancelLoading();
                    NetworkForDisconnect.reset();
                    m_bLoading = false;
                }

                Debug.Log("############################## m_GM.DaliyGame()");
            }

            /*
            ================================================================================
                                     Tournament_Lobby
            ================================================================================           
            */

            else if (m_GM.Status == GameManager.State.TournamentLobby)
            {
                // Tournament lobby entry clears the current tournament and ticket, but keeps room
                // and PK fields as they are.
                if (!m_bHasInitGameData)
                {
                    m_bHasInitGameData = true;

                    GameData.Instance.IsTournament = false;
                    TourUserGameData.Instance.TourID = string.Empty;
                    TourUserGameData.Instance.TicketSerialID = 0;
                }

                // Tab, promo/period and tour-reward requests go out on the first frame; user info
                // follows once promo and period replies are in.
                if (!m_bHasSentTournamentGetTapCmd)
                {
                    m_bHasSentTournamentGetTapCmd = true;
                    m_pNetwork.sendGetTournamentTap();
                }

                if (!m_bIsSentGetPromoInfo)
                {
                    m_bIsSentGetPromoInfo = true;
                    NetworkForPromo.Instance.SendGetPeriodInfo(false);
                    m_pNetwork.sendGetPromoInfo();
                }

                if (!m_bHasSentGetTourRewardCmd)
                {
                    m_pNetwork.sendTourReward();
                    m_bHasSentGetTourRewardCmd = true;
                }

                if (!m_bHasSentGetUserInfoCmd && m_pNetwork.getIsPromoInfoReceived() && NetworkForPromo.Instance.IsPeriodInfoReceived)
                {
                    m_pNetwork.sendGetUserInfo();
                    m_bHasSentGetUserInfoCmd = true;
                }

                // All five replies must be present and LoadTournamentLobby must succeed; the
                // user-info flag is cleared afterwards so a later load waits for a new reply.
                if (m_pNetwork.getIsPromoInfoReceived() && m_pNetwork.getIsUserInfoReceived() && NetworkConnt.Instance.getIsTournamentTapReceived() && NetworkForPromo.Instance.IsPeriodInfoReceived && m_pNetwork.getIsTourRewardReceived() && m_GM.LoadTournamentLobby())
                {
                    ProccessBar.sliderValue = 1;

                    NetworkForDisconnect.cancelLoading();
                    NetworkForDisconnect.reset();
                    m_bLoading = false;
                    m_pNetwork.setIsUserInfoReceived(false);
                }
            }

			/*
            ================================================================================
                                     Ticket_Center_Lobby
            ================================================================================           
            */
            else if (m_GM.Status == GameManager.State.TicketCenterLobby)
            {
                // The ticket center needs only user info before loading.
                if(!m_bHasSentGetUserInfoCmd)
                {
                    m_pNetwork.sendGetUserInfo();
                    m_bHasSentGetUserInfoCmd = true;
                }

                if(m_bHasSentGetUserInfoCmd && m_pNetwork.getIsUserInfoReceived() && m_GM.LoadTicketCenterLobby())
                {
                    m_bLoading = false;
                    NetworkForDisconnect.cancelLoading();
                    ProccessBar.sliderValue = 1;
                }
            }
            else if (m_GM.Status == GameManager.State.TableGameLobby)
            {
                if(!m_bHasSentGetUserInfoCmd)
                {
                    m_pNetwork.sendGetUserInfo();
                    m_bHasSentGetUserInfoCmd = true;
                }

                // The table-game lobby waits only for user info, as the ticket center does.
                if(m_pNetwork.getIsUserInfoReceived() && m_GM.LoadTableGameLobby())
                {
                    m_bLoading = false;
                    NetworkForDisconnect.cancelLoading();
                    ProccessBar.sliderValue = 1;
                }
            }

            /*
            ================================================================================
                                    TicketGame
            ================================================================================           
            */
            else if (m_GM.Status == GameManager.State.TicketGame)
            {
                // The ticket game loads without any server request.
                if (m_GM.LoadTicketGame())
                {
                    m_bLoading = false;
                    NetworkForDisconnect.cancelLoading();
                    ProccessBar.sliderValue = 1;
                }
            }

            /*
            ================================================================================
                                    TableGame
            ================================================================================           
            */
            else if (m_GM.Status == GameManager.State.TableGame)
            {
                // Starts the progress coroutine once; from then on, the coroutine, not this
                // branch, clears m_bLoading.
                if (!m_AsyncLoadingStart)
                {
                    m_AsyncLoadingStart = true;
                    StartCoroutine(LoadSceneBundleProgress());
                }
            }

            /*
            ================================================================================
                                      VIPLobby
            ================================================================================           
            */
            else if (m_GM.Status == GameManager.State.VIPLobby)
            {
                if (m_GM.LoadVIPLobby())
                {
                    m_bLoading = false;
                    NetworkForDisconnect.cancelLoading();
                    ProccessBar.sliderValue = 1;
                }
            }

            /*
            ================================================================================
                                      BattleTournamentLobby
            ================================================================================           
            */
            else if (m_GM.Status == GameManager.State.BattleTourLobby)
            {
                // Battle lobby entry clears auto-play and PK state, sets MachineNO to -1 and
                // resets the battle controller if one exists.
                if (!m_bHasInitGameData)
                {
                    m_bHasInitGameData = true;

                    GameData.Instance.m_iAutoPlayTImes = 0;
                    GameData.Instance.IsPKTournament = false;
                    GameData.Instance.sceneData.MachineNO = -1;
                    
                    if(BattleTournament.BattleTourCtrl.Instance != null)
                    {
                        BattleTournament.BattleTourCtrl.Instance.ResetData();
                    }
                }

                if (m_GM.LoadBattleTourLobby())
                {
                    m_bLoading = false;
                    NetworkForDisconnect.cancelLoading();
                    ProccessBar.sliderValue = 1;
                }
            }

            // OnEnable disables the keypad; it is turned back on while the reconnect message is
            // showing so that message can be used.
            if (NetworkForDisconnect.getIsReconnectMsgShow() && AndroidStub.Instance != null
                && !AndroidStub.Instance.IsKeyPadEnable)
                AndroidStub.Instance.SetKeyPadEnable(true);
        }

        // Event handlers only set flags; the login-fail dialog is opened here, once per flag set.
        if (m_bIsShouldShowLoginFailMsg)
        {
            m_bIsShouldShowLoginFailMsg = false;

            if (MsgPanel != null)
                SystemMessageControl.SystemGuestOrFacebookMsgShow(MsgPanel.gameObject, m_bIsLoginFailMsgShouldShowCloseBtn);
        }

        if (m_bIsShouldShowUpdateAppMsg)
        {
            m_bIsShouldShowUpdateAppMsg = false;

            if (MsgPanel != null)
            {
                // A mandatory update shows a different text and flag than an optional one.
                if (m_bIsMustBeUpdate)
                {
                    SystemMessageControl.SystemUpdateAppMsgShow(MsgPanel.gameObject, true, Txt.New_update_is_available_ShouldUpdate);
                }
                else
                {
                    SystemMessageControl.SystemUpdateAppMsgShow(MsgPanel.gameObject, false, Txt.New_update_is_available_CouldUpdate);
                }
            }
        }

        // The servers' maintenance notice (announce_status.sc) is shown once a run; the lobby waits while it is up.
        if (!st_bIsMaintainMsgShown && AnnounceCtrl.Instance.m_Status == AnnounceStatus.Maintain && MsgPanel != null)
        {
            st_bIsMaintainMsgShown = true;
            AnnounceMsg vMaintainMsg = AnnounceCtrl.Instance.m_MaintainMsg;
            SystemMessageControl.SystemMsgShow(MsgPanel.gameObject, SystemMessageControl.MsgKind.StringMsg, vMaintainMsg.sContent, PushBtnEventType.NONE, vMaintainMsg.sTopic, vMaintainMsg.sBtnText);
        }

        // The Android escape key is passed on only while the reconnect message is up.
        if (NetworkForDisconnect.getIsReconnectMsgShow() && AndroidStub.Instance != null && AndroidStub.Instance.IsAndroidKeyEscapPress())
            AndroidStub.Instance.AndroidKeyEscapAction();
    }

    /// <summary>
    /// MainGame and BonusGame use the game loading page and hide the general one; every other state
    /// shows the general page. PK tournaments move the bar down to y = -59 in both cases.
    /// </summary>
    private void SetLoadingPageShow()
    {
        // Starts from a hidden game page so only the branch below decides what is shown.
        SetGameLoading(false);
        
        switch (m_GM.Status)
        {
            case GameManager.State.MainGame:
			case GameManager.State.BonusGame:
                {
                    SetGameLoading(true);
                    LoadingPageRoot.SetActive(false);
                    if (GameData.Instance.IsPKTournament)
                        ProccessBar.transform.localPosition = new Vector3(0, -59);
                    else
                        ProccessBar.transform.localPosition = Vector3.zero;
                    break;
                }
            default:
                {                    
                    SetGameLoading(false);
                    LoadingPageRoot.SetActive(true);
                    if (GameData.Instance.IsPKTournament)
                        ProccessBar.transform.localPosition = new Vector3(0, -59);
                    else
                        ProccessBar.transform.localPosition = Vector3.zero;
                    break;
                }
        }
    }

    /// <summary>
    /// Lobby-type states and TableGame start the special wait; all others start the normal one.
    /// InitPKProcessData swaps this for the background wait during a download, and OnDestroy
    /// cancels it.
    /// </summary>
    private void SetClientTimeourProtect()
    {
        switch (m_GM.Status)
        {
            case GameManager.State.Lobby:
            case GameManager.State.TournamentLobby:
            case GameManager.State.TicketCenterLobby:
            case GameManager.State.VIPLobby:
            case GameManager.State.TableGame:
            case GameManager.State.BattleTourLobby:
                {
                    if (WaitCtrl.MonoRef != null) WaitCtrl.MonoRef.StartWait(CLIENT_PROTECT_TYPE.WAIT_TIME_SPECIAL);
                    break;
                }
            default:
                {
                    if (WaitCtrl.MonoRef != null) WaitCtrl.MonoRef.StartWait(CLIENT_PROTECT_TYPE.WAIT_NORMAL);
                    break;
                }
        }
    }

    /// <summary>
    /// For PK, the regular game page is hidden and only the bar is shown, since the PK prefab made
    /// in SetPKLoading takes its place. GameLoadingTempUse is hidden in every case.
    /// </summary>
    private void SetGameLoading(bool bEnable)
    {
        if (bEnable)
        {
            if (GameData.Instance.IsPKTournament)
            {
                GameLoadingPageRoot.SetActive(false);
                GameLoadingTempUse.SetActive(false);
                ProccessBar.gameObject.SetActive(true);
            }
            else
            {
                GameLoadingPageRoot.SetActive(true);
                GameLoadingTempUse.SetActive(false);
            }
        }
        else
        {
            GameLoadingPageRoot.SetActive(false);
            GameLoadingTempUse.SetActive(false);
        }
    }

    /// <summary>
    /// Patch-event listener registered by InitPKProcessData. Success marks the game as existing,
    /// which unblocks the PK branch in Update; failures unsubscribe and show a dialog that returns
    /// to the PK lobby, leaving m_bIsGameExists false so Update stays blocked.
    /// </summary>
    private void OnPatch(int nType, int gameID, object Args = null)
    {
        // If the bar is gone or no download is pending, the listener removes itself and stops
        // blocking the load.
        if (ProccessBar == null || !m_bNeedDownloadGame)
        {
            m_bIsGameExists = true;
            MonoSingleton<ResourceManager>.Instance.RemovePatchFileEvent(OnPatch, false);
            return;
        }

        // Every event is forwarded to the PK loading page before it is handled here.
        if(m_PKLoadingGO.GetComponent<PK_Loading>() != null)
            m_PKLoadingGO.GetComponent<PK_Loading>().PatchEvent(nType, gameID, Args);

        if (nType == (int)PatchFileNet.PatchEventType.SUCCEED)
        {
            MonoSingleton<ResourceManager>.Instance.RemovePatchFileEvent(OnPatch, false);
            // Setting this lets the next Update frame pass the PK gate and send join or
            // start-game.
            m_bIsGameExists = true;
            ProccessBar.value = 1;
        }
        else if (nType == (int)PatchFileNet.PatchEventType.PROGRESSED)
        {
            // Progress events must carry a boxed float in Args; the unboxing cast fails for any
            // other type.
            ProccessBar.value = (float)Args;
        }
        else if (nType == (int)PatchFileNet.PatchEventType.EXCEPTION ||
            nType == (int)PatchFileNet.PatchEventType.DOING_TIME_OUT ||
            nType == (int)PatchFileNet.PatchEventType.ERROR ||
            nType == (int)PatchFileNet.PatchEventType.NOT_FOUND ||
            nType == (int)PatchFileNet.PatchEventType.DOWNLOAD_NO_SPACE)
        {
            //patch file failed
            string strErrorMsg = string.Empty;
            // Exception, error and not-found all show the same download-failed text; no-space and
            // time-out each have their own.
            if (nType == (int)PatchFileNet.PatchEventType.EXCEPTION)
            {
                strErrorMsg = MultLang.GetText(Txt.GAMEICON_DOWNLOAD_FAIL);
            }
            else if (nType == (int)PatchFileNet.PatchEventType.ERROR)
            {
                strErrorMsg = MultLang.GetText(Txt.GAMEICON_DOWNLOAD_FAIL);
            }
            else if (nType == (int)PatchFileNet.PatchEventType.NOT_FOUND)
            {
                strErrorMsg = MultLang.GetText(Txt.GAMEICON_DOWNLOAD_FAIL);
            }
            else if (nType == (int)PatchFileNet.PatchEventType.DOWNLOAD_NO_SPACE)
            {
                strErrorMsg = MultLang.GetText(Txt.GAMEICON_DOWNLOAD_NO_SPACE);
            }
            else if (nType == (int)PatchFileNet.PatchEventType.DOING_TIME_OUT)
            {
                strErrorMsg = MultLang.GetText(Txt.GAMEICON_DOWNLOAD_TIMEOUT);
            }

            // The listener is removed before the dialog opens, so no later event reaches this
            // page.
            MonoSingleton<ResourceManager>.Instance.RemovePatchFileEvent(OnPatch, false);

            // The dialog's button leads back to the PK lobby; it is then moved to z = -10 for the
            // reason given below.
            SystemMessageControl.SystemMsgShow(MsgPanel.gameObject,
                SystemMessageControl.MsgKind.StringMsg,
                strErrorMsg, PushBtnEventType.BackToPKLobby, string.Empty, string.Empty, true, true);

            if (SystemMessageControl.MsgGameObject != null)
            {
                // because pkloading page use any mask panel on ui, so need to change z
                SystemMessageControl.MsgGameObject.transform.localPosition = new Vector3(0, 0, -10);
            }
        }
    }

    /// <summary>
    /// Runs from the NetworkConnt event; it only records whether the update is mandatory and raises
    /// the flag Update checks.
    /// </summary>
    void SetShowUpdateAppMsg(object sender, System.EventArgs e)
    {
        NetworkConnt.ReceiveUpdateArgs vReceiveUpdateArgs = e as NetworkConnt.ReceiveUpdateArgs;
        m_bIsMustBeUpdate = vReceiveUpdateArgs.m_bIsMushBeUpdate;
        m_bIsShouldShowUpdateAppMsg = true;
    }

    /// <summary>
    /// Public entry point used without event args; the dialog it requests never has a close button.
    /// </summary>
    public void SetShowLoginFailMsg()
    {
        m_bIsLoginFailMsgShouldShowCloseBtn = false;
        m_bIsShouldShowLoginFailMsg = true;
    }

    /// <summary>
    /// Event version: the reply decides whether the login-fail dialog has a close button.
    /// </summary>
    void SetShowLoginFailMsg(object sender, System.EventArgs e)
    {
        NetworkConnt.ReceiveLoginFailArgs vArgs = e as NetworkConnt.ReceiveLoginFailArgs;
        m_bIsLoginFailMsgShouldShowCloseBtn = vArgs.m_bIsShowCloseBtn;
        m_bIsShouldShowLoginFailMsg = true;
    }

    /// <summary>
    /// Turns a coupon-claim reply into a reward message kept in m_RewardData for the lobby to show.
    /// Success needs the success flag and a non-empty reply dictionary; code 26 and every other
    /// failure produce zero-value messages with different texts.
    /// </summary>
    void ReceiveCollectCouponEventFun(object sender, System.EventArgs e)
    {
        Debug.Log("LoadScenePass Lobby.ReceiveCollectCouponEventFun start ");

        string strMsg = string.Empty;

        NetworkConnt.ReceiveCollectCouponArgs vArgs = e as NetworkConnt.ReceiveCollectCouponArgs;
        RewardMsg vRewardData = new RewardMsg();
        RewardInfo vRewardInfo = new RewardInfo();
        try
        {
            if (vArgs.m_CollectSuccess && vArgs.m_CollectDic != null && vArgs.m_CollectDic.Count > 0)
            {
                vRewardData.m_sPromoID = Convert.ToString(vArgs.m_CollectDic["coupon_id"]);
                vRewardData.m_sTopic = MultLang.GetText(Txt.Amazing_Coupon);
                // The coin amount comes from the coupon held by ExternalCall, not from the reply;
                // only coupon_id is read from the reply.
                CouponData vRewardCoupon = ExternalCall.Instance.getCoupon();
                vRewardData.m_sContent = MultLang.GetText(Txt.You_got_share_from_your_friend_Coupon);
                vRewardData.m_sReward = string.Empty + vRewardCoupon.amount + " " + MultLang.GetText(Txt.coins_Coupon);
                vRewardData.m_sOKBtnText = MultLang.GetText(Txt.COLLECT);
                vRewardData.m_MsgType = SystemMessageControl.MsgKind.StringMsg;
                vRewardInfo.m_RewardType = RewardType.GET_COIN;
                vRewardInfo.m_dRewardValue = Convert.ToDouble(vRewardCoupon.amount);
                vRewardData.m_RewardContent.Add(vRewardInfo);
            }
            else if (vArgs.m_iCode == 26)//RECEIVENOIS
            {
                // Code 26 has its own can't-receive text and no topic.
                Debug.Log("could not collect self coupon");
                vRewardData.m_sTopic = string.Empty;
                vRewardData.m_sContent = MultLang.GetText(Txt.Cant_Received_Coupon);
				vRewardData.m_sOKBtnText = MultLang.GetText(Txt.OK_gift);
                vRewardData.m_MsgType = SystemMessageControl.MsgKind.StringMsg;
                vRewardInfo.m_RewardType = RewardType.GET_COIN;
                vRewardInfo.m_dRewardValue = 0;
                vRewardData.m_RewardContent.Add(vRewardInfo);
            }
            else
            {
                // Any other failure shows the already-collected text.
                vRewardData.m_sTopic = MultLang.GetText(Txt.Its_too_bad_Coupon);
                vRewardData.m_sContent = MultLang.GetText(Txt.The_share_was_already_collected_Coupon);
                vRewardData.m_sOKBtnText = MultLang.GetText(Txt.OK_gift);
                vRewardData.m_MsgType = SystemMessageControl.MsgKind.StringMsg;
                vRewardInfo.m_RewardType = RewardType.GET_COIN;
                vRewardInfo.m_dRewardValue = 0;
                vRewardData.m_RewardContent.Add(vRewardInfo);
            }

            // Stored only when the whole block succeeds; an exception leaves any earlier reward
            // message in place.
            m_RewardData = vRewardData;
            Debug.Log("m_RewardData: " + m_RewardData);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.StackTrace);
        }

        Debug.Log("LoadScenePass ReceiveCollectCouponEventFun end ");
    }

    /// <summary>
    /// Only stores the reply code from the tournament time/live reply.
    /// </summary>
    void ReceiveTourLiveDataEventFun(object sender, System.EventArgs e)
    {
        Debug.Log("ReceiveTourTimeDataEventFun");

        NetworkConnt.ReceiveDataArgs vArgs = e as NetworkConnt.ReceiveDataArgs;

        m_iLiveDataCode = vArgs.m_iCode;
    }

    /// <summary>
    /// Builds m_LinkRewardData from a link-reward reply. A reward entry is used only when the code
    /// is SUCCEEDED; expired, collected and every other code get fixed texts without reward
    /// content.
    /// </summary>
    void ReceiveLinkRewardEventFun(object sender, System.EventArgs e)
    {
        Debug.Log("LoadScenePass ReceiveLinkRewardEventFun");

        NetworkConnt.ReceiveDataArgs vArgs = e as NetworkConnt.ReceiveDataArgs;
        IDictionary vDic = vArgs.m_Data;
        IDictionary vRewardDic = null;
        // A missing or absent "reward" entry leaves vRewardDic null, which sends even a SUCCEEDED
        // reply to the final branch.
        if (vDic != null && vDic.Contains("reward"))
        {
            vRewardDic = (IDictionary)vDic["reward"];
        }else
        {
            Debug.Log("No Reward Data");
        }

        try
        {
            RewardMsg vRewardData =new RewardMsg();
            // Each text field falls back to an empty string when its key is missing.
            if (vArgs.m_iCode == (int)CodeStatus.SUCCEEDED && vRewardDic != null)
            {
                vRewardData.m_sPromoID = "LinkReward";
                vRewardData.m_sTopic = vRewardDic.Contains("title") ? Convert.ToString(vRewardDic["title"]) : string.Empty;
                vRewardData.m_sContent = vRewardDic.Contains("content") ? Convert.ToString(vRewardDic["content"]) : string.Empty;
                vRewardData.m_sReward = vRewardDic.Contains("reward_content") ? Convert.ToString(vRewardDic["reward_content"]) : string.Empty;
                vRewardData.m_sOKBtnText = vRewardDic.Contains("btn_text") ? Convert.ToString(vRewardDic["btn_text"]) : string.Empty;
                vRewardData.m_MsgType = SystemMessageControl.MsgKind.StringMsg;

                if (vRewardDic.Contains("reward_value") && vRewardDic["reward_value"] is IList)
                {
                    IList vRewardList = (IList)vRewardDic["reward_value"];
                    // Only the first six values are read; each list index becomes the RewardType
                    // and zero values are skipped. For [100, 0, 5], rewards of type 0 worth 100
                    // and type 2 worth 5 are added.
                    for (int i = 0; i < vRewardList.Count && i < 6; i++)
                    {
                        double reward = Convert.ToDouble(vRewardList[i]);
                        if (reward != 0)
                        {
                            RewardInfo vRewardInfo = new RewardInfo();
                            vRewardInfo.m_RewardType = (RewardType)i;
                            vRewardInfo.m_dRewardValue = reward;
                            vRewardData.m_RewardContent.Add(vRewardInfo);
                        }
                    }
                }
            }
            else if (vArgs.m_iCode == (int)CodeStatus.E_LINKREWARD_EXPIRED)
            {
                // Expired and already-collected replies each get their own title and content.
                Debug.Log("could not collect self coupon");
                vRewardData.m_sTopic = MultLang.GetText(Txt.LINKREWARD_EXPIRED_TITLE);
                vRewardData.m_sContent = MultLang.GetText(Txt.LINKREWARD_EXPIRED_CONTENT);
                vRewardData.m_sOKBtnText = MultLang.GetText(Txt.OK_gift);
                vRewardData.m_MsgType = SystemMessageControl.MsgKind.StringMsg;
            }
            else if (vArgs.m_iCode == (int)CodeStatus.E_LINKREWARD_COLLECTED)
            {
                Debug.Log("could not collect self coupon");
                vRewardData.m_sTopic = MultLang.GetText(Txt.LINKREWARD_COLLECTED_TITLE);
                vRewardData.m_sContent = MultLang.GetText(Txt.LINKREWARD_COLLECTED_CONTENT);
                vRewardData.m_sOKBtnText = MultLang.GetText(Txt.OK_gift);
                vRewardData.m_MsgType = SystemMessageControl.MsgKind.StringMsg;
            }
            else
            {
                // Every other code falls back to the not-qualified texts.
                vRewardData.m_sTopic = MultLang.GetText(Txt.LINKREWARD_NOT_QUALIFIED_TITLE);
                vRewardData.m_sContent = MultLang.GetText(Txt.LINKREWARD_NOT_QUALIFIED_CONTENT);
                vRewardData.m_sOKBtnText = MultLang.GetText(Txt.OK_gift);
                vRewardData.m_MsgType = SystemMessageControl.MsgKind.StringMsg;
            }

            // An exception from a malformed value skips this store, so any earlier link reward
            // message remains.
            m_LinkRewardData = vRewardData;
            Debug.Log("m_LinkRewardData: " + m_LinkRewardData);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.StackTrace);
        }
        Debug.Log("LoadScenePass ReceiveLinkRewardEventFun end ");
    }

    /// <summary>
    /// Maps a tournament error code to a dialog whose button always returns to the tournament
    /// lobby. Only the not-exist and closed codes keep the plain OK button text; every other code,
    /// including the default, shows the return-to-lobby text.
    /// </summary>
    private void ShowErrorMsg(int iErrorCode)
    {
        Txt vMessage = Txt.Default;
        Txt vBTNMsg = Txt.TOURNAMENT_ERROR_BTN_OK;
        PushBtnEventType vErrorOKBtnType = PushBtnEventType.NONE;
        switch ((CodeStatus)iErrorCode)
        {
            case CodeStatus.E_TOURNAMENT_ID_NOT_EXIST:
                {
                    vMessage = Txt.TOURNAMENT_ERROR_NOT_EXIST;
                    vErrorOKBtnType = PushBtnEventType.BackToTourLobby;
                    break;
                }
            case CodeStatus.E_TOURNAMENT_CLOSED:
                {
                    vMessage = Txt.TOURNAMENT_ERROR_CLOSED;
                    vErrorOKBtnType = PushBtnEventType.BackToTourLobby;
                    break;
                }
            case CodeStatus.E_TOURNAMENT_INIT_PLAYER_STATE_ERROR:
            case CodeStatus.E_TOURNAMENT_GAME_IS_UNDER_CONSTRUCTION:
                {
                    vMessage = Txt.TOURNAMENT_ERROR_RETURN_LOBBY;
                    vBTNMsg = Txt.TOURNAMENT_ERROR_BTN_RETURN_LOBBY;
                    vErrorOKBtnType = PushBtnEventType.BackToTourLobby;
                    break;
                }
            default: 
                {
                    vMessage = Txt.TOURNAMENT_ERROR_RETURN_LOBBY;
                    vBTNMsg = Txt.TOURNAMENT_ERROR_BTN_RETURN_LOBBY;
                    vErrorOKBtnType = PushBtnEventType.BackToTourLobby;
                    break;
                }
        }
        SystemMessageControl.SystemMsgShow(MsgPanel.gameObject, SystemMessageControl.MsgKind.StringMsg, vMessage, vErrorOKBtnType, Txt.NON, vBTNMsg);
    }
	
    /// <summary>
    /// Subscriptions here are undone one-for-one in OnDisable, so handlers never outlive the
    /// enabled component. The keypad is turned off while loading; Update and OnDestroy turn it back
    /// on.
    /// </summary>
    void OnEnable()
    {       
        NetworkConnt.Instance.ReceiveUpdateAppEvent += SetShowUpdateAppMsg;
        NetworkConnt.Instance.ReceiveLoginFailEvent += SetShowLoginFailMsg;
        NetworkConnt.Instance.ReceiveTourTimeDataEvent += ReceiveTourLiveDataEventFun;
        NetworkConnt.Instance.ReceiveLinkRewardEvent += ReceiveLinkRewardEventFun;
        NetworkConnt.Instance.ReceiveCollectCouponEvent += ReceiveCollectCouponEventFun;
               
        if (AndroidStub.Instance != null)
            AndroidStub.Instance.SetKeyPadEnable(false);
    }

    void OnDisable()
    {
        NetworkConnt.Instance.ReceiveUpdateAppEvent -= SetShowUpdateAppMsg;
        NetworkConnt.Instance.ReceiveLoginFailEvent -= SetShowLoginFailMsg;
        NetworkConnt.Instance.ReceiveTourTimeDataEvent -= ReceiveTourLiveDataEventFun;
        NetworkConnt.Instance.ReceiveLinkRewardEvent -= ReceiveLinkRewardEventFun;
        NetworkConnt.Instance.ReceiveCollectCouponEvent -= ReceiveCollectCouponEventFun;

        // The patch listener is removed only for PK tournaments, the only case in which
        // InitPKProcessData adds it.
        if (GameData.Instance.IsPKTournament && MonoSingleton<ResourceManager>.Instance != null)
        {
            MonoSingleton<ResourceManager>.Instance.RemovePatchFileEvent(OnPatch, false);
        }
    }

    /// <summary>
    /// References are cleared, and the two owned objects are destroyed immediately with asset
    /// destruction allowed. The keypad is re-enabled and the wait started in Start is cancelled.
    /// </summary>
    void OnDestroy()
    {
        Debug.Log("## LoadScenePass Destroy ####");
        LoadingPageRoot = null;
        GameLoadingPageRoot = null;
        LoadingLabel = null;
        ProccessBar = null;
        if (GameLoadingTempUse != null)
        {
            DestroyImmediate(GameLoadingTempUse, true);
            GameLoadingTempUse = null;
        }
        if (loadingObj != null)
        {
            DestroyImmediate(loadingObj, true);
            loadingObj = null;
        }
        if (AndroidStub.Instance != null)
            AndroidStub.Instance.SetKeyPadEnable(true);
        if (WaitCtrl.MonoRef != null) WaitCtrl.MonoRef.CancelWait();
    }

    /// <summary>
    /// Creates the PK loading page from the Resources prefab as a sibling of the game loading page,
    /// with zero local position and unit scale.
    /// </summary>
    private void SetPKLoading()
    {
        m_PKLoadingGO = Instantiate(Resources.Load("LoadingPage_Tournament")) as GameObject;
        m_PKLoadingGO.transform.parent = GameLoadingPageRoot.transform.parent; 
        m_PKLoadingGO.transform.localPosition = Vector3.zero;
        m_PKLoadingGO.transform.localScale = Vector3.one;
        m_PKLoadingGO.SetActive(true);
    }
    /// <summary>
    /// Runs once on the first MainGame frame of a PK game. A missing scene for MachineNO + 1 starts
    /// a download: the load is blocked and the watchdog and client wait switch to the download
    /// settings. It also asks the battle controller whether a join-round is needed.
    /// </summary>
    private void InitPKProcessData()
    {
        if (m_GM.Status == GameManager.State.MainGame)
        { 
            int gameID = GameData.Instance.sceneData.MachineNO + 1;

            if(!MonoSingleton<ResourceManager>.Instance.IsSceneExist(gameID))
            {
                m_bNeedDownloadGame = true;
                m_bIsGameExists = false;
                // The listener is registered before StartPatch, so no early patch event is missed.
                MonoSingleton<ResourceManager>.Instance.SetPatchFileEvent(OnPatch, true);
               

                MonoSingleton<ResourceManager>.Instance.StartPatch(gameID, false, true);

                NetworkForDisconnect.reset();
                // The download gets its own watchdog value of 300 in place of the one from Start.
                NetworkForDisconnect.setLoading(300);

                // The normal wait is replaced with the background one for the length of the
                // download.
                if (WaitCtrl.MonoRef != null)
                {
                    WaitCtrl.MonoRef.CancelWait();
                    WaitCtrl.MonoRef.StartWait(CLIENT_PROTECT_TYPE.WAIT_BACKGROUND);
                }
            }
            else
            {
                m_bNeedDownloadGame = false;
                m_bIsGameExists = true;
            }

            // Without a battle controller, m_bNeedJoinGame stays false and start-game is sent
            // without joining.
            if (BattleTourCtrl.Instance != null)
            {
                m_bNeedJoinGame = BattleTourCtrl.Instance.NeedJoinRound();
            }
        }
    }

    /// <summary>
    /// Sends the join-round request through the battle controller, with ReqJoinRoundCallback as its
    /// callback; without a controller, a dialog offers the way back to the PK lobby.
    /// </summary>
    private void SendJoinGameCmd()
    {
        if (BattleTourCtrl.Instance == null)
        {
            SystemMessageControl.SystemMsgShow(MsgPanel.gameObject
            , SystemMessageControl.MsgKind.StringMsg
            , Txt.TOURNAMENT_ERROR_RETURN_LOBBY
            , PushBtnEventType.BackToPKLobby
            , Txt.NON, Txt.TOURNAMENT_ERROR_BTN_RETURN_LOBBY); // because pkloading page use any mask panel on ui, so need to change z
            if (SystemMessageControl.MsgGameObject != null)
            {
                SystemMessageControl.MsgGameObject.transform.localPosition = new Vector3(0, 0, -10);
            }
        }
        else
        {
            BattleTourCtrl.Instance.ReqJoinRound(ReqJoinRoundCallback);
        }
    }

    /// <summary>
    /// Handles the join-round reply. A transport failure or null data only logs; m_bIsJoinGameOK
    /// stays false, and since the join counts as sent, Update does not send it again.
    /// </summary>
    private void ReqJoinRoundCallback(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok || arkData == null)
        {
            Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
            return;
        }

        // The reply's status id must be 0 and its data present for the join to count as accepted.
        JSON status_data = arkData.ToJSON("status");
        int error_status_id = status_data.ToInt("id");
        string error_status_msg = status_data.ToString("msg");
        JSON data_data = arkData.ToJSON("data");
        if (error_status_id != 0 || data_data == null)
        {
            Debug.LogError("伺服器回傳異常,跳錯誤or返回大廳-" + error_status_msg);
            m_bIsJoinGameOK = false;
            // On a rejected join, the PK flag is cleared, so later frames no longer take the PK
            // branches in Update; start-game counts as sent, so the rejected game is not started.
            GameData.Instance.IsPKTournament = false;
            m_bHasSentStartGameCmd = true;
            if (SystemMessageControl.MsgGameObject != null)
            {
                SystemMessageControl.MsgGameObject.transform.localPosition = new Vector3(0, 0, -10);
            }
            return;
        }

        // On the next frame Update sees the join as OK and sends start-game.
        m_bIsJoinGameOK = true;
    }
}
