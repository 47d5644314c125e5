/*
 * Builds and drives a horizontally scrolling menu of game icons. BuildMachineMenu takes a list of
 * game entries, or a built-in sample list when not in network mode, and keeps its own copy. It
 * creates one icon per entry, deals the icons round-robin into the drag grids, hooks click, press
 * and drag handlers, then lays out the grids and can restore the last lobby scroll position.
 * PageChangeIcon, OnCenterPosition and AutoDragToOneSlot all read that stored copy, so they only
 * work after a build. Start calls SetDragInit to cache the grid cell width and size the clip
 * region, and Update writes the lobby scroll position to GameData so the next build can read it
 * back.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Expects a UIGrid among its children, and can use a SpringPanel, UIScrollView and
/// UIDragPageManager on its own GameObject.
/// </summary>
public class MachineMenuBuilder_NoPage : MonoBehaviour
{
    /// <summary>
    /// GameLobby turns on position recording in Update and position restoring in BuildMachineMenu.
    /// SRTipBoard adds a second layout pass of the first grid at the end of a build.
    /// </summary>
    public enum BuildType
    {
        GameLobby = 0,
        SRTipBoard = 1
    }
    public BuildType m_buildType = BuildType.GameLobby;
    public MachineStartMenu machineStarter;
    public UIDragPageManager dragPageManager;
    public GameObject gameIconPrefab;
    public GameObject gameDragPagePrefab;

    public bool needReflection = false;
    public float reflectionOffset = 0;

    /// <summary>
    /// Page size for the page arithmetic in BuildMachineMenu and PageChangeIcon. For example, 11
    /// games at 3 per page gives ceil(3.67) = 4 pages.
    /// </summary>
    private int iconsPerPage = 3;//defalut 3   2018 1023

    /// <summary>
    /// Last local position that Update wrote to GameData. Comparing against it means GameData is
    /// written only when the menu has moved.
    /// </summary>
    private Vector3 m_vecTempIconPos;
    /// <summary>
    /// Icons are dealt into these grids by index modulo their count. The array must not be empty,
    /// or a build stops at once. OnCenterPosition and the tip-board path use only the first grid.
    /// </summary>
    public GameObject[] m_DragGrids;
    private UIDragPage m_cRealPage = null;
    private UIDragPage m_cTempPage = null;
    private GameObject m_gRealDragPage = null;
    private GameObject m_gTempDragPage = null;
    /// <summary>
    /// Icon controls in build order, which the clear methods drain. The parallel gameIcons list
    /// keeps the icon GameObjects for OnDestroy.
    /// </summary>
    private List<GameIconControl> gameIconsList = new List<GameIconControl>();
    private List<UIDragPage> pageList = new List<UIDragPage>();
    private List<GameObject> dragPages = new List<GameObject>();
    private List<GameObject> gameIcons = new List<GameObject>();

    /// <summary>
    /// Copy of the list from the last build. It stays null until the first build.
    /// </summary>
    private List<GameInfo> m_cGameInfoList = null;

    /// <summary>
    /// Player levels cached at build time so PageChangeIcon can re-initialise icons with the same
    /// values.
    /// </summary>
    private int m_iMyLevel;
    private int m_iMyVipLevel;

    private bool isMenuBuilt;

    private float m_fGameIconWidth;
    /// <summary>
    /// One icon's scroll step, cached from the grid cell width in SetDragInit. The game ID
    /// requested in AutoDragToOneSlot is kept here for AutoDragFinished.
    /// </summary>
    private int m_iAutoDragGameId;

    //to use Center OnChildOrder
    public UIScrollView m_UIScrollView;
    public UIPanel m_DragPanel;
    public bool IsAutoSetFullScreenClip = true;

    private List<GameInfo> testDataList;
    /// <summary>
    /// Spring strength for auto-drag. The snaps in this class use 1000, so with 8 the auto-drag
    /// glides visibly.
    /// </summary>
    public float m_fAutoDragStrength = 8.0f;


    /// <summary>
    /// Empties the icon-control list without destroying the icons, then destroys each page's
    /// GameObject, always taking the front entry until none remain.
    /// </summary>
    public void ClearOldMachineMenu()
    {
        gameIconsList.Clear();
        while (pageList.Count > 0)
        {
            GameObject rgo = pageList[0].gameObject;
            pageList.Remove(pageList[0]);
            GameObject.Destroy(rgo);
        }
    }

    // The funciton use in BuildMachineMenu PageChangeIcon AND ClearMachineMenuSlow
    public void ClearMachineMenu(bool IsSlow = false)
    {
        Debug.Log("[ClearMachineMenu] gameIconsList.Count = " + gameIconsList.Count);
		// The slow path starts the coroutine by its string name so StopClearCoroutine can stop it
		// by the same name. The fast path destroys every icon in one call; Unity carries out the
		// destruction at the end of the frame.
		if(IsSlow)
		{
			StartCoroutine("ClearMachineMenuSlow");
		}
		else
		{
	        while (gameIconsList.Count > 0)
	        {
                GameObject rgo = gameIconsList[0].gameObject;
                gameIconsList.RemoveAt(0);
                GameObject.Destroy(rgo);
	        }
		}
	}


	/// <summary>
	/// Removes one icon per second, so five icons take about four to five seconds. Each icon leaves
	/// the list before it is destroyed, so the list holds only the icons still alive at every
	/// yield.
	/// </summary>
	private IEnumerator ClearMachineMenuSlow()
	{
        while (gameIconsList.Count > 0)
        {
            GameObject rgo = gameIconsList[0].gameObject;
            gameIconsList.RemoveAt(0);
            GameObject.Destroy(rgo);
			yield return new WaitForSeconds(1.0f);
        }
	}

    
    /// <summary>
    /// Moves the icons under GarbageTarget instead of destroying them, stacking each at the
    /// target's local origin. The target is switched on first, then switched off at the end, which
    /// hides every moved icon with it.
    /// </summary>
    public void ClearMachineMenuWithMoveParent(GameObject GarbageTarget)
    {
        Debug.Log("[ClearMachineMenuWithMoveParent] gameIconsList.Count = " + gameIconsList.Count);
        GarbageTarget.SetActive(true);
        while (gameIconsList.Count > 0)
        {
            GameObject rgo = gameIconsList[0].gameObject;
            gameIconsList.RemoveAt(0);
            rgo.transform.parent = GarbageTarget.transform;
            rgo.transform.localPosition = new Vector3(0, 0);
        }
        TigerCtrl.ShowGameObject(GarbageTarget, false, 10000); // HIDE - Move behind the notification plane
        GarbageTarget.SetActive(false);
    }

    /// <summary>
    /// Matches on debugGameID == nth + 1, so nth counts from zero and game IDs count from one. For
    /// example, nth 2 finds the icon with ID 3. A negative nth or no match returns null.
    /// </summary>
    public GameIconControl GetGameIconControlAt(int nth)
    {
        if (nth >= 0)
        {
            int i = 0;
            if (gameIconsList != null)
            {                
                foreach (GameIconControl gameicon in gameIconsList)
                {
                    if (gameicon.debugGameID == nth + 1)
                    {
                        return gameicon;                        
                    }
                }
            }
        }
        return null;            
    }

    //DragPageManager BuildMachineMenu PageChangeIcon page, iconCtrl.Init(...)的Callback
    public void PageChangeIcon(int nowPage, int nextPage, Vector3 diff)
    {
        GameInfo showGameInfo;
        int gameIndex;

        // Swaps the two pages. The real page steps back by diff, and the temporary page takes the
        // real page's old spot.
        Vector3 tempPos = m_cRealPage.transform.localPosition;
        m_cRealPage.transform.localPosition -= diff;
        m_cTempPage.transform.localPosition = tempPos;

        // The first iconsPerPage icons show the next page and the rest show the current one. With
        // 3 per page, nowPage 1 and nextPage 2, icons 0–2 get entries 6–8 and icons 3–5 get
        // entries 3–5. Indexes past the end show GameInfo.Unavailable.
        for (int i = 0; i < gameIconsList.Count; i++)
        {
            if (i < iconsPerPage)
                gameIndex = nextPage * iconsPerPage + i % iconsPerPage;
            else
                gameIndex = nowPage * iconsPerPage + i % iconsPerPage;

            if (gameIndex >= m_cGameInfoList.Count)
                showGameInfo = GameInfo.Unavailable;  
            else
                showGameInfo = m_cGameInfoList[gameIndex];

            gameIconsList[i].Init(showGameInfo, m_iMyVipLevel, m_iMyLevel, MonoSingleton<ResourceManager>.Instance.IsSceneExist(showGameInfo.m_iGameID),false);

            if (machineStarter != null)
            {
                // Rebinds the handlers with game ID minus one, the same zero-based index that
                // BuildMachineMenu passes.
                machineStarter.ResetGameIconClickTriggerHandler(gameIconsList[i].gameObject, showGameInfo.m_iGameID - 1);
                machineStarter.ResetGameIconPressTriggerHandler(gameIconsList[i].gameObject, showGameInfo.m_iGameID - 1);
            }
        }
    }

	//BuildType = GameLobby  BaseStartMenuController OnChange False ClearOldMachineMenu or Full ClearMachineMenu 
	//BuildType = TipBoard in SR  SpecialRoundTipBoard ClearMachineMenu (IsSlow = true)
    //For vip lobby: dragging symbols dose not need to pop.
    public void BuildMachineMenu(List<GameInfo> gameInfoList, int myLevel, int myVipLevel,bool isVipLobby = false)
    {
        if (m_DragGrids.Length <= 0)
        {
            Debug.LogError("No DragGrids!!");
            return;
        }
        
        int iGridsNum = m_DragGrids.Length;
    
        // Five border colours, picked by grid index. Icons in a grid with index 5 or more keep the
        // prefab colour.
        Color[] gridColor = new Color[] { new Color(1, 0.549f, 0), new Color(0, 1, 0.96f), Color.green, Color.magenta, Color.yellow };
        // Outside network mode, the caller's list is replaced by the 11-entry sample list from
        // test().
        if (!GameManager.m_bIsNetworkMode)
        {
            test();

            gameInfoList = testDataList;
        }
        Debug.Log("Game List length = " + gameInfoList.Count);

        ClearOldMachineMenu();

        //calculate how many pages we need
        int iPages = (int)Mathf.Ceil((float)gameInfoList.Count / (float)iconsPerPage);

        int iReplenish = iPages * iconsPerPage;

        m_cGameInfoList = null;
        // A private copy, so later changes to the caller's list do not shift what PageChangeIcon
        // shows.
        m_cGameInfoList = new List<GameInfo>(gameInfoList);

        int iRealPage = GameData.Instance.m_iCurrMenuDisplayPage;

        // Clamps the remembered page to the last existing page. For example, a stored page 5 with
        // 4 pages becomes 3.
        if (iRealPage >= iPages)
            iRealPage = iPages - 1;

        // Names the grids DragGrid_00, DragGrid_01 and so on, with a two-digit index.
        for (int i = 0; i < iGridsNum; i++)
            m_DragGrids[i].name = String.Format("DragGrid_{0:00}", i);

        
        GameInfo curGameInfo;
        m_iMyLevel = myLevel;
        m_iMyVipLevel = myVipLevel;

            // Registers PageChangeIcon as the page manager's page-change callback before any icon
            // exists.
            dragPageManager.pageChangeIconFun = this.PageChangeIcon;

            for (int i = 0; i < gameInfoList.Count; i++)
            {
                curGameInfo = gameInfoList[i];

                GameObject gameIcon = Instantiate(gameIconPrefab, this.transform.position, Quaternion.identity) as GameObject;  //產生一個iconPrefab
                GameIconControl iconCtrl = gameIcon.GetComponent<GameIconControl>();
             
                // Round-robin placement: with 2 grids, icons 0, 2 and 4 go to grid 0 and icons 1,
                // 3 and 5 go to grid 1.
                int gridIndex = i % iGridsNum;
                if (gridIndex < gridColor.Length)
                {
                    iconCtrl.m_BorderSprite.color = gridColor[gridIndex];
                }

                iconCtrl.Init(curGameInfo, myVipLevel, myLevel, MonoSingleton<ResourceManager>.Instance.IsSceneExist(curGameInfo.m_iGameID),isVipLobby);
                gameIcon.name = String.Format("GameIcon_{0:000}", i);

                gameIconsList.Add(iconCtrl);
                gameIcons.Add(gameIcon);


				if (machineStarter != null)
				{
                    // Handlers receive the game ID minus one, the index that GetGameIconControlAt
                    // and PageChangeIcon also use.
                    machineStarter.AddGameIconClickTriggerHandler(gameIcon, curGameInfo.m_iGameID - 1);
                    machineStarter.AddGameIconPressTriggerHandler(gameIcon, curGameInfo.m_iGameID - 1);
				}

                // Parenting to the grid, then zeroing the position and resetting the scale, leaves
                // the final placement to the grid's Reposition pass after the loop.
                gameIcon.transform.parent = m_DragGrids[i % iGridsNum].transform;    //放入轉輪中
                gameIcon.transform.localPosition = Vector3.zero;
                gameIcon.transform.localScale = new Vector3(1, 1, 1);
                
                // Lets a drag that starts on an icon scroll this object's UIScrollView, and
                // reports drag start and end through onDraging and onDragFinished.
                gameIcon.AddComponent<UIDragScrollView>();
                UIDragScrollView ds = gameIcon.GetComponent<UIDragScrollView>();
                ds.onDraging += new UIDragScrollView.OnDraging(onDraging);
                ds.scrollView = gameObject.GetComponent<UIScrollView>();
                ds.scrollView.onDragFinished += new UIScrollView.OnDragNotification(onDragFinished);


                //Grids發光
                if (needReflection && i % iGridsNum == (iGridsNum - 1))
                {
                    // A reflection is added only to icons in the last grid. It copies the icon's
                    // GameIconPrefabControl child and flips it with y scale -1. Its sprites are
                    // faded to alpha 0.16, and the copy is placed below by the largest sprite y
                    // scale plus reflectionOffset. Its Animation is turned off so it keeps this
                    // pose.
                    GameObject templight = null;
                    templight = iconCtrl.GetComponentInChildren<GameIconPrefabControl>().transform.gameObject; //skin_light
                    if (templight != null)
                    {
                        GameObject skin_ref = Instantiate(templight, Vector3.zero, Quaternion.identity) as GameObject;
                        skin_ref.name = "Gameicon_ref";
                        skin_ref.transform.parent = gameIcon.transform;
                        skin_ref.transform.localScale = new Vector3(1, -1, 1);

                        UISprite[] refSprites = skin_ref.GetComponentsInChildren<UISprite>();
                        float refSpriteYLength = 0.0f;

                        foreach (UISprite u in refSprites)
                        {
                            u.color = new Color(1, 1, 1, 0.16f);
                            if (u.gameObject.transform.localScale.y > refSpriteYLength)
                            {
                                refSpriteYLength = u.gameObject.transform.localScale.y;
                            }
                        }

                        skin_ref.transform.localPosition = new Vector3(0, -1 * refSpriteYLength + reflectionOffset, 0);
                        skin_ref.GetComponent<Animation>().enabled = false;
                    }
                }

                //Panel component clipping out condition is too strict! 
                UIPanel tmpPanel = gameIcon.GetComponent<UIPanel>();
                if (tmpPanel != null)
                {
                    // Removing the icon's own UIPanel leaves clipping to the drag panel.
                    GameObject.Destroy(tmpPanel);
                }
            }

        // Lays out each grid once, after every icon has been parented.
        for (int i = 0; i < iGridsNum; i++)
        {
            UIGrid gGrid = m_DragGrids[i].GetComponent<UIGrid>();
            gGrid.Reposition();
        }
       
        SpringPanel sp = gameObject.GetComponent<SpringPanel>();
        // Restores the recorded lobby scroll x when one exists. A strength of 1000 makes the
        // spring snap almost at once.
        if (GameData.Instance.m_vecLobbyGameIconPos != Vector3.zero && sp != null && m_buildType == BuildType.GameLobby)
        {
            sp.target.x = GameData.Instance.m_vecLobbyGameIconPos.x;
            sp.strength = 1000;
            sp.gameObject.SetActive(true);
        }

        pageList.Clear();

        //BuildMachineMenu is used in TipBoard, So we need to set IttemPos in Here
        //I don't know why the usage in Gamelobby cann't use GameInfo.
        if (m_buildType == BuildType.SRTipBoard)
		   m_DragGrids[0].GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Springs the menu back to x = 0 with the same fast snap strength as the restore in
    /// BuildMachineMenu.
    /// </summary>
    public void ResetMenuPosition()
    {
        SpringPanel sp = gameObject.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.target.x = 0;
            sp.strength = 1000;
            sp.enabled = true;
        }
    }

    public void OnCenterPosition()
    {
        float viewWidth = m_DragPanel.width;
        // Estimates the content width as game count × cell width × 0.8. For example, 10 games with
        // cell width 200 gives 1600. If that exceeds the panel width, the grid is anchored
        // top-left at x = -343 so scrolling starts at the first icon; otherwise it is centred.
        float IconWidth = m_cGameInfoList.Count * m_DragGrids[0].GetComponent<UIGrid>().cellWidth * 0.8f;

        if (viewWidth < IconWidth)
        {
            m_DragGrids[0].GetComponent<UIGrid>().pivot = UIWidget.Pivot.TopLeft;
            m_DragGrids[0].transform.localPosition = new Vector3(-343, 0, 0);
            m_DragGrids[0].GetComponent<UIGrid>().Reposition();
        }
        else
        {
            m_DragGrids[0].GetComponent<UIGrid>().pivot = UIWidget.Pivot.Center;
            m_DragGrids[0].transform.localPosition = Vector3.zero;
            m_DragGrids[0].GetComponent<UIGrid>().Reposition();
        }
    }

    public void OnRePositionScrollView()
    {
        m_UIScrollView.ResetPosition();
    }

    public void AutoDragToOneSlot(int GameId)
    {
        m_iAutoDragGameId = GameId;
        // Furthest-left allowed target. For example, 11 games, icon width 200, panel width 800 and
        // softness 20 give -2200 + 800 - 40 = -1440.
        float rebounceValue = (m_cGameInfoList.Count * -m_fGameIconWidth + m_DragPanel.width)
                            - m_DragPanel.clipSoftness.x * 2f;  //this is the far most can be place.

        // Finds the entry with a matching ID, stopping at the first match; if nothing matches,
        // nothing happens. For index 9, wantPos = -1805, which is clamped to -1440. Without a
        // SpringPanel, the game is selected at once.
        for (int i = 0; i < m_cGameInfoList.Count; i++)
        {
            if (GameId == m_cGameInfoList[i].m_iGameID) //find right game.
            {
                SpringPanel sp = gameObject.GetComponent<SpringPanel>();                
                if (sp != null)
                {
                    float wantPos = (-m_fGameIconWidth * (i)) - 5;  //do little extra move for animation use.
                    sp.target.x =  wantPos < rebounceValue ? rebounceValue : wantPos;   //Overwillmve rebounce
                    sp.strength = m_fAutoDragStrength;
                    sp.enabled = true;
                    sp.onFinished = this.AutoDragFinished;   //after hit target call back
                }
                else
                {
                    AutoDragFinished();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Forwards the stored ID after the spring settles. It needs machineStarter to be set.
    /// </summary>
    private void AutoDragFinished()
    {
        machineStarter.OnGameSelectExternal(m_iAutoDragGameId);
    }

    /// <summary>
    /// The drag callbacks keep machineStarter.IsDrag true between the start and end of a drag.
    /// </summary>
    private void onDraging()
    {
        machineStarter.IsDrag = true;
    }

    private void onDragFinished()
    {
        machineStarter.IsDrag = false;
    }

    // Use this for initialization
    void Start()
    {        
        SetDragInit(); //2016 1003
    }

    /// <summary>
    /// Records the lobby scroll position only when it changes, and only in GameLobby mode.
    /// BuildMachineMenu reads it back on the next build.
    /// </summary>
    void Update()
    {
        //Position Record to GameData
        if (m_buildType == BuildType.GameLobby && gameObject.transform.localPosition != m_vecTempIconPos)
        {
            GameData.Instance.m_vecLobbyGameIconPos = gameObject.transform.localPosition;
            m_vecTempIconPos = gameObject.transform.localPosition;
        }
    }

    //AD to fit any screen size
    private void SetDragWidth()
    {
        Vector4 originalClip = m_DragPanel.baseClipRegion;

        
        float frameWidth = 305;   //325 17Feb2018: Reduced to 305.

        // Converts screen pixels to UI units and subtracts the frame width. For example, 1920 px
        // at multiplier 1.5 gives 1280, and minus 305 gives 975. The clip centre is then 975 / 2 -
        // cell / 2 - softness; with cell 200 and softness 20, that is 487.5 - 100 - 20 = 367.5.
        float viewWidth = Screen.width / BaseFunc.GetRootPixelMultiplier();
        float repairWidth = viewWidth - frameWidth;

        float viewCenter_X = repairWidth / 2 - gameObject.GetComponentInChildren<UIGrid>().cellWidth / 2 - m_DragPanel.clipSoftness.x;
        float viewCenter_Y = 0;

        Debug.LogError("====== viewWidth : " + viewWidth);
        
        //---------------------------------------------
        //-------------------放大視角寬度----------------
        //---------------------------------------------
        float viewHeight = 760;

        float replaceWidth = repairWidth;
        m_DragPanel.baseClipRegion = new Vector4(viewCenter_X, viewCenter_Y, replaceWidth, viewHeight);
        //---------------------------------------------
    }

    /// <summary>
    /// Caches the width of the first child UIGrid found and the current position. If no page
    /// manager is assigned, it looks for one on this GameObject.
    /// </summary>
    public void SetDragInit()
    {
        m_vecTempIconPos = gameObject.transform.localPosition;

        m_fGameIconWidth = gameObject.GetComponentInChildren<UIGrid>().cellWidth;
        isMenuBuilt = false;

        if (dragPageManager == null)
        {
            dragPageManager = gameObject.GetComponent<UIDragPageManager>();
        }

        if (IsAutoSetFullScreenClip)
        {
            SetDragWidth();
        }
    }

    /// <summary>
    /// Stops the coroutine by the same string name that ClearMachineMenu used to start it.
    /// </summary>
    public void StopClearCoroutine()
    {
        StopCoroutine("ClearMachineMenuSlow");
    }

    //this bring second ReBuild Problem!! 最好不要
    //每次建立就刪除舊有，如果要做刪除裝飾在開一個Function去call otherwise 不砍CHANGE GAME會亂
    void OnDestroy()
    {
        StopClearCoroutine();
        foreach (GameObject g in dragPages)
        {
            DestroyImmediate(g);
        }
        foreach (GameObject gg in gameIcons)
        {
            DestroyImmediate(gg);
        }

        dragPages = null;
        gameIcons = null;
        gameIconsList = null;
        pageList = null;
    }

    /// <summary>
    /// Builds 11 sample entries with IDs 1–11. Only the last entry is marked unavailable.
    /// </summary>
    private void test()
    {
        testDataList = new List<GameInfo>();
        GameInfo tInfo;
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 5,
            m_iGameID = 1,
            m_iMaxLines = 10,
            m_bIsAvailable = true,
            m_iMyRank = 2
        };
        testDataList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 5,
            m_iGameID = 2,
            m_iMaxLines = 10,
            m_bIsAvailable = true,
            m_iMyRank = -1
        };
        testDataList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 5,
            m_iGameID = 3,
            m_iMaxLines = 10,
            m_bIsAvailable = true,
            m_iMyRank = 1
        };
        testDataList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 95,
            m_iGameID = 4,
            m_iMaxLines = 10,
            m_bIsAvailable = true,
            m_iMyRank = -1
        };
        testDataList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 5,
            m_iGameID = 5,
            m_iMaxLines = 10,
            m_bIsAvailable = true,
            m_iMyRank = 3
        };
        testDataList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 30,
            m_iGameID = 6,
            m_iMaxLines = 10,
            m_bIsAvailable = true,
            m_iMyRank = 44
        };
        testDataList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 5,
            m_iGameID = 7,
            m_iMaxLines = 10,
            m_bIsAvailable = true,
            m_iMyRank = -1
        };
        testDataList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 5,
            m_iGameID = 8,
            m_iMaxLines = 10,
            m_bIsAvailable = true,
            m_iMyRank = 1
        };
        testDataList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 95,
            m_iGameID = 9,
            m_iMaxLines = 10,
            m_bIsAvailable = true,
            m_iMyRank = -1
        };
        testDataList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 5,
            m_iGameID = 10,
            m_iMaxLines = 10,
            m_bIsAvailable = true,
            m_iMyRank = 3
        };
        testDataList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 30,
            m_iGameID = 11,
            m_iMaxLines = 10,
            m_bIsAvailable = false,
            m_iMyRank = 44
        };
        testDataList.Add(tInfo);
    }

    /// <summary>
    /// Appends four entries to the given list, with IDs 13, 14, 17 and 19, level 1 and 40 lines
    /// each.
    /// </summary>
    private void AddTempGameInfo(ref List<GameInfo> serverGameList)
    {
        GameInfo tInfo;
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 1,
            m_iGameID = 13,
            m_iMaxLines = 40,
            m_bIsAvailable = true,
            m_iMyRank = -1
        };
        serverGameList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 1,
            m_iGameID = 14,
            m_iMaxLines = 40,
            m_bIsAvailable = true,
            m_iMyRank = -1
        };
        serverGameList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 1,
            m_iGameID = 17,
            m_iMaxLines = 40,
            m_bIsAvailable = true,
            m_iMyRank = -1
        };
        serverGameList.Add(tInfo);
        tInfo = new GameInfo
        {
            m_iLimitedLevel = 1,
            m_iGameID = 19,
            m_iMaxLines = 40,
            m_bIsAvailable = true,
            m_iMyRank = -1
        };
        serverGameList.Add(tInfo);
    }
};
