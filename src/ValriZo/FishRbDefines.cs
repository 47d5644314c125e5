namespace ValriZo
{
    /// <summary>The fish physics' own definitions: fish kinds by their number in the fish scripts (Fish2D.enumFishType).</summary>
    public static class FishRbDefines
    {
        public enum FishType
        {
            FISH_TYPE_BUTTERFLY = 2,
            FISH_TYPE_LOBSTER = 6,
            FISH_TYPE_KING_TACO = 36,
            FISH_TYPE_ARMY01 = 56,
        }
    }
}
