using System.Runtime.CompilerServices;

namespace BattleTournament
{
	// Token: 0x02000774 RID: 1908
	public class BattleTourMsgHowToPlay : BattleTourMsgBase
	{
	}
}
