// Stand-in for the Unity engine: Input; there is no touch screen: the pointer is where the host played the last tap
// (Host.Pointer), and a key is down while the host holds it
// (Host.KeysHeld: the device's back key is Escape).
namespace UnityEngine
{
    public enum TouchPhase { Moved = 1, Ended = 3 }
    public enum DeviceOrientation { Unknown = 0, Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Hosting.Host.Pointer; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }

        public static Touch GetTouch(int index) { throw new System.IndexOutOfRangeException("Index out of bounds."); }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKey(KeyCode key) { return Hosting.Host.KeysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
    }

    public enum KeyCode { Return = 13, Escape = 27, Space = 32, RightArrow = 275, LeftArrow = 276 }
}
