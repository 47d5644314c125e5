// Stand-in for the Unity engine: UnityEngine.iOS; there is no device, it holds plain values.
namespace UnityEngine.iOS
{
    public static class Device
    {
    }
}
