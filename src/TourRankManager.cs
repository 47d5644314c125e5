/*
 * Animates the tournament ranking panel when the player's rank changes, using a state machine that
 * FixedUpdate steps. SetPlayRankData compares the new rank with the last one saved. If the rank
 * moved, it locks out further updates and records the distance. RankProcess then moves the player
 * row right and shifts the neighbouring rows one slot per step, showing a blur sprite when the
 * move exceeds three. It moves the player back, refills the rows from the stored data, and idles
 * in WAIT_DATA. Each movement started here raises movedCount. Delay parks the machine in
 * WAIT_MOVED until RankMovementEnd brings that count to zero, then enters the state it was given.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TourRankManager : MonoSingleton<TourRankManager> {
	//-------------const-------------------
	private const int cons_RankBuffer = 3;
	/// <summary>
	/// Distance in local units for one row step. The player row slides by cons_PlayMoveDist
	/// instead.
	/// </summary>
	private const int cons_MoveDistance = 64;
	private const int cons_PlayMoveDist = 150;
	private const float cons_PlayRankMoveTime = 0.2f;
	private const float cons_TourRankMoveTime = 0.2f;
	private const float cons_DelayRankTime = 0.2f;

	public enum RankState
	{
		NONE = -1,
		INIT = 0,
		PLAYER_RISE,
		CHANGE_RANK, 
		RANK_MOVED,
		BLUR_START,
		BLUR_MOVED,
		BLUR_END,
		PLAYER_FALL,
		END,
		DELAY = 100,
		WAIT_MOVED,
		WAIT_DATA,
	}
	//----------------data---------------------
	private RankState m_nowState	= RankState.NONE;
	private RankState m_nextState	= RankState.NONE;
	//----------object list-------------------
	[HideInInspector]
	public int movedCount;

	/// <summary>
	/// Awake reads the TourRankingItem and TourRankMovement of each object, in list order.
	/// </summary>
	public List<GameObject> m_RankItemList	= new List<GameObject>();
	public List<GameObject> m_TopItemList	= new List<GameObject>();

	private List<TourRankingItem> m_tourRankList		= new List<TourRankingItem>();
	private List<TourRankMovement> m_rankMoveList		= new List<TourRankMovement>();

	private List<TourRankData> m_frontDataList			= new List<TourRankData>();
	private List<TourRankData> m_backDataList			= new List<TourRankData>();
	private List<TourRankData> m_topDataList			= new List<TourRankData>();

	/// <summary>
	/// ResetRankList rebuilds these lists from the row objects. The data lists above fill them by
	/// position.
	/// </summary>
	private List<TourRankingItem> m_frontRankList		= new List<TourRankingItem>();
	private List<TourRankingItem> m_backRankList		= new List<TourRankingItem>();
	private List<TourRankingItem> m_topRankList			= new List<TourRankingItem>();

	public GameObject m_PlayItem;
	public UISprite	m_BlurAnimItem;

	private TourRankData m_playRankData;
	private TourRankingItem m_playRankItem;
	private TourRankMovement m_playMovement;
	
	//------------------------lock-------------------------
	private int m_iPlayerRanking				= -1;
	private bool m_bSetRankData					= false;
	private bool m_bIsChangeRank				= false;
	private bool m_bIsBlurMoved					= false;
	
	private int m_iChangeRankNum				= 0;
	private int m_iRollRankNum					= 0;
	private float m_fDelay						= 0.0f;
	private float m_fLastTime					= 0.0f;
	private float m_fBlurAnimTime				= 0.25f;
	
	public RankState TourNowState {
		get {
			return m_nowState;
		}
	}
	
	public RankState TourNextState {
		get {
			return m_nextState;
		}
	}

	void Awake () {
		m_playRankItem = m_PlayItem.GetComponent<TourRankingItem>();
		m_playMovement = m_PlayItem.GetComponent<TourRankMovement>();
		foreach(GameObject obj in m_RankItemList) {
			m_tourRankList.Add(obj.GetComponent<TourRankingItem>());
			m_rankMoveList.Add(obj.GetComponent<TourRankMovement>());
		}
		foreach(GameObject top in m_TopItemList) {
			m_topRankList.Add(top.GetComponent<TourRankingItem>());
		}
	}

	// Use this for initialization
	void Start () {
		// The front and back lists are built here, so data arriving before any animation has rows
		// to fill.
		ResetRankList();
	}

	void FixedUpdate () {
		RankProcess();
	}

	void OnDisable ()
	{

	}

	public void SetPlayRankData(TourRankData _playData)
	{
		/*
		 * 1 lock setting. wait until process state END.
		 */
		if(m_bIsChangeRank) {
			return;
		}
		m_playRankData = _playData;
		if(m_iPlayerRanking < 0) {
			SavePlayerRanking(m_playRankData);
		}
		if(m_playRankData.m_iTourRanking != m_iPlayerRanking) {
			// A positive value means the player rose. A saved rank of 10 and a new rank of 8 give
			// 2, which is within the buffer, so there are two roll steps. 10 to 20 gives -10,
			// which is beyond -3, so blur plays with three roll steps.
			m_iChangeRankNum = m_iPlayerRanking - m_playRankData.m_iTourRanking;
			m_bIsChangeRank = true;
			if(m_iChangeRankNum > cons_RankBuffer || m_iChangeRankNum < -(cons_RankBuffer)) {	//rise or falldown over buffer, blur animation.
				m_bIsBlurMoved = true;
				m_iRollRankNum = cons_RankBuffer;
			}else {
				m_bIsBlurMoved = false;
				m_iRollRankNum = Mathf.Abs(m_iChangeRankNum);
			}
			SavePlayerRanking(m_playRankData);
		}
		// Even without a change the machine goes to INIT, which then only refreshes the rows and
		// waits.
		m_bSetRankData = true;
		NextState(RankState.INIT);
	}
	
	public void SetTourRanksData(List<TourRankData> _frontData, List<TourRankData> _backData) {
		m_frontDataList = _frontData;
		m_backDataList = _backData;
		// During an animation the data is only stored. PLAYER_FALL applies it at the end.
		if(!m_bIsChangeRank) {
			SetFrontRankItems(m_frontDataList, m_frontRankList);
			SetBackRankItems(m_backDataList, m_backRankList);
		}
	}
	
	public void SetTop3RankData(List<TourRankData> _topData) {
		m_topDataList = _topData;
		// Top data fills in order, so entry i goes to top item i and extra items are emptied.
		SetBackRankItems(_topData, m_topRankList);
	}

	public void RankMovementEnd() {
		movedCount--;
	}

	public void RankMovementBegin() {
		movedCount++;
	}

