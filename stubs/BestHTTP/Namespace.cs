// Stand-in for Best HTTP: the game's scripts import the namespace BestHTTP and use nothing from it.
namespace BestHTTP
{
    // Holds the namespace in the assembly so that the scripts' using directive resolves.
    internal static class NamespaceMarker { }
}
