using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using System.Linq;
using Ark;

/**
 *	大廳HOST
 */
public class LobbyHost : MonoBehaviour
{
    public enum LobbyState
    {
        Initializing,
        Tutorial,
        ReadyToShowMsg,
        Idle,
        LoadSceneToGame,
        LoadSceneToLobby,
        SlotsRaceMsgShow, // 快速比賽結果訊息, 最後顯示結果/訊息
        NewsShow, // 公告顯示
        WebShow, // 網頁 update生產 顯示
        ReadyToShowFlashSalePage,// 商城贈送倒計時跑完後，等到asset下完，商城贈送跳出來
        FlashSalePageShowUp,// 商城贈送倒計時跑完後，等到asset下完，商城贈送跳出來
        DaliyBonus,
        NotifyPlayerRank,
        WebObtain,
        Storage_receipt,
        WaitFor_Storgae_Callback,
        Show_Storage_Pay,
        OceanKing_showLVup,
        ShowSpecialSaleGift,
        WaitFor_SpecialSaleGift,
        ShowTreasureRecovery,
    }	

    public LobbyState m_LobbyState { get { return _State; } }
    public static LobbyPage st_LobbyPage = LobbyPage.Default; // 大廳頁面 判斷性
    public static int iMaxShowNameInSoCial = 12;
    public static int iNamePrintSizeLimit = 9;
    public static bool st_bIsShouldWebShow = true;
    public static string sFeedbackURL = string.Empty;   // set at LobbyHostAgent.cs
    public static string sFeedbackMsgUnReadNumURL = string.Empty;   // set at LobbyHostAgent.cs
    public static string s_strWebCouponAdress = string.Empty;   // set at LobbyHostAgent.cs
    public static string m_sWebThirdPartyAdress = string.Empty;
    public static LobbyHost Instance;

    public GameObject m_ThemeObject;

    // UI Panels
    [Header("All Panels")]
    public UILabel MacAddressLabel;
    public UIPanel LoadingPanel;
    public UIPanel DisconnectPanel;
    public UIPanel TopMsgPanel;
    public UIPanel UniformTopMsgPanel;
    public UIPanel MachineMenuPanel;
    // loading Page
    [Header("Loading Page GameObjects")]
    public GameObject LoadingPage;
    public GameObject LoadingBg;
    public GameObject GameLoadingPage;
    public UISlider LodingBar;
    // Special Bouns
    [Header("Special Bonus")]
    public GameObject SpecialBonusBtnOn;
    public GameObject SpecialBonusBtnOff;
    public UILabel SpecialBonusTimeLabel;
    private System.DateTime m_BoostedLeftDt;
    public UILabel BoostedLeftTimeLabel;
    public GameObject BoostedObj;
    public SuperBonusFadeCtrl m_SuperBonusFadeCtrl;
    public UILabel SPCollectLabel;
    public UILabelPlus[] m_SpecialBonusWin;
    private NetworkConnt m_pNetwork = NetworkConnt.Instance;
    public MachineMenuBuilder_NoPage m_MachineMenuBuilder;
    private float m_fConut1Sec = 1f;
    private BarManager m_BarManager = BarManager.Instance;
    private PlayerData userData = PlayerData.Instance;
    private int iMaxStarCnt = 5;
    // User Info Panel
    [Header("User Info Panel")]
    public GameObject userInfoPanel;
    private UserInfoUI userInfoPanelScript;
    private LobbyHostAgent m_LobbyHostAgent = LobbyHostAgent.Instance;
    //VIP
    [Header("Vip")]
    public UILabelPlus VIPLevel;
    private VIPInfo m_vipUpInfo;
    // Loading
    [Header("Loading")]
    public bool m_bIsLoadingCircleShow = false;
    public GameObject LoadingCircle;    // 大廳中間轉圈
    private LoginData m_LoginData = LoginData.Instance;
    private NetworkForPromo m_PromoData = NetworkForPromo.Instance;
    // ==================================================
    private LobbyState _State = LobbyState.Initializing;
    private LobbyState _LastState = LobbyState.Initializing;
    private bool _bIsStateChange = false;
    private Timer _waitForFlashSaleTimer = new Timer();
    private Timer _updateTimer = new Timer();
    private Timer _BoostedUpdateTimer = new Timer();
    private bool m_bIsPushSpBonus = false; // prevent multi-push
    private bool m_bIsSyncSpBonus = false; // 是否要手動更新bonus bar
    private bool m_bIsGetSpBonus_UpdateMoney = false; // 是否要手動更新現金
    [Header("Booleans")]
    public bool bNeedOpenSuperBonus = false; // 需要開啟Super Bonus
    public bool bIsShowSuperBonus = false; // 正在開啟Super Bonus
    public bool bAutoShowFinalStar = false;
    private bool m_bCheckingWebObtain = false; // show obtain msg

    public static bool st_bStartGetSlotRank = false;
    // SpBonus 用 ====================================================================
    [Header( "Effects" )]
    public GameObject m_getSpBonusAnimate;
    public UIFilledSprite[] m_SpBonusBarSp1;
    public GameObject[] m_SpEffectObj;
    public GameObject SuperBounsAnimate;
	public UITexture m_userTextureBig; //用戶頭像
    // Top Bar Btn
    public TopBarControl m_TopBarCtrl;
    // Lobby Audio					
    public MainGameAudioManager LobbyAudioMager;
    private bool bLastButtonSound = false;
    private bool bTurnToDailyGame = false;
    private double fCount = 10;
    // =========================
    // Friend Show
    public static int iSocialGifts = 0;
    public static int iSocialConfirms = 0;
    public static int iSocialAccepts = 0;
    public static int iSocialCoupon = 0;
    public static bool bNeedReloadSocialData = false;
    public GameObject SocialFriendShow;
    public GameObject SocialGiftShow;
    public GameObject InputFiledControl;
    public GameObject ObjNumberAni;
    private NumberAnimation UserMoneyAni = null;
    private bool bDoDailyBonusEffect = false;
    public static bool bNeedDoSuperBonus = false;
    public static double dEntryDailyGameMoney = 0;
    public static double dDailyGetMoney = 0;
    public bool bReloadDoFlag = false;
    private string sShowNickName = string.Empty;
    private bool m_bIsShouldShowLoginFailMsg = false;
    private bool m_bIsLoginFailMsgShouldShowCloseBtn = false;
    public static int iFeedbackMsgUnReadNum = 0;
    // 優惠圖片下載確認，因為讀不到Lobby機率性
    private bool m_bIsGetPromoPic = false;
    private bool m_bIsSomethingShowInFront = false;
    public bool m_isInviteTutorialOn;
    public int m_InviteStepID;
    public GameObject m_SuperBonusObj;
    public GameObject m_SpecialBonusObj;

    // Flash Sale
    private bool m_bCheckVipUp;
    private bool m_bShowFlashSale = false;
    private static bool _sbIsAutoShowFlashSaleAtLobby = false;
    //ocean king data
    private JSON m_OceanKingResultData = null;
    private int userCanPlayNo;
    private MachineStartMenu m_MachineStartMenu;

    public SpecialSaleGiftBtnCtrl m_SpecialSaleGiftBtnCtrl;

    public void SetFlashSaleAutoShowUp()
    {
        _sbIsAutoShowFlashSaleAtLobby = true;
    }

    public bool GetIsSomethingShowInFront()
    {
        return m_bIsSomethingShowInFront;
    }

    public void SetIsSomethingShowInFront(bool bIsSomethingShowInFront)
    {
        Debug.Log("SetIsSomethingShowInFront: " + bIsSomethingShowInFront, Debug.PrintLevel.all);
        m_bIsSomethingShowInFront = bIsSomethingShowInFront;
    }

    IEnumerator testCorountine()
    {
        
        while (true)
        {
            Debug.Log("!!!!", Debug.PrintLevel.all);
            yield return null;
        }
    }

    private void setSpBonusBarFillAmonut(int iTimes, float fAmonut) // iTimes [0, 3], fAmonut [0, 1]
    {
        if (fAmonut < 0f) fAmonut = 0f;

        if ( iTimes >= ( iMaxStarCnt - 1 ) ) // 最後一次
        {
            TigerCtrl.ShowGameObject( m_SpecialBonusObj, false );
            TigerCtrl.ShowGameObject( m_SuperBonusObj, true );
        }
        else
        {
            TigerCtrl.ShowGameObject( m_SpecialBonusObj, true );
            TigerCtrl.ShowGameObject( m_SuperBonusObj, false );
        }

        int iBarIndex = iTimes - 1;
        if ( iBarIndex < 0 )
        {
            for ( int i = 0; i < m_SpBonusBarSp1.Length; i++ )
            {
                m_SpBonusBarSp1[i].fillAmount = 0f;
            }
            return;
        }

        if ( m_SpBonusBarSp1[iBarIndex] != null )
        {
            m_SpBonusBarSp1[iBarIndex].fillAmount = fAmonut;
        }

        for ( int i = 0; i < m_SpBonusBarSp1.Length; i++ )
        {
            if (i > iBarIndex)
            {
                m_SpBonusBarSp1[i].fillAmount = 0f;
            }
        }
    }
	
	void OnDestroy()
	{
		Debug.Log("LobbyHost OnDestroy");
        if (m_MachineStartMenu != null) {
            m_MachineStartMenu.DecideMachineEvent -= HandleDecideMachineEvent;
            m_MachineStartMenu = null;
        }

        LobbyHost.Instance = null;

        BuyCtrl.s_StorageReceiveCallback -= this.DoStorageCallback;
    }

