// Stand-in for the Spine runtime: the game's scripts import the namespace Spine and use nothing from it.
namespace Spine
{
    // Holds the namespace in the assembly so that the scripts' using directive resolves.
    internal static class NamespaceMarker { }
}
