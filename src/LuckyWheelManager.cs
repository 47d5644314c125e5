/*
 * Connects the lucky wheel's network replies to LuckyWheelNewMain and forwards outgoing enter and
 * spin requests to NetworkConnt. Start subscribes the two reply handlers and publishes the
 * instance, and OnDestroy clears the instance and unsubscribes them. Each handler casts its
 * EventArgs to ReceiveDataArgs and hands the m_Data dictionary to a resolver. The enter resolver
 * reads user info, the bet list, a 20-slot wheel layout and an optional resume state, then sets up
 * and shows the wheel. The spin resolver reads user info, the bet and the landing result, then
 * passes them to the wheel.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class LuckyWheelManager : MonoBehaviour {
	
	private const bool m_isTest = false;
	
	private int test_lv = 0;
	private double test_exp;
	private double test_money;
	
	
	private int test_ticket = 9990;
	private int[] test_bet = new int[]{10, 20, 30, 40, 50};
	private static LuckyWheelManager _instance;
	private static Dictionary<string, int> ats;
	
	private int[] TestDiskInfo = new int[]{100000, 1000000, 20000, 20000, 
		4000, 6000, 40000, 2000, 1000000, 1000000,
		80000, 60000, 20000, 7000, 4000, 20000, 20000,
		40000, 1000000, 20000};
	
	private int[] TestDiskType = new int[]{1, 2, 1, 1, 
		0, 0, 1, 0, 2, 2,
		1, 1, 1, 0, 0, 1, 1,
		1, 2, 1};
	
	public static LuckyWheelManager Instance { get { return _instance;} }
	
	void Start()
	{
		// Instance is only assigned after both handlers are attached, so a reply arriving before
		// Start finishes reaches the handlers but Instance may still be null.
		NetworkConnt.Instance.ReceiveEnterLuckyWheelEvent += new EventHandler( ReceiveEnterLuchyWheelFun );
		NetworkConnt.Instance.ReceiveLuckyWheelSpinEvent += new EventHandler( ReceiveLuchyWheelSpinFun );
		_instance = this;
	}
	
	void OnDestroy()
	{
		_instance = null;
		NetworkConnt.Instance.ReceiveEnterLuckyWheelEvent -= new EventHandler( ReceiveEnterLuchyWheelFun );
		NetworkConnt.Instance.ReceiveLuckyWheelSpinEvent -= new EventHandler( ReceiveLuchyWheelSpinFun );
	}
	
	public bool isTest
	{
		get
		{
			return false;
		}
	}
	
	
	public void sendEnterLuckyWheel( string sGemGameName )
	{
		NetworkConnt.Instance.sendEnterLuckyWheel( "SpinRich" );
	}
	
	public void sendSpinLuckyWheel( int bet, string sGemGameName, int dev_mode = 0 )
	{	
		NetworkConnt.Instance.sendSpinLuckyWheel( bet, sGemGameName, dev_mode );
	}
	
	private void ReceiveEnterLuchyWheelFun( System.Object sender, System.EventArgs e )
	{
		NetworkConnt.ReceiveDataArgs NetData = e as NetworkConnt.ReceiveDataArgs;
		
		// Logged as an error on every enter reply, although nothing has failed here.
		Debug.LogError("receive enter wheel");
		resolveEnterWheelInfo( NetData.m_Data );
	}
	
	private void ReceiveLuchyWheelSpinFun( System.Object sender, System.EventArgs e )
	{
		NetworkConnt.ReceiveDataArgs NetData = e as NetworkConnt.ReceiveDataArgs;
		
		
		resolveSpinInfo( NetData.m_Data );
	}
	
	/// <summary>
	/// 解析進入遊戲資訊
	/// </summary>
	/// <param name="dataDic">Data dic.</param>
	private void resolveEnterWheelInfo( System.Collections.IDictionary dataDic )
	{
		///====使用者資訊====
		
		///等級
		int iLv;
		/// 經驗
		double iExp;
		///金額
		double lScore;
		int iTicket;
		
		System.Collections.IDictionary info = (System.Collections.IDictionary)dataDic[ "user_info" ];
		
		iLv 	= Convert.ToInt32( info[ "level" ] );
		iExp 	= Convert.ToDouble( info[ "exp" ] );
		lScore 	= Convert.ToDouble( info[ "balance" ] );
		iTicket = Convert.ToInt32( info[ "ticket" ] );
		
		
		
		System.Collections.IDictionary game_info = (System.Collections.IDictionary)dataDic[ "game_state" ];
		System.Collections.IList spelly_bet = (System.Collections.IList)game_info["bet"];
		
		int[] bet = new int[spelly_bet.Count];
		
		int spelly_num = 0;	
		// Each element must be a boxed long or the foreach cast throws, and each value must fit
		// Convert.ToInt16's range or it throws OverflowException.
		foreach( long i in spelly_bet )
		{
			bet[spelly_num] = Convert.ToInt16(i);
			spelly_num ++;
		}
		
		///====輪盤資訊====
		int index;
		int[] award 	= new int[20];
		int[] diskType 	= new int[20];
		
		System.Collections.IList wheelInfo = (System.Collections.IList)dataDic[ "luckywheelinfo" ];
		// Slots are filled by their "index" key, not by list order, so every index must be 0 to
		// 19; any slot the list leaves out stays 0 in both arrays.
		foreach( System.Collections.IDictionary info2 in wheelInfo )
		{
			index 			= Convert.ToInt32( info2["index"] );
			award[index] 	= Convert.ToInt32( info2["award"] );
			diskType[index] = Convert.ToInt32( info2["type"] );
		}
		
		
		// User info and bets are set before the disk is built and shown. The bet selection below
		// runs afterwards, so it overrides whatever the show step starts with.
		LuckyWheelNewMain.setInitUserInfo( iLv, iExp, lScore, iTicket, bet );
		LuckyWheelNewMain.Instance.setInitDisk( award, diskType );
		LuckyWheelNewMain.Instance.startScaleToShow();
		
		// A saved TCBetIndex of 0 or more is applied first, and the ticket bet index below
		// replaces it when that index is in range.
		if( GameData.Instance.TCBetIndex >= 0 )
			LuckyWheelNewMain.Instance.SelectBet = GameData.Instance.TCBetIndex;
		
		// The comparison is >, so only an index below the length passes here and then indexes
		// m_sBet.
		if( LuckyWheelNewMain.m_sBet.Length > TicketGameBetData.Instance.m_iTicketSpinRichBet )
		{
			LuckyWheelNewMain.Instance.SelectBet = TicketGameBetData.Instance.m_iTicketSpinRichBet;
			LuckyWheelNewMain.Instance.SetWheelInfoByBetRemberBet(LuckyWheelNewMain.m_sBet[LuckyWheelNewMain.Instance.SelectBet]);
		}	

		// The nested "game_state" key inside game_info decides whether the client resumes; if it
		// is missing, or set to "set_init" or an unknown value, nothing more is done.
		if( game_info.Contains("game_state") )
		{
			string sTemp = Convert.ToString(game_info["game_state"]); 
			
			Debug.LogWarning( "state state state ::" + sTemp );
			
			switch( sTemp )
			{
			case "set_init":
				break;
				
			case "recover":
				
				// The recover values are read from the top-level reply, not from game_info, and
				// they are stored on the wheel with m_isRecover set to true.
				int score = Convert.ToInt32( dataDic[ "win_coin" ] );
				int betIndex = Convert.ToInt32( dataDic[ "bet_index" ] );
				int wheelIndex = Convert.ToInt32( dataDic[ "wheel_index" ] );
				
				LuckyWheelNewMain.Instance.m_recoverWinScore = score;
				LuckyWheelNewMain.Instance.m_recoverBetIndex = betIndex;
				LuckyWheelNewMain.Instance.m_recoverWheelIndex = wheelIndex;
				LuckyWheelNewMain.Instance.m_isRecover = true;
				
				break;
				
			case "double_up":
				
				LuckyWheelNewMain.Instance.ChangeToDoubleUp();
				
				break;
			}
			
			
			
		}
	}	
	
	/// <summary>
	/// 解析同步玩家資訊
	/// </summary>
	/// <param name="dataDic">Data dic.</param>
	private void resolveSpinInfo( System.Collections.IDictionary dataDic )
	{
		///====使用者資訊====
		
		///等級
		int iLv;
		/// 經驗
		double iExp;
		///金額
		double lScore;
		int iTicket;
		
		System.Collections.IDictionary info = (System.Collections.IDictionary)dataDic[ "user_info" ];
		
		iLv 	= Convert.ToInt32( info[ "level" ] );
		iExp 	= Convert.ToDouble( info[ "exp" ] );
		lScore 	= Convert.ToDouble( info[ "balance" ] );
		iTicket = Convert.ToInt32( info[ "ticket" ] );
		
		///停輪，告知停輪位置
		System.Collections.IDictionary gameState = (System.Collections.IDictionary)dataDic[ "game_state" ];
		int iBet = Convert.ToInt32( gameState[ "bet" ] );
		
		///====輪盤資訊====
		System.Collections.IDictionary wheelInfo = (System.Collections.IDictionary)dataDic[ "luckywheelresult" ];
		int index = Convert.ToInt32(wheelInfo["index"]);
		int win = Convert.ToInt32(wheelInfo["win"]);
		int totalWin = Convert.ToInt32(wheelInfo["totalwin"]);

		// The balance passed on is reduced by this spin's win. For example, a balance of 5000
		// after a win of 300 is shown as 4700.
		LuckyWheelNewMain.Instance.setSyncUserInfo( iLv, iExp, lScore - win );
		
		// totalwin is read above but is not passed on.
		LuckyWheelNewMain.Instance.setSpinInfo( index, iBet, iTicket, win );
	}
	
	
}
