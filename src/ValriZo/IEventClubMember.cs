namespace ValriZo
{
    /// <summary>A member of the event club, as club messages name their sender (WeaponSystem.OnReceiveClubMessage).</summary>
    public interface IEventClubMember
    {
    }
}
