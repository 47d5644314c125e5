// Stand-in for the Unity engine (UnityEngine): not Unity, a small runtime that plays its part.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }
}
