/// <summary>
/// The common type of the Hunter QTE panels (HunterUIQteOnceAction, HunterUIQteMutiAction).
/// </summary>
public interface IHunterUIQteAction
{
}