/*
 * -------------------procession------------------------
 */
	private void RankProcess() {
		switch(m_nowState) {
			case RankState.INIT:
				// Without fresh data the state stays INIT and is checked again on every step.
				if(!m_bSetRankData) {	//fail
					return;
				}
				if(m_bIsChangeRank) {
					NextState(RankState.PLAYER_RISE);
				}else {
					SetPlayRankItem(m_playRankData);
					SetFrontRankItems(m_frontDataList, m_frontRankList);
					SetBackRankItems(m_backDataList, m_backRankList);
					SetTop3RankData(m_topDataList);
					NextState(RankState.WAIT_DATA);
				}
				m_bSetRankData = false;
				break;
			case RankState.PLAYER_RISE:
				// The player row moves aside and shows its new rank before the neighbours shift.
				RightPlayItem();
				SetPlayRankItem(m_playRankData);
				if(m_bIsBlurMoved) {
					Delay(cons_PlayRankMoveTime, RankState.BLUR_START);
				}else {
					Delay(cons_PlayRankMoveTime, RankState.CHANGE_RANK);
				}
				break;
			case RankState.CHANGE_RANK:
				ChangeRank(m_iChangeRankNum, cons_PlayRankMoveTime);
				Delay(cons_PlayRankMoveTime, RankState.RANK_MOVED);
				Debug.Log(" ******* STATUS IN CHANGE_RANK ******* ", Debug.PrintLevel.all);
				break;
			case RankState.RANK_MOVED:
				// Each pass rolls every row one step and lowers m_iRollRankNum by one. A change of
				// 2 therefore rolls twice and then moves to PLAYER_FALL.
				if(m_iRollRankNum > 0) {
					RollRank(m_iChangeRankNum, cons_TourRankMoveTime);
					Delay(cons_PlayRankMoveTime, RankState.RANK_MOVED);
					Debug.Log(" ******* STATUS IN RANK_MOVED ******* ", Debug.PrintLevel.all);
				}else {
					NextState(RankState.PLAYER_FALL);
				}
				break;
			case RankState.BLUR_START:
				// The step count is capped at ±cons_RankBuffer, so a change of 10 shifts only the
				// three nearest front rows.
				ChangeRank(m_iChangeRankNum > 0 ? cons_RankBuffer : -cons_RankBuffer, cons_PlayRankMoveTime);
				Delay(cons_PlayRankMoveTime, RankState.BLUR_MOVED);
				break;
			case RankState.BLUR_MOVED:
				if(m_iRollRankNum > 0) {
					// Only three roll steps run in the blur path, whatever the actual distance.
					EnableBlurAnim(true);
					RollRank(m_iChangeRankNum, cons_TourRankMoveTime);
					Delay(cons_TourRankMoveTime, RankState.BLUR_MOVED);
				}else {
					NextState(RankState.BLUR_END);
				}
				break;
			case RankState.BLUR_END:
				EnableBlurAnim(false);
				// This waits half the usual time, 0.1 s.
				Delay(cons_PlayRankMoveTime / 2, RankState.PLAYER_FALL);
				break;
			case RankState.PLAYER_FALL:
				LeftPlayItem();
				// The rows have moved during the rolls, so the front and back lists are rebuilt
				// before the stored data is written into them.
				ResetRankList();
				SetFrontRankItems(m_frontDataList, m_frontRankList);
				SetBackRankItems(m_backDataList, m_backRankList);
				Delay(cons_PlayRankMoveTime, RankState.END);
				break;
			case RankState.END:
				// Clearing the lock lets SetPlayRankData accept data again.
				m_bIsChangeRank = false;
				NextState(RankState.WAIT_DATA);
				break;
			case RankState.WAIT_MOVED:
				// The state is left as soon as the count is zero or below, entering the state that
				// was given to Delay.
				if(movedCount <= 0) {
					NextState(m_nextState);
				}
				break;
			case RankState.WAIT_DATA:
				break;

		}
	}
	
	private void EnableBlurAnim(bool bEnable) {
		m_BlurAnimItem.enabled = bEnable;
	}

	private void NextState (RankState state)
	{
		m_nowState = state;
	}

	private void Delay(float fTime, RankState nextState)
	{
		m_nextState = nextState;
		m_fDelay = fTime;
		m_fLastTime = Time.time;
		// Callers start their movements before calling Delay, so movedCount is already raised when
		// WAIT_MOVED first checks it.
		NextState(RankState.WAIT_MOVED);
	}

