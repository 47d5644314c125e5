using System.Runtime.CompilerServices;
using UnityEngine;

namespace BattleTournament
{
	// Token: 0x02000751 RID: 1873
	public class BattleTourDefine
	{
		// Token: 0x02000752 RID: 1874
		public enum SOUND
		{
			// Token: 0x04003493 RID: 13459
			COIN_FLY,
			// Token: 0x04003494 RID: 13460
			COIN_FLY_V2,
			// Token: 0x04003495 RID: 13461
			COIN_ADD,
			// Token: 0x04003496 RID: 13462
			BUTTON_CLICK,
			// Token: 0x04003497 RID: 13463
			FIREMOVE,
			// Token: 0x04003498 RID: 13464
			OTHER_WIN = 6,
			// Token: 0x04003499 RID: 13465
			RESULT_LOSE,
			// Token: 0x0400349A RID: 13466
			RESULT_TIE,
			// Token: 0x0400349B RID: 13467
			COLLECT_WINNER,
			// Token: 0x0400349C RID: 13468
			OTHER_SCORE,
			// Token: 0x0400349D RID: 13469
			WELCOME,
			// Token: 0x0400349E RID: 13470
			COLLECT_NORMALWIN,
			// Token: 0x0400349F RID: 13471
			RESULT_10WIN,
			// Token: 0x040034A0 RID: 13472
			RESULT_WIN = 28
		}

		// Token: 0x02000753 RID: 1875
		public enum NOTIFY_SOUND
		{
			// Token: 0x040034A2 RID: 13474
			WINNER_APPEAR,
			// Token: 0x040034A3 RID: 13475
			BATTLE_FINISH
		}

		// Token: 0x02000754 RID: 1876
		public enum BGM
		{
			// Token: 0x040034A5 RID: 13477
			PK_LOBBY
		}

		/// <summary>
		/// Status ids of PK replies that BattleTourCtrl handles: 1 refused in this state, 4 not
		/// enough PK tickets, 7 not yet available (the battle has not ended); 10-12 are PK-only.
		/// </summary>
		public enum ERR_MSG_CODE
		{
			CODE_2_STATUS_CODE_ERR_GAME_STATUS_ERR = 1,
			CODE_2_NO_PK_TICKET_OR_PKTICKET_NOT_ENOUGH = 4,
			CODE_2_PK_STATUS_NOTBEGIN_OR_PK_NOT_END = 7,
			CODE_2_MAX_BATTLE_COUNT = 10,
			CODE_2_NEED_UPDATE = 11,
			CODE_2_LEFT_TIME_ALERT = 12
		}
	}
}
