/// <summary>Whether a level-up also raised the highest bet.</summary>
public enum LevelUpType
{
    Default,
    WithMaxBetUp,
    WithoutMaxBetUp,
}
