/*
 * Builds a paged menu of game icons from a list of GameInfo, using only two drag page instances
 * that UIDragPageManager scrolls between, instead of one page per screen. Start reads how many
 * icons fit on a page from the hook count of the page prefab. It must run before BuildMachineMenu,
 * which creates both pages, fills 2 × iconsPerPage icons and registers PageChangeIcon as the
 * page-change callback. On every page change that callback repositions the two pages and rebinds
 * every icon to the entries of the current and next page. ClearOldMachineMenu and OnDestroy
 * destroy every object this component instantiated.
 */
using UnityEngine;
using System.Collections.Generic;

public class MachineMenuBuilder : MonoBehaviour {
	public MachineStartMenu machineStarter;
	public UIDragPageManager	dragPageManager;
	public GameObject			gameIconPrefab;
	public GameObject			gameDragPagePrefab;
	/// <summary>
	/// Set in Start from the length of the prefab's hooks array; also the number of icons per drag
	/// page.
	/// </summary>
	int							iconsPerPage;
	
	/// <summary>
	/// Holds 2 × iconsPerPage icons: the first iconsPerPage sit on m_cRealPage and the rest on
	/// m_cTempPage.
	/// </summary>
	List<GameIconControl> gameIconsList = new List<GameIconControl>();
	
	List<UIDragPage> pageList			= new List<UIDragPage>();
	
	
	/// <summary>
	/// The two pages are reused for every page index: PageChangeIcon repositions them and refills
	/// their icons rather than creating new pages.
	/// </summary>
	UIDragPage m_cRealPage = null;
	UIDragPage m_cTempPage = null;
	GameObject m_gRealDragPage = null;
	GameObject m_gTempDragPage = null;
	
	
	/// <summary>
	/// A copy of the list passed to BuildMachineMenu; PageChangeIcon indexes into it by page
	/// number.
	/// </summary>
	List<GameInfo> m_cGameInfoList = null;
	int m_iMyLevel = 0;
	int m_iMyVipLevel = 0;
	
	
	/// <summary>
	/// Clears the icon references first, then destroys the drag page objects, has the manager
	/// forget its pages, destroys the icon objects and drains pageList. Destroy is deferred to the
	/// end of the frame, so the objects may still exist during the rest of this call.
	/// </summary>
	void ClearOldMachineMenu(){
		
		gameIconsList.Clear();
		
		foreach ( GameObject obj in dragPages )
		{
			Destroy(obj);
		}
		dragPages.Clear();
		dragPageManager.ClearAllDragPage();
		foreach ( GameObject obj in gameIcons )
		{
			Destroy(obj);
		}
		gameIcons.Clear();
		
		while(pageList.Count > 0){
			GameObject destroyme = pageList[0].gameObject;
			pageList.Remove(pageList[0]);
			Destroy(destroyme);
		}
	}
	
