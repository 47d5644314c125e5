// Stand-in for the game's servers: (area in progress).
namespace GameServer.Commands
{
    internal static class TicketCommands
    {
        public static void Register(CommandRouter r)
        {
        }
    }
}
