/*
 * Requests jackpot info and history from the server and turns the JSON replies for info, history
 * and wins into plain values and JackpotInfo objects passed to C# events. Update polls the info
 * again every m_fUpdateTime seconds, so listeners such as JackpotManager get regular updates.
 * JackpotInfo reads the award and passes the user block to its base class.
 */
using sem;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using OceanTreasure;

namespace ValriZo {
	public class JackpotSystem : BaseSystem {
		public Text m_JackpotUI;
		public float m_fPassTime;
		public float m_fUpdateTime = 10;
		public Action<int, int, int> Event_GetJackpot;
		public Action<int, int, int, JackpotInfo> Event_WinJackpot;
		public Action<JackpotInfo[]> Event_GetJackpotWinners;
		public JackpotSystem(GameClient gameClient) : base(gameClient, "jackpot") {
		}
		public override void Init() {
			// Ties each server message name to its handler.
			Register ("win_jackpot", onWinJackpot);
			Register("get_jackpot_info", onGetJackpotInfo);
			Register("get_jackpot_history", onGetJackpotHistory);
		}
		//發送接受傑克龐數值事件
		public void getJackpotInfo() {
			Send ("get_jackpot_info", null);
		}
		//獲得傑克龐數值
		public void onGetJackpotInfo(JSON data) {
			Global.DebugLog("[JackpotSystem] onGetJackpotInfo:" + data.serialized);
			// The three values are handed on in this order: amount, bet threshold, VIP level.
			int jackpotAmount = data.ToInt("jp");
			int betGate = data.ToInt("bet_gate");
			int vipLv = data.ToInt("vip_level");
			if (Event_GetJackpot != null) {
				Event_GetJackpot(jackpotAmount, betGate, vipLv);
			}
		}
		//發送接受傑克龐中獎名單請求
		public void getJackpotHistory(){
			Send ("get_jackpot_history", null);
		}
		//獲得傑克龐獲獎名單
		public void onGetJackpotHistory(JSON data) {
			Global.DebugLog("[JackpotSystem] onGetJackpotHistory = " + data.serialized);
			List<JackpotInfo> infoList = new List<JackpotInfo>();
			JSON[] record = data.ToArray<JSON>("history");
			for (int i = 0, count = record.Length; i < count; ++i) {
				JSON _data = record[i];
				JackpotInfo info = new JackpotInfo();
				info.Set(_data);
				infoList.Add(info);
			}
			if (Event_GetJackpotWinners != null) {
				// An empty history still raises the event with an empty array.
				Event_GetJackpotWinners(infoList.ToArray());
			}
			infoList.Clear();
		}
		//接收到中獎事件
		public void onWinJackpot(JSON _Data) {
			Global.DebugLog("[JackpotSystem] onWinJackpot:" + _Data.serialized);
			int Win = _Data.ToInt("win");
			int jackpot = _Data.ToInt("jp");
			int seat = _Data.ToInt("seat");
			JSON winInfoData = _Data.ToJSON("win_info");
			JackpotInfo _Info = new JackpotInfo();
			_Info.Set(winInfoData);
			if (Event_WinJackpot != null) {
				Event_WinJackpot(seat, Win, jackpot, _Info);
			}
		}
		//時間更新傑克龐數值
		public override void Update(){
			m_fPassTime += Time.deltaTime;
			// Subtracting instead of zeroing keeps the remainder; at 10.02 s with a 10 s interval
			// the timer restarts at 0.02.
			if(m_fPassTime > m_fUpdateTime){
				m_fPassTime -= m_fUpdateTime;
				getJackpotInfo ();
			}
        }
	}
	public class JackpotInfo:ServerUserInfo{
		public double Award;
		public override void Set(JSON Data) {
			Award = Data.ToDouble("get_reward");
			JSON uData = Data.ToJSON("user_info");
			SetUserData(uData);
		}
	}
}
