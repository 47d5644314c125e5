/*
 * Keeps the latest tournament ranking received from the network: the top list, the rows just ahead
 * of and behind the player, and the player's own rank. One instance is created statically, and its
 * constructor subscribes to two NetworkConnt events. Each handler reads the ranking_info
 * dictionary from the event args and turns entry lists into TourRankData through GetRankData. It
 * then replaces the stored lists and raises the received flags. Callers read the data through the
 * getters. DataReset empties the existing lists before replacing them, so a list a caller already
 * holds is emptied as well.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TourRankCtrl {
	/// <summary>
	/// The instance is built when the type is first used, and that subscribes to NetworkConnt.
	/// NetworkConnt.Instance must therefore be reachable at that moment.
	/// </summary>
	private static readonly TourRankCtrl instance = new TourRankCtrl();
	private static bool st_bIsInit = false;
	//-----------------data----------------------
	private TourRankData m_PlayerRankData	= new TourRankData();
	private List<TourRankData> m_TopRankList		= new List<TourRankData>();
	private List<TourRankData> m_FrontRankList		= new List<TourRankData>();
	private List<TourRankData> m_BackRankList		= new List<TourRankData>();

	//------------------temp---------------------
	public bool m_bIsReceivedTopRank			= false;
	public bool m_bIsReceivedPlayer				= false;

	private TourRankCtrl() {
		NetworkConnt.Instance.ReceiveTourRankDataTopEvent += new EventHandler(ReceiveTourRankDataTopEventFun);
		NetworkConnt.Instance.ReceiveTourRankDataNeighborEvent += new EventHandler(ReceiveTourRankDataNeighborEventFun);
	}
	
	public static TourRankCtrl Instance
	{
		get
		{
			return instance;
		}
	}
	~TourRankCtrl ()
	{
		NetworkConnt.Instance.ReceiveTourRankDataTopEvent -= new EventHandler(ReceiveTourRankDataTopEventFun);
		NetworkConnt.Instance.ReceiveTourRankDataNeighborEvent -= new EventHandler(ReceiveTourRankDataNeighborEventFun);
	}

/*
 * ----------------Init--------------------
 */
	public void Init() {
		if(!st_bIsInit)	{
			st_bIsInit = true;
		}
		// Every Init call resets the data, whether or not it ran before.
		DataReset();
	}

	public void DataReset ()
	{
		//------------reset---------------
		if(m_PlayerRankData != null) {
			m_PlayerRankData = null;
		}
		m_PlayerRankData = new TourRankData();
		
		if(m_TopRankList != null) {
			m_TopRankList.Clear();
		}
		m_TopRankList = null;
		m_TopRankList = new List<TourRankData>();
		
		if(m_FrontRankList != null) {
			m_FrontRankList.Clear();
		}
		m_FrontRankList = null;
		m_FrontRankList = new List<TourRankData>();

		if(m_BackRankList != null) {
			m_BackRankList.Clear();
		}
		m_BackRankList = null;
		m_BackRankList = new List<TourRankData>();
	}

/*
 * --------------Get-Set------------------------
 */
	public TourRankData GetPlayerData ()
	{
		return m_PlayerRankData;
	}

	public List<TourRankData> GetTopRankData ()
	{
		return m_TopRankList;
	}

	public List<TourRankData> GetFrontRankData ()
	{
		return m_FrontRankList;
	}

	public List<TourRankData> GetBackRankData ()
	{
		return m_BackRankList;
	}

	public int GetUserRankNO () 
	{
		return m_PlayerRankData.m_iTourRanking;
	}

