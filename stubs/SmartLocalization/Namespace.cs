// Stand-in for Smart Localization: the game's scripts import the namespace SmartLocalization and use nothing from it.
namespace SmartLocalization
{
    // Holds the namespace in the assembly so that the scripts' using directive resolves.
    internal static class NamespaceMarker { }
}
