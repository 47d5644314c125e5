/// <summary>The fish animator's states (FishAnimatorHandler plays them; Fish2D sets them).</summary>
public enum EFishAnimaitonState
{
    SWIM,
    SPIN,
    CATCH,
    LEAVE,
    SPITFIRE,
    Bite,
    TREASURE_HIT,
}
