/*
 * Drives one lobby game tile: a static or animated game picture, level and VIP locks, trophy rank,
 * New and feature boards, and a download bar with hint text. Init stores the GameInfo, whether the
 * game is already downloaded and whether this is the VIP lobby, then Refresh rebuilds the whole
 * tile from that data and the player's levels. Callers drive downloads through ChangeDownloadState
 * and SetDownloadProgress, and Update turns a Loading state whose hint text stops changing into
 * TimeOut. CanPlay ends up true only when the game is available, not locked by level or VIP,
 * downloaded and version-compliant.
 */
using UnityEngine;

public class GameIconControl : MonoBehaviour {
	public enum DownloadState{
		Idle,
		Loading,
		Finish,
		Reload,
		Waiting,
		NoSpace,
		Error,
		TimeOut
	}
	
	/// <summary>
	/// Highest game ID that can get an animated icon; IDs outside 1 to this value take the N/A
	/// picture branch in Refresh.
	/// </summary>
	public int m_iGameIocnPerfabCnt = 29;	//GameIcon 總數
	
	public UISprite	m_GamePictureSprite;
	public UISprite	m_BorderSprite;
	
	public UISprite	m_TrophySprite;
	
	public GameObject m_ComingSoonSprite;
	public UILabelPlus m_ComingSoonLabel;
	public GameObject m_MaintainObj;
	
	public GameObject m_LockDisplay;
	public GameObject m_UnlcokDisplay;
	public UILabelPlus	m_LevelLabel;
	
	public UIButton	m_PlayButton;
	
	public GameObject m_VipLockDisplay;
	public GameObject m_VipTagDisplay;
	
	public UILabelPlus	m_VipLockMessageLabel;
	public NGUISpriteChange m_VipLockSpriteChange;
	public NGUISpriteChange m_VipTagSpriteChange;
	
	/// <summary>
	/// Indexed by game ID minus one in SetupForShowNewMachine.
	/// </summary>
	public string[] m_GameSpriteNames;
	public string m_NAGameSpriteName;
	/// <summary>
	/// Indexed by rank minus one, so rank 1 uses element 0.
	/// </summary>
	public string[] m_TrophySpriteNames;
	public Color m_InactiveColor;
	/// <summary>
	/// Element 0 is the unselected border and element 1 the selected one.
	/// </summary>
	public string[] m_BorderSpriteNames;
	
	/// <summary>
	/// Filled inversely to progress, so it empties as the download advances; IsGameDownloading
	/// treats a fill below 1 as a download in progress.
	/// </summary>
	public UIFilledSprite m_DownloadProccessBar;
	public GameObject m_DownloadBarRoot;
	public GameObject m_FeatureFlagBoard;
	public GameObject m_NewFlagBoard;
	
	private UISprite	m_DownloadCircleBar;
	private GameObject	m_DownloadCircleBarRoot;
	
	//Effect
	public UIShowUpCtrl m_vipLockEffet;
	public UIShowUpCtrl m_lvLockEffet;
	
	public UILabel m_DownloadHintLabel;
	
	/// <summary>
	/// Only the Loading value matters to Update's timeout check.
	/// </summary>
	private DownloadState m_DownloadState = DownloadState.Idle;
	
	public TweenScale m_IconTweenScale;
	
	/// <summary>
	/// Hint text as Update last saw it; any change counts as download activity and restarts the
	/// timer.
	/// </summary>
	private string m_LastDownloadHintLabel = string.Empty;
	private Timer m_DownloadTimer = new Timer();
	
	// Animate Icon
	public int GameID{get;set;}
	
    [Header("debug control")]
	public int debugGameID;
	public int debugLevelLimit;
	public bool debugIsAvailable;
	public int debugMyRank;
	public int debugMyLevel;
	public bool debugCanPlay;

	//Animate
    private GameObject m_DanceIconGO = null;
    private GameIconPrefabControl m_DanceIconControl = null;

	//Logic
	private bool	m_bDownloadFinished = false;
	