	/// <summary>
	/// Only the first iconsPerPage icons, which are the real page, are searched. The match is on
	/// debugGameID == nth + 1, so nth is zero-based.
	/// </summary>
	public GameIconControl GetGameIconControlAt(int nth){
		if (nth < 0 || gameIconsList==null) {
			return null;
		} else {
			int count=0;
			foreach(GameIconControl icon in gameIconsList){
				if( ++count > iconsPerPage ) {
					return null;
				}
				if (icon.debugGameID == nth+1) {
					return icon;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Called by UIDragPageManager through its delegate. The real page is moved by -diff and will
	/// show nextPage, while the temp page takes the real page's old position and shows nowPage.
	/// </summary>
	public void PageChangeIcon(int nowPage, int nextPage, Vector3 diff){
		GameInfo cTmpGameInfo = null;
		int iIndex = 0;
		Vector3 cTmpPos = m_cRealPage.transform.localPosition;
		
		m_cRealPage.transform.localPosition -= diff;
		m_cTempPage.transform.localPosition = cTmpPos;
		
		// With iconsPerPage 4, nowPage 1 and nextPage 2, icons 0–3 get entries 8–11 and icons 4–7
		// get entries 4–7. An index past the end of the list gets GameInfo.Unavailable.
		for(int i = 0; i < gameIconsList.Count; i++){
			if(i < iconsPerPage){
				iIndex = nextPage * iconsPerPage + (i % iconsPerPage);
			}
			else{
				iIndex = nowPage * iconsPerPage + (i % iconsPerPage);
			}
			if(iIndex >= m_cGameInfoList.Count){
				cTmpGameInfo = GameInfo.Unavailable;
			} else {
				cTmpGameInfo = m_cGameInfoList[iIndex];
			}
			
			bool sceneExists = MonoSingleton<ResourceManager>.Instance.IsSceneExist(cTmpGameInfo.m_iGameID);
			gameIconsList[i].Init(cTmpGameInfo, m_iMyVipLevel, m_iMyLevel, sceneExists, false);
			
			if ( machineStarter != null ) {
				// Handlers are reset rather than added, because the icon objects already carry the
				// handlers bound in BuildMachineMenu.
				machineStarter.ResetGameIconClickTriggerHandler( gameIconsList[i].gameObject, cTmpGameInfo.m_iGameID-1);
				machineStarter.ResetGameIconPressTriggerHandler( gameIconsList[i].gameObject, cTmpGameInfo.m_iGameID-1);
			}
		}
	}
	
	/// <summary>
	/// Requires Start to have set iconsPerPage first. Outside network mode the gameInfoList
	/// argument is ignored and the eleven entries from test() are used instead.
	/// </summary>
	public void BuildMachineMenu(List<GameInfo> gameInfoList, int myLevel, int myVipLevel){
		Color[] bColor = new Color[5] {new Color(1f, 0.549f, 0f)
										, new Color(0f, 1f, 0.96f)
										,  Color.green
										,  Color.magenta
										,  Color.yellow
										
										};
		
		if(GameManager.m_bIsNetworkMode == false){
			test();
			gameInfoList = testDataList;
		}
		
		Debug.Log("Game List length = " + gameInfoList.Count, Debug.PrintLevel.all);
		
		ClearOldMachineMenu();
		
		// Rounds up, so 11 games with 4 hooks give 3 pages. An empty list gives 0 pages and
		// startPage is then clamped to 0.
		int pageCnt = (int)Mathf.Ceil((float) gameInfoList.Count / (float) iconsPerPage);
		int totalCnt = pageCnt * iconsPerPage;
		
		
		m_cGameInfoList = null;
		// Copied so that PageChangeIcon is not affected by later changes to the caller's list.
		m_cGameInfoList = new List<GameInfo>(gameInfoList);
		
		int startPage = GameData.Instance.m_iCurrMenuDisplayPage;
		
		// The page saved in GameData is clamped into 0..pageCnt-1. For an empty list it becomes -1
		// here and then 0 below.
		if ( startPage >= pageCnt) startPage = (pageCnt-1);
		if ( startPage < 0 ) startPage = 0;
		
		
		m_gRealDragPage = Instantiate(gameDragPagePrefab, transform.position, Quaternion.identity) as GameObject;
		m_gRealDragPage.name = "DragPage_Real";
		m_cRealPage = m_gRealDragPage.GetComponent<UIDragPage>();
		
		dragPageManager.AddDragPage(m_cRealPage);
		dragPages.Add(m_gRealDragPage);
		
		m_gTempDragPage = Instantiate(gameDragPagePrefab, transform.position, Quaternion.identity) as GameObject;
		m_gTempDragPage.name = "DragPage_Temp";
		m_cTempPage = m_gTempDragPage.GetComponent<UIDragPage>();
		
		dragPageManager.AddDragPage(m_cTempPage);
		
		dragPages.Add(m_gTempDragPage);
		
		dragPageManager.iPageTotalCnt = pageCnt;
		
		dragPageManager.bFirstPagePosForceZero = true;
		
		m_iMyLevel = myLevel;
		m_iMyVipLevel = myVipLevel;
		
		// Registered before dragPageManager.Init, which runs at the end of this method.
		dragPageManager.pageChangeIconFun = new UIDragPageManager.PageChangeIconDelegate(PageChangeIcon);
		
		for (int i=0; i < iconsPerPage*2; i++){
			GameInfo cTmpGameInfo = null;
			
			// Only the real-page half is filled, starting at the entry for startPage. Temp-page
			// icons start out Unavailable until the first page change. For example, with startPage
			// 2, 4 hooks and 11 games, icons 0–2 show entries 8–10 and icon 3 is Unavailable.
			if ( (i + startPage * iconsPerPage) >= gameInfoList.Count || (i >= iconsPerPage) )
				cTmpGameInfo = GameInfo.Unavailable;
			else
				cTmpGameInfo = gameInfoList[i + startPage * iconsPerPage];

			GameObject gameIcon = Instantiate(gameIconPrefab, transform.position, Quaternion.identity) as GameObject;
			GameIconControl gameIconControl = gameIcon.GetComponent<GameIconControl>();
			
			// This reduces to i + startPage. Only icons whose index lands in 0–4 get a border
			// color; with startPage 2, only icons 0–2 are tinted, and the rest keep the prefab's
			// color.
			int nColorIndex = i +  ((startPage * iconsPerPage) / iconsPerPage);
			if (nColorIndex >= 0 && nColorIndex < bColor.Length)
			{
				gameIconControl.m_BorderSprite.color = bColor[nColorIndex];
			}
		
			
			bool sceneExists = MonoSingleton<ResourceManager>.Instance.IsSceneExist(cTmpGameInfo.m_iGameID);
			
			gameIconControl.Init(cTmpGameInfo, myVipLevel, myLevel, sceneExists, false);
			
			gameIcon.name = string.Format("GameIcon_{0:000}",i);
			
			gameIconsList.Add(gameIconControl);
			gameIcons.Add(gameIcon);
			
			if ( machineStarter != null ) {
				machineStarter.AddGameIconClickTriggerHandler( gameIcon, cTmpGameInfo.m_iGameID-1);
				machineStarter.AddGameIconPressTriggerHandler( gameIcon, cTmpGameInfo.m_iGameID-1);
			}
			
			// Both halves use hook numbers 0..iconsPerPage-1, one half on each page.
			if (i >= iconsPerPage)
			{
				m_cTempPage.AttachToHook(gameIcon, i % iconsPerPage);
			}
			else
			{
				m_cRealPage.AttachToHook(gameIcon, i % iconsPerPage);
			}
			// The icon prefab's own UIPanel is removed so the icon is not drawn as a separate
			// panel from its page.
			UIPanel panel = gameIcon.GetComponent<UIPanel>();
			if(panel != null)
			{
				Destroy(panel);				
			}
		}
		
		// The drag pages are tracked in dragPages, not pageList; ClearOldMachineMenu destroys
		// them through dragPages.
		pageList.Clear();
		
		dragPageManager.Init();
	}
	
	
	// Use this for initialization
	void Start () {
		// If the prefab lacks UIDragPage, execution continues after Debug.Break, so the hooks read
		// below would fail on a null reference.
		isMenuBuilt = false;
	
		if (dragPageManager == null) {
			dragPageManager = gameObject.GetComponent<UIDragPageManager>();
		}
		
		UIDragPage gameDragPage = gameDragPagePrefab.GetComponent<UIDragPage>();
	
		if (gameDragPage == null) {
			Debug.LogError("Error, gameDragPagePrefab must contain UIDragPage Component!");
			Debug.Break();
		}
		
		// An empty hooks array leaves iconsPerPage at 0, and the page count in BuildMachineMenu
		// would then divide by zero.
		iconsPerPage = gameDragPage.hooks.Length;
		
		if (iconsPerPage <= 0) {
			Debug.LogError("Error, You drag page must have hooks!");
			Debug.Break();
		}
	}
	
	private List<GameObject> dragPages	= new List<GameObject>();
	private List<GameObject> gameIcons	= new List<GameObject>();
	/// <summary>
	/// Uses DestroyImmediate because this component is going away and the objects must not outlive
	/// it. The lists are then set to null, so no other method here may be called afterwards.
	/// </summary>
	void OnDestroy()
	{
		foreach ( GameObject obj in dragPages )
		{
			DestroyImmediate(obj);
		}
		foreach ( GameObject obj in gameIcons )
		{
			DestroyImmediate(obj);
		}
		dragPages		= null;
		gameIcons		= null;
		gameIconsList	= null;
		pageList		= null;
	}
	
	private List<GameInfo> testDataList;
	bool	isMenuBuilt;
	/// <summary>
	/// Fills testDataList with eleven entries, game IDs 1–11, with varied level limits and ranks;
	/// ID 11 is marked not available.
	/// </summary>
	void test(){
		testDataList = new List<GameInfo>();
		
		GameInfo newInfo = new GameInfo() {m_iLimitedLevel=5,
			m_iGameID=1,
			m_iMaxLines = 10,
			m_bIsAvailable=true,
			m_iMyRank = 2			
		};
		
		testDataList.Add(newInfo);
		
		 newInfo = new GameInfo() {m_iLimitedLevel=5,
			m_iGameID=2,
			m_iMaxLines = 10,
			m_bIsAvailable = true,
			m_iMyRank = -1
		};
		
		testDataList.Add(newInfo);
	
		
		newInfo = new GameInfo() {m_iLimitedLevel=5,
			m_iGameID=3,
			m_iMaxLines = 10,
			m_bIsAvailable = true,
			m_iMyRank = 1
		};
		
		testDataList.Add(newInfo);
		
		newInfo = new GameInfo() {m_iLimitedLevel=95,
			m_iGameID=4,
			m_iMaxLines = 10,
			m_bIsAvailable=true,
			m_iMyRank = -1
		};
		testDataList.Add(newInfo);
		
		
		newInfo = new GameInfo() {m_iLimitedLevel=5,
			m_iGameID=5,
			m_iMaxLines = 10,
			m_bIsAvailable = true,
			m_iMyRank = 3
		};
		testDataList.Add(newInfo);
		
		
		newInfo = new GameInfo() {m_iLimitedLevel=30,
			m_iGameID=6,
			m_iMaxLines = 10,
			m_bIsAvailable = true,
			m_iMyRank = 44			
		};
		testDataList.Add(newInfo);
		
		newInfo = new GameInfo() {m_iLimitedLevel=5,
			m_iGameID=7,
			m_iMaxLines = 10,
			m_bIsAvailable = true,
			m_iMyRank = -1
		};
		testDataList.Add(newInfo);
		
		newInfo = new GameInfo() {m_iLimitedLevel=5,
			m_iGameID=8,
			m_iMaxLines = 10,
			m_bIsAvailable=true,
			m_iMyRank = 1
		};
		testDataList.Add(newInfo);
		
		newInfo = new GameInfo() {m_iLimitedLevel=95,
			m_iGameID=9,
			m_iMaxLines = 10,
			m_bIsAvailable = true,
			m_iMyRank = -1
		};
		testDataList.Add(newInfo);
		
		newInfo = new GameInfo() {m_iLimitedLevel=5,
			m_iGameID=10,
			m_iMaxLines = 10,
			m_bIsAvailable=true,
			m_iMyRank = 3
		};
		testDataList.Add(newInfo);
		
		newInfo = new GameInfo() {m_iLimitedLevel=30,
			m_iGameID=11,
			m_iMaxLines = 10,
			m_bIsAvailable = false,
			m_iMyRank = 44
		};
		testDataList.Add(newInfo);
	}
	
	/// <summary>
	/// Appends four entries (IDs 13, 14, 17 and 19, level limit 1, 40 lines) to the list passed in,
	/// modifying the caller's list in place.
	/// </summary>
	void AddTempGameInfo(ref List<GameInfo> serverGameList){
		
		GameInfo newInfo = new GameInfo() {m_iLimitedLevel=1,
			m_iGameID=13,
			m_iMaxLines = 40,
			m_bIsAvailable=true,
			m_iMyRank = -1			
		};
		serverGameList.Add(newInfo);
		
		 newInfo = new GameInfo() {m_iLimitedLevel=1,
			m_iGameID=14,
			m_iMaxLines = 40,
			m_bIsAvailable=true,
			m_iMyRank = -1
		};
		serverGameList.Add(newInfo);
		
		newInfo = new GameInfo() {m_iLimitedLevel=1,
			m_iGameID=17,
			m_iMaxLines = 40,
			m_bIsAvailable=true,
			m_iMyRank = -1
		};
		serverGameList.Add(newInfo);
		
		newInfo = new GameInfo() {m_iLimitedLevel=1,
			m_iGameID=19,
			m_iMaxLines = 40,
			m_bIsAvailable=true,
			m_iMyRank = -1
		};
		serverGameList.Add(newInfo);
	}
}
