// Stand-in for fastJSON: NetworkConnt.LobbyRepliesGameCommands.cs imports the namespace and uses nothing from it.
namespace fastJSON
{
    internal static class NamespaceMarker { }
}