	private bool	m_bIsAbleToPlay = false;
	public bool		CanPlay{get{return m_bIsAbleToPlay;}}
	
	private bool	m_bIsAvailable = false;
	public bool		IsAvailable{get{return m_bIsAvailable;}}
	
	/// <summary>
	/// Updated only when the game is available, so an unavailable game keeps the previous value.
	/// </summary>
	private bool	m_bIsVersionComplies = false;
	public  bool	IsVersionComplies{get{return m_bIsVersionComplies;}}
	
	private bool	m_bDownloadFailed = false;
	public 	bool	IsDownloadFailed{get{return m_bDownloadFailed;}}
	
	/// <summary>
	/// Kept from Init for the parameterless Refresh and the VIP event handler; null until Init
	/// runs.
	/// </summary>
	private GameInfo _GameInfo;
	private bool m_bIsVIPLobby = false;

    /// <summary>
    /// 是否正常下載過了.
    /// </summary>
    /// <returns></returns>
    public bool IsGameExist(){
		return m_bDownloadFinished;
	}
    /// <summary>
    /// 是否正在下載中.
    /// </summary>
    /// <returns></returns>
    public bool IsGameDownloading(){
		// True only when the bar is shown and at least some progress has been set, because
		// progress 0 gives a fill of exactly 1.
		return m_DownloadBarRoot != null && m_DownloadBarRoot.activeSelf && m_DownloadProccessBar != null && m_DownloadProccessBar.fillAmount < 1f;
	}
    /// <summary>
    /// 被選中.
    /// </summary>
    /// <param name="isSelect"></param>
    public void SetBorderSelected(bool isSelect){
		int index = isSelect ? 1 : 0;
		// Needs at least two border names.
		m_BorderSprite.spriteName = m_BorderSpriteNames[index];
	}
    /// <summary>
    /// 設定也ICON.
    /// </summary>
    /// <param name="toShow"></param>
    public void ShowEnterGameButton(bool toShow){
		m_PlayButton.gameObject.SetActiveRecursively(toShow);
	}

