// Stand-in for fastJSON: NetworkConnt.4.cs imports the namespace and uses nothing from it.
namespace fastJSON
{
    internal static class NamespaceMarker { }
}