	#region 系統訊息
	public void ShowCouldUpdateWindow(){
		SystemMessageControl.SystemUpdateAppMsgShow(DisconnectPanel.gameObject, false);
	}
	#endregion

    private void initUserTexture()
	{
        Debug.Log( "initUserTexture" , Debug.PrintLevel.all);
        if (!string.IsNullOrEmpty( userData.m_sFBID ) || !string.IsNullOrEmpty( userData.m_sTwitterPicURL ))
        {
            StartCoroutine(setUserTextureFromFile());
			StartCoroutine(DownloadProfilePic());
        }
	}

    public byte[] ReadFile( string path )
    {
        byte[] buff = null;

        FileInfo fileInfo = new FileInfo( path );
        long iSize = fileInfo.Length;

        using ( FileStream fs = new FileStream( path, FileMode.Open, FileAccess.Read ) )
        using ( BinaryReader br = new BinaryReader( fs ) )
        {
            buff = br.ReadBytes( (int)iSize );
        }

        return buff;
    }

    private IEnumerator DownloadProfilePic()
    {
        userData.setWebsite();

        if ( !string.IsNullOrEmpty(userData.m_sFBID) ) // 1. FB picture
        {
            string sFBWebLargePic = PlayerData.getFBLargePicWeb(userData.m_sFBID);
            string sSelfFolder = PlayerData.ProfileFolder();
            string sFBWebSquarePic = PlayerData.getFBPicWeb(userData.m_sFBID);
            string sFBPicFolder = PlayerData.FBPicFolder();
            string sFBPicFileName = userData.getSelfFBPicFilename();

            Debug.Log("DownloadProfilePic sFBWebLargePic: " + sFBWebLargePic, Debug.PrintLevel.all);

            yield return StartCoroutine(NetworkForDownload.FileDownload(sFBWebLargePic, sSelfFolder, sFBPicFileName));
            yield return StartCoroutine(NetworkForDownload.FileDownload(sFBWebSquarePic, sFBPicFolder, sFBPicFileName));

        }
        else if ( !string.IsNullOrEmpty( userData.m_sTwitterPicURL ) ) // 2. Twitter picture
        {
            string sSelfFolder = PlayerData.ProfileFolder();
            string sTWPicFolder = PlayerData.TWPicFolder();
            string sTWPicFileName = userData.getSelfTWPicFilename();

            Debug.Log("DownloadProfilePic sTWWebLargePic: " + userData.m_sTwitterPicURL, Debug.PrintLevel.all);
            Debug.Log("DownloadProfilePic sSelfFolder: " + sSelfFolder, Debug.PrintLevel.all);
            Debug.Log("DownloadProfilePic sTWPicFolder: " + sTWPicFolder, Debug.PrintLevel.all);
            Debug.Log("DownloadProfilePic sTWPicFileName: " + sTWPicFileName, Debug.PrintLevel.all);

            yield return StartCoroutine(NetworkForDownload.FileDownload(userData.m_sTwitterPicURL, sSelfFolder, sTWPicFileName));
            yield return StartCoroutine(NetworkForDownload.FileDownload(userData.m_sTwitterNormalPicURL, sTWPicFolder, sTWPicFileName));

        }

        PlayerData.Instance.m_bIsGetPic = true;
    }

    private void setUserTexture(WWW Pic)
    {
        if (Pic == null)
        {
            Debug.LogError("setUserTexture Pic == null");
            return;
        }

        if ( Pic.error != null || ( Pic.bytes != null && Pic.bytes.Length == 0 ) )
        {
            Debug.LogError("Pic.error: " + Pic.error);
            if ( Pic.bytes != null )
                Debug.LogError("Pic.bytes.Length: " + Pic.bytes.Length);
            return;
        }

        try
        {
            m_userTextureBig.mainTexture = Pic.texture;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.StackTrace);
        }

        float fHeight = 0f, fWidth = 0f;
        float fX = 0f, fY = 0f;
        float fXDiff = 1f, fYDiff = 1f;
        float fHalfDiff = 0.0f;

        Debug.Log("height: " + fHeight + ", width: " + fWidth, Debug.PrintLevel.all);
        if (fHeight != fWidth) // 縮方形
        {
            fHalfDiff = SpFun.fAbs(fHeight - fWidth);
            if (fHeight > fWidth)
            {
                fY = fHalfDiff / 2f / fHeight;
                fXDiff = fWidth / fHeight;
            }
            else
            {
                fX = fHalfDiff / 2f / fWidth;
                fYDiff = fHeight / fWidth;
            }
        }

