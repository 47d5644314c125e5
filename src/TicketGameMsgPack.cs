namespace TicketGameMsgPack
{
}