    /// <summary>
    /// 初始化.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="myVipLevel"></param>
    /// <param name="myLevel"></param>
    /// <param name="bSceneExist"></param>
    /// <param name="bIsVipLobby"></param>
    public void Init(GameInfo data, int myVipLevel, int myLevel, bool bSceneExist = false, bool bIsVipLobby = false) {
		// Both flags are set before Refresh because it reads m_bDownloadFinished to decide
		// playability and m_bIsVIPLobby when creating the animated icon.
		_GameInfo = data;
		m_bDownloadFinished = bSceneExist;
		m_bIsVIPLobby = bIsVipLobby;
		Refresh(data, myVipLevel, myLevel);
	}
    /// <summary>
    /// 更新ICON.
    /// </summary>
    public void Refresh()
    {
        // Reuses the stored data with the player's current VIP type and level.
        if(_GameInfo != null)  
            Refresh(_GameInfo, PlayerData.Instance.m_iVIPType, PlayerData.Instance.m_iLvNum);
    }   
	/// <summary>
	/// After resetting flags, progress, the hint and the old icon, one of three branches is taken:
	/// the N/A picture, an available game, or an unavailable game. In an available game a level
	/// lock wins over a VIP lock; with no lock the game is playable if downloaded, otherwise the
	/// download bar is shown.
	/// </summary>
	public void Refresh(GameInfo data, int myVipLevel, int myLevel) {
		//clear unnecessary objects
		m_bIsAbleToPlay = false;
		m_bIsAvailable = false;		//沒activeSelf的物件不會刷新新的資料
		m_bDownloadFailed = false;
		
		GameID = data.m_iGameID;
		SetDownloadProgress (0);		
		if(m_DownloadHintLabel != null)
		{
			m_DownloadHintLabel.text = string.Empty;
			m_DownloadHintLabel.gameObject.transform.parent.gameObject.SetActive(false);
		}
		HideDownloadBar ();	
		// createGameIconObj does nothing while an icon exists, so the old game's icon has to be
		// removed first, or a reused tile would keep showing it.
		DestroyDanceIcon ();

        bool bIsOK = false;

        // With the count at 29, an ID of 30 or 0 shows the N/A sprite, as does an ID that has no
        // animated prefab.
        if(data.m_iGameID < 1 || 
           data.m_iGameID > m_iGameIocnPerfabCnt || 
           GameIconPrefabControl.IsAnimateGameIconExist(data.m_iGameID) == false
            )
        {
            m_GamePictureSprite.spriteName = m_NAGameSpriteName;
            m_GamePictureSprite.enabled = true;

            SetLayoutByStatus (data.m_GameIconStatus);
            m_GamePictureSprite.color = Color.white;

            m_LockDisplay.SetActive (false);
            m_VipLockDisplay.SetActive (false);
        }
		else
		{
			// The animated icon replaces the static picture, so the sprite is hidden.
			createGameIconObj(data.m_iGameID);
			m_GamePictureSprite.enabled = false;

			//當遊戲處於開放狀態
			if(data.m_bIsAvailable) {
				m_bIsAvailable = true;
				SetLayoutByStatus (data.m_GameIconStatus);
				m_bIsVersionComplies = data.m_bIsVersionComplies;
				
				//當玩家等級或是vip等級不足時
				if(myLevel < data.m_iLimitedLevel || myVipLevel < data.m_iVipLock) {
					
					//顯示等級限制
					if(myLevel < data.m_iLimitedLevel) {					
						m_LockDisplay.SetActive(true);
						SetGamePictureColor(m_InactiveColor);
						
						m_LevelLabel.text = "LV " + data.m_iLimitedLevel.ToString();
						
						m_VipLockDisplay.SetActive(false);
						m_VipTagDisplay.SetActive(false);

	                    // Marks that the level lock is shown so the VIP block below is skipped: at
	                    // level 3 with a level limit of 5 and a VIP lock of 2, only "LV 5"
	                    // appears.
	                    bIsOK = true;
					}
									
					//顯示VIP限制
					if(myVipLevel < data.m_iVipLock && !bIsOK) {
						m_bIsAbleToPlay = false;
						
						//顯示限制的vip		
						if(data.m_iVipLock > 0) {
							// m_VipLockSpriteChange may be unassigned, in which case no sprite is
							// changed. A lock level at or past the sprite count falls back to
							// sprite 0.
							if(m_VipLockSpriteChange != null && data.m_iVipLock >= m_VipLockSpriteChange.m_sprites.Count)
							{
								if(m_VipLockSpriteChange != null)
								    m_VipLockSpriteChange.ChangeSprite(0);
								// In the out-of-range case the level lock display is hidden as
								// well, and the VIP lock display is still shown below with sprite
								// 0.
								m_LockDisplay.SetActive (false);
								Debug.LogError("VIP LOCK IS OUT OF RANGE!!!");
							}
							else
							{
								if(m_VipLockSpriteChange != null)
									m_VipLockSpriteChange.ChangeSprite(data.m_iVipLock);
							}

					        m_VipLockDisplay.SetActive(true);
						}					
					}				
				} else {		//沒被限制則可遊玩			
					if(m_bDownloadFinished) {
						// A downloaded, unlocked game is playable only if its version complies;
						// one with m_bIsVersionComplies false stays unplayable with no bar.
						m_bIsAbleToPlay = m_bIsVersionComplies;
						HideDownloadBar();
					}else{
						// HideDownloadBar earlier in Refresh left the bar root inactive, which
						// SetDownloadBarVisible(true) needs before it will act.
						ShowDownloadBar();
					}
				
					m_VipLockDisplay.SetActive(false);
					m_LockDisplay.SetActive(false);	
				}
			} else {		//顯示為未開放
				m_bIsAbleToPlay = false;
				m_bIsAvailable = false;
				SetLayoutByStatus(data.m_GameIconStatus);
					
				// Only the animated icon is tinted; the lock and VIP displays are hidden, since
				// the game is unavailable rather than locked.
				SetGamePictureColor(m_InactiveColor);	

				m_LockDisplay.SetActive(false);
				m_VipLockDisplay.SetActiveRecursively(false);
			}
		}
		
		//Rank and VIP now use same sprite
		if(data.m_iMyRank >= 1 && data.m_iMyRank <= m_TrophySpriteNames.Length) {
			// Ranks from 1 to the number of trophy names show a trophy, and any other rank hides
			// it.
			m_TrophySprite.spriteName = m_TrophySpriteNames[data.m_iMyRank - 1];
			m_TrophySprite.gameObject.active = true;
		} else {
			m_TrophySprite.gameObject.active = false;
		}
				
		// New and feature boards are mutually exclusive, with New winning. m_FeatureFlagBoard is
		// optional in both cases.
		if(m_NewFlagBoard != null){	//特色看板和New只能選其中一個顯示
			if(data.m_bIsNew){
				m_NewFlagBoard.SetActive(true);
				if(m_FeatureFlagBoard != null)
					m_FeatureFlagBoard.SetActive(false);
			}else{
				m_NewFlagBoard.SetActive(false);
				if(m_FeatureFlagBoard != null){	//特色看板和New只能選其中一個顯示
					// Any nonzero promo ID shows the feature board.
					if(data.m_iPromoID != 0){
						m_FeatureFlagBoard.SetActive(true);
					}else{
						m_FeatureFlagBoard.SetActive(false);
					}
				}
			}
		}

		// Every Refresh ends unselected and with the play button hidden, so a caller has to
		// reapply selection afterwards.
		SetBorderSelected(false);
		ShowEnterGameButton(false);
		
		debugGameID = data.m_iGameID;
		debugLevelLimit = data.m_iLimitedLevel;
		debugIsAvailable = data.m_bIsAvailable;
		debugMyRank = data.m_iMyRank;
		debugMyLevel = myLevel;
		debugCanPlay= CanPlay;
	}
	void SetPromoBoard(int iPromoID){
		// Promo IDs start at 1 while sprites start at 0, so promo 1 shows sprite 0.
		NGUISpriteChange spriteChange = m_FeatureFlagBoard.GetComponent<NGUISpriteChange>();
		if(spriteChange!=null){
			//功能看板圖片按照promoID排列
			spriteChange.ChangeSprite(iPromoID-1);
		}
	}
    /// <summary>
    /// 強制設定ICON共伺服為能玩狀態.
    /// </summary>
    /// <param name="b"></param>
    public void SetDownloadFinish(bool b) {
		// Passing false only clears the flag, and the tile keeps its look until the next Refresh.
		m_bDownloadFinished = b;
		if (b) {
			Refresh ();
		}
	}
	
