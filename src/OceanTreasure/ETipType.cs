namespace OceanTreasure
{
    /// <summary>What a tip shows: nothing, a fixed text, a skill's tip or a VIP tip.</summary>
    public enum ETipType
    {
        None,
        Fixed,
        Skill,
        VIP,
    }
}
