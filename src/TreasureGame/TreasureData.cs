/*
 * Parses server JSON into the treasure game's data. TopData holds a level and status for the top
 * bar, and TreasureData a chest with its level, standard win and PrizeData list. PrizeInfo wraps
 * one prize with open and selected flags, and BoxSpritesData holds sprite name patterns editable
 * in the inspector.
 */
using System;

using UnityEngine;

namespace TreasureGame
{
	public class TopData {
		public int			Level;
		public EGameStatus	Status;

		public TopData(JSON Data) {
			this.Level	= Data.ToInt("lv");
			this.Status	= (EGameStatus) Data.ToInt("status");
		}

		public TopData(int lv, int st) {
			Level		= lv;
			Status		= (EGameStatus) st;
		}

		/// <summary>
		/// True for any status except NONE.
		/// </summary>
		public bool IsOpen {
			get {
				bool _IsOpen = Status != EGameStatus.NONE;
				return _IsOpen;
			}
		}
	}
	public class TreasureData {
		public int			Level;
		public PrizeData[]	Prizes;
		public double		StandardWin;

		public TreasureData(JSON Data) {
			Level		= Data.ToInt("box_lv");
			StandardWin	= Data.ToDouble("total_win");

			JSON[] _Award	= Data.ToArray<JSON>("award");
			Prizes		= new PrizeData[_Award.Length];
			for (int i=0; i< Prizes.Length; i++) {
				Prizes[i]	= new PrizeData(_Award[i]);
			}
		}
		public TreasureData() {}
	}
	public class PrizeData {
		public EPrize		Type;
		public double		Balance;
		public EPrizeRank	Rank;
		
		/// <summary>
		/// A coin field makes a coin prize, else a ticket field makes a ticket prize. With neither,
		/// Type and Balance keep their defaults while Rank still reads bg.
		/// </summary>
		public PrizeData(JSON Data) {
			if (Data.fields.ContainsKey("coin")) {
				Type		= EPrize.Coin;
				Balance		= Data.ToDouble("coin");
			}
			else if (Data.fields.ContainsKey("ticket")) {
				Type		= EPrize.Ticket;
				Balance		= Data.ToDouble("ticket");
			}
			Rank			= (EPrizeRank) Data.ToInt("bg");
		}
		public PrizeData() {}
	}
	public class PrizeInfo {
		private PrizeData	m_Prize;

		public bool			IsOpen			= true;
		public bool			IsSelected;

		/// <summary>
		/// A state of 0 or less gives closed and unselected, 1 gives open and selected, and 2 or
		/// more gives open only. An empty object leaves the prize null and IsOpen true.
		/// </summary>
		public PrizeInfo(JSON Data) {
			if (Data.fields.Count > 0) {
				int _Status		= Data.ToInt("state");
				IsOpen			= _Status >= 1;
				IsSelected		= _Status == 1;

				m_Prize			= new PrizeData(Data.ToJSON("item"));
			}
		}
		public PrizeInfo(PrizeData Data, bool Open, bool Selected) {
			m_Prize				= Data;
			IsOpen				= Open;
			IsSelected			= Selected;
		}

		/// <summary>
		/// Each accessor falls back to the enum default or 0 when no PrizeData exists.
		/// </summary>
		public EPrize Type {
			get { return m_Prize != null ? m_Prize.Type : default(EPrize); }
		}
		public double Balance {
			get {return m_Prize != null ? m_Prize.Balance : 0; }
		}
		public EPrizeRank Rank {
			get { return m_Prize != null ? m_Prize.Rank : default(EPrizeRank); }
		}
	}
	[System.Serializable]
	public class BoxSpritesData
	{
		public string CloseBox 				= "Chest_00{i}";
		public string OpenBox 				= "Chest_00{i}_o";
	}
}
