/// <summary>
/// G33 feature: the small panda's failing run (it goes home), played as the winning run is.
/// </summary>
public class FortunePandaTinyBearFail : FortunePandaTinyBearWin
{
}
