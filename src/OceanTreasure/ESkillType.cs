namespace OceanTreasure
{
    /// <summary>
    /// The skills and special weapons. A value is also the skill's item id on the server (sk_icons,
    /// sk_lock/sk_summon/sk_freeze/sk_laser use the backpack items 10001..10004, the railgun is 10007),
    /// and its name, lower-cased, is the skill's command ("sk_" + name).
    /// </summary>
    public enum ESkillType
    {
        None = 0,
        Lock = 10001,
        Summon = 10002,
        Freeze = 10003,
        Laser = 10004,
        Bombing = 10005,
        Drill = 10006,
        Electric = 10007,
        Bomb = 10008,
        MultiBomb = 10009,
        Flash = 10010,
        Wind = 10011,
    }
}