    /// <summary>
    /// 設定新機台.
    /// </summary>
    /// <param name="iGameID"></param>
    public void SetupForShowNewMachine(int iGameID)
    {
        // Game 3 uses m_GameSpriteNames[2]; an out-of-range ID leaves the current sprite
        // unchanged.
        if(iGameID > 0 
           && iGameID - 1 < m_GameSpriteNames.Length)
            m_GamePictureSprite.spriteName = m_GameSpriteNames[iGameID - 1];
        m_ComingSoonSprite.SetActive(false);
		if(m_ComingSoonLabel!=null){
        	m_ComingSoonLabel.gameObject.active = false;
		}
		m_LockDisplay.SetActive (false);
        m_GamePictureSprite.color = Color.white;
        SetBorderSelected(false);
        ShowEnterGameButton(false);
        m_TrophySprite.gameObject.active = false;
    }

    /// <summary>
    /// 設定遊戲機台顏色.
    /// </summary>
    /// <param name="pColor"></param>
    public void SetGamePictureColor(Color pColor) {
        // Has no effect until an animated icon has been created.
        if (m_DanceIconControl) {
            m_DanceIconControl.SetGameIconColor(pColor);
        }
	}
	
	/*
	 * Animate Icon 
	 */
    /// <summary>
    /// 設定播放動畫.
    /// </summary>
    /// <param name="bEnable"></param>
    public void ShowIconDance(bool bEnable) {
		if(m_DanceIconControl) {
			m_DanceIconControl.PlayDanceAnimation(bEnable);
		}
	}
    /// <summary>
    /// 刪除動畫.
    /// </summary>
    public void DestroyDanceIcon() {
		if (m_DanceIconGO != null) {
			// DestroyImmediate removes the icon at once instead of at the end of the frame, so it
			// never sits beside the replacement built later in the same Refresh.
			GameObject.DestroyImmediate(m_DanceIconGO);
			m_DanceIconGO = null;
		}
	}

