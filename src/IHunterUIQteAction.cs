/// <summary>
/// The common type of the Hunter QTE panels (HunterUIQteOnceAction, HunterUIQteMutiAction); nothing in
/// the project calls through it.
/// </summary>
public interface IHunterUIQteAction
{
}
