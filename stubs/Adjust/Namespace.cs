// Stand-in for the adjust analytics SDK: NetworkConnt.LoginAndUserInfo.cs imports com.adjust.sdk and makes no
// call into it, so the namespace holds only a marker.
namespace com.adjust.sdk
{
    internal static class NamespaceMarker { }
}
