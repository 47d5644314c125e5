// Stand-in for the Unity engine: UnityEngine.Networking; NetworkConnt.Ark.cs imports it and makes no
// call into it, so the namespace holds only a marker.
namespace UnityEngine.Networking
{
    internal static class NamespaceMarker { }
}
