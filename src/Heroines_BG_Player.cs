/// <summary>
/// G18 bonus: the figures of the fight, as the bonus game's indexes use them: the four heroines (0-3, the lower pair
/// first), the king, the soldiers facing heroine i (5 + i) and the soldiers that leave after the last round (9 + i).
/// </summary>
public enum Heroines_BG_Player
{
    PINK = 0,
    GREEN,
    YELLOW,
    PURPLE,
    KING,
    SOLDIERS_LOWER_LEFT,
    SOLDIERS_LOWER_RIGHT,
    SOLDIERS_UPPER_LEFT,
    SOLDIERS_UPPER_RIGHT,
    OTHER_SOLDIERS_LOWER_LEFT,
    OTHER_SOLDIERS_LOWER_RIGHT,
    OTHER_SOLDIERS_UPPER_LEFT,
    OTHER_SOLDIERS_UPPER_RIGHT
}

/// <summary>
/// G18 bonus: the kinds an attack button may hide (the round data's type: 0 the big attack, 1-3 normal ones); ALL
/// stands for every kind at once.
/// </summary>
public enum Heroines_BG_AttackBtnSettingType
{
    BIG_ATTACK = 0,
    NORMAL_ATTACK,
    NORMAL_ATTACK_2,
    NORMAL_ATTACK_3,
    ALL
}

/// <summary>G18 bonus: the attack a heroine plays.</summary>
public enum Heroines_BG_AttackBtnType
{
    BIG_ATTACK = 0,
    NORMAL_ATTACK
}

/// <summary>G18 bonus: the dark screens, from the lowest layer up.</summary>
public enum Heroines_BG_DarkScreenType
{
    PAY_TABLE_LEVEL = 0,
    INFO_LEVEL,
    RANK_LEVEL
}

/// <summary>G18 bonus: the heroine buttons moving into or out of view.</summary>
public enum Heroines_BG_SelectBtnTweenType
{
    MOVE_TO_GAME_VIEW = 0,
    MOVE_OUT_GAME_VIEW
}

/// <summary>G18 bonus: the start table and the result table.</summary>
public enum Heroines_BG_TableType
{
    ENTER = 0,
    RESULT
}
