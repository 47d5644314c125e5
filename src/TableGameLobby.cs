/*
 * Runs the table-game lobby scene. Awake requests the table-game list and subscribes to its
 * arrival. Update builds the top bar on the first frame, builds the game menu once the arrival
 * event has set m_IsDataReady, and hides the loading circle when both are done. It also keeps the
 * audio manager's mute in step with the game's sound setting. LoadGame shows the loading panel,
 * waits 1.5 seconds, then loads through GameManager.LoadTableGame for "FishHunter_Init" or
 * LoadPassSceneToTableGame for any other name.
 */
using UnityEngine;
using System.Collections;
using Fai;

/// <summary>
/// for TableGame Lobby : show map && select game
/// </summary>
public class TableGameLobby : MonoSingleton<TableGameLobby> 
{
    private TableGameData       m_TableGame = null;
    public  TableGameMenu       m_GameMenu;
    public  GameObject          m_TopBarRoot;
    public  GameObject          m_MsgRoot;
    public  GameObject          m_LoadingCircle;
    public  AudioManager        m_AudioMgr;

    private string              m_strTopbarPrefab   = "TopBarPrefab";
    /// <summary>
    /// Set by the arrival event; Update uses it to build the menu once and then resets it.
    /// </summary>
    private bool                m_IsDataReady       = false;
    private bool                m_TimerUse          = false;
    private Timer               m_Timer             = new Timer();

    private bool                m_bIsBuildTopbarFinished;
    private bool                m_bIsBuildMenuFinished;

    /// <summary>
    /// Last sound state pushed to m_AudioMgr; Update calls SyncMute only when this differs from
    /// GameManager's setting.
    /// </summary>
    private bool                m_bIsSoundOn;


    #region API
    public void LoadGame( string strGameName )
    {
        // Runs as a coroutine, so the 1.5-second wait does not block the frame.
        StartCoroutine( ShowFakeLoadPageAndLoad( strGameName ) );
    }
    #endregion


    //=========================================================================================
    IEnumerator ShowFakeLoadPageAndLoad( string strGameName )
    {
        LobbyHost.Instance.ActiveLoadingPanel( true );
        MainGameAudioManager.Instance.StopLobbyBGM();

        yield return new WaitForSeconds( 1.5f );

        // Only "FishHunter_Init" goes through GameConfig.TableGameName and LoadTableGame; every
        // other name loads through the pass scene.
        if( strGameName == "FishHunter_Init" ) //由於魚機遊戲名稱都相同，因此需要先進入魚機遊戲的初始化頁
        {
            GameConfig.Instance.TableGameName   = strGameName;
            GameManager.Instance.LoadTableGame();
            LogCtrl.Instance.LogPlayerEvent( LogCtrl.EVENT_ID.CLICK_FISHHUNTER , string.Empty , string.Empty );
        }
        else
        {
            GameManager.Instance.LoadPassSceneToTableGame( strGameName );
        }

        // Logged for every name, so "FishHunter_Init" logs both CLICK_FISHHUNTER and this event.
        LogCtrl.Instance.LogPlayerEvent( LogCtrl.EVENT_ID.ENTER_TABLE_GAME , strGameName , string.Empty );
    }

    //=========================================================================================
    void Awake()
    {
        m_TableGame = TableGameData.Instance;
        m_IsDataReady = false;
        // Subscribed before the request is sent, so the handler is in place when the reply comes.
        NetworkConnt.Instance.ReceiveTableGamesInfoEvent += ReceiveTGLobbyInfoAryFormat;
        NetworkConnt.Instance.SendGetTableGameInfoCmd();
        m_Timer.Reset();
        m_TimerUse = true;
    }

    //=========================================================================================
    private void OnDestroy()
    {
        // Unsubscribes so NetworkConnt stops calling this handler after the lobby is destroyed.
        NetworkConnt.Instance.ReceiveTableGamesInfoEvent -= ReceiveTGLobbyInfoAryFormat;
    }


    #region Event Handler
    //=========================================================================================
    void ReceiveTGLobbyInfoAryFormat( object sender, System.EventArgs e )
    {
        try
        {
            // Only flags readiness; the menu is built from TableGameData later in Update.
            m_IsDataReady = true;
        }
        catch ( System.Exception exc )
        {
            Debug.Log( exc.ToString() , Debug.PrintLevel.all );
        }
    }
    #endregion

    #region Private Funciton