/*
 * ------------------movement------------------------
 */
	private void SavePlayerRanking(TourRankData data) {
		m_iPlayerRanking = data.m_iTourRanking;
	}
	
	private void SetPlayRankItem(TourRankData data) {
		if(m_playRankItem == null || data == null) {
			return;
		}
		m_playRankItem.m_bIsPlayer = true;
		m_playRankItem.SetRankItem(data);
	}

	//---------Player move-------------
	private void RisePlayItem () {
		RankMovementBegin();
		m_playMovement.MovementScale(new Vector3(1.1f, 1.1f, 1), cons_PlayRankMoveTime);
	}
	
	private void FallPlayItem () {
		RankMovementBegin();
		m_playMovement.MovementScale(Vector3.one, cons_PlayRankMoveTime);
	}

	private void RightPlayItem () {
		RankMovementBegin();
		m_playMovement.MovementRight(cons_PlayMoveDist, cons_PlayRankMoveTime);
	}
	
	private void LeftPlayItem () {
		RankMovementBegin();
		m_playMovement.MovementLeft(cons_PlayMoveDist, cons_PlayRankMoveTime);
	}

	//----------tour move----------------------
	private void RollRank(int rankNum, float fMoveTime) {
		// Only the sign of rankNum matters. Rows move down when the player rose and up when they
		// fell. A value of zero moves nothing but still uses up a step.
		for(int i = 0; i < m_rankMoveList.Count; i++) {
			if(rankNum > 0) {
				RankMovementBegin();
				m_rankMoveList[i].MovementDown(cons_MoveDistance, fMoveTime);
			}else if (rankNum < 0) {
				RankMovementBegin();
				m_rankMoveList[i].MovementUp(cons_MoveDistance, fMoveTime);
			}
		}
		m_iRollRankNum--;
	}

	/// <summary>
	/// A rankNum of 2 moves front rows 2 and 1, the two nearest the player, down. A rankNum of -2
	/// moves back rows 0 and 1 up. The absolute value must not exceed the size of the list it
	/// indexes. Zero takes the else branch and loops zero times.
	/// </summary>
	private void ChangeRank(int rankNum, float fMoveTime) {
		if(rankNum > 0) {
			for(int i = cons_RankBuffer - 1; i >= cons_RankBuffer - rankNum; i--) {
				RankMovementBegin();
				m_frontRankList[i].GetComponent<TourRankMovement>().ChangeRankDown(cons_MoveDistance, fMoveTime);
			}
		}else { //rankNum < 0
			for(int i = 0; i < Mathf.Abs(rankNum); i++) {
				RankMovementBegin();
				m_backRankList[i].GetComponent<TourRankMovement>().ChangeRankUp(cons_MoveDistance, fMoveTime);
			}
		}
	}

	/// <summary>
	/// Data is aligned from the end. With two entries and three rows, row 2 gets data[1], row 1
	/// gets data[0], and row 0 is emptied.
	/// </summary>
	private void SetFrontRankItems(List<TourRankData> _dataList, List<TourRankingItem> _frontRankList) {
		if(_dataList.Count <= 0) {
			foreach(TourRankingItem frontItem in _frontRankList) {
				frontItem.SetItemEmpty();
			}
			return;
		}
		int dataIndex = _dataList.Count - 1;
		for(int i = _frontRankList.Count - 1; i >= 0; i--) {
			if(dataIndex < 0) {
				_frontRankList[i].SetItemEmpty();
			}else {
				_frontRankList[i].SetRankItem(_dataList[dataIndex]);
			}
			dataIndex--;
		}
	}
	
	/// <summary>
	/// Data is aligned from the start. With one entry and three rows, row 0 gets data[0] and rows 1
	/// and 2 are emptied.
	/// </summary>
	private void SetBackRankItems(List<TourRankData> _dataList, List<TourRankingItem> _backRankList) {
		if(_dataList.Count <= 0) {
			foreach(TourRankingItem backItem in _backRankList) {
				backItem.SetItemEmpty();
			}
			return;
		}
		for(int i = 0; i < _backRankList.Count; i++) {
			if(i > (_dataList.Count - 1)) {
				_backRankList[i].SetItemEmpty();
			}else{
				_backRankList[i].SetRankItem(_dataList[i]);
			}
		}
	}

	
	private void ResetRankList () {
		ClearRankList();
		// The outer loop walks IDs 1 to Count, so the lists are filled in ascending m_iID order
		// whatever the inspector order is. Rows with an ID outside that range are skipped.
		for(int i = 1; i <= m_rankMoveList.Count; i++) {
			foreach(TourRankMovement move in m_rankMoveList) {
				if(i == move.m_iID) {
					move.SetRankItemName();
					SetFrontBackList(move.GetComponent<TourRankingItem>());
				}
			}
		}
	}
	private void SetFrontBackList(TourRankingItem item) {
		// The object name must parse as an integer, or Convert.ToInt32 throws.
		int rankNumber = Convert.ToInt32(item.gameObject.name);
		if(rankNumber > cons_RankBuffer) {
			m_backRankList.Add(item);
		}else {
			m_frontRankList.Add(item);
		}
	}
	private void ClearRankList () {
		m_frontRankList.Clear();
		m_backRankList.Clear();
	}

	public void OpenFriendInfo(string strAutoID)
	{
		// Info opens only while the machine is idle, in NONE or WAIT_DATA, and only for a
		// non-empty ID.
		if((m_nowState != RankState.NONE && m_nowState != RankState.WAIT_DATA)
		   || string.IsNullOrEmpty(strAutoID)) {
			return;			//not ready.
		}
		Transform targetAncor = null ;
		// The scene manager's anchor is tried first, then TourGameManager's message transform. If
		// neither gives an anchor, nothing opens.
		if(TourSceneManager.Instance != null)
		{
			targetAncor = TourSceneManager.Instance.GetUniAncor ();
		}
		if(targetAncor == null)
		{	
			if(MonoSingleton<TourGameManager>.Instance == null) {
				return;
			}
			targetAncor = MonoSingleton<TourGameManager>.Instance.GetMsgTransform();
		}
		if(targetAncor == null) {
			return;
		}
		GameObject infoGo = SystemMessageControl.ShowPlayerInfoUI(targetAncor.gameObject);
		if(infoGo != null) {
			SocialPlayerInfoUI infoUI = infoGo.GetComponent<SocialPlayerInfoUI>();
			infoUI.SetPlayerAutoID(strAutoID);
		}
	}
}
