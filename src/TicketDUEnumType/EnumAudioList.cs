namespace TicketDUEnumType
{
    /// <summary>The heartbeat sounds of the double-up card, by beat strength.</summary>
    public enum EnumAudioList
    {
        HEART1,
        HEART2,
        HEART3,
    }
}
