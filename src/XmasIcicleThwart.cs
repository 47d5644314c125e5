/// <summary>
/// G24 fever: the flash across a reel row after the icicles rise, played as an icicle's rise. The one
/// started with bCallBack hides when it is over and tells the fever game (XmasFeverGame.IceUpThwartLater),
/// which shows the gifts.
/// </summary>
public class XmasIcicleThwart : XmasIcicle
{
    protected override void RiseOver()
    {
        gameObject.SetActive(false);
        XmasFeverGame.Instance.IceUpThwartLater();
    }
}
