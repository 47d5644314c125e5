// Stand-in for the deltaDNA analytics SDK: the BattleTournament windows import DeltaDNA and make
// no call into it, so the namespace holds only a marker.
namespace DeltaDNA
{
    internal static class NamespaceMarker { }
}