	/// <summary>
	/// Builds the animated icon from a given object instead of a game ID, only when none exists
	/// yet, and starts it with its border hidden and no dance.
	/// </summary>
	public void createGameIconObj(GameObject go){
		
		if (m_DanceIconGO == null) {
			m_DanceIconGO = GameIconPrefabControl.createAnimateGameIcon (go, gameObject);
		
			if (m_DanceIconGO != null) {
				// Only y is reset to 0; x and z keep the values they were created with.
				m_DanceIconGO.transform.localPosition = new Vector3(m_DanceIconGO.transform.localPosition.x,0,m_DanceIconGO.transform.localPosition.z);
				m_DanceIconControl = m_DanceIconGO.GetComponent<GameIconPrefabControl>();
				
				if(m_DanceIconControl)
				{
					m_DanceIconControl.SetBorderShow(false);
					m_DanceIconControl.PlayDanceAnimation(false);
				}
			} else {
				Debug.Log ("GameIcon Create Failed");
			}
		}
	}
	/*
	 * Animate Icon 
	 */
    /// <summary>
    /// 生產動畫置物件.
    /// </summary>
    /// <param name="iGameID"></param>
    public void createGameIconObj(int iGameID){
		if (m_DanceIconGO == null) {
			m_DanceIconGO = GameIconPrefabControl.createAnimateGameIcon (iGameID, gameObject,m_bIsVIPLobby);
		
			if (m_DanceIconGO != null) {
				m_DanceIconGO.transform.localPosition = new Vector3(m_DanceIconGO.transform.localPosition.x,0,m_DanceIconGO.transform.localPosition.z);
				m_DanceIconControl = m_DanceIconGO.GetComponent<GameIconPrefabControl>();
				
				if(m_DanceIconControl)
				{
					m_DanceIconControl.SetBorderShow(false);
					m_DanceIconControl.PlayDanceAnimation(false);
				}
				// In the VIP lobby the progress bar copies the atlas, sprite, position and scale
				// of the child named "Game_Bg" so that it covers the icon background; if several
				// children match, the last one wins.
				if(m_bIsVIPLobby){
					UISprite[] atlases = m_DanceIconGO.GetComponentsInChildren<UISprite>(true);
					if(atlases!=null &&atlases.Length >0){
						for(int i=0;i<atlases.Length;i++){
							if(atlases[i].gameObject.name == "Game_Bg"){
								m_DownloadProccessBar.atlas = atlases[i].atlas;
								m_DownloadProccessBar.spriteName = atlases[i].spriteName;
								m_DownloadProccessBar.gameObject.transform.localPosition = atlases[i].gameObject.transform.localPosition;
								m_DownloadProccessBar.gameObject.transform.localScale = atlases[i].gameObject.transform.localScale;
							}
						}
					}
				}
			} else {
				Debug.Log ("GameIcon Create Failed");
			}
		}
	}
    /// <summary>
    /// 設定ICON的Z軸.
    /// </summary>
    /// <param name="fZ"></param>
    public void SetIconZAxi(float fZ){
		// Changes only z, and does nothing while no animated icon exists.
		if (m_DanceIconGO) {
			m_DanceIconGO.transform.localPosition = new Vector3(m_DanceIconGO.transform.localPosition.x,m_DanceIconGO.transform.localPosition.y,fZ);
		}
	}
	
