/// <summary>
/// Data handed along the award process.
/// </summary>
public class NewAwardProcessData
{
    /// <summary>
    /// A win to show on the share panel (IMainGameHost.OpenShareAwardPanel) and what to do when the
    /// panel closes.
    /// </summary>
    public class ShareAwardArgs
    {
        public double dWinNum;
        public EffectManager.CloseSharePanelCallback callback;
    }
}
