namespace OceanTreasure
{
    /// <summary>A pooled animated effect (a title, a burst): it goes back to its pool when DespawnTimer runs out.</summary>
    public class AnimateFXPoolObj : IPoolObeject
    {
    }
}