	/*
	 * Download Bar
	 */
    /// <summary>
    /// 改變下載狀態.
    /// </summary>
    /// <param name="state"></param>
    /// <param name="postString"></param>
    public void ChangeDownloadState(DownloadState state, string postString = "")
	{
		// The state is stored before the switch, so Finish, which calls this again with Idle,
		// leaves Idle stored and the hint panel hidden.
		m_DownloadState = state;
		switch(state)
		{
		case DownloadState.Idle:
			if(m_DownloadHintLabel != null)	
				m_DownloadHintLabel.gameObject.transform.parent.gameObject.SetActive(false);
			break;
		case DownloadState.Loading:
			// The timeout window starts when Loading is entered, and each further Loading call
			// with new text restarts it.
			m_DownloadTimer.Reset();
			if(m_DownloadHintLabel != null){
				m_DownloadHintLabel.gameObject.transform.parent.gameObject.SetActive(true);
				m_DownloadHintLabel.text = MultLang.GetText(Txt.GAMEICON_DOWNLOAD)+postString;
			}
			break;
		case DownloadState.Finish:
			if(m_DownloadHintLabel != null)
			{
				m_DownloadHintLabel.gameObject.transform.parent.gameObject.SetActive(true);
				m_DownloadHintLabel.text = string.Empty;
			}
			ChangeDownloadState(DownloadState.Idle, string.Empty);
			break;
		case DownloadState.Waiting:
			if(m_DownloadHintLabel != null)
			{
				m_DownloadHintLabel.gameObject.transform.parent.gameObject.SetActive(true);
				m_DownloadHintLabel.text = MultLang.GetText(Txt.GMAEICON_DOWNLOAD_WAIT)+postString;
			}
			break;
		case DownloadState.Reload:
			if(m_DownloadHintLabel != null)		
			{
				m_DownloadHintLabel.gameObject.transform.parent.gameObject.SetActive(true);
				m_DownloadHintLabel.text = string.Empty;
			}
			break;
		case DownloadState.NoSpace:
			if(m_DownloadHintLabel != null)
			{
				m_DownloadHintLabel.gameObject.transform.parent.gameObject.SetActive(true);
				m_DownloadHintLabel.text = MultLang.GetText(Txt.GAMEICON_DOWNLOAD_NO_SPACE)+postString;
				// The failure flag is set only when a hint label exists; Refresh clears it again.
				m_bDownloadFailed = true;
			}
			break;
		case DownloadState.Error:
			if(m_DownloadHintLabel != null)
			{
				m_DownloadHintLabel.gameObject.transform.parent.gameObject.SetActive(true);
				m_DownloadHintLabel.text = MultLang.GetText(Txt.GAMEICON_DOWNLOAD_FAIL)+postString;
				m_bDownloadFailed = true;
			}
			break;
		case DownloadState.TimeOut:
			if(m_DownloadHintLabel != null)
			{
				m_DownloadHintLabel.gameObject.transform.parent.gameObject.SetActive(true);
				m_DownloadHintLabel.text = MultLang.GetText(Txt.GAMEICON_DOWNLOAD_TIMEOUT)+postString;
				m_bDownloadFailed = true;
			}
			break;
		}
		
	}
	/// <summary>
	/// 設定下載ICON為可見，且委中
	/// </summary>
	public void ShowDownloadBar () {
		SetDownloadBarVisible(true);
	}
    /// <summary>
    /// 設定下載ICON為可見，且供外部設定.
    /// </summary>
    /// <param name="fProgress"></param>
    public void ShowDownloadBar (float fProgress) {
        // Activates the bar directly, bypassing the lock handling in SetDownloadBarVisible; a
        // negative progress leaves the current fill as it is.
        m_DownloadBarRoot.SetActiveRecursively(true);
        if (fProgress >= 0) {
            SetDownloadProgress(fProgress);        
		}
    }
    /// <summary>
    /// 設定下載Bar為不可見.
    /// </summary>
    public void HideDownloadBar () {
		SetDownloadBarVisible(false);
	}

