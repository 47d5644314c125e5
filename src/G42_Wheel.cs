/// <summary>
/// G42's reel: a WheelNew (as WheelNew invites, inherited to fit the title) that G42_PrewinAnim, on the same
/// object, reads the state and shine of to run its scatter fire.
/// </summary>
public class G42_Wheel : WheelNew
{
}
