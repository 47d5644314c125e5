/*
 * Builds the outgoing JSON requests for the ticket mini-games (scratch card, jack bean, monster,
 * Mario) and the ticket lobby, winner and tournament queries, and turns server replies into event
 * args for subscribers. Each send method serializes a small command table and hands it to sendCmd
 * along with the callback for that command. The parsed receive handlers follow one pattern. A
 * reply code of 0 fills the args and marks them legal, any other code marks them illegal and shows
 * an error message, and the event is then raised. Parse exceptions are caught and logged. The
 * tournament handlers write into the shared userData, and the live-info flag is cleared by
 * sendGetTourLiveInfo and set again by recevieGetTourLiveInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using MiniJSON;
using Ark;
using P31RestKit;

public partial class NetworkConnt
{
	/// <summary>
	/// 處理折價券開牌協議
	/// </summary>
	/// <param name="args">ReceiveDataArgs格式</param>
	private void receiveScratchSelectCard(ReceiveDataArgs args)
	{
		// The whole parse sits inside the try, so a missing list, a failed cast or a failed
		// conversion is only logged, and ReceiveScratchSelectCardEvent is not raised for that
		// reply.
		try
		{
			ScratchSelectCardArgs cardArgs = new ScratchSelectCardArgs();

			// Only code 0 fills the args. On any other code the args keep their defaults apart
			// from Islegal, and the event is still raised after the error message is shown.
			if (args.m_iCode == 0)
			{
				cardArgs.Islegal = true;

				var dataDic = args.m_Data;

				cardArgs.UserInfo.Level = Convert.ToInt32(dataDic["level"]);
				cardArgs.UserInfo.Exp = Convert.ToDouble(dataDic["exp"]);
				cardArgs.UserInfo.Balance = Convert.ToDouble(dataDic["balance"]);
				cardArgs.UserInfo.Ticket = Convert.ToInt32(dataDic["ticket"]);

				cardArgs.CollectBonus = dataDic["collect_bonus"] as string;
				cardArgs.CardSerialNumber = dataDic["card_serial"] as string;
				cardArgs.CardBalance = Convert.ToInt32(dataDic["card_balance"]);
				cardArgs.CardTicket = Convert.ToInt32(dataDic["card_ticket"]);
				cardArgs.TotalBet = Convert.ToInt32(dataDic["bet"]);
				// BestBalance is not in the reply and is always reset to 0 here.
				cardArgs.BestBalance = 0;

				// Grids are appended in the order the server lists them, so list position i is
				// grid i. A "grid" value that is not a list makes the as-cast yield null, and the
				// Count access then throws into the catch.
				var grids = dataDic["grid"] as IList;
				for (int i = 0; i < grids.Count; ++i)
				{
					var gridDic = grids[i] as IDictionary;
					var grid = new ScratchGrid();

					// "set" 0 means the grid is still covered, and its bonus, balance and ticket
					// stay at their defaults. Any other value (for example 1) reads all three
					// fields.
					int isscratch = Convert.ToInt32(gridDic["set"]);
					if (isscratch == 0)
					{
						grid.IsOpened = false;
					}
					else
					{
						grid.IsOpened = true;
						grid.BonusLetter = gridDic["bonus"] as string;
						grid.Balance = Convert.ToInt32(gridDic["balance"]);
						grid.Ticket = Convert.ToInt32(gridDic["ticket"]);
					}

					cardArgs.Grids.Add(grid);
				}
			}
			else
			{
				cardArgs.Islegal = false;
				// The error message is shown before the event is raised, so subscribers receive
				// the illegal args after the message appears.
				TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
			}

			if (ReceiveScratchSelectCardEvent != null)
			{
				ReceiveScratchSelectCardEvent(this, cardArgs);
			}
		}
		catch(Exception err)
		{
			Debug.LogException(err);
		}
	}    

	/// <summary>
	/// 處理折價券開牌時，每選一格就宣告的協議
	/// </summary>
	/// <param name="index">0~15的整數</param>
	public void sendScratchSelectGrid(int index)
	{
		// In offline mode the method only warns and returns, so no request goes out and no reply
		// will arrive for this index.
		if (!GameManager.m_bIsNetworkMode)
		{
			Debug.LogWarning(String.Format("[{0}] [{1}] GameManager.m_bIsNetworkMode = false", "NetworkConnt_TicketHotChilies", "sendScratchSelectGrid"));
			return;
		}

		JSON json = new JSON();
		json["index"] = index;

		// The reply for this command goes to TicketScratchSelectGridCallback.
		sendCmd(
			CMD.TICKET_SCRATCH_SELECT_GRID,
			json,
			CmdData.LEVEL.NORMAL,
			new ArkClient.ArkCallback(TicketScratchSelectGridCallback),
			0f
		);

		Debug.Log(String.Format("[{0}] [{1}] {2} {3}", "NetworkConnt_TicketHotChilies", "sendScratchSelectCard", "TICKET_SCRATCH_SELECT_GRID", index), Debug.PrintLevel.all);
	}

	/// <summary>
	/// Parses the reply to opening one scratch grid. The reply takes one of two shapes. When
	/// "card_list" is present, only that list of strings is read. Otherwise the card fields and the
	/// full grid list are read, the same way as in receiveScratchSelectCard.
	/// </summary>
	private void receiveScratchSelectGrid(ReceiveDataArgs args)
	{
		try
		{

			ScratchSelectGridArgs gridArgs = new ScratchSelectGridArgs();

			if (args.m_iCode == 0)
			{
				gridArgs.Islegal = true;

				var dataDic = args.m_Data;

				gridArgs.UserInfo.Level = Convert.ToInt32(dataDic["level"]);
				gridArgs.UserInfo.Exp = Convert.ToDouble(dataDic["exp"]);
				gridArgs.UserInfo.Balance = Convert.ToDouble(dataDic["balance"]);
				gridArgs.UserInfo.Ticket = Convert.ToInt32(dataDic["ticket"]);

				gridArgs.CollectBonus = dataDic["collect_bonus"] as string;
				// Only a mega_win value of exactly 1 sets IsSuperWin, so 2 gives false. In
				// receiveScratchCollectAward, by contrast, any positive value counts.
				gridArgs.IsSuperWin = (Convert.ToInt32(dataDic["mega_win"]) == 1) ? true : false;

				// The bonus amounts are optional. When "collect_bonus_success" is absent,
				// BonusBalance and BonusTicket keep the defaults of the args object.
				if (dataDic.Contains("collect_bonus_success"))
				{
					var collect_bonus_success_Dic = dataDic["collect_bonus_success"] as IDictionary;
					gridArgs.BonusBalance = Convert.ToInt32(collect_bonus_success_Dic["balance"]);
					gridArgs.BonusTicket = Convert.ToInt32(collect_bonus_success_Dic["ticket"]);
				}

				// Only the presence of "winners_update" matters. Its value is never read.
				if (dataDic.Contains("winners_update"))
				{
					gridArgs.UpdateHistoryInfo = true;
				}
				else
				{
					gridArgs.UpdateHistoryInfo = false;
				}

				if (dataDic.Contains("card_list"))
				{
					var winnerCardList = dataDic["card_list"] as IList;
					for (int i = 0; i < winnerCardList.Count; ++i)
					{
						// Each entry is cast with as string, so an entry that is not a string
						// (such as a number) is added to CardList as null.
						string balance = winnerCardList[i] as string;
						gridArgs.CardList.Add(balance);
					}
				}
				else
				{
					// This branch runs only when no "card_list" was sent, so the card fields and
					// Grids stay empty whenever CardList is filled.
					gridArgs.CardSerialNumber = dataDic["card_serial"] as string;
					gridArgs.CardBalance = Convert.ToInt32(dataDic["card_balance"]);
					gridArgs.CardTicket = Convert.ToInt32(dataDic["card_ticket"]);
					gridArgs.TotalBet = Convert.ToInt32(dataDic["bet"]);

					var grids = dataDic["grid"] as IList;

					for (int i = 0; i < grids.Count; ++i)
					{
						var gridDic = grids[i] as IDictionary;
						var grid = new ScratchGrid();

						int isscratch = Convert.ToInt32(gridDic["set"]);
						if (isscratch == 0)
						{
							grid.IsOpened = false;
						}
						else
						{
							grid.IsOpened = true;
							grid.BonusLetter = gridDic["bonus"] as string;
							grid.Balance = Convert.ToInt32(gridDic["balance"]);
							grid.Ticket = Convert.ToInt32(gridDic["ticket"]);
						}

						gridArgs.Grids.Add(grid);
					}
				}
			}
			else
			{
				gridArgs.Islegal = false;
				TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
			}


			if (ReceiveScratchSelectGridEvent != null)
			{
				ReceiveScratchSelectGridEvent(this, gridArgs);
			}
		}
		catch (Exception err)
		{
			Debug.LogException(err);
		}
	}

	/// <summary>
	/// 申請拿取折價券的獎賞
	/// </summary>
	public void sendScratchCollectAward()
	{
		// Passes just the command name to sendCommonCmd.
		sendCommonCmd("TICKET_SCRATCH_COLLECT");
	}

	private void receiveScratchCollectAward(ReceiveDataArgs args)
	{
		try
		{
			var awardArgs = new ScratchCollectAwardArgs();

			if (args.m_iCode == 0)
			{
				awardArgs.Islegal = true;

				var dataDic = args.m_Data;

				awardArgs.Balance = Convert.ToInt32(dataDic["balance"]);
				awardArgs.Ticket = Convert.ToInt32(dataDic["ticket"]);

				// big_win counts as true for any positive value. For example, 2 gives IsBigWin
				// true, while 0 or a negative value gives false. mega_win below follows the same
				// rule.
				Int32 iBigWin = Convert.ToInt32(dataDic["big_win"]);
				if (iBigWin > 0)
				{
					awardArgs.IsBigWin = true;
				}
				else
				{
					awardArgs.IsBigWin = false;
				}

				Int32 iMegaWin = Convert.ToInt32(dataDic["mega_win"]);
				if (iMegaWin > 0)
				{
					awardArgs.IsMegaWin = true;
				}
				else
				{
					awardArgs.IsMegaWin = false;
				}

				// The grid list is parsed exactly as in the two select handlers: a "set" of 0
				// leaves the grid closed, and any other value reads its bonus, balance and ticket.
				var grids = dataDic["grid"] as IList;
				for (int i = 0; i < grids.Count; ++i)
				{
					var gridDic = grids[i] as IDictionary;
					var grid = new ScratchGrid();

					int isscratch = Convert.ToInt32(gridDic["set"]);
					if (isscratch == 0)
					{
						grid.IsOpened = false;
					}
					else
					{
						grid.IsOpened = true;
						grid.BonusLetter = gridDic["bonus"] as string;
						grid.Balance = Convert.ToInt32(gridDic["balance"]);
						grid.Ticket = Convert.ToInt32(gridDic["ticket"]);
					}

					awardArgs.Grids.Add(grid);
				}
			}
			else
			{
				awardArgs.Islegal = false;
				TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
			}

			if (ReceiveScratchCollectAwardEvent != null)
			{
				ReceiveScratchCollectAwardEvent(this, awardArgs);
			}
		}
		catch (Exception err)
		{
			Debug.LogException(err);
		}
	}

	//--------------------TicketJackBean-----------------------------------------------------

	/// <summary>
	/// 進入ENTER_TICKET_JACK_BEAN
	/// </summary>
	/// 
	public void SendEnterTicketJackBean()
	{
		// The jack bean requests do not check GameManager.m_bIsNetworkMode. Each request carries
		// the current GameConfig.Instance.TicketGameName as "tgame_name".
		Debug.Log("region ENTER TICKET JACKBEAN", Debug.PrintLevel.all);

		Dictionary<string, string> table = new Dictionary<string, string>();
		table.Add("cmd", "ENTER_TICKET_JACK_BEAN");
		table.Add("tgame_name", GameConfig.Instance.TicketGameName);
		string send = Json.Serialize(table);
		sendCmd(CMD.ENTER_TICKET_JACK_BEAN, send, CmdData.LEVEL.NORMAL, EnterTicketJackBeanCallback, 0f);
		Debug.Log("SendEnterTicketJackBean", Debug.PrintLevel.all);
	}

	/// <summary>
	/// Because the table is object-valued, betIndex is serialized as a JSON number, not a string.
	/// </summary>
	public void SendStartTicketJackeBean(int betIndex)
	{
		//JSON 物件
		Dictionary<string, object> table = new Dictionary<string, object>();
		//JSON Dictionary Key/Value
		table.Add("cmd", "START_TICKET_JACK_BEAN");
		table.Add("bet_index", betIndex);
		table.Add("tgame_name", GameConfig.Instance.TicketGameName);
		//Serilaze：將物件序列化為字串
		string send = Json.Serialize(table);
		//Send Packet
		sendCmd(CMD.START_TICKET_JACK_BEAN, send, CmdData.LEVEL.NORMAL, StartTicketJackBeanCallback, 0f);
		Debug.Log("SendStartTicketJackeBean", Debug.PrintLevel.all);
	}

	/// <summary>
	/// NEXTLEVEL_TICKET_JACKBEAN
	/// </summary>
	/// <param name="_remote"></param>
	public void SendNextLevelTicketJackeBean(int _remote)
	{
		//JSON 物件
		Dictionary<string, object> table = new Dictionary<string, object>();
		table.Add("cmd", "NEXTLEVEL_TICKET_JACK_BEAN");
		// The caller's value is forwarded unchanged as "remote_result".
		table.Add("remote_result", _remote);
		table.Add("tgame_name", GameConfig.Instance.TicketGameName);
		string send = Json.Serialize(table);
		sendCmd(CMD.NEXTLEVEL_TICKET_JACK_BEAN, send, CmdData.LEVEL.NORMAL, NextLevelTicketJackBeanCallback, 0f);
		Debug.Log("SendNextLevelTicketJackeBean", Debug.PrintLevel.all);
	}

    /// <summary>
    /// Sends the same TAKE_TICKET_GAME_REWARD command, fields and callback as
    /// SendTakeGameRewardTicketMosterFamily. The two differ only in the dictionary's value type and
    /// the log text.
    /// </summary>
    public void SendTakeGameRewardTicketJackeBean()
    {
        Dictionary<string, string> table = new Dictionary<string, string>();
        table.Add("cmd", "TAKE_TICKET_GAME_REWARD");
		table.Add("tgame_name", GameConfig.Instance.TicketGameName);
		string send = Json.Serialize(table);
        sendCmd(CMD.TAKE_TICKET_GAME_REWARD, send, CmdData.LEVEL.NORMAL, TakeTicketGameRewardCallback, 0f);
        Debug.Log("SendTackGameRewardTicketJackeBean",Debug.PrintLevel.all);
    }

    public void SendGetTicketLobbyInfo()
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        string cmdstr = "GET_TICKET_LOBBY_INFO";
        string data = null;
        // The JSON is built by string concatenation, which works here because the command name is
        // a constant with no characters that need escaping.
        data = "{\"cmd\":\"" + cmdstr + "\"}";
        sendCmd(CMD.GET_TICKET_LOBBY_INFO, data, CmdData.LEVEL.NORMAL, GetTicketLobbyInfoCallback, 0f);
    }

    /// <summary>
    /// Forwards the raw reply without parsing it or checking the code, so subscribers must inspect
    /// m_iCode and m_Data themselves.
    /// </summary>
    private void ReceiveTicketLobbyInfo(ReceiveDataArgs args)
    {
        if (ReceiveTicketLobbyInfoEvent != null)
        {
            ReceiveTicketLobbyInfoEvent(this, args);
        }
    }

    public void SendGetTicketLobbyInfoAryFormat()
    {
        if (!GameManager.m_bIsNetworkMode)
            return;

        // Identical to SendGetTicketLobbyInfo except for the command name, the CMD value and the
        // callback.
        string cmdstr = "GET_TICKET_LOBBY_INFO2";
        string data = null;
        data = "{\"cmd\":\"" + cmdstr + "\"}";
        sendCmd(CMD.GET_TICKET_LOBBY_INFO2, data, CmdData.LEVEL.NORMAL, GetTicketLobbyInfo2Callback, 0f);
    }

    private void ReceiveTicketLobbyInfoAryFormat(ReceiveDataArgs args)
    {
        if (ReceiveTicketLobbyInfoAryFormatEvent != null)
        {
            ReceiveTicketLobbyInfoAryFormatEvent(this, args);
        }
    }

    public void SendGetTicketGameWinner(string strGameName)
    {
        if (!GameManager.m_bIsNetworkMode)
            return;
                    
        string cmdstr = "GET_TICKET_GAME_WINNER";
        string data = null;
        // A null game name is sent as an empty string, so the "tgame_name" key is always present.
        data = Json.Serialize(new Dictionary<string, object>() { { "cmd", cmdstr }, { "tgame_name", strGameName ?? "" } });
        sendCmd(CMD.GET_TICKET_GAME_WINNER, data, CmdData.LEVEL.NORMAL, GetTicketGameWinnerCallback, 0f);
    }

    private void ReceiveTicketGameWinner(ReceiveDataArgs args)
    {
        if (ReceiveTicketGameWinnerEvent != null)
        {
            ReceiveTicketGameWinnerEvent(this, args);
        }
    }

    //--------------------TicketMonster------------------------------------------------------

    /// <summary>
    /// 進入ENTER_TICKET_VAMPIRE
    /// </summary>
    public void SendEnterTicketMoster()
	{
		if (!GameManager.m_bIsNetworkMode)
			return;

		// Unlike the jack bean requests, the monster requests send no "tgame_name" field.
		Dictionary<string, String> table = new Dictionary<string, String>();
		table.Add("cmd", "ENTER_TICKET_VAMPIRE");
		string send = Json.Serialize(table);		
		sendCmd(CMD.ENTER_TICKET_VAMPIRE, send, CmdData.LEVEL.NORMAL, EnterTicketVampireCallback, 0f);
		Debug.Log("SendEnterTicketMoster",Debug.PrintLevel.all);
	}

	/// <summary>
	/// START_TICKET_VAMPIRE
	/// </summary>
	public void SendStartTicketMoster()
	{
		if (!GameManager.m_bIsNetworkMode)
			return;

		//JSON 物件
		Dictionary<string, object> table = new Dictionary<string, object>();
		//JSON 子物件
		Dictionary<string, object> dicBetData = new Dictionary<string, object>();
		//JSON Dictionary Key/Value
		table.Add("cmd", "START_TICKET_VAMPIRE");
		// The bet is fixed at type "ticket" with value 10. The method takes no bet parameter.
		dicBetData.Add("bet_type", "ticket");
		dicBetData.Add("bet_value", 10);
		table.Add("bet_data", dicBetData);
		//Serilaze：將物件序列化為字串
		string send = Json.Serialize(table);
		//Send Packet
		sendCmd(CMD.START_TICKET_VAMPIRE, send, CmdData.LEVEL.NORMAL, StartTicketVampireCallback, 0f);

          Debug.Log("SendStartTicketMoster",Debug.PrintLevel.all);
    }

	/// <summary>
	/// NEXTLEVEL_TICKET_VAMPIRE
	/// </summary>
	/// <param name="nIndex"></param>
	public void SendNextLevelTicketMoster(int nIndex)
	{
		if (!GameManager.m_bIsNetworkMode)
			return;

		Dictionary<string, string> table = new Dictionary<string, string>();
		table.Add("cmd", "NEXTLEVEL_TICKET_VAMPIRE");
		// The pick is sent as a string, so nIndex 3 goes out as "3", whereas the jack bean
		// requests send numbers.
		table.Add("pick", nIndex.ToString());
		string send = Json.Serialize(table);
		sendCmd(CMD.NEXTLEVEL_TICKET_VAMPIRE, send, CmdData.LEVEL.NORMAL, NextLevelVampireCallback, 0f);

		Debug.Log("TSendNextLevelTicketMoster", Debug.PrintLevel.all);
	}

    public void SendTakeGameRewardTicketMosterFamily()
    {
        Dictionary<string, object> table = new Dictionary<string, object>();
        table.Add("cmd", "TAKE_TICKET_GAME_REWARD");
        table.Add("tgame_name", GameConfig.Instance.TicketGameName);
        string send = Json.Serialize(table);
        sendCmd(CMD.TAKE_TICKET_GAME_REWARD, send, CmdData.LEVEL.NORMAL, TakeTicketGameRewardCallback, 0f);
        Debug.Log("SendTackGameRewardTicketMosterFamily", Debug.PrintLevel.all);
    }

    //----------------TicketWonderland-------------------------------------------------

    /// <summary>
    /// 開始小瑪莉遊戲
    /// </summary>
    public void sendStartMarioGame()
	{
		if (!GameManager.m_bIsNetworkMode)
		{
			Debug.LogWarning("[NetworkConnt_TicketWonderland] [sendStartMarioGame]    GameManager.m_bIsNetworkMode = false");
			return;
		}

		// This sends ENTER_TICKET_MARIO, and the reply is routed through EnterTicketMarioCallback.
		Dictionary<string, String> dataTable = new Dictionary<string, String>();
		dataTable.Add("cmd", "ENTER_TICKET_MARIO");
		string send = Json.Serialize(dataTable);

		sendCmd(
			   CMD.ENTER_TICKET_MARIO,
			   send,
			   CmdData.LEVEL.NORMAL,
			   EnterTicketMarioCallback,
			   0f
			   );
	}

	/// <summary>
	/// 接收 進入小瑪莉遊戲的協議
	/// </summary>
	/// <param name="args"></param>
	private void receiveStartMarioGame(ReceiveDataArgs args)
	{
        // With no subscriber, nothing is parsed, and an error code is not shown to the player
        // either.
        if (ReceiveStartMarioGameEvent != null)
		{
			try
			{
				var marioArgs = new MarioStartGameArgs();

				if (args.m_iCode == 0)
				{
					marioArgs.Islegal = true;

					var dataDic = args.m_Data;

					marioArgs.Bet = Convert.ToDouble(dataDic["bet"]);

					// Each "bet_info" entry is converted to a double and kept in the server's
					// order.
					var betInfoList = dataDic["bet_info"] as IList;
					for (int i = 0; i < betInfoList.Count; ++i)
					{
						var odds = Convert.ToDouble(betInfoList[i]);
						marioArgs.BetInfo.Add(odds);
					}

					// Each "award" entry is a three-item list of coin, free spin and ticket
					// values. These are split into three parallel lists, so index i in each list
					// describes the same award slot.
					var oddsList = dataDic["award"] as IList;

					for (int i = 0; i < oddsList.Count; ++i)
					{
						var odds = oddsList[i] as IList;

						marioArgs.OddsCoinList.Add(Convert.ToInt32(odds[0]));
						marioArgs.OddsFreeSpinList.Add(Convert.ToInt32(odds[1]));
						marioArgs.OddsTicketList.Add(Convert.ToInt32(odds[2]));
					}

					// The "chance" value read here has the same key as the chance argument that
					// sendSpinMarioGame sends.
					marioArgs.ChanceVer = Convert.ToInt32(dataDic["chance"]);

                    // History is optional. When it is absent, HistoryList stays empty.
                    if (dataDic.Contains("history"))
					{
						var historyList = dataDic["history"] as IList;
						for (int i = 0; i < historyList.Count; ++i)
						{
							var data = historyList[i] as IDictionary;

							var historyData = new HistroyData();
							historyData.UserID = data["user_id"] as string;
							historyData.FBID = data["fb_id"] as string;
							historyData.NickName = data["nickname"] as string;

							// Each history award list is read by position: index 0 is the coin
							// value, 1 is the free spin value and 2 is the ticket value.
							var award = data["award"] as IList;

							historyData.Award.Add(NetworkConnt.AwardTypes.Coin, Convert.ToInt32(award[0]));
							historyData.Award.Add(NetworkConnt.AwardTypes.FreeSpin, Convert.ToInt32(award[1]));
							historyData.Award.Add(NetworkConnt.AwardTypes.Ticket, Convert.ToInt32(award[2]));

							marioArgs.HistoryList.Add(historyData);
						}
					}

                    //----小瑪莉恢復機制----------

                    if (dataDic.Contains("game_state"))
                    {
                        // In the recover state, WinValue takes the coin amount when it is positive
                        // and the ticket amount otherwise, and the free spin entry is ignored. For
                        // example, [0, 5, 30] gives 30 and [120, 0, 30] gives 120.
                        if (Convert.ToString(dataDic["game_state"]) == "recover")
                        {
                            marioArgs.IsRecover = true;

                            IList dataList = (IList)dataDic["win_amount"];

                            Double winAmountOfCoin = Convert.ToDouble(dataList[0]);
                            Int32 winAmountOfTiket = Convert.ToInt32(dataList[2]);

                            marioArgs.WinValue = (winAmountOfCoin > 0) ? winAmountOfCoin : winAmountOfTiket;

                            marioArgs.AwardIndex =  Convert.ToInt32(dataDic["award_index"]);
                        }

                        // "game_state" is compared against both strings, so at most one of
                        // IsRecover and IsDoubleUp is set by a given reply.
                        if (Convert.ToString(dataDic["game_state"]) == "double_up")
                        {
                            marioArgs.IsDoubleUp = true;
                        }
                    }

                    
                }
				else
				{
					marioArgs.Islegal = false;
					TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
				}

                ReceiveStartMarioGameEvent(this, marioArgs);
			}
			catch (Exception err)
			{
				Debug.LogException(err);
			}
		}
	}

	/// <summary>
	/// 傳送摇小瑪莉的協議
	/// </summary>
	/// <param name="bet">押注</param>
	public void sendSpinMarioGame(int bet, int chanceVer, int assignHitIndex)
	{
		// The three parameters are sent as "bet", "chance" and "dev_mode" respectively, and all
		// three are JSON numbers.
		if (!GameManager.m_bIsNetworkMode)
		{
			Debug.LogWarning("[NetworkConnt_TicketWonderland] [sendSpinMarioGame]    GameManager.m_bIsNetworkMode = false");
			return;
		}

		Dictionary<object, object> json = new Dictionary<object, object>();
		json.Add("cmd", "SPIN_TICKET_MARIO");
		json.Add("bet", bet);
		json.Add("chance", chanceVer);
		json.Add("dev_mode", assignHitIndex);
		string send = Json.Serialize(json);

		sendCmd(
			   CMD.SPIN_TICKET_MARIO,
			   send,
			   CmdData.LEVEL.NORMAL,
			   SpinTicketMarioCallback,
			   0f
			   );
	}

	/// <summary>
	/// 處理搖小瑪莉的協議
	/// </summary>
	/// <param name="args"></param>
	private void receiveSpinMarioGame(ReceiveDataArgs args)
	{
        if (ReceiveSpinMarioGameEvent != null)
		{
			try
			{
				var marioArgs = new MarioSpinArgs();

				if (args.m_iCode == 0)
				{
					marioArgs.IsLegal = true;
					var dataDic = args.m_Data;

					// Here the user fields sit inside a nested "user_info" object, unlike the
					// scratch replies, which carry them at the top level.
					var userInfo = dataDic["user_info"] as IDictionary;
					marioArgs.UserInfo.Level = Convert.ToInt32(userInfo["level"]);
					marioArgs.UserInfo.Exp = Convert.ToDouble(userInfo["exp"]);
					marioArgs.UserInfo.Balance = Convert.ToDouble(userInfo["balance"]);
					marioArgs.UserInfo.Ticket = Convert.ToInt32(userInfo["ticket"]);

					// "award_index" becomes HitIndex. The "win_amount" list is read by position as
					// coin, free spin and ticket.
					marioArgs.HitIndex = Convert.ToInt32(dataDic["award_index"]);
					var winAmount = dataDic["win_amount"] as IList;
					marioArgs.HitAwardCoin = Convert.ToInt32(winAmount[0]);
					marioArgs.HitAwardFreeSpin = Convert.ToInt32(winAmount[1]);
					marioArgs.HitAwardTicket = Convert.ToInt32(winAmount[2]);

					// History is parsed the same way as in receiveStartMarioGame and is likewise
					// optional.
					if (dataDic.Contains("history"))
					{
						var historyList = dataDic["history"] as IList;
						for (int i = 0; i < historyList.Count; ++i)
						{
							var data = historyList[i] as IDictionary;

							var historyData = new HistroyData();
							historyData.UserID = data["user_id"] as string;
							historyData.FBID = data["fb_id"] as string;
							historyData.NickName = data["nickname"] as string;

							var award = data["award"] as IList;

							historyData.Award.Add(NetworkConnt.AwardTypes.Coin, Convert.ToInt32(award[0]));
							historyData.Award.Add(NetworkConnt.AwardTypes.FreeSpin, Convert.ToInt32(award[1]));
							historyData.Award.Add(NetworkConnt.AwardTypes.Ticket, Convert.ToInt32(award[2]));

							marioArgs.HistoryList.Add(historyData);
						}
					}
				}
				else
				{
					marioArgs.IsLegal = false;
					TicketGameManager.Instance.ShowMsgByErrorCode(args.m_iCode);
				}

				ReceiveSpinMarioGameEvent(this, marioArgs);
			}
			catch (Exception err)
			{
				Debug.LogException(err);
			}
		}
	}


	/// <summary>
	/// Polling accessors for the reply flags. In this file only the live-info flag is written,
	/// cleared by sendGetTourLiveInfo and set by recevieGetTourLiveInfo.
	/// </summary>
	public bool getIsTournamentTapReceived()
	{
		return m_bIsTournamentTapReceived;
	}

	public bool getIsTourLiveInfoReceived()
    {
		return m_bIsGetTourLiveInfoReceived;
	}

	public bool getIsTourRewardReceived()
	{
		return m_bIsGetTourRewardReceived;
	}	

	/// <summary>
	/// 收到ENTER_TOURNAMENT_NEXTLEVEL的訊息後
	/// </summary>
	/// <param name="dataDic">收到的訊息的Dictionary</param>
	private void recevieTourEnterNextLevel(IDictionary dataDic)
	{
		// A negative bonus_id skips the bonus hand-off and the userData update entirely.
		int iBonusPotocolID = Convert.ToInt32(dataDic["bonus_id"]);

		Debug.Log("iBonusPotocolID: " + iBonusPotocolID, Debug.PrintLevel.all);

		// This cast is outside any try, so a "bonus_map" that is not a list throws to the caller.
		Dictionary<int, object> bonusMap = makeBonusMap((IList)dataDic["bonus_map"]);
	
		if (bonusMap != null && iBonusPotocolID >= 0)
		{
			Debug.Log("MachineNO:" + gameData.m_nGameMachineNo, Debug.PrintLevel.all);
			Debug.Log("NetworkConntForBonus.setRecevie:(" + iBonusPotocolID + ", bonusMap)", Debug.PrintLevel.all);
			NetworkConntForBonus.setRecevie(iBonusPotocolID, bonusMap);

			// A null "user_info" leaves userData untouched, while the bonus map has still been
			// passed to NetworkConntForBonus.
			if( dataDic["user_info"] != null ) 
			{
				IDictionary userInfoDic = (IDictionary)dataDic["user_info"];
				// The level goes through Convert.ToInt16, so a value outside the Int16 range
				// throws an OverflowException.
				userData.m_iLvNum = Convert.ToInt16(userInfoDic["level"]);       //等級
				userData.m_dExpNum = Convert.ToDouble(userInfoDic["exp"]);        //經驗
				userData.m_dMoneyNum = Convert.ToDouble(userInfoDic["balance"]);        //現金

				// The tournament balance and score are only overwritten when present, so a null
				// value keeps the previous userData value.
				if(userInfoDic["tournament_balance"] != null )
				 userData.m_dTournamentCredit =  Convert.ToDouble(userInfoDic["tournament_balance"]);        //比賽貨幣

				if(  userInfoDic["tournament_score"] != null )
				 userData.m_dTournamentScore = Convert.ToDouble(userInfoDic["tournament_score"]);       //比賽積分

				// VIP data is read only when the "vip" key exists, and both of its fields are then
				// required.
				if (userInfoDic.Contains("vip"))
				{
					IDictionary vipDic = (IDictionary)userInfoDic["vip"];
					userData.m_iVIPType = Convert.ToInt32(vipDic["vip_type"]);       //VIP Lv
					userData.m_iVIPPointNum = Convert.ToInt32(vipDic["vip_point"]);     //VIP 積分			
				}
			}		
			Debug.Log("NetworkConntForBonus.setRecevie:(" + iBonusPotocolID + ", bonusMap) - End", Debug.PrintLevel.all);
		}
	}	

	/// <summary>
	/// 收到ENTER_TOURNAMENT_JACK_BEAN_NEXTLEVEL的訊息後
	/// </summary>
	/// <param name="dataDic">收到的訊息的Dictionary</param>
	private void recevieTourFeverNextLevel(IDictionary dataDic)
	{
		// The event is raised before userData is updated, so subscribers that read userData during
		// the event still see the old values.
		if (null != ReceiveFeverNextLevelDataEvent && null != dataDic)
		{
			ReceiveFeverNextLevelArgs args = new ReceiveFeverNextLevelArgs();
			args.m_FeverData = dataDic;
			ReceiveFeverNextLevelDataEvent(this, args);

			if (dataDic["user_info"] != null)
			{
				IDictionary userInfoDic = (IDictionary)dataDic["user_info"];
				userData.m_iLvNum = Convert.ToInt16(userInfoDic["level"]);       //等級
				userData.m_dExpNum = Convert.ToDouble(userInfoDic["exp"]);        //經驗
				userData.m_dMoneyNum = Convert.ToDouble(userInfoDic["balance"]);        //現金

				if (userInfoDic["tournament_balance"] != null)
					userData.m_dTournamentCredit = Convert.ToDouble(userInfoDic["tournament_balance"]);        //比賽貨幣

				if (userInfoDic["tournament_score"] != null)
					userData.m_dTournamentScore = Convert.ToDouble(userInfoDic["tournament_score"]);       //比賽積分

				if (userInfoDic.Contains("vip"))
				{
					IDictionary vipDic = (IDictionary)userInfoDic["vip"];
					userData.m_iVIPType = Convert.ToInt32(vipDic["vip_type"]);        //VIP Lv
					userData.m_iVIPPointNum = Convert.ToInt32(vipDic["vip_point"]);       //VIP 積分			
				}
                // The loading display is cancelled only when "user_info" is present.
                NetworkForDisconnect.cancelLoading();
			}
        }
        else
		{
            // Each failed condition is logged on its own, so both lines appear when both the
            // subscriber and the data are missing.
            if (null == ReceiveFeverNextLevelDataEvent) Debug.LogError("ReceiveFeverNextLevelDataEvent is not setting");
            if (null == dataDic) Debug.LogError("ReceiveFeverNextLevelDataEvent data is null");
		}
	}

	/// <summary>
	/// 接收排行榜資訊
	/// </summary>
	/// <param name="dataDic">接收排行榜資訊</param>
	/// <param name="iCode">錯誤碼</param>
	public void ReceiveTourHistoryInfo(IDictionary dataDic, int iCode)
	{
		// The reply is wrapped without parsing, and the code travels with it, so subscribers
		// decide how to handle errors.
		ReceiveDataArgs args = new ReceiveDataArgs();
		args.m_Data = dataDic;
		args.m_iCode = iCode;

		if (null != ReceiveTournamentHistoryEvent)
		{
			ReceiveTournamentHistoryEvent(this, args);
		}
	}

	/// <summary>
	/// 接收單人排行榜資訊
	/// </summary>
	/// <param name="dataDic">接收單人排行榜資訊</param>
	public void ReceiveTourSingleHistoryInfo(IDictionary dataDic)
	{
		// No code is passed in, so m_iCode keeps the default value of ReceiveDataArgs.
		ReceiveDataArgs args = new ReceiveDataArgs();
		args.m_Data = dataDic;

		if (null != ReceiveTournamentSingleHistoryEvent)
		{
			ReceiveTournamentSingleHistoryEvent(this, args);
		}
	}

	/// <summary>
	/// 接收票卷賽排行榜資訊
	/// </summary>
	/// <param name="dataDic">接收票卷賽排行榜資訊</param>
	/// <param name="iCode">錯誤碼</param>
	public void ReceiveTourTicketHistoryInfo(IDictionary dataDic, int iCode)
	{
		ReceiveDataArgs args = new ReceiveDataArgs();
		args.m_Data = dataDic;
		args.m_iCode = iCode;

		if (null != ReceiveTournamentTicketRankHistoryEvent)
		{
			ReceiveTournamentTicketRankHistoryEvent(this, args);
		}
	}
	
	public void sendGetTourLiveInfo(string sTourID, int iTicketSerialID, int iTopRankNum, int iFrontRankNum, int iBackRankNum)
	{
		// The flag is cleared before sending, so getIsTourLiveInfoReceived returns false until
		// recevieGetTourLiveInfo has handled the reply.
		m_bIsGetTourLiveInfoReceived = false;

		string strCmd = "TOURNAMENT_GET_LIVE_INFO";
		string strParams = null;

		// The three rank counts are sent as numbers under separate keys, alongside the tournament
		// and ticket serial IDs.
		strParams = Json.Serialize(new Dictionary<string, object>() 
								{	{"cmd", strCmd}, 
									{"tournament_id", sTourID},
									{"ticket_serial_id", iTicketSerialID},
									{"top_ranking_number", iTopRankNum},
									{"front_neighbor_number", iFrontRankNum},
									{"back_neighbor_number", iBackRankNum}
								}
								);
		sendCmd(	 CMD.TOURNAMENT_GET_LIVE_INFO,
					 strParams, 
					 CmdData.LEVEL.NORMAL,
					 TourGetLiveInfoCallback,
					 0f
				);
	}	

	/// <summary>
	/// 收到取得比賽時間排行資訊數據
	/// </summary>
	/// <param name="codeArgs">錯誤碼資訊</param>
	/// <param name="dataDic">取得比賽時間排行資訊</param>
	private void recevieGetTourLiveInfo(ReceiveCodeArgs codeArgs, IDictionary dataDic)
	{
		Debug.Log("recevieGetTourLiveInfo", Debug.PrintLevel.all);

		// One args instance is shared by the time, top-rank and neighbor-rank events in that
		// order, so a subscriber that changes it or its m_Data affects the later ones.
		ReceiveDataArgs args = new ReceiveDataArgs();
		
		args.m_iCode = codeArgs.m_iCode;
		args.m_sDescribe = codeArgs.m_sDescribe;

		args.m_Data = dataDic;

		if (null != ReceiveTourTimeDataEvent)
		{
			ReceiveTourTimeDataEvent(this, args);
		}

		if (null != ReceiveTourRankDataTopEvent)
		{
			ReceiveTourRankDataTopEvent(this, args);
		}

		if (null != ReceiveTourRankDataNeighborEvent)
		{
			ReceiveTourRankDataNeighborEvent(this, args);
		}

		// The flag is set after all three events, whatever the code was and even when no one
		// subscribed.
		m_bIsGetTourLiveInfoReceived = true;
	}
}