    /// <summary>
    /// 設定下載條是否可見.
    /// </summary>
    /// <param name="bEnable"></param>
    public void SetDownloadBarVisible(bool bEnable) {
		// Each branch acts only on a change of visibility, so repeated calls with the same value
		// do nothing.
		if (m_DownloadBarRoot == null) {
			return;
		}
		// If the level lock is not showing, the unlock display is turned on, and that keeps the
		// bar root hidden; the bar root is shown only when the level lock was showing and the
		// unlock display was off. Either way the level and VIP locks are then hidden.
		if (bEnable && !m_DownloadBarRoot.active) {
			//消除LOCK UI
			if(!m_LockDisplay.activeSelf)
				m_UnlcokDisplay.SetActiveRecursively(true);	
			//判斷是否顯示
			if(m_UnlcokDisplay.activeSelf)
                m_DownloadBarRoot.SetActiveRecursively(false);					
			else 
                m_DownloadBarRoot.SetActiveRecursively(true);
			SetShowLockIfLevelUnderLimit(false);
			m_VipLockDisplay.SetActive(false);
        }
		if (!bEnable && m_DownloadBarRoot.active) {
			// Hiding turns off the unlock display and the bar, then puts the level lock back if
			// the player is still under the limit.
			m_UnlcokDisplay.SetActiveRecursively(false);
			m_DownloadBarRoot.SetActiveRecursively(false);
			SetShowLockIfLevelUnderLimit(true);
		}
    }
    /// <summary>
    /// 設定UI.
    /// </summary>
    /// <param name="active"></param>
    public void ActiveUnlockDisplay(bool active){
		m_UnlcokDisplay.SetActiveRecursively(active);
	}
	
    /// <summary>
    /// 設定數值百分比.
    /// </summary>
    /// <param name="fValue"></param>
    public void SetDownloadProgress(float fValue) {
		if (m_DownloadProccessBar != null) {
            // A progress of 0.25 gives a fill of 0.75.
            m_DownloadProccessBar.fillAmount = 1 - fValue;
        }
    }
	
	/*
	 * Lock 
	 */
	/// <summary>
	/// 設定是否低於顯示細則
	/// </summary>
	/// <param name="bIsShow"></param>
	public void SetShowLockIfLevelUnderLimit(bool bIsShow){
		// Compares the player's current level with the limit stored by the last Refresh; with a
		// limit of 5, level 3 and an available game, the lock is shown.
		if(bIsShow && PlayerData.Instance.m_iLvNum < debugLevelLimit && IsAvailable)
			m_LockDisplay.SetActive(true);
		else
			m_LockDisplay.SetActive(false);
	}
	
	
	private void SetLayoutByStatus(GameInfo.GameIconStatus status)
	{
		//先設定公佈預告
		if(m_ComingSoonSprite!=null)
			m_ComingSoonSprite.SetActive(false);
		//關閉維護公告
		if(m_MaintainObj!=null)
			m_MaintainObj.SetActive(false);
		
		// Both notices are cleared first, so NORMAL or any unlisted status leaves neither shown.
		switch(status)
		{
		case GameInfo.GameIconStatus.NORMAL:
			//原綠色開啟，暫無須設定，預設為原始開啟狀態(綠色)
			break;
		case GameInfo.GameIconStatus.COMINGSOON:
			//暗上公告 "公告"
			if(m_ComingSoonSprite!=null)
				m_ComingSoonSprite.SetActive(true);
			break;
		case GameInfo.GameIconStatus.MAINTAIN:
			//暗上公告 "維護"
			if(m_MaintainObj!=null)
				m_MaintainObj.SetActive(true);
			break;
		}
		
	}
	
	private void test()
	{
		// Builds a sample available game with a level limit of 5 and runs Init as a level 10
		// player with VIP 0.
		GameInfo data = new GameInfo();
		data.m_iLimitedLevel = 5;
		data.m_iGameID = 8;
		data.m_iMaxLines = 10;
		data.m_bIsAvailable = true;
		data.m_bIsVersionComplies = true;
		data.m_iMyRank = 2;
		
		Init(data,0,10);
	}
	