    //=========================================================================================
    /// <summary>
    /// set TableGameData
    /// </summary>
    private void ParserTGLobbyInfoAryFormat( System.Collections.IDictionary data )
    {
        // Cleared first, so a repeated call replaces the list instead of appending to it.
        TableGameData.Instance.TableGameInfoList.Clear();

        // Expects data["table_game_info"] to be a list of dictionaries with game_name, available
        // and user_count keys; the cast throws if the value is not a list.
        System.Collections.IList gameInfoList1 = (System.Collections.IList)data["table_game_info"];
        foreach ( System.Collections.IDictionary keyValues in gameInfoList1 )
        {
            GameInfo newInfo = new GameInfo();
            newInfo.m_strGameNm     = System.Convert.ToString( keyValues["game_name"] );
            newInfo.m_bIsAvailable  = System.Convert.ToBoolean( keyValues["available"]);
            newInfo.m_iPlayerNum    = System.Convert.ToInt32( keyValues["user_count"] );

            TableGameData.Instance.TableGameInfoList.Add( newInfo );
        }

        m_IsDataReady = true;
    }


    #endregion

    //=========================================================================================
    void Start()
    {
        m_bIsBuildTopbarFinished    = false;
        m_bIsBuildMenuFinished      = false;
        m_bIsSoundOn                = false;

        //==== reset tc value View (BarManager:: OnEnable) ====
        
        GameData.Instance.ResetTCBetIndex();
        GameConfig.Instance.SetFishHunterSerialNum();
    }
        

    //=========================================================================================
    void Update()
    {
        //=== Adjusting audio parameters ===
        if ( m_AudioMgr != null  && GameManager.Instance.m_bIsSoundOn != m_bIsSoundOn )
        {
            m_bIsSoundOn = GameManager.Instance.m_bIsSoundOn;
            // Mutes when sound is off, since SyncMute receives the inverse of the sound flag.
            m_AudioMgr.SyncMute( !m_bIsSoundOn );
        }

        // Hides the circle only after both the top bar and the menu are built; the check runs
        // every frame.
        if ( m_bIsBuildMenuFinished && m_bIsBuildTopbarFinished && m_LoadingCircle.activeSelf )
        {
            //=== close fake loading window ===
            m_LoadingCircle.SetActive( false );
        }

        if ( !m_bIsBuildTopbarFinished )
        {
            //=== build topbar ===
            m_bIsBuildTopbarFinished    = true;
            // The flag is set before this call, so the build runs once even when it returns early
            // for a missing root.
            BuildTopbar();     

            if ( m_AudioMgr != null )
            {
                m_AudioMgr.SetMusicState( 0 );
                m_AudioMgr.PlayMusic();
            }
        }

        if ( !m_bIsBuildMenuFinished && m_IsDataReady )
        {
            //=== build lobby menu ===
            m_bIsBuildMenuFinished  = true;
            // Clearing the ready flag together with setting the built flag makes BuildMenu run
            // only once.
            m_IsDataReady           = false;
            BuildMenu();
        }
    }

    //=========================================================================================
    void BuildTopbar()
    {
        //=== construct topbar info ===
        if ( m_TopBarRoot == null )
        {
            Debug.Log( "No node to add top bar" , Debug.PrintLevel.all );
            return;
        }

        // Loads the top-bar prefab from Resources and parents it under m_TopBarRoot at unit scale
        // and zero position.
        Object barPrefab        = Resources.Load( m_strTopbarPrefab );
        GameObject barGameObj   = Instantiate( barPrefab ) as GameObject;
        barGameObj.transform.parent        = m_TopBarRoot.transform;
        barGameObj.transform.localScale    = Vector3.one;
        barGameObj.transform.localPosition = Vector3.zero;

        // Initialised after the bar instance exists in the scene.
        BarManager.Instance.InitObj();
    }

    //=========================================================================================
    void BuildMenu()
    {
        try
        {
            string strOpenGame = string.Empty ;

            // With two or more games the second entry is preselected, with one game the first, and
            // with none an empty name is passed. For example, [A, B, C] opens B.
            if ( TableGameData.Instance.TableGameInfoList.Count > 1 )
            {
                strOpenGame = TableGameData.Instance.TableGameInfoList[1].m_strGameNm;
            }
            else if ( TableGameData.Instance.TableGameInfoList.Count > 0 )
            {
                strOpenGame = TableGameData.Instance.TableGameInfoList[0].m_strGameNm;
            }

            m_GameMenu.BuildMenu( TableGameData.Instance.TableGameInfoList , strOpenGame );
        }
        catch ( System.Exception exc )
        {
            Debug.LogError( exc.ToString() );
            // On any menu-build exception the player sees a closed-game message whose button goes
            // back to the lobby.
            SystemMessageControl.SystemMsgShow( m_MsgRoot, SystemMessageControl.MsgKind.StringMsg, Txt.TICKET_GAME_CLOSED, PushBtnEventType.BackToLobby );
        }

        // The jackpot status request goes out whether or not the menu build succeeded.
        NetworkConnt.Instance.SendGetJpStatus();
    }

    #region Test Json
    //==================================================================================
    // test function
    //==================================================================================
    void testDataBuild()
    {
    }
    #endregion
}//end of class
