/*
 * Drives a tournament room list. Init stores room records by ID, shows the slots or table tag, and
 * fills one display item per room slot. Clicks raised through BattleTourRoomItem's static events
 * look the room up by ID and open either the ticket payment window or the prize info window
 * through BattleTourWindowHandler. The static subscriptions are added in Start and removed in
 * OnDestroy, so every instance that has run Start receives every room click.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BattleTournament
{
	/// <summary>
	/// Both fields default to -1 until filled.
	/// </summary>
	public class ExtendTicket
	{
		public int m_iPKTicket = -1;
		public int m_iBeginRound = -1;
		
	}

	/// <summary>
	/// One room's settings, stored in the controller under m_sRoomID. OpenTicketPayWindow reads
	/// only the first m_ExtendTicket entry.
	/// </summary>
	public class RoomData
	{
		public string m_sRoomID = string.Empty;
		public string m_sRoomName = string.Empty;
		public int m_iNeedTicket = -1;
		public double m_dPrizePool = -1;
		public MatchRoomType m_matchRoomType;
		public double[] m_dPrizeAry;
		public ExtendTicket[] m_ExtendTicket;
	}

	public class BattleTourRoomsCtrl : MonoBehaviour
	{
		public GameObject[] m_RoomItemObj;
		public GameObject m_SlotsTagObj;
		public GameObject m_FishingTagObj;
		public BattleType m_BattleType;
		private enum Sound
		{
			BUTTON_CLICK = 3
		};
		/// <summary>
		/// Maps room ID to its record and is filled by Init. Dictionary.Add throws on a repeated
		/// ID, including when Init is called twice with the same rooms.
		/// </summary>
		private Dictionary<string, RoomData> m_RoomItemData = new Dictionary<string, RoomData> ();
		public void Start()
		{
			RegisterDelegateEvent ();
		}
		public void OnDestroy()
		{
			UnRegisterStaticDelegateEvent ();
		}

		private void RegisterDelegateEvent()
		{
			BattleTourRoomItem.OnClickJoinRoomBtnEvent += ClickJoinRoomBtn;
			BattleTourRoomItem.OnClickPrizeInfoBtnEvent += ClickPrizeInfo;
		}

		private void UnRegisterStaticDelegateEvent()
		{
			BattleTourRoomItem.OnClickJoinRoomBtnEvent -= ClickJoinRoomBtn;
			BattleTourRoomItem.OnClickPrizeInfoBtnEvent -= ClickPrizeInfo;
		}
		public void Init(BattleType _battleType, RoomData[] _roomData)
		{
			if (null == _roomData)
			{
				Debug.LogError ("[BattleTourRoomsCtrl] Init Error :  _roomData is null");
				return;
			}
			SwitchRoomTag (_battleType);
			for (int i = 0; i < _roomData.Length; i++) 
			{
				m_RoomItemData.Add (_roomData [i].m_sRoomID, _roomData [i]);
				// Rooms beyond the number of m_RoomItemObj are still registered for lookup but get
				// no display. Surplus display objects are left untouched.
				if (i < m_RoomItemObj.Length) 
				{
					BattleTourRoomItem _btrItem = m_RoomItemObj[i].GetComponent<BattleTourRoomItem>();
					_btrItem.InitRoomDisplay(_roomData[i]);
				}
			}
		}
		public void ClickJoinRoomBtn(string _sRoomID)
		{
			PlayButtonClickSound ();

			// The payment window opens only if the lobby version check passes; the click sound
			// plays either way.
			bool IsEnableJoin = CheckEnableJoin ();
			if (IsEnableJoin)
				OpenTicketPayWindow (_sRoomID);

		}
		/// <summary>
		/// 未來會有大廳版號檢查
		/// </summary>
		/// <returns><c>true</c>, if enable join was checked, <c>false</c> otherwise.</returns>
		private bool CheckEnableJoin()
		{
			// Returns false when the lobby singleton is missing or its version check fails.
			if (null != BattleTourLobby.Instance && BattleTourLobby.Instance.IsAppVersionVerify ())
				return true;
			else
				return false;

		}
		private void OpenTicketPayWindow(string _targetRoomID)
		{
			// The lookup returns null for an unknown ID, and the reads below assume Init
			// registered this ID and filled at least one m_ExtendTicket entry.
			RoomData _roomData = FindRoomItemObjByID (_targetRoomID);
			JSON json = new JSON ();
			json ["start_round_one_need_tickets"] = _roomData.m_iNeedTicket;
			json ["player_current_tickets_count"] = PlayerData.Instance.m_iPKTicket;
			json ["room_id"] = _targetRoomID;
			json ["extend_round"] = _roomData.m_ExtendTicket[0].m_iBeginRound;
			json ["extend_round_ticket"] = _roomData.m_ExtendTicket[0].m_iPKTicket;

			// Uses the type stored by SwitchRoomTag during Init, not anything on the room record.
			json ["room_type"] = m_BattleType.ToString();
			BattleTourWindowHandler.Instance.OpenMsg ("TicketPay", json, null);
		}
		public void ClickPrizeInfo(string _targetRoomID)
		{
			PlayButtonClickSound ();
			// Like the join path, this needs a room ID registered by Init, because a null record
			// cannot be read.
			RoomData _roomData = FindRoomItemObjByID (_targetRoomID);
			JSON json = new JSON ();
			json ["prize_ary"] = _roomData.m_dPrizeAry;
			BattleTourWindowHandler.Instance.OpenMsg ("PrizeInfo", json, null);
		}

		private void PlayButtonClickSound()
		{
			BattleTourCtrl.Instance.PlaySound (BattleTourDefine.SOUND.BUTTON_CLICK, false);
		}

		public RoomData FindRoomItemObjByID(string _sRoomID)
		{
			RoomData _roomData;
			if (m_RoomItemData.TryGetValue (_sRoomID, out _roomData)) {
				return _roomData;
			}
			Debug.LogError ("[BattleTourRoomCtrl] Can not find the specified room id.");
			return null;
		}
		/// <summary>
		/// m_BattleType is always updated, but BattleType values other than SLOTS and TABLE leave
		/// both tag objects as they were.
		/// </summary>
		private void SwitchRoomTag(BattleType _battleType)
		{
			m_BattleType = _battleType;
			if (_battleType == BattleType.SLOTS) 
			{
				m_SlotsTagObj.SetActive(true);
				m_FishingTagObj.SetActive(false);
			}
			else if (_battleType == BattleType.TABLE)
			{
				m_SlotsTagObj.SetActive(false);
				m_FishingTagObj.SetActive (true);
			}
		}
	}
}
