/*
 * Requests the weekly reward list from the server and turns the reply into RewardMsg entries.
 * SendGetPeriodInfo sends the language and force flag with ReceiveGetPeriodInfoEvent as the
 * callback. The callback reads each entry of data.period_reward_list into a message with one
 * RewardInfo per positive coin, ticket or VIP point amount. It applies NetworkForPromo styling by
 * view_type. Finally it passes the one reused list to Event_ReceivePeriodData.
 */
using UnityEngine;
using System.Collections.Generic;

using Ark;

/// <summary>
/// 週任務
/// </summary>
public class Network_Period {
	/// <summary>
	/// Subscribers always get the same list instance. Its contents are cleared and refilled on the
	/// next reply.
	/// </summary>
	public System.Action<List<RewardMsg>>	Event_ReceivePeriodData;

	List<RewardMsg> m_RewardData;
	/// <summary>
	/// 週任務
	/// </summary>
	public void SendGetPeriodInfo( bool ForceGet = false ) {
		JSON data = new JSON();
		data["lang"] = DeviceInformation.Languages();
        data["force_get"] = ForceGet;
		NetworkConnt.Instance.sendCmd( CMD.GET_PERIOD_REWARD, data, CmdData.LEVEL.NORMAL, new ArkClient.ArkCallback(ReceiveGetPeriodInfoEvent));
	}
	
	void ReceiveGetPeriodInfoEvent( string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData ) {
		// A failed status is only logged, and parsing continues with whatever cmdData holds.
		if ( status != ArkClient.ResultStatus.Ok ) {
			Debug.LogError( "GetPeriodInfoCallback: arkType=" + sArkType + " arkStatus=" + status + " error=" + www.error );
		}
		Debug.Log( "GetPeriodInfoCallback: sArkType=" + sArkType + " arkStatus=" + status + " arkData=" + cmdData.serialized + " sn=" + sSN );
		Debug.Log( "OnDataReceived: [" + sSN + "]\n----- Begin -----\n" + cmdData.serialized + "\n----- End -----\n" );
		
		// The expected shape is data.period_reward_list, where each item has view_type and data
		// {title, msg, desc, btn, reward {coin, ticket, optional vip_point}}.
		JSON jsonData = cmdData.ToJSON("data");
		JSON[] RewardDataAry = jsonData.ToArray<JSON>("period_reward_list");
		
		// The list is created on the first reply and emptied on later ones, so earlier results do
		// not survive.
		if ( m_RewardData == null ) {
			m_RewardData = new List<RewardMsg>();
		} else {
			m_RewardData.Clear();
		}
		
		for ( int iCnt = 0; iCnt < RewardDataAry.Length; ++iCnt ) {
			JSON RewardPackage = RewardDataAry[iCnt];
			JSON RewardJSon = RewardPackage.ToJSON("data");
			RewardMsg msg = new RewardMsg();
			
			string viewType				= RewardPackage.ToString( "view_type" );
			msg.m_sTopic				= RewardJSon.ToString( "title" );
			msg.m_sContent				= RewardJSon.ToString( "msg" );
			msg.m_sReward				= RewardJSon.ToString( "desc" );
			msg.m_sOKBtnText			= RewardJSon.ToString( "btn" );
			JSON RewardContentJSON		= RewardJSon.ToJSON( "reward" );
			double dCoin				= RewardContentJSON.ToDouble( "coin" );
			double dTicket				= RewardContentJSON.ToDouble( "ticket" );


			// vip_point is optional. When it is absent it stays 0 and adds no entry, while coin
			// and ticket are always read.
			double dVipPoint			= 0;
			if ( RewardContentJSON.fields.ContainsKey("vip_point") ) {
				dVipPoint				= RewardContentJSON.ToDouble( "vip_point" );
			}

			
			// Only positive amounts become reward entries. For example, coin 500 and ticket 0 give
			// a single GET_COIN entry worth 500.
			if ( dCoin > 0 ) {
				RewardInfo infoReward	= new RewardInfo();
				infoReward.m_RewardType	= RewardType.GET_COIN;
				infoReward.m_dRewardValue	= dCoin;
				msg.m_RewardContent.Add( infoReward );
			}
			
			if ( dTicket > 0 ) {
				RewardInfo infoReward	= new RewardInfo();
				infoReward.m_RewardType	= RewardType.GET_TICKET;
				infoReward.m_dRewardValue	= dTicket;
				msg.m_RewardContent.Add( infoReward );
			}

			if ( dVipPoint > 0 ) {
				RewardInfo infoReward	= new RewardInfo();
				infoReward.m_RewardType	= RewardType.GET_VIP_POINT;
				infoReward.m_dRewardValue	= dVipPoint;
				msg.m_RewardContent.Add( infoReward );
			}
			
			// Passed by ref with the item's view_type, so the promo helper can change the message
			// before it is stored.
			NetworkForPromo.Instance.SetSpecialStyle( ref msg, viewType );
			
			m_RewardData.Add( msg );
		}
		
		// With no subscriber, the parsed list is just kept in m_RewardData.
		if ( Event_ReceivePeriodData != null ) {
			Event_ReceivePeriodData( m_RewardData );
		}
	}

	private void TestRequrest() {

		JSON data			= new JSON();
		data["title"]		= "週卡測試";
		data["msg"]			= "訊息文字";
		data["desc"]		= "額外文字";
		data["btn"]			= "確認";
		JSON rewardData		= new JSON();
		rewardData["coin"]	= 987654321;
		rewardData["ticket"]	= 199;
		data["reward"]		= rewardData;
		JSON dataArray		= new JSON();
		dataArray["view_type"]	= "PERIOD_REWARD";
		dataArray["data"]	= data;

		JSON resultData			= new JSON();
		resultData["period_reward_list"]	= new JSON[]{dataArray};
		JSON resultArray 		= new JSON();
		resultArray["data"]		= resultData;

		ReceiveGetPeriodInfoEvent( CMD.GET_PERIOD_REWARD.ToString(),ArkClient.ResultStatus.Ok, resultArray , "0000", null,null);
	}
}
