/// <summary>
/// The QTE panel's colour over the time left: every widget under it tweens to "to" over the whole
/// countdown (HunterUIQteMutiAction sets duration to the time limit).
/// </summary>
public class TweenColorAllLeftTime : TweenColorAll
{
}
