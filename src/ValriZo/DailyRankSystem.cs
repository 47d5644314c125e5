/*
 * Client side of the daily ranking. Requests for the current board, the previous board and board
 * info go out through Send, and each matching reply is passed unchanged to the onNowEvent,
 * onLastEvent or onInfoEvent listener. A settle message triggers a separate reward command whose
 * reply is handed to onSettleEvent, and it also requests info again. When uniTest is set, no
 * request is sent. Instead, generated boards, info and a reward payload are fed straight to the
 * same handlers, so the listeners run without a server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValriZo
{
    public class DailyRankSystem : BaseSystem
    {
		/// <summary>
		/// When true, every request method uses locally generated data instead of the network.
		/// </summary>
		bool uniTest = false;
		string[] testCountry = new string[] { "TW", "CA", "TR", "AL", "AS", "KH", "CM", "JP", "JO"};
		string[] testName = new string[] { "Abigail", "Alberta", "Belinda", "Bernice", "Bridget", "Cheryl", "Christine", "Cornelia", "Dana", "Daphne", "Elsa", "Evangeline", "Gemma", "Hannah", "Harriet", "Hilda"};

		public Action<JSON> onNowEvent;
		public Action<JSON> onLastEvent;
		/// <summary>
		/// Raised with the reply to the reward command sent from onSettle, not with the settle
		/// message itself.
		/// </summary>
		public Action<JSON> onSettleEvent;
		public Action<JSON> onInfoEvent;

		public DailyRankSystem(GameClient gameClient) : base(gameClient, "rank") { }

        public override void Init()
		{
			// Each handler is registered under the reply name the server uses for this system.
			Register("now", onNow);
			Register("last", onLast);
			Register("settle", onSettle);
			Register("info", onInfo);

		}

		/// <summary>
		/// Asks for the current board starting at position start with length entries, sent as the s
		/// and l fields.
		/// </summary>
		public void now(int start, int length)
		{
			Global.DebugLog("now  " + start + "   "+ length);
			JSON jsonReq = new JSON();
			jsonReq["s"] = start;
			jsonReq["l"] = length;
			if(uniTest)
			{
				onNow(getTestNowData(start, length));
			}
			else
			{
				Send("now", jsonReq);
			}
			Global.DebugLog("DailyRankSystem now:" + jsonReq.serialized);
		}
		private void onNow(JSON data)
		{
			Global.DebugLog("DailyRankSystem onNow:" + data.serialized);
			if (onNowEvent != null) onNowEvent(data);
		}


		public void last(int start, int length)
		{
			JSON jsonReq = new JSON();
			jsonReq["s"] = start;
			jsonReq["l"] = length;
			if (uniTest)
			{
				onLast(getTestNowData(start, length, false));
			}
			else
			{
				Send("last", jsonReq);
			}
			Global.DebugLog("DailyRankSystem last:" + jsonReq.serialized);
		}
		private void onLast(JSON data)
		{
			Global.DebugLog("DailyRankSystem onLast:" + data.serialized);
			if (onLastEvent != null) onLastEvent(data);
		}



		private void onSettle(JSON data)
		{
			Global.DebugLog("DailyRankSystem onSettle:" + data.serialized);

			JSON pJson = new JSON();
			pJson["lang"] = DeviceInformation.Languages(true);
			pJson["device"] = DeviceInformation.GetDevicePlatform();
			// The reward is fetched with a separate command that carries the device language and
			// platform; its reply arrives in GetRankRewardCB.
			NetworkConnt.Instance.sendCmd(CMD.GET_TIGER_SHARK_RANK_REWARD, pJson, CmdData.LEVEL.IGNORE_BUT_RETRY, GetRankRewardCB);

			// info is requested right away, without waiting for the reward reply.
			info();
		}

		private void GetRankRewardCB(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
		{
			// A failed status is only logged; the listener below still receives cmdData.
			if (status != Ark.ArkClient.ResultStatus.Ok)
			{
				Debug.LogError("GetRankRewardCB: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			}

			Global.DebugLog("GetRankRewardCB: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);

			if (onSettleEvent != null) onSettleEvent(cmdData);

		}


		public void info()
		{
			JSON jsonReq = new JSON();
			if (uniTest)
			{
				onInfo(getTestInfo());
				// In test mode, info also raises onSettleEvent with a generated reward. On the
				// network path this happens only after a settle message.
				if (onSettleEvent != null) onSettleEvent(getTestRankReward());
			}
			else
			{
				Send("info", jsonReq);
			}
			
		}


		private void onInfo(JSON data)
		{
			Global.DebugLog("DailyRankSystem onInfo:" + data.serialized);
			if (onInfoEvent != null) onInfoEvent(data);
		}



		/// <summary>
		/// Builds a board page shaped like a server reply: my_rank for the main player, total, and
		/// l leaders ranked from s + 1. total is 90 for the current board and 63 for the last one.
		/// </summary>
		JSON getTestNowData(int s, int l, bool isNow = true)
		{
			int leaderNum = 63;
			if(isNow)
			{
				leaderNum = 90;
			}

			// Random.Range with int arguments excludes the upper bound, so ci and ni are always
			// valid array indexes.
			int ci = UnityEngine.Random.Range(0, testCountry.Length);
			int ni = UnityEngine.Random.Range(0, testName.Length);
			int fbID = UnityEngine.Random.Range(1000000, 55555555);
            JSON data = new JSON();

			List<JSON> leaderList = new List<JSON>();
			JSON player = new JSON();
			player["user_id"] = GameClient.Instance.getGameSystem().getMainPlayer().id;
			player["level"] = 15;
			player["country"] = testCountry[ci];
			if(isNow)
			{
				player["rank"] = 55;
				player["score"] = 60000;
			}
			else
			{
				player["rank"] = 70;
				player["score"] = 540000;
			}
			
			player["vip_level"] = GameClient.Instance.getGameSystem().getMainPlayer().vip_lv;
			player["nickname"] = GameClient.Instance.getGameSystem().getMainPlayer().name;
			JSON reward = new JSON();
			reward["coin"] = 400000;
			player["reward"] = reward;
			JSON third_party = new JSON();
			third_party["type"] = "facebook";
			third_party["id"] = GameClient.Instance.getGameSystem().getMainPlayer().FBID;
			third_party["name"] = "self";
			player["third_party_info"] = third_party;
			data["my_rank"] = player;

			data["total"] = leaderNum;
			int i = 0;
			while (i < l)
			{
				ci = UnityEngine.Random.Range(0, testCountry.Length);
				ni = UnityEngine.Random.Range(0, testName.Length);
				fbID = UnityEngine.Random.Range(1000000, 55555555);
				JSON otherPlayer = new JSON();
				// String concatenation runs left to right, so i and s are appended as digits, not
				// added: i = 3 and s = 10 give 100000003102.
				otherPlayer["user_id"] = "10000000" + i + s + 2;
				otherPlayer["level"] = s + 1 + i;
				otherPlayer["country"] = testCountry[ci];
				otherPlayer["rank"] = s + 1 + i;
				// Scores fall by 10 per rank. On the current board (total 90) with s = 0, rank 1
				// scores 60000 + 10 * 89 = 60890 and rank 90 scores 60000.
				otherPlayer["score"] = 60000 + 10 * (leaderNum - (s + 1 + i));
				otherPlayer["vip_level"] = ci;
				otherPlayer["nickname"] = testName[ni];
				// The same reward object is assigned to my_rank and to every leader.
				reward["coin"] = 400000;
				otherPlayer["reward"] = reward;
				third_party = new JSON();
				third_party["type"] = "facebook";
				third_party["id"] = fbID.ToString();
				third_party["name"] = testName[ni];
				otherPlayer["third_party_info"] = third_party;
				leaderList.Add(otherPlayer);
				i++;
			}
			
			data["leader"] = leaderList;
            return data;
		}


		JSON getTestInfo()
		{
            JSON data = new JSON();
            data["display_num"] = 500;
			data["title"] = "Leader board 07:00";
			data["title_chs"] = "07:00 \\u6392\\u884c\\u699c";
			data["title_cht"] = "07:00 \\u6392\\u884c\\u699c";
			data["rule"] = 0;
			data["rule_arg"] = 1;
			data["rank_id"] = "rank_daily_default_single_win0700";
			data["update_time_utc"] = 1482286517;
			data["session_name"] = "2016-12-21 07:00:00";
			// The session starts two hours before now and ends 305 seconds from now, which matches
			// remaining_time.
			data["session_start_time"] = (Current() - 7200);
			data["session_end_time"] = (Current() + 305);
			data["remaining_time"] = 305;
            return data;
		}

		// test awards json
		JSON getTestRankReward()
		{
            JSON temp = new JSON();
            List<JSON> promo_info_list = new List<JSON>();
            JSON temp2 = new JSON();
			JSON data = new JSON();
			JSON res_1 = new JSON();
			List<JSON> leaderList = new List<JSON>();
			data["btn"] = "Claim Prize";
			data["title"] = "Congratulations";
			data["vip_level_up"] = false;
			data["msg"] = "[FCE9AE]12/28 [FF5DDA]Leader board 07:00 [FCE9AE]Prize for [FF5DDA]1st [FCE9AE]Place";
			res_1["coin"] = 12345;
			data["reward"] = res_1;

			int i = 0;
			// Produces three leaders. As i goes from 0 to 2, scores are 20300, 20200 and 20100,
			// and coin rewards are 4030000, 4020000 and 4010000.
			while(i< 3)
			{
				JSON player = new JSON();
				player["user_id"] = "1000000" + i;
				player["level"] = i +1;
				player["country"] = "TW";
				player["rank"] = i +1;
				player["score"] = 20000  + (3 - i) * 100;
				player["vip_level"] = 2;
				JSON res_x = new JSON();
				res_x["coin"] = 4000000 + (3 - i) * 10000;

				player["reward"] = res_x;
				player["nickname"] = "1000000" + i;
				JSON third_party = new JSON();
				third_party["type"] = "facebook";
				third_party["id"] = 552223 + i ;
				third_party["name"] = testName[i];
				player["third_party_info"] = third_party;
				leaderList.Add(player);
				i++;
			}
			
			data["leader"] = leaderList;
			data["desc"] = "12345Coins";
			temp2["data"] = data;
			temp2["view_type"] = "RANK_REWARD_TOTAL_WIN";
			promo_info_list.Add(temp2);
            temp["promo_info_list"] = promo_info_list;
			// The payload is nested as data.promo_info_list[0].data, with the leaders and the
			// reward inside the innermost data.
			JSON pan = new JSON();
			pan["data"] = temp;
			return pan;
		} 



		/// <summary>
		/// Returns whole seconds since the Unix epoch in UTC; the cast to int drops the fractional
		/// part.
		/// </summary>
		public static int Current()
		{
			DateTime epoc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			int secondsSinceEpoch = (int)(DateTime.UtcNow - epoc).TotalSeconds;
			return secondsSinceEpoch;
		}


    }


}