/*
 * ----------receive---------------------
 */
	private void ReceiveTourRankDataTopEventFun (object sender, System.EventArgs e)
	{
		Debug.Log("ReceiveTourRankDataTopEventFun", Debug.PrintLevel.all);
		NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
		// A nonzero code, or a zero code with null data, only logs an error. The stored top list
		// stays as it was.
		if(args.m_iCode == 0 && args.m_Data != null)
		{
			if(args.m_Data.Contains("ranking_info"))
			{
				IDictionary neigDic = (IDictionary)args.m_Data["ranking_info"];
				// A top value that reads as null keeps the old list and leaves the flag unraised.
				if(neigDic["top"] != null) {
					IList topList = (IList)neigDic["top"];
					m_TopRankList = GetRankData(topList);
					m_bIsReceivedTopRank = true;
				}
			}
		}else {
			Debug.LogError("ReceiveTourRankDataTopEventFun args.m_iCode: " + args.m_iCode);
		}
	}
	
	private void ReceiveTourRankDataNeighborEventFun (object sender, System.EventArgs e)
	{
		Debug.Log("ReceiveTourRankDataNeighborEventFun", Debug.PrintLevel.all);
		NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
		if(args.m_iCode == 0 && args.m_Data != null)
		{
			if(args.m_Data.Contains("ranking_info"))
			{
				IDictionary neigDic = (IDictionary)args.m_Data["ranking_info"];
				IDictionary tmpNeigDic = (IDictionary)neigDic["neighbor"];
				//------front--------
				if(tmpNeigDic.Contains("front") && tmpNeigDic["front"] != null) {
					IList frontList = (IList)tmpNeigDic["front"];
					m_FrontRankList = GetRankData(frontList);
					m_bIsReceivedPlayer = true;
				}else {
					m_FrontRankList.Clear();
					Debug.LogWarning("!neigDic.Contains(\"front\")");
				}
				//------back-------
				if(tmpNeigDic.Contains("back") && tmpNeigDic["back"] != null) {
					IList backList = (IList)tmpNeigDic["back"];
					m_BackRankList = GetRankData(backList);
					m_bIsReceivedPlayer = true;
				}else {
					m_BackRankList.Clear();
					Debug.LogWarning("!neigDic.Contains(\"back\")");
				}
				//------self---------
				if(tmpNeigDic.Contains("yours") && tmpNeigDic["yours"] != null) {
					IDictionary yourDic = (IDictionary)tmpNeigDic["yours"];
					// The player's record is updated in place, so a reference taken from
					// GetPlayerData sees the change. Only the rank and the optional score fields
					// come from the response. The name and m_sFBID come from PlayerData. The score
					// and hide_str fall back to 0 and empty when absent.
					m_PlayerRankData.m_iTourRanking = Convert.ToInt32(yourDic["rank_number"]);
					m_PlayerRankData.m_strPlayerName = PlayerData.Instance.m_sNickName;
					m_PlayerRankData.m_strFBID = PlayerData.Instance.m_sFBID;	
					m_PlayerRankData.m_dTourScore = 0.0;
					m_PlayerRankData.m_sTourScoreStr = string.Empty;
					if(yourDic.Contains("tournament_score")) {
						m_PlayerRankData.m_dTourScore = Convert.ToDouble(yourDic["tournament_score"]);
					}
					if(yourDic.Contains("hide_str")) {
						m_PlayerRankData.m_sTourScoreStr = Convert.ToString(yourDic["hide_str"]);
					}
					m_bIsReceivedPlayer = true;
				}else {
					Debug.LogWarning("!neigDic.Contains(\"yours\")");
				}
			}
		}else {
			Debug.LogError("ReceiveTourRankDataNeighborEventFun args.m_iCode: " + args.m_iCode);
		}
	}

	/// <summary>
	/// Each element must be an IDictionary, because the foreach cast runs outside the try. Inside
	/// the try, a conversion failure skips only that entry. For example, rank_number "12.5" throws
	/// a FormatException, which is logged, and the row is not added. The result can therefore be
	/// shorter than the input.
	/// </summary>
	private List<TourRankData> GetRankData (IList dataList)
	{
		List<TourRankData> tmpRankList = new List<TourRankData>();
		foreach(IDictionary rankDic in dataList)
		{
			TourRankData tmpRankData = new TourRankData();
			//------------strong check--------
			try {
				tmpRankData.m_iTourRanking = Convert.ToInt32(rankDic["rank_number"]);
				tmpRankData.m_strFBID = Convert.ToString(rankDic["fb_id"]);
				tmpRankData.m_strPlayerName = Convert.ToString(rankDic["nickname"]);
				tmpRankData.m_dTourScore = 0.0;
				tmpRankData.m_sTourScoreStr = string.Empty;
				if(rankDic.Contains("tournament_score")) {
					tmpRankData.m_dTourScore = Convert.ToDouble(rankDic["tournament_score"]);
				}
				if(rankDic.Contains("hide_str")) {
					tmpRankData.m_sTourScoreStr = Convert.ToString(rankDic["hide_str"]);
				}
				// When user_id is absent, m_strAutoID keeps whatever default TourRankData gives
				// it.
				if(rankDic.Contains("user_id")) {
					tmpRankData.m_strAutoID = Convert.ToString(rankDic["user_id"]);
				}
				tmpRankList.Add(tmpRankData);
			} catch (Exception ex) {
				Debug.Log(ex.Message, Debug.PrintLevel.all);
				Debug.Log(ex.StackTrace, Debug.PrintLevel.all);
			}
		}

		return tmpRankList;
	}
}
