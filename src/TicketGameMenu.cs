/*
 * Builds a paged, draggable game-selection menu from a list of game infos, reusing five drag pages
 * and five menu items instead of one per game. BuildMenu tears down any earlier menu, creates the
 * pages and items, and attaches click and press handlers. It also registers PageChangeIcon with
 * the drag-page manager, so the items are refilled with the games around the new page as the user
 * scrolls. A click on one of the three middle items loads the game or starts its download, and a
 * long press on an installed game can open a delete prompt through Update. Patch events reach
 * OnPatch while the component is enabled, and Start must run before BuildMenu because it sets
 * m_iIconsPerPage.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using TicketGameMsgPack;
using UIRelated;

public class TicketGameMenu : MonoSingleton<TicketGameMenu> {
    /// <summary>
    /// Number of drag pages and menu items that are built. All five are reused for every page, and
    /// slot i shows the game two positions before i, counted from the start of the current page.
    /// </summary>
    const int m_conGameCnt = 5;

    /// <summary>
    /// Measures how long the current icon has been held. Update reads it, and every click, drag or
    /// shown prompt resets it.
    /// </summary>
    private Timer m_PressTimer = new Timer();
    private List<UIDragPage> m_PageList = new List<UIDragPage>();
    /// <summary>
    /// Names of available games that BuildMenu collects for patch assignment. Entries are added
    /// without duplicates and are never removed here, so the list grows across rebuilds.
    /// </summary>
    private List<string> m_PatchGameList = new List<string>();
    
    
    public GameObject	m_MenuLayer;
    public UIDragPageManager m_DragPageManager;
    public GameObject	m_MenuItemPrefab;
    public GameObject	m_GameDragPagePrefab;

    public GameObject m_DownloadDialogObj;
    public GameObject m_MsgPanel;
    
    /// <summary>
    /// Item being long-pressed, set by OnGameIconPress and cleared on click, on drag or once the
    /// prompt shows. Update checks the press only while this is non-null.
    /// </summary>
    private TicketGameMenuItem m_PressingGic;
    /// <summary>
    /// Hook count of the drag-page prefab, set in Start. It is the divisor in every page
    /// calculation, so BuildMenu needs it to be positive.
    /// </summary>
    private int m_iIconsPerPage = 0;

    private List<TicketGameMenuItem> m_MenuItemList;
    private List<GameObject>	m_DragPagesList;
    private List<GameObject>	m_MenuGameObjList;
    private bool m_bIsMenuBuilt = false;
    /// <summary>
    /// While true, the click and press handlers ignore input.
    /// </summary>
    private bool m_bIsStartGaming = false;

    /// <summary>
    /// Copy of the list passed to BuildMenu. PageChangeIcon indexes into it to refill the five
    /// items.
    /// </summary>
    private List<TicketGameInfo> m_cTicketGameInfoList = new List<TicketGameInfo>();

    /// <summary>
    /// Drag-page components in creation order, so index i lines up with m_MenuItemList[i].
    /// </summary>
    private List<UIDragPage> m_cDragPageList = new List<UIDragPage>();

    private ResourceManager m_ResourceManager;

    /// <summary>
    /// Called back by the drag-page manager: moves each page back by diff and refills all five
    /// items for nextPage. Example: with 1 icon per page and nextPage 3, slots 0 to 4 take games 1
    /// to 5, so the centre slot 2 shows game 3. Indices outside the list deactivate the item
    /// through Init(null, false).
    /// </summary>
    public void PageChangeIcon( int nowPage, int nextPage, Vector3 diff )
    {
        TicketGameInfo cTicketGameInfo = null;
        int iIndex;
        int iGameIndex;


        for( int i = 0; i < m_conGameCnt; i++ )
        {
            m_cDragPageList[i].transform.localPosition -= diff;
            iIndex = i - 2 + nextPage * m_iIconsPerPage;

            if( iIndex >= 0 && iIndex < m_cTicketGameInfoList.Count )
            {
                cTicketGameInfo = m_cTicketGameInfoList[iIndex];
                // Whether the scene exists is checked again on every page change, so an item shows
                // downloads that finished since it was last filled.
                iGameIndex = m_ResourceManager.FindSceneGroup( cTicketGameInfo.m_strGameNm );
                m_MenuItemList[i].Init( cTicketGameInfo, m_ResourceManager.IsSceneExist( iGameIndex ) );
            }
            else
            {
                cTicketGameInfo = null;
                m_MenuItemList[i].Init( cTicketGameInfo, false );
            }
        }
    }

    /// <summary>
    /// Replaces the current menu with one for pGameInfoList. A null list leaves the old menu
    /// destroyed and builds nothing. strPreSelectGameNm chooses the starting page, and if several
    /// entries match it, the last match wins.
    /// </summary>
    public void BuildMenu( List<TicketGameInfo> pGameInfoList, string strPreSelectGameNm )
    {
        ClearOldMenu();

        if( pGameInfoList == null )
        {
            return;
        }

        m_MenuItemList = new List<TicketGameMenuItem>();
        m_DragPagesList = new List<GameObject>();
        m_MenuGameObjList = new List<GameObject>();
        
        // Start the Drag Page Component
        m_DragPageManager.ClearAllDragPage();

        // The page count rounds up: for example, 7 games with 3 icons per page gives ceil(2.33) =
        // 3 pages.
        int iTotalPage = ( int ) Mathf.Ceil( ( float ) ( pGameInfoList.Count ) / ( float ) m_iIconsPerPage );
        int iTotalIconCnt = iTotalPage * m_iIconsPerPage;
        m_DragPageManager.iPageTotalCnt = iTotalPage;
        m_DragPageManager.bFirstPagePosForceZero = false;

		// The offset is two page sizes, the same as the two slots that the index formula places
		// before the focused one.
		if( m_DragPageManager.orientation == UIDragPageManager.Orientation.VERTICAL )
		{
			m_DragPageManager.initialOffset = new Vector2( 0.0f, m_DragPageManager.pageSize.y * 2.0f );
		}
		else
		{
			m_DragPageManager.initialOffset = new Vector2( -m_DragPageManager.pageSize.x * 2.0f, 0.0f );
		}
        
        m_DragPageManager.pageChangeIconFun = new UIDragPageManager.PageChangeIconDelegate( PageChangeIcon );
        // Copies the list, so later changes to the caller's list do not affect paging.
        m_cTicketGameInfoList = null;
        m_cTicketGameInfoList = new List<TicketGameInfo>( pGameInfoList );

        m_cDragPageList.Clear();

        // Create Drag Page
        for( int i = 0; i < m_conGameCnt; i++ )
        {
            GameObject pageObj = ( GameObject ) Instantiate( m_GameDragPagePrefab, transform.position, Quaternion.identity );
            UIDragPage pageDrag = pageObj.GetComponent<UIDragPage>();
            m_DragPageManager.AddDragPage( pageDrag );
            pageObj.name = string.Format( "DragPage_{0:00}", i );
            m_cDragPageList.Add( pageDrag );
            m_DragPagesList.Add( pageObj );
        }

        int iFocusPage = 0;
        // One pass finds the focus page and collects the available games for patching. Example: a
        // pre-selected game at index 7 with 3 icons per page gives focus page 2.
        for( int i = 0; i < m_cTicketGameInfoList.Count; i++ )
        {
            if( !string.IsNullOrEmpty( strPreSelectGameNm ) && m_cTicketGameInfoList[i].m_strGameNm == strPreSelectGameNm )
            {
                iFocusPage = i / m_iIconsPerPage;
            }

            if( ( m_cTicketGameInfoList[i].m_bAvailable) && ( !m_PatchGameList.Contains( m_cTicketGameInfoList[i].m_strGameNm ) ) )
            {
                m_PatchGameList.Add( m_cTicketGameInfoList[i].m_strGameNm );
            }
        }

        // Create Menu Items
        for( int i = 0; i < m_conGameCnt; i++ )
        {
            TicketGameInfo cTicketGameInfo = null;
            // Same slot formula as PageChangeIcon, applied to the focus page so the first display
            // matches the page the drag manager opens on.
            int index = i - 2 + iFocusPage * m_iIconsPerPage;
            if( index >= 0 && index < m_cTicketGameInfoList.Count  )
            {
                cTicketGameInfo = m_cTicketGameInfoList[index];                
            }
            else
            {
                cTicketGameInfo = null;
            }

            GameObject uiObj = ( GameObject )Instantiate( m_MenuItemPrefab, transform.position, Quaternion.identity );
            TicketGameMenuItem gic = uiObj.GetComponent<TicketGameMenuItem>();

            if( cTicketGameInfo == null )
            {
                gic.Init( cTicketGameInfo, false );
            }
            else
            {
                int groupIndex = m_ResourceManager.FindSceneGroup( cTicketGameInfo.m_strGameNm );
                gic.Init( cTicketGameInfo, m_ResourceManager.IsSceneExist( groupIndex ) );
            }
        
            uiObj.name = string.Format( "GameIcon_{0:000}", 0 );            
            // The slot index i also becomes the sender ID that GetMenuItemAt later maps back to
            // this item. Items are found by index, not by their object name.
            m_MenuItemList.Add( gic );
            m_MenuGameObjList.Add( uiObj );

            //加入點選事件的基本處理
            AddGameIconTriggerHandler( gic.gameObject, i );
                        
            //加入長壓事件的基本處理
            AddGameIconPressTriggerHandler( gic.gameObject, i );

            //hook it to drag page...with hookIndex 0, it mean the center of  the page
			m_cDragPageList[i].AttachToHook( uiObj, 0 );

			//Destroy all overcell mask
			UIPanel panel = uiObj.GetComponent<UIPanel>();
			if ( panel != null )
				Destroy( panel );
        }

        m_PageList.Clear();
        // The start page must be set before Init, so the manager opens on the page whose games
        // were just loaded into the items. PatchAssign then runs once everything is built.
        m_DragPageManager.iStartPage = iFocusPage;
        m_DragPageManager.Init();

        // Patch Game List
        PatchAssign();
    }

    /// <summary>
    /// Adds click handling to an icon, reusing an existing UIButtonEventSender if there is one. The
    /// slot index stored as ID is how OnGameIconSelect finds the item again.
    /// </summary>
    public void AddGameIconTriggerHandler( GameObject target, int iIndex )
    {
        UIButtonEventSender evtSender = target.GetComponent<UIButtonEventSender>();
        if ( evtSender == null )
        {
            evtSender = target.AddComponent<UIButtonEventSender>();
        }
        evtSender.OnTriggerEvent += OnGameIconSelect;
        evtSender.ID = iIndex;
    }
    
    /// <summary>
    /// Click handler. Each click first cancels any pending long press. The click is ignored while a
    /// game is starting, while a system message is shown, while the patch wait queue is full, or
    /// when the touch was a drag. In the drag case the flag is consumed, so the next click gets
    /// through.
    /// </summary>
    private void OnGameIconSelect( object sender, EventArgs e )
    {
        m_PressingGic = null;
        m_PressTimer.Reset();

        if( m_bIsStartGaming == true )
        {
            return;
        }

        if( SystemMessageControl.IsMsgShow )
        {
            return;
        }

        if( ResourceManager.Instance.getFilePatchManager != null )
        {
            if( ResourceManager.Instance.getFilePatchManager.IsReachWaitQueueLimit() )
            {
                return;
            }
        }

        UIButtonEventSender.OnTriggerArgs trigArgs = e as UIButtonEventSender.OnTriggerArgs;

        if( m_DragPageManager != null && m_DragPageManager.hasDragged )
        {
            // trigger is on but press is moved for dragging (discriminate from clicking motion maybe )
            m_DragPageManager.hasDragged = false;
            return;
        }

        Debug.Log( "trigArgs.ID: " + trigArgs.ID );

        // The item must also be active and marked available before it is selected.
        TicketGameMenuItem obj = GetMenuItemAt( trigArgs.ID );
        if( obj != null && obj.gameObject.activeSelf && obj.IsCanPlay )
        {
            Debug.Log( "gic.GameName: " + obj.m_strGameName );
            doSelectGameIcon( obj );
        }
    }
    
    /// <summary>
    /// If the scene exists and is not downloading, plays the start sound and asks the lobby to load
    /// the game. Otherwise it shows the download dialog when GetNetwork returns anything but 2, and
    /// starts the patch at once when it returns 2.
    /// </summary>
    private void doSelectGameIcon( TicketGameMenuItem gic )
    {
        Debug.Log( "doPressGameIcon, Game Name:" + gic.m_strGameName );
        int groupIndex = m_ResourceManager.FindSceneGroup( gic.m_strGameName );
        if( m_ResourceManager.IsSceneExist( groupIndex ) && !gic.IsGameDownloading() )
        {
            if( MainGameAudioManager.Instance != null )
            {
                MainGameAudioManager.Instance.PlayStartMachineSound();
            }

            MonoSingleton<TicketCenterLobby>.Instance.LoadGame(gic.m_strGameName);
        }
        else
        {
            if( Ark.ArkLog.GetNetwork() != 2 )
            {
                DownloadDialog.Show( m_DownloadDialogObj, groupIndex );
                return;
            }
            else if( Ark.ArkLog.GetNetwork() == 2 )
            {
                MonoSingleton<ResourceManager>.Instance.StartPatch( groupIndex, false, true );
                return;
            }
        }
    }
    
    
    /// <summary>
    /// Accepts only slots 1, 2 and 3, the three around the centre. Slots 0 and 4 and any
    /// out-of-range ID return null, so the edge items never respond to input.
    /// </summary>
    private TicketGameMenuItem GetMenuItemAt( int index )
    {
        if( ( index >= 1 ) && ( index < 4 ) )
        {
            if( index < m_MenuItemList.Count )
            {
                return m_MenuItemList[index];
            }
        }

        return null;
    }
    
    /// <summary>
    /// Destroys the GameObjects held in the page and item lists, then sets the three menu lists to
    /// null. Every loop checks for null first, so it can run when no menu has been built.
    /// </summary>
    private void ClearOldMenu()
    {
        while( m_DragPagesList != null && m_DragPagesList.Count > 0 )
        {
            GameObject obj = m_DragPagesList[0].gameObject;
            m_DragPagesList.Remove( m_DragPagesList[0] );
            if( obj != null )
            {
                Destroy( obj );
            }
        }

        while( m_PageList != null && m_PageList.Count > 0 )
        {
            GameObject obj = m_PageList[0].gameObject;
            m_PageList.Remove( m_PageList[0] );
            if( obj != null )
            {
                Destroy( obj );
            }
        }

        while( m_MenuGameObjList != null && m_MenuGameObjList.Count > 0 )
        {
            GameObject obj = m_MenuGameObjList[0].gameObject;
            m_MenuGameObjList.Remove( m_MenuGameObjList[0] );
            if( obj != null )
            {
                Destroy( obj );
            }
        }

        if( m_DragPagesList != null )
        {
            m_DragPagesList.Clear();
        }
        // A null list marks the menu as unbuilt, and OnPatch checks m_MenuItemList for null before
        // touching any item.
        m_DragPagesList = null;

        if( m_MenuGameObjList != null )
        {
            m_MenuGameObjList.Clear();
        }
        m_MenuGameObjList = null;

        if( m_MenuItemList != null )
        {
            m_MenuItemList.Clear();
        }
        m_MenuItemList = null;
    }

    /// <summary>
    /// Gives the collected game names to the resource manager as its assign group, replacing what
    /// it held, and on Wi-Fi also calls ResetCheckTime(true). An empty list returns early and
    /// leaves the group as it was.
    /// </summary>
    private void PatchAssign()
    {
        if( m_PatchGameList == null || m_PatchGameList.Count == 0 )
        {
            return;
        }

        MonoSingleton<ResourceManager>.Instance.AssignGroup.Clear();
        m_ResourceManager.AssignGroupByName( m_PatchGameList );

        if( m_ResourceManager != null && DeviceInformation.IsWifiConnect() )
        {
            m_ResourceManager.ResetCheckTime( true );
        }
    }

    /// <summary>
    /// download data, for the sake of simplicity ,trigger patch after menu was all created 
    /// </summary>
    /// <param name="nType">Type.</param>
    /// <param name="nGroup">Group.</param>
    private void OnPatch( int nType, int nGroup, object Args = null )
    {
        // When nType is 1, Args must be a boxed float, since the cast unboxes it.
        float numleft = 0;
        if( nType == 1 )
        {
            numleft = ( float ) Args;
        }

        if( nGroup < 0 || m_MenuItemList == null || m_MenuItemList.Count == 0 )
        {
            return;
        }

        // Compares each active item with the scene name of the event's group. A null entry ends
        // the scan.
        for( int i = 0; i < m_MenuItemList.Count; i++ )
        {
            TicketGameMenuItem gic = m_MenuItemList[i];
            if( gic == null )
            {
                break;
            }

            if( !gic.gameObject.activeSelf )
            {
                continue;
            }

            string iName = m_ResourceManager.FindGroupSceneName( nGroup );

            if( !string.IsNullOrEmpty( iName ) && gic.m_strGameName == iName )
            {
                // nType == 1  下載中
                // nType == 2  下載完成
                // nType == 3  檢查完要下載此專案
                if( nType == 2 )
                {
                    Debug.LogError( "nType == 2, menuItem.SetDownloadFinish( true )" );

                    gic.SetDownloadFinish( true );
                }
                else if( nType == 1 )
                {
                    gic.ShowDownloadBar( ( float ) Args );
                }
                else
                {
                    // Any type other than 1 or 2 hides the bar when the scene already exists, and
                    // otherwise shows an empty bar.
                    if( m_ResourceManager.IsSceneExist( nGroup ) )
                    {
                        Debug.LogError( "m_ResourceManager.IsSceneExist( nGroup )" );

                        gic.SetDownloadProgress( 0 );
                        gic.HideDownloadBar();
                    }
                    else
                    {
                        Debug.LogError( "m_ResourceManager.IsSceneExist( nGroup ), menuItem.ShowDownloadBar( 0f )" );

                        gic.ShowDownloadBar( 0 );
                    }
                }
            }
        }
    }
    
    /**
         *  MonoBehaviourBase event handlers
         */
    void Awake()
    {
        // Cached in Awake because OnEnable runs before Start and needs it to register the patch
        // listener.
        m_ResourceManager = MonoSingleton<ResourceManager>.Instance;
    }
    void OnEnable()
    {
        // Registered in OnEnable and removed in OnDisable, so events stop once the menu is off.
        if( m_ResourceManager != null )
        {
            m_ResourceManager.SetPatchFileEvent( OnPatch, true );
        }
    }
    /// <summary>
    /// Disabling destroys the whole menu, so BuildMenu must be called again after the component is
    /// re-enabled.
    /// </summary>
    void OnDisable()
    {
        // Release ticket Items
        ClearOldMenu();

        if( m_ResourceManager != null )
        {
            m_ResourceManager.RemovePatchFileEvent( OnPatch, true );
        }
    }
    // Use this for initialization
    void Start()
    {
        m_MenuItemList = new List<TicketGameMenuItem>();

        if( m_DragPageManager == null )
        {
            m_DragPageManager = gameObject.GetComponent<UIDragPageManager>();
        }

        UIDragPage uiDragPge = m_GameDragPagePrefab.GetComponent<UIDragPage>();
        if( uiDragPge == null )
        {
            Debug.LogError( "Error, gameDragPagePrefab must contain UIDragPage Component!" );
            Debug.Break();
        }

        // The number of hooks on a page sets icons per page. Debug.Break only pauses the editor
        // and does not stop execution.
        m_iIconsPerPage = uiDragPge.hooks.Length;
        if( m_iIconsPerPage <= 0 )
        {
            Debug.LogError( "Error, You drag page must have hooks!" );
            Debug.Break();
        }

        m_DownloadDialogObj.SetActive( false );
        m_bIsStartGaming = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Long-press check: a drag cancels the press. Once the timer passes 1.5 with no system
        // message showing, the delete prompt opens for the held item and the press state clears.
        // While a message is showing, the press stays pending until the message closes.
        if( m_PressingGic != null )
        {
            if( m_DragPageManager.hasDragged )
            {
                Debug.Log( "m_DragPageManager.hasDragged: " + m_DragPageManager.hasDragged );
                m_PressingGic = null;
                m_PressTimer.Reset();
            }

            if( m_PressTimer.GetTime() > 1.5f )
            {
                if( !SystemMessageControl.IsMsgShow )
                {
                    if( m_MsgPanel != null )
                    {
                        SystemMessageControl.ShowCheckDeleteTicketAssetBundleMsg( m_MsgPanel, m_PressingGic );
                    }
                    else
                    {
                        Debug.LogError( "MachineStartMenu m_MsgPanel == null" );
                    }

                    m_PressingGic = null;
                    m_PressTimer.Reset();
                }
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////
    //GameIcon Press
    ////////////////////////////////////////////////////////////////////////////
    public void AddGameIconPressTriggerHandler( GameObject target, int iIndex )
    {
        UIButtonEventSender[] evtSenderList = target.GetComponents<UIButtonEventSender>();
        UIButtonEventSender sender = null;
        if( evtSenderList != null )
        {
            foreach( UIButtonEventSender tmpSender in evtSenderList )
            {
                if( tmpSender.trigger == UIButtonEventSender.Trigger.OnPress )
                {
                    sender = tmpSender;
                    break;
                }
            }
        }

        if( sender == null )
        {
            sender = target.AddComponent<UIButtonEventSender>();
            sender.trigger = UIButtonEventSender.Trigger.OnPress;
        }
        sender.OnTriggerEvent += OnGameIconPress;
        sender.ID = iIndex;
    }

    /// <summary>
    /// Starts long-press tracking only for items whose game is downloaded, is not built in and is
    /// not downloading. A drag cancels it here, the same way as in OnGameIconSelect.
    /// </summary>
    private void OnGameIconPress( object sender, EventArgs e )
    {
        Debug.Log( "OnGameIconPress" );
        if( m_bIsStartGaming == true )
        {
            return;
        }

        UIButtonEventSender.OnTriggerArgs trigArgs = e as UIButtonEventSender.OnTriggerArgs;

        if( m_DragPageManager != null && m_DragPageManager.hasDragged )
        {
            // trigger is on but press is moved for dragging (discriminate from clicking motion maybe )
            m_DragPageManager.hasDragged = false;
            return;
        }

        Debug.Log( "trigArgs.ID: " + trigArgs.ID );

        TicketGameMenuItem obj = GetMenuItemAt( trigArgs.ID );
        if( obj != null )
        {
            Debug.Log( "Ticketgic.GameID: " + obj.m_strGameName );
            Debug.Log( "Ticketgic.IsGameExist(): " + obj.IsGameExist() );
            Debug.Log( "Ticketgic.IsGameDownloading(): " + obj.IsGameDownloading() );
            int TicketGameID = MonoSingleton<ResourceManager>.Instance.FindSceneGroup( obj.m_strGameName );
            Debug.Log( "ResourceManager.IsSceneBuiltIn(TicketGameID): " + MonoSingleton<ResourceManager>.Instance.IsSceneBuiltIn( TicketGameID ) );
            if( ( !MonoSingleton<ResourceManager>.Instance.IsSceneBuiltIn( TicketGameID ) ) && ( obj.IsGameExist() ) && ( !obj.IsGameDownloading() ) )
            {
                Debug.Log( "Ticketgic.GameID: " + obj.m_strGameName + " Exist, Count to 3sec then show remove msg" );

                m_PressingGic = obj;
                m_PressTimer.Reset();
            }
        }
    }
}
