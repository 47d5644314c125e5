// Stand-in for the DragonBones runtime: the game's scripts import the namespace DragonBones and use nothing from it.
namespace DragonBones
{
    // Holds the namespace in the assembly so that the scripts' using directive resolves.
    internal static class NamespaceMarker { }
}
