namespace ValriZo
{
    /// <summary>Imported with 'using static' by OceanTreasure/ShowAwardsManager.cs; nothing of it is used there.</summary>
    public static class TweenObjectManager
    {
    }
}
