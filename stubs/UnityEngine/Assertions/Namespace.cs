// Stand-in for the Unity engine: UnityEngine.Assertions; OceanTreasure's ExplosionBubbles.cs and GunManager.cs import it
// and make no call into it, so the namespace holds only a marker.
namespace UnityEngine.Assertions
{
    internal static class NamespaceMarker { }
}
