/*
 * Maps a prize type and rank to the name of the sprite shown for it.
 */
namespace TreasureGame
{
	public class TreasureRules {
		/// <summary>
		/// Coin and ticket prizes each have one sprite per BEST, MEGA and SMALL rank; any other
		/// type or rank returns an empty string.
		/// </summary>
		public static string GetPrizeSprite(EPrize Type, EPrizeRank Rank) {
			switch (Type) {
			case EPrize.Coin: {
				switch (Rank) {
				case EPrizeRank.BEST: return "UI_FreeGifts_06";
				case EPrizeRank.MEGA: return "UI_FreeGifts_07";
				case EPrizeRank.SMALL: return "UI_FreeGifts_08";
					default: break;
				}
				break;
			}
			case EPrize.Ticket: {
				switch (Rank) {
				case EPrizeRank.BEST: return "UI_FreeGifts_09";
				case EPrizeRank.MEGA: return "UI_FreeGifts_10";
				case EPrizeRank.SMALL: return "UI_FreeGifts_11";
					default: break;
				}
				break;
			}
			}
			return "";
		}
	}
}
