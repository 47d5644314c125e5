// Stand-in for Master Audio (Dark Tonic): the game's scripts import the namespace DarkTonic.MasterAudio and use nothing from it.
namespace DarkTonic.MasterAudio
{
    // Holds the namespace in the assembly so that the scripts' using directive resolves.
    internal static class NamespaceMarker { }
}
