/// <summary>
/// The vampire game's wheel, turned as G06's bonus wheel; its item set is TicketMoItemSet
/// (TicketMoItemSet.OnWheelStop stops it on the target).
/// </summary>
public class TicketMoWheel : MoWheel
{
    protected override void OnStop(int nTarget)
    {
        TicketMoItemSet itemSet = GetComponentInParent<TicketMoItemSet>();
        if (itemSet != null)
            itemSet.OnWheelStop(nTarget);
    }
}
