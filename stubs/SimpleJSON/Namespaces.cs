// Stand-in for SimpleJSON and its renamed copy SimpleJSON_ArkFixed: LogCtrl, Wheel_Grid and
// TreasureGame import these namespaces and use nothing from them, so each holds only a marker.
namespace SimpleJSON
{
    internal static class NamespaceMarker { }
}

namespace SimpleJSON_ArkFixed
{
    internal static class NamespaceMarker { }
}
