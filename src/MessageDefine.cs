/// <summary>
/// G19 bonus: the candy shop's host protocol ids. The client sends MSG_CreateAndSelectSkillDone with the jar chosen,
/// then with each candy caught (key 0: the index); the host answers the jar with
/// MSG_ClientViewCommand_ReplayCreateSkill (0: its candies, 1: every jar's candies, 2: the candies' scores), each
/// caught candy but the last with MSG_EnableGamePlay, and the last with MSG_ClientViewCommand_ReplayUseSkill (0: total
/// win, 2: per-line bet).
/// </summary>
public enum MessageDefine
{
	MSG_CreateAndSelectSkillDone = 1,
	MSG_EnableGamePlay = 2,
	MSG_ClientViewCommand_ReplayUseSkill = 4,
	MSG_ClientViewCommand_ReplayCreateSkill = 5,
}
