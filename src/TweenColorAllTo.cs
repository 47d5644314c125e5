/// <summary>
/// The hit frame's colour change: every widget under it tweens to "to"; HunterUIHitFrame enables
/// only the tweens of the chosen tweenGroup.
/// </summary>
public class TweenColorAllTo : TweenColorAll
{
}
