/*
 * Event argument types that carry server replies to the controller's OnEnter, OnRecovery,
 * OnDrawFinished and OnBuyFinished handlers, which cast to them.
 */
using UnityEngine;

using System;

namespace TreasureGame
{
	public class EnterGameArgs : EventArgs {
		public int				Keys;
		public double			Wins;
		public int				TimeLeft;
		public double			BetLimit;
		public int				OddsLimit;

		/// <summary>
		/// Defaults to 1; it is passed with Keys to label the draw button.
		/// </summary>
		public int				NeedKeys		= 1;

		public TreasureData		NowBoxInfo;
	}
	public class DrawArgs : EventArgs {
		public double			CoinWin;
		public int				TicketWin;
		public int				RemainTimes;
		public PrizeInfo[]		Prizes;
		public ProductData[]	Products;
	}

	public class DrawFinishedArgs : EventArgs {
		public double			CoinWin;
		public int				TicketWin;
		public int				RemainTimes;
		public int				SelectedIndex;

		public double			UserCoin;
		public int				UserGem;

		public PrizeData		Selected;
		public ProductData[]	Products;
		public PrizeInfo[]		Prizes;
	}
	public class BuyProductCallBackArgs : EventArgs {
		public int			BoxID;
		public int			RemainTimes;
		public int			UserTickets;

		public BuyProductCallBackArgs() {}

		/// <summary>
		/// Without box_id the reply is logged and every field stays 0. OnBuyFinished then skips the
		/// ticket update and shows zero remaining draws.
		/// </summary>
		public BuyProductCallBackArgs(JSON Data) {
			if (!Data.fields.ContainsKey("box_id")) {
				UnityEngine.Debug.LogError("[BuyProductCallBackArgs] Wrong Json Data. (" + Data.serialized + ")");
				return;
			}

			this.BoxID			= Data.ToInt("box_id");
			this.RemainTimes	= Data.ToInt("remain_times");
			this.UserTickets	= Data.ToInt("user_ticket");
		}
	}
}
