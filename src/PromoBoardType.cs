/// <summary>The board a reward message is shown on (RewardMsg.m_iBoardType).</summary>
public enum PromoBoardType
{
    NONE = -1,
    NORMAL = 0,
    VIP = 1,
    MONA = 2,
    WEB_NORMAL = 3,
    WEB_RANK = 4,
    GET_DECORATE = 5,
    DAILY_CONTEST_REWARD = 6,
    WEEKLY_CONTEST_REWARD = 7,
}