        Rect rect = new Rect(fX, fY, fXDiff, fYDiff);
        m_userTextureBig.uvRect = rect;
		m_userTextureBig.gameObject.SetActiveRecursively(true);
    }

    private IEnumerator setUserTextureFromFile()
    {
        userData.setWebsite();

        string sFileURL = string.Empty;
        if ( !string.IsNullOrEmpty( userData.m_sFBID ) )
		{
			sFileURL = userData.getSelfFBPicPath();
		}
        else if ( !string.IsNullOrEmpty( userData.m_sTwitterPicURL ) )
        {
            sFileURL = userData.getSelfTWPicPath();
        }

        WWW Pic = null;
		Debug.Log("setUserTextureFromFile sFileURL: " + sFileURL, Debug.PrintLevel.all);
        if ( sFileURL != null && sFileURL != string.Empty )
        {
            if ( !File.Exists( sFileURL ) )
            {
				Debug.Log("setUserTextureFromFile file not exists sFileURL: " + sFileURL, Debug.PrintLevel.all);
				yield break;
            }
            Pic = new WWW( "file://" + sFileURL );
            yield return Pic;

            if ( BaseFunc.IsJPG( Pic ) )
            {
                setUserTexture( Pic );
            }
            else
            {
                Debug.LogError("setUserTextureFromFile: " + sFileURL + " is not JPG");
            }
        }
	}

	public bool getIsLoadingCircleShow() {
		return m_bIsLoadingCircleShow;
	}

	public void ShowLoadingCircle(bool bIsShow, float fWaitTime = 70f) {
		Debug.Log("Lobby.ShowLoadingCircle: " + bIsShow, Debug.PrintLevel.all);

		m_bIsLoadingCircleShow = bIsShow;
		LoadingCircle.SetActiveRecursively(bIsShow);

		if (bIsShow == true) {
			NetworkForDisconnect.setLoading(fWaitTime);
		} else {
			NetworkForDisconnect.cancelLoading();
		}
	}

	public void PushSpecialBonusBtn(){        
        if (PlayerData.Instance.m_tutorialStateID == 1 && PlayerData.Instance.m_isTutorialOn == true) {
            TutorialStep1Next();
        }
		Debug.Log("Lobby.PushSpecialBonusBtn");
		Debug.Log("m_bIsPushSpBonus: " + m_bIsPushSpBonus);

		if (m_bIsPushSpBonus) return;

		m_bIsPushSpBonus = true;

		// sound
		if (bLastButtonSound == false && userData.m_iSpBonusState == (iMaxStarCnt - 1))
		{
			MainGameAudioManager.Instance.PlayDoUISound(true);
			bLastButtonSound = true;
			ActiveLoadingPanel( true );
		}

        Debug.Log( "userData.m_iSpBonusState: " + userData.m_iSpBonusState + ", userData.m_fSpBonusTime: " + userData.m_fSpBonusTime );
		m_pNetwork.sendGetSpecialBonus();
		Debug.Log("Lobby.PushSpecialBonusBtn - end");
	}

	public void PushSuperBonusBtn(){ //觸發超棒獎勵
		Debug.Log("Lobby.PushSuperBonusBtn - begin");
		
		Debug.Log("bLastButtonSound: " + bLastButtonSound);
		Debug.Log( "userData.m_iSpBonusState: " + userData.m_iSpBonusState + ", iMaxStarCnt" + iMaxStarCnt);
		Debug.Log("userData.m_fSpBonusTime: " + userData.m_fSpBonusTime);
		if (bLastButtonSound == false && userData.m_iSpBonusState == (iMaxStarCnt - 1))
		{
			MainGameAudioManager.Instance.PlayDoUISound(true);
			bLastButtonSound = true;
		}
		
		if (userData.m_iSpBonusState >= (iMaxStarCnt - 1) && userData.m_fSpBonusTime == -1)
        {
            StartDailyGame();
        }
		else
	    {
             m_pNetwork.sendGetSpecialBonus();
        }
        Debug.Log("Lobby.PushSuperBonusBtn - end");
	}

    private void StartDailyGame()
    {
		bTurnToDailyGame = true;
        SpBonusBtnForceShowOff();
        m_getSpBonusAnimate.SetActiveRecursively(false);
        bIsShowSuperBonus = false;
        bNeedOpenSuperBonus = false;
        bAutoShowFinalStar = false;
        dEntryDailyGameMoney = UserMoneyAni.currentNumber;
        Debug.Log("StartDailyGame - dEntryDailyGameMoney: " + dEntryDailyGameMoney);
        dDailyGetMoney = 0;
        GameManager.Instance.LoadPassSceneToDailyGame();
    }
	
	private void ReceiveGetSpBonusEventFun( object sender, EventArgs e )
	{
		Debug.Log("Lobby.ReceiveGetSpBonusEventFun");
		
		NetworkConnt.ReceiveGetSpecialBonusArgs args = e as NetworkConnt.ReceiveGetSpecialBonusArgs;
        if (args.m_dAmount == 0 && args.m_iSpBonusTime > -1) {
            NetworkConnt.Instance.SetDisconnect(ErrorType.CleintProtect, (int)CodeStatus.STATUS_CODE_ERR_CLIENT_SHOULD_NOT_SEND_GET_SP_CMD, string.Empty, string.Empty, string.Empty, true);
            return;
        }

        userData.m_iSpBonusState = Convert.ToInt16(args.m_iSpBonusState);
        userData.m_fSpBonusTime = Convert.ToSingle(args.m_iSpBonusTime) + 1; // +一秒下次重接才會恢復， 在CheckNowStarBonus()才-1,
        userData.m_SpBonusTimeDt = System.DateTime.Now.AddSeconds(userData.m_fSpBonusTime);        
 
        m_BoostedLeftDt = System.DateTime.Now.AddSeconds(args.m_dBoostedLeftTime);
        if (args.m_dBoostedLeftTime > 0)
        {
            BoostedObj.SetActive(true);
        }
        else
        {
            BoostedObj.SetActive(false);
        }
		
		AppActiveStatus.st_bResetCountSpecialBonusTime = true;
		
        //not do other things when is last btn or final get( time = -1 ) for showing super bonus anim
        if (args.m_iSpBonusState == (iMaxStarCnt - 1) && args.m_iSpBonusTime == -1)
        {
            bLastButtonSound = true;
            if (bAutoShowFinalStar) // 沒按就跳出來
            {
                m_bIsPushSpBonus = false;
            }
        }
        else if ( ( args.m_iSpBonusState >= iMaxStarCnt ) && args.m_iSpBonusTime == -1 )
        {
            StartDailyGame();
        }
        else if ( args.m_dAmount > 0 ) // 只是為了加錢動作
        {
            userData.m_dMoneyNum = args.m_dBalance;
            m_bIsGetSpBonus_UpdateMoney = true;
        }
        else
        {
            m_bIsPushSpBonus = false;
            m_bIsSyncSpBonus = true;
        }
      

        Debug.Log("userData.m_iSpBonusState: " + userData.m_iSpBonusState + ", ");
        
		
		Debug.Log("Lobby.ReceiveGetSpBonustEventFun - end");
	}

    private void HandleDecideMachineEvent(object sender, EventArgs e)
    {
        MachineStartMenu.DecideMachineArgs decideMachineArgs = e as MachineStartMenu.DecideMachineArgs;
        GameData.Instance.sceneData.MachineNO = decideMachineArgs.ID;//set to datum
        Debug.Log("GameData.Instance.sceneData.MachineNO" + GameData.Instance.sceneData.MachineNO);
        if (GameData.Instance.IsCanEnterGame() == false)
        {
            Debug.Log("No Open");
            return;
        }
        Debug.Log("Open");
    
        if (!GameData.Instance.IsCanNetworkInGame())
        {
            Debug.Log("GameManager.Instance.m_bIsNetworkMode = false;");
            GameManager.m_bIsNetworkMode = false;
        }

        _State = LobbyState.LoadSceneToGame;
    }

    private void HandleLoadAssetBundleCompleteEvent(object sender, EventArgs e)
    {
        GameManager.AssetBundleArgs assetBundleArgs = e as GameManager.AssetBundleArgs;
        if (assetBundleArgs.LoaderType == AssetBundleLoader.AssetTypes.MachineMenu)
        {
            RebuildMachineMenu(assetBundleArgs.AssetBundle);
        }
    }

    private void TryToBuildMachineMenu()
    {
        Debug.Log("TryToBuildMachineMenu");

        AssetBundle menuAsset = GameManager.Instance.GetLoadedAssetBundle(GameConfig.Instance.MachineMenuAssetBundleName);
        if (menuAsset != null)
        {
            this.RebuildMachineMenu(menuAsset);
        }
        else
        {
            GameManager.Instance.LoadMachineMenu();   
        }
    }

    private void RebuildMachineMenu(AssetBundle menuAsset)
    {
        Debug.Log("RebuildMachineMenu(AssetBundle menuAsset)");
    }

    private void EnterTournamentLobby()
    {
        ActiveLoadingPanel(true);
        if (GameManager.Instance.m_bIsSoundOn && MainGameAudioManager.Instance != null) {
            MainGameAudioManager.Instance.PlayStartMachineSound();
        }
        _State = LobbyState.Idle;
        GameManager.Instance.LoadPassSceneToTournament();
    }

    private void EnterVIPLobby()
    {
        ActiveLoadingPanel(true);
        if (GameManager.Instance.m_bIsSoundOn && MainGameAudioManager.Instance != null) {
            MainGameAudioManager.Instance.PlayStartMachineSound();
        }
        _State = LobbyState.Idle;
        GameManager.Instance.LoadPassSceneToVIPLobby();
    }

    void Awake()
    {
        GameManager.Instance.LoadAssetBundleCompleteEvent += new EventHandler(HandleLoadAssetBundleCompleteEvent);
    }

	void Start(){
        if (ExternalCall.Instance != null)
        {
            ExternalCall.Instance.setAppsFlyerUserID(PlayerData.Instance.m_sAutoID);
        }

        // set platformJS when gameObject is ready
        #if UNITY_WEBGL && !PC_VERSION
            NetworkForConfig.Instance.setPlatformCallbackJS();
        #endif

        st_LobbyPage = LobbyPage.Lobby;
		Debug.Log("LobbyHost.st_LobbyPage: " + st_LobbyPage, Debug.PrintLevel.all);

		// UI panels
		if ( LoadingPanel != null )
		{
			LoadingPanel.gameObject.SetActive(true);
		}
		if ( DisconnectPanel != null )
		{
			DisconnectPanel.gameObject.SetActive(true);
		}


        if ( ResourceManager.Instance != null && DeviceInformation.IsWifiConnect() )
        {
            ResourceManager.Instance.ResetCheckTime();
        }

        GameManager.Instance.bOpenBuyCoin = false;
        m_bIsSomethingShowInFront = false;
        bIsShowSuperBonus = false;
        bNeedOpenSuperBonus = false;
        bAutoShowFinalStar = false;
        bTurnToDailyGame = false;
        bDoDailyBonusEffect = false;
        m_bIsPushSpBonus = false;

        Instance = this;
        GameManager.Instance.bOpenTool = false;
        st_bStartGetSlotRank = true;
        initUserTexture();
        if (GameManager.Instance.m_bIsShowTheSameAccountExist) {
            Txt whyFail = Txt.Please_Check_If_You_Are_Playing;
            switch (m_pNetwork.StartGameFailStatus) {
                case CodeStatus.STATUS_CODE_ERR_ANOTHER_DEVICE_IS_PLAYING:
                    whyFail = Txt.Please_Check_If_You_Are_Playing;
                    break;
                case CodeStatus.STATUS_CODE_ERR_OCEAN_KING_PLAYING:
                    whyFail = Txt.OCEAN_KING_IS_PLAYING;
                    break;
                default:
                    break;
            }
            GameManager.Instance.m_bIsShowTheSameAccountExist = false;
            m_pNetwork.StartGameFailStatus = CodeStatus.STATUS_CODE_OK;

            SystemMessageControl.SystemMsgShow(DisconnectPanel.gameObject, SystemMessageControl.MsgKind.StringMsg, whyFail
                                    , PushBtnEventType.NONE, Txt.NON, Txt.NON);
        }

        GameData.Instance.m_bIsEnteredBonus = false;
        GameData.Instance.m_bIsBonusNowEnd = false;
        GameData.Instance.m_bIsBonusEnd = false;
        GameData.Instance.m_bIsShowWinAtTopBar = false;
        GameData.Instance.setPropsIndex(PropsInfo.PropsType.Default);

        userInfoPanelScript = userInfoPanel.GetComponent<UserInfoUI>();
		userInfoPanel.SetActive(false); //關閉用戶資訊面板
		//set SpecialBonus
        SpecialBonusTimeLabel.gameObject.SetActive(false);
		
		//loading state
		_State = LobbyState.Initializing;
        LodingBar.sliderValue = 0f;

        m_MachineStartMenu = UnityEngine.Object.FindObjectOfType(typeof(MachineStartMenu)) as MachineStartMenu;
        if (m_MachineStartMenu != null)
        {
            m_MachineStartMenu.DecideMachineEvent += HandleDecideMachineEvent;
        }

        SpBonusBtnOn(false);
        InputFiledControl.GetComponent<CheckInput>().checkType = CheckInput.CheckType.unCheck;
        ReflashSocialFriendShow();
        ReflashSocialGiftShow();
        UserMoneyAni = ObjNumberAni.GetComponent<NumberAnimation>();;

        DeviceInformation.st_sDeviceType = DeviceInformation.DeviceType();

        AppActiveStatus.st_bStartCountSpecialBonusTime = true;

        Debug.Log("SEND SOCIAL_NETWORK_INVITE_TIP CMD -------------------------------");
        NetworkConnt.Instance.sendSOCIAL_NETWORK_INVITE_TIP();
        PlayerData.Instance.m_isTutorialOn = false;

        if (PlayerData.Instance.m_iDecorateAmount > 0)
        {
            SocialDecoratePlayerDecoUI.sNewPlayerDecoratePrefabAndSetInfo(
                MachineMenuPanel.gameObject, new Vector3(-284, -306, -50), new Vector3(0.7f, 0.7f, 0.7f),
                PlayerData.Instance.m_iDecorateAmount, true, true
                );
        }

        GameData.Instance.ResetModuleType();

        if (m_ThemeObject != null)
        {
            switch (GameData.Instance.iThemeMode)
            {
                case 1:
                    m_ThemeObject.SetActive(true);
                    MotherDayUICtrl tCtrl = m_ThemeObject.GetComponent<MotherDayUICtrl>();
                    if (tCtrl != null)
                    {
                        tCtrl.ChangeSpriteAlpha();
                    }
                    break;
                default:
                    m_ThemeObject.SetActive(false);
                    break;
            }
        }

        // set special bonus money
        foreach (var label in m_SpecialBonusWin)
        {
            label.text = string.Format("{0:N0}", (userData.m_dSuperBonusAmount > 0) ? userData.m_dSuperBonusAmount : userData.m_dSpBonusAmount);
        }
        
        userData.m_dSuperBonusAmount = 0;
        
        if (TacoCtrl.Instance != null)
        {
            TacoCtrl.Instance.Init();
        }
        else
        {
            Debug.LogError("TacoCtrl.Instance = null");
        }

        ChangeVipLv(-1);
        
        if ( BuyCtrl.s_ReSaleCoinInfo.enable == false || BuyCtrl.s_ReSaleGemInfo.enable == false ) {
            BuyCtrl.Instance.SendGetReSale( );
        }


        BuyCtrl.s_StorageReceiveCallback += this.DoStorageCallback;

        m_BoostedLeftDt = System.DateTime.Now.AddSeconds(GameData.Instance.m_dBoostedLeftTime);
        if (GameData.Instance.m_dBoostedLeftTime > 0)
        {
            BoostedObj.SetActive(true);
        }
        else
        {
            BoostedObj.SetActive(false);
        }
	}

    private void ReceiveInviteTipFun( object sender, EventArgs e )
    {
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;

        Debug.Log( "InviteFriendUI ReceiveInviteTipFun " + args.m_iCode );
        Debug.Log("enable - " + args.m_Data["enable"]);
        Debug.Log("tutorial_flag - " + args.m_Data["tutorial_flag"]);
        Debug.Log("mark - " + args.m_Data["mark"]);

        if ( args.m_iCode == 0 )
        {
            PlayerData.Instance.m_isInviteCodeVisible = Convert.ToBoolean(args.m_Data["visible"]);
            Debug.Log("PlayerData.Instance.m_isInviteCodeVisible: " + PlayerData.Instance.m_isInviteCodeVisible);
            PlayerData.Instance.m_isInviteCodeEnable = Convert.ToBoolean(args.m_Data["enable"]);
            PlayerData.Instance.m_isInviteTutorialOn = Convert.ToBoolean(args.m_Data["tutorial_flag"]);
            PlayerData.Instance.m_isHasInviteMark = Convert.ToBoolean(args.m_Data["mark"]);
            Debug.Log("Save Invite Info");
        }
    }

    private void UpdateSpecialBonusTime( int iSpBonustime )
	{
        if ((iSpBonustime - 1) < 0)
        {
            iSpBonustime = 0;
        }
        else
        {
            iSpBonustime--;
        }

		if ( iSpBonustime == 0 )
		{
			SPCollectLabel.gameObject.SetActive(true);
		}
		else
		{
			SPCollectLabel.gameObject.SetActive(false);
			SpecialBonusTimeLabel.gameObject.SetActive(true);
			SpecialBonusTimeLabel.text = BaseFunc.getTimeString(iSpBonustime);
		}
	}

    IEnumerator setDeactiveBySec( GameObject obj, float fSec )
    {
		SpBonusBtnOn(false);
        yield return new WaitForSeconds(fSec);
		m_bIsPushSpBonus = false;
        PlaySpBonusAnimation(userData.m_iSpBonusState);
        obj.SetActiveRecursively(false);
    }

    IEnumerator ReadyDoSuperBonusEffect( float fSec )
    {
        yield return new WaitForSeconds(fSec);
        SpBonusBtnOn(false);        
        if (m_BarManager != null)
        {
            SpBonusBtnForceShowOff();
            m_BarManager.SetMoneyNum(dEntryDailyGameMoney);
            m_BarManager.UpdateAddMoneyNum(dDailyGetMoney);
            UserMoneyAni.SetIsForceLock(false);
            m_getSpBonusAnimate.SetActiveRecursively(true);
            StartCoroutine(WaitSuperEffectBySec(m_getSpBonusAnimate, 3.8f));
            bDoDailyBonusEffect = true;
        }
    }

    IEnumerator WaitSuperEffectBySec(GameObject obj, float fSec)
    {        
        SpecialBonusBtnOff.SetActive(true);
        yield return new WaitForSeconds(fSec);
        bDoDailyBonusEffect = false;
        m_getSpBonusAnimate.SetActiveRecursively(false);
        foreach (var label in m_SpecialBonusWin)
        {
            label.text = string.Format("{0:N0}", userData.m_dSpBonusAmount);
        }
    }

	void Update () 
    {
        if ( _BoostedUpdateTimer.IsAbove( 1f, false ) )
        {
            if (m_BoostedLeftDt.Subtract(System.DateTime.Now).TotalSeconds > 0)
            {
                if (!BoostedObj.activeSelf)
                {
                    BoostedObj.SetActive(true);
                }
                BoostedLeftTimeLabel.text = BaseFunc.getTimeString((float)m_BoostedLeftDt.Subtract(System.DateTime.Now).TotalSeconds);
                m_SuperBonusFadeCtrl.ChangeMode(SuperBonusFadeCtrl.Mode.Boosted);
            }
            else
            {
                BoostedObj.SetActive(false);
                m_SuperBonusFadeCtrl.ChangeMode(SuperBonusFadeCtrl.Mode.Normal);
            }
        }

        if (m_bIsLoadingCircleShow != LoadingCircle.activeSelf)
        {
            ShowLoadingCircle(m_bIsLoadingCircleShow);
        }

        if (m_bIsShouldShowLoginFailMsg == true)
        {
            ShowLoadingCircle(false);
            m_bIsShouldShowLoginFailMsg = false;
            if (DisconnectPanel != null)
                SystemMessageControl.SystemGuestOrFacebookMsgShow(DisconnectPanel.gameObject, m_bIsLoginFailMsgShouldShowCloseBtn);
        }

        if ( bNeedReloadSocialData )
		{
			bNeedReloadSocialData = false;
			ReflashSocialFriendShow();
		    ReflashSocialGiftShow();
		}

        if ( bReloadDoFlag == true )
		{
			bReloadDoFlag = false;
            st_bStartGetSlotRank = true;
		}

        if (bIsShowSuperBonus)
        {
            // 按鈕狀態防呆
            if ( SpecialBonusBtnOn.activeSelf == true )
            {
                Debug.LogError( "SpecialBonusBtnOn is on" );
            }
            if ( SpecialBonusBtnOff.activeSelf == true )
            {
                Debug.LogError( "SpecialBonusBtnOff is on" );
            }
        }

		fCount += Time.deltaTime;
		if( fCount > 10 )
		{
			fCount = 0;
		}

		if ( userData.m_bIsFBUpdate ) // fb 資料更新
		{
            userData.m_bIsFBUpdate = false;
            initUserTexture();
		}

		if( userData.m_bIsGetPic )
		{
			userData.m_bIsGetPic = false;
            StartCoroutine(setUserTextureFromFile());
		}
		
		if ( m_bIsGetSpBonus_UpdateMoney ) // 手動更新現金
		{
            KnockSys.Instance.GetSpecialBonus_InARow7Days();
			m_bIsGetSpBonus_UpdateMoney = false;
			m_BarManager.UpdateMoneyNumbers( true );
			m_getSpBonusAnimate.SetActiveRecursively(true);
            SpBonusBtnForceShowOff();
			StartCoroutine(setDeactiveBySec(m_getSpBonusAnimate, 3.8f));
		}

        if (m_bIsSyncSpBonus)
        {
            m_bIsSyncSpBonus = false;
            SpBonusBtnOn(false); 
            PlaySpBonusAnimation(userData.m_iSpBonusState);
        }
      
		// spBonus barState
		if ( userData.m_fSpBonusTime > 0 )
		{
			UpdateSpecialBonusTime( (int)userData.m_fSpBonusTime );
		}
		else
		{
			if (userData.m_iSpBonusState == iMaxStarCnt - 1)
			{
                if (!bAutoShowFinalStar)
                {
                    bAutoShowFinalStar = true;
				    PlaySpBonusAnimation(iMaxStarCnt);
                }                

				if (bIsShowSuperBonus == false)
				{
					StartCoroutine(AutoShowFinalStart(1f));
				}
			}
            else if ( userData.m_iSpBonusState == iMaxStarCnt )
            {
                if ( bIsShowSuperBonus == false )
                {
                    SpBonusBtnOn( true );
                }
            }
		    else if ( m_bIsPushSpBonus == false ) // 沒按過的話
			{
                SpBonusBtnOn( true );
			}
            userData.m_fSpBonusTime = -1;
        }
		
		if ( sShowNickName != userData.m_sNickName )
        {
			sShowNickName = userData.m_sNickName;
        }
		
		//Set Money Label
		if( m_pNetwork.getIsUserInfoReceived() )
		{
			m_BarManager.UpdateLvNumbers();
            m_BarManager.UpdateExpNumbers( false );
            m_BarManager.SetMoneyNum( userData.m_dMoneyNum - m_LobbyHostAgent.GetPromoRewardMoney() );
            m_BarManager.SetTicketNum( userData.m_iTicketBalance - m_LobbyHostAgent.GetPromoRewardTicket() );
			Debug.Log("userData.m_dMoneyNum - m_LobbyHostAgent.GetPromoRewardMoney(): " + (userData.m_dMoneyNum - m_LobbyHostAgent.GetPromoRewardMoney()));
			Debug.Log("userData.m_iTicketBalance - m_LobbyHostAgent.GetPromoRewardTicket(): " + (userData.m_iTicketBalance - m_LobbyHostAgent.GetPromoRewardTicket()));
			if ( m_LoginData.bNeedReloadUserData == true )
			{
				m_LoginData.bNeedReloadUserData = false;
				m_pNetwork.setIsUserInfoReceived( false );
			}
		}

        _bIsStateChange = false;
        if (_LastState != _State)
        {
            _LastState = _State;
            _bIsStateChange = true;
            _updateTimer.Reset();
            Debug.Log("[LobbyHost] NowState = " + _State.ToString());
        }

        switch (_State)
        {
            case LobbyState.Initializing:

                LoginData.Instance.SaveLastConnectType();
                CheckNowBonusStars();
                m_BarManager.InitObj();
				
                m_BarManager.UpdateLvNumbers();
                m_BarManager.UpdateExpNumbers( false );
                m_BarManager.SetMoneyNum(userData.m_dMoneyNum - m_LobbyHostAgent.GetPromoRewardMoney());
                m_BarManager.SetTicketNum(userData.m_iTicketBalance - m_LobbyHostAgent.GetPromoRewardTicket());
                if (GameData.Instance.m_OceanKingData != null)
                {
                    Debug.Log( "[LobbyHost] Get OceanKing result Data!! Data: " + GameData.Instance.m_OceanKingData.jsonData.serialized);
                    m_OceanKingResultData = GameData.Instance.m_OceanKingData.jsonData;  
                    if(m_OceanKingResultData.fields.ContainsKey( "data" ) && m_OceanKingResultData.ToJSON("data") !=null && m_OceanKingResultData.ToJSON( "data" ).fields.ContainsKey( "level_up_reward" ) )
                    {
                        var reward =  m_OceanKingResultData.ToJSON( "data" ).ToDouble( "level_up_reward" );
                        if(reward > 0 && userData.m_dMoneyNum - reward >= 0)
                        {
						    m_BarManager.SetMoneyNum(userData.m_dMoneyNum - reward);
                        }
                    }
                }
                KnockSys.Instance.RecordTourWinStatus();
				Debug.Log("userData.m_dMoneyNum - m_LobbyHostAgent.GetPromoRewardMoney(): " + (userData.m_dMoneyNum - m_LobbyHostAgent.GetPromoRewardMoney()));
				Debug.Log("userData.m_iTicketBalance - m_LobbyHostAgent.GetPromoRewardTicket(): " + (userData.m_iTicketBalance - m_LobbyHostAgent.GetPromoRewardTicket()));
                NetworkForDisconnect.setLoading();

                if ( GameManager.Instance.Status == GameManager.State.VIPLobby )
                {
                    m_MachineMenuBuilder.BuildMachineMenu(GameData.Instance.m_VIPGameInfoList, PlayerData.Instance.m_iLvNum, PlayerData.Instance.m_iVIPType, true);
                }
                else
                {
                    m_MachineMenuBuilder.BuildMachineMenu(GameData.Instance.m_GamesInfoList, PlayerData.Instance.m_iLvNum, PlayerData.Instance.m_iVIPType, false);
                }

				LobbyAudioMager.PlayLobbyBGM(1f);

                if ( PlayerData.Instance.m_dRookieReward != 0 ) // 菜鳥App驗證成功
                {
                    m_BarManager.SetMoneyNum(userData.m_dMoneyNum - PlayerData.Instance.m_dRookieReward);
                    PlayerData.Instance.m_dRookieReward = 0;
                    SystemMessageControl.ShowBindRewardMsg( DisconnectPanel.gameObject, true );
                }
                Debug.Log("PlayerData.Instance.m_isTutorialOn:" + PlayerData.Instance.m_isTutorialOn);
                if ( PlayerData.Instance.m_isTutorialOn == false )
                {
                    // 判斷是否要進教學模式
                    if ( PlayerData.Instance.m_isInviteTutorialOn )
                    {
                        _State = LobbyState.Tutorial;
                    }
                    else if ( ( PlayerData.Instance.m_tutorialStateID == 1 ) ||
                        ( PlayerData.Instance.m_tutorialStateID == 2 && PlayerData.Instance.m_tutorialStepID < 3 ) )
                    {
                        _State = LobbyState.Tutorial;
                    }
                    else if ( PlayerData.Instance.m_tutorialStateID == 3 && PlayerData.Instance.m_tutorialStepID < 2 )
                    {
                        _State = LobbyState.Tutorial;
                    }
                    else
                    {
                        _State = LobbyState.ReadyToShowMsg;
                    }
                }
                else
                {
                    if ( PlayerData.Instance.m_isInviteTutorialOn )
                    {
                        _State = LobbyState.Tutorial;
                    }
                    else
                    {
                        _State = LobbyState.ReadyToShowMsg;
                    }
                }
                Debug.Log("_State:" + _State);
                m_bCheckingWebObtain = false;
                break;
            case LobbyState.Tutorial:
                if ( LobbyHostAgent.Instance.GetIsSomethingShowInFront() == false )
                {
                    if ( PlayerData.Instance.m_isTutorialOn == false )
                    {
                        if ( ( PlayerData.Instance.m_tutorialStateID == 1 ) ||
                            ( PlayerData.Instance.m_tutorialStateID == 2 && PlayerData.Instance.m_tutorialStepID < 3 ) )
                        {
                            if ( m_MachineStartMenu != null )
                            {
                                m_MachineStartMenu.transform.FindChild( "SubWindow" ).GetComponent<UIDragPageManager>().NoPageChange = true;
                            }
                            PlayerData.Instance.m_isTutorialOn = true;
                            LobbyHostAgent.Instance.SetIsSomethingShowInFront( true );
                            PlayTutorialStep1();
                        }
                        else if ( PlayerData.Instance.m_tutorialStateID == 3 && PlayerData.Instance.m_tutorialStepID < 2 )
                        {
                            PlayerData.Instance.m_isTutorialOn = true;
                            LobbyHostAgent.Instance.SetIsSomethingShowInFront( true );
                            PlayTutorialStep3();
                        }
                    }

                    if ( PlayerData.Instance.m_isInviteTutorialOn && m_isInviteTutorialOn == false && m_InviteStepID == 0 )
                    {
                        LobbyHostAgent.Instance.SetIsSomethingShowInFront( true );
                        m_isInviteTutorialOn = true;
                        m_InviteStepID = 1;
                        GameObject topMsgAnchorObject = GameUtils.FindGameObjectInParent( TopMsgPanel.gameObject, " Anchor" );
                        GameObject FlowLinePrefab = Resources.Load( "Panel Invite Tutorial Step1" ) as GameObject;
                        GameObject FlowLine = Instantiate( FlowLinePrefab, Vector3.zero, Quaternion.identity ) as GameObject;
                        FlowLine.name = "Panel Invite Tutorial Step1";
                        FlowLine.transform.parent = topMsgAnchorObject.transform;
                        FlowLine.transform.localScale = Vector3.one;
                        FlowLine.transform.localPosition = new Vector3(0f, 0f, -4000f);
                        FlowLine.transform.FindChild("Screen Blocker/Mask").GetComponent<UITexture>().material.SetTexture("_Mask", MaskTool.setMask(156, 80, new Vector2(48f, 0f), new Vector2(66f, 7f)));
                        FlowLine.transform.FindChild("TutorialSound").GetComponent<TutorialSoundMgr>().PlayTutorial_Window_In(); // sound
                    }
                }
                break;
            case LobbyState.ReadyToShowMsg:
                if ( LobbyHostAgent.Instance.GetIsSomethingShowInFront() == false )
                {
                    if ( NetworkForPromo.Instance != null )
                    {
                        // 第一次對話框 第一次優惠圖片下載 第一次公告
                        if ( ( m_PromoData.IsPromoPicShow && NetworkForPromo.st_bShouldShowNews )
                        || m_PromoData.IsPromoRewardShow )
                        {
                            if ( getIsLoadingCircleShow() == false )
                            {
                                ShowLoadingCircle( true );
                            }
                        }
                    }
                    if ( m_LobbyHostAgent.IsShowTourRewardMsg() || m_LobbyHostAgent.IsShowWebPayMsg() )
                    {
                        if ( getIsLoadingCircleShow() == false )
                        {
                            ShowLoadingCircle( true );
                        }
                    }
                    _State = LobbyState.LoadSceneToLobby;
                    Debug.Log("_State:" + _State);
                }
                break;
            case LobbyState.Idle:
                if ( PlayerData.Instance.m_isInviteTutorialOn )
                {
                    _State = LobbyState.Tutorial;
                }
                GameData.Instance.m_bIsFirstEnterLobby = false;
                break;
            case LobbyState.WebObtain:
                if ( m_bCheckingWebObtain == false && SystemMessageControl.IsMsgShow == false
                    && m_LobbyHostAgent.IsBuyCoinPageOpen() == false && GetIsSomethingShowInFront() == false )
                {
                    VpObtainedMsg.VpOptianFinished += ShowWebProduct;
                    Debug.Log( "DoWebObtain()" );
                    DoWebObtain();
                    m_bCheckingWebObtain = true;
                }
                break;
            case LobbyState.Storage_receipt:
                if ( SystemMessageControl.IsMsgShow == false
                    && m_LobbyHostAgent.IsBuyCoinPageOpen() == false && GetIsSomethingShowInFront() == false )
                {
                    Debug.Log( "DoStoragePay()" );
                    DoStoragePay();
                }
                break;
            case LobbyState.WaitFor_Storgae_Callback:
                break;
            case LobbyState.Show_Storage_Pay:
                if ( SystemMessageControl.IsMsgShow == false
                    && m_LobbyHostAgent.IsBuyCoinPageOpen() == false && GetIsSomethingShowInFront() == false )
                {
                    if ( BuyCtrl.Instance.StorageProductDataList.Count > 0 )
                    {
                        GetProductData getProductData = BuyCtrl.Instance.StorageProductDataList[0];
                        BuyCtrl.Instance.StorageProductDataList.RemoveAt( 0 );

                        if (getProductData.m_type == GetProductData.TYPE.STORAGE_TREASURE)
                        {
                            TreasureGame.TreasureController treasureController = DisconnectPanel.transform.GetComponentInChildren<TreasureGame.TreasureController>();
                            if (treasureController != null)
                            {
                                int boxid = getProductData.m_TreauserProduct.BoxID;
                                if (treasureController.BoxID != boxid)
                                {
                                    treasureController.ReEnter();
                                }
                                else
                                    treasureController.OnBuyFinished(getProductData.m_TreauserProduct);
                            }
                            else
                                ShowUIManager.Instance.ShowTreasureBoxUI();
                        }
                        else if(getProductData.m_RotaryData.IsResult())
                        {
                            SystemMessageControl.ShowRotaryWheel(DisconnectPanel.gameObject, getProductData);
                        }
                        else
                        {
                            if (getProductData.m_RotaryData.IsInit())
                            {
                                SystemMessageControl.RotaryWheelData = getProductData;
                            }
                            SystemMessageControl.ShowBuyInfoWithVpAdd( DisconnectPanel.gameObject, true, getProductData );
                        }

                        if ( BuyCtrl.Instance.StorageProductDataList.Count <= 0 )
                        {
                            _State = LobbyState.WaitFor_SpecialSaleGift;
                        }
                    }
                    else
                    {
                        _State = LobbyState.WaitFor_SpecialSaleGift;
                    }
                }
                break;
            case LobbyState.WaitFor_SpecialSaleGift:
                if (_bIsStateChange)
                {
                    _updateTimer.Reset();
                }
                // BuyCtrl.s_FlashSaleInfo.m_isGetData msg秀之前必須要拿到值
                if ((BuyCtrl.s_FlashSaleInfo_VipUp.m_isGetData && 
                     BuyCtrl.s_FlashSaleInfo_LvUp.m_isGetData && 
                     BuyCtrl.s_FlashSaleInfo_Birthday.m_isGetData)
                    || _updateTimer.IsAbove(3f, true))
                {
                    _State = LobbyState.ShowSpecialSaleGift;
                }
                break;
            case LobbyState.ShowSpecialSaleGift:
                if (_bIsStateChange && GameData.Instance.m_bIsFirstEnterLobby)
                {
                    m_SpecialSaleGiftBtnCtrl.OnSpecialSaleGiftBtn(false);
                }
                else if (m_SpecialSaleGiftBtnCtrl.IsShowAllSale)
                {
                    _State = LobbyState.ReadyToShowFlashSalePage;
                }
                break;
            case LobbyState.OceanKing_showLVup:
                if ( SystemMessageControl.IsMsgShow == false
                    && m_LobbyHostAgent.IsBuyCoinPageOpen() == false && GetIsSomethingShowInFront() == false )
                {
                    if( m_OceanKingResultData != null 
                        && m_OceanKingResultData.fields.ContainsKey( "data" ) 
                        && m_OceanKingResultData.ToJSON("data") !=null
                        && m_OceanKingResultData.ToJSON( "data" ).fields.ContainsKey( "level_up" ))
                    {
                        NetworkConnt.Instance.OC_SetLevelUpData(m_OceanKingResultData, "data");
                        SystemMessageControl.LvUpMsgShow( DisconnectPanel.gameObject );
                    }
                    GameData.Instance.m_OceanKingData = null;
                    _State = LobbyState.WebObtain;
                }
                break;
            case LobbyState.LoadSceneToGame:
                GameManager.Instance.LoadPassSceneForLobbyToMain();
                if ( userData.m_fSpBonusTime <= 0)
                {
                    PlayerData.Instance.m_bIsNeedNotify = false;
                }
                _State = LobbyState.Idle;
                break;
            case LobbyState.LoadSceneToLobby:
                if ( _sbIsAutoShowFlashSaleAtLobby )
                {
                    NetworkForDisconnect.cancelLoading();
                    _State = LobbyState.ReadyToShowFlashSalePage;
                    Debug.Log("_State:" + _State);
                    _waitForFlashSaleTimer.Reset();
                }
                else
                {
                    LodingBar.sliderValue += Time.deltaTime * 2f;

                    if (LodingBar.sliderValue == 1)
                    {
                        if (GameManager.m_bIsNetworkMode)
                        {
                            if (PlayerData.Instance.m_dRookieReward != 0) // 菜鳥Server驗證成功
                            {
                                m_BarManager.SetMoneyNum(userData.m_dMoneyNum - PlayerData.Instance.m_dRookieReward);
                                PlayerData.Instance.m_dRookieReward = 0;
                                SystemMessageControl.ShowBindRewardMsg(DisconnectPanel.gameObject, true);
                            }
                            // 1. News Promo Pic Download
                            else if (m_PromoData != null &&
                                ((m_PromoData.IsPromoPicShow && NetworkForPromo.st_bShouldShowNews) || m_PromoData.IsPromoRewardShow))
                            {
                                m_PromoData.IsPromoPicShow = false;
                                m_PromoData.IsPromoRewardShow = false;
                                if (NetworkForPromo.Instance.getIsPreparedPromoImage() == false && getIsLoadingCircleShow() == false)
                                {
                                    ShowLoadingCircle(true);
                                }
                                _State = LobbyState.SlotsRaceMsgShow;
                            }
                            else if (m_LobbyHostAgent.IsShowTourRewardMsg() || m_LobbyHostAgent.IsShowWebPayMsg())
                            {
                                _State = LobbyState.SlotsRaceMsgShow;
                            }
                            else if (m_LobbyHostAgent.HaveSocialGiftNeedShow())
                            {
                                _State = LobbyState.SlotsRaceMsgShow;
                            }
                            else if (!NetworkForPromo.st_bShouldShowNews)
                            {
                                _State = LobbyState.SlotsRaceMsgShow;
                            }
                            else
                            {
                                _State = LobbyState.OceanKing_showLVup;
                            }
                            NetworkForDisconnect.cancelLoading();
                        }
                        else
                        {
                            _State = LobbyState.Idle;
                        }
                    }
                }
                break;
            case LobbyState.SlotsRaceMsgShow:
                if (_bIsStateChange)
                {
                    ShowLoadingCircle(false);
                }
                if ( SlotsRaceParseData.Instance != null )
                {
                    if ( SlotsRaceParseData.Instance.m_IsNoMsgShowing )
                    {
                        _State = LobbyState.NewsShow;
                    }
                }
                else
                {
                    _State = LobbyState.NewsShow;
                }
                break;
            case LobbyState.NewsShow:
                if (m_bIsGetPromoPic == false && NetworkForPromo.Instance != null)
                {
                    if (NetworkForPromo.Instance.getIsPreparedPromoImage())
                    {
                        ShowLoadingCircle(false);
                        m_bIsGetPromoPic = true;
                    }
                    else
                    {
                        if(getIsLoadingCircleShow() == false)
                        {
                            ShowLoadingCircle(true);
                        }
                    }
                }
                if ( SystemMessageControl.IsMsgShow == false && getIsLoadingCircleShow() == false
                    && m_LobbyHostAgent.IsBuyCoinPageOpen() == false && GetIsSomethingShowInFront() == false )
                {
                    if ( m_LobbyHostAgent.IsShowWebPayMsg() )
                    {
                        m_LobbyHostAgent.ShowOneWebPayMsg();
                    }
                    else if( m_LobbyHostAgent.IsShowPromoRewardMsg() )
                    {
                        m_LobbyHostAgent.ShowPromoRewardMsg();
                    }
                    else if ( m_LobbyHostAgent.IsShowTourRewardMsg() )
                    {
                        m_LobbyHostAgent.ShowOneTourRewardMsg();
                    }
                    else if ( m_LobbyHostAgent.HaveSocialGiftNeedShow() )
                    {
                        m_LobbyHostAgent.ShowSocialGiftMsg();
                    }
                    else if ( m_LobbyHostAgent.IsShowOthersRewardMsg() )
                    {
                        m_LobbyHostAgent.ShowOtherRewardMsg();
                    }
                    else if (IsShowNewsMsg() && NetworkForPromo.st_bShouldShowNews)
                    {
                        ShowOneNewsMsg();
                    }
                    else if (IsShowNewsMsg() && !NetworkForPromo.st_bShouldShowNews)
                    {
                        ShowOneNewsMsg();
                    }
                    else if (VIPUpCtrl.Instance.IsVIPUp)
                    {
                        VIPUpCtrl.Instance.IsVIPUp = false;
                        SystemMessageControl.VIPUpMsgShow(DisconnectPanel.gameObject, VIPUpCtrl.Instance.VIPUpInfo);
                    }
                    else
                    {
                        if (NetworkForPromo.Instance != null)
                        {
                            NetworkForPromo.Instance.setHasNewsMsgShowed(true);
                        }
                        _State = LobbyState.OceanKing_showLVup;
                    } 
                }
                break;
            case LobbyState.WebShow:
                if (SystemMessageControl.IsMsgShow == false && getIsLoadingCircleShow() == false
                    && m_LobbyHostAgent.IsBuyCoinPageOpen() == false && GetIsSomethingShowInFront() == false)
                {
                    if (!string.IsNullOrEmpty(AnnounceCtrl.Instance.NewsWebSite) && st_bIsShouldWebShow)
                    {
                        st_bIsShouldWebShow = false;
                        ShowWebMsg(AnnounceCtrl.Instance.NewsWebSite);
                    }
                    _State = LobbyState.NotifyPlayerRank;
                }
                break;
            case LobbyState.ReadyToShowFlashSalePage:
                if (_bIsStateChange)
                {
                    _updateTimer.Reset();
                }
                if (BuyCtrl.s_FlashSaleInfo.m_isGetData)
                {
                    _State = LobbyState.FlashSalePageShowUp;
                }
                else if (_updateTimer.IsAbove(3f, true))
                {
                    _State = LobbyState.ShowTreasureRecovery;
                }
                break;
            case LobbyState.FlashSalePageShowUp:
                if ( BuyCtrl.s_FlashSaleInfo.enable == true &&
                    SystemMessageControl.IsMsgShow == false &&
                    m_LobbyHostAgent.IsBuyCoinPageOpen() == false &&
                    GetIsSomethingShowInFront() == false &&
                    GameData.Instance.m_bIsShowFlashSale == false &&
                    m_TopBarCtrl != null )
                {
                    m_TopBarCtrl.ShowFlashSaleUI( false );
                    SetIsSomethingShowInFront( true );
                    _State = LobbyState.ShowTreasureRecovery;
                }
                else if ( BuyCtrl.s_FlashSaleInfo.enable == false )
                {
                    _State = LobbyState.ShowTreasureRecovery;
                }

                break;
            case LobbyState.ShowTreasureRecovery:
                if ( SystemMessageControl.IsMsgShow == false && GetIsSomethingShowInFront() == false &&
                     m_LobbyHostAgent.IsBuyCoinPageOpen() == false && m_TopBarCtrl != null )
                {
                    m_TopBarCtrl.TreasureChest.CallTreasureGame();
                    _State = LobbyState.Idle;
                }
                break;
            case LobbyState.DaliyBonus:
                if (SystemMessageControl.IsMsgShow == false && getIsLoadingCircleShow() == false 
                    && m_LobbyHostAgent.IsBuyCoinPageOpen() == false && GetIsSomethingShowInFront() == false)
                {
                    SetIsSomethingShowInFront(true);
                    ShowLoadingCircle(true);
                    DailyBonusShow(true);
                    _State = LobbyState.NotifyPlayerRank;
                }
                break;
            case LobbyState.NotifyPlayerRank:
                GameObject Notify = GameObject.Find("NotifyPlayerRank(Clone)");
                if (Notify != null)
                {
                    NotifyPlayerRank NotifyObj = Notify.GetComponent<NotifyPlayerRank>();
                    if (NotifyPlayerRankData.m_bIsLoginAndShowGlobalRank)
                    {
                        NotifyObj.b_IsLoginState = true;
                        NotifyPlayerRankData.m_bIsLoginAndShowGlobalRank = false;
                        NotifyObj.b_IsReceiveTotal = true;
                        NotifyObj.b_IsReceiveSingle = true;
                        NotifyObj.SetInfoToNotifyRankData();                
                        Debug.Log("GameObject.Find NotifyRankObj", Debug.PrintLevel.all);
                    }
                }
                _State = LobbyState.Idle;
                break;

            default:
                break;
        }

        if (bNeedDoSuperBonus)
        {
            bNeedDoSuperBonus = false;
            UserMoneyAni.SetCurrentNumberNow(dEntryDailyGameMoney);
            Debug.Log("StartDailyGame - dEntryDailyGameMoney: " + dEntryDailyGameMoney);
            UserMoneyAni.SetIsForceLock(true);
            SpBonusBtnForceShowOff();
            StartCoroutine(ReadyDoSuperBonusEffect(0));
        }
	}

    private void ResetNewsMsgByType(NewsMsg.type type)
    {
        for (int i = 0; i < NetworkForPromo.Instance.m_ShowPopupQueue.Count; i++)
        {
            NewsMsg newsMsg = NetworkForPromo.Instance.m_ShowPopupQueue.Dequeue();
            if (newsMsg.m_type == type)
            {
                NetworkForPromo.Instance.m_ShowPopupQueue.Enqueue(newsMsg);
            }
        }            
    }

    private void onFlashSaleCloseBtnClick(object o, EventArgs e)
    {


    }

    private void DoWebObtain()
    {
        BuyCtrl.Instance.SendWebReceiveCmd();
    }

    private void DoWebObtainCallback( string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData )
    {
        if ( status != ArkClient.ResultStatus.Ok )
        {
            Debug.LogError("DoWebObtainCallback: arkType=" + sArkType + " arkStatus=" + status + " error=" + www.error);
            this._State = LobbyState.Storage_receipt;
            return;
        }

        if ( cmdData == null )
        {
            Debug.Log( "DoWebObtainCallback data = null" );
            this._State = LobbyState.Storage_receipt;
            return;
        }

        ShowWebProduct( this, null );
    }

    private void DoStoragePay()
    {
        if (!BuyCtrl.Instance.HandleStorageAndUnfinishReceipt())
        {
            _State = LobbyState.WaitFor_SpecialSaleGift;
        }
        else
        {
            _State = LobbyState.WaitFor_Storgae_Callback;
        }
    }

    private void DoStorageCallback( string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData )
    {
        if ( BuyCtrl.Instance.StorageProductDataList.Count <= 0 )
        {
            _State = LobbyState.WaitFor_SpecialSaleGift;
        }
        else
        {
            _State = LobbyState.Show_Storage_Pay;
        }
    }

    private void ShowWebProduct( object sender, EventArgs args )
    {
        GetProductData getProductData = null;
        if (BuyCtrl.Instance.WebProductDataList != null)
        {
            if (BuyCtrl.Instance.WebProductDataList.Count > 0)
            {
                getProductData = BuyCtrl.Instance.WebProductDataList[0];
                BuyCtrl.Instance.WebProductDataList.RemoveAt( 0 );
            }
        }

        if (getProductData == null)
        {
            _State = LobbyState.Storage_receipt;

            VpObtainedMsg.VpOptianFinished -= ShowWebProduct;
            return;
        }
        SystemMessageControl.ShowBuyInfoWithVpAdd( DisconnectPanel.gameObject, true, getProductData );
    }

    private void ShowMessage(string sMsgWords)
    {
        Debug.Log("sMsgWords: " + sMsgWords);
        SystemMessageControl.SystemMsgShow( DisconnectPanel.gameObject,
                        SystemMessageControl.MsgKind.StringMsg, sMsgWords, PushBtnEventType.UpdateMoney, 
                        string.Empty, string.Empty, true, true);
    }

    private void SpBonusBtnOn( bool bIsSpBonus )
    {
        if (bDoDailyBonusEffect) 
        {
            return;
        }

        if ( bTurnToDailyGame )
        {
            bTurnToDailyGame = false;
            return;
        }

        if( bIsShowSuperBonus )
        {
            SpBonusBtnForceShowOff();
            return;
        }
  
		if( SpecialBonusBtnOn.activeSelf != bIsSpBonus || SpecialBonusBtnOff.activeSelf == bIsSpBonus )
		{
            SpecialBonusBtnOn.SetActiveRecursively(bIsSpBonus);
            SpecialBonusBtnOff.SetActive( !bIsSpBonus );
			UpdateSpecialBonusTime( (int)userData.m_fSpBonusTime );
            Debug.Log("SpBonusBtnOn " + userData.m_fSpBonusTime);
			CheckSPEffectActive( bIsSpBonus, userData.m_iSpBonusState ); // 同步更新spbonus bar
            
		}
    }

    private void SpBonusBtnForceShowOff()
    {
        if(SpecialBonusBtnOn != null)
        {
            SpecialBonusBtnOn.SetActiveRecursively(false);
        }
        if(SpecialBonusBtnOff != null)
        {
            SpecialBonusBtnOff.SetActive(false);
        }
    }

    public void ProfileBtnOn()
    {
        if(Instance != null) {//if is in lobby then display tag
            if (Instance.GetIsSomethingShowInFront()) {
                return;
            } else {
                Instance.SetIsSomethingShowInFront(true);
            }
        }

        UIPanel userInfoUIPanel = userInfoPanel.GetComponent<UIPanel>();
        SocialUIStarter.TweenInExistPanel(userInfoUIPanel, false);
        userInfoPanelScript.UpdateAllData();
    }

    public void ChangeVipLv(int Level = -1)
    {
		VIPLevel.text = Level > -1 ?
			Level.ToString() : PlayerData.Instance.m_iVIPLv.ToString();
    }

    public void ActiveLoadingPanel(bool active)
    {
        if (LoadingPage != null)
        {
            LoadingPage.SetActiveRecursively(active);
			LodingBar.sliderValue = 0f;
        }
    }
		
    public void ActiveGameLoadingPage(bool active)
    {
        if (GameLoadingPage != null)
        {
            if (active == true)
            {
				GameLoadingPage.gameObject.transform.localPosition = Vector3.zero;
            }
            else
            {
				GameLoadingPage.gameObject.transform.localPosition = new Vector2(0, -3000);
            }
        }
    }


    private void PlaySpBonusAnimation( int iTimes )
    {
		if (m_bIsPushSpBonus) return;
		StartCoroutine(setSpBonusBarFillAmonutProgressive(iTimes));
    }

	private IEnumerator setSpBonusBarFillAmonutProgressive( int iTimes )
	{
		float fStart = 0f, fEnd = 1f, fTotalDiff = 0.8f;
		float fPerDiff = 0f, fTime = 0f;
		Timer timerForDiff = new Timer(); timerForDiff.Reset();
		fPerDiff = ( fEnd - fStart ) / fTotalDiff; // per second
		while ( fTime <= fTotalDiff )
		{
			fTime = timerForDiff.GetTime();
			setSpBonusBarFillAmonut( iTimes, fStart + fTime * fPerDiff );
			yield return null;
		}
		setSpBonusBarFillAmonut( iTimes, fEnd );
	}

    private void CheckSPEffectActive( bool bShow, int iTimes )
    {
        for ( int i = 0; i< m_SpEffectObj.Length; i++ )
        {
            if ( i < iTimes )
            {
                m_SpEffectObj[i].SetActive( bShow );
            }
        }
    }

    private void CheckNowBonusStars()
    {
		if ( userData.m_iSpBonusState >= iMaxStarCnt - 1 && userData.m_fSpBonusTime <= 0f )
        {
			bNeedOpenSuperBonus = true;
		}

        bIsShowSuperBonus = false; // 重連時 不會reset
        SuperBounsAnimate.SetActiveRecursively(false);
		if ( bNeedOpenSuperBonus )
		{
            bAutoShowFinalStar = true;
			bNeedOpenSuperBonus = true;
			ShowSuperBonus();
		}
		else
		{
			Debug.Log("this.bNeedOpenSuperBonus: " + bNeedOpenSuperBonus);
            setSpBonusBarFillAmonut(userData.m_iSpBonusState, 1.0f);
        }

		bLastButtonSound = false;
	}
	
    private void ShowSuperBonus()
    {
        if ( bNeedOpenSuperBonus == false ) return;

		SpBonusBtnForceShowOff();
        SuperBounsAnimate.SetActiveRecursively(true);
        UpdateSpecialBonusTime((int)userData.m_fSpBonusTime);
        bIsShowSuperBonus = true;
        CheckSPEffectActive(true, iMaxStarCnt);
    }

    public void ReflashSocialFriendShow()
    {
        if ( SocialFriendShow != null )
        {
            SocialFriendShow.GetComponent<ItemConter>().AutoChangeShowSize(iSocialAccepts + iSocialConfirms + iSocialCoupon);
        }
    }
	public void ReflashSocialGiftShow()
	{
		if ( SocialGiftShow != null )
		{
		   SocialGiftShow.GetComponent<ItemConter>().AutoChangeShowSize(iSocialGifts);
		}
	}

	private IEnumerator AutoShowFinalStart(float fSec)
	{
		yield return new WaitForSeconds(fSec);   
		bNeedOpenSuperBonus = true;
		ShowSuperBonus();
		base.StopCoroutine("AutoShowFinalStart");
	}

	#region News Msg
    public bool IsShowNewsMsg()
    {
        bool bIsShouldShowNewsMsg = false;
        if ( m_PromoData != null && m_PromoData.m_ShowPopupQueue != null && m_PromoData.m_ShowPopupQueue.Count > 0 )
        {
            bIsShouldShowNewsMsg = true;
        }
        else
        {
            bIsShouldShowNewsMsg = false;
        }
        Debug.Log( "IsShowNewsMsg: " + bIsShouldShowNewsMsg );
        return bIsShouldShowNewsMsg;
    }

    public bool ShowOneNewsMsg()
    {
        Debug.Log("ShowOneNewsMsg");
        bool bIsShowOne = false;
        if ( m_PromoData != null && m_PromoData.m_ShowPopupQueue != null && m_PromoData.m_ShowPopupQueue.Count > 0 )
        {
            try
            {
                NewsMsg newsMsg = m_PromoData.m_ShowPopupQueue.Dequeue();
                SetIsSomethingShowInFront( true );
                SystemMessageControl.SystemNewsMsgShow( DisconnectPanel.gameObject, newsMsg );
                bIsShowOne = true;
            }
            catch ( Exception e )
            {
                Debug.Log( e.Message );
                bIsShowOne = false;
            }
        }
        else
        {
            bIsShowOne = false;
        }
        return bIsShowOne;
    }
    #endregion

    #region Web Msg
    public void ShowWebMsg( string strAddress, SystemMessageControl.OrientationType orientationType = SystemMessageControl.OrientationType.SENSOR_LANDSCAPE )
    {
        SystemMessageControl.OrientationTypeValue = orientationType;
        Debug.Log("ShowWebMsg");
        try
        {
            SetIsSomethingShowInFront( true );
            SystemMessageControl.WebWindowMsgShow( DisconnectPanel.gameObject, true, strAddress);
        }
        catch ( Exception e )
        {
            Debug.LogError( e.Message );
            Debug.LogError( e.StackTrace );
        }

    }
    #endregion
	
	#region 按鈕連結

    private void SetShowLoginFailMsg( object sender, EventArgs e )
    {
        NetworkConnt.ReceiveLoginFailArgs args = e as NetworkConnt.ReceiveLoginFailArgs;
        m_bIsLoginFailMsgShouldShowCloseBtn = args.m_bIsShowCloseBtn;
        m_bIsShouldShowLoginFailMsg = true;
    }


    private void OnEnable()
    {
        NetworkConnt.Instance.ReceiveLoginFailEvent += this.SetShowLoginFailMsg;
        NetworkConnt.Instance.ReceiveGetSpBonusEvent += this.ReceiveGetSpBonusEventFun;
		BuyCtrl.s_WebReceiveCallback += this.DoWebObtainCallback;
        NetworkConnt.Instance.ReceiveInviteTip += this.ReceiveInviteTipFun;
    }

    private void OnDisable()
    {
        NetworkConnt.Instance.ReceiveLoginFailEvent -= this.SetShowLoginFailMsg;
        NetworkConnt.Instance.ReceiveGetSpBonusEvent -= this.ReceiveGetSpBonusEventFun;
		BuyCtrl.s_WebReceiveCallback -= this.DoWebObtainCallback;
        NetworkConnt.Instance.ReceiveInviteTip -= this.ReceiveInviteTipFun;
        LobbyAudioMager.StopLobbyBGM();
    }



		
    private void PlayTutorialStep1()
    {
        if (m_MachineStartMenu != null)
        {
            m_MachineStartMenu.transform.FindChild("SubWindow").GetComponent<UIDragPageManager>().NoPageChange = true;
        }
        GameObject topMsgAnchorObject = GameUtils.FindGameObjectInParent(TopMsgPanel.gameObject, " Anchor");

        GameObject FlowLinePrefab = Resources.Load("Panel Tutorial Step1") as GameObject;
        GameObject FlowLine = Instantiate(FlowLinePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        FlowLine.name = "Panel Tutorial Step1";
        FlowLine.transform.parent = topMsgAnchorObject.transform;
        FlowLine.transform.localPosition = Vector3.zero;

        FlowLine.transform.localScale = Vector3.one;

        if (PlayerData.Instance.m_tutorialStateID == 1)
        {
            FlowLine.GetComponent<FlowLine>().SetCurrentFlow( "step1" );
        }
        else if ( PlayerData.Instance.m_tutorialStateID == 2 && PlayerData.Instance.m_tutorialStepID < 3 )
        {
            FlowLine.GetComponent<FlowLine>().SetCurrentFlow( "step4_1" );
        }
        FlowLine.GetComponent<FlowLine>().PlayInAnim();
    }

    public void TutorialStep1Next()
    {
        GameObject tuStep1 = GameObject.Find( "Panel Tutorial Step1" );
        if (tuStep1 != null)
        {
            tuStep1.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL( "condition", true );
        }
    }
	
	//step3(尚未開放)
	private void PlayTutorialStep3()
    {

		
		
        GameObject topMsgAnchorObject = GameUtils.FindGameObjectInParent(TopMsgPanel.gameObject, " Anchor");

        GameObject FlowLinePrefab = Resources.Load("Panel Tutorial Step3") as GameObject;
        GameObject FlowLine = Instantiate(FlowLinePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        FlowLine.name = "Panel Tutorial Step3";
        FlowLine.transform.parent = topMsgAnchorObject.transform;
        FlowLine.transform.localPosition = Vector3.zero;

        FlowLine.transform.localScale = Vector3.one;

		FlowLine.GetComponent<FlowLine>().SetCurrentFlow("step1_1");
       
		
        FlowLine.GetComponent<FlowLine>().PlayInAnim();
    }

    private void TutorialStep3Next()
    {
        GameObject tuStep3 = GameObject.Find("Panel Tutorial Step3");
        if (tuStep3 != null)
        {
            tuStep3.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);
        }
    }

    #region battle tournament button and function ==================================

    public void ToBattleTournament()
    {
        if (MainGameAudioManager.Instance != null)
        {
			MainGameAudioManager.Instance.PlayDoUISound(true);
        }

        GameManager.Instance.LoadPassSceneToPKLobby();
    }


    #endregion

    #region 新的DailyBonus

    public void DailyBonusShow(bool testflag = false)
    {
        GameObject tuStep = GameUtils.FindGameObjectInParent( UniformTopMsgPanel.gameObject, "ScaleLayer" );

        GameObject FlowLinePrefab = Resources.Load("DailyBonus" ) as GameObject;
        GameObject TutorialTagFlow = Instantiate(FlowLinePrefab) as GameObject;
        ShowLoadingCircle( false );
    }

    private void DailyBonusClose()
    {
    }

    #endregion

    /// <summary>The back key in the lobby asks whether to leave the app.</summary>
    public void OpenExitPopup()
    {
        SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.ExitAppMsg);
    }

    #endregion

}
