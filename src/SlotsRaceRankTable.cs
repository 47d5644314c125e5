/*
 * Drives a tournament ranking panel with two tabs, the player's current standing and the top
 * ranks, plus a prize pool counter, a player count and a collapsible prize list. Server data
 * arrives through UpdateSlotsRaceRankUI, which refreshes the header text at once and then starts
 * two named coroutines that fill three rank slots per tab, one after another, with short pauses.
 * Tabs switch by sliding the hidden panel sideways from home positions captured in Awake. Start
 * must reset everything before applying the configured default tab, because the tab toggle ignores
 * clicks until that reset has run.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SlotsRaceRankTable : MonoBehaviour {
	/// <summary>
	/// Number of rank slots filled per tab; the slot, picture and ID arrays must each hold at least
	/// this many entries, since the loops index them directly.
	/// </summary>
	private const int con_iDataLength = 3;

	public NumberCount m_NumberCount;
	public SlotsRaceAwardTable m_SlotsRaceAwardTable;
	public SlotsRaceTimeCtrl m_SlotsRaceTimeCtrl;
	public GameObject m_PrizePoolRootObj;
	public double m_dPrizeNum = 0;
	public UILabelPlus m_PrizeTitleLabelPlus;
	public UILabelPlus m_PrizeNumLabelPlus;
	SlotsRaceParseData m_SRParseData = SlotsRaceParseData.Instance;

	// TopFive
	public GameObject m_SlotsRaceInfoObj;
	public UILabelPlus m_CurrentTitleLabelPlus;
	public UISprite m_CurrentBackgroundSP;
	public UILabelPlus m_TopRankTitleLabelPlus;
	public UISprite m_TopRankBackgroundSP;
	public UserFBPic[] m_CurrentPlayerFBPic;
	public UserFBPic[] m_TopPlayerFBPic;
	
	public GameObject m_CurrentRootObj;
	public GameObject m_TopFiveRootObj;	
	public GameObject m_CurrentRankRootObj;
	public GameObject m_CurrentNoPlayerRootObj;
	public GameObject m_TopNoPlayerRootObj;		
	public UILabelPlus m_TournamentTitle;
	public SlotsRaceRankInfo[] m_SlotsRaceCurrentRankInfo;
	public SlotsRaceRankInfo[] m_SlotsRaceTopRankInfo;
	/// <summary>
	/// Picture IDs last shown in each slot of the current tab; reset to empty strings by the clear
	/// and reset methods.
	/// </summary>
	string[] m_CurrentFBID = new string[] { string.Empty, string.Empty, string.Empty };
	string[] m_TopFBID = new string[] { string.Empty, string.Empty, string.Empty };
	/// <summary>
	/// True while the current-standing tab is the one in view; flipped by
	/// OnClickButtonCurrentAndTop.
	/// </summary>
	bool m_bIsOpenCurrent = true;
	/// <summary>
	/// Player's own rank from the last server update; 0 means unranked, which shows the no-player
	/// panel instead of the rank slots.
	/// </summary>
	int m_iMyRank = 0;
	int m_iContestLevel = 0;
	/// <summary>
	/// Set by the top-ranks coroutine and read by CheckHaveTopInfo to decide whether the top tab
	/// shows its no-player panel.
	/// </summary>
	bool m_bIsHaveTopInfo = false;
	public UILabelPlus m_PlayerNumLabelPlus;
	int m_iPlayerNum = 0;

	// Delegate
	public delegate void SlotsRacePrizePoolOpenDelegete();
	public delegate void SlotsRacePrizePoolCloseDelegete();
	public SlotsRacePrizePoolOpenDelegete OnPrizePoolOpenEvent;
	public SlotsRacePrizePoolCloseDelegete OnPrizePoolCloseEvent;
	/// <summary>
	/// True until the first prize pool update after a reset, so that update sets the counter
	/// directly instead of animating up from zero.
	/// </summary>
	bool m_bIsInitPrizePoolCounter = true;
	/// <summary>
	/// True until the pool first reaches 100,000,000 after a reset; see SetCounter.
	/// </summary>
	bool m_bIsFirstOverBigNumber = true;

	Vector3 m_CurrentOriginPos;
	Vector3 m_TopOriginPos;
	/// <summary>
	/// Local distance the inactive tab is pushed left, e.g. a home x of 0 parks it at -300.
	/// </summary>
	float m_MoveOffset = 300f;
	/// <summary>
	/// Last value passed to UpdateServerStatus; only state 3 lets the prize pool counter change.
	/// </summary>
	int m_iServerState;
	public BoxCollider[] m_CurrentCollider;
	public BoxCollider[] m_TopFiveCollider;

	// sound
	bool m_CountDownSound = false;

	// is reset pos
	bool m_bIsResetPos = false;

	/// <summary>
	/// Runs before Start, so the home positions exist by the time ResetAllString and the tab toggle
	/// use them.
	/// </summary>
	void Awake() {
		m_CurrentOriginPos = new Vector3(m_CurrentRootObj.transform.localPosition.x, m_CurrentRootObj.transform.localPosition.y, m_CurrentRootObj.transform.localPosition.z);
		m_TopOriginPos = new Vector3(m_TopFiveRootObj.transform.localPosition.x, m_TopFiveRootObj.transform.localPosition.y, m_TopFiveRootObj.transform.localPosition.z);
	}

	/// <summary>
	/// The order matters: ResetAllString returns the panel to the current tab, the flag then
	/// unlocks the tab toggle, and only then can ResetFromConfig switch to the configured tab.
	/// </summary>
	void Start() {
		SlotsRaceMainCtrl.MiniBarState += ChangeMinibarState;
		ResetAllString();
		m_bIsResetPos = true;
		ResetFromConfig();
	}

	void OnEnable() {
		// Paired with the removal in OnDisable, so the colliders follow the spin button only while
		// this panel is enabled; the MiniBarState subscription instead lasts from Start to
		// OnDestroy.
		InputHandler.EnableSpinButtonEventHandler += OnSRButtonEnableSwitch;
	}

	void OnDestroy() {
		SlotsRaceMainCtrl.MiniBarState -= ChangeMinibarState;
	}

	/// <summary>
	/// Enables or disables every tab collider to match the spin button; if either collider array is
	/// empty, neither changes.
	/// </summary>
	void OnSRButtonEnableSwitch(object sender, System.EventArgs e) {
		if ((m_TopFiveCollider.Length <= 0) || (m_CurrentCollider.Length <= 0)) { return; }
		InputHandler.EnableSpinButtonEventArgs o = (e as InputHandler.EnableSpinButtonEventArgs);
		for (int i = 0; i < m_TopFiveCollider.Length; i ++) {
			if (m_TopFiveCollider[i] != null)
				m_TopFiveCollider[i].enabled = o.bEnable;
		}
		for (int i = 0; i < m_CurrentCollider.Length; i ++) {
			if (m_CurrentCollider[i] != null)
				m_CurrentCollider[i].enabled = o.bEnable;
		}
	}

	/// <summary>
	/// The sound flag is cleared when the countdown starts and set for any other bar state.
	/// </summary>
	void ChangeMinibarState(object o, System.EventArgs e) {
		SlotsRaceMainCtrl.MiniBarStateArgs args = (e as SlotsRaceMainCtrl.MiniBarStateArgs);
		if (args.m_uiState == SlotsRaceMainCtrl.TimeState.START_COUNT_DOWN) {
			m_CountDownSound = false;
		} else {
			m_CountDownSound = true;
		}

	}

	public void UpdatePrizePoolList(List<SlotsRacePrizeListData> srData) {
		SetPrizePoolList(srData);
	}

	public void UpdateServerStatus(int state) {
		m_iServerState = state;
	}

	void OnDisable() { 
		// The coroutines are started by name elsewhere so they can be stopped by name here;
		// disabling mid-fill leaves the remaining slots untouched.
		StopCoroutine("SetCurrentDataFromServer");
		StopCoroutine("SetTopFiveDataFromServer");
		InputHandler.EnableSpinButtonEventHandler -= OnSRButtonEnableSwitch;
	}

	/// <summary>
	/// A null argument changes nothing. Header values update immediately, but the slot coroutines
	/// start only while the component is active, because Unity cannot run coroutines on an inactive
	/// object.
	/// </summary>
	public void UpdateSlotsRaceRankUI(SlotsRaceData srServerData = null) {
		SlotsRaceData srData = new SlotsRaceData();
		if (srServerData != null) {

			// Top Text
			m_dPrizeNum = srServerData.m_dPrizePool;
			m_iPlayerNum = srServerData.m_iTotalPlayerNum;

			UpdatePrizePool();
			UpdateTotalPlayer();

			// Title
			m_iContestLevel = srServerData.m_iPlayerContestLevel;
			UpdateContestLevel(m_iContestLevel);

			if (isActiveAndEnabled) {
				StartCoroutine("SetCurrentDataFromServer", srServerData);
				StartCoroutine("SetTopFiveDataFromServer", srServerData);
			}
		}
	}

	/// <summary>
	/// Levels other than 0 and 1 get a single-space title.
	/// </summary>
	void UpdateContestLevel(int level) {
		string title = " ";
		if (level == 0) {
			title = MultLang.GetText(Txt.SLOTS_RACE_TITLE);
		} else if (level == 1) {
			title = MultLang.GetText(Txt.SLOTS_RACE_LEVEL_ONE_TITLE);
		}

		m_TournamentTitle.text = title;
	}

	void UpdatePrizePool() {
		// Outside server state 3 the stored pool value is kept but the counter is not touched; the
		// first update after a reset jumps straight to the value, later ones animate to it.
		if (m_iServerState == 3) {
			if (m_bIsInitPrizePoolCounter) {
				m_bIsInitPrizePoolCounter = false;
				SetCounter(m_dPrizeNum, -1, false);
			} else {
				SetCounter(m_dPrizeNum, -1, true);
			}
		}
	}

	void UpdateTotalPlayer() {
		// Zero or a negative count shows a blank label rather than "0".
		if (m_iPlayerNum > 0) {
			m_PlayerNumLabelPlus.text = m_iPlayerNum.ToString();
		} else {
			m_PlayerNumLabelPlus.text = " ";
		}
	}
	
	public void OnClickPrizePool() {
		if(m_PrizePoolRootObj.activeSelf){
			m_PrizePoolRootObj.SetActive(false);
			SendOnPrizePoolCloseMessage();
		}else{
			m_PrizePoolRootObj.SetActive(true);
			SendOnPrizePoolOpenMessage();
		}
	}

	void CheckHaveTopInfo() {
		if (m_bIsHaveTopInfo) {
			m_TopNoPlayerRootObj.SetActive(false);
		} else {
			m_TopNoPlayerRootObj.SetActive(true);
		}
	}

	/// <summary>
	/// Each click swaps tabs. The tab leaving view is not deactivated but moved left by
	/// m_MoveOffset, and the sprite swaps mark which tab header is selected.
	/// </summary>
	public void OnClickButtonCurrentAndTop() {
		if (!m_bIsResetPos) {
			Debug.Log("-------->OnClickButtonCurrentAndTop return");
			return;
		}

		if (m_bIsOpenCurrent) {
			// Click Top
			m_bIsOpenCurrent = false;
			m_CurrentRootObj.transform.localPosition = new Vector3(m_CurrentOriginPos.x - m_MoveOffset, m_CurrentOriginPos.y, m_CurrentOriginPos.z);
			m_TopFiveRootObj.SetActive(true);
			m_TopFiveRootObj.transform.localPosition = new Vector3(m_TopOriginPos.x, m_TopOriginPos.y, m_TopOriginPos.z);
			CheckHaveTopInfo();
			// Fixed at three slots, matching con_iDataLength.
			for(int i = 0; i < 3; i++){
				m_SlotsRaceTopRankInfo[i].SetAnimToSelectFrame();
			}
			m_TopRankBackgroundSP.GetComponent<NGUISpriteChange>().ChangeSprite(0);
			m_CurrentBackgroundSP.GetComponent<NGUISpriteChange>().ChangeSprite(1);
		} else {
			// Click Current
			m_bIsOpenCurrent = true;
			m_CurrentRootObj.SetActive(true);
			m_CurrentRootObj.transform.localPosition = new Vector3(m_CurrentOriginPos.x, m_CurrentOriginPos.y, m_CurrentOriginPos.z);
			m_TopRankBackgroundSP.GetComponent<NGUISpriteChange>().ChangeSprite(1);
			m_CurrentBackgroundSP.GetComponent<NGUISpriteChange>().ChangeSprite(0);
			// Re-applies the unranked check, since the rank may have changed while the top tab was
			// shown.
			if (m_iMyRank == 0) {
				m_CurrentRankRootObj.SetActive(false);
				m_CurrentNoPlayerRootObj.SetActive(true);
			} else {
				m_CurrentRankRootObj.SetActive(true);
				m_CurrentNoPlayerRootObj.SetActive(false);
				// set anim
				for(int i = 0; i < 3; i++){
					m_SlotsRaceCurrentRankInfo[i].SetAnimToSelectFrame();
				}
			}
			m_TopFiveRootObj.transform.localPosition = new Vector3(m_TopOriginPos.x - m_MoveOffset, m_TopOriginPos.y, m_TopOriginPos.z);
		}
	}

	/// <summary>
	/// Each slot takes about a tenth of a second: wait, show, rotate, wait, clear, wait one frame,
	/// then fill. A list shorter than three leaves the extra slots hidden, e.g. two entries fill
	/// slots 0 and 1 and hide slot 2.
	/// </summary>
	IEnumerator SetCurrentDataFromServer(SlotsRaceData sData) {
		m_iMyRank = sData.m_iPlayerRank;
		if (m_iMyRank == 0) {
			m_CurrentRankRootObj.SetActive(false);
			m_CurrentNoPlayerRootObj.SetActive(true);
			yield break;
		} else {
			m_CurrentRankRootObj.SetActive(true);
			m_CurrentNoPlayerRootObj.SetActive(false);
		}

		// An empty or null list only logs, leaving the slots as they were.
		if (sData.m_CurrRankDataList != null && sData.m_CurrRankDataList.Count > 0) {
			for (int i = 0; i < con_iDataLength; i++) {
				yield return new WaitForSeconds(0.05f);
				
				m_SlotsRaceCurrentRankInfo[i].gameObject.SetActive(true);
				if (sData.m_CurrRankDataList.Count > i && sData.m_CurrRankDataList[i] != null) {
					m_SlotsRaceCurrentRankInfo[i].PlayRotateAnim();

					yield return new WaitForSeconds(0.05f);
					m_SlotsRaceCurrentRankInfo[i].ClearPlayerInfo();
					// One frame passes between clearing and filling a slot.
					yield return 0;
					m_SlotsRaceCurrentRankInfo[i].SetPlayerInfo(sData.m_CurrRankDataList[i].m_sNickname, 
					                                            ShortWinAmount(sData.m_CurrRankDataList[i].m_dScore),                                              
					                                            sData.m_CurrRankDataList[i].m_iRank.ToString(),
					                                            sData.m_CurrRankDataList[i].m_sAutoID);
					m_SlotsRaceCurrentRankInfo[i].ChangeCountryFlag(sData.m_CurrRankDataList[i].m_sCountry);
					m_SlotsRaceCurrentRankInfo[i].ChangePlayerSprite(sData.m_CurrRankDataList[i].m_bIsSelf, sData.m_CurrRankDataList[i].m_iRank, false);

					// FB info
					m_CurrentFBID[i] = sData.m_CurrRankDataList[i].m_sFBId;
					// The picture is updated only if its component is active; an empty ID shows
					// the default picture instead.
					if (m_CurrentPlayerFBPic[i] != null && m_CurrentPlayerFBPic[i].isActiveAndEnabled) {
						if (m_CurrentFBID[i] != string.Empty) {
							m_CurrentPlayerFBPic[i].SetUserPic(m_CurrentFBID[i], true, false);
						} else {
							m_CurrentPlayerFBPic[i].SetUserPictureVisible(false);
							m_CurrentPlayerFBPic[i].SetDefaultPictureVisible(true);
						}
					}
				} else {
					m_SlotsRaceCurrentRankInfo[i].ClearPlayerInfo();
					m_SlotsRaceCurrentRankInfo[i].gameObject.SetActive(false);
				}
			}
		} else {
			Debug.Log("sData.m_CurrRankDataList == null");
		}      
	}

	/// <summary>
	/// Same staggered fill without the rank check, the flag or pictures; it indexes list entries
	/// directly, so the list needs at least three entries.
	/// </summary>
	IEnumerator SetCurrentFakeData(SlotsRaceData sData) {
		if (sData.m_CurrRankDataList != null) {    
			for (int i = 0; i < con_iDataLength; i++) {
				yield return new WaitForSeconds(0.05f);
				m_SlotsRaceCurrentRankInfo[i].gameObject.SetActive(true);
				m_SlotsRaceCurrentRankInfo[i].PlayRotateAnim();

				yield return new WaitForSeconds(0.05f);
				m_SlotsRaceCurrentRankInfo[i].ClearPlayerInfo();
				yield return 0;
				if (sData.m_CurrRankDataList[i] != null) {
					m_SlotsRaceCurrentRankInfo[i].SetPlayerInfo(sData.m_CurrRankDataList[i].m_sNickname, 
					                                            ShortWinAmount(sData.m_CurrRankDataList[i].m_dScore),                                              
					                                            sData.m_CurrRankDataList[i].m_iRank.ToString(),
					                                            sData.m_CurrRankDataList[i].m_sAutoID);
					m_SlotsRaceCurrentRankInfo[i].ChangePlayerSprite(sData.m_CurrRankDataList[i].m_bIsSelf, sData.m_CurrRankDataList[i].m_iRank, false);
				}
			}
		}      
	}

	IEnumerator SetTopFiveDataFromServer(SlotsRaceData sData) {
		if (sData.m_TopRankDataList != null && sData.m_TopRankDataList.Count > 0) {
			// Set before the staggered loop, so a tab switch during filling already sees that top
			// data exists.
			m_bIsHaveTopInfo = true;
			for (int i = 0; i < con_iDataLength; i++) {
				yield return new WaitForSeconds(0.05f);
				m_SlotsRaceTopRankInfo[i].gameObject.SetActive(true);
				if (sData.m_TopRankDataList.Count > i && sData.m_TopRankDataList[i] != null) {
					m_SlotsRaceTopRankInfo[i].PlayRotateAnim();

					yield return new WaitForSeconds(0.05f);
					m_SlotsRaceTopRankInfo[i].ClearPlayerInfo();
					yield return 0;
					m_SlotsRaceTopRankInfo[i].SetPlayerInfo(sData.m_TopRankDataList[i].m_sNickname, 
					                                        ShortWinAmount(sData.m_TopRankDataList[i].m_dScore), 
					                                        sData.m_TopRankDataList[i].m_iRank.ToString(),
					                                        sData.m_TopRankDataList[i].m_sAutoID);
					m_SlotsRaceTopRankInfo[i].ChangeCountryFlag(sData.m_TopRankDataList[i].m_sCountry);

					// FB info
					m_TopFBID[i] = sData.m_TopRankDataList[i].m_sFBId;	
					if (m_TopPlayerFBPic[i] != null && m_TopPlayerFBPic[i].isActiveAndEnabled) {
						if (m_TopFBID[i] != string.Empty) {
							m_TopPlayerFBPic[i].SetUserPic(m_TopFBID[i], true, false);
						} else {
							m_TopPlayerFBPic[i].SetUserPictureVisible(false);
							m_TopPlayerFBPic[i].SetDefaultPictureVisible(true);
						}
					}

					// The last argument is true for the top tab, where the current tab passes
					// false.
					m_SlotsRaceTopRankInfo[i].ChangePlayerSprite(sData.m_TopRankDataList[i].m_bIsSelf, sData.m_TopRankDataList[i].m_iRank, true);
				} else {
					m_SlotsRaceTopRankInfo[i].ClearPlayerInfo();
					m_SlotsRaceTopRankInfo[i].gameObject.SetActive(false);
				}
			}
		} else {
			m_bIsHaveTopInfo = false;
			Debug.Log("sData.m_TopRankDataList == null");
		}
		// Runs even when the list is empty, so the no-player panel appears at once.
		CheckHaveTopInfo();
	}

	/// <summary>
	/// Top-tab counterpart of SetCurrentFakeData, with the same need for three list entries.
	/// </summary>
	IEnumerator SetTopFiveFakeData(SlotsRaceData sData) {
		if (sData.m_TopRankDataList != null) {          
			for (int i = 0; i < con_iDataLength; i++) {
				yield return new WaitForSeconds(0.05f);
				m_SlotsRaceTopRankInfo[i].gameObject.SetActive(true);
				m_SlotsRaceTopRankInfo[i].PlayRotateAnim();

				yield return new WaitForSeconds(0.05f);
				m_SlotsRaceTopRankInfo[i].ClearPlayerInfo();
				yield return 0;
				if (sData.m_TopRankDataList[i] != null) {
					m_SlotsRaceTopRankInfo[i].SetPlayerInfo(sData.m_TopRankDataList[i].m_sNickname, 
					                                        ShortWinAmount(sData.m_TopRankDataList[i].m_dScore), 
					                                        sData.m_TopRankDataList[i].m_iRank.ToString(),
					                                        sData.m_TopRankDataList[i].m_sAutoID);
					m_SlotsRaceTopRankInfo[i].ChangePlayerSprite(sData.m_TopRankDataList[i].m_bIsSelf, sData.m_TopRankDataList[i].m_iRank, true);
				}
			}
		}     
	}

	void ResetPrizePoolList() {
		m_SlotsRaceAwardTable.ResetPrizePoolListData();
	}

	void SetPrizePoolList(List<SlotsRacePrizeListData> sData) {
		m_SlotsRaceAwardTable.SetPrizePoolListData(sData);
	}

	void SendOnPrizePoolOpenMessage() {
		if (OnPrizePoolOpenEvent != null) {
			Debug.Log("SendOnPrizePoolOpenMessage");
			OnPrizePoolOpenEvent();
		}
	}

	void SendOnPrizePoolCloseMessage() {
		if (OnPrizePoolCloseEvent != null) {			
			Debug.Log("SendOnPrizePoolCloseMessage");
			OnPrizePoolCloseEvent();

			// The info page is closed only when a close listener is registered.
			CloseInfoPage();
		}
	}

	public void ResetFromConfig() {
		// Default tab 1 switches to the top tab; this works only once m_bIsResetPos is true.
		if (PlayerData.Instance.m_SlotsRaceDefaultTab == 1) {
			Debug.Log("DefalutTab == 1, OnClickButtonCurrentAndTop");
			OnClickButtonCurrentAndTop();
		}
	}

	/// <summary>
	/// Empties the slots, pictures, IDs, prize list and counter, and restores both counter flags so
	/// the next update jumps again; unlike ResetAllString it leaves the tab layout, rank, player
	/// count and timer alone.
	/// </summary>
	public void ClearPlayerInfo() {
		
		for (int i = 0; i < con_iDataLength; i++) {
			m_SlotsRaceTopRankInfo[i].ClearPlayerInfo();
			m_SlotsRaceCurrentRankInfo[i].ClearPlayerInfo();

			m_CurrentPlayerFBPic[i].SetUserPictureVisible(false);
			m_CurrentPlayerFBPic[i].SetDefaultPictureVisible(true);
			m_TopPlayerFBPic[i].SetUserPictureVisible(false);
			m_TopPlayerFBPic[i].SetDefaultPictureVisible(true);
			m_TopFBID[i] = string.Empty;
			m_CurrentFBID[i] = string.Empty;
		}
		for (int i = 0; i < m_SlotsRaceTopRankInfo.Length; i++) {
			m_SlotsRaceTopRankInfo[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < m_SlotsRaceCurrentRankInfo.Length; i++) {
			m_SlotsRaceCurrentRankInfo[i].gameObject.SetActive(false);
		} 
		ResetPrizePoolList();		

		m_dPrizeNum = 0;
		m_PrizeNumLabelPlus.text = "0";

		m_NumberCount.SetNumberNow(0);
		m_bIsInitPrizePoolCounter = true;
		m_bIsFirstOverBigNumber = true;
	}

	/// <summary>
	/// Full reset to the initial layout: current tab in front, top tab parked left, both showing no
	/// entries, and the race timer restarted.
	/// </summary>
	public void ResetAllString() {
		m_bIsOpenCurrent = true;

		// Clear User info
		for (int i = 0; i < con_iDataLength; i++) {
			m_SlotsRaceTopRankInfo[i].ClearPlayerInfo();
			m_SlotsRaceCurrentRankInfo[i].ClearPlayerInfo();

			m_CurrentPlayerFBPic[i].SetUserPictureVisible(false);
			m_CurrentPlayerFBPic[i].SetDefaultPictureVisible(true);
			m_TopPlayerFBPic[i].SetUserPictureVisible(false);
			m_TopPlayerFBPic[i].SetDefaultPictureVisible(true);
			m_TopFBID[i] = string.Empty;
			m_CurrentFBID[i] = string.Empty;
		}

		// ResetPrize Pool 
		ResetPrizePoolList();
		m_dPrizeNum = 0;
		m_PrizeNumLabelPlus.text = "0";

		m_NumberCount.SetNumberNow(0);
		m_bIsInitPrizePoolCounter = true;
		m_bIsFirstOverBigNumber = true;

		m_iPlayerNum = 0;
		UpdateTotalPlayer();


		// reset bar position
		m_PrizePoolRootObj.SetActive(false);

		for (int i = 0; i < m_SlotsRaceTopRankInfo.Length; i++) {
			m_SlotsRaceTopRankInfo[i].gameObject.SetActive(false);
		}
		// The top tab is parked at its offset position but stays active.
		m_TopFiveRootObj.transform.localPosition = new Vector3(m_TopOriginPos.x - m_MoveOffset, m_TopOriginPos.y, m_TopOriginPos.z);
		m_iMyRank = 0;

		m_CurrentRootObj.SetActive(true);
		m_CurrentRootObj.transform.localPosition = new Vector3(m_CurrentOriginPos.x, m_CurrentOriginPos.y, m_CurrentOriginPos.z);
		m_CurrentNoPlayerRootObj.SetActive(true);
		for (int i = 0; i < m_SlotsRaceCurrentRankInfo.Length; i++) {
			m_SlotsRaceCurrentRankInfo[i].gameObject.SetActive(false);
		}
		m_TopRankBackgroundSP.GetComponent<NGUISpriteChange>().ChangeSprite(1);
		m_CurrentBackgroundSP.GetComponent<NGUISpriteChange>().ChangeSprite(0); 
		m_CurrentRankRootObj.SetActive(false);

		m_SlotsRaceTimeCtrl.InitRaceTimer();
	}

	/// <summary>
	/// Values of 10,000,000 or more are shown in whole millions, e.g. 12,345,678 gives "12M"; from
	/// 100,000 they are shown in whole thousands, e.g. 250,000 gives "250K". Smaller values keep
	/// group separators, and negatives get a fixed placeholder.
	/// </summary>
	string ShortWinAmount(double winAmount) {
		string win_txt = string.Empty;
		if (winAmount >= 10000000) {
			int iWinAmount = (int)(winAmount / 1000000);
			win_txt = iWinAmount.ToString("n0") + "M";
		} else if (winAmount >= 100000) {
			int iWinAmount = (int)(winAmount / 1000);
			win_txt = iWinAmount.ToString("n0") + "K";
		} else if (winAmount < 0) {
			win_txt = "??????";
		} else {
			int iWinAmount = (int)winAmount;
			win_txt = winAmount.ToString("n0");
		}
		return win_txt;
	}

	/// <summary>
	/// Values of 100,000,000 or more are divided by 1,000 and suffixed, e.g. 250,000,000 gives
	/// "250,000K".
	/// </summary>
	string OnlyShortToThousandth(double winAmount) {
		string win_txt = string.Empty;
		if (winAmount >= 100000000) {
			double dWinAmount = winAmount / 1000;
			win_txt = dWinAmount.ToString("n0") + "K";
		} else if (winAmount < 0) {
			win_txt = "??????";
		} else {
			double dWinAmount = (double)winAmount;
			win_txt = winAmount.ToString("n0");
		}
		return win_txt;
	}

	/// <summary>
	/// Numeric form of the same scaling, e.g. 123,456,789 gives 123,456.789.
	/// </summary>
	double ShortToThousandth(double winAmount) {
		double dWinAmount = winAmount;
		if (winAmount >= 100000000) {
			dWinAmount = winAmount / 1000;
		} 
		return dWinAmount;
	}

	/// <summary>
	/// Scales values of 100,000,000 or more by 1/1,000 before they reach the counter. The first
	/// time this happens after a reset, the counter's current number is set to 100,000, which is
	/// the threshold in scaled units, so the animation starts there and not from an unscaled value.
	/// CValue, when above -1, sets the animation's starting point; with the default it keeps the
	/// current one.
	/// </summary>
	void SetCounter(double Value, double CValue = -1, bool IsDoCounter = false) {
		if (m_PrizeNumLabelPlus == null) {
			return;
		}

		if (m_NumberCount == null) {
			// Without a counter component the label shows the unscaled value as text.
			m_PrizeNumLabelPlus.text = ParseNumberToStringWithComma.Parse(Value);
			return;
		}

		if (Value >= 100000000) {
			Value = ShortToThousandth(Value);
			m_NumberCount.IsShowExtra(true);
			if (m_bIsFirstOverBigNumber) {
				m_bIsFirstOverBigNumber = false;
				m_NumberCount.SetCurrentNumberNow(100000);
			} 
		} else {
			m_NumberCount.IsShowExtra(false);
		}
		if (IsDoCounter) {
			if (CValue > -1) {
				m_NumberCount.currentNumber = CValue;
			}
			m_NumberCount.SetTargetNumberAnimation(Value, true);
		} else {
			m_NumberCount.SetNumberNow(Value);
		}
	}

	public void OpenInfoPage() {
		if (m_SlotsRaceInfoObj != null) {
			m_SlotsRaceInfoObj.SetActive(true);
		}
	}

	public void CloseInfoPage() {
		if (m_SlotsRaceInfoObj != null) {
			m_SlotsRaceInfoObj.SetActive(false);
		}
	}
}
