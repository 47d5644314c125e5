namespace ValriZo
{
    /// <summary>Which balance a credit change moves: coins or gems.</summary>
    public enum ItemType
    {
        Coin,
        Gem,
    }
}