	private void OnVpObtainFinish(object sender, System.EventArgs e)
	{
		//玩家的VIP值已經被Load出來了，刷新iconvip值
		if(_GameInfo != null)
		{
			// Only games with a VIP lock depend on the player's VIP value, so the others are not
			// refreshed.
			if(_GameInfo.m_iVipLock>0)
			{	
				Refresh();
			}
		}
		
	}
	
	private void Start()
	{		 
		// Paired with the removal in OnDestroy so the event does not keep calling into a destroyed
		// icon.
		VpObtainedMsg.VpOptianFinished +=  OnVpObtainFinish;
	}
	private void OnDestroy(){
		VpObtainedMsg.VpOptianFinished -= OnVpObtainFinish;
	}
	private int testIndex = 0;
	/// <summary>
	/// Each call shows the next of six sample games and wraps to 0 after 5; cases 2 and 3 use IDs
	/// 100 and 0 and so take the N/A branch.
	/// </summary>
	private void DoTest()
	{
		GameInfo data = new GameInfo();
		switch(testIndex)
		{
		case 0:
			data.m_iLimitedLevel = 5;
			data.m_iGameID = 8;
			data.m_iMaxLines = 10;
			data.m_bIsAvailable = true;
			data.m_iMyRank = 2;
			break;
		case 1:
			data.m_iLimitedLevel = 5;
			data.m_iGameID = 8;
			data.m_iMaxLines = 10;
			data.m_bIsAvailable = false;
			data.m_iMyRank = -1;
			break;
		case 2:
			data.m_iLimitedLevel = 5;
			data.m_iGameID = 100;
			data.m_iMaxLines = 10;
			data.m_bIsAvailable = false;
			data.m_iMyRank = 1;
			break;
		case 3:
			data.m_iLimitedLevel = 95;
			data.m_iGameID = 0;
			data.m_iMaxLines = 10;
			data.m_bIsAvailable = true;
			data.m_iMyRank = -1;
			break;
		case 4:
			data.m_iLimitedLevel = 5;
			data.m_iGameID = 3;
			data.m_iMaxLines = 10;
			data.m_bIsAvailable = true;
			data.m_iMyRank = 3;
			break;
		case 5:
			data.m_iLimitedLevel = 30;
			data.m_iGameID = 5;
			data.m_iMaxLines = 10;
			data.m_bIsAvailable = false;
			data.m_iMyRank = 44;
			break;
		}
		testIndex++;
		if(testIndex > 5)
			testIndex = 0;
		
		Init(data,0, 10);
	}
	
	//Click On even
	public void OnLvLockBtnClick()
	{
		if(m_lvLockEffet !=null){
			// Does not restart the effect while it is still playing.
			if(!m_lvLockEffet.isPlaying())
				m_lvLockEffet.PlayShowUp();
		}
	}
	
	private void Update()
	{
		// With m_fPatchTimeOut at 10, a Loading hint whose text stays the same for more than 15
		// seconds switches to TimeOut.
		if(m_DownloadState == DownloadState.Loading && m_DownloadHintLabel != null)
		{
			// The timeout check reads m_DownloadHintLabel, so it runs only when the label is
			// assigned.
			if(m_LastDownloadHintLabel != m_DownloadHintLabel.text)
			{
				m_DownloadTimer.Reset();
				m_LastDownloadHintLabel = m_DownloadHintLabel.text;
			}
			else
			{
				if(m_DownloadTimer.IsAbove(ArgsCtrl.Instance.m_fPatchTimeOut + 5.0f))
				{
					ChangeDownloadState(DownloadState.TimeOut);
					// Clearing the stored text makes the next Loading cycle start from a fresh
					// comparison.
					m_LastDownloadHintLabel = string.Empty;
					m_DownloadTimer.Reset();
				}
			}
		}
	}
}
