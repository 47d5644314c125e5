/*
 * Shows the player's received free-spin gifts as a paged grid and lets them collect gifts one at a
 * time or all at once, and send gifts back to the senders. Start resets the counters and asks
 * NetworkConnt for gift info. Update waits for that fetch to finish, then rebuilds the rows from
 * PlayerData, at most twenty per pass. Collect and send requests go out through NetworkConnt, and
 * the reply handlers mark rows and adjust the shared counters m_CanCollect, m_CanSendBack and
 * m_iNumDoneItem. They also raise flags that Update acts on in the next frame: refreshing the big
 * button, and scheduling a reload once enough rows are done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GiftCollectUI : CommonGridListView<GiftCollectListItem, GiftCollectUI.GiftItemDisplayData> {
	/// <summary>
	/// Kind of the most recent request, written to m_iDeelEvent by the single and bulk collect and
	/// send methods.
	/// </summary>
	public enum DEAL_EVENT
	{
		DEFAULT_EVENT = 0,
		COLLECT_EVENT,
		COLLECT_ALL_EVENT,
		SEND_EVENT,		
		SEND_ALL_EVENT,
	}
	
	#region Constant
	/// <summary>
	/// Free spins per gift; used only to build each row's gift-name text.
	/// </summary>
	private const int con_iFreeSpinTimesPerGift = 5;
	/// <summary>
	/// Both the maximum rows added per build pass and the number of finished rows that makes Update
	/// schedule a reload.
	/// </summary>
	private const int con_iShowInOneTime = 20;
	public const int con_iOnceShowItemNum = 100;
	#endregion
	
	// Reference
	#region External
	public GameObject m_GiftCollectListItemPrefab;
	public UIButton m_CollectAllButton;
	public UILabelPlus m_CollectLabel;
	public UIButton m_LinkButton;
	#endregion
	
	// Variable
	#region Variable
	private int m_SerialNum;
	private NetworkConnt m_pNetwork = NetworkConnt.Instance;
	private PlayerData userData = PlayerData.Instance;
	private LobbyHost m_lobbyHost;
	/// <summary>
	/// Desired loading-circle state; Update copies it to the lobby host whenever the two differ on
	/// the gift page.
	/// </summary>
	private bool m_bIsLoadingShow = false;
	/// <summary>
	/// Raised by either network reply handler and cleared by Update after it checks whether to
	/// reload.
	/// </summary>
	private bool m_bIsDoAction = false;
	/// <summary>
	/// False means the rows must be rebuilt as soon as NetworkConnt reports that no gift fetch is
	/// running.
	/// </summary>
	private bool m_bIsUpdatedData = false;
	private GiftCollectListItem m_DealItem;
	private DEAL_EVENT m_iDeelEvent = DEAL_EVENT.DEFAULT_EVENT;
	private string m_sDealID = string.Empty;
	/// <summary>
	/// Guards the one-time shift of the bulk button's label and background in doCheckBigButton.
	/// </summary>
	private bool m_bFreeSpinBackLayoutDone = false;
	LobbyGiftUIMgr giftUIMgr;
	private static GiftCollectUI _instance;
	#endregion	

	/// <summary>
	/// Found lazily with FindObjectOfType and cleared in OnDestroy only when it still points at
	/// this object.
	/// </summary>
	public static GiftCollectUI Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(GiftCollectUI)) as GiftCollectUI;
			}
			return _instance;
		}
	}
	
	/*========Set Button Status============*/
	#region Set Button Status
	private bool m_CheckAllButton = false;
	/// <summary>
	/// Rows that can still be collected; InitData raises it, and successful collects and removals
	/// lower it.
	/// </summary>
	private int m_CanCollect = 0;
	/// <summary>
	/// Collected rows waiting for a gift to be sent back; bulk send-back runs only while this is
	/// positive.
	/// </summary>
	private int m_CanSendBack = 0;
	/// <summary>
	/// Index in PlayerData's gift list where the next UpdateAllData pass starts; getRefreshGift
	/// resets it to zero.
	/// </summary>
	private int m_iRecordLoadNO = 0;
	#endregion
	/*===========End Region================*/
	
	/*==========Collect Event=============*/
	#region Collect Event
	private string[] m_sCollectGiftSuccessIDAry;
	private Dictionary<string, GiftCollectListItem> m_NowCollectItemDic;
	/// <summary>
	/// Rows appended in the current build pass, compared against the page size.
	/// </summary>
	private int m_iNowShowDataCnt = 0;	
	/// <summary>
	/// Rows finished since the last reload; Update compares it with the page size and row count to
	/// decide on a reload.
	/// </summary>
	private int m_iNumDoneItem = 0;
	private string sNoFreeSpin = "Free Spin Claimed.";
	#endregion	
	/*===========End Region================*/
	// Event Funcs
	#region Events
	
	private void OnCollectOrSendAll() {
		// Ignored until LobbyGiftUIMgr reports its previous action finished. Collecting wins:
		// send-back-all runs only when nothing is left to collect.
		if(!LobbyGiftUIMgr.bReActionFinish){
			return;
		}
		if(MainGameAudioManager.Instance != null){
			MainGameAudioManager.Instance.PlayDoUISound(true);
		}
		if (m_CanCollect > 0) {
			CollectAll();
		}else if (m_CanSendBack > 0) {
			SendBackAll();
		}
	}
	
	
	public void RemoveCollectListItem(GiftCollectListItem menuItem)
	{
		// Removing a row updates the counters to match its flags. For a sendable row, every row
		// from the same sender is marked sent, and those left with nothing to do are removed. Gift
		// data is deleted from PlayerData only when the row cannot be sent back.
		if (menuItem.CanCollect) {
			m_CanCollect--;
			RemoveListItem(menuItem);
		}
		
		if (menuItem.CanSendBack) {
			Debug.Log("menuItem.CanSendBack: " + menuItem.CanSendBack, Debug.PrintLevel.all);
			Debug.Log("m_CanSendBack: " + m_CanSendBack + " to " + (m_CanSendBack -1), Debug.PrintLevel.all);
			setThisIDCannotGiftBackAndRemove(menuItem.SenderID);
				m_CanSendBack--;
		}
		
		if (!menuItem.CanSendBack) {
			userData.delGiftData(menuItem.GiftID);
		}
		
		checkCanCollectOrSendBack();
		
		CheckNoItemMessage(MultLang.GetText(Txt.More_Friends_More_FREE_Coins));
	}
	
	public void CheckNoItemMessage(string sShowWords)
	{
		// Shows or hides the empty message, the empty-item view and the invite button together;
		// with no message label assigned, nothing changes.
		if (m_NoItemMessage != null) {
			if (isListEmpty()) {
				MultLang.SetLabel(m_NoItemMessage,sShowWords);
				m_NoItemMessage.gameObject.SetActiveRecursively(true);
				SetEmptyItemShow(true);
				SetLinkButton(true);
			}else{
				m_NoItemMessage.gameObject.SetActiveRecursively(false);
				SetEmptyItemShow(false);
				SetLinkButton(false);
			}	
		}
	}
	
	
	private void checkCanCollectOrSendBack() {
		m_CheckAllButton = true;
	}
	
	/// <summary>
	/// Removes one row per frame (yield return false only waits a frame). Each removal goes through
	/// RemoveCollectListItem, so the counters stay in step.
	/// </summary>
	private System.Collections.IEnumerator removeAllListItems()
	{	
		while (m_ManagedItemsList.Count > 0)
		{
			yield return false;
			RemoveCollectListItem(m_ManagedItemsList[0]);
		}
	}
	
	public void AppendGiftListItem(GiftItemDisplayData data)
	{
		// A row that is both collected and sent back has nothing left to do and is never shown;
		// every other row gets the next serial number.
		if (data.m_bHasCollected && data.m_bHasSentGiftBack) { 
			return;
		}


		AppendListItem(data, m_SerialNum ++);
		checkCanCollectOrSendBack();
	}
		
	protected override GiftCollectListItem InitData(GameObject newObj, GiftItemDisplayData data)
	{

		GiftCollectListItem giftItem = newObj.GetComponent<GiftCollectListItem>();
		if (giftItem != null) {
			giftItem.Init(data);
			// Every uncollected row adds to m_CanCollect here. If the prefab has no
			// GiftCollectListItem, null is returned and nothing is counted.
			if(!data.m_bHasCollected){
				m_CanCollect++;			
			}
			return giftItem;
		}
		return null;
	}

	private void setThisIDCannotGiftBackAndRemove(string sID) {
		// Marks all rows from this sender as sent first, so that the removal pass below sees their
		// final flags.
		for (int i = 0; i < m_ManagedItemsList.Count; i++) {
			if (m_ManagedItemsList[i].SenderID == sID) {
				m_ManagedItemsList[i].SetToSent();
			}
		}
		
		// The scan starts again from index 0 after each removal because the list shrinks under
		// the loop.
		for(int j=0;j<m_ManagedItemsList.Count;j++){
			if (m_ManagedItemsList[j].SenderID == sID && !m_ManagedItemsList[j].CanSendBack && !m_ManagedItemsList[j].CanCollect) {
				RemoveListItem(m_ManagedItemsList[j]);
				j=-1;
			}
		}
	}
	
	/// <summary>
	/// True when another row from the same sender is already collected and still sendable;
	/// SetItemToCollectedAndCanSendBack uses this to count m_CanSendBack once per sender.
	/// </summary>
	private bool IsExistThisIDGiftBack(GiftCollectListItem menuItem, string sID) {
		for (int i = 0; i < m_ManagedItemsList.Count; i++) {
			if (menuItem != m_ManagedItemsList[i] 
				&& !m_ManagedItemsList[i].CanCollect
				&& m_ManagedItemsList[i].CanSendBack 
				&& m_ManagedItemsList[i].SenderID == sID) {
				return true;
			}
		}
		return false;
	}
	
	
	public void CollectGift(string senderID, string giftID, GiftCollectListItem listItem)
	{
		Debug.Log("Collect gift " + giftID + " from " + senderID, Debug.PrintLevel.all);
		// Sends a collect request for the single gift. The reply reaches
		// ReceiveCollectGiftEventFun, which uses m_NowCollectItemDic to find this row. Exceptions
		// are logged and not rethrown.
		try{
		// send receive gift request
			
		if (listItem.CanCollect) {
			List<string> giftIDList = new List<string>();
			giftIDList.Add(giftID);
			
			// The dictionary maps gift IDs to rows so the collect callback can find the row behind
			// each successful ID. An existing entry is pointed at the current row.
			m_NowCollectItemDic[giftID] = listItem;
			
			m_pNetwork.sendCollectGift(giftIDList);
			
			m_iDeelEvent = DEAL_EVENT.COLLECT_EVENT;
		}else {
			Debug.LogError("listItem.CanCollect: " + listItem.CanCollect);
		}
		// If every row is already in progress, the bulk button has nothing to do and is disabled.
		if (IsAllHandling()) {
			BaseFunc.SetButtonEnble(m_CollectAllButton, false, 0.15f);
		}
		}catch(System.Exception e){
			Debug.LogError("Error: " + e.StackTrace + ", " + e.Message);
		}
	}

	public void GiftBack(string senderID, string giftID, GiftCollectListItem listItem)
	{
		Debug.Log("GiftBack from " + senderID, Debug.PrintLevel.all);
		if (listItem.CanSendBack) {
			m_DealItem = listItem;
			m_sDealID = senderID;
			m_iDeelEvent = DEAL_EVENT.SEND_EVENT;
			List<string> friendIDList = new List<string>();
			friendIDList.Add(senderID);
			m_pNetwork.sendSendGift(friendIDList);	
		}else {
			Debug.LogError("listItem.CanCollect: " + listItem.CanCollect);
		}
		if (IsAllHandling()) {
			BaseFunc.SetButtonEnble(m_CollectAllButton, false, 0.15f);
		}
	}
	
	private bool IsAllHandling() {
		// Returns false at the first row not in progress, so an empty list also counts as all
		// handling. Example: three rows with one idle give false.
		int i = 0;
		for (i = 0; i < m_ManagedItemsList.Count; i++) {
			if (!m_ManagedItemsList[i].IsHandling) {
				return false;
			}
		}
		return true;
	}
	
	public void CollectAll() {
		try{
		int i = 0;
		// Rows already in progress are skipped. Each gathered row is registered in the dictionary
		// and marked handling before the request is sent.
		m_iDeelEvent = DEAL_EVENT.COLLECT_ALL_EVENT;
		List<string> giftIDList = new List<string>();
		// Example, one type with count 40 and limit 50: the first row checks 45 and the second 50,
		// and both pass because only a sum above the limit fails. The third checks 55, shows the
		// full message and stops the loop, so two IDs are sent.
		for (i = 0; i < m_ManagedItemsList.Count; i++) {
			if (m_ManagedItemsList[i].CanCollect && !m_ManagedItemsList[i].IsHandling) {
				
				// The added count grows with the number of gifts gathered: with spins from earlier
				// gathered gifts, the third one is checked as adding 15. The loop stops at the first gift over
				// its type's limit, and only the gifts gathered before that stop are sent.
				if(CheckGiftHasOverLimit(m_ManagedItemsList[i].GiftTypeID, 5*(giftIDList.Count+1))//Add FreeSpin 5 for each gift
						){
					SystemMessageControl.SystemMsgShow(LobbyHost.Instance.DisconnectPanel.gameObject, SystemMessageControl.MsgKind.StringMsg, Txt.Free_Spins_Is_Full, PushBtnEventType.NONE, Txt.NON, Txt.NON);
					break;
				}
				
				
				m_NowCollectItemDic[m_ManagedItemsList[i].GiftID] = m_ManagedItemsList[i];
				
				m_ManagedItemsList[i].SetHandling(true);
				giftIDList.Add(m_ManagedItemsList[i].GiftID);
			}
		}
		
		// The button is disabled only when a request actually went out.
		if (giftIDList.Count > 0) {
			m_pNetwork.sendCollectGift(giftIDList);	
			BaseFunc.SetButtonEnble(m_CollectAllButton, false, 0.15f);
		}
		}catch(System.Exception e){
			Debug.LogError("Error: " + e.StackTrace + ", " + e.Message);
		}
	}
	
	private void SendBackAll() {
		int i = 0;
		m_iDeelEvent = DEAL_EVENT.SEND_ALL_EVENT;
		List<string> friendIDList = new List<string>();
		for (i = 0; i < m_ManagedItemsList.Count; i++) {
			// Only collected rows that can still be sent back and are not in progress qualify.
			// Every qualifying row is marked handling, but each sender is listed once.
			if (!m_ManagedItemsList[i].CanCollect && m_ManagedItemsList[i].CanSendBack && !m_ManagedItemsList[i].IsHandling) {
				
				m_ManagedItemsList[i].SetHandling(true);
				if (!friendIDList.Contains(m_ManagedItemsList[i].SenderID)) {
					friendIDList.Add(m_ManagedItemsList[i].SenderID);	
				}
			
			}
		}
		
		if (friendIDList.Count > 0) {
			m_pNetwork.sendSendGift(friendIDList);
			BaseFunc.SetButtonEnble(m_CollectAllButton, false, 0.15f);
		}
		
	}
	#endregion	
	
	#region Network Event	
	private void ReceiveSendGiftEventFun(object sender, System.EventArgs e)
	{
		Debug.Log("GiftCollectUI ReceiveSendGiftEventFun", Debug.PrintLevel.all);
		int i = 0, j = 0;
		NetworkConnt.ReceiveFriendGiftArgs args = e as NetworkConnt.ReceiveFriendGiftArgs;
		
		if (args.m_iCode == 0) {
			for (i = 0; i < args.m_FriendGiftList.Count; i++) {
				for (j = 0; j < m_ManagedItemsList.Count; j++) {
					if (!m_ManagedItemsList[j].CanCollect 
						&& m_ManagedItemsList[j].CanSendBack 
						&& args.m_FriendGiftList[i].m_sFrinedID == m_ManagedItemsList[j].SenderID)
					{
						Debug.Log("args.m_FriendGiftList[i].m_sFrinedID: " + args.m_FriendGiftList[i].m_sFrinedID, Debug.PrintLevel.all);
						Debug.Log("m_ManagedItemsList[j].SenderID: " + m_ManagedItemsList[j].SenderID, Debug.PrintLevel.all);
						m_ManagedItemsList[j].SetResult(GiftCollectListItem.ReceiveType.Sent, args.m_FriendGiftList[i].m_bSuccess);
						m_CanSendBack--;
						m_iNumDoneItem++;
					}
				}
			}
			m_bIsDoAction = true;
		}else {
			m_bIsDoAction = true;
		}
		
		m_CheckAllButton = true;
		Debug.Log("GiftCollectUI ReceiveSendGiftEventFun - end", Debug.PrintLevel.all);
	}
	

	private void ReceiveCollectGiftEventFun(object sender, System.EventArgs e)
	{
		Debug.Log("GiftCollectUI ReceiveCollectGiftEventFun", Debug.PrintLevel.all);
		int i = 0;
		NetworkConnt.ReceiveCollectGiftArgs args = e as NetworkConnt.ReceiveCollectGiftArgs;
		
		if (args.m_iCode == 0) {
			m_sCollectGiftSuccessIDAry = args.m_sSuccessIDAry;
			
			for (i = 0; i < m_sCollectGiftSuccessIDAry.Length; i++) {
				if (m_NowCollectItemDic.ContainsKey(m_sCollectGiftSuccessIDAry[i])) {
					m_NowCollectItemDic[m_sCollectGiftSuccessIDAry[i]].SetResult(GiftCollectListItem.ReceiveType.Colloected, true);
					userData.setCollectedGiftData(m_sCollectGiftSuccessIDAry[i]);
					m_CanCollect--;
					Debug.Log("m_CanCollect: " + m_CanCollect, Debug.PrintLevel.all);
					FriendData fd = PlayerData.Instance.getFriendData(m_NowCollectItemDic[m_sCollectGiftSuccessIDAry[i]].SenderID);
					if (fd != null && !fd.m_bSendGiftStatus) {
						m_iNumDoneItem++;
					}else {
						m_CanSendBack++;
						Debug.Log("m_CanSendBack: " + m_CanSendBack, Debug.PrintLevel.all);
					}
				}
			}
			m_bIsDoAction = true;
		}else {
			m_bIsDoAction = true;
		}
		
		m_CheckAllButton = true;
		Debug.Log("GiftCollectUI ReceiveCollectGiftEventFun - end", Debug.PrintLevel.all);
	}
	#endregion
	
	private void getNextGifts()
	{
		m_bIsLoadingShow = true;
		
		// Clearing m_bIsUpdatedData after the request makes Update rebuild the rows once
		// NetworkConnt's gift fetch is no longer running.
		m_lobbyHost.ShowLoadingCircle(true, 70f);
		
		m_pNetwork.sendGetGiftInfo(); //Getting gift from network
		
		m_bIsUpdatedData = false;
	}
	
	private void getRefreshGift() {
		// Starts the next build from the first gift and resets PlayerData's load count.
		m_iRecordLoadNO = 0;
		userData.m_iGiftCurrentLoadNum = 0;
		getNextGifts();
	}
	
	private IEnumerator DoReload(float fSec) {
		// After the delay, reloads only if the lobby is still on the gift page, resetting the
		// counters first so the rebuilt rows are counted from zero.
		Debug.Log("GiftCollectUI DoReload - begin " + fSec, Debug.PrintLevel.all);
		yield return new WaitForSeconds(fSec);
		Debug.Log("LobbyHost.st_LobbyPage: " + LobbyHost.st_LobbyPage, Debug.PrintLevel.all);
		
		if (LobbyHost.st_LobbyPage == LobbyPage.Gift_Collect) {
			m_bIsUpdatedData = false;
			m_CheckAllButton = false;
			m_CanCollect = 0;
			m_CanSendBack = 0;
			m_iNumDoneItem = 0;
			getRefreshGift();
			Debug.Log("GiftCollectUI DoReload - Do " + fSec, Debug.PrintLevel.all);
		}

		Debug.Log("GiftCollectUI DoReload - end " + fSec, Debug.PrintLevel.all);
	}
	#region MonoBehaviour
	void Awake()
	{
		m_SerialNum = 0;
		// The list is created here, before Start runs, so list calls made from Start find it
		// ready.
		m_ManagedItemsList = new List<GiftCollectListItem>();
		giftUIMgr = FindObjectOfType (typeof(LobbyGiftUIMgr)) as LobbyGiftUIMgr;
	}
	
	// Use this for initialization
	void Start () {
		// m_lobbyHost must be found before getRefreshGift, because getNextGifts uses it to show
		// the loading circle.
		SetShowItemNum(con_iOnceShowItemNum);
		SetMaskPanel();
		m_CheckAllButton = false;
		m_CanCollect = 0;
		m_CanSendBack = 0;
		m_iNumDoneItem = 0;
		m_NowCollectItemDic = new Dictionary<string, GiftCollectListItem>();
		m_lobbyHost = FindObjectOfType(typeof(LobbyHost)) as LobbyHost;
		if(m_lobbyHost == null){
			Debug.Log("Error: m_lobbyHost == null", Debug.PrintLevel.all);
		}	
		getRefreshGift();
		
		SetEmptyItemShow(false);
		// In APPLE_VIEW mode the empty message is fixed English text instead of a localized
		// string.
		if(GameData.Instance.m_APP_MODE == GameData.APP_MODE.APPLE_VIEW){
			CheckNoItemMessage(sNoFreeSpin);			
		}else{
			CheckNoItemMessage(MultLang.GetText(Txt.More_Friends_More_FREE_Coins));
		}
		SetLinkButton(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		// The first frame after a fetch ends rebuilds the rows and hides the loading circle.
		if (!this.m_bIsUpdatedData && !m_pNetwork.getIsGetingGifts()) {
			Debug.Log("m_bIsUpdatedData: " + m_bIsUpdatedData + ", m_pNetwork.getIsGetingGifts(): " + m_pNetwork.getIsGetingGifts(), Debug.PrintLevel.all);
			
			UpdateAllData();
			m_bIsUpdatedData = true;
			m_bIsLoadingShow = false;
			checkCanCollectOrSendBack();
		}
		
		if (m_CheckAllButton) {
			doCheckBigButton();
			m_CheckAllButton = false;
		}
		
		if (m_bIsDoAction) {
			m_bIsDoAction = false;			
			// Example: with 30 gifts the reload comes after 20 rows are done, and with 3 rows
			// after 3. With no rows, 0 >= 0 holds, so any reply triggers a reload.
			if ( m_iNumDoneItem >= con_iShowInOneTime || m_iNumDoneItem >= m_ManagedItemsList.Count) {
				Debug.Log("m_ManagedItemsList.Count: " + m_ManagedItemsList.Count, Debug.PrintLevel.all);
				Debug.Log("m_iNumDoneItem: " + m_iNumDoneItem, Debug.PrintLevel.all);
				StartCoroutine(DoReload(1f));
				
			}
		}
		
		// The circle is only touched when its state differs from m_bIsLoadingShow.
		if (LobbyHost.st_LobbyPage == LobbyPage.Gift_Collect) {
			if (m_bIsLoadingShow != m_lobbyHost.getIsLoadingCircleShow()) {
				m_lobbyHost.ShowLoadingCircle(m_bIsLoadingShow, 70f);
			}	
		}

	}
	#endregion
	
	private void SetItemToCollectedAndCanSendBack(GiftCollectListItem menuItem) {
			// m_CanSendBack rises only when no other collected, sendable row from this sender
			// exists, which keeps one count per sender.
			m_CanCollect--;
			Debug.Log("m_CanCollect: " + m_CanCollect, Debug.PrintLevel.all);
			if (!IsExistThisIDGiftBack(menuItem, menuItem.SenderID)) {
				m_CanSendBack++;
				Debug.Log("m_CanSendBack: " + m_CanSendBack, Debug.PrintLevel.all);
			}
			menuItem.SetToCollectedAndCanSendBack();
			checkCanCollectOrSendBack();
			userData.setCollectedGiftData(menuItem.GiftID);
	}
	
	public void UpdateAllData()
	{
		Debug.Log("UpdateAllData", Debug.PrintLevel.all);
		int i;

		bool bHasGiftDataNoID = false;
		
		RemoveAllListItems();
		
		// A null or empty list shows the empty state and returns before the counters and start
		// index are touched.
		if (userData.m_GiftList == null || userData.m_GiftList.Count <= 0) {
			SetEmptyItemShow(true);
			CheckNoItemMessage(MultLang.GetText(Txt.More_Friends_More_FREE_Coins));
			return;
		}
		
		SetEmptyItemShow(false);
		Debug.Log("m_iRecordLoadNO: " + m_iRecordLoadNO, Debug.PrintLevel.all);
		Debug.Log("userData.m_GiftList.Count: " + userData.m_GiftList.Count, Debug.PrintLevel.all);
		LobbyHost.iSocialGifts = 0;
		m_iNowShowDataCnt = 0;
		m_iNumDoneItem = 0;

		
		for (i = m_iRecordLoadNO; i < userData.m_GiftList.Count; i++) { 
			Debug.Log("" + i, Debug.PrintLevel.all);
			if ((userData.m_GiftList[i].m_sFriendID == null || userData.m_GiftList[i].m_sFriendID == string.Empty)) {
				bHasGiftDataNoID = true;
			}
			
			
			Debug.Log("serData.m_GiftList[i].m_sFriendID:" + userData.m_GiftList[i].m_sFriendID, Debug.PrintLevel.all);
			
			GiftItemDisplayData data = new GiftItemDisplayData
				{
					m_sGiftID = userData.m_GiftList[i].m_sGiftUID,
					m_sSenderID = userData.m_GiftList[i].m_sFriendID,
					m_sFBID = userData.m_GiftList[i].m_sFBID,
					m_iGiftTid = userData.m_GiftList[i].m_iGiftTID,
					m_sSenderName = userData.m_GiftList[i].m_sFriendName,
					m_sSenderIcon = string.Empty,
					m_sGiftName = "" + con_iFreeSpinTimesPerGift + " " + MultLang.GetText(Txt.free_spins),
					m_bHasCollected = false,
					m_bHasSentGiftBack = false,
					m_iDecorateAmount = userData.m_GiftList[i].m_iDecorateAmount
				};

			// Both flags are false here, so AppendGiftListItem never skips these rows.
			AppendGiftListItem(data);
			LobbyHost.iSocialGifts ++;
			m_iNowShowDataCnt++;
			if (m_iNowShowDataCnt >= con_iShowInOneTime) { break; } 
		}
		
		LobbyHost.Instance.ReflashSocialGiftShow();
		CheckNoItemMessage(MultLang.GetText(Txt.More_Friends_More_FREE_Coins));
		
		
		m_iRecordLoadNO = userData.m_GiftList.Count;

			if (m_DragPanel != null) {
				m_DragPanel.ResetPosition();
			}
		
		// No row was added, for example when the start index was already at the end of the list.
		if (LobbyHost.iSocialGifts <= 0) {
			SetEmptyItemShow(true);
			if(GameData.Instance != null){
				if(GameData.Instance.m_APP_MODE == GameData.APP_MODE.APPLE_VIEW){
					CheckNoItemMessage(sNoFreeSpin);			
				}else{
					CheckNoItemMessage(MultLang.GetText(Txt.More_Friends_More_FREE_Coins));
				}
			}else{
				CheckNoItemMessage(MultLang.GetText(Txt.More_Friends_More_FREE_Coins));
			}
		}
		
	}
	
	/// <summary>
	/// Continues from m_iNowShowDataCnt, using it as both the list index and the page counter, then
	/// sorts the row backgrounds. The page check follows each append, so at least one row is added
	/// whenever the counter is below the list size.
	/// </summary>
	private void AppendRemainGift()
	{
		
		if  (m_iNowShowDataCnt < userData.m_GiftList.Count) {
			
			
			while (m_iNowShowDataCnt < userData.m_GiftList.Count) { 
				GiftItemDisplayData data = new GiftItemDisplayData
					{
						m_sGiftID = userData.m_GiftList[m_iNowShowDataCnt].m_sGiftUID,
						m_sSenderID = userData.m_GiftList[m_iNowShowDataCnt].m_sFriendID,
						m_sFBID = userData.m_GiftList[m_iNowShowDataCnt].m_sFBID,
						m_iGiftTid = userData.m_GiftList[m_iNowShowDataCnt].m_iGiftTID,
						m_sSenderName = userData.m_GiftList[m_iNowShowDataCnt].m_sFriendName,
						m_sSenderIcon = string.Empty,
						m_sGiftName = "" + con_iFreeSpinTimesPerGift + " " + MultLang.GetText(Txt.free_spins),
						m_bHasCollected = false,
						m_bHasSentGiftBack = false
					};
				AppendGiftListItem(data);
				
				m_iNowShowDataCnt++;

				if (m_iNowShowDataCnt >= con_iShowInOneTime) { break; } 
			}
		}
		
		SortShowBg();
		
	}
	
	private void doCheckBigButton() {
		Debug.Log("m_CanCollect: " + m_CanCollect + "m_CanSendBack: " + m_CanSendBack, Debug.PrintLevel.all);
		// Priority is collect, then send back, then disabled. The button is disabled at the end
		// whenever every row is in progress, including when the list is empty.
		if (m_CanCollect > 0) {
			
			BaseFunc.SetButtonEnble(m_CollectAllButton, true, 0.15f);
			MultLang.SetLabel(m_CollectLabel, Txt.COLLECT_ALL);
		}else if (m_CanSendBack > 0) {
			BaseFunc.SetButtonEnble(m_CollectAllButton, true, 0.15f);
			if(GameData.Instance.m_APP_MODE == GameData.APP_MODE.APPLE_VIEW){
				m_CollectLabel.text = "FREE SPIN BACK ALL";
				// Moves the label 50 left and widens the background by 90 the first time this
				// branch runs; later calls leave them where they are.
				if (!m_bFreeSpinBackLayoutDone) {
				m_bFreeSpinBackLayoutDone = true;
				m_CollectLabel.transform.localPosition = new Vector3(m_CollectLabel.transform.localPosition.x - 50, m_CollectLabel.transform.localPosition.y, m_CollectLabel.transform.localPosition.z);
				UISlicedSprite bgSpr = m_CollectAllButton.transform.FindChild("Background").GetComponent<UISlicedSprite>();
				bgSpr.transform.localScale = new Vector3(bgSpr.transform.localScale.x + 90, bgSpr.transform.localScale.y, bgSpr.transform.localScale.z);
				bgSpr.transform.localPosition = new Vector3(bgSpr.transform.localPosition.x - 50, bgSpr.transform.localPosition.y, bgSpr.transform.localPosition.z);
				}
			}else{
				MultLang.SetLabel(m_CollectLabel, Txt.GIFT_BACK_ALL);
				// Sets the label width to 167 in the lobby language set for the longer send-back
				// text.
				MultLang.SetWidgetSize(m_CollectLabel, MultLangSet._Lobby, MultLang.WidgetType.Label, 167);
			}
		}else {
			BaseFunc.SetButtonEnble(m_CollectAllButton, false, 0.15f);
		}
		
		if (IsAllHandling()) {
			BaseFunc.SetButtonEnble(m_CollectAllButton, false, 0.15f);
		}
		
	}
	
	private void SetMaskPanel()
	{
		// On pad scale, the clip area is fixed to height 520 at y -95. Its position and scale then
		// give the mask's centre and size.
		if (m_MaskPanel == null) {
			Debug.LogError("Mask Panel is Null");
		}
		
		if (m_ClipArea != null) {
	        if(BaseFunc.IsPadScale){
				m_ClipArea.localScale = new Vector3(m_ClipArea.localScale.x, 520f, m_ClipArea.localScale.z);
				m_ClipArea.localPosition = new Vector3(m_ClipArea.localPosition.x, -95f, m_ClipArea.localPosition.z);
			}
			
			m_MaskPanel.clipRange = new Vector4(m_ClipArea.localPosition.x, m_ClipArea.localPosition.y, m_ClipArea.localScale.x, m_ClipArea.localScale.y);
		}
	}
	
	private void SetLinkButton(bool bEnable) {
		// When enabled, the invite label is set and the click is routed to LobbyGiftUIMgr's
		// LinkToInviteFriend each time.
		if (m_LinkButton != null) {
			m_LinkButton.gameObject.SetActive(bEnable);
			if (bEnable) {
				UILabel linkLabel = m_LinkButton.GetComponentInChildren<UILabel>();
				if (linkLabel != null) {
					MultLang.SetLabel(linkLabel, Txt.INVITE);
				}else {
					Debug.LogError("LinkLabel == null");
				}
				UIButtonMessage comMsg = m_LinkButton.GetComponent<UIButtonMessage>();
				if (comMsg != null) {
					comMsg.functionName = "LinkToInviteFriend";
					comMsg.target = giftUIMgr.gameObject;
				}else {
					Debug.LogError("comMsg == null");
				}
			}
			
		}
	}
	
	
	
	private void test()
	{
	
		// Builds sample rows covering each combination of the collected and sent flags.
		GiftItemDisplayData data1 = new GiftItemDisplayData
				{
					m_sGiftID = "GFTFRGR123",
					m_sSenderID = "TESTOWNRGIFT00",
					m_sSenderName = "Sam",
					m_sSenderIcon = "SamIcon",
					m_sGiftName = "5 spin items",
					m_bHasCollected = false,
					m_bHasSentGiftBack = false
				};
		
		AppendGiftListItem(data1);
		
		
		data1.m_sGiftID = "TESTOWNRGIFT01";
		AppendGiftListItem(data1);
		
		
		GiftItemDisplayData data2 = new GiftItemDisplayData
				{
					m_sGiftID = "XDXDXDXDGIFT02",
					m_sSenderID = "TESTOWNR",
					m_sSenderName = "Alex",
					m_sSenderIcon = "AlexIcon",
					m_sGiftName = "Treasure Box",
					m_bHasCollected = false,
					m_bHasSentGiftBack = false
				};
		
		AppendGiftListItem(data2);
		
		
		data1.m_sGiftID = "TESTOWNRGIFT02";
		data1.m_bHasCollected = true;
		AppendGiftListItem(data1);
		
		// data1 keeps m_bHasCollected from above, so with both flags now true this append is
		// skipped.
		data1.m_sGiftID = "TESTOWNRGIFT03";
		data1.m_bHasSentGiftBack = true;
		data1.m_sGiftName = "Bomb";
		AppendGiftListItem(data1);
		
		GiftItemDisplayData data3 = new GiftItemDisplayData
				{
					m_sGiftID = "XDXDXDXDGIFT03",
					m_sSenderID = "TESTUSER1",
					m_sSenderName = "Kim",
					m_sSenderIcon = "KimIcon",
					m_sGiftName = "Cash 1000",
					m_bHasCollected = true,
					m_bHasSentGiftBack = false
				};
		
		AppendGiftListItem(data3);
		m_ItemPlace.Reposition();
	}
	
	private void OnDestroy () 
	{
		// Stops any pending reload and recounts the lobby's gift badge from PlayerData before the
		// rows are removed.
		StopAllCoroutines();
		m_NowCollectItemDic.Clear();
		TotalCheckGiftCnts();
		userData.m_iGiftCurrentLoadNum = 0;
		RemoveAllListItems();
		m_ManagedItemsList = null;
		if (_instance == this) {
			_instance = null;
		}
		
	}
	
	#region MonoBehaviour
	void OnEnable () {
		// Replies are handled only while this component is enabled; OnDisable removes the same
		// handlers.
		NetworkConnt.Instance.ReceiveCollectGiftEvent += ReceiveCollectGiftEventFun;
		NetworkConnt.Instance.ReceiveSendGiftEvent += ReceiveSendGiftEventFun;
	}
	
	void OnDisable () {
		NetworkConnt.Instance.ReceiveCollectGiftEvent -= ReceiveCollectGiftEventFun;
		NetworkConnt.Instance.ReceiveSendGiftEvent -= ReceiveSendGiftEventFun;
	}
	
	#endregion
	
	private void TotalCheckGiftCnts()
	{
		int i;
		LobbyHost.iSocialGifts = 0;
		for (i = 0; i < userData.m_GiftList.Count; i++) { 
			if (!userData.m_GiftList[i].m_bIsCollected) {
				LobbyHost.iSocialGifts ++;
			}
			
		}
		
		if (LobbyHost.Instance != null) {
			LobbyHost.Instance.ReflashSocialGiftShow();
		}
	}
	
	
	private bool CheckGiftHasCollected(string sGiftID)
	{
		int i = 0;
		bool result = false;
		for (i = 0; i < m_sCollectGiftSuccessIDAry.Length; i++) {
			if (m_sCollectGiftSuccessIDAry[i] == sGiftID) {
				result = true;
				break;
			}
		}
		
		return result;
	}
	
	
	public bool CheckGiftHasOverLimit(int iGiftTypeID, int iAddNum = 5)
	{
		bool result = false;
		int iNowCnt = 0;
		int iNowLimitCnt = 0;
		
		iNowCnt = GetNowFreeSpinCnt(iGiftTypeID);
		iNowLimitCnt = GetNowFreeSpinLimitCnt(iGiftTypeID);
		
		if(iNowCnt + iAddNum > iNowLimitCnt){
			result = true;
		}
		
		return result;
	}
	
	
	private int GetNowFreeSpinCnt(int iGiftTypeID)
	{
		int iReCnt = 0;
		
		switch((PropsInfo.PropsType)iGiftTypeID){
		case PropsInfo.PropsType.FreeSpinX1:
			iReCnt = userData.iGiftLimitValue[0, 1];
			break;
		
		case PropsInfo.PropsType.FreeSpinX2:
			iReCnt = userData.iGiftLimitValue[1, 1];
			break;
		
		case PropsInfo.PropsType.FreeSpinX5:
			iReCnt = userData.iGiftLimitValue[2, 1];
			break;
		
		case PropsInfo.PropsType.FreeSpinX10:
			iReCnt = userData.iGiftLimitValue[3, 1];
			break;
		
		default:
			Debug.Log("A.R.S  ==  GetNowFreeSpinCnt UnKnow GiftType:[" + iGiftTypeID + "]", Debug.PrintLevel.all);
			break;
		}
		
		return iReCnt;
	}
	
	private int GetNowFreeSpinLimitCnt(int iGiftTypeID)
	{
		int iReCnt = 0;
		
		switch((PropsInfo.PropsType)iGiftTypeID){
		case PropsInfo.PropsType.FreeSpinX1:
			iReCnt = userData.iGiftLimitValue[0, 2];
			break;
		
		case PropsInfo.PropsType.FreeSpinX2:
			iReCnt = userData.iGiftLimitValue[1, 2];
			break;
		
		case PropsInfo.PropsType.FreeSpinX5:
			iReCnt = userData.iGiftLimitValue[2, 2];
			break;
		
		case PropsInfo.PropsType.FreeSpinX10:
			iReCnt = userData.iGiftLimitValue[3, 2];
			break;
		
		default:
			Debug.Log("A.R.S  ==  GetNowFreeSpinLimitCnt UnKnow GiftType:[" + iGiftTypeID + "]", Debug.PrintLevel.all);
			break;
		}
		
		return iReCnt;
	}
	
	
	public void OpenFriendInfo (string strAutoID) {
		
		// Ignored while a reply is waiting to be processed, while loading, or when the ID is
		// empty.
		if (m_bIsDoAction || m_bIsLoadingShow) { return; }
		if(string.IsNullOrEmpty(strAutoID)){return;}
		GameObject _playerinfo = SystemMessageControl.ShowPlayerInfoUI (m_lobbyHost.UniformTopMsgPanel.gameObject);
		if (_playerinfo != null) {
			SocialPlayerInfoUI _uiplayerInfo = _playerinfo.GetComponent<SocialPlayerInfoUI> ();
			_uiplayerInfo.SetPlayerAutoID (strAutoID);
		}
	}
	
	/// <summary>
	/// Row data passed to GiftCollectListItem.Init. The default constructor fills placeholder
	/// sender and gift names and empty IDs. The copy constructor delegates to CopyFrom.
	/// </summary>
	public class GiftItemDisplayData
	{
		public string m_sGiftID;
		public string m_sSenderID;
		public string m_sFBID;
		public int m_iGiftTid;
		public string m_sSenderName;
		public string m_sSenderIcon;
		public string m_sGiftName;
		public bool m_bHasCollected;
		public bool m_bHasSentGiftBack;
		public int m_iDecorateAmount;
		public GiftItemDisplayData()
		{
			m_sGiftID = m_sSenderID = m_sFBID = string.Empty;
			m_sSenderName = "SenderName";
			m_sGiftName = "GiftName";
			m_bHasCollected = false;
			m_bHasSentGiftBack = false;
		}

		// Copy Constructor
		public GiftItemDisplayData(GiftItemDisplayData src)
		{
			CopyFrom(src);
		}
		
		public void CopyFrom(GiftItemDisplayData src)
		{
			m_sGiftID = src.m_sGiftID;
			m_sFBID = src.m_sFBID;
			m_sSenderID = src.m_sSenderID;
			m_sSenderName = src.m_sSenderName;
			m_sSenderIcon = src.m_sSenderIcon;
			m_sGiftName = src.m_sGiftName;
			m_bHasCollected = src.m_bHasCollected;
			m_bHasSentGiftBack = src.m_bHasSentGiftBack;
			m_iDecorateAmount = src.m_iDecorateAmount;
		}
	}
	
}
