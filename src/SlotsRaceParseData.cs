/*
 * Tracks the slots race for the player by polling the server for rank data, turning the returned
 * dictionaries into SlotsRaceData and opening the notice, score and award boards that fit each
 * change of race status. Init subscribes to the NetworkConnt contest events and sends the first
 * rank request. After that, every rank reply sets the next polling interval and Update sends the
 * request again once it has passed. m_ServerState keeps the status from the previous reply, and
 * ShowNoticeBoard compares it with the new status to decide which board to open. In the lobby, a
 * chain of result, award and score messages runs until SetNextLobbyHostState sets
 * m_IsNoMsgShowing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class SlotsRaceParseData : MonoBehaviour {

	/// <summary>
	/// Raised with the parsed data at the end of each rank tip reply, after ContestSn, the boards
	/// and m_ServerState have been updated.
	/// </summary>
	public Action<SlotsRaceData> Event_ReceiveGetRankTip;
	/// <summary>
	/// Raised the same way as Event_ReceiveGetRankTip, but for full rank replies, whose data also
	/// carries the prize pool and the rank lists.
	/// </summary>
	public Action<SlotsRaceData> Event_ReceiveGetRank;

	/// <summary>
	/// Serial sent with every rank request. Each rank reply overwrites it and the winner list reply
	/// clears it, so it is empty on the very first request.
	/// </summary>
	[NonSerialized]		public string		ContestSn					=	string.Empty;
	/// <summary>
	/// Serial of the race that has just ended. The rank handlers copy ContestSn into it when an
	/// AWARDING reply comes with an empty serial, and SendContestWinner uses it later to ask for
	/// that race's winners.
	/// </summary>
	[NonSerialized]		public string		NowFinishContestSn			=	string.Empty;

	[Header ("Prefabs")]
	[SerializeField]	private GameObject					m_NoticeBoardPrefabs;
	[SerializeField]	private GameObject					m_PointsBoardPrefabs;
	/// <summary>
	/// Flag passed to SendCheckRank by Update. When true, polling asks for the full rank instead of
	/// the tip.
	/// </summary>
	[NonSerialized]		public bool							IsSendNormalRank;
	/// <summary>
	/// Player rank from the last non-finished rank reply. CheckMyRank treats zero or below as
	/// having no rank.
	/// </summary>
	[NonSerialized]		public int							iCurrentPlayerRank;
	/// <summary>
	/// True after a tip request and false after a full rank request, so it shows which kind was
	/// sent last.
	/// </summary>
	[NonSerialized]		public bool							m_bCanAskFullRankInfo				=	true;
	/// <summary>
	/// Race status from the previous reply, first read from PlayerData. ShowNoticeBoard treats -1
	/// as an unknown earlier state that still lets a transition open a board.
	/// </summary>
	private				int									m_ServerState;
	private				SlotsRaceTipCtrl					m_NoticeCtrl;
	private				SlotsRaceScoreMsg					m_ScoreMsg;
	private				SlotsRaceData						m_SlotsRaceData;
	/// <summary>
	/// Cached game IDs from GET_CONTEST_GAME_LIST. It is set to null when a race reaches AWARDING
	/// so the next race fetches a fresh list.
	/// </summary>
	private				int[]								m_RacingGameList;
	/// <summary>
	/// Only SetNextLobbyHostState sets this to true, which marks the end of the lobby result and
	/// score chain.
	/// </summary>
	[NonSerialized]		public bool							m_IsNoMsgShowing;
	/// <summary>
	/// Set by Update when no score reply has come within 5 seconds. A reply that arrives after that
	/// is then thrown away.
	/// </summary>
	private				bool								m_ReceiveContestScoreMsgIsTimeOut;
	/// <summary>
	/// Polling interval in seconds. Any value of zero or below, including the starting -1, stops
	/// Update from sending requests.
	/// </summary>
	private				float								m_WaitTime = -1f;
	/// <summary>
	/// Measures the time since the last rank request or reply. Because SendCheckRank resets it,
	/// Update sends only once per interval instead of on every frame.
	/// </summary>
	private				Timer								m_Timer;
	/// <summary>
	/// Not null only while a score reply is awaited. The reply or the timeout sets it back to null.
	/// </summary>
	private				Timer								m_TimeOutTimer;
	private				GameObject							m_LoadingCircle;
	private static		SlotsRaceParseData					_instance = null;

	/// <summary>
	/// _instance is set in Start, not in Awake, so this returns null to any other script's Awake.
	/// </summary>
	public static SlotsRaceParseData Instance		{ get { return _instance; } }
	public SlotsRaceData getRaceData				{ get { return m_SlotsRaceData; } }
	public Timer getSendTimer						{ get { return m_Timer; } }

	private void Awake()
	{
		m_IsNoMsgShowing	=	false;
		// Created in Awake so that Update never finds it null, even before Start has run Init.
		m_Timer				=	new Timer();
	}

	void Start()
	{
		_instance			=	this;
		Init();
	}

	private void Update()
	{
		// Example: update_frequency 30 means a new request goes out 30 seconds after the last
		// reply or send.
		if(m_WaitTime > 0f && m_Timer.IsAbove(m_WaitTime))
		{
			SendCheckRank(IsSendNormalRank);
		}
		// After 5 seconds the flag is set and the timer is dropped, so this check fires only once
		// for each score request.
		if(m_TimeOutTimer != null && m_TimeOutTimer.IsAbove(5f))
		{
			m_ReceiveContestScoreMsgIsTimeOut	=	true;
			m_TimeOutTimer						=	null;
		}
	}

    private void OnDestroy()
    {
		NetworkConnt.Instance.ReceiveGetContestRankTipEvent		-=	ReceiveGetContestRankTipFun;
		NetworkConnt.Instance.ReceiveGetContestRankEvent		-=	ReceiveGetContestRankFun;
		NetworkConnt.Instance.RecieveGetContestWinnerListEvent	-=	ReceiveGetContestWinnerListFun;
		NetworkConnt.Instance.RecieveGetContestSettingEvent		-=	ReceiveGetContestSettingFun;
		NetworkConnt.Instance.RecieveGetContestScoreEvent		-=	ReceiveGetContestScoreFun;
		NetworkConnt.Instance.ReceiveGetContestResultEvent		-=	ReceiveGetContestResultFun;
		if(m_NoticeCtrl != null)
		{
			m_NoticeCtrl.Event_ClickBoard	-=	OnClickToChooseGame;
			// Setting the event to null removes every listener on the board's close event, not
			// just one handler.
			m_NoticeCtrl.Event_CloseBoard	=	null;
		}
		if(m_ScoreMsg != null)
		{
			m_ScoreMsg.Event_CloseMsg	-=	SetNextLobbyHostState;
		}
	}

	private void Init()
	{
		// Must be read before the first SendCheckRank, because the choice between the tip and the
		// full rank request depends on it.
		m_ServerState				=	PlayerData.Instance.m_SlotsRaceStatus;
		m_SlotsRaceData				= 	new SlotsRaceData();
		IsSendNormalRank			= 	false;
		m_WaitTime					=	-1f;
		NetworkConnt.Instance.ReceiveGetContestRankTipEvent		+=	ReceiveGetContestRankTipFun;
		NetworkConnt.Instance.ReceiveGetContestRankEvent		+=	ReceiveGetContestRankFun;
		NetworkConnt.Instance.RecieveGetContestWinnerListEvent	+=	ReceiveGetContestWinnerListFun;
		NetworkConnt.Instance.RecieveGetContestSettingEvent		+=	ReceiveGetContestSettingFun;
		NetworkConnt.Instance.RecieveGetContestScoreEvent		+=	ReceiveGetContestScoreFun;
		NetworkConnt.Instance.ReceiveGetContestResultEvent		+=	ReceiveGetContestResultFun;

		// IsSendNormalRank is false here, so the first request is the tip unless the stored status
		// is CONTESTING.
		SendCheckRank(IsSendNormalRank);
		// SlotsRace game setting
		if(GameManager.Instance.Status == GameManager.State.Lobby){SendGetContestSettingCmd();}
		// The lobby holds its messages until the races ended since the last visit are paid and shown (m_IsNoMsgShowing).
		if(GameManager.Instance.Status == GameManager.State.Lobby){NetworkConnt.Instance.SendGetContestResult();}
	}

	/// <summary>
	/// Sends the full rank request when SendMainRank is true or the race is CONTESTING. Otherwise
	/// it sends only the lighter tip request.
	/// </summary>
	public void SendCheckRank(bool SendMainRank)
	{
		Debug.Log("[Slots Race] Send SlotsRace Cmd", Debug.PrintLevel.all);
		if(!SendMainRank && m_ServerState != (int)EnumDef.SLOTSRACE_FLOW_STATUS.CONTESTING)
		{
			m_bCanAskFullRankInfo	=	true;
			NetworkConnt.Instance.SendGetContestRankTip(ContestSn);
		}
		else
		{
			m_bCanAskFullRankInfo	=	false;
			NetworkConnt.Instance.SendGetContestRank(ContestSn);
		}
		// Restarts the interval count so the next automatic send waits a full m_WaitTime.
		m_Timer.Reset();
	}

	/// <summary>
	/// The new interval lasts only until the next rank reply, which replaces m_WaitTime with
	/// update_frequency.
	/// </summary>
	public void SetTimeForWaitSender(float Time)
	{
		m_WaitTime	=	Time;
		m_Timer.Reset();
	}

	/// <summary>
	/// Starts the 5-second timeout before sending, so a reply can always tell whether it came too
	/// late.
	/// </summary>
	public void SendGetContestScore()
	{
		m_ReceiveContestScoreMsgIsTimeOut	=	false;
		m_TimeOutTimer						=	new Timer();
		m_TimeOutTimer.Reset();
		SetLoadingCircle(true);
		NetworkConnt.Instance.SendGetContestPointsResult();
	}

	/// <summary>
	/// Ends the lobby message chain. It is called when there are no results, when the score list is
	/// null or times out, and when the score message is closed.
	/// </summary>
	private void SetNextLobbyHostState()
	{
		SetLoadingCircle(false);
		m_IsNoMsgShowing	=	true;
	}

	/// <summary>
	/// The prefab is loaded only when the circle is being turned on. A request to turn it off
	/// before it exists does nothing.
	/// </summary>
	private void SetLoadingCircle(bool IsEnabled)
	{
		if(IsEnabled && m_LoadingCircle == null)
		{
			GameObject LoadingCircle	=	Resources.Load("LoadingCircle") as GameObject;
			if(LoadingCircle != null)
			{
				m_LoadingCircle		=	NGUITools.AddChild(this.gameObject, LoadingCircle);
			}
		}
		if(m_LoadingCircle != null)
		{
			m_LoadingCircle.SetActive(IsEnabled);
		}
	}


	#region Receive Network Event
	private void ReceiveGetContestRankTipFun(object sender, EventArgs e)
	{
		SlotsRaceData					m_Data		=	new SlotsRaceData();
		NetworkConnt.ReceiveDataArgs	receiveData	=	e as NetworkConnt.ReceiveDataArgs;
		m_Data					=	GetRankTipServerData(receiveData.m_Data);
		// The poll timer restarts from each reply, so the interval is counted from the moment data
		// arrives.
		m_Timer.Reset();
		m_WaitTime				=	m_Data.m_iUpdateFrequency;
		m_SlotsRaceData			=	m_Data;
		// Example: ContestSn is "A" and an AWARDING reply comes with an empty serial, because
		// parsing stops before contest_sn for AWARDING. NowFinishContestSn becomes "A" before
		// ContestSn is cleared on the next line.
		if(m_Data.m_iStatus == (int)EnumDef.SLOTSRACE_FLOW_STATUS.AWARDING && m_Data.m_sContestSn.Length == 0 && ContestSn.Length > 0)
		{
			NowFinishContestSn	=	ContestSn;
		}
		ContestSn				=	m_Data.m_sContestSn;
		// Must run before m_ServerState is updated, because ShowNoticeBoard compares the old
		// status with the new one.
		ShowNoticeBoard(m_Data);
		m_ServerState			=	m_Data.m_iStatus;
		PlayerData.Instance.m_SlotsRaceStatus	=	m_ServerState;
		if(Event_ReceiveGetRankTip != null)
		{
			Event_ReceiveGetRankTip(m_Data);
		}
	}

	/// <summary>
	/// Same flow as the tip handler, but the data comes from the full parse and
	/// Event_ReceiveGetRank is raised at the end.
	/// </summary>
	private void ReceiveGetContestRankFun(object sender, EventArgs e)
	{
		SlotsRaceData					m_Data			=	new SlotsRaceData();
		NetworkConnt.ReceiveDataArgs	receiveData		=	e as NetworkConnt.ReceiveDataArgs;
		m_Data				=	GetMainUIServerData(receiveData.m_Data);
		m_Timer.Reset();
		m_WaitTime			=	m_Data.m_iUpdateFrequency;
		if(m_Data.m_iStatus == (int)EnumDef.SLOTSRACE_FLOW_STATUS.AWARDING && m_Data.m_sContestSn.Length == 0 && ContestSn.Length > 0)
		{
			NowFinishContestSn	=	ContestSn;
		}
		ContestSn			=	m_Data.m_sContestSn;
		m_SlotsRaceData		=	m_Data;
		ShowNoticeBoard(m_Data);
		m_ServerState		=	m_Data.m_iStatus;
		PlayerData.Instance.m_SlotsRaceStatus	=	m_ServerState;
		if(Event_ReceiveGetRank != null)
		{
			Event_ReceiveGetRank(m_Data);
		}
	}

	private void ReceiveGetContestSettingFun(object sender, EventArgs e)
	{
		NetworkConnt.ReceiveDataArgs	receiveData		=	e as NetworkConnt.ReceiveDataArgs;
		// Both keys must be present. Their values are stored in PlayerData for other screens to
		// read.
		PlayerData.Instance.m_SlotsRaceDefaultMode	=	Convert.ToInt32(receiveData.m_Data["rank_default_mode"]);
		PlayerData.Instance.m_SlotsRaceDefaultTab	=	Convert.ToInt32(receiveData.m_Data["rank_default_tab"]);
		Debug.Log("m_SlotsRaceDefaultMode == " + PlayerData.Instance.m_SlotsRaceDefaultMode, Debug.PrintLevel.all);
		Debug.Log("m_SlotsRaceDefaultTab == " + PlayerData.Instance.m_SlotsRaceDefaultTab, Debug.PrintLevel.all);
	}

	private void ReceiveGetContestResultFun(object sender, EventArgs e)
	{
		// A null argument is treated as "no results" and goes straight to the end of the chain.
		if(e == null)
		{
			SetNextLobbyHostState();
			return;
		}
		NetworkConnt.ReceiveDataArgs	receiveData	=	e as NetworkConnt.ReceiveDataArgs;
		m_SlotsRaceData						=	GetResultServerData(receiveData.m_Data);
		// The search includes inactive children, so the award controller can sit disabled until it
		// has a queue.
		SlotsRaceAwardCtrl				SRAward	=	GetComponentInChildren<SlotsRaceAwardCtrl>(true);
		if(m_SlotsRaceData.m_ResultList.Count > 0)
		{
			// The award controller takes over from here. This method does not end the chain in
			// this branch.
			SRAward.SetAwardQueue(m_SlotsRaceData.m_ResultList);
		}
		else
		{
			SetNextLobbyHostState();
		}
	}

	private void ReceiveGetContestWinnerListFun(JSON JsonData)
	{
		CheckAndCreateNoticeBoard();
		// Clearing the serial means the next rank request carries no serial.
		ContestSn	=	string.Empty;
		m_NoticeCtrl.ShowBoard((int)SlotsRaceTipCtrl.BoardType.WatchContestWinner, JsonData, true);
	}

	private void ReceiveGetContestScoreFun(List<SlotsRaceScoreData> DataList)
	{
		// The reply came after the 5-second timeout. It is dropped and the chain is ended instead
		// of showing late scores.
		if(m_ReceiveContestScoreMsgIsTimeOut)
		{
			m_ReceiveContestScoreMsgIsTimeOut	=	false;
			SetNextLobbyHostState();
			return;
		}
		m_TimeOutTimer	=	null;
		SetLoadingCircle(false);
		if(DataList != null)
		{
			if(m_ScoreMsg != null)
			{
				m_ScoreMsg.Set(DataList);
			}
			else if(m_PointsBoardPrefabs != null)
			{
				// The points board is created once and its close event is subscribed once. Later
				// replies reuse it through Set.
				GameObject	tmpObj	=	NGUITools.AddChild(this.gameObject, m_PointsBoardPrefabs);
				m_ScoreMsg			=	tmpObj.GetComponentInChildren<SlotsRaceScoreMsg>();
				m_ScoreMsg.Set(DataList);
				m_ScoreMsg.Event_CloseMsg	+=	SetNextLobbyHostState;
			}
		}
		else
		{
			SetNextLobbyHostState();
		}
	}
	#endregion Receive Network Event


	#region Method Event
	public void ShowNoticeBoard(SlotsRaceData sData)
	{
		// An open game-choice board is refreshed with every reply, whatever the status change is.
		if(m_NoticeCtrl != null && m_NoticeCtrl.CheckBoardIsShown((int)SlotsRaceTipCtrl.BoardType.ChooseGame))
		{
			m_NoticeCtrl.UpdateBoard(sData);
		}
		// Example: previous WAIT and new CONTESTING gives true. A second CONTESTING reply gives
		// false because m_ServerState is then CONTESTING.
		bool	IsShowContestInfo	=	(m_ServerState == (int)EnumDef.SLOTSRACE_FLOW_STATUS.WAIT || m_ServerState == -1) && sData.m_iStatus == (int)EnumDef.SLOTSRACE_FLOW_STATUS.CONTESTING;
		bool	IsShowEndInfo		=	(m_ServerState == (int)EnumDef.SLOTSRACE_FLOW_STATUS.CONTESTING || m_ServerState == -1) && sData.m_iStatus == (int)EnumDef.SLOTSRACE_FLOW_STATUS.FINISH;
		// This depends only on the new status, so every AWARDING reply schedules another winner
		// request.
		bool	IsShowWinner		=	sData.m_iStatus == (int)EnumDef.SLOTSRACE_FLOW_STATUS.AWARDING;
		Debug.Log("[ShowNoticeBoard] SlotsRaceData = " + sData.m_iStatus + " |  m_iServerState = " + m_ServerState, Debug.PrintLevel.all);
		if(IsShowContestInfo || IsShowEndInfo || IsShowWinner)
		{
			CheckAndCreateNoticeBoard();
			if(IsShowContestInfo || IsShowEndInfo)
			{
				m_NoticeCtrl.SetBoard((int)SlotsRaceTipCtrl.BoardType.ContestInfo, sData);
				if(m_RacingGameList != null)
				{
					m_NoticeCtrl.ShowBoard((int)SlotsRaceTipCtrl.BoardType.ContestInfo, m_RacingGameList, true);
				}
				else
				{
					// The board is shown later, in GetGameListReceive, once the list has arrived.
					SendGetGameList();
				}
			}
			else if(IsShowWinner)
			{
				// Reseeding from a new Guid gives a fresh random delay between 3 and 5 seconds
				// each time.
				UnityEngine.Random.InitState(Guid.NewGuid().GetHashCode());
				DOVirtual.DelayedCall(UnityEngine.Random.Range(3f, 5f), SendContestWinner);
				m_RacingGameList	=	null;
			}
		}
	}

	/// <summary>
	/// Called by the delayed call from ShowNoticeBoard. It uses NowFinishContestSn because
	/// ContestSn may already be empty.
	/// </summary>
	private void SendContestWinner(){NetworkConnt.Instance.SendGetContestWinnerList(NowFinishContestSn);}

	public void SendGetGameList()
	{
		NetworkConnt.Instance.sendCmd(CMD.GET_CONTEST_GAME_LIST, new JSON().serialized, CmdData.LEVEL.NORMAL, GetGameListReceive);
	}
	/// <summary>
	/// On failure it logs the error and reports a disconnect, and no board is shown. On success it
	/// fills the cache and then shows the contest info board.
	/// </summary>
	private void GetGameListReceive(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
	{
		if(status != Ark.ArkClient.ResultStatus.Ok)
		{
			Debug.LogError("LoginCmdCallback: arkType=" + arkType + " arkStatus=" + status + " error=" + www.error);
			NetworkConnt.Instance.SetDisconnect(ErrorType.ArkFail, (int)status);
			return;
		}
		Debug.Log("OnDataReceived: [" + sn + "]\n" + "----- Begin -----\n" + arkData.serialized + "\n----- End -----\n", Debug.PrintLevel.all);
		JSON		jsonData	=	arkData.ToJSON("data");
		m_RacingGameList		=	jsonData.ToArray<int>("contest_game_list");
		m_NoticeCtrl.ShowBoard((int)SlotsRaceTipCtrl.BoardType.ContestInfo, m_RacingGameList, true);
	}

	private void OnClickToChooseGame(SlotsRaceTipCtrl.BoardType BoardType, int Index)
	{
		// Only index 1 on the contest info board opens the game-choice board, using the last
		// stored data and the cached game list.
		if(BoardType == SlotsRaceTipCtrl.BoardType.ContestInfo && Index == 1)
		{
			CheckAndCreateNoticeBoard();
			m_NoticeCtrl.SetBoard((int)SlotsRaceTipCtrl.BoardType.ChooseGame, m_SlotsRaceData);
			m_NoticeCtrl.ShowBoard((int)SlotsRaceTipCtrl.BoardType.ChooseGame, m_RacingGameList, true);
		}
	}

	/// <summary>
	/// The board is created once, on first use, so OnClickToChooseGame is subscribed only once.
	/// </summary>
	public void CheckAndCreateNoticeBoard()
	{
		if(m_NoticeCtrl == null)
		{
			GameObject	tmpObj	=	NGUITools.AddChild(this.gameObject, m_NoticeBoardPrefabs);
			m_NoticeCtrl		=	tmpObj.GetComponent<SlotsRaceTipCtrl>();
			m_NoticeCtrl.Event_ClickBoard	+=	OnClickToChooseGame;
		}
	}
	#endregion Method Event


	#region  Get Server Data
	/// <summary>
	/// update_frequency, show_rank_button and status are always read. NONE and AWARDING return
	/// right after that with m_bContestFinish set, so the other keys may be missing for those
	/// statuses.
	/// </summary>
	public SlotsRaceData GetRankTipServerData(IDictionary data)
	{
		SlotsRaceData sDataTmp				=	new SlotsRaceData();
		sDataTmp.m_iUpdateFrequency			=	Convert.ToInt32(data["update_frequency"]);
		sDataTmp.m_bShowRankBtn				=	Convert.ToBoolean(data["show_rank_button"]);
		sDataTmp.m_iStatus					=	Convert.ToInt32(data["status"]);
		if(sDataTmp.m_iStatus == (int)EnumDef.SLOTSRACE_FLOW_STATUS.NONE || sDataTmp.m_iStatus == (int)EnumDef.SLOTSRACE_FLOW_STATUS.AWARDING)
		{
			sDataTmp.m_bContestFinish		=	true;
			return sDataTmp;
		}
		else
		{
			sDataTmp.m_bContestFinish		=	false;
		}
		sDataTmp.m_iPlayerContestLevel		=	Convert.ToInt32(data["player_contest_level"]);
		// Game list
		IList listGame						=	(IList)data["contest_game_list"];
		IList listCoin						=	(IList)data["coin_limit_list"];
		IList listPrestart					=	(IList)data["pre_start_prize_list"];
		if(listGame != null)
		{
			// All game IDs go into a single SlotsRaceGameListData, so this list never holds more
			// than one entry.
			sDataTmp.m_CanPlayGameList		=	new List<SlotsRaceGameListData>();
			sDataTmp.m_CanPlayGameList.Clear();
			SlotsRaceGameListData sDataTmp2	=	new SlotsRaceGameListData();
			sDataTmp2.m_iGameIDAry			=	new int[listGame.Count];
			for(int i=0;i<listGame.Count;i++)
			{
				sDataTmp2.m_iGameIDAry[i]	=	Convert.ToInt32(listGame[i]);
			}
			sDataTmp.m_CanPlayGameList.Add(sDataTmp2);
		}
		// Coin and Start list
		if(listCoin != null && listPrestart != null)
		{
			sDataTmp.m_PreStartDataList							=	new List<SlotsRacePreStartListData>();
			sDataTmp.m_PreStartDataList.Clear();
			SlotsRacePreStartListData		sDataTmp2			=	new SlotsRacePreStartListData();
			sDataTmp2.m_CoinLimitAry							=	new int[listCoin.Count];
			sDataTmp2.m_PreStartPrizeAry						=	new double[listPrestart.Count];
			for(int i=0;i<listCoin.Count;i++)
			{
				sDataTmp2.m_CoinLimitAry[i]						=	Convert.ToInt32(listCoin[i]);
			}
			for(int i=0;i<listPrestart.Count;i++)
			{
				sDataTmp2.m_PreStartPrizeAry[i]					=	Convert.ToDouble(listPrestart[i]);
			}
			sDataTmp.m_PreStartDataList.Add(sDataTmp2);
		}
		sDataTmp.m_sContestSn				=	Convert.ToString(data["contest_sn"]);
		sDataTmp.m_iTotalPlayerNum			=	Convert.ToInt32(data["total_player_num"]);
		sDataTmp.m_iPlayerRank				=	Convert.ToInt32(data["player_rank"]);
		// This method also sets a field, and CheckMyRank uses that value for prize highlighting.
		iCurrentPlayerRank					=	sDataTmp.m_iPlayerRank;
		sDataTmp.m_iLeftTime				=	Convert.ToInt32(data["left_time"]);
		sDataTmp.m_iTotalTime				=	Convert.ToInt32(data["total_time"]);
		return sDataTmp;
	}

	public SlotsRaceData GetMainUIServerData(IDictionary data)
	{
		SlotsRaceData sDataTmp				=	new SlotsRaceData();
		// Reuses the tip parse. The reads and lists that follow build the same fields again from
		// the same dictionary before the full-rank-only data is added.
		sDataTmp							=	GetRankTipServerData(data);
		if(sDataTmp.m_bContestFinish)
		{
			return sDataTmp;
		}

		sDataTmp.m_iStatus					=	Convert.ToInt32(data["status"]);
		sDataTmp.m_bShowRankBtn				=	Convert.ToBoolean(data["show_rank_button"]);
		sDataTmp.m_iPlayerContestLevel		=	Convert.ToInt32(data["player_contest_level"]);
		// Game list
		IList listGame						=	(IList)data["contest_game_list"];
		IList listCoin						=	(IList)data["coin_limit_list"];
		IList listPrestart					=	(IList)data["pre_start_prize_list"];
		if(listGame != null)
		{
			sDataTmp.m_CanPlayGameList		=	new List<SlotsRaceGameListData>();
			sDataTmp.m_CanPlayGameList.Clear();
			SlotsRaceGameListData sDataTmp2	=	new SlotsRaceGameListData();
			sDataTmp2.m_iGameIDAry			=	new int[listGame.Count];
			for(int i=0;i<listGame.Count;i++)
			{
				sDataTmp2.m_iGameIDAry[i]	=	Convert.ToInt32(listGame[i]);
			}
			sDataTmp.m_CanPlayGameList.Add(sDataTmp2);
		}
		// Coin and Start list
		if(listCoin != null && listPrestart != null)
		{
			sDataTmp.m_PreStartDataList							=	new List<SlotsRacePreStartListData>();
			sDataTmp.m_PreStartDataList.Clear();
			SlotsRacePreStartListData		sDataTmp2			=	new SlotsRacePreStartListData();
			sDataTmp2.m_CoinLimitAry							=	new int[listCoin.Count];
			sDataTmp2.m_PreStartPrizeAry						=	new double[listPrestart.Count];
			for(int i=0;i<listCoin.Count;i++)
			{
				sDataTmp2.m_CoinLimitAry[i]						=	Convert.ToInt32(listCoin[i]);
			}
			for(int i=0;i<listPrestart.Count;i++)
			{
				sDataTmp2.m_PreStartPrizeAry[i]					=	Convert.ToDouble(listPrestart[i]);
			}
			sDataTmp.m_PreStartDataList.Add(sDataTmp2);
		}

		// Read only for a race that is not finished, so it must be present in those replies.
		sDataTmp.m_dPrizePool				=	Convert.ToDouble(data["prize_pool"]);

		IList listCurr						=	(IList)data["current_rank_list"];
		if(listCurr != null)
		{
			sDataTmp.m_CurrRankDataList		=	new List<SlotsRaceRankData>();
			sDataTmp.m_CurrRankDataList.Clear();
			// Each entry must have user_id, rank, is_self, nickname, score, country and
			// addition_status. Only third_party_info is optional.
			foreach(IDictionary idTmp2 in listCurr)
			{
				SlotsRaceRankData	sDataTmp3			=	new SlotsRaceRankData();
				sDataTmp3.m_sAutoID						=	Convert.ToString(idTmp2["user_id"]);
				sDataTmp3.m_iRank						=	Convert.ToInt32(idTmp2["rank"]);
				sDataTmp3.m_bIsSelf						=	Convert.ToBoolean(idTmp2["is_self"]);
				sDataTmp3.m_sNickname					=	Convert.ToString(idTmp2["nickname"]);
				sDataTmp3.m_dScore						=	Convert.ToDouble(idTmp2["score"]);
				sDataTmp3.m_sCountry					=	Convert.ToString(idTmp2["country"]);
				if(idTmp2.Contains("third_party_info"))
				{
					IDictionary		idTmp3				=	(IDictionary)idTmp2["third_party_info"];
					sDataTmp3.m_sFBId					=	Convert.ToString(idTmp3["id"]);
				}
				sDataTmp3.m_iAdditionStatus				=	Convert.ToInt32(idTmp2["addition_status"]);
				sDataTmp.m_CurrRankDataList.Add(sDataTmp3);
			}
		}
		IList listTop						=	(IList)data["top_rank_list"];
		if(listTop != null)
		{
			sDataTmp.m_TopRankDataList		=	new List<SlotsRaceRankData>();
			sDataTmp.m_TopRankDataList.Clear();
			foreach(IDictionary idTmp2 in listTop)
			{
				SlotsRaceRankData	sDataTmp3			=	new SlotsRaceRankData();
				sDataTmp3.m_sAutoID						=	Convert.ToString(idTmp2["user_id"]);
				sDataTmp3.m_iRank						=	Convert.ToInt32(idTmp2["rank"]);
				sDataTmp3.m_bIsSelf						=	Convert.ToBoolean(idTmp2["is_self"]);
				sDataTmp3.m_sNickname					=	Convert.ToString(idTmp2["nickname"]);
				sDataTmp3.m_dScore						=	Convert.ToDouble(idTmp2["score"]);
				sDataTmp3.m_sCountry					=	Convert.ToString(idTmp2["country"]);
				if(idTmp2.Contains("third_party_info"))
				{
					IDictionary		idTmp3				=	(IDictionary)idTmp2["third_party_info"];
					sDataTmp3.m_sFBId					=	Convert.ToString(idTmp3["id"]);
				}
				sDataTmp3.m_iAdditionStatus				=	Convert.ToInt32(idTmp2["addition_status"]);
				sDataTmp.m_TopRankDataList.Add(sDataTmp3);
			}
		}
		return sDataTmp;
	}

	/// <summary>
	/// Groups runs of equal prizes into rank ranges. Example: [100, 50, 50, 20] gives "1":100,
	/// "2-3":50 and "4":20. Pace counts how many ranks a run extends past its first one. An empty
	/// list returns null, not an empty list.
	/// </summary>
	private List<SlotsRacePrizeListData> TransPrizeList(List<double> list)
	{
		List<SlotsRacePrizeListData>	SRPrizeList	=	new List<SlotsRacePrizeListData>();
		SRPrizeList.Clear();
		if (list.Count <= 0){return null;}
		if (list.Count == 1)
		{
			SlotsRacePrizeListData		dataTmp		=	new SlotsRacePrizeListData();
			dataTmp.m_sRank							=	1.ToString();
			dataTmp.m_dPrize						=	list[0];
			dataTmp.m_bIsMyRank						=	CheckMyRank(1, 0, 1);
			SRPrizeList.Add(dataTmp);
			return SRPrizeList;
		}
		double Difference	=	list[0];
		int Pace		=	0;
		for (int i = 1; i < list.Count; i++)
        {
			if (Difference != list[i])
			{
				SlotsRacePrizeListData		dataTmp		=	new SlotsRacePrizeListData();
				if(Pace <= 0)
				{
					dataTmp.m_sRank						=	i.ToString();
				}
				else
				{
					// Example: at i = 3 with Pace = 1 the label is "2-3", because the run started
					// at rank i - Pace.
					dataTmp.m_sRank						=	(i-Pace).ToString() + "-" + i.ToString();
				}
				dataTmp.m_dPrize						=	Difference;
				dataTmp.m_bIsMyRank						=	CheckMyRank(i, Pace, i);
				SRPrizeList.Add(dataTmp);
				Difference								=	list[i];
				Pace									=	0;
				// When the change happens at the last element, that element is a group of its own
				// and is added here, because the loop ends next.
				if(i >= list.Count - 1)
				{
					SlotsRacePrizeListData	dataTmp2	=	new SlotsRacePrizeListData();
					dataTmp2.m_sRank						=	(i+1).ToString();
					dataTmp2.m_dPrize						=	Difference;
					dataTmp2.m_bIsMyRank					=	CheckMyRank(i+1, 0, i+1);
					SRPrizeList.Add(dataTmp2);
				}
			}
			else
			{
				if(i >= list.Count - 1)
				{
					SlotsRacePrizeListData		dataTmp		=	new SlotsRacePrizeListData();
					// A run that reaches the end of the list is closed here. Example: [10, 10]
					// gives "1-2".
					dataTmp.m_sRank							=	(i-Pace).ToString() + "-" + (i+1).ToString();
					dataTmp.m_dPrize						=	Difference;
					dataTmp.m_bIsMyRank						=	CheckMyRank(i, Pace, i+1);
					SRPrizeList.Add(dataTmp);
				}
				Pace++;
			}
        }
		return SRPrizeList;
	}

	/// <summary>
	/// Returns true when iCurrentPlayerRank falls in the range from place - count to placeLimit.
	/// Example: CheckMyRank(3, 1, 3) with rank 2 is true.
	/// </summary>
	private bool	CheckMyRank(int place, int count, int placeLimit)
	{
		if(place <= 0 || iCurrentPlayerRank <= 0){return false;}
		for(int i=place-count;i<=placeLimit;i++)
		{
			if(i == iCurrentPlayerRank)
			{
				return true;
			}
		}
		return false;
	}

	public List<SlotsRacePrizeListData> GetPrizeListServerData(IDictionary data)
	{
		IList		listPrize			=	(IList)data["prize_list"];
		List<double> listDPrize			= 	new List<double>();
		listDPrize.Clear();
		// The foreach casts each element to long, so every entry must be a boxed long. A boxed int
		// or double throws InvalidCastException.
		foreach(long value in listPrize)
		{
			listDPrize.Add(Convert.ToDouble(value));
		}
		return TransPrizeList(listDPrize);
	}

	public SlotsRaceData GetResultServerData(IDictionary data)
	{
		SlotsRaceData sDataTmp				=	new SlotsRaceData();
		IList listResult					=	(IList)data["result_list"];
		sDataTmp.m_ResultList				=	new List<SlotsRaceResultData>();
		sDataTmp.m_ResultList.Clear();
		foreach(IDictionary idTmp2 in listResult)
		{
			SlotsRaceResultData		sDataTmp2		=	new SlotsRaceResultData();
			sDataTmp2.m_sContestSn					=	Convert.ToString(idTmp2["contest_sn"]);
			sDataTmp2.m_iRank						=	Convert.ToInt32(idTmp2["rank"]);
			sDataTmp2.m_dCoinPrize					=	Convert.ToDouble(idTmp2["coin_prize"]);
			sDataTmp2.m_iPlayerContestLevel			=	Convert.ToInt32(idTmp2["player_contest_level"]);
			// balance is read from the top level of the reply, so every result gets the same
			// value.
			sDataTmp2.m_dBalance					=	Convert.ToDouble(data["balance"]);
			if(idTmp2.Contains("rank_score"))
			{
				sDataTmp2.m_iRankScore				=	Convert.ToInt32(idTmp2["rank_score"]);
			}
			sDataTmp2.m_TopList						=	new List<SlotsRaceRankData>();
			sDataTmp2.m_TopList.Clear();
			IList listToplist						=	(IList)idTmp2["top_list"];
			// top_list is required in every result. Its entries fill only id, rank, country,
			// nickname and the optional third-party id.
			foreach(IDictionary idTmp4 in listToplist)
			{
				SlotsRaceRankData	sDataTmp3		=	new SlotsRaceRankData();
				sDataTmp3.m_sAutoID					=	Convert.ToString(idTmp4["user_id"]);
				sDataTmp3.m_iRank					=	Convert.ToInt32(idTmp4["rank"]);
				sDataTmp3.m_sCountry				=	Convert.ToString(idTmp4["country"]);
				sDataTmp3.m_sNickname				=	Convert.ToString(idTmp4["nickname"]);
				if(idTmp4.Contains("third_party_info"))
				{
					IDictionary		idTmp3				=	(IDictionary)idTmp4["third_party_info"];
					sDataTmp3.m_sFBId				=	Convert.ToString(idTmp3["id"]);
				}
				sDataTmp2.m_TopList.Add(sDataTmp3);
			}
			sDataTmp.m_ResultList.Add(sDataTmp2);
		}
		return sDataTmp;
	}

	private void SendGetContestSettingCmd()
	{
		NetworkConnt.Instance.SendGetContestSetting();
	}

	private string GetVipLimitString(int vipType, int rank)
	{
		// Returns the formatted VIP limit text only when the rank is zero or below and the
		// player's VIP type is lower than vipType. In every other case it returns an empty string.
		if(rank <= 0 && PlayerData.Instance.m_iVIPType < vipType)
		{
			VIPInfo	viptmp				=	new VIPInfo();
			string	VipTypeCaption		=	viptmp.GetVIPTypeCaption(vipType);
			string	VipLimit			=	string.Format(MultLang.GetText(Txt.SLOTS_RACE_LIMIT_VIP_TEXT), VipTypeCaption);
			Debug.Log("[SlotsRaceParseData] GetVipLimitString : sVipTypeCaption = " + VipTypeCaption + " sVipLimit = " + VipLimit, Debug.PrintLevel.all);
			return VipLimit;
		}
		return string.Empty;
	}

	/// <summary>
	/// With no stored race data the board fills in placeholder games. Otherwise it shows the
	/// game-choice board built from the stored data.
	/// </summary>
	public void ShowFakeGameList()
	{
		CheckAndCreateNoticeBoard();
		if(m_SlotsRaceData == null)
		{
			m_NoticeCtrl.FakeDataForGameList(SlotsRaceTipCtrl.BoardType.ChooseGame);
		}
		else
		{
			m_NoticeCtrl.ShowBoard((int)SlotsRaceTipCtrl.BoardType.ChooseGame, m_SlotsRaceData, false);
		}
	}
	#endregion Get Server Data
}
